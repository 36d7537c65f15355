/*
 * Finds a path between two grid cells with at most two turns, moving only through cells whose
 * state is INVISIBLE. TwoTurningPoint tries a straight path, then one corner. After that it walks
 * from the source down, up, right and left through empty cells, trying a one-corner path from
 * each. Paths only use cells in the list given to SetCells. The result lists the source, each
 * corner, then the destination, or is null if no path exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class Line 
{
	private List<Cell> m_linePathList;
	private List<Cell> m_cells = new List<Cell>();
	
	public Line()
	{
		
	}
	
	public void SetCells(List<Cell> cells)
	{
		m_cells = cells;
	}
	#region 连接两点
	public List<Cell> TwoTurningPoint(Cell srcCell, Cell destCell)
	{
		// Clearing empties the list returned by the previous call, so callers must copy a path
		// before searching again.
		if (m_linePathList != null) 
		{
			m_linePathList.Clear ();
		}
		m_linePathList = new List<Cell>();
		
		m_linePathList.Add(srcCell);
		
		if(ZeroTurningPoint(srcCell, destCell))
		{
			m_linePathList.Add(destCell);
			return m_linePathList;
		}
		
		Cell tempCell = OneTurningPoint(srcCell, destCell);
		if(tempCell != null)
		{
			m_linePathList.Add(tempCell);
			m_linePathList.Add(destCell);
			return m_linePathList;
		}
		
		// 垂直向下
		for(int i = srcCell.m_cellData.Row + 1; i < 999; i++)
		{
			// Each walk stops at the first missing or occupied cell; a hit yields src, the walked
			// cell, the corner and dest. Example: src (1,1), dest (1,4), with (1,2) filled and
			// (2,1) to (2,4) empty: walking to (2,1) finds corner (2,4).
			tempCell = GetCellWithRowandCol(i, srcCell.m_cellData.Col);
			
			if(tempCell == null || !IsEmpty(tempCell))
			{
				break;
			}
			else
			{
				Cell cornerCell = OneTurningPoint(tempCell, destCell);
				if(cornerCell != null)
				{
					m_linePathList.Add(tempCell);
					m_linePathList.Add(cornerCell);
					m_linePathList.Add(destCell);
					return m_linePathList;
				}
			}	
		}
		
		// 垂直向上
		for(int i = srcCell.m_cellData.Row - 1; i > -1; i--)
		{
			tempCell = GetCellWithRowandCol(i, srcCell.m_cellData.Col);
			
			if(tempCell == null || !IsEmpty(tempCell))
			{
				break;
			}
			else
			{
				Cell cornerCell = OneTurningPoint(tempCell, destCell);
				if(cornerCell != null)
				{
					m_linePathList.Add(tempCell);
					m_linePathList.Add(cornerCell);
					m_linePathList.Add(destCell);
					return m_linePathList;
				}
			}
		}
		
		// 水平向右
		for(int i = srcCell.m_cellData.Col + 1; i < 999 ; i++)
		{
			tempCell = GetCellWithRowandCol(srcCell.m_cellData.Row, i);
			
			if(tempCell == null || !IsEmpty(tempCell))
			{
				break;
			}
			else
			{
				Cell cornerCell = OneTurningPoint(tempCell, destCell);
				if(cornerCell != null)
				{
					m_linePathList.Add(tempCell);
					m_linePathList.Add(cornerCell);
					m_linePathList.Add(destCell);
					return m_linePathList;
				}
			}			
		}
		
		// 水平向左
		for(int i = srcCell.m_cellData.Col - 1; i > -1; i--)
		{
			tempCell = GetCellWithRowandCol(srcCell.m_cellData.Row, i);
			
			if(tempCell == null || !IsEmpty(tempCell))
			{
				break;
			}
			else
			{
				Cell cornerCell = OneTurningPoint(tempCell, destCell);
				if(cornerCell != null)
				{
					m_linePathList.Add(tempCell);
					m_linePathList.Add(cornerCell);
					m_linePathList.Add(destCell);
					return m_linePathList;
				}
			}			
		}
		
		
		return null;
	}
	#endregion
	
	#region 连接中间无转折点的两点
	private bool ZeroTurningPoint(Cell srcCell, Cell destCell)
	{
		// Only the cells strictly between the two are checked, so the endpoints may be occupied;
		// equal cells count as connected.
		if(srcCell.m_cellData.Row != destCell.m_cellData.Row && srcCell.m_cellData.Col != destCell.m_cellData.Col)
		{
			return false;
		}
		
		int min;
		int max;
		Cell tempCell;
		
		// 垂直
		if(srcCell.m_cellData.Row == destCell.m_cellData.Row)
		{
			// Same row: the columns between them are scanned.
			min = srcCell.m_cellData.Col < destCell.m_cellData.Col ? srcCell.m_cellData.Col : destCell.m_cellData.Col;
			max = srcCell.m_cellData.Col > destCell.m_cellData.Col ? srcCell.m_cellData.Col : destCell.m_cellData.Col;
			
			for(int i = min + 1; i < max; i++)
			{
				tempCell = GetCellWithRowandCol(srcCell.m_cellData.Row, i);
				if(!IsEmpty(tempCell))
				{
					return false;
				}	
			}
			return true;
		}
		// 水平
		else
		{
			// Same column: the rows between them are scanned.
			min = srcCell.m_cellData.Row < destCell.m_cellData.Row ? srcCell.m_cellData.Row : destCell.m_cellData.Row;
			max = srcCell.m_cellData.Row > destCell.m_cellData.Row ? srcCell.m_cellData.Row : destCell.m_cellData.Row;
			
			for(int i = min + 1; i < max; i++)
			{
				tempCell = GetCellWithRowandCol(i, srcCell.m_cellData.Col);
				
				if(!IsEmpty(tempCell))
				{
					return false;
				}	
			}	
			
			return true;
		}
	}
	#endregion
	
	#region 连接中间有一个转折点的两点

	private Cell OneTurningPoint(Cell srcCell, Cell destCell)
	{
		// Identical cells are rejected so that a cell never pairs with itself.
		if(srcCell.m_cellData.Row == destCell.m_cellData.Row && srcCell.m_cellData.Col == destCell.m_cellData.Col)
		{
			return null;
		}
		
		
		// The first corner takes the source's row and the destination's column, the second the
		// reverse. Example: src (2,1) and dest (4,3) try (2,3), then (4,1). A corner must be empty
		// and straight-connected to both.
		int row = srcCell.m_cellData.Row;
		int col = destCell.m_cellData.Col;
		
		bool isConnected = false;
		
		Cell cornerCell = GetCellWithRowandCol(row, col);
		
		if(IsEmpty(cornerCell))
		{
			isConnected = ZeroTurningPoint(srcCell, cornerCell);
			if(isConnected && (ZeroTurningPoint(cornerCell, destCell)))
			{
				return cornerCell;
			}	
		}
		
		row = destCell.m_cellData.Row;
		col = srcCell.m_cellData.Col;
		
		cornerCell = GetCellWithRowandCol(row, col);
		
		if(IsEmpty(cornerCell))
		{
			isConnected = ZeroTurningPoint(srcCell, cornerCell);
			if(isConnected && (ZeroTurningPoint(cornerCell, destCell)))
			{
				return cornerCell;
			}		
		}
		
		return null;
	}

	#endregion
	
	/// <summary>
	/// 是否为空的格子
	/// </summary>
	private bool IsEmpty(Cell cell)
	{
		// Only INVISIBLE counts as empty; VISIBLE and BLOCK cells block a path.
		if(cell.m_cellData.CellState == CellState.INVISIBLE)
		{
			return true;
		}
		return false;
	}
	
	private Cell GetCellWithRowandCol(int row, int col)
	{
		// Linear scan of m_cells; returns null for coordinates it does not contain, which ends the
		// walks in TwoTurningPoint.
		foreach(Cell curCell in m_cells)
		{
			if(curCell.m_cellData.Row == row && curCell.m_cellData.Col == col)
			{
				return curCell;
			}
		}
		return null;
	}

}
