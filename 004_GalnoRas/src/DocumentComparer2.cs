/*
 * Merges several parallel rows of changes into one list, with row 0 serving as the base row.
 * CompareRows walks all rows in step, one index per row. It copies inserted or added items while
 * padding the other rows with null, then classifies the current column as deleted, modified, both,
 * or unchanged. For modified containers, their children are compared recursively through
 * CompareDocumentSets, or through CompareParagraphs when text-level alignment is needed, and the
 * merged container goes into row 0. CompareParagraphSets aligns text nodes by splitting labels to
 * common lengths and reinserts other nodes at their recorded character offsets. Public entry
 * points log exceptions and return an empty list.
 */
using GalnoRas.Comparison.Options;
using System;
using System.Collections.Generic;

internal sealed class DocumentComparer2 {
    /// <summary>
    /// An exception from any depth of the recursive comparison is logged here and swallowed, so the
    /// caller gets an empty list instead of a partial result.
    /// </summary>
    public List<IStyledChange> CompareDocumentSets(List<IStyledChange>[] componentRows)
	{
		try
		{
			return CompareRows(componentRows);
		}
		catch (Exception ex)
		{
			LoggerHub.LogError("Fatal error in MultiDocCompare: ", ex);
		}
		return new List<IStyledChange>();
	}

