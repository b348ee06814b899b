/*
 * Forwards this body part's collisions to its ragdoll, if one is assigned.
 */
using UnityEngine;

public class GSBone : MonoBehaviour {
	
	public GSRagdoll ragdoll;
	
	private void Awake(){
		this.useGUILayout = false;
	}
	
	protected void OnCollisionEnter(Collision coll){
		if (ragdoll){
			ragdoll.OnBoneCollision(coll);
		}
	}
}
