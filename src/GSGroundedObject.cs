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
		var rh = new RaycastHit();
		foreach (var hit in Physics.RaycastAll(origin, Vector3.down)){
			if (!hit.collider.isTrigger){
				var distance = (origin - hit.point).magnitude;
				if (distance < minimalDistance){
					minimalDistance = distance;
					rh = hit;
				}
			}
		}
		
		if (minimalDistance < 1e7f){
			transform.position = rh.point;
			if (rotate){
				transform.rotation = Quaternion.LookRotation(rh.normal, Vector3.right);
			}
		}
	}
	
}
