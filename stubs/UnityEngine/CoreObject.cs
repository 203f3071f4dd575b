// Stand-in for the game engine (UnityEngine): the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Coroutine) and attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj, float t = 0f) {
			if (!IsNull(obj)) EnginePlayer.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static T Instantiate<T>(T original) where T : Object {
			return Instantiate(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return Instantiate(original, (Vector3?)position, (Quaternion?)rotation);
		}

		static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) throw new ArgumentException("Cannot instantiate " + original.GetType().Name);
			var map = new Dictionary<Object, Object>();
			GameObject copy = GameObject.CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			foreach (var pair in map) {
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			}
			if (copy.activeInHierarchy) copy.AwakeTree();
			return (T)map[original];
		}

		/// <summary>
		/// Copies every instance field declared below MonoBehaviour, whether public or private,
		/// serialized or not, whereas Unity's Instantiate copies only serialized fields; references
		/// into the cloned tree are remapped to the copies.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map) {
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a) {
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(CopyValue(e, map));
				return n;
			}
			return v;
		}

		/// <summary>
		/// Only components are scanned, so asking for GameObject gives an empty array here, unlike
		/// Unity, which returns the active GameObjects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Object {
			var list = new List<T>();
			foreach (Component c in EnginePlayer.components) {
				if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy && !c.gameObject.isPrefab) list.Add(t);
			}
			return list.ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool prefabRoot;
		bool active = true;

		public string tag = "Untagged";
		public int layer;
		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			all.Add(this);
			Attach(new Transform());
		}

		public static GameObject CreatePrefab(string name) {
			return new GameObject(name) { prefabRoot = true };
		}

		internal bool isPrefab {
			get {
				Transform t = transform;
				while ((object)t.parentTransform != null) t = t.parentTransform;
				return t.gameObject.prefabRoot;
			}
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = transform; (object)t != null; t = t.parentTransform) {
					if (!t.gameObject.active) return false;
				}
				return true;
			}
		}

		/// <summary>
		/// No OnEnable or OnDisable is sent when the object turns on or off, unlike Unity, which
		/// sends both to its enabled behaviours.
		/// </summary>
		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			if (value && activeInHierarchy) AwakeTree();
			if (value) return;
			// Coroutines end with their object.
			foreach (Coroutine c in EnginePlayer.coroutines) {
				for (Transform t = c.owner.transform; (object)t != null; t = t.parentTransform) {
					if (t.gameObject == this) c.done = true;
				}
			}
		}

		internal void AwakeTree() {
			if (EnginePlayer.loading || isPrefab) return;
			var list = new List<MonoBehaviour>();
			CollectChildren(list, false);
			foreach (MonoBehaviour m in list) m.EngineAwake();
		}

		void Attach(Component c) {
			c.go = this;
			components.Add(c);
			EnginePlayer.components.Add(c);
			if (c is Camera cam) Camera.all.Add(cam);
		}

		public T AddComponent<T>() where T : Component {
			if (typeof(T) == typeof(RectTransform)) {
				if (transform is T existing) return existing;
				var rt = (Transform)Activator.CreateInstance(typeof(T));
				rt.go = this;
				transform.destroyed = true;
				transform.ReplaceWith(rt);
				components[0] = rt;
				EnginePlayer.components.Add(rt);
				return (T)(Component)rt;
			}
			T c = (T)Activator.CreateInstance(typeof(T));
			Attach(c);
			if (c is MonoBehaviour m && activeInHierarchy && !EnginePlayer.loading && !isPrefab) m.EngineAwake();
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T t && !c.destroyed) return t;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var list = new List<T>();
			if (includeInactive || activeInHierarchy) CollectChildren(list, includeInactive);
			return list.ToArray();
		}

		internal void CollectChildren<T>(List<T> list, bool includeInactive) {
			foreach (Component c in components) {
				if (c is T t && !c.destroyed) list.Add(t);
			}
			foreach (Transform child in transform.children) {
				if (includeInactive || child.gameObject.active) child.gameObject.CollectChildren(list, includeInactive);
			}
		}

		/// <summary>
		/// An unknown tag just yields null here, while Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject g in all) {
				if (!g.destroyed && g.tag == tag && g.activeInHierarchy && !g.isPrefab) return g;
			}
			return null;
		}

		internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
			map[src] = g;
			if (src.transform is RectTransform srt) {
				var rt = new RectTransform { offsetMin = srt.offsetMin, offsetMax = srt.offsetMax, go = g };
				g.transform.destroyed = true;
				g.components[0] = rt;
				EnginePlayer.components.Add(rt);
			}
			Transform t = g.transform;
			map[src.transform] = t;
			if (parent != null) t.SetParentRaw(parent);
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType());
				g.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, t, map);
			return g;
		}

		internal void DestroyNow() {
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			transform.SetParentRaw(null);
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// Setting enabled sends no OnEnable or OnDisable, unlike Unity, which sends them when a
		/// Behaviour is switched on or off.
		/// </summary>
		public bool enabled { get; set; } = true;
		internal virtual void EngineFrame() { }
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		internal int steppedFrame = -1;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Find(Type type, string message) {
			if (methods.TryGetValue((type, message), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType) {
				foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (c.Name == message && c.GetParameters().Length <= 1 && !c.IsGenericMethodDefinition) { m = c; break; }
				}
			}
			methods[(type, message)] = m;
			return m;
		}

		// Calls a message by name, as the engine does; exceptions are logged and the frame goes on.
		internal void Send(string message, object arg = null) {
			MethodInfo m = Find(GetType(), message);
			if (m == null) return;
			try {
				object r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e) StartCoroutine(e);
			} catch (TargetInvocationException e) {
				EnginePlayer.LogException(e.InnerException ?? e);
			} catch (ArgumentException e) {
				EnginePlayer.LogException(e);
			}
		}

		internal void EngineAwake() {
			if (awoken || destroyed) return;
			awoken = true;
			Send("Awake");
		}

		internal void EngineStart() {
			started = true;
			Send("Start");
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { routine = routine, owner = this };
			EnginePlayer.Step(c);
			if (!c.done) EnginePlayer.coroutines.Add(c);
			return c;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}
}
