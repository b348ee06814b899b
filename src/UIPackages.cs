/*
 * Package selection screen. Activate rebuilds one cloned tile per package and adds an analytics
 * click to one titled package. ItemClick sends a chosen package to its unlock panel, or onward to
 * the levels or the bike selection. The ad banner is hidden whenever the app regains focus or
 * resumes.
 */
using UnityEngine;

public class UIPackages : MonoBehaviour
{
	public UIPackageItem item;
	public UIGrid grid;
    public UIBikeCustomize BikeCustomize;
	public UILevels levels;

	protected void Activate()
	{
        // спианти старых, ставим новых
		foreach (UIButton toDel in grid.GetComponentsInChildren<UIButton>())
			DestroyImmediate(toDel.gameObject);
			
		foreach(PackageInfo info in ProductInfo.Instance.packages)
		{
			UIPackageItem i = item.Clone();
			i.info = info;
			i.transform.parent = grid.transform;
			i.transform.localPosition = Vector3.zero;
			i.transform.localScale = Vector3.one;

            if (info.title == "Xtreme")
            {
                var gaClick = i.gameObject.AddComponent<GAFlurryClick>();
                gaClick.Action = GALocal.Actions.Packages;
                gaClick.Label = "click " + info.title;
            }
		}
		
		grid.Reposition();
	}

    protected void OnApplicationFocus(bool focus)
    {
        if (focus)
            AdMob.HideBanner();
    }

    protected void OnApplicationPause(bool pause)
    {
        if (!pause)
            AdMob.HideBanner();
    }

    public void ItemClick(PackageInfo info)
    {
        // Set first so the level list holds this package whichever branch runs.
        this.levels.package = info;

        if (!info.useAllPacksUnlock && !info.IsBought)
        {
            if (info.title == "Xtreme")
            {
                if (info.IsBought)
                {
                    GALocal.FlurryClick("Packages click xtreme", "bought");
                }
                else
                {
                    GALocal.FlurryClick("Packages click xtreme", "locked");
                }
            }
            UI.instance.ShowUnlockPanel(info);
        }
        else
        {
			// Levels open only once the top bike is bought. Otherwise the bike shop opens, flagged
			// as coming from package selection.
			if(GSApp.IsCoolestBikeBought())
			{
            	UI.instance.ShowPanel(this.levels);
			}
			else
			{
				GALocal.setIAPLocation(GALocal.Shops.ChooseBike);
				this.BikeCustomize.OpenFromPackageSelect = true;
				UI.instance.ShowBikeCustomization(false);
			}
        }
    }
}
