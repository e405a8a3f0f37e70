/// <summary>
/// Holds the geometry shared by image resamplers that act as region fillers in a chain. It stores
/// source and target sizes, forward scales (target over source) and their inverses, plus the next
/// filler and a settings node, which subclasses reach through accessors. CreateResampler picks the
/// concrete resampler for an ImageTransform. AlignRectangle converts a source rectangle into the
/// target columns and rows whose pixel centres map back inside it.
/// </summary>
internal abstract class ResamplerBase : ZenviNor.DisposableObject, IRegionFiller
{
    /// <summary>
    /// Inverse scales turn target coordinates back into source ones; a 100-pixel-wide source
    /// resized to 200 gives scaleX 2.0 and inverseScaleX 0.5.
    /// </summary>
    private readonly double inverseScaleX;
    private readonly double inverseScaleY;
    private readonly double scaleX;
    private readonly double scaleY;
    private readonly int targetWidth;
    private readonly int targetHeight;
    private readonly int sourceWidth;
    private readonly int sourceHeight;
    private readonly IRegionFiller nextSink;
    private readonly CacheNode settings;

    protected ResamplerBase(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IRegionFiller nextSink, CacheNode settings)
    {
        this.nextSink = nextSink;
        this.settings = settings;
        this.sourceWidth = sourceWidth;
        this.sourceHeight = sourceHeight;
        this.targetWidth = targetWidth;
        this.targetHeight = targetHeight;
        // This is plain double division. A zero source size gives an infinite scale and a zero
        // inverse, and a zero target size gives a zero scale and an infinite inverse, with no
        // exception in either case.
        scaleX = (double)targetWidth / (double)sourceWidth;
        scaleY = (double)targetHeight / (double)sourceHeight;
        inverseScaleX = 1.0 / scaleX;
        inverseScaleY = 1.0 / scaleY;
    }

    public abstract void FillRegion(ZenviNor.Rectangle area, int[] pixels, ZenviNor.Point start, ZenviNor.Point end);

    public double GetInverseScaleX()
    {
        return inverseScaleX;
    }

    public double GetInverseScaleY()
    {
        return inverseScaleY;
    }

    public IRegionFiller GetNextSink()
    {
        return nextSink;
    }

    public double GetScaleX()
    {
        return scaleX;
    }

    public double GetScaleY()
    {
        return scaleY;
    }

    public int GetSourceWidth()
    {
        return sourceWidth;
    }

    public int GetSourceHeight()
    {
        return sourceHeight;
    }

    public int GetTargetWidth()
    {
        return targetWidth;
    }

    public int GetTargetHeight()
    {
        return targetHeight;
    }

    protected CacheNode GetSettings()
    {
        return settings;
    }

    /// <summary>
    /// Maps each supported transform to its resampler class and passes the same sizes, next filler
    /// and settings to each one.
    /// </summary>
    public static ResamplerBase CreateResampler(ImageTransform transform, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, ZenviNor.Color backgroundColor, IRegionFiller nextSink, CacheNode settings)
    {
        ResamplerBase resampler;
        switch (transform)
        {
            case ImageTransform.LeftTopToLeftTop:
            case ImageTransform.RightTopToRightTop:
            case ImageTransform.RightBottomToRightBottom:
            case ImageTransform.LeftBottomToLeftBottom:
            case ImageTransform.CenterToCenter:
                // Anchored placements are the only case that also receives the background colour;
                // the transform is passed so one class handles all five anchors.
                resampler = new TiledBitmapBuffer(transform, sourceWidth, sourceHeight, targetWidth, targetHeight, backgroundColor, nextSink, settings);
                break;
            case ImageTransform.LanczosResample:
                resampler = new Lanczos3Resampler2(sourceWidth, sourceHeight, targetWidth, targetHeight, nextSink, settings);
                break;
            case ImageTransform.NearestNeighbourResample:
                resampler = new NearestNeighbourResampler(sourceWidth, sourceHeight, targetWidth, targetHeight, nextSink, settings);
                break;
            case ImageTransform.AdaptiveResample:
                resampler = new PaletteRasterizer(sourceWidth, sourceHeight, targetWidth, targetHeight, nextSink, settings);
                break;
            case ImageTransform.BilinearResample:
                resampler = new ColorInterpolator(sourceWidth, sourceHeight, targetWidth, targetHeight, nextSink, settings);
                break;
            case ImageTransform.HighQualityResample:
                resampler = new PixelResampler(sourceWidth, sourceHeight, targetWidth, targetHeight, nextSink, settings);
                break;
            case ImageTransform.CatmullRom:
            case ImageTransform.CubicConvolution:
            case ImageTransform.CubicBSpline:
            case ImageTransform.Mitchell:
            case ImageTransform.SinC:
            case ImageTransform.Bell:
                // Six kernel filters share one class, which receives the transform to tell them
                // apart.
                resampler = new KernelResampler(sourceWidth, sourceHeight, targetWidth, targetHeight, nextSink, transform, settings);
                break;
            default:
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923739581), ResourceStrings2.GetString(-923411391));
        }

        return resampler;
    }

    /// <summary>
    /// Scales both edges with rounding, then moves each by at most one. A target column c is kept
    /// when its centre c + 0.5, scaled back and truncated, lands in [Left, Right). Example with
    /// scaleX 0.5 and Left 3, Right 7: rounding gives 2 and 4. Column 1 maps to 3, which equals
    /// Left, so left becomes 1. Column 3 maps to 7, which is not below Right, so right becomes 3.
    /// </summary>
    protected ZenviNor.Rectangle AlignRectangle(ZenviNor.Rectangle rectangle)
    {
        int right = (int)(rectangle.Right * scaleX + 0.5);
        int left = (int)(rectangle.Left * scaleX + 0.5);
        // Drop the first column if its centre still maps before Left; pull in the previous one,
        // except at 0, if its centre maps exactly onto Left.
        if ((int)((left + 0.5) * inverseScaleX) < rectangle.Left)
        {
            left++;
        }
        if (left > 0 && (int)((left - 0.5) * inverseScaleX) == rectangle.Left)
        {
            left--;
        }
        // Drop the last column if its centre maps at or past Right; add the next one, while inside
        // targetWidth, if its centre maps before Right.
        if ((int)((right - 0.5) * inverseScaleX) >= rectangle.Right)
        {
            right--;
        }
        if (right < targetWidth && (int)((right + 0.5) * inverseScaleX) < rectangle.Right)
        {
            right++;
        }
        // Rows follow the same rounding and one-step corrections, using the vertical scales and
        // targetHeight.
        int bottom = (int)(rectangle.Bottom * scaleY + 0.5);
        int top = (int)(rectangle.Top * scaleY + 0.5);
        if ((int)((top + 0.5) * inverseScaleY) < rectangle.Top)
        {
            top++;
        }
        if (top > 0 && (int)((top - 0.5) * inverseScaleY) == rectangle.Top)
        {
            top--;
        }
        if ((int)((bottom - 0.5) * inverseScaleY) >= rectangle.Bottom)
        {
            bottom--;
        }
        if (bottom < targetHeight && (int)((bottom + 0.5) * inverseScaleY) < rectangle.Bottom)
        {
            bottom++;
        }
        return new ZenviNor.Rectangle(left, top, right - left, bottom - top);
    }
}
