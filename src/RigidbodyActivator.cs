using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps the assigned body asleep until the first trigger entry, wakes it for sleepTimer seconds,
/// puts it back to sleep, then removes itself.
/// </summary>
public class RigidbodyActivator : MonoBehaviour 
{
	public Rigidbody rigidbody;
	public float sleepTimer = 5;
	
	protected void Start() 
	{
		useGUILayout = false;
		rigidbody.Sleep();
	}
	
	protected IEnumerator OnTriggerEnter() 
	{
		rigidbody.WakeUp();
		
		yield return new WaitForSeconds( sleepTimer );
		rigidbody.Sleep();
		
		Destroy( this );
	}
}
