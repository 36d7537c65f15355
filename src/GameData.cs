/*
 * The game's data: the map format (MapData, CellData), the data tables (one JSON array per table
 * under Assets/Resources/Data, rows keyed by ID in DICT_XXX.Para), the level data a board is built
 * from and the numbers a win carries.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>One map cell. LifeNum: 1 to 3 for a tile, 0 for empty, -1 for a block.</summary>
public class CellData
{
    public int Row;
    public int Col;
    public int LifeNum;
    public CellState CellState;
}

/// <summary>A level map (Resources/Levels/NAME.bytes): Row x Column cells, border ring included.</summary>
public class MapData
{
    public int Row;
    public int Column;
    public List<CellData> Cells = new List<CellData>();

    public CellData FindCellData(int row, int col)
    {
        return Cells.Find(x => x.Row == row && x.Col == col);
    }
}

public class TableRow
{
    public int ID;
}

public class GARBAGE_DATA : TableRow
{
    public int TYPE;
    public int LEVEL;
    public string NAME;
    public string DESCRIPTION;
    public string ATLAS;
    public string ICON;
}

public class GARBAGE_TYPE_DATA : TableRow
{
    public string NAME;
    public string TRASH_ATLAS;
    public string TRASH_ICON;
}

/// <summary>What normal and boss levels share.</summary>
public class LevelRow : TableRow
{
    public string NAME;
    public int REQUIRE;
    public string MAP;
    public InkType INK_TYPE;
    public int TIME;
    public int TARGET_SCORE;
    public float[] STARS;
    public GarbageType[] GARBAGE_TYPES;
    public int GARBAGE_COUNT;
    public int GARBAGE_LEVEL;
    public bool SHOW_BG;
    public int TEACHER;
}

public class LEVELS_DATA : LevelRow
{
    public LinkGameType GAME_TYPE;
    public float TRASH_MOVE_TIME;
}

public class BOSS_LEVEL_DATA : LevelRow
{
    public int REQUIRE_ENERGY;
}

public class ITEMS_DATA : TableRow
{
    public string NAME;
    public string DESCRIPTION;
    public string ATLAS;
    public string ICON;
    /// <summary>How many a new player has.</summary>
    public int START_COUNT;
}

/// <summary>Keyed by PropType.</summary>
public class PROP_DATA : TableRow
{
    public string NAME;
    public int ITEM;
}

public class LUCKY_DRAW_DATA : TableRow
{
    public int ITEM;
    public int COUNT;
    public int WEIGHT;
}

public class TEACHER_DATA : TableRow
{
    /// <summary>A TeacherType value.</summary>
    public int TYPE;
    public string DESCRIPTION;
    /// <summary>The next step's ID; 0 ends the guide.</summary>
    public int NEXT;
    /// <summary>Indices into the scene's TeacherObjectData.</summary>
    public int[] TEACH_OBJECT = new int[0];
    public string ATLAS;
    public string PIC;
}

public static class DICT_GARBAGE { public static Dictionary<int, GARBAGE_DATA> Para = new Dictionary<int, GARBAGE_DATA>(); }
public static class DICT_GARBAGE_TYPE { public static Dictionary<int, GARBAGE_TYPE_DATA> Para = new Dictionary<int, GARBAGE_TYPE_DATA>(); }
public static class DICT_LEVELS { public static Dictionary<int, LEVELS_DATA> Para = new Dictionary<int, LEVELS_DATA>(); }
public static class DICT_BOSS_LEVEL { public static Dictionary<int, BOSS_LEVEL_DATA> Para = new Dictionary<int, BOSS_LEVEL_DATA>(); }
public static class DICT_ITEMS { public static Dictionary<int, ITEMS_DATA> Para = new Dictionary<int, ITEMS_DATA>(); }
public static class DICT_PROP { public static Dictionary<int, PROP_DATA> Para = new Dictionary<int, PROP_DATA>(); }
public static class DICT_LUCKY_DRAW { public static Dictionary<int, LUCKY_DRAW_DATA> Para = new Dictionary<int, LUCKY_DRAW_DATA>(); }
public static class DICT_TEACHER { public static Dictionary<int, TEACHER_DATA> Para = new Dictionary<int, TEACHER_DATA>(); }

/// <summary>Loads every table from Application.dataPath/Resources/Data/NAME.json.</summary>
public static class GameTables
{
    static readonly JsonSerializerOptions s_options = new JsonSerializerOptions
    {
        IncludeFields = true,
        Converters = { new JsonStringEnumConverter() }
    };

    public static void LoadAll()
    {
        DICT_GARBAGE.Para = Load<GARBAGE_DATA>("GARBAGE");
        DICT_GARBAGE_TYPE.Para = Load<GARBAGE_TYPE_DATA>("GARBAGE_TYPE");
        DICT_LEVELS.Para = Load<LEVELS_DATA>("LEVELS");
        DICT_BOSS_LEVEL.Para = Load<BOSS_LEVEL_DATA>("BOSS_LEVEL");
        DICT_ITEMS.Para = Load<ITEMS_DATA>("ITEMS");
        DICT_PROP.Para = Load<PROP_DATA>("PROP");
        DICT_LUCKY_DRAW.Para = Load<LUCKY_DRAW_DATA>("LUCKY_DRAW");
        DICT_TEACHER.Para = Load<TEACHER_DATA>("TEACHER");
    }

    static Dictionary<int, T> Load<T>(string table) where T : TableRow
    {
        string path = Path.Combine(Application.dataPath, "Resources", "Data", table + ".json");
        Dictionary<int, T> dict = new Dictionary<int, T>();
        foreach (T row in JsonSerializer.Deserialize<List<T>>(File.ReadAllText(path), s_options))
        {
            dict.Add(row.ID, row);
        }
        return dict;
    }
}

/// <summary>What a board is built from: a normal level's row or a boss level's (GameType Boss).</summary>
public class LinkGameLevelData
{
    public int LevelID;
    public LinkGameType GameType;
    public InkType InkType;
    public string MapName;
    public int Time;
    public int TargetScore;
    public float[] Stars;
    public GarbageType[] GarbageTypes;
    public int GarbageCount;
    public int GarbageLevel;
    public bool IsShowCellBackground;
    public int TeacherID;

    public LinkGameLevelData(LEVELS_DATA data) : this(data, data.GAME_TYPE) { }

    public LinkGameLevelData(BOSS_LEVEL_DATA data) : this(data, LinkGameType.Boss) { }

    LinkGameLevelData(LevelRow data, LinkGameType gameType)
    {
        LevelID = data.ID;
        GameType = gameType;
        InkType = data.INK_TYPE;
        MapName = data.MAP;
        Time = data.TIME;
        TargetScore = data.TARGET_SCORE;
        Stars = data.STARS;
        GarbageTypes = data.GARBAGE_TYPES;
        GarbageCount = data.GARBAGE_COUNT;
        GarbageLevel = data.GARBAGE_LEVEL;
        IsShowCellBackground = data.SHOW_BG;
        TeacherID = data.TEACHER;
    }
}

/// <summary>A win's numbers, filled by LinkGameController and carried by the win event.</summary>
public struct WinData
{
    /// <summary>The best score before this win.</summary>
    public int m_historyScore;
    public float m_remainTime;
    /// <summary>The time bonus.</summary>
    public int m_addScore;
    /// <summary>The score before the time bonus.</summary>
    public int m_passScore;
    public int m_totalScore;
}
