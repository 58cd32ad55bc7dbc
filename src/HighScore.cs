/*
 * Serializable score record; PostHighscores sends each of its public fields as a query value.
 */
using System;

[Serializable]
public class HighScore
{
    public string User;
    public int Score;
    public byte Vehicle;

    public HighScore(string playerName, int finalScore)
    {
        User = playerName;
        Score = finalScore;
    }

}
