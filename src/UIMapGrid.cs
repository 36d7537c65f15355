/*
 * Builds the grid of UICell objects from a list of Cell data and links each cell to its right and
 * bottom neighbours. It then starts the reveal from the first cell, and that cell's appear chain
 * spreads across the board.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMapGrid : MonoBehaviour
{
    /// <summary>
    /// 格子预制体
    /// </summary>
    [SerializeField]
    private UICell m_cellPrefab;

    [SerializeField]
    public GridLayoutGroup m_cellGrid;

    [SerializeField]
    private AudioClip m_showMapAudio;

    /// <summary>
    /// 所有的格子对象
    /// </summary>
    private List<UICell> m_allUICells;

    /// <summary>
    /// Sets the column count, clears old children and creates one UICell per Cell, named "Cell
    /// row-col". The layout places children in list order, not by Row and Col.
    /// </summary>
    public List<UICell> CreateMap(int column, List<Cell> allCells)
    {
        m_allUICells = new List<UICell>();

        m_cellGrid.constraintCount = column;

        DaldanexUITool.ClearChildren(m_cellGrid.transform);

        foreach (var cell in allCells)
        {
            UICell uiCell = Instantiate(m_cellPrefab);
            uiCell.name = string.Format("Cell {0}-{1}", cell.m_cellData.Row, cell.m_cellData.Col);
            uiCell.transform.SetParent(m_cellGrid.transform, false);
            uiCell.transform.localScale = Vector3.one;

            uiCell.CELL = cell;
            m_allUICells.Add(uiCell);
        }

        // An empty list throws here. Only cells reachable from the first by steps right or down
        // get linked.
        FindNextCell(m_allUICells[0]);
        return m_allUICells;
    }

    /// <summary>
    /// 递归查找
    /// </summary>
    /// <param name="cell"></param>
    private void FindNextCell(UICell cell)
    {
        int thisCellRow = cell.CELL.m_cellData.Row;
        int thisCellCol = cell.CELL.m_cellData.Col;

        int bottomRow = thisCellRow + 1;
        int rightCol = thisCellCol + 1;

        UICell rightCell = FindCellInAllCells(thisCellRow, rightCol);
        cell.SetRightCell(rightCell);
        if (rightCell != null)
        {
            FindNextCell(rightCell);
        }

        UICell bottomCell = FindCellInAllCells(bottomRow, thisCellCol);
        cell.SetBottomCell(bottomCell);
        if (bottomCell != null)
        {
            FindNextCell(bottomCell);
        }
    }

    /// <summary>
    /// 查找格子对象
    /// </summary>
    /// <param name="row">行</param>
    /// <param name="col">列</param>
    /// <returns></returns>
    public UICell FindCellInAllCells(int row, int col)
    {
        // Linear scan over all cells; returns null when no cell has that row and column.
        return m_allUICells.Find(x => x.CELL.m_cellData.Row == row && x.CELL.m_cellData.Col == col);
    }

    public void ShowAllCells()
    {
        if (m_allUICells != null)
        {
            // Showing only the first cell is enough, because each appear animation shows the
            // cell's neighbours. The map sound plays even when no map exists.
            m_allUICells[0].Show();
        }
        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_showMapAudio.name);
    }
}
