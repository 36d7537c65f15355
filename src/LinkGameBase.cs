/*
 * Runs the core rules of a tile-linking game. It picks a pool of garbage items for the level,
 * fills the map's existing cells with them in matching pairs, and takes selections two clicks at a
 * time. A pair is removed when the cells match and Line finds a path between them; removal then
 * updates combo, score and stars. The constructor runs in a fixed order: score thresholds first,
 * then the garbage pool, then map creation, filling, and a search that guarantees at least one
 * connectable pair. After each match the answer pair in m_answer is searched for again, and the
 * board is reshuffled whenever none exists. Subclasses change the match rule and how item data is
 * dealt out, and callers observe everything through the public delegate fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 關卡遊戲類別一（基礎 計算邏輯）
/// </summary>
public class LinkGameBase
{
    //訂閱事件
    /// <summary>當有畫線時時要執行的事件</summary>
    public LinkGameConst.DrawLineEvent m_onDrawLine;
    /// <summary>当两个可连通方块消除之后触发的事件（头部，尾部）</summary>
    public LinkGameConst.TwoCellEvent m_onCellMatched;
    /// <summary>当两个方块不匹配时触发的事件（当前点击方块，上一次点击方块）</summary>
    public LinkGameConst.TwoCellEvent m_onCellMismatched;
    /// <summary>连击发生变化时触发的事件（连击数，垃圾类型）</summary>
    public LinkGameConst.ComboEvent m_onUpdateCombo;
    /// <summary>积分发生变化时触发的事件（当前积分，增加积分数，星星数）</summary>
    public LinkGameConst.ScoreEvent m_onUpdateScore;
    /// <summary>胜利</summary>
    public LinkGameConst.VoidDelegate m_onGameWin;
    /// <summary>重排时触发的事件（当前所有格子）</summary>
    public Action<List<Cell>> m_onResort;

    /// <summary>
    /// Source of AllCells and ExistCells for every search, reshuffle and win check.
    /// </summary>
    public Map m_map;
    /// <summary>
    /// Receives all cells in CreateMap; its TwoTurningPoint is the only path test used for matching
    /// and line drawing.
    /// </summary>
    public Line m_line;

    /// <summary>
    /// A match of this type earns the extra bonus in UpdateMatchScore, which then resets it to
    /// None, so each setting pays out once.
    /// </summary>
    public GarbageType m_needRemoveType;
    protected int m_combo = 0;
    protected int m_score = 0;
    protected int m_stars = 0;
    /// <summary>
    /// Star thresholds built by SetScoreLine; UpdateStar reads indexes 0 to 2.
    /// </summary>
    protected int[] m_scoreLine;

    protected LinkGameLevelData m_levelData;
    protected MapData m_mapData;

    /// <summary>上一次点击的格子</summary>
    protected Cell m_lastSelectedCell;
    /// <summary>上一次垃圾类型 （用於判断 是否消除了同样类型垃圾）</summary>
    protected GarbageType m_lastGarbageType;

    /// <summary>
    /// Pool the cells' data is dealt from; LoadGarbageWithLevelGarbageCount replaces the full
    /// filtered list with the chosen subset.
    /// </summary>
    protected List<GARBAGE_DATA> m_garbages;

    public int Combo { get => m_combo; }
    public int Score { get => m_score; }
    public int Stars { get => m_stars; }
    /// <summary>目前地图中的所有格子</summary>
    public List<Cell> AllCells { get => m_map.AllCells; }

    /// <summary>上一次解答</summary>
    protected List<Cell> m_lastAnswer = new List<Cell>();
    /// <summary>当前的解答</summary>
    protected Cell[] m_answer;

    /// <summary>
    /// Caches only a positive result, so JudgeIsHaveBlock stops scanning once a block has been
    /// seen.
    /// </summary>
    private bool m_isHaveBlock = false;

    /// <summary>
    /// LoadAllGarbages keeps only entries whose TYPE equals one of these.
    /// </summary>
    private GarbageType[] m_needTrashTypes;

    /// <summary>判断是否连击（返回 true 时连击数增加，否则重置连击）</summary>
    public CheckCombo m_checkCombo;

    /// <summary> 判斷連擊的委託 </summary>
    /// <param name="selectType">本次消除的垃圾類型</param>
    public delegate bool CheckCombo(GarbageType selectType);

    #region Func Init

    /// <summary>
    /// <br>构造函数</br>
    /// </summary>
    /// <param name="levelData">关卡数据</param>
    /// <param name="mapData">地图矩阵数据</param>
    public LinkGameBase(LinkGameLevelData levelData, MapData mapData)
    {
        m_map = new Map();
        m_line = new Line();

        this.m_levelData = levelData;
        // Thresholds must exist before any scoring can call UpdateStar.
        this.SetScoreLine(m_levelData.TargetScore, m_levelData.Stars);
        m_mapData = mapData;
        m_needTrashTypes = levelData.GarbageTypes;

        // The pool must be loaded before CreateMap, because FillGarbageDatas draws from
        // m_garbages.
        LoadGarbageWithLevelGarbageCount();
        CreateMap(m_mapData);
    }

    /// <summary>
    /// 根据关卡内垃圾种类数量, 随机选择垃圾
    /// </summary>
    private void LoadGarbageWithLevelGarbageCount()
    {
        m_garbages = new List<GARBAGE_DATA>();
        LoadAllGarbages();


        // A count of zero keeps the whole filtered pool without reducing it.
        if (m_levelData.GarbageCount ==0)
        {
            return;
        }

        //先把垃圾按照类型分类
        List<List<GARBAGE_DATA>> garbageGroups = new List<List<GARBAGE_DATA>>();
        // Groups by TYPE: each group's first entry defines its type, and an item joins the first
        // group with an equal type or starts a new one.
        foreach (var garbageData in m_garbages)
        {
            bool add = false;
            foreach (var list in garbageGroups)
            {
                if (list[0].TYPE == garbageData.TYPE)
                {
                    list.Add(garbageData);
                    add = true; break;
                }
            }
            if (!add)
            {
                List<GARBAGE_DATA> newGroup = new List<GARBAGE_DATA>();
                newGroup.Add(garbageData);
                garbageGroups.Add(newGroup);
            }
        }
        List<GARBAGE_DATA> garbage = new List<GARBAGE_DATA>();

        //每个类型随机选一个垃圾
        for (int i = 0; i < garbageGroups.Count; i++)
        {
            // Every type gets one random item first, so all types in the pool appear even when
            // GarbageCount is smaller; with 3 types and GarbageCount 2 the fill loop below starts
            // at 3 and adds nothing, leaving 3 items.
            GARBAGE_DATA randomGarbage = Singleton<Formula>.Instance.RandomItemInList(garbageGroups[i]);
            garbageGroups[i].Remove(randomGarbage);
            garbage.Add(randomGarbage);
        }
        // Drops groups emptied by the first pass, so they are never picked below.
        garbageGroups.RemoveAll(list => list.Count == 0);
        //剩下的随机挑选补足给定的垃圾种类
        for (int i = garbage.Count; i < m_levelData.GarbageCount && garbageGroups.Count > 0; i++)
        {
            // Each extra slot is a random group, then a random item removed from it, so no item is
            // chosen twice; e.g. 2 types of 3 items each with GarbageCount 4 gives 2 from the
            // first pass plus 2 here.
            List<GARBAGE_DATA> garbageGroup = Singleton<Formula>.Instance.RandomItemInList(garbageGroups);
            GARBAGE_DATA randomGarbage = Singleton<Formula>.Instance.RandomItemInList(garbageGroup);
            garbageGroup.Remove(randomGarbage);

            garbage.Add(randomGarbage);
            if (garbageGroup.Count == 0)
            {
                garbageGroups.Remove(garbageGroup);
                if (garbageGroups.Count == 0)
                {
                    break;
                }
            }
        }
        m_garbages = garbage;
    }

    /// <summary>
    /// 读取关卡所需类型、且等级不超过关卡垃圾等级的所有垃圾
    /// </summary>
    private void LoadAllGarbages()
    {
        // The level cap is inclusive, so items at exactly this level qualify.
        int garbageLevel = m_levelData.GarbageLevel;
        m_garbages = new List<GARBAGE_DATA>();
        foreach (var garbageData in DICT_GARBAGE.Para.Values)
        {
            foreach (var trashType in m_needTrashTypes)
            {
                // The break adds an item at most once, even when the type list repeats a type.
                if (garbageData.TYPE == (int)trashType && garbageData.LEVEL <= garbageLevel)
                {
                    m_garbages.Add(garbageData);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Clearing m_lastGarbageType to None means the next match in the boss rules starts a fresh
    /// combo unless its type is also None.
    /// </summary>
    public void ResetCombo() { m_lastGarbageType = GarbageType.None; m_combo = 0; }

    /// <summary> 重新排列格子，在没有可连接的格子时调用 </summary>
    public void Resort()
    {
        //更新上一次解答
        SaveLastAnswer();
        //重新排列棋盘中除障碍外的所有格子数据（垃圾图片和类型）
        ResortExistCellsInBlock();

        //将确定可连接的两个格子找出来并重新计算连接线路（解答）
        CheckNeedResort();
        //发起重排事件
        OnResort();

        //还原已选定的格子
        if (m_lastSelectedCell != null && m_onCellMismatched != null)
        {
            // A null first argument reports only that the previous selection is cancelled after
            // the reshuffle.
            m_onCellMismatched.Invoke(null, m_lastSelectedCell);
        }
        m_lastSelectedCell = null;
    }

    #endregion Func Init

    #region Func 对局中途方法

    /// <summary>底层取得目前的正解</summary> 
    public Cell[] GetCellsCanMatch()
    {
        // Returns the pair stored by the most recent CheckNeedResort; it is not searched for again
        // here.
        return m_answer;
    }

    /// <summary>增加绕开沼泽获得的额外积分</summary>
    public void AddTimeBounce(int timeScore)
    {
        // Formula combines the bonus with the score; stars are recalculated before the event, so
        // listeners get the updated star count.
        m_score = Singleton<Formula>.Instance.WinGameScore(m_score, timeScore);
        UpdateStar();

        //更新积分
        if (m_onUpdateScore != null)
        {
            m_onUpdateScore.Invoke(m_score, timeScore, m_stars);
        }
    }

    /// <summary>底层设定选取的方块</summary> 
    public void SelectCell(Cell cell)
    {
        #region 邏輯

        // The first click only stores the cell; the second click either completes a match or
        // cancels both selections.
        if (m_lastSelectedCell != null)
        {
            if (m_lastSelectedCell == cell)
            {
                // Clicking the selected cell again is ignored and leaves it selected.
                return;
            }
            else
            {
                //獲得兩個方塊是否匹配
                if (JudgeCellIsMatch(cell, m_lastSelectedCell))
                {
                    //(連接判斷) 如果能根據雙方線條找到路徑的方式
                    List<Cell> lineBuffer = CheckLine(cell, m_lastSelectedCell);
                    // A match needs both JudgeCellIsMatch and a path with at most two turns from
                    // Line; null means no path.
                    if (lineBuffer != null)
                    {
                        //顯示路線
                        FindLineToDraw(cell, m_lastSelectedCell);
                        //消除連結的方塊
                        MatchCell(cell, m_lastSelectedCell, m_onCellMatched);
                        // Cleared so the next click starts a new pair.
                        m_lastSelectedCell = null;
                        return;
                    }
                }
            }
        }

        // Reached on a first click, or on a second click that failed the match or path test; e.g.
        // selecting A then a mismatched B fires the mismatch event with (B, A) and leaves nothing
        // selected rather than selecting B.
        if (m_lastSelectedCell != null)
        {
            //取消選擇格子
            if (m_onCellMismatched != null)
            {
                m_onCellMismatched.Invoke(cell, m_lastSelectedCell);
            }
            m_lastSelectedCell = null;
        }
        else
        {
            //選擇格子
            m_lastSelectedCell = cell;
        }

        #endregion 邏輯
    }

    /// <summary> 底層實際消除方塊，計算分數 </summary>
    public void MatchCell(Cell cellA, Cell cellB, LinkGameConst.TwoCellEvent onCellsMatched = null)
    {
        // Subclass hook runs before the matched event and before any score changes.
        PreMatchCell(cellA, cellB);
        if (onCellsMatched != null)//事件（如果有資訊需要）
        {
            onCellsMatched.Invoke(cellA, cellB);
        }

        //底層消除方塊
        UpdateCombo((GarbageType)cellA.GarbageData.TYPE);
        UpdateMatchScore((GarbageType)cellA.GarbageData.TYPE);
        cellA.SetInvisible();
        cellB.SetInvisible();

        // Records cellA's item ID in the player's handbook.
        Singleton<GamePlayer>.Instance.Obj.HandBook.AddGarbage(cellA.GarbageData.ID);
        PostMatchCell(cellA, cellB);

        //底層判斷遊戲勝利
        if (CheckGameWin())
        {//若遊戲勝利
            // After a win there is no answer search and no reshuffle.
            return;
        }

        //底層判斷答案
        SaveLastAnswer();
        //額外判斷重新排列
        if (CheckNeedResort() && m_lastAnswer.Count > 0)
        {
            // CheckNeedResort recomputes m_answer and reshuffles when no pair exists; the resort
            // event fires only if it reshuffled and the new answer has a cell that was not in the
            // previous answer.
            for (int i = 0; i < m_answer.Length; i++)
            {
                if (!m_lastAnswer.Contains(m_answer[i]))
                {
                    OnResort();
                    return;
                }
            }
        }
    }

    #endregion Func 对局中途方法

    #region Func Virtual

    /// <summary> 底層配給
    /// 子類別聲稱一個數量的垃圾DATA給地圖格子（避免重複出現同樣的格子）</summary>
    protected virtual GARBAGE_DATA[] GetGarbageDatasWithCellCount(int cellCount)
    {
        //要给予格子数据的长度
        GARBAGE_DATA[] garbageDatas = new GARBAGE_DATA[cellCount];
        // Counts how often each item has been picked so far, for JudgeGarbageDataInAppear.
        List<AlreadyAppearGarbageData> haveAppear = new List<AlreadyAppearGarbageData>();
        //生产一个类型有两个垃圾数据（确保可以消除）
        int garbageIndex = 0;
        // Steps by two and writes the same item into slots i and i + 1, so every item on the board
        // appears in pairs.
        for (int i = 0; i < cellCount; i += 2)
        {
            bool isAdd =false;
            while(!isAdd)
            {
                garbageIndex = UnityEngine.Random.Range(0, m_garbages.Count);
                // Redraws until accepted; with GARBAGE_MAX_COUNT 2 an item can be picked on its
                // first and second draw but is rejected from its third until the record is
                // cleared.
                isAdd=JudgeGarbageDataInAppear(m_garbages[garbageIndex], haveAppear, LinkGameConst.GARBAGE_MAX_COUNT);
            }
            GARBAGE_DATA garbageData = m_garbages[garbageIndex];
            garbageDatas[i] = garbageData;
            garbageDatas[i + 1] = garbageData;
        }

        //打乱格子的垃圾数据
        RandomGarbageDatas(garbageDatas);
        return garbageDatas;
    }

    /// <summary>
    /// 子類別底層方式配置垃圾DATA給地圖格子
    /// </summary>
    protected virtual void FillGarbageDatas(List<Cell> existCells)
    {
        // One item per existing cell, assigned by index.
        GARBAGE_DATA[] garbageDatas = GetGarbageDatasWithCellCount(existCells.Count);
        //存在的格子 给予对应的垃圾数据
        for (int j = 0; j < existCells.Count; j++)
        {
            existCells[j].FillGarbageData(garbageDatas[j]);
        }
    }

    /// <summary>
    /// 子類別底層方式 判斷兩方塊相同與否
    /// </summary>
    protected virtual bool JudgeCellIsMatch(Cell cellA, Cell cellB)
    {
        // The base rule matches only identical items (same ID).
        if (cellA.GarbageData.ID == cellB.GarbageData.ID)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hooks around a match; the base versions only log, and LinkGameClassic overrides both with
    /// empty bodies.
    /// </summary>
    protected virtual void PreMatchCell(Cell cellA, Cell cellB)
    {
        Debugger.LogWarning("[rowan] PreMatchCell");
    }
    protected virtual void PostMatchCell(Cell cellA, Cell cellB)
    {
        Debugger.LogWarning("[rowan] PostMatchCell");
    }
    #endregion Func Virtual

    #region Func Private

    /// <summary>底層產生格子</summary>
    private void CreateMap(MapData mapData)
    {
        m_map.CreateMap(mapData);
        foreach (var cell in m_map.AllCells)
        {
            // Copies the level's background-display flag onto every cell, including empty ones.
            cell.m_isShowTypeBG = m_levelData.IsShowCellBackground;
        }
        // Line must know the cells before any path check, including the one in CheckNeedResort
        // below.
        m_line.SetCells(m_map.AllCells);

        //给予存在的格子对应的垃圾数据
        FillGarbageDatas(m_map.ExistCells);

        // Makes sure the starting board has a connectable pair, reshuffling if it has none.
        CheckNeedResort();
    }

    /// <summary> 保存上一次解答 </summary>
    private void SaveLastAnswer()
    {
        // Skipped before any answer exists, so the previous list is kept unchanged.
        if (m_answer != null)
        {
            //更新上一次解答
            m_lastAnswer.Clear();
            m_lastAnswer.AddRange(m_answer);
        }
    }
    /// <summary>
    /// 检查方格矩阵中是否存在可连的两个方格，对应的两个方格只会存在三次拐点的连接
    /// </summary>
    /// <returns> 当没有解时返回 true </returns>
    private bool CheckNeedResort()
    {
        //保存格子可连接的对应的两个格子
        m_answer = FindCellsCanMatch();

        // The return value reports only whether the first search failed, not how many reshuffles
        // followed.
        bool needResort = m_answer == null;
        if (needResort)
        {
            int tryTimes = 0;
            // Reshuffles and searches again until a pair is found, logging an error every 100
            // tries.
            while (m_answer == null)
            {
                //重排除障碍外的所有格子
                ResortExistCellsInBlock();
                m_answer = FindCellsCanMatch();
                tryTimes++;
                if (tryTimes % 100 == 0)
                {
                    Debugger.LogError("[rowan] 找了{0}次 没有找到解", tryTimes);
                }
            }
            Debugger.Log("[rowan] 找了{0}次找到有解", tryTimes);
        }
        return needResort;
    }

    //重排棋盘中除障碍外的所有格子（可能会出现有答案但无法消除的可能性）
    private void ResortExistCells()
    {
        GARBAGE_DATA garbageData;           //格子数据
        int garbageLifeNum;                 //格子生命值
        int randomIndex;    //随机交换的格子坐标
        Cell randomCell;    //随机交换的格子

        //获得所有剩余的格子
        List<Cell> existCells = m_map.ExistCells;
        // Each existing cell swaps item data and life with a randomly chosen existing cell,
        // possibly itself.
        for (int i = 0; i < existCells.Count; i++)
        {
            randomIndex = UnityEngine.Random.Range(0, existCells.Count);
            randomCell = existCells[randomIndex];
            garbageData = existCells[i].GarbageData;
            garbageLifeNum = existCells[i].m_cellData.LifeNum;

            //交换垃圾数据（图片和类型）
            existCells[i].FillGarbageData(randomCell.GarbageData);
            existCells[i].m_cellData.LifeNum = randomCell.m_cellData.LifeNum;
            randomCell.FillGarbageData(garbageData);
            randomCell.m_cellData.LifeNum = garbageLifeNum;
        }
    }
    /// <summary>
    /// 重排棋盘中除障碍与边缘外的所有格子
    /// 剩余格子与随机选取的非障碍、非边缘格子交换数据
    /// </summary>
    private void ResortExistCellsInBlock()
    {
        GARBAGE_DATA garbageData;           //格子数据
        int garbageLifeNum = 0;              //格子生命值
        bool isSwapCellVisible = false;               //交换目标格子是否可见
        bool isExistCellVisible = false;

        Cell swapCell;           //随机交换的格子

        //获得所有剩余的格子
        List<Cell> existCells = m_map.ExistCells;
        foreach (var existCell in existCells)
        {
            do
            {
                // The target comes from all cells, rejecting blocks and border cells, so it may be
                // an empty interior cell and pieces can move into gaps.
                swapCell = m_map.AllCells[UnityEngine.Random.Range(0, m_map.AllCells.Count)];
            } while (swapCell.IsBlock || CheckIsBorder(swapCell.m_cellData.Row, swapCell.m_cellData.Col));
                   
            garbageData = existCell.GarbageData;
            garbageLifeNum = existCell.m_cellData.LifeNum;
            // Visibility is captured before the swap because ChangeCellDatas changes it.
            isSwapCellVisible = swapCell.IsVisible;
            isExistCellVisible = existCell.IsVisible;

            //交换垃圾数据（图片和类型）与生命值
            ChangeCellDatas(existCell, swapCell.GarbageData, swapCell.m_cellData.LifeNum, isSwapCellVisible);
            // Both sides are swapped; whichever side takes on invisibility also gets null data.
            ChangeCellDatas(swapCell, garbageData, garbageLifeNum, isExistCellVisible);
        }
    }

    private void ChangeCellDatas(Cell toCell, GARBAGE_DATA garbageData, int life, bool isVisible)
    {
        if (isVisible)
        {
            toCell.SetVisible();
        }
        else
        {
            toCell.SetInvisible();
            // An empty cell must carry no item, so its data is cleared.
            garbageData = null;  //不可见的格子不保留垃圾数据
        }

        toCell.FillGarbageData(garbageData);
        toCell.m_cellData.LifeNum = life;
    }

    /// <summary>
    /// 判断行列是否为地图的边缘
    /// </summary>
    /// <param name="row">格子在地图矩阵的行数</param>
    /// <param name="col">格子在地图矩阵的列数</param>
    private bool CheckIsBorder(int row, int col)
    {
        // On a 5 by 5 map, rows and columns 0 and 4 count as border.
        if (row == 0 || col == 0 || row == m_mapData.Row - 1 || col == m_mapData.Column - 1)
        {
            return true;
        }
        return false;
    }
    private bool JudgeIsHaveBlock()
    {
        // Only a true result is cached; false rescans all cells on every call.
        if (m_isHaveBlock)
        {
            return true;
        }
        foreach (var cell in m_map.AllCells)
        {
            if (cell.IsBlock)
            {
                m_isHaveBlock = true;
                return true;
            }
        }
        return false;
    }

    private void OnResort()
    {
        if (m_onResort != null)
        {
            // Listeners get every cell, including empty ones, so they can redraw the whole board.
            m_onResort.Invoke(m_map.AllCells);
        }
    }
    /// <summary>
    /// 判斷該垃圾出現次數是否未超過限制
    /// </summary>
    /// <param name="garbageData"></param>
    /// <returns></returns>
    protected bool JudgeGarbageDataInAppear(GARBAGE_DATA garbageData,List<AlreadyAppearGarbageData> datas,int limitNumber)
    {
      //如果 紀錄數量等於垃圾數量，清空紀錄
      if(datas.Count==m_garbages.Count)
      {
        // Once every pool item has a record, all records reset and counts start again from zero.
        datas.Clear();
      }
      //　遍歷垃圾的存取
      foreach (var data in datas)
            {
                if (data.Data == garbageData)
                {
                    // The count rises even when the pick is rejected.
                    data.Appear++;
                    if(data.Appear>limitNumber)
                    {
                        return false;
                    }
                    return true;
                }
            }
      //遇到沒有出現的垃圾就先把它存入
      //出現次數為１
        AlreadyAppearGarbageData AppearData = new AlreadyAppearGarbageData();
        AppearData.Data = garbageData;
        // A new record starts at 1 for this first pick.
        AppearData.Appear++;
        datas.Add(AppearData);
        return true;
    }
    protected void RandomGarbageDatas(GARBAGE_DATA[] datas)
    {
        int tempIndex = 0;
        GARBAGE_DATA tempData;

        for (int i = 0; i < datas.Length; i++)
        {
            do
            {
                // The swap partner is always a different index from i.
                tempIndex = UnityEngine.Random.Range(0, datas.Length);
            }
            while (tempIndex == i);
            tempData = datas[i];
            datas[i] = datas[tempIndex];
            datas[tempIndex] = tempData;
        }
    }
    #endregion Func Private

    #region 判断连接

    /// <summary>
    /// （底层获得）判断两个方格能否连接并返回线路，只会存在三次拐线的连接
    /// </summary>
    private List<Cell> CheckLine(Cell cellA, Cell cellB)
    {
        // Returns the cells of a path with at most two turns, or null when none exists.
        return m_line.TwoTurningPoint(cellA, cellB);
    }

    /// <summary> 底層取得 正解目前地圖最終解答 </summary>
    private Cell[] FindCellsCanMatch()
    {
        Cell cellA = null;
        Cell cellB = null;
        List<Cell> existCells = m_map.ExistCells;

        // Checks every ordered pair of distinct existing cells and returns the first that matches
        // and connects, or null; each unordered pair can be tested twice.
        for (int i = 0; i < existCells.Count; i++)
        {
            cellA = existCells[i];
            for (int j = 0; j < existCells.Count; j++)
            {
                if (existCells[i] != existCells[j])
                {
                    if (existCells[i] == null)
                        Debugger.LogError("existCells[i].GarbageData" + existCells[i].GarbageData);
                    if (JudgeCellIsMatch(existCells[i], existCells[j]))
                    {
                        cellB = existCells[j];
                        List<Cell> list = CheckLine(cellA, cellB);
                        if (list != null)
                        {
                            //这两个格子能够消除
                            if (cellA != null && cellB != null)
                            {
                                return new Cell[] { cellA, cellB };
                            }
                        }
                    }
                }
            }
        }
        return null;
    }

    private bool CheckGameWin()
    {
        // The game is won when no existing cells remain; the win event fires before true is
        // returned.
        if (m_map.ExistCells.Count == 0)
        {
            if (m_onGameWin != null)
            {
                m_onGameWin.Invoke();
            }
            return true;
        }
        return false;
    }
    protected virtual void UpdateCombo(GarbageType selectType)
    {
        // Without m_checkCombo the base combo never changes, but the event still fires.
        if (m_checkCombo != null)
        {
            if (m_checkCombo.Invoke(selectType))
            {
                m_combo++;
            }
            else
            {
                // ResetCombo also clears m_lastGarbageType.
                ResetCombo();
            }
        }

        //在选择格子后更新Combo
        if (m_onUpdateCombo != null)
        {
            m_onUpdateCombo.Invoke(m_combo, selectType);
        }
    }

    private void UpdateMatchScore(GarbageType garbageType)
    {
        // A plain match is worth UNIT_REMOVE_SCORE; with a combo the Formula combo score replaces it.
        int score = LinkGameConst.UNIT_REMOVE_SCORE;
        if (m_combo > 0)
        {
            score = Singleton<Formula>.Instance.ComboScore(LinkGameConst.UNIT_REMOVE_SCORE, m_combo);
        }

        //被附加的条件加分
        if (garbageType == m_needRemoveType)
        {
            // The type bonus applies on top of the base or combo score.
            score = Singleton<Formula>.Instance.LightingTrashScore(score, LinkGameConst.TRASH_SCORE);
            m_needRemoveType = GarbageType.None;
        }

        // Formula adds this match's score to the running total.
        m_score = Singleton<Formula>.Instance.OnceMatchScore(m_score, score);
        UpdateStar();

        //更新积分
        if (m_onUpdateScore != null)
        {
            // addScore is this match's score alone, not the new total.
            m_onUpdateScore.Invoke(m_score, score, m_stars);
        }
    }
    #endregion 判断连接

    #region 星级判定
    private void UpdateStar()
    {
        // Thresholds are checked from highest to lowest; with thresholds 100, 200 and 300, a score
        // of 250 gives 2 stars, and a score below 100 leaves the star count unchanged.
        if (m_scoreLine.Length == 0)
        {
            return;
        }

        if (m_score >= m_scoreLine[2])
        {
            m_stars = 3;
            return;
        }

        if (m_score >= m_scoreLine[1])
        {
            m_stars = 2;
            return;
        }

        if (m_score >= m_scoreLine[0])
        {
            m_stars = 1;
        }
    }

    #endregion 星级判定

    #region Line

    /// <summary>画线輔助顯示AB方塊連接線路</summary>
    private void FindLineToDraw(Cell cellA, Cell cellB)
    {
        // The path is computed again here for drawing, the same way SelectCell already checked it.
        List<Cell> cells = m_line.TwoTurningPoint(cellA, cellB);
        if (m_onDrawLine != null)
        {
            m_onDrawLine.Invoke(cells);
        }
    }

    #endregion Line

    private void SetScoreLine(int targetScore, float[] scoreRatio)
    {
        m_scoreLine = new int[scoreRatio.Length];
        for (int i = 0; i < scoreRatio.Length; i++)
        {
            // The cast truncates: a target of 1000 with ratio 0.333 gives 333.
            int score = (int)(targetScore * scoreRatio[i]);
            m_scoreLine[i] = score;
        }
    }
}

/// <summary>
/// Boss rules: cells match by type rather than by identical item, and combo counts runs of
/// consecutive matches of the same type.
/// </summary>
public class LinkGameBoss : LinkGameBase
{
    public LinkGameBoss(LinkGameLevelData levelData, MapData mapData) : base(levelData, mapData) { }

    protected override void UpdateCombo(GarbageType selectType)
    {
        //连续消除相同类型时连击数增加
        if (m_lastGarbageType == selectType)
        {
            m_combo++;
        }
        else
        {
            m_combo = 1;
        }

        m_lastGarbageType = selectType;

        //在选择格子后更新Combo
        if (m_onUpdateCombo != null)
        {
            m_onUpdateCombo.Invoke(m_combo, selectType);
        }
    }

    /// <summary>
    /// 底層方式 判斷兩方塊相同與否
    /// </summary>
    protected override bool JudgeCellIsMatch(Cell cellA, Cell cellB)
    {
        // Any two items of the same type match, even if they are different items.
        if (cellA.GarbageData.TYPE == cellB.GarbageData.TYPE)
        {
            return true;
        }
        return false;
    }

    protected override GARBAGE_DATA[] GetGarbageDatasWithCellCount(int cellCount)
    {
        //要给予格子数据的长度
        GARBAGE_DATA[] garbageDatas = new GARBAGE_DATA[cellCount];
        List<AlreadyAppearGarbageData> haveAppear = new List<AlreadyAppearGarbageData>();
        //每两个格子为同一类型的垃圾（确保可以消除）
        int garbageIndex = 0;
        bool isAdd = false;
        int lastType = -1;
        // Fills one cell at a time: when lastType is -1 any accepted item is allowed; otherwise
        // the draw must share lastType, and lastType then resets to -1.
        for (int i = 0; i < cellCount; i += 1)
        {
            do
            {
                garbageIndex = UnityEngine.Random.Range(0, m_garbages.Count);
                // With BOSS_GARBAGE_MAX_COUNT 1, an item is accepted only once until the records
                // reset, so the two cells of a pair tend to hold different items of the same type.
                isAdd = JudgeGarbageDataInAppear(m_garbages[garbageIndex], haveAppear, LinkGameConst.BOSS_GARBAGE_MAX_COUNT);
            } while (!isAdd || (m_garbages[garbageIndex].TYPE != lastType && lastType != -1));

            // Example: cell 0 takes a type-A item and sets lastType to A; cell 1 must also be type
            // A, which resets lastType to -1 for cell 2.
            if (lastType == m_garbages[garbageIndex].TYPE)
            {
                lastType = -1;
            }
            else
            {
                lastType = m_garbages[garbageIndex].TYPE;
            }
            garbageDatas[i] = m_garbages[garbageIndex];
        }

        //打乱格子的垃圾数据
        RandomGarbageDatas(garbageDatas);
        return garbageDatas;
    }
}
public class LinkGameClassic : LinkGameBase
{
    public LinkGameClassic(LinkGameLevelData levelData, MapData mapData) : base(levelData, mapData) { }
    /// <summary>
    /// The empty overrides replace the base hooks, so classic matches log nothing.
    /// </summary>
    protected override void PreMatchCell(Cell cellA, Cell cellB)
    {

    }
    protected override void PostMatchCell(Cell cellA, Cell cellB)
    {

    }
    protected override void FillGarbageDatas(List<Cell> existCells)
    {
        // Uses the base pairing and shuffling unchanged.
        base.FillGarbageDatas(existCells);
    }
}
/// <summary>
/// Per-item pick counter kept by JudgeGarbageDataInAppear, found by comparing Data with ==.
/// </summary>
public class AlreadyAppearGarbageData
{
    public GARBAGE_DATA Data { get; set; }
    public int Appear { get; set; }
}
