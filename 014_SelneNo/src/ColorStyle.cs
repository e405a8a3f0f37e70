/*
 * Holds a line thickness and a tint colour, with alpha exposed as a 0 to 1 float derived from the
 * tint; the optional constructor argument copies both values from another instance.
 */
using System.Drawing;

internal sealed class ColorStyle
{
    private float _thickness;

    private Color _tint = Color.Black;

    public ColorStyle(ColorStyle source = null)
    {
        if (source != null)
        {
            Thickness = source.Thickness;
            Tint = source.Tint;
        }
    }

    [Serialized]
    internal float Alpha
    {
        get
        {
            return this.Tint.A / 255f;
        }
        set
        {
            // The value is scaled to 0 to 255 and truncated, so 0.5 gives alpha 127, and the
            // tint's RGB is kept.
            this.Tint = Color.FromArgb((int)(byte)(value * 255f), this.Tint);
        }
    }

    [Serialized]
    internal float Thickness
    {
        get
        {
            return this._thickness;
        }
        set
        {
            this._thickness = value;
        }
    }

    [Serialized]
    internal Color Tint
    {
        get
        {
            return this._tint;
        }
        set
        {
            this._tint = value;
        }
    }
}
