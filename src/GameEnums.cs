/// <summary>
/// Garbage categories; the values are GARBAGE_DATA.TYPE and the keys of the garbage-type table.
/// </summary>
public enum GarbageType
{
    None = 0,
    ORGANIC = 1,
    HAZARDOUS = 2,
    RECOVERABLE = 3,
    RESIDUAL = 4
}

/// <summary>State of a map cell; the map files store the numbers.</summary>
public enum CellState
{
    INVISIBLE = 0,
    VISIBLE = 1,
    BLOCK = 2
}

public enum LevelState
{
    LOCK = 0,
    UNLOCK = 1,
    COMPLETE = 2
}

/// <summary>
/// Board rules of a level. The four move types are also the slide directions LinkGameMove switches on.
/// </summary>
public enum LinkGameType
{
    normal = 0,
    Classic = 1,
    Clearance = 2,
    Horizon = 3,
    Vertical = 4,
    Interdict = 5,
    Raiders = 6,
    Repeat = 7,
    Boss = 8,
    bubble = 9
}

/// <summary>GarbageType: fixed bins with a lit bin; MoveTrash: bins on the conveyor.</summary>
public enum InkType
{
    GarbageType = 1,
    MoveTrash = 2
}

/// <summary>The five props; the values are the prop table's keys.</summary>
public enum PropType
{
    Refresh = 1,
    Freeze = 2,
    AddTime = 3,
    Trash = 4,
    Check = 5
}

public enum EGameStateType
{
    HomeMain = 1,
    Menu = 2,
    HomeBossSelect = 3,
    EnterBossLevel = 4,
    InGameState = 5,
    battle = 6
}
