/*
 * Converts table, row and cell formatting into style objects that carry CSS-like properties, each
 * a property bag of type MC3. BuildTableStyle, BuildRowStyle and BuildCellStyle each create a
 * fresh MC3, fill it from the model and its context objects, and return it to the caller. The
 * private helpers turn integer paddings into point values and subtract half border widths when
 * border compensation is requested. All of them go through GetHalfBorderWidth for that arithmetic.
 */
using System;
using ZenbeMex;
using ZenbeMex.Saving;
using ZenbeMex.Tables;

internal static class TableCssBuilder
{
	/// <summary>
	/// Steps run in order: width, vertical alignment, paddings, borders, then vertical-text styles.
	/// Later border steps overwrite earlier choices, so skipOuterBorders wins over compensation.
	/// </summary>
	internal static MC3 BuildCellStyle(uUG tableContext, mUG cellContext, HtmlElementSizeOutputMode sizeMode, bool skipOuterBorders, bool exportExtendedStyles, bool compensateBorders, bool writeAllPaddings)
	{
		MC3 style = new MC3();
		VCx cellFormat = cellContext.e().t3();
		Cell cell = cellContext.N();
		Row row = cell?.ParentRow;
		PreferredWidthType widthType;
		double width;
		// A percent width is dropped when cellContext.M() exceeds 1. Otherwise a Points width is
		// written only when sizeMode is None, a Percent width only when it is not None, and any
		// other type writes nothing.
		if (cellContext.M() <= 1 || cellFormat.r().Type != PreferredWidthType.Percent)
		{
			widthType = cellFormat.r().Type;
			if (widthType != PreferredWidthType.Percent)
			{
				if (widthType == PreferredWidthType.Points && sizeMode == HtmlElementSizeOutputMode.None)
				{
					// A non-positive content width, such as one consumed entirely by padding and
					// borders, writes no width.
					width = GetContentWidth(cellFormat, compensateBorders);
					if (width > 0.0)
					{
						style.m(YFP.O(-745882745), width, wC3.Point);
					}
				}
			}
			else if (sizeMode != HtmlElementSizeOutputMode.None)
			{
				style.b(YFP.O(-745882745), cellFormat.r().Value);
			}
		}
		style.v(YFP.O(-746423285), ZCe.H(cellFormat.H()));
		// Padding arguments run top, right, bottom, left. Only the right and left ones are reduced
		// by half border widths.
		AddPaddings(Ru.a3(cellFormat.K()), GetPadding(cellFormat.U(), cellFormat.S(), compensateBorders), Ru.a3(cellFormat.I()), GetPadding(cellFormat.V(), cellFormat.k(), compensateBorders), writeAllPaddings, style);
		if (exportExtendedStyles)
		{
			AddPaddingOverrides(cellFormat, style);
		}
		nCE.d(cellFormat.d3(), style);
		Border topBorder = cellFormat.l();
		Border bottomBorder = cellFormat.x();
		Border leftBorder = cellFormat.k();
		Border rightBorder = cellFormat.S();
		// For an edge cell whose own border equals Border.M, the matching row border takes its
		// place. Row is non-null here because cell is non-null.
		if (compensateBorders && cell != null)
		{
			if (row.IsFirstRow && Border.M.Equals(topBorder))
			{
				topBorder = row.RowFormat.Borders.Top;
			}
			if (row.IsLastRow && Border.M.Equals(bottomBorder))
			{
				bottomBorder = row.RowFormat.Borders.Bottom;
			}
			if (cell.IsFirstCell && Border.M.Equals(leftBorder))
			{
				leftBorder = row.RowFormat.Borders.Left;
			}
			if (cell.IsLastCell && Border.M.Equals(rightBorder))
			{
				rightBorder = row.RowFormat.Borders.Right;
			}
		}
		// This runs after compensation, so outer edges are cleared even if a row border was just
		// substituted.
		if (skipOuterBorders && cell != null)
		{
			if (row.IsFirstRow)
			{
				topBorder = null;
			}
			if (row.IsLastRow)
			{
				bottomBorder = null;
			}
			if (cell.IsFirstCell)
			{
				leftBorder = null;
			}
			if (cell.IsLastCell)
			{
				rightBorder = null;
			}
		}
		bool isBidi = cell?.n().Bidi ?? false;
		// The alt borders start as copies of the primary ones. They differ only when the extended
		// branch below replaces them with the cell's own values from cellContext.u.
		Border altTopBorder = topBorder;
		Border altBottomBorder = bottomBorder;
		Border altLeftBorder = leftBorder;
		Border altRightBorder = rightBorder;
		ZCu borderOptions = new ZCu();
		if (exportExtendedStyles)
		{
			borderOptions.g(true);
			if (tableContext.l() != null && !tableContext.l().AllowCellSpacing && !skipOuterBorders && !tableContext.o() && tableContext.l().FirstRow != null)
			{
				borderOptions.Y(true);
				Border insideBorder = row != null ? (Border)((aX)row).aXiFv(4090) : null;
				Border ownTopBorder = cellContext.u(3110);
				Border ownBottomBorder = cellContext.u(3130);
				// The swap happens only when the row's entry 4090 exists, insideBorder.s() is
				// true, and an interior top or bottom edge has no border of its own.
				if (insideBorder != null && insideBorder.s() && ((!row.IsFirstRow && ownTopBorder == null) || (!row.IsLastRow && ownBottomBorder == null)))
				{
					altTopBorder = ownTopBorder;
					altBottomBorder = ownBottomBorder;
					altLeftBorder = cellContext.u(3120);
					altRightBorder = cellContext.u(3140);
					borderOptions.M(true);
					borderOptions.N(true);
				}
			}
			else
			{
				borderOptions.e(true);
			}
		}
		GCu.O(style, topBorder, leftBorder, bottomBorder, rightBorder, altTopBorder, altLeftBorder, altBottomBorder, altRightBorder, isBidi, borderOptions, true);
		// Needs a cell because the vertical-text styles read the cell's row height.
		if (IsVerticalText(cellFormat) && cell != null)
		{
			AddVerticalTextStyles(style, cell);
			if (cellFormat.a() == TextOrientation.Upward)
			{
				// The same 180-degree rotation value is written under four separate keys.
				PC3 rotation = new PC3(new VU9[1] { new RU9(180.0) });
				style.u(YFP.O(-745914888), YFP.O(-745953983), rotation);
				style.u(YFP.O(-745830396), YFP.O(-745953983), rotation);
				style.u(YFP.O(-745915392), YFP.O(-745953983), rotation);
				style.u(YFP.O(-745914923), YFP.O(-745953983), rotation);
			}
		}
		return style;
	}

