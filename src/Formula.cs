using System;
using System.Collections.Generic;

/// <summary>
/// The game's number rules: plain sums and products of what they are given, random picks and the
/// clock.
/// </summary>
public class Formula : Singleton<Formula>
{
    public T RandomItemInList<T>(List<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>A match during a combo: the base score times the combo count.</summary>
    public int ComboScore(int score, int combo)
    {
        return score * combo;
    }

    /// <summary>A match of the lit bin's type: the score times the multiple.</summary>
    public int LightingTrashScore(int score, int multiple)
    {
        return score * multiple;
    }

    public int OnceMatchScore(int totalScore, int addScore)
    {
        return totalScore + addScore;
    }

    public int WinGameScore(int totalScore, int timeScore)
    {
        return totalScore + timeScore;
    }

    /// <summary>The time bonus: whole points for the seconds left times the points a second.</summary>
    public int TimeScore(float remainTime, int scorePerSecond)
    {
        return (int)(remainTime * scorePerSecond);
    }

    /// <summary>Seconds since 1970 (UTC).</summary>
    public int CurrentTimeStamp()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>Draws one prize, each with a chance of its WEIGHT over the total weight.</summary>
    public LUCKY_DRAW_DATA GetLuckyDrawReward(List<LUCKY_DRAW_DATA> rewards)
    {
        int total = 0;
        foreach (LUCKY_DRAW_DATA reward in rewards)
        {
            total += reward.WEIGHT;
        }
        int pick = UnityEngine.Random.Range(0, total);
        foreach (LUCKY_DRAW_DATA reward in rewards)
        {
            pick -= reward.WEIGHT;
            if (pick < 0)
            {
                return reward;
            }
        }
        return rewards[rewards.Count - 1];
    }
}
