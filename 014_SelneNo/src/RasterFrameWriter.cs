using System;

/// <summary>
/// Describes a raster frame that is written to a stream.
/// </summary>
/// <seealso cref="IRectangleStatistics" />
/// <seealso cref="IPixelSource" />
/// <seealso cref="IDisposableRaster" />
internal sealed class RasterFrameWriter : IRectangleStatistics, IPixelSource, IDisposableRaster
{
    /// <summary>
    /// The owner.
    /// </summary>
    private readonly MemoryTracker owner;

    /// <summary>
    /// The pixel writer.
    /// </summary>
    private readonly DicomWriterBase writer;

    /// <summary>
    /// The stream.
    /// </summary>
    private System.IO.Stream stream;

    /// <summary>
    /// The image.
    /// </summary>
    private SelneNo.RasterImage image;

    /// <summary>
    /// The bounds of the frame.
    /// </summary>
    private SelneNo.Rectangle bounds;

    /// <summary>
    /// The image descriptor.
    /// </summary>
    private ImageDescriptor options;

    /// <summary>
    /// Initializes a new instance of the <see cref="RasterFrameWriter"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="image">The image.</param>
    /// <param name="options">The image descriptor.</param>
    /// <param name="owner">The owner.</param>
    /// <param name="writer">The pixel writer.</param>
    public RasterFrameWriter(System.IO.Stream stream, SelneNo.RasterImage image, ImageDescriptor options, MemoryTracker owner, DicomWriterBase writer)
    {
        SetStream(stream);
        SetImage(image);
        SetOptions(options);
        this.owner = owner;
        this.writer = writer;
        SelneNo.Point location = SelneNo.Point.Empty;
        // Animation frames keep their offset within the animation; other images start at the
        // origin.
        if (image is SelneNo.IAnimationFrame)
        {
            SelneNo.IAnimationFrame frame = (SelneNo.IAnimationFrame)image;
            location = new SelneNo.Point(frame.FrameLeft, frame.FrameTop);
        }

        // The bounds are fixed at construction from the image size at that time.
        SetBounds(new SelneNo.Rectangle(location, image.Size));
    }

    /// <summary>
    /// Gets the owner.
    /// </summary>
    /// <value>
    /// The owner.
    /// </value>
    public MemoryTracker GetOwner()
    {
        return owner;
    }

    /// <summary>
    /// Setting the owner is not supported.
    /// </summary>
    /// <exception cref="NotSupportedException">Always thrown.</exception>
    public void SetOwner(MemoryTracker value)
    {
        // The owner is set only in the constructor and is read-only afterward.
        throw new NotSupportedException();
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    /// <value>
    /// The stream.
    /// </value>
    protected System.IO.Stream GetStream()
    {
        return stream;
    }

    /// <summary>
    /// Sets the stream.
    /// </summary>
    /// <value>
    /// The stream.
    /// </value>
    private void SetStream(System.IO.Stream value)
    {
        stream = value;
    }

    /// <summary>
    /// Gets the image.
    /// </summary>
    /// <value>
    /// The image.
    /// </value>
    protected SelneNo.RasterImage GetImage()
    {
        return image;
    }

    /// <summary>
    /// Sets the image.
    /// </summary>
    /// <value>
    /// The image.
    /// </value>
    private void SetImage(SelneNo.RasterImage value)
    {
        image = value;
    }

    /// <summary>
    /// Gets the rectangle.
    /// </summary>
    /// <value>
    /// The rectangle.
    /// </value>
    protected SelneNo.Rectangle GetBounds()
    {
        return bounds;
    }

    /// <summary>
    /// Sets the rectangle.
    /// </summary>
    /// <value>
    /// The rectangle.
    /// </value>
    private void SetBounds(SelneNo.Rectangle value)
    {
        bounds = value;
    }

    /// <summary>
    /// Gets the image descriptor.
    /// </summary>
    /// <value>
    /// The image descriptor.
    /// </value>
    protected ImageDescriptor GetOptions()
    {
        return options;
    }

    /// <summary>
    /// Sets the image descriptor.
    /// </summary>
    /// <value>
    /// The image descriptor.
    /// </value>
    private void SetOptions(ImageDescriptor value)
    {
        options = value;
    }

    /// <summary>
    /// Writes the pixels of the rectangle.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    public void Invalidate(SelneNo.Rectangle rectangle)
    {
        // Invalidating a rectangle writes its pixels at once through the writer.
        writer.WritePixels(rectangle);
    }

    /// <summary>
    /// Gets the size of the rectangle in bytes.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <returns>The height of the rectangle times the size of one row.</returns>
    public ulong GetRectangleSize(SelneNo.Rectangle rectangle)
    {
        // The multiplication is done in ulong, so a large height times row size does not overflow
        // int. For 10 rows of 100 pixels at 8 bytes per pixel: 10 * 800 = 8000.
        return (ulong)rectangle.Height * GetRectangleOffset(rectangle);
    }

    /// <summary>
    /// Gets the size of one row of the rectangle in bytes.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <returns>The width of the rectangle times the size of one pixel.</returns>
    public ulong GetRectangleOffset(SelneNo.Rectangle rectangle)
    {
        return (ulong)rectangle.Width * GetTotalSize();
    }

    /// <summary>
    /// Gets the size of one pixel in bytes.
    /// </summary>
    /// <returns>Four plus the width of the image descriptor.</returns>
    public ulong GetTotalSize()
    {
        // With a descriptor width of 4 the pixel size is 8 bytes.
        return (ulong)(4 + GetOptions().Width());
    }
}
