/*
 * Holds the shared state of one formula calculation over a workbook. The constructor reads
 * workbook settings such as the date system, iteration limits, text encoding and format limits
 * into read-only fields, and records link and name counts that Dispose later trims back to through
 * TrimSizes. During evaluation, packed cell keys are pushed onto Stack, with frame markers
 * recorded at stack heights. When a cell is met again while still on the stack, ResolveCell marks
 * the chain dirty so that RecalculateDirty can iterate the formulas until they converge. Alongside
 * the stack, the context keeps caches for named items, table columns, function factories and cell
 * references, plus deferred listeners keyed by cell, and sub-contexts for links.
 */
using System;
using System.Collections;
using System.Text;

/// <summary>
/// Shared state of a formula calculation: the stack of cells under evaluation,
/// cached values, deferred listeners and the workbook settings used while calculating.
/// </summary>
internal sealed partial class FormulaContext : IDisposable
{
	/// <summary>
	/// Value, object and node pools owned by this context; Dispose resets all three as its last
	/// step.
	/// </summary>
	internal readonly ValueStore ValueBuffer;
	internal readonly ValueBinder ObjectPool;
	internal readonly NodeStore NodePool;
	/// <summary>
	/// True for ContextKind.SingleCellReadOnly; in that mode the stack, primary buffer, frame
	/// markers and fragment groups are allocated lazily on first use instead of in the constructor.
	/// </summary>
	private readonly bool m_isSingleCellMode;
	[Tracked]
	public readonly Workbook Workbook;
	[Tracked]
	public readonly Workbook3 Sheets;
	public readonly bool IsLegacyFormat;
	[Tracked]
	public readonly Condition Environment;
	[Tracked]
	public readonly AnnotationSettings LocaleInfo;
	/// <summary>
	/// Chosen together with DateEpoch and DateSerialOffset from parserbasic.bsne(), so the three
	/// fields always describe the same date system.
	/// </summary>
	public readonly bool UsesDate1904;
	public readonly bool IsProtected;
	public readonly double DateSerialOffset;
	public readonly DateTime DateEpoch;
	/// <summary>
	/// IterationEnabled is true only when the workbook enables iteration and IterationCount is
	/// positive; RecalculateDirty does nothing without it.
	/// </summary>
	public readonly bool IterationEnabled;
	public readonly int IterationCount;
	public readonly bool UsesDependencyTracking;
	public readonly ContextKind CalcMode;
	public readonly Encoding TextEncoding;
	public readonly bool IsCompactFormat;
	public readonly bool IsRecentVersion;
	/// <summary>
	/// Sheet index from Sheets.bcwr(), used by GetCellRef, IsInCurrentSheet and the table cell
	/// lookup.
	/// </summary>
	internal readonly int CurrentSheetIndex;
	/// <summary>
	/// Step by which StackLimit and the Stack array grow; 200 when no calculation options are
	/// given.
	/// </summary>
	private readonly int m_stackIncrement;
	/// <summary>
	/// True when a link other than the one at CurrentSheetIndex reports aofx(); computed once and
	/// used to short-circuit IsInCurrentSheet.
	/// </summary>
	private readonly bool m_hasLinkedSheets;
	internal bool IsRecalculating;
	/// <summary>
	/// Number of cells set to state 4 by ResolveCell or MarkDirty; m_dirtyRanges holds their
	/// positions per sheet.
	/// </summary>
	internal int DirtyCount;
	private RectangleSet[] m_dirtyRanges;
	/// <summary>
	/// Starts at 1; ExpandStack compares each frame marker's recorded stack height against it.
	/// </summary>
	internal int CurrentMark;
	internal Hashtable NameCache;
	internal Hashtable DeferredListeners;
	internal Hashtable ErrorCache;
	internal bool IsTracing;
	internal short CurrentStamp;
	internal ValueSlot[][] ValueSlots;
	internal CellTracker CellTracker;
	/// <summary>
	/// Packed cell keys, where FormulaCell2.auqp(key) gives the sheet index and
	/// FormulaCell2.aurc(key) the cell index; StackTop is the number of entries in use, and
	/// PushValue throws once StackTop reaches StackLimit.
	/// </summary>
	internal long[] Stack;
	internal int StackTop;
	internal int StackLimit;
	internal CalculationOptions FormulaOptions;
	internal CalcScheduler Diagnostics;
	internal FormatOptions2 Tracer;
	internal FormulaParser Scope;
	/// <summary>
	/// Number of entries in use in m_frameMarkers and m_frameMarkerTops.
	/// </summary>
	internal int MarkDepth;
	/// <summary>
	/// -1 means no watermark and -2 means disposed; any value of 0 or more makes ResolveCell check
	/// the stack from this index with AssertNotOnStackTop.
	/// </summary>
	internal int Watermark;
	private DataBlock[] m_frameMarkers;
	/// <summary>
	/// Parallel to m_frameMarkers: the StackTop value at the moment each marker was pushed.
	/// </summary>
	private int[] m_frameMarkerTops;
	/// <summary>
	/// Per sheet, the indexes of the group cells found by GetRecalculateBlockGroups; an empty array
	/// means the sheet was checked and has none, while null in single-cell mode means not computed
	/// yet.
	/// </summary>
	private int[][] m_cellFragmentGroups;
	/// <summary>
	/// Position where RemoveFromStack resumes its downward search; -1 means start from StackTop.
	/// </summary>
	private int m_removeCursor;
	private IndexList m_primaryBuffer;
	private IndexList m_secondaryBuffer;
	/// <summary>
	/// Together with m_nameCacheList, forms a bounded cache of formula results: the table maps
	/// formulas to values, and the list keeps their order of use.
	/// </summary>
	private Hashtable m_nameCacheTable;
	private IndexList m_nameCacheList;
	private FormulaContext[] m_subContexts;
	/// <summary>
	/// Two bits per sheet: bit 2n says sheet n has been checked, and bit 2n+1 holds the cached
	/// result of IsVolatile.
	/// </summary>
	private BitArrayBase m_volatileFlags;
	private CacheHolder m_rangeCache;
	/// <summary>
	/// One saved count per link plus a final slot for the count of Sheets.bcwl(); written by
	/// RecordSizes and read back by TrimSizes.
	/// </summary>
	private int[] m_savedCounts;

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="workbook">Workbook used for obtaining workbook information such as date rule.</param>
	/// <param name="operatorSetType">Calculation service type.</param>
	/// <param name="calculationOptions">Calculation options, may be null.</param>
	public FormulaContext(Workbook workbook, ContextKind operatorSetType, CalculationOptions calculationOptions)
	{
		// The order of steps matters: Sheets must be set before CurrentSheetIndex, m_savedCounts,
		// RecordSizes and HasOtherLinkedSheets, because all of them read the links and names of
		// the worksheets.
		ValueBuffer = new ValueStore();
		ObjectPool = new ValueBinder();
		NodePool = new NodeStore();
		CurrentMark = 1;
		Watermark = -1;
		m_removeCursor = -1;
		Workbook = workbook;
		FormulaOptions = calculationOptions;
		Sheets = workbook.GetWorksheets();
		CultureData parserbasic = workbook.GetSettings();
		CurrentSheetIndex = Sheets.bcwr();
		m_savedCounts = new int[CountSizes()];
		RecordSizes();
		m_hasLinkedSheets = HasOtherLinkedSheets();
		IsLegacyFormat = !workbook.IsLegacyCompatibility();
		Environment = parserbasic.bsnp();
		LocaleInfo = parserbasic.bsns();
		CalcState basicValue = parserbasic.bslc;
		string useDate1904SystemStr = basicValue.cahv();
		// IsRecentVersion is true only for a value of at least six characters that consists
		// entirely of digits and parses to 180000 or more; for example, "180000" gives true, while
		// "17999a" sets digitYears to -1 and gives false.
		if (string.IsNullOrEmpty(useDate1904SystemStr) || useDate1904SystemStr.Length < 6)
			IsRecentVersion = false;
		else
		{
			int digitYears = 0;
			for (int i = 0; i < useDate1904SystemStr.Length; i++)
			{
				char c = useDate1904SystemStr[i];
				if (c >= '0' && c <= '9')
				{
					digitYears = digitYears * 10 + (c - '0');
				}
				else
				{
					digitYears = -1;
					break;
				}
			}
			IsRecentVersion = digitYears >= 180000;
		}

		if (parserbasic.bsne())
		{
			UsesDate1904 = true;
			DateEpoch = LocaleConstants.Mac1904Epoch;
			DateSerialOffset = LocaleConstants.MaxExcelDate1904;
		}
		else
		{
			UsesDate1904 = false;
			DateEpoch = LocaleConstants.Epoch1899End;
			DateSerialOffset = LocaleConstants.brle;
		}

		IsProtected = basicValue.cahz();
		if (basicValue.cahw())
		{
			IterationCount = basicValue.cahx();
			IterationEnabled = IterationCount > 0;
		}
		else
		{
			IterationCount = 0;
			IterationEnabled = false;
		}

		//Sets the resulting calculation service type of operation;
		CalcMode = operatorSetType;
		// UsesDependencyTracking holds for the UpdateRef mode or when the workbook setting caid()
		// is set, whatever the mode.
		m_isSingleCellMode = operatorSetType == ContextKind.SingleCellReadOnly;
		UsesDependencyTracking = (operatorSetType == ContextKind.UpdateRef || basicValue.caid());

		if (calculationOptions != null)
		{
			// StackLimit starts one increment high, while the array is allocated at twice that
			// size, so the first ExpandStack raises the limit without copying: with an increment
			// of 200, the array holds 400 and the limit goes from 200 to 400.
			m_stackIncrement = calculationOptions.caqk;
			StackLimit = m_stackIncrement;

			if (m_isSingleCellMode)
			{
				// -1 marks that no stack exists yet; PushValue tests for this value to allocate
				// the array on the first push.
				StackTop = -1;
			}
			else
			{
				Stack = new long[m_stackIncrement << 1];
				StackTop = 0;
				m_primaryBuffer = new IndexList(calculationOptions.card());

				m_frameMarkers = new DataBlock[8];
				m_frameMarkerTops = new int[m_frameMarkers.Length];

				// Scans sheets from the last one, so the array is sized by the last sheet that has
				// cells; sheets before it that have no cells get the shared empty array, and an
				// array of length zero is used when no sheet has cells.
				if (UsesDependencyTracking)
				{
					int sheetIndex;
					int[] defalutResult = new int[0];
					for (sheetIndex = Sheets.Count - 1; sheetIndex > -1; sheetIndex--)
						if (Sheets[sheetIndex].opj().aier.Count > 0)
						{
							if (m_cellFragmentGroups == null)
								{ m_cellFragmentGroups = new int[sheetIndex + 1][]; }

							int[] sectionGroups = GetRecalculateBlockGroups(sheetIndex);
							if (sectionGroups == null)
								{ sectionGroups = defalutResult; }
							m_cellFragmentGroups[sheetIndex] = sectionGroups;
						}
						else if (m_cellFragmentGroups != null)
						{
							m_cellFragmentGroups[sheetIndex] = defalutResult;
						}

					if (m_cellFragmentGroups == null)
						{ m_cellFragmentGroups = new int[0][]; }
				}
			}

			// An encoding given in the options wins; otherwise the encoding comes from
			// Environment.bryr().
			if (calculationOptions.caqo != null)
			{
				TextEncoding = calculationOptions.caqo;
			}
			else
			{
				TextEncoding = Environment.bryr();
			}

			// IsCompactFormat is true only for the listed codes returned by Environment.bryq().
			switch (Environment.bryq())
			{
				case 4:
				case 17:
				case 18:
				case 1028:
				case 1041:
				case 1042:
				case 2052:
				case 3076:
				case 4100:
				case 5124:
				case 31748:
					IsCompactFormat = true;
					break;
				default:
					IsCompactFormat = false;
					break;
			}
		}
		else
		{
			// Without options, no stack, buffers or frame arrays are allocated here, and the
			// default increment of 200 is used.
			m_stackIncrement = 200;
			TextEncoding = Environment.bryr();
			IsCompactFormat = false;
		}
	}

