/*
 * Evaluates formula cells, caching one node per slot indexed by the cell's auqn minus LastRow.
 * BuildNode parses each source formula and walks its token tree with TouchesDependency against
 * optional start and end trackers. It then either folds the formula to a constant or keeps the
 * touched tokens with their drained dependency keys. EvaluateCell reloads the current node when
 * the sheet index changes, publishes start or end values through yvj and writes the resolved
 * result into the cell. ApplyLayout wraps evaluation so the shared dictionary on HostPlot.akqh.yum
 * ends up holding its entry contents again, and a stamp counter marks dependency arrays so
 * recursive walks visit each one once per pass.
 */
using System;
using System.Collections;
using System.IO;

internal sealed partial class FormulaEvaluator : ScaledBarBase
{
	/// <summary>
	/// Base for cached evaluation nodes; formulaCell holds the parsed token or the constant the
	/// node was built from.
	/// </summary>
	private abstract class NodeBase
	{
		protected readonly Cell2 formulaCell;

		internal abstract bool IsVolatile();

		internal abstract Cell2 Resolve(FormulaEvaluator evaluator);

		protected NodeBase(Cell2 cell)
		{
			formulaCell = cell;
		}
	}

	private partial class FormulaNode : NodeBase
	{
		/// <summary>
		/// Key built by CellEditor.tom from the sheet, row and aktq column of the source value in
		/// BuildNode.
		/// </summary>
		protected readonly long resultKey;

		/// <summary>
		/// Tokens TouchesDependency reported as touching, in the order found; never empty, since
		/// BuildNode folds formulas with no touched token into a constant node.
		/// </summary>
		protected readonly Cell2[] arguments;

		internal FormulaNode(Cell2 cell, long key, Cell2[] args)
			: base(cell)
		{
			resultKey = key;
			arguments = args;
		}
	}

	/// <summary>
	/// Built when the formula touches both trackers; RangeFormulaNode covers the end side only and
	/// ConditionalFormulaNode the start side only.
	/// </summary>
	private sealed class CombinedFormulaNode : FormulaNode
	{
		private readonly long[] startDependencies;

		private readonly long[] endDependencies;

		internal CombinedFormulaNode(Cell2 cell, long key, Cell2[] args, long[] startKeys, long[] endKeys)
			: base(cell, key, args)
		{
			startDependencies = startKeys;
			endDependencies = endKeys;
		}
	}

	private sealed class RangeFormulaNode : FormulaNode
	{
		private readonly long[] endDependencies;

		internal RangeFormulaNode(Cell2 cell, long key, Cell2[] args, long[] endKeys)
			: base(cell, key, args)
		{
			endDependencies = endKeys;
		}
	}

	private sealed class ConditionalFormulaNode : FormulaNode
	{
		private readonly long[] startDependencies;

		internal ConditionalFormulaNode(Cell2 cell, long key, Cell2[] args, long[] startKeys)
			: base(cell, key, args)
		{
			startDependencies = startKeys;
		}
	}

	private sealed partial class EvalState : IMatchTest
	{
		private readonly FormulaEvaluator owner;

		internal int sheetIndex;

		internal int previousSheetIndex;

		private readonly CellValue2 buffer = new CellValue2();

		private bool isFirst = true;

		private bool isActive = true;

		/// <summary>
		/// A fresh state starts with LastColumn as its sheet index; EvaluateCell compares that
		/// index with each cell's auqm to decide whether to reload the current node.
		/// </summary>
		internal EvalState(FormulaEvaluator evaluator)
		{
			sheetIndex = evaluator.LastColumn;
			owner = evaluator;
		}

		/// <summary>
		/// Shares the owner and copies the indices and flags; each copy still gets its own new
		/// buffer from the field initializer.
		/// </summary>
		internal EvalState(EvalState other)
		{
			owner = other.owner;
			sheetIndex = other.sheetIndex;
			previousSheetIndex = other.previousSheetIndex;
			isFirst = other.isFirst;
			isActive = other.isActive;
		}
	}

	private EvalState state;

	private readonly Hashtable startTable;

	private readonly Hashtable endTable;

	/// <summary>
	/// Sized in the constructor and pre-filled with emptyNode, so slot lookups never return null.
	/// </summary>
	private readonly NodeBase[] nodes;

	private readonly CacheEntry startEntry;

	private readonly CacheEntry endEntry;

	private readonly LiveSetTracker startTracker;

	private readonly LiveSetTracker endTracker;

	/// <summary>
	/// Maps a cell key to the ValueSlot captured on the first CollectDependencies visit;
	/// ApplyLayout writes these back through aanb.
	/// </summary>
	private readonly Hashtable savedSlots;

