/*
 * A checkpoint marker that shows red until the rider enters it, then switches to green.
 */
using UnityEngine;

public class GSCheckpoint : MonoBehaviour {

	public AudioClip clip;

	public GameObject red, green;

	protected void Start(){
		this.useGUILayout = false;
		red.SetActive(true);
		green.SetActive(false);
	}
	
	private void OnTriggerEnter(Collider coll){
		if (coll.gameObject.layer == (int)GSGameRoot.ParsLayers.Rider){
			red.SetActive(false);
			green.SetActive(true);
			
			// It plays a sound, broadcasts "Checkpoint" with itself, and removes only this
			// component.
			SfxQueue.PlayClipAtPoint(clip, this.transform.position);
			
			Messenger<GSCheckpoint>.Invoke("Checkpoint", this);
			// With the component gone, the green marker stays visible and the trigger cannot fire
			// again.
			Destroy(this);
		}
	}
}
