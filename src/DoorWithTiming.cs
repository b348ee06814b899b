/*
 * Opens a door while a layer 17 object is inside this trigger and closes it when one leaves,
 * swapping the indicator material each way. Each move is a coroutine that interpolates the door
 * from its current pose toward the target pose over a set time.
 */
using UnityEngine;
using System.Collections;

public class DoorWithTiming : MonoBehaviour
{
	public Transform Door;
	public Transform DoorOpenedPosition;
	public float OpenningTime; 
	public float ClossingTime;
	public Renderer RendererObject;
	public Material ActiveMaterial;
	public Material InactiveMaterial;
	public AudioSource Sound;
	
	
	
	/// <summary>
	/// The closed pose is recorded in Awake, so the door must start closed in the scene.
	/// </summary>
	private Vector3 closedPosition;
	private Quaternion closedRotation;



	private void Awake()
	{
		closedPosition = Door.position;
		closedRotation = Door.rotation;
	}


	private void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == Const.BikeTrigger)
		{
			RendererObject.material = ActiveMaterial;
			// Stops any move in progress, and its closing sound, so opening and closing never fight over the door.
			StopAllCoroutines();
			if(Sound) Sound.Stop();
			StartCoroutine(C_DoorMoving(DoorOpenedPosition.position, DoorOpenedPosition.rotation, OpenningTime, false));
		}
	}



	private void OnTriggerExit(Collider other)
	{
		if(other.gameObject.layer == Const.BikeTrigger)
		{
			RendererObject.material = InactiveMaterial;
			StopAllCoroutines();
			StartCoroutine(C_DoorMoving(closedPosition, closedRotation, ClossingTime, true));
		}
	}



	private IEnumerator C_DoorMoving(Vector3 targetPosition, Quaternion targetRotation, float duration, bool playSound = false)
	{
		Vector3 currentPosition = Door.position;
		Quaternion currentRotation = Door.rotation;
		
		// Only closing passes true, so the sound plays only while the door closes.
		if(playSound && Sound)
		{
			Sound.Play();
		}

		float elapsedTime = 0;
		while(true)
		{
			// t is elapsedTime / duration. With duration 1 and a fixed step of 0.02, the door
			// reaches its target after 50 physics steps and is snapped there exactly. A reversal
			// halfway still takes the full duration, because it starts from the current pose.
			Door.position = Vector3.Lerp(currentPosition, targetPosition, elapsedTime / duration);
			Door.rotation = Quaternion.Lerp(currentRotation ,targetRotation , elapsedTime / duration);
			yield return new WaitForFixedUpdate();
			
			elapsedTime += Time.fixedDeltaTime;		
			if(elapsedTime >= duration)
			{
				Door.position = targetPosition;
				Door.rotation = targetRotation;
				break;
			}
		}
		
		if(playSound && Sound)
		{
			Sound.Stop();
		}
	}
	
	
	
}
