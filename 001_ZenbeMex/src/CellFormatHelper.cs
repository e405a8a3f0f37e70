/*
 * Derives table and cell preferred widths from raw table properties, folding in indents, half
 * border widths and padding. The table-level SetPreferredWidth reduces a points indent width by
 * half of each outer border. The cell-level SetPreferredWidth gets a width through
 * CalculateCellWidth and GetCellWidth, which turn width lexemes into PreferredWidth values through
 * GetPreferredWidthFromPrp. For header cells it then adds indents and half border widths. Point
 * results are capped at 1080, while percent cell widths are assigned unchanged.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal static class CellFormatHelper
{
	internal static void SetPreferredWidth(TableProps rawTableFormat, Table table, BorderWidthOverride leftBorderWidth, BorderWidthOverride rightBorderWidth)
	{
		Prp prpForOriginalIndent = rawTableFormat[EncryptedStrings.Get(-745882745)];
		if (prpForOriginalIndent == null)
		{
			return;
		}
		// Non-point or valueless widths skip the adjustment below and are assigned as parsed.
		PreferredWidth tableIndent = GetPreferredWidthFromPrp(prpForOriginalIndent.GetWidthLexeme());
		if (tableIndent == null)
		{
			return;
		}
		if (tableIndent.IsPoints() && tableIndent.HasValue())
		{
			double indentValue = tableIndent.Value;
			// In a visually bidirectional row the first cell's right border faces the outer left
			// edge, so the sides are swapped.
			bool isBidi = table.FirstRow.GetExpandedRowFormat().GetBidiVisual().IsOn();
			Border leftBorder = isBidi ? table.FirstRow.FirstCell.CellFormat.Borders.Right : table.FirstRow.FirstCell.CellFormat.Borders.Left;
			Border rightBorder = isBidi ? table.FirstRow.LastCell.CellFormat.Borders.Left : table.FirstRow.LastCell.CellFormat.Borders.Right;
			// Example: indent 100 with visible borders of width 2 and 4 gives 100 - 1 - 2 = 97,
			// clamped into 0 to 1080.
			tableIndent = PreferredWidth.FromPoints(MathUtil.Clamp(indentValue - GetBorderWidth(leftBorder, leftBorderWidth) / 2.0 - GetBorderWidth(rightBorder, rightBorderWidth) / 2.0, 0.0, 1080.0));
		}
		table.PreferredWidth = tableIndent;
	}

	internal static void SetPreferredWidth(CellFormat cellFormat, TableProps prpForCellW, TableProps prpForGridAfterW, TableProps[] prpsForGridAfterDeletedCells, TableCellPadding cellPaddings, bool isHeader, bool tableHasIndentSet, bool isTableAutofit)
	{
		if (isHeader && tableHasIndentSet)
		{
			// Paddings are adjusted before the width is computed, and only for header cells of a
			// table with an indent.
			AdjustPaddings(prpForCellW, cellPaddings, cellFormat);
		}
		PreferredWidth cellPreferredWidth = CalculateCellWidth(prpForCellW, prpForGridAfterW, prpsForGridAfterDeletedCells, isTableAutofit);
		if (cellPreferredWidth == null)
		{
			return;
		}
		if (cellPreferredWidth.Type == PreferredWidthType.Percent)
		{
			cellFormat.PreferredWidth = cellPreferredWidth;
			return;
		}
		double width = cellPreferredWidth.Value;
		if (isHeader)
		{
			// Each side adds its indent plus half that side's border width; an absent indent
			// property contributes 0.
			double tableIndentWidth = GetIndent(prpForCellW[EncryptedStrings.Get(-746427875)]);
			width += tableIndentWidth;
			width += GetBorderWidth(cellFormat.Borders.Left, cellPaddings.GetLeft()) / 2.0;
			double tableIndentWidth2 = GetIndent(prpForCellW[EncryptedStrings.Get(-746427397)]);
			width += tableIndentWidth2;
			width += GetBorderWidth(cellFormat.Borders.Right, cellPaddings.GetRight()) / 2.0;
		}
		// A zero or negative total leaves the cell's preferred width untouched.
		if (width > 0.0)
		{
			width = Math.Min(width, 1080.0);
			cellFormat.PreferredWidth = PreferredWidth.FromPoints(width);
		}
	}

	internal static PreferredWidth GetPreferredWidthFromPrp(TblWPrLexeme wPrLexeme)
	{
		// Any width kind other than 1 yields null, as does a negative value below.
		if (wPrLexeme.GetWidthKind() != 1)
		{
			return null;
		}
		PreferredWidth preferredWidth = null;
		TableWidth number = wPrLexeme.GetWidth();
		if (number.GetUnit() == TableWidthUnit.Twips)
		{
			double twips = number.GetValue();
			if (twips >= 0.0)
			{
				twips = PreferredWidth.SecureTwips(twips);
				preferredWidth = PreferredWidth.FromTwips(twips);
			}
		}
		else
		{
			double width = TableWidthConverter.ToPoints(number);
			if (width >= 0.0)
			{
				width = PreferredWidth.SecureWidth(width);
				preferredWidth = PreferredWidth.FromPoints(width);
			}
		}
		return preferredWidth;
	}

	/// <summary>
	/// Uses the cell's own width first; only when that is null does it fall back to the grid-after
	/// width plus the widths of deleted cells.
	/// </summary>
	private static PreferredWidth CalculateCellWidth(TableProps prpForCellW, TableProps prpForGridAfterW, TableProps[] prpsForGridAfterDeletedCells, bool isTableAutofit)
	{
		PreferredWidth cellPreferredWidth = GetCellWidth(prpForCellW, isTableAutofit);
		if (cellPreferredWidth != null)
		{
			return cellPreferredWidth;
		}
		cellPreferredWidth = GetCellWidth(prpForGridAfterW, isTableAutofit);
		if (cellPreferredWidth != null && prpsForGridAfterDeletedCells != null)
		{
			int widthSum = cellPreferredWidth.GetRawValue();
			TableProps[] array = prpsForGridAfterDeletedCells;
			foreach (TableProps prpForGridAfterDeletedCell in array)
			{
				PreferredWidth prpCellWidth = GetCellWidth(prpForGridAfterDeletedCell, isTableAutofit);
				// One missing or differently typed deleted-cell width discards the whole sum and
				// returns null.
				if (prpCellWidth == null || prpCellWidth.Type != cellPreferredWidth.Type)
				{
					return null;
				}
				widthSum += prpCellWidth.GetRawValue();
			}
			// Example: raw values 200, 50 and 30 of one type become a single width of raw value
			// 280.
			cellPreferredWidth = PreferredWidth.Convert(cellPreferredWidth.Type, widthSum);
		}
		return cellPreferredWidth;
	}

	private static PreferredWidth GetCellWidth(TableProps prpForW, bool isTableAutofit)
	{
		PreferredWidth preferredWidth = null;
		PreferredWidth preferredWidthCell = null;
		Prp prpForCellW = prpForW[EncryptedStrings.Get(-746425001)];
		if (prpForCellW != null)
		{
			preferredWidthCell = GetPreferredWidthFromPrp(prpForCellW.GetWidthLexeme());
			// Percent widths from the first property are dropped, so they never reach the
			// comparison below.
			if (preferredWidthCell != null && preferredWidthCell.Type == PreferredWidthType.Percent)
			{
				preferredWidthCell = null;
			}
		}
		Prp prpForGridAfterW = prpForW[EncryptedStrings.Get(-745882745)];
		if (prpForGridAfterW != null)
		{
			preferredWidth = GetPreferredWidthFromPrp(prpForGridAfterW.GetWidthLexeme());
			// When both widths share a type, the larger one wins.
			if (preferredWidth != null && preferredWidthCell != null && preferredWidthCell.Type == preferredWidth.Type && preferredWidth.Value < preferredWidthCell.Value)
			{
				preferredWidth = preferredWidthCell;
			}
		}
		else if (isTableAutofit)
		{
			preferredWidth = preferredWidthCell;
		}
		return preferredWidth;
	}

	private static void AdjustPaddings(TableProps prpForCellW, TableCellPadding cellPaddings, CellFormat cellFormat)
	{
		// Padding is widened only when it is already positive and the matching side's property is
		// absent.
		if (cellFormat.RightPadding > 0.0 && prpForCellW[EncryptedStrings.Get(-746429814)] == null)
		{
			cellFormat.RightPadding += GetBorderWidth(cellFormat.Borders.Right, cellPaddings.GetRight()) / 2.0;
		}
		if (cellFormat.LeftPadding > 0.0 && prpForCellW[EncryptedStrings.Get(-746429805)] == null)
		{
			cellFormat.LeftPadding += GetBorderWidth(cellFormat.Borders.Left, cellPaddings.GetLeft()) / 2.0;
		}
	}

	private static double GetBorderWidth(Border border, BorderWidthOverride defaultBorderWidth)
	{
		if (border == null || !border.IsVisible)
		{
			return 0.0;
		}
		// A non-null override replaces the border's own width, but only for a visible border.
		if (defaultBorderWidth == null)
		{
			return border.GetWidth();
		}
		return defaultBorderWidth.GetPoints();
	}

	private static double GetIndent(Prp prpForGridAfterW)
	{
		if (prpForGridAfterW == null)
		{
			return 0.0;
		}
		double indent = TableWidthConverter.GetIndent(prpForGridAfterW.GetWidthLexeme());
		// A value close to double.MinValue is treated as no indent and becomes 0.
		if (MathUtil.AreClose(indent, double.MinValue))
		{
			indent = 0.0;
		}
		return indent;
	}
}
