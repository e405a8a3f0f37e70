/*
 * Updates fields that reproduce bookmarked content, and builds list-number text for fields that
 * refer to paragraphs. ResolveUpdateTiming decides whether a field can be updated in the main loop
 * or must wait. UpdateFieldInRange rejects incompatible ranges and otherwise copies the bookmarked
 * range into the field result. The label helpers find a ListNumberTracker, turn it into text
 * through ListLabeler.yip and trim it with CleanLabel. ComposeResult then puts a left-to-right
 * mark in front of the label and may append a field value after it.
 */
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Math;

internal static partial class FieldResultBuilder
{
    /// <summary>
    /// The checks run in this order: a name rejected by brpw, a missing bookmark, or a set/ask
    /// bookmark start each give MainLoop before alwaysDeferUpdate is looked at.
    /// </summary>
    internal static UpdateQueueKind ResolveUpdateTiming(Field field, string bookmarkName, bool alwaysDeferUpdate)
    {
        if (StringHelper.brpw(bookmarkName))
            return UpdateQueueKind.MainLoop;

        // Locate the bookmark by name in the field's document.
        Bookmark bookmark = FieldTypes.FindFieldBookmark(field, bookmarkName);

        if (bookmark == null)
            return UpdateQueueKind.MainLoop;

        if (FieldTypes.IsSetOrAskBookmarkStart(bookmark.BookmarkStart))
            return UpdateQueueKind.MainLoop;

        if (alwaysDeferUpdate)
            return UpdateQueueKind.DeferredUpdateRef;

        bool bookmarkContainsField = false;
        // The field's own start returns MainLoop at once, even if another field start came
        // earlier. For example, a bookmark holding field A followed by this field gives MainLoop,
        // while a bookmark holding only field A gives DeferredUpdateRef.
        foreach (Node node in bookmark.fchn())
        {
            if (node == field.Start)
                return UpdateQueueKind.MainLoop;

            if (node.NodeType == NodeType.FieldStart)
                bookmarkContainsField = true;
        }

        // If the bookmark does not include any fields then it is safe to update the field normally.
        if (!bookmarkContainsField)
            return UpdateQueueKind.MainLoop;

        return UpdateQueueKind.DeferredUpdateRef;
    }

    /// <summary>
    /// Scans the field result for the named bookmark, from the separator to GetRangeEnd with both
    /// ends excluded; hasSeenStart reports whether the bookmark start was met there. The list label
    /// updater is attached only when deferUpdate is set.
    /// </summary>
    internal static Paragraph UpdateBookmarkParagraph(Field field, Bookmark bookmark, bool deferUpdate, out bool hasSeenStart)
    {
        NamedBookmarkFilter visiting = new NamedBookmarkFilter(new NodeRange(field.Separator, false, GetRangeEnd(field), false),
            bookmark.Name);
        visiting.cbwf();
        hasSeenStart = visiting.HasSeenStart();

        AttachListLabelUpdater(field, deferUpdate);

        return GetParagraph(bookmark.BookmarkStart, true);
    }

    private static Node GetRangeEnd(Field field)
    {
        return GetEndMath(field) ?? field.End;
    }

    /// <summary>
    /// Ends the range at the enclosing math object only when the field end sits in outer math that
    /// the separator does not share. If both share it, or the end has none, the null result sends
    /// GetRangeEnd back to field.End.
    /// </summary>
    private static OfficeMath GetEndMath(Field field)
    {
        OfficeMath officeMath = GetOuterMath(field.End);
        if (officeMath == null)
            return null;

        OfficeMath officeMath1 = GetOuterMath(field.Separator);
        return officeMath1 != null && officeMath1 == officeMath ? null : officeMath;
    }

    private static OfficeMath GetOuterMath(Node node)
    {
        OfficeMath officeMath = (OfficeMath)node.GetAncestor(NodeType.OfficeMath);
        return officeMath?.fgxr();
    }

