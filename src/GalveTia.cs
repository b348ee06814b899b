/*
 * Persistent singleton that, when startGalveTia is called, downloads a per-country list of ad
 * links and hands the chosen link to UI.instance.garredexADPanel. ProductInfo.Instance.IsShowAd
 * picks both the free or full list and how an entry is chosen. initAndShow uses a stored per-link
 * value to decide whether the panel only loads the link or also shows it.
 */
using UnityEngine;
using System.Collections;
using System;

public class GalveTia : MonoBehaviour
{
	
	const string appId = "";
	public static GalveTia instance = null;
	
	public void Awake() {
		
		// Keeps the first instance across scene loads; any later copy is destroyed at once, so
		// instance always refers to the first one.
		if (!instance) {
			
			useGUILayout = false;
			instance = this;
			DontDestroyOnLoad (this.gameObject);
			
		} else {
			
			DestroyImmediate (this.gameObject);
			
		}
		
	}
	
	
	public void startGalveTia() 
	{
	   print("^^^^^^^^^^^^^ startGalveTia");
		
	   StartCoroutine("getGalveTiaCheck");
			
	}

    public static void init(string adLink)
    {
        UI.instance.garredexADPanel.Init(adLink);
    }

    public static void initAndShow(string adlink)
    {
        // When the stored value for this link is 3 the panel is only initialized; any other value,
        // including the missing-key default 0, also shows it.
        if (PlayerPrefs.GetInt("ADS_LOCATION" + adlink, 0) != 3)
            UI.instance.garredexADPanel.InitAndShow(adlink);
        else
            init(adlink);
    }

    public static void showAd()
    {
        UI.instance.garredexADPanel.Show();
    }
	
	IEnumerator getGalveTiaCheck() {
        print("^^^^^^^^^^^^^ start getGalveTiaCheck");

		string ServiceUrl;
		if (ProductInfo.Instance.IsShowAd) 
        {
            ServiceUrl = "http://gamefiles.example/Android/TX3/7_4/GALVETIA_FREE/TX3.txt?t=";
		} 
        else 
        {
            ServiceUrl = "http://gamefiles.example/Android/TX3/7_4/GALVETIA_FULL/TX3.txt?t=";
		}


		long currentTime = DateTime.Now.ToFileTime();
		string url = string.Format(ServiceUrl+currentTime, string.Empty);
		Debug.Log(url);
		WWW download = new WWW(url);
		yield return download;
		
		if(download.error != null) {
			Debug.Log( download.error );
			yield break;
		}
				
	    Debug.Log(download.text);
		string serverAnswer = download.text;
		// Trimming and dropping empty pieces tolerates a trailing '*' or newline; entries without
		// a '+' are skipped by the length check below.
		string[] pairs = serverAnswer.Trim().Split(new char[] {'*'}, StringSplitOptions.RemoveEmptyEntries);
		
		string country = PlayerPrefs.GetString ("CountryCode", "XX");
		if (ProductInfo.Instance.IsShowAd) 
        {
			// Free builds take the first entry matching the country code or "ALL", falling back to
			// the last entry; e.g. "RU+a*ALL+b" with code "US" picks b.
			for (int i =0 ; i<pairs.Length; i++) 
            {
				string[] pair = pairs[i].Split('+');
				
				if(pair.Length > 1 && (pair[0].Equals(country) || (pairs.Length - 1== i) || pair[0].Equals("ALL"))) 
                {
					print("^^^^^^^^^^^^ init galveTia "+pair[1]);
                    AdMob.SkipNextFocusCount = true;
                    initAndShow(pair[1]);
					break;
				}
			}
		} 
        else 
        {
			// Full builds have no last-entry fallback, so nothing is shown when no entry matches
			// the code or "ALL".
			for (int i =0 ; i<pairs.Length; i++) 
            {
				string[] pair = pairs[i].Split('+');
				
				if(pair.Length > 1 && (pair[0].Equals(country) || pair[0].Equals("ALL"))) 
                {
					initAndShow(pair[1]);
					break;
				}
			}
		}
	}

	
}
