/*
 * Keeps an alpha byte alongside the red, green and blue channels held by RgbColor and rebuilds a
 * System.Drawing.Color from all four.
 */
namespace Aspose.Drawing.Imaging;

using System.Drawing;

internal sealed class AlphaColor : RgbColor
{
    private byte alpha;

    public AlphaColor(Color color) : base(color)
    {
        this.alpha = color.A;
    }

    public AlphaColor(byte alpha, byte red, byte green, byte blue) : base(red, green, blue)
    {
        this.alpha = alpha;
        // A zero alpha clears the colour channels, so fully transparent colours built by this
        // constructor compare equal whatever RGB was passed.
        if (alpha == 0)
        {
            base.SetRed(0);
            this.SetGreen(0);
            this.SetBlue(0);
        }
    }

    /// <summary>
    /// This getter hides the base one and returns alpha; base.GetRed() still returns red, which is
    /// why ToColor calls both.
    /// </summary>
    public byte GetRed()
    {
        return this.alpha;
    }

    public void SetRed(byte value)
    {
        this.alpha = value;
    }

    public override Color ToColor()
    {
        return Color.FromArgb(this.GetRed(), base.GetRed(), this.GetGreen(), this.GetBlue());
    }

    protected bool IsSameAs(AlphaColor other)
    {
        return base.IsEqualTo(other) && this.alpha == other.alpha;
    }

    public override bool Equals(object other)
    {
        if (null == other)
        {
            return false;
        }
        if ((object)this == other)
        {
            return true;
        }
        // Requires an exact type match, so an AlphaColor never equals a plain RgbColor with the
        // same channels.
        if (other.GetType() != this.GetType())
        {
            return false;
        }
        return this.IsSameAs((AlphaColor)other);
    }
}
