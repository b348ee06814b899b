/*
 * Drives a tanker 100 units along +x and back, over and over, once StarterTanker is set. Each
 * coroutine raises the flag for the opposite leg when it finishes. Update resets distance to that
 * leg's starting value before launching it, so the tanker keeps shuttling until its coroutines are
 * stopped from outside.
 */
using UnityEngine;
using System.Collections;

public class ActiveTanker : MonoBehaviour {
	
	private bool _start;
	public bool StarterTanker{ 
		get{return _start;} 
		set{_start=value;}
	}
	
	private bool moveForward;
	private bool moveBack;
	private float distance;

	// Use this for initialization
	void Start () {
		distance=0;
		_start=false;
		moveForward=false;
		moveBack = false;
	}
	
	IEnumerator MoveTankerForward () {
		
		

		// At 7 units per second each leg takes about 14.3 s.
		while(distance<100){
			Vector3 position = transform.position;
			position.x+=7*Time.fixedDeltaTime;
			distance+=7*Time.fixedDeltaTime;
			transform.position=position;
			
			yield return new WaitForFixedUpdate();
		}
		
		moveBack=true;
	}
	
	IEnumerator MoveTankerBack () {
		
		while(distance>0){
			Vector3 position = transform.position;
			position.x-=7*Time.fixedDeltaTime;
			distance-=7*Time.fixedDeltaTime;
			transform.position=position;
			
			yield return new WaitForFixedUpdate();
		}
		
		moveForward=true;
	}
	
	// Update is called once per frame
	void Update () {
		if(_start){
			moveForward=true;
			_start=false;
		}
		
		if(moveForward){
			distance=0;
			StartCoroutine(MoveTankerForward());
			moveForward=false;
		}
		if(moveBack){
			distance=100;
			StartCoroutine(MoveTankerBack());
			moveBack=false;
		}
	}
}
