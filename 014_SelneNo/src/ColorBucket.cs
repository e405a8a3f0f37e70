/*
 * Accumulates colour channel sums and a sample count for one quantisation bucket, and reports the
 * average as an opaque ARGB value. Equality, hashing and ordering use only the count, so buckets
 * with equal counts compare equal and sorting puts larger counts first.
 */
using System;
using SelneNo;

internal sealed class ColorBucket : IEquatable<ColorBucket>, IComparable<ColorBucket>
{
    private int count;
    private int alphaSum = 0;
    private int redSum;
    private int greenSum;
    private int blueSum;

    public ColorBucket(Color color)
    {
        this.Accumulate(color);
    }

    public ColorBucket(int alpha, int red, int green, int blue)
    {
        this.Accumulate(alpha, red, green, blue);
    }

    public int ToArgb()
    {
        // Either constructor sets count to at least 1, so these divisions cannot divide by zero;
        // alpha is not averaged and the result is always fully opaque.
        int a = this.count;
        int r = this.redSum / a;
        int g = this.greenSum / a;
        int b = this.blueSum / a;

        if (r < 0) r = 0;
        else if (r > 255) r = 255;

        if (g < 0) g = 0;
        else if (g > 255) g = 255;

        if (b < 0) b = 0;
        else if (b > 255) b = 255;

        return unchecked((int)0xff000000) | (r << 16) | (g << 8) | b;
    }

    public static int ComputeBucketKey(int red, int green, int blue)
    {
        // Keeps the top 6 bits of each channel and packs them into an 18-bit key: (255, 128, 4)
        // gives 63, 32, 1 and key 63*4096 + 32*64 + 1 = 260097.
        red = red >> 2;
        green = green >> 2;
        blue = blue >> 2;

        return (red << 12) + (green << 6) + blue;
    }

    public void Accumulate(Color color)
    {
        this.redSum += color.R;
        this.blueSum += color.B;
        this.greenSum += color.G;

        this.count++;
    }

    public void Accumulate(int alpha, int red, int green, int blue)
    {
        this.alphaSum += alpha;
        this.redSum += red;
        this.greenSum += green;
        this.blueSum += blue;

        this.count++;
    }


    public override int GetHashCode()
    {
        return -this.count;
    }

    public override bool Equals(object obj)
    {
        return this.Equals(obj as ColorBucket);
    }
    public bool Equals(ColorBucket other)
    {
        if (other == null) return false;
        if (this == other) return true;
        return this.GetHashCode() == other.GetHashCode();
    }

    public int CompareTo(ColorBucket other)
    {
        return this.GetHashCode() - other.GetHashCode();
    }

}
