/// <summary>
/// A 32-bit colour with alpha, red, green and blue components; the empty colour is one that was never set.
/// </summary>
internal struct ColorMap2
{
    private readonly int argb;

    private readonly bool hasValue;

    private ColorMap2(int argb)
    {
        this.argb = argb;
        this.hasValue = true;
    }

    public bool IsEmpty()
    {
        return !this.hasValue;
    }

    public static ColorMap2 Empty()
    {
        return new ColorMap2();
    }

    public static ColorMap2 GetEmpty()
    {
        return new ColorMap2();
    }

    public static ColorMap2 FromArgb(int argb)
    {
        return new ColorMap2(argb);
    }

    /// <summary>The colour with the given alpha, red, green and blue components.</summary>
    public static ColorMap2 FromArgb(int alpha, int red, int green, int blue)
    {
        return new ColorMap2((int)((uint)(alpha & 0xFF) << 24 | (uint)(red & 0xFF) << 16 | (uint)(green & 0xFF) << 8 | (uint)(blue & 0xFF)));
    }

    public int ToArgb()
    {
        return this.argb;
    }

    /// <summary>The alpha component.</summary>
    public byte GetAlpha()
    {
        return (byte)(this.argb >> 24);
    }

    /// <summary>The red component.</summary>
    public byte GetRed()
    {
        return (byte)(this.argb >> 16);
    }

    /// <summary>The green component.</summary>
    public byte GetGreen()
    {
        return (byte)(this.argb >> 8);
    }

    /// <summary>The blue component.</summary>
    public byte GetBlue()
    {
        return (byte)this.argb;
    }

    public static bool operator ==(ColorMap2 left, ColorMap2 right)
    {
        return left.argb == right.argb && left.hasValue == right.hasValue;
    }

    public static bool operator !=(ColorMap2 left, ColorMap2 right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        return obj is ColorMap2 && this == (ColorMap2)obj;
    }

    public override int GetHashCode()
    {
        return this.argb;
    }
}
