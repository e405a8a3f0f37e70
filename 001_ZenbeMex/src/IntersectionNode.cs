/*
 * Renders an intersection by calling the visitor's start hook, rendering each term of the
 * ColumnNode expression in order, then its end hook; any other Expression type makes the cast
 * throw.
 */
#pragma warning disable 1591

internal sealed class IntersectionNode : LayoutNode3
{
    internal IntersectionNode(LayoutEntity context) : base(context)
    {
    }

    internal override void Render(LayoutVisitor visitor)
    {
        ColumnNode intersectionExpr = (ColumnNode)Expression;

        visitor.VisitIntersectionStart(this);

        foreach (ColumnNode expr in intersectionExpr.Terms)
            new NodeRenderer(expr).Render(visitor);

        visitor.VisitIntersectionEnd(this);
    }
}

#pragma warning restore 1591
