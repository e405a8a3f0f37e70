/*
 * Presents a paragraph through IParagraphSource2: its level, its heading text with any list label,
 * a bookmark placed around its visible content, and a detached copy of its list label. The content
 * range is found lazily, once, by EnsureRange. It walks forward from the start node and backward
 * from the end node, skipping field code, whitespace-only runs and non-inline shapes. The runs
 * where visible text begins and ends are passed to TrimRun. Both the bookmark and the heading-text
 * members rely on that cached range.
 */
using System;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;

internal sealed partial class NumberedParagraph : IParagraphSource2
{
    /// <summary>
    /// Cached result of EnsureRange; it may stay null after resolution.
    /// </summary>
    private NodeRange range;

    /// <summary>
    /// Kept separately because a null range is a valid resolved result, so null cannot mean "not
    /// yet computed".
    /// </summary>
    private bool isRangeResolved;

    private readonly Paragraph paragraph;

    private readonly int level;

    /// <summary>
    /// Bounds of the content search; FindStart walks from startNode toward endNode and FindEnd
    /// walks the other way.
    /// </summary>
    private readonly Node endNode;
    private readonly Node startNode;

    private readonly bool includesBoundary;

    internal NumberedParagraph(Paragraph itemValue, NodeRange3 props)
    {
        this.paragraph = itemValue;

        this.level = props.GetDepth();
        this.includesBoundary = props.IncludesBoundary();

        this.startNode = props.GetStartNode();
        this.endNode = props.GetEndNode();

        // When props is default, missing bounds stay null, so the search finds nothing and
        // EnsureRange falls back to the paragraph-level checks.
        if (!props.IsDefault())
        {
            if (this.startNode == null)
                this.startNode = itemValue.fcoc();

            if (this.endNode == null)
                this.endNode = itemValue.fcod();
        }
    }

    /// <summary>
    /// Control chars vertical alignment.
    /// </summary>
    private static readonly int[] ControlCharAlignments = new[] { 30, 40 };

    /// <summary>
    /// Wraps the resolved content in a new bookmark and returns its range, or returns null when the
    /// paragraph has no content range.
    /// </summary>
    NodeRange IParagraphSource2.cczr(string bookmarkName)
    {
        NodeRange range = this.GetRange();
        if (range == null)
            return null;

        BookmarkStart startBookmark = new BookmarkStart(this.GetDocument(), bookmarkName);
        BookmarkEnd endBookmark = new BookmarkEnd(this.GetDocument(), bookmarkName);

        // A paragraph start point comes from the whole-paragraph fallback range, so both markers
        // are appended at the paragraph's end.
        if (range.StartPoint().dczu().NodeType == NodeType.Paragraph)
        {
            ((Paragraph)range.StartPoint().dczu()).AppendChild(startBookmark);
            ((Paragraph)range.StartPoint().dczu()).AppendChild(endBookmark);
        }
        else
        {
            // Otherwise each marker is placed relative to the ancestor of the boundary node that
            // sits directly in a paragraph.
            InsertBookmarkStart(range.StartPoint().dczu(), startBookmark);
            InsertBookmarkEnd(range.EndPoint().dczu(), endBookmark);
        }

        return Bookmark.fchi(startBookmark, endBookmark);
    }

    /// <summary>
    /// Recurses upward until the node's parent is a paragraph, so a boundary nested in an inline
    /// container still gets a paragraph-level marker.
    /// </summary>
    private static void InsertBookmarkStart(Node node, BookmarkStart startBookmark)
    {
        if (node.ParentNode.NodeType == NodeType.Paragraph)
            node.fgzc(startBookmark);
        else
            InsertBookmarkStart(node.ParentNode, startBookmark);
    }

    private static void InsertBookmarkEnd(Node node, BookmarkEnd endBookmark)
    {
        if (node.ParentNode.NodeType == NodeType.Paragraph)
            node.fgzb(endBookmark);
        else
            InsertBookmarkEnd(node.ParentNode, endBookmark);
    }

    int IParagraphSource2.cczr()
    {
        return this.level;
    }

    bool IParagraphSource2.OmitPageNumber => false;

    Paragraph IParagraphSource2.fjwb => this.paragraph;

