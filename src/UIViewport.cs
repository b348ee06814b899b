/*
 * Each late update projects two anchor transforms through a source camera, crops this camera's
 * viewport to the rectangle between them, and scales its orthographic size with the crop height.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it crop its drawn area based on the two
/// specified anchors, and their respective rectangles.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	void LateUpdate ()
	{
		// If either anchor is missing, the viewport and size stay as they were.
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Viewport rects start at the bottom-left, so y comes from the bottom-right anchor: tl
			// (100,500) and br (300,200) on a 400x1000 screen give x 0.25, y 0.2, w 0.5, h 0.3.
			Rect rect = new Rect(tl.x / Screen.width,
						         br.y / Screen.height,
						         (br.x - tl.x) / Screen.width,
						         (tl.y - br.y) / Screen.height);
	


			// A 0.3 crop height gives 0.3 * fullSize.
			float size = fullSize * rect.height;
			
			if(rect != mCam.rect)
			{
				mCam.rect = rect;
			}
			
			
			if (mCam.orthographicSize != size)
			{
				mCam.orthographicSize = size;
			}
		}
	}
}
