/*
 * Each trigger entry waits sleepTimer seconds, then explodes the target (if it still stands) and
 * destroys this activator.
 */
using UnityEngine;
using System.Collections;

public class ExplosiveActivator : MonoBehaviour 
{
	public float sleepTimer = 5;
	public Explosive target;

	protected IEnumerator OnTriggerEnter( Collider coll ) 
	{
		yield return new WaitForSeconds( sleepTimer );
		if( target ) target.Explode();
		Destroy( gameObject );
	}
}
