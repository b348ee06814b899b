using UnityEngine;
using System.Collections;

public class ActiveCraneArrow : MonoBehaviour {

	public Transform arrowTrans;
	private float angle;
	
	private bool _sartCraneDown;
	private bool _sartCraneUp;
	
	private bool _sartCrane;
	public bool StarterCrane{ 
		get{return _sartCrane;} 
		set{_sartCrane=value;}
	}
	// Use this for initialization
	void Start () {
		useGUILayout = false;
		_sartCrane=false;
		_sartCraneDown=false;
		_sartCraneUp=false;
	}
	
	IEnumerator CraneDown () {
		
		while(angle<35){
			Vector3 arrowEulerAngles=arrowTrans.eulerAngles;
			arrowEulerAngles.x+=30*Time.fixedDeltaTime;
			angle+=30*Time.fixedDeltaTime;
			arrowTrans.eulerAngles=arrowEulerAngles;
			
			yield return new WaitForFixedUpdate();
		}
		
		_sartCraneUp=true;
	}
	
	IEnumerator CraneUp () {
		
		while(angle>0){
			Vector3 arrowEulerAngles=arrowTrans.eulerAngles;
			arrowEulerAngles.x-=30*Time.fixedDeltaTime;
			angle-=30*Time.fixedDeltaTime;
			arrowTrans.eulerAngles=arrowEulerAngles;
			
			yield return new WaitForFixedUpdate();
		}
		
		_sartCraneDown=true;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(_sartCrane){
			if(arrowTrans.eulerAngles.x>70){
				angle=0;
				_sartCraneDown=true;
			} else {
				angle=35;
				_sartCraneUp=true;
			}
			_sartCrane=false;
		}
		
		if(_sartCraneDown){
			StartCoroutine(CraneDown());
			_sartCraneDown=false;
		}
		
		if(_sartCraneUp){
			StartCoroutine(CraneUp());
			_sartCraneUp=false;
		}
	}
}
