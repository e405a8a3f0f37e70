/*
 * Models a PSD text layer whose text, font, color and drawing delegate to a TextLayerBase
 * processor picked from the layer's resource blocks. A WarpedTextDescriptor yields a
 * LayerEventHandler, a CmxFileHeader2 yields a FontTextLayer, and whichever comes first in the
 * array wins. Bounds, transform and font-list members take a richer path only for a
 * LayerEventHandler; otherwise they fall back to the layer's own offset and size. Text, font,
 * color and transform reads lock on cstk. Static helpers scale a font size and resolve Adobe font
 * names to ones the platform can load.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Represents a PSD text layer.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed partial class TextLayer : PsdLayer, ITextElement
{
    #region Fields
    /// <summary>
    /// Passed to the processor constructors, so it must be assigned before
    /// InitializeResourceProcessor runs.
    /// </summary>
    [JsonProperty]
    private PsdLayerInfo layerAndMaskInfo;

    /// <summary>
    /// Created on the first GetTextData call and reused afterwards.
    /// </summary>
    [JsonProperty]
    private PsdTextBlock textData;
    /// <summary>
    /// Chosen by InitializeResourceProcessor or replaced through SetResourceProcessor; the text
    /// members dereference it directly.
    /// </summary>
    [JsonProperty]
    private TextLayerBase resourceProcessor;
    #endregion

    #region Constructors

    /// <summary>
    /// The chained constructor sets header, palette and loader first. The layer info is stored
    /// before the processor is built because the processor's constructor receives it.
    /// </summary>
    internal TextLayer(PsdHeader loadContext, SelneNo.IColorPalette palette, PsdLayerInfo layerAndMaskInfo, ResourceBase[] tagBlocks):this(loadContext, palette)
    {            
        this.layerAndMaskInfo = layerAndMaskInfo;

        this.SetResources(tagBlocks);
        this.InitializeResourceProcessor(tagBlocks);
    }

    private TextLayer(PsdHeader loadContext, SelneNo.IColorPalette palette)
    {
        this.SetHeader(loadContext);
        this.Palette = palette;
        // The raster loader is bound to this layer together with the same palette and header.
        this.DataLoader = new PsdRasterLoader2(this, palette, loadContext);
    }

    /// <summary>
    /// Copies the source layer's channels, blending, opacity, clipping, flags, mask, name and
    /// resources, then chooses a processor from the copied resources.
    /// </summary>
    private TextLayer(PsdLayer layer, PsdLayerInfo layerAndMaskInfo):this(layer.GetHeader(), layer.GetPalette())
    {
        this.SetChannels(layer.GetChannels());
        this.SetBlendModeKey(layer.GetBlendModeKey());
        this.SetOpacity(layer.GetOpacity());
        this.SetClipping(layer.GetClipping());
        this.SetFlags(layer.GetFlags());
        this.SetFiller(layer.GetFiller());
        this.SetLayerMaskData(layer.GetLayerMaskData());
        this.SetLayerBlendingRanges(layer.GetLayerBlendingRanges());
        this.SetRawName(layer.GetName());
        this.SetResources(layer.GetResources());
        this.ResetChannels();

        this.layerAndMaskInfo = layerAndMaskInfo;
        this.InitializeResourceProcessor(this.GetResources());
    }
    #endregion

    #region ITextElement implementation
    /// <summary>
    /// Gets text value of this layer.
    /// </summary>
    /// <value>Text value</value>
    public string Text
    {
        get
        {
            // Locking cstk keeps this read from interleaving with SetInnerText and the other
            // locked members.
            lock (cstk)
            {
                return this.resourceProcessor.Text;
            }
        }
    }

    /// <summary>
    /// Gets text bounds on image
    /// </summary>
    /// <returns>Returns text bounds on image</returns>
    public RectangleF GetBounds()
    {
        LayerEventHandler sa = null;
        // Only a LayerEventHandler has a style sheet; any other processor uses the fallback box
        // below.
        if (this.resourceProcessor is LayerEventHandler)
        {
            sa = (LayerEventHandler)this.resourceProcessor;
        }

        if (sa != null)
        {
            // The scale derived from the current transform is handed to the style sheet so the
            // returned box matches the transformed text.
            var fontSize = TextLayoutHelper2.GetScaleFromMatrix(GetTransform());
            RectangleF res = sa.GetStyleSheet().bhtc((float)fontSize);
            return res;
        }
        else
        {
            // Other processors get a box at the layer offset with the layer size. For example,
            // left 30, top 40 and size 200 x 50 give (30, 40, 200, 50).
            return new RectangleF(new PointF(this.GetLeft(), this.GetTop()), (SizeF)this.Size);
        }

    }
    /// <summary>
    /// Sets text bounds on image
    /// </summary>
    /// <param name="bounds">text bounds</param>
    public void SetBounds(RectangleF bounds)
    {
        LayerEventHandler sa = null;
        if (this.resourceProcessor is LayerEventHandler)
        {
            sa = (LayerEventHandler)this.resourceProcessor;
        }

        // For a LayerEventHandler, the style sheet and the stored rectangle entries are both
        // updated with the same scale, so later reads agree.
        if (sa != null)
        {
            var fontSize = TextLayoutHelper2.GetScaleFromMatrix(GetTransform());
            sa.GetStyleSheet().bhtd(bounds, (float)fontSize);
            sa.UpdateRectangleEntries(bounds, (float)fontSize);
        }
        else
        {
            // Each edge is rounded with Math.Round, where ties go to the even integer. For
            // example, left 10.5 gives 10, and a right edge at 110.4 gives 110.
            this.SetLeft((int)Math.Round(bounds.Left));
            this.SetTop((int)Math.Round(bounds.Top));
            this.SetRight((int)Math.Round(bounds.Right));
            this.SetBottom((int)Math.Round(bounds.Bottom));
        }
    }
    /// <summary>
    /// Gets inner text of this layer.
    /// </summary>
    /// <value>Inner text value</value>
    public string InnerText
    {
        get
        {
            lock (cstk)
            {
                return this.resourceProcessor.InnerText;
            }
        }
    }
    internal void SetInnerText(string val)
    {
        // Shares the lock with the InnerText getter, so a read never interleaves with a write.
        lock (cstk)
        {
            this.resourceProcessor.InnerText = val;
        }
    }
    /// <summary>
    /// Gets font.
    /// </summary>
    /// <value>Font value.</value>
    public Font Font
    {
        get
        {
            lock (cstk)
            {
                if (this.resourceProcessor.Font != null)
                {
                    return this.resourceProcessor.Font;
                }

                // With no processor font, a new 10-point font is built on every call, so callers
                // get distinct instances.
                return new Font(StringDecoder.DecodeString(312485381), 10, GraphicsUnit.Point);
            }
        }
    }

    public ITreeNodes GetTextData()
    {
        // The lazy creation is not under the lock.
        if (textData == null)
        {
            textData = new PsdTextBlock(this);
        }
        return textData;
    }

    /// <summary>
    /// Gets a value of <see cref="SelneNo.Color"/> value.
    /// </summary>
    /// <value>color value.</value>
    public SelneNo.Color TextColor
    {
        get
        {
            lock (cstk)
            {
                return this.resourceProcessor.TextColor;
            }
        }
    }

    #endregion;
    #region ITextTransform impl

    /// <summary>
    /// Gets transformation matrix in format { xx, xy, yx, yy, tx, ty}.
    /// </summary>
    /// <returns>Returns transformation matrix.</returns>
    public double[] GetTransform()
    {
        lock (cstk)
        {
            // The identity matrix plus translation puts a layer at left 30 and top 40 at { 1, 0,
            // 0, 1, 30, 40 }.
            if (this.resourceProcessor is LayerEventHandler)
            {
                return ((LayerEventHandler)this.resourceProcessor).GetTransformValues();
            }
            else
            {
                return new double[] { 1, 0, 0, 1, this.GetLeft(), this.GetTop() };
            }
        }
    }

    /// <summary>
    /// Sets transformation matrix in format { xx, xy, yx, yy, tx, ty}.
    /// </summary>
    /// <exception cref="ResourceException2"><paramref name="value"/> doesn't have 6 elements.</exception>
    /// <param name="value">New matrix.</param>
    public void SetTransform(double[] value)
    {
        // The length is checked before anything else. A valid matrix reaches only a
        // LayerEventHandler, and other processors keep their state.
        if (value.Length != 6)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312901370));
        }

        LayerEventHandler sa = this.resourceProcessor as LayerEventHandler;
        if (sa != null)
        {
            sa.SetTransformValues(value);
        }
    }
    #endregion

    internal TextFormatting GetTextRuns()
    {
        // The cast happens outside the lock, and the document is read inside it.
        LayerEventHandler sa = this.resourceProcessor as LayerEventHandler;
        lock (cstk)
        {
            return sa.GetTextDocument();
        }
    }

    /// <summary>
    /// Gets the cached layer image for internal purposes.
    /// </summary>
    [JsonProperty]
    internal RasterImage LayerCache { get; set; }

    /// <summary>
    /// Gets the value indicating whether the layer is changed.
    /// </summary>
    [JsonProperty]
    internal bool WasChanged { get; set; }
    #region Methods
    internal StringFormat GetStringFormat()
    {
        lock (cstk)
        {
            return this.resourceProcessor.CreateStringFormat();
        }
    }

    internal TextLayerBase GetResourceProcessor()
    {
        return this.resourceProcessor;
    }
    internal void SetResourceProcessor(TextLayerBase val)
    {
        this.resourceProcessor = val;
    }


    /// <summary>
    /// Sets the text.
    /// </summary>
    /// <param name="text">The text.</param>
    public void DrawText(string text)
    {
        // The short overloads fill missing arguments with the layer's top-left corner, Font.Size
        // and TextColor. For example, a layer with no processor font draws at size 10.
        this.resourceProcessor.DrawText(text, new Point(GetLeft(), GetTop()), this.Font.Size, this.TextColor);
    }


    /// <summary>
    /// Sets the text.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="fontSize">Size of the font.</param>
    public void DrawText(string text, float fontSize)
    {
        this.resourceProcessor.DrawText(text, new Point(GetLeft(), GetTop()), fontSize, this.TextColor);
    }

    public void DrawText(string text, SelneNo.Color color)
    {
        this.resourceProcessor.DrawText(text, new Point(GetLeft(), GetTop()), this.Font.Size, color);
    }
    public void DrawText(string text, float fontSize, SelneNo.Color color)
    {
        this.resourceProcessor.DrawText(text, new Point(GetLeft(), GetTop()), fontSize, color);
    }

    public void DrawText(string text, SelneNo.Point position, float fontSize)
    {
        this.resourceProcessor.DrawText(text, position, fontSize, this.TextColor);
    }
    public void DrawText(string text, SelneNo.Point position, SelneNo.Color color)
    {
        this.resourceProcessor.DrawText(text, position, this.Font.Size, color);
    }
    public void DrawText(string text, SelneNo.Point position)
    {
        this.resourceProcessor.DrawText(text, position, this.Font.Size, this.TextColor);
    }


    public void DrawText(string text, SelneNo.Point position, float fontSize, SelneNo.Color color)
    {
        this.resourceProcessor.DrawText(text, position, fontSize, color);
    }
    /// <summary>
    /// Gets the text styles of the layer's text elements
    /// </summary>
    /// <returns> Returns the text styles of the text elements</returns>
    public TextStyle3[] GetFontList()
    {
        // Non-handler processors produce an empty array rather than null.
        LayerEventHandler sa = null;
        if (this.resourceProcessor is LayerEventHandler)
        {
            sa = (LayerEventHandler)this.resourceProcessor;
        }

        List<TextStyle3> res = new List<TextStyle3>();

        if (sa != null)
        {
            lock (cstk)
            {
                foreach (ImageHeaderInfo item in sa.GetStyleSheet().bhsz())
                {
                    TextStyle3 shape = new TextStyle3();
                    // Each style-sheet entry maps width to font size, height to font weight and
                    // the alpha flag to italic.
                    shape.SetFontSize(item.GetWidth());
                    shape.SetFontWeight(item.GetHeight());
                    shape.SetIsItalic(item.GetHasAlpha());

                    // A known Adobe font supplies the PostScript name, the family as fallback and
                    // its style. Otherwise the raw label is used with no fallback.
                    var si = FontCacheManager.FindAdobeFont(item.GetLabel());
                    if (si != null)
                    {
                        shape.SetFontName(si.PostScriptName);
                        shape.SetFallbackFontName(si.FamilyName);
                        shape.SetFontStyle(si.Style);
                    }
                    else
                    {
                        shape.SetFontName(item.GetLabel());
                        shape.SetFallbackFontName(null);
                    }

                    res.Add(shape);
                }
            }
        }
        return res.ToArray();
    }
    /// <summary>
    /// Loads a layer.
    /// </summary>
    /// <param name="loadContext">Loading context.</param>
    /// <param name="palette">Instance of <see cref="IColorPalette"/>.</param>
    /// <returns>Result instance.</returns>
    internal static TextLayer Create(PsdHeader loadContext, SelneNo.IColorPalette palette)
    {
        // No resources are set and no processor is chosen on this path.
        return new TextLayer(loadContext, palette);
    }
    internal static TextLayer Create(PsdLayer source_layer, PsdLayerInfo layerAndMaskInfo)
    {
        // Copies the given layer's data through the copying constructor.
        return new TextLayer(source_layer, layerAndMaskInfo);
    }
    internal static TextLayer Create()
    {
        return new TextLayer();
    }
    #endregion

    #region Static methods
    /// <summary>
    /// Calculates the font size.
    /// </summary>
    /// <param name="fontSize">Size of the font.</param>
    /// <param name="scaleY">The scale Y.</param>
    /// <returns>The scaled font size.</returns>
    static internal float ScaleValue(float fontSize, double scaleY)
    {
        // A scale with magnitude under 0.001 counts as absent. Font size 12 with scale 0 stays 12,
        // with 1.5 gives 18, and with -2 gives -24, keeping the sign.
        if (Math.Abs(scaleY) < 0.001)
        {
            return (float)fontSize;
        }
        return (float)(fontSize * scaleY);
    }

    /// <summary>
    /// Prepare font to use in <see cref="System.Drawing.Font"/> font.
    /// </summary>
    /// <param name="font">PSD font object.</param>
    /// <param name="fontSize">Font size to use.</param>
    /// <param name="scaleY">Scale transform by Y axis.</param>
    /// <returns>Returns instance of <see cref="SelneNo.Font"/>.</returns>
    static internal SelneNo.Font CreateScaledFont(SelneNo.Font font, float fontSize, double scaleY, CurveFactory systemFontEnumerator)
    {
        // The Adobe font's style is OR-ed into the requested one, and its full name replaces the
        // given name. The size is the scaled value in pixels.
        var style = font.Style;
        var sf = FontCacheManager.FindAdobeFont(font.Name);
        string name;
        if (sf != null)
        {
            name = sf.FullFontName;
            style |= sf.Style;
        }
        else
        {
            name = font.Name;
        }
        var res = new SelneNo.Font(name, ScaleValue(fontSize, scaleY), style, GraphicsUnit.Pixel);

        // If the full name resolves only to the platform default, the font is rebuilt with the
        // family name, keeping size and style.
        if (sf != null && !HasNonDefaultName(res, systemFontEnumerator))
        {
            res = new SelneNo.Font(sf.FamilyName, ScaleValue(fontSize, scaleY), style, GraphicsUnit.Pixel);
        }
        return res;
    }

    static internal bool HasNonDefaultName(SelneNo.Font lfont, CurveFactory systemFontEnumerator)
    {
        // The resolved GDI font is disposed on leaving. Its name is compared case-sensitively with
        // FontRegistry2's default when IsNeverEnabled is false, and with the System.Drawing
        // default font otherwise.
        using (var systemFont = FontCacheManager.GetGdiFont(lfont, systemFontEnumerator))
        {
            if (!RuntimePlatform.IsNeverEnabled())
            {
                return (!systemFont.Name.Equals(FontRegistry2.GetDefaultInstance().DefaultFontName));
            }
            return !systemFont.Name.Equals(System.Drawing.SystemFonts.DefaultFont.Name);
        }
    }

    static internal SelneNo.Font WithFamilyName(SelneNo.Font font, string fontName)
    {
        // Keeps size, style and unit, changing only the family name.
        var fontWithCorrectName = new SelneNo.Font(fontName, font.Size, font.Style, font.Unit);
        return fontWithCorrectName;
    }

    internal WarpedTextDescriptor FindFirstEffect()
    {
        // Returns the first WarpedTextDescriptor in resource order, or null when none exists.
        foreach (ResourceBase tag in this.GetResources())
        {
            if (tag is WarpedTextDescriptor)
            {
                return (WarpedTextDescriptor)tag;
            }
        }

        return null;
    }

    #endregion

    /// <summary>
    /// Releases managed resources
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // Setting the cache to null after disposing makes a second release skip it.
        if (this.LayerCache != null)
        {
            this.LayerCache.Dispose();
            this.LayerCache = null;
        }

        base.ReleaseManagedResources();
    }
    private void InitializeResourceProcessor(ResourceBase[] tags)
    {
        // The first matching block ends the scan. For tags [CmxFileHeader2, WarpedTextDescriptor]
        // the result is a FontTextLayer. When neither type appears, the processor keeps its
        // earlier value.
        foreach (ResourceBase tagBlock in tags)
        {
            if (tagBlock is WarpedTextDescriptor)
            {
                this.resourceProcessor = new LayerEventHandler(this, this.layerAndMaskInfo, (WarpedTextDescriptor)tagBlock);
                return;
            }
            if (tagBlock is CmxFileHeader2)
            {
                this.resourceProcessor = new FontTextLayer(this, this.layerAndMaskInfo, (CmxFileHeader2)tagBlock);
                return;
            }
        }
    }
}