	private NodeBase currentNode;

	private readonly NodeBase emptyNode = new fmo(ArgumentSentinels.Empty2);

	/// <summary>
	/// Visit marker stored in element 0 of dependency arrays; AdvanceStamp starts a new pass so
	/// arrays marked earlier are walked again.
	/// </summary>
	private long stamp = 255L;

	internal FormulaEvaluator(CellRange5 range, EvalContext context)
		: base(range, context)
	{
		CellRange6 bounds = range.bnmh();
		nodes = new NodeBase[bounds.bhmh() + 1];
		ArrayHelper.Fill(nodes, 0, nodes.Length, emptyNode);
		currentNode = emptyNode;
		// The start cache, table and tracker exist only with HasStartOffset, and the end side only
		// with HasEndOffset; later code guards on these flags or on null.
		if (HasStartOffset)
		{
			startEntry = new CacheEntry();
			startTable = new Hashtable();
			startTracker = new LiveSetTracker(context.akqf, range.StartColumn, range.StartRow, HostPlot, startTable);
		}
		else
		{
			startEntry = null;
			startTable = null;
			startTracker = null;
		}
		if (HasEndOffset)
		{
			endEntry = new CacheEntry();
			endTable = new Hashtable();
			endTracker = new LiveSetTracker(context.akqf, range.EndColumn, range.EndRow, HostPlot, endTable);
		}
		else
		{
			endEntry = null;
			endTable = null;
			endTracker = null;
		}
		savedSlots = new Hashtable();
		state = new EvalState(this);
	}

	internal override void ApplyLayout(FormulaCell2 cell)
	{
		IDictionary dictionary = null;
		object[] keys = null;
		object[] values = null;
		// Snapshot of the shared dictionary, copied into arrays so evaluation below may change it
		// freely; it is put back at the end.
		if (HostPlot.akqh.yuj)
		{
			dictionary = HostPlot.akqh.yum.mud;
			keys = new object[dictionary.Count];
			values = new object[keys.Length];
			int index = 0;
			foreach (object key in dictionary.Keys)
			{
				keys[index] = key;
				values[index] = dictionary[key];
				index++;
			}
		}
		// When already pending, evaluation runs on a copied context, and the original context and
		// current node are restored afterwards so the outer evaluation is left intact.
		if (IsPending)
		{
			EvalContext savedContext = HostPlot;
			NodeBase savedNode = currentNode;
			HostPlot = new EvalContext(HostPlot);
			if (IsVisible)
			{
				IsVisible = false;
				FirstIndex = state.sheetIndex;
				FirstRow = state.previousSheetIndex;
				// State is replaced by a clone before aifk receives it, so the earlier state
				// object keeps its values.
				state = new EvalState(state);
				HostPlot.akpt.aifk(bdyd, bdyd.bhlx, bdyd.bhlz, state, true, true);
			}
			else
			{
				EvaluateCell(cell);
				bdye--;
			}
			HostPlot = savedContext;
			currentNode = savedNode;
		}
		else if (IsVisible)
		{
			// The area is copied from bdyd and its bhly and bhlw are each reduced by one before
			// aifk runs; afterwards every saved slot is written back to its cell.
			CellRange6 area = CellRange6.bhmg(bdyd);
			area.bhly--;
			area.bhlw--;
			HostPlot.akpt.aifk(area, area.bhlw, area.bhly, state, false, false);
			foreach (object slotKey in savedSlots.Keys)
			{
				long cellKey = (long)slotKey;
				((ValueSlot)savedSlots[slotKey]).aanb(HostPlot.akqh.ytk[FormulaCell2.auqp(cellKey)].opj().aier[FormulaCell2.aurc(cellKey)]);
			}
		}
		else
		{
			// IsPending stays set for the duration of EvaluateCell, so a reentrant ApplyLayout
			// takes the pending branch.
			IsPending = true;
			EvaluateCell(cell);
			IsPending = false;
			bdye--;
		}
		// The dictionary is emptied and refilled from the snapshot; if no snapshot exists because
		// the flag was off on entry, the flag is cleared instead.
		if (HostPlot.akqh.yuj)
		{
			HostPlot.akqh.yum.mud.Clear();
			if (keys == null)
			{
				HostPlot.akqh.yuj = false;
				return;
			}
			IDictionary mud = HostPlot.akqh.yum.mud;
			for (int i = 0; i < keys.Length; i++)
			{
				mud.Add(keys[i], values[i]);
			}
		}
	}

