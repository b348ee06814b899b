using UnityEngine;
using System.Diagnostics;

using Debug = UnityEngine.Debug;

public class UILevelItem : MonoBehaviour {

    public LevelInfo info;

    public UILabel title;
    public UILabel time;
    public UILabel points;
    public UISlicedSprite locking;
    public UISlicedSprite background;

    public GameObject passed;
    public UISlicedSprite[] stars;
    public UISlicedSprite cup;

	public void UpdateItem() {
		title.text = (info.index+1).ToString();
		if (info.BestTime > 0) {
			time.text = info.BestTime.ToString("#,##0.00");
		} else {
			time.text = "-";
		}
		if (info.BestPoints > 0) {
			points.text = info.BestPoints.ToString("#,##0");
		} else {
			points.text = "-";
		}
        if (info.Stars.IsSet(GSBonusPositions.First)) {
            stars[0].spriteName = "star_yes";
        } else {
            stars[0].spriteName = "star_no";
        }
        if (info.Stars.IsSet(GSBonusPositions.Second)) {
            stars[1].spriteName = "star_yes";
        } else {
            stars[1].spriteName = "star_no";
        }
        if (info.Stars.IsSet(GSBonusPositions.Third)) {
            stars[2].spriteName = "star_yes";
        } else {
            stars[2].spriteName = "star_no";
        }
		background.color = info.package.packageColor;
        if (info.IsClearVictory) {
            cup.spriteName = "cup_on";
        } else {
            cup.spriteName = "cup_no";
        }
        if (!info.IsBought) {
            locking.gameObject.SetActive(true);
        } else if (!info.CanPlay) {
            locking.gameObject.SetActive(true);
        } else {
            locking.gameObject.SetActive(false);
        }
        if (info.CanPlay && info.IsBought) {
            passed.SetActive(true);
        } else {
            passed.SetActive(false);
        }
	}

	protected void OnClick() {
        UILevels levels = this.GetParentComponent<UILevels>();
		levels.ItemClick(info);
	}
}