	/// <summary>
	/// TrimSizes runs first so the links and names added during calculation are removed from the
	/// workbook; Watermark is then set to -2, which is the value IsDisposed checks for; after that,
	/// the buffers, caches and sub-contexts are released.
	/// </summary>
	public void Dispose()
	{
		TrimSizes();
		Watermark = -2;

		if (m_primaryBuffer != null)
		{
			m_primaryBuffer.Dispose();
			m_primaryBuffer = null;
		}
		if (m_secondaryBuffer != null)
		{
			m_secondaryBuffer.Dispose();
			m_secondaryBuffer = null;
		}
		if (CellTracker != null)
		{
			CellTracker.Dispose();
			CellTracker = null;
		}
		if (NameCache != null)
		{
			NameCache.Clear();
		}
		if (DeferredListeners != null)
		{
			DeferredListeners.Clear();
		}
		if (ErrorCache != null)
		{
			ErrorCache.Clear();
		}
		if (m_nameCacheTable != null)
		{
			m_nameCacheTable.Clear();
			m_nameCacheList.bqqm();
		}
		if (m_rangeCache != null)
		{
			m_rangeCache.ywj();
		}
		if (Diagnostics != null)
		{
			Diagnostics.aykn();
		}
		if (m_subContexts != null)
		{
			for (int i = 0; i < m_subContexts.Length; i++)
			{
				if (m_subContexts[i] != null)
				{
					m_subContexts[i].Dispose();
					m_subContexts[i] = null;
				}
			}
		}
		ValueBuffer.aruv();
		ObjectPool.ResetState();
		NodePool.ahar();
	}

	/// <summary>
	/// Whether this context has been disposed.
	/// </summary>
	internal bool IsDisposed()
	{
		// Watermark is -1 or more while the context is live, and only Dispose sets it to -2.
		return Watermark < -1;
	}

	/// <summary>
	/// Records the current counts of the links and of the defined names.
	/// </summary>
	internal void RecordSizes()
	{
		// The array is reallocated if the number of links has changed since the last recording, so
		// that slot i always pairs with link i and the last slot with the name count.
		if (m_savedCounts.Length != CountSizes())
		{
			m_savedCounts = new int[CountSizes()];
		}
		int i = 0;
		foreach (NameDefinition link in Sheets.bcwu())
		{
			// Only external links get their aofv() length saved; for other links, the slot keeps
			// whatever it held before.
			if (link.aofs() == LinkKind.External)
			{
				m_savedCounts[i] = link.aofv() == null ? 0 : link.aofv().Length;
			}
			i++;
		}
		m_savedCounts[i] = Sheets.bcwl().Count;
	}

	/// <summary>
	/// One slot per link plus one slot for the count of Sheets.bcwl().
	/// </summary>
	internal int CountSizes()
	{
		return Sheets.bcwu().Count + 1;
	}

	/// <summary>
	/// Removes links and defined names added since the counts were recorded.
	/// </summary>
	internal void TrimSizes()
	{
		// Undoes growth since RecordSizes: for example, with 3 links and 10 names saved, but 5
		// links and 12 names present now, links 4 and 3 and names 11 and 10 are removed, and each
		// external link's aofv() array is cut back to its saved length.
		int i = m_savedCounts.Length - 1;
		if (i < Sheets.bcwu().Count)
		{
			for (int linkIndex = Sheets.bcwu().Count - 1; linkIndex >= i; linkIndex--)
				Sheets.bcwu().RemoveAt(linkIndex);
		}

		int cellInx = 0;
		foreach (NameDefinition link in Sheets.bcwu())
		{
			if (link.aofs() == LinkKind.External)
			{
				i = m_savedCounts[cellInx];
				if (link.aofv() != null && i < link.aofv().Length)
				{
					string[] tmp = new string[i];
					Array.Copy(link.aofv(), 0, tmp, 0, i);
					// The copy holds the first i entries, and it is handed back through aofs so
					// that later entries are dropped.
					link.aofs(tmp);
				}
			}
			cellInx++;
		}

		i = m_savedCounts[cellInx];
		if (i < Sheets.bcwl().Count)
		{
			for (int j = Sheets.bcwl().Count - 1; j >= i; j--)
				Sheets.bcwl().RemoveAt(j);
		}
	}

	internal IndexList GetPrimaryBuffer()
	{
		// A primary buffer is created on demand only in single-cell mode; in other modes it exists
		// only when the constructor received options.
		if (m_isSingleCellMode && m_primaryBuffer == null)
		{
			m_primaryBuffer = new IndexList(FormulaOptions.card());
		}
		return m_primaryBuffer;
	}

	internal IndexList GetSecondaryBuffer()
	{
		if (m_secondaryBuffer == null)
		{
			// Capacity is a quarter of FormulaOptions.card(), with a minimum of 20: for example,
			// 200 gives 50, and 40 gives 20.
			m_secondaryBuffer = new IndexList(Math.Max(20, FormulaOptions.card() >> 2));
		}
		return m_secondaryBuffer;
	}

