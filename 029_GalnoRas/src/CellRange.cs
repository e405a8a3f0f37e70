/*
 * Represents a rectangle of grid cells from a start address to an end address, and moves around
 * and grows it on the PageGrid reached through the source collection. Neighbour lookups, corners,
 * width, height and area all come from the start and end addresses, and a range whose start equals
 * its end counts as one cell. ExtendDown and ExtendRight create CellNavigator objects for the new
 * cells and register each with the grid through SetCell. Only after that do they move the end
 * address. The cell style is created on first request and seeded from the grid's border.
 */
using System;
using System.Collections.Generic;

internal sealed class CellRange : IChainable
{
	private readonly SequenceCollection source;

	private Tile2 start;

	private Tile2 end;

	private TableDataCellElement style;

	public Tile2 GetAddress()
	{
		return this.GetStart();
	}

	public PageGrid GetGrid()
	{
		return this.source.Source();
	}

	/// <summary>
	/// Returns the cell to the left of the start, or null when the start is in column 1.
	/// </summary>
	public IChainable PreviousColumn()
	{
		IChainable cell;
		if (this.GetStart().GetColumnCount() == 1)
		{
			cell = null;
		}
		else
		{
			cell = this.GetGrid().GetCell(this.GetStart().GetRowCount(), this.GetStart().GetColumnCount() - 1);
		}
		return cell;
	}

	/// <summary>
	/// Returns the cell to the right of the start, or null when the start is already in the grid's
	/// last column.
	/// </summary>
	public IChainable Clone()
	{
		IChainable cell;
		if (this.GetStart().GetColumnCount() == this.GetGrid().GetColumnCount())
		{
			cell = null;
		}
		else
		{
			cell = this.GetGrid().GetCell(this.GetStart().GetRowCount(), this.GetStart().GetColumnCount() + 1);
		}
		return cell;
	}

	/// <summary>
	/// Returns the cell above the start, or null when the start is in row 1.
	/// </summary>
	public IChainable Reverse()
	{
		IChainable cell;
		if (this.GetStart().GetRowCount() == 1)
		{
			cell = null;
		}
		else
		{
			cell = this.GetGrid().GetCell(this.GetStart().GetRowCount() - 1, this.GetStart().GetColumnCount());
		}
		return cell;
	}

	/// <summary>
	/// Returns the cell below the start, or null when the start is in the grid's last row.
	/// </summary>
	public IChainable Normalize()
	{
		IChainable cell;
		if (this.GetStart().GetRowCount() == this.GetGrid().GetRowCount())
		{
			cell = null;
		}
		else
		{
			cell = this.GetGrid().GetCell(this.GetStart().GetRowCount() + 1, this.GetStart().GetColumnCount());
		}
		return cell;
	}

	public bool IsMultiCell()
	{
		return this.GetStart() != this.GetEnd();
	}

	public Tile2 GetStart()
	{
		return this.start;
	}

	private void SetStart(Tile2 value)
	{
		this.start = value;
	}

	/// <summary>
	/// The top-right corner pairs the start row with the end column; for a single cell it is the
	/// start itself.
	/// </summary>
	public Tile2 GetTopRight()
	{
		Tile2 result;
		if (!this.IsMultiCell())
		{
			result = this.GetStart();
		}
		else
		{
			result = this.GetGrid().GetRange(this.GetStart().GetRowCount(), this.GetEnd().GetColumnCount());
		}
		return result;
	}

	public Tile2 GetEnd()
	{
		return this.end;
	}

	private void SetEnd(Tile2 value)
	{
		this.end = value;
	}

	/// <summary>
	/// The bottom-left corner pairs the end row with the start column; for a single cell it is the
	/// start itself.
	/// </summary>
	public Tile2 GetBottomLeft()
	{
		Tile2 result;
		if (!this.IsMultiCell())
		{
			result = this.GetStart();
		}
		else
		{
			result = this.GetGrid().GetRange(this.GetEnd().GetRowCount(), this.GetStart().GetColumnCount());
		}
		return result;
	}

	public int GetWidth()
	{
		int result;
		if (!this.IsMultiCell())
		{
			result = 1;
		}
		else
		{
			// The bottom-left column equals the start column, so start column 2 and end column 4
			// give a width of 4 - 2 + 1 = 3.
			result = this.GetEnd().GetColumnCount() - this.GetBottomLeft().GetColumnCount() + 1;
		}
		return result;
	}

