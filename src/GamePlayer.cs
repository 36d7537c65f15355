/*
 * The player: GamePlayer.Instance.Obj is the record that GameSaver saves (levels, boss levels,
 * hearts, lucky draws, handbook, items and finished guides); GamePlayer's methods are the moves
 * that change several parts of it at once.
 */
using System;
using System.Collections.Generic;

public class GamePlayer : Singleton<GamePlayer>
{
    public ObjPlayer Obj = ObjPlayer.NewPlayer();

    public void EnterLevel(int levelID)
    {
        Obj.Levels.SelectLevel = levelID;
    }

    /// <summary>Selects a boss level and clears its new mark.</summary>
    public void EnterBossLevel(int levelID)
    {
        Obj.BossLevels.SelectBossLevel = levelID;
        ObjBossLevelRecord record = Obj.BossLevels.FindBossLevelRecord(levelID);
        if (record != null)
        {
            record.IsNewLevel = false;
        }
    }

    public void SpendHeart(int count)
    {
        Obj.Heart.SpendHeart(count);
        Singleton<GameSaver>.Instance.Save();
    }

    /// <summary>
    /// Completes the level with this run's stars, keeps the best stars and score, unlocks the
    /// levels that require it and the boss levels that this makes reachable.
    /// </summary>
    public void LevelPassed(int levelID, int score, int stars)
    {
        ObjLevelRecord record = Obj.Levels.GetOrAdd(levelID);
        record.LevelState = LevelState.COMPLETE;
        record.Stars = stars;
        record.BestStars = Math.Max(record.BestStars, stars);
        record.BestScore = Math.Max(record.BestScore, score);
        foreach (LEVELS_DATA level in DICT_LEVELS.Para.Values)
        {
            if (level.REQUIRE == levelID && Obj.Levels.FindLevelRecord(level.ID) == null)
            {
                Obj.Levels.GetOrAdd(level.ID);
            }
        }
        Obj.UnlockBossLevels();
    }

    public void BossLevelPassed(int levelID, int score)
    {
        ObjBossLevelRecord record = Obj.BossLevels.GetOrAdd(levelID);
        record.LevelState = LevelState.COMPLETE;
        record.BestScore = Math.Max(record.BestScore, score);
        Obj.UnlockBossLevels();
    }
}

public class ObjPlayer
{
    public ObjLevels Levels = new ObjLevels();
    public ObjBossLevels BossLevels = new ObjBossLevels();
    public ObjHeart Heart = new ObjHeart();
    public ObjLuckyDraw LuckyDraw = new ObjLuckyDraw();
    public ObjHandBook HandBook = new ObjHandBook();
    public List<ObjItem> Items = new List<ObjItem>();
    /// <summary>First TEACHER ids of the finished guides.</summary>
    public List<int> FinishedGuides = new List<int>();

    /// <summary>A new player: the first levels unlocked, full hearts, the starting items.</summary>
    public static ObjPlayer NewPlayer()
    {
        ObjPlayer player = new ObjPlayer();
        foreach (LEVELS_DATA level in DICT_LEVELS.Para.Values)
        {
            if (level.REQUIRE == 0)
            {
                player.Levels.GetOrAdd(level.ID);
            }
        }
        foreach (ITEMS_DATA item in DICT_ITEMS.Para.Values)
        {
            if (item.START_COUNT > 0)
            {
                player.UpdateItem(item.ID, item.START_COUNT);
            }
        }
        player.LuckyDraw.CheckCanDraw();
        player.UnlockBossLevels();
        return player;
    }

    public ObjItem FindItem(int itemID)
    {
        return Items.Find(x => x.ID == itemID);
    }

    public void UpdateItem(int itemID, int count)
    {
        ObjItem item = FindItem(itemID);
        if (item == null)
        {
            item = new ObjItem { ID = itemID };
            Items.Add(item);
        }
        item.AddCount(count);
    }

    public bool IsNeedShowNewbieGuide(int guideID)
    {
        return !FinishedGuides.Contains(guideID);
    }

    public void UpdateNewbieGuide(int guideID)
    {
        if (!FinishedGuides.Contains(guideID))
        {
            FinishedGuides.Add(guideID);
        }
    }

    /// <summary>
    /// A boss level without a record, or locked, becomes UNLOCK and new once its REQUIRE level is
    /// complete (or it has none) and the green energy reaches its REQUIRE_ENERGY.
    /// </summary>
    public void UnlockBossLevels()
    {
        int energy = Levels.GetAllGreenEnergy();
        foreach (BOSS_LEVEL_DATA boss in DICT_BOSS_LEVEL.Para.Values)
        {
            ObjBossLevelRecord record = BossLevels.FindBossLevelRecord(boss.ID);
            if (record != null && record.LevelState != LevelState.LOCK)
            {
                continue;
            }
            ObjBossLevelRecord requiredRecord = BossLevels.FindBossLevelRecord(boss.REQUIRE);
            if ((boss.REQUIRE == 0 || (requiredRecord != null && requiredRecord.LevelState == LevelState.COMPLETE))
                && energy >= boss.REQUIRE_ENERGY)
            {
                record = BossLevels.GetOrAdd(boss.ID);
                record.LevelState = LevelState.UNLOCK;
                record.IsNewLevel = true;
            }
        }
    }
}

