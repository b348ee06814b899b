/*
 * Exposes two static fields: a controller id that starts at -1 and a paused flag.
 */
using UnityEngine;

public class AppleControllerManager : MonoBehaviour {

	static public int _connectedControllerId = -1;
	static public bool _isPaused=false;

}
