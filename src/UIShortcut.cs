/*
 * When the shortcut key (Escape by default) is pressed, sends fireMethod (OnClick by default) to
 * its own object.
 */
using UnityEngine;

public class UIShortcut : MonoBehaviour {
    
    public bool isGalveTia;
    
    public KeyCode shortcut = KeyCode.Escape;
    public string fireMethod = "OnClick";

    void Update() {
        if (Input.GetKeyDown(shortcut))
        {
            gameObject.SendMessage(fireMethod);
        }
    }
}
