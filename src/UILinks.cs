/*
 * Rebuilds the link list from the ProductInfo links on each Activate and counts each showing. It
 * skips three titles, one of them only when ChamAdCheck.ShouldShowMagic is false, and clones a
 * UILinkItem for every other link. Back returns to the panel held in back.
 */
using UnityEngine;

public class UILinks : MonoBehaviour
{
	public UILinkItem item;
	public UIGrid grid;
    public GameObject back;

    private void Back()
    {
        UI.instance.ShowPanel(this.back);
    }

	protected void Activate()
	{
        GSApp.GmgShowCount++;
		// spianti vecchi, mettendo nuovi
		foreach (UIButton toDel in grid.GetComponentsInChildren<UIButton>())
            if (toDel)
                DestroyImmediate(toDel.gameObject);
			
		foreach(LinkInfo info in ProductInfo.Instance.links)
		{
            if (info.title == "Trial Xtreme 4" && !ChamAdCheck.ShouldShowMagic || 
                info.title == "ChamCham" || info.title == "TheCatch!") continue;

			UILinkItem i = item.Clone();
            i.info = info;
			i.transform.parent = grid.transform;
			i.transform.localPosition = Vector3.zero;
			i.transform.localScale = Vector3.one;
            i.transform.localRotation = Quaternion.identity;
		}
		
		grid.Reposition();
	}
}
