/*
 * Turns a tree of styled comparison changes into an output document, and can also build a
 * source-only and a target-only variant (modes 1 and 2). ConvertDocument resets the per-run state
 * and calls BuildOutputDocument. That method imports the root and walks the children recursively
 * through AppendChanges, which imports, places, styles and registers each change. The table
 * bookkeeping runs through the tableDepth-indexed lists. After building, UpdateCoordinates lays
 * out each document and writes page index, text and bounds back onto every registered change. The
 * first failure triggers one retry in mode 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Layout;
using ZenbeMex.Lists;
using ZenbeMex.Tables;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal sealed class DocumentConverter5
{
	/// <summary>
	/// Set just before the single retry. While true, a later failure is logged and rethrown instead
	/// of retried, and BuildOutputDocument empties the new document instead of importing the root
	/// into it.
	/// </summary>
	private bool isRetry;

	/// <summary>
	/// Index into cellIndices, rowIndices and rowCellCounts. AppendTableRows raises it for a table
	/// nested in a cell, and AppendChanges lowers it once that table's children are appended.
	/// </summary>
	private int tableDepth;

	/// <summary>
	/// Per table depth, how many cells have been placed (or counted as skipped) in the current row.
	/// </summary>
	private readonly List<int> cellIndices = new List<int>();

	/// <summary>
	/// Per table depth, the index of the row that the next cell goes into.
	/// </summary>
	private readonly List<int> rowIndices = new List<int>();

	/// <summary>
	/// Per table depth, maps a row index to the number of cells expected in that row. Hidden cells
	/// lower the count so the row still fills up.
	/// </summary>
	private readonly List<Dictionary<int, int>> rowCellCounts = new List<Dictionary<int, int>>();

	/// <summary>
	/// Node/change pairs for mode 0. sourcePairs keep only deleted changes (mode 1) and targetPairs
	/// only inserted ones (mode 2).
	/// </summary>
	private List<NodePair2> resultPairs;

	private List<NodePair2> sourcePairs;

	private List<NodePair2> targetPairs;

	/// <summary>
	/// Entries for whitespace runs captured by RegisterStyleChange, seeded from the caller's list.
	/// UpdateCoordinates merges them with the pairs of the same mode.
	/// </summary>
	private NodeEntryList resultEntries;

	private NodeEntryList sourceEntries;

	private NodeEntryList targetEntries;

	/// <summary>
	/// Reset to true for each item. FixListsAndGaps clears it when it replaces a paragraph's
	/// content with gap lines, which skips ChangeStyler2 for that node.
	/// </summary>
	private bool applyStyle = true;

	private ItemCollections itemCollections;

	private CompareOptions options;

	private List<IStyledChange> items;

	public DocumentConverter5()
	{
	}

	internal object ConvertDocument(List<IStyledChange> changes, CompareOptions compareOptions, NodeEntryList entries, ItemCollections collections, int mode)
	{
		try
		{
			resultPairs = new List<NodePair2>();
			sourcePairs = new List<NodePair2>();
			targetPairs = new List<NodePair2>();
			items = changes;
			options = compareOptions;
			// AcceptChanges is called on this list only after coordinates have been written, on
			// success and on retry alike.
			resultEntries = new NodeEntryList(entries);
			sourceEntries = new NodeEntryList();
			targetEntries = new NodeEntryList();
			itemCollections = collections;
			LoggerHub.LogTrace("Start converting to document.");
			object result = BuildOutputDocument(changes, mode);
			LoggerHub.LogTrace("End converting to document.");
			resultEntries.AcceptChanges();
			return result;
		}
		catch (Exception ex)
		{
			// Only the first failure is retried. The retry clears the pair lists and the
			// source/target entries and resets tableDepth, then always rebuilds in mode 0, so a
			// retry returns the result document whatever mode was asked for.
			if (!isRetry)
			{
				try
				{
					isRetry = true;
					resultPairs.Clear();
					sourcePairs.Clear();
					targetPairs.Clear();
					sourceEntries = new NodeEntryList();
					targetEntries = new NodeEntryList();
					tableDepth = 0;
					object result2 = BuildOutputDocument(items, 0);
					resultEntries.AcceptChanges();
					return result2;
				}
				catch (Exception ex2)
				{
					LoggerHub.LogError("Fatal error in Converter: ", ex2);
					throw new ConversionException();
				}
			}
			LoggerHub.LogError("Fatal error in Converter: ", ex);
			throw new ConversionException();
		}
	}

	internal object BuildOutputDocument(List<IStyledChange> changes, int mode)
	{
		// Result, source and target documents. The last two are filled only when
		// CalculateCoordinatesMode is not Result; otherwise they stay blank, and mode 1 or 2 would
		// return a blank clone.
		Document document = new Document();
		Document document2 = new Document();
		Document document3 = new Document();
		document.Sections[0].Body.RemoveAllChildren();
		if (options.CalculateCoordinatesMode != CalculateCoordinatesModeEnumeration.Result)
		{
			document2.Sections[0].Body.RemoveAllChildren();
			document3.Sections[0].Body.RemoveAllChildren();
		}
		// The root change must be a collection whose Target() is a document, and every later step
		// reads changes[0].
		if (!(changes[0] is IComparisonCollection))
		{
			throw new ArgumentException("wrong components in Converter");
		}
		// An unchanged root is cloned whole with no per-change walk, so no pairs are registered.
		// Bookmark comments are then added only if the primary items hold at least one
		// BookmarkChange.
		if (changes[0].ChangeKind() == ChangeType.NotModified)
		{
			document = (Document)((StyleChangeItem)changes[0]).Target().Clone(isCloneChildren: true);
			if (options.CompareBookmarks && itemCollections.GetPrimaryItems().Exists((IChangeTypeHolder holder) => holder is BookmarkChange))
			{
				ProcessBookmarks(document);
			}
		}
		else
		{
			if (isRetry)
			{
				document.RemoveAllChildren();
			}
			else
			{
				// Importing the root without children gives a document shell in source formatting.
				// AppendChanges then adds sections and their content one change at a time.
				document = (Document)document.ImportNode(((StyleChangeItem)changes[0]).Target(), isImportChildren: false, ImportFormatMode.KeepSourceFormatting);
			}
			AppendChanges(document, ((StyleChangeItem)changes[0]).Children(), document, 0);
			if (options.CalculateCoordinatesMode != CalculateCoordinatesModeEnumeration.Result)
			{
				// Each variant gets its own import and walk. AppendNode drops inserted nodes in
				// mode 1 and deleted nodes in mode 2.
				document2 = (Document)document2.ImportNode(((StyleChangeItem)changes[0]).Target(), isImportChildren: false, ImportFormatMode.KeepSourceFormatting);
				AppendChanges(document2, ((StyleChangeItem)changes[0]).Children(), document2, 1);
				document3 = (Document)document3.ImportNode(((StyleChangeItem)changes[0]).Target(), isImportChildren: false, ImportFormatMode.KeepSourceFormatting);
				AppendChanges(document3, ((StyleChangeItem)changes[0]).Children(), document3, 2);
			}
		}
		if (!GalnoRas.Comparison.License.IsTrialLicense && document.PageCount > 2)
		{
			LayoutCollector layoutCollector = new LayoutCollector(document);
			document.UpdatePageLayout();
			document = new SectionExtractor(layoutCollector).CloneSections(1, 2);
		}
		if (options.GenerateSummaryPage && !options.GetWordSeparatorsEnabled() && GalnoRas.Comparison.License.IsTrialLicense)
		{
			ComparisonReportBuilder2 reportBuilder = new ComparisonReportBuilder2();
			LoggerHub.LogTrace("Adding summary page.");
			reportBuilder.BuildSummaryReport(changes, document, options);
			LoggerHub.LogTrace("Summary page was added.");
		}
		if (options.CompareVariableProperty || options.CompareDocumentProperty)
		{
			PropertiesReportBuilder propertiesBuilder = new PropertiesReportBuilder();
			LoggerHub.LogTrace("Adding properties summary page.");
			propertiesBuilder.WritePropertiesSummary(document, options, itemCollections);
			LoggerHub.LogTrace("Properties summary page was added.");
		}
		// The returned document is a clone chosen by mode. The originals keep the nodes referenced
		// by the pairs, so coordinates are computed on them, not on the clone.
		Document result = (Document)document.Clone(isCloneChildren: true);
		switch (mode)
		{
		case 1:
			result = (Document)document2.Clone(isCloneChildren: true);
			break;
		case 2:
			result = (Document)document3.Clone(isCloneChildren: true);
			break;
		}
		UpdateCoordinates(document, 0);
		// The source variant is measured only when the mode enum's underlying value is 0, and the
		// target variant only for Target. Result measures just the main document.
		if ((int)options.CalculateCoordinatesMode == 0)
		{
			UpdateCoordinates(document2, 1);
		}
		if (options.CalculateCoordinatesMode == CalculateCoordinatesModeEnumeration.Target)
		{
			UpdateCoordinates(document3, 2);
		}
		// Metadata goes on the returned clone only.
		ApplyAuthorMetadata(result);
		InstanceLocator.Verify(result, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
		return result;
	}

	/// <summary>
	/// Depth-first walk over direct children. Each bookmark start or end that has a changed
	/// BookmarkChange of the same name gets comment markers inserted next to it.
	/// </summary>
	private void ProcessBookmarks(CompositeNode parent)
	{
		foreach (Node childNode in parent.GetChildNodes(NodeType.Any, isDeep: false))
		{
			if (childNode is BookmarkStart || childNode is BookmarkEnd)
			{
				InsertBookmarkComments(childNode, parent);
			}
			if (childNode is CompositeNode && ((CompositeNode)childNode).GetChildNodes(NodeType.Any, isDeep: false).Count > 0)
			{
				ProcessBookmarks((CompositeNode)childNode);
			}
		}
	}

	private void ApplyAuthorMetadata(Document document)
	{
		// GetAuthorMetadata() is called again for each of the six properties copied.
		document.BuiltInDocumentProperties.Author = options.GetAuthorMetadata().Author;
		document.BuiltInDocumentProperties.LastSavedBy = options.GetAuthorMetadata().LastSaveBy;
		document.BuiltInDocumentProperties.Company = options.GetAuthorMetadata().Company;
		document.BuiltInDocumentProperties.CreatedTime = options.GetAuthorMetadata().GetCreatedTime();
		document.BuiltInDocumentProperties.LastSavedTime = options.GetAuthorMetadata().GetLastSavedTime();
		document.BuiltInDocumentProperties.LastPrinted = options.GetAuthorMetadata().GetLastPrintedTime();
	}

	private void AppendChanges(Document document, List<IStyledChange> changes, CompositeNode parent, int mode)
	{
		foreach (IStyledChange item in changes)
		{
			// Each item starts styled; FixListsAndGaps may turn this off for gap paragraphs.
			applyStyle = true;
			try
			{
				if (!ShouldAppend(item, parent))
				{
					continue;
				}
				// Comment and field markers become NotModified with no style changes before
				// import, so RegisterChange skips them and they get no change styling.
				ResetMarkerChange(item);
				// A break node has no document node of its own. Its children go straight into the
				// current parent, and it is registered with a null node so UpdateCoordinates takes
				// its values from those children.
				if (item is BreakNode)
				{
					AppendChanges(document, ((StyleChangeItem)item).Children(), parent, mode);
					RegisterChange(null, item, mode);
					continue;
				}
				Node node = ImportTarget(document, item);
				StyleChangeItem obj = item as StyleChangeItem;
				// Table rows must exist before the recursive walk reaches the cells, because
				// AppendCell appends into Rows[rowIndices[tableDepth]].
				PrepareSectionAndTable(item, document, node, parent, obj);
				HandleCollectionsAndHeaders(changes, item, document, ref node, parent);
				AppendNode(item, document, node, parent, obj, mode);
				// Runs after AppendNode has recursed, because line counting and list relinking
				// need the paragraph's children in place.
				FixListsAndGaps(document, node, item);
				ChangeStyler2 styler = new ChangeStyler2(document, options);
				// Must come before RegisterChange. It can reset a whitespace run to NotModified,
				// which makes RegisterChange skip that run so it is tracked only as an entry.
				RegisterStyleChange(node, item, mode);
				RegisterChange(node, item, mode);
				if (applyStyle)
				{
					styler.ApplyChangeStyle(node, item);
				}
				// Matches the tableDepth++ in AppendTableRows, which runs only for a table with
				// children inside a cell.
				if (parent is Cell && node is Table && obj.Children().Count > 0)
				{
					tableDepth--;
				}
			}
			catch (Exception ex)
			{
				// Any failure is wrapped so that ConvertDocument's catch can run its single retry.
				LoggerHub.LogError("Fatal error in Converter: ", ex);
				throw new ConverterFailure();
			}
		}
	}

	private static Node ImportTarget(Document document, IStyledChange change)
	{
		StyleChangeItem obj = (StyleChangeItem)change;
		Node result = null;
		// Modified items import a shell without children; other kinds bring their children along.
		bool isImportChildren = change.ChangeKind() != ChangeType.Modified;
		try
		{
			result = document.ImportNode(obj.Target(), isImportChildren, ImportFormatMode.KeepSourceFormatting);
		}
		catch
		{
			// A failed import with KeepSourceFormatting is tried once more with
			// KeepDifferentStyles. A second failure propagates.
			result = document.ImportNode(obj.Target(), isImportChildren, ImportFormatMode.KeepDifferentStyles);
		}
		return result;
	}

	private void HandleCollectionsAndHeaders(List<IStyledChange> changes, IStyledChange change, Document document, ref Node node, CompositeNode parent)
	{
		if (change is IChangeCollection)
		{
			AppendCell(change, node, parent, changes);
		}
		// node is passed by ref because ReplaceHeaderFooter may swap it. Even headers and footers
		// are never replaced.
		if (node is HeaderFooter headerFooter && headerFooter != null && headerFooter.HeaderFooterType != HeaderFooterType.HeaderEven && headerFooter.HeaderFooterType != HeaderFooterType.FooterEven)
		{
			ReplaceHeaderFooter(ref node, parent, document);
		}
	}

	private void AppendNode(IStyledChange change, Document document, Node node, CompositeNode parent, StyleChangeItem item, int mode)
	{
		if (node is Body)
		{
			// The section already has a body, from import or the default. The first Body found is
			// removed so the section ends up with only the imported one.
			Body body2 = null;
			foreach (Node child in (Section)parent)
			{
				if (child is Body body3)
				{
					body2 = body3;
					break;
				}
			}
			if (body2 != null)
			{
				((Section)parent).RemoveChild(body2);
			}
		}
		// The created comment nodes are handed back to their wrappers so later bookmark and
		// comment logic can reach them.
		if (node is CommentRangeStart commentRangeStart && change is CommentStartNode commentStart)
		{
			commentStart.CachedStart(commentRangeStart);
		}
		if (node is CommentRangeEnd commentRangeEnd && change is CommentRangeEndWrapper rangeEndWrapper)
		{
			rangeEndWrapper.SetRangeEnd(commentRangeEnd);
		}
		if (node is Comment comment && change is CommentWrapper commentWrapper)
		{
			commentWrapper.SetAncestor(comment);
			commentWrapper.UpdateParentIds();
		}
		// Cells are not appended here because AppendCell has already put them into their row.
		if (!(change is IChangeCollection))
		{
			parent.AppendChild(node);
		}
		// The node is appended and then detached. It still receives its children below and is
		// still registered, but it is absent from that variant.
		if (mode == 1 && change.ChangeKind() == ChangeType.Inserted)
		{
			parent.RemoveChild(node);
		}
		if (mode == 2 && change.ChangeKind() == ChangeType.Deleted)
		{
			parent.RemoveChild(node);
		}
		if (options.CompareBookmarks && (node is BookmarkStart || node is BookmarkEnd))
		{
			InsertBookmarkComments(node, parent);
		}
		if (item.Children().Count > 0)
		{
			// A non-composite node with children passes null as the parent to the recursion.
			AppendChanges(document, item.Children(), node as CompositeNode, mode);
		}
	}

	private void InsertBookmarkComments(Node node, CompositeNode parent)
	{
		if (itemCollections == null || itemCollections.GetPrimaryItems() == null)
		{
			return;
		}
		BookmarkStart bookmarkStart = node as BookmarkStart;
		if (bookmarkStart != null)
		{
			// The bookmark is matched by name. A missing or NotModified BookmarkChange adds
			// nothing.
			if (!(itemCollections.GetPrimaryItems().Find((IChangeTypeHolder bookmark) => bookmark is BookmarkChange change && change.GetName() == bookmarkStart.Name) is BookmarkChange startChange) || startChange.GetChangeKind().Equals(ChangeType.NotModified))
			{
				return;
			}
			CommentRangeStart commentRangeStart = startChange.CreateRangeStart(node.Document);
			if (commentRangeStart != null)
			{
				parent.InsertAfter(commentRangeStart, node);
			}
		}
		BookmarkEnd bookmarkEnd = node as BookmarkEnd;
		if (bookmarkEnd == null)
		{
			return;
		}
		if (!(itemCollections.GetPrimaryItems().Find((IChangeTypeHolder bookmark) => bookmark is BookmarkChange change && change.GetName() == bookmarkEnd.Name) is BookmarkChange endChange) || endChange.GetChangeKind().Equals(ChangeType.NotModified))
		{
			return;
		}
		CommentRangeEnd commentRangeEnd = endChange.CreateRangeEnd(node.Document);
		// Both inserts use the bookmark end as the reference node, so the comment, inserted
		// second, lands between the bookmark end and the range end: end, comment, range end.
		Comment comment = endChange.GetComment(node.Document);
		if (commentRangeEnd != null)
		{
			parent.InsertAfter(commentRangeEnd, node);
		}
		try
		{
			if (comment != null)
			{
				parent.InsertAfter(comment, node);
			}
		}
		catch (Exception)
		{
		}
	}

	private void FixListsAndGaps(Document document, Node node, IStyledChange change)
	{
		if (node is Paragraph paragraph)
		{
			if (paragraph.IsListItem)
			{
				ZenbeMex.Paragraph obj = ((StyleChangeItem)change).Target() as ZenbeMex.Paragraph;
				bool flag = false;
				// The imported paragraph is relinked to the first document list that CompareTo
				// reports equal to the source list. An ArgumentException on assignment moves on to
				// the next candidate, and with no match a copy of the source list is added.
				foreach (ZenbeMex.Lists.List list2 in document.Lists)
				{
					if (obj.ListFormat.List.CompareTo(list2) == 0)
					{
						try
						{
							paragraph.ListFormat.List = list2;
							flag = true;
							break;
						}
						catch (ArgumentException)
						{
						}
					}
				}
				if (!flag)
				{
					paragraph.ListFormat.List = document.Lists.AddCopy(obj.ListFormat.List);
				}
			}
			// Gap mode keeps vertical space for hidden content outside tables by filling the
			// paragraph with empty line runs.
			if (options.LeaveGaps && !(node.ParentNode is Cell))
			{
				int num = 0;
				if ((change.ChangeKind() == ChangeType.Deleted && !options.ShowDeletedContent) || (change.ChangeKind() == ChangeType.Inserted && !options.ShowInsertedContent))
				{
					// A fully hidden paragraph is measured first and then emptied. Every child,
					// including its text, is replaced by num line runs.
					num = CountLines(document, node);
					((CompositeNode)node).GetChildNodes(NodeType.Any, isDeep: false).Clear();
				}
				else
				{
					if (change.ChangeKind() != ChangeType.Modified || (options.ShowInsertedContent && options.ShowDeletedContent))
					{
						return;
					}
					bool flag2 = false;
					// For a modified paragraph with a hidden side, a temporary unstyled copy
					// holding the text of every child, hidden ones included, is measured against
					// the shown version. Only the line difference is added as gap.
					ZenbeMex.Paragraph paragraph2 = node.Clone(isCloneChildren: false) as ZenbeMex.Paragraph;
					foreach (IStyledChange item in ((ComparisonNodeList)change).Children())
					{
						paragraph2.AppendChild(new Run(document, item.Text()));
						if (item.ChangeKind() == ChangeType.Inserted || item.ChangeKind() == ChangeType.Deleted)
						{
							flag2 = true;
						}
					}
					if (!flag2)
					{
						return;
					}
					node.ParentNode.AppendChild(paragraph2);
					num = CountLines(document, paragraph2) - CountLines(document, node);
					node.ParentNode.RemoveChild(paragraph2);
					// The extra break starts the gap on a new line. For example, 4 full lines
					// against 2 shown gives num = 2, so this break is followed by one more break
					// and a final line feed.
					if (num > 0)
					{
						((CompositeNode)node).AppendChild(new Run(document)
						{
							Text = ControlChar.LineBreak
						});
					}
				}
				// Adds num - 1 line breaks and ends with a line feed. For num = 3 that is break,
				// break, line feed; num = 0 adds nothing.
				for (int i = 1; i <= num; i++)
				{
					if (i != num)
					{
						((CompositeNode)node).AppendChild(new Run(document)
						{
							Text = ControlChar.LineBreak
						});
					}
					else
					{
						((CompositeNode)node).AppendChild(new Run(document)
						{
							Text = ControlChar.LineFeed
						});
					}
				}
				applyStyle = false;
			}
		}
		// Row cleanup runs only when some changed content is hidden, because skipped cells can
		// leave rows with no cells.
		if (!(node is Table table) || (options.ShowInsertedContent && options.ShowDeletedContent))
		{
			return;
		}
		int j = 0;
		while (j < table.Rows.Count)
		{
			if (table.Rows[j].Cells.Count == 0)
			{
				// Remove shifts the next row into index j, so j advances only when a row is kept.
				table.Rows[j].Remove();
			}
			else
			{
				j++;
			}
		}
	}

	private static void ReplaceHeaderFooter(ref Node node, CompositeNode section, Document document)
	{
		// Runs only if the section already holds a header or footer of the same type. The imported
		// one's children move into a new even header or footer, for example HeaderFirst to
		// HeaderEven and FooterPrimary to FooterEven.
		foreach (Node item in (Section)section)
		{
			if (!(item is HeaderFooter header) || header.HeaderFooterType != ((HeaderFooter)node).HeaderFooterType)
			{
				continue;
			}
			HeaderFooterType headerFooterType = HeaderFooterType.HeaderEven;
			if (((HeaderFooter)node).HeaderFooterType == HeaderFooterType.FooterFirst || ((HeaderFooter)node).HeaderFooterType == HeaderFooterType.FooterPrimary)
			{
				headerFooterType = HeaderFooterType.FooterEven;
			}
			HeaderFooter headerFooter2 = new HeaderFooter(document, headerFooterType);
			while (((HeaderFooter)node).HasChildNodes)
			{
				// Moving FirstChild empties the imported node, so the loop ends after every child
				// has been moved.
				headerFooter2.AppendChild(((HeaderFooter)node).FirstChild);
			}
			node = headerFooter2.Clone(isCloneChildren: true);
			break;
		}
	}

	private void AppendCell(IStyledChange change, Node node, CompositeNode parent, List<IStyledChange> changes)
	{
		int num = changes.IndexOf(change);
		// When the current row has its expected cell count, placement wraps to the next row. For
		// example, with a count of 3 and cellIndices at 3, the index becomes 0 and the row index
		// goes up by 1.
		if (cellIndices[tableDepth] >= rowCellCounts[tableDepth][rowIndices[tableDepth]])
		{
			cellIndices[tableDepth] = 0;
			rowIndices[tableDepth] = rowIndices[tableDepth] + 1;
		}
		// When this cell's Items() is 0 and the next sibling's is ChildPostDash, this cell becomes
		// the first cell of a horizontal merge. The last cell has no next sibling to check.
		if (num < changes.Count - 1 && ((IChangeCollection)change).Items() == 0 && ((IChangeCollection)changes[num + 1]).Items() == CellMergeKind.ChildPostDash)
		{
			((Cell)node).CellFormat.HorizontalMerge = CellMerge.First;
		}
		// A hidden cell is not appended. The row's expected count drops by one instead, so the
		// wrap above happens after fewer cells.
		if (change.ChangeKind() == ChangeType.Deleted && !options.ShowDeletedContent)
		{
			int num2 = rowCellCounts[tableDepth][rowIndices[tableDepth]];
			int num3 = rowIndices[tableDepth];
			rowCellCounts[tableDepth][num3] = num2 - 1;
		}
		else if (change.ChangeKind() == ChangeType.Inserted && !options.ShowInsertedContent)
		{
			int num2 = rowCellCounts[tableDepth][rowIndices[tableDepth]];
			int num3 = rowIndices[tableDepth];
			rowCellCounts[tableDepth][num3] = num2 - 1;
		}
		else
		{
			((Table)parent).Rows[rowIndices[tableDepth]].AppendChild(node);
			cellIndices[tableDepth]++;
		}
	}

	private void PrepareSectionAndTable(IStyledChange change, Document document, Node node, CompositeNode parent, StyleChangeItem item)
	{
		// A deleted or inserted section break whose section opens with a table sets
		// page-break-before on the table's first paragraph.
		if (BoolArrays.AllTrue(new bool[]
		{
			change is ComparableBreak,
			BoolArrays.AnyTrue(new bool[]
			{
				change.ChangeKind() == ChangeType.Deleted,
				change.ChangeKind() == ChangeType.Inserted
			}),
			document.Sections.Count > 0,
			node is Section
		}) && ((Section)node).Body.FirstChild is Table)
		{
			(((Section)node).Body.FirstChild as Table).FirstRow.FirstCell.FirstParagraph.ParagraphFormat.PageBreakBefore = true;
		}
		if (change is IGroupCollection && item.Children().Count > 0)
		{
			AppendTableRows(change, document, node, parent);
		}
	}

	private void AppendTableRows(IStyledChange change, Document document, Node node, CompositeNode parent)
	{
		if (parent is Cell)
		{
			tableDepth++;
		}
		// The per-depth lists grow by one slot only the first time a depth is reached. Later
		// tables at the same depth reuse that slot.
		if (rowIndices.Count <= tableDepth)
		{
			rowIndices.Add(0);
			cellIndices.Add(0);
			rowCellCounts.Add(new Dictionary<int, int>());
		}
		int num = 0;
		foreach (object item in ((IGroupCollection)change).Extras())
		{
			((Table)node).AppendChild(document.ImportNode((Row)item, isImportChildren: false, ImportFormatMode.KeepDifferentStyles));
			try
			{
				// Every row is given the same CellCount(). If a key is already present from an
				// earlier table at this depth, the dictionary is cleared and refilled from this
				// key.
				rowCellCounts[tableDepth].Add(num, ((IGroupCollection)change).CellCount());
			}
			catch (ArgumentException)
			{
				rowCellCounts[tableDepth].Clear();
				rowCellCounts[tableDepth].Add(num, ((IGroupCollection)change).CellCount());
			}
			num++;
		}
		// Counters restart so the first cell of this table goes into row 0.
		cellIndices[tableDepth] = 0;
		rowIndices[tableDepth] = 0;
	}

	/// <summary>
	/// Decides whether a change is built at all. Hidden deleted or inserted changes are skipped,
	/// except cells, which AppendCell must still count, and paragraphs outside cells when gaps are
	/// kept.
	/// </summary>
	private bool ShouldAppend(IStyledChange change, CompositeNode parent)
	{
		if (change.ChangeKind() == ChangeType.Deleted && !options.ShowDeletedContent)
		{
			if (change is ComparisonCell)
			{
				return true;
			}
			if (change is ParagraphComparisonItem2 && !(parent is Cell) && options.LeaveGaps)
			{
				return true;
			}
			return false;
		}
		if (change.ChangeKind() == ChangeType.Inserted && !options.ShowInsertedContent)
		{
			if (change is ComparisonCell)
			{
				return true;
			}
			if (change is ParagraphComparisonItem2 && !(parent is Cell) && options.LeaveGaps)
			{
				return true;
			}
			return false;
		}
		// A change of kind None is never appended. For a cell, the row counters still advance so
		// the following cells land in the right row.
		if (change.ChangeKind().Equals(ChangeType.None))
		{
			if (change is IChangeCollection)
			{
				if (cellIndices[tableDepth] < rowCellCounts[tableDepth][rowIndices[tableDepth]])
				{
					cellIndices[tableDepth]++;
				}
				else
				{
					cellIndices[tableDepth] = 0;
					rowIndices[tableDepth] = rowIndices[tableDepth] + 1;
				}
			}
			return false;
		}
		return true;
	}

	private static void ResetMarkerChange(IStyledChange change)
	{
		if (IsMarker(change))
		{
			change.SetChangeKind(ChangeType.NotModified);
			change.SetStyleChanges(new StyleChangeInfo[0]);
		}
	}

	private static bool IsMarker(IStyledChange change)
	{
		if (BoolArrays.AnyTrue(new bool[]
		{
			change is CommentStartNode,
			change is CommentRangeEndWrapper,
			change is FieldStartItem,
			change is FieldEndItem
		}))
		{
			return true;
		}
		return false;
	}

	private void RegisterStyleChange(Node node, IStyledChange change, int mode)
	{
		// A single-whitespace run that is changed is captured as an entry at Middle detalisation,
		// then reset to NotModified.
		if (BoolArrays.AllTrue(new bool[]
		{
			node is Run,
			ValueHelpers2.IsSingleWhitespace(change.Text()),
			BoolArrays.AnyTrue(new bool[]
			{
				change.ChangeKind() == ChangeType.Inserted,
				change.ChangeKind() == ChangeType.Deleted,
				change.StyleChanges().Length > 0
			}),
			options.DetalisationLevel == DetalisationLevel.Middle
		}))
		{
			if (resultEntries != null)
			{
				((StyleChangeItem)change).CaptureStyles();
				switch (mode)
				{
				case 0:
					resultEntries.AddEntryWithNode(change, node);
					break;
				case 1:
					sourceEntries.AddEntryWithNode(change, node);
					break;
				case 2:
					targetEntries.AddEntryWithNode(change, node);
					break;
				}
			}
			change.SetChangeKind(ChangeType.NotModified);
			change.SetStyleChanges(new StyleChangeInfo[0]);
		}
	}

	private void RegisterChange(Node node, IStyledChange change, int mode)
	{
		// Only inserted, deleted or restyled changes are registered. Merge-continuation cells
		// (ChildPostDash) are never registered.
		if (change.ChangeKind() != ChangeType.Inserted && change.ChangeKind() != ChangeType.Deleted && change.StyleChanges().Length <= 0)
		{
			return;
		}
		IChangeCollection changeCollection = change as IChangeCollection;
		if (changeCollection != null && changeCollection.Items() == CellMergeKind.ChildPostDash)
		{
			return;
		}
		NodePair2 item = new NodePair2
		{
			Node = node,
			Key = change
		};
		switch (mode)
		{
		case 0:
			resultPairs.Add(item);
			break;
		case 1:
			// The source variant records only deletions and the target variant only insertions;
			// other changes are dropped for those modes.
			if (item.Key.ChangeKind() == ChangeType.Deleted)
			{
				sourcePairs.Add(item);
			}
			break;
		case 2:
			if (item.Key.ChangeKind() == ChangeType.Inserted)
			{
				targetPairs.Add(item);
			}
			break;
		}
	}

	private void UpdateCoordinates(Document document, int mode)
	{
		NodeBoundsCalculator calculator = new NodeBoundsCalculator(document);
		List<NodePair2> list = new List<NodePair2>();
		switch (mode)
		{
		case 0:
			list.AddRange(resultPairs);
			list.AddRange(resultEntries.GetEntries());
			break;
		case 1:
			list.AddRange(sourcePairs);
			list.AddRange(sourceEntries.GetEntries());
			break;
		case 2:
			list.AddRange(targetPairs);
			list.AddRange(targetEntries.GetEntries());
			break;
		}
		List<IStyledChange> list2 = new List<IStyledChange>();
		for (int i = 0; i < list.Count; i++)
		{
			// Entries with a null node, which are break nodes, are deferred until every
			// node-backed change has its values, because UpdateBreakChange reads them from its
			// children.
			if (list[i].Node == null)
			{
				list2.Add(list[i].Key);
				continue;
			}
			list[i].Key.SetIndex(calculator.GetPageNumber(list[i].Node));
			// SetText receives calculator.GetBounds(change); page index and text are set even when
			// CalculateCoordinates is off.
			list[i].Key.SetText(calculator.GetBounds(list[i].Key));
			if (options.CalculateCoordinates)
			{
				list[i].Key.SetBounds(calculator.GetBounds(list[i].Node, list[i].Key));
			}
		}
		for (int j = 0; j < list2.Count; j++)
		{
			UpdateBreakChange(list2[j]);
		}
		AdjustForComments(document, calculator, list);
	}

	private static void UpdateBreakChange(IStyledChange change)
	{
		if (change is BreakNode)
		{
			StyleChangeItem obj = (StyleChangeItem)change;
			// Takes the first child's index and source text and the bounds of the second-to-last
			// child, so a break node needs at least two children.
			change.SetIndex(obj.Children()[0].Index());
			change.SetText(obj.Children()[0].SourceText());
			change.SetBounds(obj.Children()[obj.Children().Count - 2].Bounds());
		}
	}

	private void AdjustForComments(Document document, NodeBoundsCalculator calculator, List<NodePair2> pairs)
	{
		if (options.CalculateCoordinates && HasComments(document, false))
		{
			foreach (NodePair2 item in pairs)
			{
				// Index() is treated as a one-based page number. Example with PageWidth 612,
				// RightMargin 72 and PageHeight 792: num = 804 and the scale num2 ≈ 0.761. Then
				// num3 ≈ 124.2, num4 ≈ 0.98, so Y gains about 93.9, while X, width and height are
				// multiplied by 0.761.
				ZenbeMex.PageSetup pageSetup = calculator.GetPageSetup(item.Key.Index() - 1);
				float num = (float)pageSetup.PageWidth + 264f - (float)pageSetup.RightMargin;
				float num2 = (float)pageSetup.PageWidth / num;
				float num3 = ((float)pageSetup.PageHeight / num2 - (float)pageSetup.PageHeight) / 2f;
				float num4 = ((float)pageSetup.RightMargin - 67.3f) / 4.8f;
				item.Key.SetBounds(new RectangleF(item.Key.Bounds().X * num2, item.Key.Bounds().Y * num2 + (num3 + num4) * 0.75f, item.Key.Bounds().Width * num2, item.Key.Bounds().Height * num2));
			}
		}
	}

	/// <summary>
	/// Depth-first search. Once found is true, each later call returns at once. A Paragraph answers
	/// from its direct children only and ends its own loop on the first child either way.
	/// </summary>
	private bool HasComments(Node node, bool found)
	{
		if (found)
		{
			return found;
		}
		if (node.IsComposite && ((CompositeNode)node).HasChildNodes)
		{
			foreach (Node item in ((CompositeNode)node).GetChildNodes(NodeType.Any, isDeep: false))
			{
				if (node is Paragraph paragraph && paragraph != null)
				{
					foreach (Node childNode in paragraph.GetChildNodes(NodeType.Any, isDeep: false))
					{
						if (!(childNode is Comment))
						{
							continue;
						}
						return true;
					}
					return false;
				}
				found = HasComments(item, found);
			}
		}
		return found;
	}

	private static int CountLines(Document document, Node node)
	{
		LayoutCollector layoutCollector = new LayoutCollector(document);
		LayoutEnumerator layoutEnumerator = new LayoutEnumerator(document);
		int num = 0;
		string text = "";
		bool flag = false;
		// Collects the paragraph's run text. A hyperlink's code run, the one after FieldStart, is
		// skipped, and its display run after FieldSeparator is added once, with the flag stopping
		// a second add.
		foreach (Node childNode in ((CompositeNode)node).GetChildNodes(NodeType.Any, isDeep: false))
		{
			if (childNode is FieldChar fieldChar && fieldChar != null && fieldChar.FieldType == FieldType.FieldHyperlink)
			{
				if (childNode.NodeType == NodeType.FieldStart && childNode.NextSibling is Run)
				{
					flag = true;
				}
				else if (childNode.NodeType == NodeType.FieldSeparator && childNode.NextSibling is Run)
				{
					text += childNode.NextSibling.GetText();
					flag = true;
				}
			}
			if (childNode is Run)
			{
				if (flag)
				{
					flag = false;
				}
				else
				{
					text += childNode.GetText();
				}
			}
		}
		text = text.Trim();
		try
		{
			// Walks the paragraph's layout backwards from its entity, trimming each matching TEXT,
			// SPACES or SYMBOL span from the end of the collected text.
			layoutEnumerator.Current = layoutCollector.GetEntity(node);
			while (true)
			{
				if (layoutEnumerator.Kind == "SHAPE")
				{
					// A shape anywhere in the walk counts as one line.
					return 1;
				}
				if (!(layoutEnumerator.Kind == "FIELDSTART") && !(layoutEnumerator.Kind == "FIELDEND") && !(layoutEnumerator.Kind == "FIELDSEPARATOR") && !(layoutEnumerator.Kind == "BOOKMARKSTART") && !(layoutEnumerator.Kind == "BOOKMARKEND") && (layoutEnumerator.Kind == "TEXT" || layoutEnumerator.Kind == "SPACES" || layoutEnumerator.Kind == "SYMBOL") && text.EndsWith(layoutEnumerator.Text))
				{
					text = text.Substring(0, text.Length - layoutEnumerator.Text.Length);
				}
				// Reaching the start of a line counts one line, then steps to the previous line's
				// last child. The walk stops once all text is consumed or that navigation fails.
				if (!layoutEnumerator.MovePrevious())
				{
					num++;
					if (text.Length <= 0 || !layoutEnumerator.MoveParent() || !layoutEnumerator.MovePrevious() || !layoutEnumerator.MoveLastChild())
					{
						break;
					}
				}
			}
			return num;
		}
		catch (ArgumentNullException)
		{
			// A node with no layout entity counts as one line.
			return 1;
		}
	}
}
