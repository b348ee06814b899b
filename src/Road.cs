/*
 * Each physics step, puts the body back at its starting position, clears its velocity and adds an
 * impulse of speed times 100 along its right axis. The body stays in place but carries that velocity.
 */
using UnityEngine;

public class Road : MonoBehaviour 
{
	Transform _transform;
	
	public float speed;
	
	Vector3 origin;
	Vector3 velocity;
	
	Rigidbody _rigidbody;
	
	protected void Awake() 
	{
		useGUILayout = false;
		
		_transform = transform;
		_rigidbody = rigidbody;
	}
	
	protected void Start()
	{
		origin = _transform.position;
		velocity = _transform.right * speed;
	}

	protected void FixedUpdate() 
	{ 
		_rigidbody.position = origin;
		_rigidbody.velocity = Vector3.zero;
		_rigidbody.AddForce( velocity * 100, ForceMode.Impulse ); 
	}
}
