using System;
using System.Collections;
using System.Collections.Generic;

using ZenbeMex.Tables;
using ZenbeMex;

/// <summary>
/// Converts table column grids to and from markup and keeps row cell widths and grid offsets
/// matching the grid, for both the final and the original revision view.
/// </summary>
internal static class TableGridConverter
{
	private const int TableGridAttr = 5103;
	private const int GridBeforeAttr = 5104;
	private const int GridAfterAttr = 5105;
	private const int TableGridOriginalAttr = 5107;
	private const int GridSpanAttr = 3900;

	#region Save

	/// <summary>
	/// Writes the current grid; when a tracked change exists, the grid before that change is nested
	/// inside it as a second grid.
	/// </summary>
	internal static void WriteTableGrid(kUR writer, Table table)
	{
		// Write column information
		int z;
		WCx flags = table.R();
		sg columns = GetTableGrid(flags.W3());
		sg newColumns = ((kUb)flags).Y() ? GetTableGrid(flags) : null;
		writer.jpiFv(YFP.O(-746531908));

		for (z = 0; z < columns.q(); z++)
		{
			writer.p(YFP.O(-746531924), YFP.O(-746531940), columns[z]);
		}

		if (newColumns != null)
		{
			writer.jpiFv(YFP.O(-746531962));
			writer.jpiFv(YFP.O(-746531908));

			for (z = 0; z < newColumns.q(); z++)
			{
				writer.p(YFP.O(-746531924), YFP.O(-746531940), newColumns[z]);
			}

			// Two closes are needed here: one for the inner grid and one for the change wrapper.
			writer.jpiFO();
			writer.jpiFO();
		}

		writer.jpiFO();
	}

	#endregion

	#region Load

	internal static void ReadTableGrid(KUb reader, WCx flags, rUb docLoaderBase)
	{
		sg columns = new sg();

		// The list is stored on the flags before it is filled, so a nested change read below can
		// copy this same grid into the revision.
		flags.m(TableGridAttr, columns);

		while (reader.t(YFP.O(-746454302)))
		{
			string s = reader.s();
			if (s == YFP.O(-746531972))
			{
				int width = 0;

				while (((TUb)reader).I())
				{
					if (reader.s() == YFP.O(-745835794))
					{
						width = reader.w(docLoaderBase);
					}
				}

				// A grid column with no width attribute is added with width 0, so the column count
				// still matches the markup.
				columns.O(width);
			}
			else if (s == YFP.O(-746531998))
			{
				ReadTableGridChange(reader, flags, docLoaderBase);
			}
			else
			{
				reader.TUbiFb();
			}
		}

		SaveOriginalTableGrid(flags);
	}

	private static void ReadTableGridChange(KUb reader, WCx flags, rUb docLoaderBase)
	{
		while (reader.t(YFP.O(-746531998)))
		{
			if (reader.s() == YFP.O(-746454302))
			{
				// This is the grid read so far for the current state; it is copied into the
				// revision before the nested grid is read in.
				sg columns = (sg)flags[TableGridAttr];
				if (((kUb)flags).U() == null)
				{
					// Creates an empty revision record when the table has none, so the nested grid
					// has somewhere to go.
					flags.X(new iCF(new WCx(), String.Empty, DateTime.MinValue));
				}

				((kUb)flags).U().c().m(TableGridAttr, columns);

				ReadTableGrid(reader, flags, docLoaderBase);
			}
			else
			{
				reader.TUbiFb();
			}
		}

		SaveOriginalTableGrid(flags);
	}

	#endregion

	#region Save/Load/Fix

	private static sg GetTableGrid(kUb flags)
	{
		return (sg)flags.n(TableGridAttr);
	}

	internal static void UpdateRowCellWidths(Row row, IList<Table> columnChanges)
	{
		Table table = row.ParentTable;

		if (!HasColumnWidths(table.R()))
		{
			// This is a table without column grid info.
			// Create this info and save it with the table.
			CreateTableGrid(table);
			columnChanges.Add(table);
		}

		// The original view is only updated when a tracked change exists, and it is done before
		// the final view.
		if (((kUb)table.R()).Y())
		{
			UpdateCellWidths(row, RevisionsView.Original);
		}

		UpdateCellWidths(row, RevisionsView.Final);
	}

