/*
 * Replaces the attached rigidbody's inertia tensor with the inspector value once at start.
 */
using UnityEngine;

public class InertiaTensor : MonoBehaviour 
{
	public Vector3 inertiaTensor;
	
	protected void Start() 
	{
		useGUILayout = false;
		
		rigidbody.inertiaTensor = inertiaTensor;
	}
}
