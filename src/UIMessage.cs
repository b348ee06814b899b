/*
 * Message box: Ok hides it, tells the UI the message panel is closed, then runs the optional
 * handler.
 */
using UnityEngine;

public class UIMessage : MonoBehaviour
{
	public UILabel title;
	public UILabel text;

	public UIPanel prev;

	public System.Action handler;
	
	protected void Ok()
	{
		gameObject.SetActive(false);
		UI.instance.HideMessagePanel();
		
		if (handler != null)
			handler();
	}
}
