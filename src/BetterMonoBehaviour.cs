/*
 * Caches the component's own Transform in a public field during Awake.
 */
using UnityEngine;

public class BetterMonoBehaviour : MonoBehaviour
{
    [HideInInspector]
    public Transform ThisT;

    /// <summary>
    /// Overrides must call base.Awake, or ThisT stays null.
    /// </summary>
    protected virtual void Awake()
    {
        ThisT = transform;
    }
}
