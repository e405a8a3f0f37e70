/// <summary>
/// Answers whether formulas reached from a starting formula hit the cell at SheetIndex, Row and
/// Column, with the subclass's EvaluateAt judging each formula cell. A reference to that cell
/// itself counts as a hit. ReferencesToken and ReferencesReference walk the token tree. Ranges are
/// scanned by Context.akpt.aifk with this object as the IMatchTest, so Matches is called back per
/// cell. Cache records each scanned range per sheet so that revisits and cycles stop early.
/// Subclasses save and replay their results through the snapshot hooks.
/// </summary>
internal abstract class FormulaEvaluatorBase : IMatchTest
{
	/// <summary>
	/// One scanned range on one sheet. IsEvaluating stays true from creation until its scan ends,
	/// and IsResolved with State is set only when that scan found a hit.
	/// </summary>
	private sealed class CacheEntry
	{
		internal CellRange6 Range;

		internal int SheetIndex;

		internal bool IsResolved;

		internal bool IsEvaluating;

		internal object State;

		internal CacheEntry(int a, CellRange6 b)
		{
			IsEvaluating = true;
			Range = b;
			SheetIndex = a;
		}
	}

	/// <summary>
	/// Visitor that the reader's btxj drives in ReferencesRange; its Found flag is read afterwards
	/// as the result.
	/// </summary>
	private sealed class RangeReferenceFinder : StatusReaderBase
	{
		private readonly FormulaEvaluatorBase owner;

		internal bool Found;

		internal RangeReferenceFinder(FormulaEvaluatorBase a, BinaryReader2 b)
			: base(b)
		{
			owner = a;
		}
	}

	protected readonly int SheetIndex;

	protected readonly int Row;

	protected readonly int Column;

	/// <summary>
	/// After construction this always maps the empty string to 0. The second constructor shares the
	/// caller's table instead of creating one.
	/// </summary>
	protected readonly System.Collections.Hashtable NameIds;

	/// <summary>
	/// The key is the sheet index, a separator and the formatted range, and the value is a
	/// CacheEntry; each evaluator has its own Cache.
	/// </summary>
	protected readonly System.Collections.Hashtable Cache;

	internal EvalContext Context;

	/// <summary>
	/// Set while scanning a range that contains this evaluator's own cell, so that Matches can
	/// recognise that cell.
	/// </summary>
	protected bool InProgress;

	/// <summary>
	/// Hit flag set by Matches and the reference methods; range scans clear it to measure their own
	/// hits, then restore an earlier true value.
	/// </summary>
	protected bool Changed;

	/// <summary>
	/// Buffer reused by every cell lookup in Matches and EvaluateCell, so its contents change on
	/// each call.
	/// </summary>
	protected readonly CellValue2 Scratch = new CellValue2();

	public int GetRow()
	{
		return Row;
	}

	public int GetColumn()
	{
		return Column;
	}

	internal FormulaEvaluatorBase(int a, int b, int e, EvalContext g)
	{
		SheetIndex = a;
		Row = b;
		Column = e;
		Context = g;
		NameIds = new System.Collections.Hashtable();
		NameIds.Add(string.Empty, 0);
		Cache = new System.Collections.Hashtable();
	}

	internal FormulaEvaluatorBase(int a, int b, int e, EvalContext g, System.Collections.Hashtable r)
	{
		SheetIndex = a;
		Row = b;
		Column = e;
		Context = g;
		NameIds = r;
		if (!r.Contains(string.Empty))
		{
			r.Add(string.Empty, 0);
		}
		Cache = new System.Collections.Hashtable();
	}

	internal EvalContext GetContext()
	{
		return Context;
	}

	internal void SetContext(EvalContext a)
	{
		Context = a;
	}

	public bool Matches(ValueBuffer a, int b)
	{
		CellValue2 value = a.Insert(b, Scratch);
		if (value.akts != ValueKind11.Formula)
		{
			return false;
		}
		// Reaching the own cell during a scan of a range that holds it counts as a hit through
		// Changed but returns false. InProgress is cleared so the cell is counted once.
		if (InProgress && a.Capacity() == Row && a.mwt(b) == Column)
		{
			InProgress = false;
			Changed = true;
			return false;
		}
		// Other formula cells are evaluated on the context's current sheet, which
		// ReferencesReference switches to before scanning.
		if (EvaluateAt(Context.akqf, (FormulaCell2)value.aktt))
		{
			Changed = true;
			return true;
		}
		return false;
	}

