using UnityEngine;

/// <summary>
/// A button named like the method it calls: a click sends that message, with this GameObject, up
/// to the panel that holds the method.
/// </summary>
public class NicksAutoButton : MonoBehaviour
{
    void OnClick()
    {
        Send();
    }

    protected virtual void Send()
    {
        SendMessageUpwards(name, gameObject);
    }
}
