/*
 * Works out the player's country and fills the public fields with its code, name, continent and
 * coordinates. Locate is the entry point: depending on its arguments it uses an explicit code, a
 * code saved in PlayerPrefs or a web lookup by IP, resolves the names through the attached
 * CountryData, and stores the code again on success. The work runs as a coroutine, so callers poll
 * done and success. CountryInfo is a serializable record of one country's code, names, coordinates
 * and languages.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;


/// <summary>
/// Country Detection
/// 
/// This script determines the user's country based on IP address location
/// 
/// Usage: Add script to a GameObject in your scene that has an attached CountryData script
/// To start the detection in your C# scripts do something like this:
/// 
/// CountryDetection countryDetection;
/// countryDetection = gameObject.AddComponent<CountryDetection>(); 
/// countryDetection.gameObject.SendMessage("Locate", SendMessageOptions.DontRequireReceiver);
///     
/// For more readable code you can add this to your script:
/// 
/// void Locate() { StartCoroutine(countryDetection.Locate()); }
/// 
/// Then when you want to detect the user's country just call Locate with:
/// 
/// Locate();
/// 
/// </summary>
/// 
[RequireComponent(typeof(CountryData))]

public class CountryDetection : MonoBehaviour
{
	/// <summary>
	/// Filled from the same GameObject in Awake when left empty; RequireComponent makes sure one
	/// exists there.
	/// </summary>
	public CountryData countryData;
	/// <summary>
	/// When set, Awake starts Locate() with no arguments, which is allowed to use a saved code.
	/// </summary>
	public bool autoStart = false;
	/// <summary>
	/// Gates only the reading of the saved code; Locate writes PlayerPrefs whether or not this is
	/// set.
	/// </summary>
	public bool saveCountryCode = false;
	/// <summary>
	/// Set from CountryData for an explicit known code or parsed from the web reply; otherwise
	/// Locate leaves the previous values in place.
	/// </summary>
	public float lng = 0;
	public float lat = 0;
	public Texture2D flagTexture;
	public string geonamesUsername = string.Empty;
	public string countryCode = string.Empty;
	public string countryName = string.Empty;
	public string continentName = string.Empty;
	public string flagPath = "flags/";
	public Vector2 flagDimensions = new Vector2(56, 42);
	public string statusMessage = string.Empty;
	/// <summary>
	/// Reset to false when Locate starts and set to true when it ends, found or not; success tells
	/// which.
	/// </summary>
	public bool done = false;
	public bool success = false;
	
	void Awake()
	{
		if (countryData == null) {
			countryData = gameObject.GetComponent<CountryData>();
		}
		if (autoStart == true) {
			StartCoroutine(Locate());
		}
	}

	/// <summary>
	/// Same as Locate() with no arguments, for callers that cannot yield on a coroutine.
	/// </summary>
	public void LocateNow() {
		StartCoroutine(Locate(string.Empty, true));
	}
		
	public IEnumerator Locate() {
		yield return StartCoroutine(Locate(string.Empty, true));
	}

	/// <summary>
	/// loadSavedData is false here, so an explicit code is never replaced by a saved one.
	/// </summary>
	public IEnumerator Locate(string useCountryCode) {
		yield return StartCoroutine(Locate(useCountryCode, false));
	}

	public IEnumerator Locate(string useCountryCode, bool loadSavedData) {
		Debug.Log("Locate: "+(string.IsNullOrEmpty(useCountryCode) ? "Current Location" : useCountryCode)+", "+(loadSavedData ? "allowed to load saved location" : "ignoring saved data"));
		statusMessage = "Locating...";
		// Names and flags are cleared first, so a failed run never reports the previous country's
		// names.
		countryCode = useCountryCode;
		countryName = string.Empty;
		continentName = string.Empty;
		flagTexture = null;
		statusMessage = string.Empty;
		done = false;
		success = false;
		if (string.IsNullOrEmpty(countryCode) == false) { // a specific value was provided
			if (countryCode == "UK") countryCode = "GB"; // UK doesn't have a code so treat as GB
			// A negative id means CountryData has no entry for the code; lng and lat are then left
			// unchanged.
			int cid = countryData.GetCountryID(countryCode);
			if (cid >= 0) {
				lng = countryData.countryInfo[cid].lng;
				lat = countryData.countryInfo[cid].lat;
			}
		}
		// Load country data from PlayerPrefs.CoutryCode
		if (loadSavedData == false || LoadSavedCountryCode() == false || string.IsNullOrEmpty(useCountryCode)) {
			if (countryCode == string.Empty || countryCode == "XX") {
				yield return StartCoroutine(GetCountryCodeViaIP());
			}
			// Not found so make sure we have some defaults
			if (countryCode == string.Empty || countryCode == "XX") {
				// XX is stored, but a later Locate that loads it sees XX and runs the IP lookup
				// again instead of using it as a country.
				statusMessage = "Could not determine Location";
				countryCode = "XX";
				PlayerPrefs.SetString("CountryCode", countryCode);
			}
		}
		// LoadData assigns countryCode again and decides success, so XX or an unknown code ends
		// with success false and nothing saved below.
		success = LoadData(countryCode);
		done = true;
		Debug.Log("CountryDetection.Locate: "+(success ? "Located!" : "Could not locate.")+" - "+countryCode+", "+countryName+", "+continentName);
		if (success) {
			PlayerPrefs.SetString("CountryCode", countryCode);
		}
	}
	
	/// <summary>
	/// Returns true only when saving is enabled and the key exists, and then replaces countryCode,
	/// even with an empty stored string.
	/// </summary>
	public bool LoadSavedCountryCode() {
		if (saveCountryCode == false) return false;
		if (PlayerPrefs.HasKey("CountryCode")) {
			countryCode = PlayerPrefs.GetString("CountryCode");
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Succeeds only when CountryData returns non-empty continent and country names and the code is
	/// neither empty nor XX.
	/// </summary>
	public bool LoadData(string useCountryCode) {
		countryCode = useCountryCode;
		continentName = countryData.GetContinentName(useCountryCode);
		countryName = countryData.GetCountryName(useCountryCode);
		if (continentName != string.Empty && countryName != string.Empty && countryCode != string.Empty && countryCode != "XX") return true;
		return false;
	}
	

	/// <summary>
	/// Polls the request every 0.2 seconds. It stops waiting after an error or after more than 8
	/// seconds of Time.time. A timeout leaves isDone false, which leads to the XX branch below.
	/// </summary>
	public IEnumerator GetCountryCodeViaIP() {
		// Use geoplugin.net 
		string url = "http://www.geoplugin.net/json.gp";

		WWW www = new WWW(url);
		float startTime = Time.time;
		while (!www.isDone)	{
			if (www.error != null || (Time.time - startTime) > 8) break;
			yield return new WaitForSeconds(0.2f);
		}
		if (www.error != null) { 
			Debug.Log(www.error);
		}			
		if (www.isDone && www.error == null && www.text != null) { // Got result!
			// Takes the two characters that start 3 characters past the end of the countryCode key
			// text, after its closing quote, the colon and the opening quote.
			countryCode = www.text.Substring(www.text.IndexOf("countryCode")+3+11, 2);
			Debug.Log("CountryCode from IP: "+countryCode);
			// The value starts 12 characters past the longitude key and ends one character before
			// the next comma, so a character just before the comma is dropped. For example, text
			// 12.5", yields 12.5. A failed parse sets 0.
			int lpos = www.text.IndexOf("longitude")+9+3;
			int llen = www.text.IndexOf(',', lpos)-1;
			if (!float.TryParse(www.text.Substring(lpos, llen-lpos), NumberStyles.Any, CultureInfo.InvariantCulture, out lng)) lng = 0;
			// Same scheme for latitude, starting 11 characters past its key.
			lpos = www.text.IndexOf("latitude")+8+3;
			llen = www.text.IndexOf(',', lpos)-1;
			if (!float.TryParse(www.text.Substring(lpos, llen-lpos), NumberStyles.Any, CultureInfo.InvariantCulture, out lat)) lat = 0;
		} else {
			// An error or a timeout marks the location as unknown.
			countryCode = "XX";
		}
	}

}


/// <summary>
/// Marked Serializable, so Unity can store lists of it in scenes and show them in the inspector.
/// </summary>
[Serializable]
public class CountryInfo
{
	
	public string countryCode = string.Empty;
	public string countryName = string.Empty;
	public string continentName = string.Empty;
	public float lng = 0;
	public float lat = 0;
	public List<string> languages = new List<string>();

	/// <summary>
	/// Coordinates start at 0 and the language list stays empty.
	/// </summary>
	public CountryInfo(string newCountryCode, string newCountryName, string newContinentName)
	{
		countryCode = newCountryCode;
		countryName = newCountryName;
		continentName = newContinentName;
		lng = 0;
		lat = 0;
	}
	
	public CountryInfo(string newCountryCode, string newCountryName, string newContinentName, float newLng, float newLat)
	{
		countryCode = newCountryCode;
		countryName = newCountryName;
		continentName = newContinentName;
		lng = newLng;
		lat = newLat;
	}

	/// <summary>
	/// Languages are copied one by one into this instance's own list, so later changes to the array
	/// do not reach it; a null array throws.
	/// </summary>
	public CountryInfo(string newCountryCode, string newCountryName, string newContinentName, float newLng, float newLat, string[] newLanguages)
	{
		countryCode = newCountryCode;
		countryName = newCountryName;
		continentName = newContinentName;
		lng = newLng;
		lat = newLat;
		for (int i=0;i<newLanguages.Length;i++) {
			languages.Add(newLanguages[i]);
		}
	}
	
			
}
