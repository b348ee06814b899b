/*
 * Moves a ship back and forth along x forever. It travels for about 1.8 s at 5 units per second,
 * roughly 9 units, then pauses until the timer reaches 3.7 s, after which the timer resets and the
 * direction flips.
 */
using UnityEngine;
using System.Collections;

public class ActiveShip : MonoBehaviour {

	private Transform _transform;
	
	public int dir=1;
	
	// Use this for initialization
	void Start () {
		useGUILayout = false;
		_transform=transform;
		StartCoroutine(ShipMove());
	}
	
	IEnumerator ShipMove () {
		// dir sets the first heading: 1 moves toward −x, −1 toward +x.
		int direction = dir;
		float timer = 0;
		
		
		while(true){
			Vector3 shipPos = _transform.position;
			shipPos.x-=direction*5*Time.fixedDeltaTime;
			_transform.position=shipPos;
			timer+=Time.fixedDeltaTime;
			if(timer>1.8f){
				while(timer<3.7f){
					timer+=Time.fixedDeltaTime;
					yield return new WaitForFixedUpdate();
				}
				timer=0;
				direction*=-1;
			}
			yield return new WaitForFixedUpdate();
		}
	}
}
