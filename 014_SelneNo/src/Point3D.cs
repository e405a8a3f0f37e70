/// <summary>
/// A mutable point of three doubles with conversions to and from System.Drawing.PointF, which carry
/// only X and Y: Z is dropped going out and set to 0 coming in. Equality tests each coordinate with
/// relative tolerance 1e-6.
/// </summary>
[LabelAttribute]
internal sealed class Point3D
{
    private double x;
    private double y;
    private double z;
    public Point3D() : this(0, 0)
    {
    }
    public Point3D(double x, double y) : this(x, y, 0)
    {
    }
    public Point3D(double x, double y, double z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
    /// <summary>
    /// Shared instance from the parameterless constructor, starting at (0, 0, 0).
    /// </summary>
    public static readonly Point3D Zero = new Point3D();
    public double GetX()
    {
        return x;
    }
    public void SetX(double value)
    {
        x = value;
    }
    public double GetY()
    {
        return y;
    }
    public void SetY(double value)
    {
        y = value;
    }
    public double GetZ()
    {
        return z;
    }
    public void SetZ(double value)
    {
        z = value;
    }
    public bool IsZero()
    {
        return x == 0 && y == 0 && z == 0;
    }
    /// <summary>
    /// Each double is narrowed to float.
    /// </summary>
    public static global::System.Drawing.PointF[] ToPointFArray(Point3D[] points)
    {
        global::System.Drawing.PointF[] result = new global::System.Drawing.PointF[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            result[i] = new global::System.Drawing.PointF((float)points[i].GetX(), (float)points[i].GetY());
        }
        return result;
    }
    public static Point3D[] FromPointFArray(global::System.Drawing.PointF[] points)
    {
        Point3D[] result = new Point3D[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            result[i] = new Point3D(points[i].X, points[i].Y);
        }
        return result;
    }
    public global::System.Drawing.PointF ToPointF()
    {
        return new global::System.Drawing.PointF((float)x, (float)y);
    }
    public static explicit operator Point3D(global::System.Drawing.PointF point)
    {
        return new Point3D(point.X, point.Y);
    }
    /// <summary>
    /// Null or a non-Point3D gives false.
    /// </summary>
    public override bool Equals(object obj)
    {
        Point3D other = obj as Point3D;
        return other != null && (AreClose(GetX(), other.GetX(), 0.000001d) && AreClose(GetY(), other.GetY(), 0.000001d) && AreClose(GetZ(), other.GetZ(), 0.000001d));
    }
    /// <summary>
    /// Relative test: |a - b| / (|a| + |b|) &lt; epsilon; 1.0 and 1.0000015 give about 7.5e-7, so
    /// they match. The sum is capped at double.MaxValue so huge inputs never divide by infinity.
    /// </summary>
    private static bool AreClose(double first, double second, double epsilon)
    {
        double absFirst = global::System.Math.Abs(first);
        double absSecond = global::System.Math.Abs(second);
        double difference = global::System.Math.Abs(first - second);
        if (first == second)
        {
            return true;
        }
        else if (first == 0 || second == 0 || absFirst + absSecond < 2.2250738585072014E-308)
        {
            return difference < epsilon * 2.2250738585072014E-308;
        }
        return difference / global::System.Math.Min(absFirst + absSecond, double.MaxValue) < epsilon;
    }
    public override int GetHashCode()
    {
        return GetX().GetHashCode() + GetY().GetHashCode() + GetZ().GetHashCode();
    }
}
