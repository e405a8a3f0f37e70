/*
 * Computes the styled changes between two run containers. CompareDocuments splits each side into
 * component kinds such as breaks, footnotes, charts, drawings and bookmarks, recording each
 * component's text offset. It compares each kind separately with ComponentComparer3 and diffs the
 * runs with ParagraphDiffer. It then splices each component change list back into the run changes
 * by walking the accumulated text length. The compareOptions field is set at the start of
 * CompareDocuments and read by SplitComponents, so SplitComponents relies on CompareDocuments
 * having set it first.
 */
using System.Collections;
using System.Collections.Generic;
using ZenbeMex;
using GalnoRas.Comparison.Options;

internal sealed class DocumentComparer7
{
	/// <summary>
	/// Set on each CompareDocuments call; SplitComponents reads CompareBookmarks from it to decide
	/// whether bookmark starts and ends get their own lists.
	/// </summary>
	private CompareOptions compareOptions;

	internal List<IStyledChange> CompareDocuments(ComparableRunContainer source, ComparableRunContainer target, CompareOptions options, IChangeProvider provider)
	{
		compareOptions = options;
		// When each side holds exactly one item and both are page fields, the target is returned
		// as unchanged and nothing else is compared.
		List<IStyledChange> pageFieldResult = CompareSinglePageFields((IChangeGroup)source, (IChangeGroup)target);
		if (pageFieldResult != null)
		{
			return pageFieldResult;
		}
		List<BreakNode> sourceBreaks = new List<BreakNode>();
		List<BreakNode> targetBreaks = new List<BreakNode>();
		List<IStyledChange> sourceFootnotes = new List<IStyledChange>();
		List<IStyledChange> targetFootnotes = new List<IStyledChange>();
		List<IStyledChange> sourceCharts = new List<IStyledChange>();
		List<IStyledChange> targetCharts = new List<IStyledChange>();
		List<Drawing2> sourceDrawings = new List<Drawing2>();
		List<Drawing2> targetDrawings = new List<Drawing2>();
		List<IChangeList> sourceChangeLists = new List<IChangeList>();
		List<IChangeList> targetChangeLists = new List<IChangeList>();
		List<IIntHolder> sourceIntHolders = new List<IIntHolder>();
		List<IIntHolder> targetIntHolders = new List<IIntHolder>();
		List<IIndexed> sourceIndexed = new List<IIndexed>();
		List<IIndexed> targetIndexed = new List<IIndexed>();
		List<StyleChangeItem> sourceBookmarkStarts = new List<StyleChangeItem>();
		List<StyleChangeItem> targetBookmarkStarts = new List<StyleChangeItem>();
		List<StyleChangeItem> sourceBookmarkEnds = new List<StyleChangeItem>();
		List<StyleChangeItem> targetBookmarkEnds = new List<StyleChangeItem>();
		List<BookmarkItem> sourceBookmarkItems = new List<BookmarkItem>();
		List<BookmarkItem> targetBookmarkItems = new List<BookmarkItem>();
		List<IEntryKey> sourceEntryKeys = new List<IEntryKey>();
		List<IEntryKey> targetEntryKeys = new List<IEntryKey>();
		// Both sides are split the same way, and each component is given the text offset at which
		// it sits, which InsertByPosition later uses to place its change.
		SplitComponents((IEnumerable)source, sourceBreaks, sourceFootnotes, sourceCharts, sourceDrawings, sourceChangeLists, sourceIntHolders, sourceIndexed, sourceBookmarkStarts, sourceBookmarkEnds, sourceBookmarkItems, sourceEntryKeys);
		SplitComponents((IEnumerable)target, targetBreaks, targetFootnotes, targetCharts, targetDrawings, targetChangeLists, targetIntHolders, targetIndexed, targetBookmarkStarts, targetBookmarkEnds, targetBookmarkItems, targetEntryKeys);
		ComponentComparer3 comparer = new ComponentComparer3();
		List<IStyledChange> breakChanges = comparer.CompareComponents(sourceBreaks.ToArray(), targetBreaks.ToArray(), options, provider);
		List<IStyledChange> footnoteChanges = comparer.CompareComponents(sourceFootnotes.ToArray(), targetFootnotes.ToArray(), options, provider);
		List<IStyledChange> chartChanges = comparer.CompareComponents(sourceCharts.ToArray(), targetCharts.ToArray(), options, provider);
		List<IStyledChange> drawingChanges = comparer.CompareComponents(sourceDrawings.ToArray(), targetDrawings.ToArray(), options, provider);
		List<IStyledChange> changeListChanges = comparer.CompareComponents(sourceChangeLists.ToArray(), targetChangeLists.ToArray(), options, provider);
		List<IStyledChange> intHolderChanges = comparer.CompareComponents(sourceIntHolders.ToArray(), targetIntHolders.ToArray(), options, provider);
		List<IStyledChange> indexedChanges = comparer.CompareComponents(sourceIndexed.ToArray(), targetIndexed.ToArray(), options, provider);
		List<IStyledChange> bookmarkStartChanges = comparer.CompareComponents(sourceBookmarkStarts.ToArray(), targetBookmarkStarts.ToArray(), options, provider);
		List<IStyledChange> bookmarkEndChanges = comparer.CompareComponents(sourceBookmarkEnds.ToArray(), targetBookmarkEnds.ToArray(), options, provider);
		List<IStyledChange> bookmarkItemChanges = comparer.CompareComponents(sourceBookmarkItems.ToArray(), targetBookmarkItems.ToArray(), options, provider);
		List<IStyledChange> entryKeyChanges = comparer.CompareComponents(sourceEntryKeys.ToArray(), targetEntryKeys.ToArray(), options, provider);
		// Comment changes are linked to the IIntHolder and IIndexed change lists before those
		// lists are spliced into the result.
		foreach (IStyledChange item in changeListChanges)
		{
			CommentWrapper comment = (object)item as CommentWrapper;
			if (comment != null)
			{
				comment.LinkParents(intHolderChanges, indexedChanges);
			}
		}
		List<IStyledChange> result = new List<IStyledChange>();
		// If either side has no runs there is nothing to diff: source items are marked Deleted and
		// target items Inserted, and AddWithChangeKind does nothing for the empty side.
		if (source.Runs().Length != 0 && target.Runs().Length != 0)
		{
			ParagraphDiffer differ = new ParagraphDiffer();
			LoggerHub.LogTrace("Start comparing runs.");
			List<IStyledChange> runChanges = differ.CompareParagraphs(source.Clone2(), target.Clone2(), options);
			LoggerHub.LogTrace("End comparing runs.");
			foreach (IStyledChange runChange in runChanges)
			{
				result.Add(runChange);
			}
		}
		else
		{
			AddWithChangeKind(source, result, ChangeType.Deleted);
			AddWithChangeKind(target, result, ChangeType.Inserted);
		}
		// Each call walks a result that already holds the earlier insertions. At the same offset,
		// a later item lands right after the text item reaching that offset, ahead of
		// earlier-inserted items that add no length, so this call order decides their relative
		// placement.
		InsertByPosition(footnoteChanges, result);
		InsertByPosition(breakChanges, result);
		InsertByPosition(bookmarkItemChanges, result);
		InsertByPosition(chartChanges, result);
		InsertByPosition(drawingChanges, result);
		InsertByPosition(changeListChanges, result);
		InsertByPosition(entryKeyChanges, result);
		InsertByPosition(intHolderChanges, result);
		InsertByPosition(indexedChanges, result);
		InsertByPosition(bookmarkStartChanges, result);
		InsertByPosition(bookmarkEndChanges, result);
		return result;
	}

