/*
 * Abstract base that rasterizes a DocumentFile. Create picks a concrete renderer from the
 * document's ColorMode8. Render sizes a RasterImage3, builds a transform from source coordinates
 * to image pixels, opens a RenderBridge on the image, applies the RenderSettings10 options and
 * then calls the subclass's Draw. RenderPartial instead draws into a bridge the caller supplies,
 * at a sub-area, and sets no render mode or settings. The source document and the settings are
 * fixed at construction, and the constructor rejects null for either.
 */
using System;

internal abstract class ElementRenderer
{
    private DocumentFile _image;
    protected IntRectangle layout;
    protected PixelPoint paint;
    protected FloatPoint brush;
    private readonly RenderSettings10 cadRasterizationOptions;

    /// <summary>
    /// Subclasses draw the source onto target through transform; both Render paths and
    /// Draw(RenderBridge) end here.
    /// </summary>
    public abstract void Draw(object target, AffineMatrix8 transform);

    protected int DpiX = 96;
    protected int DpiY = 96;

    protected ElementRenderer(DocumentFile image, RenderSettings10 cadRasterizationOptions)
    {
        if (image == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-922805836));
        }
        if (cadRasterizationOptions == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-922805831));
        }
        _image = image;
        this.cadRasterizationOptions = cadRasterizationOptions;
    }

    protected IntRectangle CreateBounds()
    {
        return new IntRectangle(_image.GetX(), _image.GetY(), _image.GetWidth(),
            _image.GetHeight());
    }

    public static ElementRenderer Create(DocumentFile image)
    {
        return Create(image, RenderSettings10.GetInstance());
    }

    /// <summary>
    /// Dwf and Dwfx go to MetafileRenderer, and Cdr, Ppsd and Cmx go to EmfRenderer; any other type
    /// throws ArgumentException. The casts throw InvalidCastException if the document's runtime
    /// type does not match.
    /// </summary>
    public static ElementRenderer Create(DocumentFile image, RenderSettings10 cadRasterizationOptions)
    {
        var documentType = image.CreateMetadata();
        if (documentType == ColorMode8.Dwf || documentType == ColorMode8.Dwfx)
        {
            return new MetafileRenderer((GlbNode)image, cadRasterizationOptions);
        }

        if (documentType == ColorMode8.Cdr || documentType == ColorMode8.Ppsd || documentType == ColorMode8.Cmx)
        {
            return new EmfRenderer((EmfDocument)image, cadRasterizationOptions);
        }

        throw new ArgumentException(ResourceStrings2.GetString(-922805874));
    }

    public DocumentFile GetSource()
    {
        return _image;
    }

    protected virtual RenderSettings10 GetSettings()
    {
        return cadRasterizationOptions;
    }

    public void Draw(RenderBridge bridge)
    {
        Draw(bridge, new AffineMatrix8());
    }

    public virtual void ApplyBounds(RasterImage3 image)
    {
    }

    public virtual RasterImage3 Render()
    {
        return Render(GetSource().GetWidth(), GetSource().GetHeight());
    }

    /// <summary>
    /// Example: a 200 by 100 source at (10, 20) rendered at 400 by 50 gives scale factors 2 and 0.5
    /// and a translation of (-10, -20). Pixel sizes use Math.Round's default round-half-to-even, so
    /// both 99.5 and 100.5 give 100.
    /// </summary>
    public virtual RasterImage3 Render(float width, float height)
    {
        var image = new RasterImage3((int)Math.Round(width), (int)Math.Round(height));
        ApplyBounds(image);
        var transform = new AffineMatrix8();
        transform.Scale(width / GetSource().GetWidth(), height / GetSource().GetHeight());
        transform.Translate(-GetSource().GetX(), -GetSource().GetY());
        using (var bridge = RenderBridge.FromHandle(image))
        {
            if (!GetSettings().GetRenderMode().IsEmpty())
            {
                bridge.Attach(GetSettings().GetRenderMode());
            }

            // Settings are applied after the quality style, so a configured dimension style is the
            // last value passed to SetStyle.
            bridge.SetStyle(Image2.HighQuality);
            ApplySettings(bridge);
            Draw(bridge, transform);
        }

        return image;
    }

    public virtual void RenderPartial(RenderBridge bridge, RasterImage3 image, FloatRect area)
    {
        ApplyBounds(image);
        var transform = new AffineMatrix8();
        // Unlike Render, the translation to the area's top-left is set before the scale, which is
        // the area-to-source size ratio. For example, a 100 by 100 area at (50, 30) over a 200 by
        // 200 source gives scale 0.5.
        transform.Translate(area.GetLeft(), area.GetTop());
        transform.Scale(area.GetWidth() / GetSource().GetWidth(), area.GetHeight() / GetSource().GetHeight());
        transform.Translate(-GetSource().GetX(), -GetSource().GetY());
        Draw(bridge, transform);
    }

    /// <summary>
    /// Builds a matrix that maps source onto three corners of target; equal rectangles, or a source
    /// with zero width or height, get a default-constructed matrix instead. For a 10 by 20 target
    /// at (5, 5), the corners are (5, 5), (15, 5) and (5, 25).
    /// </summary>
    protected AffineMatrix8 GetDirtyRegion(FloatRect source, FloatRect target)
    {
        if (target.Equals(source))
        {
            return new AffineMatrix8();
        }

        if (source.GetWidth() == 0f || source.GetHeight() == 0f)
        {
            return new AffineMatrix8();
        }

        // The three points give the target's top left, top right and bottom left corners, built
        // from the target's origin plus its width and height.
        var points = new[]
        {
            new Offset2D(target.GetX(), target.GetY()),
            new Offset2D(target.GetX() + target.GetWidth(), target.GetY()),
            new Offset2D(target.GetX(), target.GetY() + target.GetHeight())
        };
        return new AffineMatrix8(source, points);
    }

    /// <summary>
    /// Each option is passed to the bridge only when it has a value, so unset options leave the
    /// bridge as it was.
    /// </summary>
    private void ApplySettings(RenderBridge bridge)
    {
        if (GetSettings().GetViewSettings().HasValue)
        {
            bridge.SetFont(GetSettings().GetViewSettings().Value);
        }

        if (GetSettings().GetLineStyle().HasValue)
        {
            bridge.SetTexture(GetSettings().GetLineStyle().Value);
        }

        if (GetSettings().GetPlotSettings().HasValue)
        {
            bridge.SetBounds(GetSettings().GetPlotSettings().Value);
        }

        if (GetSettings().GetTextStyle().HasValue)
        {
            bridge.SetShader(GetSettings().GetTextStyle().Value);
        }

        if (GetSettings().GetDimensionStyle().HasValue)
        {
            bridge.SetStyle(GetSettings().GetDimensionStyle().Value);
        }

        if (GetSettings().GetTableStyle().HasValue)
        {
            bridge.SetLayer(GetSettings().GetTableStyle().Value);
        }

        if (GetSettings().GetSelectedIndex().HasValue)
        {
            bridge.SetIndex(GetSettings().GetSelectedIndex().Value);
        }
    }
}
