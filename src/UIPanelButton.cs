/*
 * Button that asks the UI to show its target panel when clicked.
 */
using UnityEngine;

public class UIPanelButton : MonoBehaviour
{
	public UIPanel target;

	protected void OnClick()
	{
		UI.instance.ShowPanel(target);
	}
}
