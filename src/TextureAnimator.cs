/*
 * Plays flipbook animations by swapping the _MainTex texture of one shared material. Awake gives
 * that material to each TextureAnimation and indexes them by name, so names must be unique and at
 * least one animation must exist. The first animation becomes current and shows its first frame.
 * Update advances only the current animation, and only while it is playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureAnimator : MonoBehaviour
{
    [System.Serializable]
    public class Frame
    {
        public Texture texture;
        public float duration;
    }

    [System.Serializable]
    public class TextureAnimation
    {
        public string name = string.Empty;

        public Frame[] frames;

        Material targetMaterial;

        int currentFrame;

        bool playing;

        float frameCounter;

        public void SetMaterial(Material m)
        {
            targetMaterial = m;
        }

        public void Play()
        {
            // Play does not change the texture; whatever is shown stays until the first advance.
            playing = true;
            currentFrame = 0;
            frameCounter = 0;
        }

        public void SetActive()
        {
            targetMaterial.SetTexture("_MainTex", frames[0].texture);
        }

        public void UpdateFrame()
        {
            if (!playing)
            {
                return;
            }

            frameCounter += Time.deltaTime;
            //move to the next frame
            if (frameCounter > frames[currentFrame].duration)
            {
                // At most one frame per Update; leftover time is dropped when the counter resets.
                currentFrame = (currentFrame + 1) % frames.Length;
                targetMaterial.SetTexture("_MainTex", frames[currentFrame].texture);
                frameCounter = 0;
            }
            //check for the last frame
            if (currentFrame == frames.Length - 1)
            {
                // Stops as soon as the last frame appears, so that frame's duration is never timed
                // and it stays on screen; a one-frame animation stops on its first update.
                playing = false;
            }
        }

        public void SetFrame(int frame)
        {
            currentFrame = frame;
            targetMaterial.SetTexture("_MainTex", frames[currentFrame].texture);
        }

        public bool isPlaying()
        {
            return playing;
        }
    }

    public Material animationMaterial;

    public TextureAnimation[] animations;

    TextureAnimation currentAnimation;

    Dictionary<string, TextureAnimation> animationDictionary = new Dictionary<string, TextureAnimation>();

    void Awake()
    {
        foreach(TextureAnimation a in animations)
        {
            animationDictionary.Add(a.name, a);
            a.SetMaterial(animationMaterial);
        }

        currentAnimation = animations[0];
        currentAnimation.SetActive();
    }

    // Update is called once per frame
    void Update()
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

    public void SetCurrentAnimation(string name)
    {
        // Throws KeyNotFoundException for an unknown name; the previous animation keeps its state
        // but is no longer updated.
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
