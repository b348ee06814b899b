/*
 * Level trigger props. Activator passes an Activate message to a single target. AnimatedArea plays
 * a set of animations while something is inside. Break schedules its own components, its object and
 * its parent for removal after a collision.
 */
using UnityEngine;

public class Activator : MonoBehaviour 
{
	public GameObject target;
	
	protected void Start()
	{
		useGUILayout = false;
		// Forced to layer 16 at start, whatever the scene sets.
		gameObject.layer = Const.Activator;
	}
	
	protected void OnTriggerEnter( Collider coll ) 
	{
		// Layer 17 objects are ignored. Anything else sends Activate, which Breakable, Motor and
		// ConstrantTimer handle, and removes the activator so it fires only once.
		if( coll.gameObject.layer != Const.BikeTrigger )	
		{
			if( target ) target.SendMessage( "Activate", SendMessageOptions.DontRequireReceiver );
			Destroy( gameObject );
		}
	}
}

public class AnimatedArea : MonoBehaviour
{
    public Animation[] animations;
    public bool StopToExit;
    public bool Multiple;

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1.0f, 0, 0, 0.5f);
        Gizmos.DrawCube(transform.position, Vector3.one);	
    }

    protected void Start()
    {
        useGUILayout = false;

        // An empty list means every Animation under this object is used.
        if (animations == null || animations.Length == 0)
            animations = GetComponentsInChildren<Animation>();

        foreach (Animation anim in animations)
        {
            if (anim)
                anim.Stop();
        }

    }

    protected void OnTriggerEnter(Collider coll)
    {
        foreach (Animation anim in animations)
        {
            if (anim)
                anim.Play();
        }

        // Without Multiple, the component removes itself after the first entry, so later entries
        // and exits are not handled.
        if (!Multiple)
            Destroy(this);
    }

    protected void OnTriggerExit(Collider coll)
    {
        if (StopToExit)
        {
            foreach (Animation anim in animations)
            {
                if (anim)
                    anim.Stop();
            }
        }
    }
}

public class Break : MonoBehaviour
{
    public float time;

    protected void Start()
    {
        useGUILayout = false;
    }

    protected void OnCollisionEnter(Collision collision)
    {
        Debug.Log("collider");
        // Every removal waits time seconds after the collision.
        DestroyObject(this, time);
        Destroy(this, time);
        Destroy(rigidbody, time);
        Destroy(collider, time);
        Destroy(gameObject, time);
        Destroy(transform.parent.gameObject, time);
    }
}
