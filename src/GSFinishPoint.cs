/*
 * When the rider enters, plays one of the clips through the sound queue and broadcasts
 * "FinishPoint". It then removes this component so the trigger fires once.
 */
using UnityEngine;

public class GSFinishPoint : MonoBehaviour {
	
	public Transform IconPivot;
	
	public AudioClip[] clips;
	
	private void OnTriggerEnter(Collider coll){
		if (coll.gameObject.layer == (int)GSGameRoot.ParsLayers.Rider){
			
			SfxQueue.PlayClipAtPoint(clips, this.transform.position);
			
			Messenger<GSFinishPoint>.Invoke("FinishPoint", this);
			Destroy(this);
		}
	}
}
