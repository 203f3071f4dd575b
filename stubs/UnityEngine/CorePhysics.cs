// Stand-in for the game engine (UnityEngine): plain physics (colliders, rigidbody, overlap messages, layers), Camera and frustum tests.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum RigidbodyInterpolation { Interpolate }
	public enum CollisionDetectionMode { ContinuousDynamic }
	public enum RigidbodyConstraints {
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeAll = 126
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; (object)t != null; t = t.parentTransform) {
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds {
			get {
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min, e = size * 0.5f;
				for (int i = 0; i < 8; i++) {
					Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;

		/// <summary>
		/// Moves the body at once, while Unity applies MovePosition during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }

		/// <summary>
		/// The force divided by mass goes straight into velocity with no time step, whereas Unity's
		/// default force mode scales it by the physics step.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 position, float radius) {
			Vector3 d = transform.position - position;
			float dist = d.magnitude;
			if (radius > 0 && dist > radius) return;
			float falloff = radius > 0 ? 1f - dist / radius : 1f;
			velocity += (dist > 1e-5f ? d / dist : Vector3.up) * (force * falloff / Math.Max(mass, 1e-4f));
		}

		internal void Integrate(float dt) {
			if (velocity == Vector3.zero) return;
			Vector3 v = velocity;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			transform.position += v * dt;
		}
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct LayerMask {
		public int value;
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"FenceLeft", "FenceRight", "Road", "Vehicle", "GhostVehicle" };
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	public static class Physics {
		static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		internal static void Reset() { contacts.Clear(); }

		static bool Live(Collider c) {
			return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && !c.gameObject.isPrefab;
		}

		// One step: moves bodies, then sends enter/stay/exit for colliders whose bounds overlap.
		internal static void Step(float dt) {
			var bodies = new List<Rigidbody>();
			foreach (Component c in EnginePlayer.components.ToArray()) {
				if (c is Rigidbody r && !r.destroyed && r.gameObject.activeInHierarchy && !r.gameObject.isPrefab) { r.Integrate(dt); bodies.Add(r); }
			}
			var live = new List<Collider>();
			var rbs = new List<Rigidbody>();
			var bounds = new List<Bounds>();
			foreach (Component c in EnginePlayer.components) {
				if (c is Collider col && Live(col)) { live.Add(col); rbs.Add(col.attachedRigidbody); bounds.Add(col.bounds); }
			}
			var now = new HashSet<(Collider, Collider)>();
			var events = new List<(Collider, Collider, string)>();
			// Gravity: a body falls until one of its colliders touches, from above, a solid collider that stands (has no Rigidbody).
			var resting = new HashSet<Rigidbody>();
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					if (ReferenceEquals(rbs[i], rbs[j])) continue;
					if (!bounds[i].Intersects(bounds[j])) continue;
					var pair = (live[i], live[j]);
					now.Add(pair);
					events.Add((live[i], live[j], contacts.Contains(pair) ? "Stay" : "Enter"));
					// Solid colliders only get messages and the resting check; they are never
					// pushed apart, unlike Unity, which resolves the contact.
					if (live[i].isTrigger || live[j].isTrigger) continue;
					if (rbs[j] == null && bounds[i].min.y >= bounds[j].center.y) resting.Add(rbs[i]);
					if (rbs[i] == null && bounds[j].min.y >= bounds[i].center.y) resting.Add(rbs[j]);
				}
			}
			foreach (var pair in contacts) {
				if (!now.Contains(pair) && Live(pair.Item1) && Live(pair.Item2)) events.Add((pair.Item1, pair.Item2, "Exit"));
			}
			contacts.Clear();
			contacts.UnionWith(now);
			foreach (Rigidbody r in bodies) {
				if (!r.useGravity) continue;
				if (!resting.Contains(r)) r.velocity.y -= 9.81f * dt;
				else if (r.velocity.y < 0) r.velocity.y = 0;
			}
			foreach (var (a, b, kind) in events) {
				if (a.isTrigger || b.isTrigger) {
					Send(a, "OnTrigger" + kind, b);
					Send(b, "OnTrigger" + kind, a);
				} else {
					Bounds ba = a.bounds, bb = b.bounds;
					Vector3 point = (Vector3.Max(ba.min, bb.min) + Vector3.Min(ba.max, bb.max)) * 0.5f;
					Send(a, "OnCollision" + kind, Hit(b, point));
					Send(b, "OnCollision" + kind, Hit(a, point));
				}
			}
		}

		static Collision Hit(Collider other, Vector3 point) {
			return new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } };
		}

		static void Send(Collider to, string message, object arg) {
			if (!to.gameObject.activeInHierarchy) return;
			SendTo(to.gameObject, message, arg);
			Rigidbody r = to.attachedRigidbody;
			if (r != null && r.gameObject != to.gameObject) SendTo(r.gameObject, message, arg);
		}

		static void SendTo(GameObject g, string message, object arg) {
			foreach (Component c in g.components.ToArray()) {
				if (c is MonoBehaviour m && !m.destroyed && m.awoken) m.Send(message, arg);
			}
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		/// <summary>
		/// A fixed aspect, where Unity's default follows the screen size.
		/// </summary>
		public float aspect = 16f / 9f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		internal static List<Camera> all = new List<Camera>();

		public static Camera main {
			get {
				all.RemoveAll(c => c.destroyed);
				foreach (Camera cam in all) {
					if (!cam.destroyed && cam.enabled && cam.tag == "MainCamera" && cam.gameObject.activeInHierarchy && !cam.gameObject.isPrefab) return cam;
				}
				return null;
			}
		}

		float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float th = TanHalfFov, z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3(0.5f + l.x / (z * th * aspect) * 0.5f, 0.5f + l.y / (z * th) * 0.5f, l.z);
		}

		internal Plane[] FrustumPlanes() {
			Quaternion r = transform.rotation;
			Vector3 pos = transform.position, fwd = r * Vector3.forward;
			float ty = TanHalfFov, tx = ty * aspect;
			return new[] {
				new Plane(r * new Vector3(1, 0, tx), pos),
				new Plane(r * new Vector3(-1, 0, tx), pos),
				new Plane(r * new Vector3(0, 1, ty), pos),
				new Plane(r * new Vector3(0, -1, ty), pos),
				new Plane(fwd, pos + fwd * nearClipPlane),
				new Plane(-fwd, pos + fwd * farClipPlane)
			};
		}
	}

	public static class GeometryUtility {
		public static Plane[] CalculateFrustumPlanes(Camera camera) { return camera.FrustumPlanes(); }

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) {
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane p in planes) {
				Vector3 n = p.normal;
				float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
				if (Vector3.Dot(n, c) + p.distance + reach < 0) return false;
			}
			return true;
		}
	}
}
