/*
 * Base for loaders that produce resized ARGB pixels from an inner loader. The constructor stores
 * source and destination sizes, the inner loader and a BufferPool2, and precomputes per-axis scale
 * factors and their inverses, which subclasses read through the getters. CreateResizer and
 * CreateResizerArgb64 map a ResizeType to a concrete resizer, for 32-bit and 64-bit ARGB loaders
 * respectively. ScaleRectangle converts a source rectangle into the destination pixels it covers.
 */
using System;
using SelneNo;

internal abstract class ResizeLoaderBase : DisposableObject, IPartialArgb32PixelLoader
{
    /// <summary>
    /// Source pixels per destination pixel, the reciprocals of scaleX and scaleY.
    /// </summary>
    private readonly double inverseScaleX;
    private readonly double inverseScaleY;
    /// <summary>
    /// Destination pixels per source pixel; computed in double, so a zero source size gives
    /// infinity or NaN instead of an exception.
    /// </summary>
    private readonly double scaleX;
    private readonly double scaleY;
    private readonly int destWidth;
    private readonly int destHeight;
    private readonly int sourceWidth;
    private readonly int sourceHeight;
    private readonly IPartialArgb32PixelLoader innerLoader;
    /// <summary>
    /// Taken from the constructor's progressEventHandler argument and reachable by subclasses only
    /// through GetContext.
    /// </summary>
    private readonly BufferPool2 context;

    /// <summary>
    /// Each concrete resizer supplies this; nothing in the base class calls it.
    /// </summary>
    public abstract void Process(
      SelneNo.Rectangle rectangle,
      int[] argbPixels,
      Point destPoint,
      Point sourcePoint);

    /// <summary>
    /// e.g. source 200x100 resized to 50x50 gives scaleX 0.25 and scaleY 0.5, with inverses 4 and
    /// 2.
    /// </summary>
    protected ResizeLoaderBase(
      int sourceWidth,
      int sourceHeight,
      int destWidth,
      int destHeight,
      IPartialArgb32PixelLoader pixelsLoader,
      BufferPool2 progressEventHandler)
    {
        this.innerLoader = pixelsLoader;
        this.context = progressEventHandler;
        this.sourceWidth = sourceWidth;
        this.sourceHeight = sourceHeight;
        this.destWidth = destWidth;
        this.destHeight = destHeight;
        this.scaleX = (double)destWidth / (double)sourceWidth;
        this.scaleY = (double)destHeight / (double)sourceHeight;
        this.inverseScaleX = 1.0 / this.scaleX;
        this.inverseScaleY = 1.0 / this.scaleY;
    }

    /// <summary>
    /// The getters expose values fixed in the constructor; none of them change after construction.
    /// </summary>
    public double GetInverseScaleX()
    {
        var loader = this;
        double value = loader.inverseScaleX;
        return value;
    }

    public double GetInverseScaleY()
    {
        var loader = this;
        double value = loader.inverseScaleY;
        return value;
    }

    public IPartialArgb32PixelLoader GetInnerLoader()
    {
        var loader = this;
        IPartialArgb32PixelLoader value = loader.innerLoader;
        return value;
    }

    public double GetScaleX()
    {
        var loader = this;
        double value = loader.scaleX;
        return value;
    }

    public double GetScaleY()
    {
        var loader = this;
        double value = loader.scaleY;
        return value;
    }

    public int GetSourceWidth()
    {
        var loader = this;
        int value = loader.sourceWidth;
        return value;
    }

    public int GetSourceHeight()
    {
        var loader = this;
        int value = loader.sourceHeight;
        return value;
    }

    public int GetDestWidth()
    {
        var loader = this;
        int value = loader.destWidth;
        return value;
    }

    public int GetDestHeight()
    {
        var loader = this;
        int value = loader.destHeight;
        return value;
    }

    protected BufferPool2 GetContext()
    {
        var loader = this;
        BufferPool2 value = loader.context;
        return value;
    }

