/*
 * One leaderboard row. UpdateItem writes the rank, name, grouped score and win/loss counts from
 * info, and OpenFBPage opens a profile page only when the id parses as a number.
 */
using System;
using UnityEngine;

public class UIScoreItem :  MonoBehaviour {
    public UserInfo info;

    public UITexture avatar;
    public UILabel userName;
    public UILabel score;

    public UILabel position;
    public UILabel wins;
    public UILabel defeats;

    public GameObject FacebookIcon;
    public GameObject GPGSIcon;
    public GameObject GameCenterIcon;

    public void UpdateItem(bool isFriendScoreView = false) {
        // The stored position is zero-based, so it is shown one-based: 0 becomes "1.".
        position.text = string.Format("{0}.", info.position + 1);
        userName.text = info.userName;
        // For example, 1234567 points shows as 1,234,567, with the group separator taken from the
        // current culture.
        score.text = String.Format("{0:#,##0}", info.points);

        wins.text = Const.ConvertIfTooLarge(info.victories);
        defeats.text = Const.ConvertIfTooLarge(info.defeats);
        if (!info.facebookId.StartsWith("G")) {
            Social.GetAvatar(info.facebookId, avatar);
        }
    }

    public void OpenFBPage() {
        double res = -1;
        if (
            double.TryParse(info.facebookId, 
                            System.Globalization.NumberStyles.Any,System.Globalization.NumberFormatInfo.InvariantInfo, out res)) {
            string url = "http://www.facebook.com/profile.php?id=" + res;
            Application.OpenURL(url);
        }
    }
}
