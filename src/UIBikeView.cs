/*
 * Shows one bike's title and price. A click selects the bike in the parent shop.
 */
using UnityEngine;

public class UIBikeView : MonoBehaviour {
	public GSBike item;
	public UILabel price;
	public UILabel title;
	public UIWidget background;

	void Start()
	{
		useGUILayout = false;
	}
	
	void UpdateView()
	{
		// Free and owned bikes show no price.
		if (item.price <= 0 || item.Purchased)
			price.text = string.Empty;
		else price.text = "$" + item.price;
		
		title.text = item.title;
	}
	
	void OnClick()
	{
		ComponentUtils.GetParentComponent<UIBikeCustomize>(this).BikeSelected(item);
	}
}
