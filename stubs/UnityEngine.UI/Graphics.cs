// Stand-in for the game engine's UI (UnityEngine.UI): Graphic, MaskableGraphic, Text, Image (values kept, no drawing).
namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic {}

	public class Text : MaskableGraphic {
		public string text = "";
	}

	public class Image : MaskableGraphic {
		public Sprite sprite;
	}
}
