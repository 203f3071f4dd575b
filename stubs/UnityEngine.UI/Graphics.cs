// Stand-in for the game engine's UI (UnityEngine.UI): Graphic, Text, Image (values kept, no drawing).
namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
	}
}
