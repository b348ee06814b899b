/*
 * Holds scene references for the paint picker.
 */
using UnityEngine;

public class UIBikePaintCustomize : MonoBehaviour {
	public UIBikePaintCustomizeView ViewSource;
	public UIBikeCustomize BikeCustomize;
	public UIGrid Grid;
}
