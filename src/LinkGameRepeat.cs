/*
 * Runs a mode where tiles carry one to three lives. FillGarbageDatas groups the starting tiles by
 * LifeNum and gives each group one garbage entry, where possible so that the partners' lives add
 * up to the anchor's own, such as a 3-life tile with a 2-life and a 1-life tile. After a match
 * both tiles lose a life and stay visible while lives remain. Orthogonal neighbours with 2 or 3
 * lives then split into random empty interior cells, and CheckIsneedSplit splits any 2-life tile
 * left without a same-ID partner.
 */
using DaldanexDataLoader;
using System.Collections.Generic;
using System;

public class LinkGameRepeat : LinkGameBase
{
    /// <summary>
    /// These three lists are rebuilt from existCells at the start of each FillGarbageDatas. Cells
    /// are removed as they receive an entry, so later stages only see what is left.
    /// </summary>
    private List<Cell> m_LifeThreeCell = new List<Cell>();

    private List<Cell> m_LifeTwoCell = new List<Cell>();

    private List<Cell> m_LifeOneCell = new List<Cell>();
    /// <summary>
    /// 所有待分裂的2,3方块
    /// </summary>
    private List<Cell> m_twoThreeACells = new List<Cell>();
    private List<Cell> m_twoThreeBCells = new List<Cell>();

    private List<Cell> m_nearALifesEmptyCells = new List<Cell>();

    private List<Cell> m_nearBLifesEmptyCells = new List<Cell>();
    /// <summary>
    /// 所有空方块
    /// </summary>
    private List<Cell> m_emptyCells = new List<Cell>();

    /// <summary>
    /// Drives every random choice in this class: the garbage entries, which cells receive them, and
    /// the split targets.
    /// </summary>
    private System.Random m_random = new System.Random();

    public LinkGameRepeat(LinkGameLevelData levelData, MapData mapData) : base(levelData, mapData)
    {

    }

    /// <summary>
    /// Raised after every match with both matched cells, whether or not they kept any lives.
    /// </summary>
    public LinkGameConst.TwoCellEvent m_onRebirth;

    /// <summary>
    /// Raised once per split with the source tile and the newly shown target.
    /// </summary>
    public LinkGameConst.TwoCellEvent m_onSplit;

    protected override void PreMatchCell(Cell cellA, Cell cellB)
    {

    }

