/*
 * Options panel. It shows the logout button only while logged in, and offers clearing progress,
 * restoring purchases, logging out and opening the support page.
 */
using UnityEngine;

public class UIOptions : MonoBehaviour
{
	public UICheckbox music;
	public UICheckbox effects;
	public UICheckbox accel;
	public UICheckbox largeButtons;
	public UICheckbox transparentShadow;
	public UIButton facebookLogout;

	protected void Activate()
	{
        this.facebookLogout.gameObject.SetActive(Social.IsLoggedIn);
	}
    
    public void  ClearAllData()
    {
        // Nothing is cleared unless the confirmation returns true. Then the progress data and the
        // control-choice and tutorial flags are reset, and a success message follows.
        UI.instance.Quest(Localizator.Get(LocalizatorStrings.ClearData), Localizator.Get(LocalizatorStrings.ClearProgressRequest), (bool res) => {
            if(res)
            {
                ProductInfo.Instance.Clear();
                GSApp.HasDefaultControlChoised = false;
                GSApp.HasEverTutorialShow = false;

                UI.instance.Message(Localizator.Get(LocalizatorStrings.ClearData), 
                                    Localizator.Get(LocalizatorStrings.ClearDataSuccess), null);
            }
        }, false);
    }

    public void RestorePurchases()
    {
        GSInappAndroid.RestorePurchases();
    }

	private void FacebookLogout()
	{
        // Auto-connect is turned off before logging out, and the button is hidden at once.
        GSApp.FacebookAutoConnect = false;
		Social.Logout();
        this.facebookLogout.gameObject.SetActive(false);
	}

	private void Support()
	{
		Application.OpenURL(ProductInfo.Instance.supportUrl);
	}
}
