/*
 * Applies table-cell control words from an RTF reader to a pending cell and closes each cell when
 * its cell-end word arrives. TryApplyProperty chooses a word by its length and one character,
 * compares it against exact strings, and then sets cell properties, borders or shading, stores
 * pending preferred-width data, or reports a minor formatting loss. AddCell works out the cell's
 * width from the current row, the cells already added and the shared tracker returned by
 * GetColorTable. It then stores the cell in the row and resets the pending state. Properties
 * therefore build up on one cell object until AddCell or a reset runs.
 */
using System;

internal sealed class TableCellCommandHandler : TableCommandBase, IResettable
{
	/// <summary>
	/// The cell being filled; GetCell creates it on first use, and ResetCell sets it back to null
	/// so the next cell starts empty.
	/// </summary>
	private CellFormatting currentCell;

	/// <summary>
	/// The preferred width value and type are held here until AddCell uses them, so they must
	/// arrive before the word that closes the cell.
	/// </summary>
	private int preferredWidthValue;

	private ZenbeMex.Tables.PreferredWidthType preferredWidthType;

	private bool hasPreferredWidthType;

	internal TableCellCommandHandler(RtfReaderState state)
		: base(state)
	{
		// Starts with no pending cell and an Auto preferred-width type that has not been set.
		ResetCell();
	}

