/*
 * Tokenizes a node tree into a string for document comparison: the base filter walks the nodes,
 * asking DecideNodeAction what to do with each one and GetNodeToken or GetCompositeToken what text
 * stands for it. A field is kept as one start token, with its code and result skipped, and tables,
 * shapes, footnotes and comments nested below the root collapse into one token each. An optional
 * NodeRange limits the walk, which makes mIsInsideRange and mFieldDepth state that depends on
 * nodes arriving in document order. Comments and tables get numbered tokens from ids held in the
 * shared ComparerOptions, so equal content in both compared documents yields equal tokens.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Comparing;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

internal sealed class ComparisonNodeFilter : NodeFilterBase2
{
    /// <summary>
    /// Null when the whole root is tokenized; otherwise the boundaries that switch mIsInsideRange
    /// on and off, and MoveRangePastNode can replace it.
    /// </summary>
    private NodeRange mRange;
    private readonly ComparerOptions mOptions;
    /// <summary>
    /// Built lazily by GetCommentHashes and reused for every comment token this filter produces.
    /// </summary>
    private ChangeList mCommentHashes;
    /// <summary>
    /// Count of open fields; only the outermost FieldStart is visited, and every node is skipped
    /// while this is above zero.
    /// </summary>
    private int mFieldDepth;
    /// <summary>
    /// Starts true for the unranged constructors and false for the ranged one, so that nodes before
    /// the range start are skipped.
    /// </summary>
    private bool mIsInsideRange;

    internal ComparisonNodeFilter(Node root, ComparerOptions options) : base(root)
    {
        mIsInsideRange = true;
        mRange = null;
        mOptions = options;
        Initialize();
    }

    internal ComparisonNodeFilter(List<Node> nodes, ComparerOptions options) : base(nodes)
    {
        mIsInsideRange = true;
        mRange = null;
        mOptions = options;
        Initialize();
    }

    internal ComparisonNodeFilter(Node root, NodeRange range, ComparerOptions options) : base(root)
    {
        mIsInsideRange = false;
        mRange = range;
        mOptions = options;
        Initialize();
    }

    /// <summary>
    /// Called once per node in walk order, because the range and field state set for one node
    /// decides the action for the nodes after it.
    /// </summary>
    internal override NodeAction DecideNodeAction(Node node)
    {
        // Entering the range: when the start point is not inside, its node is skipped, but the
        // nodes after it are still visited.
        if (mRange != null && node == mRange.StartPoint().GetNode())
        {
            mIsInsideRange = true;
            if (!mRange.IsStartInside())
                return NodeAction.SkipNode;
            return NodeAction.Visit;
        }

        // The end node itself is still visited, and everything after it is skipped.
        if (mRange != null && node == mRange.EndPoint().GetNode())
        {
            mIsInsideRange = false;
            return NodeAction.Visit;
        }

        if (!mIsInsideRange)
            return NodeAction.SkipNode;

        if (node.NodeType == NodeType.FieldStart)
        {
            // A FieldEnd met without its FieldStart, for example when a range begins inside a
            // field, can drive the depth below zero; resetting keeps the next start counted as
            // outermost.
            if (mFieldDepth < 0)
                mFieldDepth = 0;
            mFieldDepth++;
            if (mFieldDepth == 1 && !IsIgnored(node))
                return NodeAction.Visit;
            return NodeAction.SkipNode;
        }

        if (node.NodeType == NodeType.FieldEnd)
        {
            mFieldDepth--;
            return NodeAction.SkipNode;
        }

        // Everything between a visited FieldStart and its FieldEnd, both field code and result, is
        // left out of the tokens.
        if (mFieldDepth > 0)
            return NodeAction.SkipNode;

        // Ignored tables, footnotes and comments drop their whole content, not just their own
        // token.
        if (IsIgnored(node))
            return NodeAction.SkipSubtree;

        switch (node.NodeType)
        {
            case NodeType.SpecialChar:
                return NodeAction.Visit;
            case NodeType.Comment:
                // A comment below the root becomes one numbered token (see GetNodeToken) instead
                // of its text; when the comment is the root, its content is walked.
                if (node != GetRootNode())
                    return NodeAction.VisitAsWhole;
                break;
            case NodeType.SmartTag:
                return NodeAction.SkipNode;
            case NodeType.Table:
            case NodeType.Footnote:
            case NodeType.OfficeMath:
                if (node != GetRootNode())
                    return NodeAction.VisitAsWhole;
                break;
            case NodeType.StructuredDocumentTagRangeStart:
            case NodeType.StructuredDocumentTagRangeEnd:
                return NodeAction.VisitAsWhole;
            case NodeType.StructuredDocumentTag:
                // As the root the tag's content is walked; below the root only text or date
                // controls yield a token, and other tags are skipped while their children are
                // still visited.
                if (node == GetRootNode())
                    return NodeAction.Visit;
                if (FieldContentMerger.IsTextOrDateControl((StructuredDocumentTag)node))
                    return NodeAction.VisitAsWhole;
                return NodeAction.SkipNode;
            case NodeType.GroupShape:
            case NodeType.Shape:
                if (node != GetRootNode())
                    return NodeAction.VisitAsWhole;
                break;
            case NodeType.HeaderFooter:
                // Headers and footers of a tokenized section add nothing; only a header or footer
                // given as the root is walked.
                if (node != GetRootNode())
                    return NodeAction.SkipSubtree;
                break;
            case NodeType.Body:
                // This changes the document: the body gets its minimum content and, if it ends in
                // something other than a paragraph (for example a table), a new empty paragraph is
                // appended.
                Body body = (Body)node;
                body.EnsureMinimum();
                if (body.LastChild.NodeType != NodeType.Paragraph)
                    body.AppendChild(new Paragraph(body.Document));
                break;
        }

        return NodeAction.Visit;
    }

    protected override string GetNodeToken(Node node)
    {
        switch (node.NodeType)
        {
            case NodeType.Table:
                {
                    // A root table is walked like ordinary content, so it gets no table marker of
                    // its own.
                    if (node == GetRootNode())
                        return GetDefaultToken(node);
                    Table table = (Table)node;
                    if (mOptions.TableTextIds.Contains(table.GetText()))
                    {
                        int tableId = mOptions.TableTextIds[table.GetText()];
                        return CharClassifier2.OffsetChar('\uEC00', tableId, 1536);
                    }
                    return CharClassifier2.MarkerEC00;
                }
            case NodeType.Shape:
                if (((ShapeBase)node).ShapeType != ShapeType.TextBox)
                    return CharClassifier2.MarkerE019;
                return CharClassifier2.MarkerE025;
            case NodeType.GroupShape:
                return CharClassifier2.MarkerE019;
            case NodeType.SmartTag:
                return CharClassifier2.MarkerE008;
            case NodeType.StructuredDocumentTagRangeStart:
                return CharClassifier2.MarkerE023;
            case NodeType.StructuredDocumentTagRangeEnd:
                return CharClassifier2.MarkerE024;
            case NodeType.StructuredDocumentTag:
                return CharClassifier2.MarkerE018;
            case NodeType.System:
                if (node is SystemBlockMarker)
                {
                    if (((SystemBlockMarker)node).GetMarkupInfo().Level != MarkupLevel.Inline)
                        return CharClassifier2.MarkerE023;
                    return CharClassifier2.MarkerE021;
                }
                if (!(node is SystemInlineMarker))
                    return GetDefaultToken(node);
                if (((SystemInlineMarker)node).Level != MarkupLevel.Inline)
                    return CharClassifier2.MarkerE024;
                return CharClassifier2.MarkerE022;
            case NodeType.OfficeMath:
                return CharClassifier2.MarkerE010;
            case NodeType.Comment:
                {
                    Comment comment = (Comment)node;
                    // The comment id comes from the hash of the comment's text, so comments with
                    // equal text share a token, and its range start and end markers use the same
                    // id.
                    int commentId = mOptions.GetCommentId(GetCommentHashes()[comment.Id]);
                    return CharClassifier2.OffsetChar('\uE200', commentId, 512);
                }
            case NodeType.CommentRangeStart:
                {
                    CommentRangeStart rangeStart = (CommentRangeStart)node;
                    int commentId = mOptions.GetCommentId(GetCommentHashes()[rangeStart.Id]);
                    return CharClassifier2.OffsetChar(node.GetNodeKind() == NodeKind5.Primary ? '\uE400' : '\uE800', commentId, 512);
                }
            case NodeType.CommentRangeEnd:
                {
                    CommentRangeEnd rangeEnd = (CommentRangeEnd)node;
                    int commentId = mOptions.GetCommentId(GetCommentHashes()[rangeEnd.Id]);
                    return CharClassifier2.OffsetChar(node.GetNodeKind() == NodeKind5.Primary ? '\uE600' : '\uEA00', commentId, 512);
                }
            case NodeType.Footnote:
                return CharClassifier2.MarkerE014;
            case NodeType.FieldStart:
                return CharClassifier2.MarkerE013;
            case NodeType.FieldEnd:
                return CharClassifier2.MarkerEnd;
            default:
                return GetDefaultToken(node);
        }
    }

    /// <summary>
    /// Fallback for nodes with no specific marker: absolute position tabs and the special token
    /// character get fixed markers, and any other node contributes its own text.
    /// </summary>
    private static string GetDefaultToken(Node node)
    {
        if (node is AbsolutePositionTab)
            return CharClassifier2.MarkerE017;
        if (node.NodeType == NodeType.SpecialChar && ((SpecialChar)node).GetText() == ControlChar.SpecialTokenChar)
            return CharClassifier2.MarkerE020;
        return node.GetText();
    }

    /// <summary>
    /// Covers every comment in the owning document, not only those under the root, and maps each
    /// comment's Id to the hash of its text; the map is built on first use and then kept.
    /// </summary>
    internal ChangeList GetCommentHashes()
    {
        if (mCommentHashes == null)
        {
            mCommentHashes = new ChangeList();
            foreach (Comment comment in GetRootNode().Document.GetChildNodes(NodeType.Comment, true))
                mCommentHashes[comment.Id] = comment.GetText().GetHashCode();
        }
        return mCommentHashes;
    }

    /// <summary>
    /// When the given node directly precedes the range start, the range is rebuilt to start at that
    /// node while keeping the same end; with no range nothing changes.
    /// </summary>
    internal void MoveRangePastNode(Node node)
    {
        if (mRange == null)
            return;

        if (object.Equals(node.NextSibling, mRange.StartPoint().GetNode()))
            mRange = new NodeRange(node, mRange.EndPoint().GetNode());
    }

    protected override string GetCompositeToken(CompositeNode node)
    {
        if (node.NodeType == NodeType.Paragraph)
        {
            Paragraph paragraph = (Paragraph)node;
            // A section-ending paragraph gives MarkerE00F unless its section is the last child, in
            // which case it gives MarkerEnd.
            if (paragraph.IsEndOfSection)
            {
                if (!paragraph.ParentSection.IsLastChild())
                    return CharClassifier2.MarkerE00F;
                return CharClassifier2.MarkerEnd;
            }

            // Cell-ending paragraphs give MarkerE004 when a cell, row or table is the root, and
            // MarkerE10D when the cell lies inside larger content.
            if (paragraph.IsEndOfCell)
            {
                if (GetRootNode().NodeType == NodeType.Cell)
                    return CharClassifier2.MarkerE004;
                if (GetRootNode().NodeType == NodeType.Row)
                    return CharClassifier2.MarkerE004;
                if (GetRootNode().NodeType == NodeType.Table)
                    return CharClassifier2.MarkerE004;
                return CharClassifier2.MarkerE10D;
            }

            // The last paragraph directly under a root footnote closes it with MarkerEnd instead
            // of a paragraph marker.
            if (GetRootNode().NodeType == NodeType.Footnote && node.ParentNode == GetRootNode() && node.IsLastChild())
                return CharClassifier2.MarkerEnd;

            if (!paragraph.HasParagraphMark())
                return CharClassifier2.MarkerE10D;
            return CharClassifier2.MarkerE10E;
        }

        if (node.NodeType == NodeType.Row)
            return CharClassifier2.MarkerE003;

        return node.GetTokenText();
    }

    /// <summary>
    /// Tables and comments count as ignored only when their option is set and the target is
    /// Current; footnotes are ignored only when they are auto-numbered and IgnoreFootnotes is set.
    /// </summary>
    private bool IsIgnored(Node node)
    {
        CompareOptions compareOptions = mOptions.CompareOptions;
        switch (node.NodeType)
        {
            case NodeType.Table:
                return compareOptions.IgnoreTables && compareOptions.Target == ComparisonTargetType.Current;
            case NodeType.Footnote:
                return compareOptions.IgnoreFootnotes && ((Footnote)node).IsAuto;
            case NodeType.Comment:
            case NodeType.CommentRangeStart:
            case NodeType.CommentRangeEnd:
                return compareOptions.IgnoreComments && compareOptions.Target == ComparisonTargetType.Current;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns the escaped form of the token buffer that the base class has accumulated.
    /// </summary>
    internal string GetNodeKey()
    {
        return DebugTrace.EscapeBuffer(GetTokenBuffer());
    }
}
