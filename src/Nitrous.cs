/*
 * A floating nitro pickup that bobs and spins until a collider on the Const.BikeTrigger layer with
 * a GSBike touches it. It then adds ActiveNitrous to the bike, plays a sound, bursts particles and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Nitrous : MonoBehaviour {
	public ActiveNitrous actNitro;
	public ParticleEmitter emitterSource;
	public AudioClip clip;
	private Transform _transform;
	private Vector3 origin;
	
	protected void Start(){
		_transform = transform;
		origin = _transform.position;
		StartCoroutine (animate());
	}
	
	protected void OnTriggerEnter(Collider coll){
		if(coll.gameObject.layer == Const.BikeTrigger){
			GSBike bike = ComponentUtils.GetParentComponent<GSBike>(coll);
			if(bike){
				bike.gameObject.AddComponent<ActiveNitrous>();
				Sfx.PlayClipAtPoint(clip,_transform.position);
				var myEmitter = (ParticleEmitter)Instantiate(emitterSource,_transform.position, Quaternion.identity);
				myEmitter.Emit();
				ParticleEmitterUtils.Detach(myEmitter);
				Destroy(this.gameObject);
			}
		}
	}
	
	private IEnumerator animate(){
		while(true){
			// Height swings ±0.3 units about origin with a period of π seconds, and yaw turns 300
			// degrees per second.
			_transform.position = origin + new Vector3(0,Mathf.Sin( Time.time * 2 )*0.3f,0);
			_transform.eulerAngles = new Vector3(0,Time.time*300, 0);
			yield return new WaitForEndOfFrame();
		}
	}
}
