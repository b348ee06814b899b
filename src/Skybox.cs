/*
 * Keeps this object under the main camera at height 0, following only its horizontal position.
 * LateUpdate runs after the camera has moved that frame; a MainCamera must exist at Start.
 */
using UnityEngine;
public class Skybox : MonoBehaviour 
{
	Transform _transform;
	Transform cameraTransform;
	
	protected void Awake() 
	{ 
		useGUILayout = false; 
		
		_transform = transform;
	}
	protected void Start() { cameraTransform = Camera.main.transform; }
	
	protected void LateUpdate()
	{ 
		Vector3 position = cameraTransform.position;
		position.y = 0;
		_transform.position = position;
	}
}
