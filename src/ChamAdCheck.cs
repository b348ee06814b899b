/*
 * On Awake, downloads a text file and sets the static ShouldShowMagic flag from the entry for the
 * player's stored country code; a failed download leaves the flag at its current value.
 */
using System;
using System.Collections;
using UnityEngine;

public class ChamAdCheck : MonoBehaviour {
	
	public const string serviceUrl = "http://gamefiles.example/Android/TX3/7_4/CHAM/TX3.txt?t=";
	public const string appId = "";
	public static bool ShouldShowCham = false;
	public static bool ShouldShowAOW3 = false;
	public static bool ShouldShowMagic = false;

	public void Awake() {

        useGUILayout = false;
	    StartCoroutine("getChamAdCheck");
		
	}
	IEnumerator getChamAdCheck() {
		
		long currentTime = DateTime.Now.ToFileTime();
		string url = string.Format(serviceUrl+currentTime, string.Empty);
		print(url);
		WWW download = new WWW(url);
		yield return download;
		
		if(download.error != null) {
			print( download.error );
			yield break;
		}

	    print("CHAM answer is "+download.text);

	    parseResponse(download.text);
	}

    private void parseResponse(string ServerAnswer)
    {
        
        // Entries are split by '*' and read as "country+value"; the first entry whose country
        // equals the stored code (default "XX") wins, otherwise the last entry is used.
        string[] pairs = ServerAnswer.Split('*');

        string country = PlayerPrefs.GetString("CountryCode", "XX");

        for (int i = 0; i < pairs.Length; i++)
        {
            string[] pair = pairs[i].Split('+');

            if (pair[0].Equals(country) || pairs.Length - 1 == i)
            {
                // The match is case-sensitive, so only "TRUE" sets the flag; e.g.
                // "RU+TRUE*XX+FALSE" with code "RU" gives true, and with code "DE" gives false.
                ShouldShowMagic = pair[1].Equals("TRUE");
                
                break;
            }
        }
    }

}
