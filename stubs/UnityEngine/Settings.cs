// Stand-in for the game engine (UnityEngine): QualitySettings, Screen, SleepTimeout (values kept, nothing else).
namespace UnityEngine {
	public static class QualitySettings {
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; } = 1;
	}

	public static class Screen {
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}
}
