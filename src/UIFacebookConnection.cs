/*
 * Login prompt. Each activation shows the Android view, counts one more showing and resets clicks.
 * Either login button, or declining, returns to the main menu.
 */
using UnityEngine;

public class UIFacebookConnection : MonoBehaviour {
	
	public UIMenu main;
	public GameObject AndroidView;
	public GameObject iOSView;
	private int clicks = 0;

	void Activate(){
		AndroidView.SetActive(true);		
		GSApp.FacebookInviteCount ++;
		
		clicks = 0;
	}

	void Connect(){
		Social.Login();
		UI.instance.ShowPanel(main);
	}
    
	void ConnectGPGS()
	{
		Social.LoginGame();
		UI.instance.ShowPanel(main);
	}
	
	void NoThanks(){
		UI.instance.ShowPanel(main);
	}
}
