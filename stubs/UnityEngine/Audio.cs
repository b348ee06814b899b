// Stand-in for Unity's audio: AudioSource, AudioClip and AudioListener as data holders (nothing is heard);
// a source plays from Play until Stop.

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Seconds; 0 for a placeholder clip.</summary>
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		float vol = 1f;

		public AudioClip clip { get; set; }
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		// Like Unity, a source with a clip and playOnAwake starts playing when it becomes enabled.
		void OnEnable()
		{
			if (playOnAwake && clip) Play();
		}
		void OnDisable() { Stop(); }

		/// <summary>Plays the clip from a new object at position, removed once the clip's length has passed.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.Play();
			Destroy(go, clip ? clip.length : 0f);
		}
	}

	public class AudioListener : Behaviour
	{
		static float vol = 1f;
		public static float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
	}
}
