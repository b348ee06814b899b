/*
 * Invite prompt. Connect records the invite as sent, saves prefs and opens the game's page. Either
 * choice returns to the main menu, and NeedToShow always returns false.
 */
using UnityEngine;

public class UIFacebookAppInvite : MonoBehaviour {
	
	public UIMenu main;
	private const string _facebookGameURI = "http://facebook.com/appcenter/trialxtreme_iii/?m2w";
	public UILabel ActionButton;

	void Connect(){
	    AdMob.SkipNextFocusCount = true;
		GSApp.FBAppInviteWasSent = true;
		PlayerPrefs.Save();
		Application.OpenURL(_facebookGameURI);
		UI.instance.ShowPanel(main);
	}
	
	void NoThanks(){
		
		UI.instance.ShowPanel(main);
	}
	
	public static bool NeedToShow(){
		return false;
	}
}