	internal abstract bool EvaluateAt(int sheetIndex, FormulaCell2 cell);

	protected abstract object SnapshotState();

	protected abstract object CompactSnapshot(object state);

	protected abstract void RestoreState(object state);

	protected abstract void RestoreStateFor(object state, CellRange6 range);

	protected abstract void StoreResults(long[] ids);

	protected abstract void StoreResults(long[] ids, bool found);

	internal bool ReferencesRange(BinaryReader2 a)
	{
		RangeReferenceFinder finder = new RangeReferenceFinder(this, a);
		a.btxj((IFeatureFlags)finder);
		return finder.Found;
	}

	internal bool ReferencesToken(Cell2 a)
	{
		// All function arguments are visited, and binary operators use | rather than ||, so every
		// subtree runs even after a hit and updates Cache and Changed.
		switch (a.ped())
		{
		case ValueKind4.Function:
		{
			Cell2[] array = ((FormulaFunctionContext)(object)a).bqne();
			if (array == null)
			{
				return false;
			}
			bool result = false;
			foreach (Cell2 child in array)
			{
				if (ReferencesToken(child))
				{
					result = true;
				}
			}
			return result;
		}
		case ValueKind4.Operator:
		{
			if (((Container2)(object)a).zpo())
			{
				return ReferencesToken(((ParseNode)(object)a).zpm());
			}
			ResultFactory op = (ResultFactory)(object)a;
			return ReferencesToken(op.ajsg()) | ReferencesToken(op.ajsi());
		}
		case ValueKind4.Name:
			return ReferencesToken(a.pef(Context));
		case ValueKind4.Reference:
			return ReferencesReference(((ReferenceOperand2)(object)a).bmhx());
		default:
			return false;
		}
	}

