using UnityEngine;
using System.Collections;

//Checks to see if Parse should be running in the backgroud for the application
public class ParseCheck : MonoBehaviour
{
	public const string serviceUrl = "http://gamefiles.studio.example/Android/TX3/7_4/PARSE/TX3.txt?t=";
	public const string appId = "";
	public static bool IsParseOn = false;
	// Use this for initialization
	public void Awake ()
	{
	useGUILayout = false;
	StartCoroutine("getParse");

	}
	
	private IEnumerator getParse()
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

	print("@@@@@@ parse answer is "+download.text);
	parseResponse(download.text);
	
	}	
	
	//Server Answer should be either "TRUE" or "FALSE" depending on the current setting
	//on the server
	private void parseResponse(string ServerAnswer)
	{
	if(ServerAnswer.Equals("TRUE")){
	GSApp.IsParseOn = true;
	}
	else{
	GSApp.IsParseOn = false;
	}
	}
}
