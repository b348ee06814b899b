/// <summary>
/// Ten language codes; EN is first and therefore the zero default.
/// </summary>
public enum LocalizatorLanguages
{
	EN,
	DE,
	FR,
	ES,
	IT,
	PT,
	TR,
	JP,
	KR,
	CH
}
