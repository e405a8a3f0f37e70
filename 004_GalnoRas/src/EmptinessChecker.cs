/// <summary>
/// Reports whether a drawing element holds any content. Check builds a fresh visitor for each call,
/// starting from "empty", and passes it to the element's Accept. Any of the node kinds overridden
/// here, such as styled text, shapes, bookmarks, fields, text elements and positioned layout items,
/// clears the flag. Node kinds without an override in this class leave the flag unchanged.
/// </summary>
internal sealed class EmptinessChecker : NodeVisitor
{
    private bool _isEmpty;

    private EmptinessChecker()
    {
        _isEmpty = true;
    }

    public static bool Check(DrawingElement2 element)
    {
        EmptinessChecker checker = new EmptinessChecker();
        element.Accept(checker);
        return checker._isEmpty;
    }

    public override void Visit(StyledText node)
    {
        MarkNotEmpty();
    }

    public override void Visit(AnnotationShape node)
    {
        MarkNotEmpty();
    }

    public override void Visit(DrawingShape node)
    {
        MarkNotEmpty();
    }

    public override void Visit(BookmarkAnchor node)
    {
        MarkNotEmpty();
    }

    public override void Visit(FieldNode node)
    {
        MarkNotEmpty();
    }

    public override void Visit(TextElement2 node)
    {
        MarkNotEmpty();
    }

    public override void Visit(TextLayoutItem node)
    {
        MarkNotEmpty();
    }

    public override void Visit(PositionedItem node)
    {
        MarkNotEmpty();
    }

    public override void Visit(PositionedLayoutElement node)
    {
        MarkNotEmpty();
    }

    private void MarkNotEmpty()
    {
        _isEmpty = false;
    }
}
