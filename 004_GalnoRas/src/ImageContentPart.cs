using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Bmp;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Png;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;
using SelneNo.Sources;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Watermarks;

/// <summary>
/// Watermark <see cref="ContentPart"/> that holds data which represents either <see cref="TextWatermark"/> or <see cref="ImageWatermark"/>.
/// </summary>
internal sealed class ImageContentPart : ContentPart, IDisposable
{
    /// <summary>
    /// Set only by the constructor that takes an Image, so GetPageLimit returns null for parts made
    /// any other way.
    /// </summary>
    private readonly int? _DocumentPageNumber;
    private Image _image;
    /// <summary>
    /// Stays null when the part is built from an Image; IsValid and Dispose check for that.
    /// </summary>
    private StreamSlice _source;

    /// <summary>
    /// Creates an instance of the <see cref="ImageContentPart"/> class.
    /// </summary>
    /// <param name="imageData">The image data in form of an array of bytes.</param>
    internal ImageContentPart(byte[] imageData)
        : base()
    {
        SetSource(new StreamSlice());
        // The bytes are copied into a stream this part owns. It is rewound before loading, because
        // after the write its position is at the end.
        GetStream().GetBaseStream().Write(imageData, 0, imageData.Length);
        GetStream().SeekToStart();
        SetImage(ImageFactory.Load(GetStream().GetBaseStream()));
    }

    /// <summary>
    /// Creates an instance of the <see cref="ImageContentPart"/> class.
    /// </summary>
    /// <param name="imageSteam">The image stream.</param>
    internal ImageContentPart(Stream imageSteam)
        : base()
    {
        // The caller's stream is wrapped, not copied, and Dispose later disposes this slice.
        SetSource(new StreamSlice(imageSteam, false));
        SetImage(ImageFactory.Load(GetStream().GetBaseStream()));
    }

    /// <summary>
    /// Creates an instance of the <see cref="ImageContentPart"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="documentPageNumber">The document page number.</param>
    internal ImageContentPart(Image image, int? documentPageNumber = null)
        : base()
    {
        // The caller's image is adopted without a stream, and Dispose disposes it.
        SetImage(image);
        _DocumentPageNumber = documentPageNumber;
    }

    /// <summary>
    /// Creates an instance of the <see cref="ImageContentPart"/> class.
    /// </summary>
    /// <param name="width">The image width.</param>
    /// <param name="height">The image height.</param>
    internal ImageContentPart(int width, int height)
        : base()
    {
        SetSource(new StreamSlice());
        // Creates a blank PNG of the given size backed by an owned stream. The alpha channel lets
        // the transparent background keep its transparency.
        var options = new PngOptions();
        options.Source = new StreamSource(GetStream().GetBaseStream());
        options.ColorType = PngColorType.TruecolorWithAlpha;
        SetImage(ImageFactory.Create(options, width, height));
        GetImage().BackgroundColor = Color.Transparent;
    }

    /// <summary>
    /// Gets a number that represents a number of a page inside of a document to which this <see cref="ContentPart"/> belongs.
    /// </summary>
    internal override int? GetPageLimit() => _DocumentPageNumber;

    /// <summary>
    /// Gets the image in form of the instance of the <see cref="Image"/> class.
    /// </summary>
    public Image GetImage() => _image;

    /// <summary>
    /// Sets the image.
    /// </summary>
    /// <param name="image">The image.</param>
    private void SetImage(Image image)
    {
        _image = image;
    }

    /// <summary>
    /// Gets the image source.
    /// </summary>
    public StreamSlice GetStream() => _source;

    /// <summary>
    /// Sets the source.
    /// </summary>
    /// <param name="source">The source.</param>
    private void SetSource(StreamSlice source)
    {
        _source = source;
    }

    /// <summary>
    /// Gets the <see cref="TiffImage"/>.
    /// </summary>
    public TiffImage AsTiffImage() => GetImage() as TiffImage;

    /// <summary>
    /// Gets the <see cref="TiffFrame"/>.
    /// </summary>
    public TiffFrame AsTiffFrame() => GetImage() as TiffFrame;

    /// <summary>
    /// Gets a value indicating whether this instance is tiff image.
    /// </summary>
    public bool IsTiff() => GetImage() is TiffImage;

