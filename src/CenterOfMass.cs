/*
 * Moves the rigidbody's centre of mass to the center transform's position in local space, then
 * removes itself.
 */
using UnityEngine;

public class CenterOfMass : MonoBehaviour
{
	public Transform center;
	
    private void Start()
	{
        rigidbody.centerOfMass = transform.InverseTransformPoint(center.position);
		Destroy( this );
    }
}
