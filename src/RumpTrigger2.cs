/*
 * Each time any collider enters this trigger, the ramp shifts 0.15 units toward −x; repeated
 * entries keep adding up.
 */
using UnityEngine;

public class RumpTrigger2 : MonoBehaviour {
	
	public Transform _rumpTrans;
	

	// Use this for initialization
	void Start () {
		useGUILayout = false;
	}
	
	void OnTriggerEnter(Collider other){
		Vector3 point = _rumpTrans.position;
		point.x-=0.15f;
		_rumpTrans.position = point;
	}
}
