/// <summary>
/// Color held as float red, green and blue, compared by exact float equality of all three fields.
/// Equals defers to that operator, and ToString appends each component through a looked-up format
/// string.
/// </summary>
internal struct RgbColor2
{
    public float Red;

    public float Green;

    public float Blue;

    public static bool operator ==(RgbColor2 tp1, RgbColor2 tp2)
    {
        // Plain float comparison, so NaN components never compare equal and 0 equals -0.
        return tp1.Red == tp2.Red && tp1.Green == tp2.Green && tp1.Blue == tp2.Blue;
    }

    public static bool operator !=(RgbColor2 tp1, RgbColor2 tp2)
    {
        return !(tp1 == tp2);
    }

    public override bool Equals(object obj)
    {
        if (!(obj is RgbColor2))
        {
            return false;
        }
        return (RgbColor2)obj == this;
    }

    public override int GetHashCode()
    {
        // Uses ValueType's default hash instead of combining the three fields here.
        return base.GetHashCode();
    }

    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.AppendFormat(ResourceCache.Lookup(596708839), this.Red);
        builder.AppendFormat(ResourceCache.Lookup(596708820), this.Green);
        builder.AppendFormat(ResourceCache.Lookup(596708805), this.Blue);
        return builder.ToString();
    }
}
