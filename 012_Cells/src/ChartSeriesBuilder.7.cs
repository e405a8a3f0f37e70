/*
 * Builds and reorders the column and row trees of CellBinding nodes and computes aggregated values
 * for them. Reorder grows each axis tree from a root that holds the shared candidate list bqul.
 * The sort and filter helpers then work on a parent's alnu children: each child's alnt candidates
 * are aggregated through EvaluateTerms, which passes them to ValueKinds.CollectColumnValues and
 * then to AggregateFunctions.Evaluate. EvaluateTerms sets the ActiveItems, ActiveColumnContext and
 * ActiveRowContext fields while it decodes a stored formula and clears them afterwards, and
 * EvaluateReference reads those fields to choose its candidates. The last group of methods copies
 * cell formats from bque.Outline onto cell editors.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class ChartSeriesBuilder
{
	/// <summary>
	/// Holder whose constructor stores two hashtables and a jagged double array by reference.
	/// </summary>
	private sealed class ChartCache
	{
		private Hashtable firstTable;

		private Hashtable secondTable;

		private double[][] values;

		internal ChartCache(Hashtable first, Hashtable second, double[][] values)
		{
			this.firstTable = first;
			this.secondTable = second;
			this.values = values;
		}
	}

	/// <summary>
	/// Orders CellBinding objects by alns. When descending is false it compares y to x, so larger
	/// alns sort first; when descending is true it compares x to y, which gives the natural order.
	/// </summary>
	private sealed class KeyComparer : IComparer
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool descending;

		public KeyComparer(bool descending)
		{
			this.descending = descending;
		}

		public int Compare(object x, object y)
		{
			if (x is CellBinding && y is CellBinding)
			{
				if (!this.descending)
				{
					CellBinding right = (CellBinding)y;
					CellBinding left = (CellBinding)x;
					return right.alns.CompareTo(left.alns);
				}
				CellBinding first = (CellBinding)x;
				CellBinding second = (CellBinding)y;
				return first.alns.CompareTo(second.alns);
			}
			// When either argument is not a CellBinding, the result depends only on the flag: 1
			// when descending and -1 otherwise, whichever argument is the odd one.
			if (this.descending)
			{
				return 1;
			}
			return -1;
		}
	}

	/// <summary>
	/// Works like KeyComparer but is keyed on alnv: descending false reverses the natural order and
	/// descending true keeps it. Non-CellBinding arguments get 1 or -1 from the flag alone.
	/// </summary>
	private sealed class ValueComparer : IComparer
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool descending;

		public ValueComparer(bool descending)
		{
			this.descending = descending;
		}

		public int Compare(object x, object y)
		{
			if (x is CellBinding && y is CellBinding)
			{
				if (!this.descending)
				{
					CellBinding right = (CellBinding)y;
					CellBinding left = (CellBinding)x;
					return right.alnv.CompareTo(left.alnv);
				}
				CellBinding first = (CellBinding)x;
				CellBinding second = (CellBinding)y;
				return first.alnv.CompareTo(second.alnv);
			}
			if (this.descending)
			{
				return 1;
			}
			return -1;
		}
	}

	/// <summary>
	/// Precomputes item orders for the fields that pass both brwk and brwl: ForwardMap for column
	/// fields and BackwardMap for row fields, each indexed by the field's position on its axis. A
	/// map is allocated only when its first qualifying field is found, so it stays null when no
	/// field qualifies, and the slots of other fields stay null. Nothing happens while bqun is
	/// null.
	/// </summary>
	private void BuildSlotMaps()
	{
		if (this.bqun == null)
		{
			return;
		}
		for (int i = 0; i < this.ColumnCount; i++)
		{
			ColumnInfo5 field = this.bque.ColumnFields()[i];
			if (field.brwk())
			{
				if (field.brwl())
				{
					if (this.ForwardMap == null)
					{
						// The map is sized to the larger of the axis count and bqun.Length; with 3
						// column fields and bqun.Length 5 it gets 5 slots.
						int size = Math.Max(this.ColumnCount, this.bqun.Length);
						this.ForwardMap = new int[size][];
					}
					// Orders the field's brtt.behs items by their values (useTag false). The
					// stored entry can be null when ComputeSortOrder skips the field.
					this.ForwardMap[i] = ComputeSortOrder(field, field.brtt.behs, false);
				}
			}
		}
		for (int j = 0; j < this.RowCount; j++)
		{
			ColumnInfo5 field2 = this.bque.RowFields()[j];
			if (field2.brwk() && field2.brwl())
			{
				if (this.BackwardMap == null)
				{
					int size2 = Math.Max(this.RowCount, this.bqun.Length);
					this.BackwardMap = new int[size2][];
				}
				this.BackwardMap[j] = ComputeSortOrder(field2, field2.brtt.behs, false);
			}
		}
	}

	/// <summary>
	/// Builds a fresh root CellBinding for each non-empty axis and expands it through ExpandBranch,
	/// starting at field depth 0. The root's alnt points at bqul only while the expansion runs and
	/// is reset to null afterwards, so the root keeps no reference to that list.
	/// </summary>
	internal void Reorder(EvalContext context)
	{
		if (this.ColumnCount != 0)
		{
			this.bquk = new CellBinding();
			this.bquk.alnt = this.bqul;
			_ = this.bque.ColumnFields()[0];
			ExpandBranch(this.bquk, this.bque.ColumnFields(), 0, context);
			this.bquk.alnt = null;
		}
		if (this.RowCount != 0)
		{
			// The row axis goes through the same steps, with LeftRoot as the root.
			this.LeftRoot = new CellBinding();
			this.LeftRoot.alnt = this.bqul;
			_ = this.bque.RowFields()[0];
			ExpandBranch(this.LeftRoot, this.bque.RowFields(), 0, context);
			this.LeftRoot.alnt = null;
		}
	}

	/// <summary>
	/// Returns a permutation of indexes into items. It holds the indexes of the non-null values in
	/// the order a SortedList gives them under the isi comparer. The index of a blank item (null
	/// value and null Source) goes first when ascending and last when descending. Before sorting,
	/// string values that match a fixed set of pooled keys get ranks 0 to 37 in a table, which the
	/// comparer receives together with the direction from brwm.
	/// </summary>
	internal static int[] ComputeSortOrder(ColumnInfo5 field, ArrayList items, bool useTag)
	{
		// For bruj equal to -2 or 65534 no order is built, and the caller gets null.
		if (field.bruj == -2 || field.bruj == 65534)
		{
			return null;
		}
		bool descending = field.brwm();
		int count = items.Count;
		int[] order = new int[count];
		int blankIndex = -1;
		Hashtable ranks = new Hashtable();
		// Becomes true once a string matching a key ranked 26 to 29 or 31 to 37 has been seen, and
		// affects only items that come after that match.
		bool shifted = false;
		for (int i = 0; i < count; i++)
		{
			NavigationItem item = (NavigationItem)items[i];
			object value = useTag ? item.Tag : item.GetValue();
			// Nulls and non-string values get no rank here, but the non-null ones are still sorted
			// in the second loop.
			if (value == null || !(value is string))
			{
				continue;
			}
			string text = (string)value;
			// Matching ignores case because the value is upper-cased, while the rank is stored
			// under the original text. Hashtable.Add throws if two items carry the same original
			// text and both match a key.
			string key = text.ToUpper();
			if (key == StringPool.Lookup(-188083093))
			{
				ranks.Add(text, 0);
			}
			else if (key == StringPool.Lookup(-188083075))
			{
				ranks.Add(text, 1);
			}
			else if (key == StringPool.Lookup(-188083117))
			{
				ranks.Add(text, 2);
			}
			else if (key == StringPool.Lookup(-188083163))
			{
				ranks.Add(text, 3);
			}
			else if (key == StringPool.Lookup(-188083153))
			{
				ranks.Add(text, 4);
			}
			else if (key == StringPool.Lookup(-188083151))
			{
				ranks.Add(text, 5);
			}
			else if (key == StringPool.Lookup(-188083141))
			{
				ranks.Add(text, 6);
			}
			else if (key == StringPool.Lookup(-188083031))
			{
				ranks.Add(text, 7);
			}
			else if (key == StringPool.Lookup(-188083012))
			{
				ranks.Add(text, 8);
			}
			else if (key == StringPool.Lookup(-188082331))
			{
				ranks.Add(text, 9);
			}
			else if (key == StringPool.Lookup(-188082353))
			{
				ranks.Add(text, 10);
			}
			else if (key == StringPool.Lookup(-188082385))
			{
				ranks.Add(text, 11);
			}
			else if (key == StringPool.Lookup(-188083069))
			{
				ranks.Add(text, 12);
			}
			else if (key == StringPool.Lookup(-188082372))
			{
				ranks.Add(text, 13);
			}
			else if (key == StringPool.Lookup(-188082325))
			{
				ranks.Add(text, 14);
			}
			else if (key == StringPool.Lookup(-188082419))
			{
				ranks.Add(text, 15);
			}
			else if (key == StringPool.Lookup(-188082192))
			{
				ranks.Add(text, 16);
			}
			else if (key == StringPool.Lookup(-188082236))
			{
				ranks.Add(text, 17);
			}
			else if (key == StringPool.Lookup(-188083177))
			{
				// This key ranks 18 normally but 30 when an earlier item already set shifted,
				// which places it inside the 26 to 37 group. Its rank therefore depends on item
				// order.
				if (shifted)
				{
					ranks.Add(text, 30);
				}
				else
				{
					ranks.Add(text, 18);
				}
			}
			else if (key == StringPool.Lookup(-188082232))
			{
				ranks.Add(text, 19);
			}
			else if (key == StringPool.Lookup(-188082211))
			{
				ranks.Add(text, 20);
			}
			else if (key == StringPool.Lookup(-188083050))
			{
				ranks.Add(text, 21);
			}
			else if (key == StringPool.Lookup(-188082337))
			{
				ranks.Add(text, 22);
			}
			else if (key == StringPool.Lookup(-188082311))
			{
				ranks.Add(text, 23);
			}
			else if (key == StringPool.Lookup(-188082414))
			{
				ranks.Add(text, 24);
			}
			else if (key == StringPool.Lookup(-188082205))
			{
				ranks.Add(text, 25);
			}
			else if (key == StringPool.Lookup(-188083129))
			{
				shifted = true;
				ranks.Add(text, 26);
			}
			else if (key == StringPool.Lookup(-188083175))
			{
				shifted = true;
				ranks.Add(text, 27);
			}
			else if (key == StringPool.Lookup(-188082973))
			{
				shifted = true;
				ranks.Add(text, 28);
			}
			else if (key == StringPool.Lookup(-188082955))
			{
				shifted = true;
				ranks.Add(text, 29);
			}
			else if (key == StringPool.Lookup(-188083127))
			{
				shifted = true;
				ranks.Add(text, 31);
			}
			else if (key == StringPool.Lookup(-188082945))
			{
				shifted = true;
				ranks.Add(text, 32);
			}
			else if (key == StringPool.Lookup(-188083007))
			{
				shifted = true;
				ranks.Add(text, 33);
			}
			else if (key == StringPool.Lookup(-188082997))
			{
				shifted = true;
				ranks.Add(text, 34);
			}
			else if (key == StringPool.Lookup(-188083187))
			{
				shifted = true;
				ranks.Add(text, 35);
			}
			else if (key == StringPool.Lookup(-188082979))
			{
				shifted = true;
				ranks.Add(text, 36);
			}
			else if (key == StringPool.Lookup(-188083033))
			{
				shifted = true;
				ranks.Add(text, 37);
			}
		}
		// SortedList keeps its keys in comparer order as they are added; SortedList.Add throws
		// when the comparer reports a value equal to one already present.
		SortedList sortedList = new SortedList(new isi(descending, ranks));
		for (int k = 0; k < count; k++)
		{
			NavigationItem item2 = (NavigationItem)items[k];
			object value2 = useTag ? item2.Tag : item2.GetValue();
			if (value2 != null)
			{
				sortedList.Add(value2, k);
			}
			else if (item2.Source == null)
			{
				blankIndex = k;
			}
		}
		int position = 0;
		// Example: if item 0 is the blank item and the SortedList yields indexes 2 then 1,
		// ascending returns [0, 2, 1] and descending returns [2, 1, 0].
		if (!descending && blankIndex >= 0)
		{
			order[position++] = blankIndex;
		}
		IEnumerator enumerator = sortedList.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			order[position++] = (int)enumerator.Current;
		}
		if (descending && blankIndex >= 0)
		{
			order[position++] = blankIndex;
		}
		return order;
	}

	/// <summary>
	/// Evaluates each child's aggregate for field over its alnt candidates and passes the value,
	/// keyed by the child's alns, to a gop built from flag and limit. It then removes every child
	/// whose alns is missing from the set that gop.ToSet returns.
	/// </summary>
	private void OrderChildren(ColumnInfo5 field, CellBinding parent, bool flag, int limit, EvalContext context)
	{
		gop gop = new gop(flag, limit);
		for (int count = parent.alnu.Count, i = 0; i < count; i++)
		{
			CellBinding child = (CellBinding)parent.alnu[i];
			Cell2 value = EvaluateTerms(child.alnt, true, field, i, null, null, context);
			value = Dereference(value);
			gop.AddValue(value.ped(context), child.alns);
		}
		Hashtable hashtable = gop.ToSet();
		// Walks backwards so that the RemoveAt inside RemoveChild does not shift indexes still to
		// be visited.
		for (int num = parent.alnu.Count - 1; num >= 0; num--)
		{
			CellBinding child2 = (CellBinding)parent.alnu[num];
			if (hashtable[child2.alns] == null)
			{
				RemoveChild(parent, child2, num);
			}
		}
	}

	/// <summary>
	/// Removes each child whose item value the rule's AutoFilter matches through bnjm; the value is
	/// null when alnr is missing. Iterating from the end keeps the earlier indexes valid as
	/// children are removed.
	/// </summary>
	private void FilterChildren(int index, CellBinding parent, ColumnRule rule, EvalContext context)
	{
		AutoFilter filter = rule.oay;
		for (int num = parent.alnu.Count - 1; num >= 0; num--)
		{
			CellBinding child = (CellBinding)parent.alnu[num];
			object obj = ((child.alnr != null) ? child.alnr.GetValue() : null);
			if (filter.bnjm(obj))
			{
				RemoveChild(parent, child, num);
			}
		}
	}

	/// <summary>
	/// Marks every candidate under the child with akqs = true before detaching it, so those
	/// candidates stay flagged after the child leaves parent.alnu. index must be the child's
	/// position in parent.alnu, because removal is by index.
	/// </summary>
	private void RemoveChild(CellBinding parent, CellBinding child, int index)
	{
		if (child.alnt != null)
		{
			int count = child.alnt.Count;
			int num = 0;
			while (num < count)
			{
				child.alnt[num].akqs = true;
				num++;
			}
		}
		parent.alnu.RemoveAt(index);
	}

	/// <summary>
	/// Works like FilterChildren but tests the child's aggregated value for field instead of its
	/// item value; the position passed to EvaluateTerms is the child's current index.
	/// </summary>
	private void FilterByCriteria(ColumnInfo5 field, CellBinding parent, AutoFilter filter, EvalContext context)
	{
		for (int num = parent.alnu.Count - 1; num >= 0; num--)
		{
			CellBinding child = (CellBinding)parent.alnu[num];
			Cell2 value = EvaluateTerms(child.alnt, true, field, num, null, null, context);
			value = Dereference(value);
			object obj = value.ped(context);
			if (filter.bnjm(obj))
			{
				RemoveChild(parent, child, num);
			}
		}
	}

	/// <summary>
	/// Builds one [bruj, item index] pair for each page field whose brwz selects a valid item,
	/// meaning 0 &lt;= brwz &lt; brux().beht(). A negative count makes the method count those
	/// fields first. A non-negative count must equal that number, because it sizes the array the
	/// second loop fills. Returns null when no field qualifies.
	/// </summary>
	internal int[][] BuildIndexPairs(int count)
	{
		if (count < 0)
		{
			count = 0;
			for (int i = 0; i < this.RowCount2; i++)
			{
				ColumnInfo5 field = this.bque.PageFields()[i];
				// Example: three page fields with brwz -1, 0 and 2 and beht 2, 4 and 2 give a
				// count of 1, since only the middle field is in range.
				if (field.brwz() >= 0 && field.brwz() < field.brux().beht())
				{
					count++;
				}
			}
		}
		if (count == 0)
		{
			return null;
		}
		int[][] result = new int[count][];
		count = 0;
		for (int j = 0; j < this.RowCount2; j++)
		{
			ColumnInfo5 field2 = this.bque.PageFields()[j];
			if (field2.brwz() >= 0 && field2.brwz() < field2.brux().beht())
			{
				NavigationItem item = field2.brux()[(int)field2.brwz()];
				result[count] = new int[2];
				// Element 0 of each pair is the field's brua.bruj, and element 1 is the selected
				// item's GetItemIndex.
				result[count][0] = field2.brua.bruj;
				result[count][1] = item.GetItemIndex();
				count++;
			}
		}
		return result;
	}

	/// <summary>
	/// Ignores its arguments and returns null.
	/// </summary>
	internal object CreateNullResult(ArrayList values, bool flag, DataRow2 row, DataRow2 column)
	{
		return null;
	}

	/// <summary>
	/// Evaluates the reference stored at position index of RootColumn.uri. If the reference points
	/// to a child field at or beyond bqun.Length that carries a payload, the method decodes that
	/// field's RawData with RootColumn switched to it for the duration. Otherwise it aggregates the
	/// target data field over a candidate list chosen in this order: ActiveItems; the row or column
	/// header filter when both Fields and ColumnSources are set; or whichever single context is
	/// set. Out-of-range indexes and failed filters yield ArgumentSentinels.Empty2.
	/// </summary>
	internal Cell2 EvaluateReference(int index, EvalContext context)
	{
		if (this.bque.Source.RootColumn == null || index >= this.bque.Source.RootColumn.uri.Count)
		{
			return ArgumentSentinels.Empty2;
		}
		Polyline polyline = null;
		List<Candidate> list = null;
		polyline = this.bque.Source.RootColumn.uri[index];
		if (polyline.adrp >= this.bque.Source.Children.Count)
		{
			return ArgumentSentinels.Empty2;
		}
		if (polyline.adrp >= this.bqun.Length)
		{
			PivotField field = (PivotField)this.bque.Source.Children[(int)polyline.adrp];
			if (field != null)
			{
				if (field.HasPayload())
				{
					// RootColumn is restored after decoding, so the caller's root is back in
					// place.
					PivotField previous = this.bque.Source.RootColumn;
					this.bque.Source.RootColumn = field;
					Cell2 result = DecodeBytes(field.RawData, context);
					this.bque.Source.RootColumn = previous;
					return result;
				}
			}
		}
		list = null;
		PivotField dataField = (PivotField)this.bque.Source.Children[(int)polyline.adrp];
		// EvaluateTerms sets ActiveItems around a formula decode; when it is present it takes
		// priority over the row and column contexts.
		if (this.ActiveItems != null)
		{
			list = this.ActiveItems;
		}
		else if (this.Fields == null || this.ColumnSources == null)
		{
			// With only a column context, candidates come from filtering the column header cell
			// and are aggregated with the merge flag false.
			if (this.Fields == null && this.ColumnSources != null)
			{
				DataRow2 columnContext = this.ActiveColumnContext;
				List<Candidate> columnItems = FilterByCell(columnContext.avff, columnContext, this.Mode == LayoutMode.ExistingColumnHeader, this.bque.ColumnFields());
				if (columnItems == null)
				{
					return ArgumentSentinels.Empty2;
				}
				ColumnInfo5 info = this.bque.AllFields()[dataField.GetIndexInTable()];
				int functionIndex;
				bool flag;
				ArrayList values = ValueKinds.CollectColumnValues(columnItems, false, info, this.bqun, info.brwu(), this.bque.Source, out functionIndex, out flag);
				return AggregateFunctions.Evaluate(info.brwu(), functionIndex, values, flag);
			}
			if (this.Fields != null && this.ColumnSources == null)
			{
				DataRow2 rowContext = this.ActiveRowContext;
				List<Candidate> rowItems = FilterByCell(rowContext.avff, rowContext, this.Mode == LayoutMode.ExistingRowHeader, this.bque.RowFields());
				if (rowItems == null)
				{
					return ArgumentSentinels.Empty2;
				}
				ColumnInfo5 info2 = this.bque.AllFields()[dataField.GetIndexInTable()];
				// In the row case the merge flag is true when the row context reports avfm or
				// avfn.
				bool merged = rowContext.avfm() || rowContext.avfn();
				int functionIndex2;
				bool flag2;
				ArrayList values2 = ValueKinds.CollectColumnValues(rowItems, merged, info2, this.bqun, info2.brwu(), this.bque.Source, out functionIndex2, out flag2);
				return AggregateFunctions.Evaluate(info2.brwu(), functionIndex2, values2, flag2);
			}
			return ArgumentSentinels.Empty2;
		}
		else
		{
			DataRow2 rowContext2 = this.ActiveRowContext;
			list = new List<Candidate>();
			// With both contexts available, the bruc of the field at adrp picks the axis:
			// ExistingRowHeader filters through the row context, and any other value filters
			// through the column context.
			if (this.bque.AllFields()[(int)polyline.adrp].bruc == LayoutMode.ExistingRowHeader)
			{
				list = FilterByCell(rowContext2.avff, rowContext2, this.Mode == LayoutMode.ExistingRowHeader, this.bque.RowFields());
			}
			else
			{
				DataRow2 columnContext2 = this.ActiveColumnContext;
				list = FilterByCell(columnContext2.avff, columnContext2, this.Mode == LayoutMode.ExistingColumnHeader, this.bque.ColumnFields());
			}
		}
		if (list != null)
		{
			ColumnInfo5 info3 = this.bque.AllFields()[dataField.GetIndexInTable()];
			int functionIndex3;
			bool flag3;
			// This shared path passes true as the merge flag.
			ArrayList values3 = ValueKinds.CollectColumnValues(list, true, info3, this.bqun, info3.brwu(), this.bque.Source, out functionIndex3, out flag3);
			return AggregateFunctions.Evaluate(info3.brwu(), functionIndex3, values3, flag3);
		}
		return ArgumentSentinels.Empty2;
	}

	/// <summary>
	/// Builds an evaluable object from the whole byte array with ControlLookup.CreateFromBytes and
	/// evaluates it with pvj. Null data gives Empty2. context must be an EvalContext2, or the cast
	/// throws InvalidCastException.
	/// </summary>
	internal Cell2 DecodeBytes(byte[] data, EvalContext context)
	{
		if (data == null)
		{
			return ArgumentSentinels.Empty2;
		}
		return ControlLookup.CreateFromBytes((EvalContext2)context, data, 0, data.Length).pvj(context);
	}

	/// <summary>
	/// Aggregates a list of candidates for field. When field.brvm() holds and items is not empty,
	/// the value comes from decoding the stored bytes of field.brua.brtx instead. For that decode,
	/// items, column and row are published in the Active fields and this builder is registered
	/// through bcvn; all of these are cleared afterwards. Otherwise the aggregation uses
	/// field.brwu(), unless the row context (or failing that the column context) reports avfl with
	/// a different avfi, in which case that avfi is used.
	/// </summary>
	internal Cell2 EvaluateTerms(List<Candidate> items, bool flag, ColumnInfo5 field, int index, DataRow2 column, DataRow2 row, EvalContext context)
	{
		if (field.brvm() && items.Count != 0)
		{
			this.ActiveColumnContext = column;
			this.ActiveRowContext = row;
			this.ActiveItems = items;
			this.bquf.aihd().bcvn(this);
			// RootColumn is switched to brtx here and is not put back afterwards.
			this.bque.Source.RootColumn = field.brua.brtx;
			Cell2 value = DecodeBytes(field.brua.brtx.RawData, context);
			this.bquf.aihd().bcvn(null);
			this.ActiveItems = null;
			this.ActiveColumnContext = null;
			this.ActiveRowContext = null;
			return value;
		}
		// An empty items list skips the decode branch and is aggregated normally, even when brvm
		// holds.
		int functionIndex = 0;
		bool isNumeric = false;
		ColumnInfo info = field.brwu();
		if (row != null && row.avfl() && row.avfi() != field.brwu())
		{
			info = row.avfi();
		}
		else if (column != null && column.avfl() && column.avfi() != field.brwu())
		{
			info = column.avfi();
		}
		ArrayList values = ValueKinds.CollectColumnValues(items, flag, field, this.bqun, info, this.bque.Source, out functionIndex, out isNumeric);
		return AggregateFunctions.Evaluate(info, functionIndex, values, isNumeric);
	}

	/// <summary>
	/// Reorders parent.alnu by each child's aggregated value of the data field at position branch,
	/// in the direction given by field.brwm(). When ResolveSlot yields a slot, only candidates
	/// matching it enter each child's aggregate. A branch outside 0 to BranchCount - 1 leaves the
	/// children untouched.
	/// </summary>
	private void SortSiblings(CellBinding parent, ColumnInfo5 field, int branch, EvalContext context)
	{
		if (branch >= this.BranchCount || branch < 0)
		{
			return;
		}
		int[] slot = ResolveSlot(field);
		ColumnInfo5 dataField = this.bque.DataFields()[branch];
		ahd sorter = new ahd(true, field.brwm());
		int count = parent.alnu.Count;
		int num = 0;
		while (num < count)
		{
			CellBinding child = (CellBinding)parent.alnu[num];
			int position = num;
			List<Candidate> list = child.alnt;
			if (slot != null)
			{
				list = FilterMatching(slot, child);
			}
			Cell2 value = EvaluateTerms(list, true, dataField, position, null, null, context);
			value = Dereference(value);
			object obj = value.ped(context);
			// A missing value is treated as zero, so every child gets a sort key.
			if (obj == null)
			{
				obj = LocaleConstants.ZeroDouble;
			}
			// The third argument is true for children that have no item or a null item value.
			sorter.std(obj, num, child.alnr == null || child.alnr.GetValue() == null);
			num++;
		}
		int[] order = sorter.ste();
		ArrayList arrayList = new ArrayList();
		int length = order.Length;
		for (int j = 0; j < length; j++)
		{
			arrayList.Add(parent.alnu[order[j]]);
		}
		// parent.alnu is replaced by a new list rather than reordered in place, so anything
		// holding the old list still sees the old order.
		parent.alnu = arrayList;
	}

	/// <summary>
	/// Keeps the candidates whose akqr entry at slot[0] is an IntegerValue equal to slot[1]; an
	/// entry of another type makes the cast throw. Example: slot [2, 5] keeps candidates whose
	/// akqr[2] equals 5.
	/// </summary>
	private List<Candidate> FilterMatching(int[] slot, CellBinding binding)
	{
		int count = binding.alnt.Count;
		List<Candidate> list = new List<Candidate>();
		for (int i = 0; i < count; i++)
		{
			Candidate candidate = binding.alnt[i];
			IntegerValue value = (IntegerValue)candidate.akqr[slot[0]];
			if (slot[1] == value.IntValue())
			{
				list.Add(candidate);
			}
		}
		return list;
	}

	/// <summary>
	/// Takes the pair from brwp, whose element 0 indexes AllFields. It overwrites element 1 in that
	/// same array with the ItemIndex of the target field's item at that position. Returns null when
	/// brwp gives none.
	/// </summary>
	private int[] ResolveSlot(ColumnInfo5 field)
	{
		int[] array = field.brwp();
		if (array == null)
		{
			return null;
		}
		ColumnInfo5 target = this.bque.AllFields()[array[0]];
		array[1] = target.brux()[array[1]].ItemIndex;
		return array;
	}

	/// <summary>
	/// Returns true only when the store holds more than one field and its last field is neither
	/// collapsed nor hidden. With more than one branch, that last field also must not be the active
	/// field item, compared by reference. Stores with zero or one field return false.
	/// </summary>
	private bool IsPrunable(CacheItemStore store)
	{
		if (store.cbmm() > 1)
		{
			ColumnInfo5 last = store[store.cbmm() - 1];
			if (this.BranchCount > 1)
			{
				if ((object)last == (object)this.bque.ActiveFieldItem())
				{
					return false;
				}
			}
			if (last.brva(BranchFlag.Collapsed))
			{
				return false;
			}
			if (last.brva(BranchFlag.Hidden))
			{
				return false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the Outline style for the cell when its index from afmd differs from the cell's
	/// current index from aihb, and null otherwise. Outline is addressed through amnk, with row
	/// offset by amle and column by Top. An afmd index of 15 yields null. Example: indexes 7 and 3
	/// return the style; 7 and 7 return null.
	/// </summary>
	private CellFormat7 FindChangedStyle(int row, int column)
	{
		CellFormat7 style = this.bque.Outline[this.bque.amnk[row - this.bque.amle, column - this.bque.Top]];
		int current = this.bquf.aihb(row, column);
		int index = this.Environment.bcxe().afmd(style);
		if (15 == index)
		{
			return null;
		}
		if (index != current)
		{
			return style;
		}
		return null;
	}

	/// <summary>
	/// Checks the cell's current format with bmjm(BorderFlags3.Item3) and bmkg(). When both hold,
	/// it applies a fresh copy of style that also takes current's bmkz through CellLinker.njy and
	/// current's bmkv through bmkm, so those settings are carried over. Otherwise style is applied
	/// as is.
	/// </summary>
	private void ApplyStyle(CellEditor editor, CellFormat7 style)
	{
		CellFormat7 current = this.bquf.aihd().bcwk(editor.Cell.aktr);
		if (current.bmjm(BorderFlags3.Item3))
		{
			if (current.bmkg())
			{
				CellFormat7 copy = new CellFormat7(this.Environment);
				copy.bmjm(style, null);
				CellLinker.njy(current.bmkz(), copy);
				copy.bmkm(current.bmkv());
				editor.ApplyStyleInternal(copy);
				return;
			}
		}
		editor.ApplyStyleInternal(style);
	}

	/// <summary>
	/// Applies the Outline style at the editor's own row and column.
	/// </summary>
	private void ApplyDefaultStyle(CellEditor editor)
	{
		ApplyCellStyle(editor.GetRow(), editor.GetColumn(), editor);
	}

	/// <summary>
	/// Follows the same copy rule as ApplyStyle, except that bmkz goes to CellLinker.njy only when
	/// it is non-empty. A null editor is replaced by one from bquf.aifr for the given cell.
	/// </summary>
	private void ApplyCellStyle(int row, int column, CellEditor editor)
	{
		CellEditor target = editor;
		CellFormat7 style = this.bque.Outline[this.bque.amnk[row - this.bque.amle, column - this.bque.Top]];
		if (target == null)
		{
			target = this.bquf.aifr(row, column, false);
		}
		CellFormat7 current = this.bquf.aihd().bcwk(target.Cell.aktr);
		if (current.bmjm(BorderFlags3.Item3) && current.bmkg())
		{
			CellFormat7 copy = new CellFormat7(this.Environment);
			copy.bmjm(style, null);
			if (!string.IsNullOrEmpty(current.bmkz()))
			{
				CellLinker.njy(current.bmkz(), copy);
			}
			copy.bmkm(current.bmkv());
			target.ApplyStyleInternal(copy);
		}
		else
		{
			target.ApplyStyleInternal(style);
		}
	}

	/// <summary>
	/// Does nothing for a null editor. The style is looked up through RowOffsets indexed by row and
	/// column directly, without the amle and Top offsets used by the other style methods.
	/// </summary>
	private void ApplyBorderStyle(CellEditor editor, int row, int column)
	{
		if (editor == null)
		{
			return;
		}
		CellFormat7 style = this.bque.Outline[this.bque.RowOffsets[row, column]];
		// For any value type other than Hex8, the style's alignment is set to Left before it is
		// applied.
		if (editor.GetValueType() != CellKind3.Hex8)
		{
			style.bmjm(Alignment8.Left);
		}
		CellFormat7 current = this.bquf.aihd().bcwk(editor.Cell.aktr);
		// The same copy rule as ApplyCellStyle then decides whether a copy or style itself is
		// applied.
		if (current.bmjm(BorderFlags3.Item3))
		{
			if (current.bmkg())
			{
				CellFormat7 copy = new CellFormat7(this.Environment);
				copy.bmjm(style, null);
				if (!string.IsNullOrEmpty(current.bmkz()))
				{
					CellLinker.njy(current.bmkz(), copy);
				}
				copy.bmkm(current.bmkv());
				editor.ApplyStyleInternal(copy);
				return;
			}
		}
		editor.ApplyStyleInternal(style);
	}
}
