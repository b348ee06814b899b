/*
 * Passes when the part of GSApp.Bike before the first underscore equals BikeName.
 */
using UnityEngine;

public class BuyBikeAchievement : Achievement
{
    public string BikeName;

    public override bool Check()
    {
        return GSApp.Bike.Split('_')[0] == BikeName;
    }
}
