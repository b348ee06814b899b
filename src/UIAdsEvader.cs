/*
 * Shifts the object by Delta while enabled and ads are shown, and restores its Awake position on
 * disable.
 */
using UnityEngine;
public class UIAdsEvader : MonoBehaviour
{
	/// <summary>
	/// Subtracted, so the default moves the object 55 units down.
	/// </summary>
	public Vector3 Delta = new Vector3(0f, 55f, 0f);
	private Vector3 defaultPosition;
	private Transform _transform;
	private void Awake()
	{
		this._transform = base.transform;
		this.defaultPosition = this._transform.localPosition;
	}
	private void OnEnable()
	{
		if (ProductInfo.Instance.IsShowAd)
		{
			this._transform.localPosition -= this.Delta;
		}
	}
	private void OnDisable()
	{
		this._transform.localPosition = this.defaultPosition;
	}
}
