using System;
using System.Collections;
using System.Diagnostics;
using System.Text;

/// <summary>
/// Evaluation context bound to one sheet at a time. Engine holds the stack, options and journal,
/// and it may be shared by several contexts, including every copy made by the copy constructor.
/// </summary>
internal sealed class EvalContext : EvalContext2
{
	[Tracked]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Worksheet2 addr;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsReady = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsArrayFormula;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsDirty;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsVolatile;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsCalculated;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsDeferred;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsEvaluating;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsFrozen;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool PropagateErrors;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CellFlags3 ResultFlags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CellRange6 RangeMode = CellRange6.Empty;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int SheetIndex = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CellRef CurrentRange;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal FormulaContext Engine;

	/// <summary>Constructs a new calc context.</summary>
	/// <param name='workbook'>the workbook</param>
	/// <param name='kind'>the context kind</param>
	/// <param name='options'>the calculation options</param>
	public EvalContext(Workbook workbook, ContextKind kind, CalculationOptions options)
	{
		// With no sheet given, Sheet stays unset, SheetIndex stays -1 and CurrentRange comes from
		// the engine.
		Engine = new FormulaContext(workbook, kind, options);
		CurrentRange = Engine.FindSameSheetRef();
	}

	/// <summary>Constructs a new calc context.</summary>
	public EvalContext(Worksheet3 src, ContextKind kind, CalculationOptions options)
	{
		Engine = new FormulaContext(src.GetWorkbook(), kind, options);
		SetSheet(src);
	}

	/// <summary>Copy constructor.</summary>
	/// <param name='eng'>the context to copy</param>
	public EvalContext(EvalContext eng)
	{
		// Engine is shared, not copied. Disposing any copy disposes the engine under all of them.
		// IsFrozen, PropagateErrors and ResultFlags are not copied and start at their defaults in
		// the copy.
		CopyState(eng);
		addr = eng.addr;
		IsArrayFormula = eng.IsArrayFormula;
		IsDirty = eng.IsDirty;
		IsVolatile = eng.IsVolatile;
		IsCalculated = eng.IsCalculated;
		IsDeferred = eng.IsDeferred;
		IsEvaluating = eng.IsEvaluating;
		RangeMode = eng.RangeMode;
		SheetIndex = eng.SheetIndex;
		CurrentRange = eng.CurrentRange;
		Engine = eng.Engine;
	}

	/// <summary>Constructs a context on a shared formula context.</summary>
	/// <param name='wbk'>the formula context</param>
	internal EvalContext(FormulaContext wbk)
	{
		// No sheet is bound here, so SheetIndex stays -1 until SetSheet is called.
		Engine = wbk;
		CurrentRange = wbk.FindSameSheetRef();
	}

	/// <summary>Constructs a context on a shared formula context.</summary>
	/// <param name='sht'>the first sheet</param>
	/// <param name='wbk'>the formula context</param>
	internal EvalContext(Worksheet3 sht, FormulaContext wbk)
	{
		Engine = wbk;
		SetSheet(sht);
	}

	/// <summary>Removes context from memory.</summary>
	public override void Dispose()
	{
		base.Dispose();

		addr = null;
		CurrentRange = null;

		// Engine is cleared after disposal, so a repeated Dispose does not dispose it again.
		if (Engine != null) {
			Engine.Dispose();
			Engine = null;
		}
	}

	public override ValueKind10 Kind()
	{
		return ValueKind10.Array;
	}

	public override bool IsNone()
	{
		return Engine.CalcMode == 0;
	}

	public override bool IsSingle()
	{
		return Engine.IsLegacyFormat;
	}

	public override Workbook Workbook()
	{
		return Engine.Workbook;
	}

	public override Workbook3 Sheets()
	{
		return Engine.Sheets;
	}

	public override void ResetToDefault()
	{
		// Sheet binding and Engine are kept; only the per-formula flags are cleared.
		base.ResetToDefault();

		IsArrayFormula = false;
		IsDirty = false;
		IsVolatile = false;
		RangeMode = CellRange6.Empty;
		IsCalculated = false;
		IsDeferred = false;
		ResultFlags = CellFlags3.None;
	}

