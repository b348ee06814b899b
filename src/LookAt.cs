/*
 * Turns this object every frame so its forward axis points at the target; with no target, its
 * rotation is left as it is.
 */
using UnityEngine;

public class LookAt : MonoBehaviour {
	public Transform target;
	
	private Transform _transform;

	void Awake () {
		useGUILayout = false;
		_transform = transform;
	}

	// Update is called once per frame
	void Update () {
		if (target) {
			_transform.rotation = Quaternion.LookRotation(target.position - _transform.position);
		}
	}
}
