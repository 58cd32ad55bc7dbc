/*
 * Drives one level-select button. The GameObject's name gives its level number, and its best star
 * count is loaded from and saved to PlayerPrefs. Clicking selects and starts that level through
 * PLevels.
 */
using System;
using UnityEngine;


public class LevelButtonGui : MonoBehaviour
{
    UILabel _label;
    UIButton _imageButton;
    StarGiver _starGiver;
    
    public int ThisLevelNum { get; private set; }
    public int LevelBest { get { return _starGiver.Stars; } }

    void Awake()
    {
        // Int32.Parse throws unless the object name is a plain integer such as "3".
        ThisLevelNum = Int32.Parse(name);
        _starGiver  = GetComponentInChildren<StarGiver>();
        _label = GetComponentInChildren<UILabel>();
        _label.text = ThisLevelNum.ToString();
        _imageButton = GetComponentInChildren<UIButton>();
        _starGiver.Stars = PlayerPrefs.GetInt( PrefKey, 0 );
    }
    void Start()
    {
        SetStars( LevelBest );
    }
    string PrefKey { get { return "Stars: "+ThisLevelNum; } }
    /// <summary>
    /// Stars only rise: a lower or equal result leaves both the display and the saved value
    /// unchanged.
    /// </summary>
    public void SetStars(int amountAchieved)
    {
        if( amountAchieved > LevelBest )
        {
            _starGiver.Stars = amountAchieved;
            PlayerPrefs.SetInt( PrefKey, LevelBest );
        }
    }
    public void UpdateGui()
    {
        _imageButton.isEnabled = PLevels.I.UnlockedLevel >= ThisLevelNum;
    }
    void OnHover( bool isOn )
    {
        if( !isOn )
        {
            PLevels.I.UpdateAllGui();
        }
    }
    void OnClick()
    {
        PLevels.I.CurrentLevelIndex = ThisLevelNum;
        PLevels.I.UpdateAllGui();
        PLevels.I.Play();
    }
}