	/// <summary>
	/// Get cached value of a defined name or a cell formula.
	/// </summary>
	/// <param name="formula">Formula of defined name or formula of cell.</param>
	/// <returns>Cached value of the formula.</returns>
	internal ICursor FindNamedItem(string formula)
	{
		// Returns null before the first AddNamedItem or on a miss; a hit moves the formula forward
		// in m_nameCacheList so it is evicted later.
		if (m_nameCacheTable == null)
			return null;

		object value = m_nameCacheTable[formula];

		if (value == null)
		{
			return null;
		}

		m_nameCacheList.bqqr(value);		// cache sequence refreshed

		return (ICursor)value;
	}

	/// <summary>
	/// Cache value of a defined name or a cell formula.
	/// </summary>
	/// <param name="formula">Formula of defined name or formula of cell.</param>
	/// <param name="value">The calculated results corresponding to the formula.</param>
	internal void AddNamedItem(string formula, ICursor value)
	{
		// The first call creates the table and the order list of 50 entries; later calls add the
		// formula to the list, which returns the oldest formula when the list overflows, and that
		// formula is then removed from the table before the new value is added.
		if (m_nameCacheTable == null)
		{
			m_nameCacheTable = new Hashtable(60);
			m_nameCacheList = new IndexList(50);
			m_nameCacheTable.Add(formula, value);
			m_nameCacheList.bqqm(formula);
			return;
		}

		//	If the cache overflow, remove the first location.
		object head = m_nameCacheList.bqqm(formula);
		if (head != null)
		{
			m_nameCacheTable.Remove(head);
		}
		// Hashtable.Add throws if the formula is already a key, so callers use StoreNamedItem to
		// replace an existing entry.
		m_nameCacheTable.Add(formula, value);
	}

	/// <summary>
	/// Reset cache of a defined name or a cell formula.
	/// </summary>
	/// <param name="formula">Formula of defined name or formula of cell.</param>
	/// <param name="value">The calculated results corresponding to the formula.</param>
	internal void StoreNamedItem(string formula, ICursor value)
	{
		// Replaces or inserts a value without touching the order list; it needs m_nameCacheTable
		// to exist already.
		m_nameCacheTable[formula] = value;
	}

	/// <summary>
	/// Returns the value of a table cell, caching the values of the table column.
	/// </summary>
	public Cell2 GetOrCreateCell(EvalContext context, Table table, int row, int column, CellRef reference)
	{
		// A totals row and any header row yield null. For example, in a table spanning rows 10 to
		// 20 with a header and a totals row, offset is 11 and right is 19, so row 15 reads index 4
		// of the cached column cursor, while rows 10 and 20 return null.
		if (row == table.GetLastRow() && table.HasTotalsRow())
		{
			return null;
		}

		int offset = table.HasHeaderRow() ? table.GetFirstRow() + 1 : table.GetFirstRow();
		if (row < offset) { return null; }

		// Column cursors are cached per table position in m_rangeCache.Table, one slot per table
		// column; the cache and the array are created on first use.
		ICursor[] values;
		if (m_rangeCache != null)
		{
			if (m_rangeCache.Table != null)
			{
				values = (ICursor[])m_rangeCache.Table[table.GetPosition()];
				if (values != null)
				{
					if (values[column - table.GetFirstColumn()] != null)
					{
						return values[column - table.GetFirstColumn()].GetValue(row - offset, 0);
					}
				}
				else
				{
					values = new ICursor[table.GetLastColumn() - table.GetFirstColumn() + 1];
					m_rangeCache.Table.Add(table.GetPosition(), values);
				}
			}
			else
			{
				m_rangeCache.Table = new Hashtable();
				values = new ICursor[table.GetLastColumn() - table.GetFirstColumn() + 1];
				m_rangeCache.Table.Add(table.GetPosition(), values);
			}
		}
		else
		{
			m_rangeCache = new CacheHolder();
			m_rangeCache.Table = new Hashtable();
			values = new ICursor[table.GetLastColumn() - table.GetFirstColumn() + 1];
			m_rangeCache.Table.Add(table.GetPosition(), values);
		}

		int right = table.HasTotalsRow() ? table.GetLastRow() - 1 : table.GetLastRow();

		// The whole data column from offset to right is resolved once and stored, so later cells
		// of the same column are read from the cursor without being resolved again.
		ICursor temparray = SpanCursor.ResolveCore(context, CurrentSheetIndex, (int)reference.bpbd,
			CellRange6.bhma(offset, column, right, column), AreaToken.brjc(reference, offset, column, right, column), true);
		values[column - table.GetFirstColumn()] = temparray;

		return temparray.GetValue(row - offset, 0);
	}

	public object ReadNamedValue(string factor)
	{
		return null;
	}

	public void WriteNamedValue(string factor, object value)
	{
	}

	/// <summary>
	/// Removes the deferred listeners of the given sheet and the ones no more referenced.
	/// </summary>
	/// <param name="sheetIndex">Sheet whose listeners are removed.</param>
	internal void PruneListeners(int sheetIndex)
	{
		// Pass one copies the keys, because the table is changed in pass two, and flags with bdyg
		// each listener that belongs to another sheet; pass two removes every listener of
		// sheetIndex and every listener with bdyf set, and for a flagged listener either removes
		// it when IsDetached finds nothing for it or clears the flag.
		if (DeferredListeners != null && DeferredListeners.Count > 0)
		{
			long flag;
			int i;
			BindingBase listener;
			long[] keys = new long[DeferredListeners.Count];

			i = 0;
			IEnumerator en = DeferredListeners.Keys.GetEnumerator();
			while (en.MoveNext())
			{
				flag = (long)en.Current;
				keys[i++] = flag;
				if (CellEditor.tom(flag) != sheetIndex)
				{
					((BindingBase)DeferredListeners[flag]).bdyg = true;
				}
			}

			for (i = 0; i < keys.Length; i++)
			{
				flag = keys[i];
				int curSheet = CellEditor.tom(flag);

				if (curSheet == sheetIndex)
				{
					DeferredListeners.Remove(flag);
				}
				else
				{
					listener = (BindingBase)DeferredListeners[flag];
					if (listener.bdyf)
					{
						DeferredListeners.Remove(flag);
					}
					else if (listener.bdyg)
					{
						if (IsDetached(listener, curSheet))
						{
							listener.bdyf = true;
							DeferredListeners.Remove(flag);
						}
						else
						{
							listener.bdyg = false;
						}
					}
				}
			}
		}

		// The table column cache is passed to ywj() even when there are no listeners.
		if (m_rangeCache != null)
		{
			m_rangeCache.ywj();
		}
	}

	/// <summary>
	/// Looks up the listener's bdyd range in the worksheet through aifk, with only the first two of
	/// five bits set in the match test; a null result counts as detached.
	/// </summary>
	private bool IsDetached(BindingBase listener, int sheetIndex)
	{
		BitArrayBase relatedSheets = BitArrayBase.bglq(5);
		relatedSheets[0] = true;
		relatedSheets[1] = true;
		return Sheets[sheetIndex].opj().aifk(listener.bdyd, listener.bdyd.bhlw, listener.bdyd.bhly, (IMatchTest)new ArgsWrapper(relatedSheets), false, true) == null;
	}

	/// <summary>
	/// The table is created on first use; Hashtable.Add throws when the key is already present,
	/// unlike SetListener.
	/// </summary>
	internal void AddListener(object flag, BindingBase listener)
	{
		if (DeferredListeners == null)
		{
			DeferredListeners = new Hashtable();
		}

		DeferredListeners.Add(flag, listener);
	}

	/// <summary>
	/// Overwrites or inserts without creating the table, so some listener must already have been
	/// added.
	/// </summary>
	internal void SetListener(object flag, BindingBase listener)
	{
		DeferredListeners[flag] = listener;
	}

	/// <summary>
	/// The key is packed by CellEditor.tom(sheet, r, c), which is the same packing
	/// FindKeyedListener uses and from which PruneListeners reads the sheet back with
	/// CellEditor.tom(key).
	/// </summary>
	internal void AddKeyedListener(int sheet, int r, int c, BindingBase listener)
	{
		if (DeferredListeners == null)
		{
			DeferredListeners = new Hashtable();
		}

		DeferredListeners.Add(CellEditor.tom(sheet, r, c), listener);
	}

