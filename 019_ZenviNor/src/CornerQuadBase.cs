/*
 * Holds the four corners of a rectangle as separate points, so an affine transform can turn it
 * into a rotated or skewed quad. Center, bounds, width and height are all worked out from the
 * current corners.
 */
using System;
using System.Runtime.CompilerServices;
using ZenviNor;

[Serializable]
internal abstract class CornerQuadBase : PathSegment2
{
    private PointF topLeft;
    private PointF topRight;
    private PointF bottomLeft;
    private PointF bottomRight;

    public CornerQuadBase(RectangleF rect)
    {
        topLeft = rect.Location;
        topRight = new PointF(rect.Right, rect.Top);
        bottomRight = new PointF(rect.Right, rect.Bottom);
        bottomLeft = new PointF(rect.Left, rect.Bottom);
    }

    public PointF GetTopLeft()
    {
        return this.topLeft;
    }

    public PointF GetTopRight()
    {
        return this.topRight;
    }

    public PointF GetBottomLeft()
    {
        return this.bottomLeft;
    }

    public PointF GetBottomRight()
    {
        return this.bottomRight;
    }

    [SpecialName]
    public override PointF GetCenter() => GeometryHelper2.Centroid(new PointF[] { topLeft, topRight, bottomLeft, bottomRight });

    [SpecialName]
    public override RectangleF GetBounds() => GeometryHelper2.GetBounds(new PointF[] { topLeft, topRight, bottomLeft, bottomRight });

    /// <summary>
    /// Width and height are measured along the edges from the top-left corner, not from the
    /// bounding box, so they keep the true side lengths after a rotation.
    /// </summary>
    public double GetWidth()
    {
        return GeometryHelper2.Distance(this.topLeft, this.topRight);
    }

    public double GetHeight()
    {
        return GeometryHelper2.Distance(this.topLeft, this.bottomLeft);
    }

    [SpecialName]
    public override bool HasArea()
    {
        if (GeometryHelper2.Distance(this.topLeft, this.topRight) > 0.0)
            return GeometryHelper2.Distance(this.topLeft, this.bottomLeft) > 0.0;
        return false;
    }

    public override RectangleF GetTransformedBounds(AffineMatrix7 rotator) => GeometryHelper2.TransformAndGetBounds(new PointF[] { topLeft, topRight, bottomLeft, bottomRight }, rotator);

    /// <summary>
    /// Every corner is transformed in one call, using the same corner order as the array built
    /// here. Changing that order would swap corners on write-back.
    /// </summary>
    public override void ApplyTransform(AffineMatrix7 rotator)
    {
        if (rotator == null) throw new ArgumentNullException(ResourceStrings2.GetString(-923739593));
        PointF[] points = new PointF[4]
        {
    this.topLeft,
    this.topRight,
    this.bottomLeft,
    this.bottomRight
        };
        rotator.TransformPoints(points);
        this.topLeft = points[0];
        this.topRight = points[1];
        this.bottomLeft = points[2];
        this.bottomRight = points[3];
    }
}
