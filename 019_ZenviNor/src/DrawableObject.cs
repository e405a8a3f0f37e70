/*
 * Wraps a layer and hands its name, text, font, color and transform calls to a backend chosen from
 * its resources: a CadBlockRecord makes a PsdRasterImage and a CadRecord makes a TextLayer,
 * whichever comes first. Bounds and the transform come from the raster backend's document info
 * when it is present, and otherwise from the layer's own edges. Many backend calls are made under
 * SyncExclusiveOperation. The DrawText overloads fill a missing position, size or color from the
 * layer's top-left corner, its font and its color. Static helpers rescale and rename font specs.
 */
using System.Collections.Generic;

[StringValue]
internal sealed partial class DrawableObject : ImageSource, ITextWriter
{
    private PsdLayerInfo paletteSource;
    private ILayerCollection collectionCache;
    private PageDrawerBase backend;
    private RasterCanvas contents;
    private bool locked;

    /// <summary>
    /// paletteSource is assigned before InitializeBackend because both backend constructors receive
    /// it; in the other order they would get null.
    /// </summary>
    internal DrawableObject(PsdHeader psdData, ZenviNor.IColorPalette palette, PsdLayerInfo layerInfo, ChunkDescriptor[] resources)
        : this(psdData, palette)
    {
        paletteSource = layerInfo;
        SetResources(resources);
        InitializeBackend(resources);
    }

    /// <summary>
    /// The other two constructors chain here, so their instances start with a PsdRasterizer data
    /// source.
    /// </summary>
    private DrawableObject(PsdHeader psdData, ZenviNor.IColorPalette palette)
    {
        InitPsdData(psdData);
        SetPalette(palette);
        SetDataSource(new PsdRasterizer(this, palette, psdData));
    }

    /// <summary>
    /// Copies the layer state of an existing source and then builds the backend from the copied
    /// resources. InitPixelLoader is called only after the mask, raw pixels and channels are in
    /// place.
    /// </summary>
    private DrawableObject(ImageSource src, PsdLayerInfo layerInfo)
        : this(src.GetPsdData(), src.GetColorPalette())
    {
        SetClippingMask(src.GetClippingMask());
        ItemType = src.ItemType;
        SetOpacity(src.GetOpacity());
        SetFlags(src.GetFlags());
        SetObjectKind(src.GetObjectKind());
        SetPixelDataLoaded(src.GetPixelDataLoaded());
        SetMaskData(src.GetMaskData());
        SetRawPixels(src.GetRawPixels());
        SetChannels(src.GetChannels());
        SetResources(src.GetResources());
        InitPixelLoader();
        paletteSource = layerInfo;
        InitializeBackend(GetResources());
    }

    public string GetName()
    {
        lock (SyncExclusiveOperation)
        {
            return backend.GetName();
        }
    }

    public ZenviNor.RectangleF GetBounds()
    {
        PsdRasterImage raster = backend as PsdRasterImage;
        if (raster != null)
        {
            // The scale is derived from the current transform, so the returned rectangle follows
            // any matrix stored through SetTransform.
            float scale = TextLayoutMetrics.ComputeScale(GetTransform());
            return raster.GetDocumentInfo().GetScaledBounds(scale);
        }

        // A text backend has no scaled bounds, so its size is given at the layer's left and top.
        return new ZenviNor.RectangleF(
            new ZenviNor.PointF(GetLeft(), GetTop()), (ZenviNor.SizeF)GetSize());
    }

    public void SetBounds(ZenviNor.RectangleF bounds)
    {
        PsdRasterImage raster = backend as PsdRasterImage;
        if (raster != null)
        {
            float scale = TextLayoutMetrics.ComputeScale(GetTransform());
            raster.GetDocumentInfo().SetScaledBounds(bounds, scale);
            raster.ApplyMetadataFilter(bounds, scale);
            return;
        }

        // Each edge uses Math.Round's default round-to-even rule, so a Left of 10.5 becomes 10 and
        // 11.5 becomes 12.
        SetLeft((int)System.Math.Round(bounds.Left));
        SetTop((int)System.Math.Round(bounds.Top));
        SetRight((int)System.Math.Round(bounds.Right));
        SetBottom((int)System.Math.Round(bounds.Bottom));
    }

    public string GetText()
    {
        lock (SyncExclusiveOperation)
        {
            return backend.GetText();
        }
    }

    internal void SetDisplayName(string text)
    {
        lock (SyncExclusiveOperation)
        {
            backend.SetText(text);
        }
    }

