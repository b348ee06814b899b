/*
 * Fills one leaderboard row from a ScoreInfo and forwards the fight button to the parent
 * UILevelScores.
 */
using System;
using UnityEngine;

public class UILevelScoreView : MonoBehaviour {
	
	public ScoreInfo info;
	public UILabel position;
	public UITexture avatar;
	public UILabel userName;
	public UILabel time;
	public UIButton fight;
	public UILabel defeats;
	public UILabel wins;
    public GameObject FacebookIcon;
    public GameObject GPGSIcon;
    public GameObject GameCenterIcon;

    public void UpdateItem(bool isFriendScoreView = false) {
		if (info != null) {
			// position is zero-based, so 0 shows "1.".
			position.text = string.Format("{0}.",info.position + 1);
			var d = TimeSpan.FromMilliseconds(Math.Round(info.time * 1000)); // to the millisecond, as Mono's FromSeconds
			// Time is shown as minutes, seconds and hundredths: 75.456 s becomes 75456 ms and
			// shows 1:15.45.
			time.text = string.Format("{0:0}:{1:00}.{2:00}",
			                             d.Minutes,
			                             d.Seconds,
			                             d.Milliseconds > 0 ? d.Milliseconds / 10 : 0);
            wins.text = Const.ConvertIfTooLarge(info.victories);
            defeats.text = Const.ConvertIfTooLarge(info.defeats);
			userName.text = info.userName;
			if (avatar != null) {
				// The avatar is requested only when the row has a texture to fill.
				Social.GetAvatar(info.userId, avatar);
			}
		}
	}

	void Fight() {
        UILevelScores scores = this.GetParentComponent<UILevelScores>();
		scores.Fight(info);
	}
}
