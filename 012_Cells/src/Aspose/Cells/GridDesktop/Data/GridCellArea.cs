using System;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// Represents a cell area in a worksheet.
	/// </summary>
	[Serializable]
	public class GridCellArea
	{
		/// <summary>
		/// Represents the start row of the area. 
		/// </summary>
		public int StartRow = 0;
		/// <summary>
		/// Represents the end row of the area. 
		/// </summary>
		public int EndRow = 0;
		/// <summary>
		/// Represents the start column of the area. 
		/// </summary>
		public int StartColumn = 0;
		/// <summary>
		/// Represents the end column of the area. 
		/// </summary>
		public int EndColumn = 0;

		/// <summary>
		/// With all four fields left at zero, the area is the single cell at row 0, column 0.
		/// </summary>
		public GridCellArea()
		{
		}

		internal GridCellArea(CellAreaBounds area)
		{
			this.StartRow = area.StartRow;
			this.StartColumn = area.StartColumn;
			this.EndRow = area.EndRow;
			this.EndColumn = area.EndColumn;
		}

		public override bool Equals(object obj)
		{
			GridCellArea area = obj as GridCellArea;
			if (area != null)
			{
				return (area.StartRow == StartRow
					&& area.StartColumn == StartColumn
					&& area.EndRow == EndRow
					&& area.EndColumn == EndColumn);
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Equal areas give equal hashes, but different areas can share one. For example,
			// StartRow 1, StartColumn 2, EndRow 3, EndColumn 4 gives 65536 + 512 + 3 + 4 = 66055.
			return this.StartRow * 65536 + this.StartColumn * 256 + this.EndRow + this.EndColumn;
		}

		internal CellAreaBounds ToNative()
		{
			// Copies into a new bounds object, so later edits to this area do not affect the copy.
			CellAreaBounds area = new CellAreaBounds();
			area.StartRow = this.StartRow;
			area.StartColumn = this.StartColumn;
			area.EndRow = this.EndRow;
			area.EndColumn = this.EndColumn;
			return area;
		}

		internal bool ContainsPosition(int row, int column)
		{
			// Both ends are inclusive, so a cell on the area's edge counts as inside.
			if ((row >= this.StartRow) && (row <= this.EndRow) && (column >= this.StartColumn) && (column <= this.EndColumn))
				return true;
			else
				return false;
		}
	}
}