	internal BindingBase FindKeyedListener(int sheet, int r, int c)
	{
		if (DeferredListeners == null)
		{
			return null;
		}

		return (BindingBase)DeferredListeners[CellEditor.tom(sheet, r, c)];
	}

	internal BindingBase FindListener(object flag)
	{
		if (DeferredListeners == null)
		{
			return null;
		}

		return (BindingBase)DeferredListeners[flag];
	}

	internal void RemoveListener(object flag)
	{
		if (DeferredListeners == null)
		{
			return;
		}

		DeferredListeners.Remove(flag);
	}

	/// <summary>
	/// Enlarges the stack limit by one increment.
	/// </summary>
	/// <returns>Index of the first frame marker still in use, or -1.</returns>
	internal int ExpandStack()
	{
		// Raises the limit by one increment and grows the array by one increment only when the new
		// limit exceeds it: with an increment of 200 and an array of 400, a limit of 600 triggers
		// a copy to 600 entries. It also resets the removal cursor, then walks frame markers from
		// the top, clearing with rrl(false) each marker recorded at or above CurrentMark, and
		// returns the index of the first one below it.
		StackLimit += m_stackIncrement;

		if (StackLimit > Stack.Length)
		{
			long[] arrCur = new long[Stack.Length + m_stackIncrement];
			Array.Copy(Stack, 0, arrCur, 0, StackTop);
			Stack = arrCur;
		}

		m_removeCursor = -1;

		if (MarkDepth > 0)
		{
			for (int i = MarkDepth - 1; i > -1; i--)
			{
				if (m_frameMarkerTops[i] < CurrentMark)
				{
					return i;
				}
				m_frameMarkers[i].rrl(false);
			}
		}

		return -1;
	}

	internal void ResetStackLimit()
	{
		StackLimit = m_stackIncrement;
	}

	/// <summary>
	/// The room left before the limit, at most one increment: with an increment of 200, a limit of
	/// 400 and index 350, it returns 50.
	/// </summary>
	internal int CountAvailable(int index)
	{
		return Math.Min(m_stackIncrement, StackLimit - index);
	}

	/// <summary>
	/// Sets the stack limit relative to the current top.
	/// </summary>
	/// <param name="size">Size above the current top.</param>
	internal void SetStackLimit(int size)
	{
		// The array grows by a single increment here, and only the used part up to StackTop is
		// copied.
		StackLimit = StackTop + size;
		if (StackLimit > Stack.Length)
		{
			long[] temp = new long[Stack.Length + m_stackIncrement];
			Array.Copy(Stack, 0, temp, 0, StackTop);
			Stack = temp;
		}
	}

	/// <summary>
	/// Pushes a cell key onto the evaluation stack.
	/// </summary>
	/// <param name="value">Cell key.</param>
	internal void PushValue(long value)
	{
		// In single-cell mode the first push allocates the array at twice the increment; this path
		// does not check against StackLimit.
		if (m_isSingleCellMode && StackTop < 0)
		{
			Stack = new long[m_stackIncrement << 1];
			Stack[0] = value;
			StackTop = 1;

			if (FormulaOptions.caqs.aoeh())
			{
				if (FormulaOptions.caqs.aodv < 0)
				{
					FormulaOptions.caqs.aodv = 1;
				}
				FormulaOptions.caqs.aodu.Append('|');
			}
		}
		else
		{
			Stack[StackTop] = value;
			StackTop++;
			// When tracing, the builder holds one '|' per level above the depth stored in aodv.
			// For example, with aodv 3 and StackTop 10, it is resized to 7 bars. From 51 levels
			// up, it is kept at 50 bars followed by "..." and the current StackTop, and only the
			// trailing number is replaced on later pushes.
			if (FormulaOptions.caqs.aoeh())
			{
				int tmpIndex = FormulaOptions.caqs.aodv;
				if (tmpIndex < 0)
				{
					FormulaOptions.caqs.aodv = StackTop;
					tmpIndex = 0;
				}
				else
				{
					tmpIndex = StackTop - tmpIndex;
				}

				StringBuilder sb = FormulaOptions.caqs.aodu;

				int curIndex = sb.Length;
				if (tmpIndex < 51)
				{
					if (curIndex < tmpIndex)
					{
						sb.Append('|', tmpIndex - curIndex);
					}
					else if (curIndex > tmpIndex)
					{
						sb.Length = tmpIndex;
					}
				}
				else if (curIndex < 50)
				{
					sb.Append('|', 50 - curIndex);
					sb.Append("...");
					sb.Append(StackTop);
				}
				else
				{
					curIndex--;
					if (sb[curIndex] == '|')
					{
						sb.Append("...");
					}
					else
					{
						do
						{
							curIndex--;
						}
						while (sb[curIndex] != '.');
						sb.Length = curIndex + 1;
					}

					sb.Append(StackTop);
				}
			}

			// Reaching the limit throws CycleException2, which callers are expected to handle, for
			// example through ExpandStack, before pushing further.
			if (StackTop == StackLimit)
			{
				throw new CycleException2();
			}
		}
	}

	/// <summary>
	/// Marks the cells of the stack from the top down to the first one already marked.
	/// </summary>
	internal void MarkStackCells()
	{
		// Walks down from the top and sets auqw(true) on each cell, stopping at the first cell
		// whose auqv() is already true, so a repeated call marks only the new entries.
		for (int i = StackTop - 1; i > -1; i--)
		{
			long flag = Stack[i];
			FormulaCell2 cell = Sheets[FormulaCell2.auqp(flag)].opj().aier[FormulaCell2.aurc(flag)];
			if (cell.auqv())
			{
				break;
			}
			cell.auqw(true);
		}
	}

	/// <summary>
	/// Removes the top of the stack.
	/// </summary>
	internal void PopValue()
	{
		// Pops every frame marker recorded at or above the new top. For example, with tops
		// [1,4,4], StackTop 4 and MarkDepth 3, markers 2 and 1 are cleared with rrl(false), the
		// loop stops at marker 0, and MarkDepth ends at 1.
		if (MarkDepth > 0 && m_frameMarkerTops[MarkDepth - 1] >= StackTop)
		{
			m_frameMarkers[MarkDepth - 1].rrl(false);
			MarkDepth -= 2;
			while (MarkDepth > -1)
			{
				if (m_frameMarkerTops[MarkDepth] < StackTop)
				{
					break;
				}
				m_frameMarkers[MarkDepth].rrl(false);
				MarkDepth--;
			}
			MarkDepth++;
		}

		StackTop--;
		// Cuts the trace builder back to the new depth so that it matches what PushValue built.
		if (FormulaOptions.caqs.aoeh())
		{
			StringBuilder sb = FormulaOptions.caqs.aodu;
			int length = StackTop - FormulaOptions.caqs.aodv + 1;
			if (length < 51 && sb.Length > length)
			{
				sb.Length = length < 0 ? 0 : length;
			}
		}

		if (IsTracing && CellTracker != null)
		{
			CellTracker.mum(this);
		}
	}

	/// <summary>
	/// Removes the top of the stack and returns it.
	/// </summary>
	internal long PopLongValue()
	{
		// The same marker unwinding as PopValue, but it returns the key that was removed; it does
		// not notify CellTracker.
		if (MarkDepth > 0 && m_frameMarkerTops[MarkDepth - 1] >= StackTop)
		{
			m_frameMarkers[MarkDepth - 1].rrl(false);
			MarkDepth -= 2;
			while (MarkDepth > -1)
			{
				if (m_frameMarkerTops[MarkDepth] < StackTop)
				{
					break;
				}
				m_frameMarkers[MarkDepth].rrl(false);
				MarkDepth--;
			}
			MarkDepth++;
		}

		StackTop--;
		if (FormulaOptions.caqs.aoeh())
		{
			StringBuilder sb = FormulaOptions.caqs.aodu;
			int length = StackTop - FormulaOptions.caqs.aodv;
			if (length < 51 && sb.Length > length)
			{
				sb.Length = length;
			}
		}

		return Stack[StackTop];
	}

