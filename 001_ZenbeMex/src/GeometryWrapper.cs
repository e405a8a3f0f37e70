using System.Drawing;

/// <summary>
/// Wraps a labeled shape as a layout node.
/// </summary>
internal sealed class GeometryWrapper : LayoutNode2
{
    private readonly LabeledShape shape;

    public GeometryWrapper(LabeledShape value)
    {
        shape = value;
    }

    public LabeledShape GetShape()
    {
        return shape;
    }

    /// <summary>
    /// Returns the object's bounds
    /// </summary>
    public RectangleF GetShapeBounds()
    {
        // The bounds are read from the shape on each call, not cached.
        return GetShape().GetBounds();
    }

    /// <summary>
    /// Visit does nothing, so visitors never reach the wrapped shape.
    /// </summary>
    public override void Visit(NodeVisitor2 segment)
    {
    }
}