    internal static FieldCommandBase UpdateFieldInRange(Field field, Bookmark bookmark, NodeRange info, Paragraph endPara, bool deferUpdate, bool duplicating)
    {
        // Duplication stays on only when the field end is in main text; this step can only switch
        // it off.
        if (duplicating)
            duplicating = field.End.fgzs().StoryType == StoryType.MainText;

        string incompatibilityReason = GetIncompatibilityReason(field, info, duplicating);
        // An incompatible range returns wfv with the reason, and nothing is copied.
        if (incompatibilityReason != null)
            return new wfv(field, incompatibilityReason);

        bool hasFlaggedField = ContainsFlaggedField(info);

        // Here the updater is attached when the range holds a field accepted by FieldHelper.ayoh,
        // not when deferUpdate is set.
        AttachListLabelUpdater(field, hasFlaggedField);

        // If the bookmark starts in a row or table then start the range from the first paragraph inside it.
        Node afterTableStartBm = GetTableRangeStart(bookmark, info);
        // The new range starts inclusively at that node and keeps the old end point and its inside
        // flag.
        if (afterTableStartBm != null)
            info = new NodeRange(afterTableStartBm, true, info.EndPoint().dczu(), info.IsEndInside());

        fxb fieldSeparatorEndBoundedVisitor = new fxb();
        fieldSeparatorEndBoundedVisitor.bkhl(new FieldResultUpdater3(field));
        fieldSeparatorEndBoundedVisitor.bkhl(new FieldMarkerFilter(field.Separator, field.End));

        if (!deferUpdate)
        {
            // Duplicate the referenced content.
            NodeRelocator.dgio(info, GetRangeEnd(field), new cki(new INodeMerger[] { new NodeFilter(duplicating), new ReplacementVisitor() }),
                fieldSeparatorEndBoundedVisitor, true, MoveOptions.ValidTargetContextExitOnEndAndHeader);

            // When endPara is not the last paragraph of the bookmark end, the paragraph of the
            // field start is also passed to dgio together with endPara.fhfa().
            if (endPara != GetParagraph(bookmark.BookmarkEnd, false))
                NodeRelocator.dgio(field.Start.ParentParagraph, endPara.fhfa());
        }
        else
        {
            // A deferred update copies nothing now and only removes the bookmark.
            bookmark.Remove();
        }

        return new FieldFormatter(field);
    }

    private static Paragraph GetParagraph(Node startPara, bool first)
    {
        // An inline marker maps to its fgyz() parent taken as a paragraph. A block-level marker
        // uses its first or last paragraph, depending on first.
        if (startPara.fgzp() == NodeKind5.Inline)
            return (Paragraph)startPara.fgyz();
        return first ? NodeUtils.GetFirstParagraph(startPara) : NodeUtils.GetLastParagraph(startPara);
    }

    private static string GetIncompatibilityReason(Field field, NodeRange info, bool duplicating)
    {
        bool destinationIsTable = field.Start.fgzf(NodeType.Table) != null;

        NodeEnumerator iter = new NodeEnumerator(info);
        bool first = true;
        // The flag passed to MoveNextNodeOrSkip is true on the first step. After that it is false
        // only after an IStoryView node, and only when not duplicating.
        while (iter.MoveNextNodeOrSkip(first))
        {
            Node refNode = iter.GetCurrentNode();

            // A range that contains the field's own start gets one reason. A section in the range,
            // when the field sits inside a table, gets the other. The first match wins.
            if (refNode == field.Start)
                return StringTable2.Lookup(-2076810785);
            if (destinationIsTable && refNode.NodeType == NodeType.Section)
                return StringTable2.Lookup(-2076810771);

            first = duplicating || !(refNode is IStoryView);
        }

        return null;
    }

