using UnityEngine;
using System.Collections;

//Checks to see where the game is being played globally and turns off the button if 
//the player is outside of the service area
public class GMGButtonCheck : MonoBehaviour
{
		const string serviceUrl = "http://gamefiles.studio.example/Android/TX3/7_4/FREE_GAMES_ENABLER/TX3.txt?t=";
		const string appId = "";
		public static bool shouldShowGMGButton = false;
	
		// Use this for initialization
		private void Start ()
		{
		useGUILayout = false;
		StartCoroutine ("getGMGCheck");
		}
	
		private IEnumerator getGMGCheck()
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
		string ServerAnswer = download.text;
		string[] countries = ServerAnswer.Split('*');
		
		//the button is shown if the user's country code is on the list or the list contains "ALL"
		string currentCountry = PlayerPrefs.GetString("CountryCode", "XX");
		
		for(int i=0; i < countries.Length;i++)
		{
		if(countries[i].Equals(currentCountry)||countries[i].Equals("ALL")){
		shouldShowGMGButton = true;	
		}
		}		
		}
}