	/// <summary>
	/// Marks every item of a non-empty container with changeType and appends it, skipping
	/// footnotes, charts, entry keys, drawings, change lists, bookmark items and breaks.
	/// </summary>
	private static void AddWithChangeKind(ComparableRunContainer container, ICollection<IStyledChange> result, ChangeType changeType)
	{
		if (container.Runs().Length != 0)
		{
			foreach (IStyledChange item in (IEnumerable)container)
			{
				if (item is ComparableFootnote || item is IChartItem || item is IEntryKey || item is Drawing2 || item is IChangeList || item is BookmarkItem || item is BreakNode)
				{
					continue;
				}
				item.SetChangeKind(changeType);
				result.Add(item);
			}
		}
	}

	/// <summary>
	/// Returns null unless both groups contain exactly one item and each is a FieldBeginNode whose
	/// type name is FieldPage. In that case every item enumerated from target is marked NotModified
	/// and returned.
	/// </summary>
	private static List<IStyledChange> CompareSinglePageFields(IChangeGroup source, IChangeGroup target)
	{
		IStyledChange[] sourceItems = source.GetAll();
		IStyledChange[] targetItems = target.GetAll();
		if (sourceItems.Length == 1)
		{
			if (targetItems.Length == 1 && ((object)sourceItems[0] as FieldBeginNode)?.FieldTypeName() == "FieldPage" && ((object)targetItems[0] as FieldBeginNode)?.FieldTypeName() == "FieldPage")
			{
				List<IStyledChange> list = new List<IStyledChange>();
				foreach (IStyledChange item in target)
				{
					item.SetChangeKind(ChangeType.NotModified);
					list.Add(item);
				}
				return list;
			}
		}
		return null;
	}

