/*
 * Keeps a list of RangeGroup objects in step with edits to the owning worksheet; each group pairs
 * a set of rectangular cell spans with entries. Copy, merge, shift, clear and insert or delete
 * operations rewrite each group's spans. Most of them then remove any group left without spans,
 * either by walking the list backwards or by stepping the index back after a removal. Copy paths
 * that clone groups can move the shared Revision counter to the largest value CloneWithOffset
 * returns. NormalizeForFormat prunes spans and entries before saving, and AcceptVisitor and
 * GetBounds walk the list without adding or removing groups.
 */
using System;
using Aspose.Cells;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class CellRowCollection : CollectionBase
{
	/// <summary>
	/// Supplies the workbook whose format sets the row and column limits in ApplyAreaChange and
	/// ApplyAreaStyle, and is the copy target placed into the CopyContext by CopyFrom.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	internal Worksheet3 Owner;

	/// <summary>
	/// Starts at 1 and is copied from the source in CopyFrom; MergeRegion and CopyRegionFrom set it
	/// to the largest CloneWithOffset result when that exceeds their starting mark.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Revision;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public RangeGroup this[int index] => (RangeGroup)base.InnerList[index];

	internal CellRowCollection(Worksheet3 owner)
	{
		Revision = 1;
		Owner = owner;
	}

	/// <summary>
	/// Removes each group for which ApplyRect with false returns true; the i-- after RemoveAt makes
	/// the loop recheck the group that slid into the freed index.
	/// </summary>
	public void RemoveMatching(int startRow, int startColumn, int endRow, int endColumn)
	{
		for (int i = 0; i < base.Count; i++)
		{
			if (this[i].ApplyRect(startRow, startColumn, endRow, endColumn, false))
			{
				base.InnerList.RemoveAt(i--);
			}
		}
	}

	/// <summary>
	/// Appends copies of the source's groups and keeps any existing groups, using an All-scope
	/// context from the source owner to this owner; a copy with no entries is dropped.
	/// </summary>
	public void CopyFrom(CellRowCollection sheetDataRanges)
	{
		CopyContext pasteInfo = new CopyContext(CopyScope.All, sheetDataRanges.Owner, Owner, (CellRange4)null);
		Revision = sheetDataRanges.Revision;
		for (int i = 0; i < sheetDataRanges.Count; i++)
		{
			RangeGroup group = new RangeGroup(this);
			group.CopyFrom(sheetDataRanges[i], pasteInfo);
			if (group.EntryCount() > 0)
			{
				base.InnerList.Add(group);
			}
		}
	}

	/// <summary>
	/// Works like CopyFrom, but scope and owners come from the caller's context.
	/// </summary>
	internal void CopyFromWithContext(CellRowCollection source, CopyContext context)
	{
		Revision = source.Revision;
		for (int i = 0; i < source.Count; i++)
		{
			RangeGroup group = new RangeGroup(this);
			group.CopyFrom(source[i], context);
			if (group.EntryCount() > 0)
			{
				base.InnerList.Add(group);
			}
		}
	}

	/// <summary>
	/// Moves the part of each group lying inside dispatchRange by the offset from dispatchRange's
	/// start to posDiff's start. Example: dispatchRange from row 4, column 2 and posDiff from row
	/// 10, column 2 give 6 rows and 0 columns, so a piece at rows 4..5 returns at rows 10..11.
	/// Groups left empty are dropped, which is why the loop runs backwards.
	/// </summary>
	internal void ShiftRanges(CellRange6 dispatchRange, CellRange6 posDiff)
	{
		for (int num = base.Count - 1; num >= 0; num--)
		{
			SequenceMatcher spans = this[num].spans;
			RectangleSet removed = new RectangleSet(4);
			if (spans.SubtractRect(dispatchRange.StartRow, dispatchRange.StartColumn, dispatchRange.EndRow, dispatchRange.EndColumn, removed) > -1)
			{
				int num2 = posDiff.StartRow - dispatchRange.StartRow;
				int num3 = posDiff.StartColumn - dispatchRange.StartColumn;
				for (int num4 = removed.Size() - 1; num4 > -1; num4--)
				{
					CellRange6 range = removed[num4];
					range.Offset(num2, num3);
					spans.IndexOfSpan(range);
				}
			}
			if (spans.Size() == 0)
			{
				RemoveAt(num);
			}
		}
	}

	/// <summary>
	/// Copies over whole column bands: rows 0 to 16383 and count columns from each index. Example:
	/// sourceIndex 3, targetIndex 8 and count 2 map columns 3..4 onto columns 8..9.
	/// </summary>
	internal void CopyRegion(CellRowCollection source, int sourceIndex, int targetIndex, int count, CopyContext context, bool skip)
	{
		CellRange6 sourceRange = CellRange6.Create(0, sourceIndex, 16383, sourceIndex + count - 1);
		CellRange6 targetRange = CellRange6.Create(0, targetIndex, 16383, targetIndex + count - 1);
		MergeRegion(source, sourceRange, targetRange, context, skip);
	}

	/// <summary>
	/// Returns the groups that contain range, in reverse index order, or null when none do. When
	/// copyShared is set and a group also contains overlap, a new group filled from its entries and
	/// spans is returned in its place. That copy is not in the list, so MergeRegion's clearing of
	/// the target area does not touch it.
	/// </summary>
	private System.Collections.Generic.List<RangeGroup> CollectIntersecting(CellRange6 range, bool copyShared, CellRange6 overlap)
	{
		System.Collections.Generic.List<RangeGroup> list = new System.Collections.Generic.List<RangeGroup>();
		for (int num = base.Count - 1; num >= 0; num--)
		{
			RangeGroup group = this[num];
			if (!group.ContainsSpan(range))
			{
				continue;
			}
			if (copyShared && group.ContainsSpan(overlap))
			{
				RangeGroup copy = new RangeGroup(this);
				for (int i = 0; i < group.EntryCount(); i++)
				{
					copy.AppendEntry(group[i]);
				}
				for (int j = 0; j < group.spans.Size(); j++)
				{
					copy.spans.RemoveRect(group.spans[j]);
				}
				group = copy;
			}
			list.Add(group);
		}
		if (list.Count <= 0)
		{
			return null;
		}
		return list;
	}

	/// <summary>
	/// Copies the groups under sourceRange onto targetRange. First every group in this list has
	/// targetRange cut out of its spans. Then each collected source group has its spans inside
	/// sourceRange translated to the target. When the source is this list and the ranges overlap,
	/// overlapping groups are collected as detached copies beforehand, so the cut cannot erase what
	/// is about to be copied.
	/// </summary>
	internal void MergeRegion(CellRowCollection source, CellRange6 sourceRange, CellRange6 targetRange, CopyContext context, bool skip)
	{
		if (skip)
		{
			return;
		}
		bool flag = source == this;
		CellRange6 overlap = CellRange6.Empty;
		if (flag)
		{
			object obj = RangeOps.Intersect(sourceRange, targetRange);
			if (obj != null)
			{
				overlap = (CellRange6)obj;
			}
		}
		System.Collections.Generic.List<RangeGroup> list = source.CollectIntersecting(sourceRange, !overlap.IsEmpty(), overlap);
		// With nothing to copy from another list, the target area is left as is; for the same list
		// it is still cleared.
		if (list == null && !flag)
		{
			return;
		}
		System.Collections.Generic.List<RangeGroup> list2 = new System.Collections.Generic.List<RangeGroup>();
		for (int num = base.Count - 1; num >= 0; num--)
		{
			RangeGroup group = this[num];
			for (int i = group.spans.Size() - 1; i >= 0; i--)
			{
				if (RangeOps.Intersect(group.spans[i], targetRange) != null)
				{
					group.spans.SubtractRect(targetRange.StartRow, targetRange.StartColumn, targetRange.EndRow, targetRange.EndColumn, null);
				}
			}
			// Emptied groups are removed. For the same list they are also remembered in list2, so
			// a source group emptied by the cut can be re-added below with only its moved spans.
			if (group.spans.Size() == 0)
			{
				if (flag)
				{
					list2.Add(group);
				}
				RemoveAt(num);
			}
		}
		if (list == null)
		{
			return;
		}
		int count = list.Count;
		// num2 is the revision mark passed to CloneWithOffset: the current Revision for Formats
		// scope, else -1. num3 tracks the largest result.
		int num2 = ((context.Scope == CopyScope.Formats) ? Revision : (-1));
		int num3 = num2;
		for (int j = 0; j < count; j++)
		{
			RangeGroup sourceGroup = list[j];
			int num4 = sourceGroup.spans.Size();
			SequenceMatcher moved = new SequenceMatcher(num4 + 4);
			for (int k = 0; k < num4; k++)
			{
				CellRange6 range = sourceGroup.spans[k];
				object obj2 = RangeOps.Intersect(range, sourceRange);
				if (obj2 == null)
				{
					continue;
				}
				range = (CellRange6)obj2;
				CellRange6 target = default(CellRange6);
				// The start keeps its offset within sourceRange. Example: with sourceRange from
				// (2,1) and targetRange from (10,4), a span from (3,1) lands at (11,4). Without
				// StretchToTarget it keeps its height and width; with it, the end snaps to
				// targetRange's end.
				target.StartRow = range.StartRow - sourceRange.StartRow + targetRange.StartRow;
				target.StartColumn = range.StartColumn - sourceRange.StartColumn + targetRange.StartColumn;
				if (context.StretchToTarget)
				{
					target.EndRow = targetRange.EndRow;
					target.EndColumn = targetRange.EndColumn;
				}
				else
				{
					target.EndRow = range.EndRow - range.StartRow + target.StartRow;
					target.EndColumn = range.EndColumn - range.StartColumn + target.StartColumn;
				}
				moved.IndexOfSpan(target);
			}
			if (moved.Size() == 0)
			{
				continue;
			}
			// With StretchToTarget the moved spans join the source group itself rather than a new
			// group.
			if (context.StretchToTarget)
			{
				sourceGroup.spans.AddAll(moved);
				continue;
			}
			if (flag)
			{
				// Same list: a group emptied by the cut gets exactly the moved spans and is
				// appended again; a group whose entries are all basic kinds just gains the moved
				// spans.
				if (list2.Contains(sourceGroup))
				{
					sourceGroup.spans.ResetCapacity(moved.Size());
					sourceGroup.spans.AddAll(moved);
					AddRow(sourceGroup);
				}
				else if (sourceGroup.AllKindsBasic())
				{
					sourceGroup.spans.AddAll(moved);
				}
				else
				{
					// Otherwise only a single moved span is handled; with several, this group gets
					// no copy.
					if (moved.Size() != 1)
					{
						continue;
					}
					bool merged = false;
					for (int l = 0; l < sourceGroup.spans.Size(); l++)
					{
						CellRange6 mergedRange = RangeOps.TryMerge(sourceGroup.spans[l], moved[0], out merged);
						if (merged)
						{
							// A merge is kept only when the merged range is one row high or one
							// column wide, or the first entry is a DataBar; otherwise the flag is
							// reset and the next span is tried.
							if (mergedRange.StartRow == mergedRange.EndRow || mergedRange.StartColumn == mergedRange.EndColumn || sourceGroup[0].GetKind() == CellKind7.DataBar)
							{
								break;
							}
							merged = false;
						}
					}
					if (merged)
					{
						// On an accepted merge, all spans plus the moved one are coalesced and
						// written back in place of the old spans.
						ArrayList arrayList = new ArrayList();
						for (int m = 0; m < sourceGroup.spans.Size(); m++)
						{
							arrayList.Add(sourceGroup.spans[m]);
						}
						arrayList.Add(moved[0]);
						RangeOps.CoalesceList(arrayList);
						sourceGroup.spans.ResetCapacity(arrayList.Count);
						foreach (CellRange6 item in arrayList)
						{
							sourceGroup.spans.IndexOfSpan(item);
						}
						continue;
					}
					// No merge: the source group is cloned with the moved spans into a new group
					// appended to this list.
					RangeGroup added = new RangeGroup(this);
					int num5 = added.CloneWithOffset(sourceGroup, moved, context, num2);
					if (num5 > num3)
					{
						num3 = num5;
					}
					base.InnerList.Add(added);
				}
				continue;
			}
			// A different source list always gets a cloned group.
			RangeGroup copy = new RangeGroup(this);
			int num6 = copy.CloneWithOffset(sourceGroup, moved, context, num2);
			if (num6 > num3)
			{
				num3 = num6;
			}
			base.InnerList.Add(copy);
		}
		if (num3 > num2)
		{
			Revision = num3;
		}
	}

	/// <summary>
	/// Cuts the rectangle out of every group's spans and drops groups left empty; the backward loop
	/// keeps RemoveAt from skipping groups.
	/// </summary>
	internal void ClearRegion(int startRow, int startColumn, int endRow, int endColumn)
	{
		for (int num = base.Count - 1; num >= 0; num--)
		{
			SequenceMatcher spans = this[num].spans;
			spans.SubtractRect(startRow, startColumn, endRow, endColumn, null);
			if (spans.Size() == 0)
			{
				RemoveAt(num);
			}
		}
	}

	/// <summary>
	/// Appends an empty group and returns its index.
	/// </summary>
	public int AddBlankRow()
	{
		base.InnerList.Add(new RangeGroup(this));
		return base.Count - 1;
	}

	internal int AddRow(RangeGroup group)
	{
		return base.InnerList.Add(group);
	}

	/// <summary>
	/// Walks forward because no group is removed here; several groups can each gain the same target
	/// cell.
	/// </summary>
	internal void ExpandRegion(int row, int column, int targetRow, int targetColumn)
	{
		for (int i = 0; i < base.Count; i++)
		{
			SequenceMatcher spans = this[i].spans;
			// Any group covering (row, column) gets the single target cell added.
			if (spans.IndexOfPoint(row, column) > -1)
			{
				spans.IndexOfPacked(targetRow, targetColumn, targetRow, targetColumn);
			}
		}
	}

	/// <summary>
	/// Copies a band of rowCount rows from sourceRow to targetRow. From another list, each group's
	/// spans are copied into new groups and Revision is updated as in MergeRegion. Within this list
	/// the spans are rewritten in place.
	/// </summary>
	internal void CopyRegionFrom(CellRowCollection source, int sourceRow, int targetRow, int rowCount, CopyContext context)
	{
		if (source != this)
		{
			int num = ((context.Scope == CopyScope.Formats) ? Revision : (-1));
			int num2 = num;
			for (int i = 0; i < source.Count; i++)
			{
				RangeGroup group = source[i];
				int num3 = CopyGroupRows(group, sourceRow, targetRow, rowCount, context, num);
				if (num3 > num2)
				{
					num2 = num3;
				}
			}
			if (num2 > num)
			{
				Revision = num2;
			}
		}
		else
		{
			int count = base.Count;
			for (int j = 0; j < count; j++)
			{
				RangeGroup group2 = this[j];
				ShiftSpansInPlace(group2.spans, sourceRow, targetRow, rowCount, context);
			}
		}
	}

	/// <summary>
	/// Each span clipped by ClipColumns keeps its columns. Its row start is targetRow plus how far
	/// the original starts below sourceRow, clamped at 0. Example: with sourceRow 10 and targetRow
	/// 20, a span starting at row 8 whose clipped part is rows 10..12 becomes rows 20..22. Returns
	/// revision unchanged when nothing moved.
	/// </summary>
	private int CopyGroupRows(RangeGroup group, int sourceRow, int targetRow, int rowCount, CopyContext context, int revision)
	{
		SequenceMatcher spans = group.spans;
		SequenceMatcher moved = new SequenceMatcher(spans.Size());
		for (int num = spans.Size() - 1; num >= 0; num--)
		{
			CellRange6 original = spans[num];
			object obj = RangeOps.ClipColumns(original, sourceRow, rowCount);
			if (obj == null)
			{
				continue;
			}
			CellRange6 clipped = (CellRange6)obj;
			int num2 = original.StartRow - sourceRow;
			if (num2 < 0)
			{
				num2 = 0;
			}
			int start = targetRow + num2;
			int num3 = clipped.EndRow - clipped.StartRow + 1;
			CellRange6 target = default(CellRange6);
			target.StartRow = start;
			target.EndRow = start + num3 - 1;
			target.StartColumn = original.StartColumn;
			target.EndColumn = original.EndColumn;
			moved.IndexOfSpan(target);
		}
		if (moved.Size() != 0)
		{
			RangeGroup added = new RangeGroup(this);
			base.InnerList.Add(added);
			return added.CloneWithOffset(group, moved, context, revision);
		}
		return revision;
	}

	/// <summary>
	/// The first pass replaces each span with the pieces RemoveColumns leaves for the target band.
	/// The second pass copies each span's clipped part to the target rows, folding it into the span
	/// when TryMerge succeeds. TryMergeRuns then joins neighbours.
	/// </summary>
	private void ShiftSpansInPlace(SequenceMatcher spans, int sourceRow, int targetRow, int rowCount, CopyContext context)
	{
		for (int num = spans.Size() - 1; num >= 0; num--)
		{
			System.Collections.ArrayList arrayList = RangeOps.RemoveColumns(spans[num], targetRow, rowCount);
			spans.RemoveAt(num);
			// arrayList may be null here, and then nothing is put back.
			if (arrayList == null || arrayList.Count <= 0)
			{
				continue;
			}
			foreach (object item in arrayList)
			{
				spans.RemoveRect((CellRange6)item);
			}
		}
		for (int num2 = spans.Size() - 1; num2 >= 0; num2--)
		{
			CellRange6 range = spans[num2];
			object obj = RangeOps.ClipColumns(range, sourceRow, rowCount);
			if (obj == null)
			{
				continue;
			}
			CellRange6 clipped = (CellRange6)obj;
			// Unlike CopyGroupRows, the offset comes from the clipped start and is not clamped.
			int num3 = clipped.StartRow - sourceRow;
			int start = targetRow + num3;
			int num4 = clipped.EndRow - clipped.StartRow + 1;
			CellRange6 target = default(CellRange6);
			target.StartRow = start;
			target.EndRow = start + num4 - 1;
			target.StartColumn = range.StartColumn;
			target.EndColumn = range.EndColumn;
			bool merged = false;
			range = RangeOps.TryMerge(range, target, out merged);
			if (merged)
			{
				spans.RemoveAt(num2);
				spans.RemoveRect(range);
			}
			else
			{
				spans.RemoveRect(target);
			}
		}
		spans.TryMergeRuns();
	}

	/// <summary>
	/// Shifts every group's spans by amount. The limits are 1048575 rows and 16383 columns for
	/// XLSX, else 65535 and 255. Whole-row or whole-column areas use the plain shift; partial areas
	/// move only the band within the area's columns or rows. Groups are not removed here.
	/// </summary>
	internal void ApplyAreaChange(int amount, CellRange6 area, bool isRows)
	{
		if (base.Count < 1)
		{
			return;
		}
		int num;
		int num2;
		if (Owner.GetWorkbook().IsXlsx())
		{
			num = 1048575;
			num2 = 16383;
		}
		else
		{
			num = 65535;
			num2 = 255;
		}
		for (int num3 = base.Count - 1; num3 > -1; num3--)
		{
			if (isRows)
			{
				if (area.IsEntireRows(num2))
				{
					this[num3].spans.ShiftRows(area.StartRow, amount, num);
				}
				else
				{
					this[num3].spans.MoveRange(area.StartRow, amount, area.StartColumn, area.EndColumn, num);
				}
			}
			else if (area.IsEntireColumns(num))
			{
				this[num3].spans.ShiftColumns(area.StartColumn, amount, num2);
			}
			else
			{
				this[num3].spans.ShiftBlock(area.StartColumn, amount, area.StartRow, area.EndRow, num2);
			}
		}
	}

	/// <summary>
	/// Like ApplyAreaChange, but uses the area's row or column count as the amount and removes
	/// groups whose spans become empty.
	/// </summary>
	internal void ApplyAreaStyle(CellRange6 area, bool isRows)
	{
		int num;
		int num2;
		if (Owner.GetWorkbook().IsXlsx())
		{
			num = 1048575;
			num2 = 16383;
		}
		else
		{
			num = 65535;
			num2 = 255;
		}
		for (int num3 = base.Count - 1; num3 > -1; num3--)
		{
			RangeGroup group = this[num3];
			if (isRows)
			{
				if (area.IsEntireRows(num2))
				{
					group.spans.ShrinkRange(area.StartRow, area.RowCount(), num);
				}
				else
				{
					group.spans.ShrinkBlock(area.StartRow, area.RowCount(), area.StartColumn, area.EndColumn, num);
				}
			}
			else if (area.IsEntireColumns(num))
			{
				group.spans.MoveRows(area.StartColumn, area.ColumnCount(), num2);
			}
			else
			{
				group.spans.ShrinkBlock(area.StartColumn, area.ColumnCount(), area.StartRow, area.EndRow, num2);
			}
			if (group.spans.Size() < 1)
			{
				RemoveAt(num3);
			}
		}
	}

	internal void DisposeRows()
	{
		foreach (RangeGroup item in this)
		{
			item.InvalidateEntries();
		}
	}

	/// <summary>
	/// When the visitor tracks context, each group fills the context's first point, and each entry
	/// is set as CurrentEntry before Accept. Entries are visited last to first, and a stopped
	/// visitor ends the whole walk, not just the current group.
	/// </summary>
	internal void AcceptVisitor(Visitor visitor)
	{
		EvalContext2 context = visitor.GetContext();
		bool tracks = visitor.TracksContext();
		foreach (RangeGroup row in this)
		{
			if (tracks)
			{
				row.FillFirstPoint(context);
			}
			for (int num = row.EntryCount() - 1; num > -1; num--)
			{
				Cell4 entry = row[num];
				if (tracks)
				{
					context.CurrentEntry = entry;
				}
				entry.Accept(visitor);
				if (visitor.IsStopped())
				{
					return;
				}
			}
		}
	}

	/// <summary>
	/// flag marks Excel97To2003 and Ods targets, which get extra formula-text handling. Each
	/// removal steps i back so the next group is not skipped; the result is always true.
	/// </summary>
	internal bool NormalizeForFormat(SaveOptions config)
	{
		bool flag = false;
		if (config != null)
		{
			DocumentFormat format = config.GetFormat();
			if (format == DocumentFormat.Excel97To2003 || format == DocumentFormat.Ods)
			{
				flag = true;
			}
		}
		for (int i = 0; i < base.Count; i++)
		{
			RangeGroup group = this[i];
			if (group.SpanCount() == 0)
			{
				RemoveAt(i--);
				continue;
			}
			if (config != null && config.GetFormat() == DocumentFormat.Excel97To2003)
			{
				SequenceMatcher spans = group.spans;
				for (int num = spans.Size() - 1; num >= 0; num--)
				{
					CellRange6 range = spans[num];
					// For Excel97To2003, spans ending past row 65535 or column 255 are dropped,
					// and the group goes too if none remain.
					if (range.EndRow > 65535 || range.EndColumn > 255)
					{
						spans.RemoveAt(num);
					}
				}
				if (spans.Size() == 0)
				{
					RemoveAt(i--);
					continue;
				}
			}
			// A group whose entries only partly match CountMatching(false) is split by
			// SplitUnmatched.
			int num2 = group.CountMatching(false);
			if (num2 != 0 && num2 != group.EntryCount())
			{
				group.SplitUnmatched();
			}
			// A group without spans survives only if isInverted is set.
			if (group.SpanCount() == 0 && !group.isInverted)
			{
				RemoveAt(i--);
				continue;
			}
			for (int j = 0; j < group.EntryCount(); j++)
			{
				Cell4 entry = group[j];
				if (entry == null)
				{
					group.RemoveEntryAt(j--);
					continue;
				}
				// DataBar, IconSet and TimePeriod pass untouched. CellValue and Expression entries
				// are removed when a needed formula or operator is missing, such as Between
				// without a second formula. The text-type kinds get their formula text reassigned
				// from itself. ColorScale and unlisted kinds change only for flagged formats.
				switch (entry.GetKind())
				{
				case CellKind7.DataBar:
				case CellKind7.IconSet:
				case CellKind7.TimePeriod:
					continue;
				case CellKind7.CellValue:
				case CellKind7.Expression:
					if (entry.GetFormula1() == null)
					{
						group.RemoveEntryAt(j--);
						continue;
					}
					if (entry.Kind == CellKind7.CellValue && (entry.Operator == ArgumentKind.Between || entry.Operator == ArgumentKind.NotBetween) && entry.GetFormula2() == null)
					{
						group.RemoveEntryAt(j--);
						continue;
					}
					if (entry.Kind == CellKind7.CellValue && entry.GetOperator() == ArgumentKind.None)
					{
						group.RemoveEntryAt(j--);
					}
					continue;
				case CellKind7.Top10:
				case CellKind7.UniqueValues:
				case CellKind7.DuplicateValues:
				case CellKind7.ContainsText:
				case CellKind7.NotContainsText:
				case CellKind7.BeginsWith:
				case CellKind7.EndsWith:
				case CellKind7.ContainsBlanks:
				case CellKind7.NotContainsBlanks:
					entry.SetFormulaText(entry.GetFormulaText());
					continue;
				case CellKind7.ColorScale:
					if (!flag)
					{
						continue;
					}
					// For flagged formats, a ColorScale entry in a group with several spans has
					// its formula text cleared.
					if (group.spans.Size() > 1)
					{
						entry.SetFormulaText(null);
					}
					else
					{
						entry.SetFormulaText(entry.GetFormulaText());
					}
					continue;
				}
				if (flag)
				{
					entry.SetFormulaText(entry.GetFormulaText());
				}
			}
			// A group with no entries left is removed.
			if (group.EntryCount() == 0)
			{
				RemoveAt(i--);
			}
		}
		return true;
	}

	internal bool HasContent()
	{
		if (base.Count == 0)
		{
			return false;
		}
		foreach (RangeGroup item in this)
		{
			if (item.CountMatching(true) != 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the union of all groups' span bounds, or Empty with no groups. Example: bounds
	/// (2,3)-(5,4) and (1,6)-(3,9) give (1,3)-(5,9).
	/// </summary>
	internal CellRange6 GetBounds()
	{
		if (base.Count < 1)
		{
			return CellRange6.Empty;
		}
		int num = int.MaxValue;
		int num2 = int.MaxValue;
		int num3 = -1;
		int num4 = -1;
		for (int num5 = base.Count - 1; num5 > -1; num5--)
		{
			CellRange6 range = ((RangeGroup)base.InnerList[num5]).spans.GetBounds();
			if (num > range.StartRow)
			{
				num = range.StartRow;
			}
			if (num3 < range.EndRow)
			{
				num3 = range.EndRow;
			}
			if (num2 > range.StartColumn)
			{
				num2 = range.StartColumn;
			}
			if (num4 < range.EndColumn)
			{
				num4 = range.EndColumn;
			}
		}
		return CellRange6.Create(num, num2, num3, num4);
	}
}
