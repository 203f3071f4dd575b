// Stand-in for the game engine (UnityEngine): Renderer, MeshRenderer, Material, Shader, Texture, Sprite (blank, no drawing).
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		static Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		/// <summary>
		/// Any name gives a shader here, unlike Unity, which returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) {
			Shader s;
			if (!found.TryGetValue(name, out s) || s == null) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object {}

	public class Sprite : Object {}

	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		internal Renderer owner;

		public Shader shader;

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }
		public Material(Material source) {
			shader = source.shader;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color color { get { return GetColor("_Color"); } }

		public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : Color.white; }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(name, out t) ? t : null; }
		public void SetTexture(string name, Texture value) { textures[name] = value; }
	}

	public class Renderer : Component {
		bool enabledField = true;
		Material[] mats = new Material[0];

		public bool enabled { get { return enabledField; } set { enabledField = value; } }

		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats[0] : null; }
			set { mats = new Material[] { value }; }
		}

		// Like the engine, .material/.materials give this renderer its own copies the first time.
		public Material material {
			get { return Own().Length > 0 ? mats[0] : null; }
			set { sharedMaterial = value; }
		}

		public Material[] materials { get { return (Material[])Own().Clone(); } }

		Material[] Own() {
			for (int i = 0; i < mats.Length; i++) {
				if (mats[i] != null && mats[i].owner != this) mats[i] = new Material(mats[i]) { owner = this };
			}
			return mats;
		}
	}

	public class MeshRenderer : Renderer {}
}
