using UnityEngine;
using System.Collections;

//Checks the summer sale setting on the server; the summer sale is always turned off
public class SummerSaleCheck : MonoBehaviour
{
	public const string serviceUrl = "http://gamefiles.studio.example/Android/TX3/7_4/SUMMER/TX3.txt?t=";
	public const string appId = "";
	public static bool IsSummerSale = false;

	// Use this for initialization
	public void Awake ()
	{
		useGUILayout = false;
		StartCoroutine("getSummerCheck");

	}
	
	private IEnumerator getSummerCheck()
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
	
	print("@@@@@@ summer answer is "+download.text);
	parseResponse(download.text);
	
	}
	
	private void parseResponse(string ServerAnswer)
	{
		GSApp.IsSummerSale = false;
	}
}
