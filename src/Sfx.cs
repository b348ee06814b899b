/*
 * Holds the saved sound-effect switch and a separate unsaved mute. Each Sfx component sets its
 * AudioSource volume to 1 only when effects are enabled and not muted, and it updates on Start and
 * whenever either flag changes.
 */
using UnityEngine;
public class Sfx : MonoBehaviour {
	private const string key = "com.prilelor.sfx";
	private static bool? enabled;

	private static bool mute = false;
	public static bool Mute {
		get {
			return mute;
		}
		set {
			if (mute != value){
				mute = value;
				foreach (Sfx sfx in FindSceneObjectsOfType(typeof(Sfx))){
					sfx.OnSfxEnabledChanged();
				}
				NGUITools.soundVolume = Enabled && !value ? 1 : 0;
			}
		}
	}

	public static bool Enabled {
		get {
			if (enabled == null) {
				// Stored inverted like music: an unset key reads 0, so effects start enabled.
				enabled = PlayerPrefs.GetInt(key) == 0;
			}
			// Each read also resets the NGUI sound volume from the saved switch and the mute.
			NGUITools.soundVolume = enabled.Value && !mute ? 1 : 0;
			return (bool) enabled;
		}
		set {
			if (Enabled != value) {
				enabled = value;
				PlayerPrefs.SetInt(key, value ? 0 : 1);
				foreach (Sfx sfx in FindSceneObjectsOfType(typeof(Sfx))){
					sfx.OnSfxEnabledChanged();
				}
				NGUITools.soundVolume = value && !mute ? 1 : 0;
			}
		}
	}


	public static void PlayClipAtPoint (AudioClip[] clips, Vector3 point) {
		if (Enabled && clips != null) {
			PlayClipAtPoint(ArrayUtils.RandomItem(clips), point);
		}
	}

	public static void PlayClipAtPoint (AudioClip clip, Vector3 point) {
		if (Enabled && !mute && clip) {
			AudioSource.PlayClipAtPoint(clip, point);
		}
	}

	protected void Start() {
		OnSfxEnabledChanged();
	}

	protected void OnSfxEnabledChanged() {
		if (audio) {
			audio.volume = Enabled && !mute ? 1 : 0;
		}
	}
}