	/// <summary>
	/// Returns true for every orientation except Horizontal and HorizontalRotatedFarEast.
	/// </summary>
	internal static bool IsVerticalText(VCx cellFormat)
	{
		if (cellFormat.a() != TextOrientation.Horizontal)
		{
			return cellFormat.a() != TextOrientation.HorizontalRotatedFarEast;
		}
		return false;
	}

	internal static void AddVerticalTextStyles(MC3 style, Cell cell)
	{
		// The orientation comes from the cell itself, cell.O().t3(), rather than from the format
		// passed to BuildCellStyle.
		TextOrientation orientation = cell.O().t3().a();
		style.v(YFP.O(-746425263), SC3.X(orientation));
		// Alignment keys are added only for Downward, Upward and VerticalFarEast. Top and Center
		// alignment add extra keys, while Bottom adds none.
		if (orientation == TextOrientation.Downward || orientation == TextOrientation.Upward || orientation == TextOrientation.VerticalFarEast)
		{
			style.v(YFP.O(-745916092), YFP.O(-745916085));
			CellVerticalAlignment verticalAlignment = cell.O().t3().H();
			if (verticalAlignment == CellVerticalAlignment.Top)
			{
				style.v(YFP.O(-746427869), YFP.O(-745969139));
			}
			else if (verticalAlignment == CellVerticalAlignment.Center)
			{
				style.v(YFP.O(-746427869), YFP.O(-745969139));
				style.v(YFP.O(-746427896), YFP.O(-745969139));
			}
		}
		// Always writes the parent row's Height as points, whatever its height rule.
		style.m(YFP.O(-745882753), cell.ParentRow.RowFormat.Height, wC3.Point);
	}