	public override void ResetToDefault(FormulaCell2 cell)
	{
		base.ResetToDefault(cell);

		IsArrayFormula = cell.IsArrayMember();
	}

	public EvalContext CloneIfNeeded()
	{
		// Returns this only when it is already an array formula and its range is not from a saved
		// sheet; every other path returns a copy with IsArrayFormula set.
		if (IsArrayFormula == true) {
			if (RangeMode.IsFromSavedSheet() == true) {
				EvalContext clone = new EvalContext(this);
				// Covers the current cell plus two more rows and columns: at Row 4, Column 2 this
				// passes 4, 2, 6, 4.
				clone.RangeMode = CellRange6.Create(Row, Column, Row + 2, Column + 2);

				if (IsVolatile == true) {
					clone.UpdateResultFlags();
				}

				return clone;
			}

			return this;
		}

		EvalContext clone2 = new EvalContext(this);
		clone2.IsArrayFormula = true;

		// A volatile context gets its flags recomputed only when the range is kept as is.
		if (RangeMode.IsRelative() == true || RangeMode.IsFromSavedSheet() == true) {
			clone2.RangeMode = CellRange6.Create(Row, Column, Row + 2, Column + 2);
		} else if (IsVolatile == true) {
			clone2.UpdateResultFlags();
		}

		return clone2;
	}

	/// <summary>Sets the sheet to use context for; sets up block cache.</summary>
	/// <param name='sht'>the sheet</param>
	public override void SetSheet(Worksheet3 sht)
	{
		// Compared by reference. The same sheet keeps the cached cells and CurrentRange.
		if ((object)sht == Sheet) {
			return;
		}

		Sheet = sht;
		SheetIndex = sht.GetIndex();

		CurrentRange = Engine.GetCellRef(SheetIndex);

		addr = sht.GetCells();
	}

	/// <summary>Sets the sheet to use context for; sets up block cache.</summary>
	/// <param name='id'>the sheet id</param>
	public void SetSheet(int id)
	{
		// Compared by index, unlike the overload above. The initial -1 never matches a real sheet.
		if (id == SheetIndex) {
			return;
		}

		SheetIndex = id;
		Sheet = Engine.Sheets[id];
		CurrentRange = Engine.GetCellRef(SheetIndex);
		addr = Sheet.GetCells();
	}

	/// <summary>Updates the result flags based on the range.</summary>
	public void UpdateResultFlags()
	{
		if (Engine.UsesDependencyTracking) {
			ResultFlags = CellFlags3.None;
		}

		// A location error takes priority over a name error.
		if (RangeMode.IsLocationInvalid() == true) {
			ResultFlags = CellFlags3.GridLocation;
		} else if (RangeMode.IsNameInvalid() == true) {
			ResultFlags = CellFlags3.GridName;
		} else {
			ResultFlags = CellFlags3.Ok;
		}
	}

	/// <summary>Merges the given flags into the result flags.</summary>
	/// <param name='error'>the flags</param>
	public void MergeResultFlags(CellFlags3 error)
	{
		// Unchanged when every bit of ResultFlags is also set in error. Otherwise an Ok result
		// takes error as is and any other result drops to None.
		if ((error & ResultFlags) == ResultFlags) {
			return;
		}

		if (ResultFlags == CellFlags3.Ok) {
			ResultFlags = error;
		} else {
			ResultFlags = CellFlags3.None;
		}
	}

	/// <returns>a bool</returns>
	public bool HasValidValue()
	{
		// False whenever the sheet has no overlaps. For a cell context the current cell must also
		// be of Overlap kind.
		if (Sheet.HasOverlaps() == true) {
			if (ContextType == Context2.Cell) {
				return ((Cell4)Current).Kind == CellKind7.Overlap;
			}

			return true;
		}

		return false;
	}

