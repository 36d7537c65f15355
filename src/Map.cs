/*
 * Holds the grid's cells and answers questions about the garbage still on it. CreateMap appends
 * one Cell per row and column in row-major order, each filled with the map data's CellData.
 * ExistCells filters the VISIBLE cells on every read, and the two garbage queries count or list
 * their types.
 */
using System.Collections.Generic;

public class Map
{
	/// <summary>
	/// 所有的格子 = 地图大小
	/// </summary>
	public List<Cell> AllCells
	{
		get
		{
			return m_allCells;
		}
	}

	/// <summary>
	/// 当前地图中存在的格子
	/// </summary>
	public List<Cell> ExistCells
	{
		get
		{
			return AllCells.FindAll(x=>x.IsVisible);
		}
	}
	private List<Cell> m_allCells = new List<Cell>();

	public void CreateMap(MapData mapData)
	{
		//创建地图中的所有格子
		for(int i = 0; i < mapData.Row; ++i)
		{
			for(int j = 0; j < mapData.Column; ++j)
			{
				Cell cell = new Cell();
				cell.FillCellData(mapData.FindCellData(i,j));
				m_allCells.Add(cell);
			}
		}
	}
	//查看当前地图中剩余垃圾类型及其数量
	public Dictionary<GarbageType,int> GetRemainGarbageType()
	{
		Dictionary<GarbageType,int> garbageDic = new Dictionary<GarbageType, int>();
		foreach(Cell info in ExistCells)
		{
			GarbageType type = (GarbageType)info.GarbageData.TYPE;
			if(!garbageDic.ContainsKey(type))
			{
				garbageDic.Add(type,0);
			}
			// Example: visible cells of types A, A, B give {A: 2, B: 1}.
			garbageDic[type] += 1;
		}
		return garbageDic;
	}
	
	public Cell FindCell(int row,int col)
	{
		// Returns null when no cell has those coordinates.
		return m_allCells.Find(x=>x.m_cellData.Row == row && x.m_cellData.Col == col);
	}
	
	//查看当前地图中剩余垃圾类型
	public List<GarbageType> GetRemainGarbageTypeList()
	{
		List<GarbageType> garbageTypes = new List<GarbageType>();
		foreach(Cell info in ExistCells)
		{
			GarbageType type = (GarbageType)info.GarbageData.TYPE;
			if(!garbageTypes.Contains(type))
			{
				garbageTypes.Add(type);
			}
		}
		return garbageTypes;
	}
}
