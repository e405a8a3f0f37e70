/*
 * Keeps a worksheet's formula cells in a slot array where each cell's Index is its slot, and
 * reuses emptied slots through a free list. Count is the number of occupied slots and UsedLength
 * is one past the highest slot in use; null slots below UsedLength are holes. Add, RemoveAt and
 * Replace keep those fields in step, mark workbook calculation dirty and, when a journal exists,
 * record the outgoing cell first. The other methods walk the used slots to evaluate, rebind, move,
 * shift, collect or sort formulas, skipping holes as they go.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class CellCollection3
{
	[Tracked]
	internal readonly Worksheet3 Sheet;

	/// <summary>
	/// Indices of holes left by RemoveAt below UsedLength, which Add fills before it extends the
	/// array.
	/// </summary>
	internal IntList FreeSlots;

	/// <summary>
	/// Null until EnsureJournal runs. Replace and RemoveAt record the outgoing cell only while it
	/// exists, and Detach and Clear drop it.
	/// </summary>
	internal UndoLog Journal;

	internal FormulaCell2[] Cells;

	internal int Count;

	/// <summary>
	/// One past the highest occupied slot. It equals Count exactly when there are no holes, and Add
	/// and PropagateFlag rely on that.
	/// </summary>
	internal int UsedLength;

	internal CellCollection3(Worksheet3 sheet)
	{
		Sheet = sheet;
		Cells = new FormulaCell2[16];
		FreeSlots = new IntList();
	}

	/// <summary>
	/// Makes this collection a deep copy of source. Each occupied slot is cloned into the same
	/// index so every cell keeps its Index, and source's holes are appended to this free list.
	/// </summary>
	internal void CopyFrom(CellCollection3 source)
	{
		Count = source.Count;
		UsedLength = source.UsedLength;
		Cells = new FormulaCell2[source.Cells.Length];
		if (Count > 0)
		{
			for (int num = UsedLength - 1; num > -1; num--)
			{
				FormulaCell2 cell = source.Cells[num];
				if (cell != null)
				{
					Cells[num] = cell.Clone();
				}
			}
			if (source.FreeSlots.GetCount() > 0)
			{
				FreeSlots.AddRange((int[])source.FreeSlots.GetItems(), 0, source.FreeSlots.GetCount());
			}
		}
		// The journal is carried over by recording the source journal into this one, even when
		// source has no cells.
		if (source.Journal != null)
		{
			EnsureJournal();
			Journal.Record(source.Journal);
		}
	}

	/// <summary>
	/// Returns the slot as stored, so a hole yields null.
	/// </summary>
	[IndexerName("Formula")]
	internal FormulaCell2 this[int i]
	{
		get
		{
			return Cells[i];
		}
	}

	internal void EnsureJournal()
	{
		if (Journal == null)
		{
			Journal = new UndoLog(this);
		}
	}

	internal void PropagateFlag(byte b)
	{
		// Holes exist only when Count and UsedLength differ; otherwise every slot below UsedLength
		// is filled and the null check is skipped.
		if (Count != UsedLength)
		{
			for (int num = UsedLength - 1; num > -1; num--)
			{
				if (Cells[num] != null)
				{
					Cells[num].SetState(b);
				}
			}
			return;
		}
		for (int num2 = UsedLength - 1; num2 > -1; num2--)
		{
			Cells[num2].SetState(b);
		}
	}

	/// <summary>
	/// Returns true if any cell is in state 0 or is pending. Pending cells are reset to state 0,
	/// their single-cell areas are gathered, and each gathered area is recorded in the journal; row
	/// spans are recorded by first and last row.
	/// </summary>
	internal bool CommitPending()
	{
		bool result = false;
		SequenceMatcher areas = new SequenceMatcher(16);
		for (int num = UsedLength - 1; num > -1; num--)
		{
			FormulaCell2 cell = Cells[num];
			if (cell == null)
			{
				continue;
			}
			// A cell already in state 0 makes the result true but is not recorded.
			if (cell.GetState() == 0)
			{
				result = true;
			}
			else if (cell.IsPending())
			{
				cell.SetState(0);
				areas.AddArea(cell.Row, cell.Column, cell.Row, cell.Column);
				result = true;
			}
		}
		if (result)
		{
			if (areas.GetCount() > 0)
			{
				foreach (CellRange6 current in areas)
				{
					if (current.IsRowSpan())
					{
						Journal.Record(current.FirstRow, current.LastRow);
					}
					else
					{
						Journal.Record(current);
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Drops the journal before resetting every occupied cell to state 0, so that reset is not
	/// recorded.
	/// </summary>
	internal void Detach()
	{
		Journal = null;
		PropagateFlag(0);
	}

	/// <summary>
	/// Stores cell in slot i without changing Count. Passing the cell already there does nothing,
	/// not even marking calculation dirty; otherwise the outgoing cell is journaled before it is
	/// overwritten.
	/// </summary>
	internal void Replace(int i, FormulaCell2 cell)
	{
		if ((object)Cells[i] != cell)
		{
			Sheet.GetWorkbook().Calculation.State.IsDirty = true;
			if (Journal != null)
			{
				Journal.Record(Cells[i]);
			}
			cell.Index = i;
			Cells[i] = cell;
		}
	}

	/// <summary>
	/// Returns the collection to its constructed state, discards the journal without recording
	/// anything, and clears the workbook's calculation chain.
	/// </summary>
	internal void Clear()
	{
		Cells = new FormulaCell2[16];
		FreeSlots = new IntList();
		Journal = null;
		Count = 0;
		UsedLength = 0;
		Sheet.GetWorkbook().ClearCalculationChain();
		Sheet.GetWorkbook().Calculation.State.IsDirty = true;
	}

	internal int Add(FormulaCell2 cell)
	{
		// With an empty free list there are no holes, so Count equals UsedLength and slot Count is
		// the next free one. For example, with 3 cells the new cell lands in slot 3 and both
		// fields become 4.
		if (FreeSlots.GetCount() <= 0)
		{
			EnsureCapacity(1);
			cell.Index = Count;
			Cells[Count] = cell;
			Count++;
			UsedLength = Count;
		}
		else
		{
			int num = FreeSlots.Pop();
			Cells[num] = cell;
			cell.Index = num;
			Count++;
			// Keeps UsedLength past the slot just filled.
			if (num >= UsedLength)
			{
				UsedLength = num + 1;
			}
		}
		return cell.Index;
	}

	/// <summary>
	/// Empties occupied slot i. The journal records the cell, and calculation is marked dirty only
	/// when that cell affects calculation.
	/// </summary>
	internal void RemoveAt(int i)
	{
		if (Journal != null)
		{
			Journal.Record(Cells[i]);
		}
		if (Cells[i].AffectsCalculation())
		{
			Sheet.GetWorkbook().Calculation.State.IsDirty = true;
		}
		Cells[i] = null;
		Count--;
		// Removing the top slot shrinks UsedLength and then trims holes directly below it, taking
		// each trimmed index out of the free list so that list only holds slots under UsedLength.
		// For example, with UsedLength 5 and holes at 2 and 3, removing slot 4 trims 3 and 2 and
		// leaves UsedLength at 2.
		if (UsedLength == i + 1)
		{
			UsedLength--;
			i--;
			if (i <= -1 || Cells[i] != null)
			{
				return;
			}
			do
			{
				for (int num = FreeSlots.GetCount() - 1; num > -1; num--)
				{
					if (FreeSlots[num] == i)
					{
						FreeSlots.RemoveRange(num, 1);
						break;
					}
				}
				UsedLength--;
				i--;
				if (i < 0)
				{
					break;
				}
			}
			while (Cells[i] == null);
		}
		else
		{
			// A slot below the top becomes a hole for Add to reuse.
			FreeSlots.Add(i);
		}
	}

	/// <summary>
	/// Grows the array so that i more cells fit after Count. It doubles the length, or grows to
	/// exactly Count + i if doubling is still short; 16 slots, 16 cells and i = 1 give 32 slots.
	/// Existing slots keep their positions.
	/// </summary>
	internal void EnsureCapacity(int i)
	{
		int num = Count + i;
		if (num > Cells.Length)
		{
			int num2 = Cells.Length << 1;
			if (num2 < num)
			{
				num2 = num;
			}
			FormulaCell2[] array = new FormulaCell2[num2];
			Array.Copy(Cells, 0, array, 0, Cells.Length);
			Cells = array;
		}
	}

	/// <summary>
	/// Runs the visitor over each uncalculated cell's tokens from the highest slot down and stores
	/// any rewritten tokens. The walk stops when progress validation or the visitor reports
	/// cancellation.
	/// </summary>
	internal void EvaluateDirty(Visitor visitor)
	{
		if (UsedLength < 1)
		{
			return;
		}
		ProcessStep progress = Sheet.GetWorkbook().Progress;
		EvalContext2 context = visitor.GetContext();
		// While the visitor is tracking, its context is pointed at each cell before the visit.
		bool flag = visitor.IsTracking();
		for (int num = UsedLength - 1; num > -1; num--)
		{
			FormulaCell2 cell = Cells[num];
			if (cell == null)
			{
				continue;
			}
			if (cell.IsCalculated())
			{
				continue;
			}
			// ValidateAt(100) returning true ends the whole walk, not just this cell.
			if (progress.ValidateAt(100))
			{
				break;
			}
			if (flag)
			{
				context.Row = cell.Row;
				context.Column = cell.Column;
				context.Current = cell;
			}
			if (visitor.Visit(cell.Tokens, 0, -1))
			{
				cell.Tokens = visitor.GetResult();
				// While tracking, a formula whose tokens became null is turned into a plain value:
				// its result goes into the worksheet cell, strings go through the workbook string
				// table, and the slot is removed. Because the walk runs downward, RemoveAt can
				// only trim slots already visited.
				if (flag && cell.Tokens == null)
				{
					CellEditor editor = context.Sheet.GetWorksheet().GetEditor(cell.Row, (int)cell.Column);
					if (editor != null)
					{
						editor.Cell.Kind = cell.ResultKind;
						if (cell.ResultKind == ValueKind11.String)
						{
							editor.Cell.Value = context.GetWorkbook().StringTable.Add((string)cell.Result);
						}
						else
						{
							editor.Cell.Value = cell.Result;
						}
						editor.Model.Store.Put(editor.RowIndex, editor.Cell);
						RemoveAt(num);
					}
				}
			}
			if (visitor.IsCancelled())
			{
				break;
			}
			// Cells reporting IsValueTrue or IsValueFalse carry a second token set that is visited
			// the same way. The IsValueFalse visit runs with InArrayFormula set while tracking,
			// and either cell is unregistered from the worksheet if those tokens become null while
			// tracking.
			if (cell.IsValueTrue())
			{
				FormulaCell4 formula = (FormulaCell4)(object)cell;
				if (visitor.Visit(formula.GetTokens(), 0, -1))
				{
					formula.SetTokens(visitor.GetResult());
					if (flag && formula.GetTokens() == null)
					{
						formula.Unregister(context.Sheet.GetWorksheet(), true);
					}
				}
				if (!visitor.IsCancelled())
				{
					continue;
				}
			}
			else
			{
				if (!cell.IsValueFalse())
				{
					continue;
				}
				if (flag)
				{
					context.InArrayFormula = true;
				}
				FormulaCell4 formula2 = (FormulaCell4)(object)cell;
				if (visitor.Visit(formula2.GetTokens(), 0, -1))
				{
					formula2.SetTokens(visitor.GetResult());
					if (flag && formula2.GetTokens() == null)
					{
						formula2.Unregister(context.Sheet.GetWorksheet(), true);
					}
				}
				if (flag)
				{
					context.InArrayFormula = false;
				}
				if (!visitor.IsCancelled())
				{
					continue;
				}
			}
			// Reached only when the visitor cancelled during the second visit.
			break;
		}
	}

	/// <summary>
	/// For IsValueTrue cells where Compare against refersToRange reports Equal or Contains, a
	/// non-zero area kind gets the cell's references cleared and a zero area kind triggers
	/// MarkAllDirty. Matching name-reference cells trigger MarkNamesDirty.
	/// </summary>
	internal void RebindMoved(CellRange6 refersToRange)
	{
		if (Count < 1)
		{
			return;
		}
		IntList pending = new IntList(4);
		for (int num = UsedLength - 1; num > -1; num--)
		{
			FormulaCell2 cell = Cells[num];
			if (cell == null)
			{
				continue;
			}
			if (cell.IsValueTrue())
			{
				RangeRelation relation = refersToRange.Compare(((DefinedName)(object)cell).GetRange());
				if (relation == RangeRelation.Equal || relation == RangeRelation.Contains)
				{
					if (((FormulaCell4)(object)cell).GetAreaKind() != 0)
					{
						pending.Add(num);
					}
					else
					{
						FormulaCell2.MarkAllDirty();
					}
				}
			}
			else if (cell.HasNameReference())
			{
				RangeRelation relation2 = refersToRange.Compare(((DefinedName)(object)cell).GetRange());
				if (relation2 == RangeRelation.Equal || relation2 == RangeRelation.Contains)
				{
					FormulaCell2.MarkNamesDirty();
				}
			}
		}
		// Clearing runs only after the scan, so the scan sees every slot as it was.
		if (pending.GetCount() <= 0)
		{
			return;
		}
		for (int num2 = pending.GetCount() - 1; num2 > -1; num2--)
		{
			((FormulaCell4)(object)Cells[pending[num2]]).ClearReferences(Sheet.GetWorksheet());
		}
	}

	/// <summary>
	/// Same handling as RebindMoved, except a cell matches when Compare reports Equal or Contains
	/// against oldRange or, if newRange is not empty, against newRange.
	/// </summary>
	internal void RebindRange(CellRange6 oldRange, CellRange6 newRange)
	{
		if (Count < 1)
		{
			return;
		}
		IntList pending = new IntList(4);
		for (int num = UsedLength - 1; num > -1; num--)
		{
			FormulaCell2 cell = Cells[num];
			if (cell == null)
			{
				continue;
			}
			if (cell.IsValueTrue() || cell.HasNameReference())
			{
				CellRange6 range = ((DefinedName)(object)cell).GetRange();
				RangeRelation relation = oldRange.Compare(range);
				if (relation != RangeRelation.Equal && relation != RangeRelation.Contains)
				{
					if (newRange.IsEmpty())
					{
						continue;
					}
					relation = newRange.Compare(range);
					if (relation != RangeRelation.Equal && relation != RangeRelation.Contains)
					{
						continue;
					}
				}
				if (cell.IsValueTrue())
				{
					if (((FormulaCell4)(object)cell).GetAreaKind() != 0)
					{
						pending.Add(num);
					}
					else
					{
						FormulaCell2.MarkAllDirty();
					}
				}
				else
				{
					FormulaCell2.MarkNamesDirty();
				}
			}
		}
		if (pending.GetCount() <= 0)
		{
			return;
		}
		for (int i = pending.GetCount() - 1; i > -1; i--)
		{
			((FormulaCell4)(object)Cells[pending[i]]).ClearReferences(Sheet.GetWorksheet());
		}
	}

	/// <summary>
	/// Adjusts formulas after range moves, walking slots upward to the UsedLength taken at the
	/// start. An IsValueTrue cell with a non-zero area kind and its own position inside range has
	/// its references cleared after the walk; otherwise an Equal or Contains comparison triggers
	/// MarkAllDirty.
	/// </summary>
	internal void ApplyMove(CellRange6 range)
	{
		if (Count < 1)
		{
			return;
		}
		Worksheet2 worksheet = Sheet.GetWorksheet();
		// When the sheet is not deferred, a row store entry that still points at a replaced
		// formula is redirected to the replacement; if it no longer points there, the slot is
		// removed.
		bool flag = !worksheet.GetSettings().IsDeferred();
		CellValue2 probe = new CellValue2();
		int num = UsedLength;
		IntList pending = new IntList(4);
		for (int i = 0; i < num; i++)
		{
			FormulaCell2 cell = Cells[i];
			if (cell == null)
			{
				continue;
			}
			if (cell.IsValueTrue())
			{
				if (((FormulaCell4)(object)cell).GetAreaKind() != 0 && range.Contains(cell.Row, (int)cell.Column))
				{
					pending.Add(i);
					continue;
				}
				RangeRelation relation = range.Compare(((DefinedName)(object)cell).GetRange());
				if (relation == RangeRelation.Equal || relation == RangeRelation.Contains)
				{
					FormulaCell2.MarkAllDirty();
				}
			}
			else
			{
				if (cell.IsValueFalse())
				{
					if (!range.Contains(cell.Row, (int)cell.Column))
					{
						continue;
					}
					// Only IsValueFalse cells positioned inside range get here. When range merely
					// intersects or lies inside the cell's range, the cell is swapped for a plain
					// FormulaCell2 with the same state, tokens and slot.
					switch (range.Compare(((DefinedName)(object)cell).GetRange()))
					{
					case RangeRelation.Intersect:
					case RangeRelation.ContainedBy:
					{
						FormulaCell2 copy = new FormulaCell2(cell.Row, (int)cell.Column);
						copy.CopyStateFrom(cell);
						copy.Tokens = ((FormulaCell4)(object)cell).GetTokens();
						copy.Index = i;
						Cells[i] = copy;
						if (flag)
						{
							probe.Column = cell.Column;
							CellValue2 stored = worksheet.GetRowStore().Cells.Find(cell.Row, probe, 4);
							if (stored != null && stored.Value == (object)cell)
							{
								stored.Value = copy;
							}
							else
							{
								RemoveAt(i);
							}
						}
						continue;
					}
					case RangeRelation.Contains:
					case RangeRelation.Equal:
					{
						// When range covers the cell's range, the region is encoded and the slot
						// is re-read, so the code goes on with whatever EncodeRegion left there.
						BinaryReader2 reader = Sheet.GetEngine().CreateReader();
						PartitionEncoder.EncodeRegion(worksheet, (FormulaCell4)(object)cell, reader, range);
						cell = Cells[i];
						CellValue2 found = null;
						// An unanchored cell goes on only if its tokens hold exactly one token
						// placed away from the cell itself, and the formula stored at the cell's
						// own row and column is anchored and inside range. That stored formula is
						// then the one replaced.
						if (!cell.IsAnchored())
						{
							reader.Load(cell.Tokens, 0, -1);
							if (reader.GetCount() != 1)
							{
								continue;
							}
							AreaToken token = reader.ReadToken();
							if (token.GetRow() == cell.Row && token.GetColumn() == cell.Column)
							{
								continue;
							}
							probe.Column = cell.Column;
							found = worksheet.GetRowStore().Cells.Find(cell.Row, probe, 4);
							if (found == null || found.Kind != ValueKind11.Formula)
							{
								continue;
							}
							cell = (FormulaCell2)found.Value;
							if (!cell.IsAnchored() || !range.Contains(cell.Row, (int)cell.Column))
							{
								continue;
							}
						}
						FormulaCell2 moved = new FormulaCell2(cell.Row, (int)cell.Column);
						moved.CopyStateFrom(cell);
						moved.Tokens = ((FormulaCell4)(object)cell).GetTokens();
						moved.Index = cell.Index;
						Cells[cell.Index] = moved;
						if (!flag)
						{
							continue;
						}
						// The store entry found above is reused. Otherwise the entry is looked up,
						// and the slot is removed if that entry no longer holds the cell.
						if (found == null)
						{
							probe.Column = cell.Column;
							found = worksheet.GetRowStore().Cells.Find(cell.Row, probe, 4);
							if (found == null || found.Value != (object)cell)
							{
								RemoveAt(cell.Index);
								continue;
							}
						}
						found.Value = moved;
						continue;
					}
					}
					continue;
				}
				if (cell.HasNameReference())
				{
					RangeRelation relation2 = range.Compare(((DefinedName)(object)cell).GetRange());
					if (relation2 == RangeRelation.Equal || relation2 == RangeRelation.Contains)
					{
						FormulaCell2.MarkNamesDirty();
					}
				}
			}
		}
		if (pending.GetCount() <= 0)
		{
			return;
		}
		for (int num2 = pending.GetCount() - 1; num2 > -1; num2--)
		{
			((FormulaCell4)(object)Cells[pending[num2]]).ClearReferences(Sheet.GetWorksheet());
		}
	}

	/// <summary>
	/// Hands the insertion area to every occupied cell's ShiftColumnsOnInsert.
	/// </summary>
	internal void ForwardRangeChange(int startRow, int startColumn, int rowCount, int columnCount)
	{
		if (Count < 1)
		{
			return;
		}
		for (int num = UsedLength - 1; num > -1; num--)
		{
			FormulaCell2 cell = Cells[num];
			cell?.ShiftColumnsOnInsert(startRow, startColumn, rowCount, columnCount);
		}
	}

	/// <summary>
	/// Hands the insertion area to every occupied cell's ShiftRowsOnInsert.
	/// </summary>
	internal void ForwardRangeUpdate(int startRow, int startColumn, int rowCount, int columnCount)
	{
		if (Count < 1)
		{
			return;
		}
		for (int num = UsedLength - 1; num > -1; num--)
		{
			FormulaCell2 cell = Cells[num];
			cell?.ShiftRowsOnInsert(startRow, startColumn, rowCount, columnCount);
		}
	}

	/// <summary>
	/// Removes each cell for which TryMergeRange returns true. The downward walk keeps RemoveAt's
	/// trimming away from slots not yet visited.
	/// </summary>
	internal void RemoveMatching(CellRange6 range, bool flag)
	{
		if (Count < 1)
		{
			return;
		}
		for (int num = UsedLength - 1; num > -1; num--)
		{
			FormulaCell2 cell = Cells[num];
			if (cell != null && cell.TryMergeRange(range, flag))
			{
				RemoveAt(num);
			}
		}
	}

	/// <summary>
	/// Resets IsValueTrue cells that have a non-zero area kind to state 0 and sets their change
	/// bit, which is keyed by the sheet index and the slot.
	/// </summary>
	internal void CollectDirty(ChangeBitSet changes)
	{
		for (int i = 0; i < UsedLength; i++)
		{
			FormulaCell2 cell = Cells[i];
			if (cell != null && cell.IsValueTrue() && ((FormulaCell4)(object)cell).GetAreaKind() != 0)
			{
				cell.SetState(0);
				changes.Set(FormulaCell2.GetChangeBit(Sheet.GetIndex(), i));
			}
		}
	}

	/// <summary>
	/// Returns the cells in state 4 ordered by the key CellEditor.GetCellKey builds from row and
	/// column, or null when there are none. Each cell is inserted in place using a binary search
	/// over a parallel key array.
	/// </summary>
	internal FormulaCell2[] SortedFormulas()
	{
		int num = 0;
		FormulaCell2[] array = null;
		long[] array2 = null;
		for (int i = 0; i < UsedLength; i++)
		{
			FormulaCell2 cell = Cells[i];
			if (cell == null || cell.GetState() != 4)
			{
				continue;
			}
			long num2 = CellEditor.GetCellKey(cell.Row, (int)cell.Column);
			if (num < 1)
			{
				// Starting capacity is at most 8 and never more than the slots left to scan.
				array = new FormulaCell2[Math.Min(8, UsedLength - i)];
				array2 = new long[array.Length];
				array[0] = cell;
				array2[0] = num2;
				num = 1;
				continue;
			}
			// For a missing key, BinarySearch returns the bitwise complement of the insertion
			// point, so this yields that point. For keys 30, 10 and 20, the searches give 0 and
			// then 1, and the arrays end as 10, 20, 30.
			int num3 = -Array.BinarySearch(array2, 0, num, num2) - 1;
			if (num == array.Length)
			{
				// A full buffer grows to twice its size, capped at the count plus the slots still
				// to scan, and the copy leaves a gap open for the new cell.
				FormulaCell2[] array3 = new FormulaCell2[Math.Min(num << 1, num + UsedLength - i)];
				long[] array4 = new long[array3.Length];
				if (num3 > 0)
				{
					Array.Copy(array, 0, array3, 0, num3);
					Array.Copy(array2, 0, array4, 0, num3);
				}
				if (num3 < num)
				{
					Array.Copy(array, num3, array3, num3 + 1, num - num3);
					Array.Copy(array2, num3, array4, num3 + 1, num - num3);
				}
				array = array3;
				array2 = array4;
			}
			else if (num3 < num)
			{
				Array.Copy(array, num3, array, num3 + 1, num - num3);
				Array.Copy(array2, num3, array2, num3 + 1, num - num3);
			}
			array[num3] = cell;
			array2[num3] = num2;
			num++;
		}
		if (num < 1)
		{
			return null;
		}
		// The result is trimmed to its exact length unless the buffer is already exactly full.
		if (num == array.Length)
		{
			return array;
		}
		FormulaCell2[] array5 = new FormulaCell2[num];
		Array.Copy(array, 0, array5, 0, num);
		return array5;
	}
}
