/*
 * Slides tiles into the gaps left by each matched pair. The LinkGameType given to the constructor
 * sets the direction: Vertical toward lower rows, Interdict toward higher rows, Horizon toward
 * lower columns, Raiders toward higher columns. When both matched cells lie on the same sliding
 * line, a nearest pass closes the gap between them. A furthest pass then moves the tiles beyond
 * the far cell two steps, or one if the nearest pass stopped at a block, and m_nearestIsBlock
 * carries that result between the two passes. Otherwise each cell's line shifts by one on its own.
 */
using DaldanexDataLoader;
using System.Collections.Generic;

public class LinkGameMove : LinkGameBase
{
    public LinkGameMove(LinkGameLevelData levelData, MapData mapData,LinkGameType type) : base(levelData, mapData)
    {
        m_moveModeType = type;
    }

    /// <summary>
    /// Fixed at construction; MoveCells switches on it after every match.
    /// </summary>
    private LinkGameType m_moveModeType;
    /// <summary>
    /// Raised once per moved tile with the source cell and the cell it moved to; may be left null.
    /// </summary>
    public LinkGameConst.TwoCellEvent m_onMove;

    /// <summary>
    /// Set by a nearest pass when it meets a block between the matched cells, read by the furthest
    /// pass that runs right after, and cleared at that pass's end.
    /// </summary>
    private bool m_nearestIsBlock = false;

    /// <summary>
    /// Nothing is done before a match in this mode; all sliding happens afterwards.
    /// </summary>
    protected override void PreMatchCell(Cell cellA, Cell cellB)
    {
    }

    /// <summary>
    /// The cells are passed in swapped order, but every nearest and furthest pass sorts the pair by
    /// position itself, and the normal passes handle both cells.
    /// </summary>
    protected override void PostMatchCell(Cell cellA, Cell cellB)
    {
        MoveCells(cellB, cellA);
    }

    protected override void FillGarbageDatas(List<Cell> existCells)
    {
        base.FillGarbageDatas(existCells);
    }

    /// <summary>
    /// Fills the cell at (row, col) with the given cell's garbage data and then reports the pair
    /// through m_onMove. The source cell itself is not changed here.
    /// </summary>
    private void MoveGarbageDataToCell(Cell cell, int row, int col)
    {
        Cell otherCell = m_map.FindCell(row, col);

        otherCell.FillGarbageData(cell.GarbageData);
        if (m_onMove != null)
        {
            m_onMove(cell, otherCell);
        }
    }

    private void MoveCells(Cell cellA, Cell cellB)
    {
        // In each case the nearest pass must run before the furthest pass so that m_nearestIsBlock
        // is already set. Those two passes act only when the cells share the sliding line, and the
        // normal pass acts only when they do not.
        switch(m_moveModeType)
        {
            case LinkGameType.Vertical:
                NearestCellMoveUp(cellA, cellB);
                FurthestCellMoveUp(cellA, cellB);
                NormalMoveUp(cellA, cellB);
                break;
            case LinkGameType.Interdict:
                NearestCellMoveDown(cellA, cellB);
                FurthestCellMoveDown(cellA, cellB);
                NormalMoveDown(cellA, cellB);
                break;
            case LinkGameType.Horizon:
                NearestCellMoveLeft(cellA, cellB);
                FurthestCellMoveLeft(cellA, cellB);
                NormalMoveLeft(cellA, cellB);
                break;
            case LinkGameType.Raiders:
                NearestCellMoveRight(cellA, cellB);
                FurthestCellMoveRight(cellA, cellB);
                NormalMoveRight(cellA, cellB);
                break;
        }
    }

    /// <summary>
    /// Used when the matched cells are in different columns. Each cell's column then shifts toward
    /// lower rows on its own.
    /// </summary>
    private void NormalMoveUp(Cell firstCell,Cell secondCell)
    {
        if (firstCell.Col != secondCell.Col)
        {
            NormalCellMoveIncreasingUp(firstCell);
            NormalCellMoveIncreasingUp(secondCell);
        } 
    }

