/*
 * Holds a width-by-height array of ARGB32 pixel ints and serves it through the raster-image
 * loading and writing interfaces. Every constructor ends in the width-and-height one, which stores
 * the size and allocates the array. The constructors that take a source image then fill that array
 * through CopyFrom. LoadPartialArgb32Pixels runs the image's own Process over a fresh buffer and
 * hands that buffer to the caller's loader. ReadPixelsInto copies a rectangle of the array
 * straight into a buffer, and FillPixels overwrites every pixel and then releases this image from
 * BoundsCache.
 */
using SelneNo;

/// <summary>
/// Raster image that keeps its ARGB32 pixels in memory.
/// </summary>
[Label]
internal sealed class Argb32RasterImage : RasterImage, IPartialArgb32PixelLoader, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IArgbPixelWriter
{
    private int[] pixels;
    private int width;
    private int height;

    /// <summary>
    /// Only the rectangle's size is used; its position has no effect on the image.
    /// </summary>
    public Argb32RasterImage(Rectangle bounds)
        : this(bounds.Width, bounds.Height)
    {
    }

    public Argb32RasterImage(RasterImage source, Rectangle bounds)
        : this(bounds.Width, bounds.Height)
    {
        this.CopyFrom(source);
    }

    public Argb32RasterImage(RasterImage source, int width, int height)
        : this(width, height)
    {
        this.CopyFrom(source);
    }

    /// <summary>
    /// The fields must be set before AllocatePixels runs, because it reads the size through Width
    /// and Height; a size of 3 by 2 gives a 6-entry array.
    /// </summary>
    public Argb32RasterImage(int width, int height)
    {
        this.width = width;
        this.height = height;
        this.AllocatePixels();
    }

    public override int BitsPerPixel
    {
        get { return 32; }
    }

    public override int Width
    {
        get { return this.width; }
    }

    public override int Height
    {
        get { return this.height; }
    }

    public override bool IsCached
    {
        get { return true; }
    }

    internal override void FillPixels(int color)
    {
        for (int i = 0; i < this.pixels.Length; i++)
        {
            this.pixels[i] = color;
        }

        BoundsCache.Release(this);
    }

    public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        // The buffer must hold exactly one int per pixel of the rectangle, for example 12 for a 4
        // by 3 rectangle, or the call throws.
        if (pixels.Length != rectangle.Width * rectangle.Height)
        {
            throw new PsdFormatException2(StringTable.GetString(1522716648));
        }

        // Only the part of the rectangle that lies inside the image takes part in the copy.
        Rectangle intersection = Rectangle.Intersect(this.Bounds, rectangle);
        PixelBlender2.CopySubRegion(this.pixels, this.Bounds, pixels, intersection);
    }

    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialPixelLoader)
    {
        int[] buffer = new int[rectangle.Width * rectangle.Height];
        Point start = new Point(this.Bounds.Left, this.Bounds.Top);
        Point end = new Point(this.Bounds.Right, this.Bounds.Bottom);
        this.Process(rectangle, buffer, start, end);

        start = new Point(rectangle.Left, rectangle.Top);
        end = new Point(rectangle.Right, rectangle.Bottom);
        partialPixelLoader.Process(rectangle, buffer, start, end);
    }

    private protected override void ReadPixelsInto(Rectangle rectangle, int[] buffer)
    {
        PixelBlender2.CopyRectangle(this.pixels, this.Bounds, buffer, rectangle);
    }

    private void AllocatePixels()
    {
        this.pixels = new int[this.Width * this.Height];
    }

    private void CopyFrom(RasterImage source)
    {
        object[] args = new object[] { this, source };
        ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "R)$SV`5T`*", args);
    }
}
