/// <summary>
/// Kinds of unlock condition: playing time, scores or duels won; ByPlayingTime is zero.
/// </summary>
public enum GSUnlockConditionTypes
{
	ByPlayingTime,
	ByScores,
	ByDuelsWon,
}
