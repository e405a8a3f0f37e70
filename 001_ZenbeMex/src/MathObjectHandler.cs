/*
 * Abstract base for handlers that each report a MathObjectType. It shares one static table of
 * default attribute values keyed by numeric ids, and GetDefaultProperties returns that table to
 * the inherited attribute lookup. It also decides which nodes count as arguments. By default a
 * handler is a math root and a leaf. In that case IsArgumentNode accepts only OfficeMath nodes
 * whose handler reports Argument, while subclasses returning false from IsMathRoot accept any
 * inline content instead.
 */
using ZenbeMex.Math;
using ZenbeMex.Markup;



internal abstract class MathObjectHandler : AttributeContainer
{
    /// <summary>
    /// Runs once, before the first use of the type, so every handler sees the same defaults. Values
    /// mix enums, characters, booleans and integers, so whoever reads an id must expect the type
    /// stored under it here.
    /// </summary>
    static MathObjectHandler()
    {
        defaultProperties = new PropertyCollection2();
        defaultProperties.SetAttribute(15010, OfficeMathJustification.CenterGroup);
        defaultProperties.SetAttribute(15030, VerticalPosition.Bottom);
        defaultProperties.SetAttribute(15040, '̂');
        defaultProperties.SetAttribute(15050, false);
        defaultProperties.SetAttribute(15060, false);
        defaultProperties.SetAttribute(15070, false);
        defaultProperties.SetAttribute(15080, false);
        defaultProperties.SetAttribute(15090, false);
        defaultProperties.SetAttribute(15100, false);
        defaultProperties.SetAttribute(15110, false);
        defaultProperties.SetAttribute(15120, false);
        defaultProperties.SetAttribute(15130, false);
        defaultProperties.SetAttribute(15140, false);
        defaultProperties.SetAttribute(15170, false);
        defaultProperties.SetAttribute(15160, true);
        defaultProperties.SetAttribute(15180, '(');
        defaultProperties.SetAttribute(15190, ')');
        defaultProperties.SetAttribute(15200, '│');
        defaultProperties.SetAttribute(15210, false);
        defaultProperties.SetAttribute(15220, PictureAlignment.Centered);
        defaultProperties.SetAttribute(15270, BorderStyle.Single);
        defaultProperties.SetAttribute(15260, 0);
        defaultProperties.SetAttribute(15230, HorizontalAlignment2.Center);
        defaultProperties.SetAttribute(15240, false);
        defaultProperties.SetAttribute(15250, false);
        defaultProperties.SetAttribute(15290, VerticalPosition.Bottom);
        defaultProperties.SetAttribute(15300, LabelAlignment.Top);
        defaultProperties.SetAttribute(15280, '⏟');
        defaultProperties.SetAttribute(15310, true);
        defaultProperties.SetAttribute(15320, false);
        defaultProperties.SetAttribute(15330, false);
        defaultProperties.SetAttribute(15450, false);
        defaultProperties.SetAttribute(15340, false);
        defaultProperties.SetAttribute(15460, BarStyle.Bar);
        defaultProperties.SetAttribute(15470, false);
        defaultProperties.SetAttribute(15480, 0);
        defaultProperties.SetAttribute(15490, BorderStyle.Single);
        defaultProperties.SetAttribute(15500, 0);
        defaultProperties.SetAttribute(15510, PendingMathKind.Undefined);
        defaultProperties.SetAttribute(15520, false);
        defaultProperties.SetAttribute(15530, false);
        defaultProperties.SetAttribute(15045, '∫');
        defaultProperties.SetAttribute(15540, false);
        defaultProperties.SetAttribute(15550, false);
    }

    protected MathObjectHandler() { }

    /// <summary>
    /// IsArgumentNode calls this on the handler of another OfficeMath node to decide whether it is
    /// an argument.
    /// </summary>
    internal abstract MathObjectType GetMathObjectType();

    /// <summary>
    /// The result depends on the handler's IsMathRoot, not on node alone, so the same node can
    /// count as an argument for one handler and not for another.
    /// </summary>
    internal virtual bool IsArgumentNode(ZenbeMex.Node node)
    {
        bool result;
        if (IsMathRoot())
            result = node.NodeType == ZenbeMex.NodeType.OfficeMath && ((OfficeMath)node).GetHandler().GetMathObjectType() == MathObjectType.Argument;
        else
            result = IsInlineNode(node);
        return result;
    }


    /// <summary>
    /// OfficeMath counts as inline only when its handler is a leaf, and a structured document tag
    /// only at inline level. The listed markers, shapes, runs and fields always count, and any
    /// other node type never does.
    /// </summary>
    internal static bool IsInlineNode(ZenbeMex.Node node)
    {

        switch ((node).NodeType)
        {
            case (ZenbeMex.NodeType.OfficeMath):
                return ((OfficeMath)node).GetHandler().IsLeaf();
            case ZenbeMex.NodeType.BookmarkStart:
            case ZenbeMex.NodeType.BookmarkEnd:
            case ZenbeMex.NodeType.EditableRangeStart:
            case ZenbeMex.NodeType.EditableRangeEnd:
            case ZenbeMex.NodeType.MoveFromRangeStart:
            case ZenbeMex.NodeType.MoveFromRangeEnd:
            case ZenbeMex.NodeType.MoveToRangeStart:
            case ZenbeMex.NodeType.MoveToRangeEnd:
            case ZenbeMex.NodeType.GroupShape:
            case ZenbeMex.NodeType.Shape:
            case ZenbeMex.NodeType.Comment:
            case ZenbeMex.NodeType.Footnote:
            case ZenbeMex.NodeType.Run:
            case ZenbeMex.NodeType.FieldStart:
            case ZenbeMex.NodeType.FieldSeparator:
            case ZenbeMex.NodeType.FieldEnd:
            case ZenbeMex.NodeType.FormField:
            case ZenbeMex.NodeType.SpecialChar:
            case ZenbeMex.NodeType.SmartTag:
            case ZenbeMex.NodeType.CommentRangeStart:
            case ZenbeMex.NodeType.CommentRangeEnd:
                return true;
            case ZenbeMex.NodeType.StructuredDocumentTag:
                return ((StructuredDocumentTag)node).Level == MarkupLevel.Inline;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns the one shared instance, so a change made through it would reach every handler.
    /// </summary>
    protected override AttributeContainer GetDefaultProperties()
    {
        return defaultProperties;
    }

    /// <summary>
    /// True by default; IsArgumentNode then requires OfficeMath argument nodes.
    /// </summary>
    internal virtual bool IsMathRoot()
    {
        return true;
    }

    /// <summary>
    /// True by default; IsInlineNode reads this to accept a nested OfficeMath as inline content.
    /// </summary>
    internal virtual bool IsLeaf()
    {
        return true;
    }

    /// <summary>
    /// Assigned only in the static constructor, which runs before any instance can call
    /// GetDefaultProperties.
    /// </summary>
    private static readonly AttributeContainer defaultProperties;
}
