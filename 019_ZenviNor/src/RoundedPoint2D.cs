/*
 * A 2D point whose X and Y are rounded to the shared geometry precision. It carries an edge style,
 * a mesh corner tag, and an index that also serves as its hash code. The copy constructor keeps
 * the source point's style, tag and index.
 */
using System;

internal class RoundedPoint2D : PointKey2
{
    private readonly int pointIndex;
    private EdgeFlag style;
    private MeshCorner tag;

    /// <summary>
    /// Style starts at the default EdgeFlag. A zero-filled coordinate array of strokeLength entries
    /// is set only when strokeLength is positive.
    /// </summary>
    public RoundedPoint2D(double offsetX, double offsetY, int pathLength, int strokeLength, int hash) : base(offsetX, offsetY, pathLength)
    {
        SetStyle(default(EdgeFlag));
        pointIndex = hash;
        if (strokeLength > 0)
        {
            SetCoordinates(new double[strokeLength]);
        }
    }

    public RoundedPoint2D(double offsetX, double offsetY, RoundedPoint2D point)
    : base(offsetX, offsetY, point)
    {
        SetStyle(point.GetStyle());
        pointIndex = point.GetIndex2();
        SetTag(point.GetTag());
    }

    public Vector3D2 ToValue()
    {
        // This calls the base getters directly, so the vector holds unrounded coordinates, unlike
        // the overridden GetX and GetY.
        double x = base.GetX();
        Vector3D2 point = new Vector3D2(x, base.GetY());
        return point;
    }

    internal override double GetX()
    {
        // Math.Round rounds halves to even: with zero digits, 2.5 gives 2 and 3.5 gives 4.
        return Math.Round(base.GetX(), Geometry2.GetRoundingDigits());
    }

    internal override double GetY()
    {
        return Math.Round(base.GetY(), Geometry2.GetRoundingDigits());
    }

    internal EdgeFlag GetStyle()
    {
        RoundedPoint2D self = this;
        EdgeFlag styleResult = self.style;
        return styleResult;
    }

    internal void SetStyle(EdgeFlag style)
    {
        this.style = style;
    }

    internal MeshCorner GetTag()
    {
        RoundedPoint2D self = this;
        MeshCorner tagResult = self.tag;
        return tagResult;
    }

    internal void SetTag(MeshCorner tag)
    {
        this.tag = tag;
    }

    internal int GetIndex2()
    {
        RoundedPoint2D self = this;
        int indexResult = self.pointIndex;
        return indexResult;
    }

    public double this[int index]
    {
        get
        {
            if (index == 0)
            {
                RoundedPoint2D thisPoint = this;
                double xValue = thisPoint.GetX();
                return xValue;
            }

            if (index == 1)
            {
                return this.GetY();
            }

            // Only 0 (rounded X) and 1 (rounded Y) are accepted; any other index throws.
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923463665));
        }
    }

    /// <summary>
    /// The hash is the index given at construction, not derived from coordinates, so points with
    /// equal coordinates can hash differently.
    /// </summary>
    public override int GetHashCode()
    {
        RoundedPoint2D self = this;
        int result = self.pointIndex;
        return result;
    }
}
