/*
 * Rebuilds the scrolling list of levels for the chosen package. Awake records the clip panel's
 * starting position and clip range. Each Activate restores those values, removes the old entries
 * and clones one UILevelItem per level of package into the grid. Clicks on an entry are passed to
 * the UI for checking.
 */
using UnityEngine;

public class UILevels : MonoBehaviour
{
	[HideInInspector]
	public PackageInfo package;
	public UILevelItem item;
	public UIGrid grid;
	public UIPanel clip;
	public UILevelScores scores;
	
	private Vector3 org;
	private Vector4 orgRange;
	
	protected void Awake()
	{
        useGUILayout = false;
		
		org = clip.transform.localPosition;
		orgRange = clip.clipRange;
	}
	
	protected void Activate()
	{
		clip.transform.localPosition = org;
		clip.clipRange = orgRange;
		
		// spianti vecchi, mettendo nuovi
		foreach (UILevelItem toDel in grid.GetComponentsInChildren<UILevelItem>())
			DestroyImmediate(toDel.gameObject);
			
		// package must be set before this runs. UIPackages.ItemClick assigns it before showing
		// this panel.
		foreach (LevelInfo info in package.levels)
		{
			UILevelItem i = item.Clone();
            i.info = info;
			i.transform.parent = grid.transform;
			i.transform.localPosition = Vector3.zero;
			i.transform.localScale = Vector3.one;
            i.UpdateItem();
		}
		
		grid.Reposition();
    }
	
    void UpdateItems()
    {
    }
	
	public void ItemClick(LevelInfo info)
	{
        UI.instance.CheckLevel(info);
	}
}
