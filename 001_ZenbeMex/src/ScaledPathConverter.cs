using System.Drawing;

/// <summary>
/// Converts shape outlines to integer polygons at the given scale and combines them with the polygon clipper.
/// </summary>
internal sealed class ScaledPathConverter : ITransformer
{
    /// <summary>
    /// Scale applied to coordinates before they are rounded to integers.
    /// </summary>
    private readonly float mScale;

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    public ScaledPathConverter(float scale)
    {
        mScale = scale;
    }

    /// <summary>
    /// Returns a shape whose outline is the union of the outline of the provided shape.
    /// Stroke and fill are copied from the provided shape.
    /// </summary>
    public DrawingShape Transform(DrawingShape shape)
    {
        // Union over a single subject set merges overlapping figures into one outline. With the
        // Positive fill rule, only areas with a winding count above zero stay filled.
        Clipper clipper = new Clipper();
        clipper.AddPaths(ToPathGroup(shape), ClipFill.Subject, true);
        PathGroup solution = new PathGroup();
        clipper.Execute(ClipOperation.Union, solution, FillMode2.Positive);
        DrawingShape result = ToShape(solution);
        // Stroke and fill are set on the result only when the source has them; a missing one stays
        // unset on the new shape.
        if (shape.GetStroke() != null)
            result.SetStroke(shape.GetStroke().Clone());
        if (shape.GetFill() != null)
            result.SetFill(shape.GetFill().Clone());
        return result;
    }

    /// <summary>
    /// Returns the intersection of the two provided paths.
    /// </summary>
    public Brush4 Combine(Brush4 clip, Brush4 subject)
    {
        // Clip and subject must go into separate clipper roles; with both in one role the
        // intersection would be taken against nothing.
        Clipper clipper = new Clipper();
        clipper.AddPaths(ToPathGroup(clip), ClipFill.Clip, true);
        clipper.AddPaths(ToPathGroup(subject), ClipFill.Subject, true);
        PathGroup solution = new PathGroup();
        clipper.Execute(ClipOperation.Intersection, solution, FillMode2.Positive);
        return ToPath(solution);
    }

    /// <summary>
    /// Each solution polygon becomes one closed figure with a single curve segment holding all its
    /// points, scaled back by dividing by the scale.
    /// </summary>
    private Brush4 ToPath(PathGroup group)
    {
        Brush4 path = new Brush4();
        foreach (Path2 polygon in group)
        {
            PathFigure figure = new PathFigure();
            figure.SetClosed(true);
            CurveEvent segment = new CurveEvent();
            figure.GetSegments().Add(segment);
            for (int i = 0; i < polygon.GetCount(); i++)
                segment.GetPoints().Add(ToPointF(polygon[i]));
            path.GetFigures().Add(figure);
        }
        return path;
    }

    private DrawingShape ToShape(PathGroup group)
    {
        return new DrawingShape(ToPath(group));
    }

    private PathGroup ToPathGroup(DrawingShape shape)
    {
        return ToPathGroup(shape.GetPath());
    }

    /// <summary>
    /// Every segment must be a CurveEvent; both loops cast to it and throw InvalidCastException on
    /// any other segment type. The point count is only used as the polygon's initial capacity.
    /// </summary>
    private PathGroup ToPathGroup(Brush4 path)
    {
        PathGroup group = new PathGroup();
        foreach (PathFigure figure in path.GetFigures())
        {
            int count = 0;
            foreach (PathElement element in figure.GetSegments())
                count += ((CurveEvent)element).GetPoints().GetCount();

            Path2 polygon = new Path2(count);
            foreach (CurveEvent segment in figure.GetSegments())
            {
                for (int i = 0; i < segment.GetPoints().GetCount(); i++)
                    polygon.Add(ToIntPoint(segment.GetPoints()[i]));
            }
            group.Add(polygon);
        }
        return group;
    }

    /// <summary>
    /// Coordinates are multiplied by the scale before rounding to integers, so the scale sets the
    /// kept precision. With scale 100, (1.237, 0.5) becomes (124, 50) and converts back to (1.24,
    /// 0.5).
    /// </summary>
    private DoublePoint2 ToIntPoint(PointF point)
    {
        if (mScale == 1f)
            return new DoublePoint2((long)MathUtil.Round(point.X), (long)MathUtil.Round(point.Y));
        return new DoublePoint2((long)MathUtil.Round(point.X * mScale), (long)MathUtil.Round(point.Y * mScale));
    }

    private PointF ToPointF(DoublePoint2 point)
    {
        if (mScale == 1f)
            return new PointF((float)point.X, (float)point.Y);
        return new PointF(point.X / mScale, point.Y / mScale);
    }
}