    /// <summary>
    /// Walks from the row past the cell to the last row and moves each visible tile one row lower,
    /// skipping hidden ones, until a block stops it. Example: start at row 2, with tiles at rows 3
    /// and 5 and row 4 hidden: row 3 goes to 2 and row 5 goes to 4.
    /// </summary>
    private void NormalCellMoveIncreasingUp(Cell StartMoveCell)
    {
        for (int Row = StartMoveCell.Row + 1; Row < m_mapData.Row ; Row++)
        {
            Cell tempCell = m_map.FindCell(Row, StartMoveCell.Col);

            if (tempCell.IsBlock)
            {
                break;
            }

            if (tempCell.IsVisible)
            {
                MoveGarbageDataToCell(tempCell, Row - 1, StartMoveCell.Col);
            }
        }
    }

    /// <summary>
    /// For a same-column pair, the smaller row is passed as nearest, because that is the end the
    /// tiles slide toward.
    /// </summary>
    private void NearestCellMoveUp(Cell firstCell,Cell secondCell)
    {
        if (firstCell.Col == secondCell.Col)
        {
            if (firstCell.Row < secondCell.Row)
            {
                NearestCellMoveIncreasingUp(firstCell, secondCell);
            }

            if (firstCell.Row > secondCell.Row)
            {
                NearestCellMoveIncreasingUp(secondCell, firstCell);
            }
        }
    }

    /// <summary>
    /// Shifts the tiles strictly between the two matched rows one row lower. A block sets
    /// m_nearestIsBlock and ends the pass, so the tiles past it stay where they are.
    /// </summary>
    private void NearestCellMoveIncreasingUp(Cell nearestCell,Cell furthestCell)
    {
        for (int Row = nearestCell.Row + 1; Row < furthestCell.Row; Row++)
        {
            Cell tempCell = m_map.FindCell(Row, nearestCell.Col);

            if (tempCell.IsBlock)
            {
                m_nearestIsBlock = true;
                return;
            }
            /// 如果搜索到一个可见的方块,并且该方块的Row小于远离中间那个方块,则将Something移动到这个方块上
            if (tempCell.IsVisible && Row < furthestCell.Row)
            {
                MoveGarbageDataToCell(tempCell, Row - 1, nearestCell.Col);
            }
        }
    }

    private void FurthestCellMoveUp(Cell firstCell, Cell secondCell)
    {
        if (firstCell.Col == secondCell.Col)
        {
            if (firstCell.Row < secondCell.Row)
            {
                FurthestCellMoveIncreasingUp(firstCell, secondCell);
                return;
            }

            if (firstCell.Row > secondCell.Row)
            {
                FurthestCellMoveIncreasingUp(secondCell, firstCell);
                return;
            }
        }
    }

    /// <summary>
    /// Walks from the far cell's row to the last row until a block. With no block between the pair,
    /// each visible tile moves two rows, because the nearest pass freed the row just below the far
    /// cell; after a blocked nearest pass it moves one. Example: a pair at rows 2 and 5 with tiles
    /// at 3, 4, 6 and 7: the nearest pass moves 3→2 and 4→3, and this pass moves 6→4 and 7→5.
    /// </summary>
    private void FurthestCellMoveIncreasingUp(Cell nearestCell, Cell furthestCell)
    {
        for (int Row = furthestCell.Row; Row < m_mapData.Row; Row++)
        {
            Cell tempCell = m_map.FindCell(Row, furthestCell.Col);

            if (tempCell.IsBlock)
            {
                break;
            }
            /// 如果最近方块身边没有障碍物
            if (!m_nearestIsBlock)
            {
                /// 如果经过最近方块间距过的方块是可见的
                if (tempCell.IsVisible)
                {
                    MoveGarbageDataToCell(tempCell, Row - 2, furthestCell.Col);
                }
            }
            /// 如果最近方块身边有障碍物
            else
            {
                /// 如果遍历到的方块是可见的
                if (tempCell.IsVisible)
                {
                    MoveGarbageDataToCell(tempCell, Row - 1, furthestCell.Col);
                }
            }
        }

        // Cleared here so the flag does not carry into the next match.
        if (m_nearestIsBlock)
        {
            m_nearestIsBlock = false;
        }
    }

