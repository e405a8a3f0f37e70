/*
 * Collects table-of-authorities entries of one category from a document, either from the whole
 * document or only from the span of one bookmark. A single traversal handles each field: matching
 * SEQ fields become the current sequence field, and TA fields in scope become entries in a sorted
 * list. Each entry then gets a primary, range or secondary page reference. The sequence number on
 * a reference comes from the last matching SEQ field visited, or, for range references, from a
 * per-bookmark map built before traversal by the nested counter.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;

/// <summary>
/// Visitor used to collect the table of authorities entries. Visits TA and SEQ fields.
/// </summary>
internal sealed partial class BookmarkCitationCollector : DocumentVisitor2
{
    private BookmarkCitationCollector(Document doc, String category, Bookmark tao, String name, bool bookmarkTest, SequenceFieldEvaluator bookmarksSortedByStart)
        : base()
    {
        m_doc = doc;
        m_category = category;
        m_tao = tao;
        m_name = name;
        m_bookmarksSortedByStart = bookmarksSortedByStart;
        // With no scoping bookmark every field counts; otherwise collection starts only once that
        // bookmark's start is visited.
        m_insideBookmark = m_tao == null;
        m_bookmarkTest = bookmarkTest;
        // Built before traversal, so range references can look up a sequence number by bookmark
        // name.
        m_bookmarkEntryMap = SequenceNumberCounter.axkp(doc, m_name, m_bookmarksSortedByStart);
    }

    internal static IList<RunSequenceBuilder> CollectEntries(Document doc, String category,
        Bookmark tao, string name, SequenceFieldEvaluator bookmarksSortedByStart)
    {
        // Returns the entries in sorted-list key order rather than document order.
        return CollectEntries(doc, category, tao, name, true, bookmarksSortedByStart).Values;
    }

    private static SortedList<String, RunSequenceBuilder> CollectEntries(Document doc, String category,
        Bookmark tao, String name, bool bookmarkTest, SequenceFieldEvaluator bookmarksSortedByStart)
    {
        BookmarkCitationCollector worker = new BookmarkCitationCollector(doc, category, tao, name, bookmarkTest, bookmarksSortedByStart);
        worker.akeh(doc);
        return worker.m_entries;
    }

    public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
    {
        // Once the flag is set, later bookmark starts never clear it.
        m_insideBookmark = m_insideBookmark || IsBookmarkStart(bookmarkStart);
        return VisitorAction.Continue;
    }

    private bool IsBookmarkStart(Node n)
    {
        return m_tao != null && n == m_tao.BookmarkStart;
    }

    public override VisitorAction VisitBookmarkEnd(BookmarkEnd bookmarkEnd)
    {
        if (!IsBookmarkEnd(bookmarkEnd)) return VisitorAction.Continue;

        // Stopping here ends the whole traversal, so TA fields after the scoping bookmark are
        // never collected; with no scoping bookmark this never triggers.
        return VisitorAction.Stop;
    }

    private bool IsBookmarkEnd(Node n)
    {
        return m_tao != null && n == m_tao.BookmarkEnd;
    }

    protected override void DispatchField()
    {
        switch (akeh())
        {
            case FieldType.FieldSequence:
                HandleSequence((FieldSeq)akeg());
                break;
            case FieldType.FieldTOAEntry:
                HandleCitation((FieldTA)akeg());
                break;
            case FieldType.FieldRefDoc:
                axkj((FieldRD)akeg());
                break;
        }
    }

    private void HandleCitation(FieldTA ta)
    {
        // TA fields before the scoping bookmark's start are ignored.
        if (!m_insideBookmark) return;

        // make sure the citation is not empty
        string citation = ta.LongCitation;
        if (string.IsNullOrEmpty(citation))
            return;

        // have we visited TAs with this category?
        if (ta.EntryCategory != m_category) return;

        // add the entry
        RunSequenceBuilder entry = axkj(citation, ta);

        // set the entry page reference
        SetPageReference(entry, ta);
    }

    private void SetPageReference(RunSequenceBuilder entry, FieldTA ta)
    {
        bool bold = ta.IsBold;
        bool italic = ta.IsItalic;

        // if the field code has "rangeBookmarkName", entry has to span range:
        if (ta.ffkn())
        {
            string rangeStartDimension = ta.PageRangeBookmarkName;

            BookmarkElement2 rangeStart = string.IsNullOrEmpty(rangeStartDimension)
                                ? null
                                : m_doc.fcvz().ygt(rangeStartDimension);

            if (rangeStart != null)
            {
                int startPage = FieldMarker.GetPageNumber((LayoutEntity)rangeStart);
                int endPage = FieldMarker.GetPageNumber(rangeStart.GetLinkedEntity());

                // A range whose start and end fall on the same page, for example both on page 4,
                // collapses to a single primary reference to that page.
                if (startPage != endPage)
                {
                    // Range references take their number from the precomputed bookmark map, not
                    // from the current SEQ field.
                    int r = GetBookmarkSequenceNumber(rangeStartDimension);
                    
                    entry.AddRange(bold, italic, startPage,
                                     endPage, r);
                }
                else
                {
                    int r = GetBookmarkSequenceNumber(rangeStartDimension);

                    entry.AddPrimary(bold, italic, startPage,
                                     r);
                }
            }
            else
            {
                // Reached when the range bookmark name is empty or does not resolve; the reference
                // then points at the TA field's own page.
                entry.AddSecondary(bold, italic, GetPageNumber(ta),
                                 GetSequenceNumber());
            }
        }
        else
        {
            entry.AddPrimary(bold, italic, GetPageNumber(ta),
                             GetSequenceNumber());
        }
    }

    /// <summary>
    /// Gets the sequence number of the current SEQ field.
    /// </summary>
    private int GetSequenceNumber()
    {
        return GetSequenceNumber(m_name, m_field, m_bookmarksSortedByStart);
    }

    /// <summary>
    /// Gets the sequence number of the supplied SEQ field.
    /// </summary>
    private static int GetSequenceNumber(string name, FieldSeq field, IFieldResolver seqSortedByStart)
    {
        // int.MinValue marks that no sequence name was given, which differs from 0 for a name with
        // no SEQ field seen yet or no resolved result.
        if (name == null) return int.MinValue;

        if (field == null) return 0;

        FieldResult seq = seqSortedByStart.axmw(field);
        if (seq == null) return 0;

        return (int)seq.avpy();
    }

    private int GetBookmarkSequenceNumber(string name)
    {
        // With no map the number is int.MinValue, the same as for a missing name.
        if (m_bookmarkEntryMap == null) return int.MinValue;

        return m_bookmarkEntryMap.axkp(name);
    }

    /// <summary>
    /// Returns the page # that the TA field is on.
    /// </summary>
    private int GetPageNumber(FieldTA ta)
    {
        // The page comes from the layout entity found for the TA field's start node.
        return FieldMarker.GetPageNumber((LayoutEntity)m_doc.fcvz().ygt(ta.Start));
    }

    private void HandleSequence(FieldSeq sequence)
    {
        if (m_name == null) return;

        // Only SEQ fields with the configured identifier count, and each one replaces the last, so
        // a TA takes the number of the nearest preceding match.
        if (sequence.SequenceIdentifier != m_name) return;

        m_field = sequence;
    }

    private readonly Document m_doc;
    private readonly String m_category;
    private readonly Bookmark m_tao;

    // The string name that links the seq to the heading.
    private readonly String m_name;

    private readonly SequenceFieldEvaluator m_bookmarksSortedByStart;
    private readonly SequenceNumberCounter m_bookmarkEntryMap;
    private readonly bool m_bookmarkTest;
    private bool m_insideBookmark;
    /// <summary>
    /// The most recent matching SEQ field; null until one is visited, which gives sequence number
    /// 0.
    /// </summary>
    private FieldSeq m_field;
    private readonly SortedList<string, RunSequenceBuilder> m_entries = new SortedList<string, RunSequenceBuilder>();

    /// <summary>
    /// Maps bookmark names to sequence numbers.
    /// </summary>
    private sealed partial class SequenceNumberCounter : DocumentVisitor2
    {
        private SequenceNumberCounter(String name, SequenceFieldEvaluator seqSortedByStart)
        {
            m_name = name;
            m_seqSortedByStart = seqSortedByStart;
        }

        public override VisitorAction VisitBookmarkStart(BookmarkStart bookmarkStart)
        {
            // Despite the variable name, this is a sequence number, computed from whatever SEQ
            // field is current when the bookmark starts.
            int page = BookmarkCitationCollector.GetSequenceNumber(m_name, m_field, m_seqSortedByStart);

            // Stored under the bookmark's name so range references can find it later.
            m_result[bookmarkStart.Name] = page;

            return base.VisitBookmarkStart(bookmarkStart);
        }

        private readonly String m_name;
        private readonly SequenceFieldEvaluator m_seqSortedByStart;
        private FieldSeq m_field;
        private readonly BookmarkIds m_result = new BookmarkIds(false);
    }
}
