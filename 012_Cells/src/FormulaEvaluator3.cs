/*
 * Evaluates formula cells across a range while temporarily swapping engine state. EvaluationScope
 * saves the engine's value slots, stamp and the tracker fields mug, muh, mub and muc, installs
 * this evaluator's offsets and caches, and on Dispose puts the saved values back. ApplyLayout
 * wraps each call in such a scope and then either scans the range through akpt.aifk or runs
 * Evaluate. Evaluate loads a row through LoadRow and ResolveValue, and StoreResult writes the
 * value into the cell. ResolveValue evaluates stored formulas in a nested EvalContext and checks
 * the result against the start and end LiveSetTrackers with DependsOn.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Diagnostics;

internal sealed class FormulaEvaluator3 : ScaledBarBase
{
	/// <summary>
	/// Each scope captures the engine and tracker state in its constructor and writes it back in
	/// Dispose, so every scope must be disposed once, after the evaluation it wraps.
	/// </summary>
	private sealed class EvaluationScope : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly FormulaEvaluator3 owner;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ValueSlot[][] savedSlots;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly short savedStamp;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly long savedStartTicks;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly long savedEndTicks;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Hashtable savedPrimary;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Hashtable savedSecondary;
		/// <summary>
		/// All saved fields are read before any tracker field is overwritten, because Dispose can
		/// only restore what is captured here.
		/// </summary>
		internal EvaluationScope(FormulaEvaluator3 evaluator)
		{
			owner = evaluator;
			FormulaContext engine = evaluator.HostPlot.Engine;
			CellTracker tracker = engine.CellTracker;
			savedSlots = engine.ValueSlots;
			savedStamp = engine.CurrentStamp;
			savedStartTicks = tracker.mug;
			savedEndTicks = tracker.muh;
			savedPrimary = tracker.mub;
			savedSecondary = tracker.muc;
			tracker.mue = (evaluator.HasStartOffset ? true : false);
			tracker.muf = (evaluator.HasEndOffset ? true : false);
			tracker.mug = evaluator.StartOffsetTicks;
			tracker.muh = evaluator.EndOffsetTicks;
			tracker.mub = evaluator.primaryCache;
			tracker.muc = evaluator.secondaryCache;
			// The engine's ValueSlots are replaced only when they differ from this evaluator's
			// groups. cellGroups is created on the first scope, with one entry per sheet, and is
			// then reused by later scopes.
			if (savedSlots == null || savedSlots != owner.cellGroups)
			{
				if (owner.cellGroups == null)
				{
					owner.cellGroups = new ValueSlot[engine.Sheets.Count][];
					// When tracing is on, the entries of mud are copied into the parallel arrays
					// savedKeys and savedValues, tracing is switched off and the table is cleared,
					// so evaluation starts from an empty table. This snapshot is taken only when
					// cellGroups is first created.
					if (engine.IsTracing)
					{
						Hashtable tracked = engine.CellTracker.mud;
						owner.savedKeys = new object[tracked.Count];
						owner.savedValues = new object[owner.savedKeys.Length];
						int num = 0;
						foreach (object current in tracked.Keys)
						{
							owner.savedKeys[num] = current;
							owner.savedValues[num] = tracked[current];
							num++;
						}
						engine.IsTracing = false;
						tracked.Clear();
					}
				}
				engine.ValueSlots = owner.cellGroups;
			}
		}
		/// <summary>
		/// Dispose sets mue and muf from whether the saved caches are non-null, not from the flag
		/// values held before the scope.
		/// </summary>
		public void Dispose()
		{
			FormulaContext engine = owner.HostPlot.Engine;
			CellTracker tracker = engine.CellTracker;
			engine.ValueSlots = savedSlots;
			engine.CurrentStamp = savedStamp;
			tracker.mug = savedStartTicks;
			tracker.muh = savedEndTicks;
			tracker.mue = (savedPrimary != null);
			tracker.muf = (savedSecondary != null);
			tracker.mub = savedPrimary;
			tracker.muc = savedSecondary;
			// While bdye is 1 or more, the slot values are not written back into the sheet cells.
			if (owner.bdye >= 1)
			{
				return;
			}
			// Each non-null slot j of sheet i is restored into cell j of that sheet's collection,
			// so slot and cell indexes must stay aligned.
			for (int i = 0; i < owner.cellGroups.Length; i++)
			{
				if (owner.cellGroups[i] != null)
				{
					CellCollection3 cells = engine.Sheets[i].opj().aier;
					ValueSlot[] array = owner.cellGroups[i];
					for (int j = 0; j < array.Length; j++)
					{
						if (array[j] != null)
						{
							array[j].Restore(cells[j]);
						}
					}
				}
			}
			if (!engine.IsTracing)
			{
				return;
			}
			// The table is cleared before the snapshot is re-added, so the Hashtable.Add calls
			// cannot hit duplicate keys. With no snapshot, tracing is switched off instead.
			engine.CellTracker.mud.Clear();
			if (owner.savedKeys == null)
			{
				engine.IsTracing = false;
				return;
			}
			object[] keys = owner.savedKeys;
			object[] values = owner.savedValues;
			Hashtable tracked = engine.CellTracker.mud;
			for (int i = 0; i < keys.Length; i++)
			{
				tracked.Add(keys[i], values[i]);
			}
		}
	}
	/// <summary>
	/// Passed to akpt.aifk as the match test. The copy constructor carries over the positions and
	/// both pass flags but gets a fresh buffer.
	/// </summary>
	private sealed class EvaluationContext : IMatchTest
	{
		private readonly CellValue2 buffer = new CellValue2();
		private readonly FormulaEvaluator3 owner;
		private bool firstPass = true;
		private bool secondPass = true;
		internal int sheetIndex;
		internal int columnIndex;
		internal EvaluationContext(FormulaEvaluator3 evaluator)
		{
			// sheetIndex starts from LastColumn. Evaluate compares it with cell.auqm to decide
			// whether a row must be loaded.
			sheetIndex = evaluator.LastColumn;
			owner = evaluator;
		}
		internal EvaluationContext(FormulaEvaluator3.EvaluationContext other)
		{
			owner = other.owner;
			sheetIndex = other.sheetIndex;
			columnIndex = other.columnIndex;
			firstPass = other.firstPass;
			secondPass = other.secondPass;
		}
	}
	private FormulaEvaluator3.EvaluationContext context;
	private readonly LiveSetTracker startTracker;
	private readonly LiveSetTracker endTracker;
	/// <summary>
	/// Holds one slot array per sheet. EvaluationScope installs it as the engine's ValueSlots and
	/// restores from it on Dispose.
	/// </summary>
	internal ValueSlot[][] cellGroups;
	internal object[] savedKeys;
	internal object[] savedValues;
	internal Cell2 currentResult;
	internal Cell2 blankResult;
	/// <summary>
	/// Indexed by cell.auqn - LastRow, with bounds.bhmh() + 1 entries.
	/// </summary>
	internal readonly Cell2[] valueSlots;
	internal readonly Hashtable primaryCache;
	internal readonly Hashtable secondaryCache;
	/// <summary>
	/// Counter that NextStamp increments and copies into the engine's CurrentStamp.
	/// </summary>
	private short stamp;
	internal FormulaEvaluator3(CellRange5 range, EvalContext evalContext) : base(range, evalContext)
	{
		CellRange6 bounds = range.bnmh();
		Cell2[] slots = new Cell2[bounds.bhmh() + 1];
		valueSlots = slots;
		object[] items = valueSlots;
		// Every slot starts as the shared sentinel, so StoreResult never reads a null slot.
		ArrayHelper.Fill(items, 0, valueSlots.Length, ArgumentSentinels.Instance);
		currentResult = ArgumentSentinels.Instance;
		context = new FormulaEvaluator3.EvaluationContext(this);
		blankResult = ArgumentSentinels.Instance;
		// Trackers and caches exist only for the offsets that are present. ResolveValue checks the
		// same flags before it touches a tracker.
		if (HasStartOffset)
		{
			primaryCache = new Hashtable();
			startTracker = new LiveSetTracker(evalContext.SheetIndex, range.StartColumn, range.StartRow, HostPlot, primaryCache);
		}
		else
		{
			primaryCache = null;
			startTracker = null;
		}
		if (HasEndOffset)
		{
			secondaryCache = new Hashtable();
			endTracker = new LiveSetTracker(evalContext.SheetIndex, range.EndColumn, range.EndRow, HostPlot, secondaryCache);
			return;
		}
		secondaryCache = null;
		endTracker = null;
	}
	internal override void ApplyLayout(FormulaCell2 cell)
	{
		FormulaEvaluator3.EvaluationScope scope = new FormulaEvaluator3.EvaluationScope(this);
		HostPlot.Engine.RecordSlotValue(HostPlot.SheetIndex, cell);
		try
		{
			// The visible path shrinks bhly and bhlw by one and scans that range through aifk with
			// both flags false, without calling Evaluate.
			if (IsVisible)
			{
				CellRange6 range = CellRange6.bhmg(bdyd);
				range.bhly--;
				range.bhlw--;
				HostPlot.akpt.aifk(range, range.bhlw, range.bhly, context, false, false);
				return;
			}
			// A re-entrant call runs against a copy of HostPlot and restores HostPlot and
			// currentResult afterwards, so the outer evaluation keeps its state.
			if (IsPending)
			{
				EvalContext savedContext = HostPlot;
				Cell2 savedResult = currentResult;
				HostPlot = new EvalContext(HostPlot);
				if (IsVisible)
				{
					IsVisible = false;
					FirstIndex = context.sheetIndex;
					FirstRow = context.columnIndex;
					context = new FormulaEvaluator3.EvaluationContext(context);
					HostPlot.akpt.aifk(bdyd, bdyd.bhlx, bdyd.bhlz, context, true, true);
				}
				else
				{
					Evaluate(cell);
					bdye--;
				}
				HostPlot = savedContext;
				currentResult = savedResult;
				return;
			}
			// The outermost call sets IsPending so that nested calls take the branch above. The
			// finally clears it even when Evaluate throws.
			IsPending = true;
			try
			{
				Evaluate(cell);
			}
			finally
			{
				IsPending = false;
			}
			bdye--;
		}
		finally
		{
			scope.Dispose();
		}
	}
	/// <summary>
	/// Returns false for a missing key or amyy and true for SatisfiedMarker. For a long[] entry, it
	/// returns false when entry[0] already equals marker. Otherwise it returns true and, if update
	/// is set, stores the marker. Example: with entry[0] = 3, marker 4 and update set, the first
	/// call stores 4 and returns true, and a second call returns false. The key is looked up as a
	/// boxed long, so entries stored under int keys are not found.
	/// </summary>
	internal static bool CheckAndMark(long key, Hashtable table, int marker, bool update)
	{
		object obj = table[key];
		if (obj == null)
		{
			return false;
		}
		if (obj == LiveSetTracker.amyy)
		{
			return false;
		}
		if (obj == LiveSetTracker.SatisfiedMarker)
		{
			return true;
		}
		long[] entry = (long[])obj;
		if (entry[0] == marker)
		{
			return false;
		}
		if (update)
		{
			entry[0] = marker;
		}
		return true;
	}
	private void Evaluate(FormulaCell2 cell)
	{
		// A different row index forces a reload through LoadRow without advancing the stamp.
		// Otherwise the cached currentResult is mapped at EndOffsetTicks again.
		if (context.sheetIndex != cell.auqm)
		{
			ValueBuffer row = HostPlot.akpt.aify().bigc.tyd(cell.auqm);
			LoadRow(row, false);
		}
		else
		{
			currentResult.IsCompatible(HostPlot, 1);
			HostPlot.Engine.SetCellMapping(EndOffsetTicks, HostPlot.akqp(currentResult));
		}
		StoreResult(cell);
	}
	/// <summary>
	/// The slot index is cell.auqn - LastRow. Example: with LastRow 10 and auqn 13 it reads slot 3,
	/// so auqn must stay within LastRow through LastRow + bhmh(). The extended case writes
	/// blankResult, the start-offset case writes currentResult and the default case writes the slot
	/// itself.
	/// </summary>
	internal void StoreResult(FormulaCell2 cell)
	{
		if (IsExtended)
		{
			Cell2 slot = valueSlots[cell.auqn - LastRow];
			slot.IsCompatible(HostPlot, 1);
			HostPlot.Engine.SetCellMapping(StartOffsetTicks, HostPlot.akqp(slot));
			blankResult.IsCompatible(HostPlot, 1);
			// The stack check runs before the cell is written, so an overflow leaves the cell
			// unchanged.
			EnsureStackSpace(cell);
			cell.auqp(HostPlot.akqp(blankResult), HostPlot);
		}
		else if (HasStartOffset)
		{
			HostPlot.bkye = cell.auqm;
			Cell2 slot2 = valueSlots[cell.auqn - LastRow];
			slot2.IsCompatible(HostPlot, 1);
			HostPlot.Engine.SetCellMapping(StartOffsetTicks, HostPlot.akqp(slot2));
			currentResult.IsCompatible(HostPlot, 1);
			EnsureStackSpace(cell);
			cell.auqp(HostPlot.akqp(currentResult), HostPlot);
		}
		else
		{
			HostPlot.bkyf = cell.auqn;
			Cell2 slot3 = valueSlots[cell.auqn - LastRow];
			slot3.IsCompatible(HostPlot, 1);
			EnsureStackSpace(cell);
			cell.auqp(HostPlot.akqp(slot3), HostPlot);
		}
		HostPlot.Engine.RecordSlotValue(HostPlot.SheetIndex, cell);
	}
	private void EnsureStackSpace(FormulaCell2 cell)
	{
		// Needs room for five more entries. Example: with StackTop 96 and StackLimit 100, 101 >
		// 100, so the cell is removed from the stack and CycleException2 is thrown.
		if (HostPlot.Engine.StackTop + 5 > HostPlot.Engine.StackLimit)
		{
			HostPlot.Engine.RemoveFromStack(FormulaCell2.auqp(HostPlot.SheetIndex, cell.auqi));
			throw new CycleException2();
		}
	}
	/// <summary>
	/// Walks the token tree recursively. It returns true when a reference hits the tracker's cell
	/// or range, or when any function is RAND, NOW or RANDBETWEEN. Only tokens that return false
	/// reach Apply(false).
	/// </summary>
	private bool DependsOn(Cell2 token, FormulaEvaluatorBase tracker)
	{
		switch (token.Kind())
		{
		case ValueKind4.Operator:
			if (((Container2)token).IsConstant2())
			{
				if (DependsOn(((ParseNode)token).zpm(), tracker))
				{
					return true;
				}
				break;
			}
			// The non-short-circuit | visits both operands even when the left one already matches.
			if (DependsOn(((ResultFactory)token).GetLeft(), tracker) | DependsOn(((ResultFactory)token).GetRight(), tracker))
			{
				return true;
			}
			break;
		case ValueKind4.Function:
		{
			FormulaFunctionContext function = (FormulaFunctionContext)token;
			Cell2[] arguments = function.bqne();
			if (arguments != null)
			{
				// The loop visits every argument instead of stopping at the first match, so each
				// one is walked.
				bool flag = false;
				Cell2[] array = arguments;
				for (int i = 0; i < array.Length; i++)
				{
					Cell2 argument = array[i];
					if (DependsOn(argument, tracker))
					{
						flag = true;
					}
				}
				if (flag)
				{
					return true;
				}
			}
			switch (function.bqnb().bupb())
			{
			case FunctionId.RAND:
			case FunctionId.NOW:
			case FunctionId.RANDBETWEEN:
				return true;
			}
			break;
		}
		case ValueKind4.Reference:
		{
			AreaToken area = ((ReferenceOperand2)token).bmhx();
			CellRef sheet = area.brjh();
			// A match needs brjw() to hold, the sheet to be absent or the current range, and the
			// row and column to equal the tracker's.
			if (area.brjw() && (sheet == null || sheet == HostPlot.CurrentRange) && area.brjj() == tracker.GetRow() && area.brjk() == tracker.GetColumn())
			{
				return true;
			}
			if (tracker.ReferencesReference(area))
			{
				return true;
			}
			break;
		}
		}
		token.Apply(false);
		return false;
	}
	internal Cell2 ResolveValue(int index, CellValue2 value)
	{
		// Non-formula values are converted directly and skip the dependency checks.
		if (value.akts != ValueKind11.Formula)
		{
			return ValueFactory2.ConvertByValueType(value.akts, value.aktt);
		}
		EvalContext savedContext = HostPlot;
		HostPlot = new EvalContext(HostPlot);
		FormulaCell2 formula = (FormulaCell2)value.aktt;
		HostPlot.aisw(formula);
		Cell2 result = formula.auqp(HostPlot, true);
		// Each tracker is cleared and pointed at the nested context before the check, then reset
		// to the saved context. A frame is drained only when the result depends on the tracker.
		if (HasStartOffset)
		{
			startTracker.ClearFrames();
			startTracker.SetContext(HostPlot);
			if (DependsOn(result, startTracker))
			{
				startTracker.DrainFrame();
			}
			startTracker.SetContext(savedContext);
		}
		if (HasEndOffset)
		{
			endTracker.ClearFrames();
			endTracker.SetContext(HostPlot);
			if (DependsOn(result, endTracker))
			{
				endTracker.DrainFrame();
			}
			endTracker.SetContext(savedContext);
		}
		HostPlot = savedContext;
		return result;
	}
	internal bool LoadRow(ValueBuffer row, bool advanceStamp)
	{
		// mwu returns -1 when the row has no entry for LastRow, and currentResult then becomes the
		// sentinel.
		int num = row.mwu(LastRow);
		if (num > -1)
		{
			CellValue2 value = row.Extract(num, new CellValue2(), 5);
			currentResult = ResolveValue(row.Capacity(), value);
			if (IsExtended || HasEndOffset)
			{
				// The stamp advances at most once per request: the flag is cleared after NextStamp
				// and returned, so the caller can see whether it was used.
				if (advanceStamp && !currentResult.IsResolved())
				{
					NextStamp();
					advanceStamp = false;
				}
				HostPlot.Engine.SetCellMapping(EndOffsetTicks, HostPlot.akqp(currentResult));
			}
		}
		else
		{
			currentResult = ArgumentSentinels.Instance;
			if (IsExtended || HasEndOffset)
			{
				HostPlot.Engine.SetCellMapping(EndOffsetTicks, currentResult);
			}
		}
		return advanceStamp;
	}
	internal void NextStamp()
	{
		stamp += 1;
		HostPlot.Engine.CurrentStamp = stamp;
	}
}
