/*
 * Holds a joint until its sleeping body is woken, then frees the body's constraints and removes
 * the joint.
 */
using UnityEngine;

public class JointBreaker : MonoBehaviour
{
	public Joint joint;
	public float delay = 0;
	
	Rigidbody _rigidbody;
	
	protected void Awake()
	{
		useGUILayout = false;
		
		_rigidbody = rigidbody;
	}
	
	protected void Start()
	{
		_rigidbody.Sleep();
	}
	
	protected void Update()
	{
		// Checks every fifth frame (5, 10, 15…). Once the body is awake, the joint is destroyed
		// after delay seconds and this check stops.
		if( Time.frameCount % 5 == 0 && !_rigidbody.IsSleeping() )
		{
			_rigidbody.constraints = RigidbodyConstraints.None;

			Destroy( joint, delay );
			Destroy( this );
		}
	}
}
