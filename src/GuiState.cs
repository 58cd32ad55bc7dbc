/*
 * State that, after any given enter or exit action, fades the given panel in or out.
 */
using System;

public class GuiState : State
{
    public GuiState(PanelTween pt, Action enter = null, Action update = null, Action exit = null)
        : base(enter, update, exit)
    {
        StateEnter += () => pt.FadePanelIn(0.1f);
        StateExit += () => pt.FadePanelOut(0.1f);
    }
}
