/*
 * Fades PanelTween panels and keeps a stack of panel groups for back navigation.
 * PanelsToGoBackToLater pushes a group. GoBack fades every panel in the scene out, fades the
 * newest group back in, and then pops that group. ShowOnlyThese fades everything out before fading
 * the chosen panels in.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class NGUIUtility
{
    /// <summary>
    /// A stack held in list form: the last entry is the most recent group, and all callers share
    /// it.
    /// </summary>
    public static List<List<PanelTween>> LastWindows = new List<List<PanelTween>>();

    public static bool CanGoBack
    {
        get
        {
            return LastWindows.Count > 0;
        }
    }

    public static void GoBack()
    {
        if (LastWindows.Count <= 0)
        {
            return;
        }
        FadeAllOut();
        
        foreach (PanelTween pt in LastWindows[LastWindows.Count-1])
        {
            Debug.Log("Dequeing to " + pt.name + " with new index " + LastWindows.Count);
            pt.FadePanelIn();
        }
        
        // The group is popped only after the fades are started, so the log above shows the count
        // before removal.
        LastWindows.RemoveAt(LastWindows.Count - 1);
    }

    public static void PanelsToGoBackToLater(params PanelTween[] panelTween)
    {
        // Needs at least one panel, because an empty call throws on panelTween[0].
        Debug.Log("Enqueuing " + panelTween[0].name + " at index " + (LastWindows.Count + 1));
        LastWindows.Add(panelTween.ToList());
    }

    // Helpers
    public static void FadeManyIn(params PanelTween[] panels)
    {
        foreach (PanelTween pt in panels)
        {
            pt.FadePanelIn();   
        }
    }

    public static void FadeManyOut(params PanelTween[] panels)
    {
        foreach (PanelTween pt in panels)
        {
            pt.FadePanelOut();
        }
    }

    public static void FadeAllOut()
    {
        foreach (PanelTween pt in GameObject.FindObjectsOfType(typeof(PanelTween)).OfType<PanelTween>())
        {
            pt.FadePanelOut();
        }
    }

    public static void ShowOnlyThese(params PanelTween[] panels)
    {
        // Order matters: each fade stops the panel's previous tween, so fading out last would
        // override the fade in.
        FadeAllOut();
        FadeManyIn(panels);
    }
}