public class ObjLevelRecord
{
    public int ID;
    public LevelState LevelState = LevelState.UNLOCK;
    /// <summary>Stars of the last pass.</summary>
    public int Stars;
    public int BestStars;
    public int BestScore;
}

public class ObjLevels
{
    public int SelectLevel = 1;
    public List<ObjLevelRecord> Levels = new List<ObjLevelRecord>();

    public ObjLevelRecord FindLevelRecord(int levelID)
    {
        return Levels.Find(x => x.ID == levelID);
    }

    /// <summary>The green energy: the sum of the best stars.</summary>
    public int GetAllGreenEnergy()
    {
        int energy = 0;
        foreach (ObjLevelRecord record in Levels)
        {
            energy += record.BestStars;
        }
        return energy;
    }

    public ObjLevelRecord GetOrAdd(int levelID)
    {
        ObjLevelRecord record = FindLevelRecord(levelID);
        if (record == null)
        {
            record = new ObjLevelRecord { ID = levelID };
            Levels.Add(record);
        }
        return record;
    }
}

public class ObjBossLevelRecord
{
    public int ID;
    public LevelState LevelState = LevelState.UNLOCK;
    public bool IsNewLevel;
    public int BestScore;
}

public class ObjBossLevels
{
    public int SelectBossLevel = 1;
    public List<ObjBossLevelRecord> BossLevels = new List<ObjBossLevelRecord>();

    public ObjBossLevelRecord FindBossLevelRecord(int levelID)
    {
        return BossLevels.Find(x => x.ID == levelID);
    }

    public ObjBossLevelRecord GetOrAdd(int levelID)
    {
        ObjBossLevelRecord record = FindBossLevelRecord(levelID);
        if (record == null)
        {
            record = new ObjBossLevelRecord { ID = levelID };
            BossLevels.Add(record);
        }
        return record;
    }
}

/// <summary>
/// At most MAX hearts; below that one comes back every RECOVER_TIME seconds, counted from
/// FirstSpendTime (0 while full).
/// </summary>
public class ObjHeart
{
    public const int MAX = 10;
    public const int RECOVER_TIME = 300;

    public int Hearts = MAX;
    public int FirstSpendTime;

    public int GetHearts()
    {
        if (FirstSpendTime > 0)
        {
            int recovered = (Singleton<Formula>.Instance.CurrentTimeStamp() - FirstSpendTime) / RECOVER_TIME;
            if (recovered > 0)
            {
                Hearts = Math.Min(MAX, Hearts + recovered);
                FirstSpendTime += recovered * RECOVER_TIME;
            }
            if (Hearts >= MAX)
            {
                FirstSpendTime = 0;
            }
        }
        return Hearts;
    }

    public bool CheckHeartEnough(int count)
    {
        return GetHearts() >= count;
    }

    /// <summary>Adds hearts up to MAX; with notify, raises hearts_change.</summary>
    public void AddHeart(int count, bool notify = true)
    {
        Hearts = Math.Min(MAX, GetHearts() + count);
        if (Hearts >= MAX)
        {
            FirstSpendTime = 0;
        }
        if (notify)
        {
            GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EEventType.hearts_change));
        }
    }

    public void SpendHeart(int count)
    {
        if (GetHearts() >= MAX)
        {
            FirstSpendTime = Singleton<Formula>.Instance.CurrentTimeStamp();
        }
        Hearts = Math.Max(0, Hearts - count);
    }
}

/// <summary>DAILY_COUNT draws a day; the count refills on the first check of a new day.</summary>
public class ObjLuckyDraw
{
    public const int DAILY_COUNT = 3;

    public int LuckyDrawCount;
    /// <summary>The day of the last refill, as yyyyMMdd.</summary>
    public int DrawDay;

    public bool CheckCanDraw()
    {
        DateTime now = DateTime.Now;
        int today = now.Year * 10000 + now.Month * 100 + now.Day;
        if (DrawDay != today)
        {
            DrawDay = today;
            LuckyDrawCount = DAILY_COUNT;
        }
        return LuckyDrawCount > 0;
    }

    /// <summary>Spends one draw.</summary>
    public void UpdateLuckyDraw()
    {
        if (CheckCanDraw())
        {
            LuckyDrawCount--;
        }
    }
}

/// <summary>The garbage the player has cleared at least once.</summary>
public class ObjHandBook
{
    public List<int> Garbages = new List<int>();

    public void AddGarbage(int garbageID)
    {
        if (!Garbages.Contains(garbageID))
        {
            Garbages.Add(garbageID);
        }
    }
}

public class ObjItem
{
    public int ID;
    public int Count;

    public void AddCount(int count)
    {
        Count = Math.Max(0, Count + count);
    }
}
