/*
 * Blends source pixels into a destination buffer, limited to the part of each requested rectangle
 * that lies inside bounds. Each pixel goes through the blend handler registered for blendMode at a
 * fixed opacity. One constructor wraps an image loader in its own Argb32PixelLoader through a
 * PartialLoaderAdapter. The other uses a given partial loader directly and fetches the whole
 * requested rectangle from it. Process gets the source pixels first and then blends them in place
 * into the caller's array.
 */
using SelneNo;

[LabelAttribute]
internal sealed class PartialArgb32Adapter : IPartialArgb32PixelLoader
{
    private BlendMode blendMode;

    private byte opacity;

    private Rectangle bounds;

    private IPartialArgb32PixelLoader loader;

    private PartialLoaderAdapter partialLoader;

    private bool useAlpha;

    /// <summary>
    /// True only when the image-loader constructor is used; the other constructor leaves it false.
    /// </summary>
    private bool useOwnLoader;

    /// <summary>
    /// Added to source coordinates so the source can be read from a shifted position.
    /// </summary>
    private Point offset;

    public PartialArgb32Adapter(IRasterImageArgb32PixelLoader imageLoader, Rectangle bounds, BlendMode blendMode, byte opacity, Point offset = default(Point), bool useAlpha = true)
    {
        this.bounds = bounds;
        this.offset = offset;
        this.useAlpha = useAlpha;
        this.blendMode = blendMode;
        this.opacity = opacity;
        this.useOwnLoader = true;
        this.loader = new Argb32PixelLoader();
        this.partialLoader = new PartialLoaderAdapter(imageLoader, this.loader);
    }

    public PartialArgb32Adapter(IPartialArgb32PixelLoader loader, Rectangle bounds, BlendMode blendMode, byte opacity, Point offset = default(Point), bool useAlpha = true)
    {
        this.bounds = bounds;
        this.useAlpha = useAlpha;
        this.blendMode = blendMode;
        this.opacity = opacity;
        this.offset = offset;
        this.loader = loader;
    }

    public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        // Source pixels are fetched even when the rectangle misses bounds, but blending runs only
        // when the two overlap.
        Rectangle intersection = Rectangle.Intersect(rectangle, this.bounds);
        Pair2<int[], Rectangle> source = this.GetSourcePixels(rectangle);
        PartialArgb32Adapter.BlendFunction operation;
        // With useAlpha false, the result keeps the background's alpha byte and takes only the
        // color channels from the blend.
        if (this.useAlpha)
        {
            operation = new PartialArgb32Adapter.BlendFunction(PartialArgb32Adapter.BlendPixel);
        }
        else
        {
            operation = new PartialArgb32Adapter.BlendFunction(PartialArgb32Adapter.BlendWithoutAlpha);
        }
        if (!intersection.IsEmpty)
        {
            this.BlendRegion(pixels, rectangle, source.GetFirst(), source.GetSecond(), this.blendMode, this.opacity, operation);
        }
    }

    private Pair2<int[], Rectangle> GetSourcePixels(Rectangle rectangle)
    {
        Rectangle intersection = Rectangle.Intersect(rectangle, this.bounds);
        // Converts the overlap into bounds-relative coordinates plus offset. With bounds.Left 100,
        // overlap Left 120 and offset.X 5, reading starts at source X 25.
        Rectangle sourceRect = new Rectangle(intersection.Left - this.bounds.Left + this.offset.X, intersection.Top - this.bounds.Top + this.offset.Y, intersection.Width, intersection.Height);
        Rectangle targetRect = new Rectangle(intersection.Left, intersection.Top, intersection.Width, intersection.Height);
        if (this.useOwnLoader)
        {
            // The loaded pixels collect in the owned Argb32PixelLoader and are read back from it.
            // The returned rectangle is the overlap in destination coordinates, and BlendRegion
            // indexes the source array by that rectangle.
            RectangleTiler.ProcessRegion(sourceRect, this.partialLoader, null);
            Argb32PixelLoader pixelLoader = this.loader as Argb32PixelLoader;
            return new Pair2<int[], Rectangle>(pixelLoader.GetPixels(), targetRect);
        }
        // This branch loads the full requested rectangle rather than just the overlap, with start
        // and end shifted by offset. The rectangle itself is returned as the source area.
        int[] pixels = new int[rectangle.Width * rectangle.Height];
        this.loader.Process(rectangle, pixels, new Point(rectangle.Left + this.offset.X, rectangle.Top + this.offset.Y), new Point(rectangle.Right + this.offset.X, rectangle.Bottom + this.offset.Y));
        return new Pair2<int[], Rectangle>(pixels, rectangle);
    }

    private void BlendRegion(int[] target, Rectangle targetRect, int[] source, Rectangle sourceRect, BlendMode mode, byte alpha, PartialArgb32Adapter.BlendFunction operation)
    {
        AlphaBlender blender = HandlerRegistry.FindHandler(mode);
        // Visits only points inside both the source area and bounds. Both arrays are indexed
        // row-major by their own rectangle's width: with targetRect at (0,0) and width 10, point
        // (3,2) maps to index 23.
        Rectangle area = Rectangle.Intersect(sourceRect, this.bounds);
        for (int x = area.Left; x < area.Right; x++)
        {
            for (int y = area.Top; y < area.Bottom; y++)
            {
                int targetIndex = x - targetRect.Left + (y - targetRect.Top) * targetRect.Width;
                int sourceIndex = x - sourceRect.Left + (y - sourceRect.Top) * sourceRect.Width;
                target[targetIndex] = operation(blender, target[targetIndex], source[sourceIndex], alpha);
            }
        }
    }

    public static int BlendWithoutAlpha(AlphaBlender blender, int background, int foreground, byte alpha)
    {
        int blended = PartialArgb32Adapter.BlendPixel(blender, background, foreground, alpha);
        // Keeps the top byte of the background and takes the lower three bytes from the blended
        // result.
        return (background >> 24 & 255) << 24 | (blended >> 16 & 255) << 16 | (blended >> 8 & 255) << 8 | blended & 255;
    }

    public static int BlendPixel(AlphaBlender blender, int background, int foreground, byte alpha)
    {
        // The shift on a signed int is arithmetic, so this is zero only when the foreground's top
        // byte is zero. That pixel leaves the background unchanged.
        if (foreground >> 24 == 0)
        {
            return background;
        }
        return blender.BlendPixel(background, foreground, alpha);
    }

    private delegate int BlendFunction(AlphaBlender blender, int background, int foreground, byte alpha);
}
