/*
 * Draws one paint tile, with its price, icon, lock overlay and an owned or unowned background.
 * Clicks go to the parent shop's PaintSelected.
 */
using UnityEngine;

public class UIBikePaintCustomizeView : MonoBehaviour {
	public UILabel Price;
	public UITexture Icon;
	public UISlicedSprite Background;
	public UITexture Locked;
	
	public GSBikePaint BikePaint;
	
	public void UpdateView()
	{
		if (!BikePaint.IsBought)
			Price.text = "$" + BikePaint.Price;
		else Price.text = string.Empty;
		// The icon material is cloned once per tile and named "CloneMaterial", so changing its
		// texture leaves the shared material and other tiles unchanged.
		Material iconMaterial = Icon.material.name == "CloneMaterial" ? Icon.material : ComponentUtils.Clone(Icon.material);
		iconMaterial.name = "CloneMaterial";
		iconMaterial.mainTexture = BikePaint.Icon;
		Icon.material = iconMaterial;
		if (BikePaint.UnlockComponent)
		{
			// The lock overlay is changed only for paints that have an unlock component.
			Locked.gameObject.SetActive(!BikePaint.UnlockComponent.Unlock.IsUnlocked);
		}
		if (BikePaint.IsBought)
			Background.color = new Color(1,1,1,0.5f);
		else 
			Background.color = new Color(0, 0, 0, 0.5f);
	}

	void OnClick()
	{
		ComponentUtils.GetParentComponent<UIBikeCustomize>(this).PaintSelected(BikePaint);
	}
}
