/*
 * Fills one level tile from its LevelInfo: number, best time and points, three star slots, the
 * clear-victory cup, and a lock or passed marker. Clicks are forwarded to the parent UILevels.
 */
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
		// index is zero-based, so the first level shows 1.
		title.text = (info.index+1).ToString();
		if (info.BestTime > 0) {
			// Zero or less means no result yet and shows a dash; 1234.5 shows as 1,234.50 using
			// the current culture's separators.
			time.text = info.BestTime.ToString("#,##0.00");
		} else {
			time.text = "-";
		}
		if (info.BestPoints > 0) {
			points.text = info.BestPoints.ToString("#,##0");
		} else {
			points.text = "-";
		}
        // Each star slot reflects one bonus position flag.
        if (info.Stars.IsSet(GSBonusPositions.First)) {
            stars[0].spriteName = Const.StarOn;
        } else {
            stars[0].spriteName = Const.StarOff;
        }
        if (info.Stars.IsSet(GSBonusPositions.Second)) {
            stars[1].spriteName = Const.StarOn;
        } else {
            stars[1].spriteName = Const.StarOff;
        }
        if (info.Stars.IsSet(GSBonusPositions.Third)) {
            stars[2].spriteName = Const.StarOn;
        } else {
            stars[2].spriteName = Const.StarOff;
        }
		background.color = info.package.packageColor;
        if (info.IsClearVictory) {
            cup.spriteName = Const.CupOn;
        } else {
            cup.spriteName = Const.CupOff;
        }
        // The tile is locked unless it is both bought and playable, and passed is always the
        // opposite of the lock.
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
