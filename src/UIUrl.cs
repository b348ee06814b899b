/*
 * On click, opens the url field with Application.OpenURL.
 */
using UnityEngine;

public class UIUrl : MonoBehaviour {
    public string url;

    protected void Start() {
        useGUILayout = false;
    }

    protected void OnClick() {
        Application.OpenURL(url);
    }
}
