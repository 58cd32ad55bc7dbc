using UnityEngine;

/// <summary>
/// Holds one touch's data so that mouse, virtual and real touches can be handled the same way.
/// </summary>
public class VCTouchWrapper
{
    public int fingerId; // Mouse (-hash), Virtual Left  (-1), Virtual Middle (-2), Virtual Right (-3)
    public TouchPhase phase; // MOUSE: if you say you care what id it is then we assume you will need to manage the phase
    public Vector2 position; // Screenspace but the component will adjust it
    public Vector2 deltaPosition; // Screenspace but the component will adjust it
    public bool visited; // NEW - is this touch actually used?
    public bool debugTouch; // Is included when Debug Touches toggled

    public VCTouchWrapper()
    {
        // This is required for VCVirtualButton setup
        visited = false;
        position = new Vector2();
        deltaPosition = new Vector2();
        // Canceled does not count as Active, so a fresh wrapper reads as idle until Set is called.
        phase = TouchPhase.Canceled;
        fingerId = -1;
    }

    public VCTouchWrapper(Vector2 position)
    {
        // ONLY good for mouse - and ID will be overriden by mouse clicking!
        this.visited = true;
        this.position = position;
        this.deltaPosition = new Vector2();
        // A mouse wrapper starts visited, as finger 0, in phase Began, so it reads as Active at
        // once.
        this.fingerId = 0;
        this.phase = TouchPhase.Began;
    }

    public VCTouchWrapper(Touch touch)
    {
        Set(touch);
    }

    public void Reset()
    {
        visited = false;
        position = Vector2.zero;
        deltaPosition = Vector2.zero;
        // Ended, like Canceled, is not Active, so a reset wrapper reads as idle.
        phase = TouchPhase.Ended;
        fingerId = -1;
        debugTouch = false;
    }

    public bool Active
    {
        get
        {
            // Only Began, Moved and Stationary count; Ended and Canceled both read false.
            return (phase == TouchPhase.Began || phase == TouchPhase.Moved || phase == TouchPhase.Stationary);
        }
    }

    /// <summary>
    /// Copies every field except debugTouch, which keeps its earlier value.
    /// </summary>
    public void Set(Touch touch)
    {
        visited = true;
        position = touch.position;
        deltaPosition = touch.deltaPosition;
        phase = touch.phase;
        fingerId = touch.fingerId;
    }
}