	/// <summary>
	/// Returns false when parsing is skipped, when the word has no text, or when no branch matches
	/// it; every matched branch returns true.
	/// </summary>
	protected override bool TryApplyProperty(ValueBuffer value)
	{
		if (IsSkipped())
		{
			return false;
		}
		string text = value.GetAsString();
		if (text == null)
		{
			return false;
		}
		// The length and then one character narrow the choices before a full string comparison, so
		// each word is compared against only a few strings.
		switch (text.Length)
		{
		case 7:
			switch (text[6])
			{
			case 'b':
				if (text == StringTable.GetString(1247307059))
				{
					GetCell().SetProperty(3080, (object)value.ParseInt());
					return true;
				}
				if (text == StringTable.GetString(1247307053))
				{
					// This and the similar branches accept the word and only report a minor
					// formatting loss, passing the word's text.
					GetReaderState().RaiseMinorFormattingLoss(value.GetAsString());
					return true;
				}
				break;
			case 'd':
				if (text == StringTable.GetString(1247307221))
				{
					// Moves the tracker position back to the current row's start and throws away
					// any cell that has not been closed.
					GetReaderState().GetColorTable().SetPosition(GetCurrentRow().GetStartPosition());
					ResetCell();
					return true;
				}
				break;
			case 'f':
				if (text == StringTable.GetString(1247307207))
				{
					GetCell().SetProperty(3030, (object)ZenbeMex.Tables.CellMerge.First);
					return true;
				}
				break;
			case 'g':
				if (text == StringTable.GetString(1247307185))
				{
					GetCell().SetProperty(3030, (object)ZenbeMex.Tables.CellMerge.Previous);
					return true;
				}
				break;
			case 'l':
				if (text == StringTable.GetString(1247307171))
				{
					GetReaderState().ReplaceBorder((BorderStyleTarget)GetCell(), 3160);
					return true;
				}
				if (text == StringTable.GetString(1247307165))
				{
					GetCell().SetProperty(3070, (object)value.ParseInt());
					return true;
				}
				if (text == StringTable.GetString(1247307151))
				{
					GetReaderState().RaiseMinorFormattingLoss(value.GetAsString());
					return true;
				}
				break;
			case 'r':
				if (text == StringTable.GetString(1247307095))
				{
					GetCell().SetProperty(3100, (object)value.ParseInt());
					return true;
				}
				if (text == StringTable.GetString(1247307073))
				{
					GetReaderState().RaiseMinorFormattingLoss(value.GetAsString());
					return true;
				}
				break;
			case 't':
				if (text == StringTable.GetString(1247307115))
				{
					GetCell().SetProperty(3090, (object)value.ParseInt());
					return true;
				}
				if (text == StringTable.GetString(1247307109))
				{
					GetReaderState().RaiseMinorFormattingLoss(value.GetAsString());
					return true;
				}
				break;
			case 'u':
				if (text == StringTable.GetString(1247307129))
				{
					GetReaderState().ReplaceBorder((BorderStyleTarget)GetCell(), 3150);
					return true;
				}
				break;
			}
			break;
		case 6:
			switch (text[5])
			{
			case 'b':
				if (text == StringTable.GetString(1247306974))
				{
					GetReaderState().RaiseMinorFormattingLoss(value.GetAsString());
					return true;
				}
				break;
			case 'f':
				if (text == StringTable.GetString(1247307039))
				{
					GetCell().SetProperty(3040, (object)ZenbeMex.Tables.CellMerge.First);
					return true;
				}
				break;
			case 'g':
				if (text == StringTable.GetString(1247307018))
				{
					GetCell().SetProperty(3040, (object)ZenbeMex.Tables.CellMerge.Previous);
					return true;
				}
				break;
			case 'l':
				if (text == StringTable.GetString(1247306992))
				{
					GetReaderState().RaiseMinorFormattingLoss(value.GetAsString());
					return true;
				}
				break;
			case 'r':
				if (text == StringTable.GetString(1247306953))
				{
					GetReaderState().RaiseMinorFormattingLoss(value.GetAsString());
					return true;
				}
				break;
			case 't':
				if (text == StringTable.GetString(1247306979))
				{
					GetReaderState().RaiseMinorFormattingLoss(value.GetAsString());
					return true;
				}
				break;
			case 'x':
				if (text == StringTable.GetString(1247307013))
				{
					// Closes the pending cell; see AddCell for the width calculation.
					AddCell(value);
					return true;
				}
				break;
			}
			break;
		case 10:
			switch (text[5])
			{
			case 'b':
				if (text == StringTable.GetString(1247306829))
				{
					ShadingHelper.ApplyShadingPattern(GetCellShading(), value);
					return true;
				}
				break;
			case 'c':
				if (text == StringTable.GetString(1247306812))
				{
					ShadingHelper.ApplyShadingPattern(GetCellShading(), value);
					return true;
				}
				break;
			case 'd':
				if (text == StringTable.GetString(1247306923))
				{
					GetReaderState().ReplaceBorder((BorderStyleTarget)GetCell(), 3160);
					return true;
				}
				if (text == StringTable.GetString(1247306906))
				{
					GetReaderState().ReplaceBorder((BorderStyleTarget)GetCell(), 3150);
					return true;
				}
				if (text == StringTable.GetString(1247306889))
				{
					ShadingHelper.ApplyShadingPattern(GetCellShading(), value);
					return true;
				}
				break;
			case 'f':
				if (text == StringTable.GetString(1247306846))
				{
					ShadingHelper.ApplyShadingPattern(GetCellShading(), value);
					return true;
				}
				break;
			case 'h':
				if (text == StringTable.GetString(1247306863))
				{
					ShadingHelper.ApplyShadingPattern(GetCellShading(), value);
					return true;
				}
				break;
			case 'l':
				if (text == StringTable.GetString(1247306872))
				{
					ShadingHelper.ApplyShadingColor(GetCellShading(), value);
					return true;
				}
				break;
			case 't':
				if (text == StringTable.GetString(1247306948))
				{
					GetCell().SetProperty(3190, (object)true);
					return true;
				}
				break;
			}
			break;
		case 9:
			switch (text[3])
			{
			case 'N':
				if (text == StringTable.GetString(1247306787))
				{
					GetCell().SetProperty(3180, (object)false);
					return true;
				}
				break;
			case 'b':
				if (text == StringTable.GetString(1247306755))
				{
					ShadingHelper.ApplyShadingPattern(GetCellShading(), value);
					return true;
				}
				break;
			case 'w':
				if (text == StringTable.GetString(1247306771))
				{
					// Only stored here; AddCell ignores it unless a preferred-width type has also
					// been set for this cell.
					preferredWidthValue = value.ParseInt();
					return true;
				}
				break;
			}
			break;
		case 11:
			switch (text[6])
			{
			case 'W':
				if (text == StringTable.GetString(1247304673))
				{
					preferredWidthType = (ZenbeMex.Tables.PreferredWidthType)value.ParseInt();
					// Marks the type as explicit so AddCell keeps it; if no value word arrived,
					// the value is still 0 from the last reset.
					hasPreferredWidthType = true;
					return true;
				}
				break;
			case 'c':
				if (text == StringTable.GetString(1247304663))
				{
					ShadingHelper.ApplyShadingPattern(GetCellShading(), value);
					return true;
				}
				break;
			case 'e':
				if (text == StringTable.GetString(1247304691))
				{
					GetCell().SetProperty(3220, (object)true);
					return true;
				}
				break;
			case 'k':
				if (text == StringTable.GetString(1247304645))
				{
					ShadingHelper.ApplyShadingPattern(GetCellShading(), value);
					return true;
				}
				break;
			}
			break;
		case 8:
			switch (text[7])
			{
			case 'b':
				if (text == StringTable.GetString(1247304462) || text == StringTable.GetString(1247304447))
				{
					GetReaderState().ReplaceBorder((BorderStyleTarget)GetCell(), 3130);
					return true;
				}
				if (text == StringTable.GetString(1247304424))
				{
					// Accepted with no effect, so the word still counts as handled.
					return true;
				}
				break;
			case 'g':
				if (text == StringTable.GetString(1247304379))
				{
					ShadingHelper.ApplyShadingColor(GetCellShading(), value);
					return true;
				}
				break;
			case 'h':
				if (text == StringTable.GetString(1247304409))
				{
					GetReaderState().ReplaceBorder((BorderStyleTarget)GetCell(), 3200);
					return true;
				}
				break;
			case 'l':
				if (text == StringTable.GetString(1247304619) || text == StringTable.GetString(1247304612))
				{
					GetReaderState().ReplaceBorder((BorderStyleTarget)GetCell(), 3120);
					return true;
				}
				if (text == StringTable.GetString(1247304597))
				{
					return true;
				}
				break;
			case 'r':
				if (text == StringTable.GetString(1247304582) || text == StringTable.GetString(1247304567))
				{
					GetReaderState().ReplaceBorder((BorderStyleTarget)GetCell(), 3140);
					return true;
				}
				if (text == StringTable.GetString(1247304544))
				{
					return true;
				}
				break;
			case 't':
				if (text == StringTable.GetString(1247304529) || text == StringTable.GetString(1247304514))
				{
					GetReaderState().ReplaceBorder((BorderStyleTarget)GetCell(), 3110);
					return true;
				}
				if (text == StringTable.GetString(1247304499))
				{
					return true;
				}
				if (text == StringTable.GetString(1247304492))
				{
					// Two of the shading calls pass the reader state to the helper overload; the
					// others pass only the shading and the value.
					ShadingHelper.ApplyShadingColor(GetReaderState(), GetCellShading(), value);
					return true;
				}
				if (text == StringTable.GetString(1247304477))
				{
					ShadingHelper.ApplyShadingPattern(GetReaderState(), GetCellShading(), value);
					return true;
				}
				break;
			case 'v':
				if (text == StringTable.GetString(1247304394))
				{
					GetReaderState().ReplaceBorder((BorderStyleTarget)GetCell(), 3210);
					return true;
				}
				break;
			}
			break;
		case 12:
			switch (text[8])
			{
			case 'b':
				if (text == StringTable.GetString(1247304372))
				{
					ShadingHelper.ApplyShadingColor(GetReaderState(), GetCellShading(), value);
					return true;
				}
				break;
			case 'd':
				if (text == StringTable.GetString(1247304307) || text == StringTable.GetString(1247304288))
				{
					ShadingHelper.ApplyShadingPattern(GetCellShading(), value);
					return true;
				}
				break;
			case 'f':
				if (text == StringTable.GetString(1247304345))
				{
					ShadingHelper.ApplyShadingPattern(GetReaderState(), GetCellShading(), value);
					return true;
				}
				break;
			case 'r':
				if (text == StringTable.GetString(1247304277))
				{
					ShadingHelper.ApplyShadingPattern(GetCellShading(), value);
					return true;
				}
				break;
			case 'w':
				if (text == StringTable.GetString(1247304334))
				{
					return true;
				}
				break;
			}
			break;
		case 13:
			if (text == StringTable.GetString(1247304250))
			{
				ShadingHelper.ApplyShadingPattern(GetCellShading(), value);
				return true;
			}
			break;
		}
		// Words that match no branch fall through to here.
		return false;
	}

