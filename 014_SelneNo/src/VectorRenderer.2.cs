using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using SelneNo.ImageOptions;
using Aspose.Rendering;
using Aspose.Rendering.Garmenix;

/// <summary>
/// Draws CMX objects onto a tree of canvases. ApplyObjectStyle stores an object's outline, its
/// converted fill and its opacity. PrepareStyle then turns these into a pen and a brush for a given
/// rectangle. DrawPath and DrawText append elements to the current canvas. PushCanvas enters a
/// nested canvas, and ApplyStyles styles that canvas's glyphs and steps back out. The colour
/// converter is shared by the pen and fill converters, and colours and outlines are converted
/// through memoized lookups with their own comparers.
/// </summary>
internal sealed class VectorRenderer : VectorCanvasBase
{
    private readonly IConverter2<CmxColor, ArgbColor> colorCache;
    private readonly IConverter2<CmxOutline, PenStyle2> penCache;
    private readonly IConverter2<CmxFillStyle, IImageCropper> fillCache;
    private IImageCropper currentFill;
    private BrushBase brush;
    private PenStyle2 pen;
    private TextFont font;
    private CmxOutline outline;
    /// <summary>
    /// Scales image opacity in DrawImage. It is set only by ApplyObjectStyle.
    /// </summary>
    private double opacity = 1;
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="VectorRenderer"/> class. 
    /// </summary>
    /// <param name="resolutionSettings">The resolution settings.</param>
    /// <param name="model">The model.</param>
    /// <param name="options">Rasterization options</param>
    public VectorRenderer(ResolutionSetting resolutionSettings, IDisposableProvider model, VectorRasterizationOptions options)
        : base(model, options)
    {
        graphicsState = new DefaultStateProvider(null);
        // Created first because the outline and fill converters both take it.
        colorCache = new MemoizedLookup<CmxColor, ArgbColor>(new CmxColorConverter(), new CmxColorComparer());
        penCache = new MemoizedLookup<CmxOutline, PenStyle2>(new CmxOutlineConverter(colorCache), new CmxOutlineComparer());
        fillCache = new CmxFillStyleConverter(colorCache, resolutionSettings, model);
    }

    #endregion

    #region  Properties

    public CmxOutline GetOutline()
    {
        return outline;
    }

    private void SetOutline(CmxOutline value)
    {
        outline = value;
    }

    public IConverter2<CmxColor, ArgbColor> GetColorCache()
    {
        return colorCache;
    }

    /// <summary>
    /// A null pen becomes a default black pen.
    /// </summary>
    public void SetPen(PenStyle2 value)
    {
        pen = value ?? new PenStyle2(ArgbColor.ColorFF000000);
    }

    /// <summary>
    /// A null brush becomes a solid black brush.
    /// </summary>
    public void SetBrush(BrushBase value)
    {
        brush = value ?? new SolidBrushHolder(ArgbColor.Black);
    }

    /// <summary>
    /// A null font becomes a 16-point regular font.
    /// </summary>
    public void SetFont(TextFont value)
    {
        font = value ?? new TextFont(16f, System.Drawing.FontStyle.Regular, new FontMetrics2());
    }

    /// <summary>
    /// Assigns null directly and skips the setters' defaults, so the getters return null until a
    /// setter runs.
    /// </summary>
    public void ResetStyle()
    {
        pen = null;
        brush = null;
        font = null;
    }

    /// <summary>
    /// Appends the new canvas as the last child of the current one, then makes it current.
    /// ApplyStyles later steps back to the parent.
    /// </summary>
    public void PushCanvas(Transform2D transform)
    {
        GarmenixCanvas parentCanvas = currentCanvas;

        //create new canvas, should be pushed into stack
        GarmenixCanvas newCanvas = new GarmenixCanvas();
        newCanvas.SetTransform(transform);

        parentCanvas.AppendChild(newCanvas);

        currentCanvas = (GarmenixCanvas)currentCanvas[currentCanvas.CountElements() - 1];
    }

