/*
 * At start, moves the object down onto the nearest non-trigger surface directly below it and
 * optionally orients it to that surface. It then removes this component.
 */
using UnityEngine;

public class GSGroundedObject : MonoBehaviour {
	
	public bool rotate;
	
	private void Start(){
		this.useGUILayout = false;
		positionObject();
		Destroy(this);
	}
	
	private void positionObject(){
		
		var transform = this.transform;
	
		var origin = transform.position;
		origin.y += 0;
		
		
		var minimalDistance = 1e7f;
		var nearestHit = new RaycastHit();
		// RaycastAll returns hits in no guaranteed order, so the loop keeps the closest one.
		foreach (var hit in Physics.RaycastAll(origin, Vector3.down)){
			if (!hit.collider.isTrigger){
				var distance = (origin - hit.point).magnitude;
				if (distance < minimalDistance){
					minimalDistance = distance;
					nearestHit = hit;
				}
			}
		}
		
		// The distance is still 1e7 only when no solid surface was hit, in which case the object
		// stays put.
		if (minimalDistance < 1e7f){
			transform.position = nearestHit.point;
			if (rotate){
				// The object's forward axis is pointed along the surface normal.
				transform.rotation = Quaternion.LookRotation(nearestHit.normal, Vector3.right);
			}
		}
	}
	
}
