/// <summary>
/// Where a full-screen ad is shown, passed to AdMobBanner.ShowFullscreen as an int.
/// </summary>
public enum AdMobFullScreenLocation
{
	GeneralPurpose,
	FocusChanged,
	LevelFinish,
	AlternativeAds
}