    /// <summary>
    /// The five anchor-style types share RasterRowCache, the only resizer here that is given
    /// backColor; the six cubic-family filters share ResizingProcessor, which receives resizeType
    /// to pick its filter.
    /// </summary>
    public static ResizeLoaderBase CreateResizer(
      ResizeType resizeType,
      int sourceWidth,
      int sourceHeight,
      int destWidth,
      int destHeight,
      Color backColor,
      IPartialArgb32PixelLoader pixelsLoader,
      BufferPool2 progressEventHandler)
    {
        ResizeLoaderBase resizer;
        // Every case assigns resizer or throws, so the return below always has a value.
        switch (resizeType)
        {
            case ResizeType.LeftTopToLeftTop:
            case ResizeType.RightTopToRightTop:
            case ResizeType.RightBottomToRightBottom:
            case ResizeType.LeftBottomToLeftBottom:
            case ResizeType.CenterToCenter:
                // backColor is passed as it is to this 32-bit resizer; the 64-bit factory converts
                // it first.
                resizer = new RasterRowCache(resizeType,
                            sourceWidth,
                            sourceHeight,
                            destWidth,
                            destHeight,
                            backColor,
                            pixelsLoader,
                            progressEventHandler);
                break;
            case ResizeType.LanczosResample:
                resizer = new ResampleFilter(sourceWidth,
                            sourceHeight,
                            destWidth,
                            destHeight,
                            pixelsLoader,
                            progressEventHandler);
                break;
            case ResizeType.NearestNeighbourResample:
                resizer = new NearestNeighbourResampler(sourceWidth,
                            sourceHeight,
                            destWidth,
                            destHeight,
                            pixelsLoader,
                            progressEventHandler);
                break;
            case ResizeType.AdaptiveResample:
                resizer = new AdaptivePaletteProcessor(sourceWidth,
                            sourceHeight,
                            destWidth,
                            destHeight,
                            pixelsLoader,
                            progressEventHandler);
                break;
            case ResizeType.BilinearResample:
                resizer = new ImageScaler(sourceWidth,
                            sourceHeight,
                            destWidth,
                            destHeight,
                            pixelsLoader,
                            progressEventHandler);
                break;
            case ResizeType.HighQualityResample:
                resizer = new PartialPixelRaster(sourceWidth,
                            sourceHeight,
                            destWidth,
                            destHeight,
                            pixelsLoader,
                            progressEventHandler);
                break;
            case ResizeType.CatmullRom:
            case ResizeType.CubicConvolution:
            case ResizeType.CubicBSpline:
            case ResizeType.Mitchell:
            case ResizeType.SinC:
            case ResizeType.Bell:
                resizer = new ResizingProcessor(sourceWidth,
                            sourceHeight,
                            destWidth,
                            destHeight,
                            pixelsLoader,
                            resizeType,
                            progressEventHandler);
                break;
            default:
                // Every ResizeType not listed above, including integers cast to the enum, ends
                // here.
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312820288), StringDecoder.DecodeString(312820594));
        }

        return resizer;
    }

    /// <summary>
    /// Mirrors CreateResizer case for case with 64-bit resizers; backColor is converted from its
    /// 32-bit ARGB value to 64-bit before the anchor-style resizer receives it.
    /// </summary>
    public static ResizeLoaderBase CreateResizerArgb64(
      ResizeType resizeType,
      int sourceWidth,
      int sourceHeight,
      int destWidth,
      int destHeight,
      Color backColor,
      IPartialArgb64PixelLoader pixelsLoader,
      BufferPool2 progressEventHandler)
    {
        ResizeLoaderBase resizer;
        switch (resizeType)
        {
            case ResizeType.LeftTopToLeftTop:
            case ResizeType.RightTopToRightTop:
            case ResizeType.RightBottomToRightBottom:
            case ResizeType.LeftBottomToLeftBottom:
            case ResizeType.CenterToCenter:
                resizer = new PartialArgbLoader5(resizeType,
                           sourceWidth,
                           sourceHeight,
                           destWidth,
                           destHeight,
                           ColorConversion4.ToArgb64(backColor.ToArgb()),
                           pixelsLoader,
                           progressEventHandler);
                break;
            case ResizeType.LanczosResample:
                resizer = new ResamplingPixelLoader(sourceWidth,
                            sourceHeight,
                            destWidth,
                            destHeight,
                            pixelsLoader,
                            progressEventHandler);
                break;
            case ResizeType.NearestNeighbourResample:
                resizer = new NearestNeighbourResampler64(sourceWidth,
                            sourceHeight,
                            destWidth,
                            destHeight,
                            pixelsLoader,
                            progressEventHandler);
                break;
            case ResizeType.AdaptiveResample:
                resizer = new AdaptiveResampler64(sourceWidth,
                            sourceHeight,
                            destWidth,
                            destHeight,
                            pixelsLoader,
                            progressEventHandler);
                break;
            case ResizeType.BilinearResample:
                resizer = new BilinearResampler64(sourceWidth,
                            sourceHeight,
                            destWidth,
                            destHeight,
                            pixelsLoader,
                            progressEventHandler);
                break;
            case ResizeType.HighQualityResample:
                resizer = new PartialArgbLoader(sourceWidth,
                            sourceHeight,
                            destWidth,
                            destHeight,
                            pixelsLoader,
                            progressEventHandler);
                break;
            case ResizeType.CatmullRom:
            case ResizeType.CubicConvolution:
            case ResizeType.CubicBSpline:
            case ResizeType.Mitchell:
            case ResizeType.SinC:
            case ResizeType.Bell:
                resizer = new PixelResampler2(sourceWidth,
                            sourceHeight,
                            destWidth,
                            destHeight,
                            pixelsLoader,
                            resizeType,
                            progressEventHandler);
                break;
            default:
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312820311), StringDecoder.DecodeString(312820594));
        }

        return resizer;
    }

    /// <summary>
    /// Maps a source rectangle to the destination pixels whose centres, mapped back through the
    /// inverse scale and truncated, land in source columns Left to Right-1 and rows Top to
    /// Bottom-1; each rounded edge is corrected by at most one pixel. Example: source width 10,
    /// destination 5 (scale 0.5, inverse 2), Left 3, Right 7. Right rounds to 4 and left to 2;
    /// pixel 1's centre maps back to 3, equal to Left, so left drops to 1; pixel 3's centre maps to
    /// 7, not below Right, so right drops to 3; result X 1, width 2.
    /// </summary>
    protected Rectangle ScaleRectangle(Rectangle rectangle)
    {
        // Adding 0.5 then truncating rounds half up for non-negative coordinates.
        int right = (int)((double)rectangle.Right*this.scaleX + 0.5);
        int left = (int)((double)rectangle.Left*this.scaleX + 0.5);
        // Pixel left's centre maps back before the rectangle, so start one pixel later.
        if ((int)(((double)left + 0.5)*this.inverseScaleX) < rectangle.Left)
        {
            ++left;
        }

        // The previous pixel's centre maps exactly to Left, so include it; left > 0 keeps the edge
        // from going below zero.
        if (left > 0 && (int)(((double)left - 0.5)*this.inverseScaleX) == rectangle.Left)
        {
            --left;
        }

        // Pixel right-1's centre maps at or past Right, so it lies outside the rectangle.
        if ((int)(((double)right - 0.5)*this.inverseScaleX) >= rectangle.Right)
        {
            --right;
        }

        // Pixel right's centre still maps inside the rectangle, so extend by one, but not beyond
        // destWidth.
        if (right < this.destWidth && (int)(((double)right + 0.5)*this.inverseScaleX) < rectangle.Right)
        {
            ++right;
        }

        // Rows repeat the same four corrections with scaleY, inverseScaleY and destHeight.
        int bottom = (int)((double)rectangle.Bottom*this.scaleY + 0.5);
        int top = (int)((double)rectangle.Top*this.scaleY + 0.5);
        if ((int)(((double)top + 0.5)*this.inverseScaleY) < rectangle.Top)
        {
            ++top;
        }

        if (top > 0 && (int)(((double)top - 0.5)*this.inverseScaleY) == rectangle.Top)
        {
            // Same rule as for left: e.g. with inverse scale 2 and Top 3, a rounded top of 2
            // becomes 1.
            --top;
        }

        if ((int)(((double)bottom - 0.5)*this.inverseScaleY) >= rectangle.Bottom)
        {
            // Matches the right-edge rule, with Bottom in place of Right.
            --bottom;
        }

        if (bottom < this.destHeight && (int)(((double)bottom + 0.5)*this.inverseScaleY) < rectangle.Bottom)
        {
            ++bottom;
        }

        // Width or height can be zero: with inverse scale 2, a source range holding only column 2
        // contains no destination centre and gives width 0.
        return new Rectangle(left, top, right - left, bottom - top);
    }
}
