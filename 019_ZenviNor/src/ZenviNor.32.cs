/*
 * Applies four fractional margins to rectangles and images and defines a file cache key for EMF
 * comments. Margins4 crops by moving each edge inward by its fraction of the width or height. It
 * scales outward for negative margins in ScaleRectangle and also feeds hash keys built from image
 * data. EmfCommentRecord adds a comment identifier to a file cache key, and that identifier takes
 * part in equality, hashing and the formatted text.
 */
using System;

[Serializable]
internal sealed class Margins4
{
    /// <summary>
    /// Margins are fractions of the rectangle size: 0.1 means ten percent of the width or height.
    /// </summary>
    private readonly double left;
    private readonly double right;
    private readonly double top;
    private readonly double bottom;

    public Margins4(double left, double right, double top, double bottom)
    {
        this.left = left;
        this.right = right;
        this.top = top;
        this.bottom = bottom;
    }

    public FloatRect CropRectangle(FloatRect rect)
    {
        // Each edge moves by its fraction of the size. With left 0 and width 200, left 0.1 and
        // right 0.2 give edges 20 and 160. Negative margins move edges outward here.
        double newLeft = rect.GetLeft() + rect.GetWidth() * left;
        double newRight = rect.GetLeft() + rect.GetWidth() * (1.0 - right);
        double newTop = rect.GetTop() + rect.GetHeight() * top;
        double newBottom = rect.GetTop() + rect.GetHeight() * (1.0 - bottom);
        FloatRect result = FloatRect.FromLTRB(
            (float)newLeft,
            (float)newTop,
            (float)newRight,
            (float)newBottom
        );
        return result;
    }

    public IntRectangle CropRect(IntRectangle rect)
    {
        // Negative margins are clamped to zero, so this crop never moves an edge outward. The
        // edges are then rounded to integers.
        double newLeft = rect.GetX() + rect.GetWidth() * Math.Max(0.0, left);
        double newRight = rect.GetX() + rect.GetWidth() * (1.0 - Math.Max(0.0, right));
        double newTop = rect.GetY() + rect.GetHeight() * Math.Max(0.0, top);
        double newBottom = rect.GetY() + rect.GetHeight() * (1.0 - Math.Max(0.0, bottom));
        IntRectangle result = IntRectangle.FromEdges(
            BinaryUtil.RoundToInt(newLeft),
            BinaryUtil.RoundToInt(newTop),
            BinaryUtil.RoundToInt(newRight),
            BinaryUtil.RoundToInt(newBottom)
        );
        return result;
    }

    /// <summary>
    /// Only negative margins move an edge, and the sum of both margins of a pair sets the scale, as
    /// the rect spans the whole crop window. For example, left = right = -0.25 gives scaleX = 1 /
    /// 1.5. On a width of 300 that makes the edges 50 and 250. With no negative margins the
    /// rectangle comes back unchanged.
    /// </summary>
    public FloatRect ScaleRectangle(FloatRect rect)
    {
        double scaleX =
            1.0 / (1.0 - left - right);

        double scaleY =
            1.0 / (1.0 - top - bottom);

        double leftExcess =
            -Math.Min(0.0, left);

        double rightExcess =
            -Math.Min(0.0, right);

        double topExcess =
            -Math.Min(0.0, top);

        double bottomExcess =
            -Math.Min(0.0, bottom);

        double newLeft =
            rect.GetLeft() + rect.GetWidth() * leftExcess * scaleX;

        double newRight =
            rect.GetLeft() + rect.GetWidth() * (1.0 - rightExcess * scaleX);

        double newTop =
            rect.GetTop() + rect.GetHeight() * topExcess * scaleY;

        double newBottom =
            rect.GetTop() + rect.GetHeight() * (1.0 - bottomExcess * scaleY);

        return FloatRect.FromLTRB((float)newLeft, (float)newTop, (float)newRight, (float)newBottom);
    }

