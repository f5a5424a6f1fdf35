/*
 * Central per-frame animation driver that the pooled objects register with. Each Update spins the
 * coins in view by copying the rotation of this manager's own transform, which turns a little
 * every frame, and then calls UpdateAnimation on every registered MeshAnimator. Coins are dealt
 * out in turn to two lists, and each frame updates only one of them, so every coin is refreshed
 * every other frame. Objects register by handing over their own LinkedListNode, so adding and
 * removing allocate nothing and a node already in a list is not added twice.
 */
using UnityEngine;
using System.Collections.Generic;

/* this manager handles animations for Sprites, Meshes, and coins. All are handled by a similar method though each has 
 * there own way to update based on the type of animation
 */
public class AnimationManager : MonoBehaviour {

    public tk2dSpriteAnimation anim;
    public int clipId = 0;
    private tk2dSpriteAnimationClip animationClip;
    private int lastFrame; //used for when we are changing frames
    private float clipTime;

    private Transform target; //the coin manager

    private Camera mainCamera;

    //holsd all the sprite and their position
    private BetterDictionary<tk2dAnimatedSprite, Transform> activeSprites = new BetterDictionary<tk2dAnimatedSprite, Transform>(70);
    private BetterDictionary<GameObject, Transform> activeMeshes = new BetterDictionary<GameObject, Transform>(90);

    /// <summary>
    /// A coin belongs to at most one of these two lists, since a LinkedListNode can be in only one
    /// list.
    /// </summary>
    private LinkedList<Transform> activeCoins_01 = new LinkedList<Transform>();//2 so we only deal with 1 set per frame
    private LinkedList<Transform> activeCoins_02 = new LinkedList<Transform>();

    private LinkedList<MeshAnimator> activeAnimators = new LinkedList<MeshAnimator>();

    /// <summary>
    /// inputSwitch picks the list for the next added coin; updateSwitch picks the list to update
    /// this frame.
    /// </summary>
    private bool inputSwitch = false;
    private bool updateSwitch = false;

    void Start()
    {
        animationClip = anim.clips[clipId];
        target = transform;
    }


    void Update()
    {
        UpdateCoins();
        if (activeAnimators.First == null) return;//needed because it does a check on Last
        for (LinkedListNode<MeshAnimator> activeAnimator = activeAnimators.First; activeAnimator != null; activeAnimator = activeAnimator.Next)
        {
            activeAnimator.Value.UpdateAnimation();
        }
    }

    //not called via pooling and awake, need to set camera at the end of the manager setup script
    public void Initialize()
    {
        // Must be called before any coin is updated, since UpdateCoins reads mainCamera on every
        // coin.
        mainCamera = Camera.main;
    }
    

    //manipulates the coin rotation and checks if we should
    void UpdateCoins()
    {
        // Returns early only when both lists are empty; a frame that serves an empty list rotates
        // no coin.
        if (activeCoins_01.Last == null && activeCoins_02.Last == null) return;
        LinkedList<Transform> coinSetToUpdate = (updateSwitch) ? activeCoins_01 : activeCoins_02;

        LinkedListNode<Transform> trans = coinSetToUpdate.First;


        //rotate this target transform, all the coins match this transform
        target.RotateAround(Vector3.up, 6 * Time.deltaTime);
        for (; trans != null; trans = trans.Next) //no free so no need for null checks
        {
            
            Vector3 posInViewport = mainCamera.WorldToViewportPoint(trans.Value.position);
            // Only coins strictly inside the viewport horizontally are rotated; coins off screen
            // keep their last rotation.
            if (posInViewport.x > 0 && posInViewport.x < 1)
            {
                trans.Value.localRotation = target.localRotation;
            }
        }

        updateSwitch = !updateSwitch; //next time around, we will update the trans
    }
    