	/// <summary>
	/// Add a frame marker at the current top of the stack.
	/// </summary>
	/// <param name="hybridOperator">The frame marker.</param>
	internal void PushFrameMarker(DataBlock hybridOperator)
	{
		// Marks the block with rrl(true) and records the current StackTop for it; the arrays start
		// at 8 entries and double when full, for example from 8 to 16.
		if (m_isSingleCellMode && m_frameMarkers == null)
		{
			m_frameMarkers = new DataBlock[8];
			m_frameMarkerTops = new int[m_frameMarkers.Length];
		}
		else if (MarkDepth == m_frameMarkers.Length)
		{
			DataBlock[] arrCur = new DataBlock[m_frameMarkers.Length << 1];
			Array.Copy(m_frameMarkers, 0, arrCur, 0, m_frameMarkers.Length);
			m_frameMarkers = arrCur;

			int[] arrTemp = new int[arrCur.Length];
			Array.Copy(m_frameMarkerTops, 0, arrTemp, 0, m_frameMarkerTops.Length);
			m_frameMarkerTops = arrTemp;
		}

		hybridOperator.rrl(true);

		m_frameMarkers[MarkDepth] = hybridOperator;
		m_frameMarkerTops[MarkDepth] = StackTop;
		MarkDepth++;
	}

	/// <summary>
	/// Removes the last frame marker.
	/// </summary>
	/// <returns>The removed frame marker.</returns>
	internal DataBlock PopFrame()
	{
		// Takes the most recent marker without checking its recorded height; the caller must have
		// pushed one.
		MarkDepth = MarkDepth - 1;
		DataBlock result = m_frameMarkers[MarkDepth];
		result.rrl(false);
		return result;
	}

	/// <summary>
	/// Removes from the stack the cells in state 2.
	/// </summary>
	internal void CompactStack()
	{
		// Keeps the relative order of the surviving keys, shifting each one down over the entries
		// in state 2 that ResolveCell sets for cells it did not find on the stack.
		int r = 0;
		for (int i = 0; i < StackTop; i++)
		{
			long curCellFlag = Stack[i];
			if (Sheets[FormulaCell2.auqp(curCellFlag)].opj().aier[FormulaCell2.aurc(curCellFlag)].auqs() != 2)
			{
				if (r != i)
				{
					Stack[r] = curCellFlag;
				}
				r++;
			}
		}
		StackTop = r;
	}

	/// <summary>
	/// Unwinds the stack to the given index and resets the state of the removed cells.
	/// </summary>
	/// <param name="index">The stack size to keep.</param>
	/// <param name="backupedStackTop">The stack limit to restore.</param>
	internal void UnwindTo(int index, int backupedStackTop)
	{
		// Each key popped here has its cell reset to state 0, and StackLimit is then restored to
		// the caller's saved value.
		while (StackTop > index)
		{
			StackTop--;
			long temp = Stack[StackTop];
			Sheets[FormulaCell2.auqp(temp)].opj().aier[FormulaCell2.aurc(temp)].auqp((byte)0);
		}
		StackLimit = backupedStackTop;
	}

	/// <summary>
	/// Make the debug information string of a chain of cells.
	/// </summary>
	/// <param name="sb">Where to store debug info.</param>
	/// <param name="arrStackClone">Cell keys.</param>
	/// <param name="index">Index of the first key.</param>
	/// <param name="stop">Index after the last key.</param>
	/// <param name="splitStr">String used to split each part.</param>
	internal void AppendRefs(StringBuilder sb, long[] arrStackClone, int index, int stop, string splitStr)
	{
		// The sheet name and '!' are written before the first cell and again only when the sheet
		// changes, and splitStr goes between cells; stop is exclusive, and index must be below
		// stop.
		long flag = arrStackClone[index];
		Worksheet3 sheet;
		int id = FormulaCell2.auqp(flag);
		sheet = Sheets[id];
		FormulaCell2 cell = sheet.opj().aier[FormulaCell2.aurc(flag)];
		sb.Append(sheet.opo());
		sb.Append('!');
		DateConverter3.bbyy(sb, cell.auqm, cell.auqn);

		index++;
		for (; index < stop; index++)
		{
			sb.Append(splitStr);
			flag = arrStackClone[index];
			int newId = FormulaCell2.auqp(flag);

			sheet = Sheets[newId];

			if (newId != id)
			{
				id = newId;
				sb.Append(sheet.opo());
				sb.Append('!');
			}

			FormulaCell2 cell1 = sheet.opj().aier[FormulaCell2.aurc(flag)];
			DateConverter3.bbyy(sb, cell1.auqm, cell1.auqn);
		}
	}

	/// <summary>
	/// Throws if the cell is repeated in the stack.
	/// </summary>
	/// <param name="top">Top Index you want to start.</param>
	/// <param name="flag">The cell key.</param>
	internal void AssertNotOnStack(int top, long flag)
	{
		// When top is less than half of StackTop, only the entries below top are scanned, and a
		// match throws CodedException(1, flag); for example, top 3 with StackTop 10 scans indexes
		// 2, 1 and 0.
		if ((top << 1) < StackTop)
		{
			for (int i = top - 1; i > -1; i--)
			{
				if (Stack[i] == flag)
				{
					throw new CodedException(1, flag);
				}
			}
			return;
		}

		bool notFound = true;
		for (int i = top; i < StackTop; i++)
		{
			if (Stack[i] == flag)
			{
				notFound = false;
				break;
			}
		}

		if (notFound)
		{
			throw new CodedException(1, flag);
		}
	}

	/// <summary>
	/// Throws if the cell is repeated in the stack, starting from the watermark.
	/// </summary>
	/// <param name="flag">The cell key.</param>
	internal void AssertNotOnStackTop(long flag)
	{
		// Runs the same check as AssertNotOnStack, with Watermark as the starting index.
		if ((Watermark << 1) < StackTop)
		{
			for (int i = Watermark - 1; i > -1; i--)
			{
				if (Stack[i] == flag)
				{
					throw new CodedException(1, flag);
				}
			}
			return;
		}

		bool notFound = true;
		for (int i = Watermark; i < StackTop; i++)
		{
			if (Stack[i] == flag)
			{
				notFound = false;
				break;
			}
		}

		if (notFound)
		{
			throw new CodedException(1, flag);
		}
	}

	/// <summary>
	/// Handles a cell met again while being evaluated.
	/// </summary>
	/// <param name="cell">The cell.</param>
	/// <param name="sheetIndex">Sheet index of the cell.</param>
	/// <param name="context">Calculate context.</param>
	internal void ResolveCell(FormulaCell2 cell, int sheetIndex, EvalContext context)
	{
		// Looks for the cell's key from the top down. If the key is absent, the cell is set to
		// state 2 and nothing else happens. If it is present, the context either throws
		// CircularReferenceException when context.akqc is set or lets FormulaOptions.caqj veto the
		// marking; otherwise every cell on the stack is marked dirty.
		long flag = FormulaCell2.auqp(sheetIndex, cell.auqi);

		if (Watermark > -1)
		{
			AssertNotOnStackTop(flag);
		}

		int startIndex = StackTop - 1;
		for (; startIndex > -1; startIndex--)
		{
			if (Stack[startIndex] == flag)
			{
				break;
			}
		}

		if (startIndex < 0)
		{
			if (ErrorLogger.bxtg())
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(Sheets[sheetIndex].opo());
				sb.Append('!');
				DateConverter3.bbyy(sb, cell.auqm, cell.auqn);
				sb.Append(StringPool.Lookup(-187782326));
				ErrorLogger.bxtg(sb.ToString());
			}

			cell.auqp((byte)2);
			return;
		}

		if (context.akqc)
		{
			throw new CircularReferenceException(sheetIndex, cell, null);
		}

		int i;
		int sheet;
		if (ErrorLogger.bxtg())
		{
			StringBuilder sb = new StringBuilder(128);
			sb.Append("Begin save cell:");
			sb.Append(Sheets[sheetIndex].opo());
			sb.Append('!');
			DateConverter3.bbyy(sb, cell.auqm, cell.auqn);

			int lastSheet = sheetIndex;
			for (i = startIndex + 1; i < StackTop; i++)
			{
				sb.Append(" -> ");
				flag = Stack[i];
				sheet = FormulaCell2.auqp(flag);
				if (sheet != lastSheet)
				{
					lastSheet = sheet;
					sb.Append(Sheets[sheet].opo());
					sb.Append('!');
				}

				FormulaCell2 cell1 = Sheets[sheet].opj().aier[FormulaCell2.aurc(flag)];
				DateConverter3.bbyy(sb, cell1.auqm, cell1.auqn);
			}
			ErrorLogger.bxtg(sb.ToString());
		}

		// CellEnumerator starts at the index where the repeated key was found; a false answer from
		// bdgp leaves all cells unmarked.
		if (FormulaOptions.caqj != null && !FormulaOptions.caqj.bdgp((IEnumerator)new EnumeratorAdapter(new CellEnumerator(context, startIndex))))
		{
			return;
		}

