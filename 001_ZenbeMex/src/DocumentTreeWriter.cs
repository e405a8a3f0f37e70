/*
 * Builds a document node tree from a stream of INodeVisitor callbacks, using a cursor
 * (currentNode) that EnterNode moves into each new composite node and LeaveNode moves back to its
 * parent. Field characters sit on a stack so that separators and ends pair with their starts.
 * Inline markers the current node rejects wait in a pending list until the cursor reaches a
 * paragraph. Rows and tables are post-processed when they close. At EndDocument, collected field
 * codes are applied, names may be localized for low compat values, and a glossary document is
 * rebuilt from recorded auto text anchors.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed partial class DocumentTreeWriter : INodeVisitor
{
	private readonly DocumentBase document;
	/// <summary>
	/// Node that new content is attached to. It starts at the document root and moves with
	/// EnterNode and LeaveNode, StartShape and EndShape, and the footnote separator callbacks.
	/// </summary>
	private CompositeNode currentNode;
	/// <summary>
	/// Cursor saved by StartShape and restored by EndShape. It holds a single position, not a stack
	/// of them.
	/// </summary>
	private CompositeNode savedNode;
	/// <summary>
	/// Set by StartShape when shape.feop() is true. FindFieldResultShape prefers it over searching
	/// siblings, and EndShape clears it.
	/// </summary>
	private Shape oleShape;
	private readonly ZenbeMex.Loading.LoadOptions loadOptions;
	private readonly CompatHelper compat;
	private readonly DocumentHelper documentHelper;
	/// <summary>
	/// Filled once by the static constructor, keyed by language. The German, French and Spanish
	/// entries hold six, three and four strings.
	/// </summary>
	private static readonly Dictionary<LanguageId, string[]> localizedNames;
	private readonly LanguageId language;
	/// <summary>
	/// FieldStart nodes are pushed by StartField. FieldSeparator nodes are pushed only when a
	/// FieldStart is on top. PopFieldRange pops them separator first.
	/// </summary>
	private readonly Stack<Node> fieldChars = new Stack<Node>();
	/// <summary>
	/// Inline nodes that currentNode did not accept through ajjh. They are flushed into a paragraph
	/// on the next EnterNode or LeaveNode.
	/// </summary>
	private readonly List<Node> pendingNodes = new List<Node>();
	/// <summary>
	/// Field code per FieldStart, kept only for codes StringHelper.IsValid accepts. EndDocument
	/// applies them only when at least one was stored.
	/// </summary>
	private readonly Dictionary<ZenbeMex.Fields.FieldStart, string> fieldCodes = new Dictionary<ZenbeMex.Fields.FieldStart, string>();
	/// <summary>
	/// Parallel to buildingBlocks: StartAutoText adds to both lists together, and BuildGlossary
	/// pairs them by index.
	/// </summary>
	private readonly List<CompositeNode> autoTextAnchors = new List<CompositeNode>();
	private readonly List<ZenbeMex.BuildingBlocks.BuildingBlock> buildingBlocks = new List<ZenbeMex.BuildingBlocks.BuildingBlock>();

	internal DocumentTreeWriter(DocumentBase document, CompatHelper compat, ZenbeMex.Loading.LoadOptions loadOptions)
	{
		this.document = document;
		this.compat = compat;
		// Keeps only the low 8 bits of compat.cszp, so for example 0x1234 & 255 gives 0x34.
		language = (LanguageId)(compat.cszp & 255);
		// The cursor begins at the root, which StartFootnoteSeparator and LeaveFootnote both
		// depend on.
		currentNode = document;
		this.loadOptions = loadOptions;
		documentHelper = new DocumentHelper(this.document);
	}

	static DocumentTreeWriter()
	{
		localizedNames = new Dictionary<LanguageId, string[]>();
		localizedNames.Add(LanguageId.German, new string[] { StringTable2.Lookup(-2076332552), StringTable2.Lookup(-2076333025), StringTable2.Lookup(-2076332995), StringTable2.Lookup(-2076332971), StringTable2.Lookup(-2076332985), StringTable2.Lookup(-2076332938) });
		localizedNames.Add(LanguageId.French, new string[] { StringTable2.Lookup(-2076332898), StringTable2.Lookup(-2076332871), StringTable2.Lookup(-2076332838) });
		localizedNames.Add(LanguageId.Spanish, new string[] { StringTable2.Lookup(-2076332805), StringTable2.Lookup(-2076332823), StringTable2.Lookup(-2076332271), StringTable2.Lookup(-2076332228) });
	}

	void INodeVisitor.ProcessStyles()
	{
		// When fgju() is true, all style processing is skipped; LeaveSection uses the same check
		// to skip table post-processing.
		if (loadOptions.fgju())
		{
			return;
		}
		// The spacing adjustment runs only for cszn values below 268, but every style still passes
		// through bqot below.
		if ((int)compat.cszn < 268)
		{
			StyleSpacingAdjuster.AdjustAllParagraphStyles(document.Styles);
		}
		foreach (Style style in document.Styles)
		{
			ParagraphHelper2.bqot(style);
		}
	}

	void INodeVisitor.EndDocument(bool value)
	{
		// The order is fixed: fcxq first, then field codes, then localization, then the glossary
		// rebuild, which replaces all of the document's children.
		document.fcxq(value);
		if (fieldCodes.Count != 0)
		{
			ApplyFieldCodes();
		}
		// Localization needs both conditions: cszn below 217 and a language other than English.
		if ((int)compat.cszn < 217 && language != LanguageId.English)
		{
			LocalizeNames();
		}
		if (document.NodeType == NodeType.GlossaryDocument)
		{
			BuildGlossary();
		}
	}

	void INodeVisitor.StartSection(SectionProperties properties)
	{
		this.EnterNode(new Section(document, properties));
	}

	void INodeVisitor.EndSection()
	{
		// Unbalanced callbacks surface here as an exception instead of closing the wrong node.
		if (currentNode.NodeType != NodeType.Section)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076332197));
		}
		LeaveNode();
	}

	void INodeVisitor.EnterHeader()
	{
		// Opens a Body under the cursor. LeaveHeader later closes any open table nodes down to
		// this Body and steps out of it.
		this.EnterNode(new Body(document));
	}

	void INodeVisitor.LeaveHeader()
	{
		this.CloseUntil(NodeType.Body);
		LeaveNode();
	}

	void INodeVisitor.StartHeaderFooter(HeaderFooterType headerFooterType)
	{
		this.EnterNode(new HeaderFooter(document, headerFooterType));
	}

	void INodeVisitor.EnterFootnote()
	{
		// Ends a HeaderFooter: CloseUntil trims its trailing paragraph and closes any open tables,
		// then the cursor steps to its parent.
		this.CloseUntil(NodeType.HeaderFooter);
		LeaveNode();
	}

	void INodeVisitor.StartFootnoteSeparator(ZenbeMex.Notes.FootnoteSeparatorType separatorType)
	{
		// A separator may only start at document level. It is attached through
		// FootnoteSeparators.fhcs instead of EnterNode, so no pending nodes are flushed into it.
		if (currentNode != document)
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076332162));
		}
		ZenbeMex.Notes.FootnoteSeparator footnoteSeparator = new ZenbeMex.Notes.FootnoteSeparator(document, separatorType);
		document.FootnoteSeparators.fhcs(footnoteSeparator);
		currentNode = footnoteSeparator;
	}

	void INodeVisitor.LeaveFootnote()
	{
		// After the trailing paragraph is tidied, the cursor jumps straight back to the root
		// instead of to the parent.
		RemoveTrailingParagraph(currentNode);
		currentNode = document;
	}

	/// <summary>
	/// Tidies the paragraph returned by container.fcoh(). An empty one is removed. A non-empty one
	/// that follows another paragraph has its children moved onto the end of that previous
	/// paragraph and is then removed. A non-empty paragraph with no paragraph before it stays.
	/// </summary>
	private static void RemoveTrailingParagraph(CompositeNode container)
	{
		if ((container.fcoh() is Paragraph paragraph))
		{
			if (!paragraph.HasChildNodes)
			{
				paragraph.Remove();
				return;
			}
			if (paragraph.fgzc() is Paragraph previous)
			{
				previous.fcoa(previous.NextSibling, paragraph, previous.LastChild);
				// Each pass moves the current first child, so the loop ends when the paragraph is
				// empty and the children keep their order: previous A plus last B, C gives A, B,
				// C.
				while (paragraph.HasChildNodes)
				{
					previous.AppendChild(paragraph.FirstChild);
				}
				paragraph.Remove();
			}
		}
	}

	void INodeVisitor.EnterParagraph()
	{
		this.EnterNode(new Paragraph(document));
	}

	void INodeVisitor.InsertSpecialChar(char symbol, FontProperties fontProperties)
	{
		// TryInsertSymbol handles only the null character. Every other symbol becomes a
		// SpecialChar node.
		if (!this.TryInsertSymbol(symbol, fontProperties))
		{
			currentNode.fcnz(new SpecialChar(document, symbol, fontProperties));
		}
	}

	private bool TryInsertSymbol(char symbol, FontProperties fontProperties)
	{
		bool result = false;
		// For '\0' every node from SymbolBuilder.eeto is added in order, and true is returned even
		// when the array is empty.
		if (symbol == '\0')
		{
			ZenbeMex.Node[] nodes = SymbolBuilder.eeto(document, fontProperties);
			for (int i = 0; i < nodes.Length; i++)
			{
				currentNode.fcnz(nodes[i]);
			}
			result = true;
		}
		return result;
	}

	void INodeVisitor.InsertFormField(FormFieldData formFieldData, FontProperties fontProperties)
	{
		currentNode.fcnz(new ZenbeMex.Fields.FormField(document, formFieldData, fontProperties));
	}

	void INodeVisitor.SetFieldData(byte[] payload)
	{
		// Stack<T>.Peek throws on an empty stack. The payload is kept only when the top entry is a
		// FieldStart; otherwise it is dropped.
		if (fieldChars.Peek() is ZenbeMex.Fields.FieldStart fieldStart)
		{
			fieldStart.ffjz(payload);
		}
	}

	void INodeVisitor.StartField(FontProperties fontProperties, ZenbeMex.Fields.FieldType fieldType, string fieldCode)
	{
		// FieldCannotParse is never stored; such fields are typed FieldNone.
		if (fieldType == ZenbeMex.Fields.FieldType.FieldCannotParse)
		{
			fieldType = ZenbeMex.Fields.FieldType.FieldNone;
		}
		// Runs before the FieldStart is added, so it only sees content already present in the
		// current node.
		DetachLeadingContent();
		ZenbeMex.Fields.FieldStart fieldStart = new ZenbeMex.Fields.FieldStart(document, fontProperties, fieldType);
		currentNode.fcnz(fieldStart);
		fieldChars.Push(fieldStart);
		// Each FieldStart is new, so the indexer never replaces an earlier code.
		if (StringHelper.IsValid(fieldCode))
		{
			fieldCodes[fieldStart] = fieldCode;
		}
	}

	/// <summary>
	/// Hands the current node's leading content to fgyz on a chosen target. It does nothing when
	/// currentNode.fcog() is non-null, when the node is empty, or when any child is an INamed2
	/// whose name starts with the looked-up prefix. The target is the current node by default. When
	/// that node is the fcoe() of an enclosing cell, the target is the cell, or the whole row if
	/// the cell is its first cell. The call is made only if the target's parent accepts the first
	/// child through ajjh.
	/// </summary>
	private void DetachLeadingContent() {
		ZenbeMex.Node firstChild = this.currentNode.FirstChild;
		if (this.currentNode.fcog() != null || firstChild == null) {
			return;
		}
		ZenbeMex.Node current = firstChild;
		while (current != null) {
			if (current is INamed2 && ((INamed2)current).Name.StartsWith(StringTable2.Lookup(-2076928784), StringComparison.Ordinal)) {
				return;
			}
			current = current.NextSibling;
		}
		ZenbeMex.Node target = this.currentNode;
		ZenbeMex.Tables.Cell cell = this.currentNode.fgyy() as ZenbeMex.Tables.Cell;
		if (cell != null && cell.fcoe() == this.currentNode) {
			if (cell.ParentRow.FirstCell != cell) {
				target = cell;
			} else {
				target = cell.ParentRow;
			}
		}
		if (target.ParentNode.ajjh(firstChild)) {
			target.fgyz(firstChild, null);
		}
	}

	void INodeVisitor.InsertFieldSeparator(FontProperties fontProperties, FieldSeparatorOptions options)
	{
		ZenbeMex.Fields.FieldSeparator fieldSeparator = new ZenbeMex.Fields.FieldSeparator(document, fontProperties, ZenbeMex.Fields.FieldType.FieldNone, options);
		// The separator is discarded with a warning unless a FieldStart is on top. A second
		// separator for the same field is dropped too, because a separator would then be on top.
		if (!this.IsTopFieldChar(ZenbeMex.NodeType.FieldStart))
		{
			RaiseWarning(ZenbeMex.WarningType.UnexpectedContent, StringTable2.Lookup(-2076332528));
			return;
		}
		currentNode.fcnz(fieldSeparator);
		fieldChars.Push(fieldSeparator);
	}

	/// <summary>
	/// Pops at most one separator and then at most one start. A stack with Start and Sep on top
	/// yields both. A stack with only Start yields just the start. An empty stack yields only the
	/// end, with StartChar left at its default.
	/// </summary>
	private FieldRange PopFieldRange(ZenbeMex.Fields.FieldEnd fieldEnd)
	{
		FieldRange result;
		result = default(FieldRange);
		result.SetEnd(fieldEnd);
		if (this.IsTopFieldChar(ZenbeMex.NodeType.FieldSeparator))
		{
			result.SetSeparator((ZenbeMex.Fields.FieldSeparator)fieldChars.Pop());
		}
		if (this.IsTopFieldChar(ZenbeMex.NodeType.FieldStart))
		{
			result.StartChar = (ZenbeMex.Fields.FieldStart)fieldChars.Pop();
		}
		return result;
	}

	private bool IsTopFieldChar(ZenbeMex.NodeType nodeType)
	{
		// Returning false for an empty stack keeps callers from hitting Peek's exception.
		if (fieldChars.Count == 0)
		{
			return false;
		}
		return fieldChars.Peek().NodeType == nodeType;
	}

	/// <summary>
	/// Returns the pending OLE shape if there is one. Otherwise it returns the first sibling after
	/// the separator that is not a boundary node, or null when that sibling is missing or is not a
	/// Shape.
	/// </summary>
	private ZenbeMex.Drawing.Shape FindFieldResultShape(ZenbeMex.Fields.FieldSeparator fieldSeparator)
	{
		if (oleShape != null)
		{
			return oleShape;
		}
		if (fieldSeparator == null)
		{
			return null;
		}
		ZenbeMex.Node nextSibling = fieldSeparator.NextSibling;
		while (nextSibling != null && NodeUtils.HasBoundaryType(nextSibling))
		{
			nextSibling = nextSibling.NextSibling;
		}
		return nextSibling as ZenbeMex.Drawing.Shape;
	}

	void INodeVisitor.InsertShape(ZenbeMex.Drawing.ShapeBase shape)
	{
		// The cast assumes that every shape with CanHaveImage is a Shape.
		if (shape.CanHaveImage)
		{
			this.ConvertMetafile((ZenbeMex.Drawing.Shape)shape);
		}
		// Non-group shapes for which feos() is true go to document.Lists.fgdl and are not added to
		// the tree.
		if (!shape.IsGroup && shape.feos())
		{
			document.Lists.fgdl((ZenbeMex.Drawing.Shape)shape);
			return;
		}
		currentNode.fcnz(shape);
	}

	private void ConvertMetafile(ZenbeMex.Drawing.Shape shape)
	{
		// Runs only when the load option is on and fefl() is true. The bytes are then replaced
		// with ReencodeBytes output, and only when IsJpegFormatBytes matches.
		if (loadOptions.ConvertMetafilesToPng && shape != null && shape.fefl())
		{
			byte[] imageBytes = shape.ImageData.ImageBytes;
			if (ImageCodecHelper.IsJpegFormatBytes(imageBytes))
			{
				shape.ImageData.feav(ImageCodecHelper.ReencodeBytes(imageBytes));
			}
		}
	}

	void INodeVisitor.StartShape(ZenbeMex.Drawing.Shape shape)
	{
		// The shape is not attached through EnterNode here, so no pending nodes are flushed into
		// it.
		savedNode = currentNode;
		currentNode = shape;
		if (shape.feop())
		{
			oleShape = shape;
		}
	}

	void INodeVisitor.EndShape(ZenbeMex.Drawing.Shape shape)
	{
		// Trims the shape's trailing paragraph and closes any open tables before the saved cursor
		// is restored.
		this.CloseUntil(NodeType.Shape);
		currentNode = savedNode;
		savedNode = null;
		if (oleShape != null)
		{
			oleShape.RemoveAllChildren();
			// An OLE shape whose ProgId fails IsValid is turned into a plain image shape through
			// femx.
			if (oleShape.feop() && !StringHelper.IsValid(oleShape.OleFormat.ProgId))
			{
				oleShape.femx(ZenbeMex.Drawing.ShapeType.Image);
			}
			oleShape = null;
		}
	}

	void INodeVisitor.StartFootnote(ZenbeMex.Notes.FootnoteType footnoteType, bool isAuto, string referenceMark, FontProperties fontProperties)
	{
		this.EnterNode(new ZenbeMex.Notes.Footnote(document, footnoteType, isAuto, referenceMark, fontProperties));
	}

	void INodeVisitor.EnterField()
	{
		// Ends a Footnote by closing any open tables inside it and stepping out to its parent.
		this.CloseUntil(NodeType.Footnote);
		LeaveNode();
	}

	void INodeVisitor.StartComment(int id, int parentId, string initial, string author, DateTime date, FontProperties fontProperties)
	{
		ZenbeMex.Comment comment = new ZenbeMex.Comment(document, fontProperties);
		((IPositionable)comment).SetX(id);
		comment.Initial = initial;
		comment.Author = author;
		comment.fcmf(date);
		comment.ParentId = parentId;
		this.EnterNode(comment);
	}

	void INodeVisitor.LeaveField()
	{
		// Climbs to the enclosing Comment. A Row without fiuj() gets default TableProperties and a
		// Cell without fisv() gets new CellProperties, so no row or cell is left without
		// properties. Each of them, like a Table, is then left, and finally the Comment itself is
		// left.
		while (currentNode.NodeType != NodeType.Comment)
		{
			if (currentNode.NodeType == NodeType.Row)
			{
				ZenbeMex.Tables.Row row = (ZenbeMex.Tables.Row)currentNode;
				if (row.fiuj() == null)
				{
					row.fiuh(TableProperties.CreateDefault());
				}
				LeaveNode();
			}
			else if (currentNode.NodeType == NodeType.Cell)
			{
				ZenbeMex.Tables.Cell cell = (ZenbeMex.Tables.Cell)currentNode;
				if (cell.fisv() == null)
				{
					cell.fiss(new CellProperties());
				}
				LeaveNode();
			}
			else if (currentNode.NodeType == NodeType.Table)
			{
				LeaveNode();
			}
		}
		LeaveNode();
	}

	void INodeVisitor.InsertCommentRangeStart(int id)
	{
		// Range markers go through InsertInline, so they may wait in pendingNodes until a
		// paragraph is reached.
		this.InsertInline(new ZenbeMex.CommentRangeStart(document, id));
	}

	void INodeVisitor.InsertCommentRangeEnd(int id)
	{
		this.InsertInline(new ZenbeMex.CommentRangeEnd(document, id));
	}

	void INodeVisitor.InsertBookmarkStart(string name, int id)
	{
		// Bookmarks with the reserved looked-up name are skipped at both start and end, so no half
		// pair is created.
		if (name != StringTable2.Lookup(-2076344083))
		{
			this.InsertInline(new ZenbeMex.BookmarkStart(document, name, id));
		}
	}

	void INodeVisitor.InsertBookmarkEnd(string name)
	{
		if (name != StringTable2.Lookup(-2076344083))
		{
			this.InsertInline(new ZenbeMex.BookmarkEnd(document, name));
		}
	}

	void INodeVisitor.InsertEditableRangeStart(ZenbeMex.EditableRangeStart node)
	{
		// These nodes arrive already built; fgyy(document) is called on each before it is
		// inserted.
		node.fgyy(document);
		this.InsertInline(node);
	}

	void INodeVisitor.InsertEditableRangeEnd(ZenbeMex.EditableRangeEnd node)
	{
		node.fgyy(document);
		this.InsertInline(node);
	}

	void INodeVisitor.StartAutoText(string name, string value)
	{
		// Names that fail IsValid are ignored, so no anchor or block is recorded for them.
		if (StringHelper.IsValid(name))
		{
			// The as-cast gives null when the document is not a GlossaryDocument.
			ZenbeMex.BuildingBlocks.BuildingBlock buildingBlock = new ZenbeMex.BuildingBlocks.BuildingBlock(document as ZenbeMex.BuildingBlocks.GlossaryDocument);
			buildingBlock.Name = name;
			buildingBlock.fckz(value);
			buildingBlock.Category = StringTable2.Lookup(-2076775080);
			buildingBlock.Gallery = ZenbeMex.BuildingBlocks.BuildingBlockGallery.AutoText;
			buildingBlock.Guid = GuidFactory.bzmc(name);
			// The anchor is the cursor at the time of the call. BuildGlossary copies content from
			// this anchor up to the next one.
			autoTextAnchors.Add(currentNode);
			buildingBlocks.Add(buildingBlock);
		}
	}

	void INodeVisitor.EnterSection()
	{
		// Opens a Table under the cursor; LeaveSection closes it.
		this.EnterNode(new ZenbeMex.Tables.Table(document));
	}

	void INodeVisitor.LeaveSection()
	{
		if (!(currentNode is ZenbeMex.Tables.Table))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076332391));
		}
		var table = (ZenbeMex.Tables.Table)currentNode;
		// Post-processing runs in this order: padding is propagated, the indent is normalized when
		// the first row carries key 5102 or 5111, and padding is reset when the first row lacks
		// key 4005.
		if (!loadOptions.fgju())
		{
			PropagatePadding(table);
			if (HasRowIndent(table))
			{
				NormalizeTableIndent(table);
			}
			if (table.FirstRow != null && !table.FirstRow.fiuj().bfvz(4005))
			{
				ResetTablePadding(table);
			}
		}
		LeaveNode();
	}

	/// <summary>
	/// A trailing paragraph is trimmed only when the cursor already sits on a HeaderFooter or Shape
	/// of the requested type. After that, open table nodes are closed until the type matches. Any
	/// other node type in between makes CloseTableNode throw.
	/// </summary>
	private void CloseUntil(ZenbeMex.NodeType nodeType)
	{
		if (currentNode.NodeType == nodeType && (nodeType == ZenbeMex.NodeType.HeaderFooter || nodeType == ZenbeMex.NodeType.Shape))
		{
			RemoveTrailingParagraph(currentNode);
		}
		while (currentNode.NodeType != nodeType)
		{
			CloseTableNode();
		}
	}

	/// <summary>
	/// Closes one open table level. An open cell drops its whole row with a warning, and an open
	/// row is dropped the same way. The cursor must then be on a Table, which is left and removed
	/// if it has no rows. For example, a lone open Cell in a one-row Table leaves the cursor at the
	/// table's parent with both row and table gone.
	/// </summary>
	private void CloseTableNode()
	{
		switch (currentNode.NodeType)
		{
		case NodeType.Cell:
		{
			LeaveNode();
			var row = (ZenbeMex.Tables.Row)currentNode;
			LeaveNode();
			RaiseWarning(ZenbeMex.WarningType.UnexpectedContent, StringTable2.Lookup(-2076332354));
			row.Remove();
			break;
		}
		case NodeType.Row:
		{
			var row = (ZenbeMex.Tables.Row)currentNode;
			LeaveNode();
			RaiseWarning(ZenbeMex.WarningType.UnexpectedContent, StringTable2.Lookup(-2076332346));
			row.Remove();
			break;
		}
		case NodeType.Table:
			break;
		default:
			throw new InvalidOperationException(StringTable2.Lookup(-2076335863));
		}
		var table = (ZenbeMex.Tables.Table)currentNode;
		LeaveNode();
		if (table.Rows.Count == 0)
		{
			table.Remove();
		}
	}

	/// <summary>
	/// Rows without key 4020 get left padding 0 and, unless table.fivw() is true, their spacing is
	/// reduced by 108, so 200 becomes 92. Rows without key 4320 get right padding 0.
	/// </summary>
	private static void ResetTablePadding(ZenbeMex.Tables.Table table)
	{
		foreach (ZenbeMex.Tables.Row row in table.Rows)
		{
			if (!row.fiuj().bfvz(4020))
			{
				row.fiuj().SetLeftPadding(0);
				if (!table.fivw())
				{
					TableProperties properties = row.fiuj();
					properties.SetSpacing(properties.GetSpacing() - 108);
				}
			}
			if (!row.fiuj().bfvz(4320))
			{
				row.fiuj().SetRightPadding(0);
			}
		}
	}

	private static bool HasRowIndent(ZenbeMex.Tables.Table table)
	{
		// Only the first row is checked. An empty table never counts as indented.
		if (table.Rows.Count == 0)
		{
			return false;
		}
		TableProperties properties = table.Rows[0].fiuj();
		return properties.bfvz(5102) || properties.bfvz(5111);
	}

	/// <summary>
	/// Finds the smallest key-5102 value over all rows and stores it on the first row under 5110.
	/// For values 720, 360 and 540, the minimum is 360 from the second row, so the offsets are 360,
	/// 0 and 180. Rows with a non-zero offset whose preferred width fails fiua() get fits(offset)
	/// under widthKey. Spacing comes from the minimum row's first cell value or left padding, plus
	/// its 5102 value.
	/// </summary>
	private void NormalizeTableIndent(ZenbeMex.Tables.Table table)
	{
		ZenbeMex.Tables.Row row = table.Rows[0];
		row.fiuj().bvuf(5112, true);
		int minIndent = (int)row.fiuj()[5102];
		foreach (ZenbeMex.Tables.Row candidate in table.Rows)
		{
			int indent = (int)candidate.fiuj().bvuh(5102);
			if (indent < minIndent)
			{
				minIndent = indent;
				row = candidate;
			}
		}
		table.Rows[0].fiuj().bvuf(5110, minIndent);
		ZenbeMex.Tables.Cell firstCell = row.FirstCell;
		int spacing = (((firstCell != null && firstCell.fisv().bfvz(3090)) ? firstCell.fisv().agwc() : row.fiuj().GetLeftPadding()) + (int)row.fiuj().bvuh(5102));
		// When the first row carries key 5111, the width key is 4260 instead of 4250 and every
		// row's cells are reversed.
		bool isBidi = table.Rows[0].fiuj().bfvz(5111);
		int widthKey = (isBidi ? 4260 : 4250);
		bool keepSpacing = table.fiwb();
		foreach (ZenbeMex.Tables.Row current in table.Rows)
		{
			TableProperties properties = current.fiuj();
			int offset = (int)properties.bvuh(5102) - minIndent;
			ZenbeMex.Tables.PreferredWidth preferredWidth = (ZenbeMex.Tables.PreferredWidth)properties.bvuh(widthKey);
			if (offset != 0 && !preferredWidth.fiua())
			{
				properties.bvuf(widthKey, ZenbeMex.Tables.PreferredWidth.fits(offset));
			}
			// Spacing is left alone when fiwb() is true, when it works out to zero, or when the
			// row already carries key 4340.
			if (!keepSpacing && spacing != 0 && !properties.bfvz(4340))
			{
				properties.SetSpacing(spacing);
			}
			if (isBidi)
			{
				ReverseCells(current);
			}
		}
		// Only for a cszn value of exactly 193, key 944 is set to false on every shape in the
		// table, nested ones included.
		if (compat.cszn == (CompatSettings)193)
		{
			foreach (Shape shape in table.GetChildNodes(ZenbeMex.NodeType.Shape, true))
			{
				shape.fepd().bvuf(944, false);
			}
		}
	}

	/// <summary>
	/// Each pass moves the current last cell to just after the cell moved before it, starting from
	/// a null reference. The loop ends once the original first cell is last. Every moved cell, and
	/// the first cell, has its borders swapped exactly once.
	/// </summary>
	private static void ReverseCells(ZenbeMex.Tables.Row row)
	{
		ZenbeMex.Tables.Cell previous = null;
		ZenbeMex.Tables.Cell first = row.FirstCell;
		while (row.LastCell != first)
		{
			previous = row.InsertAfter(row.LastCell, previous);
			SwapCellBorders(previous);
		}
		if (first != null)
		{
			SwapCellBorders(first);
		}
	}

	private static void SwapCellBorders(ZenbeMex.Tables.Cell cell)
	{
		// Borders held in the cell's style properties are swapped too when atif() is true.
		CellProperties properties = cell.fisv();
		SwapBorders(properties);
		if (properties.atif())
		{
			SwapBorders((CellProperties)properties.atil().cage());
		}
	}

	/// <summary>
	/// The value from agwg is written through agvo and the value from agwh through agwb. When
	/// either value is null, bfvw is called with key 3140 or 3120 instead.
	/// </summary>
	private static void SwapBorders(CellProperties properties)
	{
		ZenbeMex.Border border = properties.agwg();
		ZenbeMex.Border border2 = properties.agwh();
		if (border != null)
		{
			properties.agvo(border);
		}
		else
		{
			properties.bfvw(3140);
		}
		if (border2 != null)
		{
			properties.agwb(border2);
		}
		else
		{
			properties.bfvw(3120);
		}
	}

	/// <summary>
	/// When the first row carries keys 4020 or 4320, every row lacking its own value for that key
	/// gets 108. The first row already has its values, so it keeps them.
	/// </summary>
	private static void PropagatePadding(ZenbeMex.Tables.Table table)
	{
		if (table.FirstRow == null)
		{
			return;
		}
		TableProperties firstRowProperties = table.Rows[0].fiuj();
		object leftPadding = firstRowProperties.bvuf(4020);
		object rightPadding = firstRowProperties.bvuf(4320);
		foreach (ZenbeMex.Tables.Row row in table.Rows)
		{
			TableProperties properties = row.fiuj();
			if (leftPadding != null && properties.bvuf(4020) == null)
			{
				properties.SetLeftPadding(108);
			}
			if (rightPadding != null && properties.bvuf(4320) == null)
			{
				properties.SetRightPadding(108);
			}
		}
	}

	void INodeVisitor.EnterTable()
	{
		// Opens a Row with null properties; EndRow supplies them.
		this.EnterNode(new ZenbeMex.Tables.Row(document, (TableProperties)null));
	}

	void INodeVisitor.EndRow(TableProperties properties)
	{
		if (!(currentNode is ZenbeMex.Tables.Row))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076335826));
		}
		var row = (ZenbeMex.Tables.Row)currentNode;
		// Rows whose properties have no cell format settings are left and then removed from the
		// tree entirely.
		if (properties.GetCellFormatSettings() != null)
		{
			row.fiuh(properties);
			// ApplyCellFormats and ApplyCellStyles must run before ClearCellFormat, because both
			// read the format settings that it clears.
			ApplyCellFormats(row);
			ApplyCellStyles(row);
			row.fiuj().ClearCellFormat();
			StyleSpacingAdjuster.AdjustTableProperties(row.fiuj());
			ClearMergedCells(row);
			if (row.fiuj().IsFloating())
			{
				row.fiup();
			}
			LeaveNode();
			return;
		}
		LeaveNode();
		row.Remove();
	}

	/// <summary>
	/// Cells whose merge value is Previous lose their content. A cell whose only child is a
	/// paragraph keeps that paragraph, emptied. Any other non-empty cell is cleared and gets one
	/// new empty paragraph. Cells with no children are left untouched.
	/// </summary>
	private void ClearMergedCells(ZenbeMex.Tables.Row row)
	{
		foreach (ZenbeMex.Tables.Cell cell in row.Cells)
		{
			if (cell.fisv().agvr() == ZenbeMex.Tables.CellMerge.Previous)
			{
				if (cell.GetChildNodes(ZenbeMex.NodeType.Any, false).Count == 1 && cell.GetChildNodes(ZenbeMex.NodeType.Any, false)[0].NodeType == ZenbeMex.NodeType.Paragraph)
				{
					Paragraph paragraph = (Paragraph)cell.GetChildNodes(ZenbeMex.NodeType.Any, false)[0];
					if (paragraph.HasChildNodes)
					{
						paragraph.GetChildNodes(ZenbeMex.NodeType.Any, false).Clear();
					}
				}
				else if (cell.HasChildNodes)
				{
					cell.GetChildNodes(ZenbeMex.NodeType.Any, false).Clear();
					cell.AppendChild(new ZenbeMex.Paragraph(document));
				}
			}
		}
	}

	private static void ApplyCellFormats(ZenbeMex.Tables.Row row)
	{
		CellCollection2 formats = row.fiuj().GetCellFormatSettings();
		ZenbeMex.Tables.Cell cell = row.FirstCell;
		// Pairs cells and formats by index until either list runs out. With 4 cells and 3 formats,
		// cells 1 to 3 are formatted and cbwf is called on the 4th.
		for (int index = 0; cell != null && index < formats.dhug(); cell = cell.NextCell, index++)
		{
			cell.fiss(formats[index]);
		}
		if (cell != null)
		{
			NodeFilterBase.cbwf(cell, null);
		}
	}

	private static void ApplyCellStyles(ZenbeMex.Tables.Row row)
	{
		// Runs only when the row carries a style. If that style has no cell format settings,
		// atic() is called on the row and nothing else happens.
		if (!row.fiuj().atif())
		{
			return;
		}
		CellStyleInfo rowStyle = row.fiuj().atil();
		CellCollection2 formats = ((TableProperties)rowStyle.cage()).GetCellFormatSettings();
		if (formats == null)
		{
			row.fiuj().atic();
			return;
		}
		int index = 0;
		for (ZenbeMex.Tables.Cell cell = row.FirstCell; cell != null; cell = cell.NextCell)
		{
			CellStyleInfo cellStyle = new CellStyleInfo(formats[index], rowStyle.dzqp(), rowStyle.dzqq());
			cell.fisv().atic(cellStyle);
			index++;
		}
		// After the loop, a cell count that differs from the style's format count throws.
		if (index != formats.dhug())
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076335795));
		}
	}

	/// <summary>
	/// For each anchor i, clones the content from anchor i up to anchor i+1, or up to the end of
	/// the document for the last one, into building block i. A range spanning several sections gets
	/// a shallow clone of its first section and story trimmed through fcoa, deep clones of the
	/// sections between, and a shallow clone of the end section. Stories are handled the same way
	/// inside the last section. Finally all document children are replaced by the building blocks.
	/// </summary>
	private void BuildGlossary()
	{
		for (int i = 0; i < autoTextAnchors.Count; i++)
		{
			ZenbeMex.Node start = autoTextAnchors[i];
			ZenbeMex.BuildingBlocks.BuildingBlock buildingBlock = buildingBlocks[i];
			ZenbeMex.Node end = ((i == autoTextAnchors.Count - 1) ? null : autoTextAnchors[i + 1]);
			ZenbeMex.Section section = (Section)start.GetAncestor(ZenbeMex.NodeType.Section);
			ZenbeMex.Section endSection = ((end == null) ? ((Section)document.LastChild) : ((Section)end.GetAncestor(ZenbeMex.NodeType.Section)));
			ZenbeMex.Node story = GetChildOf(start, section);
			ZenbeMex.Node endStory = ((end == null) ? endSection.LastChild : GetChildOf(end, endSection));
			if (end == null)
			{
				// For the last range, the end node is the end story's fcoh() result.
				end = ((CompositeNode)endStory).fcoh();
			}
			if (section != endSection)
			{
				ZenbeMex.Section sectionClone = (Section)buildingBlock.AppendChild(section.Clone(false));
				CompositeNode storyClone = (CompositeNode)sectionClone.AppendChild(story.Clone(false));
				storyClone.fcoa(GetChildOf(start, story), null, null);
				if (story.NextSibling != null)
				{
					sectionClone.fcoa(story.NextSibling, null, storyClone);
				}
				section = (Section)section.NextSibling;
				story = endSection.FirstChild;
				start = ((CompositeNode)story).FirstChild;
				while (section != endSection)
				{
					buildingBlock.AppendChild(section.Clone(true));
					section = (Section)section.NextSibling;
				}
			}
			Section lastSectionClone = (Section)buildingBlock.AppendChild(section.Clone(false));
			if (story != endStory)
			{
				CompositeNode storyClone = (CompositeNode)lastSectionClone.AppendChild(story.Clone(false));
				storyClone.fcoa(GetChildOf(start, story), null, null);
				story = story.NextSibling;
				start = ((CompositeNode)endStory).FirstChild;
				while (story != endStory)
				{
					lastSectionClone.AppendChild(story.Clone(true));
					story = story.NextSibling;
				}
			}
			CompositeNode endStoryClone = (CompositeNode)lastSectionClone.AppendChild(endStory.Clone(false));
			endStoryClone.fcoa(GetChildOf(start, story), GetChildOf(end, endStory), null);
		}
		// Runs after every range is cloned, so all clones are taken from the original tree.
		document.RemoveAllChildren();
		for (int j = 0; j < buildingBlocks.Count; j++)
		{
			document.AppendChild(buildingBlocks[j]);
		}
	}

	/// <summary>
	/// Walks up from node and returns the ancestor that sits directly under ancestor. For a Run in
	/// a Paragraph in a Body in a Section, asking for the child of the Section gives the Body. When
	/// ancestor is not above node, the topmost node is returned. Null input gives null.
	/// </summary>
	private static ZenbeMex.Node GetChildOf(ZenbeMex.Node node, ZenbeMex.Node ancestor)
	{
		if (node == null)
		{
			return null;
		}
		ZenbeMex.Node parentNode;
		for (parentNode = node; parentNode.ParentNode != null && parentNode.ParentNode != ancestor; parentNode = parentNode.ParentNode)
		{
		}
		return parentNode;
	}

	void INodeVisitor.LeaveTable()
	{
		// Opens a Cell with null properties. EnterRow closes it and throws if the cursor is not on
		// a Cell.
		this.EnterNode(new ZenbeMex.Tables.Cell(document, (CellProperties)null));
	}

	void INodeVisitor.EnterRow()
	{
		if (!(currentNode is ZenbeMex.Tables.Cell))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076335744));
		}
		LeaveNode();
	}

	ZenbeMex.Markup.SmartTag INodeVisitor.GetSmartTag()
	{
		ZenbeMex.Markup.SmartTag smartTag = new ZenbeMex.Markup.SmartTag(document);
		this.EnterNode(smartTag);
		return smartTag;
	}

	/// <summary>
	/// Does nothing unless the cursor is on a SmartTag, such as one opened by GetSmartTag.
	/// </summary>
	public void VisitBreak()
	{
		if (!(currentNode is ZenbeMex.Markup.SmartTag))
		{
			return;
		}
		LeaveNode();
	}

	public void InsertSubDocument(ZenbeMex.SubDocument subDocument)
	{
		currentNode.fcnz(subDocument);
	}

	ZenbeMex.Fields.FieldType INodeVisitor.GetFieldType()
	{
		// Reads the field type of the top field character, or gives FieldNone when no field is
		// open.
		if (fieldChars.Count > 0)
		{
			return ((ZenbeMex.Fields.FieldChar)fieldChars.Peek()).FieldType;
		}
		return ZenbeMex.Fields.FieldType.FieldNone;
	}

	public void RaiseWarning(ZenbeMex.WarningType warningType, string message)
	{
		// Warnings are dropped when no callback is set, and all of them carry WarningSource.Doc.
		if (loadOptions.WarningCallback != null)
		{
			loadOptions.WarningCallback.Warning(new ZenbeMex.WarningInfo(warningType, ZenbeMex.WarningSource.Doc, message));
		}
	}

	internal ZenbeMex.IWarningCallback GetWarningCallback()
	{
		if (loadOptions == null)
		{
			return null;
		}
		return loadOptions.WarningCallback;
	}

	/// <summary>
	/// Pending nodes are flushed after the cursor descends, so they land in the new node when it is
	/// a paragraph, or in its last child when that is one.
	/// </summary>
	private void EnterNode(CompositeNode node)
	{
		currentNode.fcnz(node);
		currentNode = node;
		FlushPendingNodes();
	}

	/// <summary>
	/// Pending nodes are flushed before the cursor moves up, so they land in the node being left
	/// when it is a paragraph or ends with one.
	/// </summary>
	private void LeaveNode()
	{
		FlushPendingNodes();
		currentNode = currentNode.ParentNode;
	}

	private void InsertInline(ZenbeMex.Node node)
	{
		if (currentNode.ajjh(node))
		{
			currentNode.fcnz(node);
		}
		else
		{
			pendingNodes.Add(node);
		}
	}

	private void FlushPendingNodes()
	{
		if (pendingNodes.Count == 0)
		{
			return;
		}
		// The target is the cursor itself when it is a paragraph, otherwise its last child. A
		// target that is not a paragraph leaves the list untouched for a later flush.
		ZenbeMex.Node node = ((currentNode.NodeType == ZenbeMex.NodeType.Paragraph) ? currentNode : currentNode.LastChild);
		if (node is Paragraph)
		{
			foreach (ZenbeMex.Node item in pendingNodes)
			{
				((Paragraph)node).fcnz(item);
			}
			pendingNodes.Clear();
		}
	}

	/// <summary>
	/// Each entry has the form "old;new" and entries are applied in order, so with "a;b" then "b;c"
	/// the text "a" becomes "c". An entry without ';' throws IndexOutOfRangeException at parts[1].
	/// </summary>
	private static string ReplaceAll(string text, string[] replacements)
	{
		string result = text;
		for (int i = 0; i < replacements.Length; i++)
		{
			string[] parts = replacements[i].Split(';');
			string oldValue = parts[0];
			string newValue = parts[1];
			result = result.Replace(oldValue, newValue);
		}
		return result;
	}

	private static bool PathsEqual(string first, string second)
	{
		// Only trailing slashes and backslashes are trimmed. Case is folded with the current
		// culture, so "Dir/" and "dir" compare equal.
		first = UriPathHelper.UnescapeHex(first.TrimEnd('/', '\\')).ToLower();
		second = UriPathHelper.UnescapeHex(second.TrimEnd('/', '\\')).ToLower();
		return first == second;
	}
}
