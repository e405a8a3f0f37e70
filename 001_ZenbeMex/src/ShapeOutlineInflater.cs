/*
 * Rebuilds a shape group so that each drawing shape it visits is followed by an unfilled clone.
 * The clone is scaled up by the stroke width and shifted back by half of it, keeping the outline
 * centered on the given bounds. Apply runs the visitor over the group and returns a new group
 * holding each original and its clone in that order.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapeOutlineInflater : INodeVisitor2
{
    private readonly ShapeGroup result;
    private readonly NodeWriter2 writer;
    private readonly RectangleF bounds;

    private ShapeOutlineInflater(NodeWriter2 writer, RectangleF bounds)
    {
        this.writer = writer;
        this.bounds = bounds;
        this.result = new ShapeGroup(null);
    }

    internal static ShapeGroup Apply(ShapeGroup group, NodeWriter2 writer, RectangleF bounds)
    {
        ShapeOutlineInflater inflater = new ShapeOutlineInflater(writer, bounds);
        group.Accept(inflater);
        return inflater.result;
    }

    public override void Visit(DrawingShape shape)
    {
        DrawingShape copy = shape.Clone();
        copy.SetWriter(this.writer);
        // The copy drops its fill so that only its stroke remains.
        copy.SetFill(null);
        float strokeWidth = 0f;
        if (shape.GetStroke() != null)
        {
            strokeWidth = shape.GetStroke().GetWidth();
        }
        float height = this.bounds.Height + strokeWidth;
        float width = this.bounds.Width + strokeWidth;
        // For 100 by 50 bounds and a stroke of 4, the matrix maps the bounds onto 104 by 54. The
        // prepended translation of -2 on both axes is applied before that scaling.
        TransformMatrix transform = TransformMatrix.FromRectangles(this.bounds, new RectangleF(this.bounds.X, this.bounds.Y, width, height));
        float offset = strokeWidth / 2f;
        transform.Translate(-offset, -offset, MatrixOrder.Prepend);
        copy.SetTransform(transform);
        // The original shape, not a copy, goes into the result first, followed by its outline
        // clone.
        this.result.Add(shape);
        this.result.Add(copy);
    }
}