	/// <summary>Is the logged location the current cell?</summary>
	/// <returns>true if it matches</returns>
	public bool IsSameCell()
	{
		if (Engine.FormulaOptions.Journal.SheetIndex == SheetIndex) {
			if (Engine.FormulaOptions.Journal.Row == Row) {
				if (Engine.FormulaOptions.Journal.Column == Column) {
					return true;
				}
			}
		}

		return false;
	}

	internal FormatOptions2 GetCachedResolver()
	{
		// One resolver per engine, created on first use and reused. Each call overwrites its
		// state, so an earlier result must not be kept across calls.
		if (Engine.Tracer == null) {
			Engine.Tracer = new FormatOptions2(Engine.Workbook, ParseMode2.Array);
		}

		Engine.Tracer.CopyState(this);
		Engine.Tracer.IsLocked = false;
		return Engine.Tracer;
	}

	internal FormulaParser GetCachedVisitor()
	{
		// Same single-instance reuse as GetCachedResolver; IsNested is also reset on each call.
		if (Engine.Scope == null) {
			Engine.Scope = new FormulaParser(Engine.Workbook, ParseMode2.Array, false);
		}

		Engine.Scope.CopyState(this);
		Engine.Scope.IsLocked = false;
		Engine.Scope.IsNested = false;
		return Engine.Scope;
	}

	internal BinaryReader2 CreateEmptyResult()
	{
		if (Engine.IsLegacyFormat == true) {
			return new LegacyWriteStrategy();
		}

		return new DefaultWriteStrategy();
	}

	internal NumberValue ToNumberValue(DateTime date)
	{
		// The serial depends on whether the workbook uses the 1904 date system.
		return new NumberValue(DateConverter.ToSerial(date, Engine.UsesDate1904));
	}

	internal double ToSerial(DateTime date)
	{
		return DateConverter.ToSerial(date, Engine.UsesDate1904);
	}

	internal bool IsValidSerial(double d)
	{
		// Valid serials run from zero inclusive up to DateSerialOffset exclusive.
		if (d >= 0 && d < Engine.DateSerialOffset) {
			return true;
		}

		return false;
	}

	internal DateTime FromSerial(double d)
	{
		if (NumericText.IsNormalDouble(d) == true) {
			return Engine.DateEpoch;
		}

		return DateConverter3.FromSerial(d, Engine.UsesDate1904);
	}

	/// <summary>Makes a string reference.</summary>
	/// <returns>a string</returns>
	internal string FormatAddress()
	{
		return DateConverter3.ToAddress(Row, Column);
	}

	/// <summary>Determines if the passed reference is used by this context.</summary>
	/// <param name='cellRef'>a reference</param>
	/// <returns>true if match</returns>
	internal bool IsOwnRef(CellRef cellRef)
	{
		// The reference must start and end on this context's sheet before its module is checked.
		if (cellRef.TableIndex == SheetIndex) {
			if (cellRef.RowIndex == SheetIndex) {
				return Engine.IsInCurrentSheet(cellRef.ModuleIndex);
			}
		}

		return false;
	}

	/// <summary>Fetches a source sheet if the reference lies on a single sheet.</summary>
	/// <param name='index'>the index of the reference to look up</param>
	/// <returns>a sheet or null</returns>
	internal Worksheet3 GetAnchorSheet(int index)
	{
		RefTable block = Engine.Sheets.GetRefTable();
		if (index >= block.Count) {
			return null;
		}

		// Null unless the block is a table and the reference starts and ends on the same sheet.
		CellRef location = block[index];

		if (Engine.Sheets.GetBlocks()[location.ModuleIndex].IsTable() == false) {
			return null;
		}

		if (location.TableIndex != location.RowIndex) {
			return null;
		}

		return Engine.Sheets[location.TableIndex];
	}