	internal void EvaluateCell(FormulaCell2 cell)
	{
		// A different sheet index rebuilds currentNode from the value buffer for the cell's auqm;
		// otherwise the cached end value is republished when end tracking exists.
		if (state.sheetIndex != cell.auqm)
		{
			ValueBuffer buffer = HostPlot.akpt.aify().bigc.tyd(cell.auqm);
			SetCurrentNode(buffer);
		}
		else if (endEntry != null)
		{
			HostPlot.akqh.yvj(EndOffsetTicks, endEntry.afmf);
		}
		EvaluateNode(cell);
	}

	internal void EvaluateNode(FormulaCell2 cell)
	{
		// In extended mode the slot's node supplies the start value and nodes[0] the result. With
		// only a start offset, currentNode gives the result. Otherwise the slot's own node does.
		// For example, auqn 12 with LastRow 10 uses nodes[2].
		if (IsExtended)
		{
			startEntry.afmf = nodes[cell.auqn - LastRow].Resolve(this);
			HostPlot.akqh.yvj(StartOffsetTicks, startEntry.afmf);
			cell.auqp(nodes[0].Resolve(this), HostPlot);
		}
		else if (HasStartOffset)
		{
			HostPlot.bkye = cell.auqm;
			startEntry.afmf = nodes[cell.auqn - LastRow].Resolve(this);
			HostPlot.akqh.yvj(StartOffsetTicks, startEntry.afmf);
			cell.auqp(currentNode.Resolve(this), HostPlot);
		}
		else
		{
			HostPlot.bkyf = cell.auqn;
			cell.auqp(nodes[cell.auqn - LastRow].Resolve(this), HostPlot);
		}
		bdye--;
	}

	/// <summary>
	/// Reports whether a token tree depends on the tracker and collects touching tokens in found.
	/// Entries before foundCount came from an earlier pass: such a token counts as touching here,
	/// and AddUnique treats them differently.
	/// </summary>
	internal bool TouchesDependency(Cell2 token, CacheEntry entry, ArrayList found, int foundCount, FormulaEvaluatorBase evaluator)
	{
		switch (token.ped())
		{
		case ValueKind4.Function:
		{
			FormulaFunctionContext function = (FormulaFunctionContext)token;
			Cell2[] args = function.bqne();
			if (args != null)
			{
				// Every argument is visited instead of stopping at the first hit, so all touching
				// sub-tokens get recorded.
				bool touched = false;
				foreach (Cell2 arg in args)
				{
					if (TouchesDependency(arg, entry, found, foundCount, evaluator))
					{
						touched = true;
					}
				}
				if (touched)
				{
					AddUnique(token, found, foundCount);
					return true;
				}
			}
			switch (function.bqnb().bupb())
			{
			// These functions count as touching regardless of their arguments, so formulas using
			// them are not folded to a constant.
			case FunctionId.RAND:
			case FunctionId.NOW:
			case FunctionId.RANDBETWEEN:
				AddUnique(token, found, foundCount);
				return true;
			}
			break;
		}
		case ValueKind4.Operator:
			if (((Container2)token).zpo())
			{
				if (TouchesDependency(((ParseNode)token).zpm(), entry, found, foundCount, evaluator))
				{
					AddUnique(token, found, foundCount);
					return true;
				}
				break;
			}
			// The non-short-circuit | visits both operands even when the left one already touches.
			if (TouchesDependency(((ResultFactory)token).ajsg(), entry, found, foundCount, evaluator) | TouchesDependency(((ResultFactory)token).ajsi(), entry, found, foundCount, evaluator))
			{
				AddUnique(token, found, foundCount);
				return true;
			}
			break;
		case ValueKind4.Reference:
		{
			AreaToken area = ((ReferenceOperand2)token).bmhx();
			CellRef sheet = area.brjh();
			if (area.brjw())
			{
				// A self reference, with no sheet or the host sheet and with row and column
				// matching the tracker, binds the token to the cache entry and reports touching
				// without adding it to found.
				if ((sheet == null || (object)sheet == HostPlot.akqg) && area.brjj() == evaluator.GetRow() && area.brjk() == evaluator.GetColumn())
				{
					token.ped(entry);
					return true;
				}
			}
			if (evaluator.ReferencesReference(area))
			{
				AddUnique(token, found, foundCount);
				return true;
			}
			break;
		}
		}
		// A token already found in an earlier pass still counts as touching; any other token has
		// its flag cleared with ped(false).
		if (foundCount > 0)
		{
			for (int i = 0; i < foundCount; i++)
			{
				if (found[i] == token)
				{
					return true;
				}
			}
		}
		token.ped(false);
		return false;
	}

	internal void AdvanceStamp()
	{
		stamp++;
	}

