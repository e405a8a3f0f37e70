/*
 * Draws a stroke whose color comes from a fill setting (solid color, gradient or pattern) over
 * ARGB pixels. StrokeEffectLoader processes the region first. The inside or outside pass then
 * reads its input bounds and alpha mask, renders the fill into a buffer through
 * GetLoaderRectangle, and mixes that buffer into the pixels by comparing each pixel's alpha with
 * the stroke mask. Process writes back into the same array, while ProcessInto writes into a
 * separate target.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Class StrokeFillLoader.
/// Implements the <see cref="IPartialArgb32PixelLoader" />
/// </summary>
internal sealed class StrokeFillLoader : IPartialArgb32PixelLoader
{
    /// <summary>
    /// The stroke position
    /// </summary>
    private readonly StrokePosition strokePosition;

    /// <summary>
    /// The stroke renderer
    /// </summary>
    private readonly StrokeEffectLoader strokeRenderer;

    /// <summary>
    /// The settings
    /// </summary>
    private readonly BaseFillSettings settings;

    /// <summary>
    /// The transparency flag
    /// </summary>
    private bool showTransparency;

    /// <summary>
    /// Initializes a new instance of the <see cref="StrokeFillLoader"/> class.
    /// </summary>
    /// <param name="settings">The settings.</param>
    /// <param name="strokePosition">The stroke position.</param>
    /// <param name="width">The width.</param>
    public StrokeFillLoader(BaseFillSettings settings, StrokePosition strokePosition, double width)
    {
        this.settings = settings;
        this.strokePosition = strokePosition;
        this.strokeRenderer = new StrokeEffectLoader(width, strokePosition);
        // Transparency starts on, which selects the blended branch in ApplyInsideRenderer. The
        // Center position and any unknown value are refused here, so a constructed instance holds
        // Inside or Outside.
        this.HasOpacity(true);
        switch (strokePosition)
        {
            case StrokePosition.Inside:
            case StrokePosition.Outside:
                break;
            default:
                throw new PsdImageArgumentException(StringTable.DecodeString(2109609321));
        }
    }

    /// <summary>
    /// Shows the transparency.
    /// </summary>
    /// <returns></returns>
    public bool HasOpacity()
    {
        return this.showTransparency;
    }

    /// <summary>
    /// Sets the transparency flag.
    /// </summary>
    /// <param name="value">The transparency flag.</param>
    public void HasOpacity(bool value)
    {
        this.showTransparency = value;
    }

    /// <summary>
    /// Processes the specified bounds.
    /// </summary>
    /// <param name="bounds">The bounds.</param>
    /// <param name="pixels">The pixels.</param>
    /// <param name="sourceLocation">The source location.</param>
    /// <param name="targetLocation">The target location.</param>
    public void Process(Rectangle bounds, int[] pixels, Point sourceLocation, Point targetLocation)
    {
        // strokeRenderer.Process runs first; the pass below then reads its GetInputBounds and
        // GetAlphaMask.
        this.strokeRenderer.Process(bounds, pixels, sourceLocation, targetLocation);
        switch (strokePosition)
        {
            case StrokePosition.Inside:
                this.ApplyInsideRenderer(pixels, pixels);
                break;
            case StrokePosition.Outside:
                this.ApplyOutsideRenderer(pixels, pixels);
                break;
            case StrokePosition.Center:
                // Center and other positions throw, as in the constructor.
                throw new PsdImageArgumentException(StringTable.DecodeString(2109609321));
            default:
                throw new PsdImageArgumentException(StringTable.DecodeString(2109608987) + strokePosition);
        }
    }

    /// <summary>
    /// Processes the specified bounds.
    /// </summary>
    /// <param name="bounds">The bounds.</param>
    /// <param name="source">The source.</param>
    /// <param name="sourceLocation">The source location.</param>
    /// <param name="targetLocation">The target location.</param>
    /// <param name="target">The target.</param>
    public void ProcessInto(Rectangle bounds, int[] source, Point sourceLocation, Point targetLocation, int[] target)
    {
        // Same as Process, but the source pixels are left unchanged and results go to target.
        // Pixels the pass skips keep whatever target already held.
        this.strokeRenderer.Process(bounds, source, sourceLocation, targetLocation);
        switch (strokePosition)
        {
            case StrokePosition.Inside:
                this.ApplyInsideRenderer(source, target);
                break;
            case StrokePosition.Outside:
                this.ApplyOutsideRenderer(source, target);
                break;
            case StrokePosition.Center:
                throw new PsdImageArgumentException(StringTable.DecodeString(2109609321));
            default:
                throw new PsdImageArgumentException(StringTable.DecodeString(2109608987) + strokePosition);
        }
    }

    /// <summary>
    /// Applies the inside renderer.
    /// </summary>
    /// <param name="pixels">The pixels.</param>
    /// <param name="target">The target.</param>
    private void ApplyInsideRenderer(int[] pixels, int[] target)
    {
        bool showTransparency = this.HasOpacity();
        int[] strokePixelsContainer;
        Rectangle targetBounds = GetLoaderRectangle(this.strokeRenderer.GetInputBounds(), out strokePixelsContainer);
        NormalBlendFunction copyFrom = new NormalBlendFunction();
        int width = targetBounds.Width;
        int height = targetBounds.Height;
        for (int x = 0; x < width; ++x)
        {
            for (int y = 0; y < height; ++y)
            {
                // Self indices use the stroke input width. Fill indices use the width of the
                // rectangle from GetLoaderRectangle, with no origin offset.
                int indexInSelf = (y * this.strokeRenderer.GetInputBounds().Width) + x;
                byte mask = (byte)(pixels[indexInSelf] >> 24);
                // Fully transparent layer pixels are left untouched.
                if (mask == 0)
                {
                    continue;
                }
                int indexInBounds = (y * targetBounds.Width) + x;
                int initialColor = strokePixelsContainer[indexInBounds];
                byte strokeMaskValue = this.strokeRenderer.GetAlphaMask()[indexInSelf];
                // Where the pixel alpha exceeds the stroke mask, the factor is their product over
                // 255. Alpha 200 and mask 100 give (byte)78.43 = 78, which is passed to Blend.
                if (mask > strokeMaskValue)
                {
                    var maskDivider = (byte)(strokeMaskValue * mask / 255.0);
                    target[indexInSelf] = copyFrom.Blend(0, initialColor, maskDivider);
                }
                else if (showTransparency)
                {
                    target[indexInSelf] = copyFrom.Blend(0, initialColor, mask);
                }
                else
                {
                    target[indexInSelf] = initialColor;
                }
            }
        }
    }

    /// <summary>
    /// Applies the outside renderer.
    /// </summary>
    /// <param name="pixels">The pixels.</param>
    /// <param name="target">The target.</param>
    private void ApplyOutsideRenderer(int[] pixels, int[] target)
    {
        NormalBlendFunction copyFrom = new NormalBlendFunction();
        int from;
        int to;
        byte stroke;
        int strokeValue;
        int maskValue;
        byte complementaryValue;
        int initialColor;
        int[] strokePixelsContainer;
        var targetBounds = GetLoaderRectangle(this.strokeRenderer.GetInputBounds(), out strokePixelsContainer);
        var right = targetBounds.Width + targetBounds.X;
        // The fill rectangle is clipped to the stroke input bounds. For example, X -5 and width 30
        // with an input width of 20 give x from 0 to 20.
        right = right > this.strokeRenderer.GetInputBounds().Width ? this.strokeRenderer.GetInputBounds().Width : right;
        var bottom = targetBounds.Height + targetBounds.Y;
        bottom = bottom > this.strokeRenderer.GetInputBounds().Height ? this.strokeRenderer.GetInputBounds().Height : bottom;

        for (int x = targetBounds.X < 0 ? 0 : targetBounds.X; x < right; ++x)
        {
            for (int y = targetBounds.Y < 0 ? 0 : targetBounds.Y; y < bottom; ++y)
            {
                from = (y * this.strokeRenderer.GetInputBounds().Width) + x;
                stroke = this.strokeRenderer.GetAlphaMask()[from];
                maskValue = (pixels[from] >> 24) & 0xff;
                // Pixels outside the stroke (mask 0) or fully opaque in the layer (alpha 255) keep
                // their existing target value.
                if (stroke == 0x00 || maskValue == 0xff)
                {
                    continue;
                }
                // The fill buffer index subtracts the rectangle origin, since the buffer starts at
                // that origin.
                to = ((y - targetBounds.Y) * targetBounds.Width) + (x - targetBounds.X);
                initialColor = strokePixelsContainer[to];
                strokeValue = (initialColor >> 24) & 0xff;
                // A stroke mask below the fill alpha replaces the fill alpha, so mask 128 on a
                // fill with alpha 255 writes the fill color with alpha 128.
                if (stroke < strokeValue)
                {
                    initialColor = (initialColor & 0x00ffffff) | (stroke << 24);
                }
                else if (maskValue < strokeValue)
                {
                    // Otherwise, when the layer alpha is below the fill alpha, the factor is 255
                    // minus stroke times alpha over 255, using integer division. Values 200 and
                    // 100 give 255 - 78 = 177.
                    var maskDivider = (byte)(stroke * maskValue / 255);
                    complementaryValue = (byte)(255 - maskDivider);
                    initialColor = copyFrom.Blend(0, initialColor, complementaryValue);
                }
                // Pixels matching neither test receive the fill color unchanged.
                target[from] = initialColor;
            }
        }
    }

    /// <summary>
    /// Gets the loader rectangle.
    /// </summary>
    /// <param name="sourceLocation">Location of the source.</param>
    /// <param name="strokePixelsContainer">The pixels container.</param>
    /// <returns>The rectangle of the rendered fill.</returns>
    private Rectangle GetLoaderRectangle(Rectangle sourceLocation, out int[] strokePixelsContainer)
    {
        PixelsData maskData;
        GradientFillSettings gradientFillSettings;
        Rectangle renderRectangle;
        IRegionSetter maskRenderer;
        FillType fillType = this.settings.FillType;
        var location = sourceLocation;
        // By default, the fill is rendered at the input size and read back from the origin. A
        // gradient not aligned with the layer is rendered over its alignment bounds and read back
        // at the input bounds' position.
        var strokeLocation = new Rectangle(Point.Empty, sourceLocation.Size);
        gradientFillSettings = this.settings as GradientFillSettings;
        if (gradientFillSettings != null)
        {
            location = gradientFillSettings.AlignWithLayer
                ? sourceLocation
                : gradientFillSettings.GetAlignmentBounds();
            strokeLocation = gradientFillSettings.AlignWithLayer
                ? strokeLocation
                : sourceLocation;
        }
        // The fill is rendered into a buffer the size of location, placed at the origin; other
        // fill types throw.
        maskData = new PixelsData(new Rectangle(Point.Empty, location.Size));
        switch (fillType)
        {
            case FillType.Color:
                var colorSettings = ((IColorFillSettings)settings).Color;
                maskRenderer = new RectangleFiller(maskData.GetPixelBuffer(), colorSettings.ToArgb());
                break;
            case FillType.Gradient:
                maskRenderer = new GradientRenderer(maskData.GetPixelBuffer(), location, (IGradientFillSettings)settings);
                break;
            case FillType.Pattern:
                maskRenderer = new PatternRenderer(maskData.GetPixelBuffer(), (IPatternFillSettings)settings, (FxrpResource)null);
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109609000));
        }

        maskRenderer.SetRegion(maskData.Bounds);
        renderRectangle = strokeLocation;
        // The returned buffer covers renderRectangle and receives the part of the rendered fill
        // that it intersects.
        strokePixelsContainer = new int[renderRectangle.Width * renderRectangle.Height];
        ImageBlender.CopyIntersectingPixels(strokePixelsContainer, renderRectangle, maskData.Pixels, maskData.Bounds);
        return renderRectangle;
    }
}
