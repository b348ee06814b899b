/*
 * A collectible that bobs and spins while visible. On the first rider trigger it broadcasts
 * "OnBonus" with itself, plays its clip and a detached particle burst, then destroys its
 * GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GSBonus : MonoBehaviour {
	
	public AudioClip clip;
	public ParticleEmitter emitterSource;
	public float CoinMultiplier = 1f;

	public GSBonusPositions Position;

	private Transform _transform;
	 
	private Vector3 origin;

	private bool bonusCollected = false;

	protected void Start(){
		_transform = this.transform;
		origin = _transform.position;
	}

	public void Apply(){
		Messenger<GSBonus>.Invoke("OnBonus", this);

		Sfx.PlayClipAtPoint(this.clip, _transform.position);

		var effect = (ParticleEmitter)GameObject.Instantiate(emitterSource, _transform.position, Quaternion.identity);
		effect.Emit();
		ParticleEmitterUtils.Detach(effect);

		Destroy(this.gameObject);
	}

	protected void OnTriggerEnter(Collider coll){
		// Destroy only takes effect at frame end, so this flag stops a second trigger in the same
		// frame from applying the bonus twice.
		if (coll.gameObject.layer == (int)GSGameRoot.ParsLayers.Rider && !bonusCollected){
			Apply();
			bonusCollected = true;
		}
	}

	/// <summary>
	/// Animation runs only while some camera sees the bonus, and the coroutine is stopped when it
	/// goes out of view.
	/// </summary>
	protected void OnBecameVisible(){
		StartCoroutine(animate());
	}

	protected void OnBecameInvisible(){
		StopAllCoroutines();
	}

	private IEnumerator animate(){
		while (true){
			// The bonus bobs 0.3 units around its start position once every π seconds and spins 50
			// degrees per second.
			_transform.position = origin + new Vector3(0, Mathf.Sin(Time.time * 2) * 0.3f, 0);
			_transform.eulerAngles = new Vector3(0, Time.time * 50, 0);
			yield return new WaitForEndOfFrame();
		}
	}
}