	internal static MC3 BuildRowStyle(OUG rowContext)
	{
		MC3 style = new MC3();
		RowFormat rowFormat = rowContext.m().RowFormat;
		// MinValue acts as "no height", so the check below skips writing. For example, if I() is 0
		// and HeightRule is not Auto with Height 20, the row gets 20pt; under Auto nothing is
		// written.
		double height = double.MinValue;
		if (rowContext.I() > 0.0)
		{
			height = rowContext.I();
		}
		else if (rowFormat.HeightRule != ZenbeMex.HeightRule.Auto)
		{
			height = rowFormat.Height;
		}
		if (height > 0.0)
		{
			style.m(YFP.O(-745882753), height, wC3.Point);
		}
		return style;
	}

	internal static MC3 BuildTableStyle(uUG tableContext, double leftIndent, HtmlElementSizeOutputMode sizeMode, bool useUniformBorder, bool exportExtendedStyles, bool resetPadding)
	{
		MC3 style = new MC3();
		Table table = tableContext.l();
		PreferredWidth preferredWidth = table.PreferredWidth;
		// Width handling is skipped entirely when K() is true. Otherwise points are used only with
		// sizeMode None, and percent only otherwise.
		if (!preferredWidth.K())
		{
			if (preferredWidth.I() && sizeMode == HtmlElementSizeOutputMode.None)
			{
				double width = preferredWidth.Value;
				if (preferredWidth.T())
				{
					// For example, a 300pt width with 2pt and 4pt outer borders becomes 300 + 1 +
					// 2 = 303.
					width = width + GetHalfBorderWidth(table.FirstRow.FirstCell.CellFormat.Borders.Left) + GetHalfBorderWidth(table.FirstRow.LastCell.CellFormat.Borders.Right);
				}
				style.m(YFP.O(-745882745), width, wC3.Point);
			}
			else if (preferredWidth.V() && sizeMode != HtmlElementSizeOutputMode.None)
			{
				style.b(YFP.O(-745882745), preferredWidth.Value);
			}
		}
		WCx rowFormat = table.FirstRow.N().o3();
		// When J() or G() holds, the table floats and its four distances become margins. Otherwise
		// its alignment sets the left and right margins.
		if (rowFormat.J() || rowFormat.G())
		{
			string floatValue;
			switch (rowFormat.w3())
			{
			case ZenbeMex.Drawing.HorizontalAlignment.Center:
				// With h() set, the float side for Center is the same value Right uses.
				floatValue = (rowFormat.h() ? YFP.O(-746005042) : YFP.O(-745915358));
				break;
			case ZenbeMex.Drawing.HorizontalAlignment.Right:
				floatValue = YFP.O(-746005042);
				break;
			default:
				floatValue = YFP.O(-745915358);
				break;
			}
			style.v(YFP.O(-745938243), floatValue);
			double distanceLeft = Ru.a3(rowFormat.U());
			double distanceRight = Ru.a3(rowFormat.V());
			double distanceTop = Ru.a3(rowFormat.K());
			double distanceBottom = Ru.a3(rowFormat.I());
			style.M(distanceTop, distanceRight, distanceBottom, distanceLeft);
		}
		else
		{
			VU9 marginLeft;
			VU9 marginRight;
			switch (rowFormat.s3())
			{
			case TableAlignment.Left:
				marginLeft = new RUX(leftIndent, wC3.Point);
				marginRight = VU9.u;
				break;
			case TableAlignment.Center:
				marginLeft = VU9.M;
				marginRight = VU9.M;
				break;
			case TableAlignment.Right:
				marginLeft = VU9.M;
				marginRight = VU9.u;
				break;
			default:
				// Alignments other than Left, Center and Right throw.
				throw new InvalidOperationException(YFP.O(-746548173));
			}
			// When h() is true the left and right margins are exchanged, so Left alignment puts
			// leftIndent on the right side.
			if (rowFormat.h())
			{
				VU9 swap = marginLeft;
				marginLeft = marginRight;
				marginRight = swap;
			}
			// The margins are passed in top, right, bottom, left order.
			style.Y(VU9.u, marginRight, VU9.u, marginLeft);
		}
		if (table.AllowCellSpacing)
		{
			style.v(YFP.O(-746427682), YFP.O(-746486481));
			// The style receives twice the cell spacing, e.g. 1.5 becomes 3.
			style.m(YFP.O(-746427758), GetDoubledCellSpacing(table), wC3.Point);
			if (table.FirstRow != null)
			{
				BorderCollection rowBorders = table.FirstRow.RowFormat.Borders;
				ZCu borderOptions = new ZCu();
				if (exportExtendedStyles)
				{
					borderOptions.g(true);
					borderOptions.e(true);
				}
				GCu.O(style, rowBorders.Top, rowBorders.Left, rowBorders.Bottom, rowBorders.Right, rowBorders.Top, rowBorders.Left, rowBorders.Bottom, rowBorders.Right, table.Bidi, borderOptions, false);
			}
		}
		else
		{
			style.v(YFP.O(-746427682), YFP.O(-746486472));
			if (useUniformBorder)
			{
				if (table.FirstRow != null && table.FirstRow.FirstCell != null)
				{
					Border border = table.FirstRow.FirstCell.CellFormat.Borders.Top;
					ZCu borderOptions = new ZCu();
					if (exportExtendedStyles)
					{
						borderOptions.g(true);
						borderOptions.e(true);
					}
					// One border, the first cell's top, is applied to all eight border slots.
					GCu.O(style, border, border, border, border, border, border, border, border, table.Bidi, borderOptions, false);
				}
			}
			else if (!tableContext.o() && table.FirstRow != null)
			{
				BorderCollection rowBorders = table.FirstRow.RowFormat.Borders;
				ZCu borderOptions = new ZCu();
				if (exportExtendedStyles)
				{
					borderOptions.g(true);
				}
				borderOptions.N(true);
				borderOptions.Y(true);
				// Primary borders are null here, so only the alternate slots carry the first row's
				// borders.
				GCu.O(style, null, null, null, null, rowBorders.Top, rowBorders.Left, rowBorders.Bottom, rowBorders.Right, table.Bidi, borderOptions, false);
			}
		}
		// Inside borders are read from the first row, so this step assumes FirstRow is non-null.
		if (exportExtendedStyles && !table.AllowCellSpacing)
		{
			ZCu insideOptions = new ZCu();
			insideOptions.g(true);
			insideOptions.Y(true);
			Border horizontalBorder = table.FirstRow.N().u3();
			if (horizontalBorder != null)
			{
				GCu.M(style, horizontalBorder, BorderType.Horizontal, insideOptions);
			}
			Border verticalBorder = table.FirstRow.N().g3();
			if (verticalBorder != null)
			{
				GCu.M(style, verticalBorder, BorderType.Vertical, insideOptions);
			}
		}
		if (resetPadding)
		{
			// Zero padding is written after everything else, replacing any earlier padding on the
			// table style.
			style.T(0.0, 0.0, 0.0, 0.0);
		}
		return style;
	}