	/// <summary>
	/// Pops encoded cell positions off the engine stack and recalculates them with a copy, so this
	/// context's sheet and flags are left alone. The loop runs at least once and stops when
	/// StackTop falls below CurrentMark.
	/// </summary>
	private void RecalculateStack()
	{
		EvalContext d = new EvalContext(this);
		int trapCheck = Engine.ExpandStack();
		do {
			long pos = Engine.PopLongValue();
			Worksheet3 s = Engine.Sheets[FormulaCell2.GetSheetIndex(pos)];
			FormulaCell2 a = s.GetCells().Cells[FormulaCell2.GetCellIndex(pos)];
			// Cells in state 2 are skipped; any other cell is reset to state 0 before it is
			// recalculated.
			if (a.GetState() != 2) {
				a.SetState(0);
				if ((object)s != d.Sheet) {
					d.SetSheet(s);
				}

				try {
					// Reset for every cell, since a previous calculation may have cleared it.
					d.IsReady = true;
					a.Calculate(d);
				} catch (CycleException2) {
					// A fresh cycle grows the stack again; MarkDepth is later set one above the
					// last such value.
					trapCheck = Engine.ExpandStack();
				}
			}
			Engine.StackLimit--;
		} while (Engine.StackTop >= Engine.CurrentMark);
		Engine.ResetStackLimit();
		Engine.MarkDepth = trapCheck + 1;
	}

	/// <summary>Calculates the given cell.</summary>
	/// <param name='loc'>the cell</param>
	internal void Evaluate(FormulaCell2 loc)
	{
		// The cell is recorded before calculation, so it is tracked even when calculation fails.
		if (Engine.UsesDependencyTracking == true) {
			addr.Cells.Tracker.Record(loc);
		}

		// Errors are held and rethrown after the handlers. Interrupted errors are always rethrown,
		// even with ContinueOnError. Other exceptions become Formula-kind errors.
		bool loaded = false;
		FormulaException pending = null;
		try {
			IsReady = true;
			IsEvaluating = false;
			loc.Calculate(this);
		} catch (CycleException2) {
			loaded = true;
		} catch (FormulaException error) {
			if (Engine.FormulaOptions.ContinueOnError == true && error.GetKind() != ErrorKind.Interrupted) {
				LogError(error);
			} else {
				pending = error;
			}
		} catch (Exception e) {
			if (Engine.FormulaOptions.ContinueOnError == true) {
				LogError(e);
			} else {
				if (ErrorLogger.IsEnabled() == true) {
					ErrorLogger.Report(e);
				}

				pending = new FormulaException(ErrorKind.Formula, FormatMessage(ErrorLogger.GetMessage(e)));
			}
		}

		if (pending != null) {
			throw pending;
		}

		// Unlike EvaluateCell, the cell is not calculated again after the stack is recalculated.
		if (loaded == true) {
			RecalculateStack();
		}
	}

	/// <summary>Evaluates a formula from its encoded bytes.</summary>
	internal Cell2 EvaluateBytes(byte[] data, int rowOffset, int colOffset)
	{
		try {
			return ControlLookup.CreateFromBytes(this, data, rowOffset, colOffset);
		} catch (CycleException2) {
			RecalculateStack();
			// Each retry is a recursive call, so repeated cycles deepen the call stack.
			return EvaluateBytes(data, rowOffset, colOffset);
		} catch (FormulaException error) {
			if (Engine.FormulaOptions.ContinueOnError == true && error.GetKind() != ErrorKind.Interrupted) {
				LogError(error);
			} else {
				throw error;
			}
		} catch (Exception e) {
			if (Engine.FormulaOptions.ContinueOnError == true) {
				LogError(e);
			} else {
				if (ErrorLogger.IsEnabled() == true) {
					ErrorLogger.Report(e);
				}

				throw new FormulaException(ErrorKind.Formula, FormatMessage(ErrorLogger.GetMessage(e)));
			}
		}

		// Null is returned only after an error was logged under ContinueOnError.
		return null;
	}

