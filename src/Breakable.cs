/*
 * Breaks an object into flying fragments, particle effects and a ruin copy when an impact is
 * strong enough or when Activator sends Activate. Die runs once: it strips colliders, spawns the
 * effects and ten Fragment copies, queues a sound, places the ruin and destroys the original.
 */
using UnityEngine;
using System.Collections;

public class Breakable : MonoBehaviour
{
	public float delay;
	public GameObject ruine;
    public Fragment[] fragments;
	public ParticleEmitter[] emitters;
	public AudioClip[] dieClips;

	bool died;

	public float impactForceSum = 1.0f;

	protected void Start()
	{
        useGUILayout = false;
	}

	protected void OnCollisionEnter(Collision collision)
	{
        // The whole impact is compared, with no layer filter and no projection; with the default
        // of 1, any impact longer than 1 breaks the object.
        if (collision.impactForceSum.sqrMagnitude > impactForceSum * impactForceSum)
		{
            StartCoroutine(Die()); 
		}
	}
	
	/// <summary>
	/// Receives the Activate message from Activator.
	/// </summary>
	private void Activate() 
	{ 
        StartCoroutine(Die()); 
    }

	public IEnumerator Die()
	{
		
		if( !died )
		{
			died = true;
			// The flag is set before the delay, so a second hit or Activate during the wait does
			// nothing.
			if( delay > 0 ) yield return new WaitForSeconds( delay );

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
					ParticleEmitter e = (ParticleEmitter)Instantiate( emitter );
					Transform t = e.transform;
					t.position = trans.position;
					e.emit = true;
				}
			}	
			
			// Ten fragments appear within one unit of the centre, each copied from a random
			// Fragment prefab at a random rotation.
			for( int i = 0; i < 10; i++ )
			{
				Fragment source = fragments.RandomItem();
				
				Fragment frag = (Fragment)Instantiate( source, trans.position + Random.insideUnitSphere, Random.rotation );
				
				Vector3 semiSphere = Random.insideUnitSphere;
				semiSphere.y = Mathf.Abs( semiSphere.y );
				
				// Integer Random.Range excludes its maximum, so the speed scale is 5 to 9 and the
				// spin scale 2 to 4.
				frag.velocity = semiSphere * Random.Range( 5, 10 );
				frag.angularVelocity = Random.insideUnitSphere * Random.Range( 2, 5 );
			}
			
			SfxQueue.PlayClipAtPoint( dieClips, trans.position );
			
			// The ruin copy takes the object's place with the same position and rotation.
			Instantiate( ruine, trans.position, trans.rotation );
			
			Destroy( gameObject );
		}
		
		yield break;
	}
}