	internal bool ReferencesReference(AreaToken a)
	{
		// num stays -1 only for a reference spanning several sheets (bpbd differs from bpbe),
		// which the multi-sheet branch below handles; a null sheet reference or Context.akqg means
		// the current sheet.
		int num = -1;
		CellRef cellRef = a.brjh();
		if (cellRef == null || (object)cellRef == (object)Context.akqg)
		{
			num = Context.akqf;
		}
		else
		{
			if (!Context.akqh.yvu((int)cellRef.bpbc))
			{
				return false;
			}
			if (cellRef.bpbd == cellRef.bpbe)
			{
				num = cellRef.bpbd;
			}
		}
		bool flag = false;
		int originalSheet = Context.akqf;
		if (num > -1)
		{
			if (a.brjw())
			{
				// A single-cell reference to the own cell is an immediate hit; other cells are
				// evaluated without switching sheets.
				if (num == SheetIndex && a.brjj() == Row && a.brjk() == Column)
				{
					return true;
				}
				flag = EvaluateCell(num, a.brjj(), a.brjk());
			}
			else
			{
				CellRange6 range = a.brkc();
				string key = num.ToString() + StringPool.Lookup(-187751250) + FormatRange(range);
				object cached = Cache[key];
				// A missing key falls back to FindEntry, which also accepts an equal range, or a
				// finished range that the requested one lies Inside.
				CacheEntry entry = (cached != null) ? ((CacheEntry)cached) : FindEntry(num, range);
				if (entry != null)
				{
					// A resolved entry replays its saved state, in full when the ranges match
					// exactly and cut to the requested range otherwise. An unresolved entry,
					// including one still being scanned, returns false, which ends recursive
					// cycles.
					if (entry.IsResolved)
					{
						Changed = true;
						if (entry.State != null)
						{
							if (entry.Range.bhma(range))
							{
								RestoreState(entry.State);
							}
							else
							{
								RestoreStateFor(entry.State, range);
							}
						}
						return true;
					}
					return false;
				}
				bool wasInProgress = InProgress;
				// The entry is added before the scan so that any re-entry into the same range
				// finds it and stops.
				entry = new CacheEntry(num, range);
				Cache.Add(key, entry);
				object snapshot = SnapshotState();
				if (num != Context.akqf)
				{
					Context.akqj(num);
				}
				// When the range holds the own cell, the scan runs with InProgress set and the
				// reference counts as a hit whatever the scan finds.
				if (num == SheetIndex && range.bhmd(Row, Column))
				{
					InProgress = true;
					Context.akpt.aifk(range, range.bhlw, range.bhly, this, false, false);
					flag = true;
				}
				else
				{
					InProgress = false;
					bool wasChanged = Changed;
					Changed = false;
					Context.akpt.aifk(range, range.bhlw, range.bhly, this, false, false);
					flag = Changed;
					if (wasChanged)
					{
						Changed = true;
					}
				}
				InProgress = wasInProgress;
				entry.IsEvaluating = false;
				// Only a hit keeps the snapshot taken before the scan, compacted, for later
				// replay.
				if (flag)
				{
					entry.IsResolved = true;
					entry.State = CompactSnapshot(snapshot);
				}
			}
		}
		else
		{
			// Each sheet from num to num12 inclusive is visited. With sheets 2 to 4 and the own
			// cell on sheet 3, sheet 3 counts as a hit and the same cell on sheets 2 and 4 is
			// evaluated.
			num = cellRef.bpbd;
			int num12 = cellRef.bpbe;
			if (a.brjw())
			{
				if (a.brjj() == Row && a.brjk() == Column && SheetIndex >= num && SheetIndex <= num12)
				{
					for (; num <= num12; num++)
					{
						if (num == SheetIndex)
						{
							flag = true;
						}
						else if (EvaluateCell(num, a.brjj(), a.brjk()))
						{
							flag = true;
						}
					}
				}
				else
				{
					for (; num <= num12; num++)
					{
						if (EvaluateCell(num, a.brjj(), a.brjk()))
						{
							flag = true;
						}
					}
				}
			}
			else
			{
				Changed = false;
				InProgress = false;
				CellRange6 range2 = a.brkc();
				string text = FormatRange(range2);
				// flag2 marks the own cell as lying inside the multi-sheet range, which forces a
				// hit for the scan of its own sheet.
				bool flag2 = range2.bhmd(Row, Column) && SheetIndex >= num && SheetIndex <= num12;
				for (; num <= num12; num++)
				{
					string key2 = num.ToString() + StringPool.Lookup(-187751250) + text;
					object cached2 = Cache[key2];
					CacheEntry entry2 = (cached2 != null) ? ((CacheEntry)cached2) : FindEntry(num, range2);
					if (entry2 != null)
					{
						if (entry2.IsResolved)
						{
							if (entry2.State != null)
							{
								if (entry2.Range.bhma(range2))
								{
									RestoreState(entry2.State);
								}
								else
								{
									RestoreStateFor(entry2.State, range2);
								}
							}
							flag = true;
						}
					}
					else
					{
						entry2 = new CacheEntry(num, range2);
						Cache.Add(key2, entry2);
						object snapshot2 = SnapshotState();
						bool wasChanged2 = Changed;
						Changed = false;
						if (num != Context.akqf)
						{
							Context.akqj(num);
						}
						if (flag2 && num == SheetIndex)
						{
							InProgress = true;
							Context.akpt.aifk(range2, range2.bhlw, range2.bhly, this, false, false);
							InProgress = false;
							Changed = true;
						}
						else
						{
							Context.akpt.aifk(range2, range2.bhlw, range2.bhly, this, false, false);
						}
						entry2.IsEvaluating = false;
						if (Changed)
						{
							flag = true;
							entry2.IsResolved = true;
							entry2.State = CompactSnapshot(snapshot2);
						}
						else if (wasChanged2)
						{
							Changed = true;
						}
					}
				}
			}
		}
		// Puts back the sheet that was current on entry, since range scans switch Context to the
		// referenced sheet; the early returns above come before any switch.
		if (Context.akqf != originalSheet)
		{
			Context.akqj(originalSheet);
		}
		if (flag)
		{
			Changed = true;
		}
		return flag;
	}