	/// <summary>Evaluates the given value.</summary>
	/// <param name='u'>the value</param>
	internal Cell2 EvaluateCell(Cell2 u)
	{
		try {
			return u.Evaluate(this);
		} catch (CycleException2) {
			RecalculateStack();
			return EvaluateCell(u);
		} catch (FormulaException error) {
			if (Engine.FormulaOptions.ContinueOnError == true && error.GetKind() != ErrorKind.Interrupted) {
				LogError(error);
			} else {
				throw error;
			}
		} catch (Exception e) {
			if (Engine.FormulaOptions.ContinueOnError == true) {
				LogError(e);
			} else {
				if (ErrorLogger.IsEnabled() == true) {
					ErrorLogger.Report(e);
				}

				throw new FormulaException(ErrorKind.Formula, FormatMessage(ErrorLogger.GetMessage(e)));
			}
		}

		return null;
	}

	/// <summary>Resolves the value, recovering from circular references.</summary>
	/// <param name='u'>the value</param>
	internal Cell2 EvaluateWithRecovery(Cell2 u)
	{
		// Constants are returned as is, and values that cannot recover are resolved without any
		// unwinding.
		if (u.IsConstant() == true) {
			return u;
		}

		if (u.IsRecoverable(this, false) == false) {
			return u.Resolve(this);
		}

		// Saved so that a circular reference can unwind the stack to this point.
		int savesp = Engine.StackTop;
		int savefp = Engine.StackLimit;
		CircularReferenceException ez = null;
		Cell2 result;
		try {
			result = u.Resolve(this);
			return result;
		} catch (CycleException2) {
		} catch (CircularReferenceException ue) {
			Engine.UnwindTo(savesp, savefp);

			// With PropagateErrors the error is rethrown. Otherwise it is resolved once more with
			// tracking switched off.
			if (PropagateErrors == true) {
				ez = ue;
			} else {
				if (ErrorLogger.IsEnabled() == true) {
					ErrorLogger.Write(ue.Detail);
				}

				Engine.FormulaOptions.SetTracking(false);
				try {
					Cell2 result2 = u.Resolve(this);
					return result2;
				} finally {
					Engine.FormulaOptions.SetTracking(true);
				}
			}
		}

		// A CycleException2 falls through to here and recalculates the stacked cells.
		if (ez != null) {
			throw ez;
		}

		int orgi = Engine.CurrentMark;
		// Limits recalculation to entries pushed after the save: with savesp 5, the mark is 6 and
		// the loop stops once StackTop drops below 6.
		Engine.CurrentMark = savesp + 1;
		RecalculateStack();
		Engine.CurrentMark = orgi;
		return u.Resolve(this);
	}

	/// <summary>Dispatches a value to the object pool and returns its cursor.</summary>
	/// <param name='pos'>pos</param>
	/// <param name='value'>the value</param>
	internal ICursor ResolveCursor(FormulaCell2 pos, Cell2 value)
	{
		// ObjectPool is shared by the engine. Input is replaced on every call, and null is
		// returned when dispatch fails.
		Engine.ObjectPool.Input = value;

		if (Dispatch(Engine.ObjectPool, pos) == false) {
			return null;
		}

		return Engine.ObjectPool.Cursor;
	}

	/// <summary>Dispatches a value to the value buffer.</summary>
	/// <param name='pos'>pos</param>
	/// <param name='value'>the value</param>
	internal void PushCell(FormulaCell2 pos, Cell2 value)
	{
		Engine.ValueBuffer.Value = value;

		Dispatch(Engine.ValueBuffer, pos);
	}

	/// <summary>Dispatches a reader to the node pool.</summary>
	/// <param name='pos'>pos</param>
	/// <param name='reader'>the reader</param>
	internal void PushReader(FormulaCell2 pos, BinaryReader2 reader)
	{
		Engine.NodePool.Reader = reader;

		Dispatch(Engine.NodePool, pos);
	}

