// Stand-in for the game engine (UnityEngine): UnityEngine.Events (UnityAction, UnityEvent) and EventSystems.EventTrigger.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent {
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}

	public class UnityEvent<T0> {
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems {
	// The scene set-up wires the handlers the editor's event triggers would call.
	public class EventTrigger : MonoBehaviour {
		public System.Action onPointerDown, onPointerUp;

		public void PointerDown() { if (onPointerDown != null) onPointerDown(); }
		public void PointerUp() { if (onPointerUp != null) onPointerUp(); }
	}
}
