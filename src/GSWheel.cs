/*
 * Drives a bike wheel's hinge motor from throttle and brake, squashes the wheel's scale on hard
 * impacts and lets it recover, and emits dust and trail particles along the ground while touching
 * it. BecameShadow strips these parts when GSShadow converts the bike.
 */
using UnityEngine;

public class GSWheel : MonoBehaviour {
	
	public ParticleEmitter dust;
	public ParticleEmitter trail;
	public bool inContact = false;
	
	private Rigidbody _rigidbody;
	// Cached transform for better performance
	private Transform _transform;
	
	private HingeJoint joint;
	private FixedJoint fixedJoint;

	private Transform dustTransform;
	private Transform trailTransform;
	
	/// <summary>
	/// Motor force, used for both braking and driving.
	/// </summary>
	public float MotorPower = 3.0f;
	private float PiR2;
	
	public float throttle;
	public float brake;
	
	void Awake() {
		useGUILayout = false;
		_rigidbody = rigidbody;
		// Cache transform for better performance
		_transform = transform;
		_rigidbody.maxAngularVelocity = 3000;
		joint = GetComponent<HingeJoint>();
		
		_rigidbody.centerOfMass = Vector3.zero;
		_rigidbody.inertiaTensor = new Vector3(0.5f,0.5f,0.5f);
		_rigidbody.angularDrag = 0.0f;
	}
	
	void Start () {
		dustTransform = dust.transform;
		dust.emit = false;
		joint = GetComponent<HingeJoint>();
		
		if (trail) {
			trailTransform = trail.transform;
			trail.emit = false;
		}
	}
	
	protected void OnDisable() {
	}

	/// <summary>
	/// Received through GSShadow's broadcast. It removes the effects, joint, body and this
	/// component so the wheel becomes a plain transform.
	/// </summary>
	void BecameShadow() {
		Destroy(dust.gameObject);
		
		if (trail)
			Destroy(trail.gameObject);

		Destroy(joint);
		Destroy(_rigidbody);
		Destroy(this);
	}


	void FixedUpdate() {		
		// The motor is switched off at every step and re-enabled only while braking or throttling,
		// so releasing both lets the wheel spin freely.
		joint.useMotor = false;
		
		// Braking holds the wheel at zero target velocity, and takes priority over throttle only
		// while the wheel touches ground and the joint is connected.
		if (inContact && brake > 0.01f && joint.connectedBody) {
			var motor = new JointMotor();
			motor.force = MotorPower;
			motor.targetVelocity = 0;
			motor.freeSpin = false;

			joint.motor = motor;
			joint.useMotor = true;
		} else if (throttle > 0.01f) {
			var motor = new JointMotor();
			motor.force = MotorPower;
			motor.targetVelocity = throttle;
			motor.freeSpin = true;

			joint.motor = motor;
			joint.useMotor = true;
		}

		// Each step closes half of the remaining gap to full size: a scale of 0.7 goes to 0.85,
		// then 0.925.
		if(_transform.localScale.x < Vector3.one.x)
			_transform.localScale = Vector3.MoveTowards(_transform.localScale, Vector3.one, (1-_transform.localScale.x)*0.5f);
		else
			_transform.localScale = Vector3.one;
	}
	
	protected void OnCollisionEnter(Collision coll) {
        inContact = true;
		updateDust(coll);

        UpdateWheel(coll);
	}
	
	private void UpdateWheel(Collision coll)
	{
		//impactVector
		var impactVector = Vector3.Project(coll.impactForceSum, coll.contacts[0].normal);
		
		//impactForce 
		float impactForce = impactVector.magnitude * 1f;

        if (impactForce > 2)
        {
            // This equals impactForce / 100 clamped to 0..1. A force of 30 shrinks each axis by
            // 0.3, and since OnCollisionStay calls it too, contact keeps squashing the wheel.
            var delta = Mathf.Clamp01(1 - (100 - impactForce) / 100);
            transform.localScale -= new Vector3(delta, delta, delta);
        }
	}

	protected void OnCollisionStay(Collision coll) {
        inContact = true;
		updateDust(coll);

        UpdateWheel(coll);
	}
	
	protected void OnCollisionExit(Collision coll) {
		inContact = false;
		dust.emit = false;
		if (trail) trail.emit = false;
	}
	
	private void updateDust(Collision coll) {
		var contact = coll.contacts[0];
		var velocity = _rigidbody.GetPointVelocity(contact.point);
		// Removing 1.1 times the normal component leaves the tangential slide plus a small push
		// away from the surface.
		velocity -= Vector3.Project(velocity, contact.normal) * 1.1f;
		var speed = velocity.magnitude;
		
		if (speed > 0 && dustTransform != null) {
			dustTransform.position = contact.point;
			dust.emit = true;
			// Example: a slide speed of 2 gives 20 to 30 dust particles, and the trail uses twice
			// that rate.
			dust.minEmission = velocity.magnitude * 10f;
			dust.maxEmission = dust.minEmission * 1.5f;
			dust.worldVelocity = velocity + Vector3.up * speed * 0.2f;

			if (trail) {
				trailTransform.position = contact.point;
				trail.emit = true;
				trail.minEmission = velocity.magnitude * 20f;
				trail.maxEmission = trail.minEmission * 1.5f;
				trail.worldVelocity = velocity.normalized;
			}
		} else {
			dust.emit = false;
			if (trail) trail.emit = false;
		}
	}
}
