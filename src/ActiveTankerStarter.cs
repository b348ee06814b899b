/*
 * Starts the assigned tanker's shuttle the first time any collider enters this trigger; with no
 * tanker assigned it never fires.
 */
using UnityEngine;

public class ActiveTankerStarter : MonoBehaviour {
	public GameObject activeTanker;
	private bool _start;

	// Use this for initialization
	void Start () {
		useGUILayout = false;
		if(activeTanker){
			_start=true;
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(_start){
			activeTanker.GetComponent<ActiveTanker>().StarterTanker=true;
			_start=false;
		}
	}
	
}
