using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the game's jobs rest on: score and stars, unlocking, disabled controls, fails
/// and free roam.
/// </summary>
public class GameRuleTests : GameTest
{
    static (int, int)[] Cleared(int levels)
    {
        return Enumerable.Range(1, levels).Select(level => (level, 1)).ToArray();
    }

    [Fact]
    public void StarsFollowTheScoreThresholds()
    {
        Build();
        StartRound(1);
        // Fuel far over par: (26 / time + 5 / fuel) / 2 stays under 0.5.
        Do("wait 38", "hold W 2", "wait 8");
        Player.I.FuelUsed = 100;
        Do("hold S 1.5", "wait 0.5");
        Assert.Equal(GameStates.RoundEnd, State);
        Assert.InRange(GameManager.I.RoundScore, 0f, 500f);
        Do("wait 6");
        Assert.Equal(1, Named<StarGiver>("Round Stars").Stars);

        // Fuel at par and time over it: between 0.5 and 1.
        Do("click ButtonBack", "wait 0.3", "click 1", "wait 0.3", "click ButtonUnderstood", "wait 1.7", "wait 38", "hold W 2", "wait 8");
        Player.I.FuelUsed = 5;
        Do("hold S 1.5", "wait 0.5");
        Assert.InRange(GameManager.I.RoundScore, 500.01f, 1000f);
        Do("wait 6");
        Assert.Equal(2, Named<StarGiver>("Round Stars").Stars);
        // The best stays the best.
        Assert.Equal(2, PlayerPrefs.GetInt("Stars: 1"));
    }

    [Fact]
    public void ParkingBackwardsScoresHalfAsMuchAgain()
    {
        Build(Cleared(8));
        StartRound(9);
        Park("S", "W");
        Assert.Equal(GameStates.RoundEnd, State);
        Assert.True(ParkingChecker.I.TargetIsInAngleBackwards);
        Assert.Equal("<.", Named<UILabel>("Angle").text);
        Assert.Equal(ColorUtility.Gold, Named<UIWidget>("In Angle").color);
        float plain = (52 / GameManager.I.RoundTime + 21 / Player.I.FuelUsed) / 2 * 1000;
        Assert.Equal(plain * 1.5f, GameManager.I.RoundScore, 2);
    }

    [Fact]
    public void OnlyTheNewestLevelUnlocksTheNext()
    {
        Build(Cleared(2));
        StartRound(1);
        Park();
        Assert.Equal(3, PLevels.I.UnlockedLevel);
        Assert.Equal(1, PLevels.I.CurrentLevelIndex);

        Do("wait 8", "click ButtonBack", "wait 0.3", "click 3", "wait 0.3", "click ButtonUnderstood", "wait 1.7");
        Park();
        Assert.Equal(4, PLevels.I.UnlockedLevel);
        Assert.Equal(4, PLevels.I.CurrentLevelIndex);
        Assert.True(Named<UIButton>("4").isEnabled);
        Assert.False(Named<UIButton>("5").isEnabled);
    }

    [Fact]
    public void LevelsRefuseTheControlsTheyDisable()
    {
        Build(Cleared(15));
        StartRound(1);
        Do("hold Q 0.5", "hold UpArrow 0.5");
        Assert.Equal(Vector3.zero, Ship.GetComponent<Rigidbody>().angularVelocity);
        Assert.True(Sound("Error").isPlaying);
        Do("click ButtonPause", "wait 0.2", "click ButtonEndRound", "wait 0.3", "click 3", "wait 0.3", "click ButtonUnderstood", "wait 1.7", "hold Q 0.5");
        Assert.NotEqual(Vector3.zero, Ship.GetComponent<Rigidbody>().angularVelocity);

        // Level 16 has no sync: Space and the inert, red button are refused.
        Do("click ButtonPause", "wait 0.2", "click ButtonEndRound", "wait 0.3", "click 16", "wait 0.3", "click ButtonUnderstood", "wait 1.9");
        Do("wait 0.6", "press Space");
        Assert.Equal(DriveMode.Manual, Player.I.CurrentDriveMode);
        Assert.True(Sound("Error").isPlaying);
        Assert.Equal(Color.red, Named<UIWidget>("ButtonCycleDriveMode").color);
        Assert.Contains("There is no ButtonCycleDriveMode on screen.", Do("click ButtonCycleDriveMode"));
    }

    [Fact]
    public void CratesFailTheRoundAtOnceWithTheBestStars()
    {
        Build(Cleared(13));
        StartRound(14);
        Object.FindObjectsOfType<AestheticCube>()[0].transform.position = Ship.position;
        Do("wait 0.1");
        Assert.Equal(GameStates.RoundFail, State);
        Do("wait 0.2");
        Assert.Contains("You got too close to another vessel!", Named<UILabel>("Reason").text);
        Assert.Equal(0, Named<StarGiver>("RoundFail").Stars);
    }

    [Fact]
    public void FailsOutsideARoundAreIgnored()
    {
        Build();
        ToLevels();
        GameManager.I.FailRound(FailType.Crash, "You crashed!");
        Assert.Equal(GameStates.Levels, State);
        Do("click 1", "wait 0.3", "click ButtonUnderstood", "wait 0.5");
        GameManager.I.FailRound(FailType.TooCloseToVessel, "You got too close to another vessel!");
        Assert.Equal(GameStates.RoundCountDown, State);
    }

    [Fact]
    public void TheLastLevelIsNotFreeRoam()
    {
        Build(Cleared(17));
        StartRound(18);
        Assert.False(PLevels.I.IsFreeRoam);
        Rock(Ship.position);
        Do("wait 1.2");
        Assert.Equal(GameStates.RoundFail, State);
    }
}
