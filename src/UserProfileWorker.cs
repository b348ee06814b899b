/*
 * Lives across scene loads and registers itself as UserProfile.Worker. Each Save call resets a
 * one-second countdown, and a new countdown starts only when none is running and Social.IsLoggedIn
 * is true.
 */
using UnityEngine;
using System.Collections;

public class UserProfileWorker : MonoBehaviour {
    public const string GO_NAME = "UP_Worker";
    const float PENDING_TIME = 1.0f;
    float pending;
    bool isSaving;

	void Awake() {
        DontDestroyOnLoad(this);
	}

    void Start() {
        UserProfile.Worker = this;
	}

    IEnumerator C_SaveCountdown() {
        isSaving = true;
        while (pending > 0.0f) {
            yield return new WaitForSeconds(PENDING_TIME);
            pending -= PENDING_TIME;
        }
        isSaving = false;
    }

    public void Save() {
        pending = PENDING_TIME;
        if (!isSaving && Social.IsLoggedIn) {
            StartCoroutine(C_SaveCountdown());
        }
    }
}
