/*
 * Lets the player post the round's score under a name. RoundEnd_Enter hands it the level through
 * SetGui, and the submit button sends the name and truncated RoundScore to the highscore service.
 * A success moves on to the highscore table, and a failure shows a message. The name turns red or
 * cyan as it is edited, depending on whether the service accepts it.
 */
using System;
using UnityEngine;


public class PHighscoreSubmit : GuiSingleton<PHighscoreSubmit>
{
    #region components

    [SerializeField]
    UILabel _scoreValueLabel, _statusLabel;
    [SerializeField]
    UIInput _nameInput;
    #endregion


    #region fields

    /// <summary>
    /// Set by submit and cleared by the menu button, so a result arriving after leaving this screen
    /// changes nothing.
    /// </summary>
    bool _doRespondToResult;
    int _roundLevel;
    #endregion


    #region methods

    protected override void Awake()
    {
        base.Awake();
        // The OS user name is the default until the input loads a saved value.
        _nameInput.defaultText = Environment.UserName;
        _nameInput.LoadValue();
        _nameInput.onChange.Add( new EventDelegate( SetNameColorBasedOnValidity ) );
    }
    void OnEnable()
    {
        _statusLabel.text = "Please enter your name!";
    }
    void PostHighscores_Sucess()
    {
        if( !_doRespondToResult ) return;
        GameManager.I.GameState.SetState( GameStates.HighscoreTable );
        _statusLabel.text = "Post sucessful!";
    }
    void PostHighscores_Fail( Exception obj )
    {
        if( !_doRespondToResult ) return;
        _statusLabel.text = "Failed to post! Sorry about that! Please try again later.";
    }
    void ButtonSubmit()
    {
        _doRespondToResult = true;
        // The cast drops the fraction, so a score of 750.6 is posted as 750.
        BratalinAPI.I.PostHighscores( new HighScore( _nameInput.value, (int)GameManager.I.RoundScore ), _roundLevel, PostHighscores_Sucess, PostHighscores_Fail );
        _statusLabel.text = "Posting: "+_nameInput.value+ " - " + _scoreValueLabel.text+ "...";
    }
    void ButtonMenu()
    {
        _doRespondToResult = false;
        GameManager.I.GameState.SetState( GameStates.Levels );
    }
    public void SetGui( int currentLevelIndex, float finalScore, int starsAchieved )
    {
        _roundLevel = currentLevelIndex;
        _scoreValueLabel.text =  finalScore.ToString();
    }
    void SetNameColorBasedOnValidity()
    {
        _nameInput.activeTextColor  = NameIsValid ? Color.cyan : Color.red;
    }
    public bool NameIsValid {get{ return BratalinAPI.I.IsValidFieldString( _nameInput.value );}}

    #endregion
}
