/*
 * Idle wheel animation. Update eases the current spin toward a target speed every frame, and a
 * coroutine started on enable moves the target through a repeating cycle of rev-up with smoke and
 * throttle sound, then a stop. Enabling resets the rotation, the speed and the smoke.
 */
using System.Collections;

using UnityEngine;

public class WheelRotation : MonoBehaviour {
    public Vector3 axis;
    public float speed;
    public float accelerationModifier = 9.0f;
    public bool localy;
    public float startDelay = 0.0f;
    public AudioClip throttleSound;
    public ParticleSystem smoke;

    private Transform _transform;
    private float curSpeed;
    private float targetSpeed;
    private Quaternion initialRotation;

    protected void Awake() {
        _transform = transform;
        initialRotation = transform.localRotation;
    }

    protected void OnEnable() {
        _transform.localRotation = initialRotation;
        curSpeed = 0;
        smoke.Stop();
        smoke.Clear();
        StartCoroutine(handleAcceleration());
    }

    protected void Update() {
        // A factor of 0.5 * deltaTime closes about 1% of the gap per frame at 50 fps, so speed
        // changes build up over several seconds.
        curSpeed = Mathf.Lerp(curSpeed, targetSpeed, 0.5f * Time.deltaTime);

        if (localy) {
            _transform.Rotate(axis, curSpeed);
        } else {
            _transform.RotateAround(axis, curSpeed);
        }
    }

    IEnumerator handleAcceleration() {
        yield return new WaitForSeconds(startDelay);
        targetSpeed = speed;
        yield return new WaitForSeconds(0.8f);
        // Each 8-second cycle runs 2 s at speed times accelerationModifier with smoke (the sound
        // plays after 0.2 s), then 6 s easing toward 0.
        while (true) {
            targetSpeed = speed * accelerationModifier;
            smoke.Play();
            yield return new WaitForSeconds(0.2f);
            Sfx.PlayClipAtPoint(throttleSound, _transform.position);
            yield return new WaitForSeconds(1.8f);
            smoke.Stop();
            targetSpeed = 0;
            yield return new WaitForSeconds(6.0f);
        }
    }
}
