using UnityEngine;
using System.Collections;

//Checks to see if the free games button should be associated with a google link
public class GoogleFeatureCheck : MonoBehaviour
{
		public const string serviceUrl = "http://gamefiles.studio.example/Android/TX3/7_4/GOOGLE_FEATURE/TX3.txt?t=";
		public const string appId = "";
		public static bool isFeature = false;
	
		public void Awake ()
		{
		print("!!!!!!!GoogleFeatureCheck Awake");
		useGUILayout = false;
		StartCoroutine("getFeatureCheck");

		}
	
		private IEnumerator getFeatureCheck()
		{
		print("!!!!!!!GoogleFeatureCheck Awake");
		//returns the current time to make a new url everytime to get the most up to date info
		long currentTime = System.DateTime.Now.ToFileTime ();

		string url = string.Format (serviceUrl + currentTime , string.Empty);	
		print(url);
			
		WWW download = new WWW(url);
		yield return download;
		
		if (download.error != null)
		{
		print(download.error);
		if(PlayerPrefs.GetInt("IS_FEATURE", 0) == 1)
		isFeature = true;
		yield break;
		}
		
		print("!!!!!GF "+download.text);
		parseResponse(download.text);		
		}

		
		void parseResponse(string ServerAnswer)
		{
		//the server answer contains a list of country codes, an entry with "ALL" applies to all countries
		string[] pairs  = ServerAnswer.Split('*');
		
		//gets the country code of the player
		string country = PlayerPrefs.GetString("CountryCode", "XX");
		for(int i=0; i < pairs.Length;i++)
		{
		//if the user's country is on the list or the entry is "ALL"
		string[] pair = pairs[i].Split('+');
			
		if(pair[0].Equals(country) || pair[0].Equals("ALL"))
		{
		isFeature = pair[1].Equals("TRUE");
		break;
		}
		}

		if(isFeature){		
		PlayerPrefs.SetInt("IS_FEATURE", 1);
		PlayerPrefs.Save();
		}
		else{
		PlayerPrefs.SetInt("IS_FEATURE", 0);
		PlayerPrefs.Save();
		}
		
		}
}
