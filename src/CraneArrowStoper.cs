/*
 * Halts every listed arrow crane the first time any collider enters this trigger. Each arrow
 * freezes mid-swing, because a stopped swing never raises the flag for the next one.
 */
using UnityEngine;

public class CraneArrowStoper : MonoBehaviour {

	public GameObject[] activeCran;
	private bool _stop;

	// Use this for initialization
	void Start () {
		useGUILayout = false;
		if(activeCran.Length>0){
			_stop=true;
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(_stop){
			foreach(GameObject crane in activeCran){
				crane.GetComponent<ActiveCraneArrow>().StopAllCoroutines();
			}
			_stop=false;
		}
	}
}
