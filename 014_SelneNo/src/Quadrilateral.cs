using System;
using System.Collections;
using System.Globalization;
using SelneNo;

[Serializable]
[Tag]
internal struct Quadrilateral : IEnumerable
{
    /// <summary>
    /// The corner fields are reached only through the getters and setters below, which do no
    /// checks.
    /// </summary>
    private DoublePoint3 topLeft;
    private DoublePoint3 topRight;
    private DoublePoint3 bottomRight;
    private DoublePoint3 bottomLeft;

    /// <summary>
    /// Takes x,y pairs in corner order: [0,0, 4,0, 4,2, 0,2] gives top-left (0,0), top-right (4,0),
    /// bottom-right (4,2), bottom-left (0,2). A null array, or one whose length is not 8, throws.
    /// </summary>
    public Quadrilateral(double[] coordinates)
    {
        // Assigns the whole struct first so every field is definitely assigned before the instance
        // setters are called.
        this = default(Quadrilateral);
        if (coordinates == null || coordinates.Length != 8)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312869423));
        }
        SetTopLeft(new DoublePoint3(coordinates[0], coordinates[1]));
        SetTopRight(new DoublePoint3(coordinates[2], coordinates[3]));
        SetBottomRight(new DoublePoint3(coordinates[4], coordinates[5]));
        SetBottomLeft(new DoublePoint3(coordinates[6], coordinates[7]));
    }

    /// <summary>
    /// Builds an axis-aligned shape from the rectangle's edges, so the min and max coordinates
    /// equal Left, Right, Top and Bottom.
    /// </summary>
    public Quadrilateral(Rectangle rectangle)
    {
        this = default(Quadrilateral);
        SetTopLeft(new DoublePoint3(rectangle.Left, rectangle.Top));
        SetTopRight(new DoublePoint3(rectangle.Right, rectangle.Top));
        SetBottomRight(new DoublePoint3(rectangle.Right, rectangle.Bottom));
        SetBottomLeft(new DoublePoint3(rectangle.Left, rectangle.Bottom));
    }

    internal Quadrilateral(double left, double top, double right, double bottom)
    {
        this = default(Quadrilateral);
        SetTopLeft(new DoublePoint3(left, top));
        SetTopRight(new DoublePoint3(right, top));
        SetBottomRight(new DoublePoint3(right, bottom));
        SetBottomLeft(new DoublePoint3(left, bottom));
    }

    /// <summary>
    /// Expects exactly four points in corner order; null or any other length throws.
    /// </summary>
    internal Quadrilateral(DoublePoint3[] corners)
    {
        this = default(Quadrilateral);
        if (corners == null || corners.Length != 4)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312870370));
        }
        SetTopLeft(corners[0]);
        SetTopRight(corners[1]);
        SetBottomRight(corners[2]);
        SetBottomLeft(corners[3]);
    }

    internal Quadrilateral(DoublePoint3 topLeft, DoublePoint3 topRight, DoublePoint3 bottomRight, DoublePoint3 bottomLeft)
    {
        this = default(Quadrilateral);
        SetTopLeft(topLeft);
        SetTopRight(topRight);
        SetBottomRight(bottomRight);
        SetBottomLeft(bottomLeft);
    }

    /// <summary>
    /// Flattens back to the eight-value layout that the array constructor accepts, so the two
    /// round-trip.
    /// </summary>
    public double[] ToDoubleArray()
    {
        return new double[]
        {
            GetTopLeft().GetX(), GetTopLeft().GetY(),
            GetTopRight().GetX(), GetTopRight().GetY(),
            GetBottomRight().GetX(), GetBottomRight().GetY(),
            GetBottomLeft().GetX(), GetBottomLeft().GetY()
        };
    }

    public bool IsValid()
    {
        return GetTopLeft().IsZero() && GetTopRight().IsZero() && GetBottomRight().IsZero() && GetBottomLeft().IsZero();
    }

    public DoublePoint3[] GetCorners()
    {
        return new DoublePoint3[] { GetTopLeft(), GetTopRight(), GetBottomRight(), GetBottomLeft() };
    }

    /// <summary>
    /// Finds where the lines top-left to bottom-right and top-right to bottom-left meet. For the
    /// square (0,0),(2,0),(2,2),(0,2): c1 = 0, c2 = -4, y = 8/8 = 1, x = (0 - 2*(-4))/8 = 1, so the
    /// result is (1,1).
    /// </summary>
    public DoublePoint3 IntersectDiagonals()
    {
        double dx1 = GetBottomRight().GetX() - GetTopLeft().GetX();
        double dy1 = GetBottomRight().GetY() - GetTopLeft().GetY();
        double c1 = dx1 * GetTopLeft().GetY() - dy1 * GetTopLeft().GetX();
        double dx2 = GetBottomLeft().GetX() - GetTopRight().GetX();
        double dy2 = GetBottomLeft().GetY() - GetTopRight().GetY();
        double c2 = dx2 * GetTopRight().GetY() - dy2 * GetTopRight().GetX();
        // Parallel diagonals make this denominator zero. The result is then infinite or NaN, not an
        // exception.
        double y = (dy2 * c1 - dy1 * c2) / (dy2 * dx1 - dy1 * dx2);
        double x = (dx2 * c1 - dx1 * c2) / (dy2 * dx1 - dy1 * dx2);
        return new DoublePoint3(x, y);
    }

    /// <summary>
    /// Nested Math.Min picks the smallest of the four x values; GetMaxX, GetMinY and GetMaxY follow
    /// the same pattern.
    /// </summary>
    public double GetMinX()
    {
        return Math.Min(GetTopLeft().GetX(), Math.Min(GetTopRight().GetX(), Math.Min(GetBottomRight().GetX(), GetBottomLeft().GetX())));
    }

    public double GetMaxX()
    {
        return Math.Max(GetTopLeft().GetX(), Math.Max(GetTopRight().GetX(), Math.Max(GetBottomRight().GetX(), GetBottomLeft().GetX())));
    }

    public double GetMinY()
    {
        return Math.Min(GetTopLeft().GetY(), Math.Min(GetTopRight().GetY(), Math.Min(GetBottomRight().GetY(), GetBottomLeft().GetY())));
    }

    public double GetMaxY()
    {
        return Math.Max(GetTopLeft().GetY(), Math.Max(GetTopRight().GetY(), Math.Max(GetBottomRight().GetY(), GetBottomLeft().GetY())));
    }

    /// <summary>
    /// Width is the span of the bounding box, not an edge length. For corners
    /// (0,0),(4,1),(3,4),(-1,3), max x 4 minus min x -1 gives 5.
    /// </summary>
    public double Width()
    {
        return GetMaxX() - GetMinX();
    }

    public double Height()
    {
        return GetMaxY() - GetMinY();
    }

    /// <summary>
    /// The getters are readonly members, so they can be called on readonly instances without the
    /// compiler making a defensive copy.
    /// </summary>
    internal readonly DoublePoint3 GetTopLeft()
    {
        return topLeft;
    }

    internal void SetTopLeft(DoublePoint3 value)
    {
        topLeft = value;
    }

    internal readonly DoublePoint3 GetTopRight()
    {
        return topRight;
    }

    internal void SetTopRight(DoublePoint3 value)
    {
        topRight = value;
    }

    internal readonly DoublePoint3 GetBottomRight()
    {
        return bottomRight;
    }

    internal void SetBottomRight(DoublePoint3 value)
    {
        bottomRight = value;
    }

    internal readonly DoublePoint3 GetBottomLeft()
    {
        return bottomLeft;
    }

    internal void SetBottomLeft(DoublePoint3 value)
    {
        bottomLeft = value;
    }

    /// <summary>
    /// Moves every corner by the same shift after widening PointF's float components to double. The
    /// minus operator below subtracts the same shift.
    /// </summary>
    public static Quadrilateral operator +(Quadrilateral quadrilateral, PointF offset)
    {
        DoublePoint3 shift = new DoublePoint3(offset.X, offset.Y);
        return new Quadrilateral(
            quadrilateral.GetTopLeft() + shift,
            quadrilateral.GetTopRight() + shift,
            quadrilateral.GetBottomRight() + shift,
            quadrilateral.GetBottomLeft() + shift);
    }

    public static Quadrilateral operator -(Quadrilateral quadrilateral, PointF offset)
    {
        DoublePoint3 shift = new DoublePoint3(offset.X, offset.Y);
        return new Quadrilateral(
            quadrilateral.GetTopLeft() - shift,
            quadrilateral.GetTopRight() - shift,
            quadrilateral.GetBottomRight() - shift,
            quadrilateral.GetBottomLeft() - shift);
    }

    /// <summary>
    /// Corners are compared position by position, so the same four points listed starting from
    /// another corner are not equal.
    /// </summary>
    public static bool operator ==(Quadrilateral left, Quadrilateral right)
    {
        return left.GetTopLeft() == right.GetTopLeft()
            && left.GetTopRight() == right.GetTopRight()
            && left.GetBottomRight() == right.GetBottomRight()
            && left.GetBottomLeft() == right.GetBottomLeft();
    }

    /// <summary>
    /// Written as the negation of ==: any one differing corner makes it true.
    /// </summary>
    public static bool operator !=(Quadrilateral left, Quadrilateral right)
    {
        return !(left.GetTopLeft() == right.GetTopLeft())
            || !(left.GetTopRight() == right.GetTopRight())
            || !(left.GetBottomRight() == right.GetBottomRight())
            || !(left.GetBottomLeft() == right.GetBottomLeft());
    }

    /// <summary>
    /// Anything other than a boxed Quadrilateral, including null, returns false.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is Quadrilateral other)
        {
            return GetTopLeft() == other.GetTopLeft()
                && GetTopRight() == other.GetTopRight()
                && GetBottomRight() == other.GetBottomRight()
                && GetBottomLeft() == other.GetBottomLeft();
        }
        return false;
    }

    /// <summary>
    /// XOR of the four corner hashes. Equal shapes get equal hashes, but XOR ignores order, so
    /// shapes whose corners are permuted also collide.
    /// </summary>
    public override int GetHashCode()
    {
        return GetTopLeft().GetHashCode() ^ GetTopRight().GetHashCode() ^ GetBottomRight().GetHashCode() ^ GetBottomLeft().GetHashCode();
    }

    /// <summary>
    /// Enumerates a new array from GetCorners, so the corners come out in the standard corner
    /// order.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
        return GetCorners().GetEnumerator();
    }

    /// <summary>
    /// Each coordinate is rounded to 10 decimal places and formatted with the invariant culture, so
    /// the output does not depend on the machine's locale.
    /// </summary>
    public override string ToString()
    {
        object[] values = new object[]
        {
            Math.Round(GetTopLeft().GetX(), 10),
            Math.Round(GetTopLeft().GetY(), 10),
            Math.Round(GetTopRight().GetX(), 10),
            Math.Round(GetTopRight().GetY(), 10),
            Math.Round(GetBottomRight().GetX(), 10),
            Math.Round(GetBottomRight().GetY(), 10),
            Math.Round(GetBottomLeft().GetX(), 10),
            Math.Round(GetBottomLeft().GetY(), 10)
        };
        return string.Format(CultureInfo.InvariantCulture, StringDecoder.DecodeString(312870326), values);
    }

    /// <summary>
    /// Adds the offset to every corner; TranslateBack subtracts it, undoing the move.
    /// </summary>
    internal Quadrilateral Translate(DoublePoint3 offset)
    {
        return new Quadrilateral(GetTopLeft() + offset, GetTopRight() + offset, GetBottomRight() + offset, GetBottomLeft() + offset);
    }

    internal Quadrilateral TranslateBack(DoublePoint3 offset)
    {
        return new Quadrilateral(GetTopLeft() - offset, GetTopRight() - offset, GetBottomRight() - offset, GetBottomLeft() - offset);
    }

    /// <summary>
    /// Applies DoublePoint3's multiply operator to every corner with the same factor; ScaleInverse
    /// divides by it instead.
    /// </summary>
    internal Quadrilateral Scale(DoublePoint3 factor)
    {
        return new Quadrilateral(GetTopLeft() * factor, GetTopRight() * factor, GetBottomRight() * factor, GetBottomLeft() * factor);
    }

    internal Quadrilateral ScaleInverse(DoublePoint3 factor)
    {
        return new Quadrilateral(GetTopLeft() / factor, GetTopRight() / factor, GetBottomRight() / factor, GetBottomLeft() / factor);
    }
}