	/// <summary>Runs the router for the given cell.</summary>
	/// <param name='router'>cell event router</param>
	/// <param name='pos'>the cell</param>
	/// <returns>true if successful</returns>
	private bool Dispatch(IEventRouter router, FormulaCell2 pos)
	{
		// Pushes the encoded cell onto the engine stack while the router runs. The cell is popped
		// on success, after OnDeleted for coded errors, and after OnUpdated for continued errors.
		// Cycle and circular errors leave it on the stack for RecalculateStack. OnMoved always
		// runs, even when an error is then thrown.
		Exception ex = null;
		bool result = false;
		long newcellref = FormulaCell2.Encode(SheetIndex, pos.Index);
		try {
			Engine.PushValue(newcellref);
			IsReady = true;
			IsEvaluating = false;
			router.OnCreated(this, pos);
			Engine.PopValue();
			result = true;
		} catch (CycleException2 cycle) {
			ex = cycle;
		} catch (CircularReferenceException circular) {
			ex = circular;
		} catch (CodedException coded) {
			router.OnDeleted(this, pos);
			Engine.PopValue();
			ex = coded;
		} catch (FormulaException error) {
			if (Engine.FormulaOptions.ContinueOnError == true && error.GetKind() != ErrorKind.Interrupted) {
				LogError(error);
				router.OnUpdated(this, pos);
				Engine.PopValue();
				// A continued error still reports failure to the caller.
				result = false;
			} else {
				ex = error;
			}
		} catch (Exception e) {
			if (Engine.FormulaOptions.ContinueOnError == true) {
				LogError(e);
				router.OnUpdated(this, pos);
				Engine.PopValue();
				result = false;
			} else {
				if (ErrorLogger.IsEnabled() == true) {
					ErrorLogger.Report(e);
				}

				ex = new FormulaException(ErrorKind.Formula, FormatMessage(ErrorLogger.GetMessage(e)));
			}
		} finally {
			router.OnMoved(this, pos);
		}

		if (ex != null) {
			throw ex;
		}

		return result;
	}

	/// <summary>Return string representation for extended location.</summary>
	/// <param name='pos'>the position</param>
	/// <returns>the position string</returns>
	internal StringBuilder DescribeLocation(FormulaCell2 pos)
	{
		string cname = Engine.FormulaOptions.Journal.Source.ToString();
		StringBuilder sb = new StringBuilder(cname.Length + 128);
		sb.Append(cname);
		// Output is the journal source, then [index]name!address, then a pooled suffix.
		sb.Append('[').Append(SheetIndex).Append(']').Append(Sheet.GetName()).Append('!');
		DateConverter3.AppendAddress(sb, pos.Row, pos.Column);
		sb.Append(StringPool.Lookup(-187701292));
		return sb;
	}

	/// <summary>Produces a string representation of this context.</summary>
	internal override void Describe(StringBuilder sb)
	{
		sb.Append('(');
		AppendDescription(sb);
		// Only worksheet contexts with more than one stacked entry add the top-of-stack cell, and
		// only when it differs from the current one. A cell on another sheet also gets its sheet
		// name.
		if (ContextType == Context2.Worksheet) {
			if (Engine.StackTop > 1) {
				long loc = Engine.Stack[Engine.StackTop - 1];
				int sheetId = FormulaCell2.GetSheetIndex(loc);
				if (sheetId != SheetIndex) {
					Worksheet3 sht = Engine.Sheets[sheetId];
					sb.Append(" !");
					sb.Append(sht.GetName());
					sb.Append('!');
					FormulaCell2 tmp = sht.GetCells().Cells[FormulaCell2.GetCellIndex(loc)];
					DateConverter3.AppendAddress(sb, tmp.Row, tmp.Column);
				} else if (FormulaCell2.GetCellIndex(loc) != ((FormulaCell2)Current).Index) {
					sb.Append(" !");
					FormulaCell2 tmp2 = addr.Cells[FormulaCell2.GetCellIndex(loc)];
					DateConverter3.AppendAddress(sb, tmp2.Row, tmp2.Column);
				}
			}
		}
		sb.Append(')');
	}

