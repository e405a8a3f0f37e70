/*
 * Copies a detected table once, at construction, into a grid of strings keyed by row and then by
 * column, so later reads don't touch the TableArea. A table with neither an area nor a rectangle
 * is allowed and has no rows.
 */
using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors.Templates
{
	/// <summary>
	/// This class is obsolete and will be available till January 2020 (v20.1)
	/// </summary>
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
	public sealed class DocumentDataTable
	{
		private readonly Dictionary<int, Dictionary<int, string>> cells;
		private readonly string tableName;
		private readonly int pageIndex;
		private readonly Rectangle tableRectangle;

		public DocumentDataTable(string tableName, int pageIndex, TableArea tableArea, Rectangle tableRectangle)
		{
		    if (tableName == null || tableName.Trim().Length == 0)
		    {
		        throw new ArgumentException("InvalidString", "tableName");
		    }
			this.tableName = tableName.ToUpperInvariant();
			this.pageIndex = pageIndex;
			this.tableRectangle = tableRectangle;
			cells = new Dictionary<int, Dictionary<int, string>>();
		    // Both null gives an empty table; exactly one null is an error.
		    if (tableArea == null)
		    {
		        if (tableRectangle == null)
		        {
		            return;
		        }
		    }
		    if (tableArea == null || tableRectangle == null)
		    {
		        // Names tableArea when it is null, otherwise tableRectangle.
		        throw new ArgumentNullException(((tableArea == null ? "tableArea" : null)) ?? "tableRectangle");
		    }
		    for (int row = 0; row < tableArea.RowCount; row++)
			{
				cells[row] = new Dictionary<int, string>();
				for (int column = 0; column < tableArea.ColumnCount; column++)
				{
					var cell = tableArea[row, column];
					// A null cell is stored as an empty string, so every position inside the area
					// holds text; a 2×3 area yields RowCount 2 and ColumnCount 3.
					cells[row][column] = cell == null ? string.Empty : cell.TextArea.Text;
				}
			}
		}

		public string TableName
		{
		    get
		    {
		        return tableName;
		    }
		}

		public int PageIndex
		{
		    get
		    {
		        return pageIndex;
		    }
		}

		public Rectangle TableRectangle
		{
		    get
		    {
		        return tableRectangle;
		    }
		}

		public int RowCount
		{
		    get
		    {
		        return cells.Count;
		    }
		}

		public int ColumnCount
		{
		    get
		    {
		        // Reads the width of row 0, since the constructor fills every row with the same
		        // column count.
		        if (cells.Count == 0)
		        {
		            return 0;
		        }
		        return cells[0].Count;
		    }
		}

		public string this[int row, int column]
		{
		    get
		    {
		        // Out-of-range positions return null, which tells them apart from a null cell
		        // stored as an empty string; on a 2×3 table, this[5, 0] is null.
		        if (!cells.ContainsKey(row) || !cells[row].ContainsKey(column))
		        {
		            return null;
		        }
		        return cells[row][column];
		    }
		}
	}
}
