/*
 * Event ids. GameSystem.EventMgr knows one number per event, so the names that different files raise
 * and hear for one event share a value (101-123, props 181-185, moving bins 191-192; the lucky
 * draw's 44 and 50 are the bare numbers the draw files use) and every other name has a value of its
 * own (201 on).
 */

public enum EEventType
{
    EnterGameUI = 101,
    EnterBossGameUI = 102,
    /// <summary>
    /// These three names share 103, so code cannot tell them apart, and a switch using two of them
    /// as case labels fails to compile.
    /// </summary>
    NewGame = 103, game_new = 103, Level_Restart = 103,
    SelectCell = 104, Select_A_Cell = 104,
    Map_Shown = 105,
    GameReady = 106, Battle_Start = 106,
    StartTiming = 107, Game_Start = 107, battle_start = 107,
    PauseTiming = 108, Game_Paused = 108, battle_pause = 108,
    StopTiming = 109, game_over = 109, Game_Over = 109,
    TimeLose = 110, Time_Up = 110, time_up = 110,
    Game_Lost = 111, game_lose = 111,
    LevelComplete = 112, game_win = 112,
    /// <summary>
    /// Raising any of these three names reaches listeners of all three, since the manager sees only
    /// 113.
    /// </summary>
    The_Trash_Garbage = 113, game_garbage_destory = 113, FinishLastTrashAnimation = 113,
    lighting_trash = 114,
    game_garbage_pairdestory = 115,
    ClearInkType = 116,
    ClearAllInkType = 117,
    hearts_empty = 120,
    hearts_change = 121,
    StartTeacherUI = 122,
    Teacher_Finish = 123,
    /// <summary>
    /// The prop numbers follow this list, not PropType's order: 181 is Refresh's id here, while
    /// PropType.Refresh is 1.
    /// </summary>
    UseRandom = 181, UseAddTime = 182, UseHint = 183, UseBoom = 184, UseColorHint = 185,
    game_garbage_halftime = 191, game_garbage_overtime = 192,
    hearts_full = 201,
    choose_level_once = 202,
    choose_level_over = 203,
    PauseCombo = 204,
    battle_show = 205,
    ResetCombo = 206,
    Normal_Recover = 207,
    Recover_Once = 208,
    Remove_Cells_Done = 209
}

/// <summary>
/// Plain int constants pass where an int id is expected with no cast; the enums below need one.
/// </summary>
public static class NamingRule
{
    public const int Show_LinkGame = 101;
    public const int Evt_GameContinueBoss = 102;
    public const int Evt_GameReplay = 103;
    public const int Evt_BattleStart = 106;
    public const int Evt_StartUpdateTime = 107, Evt_GameContinue = 107, Evt_StartGame = 107;
    public const int Evt_GamePause = 108;
    public const int Evt_GameOver = 109;
    /// <summary>
    /// The time running out and the revive prompt are one event here, both 110.
    /// </summary>
    public const int Evt_OutTime = 110, Evt_ShowRevive = 110;
    public const int Evt_GameLose = 111;
    public const int Evt_GameWin = 112;
    public const int Evt_SetAllTrashState = 114;
    public const int Evt_BounceEnd = 115;
    public const int Evt_OpenHeartBuyUI = 120;
    /// <summary>
    /// 214 and 215 share no number with anything in the 107 or 108 groups, so pausing under those
    /// names never reaches these listeners.
    /// </summary>
    public const int Evt_UI暂停 = 214, Evt_UI继续 = 215;
    public const int Hide_LinkGame = 216;
    public const int Evt_SwitchSecondLayer = 217;
    public const int Evt_RevivePlayer = 218;
}

/// <summary>
/// These names line up with EEventType only by number, so moving between the two enums takes a cast
/// through int.
/// </summary>
public enum GameEventType
{
    NewRoundGame = 103,
    GameStart = 106,
    TimeResume = 107,
    TimeFreeze = 108,
    GameOver = 109,
    TimeUp = 110,
    ClearSelect_Inking = 117,
    ShowNoneHeart = 120,
    FillHeart = 121,
    /// <summary>
    /// By number, 183 is EEventType.UseHint and 185 is UseColorHint, so UseProp_Check and
    /// UseProp_Freeze are those events.
    /// </summary>
    UseProp_Refresh = 181, UseProp_AddTime = 182, UseProp_Check = 183, UseProp_Trash = 184, UseProp_Freeze = 185,
    PlayerQuit = 219,
    BackToRetry = 220
}

public static class GEventType
{
    public const int ON_ENTER_NEWBIE_GUIDE = 122;
    public const int EXIT_NEWBIE_GUIDE = 123;
    public const int NEXT_NEWBIE_GUIDE = 213;
}

public enum EventID_UI
{
    UI_PushMessage = 50,
    UI_ShowBossLevel = 210,
    UI_HideBossLevel = 211,
    UI_ShowItemPopUp = 212
}

public enum EventID_GUIDE
{
    /// <summary>
    /// 122 here is the same event as ON_ENTER_NEWBIE_GUIDE and StartTeacherUI.
    /// </summary>
    GuideMaskShow = 122
}

public enum Eve
{
    /// <summary>
    /// 116 makes this the same event as EEventType.ClearInkType.
    /// </summary>
    SHOW_QUESTION_MASK_END = 116,
    TIPS_IN_GAME_REACH_MIDDLE = 191,
    TIPS_IN_GAME_REACH_END = 192
}

public static class EventTypeConst
{
    public const int opendialog_drawprize = 44;
}
