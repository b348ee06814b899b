// Stand-in for Unity's physics: Rigidbody, Collider, joints, collisions and queries. Nothing is
// simulated: bodies keep what is set on them and record the forces asked of them; queries find nothing.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		bool sleeping;

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float maxAngularVelocity { get; set; } = 7f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public Vector3 centerOfMass { get; set; }
		public Vector3 inertiaTensor { get; set; } = Vector3.one;
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		/// <summary>The last force asked for, in world space (physics is not simulated).</summary>
		public Vector3 lastForce { get; private set; }
		/// <summary>The last torque asked for, in world space.</summary>
		public Vector3 lastTorque { get; private set; }

		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { Push(force, false); }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { Push(transform.TransformDirection(torque), true); }
		/// <summary>Pushes away from the explosion, fading linearly to nothing at radius (Unity's falloff).</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.TransformPoint(centerOfMass) - explosionPosition;
			float distance = away.magnitude;
			if (explosionRadius > 0 && distance > explosionRadius) return;
			float falloff = explosionRadius > 0 ? 1f - distance / explosionRadius : 1f;
			Push((distance > 0 ? away / distance : Vector3.up) * explosionForce * falloff, false);
		}
		void Push(Vector3 amount, bool torque)
		{
			if (isKinematic) return;
			if (torque) lastTorque = amount;
			else lastForce = amount;
			if (amount != Vector3.zero) sleeping = false;
		}

		/// <summary>Velocity of a world point on the body: linear plus angular about the centre of mass.</summary>
		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.TransformPoint(centerOfMass));
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
	}

	public struct JointMotor
	{
		public float targetVelocity, force;
		public bool freeSpin;
	}

	public class HingeJoint : Joint
	{
		public JointMotor motor { get; set; }
		public bool useMotor { get; set; }
	}

	public class FixedJoint : Joint { }

	public struct ContactPoint
	{
		public ContactPoint(Vector3 point, Vector3 normal)
		{
			this.point = point;
			this.normal = normal;
		}
		public Vector3 point { get; }
		public Vector3 normal { get; }
	}

	/// <summary>A collision as OnCollisionEnter/Stay/Exit receive it; made by whoever reports the contact (the Player).</summary>
	public class Collision
	{
		public Collision(Collider collider, Vector3 impactForceSum, params ContactPoint[] contacts)
		{
			this.collider = collider;
			this.impactForceSum = impactForceSum;
			this.contacts = contacts;
		}
		public Collider collider { get; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Vector3 impactForceSum { get; }
		public ContactPoint[] contacts { get; }
	}

	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
		public Vector3 origin { get; }
		public Vector3 direction { get; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; }
		public Vector3 point { get; }
		public Vector3 normal { get; }
	}

	/// <summary>Scene queries: with no physics world, nothing is ever hit.</summary>
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return new RaycastHit[0]; }
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
	}
}
