/*
 * Represents an inclusive RGB box between a low and a high ArgbColor3. It is built either from
 * explicit corners or from a center widened by a radius on each channel, clamped to 0..255.
 * Contains tests every channel against both corners.
 */
using System;

internal sealed class ColorRange2
{
    private readonly ArgbColor3 low;

    private readonly ArgbColor3 high;

    public ColorRange2(ArgbColor3 center, int innerRadius)
    {
        // A center that is non-null but empty is rejected with the same ArgumentNullException as a
        // null one.
        if (center == null || center.IsEmpty())
        {
            throw new ArgumentNullException("center");
        }
        // For example, center (10,250,128) with radius 20 gives low (0,230,108) and high
        // (30,255,148).
        this.low = new ArgbColor3(Math.Max(center.Red2() - innerRadius, 0), Math.Max(center.Green2() - innerRadius, 0), Math.Max(center.Blue2() - innerRadius, 0));
        this.high = new ArgbColor3(Math.Min(center.Red2() + innerRadius, 255), Math.Min(center.Green2() + innerRadius, 255), Math.Min(center.Blue2() + innerRadius, 255));
    }

    public ColorRange2(ArgbColor3 lowColor, ArgbColor3 highColor)
    {
        if (lowColor == null || lowColor.IsEmpty())
        {
            throw new ArgumentNullException("lowColor");
        }
        if (highColor == null || highColor.IsEmpty())
        {
            throw new ArgumentNullException("highColor");
        }
        // The corners are stored as given, with no per-channel ordering check, so a channel where
        // low exceeds high makes Contains false for every color.
        this.low = lowColor;
        this.high = highColor;
    }

    public ArgbColor3 GetLow()
    {
        return this.low;
    }

    public ArgbColor3 GetHigh()
    {
        return this.high;
    }

    public bool Contains(ArgbColor3 color)
    {
        return this.Contains(color.Red2(), color.Green2(), color.Blue2());
    }

    public bool Contains(int red, int green, int blue)
    {
        if (red < this.GetLow().Red2() || red > this.GetHigh().Red2())
        {
            return false;
        }
        // Both bounds are inclusive, so a color equal to either corner is contained.
        return green >= this.GetLow().Green2() && green <= this.GetHigh().Green2() && blue >= this.GetLow().Blue2() && blue <= this.GetHigh().Blue2();
    }

    public override int GetHashCode()
    {
        return (this.low.GetHashCode() * 397) ^ this.high.GetHashCode();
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
        if (obj.GetType() != base.GetType())
        {
            return false;
        }
        ColorRange2 other = (ColorRange2)obj;
        return this.GetLow() == other.GetLow() && this.GetHigh() == other.GetHigh();
    }
}
