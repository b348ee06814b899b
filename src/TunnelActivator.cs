using UnityEngine;

/// <summary>
/// On the first trigger entry, enables every land collider, or disables them when makeNoCollision
/// is set, then removes itself.
/// </summary>
public class TunnelActivator : MonoBehaviour 
{
	public GameObject[] lands;
	public bool makeNoCollision;
	
	protected void Start()
	{
		useGUILayout = false;
	}
	
	protected void OnTriggerEnter() 
	{
		foreach( GameObject land in lands ) land.collider.enabled = !makeNoCollision;
		Destroy( this );
	}
}
