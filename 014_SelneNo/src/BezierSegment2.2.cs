/*
 * Holds one Bezier knot as three points plus a linked flag, and converts it to and from a
 * BezierKnotRecord whose integer points are scaled to the image size with X and Y swapped. Both
 * conversions keep the point order first, second, third, so reading a record and writing it back
 * leaves each point in its slot, apart from rounding.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;

internal sealed class BezierSegment2
{
    private bool linked;
    private PointF firstPoint;
    private PointF secondPoint;
    private PointF thirdPoint;

    /// <summary>
    /// The arguments arrive as second, first, third point, not in field order, so callers must pass
    /// the second point first.
    /// </summary>
    public BezierSegment2(PointF secondPoint, PointF firstPoint, PointF thirdPoint, bool linked)
    {
        this.SetSecondPoint(secondPoint);
        this.SetFirstPoint(firstPoint);
        this.SetThirdPoint(thirdPoint);
        this.SetLinked(linked);
    }

    /// <summary>
    /// record.Points must hold at least three points; a shorter array throws
    /// IndexOutOfRangeException.
    /// </summary>
    public BezierSegment2(BezierKnotRecord record, Size imageSize)
    {
        this.SetLinked(record.IsLinked);
        this.SetFirstPoint(FromKnotPoint(record.Points[0], imageSize));
        this.SetSecondPoint(FromKnotPoint(record.Points[1], imageSize));
        this.SetThirdPoint(FromKnotPoint(record.Points[2], imageSize));
    }

    /// <summary>
    /// Places all three points at the same position.
    /// </summary>
    public BezierSegment2(PointF point, bool linked)
        : this(point, point, point, linked)
    {
    }

    public bool GetLinked()
    {
        return this.linked;
    }

    public void SetLinked(bool value)
    {
        this.linked = value;
    }

    public PointF GetFirstPoint()
    {
        return this.firstPoint;
    }

    public void SetFirstPoint(PointF value)
    {
        this.firstPoint = value;
    }

    public PointF GetSecondPoint()
    {
        return this.secondPoint;
    }

    public void SetSecondPoint(PointF value)
    {
        this.secondPoint = value;
    }

    public PointF GetThirdPoint()
    {
        return this.thirdPoint;
    }

    public void SetThirdPoint(PointF value)
    {
        this.thirdPoint = value;
    }

    /// <summary>
    /// isClosed comes from the caller because the segment does not store it.
    /// </summary>
    public BezierKnotRecord ToKnotRecord(bool isClosed, Size imageSize)
    {
        BezierKnotRecord record = new BezierKnotRecord();
        record.Points = new Point[]
        {
            ToKnotPoint(this.GetFirstPoint(), imageSize),
            ToKnotPoint(this.GetSecondPoint(), imageSize),
            ToKnotPoint(this.GetThirdPoint(), imageSize)
        };
        record.IsLinked = this.GetLinked();
        record.IsClosed = isClosed;
        return record;
    }

    public void Offset(float dx, float dy)
    {
        this.SetFirstPoint(new PointF(this.GetFirstPoint().X + dx, this.GetFirstPoint().Y + dy));
        this.SetSecondPoint(new PointF(this.GetSecondPoint().X + dx, this.GetSecondPoint().Y + dy));
        this.SetThirdPoint(new PointF(this.GetThirdPoint().X + dx, this.GetThirdPoint().Y + dy));
    }

    private static PointF FromKnotPoint(Point point, Size imageSize)
    {
        // Knot coordinates store Y before X, scaled so the image spans 16776960 units. The step
        // is an integer: with width 1000 it is 16776, and a knot value of 8388000 gives 500.0. A
        // zero image dimension throws DivideByZeroException.
        return new PointF(point.Y / (float)(16776960 / imageSize.Width), point.X / (float)(16776960 / imageSize.Height));
    }

    /// <summary>
    /// Reverses FromKnotPoint: the record's X field gets the image Y times the height step, and its
    /// Y field gets the image X times the width step. With height 600 the step is 27961, so Y 300.0
    /// becomes 8388300. Math.Round rounds halves to even, and a zero dimension also throws here.
    /// </summary>
    private static Point ToKnotPoint(PointF point, Size imageSize)
    {
        return new Point(
            (int)Math.Round((double)(point.Y * (16776960 / imageSize.Height))),
            (int)Math.Round((double)(point.X * (16776960 / imageSize.Width))));
    }
}
