using UnityEngine;
using System.Collections;

public class ActiveTanker : MonoBehaviour {
	
	private bool _start;
	public bool StarterTanker{ 
		get{return _start;} 
		set{_start=value;}
	}
	
	private bool moveForward;
	private bool moveBack;
	private float rang;

	// Use this for initialization
	void Start () {
		rang=0;
		_start=false;
		moveForward=false;
		moveBack = false;
	}
	
	IEnumerator MoveTankerForward () {
		
		

		while(rang<100){
			Vector3 tmp = transform.position;
			tmp.x+=7*Time.fixedDeltaTime;
			rang+=7*Time.fixedDeltaTime;
			transform.position=tmp;
			
			yield return new WaitForFixedUpdate();
		}
		
		moveBack=true;
	}
	
	IEnumerator MoveTankerBack () {
		
		while(rang>0){
			Vector3 tmp = transform.position;
			tmp.x-=7*Time.fixedDeltaTime;
			rang-=7*Time.fixedDeltaTime;
			transform.position=tmp;
			
			yield return new WaitForFixedUpdate();
		}
		
		moveForward=true;
	}
	
	// Update is called once per frame
	void Update () {
		if(_start){
			moveForward=true;
			_start=false;
		}
		
		if(moveForward){
			rang=0;
			StartCoroutine(MoveTankerForward());
			moveForward=false;
		}
		if(moveBack){
			rang=100;
			StartCoroutine(MoveTankerBack());
			moveBack=false;
		}
	}
}
