/*
 * Sets StarterCrane on every listed arrow crane the first time any collider enters this trigger;
 * an empty list leaves the trigger disarmed. Each listed object needs an ActiveCraneArrow
 * component.
 */
using UnityEngine;

public class CraneArrowStarter : MonoBehaviour {

	public GameObject[] activeCran;
	private bool _start;

	// Use this for initialization
	void Start () {
		useGUILayout = false;
		if(activeCran.Length>0){
			_start=true;
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(_start){
			foreach(GameObject crane in activeCran){
				print("FORICH");
				crane.GetComponent<ActiveCraneArrow>().StarterCrane=true;
			}
			_start=false;
		}
	}
	
}
