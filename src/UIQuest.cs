/*
 * Quest prompt: UpdateNow opens the quests view, and both actions return to the main menu.
 */
using UnityEngine;

public class UIQuest : MonoBehaviour {
    public UIMenu main;

    void Start() {
        useGUILayout = false;
    }

    void UpdateNow() {
        Social.ShowQuests();
        UI.instance.ShowPanel(main);
    }

    void NotNow() {
        UI.instance.ShowPanel(main);
    }
}
