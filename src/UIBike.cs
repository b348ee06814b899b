/*
 * Shows a display-only copy of the current bike. While the component is enabled it listens for
 * "BikeChanged". On each change it removes the previous copy and clones the named bike prefab
 * under this transform. It then paints the copy and strips its physics and gameplay components.
 */
using System.Collections;
using UnityEngine;

public class UIBike : MonoBehaviour {
	GameObject bike;

	void Start()
	{
		changeBike(GSApp.Bike);
	}

	void OnEnable()
	{
		Messenger<string>.AddListener("BikeChanged", changeBike);
	}

	void OnDisable()
	{
		Messenger<string>.RemoveListener("BikeChanged", changeBike);
	}

	void changeBike(string bikeName)
	{
		Debug.Log("Change bike to " + bikeName);
		if (bike)
		{
			Transform trans = bike.transform;
			// The old copy is moved up and destroyed in the same step.
			StartCoroutine(move(trans, trans.position, trans.position + Vector3.up * 10, 0.25f, true));
			bike = null;
		}
		
		GameObject bikeSource = GSApp.GetBikeSource(bikeName).gameObject;

		GameObject clone = ComponentUtils.Clone(bikeSource);
		Transform cloneTransform = clone.transform;
		cloneTransform.parent = transform;
		cloneTransform.position = transform.position + Vector3.up * 10;
		cloneTransform.localRotation = Quaternion.identity;
		StartCoroutine(move(cloneTransform, cloneTransform.position, transform.position, 0.25f, false));

		// paint
		clone.GetComponent<GSBike>().Painter.Paint(GSApp.GetPaintSource(bikeName));

		// Removing these components leaves only the painted meshes, so the preview does not
		// simulate.
		ComponentUtils.DestroyChildren<GSBike>(clone);
		ComponentUtils.DestroyChildren<GSEngine>(clone);
		ComponentUtils.DestroyChildren<Joint>(clone);
		ComponentUtils.DestroyChildren<Rigidbody>(clone);
		ComponentUtils.DestroyChildren<GSWheel>(clone);
		ComponentUtils.DestroyChildren<ParticleEmitter>(clone);
		bike = clone;
	}

	IEnumerator move(Transform trans, Vector3 from, Vector3 to, float duration, bool destroy)
	{
		// Places the transform at the target position right away and destroys its object when
		// destroy is set.
		trans.position = to;
		if (destroy)
			Destroy(trans.gameObject);

		yield return 0;
	}
}
