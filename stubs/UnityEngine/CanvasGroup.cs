// Stand-in for the game engine (UnityEngine): CanvasGroup, its values kept.
namespace UnityEngine {
	public class CanvasGroup : Behaviour {
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
