/*
 * Drives one round of the link-matching game. It listens for game events, builds the game model
 * for the selected level and forwards the model's callbacks to the grid, bins, score, combo and
 * timer UI. Entering a normal or boss battle records the level type and raises NewGame; its
 * handler loads the level data and calls CreateNewGame, which picks a LinkGameBase subclass by
 * game type and wires its callbacks. Player input arrives as SelectCell events and reaches the
 * model through ClickCell, and the model's callbacks update the UICell views found by row and
 * column. On a win the timer stops, a time bonus is added and progress is saved, but LevelComplete
 * is raised from Update only after the last garbage animation has reported that it finished.
 */
using UnityEngine;
using DaldanexUtils;
using System.Collections.Generic;

public class LinkGameController : MonoBehaviour
{
    private LinkGameBase m_linkGame;

    [SerializeField]
    private UITrashManager m_uiTrashManager;
    [SerializeField]
    private UIBattle m_uiBattle;
    [SerializeField]
    private TimeController m_timeCtrl;
    [SerializeField]
    private ComboTimeController m_comboTimeCtrl;
    [SerializeField]
    private PathLinePainter m_drawLine;
    [SerializeField]
    private UIMapGrid m_mapGrid;

    [SerializeField]
    private AudioClip m_cellmisMatchAudio;
    [SerializeField]
    private AudioClip m_cellMatchAudio;
    [SerializeField]
    private AudioClip m_cellLBAudio;
    [SerializeField]
    private AudioClip m_cellLBlastAudio;
    [SerializeField]
    private AudioClip m_cellHintAudio;
    [SerializeField]
    private AudioClip m_cellRandomAudio;
    [SerializeField]
    private AudioClip m_addTimeAudio;
    [SerializeField]
    private AudioClip m_colorHintAudio;

    [SerializeField]
    public UITrashMoveManager m_trashMoveManeger;

    [SerializeField]
    private Teacher m_teacherPrefab;
    [SerializeField]
    private Transform m_teacherParent;

    /// <summary>
    /// Filled in by AddTimeBounce on a win and sent with LevelComplete from Update.
    /// </summary>
    private WinData m_winData;
    private LinkGameLevelData m_levelData;
    private LevelType m_levelType;
    /// <summary>
    /// Newbie-guide ID for the current level, where 0 means no guide is pending; it is reset to 0
    /// once the guide is skipped or finished.
    /// </summary>
    private int m_needShowTeacherID;
    /// <summary>
    /// Together with m_lastGarbageDestroyed this gates LevelComplete. GameWin sets this flag, and
    /// the other is set by the final trash animation or directly in GarbageMoveToTrash when no
    /// animation will run.
    /// </summary>
    private bool m_isWaitingLastGarbageDestroy;
    private bool m_lastGarbageDestroyed;

    private void Awake()
    {
        AddEventsListener();
    }

    void Start()
    {
        SetCallBacks();
    }

    void Update()
    {
        // Either flag may become true first, and the event fires on the first frame in which both
        // are set. Clearing both flags before raising it makes LevelComplete fire once per win,
        // even though Update runs every frame.
        if (m_isWaitingLastGarbageDestroy && m_lastGarbageDestroyed)
        {
            m_lastGarbageDestroyed = false;
            m_isWaitingLastGarbageDestroy = false;
            GameSystem.EventMgr.TriggerEvent(
                new GameEvent((int)EEventType.LevelComplete, m_winData, m_levelData));
        }
    }

    private void OnDestroy()
    {
        DetachEventListener();
    }

    private void SetCallBacks()
    {
        // The bin UI reports which garbage type the player picked to remove, and
        // OnSelectNeedRemoveGarbageType stores it on the model.
        m_uiTrashManager.m_onLightingNeedRemoveGarbageType = OnSelectNeedRemoveGarbageType;
    }

