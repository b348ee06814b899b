/// <summary>
/// Five show conditions; facebookTip is the zero default, while Default is 4.
/// </summary>
public enum ShowCondition
{
	facebookTip,
	gameServiceTip,
	moneyTip,
	fbOnFinish,
	Default,
}
