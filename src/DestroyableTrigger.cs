/*
 * Anything entering except layer 17 starts the target's Die by name, then this trigger destroys
 * itself.
 */
using UnityEngine;

public class DestroyableTrigger : MonoBehaviour 
{
	public Destroyable target;
	
	protected void OnTriggerEnter( Collider coll ) 
	{
		if( coll.gameObject.layer != Const.BikeTrigger && target ) 
		{
			print( "OnTriggerEnter" );
			target.StartCoroutine( "Die" );
			Destroy( gameObject );
		}
	}
}