	/// <summary>
	/// Logs through ErrorLogger, then writes the start table to path plus -c-off.txt, the end table
	/// to -i-off.txt and, when the flag is on, the shared dictionary to -ec.txt.
	/// </summary>
	private void DumpTables(string path)
	{
		ErrorLogger.bxtg(StringPool.Lookup(-187800561) + path);
		if (startTable != null)
		{
			StreamWriter streamWriter = File.CreateText(path + "-c-off.txt");
			foreach (object key in startTable.Keys)
			{
				WriteEntry(streamWriter, key, startTable[key]);
			}
			streamWriter.Close();
		}
		if (endTable != null)
		{
			StreamWriter streamWriter2 = File.CreateText(path + "-i-off.txt");
			foreach (object key2 in endTable.Keys)
			{
				WriteEntry(streamWriter2, key2, endTable[key2]);
			}
			streamWriter2.Close();
		}
		if (!HostPlot.akqh.yuj)
		{
			return;
		}
		StreamWriter streamWriter3 = File.CreateText(path + "-ec.txt");
		foreach (object key3 in HostPlot.akqh.yum.mud.Keys)
		{
			streamWriter3.Write(key3);
			streamWriter3.Write(':');
			streamWriter3.WriteLine(HostPlot.akqh.yum.mud[key3]);
		}
		streamWriter3.Close();
	}

	private void WriteEntry(StreamWriter writer, object key, object value)
	{
		if (key == string.Empty)
		{
			writer.WriteLine("Empty root id : " + ((value != null) ? value.ToString() : null));
			return;
		}
		writer.Write(key);
		writer.Write(':');
		if (value == LiveSetTracker.amyy)
		{
			writer.WriteLine('F');
			return;
		}
		if (value == LiveSetTracker.SatisfiedMarker)
		{
			writer.WriteLine('T');
			return;
		}
		long[] array = (long[])value;
		// Element 0 holds the visit stamp and is skipped. A new indented line starts before
		// elements 1, 9, 17 and so on, giving eight values per line.
		for (int i = 1; i < array.Length; i++)
		{
			if (i % 8 == 1)
			{
				writer.WriteLine();
				writer.Write("    ");
			}
			writer.Write(array[i].ToString() + ", ");
		}
		writer.WriteLine();
	}

	/// <summary>
	/// Prints the dependency tree under key, adding four spaces of indent per level. An array
	/// already carrying the current stamp is printed without its children, which stops cycles.
	/// </summary>
	private void WriteTree(StreamWriter writer, Hashtable table, long key, string indent)
	{
		writer.Write(indent);
		writer.Write(key);
		writer.Write(':');
		object value = table[key];
		if (value == LiveSetTracker.amyy)
		{
			writer.WriteLine('F');
		}
		else if (!(value is long[] array))
		{
			writer.WriteLine('T');
		}
		else if (array[0] != stamp)
		{
			array[0] = stamp;
			indent += "    ";
			for (int i = 1; i < array.Length; i++)
			{
				WriteTree(writer, table, array[i], indent);
			}
		}
		writer.WriteLine();
	}

	/// <summary>
	/// Marks the key's cell and, recursively, every cell in its dependency array, saving each
	/// cell's ValueSlot once. The stamp is stored before recursing, so a cycle ends at the second
	/// visit. Call AdvanceStamp before a new walk, or arrays stamped earlier are skipped.
	/// </summary>
	internal void CollectDependencies(long cellKey, Hashtable table)
	{
		// The key packs a sheet index, read by auqp, and a cell index, read by aurc.
		FormulaCell2 cell = HostPlot.akqh.ytk[FormulaCell2.auqp(cellKey)].opj().aier[FormulaCell2.aurc(cellKey)];
		if (!savedSlots.ContainsKey(cellKey))
		{
			savedSlots.Add(cellKey, new ValueSlot(cell));
		}
		cell.auqp(3);
		object obj = table[cellKey];
		if (obj != LiveSetTracker.amyy && obj != LiveSetTracker.SatisfiedMarker)
		{
			long[] array = (long[])obj;
			if (array[0] != stamp)
			{
				array[0] = stamp;
				for (int i = 1; i < array.Length; i++)
				{
					CollectDependencies(array[i], table);
				}
			}
		}
	}

