/*
 * Moves a car along +z once Starter is set. Any frame in which the car is below z = 0 schedules
 * the car's removal one second later.
 */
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
		
		Vector3 position=_transform.position;
		if(stopPoint){
			// While the stop point lies further along z than the car, the car holds still.
			if(stopPoint.position.z>position.z) return;
		}
		
		if( position.z < 0.0f ){
			Destroy(this.gameObject, 1);
		}
		
		// Each frame adds a fixed 0.1 units along the car's forward, not scaled by time, plus
		// carSpeed per second on z; speed 1 gives 0.4 units per second.
		Vector3 newPosition = _transform.position+0.1f*_transform.forward;
		newPosition.z+=carSpeed*Time.deltaTime;
		_transform.position=newPosition ;
	}
}
