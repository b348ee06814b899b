/*
 * Puts the attached rigidbody to sleep once at start, then removes itself.
 */
using UnityEngine;

public class RigidbodySleeper : MonoBehaviour 
{
	public void Start() 
	{
		useGUILayout = false;
		
		rigidbody.Sleep();
		Destroy( this );
	}
}
