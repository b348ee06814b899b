/*
 * Stops the tanker's running leg the first time any collider enters this trigger. The stopped
 * coroutine never raises the next leg's flag, so the tanker stays where it is.
 */
using UnityEngine;

public class ActiveTanketStoper : MonoBehaviour {
	public GameObject activeTanker;
	private bool _stop;

	// Use this for initialization
	void Start () {
		useGUILayout = false;
		if(activeTanker){
			_stop=true;
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(_stop){
		activeTanker.GetComponent<ActiveTanker>().StopAllCoroutines();
		_stop=false;
		}
	}
}
