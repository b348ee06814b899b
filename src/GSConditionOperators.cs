/// <summary>
/// Two operators, AND and OR; AND is first and so the zero default.
/// </summary>
public enum GSConditionOperators
{
	AND,
	OR,
}
