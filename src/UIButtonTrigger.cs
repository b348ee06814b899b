/*
 * Stores whether the widget is held down; the flag is cleared on enable.
 */
using UnityEngine;

public class UIButtonTrigger : MonoBehaviour {
	public bool pressed = false;

	void Start()
	{
		useGUILayout = false;
	}

	void OnPress(bool pressed)
	{
		this.pressed = pressed;
	}	
	
	void OnEnable()
	{
		pressed = false;
	}
}
