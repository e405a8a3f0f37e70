/*
 * Groups several internal helpers used by document layout. PropertyHolderBase stores one lookup
 * table of Extension entries and can hand out a separate copy of it. ConditionalRequirementRule
 * adds attribute declarations to a RuleSink, depending on the node's attributes and on its parent.
 * TableLayout is a stateless set of calculations for a table row's horizontal indent, its inner
 * bounds and its height, which chain into one another through ComputeIndent, SumRange and the
 * height-rule helpers. LocalizedStrings loads resource strings through one shared ResourceManager
 * that is created on first use, and formats them.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;

/// <summary>
/// Keeps a single table that is null until the TabStops setter stores one; both TabStops overloads
/// read and write that same field.
/// </summary>
internal abstract class PropertyHolderBase : IListHolder {

	private LookupTable2<Extension> properties;

	protected PropertyHolderBase() {
	}

	public virtual LookupTable2<Extension> TabStops() {
		return properties;
	}

	public virtual void TabStops(LookupTable2<Extension> value) {
		properties = value;
	}

	/// <summary>
	/// Returns a separate table built from the current one, or null when none has been set.
	/// </summary>
	protected LookupTable2<Extension> CloneProperties() {
		return CopyProperties(properties);
	}

	/// <summary>
	/// Builds a new table and re-adds each entry of the source through the key indexer, using that
	/// entry's GetKey and GetValue. Later changes to the copy's membership therefore leave the
	/// source table alone. A null source gives null, not an empty table.
	/// </summary>
	internal static LookupTable2<Extension> CopyProperties(LookupTable2<Extension> source) {
		if (source == null) {
			return null;
		}

		LookupTable2<Extension> copy = new LookupTable2<Extension>();
		foreach (Extension item in source.GetValues()) {
			copy[item.GetKey()] = item.GetValue();
		}
		return copy;
	}

	/// <summary>
	/// Is false until a non-null table has been stored through the setter.
	/// </summary>
	internal bool HasProperties() {
		return properties != null;
	}
}


internal sealed class ConditionalRequirementRule : RuleBase {

	public ConditionalRequirementRule()
		: base() {
	}

	/// <summary>
	/// Returning false means this rule's ApplyRules is never skipped by the base class.
	/// </summary>
	protected override bool ShouldSkipBlock() {
		return false;
	}

	/// <summary>
	/// Always adds one Text property. A Reference property is added only when the node has a
	/// particular attribute. Four more properties, two Integer and two Measure, are added only when
	/// the parent has a particular name and an attribute that matches a value without regard to
	/// case.
	/// </summary>
	protected override void ApplyRules(IStyledNode2 node, RuleSink sink) {
		sink.AddProperty(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Text));
		if (((INode2)node).GetAttribute(StringTable2.Lookup(-2076936620)) != null) {
			sink.AddProperty(new NamedAttribute(StringTable2.Lookup(-2076324768), ValueKind3.Reference));
		}

		INode2 parent = ((INode2)node).Parent2();
		// A missing parent attribute defaults to an empty string rather than null before the
		// case-insensitive comparison.
		if (parent != null && parent.GetName() == StringTable2.Lookup(-2076873820) && string.Equals(parent.GetAttributeOrDefault(StringTable2.Lookup(-2076431800), string.Empty), StringTable2.Lookup(-2076355088), StringComparison.OrdinalIgnoreCase)) {
			sink.AddProperty(new NamedAttribute(StringTable2.Lookup(-2076438940), ValueKind3.Integer));
			sink.AddProperty(new NamedAttribute(StringTable2.Lookup(-2076442117), ValueKind3.Integer));

			sink.AddProperty(new NamedAttribute(StringTable2.Lookup(-2076438915), ValueKind3.Measure));
			sink.AddProperty(new NamedAttribute(StringTable2.Lookup(-2076442157), ValueKind3.Measure));
		}
	}
}


internal abstract class TextParserBase {

	/// <summary>
	/// Subclasses turn text into an AsnObject for the given resource key.
	/// </summary>
	public abstract AsnObject Parse(ResourceKey2 key, string text);

	protected TextParserBase() {
	}

	/// <summary>
	/// Passes the range from start to the end of the text. For a 6-character text and start 2, the
	/// count is 4. start must lie between 0 and text.Length, or the count becomes negative.
	/// </summary>
	protected AsnObject ExtractSuffix(string text, int start) {
		return AsnObject.FromString(NumberParser2.Extract(text, start, text.Length - start));
	}

	protected bool IsValidText(string text) {
		return ByteToken.IsValidName(text);
	}
}

internal static class TableLayout {

	/// <summary>
	/// Picks one of three strategies and then always adds the row's extra indent. Body-indent rows
	/// are aligned between the body's left edge and the content right, and mirrored when
	/// right-aligned. Legacy rows that are not floating and not in a text box copy the first row's
	/// left border cell edge. All other rows use the aligned offset, measured from the table's
	/// start or from its X offset.
	/// </summary>
	internal static int GetIndent(ParagraphNode3 row) {
		TableLayoutNode table = row.Table().GetRowNode();
		int indent;
		if (row.UsesBodyIndent()) {
			indent = GetIndent(row, GetBodyLeft(row), row.GetContainer().GetContentRight());
			if (IsRightAligned(row)) {
				indent = GetIndent(row, indent);
			}
		} else if (row.GetLayoutOptions().IsLegacyLayout() && row.GetFloatingFrame() == null && !IsInsideTextBox(row)) {
			ParagraphNode3 firstRow = row.Table().GetRowNode().GetFirstRow().GetLeftBorderCell();
			// Under column balancing, the indent is the first row's right edge minus this row's
			// width, so the row's right side lines up with it.
			indent = row.UsesColumnBalancing() ? firstRow.Right() - row.Width() : firstRow.Left();
		} else {
			int offset = GetAlignedOffset(row);
			// Only the first row uses the table's X offset; later rows use its start offset.
			int start = row.IsFirstRow() ? table.GetOffsetX() : table.GetStartOffset();
			if (!IsRightAligned(row)) {
				indent = start + offset;
			} else {
				// This converts to a position measured from the container's content left, so that
				// the two-argument GetIndent can mirror it across the content area.
				int position = row.GetContainer().ContentLeft - start + offset;
				indent = GetIndent(row, position);
			}
		}
		indent += row.GetExtraIndent();
		return indent;
	}

	/// <summary>
	/// Normally the container's content left. In legacy layout, a cell story inside a text box
	/// takes the cell's computed left edge instead.
	/// </summary>
	private static int GetBodyLeft(ParagraphNode3 row) {
		int left = row.GetContainer().ContentLeft;
		if (row.GetLayoutOptions().IsLegacyLayout()) {
			LayoutNode story = row.GetStory();
			if (story.Kind() == LayoutElementKinds.Cell && story.FindAncestor(LayoutElementKinds.TextBox) != null) {
				left = TableLayoutMath.ComputeLeftEdge((TableCellNode)story.GetNode(), 0);
			}
		}
		return left;
	}

	/// <summary>
	/// Mirrors a position across the container's full content range.
	/// </summary>
	internal static int GetIndent(ParagraphNode3 row, int position) {
		return GetIndent(row, position, row.GetContainer().ContentLeft, row.GetContainer().GetContentRight());
	}

	/// <summary>
	/// Reflects position within [left, right] and subtracts the row width. Example: left 100, right
	/// 500, position 150, width 200 gives offset 50 and indent 500 - 50 - 200 = 250. Only when
	/// ShouldClampIndent holds is a negative result raised to 0.
	/// </summary>
	internal static int GetIndent(ParagraphNode3 row, int position, int left, int right) {
		int offset = position - left;
		int indent = right - offset - row.Width();
		if (ShouldClampIndent(row)) {
			indent = Math.Max(indent, 0);
		}
		return indent;
	}

	private static bool ShouldClampIndent(ParagraphNode3 row) {
		bool clamp = false;
		if (row.GetLayoutOptions().IsLegacyLayout()) {
			// && binds tighter than ||, so this reads as (balanced and effective alignment 0) or
			// UsesNoteColumnLayout. Outside legacy layout, clamping never happens.
			clamp = row.UsesColumnBalancing() && row.Table().GetEffectiveAlignment() == 0 || UsesNoteColumnLayout(row);
		}
		return clamp;
	}

	/// <summary>
	/// Finds which note options apply to the row's story. A column story reads its own marker. A
	/// note story finds its enclosing column and reads that column's marker, with two exceptions.
	/// Footnotes prefer the page's last column when the page has one. Endnotes placed at the end of
	/// the document use the last entry of the marker's section. Any other story kind gives false.
	/// </summary>
	private static bool UsesNoteColumnLayout(ParagraphNode3 row) {
		LayoutNode story = row.GetStory();
		BoundsInfo marker;
		bool result;
		switch (story.Kind()) {
			case LayoutElementKinds.Column:
				result = ((LayoutColumn)story).GetMarker().GetNoteOptions().UsesColumnLayout();
				break;
			case LayoutElementKinds.Note:
				LayoutColumn column = (LayoutColumn)((CloneableBase)story.GetNode()).GetLayoutEntity().FindAncestor(LayoutElementKinds.Column);
				if (column == null) {
					result = false;
				} else {
					marker = column.GetMarker();
					if (story.GetContainer().Kind() == LayoutElementKinds.Footnote) {
						LayoutColumn pageColumn = story.AsPage().GetLastColumn();
						if (pageColumn != null) {
							column = pageColumn;
						}
						marker = column.GetMarker();
					} else if (marker.GetNoteOptions().GetEndnotePosition() == ZenbeMex.Notes.EndnotePosition.EndOfDocument) {
						// This cast assumes the section's last entry is a BoundsInfo; any other
						// type throws InvalidCastException.
						marker = (BoundsInfo)marker.GetSection().GetLast();
					}
					result = marker.GetNoteOptions().UsesColumnLayout();
				}
				break;
			default:
				result = false;
				break;
		}
		return result;
	}

	/// <summary>
	/// A row counts as right-aligned only when it has no floating frame and uses column balancing.
	/// </summary>
	internal static bool IsRightAligned(ParagraphNode3 row) {
		return row.GetFloatingFrame() == null && row.UsesColumnBalancing();
	}

	/// <summary>
	/// Row entry point: it takes the alignment from the row's own table and measures only the row's
	/// column range.
	/// </summary>
	internal static int GetIndent(ParagraphNode3 row, int left, int right) {
		return ComputeIndent(row, row.Table().GetCellProperties().GetAlignment(), true, left, right);
	}

	/// <summary>
	/// Table entry point: it uses the first row's left border cell and always measures the whole
	/// table width.
	/// </summary>
	internal static int GetIndent(TableLayoutNode table, ZenbeMex.Tables.TableAlignment alignment, int left, int right) {
		return ComputeIndent(table.GetFirstRow().GetLeftBorderCell(), alignment, false, left, right);
	}

	private static int ComputeIndent(ParagraphNode3 row, ZenbeMex.Tables.TableAlignment alignment, bool useRowRange, int left, int right) {
		// A negative merge count skips alignment entirely. Outside a cell the indent is 0; inside
		// a cell it is half the first cell's left border.
		if (TableHelper2.CountMerged(row) < 0) {
			if (row.GetContainer().Kind() != LayoutElementKinds.Cell) {
				return 0;
			}
			return TableLayoutMath.GetBorderWidth(row.Table().GetRowNode().GetFirstRow().GetFirstCell(), ZenbeMex.BorderType.Left) / 2;
		}

		// The row's own column range is used only when the options adjust for borders and the
		// caller asked for it; otherwise all column widths are summed.
		int tableWidth = row.GetLayoutOptions().AdjustsForBorders() & useRowRange
			? GetRangeWidth(row.Table())
			: GetTotalWidth(row.Table().GetRowNode());
		// Non-legacy outer tables use the simple calculation. Legacy layout and nested tables go
		// through the border-aware one.
		if (!row.GetLayoutOptions().IsLegacyLayout() && !row.Table().GetRowNode().IsInnerTable()) {
			return ComputeSimpleIndent(row, alignment, left, right, tableWidth);
		}

		return ComputeBorderedIndent(row, alignment, left, right, tableWidth);
	}

	internal static int GetAlignedOffset(ParagraphNode3 row) {
		TableLayoutNode table = row.Table().GetRowNode();
		// extra is the width of the columns outside this row's range, and is 0 unless the options
		// adjust for borders.
		int extra = table.GetLayoutOptions().AdjustsForBorders() ? GetTotalWidth(table) - GetRangeWidth(row.Table()) : 0;
		ZenbeMex.Tables.TableAlignment alignment = row.Table().GetCellProperties().GetAlignment();
		switch (alignment) {
			case ZenbeMex.Tables.TableAlignment.Left:
				return table.GetLeftIndent();
			case ZenbeMex.Tables.TableAlignment.Center:
				// extra is halved with integer division, so an extra of 5 adds 2.
				return table.GetCenterIndent() + extra / 2;
			case ZenbeMex.Tables.TableAlignment.Right:
				int shift = 0;
				if (IsInBodyStory(row)) {
					// The shift applies only to body stories, and only when there is no floating
					// frame or the frame's kind code is 21537. It is the difference between this
					// row's first-cell left offset or padding and the first row's, which lines up
					// right edges of rows with different first cells.
					if (row.GetFloatingFrame() == null || row.GetFloatingFrame().GetKindCode() == 21537) {
						if (row.Table().IsLeadingIndentApplied()) {
							int firstOffset = TableLayoutMath.ComputeLeftOffset(table.GetFirstRow().GetFirstCell());
							shift = TableLayoutMath.ComputeLeftOffset(row.Table().GetFirstCell()) - firstOffset;
						} else {
							int firstPadding = table.GetFirstRow().GetFirstCell().GetCellFormat().GetLeftPadding();
							shift = row.GetFirstCellNode().GetCellNode().GetCellFormat().GetLeftPadding() - firstPadding;
						}
					}
				}
				return table.GetRightIndent() + shift + extra;
			default:
				return table.GetLeftIndent();
		}
	}

	/// <summary>
	/// Columns, headers and footers, and notes count as body stories. Cells, text boxes and every
	/// other kind do not.
	/// </summary>
	private static bool IsInBodyStory(ParagraphNode3 row) {
		switch (row.GetContainer().Kind()) {
			case LayoutElementKinds.Column:
			case LayoutElementKinds.HeaderFooter:
			case LayoutElementKinds.Note:
				return true;
			case LayoutElementKinds.Cell:
			case LayoutElementKinds.TextBox:
			default:
				return false;
		}
	}

	/// <summary>
	/// Looks for a text box anywhere among the row's ancestors, not just its direct container.
	/// </summary>
	private static bool IsInsideTextBox(ParagraphNode3 row) {
		return row.FindAncestor(LayoutElementKinds.TextBox) != null;
	}

	private static bool IsDirectlyInTextBox(ParagraphNode3 row) {
		return row.GetContainer().Kind() == LayoutElementKinds.TextBox;
	}

	/// <summary>
	/// leadingWidth adds the table's leading indent, the first cell's left padding and its left
	/// border width. It is computed up front even though only the right and right-to-left branches
	/// read it.
	/// </summary>
	private static int ComputeSimpleIndent(ParagraphNode3 row, ZenbeMex.Tables.TableAlignment alignment, int left, int right, int tableWidth) {
		int indent;
		TableCell cells = row.Table();
		bool leadingIndentApplied = row.Table().IsLeadingIndentApplied();
		int leadingWidth = row.Table().GetLeadingIndent()
			+ row.GetFirstCellNode().GetCellNode().GetCellFormat().GetLeftPadding()
			+ BorderLayoutItem.GetBorderLine(ZenbeMex.BorderType.Left, row.GetFirstCellNode()).GetWidth();
		switch (alignment) {
			case ZenbeMex.Tables.TableAlignment.Center:
				int space = right - left;
				// Centres the table in the space. Example: left 100, right 500, table 300 gives
				// 100 + (400 - 300) / 2 = 150.
				indent = left + (space - tableWidth) / 2;
				break;
			case ZenbeMex.Tables.TableAlignment.Right:
				indent = right - tableWidth;
				if (IsInBodyStory(row)) {
					int shift = leadingIndentApplied
						? (row.UsesColumnBalancing() ? leadingWidth : TableLayoutMath.ComputeLeftOffset(cells.GetFirstCell()))
						: cells.GetFirstCell().GetCellFormat().GetLeftPadding();
					indent += shift;
				}
				break;
			default:
				// Left and unrecognised alignments start from the first row's left indent. Outside
				// a cell, they pull back by the first cell's leading space so that the cell
				// content, rather than its edge, lines up with left.
				TableCell firstRow = cells.GetRowNode().GetFirstRow();
				indent = firstRow.GetCellProperties().GetLeftIndent() + left;
				if (row.GetContainer().Kind() != LayoutElementKinds.Cell) {
					if (cells.IsRightToLeft()) {
						int border = TableLayoutMath.GetBorderWidth(cells.GetFirstCell(), ZenbeMex.BorderType.Right) / 2;
						int padding = cells.GetFirstCell().GetCellFormat().GetLeftPadding();
						// For right-to-left tables, the pull-back is the larger of the leading
						// space and half the right border.
						indent -= leadingIndentApplied ? Math.Max(leadingWidth, border) : Math.Max(padding, border);
					} else {
						indent -= TableLayoutMath.ComputeLeftOffset(firstRow.GetFirstCell());
					}
				}
				break;
		}
		return indent;
	}

	/// <summary>
	/// Reads half-widths of the borders that meet the table edges: the first row's first cell (left
	/// and right), the node after the first row's last cell (left and right), and the last row's
	/// first cell (right). These half-widths correct the alignment in legacy layout.
	/// </summary>
	private static int ComputeBorderedIndent(ParagraphNode3 row, ZenbeMex.Tables.TableAlignment alignment, int left, int right, int tableWidth) {
		bool legacy = row.GetLayoutOptions().IsLegacyLayout();
		TableLayoutNode table = row.Table().GetRowNode();
		TableCell firstRow = table.GetFirstRow();
		TableCell lastRow = table.GetLastRow();
		bool fixedWidth = table.IsFixedWidth();
		int firstLeft = TableLayoutMath.GetBorderWidth(firstRow.GetFirstCell(), ZenbeMex.BorderType.Left) / 2;
		int firstRight = TableLayoutMath.GetBorderWidth(firstRow.GetFirstCell(), ZenbeMex.BorderType.Right) / 2;
		int nextLeft = TableLayoutMath.GetBorderWidth(firstRow.GetLastCell().GetNextNode(), ZenbeMex.BorderType.Left) / 2;
		int nextRight = TableLayoutMath.GetBorderWidth(firstRow.GetLastCell().GetNextNode(), ZenbeMex.BorderType.Right) / 2;
		int lastRight = TableLayoutMath.GetBorderWidth(lastRow.GetFirstCell(), ZenbeMex.BorderType.Right) / 2;
		int border = 0;
		int indent;
		switch (alignment) {
			case ZenbeMex.Tables.TableAlignment.Center:
				if (!IsDirectlyInTextBox(row) & legacy) {
					// The centring correction for a fixed-width table is the average of the two
					// halves. For other tables it is (firstLeft - nextRight) / 2, which is
					// negative when the right half is wider.
					border = fixedWidth ? (nextLeft + lastRight) / 2 : (firstLeft - nextRight) / 2;
				}
				int space = right - left;
				indent = left + (space - tableWidth) / 2 + border;
				break;
			case ZenbeMex.Tables.TableAlignment.Right:
				if ((!fixedWidth && !IsDirectlyInTextBox(row)) & legacy) {
					border = nextRight;
				}
				indent = right - tableWidth - border;
				break;
			default:
				if (fixedWidth) {
					// For fixed-width tables, body stories add both halves around the first cell;
					// other stories add only its right half.
					border = IsInBodyStory(row) ? nextRight + firstRight : firstRight;
				} else {
					border = firstLeft;
				}
				indent = firstRow.GetCellProperties().GetLeftIndent() + left + border;
				break;
		}
		// Only tables without a fixed width are clamped, and the floor is the first cell's left
		// half-border rather than 0.
		if (!fixedWidth && ShouldClampIndent(row)) {
			indent = Math.Max(indent, firstLeft);
		}
		return indent;
	}

	internal static int GetTotalWidth(TableCell cells) {
		return cells.GetLastCell().GetTotalWidth();
	}

	internal static int GetTotalWidth(TableLayoutNode table) {
		return SumRange(table.GetWidths(), 0, 0);
	}

	/// <summary>
	/// Drops, from the end of the column list, as many widths as GetMinBorderWidth returns.
	/// </summary>
	internal static int GetLeadingWidth(TableCell cells) {
		int skipped = GetMinBorderWidth(cells);
		return SumRange(cells.GetRowNode().GetWidths(), 0, skipped);
	}

	/// <summary>
	/// Sums from the cells' width value up to the end, leaving out as many trailing entries as the
	/// spacing value.
	/// </summary>
	internal static int GetRangeWidth(TableCell cells) {
		return SumRange(cells.GetRowNode().GetWidths(), cells.GetWidthValue(), cells.GetSpacingValue());
	}

	/// <summary>
	/// Sums widths[start] up to, but not including, widths[Length - skippedAtEnd]. Example: {10,
	/// 20, 30, 40} with start 1 and skip 1 gives 20 + 30 = 50. When start is at or past that end,
	/// the result is 0.
	/// </summary>
	internal static int SumRange(int[] widths, int start, int skippedAtEnd) {
		int sum = 0;
		for (int end = widths.Length - skippedAtEnd, i = start; i < end; i++) {
			sum += widths[i];
		}
		return sum;
	}

	/// <summary>
	/// Floating cells give 0. Otherwise it returns the smallest logical index among this cell and
	/// the cells before it, and stops walking once that minimum reaches 0.
	/// </summary>
	internal static int GetMinBorderWidth(TableCell cells) {
		if (cells.IsFloating()) {
			return 0;
		}

		int min = cells.GetLogicalIndex();
		for (TableCell previous = cells.GetPreviousCell(); previous != null && min != 0; previous = previous.GetPreviousCell()) {
			int index = previous.GetLogicalIndex();
			min = Math.Min(min, index);
		}
		return min;
	}

	/// <summary>
	/// Builds the row's inner rectangle in points. Half of the left and right borders is taken off
	/// the sides. The full top border comes off only for a first row that is not a continuation,
	/// and the full bottom border only for a last row. Example: span start 10, width 100, left
	/// border 2, right border 4 gives left 11, width 97.
	/// </summary>
	internal static RectangleF GetBounds(ParagraphNode3 row) {
		FloatPair span = GetColumnSpan(row);
		float height;
		BorderCollection3 borders;
		// FloatPair.FromInts stored (left, width); the code reads the width back through
		// GetVerticalCopy and the start through GetHorizontalCopy.
		float width = span.GetVerticalCopy();
		float start = span.GetHorizontalCopy();
		borders = row.Table().GetCellProperties().GetBorders();
		float top;
		float leftBorder = borders.GetWidth(ZenbeMex.BorderType.Left) / 2f;
		float left = start + leftBorder;
		width -= leftBorder + borders.GetWidth(ZenbeMex.BorderType.Right) / 2f;
		height = UnitConverter.ToPoints(row.Height());
		top = 0f;
		if (row.IsFirstRow() && !row.IsContinuation()) {
			top = borders.GetWidth(ZenbeMex.BorderType.Top);
			height -= top;
		}
		if (row.IsLastRow()) {
			height -= borders.GetWidth(ZenbeMex.BorderType.Bottom);
		}
		return new RectangleF(left, top, width, height);
	}

	internal static FloatPair GetColumnSpan(ParagraphNode3 row) {
		int left;
		int right;
		// Balanced rows take their left edge from the cell before the end cell and their right
		// edge from the first cell. Other rows span from the first cell's left edge to the row
		// width.
		if (row.UsesColumnBalancing()) {
			left = row.GetEndCell().PreviousSibling().Left();
			right = row.GetFirstCellNode().Right();
		} else {
			left = row.GetFirstCellNode().Left();
			right = row.Width();
		}

		int width = right - left;
		return FloatPair.FromInts(left, width);
	}

	/// <summary>
	/// Takes the largest content height among cells that are not rotated and not merged, and whose
	/// next link is absent or sits in another container. The walk stops at a start marker. With no
	/// such cell the result is 0.
	/// </summary>
	internal static int GetMaxBorderWidth(ParagraphNode3 row) {
		int max = 0;
		for (CellNode cell = row.GetFirstCellNode(); cell != null && !cell.IsStartMarker(); cell = (CellNode)cell.NextSibling()) {
			if (!cell.GetCellNode().IsTextRotated() && cell.GetCellNode().GetPosition() == CellMergeType.None) {
				if (cell.NextLink() == null || cell.NextLink().GetContainer() != cell.GetContainer()) {
					max = Math.Max(max, cell.ContentHeight());
				}
			}
		}
		return max;
	}

	/// <summary>
	/// The row height plus the cell spacing plus the bottom spacing; the next method uses the top
	/// spacing instead.
	/// </summary>
	internal static int GetRowBottomExtent(ParagraphNode3 row) {
		return GetRowHeight(row) + row.GetCellSpacing() + row.GetBottomSpacing();
	}

	internal static int GetRowTopExtent(ParagraphNode3 row) {
		return GetRowHeight(row) + row.GetCellSpacing() + row.GetTopSpacing();
	}

	/// <summary>
	/// Except under the Exactly rule, the height grows to cover vertically merged cells that end in
	/// this row.
	/// </summary>
	internal static int GetRowHeight(ParagraphNode3 row) {
		int height = GetContentHeight(row);
		if (row.Table().GetCellProperties().GetHeightRule() != ZenbeMex.HeightRule.Exactly) {
			height = Math.Max(height, GetMergedOverlap(row));
		}
		return height;
	}

	internal static int GetMinimumRowHeight(ParagraphNode3 row) {
		return Math.Max(row.ContentHeight(), GetMergedOverlap(row));
	}

	/// <summary>
	/// With AtLeast, the height is the larger of the set height and the content. With Exactly, it
	/// is the set height minus the cell spacing. Other rules keep the content height.
	/// </summary>
	private static int GetContentHeight(ParagraphNode3 row) {
		int height = row.ContentHeight();
		CellFormatProps props = row.Table().GetCellProperties();
		ZenbeMex.HeightRule rule = props.GetHeightRule();
		if (rule != ZenbeMex.HeightRule.AtLeast) {
			if (rule == ZenbeMex.HeightRule.Exactly) {
				height = props.GetHeight() - row.GetCellSpacing();
			}
		} else {
			height = Math.Max(props.GetHeight(), height);
		}
		return height;
	}

	/// <summary>
	/// available is the remaining height minus the row's reserved height. A floating row replaces
	/// it with 1073741823, so Math.Min below keeps the requested height unless that height exceeds
	/// this value.
	/// </summary>
	internal static int ComputeRowHeight(ParagraphNode3 row, int remainingHeight) {
		int available = remainingHeight - row.GetReservedHeight();
		if (row.GetFloatingFrame() != null) {
			available = 1073741823;
		}
		CellFormatProps props = row.Table().GetCellProperties();
		int requested;
		int height;
		if (props.GetHeightRule() == ZenbeMex.HeightRule.Exactly) {
			requested = props.GetHeight();
			height = requested;
			// Outside legacy layout, an exact height that does not fit is cut to the space left.
			// Space after is added back when the following row has a bottom border that is not
			// visible.
			if (!row.GetLayoutOptions().IsLegacyLayout() && requested > available) {
				height = available;
				if (HasHiddenBottomBorder(row)) {
					height += row.GetSpacingAfter();
				}
			}
		} else {
			// Example with AtLeast: spacing 10, minimum height 200, set height 300 and available
			// 250 give content 210, requested 310, limited 250, result 250. In legacy layout, a
			// row that allows overflow keeps 310.
			int contentHeight = row.GetCellSpacing() + GetMinimumRowHeight(row);
			height = contentHeight;

			if (props.GetHeightRule() == ZenbeMex.HeightRule.AtLeast) {
				requested = row.GetCellSpacing() + props.GetHeight();
				int limited = requested;
				if (!(row.GetLayoutOptions().IsLegacyLayout() && row.AllowsOverflow())) {
					limited = Math.Min(available, requested);
				}
				height = Math.Max(contentHeight, limited);
			}
		}
		return height;
	}

	/// <summary>
	/// False for floating tables and when there is no next row. Otherwise it walks from the next
	/// row's first cell through GetPreviousNode and reports true at the first bottom border that is
	/// not visible.
	/// </summary>
	private static bool HasHiddenBottomBorder(ParagraphNode3 row) {
		if (row.Table().IsFloating() || row.Table().GetNextCell() == null) {
			return false;
		}
		bool hidden = false;
		for (TableCellNode cell = row.Table().GetNextCell().GetFirstCell(); cell != null; cell = cell.GetPreviousNode()) {
			if (!cell.GetCellFormat().GetBorders()[ZenbeMex.BorderType.Bottom].IsVisible()) {
				hidden = true;
				break;
			}
		}
		return hidden;
	}

	/// <summary>
	/// Unless IsWidthFixed holds, the result is at least the row's trailing space.
	/// </summary>
	internal static int GetRequiredWidth(ParagraphNode3 row, bool ignoreHiddenBorders, bool includeMargins) {
		int width = GetRequiredWidth(row, ignoreHiddenBorders, true, includeMargins);
		if (!IsWidthFixed(row)) {
			width = Math.Max(row.TrailingSpace(), width);
		}
		return width;
	}

	internal static int GetRequiredWidth(ParagraphNode3 row, bool ignoreHiddenBorders, bool checkNesting, bool includeMargins) {
		// Non-legacy nested tables ignore hidden borders whenever checkNesting is set, whatever
		// the caller passed in.
		if ((row.GetParentTable().IsInnerTable() && !row.GetLayoutOptions().IsLegacyLayout()) & checkNesting) {
			ignoreHiddenBorders = true;
		}
		int max = 0;
		for (CellNode cell = row.GetFirstCellNode(); cell != null && !cell.IsStartMarker(); cell = (CellNode)cell.NextSibling()) {
			max = Math.Max(max, TableLayoutMath.GetRequiredHeight(cell, ignoreHiddenBorders, includeMargins));
		}
		return max;
	}

	/// <summary>
	/// The checks run in order and the first match decides. A fixed-width table is always fixed.
	/// Outside legacy layout nothing else counts. In legacy layout, an outer table, an auto-fit
	/// row, a last row that cannot break, or a next row that starts a vertical merge with an
	/// auto-fit left border cell makes the width fixed.
	/// </summary>
	private static bool IsWidthFixed(ParagraphNode3 row) {
		if (row.Table().IsFixedWidth()) {
			return true;
		}
		if (!row.GetLayoutOptions().IsLegacyLayout()) {
			return false;
		}

		if (!row.GetParentTable().IsInnerTable()) {
			return true;
		}

		if (row.IsAutoFit()) {
			return true;
		}

		if (((ParagraphNode3)TableHelper2.GetLastRow(row)).CannotBreak()) {
			return true;
		}

		TableCell next = row.Table().GetNextCell();
		if (next == null || !next.HasVerticalMergeStart()) {
			return false;
		}

		return next.GetLeftBorderCell().IsAutoFit();
	}

	private static int GetMergedOverlap(ParagraphNode3 row) {
		return GetOverlapExtent(row, true);
	}

	/// <summary>
	/// For each unrotated cell that ends a vertical merge, it measures how far the merge's first
	/// cell reaches below this row's top. That distance is the first cell's top plus its height,
	/// minus the distance between the two rows' tops and this row's cell spacing. Example: top 5,
	/// height 300, row gap 200, spacing 10 give 95.
	/// </summary>
	internal static int GetOverlapExtent(ParagraphNode3 row, bool useContentHeight) {
		CellNode cell, first;
		int max = 0;
		for (cell = row.GetFirstCellNode(); cell != null && !cell.IsEndMarker(); cell = (CellNode)cell.NextSibling()) {
			if (cell.GetCellNode().GetPosition() == CellMergeType.VerticalEnd && !cell.GetCellNode().IsTextRotated()) {
				int height, offset, extent;

				CellNode last;
				CellHelper.FindMergeRange(cell, out first, out last);
				// With useContentHeight, the height is the first row's spacing plus the first
				// cell's content. Otherwise it is the row height including borders.
				height = useContentHeight ? first.GetRow().GetCellSpacing() + first.ContentHeight() : TableLayoutMath.GetRowHeightWithBorders(first);
				offset = row.Top() - first.GetRow().Top();
				extent = first.Top() + height - offset - row.GetCellSpacing();
				max = Math.Max(max, extent);
			}
		}
		return max;
	}
}


internal static class LocalizedStrings {
	private static ResourceManager resourceManager;
	private static readonly Type resourceType = typeof(ResourceAnchor);

	/// <summary>
	/// The manager is created on the first call from the anchor type and reused after that.
	/// </summary>
	private static ResourceManager GetResourceManager() {
		return resourceManager ?? (resourceManager = new ResourceManager(GetResourceType()));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool UseRawFormatting() {
		return false;
	}

	/// <summary>
	/// A missing resource file is swallowed and leaves value null. When a default is given and the
	/// resource text equals its own name, as compared ordinally, the default is returned instead.
	/// Otherwise the raw value comes back, which may be null.
	/// </summary>
	internal static string GetString2(string name, string defaultValue) {
		string value = null;
		try {
			value = GetResourceManager().GetString(name);
		} catch (MissingManifestResourceException) {
		}
		if (defaultValue != null && name.Equals(value, StringComparison.Ordinal)) {
			return defaultValue;
		}
		return value;
	}

	/// <summary>
	/// A null argument array returns the format unchanged, with no placeholder processing.
	/// Otherwise string.Format throws FormatException when a placeholder refers to an argument that
	/// is not there.
	/// </summary>
	internal static string FormatString(string format, object[] args) {
		if (args != null) {
			if (UseRawFormatting()) {
				return format + string.Join(StringTable2.Lookup(-2076844183), args);
			}
			return string.Format(format, args);
		}
		return format;
	}

	internal static string FormatString(string format, object arg0) {
		if (UseRawFormatting()) {
			return string.Join(StringTable2.Lookup(-2076844183), new object[]{
				format,
				arg0
			});
		}

		return string.Format(format, arg0);
	}

	internal static string FormatString(string format, object arg0, object arg1) {
		if (UseRawFormatting()) {
			return string.Join(StringTable2.Lookup(-2076844183), new object[]{
				format,
				arg0,
				arg1
			});
		}

		return string.Format(format, arg0, arg1);
	}

	internal static string FormatString(string format, object arg0, object arg1, object arg2) {
		if (UseRawFormatting()) {
			return string.Join(StringTable2.Lookup(-2076844183), new object[]{
				format,
				arg0,
				arg1,
				arg2
			});
		}

		return string.Format(format, arg0, arg1, arg2);
	}

	internal static Type GetResourceType() {
		return resourceType;
	}

	/// <summary>
	/// Passing a null default means the resource value comes back unchanged, or null when it is
	/// missing.
	/// </summary>
	internal static string GetDefaultMessage() {
		return GetString2(StringTable2.Lookup(-2077864837), (string)null);
	}
}
