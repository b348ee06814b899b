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
			foreach(GameObject tmp in activeCran){
				tmp.GetComponent<ActiveCraneArrow>().StopAllCoroutines();
			}
			_stop=false;
		}
	}
}
