/*
 * Computes where a table row starts horizontally and how wide and tall its layout is, working only
 * from the layout objects passed in and keeping no state of its own. CalculateRowLeft picks one of
 * three placements: aligned against page data edges through GetAlignedLeft, taken from another row
 * layout, or column data left plus GetTableIndentOffset. MirrorPosition then reflects the result
 * for rows that pass IsMirroredRow. GetAlignedLeftCore chooses between a legacy and a compatible
 * formula, and both rely on column widths totalled by SumColumnWidths. The height methods combine
 * the row's HeightRule, repeated header heights and the space still available.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

namespace ZenbeMex.Layout.Core
{
	internal static class RowPositionCalculator
	{
		/// <summary>
		/// The row.L() offset added at the end applies to all three branches, so any new branch
		/// must still fall through to it.
		/// </summary>
		internal static int CalculateRowLeft(HUQ row)
		{
			ZUi cashSettingsCollection = row.SUZiFK().SUZiFT();
			int num;
			if (row.q())
			{
				num = RowPositionCalculator.GetAlignedLeft(row, RowPositionCalculator.GetPageDataLeft(row), row.GUZiFg().j());
				if (RowPositionCalculator.IsMirroredRow(row))
				{
					num = RowPositionCalculator.MirrorPosition(row, num);
				}
			}
			else if (row.N().h3() && row.n() == null && !RowPositionCalculator.IsInsideTextBox(row))
			{
				HUQ columnFromLayout = row.SUZiFK().SUZiFT().y().H();
				// For a mirrored row the left is measured back from that layout's S() by this
				// row's GUZiFz(); otherwise that layout's own GUZiFH() is reused.
				num = row.ZUZiFN() ? ((GUZ)columnFromLayout).S() - row.GUZiFz() : columnFromLayout.GUZiFH();
			}
			else
			{
				int tableIndentOffset = RowPositionCalculator.GetTableIndentOffset(row);
				int columnDataLeft = (row.R() ? cashSettingsCollection.l() : cashSettingsCollection.x());
				if (!RowPositionCalculator.IsMirroredRow(row))
				{
					num = columnDataLeft + tableIndentOffset;
				}
				else
				{
					// The indent is added here rather than subtracted. With d = 1000,
					// columnDataLeft = 100 and indent 20, availableSpace is 920, so MirrorPosition
					// gets extraSpace = 920 - 1000 = -80; if j() is 1200 and GUZiFz() is 300, the
					// result is 1200 + 80 - 300 = 980.
					int availableSpace = row.GUZiFg().d - columnDataLeft + tableIndentOffset;
					num = RowPositionCalculator.MirrorPosition(row, availableSpace);
				}
			}
			num += row.L();
			return num;
		}

		/// <summary>
		/// Defaults to d of GUZiFg(). Only under the h3 flag, and when t() is a Cell that has an
		/// enclosing TextBox, is JUZ.b applied to the cell's SUZiFO() with 0 instead.
		/// </summary>
		private static int GetPageDataLeft(HUQ row)
		{
			int result = row.GUZiFg().d;
			if (row.N().h3())
			{
				dU5 right = row.t();
				if (right.GUZiFu() == jUQ.Cell && right.GUZiFa(jUQ.TextBox) != null)
				{
					result = JUZ.b((oUZ)right.SUZiFO(), 0);
				}
			}
			return result;
		}

		internal static int MirrorPosition(HUQ row, int position)
		{
			return RowPositionCalculator.MirrorPosition(row, position, row.GUZiFg().d, row.GUZiFg().j());
		}

		/// <summary>
		/// Subtracts from contentBoxPageData the amount by which availableSpace exceeds
		/// contentBoxColumnData, then the row's GUZiFz(). For example, 950, 900, 1200 and 300 give
		/// 1200 - 50 - 300 = 850. Negative results survive unless ShouldClampToZero holds.
		/// </summary>
		internal static int MirrorPosition(HUQ row, int availableSpace, int contentBoxColumnData, int contentBoxPageData)
		{
			int extraSpace = availableSpace - contentBoxColumnData;
			int num = contentBoxPageData - extraSpace - row.GUZiFz();
			if (RowPositionCalculator.ShouldClampToZero(row))
			{
				num = Math.Max(num, 0);
			}
			return num;
		}

		/// <summary>
		/// Without the h3 flag this is always false. With it, clamping applies to a mirrored row
		/// whose SUZiFK().F() is zero, or when the owning section's o3() flag is set.
		/// </summary>
		private static bool ShouldClampToZero(HUQ row)
		{
			bool result = false;
			if (row.N().h3())
			{
				result = (row.ZUZiFN() && (int)row.SUZiFK().F() == 0) || RowPositionCalculator.IsParentSectionFlagSet(row);
			}
			return result;
		}

		/// <summary>
		/// Finds the section that owns the row's t() layout. A Column reads it directly. A Note
		/// first looks for an enclosing Column and returns false if there is none. Under a footnote
		/// it prefers Z().s() when present; for endnotes at the end of the document it switches to
		/// the section from j().B(). Every other kind returns false.
		/// </summary>
		private static bool IsParentSectionFlagSet(HUQ row)
		{
			dU5 right = row.t();
			bool result;
			switch (right.GUZiFu())
			{
			case jUQ.Column:
				result = ((VU5)right).IU5iFn().F().o3();
				break;
			case jUQ.Note:
			{
				VU5 columnLayout = (VU5)((qU5)right.SUZiFO()).t().GUZiFa(jUQ.Column);
				if (columnLayout == null)
				{
					result = false;
					break;
				}
				nUQ sectionLayout = columnLayout.IU5iFn();
				if (right.GUZiFg().GUZiFu() == jUQ.Footnote)
				{
					VU5 footnoteColumn = right.Z().s();
					if (footnoteColumn != null)
					{
						columnLayout = footnoteColumn;
					}
					sectionLayout = columnLayout.IU5iFn();
				}
				else if (sectionLayout.F().iK() == EndnotePosition.EndOfDocument)
				{
					sectionLayout = (nUQ)((WUZ)sectionLayout.j()).B();
				}
				result = sectionLayout.F().o3();
				break;
			}
			default:
				result = false;
				break;
			}
			return result;
		}

		internal static bool IsMirroredRow(HUQ row)
		{
			return row.n() == null && row.ZUZiFN();
		}

		internal static int GetAlignedLeft(HUQ row, int pageDataLeft, int pageDataRight)
		{
			return RowPositionCalculator.GetAlignedLeftCore(row, row.SUZiFK().z().a(), true, pageDataLeft, pageDataRight);
		}

		internal static int GetAlignedLeft(ZUi rowSystemCashSettings, TableAlignment tableAlignment, int pageDataLeft, int pageDataRight)
		{
			return RowPositionCalculator.GetAlignedLeftCore(rowSystemCashSettings.y().H(), tableAlignment, false, pageDataLeft, pageDataRight);
		}

		/// <summary>
		/// When fUQ.t(row) is negative, the left is 0 outside a cell, or half the left border of
		/// the first column's data inside one. Only the row overload passes ap = true, so only it
		/// can narrow the width to this row's own column span under L3.
		/// </summary>
		private static int GetAlignedLeftCore(HUQ row, TableAlignment ta, bool ap, int pageDataLeft, int pageDataRight)
		{
			if (fUQ.t(row) < 0)
			{
				if (row.GUZiFg().GUZiFu() != jUQ.Cell)
				{
					return 0;
				}
				return JUZ.T(row.SUZiFK().SUZiFT().y().i(), BorderType.Left) / 2;
			}
			else
			{
				int columnTextMarginsWidth = ((row.N().L3() && ap) ? RowPositionCalculator.GetRowColumnsWidth(row.SUZiFK()) : RowPositionCalculator.GetTotalColumnsWidth(row.SUZiFK().SUZiFT()));
				// The legacy formula is used only when neither the h3 flag nor the settings' o()
				// flag is set.
				if (!row.N().h3() && !row.SUZiFK().SUZiFT().o())
				{
					return RowPositionCalculator.GetLeftLegacy(row, ta, pageDataLeft, pageDataRight, columnTextMarginsWidth);
				}
				return RowPositionCalculator.GetLeftCompatible(row, ta, pageDataLeft, pageDataRight, columnTextMarginsWidth);
			}
		}

		/// <summary>
		/// num is the width of columns that lie outside this row's span, or 0 without L3. Center
		/// takes half of it and Right takes all of it. Left, and any unlisted alignment, use H()
		/// with no span correction.
		/// </summary>
		internal static int GetTableIndentOffset(HUQ row)
		{
			ZUi cashSettingsCollection = row.SUZiFK().SUZiFT();
			int num = (cashSettingsCollection.N().L3() ? (RowPositionCalculator.GetTotalColumnsWidth(cashSettingsCollection) - RowPositionCalculator.GetRowColumnsWidth(row.SUZiFK())) : 0);
			TableAlignment tableAlignment = row.SUZiFK().z().a();
			switch (tableAlignment)
			{
			case TableAlignment.Left:
				return cashSettingsCollection.H();
			case TableAlignment.Center:
				return cashSettingsCollection.w() + num / 2;
			case TableAlignment.Right:
			{
				int num2 = 0;
				if (RowPositionCalculator.IsInColumnOrNote(row))
				{
					// The right-alignment correction num2 is computed only inside Column,
					// HeaderFooter or Note containers, and only when n() is null or its GU5iFh()
					// equals the listed value; otherwise it stays 0.
					if (row.n() == null || row.n().GU5iFh() == 21537)
					{
						if (row.SUZiFK().p())
						{
							int columnMargin = JUZ.c(cashSettingsCollection.y().i());
							// num2 is how far this row's margin differs from the first column's
							// margin. It is measured with JUZ.c when p() is set, and by comparing
							// left paddings otherwise.
							num2 = JUZ.c(row.SUZiFK().i()) - columnMargin;
						}
						else
						{
							int columnMargin = cashSettingsCollection.y().i().i().L();
							num2 = row.i().SUZiFI().i().L() - columnMargin;
						}
					}
				}
				return cashSettingsCollection.z() + num2 + num;
			}
			default:
				return cashSettingsCollection.H();
			}
		}

		private static bool IsInColumnOrNote(HUQ row)
		{
			switch (row.GUZiFg().GUZiFu())
			{
			case jUQ.Column:
			case jUQ.HeaderFooter:
			case jUQ.Note:
				return true;
			default:
				return false;
			}
		}

		private static bool IsInsideTextBox(HUQ row)
		{
			return row.GUZiFa(jUQ.TextBox) != null;
		}

		private static bool IsParentTextBox(HUQ row)
		{
			return row.GUZiFg().GUZiFu() == jUQ.TextBox;
		}

		/// <summary>
		/// Center places the width in the middle of the page data: with left 100, right 1100 and
		/// width 600 this gives 100 + (1000 - 600) / 2 = 300. Right puts the width against the
		/// right edge, adding a margin only in column-like containers. Left starts from the first
		/// column's indent and, outside cells, pulls back by a margin.
		/// </summary>
		private static int GetLeftLegacy(HUQ row, TableAlignment tableAlignment, int pageDataLeft, int pageDataRight, int columnTextMarginsWidth)
		{
			QUQ rowLayout = row.SUZiFK();
			bool flag = row.SUZiFK().p();
			PUq rowPaddings = row.i().SUZiFI().i();
			// tableMargin sums the row's N(), its left padding and its left border width. It is
			// used in place of the column padding when p() is set.
			int tableMargin = row.SUZiFK().N() + rowPaddings.L() + JU0.M(BorderType.Left, row.i()).Q();
			int result;
			int columnMargin;
			int tableIndent;
			int leftIndent;
			int columnPadding;
			int columnMargin2;
			if (tableAlignment == TableAlignment.Center)
			{
				int pageDataWidth = pageDataRight - pageDataLeft;
				result = pageDataLeft + (pageDataWidth - columnTextMarginsWidth) / 2;
			}
			else if (tableAlignment == TableAlignment.Right)
			{
				result = pageDataRight - columnTextMarginsWidth;
				if (RowPositionCalculator.IsInColumnOrNote(row))
				{
					columnMargin = (flag ? (row.ZUZiFN() ? tableMargin : JUZ.c(rowLayout.i())) : rowLayout.i().i().L());
					result += columnMargin;
				}
			}
			else
			{
				QUQ columnData = rowLayout.SUZiFT().y();
				tableIndent = columnData.z().X();
				result = tableIndent + pageDataLeft;
				if (row.GUZiFg().GUZiFu() != jUQ.Cell)
				{
					if (rowLayout.A())
					{
						leftIndent = JUZ.T(rowLayout.i(), BorderType.Right) / 2;
						columnPadding = rowLayout.i().i().L();
						// Takes the larger of the chosen margin and half the right border, so the
						// row never moves back by less than that half border.
						columnMargin2 = (flag ? Math.Max(tableMargin, leftIndent) : Math.Max(columnPadding, leftIndent));
						result -= columnMargin2;
					}
					else
					{
						result -= JUZ.c(columnData.i());
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Every border and padding term here is halved, matching the half-border convention used
		/// throughout the file. For Center with the d3 flag, a left padding of 40 and a right
		/// border of 20 give an extra (40 + 20) / 2 = 30. Text-box parents and rows without h3 get
		/// no Center or Right offset.
		/// </summary>
		private static int GetLeftCompatible(HUQ row, TableAlignment ta, int pageDataLeft, int pageDataRight, int columnTextMarginsWidth)
		{
			bool tcpAndTopLevelTable = row.N().h3();
			ZUi fcs = row.SUZiFK().SUZiFT();
			QUQ colSysProperties = fcs.y();
			QUQ tableBorders = fcs.s();
			bool tcpPresent = fcs.d3();
			int columnMarginLeft = JUZ.T(colSysProperties.i(), BorderType.Left) / 2;
			int columnMarginRight = JUZ.T(colSysProperties.i(), BorderType.Right) / 2;
			int columnPaddingLeft = JUZ.T(colSysProperties.f().T(), BorderType.Left) / 2;
			int columnPaddingRight = JUZ.T(colSysProperties.f().T(), BorderType.Right) / 2;
			int tableRightBorder = JUZ.T(tableBorders.i(), BorderType.Right) / 2;
			int tableIndent2dOffsetPoints = 0;
			int result;
			if (ta == TableAlignment.Center)
			{
				if (!RowPositionCalculator.IsParentTextBox(row) && tcpAndTopLevelTable)
				{
					tableIndent2dOffsetPoints = (tcpPresent ? ((columnPaddingLeft + tableRightBorder) / 2) : ((columnMarginLeft - columnPaddingRight) / 2));
				}
				int pageDataWidth = pageDataRight - pageDataLeft;
				result = pageDataLeft + (pageDataWidth - columnTextMarginsWidth) / 2 + tableIndent2dOffsetPoints;
			}
			else if (ta == TableAlignment.Right)
			{
				if (!tcpPresent && !RowPositionCalculator.IsParentTextBox(row) && tcpAndTopLevelTable)
				{
					tableIndent2dOffsetPoints = columnPaddingRight;
				}
				result = pageDataRight - columnTextMarginsWidth - tableIndent2dOffsetPoints;
			}
			else
			{
				if (tcpPresent)
				{
					tableIndent2dOffsetPoints = (RowPositionCalculator.IsInColumnOrNote(row) ? (columnPaddingRight + columnMarginRight) : columnMarginRight);
				}
				else
				{
					tableIndent2dOffsetPoints = columnMarginLeft;
				}
				result = colSysProperties.z().X() + pageDataLeft + tableIndent2dOffsetPoints;
			}
			// When d3 is unset and clamping applies, the result is kept no smaller than half the
			// left column border, instead of zero as in MirrorPosition.
			if (!tcpPresent && RowPositionCalculator.ShouldClampToZero(row))
			{
				result = Math.Max(result, columnMarginLeft);
			}
			return result;
		}

		internal static int GetRowExtent(QUQ rowLayout)
		{
			return rowLayout.f().z();
		}

		internal static int GetTotalColumnsWidth(ZUi settings)
		{
			return RowPositionCalculator.SumColumnWidths(settings.S(), 0, 0);
		}

		/// <summary>
		/// Removes the smallest cell spacing found across this row and the rows after it from the
		/// full width.
		/// </summary>
		internal static int GetColumnsWidthWithoutLastSpacing(QUQ rowLayout)
		{
			int cellSpacingLastCell = RowPositionCalculator.GetMinCellSpacing(rowLayout);
			return RowPositionCalculator.SumColumnWidths(rowLayout.SUZiFT().S(), 0, 0) - cellSpacingLastCell;
		}

		internal static int GetRowColumnsWidth(QUQ rowLayout)
		{
			return RowPositionCalculator.SumColumnWidths(rowLayout.SUZiFT().S(), rowLayout.g(), rowLayout.e());
		}

		/// <summary>
		/// Sums indices forIdx up to, but not including, Length - backIdx. Widths {100, 200, 300,
		/// 400} with forIdx 1 and backIdx 1 give 200 + 300 = 500. An empty range returns 0.
		/// </summary>
		internal static int SumColumnWidths(int[] columnsWidths, int forIdx, int backIdx)
		{
			int result = 0;
			for (int count = columnsWidths.Length - backIdx, column = forIdx; column < count; column++)
			{
				result += columnsWidths[column];
			}
			return result;
		}

		/// <summary>
		/// Returns 0 when I() holds. Otherwise it takes the minimum M() over this layout and each
		/// following Q() layout, stopping early once that minimum reaches 0.
		/// </summary>
		internal static int GetMinCellSpacing(QUQ rowLayout)
		{
			if (((CUZ)rowLayout).I())
			{
				return 0;
			}
			int result = rowLayout.M();
			for (QUQ nextLayout = rowLayout.Q(); nextLayout != null && result != 0; nextLayout = nextLayout.Q())
			{
				int rowCellSpacing = nextLayout.M();
				result = Math.Min(result, rowCellSpacing);
			}
			return result;
		}

		/// <summary>
		/// The width passed to the rectangle is the column space's m() less half of each side
		/// border. A top border is taken off the height only when R() holds and C() does not; a
		/// bottom border only when P() holds.
		/// </summary>
		internal static RectangleF GetContentRect(HUQ row)
		{
			iUZ columnSpace = RowPositionCalculator.GetColumnSpace(row);
			float left;
			float top;
			SUq borders = row.SUZiFK().z().w();
			float columnSpaceRight = columnSpace.m();
			float columnSpaceLeft = columnSpace.B();
			float borderLeftOffset = borders.t(BorderType.Left) / 2f;
			left = columnSpaceLeft + borderLeftOffset;
			columnSpaceRight -= borderLeftOffset + borders.t(BorderType.Right) / 2f;
			float columnSpaceHeight = Ru.C3(row.GUZiFl());
			top = 0f;
			if (row.R() && !row.C())
			{
				top = borders.t(BorderType.Top);
				columnSpaceHeight -= top;
			}
			if (row.P())
			{
				columnSpaceHeight -= borders.t(BorderType.Bottom);
			}
			return new RectangleF(left, top, columnSpaceRight, columnSpaceHeight);
		}

		/// <summary>
		/// A mirrored row takes its left edge from f()'s F() and its right from i().S(). Otherwise
		/// it takes i().GUZiFH() and GUZiFz(). Width is right minus left and can be negative if the
		/// edges cross.
		/// </summary>
		internal static iUZ GetColumnSpace(HUQ row)
		{
			int leftMargin;
			int rightMargin;
			if (row.ZUZiFN())
			{
				leftMargin = ((GUZ)row.f()).F().GUZiFH();
				rightMargin = row.i().S();
			}
			else
			{
				leftMargin = row.i().GUZiFH();
				rightMargin = row.GUZiFz();
			}
			int width = rightMargin - leftMargin;
			return iUZ.t(leftMargin, width);
		}

		/// <summary>
		/// Walks rows from i() through X() until null or until i() is true. It counts only rows
		/// whose SUZiFI() has s() false and G() zero, and whose y() is null or sits under a
		/// different GUZiFg(). It returns 0 if none qualify.
		/// </summary>
		internal static int GetMaxRowHeight(HUQ tableRowFromLayout)
		{
			int maxHeaderRow = 0;
			for (vU5 nextRow = tableRowFromLayout.i(); nextRow != null && !nextRow.i(); nextRow = (vU5)nextRow.X())
			{
				if (!nextRow.SUZiFI().s() && (int)nextRow.SUZiFI().G() == 0 && (nextRow.y() == null || nextRow.y().GUZiFg() != nextRow.GUZiFg()))
				{
					maxHeaderRow = Math.Max(maxHeaderRow, nextRow.GUZiFk());
				}
			}
			return maxHeaderRow;
		}

		/// <summary>
		/// These two methods differ only in the last term: y() here, r() in the trailing variant.
		/// </summary>
		internal static int GetFullRowHeight(HUQ row)
		{
			return RowPositionCalculator.GetRowContentHeight(row) + row.p() + row.y();
		}

		internal static int GetFullRowHeightWithTrailing(HUQ row)
		{
			return RowPositionCalculator.GetRowContentHeight(row) + row.p() + row.r();
		}

		/// <summary>
		/// Exactly heights are never raised by repeated headers; the other rules are lifted to at
		/// least the header height.
		/// </summary>
		internal static int GetRowContentHeight(HUQ row)
		{
			int result = RowPositionCalculator.GetRuledHeight(row);
			if (row.SUZiFK().z().I() != HeightRule.Exactly)
			{
				result = Math.Max(result, RowPositionCalculator.GetHeaderRowsHeight(row));
			}
			return result;
		}

		internal static int GetMinContentHeight(HUQ row)
		{
			return Math.Max(row.GUZiFk(), RowPositionCalculator.GetHeaderRowsHeight(row));
		}

		/// <summary>
		/// AtLeast keeps the larger of U() and the content height. Exactly uses U() minus p(): 500
		/// and 40 give 460. Any other rule keeps GUZiFk() as it is.
		/// </summary>
		private static int GetRuledHeight(HUQ row)
		{
			int height = row.GUZiFk();
			WUq rowProps = row.SUZiFK().z();
			HeightRule heightRule = rowProps.I();
			if (heightRule != HeightRule.AtLeast)
			{
				if (heightRule == HeightRule.Exactly)
				{
					height = rowProps.U() - row.p();
				}
			}
			else
			{
				height = Math.Max(rowProps.U(), height);
			}
			return height;
		}

		/// <summary>
		/// The bottom limit is the available height minus s(). A row with n() gets a very large
		/// bound instead, so the cap below never bites.
		/// </summary>
		internal static int GetRowLayoutHeight(HUQ row, int availableRowHeight)
		{
			int rowLayoutBottom = availableRowHeight - row.s();
			if (row.n() != null)
			{
				rowLayoutBottom = 1073741823;
			}
			WUq rowProps = row.SUZiFK().z();
			if (rowProps.I() == HeightRule.Exactly)
			{
				int height = rowProps.U();
				int rowLayoutHeight = height;
				// Without h3 an Exactly height is cut to the bottom limit, plus A() if any cell
				// shows a bottom border. Under h3 the full U() is kept even when it overflows.
				if (!row.N().h3() && height > rowLayoutBottom)
				{
					rowLayoutHeight = rowLayoutBottom;
					if (RowPositionCalculator.HasCellBottomBorder(row))
					{
						rowLayoutHeight += row.A();
					}
				}
				return rowLayoutHeight;
			}
			int minRowHeight = row.p() + RowPositionCalculator.GetMinContentHeight(row);
			int rowLayoutHeight2 = minRowHeight;
			if (rowProps.I() == HeightRule.AtLeast)
			{
				int height = row.p() + rowProps.U();
				int rowHeightOrForceToPage = height;
				// The cap is skipped only when both h3 and S() hold. For example, available 1000
				// and s() 100 give a limit of 900; p() 40 and U() 1200 give 1240, capped to 900;
				// against a minimum of 300 the result is 900.
				if (!(row.N().h3() && row.S()))
				{
					rowHeightOrForceToPage = Math.Min(rowLayoutBottom, height);
				}
				rowLayoutHeight2 = Math.Max(minRowHeight, rowHeightOrForceToPage);
			}
			return rowLayoutHeight2;
		}

		/// <summary>
		/// Returns false when I() holds. Otherwise it stops at the first cell whose bottom border
		/// K() is false and reports true.
		/// </summary>
		private static bool HasCellBottomBorder(HUQ rowLayout)
		{
			if (((CUZ)rowLayout.SUZiFK()).I())
			{
				return false;
			}
			bool result = false;
			for (oUZ cell = rowLayout.SUZiFK().a().i(); cell != null; cell = cell.M())
			{
				if (!cell.i().n3()[BorderType.Bottom].K())
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Takes the widest row, then raises it to GUZiFx() unless IgnoresRowMinimumWidth applies.
		/// </summary>
		internal static int GetTableWidth(HUQ tableRowFromLayout, bool withSpacing, bool forAlignRows)
		{
			int tableHeaderWidth = RowPositionCalculator.GetMaxRowWidth(tableRowFromLayout, withSpacing, true, forAlignRows);
			if (!RowPositionCalculator.IgnoresRowMinimumWidth(tableRowFromLayout))
			{
				tableHeaderWidth = Math.Max(tableRowFromLayout.GUZiFx(), tableHeaderWidth);
			}
			return tableHeaderWidth;
		}

		internal static int GetMaxRowWidth(HUQ rowLayout, bool withSpacing, bool limitCellPaddings, bool onlyWidth)
		{
			// Forces spacing into the measurement when the settings' o() flag is set, h3 is not,
			// and paddings are limited.
			if (rowLayout.SUZiFT().o() && !rowLayout.N().h3() && limitCellPaddings)
			{
				withSpacing = true;
			}
			int rowWidth = 0;
			for (vU5 row = rowLayout.i(); row != null && !row.i(); row = (vU5)row.X())
			{
				int rowCellMaxWidth = JUZ.M(row, withSpacing, onlyWidth);
				rowWidth = Math.Max(rowWidth, rowCellMaxWidth);
			}
			return rowWidth;
		}

		/// <summary>
		/// Checks run in order and the first true one wins. Outside h3 only SUZiFK().y() can make
		/// this true.
		/// </summary>
		private static bool IgnoresRowMinimumWidth(HUQ row)
		{
			if (row.SUZiFK().y())
			{
				return true;
			}
			if (!row.N().h3())
			{
				return false;
			}
			if (!row.SUZiFT().o())
			{
				return true;
			}
			if (row.h())
			{
				return true;
			}
			HUQ topTableLayout = (HUQ)fUQ.B(row);
			if (topTableLayout.W())
			{
				return true;
			}
			QUQ parent = row.SUZiFK().a();
			return parent != null && parent.s() && parent.H().h();
		}

		private static int GetHeaderRowsHeight(HUQ tableRowFromLayout)
		{
			return RowPositionCalculator.GetRepeatedHeaderHeight(tableRowFromLayout, true);
		}

		/// <summary>
		/// Walks rows until u() and considers those whose G() equals the listed value and whose s()
		/// is false. For each, BU5.M supplies a copy row. With copy GUZiFw() 200, header height
		/// 150, a width difference of 50 and p() 20, the candidate is 200 + 150 - 50 - 20 = 280.
		/// The largest candidate wins, or 0 when none qualify.
		/// </summary>
		internal static int GetRepeatedHeaderHeight(HUQ tableRowFromLayout, bool withSpacing)
		{
			int eastAsianTableHeaderWidth = 0;
			for (vU5 nextRow = tableRowFromLayout.i(); nextRow != null && !nextRow.u(); nextRow = (vU5)nextRow.X())
			{
				if (nextRow.SUZiFI().G() == (mUQ)3 && !nextRow.SUZiFI().s())
				{
					vU5 copyRow;
					vU5 previousCopyRow;
					BU5.M(nextRow, out copyRow, out previousCopyRow);
					int originalHeaderHeight = (withSpacing ? (copyRow.GUZiFB3().p() + copyRow.GUZiFk()) : JUZ.g(copyRow));
					int nextRowWidthDiff = tableRowFromLayout.GUZiFw() - copyRow.GUZiFB3().GUZiFw();
					int eastAsianTableHeight = copyRow.GUZiFw() + originalHeaderHeight - nextRowWidthDiff - tableRowFromLayout.p();
					eastAsianTableHeaderWidth = Math.Max(eastAsianTableHeaderWidth, eastAsianTableHeight);
				}
			}
			return eastAsianTableHeaderWidth;
		}
	}
}
