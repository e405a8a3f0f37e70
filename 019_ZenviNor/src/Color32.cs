/// <summary>
/// Holds an RGB color as three byte channels that can be built from a Color2 or from raw bytes, and
/// turned back into a Color2 by ToColor. Equals accepts only an object of exactly the same runtime
/// type with identical channels, and GetHashCode packs the channels into the low 24 bits of the
/// hash.
/// </summary>
internal class Color32
{
    private byte red;

    private byte green;

    private byte blue;

    public Color32(Color2 color)
    {
        // The channels are filled from fgmv, fgmw and fgmx of the given Color2, in that order.
        this.red = color.fgmv();
        this.green = color.fgmw();
        this.blue = color.fgmx();
    }

    public Color32(byte red, byte green, byte blue)
    {
        this.red = red;
        this.green = green;
        this.blue = blue;
    }

    public byte GetRed()
    {
        return this.red;
    }

    public void SetRed(byte value)
    {
        this.red = value;
    }

    public byte GetGreen()
    {
        return this.green;
    }

    public void SetGreen(byte value)
    {
        this.green = value;
    }

    public byte GetBlue()
    {
        return this.blue;
    }

    public void SetBlue(byte value)
    {
        this.blue = value;
    }

    public virtual Color2 ToColor()
    {
        // The value named alpha is fixed at 255 whatever Color2 this instance was built from.
        byte alpha = byte.MaxValue;
        return Color2.fgne(alpha, this.red, this.green, this.blue);
    }

    /// <summary>
    /// Equals and GetHashCode both use the channel values, so hashed collections group equal colors
    /// together.
    /// </summary>
    protected bool EqualsCore(Color32 other)
    {
        return this.red == other.red && this.green == other.green && this.blue == other.blue;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (this == obj)
        {
            return true;
        }
        // This exact-type check means a subclass instance never equals a plain Color32, even with
        // the same channels.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return this.EqualsCore((Color32)obj);
    }

    public override int GetHashCode()
    {
        // Each channel fills its own 8-bit slot, so distinct colors never collide. For example,
        // red 1, green 2 and blue 3 give 0x010203, which is 66051.
        return (this.red << 16) | (this.green << 8) | this.blue;
    }
}