    #region 绑定事件
    private void AddEventsListener()
    {
        GameSystem.EventMgr.AddListener((int)EEventType.EnterBossGameUI, OnEventEnterBossBattle);
        GameSystem.EventMgr.AddListener((int)EEventType.EnterGameUI, OnEventEnterBattle);

        GameSystem.EventMgr.AddListener((int)EEventType.NewGame, OnEventCreateNewGame);
        GameSystem.EventMgr.AddListener((int)EEventType.SelectCell, OnEventSelectCell);
        GameSystem.EventMgr.AddListener((int)EEventType.TimeLose, OnEventLose);
        GameSystem.EventMgr.AddListener((int)EEventType.UseRandom, OnEventUseRandom);
        GameSystem.EventMgr.AddListener((int)EEventType.UseAddTime, OnEventUseAddTime);
        GameSystem.EventMgr.AddListener((int)EEventType.UseHint, OnEventUseHint);
        GameSystem.EventMgr.AddListener((int)EEventType.UseBoom, OnEventUseBoom);
        GameSystem.EventMgr.AddListener((int)EEventType.UseColorHint, OnEventUseColorHint);
        GameSystem.EventMgr.AddListener((int)EEventType.ClearAllInkType, OnEventClearInkType);
        GameSystem.EventMgr.AddListener((int)EEventType.ClearInkType, OnEventClearInkType);
        GameSystem.EventMgr.AddListener((int)EEventType.GameReady, OnReadyAnimationDone);
        GameSystem.EventMgr.AddListener((int)EEventType.Teacher_Finish, OnEventTeacherFinished);
        GameSystem.EventMgr.AddListener((int)EEventType.FinishLastTrashAnimation, OnEventLastTrashAnimationFinished);
        // A combo reset request and the combo timer running out (PauseCombo from
        // ComboTimeController) both end the model's current combo.
        GameSystem.EventMgr.AddListener((int)EEventType.ResetCombo, OnEventResetCombo);
        GameSystem.EventMgr.AddListener((int)EEventType.PauseCombo, OnEventResetCombo);
    }

    /// <summary>
    /// Must list the same event and handler pairs as AddEventsListener, so that no handler stays
    /// registered after this object is destroyed.
    /// </summary>
    private void DetachEventListener()
    {
        GameSystem.EventMgr.DetachListener((int)EEventType.EnterBossGameUI, OnEventEnterBossBattle);
        GameSystem.EventMgr.DetachListener((int)EEventType.EnterGameUI, OnEventEnterBattle);

        GameSystem.EventMgr.DetachListener((int)EEventType.NewGame, OnEventCreateNewGame);
        GameSystem.EventMgr.DetachListener((int)EEventType.SelectCell, OnEventSelectCell);
        GameSystem.EventMgr.DetachListener((int)EEventType.TimeLose, OnEventLose);
        GameSystem.EventMgr.DetachListener((int)EEventType.UseRandom, OnEventUseRandom);
        GameSystem.EventMgr.DetachListener((int)EEventType.UseAddTime, OnEventUseAddTime);
        GameSystem.EventMgr.DetachListener((int)EEventType.UseHint, OnEventUseHint);
        GameSystem.EventMgr.DetachListener((int)EEventType.UseBoom, OnEventUseBoom);
        GameSystem.EventMgr.DetachListener((int)EEventType.UseColorHint, OnEventUseColorHint);
        GameSystem.EventMgr.DetachListener((int)EEventType.ClearAllInkType, OnEventClearInkType);
        GameSystem.EventMgr.DetachListener((int)EEventType.ClearInkType, OnEventClearInkType);
        GameSystem.EventMgr.DetachListener((int)EEventType.GameReady, OnReadyAnimationDone);
        GameSystem.EventMgr.DetachListener((int)EEventType.Teacher_Finish, OnEventTeacherFinished);
        GameSystem.EventMgr.DetachListener((int)EEventType.FinishLastTrashAnimation, OnEventLastTrashAnimationFinished);
        GameSystem.EventMgr.DetachListener((int)EEventType.ResetCombo, OnEventResetCombo);
        GameSystem.EventMgr.DetachListener((int)EEventType.PauseCombo, OnEventResetCombo);
    }

    #endregion

    bool OnEventResetCombo(IEvent evt)
    {
        m_linkGame.ResetCombo();
        return false;
    }

    bool OnEventLastTrashAnimationFinished(IEvent evt)
    {
        // Marks that the final bin animation has finished; Update pairs this with the win flag.
        m_lastGarbageDestroyed = true;
        return false;
    }

    bool OnEventLose(IEvent evt)
    {
        string levelId = "";
        // Failure is reported under a level ID string built the same way as in GameWin and
        // CreateNewGame. Boss levels get a prefix, so boss level 3 gives boss_3, while normal
        // level 12 gives 12.
        if (m_levelData.GameType == LinkGameType.Boss)
        {
            levelId = string.Format("boss_{0}", Singleton<GamePlayer>.Instance.Obj.BossLevels.SelectBossLevel);
        }
        else
        {
            levelId = Singleton<GamePlayer>.Instance.Obj.Levels.SelectLevel.ToString();
        }
        UnitySingleton<GameDataManager>.Instance.MissionFailed(levelId, "超时失败");
        return false;
    }

