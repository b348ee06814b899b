/*
 * Unparents an emitter and stops emission so its live particles can finish, after which
 * autodestruct removes the object.
 */
using UnityEngine;

public static class ParticleEmitterUtils {

	public static void Detach (this ParticleEmitter emitter) {
		if (emitter) {
			emitter.transform.parent = null;
			emitter.GetComponent<ParticleAnimator>().autodestruct = true;
			emitter.emit = false;
		}
	}
}
