/*
 * Builds a document tree from parser callbacks, using a stack of open composite nodes whose top
 * receives every appended node. Text, fields, markers, shapes, comments and notes go through
 * AppendNode and EnsureContainerFor, which open a body, paragraph or table cell when the current
 * container cannot take the node. Tables are opened by StartTable, StartRow and StartCell and
 * closed by TryCloseTable, CompleteRow and CloseTableItems, all steered by the table state that
 * the parser context returns. Markers and runs that cannot be placed yet wait in pendingNodes and
 * pendingRuns, and are flushed on container pushes and pops. FinishBody is meant to be the last
 * call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

#region DocumentWriter4

internal sealed partial class DocumentWriter4
{
    /// <summary>
    /// Passed as the formatting of each field start, separator and end created by StartField,
    /// InsertFieldSeparator and CreateFieldEnd.
    /// </summary>
    private static readonly FontProperties emptyFormatting = new FontProperties();

    internal IList<Comment> Comments = new List<Comment>();
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly ParserContext context;
    /// <summary>
    /// Open composite nodes. The top is the current container that receives appended nodes. The
    /// constructor pushes the document, so Peek has something to return as long as pops never
    /// outnumber pushes.
    /// </summary>
    private readonly System.Collections.Generic.Stack<CompositeNode> containers = new System.Collections.Generic.Stack<CompositeNode>();
    /// <summary>
    /// Field start and separator chars pushed by StartField and InsertFieldSeparator.
    /// InsertFieldSeparator, IsCurrentFieldCharOfType and CurrentFieldChar inspect the top entry.
    /// </summary>
    private readonly System.Collections.Generic.Stack<FieldState> fields = new System.Collections.Generic.Stack<FieldState>();
    /// <summary>
    /// Markers that InsertInlineMarker could not place because the current container rejected them
    /// or was not paragraph-like. FlushPendingNodes later moves them into a paragraph in arrival
    /// order.
    /// </summary>
    private readonly System.Collections.Generic.List<Node> pendingNodes = new System.Collections.Generic.List<Node>();
    /// <summary>
    /// Runs held back by WriteText and WriteRun, each tagged with the node type and kind that were
    /// current when it was created. FlushPendingRuns inserts the compatible ones once a
    /// paragraph-like container is current, and CompleteRow discards the ones created while a Row
    /// was current.
    /// </summary>
    private readonly System.Collections.Generic.List<PendingRun> pendingRuns = new System.Collections.Generic.List<PendingRun>();
    /// <summary>
    /// True while a closing sequence is running (paragraph break, header/footer close). While set,
    /// GetOrCreateParagraph does not open a paragraph when none is current, so closing code does
    /// not leave new empty paragraphs behind.
    /// </summary>
    private bool isClosing;
    /// <summary>
    /// Last non-empty table properties that StartTable saw. ReopenTable copies their cell format
    /// settings when a reopened table has none.
    /// </summary>
    private TableProperties lastTableProperties;
    /// <summary>
    /// Sequence value given to each marker passed to InsertStructuredTag. It starts at 0 and grows
    /// by one per call, so markers get 0, 1, 2 and so on.
    /// </summary>
    private int markerIndex;
    /// <summary>
    /// Comments keyed by Id. InsertComment fills it and ReassignCommentId swaps entries.
    /// </summary>
    private readonly IndexedList2<IPositionable> commentsById = new IndexedList2<IPositionable>();
    /// <summary>
    /// Cells that StartCell has appended to the current row. StartRow resets it to 0, and StartCell
    /// stops adding cells at 63.
    /// </summary>
    private int cellsInRow;

    /// <summary>
    /// Scans a string once and records whether it holds any far-east script char and any CR or LF.
    /// WriteText uses the first flag to decide on a fallback font and the second to choose line
    /// splitting. For "ab\r\ncd", HasLineBreak is true.
    /// </summary>
    private sealed class TextScan
    {
        internal readonly bool HasFarEastChar;
        internal readonly bool HasLineBreak;

        /// <summary>
        /// Both flags are OR-accumulated, so once a flag is set it stays set. An empty string
        /// leaves both flags false.
        /// </summary>
        internal TextScan(string str)
        {
            foreach (char chr in str)
            {
                this.HasFarEastChar |= DocumentHelpers.ClassifyScript(chr) == ScriptKind.FarEast;
                this.HasLineBreak |= Array.IndexOf<char>(DocumentWriter4.lineBreakChars, chr) >= 0;
            }
        }
    }

    /// <summary>
    /// The document becomes the bottom container, and everything later nests inside it.
    /// </summary>
    internal DocumentWriter4(ParserContext parserContext)
    {
        context = parserContext;
        this.PushContainer(GetDocument());
        markerIndex = 0;
    }

    /// <summary>
    /// Charset values that NeedsFontReplacement treats as far-east. A resolved font with one of
    /// these charsets needs no fallback.
    /// </summary>
    static readonly System.Collections.Generic.List<int> farEastCharsets = new System.Collections.Generic.List<int>(new[] { 128, 129, 134, 136 });

    /// <summary>
    /// CR and LF. TextScan detects them, and WriteLines splits on each one separately.
    /// </summary>
    static readonly char[] lineBreakChars = new[] { '\r', '\n' };
    internal static void Reset()
    {
    }

    /// <summary>
    /// Completes building the document.
    /// </summary>
    internal void FinishBody()
    {
        // An open paragraph at the end of input is handled before the final zyj(true) call.
        if (this.CurrentNodeType() == NodeType.Paragraph)
            this.GetDocument().fcxq(true);

        this.zyj(true);

        // Reference marks are corrected only after the whole body exists, because the mark-length
        // pass walks the runs reached from each footnote.
        foreach (var node in this.GetDocument().GetChildNodes(
            NodeType.Footnote, true))
            this.FixFootnoteReferenceMarks((Footnote)node);
    }

    /// <summary>
    /// Start a new header or footer.
    /// </summary>
    internal void StartHeaderFooter(HeaderFooterType ttype)
    {
        // Cleared so that content written into the new header/footer can open paragraphs.
        isClosing = false;

        // At document level zzk is called first. The next statement needs a Section to be current
        // or to be an ancestor of the current container.
        if (this.CurrentNodeType() == NodeType.Document)
            this.zzk();

        Section section = this.CurrentNodeType() == NodeType.Section
            ? (Section)this.CurrentContainer()
            : (Section)this.CurrentContainer().GetAncestor(NodeType.Section);

            // The header/footer is pushed before it is attached, so content written next goes into
            // it.
            HeaderFooter headerFooter = new HeaderFooter(this.GetDocument(), ttype);
            this.PushContainer(headerFooter);
            this.GetTableState().bvpj();

            // An existing story of the same kind, found through DocumentHelpers.ToStoryType, is
            // removed before the new one is added. This leaves a section with one story per
            // header/footer type.
            Story story = section.fifx(DocumentHelpers.ToStoryType(ttype));
            if (story != null)
                section.RemoveChild(story);

            section.fcnz(headerFooter);
    }

    /// <summary>
    /// Call to complete building headers and footers
    /// </summary>
    internal void CloseHeaderFooter()
    {
        // We still might have children nodes created in header/footer before the current state could be left
        isClosing = true;
        // TryCloseTable returns true only when it popped a Table, so this loop unwinds every
        // nested table still open inside the header/footer.
        while (this.TryCloseTable())
            ;

        if (this.CurrentNodeType() == NodeType.HeaderFooter)
        {
            HeaderFooter header = (HeaderFooter)this.CurrentContainer();
            // A header/footer with nothing in it gets a paragraph. isClosing is lowered first so
            // that GetOrCreateParagraph may create that paragraph.
            if (header.fcog() == null)
            {
                // Empty header/footer. 
                isClosing = false;

                this.CurrentScope().bmun().emkm(0);

                this.GetOrCreateParagraph();
            }

            // Every header/footer closed here is unlinked from the previous section, whether it
            // was empty or not.
            header.IsLinkedToPrevious = false;
            this.GetTableState().bvpl();
            this.PopContainer();
        }

        // Reset on both paths, including when the current container was not a header/footer.
        isClosing = false;
    }

    /// <summary>
    /// Starts a new footnote separator.
    /// </summary>
    internal void InsertFootnoteSeparator(FootnoteSeparatorType ftype)
    {
        // The document is pushed a second time beneath the separator. EndCurrentContainer's two
        // pops match these two pushes.
        this.PushContainer(GetDocument());
        FootnoteSeparator footnoteSeparator = new FootnoteSeparator(this.GetDocument(), ftype);
        // The separator is registered in the document's FootnoteSeparators before it becomes the
        // current container.
        this.GetDocument().FootnoteSeparators.fhcs(footnoteSeparator);
        this.PushContainer(footnoteSeparator);
    }

    /// <summary>
    /// Closes the current paragraph and two enclosing containers.
    /// </summary>
    internal void EndCurrentContainer()
    {
        // GetOrCreateParagraph pops the paragraph itself, so the two pops below remove the
        // containers beneath it.
        if (this.CurrentNodeType() == NodeType.Paragraph)
            this.GetOrCreateParagraph();
        this.PopContainer();
        this.PopContainer();
    }

    /// <summary>
    /// Despite its name, this finishes the current paragraph. It returns the paragraph and pops it.
    /// When no paragraph is current and isClosing is false, EnsureContainerFor(null) opens one
    /// first, so the caller gets a new empty paragraph that is already closed. When isClosing is
    /// true and no paragraph is current, it returns null.
    /// </summary>
    internal Paragraph GetOrCreateParagraph()
    {
		// Smart tags wrapping the paragraph are popped until their enclosing container is current.
		while (this.CurrentNodeType() == NodeType.SmartTag)
			this.SkipSmartTag();

        if (this.CurrentNodeType() != NodeType.Paragraph && !isClosing)
            this.EnsureContainerFor(null);

        if (this.CurrentNodeType() == NodeType.Paragraph)
        {
            Paragraph paragraph = (Paragraph)this.CurrentContainer();
            // MoveParagraphAfterTable may pop containers, so the paragraph may no longer be
            // current. The check before the pop below depends on this.
            this.MoveParagraphAfterTable();
            Row row = paragraph.GetAncestor(NodeType.Row) as Row;
            // Paragraph formatting is applied twice from the current scope: first through the
            // overload told whether the paragraph sits inside a row, then through the plain one.
            paragraph.fheo(this.CurrentScope().cxdx(row != null));
            paragraph.fheo(this.CurrentScope().cxdx());
            // When the language preference flag holds and the paragraph text contains a char that
            // BidiClassifier.chax accepts, every run gets key 265 set.
            if (context.cysz().LanguagePreferences.fgih() && HasBidiChar(paragraph.GetText()))
            {
                foreach (var run in paragraph.Runs)
                    ((Run)run).ffyk().SetValue(265, BoolValueWrapper.dhmb);
            }

            if (this.CurrentContainer() == paragraph)
                this.PopContainer();
            return paragraph;
        }

        return null;
    }

    /// <summary>
    /// Inserts text at the current position.
    /// </summary>
    internal void WriteText(string text)
    {
        // Backspace chars become underscores before any other processing.
        text = text.Replace('\b', '_');
        // A page break that arrives while a Table is current closes that table, unless either of
        // the two table-state flags is set.
        if ((text == ControlChar.PageBreak) && (this.CurrentContainer().NodeType == NodeType.Table)
            && !context.cysw().bvpz() && !context.cysw().bvpn())
            this.TryCloseTable();

        // context.cyrb chooses between iau.bwyy and a fixed string replacement. context.cyrc adds
        // a second replacement afterwards.
        text = context.cyrb ? iau.bwyy(text) : text.Replace(StringTable2.Lookup(-2076613828), StringTable2.Lookup(-2076895508));
        if (context.cyrc)
            text = text.Replace(StringTable2.Lookup(-2076873935), StringTable2.Lookup(-2076722719));
        // Optional step: text that is really UTF-8 bytes read in the content code page is decoded
        // again.
        if (context.cysz().RecognizeUtf8Text)
            text = this.DecodeUtf8(text);

        // The scope's formatting object is the one that ApplyFallbackFont may modify in place
        // below.
        FontProperties attrs = this.CurrentScope().cxdx();
        TextScan scan = new TextScan(text);
        if (scan.HasFarEastChar && NeedsFontReplacement(attrs, this.GetDocument().fclc()))
            ApplyFallbackFont(attrs);

        // While the row already holds all its defined cells, or the scope is deferred, the text is
        // queued with the current node type and kind instead of being appended.
        if (this.IsRowComplete() || this.IsDeferredContext())
        {
            pendingRuns.Add(new PendingRun(new Run(this.GetDocument(), text, attrs), this.CurrentNodeType(), this.CurrentKind()));
            return;
        }

        // Lowered so that AppendNode can open a paragraph for this text.
        isClosing = false;
        if (scan.HasLineBreak)
            this.WriteLines(text, attrs);
        else
            this.WriteRun(text, attrs);
    }

    /// <summary>
    /// Returns true at the first char that BidiClassifier.chax accepts. An empty string returns
    /// false.
    /// </summary>
    static bool HasBidiChar(string s)
    {
        for (int i = 0; i < s.Length; i++)
            if (BidiClassifier.chax(s[i]))
                return true;

        return false;
    }

    /// <summary>
    /// When the paragraph being closed lies in a table cell and neither table-state flag is set,
    /// the containers are popped down to that cell's table and every open table is closed. If the
    /// paragraph is still in its cell after that, it is handed to table.fgyy, and the cell is
    /// deleted when it has no paragraph left. This needs the cell's table to be on the container
    /// stack.
    /// </summary>
    void MoveParagraphAfterTable()
    {
        Paragraph paragraph = this.CurrentContainer() as Paragraph;
        if ((paragraph == null) || (paragraph.fhet() == null))
            return;

        if (context.cysw().bvpn() || context.cysw().bvpz())
            return;

        Cell cell = paragraph.fhet();
        Table table = cell.fiss();
        while (this.CurrentContainer() != table)
            this.PopContainer();
        // The loop runs until TryCloseTable finds no Table current.
        do
        {
        } while (this.TryCloseTable());

        // If cell was removed, then we are done with paragraph
        if (paragraph.fhet() == null)
            return;

        table.fgyy(paragraph, null);
        if (cell.FirstParagraph == null)
            cell.Remove();
    }

    bool IsDeferredContext()
    {
        // True when the current scope frame's kind is 91. WriteText queues text in this case.
        return context.cysq().bhnv().cxec().coze() == (NodeKind4)91;
    }

    /// <summary>
    /// Adds a new sub document.
    /// </summary>
    internal void InsertSubDocument(SubDocument psubDocument)
    {
        this.AppendNode(psubDocument);
    }

    /// <summary>
    /// Detects whether the specified string is UTF-8 string or byte array interpreted as UTF-8 and
    /// returns correctly decoded string in such cases. The nonUTF8 strings are returned unchanged.
    /// </summary>
    string DecodeUtf8(string value)
    {
        // Re-encodes the text with the encoding named by context.cyse(), then lets
        // ByteSource4.fbwn inspect those bytes. Only when it reports UTF-8 are the bytes converted
        // from UTF-8 into the content encoding and decoded again. For example, "Ã©" read through a
        // Latin-1 code page gives bytes C3 A9, and if the detector reports UTF-8 they become "é".
        // Any other result returns the input unchanged.
        string s = value;
        Encoding contentEncoding = Encoding.GetEncoding(context.cyse());
        byte[] contentBytes = contentEncoding.GetBytes(value);
        Encoding sEncoding = ByteSource4.fbwn(new System.IO.MemoryStream(contentBytes));
        if (sEncoding.Equals(System.Text.Encoding.UTF8))
            s = contentEncoding.GetString(Encoding.Convert(sEncoding, contentEncoding, contentBytes));

        return s;
    }

    /// <summary>
    /// Inserts a new Run filled with text.
    /// </summary>
    void WriteRun(string str, FontProperties attrs)
    {
        // A run is appended at once unless its text equals one specific looked-up string while no
        // paragraph-like container is current. In that case the run is queued so that it does not
        // force a new paragraph open.
        if ((str != StringTable2.Lookup(-2076895500)) || this.IsInParagraph())
            this.AppendNode(new Run(this.GetDocument(), str, attrs));
        else
            pendingRuns.Add(new PendingRun(new Run(GetDocument(), str, attrs), this.CurrentNodeType(), this.CurrentKind()));
    }

    /// <summary>
    /// Intended to handle cases when \n or \r\n or \r chars are inserted. These chars cause split
    /// the text into several Runs interleaving the Runs with Paragraphs
    /// </summary>
    void WriteLines(string str, FontProperties attrs)
    {
        // CR and LF are split separately, so "a\r\nb" gives "a", "" and "b": three runs, including
        // an empty one, with a paragraph close after each of the first two. The next AppendNode
        // then opens a fresh paragraph through EnsureContainerFor.
        string[] pieces = str.Split(lineBreakChars);
        for (int ind = 0; ind < pieces.Length; ind++)
        {
            AppendNode(new Run(this.GetDocument(), pieces[ind], attrs));
            if (ind < pieces.Length - 1)
                GetOrCreateParagraph();
        }
    }

    /// <summary>
    /// Inserts a new special char.
    /// </summary>
    internal void InsertSpecialChar(char cch)
    {
        // The special char takes its formatting from the current scope at the moment of insertion.
        this.AppendNode(new SpecialChar(this.GetDocument(), cch, this.CurrentScope().cxdx()));
    }

    /// <summary>
    /// Inserts a new form field.
    /// </summary>
    internal void InsertFormField(FormFieldData formFieldData)
    {
        this.AppendNode(new FormField(this.GetDocument(), formFieldData, this.CurrentScope().cxdx()));
    }

    internal FieldStart StartField()
    {
        // The start is created with FieldType.FieldNone, appended, pushed onto the field stack and
        // returned to the caller.
        FieldStart fieldStart = new FieldStart(this.GetDocument(), emptyFormatting, FieldType.FieldNone);
        this.AppendNode(fieldStart);

        fields.Push(new FieldState(fieldStart));
        return fieldStart;
    }

    /// <summary>
    /// Inserts a new FieldSeparator.
    /// </summary>
    internal void InsertFieldSeparator(FieldSeparatorOptions ftype)
    {
        // When the top field char is already a separator, a repeated separator is dropped.
        if ((this.fields.Count > 0) && (this.fields.Peek().aaaj().NodeType == NodeType.FieldSeparator))
            return;

        FieldSeparator fieldSeparator = new FieldSeparator(this.GetDocument(), emptyFormatting, FieldType.FieldNone, ftype);
        this.AppendNode(fieldSeparator);

        // After this push the stack holds the field's start and then its separator.
        fields.Push(new FieldState(fieldSeparator));
    }

    /// <summary>
    /// Inserts a new FieldEnd.
    /// </summary>
    internal FieldEnd EndField()
    {
        // All the work is done by the zyj overload, called with a null argument.
        return this.zyj(null);
    }

    internal FieldEnd CreateFieldEnd()
    {
        // The end is created with FieldType.FieldNone and is not appended anywhere.
        return new FieldEnd(this.GetDocument(), emptyFormatting, FieldType.FieldNone, false);
    }

    /// <summary>
    /// Scans the siblings after startNode and stops before endNode. It returns null when either
    /// argument is null, when no sibling has the requested type, or when the sibling list ends
    /// first.
    /// </summary>
    static Node FindSiblingOfType(Node startNode, Node endNode, NodeType ctype)
    {
        if ((startNode == null) || (endNode == null))
            return null;

        for (Node n = startNode.NextSibling; (n != null) && (n != endNode); n = n.NextSibling)
        {
            if (n.NodeType == ctype)
                return n;
        }

        return null;
    }

    FieldEnd GetOrCreateFieldEnd(FieldEnd fieldEnd)
    {
        // Returns the given end, or a new unattached one from CreateFieldEnd when the argument is
        // null.
        return fieldEnd ?? this.CreateFieldEnd();
    }

    /// <summary>
    /// Turns a symbol field into plain text. The Run reached through StartChar.fgyy gets the
    /// symbol's font (only when a valid font name is present) and, as its text, the symbol char
    /// passed through FontUtilities.EncodePrivateUseChar. Then every node of the field range is
    /// removed. When no Run is found, the field is left as it is.
    /// </summary>
    static void ReplaceSymbolField(FieldRange ctxt)
    {
        Run run = ctxt.StartChar.fgyy(NodeType.Run) as Run;
        if (run != null)
        {
            FieldFormatting vl = FieldFormatting.FromFieldSymbol(ctxt);
            if (StringHelper.IsValid(vl.FontName()))
            {
                run.ffyk().afgc(FontProperties.afje());
                run.ffyk().afgs(vl.FontName());
            }

            run.Text = FontUtilities.EncodePrivateUseChar(vl.Character()).ToString();
            ctxt.RemoveAll();
        }
    }

	/// <summary>
	/// Adds a new shape to the current node.
	/// </summary>
	internal void InsertShape(ZenbeMex.Drawing.ShapeBase shape)
	{
		// A shape that already has a parent is ignored, so each shape is inserted at most once.
		if (shape.ParentNode != null)
			return;

		// Inside a group shape, the shape is appended and pushed, so it stays current until it is
		// popped. Elsewhere, AppendNode pushes it only when it is composite.
		if (this.CurrentNodeType() != NodeType.GroupShape)
			this.AppendNode(shape);
		else
			this.AppendContainer(shape);

		shape.fekm(this.CurrentScope().cxdx());
		// Scope formatting is applied, and cell layout is always switched off for shapes inserted
		// here.
		shape.IsLayoutInCell = false;
	}

	internal void ExitCellAndFlush()
	{
		// After the pop, pending runs compatible with the new current container are inserted into
		// it.
		this.PopContainer();
		this.FlushPendingRuns();
	}

	internal void ClearCellState()
	{
		this.GetTableState().bvpj();
	}

    internal void WriteParagraphBreak()
    {
        // Raised so that closing the paragraph does not open a new one when no paragraph is
        // current.
        isClosing = true;

        // In a table context (a table-state flag set or a Table current), every table item is
        // closed, unless a Shape is current. Otherwise only the paragraph is closed.
        if ((this.GetTableState().bvpn() || (this.CurrentNodeType() == NodeType.Table))
            && (this.CurrentNodeType() != NodeType.Shape))
        {
            this.CloseTableItems();
        }
        else
        {
            this.GetOrCreateParagraph();
        }

        this.GetTableState().bvpl();

        isClosing = false;
    }

    /// <summary>
    /// Start documents for footnote.
    /// </summary>
    internal void InsertFootnote(Footnote foot)
    {
        // Table state is updated through bvpj before the footnote is appended. FinishFootnote's
        // final pop closes the footnote again.
        this.GetTableState().bvpj();

        this.AppendNode(foot);
    }

    /// <summary>
    /// Finishes currently built footnote.
    /// </summary>
    internal void FinishFootnote(Footnote foot)
    {
        // Unless context.cytf() holds, the footnote becomes an endnote when the document's
        // position setting is 0 or 3.
        if (!context.cytf()
            && ((this.GetDocument().fcyf().bydp.ehou() == (FootnotePosition)0) || (this.GetDocument().fcyf().bydp.ehou() == (FootnotePosition)3)))
            foot.fhcd(FootnoteType.Endnote);

        // Order matters: the last paragraph is closed first, then every nested table, and only
        // then is the footnote popped.
        this.GetOrCreateParagraph();
        do
        {
        } while (this.TryCloseTable());
        this.PopContainer();
        this.GetTableState().bvpl();
    }

    internal void InsertComment(Comment cm)
    {
        this.GetTableState().bvpj();
        // Outside a table the comment is appended and pushed after a paragraph is ensured. When a
        // Table is current, the comment goes straight into the last cell of the last row and is
        // pushed without EnsureContainerFor.
        if (this.CurrentNodeType() != NodeType.Table)
        {
            this.EnsureContainerFor(cm);
            this.AppendContainer(cm);
        }
        else
        {
            ((Table)this.CurrentContainer()).LastRow.LastCell.fcnz(cm);
            this.PushContainer(cm);
        }

        // Update annotation references
        commentsById[cm.Id] = cm;
    }

    /// <summary>
    /// Swaps ids. cm takes savedDupId, and a comment already registered under savedDupId takes cm's
    /// current id and moves to that key. For example, with cm.Id 7, savedDupId 3 and comment A
    /// under 3, A becomes 7 and is stored under 7, and cm becomes 3. When no comment is found, or
    /// both ids are equal, afnz is called on the new id instead.
    /// </summary>
    internal void ReassignCommentId(Comment cm, int savedDupId)
    {
        int newDupId = cm.Id;

        IPositionable existingComment = commentsById[savedDupId];
        if ((existingComment != null) && (savedDupId != newDupId))
        {
            existingComment.SetX(newDupId);
            commentsById[newDupId] = existingComment;
        }
        else
            commentsById.afnz(newDupId);

        ((IPositionable)cm).SetX(savedDupId);
        commentsById.afnz(savedDupId);
    }

    internal void FinishParagraph()
    {
        // The paragraph is closed, one more container is popped, and table state is updated
        // through bvpl.
        this.GetOrCreateParagraph();
        this.PopContainer();
        this.GetTableState().bvpl();
    }

    internal void InsertNode(Node child)
    {
        this.AppendNode(child);
    }

    /// <summary>
    /// Adds a new node.
    /// </summary>
    internal void InsertNodeInCell(Node child)
    {
        // When the current row already holds all its defined cells, the node goes straight into
        // the fcof node of the last cell (cast to Paragraph), bypassing the container stack.
        if (this.IsRowComplete())
            ((Paragraph)((Row)this.CurrentContainer()).LastCell.fcof()).fcnz(child);
        else
            this.AppendNode(child);
    }

    /// <summary>
    /// Adds a new bookmark.
    /// </summary>
    internal void InsertBookmarkStart(BookmarkStart b)
    {
        this.InsertInlineMarker(b);
    }

    /// <summary>
    /// Adds a new bookmark-end node.
    /// </summary>
    internal void InsertBookmarkEnd(BookmarkEnd b)
    {
        this.InsertInlineMarker(b);
    }

    /// <summary>
    /// Adds a new marker node with the next index.
    /// </summary>
    internal void InsertStructuredTag(MoveMarkerBase faref)
    {
        // The marker takes the next sequence value before it is placed.
        faref.anjp(markerIndex);
        markerIndex++;

        this.InsertInlineMarker(faref);
    }

    internal void InsertPlaceholder(NodeBase4 sxc)
    {
        this.InsertInlineMarker(sxc);
    }

    /// <summary>
    /// Adds a new editable range start node.
    /// </summary>
    internal void InsertEditableRangeStart(EditableRangeStart er)
    {
        this.InsertInlineMarker(er);
    }

    /// <summary>
    /// Adds a new editable range end node.
    /// </summary>
    internal void InsertEditableRangeEnd(EditableRangeEnd er)
    {
        this.InsertInlineMarker(er);
    }

    /// <summary>
    /// Should close all the opened tables.
    /// </summary>
    internal void CloseTableStructure()
    {
        // Runs only when bvpt holds. The loop stops as soon as a close fails, even if bvpp still
        // holds, so it cannot spin without progress.
        if (this.GetTableState().bvpt())
        {
            bool res = true;
            while (this.GetTableState().bvpp() & res)
                res = this.TryCloseTable();
        }
    }

    /// <summary>
    /// Closes the open cell, row and table, if any.
    /// </summary>
    internal bool TryCloseTable()
    {
        // Unwinds paragraph, cell, row and table in that order. It returns true only when a Table
        // was popped.
        bool result = false;

        if (this.CurrentNodeType() == NodeType.Paragraph)
            this.GetOrCreateParagraph();

        if (this.CurrentNodeType() == NodeType.Cell)
            this.PopContainer();

        this.CompleteRow();

        if (this.CurrentNodeType() == NodeType.Table)
        {
            this.RemoveEmptyParentRow();

            // The properties are taken before the pop. When bvpz holds afterwards they are taken
            // again, and unless bvpt holds they are copied into the state's current table
            // properties.
            TableProperties zt = this.GetTableState().bvpr();
            this.PopContainer();

            this.GetTableState().bvpl();

            if (this.GetTableState().bvpz())
                zt = this.GetTableState().bvpr();

            if (zt != null && (!this.GetTableState().bvpt()))
                zt.CopyAllTo(this.GetTableState().bvpr());

            result = true;
        }

        return result;
    }

    /// <summary>
    /// Removes the single-cell last row of the parent table
    /// when no row was started for the nested table.
    /// </summary>
    void RemoveEmptyParentRow()
    {
        // Skipped when bvps holds, or when bvpp holds together with the bvpn flag.
        if (this.GetTableState().bvps() || (this.GetTableState().bvpp() && context.cysw().bvpn()))
            return;

        // Peek returns the Table that TryCloseTable has just confirmed is current. The row goes
        // only when the table has two or more rows, the last row has exactly one cell, and that
        // cell is not the one bvqa reports.
        Table table = containers.Peek() as Table;
        if ((table == null) || ((table.Rows.Count <= 1) || (table.LastRow.Cells.Count != 1) || (this.GetTableState().bvqa() == table.LastRow.LastCell)))
            return;

        // The cell's first child is passed to table.fgyy before the row is removed.
        table.fgyy(table.LastRow.LastCell.FirstChild, null);
        table.LastRow.Remove();
    }

    /// <summary>
    /// Finds the smallest value under key 5102 across all rows and stores it under 5110 on the
    /// first row. Each row's value above that minimum, when nonzero and different from its cell
    /// width value, cuts its spacing by the difference and becomes its cell width (unless the
    /// preferred width at 4250 passes fiua). For example, with values 100 and 300 the minimum is
    /// 100. The second row's value becomes 200, and with a cell width of 150 its spacing drops by
    /// 50.
    /// </summary>
    internal static void NormalizeRowWidths(Table tbl)
    {
        if (tbl.FirstRow != null)
            tbl.FirstRow.fiuj().SetValue(5112, (object)true);

        int minLeftIndent = int.MaxValue;
        foreach (Row row in tbl.Rows)
        {
            int leftIndent = (int)row.fiuj().GetValueOrDefault(5102);
            if (leftIndent < minLeftIndent)
                minLeftIndent = leftIndent;
        }

        tbl.Rows[0].fiuj().SetValue(5110, minLeftIndent);

        foreach (Row row in tbl.Rows)
        {
            TableProperties attrs = row.fiuj();
            int realLeftIndent = (int)row.fiuj().GetValueOrDefault(5102) - minLeftIndent;
            if (realLeftIndent != 0 && realLeftIndent != attrs.GetCellWidthValue())
            {
                int decreaseRightIndent = (realLeftIndent - attrs.GetCellWidthValue());
                attrs.SetSpacing((attrs.GetSpacing() - decreaseRightIndent));

                if (!((PreferredWidth)attrs.GetValueOrDefault(4250)).fiua())
                    attrs.SetCellWidthValue(realLeftIndent);
            }
        }
    }

    /// <summary>
    /// Completes the current row.
    /// </summary>
    internal void CompleteRow()
    {
        // Cells beyond the definitions are trimmed and the stack is popped up to the Row before
        // zyj-style work continues in zzb. When the current container is not a Row, nothing else
        // happens.
        this.CloseRowCells();
        this.zzb();

        if (this.CurrentNodeType() != NodeType.Row)
            return;

        Row row = (Row)this.CurrentContainer();
        this.ApplyRowLayout(row);

        // This may move the row into the previous table. The stack still ends with the row
        // current.
        this.MergeWithPreviousTable();

        // The row's style index is read with GetIndent. Properties the row lacks are then filled
        // from that table style, except key 4005.
        int nCurrentStyleIndex = row.fiuj().GetIndent();
        TableStyle ts = this.context.cysg().Styles.fipv(nCurrentStyleIndex, true) as TableStyle;
        if (ts != null)
        {
            row.fiuj().FillMissingFromExcept(ts.fisi(), new[] { 4005 });
        }

        if (row.fiuj().IsFloating())
            row.fiup();

        ScopeFrame dop = context.cysq().bhnw();
        // Cell format flags come from the parent scope frame, and only when its value is nonzero.
        if (dop != null && dop.bmun() != null && dop.bmun().emmw() != 0)
            row.fiuj().SetCellFormatFlags(dop.bmun().emmw());

        this.PopContainer();

        // Runs queued while a Row was current are discarded. Indexing with Count - i keeps
        // pointing at the next unvisited entry whether or not the last one was removed. With three
        // entries and the first removed, the next step reads index 0 of the two that remain.
        for (int i = pendingRuns.Count; i > 0; i--)
        {
            PendingRun pending = pendingRuns[pendingRuns.Count - i];
            if (pending.nodeType == NodeType.Row)
                pendingRuns.Remove(pending);
        }
    }

    /// <summary>
    /// When the current row is the first row of its table, has a cell merged with the previous one,
    /// and the node before the table (fgzc) is a Table, the two tables are joined through fcoa. The
    /// row and its table are detached and popped, the earlier table is pushed, and the row is
    /// appended to it and becomes current again.
    /// </summary>
    void MergeWithPreviousTable()
    {
        if (this.CurrentNodeType() == NodeType.Row)
        {
            Row row = (Row)this.CurrentContainer();
            Table table = row.ParentTable;
            if (HasMergedCell(row))
            {
                if (table.FirstRow == row)
                {
                    Node insertAfterNode = table.fgzc();
                    if ((insertAfterNode != null) && (insertAfterNode.NodeType == NodeType.Table))
                    {
                        Table prevTable = (Table)insertAfterNode;
                        prevTable.fcoa(prevTable.NextSibling, table, prevTable.LastChild);
                        row.Remove();
                        this.PopContainer();
                        table.Remove();
                        this.PopContainer();
                        this.PushContainer(prevTable);
                        this.AppendContainer(row);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true at the first cell whose properties say CellMerge.Previous. Cells without
    /// properties are skipped.
    /// </summary>
    static bool HasMergedCell(Row row)
    {
        bool result = false;

        foreach (Node node in row.Cells)
        {
            CellProperties cellProps = ((Cell)node).fisv();
            if ((cellProps != null) && (cellProps.agvs() == CellMerge.Previous))
            {
                result = true;
                break;
            }
        }

        return result;
    }

    internal void CloseCurrentNode(bool ignoreEmpty)
    {
        // With ignoreEmpty, a paragraph directly in a cell is moved out first, and for a current
        // Table the bvpn value is set from bvpy.
        if (ignoreEmpty)
            PrepareCloseCurrentNode();

        CloseCurrentLevel();
    }

    void PrepareCloseCurrentNode()
    {
        if (this.CurrentNodeType() == NodeType.Paragraph)
        {
            if (this.CurrentContainer().ParentNode.NodeType == NodeType.Cell)
                this.MoveParagraphOutOfTable();
        }
        else if (this.CurrentNodeType() == NodeType.Table)
            this.GetTableState().bvpn(this.GetTableState().bvpy());
    }

    /// <summary>
    /// Closes the current level of the table structure.
    /// </summary>
    internal void CloseCurrentLevel()
    {
        // Steps in order: an open table structure is closed; a paragraph is moved out of the
        // table, or a table at the end of the body is reopened, but only while bvpn does not hold.
        // Then the paragraph and the cell are closed.
        if (this.CurrentNodeType() == NodeType.Table)
            CloseTableStructure();

        if ((this.CurrentNodeType() == NodeType.Paragraph) && (!this.GetTableState().bvpn()))
            this.MoveParagraphOutOfTable();

        if ((this.CurrentNodeType() == NodeType.Body) && (!this.GetTableState().bvpn()))
            ReopenLastBodyTable();

        GetOrCreateParagraph();
        this.CloseCell();
    }

    /// <summary>
    /// The paragraph is detached and popped. When its previous sibling is a Table, that table is
    /// reopened with a new cell holding the paragraph. The next sibling is captured before Remove
    /// because a detached paragraph has no siblings.
    /// </summary>
    internal void MoveParagraphOutOfTable()
    {
        Paragraph paragraph = (Paragraph)this.CurrentContainer();
        Table table = null;

        Node prevSibling = paragraph.fgzc();
        if ((prevSibling != null) && (prevSibling.NodeType == NodeType.Table))
            table = (Table)prevSibling;

        Node nextSibling = paragraph.NextSibling;
        paragraph.Remove();

        this.PopContainer();
        this.ReopenTable(table, paragraph);

        // The paragraph, now inside the reopened table, is passed the nodes that followed the
        // table and itself through fgyz.
        if (table != null)
            paragraph.fgyz(prevSibling.NextSibling, nextSibling);
    }

    /// <summary>
    /// Same as MoveParagraphOutOfTable without a neighbour table: pending tables are opened and the
    /// paragraph goes into a new cell.
    /// </summary>
    internal void DetachParagraph()
    {
        Paragraph paragraph = (Paragraph)this.CurrentContainer();
        paragraph.Remove();

        this.PopContainer();
        this.ClosePendingTables();
        this.ReopenTable(null, paragraph);
    }

    void ReopenLastBodyTable()
    {
        Body body = (Body)this.CurrentContainer();
        Table table = null;

        // When the body's fcoh node is a Table, that table is reopened with a fresh paragraph in a
        // new cell. Otherwise ReopenTable takes its null-table path.
        if ((body.fcoh() != null) && (body.fcoh().NodeType == NodeType.Table))
            table = (Table)body.fcoh();

        this.ReopenTable(table, new Paragraph(this.GetDocument()));
    }

    /// <summary>
    /// With a table, pushes it, sets bvpn to one more than bvpy and calls bvpk. When the state has
    /// no cell format settings and ptable.fivm() holds, the settings are restored from
    /// lastTableProperties or, failing that, built as one empty CellProperties per cell of the
    /// table's last row, so 3 cells give 3 entries under key 5100. Without a table, pending tables
    /// are opened instead. A cell is then started and tillParagraph is made current inside it.
    /// </summary>
    void ReopenTable(Table ptable, Paragraph tillParagraph)
    {
        if (ptable != null)
        {
            this.PushContainer(ptable);
            GetTableState().bvpn(GetTableState().bvpy() + 1);
            GetTableState().bvpk();

            if (GetTableState().bvpr().GetCellFormatSettings() == null)
            {
                if ((ptable.fivm()))
                {
                    if ((this.lastTableProperties != null) && (this.lastTableProperties.GetCellFormatSettings() != null))
                        GetTableState().bvpr().SetValue(
                            5100,
                            this.lastTableProperties.GetCellFormatSettings().ahft());
                    else
                    {
                        CellCollection2 tg = new CellCollection2();
                        GetTableState().bvpr().SetValue(5100, tg);
                        for (int i = 0; i < ptable.LastRow.Cells.Count; i++)
                            tg.dhug(new CellProperties());
                    }
                }
            }
        }
        else
        {
            GetTableState().bvpk(context.cysq().bhnx());
            this.ClosePendingTables();
        }

        this.StartCell();

        if (tillParagraph != null)
            this.AppendContainer(tillParagraph);
    }

	/// <summary>
	/// Starts a new smart tag node.
	/// </summary>
	internal void InsertSmartTag(SmartTag sdtSmartTag)
	{
		this.AppendNode(sdtSmartTag);
	}

	internal void SkipSmartTag()
	{
		// Only structured-tag nodes are popped. Any other container is left in place.
		if (NodeUtils.IsStructuredTagNode(this.CurrentContainer()))
			this.PopContainer();
	}

    /// <summary>
    /// EnsureContainerFor runs first, so the current container is able to take the node. Composite
    /// nodes then become the current container, while leaf nodes are only appended.
    /// </summary>
    internal void AppendNode(Node newNode)
    {
        this.EnsureContainerFor(newNode);

        if (newNode.IsComposite)
            this.AppendContainer((CompositeNode)newNode);
        else
            this.CurrentContainer().fcnz(newNode);
    }

	/// <summary>
	/// Adds the given math object to current node.
	/// </summary>
	internal void InsertOfficeMath(OfficeMath om)
	{
		this.AppendNode(om);
	}

    internal void ExitContainer()
    {
        this.PopContainer();
    }

	void EnsureBody()
	{
		this.isClosing = false;

		// zzk is called and a Body is opened when a Section ends up current. isClosing is cleared
		// so that later paragraphs can be opened.
		this.zzk();

		if (this.CurrentNodeType() == NodeType.Section)
			this.AppendContainer(new Body(this.GetDocument()));
	}

    /// <summary>
    /// Closes a cell, a row, any open table items or the paragraph, and finally pops a current
    /// Body.
    /// </summary>
    void CloseBodyContent()
    {
        if (this.CurrentNodeType() == NodeType.Cell)
            this.CloseCell();

        if (this.CurrentNodeType() == NodeType.Row)
            this.CompleteRow();

        if (this.GetTableState().bvpn() || (this.CurrentNodeType() == NodeType.Table))
            CloseTableItems();
        else
            this.GetOrCreateParagraph();

        if (this.CurrentNodeType() == NodeType.Body)
            this.PopContainer();
    }

    void EnsureContainerFor(Node newNode)
    {
        // Table state takes the context's current value through bvpm before any decision is made.
        this.GetTableState().bvpm(this.context.cysq().bhnx());

        if (this.CurrentNodeType() == NodeType.Table)
            this.CloseTableStructure();

        // A null node always fails CanInsertInCurrent, so a null argument always reaches the
        // branch that opens a new Paragraph.
        if (this.CanInsertInCurrent(newNode))
        {
            // When tables are pending, the open paragraph is closed, the pending tables are opened
            // and a cell is started. Then that paragraph, detached, or a new one when none was
            // open, is made current in the cell.
            if (this.GetTableState().bvpq())
            {
                Paragraph paragraph = this.GetOrCreateParagraph();

                this.ClosePendingTables();
                this.StartCell();

                if (paragraph != null)
                    paragraph.Remove();

                this.AppendContainer(paragraph ?? (new Paragraph(this.GetDocument())));
            }
        }
        else
        {
            // Outside a table context a current Row gets a cell and a current Table is closed item
            // by item. Then a table context opens pending tables and a cell, and otherwise a body
            // is ensured, before the new paragraph is pushed.
            if (!this.GetTableState().bvpn())
            {
                if (this.CurrentNodeType() == NodeType.Row)
                    this.StartCell();
                else if (this.CurrentNodeType() == NodeType.Table)
                    this.CloseTableItems();
            }

            if (this.GetTableState().bvpn())
            {
                this.ClosePendingTables();
                this.StartCell();
            }
            else
            {
                this.EnsureBody();
            }

            this.AppendContainer(new Paragraph(this.GetDocument()));
        }
    }

    /// <summary>
    /// IPositionable nodes may go only into paragraph-like containers. Other nodes need to be
    /// non-null, accepted by the container's ajjh, and not headed for a FootnoteSeparator.
    /// </summary>
    bool CanInsertInCurrent(Node nodeToInsert)
    {
        if (nodeToInsert is IPositionable)
            return IsParagraphLike(this.CurrentContainer());

        return (nodeToInsert != null) && this.CurrentContainer().ajjh(nodeToInsert) && (!(this.CurrentContainer() is FootnoteSeparator));
    }

    /// <summary>
    /// True only when a Row is current, bvpo does not hold, cell format settings exist, and the
    /// row's child count equals their count. For example, 3 definitions and 3 cells give true.
    /// </summary>
    bool IsRowComplete()
    {
        if (this.CurrentNodeType() != NodeType.Row)
            return false;

        if (GetTableState().bvpo())
            return false;

        Row row = (Row)this.CurrentContainer();

        return ((this.GetTableState().bvpr().GetCellFormatSettings() != null) &&
                (row.GetChildNodes(NodeType.Any, false).Count == this.GetTableState().bvpr().GetCellFormatSettings()
                 .dhug()));
    }

    /// <summary>
    /// Opens the tables that are pending.
    /// </summary>
    internal void ClosePendingTables()
    {
        // Each pass runs StartTable, which calls bvpk. The loop ends once bvpq reports false.
        while (this.GetTableState().bvpq())
            this.StartTable();
    }

    bool IsCurrentFieldCharOfType(NodeType nType)
    {
        // With no field open the answer is false.
        if (this.fields.Count == 0)
            return false;

        return (this.fields.Peek().aaaj().NodeType == nType);
    }

    static ZenbeMex.Drawing.Shape GetShapeAfterSeparator(FieldSeparator fldEndSh)
    {
        // Returns the separator's next sibling only when it is a Shape, and otherwise null.
        if (fldEndSh != null)
            return fldEndSh.NextSibling as ZenbeMex.Drawing.Shape;

        return null;
    }

    /// <summary>
    /// End all items in the current table.
    /// </summary>
    void CloseTableItems()
    {
        // Closes one level per pass until the current container is neither a Table nor inside one.
        while ((this.CurrentContainer().GetAncestor(NodeType.Table) != null) || (this.CurrentNodeType() == NodeType.Table))
        {
            switch (this.CurrentNodeType())
            {
                case NodeType.Paragraph:
                    this.GetOrCreateParagraph();
                    break;
                case NodeType.Cell:
                    this.CloseCurrentLevel();
                    break;
                case NodeType.Row:
                    this.CompleteRow();
                    break;
                case NodeType.Table:
                    this.TryCloseTable();
                    break;
                // Any other container type inside a table throws InvalidOperationException, with a
                // message formatted from the node type.
                default:
                    throw new System.InvalidOperationException(string.Format(StringTable2.Lookup(-2076632045), this.CurrentNodeType()));
            }
        }
    }

    void StartTable()
    {
        // Inside a Row or Table the new table is nested in a cell. Elsewhere a body is ensured
        // first.
        if (this.CurrentNodeType() == NodeType.Row || this.CurrentNodeType() == NodeType.Table)
            this.StartCell();
        else
            this.EnsureBody();

        this.AppendContainer(new Table(this.GetDocument()));
        // Only non-empty table properties are remembered for ReopenTable.
        if (GetTableState().bvpr().Count() > 0)
            this.lastTableProperties = this.GetTableState().bvpr();

        this.GetTableState().bvpk();
    }

    /// <summary>
    /// Starts a new row if none is open.
    /// </summary>
    void StartRow()
    {
        if (this.CurrentNodeType() != NodeType.Row)
        {
            // When no Table is current, pending tables are opened so that the row lands inside a
            // table.
            if (this.CurrentNodeType() != NodeType.Table)
                this.ClosePendingTables();

            this.AppendContainer(new Row(this.GetDocument(), null));
            this.cellsInRow = 0;
        }
    }

    void ApplyRowLayout(Row tgRow)
    {
        // Cells take the defined cell templates when zyj reports some. Otherwise they copy the
        // next row's formats. Border, cell styles and clearing of cell formats follow in that
        // order.
        if (this.zyj(tgRow, true).GetCellFormatSettings() != null)
            ApplyCellTemplates(tgRow);
        else
            CopyCellFormatsFromNextRow(tgRow);

        this.ApplyRowBorder(tgRow.fiuj());
        ApplyCellStyles(tgRow);
        tgRow.fiuj().ClearCellFormat();

    }

    void ApplyRowBorder(TableProperties tm)
    {
        // A descriptor in slot 12 of the scope's bmum collection is rebuilt with type 1, keeping
        // its two other values, and stored under key 12 on the row.
        BorderDescriptor dx = (BorderDescriptor)this.CurrentScope().bmum()[12];
        if (dx != null)
            tm.SetValue(12, new BorderDescriptor((BorderType2)1, dx.dzqp(), dx.dzqq()));
    }

    /// <summary>
    /// Should close the normal row. We do not have the row end marker.
    /// </summary>
    void CloseRowCells()
    {
        // Acts only when a Cell is current and cell format settings are known. Cells beyond the
        // definitions are removed and the stack is popped up to the Row.
        if (this.CurrentNodeType() != NodeType.Table && this.GetTableState().bvpr().GetCellFormatSettings() != null)
        {
            Cell ct = this.CurrentContainer() as Cell;
            if (ct != null)
            {
                this.TrimExtraCells(ct.ParentRow);
                while (this.CurrentNodeType() != NodeType.Row)
                    this.PopContainer();
            }
        }
    }

    void TrimExtraCells(Row row)
    {
        if (row.Cells.Count > this.GetTableState().bvpr().GetCellFormatSettings().dhug())
        {
            // Removes from the end down to the definition count. With 5 cells and 3 definitions,
            // cells at indices 4 and 3 are cleared and removed.
            for (int lastIndex = this.GetTableState().bvpr().GetCellFormatSettings().dhug() - 1, i = row.Cells.Count - 1; i > lastIndex; i--)
            {
                Cell cell = row.Cells[i];
                cell.RemoveAllChildren();
                cell.Remove();
            }
        }
    }

    static void CopyCellFormatsFromNextRow(Row tgRow)
    {
        CellCollection cc = tgRow.Cells;

        // When the next row has the same cell count, fiuh is called on it with this row's cells.
        // Otherwise every cell gets fresh empty properties.
        Row nextRow = (Row)tgRow.fgzf();
        if ((nextRow != null) && (nextRow.Cells.Count == cc.Count))
        {
            nextRow.fiuh(cc);
        }
        else
        {
            foreach (Node c in tgRow.Cells)
                ((Cell)c).fiss(new CellProperties());
        }
    }

    static void AdjustAutoCellWidth(Cell ct)
    {
        // Applies only when the cell passes fiss().fivw(), its properties exist, agvp is not
        // positive, agvt is false, and the preferred width at 3020 does not pass both fitz and
        // fitx. The width set is 20 plus the converted margin sums from agwc/agwd and from
        // agwg/agwh.
        if (!ct.fiss().fivw())
            return;

        CellProperties ctPr = ct.fisv();
        if (ctPr == null || ctPr.agvp() > 0 || ctPr.agvt())
            return;

        PreferredWidth pw = (PreferredWidth)ctPr.GetValue(3020);
        if (pw != null && pw.fitz() && pw.fitx())
            return;

        int margins = UnitConverter.dprs(ctPr.agwc() + ctPr.agwd());
        int marginsStart = 0;
        if (ctPr.agwg() != null)
            marginsStart += UnitConverter.dprs(ctPr.agwg().fcjj());
        if (ctPr.agwh() != null)
            marginsStart += UnitConverter.dprs(ctPr.agwh().fcjj());

        ctPr.agvm(20 + margins + marginsStart);
    }

    /// <summary>
    /// Pairs cells with definitions by position and stops at whichever list ends first. leftIndent
    /// starts at key 5102 (0 if absent) and adds every point width, so 100 with widths 2000 and
    /// 3000 gives 5100. The index kept is the last cell whose point width exceeds twice key 5109
    /// (default 1, giving 2). Cells left without a definition are passed to NodeFilterBase.cbwf.
    /// </summary>
    static void ApplyCellTemplates(Row row)
    {
        CellCollection2 tg = (row.fiuj()).GetCellFormatSettings();
        int ii = 0;
        Cell ct = row.FirstCell;

        int leftIndentIncrement = (int)(row.fiuj()[5102] ?? (object)0);
        int cellDefaultLeftMarginSum = (int)(row.fiuj()[5109] ?? (object)1) * 2;

        int leftIndent = leftIndentIncrement;
        int cellWithMaxWidthIndex = -1;

        while (ct != null && ii < tg.dhug())
        {
            ApplyDefaultCellBorders(row.fiuj(), tg[ii]);
            ct.fiss(tg[ii]);
            if (ct.fisv().agvq().Type == PreferredWidthType.Points)
            {
                int cellWidth = ct.fisv().agvq().fitv();
                leftIndent += cellWidth;
                if (cellWidth > cellDefaultLeftMarginSum)
                    cellWithMaxWidthIndex = ii;
            }
            AdjustAutoCellWidth(ct);

            ct = ct.NextCell;
            ii++;
        }

        LimitRowWidth(tg, cellWithMaxWidthIndex, leftIndentIncrement, leftIndent, cellDefaultLeftMarginSum);

        if (ct != null)
        {
            NodeFilterBase.cbwf(ct, null);
        }
    }

    static void LimitRowWidth(CellCollection2 tgl, int verticalMarginCellIndex, int leftIndentIncrement, int rowLeftIndent, int cellDefaultLeftMarginSum)
    {
        // The row's indent plus cell widths is limited to 31680.
        const int RowMaxWidth = 31680;
        if (rowLeftIndent <= RowMaxWidth)
            return;

        // The first attempt shrinks the chosen cell by the whole excess, but only if the cell is
        // wider than 495 and keeps more than the margin sum. A total of 32680 gives an excess of
        // 1000, a cell of 5000 becomes 4000, and the row fits.
        if (verticalMarginCellIndex >= 0 && verticalMarginCellIndex < tgl.dhug())
        {
            CellProperties margCell = tgl[verticalMarginCellIndex];
            int marginWidth = margCell.agvq().fitv();
            int rowExcessWidth = rowLeftIndent - RowMaxWidth;

            if (marginWidth - rowExcessWidth > cellDefaultLeftMarginSum && marginWidth > 495)
            {
                marginWidth -= rowExcessWidth;
                margCell.agvn(PreferredWidth.fits(marginWidth));
                rowLeftIndent -= rowExcessWidth;
            }
        }

        if (rowLeftIndent <= RowMaxWidth)
            return;

        // Otherwise point widths are rebuilt evenly. With 4 cells, fixed = 7920. The last cell
        // gets fixed minus the indent increment, raised to at least the margin sum, and the
        // penultimate cell absorbs that raise: with an increment of 7919 and a margin sum of 2,
        // the last cell gets 2 and the penultimate 7919.
        int fixedCellWidth = RowMaxWidth / tgl.dhug();

        int excessWidth = fixedCellWidth - leftIndentIncrement;
        int penultimateCellWidth = fixedCellWidth;
        if (excessWidth < cellDefaultLeftMarginSum)
        {
            penultimateCellWidth = fixedCellWidth + excessWidth - cellDefaultLeftMarginSum;
            excessWidth = cellDefaultLeftMarginSum;
        }

        int ii = 0;
        foreach (CellProperties cellProps in tgl)
        {
            // Cells whose width is not in points become Auto.
            if (cellProps.agvq().Type != PreferredWidthType.Points)
                cellProps.agvn(PreferredWidth.Auto);
            else if (ii == tgl.dhug() - 1)
                cellProps.agvn(PreferredWidth.fits((excessWidth)));
            else if (ii == tgl.dhug() - 2)
                cellProps.agvn(PreferredWidth.fits((penultimateCellWidth)));
            else
                cellProps.agvn(PreferredWidth.fits((fixedCellWidth)));

            ii++;
        }
    }

    /// <summary>
    /// Four cell/table key pairs. A cell lacking a border key gets Border.fckb() whenever the row
    /// carries the matching table key.
    /// </summary>
    static void ApplyDefaultCellBorders(TableProperties rowPropCollection, CellProperties cellPropCollection)
    {
        if (cellPropCollection != null)
        {
            ApplyDefaultCellBorder(rowPropCollection, cellPropCollection, 3110, 4050);
            ApplyDefaultCellBorder(rowPropCollection, cellPropCollection, 3120, 4060);
            ApplyDefaultCellBorder(rowPropCollection, cellPropCollection, 3140, 4080);
            ApplyDefaultCellBorder(rowPropCollection, cellPropCollection, 3130, 4070);
        }
    }

    static void ApplyDefaultCellBorder(TableProperties rowPropCollection, CellProperties cellPropCollection, int fldCellLeftBorder, int fldTableLeftBorder)
    {
        if (!cellPropCollection.ContainsKey(fldCellLeftBorder)
            && rowPropCollection.ContainsKey(fldTableLeftBorder))
        {
            cellPropCollection.SetValue(fldCellLeftBorder, Border.fckb());
        }
    }

    static void ApplyCellStyles(Row tgRow)
    {
        // When atif is false nothing happens. When the style's table properties have no cell
        // settings, atic is called on the row. Otherwise each cell gets a CellStyleInfo built from
        // its positional definition and the style's two values.
        if (!(tgRow.fiuj().atif()))
            return;

        CellStyleInfo hf = tgRow.fiuj().atil();
        CellCollection2 tg = ((TableProperties)hf.cage()).GetCellFormatSettings();
        if (tg == null)
        {
            tgRow.fiuj().atic();
        }
        else
        {
            int ii = 0;
            for (Cell cell = tgRow.FirstCell; cell != null; cell = cell.NextCell)
            {
                CellStyleInfo hf2 = new CellStyleInfo(tg[ii], hf.dzqp(), hf.dzqq());
                (cell.fisv()).atic(hf2);
                ii++;
            }

            // Throws when the number of cells differs from the number of definitions.
            if (ii != tg.dhug())
                throw new System.InvalidOperationException(StringTable2.Lookup(-2076335795));
        }
    }

    /// <summary>
    /// Should create a new cell.
    /// </summary>
    void StartCell()
    {
        if (this.CurrentNodeType() != NodeType.Cell)
        {
            this.StartRow();
            // At most 63 cells per row. Beyond that the last cell is pushed again, so content of a
            // 64th cell lands in the 63rd, and a DataLoss warning is raised.
            if (cellsInRow < 63)
            {
                this.AppendContainer(new Cell(this.GetDocument(), null));
                cellsInRow++;
            }
            else
            {
                this.PushContainer(((Row)this.CurrentContainer()).LastCell);
                this.context.cysd(WarningType.DataLoss, StringTable2.Lookup(-2076632010));
            }
        }
    }

    void InsertInlineMarker(Node node)
    {
        // Before a marker is placed directly, earlier queued markers are flushed, so they stay in
        // arrival order.
        if (this.CurrentContainer().ajjh(node) && IsParagraphLike(this.CurrentContainer()))
        {
            this.FlushPendingNodes();
            this.CurrentContainer().fcnz(node);
        }
        else
        {
            this.pendingNodes.Add(node);
        }
    }

    /// <summary>
    /// Paragraphs, office math and smart tags are accepted as containers for inline markers.
    /// </summary>
    internal static bool IsParagraphLike(CompositeNode cchnk)
    {
        switch (cchnk.NodeType)
        {
            case NodeType.Paragraph:
            case NodeType.OfficeMath:
                return true;
            case NodeType.SmartTag:
                return true;
            default:
                return false;
        }
    }

    void FlushPendingNodes()
    {
        if (this.pendingNodes.Count == 0)
            return;

        // The target is the current paragraph, or else the current container's fcoh node when that
        // is a Paragraph. Without one, the queue is kept for a later flush.
        Paragraph paragraph = (this.CurrentNodeType() == NodeType.Paragraph) ? (Paragraph)this.CurrentContainer() : this.CurrentContainer().fcoh() as Paragraph;
        if (paragraph != null)
        {
            foreach (Node node in this.pendingNodes)
                paragraph.fcnz(node);

            this.pendingNodes.Clear();
        }
    }

    /// <summary>
    /// Kind 0 is compatible unless the current kind is one of 32 to 39. Kinds 32 to 39 need an
    /// identical current kind. Every other kind is always compatible.
    /// </summary>
    bool IsCompatibleKind(NodeKind4 kind)
    {
        switch (kind)
        {
            case (NodeKind4)0:
                {
                    if ((this.CurrentKind() != (NodeKind4)32) && (this.CurrentKind() != (NodeKind4)33) &&
                        (this.CurrentKind() != (NodeKind4)37) &&
                        (this.CurrentKind() != (NodeKind4)36) && (this.CurrentKind() != (NodeKind4)34) &&
                        (this.CurrentKind() != (NodeKind4)35) &&
                        (this.CurrentKind() != (NodeKind4)39) &&
                        (this.CurrentKind() != (NodeKind4)38))
                        return true;

                    else
                        return false;
                }

            case (NodeKind4)32:
            case (NodeKind4)33:
            case (NodeKind4)34:
            case (NodeKind4)35:
            case (NodeKind4)36:
            case (NodeKind4)37:
            case (NodeKind4)38:
            case (NodeKind4)39:
                {
                    return (kind == this.CurrentKind());
                }

            default:
                {
                    return true;
                }
        }
    }

    /// <summary>
    /// Inserts the pending runs whose kind matches the current context.
    /// </summary>
    void FlushPendingRuns()
    {
        // Runs only when a paragraph-like container is current. It uses the same index scheme as
        // CompleteRow, so removal does not skip entries, and compatible runs are appended in queue
        // order.
        if (this.pendingRuns.Count == 0 || (!this.IsInParagraph()))
            return;

        for (int i = this.pendingRuns.Count; i > 0; i--)
        {
            PendingRun pending = this.pendingRuns[this.pendingRuns.Count - i];
            if (this.IsCompatibleKind(pending.charType))
            {
                this.CurrentContainer().fcnz(pending.run);
                this.pendingRuns.Remove(pending);
            }
        }
    }

    void AppendContainer(CompositeNode cchnk)
    {
        // The child is added before the push, so the pending-item flush inside PushContainer
        // already sees it in the tree.
        this.CurrentContainer().fcnz(cchnk);
        this.PushContainer(cchnk);
    }

    void PushContainer(CompositeNode cchnk)
    {
        // Each push flushes queued markers and runs, so they land in the first suitable container
        // opened after they were queued.
        this.containers.Push(cchnk);
        this.FlushPendingNodes();
        this.FlushPendingRuns();
    }

    void PopContainer()
    {
        // Only markers are flushed before popping. Queued runs stay queued.
        this.FlushPendingNodes();
        this.containers.Pop();
    }

    /// <summary>
    /// True only when key 235 is set, FontInfo4.eidm and af.eidp both fail, and the font found
    /// through afhr is missing or has a charset outside farEastCharsets.
    /// </summary>
    static bool NeedsFontReplacement(FontProperties hh, FontResolver2 ndz)
    {
        if (!hh.HasKey(235))
            return false;

        FontInfo4 af = hh.afhz();
        if (FontInfo4.eidm((IFontFactory)ndz, af))
            return false;

        if (af.eidp())
            return false;

        ZenbeMex.Fonts.FontInfo fi = ndz.FindFontInfo((hh.afhr()));
        if (fi != null && farEastCharsets.Contains(fi.Charset))
            return false;

        return true;
    }

    static void ApplyFallbackFont(FontProperties hh)
    {
        // Picks one of two looked-up font names, depending on whether either name read through
        // afhq or afhs is one of the four known names.
        hh.afgw((IsKnownFontName(hh.afhq()) || IsKnownFontName(hh.afhs())) ? StringTable2.Lookup(-2076888949) : StringTable2.Lookup(-2076888933));
    }

    static bool IsKnownFontName(string fontName)
    {
        // Compares against four looked-up names. Any other value, including null, gives false.
        if (fontName == StringTable2.Lookup(-2076888577) || fontName == StringTable2.Lookup(-2076913242) || fontName == StringTable2.Lookup(-2076912955) || fontName == StringTable2.Lookup(-2076912810))
            return true;
        return false;
    }

    internal CompositeNode CurrentContainer()
    {
        // Peek throws InvalidOperationException once the stack is empty.
        return this.containers.Peek();
    }

    internal hvg GetTableState()
    {
        // The same table-state object serves the whole writer, and many of its calls here change
        // that shared state.
        return this.context.cysw();
    }

    internal FieldChar CurrentFieldChar()
    {
        // With no field open, this returns null.
        if (this.fields.Count <= 0)
            return null;

        return this.fields.Peek().aaaj();
    }

    /// <summary>
    /// Correct footnote particularities.
    /// </summary>
    void FixFootnoteReferenceMarks(Footnote foot)
    {
        // The mark-length pass also restyles runs after the footnote. Then, unless cytf holds, a
        // leading Run in the footnote's first paragraph has its part past that length restyled, or
        // a leading special char equal to ControlChar.fcqg gets the reference style.
        bool isEndNote = foot.FootnoteType == FootnoteType.Endnote;
        int portionLen = this.GetReferenceMarkLength(foot, isEndNote);

        Paragraph p = (Paragraph)foot.GetChild(NodeType.Paragraph, 0, true);
        if (!this.context.cytf() && p != null && p.HasChildNodes)
        {
            Node child = p.FirstChild;

            if (child.NodeType == NodeType.Run)
                this.FormatReferenceMarkTail((Run)child, isEndNote, portionLen);

            if (child.NodeType == NodeType.SpecialChar)
            {
                SpecialChar specialChar = (SpecialChar)child;
                if (specialChar.GetText() == ControlChar.fcqg)
                    this.ApplyReferenceStyle(specialChar.ffyk(), isEndNote);
            }
        }
    }

    /// <summary>
    /// The footnote has a marker for its call in text. Get its length to identify whether an auto-correction is needed. 
    /// </summary>
    int GetReferenceMarkLength(Footnote foot, bool isEndNote)
    {
        // An auto-numbered footnote counts as length 1. A manual mark ending in whitespace counts
        // as 0, which makes the later tail formatting skip it.
        if (foot.IsAuto)
            return 1;

        // Manually specified refMark can have a tailing space (sometimes it adds a space after refMark to make distance).
        // Hence, we can not use length to detect, whether it should be autocorrected.
        // We assume that there is a space after refMark and it should not be autocorrected.
        string refMark = foot.ReferenceMark;
        if (!string.IsNullOrEmpty(refMark) && (char.IsWhiteSpace(refMark[refMark.Length - 1])))
            return 0;

        Run she;

        // The formatting to compare against is read before ApplyReferenceStyle is applied to the
        // footnote itself.
        FontProperties origHuh = foot.ffzc((FontSlot)0);
        this.ApplyReferenceStyle(foot.ffzb(), isEndNote);
        int len = 1;

        // Walks runs reached through fgyy, starting from the footnote, while their formatting
        // matches. Each matching run is restyled and its length is added to len. A run that passes
        // brqd contributes only its brpz count and ends the walk. For example, one matching run
        // "2" followed by a different run gives len 2.
        Node curNode = foot;
        do
        {
            she = (Run)curNode.fgyy(NodeType.Run);
            curNode = she;

            if (she != null)
            {
                FontProperties huh = she.ffyh((FontSlot)0);

                // Try to change formatting of the first runs having the same attributes as footnote refMark.
                if (FontProperties.afgc(origHuh, huh))
                {
                    string runText = she.Text;

                    if (StringHelper.brqd(runText))
                    {
                        int symbolsPossiblyContainedInMarker = StringHelper.brpz(runText);
                        this.FormatReferenceMarkTail(she, isEndNote, symbolsPossiblyContainedInMarker);
                        len += symbolsPossiblyContainedInMarker;

                        curNode = null;
                        continue;
                    }
                    else
                        this.ApplyReferenceStyle(she.ffyk(), isEndNote);

                    len += runText.Length;
                    continue;
                }
                else
                    curNode = null;
            }
        } while (curNode != null);

        return len;
    }

    void FormatReferenceMarkTail(Run she, bool isEndNote, int portionLen)
    {
        // Acts only when 0 < portionLen < text length. For "12 abc" with portionLen 2, the run is
        // handled through fhpp(2) and the returned run's formatting is restyled.
        if ((portionLen > 0) && (portionLen < she.Text.Length))
        {
            FontProperties afterBound = she.fhpp(portionLen).ffyk();
            this.ApplyReferenceStyle(afterBound, isEndNote);
        }
    }

    void ApplyReferenceStyle(FontProperties updateHuh, bool isEndNote)
    {
        //do not autocorrect customly styled refMarks
        if (updateHuh.afho() == FontEmphasis.Superscript)
            return;

        // Marks already in superscript, or already carrying key 50, keep their formatting.
        if (updateHuh.HasKey(50))
            return;

        // Endnotes and footnotes use different looked-up style names, and the style's finn value
        // is applied.
        string styleName = isEndNote ? StringTable2.Lookup(-2076832344) : StringTable2.Lookup(-2076832496);
        updateHuh.afgs(this.GetDocument().Styles[styleName].finn());
    }

    /// <summary>
    /// Closes the cell.
    /// </summary>
    void CloseCell()
    {
        if (this.CurrentNodeType() == NodeType.Cell)
        {
            // When bvpz holds, the state records the cell before it is popped. After the pop, a
            // current Row is passed to zyj with false.
            if (this.context.cysw().bvpz())
                this.context.cysw().bvpj((Cell)this.CurrentContainer());

            context.cysw().bvpl(false);
            this.PopContainer();
            if (this.CurrentNodeType() == NodeType.Row)
                this.zyj((Row)this.CurrentContainer(), false);
        }
    }

    bool IsInParagraph()
    {
        // Same set of container types as IsParagraphLike, checked against the current container.
        return (this.CurrentNodeType() == NodeType.Paragraph
                || this.CurrentNodeType() == NodeType.SmartTag
                || this.CurrentNodeType() == NodeType.OfficeMath);
    }

    NodeType CurrentNodeType()
    {
        return this.CurrentContainer().NodeType;
    }

    Document GetDocument()
    {
        return this.context.cysg();
    }

    ScopeFrame CurrentScope()
    {
        return this.context.cysq().bhnv();
    }

    NodeKind4 CurrentKind()
    {
        // The kind of the current scope frame, the same value that PendingRun and IsCompatibleKind
        // compare.
        return this.context.cysq().bhnv().cxec().coze();
    }

    internal sealed partial class FieldState
    {
        /// <summary>
        /// The field char pushed onto the fields stack. aaaj is read when the stack's top is
        /// inspected.
        /// </summary>
        readonly FieldChar fieldChar;
        bool flag;

        internal FieldState(FieldChar fld)
        {
            this.fieldChar = fld;
        }
    }

    /// <summary>
    /// A queued run together with the node type and kind that were current at its creation.
    /// CompleteRow reads nodeType, and FlushPendingRuns matches charType through IsCompatibleKind.
    /// </summary>
    private sealed class PendingRun
    {
        internal readonly Run run;
        internal readonly NodeType nodeType;
        internal readonly NodeKind4 charType;

        internal PendingRun(Run text, NodeType currentNode, NodeKind4 prevMathType)
        {
            run = text;
            nodeType = currentNode;
            charType = prevMathType;
        }
    }
}

#endregion
