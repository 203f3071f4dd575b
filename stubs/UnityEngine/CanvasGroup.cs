// Stand-in for the game engine (UnityEngine): CanvasGroup (values kept; Selectable.IsInteractable reads interactable).
namespace UnityEngine {
	public class CanvasGroup : Behaviour {
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
