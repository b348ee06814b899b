/*
 * On Awake, downloads a text file, picks the entry for the player's stored country code, sets the
 * static showDirectTap flag from that entry and then calls AdMob.Init.
 */
using System;
using System.Collections;
using UnityEngine;

public class BannerAdCheck : MonoBehaviour {
	
	public const string serviceUrl = "http://gamefiles.example/Android/TX3/7_4/BANNER/TX3.txt?t=";
	public const string appId = "";
	public static bool showDirectTap = false;

	public void Awake() {

        useGUILayout = false;
	    StartCoroutine("getBannerAdCheck");
		
	}
	IEnumerator getBannerAdCheck() {
		
		// Appending the current time as the t value gives each request a different URL.
		long currentTime = DateTime.Now.ToFileTime();
		string url = string.Format(serviceUrl+currentTime, string.Empty);
		print(url);
		WWW download = new WWW(url);
		yield return download;
		
		// A failed download ends the coroutine here, so neither showDirectTap nor AdMob.Init is
		// touched.
		if(download.error != null) {
			print( download.error );
			yield break;
		}

	    print("BANNER answer is "+download.text);

	    parseResponse(download.text);
	}

    private void parseResponse(string ServerAnswer)
    {
        
        // Entries are separated by '*' and read as "country+network"; the first entry matching the
        // stored code wins, else the last entry is used, e.g. "US+startapp*XX+admob" with code
        // "DE" picks admob, so showDirectTap becomes false.
        string[] pairs = ServerAnswer.Split('*');

        string country = PlayerPrefs.GetString("CountryCode", "XX");

        for (int i = 0; i < pairs.Length; i++)
        {
            string[] pair = pairs[i].Split('+');

            if (pair[0].Equals(country) || pairs.Length - 1 == i)
            {

                print("^^^^^^^^^^^^^^^ i = " + i + " network = " + pair[1]);
                showDirectTap = pair[1].Equals("startapp");
                break;
            }
        }

        AdMob.Init();
    }

}
