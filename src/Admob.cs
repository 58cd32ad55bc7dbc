/*
 * Admob singleton that holds iOS and Android ad identifiers and test devices as
 * inspector-serialized fields. DisplayInterstital returns true only when IsInterstitalReady is
 * true, and that getter returns false as written.
 */
using UnityEngine;


public class Admob : BetterMonoBehaviourSingleton<Admob>
{
    [SerializeField]
    private string[] _iosTestDevices;
    [SerializeField]
    private string _iosInit = "pub-";
    [SerializeField]
    private string _iosRequestInterstital = "ca-app-pub-";
    [SerializeField]
    private string _androidInit = "pub-";
    [SerializeField]
    private string _androidRequestInterstital = "ca-app-pub-";

    private void Start()
    {
    }

    public void RequestInterstital()
    {
    }

    public bool DisplayInterstital()
    {
        if (!IsInterstitalReady)
        {
            return false;
        }
        return true;
    }

    public bool IsInterstitalReady
    {
        get
        {
            return false;
        }
    }

}
