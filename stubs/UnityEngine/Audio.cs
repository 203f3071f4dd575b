// Stand-in for the game engine (UnityEngine): AudioClip, AudioSource (state only, no sound).
namespace UnityEngine {
	// A placeholder clip: one second of silence.
	public class AudioClip : Object {
		public float length { get { return 1f; } }
	}

	public class AudioSource : Behaviour {
		AudioClip clipField;
		float volumeField = 1f, pitchField = 1f, playTime;
		bool playing;

		public AudioClip clip { get { return clipField; } set { clipField = value; } }
		public float volume { get { return volumeField; } set { volumeField = Mathf.Clamp(value, 0f, 1f); } }
		public float pitch { get { return pitchField; } set { pitchField = Mathf.Clamp(value, -3f, 3f); } }
		public bool loop;
		public bool isPlaying { get { return playing; } }

		public void Play() { playing = clipField != null; playTime = 0f; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; playTime = 0f; }

		// A clip that does not loop ends after its length.
		internal override void EngineFrame() {
			if (!playing || loop) return;
			playTime += Time.deltaTime;
			if (clipField == null || playTime >= clipField.length) playing = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) {
			Debug.Log("PlayClipAtPoint " + clip.name);
		}
	}
}
