/*
 * Holds a mutable red, green and blue byte triple with value equality. Equals first requires the
 * same runtime type and then compares the three bytes. GetHashCode packs the bytes into one int,
 * so equal colors always hash alike. ToColor always yields a fully opaque Color.
 */
using System.Drawing;

///<summary> Represents an RGB color. </summary>
internal class RgbColor
{
    protected bool IsEqualTo(RgbColor other)
    {
        return _r == other._r && _g == other._g && _b == other._b;
    }

    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // The exact runtime type must match, so a subclass never equals a base instance.
        // GetHashCode is overridden to match Equals.
        if (obj.GetType() != this.GetType()) return false;
        return IsEqualTo((RgbColor) obj);
    }

    public override int GetHashCode()
    {
        // Packs each byte into its own 8-bit lane, so distinct triples never collide; for example
        // (1, 2, 3) gives 0x010203, which is 66051.
        return (_r << 16) | (_g << 8) | _b;
    }

    private byte _r;
    private byte _g;
    private byte _b;

    /// <summary>
    /// Only R, G and B are copied, so the alpha of the incoming Color is dropped.
    /// </summary>
    public RgbColor(Color color)
    {
        _r = color.R;
        _g = color.G;
        _b = color.B;
    }

    public RgbColor(byte r, byte g, byte b)
    {
        _r = r;
        _g = g;
        _b = b;
    }

    public byte GetRed()
    {
        return _r;
    }

    public void SetRed(byte r)
    {
        _r = r;
    }

    public byte GetGreen()
    {
        return _g;
    }

    public void SetGreen(byte g)
    {
        _g = g;
    }

    public byte GetBlue()
    {
        return _b;
    }

    public void SetBlue(byte b)
    {
        _b = b;
    }

    public virtual Color ToColor()
    {
        return Color.FromArgb(255, (int)_r, (int)_g, (int)_b);
    }
}
