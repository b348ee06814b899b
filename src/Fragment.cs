/*
 * Moves a debris piece without a rigidbody and removes it after 5 seconds.
 */
using UnityEngine;

public class Fragment : MonoBehaviour
{
	Transform _transform;
	
	public Vector3 velocity;
	public Vector3 angularVelocity;
	
	protected void Awake()
	{
		useGUILayout = false;
		
		_transform = transform;
		Destroy( gameObject, 5.0f );
	}
	
	protected void Update()
	{
		// Gravity is added to velocity each frame; rotation and position then step by that frame's
		// time.
		velocity += Physics.gravity * Time.deltaTime;
		
		_transform.Rotate( angularVelocity * Time.deltaTime, Space.World );
		_transform.position += velocity * Time.deltaTime;
	}
}
