using UnityEngine;
using System.Collections;

//THis class is used to check the price change method on a country specific basis
public class PricePointCheck : MonoBehaviour
{
	public const string serviceUrl = "http://gamefiles.studio.example/Android/TX3/7_4/PRICE_CHANGES/TX3.txt?t=";
	public const string appId = "";
	public static bool isHighPrice = true;

	public void Awake ()
	{
	useGUILayout = false;
	StartCoroutine("getPricedCheck");
	}
	
	private IEnumerator getPricedCheck()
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
		if(PlayerPrefs.GetInt("IS_HIGH", 0) == 1)
		isHighPrice = true;
		yield break;
	}
		
	print(download.text);
	parseResponse(download.text);	
	}
	
	//Should return "Low" or "High" to determine the on screen prompt later
	void parseResponse(string ServerAnswer)
	{
			
	string[] pairs  = ServerAnswer.Split('*');
	string country = PlayerPrefs.GetString("CountryCode", "XX");
	for(int i=0; i < pairs.Length;i++)
	{
	
		string[] pair = pairs[i].Split('+');
		
		if(pair[0].Equals(country) || pair[0].Equals("ALL"))
		{
		isHighPrice = pair[1].Equals("HIGH");		//so this means that if it returns low that we'll make sure isHighPrice bool is false
		PlayerPrefs.SetInt("IS_HIGH", 1);
		PlayerPrefs.Save();
		break;
		}
	}
	
	if(!isHighPrice){		
	PlayerPrefs.SetInt("IS_HIGH", 0);
	PlayerPrefs.Save();
	}
		
	}
	
}