	/// <summary>
	/// Puts each item into the list for its kind and calls Level(index) on it, where index is the
	/// running length of text seen outside fields. Only items matching none of the kinds reach
	/// UpdatePosition, which advances index. Bookmark starts and ends are collected only when
	/// CompareBookmarks is on; otherwise they fall through to UpdatePosition.
	/// </summary>
	private void SplitComponents(IEnumerable items, List<BreakNode> breaks, List<IStyledChange> footnotes, List<IStyledChange> charts, List<Drawing2> drawings, List<IChangeList> changeLists, List<IIntHolder> intHolders, List<IIndexed> indexedItems, List<StyleChangeItem> bookmarkStarts, List<StyleChangeItem> bookmarkEnds, List<BookmarkItem> bookmarkItems, List<IEntryKey> entryKeys)
	{
		int index = 0;
		int depth = 0;
		foreach (IStyledChange item in items)
		{
			// This footnote test stands apart from the else-if chain below, so a footnote is still
			// checked against the other kinds and reaches UpdatePosition if it matches none.
			ComparableFootnote footnote = (object)item as ComparableFootnote;
			if (footnote != null)
			{
				((object)footnote as StyleChangeItem).Level(index);
				footnotes.Add((IStyledChange)footnote);
			}
			if (item is IChartItem chart)
			{
				((object)chart as StyleChangeItem).Level(index);
				charts.Add((IStyledChange)chart);
			}
			else if (item is BookmarkItem bookmarkItem)
			{
				((object)bookmarkItem as StyleChangeItem).Level(index);
				bookmarkItems.Add(bookmarkItem);
			}
			else if (item is Drawing2 drawing)
			{
				((object)drawing as StyleChangeItem).Level(index);
				drawings.Add(drawing);
			}
			else if (item is IChangeList changeList)
			{
				((object)changeList as StyleChangeItem).Level(index);
				changeLists.Add(changeList);
			}
			else if (item is IEntryKey entryKey)
			{
				((object)entryKey as StyleChangeItem).Level(index);
				entryKeys.Add(entryKey);
			}
			else if (item is BreakNode breakNode)
			{
				((object)breakNode as StyleChangeItem).Level(index);
				breaks.Add(breakNode);
			}
			else if (item is IIntHolder intHolder)
			{
				((object)intHolder as StyleChangeItem).Level(index);
				intHolders.Add(intHolder);
			}
			else if (item is IIndexed indexed)
			{
				((object)indexed as StyleChangeItem).Level(index);
				indexedItems.Add(indexed);
			}
			else if (item is StyleChangeItem startItem && startItem.Target() is BookmarkStart && compareOptions.CompareBookmarks)
			{
				startItem.Level(index);
				bookmarkStarts.Add(startItem);
			}
			else if (item is StyleChangeItem endItem && endItem.Target() is BookmarkEnd && compareOptions.CompareBookmarks)
			{
				endItem.Level(index);
				bookmarkEnds.Add(endItem);
			}
			else
			{
				UpdatePosition(ref depth, item, ref index);
			}
		}
	}

