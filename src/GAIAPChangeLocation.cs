/*
 * On click, it sets the shared IAP location to the chosen shop's name, which later purchase and
 * shop events use as their action.
 */
using UnityEngine;

public class GAIAPChangeLocation : MonoBehaviour 
{
	public GALocal.Shops Shops;
	
	void OnClick()
	{
		GALocal.setIAPLocation(Shops);
	}
}
