internal sealed partial class TocUpdater {
    /// <summary>
    /// Entries found for the last field passed to CollectTocEntries. This is null when that field
    /// is not a TOC.
    /// </summary>
    private TocUpdater.TocEntry[] entries;
    /// <summary>
    /// Names gathered through AddBookmarkName and handed to the collector. The list only grows.
    /// </summary>
    private readonly System.Collections.Generic.List<string> bookmarkNames = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Every node placed by InsertTocEntries, kept so RemoveInsertedNodes can detach it. The list
    /// is never cleared, so later calls also see earlier nodes.
    /// </summary>
    private readonly System.Collections.Generic.List<global::ZenbeMex.Node> insertedNodes = new System.Collections.Generic.List<global::ZenbeMex.Node>();

    public TocUpdater() { }

    internal void AddBookmarkName(string name) {
        bookmarkNames.Add(name);
    }

    /// <summary>
    /// Clearing entries first stops a non-TOC field from reusing entries collected for an earlier
    /// field. The scan covers the nodes from the field separator to the field end.
    /// </summary>
    internal void CollectTocEntries(global::ZenbeMex.Fields.Field field) {
        entries = null;
        if (field.Type != global::ZenbeMex.Fields.FieldType.FieldTOC) {
            return;
        }
        NodeRange range = new NodeRange(field.Separator, field.End);
        entries = TocUpdater.TocBookmarkCollector.Collect(range, bookmarkNames);
    }

    /// <summary>
    /// Must follow CollectTocEntries for the same field. Each entry's offset counts the paragraphs
    /// to skip forward from the separator's paragraph, and entries landing in that paragraph go
    /// after the separator. Walking backwards inserts later entries first, so entries placed after
    /// the same node end up in array order.
    /// </summary>
    internal void InsertTocEntries(global::ZenbeMex.Fields.Field field) {
        if (entries == null || entries.Length == 0) {
            return;
        }
        field.SetUpdateFlag(false);
        global::ZenbeMex.Paragraph separatorParagraph = (global::ZenbeMex.Paragraph)field.Separator.GetAncestor(global::ZenbeMex.NodeType.Paragraph);
        for (int i = entries.Length - 1; i >= 0; i--) {
            TocUpdater.TocEntry entry = entries[i];
            global::ZenbeMex.Paragraph paragraph = SkipParagraphs(separatorParagraph, entry.GetParagraphOffset());
            global::ZenbeMex.Node node = entry.GetNode();
            paragraph.InsertAfter<global::ZenbeMex.Node>(node, paragraph == separatorParagraph ? field.Separator : null);
            insertedNodes.Add(node);
        }
    }

    /// <summary>
    /// Nodes without a parent are skipped, so only attached nodes get Remove.
    /// </summary>
    internal void RemoveInsertedNodes() {
        foreach (global::ZenbeMex.Node node in insertedNodes) {
            if (node.ParentNode != null) {
                node.Remove();
            }
        }
    }

    /// <summary>
    /// A count of 0 returns start, and the walk stops at the last paragraph when count runs past
    /// it. For example, count 3 with only one following paragraph returns that paragraph.
    /// </summary>
    private static global::ZenbeMex.Paragraph SkipParagraphs(global::ZenbeMex.Paragraph start, int count) {
        global::ZenbeMex.Paragraph paragraph = start;
        for (int i = 0; i < count; i++) {
            if (paragraph.GetNextParagraph() == null) {
                break;
            }
            paragraph = (global::ZenbeMex.Paragraph)paragraph.GetNextParagraph();
        }
        return paragraph;
    }

    private sealed partial class TocBookmarkCollector : NodeCollector {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly System.Collections.Generic.IList<string> bookmarkNames;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly global::ZenbeMex.Paragraph startParagraph;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly System.Collections.Generic.List<int> paragraphOffsets = new System.Collections.Generic.List<int>();

        /// <summary>
        /// Gathers only BookmarkStart and BookmarkEnd nodes in the range. startParagraph is the
        /// paragraph holding the range's start point, which for CollectTocEntries is the field
        /// separator.
        /// </summary>
        private TocBookmarkCollector(NodeRange range, System.Collections.Generic.IList<string> bookmarkNames) : base(range, new global::ZenbeMex.NodeType[] { global::ZenbeMex.NodeType.BookmarkStart, global::ZenbeMex.NodeType.BookmarkEnd }) {
            this.bookmarkNames = bookmarkNames;
            startParagraph = (global::ZenbeMex.Paragraph)range.StartPoint().GetNode().GetAncestor(global::ZenbeMex.NodeType.Paragraph);
        }
    }

    private sealed partial class TocEntry {
        /// <summary>
        /// The paragraph offset is the number of paragraphs InsertTocEntries skips past the
        /// separator's paragraph before inserting the node.
        /// </summary>
        private readonly global::ZenbeMex.Node node;
        private readonly int paragraphOffset;

        public TocEntry(global::ZenbeMex.Node node, int paragraphOffset) {
            this.node = node;
            this.paragraphOffset = paragraphOffset;
        }
    }
}