	/// <summary>
	/// At depth zero, adds the label length of an INamedNode2 to index. A FieldBeginNode raises
	/// depth, and only while depth is above zero does an INamedHolder lower it, so text inside
	/// fields leaves the offset alone. Example: text of length 5, a field begin, text of length 1,
	/// an INamedHolder, then text of length 2 leaves index at 7.
	/// </summary>
	private static void UpdatePosition(ref int depth, IStyledChange item, ref int index)
	{
		if (depth == 0)
		{
			INamedNode2 namedNode = (object)item as INamedNode2;
			if (namedNode != null)
			{
				index = index + namedNode.Label2().Length;
				return;
			}
			if (item is FieldBeginNode)
			{
				depth = depth + 1;
			}
		}
		else
		{
			if (item is FieldBeginNode)
			{
				depth = depth + 1;
			}
			if (item is INamedHolder)
			{
				depth = depth - 1;
			}
		}
	}

	/// <summary>
	/// Takes pending changes from the end of the list. A position of zero or less goes to the
	/// front, so several items at offset 0 end up in their original order. Otherwise result is
	/// walked summing label lengths (deleted plus unchanged text for a Deleted item, inserted plus
	/// unchanged for any other), and the item goes right after the first result item at which the
	/// sum reaches its position.
	/// </summary>
	private static void InsertByPosition(IList<IStyledChange> pending, IList<IStyledChange> result)
	{
		while (pending.Count > 0)
		{
			int insertIndex = 0;
			int length = 0;
			if (length >= ((StyleChangeItem)(object)pending[pending.Count - 1]).Position())
			{
				result.Insert(insertIndex, pending[pending.Count - 1]);
				pending.RemoveAt(pending.Count - 1);
			}
			else
			{
				foreach (IStyledChange item in result)
				{
					if (pending[pending.Count - 1].ChangeKind() == ChangeType.Deleted)
					{
						AddDeletedLength(item, ref length);
					}
					else
					{
						AddInsertedLength(item, ref length);
					}
					AddUnchangedLength(item, ref length);
					insertIndex++;
					// Example: result holds an unchanged run of length 3 and an inserted run of
					// length 2, and the pending item is inserted at position 4. The sum is 3 after
					// the first run and 5 after the second, so it is inserted at index 2.
					if (length >= ((StyleChangeItem)(object)pending[pending.Count - 1]).Position())
					{
						result.Insert(insertIndex, pending[pending.Count - 1]);
						LoggerHub.LogTrace("Hyperlink (" + pending[pending.Count - 1].Text() + ") added as " + pending[pending.Count - 1].ChangeKind().ToString() + ".");
						pending.RemoveAt(pending.Count - 1);
						// Leaving the loop is required because result was just modified while
						// being enumerated.
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Counts an INamedNode2 label length only for Deleted items. The two helpers below do the same
	/// for Inserted and NotModified items, and items that are not INamedNode2 add nothing.
	/// </summary>
	private static void AddDeletedLength(IStyledChange item, ref int length)
	{
		if (item.ChangeKind() == ChangeType.Deleted)
		{
			INamedNode2 namedNode = (object)item as INamedNode2;
			if (namedNode != null)
			{
				length = length + namedNode.Label2().Length;
			}
		}
	}

	private static void AddInsertedLength(IStyledChange item, ref int length)
	{
		if (item.ChangeKind() == ChangeType.Inserted)
		{
			INamedNode2 namedNode = (object)item as INamedNode2;
			if (namedNode != null)
			{
				length = length + namedNode.Label2().Length;
			}
		}
	}

	private static void AddUnchangedLength(IStyledChange item, ref int length)
	{
		if (item.ChangeKind() == ChangeType.NotModified)
		{
			INamedNode2 namedNode = (object)item as INamedNode2;
			if (namedNode != null)
			{
				length = length + namedNode.Label2().Length;
			}
		}
	}
}
