/*
 * Puts the attached rigidbody to sleep at start; it stays asleep until something wakes it.
 */
using UnityEngine;

public class Sleep : MonoBehaviour 
{
	protected void Start() 
	{
		useGUILayout = false;
			
		rigidbody.Sleep();
	}
}
