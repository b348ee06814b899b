/*
 * Turns a mine into a delayed blast. The first trigger entry starts Timer, which after about 0.2 s
 * removes the collider, spawns an explosion clone that lives for 2 s, plays a clip, pushes nearby
 * rigidbodies and destroys the mine.
 */
using UnityEngine;
using System.Collections;

public class MineTimer : MonoBehaviour {

	public Transform explosionSource;
	public AudioClip[] explosionClips;
	private bool started;

	// Use this for initialization
	void Start () {
		useGUILayout = false;
	}
	
	IEnumerator Timer () {
		float timer = 0;
		
		while(timer<0.2f){
			timer+=Time.deltaTime;
			yield return new WaitForFixedUpdate();
		}
		Destroy(collider);
		
		//Объект взрыва
		Transform exp = ComponentUtils.Clone<Transform>(explosionSource);
		exp.transform.position=transform.position;
		
		//Звук взрыва
		SfxQueue.PlayClipAtPoint(explosionClips, transform.position);
		
		//Время жизни взрыва
		Destroy(exp.gameObject, 2);
		
		//Тело взрыва
		Collider[] bodies = Physics.OverlapSphere(transform.position, 12);
		// Force 1000 is applied within radius 12; a rigidbody with several colliders inside the
		// sphere is pushed once per collider.
		foreach (var body in bodies) {
				if(body.attachedRigidbody){
					body.attachedRigidbody.AddExplosionForce(1000f, transform.position, 12);
					
				}
			}
		Destroy(this.gameObject);
	}
	
	void OnTriggerEnter(Collider coll){
		if (started) return;
		started = true;
		StartCoroutine(Timer());
	}
}
