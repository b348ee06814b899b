/*
 * Passes when the second underscore-separated part of GSApp.Bike is not Default.
 */
using UnityEngine;

public class BuyBikeColorAchievement : Achievement
{
	public override bool Check()
	{
		return GSApp.Bike.Split('_')[1] != "Default";
	}
}
