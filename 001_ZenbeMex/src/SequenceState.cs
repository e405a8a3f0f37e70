internal sealed partial class SequenceState : DocumentVisitor2 {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly BookmarkIndex bookmarks;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly BookmarkIds bookmarkIds;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LookupTable2<SequenceState.ParagraphState> paragraphStates;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<ZenbeMex.Fields.FieldSeq> fields = new System.Collections.Generic.List<ZenbeMex.Fields.FieldSeq>();
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.Dictionary<ZenbeMex.Fields.FieldStart, int> fieldIndexes = new System.Collections.Generic.Dictionary<ZenbeMex.Fields.FieldStart, int>();
    /// <summary>
    /// Order matters: bookmarks and bookmarkIds are assigned before Run(document) starts visiting,
    /// because VisitBookmarkEnd reads bookmarkIds during that run. The id set comes from a separate
    /// SequenceBuilder pass over the same document, and the base visitor is limited to sequence
    /// fields.
    /// </summary>
    internal SequenceState(ZenbeMex.Document document, BookmarkIndex bookmarks) : base(new ZenbeMex.Fields.FieldType[]{ZenbeMex.Fields.FieldType.FieldSequence}) {
        this.bookmarks = bookmarks;
        bookmarkIds = SequenceState.SequenceBuilder.Build(document, bookmarks);
        this.Run(document);
    }
    public override ZenbeMex.VisitorAction VisitBookmarkEnd(ZenbeMex.BookmarkEnd bookmarkEnd) {
        // Only bookmarks already collected by the builder pass are updated, and any other name is
        // ignored; the entry is overwritten with the current paragraph index, so if the same name
        // ends twice the later end wins.
        if (bookmarkIds.Contains(bookmarkEnd.Name)) {
            bookmarkIds[bookmarkEnd.Name] = this.GetParagraphIndex();
        }
        // Continue lets the traversal go on through the rest of the document.
        return ZenbeMex.VisitorAction.Continue;
    }
    public override ZenbeMex.VisitorAction VisitParagraphStart(ZenbeMex.Paragraph paragraph) {
        // Every tracked paragraph state advances once per paragraph start, so each one keeps pace
        // with the document's paragraph order.
        foreach (SequenceState.ParagraphState state in paragraphStates.GetValues()) {
            state.Advance(paragraph);
        }
        return ZenbeMex.VisitorAction.Continue;
    }
    private sealed partial class SequenceBuilder : DocumentVisitor2 {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly BookmarkIds ids;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly BookmarkIndex bookmarks;
        /// <summary>
        /// Private, so instances come only from inside SequenceState, such as the static Build call
        /// in its constructor; each starts with a new BookmarkIds and the shared bookmark index.
        /// </summary>
        private SequenceBuilder(BookmarkIndex bookmarks) : base(new ZenbeMex.Fields.FieldType[]{ZenbeMex.Fields.FieldType.FieldSequence}) {
            ids = new BookmarkIds(false);
            this.bookmarks = bookmarks;
        }
    }
    private sealed partial class ParagraphState {
        private int count;
        private SequenceState.SequenceCounter counter;
        public ParagraphState() {
        }
    }
    private sealed class FieldSeqHolder : IPairTest {
        private ZenbeMex.Fields.FieldSeq field;
        private readonly string name;
        /// <summary>
        /// Only the name is set here; the field stays null until it is assigned.
        /// </summary>
        internal FieldSeqHolder(string name) {
            this.name = name;
        }
        internal sealed class NamedSequenceNode : DocumentVisitor2 {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly string label;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly PageNode page;
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private ZenbeMex.Fields.FieldSeq sequence;
            /// <summary>
            /// Also limited to sequence fields; keeps the label and page it was created for.
            /// </summary>
            internal NamedSequenceNode(string label, PageNode page) : base(new ZenbeMex.Fields.FieldType[]{ZenbeMex.Fields.FieldType.FieldSequence}) {
                this.label = label;
                this.page = page;
            }
        }
    }
}
