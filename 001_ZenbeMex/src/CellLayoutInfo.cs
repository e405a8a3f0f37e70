/*
 * Computes the layout record for one table cell or one stand-alone paragraph. State is set through
 * the setters and MergeRow, and GetShapeType then reads it to build a RowRecord holding the grid
 * position, a registered style, the cell value and the heights. Heights combine the padding fields
 * with a content height that is computed once and cached until Reset, MergeRow or
 * ResetCachedHeight clear it. The vertical alignment, taken from the cell or inferred from the
 * paddings, decides how the paddings split above and below the content. Text values are appended
 * to the row list passed in at construction and are referenced by their index.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;
internal sealed class CellLayoutInfo : IShapeInfo
{
	private Paragraph currentParagraph;
	private Cell currentCell;
	/// <summary>
	/// The field names differ from their accessors: left is written by SetShapeType, top by
	/// SetMergeCount, right by SetLeft and bottom by SetTop. GetColumnWidth uses right as the first
	/// grid index and bottom as the number of columns spanned.
	/// </summary>
	private int left = -1;
	private int top;
	private int rowIndex = 1;
	private int right = -1;
	private int bottom;
	private RowRecord layoutCache;
	private ColumnContent currentRow;
	private bool isFirstRow;
	private double topPadding;
	private double bottomPadding;
	private bool hasTrailingMark;
	private ShapeFrame nestedTable;
	private double preferredWidth;
	private double extraSpacing;
	private TableGridLayout layoutMetrics;
	private double rotation;
	/// <summary>
	/// Supplied by the caller; ApplyValue appends each text-valued row here and stores that row's
	/// index in the record.
	/// </summary>
	private readonly IList<ColumnContent> sharedRows;
	private readonly Document document;
	private readonly wzz valueTypes;
	private readonly FontMeasurer fontMeasurer;
	private readonly LayoutMetrics heightCalculator;
	private readonly mjk styles;
	/// <summary>
	/// double.MinValue marks the content height as not computed. Reset, MergeRow and
	/// ResetCachedHeight restore this marker, so the next GetContentHeight call measures again.
	/// </summary>
	private double cachedHeight = double.MinValue;
	private RowRecord cachedLayout;
	internal CellLayoutInfo(Document document, wzz valueTypes, FontMeasurer fontMeasurer, LayoutMetrics heightCalculator, mjk styles, IList<ColumnContent> sharedRows)
	{
		this.document = document;
		this.valueTypes = valueTypes;
		this.fontMeasurer = fontMeasurer;
		this.heightCalculator = heightCalculator;
		this.styles = styles;
		this.sharedRows = sharedRows;
	}
	/// <summary>
	/// A paragraph with no row and no nested table gets the empty record. Otherwise the style is
	/// built from either the paragraph or the cell, registered through styles.cunt, and the value
	/// and both heights are written. The content height always calls GetColumnWidth, so
	/// SetLayoutMetrics must come before any path that reaches it.
	/// </summary>
	public RowRecord GetShapeType()
	{
		if (IsParagraphOnly() && !HasRowContext())
		{
			return BuildEmptyRecord();
		}
		SetCachedLayout(new RowRecord(GetLeft(), GetRight(), GetBottom(), false, GetNestedTable() != null));
		aor valueType = ResolveValueType();
		ivs style = IsParagraphOnly() ? BuildParagraphStyle(valueType.aeia()) : BuildCellStyle(valueType.aeia());
		GetCachedLayout().clhz(styles.cunt(style));
		ApplyValue(GetCachedLayout(), valueType);
		GetCachedLayout().clhx(HasContent());
		GetCachedLayout().clhy(GetHasTrailingMark());
		GetCachedLayout().clhu(GetTotalHeight());
		GetCachedLayout().clht(GetExplicitHeight());
		return GetCachedLayout();
	}
	/// <summary>
	/// Restores the per-cell fields to their declared starting values (left and right -1, rowIndex
	/// 1, cached height to the marker). layoutMetrics and the constructor dependencies are kept, so
	/// the instance can be reused for the next cell.
	/// </summary>
	internal void Reset()
	{
		SetCurrentParagraph(null);
		SetCurrentCell(null);
		SetShapeType(-1);
		SetMergeCount(0);
		SetRowIndex(1);
		SetLeft(-1);
		SetTop(0);
		SetCurrentRow(null);
		SetIsFirstRow(false);
		SetTopPadding(0.0);
		SetBottomPadding(0.0);
		SetHasTrailingMark(false);
		SetNestedTable(null);
		SetPreferredWidth(0.0);
		SetExtraSpacing(0.0);
		SetRotation(0.0);
		cachedHeight = double.MinValue;
		cachedLayout = null;
		SetLayoutCache(null);
	}
	/// <summary>
	/// Rows whose first buffer (bjsx) is null are ignored, and the first usable row is adopted as
	/// it is. Later rows are joined with a separator string from StringTable. With append, the
	/// separator goes on the incoming last buffer; if its run format equals the current first
	/// buffer's, its text is prepended there and that buffer is skipped; the remaining buffers are
	/// passed to cpuh with positions from 0. Without append, the separator goes on the current last
	/// buffer; a matching incoming first buffer is merged into it, and the rest are added.
	/// </summary>
	internal void MergeRow(ColumnContent row, bool append)
	{
		if (row == null || row.bjsx() == null)
		{
			return;
		}
		cachedHeight = double.MinValue;
		if (GetCurrentRow() == null)
		{
			SetCurrentRow(row);
			return;
		}
		if (GetCurrentRow().bjsx() == null)
		{
			SetCurrentRow(row);
			return;
		}
		if (append)
		{
			TextBuffer last = row.bjsy();
			last.bwps(last.bwpt() + StringTable.cgza(1247103840));
			bool flag = row.bjsy().bwps().Equals(GetCurrentRow().bjsx().bwps());
			if (flag)
			{
				GetCurrentRow().bjsx().bwps(row.bjsy().bwpt() + GetCurrentRow().bjsx().bwpt());
			}
			for (int i = 0; i < row.bjsw().cpuj() - (flag ? 1 : 0); i++)
			{
				GetCurrentRow().bjsw().cpuh(i, row.bjsw()[i]);
			}
			return;
		}
		TextBuffer current = GetCurrentRow().bjsy();
		current.bwps(current.bwpt() + StringTable.cgza(1247103840));
		bool flag2 = row.bjsx().bwps().Equals(GetCurrentRow().bjsy().bwps());
		if (flag2)
		{
			TextBuffer tail = GetCurrentRow().bjsy();
			tail.bwps(tail.bwpt() + row.bjsx().bwpt());
		}
		foreach (TextBuffer item in row.bjsw())
		{
			if (flag2)
			{
				flag2 = false;
			}
			else
			{
				GetCurrentRow().bjsw().cpuh(item);
			}
		}
	}
	/// <summary>
	/// Without a row context, or when there is a nested table, the raw top padding is returned.
	/// Otherwise the result is the adjusted top padding, plus the content height for every
	/// alignment except bottom. Example: top 4, bottom 2, content 10 and middle alignment give 3 +
	/// 10 = 13.
	/// </summary>
	internal double GetCellSpacing()
	{
		if (!HasRowContext() || GetNestedTable() != null)
		{
			return GetTopPadding();
		}
		switch (ResolveAlignment())
		{
		case kbv.top:
			return GetAdjustedTopPadding() + GetContentHeight();
		case kbv.bottom:
			return GetAdjustedTopPadding();
		case kbv.middle:
			return GetAdjustedTopPadding() + GetContentHeight();
		default:
			return GetAdjustedTopPadding() + GetContentHeight();
		}
	}
	internal void ResetCachedHeight()
	{
		cachedHeight = double.MinValue;
	}
	/// <summary>
	/// Infers the alignment of a paragraph from its paddings, with num as their mean; top alignment
	/// is chosen first if MathUtil.adyp holds for the top padding. Top 1 and bottom 5 give num 3,
	/// and 1 &lt; 3 − 1 selects top. Top 5 and bottom 1 select bottom. Equal paddings fall through
	/// to top when there is a trailing mark, and to middle otherwise.
	/// </summary>
	private kbv DetectAlignment()
	{
		double num = (GetTopPadding() + GetBottomPadding()) / 2.0;
		if (MathUtil.adyp(GetTopPadding()) || GetTopPadding() < num - GetTopPadding())
		{
			return kbv.top;
		}
		if (GetBottomPadding() < num - GetBottomPadding())
		{
			return kbv.bottom;
		}
		if (PrefersTop())
		{
			return kbv.top;
		}
		return kbv.middle;
	}
	/// <summary>
	/// With a row, heightCalculator.bdrn measures it in the column width less the indent. A cell
	/// with HideMark and no row gets 0. Otherwise one line of the paragraph-break font is measured.
	/// A nested table scales the result, so 10 becomes 10 × 1.2 + 1.5 = 13.5.
	/// </summary>
	private double ComputeContentHeight()
	{
		double num = GetColumnWidth(excludeIndent: true);
		bool flag = GetNestedTable() != null;
		if (GetCurrentRow() != null)
		{
			cachedHeight = heightCalculator.bdrn(GetCurrentRow(), num, flag);
		}
		else if (!IsParagraphOnly() && GetCurrentCell().CellFormat.HideMark)
		{
			cachedHeight = 0.0;
		}
		else
		{
			Font breakFont = (IsParagraphOnly() ? GetCurrentParagraph() : GetCurrentCell().FirstParagraph).ParagraphBreakFont;
			cachedHeight = fontMeasurer.eocv(breakFont.Name, breakFont.Size, breakFont.ffws(), false);
		}
		if (flag)
		{
			cachedHeight = cachedHeight * 1.2 + 1.5;
		}
		return cachedHeight;
	}
	/// <summary>
	/// NaN means that no explicit height is written. Even when recalculation is needed and a row
	/// exists, the result drops to NaN if MathUtil.adyf matches the total height to one line of the
	/// row's run format within 0.05.
	/// </summary>
	private double GetExplicitHeight()
	{
		if (!NeedsRecalculation())
		{
			return double.NaN;
		}
		if (!HasRowContext() || GetCurrentRow() == null)
		{
			return GetTotalHeight();
		}
		double lineHeight = fontMeasurer.eocv(GetRunFormat(), false);
		if (MathUtil.adyf(GetTotalHeight(), lineHeight, 0.05))
		{
			return double.NaN;
		}
		return GetTotalHeight();
	}
	/// <summary>
	/// Passes -1 and 0 where GetShapeType passes right and bottom, and writes the total height
	/// through both clhu and clht.
	/// </summary>
	private RowRecord BuildEmptyRecord()
	{
		SetCachedLayout(new RowRecord(GetLeft(), -1, 0, false, false));
		GetCachedLayout().clhx(HasContent());
		GetCachedLayout().clhy(GetHasTrailingMark());
		GetCachedLayout().clhu(GetTotalHeight());
		GetCachedLayout().clht(GetTotalHeight());
		return GetCachedLayout();
	}
	/// <summary>
	/// The width is the grid position at right + bottom minus the position at right. excludeIndent
	/// subtracts 7.5 per indent level. For example, positions 0, 50 and 120 with right 1 and bottom
	/// 1 give 70, or 55 at indent level 2.
	/// </summary>
	private double GetColumnWidth(bool excludeIndent)
	{
		return GetLayoutMetrics().ColumnPositions()[GetRight() + GetBottom()] - GetLayoutMetrics().ColumnPositions()[GetRight()] - (excludeIndent ? ((double)GetIndentLevel() * 7.5) : 0.0);
	}
	/// <summary>
	/// Widths of zero or less give 0. Otherwise width / 7.5 goes through MathUtil.adym and the
	/// result is capped at 255.
	/// </summary>
	private static int ToIndentLevel(double width)
	{
		if (width <= 0.0)
		{
			return 0;
		}
		return Math.Min(MathUtil.adym(width / 7.5), 255);
	}
	/// <summary>
	/// Nested tables and cells without a row give aor.aehz. Rows with more than one buffer give
	/// aor.aehy. Only a single-buffer row has its text classified by valueTypes.exvx.
	/// </summary>
	private aor ResolveValueType()
	{
		if (GetNestedTable() != null)
		{
			return aor.aehz;
		}
		if (!HasRowContext())
		{
			return aor.aehz;
		}
		if (GetCurrentRow().bjsw().cpuj() > 1)
		{
			return aor.aehy;
		}
		return valueTypes.exvx(GetCurrentRow().bjsx().bwpt());
	}
	/// <summary>
	/// The font comes from the row's first run format when a row exists. Otherwise it comes from
	/// the first paragraph's break font through RunFormat2.dmxw with ScriptClass.Ascii.
	/// </summary>
	private ivs BuildCellStyle(jpp valueKind)
	{
		ogf layout = ogf.dchv(GetCurrentCell(), GetLayoutMetrics().IsRightToLeft(), GetIndentLevel(), ResolveAlignment());
		him borders = him.brjm(GetCurrentCell().CellFormat.Borders);
		bxo shading = azw.agzd(GetCurrentCell().CellFormat.Shading);
		string format = GetNumberFormat(valueKind);
		return new ivs((GetCurrentRow() != null) ? GetCurrentRow().bjsx().bwps() : RunFormat2.dmxw(GetCurrentCell().FirstParagraph.ParagraphBreakFont, document, ScriptClass.Ascii), layout, shading, borders, format);
	}
	/// <summary>
	/// Date, time, date-time and percent kinds map to fixed format strings; every other kind gives
	/// null.
	/// </summary>
	private static string GetNumberFormat(jpp valueKind)
	{
		switch (valueKind)
		{
		case jpp.Date:
			return StringTable.cgza(1247029289);
		case jpp.Time:
			return StringTable.cgza(1247379099);
		case jpp.DateTime:
			return StringTable.cgza(1246925928);
		case jpp.Percent:
			return StringTable.cgza(1246925972);
		default:
			return null;
		}
	}
	/// <summary>
	/// Center becomes top when there is a trailing mark. Bottom and any unlisted value give bottom.
	/// </summary>
	private kbv ToAlignment(ZenbeMex.Tables.CellVerticalAlignment alignment)
	{
		switch (alignment)
		{
		case ZenbeMex.Tables.CellVerticalAlignment.Top:
			return kbv.top;
		case ZenbeMex.Tables.CellVerticalAlignment.Center:
			if (!PrefersTop())
			{
				return kbv.middle;
			}
			return kbv.top;
		case ZenbeMex.Tables.CellVerticalAlignment.Bottom:
			return kbv.bottom;
		default:
			return kbv.bottom;
		}
	}
	/// <summary>
	/// Kind None leaves the record untouched. The Text kind writes a fixed type string, calls
	/// clhu(true) when aeib() is not NaN, and adds the row to sharedRows with the new index stored,
	/// so a third shared row stores "2". Other kinds store aeib() formatted by DateFormatter2.dwnx.
	/// Adding the same row twice creates two entries.
	/// </summary>
	private void ApplyValue(RowRecord record, aor value)
	{
		if (value.aeia() == jpp.None)
		{
			return;
		}
		if (value.aeia() == jpp.Text)
		{
			record.clht(StringTable.cgza(1247024153));
			if (!double.IsNaN(value.aeib()))
			{
				record.clhu(true);
			}
		}
		if (IsSharedText(value.aeia()))
		{
			sharedRows.Add(GetCurrentRow());
			record.clhu((sharedRows.Count - 1).ToString());
		}
		else
		{
			record.clhu(DateFormatter2.dwnx(value.aeib()));
		}
	}
	private static bool IsSharedText(jpp valueKind)
	{
		return valueKind == jpp.Text;
	}
	/// <summary>
	/// Borders come from the enclosing Shape's stroke when such a shape exists and its stroke is
	/// visible. Otherwise they come from the paragraph's own borders.
	/// </summary>
	private ivs BuildParagraphStyle(jpp valueKind)
	{
		ogf layout = ogf.dchv(GetCurrentParagraph(), GetLayoutMetrics().IsRightToLeft(), GetIndentLevel(), ResolveAlignment());
		bxo shading = azw.agzd(GetCurrentParagraph().ParagraphFormat.Shading);
		ZenbeMex.Drawing.Shape shape = (ZenbeMex.Drawing.Shape)GetCurrentParagraph().GetAncestor(NodeType.Shape);
		him borders = ((shape != null && shape.Stroke.Visible) ? him.brjm(shape.Stroke) : him.brjm(GetCurrentParagraph().ParagraphFormat.Borders));
		string format = GetNumberFormat(valueKind);
		return new ivs(GetCurrentRow().bjsx().bwps(), layout, shading, borders, format);
	}
	/// <summary>
	/// Returns true only when HasContent and GetHasTrailingMark are both false and there is neither
	/// a row nor a nested table.
	/// </summary>
	internal bool IsPlainCell()
	{
		if (!HasContent() && !GetHasTrailingMark())
		{
			return !HasRowContext();
		}
		return false;
	}
	internal Paragraph GetCurrentParagraph()
	{
		return currentParagraph;
	}
	internal void SetCurrentParagraph(Paragraph value)
	{
		currentParagraph = value;
	}
	internal Cell GetCurrentCell()
	{
		return currentCell;
	}
	internal void SetCurrentCell(Cell value)
	{
		currentCell = value;
	}
	public int GetLeft()
	{
		return left;
	}
	public void SetShapeType(int value)
	{
		left = value;
	}
	public int GetTop()
	{
		return top;
	}
	public void SetMergeCount(int value)
	{
		top = value;
	}
	internal int GetRowIndex()
	{
		return rowIndex;
	}
	internal void SetRowIndex(int value)
	{
		rowIndex = value;
	}
	public int GetRight()
	{
		return right;
	}
	public void SetLeft(int value)
	{
		right = value;
	}
	public int GetBottom()
	{
		return bottom;
	}
	public void SetTop(int value)
	{
		bottom = value;
	}
	CellLayoutInfo IShapeInfo.GetLineFormat()
	{
		return this;
	}
	internal RowRecord GetCachedLayout()
	{
		return cachedLayout;
	}
	private void SetCachedLayout(RowRecord value)
	{
		cachedLayout = value;
	}
	internal RowRecord GetLayoutCache()
	{
		return layoutCache;
	}
	internal void SetLayoutCache(RowRecord value)
	{
		layoutCache = value;
	}
	internal ColumnContent GetCurrentRow()
	{
		return currentRow;
	}
	internal void SetCurrentRow(ColumnContent value)
	{
		currentRow = value;
	}
	/// <summary>
	/// A nested table counts as a row context even when no row has been merged.
	/// </summary>
	internal bool HasRowContext()
	{
		if (GetCurrentRow() == null)
		{
			return GetNestedTable() != null;
		}
		return true;
	}
	internal bool GetIsFirstRow()
	{
		return isFirstRow;
	}
	internal void SetIsFirstRow(bool value)
	{
		isFirstRow = value;
	}
	internal double GetTopPadding()
	{
		return topPadding;
	}
	internal void SetTopPadding(double value)
	{
		topPadding = value;
	}
	internal double GetBottomPadding()
	{
		return bottomPadding;
	}
	internal void SetBottomPadding(double value)
	{
		bottomPadding = value;
	}
	/// <summary>
	/// Depends on the paddings alone: it is true unless MathUtil.adyp holds for their sum.
	/// </summary>
	internal bool HasContent()
	{
		return !MathUtil.adyp(GetTopPadding() + GetBottomPadding());
	}
	internal bool GetHasTrailingMark()
	{
		return hasTrailingMark;
	}
	internal void SetHasTrailingMark(bool value)
	{
		hasTrailingMark = value;
	}
	internal ShapeFrame GetNestedTable()
	{
		return nestedTable;
	}
	internal void SetNestedTable(ShapeFrame value)
	{
		nestedTable = value;
	}
	internal double GetPreferredWidth()
	{
		return preferredWidth;
	}
	internal void SetPreferredWidth(double value)
	{
		preferredWidth = value;
	}
	/// <summary>
	/// The first row is forced to middle unless there is a trailing mark. After that, cells map
	/// their own vertical alignment through fizu().dlwi() and ToAlignment, and stand-alone
	/// paragraphs infer it from their paddings.
	/// </summary>
	internal kbv ResolveAlignment()
	{
		if (!PrefersTop() && GetIsFirstRow())
		{
			return kbv.middle;
		}
		if (!IsParagraphOnly())
		{
			return ToAlignment(GetCurrentCell().fizu().dlwi());
		}
		return DetectAlignment();
	}
	/// <summary>
	/// Adds the content height, both adjusted paddings and the extra spacing. Top 4, bottom 2,
	/// content 10, extra 1 and top alignment give 10 + 0 + 6 + 1 = 17. A trailing mark without a
	/// row context leaves the content height out.
	/// </summary>
	internal double GetTotalHeight()
	{
		if (!HasRowContext() && GetHasTrailingMark())
		{
			return GetAdjustedTopPadding() + GetAdjustedBottomPadding() + GetExtraSpacing();
		}
		return GetContentHeight() + GetAdjustedTopPadding() + GetAdjustedBottomPadding() + GetExtraSpacing();
	}
	internal double GetExtraSpacing()
	{
		return extraSpacing;
	}
	internal void SetExtraSpacing(double value)
	{
		extraSpacing = value;
	}
	internal TableGridLayout GetLayoutMetrics()
	{
		return layoutMetrics;
	}
	internal void SetLayoutMetrics(TableGridLayout value)
	{
		layoutMetrics = value;
	}
	/// <summary>
	/// Checked in order. A row context spanning more than one column, a nested table, a trailing
	/// mark, or a HideMark cell without a row each force true. Without a row, content that differs
	/// from the default row height by more than 15% also forces true (default 10 and content 12
	/// give 0.2). Otherwise the paddings must exceed 5% of the content height, e.g. 1.5 against 20
	/// × 0.05 = 1.
	/// </summary>
	internal bool NeedsRecalculation()
	{
		if (HasRowContext() && GetBottom() > 1)
		{
			return true;
		}
		if (GetNestedTable() != null || GetHasTrailingMark() || (!HasRowContext() && !IsParagraphOnly() && GetCurrentCell().CellFormat.HideMark))
		{
			return true;
		}
		if (!HasRowContext() && Math.Abs(GetDefaultRowHeight() - GetContentHeight()) / GetDefaultRowHeight() > 0.15)
		{
			return true;
		}
		if (!HasContent())
		{
			return false;
		}
		return GetTopPadding() + GetBottomPadding() > GetContentHeight() * 0.05;
	}
	public double GetRotation()
	{
		return rotation;
	}
	public void SetRotation(double value)
	{
		rotation = value;
	}
	/// <summary>
	/// Measures again only when MathUtil.adye matches cachedHeight with the double.MinValue marker.
	/// </summary>
	private double GetContentHeight()
	{
		if (MathUtil.adye(cachedHeight, double.MinValue))
		{
			cachedHeight = ComputeContentHeight();
		}
		return cachedHeight;
	}
	/// <summary>
	/// Returns 0 when MathUtil.adyp holds for the preferred width, or when 45% of the column is
	/// under 7.5. Otherwise the preferred width, capped at 45% of the column, is converted to a
	/// level. A 100-wide column with preferred width 60 uses 45, i.e. 45 / 7.5 = 6 before
	/// MathUtil.adym; a column of 10 gives 0 because 4.5 &lt; 7.5.
	/// </summary>
	private int GetIndentLevel()
	{
		if (MathUtil.adyp(GetPreferredWidth()))
		{
			return 0;
		}
		double num = GetColumnWidth(excludeIndent: false);
		if (num * 0.45 < 7.5)
		{
			return 0;
		}
		return ToIndentLevel((GetPreferredWidth() / num <= 0.45) ? GetPreferredWidth() : (num * 0.45));
	}
	private RunFormat2 GetRunFormat()
	{
		return GetCurrentRow().bjsx().bwps();
	}
	/// <summary>
	/// Alignment moves the padding to one side. Top alignment puts nothing above, bottom alignment
	/// puts both paddings above, and middle splits their sum in half. Top 4 and bottom 2 give 0, 6
	/// or 3 above. A trailing mark without a row context keeps the raw padding.
	/// </summary>
	private double GetAdjustedTopPadding()
	{
		if (GetHasTrailingMark() && !HasRowContext())
		{
			return GetTopPadding();
		}
		switch (ResolveAlignment())
		{
		case kbv.top:
			return 0.0;
		case kbv.bottom:
			return GetTopPadding() + GetBottomPadding();
		case kbv.middle:
			return (GetTopPadding() + GetBottomPadding()) / 2.0;
		default:
			return GetTopPadding();
		}
	}
	/// <summary>
	/// Mirrors GetAdjustedTopPadding, so for every alignment the two results add up to the total
	/// padding.
	/// </summary>
	private double GetAdjustedBottomPadding()
	{
		if (GetHasTrailingMark() && !HasRowContext())
		{
			return GetBottomPadding();
		}
		switch (ResolveAlignment())
		{
		case kbv.top:
			return GetBottomPadding() + GetTopPadding();
		case kbv.bottom:
			return 0.0;
		case kbv.middle:
			return (GetTopPadding() + GetBottomPadding()) / 2.0;
		default:
			return GetBottomPadding();
		}
	}
	private bool PrefersTop()
	{
		return GetHasTrailingMark();
	}
	/// <summary>
	/// Measures one line of the run format returned by styles.cunx().cdcm().
	/// </summary>
	private double GetDefaultRowHeight()
	{
		return fontMeasurer.eocv(styles.cunx().cdcm(), false);
	}
	/// <summary>
	/// A null cell means the instance describes a stand-alone paragraph.
	/// </summary>
	private bool IsParagraphOnly()
	{
		return GetCurrentCell() == null;
	}
}
