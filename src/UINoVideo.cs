/*
 * Panel whose OK returns to the main menu panel.
 */
using UnityEngine;

public class UINoVideo : MonoBehaviour {

	public UIMenu main;

	void  Start ()
	{
		 useGUILayout = false;
	}
	
	void  OK ()
	{
        UI.instance.ShowPanel(main);
	}
}
