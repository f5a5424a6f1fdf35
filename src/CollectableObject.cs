/*
 * Base for pooled objects the UFO can beam up. OnAdd runs once, when the object joins its pool: it
 * caches its transform, rigidbody and collider, randomizes its sound pitch, sets itself as host of
 * its AI controller and builds a list node that points to itself. OnSpawn runs on each reuse and
 * resets the shadow and the physics. OnPickedUp and OnCollected pass those events on to the sounds
 * and the AI controller.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectableObject : RecycleableObject {

    public MeshRenderer shadow;
    public AudioSource pickupSound, collectionSound;
    public AIBase aiController;
    public float weight;
    public bool disableShadowOnPickup;
    [HideInInspector]
    public Vector4 initialBeamPosition;

    protected Vector3 initialScale; //held for easy access for the beam scaling among other things

    /// <summary>
    /// Lets lists hold this object through a node made once in OnAdd, so nothing is allocated on
    /// each reuse.
    /// </summary>
    private LinkedListNode<CollectableObject> _collectionNode;//points to itself as the base reference
    public LinkedListNode<CollectableObject> collectionNode
    {
        get
        {
            return _collectionNode;
        }
    }

    protected Transform _cachedTransform;

    public Transform cachedTransform
    {
        get
        {
            return _cachedTransform;
        }
    }

    protected Rigidbody _cachedRigidbody;
    public Rigidbody cachedRigidbody
    {
        get
        {
            return _cachedRigidbody;
        }
    }

    protected Collider _cachedCollider;
    public Collider cachedCollider
    {
        get
        {
            return _cachedCollider;
        }
    }

    public virtual void OnPickedUp()
    {
        if (pickupSound)
            pickupSound.Play();

        if (aiController)
            aiController.OnHostPickedUp();
        
        // In low quality the shadow is already off, so it is hidden here only when the flag is set
        // and quality is not low.
        if (disableShadowOnPickup && !Quality.LowQuality)
            shadow.enabled = false;
    }
    
    public virtual void OnCollected(bool ufo = false)
    {
        if (collectionSound && ufo)
            collectionSound.Play();

        if (aiController)
            aiController.OnHostCollected(ufo);

        // Only a UFO collection plays the collection sound and detaches the object from its
        // parent.
        if (ufo)
            _cachedTransform.parent = null;
    }
    
    public override void OnSpawn(SerializableTile g)
    {
        base.OnSpawn(g);
        // An object that stays inactive after the base spawn skips the AI, shadow and physics
        // reset.
        if (!gameObject.active) return;
        if (aiController)
            aiController.OnHostSpawned(g);

        if(shadow)
        {
            if (!Quality.LowQuality)
                shadow.enabled = true;
            else
                shadow.enabled = false;
        }

        if (rigidbody)
        {
            rigidbody.useGravity = false;
            // Gravity is turned off on every spawn, and leftover velocity is cleared only on
            // non-kinematic bodies.
            if (!rigidbody.isKinematic) rigidbody.velocity = Vector3.zero;
        }
    }

    public override void OnFree()
    {
        base.OnFree();
    }

    public override void OnAdd()
    {
        base.OnAdd();
        initialScale = transform.localScale;

        // Pitch is shifted by up to ±0.25 from its set value, so a pitch of 1 ends up between 0.75
        // and 1.25 and pooled copies sound a little different.
        if (collectionSound)
            collectionSound.pitch += UnityEngine.Random.Range(-0.25f, 0.25f);
        
        if (pickupSound)
            pickupSound.pitch += UnityEngine.Random.Range(-.25f, .25f);
        
        if (aiController)
            aiController.host = this;

        if (shadow && Quality.LowQuality)
            shadow.enabled = false;

        _collectionNode = new LinkedListNode<CollectableObject>(this);
        _cachedTransform = transform;
        _cachedRigidbody = rigidbody;
        _cachedCollider = collider;
    }
}
