/*
 * Level editor for a grid map that builds a grid of EditCell objects with a one-cell border, or
 * rebuilds one from a saved MapData, and writes edits to a .bytes file under Resources/Levels.
 * Every grid method indexes m_cellList and MapData.Cells row-major as row * column + col, with
 * m_row and m_column counting the border. With no cell above one life a save needs an even visible
 * count; otherwise the data becomes a Map whose visible cells FillMapData pairs, and its
 * m_canBeCreated decides whether the file is written. Update recounts the summary texts every
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.IO;

public class SetMapData : MonoBehaviour
{
    //行数
    public InputField m_inputFieldRow;
    //列数
    public InputField m_inputFieldColumn;
    //要生成的文件名
    public InputField m_inputFieldNewFileName;
    //已有地图文件名
    public InputField m_inputFieldExistFileName;
    //生成地图
    public Button m_createMapBtn;
    //保存地图
    public Button m_saveMapBtn;
    //加载地图
    public Button m_loadMapBtn;
    //清理地图
    public Button m_clearMapBtn;
    //保存现有地图
    public Button m_saveExistMapBtn;
    //一键开启可见格子
    public Button m_setAllVisibel;

    //所有格子数量
    public Text m_allCellNumtx;
    //可见格子数量
    public Text m_visibelCellNumtx;
    //需要一次消除的格子数量
    public Text m_life1Numtx;
    //需要两次消除的格子数量
    public Text m_life2Numtx;
    //需要三次消除的格子数量
    public Text m_life3Numtx;
    //预估金币数量
    public Text m_estimateNumtx;

    //地图行数
    private int m_row;
    //地图列数
    private int m_column;
    //统计可见格子数量
    private int m_visibleCount;

    //地图格子父物体
    public GridLayoutGroup m_map;
    //格子
    public EditCell m_editCellObj;
    //新创建的地图格子集合
    public MapData m_newMapData;
    //所有格子的脚本集合
    public List<EditCell> m_cellList = new List<EditCell>();
    //需要三次消除的格子集合
    private List<Cell> m_LifeThreeCell = new List<Cell>();
    //需要二次消除的格子集合
    private List<Cell> m_LifeTwoCell = new List<Cell>();
    //需要一次消除的格子集合
    private List<Cell> m_LifeOneCell = new List<Cell>();

    /// <summary>
    /// One generator shared by every random pick in FillMapData, across all saves.
    /// </summary>
    private System.Random m_random = new System.Random();
    //地图数据处理工具
    private Map m_cellMap = new Map();
    //是否可生成
    private bool m_canBeCreated = false;
    /// <summary>
    /// Copied from DICT_GARBAGE.Para once in Start; FillMapData indexes it with Next(0, Count), so
    /// it must hold at least one entry before a map with lives is saved, or m_garbages[0] throws.
    /// </summary>
    private List<GARBAGE_DATA> m_garbages = new List<GARBAGE_DATA>();

    // Update is called once per frame
    void Update()
    {
        // Recomputes the counters from the editor cells each frame, so edits show at once;
        // m_allCellNumtx is set only by create and load.
        SetNum(m_cellList);
    }

    /// <summary>
    /// Counts cells with m_isHadThing as visible, then buckets them by m_LifeNum 1, 2 or 3; a
    /// visible cell with any other life value is counted as visible but lands in no bucket.
    /// </summary>
    private void SetNum(List<EditCell> cells)
    {
        int visibelNum = 0, lifeNum1 = 0, lifeNum2 = 0, lifeNum3 = 0;
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i].m_isHadThing)
            {
                visibelNum++;
                if (cells[i].m_LifeNum == 1)
                {
                    lifeNum1++;
                }
                else if (cells[i].m_LifeNum == 2)
                {
                    lifeNum2++;
                }
                else if (cells[i].m_LifeNum == 3)
                {
                    lifeNum3++;
                }
            }
        }
        // Total lives halved, times 10: 4 one-life, 2 two-life and 1 three-life cells give (4 + 4
        // + 3) / 2 * 10 = 55; the 2f keeps the halving in float, so 11 lives give 55 rather than
        // 50.
        float estimatedCoins = (lifeNum1 + lifeNum2 * 2 + lifeNum3 * 3) / 2f * 10f;
        m_visibelCellNumtx.text = visibelNum.ToString();
        m_life1Numtx.text = lifeNum1.ToString();
        m_life2Numtx.text = lifeNum2.ToString();
        m_life3Numtx.text = lifeNum3.ToString();
        m_estimateNumtx.text = estimatedCoins.ToString();
    }

    void Start()
    {
        m_createMapBtn.onClick.AddListener(CreateMap);
        m_saveMapBtn.onClick.AddListener(SaveMap);
        m_loadMapBtn.onClick.AddListener(LoadMap);
        m_clearMapBtn.onClick.AddListener(ClearMap);
        m_saveExistMapBtn.onClick.AddListener(SaveExistMap);
        m_setAllVisibel.onClick.AddListener(SetAllVisibel);

        // The entries are copied once; later changes to the dictionary's membership are not seen
        // here.
        foreach (var garbageData in DICT_GARBAGE.Para.Values)
        {
            m_garbages.Add(garbageData);
        }

    }

    /// <summary>
    /// Replaces the grid with a fresh one sized from the two input fields plus a one-cell border on
    /// every side; cell states come from EditCell.Init.
    /// </summary>
    private void CreateMap()
    {
        m_cellList.Clear();
        if (m_map.transform.childCount != 0)
        {
            // Walks children from the end; Unity's Destroy takes effect at the end of the frame,
            // so the old objects are still children while the new ones are added.
            for (int i = m_map.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(m_map.transform.GetChild(i).gameObject);
            }
        }
        // TryParse leaves 0 on bad or empty input, so a blank field yields a border-only size of 2
        // in that direction.
        int.TryParse(m_inputFieldRow.text, out m_row);
        int.TryParse(m_inputFieldColumn.text, out m_column);
        // Shown before the border is added: inputs 5 and 6 display 30 while the grid becomes 7 x 8
        // = 56 cells.
        m_allCellNumtx.text = (m_row * m_column).ToString();
        //为边缘预留格子
        m_row += 2;
        m_column += 2;
        //设置每行有几列
        m_map.constraintCount = m_column;
        // One CellData per grid slot in row-major order; SaveMap builds its own data, but ClearMap
        // and SaveExistMap work on this one.
        m_newMapData = new MapData { Row = m_row, Column = m_column };

        for (int i = 0; i < m_row; i++)
        {
            for (int j = 0; j < m_column; j++)
            {
                m_newMapData.Cells.Add(new CellData { Row = i, Col = j });
                EditCell cellObj = Instantiate(m_editCellObj, m_map.transform);
                cellObj.gameObject.name = "Cell" + (i * m_column + j);
                // Row-major index: with 8 columns, row 2 col 3 is 2 * 8 + 3 = 19, matching its
                // slot in m_cellList and Cells.
                cellObj.m_index = i * m_column + j;
                cellObj.Init();
                // Border cells still take a grid slot and a list entry, but their button is hidden
                // so they can't be clicked.
                if (i == 0 || i == m_row - 1 || j == 0 || j == m_column - 1)
                {
                    cellObj.m_btn.gameObject.SetActive(false);
                }
                m_cellList.Add(cellObj);

            }
        }
    }

    /// <summary>
    /// Marks every interior cell visible and unblocked using m_row and m_column from the last
    /// create or load; before either, both are 0 and nothing runs.
    /// </summary>
    private void SetAllVisibel()
    {
        for (int i = 0; i < m_row; i++)
        {
            for (int j = 0; j < m_column; j++)
            {
                if (i != 0 && i != m_row - 1 && j != 0 && j != m_column - 1)
                {
                    m_cellList[i * m_column + j].SetVisibel();
                    m_cellList[i * m_column + j].m_isBlock = false;
                }
            }
        }
    }

    /// <summary>
    /// Builds a separate MapData from the editor cells and saves it under the new-file name;
    /// m_newMapData is left untouched.
    /// </summary>
    private void SaveMap()
    {
        m_visibleCount = 0;
        MapData newMapData = new MapData();
        for (int i = 0; i < m_row; i++)
        {
            for (int j = 0; j < m_column; j++)
            {
                CellData cellData = new CellData();
                cellData.Row = i;
                cellData.Col = j;
                // Life is copied for every cell whatever its state, so a blocked or empty cell
                // keeps whatever m_LifeNum it holds.
                cellData.LifeNum = m_cellList[i * m_column + j].m_LifeNum;
                // Block wins: a blocked cell is saved BLOCK even if it also has a thing.
                if (!m_cellList[i * m_column + j].m_isBlock)
                {
                    if (m_cellList[i * m_column + j].m_isHadThing)
                    {
                        cellData.CellState = CellState.VISIBLE;
                    }
                    else
                    {
                        cellData.CellState = CellState.INVISIBLE;
                    }
                }
                else
                {
                    cellData.CellState = CellState.BLOCK;
                }
                newMapData.Cells.Add(cellData);
            }
        }
        string fileName = m_inputFieldNewFileName.text;
        newMapData.Row = m_row;
        newMapData.Column = m_column;
        bool hasMultiLifeCell = false;
        // Scans all cells, border and blocked ones included, for any life above 1; the result
        // picks which of the two save paths below runs.
        for (int i = 0; i < newMapData.Cells.Count; i++)
        {
            if (newMapData.Cells[i].LifeNum > 1)
            {
                hasMultiLifeCell = true;
                break;
            }
        }
        if (!hasMultiLifeCell)
        {
            for (int i = 0; i < newMapData.Cells.Count; i++)
            {
                if (newMapData.Cells[i].CellState == CellState.VISIBLE)
                {
                    m_visibleCount++;
                }
            }
            // Single-life maps need an even number of visible cells: 8 visible saves, 7 logs and
            // nothing is written.
            if (m_visibleCount % 2 == 0)
            {
                //保存地图
                var fileDirPath = Path.Combine(Application.dataPath, "Resources", "Levels", string.Format("{0}.bytes", fileName));

                Debugger.Log("[mora] SaveMap() 保存路径 {0}", fileDirPath);

                // The bool result only picks the log line; no other state depends on it.
                if (FileEx.SaveAsset<MapData>(fileDirPath, newMapData))
                {
                    Debugger.Log("保存成功");
                }
                else
                {
                    Debugger.LogDebug("[mora] SaveMap() 地图保存失败！！");
                }
            }
            else
            {
                Debugger.Log("生成的地图不是偶数，无法生成");
            }
        }


        if (hasMultiLifeCell)
        {
            m_canBeCreated = false;
            // Emptied before CreateMap so cells from an earlier save are not filtered in with this
            // map's.
            m_cellMap.AllCells.Clear();
            m_cellMap.CreateMap(newMapData);
            List<Cell> visibleCells = new List<Cell>();
            for (int i = 0; i < m_cellMap.AllCells.Count; i++)
            {
                if (m_cellMap.AllCells[i].IsVisible)
                {
                    visibleCells.Add(m_cellMap.AllCells[i]);
                }
            }
            // FillMapData assigns garbage to the Cell objects built from newMapData and sets
            // m_canBeCreated, which alone decides whether the file is written.
            FillMapData(visibleCells);
            //保存生成地图,如果不能进行随机连线赋值，则需要重新创建地图
            if (m_canBeCreated)
            {
                var fileDirPath = Path.Combine(Application.dataPath, "Resources", "Levels", string.Format("{0}.bytes", fileName));

                Debugger.Log("[mora] SaveMap() 保存路径 {0}", fileDirPath);

                if (FileEx.SaveAsset<MapData>(fileDirPath, newMapData))
                {
                    Debugger.Log("保存成功");
                }
                else
                {
                    Debugger.LogDebug("[mora] SaveMap() 地图保存失败！！");
                }
            }
            else
            {
                Debugger.LogDebug("多次消除地图创建失败，检查一下是否可匹配");
            }
        }

        // Runs on both paths, whether or not anything was saved.
        for (int i = 0; i < newMapData.Cells.Count; i++)
        {
            Debug.Log(newMapData.Cells[i].CellState);
        }


    }


    /// <summary>
    /// Rebuilds the grid from the file named in the existing-file field; on a failed load the old
    /// grid is already gone and m_newMapData is null, while m_row and m_column keep their previous
    /// values.
    /// </summary>
    private void LoadMap()
    {
        m_cellList.Clear();
        string fileName = m_inputFieldExistFileName.text;
        if (m_map.transform.childCount != 0)
        {
            for (int i = m_map.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(m_map.transform.GetChild(i).gameObject);
            }
        }
        m_newMapData = Deserialization(fileName);
        if (m_newMapData == null)
        {
            return;
        }

        m_row = m_newMapData.Row;
        m_column = m_newMapData.Column;
        // Stored sizes include the border: a 7 x 8 file shows 30 cells and fills the inputs with 5
        // and 6.
        m_allCellNumtx.text = ((m_row - 2) * (m_column - 2)).ToString();
        m_map.constraintCount = m_column;
        m_inputFieldRow.text = (m_row - 2).ToString();
        m_inputFieldColumn.text = (m_column - 2).ToString();
        // Copies the name into the new-file field, so SaveMap writes to the same file unless it is
        // changed.
        m_inputFieldNewFileName.text = fileName;
        Debugger.Log(m_row + "反序列化的行");
        Debugger.Log(m_column + "反序列化的列");
        for (int i = 0; i < m_row; i++)
        {
            for (int j = 0; j < m_column; j++)
            {
                // Row and Col are rewritten from position, which relies on Cells being row-major
                // with Row * Column entries.
                m_newMapData.Cells[i * m_column + j].Row = i;
                m_newMapData.Cells[i * m_column + j].Col = j;
                EditCell cellObj = Instantiate(m_editCellObj, m_map.transform);
                if (i == 0 || i == m_row - 1 || j == 0 || j == m_column - 1)
                {
                    cellObj.m_btn.gameObject.SetActive(false);
                }
                // Visible cells get m_isHadThing and the stored life set directly without Init;
                // invisible ones go through Init and blocked ones through SetBlock, border cells
                // included.
                if (m_newMapData.Cells[i * m_column + j].CellState != CellState.BLOCK)
                {
                    if (m_newMapData.Cells[i * m_column + j].CellState == CellState.VISIBLE)
                    {
                        cellObj.m_isHadThing = true;
                        cellObj.m_LifeNum = m_newMapData.Cells[i * m_column + j].LifeNum;
                    }
                    else
                    {
                        cellObj.Init();
                    }
                }
                else
                {
                    cellObj.SetBlock();
                }
                cellObj.m_index = i * m_column + j;
                m_cellList.Add(cellObj);
            }
        }
    }

    /// <summary>
    /// Depends on m_newMapData, so it only has data to act on after a create or a successful load.
    /// </summary>
    private void ClearMap()
    {
        // Resets the data and the editor cells over m_newMapData's full size, border included, so
        // m_cellList must be at least that long.
        for (int i = 0; i < m_newMapData.Row; i++)
        {
            for (int j = 0; j < m_newMapData.Column; j++)
            {
                m_newMapData.Cells[i * m_newMapData.Column + j].CellState = CellState.INVISIBLE;
                m_newMapData.Cells[i * m_newMapData.Column + j].LifeNum = 0;
                m_cellList[i * m_newMapData.Column + j].Init();
            }
        }
    }

    /// <summary>
    /// Writes the edited cells back into the created or loaded MapData by list index and saves
    /// under the existing-file name. Cell list and Cells must share length and order.
    /// </summary>
    private void SaveExistMap()
    {
        m_visibleCount = 0;
        string fileName = m_inputFieldExistFileName.text;
        for (int i = 0; i < m_cellList.Count; i++)
        {
            // Blocked cells save as BLOCK with life -1; a cell that has a thing but life 0 saves
            // INVISIBLE, so a VISIBLE cell always carries a nonzero life.
            if (!m_cellList[i].m_isBlock)
            {
                if (m_cellList[i].m_isHadThing)
                {
                    if (m_cellList[i].m_LifeNum != 0)
                    {
                        m_newMapData.Cells[i].CellState = CellState.VISIBLE;
                        m_newMapData.Cells[i].LifeNum = m_cellList[i].m_LifeNum;
                    }
                    else
                    {
                        m_newMapData.Cells[i].CellState = CellState.INVISIBLE;
                        m_newMapData.Cells[i].LifeNum = 0;
                    }
                }
                else
                {
                    m_newMapData.Cells[i].CellState = CellState.INVISIBLE;
                    m_newMapData.Cells[i].LifeNum = 0;
                }

            }
            else
            {
                m_newMapData.Cells[i].CellState = CellState.BLOCK;
                m_newMapData.Cells[i].LifeNum = -1;
            }
        }
        // Same two save paths as SaveMap, run on m_newMapData itself and the existing-file name.
        bool hasMultiLifeCell = false;
        for (int i = 0; i < m_newMapData.Cells.Count; i++)
        {
            if (m_newMapData.Cells[i].LifeNum > 1)
            {
                hasMultiLifeCell = true;
                break;
            }
        }
        if (!hasMultiLifeCell)
        {
            //计算可消除的格子数量
            for (int i = 0; i < m_newMapData.Cells.Count; i++)
            {
                if (m_newMapData.Cells[i].CellState == CellState.VISIBLE)
                {
                    m_visibleCount++;
                }
            }
            if (m_visibleCount % 2 == 0)
            {
                string filePathSaveExist = Path.Combine(Application.dataPath, "Resources", "Levels", string.Format("{0}.bytes", fileName));

                Debugger.Log("[mora] SaveExistMap() 保存路径 {0}", filePathSaveExist);

                if (FileEx.SaveAsset<MapData>(filePathSaveExist, m_newMapData))
                {
                    Debugger.Log("保存成功");
                }
                else
                {
                    Debugger.LogError("SaveExistMap()  保存失败！！");
                }
            }
            else
            {
                Debugger.Log("生成的地图不是偶数，无法生成");
            }

        }

        if (hasMultiLifeCell)
        {
            m_canBeCreated = false;
            m_cellMap.AllCells.Clear();
            // m_newMapData is already updated in place above, so if FillMapData fails it stays
            // edited in memory but the file is not written.
            m_cellMap.CreateMap(m_newMapData);
            List<Cell> visibleCells = new List<Cell>();
            for (int i = 0; i < m_cellMap.AllCells.Count; i++)
            {
                if (m_cellMap.AllCells[i].IsVisible)
                {
                    visibleCells.Add(m_cellMap.AllCells[i]);
                }
            }
            FillMapData(visibleCells);
            //保存生成地图,如果不能进行随机连线赋值，则需要重新创建地图
            if (m_canBeCreated)
            {
                string filePathSaveExist = Path.Combine(Application.dataPath, "Resources", "Levels", string.Format("{0}.bytes", fileName));
                Debugger.Log("[mora] SaveMap() 保存路径 {0}", filePathSaveExist);

                if (FileEx.SaveAsset<MapData>(filePathSaveExist, m_newMapData))
                {
                    Debugger.Log("保存成功");
                }
                else
                {
                    Debugger.LogDebug("[mora] SaveMap() 地图保存失败！！");
                }
            }
            else
            {
                Debugger.LogDebug("多次消除地图创建失败，检查一下是否可匹配");
            }
        }
    }

    /// <summary>
    /// Returns null when the file is missing under Resources/Levels or loading throws; both cases
    /// are logged. The check uses the full path, while the load passes the folder and name to
    /// DataLoaderCommon.
    /// </summary>
    public MapData Deserialization(string fileName)
    {
        MapData mapData = null;
        //如果存在相应的加密地图文件
        if (File.Exists(Path.Combine(Application.dataPath, "Resources", "Levels", string.Format("{0}.bytes", fileName))))
        {
            try
            {
                mapData = DataLoaderCommon.Load<MapData>("Levels/", fileName);
            }
            catch (Exception e)
            {
                Debugger.LogError("[mora]  文件名 = {0}  错误信息:{1}  堆栈信息:{2}", fileName, e.Message, e.StackTrace);
            }
        }
        else
        {
            Debugger.LogError("[mora]  文件路径不存在 = {0}", fileName);
        }

        if (mapData != null)
        {
            Debugger.Log(mapData.Cells.Count + "这是反序列化地图的长度");
        }

        return mapData;
    }

    /// <summary>
    /// Gives matched cells a shared garbage entry: cells are grouped by LifeNum 3, 2 and 1, other
    /// values ignored, and matched from the largest down, each partner removed from its list once
    /// used. m_canBeCreated is set from the parity of the one-life cells left at the end.
    /// </summary>
    private void FillMapData(List<Cell> existCells)
    {
        //每次填充前清空上一次的填充数据
        m_LifeThreeCell.Clear();
        m_LifeTwoCell.Clear();
        m_LifeOneCell.Clear();
        //筛选出对应等级的格子集合
        for (int i = 0; i < existCells.Count; i++)
        {
            if (existCells[i].m_cellData.LifeNum == 3)
            {
                m_LifeThreeCell.Add(existCells[i]);
            }
            else if (existCells[i].m_cellData.LifeNum == 2)
            {
                m_LifeTwoCell.Add(existCells[i]);
            }
            else if (existCells[i].m_cellData.LifeNum == 1)
            {
                m_LifeOneCell.Add(existCells[i]);
            }
        }

        // Each three-life cell takes either one random two-life and one random one-life cell, or
        // three random one-life cells, so the partners' lives add up to 3.
        if (m_LifeThreeCell.Count != 0)
        {
            // Drawn once, so every group formed in this loop shares the same garbage entry.
            int garbageIndex = m_random.Next(0, m_garbages.Count);
            for (int i = 0; i < m_LifeThreeCell.Count; i++)
            {
                if (m_LifeTwoCell.Count != 0 && m_LifeOneCell.Count != 0)
                {
                    int LifeTwoRanIndex = m_random.Next(0, m_LifeTwoCell.Count);
                    m_LifeTwoCell[LifeTwoRanIndex].FillGarbageData(m_garbages[garbageIndex]);
                    m_LifeTwoCell.RemoveAt(LifeTwoRanIndex);
                    int LifeOneRanIndex = m_random.Next(0, m_LifeOneCell.Count);
                    m_LifeOneCell[LifeOneRanIndex].FillGarbageData(m_garbages[garbageIndex]);
                    m_LifeOneCell.RemoveAt(LifeOneRanIndex);
                    m_LifeThreeCell[i].FillGarbageData(m_garbages[garbageIndex]);

                }
                else if (m_LifeOneCell.Count >= 3)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        int LifeOneRanIndex = m_random.Next(0, m_LifeOneCell.Count);
                        m_LifeOneCell[LifeOneRanIndex].FillGarbageData(m_garbages[garbageIndex]);
                        m_LifeOneCell.RemoveAt(LifeOneRanIndex);
                    }
                    m_LifeThreeCell[i].FillGarbageData(m_garbages[garbageIndex]);
                }
                else
                {
                    //剩余的三级格子进行处理
                    for (int j = i; j < m_LifeThreeCell.Count; j = j + 2)
                    {
                        int ranNum = m_random.Next(0, m_garbages.Count);
                        m_LifeThreeCell[j].FillGarbageData(m_garbages[ranNum]);
                        m_LifeThreeCell[Math.Min(j + 1, m_LifeThreeCell.Count - 1)].FillGarbageData(m_garbages[ranNum]);
                    }
                    break;
                }
            }
        }

        // Only two-life cells not used above; each takes two random one-life cells with a fresh
        // entry, and once fewer than two are left the rest pair off with each other.
        if (m_LifeTwoCell.Count != 0)
        {
            for (int i = 0; i < m_LifeTwoCell.Count; i++)
            {
                int garbageIndex = m_random.Next(0, m_garbages.Count);
                if (m_LifeOneCell.Count >= 2)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        int LifeOneRanIndex = m_random.Next(0, m_LifeOneCell.Count);
                        m_LifeOneCell[LifeOneRanIndex].FillGarbageData(m_garbages[garbageIndex]);
                        m_LifeOneCell.RemoveAt(LifeOneRanIndex);
                    }
                    m_LifeTwoCell[i].FillGarbageData(m_garbages[garbageIndex]);
                }
                else
                {
                    // Count - i is how many two-life cells remain: with 4 left they pair as (i,
                    // i+1) and (i+2, i+3).
                    if ((m_LifeTwoCell.Count - i) % 2 == 0)
                    {
                        for (int j = i; j < m_LifeTwoCell.Count; j = j + 2)
                        {
                            int ranNum = m_random.Next(0, m_garbages.Count);
                            m_LifeTwoCell[j].FillGarbageData(m_garbages[ranNum]);
                            m_LifeTwoCell[j + 1].FillGarbageData(m_garbages[ranNum]);
                        }
                        break;
                    }
                    // Odd remainder: with 3 left at i = 0 the loop pairs 0 and 1, then the last
                    // cell gets this pass's garbageIndex with no partner.
                    for (int j = i; j < m_LifeTwoCell.Count - 1; j = j + 2)
                    {
                        int ranNum = m_random.Next(0, m_garbages.Count);
                        m_LifeTwoCell[j].FillGarbageData(m_garbages[ranNum]);
                        m_LifeTwoCell[j + 1].FillGarbageData(m_garbages[ranNum]);
                    }
                    m_LifeTwoCell[m_LifeTwoCell.Count - 1].FillGarbageData(m_garbages[garbageIndex]);
                    break;
                }
            }
        }

        // Leftover one-life cells pair off in list order; zero counts as even, so a map with none
        // left passes, and an odd remainder means the caller writes nothing.
        if (m_LifeOneCell.Count % 2 == 0)
        {
            if (m_LifeOneCell.Count != 0)
            {
                for (int i = 0; i < m_LifeOneCell.Count; i = i + 2)
                {
                    int ranNum = m_random.Next(0, m_garbages.Count);
                    m_LifeOneCell[i].FillGarbageData(m_garbages[ranNum]);
                    m_LifeOneCell[i + 1].FillGarbageData(m_garbages[ranNum]);
                }
            }
            m_canBeCreated = true;
        }
        else
        {
            Debugger.LogError("剩余生命值为1的格子总数量为{0}，是奇数，不符合标准,请多点个1", m_LifeOneCell.Count);
            m_canBeCreated = false;
        }

    }
}
