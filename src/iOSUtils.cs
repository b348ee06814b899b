/*
 * Ad support flag that is always true, since nothing changes it.
 */
using UnityEngine;

public static class iOSUtils {
	private static bool isAdSupport = true;

	public static bool IsAdSupport {
		get {
			return isAdSupport;
		}
	}
}
