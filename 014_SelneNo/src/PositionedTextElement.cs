/*
 * Lays children out side by side in a row and keeps an index fixed at construction.
 */
using System.Drawing;

internal sealed class PositionedTextElement : StackLayout
{
    private readonly int index;

    public PositionedTextElement(float a, FloatQuad2 b, int c, PageBuilder g) : base(a, b, g)
    {
        index = c;
    }

    public int GetIndex()
    {
        return index;
    }

    public FloatParameterizedNode BuildSnapshot()
    {
        FloatParameterizedNode a = LayoutProvider.GetLayoutEngine().CreateNode(this);

        AddChild(a);

        return a;
    }

    /// <summary>
    /// X is read before base.AddChild, so SumWidths excludes the new box: a content left of 10 and
    /// existing widths of 30 and 20 place it at 60. Y is the content top plus the box's own height,
    /// read from bounds fetched again after adding.
    /// </summary>
    public override LayoutBox AddChild(LayoutBox a)
    {
        RectangleF b = GetContentBounds();
        float c = b.X + SumWidths();
        LayoutBox g = base.AddChild(a);

        b = GetContentBounds();
        g.SetLocation(new PointF(c, b.Y + g.GetSize().Height));

        return g;
    }

    /// <summary>
    /// Returns the height of the tallest child, or 0 when there are no children.
    /// </summary>
    public override float ComputeHeight()
    {
        float a = 0;

        foreach (LayoutBox c in this)
        {
            a = c.GetSize().Height > a ? c.GetSize().Height : a;
        }

        return a;
    }
}
