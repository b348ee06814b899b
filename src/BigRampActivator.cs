using UnityEngine;

///<summary>
/// Swaps the ramp's first arm for the second one when triggered.
///</summary>
public class BigRampActivator : MonoBehaviour {
    ///<summary>
    /// The original arm
    ///</summary>
    public Transform firstArm;
    
	///<summary>
	/// This new arm
	///</summary>
    public Transform secondArm;

    // Use this for initialization
    void Start() {
        useGUILayout = false;
        //to be safe, we'll check that there are two arms, and then enable the first ame, disable the second
        if (firstArm && secondArm) {
            firstArm.gameObject.SetActive(true);
            secondArm.gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other) {
        //check for arms
        if (firstArm && secondArm) {
            ArmActivator();
        }
    }

    private void ArmActivator() {
        firstArm.gameObject.SetActive(false);
        secondArm.gameObject.SetActive(true);
    }
}
