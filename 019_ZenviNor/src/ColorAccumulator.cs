/*
 * Sums color channels over a run of samples, averages them into an opaque color, and packs reduced
 * RGB values into a lookup key. Both constructors add a first sample, so the count is at least one
 * before ToColor divides by it. Equality, hashing and ordering look only at the sample count,
 * never at the channel sums.
 */
using System;

using ZenviNor;

internal sealed class ColorAccumulator : IEquatable<ColorAccumulator>, IComparable<ColorAccumulator>
{
    private int count;

    private int alpha;

    private int red;

    private int green;

    private int blue;

    public ColorAccumulator(Color color)
    {
        this.Accumulate(color);
    }

    public ColorAccumulator(int alphaValue, int redValue, int greenValue, int blueValue)
    {
        this.Accumulate(alphaValue, redValue, greenValue, blueValue);
    }

    public ZenviNor.Color ToColor()
    {
        // Each channel is its sum divided by the count, truncated; a red sum of 301 over 2 samples
        // gives 150. The clamps matter for values added through the int overload, which are not
        // range-checked.
        int a = this.red / this.count;
        int a2 = this.green / this.count;
        int a3 = this.blue / this.count;
        if (a < 0)
        {
            a = 0;
        }
        if (a > 255)
        {
            a = 255;
        }
        if (a2 < 0)
        {
            a2 = 0;
        }
        if (a2 > 255)
        {
            a2 = 255;
        }
        if (a3 < 0)
        {
            a3 = 0;
        }
        if (a3 > 255)
        {
            a3 = 255;
        }
        return ZenviNor.Color.FromArgb(255, a, a2, a3);
    }

    public static int QuantizeKey(int redValue, int greenValue, int blueValue)
    {
        // Each channel keeps its top six bits and the three pack into 18 bits; (255, 128, 4) gives
        // 63, 32 and 1, so the key is 63 × 4096 + 32 × 64 + 1 = 260097.
        int r = redValue >> 2;
        int g = greenValue >> 2;
        int b = blueValue >> 2;
        return (r << 12) + (g << 6) + b;
    }

    /// <summary>
    /// Alpha is not added here; ToColor ignores the alpha sum in any case and returns alpha 255.
    /// </summary>
    public void Accumulate(Color color)
    {
        this.red += color.R;
        this.blue += color.B;
        this.green += color.G;
        this.count++;
    }

    public void Accumulate(int alphaValue, int redValue, int greenValue, int blueValue)
    {
        this.alpha += alphaValue;
        this.red += redValue;
        this.green += greenValue;
        this.blue += blueValue;
        this.count++;
    }

    public override int GetHashCode()
    {
        // Accumulators with the same sample count hash and compare equal whatever their colors.
        return -this.count;
    }

    public override bool Equals(object obj)
    {
        return this.Equals(obj as ColorAccumulator);
    }

    public bool Equals(ColorAccumulator other)
    {
        if ((object)other == null)
        {
            return false;
        }
        if ((object)this == (object)other)
        {
            return true;
        }
        if (this.GetType() != other.GetType())
        {
            return false;
        }
        return this.GetHashCode() == other.GetHashCode();
    }

    public int CompareTo(ColorAccumulator other)
    {
        // The result is the other's count minus this count, so accumulators with more samples sort
        // first.
        return this.GetHashCode() - other.GetHashCode();
    }
}
