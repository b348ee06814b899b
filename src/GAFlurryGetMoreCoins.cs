/*
 * On click, it sends a Click get more coins event whose parameter is the Action member's name.
 */
using UnityEngine;

public class GAFlurryGetMoreCoins : MonoBehaviour 
{
	public GALocal.Actions Action;
	void OnClick()
	{
		GALocal.FlurryEvent("Click get more coins", Action+"");
	}
}
