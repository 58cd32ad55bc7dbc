/*
 * Gives each GUI singleton type its own static PanelTween, added if missing, whose enabled changes
 * toggle this component.
 */
using UnityEngine;


public class GuiSingleton<T> : BetterMonoBehaviourSingleton<T> where T : MonoBehaviour
{
    public static PanelTween PT;

    protected override void Awake()
    {
        base.Awake();
        PT = GetComponent<PanelTween>()??gameObject.AddComponent<PanelTween>();
        PT.EnabledChange += ( ptEnabled => enabled = ptEnabled );
    }
}
