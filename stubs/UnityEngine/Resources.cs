// Stand-in for the game engine (UnityEngine): Resources (there are no assets; a load gives a blank placeholder clip).
using System.Collections.Generic;

namespace UnityEngine {
	public static class Resources {
		static Dictionary<string, AudioClip> loaded = new Dictionary<string, AudioClip>();

		public static Object Load(string path) {
			AudioClip c;
			if (!loaded.TryGetValue(path, out c) || c == null) loaded[path] = c = new AudioClip { name = path };
			return c;
		}
	}
}