    /// <summary>
    /// Three stages run in order: 3-life tiles, then 2-life, then 1-life, and each stage consumes
    /// cells from the lower-life lists. One entry index is drawn per anchor, so every tile in its
    /// group shows the same entry.
    /// </summary>
    protected override void FillGarbageDatas(List<Cell> existCells)
    {
        m_LifeThreeCell.Clear();
        m_LifeTwoCell.Clear();
        m_LifeOneCell.Clear();
        for (int i = 0; i < existCells.Count; i++)
        {
            if (existCells[i].m_cellData.LifeNum == 3)
            {     //原本就是三生命的方块
                AddToLifeList(m_LifeThreeCell, existCells[i]);
            }
            else if (existCells[i].m_cellData.LifeNum == 2)
            {//原本是二生命的方块
                AddToLifeList(m_LifeTwoCell, existCells[i]);
            }
            else if (existCells[i].m_cellData.LifeNum == 1)
            {//原本是一生命的方块
                AddToLifeList(m_LifeOneCell, existCells[i]);
            }
        }
        // Example: one 3-life, one 2-life and three 1-life tiles. The 3-life tile takes the 2-life
        // tile and one 1-life tile (3 = 2 + 1), which leaves two 1-life tiles for the last stage.
        if (m_LifeThreeCell.Count != 0)
        {
            for (int j = 0; j < m_LifeThreeCell.Count; j++)
            {
                int garbageIndex = m_random.Next(0, m_garbages.Count);
                if (m_LifeTwoCell.Count != 0 && m_LifeOneCell.Count != 0)
                {//还有二生命方块
                    int indexLifeTwoCell = m_random.Next(0, m_LifeTwoCell.Count);
                    m_LifeTwoCell[indexLifeTwoCell].FillGarbageData(m_garbages[garbageIndex]);
                    m_LifeTwoCell.RemoveAt(indexLifeTwoCell);
                    int indexLifeOneCell = m_random.Next(0, m_LifeOneCell.Count);
                    m_LifeOneCell[indexLifeOneCell].FillGarbageData(m_garbages[garbageIndex]);
                    m_LifeOneCell.RemoveAt(indexLifeOneCell);
                    m_LifeThreeCell[j].FillGarbageData(m_garbages[garbageIndex]);

                }
                else if (m_LifeOneCell.Count >= 3)
                {
                    // With no 2-life and 1-life pair available, three 1-life tiles match the three
                    // lives instead (3 = 1 + 1 + 1).
                    for (int u = 0; u < 3; u++)
                    {
                        int indexLifeOneCell = m_random.Next(0, m_LifeOneCell.Count);
                        m_LifeOneCell[indexLifeOneCell].FillGarbageData(m_garbages[garbageIndex]);
                        m_LifeOneCell.RemoveAt(indexLifeOneCell);
                    }
                    m_LifeThreeCell[j].FillGarbageData(m_garbages[garbageIndex]);

                }
                else
                {
                    // This fallback pairs the remaining 3-life tiles two by two; an odd last one
                    // gets an entry of its own.
                    for (int u = j; u < m_LifeThreeCell.Count; u = u + 2)
                    {
                        // Math.Min clamps the partner index, so with an odd count left the last
                        // tile is filled twice with the same entry. Example: with three left from
                        // j, tile j pairs with j+1, then j+2 pairs with itself.
                        int garbageIndex1 = m_random.Next(0, m_garbages.Count);
                        m_LifeThreeCell[u].FillGarbageData(m_garbages[garbageIndex1]);
                        m_LifeThreeCell[Math.Min(u + 1, m_LifeThreeCell.Count - 1)].FillGarbageData(m_garbages[garbageIndex1]);
                    }
                    // The fallback has filled every remaining 3-life tile, so the outer loop ends
                    // here.
                    break;
                }
            }
        }
        if (m_LifeTwoCell.Count != 0)
        {
            for(int j = 0; j < m_LifeTwoCell.Count; j++)
            {
                int garbageIndex = m_random.Next(0, m_garbages.Count);
                // Each 2-life tile takes two 1-life tiles (2 = 1 + 1) while at least two remain.
                if (m_LifeOneCell.Count >= 2)
                {
                    for (int w = 0; w < 2; w++)
                    {
                        int indexLifeOneCell = m_random.Next(0, m_LifeOneCell.Count);
                        m_LifeOneCell[indexLifeOneCell].FillGarbageData(m_garbages[garbageIndex]);
                        m_LifeOneCell.RemoveAt(indexLifeOneCell);
                    }
                    m_LifeTwoCell[j].FillGarbageData(m_garbages[garbageIndex]);

                }
                else
                {
                    // Likewise, two-life tiles without enough one-life partners are paired with
                    // each other; an odd last one gets the current entry.
                    if((m_LifeTwoCell.Count - j) % 2 == 0)
                    {
                        for(int m=j;m<m_LifeTwoCell.Count;m+=2)
                        {
                            int garbageIndex1 = m_random.Next(0, m_garbages.Count);
                            m_LifeTwoCell[m].FillGarbageData(m_garbages[garbageIndex1]);
                            m_LifeTwoCell[m + 1].FillGarbageData(m_garbages[garbageIndex1]);
                        }
                        break;
                    }
                    else 
                    {
                        for (int m = j; m < m_LifeTwoCell.Count-1; m += 2)
                        {
                            int garbageIndex1 = m_random.Next(0, m_garbages.Count);
                            m_LifeTwoCell[m].FillGarbageData(m_garbages[garbageIndex1]);
                            m_LifeTwoCell[m + 1].FillGarbageData(m_garbages[garbageIndex1]);
                        }
                        m_LifeTwoCell[m_LifeTwoCell.Count-1].FillGarbageData(m_garbages[garbageIndex]);
                        break;
                    }
                }
            }
        }
        // Leftover 1-life tiles are paired two at a time. The even, non-zero count ensures the
        // second pick in each round still finds a cell.
        if(m_LifeOneCell.Count!=0&&m_LifeOneCell.Count%2==0)
        {
            while(m_LifeOneCell.Count!=0)
            {
                int garbageIndex = m_random.Next(0, m_garbages.Count);
                int index1 = m_random.Next(0, m_LifeOneCell.Count);
                m_LifeOneCell[index1].FillGarbageData(m_garbages[garbageIndex]);
                m_LifeOneCell.RemoveAt(index1);
                int index2 = m_random.Next(0, m_LifeOneCell.Count);
                m_LifeOneCell[index2].FillGarbageData(m_garbages[garbageIndex]);
                m_LifeOneCell.RemoveAt(index2);
            }
        }
    }

