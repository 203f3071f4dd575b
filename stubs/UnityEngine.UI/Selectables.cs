// Stand-in for the game engine's UI (UnityEngine.UI): Selectable, SpriteState, Button, Toggle.
using UnityEngine.Events;

namespace UnityEngine.UI {
	public struct SpriteState {
		public Sprite highlightedSprite, pressedSprite;
	}

	public class Selectable : MonoBehaviour {
		public bool interactable = true;
		public SpriteState spriteState;
		Image targetImage;

		// Like the editor's default, the target image is the Image on the same object unless set.
		public Image image {
			get {
				if (targetImage == null && gameObject != null) targetImage = GetComponent<Image>();
				return targetImage;
			}
			set { targetImage = value; }
		}
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent {}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable {
		public class ToggleEvent : UnityEvent<bool> {}

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on = true;

		public bool isOn {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
