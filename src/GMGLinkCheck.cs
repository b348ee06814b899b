using UnityEngine;
using System.Collections;

//Checks to see which link should be pointed to when the free games button is pressed
public class GMGLinkCheck : MonoBehaviour
{
	public const string serviceUrl = "http://gamefiles.studio.example/Android/TX3/7_4/FREE_GAMES_LINKS/TX3.txt?t=";
	public const string appId = "";
	
	public static string GMG_LINK = string.Empty;
	
	public void Awake ()
	{
		useGUILayout = false;
		StartCoroutine("getGMGLinkCheck");

	}
	
	IEnumerator getGMGLinkCheck()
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
		ParseResponse(download.text);
	}
	
	public void ParseResponse(string serverAnswer)
	{
	//splits the country codes that point to different links
	string[] countries = serverAnswer.Trim().Split(new char[] {'*'}, System.StringSplitOptions.RemoveEmptyEntries);
	
	//uses the link of the user's country code, or the last entry if the country is not on the list
	string currentCountry = PlayerPrefs.GetString("CountryCode", "XX");
	
	for(int i=0; i < countries.Length;i++)
	{
		string[] pair = countries[i].Split('+');
		
		if(pair.Length > 1 && (pair[0].Equals(currentCountry) || countries.Length-1 == i))
		{
			GMG_LINK = pair[1];
			break;
		}
	}
	}
}
