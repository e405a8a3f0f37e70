using System;

using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Represents image data of the GIF frame.
/// </summary>
internal sealed class GifFrameDecoder : IRectangleStatistics, IPixelSource, IDisposableRaster
{
    /// <summary>
    /// The decoder.
    /// </summary>
    private readonly FrameDecoder decoder;

    /// <summary>
    /// The raw data loader.
    /// </summary>
    private readonly IPartialRawDataLoader rawDataLoader;

    /// <summary>
    /// The color palette.
    /// </summary>
    private readonly IColorPalette palette;

    /// <summary>
    /// The local color palette.
    /// </summary>
    private readonly ColorPalette localPalette;

    /// <summary>
    /// The color indexes.
    /// </summary>
    private readonly int[] colorIndexes;

    /// <summary>
    /// The interlacing flag.
    /// </summary>
    private readonly byte interlaced;

    /// <summary>
    /// The lct flag.
    /// </summary>
    private readonly int localTableFlag;

    /// <summary>
    /// The transparent color
    /// </summary>
    private readonly Color transparentColor;

    /// <summary>
    /// The save state restoring flag
    /// </summary>
    private readonly bool restoreState;

    /// <summary>
    /// The frame bounds
    /// </summary>
    private readonly Rectangle bounds;

    /// <summary>
    /// The memory tracker
    /// </summary>
    private readonly MemoryTracker owner;

    /// <summary>
    /// Initializes a new instance of the <see cref="GifFrameDecoder"/> class.
    /// </summary>
    /// <param name="decoder">The decoder.</param>
    /// <param name="rawDataLoader">The raw data loader.</param>
    /// <param name="bounds">The image bounds</param>
    /// <param name="owner">The memory tracker</param>
    public GifFrameDecoder(FrameDecoder decoder, IPartialRawDataLoader rawDataLoader, Rectangle bounds, MemoryTracker owner)
    {
        this.bounds = bounds;
        this.decoder = decoder;
        this.rawDataLoader = rawDataLoader;
        this.owner = owner;
    }

    /// <summary>
    /// Gets the memory tracker.
    /// </summary>
    /// <returns>The memory tracker.</returns>
    public MemoryTracker GetOwner()
    {
        return owner;
    }

    /// <summary>
    /// Setting the memory tracker is not supported.
    /// </summary>
    /// <param name="value">The memory tracker.</param>
    public void SetOwner(MemoryTracker value)
    {
        // The memory tracker is fixed at construction and cannot be replaced.
        throw new NotSupportedException();
    }

    /// <summary>
    /// Processes the image data.
    /// </summary>
    /// <param name="region">
    /// The region of the image to draw.
    /// </param>
    /// <exception cref="OutOfMemoryException">
    /// </exception>
    public void DecodeRegion(Rectangle region)
    {

        int width = region.Width;
        int height = region.Height;
        // Buffers are sized to the whole requested region, not just the part inside the frame
        // bounds.
        int imageSize = width * height;
        // A maximum of zero or less means no limit is applied.
        if (ArrayCopier.GetMaxAllocationSize() > 0 && imageSize > ArrayCopier.GetMaxAllocationSize())
        {
            throw new OutOfMemoryException();
        }

        // The part of the region that lies within the frame; it is empty when they do not overlap.
        Rectangle visibleRegion = Rectangle.Intersect(region, bounds);
        byte[] pixels = new byte[imageSize];

        byte[] preservedPixels = null;
        // A separate buffer is allocated only when the region is partly clipped.
        if (visibleRegion.Width > 0 && visibleRegion.Height > 0 && !visibleRegion.Equals(region))
        {
            preservedPixels = new byte[visibleRegion.Width * visibleRegion.Height];
        }

        // The decoder must fill the whole region. A short read, or a result without its flag set,
        // throws.
        Flags3 result = decoder.Read(pixels, pixels.Length);
        int decodedCount = result.Level;
        if (pixels.Length != decodedCount || !result.IsSet)
        {
            throw new GifImageException(StringTable.GetString(1522699403));
        }

        // With no overlap the data is still decoded, but nothing is passed on.
        if (visibleRegion.Width > 0 && visibleRegion.Height > 0)
        {
            // Relative to the region origin. For example, region at (10,10) with bounds starting
            // at (15,12) gives (5,2).
            Rectangle preserveRect = new Rectangle(
                visibleRegion.Left - region.Left,
                visibleRegion.Top - region.Top,
                visibleRegion.Width,
                visibleRegion.Height);

            byte[] scanline = ArrayCopier.CopyRegion(
                pixels,
                width,
                height,
                preservedPixels,
                preserveRect,
                false);

            // Moved back to absolute coordinates before being handed to the loader.
            preserveRect.Offset(region.Location);

            rawDataLoader.Process(preserveRect, scanline, preserveRect.Location, new Point(preserveRect.Right, preserveRect.Bottom));
        }
    }

    /// <summary>
    /// Gets the memory consumption estimate.
    /// </summary>
    /// <param name="region">The region.</param>
    /// <returns>
    /// Memory consumption in bytes.
    /// </returns>
    public ulong GetRectangleSize(Rectangle region)
    {
        // Two bytes per pixel, so a 100x50 region is estimated at 10000 bytes.
        return (ulong)(region.Width * region.Height) * this.GetTotalSize();
    }

    /// <summary>
    /// Gets the memory consumption estimate for the block of a single Y-line.
    /// </summary>
    /// <param name="region">The region.</param>
    /// <returns>
    /// Memory consumption in bytes.
    /// </returns>
    public ulong GetRectangleOffset(Rectangle region)
    {
        return (ulong)region.Width * this.GetTotalSize();
    }

    /// <summary>
    /// Gets the memory consumption estimate for a pixel.
    /// </summary>
    /// <returns>
    /// Memory consumption in bytes.
    /// </returns>
    public ulong GetTotalSize()
    {
        return 2;
    }
}
