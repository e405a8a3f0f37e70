/*
 * Holds four edge fractions of a rectangle and applies them to float or integer rectangles, to an
 * image crop and to cache hash keys. A positive fraction moves its edge inward by that share of
 * the width or height, and a negative one moves it outward. The integer and crop paths treat
 * negatives as 0, while ApplyWithOverflow uses only the negatives.
 */
using System;
using System.Drawing;

internal sealed class RelativeBounds
{
    private readonly double left;
    private readonly double right;
    private readonly double top;
    private readonly double bottom;

    public RelativeBounds(double left, double right, double top, double bottom)
    {
        this.left = left;
        this.right = right;
        this.top = top;
        this.bottom = bottom;
    }

    public RectangleF ApplyToRectangleF(RectangleF source)
    {
        // Right and bottom are measured from the far edge: on a 100×50 rectangle at the origin,
        // left 0.1 and right 0.2 give x from 10 to 80.
        double left = source.Left + source.Width * this.left;
        double right = source.Left + source.Width * (1 - this.right);
        double top = source.Top + source.Height * this.top;
        double bottom = source.Top + source.Height * (1 - this.bottom);
        return RectangleF.FromLTRB((float)left, (float)top, (float)right, (float)bottom);
    }

    public Rectangle ApplyToRectangle(Rectangle source)
    {
        // Negative fractions are treated as 0, so no edge moves outward; the four edges are then
        // rounded through DoubleToInt.
        double left = source.Left + source.Width * Math.Max(0, this.left);
        double right = source.Left + source.Width * (1 - Math.Max(0, this.right));
        double top = source.Top + source.Height * Math.Max(0, this.top);
        double bottom = source.Top + source.Height * (1 - Math.Max(0, this.bottom));
        return Rectangle.FromLTRB(StringUtil.DoubleToInt(left), StringUtil.DoubleToInt(top), StringUtil.DoubleToInt(right), StringUtil.DoubleToInt(bottom));
    }

    /// <summary>
    /// Only the negative fractions move an edge; they become padding inside the source, scaled by
    /// both fractions of the pair, as the source spans the whole cropped area.
    /// </summary>
    public RectangleF ApplyWithOverflow(RectangleF source)
    {
        // k rescales the padding to the whole cropped span. Left -0.25 and right 0 give k = 1/1.25
        // = 0.8, which puts the left edge at 0.25 × 0.8 = 0.2 of the width. A pair that sums to 1
        // divides by zero.
        double kMaxX = 1.0 / (1.0 - this.left - this.right);
        double kMaxY = 1.0 / (1.0 - this.top - this.bottom);
        double leftPad = -Math.Min(0, this.left);
        double rightPad = -Math.Min(0, this.right);
        double topPad = -Math.Min(0, this.top);
        double bottomPad = -Math.Min(0, this.bottom);
        double left = source.Left + source.Width * leftPad * kMaxX;
        double right = source.Left + source.Width * (1 - rightPad * kMaxX);
        double top = source.Top + source.Height * topPad * kMaxY;
        double bottom = source.Top + source.Height * (1 - bottomPad * kMaxY);
        return RectangleF.FromLTRB((float)left, (float)top, (float)right, (float)bottom);
    }

    public BitMatrix CropImage(byte[] src)
    {
        BitMatrix image = new BitMatrix(src);
        try
        {
            // The crop rectangle covers the whole image, so only positive fractions cut; the
            // source matrix is disposed even if cropping throws.
            var rectangle = ApplyToRectangle(new Rectangle(0, 0, image.GetWidth(), image.GetHeight()));
            return image.Crop(rectangle);
        }
        finally
        {
            image.Dispose();
        }
    }

    public override int GetHashCode()
    {
        // Each fraction gets a different shift, so swapped values usually hash differently.
        return HashHelper.HashDouble(left) >> 1
             ^ HashHelper.HashDouble(right) << 3
             ^ HashHelper.HashDouble(top) << 1
             ^ HashHelper.HashDouble(bottom) >> 3;
    }

    public override bool Equals(object other)
    {
        // Falls back to reference equality, so two instances with the same fractions are not equal
        // even though their hash codes match.
        return base.Equals(other);
    }

    public bool IsZero()
    {
        return left == 0 && right == 0 && top == 0 && bottom == 0;
    }

    public bool HasPositive()
    {
        return left > 0 || right > 0 || top > 0 || bottom > 0;
    }

    public bool HasNegative()
    {
        return left < 0 || right < 0 || top < 0 || bottom < 0;
    }

    public static bool IsNullOrZero(RelativeBounds o1)
    {
        return o1 == null || o1.IsZero();
    }

    public static int ComputeCacheHash(byte[] filterHashCode, RelativeBounds stretchParams)
    {
        Guid filterGuid = GuidHasher.ComputeGuid(filterHashCode);
        int filterInternalHashCode = filterGuid.GetHashCode();
        // Bounds without a positive fraction add nothing, so they hash like null or zero bounds.
        var stretchHashCode = stretchParams != null && stretchParams.HasPositive() ? stretchParams.GetHashCode() : 0;
        return filterInternalHashCode ^ stretchHashCode;
    }

    public static int ComputeFullHash(byte[] filterHashCode, RelativeBounds stretchParams, ColorRange colorRange)
    {
        int hash = ComputeCacheHash(filterHashCode, stretchParams);
        if (colorRange != null)
        {
            // The multiplication happens before the XOR, and overflow wraps in the default
            // unchecked context.
            hash = hash * 397 ^ colorRange.GetHashCode();
        }
        return hash;
    }

    internal double ReadLeftFraction()
    {
        return this.left;
    }

    internal double ReadRightFraction()
    {
        return this.right;
    }

    internal double ReadTopFraction()
    {
        return this.top;
    }

    internal double ReadBottomFraction()
    {
        return this.bottom;
    }
}
