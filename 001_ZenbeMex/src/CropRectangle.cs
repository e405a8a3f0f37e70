/*
 * Holds four fractional edge offsets and applies them to rectangles and images. Crop moves each
 * edge by its fraction of the width or height. CropInteger first clamps negative offsets to zero
 * and then rounds the edges to pixels. Expand uses only the negative offsets. CropImage decodes
 * bytes into a Bitmap2 and crops it through CropInteger. Equals and GetHashCode compare the four
 * offsets as values.
 */
using System;
using System.Drawing;

internal sealed class CropRectangle
{
    /// <summary>
    /// Each offset is a fraction of the width (left, right) or of the height (top, bottom),
    /// measured from its own edge. Positive values move that edge inward, and negative values move
    /// it outward.
    /// </summary>
    private readonly double cropLeft;
    private readonly double cropRight;
    private readonly double cropTop;
    private readonly double cropBottom;

    public CropRectangle(double left, double right, double top, double bottom)
    {
        cropLeft = left;
        cropRight = right;
        cropTop = top;
        cropBottom = bottom;
    }

    public RectangleF Crop(RectangleF rect)
    {
        double left = rect.Left + rect.Width * cropLeft;
        // Right and bottom are measured back from the far side. For example, a width of 200 at
        // Left 0 with cropRight 0.1 gives 0 + 200 × 0.9 = 180. A negative fraction such as -0.1
        // gives 220, which lies outside rect.
        double right = rect.Left + rect.Width * (1d - cropRight);
        double top = rect.Top + rect.Height * cropTop;
        double bottom = rect.Top + rect.Height * (1d - cropBottom);
        return RectangleF.FromLTRB((float)left, (float)top, (float)right, (float)bottom);
    }

    public Rectangle CropInteger(Rectangle rect)
    {
        // Negative offsets are clamped to zero, so the integer result stays inside rect. For
        // example, cropLeft -0.2 leaves the left edge at rect.Left.
        double left = rect.Left + rect.Width * Math.Max(0d, cropLeft);
        double right = rect.Left + rect.Width * (1d - Math.Max(0d, cropRight));
        double top = rect.Top + rect.Height * Math.Max(0d, cropTop);
        double bottom = rect.Top + rect.Height * (1d - Math.Max(0d, cropBottom));
        // Each edge is rounded on its own, so the resulting width can differ by one from the
        // rounded product of width and fraction.
        return Rectangle.FromLTRB(MathUtil.RoundToInt(left), MathUtil.RoundToInt(top), MathUtil.RoundToInt(right), MathUtil.RoundToInt(bottom));
    }

    public RectangleF Expand(RectangleF rect)
    {
        // Only the negative offsets move an edge, but the scale takes both, as the rect spans the
        // whole crop window. For example, left -0.25 and right -0.25 give a scale of 1/1.5, so
        // each side takes 1/6 of the width and the middle keeps 2/3 of it.
        double scaleX = 1d / (1d - cropLeft - cropRight);
        double scaleY = 1d / (1d - cropTop - cropBottom);
        double expandLeft = -Math.Min(0d, cropLeft);
        double expandRight = -Math.Min(0d, cropRight);
        double expandTop = -Math.Min(0d, cropTop);
        double expandBottom = -Math.Min(0d, cropBottom);
        double left = rect.Left + rect.Width * expandLeft * scaleX;
        double right = rect.Left + rect.Width * (1d - expandRight * scaleX);
        double top = rect.Top + rect.Height * expandTop * scaleY;
        double bottom = rect.Top + rect.Height * (1d - expandBottom * scaleY);
        return RectangleF.FromLTRB((float)left, (float)top, (float)right, (float)bottom);
    }

    public Bitmap2 CropImage(byte[] data)
    {
        // The decoded source is disposed when the block is left. The caller receives whatever
        // image.Crop returned.
        using (Bitmap2 image = new Bitmap2(data))
        {
            Rectangle rect = CropInteger(new Rectangle(0, 0, image.GetWidth(), image.GetHeight()));
            return image.Crop(rect);
        }
    }

    public override int GetHashCode()
    {
        // Each edge's hash gets a different shift before the XOR, so the same value on two
        // different sides usually changes the result.
        return NumberRounding.GetDoubleHash(cropLeft) >> 1
            ^ NumberRounding.GetDoubleHash(cropRight) << 3
            ^ NumberRounding.GetDoubleHash(cropTop) << 1
            ^ NumberRounding.GetDoubleHash(cropBottom) >> 3;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        // This is an exact type comparison, so only another CropRectangle can compare equal.
        if (obj.GetType() != GetType())
            return false;

        CropRectangle other = (CropRectangle)obj;
        // Offsets are compared with MathUtil.AreEqual, while IsZero and the sign checks below use
        // exact comparisons.
        return MathUtil.AreEqual(cropLeft, other.cropLeft)
            && MathUtil.AreEqual(cropRight, other.cropRight)
            && MathUtil.AreEqual(cropTop, other.cropTop)
            && MathUtil.AreEqual(cropBottom, other.cropBottom);
    }

    public bool IsZero()
    {
        return cropLeft == 0d && cropRight == 0d && cropTop == 0d && cropBottom == 0d;
    }

    public bool HasPositive()
    {
        return cropLeft > 0d || cropRight > 0d || cropTop > 0d || cropBottom > 0d;
    }

    public bool HasNegative()
    {
        return cropLeft < 0d || cropRight < 0d || cropTop < 0d || cropBottom < 0d;
    }

    public double GetCropLeft()
    {
        return cropLeft;
    }

    public double GetCropRight()
    {
        return cropRight;
    }

    public double GetCropTop()
    {
        return cropTop;
    }

    public double GetCropBottom()
    {
        return cropBottom;
    }

    /// <summary>
    /// A missing crop counts the same as one whose four offsets are all exactly zero.
    /// </summary>
    public static bool IsNullOrZero(CropRectangle crop)
    {
        return crop == null || crop.IsZero();
    }
}
