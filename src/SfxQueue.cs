/*
 * Plays effects through a pool of at most ten AudioSources that is kept across scenes. Each source
 * carries an Sfx component, so its volume follows the effect settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class SfxQueue : MonoBehaviour {
	private static SfxQueue instance;
	public static SfxQueue Instance {
		get {
			if (!instance) {
				GameObject go = new GameObject("SfxQueue");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SfxQueue>();
			}
			return instance;
		}
	}

	private int size = 10;
	private Queue<AudioSource> sources = new Queue<AudioSource>();

	public static void PlayClipAtPoint (AudioClip[] clips, Vector3 point) {
		if (Sfx.Enabled && clips != null) {
			Instance.Play(ArrayUtils.RandomItem(clips), point);
		}
	}

	/// <summary>
	/// The Sfx.Enabled check happens inside Play.
	/// </summary>
	public static void PlayClipAtPoint (AudioClip clip, Vector3 point) {
		Instance.Play(clip, point);
	}

	public void Play (AudioClip clip, Vector3 point) {
		if (Sfx.Enabled) {
			AudioSource src;
			// Once ten sources exist, the oldest is reused even if its clip is still playing,
			// which cuts that clip off.
			if (sources.Count >= size) {
				src = sources.Dequeue();
			} else {
				GameObject go = new GameObject("AudioSource");
				go.transform.parent = transform;
				src = go.AddComponent<AudioSource>();
				go.AddComponent<Sfx>();
				src.volume = Sfx.Mute ? 0 : 1;
			}
			src.playOnAwake = false;
			src.transform.position = point;
			src.clip = clip;
			src.Play();
			sources.Enqueue(src);
		}
	}
}
