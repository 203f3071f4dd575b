// Stand-in for the game engine (UnityEngine): PlayerPrefs, kept as JSON in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		const string FileName = "playerprefs.json";
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values() {
			string path = Path.Combine(Application.persistentDataPath, FileName);
			if (values == null || loadedFrom != path) {
				loadedFrom = path;
				values = new Dictionary<string, string>();
				if (File.Exists(path)) values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
			}
			return values;
		}

		public static bool HasKey(string key) { return Values().ContainsKey(key); }

		public static string GetString(string key, string defaultValue = "") {
			string v;
			return Values().TryGetValue(key, out v) ? v : defaultValue;
		}

		/// <summary>
		/// The file is written on every set, whereas Unity defers writing until Save or quit.
		/// </summary>
		public static void SetString(string key, string value) { Values()[key] = value; Save(); }

		public static void DeleteAll() { Values().Clear(); Save(); }

		public static void Save() {
			Dictionary<string, string> v = Values();
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(v));
		}
	}
}
