using UnityEngine;
using System.Collections;

/// <summary>
/// Lets the player spin the main camera around a pivot with touch and then return it smoothly.
/// Initialize must run first: it creates the pivot and parents the camera to it. C_RotateToInitial
/// ends this, so Initialize is needed again before further rotation.
/// </summary>
public class UICameraRotator : MonoBehaviour {

	public Transform RotationPivot;
	public float RotationSpeed;
	public float ReturnTime;
	
	private Camera _camera;	
	private Quaternion initialRotation;

	private bool isReady = false;
	
	private Transform rotationPivotInstance;

	public void Initialize() {
		_camera = Camera.main;
		isReady = true;		
		rotationPivotInstance = (Transform)Instantiate(RotationPivot);
		initialRotation = rotationPivotInstance.transform.rotation;		
		_camera.transform.parent = rotationPivotInstance;			
	}

	void LateUpdate () {
		if (Input.touches.Length > 0) {
			Touch t = Input.touches[0];
			// The first touch's horizontal movement this frame sets the speed directly.
			RotationSpeed = t.deltaPosition.x;
		}		
		
		RotationSpeed = Mathf.Clamp (RotationSpeed, -10, 10);
		// Speed stays within ±10 and decays toward zero; at 60 fps the factor is about 0.05, so 10
		// falls to about 9.5 on the next frame without a touch.
		RotationSpeed = Mathf.Lerp (RotationSpeed, 0, Time.deltaTime * 3);
		
		if (isReady) {
			if (rotationPivotInstance)
				rotationPivotInstance.Rotate (Vector3.up, RotationSpeed);
		}
	}

	public IEnumerator C_RotateToInitial()
	{
		isReady = false;

		float time = 0;
		
		if (rotationPivotInstance)
		{
			Quaternion currentRotation = rotationPivotInstance.rotation;
			
			// With a ReturnTime of 0.5, the pivot is halfway back at 0.25 s; a ReturnTime of 0 or
			// less skips the loop and snaps the pivot back.
			while (time < ReturnTime)
			{
				rotationPivotInstance.rotation = Quaternion.Lerp(currentRotation, initialRotation, time/ReturnTime);
				time += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}
			
			rotationPivotInstance.rotation = initialRotation;
			// The camera is unparented before the pivot is destroyed, so the camera survives.
			_camera.transform.parent = null;
			Destroy (rotationPivotInstance.gameObject);
		}
	}
}