	private CacheEntry FindEntry(int a, CellRange6 b)
	{
		foreach (CacheEntry value in Cache.Values)
		{
			if (value.SheetIndex != a)
			{
				continue;
			}
			RangeRelation relation = b.bhmb(value.Range);
			if (relation == RangeRelation.Equal)
			{
				return value;
			}
			// An entry still being scanned is reused only for an exact match, so a containing
			// range must be finished before its result is borrowed.
			if (relation == RangeRelation.Inside && !value.IsEvaluating)
			{
				return value;
			}
		}
		return null;
	}

	internal static string FormatRange(CellRange6 a)
	{
		return RangeOps.FormatRange(a.bhlw, a.bhly, a.bhlx, a.bhlz);
	}

	/// <summary>
	/// Looks up row b on sheet a, with Scratch carrying column e; a missing or non-formula cell is
	/// not a hit.
	/// </summary>
	private bool EvaluateCell(int a, int b, int e)
	{
		Scratch.aktq = (short)e;
		CellValue2 value = Context.akqh.ytk[a].opj().aify().bigc.tyd(b, Scratch, 4);
		if (value == null || value.akts != ValueKind11.Formula)
		{
			return false;
		}
		return EvaluateAt(a, (FormulaCell2)value.aktt);
	}

	protected bool EvaluateSubFormula(int a, FormulaCell2 b)
	{
		BinaryReader2 reader = Context.akqo();
		reader.rqh(b.auqj, 0, -1);
		// An empty token stream, or a btya value of 2, gives false.
		if (!reader.btxy() || reader.btya() == 2)
		{
			return false;
		}
		long[] array = null;
		// With a btya value of 1 the formula must be a single area token (a further token returns
		// false). The defined name at that token's position must exist and pass kzm.
		if (reader.btya() == 1)
		{
			AreaToken token = reader.rqq();
			if (reader.btxy())
			{
				return false;
			}
			DefinedName name = b.auqp(Context.akqh.ytk[a].opj(), token.brjj(), token.brjk());
			if (name == null || !name.kzm())
			{
				return false;
			}
			if (name.auqt())
			{
				CellRange6 range = name.bnmh();
				// One slot per cell of the name's range (rows times columns). Each collected value
				// is turned into a long id with its sheet through FormulaCell2.auqp and passed to
				// StoreResults, once before the walk and once with its outcome.
				int[] array2 = new int[range.bhmh() * range.bhmg()];
				FormulaReferenceCollector collector = new FormulaReferenceCollector(array2);
				Context.akqh.ytk[a].opj().aifk(range, range.bhlw, range.bhly, (IMatchTest)collector, false, false);
				array = new long[array2.Length];
				for (int i = 0; i < array2.Length; i++)
				{
					array[i] = FormulaCell2.auqp(a, array2[i]);
				}
				StoreResults(array);
				b = name;
			}
			reader.rqh(((FormulaCell4)(object)name).GetTokens(), 0, -1);
		}
		EvalContext previous = Context;
		// The walk runs under a new EvalContext built from the current one, switched to sheet a
		// and given b; the previous context object is put back afterwards.
		Context = new EvalContext(Context);
		if (a != Context.akqf)
		{
			Context.akqj(a);
		}
		Context.aisw(b);
		bool flag = ReferencesRange(reader);
		if (array != null)
		{
			StoreResults(array, flag);
		}
		Context = previous;
		return flag;
	}

	/// <summary>
	/// True when the cell lies in a finished entry on that sheet, or in two or more entries; a
	/// single entry still being scanned is not enough.
	/// </summary>
	protected bool HasPendingEntry(int a, int b, int e)
	{
		bool flag = false;
		foreach (CacheEntry value in Cache.Values)
		{
			if (value.SheetIndex != a)
			{
				continue;
			}
			if (value.Range.bhmd(b, e))
			{
				if (flag || !value.IsEvaluating)
				{
					return true;
				}
				flag = true;
			}
		}
		return false;
	}
}
