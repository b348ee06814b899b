/*
 * The game's texts. The language follows the device's; the texts come from the text asset
 * Resources/Localization/<language> (EN, DE...), one "Key=Text" line per LocalizatorStrings key,
 * with \n for a line break. A language with no texts gets the English ones, and a key with no text
 * reads as its name.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Localizator
{
	/// <summary>
	/// ISO 639-1 codes in the order of LocalizatorLanguages.
	/// </summary>
	private static readonly string[] languageCodes = { "en", "de", "fr", "es", "it", "pt", "tr", "ja", "ko", "zh" };
	private static Dictionary<string, string> texts;

	public static LocalizatorLanguages CurrentLanguage
	{
		get
		{
			int index = System.Array.IndexOf(languageCodes, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
			return index < 0 ? LocalizatorLanguages.EN : (LocalizatorLanguages)index;
		}
	}

	public static string Get(LocalizatorStrings key)
	{
		if (texts == null)
		{
			texts = Load();
		}
		string text;
		return texts.TryGetValue(key.ToString(), out text) ? text : key.ToString();
	}

	private static Dictionary<string, string> Load()
	{
		TextAsset asset = Resources.Load("Localization/" + CurrentLanguage) as TextAsset;
		if (asset == null)
		{
			asset = Resources.Load("Localization/" + LocalizatorLanguages.EN) as TextAsset;
		}
		Dictionary<string, string> result = new Dictionary<string, string>();
		foreach (string line in asset.text.Split('\n'))
		{
			int separator = line.IndexOf('=');
			if (separator > 0)
			{
				result[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
		return result;
	}
}