    /// <summary>
    /// Gets a value indicating whether this instance is tiff frame.
    /// </summary>
    public bool IsTiffFrame() => GetImage() is TiffFrame;

    /// <summary>
    /// Gets the <see cref="GifImage"/>.
    /// </summary>
    public GifImage AsGifImage() => GetImage() as GifImage;

    /// <summary>
    /// Gets a value indicating whether this instance is gif image.
    /// </summary>
    public bool IsGif() => GetImage() is GifImage;

    /// <summary>
    /// Gets a value indicating whether this instance is jpeg image.
    /// </summary>
    public bool IsJpeg() => GetImage() is JpegImage;

    /// <summary>
    /// Gets a value indicating whether this instance is bitmap image.
    /// </summary>
    public bool IsBmp() => GetImage() is BmpImage;

    /// <summary>
    /// Gets a value indicating whether this instance is <see cref="EmfImage"/>.
    /// </summary>
    public bool IsEmf() => GetImage() is EmfImage;

    /// <summary>
    /// Gets the <see cref="RasterImage"/>.
    /// </summary>
    public RasterImage AsRasterImage() => GetImage() as RasterImage;

    /// <summary>
    /// Gets the width of the image.
    /// </summary>
    public int GetWidth() => GetImage().Width;

    /// <summary>
    /// Gets the height of the image.
    /// </summary>
    public int GetHeight() => GetImage().Height;

    /// <summary>
    /// Gets a value indicating whether this object is disposed.
    /// </summary>
    public bool IsValid()
    {
        // True only once the image is disposed and any held stream is disposed as well; a part
        // with no stream depends on the image alone.
        if (!GetImage().Disposed)
        {
            return false;
        }

        if (GetStream() == null)
        {
            return true;
        }

        return GetStream().GetDisposed();
    }

    /// <summary>
    /// Destroys an instance of the <see cref="ImageContentPart"/> class.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Resolves the associated format by analysing the instance of the <see cref="Stream"/> class.
    /// </summary>
    /// <param name="imageStream">The image stream.</param>
    public static FileFormat GetFileFormat(Stream imageStream) => Image.GetFileFormat(imageStream);

    /// <summary>
    /// Resolves the associated format by analysing the image data.
    /// </summary>
    /// <param name="imageBytes">The image data in form of an array of bytes.</param>
    public static FileFormat GetFileFormat(byte[] imageBytes)
    {
        // The bytes are wrapped only for format detection, and the temporary stream is disposed
        // afterwards.
        using (var stream = new MemoryStream(imageBytes))
        {
            return GetFileFormat(stream);
        }
    }

    internal override void AddWatermark(GalnoRas.Watermark.Watermark watermark)
    {
    }

    public void Save6() => GetImage().Save();

    public void Save4(string FilePath, bool overWrite) => GetImage().Save(FilePath, overWrite);

    public void Save5(Stream stream)
    {
        // A null stream is rejected before the image is touched.
        ArgumentGuard2.RequireNotNull("stream", stream);
        GetImage().Save(stream);
    }

    public ImageContentPart ConvertTo(ImageOptionsBase options)
    {
        // Saves through an in-memory encoding; the result owns its own copy of the bytes and must
        // be disposed separately from this instance.
        using (var imageStream = new MemoryStream(0))
        {
            GetImage().Save(imageStream, options);
            return new ImageContentPart(imageStream.ToArray());
        }
    }

    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Each resource is disposed only if it is not already disposed, so repeated Dispose
            // calls do nothing. The stream is disposed before the image.
            if (GetStream() != null && !GetStream().GetDisposed())
            {
                GetStream().Dispose();
            }

            if (!GetImage().Disposed)
            {
                GetImage().Dispose();
            }
        }
    }

    /// <summary>
    /// Text and image watermarks both register key 0 for this part type.
    /// </summary>
    private static WatermarkStrategyRegistry<int> CreateStrategyRegistry()
    {
        return new WatermarkStrategyRegistry<int>(new XmpWatermarkWriter())
            .RegisterDefaultStrategy<TextWatermark, ImageContentPart>(0, new TextWatermarkRenderer2(), true)
            .RegisterDefaultStrategy<ImageWatermark, ImageContentPart>(0, new ImageWatermarkPainter(), true);
    }
}
