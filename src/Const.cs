/*
 * Shared constants, including layer numbers with their derived layer masks, string keys, and a
 * quality level index, plus a helper that shortens large numbers for display.
 */
using UnityEngine;

public static class Const
{
	public const int Rider = 8;
	public const int Bike = 9;
	public const int Land = 10;
	public const int Activator = 16;
	public const int BikeTrigger = 17;
	public const string Effects = "Effects";
	public const string Music = "Music";
	public const string Control = "Control";
	public const int Gui = 30;
	/// <summary>
	/// Each mask is a single bit at the layer's position: Gui 30 gives 1 &lt;&lt; 30, and Land 10
	/// gives 1 &lt;&lt; 10 = 1024.
	/// </summary>
	public const int GuiMask = 1 << Gui;
	public const int LandMask = 1 << Land;

	public const string StarOn = "star_yes";
	public const string StarOff = "star_no";
	public const string CupOn = "cup_on";
	public const string CupOff = "cup_no";

	public const string FirstTimeLaunch = "FirstTimeLaunch";

	public const int FastestQualityLevel = 0;

    /// <summary>
    /// Values above 1000 become whole thousands, rounded down, with a k suffix, so 2999 gives 2k.
    /// Values of 1000 or below use grouped digits with no decimals, so 1000 gives 1,000 and 12.6
    /// gives 13.
    /// </summary>
    public static string ConvertIfTooLarge(float num)
    {
        if (num > 1000)
        {
            return string.Format("{0}k", Mathf.FloorToInt(num / 1000));
        }
        return string.Format("{0:#,##0}", num);
    }
}
