/*
 * Walks a document's node tree with a cursor and turns the nodes it meets into layout elements,
 * handing them out one at a time as an IDocumentElement sequence. MoveNext first lets the head of
 * an internal queue finish, and only when the queue is empty does FillQueue step the cursor: each
 * node is routed by type to a Process method, which converts it through the NodeConverter and
 * queues the result with AddElement or AddPending. Headers, footers, notes, comments, text boxes
 * and footnote separators open nested story frames in StoryFrames, and each frame tracks the
 * element last linked in that story. Paragraph starts and ends are paired through a saved-state
 * stack, and bookmarks or comment ranges that sit outside a paragraph wait in a deferred list
 * until the next paragraph starts. The class is its own enumerator, so it can be walked only once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex;

internal sealed partial class ElementEnumerator : IEnumerable<IDocumentElement>, IEnumerator<IDocumentElement>
{
    /// <summary>
    /// Covers a whole composite node as a main-text story.
    /// </summary>
    internal ElementEnumerator(Document d, LayoutOptions2 e, LayoutContext4 x) : this(d, e, x, StoryType.MainText)
    {

    }
    /// <summary>
    /// Keys of warnings already reported, so each message and node pair is reported once.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    private UniqueSet<string> raisedWarnings = new UniqueSet<string>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly Document SourceDocument;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly LayoutOptions2 Options;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly NodeConverter Builder;
    /// <summary>
    /// Converted elements waiting to be handed out. Index 0 is Current, and MoveNext refills the
    /// list only once it is empty.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<IDocumentElement> queue = new List<IDocumentElement>();
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly NodeHelper NodeHelper = new NodeHelper();

    /// <summary>
    /// Walks the source range. Its current node drives every Process method.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    internal NodeCursor5 Cursor;

    /// <summary>
    /// Copy of Cursor taken just before each step, so the position before the latest move stays
    /// available.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    internal NodeCursor5 CursorSnapshot;

    /// <summary>
    /// Last paragraph element of each inline story type, so the next note of the same type can link
    /// back to it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    private readonly StoryLinkCache storyLinks;

    /// <summary>
    /// Innermost story frame. PushStory replaces it with a child frame and PopStory returns to the
    /// parent.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    internal StoryLink StoryFrames;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    private readonly RevisionCommentWriter commentWriter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<SdtWrapper> sdtStack = new Stack<SdtWrapper>();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<FieldCharElement> fieldStack = new Stack<FieldCharElement>();

    /// <summary>
    /// Bookmark and comment-range elements met outside a paragraph. They are queued at the start of
    /// the next paragraph.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<LayoutNode11> deferredElements = new List<LayoutNode11>();

    /// <summary>
    /// One entry per open paragraph: pushed at its start, popped at its end.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<SavedState> savedStates = new Stack<SavedState>();
    
    
    /// <summary>
    /// May be null, and every use checks for that. The range constructor always sets it to null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    internal readonly RevisionCommentBuilder Notifier;

    /// <summary>
    /// Element used as the link target when AddElement is asked to attach to a container's end.
    /// PushStory, PopStory, paragraph ends and row ends also reset it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LayoutNode11 lastElement;

    /// <summary>
    /// Supplies run text when source text is not used. It is swapped per paragraph and restored
    /// from savedStates.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    private RunReader runReader;
    
    
    /// <summary>
    /// The cursor range starts and ends at d. There is no cached story link yet, and the frame
    /// stack starts at a root of story type y.
    /// </summary>
    internal ElementEnumerator(CompositeNode d, LayoutOptions2 e, LayoutContext4 x, StoryType y)
    {
        SourceDocument = d.GetOwnerDocument();
        Options = e;
        Builder = new NodeConverter(SourceDocument, Options, x);
        Cursor = new NodeCursor5(new NodeRange(d, d), NodeHelper); 
        storyLinks=new StoryLinkCache(null);
        StoryFrames = StoryLink.CreateRoot(y);
        commentWriter = new RevisionCommentWriter(this);
        Notifier = RevisionCommentBuilder.TryCreate(this);
      
    }
    /// <summary>
    /// Enumerates part of an existing layout: options, context and the starting story frame all
    /// come from e. The run reader is built over the whole range.
    /// </summary>
    internal ElementEnumerator(NodeRange d, LayoutNode11 e)
    {
        SourceDocument = d.StartCursor().GetNode().GetOwnerDocument();
        Options = e.GetOptions();
        Builder = new NodeConverter(SourceDocument, Options, e.GetContext().GetLayoutContext());
        Cursor = new NodeCursor5(d, NodeHelper);
        storyLinks = new StoryLinkCache(e);
        StoryFrames= StoryLink.CreateFor(e);
        commentWriter = new RevisionCommentWriter(this);
        Notifier = null;
        this.InitRunReader(d);
        lastElement = null;
        // The layout engine starts enabled only when e already lies inside a TOC field. Field
        // starts and ends toggle it from then on.
        Builder.GetLayoutEngine().SetEnabled(e.FindEnclosingField(false, ZenbeMex.Fields.FieldType.FieldTOC) != null);
    }

    /// <summary>
    /// Returns d's own list info when it has numbering. Otherwise it scans earlier siblings
    /// backwards and returns the list info of the nearest one with numbering. For example, siblings
    /// p0 (numbered), p1, d give p0's list info. It returns null when no earlier sibling is
    /// numbered.
    /// </summary>
    internal static ListInfo ResolveListOwner(LayoutNode11 d)
    {
        if (d.GetNumbering() != null)
            return d.GetNumbering().GetListInfo();
        // The cursor is placed on d so that MovePrevious starts from the sibling just before it.
        NodeCursor2 e = d.GetOwner().GetChildren().CreateCursor();
        e.MoveTo(d); 
        while (e.MovePrevious())
        {
            LayoutNode11 x = (LayoutNode11)e.GetCurrent();
            if (x.HasNumbering())
                return x.GetNumbering().GetListInfo();
        }
        return null;
    }

    /// <summary>
    /// Returns the same instance, so two enumerations share one cursor and queue.
    /// </summary>
    public IEnumerator<IDocumentElement> GetEnumerator()
    {
        return this;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    
    /// <summary>
    /// Null when the queue is empty. FillQueue relies on this to know it must keep reading nodes.
    /// </summary>
    public IDocumentElement Current
    {
        get
        {
            if (queue.Count <= 0)
                return null; 
            return queue[0];
        }
    }

    /// <summary>
    /// The head is first given a chance to yield more. It is removed only when its Process reports
    /// it is finished, and the queue is refilled only after that.
    /// </summary>
    public bool MoveNext()
    {
        if (queue.Count > 0) 
            AdvanceQueue();
        if (queue.Count > 0)
            return true;
        FillQueue();
        return queue.Count > 0;
    }
    object System.Collections.IEnumerator.Current { get { return Current; } }
    void IDisposable.Dispose() { }
    /// <summary>
    /// Reset is unsupported because the cursor, stacks and frames cannot be rewound.
    /// </summary>
    void System.Collections.IEnumerator.Reset() { 
        throw new NotSupportedException(StringTable.GetString(1246946021));
    }

    /// <summary>
    /// Stops as soon as some node has queued an element, or when the cursor cannot move, which
    /// leaves the queue empty and ends the enumeration.
    /// </summary>
    private void FillQueue()
    { 
        while (Current == null)
        {
            // Story boundaries are handled for the node left by the previous round, after that
            // node's own element was queued. A comment or shape frame is therefore pushed only
            // once its element exists to be linked to.
            ProcessStoryBoundary();
            int propChLength = 0;
            do
            {
                // The snapshot is taken before the move, so it holds the position being left.
                CursorSnapshot=Cursor.Clone();
                if (!Cursor.MoveNext(true))
                    return; 
                OnEnterNode();
                // The inner loop repeats only when ProcessNode moved the cursor itself, as the
                // MoveToEnd calls for hidden comments and shapes do. A skipped node then never
                // reaches ProcessStoryBoundary.
                propChLength = GetCurrentCursor().GetPosition();
                ProcessNode();
                
            } while (propChLength != GetCurrentCursor().GetPosition());
        }
       
    }
    

    /// <summary>
    /// Structural nodes make sure their section's body is attached before its content is visited.
    /// The notifier then repositions comments with false here and true at story boundaries.
    /// </summary>
    private void OnEnterNode()
    {
        switch (GetCurrentCursor().GetNode().NodeType)
        {
            case NodeType.Section:
            case NodeType.Body:
            case NodeType.HeaderFooter:
                EnsureBodyEntered();
                break;
             
        }
        if (Notifier != null)
            Notifier.MoveCommentsToAnchor(false); 
    }
    /// <summary>
    /// Works for a Section node itself or for any node below one. When the helper already lists a
    /// Body right after the section, nothing is attached a second time.
    /// </summary>
    private void EnsureBodyEntered()
    {
        Section section = (GetCurrentCursor().GetNode() as Section) ?? (Section)NodeHelper.GetAncestor(GetCurrentCursor().GetNode(), NodeType.Section);
        if (NodeHelper.GetNextNode(section) is Body)
            return;
        Body body = section.Body;
        NodeHelper.Register(body); 
        NodeHelper.Attach(body, section, true, true);

    }
    
   



    /// <summary>
    /// Opens a frame at the start of a story-bearing node and closes it at the end. Body and
    /// Section open no frame. It does nothing while the cursor has no current node.
    /// </summary>
    private void ProcessStoryBoundary()
    {
        if (GetCurrentCursor() == null)
            return;
        switch (GetCurrentCursor().GetNode().NodeType)
        {
            case NodeType.HeaderFooter:
                ProcessHeaderFooter();
                break;
            case NodeType.GroupShape:
            case NodeType.Shape:
                ProcessShapeStory();
                break;
            case NodeType.Footnote:
                ProcessFootnoteStory();
                break;
            case NodeType.Comment:
                ProcessCommentStory();
                break;
            case NodeType.System:
                ProcessSeparator();
                break;
            case NodeType.Body:
            case NodeType.Section:
                break;
           
            
            
        }
        if (Notifier != null)
            Notifier.MoveCommentsToAnchor(true);
    }

    /// <summary>
    /// At the start of a comment, after its frame is pushed, the comment's entries are queued
    /// inside that new frame. The frame's story is the element ProcessCommentNode queued.
    /// </summary>
    private void ProcessCommentStory()
    {
        ProcessInlineStory();
        if (!GetCurrentCursor().IsAtStart())
            return;
        BreakNode j = (BreakNode)StoryFrames.Story;
        foreach (var k in commentWriter.BuildCommentEntries(j))
        {
            AddElement(k, false);
        } 
    }

    /// <summary>
    /// A footnote inside a comment opens no story of its own. The cursor is moved on directly
    /// instead.
    /// </summary>
    private void ProcessFootnoteStory()
    {
        if ((Comment) GetCurrentCursor().GetNode().GetAncestor(NodeType.Comment) == null)
        {
            ProcessInlineStory();
            return;
        }

        NodeCursor q = Cursor.GetCurrent();
        q.MoveNext(null, true, false, true, false, true);
    }

    /// <summary>
    /// At the start, the element just linked in the enclosing frame becomes the new frame's story,
    /// and the cached last paragraph of the same story type becomes its first link. At the end, the
    /// inner frame's last linked element is cached for that type before popping.
    /// </summary>
    private void ProcessInlineStory()
    {
       
        
        InlineStory j = (InlineStory)GetCurrentCursor().GetNode();
        LayoutNode11 k = StoryFrames.GetLinkedStory();
        if (GetCurrentCursor().IsAtStart())
        {
            var l = (NoteLayoutBase) k;
            LayoutNode11 linked = storyLinks.GetStoryLink(j.StoryType, l);
            PushStory(((InlineStory) j).StoryType, l, linked);
        }
        else
        {
            var l = (ParagraphFormatter) k;
            storyLinks.SetStoryLink(j.StoryType, l); 
            PopStory();
        }
        
    }
    /// <summary>
    /// Shapes without a text frame have no story. The others get a Textbox frame whose story is the
    /// TextboxNode queued by ProcessShape, with no previous link.
    /// </summary>
    private void ProcessShapeStory()
    {
        if (((ZenbeMex.Drawing.ShapeBase)GetCurrentCursor().GetNode()).HasTextFrame() == false)
            return; 
        if (GetCurrentCursor().IsAtStart())
        {
            TextboxNode e = (TextboxNode)StoryFrames.GetLinkedStory();
            PushStory(StoryType.Textbox, e, null);
        }
        else
            PopStory();
    }
    /// <summary>
    /// Container and marker types listed below produce nothing here. Any type not listed throws, so
    /// a new node type must be added to one of the branches.
    /// </summary>
    private void ProcessNode()
    {
        switch (GetCurrentCursor().GetNode().NodeType)
        {
            case NodeType.FieldEnd:
                ProcessFieldEnd();
                break;
            case NodeType.FieldStart:
            case NodeType.FieldSeparator:
                ProcessFieldStartOrSeparator();
                break;
            case NodeType.FormField:
                ProcessFormField();
                break;
            case NodeType.OfficeMath:
                ProcessOfficeMath();
                break;
            case NodeType.Paragraph:
                ProcessParagraph();
                break;
            case NodeType.Row:
                ProcessRow();
                break;
            case NodeType.Run:
            case NodeType.SpecialChar:
                ProcessRun();
                break;
            case NodeType.SubDocument:
                ProcessSubDocument();
                break;
            case NodeType.BookmarkEnd:
                ProcessBookmarkEnd();
                break;
            case NodeType.BookmarkStart:
                ProcessBookmarkStart();
                break;
            case NodeType.CommentRangeStart:
            case NodeType.CommentRangeEnd:
                ProcessCommentRange();
                break;
            case NodeType.StructuredDocumentTag:
                ProcessSdt();
                break;
            case NodeType.Footnote:
                ProcessFootnote();
                break;
            case NodeType.Comment:
                ProcessCommentNode();
                break;
            case NodeType.GroupShape:
            case NodeType.Shape:
                ProcessShape();
                break;
            case NodeType.Document:
            case NodeType.Section:
            case NodeType.Body:
            case NodeType.HeaderFooter:
            case NodeType.Table:
            case NodeType.Cell:
            case NodeType.EditableRangeStart:
            case NodeType.EditableRangeEnd:
            case NodeType.MoveFromRangeStart:
            case NodeType.MoveFromRangeEnd:
            case NodeType.MoveToRangeStart:
            case NodeType.MoveToRangeEnd:
            case NodeType.SmartTag:
            case NodeType.StructuredDocumentTagRangeStart:
            case NodeType.StructuredDocumentTagRangeEnd: 
            case NodeType.System: 
                break;
            default:
                throw new InvalidOperationException(StringTable.GetString(1246945959));
        }
            
        
    }

    /// <summary>
    /// The start only sets up state. The paragraph element itself is built and queued at the end,
    /// after all its inline children have been queued.
    /// </summary>
    private void ProcessParagraph()
    {
        Paragraph e = (Paragraph)GetCurrentCursor().GetNode();
        if (GetCurrentCursor().IsAtStart())
        {
            SaveState(e);
            if (e.ParagraphFormat.Alignment == ParagraphAlignment.Distributed)
                TryRaiseWarning(StringTable.GetString(1246945921), e);
            // Only paragraphs with revision runs replace the run reader. RestoreState puts the
            // previous reader back at the paragraph end.
            if (e.GetRevisionRuns() != null)
                InitRunReader((ZenbeMex.RunCollection) e.Runs);
            // The list label is queued before any deferred bookmarks, so it precedes them in the
            // output.
            AddListLabel();
            FlushDeferred();
        }else
        {
            RestoreState();
            ParagraphFormatter f = Builder.ConvertBlock(e);
            if (Notifier != null)
                Notifier.ConfigureLayoutOptions(f); 
            // A paragraph that starts or ends a linked group is linked both ways with the current
            // story.
            if (e.StartsLinkedGroup() || e.EndsLinkedGroup())
            {
                f.LinkTo(StoryFrames.Story);
                StoryFrames.Story.LinkTo(f);
            } 
            LayoutNode11 l = StoryFrames.GetLinkedStory();
            AddElement(f, false);
            // Overwrites the lastElement set by AddElement with the element linked before this
            // paragraph, so a later end-of-container marker attaches to that earlier element.
            lastElement = l;
        }
    }

    /// <summary>
    /// Queues a plain list-paragraph element when this paragraph, or the first unrevised paragraph
    /// that follows it, is a list item or has a list label.
    /// </summary>
    private void AddListLabel()
    {
        Paragraph r = (Paragraph)GetCurrentCursor().GetNode();
        if (Options.ExportHiddenText() == false)
        {
            // This reads as (not end of cell and hidden break font) or (end of section and not end
            // of document). Either case skips the label only when the hidden state is nonzero.
            if (r.IsEndOfCell== false && r.ParagraphBreakFont.Hidden || r.IsEndOfSection && !r.IsEndOfDocument)
                if (ElementFactory2.GetHiddenState(r) != 0)
                    return;
        }
        if (IsEmptySectionEnd(r))
            return;
        // A paragraph hidden by revisions lends its list label to the next visible paragraph. For
        // example, a deleted paragraph followed by a list item still gets a label.
        Paragraph e = SkipRevisedParagraphs(r);
        if (r.IsListItem() || r.HasListLabel() || (r != e && (e.IsListItem() || e.HasListLabel())))
        {
            ListParagraphBuilder f = Builder.ConvertPlainParagraph(r);
            AddElement(f,false); 
        }
       
    }

    /// <summary>
    /// Returns d itself when it is not revised. Otherwise it returns the next unrevised paragraph
    /// in the document. An unrevised row, or leaving one of the listed containers, stops the search
    /// and returns d.
    /// </summary>
    private Paragraph SkipRevisedParagraphs(Paragraph d)
    {
        if (IsParagraphRevised(d) == false)
            return d; 
        Document e = d.GetOwnerDocument();
        NodeCursor f = new NodeCursor(d);
        while (f.MoveNext(e, true, true, false, false, false))
        {
            switch (f.GetNode().NodeType)

            {
                case NodeType.Paragraph:
                    if (IsParagraphRevised((Paragraph)f.GetNode()) == false)
                    {
                        return (Paragraph)f.GetNode(); 
                    }
                    f.MoveToEnd();
                    continue;
                // Revised rows and unentered containers are skipped whole with MoveToEnd.
                case NodeType.Row: 
                    if (IsRowRevised((ZenbeMex.Tables.Row)f.GetNode()) == false)
                    {
                        return d;
                    }
                    f.MoveToEnd();
                    continue;
                case NodeType.HeaderFooter:
                case NodeType.Cell:
                case NodeType.GroupShape:
                case NodeType.Shape:
                case NodeType.Comment:
                case NodeType.Footnote:
                case NodeType.GlossaryDocument:
                case NodeType.OfficeMath:
                case NodeType.SubDocument:
                    if (f.IsAtEnd())
                        return d;
                    f.MoveToEnd();
                    continue;
            }
        }
        return d;
    }

    /// <summary>
    /// In the current view a paragraph counts as revised when it is deleted. In the original view
    /// it counts when it is inserted and not deleted.
    /// </summary>
    private bool IsParagraphRevised(Paragraph d)
    {
        bool e = !Options.GetRevisionOptions().IsOriginalView();
        return e && d.IsDeleteRevision || e == false && d.IsDeleteRevision == false && d.IsInsertRevision;
    }


    private bool IsRowRevised(ZenbeMex.Tables.Row d)
    {
        bool e = !Options.GetRevisionOptions().IsOriginalView();
        return e && d.GetRevisionInfo().IsDeleted() || e == false && d.GetRevisionInfo().IsDeleted() == false && d.GetRevisionInfo().IsInserted();

    }

    /// <summary>
    /// True only when every child is ignorable (or there are no children) and the paragraph ends a
    /// section that is not the last one.
    /// </summary>
    private static bool IsEmptySectionEnd(Paragraph d)
    {
        for (Node e = d.GetFirstChild(); e != null; e = e.GetNextSibling())
        {
            if (NodeFilter2.IsIgnorable(e) == false)
            {
                return false;
            }
        }
        return d.IsEndOfSection && !d.IsEndOfDocument;
    }

    /// <summary>
    /// Pairs with RestoreState. Nested paragraphs, such as those in notes or text boxes, get their
    /// own entries, so the outer paragraph's reader and flags come back intact.
    /// </summary>
    private void SaveState(Paragraph d)
    {
        // The current values are saved first, then overwritten for this paragraph from its cell
        // state and vertical-text setting.
        savedStates.Push(new SavedState(runReader, Builder.IsCellOpen(), Builder.IsKeepWithNext()));
        Builder.SetCellOpen(ElementFactory2.GetCellState(d, Options).IsOpen());
        Builder.SetKeepWithNext(LayoutConverter.IsVerticalText(d));

    }

    /// <summary>
    /// An empty stack, such as an end met without its start in a partial range, leaves the state
    /// unchanged.
    /// </summary>
    private void RestoreState()
    {
        if (savedStates.Count <= 0)
            return; 
        var k = savedStates.Pop();
        runReader = k.GetReader();
        Builder.SetCellOpen(k.GetFirstFlag());
        Builder.SetKeepWithNext(k.GetSecondFlag());

    }

    /// <summary>
    /// The header or footer's own story type names the frame, and the enclosing frame's linked
    /// element is its story.
    /// </summary>
    private void ProcessHeaderFooter()
    {
        HeaderFooter e = (HeaderFooter)GetCurrentCursor().GetNode();
        if (GetCurrentCursor().IsAtStart())
            PushStory(e.StoryType, StoryFrames.GetLinkedStory(), null);
        else
            PopStory();
    }

    /// <summary>
    /// A row is converted and queued only at its end. Its lastElement handling matches the
    /// paragraph end.
    /// </summary>
    private void ProcessRow()
    {
        if (GetCurrentCursor().IsAtStart())
            return;
        ParagraphFormatter e = Builder.ConvertBlock(GetCurrentCursor().GetNode());
        LayoutNode11 f = StoryFrames.GetLinkedStory();
        AddElement(e, false);
        lastElement = f;
    }

    /// <summary>
    /// A bookmark at the end of a container attaches to lastElement. One outside a paragraph and
    /// not at the end waits for the next paragraph. Any other is queued in place.
    /// </summary>
    private void ProcessBookmarkStart()
    {
        BookmarkElement2 e = (BookmarkElement2)Builder.ConvertInline(GetCurrentCursor().GetNode(), true);
        bool canEnd = IsAtContainerEnd();
        if (canEnd == false && DeferIfOutsideParagraph(e))
            return;
        AddElement(e, canEnd);
    }

    private void ProcessBookmarkEnd()
    {
        BookmarkEnd b = (BookmarkEnd)GetCurrentCursor().GetNode();
        BookmarkElement2 e = (BookmarkElement2)Builder.ConvertInline(b, true);
        bool canEnd = IsAtContainerEnd();
        if (canEnd == false && DeferIfOutsideParagraph(e))
            return;
        AddElement(e, canEnd);
    }

    /// <summary>
    /// Only Paragraph and OfficeMath count as inline parents. Under anything else the element is
    /// stored and true is returned.
    /// </summary>
    private bool DeferIfOutsideParagraph(LayoutNode11 d)
    {
        CompositeNode e = NodeHelper.GetParent(GetCurrentCursor().GetNode());
        bool deferred = !(e.NodeType == NodeType.Paragraph || e.NodeType == NodeType.OfficeMath);
        if (deferred)
            deferredElements.Add(d);
        return deferred;
    }

    private partial struct SavedState
    {
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly RunReader reader;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly bool firstFlag;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        private readonly bool secondFlag;
        /// <summary>
        /// Holds the reader and the two builder flags as they were before a paragraph started.
        /// </summary>
        internal SavedState(RunReader rv, bool nc, bool isIns)
        {
            reader = rv;
            firstFlag = nc;
            secondFlag = isIns;
        }
        /// <summary>
        /// Boxed values of other types, and null, are never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            return obj is SavedState && EqualsState((SavedState) obj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Example: a null reader with flags true and false gives 0, then (0*397)^1 = 1,
                // then (1*397)^0 = 397.
                var hashCode = (GetReader() != null ? GetReader().GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ GetFirstFlag().GetHashCode();
                hashCode = (hashCode * 397) ^ GetSecondFlag().GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Compares two instances of <see cref="SavedState"/> struct.
        /// </summary>
        /// <param name="e1">The first instances.</param>
        /// <param name="e2">The second instances.</param>
        [ZenbeMex.XAttr.OperatorHint]
        public static bool operator ==(SavedState e1, SavedState e2)
        {
            // This calls the static object.Equals, which boxes both values and reaches the
            // override above.
            return Equals(e1, e2);
        }

        /// <summary>
        /// Compares two instances of <see cref="SavedState"/> struct.
        /// </summary>
        /// <param name="e1">The first instances.</param>
        /// <param name="e2">The second instances.</param>
        [ZenbeMex.XAttr.OperatorHint]
        public static bool operator !=(SavedState e1, SavedState e2)
        {
            return !Equals(e1, e2);
        }
    }

    /// <summary>
    /// Runs at each paragraph start. It queues the stored elements in arrival order as ordinary
    /// elements, then empties the list.
    /// </summary>
    private void FlushDeferred() 
    {
        if (deferredElements.Count <= 0)
            return;
        Paragraph p = (Paragraph)GetCurrentCursor().GetNode();
        foreach (LayoutNode11 e in deferredElements) 
        {
            AddElement(e, false);
        }
        deferredElements.Clear();
    }

    /// <summary>
    /// The warning fires for every comment node but is reported once per node through
    /// TryRaiseWarning.
    /// </summary>
    private void ProcessCommentNode()
    {
        TryRaiseWarning(StringTable.GetString(1246945784), GetCurrentCursor().GetNode());
       
        if (!GetCurrentCursor().IsAtStart()) 
            return;
        var k = (Comment)GetCurrentCursor().GetNode();
        BreakNode l = (BreakNode)Builder.ConvertInline(GetCurrentCursor().GetNode(), true);
        if (Notifier != null)
            Notifier.ApplyCommentFormatting(l); 
        // A hidden comment is skipped whole by moving to its end. No element is queued and no
        // frame is opened for it.
        if (l.GetSourceComment().IsHidden())
        {
            GetCurrentCursor().MoveToEnd();
            return;
        }
        AddElement(l, false);

    }

    /// <summary>
    /// Follows the same placement rule as bookmarks.
    /// </summary>
    private void ProcessCommentRange()
    {
        bool canEnd;
        LayoutNode11 e = Builder.ConvertInline(GetCurrentCursor().GetNode(), true);
        if (((canEnd = IsAtContainerEnd()) == false) && DeferIfOutsideParagraph(e))
            return;
        AddElement(e, canEnd);
    }

    /// <summary>
    /// The end of a TOC field turns the layout engine off again.
    /// </summary>
    private void ProcessFieldEnd()
    {
        FieldCharElement h = (FieldCharElement)Builder.ConvertInline(GetCurrentCursor().GetNode(), true);
        if (h.GetFieldType() == ZenbeMex.Fields.FieldType.FieldTOC)
            Builder.GetLayoutEngine().SetEnabled(false);
        AddElement(h, false);
    }

    /// <summary>
    /// TOC starts enable the layout engine. Hyperlink starts set the text-box flag, and their
    /// separator clears it. Every start and separator is also pushed onto fieldStack.
    /// </summary>
    private void ProcessFieldStartOrSeparator()
    {
        FieldCharElement g = (FieldCharElement)Builder.ConvertInline(GetCurrentCursor().GetNode(), true);
        if (g.GetFieldChar().NodeType == NodeType.FieldStart)
        {
            switch (g.GetFieldChar().FieldType)
            {
                case ZenbeMex.Fields.FieldType.FieldTOC:
                    Builder.GetLayoutEngine().SetEnabled(true);
                    break;
                case ZenbeMex.Fields.FieldType.FieldHyperlink:
                    Builder.SetInTextBox(true);
                    break;
            }
        }
        else if (g.GetFieldChar().NodeType == NodeType.FieldSeparator)
        {
            if (g.GetFieldChar().FieldType == ZenbeMex.Fields.FieldType.FieldHyperlink)
                Builder.SetInTextBox(false);
        }
        fieldStack.Push(g);
        AddElement(g, false); 
    }
    private void ProcessFormField()
    {
        FormFieldElement i = (FormFieldElement)Builder.ConvertInline(GetCurrentCursor().GetNode(), true);
        AddElement(i, false);
    }
    /// <summary>
    /// Acts only at the start. Hidden DrawingML shapes are skipped whole through MoveToEnd.
    /// </summary>
    private void ProcessShape()
    {
        ZenbeMex.Drawing.ShapeBase e = (ZenbeMex.Drawing.ShapeBase)GetCurrentCursor().GetNode();
        if (GetCurrentCursor().IsAtStart() == false)
            return;
        if (e.NodeType == NodeType.Shape && e.Hidden && e.MarkupLanguage == ZenbeMex.Drawing.ShapeMarkupLanguage.Dml) 
        {
            GetCurrentCursor().MoveToEnd();
            return;
        }
        TextboxNode g = (TextboxNode)Builder.ConvertInline(GetCurrentCursor().GetNode(), true);
        CheckShapeWrap(g.GetShape().GetWrapInfo());
        AddElement(g, false); 
    }
    /// <summary>
    /// Runs under an OfficeMath node go to math handling instead. Other runs are marked as lying
    /// inside a structured tag when sdtStack is not empty.
    /// </summary>
    private void ProcessRun()
    {
        if (HasMathParent(GetCurrentCursor().GetNode()))
        {
            ProcessMathNode();
            return;
        }
        string text = GetRunText();
        bool e = (sdtStack.Count > 0);
        AddInline((Inline) GetCurrentCursor().GetNode(), text, e);
    }

    /// <summary>
    /// A conversion may yield several elements. They are queued as one pending entry and processed
    /// at once, and a null or empty result queues nothing.
    /// </summary>
    private void AddInline(Inline d, string e, bool x)
    {
        List<LayoutNode11> y = Builder.ConvertRun(d, e, x);
        if (y == null || y.Count <= 0) 
            return; 
        var k = AddPending(y);
        k.Process(this);
    }

    /// <summary>
    /// A pending entry stays at the head while its Process returns true, so one entry can be
    /// reported over several MoveNext calls.
    /// </summary>
    private void AdvanceQueue()
    {
        if (((PendingElement2) queue[0]).Process(this))
            OnElementAdded(queue[0]);
        else
            queue.RemoveAt(0);
    }
  
    /// <summary>
    /// With source text the node's own text is used. Otherwise each Run consumes the reader's
    /// current text and advances it, so the reader must stay in step with the runs visited. Special
    /// characters, or a missing reader, give null.
    /// </summary>
    private string GetRunText()
    {
        if (this.UseSourceText())
            return GetCurrentCursor().GetNode().GetText();
        if (runReader == null || GetCurrentCursor().GetNode().NodeType != NodeType.Run)
            return null;
        string text = runReader.GetCurrentText();
        runReader.MoveNext();
        return text;
    }
    private bool UseSourceText()
    {
        return Options.UseSourceText();
    }

     
    private void ProcessSubDocument()
    {
    }
    /// <summary>
    /// The start is converted with true and marked RangeStart. The end is converted with false and
    /// marked RangeEnd.
    /// </summary>
    private void ProcessSdt()
    {
        var e = (ZenbeMex.Markup.StructuredDocumentTag)GetCurrentCursor().GetNode();
        SdtWrapper f;
        if (GetCurrentCursor().IsAtStart())
        {
            
            f = (SdtWrapper)Builder.ConvertInline(e, true);
            f.SetKind(CommentMarkerKind.RangeStart);
            AddElement(f,false);
        }
        else
        {
            f = (SdtWrapper)Builder.ConvertInline(e, false);
            f.SetKind(CommentMarkerKind.RangeEnd);
            // A block-level tag end attaches to the container end when its parent is not a
            // paragraph. Inline tag ends are queued normally.
            if (e.Level != ZenbeMex.Markup.MarkupLevel.Inline)
            {
                 
                bool isClosed = IsOutsideParagraph(f); 
                AddElement(f, isClosed);
            }
            else
                AddElement(f, false); 
          }
    }

    /// <summary>
    /// Only footnote separators open a frame. It is typed from the separator and has no story and
    /// no previous link.
    /// </summary>
    private void ProcessSeparator()
    {
        var t = GetCurrentCursor().GetNode() as ZenbeMex.Notes.FootnoteSeparator;
        if (t == null)
            return;
        StoryType e = SeparatorConverter.ToStoryType(t.SeparatorType);
        if (GetCurrentCursor().IsAtStart())
        {
            PushStory(e, null, null);
        }
        else
            PopStory();
    }
    internal NodeCursor GetCurrentCursor()
    {
        return Cursor.GetCurrent();
    }

    private void ProcessOfficeMath()
    {
        ProcessMathNode();
    }

    /// <summary>
    /// Checks wrapping at a shape's start, except for shapes inside a group. Tight and Through
    /// wrapping each raise their own warning.
    /// </summary>
    private void CheckShapeWrap(ShapeLayout3 iwrappable)
    {
        if (!GetCurrentCursor().IsAtStart())
            return; 
        Node containerNode = NodeHelper.GetParent(GetCurrentCursor().GetNode());
        if (containerNode != null && containerNode.NodeType == NodeType.GroupShape)
            return;
        if (!iwrappable.HasWrap())
            return; 
        switch (iwrappable.WrapType())
        {
            case ZenbeMex.Drawing.WrapType.Tight:
                TryRaiseWarning(StringTable.GetString(1246945597), GetCurrentCursor().GetNode());
                break;
            case ZenbeMex.Drawing.WrapType.Through:
                TryRaiseWarning(StringTable.GetString(1246945708), GetCurrentCursor().GetNode());
                break;
            
        }
        // Column-anchored shapes in a table cell whose paragraph has a negative left indent raise
        // a further warning.
        if (iwrappable.HorizontalAnchor() == ZenbeMex.Drawing.RelativeHorizontalPosition.Column && NodeHelper.GetAncestor(GetCurrentCursor().GetNode(), NodeType.Cell) != null && ((Paragraph) NodeHelper.GetAncestor(GetCurrentCursor().GetNode(), NodeType.Paragraph)).ParagraphFormat.LeftIndent < 0)
            TryRaiseWarning(StringTable.GetString(1246945480), GetCurrentCursor().GetNode());
    }
    /// <summary>
    /// Reports each message for each object once. It returns false for a repeat, so callers may
    /// safely warn on every visit.
    /// </summary>
    internal bool TryRaiseWarning(string e, object p1)
    {
        // The key joins the message and the object's ToString text, with null treated as empty.
        // Two objects with equal text therefore share one key.
        string hashCode = e + (p1 ?? string.Empty); 
        if (raisedWarnings.Contains(hashCode))
            return false; 
        raisedWarnings.Add(hashCode);
        WarningMessages.Warn(SourceDocument.WarningCallback, e, p1);
        return true; 
    }

    /// <summary>
    /// When e is true and lastElement differs from the frame's linked element, d is tied to
    /// lastElement and the linked element stays as it is. Otherwise d is tied to the linked element
    /// and becomes the new one. Either way d becomes lastElement.
    /// </summary>
    private void AddElement(LayoutNode11 d, bool e)
    {
        LayoutNode11 f;
        if (e && lastElement != StoryFrames.GetLinkedStory()) 
            f = lastElement; 
        else
        {
            f = StoryFrames.GetLinkedStory();
            StoryFrames.SetLinkedStory(d);
        } 
        lastElement = d;
        PendingElement2 g = new PendingElement2(d, f, StoryFrames.Story, StoryFrames.StoryKind);
        OnElementAdded(g);
        queue.Add(g);
    }
    /// <summary>
    /// Ties the list to the current linked element without changing it or lastElement.
    /// </summary>
    private PendingElement2 AddPending(List<LayoutNode11> d)
    {
        PendingElement2 e = new PendingElement2(d, StoryFrames.GetLinkedStory(), StoryFrames.Story, StoryFrames.StoryKind);
        queue.Add(e);
        return e; 
    }
    private void OnElementAdded(IDocumentElement d)
    { 
    }
    /// <summary>
    /// True only for a range end whose tag's parent is not a Paragraph.
    /// </summary>
    private bool IsOutsideParagraph(SdtWrapper d)
    {
        if (d.GetKind() == CommentMarkerKind.RangeEnd)
        {
            var y = (ZenbeMex.Markup.StructuredDocumentTag)GetCurrentCursor().GetNode();
            if (NodeHelper.GetParent(y) is Paragraph == false)
                return true;
        }
        return false;
    }
    
    /// <summary>
    /// True when the node sits directly in a body, header, footer, shape, comment, footnote or
    /// footnote separator and no paragraph follows it there. A node directly in OfficeMath, or
    /// anywhere else, gives false.
    /// </summary>
    private bool IsAtContainerEnd()
    {
        Node e = NodeHelper.GetParent(GetCurrentCursor().GetNode());
        switch (e.NodeType)
        {
            case NodeType.Body:
            case NodeType.HeaderFooter:
            case NodeType.Shape:
            case NodeType.Comment:
            case NodeType.Footnote:
                return NoParagraphFollows(GetCurrentCursor().GetNode());
            case NodeType.OfficeMath:
                break;
            case NodeType.System:
                if (e is ZenbeMex.Notes.FootnoteSeparator)
                    return NoParagraphFollows(GetCurrentCursor().GetNode());
                break;
        }
        return false;
    }

    private bool NoParagraphFollows(Node d)
    {
        Node e = NodeHelper.GetParent(d);
        // Scans from just after d, staying within d's parent.
        NodeCursor f = new NodeCursor(d, 1, NodeHelper);
        while (f.MoveNext(e, true, true, false, false, false))
        {
            if (f.GetNode().NodeType == NodeType.Paragraph)
                return false;
        } 
        return true;
    }
    /// <summary>
    /// Does nothing when source text is used, which leaves any earlier reader in place.
    /// </summary>
    private void InitRunReader(ZenbeMex.RunCollection d)
    {
        if (!UseSourceText())
            runReader = new RunReader(d, Options);
    }
   
    private void InitRunReader(NodeRange d)
    {
        if (!UseSourceText())
            runReader = new RunReader(d, Options);
    }

     
    /// <summary>
    /// The new frame takes e as its story and f as its first linked element. f also becomes
    /// lastElement.
    /// </summary>
    private void PushStory(StoryType d, LayoutNode11 e, LayoutNode11 f)
    {
        StoryFrames=StoryFrames.Append(d, e); 
        StoryFrames.SetLinkedStory(f);
        lastElement = f;
    }

    /// <summary>
    /// Returns to the enclosing frame and takes up its linked element again.
    /// </summary>
    private void PopStory()
    {
        StoryFrames = StoryFrames.Parent;
        lastElement = StoryFrames.GetLinkedStory();
    }

    /// <summary>
    /// Display math, or math under an OMathPara, counts as 1. Inline math counts its direct
    /// children.
    /// </summary>
    public static int CountMathChildren(ZenbeMex.Math.OfficeMath d)
    {
        if (!IsInlineMath(d) || IsMathParagraph(d))
            return 1; 
        return d.GetChildNodes(NodeType.Any, false).Count;
    }
    /// <summary>
    /// Climbs through OfficeMath parents to the nearest OfficeMath. A node with no OfficeMath
    /// parent is not inline math.
    /// </summary>
    private static bool IsInlineMath(Node d)
    {
        if (d.NodeType == NodeType.OfficeMath)
            return ((ZenbeMex.Math.OfficeMath) d).IsDisplayedInline(); 
        return HasMathParent(d) && IsInlineMath(d.ParentNode);
    }  
    /// <summary>
    /// True only when the direct parent is an OfficeMath node. A null node or a node without a
    /// parent gives false.
    /// </summary>
    private static bool HasMathParent(Node d)
    {
        return d != null && d.ParentNode != null && d.ParentNode.NodeType == NodeType.OfficeMath;
    }
    /// <summary>
    /// True only for an OfficeMath node whose top-level math object is an OMathPara.
    /// </summary>
    private static bool IsMathParagraph(Node d)
    {
        return (NodeType.OfficeMath == d.NodeType && ((ZenbeMex.Math.OfficeMath) d).GetTopLevelMath().MathObjectType == ZenbeMex.Math.MathObjectType.OMathPara);
    }
}
