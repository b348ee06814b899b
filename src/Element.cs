using UnityEngine;

public class Element : MonoBehaviour {
	
	public Transform startCube;
	public Transform stopCube;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
