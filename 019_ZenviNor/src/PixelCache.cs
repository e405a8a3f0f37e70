/*
 * Holds a 32-bit raster in memory as one int per pixel, width times height, and serves as both
 * pixel sink and pixel source. Every constructor ends in the width/height one, which allocates the
 * array. The source-based constructors allocate again and copy the source's properties when a
 * source is given.
 */
using ZenviNor;

[MarkedCode]
internal sealed partial class PixelCache : RasterImage, IPixelSink, IBitmapSource, ICacheable, FillContext
{
    public PixelCache(Rectangle rectangle) : this(rectangle.Width, rectangle.Height)
    {
    }

    public PixelCache(RasterImage source, Rectangle rectangle) : this(rectangle.Width, rectangle.Height)
    {
        InitializeFrom(source);
    }

    public PixelCache(RasterImage source, int width, int height) : this(width, height)
    {
        InitializeFrom(source);
    }

    public PixelCache(int width, int height)
    {
        this.width = width;
        this.height = height;
        AllocatePixels();
    }

    public override int BitsPerPixel
    {
        get { return 32; }
    }

    public override int Width
    {
        get { return width; }
    }

    public override int Height
    {
        get { return height; }
    }

    public override bool IsCached
    {
        get { return true; }
    }

    public void Process(Rectangle rectangle, int[] buffer, Point start, Point end)
    {
        // The buffer must hold exactly one int per pixel of the rectangle, so 10x4 needs 40. Only
        // the part inside the cache bounds is stored, and start and end are not used here.
        if (buffer.Length != rectangle.Width * rectangle.Height)
        {
            throw new ColorModeException(StringTable.GetString(-933790132));
        }

        Rectangle area = Rectangle.Intersect(Bounds, rectangle);
        PixelCopier.StoreRegion(pixels, Bounds, buffer, area);
    }

    public void DrawTo(Rectangle rectangle, IPixelSink sink)
    {
        // A fresh buffer for the rectangle goes through this cache's own Process first and then to
        // the sink, with the rectangle's corners as start and end.
        int[] buffer = new int[rectangle.Width * rectangle.Height];
        Point start = new Point(Bounds.Left, Bounds.Top);
        Point end = new Point(Bounds.Right, Bounds.Bottom);
        Process(rectangle, buffer, start, end);
        start = new Point(rectangle.Left, rectangle.Top);
        end = new Point(rectangle.Right, rectangle.Bottom);
        sink.Process(rectangle, buffer, start, end);
    }

    protected override void ReadPixels(Rectangle rectangle, int[] buffer)
    {
        PixelCopier.LoadRegion(pixels, Bounds, buffer, rectangle);
    }

    private void AllocatePixels()
    {
        pixels = new int[Width * Height];
    }

    private void InitializeFrom(RasterImage source)
    {
        pixels = new int[Width * Height];
        if (source != null)
        {
            CopyProperties(source.GetProperties());
        }
    }
}
