// Stand-in for the game engine (UnityEngine): the player loop (EnginePlayer, coroutines, level loading), Time, Application, Input, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class EnginePlayer {
		internal static List<Component> components = new List<Component>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static bool loading;
		public static bool quit;
		public static int exceptionCount;

		public static IEnumerable<GameObject> sceneObjects {
			get { return GameObject.all.Where(g => !g.destroyed && !g.isPrefab).ToList(); }
		}

		internal static void LogException(Exception e) {
			exceptionCount++;
			Debug.LogException(e);
		}

		static IEnumerable<MonoBehaviour> Running(bool needStarted = true) {
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour m && !m.destroyed && m.enabled && m.awoken && (m.started || !needStarted)
					&& m.gameObject.activeInHierarchy && !m.gameObject.isPrefab) yield return m;
			}
		}

		internal static void StartPending() {
			for (int round = 0; round < 100; round++) {
				var pending = Running(false).Where(m => !m.started).ToList();
				if (pending.Count == 0) return;
				foreach (MonoBehaviour m in pending) {
					if (!m.started && !m.destroyed && m.enabled) m.EngineStart();
				}
			}
		}

		public static void Frame() {
			Input.NextFrame();
			StartPending();
			// FixedUpdate runs once per frame with the frame's step, whereas Unity runs it at its
			// own fixed rate, zero or more times a frame.
			foreach (MonoBehaviour m in Running()) m.Send("FixedUpdate");
			Physics.Step(Time.deltaTime);
			foreach (MonoBehaviour m in Running()) m.Send("Update");
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.done && c.owner && c.owner.gameObject.activeInHierarchy) Step(c);
				else c.done = true;
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Component c in components.ToArray()) {
				if (c is Behaviour b && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.isPrefab) {
					try { b.EngineFrame(); } catch (Exception e) { LogException(e); }
				}
			}
			foreach (MonoBehaviour m in Running()) m.Send("LateUpdate");
			DestroyDue();
			if (Application.pendingLevel >= 0) Application.Load();
			Time.frameCount++;
			Time.time += Time.deltaTime;
		}

		public static void Run(float seconds) {
			for (float t = 0; t < seconds - 1e-4f && !quit; t += Time.deltaTime) Frame();
		}

		public static void Reset() {
			DestroyAll();
			Application.pendingLevel = -1;
			Application.targetFrameRate = 60;
			Time.frameCount = 0;
			Time.time = 0;
			Input.Reset();
			quit = false;
			exceptionCount = 0;
		}

		internal static void DestroyAll() {
			foreach (GameObject g in GameObject.all.ToArray()) g.DestroyNow();
			GameObject.all.Clear();
			components.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			Camera.all.Clear();
			Physics.Reset();
		}

		static void DestroyDue() {
			var due = pendingDestroys.Where(p => p.Value <= Time.time + 1e-5f).ToList();
			if (due.Count == 0) return;
			pendingDestroys.RemoveAll(p => p.Value <= Time.time + 1e-5f);
			foreach (var p in due) {
				if (p.Key is GameObject g) g.DestroyNow();
				else if (p.Key is Component c && !(c is Transform)) {
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
			GameObject.all.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
			coroutines.RemoveAll(c => c.owner.destroyed);
		}

		// Runs a coroutine to its next yield; what it yields decides when it runs again.
		internal static void Step(Coroutine c) {
			if (c.steppedFrame == Time.frameCount) return;
			object cur = c.routine.Current;
			if (c.steppedFrame >= 0 && cur is Coroutine inner && !inner.done) return;
			c.steppedFrame = Time.frameCount;
			try {
				if (!c.routine.MoveNext()) { c.done = true; return; }
				if (c.routine.Current is IEnumerator nested) {
					c.routine = Wait(c.owner.StartCoroutine(nested), c.routine);
					if (!c.routine.MoveNext()) c.done = true;
				}
			} catch (Exception e) {
				c.done = true;
				LogException(e);
			}
		}

		// After a nested routine ends, the outer one goes on from where it yielded.
		static IEnumerator Wait(Coroutine inner, IEnumerator outer) {
			if (inner != null) yield return inner;
			while (outer.MoveNext()) yield return outer.Current;
		}
	}

	public static class Time {
		/// <summary>
		/// A fixed step taken from the target frame rate, unlike Unity, where deltaTime is the
		/// measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / Application.targetFrameRate; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum RuntimePlatform {
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer,
		Android, LinuxPlayer
	}

	public static class Application {
		static int frameRate = 60;
		static string dataPath;
		static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		internal static int pendingLevel = -1;

		/// <summary>
		/// Always the Linux player here.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>
		/// Zero or a negative rate falls back to 60, whereas Unity takes -1 as the platform
		/// default.
		/// </summary>
		public static int targetFrameRate { get { return frameRate; } set { frameRate = value > 0 ? value : 60; } }
		public static int loadedLevel { get; private set; }

		public static string persistentDataPath {
			get {
				if (dataPath == null) {
					dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					if (string.IsNullOrEmpty(dataPath)) dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".endless-road-data");
				}
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		public static void Quit() { EnginePlayer.quit = true; }
		public static void RegisterLevel(int index, Action setup) { levels[index] = setup; }

		public static void LoadLevelAsync(int index) {
			if (levels.ContainsKey(index)) pendingLevel = index;
			else Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
		}

		internal static void Load() {
			int index = pendingLevel;
			pendingLevel = -1;
			EnginePlayer.DestroyAll();
			loadedLevel = index;
			EnginePlayer.loading = true;
			try {
				levels[index]();
			} catch (Exception e) {
				EnginePlayer.LogException(e);
			} finally {
				EnginePlayer.loading = false;
			}
			foreach (Component c in EnginePlayer.components.ToArray()) {
				if (c is MonoBehaviour m && !m.destroyed && m.gameObject.activeInHierarchy && !m.gameObject.isPrefab) m.EngineAwake();
			}
			EnginePlayer.StartPending();
			foreach (Component c in EnginePlayer.components.ToArray()) {
				if (c is MonoBehaviour m && !m.destroyed && m.awoken && m.gameObject.activeInHierarchy && !m.gameObject.isPrefab) m.Send("OnLevelWasLoaded", index);
			}
		}
	}

	public enum KeyCode {
		Escape, Space, LeftArrow, RightArrow
	}

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), wentDown = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static Vector3 acceleration { get; set; }

		public static void SetKey(KeyCode key, bool isDown) {
			if (isDown && held.Add(key)) wentDown.Add(key);
			if (!isDown) held.Remove(key);
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		internal static void NextFrame() {
			down.Clear();
			down.UnionWith(wentDown);
			wentDown.Clear();
		}

		internal static void Reset() {
			held.Clear(); wentDown.Clear(); down.Clear();
			acceleration = Vector3.zero;
		}
	}

	public static class Debug {
		public static event Action<string> onLog;

		static void Write(string line) {
			Console.Out.WriteLine(line);
			onLog?.Invoke(line);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Printed just like Log, with no error level, unlike Unity.
		/// </summary>
		public static void LogError(object message) { Log(message); }
		public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
		/// <summary>
		/// Draws nothing, where Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
