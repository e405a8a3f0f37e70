/*
 * Decides whether a TableLayoutEngine may size a table's columns and, if so, runs that engine and
 * writes the outcome back to the table. BuildLayout checks eligibility, records one RowSizing per
 * row and creates the engine, keeping both in fields. ApplyTableLayout reuses them, or calls
 * BuildLayout itself, then fits each column set, stores the result kind and values on the table's
 * layout and clears the engine. Eligibility depends on the table's auto-fit settings, its
 * container and a scan of cell and paragraph content for features the engine rejects.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class TableWidthCalculator
{
	/// <summary>
	/// Filled by BuildLayout and read by ApplyRowSizings. Entry i matches the i-th row reached from
	/// GetFirstRow via GetPreviousCell, so the rows must not change between the two calls.
	/// </summary>
	private IList<RowSizing> rowSizings;

	/// <summary>
	/// Non-null only from BuildLayout until the end of ApplyTableLayout. While it is null,
	/// ApplyTableLayout builds a new one.
	/// </summary>
	private TableLayoutEngine engine;

	/// <summary>
	/// Scratch flags that CanUseLayout resets and the content scan sets; they matter only within
	/// one CanUseLayout call.
	/// </summary>
	private bool hasSpannedCells;

	private bool hasLineBreak;

	private bool hasComplexShaping;

	private readonly string name;

	internal TableWidthCalculator(string name)
	{
		this.name = name;
	}

	internal void ApplyTableLayout(TableLayoutNode table)
	{
		// An invalid layout state ends the call without changing the table.
		if (!table.GetLayoutState().IsValid())
		{
			return;
		}
		// Reuses an engine left by an earlier BuildLayout call; otherwise builds one now.
		if (GetEngine() == null)
		{
			BuildLayout(table);
		}
		// A nested table whose parent has no Resolved layout is marked Failed, but processing
		// still continues below.
		if (table.IsInnerTable())
		{
			LayoutResult parentLayout = table.GetParentTable().GetTableLayout();
			if (parentLayout == null || parentLayout.Kind() != LayoutMode3.Resolved)
			{
				if (table.GetTableLayout() != null)
				{
					table.GetTableLayout().SetKind(LayoutMode3.Failed);
				}
			}
		}
		if (table.IsAutoFit())
		{
			return;
		}
		// fitted is never reset, so once one column set fits, each later set gets a single fitting
		// attempt.
		bool fitted = false;
		GetEngine().ResetGroupCursor();
		while (GetEngine().AdvanceGroupCursor())
		{
			MeasuredItemList columns = GetEngine().GetCurrentColumnSet();
			// Retries the current column set with fresh maximum cell widths while it does not fit
			// and the engine can still adjust the layout.
			do
			{
				int[] widths = GetEngine().GetMaxCellWidths();
				fitted |= RowLayoutFitter.FitLayout(table, columns, widths);
			}
			while (!fitted && GetEngine().TryResolveLayout());
		}
		// Row sizings are written back only when the engine did not fail and no column set was
		// fitted; for example, failed=false and fitted=false give apply=true.
		bool apply = !(GetEngine().HasLayoutFailed() | fitted);
		LayoutResult result = GetEngine().BuildTableLayout(table.GetTable(), apply);
		if (apply)
		{
			ApplyRowSizings(table, GetRowSizings());
		}
		table.GetTableLayout().SetValues(result.Values());
		table.GetTableLayout().SetKind(result.Kind());
		// Clearing the engine makes the next call start again from BuildLayout.
		SetEngine((TableLayoutEngine)null);
	}

	internal LayoutBounds BuildLayout(TableLayoutNode table)
	{
		if (!table.GetLayoutState().IsValid())
		{
			return null;
		}
		// A rejected table is marked Failed, unlike a table with an invalid state, which returns
		// null with no mark.
		if (!CanUseLayout(table))
		{
			table.SetLayoutType(LayoutMode3.Failed);
			return null;
		}
		// The row sizings must exist before the engine is created, because the engine receives the
		// same list.
		SetRowSizings(CreateRowSizings(table));
		CreateEngine(table, GetRowSizings());
		if (GetEngine().HasLayoutFailed())
		{
			table.SetLayoutType(LayoutMode3.Failed);
			return null;
		}
		// The engine stays in its field for ApplyTableLayout.
		return GetEngine().ComputeTableWidthRange(table.GetLayoutState().GetPreferredWidth());
	}

	private void CreateEngine(TableLayoutNode table, IList<RowSizing> sizings)
	{
		IntList widths;
		// A kind-one layout already on the table supplies the starting widths; otherwise the grid
		// column widths are copied into a new list, which stays empty if there are none.
		if (LayoutResult.IsKindOne(table.GetTableLayout()))
		{
			widths = table.GetTableLayout().Values();
		}
		else
		{
			widths = new IntList();
			if (table.GetLayoutState().GetGridColumns() != null)
			{
				widths.AddRange(table.GetLayoutState().GetGridColumns());
			}
		}
		// -1 stands for no table width; a set width is first converted to twips.
		int tableWidth = (table.GetLayoutState().HasTableWidth() ? UnitConverter.ToTwips(table.GetLayoutState().GetTableWidth()) : (-1));
		bool autoFit = table.GetLayoutState().IsAutoFitToContents();
		bool isRtf = table.GetTable() != null && TableFormatter.IsRtfSource(table.GetTable());
		bool legacyWidths = table.GetOptions().UsesLegacyWidths();
		SetEngine(new TableLayoutEngine(widths, sizings, tableWidth, autoFit, legacyWidths, isRtf));
		// Adds column sets one at a time and runs the layout passes after each, until the engine
		// reports no more.
		while (GetEngine().TryAddNextColumnSet())
		{
			GetEngine().RunLayoutPasses();
		}
	}

	private IList<RowSizing> CreateRowSizings(TableLayoutNode table)
	{
		List<RowSizing> list = new List<RowSizing>();
		// Rows are chained through GetPreviousCell, starting at GetFirstRow. ApplyRowSizings walks
		// the same chain, so list order matches row order.
		for (TableCell row = table.GetFirstRow(); row != null; row = row.GetPreviousCell())
		{
			RowSizing item = new RowSizing(row);
			list.Add(item);
		}
		return list;
	}

	private static void ApplyRowSizings(TableLayoutNode table, IList<RowSizing> sizings)
	{
		int rowIndex = 0;
		for (TableCell row = table.GetFirstRow(); row != null; row = row.GetPreviousCell())
		{
			RowSizing sizing = sizings[rowIndex++];
			int cellIndex = 0;
			// Cells are read up to the end marker, indexing the row's cell widths in step.
			for (TableCellNode cell = row.GetFirstCell(); !cell.IsEndMarker(); cell = cell.GetPreviousNode())
			{
				CellWidthInfo info = sizing.GetCellWidths()[cellIndex++];
				cell.SetRightMargin(info.GetColumnIndex());
			}
			// A width or spacing of zero also clears its unit, so the row loses that setting
			// entirely.
			row.SetWidthValue(sizing.GetStartWidth().GetColumnIndex());
			if (row.GetWidthValue() == 0)
			{
				row.SetWidthUnit((PreferredWidth)null);
			}
			row.SetSpacingValue(sizing.GetEndWidth().GetColumnIndex());
			if (row.GetSpacingValue() == 0)
			{
				row.SetSpacingUnit((PreferredWidth)null);
			}
		}
	}

	private bool CanUseLayout(TableLayoutNode table)
	{
		// Auto-fit tables, tables that disallow auto-fit, tables in a text box that does not
		// auto-grow and children of auto-fit parents are all rejected before any content is
		// scanned.
		if (table.IsAutoFit())
		{
			return false;
		}
		if (!table.GetLayoutState().AllowsAutoFit())
		{
			return false;
		}
		LayoutNode container = table.GetFirstRow().GetLeftBorderCell().GetContainer();
		if (container.Kind() == LayoutElementKinds.TextBox && table.GetLayoutState().IsInTextBox() && !((TextBoxFrame)container).GetParent().GetShape().IsAutoGrow())
		{
			return false;
		}
		if (table.IsInnerTable() && table.GetParentTable().IsAutoFit())
		{
			return false;
		}
		// A table not sized to its contents needs no content scan and is accepted here.
		if (!table.GetLayoutState().IsAutoFitToContents())
		{
			return true;
		}
		// The flags are reset because HasUnsupportedContent sets them; otherwise they would keep
		// values from an earlier table.
		SetHasSpannedCells(false);
		SetHasLineBreak(false);
		SetHasComplexShaping(false);
		bool unsupported = HasUnsupportedContent(table) || table.IsAutoFit();
		// Spanned cells are rejected only together with a line break or complex shaping; on their
		// own they are allowed.
		if (HasSpannedCells())
		{
			if (HasLineBreak())
			{
				return false;
			}
			if (HasComplexShaping())
			{
				return false;
			}
		}
		return !unsupported;
	}

	private bool HasUnsupportedContent(TableLayoutNode table)
	{
		TableCell row = table.GetFirstRow();
		while (row != null)
		{
			for (TableCellNode cell = row.GetFirstCell(); cell != null; cell = cell.GetPreviousNode())
			{
				// Cells whose first cell is hidden are skipped, so neither their spans nor their
				// content count.
				if (cell.GetFirstCell().IsHidden())
				{
					continue;
				}
				// GetRightMargin is read as the span: a value of zero or less rejects the table,
				// and a value above one marks spanned cells.
				int span = cell.GetRightMargin();
				if (span <= 0)
				{
					return true;
				}
				if (span > 1)
				{
					SetHasSpannedCells(true);
				}
				if (cell.GetCellFormat().HasVerticalText())
				{
					return true;
				}
				bool fitText = cell.GetCellFormat().IsFitText();
				for (CellClone child = cell.GetFirst(); child != null; child = child.GetNext())
				{
					if (child.GetNodeKind() == NodeKind9.Table)
					{
						TableLayoutNode nested = (TableLayoutNode)child;
						// A nested table sized to its contents is unsupported while its column end
						// is still int.MinValue.
						if (nested.GetLayoutState().IsAutoFitToContents() && nested.GetColumnEnd() == int.MinValue)
						{
							return true;
						}
					}
					else if (child.GetNodeKind() == NodeKind9.Paragraph && HasUnsupportedParagraph((ParagraphBox)child, fitText))
					{
						return true;
					}
				}
			}
			row = row.GetPreviousCell();
		}
		return false;
	}

	private bool HasUnsupportedParagraph(ParagraphBox paragraph, bool fitText)
	{
		// A list item is rejected when its level uses a space trailing character or a non-zero
		// alignment.
		if (paragraph.GetFormat().IsListItem())
		{
			ListLevelProperties level = paragraph.GetFormat().GetListLevel();
			if (level.TrailingCharacter() == ZenbeMex.Lists.ListTrailingCharacter.Space)
			{
				return true;
			}
			if (level.Alignment() != 0)
			{
				return true;
			}
		}
		bool hasCustomTabs = false;
		// hasCustomTabs becomes true at the first tab stop that is neither Left nor Right, and the
		// loop stops there.
		foreach (ZenbeMex.TabAlignment alignment in paragraph.GetFormat().GetTabStops().GetAlignments())
		{
			hasCustomTabs = alignment != ZenbeMex.TabAlignment.Left && alignment != ZenbeMex.TabAlignment.Right;
			if (hasCustomTabs)
			{
				break;
			}
		}
		bool firstLineBreaks = paragraph.GetFirstLine() != null && paragraph.GetFirstLine().HasLineBreak();
		// For bidi paragraphs the shaping check below is skipped.
		bool skipShaping = paragraph.GetSourceNode().GetProperties().IsBidi();
		bool checkShapes = paragraph.GetParentTable().IsInnerTable() && paragraph.GetOptions().ChecksNestedShapes();
		LayoutEntity end = paragraph.GetLastSpan().GetPrev();
		LayoutEntity entity = paragraph.GetFirstSpan();
		while (entity != null && entity != end)
		{
			if (fitText && entity.IsTableCell())
			{
				return true;
			}
			if (entity.EntityKind == 12803)
			{
				if (entity.GetFontKind() != CharType.Tab && hasCustomTabs)
				{
					return true;
				}
				if (((LeaderTabElement)entity).IsAbsolutePosition())
				{
					return true;
				}
			}
			if (entity.EntityKind == 25604)
			{
				LinkedShape shape = (LinkedShape)entity;
				if (shape.GetShape().IsFloating())
				{
					return true;
				}
				if (checkShapes && IsInlineShapeSpecial(shape))
				{
					return true;
				}
			}
			if (entity.EntityKind == 0 && entity is FieldMarker marker && marker.GetFieldType() == ZenbeMex.Fields.FieldType.FieldFormDropDown)
			{
				return true;
			}
			if (entity is FootnoteElement2)
			{
				return true;
			}
			if (entity is CommentStory)
			{
				return true;
			}
			// When the document shows revisions, any paragraph with an entity that reaches this
			// check is rejected, whatever the entity is.
			if (entity.Document().GetLayoutOptions().IsRevisionsShown())
			{
				return true;
			}
			if (paragraph.GetOptions().ChecksHiddenText() && LayoutSettings2.IsHideable(entity.EntityKind) && entity.IsHiddenByDisplay())
			{
				return true;
			}
			// A line break is recorded only if the paragraph's first line has one; CanUseLayout
			// uses this flag together with spanned cells.
			if (firstLineBreaks && entity.EntityKind == 10754)
			{
				SetHasLineBreak(true);
			}
			// Once complex shaping is found, this check is no longer made. It is set by stylistic
			// sets in the document or by a full shaping level for the entity's script.
			if (!HasComplexShaping() && !skipShaping)
			{
				bool hasStylisticSets = StylisticSetMap.GetSets(entity.Document()).Length != 0;
				bool fullShaping = ScriptShapingTable.GetShapingLevel(entity.Script) == ZenbeMex.Shaping.ScriptShapingLevel.Full;
				SetHasComplexShaping(hasStylisticSets || fullShaping);
			}
			entity = entity.GetPrev();
		}
		// After the span walk, the paragraph is also unsupported if EndsWithSpecialMark finds one
		// of its two mark kinds.
		return EndsWithSpecialMark(paragraph);
	}

	private bool EndsWithSpecialMark(ParagraphBox paragraph)
	{
		bool result = false;
		// An empty paragraph never counts as ending with the mark.
		if (paragraph.GetSpanCount() != 0)
		{
			TreeEnumerator enumerator = paragraph.GetParent().GetEntityTree().Clone();
			enumerator.SetCurrent(paragraph.GetLastSpan());
			// Walks forward from the last span and skips non-entity nodes. Reaching an entity
			// owned by another paragraph ends the search with false, because result is still false
			// at that point.
			for (IVersionable node = enumerator.Current(); node != null; node = node.GetNextNode())
			{
				if (!(node is LayoutEntity entity))
				{
					continue;
				}
				if (entity.GetBlockOwner() != paragraph && entity.GetBlockOwner() != null)
				{
					return result;
				}
				// Only entity kinds 21779 and 21788 count, and the first match ends the walk.
				result = entity.EntityKind == 21779 || entity.EntityKind == 21788;
				if (result)
				{
					break;
				}
			}
			return result;
		}
		return result;
	}

	private static bool IsInlineShapeSpecial(LinkedShape shape)
	{
		// Only inline shapes that also have text wrap count; the caller handles floating shapes on
		// its own.
		if (shape.GetShape().IsInline())
		{
			return shape.GetShape().HasTextWrap();
		}
		return false;
	}

	private IList<RowSizing> GetRowSizings()
	{
		return rowSizings;
	}

	private void SetRowSizings(IList<RowSizing> sizings)
	{
		rowSizings = sizings;
	}

	private TableLayoutEngine GetEngine()
	{
		return engine;
	}

	private void SetEngine(TableLayoutEngine engine)
	{
		this.engine = engine;
	}

	private bool HasSpannedCells()
	{
		return hasSpannedCells;
	}

	private void SetHasSpannedCells(bool value)
	{
		hasSpannedCells = value;
	}

	private bool HasLineBreak()
	{
		return hasLineBreak;
	}

	private void SetHasLineBreak(bool value)
	{
		hasLineBreak = value;
	}

	private bool HasComplexShaping()
	{
		return hasComplexShaping;
	}

	private void SetHasComplexShaping(bool value)
	{
		hasComplexShaping = value;
	}

	private string GetName()
	{
		return name;
	}
}
