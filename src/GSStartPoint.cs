/*
 * Labels the level start marker with the level number, or with "Testing" when no level is loaded.
 * It shows the opponent's name and avatar only when an opponent score exists. The first time the
 * bike trigger enters, it plays a sound and sends a "StartPoint" message.
 */
using UnityEngine;

public class GSStartPoint : MonoBehaviour {
	
	public Transform startPosition;
	public AudioClip[] clips;
	public UILabel titleLabel;
	public UISprite opponentBackground;
	public UITexture avatar;
	public UILabel userName;
	
	/// <summary>
	/// Set after the first bike trigger entry so later entries are ignored.
	/// </summary>
	bool IsPassing;

	protected void Start() {
		if (UI.CurrentLevel != null) {
			titleLabel.text = string.Format("{0} {1}", Localizator.Get(LocalizatorStrings.Level), UI.CurrentLevel.index + 1);
			print("!!!!!!!start gameplay mark page " +  UI.CurrentLevel.package.title + " " + (UI.CurrentLevel.index + 1));
			GALocal.SetPage(UI.CurrentLevel.package.title + " " + (UI.CurrentLevel.index + 1));
		}
		else {
			titleLabel.text = "Testing";
		}
		
		if (UI.CurrentLevel != null && UI.CurrentLevel.OpponentScore != null) {
			avatar.enabled = true;
			userName.enabled = true;
			userName.text = UI.CurrentLevel.OpponentScore.userName;
			Social.GetAvatar(UI.CurrentLevel.OpponentScore.userId, avatar);
		}
		else {
			opponentBackground.enabled = false;
			avatar.enabled = false;
			userName.enabled = false;
		}
	}

	protected void OnTriggerEnter(Collider coll) {
		if (!IsPassing && coll.gameObject.layer == Const.BikeTrigger) {
			SfxQueue.PlayClipAtPoint(clips, transform.position);
			Messenger<GSStartPoint>.Invoke ("StartPoint", this);
			IsPassing = true;
		}
	}
}
