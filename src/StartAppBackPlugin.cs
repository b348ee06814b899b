/*
 * Loads a StartApp ad on start; when Escape (the Android back key) is released, it quits unless
 * StartApp reports that it handled the press.
 */
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour
{
	void Start () {
		StartApp.StartAppWrapper.loadAd ();
	}

	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (!StartApp.StartAppWrapper.onBackPressed (gameObject.name)) {
				exit();
			}
		}
	}

	private void exit() {
		Application.Quit();
	}
}
