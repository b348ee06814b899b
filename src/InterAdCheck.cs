using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//Checks to see where the interstitials should be served
public class InterAdCheck : MonoBehaviour
{
	public const string serviceUrl = "http://gamefiles.studio.example/Android/TX3/7_4/TX3.txt?t=";
	public const string appId = "";
	public static bool canDeactivateInterAds = false;
	public CountryDetection countryDetection = null;
	
	public void Awake ()
	{
		useGUILayout = false;
		StartCoroutine("getInterAds");
		StartCoroutine(countryDetection.Locate());
	
	}
	
	IEnumerator getInterAds()
	{
		//returns the current time to make a new url everytime to get the most up to date info
		long currentTime = System.DateTime.Now.ToFileTime ();
			
		string url = string.Format (serviceUrl + currentTime , string.Empty);			
		print(url);
		WWW download = new WWW(url);
		yield return download;
		
		if (download.error != null)
		{
			print(download.error);
			yield break;
		}
		
		print(download.text);
		PlayerPrefs.SetString("ServerAnswer", download.text);
		PlayerPrefs.Save();
		FullScreenAds.initFullScreen();		
	}
	
	protected void OnApplicationPause(bool pause)
	{
		if(!pause){
		string country = PlayerPrefs.GetString("CountryCode","XX");	
		if(country.Equals("XX")){
			print("!!!!!!!!!!!!! no country try again");
			StartCoroutine(countryDetection.Locate());
			}		
		StartCoroutine("getInterAds");
		}
	}
}
