/*
 * Turns a start and end point into a one-element array. It holds a tagged node whose only child is
 * a line shape stroked with the builder's fixed colour and width.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class PathStrokeBuilder
{
    private ArgbColor color;

    private float width;

    public PathStrokeBuilder(ArgbColor color, float width)
    {
        this.color = color;
        this.width = width;
    }

    public SceneNode[] BuildSegments(PointF start, PointF end)
    {
        var list = new List<SceneNode>();
        var shape = CompositeShape.FromLine(start, end);
        shape.SetPen(new StrokeStyle(color));
        // Width is set on the pen that the previous line attached, so the pen must be set first.
        shape.GetPen().SetWidth(width);
        var node = new TaggedNode();
        node.AddChild(shape);
        list.Add(node);
        return list.ToArray();
    }
}