    /// <summary>
    /// Mirror of NormalMoveUp toward higher rows, for cells in different columns.
    /// </summary>
    private void NormalMoveDown(Cell firstCell, Cell secondCell)
    {
        if (firstCell.Col != secondCell.Col)
        {
            NormalCellMoveDiminishingDown(firstCell);
            NormalCellMoveDiminishingDown(secondCell);
        }
    }

    /// <summary>
    /// Walks from the row before the cell down to row 0 and moves each visible tile one row higher
    /// until a block.
    /// </summary>
    private void NormalCellMoveDiminishingDown(Cell StartMoveCell)
    {
        for (int Row = StartMoveCell.Row - 1; Row >= 0; Row--)
        {
            Cell tempCell = m_map.FindCell(Row, StartMoveCell.Col);

            if (tempCell.IsBlock)
            {
                break;
            }

            if (tempCell.IsVisible)
            {
                MoveGarbageDataToCell(tempCell, Row + 1, StartMoveCell.Col);
            }
        }
    }

    /// <summary>
    /// Here the larger row is the nearest end, because tiles slide toward higher rows; the smaller
    /// row is passed as the far cell.
    /// </summary>
    private void FurthestCellMoveDown(Cell firstCell, Cell secondCell)
    {
        if (firstCell.Col == secondCell.Col)
        {
            if (firstCell.Row < secondCell.Row)
            {
                FurthestCellMoveDiminishingDown(secondCell, firstCell);
                return;
            }

            if (firstCell.Row > secondCell.Row)
            {
                FurthestCellMoveDiminishingDown(firstCell, secondCell);
                return;
            }
        }
    }

    /// <summary>
    /// Walks from the row before the far cell down to row 0 and moves visible tiles two rows
    /// higher, or one if m_nearestIsBlock is set. Example: a pair at rows 5 and 2 with tiles at 4,
    /// 3, 1 and 0: the nearest pass moves 4→5 and 3→4, and this pass moves 1→3 and 0→2.
    /// </summary>
    private void FurthestCellMoveDiminishingDown(Cell nearestCell, Cell furthestCell)
    {
        for (int Row = furthestCell.Row - 1; Row >= 0; Row--)
        {
            Cell tempCell = m_map.FindCell(Row, furthestCell.Col);

            if (tempCell.IsBlock)
            {
                break;
            }
            /// 如果最近方块身边没有障碍物
            if (!m_nearestIsBlock)
            {
                /// 如果经过最近方块间距过的方块是可见的
                if (tempCell.IsVisible)
                {
                    MoveGarbageDataToCell(tempCell, Row + 2, furthestCell.Col);
                }
            }
            /// 如果最近方块身边有障碍物
            else
            {
                /// 如果遍历到的方块是可见的
                if (tempCell.IsVisible)
                {
                    MoveGarbageDataToCell(tempCell, Row + 1, furthestCell.Col);
                }
            }
        }

        if (m_nearestIsBlock)
        {
            m_nearestIsBlock = false;
        }
    }
    /// <summary>
    /// Uses the same ordering as FurthestCellMoveDown, with the larger row as the nearest end.
    /// </summary>
    private void NearestCellMoveDown(Cell firstCell, Cell secondCell)
    {
        if (firstCell.Col == secondCell.Col)
        {
            if (firstCell.Row < secondCell.Row)
            {
                NearestCellMoveDiminishingDown(secondCell, firstCell);
                return;
            }

            if (firstCell.Row > secondCell.Row)
            {
                NearestCellMoveDiminishingDown(firstCell, secondCell);
                return;
            }
        }
    }

    /// <summary>
    /// Shifts the tiles strictly between the pair one row higher. It stops and sets
    /// m_nearestIsBlock at the first block.
    /// </summary>
    private void NearestCellMoveDiminishingDown(Cell nearestCell, Cell furthestCell)
    {
        for (int Row = nearestCell.Row - 1; Row > furthestCell.Row; Row--)
        {
            Cell tempCell = m_map.FindCell(Row, nearestCell.Col);

            if (tempCell.IsBlock)
            {
                m_nearestIsBlock = true;
                return;
            }
            
            if (tempCell.IsVisible)
            {
                MoveGarbageDataToCell(tempCell, Row + 1, nearestCell.Col);
            }
        }
    }

