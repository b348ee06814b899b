/*
 * Breaks an object apart into particle effects when it is hit hard enough by an allowed layer, or
 * when Die is started from outside, as DestroyableTrigger does. OnCollisionEnter filters the other
 * object by layer mask and by impact strength along the contact normal. Die runs only once: it
 * strips colliders, spawns the effects, plays a sound and destroys the object.
 */
using UnityEngine;
using System.Collections;

/*

=== Example 14 - Destroyable Objects

MAKING OBJECT DESTRUCTIBLE

First, if your object is not composite, then pass it to the Pass Mesh To Children action. 
This action will create a sub child with a mesh filter containing the parent's mesh.
Then create a new empty game object (don't forget to reset its position: it should be the same as center of the destructible object).
Fill the newly created object here with any number of cloned fragments, slightly moving them relative to each other.
Setup meshes for fragments as well.
Add a rigidbody to the main object, assign proper center of mass for it so that it will not be too bouncy.
Add this script to the main object.
Set impact force sum: this is a force relative to which the object will start breaking as it is hit by an assailant. 
This is usually about 0 for low gravity games and about 1-3 for planet-based games.
Bundle the object in some kind of a cage (see grid collider action which may help if your object has a complex trimesh collider). 
The better the object is surrrounded by the colliding cage, the more granular / realistic the break impact will be.

LEVEL CREATION

You can use this script by _just_placing_ the object on the level. 
It will break on any collision given that collision has impact force sum higher than break force.
The desinging pro can make the object break only under projectiles or when hit by mario from above. 
Organize a new layer and check its name by typing in the console:
	print( LayerMask.NameToLayer("Projectile") );
Place a plane above this object and add a destroyable trigger script to it, with a reference to the Destroyable object. 
Assign the projectile layer to any relative objects or bullets that are supposed to break the object. 
The destroyable trigger will wait for any collisions with objects of specified layer(s) and call the Die() method of specified object.

*/

public class Destroyable : MonoBehaviour
{
	/// <summary>
	/// Seconds Die waits before breaking; 0 or less breaks at once.
	/// </summary>
	public float timer = 0;
	/// <summary>
	/// Emitters that carry a MeshFilter are copied onto every child mesh; the others are spawned
	/// once at the object's position.
	/// </summary>
	public ParticleEmitter[] emitters;
	public AudioClip[] dieClips;
	
	/// <summary>
	/// Set before the delay, so calls that arrive while Die is waiting do nothing.
	/// </summary>
	bool died;

	/// <summary>
	/// Threshold for the impact along the contact normal; it is compared squared, so no square root
	/// is needed.
	/// </summary>
	public float impactForceSum = 1.0f;
	/// <summary>
	/// -1 sets every bit, so by default any layer can break the object.
	/// </summary>
	public LayerMask mask = -1;
	
	protected void Start()
	{
	}
	
	protected void OnCollisionEnter( Collision collision )
	{
		// Shift binds tighter than &, so this tests the bit for the other object's layer: layer 8
		// gives 256, and that bit must also be set in the mask.
		if( ( 1 << collision.gameObject.layer & mask.value ) > 0 ) 
		{ 
			// Only the part of the impact along the first contact's normal counts. An impact of
			// (3, 0, 0) against normal (0, 1, 0) projects to zero and does not break the object.
			// (0, 1.5, 0) gives 2.25, which is above 1 with the default threshold.
			Vector3 difference = Vector3.Project( collision.impactForceSum, collision.contacts[0].normal );
			print( "collision " + difference );
			if( difference.sqrMagnitude > impactForceSum * impactForceSum )
			{
				StartCoroutine( Die() );
			}
		}
	}
	
	public IEnumerator Die()
	{
		
		if( !died )
		{
			died = true;
			if( timer > 0 ) yield return new WaitForSeconds( timer );

			Transform trans = transform;
			trans.parent = null;
			
			Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
			foreach( Collider collider in colliders ) Destroy( collider );
			
			ParticleEmitter[] emi = emitters;
			for( int i = 0; i < emi.Length; i++ )
			{
				ParticleEmitter emitter = emi[i];
				
				MeshFilter emitterFilter = emitter.GetComponent<MeshFilter>();
				if( emitterFilter )
				{
					// One copy per child mesh: each copy takes that mesh as its emission shape,
					// emits a single burst, stops emitting and is detached so it outlives this
					// object.
					MeshFilter[] filters = gameObject.GetComponentsInChildren<MeshFilter>();
					foreach( MeshFilter filter in filters )
					{
						ParticleEmitter e = (ParticleEmitter)Instantiate( emitter );
						Transform t = e.transform;
						t.parent = filter.transform;
						t.localScale = Vector3.one;
						t.localPosition = Vector3.zero;
						t.localRotation = Quaternion.identity;
						MeshFilter f = e.GetComponent<MeshFilter>();
						f.sharedMesh = filter.sharedMesh;
						e.Emit();
						e.emit = false;
						e.Detach();	
					}
				}
				else
				{
					// Without a mesh, the copy is placed at the object's position and keeps
					// emitting.
					ParticleEmitter e = (ParticleEmitter)Instantiate( emitter );
					Transform t = e.transform;
					t.position = trans.position;
					e.emit = true;
				}
			}
			
			Sfx.PlayClipAtPoint( dieClips, trans.position );
				
			Destroy( gameObject );
			
		}
		
		yield break;
	}
}
