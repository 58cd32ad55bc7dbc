/*
 * Tests StateMachine<GameStates> with Splash and Levels registered, each logging its enter, update
 * and exit callbacks to _log, and with StateChange logging "from > to". The constructor also
 * creates a GameManager holding an AudioSource with a one-second mono clip (44100 samples at 44100
 * Hz), which is how the ding played on a state change can be checked. The tests check the order of
 * callbacks, locking, and the refusal of duplicate or unregistered states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StateMachineTests : EngineTest
{
    readonly List<string> _log = new List<string>();
    readonly StateMachine<GameStates> _machine = new StateMachine<GameStates>();
    readonly AudioSource _ding;

    public StateMachineTests()
    {
        // SetState plays GameManager's ding.
        var go = new GameObject("GameManager");
        _ding = go.AddComponent<AudioSource>();
        _ding.clip = AudioClip.Create("ding", 44100, 1, 44100, false);
        Scene.Set(go.AddComponent<GameManager>(), "_dingAudioSource", _ding);

        foreach (GameStates s in new[] { GameStates.Splash, GameStates.Levels })
            _machine[s] = new State(() => _log.Add("enter " + s), () => _log.Add("update " + s), () => _log.Add("exit " + s));
        _machine.StateChange += (from, to) => _log.Add(from + " > " + to);
    }

    [Fact]
    public void EntersUpdatesAndExitsInOrder()
    {
        // A new machine is already in Splash, so the first SetState exits Splash, reports Splash >
        // Splash, and enters it again.
        Assert.True(_machine.SetState(GameStates.Splash));
        _machine.UpdateState();
        Assert.True(_machine.SetState(GameStates.Levels));
        _machine.UpdateState();

        Assert.Equal(new[]
        {
            "exit Splash", "Splash > Splash", "enter Splash", "update Splash",
            "exit Splash", "Splash > Levels", "enter Levels", "update Levels"
        }, _log);
        Assert.Equal(GameStates.Levels, _machine.ActiveStateEnum);
        // SetState plays the GameManager's ding, so the AudioSource is playing afterwards.
        Assert.True(_ding.isPlaying);
    }

    [Fact]
    public void LockedRefusesChanges()
    {
        _machine.Locked = true;
        Assert.False(_machine.SetState(GameStates.Levels));
        Assert.Equal(GameStates.Splash, _machine.ActiveStateEnum);
        // A locked machine returns false, stays in Splash and runs no callbacks.
        Assert.Empty(_log);
    }

    [Fact]
    public void DuplicateOrUnknownStatesAreRefused()
    {
        // Registering a state a second time throws, and so does switching to Credits, which was
        // never registered.
        Assert.Throws<Exception>(() => _machine[GameStates.Splash] = new State());
        Assert.Throws<Exception>(() => _machine.SetState(GameStates.Credits));
    }
}
