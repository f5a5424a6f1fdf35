/*
 * Turns a Unity touch or a left mouse button press into one InputWrapper value holding a phase, a
 * position and a movement delta, so callers can treat both kinds of input the same way. fromTouch
 * and fromMouse both read and update the static lastMousePosition, which holds the previous
 * position and goes back to zero when a press ends.
 */
using UnityEngine;

public struct InputWrapper
{
    public int fingerId;
    public Vector2 position;
    public Vector2 deltaPosition;
    public float deltaTime;
    public int tapCount;
    public TouchPhase phase;
    public bool wasInput;

    /// <summary>
    /// One value is shared by every finger and by the mouse path, so each delta is measured against
    /// whichever call wrote it last.
    /// </summary>
    static Vector3 lastMousePosition = Vector3.zero;

    public static InputWrapper fromTouch(Touch touch)
    {
        InputWrapper wrapper = new InputWrapper();
        wrapper.phase = touch.phase;

        // Storing the position on Began makes the first delta zero, instead of measuring from the
        // previous touch or from zero.
        if (wrapper.phase == TouchPhase.Began)
        {
            lastMousePosition = touch.position;
        }

        wrapper.fingerId = touch.fingerId;
        wrapper.position = touch.position;
        wrapper.deltaPosition = touch.position - (Vector2)lastMousePosition;
        wrapper.deltaTime = touch.deltaTime;

        if (wrapper.phase == TouchPhase.Ended)
        {
            lastMousePosition = Vector3.zero;
        }
        else
        {
            lastMousePosition = touch.position;
        }

        wrapper.wasInput = true;

        return wrapper;
    }

    public static InputWrapper fromMouse()
    {
        InputWrapper wrapper = new InputWrapper();

        // When button 0 is not held, pressed or released this frame, only wasInput is set (to
        // false) and every other field stays at its default. The delta is computed before the
        // branch, so on Ended it still measures from the last held position.
        if (Input.GetMouseButton(0) == true || Input.GetMouseButtonDown(0) == true || Input.GetMouseButtonUp(0) == true)
        {
            wrapper.wasInput = true;
            wrapper.fingerId = 0;
            wrapper.deltaPosition = Input.mousePosition - lastMousePosition;

            if (Input.GetMouseButtonDown(0))
            {
                wrapper.phase = TouchPhase.Began;
                lastMousePosition = Input.mousePosition;
                wrapper.deltaPosition = Vector3.zero;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                wrapper.phase = TouchPhase.Ended;
                lastMousePosition = Vector3.zero;
            }
            else
            {
                wrapper.phase = TouchPhase.Moved;
                lastMousePosition = Input.mousePosition;
            }

            wrapper.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        else
        {
            wrapper.wasInput = false;
        }

        return wrapper;
    }
}
