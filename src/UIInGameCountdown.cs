using UnityEngine;

/// <summary>
/// Runs the 3-2-1 countdown shown before a paused game resumes. StartCountdown resets the state,
/// and Update then advances on real time, so it keeps going while the game's time scale is stopped.
/// A meter fills across the countdown, and each number plays a beat. When it ends, it restores time
/// scale 1, clears the game's paused flag, hides itself and the UI camera, and plays the end sound.
/// </summary>
public class UIInGameCountdown : MonoBehaviour
{
    public GameObject UICamera;
    public tk2dTextMesh label;
    public UIMeter meter;
    
    private bool countDownActive = false;
    private float startCountDownDelay = 0.5f;  //Just a little bit to account for tweening things on the menu etc
    private float startTime;
    private float counter = 0f;
    private bool cleanup = false;

    public AudioClip audioBeat;
    public AudioClip audioEnd;
    private bool  played3, played2, played1;
    
    public void StartCountdown()
    {
        gameObject.active = true;
        label.gameObject.active = false;
        meter.SetMeterValue(1f);
        // Real time is used because Time.time does not move while the game is paused.
        startTime = Time.realtimeSinceStartup;
        counter = 0f;
        countDownActive = true;
        cleanup = false;
        // The sound flags must be cleared here, or a second countdown would show no numbers and
        // play no beats.
        played3 = played2 = played1 = false;
    }
    
    void Update()
    {
        if(!countDownActive)
        {
            return;	
        }
        
        // counter is the time since start minus the 0.5 s delay. For about the first half second
        // it is negative, so nothing is drawn.
        if (counter >= 0)
        {
            // The meter fills over 3.5 s of counter, which is how long the three numbers last. For
            // example, at counter 1.75 it is half full.
            meter.SetMeterValue(Mathf.Clamp01(counter / 3.5f));
            
            // "3" appears at counter 0.5 (1.0 s real time). "2" appears after counter 1.5, and "1"
            // after 2.5. Each flag makes sure its sound plays once.
            if (counter <= startCountDownDelay + 1)
            {
                if (!played3 && counter >= startCountDownDelay )
                {
                    audio.PlayOneShot(audioBeat);
                    played3 = true;
                    label.gameObject.active = true;
                    label.text = "3";
                    label.Commit();
                }
            }
            else if (counter <= startCountDownDelay + 2)
            {
                if (!played2)
                {
                    label.text = "2";
                    label.Commit();
                    audio.PlayOneShot(audioBeat);
                    played2 = true;
                }
            }
            else if (counter <= startCountDownDelay + 3)
            {
                if (!played1)
                {
                    label.text = "1";
                    label.Commit();
                    audio.PlayOneShot(audioBeat);
                    played1 = true;
                }
            }
            else
            {
                // The finish takes two frames. The first frame after counter 3.5 only hides the
                // label, and the next frame resumes the game.
                if(!cleanup)
                {
                    label.gameObject.active = false;
                    cleanup = true;
                }
                else
                {
                    Time.timeScale = 1f;
                    countDownActive = false;
                    InGameUI.gamePaused = false;
                    gameObject.SetActiveRecursively(false);
                    UICamera.active = false;
                    // played at this point by an object of its own, as this object's source stops with it
                    AudioSource.PlayClipAtPoint(audioEnd, transform.position);
                    UFOParts.ufoController.playSound = true;
                }
            }
        }
        // Updated after the checks, so each frame acts on the time measured during the previous
        // frame.
        counter = Time.realtimeSinceStartup - startTime - startCountDownDelay;
    }
}
