/*
 * Holds four edge ratios, each a fraction of a rectangle's width or height, and applies them to
 * rectangles and images. Positive ratios move edges inward. CropRectangle and CropImage ignore
 * negative ratios, while ExpandRectangleF uses only the negative ones. The static cache-key
 * methods hash image bytes with MD5 and mix in the region and ColorRange hashes through
 * CombineHash.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class CropRegion
{
    private readonly double leftRatio;
    private readonly double rightRatio;
    private readonly double topRatio;
    private readonly double bottomRatio;

    public CropRegion(double left, double right, double top, double bottom)
    {
        this.leftRatio = left;
        this.rightRatio = right;
        this.topRatio = top;
        this.bottomRatio = bottom;
    }

    /// <summary>
    /// Moves each edge inward by its ratio without clamping, so a negative ratio pushes its edge
    /// outward. Example: r = (0, 0, 200, 100) with left 0.1, right 0.2, top 0.05 and bottom 0 gives
    /// left 20, right 160, top 5, bottom 100.
    /// </summary>
    public RectangleF CropRectangleF(RectangleF r)
    {
        var left = r.Left + (r.Width * this.leftRatio);
        var right = r.Left + (r.Width * (1.0 - this.rightRatio));
        var top = r.Top + (r.Height * this.topRatio);
        var bottom = r.Top + (r.Height * (1.0 - this.bottomRatio));
        return RectangleF.FromLTRB((float)left, (float)top, (float)right, (float)bottom);
    }

    /// <summary>
    /// Works like CropRectangleF, but negative ratios count as zero so the result never grows past
    /// r. Edges are rounded to integers through GeneralUtils.RoundToInt.
    /// </summary>
    public Rectangle CropRectangle(Rectangle r)
    {
        var left = r.Left + (r.Width * Math.Max(0d, this.leftRatio));
        var right = r.Left + (r.Width * (1.0 - Math.Max(0d, this.rightRatio)));
        var top = r.Top + (r.Height * Math.Max(0d, this.topRatio));
        var bottom = r.Top + (r.Height * (1.0 - Math.Max(0d, this.bottomRatio)));
        return Rectangle.FromLTRB(
           GeneralUtils.RoundToInt(left),
           GeneralUtils.RoundToInt(top),
           GeneralUtils.RoundToInt(right),
           GeneralUtils.RoundToInt(bottom));
    }

    /// <summary>
    /// Finds where the original content sits inside a canvas grown by the negative ratios. Each
    /// axis scale is one over one minus both ratios on that axis. Example: left -0.25 and right 0
    /// give xScale 1/1.25 = 0.8, so for width 100 the content spans 20 to 100.
    /// </summary>
    public RectangleF ExpandRectangleF(RectangleF r)
    {
        var xScale = 1.0 / (1.0 - this.leftRatio - this.rightRatio);
        var yScale = 1.0 / (1.0 - this.topRatio - this.bottomRatio);

        var newLeft = -Math.Min(0d, this.leftRatio);
        var newRight = -Math.Min(0d, this.rightRatio);
        var newTop = -Math.Min(0d, this.topRatio);
        var newBottom = -Math.Min(0d, this.bottomRatio);

        var left = r.Left + (r.Width * newLeft * xScale);
        var right = r.Left + (r.Width * (1.0 - (newRight * xScale)));
        var top = r.Top + (r.Height * newTop * yScale);
        var bottom = r.Top + (r.Height * (1.0 - (newBottom * yScale)));
        return RectangleF.FromLTRB((float)left, (float)top, (float)right, (float)bottom);
    }

    public ImageWrapper CropImage(byte[] data)
    {
        // The decoded source wrapper is disposed on return, so the caller holds only what
        // CloneRegion returns.
        using (var image = new ImageWrapper(data))
        {
            var source = this.CropRectangle(new Rectangle(0, 0, image.GetWidth(), image.GetHeight()));
            return image.CloneRegion(source);
        }
    }

    public ImageWrapper CropImage(Stream data)
    {
        using (var image = new ImageWrapper(data))
        {
            var source = this.CropRectangle(new Rectangle(0, 0, image.GetWidth(), image.GetHeight()));
            return image.CloneRegion(source);
        }
    }

    public override int GetHashCode()
    {
        return ((HashHelper.whc(this.leftRatio) >> 1) ^ (HashHelper.whc(this.rightRatio) << 3))
            ^ ((HashHelper.whc(this.topRatio) << 1) ^ (HashHelper.whc(this.bottomRatio) >> 3));
    }

    /// <summary>
    /// The base is object, so equality stays by reference even for two regions with the same
    /// ratios.
    /// </summary>
    public override bool Equals(object a)
    {
        return base.Equals(a);
    }

    public bool IsZero()
    {
        return this.leftRatio == 0 && this.rightRatio == 0 && this.topRatio == 0 && this.bottomRatio == 0;
    }

    public bool HasPositiveComponent()
    {
        return this.leftRatio > 0 || this.rightRatio > 0 || this.topRatio > 0 || this.bottomRatio > 0;
    }

    public bool HasNegativeComponent()
    {
        return this.leftRatio < 0 || this.rightRatio < 0 || this.topRatio < 0 || this.bottomRatio < 0;
    }

    public static bool IsNullOrZero(CropRegion region)
    {
        return region == null || region.IsZero();
    }

    public static int ComputeCacheKey(byte[] buffer, CropRegion region)
    {
        return ComputeCacheKeyCore(buffer, region, null);
    }

    public static int ComputeCacheKey(Stream buffer, CropRegion region)
    {
        return ComputeCacheKeyCore(buffer, region, null);
    }

    public static int ComputeCacheKey(byte[] buffer, CropRegion region, ColorRange options)
    {
        return ComputeCacheKeyCore(buffer, region, options);
    }

    public static int ComputeCacheKey(Stream buffer, CropRegion region, ColorRange options)
    {
        return ComputeCacheKeyCore(buffer, region, options);
    }

    /// <summary>
    /// Hashes the stream from its start to its length, whatever its current position, and puts the
    /// position back before returning. When TryGetBuffer exposes a backing array, that array is
    /// hashed directly; otherwise ComputeHash reads the stream. The 16 MD5 bytes become a Guid,
    /// whose hash code starts the key.
    /// </summary>
    public static int ComputeCacheKeyCore(Stream buffer, CropRegion region, ColorRange options)
    {
        long currentPos = buffer.Position;

        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            buffer.Seek(0, SeekOrigin.Begin);
            int hashCode;
            byte[] bufferBytes;
            if (StreamUtils.TryGetBuffer(buffer, out bufferBytes))
            {
                Guid guid = new Guid(md5.ComputeHash(bufferBytes, (int)buffer.Position, (int)buffer.Length));
                hashCode = guid.GetHashCode();
            }
            else
            {
                Guid guid = new Guid(md5.ComputeHash(buffer));
                hashCode = guid.GetHashCode();
            }

            // A region with no positive ratio crops nothing, so it contributes 0, the same as no
            // region at all.
            int regionHashCode = region != null && region.HasPositiveComponent() ? region.GetHashCode() : 0;
            hashCode = CombineHash(hashCode, regionHashCode);

            hashCode = CombineHash(hashCode, options != null ? options.GetHashCode() : 0);

            buffer.Position = currentPos;
            return hashCode;
        }
    }

    /// <summary>
    /// Combines hashes the same way as the stream overload, but always hashes the whole array; a
    /// missing ColorRange contributes 0.
    /// </summary>
    public static int ComputeCacheKeyCore(byte[] buf, CropRegion region, ColorRange options)
    {
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            Guid guid = new Guid(md5.ComputeHash(buf));
            int hashCode = guid.GetHashCode();
            int regionHashCode = region != null && region.HasPositiveComponent() ? region.GetHashCode() : 0;
            return CombineHash(CombineHash(hashCode, regionHashCode), options != null ? options.GetHashCode() : 0);
        }
    }

    /// <summary>
    /// Multiplies by 33 through a shift and an add, then XORs in the next hash. Example:
    /// CombineHash(2, 5) = 66 ^ 5 = 71.
    /// </summary>
    public static int CombineHash(int initialHash, int property2)
    {
        return ((initialHash << 5) + initialHash) ^ property2;
    }

    internal double GetLeftRatio()
    {
        return this.leftRatio;
    }

    internal double GetRightRatio()
    {
        return this.rightRatio;
    }

    internal double GetTopRatio()
    {
        return this.topRatio;
    }

    internal double GetBottomRatio()
    {
        return this.bottomRatio;
    }
}
