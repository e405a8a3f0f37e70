/*
 * Keeps an ordered list of DataValidation entries for one worksheet, each covering a set of cell
 * ranges, and keeps those range sets consistent as cells are added, removed, shifted or copied.
 * Adding ranges through AddSegmentPoints strips them from earlier entries first. Removals and
 * offsets drop any entry left with no ranges, so FindSegment returns the first entry that still
 * covers a cell. The copy methods either extend the source entry's own ranges, when source and
 * target are the same list, or append new entries to this list. Formula rewriting, the selection
 * check and the final pass in ValidateSegments all run over the entries in list order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;

internal sealed class ColumnList : CollectionBase
{
    /// <summary>
    /// Owning worksheet; its active cell drives HasSelection and its name appears in the
    /// ValidateSegments error.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private readonly Worksheet3 worksheet;

    /// <summary>
    /// -1 is the unset value: HasSelection answers true whenever it differs, and LoadState resets
    /// it to -1 after releasing the workbook entry.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int anchorIndex = -1;

	internal ColumnList(Worksheet3 sheet)
	{
		worksheet = sheet;
	}

	internal Worksheet3 GetOwner()
	{
		return worksheet;
	}

	/// <summary>
	/// Appends without touching other entries' ranges, unlike AddSegmentPoints, and returns the new
	/// entry's index.
	/// </summary>
	internal int AddSegment(DataValidation validation)
	{
		InnerList.Add(validation);
		return Count - 1;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[ExtraMarker]
	public int AppendNew()
	{
		DataValidation validation = new DataValidation(this);
		InnerList.Add(validation);
		return Count - 1;
	}

	/// <summary>
	/// Creates an empty entry, appends it, then hands the range to its range set through
	/// IndexOfSpan; earlier entries keep any overlap with that range.
	/// </summary>
	public int AddPoint(CellRange6 range)
	{
		DataValidation validation = new DataValidation(this);
		InnerList.Add(validation);
		validation.Ranges.IndexOfSpan(range);
		return Count - 1;
	}

	/// <summary>
	/// Each range of the incoming entry is first removed from every existing entry, deleting
	/// entries left empty, so after the append no earlier entry claims those cells and FindSegment
	/// reaches this one.
	/// </summary>
	internal int AddSegmentPoints(DataValidation validation)
	{
		for (int i = 0; i < validation.Ranges.Size(); i++)
		{
			CellRange6 range = validation.Ranges[i];
			RemovePoint(range);
		}
		InnerList.Add(validation);
		return Count - 1;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public DataValidation this[int index] => (DataValidation)InnerList[index];

    public void OffsetAll(int rowOffset, int columnOffset)
    {
        // Walks backwards so RemoveAt only shifts entries already visited.
        for (int index = Count - 1; index >= 0; index--)
        {
            DataValidation validation = this[index];
            validation.Offset(rowOffset, columnOffset);
            if (validation.Ranges.Size() == 0)
            {
                RemoveAt(index);
            }
        }
    }

    public void RemovePoint(CellRange6 range)
	{
		// Walks forwards; after a RemoveAt the next entry slides into slot i, so i is stepped back
		// to check that slot again.
		for (int i = 0; i < Count; i++)
		{
			DataValidation validation = this[i];
			validation.RemoveRange(range);
			if (validation.Ranges.Size() < 1)
			{
                int index = i;
                i--;
                RemoveAt(index);
			}
		}
	}

    internal void RemovePointExcept(CellRange6 range, DataValidation kept)
	{
		// Same as RemovePoint, except kept stays in the list even when its ranges become empty.
		for (int i = 0; i < Count; i++)
		{
			DataValidation validation = this[i];
			validation.RemoveRange(range);
			if (validation != kept && validation.Ranges.Size() < 1)
			{
                int index = i;
                i--;
                RemoveAt(index);
			}
		}
	}

    internal void RemovePointsExcept(CellRange6[] ranges, DataValidation kept)
    {
        for (int i = 0; i < Count; i++)
        {
            DataValidation validation = this[i];
            validation.RemoveRanges(ranges);
            if (validation != kept && validation.Ranges.Size() < 1)
            {
                int index = i;
                i--;
                RemoveAt(index);
            }
        }
    }

    public DataValidation FindSegment(int row, int column)
	{
		// Returns the first entry in list order whose ranges contain the cell, or null when none
		// does.
		for (int i = 0; i < Count; i++)
		{
			DataValidation validation = this[i];
			if (validation.Ranges.IndexOfPoint(row, column) > -1)
			{
				return validation;
			}
		}
		return null;
	}

    internal void CopyFrom(ColumnList source, CopyContext context)
    {
        // Appends copies after any entries already here rather than replacing them, then takes
        // over the source anchor index.
        foreach (DataValidation item in source)
        {
            DataValidation copy = new DataValidation(this);
            copy.CopyFrom(item, context);
            AddSegment(copy);
        }
        anchorIndex = source.anchorIndex;
    }

    internal void CopyShiftedX(ColumnList source, int sourceIndex, int targetIndex, int count, CopyContext context)
    {
        // Copies the parts of each source entry that fall in count rows starting at sourceIndex to
        // rows starting at targetIndex. Example: sourceIndex 5, targetIndex 8 and count 2 match
        // rows 5 to 6 and move them by 3 to rows 8 to 9.
        RectangleSet matches = new RectangleSet(4);
        bool sameList = source == this;
        for (int i = 0; i < source.Count; i++)
        {
            DataValidation validation = source[i];
            RectangleSet ranges = validation.Ranges;
            matches.ResetCapacity(-1);
            // A negative result means no range of this entry touched the band, so the entry is
            // skipped.
            if (ranges.CopyOverlapRows(sourceIndex, sourceIndex + count - 1, matches) < 0)
            {
                continue;
            }
            int delta = targetIndex - sourceIndex;
            foreach (CellRange6 range in matches)
            {
                range.Offset(delta, 0);
                // Within the same list the shifted piece is added to the source entry itself;
                // otherwise a new entry with the source's settings but covering only that piece is
                // appended.
                if (sameList)
                {
                    ranges.IndexOfSpan(range);
                    continue;
                }
                DataValidation copy = new DataValidation(this);
                copy.CopyFrom(validation, range, worksheet, context);
                InnerList.Add(copy);
            }
        }
    }

    internal void CopyShiftedY(ColumnList source, int sourceIndex, int targetIndex, int count, CopyContext context)
	{
		// Same as CopyShiftedX, but the matched pieces are moved by delta columns rather than
		// rows.
		RectangleSet matches = new RectangleSet(4);
		bool sameList = source == this;
		for (int i = 0; i < source.Count; i++)
		{
			DataValidation validation = source[i];
			RectangleSet ranges = validation.Ranges;
			matches.ResetCapacity(-1);
			if (ranges.CopyRangeTo(sourceIndex, sourceIndex + count - 1, matches) < 0)
			{
				continue;
			}
			int delta = targetIndex - sourceIndex;
			foreach (CellRange6 range in matches)
			{
				range.Offset(0, delta);
				if (sameList)
				{
					ranges.IndexOfSpan(range);
					continue;
				}
				DataValidation copy = new DataValidation(this);
				copy.CopyFrom(validation, range, worksheet, context);
				InnerList.Add(copy);
			}
		}
	}

    internal void CopyOffsetByDelta(ColumnList source, CellRange6 from, CellRange6 to, CopyContext context, bool skip)
    {
        // skip makes the call do nothing. The shift is the distance between top-left corners: from
        // at row 2, column 3 and to at row 10, column 3 give 8 rows and 0 columns.
        if (skip)
        {
            return;
        }
        RectangleSet matches = new RectangleSet(4);
        bool sameList = source == this;
        int rowDelta = to.FirstRow - from.FirstRow;
        int columnDelta = to.FirstColumn - from.FirstColumn;
        for (int i = 0; i < source.Count; i++)
        {
            DataValidation validation = source[i];
            RectangleSet ranges = validation.Ranges;
            matches.ResetCapacity(-1);
            // Collects into matches the parts of this entry's ranges that lie inside from; a
            // negative result means none.
            if (ranges.IntersectInto(from, matches) < 0)
            {
                continue;
            }
            foreach (CellRange6 range in matches)
            {
                range.Offset(rowDelta, columnDelta);
                if (sameList)
                {
                    ranges.IndexOfSpan(range);
                    continue;
                }
                DataValidation copy = new DataValidation(this);
                copy.CopyFrom(validation, range, worksheet, context);
                InnerList.Add(copy);
            }
        }
    }

    internal void ApplyTransform(Visitor visitor)
	{
		// When prepare is set, each entry is prepared and stored in the context before its
		// formulas are visited, so the visitor works relative to that entry. A formula is replaced
		// only when Visit returns true. The stop check follows only Formula1, so a stop ends the
		// loop before that entry's Formula2 is visited.
		EvalContext2 context = visitor.GetContext();
		bool prepare = visitor.ShouldPrepare();
		IEnumerator enumerator = GetEnumerator();
		while (enumerator.MoveNext())
		{
			DataValidation validation = (DataValidation)enumerator.Current;
			if (prepare)
			{
				validation.Prepare(context);
				context.Validation = validation;
			}
			if (validation.Formula1 != null)
			{
				if (visitor.Visit(validation.Formula1, 0, -1))
				{
					validation.Formula1 = visitor.GetResult();
				}
				if (visitor.IsStopped())
				{
					break;
				}
			}
			if (validation.Formula2 != null && visitor.Visit(validation.Formula2, 0, -1))
			{
				validation.Formula2 = visitor.GetResult();
			}
		}
	}

	internal void ApplyToAll(int index, CellRange6 range, bool flag)
	{
		if (Count < 1)
		{
			return;
		}
		IEnumerator enumerator = GetEnumerator();
		while (enumerator.MoveNext())
		{
			DataValidation validation = (DataValidation)enumerator.Current;
			validation.Apply(index, range, flag);
		}
	}

	internal void ApplyToAllPoints(CellRange6 range, bool flag)
	{
		if (Count < 1)
		{
			return;
		}
		IEnumerator enumerator = GetEnumerator();
		while (enumerator.MoveNext())
		{
			DataValidation validation = (DataValidation)enumerator.Current;
			validation.Apply(range, flag);
		}
	}

	internal int GetAnchorIndex()
	{
		return anchorIndex;
	}

	internal void SetAnchorIndex(int value)
	{
		anchorIndex = value;
	}

	internal bool HasSelection()
	{
		// True when an anchor index is set; otherwise true only if the worksheet's active cell
		// lies in a list-type entry that shows an in-cell drop-down.
		if (anchorIndex != -1)
		{
			return true;
		}
		if (Count == 0)
		{
			return false;
		}
		string address = worksheet.GetActiveCell();
		// Turns the active cell's name into the row and column indexes that IndexOfPoint expects.
		DateConverter3.ParseCellName(address, out var rowFirstIndex, out var columnFirstIndex);
		IEnumerator enumerator = GetEnumerator();
		while (enumerator.MoveNext())
		{
			DataValidation validation = (DataValidation)enumerator.Current;
			if (validation.GetValidationType() == ValidationAction.List && validation.InCellDropDown() && validation.Ranges.IndexOfPoint(rowFirstIndex, columnFirstIndex) > -1)
			{
				return true;
			}
		}
		return false;
	}

	internal void LoadState(byte[] data)
	{
		// Reads a 32-bit index at byte offset 10; BitConverter.ToInt32 throws if data holds fewer
		// than 14 bytes. Any value other than -1 is released in the workbook and the anchor index
		// cleared.
		int index = BitConverter.ToInt32(data, 10);
		if (index != -1)
		{
			worksheet.GetWorkbook().ReleaseEntry(index);
			anchorIndex = -1;
		}
	}

    internal void ValidateSegments()
    {
        // Walks backwards so removals skip no entries. Empty entries are removed; Ignored entries
        // are otherwise left as they are.
        for (int index = Count - 1; index >= 0; index--)
        {
            DataValidation validation = this[index];
            if (validation.Ranges.Size() == 0)
            {
                RemoveAt(index);
            }
            else if (!validation.Ignored)
            {
                // An entry with no first formula is reset to AnyValue and skips the remaining
                // checks.
                if (validation.Formula1 == null && validation.GetValidationType() != ValidationAction.AnyValue)
                {
                    validation.SetValidationType(ValidationAction.AnyValue);
                    continue;
                }
                switch (validation.GetValidationType())
                {
                    case ValidationAction.WholeNumber:
                    case ValidationAction.Decimal:
                    case ValidationAction.Date:
                    case ValidationAction.Time:
                    case ValidationAction.TextLength:
                        // For these types only Between and NotBetween need a second formula; any
                        // other operator passes.
                        if (validation.GetOperator() != ArgumentKind.Between && validation.GetOperator() != ArgumentKind.NotBetween)
                        {
                            continue;
                        }
                        // A missing second bound throws, naming the worksheet and the top-left
                        // cell of the entry's first range.
                        if (validation.Formula2 == null)
                        {
                            CellRange6 range = validation.Ranges[0];
                            throw new FormulaException(ErrorKind.DataValidation, StringPool.Lookup(-188240773) + worksheet.GetName() + StringPool.Lookup(-187751250) + DateConverter3.GetCellName(range.FirstRow, range.FirstColumn));
                        }
                        continue;
                }
            }
        }
    }
}
