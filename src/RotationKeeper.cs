/*
 * Records the world rotation at start and restores it every LateUpdate, after parents and physics
 * have moved it.
 */
using UnityEngine;

public class RotationKeeper : MonoBehaviour 
{
	Quaternion rotation;
	Transform _transform;
	
	protected void Start() 
	{
		useGUILayout = false;
		
		_transform = transform;
		rotation = _transform.rotation;
	}
	
	protected void LateUpdate() 
	{
		_transform.rotation = rotation;
	}
}
