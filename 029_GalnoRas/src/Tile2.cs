/*
 * Pairs a row and column count with the page grid they refer to. The constructor requires both
 * counts to be at least 1 and a grid, while the default value has zeros and no grid, which IsValid
 * reports as invalid. Equality compares the counts and the grid by reference, and CreateLayout
 * asks the grid for the cell range this value describes.
 */
using System;

internal struct Tile2 : IEquatable<Tile2>
{
	private readonly int rowCount;

	private readonly int columnCount;

	private readonly PageGrid grid;

	internal Tile2(int rows, int columns, PageGrid source)
	{
		if (rows < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678622588));
		}
		if (columns < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678622537));
		}
		if (source == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678622534));
		}
		rowCount = rows;
		columnCount = columns;
		grid = source;
	}

	public bool IsValid()
	{
		if (rowCount > 0 && columnCount > 0)
		{
			return grid != null;
		}
		return false;
	}

	public int GetRowCount()
	{
		return rowCount;
	}

	public int GetColumnCount()
	{
		return columnCount;
	}

	public PageGrid GetSource()
	{
		return grid;
	}

	public IChainable CreateLayout()
	{
		return grid.GetCellByRange(this);
	}

	private static bool AreEqual(Tile2 left, Tile2 right)
	{
		if (left.rowCount == right.rowCount && left.columnCount == right.columnCount)
		{
			return ReferenceEquals(left.grid, right.grid);
		}
		return false;
	}

	public bool Equals(Tile2 other)
	{
		return AreEqual(this, other);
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
		return AreEqual(this, (Tile2)obj);
	}

	public static bool operator ==(Tile2 left, Tile2 right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(Tile2 left, Tile2 right)
	{
		return !AreEqual(left, right);
	}

	public override int GetHashCode()
	{
		// Combines the counts and the grid's hash; for 2 rows and 3 columns the first step gives
		// 794 ^ 3 = 793, and equal values share one grid reference, so their hashes agree.
		return (rowCount * 397 ^ columnCount) * 397 ^ ((grid != null) ? grid.GetHashCode() : 0);
	}

	public override string ToString()
	{
		return string.Format(StringTable.Lookup(678622547), rowCount, columnCount);
	}
}
