/*
 * While enabled, polls input every frame in a coroutine. When a mouse release or a single touch
 * raycasts from the camera onto this object's collider, it sends fireMethod to the target. Input
 * is ignored while the target is inactive in the hierarchy.
 */
using System.Collections;

using UnityEngine;

public class UIRemoteTrigger : MonoBehaviour {
    public GameObject target;
    public string fireMethod;
    public Camera cam;
	
    protected void Awake() {
        useGUILayout = false;
    }

    protected void OnEnable() {
        StartCoroutine(checkTouch());
    }

    IEnumerator checkTouch() {
        while (true) {
            if (!target.activeInHierarchy) {
                yield return null;
                continue;
            }

            if (Input.GetMouseButtonUp(0)) {
                handleInput(Input.mousePosition);
            }

            // After handling a single touch, the loop waits until all fingers lift, so one touch
            // fires only once.
            if (Input.touchCount == 1) {
                handleInput(Input.touches[0].position);
                while (Input.touchCount > 0) yield return null;
            }
            yield return null;
        }
    }

    private void handleInput(Vector3 pos) {
        Ray ray = cam.ScreenPointToRay(pos);
        RaycastHit hit;
        Physics.Raycast(ray, out hit);
        if (hit.collider == collider) {
            target.SendMessage(fireMethod);
        }
    }
	
}
