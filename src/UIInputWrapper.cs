using UnityEngine;

/// <summary>
/// Turns a touch or the left mouse button into one touch-like record, giving callers a single input
/// path. Both sources share the static last position, which is used to work out each frame's
/// movement. A press sets it, movement updates it, and a release resets it to zero.
/// </summary>
public struct UIInputWrapper
{
    public int fingerId;
    public Vector2 position;
    public Vector2 deltaPosition;
    public float deltaTime;
    public int tapCount;
    public TouchPhase phase;
    public bool wasInput;

    /// <summary>
    /// Shared by touch and mouse, so mixing the two within one gesture would measure delta against
    /// the other source's position.
    /// </summary>
    static Vector3 lastMousePosition = Vector3.zero;

    public static UIInputWrapper fromTouch (Touch touch)
    {
        UIInputWrapper input = new UIInputWrapper();
        input.phase = touch.phase;
        if(input.phase == TouchPhase.Began)
        {
            // Set before the delta is computed, so a Began touch always reports zero movement.
            lastMousePosition = touch.position;
        }
        input.fingerId = touch.fingerId;
        input.position = touch.position;
        // For example, a touch moving from (100,200) to (110,205) gives a delta of (10,5).
        input.deltaPosition = touch.position - (Vector2)lastMousePosition;
        input.deltaTime = touch.deltaTime;
        if(input.phase == TouchPhase.Ended)
        {
            lastMousePosition = Vector3.zero;
        }
        else
        {
            lastMousePosition = touch.position;
        }
        input.wasInput = true;
        return input;
    }

    public static UIInputWrapper fromMouse ()
    {
        UIInputWrapper input = new UIInputWrapper();
        // Only the left button counts. With no button activity, wasInput is false and every other
        // field keeps its default.
        if(Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            input.wasInput = true;
            input.fingerId = 0;
            input.deltaPosition = Input.mousePosition - lastMousePosition;
            if(Input.GetMouseButtonDown(0))
            {
                input.phase = TouchPhase.Began;
                lastMousePosition = Input.mousePosition;
                // The press frame resets the delta to zero, like a touch Began.
                input.deltaPosition = Vector3.zero;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // The release frame keeps the delta from the last held position, then resets the
                // shared position.
                input.phase = TouchPhase.Ended;
                lastMousePosition = Vector3.zero;
            }
            else
            {
                input.phase = TouchPhase.Moved;
                lastMousePosition = Input.mousePosition;
            }
            input.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        else
        {
            input.wasInput = false;
        }
        return input;
    }
}