    private static bool ContainsFlaggedField(NodeRange range)
    {
        foreach (Node node in range)
        {
            if (node.NodeType != NodeType.FieldStart)
                continue;
            // Stops at the first field start whose type ayoh accepts.
            if (FieldHelper.ayoh(((FieldStart)node).FieldType))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Applies only when the bookmark start sits directly in a row or a table. It returns the first
    /// child of the first paragraph in the range, or null if the range holds no paragraph.
    /// </summary>
    private static Node GetTableRangeStart(Bookmark bookmark, NodeRange range)
    {
        CompositeNode markerParent = bookmark.BookmarkStart.ParentNode;
        bool isRowOrTable = markerParent.NodeType == NodeType.Row || markerParent.NodeType == NodeType.Table;
        if (!isRowOrTable)
            return null;

        foreach (Node node in range)
        {
            if (node.NodeType == NodeType.Paragraph)
                return ((Paragraph)node).FirstChild;
        }

        return null;
    }

    /// <summary>
    /// A field flagged by fewj(), or placed inside a footnote, is not updatable. The value getters
    /// below then return an empty string.
    /// </summary>
    internal static bool IsUpdatableField(Field field)
    {
        if (field.fewj())
            return false;

        return field.Start.GetAncestor(NodeType.Footnote) == null;
    }

    internal static string GetFieldValueAtBookmark(Field field, Bookmark bookmark)
    {
        return GetFieldValueForNode(field, bookmark.BookmarkStart);
    }

    internal static string GetFieldValueForNode(Field field, Node endNode)
    {
        if (!IsUpdatableField(field))
            return string.Empty;

        return ols.debn(field.LocaleId, endNode.fgza(field.Start));
    }

    internal static string GetFieldValueByFlag(Field field, bool ignoreRevisions)
    {
        if (!IsUpdatableField(field))
            return string.Empty;

        return ols.debn(field.LocaleId, ignoreRevisions);
    }

    private static void AttachListLabelUpdater(Field field, bool applySwap)
    {
        if (applySwap)
            field.fewq().cjma(new ListLabelUpdater(field.fewc()));
    }

    internal static string GetBookmarkFieldText(Field field, Bookmark bookmark, Paragraph endPara, bool isBefore, bool suppressNonDelimiters)
    {
        string label = GetBookmarkLabel(bookmark, endPara, isBefore);
        return ComposeResult(field, bookmark, endPara, suppressNonDelimiters, label);
    }

    internal static string GetParagraphFieldText(Field field, Paragraph defaultPara, bool isBefore)
    {
        string label = GetParagraphLabel(defaultPara);
        // isBefore is passed on as ComposeResult's ignoreRevisions, so it decides whether a field
        // value is appended. With a null bookmark, that value is taken at defaultPara.
        return ComposeResult(field, null, defaultPara, isBefore, label);
    }

    internal static string BuildParagraphRangeText(Field field, Bookmark bookmark, Paragraph endPara,
        Paragraph defaultPara, bool isBefore, string defaultLabel, bool ignoreRevisions)
    {
        string label = BuildRangeLabel(field, bookmark, endPara, defaultPara, isBefore, defaultLabel);
        return ComposeResult(field, bookmark, endPara, ignoreRevisions, label);
    }

    internal static string BuildBookmarkText(Field field, Bookmark bookmark, Paragraph endPara, bool isBefore, string defaultLabel, bool suppressNonDelimiters)
    {
        string label = GetBookmarkLabel(bookmark, endPara, isBefore, defaultLabel);
        return ComposeResult(field, bookmark, endPara, suppressNonDelimiters, label);
    }

    private static string GetBookmarkLabel(Bookmark bookmark, Paragraph paragraph, bool isBefore)
    {
        return CleanLabel(GetLabel(bookmark, paragraph, isBefore));
    }

    private static string GetParagraphLabel(Paragraph paragraph)
    {
        // A paragraph that fails fhga() gets the default label from CleanLabel.
        if (!paragraph.fhga())
            return CleanLabel(string.Empty);

        ListLabel listLabel = paragraph.ListLabel;
        string numberFormat = listLabel.fgfi().NumberFormat;

        // padStart ends as the index of the first character that fggn accepts, and padEnd as the
        // number of characters after the last one. For example, a 5-character format matching at
        // indices 1 and 3 gives 1 and 1, so one character is cut from each end of the label. With
        // no match both stay -1, and nothing is cut.
        int padStart = -1, padEnd = -1;
        for (int i = 0; i < numberFormat.Length; i++)
        {
            if (ListLevel.fggn(numberFormat[i]))
            {
                padStart = padStart != -1 ? padStart : i;
                padEnd = numberFormat.Length - i - 1;
            }
        }

        string label = listLabel.fgfe();
        if (padStart > 0)
            label = label.Remove(0, padStart);
        if (padEnd > 0)
            label = label.Remove(label.Length - padEnd);

        return CleanLabel(label);
    }

    private static string BuildRangeLabel(Field field, Bookmark bookmark, Paragraph endPara, Paragraph defaultPara, bool isBefore, string defaultLabel)
    {
        if (!IsUpdatableField(field))
            return GetBookmarkLabel(bookmark, endPara, isBefore, defaultLabel);

        // When no tracker is found anywhere, the result is the default label.
        ListNumberTracker info = FindTracker(bookmark, endPara);
        if (info == null)
            return CleanLabel(null);

        ListNumberTracker defaultInfo = FindDefaultTracker(info, defaultPara);

        // Compare the list levels and numbers.
        int ofDifference = 0;
        if (defaultInfo != null)
        {
            for (int i = 0; i < info.GetCurrentLevel(); i++)
            {
                ListLevel lev1 = defaultInfo.GetListLevel(i);
                ListLevel lev2 = info.GetListLevel(i);
                int num1 = defaultInfo.GetCountForLevel(i);
                int num2 = info.GetCountForLevel(i);

                if (lev1 != lev2 || num1 != num2)
                    break;

                ++ofDifference;
            }
        }

        return CleanLabel(ListLabeler.yip(info, ofDifference, GetFormatter(isBefore), defaultLabel));
    }

    /// <summary>
    /// Walks every paragraph under endPara.fgza() in order, up to and including endPara. It keeps
    /// the last one whose tracker has the same level-0 ListLevel as info, and returns null if none
    /// matches.
    /// </summary>
    private static ListNumberTracker FindDefaultTracker(ListNumberTracker info, Paragraph endPara)
    {
        ListLevel rootLevel = info.GetListLevel(0);

        // Find the last paragraph up to the given one that has the same root level.
        ListNumberTracker defaultInfo = null;
        foreach (Paragraph defPara in endPara.fgza().GetChildNodes(NodeType.Paragraph, true))
        {
            ListNumberTracker newInfo = GetParagraphTracker(defPara);
            if (newInfo != null && newInfo.GetListLevel(0) == rootLevel)
                defaultInfo = newInfo;

            if (defPara == endPara)
                break;
        }

        return defaultInfo;
    }

    private static string GetBookmarkLabel(Bookmark bookmark, Paragraph bkEndPara, bool isBefore, string defaultLabel)
    {
        ListNumberTracker info = FindTracker(bookmark, bkEndPara);
        string label = null;
        if (info != null)
            label = ListLabeler.yip(info, GetFormatter(isBefore), defaultLabel);

        return CleanLabel(label);
    }

    private static string ComposeResult(Field field, Bookmark bookmark, Paragraph endPara, bool ignoreRevisions, string resultNumberStr)
    {
        // The flag only decides whether a field value is fetched; without it the prefix is empty,
        // and nothing follows the label.
        string prefix = ignoreRevisions ?
            GetPrefix(field, bookmark, endPara) : string.Empty;

        // The two extra slots hold the mark and the separating space. For example, label 3 with
        // value x gives U+200E, 3, a space and x.
        StringBuilder builder = new StringBuilder(resultNumberStr.Length + prefix.Length + 2);
        builder.Append('\u200E');
        builder.Append(resultNumberStr);

        if (!string.IsNullOrEmpty(prefix))
        {
            builder.Append(' ');
            builder.Append(prefix);
        }

        return builder.ToString();
    }

    private static string GetPrefix(Field field, Bookmark bookmark, Paragraph paragraph)
    {
        // Without a bookmark the value is taken at the paragraph; otherwise it is taken at the
        // bookmark start.
        if (bookmark == null)
            return GetFieldValueForNode(field, paragraph);

        return GetFieldValueAtBookmark(field, bookmark);
    }

    private static string CleanLabel(string label)
    {
        // An invalid label becomes the looked-up default. Otherwise a single trailing period is
        // dropped: 2.1. becomes 2.1, and 1.. becomes 1.
        if (!StringHelper.IsValid(label))
            return StringTable2.Lookup(-2076847721);
        if (label[label.Length - 1] != '.')
            return label;

        return label.Remove(label.Length - 1, 1);
    }

    private static ListNumberTracker GetParagraphTracker(Paragraph paragraph)
    {
        // A LISTNUM field in the paragraph takes precedence over the paragraph's own list label.
        return GetListNumTracker(paragraph) ?? paragraph.ListLabel.fget();
    }

    private static string GetLabel(Bookmark bookmark, Paragraph paragraph, bool isBefore)
    {
        ListNumberTracker info = FindTracker(bookmark, paragraph);
        if (info == null)
            return null;

        return ListLabeler.yip(info, GetFormatter(isBefore));
    }

    private static ListNumberTracker FindTracker(Bookmark bookmark, Paragraph paragraph)
    {
        List<Field> fieldList = GetListNumFields(paragraph);

        // The order of priority is: the field whose fevu() nodes hold the bookmark start, then the
        // paragraph's own list label, then a field starting inside the bookmark, then the
        // paragraph's first LISTNUM field. A null bookmark skips both bookmark lookups.
        return GetTracker(FindFieldContainingBookmark(bookmark, fieldList)) ??
            paragraph.ListLabel.fget() ??
            GetTracker(FindFieldInsideBookmark(bookmark, fieldList)) ??
            GetTracker(GetFirst(fieldList));
    }

    private static ListNumberTracker GetTracker(Field field)
    {
        return field == null ? null : FieldHelper.ayoj(field);
    }

    private static ListNumberTracker GetListNumTracker(Paragraph paragraph)
    {
        return GetTracker(GetFirstListNumField(paragraph));
    }

    private static Field GetFirstListNumField(Paragraph paragraph)
    {
        return GetFirst(DocumentVisitor2.akef(paragraph, false, new FieldType[] { FieldType.FieldListNum }));
    }

    private static Field GetFirst(IList<Field> fieldList)
    {
        // An empty list yields null rather than an index error.
        if (fieldList.Count == 0)
            return null;

        return fieldList[0];
    }

    private static Field FindFieldContainingBookmark(Bookmark bookmark, List<Field> fields)
    {
        if (fields.Count == 0)
            return null;
        if (bookmark == null)
            return null;

        foreach (Field field in fields)
        {
            if (NodeCollector.Collect(field.fevu(), new NodeType[] { NodeType.BookmarkStart }).Contains(bookmark.BookmarkStart))
                return field;
        }

        return null;
    }

    private static Field FindFieldInsideBookmark(Bookmark bookmark, List<Field> fields)
    {
        if (fields.Count == 0)
            return null;
        if (bookmark == null)
            return null;

        // The field starts inside the bookmark are gathered once. The first field, in list order,
        // whose start is among them wins.
        IList<Node> startMarkers = NodeCollector.Collect(bookmark.fchn(), new NodeType[] { NodeType.FieldStart });

        foreach (Field field in fields)
        {
            if (startMarkers.Contains(field.Start))
                return field;
        }

        return null;
    }

    private static List<Field> GetListNumFields(Paragraph paragraph)
    {
        return DocumentVisitor2.akef(paragraph, false, new FieldType[] { FieldType.FieldListNum });
    }

    private static INumberFormatter GetFormatter(bool isBefore)
    {
        // isBefore selects the shared NoOpUpdater; otherwise ListLabeler.yip receives null.
        return isBefore ? NoOpUpdater.Instance : null;
    }

    /// <summary>
    /// A singleton with a private constructor; it declares no members besides Instance.
    /// </summary>
    private sealed class NoOpUpdater : INumberFormatter
    {
        private NoOpUpdater()
        {
        }

        internal static readonly INumberFormatter Instance = new NoOpUpdater();
    }

    private sealed class FieldMarkerFilter : NodeRemoverBase
    {
        private FieldSeparator current;
        private readonly FieldSeparator begin;
        private readonly FieldEnd end;

        /// <summary>
        /// The base class receives the separator and end node types to filter on, and this instance
        /// keeps the markers of one field.
        /// </summary>
        internal FieldMarkerFilter(FieldSeparator beginMarker, FieldEnd endMarker)
            : base(new[] { NodeType.FieldSeparator, NodeType.FieldEnd })
        {
            begin = beginMarker;
            end = endMarker;
        }
    }
}
