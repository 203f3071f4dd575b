// Stand-in for the game engine (UnityEngine): Transform hierarchy and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

		/// <summary>
		/// Matches only the name of a direct child, while Unity's Transform.Find also takes a
		/// slash-separated path.
		/// </summary>
		public Transform FindChild(string name) {
			foreach (Transform c in children) {
				if (c.gameObject.name == name) return c;
			}
			return null;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform newParent, bool worldPositionStays = true) {
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			SetParentRaw(newParent);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = (object)newParent == null ? Vector3.one : newParent.lossyScale;
			localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		internal void SetParentRaw(Transform newParent) {
			if ((object)parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if ((object)newParent != null) newParent.children.Add(this);
		}

		internal void ReplaceWith(Transform t) {
			t.localPosition = localPosition;
			t.localRotation = localRotation;
			t.localScale = localScale;
			t.parentTransform = parentTransform;
			if ((object)parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = t;
			t.children = children;
			foreach (Transform c in children) c.parentTransform = t;
			parentTransform = null;
			children = new List<Transform>();
		}

		public Vector3 TransformPoint(Vector3 p) {
			for (Transform t = this; (object)t != null; t = t.parentTransform) {
				p = t.localPosition + t.localRotation * Vector3.Scale(t.localScale, p);
			}
			return p;
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			if ((object)parentTransform != null) p = parentTransform.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}

		public Vector3 position {
			get { return (object)parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale {
			get { return (object)parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Translate(Vector3 v) {
			position += rotation * v;
		}
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 eulers) {
			localRotation = localRotation * Quaternion.Euler(eulers);
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}

	public sealed class RectTransform : Transform {
		public Vector2 offsetMin, offsetMax;
	}
}