    /// <summary>
    /// Column counterpart of NormalMoveUp. When the cells are in different rows, each row shifts
    /// toward lower columns.
    /// </summary>
    private void NormalMoveLeft(Cell firstCell, Cell secondCell)
    {
        if (firstCell.Row != secondCell.Row)
        {
            NormalCellMoveIncreasingLeft(firstCell);
            NormalCellMoveIncreasingLeft(secondCell);
        }
    }

    /// <summary>
    /// Walks from the column after the cell to the last column and moves each visible tile one
    /// column lower until a block.
    /// </summary>
    private void NormalCellMoveIncreasingLeft(Cell StartMoveCell)
    {
        for (int Col = StartMoveCell.Col + 1; Col < m_mapData.Column; Col++)
        {
            Cell tempCell = m_map.FindCell(StartMoveCell.Row, Col);

            if (tempCell.IsBlock)
            {
                break;
            }

            if (tempCell.IsVisible)
            {
                MoveGarbageDataToCell(tempCell, StartMoveCell.Row, Col - 1);
            }
        }
    }
    /// <summary>
    /// For a same-row pair, the smaller column is the nearest end, because tiles slide toward lower
    /// columns.
    /// </summary>
    private void NearestCellMoveLeft(Cell firstCell, Cell secondCell)
    {
        if (firstCell.Row == secondCell.Row)
        {
            if (firstCell.Col < secondCell.Col)
            {
                NearestCellMoveIncreasingLeft(firstCell, secondCell);
            }

            if (firstCell.Col > secondCell.Col)
            {
                NearestCellMoveIncreasingLeft(secondCell, firstCell);
            }
        }
    }

    /// <summary>
    /// Shifts the tiles strictly between the pair one column lower. A block sets m_nearestIsBlock
    /// and ends the pass.
    /// </summary>
    private void NearestCellMoveIncreasingLeft(Cell nearestCell, Cell furthestCell)
    {
        for (int Col = nearestCell.Col + 1; Col < furthestCell.Col; Col++)
        {
            Cell tempCell = m_map.FindCell(nearestCell.Row, Col);

            if (tempCell.IsBlock)
            {
                m_nearestIsBlock = true;
                return;
            }
            /// 如果搜索到一个可见的方块,并且该方块的Col小于远离中间那个方块,则将Something移动到这个方块上
            if (tempCell.IsVisible && Col < furthestCell.Col)
            {
                MoveGarbageDataToCell(tempCell, nearestCell.Row, Col - 1);
            }
        }
    }

    private void FurthestCellMoveLeft(Cell firstCell, Cell secondCell)
    {
        if (firstCell.Row == secondCell.Row)
        {
            if (firstCell.Col < secondCell.Col)
            {
                FurthestCellMoveIncreasingLeft(firstCell, secondCell);
                return;
            }

            if (firstCell.Col > secondCell.Col)
            {
                FurthestCellMoveIncreasingLeft(secondCell, firstCell);
                return;
            }
        }
    }

    /// <summary>
    /// Walks from the far cell's column to the last column and moves visible tiles two columns
    /// lower, or one after a blocked nearest pass. Example: a pair at columns 1 and 4 with tiles at
    /// 2, 3 and 5 ends with those tiles at 1, 2 and 3.
    /// </summary>
    private void FurthestCellMoveIncreasingLeft(Cell nearestCell, Cell furthestCell)
    {
        for (int Col = furthestCell.Col; Col < m_mapData.Column; Col++)
        {
            Cell tempCell = m_map.FindCell(furthestCell.Row, Col);

            if (tempCell.IsBlock)
            {
                break;
            }
            /// 如果最近方块身边没有障碍物
            if (!m_nearestIsBlock)
            {
                /// 如果经过最近方块间距过的方块是可见的
                if (tempCell.IsVisible)
                {
                    MoveGarbageDataToCell(tempCell, furthestCell.Row, Col - 2);
                }
            }
            /// 如果最近方块身边有障碍物
            else
            {
                /// 如果遍历到的方块是可见的
                if (tempCell.IsVisible)
                {
                    MoveGarbageDataToCell(tempCell, furthestCell.Row, Col - 1);
                }
            }
        }

        if (m_nearestIsBlock)
        {
            m_nearestIsBlock = false;
        }
    }

