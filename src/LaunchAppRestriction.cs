/*
 * Gates a test build by date: on start it quits if offline, otherwise fetches text from an online
 * date service and quits once the deadline month and day are reached. The reply must have three
 * dot-separated parts, day then month, and the third is not used. Every exit path sets a message,
 * shows it through OnGUI for three seconds, then quits.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class LaunchAppRestriction : MonoBehaviour
{
	private const string _timeServiceAddress = "scores/date_time";
	public int DeathLineMonth;
	public int DeathLineDay;

	private bool closing;
	private string warningMessage = string.Empty;
	// Use this for initialization
	void Awake ()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			warningMessage = "Internet connection required!";
			StartCoroutine (C_CloseApplication ());
			return;
		}
		StartCoroutine (C_GetCurrentDate ());
	}

	void OnGUI ()
	{
		if (closing) {
			GUI.Label (new Rect (Screen.width / 2 - 100, Screen.height / 2 - 50, 200, 100), warningMessage);
		}
	}

	private IEnumerator C_GetCurrentDate ()
	{
		WWW www = new WWW (Path.Combine ("http://time-service.example", _timeServiceAddress));

		float time = 0;
		// Time adds real frame time while polling, so a reply slower than five seconds ends the
		// check with a quit.
		while (!www.isDone) {
			time += Time.deltaTime;
			if (time > 5) {
				warningMessage = "Time service not respond, try later!";
				StartCoroutine (C_CloseApplication ());
				yield break;
			}
			yield return null;
		}
		string[] dates = www.text.Split ('.');
		
		if (dates.Length != 3) {
			BadFormatError ();
			yield break;
		}
		
		int day;
		if (!int.TryParse (dates [0], out day)) {
			BadFormatError ();
		}
		
		int month;
		if (!int.TryParse (dates [1], out month)) {
			BadFormatError ();
		}
		
		// With DeathLineMonth 6 and DeathLineDay 15, month 7 quits, month 6 day 14 keeps running,
		// and month 6 day 15 quits.
		if (DeathLineMonth < month || (DeathLineMonth == month && DeathLineDay <= day)) {
			warningMessage = "Testing period is end, thx for test.";
			StartCoroutine (C_CloseApplication ());
		}
	}
	
	void BadFormatError ()
	{
		warningMessage = "Parse answer error, try later!";
		StartCoroutine (C_CloseApplication ());
	}
	
	private IEnumerator C_CloseApplication ()
	{
		closing = true;
		yield return new WaitForSeconds (3f);
		Application.Quit ();
	}
}
