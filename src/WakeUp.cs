using UnityEngine;

/// <summary>
/// Holds a group of rigidbodies asleep until something enters the trigger, then turns on their
/// gravity, wakes them and removes itself.
/// </summary>
public class WakeUp : MonoBehaviour
{
	public Rigidbody[] rig;
	
	protected void Start() 
	{
		// With no list given, every Rigidbody under this object is used.
		if( rig == null || rig.Length == 0 ) rig = GetComponentsInChildren<Rigidbody>();
		
		foreach( Rigidbody body in rig ) if( body ) body.Sleep();
		useGUILayout = false; 
	}
	
	protected void OnTriggerEnter( Collider collider ) 
	{ 
		foreach( Rigidbody body in rig ) 
		{ 
			if( body )
			{
				body.useGravity = true;
				body.WakeUp(); 
			}
		}
		
		Destroy( this );
	}
}
