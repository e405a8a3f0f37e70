/*
 * Adapts image, mesh and pixel data for rasterizing. EldeTix is a PsdImage that works as a
 * drawable. It forwards its name, text, font, colour and matrix calls to a drawing source, which
 * is picked from its resource blocks. GlbRasterizer turns GLB logical meshes into a drawing group
 * through three mesh builders, and the same pass, run in bounds mode, widens its min/max fields.
 * The PixelConverterBase, FloatConverterBase and BitmapConverterBase subclasses convert pixels one
 * row at a time, using the source offset, row stride and destination stride.
 * BitPackedPaletteConverter first builds a lookup table and then only indexes it per source byte.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using ZenviNor;
using ZenviNor.FileFormats.GLB;
using ZenviNor.ImageOptions;
using Color = ZenviNor.Color;

[MarkedCode]
internal sealed partial class EldeTix : PsdImage, IDrawable
{
    /// <summary>
    /// Runs the two-argument constructor for stream, palette and layout callback, then stores the
    /// container, resource blocks and drawing source. itemContainer must be assigned before
    /// InitializeSource, because the RasterCanvas or TextItemAdapter built there receives the
    /// container.
    /// </summary>
    internal EldeTix(ImageSource source, IColorPalette sourceColorPalette, ItemContainer container, ColorItem[] story)
        : this(source, sourceColorPalette)
    {
        itemContainer = container;
        SetResourceBlocks(story);
        InitializeSource(story);
    }

    /// <summary>
    /// Shared base setup for the other constructors. The layout callback gets the same palette and
    /// source that are stored on the image.
    /// </summary>
    private EldeTix(ImageSource source, IColorPalette sourceColorPalette)
    {
        SetSourceStream(source);
        SetSourceColorPalette(sourceColorPalette);
        SetLayoutCallback(new LayoutCallback(this, sourceColorPalette, source));
    }

    /// <summary>
    /// Leaves every field unset; only Create() uses it.
    /// </summary>
    private EldeTix()
    {
    }

    /// <summary>
    /// Copies channels, signature, opacity, sample mode, flags, image data, metadata, name and
    /// resource blocks from another PsdImage, then restores channel defaults. InitializeSource
    /// reads the copied blocks, so it must run after SetResourceBlocks and after the container is
    /// stored.
    /// </summary>
    private EldeTix(PsdImage layout, ItemContainer drawing) : this(layout.GetSourceStream(),
        layout.GetColorPalette())
    {
        SetChannels(layout.GetChannels());
        SetFormatSignature(layout.GetFormatSignature());
        SetOpacity(layout.GetOpacity());
        SetSampleMode(layout.GetSampleMode());
        SetFlags(layout.GetFlags());
        SetExtraFlag(layout.GetExtraFlag());
        SetImageData(layout.GetImageData());
        SetMetadata(layout.GetMetadata());
        SetDisplayNameRaw(layout.GetDisplayName());
        SetResourceBlocks(layout.GetResourceBlocks());
        RestoreChannelDefaults();
        itemContainer = drawing;
        InitializeSource(GetResourceBlocks());
    }

    public string Name()
    {
        // Reads from drawingSource while holding SyncExclusiveOperation, like Text, SetText,
        // FontStyle, TextColor, GetMatrix and GetLayout.
        lock (SyncExclusiveOperation)
        {
            return drawingSource.Name();
        }
    }

    /// <summary>
    /// Bounds come from the page layout at the scale of the current matrix; without a RasterCanvas
    /// source they are the image size at the image's left and top.
    /// </summary>
    public RectangleF GetBounds3()
    {
        RasterCanvas canvas = drawingSource as RasterCanvas;
        if (canvas != null)
        {
            float mm = MatrixUtils.GetScale(GetMatrix());
            return canvas.GetPageLayout().GetBounds(mm);
        }

        return new RectangleF(new PointF(GetLeft(), GetTop()), GetSize());
    }

    /// <summary>
    /// With a RasterCanvas source, both the page layout and the canvas receive the rectangle
    /// together with the scale of the current matrix. Otherwise the four image edges are set
    /// directly.
    /// </summary>
    public void SetBounds(RectangleF newRect)
    {
        RasterCanvas canvas = drawingSource as RasterCanvas;
        if (canvas != null)
        {
            float mm = MatrixUtils.GetScale(GetMatrix());
            canvas.GetPageLayout().SetBounds(newRect, mm);
            canvas.UpdateBounds(newRect, mm);
        }
        else
        {
            // Math.Round defaults to round-half-to-even, so an edge of 2.5 becomes 2 and an edge
            // of 3.5 becomes 4.
            SetLeft((int) Math.Round(newRect.Left));
            SetTop((int) Math.Round(newRect.Top));
            SetRight((int) Math.Round(newRect.Right));
            SetBottom((int) Math.Round(newRect.Bottom));
        }
    }

    public string Text()
    {
        lock (SyncExclusiveOperation)
        {
            return drawingSource.Text();
        }
    }

    internal void SetText(string text)
    {
        lock (SyncExclusiveOperation)
        {
            drawingSource.SetText(text);
        }
    }

    /// <summary>
    /// The source's font is used when it has one. Otherwise a 10-point font named by a string-table
    /// entry is returned, so the DrawText overloads always get a size.
    /// </summary>
    public FontInfo FontStyle()
    {
        lock (SyncExclusiveOperation)
        {
            if (drawingSource.FontStyle() != null)
            {
                return drawingSource.FontStyle();
            }

            return new FontInfo(StringTable.GetString(-934210278), 10f, MeasureUnit.Point);
        }
    }

    /// <summary>
    /// Created on first call and then cached, so every later call returns the same accessor. This
    /// method takes no lock.
    /// </summary>
    public IViewport GetOverlay()
    {
        if (overlay == null)
        {
            overlay = new TransformAccessor(this);
        }

        return overlay;
    }

    public Color TextColor()
    {
        lock (SyncExclusiveOperation)
        {
            return drawingSource.TextColor();
        }
    }

    /// <summary>
    /// Returns a six-element affine array. Without a RasterCanvas it is the identity plus
    /// translation: left 10 and top 20 give {1, 0, 0, 1, 10, 20}.
    /// </summary>
    public double[] GetMatrix()
    {
        lock (SyncExclusiveOperation)
        {
            if (drawingSource is RasterCanvas canvas)
            {
                return canvas.GetMatrix();
            }

            return new double[] {1, 0, 0, 1, GetLeft(), GetTop()};
        }
    }

    public void SetMatrix(double[] viewport)
    {
        // Any array whose length is not 6 is rejected with a ColorModeException. A null array
        // throws on the Length access.
        if (viewport.Length != 6)
        {
            throw new ColorModeException(StringTable.GetString(-933769829));
        }

        // Only a RasterCanvas stores the matrix. For other sources the call does nothing once the
        // length check passes.
        if (drawingSource is RasterCanvas canvas)
        {
            canvas.SetMatrix(viewport);
        }
    }

    /// <summary>
    /// The cast runs outside the lock. When the source is not a RasterCanvas, canvas is null and
    /// the call throws NullReferenceException, so callers need a canvas-backed image.
    /// </summary>
    internal GeometryInfo GetGeometry()
    {
        RasterCanvas canvas = drawingSource as RasterCanvas;
        lock (SyncExclusiveOperation)
        {
            return canvas.GetGeometry();
        }
    }

    internal RasterImage GetRenderer()
    {
        return renderer;
    }

    internal void SetRenderer(RasterImage value)
    {
        renderer = value;
    }

    internal bool IsLocked()
    {
        return isLocked;
    }

    internal void SetLocked(bool value)
    {
        isLocked = value;
    }

    internal CadSurfaceInfo GetLayout()
    {
        lock (SyncExclusiveOperation)
        {
            return drawingSource.GetSurfaceInfo();
        }
    }

    internal IDrawingSource GetSource()
    {
        IDrawingSource layout = drawingSource;
        return layout;
    }

    internal void SetSource(IDrawingSource layouter)
    {
        drawingSource = layouter;
    }

    /// <summary>
    /// The DrawText overloads fill in missing arguments and then call the four-argument DrawText on
    /// the source. Position defaults to the image's left and top, height to FontStyle().GetSize()
    /// and colour to TextColor().
    /// </summary>
    public void DrawText(string text)
    {
        drawingSource.DrawText(text, new Point(GetLeft(), GetTop()), FontStyle().GetSize(),
            TextColor());
    }

    public void DrawText(string text, float height)
    {
        drawingSource.DrawText(text, new Point(GetLeft(), GetTop()), height, TextColor());
    }

    public void DrawText(string text, Color colors)
    {
        drawingSource.DrawText(text, new Point(GetLeft(), GetTop()), FontStyle().GetSize(), colors);
    }

    public void DrawText(string text, float height, Color colors)
    {
        drawingSource.DrawText(text, new Point(GetLeft(), GetTop()), height, colors);
    }

    public void DrawText(string text, Point basePoint, float height)
    {
        drawingSource.DrawText(text, basePoint, height, TextColor());
    }

    public void DrawText(string text, Point basePoint, Color colors)
    {
        drawingSource.DrawText(text, basePoint, FontStyle().GetSize(), colors);
    }

    public void DrawText(string text, Point basePoint)
    {
        drawingSource.DrawText(text, basePoint, FontStyle().GetSize(), TextColor());
    }

    public void DrawText(string text, Point basePoint, float height, Color color)
    {
        drawingSource.DrawText(text, basePoint, height, color);
    }

    /// <summary>
    /// Only a RasterCanvas source produces entries, built from its page layout layers while holding
    /// the lock. Any other source yields an empty array, not null.
    /// </summary>
    public LayerEntry[] GetEntries()
    {
        List<LayerEntry> sheets = new List<LayerEntry>();
        RasterCanvas layout = drawingSource as RasterCanvas;
        if (layout != null)
        {
            lock (SyncExclusiveOperation)
            {
                List<LayerData> layoutSheets = layout.GetPageLayout().GetLayers();
                foreach (LayerData sheet in layoutSheets)
                {
                    LayerEntry imageSheet = new LayerEntry();
                    imageSheet.SetName(sheet.GetName());
                    imageSheet.SetKind(sheet.GetKind());
                    imageSheet.SetPath(sheet.GetPath());
                    // With a substitution, the entry takes the substitute name, its fallback name
                    // and its flags. Without one, it keeps the layer's own font name, its
                    // alternative stays null and its font flags are not set.
                    FontDescriptor substitution = FontResolver.FindSubstitution(sheet.GetFontName());
                    if (substitution != null)
                    {
                        imageSheet.SetFontName(substitution.GetName());
                        imageSheet.SetAlternativeFontName(substitution.GetFallbackName());
                        imageSheet.SetFontFlags(substitution.GetFlags());
                    }
                    else
                    {
                        imageSheet.SetFontName(sheet.GetFontName());
                        imageSheet.SetAlternativeFontName(null);
                    }

                    sheets.Add(imageSheet);
                }
            }
        }

        return sheets.ToArray();
    }

    internal static EldeTix Create(ImageSource source, IColorPalette sourceColorPalette)
    {
        EldeTix ss = new EldeTix(source, sourceColorPalette);
        return ss;
    }

    internal static EldeTix Create(PsdImage layout, ItemContainer drawing)
    {
        EldeTix ss = new EldeTix(layout, drawing);
        return ss;
    }

    internal static EldeTix Create()
    {
        EldeTix ss = new EldeTix();
        return ss;
    }

    /// <summary>
    /// A scale within 0.001 of zero counts as "no scale" and returns the width unchanged, so a
    /// missing scale cannot shrink text to nothing. For example, (12, 0) gives 12, (12, 2.5) gives
    /// 30 and (12, -2) gives -24.
    /// </summary>
    internal static float ScaleValue(float baseWidth, double scale)
    {
        float pixelWidth;
        if (Math.Abs(scale) < 0.001)
        {
            pixelWidth = baseWidth;
        }
        else
        {
            pixelWidth = (float) (baseWidth * scale);
        }

        return pixelWidth;
    }

    /// <summary>
    /// Produces a pixel-unit font whose height is newHeight passed through ScaleValue. A
    /// substitution supplies the target font name and ORs its flags into the style.
    /// </summary>
    internal static FontInfo ResolveStyle(FontInfo textStyle, float newHeight, double scale,
        ColorTable colorTable)
    {
        string fontFile;
        FontFlags fontStyle = textStyle.GetStyle();
        FontDescriptor substitution = FontResolver.FindSubstitution(textStyle.GetFontName());
        if (substitution != null)
        {
            fontFile = substitution.GetTargetName();
            fontStyle |= substitution.GetFlags();
        }
        else
        {
            fontFile = textStyle.GetFontName();
        }

        FontInfo resultTextStyle = new FontInfo(fontFile, ScaleValue(newHeight, scale), fontStyle, MeasureUnit.Pixel);
        // Only substituted fonts are checked. If MatchesDefault returns false, the style is
        // rebuilt with the substitution's fallback name, keeping the same scaled size and flags.
        if (substitution != null)
        {
            if (!MatchesDefault(resultTextStyle, colorTable))
            {
                resultTextStyle = new FontInfo(substitution.GetFallbackName(), ScaleValue(newHeight, scale), fontStyle,
                    MeasureUnit.Pixel);
            }
        }

        return resultTextStyle;
    }

    /// <summary>
    /// Returns true when the resolved family name differs from the default family, and false when
    /// it equals it. The resolve result is disposed by the using block.
    /// </summary>
    internal static bool MatchesDefault(FontInfo style, ColorTable colorTable)
    {
        using (ColorMatchResult fontPresenter = FontResolver.Resolve(style, colorTable))
        {
            // A nonzero runtime mode compares against the default name from ColorPalettes. Mode 0
            // compares against the DefaultColors default family name.
            if (RuntimeFlags.GetMode() != 0)
            {
                return !fontPresenter.GetFamilyName().Equals(ColorPalettes.GetDefault().GetName());
            }
            else
            {
                return !fontPresenter.GetFamilyName().Equals(DefaultColors.GetDefault().GetFamilyName());
            }
        }
    }

    /// <summary>
    /// Builds a new FontInfo that keeps size, style and unit but uses fontName. The original
    /// textStyle is not modified.
    /// </summary>
    internal static FontInfo CloneWithText(FontInfo textStyle, string fontName)
    {
        FontInfo result = new FontInfo(fontName, textStyle.GetSize(), textStyle.GetStyle(), textStyle.GetUnit());
        return result;
    }

    /// <summary>
    /// Returns the first LayoutData among the resource blocks, or null. InitializeSource can choose
    /// a PrimitiveBlock that comes earlier, so this may find a LayoutData even when the drawing
    /// source is a TextItemAdapter.
    /// </summary>
    internal LayoutData FindLayoutGroup()
    {
        ColorItem[] layoutObjects = GetResourceBlocks();
        foreach (ColorItem layoutObject in layoutObjects)
        {
            if (layoutObject is LayoutData)
            {
                return (LayoutData) layoutObject;
            }
        }

        return null;
    }

    #region Disposable Support

    /// <summary>
    /// The renderer is disposed and then set to null before the base release. A repeated call then
    /// finds null and does not dispose it again.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (GetRenderer() != null)
        {
            GetRenderer().Dispose();
            SetRenderer(null);
        }

        base.ReleaseManagedResources();
    }

    #endregion

    /// <summary>
    /// Stops at the first block that is a LayoutData (giving a RasterCanvas) or a PrimitiveBlock
    /// (giving a TextItemAdapter). Order decides which wins. If neither appears, drawingSource is
    /// not assigned here.
    /// </summary>
    private void InitializeSource(ColorItem[] story)
    {
        foreach (ColorItem layoutObject in story)
        {
            if (layoutObject is LayoutData)
            {
                drawingSource = new RasterCanvas(this, itemContainer, (LayoutData) layoutObject);
                break;
            }
            else if (layoutObject is PrimitiveBlock)
            {
                drawingSource = new TextItemAdapter(this, itemContainer, (PrimitiveBlock) layoutObject);
                break;
            }
        }
    }
}

internal sealed partial class GlbRasterizer : CgmLoaderBase
{
    public GlbRasterizer(ZenviNor.FileFormats.GLB.GlbImage image, LoadOptions2 options) : base(image,
        options)
    {
        // BuildMeshes uses List.Find, so this order (point, line, triangle) decides which builder
        // handles a primitive type that more than one builder lists.
        meshBuilders = new List<IMeshBuilder>() {new PointMeshBuilder(), new LineMeshBuilder(), new TriangleMeshBuilder()};
    }

    private ZenviNor.FileFormats.GLB.GlbImage GetGlbImage()
    {
        ZenviNor.FileFormats.GLB.GlbImage theItem = (ZenviNor.FileFormats.GLB.GlbImage) sourceImage;
        return theItem;
    }

    /// <summary>
    /// Makes one LayoutResult per requested layout, each from a single CadPageRenderer.
    /// </summary>
    public override List<LayoutResult> GetLayouts(CadRasterizationOptions rasterizationOptions)
    {
        int i;
        List<LayoutResult> result;
        CadPageRenderer renderer = new CadPageRenderer();
        result = new List<LayoutResult>();
        // With no layout list, one result is rendered for layout 1 and named by a string-table
        // entry.
        if (rasterizationOptions.Layouts == null)
        {
            result.Add(new LayoutResult(1, renderer.Render(GetGlbImage(), rasterizationOptions, 1),
                StringTable.GetString(-934196555)));
        }
        else
        {
            for (i = 0; i < rasterizationOptions.Layouts.Length; i++)
            {
                bool parsed = int.TryParse(rasterizationOptions.Layouts[i], out int layoutNumericIndex);
                // Each entry must parse as an integer from 1 to 9. "0", "10" or "A" throws a
                // CadException, and any results already made are dropped with the exception.
                if (!parsed || (layoutNumericIndex < 1 || layoutNumericIndex > 9))
                {
                    throw new ZenviNor.CadExceptions.ImageFormats.CadException(
                        StringTable.GetString(-934212275));
                }

                // Duplicate entries render again, so {"2", "2"} gives two results. Each result is
                // named with the number's string form.
                result.Add(
                    new LayoutResult(layoutNumericIndex,
                        renderer.Render(GetGlbImage(), rasterizationOptions,
                            layoutNumericIndex), layoutNumericIndex.ToString()));
            }
        }

        return result;
    }

    /// <summary>
    /// Builds the full drawing group from every logical mesh; quality is not used.
    /// </summary>
    protected override DrawingGroup GetMeshGroup(int quality)
    {
        DrawingGroup drawingData = BuildMeshes(GetGlbImage().Data.LogicalMeshes, false);
        return drawingData;
    }

    /// <summary>
    /// Widens minBounds and maxBounds in X and Y only; their Z values keep whatever TryGetBounds
    /// set. Any point with a NaN in X, Y or Z is skipped as a whole.
    /// </summary>
    public void ExpandBounds(List<BoundingPoint> newFixingBoundsCoordinates)
    {
        foreach (BoundingPoint curFixingBoundsCoordinates in newFixingBoundsCoordinates)
        {
            if (!double.IsNaN(curFixingBoundsCoordinates.GetX()) &&
                !double.IsNaN(curFixingBoundsCoordinates.GetY()) && !double.IsNaN(curFixingBoundsCoordinates.GetZ()))
            {
                minBounds.SetX(Math.Min(minBounds.GetX(), curFixingBoundsCoordinates.GetX()));
                minBounds.SetY(Math.Min(minBounds.GetY(), curFixingBoundsCoordinates.GetY()));
                maxBounds.SetX(Math.Max(maxBounds.GetX(), curFixingBoundsCoordinates.GetX()));
                maxBounds.SetY(Math.Max(maxBounds.GetY(), curFixingBoundsCoordinates.GetY()));
            }
        }
    }

    protected override bool TryGetBounds(int quality, out BoundingPoint minCoordinates, out BoundingPoint maxCoordinates)
    {
        // Starts min at MaxValue and max at MinValue so the first real point replaces both. With
        // no meshes nothing changes, and the returned min is larger than the returned max even
        // though the method still returns true.
        minBounds = new BoundingPoint(double.MaxValue, double.MaxValue, double.MaxValue);
        maxBounds = new BoundingPoint(double.MinValue, double.MinValue, double.MinValue);
        if (GetGlbImage().Data.LogicalMeshes.Count > 0)
        {
            // Runs the builders in bounds mode and discards their output. The min/max fields are
            // updated as a side effect, so they must be reset first.
            BuildMeshes(GetGlbImage().Data.LogicalMeshes, true);
        }

        minCoordinates = minBounds;
        maxCoordinates = maxBounds;
        return true;
    }

    /// <summary>
    /// Walks every primitive of every mesh. A primitive is skipped when no builder lists its draw
    /// type or when the builder returns no vertex list.
    /// </summary>
    public DrawingGroup BuildMeshes(IEnumerable<Mesh> logicalMeshes, bool boundsComputation)
    {
        DrawingGroup rasterizationData = new DrawingGroup();
        foreach (Mesh mesh in logicalMeshes)
        {
            foreach (MeshPrimitive primitive in mesh.Primitives)
            {
                IMeshBuilder renderItem = meshBuilders.Find(item =>
                    item.GetPrimitiveTypes().Contains(primitive.DrawPrimitiveType));
                List<Vector3[]> vertexData = renderItem?.GetVertices(primitive);
                if (vertexData != null)
                {
                    foreach (Vector3[] vertices in vertexData)
                    {
                        // Cancellation is checked once per vertex set, so long meshes can be
                        // stopped partway.
                        GetCancellationToken().ThrowIfCancellationRequested();
                        rasterizationData.Add(
                            renderItem.Build(vertices, this, boundsComputation));
                    }
                }
            }
        }

        // In bounds mode the built items are thrown away and null is returned; callers read
        // minBounds and maxBounds instead.
        return boundsComputation ? null : rasterizationData;
    }

    /// <summary>
    /// Returns null when there are no logical meshes. Otherwise it returns one component inside one
    /// group, with one triangle face per mesh. Vertices, normals and colours only get their
    /// capacity reserved here, not filled.
    /// </summary>
    private static MeshData CreateMeshData(ZenviNor.FileFormats.GLB.GlbImage image)
    {
        MeshComponent component;
        int meshIndex;
        MeshData meshData = null;
        component = null;
        IReadOnlyList<Mesh> logicalMeshes = image.Data.LogicalMeshes;
        for (meshIndex = 0; meshIndex < logicalMeshes.Count; meshIndex++)
        {
            // The container, its component and its group are created lazily on the first mesh, and
            // capacity is sized at three entries per mesh.
            if (meshData == null)
            {
                meshData = new MeshData();
                component = new MeshComponent(StringTable.GetString(-934203102), -1);
                int componentIndex = meshData.AddComponent(component);
                MeshGroup group = new MeshGroup(StringTable.GetString(-934203081), null);
                group.ComponentIndices.Add(componentIndex);
                meshData.Groups.Add(group);
                component.Vertices.Capacity = logicalMeshes.Count * 3;
                component.Normals.Capacity = image.Data.LogicalMeshes.Count * 3;
                component.Colors.Capacity = image.Data.LogicalMeshes.Count * 3;
                component.Faces.Reserve(image.Data.LogicalMeshes.Count);
            }

            // Mesh i gets indices 3i, 3i+1 and 3i+2, so two meshes give faces {0,1,2} and {3,4,5}.
            MeshFace face = new MeshFace(3);
            face.Indices.Add(meshIndex * 3);
            face.Indices.Add(meshIndex * 3 + 1);
            face.Indices.Add(meshIndex * 3 + 2);
            component.Faces.Add(face);
        }

        return meshData;
    }
}

internal sealed class GrayscaleConverter : PixelConverterBase
{
    public GrayscaleConverter()
    {
    }

    /// <summary>
    /// Reads four bytes per source pixel (blue, green, red, then an ignored byte) and writes two
    /// bytes: a weighted grey and an opaque 255.
    /// </summary>
    protected override void ConvertPixels(byte[] source, int sourceOffset, int bitOffset,
        int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int outputOffset;
        for (int lineIndex = 0; lineIndex < height; lineIndex++)
        {
            int rowStart = sourceOffset + sourceStride * lineIndex;
            outputOffset = lineIndex * destinationStride + destinationOffset;
            int inputOffset = rowStart;
            for (int columnIndex = 0; columnIndex < width; columnIndex++)
            {
                byte b = source[inputOffset++];
                byte g = source[inputOffset++];
                byte r = source[inputOffset++];
                inputOffset++;
                // The three weights add up to 1, so the result stays within 0 to 255; white (255,
                // 255, 255) stays 255.
                destination[outputOffset++] = (byte) (0.2126 * r + 0.7152 * g + 0.0722 * b);
                destination[outputOffset++] = 255;
            }
        }
    }
}

internal sealed class GrayscaleExpander2 : PixelConverterBase
{
    public GrayscaleExpander2()
    {
    }

    /// <summary>
    /// Reads two bytes per source pixel, keeps only the first, and writes it three times followed
    /// by an opaque 255.
    /// </summary>
    protected override void ConvertPixels(byte[] source, int sourceOffset, int bitOffset,
        int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int outputOffset;
        for (int lineIndex = 0; lineIndex < height; lineIndex++)
        {
            int rowStart = sourceOffset + sourceStride * lineIndex;
            outputOffset = lineIndex * destinationStride + destinationOffset;
            int inputOffset = rowStart;
            for (int columnIndex = 0; columnIndex < width; columnIndex++)
            {
                byte val = source[inputOffset];
                destination[outputOffset++] = val;
                destination[outputOffset++] = val;
                destination[outputOffset++] = val;
                destination[outputOffset++] = 255;
                // The second source byte of each pixel is skipped.
                inputOffset += 2;
            }
        }
    }
}

internal sealed class Rgb555Converter2 : PixelConverterBase
{
    public Rgb555Converter2()
    {
    }

    /// <summary>
    /// Packs three-byte pixels into two-byte 5-5-5 values, with the first byte in the low five bits
    /// and the top bit left at zero.
    /// </summary>
    protected override void ConvertPixels(byte[] source, int sourceOffset, int bitOffset,
        int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int lineIndex = 0; lineIndex < height; lineIndex++)
        {
            int rowStart = sourceOffset + sourceStride * lineIndex;
            int outputOffset = lineIndex * destinationStride + destinationOffset;
            int inputOffset;
            for (int columnIndex = 0; columnIndex < width; columnIndex++)
            {
                // The source position is recomputed from the column for each pixel, so pixels are
                // exactly three bytes apart.
                inputOffset = columnIndex * 3 + rowStart;
                byte b = source[inputOffset++];
                byte g = source[inputOffset++];
                byte r = source[inputOffset];
                // Dividing by about 8.2258 and adding 0.5 rounds 0–255 onto 0–31. For example, 255
                // gives 31.5, which truncates to 31, and 128 gives 16.06, which becomes 16.
                int packedColor = (31 & (int) (b / 8.225806451612904 + 0.5)) |
                                  ((31 & (int) (g / 8.225806451612904 + 0.5)) << 5) |
                                  ((31 & (int) (r / 8.225806451612904 + 0.5)) << 10);
                destination[outputOffset++] = (byte) packedColor;
                // The low byte is written first, then the high byte.
                destination[outputOffset++] = (byte) ((packedColor & 65280) >> 8);
            }
        }
    }
}

internal sealed class RgbToCmykConverter3 : FloatConverterBase
{
    public RgbToCmykConverter3()
    {
    }

    /// <summary>
    /// Reads three bytes per pixel and writes four bytes. Each output channel is one minus the
    /// input fraction, with the shared minimum taken out as a fourth channel.
    /// </summary>
    protected override void ConvertPixels(byte[] source, int sourceOffset, int bitOffset,
        int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        ChannelCount.GetChannelCount();
        int outputOffset;
        double blackShare;
        for (int lineIndex = 0; lineIndex < height; lineIndex++)
        {
            int rowStart = sourceOffset + rowStride * lineIndex;
            outputOffset = lineIndex * destinationStride + destinationOffset;
            int offset = rowStart;
            for (int columnIndex = 0; columnIndex < width; columnIndex++)
            {
                double cyan = 1D - source[offset++] / 255D;
                double magenta = 1D - source[offset++] / 255D;
                double yellow = 1D - source[offset++] / 255D;
                // The shared minimum of the three inverted channels becomes the fourth channel.
                // For input (255, 0, 0) the inverted values are 0, 1 and 1, so it is 0 and the
                // output is 0, 255, 255, 0.
                blackShare = Math.Min(Math.Min(Math.Min(1D, cyan), magenta), yellow);
                // When the shared minimum is 1 (input 0, 0, 0), the other three channels are
                // zeroed. This avoids dividing by 1 − 1 and gives 0, 0, 0, 255.
                if (Math.Abs(blackShare - 1D) < 0.001)
                {
                    yellow = 0D;
                    magenta = 0D;
                    cyan = 0D;
                }
                else
                {
                    // Removing the shared part and rescaling keeps the first three channels within
                    // 0 to 1. Grey 128 gives about 0.498 for all three, so they become 0 and the
                    // fourth channel becomes 127.
                    cyan = (cyan - blackShare) / (1D - blackShare);
                    magenta = (magenta - blackShare) / (1D - blackShare);
                    yellow = (yellow - blackShare) / (1D - blackShare);
                }

                // Clamping to 0–255 before the byte cast keeps rounding error from wrapping
                // around.
                destination[outputOffset++] = (byte) Math.Max(0D, Math.Min(255D, 255D * cyan));
                destination[outputOffset++] = (byte) Math.Max(0D, Math.Min(255D, 255D * magenta));
                destination[outputOffset++] = (byte) Math.Max(0D, Math.Min(255D, 255D * yellow));
                destination[outputOffset++] = (byte) Math.Max(0D, Math.Min(255D, 255D * blackShare));
            }
        }
    }
}

internal sealed class SepiaConverter : BitmapConverterBase
{
    public SepiaConverter()
    {
    }

    /// <summary>
    /// Reads three bytes per pixel and writes three bytes. Each output byte adds three
    /// conversionTable entries, each taken from a 256-entry slice indexed by one input byte.
    /// </summary>
    protected override void ConvertPixels(byte[] source, int sourceOffset, int bitOffset,
        int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int lineIndex = 0; lineIndex < height; lineIndex++)
        {
            int rowStart = sourceOffset + rowStride * lineIndex;
            int outputOffset = lineIndex * destinationStride + destinationOffset;
            for (int columnIndex = 0; columnIndex < width; columnIndex++)
            {
                byte cyan = source[rowStart++];
                byte magenta = source[rowStart++];
                byte yellow = source[rowStart++];
                // Shifting the sum right by 16 means the table holds fixed-point values with 16
                // fraction bits; the sum must stay below 256 × 65536 for the byte cast to keep it.
                destination[outputOffset++] =
                    (byte) (((conversionTable[yellow] + conversionTable[magenta + 256]) + conversionTable[cyan + 512]) >> 16);
                destination[outputOffset++] = (byte) ((((conversionTable[yellow + 768] + conversionTable[magenta + 1024]) +
                                                        conversionTable[cyan + 1280]) >> 16));
                destination[outputOffset++] = (byte) ((((conversionTable[yellow + 1280] + conversionTable[magenta + 1536]) +
                                                        conversionTable[cyan + 1792]) >> 16));
            }
        }
    }
}

internal sealed class RgbToBgrConverter2 : PixelConverterBase
{
    public RgbToBgrConverter2()
    {
    }

    /// <summary>
    /// Drops the fourth byte of each four-byte pixel and writes the first three bytes in reverse
    /// order.
    /// </summary>
    protected override void ConvertPixels(byte[] source, int sourceOffset, int bitOffset,
        int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int offset;
        int outputOffset;
        for (int lineIndex = 0; lineIndex < height; lineIndex++)
        {
            int rowStart = sourceOffset + sourceStride * lineIndex;
            outputOffset = lineIndex * destinationStride + destinationOffset;
            offset = rowStart;
            for (int columnIndex = 0; columnIndex < width; columnIndex++)
            {
                byte b = source[offset++];
                byte g = source[offset++];
                byte r = source[offset++];
                offset++;
                destination[outputOffset++] = r;
                destination[outputOffset++] = g;
                destination[outputOffset++] = b;
            }
        }
    }
}

internal partial class BitPackedPaletteConverter : PixelConverterBase
{
    public BitPackedPaletteConverter()
    {
    }

    /// <summary>
    /// Builds lookupTable as outputBytesPerInputByte slices of 256 bytes. Slice k holds the k-th
    /// output byte produced from a given input byte. ConvertPixels then only indexes this table.
    /// </summary>
    protected override void InitializeTables()
    {
        int binIndex;
        int sourceIndex;
        int destColorIndex;
        int srcShift;
        int destShift;
        int srcColumn;
        int tableOffset;
        byte packedByte;
        // Both palettes are checked before the mode is read, so even the PaletteIgnore path needs
        // them set.
        if (sourcePalette == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-934185292));
        }

        if (destinationPalette == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-934185344));
        }

        // Bit depths must divide 8; a depth of 0 throws DivideByZeroException in the integer
        // divisions.
        int nColors = (int) Math.Pow(2, sourceBitsPerPixel);
        int nColorsPerByte = 8 / sourceBitsPerPixel;
        int maxColorIndex = nColors - 1;
        int nColorsOut = (int) Math.Pow(2, destinationBitsPerPixel);
        int maxOutColorIndex = nColorsOut - 1;
        int outColorsPerByte = 8 / destinationBitsPerPixel;
        outputBytesPerInputByte = nColorsPerByte / outColorsPerByte;
        int colorsPerStep = outColorsPerByte;
        // When an input byte holds fewer pixels than one output byte, the ratio comes out 0. It is
        // raised to 1, and each table entry then packs all of the input byte's pixels. For 4 bits
        // in and 1 bit out, the two 1-bit indices fill the top two bits.
        if (outputBytesPerInputByte == 0)
        {
            outputBytesPerInputByte = 1;
            colorsPerStep = nColorsPerByte;
        }

        // For 1 bit in and 4 bits out the ratio is 4, so each output byte covers 2 input bits and
        // the table has 1024 entries.
        inputBitsPerOutputByte = 8 / outputBytesPerInputByte;
        int totalSize = 256 * outputBytesPerInputByte;
        lookupTable = new byte[totalSize];
        // The three branches build the table the same way and differ only in how a source index
        // becomes a destination index.
        if (ditheringMethod == DitheringMethods.PaletteConversion)
        {
            ColorPaletteMap paletteMap = new ColorPaletteMap(destinationPalette);
            int[] sourceColors = GetPalette(sourcePalette, sourceBitsPerPixel).Argb32Entries;
            for (binIndex = 0; binIndex < 256; binIndex++)
            {
                // Shifts start at the top of the byte, so the leftmost pixel is read from, and
                // written to, the most significant bits.
                srcShift = 8 - sourceBitsPerPixel;
                tableOffset = 0;
                for (srcColumn = 0; srcColumn < nColorsPerByte; srcColumn += colorsPerStep)
                {
                    packedByte = 0;
                    destShift = 8 - destinationBitsPerPixel;
                    for (int colorIndex = 0; colorIndex < colorsPerStep; colorIndex++)
                    {
                        // In this branch each source palette colour is mapped to the nearest
                        // destination palette index.
                        sourceIndex = (binIndex >> srcShift) & maxColorIndex;
                        int color = sourceColors[sourceIndex];
                        destColorIndex = paletteMap.GetNearestColorIndex(color);
                        // An index beyond the destination depth is replaced by fallbackColorIndex
                        // so it fits in destinationBitsPerPixel bits.
                        if (destColorIndex > maxOutColorIndex)
                            destColorIndex = fallbackColorIndex;
                        packedByte |= (byte) (destColorIndex << destShift);
                        srcShift -= sourceBitsPerPixel;
                        destShift -= destinationBitsPerPixel;
                    }

                    lookupTable[binIndex + tableOffset] = packedByte;
                    tableOffset += 256;
                }
            }
        }
        else if (ditheringMethod == DitheringMethods.PaletteIgnore)
        {
            for (binIndex = 0; binIndex < 256; binIndex++)
            {
                srcShift = 8 - sourceBitsPerPixel;
                tableOffset = 0;
                for (srcColumn = 0; srcColumn < nColorsPerByte; srcColumn += colorsPerStep)
                {
                    packedByte = 0;
                    destShift = 8 - destinationBitsPerPixel;
                    for (int colorIndex = 0; colorIndex < colorsPerStep; colorIndex++)
                    {
                        sourceIndex = (binIndex >> srcShift) & maxColorIndex;
                        // Here the source index is copied as is, and indices the output depth
                        // cannot hold also become fallbackColorIndex.
                        destColorIndex = sourceIndex;
                        if (sourceIndex > maxOutColorIndex)
                            destColorIndex = fallbackColorIndex;
                        packedByte |= (byte) (destColorIndex << destShift);
                        srcShift -= sourceBitsPerPixel;
                        destShift -= destinationBitsPerPixel;
                    }

                    lookupTable[binIndex + tableOffset] = packedByte;
                    tableOffset += 256;
                }
            }
        }
        else
        {
            // Other dithering methods take the per-index result from BuildColorMap; its bytes are
            // packed without a range check.
            byte[] paletteEntries = BuildColorMap(mapPalette, mapMode, mapOptions, nColors, nColorsOut);
            for (binIndex = 0; binIndex < 256; binIndex++)
            {
                srcShift = 8 - sourceBitsPerPixel;
                tableOffset = 0;
                for (srcColumn = 0; srcColumn < nColorsPerByte; srcColumn += colorsPerStep)
                {
                    packedByte = 0;
                    destShift = 8 - destinationBitsPerPixel;
                    for (int colorIndex = 0; colorIndex < colorsPerStep; colorIndex++)
                    {
                        sourceIndex = (binIndex >> srcShift) & maxColorIndex;
                        int entryColorIndex = paletteEntries[sourceIndex];
                        packedByte |= (byte) (entryColorIndex << destShift);
                        srcShift -= sourceBitsPerPixel;
                        destShift -= destinationBitsPerPixel;
                    }

                    lookupTable[binIndex + tableOffset] = packedByte;
                    tableOffset += 256;
                }
            }
        }
    }

    /// <summary>
    /// Translates each source byte through lookupTable, trimming the first and last output bytes of
    /// a row to the pixels that bitOffset and width cover.
    /// </summary>
    protected override void ConvertPixels(byte[] source, int sourceOffset, int bitOffset,
        int width, int height, byte[] scanLine, int destinationOffset, int destinationStride)
    {
        int inputOffset;
        int outputOffset;
        int tableOffset;
        int written;
        int startPart;
        int destBits;
        // These values are the number of source bits in a row, the input bytes they span, and the
        // span of output bytes they produce after multiplying by the expansion ratio.
        int bitPosition = width * sourceBitsPerPixel;
        int lastInputByte = (bitOffset + bitPosition - 1) / 8;
        int firstInputByte = bitOffset / 8;
        int bytesPerRow = lastInputByte - firstInputByte + 1;
        int firstOutputByte = bitOffset * outputBytesPerInputByte / 8;
        int lastOutputByte = ((bitPosition + bitOffset) * outputBytesPerInputByte - 1) / 8;
        int actualBytesPerRow = lastOutputByte - firstOutputByte + 1;
        // Chooses the table slice that matches where bitOffset falls inside the first input byte.
        // For 1 bit in, 4 bits out, bitOffset 2 and width 10, it is slice 1, and the row produces
        // 5 output bytes from 2 input bytes.
        int firstPart = bitOffset / inputBitsPerOutputByte % outputBytesPerInputByte;
        for (int lineIndex = 0; lineIndex < height; lineIndex++)
        {
            inputOffset = sourceOffset + sourceStride * lineIndex;
            outputOffset = lineIndex * destinationStride + destinationOffset;
            tableOffset = firstPart * 256;
            written = 0;
            startPart = firstPart;
            for (int order = 0; order < bytesPerRow; order++)
            {
                byte pixelVal = source[inputOffset++];
                // The first input byte writes only its remaining slices (3 in that example). Later
                // bytes are capped so the total never passes actualBytesPerRow (2 more there).
                destBits = Math.Min(outputBytesPerInputByte, outputBytesPerInputByte - startPart);
                destBits = Math.Min(destBits, actualBytesPerRow - written);
                for (int destColIncrement = 0; destColIncrement < destBits; destColIncrement++)
                {
                    byte destValue = lookupTable[tableOffset + pixelVal];
                    scanLine[outputOffset + written++] = destValue;
                    tableOffset += 256;
                }

                // After the first byte, every input byte starts again at slice 0.
                tableOffset = 0;
                startPart = 0;
            }
        }
    }
}

internal sealed class StreamRasterizer : RasterSourceBase
{
    /// <summary>
    /// Adds nothing to the base; source and options go straight to RasterSourceBase.
    /// </summary>
    public StreamRasterizer(RasterInput source, RenderOptions options) : base(source, options)
    {
    }
}