	/// <summary>Produces an execution log for the given sheet/location.</summary>
	/// <param name='s'>a sheet</param>
	/// <param name='pos'>the execution location</param>
	internal void LogCell(Worksheet3 s, FormulaCell2 pos)
	{
		// Written as "[index]name!address = (description)", for example "[2]Data!" followed by the
		// address.
		if (Engine.FormulaOptions.Journal.IsEnabled == true) {
			StringBuilder sbuffer = new StringBuilder(128);
			sbuffer.Append('[');
			sbuffer.Append(s.GetIndex());
			sbuffer.Append(']');
			sbuffer.Append(s.GetName());
			sbuffer.Append('!');
			DateConverter3.AppendAddress(sbuffer, pos.Row, pos.Column);
			sbuffer.Append(" = ");
			Describe(sbuffer);
			Engine.FormulaOptions.Journal.WriteLine(sbuffer.ToString());
		}
	}

	/// <summary>Produces an execution log for the current sheet/location.</summary>
	/// <param name='error'>a formula error</param>
	internal void LogError(FormulaException error)
	{
		if (Engine.FormulaOptions.Journal.IsEnabled == true) {
			// Formula-kind errors already carry a formatted message, so it is written without the
			// context description.
			if (error.GetKind() == ErrorKind.Formula) {
				Engine.FormulaOptions.Journal.WriteLine(error.Message);
				return;
			}

			StringBuilder strbuf = new StringBuilder();
			ErrorLogger.AppendDetails(error, strbuf);
			Describe(strbuf);
			Engine.FormulaOptions.Journal.WriteLine(strbuf.ToString());
		}
	}

	/// <summary>Produces an execution log for the given error.</summary>
	/// <param name='error'>an Exception</param>
	internal void LogError(Exception error)
	{
		if (Engine.FormulaOptions.Journal.IsEnabled == true) {
			StringBuilder sbuffer = new StringBuilder("Platform error: ");
			sbuffer.Append(ErrorLogger.GetMessage(error));
			Engine.FormulaOptions.Journal.WriteLine(sbuffer.ToString());
		}
	}

	/// <summary>Writes a new line for the given string.</summary>
	/// <param name='s'>a string</param>
	internal void Log(string s)
	{
		// Writes whether or not the journal is enabled.
		Engine.FormulaOptions.Journal.WriteLine(s);
	}

	/// <summary>Given state data, fetches the editor of the encoded cell.</summary>
	/// <param name='stkdata'>this is the encoded state</param>
	/// <returns>the editor</returns>
	internal CellEditor GetEditor(long stkdata)
	{
		// Decodes with FormulaCell2's encoding, as pushed by Dispatch; GetEditorDirect expects
		// CellEditor's encoding instead.
		Worksheet3 sheet = Engine.Sheets[FormulaCell2.GetSheetIndex(stkdata)];
		FormulaCell2 pos = sheet.GetCells().Cells[FormulaCell2.GetCellIndex(stkdata)];
		CellEditor layout = sheet.GetCells()[pos.Row, pos.Column];
		return layout;
	}

	/// <summary>Looks up the editor addressed by the state data.</summary>
	/// <param name='stkdata'>a long</param>
	/// <returns>an editor</returns>
	internal CellEditor GetEditorDirect(long stkdata)
	{
		return (Engine.Sheets[CellEditor.DecodeSheet(stkdata)].GetCells())[CellEditor.DecodeRow(stkdata), CellEditor.DecodeColumn(stkdata)];
	}

	/// <summary>Makes a state for the formula cell at the given sheet and range.</summary>
	/// <param name='sheet'>the sheet</param>
	/// <param name='range'>the range</param>
	/// <returns>integer encoded state data, -1 if the cell holds no formula</returns>
	internal long FindFormulaRef(string sheet, string range)
	{
		Worksheet3 sht = Engine.Sheets.GetByName(sheet);
		CellEditor lay = sht.GetCells().Find(range);
		// Encoded with FormulaCell2.Encode, so the result can be passed to GetEditor but not to
		// GetEditorDirect.
		if (lay.Cell.Kind == ValueKind11.Formula) {
			return FormulaCell2.Encode(sht.GetIndex(), ((FormulaCell2)lay.Cell.Target).Index);
		}

		return -1;
	}
}
