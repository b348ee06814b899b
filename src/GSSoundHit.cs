/*
 * Plays a random clip from the set at the first contact point when the other object's layer is in
 * the mask and the squared summed impact exceeds the squared threshold.
 */
using UnityEngine;

public class GSSoundHit : MonoBehaviour {
	
	public AudioClip[] clips;
	public float impact;
	
	public LayerMask mask;

	void Start() {
		useGUILayout = false;
	}

	protected void OnCollisionEnter(Collision coll) {
		if ((mask.value & (1 << coll.gameObject.layer)) != 0) {
			if (coll.impactForceSum.sqrMagnitude > impact*impact) {
				SfxQueue.PlayClipAtPoint(clips, coll.contacts[0].point);
			}
		}
	}
}