	internal static double GetDoubledCellSpacing(Table table)
	{
		return table.CellSpacing * 2.0;
	}

	private static void AddPaddings(double top, double right, double bottom, double left, bool writeAll, MC3 style)
	{
		// A side is written when writeAll is set or YJ.Y returns false for its value. When all
		// four qualify, one four-value call replaces four separate writes.
		bool hasTop = writeAll || !YJ.Y(top);
		bool hasRight = writeAll || !YJ.Y(right);
		bool hasBottom = writeAll || !YJ.Y(bottom);
		bool hasLeft = writeAll || !YJ.Y(left);
		if (hasTop && hasRight && hasBottom && hasLeft)
		{
			style.T(top, right, bottom, left);
			return;
		}
		if (hasTop)
		{
			style.m(YFP.O(-746423045), top, wC3.Point);
		}
		if (hasRight)
		{
			style.m(YFP.O(-746427397), right, wC3.Point);
		}
		if (hasBottom)
		{
			style.m(YFP.O(-746422514), bottom, wC3.Point);
		}
		if (hasLeft)
		{
			style.m(YFP.O(-746427875), left, wC3.Point);
		}
	}

	/// <summary>
	/// For example, a converted padding of 1.0 with a 3pt-per-GCu.Y visible border gives 1.0 − 1.5,
	/// clamped to 0.
	/// </summary>
	private static double GetPadding(int padding, Border border, bool compensateBorder)
	{
		double result = Ru.a3(padding);
		if (compensateBorder)
		{
			result -= GetHalfBorderWidth(border);
			result = Math.Max(result, 0.0);
		}
		return result;
	}

