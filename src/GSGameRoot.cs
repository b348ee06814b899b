/*
 * The game's physics layers, as numbered in Const.
 */
public static class GSGameRoot
{
	public enum ParsLayers
	{
		Rider = Const.Rider
	}
}
