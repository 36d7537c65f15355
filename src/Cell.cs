/// <summary>
/// Grid cell that wraps its CellData (row, column, state) and the GARBAGE_DATA it holds. IsVisible
/// is true for the VISIBLE state and IsBlock for BLOCK; the setters change state only when
/// CellData is present and log an error otherwise. CopyFromCell builds a fresh CellData, so later
/// state changes do not touch the source, while it shares the same GARBAGE_DATA.
/// </summary>
public class Cell
{
	public CellData m_cellData;
	
	/// <summary>
	/// 是否显示类型分割颜色
	/// </summary>
	public bool m_isShowTypeBG;
	
	/// <summary>
	/// 剩余最后一个Cell被拆成两个
	/// </summary>
	public bool m_isSplit;
	
	/// <summary>
	/// 是否显示掩罩
	/// </summary>
	public bool m_isShowMask;

	private GARBAGE_DATA m_garbageData;

	public int Row
	{
		get
		{
			return m_cellData.Row;
		}
	}

	public int Col
	{
		get
		{
			return m_cellData.Col;
		}
	}

	public GARBAGE_DATA GarbageData
	{
		get
		{
			return m_garbageData;
		}
	}

	public bool IsVisible
	{
		get
		{
			return m_cellData.CellState == CellState.VISIBLE;
		}
	}

	public bool IsBlock
	{
		get
		{
			return m_cellData.CellState == CellState.BLOCK;
		}
	}

	#region 根据关卡数据配置

	public void FillCellData(CellData cellData)
	{
		m_cellData = cellData;
	}

	public void FillGarbageData(GARBAGE_DATA data)
	{
		m_garbageData = data;
	}
	#endregion

	public void SetVisible()
	{
		if(m_cellData != null)
		{
			m_cellData.CellState = CellState.VISIBLE;
		}
		else
		{
			Debugger.LogError("[jdoe] CellData is Null ! Can Not Set As Visible");
		}
	}

	public void SetInvisible()
	{
		if(m_cellData != null)
		{
			m_cellData.CellState = CellState.INVISIBLE;
		}
		else
		{
			Debugger.LogError("[jdoe] CellData is Null ! Can Not Set As Invisible");
		}
	}

	/// <summary>
	/// 从另一Cell中复制
	/// </summary>
	/// <param name="fromCell"></param>
	public void CopyFromCell(Cell fromCell)
	{
		// Only Row, Col, LifeNum and CellState are copied into the new CellData.
		m_cellData = new CellData();
		m_cellData.Row = fromCell.Row;
		m_cellData.Col = fromCell.Col;
		m_cellData.LifeNum = fromCell.m_cellData.LifeNum;
		m_garbageData = fromCell.GarbageData;
		m_cellData.CellState = fromCell.m_cellData.CellState;
	}
}
