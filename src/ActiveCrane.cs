/*
 * Runs a one-shot crane sequence once StarterCrane is set. Update clears the flag and starts
 * CraneMove, which works one fixed step at a time: it tilts the arrow down on x, rolls the base
 * forward along z, then tilts the arrow back. Setting the flag again starts another sequence even
 * if one is still running.
 */
using UnityEngine;
using System.Collections;

public class ActiveCrane : MonoBehaviour {

	public Transform arrowTrans;
	public Transform basaTrans;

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
		// Tilt is counted here rather than read back from eulerAngles, which Unity reports within
		// 0–360, so both tilt loops cover the same 52 degrees. At 9 degrees per second each tilt
		// takes about 5.8 s.
		float angle=0;
		float space = 0;
		
		while(angle<52){
			arrowEulerAngles=arrowTrans.eulerAngles;
			arrowEulerAngles.x-=9*Time.fixedDeltaTime;
			angle+=9*Time.fixedDeltaTime;
			arrowTrans.eulerAngles=arrowEulerAngles;
			
			yield return new WaitForFixedUpdate();
	}
	
	// The base travels 35 units along +z at 4 units per second, roughly 8.75 s.
	while(space < 35.0f){
		basaPoint=basaTrans.position;
		basaPoint.z+=4*Time.fixedDeltaTime;
		basaTrans.position=basaPoint;
		space+=4*Time.fixedDeltaTime;
		yield return new WaitForFixedUpdate();
	}
	
	while(angle>0){
			arrowEulerAngles=arrowTrans.eulerAngles;
			arrowEulerAngles.x+=9*Time.fixedDeltaTime;
			angle-=9*Time.fixedDeltaTime;
			arrowTrans.eulerAngles=arrowEulerAngles;
			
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
