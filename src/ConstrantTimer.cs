/*
 * Applies the chosen rigidbody constraints delay seconds after the first collision or Activate
 * message, wakes the body, then removes itself.
 */
using UnityEngine;
using System.Collections;
public class ConstrantTimer : MonoBehaviour
{
	public RigidbodyConstraints constraints;
	public float delay = 0;
	
	/// <summary>
	/// Only the first trigger schedules the change.
	/// </summary>
	bool activated;
	
	protected void Start()
	{
		useGUILayout = false;
	}
	
	protected void Activate() 
	{
		if( !activated )
		{
			activated = true;
			StartCoroutine( setConstraints() );	
		}
	}
	
	protected void OnCollisionEnter( Collision coll )
	{
		Activate();
	}
	
	IEnumerator setConstraints()
	{
		yield return new WaitForSeconds( delay );
		Rigidbody body = rigidbody;
		body.constraints = constraints;
		body.WakeUp();
		Destroy( this );
	}
}