    public FontSpec GetFont()
    {
        lock (SyncExclusiveOperation)
        {
            if (backend.GetFont() != null)
                return backend.GetFont();

            // With no backend font, a 10-point fallback named by a resource string is returned.
            return new FontSpec(ResourceStrings2.GetString(-923316577), 10f, GraphicsUnit.Point);
        }
    }

    public ILayerCollection GetCollection()
    {
        // The collection is created on the first call and reused afterwards; this path takes no
        // lock.
        if (collectionCache == null)
            collectionCache = new SplitItemList(this);

        return collectionCache;
    }

    public ZenviNor.Color GetColor()
    {
        lock (SyncExclusiveOperation)
        {
            return backend.GetColor();
        }
    }

    public double[] GetTransform()
    {
        lock (SyncExclusiveOperation)
        {
            PsdRasterImage raster = backend as PsdRasterImage;
            if (raster != null)
                return raster.GetPixelData();

            // A non-raster backend yields the identity matrix moved to the layer's left and top;
            // left 5 and top 7 give {1, 0, 0, 1, 5, 7}.
            return new double[] { 1d, 0d, 0d, 1d, GetLeft(), GetTop() };
        }
    }

    public void SetTransform(double[] matrix)
    {
        // The length check runs for every backend, but only a raster backend stores the matrix;
        // for other backends the call does nothing after the check.
        if (matrix.Length != 6)
            throw new System.FormatException(ResourceStrings2.GetString(-923777659));

        PsdRasterImage raster = backend as PsdRasterImage;
        if (raster != null)
            raster.SetPixelData(matrix);
    }

    internal CompositeRecord GetSnapshot()
    {
        PsdRasterImage raster = backend as PsdRasterImage;
        lock (SyncExclusiveOperation)
        {
            return raster.GetPsdDocument();
        }
    }

    internal RasterCanvas GetContents()
    {
        return contents;
    }

    internal void SetContents(RasterCanvas value)
    {
        contents = value;
    }

    internal bool IsLocked()
    {
        return locked;
    }

    internal void SetLocked(bool value)
    {
        locked = value;
    }

    internal TextFormat3 GetEngine()
    {
        lock (SyncExclusiveOperation)
        {
            return backend.CreateSurface();
        }
    }

    internal PageDrawerBase GetBackend()
    {
        return backend;
    }

    internal void SetBackend(PageDrawerBase value)
    {
        backend = value;
    }

    /// <summary>
    /// The overloads below differ only in which of location, size and color are given. A missing
    /// location is GetLeft/GetTop, a missing size is GetFont().GetSize() and a missing color is
    /// GetColor().
    /// </summary>
    public void DrawText(string text)
    {
        backend.DrawText(text, new ZenviNor.Point(GetLeft(), GetTop()), GetFont().GetSize(), GetColor());
    }

    public void DrawText(string text, float size)
    {
        backend.DrawText(text, new ZenviNor.Point(GetLeft(), GetTop()), size, GetColor());
    }

    public void DrawText(string text, ZenviNor.Color color)
    {
        backend.DrawText(text, new ZenviNor.Point(GetLeft(), GetTop()), GetFont().GetSize(), color);
    }

    public void DrawText(string text, float size, ZenviNor.Color color)
    {
        backend.DrawText(text, new ZenviNor.Point(GetLeft(), GetTop()), size, color);
    }

    public void DrawText(string text, ZenviNor.Point location, float size)
    {
        backend.DrawText(text, location, size, GetColor());
    }

    public void DrawText(string text, ZenviNor.Point location, ZenviNor.Color color)
    {
        backend.DrawText(text, location, GetFont().GetSize(), color);
    }

    public void DrawText(string text, ZenviNor.Point location)
    {
        backend.DrawText(text, location, GetFont().GetSize(), GetColor());
    }

    public void DrawText(string text, ZenviNor.Point location, float size, ZenviNor.Color color)
    {
        backend.DrawText(text, location, size, color);
    }

