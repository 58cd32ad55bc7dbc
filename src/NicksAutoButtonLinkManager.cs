/*
 * Forwards a press to the scene's LinkManager by calling its method whose name matches this
 * object's name.
 */
using UnityEngine;

public class NicksAutoButtonLinkManager : NicksAutoButton
{
    private static GameObject _linkManager;

    protected override void Send()
    {
        if (_linkManager == null)
        {
            _linkManager = GameObject.FindObjectOfType<LinkManager>().gameObject;
        }

        _linkManager.SendMessage(name, gameObject);
    }
}
