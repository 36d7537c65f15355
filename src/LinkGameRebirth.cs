/*
 * Brings hidden cells back during play. Every third match picks two random cells that are hidden,
 * not blocks, off the map's outer ring and not the pair just matched. It makes them visible, gives
 * them two garbage entries from the base class and reports them through m_onRebirth.
 */
using DaldanexDataLoader;
using System.Collections.Generic;


public class LinkGameRebirth : LinkGameBase
{
    /// <summary>
    /// Counts matches since construction; counts of 3, 6, 9 and so on trigger a rebirth.
    /// </summary>
    private int m_matchedCount;
    public LinkGameRebirth(LinkGameLevelData levelData, MapData mapData) : base(levelData, mapData)
    {

    }

    public LinkGameConst.TwoCellEvent m_onRebirth;

    protected override void PreMatchCell(Cell cellA, Cell cellB)
    {

    }

    protected override void PostMatchCell(Cell cellA, Cell cellB)
    {
        m_matchedCount++;
        if(m_matchedCount%3 == 0)
        {
            RebirthCells(cellA, cellB);
        }
    }

    protected override void FillGarbageDatas(List<Cell> existCells)
    {
        base.FillGarbageDatas(existCells);
    }

    /// <summary>
    /// Each pick is drawn again while it lands on one of the just-matched cells, and the second
    /// pick also while it equals the first, so the two revived cells differ.
    /// </summary>
    private void RebirthCells(Cell lastA, Cell lastB)
    {
        Cell cellA = null;
        do
        {
            cellA = FindInvisibleCellInRand();
        }
        while (lastB == cellA || lastA == cellA);

        Cell cellB = null;
        do
        {
            cellB = FindInvisibleCellInRand();
        }
        while (cellA == cellB || lastB == cellB || lastA == cellB);


        cellA.SetVisible();
        cellB.SetVisible();
        cellA.m_isShowTypeBG = m_levelData.IsShowCellBackground;
        cellB.m_isShowTypeBG = m_levelData.IsShowCellBackground;
        GARBAGE_DATA[] garbageDatas = GetGarbageDatasWithCellCount(2);
        cellA.FillGarbageData(garbageDatas[0]);
        cellB.FillGarbageData(garbageDatas[1]);

        if (m_onRebirth != null)
        {
            m_onRebirth(cellA, cellB);
        }
    }

    /// <summary>
    /// Samples by elimination. A random candidate that is on the border, visible or a block is
    /// removed from the pool and another is drawn, so no cell is tried twice in one call.
    /// </summary>
    private Cell FindInvisibleCellInRand()
    {
        List<Cell> cellList = new List<Cell>();
        foreach (Cell cell in AllCells)
        {
            cellList.Add(cell);
        }

        Cell TargetCell = null;
        while (TargetCell == null)
        {
            int index = UnityEngine.Random.Range(0, cellList.Count);
            TargetCell = cellList[index];

            if (CheckIsBorder(TargetCell.m_cellData.Row, TargetCell.m_cellData.Col))
            {
                cellList.Remove(TargetCell);
                TargetCell = null;
            }
            else if(TargetCell.IsVisible || TargetCell.IsBlock)
            {
                cellList.Remove(TargetCell);
                TargetCell = null;
            }
        }
        return TargetCell;
    }

    /// <summary>
    /// Example: on an 8-row, 10-column map, rows 0 and 7 and columns 0 and 9 count as border.
    /// </summary>
    private bool CheckIsBorder(int row, int col)
    {
        if (row == 0 || col == 0 || row == m_mapData.Row - 1 || col == m_mapData.Column - 1)
        {
            return true;
        }

        return false;
    }
}
