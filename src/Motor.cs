/*
 * Sleeps a body until Activate, then spins it by applying relative torque as acceleration each
 * physics step for torqueTime seconds.
 */
using UnityEngine;
using System.Collections;

public class Motor : MonoBehaviour 
{
	public Vector3 torque;
	public float torqueTime = 5;
	
	Rigidbody _rigidbody;

	protected void Awake() 
	{
		useGUILayout = false;
		
		_rigidbody = rigidbody;
		// Zeroing the centre of mass makes the body turn about its own origin.
		_rigidbody.centerOfMass = Vector3.zero;
	}

	protected void Start() { rigidbody.Sleep(); }
	
	IEnumerator rotate()
	{
		float time = torqueTime;
		// With torqueTime 5 and a fixed step of 0.02, torque is applied 250 times. Each Activate
		// starts another loop, so overlapping calls add their torques together.
		while( time > 0 ) 
		{ 
			time -= Time.fixedDeltaTime;
			_rigidbody.AddRelativeTorque( torque, ForceMode.Acceleration );
			yield return new WaitForFixedUpdate();
		}
	}
	
	public void Activate()
	{
		print( "Activate" );
		_rigidbody.WakeUp();
		StartCoroutine( rotate() );	
	}
}
