/*
 * One package tile. Start shows the title, sprite, color and total score, plus a lock when the
 * package is neither covered by the all-packs unlock nor bought. Clicks go to the parent
 * UIPackages.
 */
using UnityEngine;
using System.Collections;

public class UIPackageItem : MonoBehaviour
{
	[HideInInspector]
	public PackageInfo info;
	public UILabel title;
	public UISlicedSprite image;
	public UISlicedSprite background;
	public UITexture lockIcon;
    public UILabel scores;

    protected void Start()
    {
		title.text = info.title;
		image.spriteName = info.spriteName;
		background.color = info.packageColor;
        var count = info.CalculateScores();

        // Uses thousands separators, so 12345 shows as 12,345. A count of zero or less shows a
        // dash.
        if (count > 0)
        {
            scores.text = count.ToString("#,##0");
        }
        else
        {
            scores.text = "-";
        }
        lockIcon.gameObject.SetActive(!info.useAllPacksUnlock && !info.IsBought);
    }

    void OnEnable()
    {
        // Deactivating the object stops this coroutine, so it is started again on each enable. It
        // checks every 0.3 s and hides the lock once the package reports bought.
        StartCoroutine("C_CheckBought");
    }

    protected void OnClick()
    {
		var parent = ComponentUtils.GetParentComponent<UIPackages>(this);
		parent.ItemClick(info);
	}

    IEnumerator C_CheckBought()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.3f);
            if(info.IsBought)
            {
                lockIcon.gameObject.SetActive(false);
                break;
            }
        }
    }
}
