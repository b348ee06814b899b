/// <summary>
/// Conditions for showing a fullscreen ad; ForceShow, the first, is the zero default.
/// </summary>
public enum AdMobFullscreenShowConditions
{
	ForceShow,
	LevelFinish,
	GotFocus,
	GalveTiaFail,
}
