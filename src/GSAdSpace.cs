using UnityEngine;

/**
* Replace the texture of this advertising space with a random one
* defined in GSAd class. The game object holding this space MUST have
* a renderer.
*/
[RequireComponent (typeof(Renderer))]
public class GSAdSpace : MonoBehaviour {
	
	void Start () {
	    GSAd.SetRandomAds(renderer);
	}
}
