using UnityEngine;

/// <summary>
/// Plays the assigned animation each time anything enters the trigger.
/// </summary>
public class ToMove : MonoBehaviour
{
	public Transform Target;
	
	public Animation rig;

	private void Start()
	{
	
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if(rig)
		{
			rig.Play();
		}
	}
}
