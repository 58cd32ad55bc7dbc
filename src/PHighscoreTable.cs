/*
 * Shows the top scores for a level picked in a popup. Enabling the panel selects the current level
 * and fetches, as does any change of the popup. Each fetch shows a placeholder row at once, and a
 * later success replaces it with the results, which are also handed to PSettings. Player names and
 * scores fill two separate column labels.
 */
using System;
using System.Linq;
using UnityEngine;


public class PHighscoreTable : GuiSingleton<PHighscoreTable>
{
    #region components

    [SerializeField]
    UILabel      _tablecolumnPlayerLabel, _tablecolumnScoreLabel, _statusLabel;
    [SerializeField]
    UIPopupList  _levelPopupList;
    #endregion


    #region fields

    /// <summary>
    /// Cleared by the menu button, so a fetch that completes after leaving the table does not touch
    /// the labels.
    /// </summary>
    bool _doRespondToResult;
    #endregion


    #region methods

    protected override void Awake()
    {
        base.Awake();
        _levelPopupList.onChange.Add( new EventDelegate( OnLevelPopupListChange ) );
    }
    void OnEnable()
    {
        // Setting the popup's value may also raise its change handler, which refreshes again.
        _levelPopupList.value = PLevels.I.CurrentLevelIndex.ToString();
        ButtonRefresh();
    }
    void GetHighscores_Success( HighScore[] highScores )
    {
        if( !_doRespondToResult ) return;
        var time = DateTime.Now;
        _statusLabel.text = "Refreshed Highscores at " + time.Hour.ToString( "00" ) + ":" + time.Minute.ToString( "00" ) + ":" + time.Second.ToString( "00" );
        PSettings.I.HighscoreCycler = highScores;
        DisplayHighscores(highScores);
    }
    void GetHighscores_Fail( Exception obj )
    {
        if( !_doRespondToResult ) return;
        _statusLabel.text = "Failed to get scores! Sorry about that. Please try again later!";
    }
    public void ButtonRefresh()
    {
        _doRespondToResult = true;
        // Asks for up to 10 scores for the level currently chosen in the popup; Int32.Parse throws
        // if that value is not a number.
        BratalinAPI.I.GetHighscores( Int32.Parse(_levelPopupList.value), 10, GetHighscores_Success, GetHighscores_Fail );
        // The message names the popup's level, the one being fetched.
        _statusLabel.text = "Getting epic scores for level "+_levelPopupList.value+"...";
        // A one-row placeholder shown until the request's success handler replaces it.
        var highScores = new[] {new HighScore( "...", 0 )};
        DisplayHighscores(highScores);
    }
    void DisplayHighscores( HighScore[] highScores )
    {
        // Each column starts from its header and appends one line per entry, so row n of both
        // labels lines up.
        _tablecolumnPlayerLabel.text = highScores.Aggregate( "Player ------\n", ( current, highScore ) => current + ( highScore.User + "\n" ) );
        _tablecolumnScoreLabel.text  = highScores.Aggregate( "------ Score\n", ( current, highScore ) => current + ( highScore.Score . ToString() + "\n" ) );
    }
    void OnLevelPopupListChange()
    {
        // Copies the chosen value onto the popup's own label before fetching that level.
        _levelPopupList.GetComponentInChildren<UILabel>().text = _levelPopupList.value;
        ButtonRefresh();
    }
    void ButtonMenu()
    {
        _doRespondToResult = false;
        GameManager.I.GameState.SetState( GameStates.Levels );
    }

    #endregion
}