		// The per-sheet range sets are reallocated whenever no cell is dirty yet, which is also
		// the allocation that MarkDirty and IsDirtyInRange index into.
		if (DirtyCount == 0)
		{
			m_dirtyRanges = new RectangleSet[Sheets.Count];
		}

		// Every entry from index 0 is marked, not just the entries from startIndex; DirtyCount
		// rises only for cells not yet in state 4, and blank cells receive the RK kind with value
		// 2 so they hold a value during iteration.
		for (startIndex = 0; startIndex < StackTop; startIndex++)
		{
			flag = Stack[startIndex];
			sheet = FormulaCell2.auqp(flag);
			FormulaCell2 stackCell = Sheets[sheet].opj().aier[FormulaCell2.aurc(flag)];
			if (stackCell.auqs() != 4)
			{
				DirtyCount++;
				stackCell.auqp((byte)4);
				if (m_dirtyRanges[sheet] == null)
				{
					m_dirtyRanges[sheet] = new SequenceMatcher(16);
				}

				m_dirtyRanges[sheet].IndexOfPacked(stackCell.auqm, stackCell.auqn, stackCell.auqm, stackCell.auqn);
			}

			if (stackCell.auqk == ValueKind11.BLANK)
			{
				stackCell.auqk = ValueKind11.RK;
				stackCell.auql = 2;
			}
		}
	}

	/// <summary>
	/// Marks a cell as to be recalculated.
	/// </summary>
	/// <param name="sheet">Sheet index of the cell.</param>
	/// <param name="cell">The cell.</param>
	internal void MarkDirty(int sheet, FormulaCell2 cell)
	{
		// A cell already in state 4 is skipped, so DirtyCount counts each cell once;
		// m_dirtyRanges[sheet] is read here without a null check on the array itself.
		if (cell.auqs() == 4)
		{
			return;
		}

		DirtyCount++;
		cell.auqp((byte)4);

		if (m_dirtyRanges[sheet] == null)
		{
			m_dirtyRanges[sheet] = new SequenceMatcher(16);
		}
		m_dirtyRanges[sheet].IndexOfPacked(cell.auqm, cell.auqn, cell.auqm, cell.auqn);
	}

	/// <summary>
	/// Determine whether a range holds cells marked as to be recalculated.
	/// </summary>
	/// <param name="sheet">Sheet index of the range.</param>
	/// <param name="range">The range.</param>
	internal bool IsDirtyInRange(int sheet, CellRange6 range)
	{
		// DirtyCount is tested first, so the range sets are read only after some cell has been
		// marked dirty.
		if (DirtyCount > 0 && m_dirtyRanges[sheet] != null)
		{
			return m_dirtyRanges[sheet].IntersectInto(range, null) > -1;
		}
		return false;
	}

	/// <summary>
	/// Recalculates the formulas repeatedly until the values do not change any more
	/// or the iteration count is reached.
	/// </summary>
	/// <param name="context">Calculate context.</param>
	internal void RecalculateDirty(EvalContext context)
	{
		// Runs at most IterationCount passes. In each pass, sheets are visited in order and their
		// sorted formulas are recalculated; the first value change, measured with the tolerance
		// from cahy(), marks the pass as not converged, and a pass with no change ends the loop.
		// For example, with IterationCount 100, the pass numbers in the log run from 0 to 99.
		if (DirtyCount < 1 || !IterationEnabled)
		{
			return;
		}

		IsRecalculating = true;

		IChangeCollector comparer = new ToleranceComparer(Workbook.GetSettings().bslc.cahy());
		bool logging = FormulaOptions.caqs.aoee();
		bool canTrace = FormulaOptions.caqs.aodx != null;
		bool autoTrace = false;
		bool tracing = false;

		for (int remaining = IterationCount; remaining > 0; remaining--)
		{
			if (logging)
			{
				FormulaOptions.caqs.aoed(string.Concat(StringPool.Lookup(-187782163), (IterationCount - remaining).ToString()));
			}

			bool converged = true;
			for (int sheet = 0; sheet < Sheets.Count; sheet++)
			{
				CellCollection3 cells = Sheets[sheet].opj().aier;
				if (cells.Count < 1)
				{
					continue;
				}

				string prefix;
				if (!logging)
				{
					prefix = null;
				}
				else
				{
					prefix = string.Concat(new string[]
					{
						StringPool.Lookup(-187782148),
						(IterationCount - remaining).ToString(),
						StringPool.Lookup(-187782205),
						sheet.ToString(),
						StringPool.Lookup(-187794014)
					});
				}

				FormulaCell2[] formulas = cells.SortedFormulas();
				if (formulas == null)
				{
					if (logging)
					{
						FormulaOptions.caqs.aoed(string.Concat(prefix.Substring(2), cells.bqre.opo(), StringPool.Lookup(-187782198)));
					}
					continue;
				}

				if (logging)
				{
					FormulaOptions.caqs.aoed(string.Concat(prefix.Substring(2), cells.bqre.opo(), StringPool.Lookup(-187782226), formulas.Length.ToString()));
				}

				context.akqj(sheet);
				int changed = 0;
				for (int i = 0; i < formulas.Length; i++)
				{
					FormulaCell2 cell = formulas[i];
					context.akpu = true;
					// Tracing is switched on automatically once, when aoef() and context.akql()
					// both hold; after that trace is written, canTrace is cleared so no later cell
					// is traced.
					if (canTrace)
					{
						tracing = FormulaOptions.caqs.aoeh();
						if (!tracing && FormulaOptions.caqs.aoef() && context.akql())
						{
							tracing = true;
							autoTrace = true;
						}
					}

					// Once this pass has seen a change and nothing is logged or traced, the old
					// value is not needed, so the cell is recalculated without comparing its
					// values.
					if (!converged && !logging && !tracing)
					{
						cell.aurc(context);
					}
					else
					{
						ValueKind11 oldKind = cell.auqk;
						object oldValue = cell.auql;
						cell.aurc(context);
						if (comparer.lyi(oldKind, oldValue, cell.auqk, cell.auql))
						{
							converged = false;
							if (logging)
							{
								// While logging, a progress line carrying the running count is
								// written before every 30th change after the first.
								if (changed % 30 == 0 && changed > 0)
								{
									FormulaOptions.caqs.aoed(string.Concat(prefix, changed.ToString()));
								}
								changed++;
								StringBuilder sb = new StringBuilder(64);
								sb.Append(StringPool.Lookup(-187745175));
								DateConverter3.bbyy(sb, cell.auqm, cell.auqn);
								sb.Append(StringPool.Lookup(-187701292));
								sb.Append(CellValue2.aktw(oldKind, oldValue, false, Workbook.Settings));
								sb.Append(" -> ");
								sb.Append(CellValue2.aktw(cell.auqk, cell.auql, false, Workbook.Settings));
								FormulaOptions.caqs.aoed(sb.ToString());
							}
						}
						else if (tracing)
						{
							StringBuilder trace = context.akqp(cell);
							trace.Append(StringPool.Lookup(-187782262));
							cell.auqp(context, trace);
							if (autoTrace)
							{
								FormulaOptions.caqs.aoed(false);
								FormulaOptions.caqs.aoed();
								canTrace = false;
							}
						}
					}
				}
			}

			if (converged)
			{
				if (logging)
				{
					FormulaOptions.caqs.aoed(string.Concat(StringPool.Lookup(-187782543), remaining.ToString()));
				}
				break;
			}
		}

		IsRecalculating = false;
	}

	/// <summary>
	/// Records the evaluation of a cell in the journal of the current sheet.
	/// </summary>
	/// <param name="context">The current operational context.</param>
	/// <param name="sheetIndex">Sheet index of the cell.</param>
	/// <param name="row">Row index.</param>
	/// <param name="column">Column index.</param>
	internal void EvaluateCell(EvalContext context, int sheetIndex, int row, int column)
	{
		// In single-cell mode, the group array is sized lazily by the last sheet that has cells,
		// and each sheet's groups are computed on first request, with an empty array stored when
		// there are none. If row and column fall inside a group's range, they are replaced by that
		// range's bhlw and bhly before the journal entry is written.
		int[] groups;
		if (m_isSingleCellMode)
		{
			if (m_cellFragmentGroups == null)
			{
				for (int sheet = Sheets.Count - 1; sheet > -1; sheet--)
				{
					if (Sheets[sheet].opj().aier.Count > 0)
					{
						m_cellFragmentGroups = new int[sheet + 1][];
						break;
					}
				}
				if (m_cellFragmentGroups == null)
				{
					m_cellFragmentGroups = new int[0][];
				}
			}

			if (sheetIndex < m_cellFragmentGroups.Length)
			{
				groups = m_cellFragmentGroups[sheetIndex];
				if (groups == null)
				{
					groups = GetRecalculateBlockGroups(sheetIndex);
					if (groups == null)
					{
						groups = new int[0];
					}
					m_cellFragmentGroups[sheetIndex] = groups;
				}
			}
			else
			{
				groups = null;
			}
		}
		else
		{
			groups = sheetIndex < m_cellFragmentGroups.Length ? m_cellFragmentGroups[sheetIndex] : null;
		}

		if (groups != null && groups.Length != 0)
		{
			FormulaCell2[] cells = Sheets[sheetIndex].opj().aier.Cells;
			for (int i = 0; i < groups.Length; i++)
			{
				CellRange6 range = ((DefinedName)(object)cells[groups[i]]).bnmh();
				if (range.bhmd(row, column))
				{
					row = range.bhlw;
					column = range.bhly;
					break;
				}
			}
		}

		FormulaCell2 cell = (FormulaCell2)context.bkyc;
		// When auqt() holds and auqq() does not, the cell is rebuilt from its auqj data through
		// the context's reader before its auqi index is journaled.
		if (cell.auqt() && !cell.auqq())
		{
			BinaryReader2 obuf = context.akqo();
			obuf.rqh(cell.auqj, 0, -1);
			obuf.btxu(1);
			int flags = obuf.rqk();
			cell = cell.auqp(context.akpt, flags, obuf.rql());
		}

		context.akpt.aier.Journal.wfv(cell.auqi, sheetIndex, row, column);
	}

	/// <summary>
	/// Returns the indexes of the shared formula cells of a sheet.
	/// </summary>
	/// <param name="sheetIndex">The sheet.</param>
	/// <returns>The indexes, or null if there are none.</returns>
	private int[] GetRecalculateBlockGroups(int sheetIndex)
	{
		// Scans the cells from UsedLength-1 down to 0, so the indexes come back in descending
		// order; only non-null cells for which auqq() holds and whose range fails bhmb() are kept,
		// and null stands for none.
		Worksheet2 curSheet = Sheets[sheetIndex].opj();
		if (curSheet.aier.Count < 1)
		{
			return null;
		}

		FormulaCell2 cell;
		IntList joinGroups;
		FormulaCell2[] prePendCells = curSheet.aier.Cells;

		joinGroups = new IntList();
		for (int i = curSheet.aier.UsedLength - 1; i > -1; i--)
		{
			cell = prePendCells[i];
			if (cell != null && cell.auqq())
			{
				if (!((DefinedName)(object)cell).bnmh().bhmb())
				{
					joinGroups.Add(i);
				}
			}
		}

		if (joinGroups.GetCount() < 1)
		{
			return null;
		}

		return joinGroups.ToArray(false);
	}

	/// <summary>
	/// The first call creates the map with Add and sets IsTracing; later calls overwrite through
	/// the indexer. CellTracker must already exist.
	/// </summary>
	internal void SetCellMapping(long flag, Cell2 cell)
	{
		if (IsTracing)
		{
			CellTracker.mud[flag] = cell;
			return;
		}

		if (CellTracker.mud == null)
		{
			CellTracker.mud = new Hashtable();
		}
		CellTracker.mud.Add(flag, cell);
		IsTracing = true;
	}

	/// <summary>
	/// Per-sheet slot arrays are sized by the sheet's UsedLength and indexed by cell.auqi; an
	/// existing slot has only its stamp refreshed to CurrentStamp.
	/// </summary>
	internal void EnsureSlot(int sheet, FormulaCell2 cell)
	{
		if (ValueSlots[sheet] == null)
		{
			ValueSlots[sheet] = new ValueSlot[Sheets[sheet].opj().aier.UsedLength];
		}

		if (ValueSlots[sheet][cell.auqi] == null)
		{
			ValueSlots[sheet][cell.auqi] = new ValueSlot(cell, CurrentStamp);
			return;
		}

		ValueSlots[sheet][cell.auqi].aamz = CurrentStamp;
	}

	/// <summary>
	/// Creates the slot from the cell or, when it exists, updates it with aana(cell).
	/// </summary>
	internal void RecordSlotValue(int sheet, FormulaCell2 cell)
	{
		if (ValueSlots[sheet] == null)
		{
			ValueSlots[sheet] = new ValueSlot[Sheets[sheet].opj().aier.UsedLength];
		}

		if (ValueSlots[sheet][cell.auqi] == null)
		{
			ValueSlots[sheet][cell.auqi] = new ValueSlot(cell);
			return;
		}

		ValueSlots[sheet][cell.auqi].aana(cell);
	}

	internal void RecordStackEntry(long flag)
	{
		if (CellTracker != null)
		{
			CellTracker.mum(flag, StackTop);
		}
	}

	/// <summary>
	/// Always false while no cell mapping has been set, which leaves the decision to the caller.
	/// </summary>
	internal bool TryResolveSlot(int sheet, FormulaCell2 cell, bool value)
	{
		if (!IsTracing)
		{
			return false;
		}

		return CellTracker.mum(sheet, cell, value, this);
	}

	/// <summary>
	/// Removes a cell key from the stack, searching down from the last removal.
	/// </summary>
	/// <param name="flag">The cell key.</param>
	internal void RemoveFromStack(long flag)
	{
		// The search goes down from the cursor, and the key is expected to lie below it. For
		// example, with StackTop 6 and the key at index 3, entries 4 and 5 are dropped and
		// StackTop becomes 4; a next call with the key at index 1 drops index 2, shifts index 3
		// down to 2 and leaves StackTop at 3.
		if (m_removeCursor < 0)
		{
			m_removeCursor = StackTop;
		}

		int topIndex = m_removeCursor;
		m_removeCursor--;

		while (Stack[m_removeCursor] != flag)
		{
			m_removeCursor--;
		}

		StackTop -= topIndex - m_removeCursor - 1;
		Array.Copy(Stack, topIndex, Stack, m_removeCursor + 1, StackTop - m_removeCursor - 1);
	}

	/// <summary>
	/// Return the range of row index.
	/// </summary>
	public int MaxRow()
	{
		// Zero-based maximum row index.
		return IsLegacyFormat ? 65535 : 1048575;
	}

	/// <summary>
	/// Return the range of col index.
	/// </summary>
	public int MaxColumn()
	{
		// Zero-based maximum column index.
		return IsLegacyFormat ? 255 : 16383;
	}

	/// <summary>
	/// Return the context of the specified link.
	/// </summary>
	internal FormulaContext GetSubContext(int index, Workbook workbook)
	{
		// Sub-contexts are created on demand in single-cell read-only mode with caqh cleared,
		// reused for the same link index, and disposed with this context.
		if (m_subContexts == null)
		{
			m_subContexts = new FormulaContext[Sheets.bcwu().Count];
		}

		FormulaContext curContext = m_subContexts[index];
		if (curContext == null)
		{
			CalculationOptions calculationOptions = new CalculationOptions();
			calculationOptions.caqh = false;

			curContext = new FormulaContext(workbook, ContextKind.SingleCellReadOnly, calculationOptions);
			m_subContexts[index] = curContext;
		}

		return curContext;
	}

	/// <summary>
	/// The result is computed once per sheet: the first call sets the checked bit and stores true
	/// only when oqp() holds and oqn().bnjw() returns true.
	/// </summary>
	internal bool IsVolatile(int sheetIndex)
	{
		if (m_volatileFlags == null)
		{
			m_volatileFlags = BitArrayBase.bglq(Sheets.Count << 1);
		}
		else if (m_volatileFlags[sheetIndex << 1])
		{
			return m_volatileFlags[(sheetIndex << 1) + 1];
		}

		m_volatileFlags[sheetIndex << 1] = true;
		Worksheet3 curSht = Sheets[sheetIndex];
		if (curSht.oqp() && curSht.oqn().bnjw())
		{
			m_volatileFlags[(sheetIndex << 1) + 1] = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Looks in NameCache first, then in the table from Environment.brza(), and finally calls
	/// Environment.bryw. Only the last result is cached; when it is null, the stored null reads as
	/// a miss on the next lookup, so bryw runs again.
	/// </summary>
	internal IValueFactory GetFunctionInfo(string name)
	{
		IValueFactory res = null;
		if (NameCache != null)
		{
			res = (IValueFactory)NameCache[name];
		}
		if (res != null)
			return res;

		if (Environment.brza() != null)
		{
			res = (IValueFactory)Environment.brza()[name];
			if (res != null)
			{
				return res;
			}
		}

		res = Environment.bryw(name, false);
		if (NameCache == null)
		{
			NameCache = new Hashtable();
		}

		NameCache[name] = res;
		return res;
	}

	internal MarkedText InvokeFunction(string name, TypeCode typeCode, object value)
	{
		IValueFactory function = GetFunctionInfo(name);
		return function.CreateTyped(Environment.bryx(), typeCode, value);
	}

	internal MarkedText InvokeNamedFunction(string name, object value)
	{
		IValueFactory function = GetFunctionInfo(name);
		return function.Create(Environment.bryx(), value);
	}

	/// <summary>
	/// The current sheet always matches; any other index matches only when some other link reports
	/// aofx() and the link at that index does as well.
	/// </summary>
	internal bool IsInCurrentSheet(int sheetIndex)
	{
		if (sheetIndex == CurrentSheetIndex)
		{
			return true;
		}

		if (!m_hasLinkedSheets)
		{
			return false;
		}

		return Sheets.bcwu()[sheetIndex].aofx();
	}

	internal CellRef GetCellRef(int index)
	{
		return FindOrCreateRef(CurrentSheetIndex, index, index);
	}

	internal CellRef GetCellRefInSheet(int row, int col)
	{
		return FindOrCreateRef(CurrentSheetIndex, row, col);
	}

	/// <summary>
	/// Returns the instance of a cell reference, creating it if needed.
	/// </summary>
	internal CellRef FindOrCreateRef(int rsheetIndex, int rrow, int rcol)
	{
		// A reference already held by Sheets.bcwl() wins; otherwise it is cached in ErrorCache
		// under sheet << 32 | col << 16 | row. For example, sheet 2, row 5 and column 3 give
		// 8590131205.
		RefTable manager = Sheets.bcwl();

		int idx = manager.bzou(rsheetIndex, rrow, rcol, false);
		if (idx > -1)
		{
			return manager[idx];
		}

		long key = ((long)rsheetIndex << 32) | (long)(rcol << 16 | rrow);

		object cached;
		CellRef reference;
		if (ErrorCache != null)
		{
			cached = ErrorCache[key];
			if (cached != null)
			{
				return (CellRef)cached;
			}
		}
		else
		{
			ErrorCache = new Hashtable();

			// On first creation, the cache is seeded with the reference from FindSameSheetRef;
			// 4294901758 equals 65534 << 16 | 65534, which is the key the formula above gives for
			// row and column 65534.
			CellRef wholeRow = FindSameSheetRef();
			if (wholeRow != null)
			{
				ErrorCache.Add(((long)wholeRow.bpbc << 32) | 4294901758L, wholeRow);
			}
		}

		// The new reference is only cached here and is not added to Sheets.bcwl().
		reference = new CellRef((ushort)rsheetIndex, (ushort)rrow, (ushort)rcol);
		ErrorCache.Add(key, reference);
		return reference;
	}

	/// <summary>
	/// Uses the first link of kind Same and returns its reference at row and column 65534, taken
	/// from the table when present or newly built without being stored; it returns null when no
	/// link has that kind.
	/// </summary>
	internal CellRef FindSameSheetRef()
	{
		LinkCollection links = Sheets.bcwu();
		int count = links.Count;

		for (int i = 0; i < count; i++)
		{
			if (links[i].aofs() == LinkKind.Same)
			{
				RefTable manager = Sheets.bcwl();
				int idx = manager.bzou(i, 65534, 65534, false);
				if (idx > -1)
				{
					return manager[idx];
				}
				return new CellRef((ushort)i, 65534, 65534);
			}
		}

		return null;
	}

	internal bool GetDiagnosticsFlag()
	{
		if (Diagnostics == null)
		{
			return false;
		}

		return Diagnostics.aykg;
	}

	/// <summary>
	/// Removes the cached ranges of the given item that intersect a range.
	/// </summary>
	internal void ClearDependents(int index, CellRange6 range)
	{
		// Removes from each buffer the entries that share the item index, belong to a sheet
		// IsInCurrentSheet accepts and whose span satisfies range.bhme; a single match uses bqql
		// and several use bqqm. The secondary buffer is disposed afterwards, and the named-item
		// cache is cleared in all cases.
		ArrayList matches = null;

		if (m_primaryBuffer != null)
		{
			if (m_primaryBuffer.bqql() > 0)
			{
				matches = new ArrayList(Math.Min(m_primaryBuffer.bqql(), 4));
				IEnumerator en = m_primaryBuffer.bqqs();
				while (en.MoveNext())
				{
					SpanCursor cursor = (SpanCursor)en.Current;
					if (cursor.ItemIndex == index)
					{
						if (IsInCurrentSheet(cursor.SheetIndex) && range.bhme(cursor.Span))
						{
							matches.Add(cursor);
						}
					}
				}

				if (matches.Count == 1)
				{
					m_primaryBuffer.bqql(matches[0]);
				}
				else if (matches.Count > 1)
				{
					m_primaryBuffer.bqqm((IList)matches);
				}
			}
		}

		if (m_secondaryBuffer != null && m_secondaryBuffer.bqql() > 0)
		{
			if (matches == null)
			{
				matches = new ArrayList(Math.Min(m_secondaryBuffer.bqql(), 4));
			}
			else
			{
				matches.Clear();
			}

			IEnumerator en = m_secondaryBuffer.bqqs();
			while (en.MoveNext())
			{
				ArrayFetcher fetcher = (ArrayFetcher)en.Current;
				if (fetcher.bhke == index && IsInCurrentSheet(fetcher.bhkd) && range.bhme(fetcher.bhkf))
				{
					matches.Add(fetcher);
				}
			}

			if (matches.Count == 1)
			{
				m_secondaryBuffer.bqql(matches[0]);
			}
			else if (matches.Count > 1)
			{
				m_secondaryBuffer.bqqm((IList)matches);
			}
		}

		if (m_secondaryBuffer != null)
		{
			m_secondaryBuffer.Dispose();
			m_secondaryBuffer = null;
		}

		if (m_nameCacheTable != null)
		{
			m_nameCacheTable.Clear();
			m_nameCacheList.bqqm();
		}
	}

	/// <summary>
	/// The current sheet's own link is skipped, so this answers whether another link reports
	/// aofx().
	/// </summary>
	private bool HasOtherLinkedSheets()
	{
		LinkCollection links = Sheets.bcwu();
		for (int i = links.Count - 1; i > -1; i--)
		{
			if (i != CurrentSheetIndex && links[i].aofx())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the references of the cells on the stack.
	/// </summary>
	public string[] GetStackNames()
	{
		// Each name starts with a sheet prefix only when its sheet differs from the previous
		// entry's sheet, because lastSheet carries over while the builder is emptied for each
		// entry.
		string[] names = new string[StackTop];
		int lastSheet = -1;
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < names.Length; i++)
		{
			long flag = Stack[i];
			int sheetIndex = FormulaCell2.auqp(flag);
			Worksheet3 sheet = Sheets[sheetIndex];
			if (sheetIndex != lastSheet)
			{
				sb.Append(sheet.opo());
				sb.Append('!');
				lastSheet = sheetIndex;
			}
			FormulaCell2 cell = sheet.opj().aier[FormulaCell2.aurc(flag)];
			DateConverter3.bbyy(sb, cell.auqm, cell.auqn);
			names[i] = sb.ToString();
			sb.Length = 0;
		}
		return names;
	}

	private sealed partial class RangeEnumerator : StepBase
	{
		[Tracked]
		private readonly EvalContext m_context;
		private FormulaCell2[] m_cells;
		/// <summary>
		/// Both indexes start at -1, before the first sheet and cell.
		/// </summary>
		private int m_sheetIndex = -1;
		private int m_cellIndex = -1;

		public RangeEnumerator(EvalContext context)
		{
			m_context = context;
		}
	}

	private sealed partial class CellEnumerator : StepBase
	{
		[Tracked]
		private readonly EvalContext m_context;
		private readonly int m_start;
		private int m_position;

		public CellEnumerator(EvalContext context, int start)
		{
			m_context = context;
			m_start = start;
			// Positioned one before start, so the first step lands on the stack index where
			// ResolveCell found the repeated key.
			m_position = start - 1;
		}
	}

	private sealed partial class CacheHolder
	{
		/// <summary>
		/// Maps a table's GetPosition() to an array of column cursors, one per table column; it is
		/// filled by GetOrCreateCell.
		/// </summary>
		internal Hashtable Table;
	}
}
