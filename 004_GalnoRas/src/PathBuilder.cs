/*
 * Collects an ordered list of path figures with a fill mode that starts as Alternate. Each static
 * factory adds one figure, made from a curve, a point array, a line or a rectangle, to a new
 * builder. Transform and Paint hand the matrix or sink to every figure in list order. Clone copies
 * the fill mode and a clone of each figure. IsClosed looks only at the last figure.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;

internal sealed partial class PathBuilder
{
    /// <summary>
    /// The live list returned by Segments; adding to or removing from it changes this builder
    /// directly.
    /// </summary>
    private readonly System.Collections.Generic.List<PathFigure> figures;
    private System.Drawing.Drawing2D.FillMode fillMode;
    public PathBuilder(int capacity)
    {
        this.figures = new System.Collections.Generic.List<PathFigure>(capacity);
        this.FillMode(System.Drawing.Drawing2D.FillMode.Alternate);
    }

    public static PathBuilder FromCurve(PointFList points, System.Boolean closed, System.Boolean smooth)
    {
        PathBuilder builder = new PathBuilder();
        System.Collections.Generic.List<PathFigure> segments = builder.Segments();
        PathFigure figure = PathFigure.Create(points, closed, smooth);
        segments.Add(figure);
        return builder;
    }

    public static PathBuilder FromPoints(System.Drawing.PointF[] points, System.Boolean closed, System.Boolean smooth)
    {
        PathBuilder builder = new PathBuilder();
        System.Collections.Generic.List<PathFigure> segments = builder.Segments();
        PathFigure figure = PathFigure.Create(points, closed, smooth);
        segments.Add(figure);
        return builder;
    }

    public static PathBuilder FromLine(System.Drawing.PointF start, System.Drawing.PointF end)
    {
        PathBuilder builder = new PathBuilder();
        System.Collections.Generic.List<PathFigure> segments = builder.Segments();
        PathFigure figure = PathFigure.Create(start, end);
        segments.Add(figure);
        return builder;
    }

    public static PathBuilder FromRectangle(System.Drawing.RectangleF rectangle)
    {
        PathBuilder builder = new PathBuilder();
        System.Collections.Generic.List<PathFigure> segments = builder.Segments();
        PathFigure figure = PathFigure.Create(rectangle);
        segments.Add(figure);
        return builder;
    }

    public void Transform(TransformMatrix matrix)
    {
        foreach (PathFigure figure in this.Segments())
        {
            // Figures are changed through their own Transform; no new builder is produced.
            figure.Transform(matrix);
        }
    }

    public System.Boolean IsClosed()
    {
        // An empty builder is not closed, and figures before the last are ignored.
        PathFigure last = this.SegmentCount() > 0 ? this.Segments()[this.SegmentCount() - 1] : null;
        return last != null && last.IsClosed();
    }

    public PathBuilder Clone()
    {
        PathBuilder copy = new PathBuilder(this.Segments().Count);
        copy.FillMode(this.FillMode());
        foreach (PathFigure figure in this.Segments())
        {
            // The copy holds the Clone results, not the source figures themselves.
            copy.Segments().Add(figure.Clone());
        }
        return copy;
    }

    public void Paint(IAnnotationSink sink)
    {
        foreach (PathFigure figure in this.Segments())
        {
            figure.Paint(sink);
        }
    }

    public System.Collections.Generic.List<PathFigure> Segments()
    {
        PathBuilder self = this;
        return self.figures;
    }

    public System.Drawing.Drawing2D.FillMode FillMode()
    {
        PathBuilder self = this;
        return self.fillMode;
    }

    public void FillMode(System.Drawing.Drawing2D.FillMode mode)
    {
        this.fillMode = mode;
    }

    public System.Int32 SegmentCount()
    {
        System.Collections.Generic.List<PathFigure> segments = this.Segments();
        return segments.Count;
    }
}