    protected override void PostMatchCell(Cell cellA, Cell cellB)
    {
        // Both matched tiles lose a life, and any tile with lives left is shown again, so a 3-life
        // tile survives two matches and leaves on the third.
        cellA.m_cellData.LifeNum -= 1;
        cellB.m_cellData.LifeNum -= 1;
        if (cellA.m_cellData.LifeNum > 0)
        {
            cellA.SetVisible();
        }
        if (cellB.m_cellData.LifeNum > 0)
        {
            cellB.SetVisible();
        }
        //生命数减少一之后方块周围的状态节点应看情况进行初始化
        m_onRebirth(cellA, cellB);
        FindTwoOrThreeCell(cellA, m_twoThreeACells);
        FindTwoOrThreeCell(cellB, m_twoThreeBCells);
        FindAllEmptyCell(m_emptyCells);

        // Drops from B's list each neighbour that is also in A's list, so a tile next to both
        // matched cells splits once, not twice.
        for (int i = 0; i < m_twoThreeACells.Count; i++)
        {
            for (int j = 0; j < m_twoThreeBCells.Count; j++)
            {
                if (m_twoThreeACells[i] == m_twoThreeBCells[j])
                {
                    m_twoThreeBCells.RemoveAt(j);
                    break;
                }
            }
        }
            // Each neighbour tries one split into a random empty cell. Used cells are removed from
            // m_emptyCells, so two neighbours cannot take the same target.
            for (int k = 0; k < m_twoThreeACells.Count; k++)
            {
                Split(m_twoThreeACells[k], m_emptyCells);

            }
            for (int u = 0; u < m_twoThreeBCells.Count; u++)
            {
                Split(m_twoThreeBCells[u], m_emptyCells);
            }
            // Runs after the neighbour splits, so it sees their updated lives.
            CheckIsneedSplit();

    }

    private void AddToLifeList(List<Cell> lifeCells, Cell cell)
    {
        lifeCells.Add(cell);
    }

    /// <summary>
    /// Clears the list, then scans every cell and refills it with the 2- or 3-life tiles one step
    /// away from centerCell in row or column.
    /// </summary>
    private void FindTwoOrThreeCell(Cell centerCell, List<Cell> multiLifeNeighbours)
    {
        multiLifeNeighbours.Clear();
        for (int i = 0; i < AllCells.Count; i++)
        {
            if (AllCells[i].m_cellData.LifeNum == 2 || AllCells[i].m_cellData.LifeNum == 3)
            {
                if ((AllCells[i].Row == centerCell.Row && AllCells[i].Col == centerCell.Col - 1))

                    multiLifeNeighbours.Add(AllCells[i]);
                else if ((AllCells[i].Row == centerCell.Row && AllCells[i].Col == centerCell.Col + 1))
                    multiLifeNeighbours.Add(AllCells[i]);
                else if ((AllCells[i].Col == centerCell.Col && AllCells[i].Row == centerCell.Row - 1))
                    multiLifeNeighbours.Add(AllCells[i]);
                else if (AllCells[i].Col == centerCell.Col && AllCells[i].Row == centerCell.Row + 1)
                    multiLifeNeighbours.Add(AllCells[i]);
            }
        }


    }

    /// <summary>
    /// Empty here means hidden, not a block, and off the outer ring made of rows 0 and Row - 1 and
    /// columns 0 and Column - 1.
    /// </summary>
    private void FindAllEmptyCell(List<Cell> emptyCells)
    {
        emptyCells.Clear();
        for (int i = 0; i < AllCells.Count; i++)
        {
            int Row = AllCells[i].Row;
            int Col = AllCells[i].Col;
            if (Row != 0 && Row != m_mapData.Row - 1 && Col != 0 && Col != m_mapData.Column - 1)
            {
                if (!AllCells[i].IsVisible && !AllCells[i].IsBlock)
                {

                    emptyCells.Add(AllCells[i]);
                }
            }
        }
    }

