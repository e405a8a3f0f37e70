/// <summary>
/// Holds a row and column pair that compares equal only when both match. Equals rejects null and
/// any other runtime type. The hash shifts the row left by 8 bits and adds the column. So (1, 0)
/// and (0, 256) both hash to 256; such collisions are allowed because equality still checks both
/// fields. A default instance is (0, 0).
/// </summary>
internal struct GridCell
{
	private int row;

	private int column;

	public GridCell(int row, int column)
	{
		this = default(GridCell);
		SetRow(row);
		SetColumn(column);
	}

	public int GetRow()
	{
		return row;
	}

	public void SetRow(int row)
	{
		this.row = row;
	}

	public int GetColumn()
	{
		return column;
	}

	public void SetColumn(int column)
	{
		this.column = column;
	}

	public static bool operator ==(GridCell size1, GridCell size2)
	{
		if (size1.GetRow() == size2.GetRow())
		{
			return size1.GetColumn() == size2.GetColumn();
		}
		return false;
	}

	public static bool operator !=(GridCell size1, GridCell size2)
	{
		if (size1.GetRow() == size2.GetRow())
		{
			return !(size1.GetColumn() == size2.GetColumn());
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		GridCell cell = (GridCell)obj;
		if (GetRow() == cell.GetRow())
		{
			return GetColumn() == cell.GetColumn();
		}
		return false;
	}

	public override int GetHashCode()
	{
		int num = GetRow() << 8;
		return num + GetColumn();
	}
}
