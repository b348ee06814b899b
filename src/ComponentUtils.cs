/*
 * Extension helpers for Unity components and transforms. They start coroutines only on active
 * objects, search up the hierarchy or among cameras, clone and re-parent objects with a reset
 * local transform, and find, iterate or destroy children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class ComponentUtils {
    /// <summary>
    /// Returns null instead of starting the coroutine when the object is inactive or the component
    /// is disabled, so callers must allow a null result.
    /// </summary>
    public static Coroutine StartSafeCoroutine(this MonoBehaviour comp, IEnumerator coroutine) {
        if (comp.gameObject.activeInHierarchy && comp.enabled) {
            return comp.StartCoroutine(coroutine);
        } else {
            return null;
        }
    }

    /// <summary>
    /// Starts at the component's own transform, so a match on the same object wins over any parent.
    /// </summary>
    public static T GetParentComponent<T>(this Component comp) where T : Component {
        for (Transform t = comp.transform; t != null; t = t.parent) {
            T parentComponent = t.GetComponent<T>();
            if (parentComponent) {
                return parentComponent;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first camera tagged UICamera among Camera.allCameras, which lists only enabled
    /// cameras, or null if there is none.
    /// </summary>
    public static Camera GetUICamera() {
        foreach (Camera camera in Camera.allCameras) {
            if (camera.gameObject.tag == "UICamera") {
                return camera;
            }
        }
        return null;
    }

    public static T Clone<T>(this T source) where T : Object {
        return (T)(Object.Instantiate(source));
    }

    /// <summary>
    /// Instantiate adds a "(Clone)" suffix to the copy's name, so the source's name is restored to
    /// keep lookups by name working.
    /// </summary>
    public static GameObject Clone(this GameObject source) {
        GameObject obj = (GameObject)Object.Instantiate(source);
        obj.name = source.name;
        return obj;
    }

    public static T CloneToFather<T>(this T source, Transform father) where T : Component {
        T copy = source.Clone();
        copy.transform.MoveToFather(father);
        return copy;
    }

    /// <summary>
    /// Resets local scale, position and rotation so the moved object sits at the new parent's
    /// origin.
    /// </summary>
    public static Transform MoveToFather(this Transform source, Transform father) {
        source.parent = father;
        source.localScale = Vector3.one;
        source.localPosition = Vector3.zero;
        source.localRotation = Quaternion.identity;
        return source;
    }

    public static Transform GetChildByName(this Transform trans, string childName) {
        for (int i = 0; i < trans.GetChildCount(); i++) {
            Transform child = trans.GetChild(i);
            if (child.gameObject.name == childName) {
                return child;
            }
        }
        return null;
    }

    public static IEnumerator<Transform> Children(this Transform trans) {
        for (int i = 0; i < trans.GetChildCount(); i++) {
            yield return trans.GetChild(i);
        }
    }

    /// <summary>
    /// GetComponentsInChildren includes the object itself, so its own matching component is
    /// destroyed too.
    /// </summary>
    public static void DestroyChildren<T>(this Component comp) where T : Component {
        foreach (T component in comp.GetComponentsInChildren<T>()) {
            Object.Destroy(component);
        }
    }

    public static void DestroyChildren<T>(this GameObject obj) where T : Component {
        foreach (T component in obj.GetComponentsInChildren<T>()) {
            Object.Destroy(component);
        }
    }

    /// <summary>
    /// Children are collected into a list before any are destroyed, so destroying does not disturb
    /// the enumeration. Destroy takes effect at the end of the frame.
    /// </summary>
    public static void Clear(this Transform trans) {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in trans) {
            children.Add(child);
        }
        foreach (Transform child in children) {
            Object.Destroy(child.gameObject);
        }
    }
}
