/*
 * Swings a crane arrow back and forth by 35 degrees without end once StarterCrane is set. Update
 * turns the start flag into a direction. Each finished swing raises the flag for the opposite
 * swing, and Update starts that swing on the next frame. The shared angle field carries the
 * swing's progress between CraneDown and CraneUp.
 */
using UnityEngine;
using System.Collections;

public class ActiveCraneArrow : MonoBehaviour {

	public Transform arrowTrans;
	private float angle;
	
	private bool _startCraneDown;
	private bool _startCraneUp;
	
	private bool _startCrane;
	public bool StarterCrane{ 
		get{return _startCrane;} 
		set{_startCrane=value;}
	}
	// Use this for initialization
	void Start () {
		useGUILayout = false;
		_startCrane=false;
		_startCraneDown=false;
		_startCraneUp=false;
	}
	
	IEnumerator CraneDown () {
		
		// At 30 degrees per second a 35-degree swing takes about 1.2 s.
		while(angle<35){
			Vector3 arrowEulerAngles=arrowTrans.eulerAngles;
			arrowEulerAngles.x+=30*Time.fixedDeltaTime;
			angle+=30*Time.fixedDeltaTime;
			arrowTrans.eulerAngles=arrowEulerAngles;
			
			yield return new WaitForFixedUpdate();
		}
		
		_startCraneUp=true;
	}
	
	IEnumerator CraneUp () {
		
		while(angle>0){
			Vector3 arrowEulerAngles=arrowTrans.eulerAngles;
			arrowEulerAngles.x-=30*Time.fixedDeltaTime;
			angle-=30*Time.fixedDeltaTime;
			arrowTrans.eulerAngles=arrowEulerAngles;
			
			yield return new WaitForFixedUpdate();
		}
		
		_startCraneDown=true;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(_startCrane){
			// An arrow past 70 degrees on x starts at angle 0 and swings down; otherwise it starts
			// at 35 and swings up, so the counter always matches the arrow's side.
			if(arrowTrans.eulerAngles.x>70){
				angle=0;
				_startCraneDown=true;
			} else {
				angle=35;
				_startCraneUp=true;
			}
			_startCrane=false;
		}
		
		if(_startCraneDown){
			StartCoroutine(CraneDown());
			_startCraneDown=false;
		}
		
		if(_startCraneUp){
			StartCoroutine(CraneUp());
			_startCraneUp=false;
		}
	}
}
