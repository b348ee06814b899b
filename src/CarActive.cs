using UnityEngine;

public class CarActive : MonoBehaviour {

	private float carSpeed;
	
	public int speed = 1;
	public Transform stopPoint;
	
	private Transform _transform;
	
	private bool _starter;
	public bool Starter{
		set {_starter=value;}
	}
	
	// Use this for initialization
	void Start () {
		carSpeed = speed*0.4f;
		_transform=this.transform;
		_starter=false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!_starter) return;
		
		Vector3 tmpPos=_transform.position;
		if(stopPoint){
			if(stopPoint.position.z>tmpPos.z) return;
		}
		
		if( tmpPos.z < 0.0f ){
			Destroy(this.gameObject, 1);
		}
		
		Vector3 pos = _transform.position;
		Vector3 dir = pos+0.1f*_transform.forward;
		dir.z+=carSpeed*Time.deltaTime;
		_transform.position=dir ;
	}
}
