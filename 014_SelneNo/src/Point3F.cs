/*
 * A mutable three-component float point whose equality compares the components exactly.
 */
using System.Text;

internal struct Point3F
{
    public float X;
    public float Y;
    public float Z;

    public static bool operator ==(Point3F left, Point3F right)
    {
        // Exact float comparison: 0.1f and 0.1000001f are unequal. A NaN component makes the
        // comparison false, even against a copy of the same point.
        return left.X == right.X && left.Y == right.Y && left.Z == right.Z;
    }

    public static bool operator !=(Point3F left, Point3F right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        if (!(obj is Point3F))
            return false;
        // Equals unboxes the argument and uses ==, so Equals and == always agree.
        return (Point3F)obj == this;
    }

    /// <summary>
    /// The hash comes from the fields (float hashes -0.0 as 0.0), so it follows the ==
    /// operator.
    /// </summary>
    public override int GetHashCode()
    {
        return X.GetHashCode() ^ (Y.GetHashCode() << 2) ^ (Z.GetHashCode() >> 2);
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        // Each component is appended through its own format string, in X, Y, Z order.
        builder.AppendFormat(StringTable.GetString(1522886234), X);
        builder.AppendFormat(StringTable.GetString(1522886197), Y);
        builder.AppendFormat(StringTable.GetString(1522886180), Z);
        return builder.ToString();
    }
}
