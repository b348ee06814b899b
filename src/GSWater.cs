/*
 * Scrolls the water texture against the object's movement and splashes whatever falls in.
 */
using UnityEngine;

public class GSWater : MonoBehaviour {
	
	public Transform splashSource;
	public AudioClip splashClip;
	
	private Material material;
	private Transform _transform;
	private float textureScale;
	private Vector3 size;
	
	void Start() {
		useGUILayout = false;
		MeshFilter filter = GetComponent<MeshFilter>();
		Bounds bounds = filter.mesh.bounds;
		size = Vector3.Scale(bounds.size, transform.lossyScale);
		
		_transform = transform;
		material = renderer.material;
		// World width per texture tile. For example, a width of 20 with a tiling of 4 gives 5, so
		// moving 5 units shifts the offset by one tile.
		textureScale = size.x / material.mainTextureScale.x;
	}

	public void LateUpdate() {
		var pos = _transform.position;
		// The texture offset runs opposite to the x/z position, so the pattern stays still in
		// world space.
		var offset = new Vector2(-pos.x, -pos.z);
		material.mainTextureOffset = offset / textureScale;
	}

	protected void OnTriggerEnter(Collider coll) {
		// Bike trigger colliders are skipped, so only physical parts splash.
		if (coll.gameObject.layer != Const.BikeTrigger) {
			var splash = splashSource.particleSystem.Clone();
			splash.transform.position = coll.transform.position;
			
			coll.SendMessage("OnWater", SendMessageOptions.DontRequireReceiver);
			
			SfxQueue.PlayClipAtPoint(splashClip, splash.transform.position);
			
			Rigidbody rbody = coll.rigidbody;
			if (rbody) {
				rbody.drag = 100f;
				rbody.useGravity = false;
				
				// Example: at a speed of 20 the start speed is unchanged and 10 particles are
				// emitted.
				splash.startSpeed *= rbody.velocity.magnitude / 20f;
				splash.Emit(Mathf.FloorToInt(rbody.velocity.magnitude / 2f));
			}
		}
	}
}
