/*
 * Plays flipbook animations by swapping the mesh of one MeshFilter at timed intervals. Each
 * MeshAnimation holds its frames and its own playback state. The component registers them by name,
 * shows the first frame of the first animation in Awake, and forwards play, stop and frame calls
 * to whichever animation is current. It adds itself to Managers.animationManager when enabled and
 * removes itself when disabled. Each UpdateAnimation call advances the current animation by
 * Time.deltaTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshAnimator : MonoBehaviour
{
    [System.Serializable]
    public class Frame
    {
        public Mesh mesh;
        public float duration;
    }

    [System.Serializable]
    public class MeshAnimation
    {
        public string name = string.Empty;
        public bool loop;
        public Frame[] frames;

        MeshFilter targetFilter;
        int currentFrame;
        bool playing;
        float frameCounter;

        public void SetFilter(MeshFilter m)
        {
            targetFilter = m;
        }

        public void Play()
        {
            playing = true;
            currentFrame = 0;
            frameCounter = 0f;
        }

        public void Stop()
        {
            playing = false;
            currentFrame = 0;
            targetFilter.mesh = frames[currentFrame].mesh;
        }

        public void SetActive()
        {
            targetFilter.mesh = frames[0].mesh;
        }

        /// <summary>
        /// Adds the frame time and advances at most one frame per call, resetting the counter to 0
        /// so leftover time is dropped. A non-looping animation stops as soon as its last frame is
        /// shown, without waiting out that frame's duration. For example, at 60 fps a frame lasting
        /// 0.1 s advances on the seventh call, since 7 × 0.0167 ≈ 0.117 exceeds 0.1 while six calls
        /// only reach 0.1.
        /// </summary>
        public void UpdateFrame()
        {
            if (!playing)
            {
                return;
            }

            frameCounter += Time.deltaTime;

            if (frameCounter > frames[currentFrame].duration)
            {
                currentFrame = (currentFrame + 1) % frames.Length;
                targetFilter.mesh = frames[currentFrame].mesh;
                frameCounter = 0f;
            }

            if (currentFrame == frames.Length - 1 && !loop)
            {
                playing = false;
            }
        }

        public void SetFrame(int frame)
        {
            currentFrame = frame;
            targetFilter.mesh = frames[currentFrame].mesh;
        }

        public bool isPlaying()
        {
            return playing;
        }
    }

    public MeshFilter animationFilter;
    public bool playOnAwake;
    public MeshAnimation[] animations;

    MeshAnimation currentAnimation;
    Dictionary<string, MeshAnimation> animationDictionary = new Dictionary<string, MeshAnimation>();

    LinkedListNode<MeshAnimator> _animationNode;
    public LinkedListNode<MeshAnimator> animationNode
    {
        get { return _animationNode; }
    }

    /// <summary>
    /// Dictionary.Add throws if two animations share a name. The animations array needs at least
    /// one entry, because the first one becomes current. The linked-list node is created once here
    /// and exposed through animationNode.
    /// </summary>
    void Awake()
    {
        foreach (MeshAnimation mAnimation in animations)
        {
            animationDictionary.Add(mAnimation.name, mAnimation);
            mAnimation.SetFilter(animationFilter);
        }

        currentAnimation = animations[0];
        currentAnimation.SetActive();

        if (playOnAwake)
        {
            currentAnimation.Play();
        }

        _animationNode = new LinkedListNode<MeshAnimator>(this);
    }

    void OnEnable()
    {
        Managers.animationManager.AddMeshAnimator(this);
    }

    /// <summary>
    /// Skips removal when the manager is missing or its object is inactive.
    /// </summary>
    void OnDisable()
    {
        if (Managers.animationManager == null || Managers.animationManager.gameObject.active == false)
        {
            return;    
        }

        Managers.animationManager.RemoveMeshAnimator(this);
    }

    public void UpdateAnimation()
    {
        if (!currentAnimation.isPlaying())
        {
            return;
        }

        currentAnimation.UpdateFrame();
    }

    public void PlayCurrentAnimation()
    {
        currentAnimation.Play();
    }

    public void StopCurrentAnimation()
    {
        currentAnimation.Stop();
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown name. It shows frame 0 of the new animation
    /// without starting it; PlayCurrentAnimation starts playback.
    /// </summary>
    public void SetCurrentAnimation(string name)
    {
        currentAnimation = animationDictionary[name];
        currentAnimation.SetActive();
    }

    public void SetCurrentAnimationFrame(int frame)
    {
        currentAnimation.SetFrame(frame);
    }

    public bool IsPlaying()
    {
        return currentAnimation.isPlaying();
    }
}