    private void NearLifeEmptyCell(List<Cell> lifeNumCells, List<Cell> nearLifesEmptyCells)
    {
        nearLifesEmptyCells.Clear();
        for (int i = 0; i < lifeNumCells.Count; i++)
        {
            int Row = lifeNumCells[i].Row;
            int Col = lifeNumCells[i].Col;
            if (!m_map.FindCell(Row - 1, Col).IsVisible && !m_map.FindCell(Row - 1, Col).IsBlock && Row - 1 != 0 && Row - 1 != m_mapData.Row - 1 && Col != 0 && Col != m_mapData.Column - 1)
            {
                nearLifesEmptyCells.Add(m_map.FindCell(Row - 1, Col));
            }
            if (!m_map.FindCell(Row + 1, Col).IsVisible && !m_map.FindCell(Row + 1, Col).IsBlock && Row + 1 != 0 && Row + 1 != m_mapData.Row - 1 && Col != 0 && Col != m_mapData.Column - 1)
            {
                nearLifesEmptyCells.Add(m_map.FindCell(Row + 1, Col));
            }
            if (!m_map.FindCell(Row, Col - 1).IsVisible && !m_map.FindCell(Row, Col - 1).IsBlock && Row != 0 && Row != m_mapData.Row - 1 && Col - 1 != 0 && Col - 1 != m_mapData.Column - 1)
            {
                nearLifesEmptyCells.Add(m_map.FindCell(Row, Col - 1));
            }
            if (!m_map.FindCell(Row, Col + 1).IsVisible && !m_map.FindCell(Row, Col + 1).IsBlock && Row != 0 && Row != m_mapData.Row - 1 && Col + 1 != 0 && Col + 1 != m_mapData.Column - 1)
            {
                nearLifesEmptyCells.Add(m_map.FindCell(Row, Col + 1));
            }
        }

    }


    /// <summary>
    /// The random pick is checked again before splitting. If the check fails, or the list is empty,
    /// no split happens.
    /// </summary>
    private void Split(Cell cell, List<Cell> emptyCells)
    {
        if (emptyCells.Count != 0)
        {
            int index = m_random.Next(0, emptyCells.Count);
            if (!emptyCells[index].IsVisible && !emptyCells[index].IsBlock)
            {
                Split(emptyCells[index], cell);
                emptyCells.RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// A 2-life tile whose garbage ID no other existing tile shares is split into its first empty
    /// interior neighbour, tried in the order Row - 1, Row + 1, Col - 1, Col + 1. The LifeNum == 2
    /// test in each condition blocks further splits once the first split drops the tile to 1 life.
    /// That leaves two 1-life tiles with the same ID.
    /// </summary>
    private void CheckIsneedSplit()
    {
        List<Cell> cells = m_map.ExistCells;
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i].m_cellData.LifeNum == 2)
            {
                bool hasPartner = false;
                for (int j = 0; j < cells.Count; j++)
                {

                    if (cells[j].GarbageData.ID == cells[i].GarbageData.ID && i != j)
                    {
                        hasPartner = true;
                        break;

                    }
                }
                if (!hasPartner)
                {
                    int Row = cells[i].Row;
                    int Col = cells[i].Col;
                    if (!m_map.FindCell(Row - 1, Col).IsVisible && !m_map.FindCell(Row - 1, Col).IsBlock && cells[i].m_cellData.LifeNum == 2 && Row - 1 != 0 && Row - 1 != m_mapData.Row - 1 && Col != 0 && Col != m_mapData.Column - 1)
                    {
                        Split(m_map.FindCell(Row - 1, Col), cells[i]);
                    }
                    if (!m_map.FindCell(Row + 1, Col).IsVisible && !m_map.FindCell(Row + 1, Col).IsBlock&& cells[i].m_cellData.LifeNum == 2 && Row + 1 != 0 && Row + 1 != m_mapData.Row - 1 && Col != 0 && Col != m_mapData.Column - 1)
                    {
                        Split(m_map.FindCell(Row + 1, Col), cells[i]);
                    }
                    if (!m_map.FindCell(Row, Col - 1).IsVisible && !m_map.FindCell(Row, Col - 1).IsBlock && cells[i].m_cellData.LifeNum == 2 && Row != 0 && Row != m_mapData.Row - 1 && Col - 1 != 0 && Col - 1 != m_mapData.Column - 1)
                    {
                        Split(m_map.FindCell(Row, Col - 1), cells[i]);
                    }
                    if (!m_map.FindCell(Row, Col + 1).IsVisible && !m_map.FindCell(Row, Col + 1).IsBlock && cells[i].m_cellData.LifeNum == 2 && Row != 0 && Row != m_mapData.Row - 1 && Col + 1 != 0 && Col + 1 != m_mapData.Column - 1)
                    {
                        Split(m_map.FindCell(Row, Col + 1), cells[i]);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Shows the target as a 1-life tile with the source's garbage entry and takes one life from
    /// the source, so the total is kept: a 3-life source becomes 2 + 1. m_isSplit marks the source.
    /// </summary>
    private void Split(Cell targetCell, Cell sourceCell)
    {
        targetCell.SetVisible();
        targetCell.m_cellData.LifeNum = 1;
        targetCell.FillGarbageData(sourceCell.GarbageData);
        sourceCell.m_cellData.LifeNum -= 1;
        sourceCell.m_isSplit = true;
        m_onSplit(sourceCell, targetCell);
    }
}
