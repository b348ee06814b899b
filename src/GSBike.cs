/*
 * A bike prefab in Resources/Bikes: its shop data (title, price, power, jump power, paint slots)
 * and its riding parts. The race controller hands it the rider's controls every physics step
 * through Ride: the throttle and brake drive the wheels' hinge motors (GSWheel), the tilt controls
 * lean the frame, and a jump pushes it up while a wheel touches the ground. A "Die" message (a
 * mine) or "OnWater" (water) throws the rider off as a ragdoll and announces "BikeDied" and "Fail".
 * Ownership is the bike's name among the profile's items; a free bike is always owned.
 */
using UnityEngine;

public class GSBike : MonoBehaviour
{
	/// <summary>
	/// One value per bike prefab, named as the prefab; the paints of a bike are named after it.
	/// </summary>
	public enum BikeTypes
	{
		Bike1,
		Bike2,
		Bike3
	}

	/// <summary>
	/// Torque that one tilt control puts on the frame, around its wheel axis.
	/// </summary>
	private const float leanTorque = 30f;

	public string title;
	public int price;
	public float power;
	public float jumpPower;
	public BikeTypes BikeType;
	public GSBikePainter Painter;

	public Rigidbody frontWheel;
	public Rigidbody rearWheel;
	public Rigidbody frontFork;
	public Rigidbody rearFork;
	public Rigidbody riderBody;
	public Transform rider;
	public ParticleEmitter exhaust;
	public GSRagdoll ragdoll;

	/// <summary>
	/// 1 while the throttle is held, -1 while braking, 0 otherwise; GSEngine sounds it.
	/// </summary>
	public float throttle;

	private bool jumpHeld;
	private bool died;

	public bool Purchased
	{
		get { return this.price <= 0 || GSApp.UserProfile.Items.Contains(this.gameObject.name); }
		set
		{
			if (value)
			{
				GSApp.UserProfile.AddItem(this.gameObject.name);
			}
		}
	}

	private void Start()
	{
		// A ghost's rider is already dressed as the opponent by the race controller.
		if (!this.rider.GetComponent<GSCharacter>())
		{
			this.rider.gameObject.AddComponent<GSCharacter>().Config = GSApp.Character;
		}
	}

	/// <summary>
	/// Called by the race controller every FixedUpdate with the rider's controls. With the
	/// accelerometer option on, the device tilt leans the bike instead of the tilt buttons.
	/// </summary>
	public void Ride(IGSInput input)
	{
		if (this.died)
		{
			return;
		}

		this.throttle = input.IsThrottlePressed() ? 1f : (input.IsBrakePressed() ? -1f : 0f);
		GSWheel rear = this.rearWheel.GetComponent<GSWheel>();
		GSWheel front = this.frontWheel.GetComponent<GSWheel>();
		rear.throttle = Mathf.Max(0f, this.throttle) * this.power;
		rear.brake = front.brake = Mathf.Max(0f, -this.throttle);

		float lean;
		if (UserPrefs.Get(UserPrefs.Options.Accelerometer))
		{
			lean = Mathf.Clamp(Input.acceleration.y * 2f, -1f, 1f);
		}
		else
		{
			lean = (input.IsTiltLeftPressed() ? 1f : 0f) - (input.IsTiltRightPressed() ? 1f : 0f);
		}
		this.rigidbody.AddRelativeTorque(new Vector3(lean * leanTorque, 0f, 0f));

		bool jump = input.IsJumpPressed();
		if (jump && !this.jumpHeld && (rear.inContact || front.inContact))
		{
			this.rigidbody.AddForce(this.transform.up * this.jumpPower, ForceMode.VelocityChange);
		}
		this.jumpHeld = jump;
	}

	/// <summary>
	/// The rider is replaced by a ragdoll that takes the rider's pose and the frame's speed; the
	/// camera of the fail panel follows the ragdoll.
	/// </summary>
	private void Die()
	{
		if (this.died)
		{
			return;
		}
		this.died = true;

		this.throttle = 0f;
		GSWheel rear = this.rearWheel.GetComponent<GSWheel>();
		GSWheel front = this.frontWheel.GetComponent<GSWheel>();
		rear.throttle = 0f;
		rear.brake = front.brake = 0f;

		GSRagdoll body = this.ragdoll.Clone();
		body.Initialize(this.rider, this.rigidbody);
		Destroy(this.rider.gameObject);
		this.riderBody = null;

		Messenger<GSBike>.Invoke("BikeDied", this);
		Messenger<Transform>.Invoke("Fail", body.transform);
	}

	private void OnWater()
	{
		this.Die();
	}
}