	/// <summary>
	/// Tries three mappings of the same text in a fixed order: the false-flag mapping and the
	/// true-flag mapping set vertical alignment, and the default mapping sets text orientation. The
	/// first result that is not int.MinValue wins, so changing the order changes which property a
	/// word sets.
	/// </summary>
	protected override bool TryApplyAlignment(ValueBuffer value)
	{
		int mapped = OptionMappings.MapOption(value.GetAsString(), false);
		if (mapped != int.MinValue)
		{
			GetCell().SetProperty(3060, (object)(ZenbeMex.Tables.CellVerticalAlignment)mapped);
			return true;
		}
		mapped = OptionMappings.MapOption(value.GetAsString());
		if (mapped != int.MinValue)
		{
			GetCell().SetProperty(3050, (object)(ZenbeMex.TextOrientation)mapped);
			return true;
		}
		mapped = OptionMappings.MapOption(value.GetAsString(), true);
		if (mapped != int.MinValue)
		{
			GetCell().SetProperty(3060, (object)(ZenbeMex.Tables.CellVerticalAlignment)mapped);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Works out the cell's width from its right edge minus the width already used, limits it
	/// against a minimum, updates the tracker's offset and position, stores the preferred and
	/// actual widths, adds the cell to the row and resets the pending state.
	/// </summary>
	private void AddCell(ValueBuffer value)
	{
		ResultList cells = GetRowCells();
		RowFormat row = GetCurrentRow();
		// Only the first cell of a row can set the row's left indent.
		if (cells.Count() == 0)
		{
			ZenbeMex.Tables.TableAlignment tableAlignment = (ZenbeMex.Tables.TableAlignment)row.GetProperty(5101);
			// Alignment from property 4010 takes priority over property 5101 when the row has it.
			ZenbeMex.Tables.TableAlignment tableAlignment2 = (row.HasProperty(4010) ? row.GetAlignment() : tableAlignment);
			bool isRightToLeft = row.IsBidi();
			// The indent is set only when the row lacks property 4340 and its alignment is leading
			// for its direction: Left when not bidi, Right when bidi.
			if (!row.HasProperty(4340) && tableAlignment2 != ZenbeMex.Tables.TableAlignment.Center && ((isRightToLeft && tableAlignment2 == ZenbeMex.Tables.TableAlignment.Right) || (!isRightToLeft && tableAlignment2 == ZenbeMex.Tables.TableAlignment.Left)))
			{
				bool isNested = GetReaderState().GetColorTable().GetCurrentLevel() > 1;
				row.SetLeftIndent(GetReaderState().GetColorTable().GetPosition() - row.GetSpacing() + row.GetLeftPadding(GetCell(), isNested));
			}
		}
		// When row property 5102 is set and non-zero, the used width is the tracker position;
		// otherwise it is the sum of the widths of the cells already in the row.
		int totalWidth = 0;
		object autoFit = row[5102];
		if (autoFit != null && (int)autoFit != 0)
		{
			totalWidth = GetReaderState().GetColorTable().GetPosition();
		}
		else
		{
			foreach (BorderStyleTarget cell in cells)
			{
				totalWidth += ((CellFormatting)cell).GetWidth();
			}
		}
		// If row property 5109 is missing, 1 is used, so the minimum is 2.
		int minWidth = (int)(row[5109] ?? ((object)1)) * 2;
		int offset = GetReaderState().GetColorTable().GetOffset();
		int cellRight = value.ParseInt();
		int width = cellRight - totalWidth;
		// Example: used 1000 and right edge 1001 with minimum 2 give width 1, which has to change;
		// it is positive and the edge is in range, so width becomes 2. A right edge of 900 gives
		// -100, and with offset 0 the width becomes 495.
		if (width < minWidth || cellRight > 31681)
		{
			width = ((width <= 0 || cellRight > 31681) && (offset <= 0 || 495 - offset >= minWidth) ? (495 - offset) : minWidth);
		}
		// Continuing the example: width 2 equals the minimum, so the offset grows by 1000 + 2 -
		// 1001 = 1. Any other width resets the offset to 0.
		if (width == minWidth)
		{
			ListLevelTracker tracker = GetReaderState().GetColorTable();
			tracker.SetOffset(tracker.GetOffset() + (totalWidth + minWidth - cellRight));
		}
		else
		{
			GetReaderState().GetColorTable().SetOffset(0);
		}
		// With no explicit type, the preferred width becomes Points at the computed width,
		// replacing any stored value.
		if (!hasPreferredWidthType)
		{
			preferredWidthType = ZenbeMex.Tables.PreferredWidthType.Points;
			preferredWidthValue = width;
		}
		GetCell().SetProperty(3020, (object)ZenbeMex.Tables.PreferredWidth.Create(preferredWidthType, preferredWidthValue));
		GetCell().SetProperty(3010, (object)width);
		ListLevelTracker tracker2 = GetReaderState().GetColorTable();
		// The next cell's used width is measured from this advanced position.
		tracker2.SetPosition(tracker2.GetPosition() + width);
		cells.Add((BorderStyleTarget)GetCell());
		// Without this reset the next cell would reuse this cell object and its preferred width.
		ResetCell();
	}

	private void ResetCell()
	{
		currentCell = null;
		preferredWidthValue = 0;
		preferredWidthType = ZenbeMex.Tables.PreferredWidthType.Auto;
		hasPreferredWidthType = false;
	}

	private ResultList GetRowCells()
	{
		// Uses the current row if it already has a cells list; otherwise gets or creates a row for
		// the current nesting level.
		RowFormat row = ((GetCurrentRow() != null && GetCurrentRow().GetCells() != null) ? GetCurrentRow() : GetReaderState().GetColorTable().GetOrCreateRow(GetReaderState().GetControlWordTable().GetNestingLevel()));
		if (row.GetCells() == null)
		{
			// Property 5100 holds the list, so later calls return the same list.
			row.SetProperty(5100, new ResultList());
		}
		return row.GetCells();
	}

	void IResettable.Reset()
	{
		ResetCell();
	}

	private RowFormat GetCurrentRow()
	{
		return GetReaderState().GetColorTable().GetCurrentRow();
	}

	private ZenbeMex.Shading GetCellShading()
	{
		return ShadingHelper.GetShading(GetCell(), 3170);
	}

	/// <summary>
	/// In the right-to-left context, properties go to the table shading of the current
	/// destination's handler, and currentCell is neither created nor used.
	/// </summary>
	private CellFormatting GetCell()
	{
		if (GetReaderState().IsRightToLeftContext())
		{
			return ((StyleImporter)GetReaderState().GetControlWordTable().GetCurrentDestination().GetHandler()).GetTableShading();
		}
		if (currentCell == null)
		{
			currentCell = new CellFormatting();
		}
		return currentCell;
	}
}
