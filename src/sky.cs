/*
 * Copies the main camera's rotation onto this object every frame so the sky turns with the view;
 * only rotation is copied, and the main camera is looked up once at Start.
 */
using UnityEngine;
public class Sky : MonoBehaviour {
	public Camera skyCamera;
	
	private Transform mainCamera;
	private Transform _transform;

	public static Sky Find () {
		return (Sky) FindObjectOfType(typeof(Sky));
	}

	public bool cameraEnabled {
		get {
			return skyCamera.enabled;
		}
		set {
			skyCamera.enabled = value;
		}
	}

	protected void Awake () {

	}

	protected void Start () {
		_transform = transform;
		mainCamera = Camera.main.transform;
	}

	protected void Update () {
		_transform.rotation = mainCamera.rotation;
	}
}
