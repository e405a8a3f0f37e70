using System;
using System.Collections;
using ZenviNor;
using Rectangle = ZenviNor.Rectangle;

sealed partial class ContextRegistry
{
    private readonly DitheringPipeline pipeline;
    private readonly object userData;

    /// <summary>
    /// Initializes a new instance of the <see cref="ContextRegistry"/> class.
    /// </summary>
    /// <param name="pipeline">The pipeline.</param>
    internal ContextRegistry(DitheringPipeline pipeline)
    {
        this.pipeline = pipeline;
    }

    private ContextRegistry(DitheringPipeline pipeline, object userData)
    {
        this.pipeline = pipeline;
        this.userData = userData;
    }

    private static readonly object syncRoot = new object();
    /// <summary>
    /// Maps each reader object to its context; every access goes through syncRoot because Hashtable
    /// writes are not thread-safe.
    /// </summary>
    private static readonly System.Collections.Hashtable registry = new System.Collections.Hashtable();

    /// <summary>
    /// Enrolls the specified object.
    /// </summary>
    /// <param name="readerObject">The reader object.</param>
    /// <param name="image">The image.</param>
    internal static void Register(object readerObject, object image)
    {
        // The user data and pipeline come from the topmost owner of the image, so every nested
        // image shares the root's settings.
        DitheringPipeline target = null;
        object data = null;
        CadRasterImage2 root = GetRootImage(image);

        if (root != null)
        {
            data = root.GetUserData();
            target = CreatePipeline(data as NodePair2);
        }

        // Falls back to a default pipeline when there is no root image or no pipeline can be built
        // from its data.
        if (target == null)
        {
            target = new DitheringPipeline();
        }

        ContextRegistry context = new ContextRegistry(target, data);
        lock (ContextRegistry.syncRoot)
        {
            // Registering the same reader again replaces its earlier context.
            ContextRegistry.registry[readerObject] = context;
        }
    }

    /// <summary>
    /// Gets the registered context.
    /// </summary>
    /// <param name="readerObject">The reader object.</param>
    /// <returns></returns>
    internal static ContextRegistry Find(object readerObject)
    {
        lock (ContextRegistry.syncRoot)
        {
            // Returns null when the reader was never registered or has already been removed.
            return ContextRegistry.registry[readerObject] as ContextRegistry;
        }
    }

    /// <summary>
    /// Unenrolls the specified reader object.
    /// </summary>
    /// <param name="readerObject">The reader object.</param>
    internal static void Unregister(object readerObject)
    {
        lock (ContextRegistry.syncRoot)
        {
            // Has no effect when the reader is not registered.
            ContextRegistry.registry.Remove(readerObject);
        }
    }

    /// <summary>
    /// Writes the data.
    /// </summary>
    /// <param name="metrics">The viewport metrics.</param>
    /// <param name="bounds">The rectangle.</param>
    /// <param name="colors">The colors.</param>
    /// <param name="palette">The palette.</param>
    /// <param name="cache">The render cache.</param>
    internal void Draw(IViewportMetrics metrics, Rectangle bounds, System.Collections.Generic.IList<int> colors, ZenviNor.IColorPalette palette, RenderCache2 cache)
    {
        ContextRegistry self = this;
        DitheringPipeline target = self.pipeline;
        System.Collections.Generic.IList<int> pixels = colors;
        Rectangle area = bounds;

        target.Draw(pixels, area, metrics, palette, cache);
    }

    /// <summary>
    /// Writes the packed colors.
    /// </summary>
    /// <param name="metrics">The viewport metrics.</param>
    /// <param name="bounds">The rectangle.</param>
    /// <param name="colors">The colors.</param>
    /// <param name="palette">The palette.</param>
    /// <param name="cache">The render cache.</param>
    internal void DrawPacked(IViewportMetrics metrics, Rectangle bounds, long[] colors, ZenviNor.IColorPalette palette, RenderCache2 cache)
    {
        ContextRegistry self = this;
        DitheringPipeline target = self.pipeline;
        long[] pixels = colors;
        Rectangle area = bounds;
        ZenviNor.IColorPalette colorPalette = palette;
        RenderCache2 renderCache = cache;

        target.DrawLong(pixels, area, metrics, colorPalette, renderCache);
    }

    /// <summary>
    /// Writes the raw data.
    /// </summary>
    /// <param name="metrics">The viewport metrics.</param>
    /// <param name="bounds">The rectangle.</param>
    /// <param name="data">The data.</param>
    /// <param name="options">The render options.</param>
    /// <param name="cache">The render cache.</param>
    internal void Draw(IViewportMetrics metrics, Rectangle bounds, byte[] data, RenderOptions6 options, RenderCache2 cache)
    {
        ContextRegistry self = this;
        DitheringPipeline target = self.pipeline;
        byte[] bits = data;
        RenderOptions6 renderOptions = options;

        // Only this overload passes the stored user data on to the pipeline.
        target.Draw(bits, renderOptions, bounds, metrics, cache, userData);
    }

    /// <summary>
    /// Writes the image.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="palette">The palette.</param>
    /// <param name="cache">The render cache.</param>
    internal void Draw(RasterImage3 image, ZenviNor.IColorPalette palette, RenderCache2 cache)
    {
        ContextRegistry self = this;
        DitheringPipeline target = self.pipeline;
        RasterImage3 source = image;
        ZenviNor.IColorPalette colorPalette = palette;
        RenderCache2 renderCache = cache;

        target.Draw(source, colorPalette, renderCache);
    }

    /// <summary>
    /// Packs pixels into one bit each, least significant bit first, running across rows with no
    /// padding at row ends. A bit is set for every pixel that is not -1, i.e. not fully opaque
    /// white. For example, 3x3 pixels need (9+7)/8 = 2 bytes.
    /// </summary>
    private static unsafe byte[] ToMonochromeBits(RasterImage3 image, int width, int height)
    {
        // Convert to 1bpp array
        int y, x;
        int bit = 0;
        byte current = 0;
        int position = 0;

        // Lock the data
        IndexRecord2 data = image.LockBits(new IntRectangle(0, 0, width, height), LockMode.ReadOnly, PixelFormat3.Format32bppRgb);

        int length = (width * height + 7) / 8;
        byte[] result = new byte[length];

        try
        {
            int* start = (int*)data.Handle().ToPointer();

            for (y = 0; y < height; y++)
            {
                // The stride from the locked data is used because rows may be padded beyond
                // width*4 bytes.
                int* row = (int*)((byte*)start + data.ThirdIndex() * y);
                for (x = 0; x < width; x++)
                {
                    int pixel = *row++;
                    if (pixel != -1) current |= (byte)(1 << bit);

                    // Flushes the partial last byte so the trailing bits are not lost.
                    bool last = (x == width - 1) && (y == height - 1);

                    // If we have filled the byte, or we are at the end 
                    // then add the byte to the array.
                    if ((++bit > 7) || last)
                    {
                        result[position++] = current;
                        bit = 0;
                        current = 0;
                    }
                }
            }
        }
        finally
        {
            // Unlocks even when reading fails, so the image is not left locked.
            image.UnlockBits(data);
        }

        return result;
    }

    /// <summary>
    /// Follows owner links up to the top; a non-CadRasterImage2 argument gives null.
    /// </summary>
    private static CadRasterImage2 GetRootImage(object image)
    {
        CadRasterImage2 root = image as CadRasterImage2;
        if (root != null)
        {
            while (root.GetOwner() != null)
            {
                root = root.GetOwner();
            }
        }
        return root;
    }
}
