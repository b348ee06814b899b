/*
 * A barrel that explodes on a hard impact: it spawns a one-shot emitter, plays a sound, pushes
 * nearby rigidbodies and destroys itself. Nearby objects receive a Fall message; Explosive answers
 * it by exploding after a short random delay, so barrels set each other off in a chain.
 */
using UnityEngine;
using System.Collections;

/*

=== Example 16 - Explosive Barrels

EXPLOSIVE BARREL PREPARATION

Export Explosive Barrel model to Unity project. 
Barrel should have Rigidbody and collider. Assign "Untagged" layer for rapid performance.
Create an emitter in Unity for the weapon: it will be the barrel explosion.
Create a prefab for the emitter (you may drag the emitter to Prefabs/Particles folder)

ADDING ALL-THE-PARTS-KNOWLEDGE TO EXPLOSIVE BARREL

Find explosive action, choose the emitter as a source. Add all other actions, choose the barrel as a target.
Specify your sound to be played as well.
Run the level and push the barrel. Explode it.
If you wish, specify 'Don't die' to check explosive on its own.
Save the prefab.

ADDING ALL-THE-PARTS-KNOWLEDGE TO EXPLOSIVE BARRELS

Just start putting it anywhere on the level! 
It would be nice if reality goes between explosions, breakable walls or other contingency InGame interface events.

*/
public class Explosive : MonoBehaviour
{
	/// <summary>
	/// Force passed to AddExplosionForce for every rigidbody within 5 units.
	/// </summary>
	public float power = 1000;
	public ParticleEmitter emitterSource;
	public AudioClip[] clips;
	/// <summary>
	/// Only suppresses the Fall messages to neighbours; this object is still destroyed.
	/// </summary>
	public bool dontDie;
	/// <summary>
	/// Makes sure a chain message explodes this object at most once.
	/// </summary>
	bool fallen;

	protected void Start()
	{
		gameObject.isStatic = false;
	}
	
	protected void OnCollisionEnter( Collision coll )
	{
		// A squared magnitude over 16 means an impact above 4: (3, 3, 0) gives 18 and explodes,
		// (2, 2, 2) gives 12 and does not.
		if( coll.impactForceSum.sqrMagnitude > 16 )
		{
			Explode();
		}
	}
	
	/// <summary>
	/// Answers the Fall message from a nearby explosion, exploding after a random 0.4 to 1 second
	/// delay.
	/// </summary>
	protected IEnumerator Fall()
	{
		if( !fallen )
		{
			fallen = true;
			yield return new WaitForSeconds( Random.Range( 0.4f, 1 ) );
			Explode();
		}
	}
	
	public void Explode()
	{
		Transform trans = transform;
		
		ParticleEmitter emInstance = (ParticleEmitter)Instantiate( emitterSource, trans.position, Quaternion.identity );
		emInstance.Emit();
		emInstance.Detach();
		
		Sfx.PlayClipAtPoint( clips, trans.position );
		
		// Every collider within 5 units, this object's own included, gets the message and, if its
		// GameObject has a rigidbody, the force. A body with several colliders in range is pushed
		// once per collider.
		foreach( Collider coll in Physics.OverlapSphere( trans.position, 5.0f ) )
		{
			if( !dontDie )
			{
				coll.SendMessageUpwards( "Fall", SendMessageOptions.DontRequireReceiver );
			}
			
			Rigidbody body = coll.rigidbody;
			if( body )	
			{
				body.AddExplosionForce( power, trans.position, 5.0f );
			}
		}
		
		Destroy( gameObject );
	}
}