    /// <summary>
    /// Column counterpart of NormalMoveDown. Rows that differ each shift toward higher columns on
    /// their own.
    /// </summary>
    private void NormalMoveRight(Cell firstCell, Cell secondCell)
    {
        if (firstCell.Row != secondCell.Row)
        {
            NormalCellMoveRight(firstCell);
            NormalCellMoveRight(secondCell);
        }
    }

    /// <summary>
    /// Walks from the column before the cell down to column 0 and moves each visible tile one
    /// column higher until a block.
    /// </summary>
    private void NormalCellMoveRight(Cell StartMoveCell)
    {
        for (int Col = StartMoveCell.Col - 1; Col >= 0; Col--)
        {
            Cell tempCell = m_map.FindCell(StartMoveCell.Row, Col);

            if (tempCell.IsBlock)
            {
                break;
            }

            if (tempCell.IsVisible)
            {
                MoveGarbageDataToCell(tempCell, StartMoveCell.Row, Col + 1);
            }
        }
    }

    /// <summary>
    /// Here the larger column is the nearest end, because tiles slide toward higher columns.
    /// </summary>
    private void FurthestCellMoveRight(Cell firstCell, Cell secondCell)
    {
        if (firstCell.Row == secondCell.Row)
        {
            if (firstCell.Col < secondCell.Col)
            {
                FurthestCellMoveDiminishingRight(secondCell, firstCell);
                return;
            }

            if (firstCell.Col > secondCell.Col)
            {
                FurthestCellMoveDiminishingRight(firstCell, secondCell);
                return;
            }
        }
    }

    /// <summary>
    /// Walks from the column before the far cell down to column 0 and moves visible tiles two
    /// columns higher, or one after a blocked nearest pass.
    /// </summary>
    private void FurthestCellMoveDiminishingRight(Cell nearestCell, Cell furthestCell)
    {
        for (int Col = furthestCell.Col - 1; Col >= 0; Col--)
        {
            Cell tempCell = m_map.FindCell(furthestCell.Row, Col);

            if (tempCell.IsBlock)
            {
                break;
            }
            /// 如果最近方块身边没有障碍物
            if (!m_nearestIsBlock)
            {
                /// 如果经过最近方块间距过的方块是可见的
                if (tempCell.IsVisible)
                {
                    MoveGarbageDataToCell(tempCell, furthestCell.Row, Col + 2);
                }
            }
            /// 如果最近方块身边有障碍物
            else
            {
                /// 如果遍历到的方块是可见的
                if (tempCell.IsVisible)
                {
                    MoveGarbageDataToCell(tempCell, furthestCell.Row, Col + 1);
                }
            }
        }

        if (m_nearestIsBlock)
        {
            m_nearestIsBlock = false;
        }
    }
    private void NearestCellMoveRight(Cell firstCell, Cell secondCell)
    {
        if (firstCell.Row == secondCell.Row)
        {
            if (firstCell.Col < secondCell.Col)
            {
                NearestCellMoveDiminishingRight(secondCell, firstCell);
                return;
            }

            if (firstCell.Col > secondCell.Col)
            {
                NearestCellMoveDiminishingRight(firstCell, secondCell);
                return;
            }
        }
    }

    /// <summary>
    /// Shifts the tiles strictly between the pair one column higher. It stops and sets
    /// m_nearestIsBlock at the first block.
    /// </summary>
    private void NearestCellMoveDiminishingRight(Cell nearestCell, Cell furthestCell)
    {
        for (int Col = nearestCell.Col - 1; Col > furthestCell.Col; Col--)
        {
            Cell tempCell = m_map.FindCell(nearestCell.Row, Col);

            if (tempCell.IsBlock)
            {
                m_nearestIsBlock = true;
                return;
            }

            if (tempCell.IsVisible)
            {
                MoveGarbageDataToCell(tempCell, nearestCell.Row, Col + 1);
            }
        }
    }
}