    /// <summary>
    /// Styles only the glyph children of the current canvas, using the pen and brush that are
    /// current at this call. It then moves to the parent, unless the parent is the root or is not a
    /// canvas.
    /// </summary>
    public void ApplyStyles()
    {
        var p = GetStrokeStyle();
        var brush = GetFillStyle();

        //set the style for the glyphs
        for (int i = 0; i < currentCanvas.CountElements(); i++)
        {
            GarmenixNode element = currentCanvas[i];
            if (element is GarmenixGlyphs)
            {
                GarmenixGlyphs glyphsElement = (GarmenixGlyphs)element;
                glyphsElement.SetPen(p);
                glyphsElement.SetBrush(brush);
                currentCanvas[i] = glyphsElement;
            }
        }

        GarmenixCanvas pc = currentCanvas.GetParent() as GarmenixCanvas;
        if (pc != null && pc != rootCanvas)
        {
            currentCanvas = pc;
        }
    }

    public RectangleF GetBounds()
    {
        if (currentPath == null)
            return RectangleF.Empty;
        System.Drawing.RectangleF bounds = new BoundsCalculator().GetBounds(currentPath);
        return new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
    }

    public void DrawText(string s, PointF point)
    {
        s = ApplyTextReplacements(s);
        // The glyphs start with transparent colours. Their real pen and brush come from
        // ApplyStyles.
        var glyphs = new GarmenixGlyphs(GetFont(), ArgbColor.Color00000000, ArgbColor.Color00000000, new System.Drawing.PointF(point.X, point.Y), s, System.Drawing.SizeF.Empty, 0f);
        glyphs.SetTextRenderingMode(TextRenderingMode.FillStrokeText);
        currentCanvas.AppendChild(glyphs);
    }

    public void DrawPath(GarmenixPath appath)
    {
        // The path takes the styles in force now, so PrepareStyle must run first.
        appath.SetPen(GetStrokeStyle());
        appath.SetBrush(GetFillStyle());
        currentCanvas.AppendChild(appath);
    }

    public override PenStyle2 GetStrokeStyle()
    {
        return pen;
    }

    public override BrushBase GetFillStyle()
    {
        return brush;
    }

    public override TextFont GetFont()
    {
        return font;
    }

    /// <summary>
    /// Must run before PrepareStyle, which reads the outline and fill stored here.
    /// </summary>
    public void ApplyObjectStyle(CmxObject obj)
    {
        SetOutline(obj.Outline);
        if (obj.FillStyle != null)
        {
            currentFill = fillCache.Convert(obj.FillStyle);
            // A Transparency of 0 is treated as 255. The factor is about 1/255, so 255 gives about
            // 1.0 and 51 about 0.2.
            opacity = (obj.FillStyle.Transparency != 0 ? obj.FillStyle.Transparency : 255) * 0.003921568859368563;
        }
        else
        {
            currentFill = null;
            opacity = 1;
        }
    }

    /// <summary>
    /// After the reset, the pen is set only when an outline exists, and the brush only when there
    /// is a fill and the rectangle is not empty. Otherwise they stay null.
    /// </summary>
    public void PrepareStyle(RectangleF rec)
    {
        ResetStyle();
        if (GetOutline() != null)
        {
            SetPen(penCache.Convert(GetOutline()));
        }
        if (currentFill != null && !IsEmptySize(rec))
        {
            SetBrush(currentFill.Crop(rec));
        }
    }

    public void DrawImage(PointF point, SizeF size, CmxImageSpec img)
    {
        if (img.Images == null || img.Images.Length == 0)
        {
            return;
        }

        // The images are merged with the current opacity and encoded as PNG in memory before being
        // drawn into the target rectangle.
        using (System.Drawing.Image result = RasterImageConverter.ToBitmap(img.Images, opacity))
        {
            MemoryStream stream = new MemoryStream();
            result.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            DrawImageStreamDefault(new RectangleF(point, size), stream);
        }
    }

    public float GetLineWidth()
    {
        return GetStrokeStyle().GetWidth();
    }

    public override PenStyle2 GetBorderStyle()
    {
        return GetStrokeStyle();
    }

    public override BrushBase GetTextFill()
    {
        throw new NotImplementedException();
    }
    #endregion

    /// <summary>
    /// Unlike DrawPath, this adds the path without assigning a pen or brush.
    /// </summary>
    public void AppendPath(GarmenixPath path)
    {
        currentCanvas.AddElement(path);
    }

    /// <summary>
    /// True only when both sides are zero, so a zero-width but tall rectangle still crops the fill.
    /// </summary>
    private static bool IsEmptySize(RectangleF rec)
    {
        return rec.Width == 0f && rec.Height == 0f;
    }
}
