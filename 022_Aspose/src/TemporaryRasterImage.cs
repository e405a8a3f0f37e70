using System;
using Aspose.PSD;

/// <summary>
///     Class that represents an argb-buffer kept in memory.
/// </summary>
internal sealed class TemporaryRasterImage : RasterImage, IPartialArgb32PixelLoader, IRasterImageArgb32PixelLoader
    , IRasterImageRawDataLoader, IArgbPixelSaver
{
    #region Fields
    private int[] _pixels;
    private readonly int _width;
    private readonly int _height;

    #endregion

    #region Constructor

    /// <summary>
    ///     Initializes a new instance of the <see cref="TemporaryRasterImage" /> class.
    /// </summary>
    /// <param name="rect">Image bounds</param>
    public TemporaryRasterImage(Rectangle rect)
        : this(rect.Width, rect.Height)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="TemporaryRasterImage" /> class.
    /// </summary>
    /// <param name="image">The RasterImage image.</param>
    /// <param name="rect">Image bounds.</param>
    public TemporaryRasterImage(RasterImage image, Rectangle rect)
        : this(rect.Width, rect.Height)
    {
        CopyPixels(image);
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="TemporaryRasterImage" /> class.
    /// </summary>
    /// <param name="image">The RasterImage image.</param>
    /// <param name="width">Width of the new TemporaryRasterImage.</param>
    /// <param name="height">Height of the new TemporaryRasterImage.</param>
    public TemporaryRasterImage(RasterImage image, int width, int height)
        : this(width, height)
    {
        CopyPixels(image);
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="TemporaryRasterImage" /> class.
    /// </summary>
    /// <param name="width">Width of the new TemporaryRasterImage.</param>
    /// <param name="height">Height of the new TemporaryRasterImage.</param>
    public TemporaryRasterImage(int width, int height)
    {
        _width = width;
        _height = height;
        CreateArgbBuffer();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the image bits-per-pixel information
    /// </summary>
    public override int BitsPerPixel => 32;

    /// <summary>
    /// Gets image width
    /// </summary>
    public override int Width => _width;

    /// <inheritdoc />
    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Gets image height
    /// </summary>
    public override int Height => _height;

    #endregion

    #region Methods

    /// <summary>
    /// Copies the passed pixels into the buffer.
    /// </summary>
    /// <param name="pixelsRectangle">The rectangle of the passed pixels.</param>
    /// <param name="pixels">The pixels.</param>
    /// <param name="topLeftPosition">The top left position.</param>
    /// <param name="bottomRightPosition">The bottom right position.</param>
    public void Process(Rectangle pixelsRectangle, int[] pixels, Point topLeftPosition,
        Point bottomRightPosition)
    {
        if (pixels.Length != pixelsRectangle.Width * pixelsRectangle.Height)
        {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageArgumentException(
                StringTable.DecodeString(2109619940));
        }

        Rectangle intersect = Rectangle.Intersect(Bounds, pixelsRectangle);
        ImageBlender.CopySubRegion(_pixels, Bounds, pixels, intersect);
    }

    /// <summary>
    /// Loads the partial argb32 pixels.
    /// </summary>
    /// <param name="pixelsFullRectangle">Full rectangle of the loaded pixels</param>
    /// <param name="loader">The loader that receives the pixels.</param>
    public void LoadPartialArgb32Pixels(Rectangle pixelsFullRectangle, IPartialArgb32PixelLoader loader)
    {
        int[] pixels = new int[pixelsFullRectangle.Width * pixelsFullRectangle.Height];
        Point topLeft = new Point(Bounds.Left, Bounds.Top);
        Point bottomRight = new Point(Bounds.Right, Bounds.Bottom);
        Process(pixelsFullRectangle, pixels, topLeft, bottomRight);
        topLeft = new Point(pixelsFullRectangle.Left, pixelsFullRectangle.Top);
        bottomRight = new Point(pixelsFullRectangle.Right, pixelsFullRectangle.Bottom);
        loader.Process(pixelsFullRectangle, pixels, topLeft, bottomRight);
    }

    /// <summary>
    ///     Saves pixel data in native file pixel format.
    ///     <para>You should call for the <see cref="Image.Save()" /> to apply the new data to the underlying file.</para>
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="pixels">New pixels data array.</param>
    protected override void SavePixelsInternal(Rectangle rectangle, int[] pixels)
    {
        ImageBlender.CopyIntersectingPixels(_pixels, Bounds, pixels, rectangle);
    }

    /// <summary>
    ///     Creates an ARGB buffer.
    /// </summary>
    private void CreateArgbBuffer()
    {
        _pixels = new int[Width * Height];
    }

    /// <summary>
    ///     Copies the pixels of the specified image into this instance.
    /// </summary>
    /// <param name="image">The RasterImage.</param>
    private void CopyPixels(RasterImage image)
    {
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = image;
        EmbeddedResourceHost.GetHostInstance().Execute(EmbeddedResourceHost.GetResourceStream(), "", arguments);
    }

    /// <summary>
    ///     We haven't implemented this method so far in this class
    /// </summary>
    /// <param name="method">Dithering method</param>
    /// <param name="threshold">Threshold</param>
    /// <param name="palette">Color palette</param>
    public override void Dither(DitheringMethod method, int threshold, IColorPalette palette)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Gets a value indicating whether this instance is cached.
    /// </summary>
    /// <value>
    /// Returns always true.
    /// </value>
    public override bool IsCached => true;

    /// <inheritdoc />
    public override void CacheData()
    {
        throw new NotImplementedException();
    }

    /// <inheritdoc />
    protected override void SaveData(System.IO.Stream stream)
    {
        throw new NotImplementedException();
    }

    #endregion
}
