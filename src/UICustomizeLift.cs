/*
 * Empty marker. UICustomize finds the object that carries it and plays that object's animation.
 */
using UnityEngine;

public class UICustomizeLift : MonoBehaviour {
}
