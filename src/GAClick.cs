/*
 * When an OnClick message reaches this component, it reports a click event built from the Action
 * and Label set on it.
 */
using UnityEngine;

public class GAClick : MonoBehaviour 
{
	public GALocal.Actions Action;
	public string Label;
	
	void OnClick()
	{
		GALocal.ClickCount(Action, Label);
	}
}
