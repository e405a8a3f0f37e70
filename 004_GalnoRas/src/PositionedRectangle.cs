/*
 * An axis-aligned rectangle region with fixed bounds. Translating it gives another rectangle. Any
 * matrix transform instead turns it into a path wrapped in a ContextWrapper, since a general
 * matrix may not keep the shape axis-aligned.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class PositionedRectangle : Region2
{
    private readonly RectangleF bounds;

    public PositionedRectangle(RectangleF bounds)
    {
        this.bounds = bounds;
    }

    public override void ApplyTransform(ISettingsApplier applier)
    {
        applier.ApplyFormat(this);
    }

    public override Region2 Translate(float dx, float dy)
    {
        RectangleF current = GetBounds();
        // Width and height are kept, and only the corner moves.
        return new PositionedRectangle(new RectangleF(current.X + dx, current.Y + dy, current.Width, current.Height));
    }

    public override Region2 Transform(TransformMatrix matrix)
    {
        PathBuilder path = new PathBuilder();
        List<PathFigure> segments = path.Segments();
        segments.Add(PathFigure.FromRectangle(GetBounds()));
        path.Transform(matrix);
        return new ContextWrapper(path);
    }

    public RectangleF GetBounds()
    {
        return bounds;
    }
}
