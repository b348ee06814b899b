/*
 * Starts the assigned small crane once, on the first collider to enter this trigger. start is
 * seeded from the crane's flag in Start, so a flag already raised counts as started.
 */
using UnityEngine;

public class CraneStarterS : MonoBehaviour {
	
	public CraneActiveBSmoll activeCran;
	private bool start;

	// Use this for initialization
	void Start () {
		useGUILayout = false;
		if(activeCran){
			start = activeCran.StarterCrane;
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(activeCran && !start ){
			start=true;
			activeCran.StarterCrane=true;
		}
	}
	
}
