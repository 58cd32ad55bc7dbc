/// <summary>
/// GameManager's states. The state machine starts on the first value, so Splash comes first.
/// </summary>
public enum GameStates
{
    Splash,
    HighscoreSubmit,
    HighscoreTable,
    Levels,
    Tutorial,
    RoundCountDown,
    Round,
    RoundEnd,
    RoundFail,
    PauseMenu,
    Credits
}
