/*
 * Debris piece that falls under gravity and spins at a fixed rate, integrating its own motion each
 * frame, and destroys itself 5 seconds after Awake.
 */
using UnityEngine;

namespace Vellatix.TrialXtreme {
public class Fragment : MonoBehaviour {
	private Transform _transform;
		
	public Vector3 velocity; 
	public Vector3 angularVelocity; 
		
	protected void Awake() {
		useGUILayout = false; 
			
		_transform = transform; 
			
		Destroy(gameObject, 5);
	}
		
	protected void Update() {
		velocity += Physics.gravity * Time.deltaTime;

		_transform.Rotate (angularVelocity * Time.deltaTime);  
		_transform.position += velocity * Time.deltaTime;
	}
}

} // namespace Vellatix.TrialXtreme
