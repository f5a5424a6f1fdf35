/*
 * Shakes the main camera through a static entry point: Shake starts a coroutine on the first
 * instance to awaken, which moves the camera's local position at random around its starting point
 * for shakeTime seconds and then puts it back.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour {

    static CameraShake instance;

    Transform cameraTransform;
    Vector3 startPos;//resting point, taken by the first of the shakes running
    int shakes;//how many shakes are running
    public float shakeTime = .5f;//how long to shake
    public float shakeAmount = .2f;//how far away from resting point should camera try to shift position?

    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
    }

    public static void Shake()
    {
        // Requires a CameraShake to have run Awake first, since instance is only set there.
        instance.StartCoroutine(instance.DoShake());
    }

    IEnumerator DoShake()
    {
        cameraTransform = Camera.main.transform;//!!Camera.main returns null at start
        Vector3 shakeOffset = Vector3.zero;
        if (shakes++ == 0)
        {
            startPos = cameraTransform.localPosition;
        }

        float timer = shakeTime;

        while (timer > 0)
        {
            // While paused the timer does not count down and the camera is held at its rest
            // position, so a shake lasts shakeTime seconds of unpaused play.
            if(Time.timeScale > 0)
            {
                // insideUnitCircle has no z, so the shake moves only along local x and y.
                shakeOffset = Random.insideUnitCircle * shakeAmount;
                timer -= Time.deltaTime;
                cameraTransform.localPosition = startPos + shakeOffset;
            }
            else
            {
                cameraTransform.localPosition = startPos;
            }
            yield return 0;
        }
        cameraTransform.localPosition = startPos;
        shakes--;
    }

}
