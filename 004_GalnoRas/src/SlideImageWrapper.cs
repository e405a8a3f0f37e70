using System.Drawing;
using System.IO;

using Aspose.Slides;

/// <summary>
/// SlideImageWrapper class.
/// </summary>
internal sealed class SlideImageWrapper : IImageSource
{
    /// <summary>
    /// image field.
    /// </summary>
    private readonly IPPImage image;

    /// <summary>
    /// stream field.
    /// </summary>
    private MemoryStream stream;

    /// <summary>
    /// frame field.
    /// </summary>
    private int frame;

    /// <summary>
    /// region field.
    /// </summary>
    private Rectangle region;

    /// <summary>
    /// size field.
    /// </summary>
    private Size size;

    /// <summary>
    /// SlideImageWrapper Constructor.
    /// </summary>
    /// <param name="image">
    /// The image.
    /// </param>
    public SlideImageWrapper(IPPImage image)
    {
        this.image = image;
        this.SetRegion(PresentationRedactor.GetImageBounds(image, (IShape)null));
        this.SetSize(PresentationRedactor.GetImageSize(image));
    }

    public SlideImageWrapper(IPPImage image, IShape shape)
    {
        this.image = image;
        this.SetRegion(PresentationRedactor.GetImageBounds(image, shape));
        this.SetSize(PresentationRedactor.GetImageSize(image));
    }

    /// <summary>
    /// Gets the frame value.
    /// </summary>
    /// <returns>
    /// The Int32. Value.
    /// </returns>
    public int FrameCount()
    {
        // Returns 0 until SetFrame is called, because the constructors never set it.
        return this.frame;
    }

    /// <summary>
    /// Sets the value of frame.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void SetFrame(int value)
    {
        this.frame = value;
    }

    /// <summary>
    /// Gets the region.
    /// </summary>
    /// <returns>
    /// The System.Drawing.Rectangle.
    /// </returns>
    public Rectangle Region()
    {
        return this.region;
    }

    /// <summary>
    /// Sets the value of region.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void SetRegion(Rectangle value)
    {
        this.region = value;
    }

    /// <summary>
    /// Gets the size.
    /// </summary>
    /// <returns>
    /// The System.Drawing.Size.
    /// </returns>
    public Size Size()
    {
        return this.size;
    }

    /// <summary>
    /// Sets the value of size.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void SetSize(Size value)
    {
        this.size = value;
    }

    /// <summary>
    /// Gets object image instance
    /// </summary>
    /// <returns>
    /// The image.
    /// </returns>
    public SelneNo.Image Image()
    {
        // The first call stores the copy made by OpenStream, and later calls reuse that stored
        // stream. It is rewound because an earlier load or save may have left it at its end.
        this.stream = this.OpenStream() as MemoryStream;
        this.stream.Seek(0, SeekOrigin.Begin);
        return ImageLoader10.LoadImageFromStream(this.stream);
    }

    /// <summary>
    /// The set image.
    /// </summary>
    /// <param name="image">
    /// The image.
    /// </param>
    public void SetImage2(SelneNo.Image image)
    {
        var newStream = new MemoryStream();
        image.Save(newStream);
        // ReplaceImage receives a byte copy. newStream is kept so that later reads return the
        // saved bytes without copying BinaryData again.
        this.image.ReplaceImage(newStream.ToArray());
        // The previous stored stream is disposed, so any stream obtained earlier from OpenStream
        // becomes unusable.
        this.stream?.Dispose();
        this.stream = newStream;
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    /// <returns>
    /// The IO.Stream.
    /// </returns>
    public Stream OpenStream()
    {
        // Until Image or SetImage2 stores a stream, each call returns a new copy of BinaryData
        // positioned at 0. After that, the stored stream itself is returned without rewinding, so
        // callers share it.
        if (this.stream == null)
        {
            var newStream = new MemoryStream();
            var memoryStreamTo = newStream;
            var binaryData = this.image.BinaryData;
            memoryStreamTo.Write(binaryData, 0, this.image.BinaryData.Length);
            newStream.Seek(0, SeekOrigin.Begin);
            return newStream;
        }

        return this.stream;
    }
}
