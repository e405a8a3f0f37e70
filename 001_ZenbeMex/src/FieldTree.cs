/*
 * Builds a tree of index entry levels from a document or from a node range. BuildFromDocument and
 * BuildFromNode create an empty root and let a FieldWalker fill it. Each FieldTree node holds its
 * IndexEntry, a BarcodeResult, child levels in a SortedList keyed by name, and a lazily created
 * list of FieldResult2 entries. A BookmarkFieldVisitor, created for the walker, records which
 * FieldSeq was current at each bookmark's start and end. CreateEntry reads those records when an
 * entry has a location. StringOrderComparer orders strings by current culture and breaks culture
 * ties ordinally.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;
using System.Diagnostics;


/// <summary>
/// Represents an element of the index entry hierarchy.
/// </summary>
internal sealed partial class FieldTree
{
    private readonly IndexEntry m_field;
    private readonly BarcodeResult m_alternativeField;
    private bool m_isSingleLevel;
    private System.Collections.Generic.SortedList<string, FieldTree> m_levels;
    private System.Collections.Generic.List<FieldResult2> m_entries;

    private FieldTree() : this(null, null)
    { }

    private FieldTree(IndexEntry field, BarcodeResult alternativeField)
    {
        m_field = field;
        m_alternativeField = alternativeField;
    }

    /// <summary>
    /// Populates the tree from the fields of the document.
    /// </summary>
    internal static FieldTree BuildFromDocument(DocumentBuilder3 eventLog,
        FieldOptions2 eventHandler, DocumentBase document)
    {
        FieldTree config = new FieldTree();
        var builder = new FieldWalker(eventLog, config, true, document, eventHandler);
        // WalkNode covers the whole document, while BuildFromNode uses WalkRange on the given
        // node. In both cases the walker writes into config, which is returned afterwards.
        builder.WalkNode(document);

        return config;
    }

    /// <summary>
    /// Populates the tree from the fields of the specified source.
    /// </summary>
    internal static FieldTree BuildFromNode(DocumentBuilder3 eventLog,
        FieldOptions2 eventHandler, BarcodeResult sourceNode)
    {
        FieldTree config = new FieldTree();
        var builder = new FieldWalker(eventLog, config, true, sourceNode, eventHandler);
        builder.WalkRange(sourceNode);

        return config;
    }

    /// <summary>
    /// The entry list is created on the first call. A field with a page number replacement marks
    /// this node, and nothing here clears the mark again.
    /// </summary>
    void AddEntry(FieldXE fieldXe, IndexEntry field, FieldSeq sequence, FieldTree.BookmarkFieldVisitor bookmarks, FieldOptions2 eventHandler)
    {
        if (!HasResults())
            m_entries = new List<FieldResult2>();

        FieldResult2 entry = CreateEntry(fieldXe, field, sequence, bookmarks, eventHandler);
        m_entries.Add(entry);

        if (field.HasPageNumberReplacement())
            SetMarked(true);
    }

    /// <summary>
    /// Two paths. With a location, start and end come from the location and its linked node, and
    /// both sequences come from the bookmark records when a visitor is supplied. Without a
    /// location, start is the page number of the field node found at fieldXe.Start, or 0 when none
    /// is found. In that case end is -1, the start sequence is the one passed in, and the end
    /// sequence stays null.
    /// </summary>
    static FieldResult2 CreateEntry(FieldXE fieldXe, IndexEntry field, FieldSeq sequence, FieldTree.BookmarkFieldVisitor bookmarks, FieldOptions2 eventHandler)
    {
        FieldSeq sequ = null;
        FieldSeq seqnd = null;

        FieldLocation location = fieldXe.GetLocation(field);
        int start;
        int end;
        if (location != null)
        {
            start = FieldNode.GetPageNumber((IRunCollection)location);
            end = FieldNode.SetEndLink(location.GetLinkedNode());

            if (bookmarks != null)
            {
                sequ = bookmarks.GetSequenceAtStart(location.GetBookmarkName());
                seqnd = bookmarks.GetSequenceAtEnd(location.GetBookmarkName());
            }
        }
        else
        {
            FieldNode node = fieldXe.GetDocumentContext().GetFieldNodes().FindNode(fieldXe.Start);

            start = (node != null) ? FieldNode.GetPageNumber((IRunCollection)node) : 0;
            end = -1;

            sequ = sequence;
        }

        return new FieldResult2(start, end, sequ, seqnd, field, fieldXe, eventHandler);
    }

    /// <summary>
    /// Gets the title of the level having the specified index.
    /// </summary>
    internal string GetChildName(int index)
    {
        // Assumes HasChildren. With no children m_levels is null, and this throws
        // NullReferenceException. Indices follow the SortedList key order.
        return m_levels.Keys[index];
    }

    /// <summary>
    /// Gets the configuration of level having the specified index. 0-based.
    /// </summary>
    internal FieldTree GetChild(int index)
    {
        return m_levels.Values[index];
    }

    /// <summary>
    /// Returns the number of child levels.
    /// </summary>
    internal int GetChildCount()
    {
        // Guards the null m_levels so a leaf reports 0 children.
        if (!this.HasChildren())
            return 0;

        return m_levels.Count;
    }

    /// <summary>
    /// Returns true if child levels are present.
    /// </summary>
    internal bool HasChildren()
    {
        return m_levels != null;
    }

    internal IndexEntry GetContext()
    {
        return m_field;
    }

    internal BarcodeResult GetNode()
    {
        return m_alternativeField;
    }


    /// <summary>
    /// Gets the list of entries.
    /// </summary>
    internal IList<FieldResult2> GetResults()
    {
        // Null until AddEntry has run at least once; check HasResults first.
        return m_entries;
    }

    internal bool HasResults()
    {
        return m_entries != null;
    }

    /// <summary>
    /// Reports the flag set by AddEntry when an entry has a page number replacement.
    /// </summary>
    internal bool IsMarked()
    {
        return m_isSingleLevel;
    }

    void SetMarked(bool value)
    {
        m_isSingleLevel = value;
    }

    private sealed partial class BookmarkFieldVisitor : FieldMapBuilder
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly System.String m_fieldValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FieldSeq m_field;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly LazyMap<FieldSeq> m_levels = new LazyMap<FieldSeq>(false);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly LazyMap<FieldSeq> m_levelsEnd = new LazyMap<FieldSeq>(false);

        private BookmarkFieldVisitor (System.String value)
        {
            m_fieldValue = value;
        }

        /// <summary>
        /// Stores whatever sequence m_field holds at the moment the bookmark starts, keyed by
        /// bookmark name.
        /// </summary>
        public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
        {
            m_levels[bookmarkStart.Name] = m_field;
            return base.VisitBookmarkStart(bookmarkStart);
        }

        /// <summary>
        /// Same as the start case, but for the sequence current at the bookmark's end.
        /// </summary>
        public override VisitorAction VisitBookmarkEnd(BookmarkEnd bookmarkEnd)
        {
            m_levelsEnd[bookmarkEnd.Name] = m_field;
            return base.VisitBookmarkEnd(bookmarkEnd);
        }
    }

    private sealed class StringOrderComparer : System.Collections.Generic.IComparer<string>
    {
        private StringOrderComparer()
        { }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly FieldTree.StringOrderComparer Instance = new StringOrderComparer();

        /// <summary>
        /// Identical references, including two nulls, compare equal at once. Strings that the
        /// current culture treats as equal are then ordered by OrdinalStringComparer.
        /// </summary>
        public int Compare(string x, string y)
        {
            if (ReferenceEquals(x, y))
                return 0;

            int result = String.Compare(x, y, StringComparison.CurrentCulture);
            if (result != 0)
            {
                return result;
            }

            return OrdinalStringComparer.Instance.Compare(x, y);
        }
    }

    /// <summary>
    /// Traversal state for one tree build. It keeps the root config, the bookmark records and the
    /// current node, section and sequence while walking.
    /// </summary>
    private sealed class FieldWalker : FieldMapBuilder
    {
        /// <summary>
        /// Text writer over the field's primary range. It keeps its walker and field for building
        /// the text.
        /// </summary>
        internal sealed class FieldTextWriter : TextWriterBase
        {
            readonly System.Text.StringBuilder m_outputString = new System.Text.StringBuilder();
            ZenbeMex.Node m_lastVisitedNode;
            CurrentField m_destination;

            readonly FieldWalker m_parent;
            readonly IndexEntry m_field;

            internal
                FieldTextWriter(FieldWalker caller, IndexEntry field) : base(field.GetPrimaryRange())
            {
                m_parent = caller;
                m_field = field;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DocumentBuilder3 m_eventLog;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly FieldTree m_config;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly BookmarkFieldVisitor m_bookmarks;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FieldTree m_currentConfig;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int m_currentSectionIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FieldSeq m_currentSequence;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool m_isTopLevel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly FieldOptions2 m_eventHandler;

        /// <summary>
        /// Both public constructors build the bookmark visitor for the given node using the event
        /// log's settings, then share the private constructor.
        /// </summary>
        internal
        FieldWalker(DocumentBuilder3 eventLog, FieldTree config,
        bool isTopLevel, ZenbeMex.Node node, FieldOptions2 eventHandler) : this(eventLog, config, isTopLevel, FieldTree.BookmarkFieldVisitor.Create(node, eventLog.GetSettings()), eventHandler)
        {
        }

        internal
        FieldWalker(DocumentBuilder3 eventLog, FieldTree config,
        bool isTopLevel, BarcodeResult compositeNode, FieldOptions2 eventHandler) : this(eventLog, config, isTopLevel, FieldTree.BookmarkFieldVisitor.Create(compositeNode, eventLog.GetSettings()), eventHandler)
        {
        }

        private
        FieldWalker(DocumentBuilder3 eventLog, FieldTree config,
        bool isTopLevel, FieldTree.BookmarkFieldVisitor bookmarks, FieldOptions2 eventHandler)
        {
            m_eventLog = eventLog;
            m_config = config;
            m_bookmarks = bookmarks;
            m_isTopLevel = isTopLevel;
            m_eventHandler = eventHandler;
        }
    }
}