	/// <summary>
	/// Cells whose entry is the amyy marker are left alone. Any other cell gets aurc with a copied
	/// context, switched to the cell's sheet when that differs.
	/// </summary>
	internal void RebindCell(long cellKey, Hashtable table)
	{
		object obj = table[cellKey];
		if (obj == LiveSetTracker.amyy)
		{
			return;
		}
		Worksheet3 sheet = HostPlot.akqh.ytk[FormulaCell2.auqp(cellKey)];
		FormulaCell2 cell = sheet.opj().aier[FormulaCell2.aurc(cellKey)];
		EvalContext context = new EvalContext(HostPlot);
		if (context.bkyd != sheet)
		{
			context.aisw(sheet);
		}
		cell.aurc(context);
	}

	/// <summary>
	/// With foundCount 0 the token is always appended. Otherwise, a token with a non-null agqc has
	/// its cache entry cleared through ped(null) and is then appended. Any other token is skipped
	/// if it already sits among the first foundCount entries.
	/// </summary>
	internal void AddUnique(Cell2 token, ArrayList found, int foundCount)
	{
		if (foundCount > 0)
		{
			if (token.agqc() != null)
			{
				token.ped((CacheEntry)null);
			}
			else
			{
				for (int i = 0; i < foundCount; i++)
				{
					if (found[i] == token)
					{
						return;
					}
				}
			}
		}
		found.Add(token);
	}

	private NodeBase BuildNode(int row, CellValue2 value)
	{
		// Plain values become constant nodes through ConvertByValueType.
		if (value.akts != ValueKind11.Formula)
		{
			return new fmo(ValueFactory2.ConvertByValueType(value.akts, value.aktt));
		}
		EvalContext savedContext = HostPlot;
		// Parsing and both tracker passes run on a copied context with the formula set on it, and
		// the original is restored before any node is built.
		HostPlot = new EvalContext(HostPlot);
		FormulaCell2 formula = (FormulaCell2)value.aktt;
		HostPlot.aisw(formula);
		Cell2 token = formula.auqp(HostPlot, true);
		ArrayList found = new ArrayList(8);
		long[] startDependencies = null;
		long[] endDependencies = null;
		if (HasStartOffset)
		{
			startTracker.ClearFrames();
			startTracker.SetContext(HostPlot);
			if (TouchesDependency(token, startEntry, found, 0, startTracker))
			{
				startDependencies = startTracker.DrainFrame();
			}
			startTracker.SetContext(savedContext);
		}
		if (HasEndOffset)
		{
			endTracker.ClearFrames();
			endTracker.SetContext(HostPlot);
			// The end pass receives found.Count as foundCount, so tokens from the start pass count
			// as touching without being added twice.
			if (TouchesDependency(token, endEntry, found, found.Count, endTracker))
			{
				endDependencies = endTracker.DrainFrame();
			}
			endTracker.SetContext(savedContext);
		}
		HostPlot = savedContext;
		// With no touching token, the result is computed once through pvj and cached as a constant
		// node.
		if (found.Count < 1)
		{
			return new fmo(token.pvj(HostPlot));
		}
		long key = CellEditor.tom(HostPlot.akqf, row, (int)value.aktq);
		Cell2[] args = new Cell2[found.Count];
		for (int i = 0; i < args.Length; i++)
		{
			args[i] = (Cell2)found[i];
		}
		// The node type follows which drained arrays exist: both give CombinedFormulaNode, start
		// only ConditionalFormulaNode, end only RangeFormulaNode and neither a plain FormulaNode.
		if (startDependencies != null)
		{
			if (endDependencies != null)
			{
				return new CombinedFormulaNode(token, key, args, startDependencies, endDependencies);
			}
			return new ConditionalFormulaNode(token, key, args, startDependencies);
		}
		if (endDependencies != null)
		{
			return new RangeFormulaNode(token, key, args, endDependencies);
		}
		return new FormulaNode(token, key, args);
	}

	/// <summary>
	/// Looks up LastRow in the buffer with mwu. A hit (index above -1) extracts the value and
	/// builds a node; a miss falls back to emptyNode and publishes Empty2 as the end value.
	/// </summary>
	internal void SetCurrentNode(ValueBuffer buffer)
	{
		int index = buffer.mwu(LastRow);
		if (index > -1)
		{
			CellValue2 value = buffer.Extract(index, new CellValue2(), 5);
			currentNode = BuildNode(buffer.Capacity(), value);
			if (IsExtended || HasEndOffset)
			{
				endEntry.afmf = currentNode.Resolve(this);
				HostPlot.akqh.yvj(EndOffsetTicks, endEntry.afmf);
			}
		}
		else
		{
			currentNode = emptyNode;
			if (IsExtended || HasEndOffset)
			{
				endEntry.afmf = ArgumentSentinels.Empty2;
				HostPlot.akqh.yvj(EndOffsetTicks, endEntry.afmf);
			}
		}
	}
}