    /// <summary>
    /// Returns one ExportOptions per style of a raster backend, and an empty array for any other
    /// backend.
    /// </summary>
    public ExportOptions[] GetGlyphRuns()
    {
        List<ExportOptions> result = new List<ExportOptions>();
        PsdRasterImage raster = backend as PsdRasterImage;
        if (raster != null)
        {
            lock (SyncExclusiveOperation)
            {
                foreach (StyleInfo style in raster.GetDocumentInfo().GetStyles())
                {
                    ExportOptions options = new ExportOptions();
                    // The style's count, offset and enabled flag become width, height and
                    // compressed. A FontCache3 entry for the label supplies title, comment and
                    // encoder; without one, the label is the title and the comment is null.
                    options.SetWidth(style.GetCount());
                    options.SetHeight(style.GetOffset());
                    options.SetCompressed(style.IsEnabled());
                    FormatSpec spec = FontCache3.FindFont(style.GetLabel());
                    if (spec != null)
                    {
                        options.SetTitle(spec.GetTag());
                        options.SetComment(spec.GetSource());
                        options.SetEncoder(spec.GetStyle());
                    }
                    else
                    {
                        options.SetTitle(style.GetLabel());
                        options.SetComment(null);
                    }
                    result.Add(options);
                }
            }
        }

        return result.ToArray();
    }

    internal static DrawableObject Create(PsdHeader psdData, ZenviNor.IColorPalette palette)
    {
        return new DrawableObject(psdData, palette);
    }

    internal static DrawableObject Create(ImageSource src, PsdLayerInfo layerInfo)
    {
        return new DrawableObject(src, layerInfo);
    }

    internal static DrawableObject Create()
    {
        return new DrawableObject();
    }

    internal static float ScaleValue(float value, double scale)
    {
        // Scales whose magnitude is below 0.001 count as no scaling: ScaleValue(12, 0.0005)
        // returns 12, while ScaleValue(12, 2) returns 24.
        if (System.Math.Abs(scale) < 0.001)
            return value;

        return (float)(value * scale);
    }

    internal static FontSpec ScaleStyle(FontSpec font, float size, double scale, ValueFactory2 factory)
    {
        // Builds a pixel-unit font at the scaled size. A font found in FontCache3 supplies its
        // label as the name and ORs its style flags into the requested ones.
        FontStyles style = font.GetFontStyle();
        FormatSpec spec = FontCache3.FindFont(font.GetName());
        string name;
        if (spec != null)
        {
            name = spec.GetLabel();
            style |= spec.GetStyle();
        }
        else
        {
            name = font.GetName();
        }

        FontSpec result = new FontSpec(name, ScaleValue(size, scale), style, GraphicsUnit.Pixel);
        // When IsDefaultFont returns false for the labelled font, the spec's source name is used
        // instead, with the same size and style.
        if (spec != null && !IsDefaultFont(result, factory))
            result = new FontSpec(spec.GetSource(), ScaleValue(size, scale), style, GraphicsUnit.Pixel);

        return result;
    }

    internal static bool IsDefaultFont(FontSpec font, ValueFactory2 factory)
    {
        using (TextFont resolved = FontCache3.ResolveFont(font, factory))
        {
            // Returns true when the resolved family differs from the reference family. That
            // reference is the registry's active path on a non-zero platform and the wide preset's
            // family otherwise. The resolved font is disposed in both cases.
            if (RuntimeHelper.GetPlatform() != 0)
                return !resolved.GetFamilyName().Equals(FontRegistry2.GetInstance().GetActivePath());

            return !resolved.GetFamilyName().Equals(FontPresets.CreateWideFont().GetFamilyName());
        }
    }

    internal static FontSpec RenameStyle(FontSpec font, string name)
    {
        return new FontSpec(name, font.GetSize(), font.GetFontStyle(), font.GetUnit());
    }

    internal CadBlockRecord FindFirstVectorData()
    {
        // Returns the first CadBlockRecord in resource order, which is the record
        // InitializeBackend picks when no CadRecord comes before it.
        foreach (ChunkDescriptor resource in GetResources())
        {
            if (resource is CadBlockRecord)
                return (CadBlockRecord)resource;
        }

        return null;
    }

    protected override void ReleaseManagedResources()
    {
        // The canvas is disposed and then cleared before the base release runs, so a repeated
        // release finds null and skips it.
        if (GetContents() != null)
        {
            GetContents().Dispose();
            SetContents(null);
        }

        base.ReleaseManagedResources();
    }

    private void InitializeBackend(ChunkDescriptor[] resources)
    {
        // The loop stops at the first matching resource; when neither record type is present,
        // backend keeps its current value.
        foreach (ChunkDescriptor resource in resources)
        {
            if (resource is CadBlockRecord)
            {
                backend = new PsdRasterImage(this, paletteSource, (CadBlockRecord)resource);
                return;
            }

            if (resource is CadRecord)
            {
                backend = new TextLayer(this, paletteSource, (CadRecord)resource);
                return;
            }
        }
    }
}
