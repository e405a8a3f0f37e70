using System.Drawing;
using System.IO;
using SelneNo.FileFormats.Png;
using SelneNo.ImageOptions;

/// <summary>
/// Image placed on a PDF page
/// </summary>
internal sealed class ImagePlacementHolder : IImageSource
{
    /// <summary>
    /// The image placement
    /// </summary>
    private readonly DraneZo.ImagePlacement _placement;

    /// <summary>
    /// The image stream
    /// </summary>
    private MemoryStream _imageStream;

    /// <summary>
    /// The page number
    /// </summary>
    private int _pageNumber;

    /// <summary>
    /// The image rectangle on page
    /// </summary>
    private Rectangle _region;

    /// <summary>
    /// The image size
    /// </summary>
    private System.Drawing.Size _size;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImagePlacementHolder"/> class.
    /// </summary>
    /// <param name="placement">The image placement</param>
    public ImagePlacementHolder(DraneZo.ImagePlacement placement)
    {
        // Page number, rectangle and size are captured once. Replacing the image later does not
        // refresh them.
        _placement = placement;
        SetFrame(placement.Page.Number);
        SetRegion(PdfRedactor.GetPlacementRectangle(placement));
        SetSize(PdfRedactor.GetImageSize(placement));
    }

    /// <summary>
    /// Returns the page number, which is 1-based as in DraneZo.
    /// </summary>
    public int FrameCount()
    {
        return _pageNumber;
    }

    public void SetFrame(int value)
    {
        _pageNumber = value;
    }

    public Rectangle Region()
    {
        return _region;
    }

    public void SetRegion(Rectangle value)
    {
        _region = value;
    }

    public System.Drawing.Size Size()
    {
        return _size;
    }

    public void SetSize(System.Drawing.Size value)
    {
        _size = value;
    }

    /// <summary>
    /// Loads the image
    /// </summary>
    public SelneNo.Image Image()
    {
        // Caches the stream, so later calls reuse it. After SetImage2 this loads the replacement
        // rather than the original.
        _imageStream = OpenStream() as MemoryStream;
        // Rewinds because an earlier load may have left the cached stream at its end.
        _imageStream.Seek(0, SeekOrigin.Begin);
        return ImageLoader10.LoadImageFromStream(_imageStream);
    }

    /// <summary>
    /// Replaces the image on the page
    /// </summary>
    public void SetImage2(SelneNo.Image image)
    {
        MemoryStream imageStream = new MemoryStream();
        PngOptions pngOptions = new PngOptions();
        // Truecolor with alpha keeps transparency in the replacement image.
        pngOptions.ColorType = PngColorType.TruecolorWithAlpha;
        image.Save(imageStream, pngOptions);
        // Rewinds before Replace reads the stream. The same stream is kept as the cache for Image
        // and OpenStream.
        imageStream.Seek(0, SeekOrigin.Begin);
        _imageStream = imageStream;
        _placement.Replace(imageStream);
    }

    /// <summary>
    /// Exports the image to stream.
    /// </summary>
    /// <returns>Memory stream</returns>
    public Stream OpenStream()
    {
        // Until a stream is cached, each call renders a fresh PNG copy. A cached stream is
        // returned at its current position, not rewound.
        if (_imageStream == null)
        {
            // Creating the temporary image file in memory
            MemoryStream imageStream = new MemoryStream();
            _placement.Image.Save(imageStream, System.Drawing.Imaging.ImageFormat.Png);
            imageStream.Seek(0, SeekOrigin.Begin);
            return imageStream;
        }
        else
            return _imageStream;
    }
}
