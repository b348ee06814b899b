/*
 * Device kinds split by platform and phone or tablet; Unknown is the zero default.
 */
using UnityEngine;

public enum DeviceType
{
	Unknown,
	Android,
	AndroidTablet,
	Iphone,
	Ipad
}
