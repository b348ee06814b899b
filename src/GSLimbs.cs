/*
 * Holds references to a rider's limb transforms and rotates both feet from a tilt value through an
 * animation curve.
 */
using UnityEngine;

public class GSLimbs : MonoBehaviour {

    public Transform lookAt;
    public Transform leftHand;
    public Transform leftFoot;
    public Transform rightHand;
    public Transform rightFoot;
    public Transform body;

    public AnimationCurve footEulerX;

    public float tilt;
    
    /// <summary>
    /// Example: if footEulerX maps a tilt of 0.5 to 30, both feet get the local Euler angles (30,
    /// 180, 0).
    /// </summary>
    private void updateTilt( ) {
        var tiltX = footEulerX.Evaluate( tilt );
        rightFoot.localEulerAngles = new Vector3( tiltX, 180, 0 );
        leftFoot.localEulerAngles = new Vector3( tiltX, 180, 0 );
    }
}