    /// <summary>
    /// Returns null for paragraphs that are not list items. Otherwise builds a new paragraph,
    /// holding the trimmed label and its trailing character, and returns the range over those two
    /// runs.
    /// </summary>
    NodeRange IParagraphSource2.cczu()
    {
        if (!this.IsListItem())
            return null;

        Run listLabelRun = new Run(this.GetDocument(),
            this.paragraph.ListLabel.fgfe().Trim(),
            this.amza());

        Paragraph listLabelParagraph = new Paragraph(this.GetDocument());
        listLabelParagraph.ParagraphFormat.Style =
            this.paragraph.fheo(RevisionsView.Final);
        listLabelParagraph.AppendChild(listLabelRun);

        string trailingCharacter;

        // Tab maps to a tab character, while Space and Nothing both map to ControlChar.fcqn. Any
        // other value throws.
        switch (this.paragraph
                            .ListFormat.fgef().TrailingCharacter)
        {
            case ListTrailingCharacter.Tab:
                trailingCharacter = ControlChar.Tab;
                break;

            case ListTrailingCharacter.Space:
            case ListTrailingCharacter.Nothing:
                trailingCharacter = ControlChar.fcqn;
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        Run trailingCharacterRun = new Run(this.GetDocument(), trailingCharacter, this.amza());
        listLabelParagraph.AppendChild(trailingCharacterRun);

        return new NodeRange(listLabelRun, trailingCharacterRun);
    }

    /// <summary>
    /// The is list item.
    /// </summary>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    private bool IsListItem()
    {
        return this.paragraph.fhga();
    }

    /// <summary>
    /// The parse control char vertical alignment.
    /// </summary>
    /// <returns>
    /// The <see cref="OptionalInt"/>.
    /// </returns>
    private OptionalInt GetVerticalAlignment()
    {
        // Yields an empty OptionalInt unless the start node is inline and its properties hold key
        // 50.
        if (!(this.startNode is Inline inlineNode))
            return OptionalInt.byfe;

        if (!inlineNode.ffyk().bfwa(50))
            return OptionalInt.byfe;

        return new OptionalInt((int)inlineNode.ffyk()[50]);
    }

    /// <summary>
    /// Get start and end nodes.
    /// </summary>
    /// <returns>
    /// The <see cref="NodeRange"/>.
    /// </returns>
    private NodeRange GetRange()
    {
        this.EnsureRange();
        return this.range;
    }

    string IParagraphSource2.cczt()
    {
        // Paragraphs at body-text outline level produce no entry text at all.
        if (((OutlineLevel)this.paragraph.fheq(1280, RevisionsView.Final)) == OutlineLevel.BodyText)
        {
            return null;
        }

        var toc = new StringBuilder();

        NodeRange range = this.GetRange() ?? NodeRange.Empty;

        var options = new FeatureFlags3();
        options.UseCaching(false);
        options.UseEncryption(false);
        options.UseCompression(true);

        // Trimming first means whitespace-only content becomes empty, which the trailing-character
        // check below relies on. Vertical tabs are flattened to spaces.
        var paragraphText = ama.adyb(
            range,
            options).Trim().Replace('\v', ' ');

        if (IsListItem())
        {
            toc.Append(this.paragraph.ListLabel.fgfe());
        }

        // Skip trailing char for empty headings.
        if (IsListItem() && !string.IsNullOrEmpty(paragraphText))
        {
            // Example: label "1.", text "Intro" and Tab give "1.\tIntro". Space and Nothing both
            // use a plain space here.
            switch (this.paragraph.ListFormat.fgef().TrailingCharacter)
            {
                case ListTrailingCharacter.Tab:
                    toc.Append(ControlChar.Tab);
                    break;

                case ListTrailingCharacter.Space:
                case ListTrailingCharacter.Nothing:
                    toc.Append(' ');
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        toc.Append(paragraphText);

        return toc.ToString();
    }


    bool IParagraphSource2.fjwc => false;

    bool IParagraphSource2.cczw()
    {
        return true;
    }

    bool IParagraphSource2.cczx()
    {
        return this.includesBoundary;
    }

    /// <summary>
    /// Not supported by this source; both overloads always throw.
    /// </summary>
    int IParagraphSource2.cczy(string itemValue)
    {
       throw new InvalidOperationException();
    }

    int IParagraphSource2.cczy()
    {
        throw new InvalidOperationException();
    }

    private void EnsureRange()
    {
        if (this.isRangeResolved)
        {
            return;
        }

        // The flag is set before any work, so the search runs at most once even when it leaves
        // range null.
        this.isRangeResolved = true;
        var start = this.FindStart();
        var end = this.FindEnd();

        // Uses the non-short-circuit operator, so both searches have already run either way.
        if (start == null | end == null)
        {
            if (!this.IsListItem())
                return;

            if (this.paragraph.ParagraphBreakFont.Hidden)
                return;

            // No fallback range when fgzh is null, the section's fgzi holds, and fcob is false.
            if (this.paragraph.fgzh() == null && this.paragraph.ParentSection.fgzi() && !this.paragraph.fcob())
                return;

            // A visible list item with no content still gets a range covering the paragraph
            // itself, so its label can be bookmarked.
            this.range = new NodeRange(this.paragraph, this.paragraph);
            return;
        }

        // The range of a list item in a field TOC should include only the text of the header.
        if (!this.IsListItem() && IsEmptyRange(start, end))
        {
            // A non-list range that holds only special characters (found when they are ignored) is
            // treated as empty.
            return;
        }

        this.range = new NodeRange(start, end);
    }

    private Node FindStart()
    {
        return FindContentNode(1, this.startNode, this.endNode, false);
    }

    private Node FindEnd()
    {
        return FindContentNode(-1, this.endNode, this.startNode, false);
    }

    /// <summary>
    /// nestingLevel tracks depth inside field code. FieldStart raises it. FieldSeparator lowers it,
    /// and so does a FieldEnd that had no separator. Runs and special characters count only at
    /// level 0, that is, outside field code or in a field's result. Example walking backward over
    /// start, code, separator, result, end: at the end nothing changes, the result is seen at 0,
    /// the separator drops to -1, the code is skipped, and the start returns to 0.
    /// </summary>
    private static Node FindContentNode(int direction, Node begin, Node end, bool ignoreSpecialChars)
    {
        var reachedEnd = false;
        var nestingLevel = 0;
        var node = begin;

        while (node != null && !reachedEnd)
        {
            switch (node.NodeType)
            {
                case NodeType.FieldStart:
                    // Forward walks return a qualifying FieldStart at level 0 as the content
                    // start, before entering the field.
                    if (direction == 1 && IsMatchingField((FieldChar)node, nestingLevel))
                    {
                        return node;
                    }

                    nestingLevel++;
                    break;
                case NodeType.FieldSeparator:
                    nestingLevel--;
                    break;
                case NodeType.FieldEnd:
                {
                    FieldEnd fieldEnd = (FieldEnd)node;
                    if (!fieldEnd.HasSeparator)
                    {
                        // Backward walks accept only separator-less ends, because an end with a
                        // separator is followed by result text seen at level 0.
                        if (direction == -1 && IsMatchingField(fieldEnd, nestingLevel))
                        {
                            return node;
                        }

                        nestingLevel--;
                    }

                    break;
                }
                case NodeType.Run:
                {
                    if (nestingLevel != 0)
                    {
                        break;
                    }

                    Run child = (Run)node;
                    if (child.ffyi())
                    {
                        break;
                    }

                    var num = FindVisibleChar(child.Text, direction);
                    if (num == -1)
                    {
                        break;
                    }

                    // TrimRun receives the index of the first visible character going forward, or
                    // the last one going backward. Example: for "  Hi ", forward gives 2 and
                    // backward gives 3 (passed as 4).
                    TrimRun(child, direction, num);
                    return child;
                }
                case NodeType.SpecialChar:
                {
                    if (ignoreSpecialChars || nestingLevel != 0)
                    {
                        break;
                    }

                    SpecialChar child = (SpecialChar)node;
                    if (child.ffyi() || !IsVisibleChar(child.fils()))
                    {
                        break;
                    }

                    return child;
                }
                case NodeType.Shape:
                {
                    if (!((Shape)node).IsInline)
                        break;

                    return node;
                }
                case NodeType.GroupShape:
                {
                    if (!((GroupShape)node).IsInline)
                        break;

                    return node;
                }
                // Inline math counts as content regardless of field nesting.
                case NodeType.OfficeMath:
                {
                    return node;
                }
            }

            // The end node is itself examined before the loop stops.
            reachedEnd = node == end;
            node = direction == 1 ? node.fgze() : node.fgzd();
        }

        return null;
    }

    private static bool IsMatchingField(FieldChar fieldChar, int nestingLevel)
    {
        return nestingLevel == 0
               && FieldHelper.ayoh(fieldChar.FieldType) && !fieldChar.ffyi();
    }

    private static void TrimRun(Run run, int direction, int index)
    {
        if (direction == 1)
        {
            run.fhpp(index);
        }
        else
        {
            run.fhpq(index + 1);
        }
    }

    /// <summary>
    /// Scans from the first character when direction is 1, or from the last when it is -1. Any
    /// other direction throws. Returns -1 for an empty or all-invisible string.
    /// </summary>
    private static int FindVisibleChar(string itemValue, int direction)
    {
        int num;
        int num2;
        switch (direction)
        {
            case 1:
                num = 0;
                num2 = itemValue.Length;
                break;
            case -1:
                num = itemValue.Length - 1;
                num2 = -1;
                break;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2076829811));
        }

        bool flag = false;

        for (; num != num2; num += direction)
        {
            flag = IsVisibleChar(itemValue[num]);

            if (flag)
            {
                break;
            }
        }

        if (!flag)
        {
            return -1;
        }

        return num;
    }

    /// <summary>
    /// Form feed and U+000E never count as visible. U+2002 counts as visible although it is
    /// whitespace, and all other whitespace does not.
    /// </summary>
    private static bool IsVisibleChar(char ch)
    {
        switch (ch)
        {
            case '\f':
            case '\u000E':
                return false;

            case '\u2002':
                return true;

            default:
                return !char.IsWhiteSpace(ch);
        }
    }

    /// <summary>
    /// Both directions must find non-special content; if either fails, the range counts as empty.
    /// </summary>
    private static bool IsEmptyRange(Node start, Node end)
    {
        if (FindContentNode(1, start, end, true) == null)
        {
            return true;
        }

        if (FindContentNode(-1, end, start, true) == null)
        {
            return true;
        }

        return false;
    }

    private Document GetDocument()
    {
        return this.paragraph.fgza();
    }
}
