/*
 * Produces an ARGB pixel buffer of the given size by decoding a sample of the
 * PlaceholderMaskProvider.andq image. Render picks a centred sample area and takes a mask from the
 * shared or the fallback rasterizer, depending on the image size. ScanlineDecoder then writes
 * through PartialArgbLoader into the buffer. The first full render also disposes the memory
 * tracker.
 */
using System;
using SelneNo;

internal sealed class TileRenderer : IDisposable
{
    private readonly int width;
    private readonly int height;
    private readonly MemoryTracker memoryTracker;
    private readonly PartialArgbLoader loader;
    private readonly ScanlineDecoder decoder;

    /// <summary>
    /// Initializes a new instance of the <see cref="TileRenderer" /> class.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public TileRenderer(int width, int height)
    {
        this.width = width;
        this.height = height;
        this.memoryTracker = MemoryTracker.CreateRoot(0);
        this.loader = new PartialArgbLoader(new Rectangle(0, 0, width, height), new Point());
        this.decoder = new ScanlineDecoder(PlaceholderMaskProvider.andq.Width, PlaceholderMaskProvider.andq.Height, width, height, 
            this.loader, this.memoryTracker);
    }

    /// <summary>
    /// Performs analysis and gets image pixels.
    /// </summary>
    /// <returns>The pixels.</returns>
    public int[] Render()
    {
        var accessor = this.loader;
        // Once the loader holds a buffer it is returned as is, so the decode is not repeated.
        if (accessor.Buffer() != null)
        {
            return accessor.Buffer();
        }

        var source = new Rectangle(0, 0, PlaceholderMaskProvider.andq.Width, PlaceholderMaskProvider.andq.Height);
        var sampleArea = GetSampleArea(source);
        int[] mask;
        if (RasterizerProvider.IsLargeImage(source))
        {
            mask = RasterizerProvider.GetSharedRasterizer().SampleRange(sampleArea.Width, sampleArea.Height);
        }
        else
        {
            mask = RasterizerProvider.GetFallbackRasterizer().SampleRange(sampleArea.Width, sampleArea.Height);
        }

        this.decoder.Process(source, mask, Point.Empty, Point.Empty);
        this.Dispose();
        return accessor.Buffer();
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        this.memoryTracker?.Dispose();
    }

    /// <summary>
    /// Picks a sample rectangle centred in source. A large source gets the threshold size, or a
    /// square whose side is ScaleDimension of its longer side when that fits both sides. A smaller
    /// source gets a square of its shorter side, widened or heightened on any axis whose scaled
    /// length exceeds the threshold width.
    /// </summary>
    private static Rectangle GetSampleArea(Rectangle source)
    {
        var area = source;
        if (RasterizerProvider.IsLargeImage(source))
        {
            area.Size = RasterizerProvider.LargeImageThreshold;
            int side = ScaleDimension(Math.Max(source.Width, source.Height));
            if (side <= source.Width && side <= source.Height)
            {
                area.Size = new Size(side, side);
            }
        }
        else
        {
            int side = Math.Min(area.Width, area.Height);
            area.Height = side;
            area.Width = side;
            if (ScaleDimension(source.Width) > RasterizerProvider.LargeImageThreshold.Width)
            {
                area.Width = ScaleDimension(source.Width);
            }

            if (ScaleDimension(source.Height) > RasterizerProvider.LargeImageThreshold.Width)
            {
                area.Height = ScaleDimension(source.Height);
            }
        }

        var size = area.Size;
        // Centring example: a 400 by 300 source with a 100 by 100 area gives X 150 and Y 100.
        area.X += (source.Width - size.Width) / 2;
        area.Y += (source.Height - size.Height) / 2;
        return area;
    }

    /// <summary>
    /// Caps value at the threshold width unless 4% of value already reaches it. Example with a
    /// threshold width of 100: 5000 gives 200, 1000 gives 100 and 80 gives 80.
    /// </summary>
    private static int ScaleDimension(int value)
    {
        int threshold = RasterizerProvider.LargeImageThreshold.Width;
        if (value * 0.04 >= threshold)
        {
            return (int)(value * 0.04);
        }

        if (value >= threshold)
        {
            return threshold;
        }

        return value;
    }
}
