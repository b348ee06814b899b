/*
 * Drives a ragdoll copy of a character. Initialize matches each transform in this hierarchy to the
 * transform with the same name path under a source root, copies its pose, and gives each rigidbody
 * the source body's velocity at that point. Start adds a GSBone to every rigidbody child and
 * points it back here. OnBoneCollision plays a hit clip and a cry for strong impacts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class GSRagdoll : MonoBehaviour {

    public AudioSource headAudio;
    public AudioClip[] cries;
    public AudioClip[] hits;

    void Awake() {
        useGUILayout = false;

        headAudio.playOnAwake = false;
        // When sound effects are off, the head AudioSource is removed and nulled, and cry then
        // does nothing.
        if ( !Sfx.Enabled ) {
            Destroy( headAudio );
            headAudio = null;
        }
    }

    void Start() {
        initializeBones( );
    }

    public void Initialize( Transform root, Rigidbody body ) {
        // Paths come only from names, so both hierarchies must use the same names; two children
        // with the same path make Add throw ArgumentException.
        Dictionary<string, Transform> rootPaths = new Dictionary<string, Transform>( );
        foreach ( Transform child in root.GetComponentsInChildren<Transform>( ) ) {
            rootPaths.Add( getPath( root, child ), child );
        }

        // Skeleton
        var skeleton = transform;
        skeleton.gameObject.name = root.gameObject.name;
        foreach ( Transform child in skeleton.GetComponentsInChildren<Transform>( ) ) {
            string key = getPath( skeleton, child );
            Transform value;
            if ( rootPaths.TryGetValue( key, out value ) ) {
                child.position = value.position;
                child.rotation = value.rotation;
                var childBody = child.rigidbody;
                if ( childBody ) {
                    // The velocity comes from the source body's velocity at the bone's new
                    // position, so spinning parts carry their rotational speed into the ragdoll.
                    childBody.velocity = body.GetPointVelocity( child.position );
                }
            }
        }
        skeleton.gameObject.name = "Ragdoll";
    }

    /// <summary>
    /// Builds the path from the leaf upward, for example ".Hand.Arm" for Hand under Arm under root;
    /// the walk stops at root, or when the parent chain ends before reaching it.
    /// </summary>
    string getPath( Transform root, Transform current ) {
        StringBuilder builder = new StringBuilder( );
        while ( current != root && current ) {
            builder.Append( "." + current.gameObject.name );
            current = current.parent;
        }
        return builder.ToString( );
    }

    void initialize( Transform source, Transform dest ) {
        dest.position = source.position;
        dest.rotation = source.rotation;
    }

    void initializeBones( ) {
        var rigids = GetComponentsInChildren<Rigidbody>( );
        foreach ( var rigid in rigids ) {
            var bone = rigid.gameObject.AddComponent<GSBone>( );
            bone.ragdoll = this;
        }
    }

    public void OnBoneCollision( Collision coll ) {
        // The squared magnitude is compared with 1, which is the same as a force magnitude above 1
        // without a square root.
        if ( coll.impactForceSum.sqrMagnitude > 1 ) {
            SfxQueue.PlayClipAtPoint( hits, coll.transform.position );
            cry( );
        }
    }

    void cry( ) {
        // A new cry starts only when the previous one has finished, so cries never overlap.
        if ( headAudio && !headAudio.isPlaying ) {
            headAudio.clip = cries.RandomItem( );
            headAudio.Play( );
        }
    }
}