	public int GetHeight()
	{
		int result;
		if (!this.IsMultiCell())
		{
			result = 1;
		}
		else
		{
			result = this.GetEnd().GetRowCount() - this.GetStart().GetRowCount() + 1;
		}
		return result;
	}

	public int GetArea()
	{
		if (!this.IsMultiCell())
		{
			return 1;
		}
		int num = this.GetEnd().GetColumnCount();
		int num2 = num - this.GetStart().GetColumnCount() + 1;
		int num3 = this.GetEnd().GetRowCount();
		int num4 = num3 - this.GetStart().GetRowCount() + 1;
		// Example: start at row 1, column 2 and end at row 3, column 4 give 3 columns times 3
		// rows, which is 9.
		return num2 * num4;
	}

	public int ExtendDown(int num)
	{
		if (num < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678622380));
		}
		int num2 = this.GetGrid().GetRowCount();
		Tile2 corner = this.GetBottomLeft();
		// The request is capped at the rows left below the range, and 0 is returned with nothing
		// changed when the range already touches the last row. Example: a grid of 5 rows, end row
		// 2 and a request of 10 add 3 rows.
		int num3 = num2 - corner.GetRowCount();
		if (num3 < num)
		{
			num = num3;
		}
		if (num == 0)
		{
			return num;
		}
		List<CellNavigator> list = new List<CellNavigator>(this.GetWidth() * num);
		// The end address stays the same inside the loop, so GetBottomLeft and GetWidth give the
		// same values on every pass, and new rows count from the old bottom row plus one.
		for (int i = 1; i <= num; i++)
		{
			for (int j = 0; j < this.GetWidth(); j++)
			{
				CellRange owner = this;
				PageGrid grid = this.GetGrid();
				corner = this.GetBottomLeft();
				int row = corner.GetRowCount() + i;
				corner = this.GetBottomLeft();
				CellNavigator value = new CellNavigator(owner, grid.GetRange(row, corner.GetColumnCount() + j));
				list.Add(value);
			}
		}
		List<CellNavigator> list2 = list;
		foreach (CellNavigator value2 in list2)
		{
			this.GetGrid().SetCell(value2);
		}
		// The last navigator added is the new bottom-right cell, which becomes the end.
		this.SetEnd(list[list.Count - 1].GetAddress());
		return num;
	}

	public int ExtendRight(int num)
	{
		if (num < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678622393));
		}
		int num2 = this.GetGrid().GetColumnCount();
		Tile2 corner = this.GetTopRight();
		// Capped the same way, by the columns left to the right of the top-right corner.
		int num3 = num2 - corner.GetColumnCount();
		if (num3 < num)
		{
			num = num3;
		}
		if (num == 0)
		{
			return num;
		}
		List<CellNavigator> list = new List<CellNavigator>(this.GetHeight() * num);
		for (int i = 1; i <= num; i++)
		{
			for (int j = 0; j < this.GetHeight(); j++)
			{
				CellRange owner = this;
				PageGrid grid = this.GetGrid();
				corner = this.GetTopRight();
				int row = corner.GetRowCount() + j;
				corner = this.GetTopRight();
				CellNavigator value = new CellNavigator(owner, grid.GetRange(row, corner.GetColumnCount() + i));
				list.Add(value);
			}
		}
		List<CellNavigator> list2 = list;
		foreach (CellNavigator value2 in list2)
		{
			this.GetGrid().SetCell(value2);
		}
		// Columns form the outer loop and rows the inner one, so the last navigator sits in the
		// bottom row of the new last column, which is the new bottom-right cell.
		this.SetEnd(list[list.Count - 1].GetAddress());
		return num;
	}

	internal CellRange(SequenceCollection source, Tile2 start, Tile2 end)
	{
		this.source = source;
		this.SetStart(start);
		this.SetEnd(end);
	}

	/// <summary>
	/// A single-cell range: start and end are the same address.
	/// </summary>
	internal CellRange(SequenceCollection source, Tile2 start) : this(source, start, start)
	{
	}

	public TableDataCellElement GetStyle()
	{
		// Built once; the grid's border, if there is one, is passed to the style's handler only at
		// this first creation.
		if (this.style == null)
		{
			this.style = new TableDataCellElement();
			if (this.source.Source().GetBorder() != null)
			{
				((IHandler)this.style).Handle(this.source.Source().GetBorder());
			}
		}
		return this.style;
	}
}
