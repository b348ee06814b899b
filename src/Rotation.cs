/*
 * Spins the object each frame by speed degrees per second about axis, in its own local space when
 * localy is set.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {
	public Vector3 axis;
	public float speed;
	public bool localy;

	private Transform _transform;
	
	protected void Start () {
		_transform = transform;
	}
	
	protected void Update () {
		if (localy) {
			_transform.Rotate(axis, speed*Time.deltaTime);
		} else {
			_transform.RotateAround(axis, speed*Time.deltaTime);
		}
	}
}
