using UnityEngine;

/// <summary>
/// Destroys the facebook tip object if needed
/// </summary>
public class FacebookTipDestroyer : MonoBehaviour
{
    protected void Start()
    {
        if (!GSApp.ShouldFacebookTipAppear)
            Destroy(gameObject);
    }
}
