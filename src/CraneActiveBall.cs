/*
 * Runs a one-shot five-stage crane move when StarterCrane is set. It lowers the arrow, rolls the
 * base to z 92, turns the bar's yaw down to about 1 degree, rolls the base on to z 155, then turns
 * the bar back to 90 degrees. Each stage stops on an absolute angle or position threshold rather
 * than a distance counter.
 */
using UnityEngine;
using System.Collections;

public class CraneActiveBall : MonoBehaviour {

	public Transform arrowTrans;
	public Transform basaTrans;
	public Transform craneBar;

	private bool _startCrane;
	public bool StarterCrane{ 
		get{return _startCrane;} 
		set{_startCrane=value;}
	}
		
	// Use this for initialization
	void Start () {
		useGUILayout = false;
		_startCrane=false;
	}
	
	IEnumerator CraneMove () {
		
		Vector3 arrowEulerAngles=arrowTrans.eulerAngles;
		Vector3 basaPoint=basaTrans.position;
		Vector3 barEulerAngles=craneBar.eulerAngles;
		
		// The first test uses the value captured before the stage and later tests use the updated
		// local copy, so an arrow already at or below 314 skips this stage.
		while(arrowEulerAngles.x>314){
			arrowEulerAngles=arrowTrans.eulerAngles;
			arrowEulerAngles.x-=7*Time.fixedDeltaTime;
			arrowTrans.eulerAngles=arrowEulerAngles;
			
			yield return new WaitForFixedUpdate();
	}
	
	while(basaPoint.z<92){
		basaPoint=basaTrans.position;
		basaPoint.z+=4*Time.fixedDeltaTime;
		basaTrans.position=basaPoint;
		yield return new WaitForFixedUpdate();
	}
	
	while(barEulerAngles.y>1){
		barEulerAngles=craneBar.eulerAngles;
		barEulerAngles.y-=13*Time.fixedDeltaTime;
		craneBar.eulerAngles=barEulerAngles;
		
		yield return new WaitForFixedUpdate();
	}
	
	// The second run is faster, 9 units per second instead of 4.
	while(basaPoint.z<155){
		basaPoint=basaTrans.position;
		basaPoint.z+=9*Time.fixedDeltaTime;
		basaTrans.position=basaPoint;
		yield return new WaitForFixedUpdate();
	}
	
	while(barEulerAngles.y<90){
		barEulerAngles=craneBar.eulerAngles;
		barEulerAngles.y+=13*Time.fixedDeltaTime;
		craneBar.eulerAngles=barEulerAngles;
		
		yield return new WaitForFixedUpdate();
	}	
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(_startCrane){
			StartCoroutine(CraneMove());
			_startCrane=false;
		}
	}
}
