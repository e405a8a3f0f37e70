/*
 * Builds MLa style objects for HTML tables from table, row and cell formatting. CreateTableStyle
 * sets width, placement margins, spacing and outer borders; CreateRowStyle sets row height;
 * CreateCellStyle sets width, alignment, paddings, borders and rotated text. Paddings and widths
 * can be reduced by half the adjoining visible border width, with each such result clamped at
 * zero.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Properties;
using ZenbeMex.Saving;
using ZenbeMex.Tables;

namespace ZenbeMex.Saving
{
	internal static class HtmlTableStyleBuilder
	{
		internal static MLa CreateCellStyle(mwa cellInfo, HtmlElementSizeOutputMode sizeMode, bool skipOuterBorders, bool exactBorders, bool subtractBorders)
		{
			MLa style = new MLa();
			zcb format = cellInfo.i().da();
			// Width is written only when cellInfo.l() is at most 1 or the preferred width is not a
			// percent. A percent is written unless sizeMode is None; points only for sizeMode All
			// and a positive content width.
			if (cellInfo.l() <= 1 || format.A().Type != PreferredWidthType.Percent)
			{
				PreferredWidthType widthType = format.A().Type;
				if (widthType == PreferredWidthType.Percent)
				{
					if (sizeMode != HtmlElementSizeOutputMode.None)
					{
						style.g(iEb.i(-612939506), format.A().Value);
					}
				}
				else if (widthType == PreferredWidthType.Points && sizeMode == HtmlElementSizeOutputMode.All)
				{
					double num = HtmlTableStyleBuilder.GetContentWidth(format, subtractBorders);
					if (num > 0.0)
					{
						style.h(iEb.i(-612939506), num, gMa.Pt);
					}
				}
			}
			style.b(iEb.i(-612481173), sTa.G(format.H()));
			// Top and bottom paddings are converted unchanged; left and right lose half their
			// visible border when subtractBorders is set.
			double top = Ag.Ga(format.p());
			double right = HtmlTableStyleBuilder.GetPadding(format.s(), format.N(), subtractBorders);
			double bottom = Ag.Ga(format.q());
			double left = HtmlTableStyleBuilder.GetPadding(format.r(), format.M(), subtractBorders);
			HtmlTableStyleBuilder.AddPaddings(top, right, bottom, left, style);
			if (exactBorders)
			{
				HtmlTableStyleBuilder.AddBorderPaddings(format, style);
			}
			zRa.a(format.aa(), style);
			Border border = format.K();
			Border border2 = format.L();
			Border border3 = format.M();
			Border border4 = format.N();
			// skipOuterBorders drops the top border in the first row, the bottom in the last row,
			// the left in the first cell and the right in the last cell. uRa.h takes them in top,
			// left, bottom, right order.
			if (skipOuterBorders && cellInfo.j() != null)
			{
				if (cellInfo.j().ParentRow.IsFirstRow)
				{
					border = null;
				}
				if (cellInfo.j().ParentRow.IsLastRow)
				{
					border2 = null;
				}
				if (cellInfo.j().IsFirstCell)
				{
					border3 = null;
				}
				if (cellInfo.j().IsLastCell)
				{
					border4 = null;
				}
			}
			uRa.h(style, border, border3, border2, border4, false, cellInfo.j() != null && cellInfo.j().e().Bidi, exactBorders, true);
			if (HtmlTableStyleBuilder.HasRotatedText(format) && cellInfo.j() != null)
			{
				HtmlTableStyleBuilder.AddRotatedTextStyle(style, cellInfo.j());
				// Upward text also gets the same 180 rotation value under four property names.
				if (format.G() == TextOrientation.Upward)
				{
					nMa rotation = new nMa(new lJa(180.0));
					style.j(iEb.i(-612903554), iEb.i(-613125717), rotation);
					style.j(iEb.i(-612993573), iEb.i(-613125717), rotation);
					style.j(iEb.i(-612903658), iEb.i(-613125717), rotation);
					style.j(iEb.i(-612903579), iEb.i(-613125717), rotation);
				}
			}
			return style;
		}

		internal static bool HasRotatedText(zcb format)
		{
			// Every orientation other than the two horizontal ones counts as rotated.
			return format.G() != TextOrientation.Horizontal && format.G() != TextOrientation.HorizontalRotatedFarEast;
		}

		internal static void AddRotatedTextStyle(MLa style, ZenbeMex.Tables.Cell cell)
		{
			TextOrientation textOrientation = cell.i().da().G();
			style.b(iEb.i(-612476192), lMa.v(textOrientation));
			// The three vertical orientations add a fixed pair plus alignment entries: Top adds
			// one, Center adds the same one and a second, Bottom adds none. Row height is written
			// afterward whatever its height rule.
			if (textOrientation == TextOrientation.Downward || textOrientation == TextOrientation.Upward || textOrientation == TextOrientation.VerticalFarEast)
			{
				style.b(iEb.i(-612898777), iEb.i(-612898796));
				CellVerticalAlignment cellVerticalAlignment = cell.i().da().H();
				if (cellVerticalAlignment == CellVerticalAlignment.Top)
				{
					style.b(iEb.i(-612474955), iEb.i(-613090920));
				}
				else if (cellVerticalAlignment == CellVerticalAlignment.Center)
				{
					style.b(iEb.i(-612474955), iEb.i(-613090920));
					style.b(iEb.i(-612475000), iEb.i(-613090920));
				}
			}
			style.h(iEb.i(-612939402), cell.ParentRow.RowFormat.Height, gMa.Pt);
		}

		internal static MLa CreateRowStyle(nwa rowInfo)
		{
			MLa style = new MLa();
			ZenbeMex.Tables.RowFormat rowFormat = rowInfo.i().RowFormat;
			// Height comes from rowInfo.u() when positive, else from the row format unless its
			// rule is Auto, and is written only when positive. Example: u() of 0 with a non-Auto
			// height of 20 gives 20 pt; Auto leaves height unset.
			double num = double.MinValue;
			if (rowInfo.u() > 0.0)
			{
				num = rowInfo.u();
			}
			else if (rowFormat.HeightRule != HeightRule.Auto)
			{
				num = rowFormat.Height;
			}
			if (num > 0.0)
			{
				style.h(iEb.i(-612939402), num, gMa.Pt);
			}
			return style;
		}

		internal static MLa CreateTableStyle(ZenbeMex.Tables.Table table, double leftIndent, HtmlElementSizeOutputMode sizeMode, bool useFirstCellBorders, bool exactBorders)
		{
			MLa style = new MLa();
			PreferredWidth preferredWidth = table.PreferredWidth;
			// No width is written when p() holds. A points width with sizeMode All grows by half
			// the first row's outer left and right cell borders when o() holds; a percent is
			// written unless sizeMode is None.
			if (!preferredWidth.p())
			{
				if (preferredWidth.q() && sizeMode == HtmlElementSizeOutputMode.All)
				{
					double num = preferredWidth.Value;
					if (preferredWidth.o())
					{
						num += HtmlTableStyleBuilder.GetHalfBorderWidth(table.FirstRow.FirstCell.CellFormat.Borders.Left) + HtmlTableStyleBuilder.GetHalfBorderWidth(table.FirstRow.LastCell.CellFormat.Borders.Right);
					}
					style.h(iEb.i(-612939506), num, gMa.Pt);
				}
				else if (preferredWidth.r() && sizeMode != HtmlElementSizeOutputMode.None)
				{
					style.g(iEb.i(-612939506), preferredWidth.Value);
				}
			}
			cdb tableFormat = table.FirstRow.l().Ra();
			// When Y() or Z() holds, placement comes from the horizontal alignment plus four
			// distances. Center gives the Right value when U() holds, otherwise the default value.
			if (tableFormat.Y() || tableFormat.Z())
			{
				string value;
				switch (tableFormat.Ea())
				{
				case ZenbeMex.Drawing.HorizontalAlignment.Center:
					value = ((!tableFormat.U()) ? iEb.i(-612903640) : iEb.i(-613115748));
					break;
				case ZenbeMex.Drawing.HorizontalAlignment.Right:
					value = iEb.i(-613115748);
					break;
				default:
					value = iEb.i(-612903640);
					break;
				}
				style.b(iEb.i(-613136002), value);
				double left = Ag.Ga(tableFormat.t());
				double bottom = Ag.Ga(tableFormat.s());
				double top = Ag.Ga(tableFormat.q());
				double right = Ag.Ga(tableFormat.r());
				style.o(top, bottom, right, left);
			}
			else
			{
				gKa zero = new gKa(0.0, gMa.Pt);
				MIa leftMargin;
				MIa rightMargin;
				// Otherwise margins decide placement: Left uses leftIndent, Center puts MIa.l on
				// both sides, and Right puts it on the left. U() swaps the sides, and any other
				// alignment throws.
				switch (tableFormat.va())
				{
				case TableAlignment.Left:
					leftMargin = new gKa(leftIndent, gMa.Pt);
					rightMargin = zero;
					break;
				case TableAlignment.Center:
					leftMargin = MIa.l;
					rightMargin = MIa.l;
					break;
				case TableAlignment.Right:
					leftMargin = MIa.l;
					rightMargin = zero;
					break;
				default:
					throw new InvalidOperationException(iEb.i(-612415634));
				}
				if (tableFormat.U())
				{
					MIa swap = leftMargin;
					leftMargin = rightMargin;
					rightMargin = swap;
				}
				style.n(zero, rightMargin, zero, leftMargin);
			}
			// With cell spacing, the spacing is written doubled and the first row's borders frame
			// the table. Otherwise the first cell's top border, when requested, is used on all
			// four sides.
			if (table.AllowCellSpacing)
			{
				style.b(iEb.i(-612478755), iEb.i(-612479144));
				style.h(iEb.i(-612478951), HtmlTableStyleBuilder.GetCellSpacing(table), gMa.Pt);
				if (table.FirstRow != null)
				{
					BorderCollection border = table.FirstRow.RowFormat.Borders;
					uRa.h(style, border.Top, border.Left, border.Bottom, border.Right, false, table.Bidi, exactBorders, false);
				}
			}
			else
			{
				style.b(iEb.i(-612478755), iEb.i(-612479125));
				if (useFirstCellBorders && table.FirstRow != null && table.FirstRow.FirstCell != null)
				{
					Border top = table.FirstRow.FirstCell.CellFormat.Borders.Top;
					uRa.h(style, top, top, top, top, false, table.Bidi, exactBorders, false);
				}
			}
			if (exactBorders && !table.AllowCellSpacing)
			{
				// Inside horizontal and vertical borders are added only for exact borders without
				// cell spacing, and only when visible.
				Border border2 = table.FirstRow.l().ka();
				if (border2 != null && border2.IsVisible)
				{
					uRa.m(style, border2, BorderType.Horizontal);
				}
				Border border3 = table.FirstRow.l().la();
				if (border3 != null && border3.IsVisible)
				{
					uRa.m(style, border3, BorderType.Vertical);
				}
			}
			return style;
		}

		internal static double GetCellSpacing(ZenbeMex.Tables.Table table)
		{
			// Example: a CellSpacing of 1.5 gives 3.
			return table.CellSpacing * 2.0;
		}

		private static void AddPaddings(double top, double right, double bottom, double left, MLa style)
		{
			// Values that Fs.j accepts are skipped. When none is skipped, all four go in one
			// style.p call; otherwise each remaining side is written alone.
			bool flag = !Fs.j(top);
			bool flag2 = !Fs.j(right);
			bool flag3 = !Fs.j(bottom);
			bool flag4 = !Fs.j(left);
			if (flag && flag2 && flag3 && flag4)
			{
				style.p(top, right, bottom, left);
				return;
			}
			if (flag)
			{
				style.h(iEb.i(-612476897), top, gMa.Pt);
			}
			if (flag2)
			{
				style.h(iEb.i(-612474883), right, gMa.Pt);
			}
			if (flag3)
			{
				style.h(iEb.i(-612476888), bottom, gMa.Pt);
			}
			if (flag4)
			{
				style.h(iEb.i(-612474969), left, gMa.Pt);
			}
		}

		/// <summary>
		/// Example: a padding converting to 5 with a visible border of width 2 gives 4. Width 12
		/// would give -1, clamped to 0.
		/// </summary>
		private static double GetPadding(int padding, Border border, bool subtractBorder)
		{
			double num = Ag.Ga(padding);
			if (subtractBorder)
			{
				num -= HtmlTableStyleBuilder.GetHalfBorderWidth(border);
				num = Math.Max(num, 0.0);
			}
			return num;
		}

		private static double GetHalfBorderWidth(Border border)
		{
			// Null or invisible borders count as zero.
			if (border != null && border.IsVisible)
			{
				return uRa.l(border) / 2f;
			}
			return 0f;
		}

		/// <summary>
		/// Computed only when q() and o() hold, else 0. Example: width 100, paddings of 5 with
		/// subtractBorders off, and visible borders of 1 give 100 - 10 - 1 = 89. Negative results
		/// clamp to 0.
		/// </summary>
		private static double GetContentWidth(zcb format, bool subtractBorders)
		{
			double num = 0.0;
			if (format.A().q() && format.A().o())
			{
				num = format.A().Value;
				num -= HtmlTableStyleBuilder.GetPadding(format.r(), format.M(), subtractBorders);
				num -= HtmlTableStyleBuilder.GetPadding(format.s(), format.N(), subtractBorders);
				num -= HtmlTableStyleBuilder.GetHalfBorderWidth(format.M());
				num -= HtmlTableStyleBuilder.GetHalfBorderWidth(format.N());
			}
			return Math.Max(num, 0.0);
		}

		private static void AddBorderPaddings(zcb format, MLa style)
		{
			HtmlTableStyleBuilder.AddBorderPadding(format.p(), format.K(), iEb.i(-612478318), style);
			HtmlTableStyleBuilder.AddBorderPadding(format.s(), format.N(), iEb.i(-612478294), style);
			HtmlTableStyleBuilder.AddBorderPadding(format.q(), format.L(), iEb.i(-612478118), style);
			HtmlTableStyleBuilder.AddBorderPadding(format.r(), format.M(), iEb.i(-612478139), style);
		}

		private static void AddBorderPadding(int padding, Border border, string propertyName, MLa style)
		{
			// A zero padding writes nothing; otherwise the padding is written only when half the
			// border width reaches it, such as a half-width of 1 against 0.5.
			if (padding == 0)
			{
				return;
			}
			double num = Ag.Ga(padding);
			if (HtmlTableStyleBuilder.GetHalfBorderWidth(border) >= num)
			{
				style.h(propertyName, num, gMa.Pt);
			}
		}
	}
}
