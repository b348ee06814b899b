/*
 * At start, it downloads a short text answer and stores whether an update prompt should show. An
 * answer containing TRUE anywhere sets the shouldShowUpdate preference to 1. Any other answer
 * zeroes that preference, MADE_UPDATE and GSApp.TotalUpdateShow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpdateCheck: MonoBehaviour {

	static public bool shouldShowUpdate = false;

	const string serviceUrl = "http://gamefiles.example/Android/TX3/7_4/UPDATE/TX3.txt?t="; 

	const string appId = "";

	 void Start(){
		useGUILayout = false;
		StartCoroutine("UpdateCheckMethod");
	}

	IEnumerator UpdateCheckMethod(){
		var currentTime= System.DateTime.Now.ToFileTime();
		// The format string has no placeholders, so the URL is the service address plus the
		// current file time, which differs on every request.
		var url = string.Format(serviceUrl+currentTime, string.Empty);
		print(url);

	
		WWW download = new WWW(url);
		yield return download;

		// After a download error nothing is written, and values stored by earlier runs stay.
		if(download.error != null) {
			print( download.error );
			yield break;
		}

		print(download.text);

		string serverAnswer = download.text;

		if(serverAnswer.Contains("TRUE")){
			PlayerPrefs.SetInt("shouldShowUpdate",1);	
			PlayerPrefs.Save();
		}
		
		else{
			GSApp.TotalUpdateShow=0;
			PlayerPrefs.SetInt("MADE_UPDATE",0);
			PlayerPrefs.SetInt("shouldShowUpdate",0);	
			PlayerPrefs.Save();
		}

	}
	
}
