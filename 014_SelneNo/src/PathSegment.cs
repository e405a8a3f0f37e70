using System;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;

internal sealed class PathSegment
{
    private bool linkedControlPoints;
    private PointF controlPoint1;
    private PointF knotPoint;
    private PointF controlPoint2;

    /// <summary>
    /// The arguments come knot first, but storage keeps record order: control point, knot, control
    /// point.
    /// </summary>
    public PathSegment(PointF knotPoint, PointF controlPoint1, PointF controlPoint2, bool isLinked)
    {
        SetPoint1(knotPoint);
        SetPoint0(controlPoint1);
        SetPoint2(controlPoint2);
        SetIsLinked(isLinked);
    }

    /// <summary>
    /// Record points are read in order as [0] first control point, [1] knot, [2] second control
    /// point.
    /// </summary>
    public PathSegment(BezierKnotRecord record, Size size)
    {
        SetIsLinked(record.IsLinked);
        SetPoint0(ToPointF(record.Points[((0))], size));
        SetPoint1(ToPointF(record.Points[((1))], size));
        SetPoint2(ToPointF(record.Points[((2))], size));
    }

    public bool GetIsLinked()
    {
        return linkedControlPoints;
    }

    public void SetIsLinked(bool value)
    {
        linkedControlPoints = value;
    }

    public PointF GetPoint0()
    {
        return controlPoint1;
    }

    public void SetPoint0(PointF value)
    {
        controlPoint1 = value;
    }

    public PointF GetPoint1()
    {
        return knotPoint;
    }

    public void SetPoint1(PointF value)
    {
        knotPoint = value;
    }

    public PointF GetPoint2()
    {
        return controlPoint2;
    }

    public void SetPoint2(PointF value)
    {
        controlPoint2 = value;
    }

    public BezierKnotRecord ToKnotRecord(bool isClosed, Size size)
    {
        BezierKnotRecord knotRecord = new BezierKnotRecord();
        knotRecord.Points = new Point[]
        {
            ToKnotPoint(GetPoint0(), size),
            ToKnotPoint(GetPoint1(), size),
            ToKnotPoint(GetPoint2(), size)
        };
        knotRecord.IsLinked = GetIsLinked();
        
        knotRecord.IsClosed = isClosed;

        return knotRecord;
    }

    public void Translate(float offsetX, float offsetY)
    {
        PointF controlPoint1 = GetPoint0(), knotPoint = GetPoint1(), controlPoint2 = GetPoint2();
        SetPoint0(new PointF(controlPoint1.X + offsetX, controlPoint1.Y + offsetY));
        SetPoint1(new PointF(knotPoint.X + offsetX, knotPoint.Y + offsetY));
        SetPoint2(new PointF(controlPoint2.X + offsetX, controlPoint2.Y + offsetY));
    }

    /// <summary>
    /// Knot records hold the vertical coordinate first. The scale factor uses integer division, and
    /// the int coordinate is divided by it as a float. Example: width 100 gives a factor of 167769,
    /// and Y 8388480 becomes about 50.0002. A zero width or height throws DivideByZeroException.
    /// </summary>
    private static PointF ToPointF(Point point, Size size)
    {
        return new PointF(point.Y / (float)(16776960 / size.Width), point.X / (float)(16776960 / size.Height));
    }

    /// <summary>
    /// The inverse swap, using the same integer factor. Float precision means a round trip need not
    /// restore the stored value exactly.
    /// </summary>
    private static Point ToKnotPoint(PointF point, Size size)
    {
        return new Point(
            (int)Math.Round(point.Y * (16776960 / size.Height)),
            (int)Math.Round(point.X * (16776960 / size.Width)));
    }
}
