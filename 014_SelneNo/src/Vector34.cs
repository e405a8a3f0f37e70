/// <summary>
/// Three-float value type compared field by field with exact float ==, so a NaN component makes a
/// vector unequal to itself and -0.0 equals 0.0.
/// </summary>
internal struct Vector34
{
    public float X;
    public float Y;
    public float Z;

    public static bool operator ==(Vector34 left, Vector34 right)
    {
        if (left.X != right.X)
        {
            return false;
        }

        if (left.Y != right.Y)
        {
            return false;
        }

        return left.Z == right.Z;
    }

    public static bool operator !=(Vector34 left, Vector34 right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        // Null or any other type returns false; a boxed Vector34 is unboxed and compared with ==.
        if (!(obj is Vector34))
        {
            return false;
        }

        return (Vector34)obj == this;
    }

    public override int GetHashCode()
    {
        // The hash comes from the fields (float hashes -0.0 as 0.0), so it follows the == operator.
        return X.GetHashCode() ^ (Y.GetHashCode() << 2) ^ (Z.GetHashCode() >> 2);
    }

    public override string ToString()
    {
        // Appends three decoded format strings, each filled with one component.
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.AppendFormat(StringDecoder.DecodeString(312490797), this.X);
        builder.AppendFormat(StringDecoder.DecodeString(312490810), this.Y);
        builder.AppendFormat(StringDecoder.DecodeString(312490699), this.Z);
        return builder.ToString();
    }
}
