using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A force field trigger. It tracks colliders that enter and leave, except those on layer 17. Each
/// physics step it turns localForse into world space and applies it as an acceleration, so every
/// body moves the same way whatever its mass.
/// </summary>
public class Stream : MonoBehaviour
{
	public Vector3 localForse;
	
	Transform _transform;
	
	/// <summary>
	/// Raw entries from trigger events; a collider is removed only when it leaves.
	/// </summary>
	List<Collider> colliders = new List<Collider>( 20 );
	Dictionary<Rigidbody, int> bodies = new Dictionary<Rigidbody, int>( 10 );
	
	protected void Awake() 
	{ 
		useGUILayout = false;
		
		_transform = transform; 
	}
	
	protected void Start() {}

	protected void FixedUpdate() 
	{ 
		Vector3 worldForse = _transform.TransformDirection( localForse );
		
		if( colliders.Count > 0 ) 
		{ 
			bodies.Clear();
			// Used as a set: a body with several colliders inside appears once, so it is pushed
			// once per step. Destroyed colliders fail the check and are skipped.
			foreach( Collider coll in colliders ) if( coll ) bodies[coll.attachedRigidbody] = 1;
			
			foreach( KeyValuePair<Rigidbody, int> pair in bodies ) pair.Key.AddForce( worldForse, ForceMode.Acceleration );
		}
	}
	
	protected void OnTriggerEnter( Collider coll ) { if( coll.gameObject.layer != Const.BikeTrigger ) colliders.Add( coll ); }
	protected void OnTriggerExit( Collider coll ) { if( coll.gameObject.layer != Const.BikeTrigger ) colliders.Remove( coll ); }
}