	private static bool HasColumnWidths(WCx flags)
	{
		sg c = (sg)flags[TableGridAttr];
		if (c == null || c.q() == 0)
			return false;

		int i = 0;
		for (int z = 0; z < c.q(); z++)
			i += c[z];
		// A grid whose widths add up to 0 counts as missing, so it gets rebuilt from the first
		// row.
		return i > 0;
	}

	private static void UpdateCellWidths(Row row, RevisionsView view)
	{
		sg columns = (sg)row.ParentTable.R().c(TableGridAttr, view);

		// If this row is the first row of the table then resize the table to make it bigger if necessary.
		// Table grid should be at least as wide as the first row of the table.
		if (row.IsFirstRow)
		{
			ExpandTableGrid(columns, row, view);
		}

		// Index of the first grid column used by this row.
		int x = (int)row.N().c(GridBeforeAttr, view);
		UpdateRowGridOffset(columns, row, view);

		if (columns.q() > 0)
		{
			int k = x;

			foreach (Cell cell in row.Cells)
			{
				VCx cellAttrs = cell.O();
				int span = (int)cellAttrs.c(GridSpanAttr, view);
				int width = 0;
				// Clamped so a span that runs past the grid only sums the columns that exist; a
				// cell beyond the grid gets width 0.
				int end = Math.Min(k + span, columns.q());

				while (k < end)
				{
					width += columns[k++];
				}

				if (view == RevisionsView.Final)
				{
					cellAttrs.c3().F(width);
				}
				else if (cellAttrs.Y())
				{
					cellAttrs.F(width);
				}
			}
		}
	}

	private static void ExpandTableGrid(sg columns, Row row, RevisionsView view)
	{
		// Calculate how many columns this row has, most of the time it will be the same
		// as the number of columns in the table, but it can be more (for example if the user inserts
		// more cells than the table has columns, in this case we will have to create
		// the additional columns and resize the table).
		int count = (int)row.N().c(GridBeforeAttr, view) + (int)row.N().c(GridAfterAttr, view);

		foreach (Cell cell in row.Cells)
		{
			count += (int)cell.O().c(GridSpanAttr, view);
		}

		// Increase the table grid if necessary.
		if (count > columns.q())
		{
			if (row.N().D())
			{
				// Modify the widths of the existing columns to fit the new ones.
				int total = 0;

				for (int k = 0; k < columns.q(); k++)
				{
					total += columns[k];
				}

				// Clear the current column grid as we will be modifying the widths of all columns.
				columns.n();

				for (int i = 0; i < count; i++)
				{
					// Integer division may drop a remainder; for example, a total of 1000 over 3
					// columns gives 333 each, so the sum is 999.
					columns.O(total / count);
				}
			}
			else
			{
				while (count > columns.q())
				{
					// Default size for a new column.
					columns.O(360);
				}
			}
		}
	}

	private static void UpdateRowGridOffset(sg columns, Row row, RevisionsView view)
	{
		int columnCount = (int)row.N().c(GridBeforeAttr, view);
		int offset = 0;

		// Grid-before columns past the end of the grid add nothing to the offset.
		for (int i = 0; i < columnCount; i++)
		{
			if (columns.q() > i)
			{
				offset += columns[i];
			}
		}

		(view == RevisionsView.Final && ((kUb)row.N()).Y() ? (WCx)((kUb)row.N()).U().c() : row.N()).x(offset);
	}

	private static void CreateTableGrid(Table table)
	{
		sg newColumns = new sg();
		// The grid is attached first and then filled in place from the widths of the first row's
		// cells.
		table.R().m(TableGridAttr, newColumns);

		// Initialize columns from the first row of cells.
		foreach (Cell cell in table.FirstRow.Cells)
		{
			cell.O().m();
			newColumns.O(cell.O().T());
		}
	}

	private static void SaveOriginalTableGrid(WCx flags)
	{
		sg columns = (sg)flags[TableGridAttr];
		if (columns == null)
		{
			return;
		}
		// A separate copy is made so later edits to the live grid leave this snapshot unchanged.
		sg newInternal = new sg(columns.q());
		newInternal.K(columns);

		// Clone the column info and save it. This way we can use the original column info when calculating changes.
		flags.m(TableGridOriginalAttr, new RCx(newInternal));
	}

	#endregion
}
