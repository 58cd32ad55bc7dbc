using UnityEngine;

/// <summary>
/// This is a tiny class to make it easier to hide a sprite out of view
/// </summary>
public class SpriteRoot : MonoBehaviour
{
    // Used to fool the unity compiler for webplayer builds
    public bool fakeMember = false;
    
    /// <summary>
    /// SimpleSprite inherits this method as is and adds no override.
    /// </summary>
    public void Hide(bool val)
    {
    }
}