    //spins the meshes if they are visible to the camera
    void UpdateMeshes()
    {
        if (activeMeshes.Count == 0) return;
        KeyValuePair<GameObject, Transform> pair = new KeyValuePair<GameObject, Transform>(null, null);
        int x = 0;
        while (activeMeshes.GetNext(ref pair))
        {
            if (!pair.Key || !pair.Key.active) continue;;
            
            Vector3 posInViewport =  mainCamera.WorldToViewportPoint(pair.Value.position);
            if (posInViewport.x < 0 || posInViewport.x > 1) continue;
            pair.Value.RotateAround(Vector3.up, 6 * Time.deltaTime);
        }
    }


    //only updates frames if they are visible 
    void UpdateSprites()
    {
        if (activeSprites.Count == 0) return;

        //determine which fram to display
        int frame = 0;
        if (animationClip != null && animationClip.frames != null)
        {
            clipTime += Time.deltaTime * animationClip.fps;
            if (animationClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop || animationClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.RandomLoop)
            {
                // Optimization, this doesn't need to be computed every frame, only when fps/wrapmode changes
                frame = (int) clipTime % animationClip.frames.Length;
            }
            else if (animationClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.LoopSection)
            {
                frame = (int) clipTime;
                if (frame >= animationClip.loopStart)
                {
                    frame = animationClip.loopStart + (frame - animationClip.loopStart) % (animationClip.frames.Length - animationClip.loopStart);
                }
            }
            else if (animationClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.PingPong)
            {
                frame = (int) clipTime % (animationClip.frames.Length + animationClip.frames.Length - 2);
                if (frame >= animationClip.frames.Length) 
                {
                    int pidx = frame - animationClip.frames.Length;
                    frame = animationClip.frames.Length - 2 - pidx;
                }
            }
            else if (animationClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
            {
                frame = (int) clipTime;
                if (frame >= animationClip.frames.Length) 
                { 
                }
            }
        }

        //check if we are changing frames
        if (lastFrame == frame) return;
        lastFrame = frame;

        KeyValuePair<tk2dAnimatedSprite, Transform> pair = new KeyValuePair<tk2dAnimatedSprite,Transform>(null, null);
        while (activeSprites.GetNext(ref pair))
        {
            if (!pair.Key || !pair.Key.gameObject.active) continue;

            //also check if it is visible
            Vector3 posInViewport = Camera.main.WorldToViewportPoint(pair.Value.position);
            if (posInViewport.x < 0 || posInViewport.x > 1) continue;
            //rendering
            pair.Key.SetFrame(frame); //this is the only extensive part so we will only figure out what frame to be at if we are visible
        }
    }


    //adds the utilities to call animations
    public void AddSprite(tk2dAnimatedSprite s)
    {
        activeSprites.Add(s, s.transform);
    }

    public void RemoveSprite(tk2dAnimatedSprite s)
    {
        activeSprites.Remove(s);
    }

    public void AddMesh(GameObject mesh)
    {
        activeMeshes.Add(mesh, mesh.transform);
    }

    public void RemoveMesh(GameObject mesh)
    {
        activeMeshes.Remove(mesh);
    }

    public void AddCoin(CoinPickup p)
    {
        LinkedListNode<Transform> t = p.animationNode;
        // A node whose List is set is already registered, so a second AddCoin for the same coin
        // does nothing.
        if (t.List != null) return;

        // The first coin goes to the second list, the next to the first, and so on, keeping the
        // two lists within one of each other in size.
        if (inputSwitch)
            activeCoins_01.AddLast(t);
        else
            activeCoins_02.AddLast(t);
        inputSwitch = !inputSwitch;
    }

    public void RemoveCoin(CoinPickup p)
    {
        LinkedListNode<Transform> t = p.animationNode;
        // Removal works on whichever list owns the node, and does nothing if the coin was never
        // added.
        if (t.List == null) return;
        t.List.Remove(t);
    }

    public void AddMeshAnimator(MeshAnimator m)
    {
        // As with coins, the node's List shows whether the animator is already registered.
        if (m.animationNode.List != null) return;
        activeAnimators.AddLast(m.animationNode);//do not remove if invisible for now because it can cause too much aliasing
    }

    public void RemoveMeshAnimator(MeshAnimator m)
    {
        if (m.animationNode.List == null) return;
        activeAnimators.Remove(m.animationNode);
    }

}
