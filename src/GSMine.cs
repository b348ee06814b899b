/*
 * Explodes a mine once, on the first trigger contact. It spawns an effect, plays a clip, sends
 * "Die" to the hierarchy that touched it, pushes every rigidbody within 8 units and then destroys
 * itself.
 */
using UnityEngine;

public class GSMine : MonoBehaviour {

    public Transform explosionSource;
    public AudioClip[] explosionClips;
    private bool exploded;
    
    void Start() {
        useGUILayout = false;
    }
    
    void OnTriggerEnter( Collider coll ) {
        // Destroy only takes effect at the end of the frame, so the flag and the early collider
        // removal stop repeat triggers in the same frame.
        if ( exploded ) return;
        exploded = true;
        Destroy( this.collider );

        var explosion = explosionSource.Clone( );
        explosion.transform.position = transform.position;
        SfxQueue.PlayClipAtPoint( explosionClips, transform.position );
        // The cloned effect is removed after 2 seconds.
        Destroy( explosion.gameObject, 2 );

        // DontRequireReceiver means no error is raised if nothing up the hierarchy has a Die
        // method.
        coll.SendMessageUpwards( "Die", SendMessageOptions.DontRequireReceiver );
        
        var colliders = Physics.OverlapSphere( transform.position, 8 );
        foreach ( var nearby in colliders ) {
            if ( nearby.attachedRigidbody ) {
                nearby.attachedRigidbody.AddExplosionForce( 500, transform.position, 8 );
            }
        }

        Destroy( gameObject );
    }
}