	private static List<IStyledChange>[] CreateLists(int componentRowsLenght)
	{
		List<IStyledChange>[] array = new List<IStyledChange>[componentRowsLenght];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new List<IStyledChange>();
		}
		return array;
	}

	private static void CollectInsertedNodes(IList<List<IStyledChange>> componentRows, IList<int> indexes, List<IStyledChange>[] componentRowsToCompare)
	{
		for (int i = 0; i < componentRows.Count; i++)
		{
			// Consumes consecutive Inserted or Added items from this row's current index. Each one
			// goes to the row's output while every other row gets a null, so all outputs keep
			// equal length and such a column holds an item in one row only.
			while (indexes[i] < componentRows[i].Count && (componentRows[i][indexes[i]].ChangeKind() == ChangeType.Inserted || componentRows[i][indexes[i]].ChangeKind() == ChangeType.Added))
			{
				componentRowsToCompare[i].Add(componentRows[i][indexes[i]]);
				PadOtherRows(componentRowsToCompare, i);
				indexes[i]++;
			}
		}
	}

	private List<IStyledChange> CompareRows(List<IStyledChange>[] componentRows)
	{
		int i = 0;
		int num = componentRows.Length;
		List<IStyledChange> list2;
		List<IStyledChange>[] componentRowsToCompare = CreateLists(num);
		int[] indexes = new int[componentRows.Length];
		bool tableCreated = false;
		// Author names are stamped before comparing, so changed nodes and their nested children
		// carry their row's author as Key, which the deletion lists below collect.
		ApplyAuthorName(componentRows);
		while (true)
		{
			list2 = new List<IStyledChange>();
			List<IStyledChange> list3 = new List<IStyledChange>();
			bool isModifiedOrDeleted = false;
			bool flag = false;
			CollectInsertedNodes(componentRows, indexes, componentRowsToCompare);
			// The loop ends when the base row is exhausted, after the final flush of inserted
			// items; items left in other rows at that point are not visited.
			if (indexes[0] >= componentRows[0].Count)
			{
				break;
			}
			// The arguments cross over: flag receives hasDeleted and isModifiedOrDeleted receives
			// hasModified. So flag means some row is Deleted at this column, and
			// isModifiedOrDeleted means some row is Modified.
			DetectChanges(componentRows, ref indexes, ref flag, ref isModifiedOrDeleted);
			List<string> list4 = new List<string>();
			if (BoolArrays.AllTrue(new bool[] { isModifiedOrDeleted, flag }))
			{
				// Both kinds are present: modified items are gathered for child comparison, and
				// the deleted rows' Keys go into list4 to be attached to the merged node.
				CollectModifiedAndDeletedNodes(componentRows, ref indexes, list3, componentRowsToCompare, list4);
			}
			else if (flag)
			{
				CollectDeletedNodes(componentRows, ref indexes, componentRowsToCompare);
			}
			if (isModifiedOrDeleted)
			{
				if (!flag)
				{
					CollectModifiedNodes(componentRows, ref indexes, componentRowsToCompare, list3);
				}
				CollectChildNodes(componentRowsToCompare, list3, ref tableCreated, list2, list4);
			}
			else if (!flag)
			{
				// No row changed here: each row contributes its item if NotModified, or null
				// otherwise, and MergeRows later keeps the first non-null one.
				AddUnchangedNodes(componentRows, ref indexes, componentRowsToCompare);
			}
			// All indexes advance together, treating the current position of every row as one
			// shared column.
			for (int j = 0; j < indexes.Length; j++)
			{
				indexes[j]++;
			}
		}
		List<IStyledChange> list5 = new List<IStyledChange>();
		MergeRows(componentRowsToCompare, list5, ref i, ref num);
		return list5;
	}

	private static void MergeRows(IList<List<IStyledChange>> componentRows, ICollection<IStyledChange> simpleResult, ref int k, ref int componentRowLenght)
	{
		// For each column of row 0, the first non-null item in row order is kept. A column that is
		// null in every row adds nothing, and the scan stops at the first row shorter than the
		// column.
		for (int i = 0; i < componentRows[0].Count; i++)
		{
			for (k = 0; k < componentRowLenght && i < componentRows[k].Count; k++)
			{
				if (componentRows[k][i] != null)
				{
					simpleResult.Add(componentRows[k][i]);
					break;
				}
			}
		}
	}

	private static void AddUnchangedNodes(IList<List<IStyledChange>> componentRows, ref int[] indexes, IList<List<IStyledChange>> componentRowsToCompare)
	{
		for (int i = 0; i < componentRows.Count; i++)
		{
			// A row already past its end gets no entry, so its output falls behind the other rows
			// by one.
			if (indexes[i] < componentRows[i].Count)
			{
				componentRowsToCompare[i].Add((componentRows[i][indexes[i]].ChangeKind() == ChangeType.NotModified) ? componentRows[i][indexes[i]] : null);
			}
		}
	}

	private void CollectChildNodes(List<IStyledChange>[] componentRows, List<IStyledChange> nodes, ref bool tableCreated, List<IStyledChange> resultList, List<string> addedNodesText)
	{
		if (nodes.Count != 0)
		{
			// Each modified node gets one list holding its children. A node of an unlisted type,
			// or one without children, keeps an empty list, and these lists are then compared as
			// parallel rows.
			List<IStyledChange>[] array = new List<IStyledChange>[nodes.Count];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = new List<IStyledChange>();
			}
			for (int j = 0; j < nodes.Count; j++)
			{
				if (nodes[j] is IComparisonCollection || nodes[j] is ComparableBreak || nodes[j] is ComparableDrawing || nodes[j] is IStringCollection || nodes[j] is IChartItem || nodes[j] is Drawing2 || nodes[j] is ComparableFootnote || nodes[j] is IEntryKey || nodes[j] is IChangeList || nodes[j] is IGroupCollection || nodes[j] is ISegmentCollection || nodes[j] is IChangeTree || nodes[j] is CommentItem || nodes[j] is IChangeCollection || nodes[j] is BreakNode)
				{
					if ((nodes[j] as StyleChangeItem).Children().Count != 0)
					{
						array[j].AddRange((nodes[j] as StyleChangeItem).Children());
						// For these container kinds, a child that is a text node or one of the
						// listed inline types sets tableCreated. That switches MergeChildNodes to
						// character-level paragraph comparison.
						if (nodes[j] is IStringCollection || nodes[j] is IEntryKey || nodes[j] is BreakNode)
						{
							foreach (IStyledChange item in (nodes[j] as StyleChangeItem).Children())
							{
								if (item is INamedNode2 || item is IChartItem || item is ComparableFootnote || item is Drawing2 || item is IChangeList || item is FieldBeginNode || item is FieldEnd2 || item is INamedHolder)
								{
									tableCreated = true;
									break;
								}
							}
						}
					}
				}
			}
			if (array.Length != 0)
			{
				MergeChildNodes(ref tableCreated, ref resultList, array, componentRows, nodes, addedNodesText);
			}
		}
	}

	private void MergeChildNodes(ref bool isTableCreated, ref List<IStyledChange> addedNodes, List<IStyledChange>[] childNodes, List<IStyledChange>[] componentRows, List<IStyledChange> otherNodes, List<string> addedNodesText)
	{
		if (addedNodes == null)
		{
			throw new ArgumentNullException("nodes");
		}
		// The flag is shared across columns by reference, so it is cleared once used; a later
		// column uses paragraph comparison only if its own children set it again.
		if (isTableCreated)
		{
			isTableCreated = false;
			addedNodes = CompareParagraphs(childNodes);
		}
		else
		{
			addedNodes = CompareDocumentSets(childNodes);
		}
		// For group collections, the totals take the first node's RowCount and Extras count, then
		// add StartIndex and EndIndex of every later node, and are handed to the node that
		// receives the merged children.
		int num = 0;
		int num2 = 0;
		if (otherNodes[0] is IGroupCollection)
		{
			bool flag = true;
			foreach (IGroupCollection item in otherNodes)
			{
				if (flag)
				{
					flag = false;
					num += item.RowCount();
					num2 += item.Extras().Count;
				}
				else
				{
					num += item.StartIndex();
					num2 += item.EndIndex();
				}
			}
		}
		// Only the first matching node gets the merged children and is appended to row 0; with no
		// match, the first node is appended as it is. The other nodes are dropped from the column.
		foreach (IStyledChange item2 in otherNodes)
		{
			if (item2 is IComparisonCollection || item2 is ComparableBreak || item2 is ComparableDrawing || item2 is IStringCollection || item2 is IChartItem || item2 is Drawing2 || item2 is ComparableFootnote || item2 is IEntryKey || item2 is CommentItem || item2 is IChangeList || item2 is IGroupCollection || item2 is ISegmentCollection || item2 is IChangeTree || item2 is IChangeCollection || item2 is BreakNode)
			{
				(item2 as StyleChangeItem).ReplaceChildren(addedNodes);
				(item2 as StyleChangeItem).Children(addedNodesText);
				IGroupCollection group = item2 as IGroupCollection;
				if (group != null)
				{
					group.GetRows(num);
					group.GetCellGroups(num2);
				}
				componentRows[0].Add(item2);
				return;
			}
		}
		componentRows[0].Add(otherNodes[0]);
	}

	private static void CollectModifiedNodes(IList<List<IStyledChange>> componentRows, ref int[] indexes, IList<List<IStyledChange>> componentRowsToCompare, List<IStyledChange> nodesToAdd)
	{
		// Row 0 gets no null here because MergeChildNodes appends the merged node to row 0
		// afterwards, which keeps row 0 the same length as the others.
		for (int i = 0; i < componentRows.Count; i++)
		{
			if (indexes[i] < componentRows[i].Count)
			{
				if (componentRows[i][indexes[i]].ChangeKind() == ChangeType.Modified)
				{
					nodesToAdd.Add(componentRows[i][indexes[i]]);
					if (i != 0)
					{
						componentRowsToCompare[i].Add(null);
					}
				}
				else if (i != 0)
				{
					componentRowsToCompare[i].Add(null);
				}
			}
		}
	}

	private static void CollectDeletedNodes(IList<List<IStyledChange>> componentRows, ref int[] indexes, IList<List<IStyledChange>> componentRowsToCompare)
	{
		// Collects the Keys of all deleted items in this column across every row; after
		// ApplyAuthorName these are author names.
		List<string> list = new List<string>();
		for (int i = 0; i < componentRows.Count; i++)
		{
			if (indexes[i] < componentRows[i].Count)
			{
				if (componentRows[i][indexes[i]].ChangeKind() == ChangeType.Deleted)
				{
					componentRowsToCompare[i].Add(componentRows[i][indexes[i]]);
					list.Add((componentRows[i][indexes[i]] as StyleChangeItem).Key());
				}
				else
				{
					componentRowsToCompare[i].Add(null);
				}
			}
		}
		// The last item of each row's output, when non-null, receives the full list of deleting
		// Keys.
		for (int j = 0; j < componentRows.Count; j++)
		{
			if (componentRowsToCompare[j][componentRowsToCompare[j].Count - 1] != null)
			{
				(componentRowsToCompare[j][componentRowsToCompare[j].Count - 1] as StyleChangeItem).Children(list);
			}
		}
	}

	private static void CollectModifiedAndDeletedNodes(IList<List<IStyledChange>> componentRows, ref int[] indexes, ICollection<IStyledChange> addedNodes, IList<List<IStyledChange>> componentRowsToCompare, List<string> deletedNodesText)
	{
		// Deleted items are not placed in any output here; only their Keys survive, through
		// deletedNodesText, which MergeChildNodes attaches to the merged node.
		for (int i = 0; i < componentRows.Count; i++)
		{
			if (indexes[i] < componentRows[i].Count)
			{
				if (componentRows[i][indexes[i]].ChangeKind() == ChangeType.Modified)
				{
					addedNodes.Add(componentRows[i][indexes[i]]);
					if (i != 0)
					{
						componentRowsToCompare[i].Add(null);
					}
				}
				else if (componentRows[i][indexes[i]].ChangeKind() == ChangeType.Deleted)
				{
					deletedNodesText.Add((componentRows[i][indexes[i]] as StyleChangeItem).Key());
					if (i != 0)
					{
						componentRowsToCompare[i].Add(null);
					}
				}
				else if (i != 0)
				{
					componentRowsToCompare[i].Add(null);
				}
			}
		}
	}

	/// <summary>
	/// Runs only when the base row's first item is an IComparisonCollection. Each row's author name
	/// comes from its own first item when that is an IComparisonCollection, else from the base row's
	/// first item, and is stamped as Key on every changed node in that row.
	/// </summary>
	private void ApplyAuthorName(IList<List<IStyledChange>> componentRows)
	{
		if (componentRows.Count > 0 && componentRows[0].Count > 0 && componentRows[0][0] is IComparisonCollection)
		{
			for (int i = 0; i < componentRows.Count; i++)
			{
				IComparisonCollection document = (componentRows[i].Count > 0 ? componentRows[i][0] : null) as IComparisonCollection ?? componentRows[0][0] as IComparisonCollection;
				ApplyTextRecursively(componentRows[i], document.GetAuthorName());
			}
		}
	}

	private static void DetectChanges(IList<List<IStyledChange>> componentRows, ref int[] indexes, ref bool hasDeleted, ref bool hasModified)
	{
		// Rows past their end are skipped. The flags are only ever set to true, never reset, so
		// the caller must pass false.
		for (int i = 0; i < componentRows.Count; i++)
		{
			if (indexes[i] < componentRows[i].Count)
			{
				switch (componentRows[i][indexes[i]].ChangeKind())
				{
				case ChangeType.Deleted:
					hasDeleted = true;
					break;
				case ChangeType.Modified:
					hasModified = true;
					break;
				}
			}
		}
	}

	internal List<IStyledChange> CompareParagraphs(List<IStyledChange>[] components)
    {
		try
		{
			return CompareParagraphSets(components);
		}
		catch (Exception ex)
		{
			LoggerHub.LogError("Fatal error in MultiCompareParagraphs: ", ex);
		}
		return new List<IStyledChange>();
	}

	internal List<IStyledChange> CompareParagraphSets(List<IStyledChange>[] components)
	{
		// Per row, array holds text nodes and arrays two to ten each hold one other node type; a
		// node matching several types lands in each matching list.
		List<IStyledChange>[] array = CreateEmptyLists(components.Length);
		List<IStyledChange>[] array2 = CreateEmptyLists(components.Length);
		List<IStyledChange>[] array3 = CreateEmptyLists(components.Length);
		List<IStyledChange>[] array4 = CreateEmptyLists(components.Length);
		List<IStyledChange>[] array5 = CreateEmptyLists(components.Length);
		List<IStyledChange>[] array6 = CreateEmptyLists(components.Length);
		List<IStyledChange>[] array7 = CreateEmptyLists(components.Length);
		List<IStyledChange>[] array8 = CreateEmptyLists(components.Length);
		List<IStyledChange>[] array9 = CreateEmptyLists(components.Length);
		List<IStyledChange>[] array10 = CreateEmptyLists(components.Length);
		for (int i = 0; i < components.Length; i++)
		{
			// num is the character offset in the row, the total label length of text nodes seen so
			// far, which each other node records as its Level. Example: "ab", chart, "cde",
			// footnote gives the chart level 2 and the footnote level 5.
			int num = 0;
			foreach (IStyledChange node in components[i])
			{
				AddIfOfType<IChartItem>(node, num, array2[i]);
				AddIfOfType<ComparableFootnote>(node, num, array3[i]);
				AddIfOfType<IChangeList>(node, num, array5[i]);
				AddIfOfType<Drawing2>(node, num, array4[i]);
				AddIfOfType<IEntryKey>(node, num, array6[i]);
				AddIfOfType<FieldBeginNode>(node, num, array8[i]);
				AddIfOfType<FieldEnd2>(node, num, array9[i]);
				AddIfOfType<INamedHolder>(node, num, array10[i]);
				AddIfOfType<BreakNode>(node, num, array7[i]);
				if (node is INamedNode2)
				{
					num += (node as INamedNode2).Label2().Length;
					array[i].Add(node as INamedNode2);
				}
			}
		}
		// Each non-text category is compared as its own set of rows; a category empty in every row
		// yields an empty list.
		List<IStyledChange> list = CompareNodeSets(array2);
		List<IStyledChange> list2 = CompareNodeSets(array3);
		List<IStyledChange> list3 = CompareNodeSets(array4);
		List<IStyledChange> list4 = CompareNodeSets(array5);
		List<IStyledChange> list5 = CompareNodeSets(array6);
		List<IStyledChange> list6 = CompareNodeSets(array7);
		List<IStyledChange> list7 = CompareNodeSets(array8);
		List<IStyledChange> list8 = CompareNodeSets(array9);
		List<IStyledChange> list9 = CompareNodeSets(array10);
		List<IStyledChange> list10 = MergeColumns(SplitTextNodes(array, components.Length));
		// Merged non-text nodes are inserted into the merged text at their offsets, one category
		// after another in this fixed order.
		InsertStyleNodes(list, list10);
		InsertStyleNodes(list2, list10);
		InsertStyleNodes(list3, list10);
		InsertStyleNodes(list4, list10);
		InsertStyleNodes(list5, list10);
		InsertStyleNodes(list6, list10);
		InsertStyleNodes(list7, list10);
		InsertStyleNodes(list8, list10);
		InsertStyleNodes(list9, list10);
		return list10;
	}

	private static void AddIfOfType<T>(IStyledChange node, int index, ICollection<IStyledChange> stylesList)
	{
		if (node is T)
		{
			(node as StyleChangeItem).Level(index);
			stylesList.Add(node);
		}
	}

	private static List<IStyledChange>[] SplitTextNodes(IList<List<IStyledChange>> cells, int lenght)
	{
		List<IStyledChange>[] array = CreateEmptyLists(lenght);
		int[] array2 = new int[array.Length];
		while (true)
		{
			for (int i = 0; i < cells.Count; i++)
			{
				// Only Inserted nodes are flushed here, each padded with nulls in the other rows.
				while (array2[i] < cells[i].Count && cells[i][array2[i]].ChangeKind() == ChangeType.Inserted)
				{
					array[i].Add(cells[i][array2[i]]);
					PadOtherRows(array, i);
					array2[i]++;
				}
			}
			if (array2[0] >= cells[0].Count)
			{
				break;
			}
			// Finds the shortest label among the current nodes. Rows other than 0 are read without
			// a bounds check, so each must still have a node whenever row 0 does.
			int val = ((INamedNode2)cells[0][array2[0]]).Label2().Length;
			for (int j = 1; j < cells.Count; j++)
			{
				if (val > ((INamedNode2)cells[j][array2[j]]).Label2().Length)
				{
					val = ((INamedNode2)cells[j][array2[j]]).Label2().Length;
				}
			}
			for (int k = 0; k < cells.Count; k++)
			{
				// A longer node is cut: its head goes to the output and its tail replaces it in
				// the input, so the index stays put. Example: "hello" against "he" gives "he" to
				// both outputs; row 0 keeps "llo" for the next pass, and row 1 advances.
				if (((INamedNode2)cells[k][array2[k]]).Label2().Length > val)
				{
					array[k].Add(CloneTextNode(((INamedNode2)cells[k][array2[k]]).ChangeKind(), ((INamedNode2)cells[k][array2[k]]).Label2().Substring(0, val), (INamedNode2)cells[k][array2[k]]));
					cells[k].Insert(array2[k], CloneTextNode(((INamedNode2)cells[k][array2[k]]).ChangeKind(), ((INamedNode2)cells[k][array2[k]]).Label2().Substring(val), (INamedNode2)cells[k][array2[k]]));
					cells[k].RemoveAt(array2[k] + 1);
				}
				else
				{
					array[k].Add(cells[k][array2[k]]);
					array2[k]++;
				}
			}
		}
		return array;
	}

	private static List<IStyledChange> MergeColumns(IList<List<IStyledChange>> rows)
	{
		List<IStyledChange> list = new List<IStyledChange>();
		for (int i = 0; i < rows[0].Count; i++)
		{
			// A padding or Inserted column takes the item from the first row that is non-null.
			if (rows[0][i] == null || rows[0][i].ChangeKind() == ChangeType.Inserted)
			{
				int num;
				for (num = 0; rows[num][i] == null; num++)
				{
				}
				list.Add(rows[num][i]);
				continue;
			}
			List<string> list2 = new List<string>();
			bool flag = false;
			for (int j = 0; j < rows.Count; j++)
			{
				// Otherwise every row has a node here. Any Deleted ones mark row 0's node as
				// Deleted and give it the deleting Keys.
				if (rows[j][i].ChangeKind() == ChangeType.Deleted)
				{
					flag = true;
					list2.Add((rows[j][i] as StyleChangeItem).Key());
				}
			}
			if (flag)
			{
				rows[0][i].SetChangeKind(ChangeType.Deleted);
				(rows[0][i] as StyleChangeItem).Children(list2);
			}
			list.Add(rows[0][i]);
		}
		return list;
	}

	/// <summary>
	/// When every list is empty, the merge is skipped and an empty list is returned.
	/// </summary>
	private List<IStyledChange> CompareNodeSets(List<IStyledChange>[] node)
	{
		if (Array.Exists(node, row => row.Count != 0))
		{
			return CompareDocumentSets(node);
		}
		return new List<IStyledChange>();
	}

	private static List<IStyledChange>[] CreateEmptyLists(int componentRowsLenght)
	{
		List<IStyledChange>[] array = new List<IStyledChange>[componentRowsLenght];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new List<IStyledChange>();
		}
		return array;
	}

	private static void InsertStyleNodes(IEnumerable<IStyledChange> stylesList, IList<IStyledChange> simpleResult)
	{
		foreach (IStyledChange item in stylesList)
		{
			bool flag = false;
			int num = 0;
			int num2 = 0;
			// The target offset is the node's Level. The walk sums label lengths of text nodes,
			// skipping Inserted ones unless their Key matches the item, and inserts where the sum
			// reaches the offset; if the result runs out first, the node is appended. Example:
			// level 5 over "abc", "xy" (Inserted, other Key) and "de" gives sums 3, 3, 5, so the
			// node is inserted at index 3.
			int num3 = (item as StyleChangeItem).GetLevel();
			while (num < num3)
			{
				if (num2 >= simpleResult.Count)
				{
					flag = true;
					break;
				}
				if (simpleResult[num2] is INamedNode2)
				{
					if (simpleResult[num2].ChangeKind() != ChangeType.Inserted)
					{
						num += (simpleResult[num2] as INamedNode2).Label2().Length;
					}
					else if ((simpleResult[num2] as StyleChangeItem).Key() == (item as StyleChangeItem).Key())
					{
						num += (simpleResult[num2] as INamedNode2).Label2().Length;
					}
				}
				num2++;
			}
			if (flag)
			{
				simpleResult.Add(item);
			}
			else
			{
				simpleResult.Insert(num2, item);
			}
		}
	}

	internal void ApplyTextRecursively(List<IStyledChange> nodes, string text)
	{
		for (int i = 0; i < nodes.Count; i++)
		{
			// NotModified nodes keep their Key, but their children are still visited.
			if (nodes[i].ChangeKind() != ChangeType.NotModified)
			{
				(nodes[i] as StyleChangeItem).Key(text);
			}
			if ((nodes[i] as StyleChangeItem).Children().Count > 0)
			{
				ApplyTextRecursively((nodes[i] as StyleChangeItem).Children(), text);
			}
		}
	}

	private static INamedNode2 CloneTextNode(ChangeType status, string text, INamedNode2 node)
	{
		// The copy gets the new label and kind and takes the original node's style and Key, so
		// both pieces of a cut keep the same formatting and author.
		INamedNode2 obj = node.Copy();
		obj.SetLabel2(text);
		obj.SetChangeKind(status);
		((IStyleHolder)(obj as StyleChangeItem).Element()).SetStyle((node as StyleChangeItem).Element() as IStyleHolder);
		(obj as StyleChangeItem).Key((node as StyleChangeItem).Key());
		return obj;
	}

	private static void PadOtherRows(IList<List<IStyledChange>> componentRows, int i)
	{
		for (int j = 0; j < componentRows.Count; j++)
		{
			if (j != i)
			{
				componentRows[j].Add(null);
			}
		}
	}
}