	/// <summary>
	/// Null or invisible borders contribute 0. A visible border contributes half of GCu.Y's value,
	/// e.g. 3 gives 1.5.
	/// </summary>
	private static double GetHalfBorderWidth(Border border)
	{
		if (border != null)
		{
			return (border.IsVisible ? (GCu.Y(border) / 2f) : 0f);
		}
		return 0f;
	}

	/// <summary>
	/// Only computed when r().I() and r().T() both hold, otherwise 0. For example, a 100 width with
	/// paddings 5 and 5 and half borders 1 and 1 gives 88.
	/// </summary>
	private static double GetContentWidth(VCx cellFormat, bool compensateBorders)
	{
		double width = 0.0;
		if (cellFormat.r().I() && cellFormat.r().T())
		{
			width = cellFormat.r().Value;
			width = width - GetPadding(cellFormat.V(), cellFormat.k(), compensateBorders) - GetPadding(cellFormat.U(), cellFormat.S(), compensateBorders) - GetHalfBorderWidth(cellFormat.k()) - GetHalfBorderWidth(cellFormat.S());
		}
		return Math.Max(width, 0.0);
	}

	private static void AddPaddingOverrides(VCx cellFormat, MC3 style)
	{
		// The sides are handled in top, right, bottom, left order, each paired with the border on
		// the same side.
		AddPaddingIfCoveredByBorder(cellFormat.K(), cellFormat.l(), YFP.O(-746429854), style);
		AddPaddingIfCoveredByBorder(cellFormat.U(), cellFormat.S(), YFP.O(-746429814), style);
		AddPaddingIfCoveredByBorder(cellFormat.I(), cellFormat.x(), YFP.O(-746429766), style);
		AddPaddingIfCoveredByBorder(cellFormat.V(), cellFormat.k(), YFP.O(-746429805), style);
	}

	/// <summary>
	/// Writes only a nonzero padding that half the border width equals or exceeds. For example, a
	/// 2pt border (half 1) covers a padding converting to 1 but not one converting to 1.5.
	/// </summary>
	private static void AddPaddingIfCoveredByBorder(int padding, Border border, string propertyName, MC3 style)
	{
		if (padding != 0)
		{
			double value = Ru.a3(padding);
			if (GetHalfBorderWidth(border) >= value)
			{
				style.m(propertyName, value, wC3.Point);
			}
		}
	}
}
