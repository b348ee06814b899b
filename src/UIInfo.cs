/*
 * Opens the product support URL when the Support message arrives.
 */
using UnityEngine;

public class UIInfo : MonoBehaviour {

	void Start () {
		useGUILayout = false;
	}

    void Support() {
        Application.OpenURL(ProductInfo.Instance.supportUrl);
    }

}
