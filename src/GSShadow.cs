/*
 * Turns a bike into a replay "shadow" that follows a recorded run. Awake loads the opponent's
 * recorded frames, strips the bike of physics and control, and reparents the rider under this
 * object. Each FixedUpdate then reads the ride controller's distance time, advances a forward-only
 * frame cursor and blends the two frames that surround that time onto each bike part. The object
 * destroys itself once the time passes the last frame. MakeTransparent swaps the materials for a
 * dimmed or transparent look, depending on quality and user settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class GSShadow : MonoBehaviour {
	//Cache Transform and GameObject for better performance
	private Transform _transform;
	private GameObject _gameObject;
	//Bike parts transform
	private Transform rearFork;
	private Transform frontFork;
	private Transform rearWheel;
	private Transform frontWheel;
	private Transform riderBody;
	private GSRideController controller;
	private GSFrame[] frames;
	/// <summary>
	/// Index of the first frame whose time is at or after the current time; it only moves forward.
	/// </summary>
	private int currentFrame;
	private GSFrame last;
	
	public GSBike bike;

	/// <summary>
	/// Runs in Awake so frames and part transforms exist before Start and the first FixedUpdate.
	/// </summary>
	void Awake() {
		initializeShadow();
	}

	void Start() {
		controller = GSRideController.instance;
	}

	void FixedUpdate() {
		var time = controller.distanceTime;
		
		positionIndex(time);
		// Index 0 means time is still at or before the first frame, so there is no earlier frame
		// to blend from.
		if (currentFrame > 0 && currentFrame < frames.Length) {
			applyPosition(frames[currentFrame-1], frames[currentFrame], time);
		}
	}
	
	private void applyPosition(GSFrame a, GSFrame b, float time) {
		if (a.time > time || b.time < time) {
			print(a.time + " " + b.time + " " + time);
			Debug.Break();
		}
		// Example: with a.time 0.1, b.time 0.2 and time 0.15, t is 0.5 and each part sits halfway
		// between its two recorded poses.
		var t = (time - a.time)/(b.time-a.time);
		applyPosition(a.bike, b.bike, _transform, t);
		applyPosition(a.rearFork, b.rearFork, rearFork, t);
		applyPosition(a.frontFork, b.frontFork, frontFork, t);
		applyPosition(a.rearWheel, b.rearWheel, rearWheel, t);
		applyPosition(a.frontWheel, b.frontWheel, frontWheel, t);
		applyPosition(a.rider, b.rider, riderBody, t);
	}
	
	private void applyPosition(GSObjectFrame a, GSObjectFrame b, Transform target, float t) {
		var position = Vector3.Lerp(a.position, b.position, t);
		// Every part is pinned to the x = -1 plane, whatever x was recorded.
		position.x = -1f;
		target.position = position;
		target.rotation = Quaternion.Lerp(a.rotation, b.rotation, t);
	}
	
	private void positionIndex(float time) {
		// Example: with frame times 0, 0.1 and 0.2, a time of 0.15 stops the cursor at 2. Because
		// it never moves back, a falling time keeps the later frame pair.
		while (currentFrame < frames.Length) {
			if (frames[currentFrame].time >= time)
				break;
			currentFrame++;
		}

		if (currentFrame >= frames.Length)
			Destroy(gameObject);
	}

	private void initializeShadow() {
		//Cache component to avoid overhead while calling transform, gameObject and other properties multiple times.
		_transform = transform;
		_gameObject = gameObject;

		frames = GSFrame.ConvertFromString2(UI.CurrentLevel.OpponentScore.shadow);
		bike = GetComponent<GSBike>();

		rearFork = bike.rearFork.transform;
		frontFork = bike.frontFork.transform;
		rearWheel = bike.rearWheel.transform;
		frontWheel = bike.frontWheel.transform;
		riderBody = bike.riderBody.transform;

		// Sent while GSBike and the parts still exist, so receivers such as GSWheel.BecameShadow
		// can remove their own joints, bodies and effects first.
		bike.gameObject.BroadcastMessage("BecameShadow", SendMessageOptions.DontRequireReceiver);
					
		foreach (Joint joint in GetComponentsInChildren<Joint>()) {
			Destroy(joint);
		}
		foreach (Rigidbody rigidbody in GetComponentsInChildren<Rigidbody>()) {
			Destroy(rigidbody);
		}
		foreach (Collider collider in GetComponentsInChildren<Collider>()) {
			Destroy(collider);
		}
		
		// The rider is reparented before the GSBike component is destroyed, so the shadow's
		// transform carries it.
		bike.rider.transform.parent = _transform;
		Destroy(bike);
				
		_gameObject.name = "Shadow";
	}
	
	public void MakeTransparent()
	{
		// Low quality uses a plain unlit shader on opaque materials. Others get a transparent shader if enabled
		if (Quality.Level == QualityLevels.Bad)
		{
			var dimShader = Shader.Find("Unlit/Texture");
			var clonedMaterials = new Dictionary<Material, Material>();
			var renderers = _gameObject.GetComponentsInChildren<Renderer>(true);
			foreach (var rendererComponent in renderers)
			{
				// A render queue below 2500 marks opaque geometry, so already transparent
				// materials keep their shaders.
				if (rendererComponent.particleEmitter == null && rendererComponent.material.shader.renderQueue < 2500)
				{
					var newMaterials = new List<Material>();
					for (var idx = 0; idx < rendererComponent.materials.Length; ++idx)
					{
						var mat = rendererComponent.materials[idx];
						Material newMat;
						// The dictionary reuses one clone for each source material seen in this
						// pass.
						if (!clonedMaterials.TryGetValue(mat, out newMat))
						{
							newMat = mat.Clone();
							newMat.shader = dimShader;
							clonedMaterials.Add(mat, newMat);
						}
						newMaterials.Add(newMat);
					}
					
					rendererComponent.materials = newMaterials.ToArray();
				}
			}
		}
		else if (UserPrefs.Get(UserPrefs.Options.TransparentShadow))
		{
			var transparentShader = Shader.Find("Vellatix/SimpleTransparent");
			var clonedMaterials = new Dictionary<Material, Material>();
			var renderers = _gameObject.GetComponentsInChildren<Renderer>(true);
			foreach (var rendererComponent in renderers)
			{
				if (rendererComponent.particleEmitter == null)
				{
					var newMaterials = new List<Material>();
					for (var idx = 0; idx < rendererComponent.materials.Length; ++idx)
					{
						var mat = rendererComponent.materials[idx];
						Material newMat;
						if (!clonedMaterials.TryGetValue(mat, out newMat))
						{
							newMat = mat.Clone();
							newMat.shader = transparentShader;
							newMat.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
							clonedMaterials.Add(mat, newMat);
						}
						newMaterials.Add(newMat);
					}
					
					rendererComponent.materials = newMaterials.ToArray();
				}
			}
		}
	}
}
