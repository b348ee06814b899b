// Stand-in for the Country Detection asset's CountryData table: a compact table of common countries (continent, latitude, longitude), names from .NET's RegionInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class CountryData : MonoBehaviour
{
	public class Entry
	{
		public string countryCode;
		public string countryName;
		public string continentName;
		public float lat;
		public float lng;
	}

	/// <summary>
	/// code continent latitude longitude (near the country's middle), comma separated.
	/// </summary>
	const string table =
		"US NA 38 -97,CA NA 60 -95,MX NA 23 -102,GT NA 15.5 -90.3,CU NA 21.5 -80,"
		+ "BR SA -10 -55,AR SA -34 -64,CL SA -30 -71,CO SA 4 -72,PE SA -10 -76,VE SA 8 -66,EC SA -2 -77.5,"
		+ "GB EU 54 -2,IE EU 53 -8,FR EU 46 2,DE EU 51 9,ES EU 40 -4,PT EU 39.5 -8,IT EU 42.8 12.8,"
		+ "NL EU 52.5 5.8,BE EU 50.8 4,CH EU 47 8,AT EU 47.3 13.3,SE EU 62 15,NO EU 62 10,DK EU 56 10,"
		+ "FI EU 64 26,PL EU 52 20,CZ EU 49.8 15.5,SK EU 48.7 19.5,HU EU 47 20,RO EU 46 25,BG EU 43 25,"
		+ "GR EU 39 22,RS EU 44 21,HR EU 45.2 15.5,SI EU 46 15,UA EU 49 32,BY EU 53 28,LT EU 56 24,"
		+ "LV EU 57 25,EE EU 59 26,RU EU 60 100,"
		+ "TR AS 39 35,IL AS 31.5 34.8,SA AS 25 45,AE AS 24 54,IR AS 32 53,KZ AS 48 68,IN AS 20 77,"
		+ "PK AS 30 70,CN AS 35 105,JP AS 36 138,KR AS 37 127.5,TW AS 23.5 121,HK AS 22.3 114.2,"
		+ "SG AS 1.4 103.8,MY AS 2.5 112.5,TH AS 15 100,VN AS 16 106,PH AS 13 122,ID AS -5 120,"
		+ "AU OC -27 133,NZ OC -41 174,"
		+ "ZA AF -29 24,EG AF 27 30,NG AF 10 8,KE AF 1 38,MA AF 32 -5,DZ AF 28 3,TN AF 34 9";

	public List<Entry> countryInfo = build();

	static List<Entry> build()
	{
		Dictionary<string, string> continents = new Dictionary<string, string>
		{
			{ "AF", "Africa" }, { "AS", "Asia" }, { "EU", "Europe" },
			{ "NA", "North America" }, { "SA", "South America" }, { "OC", "Oceania" }
		};
		List<Entry> list = new List<Entry>();
		foreach (string row in table.Split(','))
		{
			string[] f = row.Split(' ');
			list.Add(new Entry
			{
				countryCode = f[0],
				countryName = regionName(f[0]),
				continentName = continents[f[1]],
				lat = float.Parse(f[2], CultureInfo.InvariantCulture),
				lng = float.Parse(f[3], CultureInfo.InvariantCulture)
			});
		}
		return list;
	}

	static string regionName(string code)
	{
		try
		{
			return new RegionInfo(code).EnglishName;
		}
		catch (ArgumentException)
		{
			return code;
		}
	}

	/// <summary>
	/// The index of the code in countryInfo, or -1 when the table does not hold it.
	/// </summary>
	public int GetCountryID(string code)
	{
		return countryInfo.FindIndex(e => string.Equals(e.countryCode, code, StringComparison.OrdinalIgnoreCase));
	}

	public string GetCountryName(string code)
	{
		int id = GetCountryID(code);
		return id < 0 ? string.Empty : countryInfo[id].countryName;
	}

	public string GetContinentName(string code)
	{
		int id = GetCountryID(code);
		return id < 0 ? string.Empty : countryInfo[id].continentName;
	}
}
