/*
 * A mutable three-float value type with exact component-wise equality. Equals delegates to ==, and
 * ToString appends each component using a format string fetched from StringTable.
 */
using System.Text;

internal struct Vector3F
{
    public float X;
    public float Y;
    public float Z;

    public static bool operator ==(Vector3F left, Vector3F right)
    {
        // Uses float ==, so a NaN component makes a vector unequal to itself, and 0.0 equals -0.0.
        return left.X == right.X && left.Y == right.Y && left.Z == right.Z;
    }

    public static bool operator !=(Vector3F left, Vector3F right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        // Null and boxed values of other types return false before the unboxing cast.
        if (!(obj is Vector3F))
        {
            return false;
        }

        return (Vector3F)obj == this;
    }

    public override int GetHashCode()
    {
        // The hash comes from the fields (float hashes -0.0 as 0.0), so it follows the == operator.
        return X.GetHashCode() ^ (Y.GetHashCode() << 2) ^ (Z.GetHashCode() >> 2);
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat(StringTable.GetString(1625579970), X);
        builder.AppendFormat(StringTable.GetString(1625579955), Y);
        builder.AppendFormat(StringTable.GetString(1625579940), Z);
        return builder.ToString();
    }
}