    public ImageBuffer CropImage(byte[] data)
    {
        // The source buffer is disposed on leaving the block, and only the buffer returned by
        // CropTo is handed back.
        using (ImageBuffer image = new ImageBuffer(data))
        {
            IntRectangle cropArea =
                CropRect(new IntRectangle(0, 0, image.GetWidth(), image.GetHeight()));

            ImageBuffer cropped = image.CropTo(cropArea);
            return cropped;
        }
    }

    public override int GetHashCode()
    {
        // Each margin's hash gets its own shift before the XOR, so the four sides are mixed with
        // different weights.
        int hash = DoubleHasher.HashDouble(left) >> 1;
        hash = hash ^ DoubleHasher.HashDouble(right) << 3;
        hash = hash ^ DoubleHasher.HashDouble(top) << 1
            ^ DoubleHasher.HashDouble(bottom) >> 3;
        return hash;
    }

    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }

    public bool IsZero()
    {
        return left == 0.0
            && right == 0.0
            && top == 0.0
            && bottom == 0.0;
    }

    public bool HasPositive()
    {
        return left > 0.0
            || right > 0.0
            || top > 0.0
            || bottom > 0.0;
    }

    public bool HasNegative()
    {
        return left < 0.0
            || right < 0.0
            || top < 0.0
            || bottom < 0.0;
    }

    public static bool IsNullOrZero(Margins4 margins)
    {
        if (margins == null)
        {
            return true;
        }

        return margins.IsZero();
    }

    public static int ComputeHash(byte[] data, Margins4 margins)
    {
        // The data is reduced to a Guid by GuidReader, and that Guid's hash stands for the data.
        Guid id = GuidReader.ToGuid(data);
        int dataHash = id.GetHashCode();
        // Margins affect the hash only when at least one is positive. Null margins, or margins
        // that are all zero or negative, add 0 and hash like no margins at all.
        int marginsHash =
            margins != null && margins.HasPositive()
                ? margins.GetHashCode()
                : 0;

        return dataHash ^ marginsHash;
    }

    public static int ComputeHash(byte[] data, Margins4 margins, ColorRange colorRange)
    {
        int hash = ComputeHash(data, margins);
        if (colorRange != null)
        {
            // Multiplying by 397 before the XOR mixes in the color range, and a null range leaves
            // the hash unchanged.
            hash = hash * 397 ^ colorRange.GetHashCode();
        }

        return hash;
    }

    internal double GetLeft()
    {
        return left;
    }

    internal double GetTop()
    {
        return right;
    }

    internal double GetRight()
    {
        return top;
    }

    internal double GetBottom()
    {
        return bottom;
    }
}

internal class EmfCommentRecord : FileCacheKey
{
    /// <summary>
    /// Named values that a comment identifier can hold.
    /// </summary>
    internal enum EmfCommentType : uint
    {
        EMR_COMMENT_EMFSPOOL = 0x00000000u,
        EMR_COMMENT_EMFPLUS = 0x2B464D45u,
        EMR_COMMENT_PUBLIC = 0x43494447u
    }

    private uint commentIdentifier;

    internal uint GetCommentIdentifier()
    {
        return commentIdentifier;
    }

    internal void SetCommentIdentifier(uint value)
    {
        commentIdentifier = value;
    }

    public override string ToString()
    {
        // The format string comes from the resource table and is filled with the base text and the
        // identifier.
        string format = ResourceStrings2.GetString(-923737999);
        return string.Format(format, base.ToString(), commentIdentifier);
    }

    /// <summary>
    /// Equal only when IsSameAs accepts the other record and both identifiers match.
    /// </summary>
    protected bool IsEqualTo(EmfCommentRecord other)
    {
        if (!IsSameAs(other))
        {
            return false;
        }

        return commentIdentifier == other.commentIdentifier;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        // Runtime types must match exactly, so an instance of a derived type never equals a base
        // instance.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((EmfCommentRecord)obj);
    }

    public override int GetHashCode()
    {
        // The base hash is mixed with the identifier, the same field that Equals compares.
        return base.GetHashCode() * 397 ^ (int)commentIdentifier;
    }
}
