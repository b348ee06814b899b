/*
 * Keeps one persistent music player that cross-fades between looping clips. PlayMusic and
 * StopMusic only change which AudioSource is current and flag a fade; Update then steps each
 * source's volume every frame until all have settled, destroying old sources once they are silent.
 */
using UnityEngine;

public class Music : MonoBehaviour {
	private const string key = "com.prilelor.music";
	private const float maxVolume = 0.5f;

	private static bool? enabled;

	public static bool Enabled {
		get {
			if (enabled == null) {
				// Stored inverted: 0, which is also what an unset key reads as, means on, so music
				// starts enabled.
				enabled = PlayerPrefs.GetInt(key) == 0;
			}
			return (bool) enabled;
		}
		set {
			if (Enabled != value) {
				enabled = value;
				PlayerPrefs.SetInt(key, value ? 0 : 1);
				if (instance) {
					instance.needUpdate = true;
				}
			}
		}
	}

	private static Music instance;

	public static Music Instance {
		get {
			if (!instance) {
				GameObject go = new GameObject("Music");
				instance = go.AddComponent<Music>();
			}
			return instance;
		}
	}

	public static void PlayMusic (AudioClip clip) {
		Instance.playMusic(clip);
	}

	public static void StopMusic () {
		Instance.stopMusic();
	}

	private AudioSource current;
	private bool needUpdate;

	protected void Awake () {
		if (!instance) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	protected void Update () {
		if (needUpdate) {
			needUpdate = false;
			foreach (AudioSource source in gameObject.GetComponents<AudioSource>()) {
				if (Enabled && source == current) {
					// Volume moves half a unit per second, so a fade between 0 and the 0.5 ceiling
					// takes about one second.
					source.volume += Time.deltaTime * maxVolume;
					if (source.volume < maxVolume) {
						needUpdate = true;
					}
				} else {
					source.volume -= Time.deltaTime * maxVolume;
					if (source.volume > 0) {
						needUpdate = true;
					} else {
						// The current source stays at zero while music is off, ready to fade back
						// in.
						if (source != current) {
							Destroy(source);
						}
					}
				}
			}
		}
	}

	private void playMusic (AudioClip clip) {
		if (current == null || clip != current.clip) {
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.volume = 0;
			source.clip = clip;
			current = source;
			needUpdate = true;
			source.Play();
			source.loop = true;
		}
	}

	private void stopMusic () {
		current = null;
		needUpdate = true;
	}
}
