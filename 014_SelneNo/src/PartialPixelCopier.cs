using System;
using SelneNo;

/// <summary>
/// Copies a region of one raster image onto another through partial pixel loading.
/// </summary>
internal sealed class PartialPixelCopier : IPartialArgb32PixelLoader, IScaler
{
    #region fields

    /// <summary>
    /// Destination image instance. 
    /// </summary>
    private readonly RasterImage _destImage;

    /// <summary>
    /// Source image rectangle that is copied.
    /// </summary>
    private readonly Rectangle _sourceRectangle;

    /// <summary>
    /// Destination image location of upper left corner of copied area.
    /// </summary>
    private readonly Point _destLocation;

    private readonly AlphaBlendPixelLoader _pixelLoader;

    #endregion fields

    #region ctor


    /// <summary>
    /// Initializes a new instance of the <see cref="PartialPixelCopier" /> class.
    /// </summary>
    /// <param name="source">The source image.</param>
    /// <param name="destLocation">The location of the upper-left corner of the destination image.</param>
    /// <param name="destImage">The destination image.</param>
    /// <param name="sourceRectangle">The region of the source image that is copied.</param>
    /// <param name="colorType">Type of the color.</param>
    public PartialPixelCopier(RasterImage source, Point destLocation, RasterImage destImage, Rectangle sourceRectangle, byte colorType)
    {

        // check for sourceRectangle changing
        bool modified = false;
        Rectangle srcRectLocal = new Rectangle();
        Point destLocationLocal = destLocation;
        if (destLocation.X < 0)
        {
            srcRectLocal.X = -destLocation.X;
            destLocationLocal.X = 0;
            modified = true;
        }
        if (destLocation.Y < 0)
        {
            srcRectLocal.Y = -destLocation.Y;
            destLocationLocal.Y = 0;
            modified = true;
        }
        if (modified)
        {
            srcRectLocal.Width = destImage.Width - srcRectLocal.X;
            srcRectLocal.Height = destImage.Height - srcRectLocal.Y;
            sourceRectangle = srcRectLocal;
            destLocation = destLocationLocal;
        }

        sourceRectangle = IntersectBounds(source, destLocation, destImage, sourceRectangle);

        if (source.Bounds.Contains(destLocation) == false)
        {
            throw new ArgumentOutOfRangeException("destLocation");
        }

        if (sourceRectangle.Width * sourceRectangle.Height == 0)
        {
            throw new ArgumentOutOfRangeException("destLocation");
        }

        _pixelLoader = new AlphaBlendPixelLoader(source, colorType);
        this._destImage = destImage;
        this._sourceRectangle = sourceRectangle;
        this._destLocation = destLocation;
    }

    /// <summary>
    /// Clips the given rectangle to do not allow to copy pixels outside source and destination image boundaries.
    /// </summary>
    /// <param name="src">Source image instance.</param>
    /// <param name="destLocation">Destination image pixel to start copying.</param>
    /// <param name="dest">Destination image instance. </param>
    /// <param name="sourceRectangle">Copied rectangle.</param>
    /// <returns>Clipped region that do not contain pixels outside source and destination image boundaries.</returns>
    public static Rectangle IntersectBounds(RasterImage src, Point destLocation, RasterImage dest, Rectangle sourceRectangle)
    {
        var rect1 = Rectangle.Intersect(new Rectangle(destLocation, src.Size), src.Bounds);
        Rectangle rect2 = Rectangle.Intersect(sourceRectangle, dest.Bounds);

        if ((rect1.Width * rect1.Height == 0) || (rect2.Width * rect2.Height == 0))
        {
            return new Rectangle();
        }

        rect2.Width = System.Math.Min(rect2.Width, rect1.Width);
        rect2.Height = System.Math.Min(rect2.Height, rect1.Height);
        return rect2;

    }

    /// <summary>
    /// Checks whether regions are valid.
    /// </summary>
    /// <param name="source">Source image instance. </param>
    /// <param name="destLocation">Destination image pixel to start copying.</param>
    /// <param name="dest">Destination image instance.</param>
    /// <param name="sourceRectangle">Copied rectangle.</param>
    /// <returns>True if regions are valid. If false is returned image can be skipped.</returns>
    public static bool CanIntersect(RasterImage source, Point destLocation, RasterImage dest, Rectangle sourceRectangle)
    {
        if (source == null)
        {
            throw new ArgumentNullException("source");
        }
        if (dest == null)
        {
            throw new ArgumentNullException("dest");
        }

        var rect1 = Rectangle.Intersect(new Rectangle(destLocation, source.Size), source.Bounds);
        Rectangle rect2 = Rectangle.Intersect(sourceRectangle, dest.Bounds);

        return ((rect1.Width * rect1.Height > 0) && (rect2.Width * rect2.Height > 0));
    }
    #endregion

    #region Methods

    public void LoadPixels()
    {
        _pixelLoader.Source.GetRasterImage().LoadPartialArgb32Pixels(new Rectangle(_destLocation, this._sourceRectangle.Size), this);
    }

    /// <summary>
    /// Converts a pixel count to a byte count.
    /// </summary>
    public long Scale(long width)
    {
        return (width << 2);
    }
    /// <summary>
    /// Processes pixels line.
    /// </summary>
    /// <param name="rectangle">The rectangle being processed.</param>
    /// <param name="bytes">Pixels line.</param>
    /// <param name="ptDest">Destination line start point.</param>
    /// <param name="position">The start point in src data.</param>
    public void Process(Rectangle rectangle, Int32[] bytes, Point ptDest, Point position)
    {
        object[] args = new object[5];
        args[0] = this;
        args[1] = rectangle;
        args[2] = bytes;
        args[3] = ptDest;
        args[4] = position;
        ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", args);
    }
    #endregion Methods
}
