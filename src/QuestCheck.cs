using UnityEngine;
using System.Collections;

//Quest check checks the current status of Quest on what text to display
public class QuestCheck : MonoBehaviour
{
	public const string serviceUrl = "http://gamefiles.studio.example/Android/TX3/7_4/QUEST/TX3.txt?t=";
	public const string appId = "";
	public static bool IsSummerSale = false;

	// Use this for initialization
	public void Awake ()
	{
		useGUILayout = false;
		StartCoroutine("getQuest");

	}
	
	private IEnumerator getQuest()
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
		
	print("@@@@@@ quest answer is "+download.text);
	parseResponse(download.text);
	
	}
	
	//Server response should be either "TRUE" or "FALSE" depending on the current setting on the server
	private void parseResponse(string ServerAnswer)
	{
	if(ServerAnswer.Equals("TRUE")){
	GSApp.isNewQuest = true;
	}
	else{
	GSApp.isNewQuest = false;
	}
	}
}
