/*
 * Recomputes a grid for tables from documents originally loaded as Doc, Dot, DocPreWord60 or Rtf,
 * stores a value from it under key 5107, then makes each row and cell agree with the grid, row by
 * row.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal static class LegacyTableGridUpdater
{
	internal static void Apply(Table table)
	{
		if (IsLegacyFormat(table) && table.FirstRow != null)
		{
			qCx grid = qCx.e(table);
			RCx value = new RCx(grid.r());
			table.R().m(5107, value);
			UpdateRows(table, grid);
		}
	}

	internal static bool IsLegacyFormat(Node node)
	{
		// Nodes outside a Document never count as legacy.
		if (!(node.Document is Document document))
		{
			return false;
		}
		LoadFormat originalLoadFormat = document.OriginalLoadFormat;
		if (originalLoadFormat == LoadFormat.Doc || originalLoadFormat == LoadFormat.Dot || originalLoadFormat == LoadFormat.DocPreWord60 || originalLoadFormat == LoadFormat.Rtf)
		{
			return true;
		}
		return false;
	}

	private static void UpdateRows(Table table, qCx grid)
	{
		foreach (Row row in table.Rows)
		{
			grid.I(row);
			// Skipped when the row's K3 check is true or its value already equals grid.j().
			if (!(row.N().K3().V() || grid.j() == row.N().s()))
			{
				if (grid.j() != 0)
				{
					row.N().x(grid.j());
				}
				else
				{
					// A zero grid value calls EgiFM with 4250 instead of storing zero.
					row.N().EgiFM(4250);
				}
			}
			if (grid.F() != row.N().p())
			{
				row.N().m(5104, grid.F());
			}
			foreach (Cell cell in row.Cells)
			{
				int num = grid.X();
				if (num == 0)
				{
					int h = cell.O().T();
					qCx.L();
				}
				cell.O().A(num);
			}
			UpdateRowWidth(row, grid.y(), grid.p());
		}
	}

	private static void UpdateRowWidth(Row row, int width, int count)
	{
		WCx wCx = row.N();
		if (width > 0)
		{
			// Count is clamped to at least one, so 0 becomes 1.
			int value = Math.Max(1, count);
			wCx.m(5105, value);
			wCx.A();
			if (wCx.V3().Type != PreferredWidthType.Percent)
			{
				wCx.k(width);
			}
		}
		else
		{
			if (wCx.y() != 0)
			{
				wCx.m(5105, 0);
			}
			if (wCx.A() != 0)
			{
				wCx.k(0);
			}
		}
	}
}
