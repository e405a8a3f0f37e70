/*
 * Writes paragraphs as OpenDocument-style markup for a document visitor. VisitParagraph handles a
 * paragraph's start and VisitParagraphEnd its end, each branching on whether the writer is in text
 * mode or styles mode. Text mode sends paragraphs to pageWriter. Styles mode opens elements on the
 * content writer at the start and closes them at the end. Adjacent body paragraphs with equal
 * formatting share one group element, and list paragraphs nest list elements numbered through the
 * writer's element tracker. VisitParagraphEnd records each paragraph on the writer, and the next
 * start reads it as its predecessor.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class ParagraphHelper
{
	private readonly OdtWriter writer;

	private readonly IdProvider idProvider;

	private readonly PageWriter pageWriter;

	/// <summary>
	/// Paragraph whose element wraps the current body group. VisitParagraphEnd closes it once
	/// EndsGroup holds, and it is null when FindGroupParagraph finds a group already open.
	/// </summary>
	private Paragraph groupParagraph;

	private bool isVisiting;

	internal ParagraphHelper(OdtWriter writer, IdProvider idProvider, PageWriter pageWriter)
	{
		this.writer = writer;
		this.idProvider = idProvider;
		this.pageWriter = pageWriter;
	}

	/// <summary>
	/// Always returns Continue; a skipped paragraph just writes nothing.
	/// </summary>
	internal VisitorAction VisitParagraph(Paragraph paragraph)
	{
		isVisiting = true;
		Node currentNode;
		bool hasPageBreak;
		bool hasColumnBreak;
		bool needsBreak;
		VisitorAction result;
		try
		{
			currentNode = writer.GetCurrentNode();
			if (currentNode != null && NodeFilter2.ehsi(currentNode))
			{
				currentNode = currentNode.fhfw();
			}
			// Paragraphs that start or end a TOC or index field are dropped here too, not only
			// those that ShouldSkip rejects.
			if (ShouldSkip(paragraph, currentNode) || IsTocFieldParagraph(paragraph))
			{
				result = VisitorAction.Continue;
				return result;
			}
			MarkupWriter contentWriter = writer.GetContentWriter();
			hasPageBreak = HasLeadingBreak(paragraph, '\f');
			hasColumnBreak = HasLeadingBreak(paragraph, '\u000e');
			// A separate leading break is needed only when the writer has no current node yet.
			needsBreak = NeedsLeadingBreak(hasPageBreak, hasColumnBreak);
			bool startsGroup = StartsBodyGroup(paragraph, currentNode as Paragraph);
			if (writer.IsTextMode())
			{
				if (startsGroup)
				{
					// The group element may belong to an earlier non-body paragraph rather than
					// this one.
					groupParagraph = FindGroupParagraph(paragraph);
					if (groupParagraph != null)
					{
						WriteParagraphWithBreaks(groupParagraph, needsBreak, hasPageBreak, hasColumnBreak);
					}
					pageWriter.WriteParagraphProperties(paragraph);
				}
				if (IsStandalone(paragraph))
				{
					WriteParagraphWithBreaks(paragraph, needsBreak, hasPageBreak, hasColumnBreak);
				}
			}
			else if (writer.IsStylesMode())
			{
				if (startsGroup)
				{
					WriteGroupStyle(paragraph);
				}
				WriteStyleParagraph(paragraph, needsBreak, contentWriter);
			}
			return VisitorAction.Continue;
		}
		finally
		{
			isVisiting = false;
		}
	}

	/// <summary>
	/// Opens the group element when a group paragraph exists, then style:paragraph-properties and
	/// style:background-image. All of them stay open for VisitParagraphEnd to close in reverse
	/// order.
	/// </summary>
	private void WriteGroupStyle(Paragraph paragraph)
	{
		MarkupWriter contentWriter = writer.GetContentWriter();
		ParagraphFormat3 format = paragraph.fhlu();
		groupParagraph = FindGroupParagraph(paragraph);
		if (groupParagraph != null)
		{
			contentWriter.brdo(writer.GetParagraphRole(groupParagraph));
			contentWriter.eycp("text:style-name", idProvider.ahbx());
		}
		contentWriter.brdo("style:paragraph-properties");
		contentWriter.eycp("fo:margin-left", writer.FormatTwips(format.cgip()));
		contentWriter.eycp("fo:margin-right", writer.FormatTwips(format.cgir()));
		if (format.cgiu() && format.cgit() != 0)
		{
			contentWriter.eycp("fo:text-indent", writer.FormatTwips(format.cgit()));
		}
		// With cgix() set, only an Exactly height rule writes cgiv(). Without it, any rule other
		// than Auto writes FormatTwips(1440).
		if (format.cgix())
		{
			if (format.cgiw() == HeightRule.Exactly)
			{
				contentWriter.eycp("style:line-spacing", writer.FormatTwips(format.cgiv()));
			}
		}
		else if (format.cgiw() != HeightRule.Auto)
		{
			contentWriter.eycp("style:line-spacing", writer.FormatTwips(1440));
		}
		contentWriter.eycp("fo:text-align", idProvider.ahca());
		contentWriter.eycp("style:justify-single-word", (IsPagePositioned(format) ? "true" : "false"));
		contentWriter.eycp("style:page-number", "auto");
		contentWriter.brdo("style:background-image");
		if (!format.cgix() && format.cgiw() != HeightRule.Exactly)
		{
			contentWriter.eycp("style:font-independent-line-spacing", writer.FormatTwips(format.cgiv()));
		}
		// This condition is the complement of the earlier text-indent test, so exactly one
		// text-indent write happens per group.
		if (!format.cgiu() || format.cgit() == 0)
		{
			contentWriter.eycp("fo:text-indent", writer.GetUnitName());
		}
	}

	private static bool IsPagePositioned(ParagraphFormat3 format)
	{
		if (format.cgja() == ZenbeMex.Drawing.RelativeVerticalPosition.Page && format.cgiy() == ZenbeMex.Drawing.RelativeHorizontalPosition.Page)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A break counts when this paragraph's first run begins with breakChar. It also counts when
	/// the previous paragraph ends with breakChar without starting with it, so a trailing break
	/// carries forward to the next paragraph.
	/// </summary>
	private bool HasLeadingBreak(Paragraph paragraph, char breakChar)
	{
		if (StartsWithChar(paragraph, breakChar))
		{
			return true;
		}
		if (EndsWithChar(writer.GetCurrentParagraph(), breakChar) && !StartsWithChar(writer.GetCurrentParagraph(), breakChar))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The character must sit in the fhmq() run, which must also be the first child. Nothing counts
	/// inside a frame. For a null paragraph GetFirstChar yields '\0', so the &amp;&amp; stops
	/// before FirstChild is read.
	/// </summary>
	private bool StartsWithChar(Paragraph paragraph, char breakChar)
	{
		if (GetFirstChar(paragraph) == breakChar && !writer.GetIsInFrame() && paragraph.FirstChild == paragraph.fhmq())
		{
			return true;
		}
		return false;
	}

	private bool EndsWithChar(Paragraph paragraph, char breakChar)
	{
		if (GetLastChar(paragraph) == breakChar && !writer.GetIsInFrame() && paragraph.LastChild == paragraph.fhmr())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Steps run in order. Standalone paragraphs call ahcg() first. An optional extra role element
	/// is then written and closed at once. List elements open next, and the paragraph's own style
	/// is written after them.
	/// </summary>
	private void WriteStyleParagraph(Paragraph paragraph, bool needsBreak, MarkupWriter contentWriter)
	{
		if (IsStandalone(paragraph))
		{
			idProvider.ahcg();
		}
		string role = writer.GetParagraphRole(paragraph);
		if (needsBreak)
		{
			writer.WriteParagraphStyle(paragraph, role);
			contentWriter.brdp(role);
		}
		if (ShouldWriteList(paragraph))
		{
			OpenListItems(paragraph);
		}
		if (IsStandalone(paragraph))
		{
			writer.WriteParagraphStyle(paragraph, role);
		}
	}

	/// <summary>
	/// When a separate break is needed, the paragraph is written once without break flags and then
	/// again with them.
	/// </summary>
	private void WriteParagraphWithBreaks(Paragraph paragraph, bool needsBreak, bool hasPageBreak, bool hasColumnBreak)
	{
		if (needsBreak)
		{
			pageWriter.WriteParagraphWithFlags(paragraph, false, false);
		}
		pageWriter.WriteParagraphWithFlags(paragraph, hasPageBreak, hasColumnBreak);
	}

	private bool NeedsLeadingBreak(bool hasPageBreak, bool hasColumnBreak)
	{
		if (writer.GetCurrentNode() == null)
		{
			return hasPageBreak | hasColumnBreak;
		}
		return false;
	}

	/// <summary>
	/// Returns null when the previous node is a body paragraph and this one is not shape-only,
	/// because a group is already open. Otherwise it walks back through fhgb() siblings to the
	/// nearest non-body paragraph. It returns this paragraph instead when that one is an empty
	/// section end or none exists.
	/// </summary>
	private Paragraph FindGroupParagraph(Paragraph paragraph)
	{
		if (writer.GetCurrentNode() is Paragraph current && OdtWriter.IsBodyParagraph(current) && !IsShapeOnly(paragraph))
		{
			return null;
		}
		for (Paragraph previous = paragraph.fhgb() as Paragraph; previous != null; previous = (previous.fhgb() as Paragraph))
		{
			if (!OdtWriter.IsBodyParagraph(previous))
			{
				if (IsEmptySectionEnd(previous))
				{
					return paragraph;
				}
				return previous;
			}
		}
		return paragraph;
	}

	/// <summary>
	/// Returns false only for a paragraph that is not fhlq(), not in a cell and not a body
	/// paragraph, while the previous node is a body paragraph.
	/// </summary>
	private bool IsStandalone(Paragraph paragraph)
	{
		Paragraph current = writer.GetCurrentNode() as Paragraph;
		return paragraph.fhlq() || paragraph.IsInCell || OdtWriter.IsBodyParagraph(paragraph) || current == null || !OdtWriter.IsBodyParagraph(current);
	}

	/// <summary>
	/// A group starts at a body paragraph whose predecessor is missing, is not a body paragraph, is
	/// formatted differently per cghf(), or is an empty section end.
	/// </summary>
	private static bool StartsBodyGroup(Paragraph paragraph, Paragraph previous)
	{
		return OdtWriter.IsBodyParagraph(paragraph) && (previous == null || !OdtWriter.IsBodyParagraph(previous) || !paragraph.fhlu().cghf(previous.fhlu()) || IsEmptySectionEnd(previous));
	}

	/// <summary>
	/// Closing mirrors VisitParagraph: first the role element, then list items, then
	/// background-image, paragraph-properties and the group element. The paragraph is tested
	/// against itself in ShouldSkip. The writer's current paragraph and node are updated in every
	/// mode, since the next start reads them.
	/// </summary>
	internal VisitorAction VisitParagraphEnd(Paragraph paragraph)
	{
		if (writer.IsStylesMode())
		{
			bool isBody = OdtWriter.IsBodyParagraph(paragraph);
			bool startsGroup = StartsBodyGroup(paragraph, paragraph.fhgb() as Paragraph);
			if (!ShouldSkip(paragraph, paragraph) || (isBody && IsContinuationParagraph(paragraph, paragraph)))
			{
				writer.GetContentWriter().brdp(writer.GetParagraphRole(paragraph));
				if (ShouldWriteList(paragraph))
				{
					CloseListItems(paragraph);
				}
				if (startsGroup)
				{
					writer.GetContentWriter().brdp("style:background-image");
					writer.GetContentWriter().brdp("style:paragraph-properties");
					// The group element closes here when this paragraph owns it. An earlier group
					// paragraph's element closes only once EndsGroup holds.
					if (FindGroupParagraph(paragraph) == paragraph)
					{
						writer.GetContentWriter().brdp(writer.GetParagraphRole(paragraph));
					}
					else if (EndsGroup(paragraph) && groupParagraph != null)
					{
						writer.GetContentWriter().brdp(writer.GetParagraphRole(groupParagraph));
					}
				}
			}
		}
		writer.SetCurrentParagraph(paragraph);
		writer.UpdateCurrentNode(paragraph, paragraph.ParentSection);
		return VisitorAction.Continue;
	}

	private static bool EndsGroup(Paragraph paragraph)
	{
		if (!paragraph.IsEndOfSection)
		{
			if (paragraph.fhgb().NodeType == ZenbeMex.NodeType.Paragraph)
			{
				return IsEmptySectionEnd(paragraph.fhgb() as Paragraph);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// List markup is left out while the writer's table flag is set, which ProcessParagraph does.
	/// </summary>
	private bool ShouldWriteList(Paragraph paragraph)
	{
		if (paragraph.IsListItem && !(paragraph.ParentNode is Comment))
		{
			return !writer.GetIsTableOpen();
		}
		return false;
	}

	/// <summary>
	/// Checks run in order: flat export skips everything, then lone images in group shapes,
	/// paragraphs without fhms() in top-level mode, empty section ends and continuation paragraphs.
	/// </summary>
	private bool ShouldSkip(Paragraph paragraph, Node currentNode)
	{
		if (writer.GetSaveMode() == ExportMode.Flat)
		{
			return true;
		}
		if (IsImageInGroupShape(paragraph))
		{
			return true;
		}
		if (!paragraph.fhms() && writer.IsTopLevelMode())
		{
			return true;
		}
		if (IsEmptySectionEnd(paragraph))
		{
			return true;
		}
		return IsContinuationParagraph(paragraph, currentNode);
	}

	/// <summary>
	/// Matches a paragraph that has no fhfw() or fhgb() neighbours, sits in a shape whose parent is
	/// a GroupShape, and holds one image shape as its only child.
	/// </summary>
	private static bool IsImageInGroupShape(Paragraph paragraph)
	{
		if (paragraph.ParentNode is ZenbeMex.Drawing.Shape shape && shape.ParentNode is ZenbeMex.Drawing.GroupShape && paragraph.fhfw() == null && paragraph.fhgb() == null && ContainsOnlyImage(paragraph))
		{
			return ContainsOnlyImage(paragraph);
		}
		return false;
	}

	private static bool ContainsOnlyImage(Paragraph paragraph)
	{
		NodeCollection childNodes = paragraph.GetChildNodes(ZenbeMex.NodeType.Any, false);
		if (childNodes.Count == 1 && childNodes[0] is ZenbeMex.Drawing.Shape)
		{
			return ((ZenbeMex.Drawing.Shape)childNodes[0]).IsImage;
		}
		return false;
	}

	private static bool IsTocFieldParagraph(Paragraph paragraph)
	{
		if (!StartsTocField(paragraph))
		{
			return EndsTocField(paragraph);
		}
		return true;
	}

	/// <summary>
	/// A TOC or index FieldEnd ends the field paragraph when fhgc() is false and fhgd() is true, or
	/// when the paragraph has exactly one child node.
	/// </summary>
	private static bool EndsTocField(Paragraph paragraph)
	{
		foreach (FieldEnd childNode in paragraph.GetChildNodes(ZenbeMex.NodeType.FieldEnd, false))
		{
			if (WordValueConverter.IsTocOrIndexField(childNode))
			{
				if (!childNode.fhgc() && childNode.fhgd())
				{
					return true;
				}
				if (paragraph.GetChildNodes(ZenbeMex.NodeType.Any, false).Count == 1)
				{
					return true;
				}
			}
		}
		return false;
	}

	private static bool StartsTocField(Paragraph paragraph)
	{
		return paragraph.FirstChild is FieldStart fieldStart && WordValueConverter.IsTocOrIndexField(fieldStart);
	}

	/// <summary>
	/// Counts an empty last paragraph of a section only when it is not the document's last and
	/// fisw() is false for its story.
	/// </summary>
	private static bool IsEmptySectionEnd(Paragraph paragraph)
	{
		if (paragraph.IsEndOfSection && !paragraph.HasChildNodes && !paragraph.IsEndOfDocument)
		{
			return !paragraph.ParentStory.fisw();
		}
		return false;
	}

	/// <summary>
	/// Opens a new text:list with style L{ListId} and its first item when StartsNewList holds. It
	/// opens another item when the list continues, and then one list and item pair per level above
	/// openLevel. Example: level 2 with openLevel 0 opens two extra pairs. The xml:id uses the
	/// tracker count, such as list3 after three tracked paragraphs, and is left out under the
	/// strict schema.
	/// </summary>
	private void OpenListItems(Paragraph paragraph)
	{
		MarkupWriter contentWriter = writer.GetContentWriter();
		int level = paragraph.ListFormat.fgkx();
		Paragraph currentParagraph = writer.GetCurrentParagraph();
		Paragraph lastTracked = GetLastTrackedParagraph();
		int openLevel = GetOpenLevel(paragraph, currentParagraph, lastTracked);
		if (StartsNewList(paragraph))
		{
			bool isStrict = writer.GetSaveOptions().IsStrictSchema11;
			contentWriter.brdo("text:list");
			contentWriter.eycp("text:style-name", string.Format("L{0}", paragraph.ListFormat.List.ListId));
			if (!isStrict)
			{
				contentWriter.eycp("xml:id", FormatListId(writer.GetTracker().addy()));
			}
			string continuedListId = FindContinuedListId(paragraph);
			// Strict output only flags that numbering continues. Other output names the list being
			// continued.
			if (StringHelper.dwlf(continuedListId))
			{
				if (isStrict)
				{
					contentWriter.eycp("text:continue-numbering", "true");
				}
				else
				{
					contentWriter.eycp("text:continue-list", continuedListId);
				}
			}
			contentWriter.brdo("text:list-item");
		}
		if (ContinuesListItem(paragraph))
		{
			contentWriter.brdo("text:list-item");
		}
		while (level > openLevel)
		{
			contentWriter.brdo("text:list");
			contentWriter.brdo("text:list-item");
			level--;
		}
	}

	private bool IsSectionBoundary(Paragraph paragraph, Paragraph previous)
	{
		if (!IsEmptySectionEnd(previous) && !paragraph.IsEndOfSection)
		{
			return false;
		}
		return writer.GetCurrentSection().NextSibling != null;
	}

	private static string FormatListId(int index)
	{
		if (index == -1)
		{
			return null;
		}
		return $"list{index}";
	}

	/// <summary>
	/// Bulleted lists never continue. Otherwise the first tracked list item with the same fglc()
	/// key supplies the id. Under the strict schema, a match counts only when it is the last
	/// tracked paragraph.
	/// </summary>
	private string FindContinuedListId(Paragraph paragraph)
	{
		if (paragraph.fhna().NumberStyle == ZenbeMex.NumberStyle.Bullet)
		{
			return null;
		}
		ElementTracker tracker = writer.GetTracker();
		for (int i = 0; i < tracker.addy(); i++)
		{
			Paragraph tracked = tracker[i];
			if (tracked.IsListItem && paragraph.ListFormat.fglc() == tracked.ListFormat.fglc())
			{
				if (writer.GetSaveOptions().IsStrictSchema11)
				{
					if (i == tracker.addy() - 1)
					{
						return FormatListId(i);
					}
				}
				else
				{
					return FormatListId(i);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The parameterless brdo() calls mirror the pairs opened in OpenListItems. The paragraph is
	/// then added to the tracker, so later list decisions see it as the last tracked paragraph.
	/// </summary>
	private void CloseListItems(Paragraph paragraph)
	{
		MarkupWriter contentWriter = writer.GetContentWriter();
		int level = paragraph.ListFormat.ListLevelNumber;
		Paragraph previous = paragraph.fhgb() as Paragraph;
		Paragraph adjacentListItem = FindAdjacentListItem(paragraph);
		int closeLevel = GetCloseLevel(paragraph, previous, adjacentListItem);
		if (ClosesList(paragraph))
		{
			contentWriter.brdo();
			contentWriter.brdo();
		}
		if (ClosesListItem(paragraph))
		{
			contentWriter.brdo();
		}
		while (level > closeLevel)
		{
			contentWriter.brdo();
			contentWriter.brdo();
			level--;
		}
		writer.GetTracker().addx(paragraph);
	}

	/// <summary>
	/// A new list starts unless the previous node is a list item and the last tracked paragraph has
	/// the same fglc() key. Even then, a paragraph with no fhfw() node inside a cell or footnote
	/// starts a new list.
	/// </summary>
	private bool StartsNewList(Paragraph paragraph)
	{
		int listKey = paragraph.ListFormat.fglc();
		Paragraph current = writer.GetCurrentNode() as Paragraph;
		Paragraph lastTracked = GetLastTrackedParagraph();
		int lastListKey = ((lastTracked != null) ? lastTracked.ListFormat.fglc() : (-1));
		bool result = (paragraph.IsInCell || paragraph.ParentNode is ZenbeMex.Notes.Footnote) && paragraph.fhfw() == null;
		if (current != null)
		{
			if (current.IsListItem)
			{
				return lastListKey != listKey || result;
			}
			return true;
		}
		return true;
	}

	/// <summary>
	/// An extra item opens only when the previous node is a list item, the keys match, the level is
	/// not deeper than openLevel, and the paragraph is not first in its cell.
	/// </summary>
	private bool ContinuesListItem(Paragraph paragraph)
	{
		int listKey = paragraph.ListFormat.fglc();
		int level = paragraph.ListFormat.fgkx();
		Paragraph current = writer.GetCurrentNode() as Paragraph;
		Paragraph lastTracked = GetLastTrackedParagraph();
		int lastListKey = ((lastTracked != null) ? lastTracked.ListFormat.fglc() : (-1));
		int openLevel = GetOpenLevel(paragraph, current, lastTracked);
		bool isFirstInCell = paragraph.IsInCell && paragraph.fhfw() == null;
		if (current != null && current.IsListItem && lastListKey == listKey && level <= openLevel)
		{
			return !isFirstInCell;
		}
		return false;
	}

	/// <summary>
	/// Returns 0 after a reset and the last tracked paragraph's level otherwise. IsListReset is
	/// true when nothing is tracked, so lastTracked is non-null when read.
	/// </summary>
	private int GetOpenLevel(Paragraph paragraph, Paragraph current, Paragraph lastTracked)
	{
		if (!IsListReset(paragraph, current, lastTracked))
		{
			return lastTracked.ListFormat.fgkx();
		}
		return 0;
	}

	/// <summary>
	/// With tracked paragraphs but no previous node, the list continues. A previous list item
	/// without fhlz() and away from list or section boundaries continues it unless this paragraph
	/// is first in a footnote. Every other case resets.
	/// </summary>
	private bool IsListReset(Paragraph paragraph, Paragraph current, Paragraph lastTracked)
	{
		if (lastTracked == null)
		{
			return true;
		}
		if (current == null)
		{
			return false;
		}
		if (current.IsListItem && !current.fhlz() && !IsListBoundary(current, paragraph) && !IsSectionEndBoundary(current))
		{
			return IsFirstInFootnote(paragraph);
		}
		return true;
	}

	private static bool IsFirstInFootnote(Paragraph paragraph)
	{
		if (paragraph.ParentNode is ZenbeMex.Notes.Footnote)
		{
			return paragraph.fhfw() == null;
		}
		return false;
	}

	private int GetCloseLevel(Paragraph paragraph, Paragraph previous, Paragraph adjacentListItem)
	{
		if (!IsCloseReset(paragraph, previous, adjacentListItem))
		{
			return adjacentListItem.ListFormat.fgkx();
		}
		return 0;
	}

	/// <summary>
	/// Applies the same rules as IsListReset, judged from the previous sibling and the list item
	/// found by FindAdjacentListItem.
	/// </summary>
	private bool IsCloseReset(Paragraph paragraph, Paragraph previous, Paragraph adjacentListItem)
	{
		if (adjacentListItem == null)
		{
			return true;
		}
		if (previous == null)
		{
			return false;
		}
		if (previous.IsListItem && !IsListBoundary(paragraph, previous) && !IsSectionEndBoundary(paragraph))
		{
			return IsFirstInFootnote(paragraph);
		}
		return true;
	}

	private static bool IsListBoundary(Paragraph paragraph, Paragraph other)
	{
		if (!paragraph.IsEndOfCell && !other.fhli())
		{
			return paragraph.IsEndOfSection;
		}
		return true;
	}

	private bool IsSectionEndBoundary(Paragraph paragraph)
	{
		if (!IsEmptySectionEnd(paragraph) && !paragraph.IsEndOfSection)
		{
			return false;
		}
		return writer.GetCurrentSection().NextSibling != null;
	}

	/// <summary>
	/// The list closes by default. It stays open only when the previous sibling is a list item of
	/// the same list, the fhga() node is not a Table, and the paragraph is not first in its cell.
	/// Even then, a section boundary closes it.
	/// </summary>
	private bool ClosesList(Paragraph paragraph)
	{
		int listKey = paragraph.ListFormat.fglc();
		Paragraph previous = paragraph.fhgb() as Paragraph;
		Paragraph adjacentListItem = FindAdjacentListItem(paragraph);
		int adjacentListKey = ((adjacentListItem != null) ? adjacentListItem.ListFormat.fglc() : (-1));
		if (previous != null)
		{
			if (previous.IsListItem && adjacentListKey == listKey && !(paragraph.fhga() is ZenbeMex.Tables.Table) && !IsFirstInCell(paragraph))
			{
				return IsSectionBoundary(paragraph, previous);
			}
			return true;
		}
		return true;
	}

	/// <summary>
	/// Closes just the item when the previous sibling is a list item of the same list at a level
	/// not below closeLevel, the paragraph is not first in its cell, and no section boundary lies
	/// here.
	/// </summary>
	private bool ClosesListItem(Paragraph paragraph)
	{
		int listKey = paragraph.ListFormat.fglc();
		int level = paragraph.ListFormat.fgkx();
		Paragraph previous = paragraph.fhgb() as Paragraph;
		Paragraph adjacentListItem = FindAdjacentListItem(paragraph);
		int adjacentListKey = ((adjacentListItem != null) ? adjacentListItem.ListFormat.fglc() : (-1));
		int closeLevel = GetCloseLevel(paragraph, previous, adjacentListItem);
		if (previous == null)
		{
			return false;
		}
		if (previous.IsListItem && adjacentListKey == listKey && level >= closeLevel && !IsFirstInCell(paragraph))
		{
			return !IsSectionBoundary(paragraph, previous);
		}
		return false;
	}

	private static bool IsFirstInCell(Paragraph paragraph)
	{
		if (paragraph.IsInCell)
		{
			return paragraph.fhgb() == null;
		}
		return false;
	}

	private Paragraph GetLastTrackedParagraph()
	{
		if (writer.GetTracker().addy() <= 0)
		{
			return null;
		}
		return writer.GetTracker()[writer.GetTracker().addy() - 1];
	}

	/// <summary>
	/// Walks through successive fhga() nodes until a Table or null, starting from the fhln() node's
	/// fhga() for end-of-cell paragraphs. After the first step, only paragraphs continue the walk.
	/// </summary>
	private static Paragraph FindAdjacentListItem(Paragraph paragraph)
	{
		if (IsListChainBroken(paragraph))
		{
			return null;
		}
		for (Node node = (paragraph.IsEndOfCell ? paragraph.fhln().fhga() : paragraph.fhga()); node != null && !(node is ZenbeMex.Tables.Table); node = (node.fhga() as Paragraph))
		{
			if (node is Paragraph para && para.IsListItem)
			{
				return para;
			}
		}
		return null;
	}

	private static bool IsListChainBroken(Paragraph paragraph)
	{
		Paragraph adjacent = paragraph.fhga() as Paragraph;
		if (!paragraph.fhgc())
		{
			if (adjacent != null)
			{
				return IsEmptySectionEnd(adjacent);
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Sets the table flag so no list markup is written. It then runs the end step, except for TOC
	/// or index field paragraphs, and then the start step. The end step hands this paragraph to
	/// SetCurrentParagraph and UpdateCurrentNode before VisitParagraph reads them.
	/// </summary>
	internal void ProcessParagraph(Paragraph paragraph)
	{
		writer.SetIsTableOpen(true);
		if (!IsTocFieldParagraph(paragraph))
		{
			this.VisitParagraphEnd(paragraph);
		}
		this.VisitParagraph(paragraph);
		writer.SetIsTableOpen(false);
	}

	private static char GetFirstChar(Paragraph paragraph)
	{
		if (paragraph != null && paragraph.fhmq() != null)
		{
			string text = paragraph.fhmq().Text;
			if (StringHelper.dwlf(text))
			{
				return text[0];
			}
		}
		return '\0';
	}

	/// <summary>
	/// Reads fhmr() only when the paragraph has runs. For a null paragraph, no runs or rejected
	/// text, it returns '\0'.
	/// </summary>
	private static char GetLastChar(Paragraph paragraph)
	{
		if (paragraph != null && paragraph.Runs.Count > 0)
		{
			Run run = paragraph.fhmr();
			if (run != null)
			{
				string text = run.Text;
				if (StringHelper.dwlf(text))
				{
					return text[text.Length - 1];
				}
			}
		}
		return '\0';
	}

	/// <summary>
	/// True only for a non-body, non-fhlq() paragraph whose node is a paragraph that is not
	/// shape-only, has a previous paragraph sibling, lies outside cells, and has a format passing
	/// both bedl(1450) and bedl(1440).
	/// </summary>
	private static bool IsContinuationParagraph(Paragraph paragraph, Node node)
	{
		if (node == null)
		{
			return false;
		}
		if (!(node is Paragraph))
		{
			return false;
		}
		Paragraph other = (Paragraph)node;
		bool flag = other.fhlu().bedl(1450) && other.fhlu().bedl(1440);
		bool isInCellOrFrame = other.IsInCell || paragraph.fhlq();
		return !OdtWriter.IsBodyParagraph(paragraph) && !IsShapeOnly(other) && other.fhgb() is Paragraph && !isInCellOrFrame && flag;
	}

	private static bool IsShapeOnly(Paragraph paragraph)
	{
		return paragraph.FirstChild is ZenbeMex.Drawing.Shape && paragraph.FirstChild.NextSibling == null;
	}

	internal static bool IsListEligible(Paragraph paragraph)
	{
		return IsContinuationParagraph(paragraph, paragraph);
	}
}
