using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    private float _accum = 0.0f; // FPS accumulated over the interval
    private int _frames = 0; // Frames drawn over the interval
    private float _timeleft; // Left time for current interval

    public float UpdateInterval = 0.5f;

    // What the displayed FPS value will be.
    private string _text;
    private float _fps = 0.0f;

    // Use this for initialization
    void Start()
    {
        _timeleft = UpdateInterval;
    }

    // Update is called once per frame
    void Update()
    {
        _timeleft -= Time.deltaTime;
        // Adds each frame's rate scaled by timeScale, so at timeScale 0 the readout shows 0.
        _accum += Time.timeScale / Time.deltaTime;
        ++_frames;

        // Interval ended - update GUI text and start new interval
        if (!(_timeleft <= 0.0)) return;

        // This is the mean of the per-frame rates. For example, 30 frames summing 1800 give 60.00
        // FPS.
        _fps = _accum / _frames;
        _text = string.Format("{0:F2} FPS", _fps);

        // The interval restarts at full length, and any time overshot past zero is dropped.
        _timeleft = UpdateInterval;
        _accum = 0.0F;
        _frames = 0;
    }

    void OnGUI()
    {
        if (_fps < 10)
            GUI.color = Color.red;
        else
        {
            if (_fps < 28)
                GUI.color = Color.yellow;
            else
                GUI.color = Color.green;
        }

        // Reads SpacePhysicsController.I on every OnGUI call.
        string velocity = _text + " "
            + SpacePhysicsController.I.RotationInput + " | "
            + SpacePhysicsController.I.MovementInput;
        GUILayout.Button(velocity);
    }
}
