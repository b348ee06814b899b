/*
 * On click, it sends a label event named after the Action member and the Label, for example
 * "BikeShop Buy". The parameter records whether the player has ever logged into Facebook.
 */
using UnityEngine;

public class GAFlurryClick : MonoBehaviour 
{
	public GALocal.Actions Action;
	public string Label;
	
	void OnClick()
	{
		if(GSApp.HasEverLoggedInFb)GALocal.FlurryClick(Action+" "+Label, "FB Logged");
		else GALocal.FlurryClick(Action+" "+Label, "FB Not Logged");
	}
}
