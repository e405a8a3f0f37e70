/*
 * Walks a node tree or range and decides for each node whether to descend, skip or record it, so
 * find and replace sees only text it may match. ClassifyNode returns the traversal action.
 * Header/footer, comment, shape and structured-tag nodes other than the start node are added to a
 * list instead of being entered as text. Fields are tracked with a stack so options can drop field
 * results or field codes. Composite nodes end with marker strings, and ProcessTextNode records the
 * absolute offsets of control characters in the produced text.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Markup;
using ZenbeMex.Replacing;

/// <summary>
/// Traverses the document, collecting the nodes and text that find and replace works on.
/// </summary>
internal sealed class ReplaceNodeCollector : NodeFilterBase2
{
    internal ReplaceNodeCollector(Node firstNode, FindReplaceOptions options) : base(firstNode)
    {
        this.mOptions = options;
        Initialize();
    }

    internal ReplaceNodeCollector(NodeRange range, Node firstNode, FindReplaceOptions options) : base(range, firstNode)
    {
        this.mOptions = options;
        Initialize();
    }

    /// <summary>
    /// Marks a paragraph break.
    /// </summary>
    private static readonly string ParagraphBreak = '\uE00D'.ToString();

    /// <summary>
    /// Marks the end of a section.
    /// </summary>
    private static readonly string EndOfSection = '\uE00F'.ToString();

    /// <summary>
    /// Marks the end of a cell.
    /// </summary>
    private static readonly string EndOfCell = '\uE010'.ToString();

    /// <summary>
    /// Text of a shape or group shape node.
    /// </summary>
    private static readonly string ShapeMarker = '\uE019'.ToString();

    /// <summary>
    /// Offsets of these characters in processed text are recorded. ShapeMarker is not among them,
    /// so shape markers are not tracked. \x000B and \x000C are the vertical tab and form-feed
    /// characters.
    /// </summary>
    private static readonly char[] ControlChars = new[]
    {
        '\uE00D',
        '\uE00F',
        '\uE010',
        '\x000B',
        '\x000C',
    };

    internal override NodeAction ClassifyNode(Node node)
    {
        switch (node.NodeType)
        {
            // Tables and rows are never entered, so this walk collects no text inside them.
            case NodeType.Table:
            case NodeType.Row:
                return NodeAction.SkipSubtreeAndVisitNext;

            case NodeType.HeaderFooter:
            case NodeType.Comment:
                // The node the walk started from is entered like ordinary content; any other such
                // node is only recorded and its content skipped.
                if (ReferenceEquals(node, GetStartNode()))
                    return GetDefaultAction(node);

                CollectedNodes().Add(node);
                return NodeAction.VisitNextSibling;

            case NodeType.FieldStart:
            case NodeType.FieldSeparator:
                // Pushing both starts and separators lets IsInFieldCode tell code (a start on top)
                // from result (a separator on top).
                this.mFieldStack.Push(node);
                return NodeAction.VisitNextSibling;

            case NodeType.FieldEnd:
                if (IsInField())
                {
                    // When the popped node is a separator and a node remains below it, that start
                    // is popped too. For example, [start, separator] becomes empty and [start1,
                    // start2, separator2] becomes [start1], while a field with no separator loses
                    // only its start.
                    Node fldStart = this.mFieldStack.Pop();

                    if (this.mFieldStack.Count > 0 && fldStart.NodeType == NodeType.FieldSeparator)
                        this.mFieldStack.Pop();
                }

                return NodeAction.VisitNextSibling;

            case NodeType.Shape:
                // The start shape, and floating shapes under the legacy-order option, are treated
                // as ordinary content. Other shapes are recorded, and their children are visited
                // unless IgnoreShapes is set.
                if (ReferenceEquals(node, GetStartNode()) || (this.mOptions.UseLegacyOrder && ((Shape)node).IsFloatingShape()))
                    return GetDefaultAction(node);

                CollectedNodes().Add(node);
                if (!this.mOptions.IgnoreShapes)
                    return NodeAction.VisitChildren;

                return NodeAction.VisitNextSibling;

            case NodeType.StructuredDocumentTag:
            {
                StructuredDocumentTag sdt = (StructuredDocumentTag)node;
                // Only inline and block levels are handled; tags at any other level are skipped
                // together with their content.
                if (!IsSupportedLevel(sdt.Level))
                    return NodeAction.SkipSubtreeAndVisitNext;

                if (this.mOptions.IgnoreStructuredDocumentTags || ReferenceEquals(node, GetStartNode()))
                    return GetDefaultAction(node);

                CollectedNodes().Add(node);
                return NodeAction.VisitNextSibling;
            }

            case NodeType.Footnote:
                // Footnote and OfficeMath content is processed unless the matching ignore option
                // is set. OfficeMath is also passed over when there are no options.
                if (!this.mOptions.IgnoreFootnotes)
                    return NodeAction.ProcessChildren;
                return NodeAction.VisitNextSibling;

            case NodeType.OfficeMath:
                if (this.mOptions != null && !this.mOptions.IgnoreOfficeMath)
                    return NodeAction.ProcessChildren;
                else
                    return NodeAction.VisitNextSibling;

            case NodeType.FormField:
            case NodeType.SpecialChar:
                return NodeAction.VisitNextSibling;

            default:
                return GetDefaultAction(node);
        }
    }

    protected override string GetNodeMarker(Node node)
    {
        switch (node.NodeType)
        {
            case NodeType.GroupShape:
            case NodeType.Shape:
                return ShapeMarker;

            default:
                return base.GetNodeMarker(node);
        }
    }

    /// <summary>
    /// The tests run in order, and the first match skips the node with its subtree. With no
    /// options, or with none matching, children are processed. The revision checks apply only to
    /// nodes implementing IHeaderFooterPair.
    /// </summary>
    private NodeAction GetDefaultAction(Node node)
    {
        if (this.mOptions != null)
        {
            if (mOptions.IgnoreFields && IsInField())
                return NodeAction.SkipSubtreeAndVisitNext;
            if (mOptions.IgnoreFieldCodes && IsInFieldCode())
                return NodeAction.SkipSubtreeAndVisitNext;
            if (mOptions.IgnoreDeleted && node is IHeaderFooterPair && ((IHeaderFooterPair)node).GetDeleteRevision() != null)
                return NodeAction.SkipSubtreeAndVisitNext;
            if (mOptions.IgnoreInserted && node is IHeaderFooterPair && ((IHeaderFooterPair)node).GetInsertRevision() != null)
                return NodeAction.SkipSubtreeAndVisitNext;
        }

        return NodeAction.ProcessChildren;
    }

    /// <summary>
    /// Gets a value indicating whether the SDT with the specified level is processed.
    /// </summary>
    private static bool IsSupportedLevel(MarkupLevel level)
    {
        return level == MarkupLevel.Inline || level == MarkupLevel.Block;
    }

    protected override string GetCompositeMarker(CompositeNode node)
    {
        switch (node.NodeType)
        {
            case NodeType.Paragraph:
                Paragraph para = (Paragraph)node;
                // The end-of-section test comes before the end-of-cell test, and the last section
                // ends with a plain paragraph break rather than the section marker.
                if (para.IsEndOfSection)
                    return para.ParentSection.IsLastSection() ? ParagraphBreak : EndOfSection;

                if (para.IsEndOfCell)
                    return EndOfCell;

                return ParagraphBreak;

            case NodeType.GroupShape:
            case NodeType.Shape:
                return ShapeMarker;

            default:
                return node.GetEndMarker();
        }
    }

    protected override void ProcessTextNode(int offsetStart, Node sourceNode, string text)
    {
        base.ProcessTextNode(offsetStart, sourceNode, text);

        // Indexes found in the node's text are shifted by offsetStart; for example, a control
        // character at index 2 of text starting at offset 10 is recorded as 12.
        int index = text.IndexOfAny(ControlChars, 0);
        while (index != -1)
        {
            PositionTracker().Add(index + offsetStart);
            index = text.IndexOfAny(ControlChars, index + 1);
        }
    }

    /// <summary>
    /// The nodes collected during the traversal.
    /// </summary>
    internal List<Node> CollectedNodes()
    {
        return this.mNodeList;
    }

    /// <summary>
    /// Returns true if the current node is inside a field.
    /// </summary>
    private bool IsInField()
    {
        return this.mFieldStack.Count > 0;
    }

    /// <summary>
    /// Returns true if the current node is contained in a field code.
    /// </summary>
    private bool IsInFieldCode()
    {
        // True while the innermost open field has not yet reached its separator.
        return IsInField() && this.mFieldStack.Peek().NodeType == NodeType.FieldStart;
    }

    /// <summary>
    /// Provides options that control behavior of Find and Replace.
    /// </summary>
    private readonly FindReplaceOptions mOptions;

    /// <summary>
    /// Holds the header/footer, comment, shape and tag nodes that were recorded instead of being
    /// walked as text.
    /// </summary>
    private readonly List<Node> mNodeList = new List<Node>();

    /// <summary>
    /// Holds the field start and separator nodes of the fields being traversed.
    /// </summary>
    private readonly Stack<Node> mFieldStack = new Stack<Node>();

    /// <summary>
    /// Holds absolute offsets in the order they were found, filled by ProcessTextNode.
    /// </summary>
    private readonly IntList mPositions = new IntList();

    /// <summary>
    /// Positions of the control characters found in the text.
    /// </summary>
    internal IntList PositionTracker()
    {
        return this.mPositions;
    }
}
