/*
 * Base renderer that stores graphics settings and draws onto a raster canvas. SetClip checks the
 * image and creates raster data. It applies the stored settings through a bridge, runs the
 * overridable Render hook, then copies the pixels back onto the canvas. Process skips the stored
 * settings and renders with a bridge the caller supplies.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions;

#pragma warning disable CS1591

internal abstract class GraphicsRendererBase : IGraphicsSettings, IProcessor
{
    /// <summary>
    /// Converted on each render; when the conversion yields null, no target is set on the bridge.
    /// </summary>
    private AffineMatrix7 transform;
    private FillBrush compositing;
    private InterpolationMode interpolationMode;
    private SmoothingMode smoothingMode;
    private TextRenderingHint textRenderingHint;
    private GraphicsUnit pixelOffset;

    public FillBrush GetCompositing()
    {
        return this.compositing;
    }

    public void SetCompositing(FillBrush value)
    {
        this.compositing = value;
    }

    public InterpolationMode GetInterpolationMode()
    {
        return this.interpolationMode;
    }

    public void SetInterpolationMode(InterpolationMode value)
    {
        this.interpolationMode = value;
    }

    public SmoothingMode GetSmoothingMode()
    {
        return this.smoothingMode;
    }

    public void SetSmoothingMode(SmoothingMode value)
    {
        this.smoothingMode = value;
    }

    public TextRenderingHint GetTextRenderingHint()
    {
        return this.textRenderingHint;
    }

    public void SetTextRenderingHint(TextRenderingHint value)
    {
        this.textRenderingHint = value;
    }

    public GraphicsUnit GetPixelOffset()
    {
        return this.pixelOffset;
    }

    public void SetPixelOffset(GraphicsUnit value)
    {
        this.pixelOffset = value;
    }

    public void SetClip(CadRasterImage2 image)
    {
        if (image == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923694943));
        }

        // Only canvas images are accepted; any other image type raises an ImageException.
        RasterCanvas canvas = (object)image as RasterCanvas;
        if (canvas == null)
        {
            throw new ImageException(ResourceStrings2.GetString(-923694922));
        }

        // The raster data is disposed once its pixels have been copied back.
        using (RasterImage3 data = canvas.CreateRasterData())
        {
            Render(canvas, data);
            // The buffer holds one int per pixel, so a 100 by 50 image needs 5000 entries.
            int[] buffer = new int[data.GetWidth() * data.GetHeight()];
            BitmapIo.ReadPixels(data, buffer);
            canvas.Layout(canvas.GetBounds(), buffer);
        }
    }

    public void Process(CadRasterImage2 image, RasterImage3 data, RenderBridge bridge)
    {
        // A null image also reaches this check, so it raises ImageException rather than
        // ArgumentNullException.
        RasterCanvas canvas = (object)image as RasterCanvas;
        if (canvas == null)
        {
            throw new ImageException(ResourceStrings2.GetString(-923694922));
        }

        Render(canvas, data, bridge);
    }

    protected virtual void Render(RasterCanvas canvas, RasterImage3 data)
    {
        using (RenderBridge bridge = RenderBridge.FromHandle(data))
        {
            AffineMatrix8 matrix = CadColorConverter.ToRectangle(this.transform);
            if (matrix != null)
            {
                bridge.SetTarget(matrix);
            }

            // The stored smoothing, text, compositing and interpolation settings are cast to the
            // bridge's types before the hook runs.
            bridge.SetStyle((Image2)this.smoothingMode);
            bridge.SetLayer((ColorMatrix3)this.textRenderingHint);
            bridge.SetTexture((Brush7)this.compositing);
            bridge.SetBounds((Clip)this.interpolationMode);
            Render(canvas, data, bridge);
        }
    }

    /// <summary>
    /// Empty by default; subclasses draw here, using whatever bridge state the caller has set.
    /// </summary>
    protected virtual void Render(RasterCanvas canvas, RasterImage3 data, RenderBridge bridge)
    {
    }
}
#pragma warning restore CS1591
