/*
 * Two plain records used by PlayerData: a promotion's count and date string, and a battle's
 * unlocked flag and best score.
 */
using UnityEngine;

public class PromotionHistory
{
    public int count;
    public string date;

    public PromotionHistory( int count, string date )
    {
        this.count = count;
        this.date = date;
    }
}

public class BattleHistory
{
    public bool unlocked;
    public int bestScore;

    public BattleHistory( bool unlocked, int bestScore )
    {
        this.unlocked = unlocked;
        this.bestScore = bestScore;
    }
}
