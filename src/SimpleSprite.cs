using UnityEngine;

/// <summary>
/// This class needed because simple sprite may not share the same parent as collider!
/// </summary>
public class SimpleSprite : SpriteRoot
{
}
