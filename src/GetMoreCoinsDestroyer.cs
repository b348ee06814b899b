using UnityEngine;

/// <summary>
/// Destroys the "Get More Coins" tip object if needed
/// </summary>
public class GetMoreCoinsDestroyer : MonoBehaviour
{
    protected void Start()
    {
        if (!GSApp.ShouldAddMoreCoinsAppear)
            Destroy(gameObject);
    }
}