    bool OnEventEnterBossBattle(IEvent evt)
    {
        // Only the level type is recorded here; the level itself is read from the player's
        // selection when the NewGame handler runs.
        m_levelType = LevelType.Boss;
        GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EEventType.NewGame));
        return false;
    }

    bool OnEventEnterBattle(IEvent evt)
    {
        m_levelType = LevelType.Normal;
        GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EEventType.NewGame));
        return false;
    }

    bool OnEventTeacherFinished(IEvent evt)
    {
        // This is the deferred second half of OnReadyAnimationDone when a guide was shown: the ID
        // is cleared and the countdown starts only now.
        m_needShowTeacherID = 0;
        GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EEventType.StartTiming));
        return false;
    }

    /// <summary>
    /// 全部UI的入场动画播完，在弹出新手引导，若无引导则开始倒计时
    /// </summary>
    bool OnReadyAnimationDone(IEvent evt)
    {
        // While a guide is shown, the timer stays stopped until Teacher_Finish arrives. The guide
        // is skipped and the ID cleared when the player no longer needs it or when the teacher
        // prefab or parent is unassigned.
        if (m_needShowTeacherID != 0)
        {
            if (Singleton<GamePlayer>.Instance.Obj.IsNeedShowNewbieGuide(m_needShowTeacherID) &&
                m_teacherPrefab != null && m_teacherParent != null)
            {
                GameObject teacherObj = Instantiate<Teacher>(m_teacherPrefab).gameObject;
                // Passing false keeps the prefab's local layout under the new parent instead of
                // preserving its world position.
                teacherObj.transform.SetParent(m_teacherParent, false);
                GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EEventType.StartTeacherUI, m_needShowTeacherID));
                return false;
            }
            else
            {
                m_needShowTeacherID = 0;
            }
        }
        GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EEventType.StartTiming));
        return false;
    }

    bool OnEventClearInkType(IEvent evt)
    {
        // Both ink-clear events reset the type to remove to None.
        OnSelectNeedRemoveGarbageType(GarbageType.None);
        return false;
    }

    bool OnEventSelectCell(IEvent evt)
    {
        ClickCell((Cell)evt.GetParam1());
        return false;
    }

    bool OnEventUseAddTime(IEvent evt)
    {
        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_addTimeAudio.name);
        m_timeCtrl.UseAddTime();
        return false;
    }

    bool OnEventUseHint(IEvent evt)
    {

        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_cellHintAudio.name);
        // A null result means nothing is highlighted; otherwise each returned cell's view is found
        // by row and column and shows its hint.
        Cell[] hintCells = m_linkGame.GetCellsCanMatch();
        if (hintCells != null)
        {
            foreach (Cell cell in hintCells)
            {
                UICell uiCell = m_mapGrid.FindCellInAllCells(cell.m_cellData.Row, cell.m_cellData.Col);
                uiCell.ShowHints();
            }
        }
        return false;
    }

    bool OnEventUseBoom(IEvent evt)
    {
        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_cellLBlastAudio.name);
        Cell[] canMatch = m_linkGame.GetCellsCanMatch();
        if (canMatch != null)
        {
            // Only the first two returned cells are used. The pair is matched with OnCellsBlast as
            // its callback instead of OnCellsMatched, so it plays the explosion effect rather than
            // the removal effect, and only the blast sound above is heard.
            m_linkGame.MatchCell(canMatch[0], canMatch[1], OnCellsBlast);
        }
        return false;
    }

    bool OnEventUseRandom(IEvent evt)
    {
        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_cellRandomAudio.name);
        m_linkGame.Resort();
        m_trashMoveManeger.HideAllMask();
        return false;
    }

    bool OnEventUseColorHint(IEvent evt)
    {
        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_colorHintAudio.name);
        // Goes through the cells still present on the map only and shows each one's background
        // colour.
        for (int i = 0; i < m_linkGame.m_map.ExistCells.Count; i++)
        {
            Cell cell = m_linkGame.m_map.ExistCells[i];
            UICell uiCell = m_mapGrid.FindCellInAllCells(cell.Row, cell.Col);
            uiCell.ShowBgColor();
        }
        return false;
    }

    bool OnEventCreateNewGame(IEvent evt)
    {
        int levelID = 0;
        if (m_levelType == LevelType.Normal)
        {
            levelID = Singleton<GamePlayer>.Instance.Obj.Levels.SelectLevel;
            LEVELS_DATA levelData = null;
            // If the lookup fails, m_levelData keeps the previous game's data, or stays null,
            // which CreateNewGame logs as an error before returning.
            if (DICT_LEVELS.Para.TryGetValue(levelID, out levelData))
            {
                m_levelData = new LinkGameLevelData(levelData);
            }
        }
        else
        {
            levelID = Singleton<GamePlayer>.Instance.Obj.BossLevels.SelectBossLevel;
            BOSS_LEVEL_DATA bossData = null;
            if (DICT_BOSS_LEVEL.Para.TryGetValue(levelID, out bossData))
            {
                m_levelData = new LinkGameLevelData(bossData);
            }
        }
        // Clears any pending win from an earlier round so that Update cannot raise LevelComplete
        // for it.
        m_isWaitingLastGarbageDestroy = false;
        CreateNewGame();
        return false;
    }

    void GameWin()
    {
        int levelID = 0;
        // Read after OnGameWin has already called AddTimeBounce. Boss passes record only the
        // score, while normal passes also record stars.
        int score = m_linkGame.Score;
        int stars = m_linkGame.Stars;
        if (m_levelData.GameType == LinkGameType.Boss)
        {
            levelID = Singleton<GamePlayer>.Instance.Obj.BossLevels.SelectBossLevel;
            Singleton<GamePlayer>.Instance.BossLevelPassed(levelID, score);

            string missionID = "boss_" + levelID.ToString();
            UnitySingleton<GameDataManager>.Instance.MissionCompleted(missionID);
        }
        else
        {
            levelID = Singleton<GamePlayer>.Instance.Obj.Levels.SelectLevel;
            Singleton<GamePlayer>.Instance.LevelPassed(levelID, score, stars);

            UnitySingleton<GameDataManager>.Instance.MissionCompleted(levelID.ToString());
        }
        // Progress is saved before the waiting flag is set, so the pass is stored even though
        // LevelComplete is raised only later.
        Singleton<GameSaver>.Instance.Save();
        m_isWaitingLastGarbageDestroy = true;
    }

    void OnResort(List<Cell> resortCells)
    {
        foreach (Cell c in resortCells)
        {
            UICell uiCell = m_mapGrid.FindCellInAllCells(c.Row, c.Col);
            uiCell.Resort();
        }
    }

    void OnUpdateScore(int score, int addScore, int stars)
    {
        m_uiBattle.UpdateScore(score, addScore, stars, m_levelData.GameType);
    }

    void OnUpdateCombo(int combo, GarbageType garbageType)
    {
        m_comboTimeCtrl.UpdateCombo(combo, garbageType);
    }

    void OnSelectNeedRemoveGarbageType(GarbageType garbageType)
    {
        m_linkGame.m_needRemoveType = garbageType;
    }

    void OnCellsMatched(Cell cellA, Cell cellB)
    {
        UICell firstCell = m_mapGrid.FindCellInAllCells(cellA.m_cellData.Row, cellA.m_cellData.Col);
        UICell secondCell = m_mapGrid.FindCellInAllCells(cellB.m_cellData.Row, cellB.m_cellData.Col);
        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_cellMatchAudio.name);
        RemoveCell(firstCell, secondCell);
        // Tells the bin UI which garbage type was just matched, taken from the first cell of the
        // pair.
        m_uiTrashManager.CheckTypeMatched((GarbageType)cellA.GarbageData.TYPE);
    }

    void OnCellsBlast(Cell cellA, Cell cellB)
    {
        UICell firstCell = m_mapGrid.FindCellInAllCells(cellA.m_cellData.Row, cellA.m_cellData.Col);
        UICell secondCell = m_mapGrid.FindCellInAllCells(cellB.m_cellData.Row, cellB.m_cellData.Col);
        BlastCell(firstCell, secondCell);
        m_uiTrashManager.CheckTypeMatched((GarbageType)cellA.GarbageData.TYPE);
    }

    void OnCellsRebirth(Cell cellA, Cell cellB)
    {
        m_mapGrid.FindCellInAllCells(cellA.m_cellData.Row, cellA.m_cellData.Col).Rebirth();
        m_mapGrid.FindCellInAllCells(cellB.m_cellData.Row, cellB.m_cellData.Col).Rebirth();
        // After both cells reappear, the remaining-type counts are recomputed from the map so that
        // the bin UI matches the board.
        Dictionary<GarbageType, int> remainGarbageTypes = m_linkGame.m_map.GetRemainGarbageType();
        m_uiTrashManager.UpdateRemainGarbageTypes(remainGarbageTypes);
    }

    void OnCellsMove(Cell fromCell, Cell toCell)
    {
        UICell fromUICell = m_mapGrid.FindCellInAllCells(fromCell.m_cellData.Row, fromCell.m_cellData.Col);
        UICell toUICell = m_mapGrid.FindCellInAllCells(toCell.m_cellData.Row, toCell.m_cellData.Col);
        // Both views are hidden and the source view animates to the destination slot, while the
        // model marks the source invisible and the destination visible.
        fromUICell.Hide();
        toUICell.Hide();
        fromUICell.MoveToOtherCellPos(toUICell);
        fromCell.SetInvisible();
        toCell.SetVisible();
    }

    void OnCellsSplit(Cell fromCell, Cell toCell)
    {
        UICell fromUICell = m_mapGrid.FindCellInAllCells(fromCell.m_cellData.Row, fromCell.m_cellData.Col);
        UICell toUICell = m_mapGrid.FindCellInAllCells(toCell.m_cellData.Row, toCell.m_cellData.Col);
        // Only the destination view is hidden before the source view animates a split onto it.
        toUICell.Hide();
        fromUICell.SplitToOtherCells(toUICell);
    }

    void OnCellsMisMatch(Cell newSelectedCell, Cell lastSelectCell)
    {
        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_cellmisMatchAudio.name);
        // Either cell may be null, and each non-null view shows the error effect. Time is deducted
        // only when both cells exist.
        if (lastSelectCell != null)
        {
            UICell lastUICell = m_mapGrid.FindCellInAllCells(lastSelectCell.m_cellData.Row, lastSelectCell.m_cellData.Col);
            lastUICell.OnError();
        }
        if (newSelectedCell != null)
        {
            UICell newUICell = m_mapGrid.FindCellInAllCells(newSelectedCell.m_cellData.Row, newSelectedCell.m_cellData.Col);
            newUICell.OnError();
        }
        if (lastSelectCell != null && newSelectedCell != null)
        {
            m_timeCtrl.LoseTime();
        }
    }

    void OnGameWin()
    {
        // Order matters here. Timing stops first so RemainTime is fixed, the bonus is computed
        // from it, and then the result is recorded and saved.
        GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EEventType.StopTiming));
        AddTimeBounce();
        GameWin();
    }

    void AddTimeBounce()
    {
        int levelID = Singleton<GamePlayer>.Instance.Obj.Levels.SelectLevel;
        var levelRecord = Singleton<GamePlayer>.Instance.Obj.Levels.FindLevelRecord(levelID);
        // The history score is the stored best for the level, or the current score when no record
        // exists yet.
        if (m_levelData.GameType == LinkGameType.Boss)
        {
            int bossLevelID = Singleton<GamePlayer>.Instance.Obj.BossLevels.SelectBossLevel;
            var bossRecord = Singleton<GamePlayer>.Instance.Obj.BossLevels.FindBossLevelRecord(bossLevelID);
            m_winData.m_historyScore = bossRecord != null ? bossRecord.BestScore : m_linkGame.Score;
        }
        else if (levelRecord != null)
        {
            m_winData.m_historyScore = levelRecord.BestScore;
        }
        else
        {
            m_winData.m_historyScore = m_linkGame.Score;
        }
        // Truncates the remaining time to two decimals: for example, 12.3456 s becomes 1234 and
        // then 12.34.
        m_winData.m_remainTime = (int)(m_timeCtrl.RemainTime * 100) / 100.0f;
        // The bonus comes from the Formula singleton, using that time and TIME_BOUNCE_SCORE.
        // m_passScore is taken before the bonus is added to the model.
        m_winData.m_addScore = Singleton<Formula>.Instance.TimeScore(m_winData.m_remainTime, LinkGameConst.TIME_BOUNCE_SCORE);
        m_winData.m_passScore = m_linkGame.Score;
        m_linkGame.AddTimeBounce(m_winData.m_addScore);
    }

    void SetTrashMove()
    {
        // Moving-bin mode hides the ink bins and shows the moving bins. ExitTrashMove reverses
        // this and shows the ink bins only for GarbageType ink, loading the level's bin types.
        m_uiTrashManager.SetShowInk(false);
        m_trashMoveManeger.ShowMoveTrash(true);
    }

    void ExitTrashMove()
    {
        m_trashMoveManeger.ShowMoveTrash(false);
        m_uiTrashManager.SetShowInk(m_levelData.InkType == InkType.GarbageType);
        if (m_levelData.InkType == InkType.GarbageType)
        {
            m_uiTrashManager.SetLevelTrashTypes(m_levelData.GarbageTypes);
        }
    }

    bool CheckCanCombo(GarbageType garbageType)
    {
        // Assigned to the model as m_checkCombo only in moving-bin levels; a combo is allowed when
        // a moving bin of that garbage type exists.
        return m_trashMoveManeger.CheckTrashTypeIsExist(garbageType);
    }

    void CreateNewGame()
    {
        int levelID = 0;

        MapData mapData = null;

        // A null m_levelData falls through to the normal-level branch for the mission start and
        // then reaches the error return below.
        if (m_levelData != null && m_levelData.GameType == LinkGameType.Boss)
        {
            levelID = Singleton<GamePlayer>.Instance.Obj.BossLevels.SelectBossLevel;

            string missionID = "boss_" + levelID.ToString();
            UnitySingleton<GameDataManager>.Instance.MissionBegin(missionID);
        }
        else
        {
            levelID = Singleton<GamePlayer>.Instance.Obj.Levels.SelectLevel;
            UnitySingleton<GameDataManager>.Instance.MissionBegin(levelID.ToString());
        }

        if (m_levelData != null)
        {
            m_uiBattle.ShowCurLevel(levelID, m_levelData.GameType);
            m_uiBattle.SetScoreLine(m_levelData.TargetScore, m_levelData.Stars, m_levelData.GameType);

            try
            {
                // If loading fails, the error is logged and mapData stays null. The level time is
                // still set and ShowAllCells still runs, but no new model is built, so m_linkGame
                // keeps the previous round's model.
                mapData = DataLoaderCommon.Load<MapData>("Levels/", m_levelData.MapName);
            }
            catch (System.Exception ex)
            {
                Debugger.LogError("[devA] 地图加载错误 Message:{0}  StackTrace: {1}", ex.Message, ex.StackTrace);
            }
        }
        else
        {
            Debugger.LogError("[devB] 游戏数据加载错误 ");
            return;
        }



        m_timeCtrl.SetLevelTime(m_levelData.Time);

        if (mapData != null)
        {
            // Each game type gets its own model class. All of them share the match callback, and
            // some also need rebirth, move or split callbacks, set through a cast to the concrete
            // type. A type not listed leaves m_linkGame unchanged.
            switch (m_levelData.GameType)
            {
                case LinkGameType.Classic:
                    m_linkGame = new LinkGameClassic(m_levelData, mapData);
                    m_linkGame.m_onCellMatched = OnCellsMatched;
                    break;
                case LinkGameType.Clearance:
                    m_linkGame = new LinkGameRebirth(m_levelData, mapData);
                    m_linkGame.m_onCellMatched = OnCellsMatched;
                    ((LinkGameRebirth)m_linkGame).m_onRebirth = OnCellsRebirth;
                    break;
                case LinkGameType.Horizon:
                case LinkGameType.Vertical:
                case LinkGameType.Interdict:
                case LinkGameType.Raiders:
                    m_linkGame = new LinkGameMove(m_levelData, mapData, m_levelData.GameType);
                    m_linkGame.m_onCellMatched = OnCellsMatched;
                    ((LinkGameMove)m_linkGame).m_onMove = OnCellsMove;
                    break;
                case LinkGameType.Repeat:
                    m_linkGame = new LinkGameRepeat(m_levelData, mapData);
                    m_linkGame.m_onCellMatched = OnCellsMatched;
                    ((LinkGameRepeat)m_linkGame).m_onRebirth = OnCellsRebirth;
                    ((LinkGameRepeat)m_linkGame).m_onSplit = OnCellsSplit;
                    break;
                case LinkGameType.Boss:
                    m_linkGame = new LinkGameBoss(m_levelData, mapData);
                    m_linkGame.m_onCellMatched = OnCellsMatched;
                    break;
            }
            // The grid is built from the model's cells, so this has to come after the switch.
            m_mapGrid.CreateMap(mapData.Column, m_linkGame.AllCells);
            m_linkGame.m_onDrawLine = DrawLine;
            m_linkGame.m_onGameWin = OnGameWin;
            m_linkGame.m_onUpdateScore = OnUpdateScore;
            m_linkGame.m_onUpdateCombo = OnUpdateCombo;
            m_linkGame.m_onCellMismatched = OnCellsMisMatch;
            m_linkGame.m_onResort = OnResort;

            Dictionary<GarbageType, int> remainGarbageTypes = m_linkGame.m_map.GetRemainGarbageType();
            m_uiTrashManager.UpdateRemainGarbageTypes(remainGarbageTypes);
            m_trashMoveManeger.SetMap(m_linkGame.m_map);
            if (m_levelData.InkType == InkType.MoveTrash)
            {
                // Boss levels keep a move time of 0. Normal levels read TRASH_MOVE_TIME from the
                // level table, and the time is also 0 when their ID is missing.
                float trashMoveTime = 0;
                if (m_levelData.GameType != LinkGameType.Boss)
                {
                    LEVELS_DATA data;
                    if (DICT_LEVELS.Para.TryGetValue(m_levelData.LevelID, out data))
                    {
                        trashMoveTime = data.TRASH_MOVE_TIME;
                    }
                }
                SetTrashMove();
                m_trashMoveManeger.SetMoveTime(trashMoveTime);
                m_linkGame.m_checkCombo = CheckCanCombo;
            }
            else
            {
                ExitTrashMove();
            }

            // Combo timing uses bin types in every level except moving-bin levels, which get the
            // untyped combo UI and time window.
            m_comboTimeCtrl.SetComboType(m_levelData.InkType != InkType.MoveTrash);

            // Read by OnReadyAnimationDone when the entry animations finish.
            m_needShowTeacherID = m_levelData.TeacherID;
        }
        m_mapGrid.ShowAllCells();
    }

    private void DrawLine(List<Cell> cells)
    {
        // Converts the model's path into views, keeping the order, so the painter draws segments
        // between consecutive cells.
        List<UICell> uiCells = new List<UICell>();
        foreach (Cell cell in cells)
        {
            uiCells.Add(m_mapGrid.FindCellInAllCells(cell.m_cellData.Row, cell.m_cellData.Col));
        }
        m_drawLine.DrawLinePath(uiCells);
    }

    void BlastCell(UICell firstCell, UICell secondCell)
    {
        firstCell.OnExplosion();
        secondCell.OnExplosion();
        GarbageMoveToTrash(firstCell, secondCell);
    }

    /// <summary>
    /// 让垃圾分类垃圾桶动画
    /// </summary>
    void GarbageMoveToTrash(UICell firstCell, UICell secondCell)
    {
        // This is cleared before each animation starts; it is set straight away when a moving bin
        // refuses the pair or the level's ink type sends the garbage to no bin, because no
        // animation will then report that it finished.
        m_lastGarbageDestroyed = false;
        if (m_levelData.InkType == InkType.GarbageType)
        {
            GarbageType type = (GarbageType)firstCell.CELL.GarbageData.TYPE;
            // Both cells go to the bin chosen for the first cell's garbage type.
            RectTransform trash = m_uiTrashManager.JudgeWhichTrash(type);

            firstCell.MoveToGarbagebin(trash, m_mapGrid.m_cellGrid.transform.parent);
            secondCell.MoveToGarbagebin(trash, m_mapGrid.m_cellGrid.transform.parent);
        }
        else if (m_levelData.InkType == InkType.MoveTrash)
        {
            if (!m_trashMoveManeger.GarbageMoveToMoveTrash(firstCell, secondCell))
            {
                m_lastGarbageDestroyed = true;
            }
        }
        else
        {
            m_lastGarbageDestroyed = true;
        }
    }

    void RemoveCell(UICell firstCell, UICell secondCell)
    {
        firstCell.OnRemoved();
        secondCell.OnRemoved();
        GarbageMoveToTrash(firstCell, secondCell);
    }

    public void ClickCell(Cell cell)
    {
        // All match logic lives in the model; its results reach this class through the callbacks
        // wired in CreateNewGame.
        m_linkGame.SelectCell(cell);
    }
}
