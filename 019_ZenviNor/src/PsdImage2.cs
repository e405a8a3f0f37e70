/*
 * Models a layered Photoshop-style image (PSD or PSB) as a cached raster: it holds the file
 * header, color mode data, image resources, layer info and a pixel loader, built either from
 * already parsed parts or from a file, stream, canvas or plain size. Layer edits go through
 * PrepareLayerList and AddLayerInternal, which also create a background layer from the current
 * pixels the first time a layer is added. Size changes go through UpdateSize, which rewrites the
 * header and swaps the pixel source for a renderer that composites the layers. Pixel operations go
 * to the base image when the image is flat and to every layer otherwise. SaveData writes the
 * sections back in PSD order. Shared state is guarded by SyncExclusiveOperation (paired with
 * WaitSyncOperation and ReleaseSyncOperation) and by layersLock around the layer list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Psd;
using ZenviNor.Sources;

/// <summary>
/// Represents a PSD image.
/// </summary>
[StringValue]
internal sealed class PsdImage2 : CachedImage3
{
    #region Fields

    /// <summary>
    /// Taken around reads and rewrites of the layer array, such as group insertion, the per-layer
    /// transforms and IsFlatImage checks, so the list is not replaced while it is being walked.
    /// </summary>
    private readonly object layersLock = new object();
    /// <summary>
    /// Fallback lock returned by GetSyncLock when no data stream container is attached.
    /// </summary>
    private readonly object dataSyncLock = new object();
    /// <summary>
    /// Set only by the initializer for parsed data, from the locked flag of FlagSet options; it
    /// forces the loaded pixels to be used instead of a layer composite.
    /// </summary>
    private bool hasTransparency;
    /// <summary>
    /// Created last in the initializer for parsed data, from the layer codec; the other
    /// initializers leave it null.
    /// </summary>
    private StepItemRegistry rasterView;
    /// <summary>
    /// Created only by the initializer for parsed data; null for images built from a source or a
    /// size.
    /// </summary>
    private DocumentStore renderCache;
    private PsdHeader header;
    private ImageBlob colorModeData;
    private ImageResourceSet imageResources;
    private PsdLayerInfo layerCollection;
    private PsdImageLoader6 dataSource;
    private int compressionMethod;
    /// <summary>
    /// Compact-palette flag of the last palette applied by UpdatePalette; SaveData compares it with
    /// the current palette to decide whether the palette resources must be rebuilt.
    /// </summary>
    private bool isCompactPalette;
    /// <summary>
    /// Resolved lazily by GetActiveLayer; a null value means the first layer is used.
    /// </summary>
    private ImageSource activeLayer;
    /// <summary>
    /// Primary, CMYK and gray sources are filled from an embedded buffer resource during
    /// initialization and passed to the loader when pixels are reloaded.
    /// </summary>
    private StreamSource primaryStreamSource;
    private StreamSource cmykStreamSource;
    private StreamSource grayStreamSource;
    /// <summary>
    /// Initial value comes from CreateDefaultName; read and written under GetSyncLock.
    /// </summary>
    private string defaultName = CreateDefaultName();
    /// <summary>
    /// Payload of the TextRecord3 resource; SaveData stores it back as a resource block when it is
    /// not null.
    /// </summary>
    private ReportDocument extraData;

    #endregion

    #region Constructors

    /// <summary>
    /// Wraps the file path in an ImageProxy; if initialization fails, the proxy is disposed before
    /// the exception propagates.
    /// </summary>
    public PsdImage2(string filePath, ColorModes colorMode, short bitsPerChannel, short channelsCount, int compressionMethod, CompressionType3 compression)
    {
        this.Initialize(new ImageProxy(filePath), colorMode, bitsPerChannel, channelsCount, compressionMethod, compression);
    }

    /// <summary>
    /// Same as the path constructor, but the proxy reads from the given stream.
    /// </summary>
    public PsdImage2(Stream stream, ColorModes colorMode, short bitsPerChannel, short channelsCount, int compressionMethod, CompressionType3 compression)
    {
        this.Initialize(new ImageProxy(stream), colorMode, bitsPerChannel, channelsCount, compressionMethod, compression);
    }

    /// <summary>
    /// Same as the path constructor, but the proxy wraps an existing canvas.
    /// </summary>
    public PsdImage2(RasterCanvas source, ColorModes colorMode, short bitsPerChannel, short channelsCount, int compressionMethod, CompressionType3 compression)
    {
        this.Initialize(new ImageProxy(source), colorMode, bitsPerChannel, channelsCount, compressionMethod, compression);
    }

    /// <summary>
    /// Builds an empty image of the given size with no pixel source set; Indexed and Duotone modes
    /// need a non-null palette.
    /// </summary>
    public PsdImage2(
        int width,
        int height,
        IColorPalette palette,
        ColorModes colorMode,
        short bitsPerChannel,
        short channelsCount,
        int compressionMethod,
        CompressionType3 compression)
    {
        this.Initialize(
            width,
            height,
            palette,
            colorMode,
            bitsPerChannel,
            channelsCount,
            compressionMethod,
            compression);
    }

    /// <summary>
    /// Used by CreateImage to assemble an image from parsed sections; the palette goes to the base
    /// class before the sections are checked and stored.
    /// </summary>
    private PsdImage2(
        PsdHeader fileHeader,
        ImageBlob colorData,
        ImageResourceSet resources,
        PsdLayerInfo layerInfo,
        PsdImageLoader6 loader,
        IColorPalette palette,
        int compressionMethod,
        EntityAppearance options,
        bool useLoadedData) : base(palette)
    {
        this.Initialize(
            fileHeader,
            colorData,
            resources,
            layerInfo,
            loader,
            compressionMethod,
            options,
            useLoadedData);
    }

    #endregion

    #region Properties

    internal override ReportDocument GetImageBlock()
    {
        lock (SyncExclusiveOperation)
        {
            return extraData;
        }
    }

    internal override void SetImageBlock(ReportDocument value)
    {
        lock (SyncExclusiveOperation)
        {
            extraData = value;
        }
    }

    public override ImageFormat5 GetFileFormat()
    {
        return ImageFormat5.Psd;
    }

    /// <summary>
    /// With layers present, the answer depends only on the layers: true when any layer reports
    /// multiple pages. Without layers it checks for channels beyond the base count of the mode. For
    /// example, RGB with 4 channels, CMYK with 5 or grayscale with 2 gives true. Any other mode, or
    /// a base channel count, gives false.
    /// </summary>
    public override bool IsMultiPage2()
    {
        ImageSource[] layers = GetLayerList();
        if (layers != null && layers.Length != 0)
        {
            for (int i = 0; i < layers.Length; i++)
            {
                if (layers[i].IsMultiPage2())
                {
                    return true;
                }
            }

            return false;
        }

        if (header.GetColorMode() == ColorModes.Rgb && header.GetChannelCount() > 3)
            return true;

        if (header.GetColorMode() == ColorModes.Cmyk && header.GetChannelCount() > 4)
            return true;

        if (header.GetColorMode() == ColorModes.Grayscale && header.GetChannelCount() > 1)
            return true;

        return false;
    }

    /// <summary>
    /// Gets the image vertical resolution, in dpi.
    /// </summary>
    public override double GetVerticalResolution()
    {
        lock (SyncExclusiveOperation)
        {
            RepresentationItem resolutionInfo;
            if (imageResources.TryGetResource<RepresentationItem>(out resolutionInfo))
            {
                return resolutionInfo.GetEnd().ToDouble();
            }

            return 72d;
        }
    }

    /// <summary>
    /// Sets the image vertical resolution, in dpi.
    /// </summary>
    public override void SetVerticalResolution(double value)
    {
        lock (SyncExclusiveOperation)
        {
            RepresentationItem resolutionInfo;
            if (!imageResources.TryGetResource<RepresentationItem>(out resolutionInfo))
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923772160));
            }

            resolutionInfo.SetEnd(new FixedPoint(value));
        }
    }

    /// <summary>
    /// Gets the image horizontal resolution, in dpi.
    /// </summary>
    public override double GetHorizontalResolution()
    {
        lock (SyncExclusiveOperation)
        {
            RepresentationItem resolutionInfo;
            if (imageResources.TryGetResource<RepresentationItem>(out resolutionInfo))
            {
                return resolutionInfo.GetStart().ToDouble();
            }

            return 72d;
        }
    }

    /// <summary>
    /// Sets the image horizontal resolution, in dpi.
    /// </summary>
    public override void SetHorizontalResolution(double value)
    {
        lock (SyncExclusiveOperation)
        {
            RepresentationItem resolutionInfo;
            if (!imageResources.TryGetResource<RepresentationItem>(out resolutionInfo))
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923772160));
            }

            resolutionInfo.SetStart(new FixedPoint(value));
        }
    }

    #endregion

    #region Public Members

    /// <summary>
    /// The stream source accessors only swap the stored references; a new source takes effect the
    /// next time the loader is asked to reload pixels (see ApplyLayers).
    /// </summary>
    public StreamSource GetRgbStreamSource()
    {
        lock (SyncExclusiveOperation)
        {
            return primaryStreamSource;
        }
    }

    public void SetRgbStreamSource(StreamSource streamSource)
    {
        lock (SyncExclusiveOperation)
        {
            primaryStreamSource = streamSource;
        }
    }

    public StreamSource GetCmykStreamSource()
    {
        lock (SyncExclusiveOperation)
        {
            return cmykStreamSource;
        }
    }

    public void SetCmykStreamSource(StreamSource streamSource)
    {
        lock (SyncExclusiveOperation)
        {
            cmykStreamSource = streamSource;
        }
    }

    public StreamSource GetGrayStreamSource()
    {
        lock (SyncExclusiveOperation)
        {
            return grayStreamSource;
        }
    }

    public void SetGrayStreamSource(StreamSource streamSource)
    {
        lock (SyncExclusiveOperation)
        {
            grayStreamSource = streamSource;
        }
    }

    /// <summary>
    /// Gets the image color mode.
    /// </summary>
    public ColorModes GetColorMode()
    {
        lock (SyncExclusiveOperation)
        {
            return GetHeader().GetColorMode();
        }
    }

    /// <summary>
    /// Sets the image color mode.
    /// </summary>
    public void SetColorMode(ColorModes colorMode)
    {
        lock (SyncExclusiveOperation)
        {
            GetHeader().SetColorMode(colorMode);
            RemovePaletteLayers();
        }
    }

    /// <summary>
    /// Returns the compression set on the pixel loader, not a color.
    /// </summary>
    public CompressionType3 GetBackgroundColor3()
    {
        lock (SyncExclusiveOperation)
        {
            return dataSource.GetCompression();
        }
    }

    public int GetChannelCount()
    {
        lock (SyncExclusiveOperation)
        {
            return GetHeader().GetChannelCount();
        }
    }

    /// <summary>
    /// Bits per channel from the header, as opposed to Depth, which gives total bits per pixel.
    /// </summary>
    public int GetDepth()
    {
        lock (SyncExclusiveOperation)
        {
            return GetHeader().GetBitsPerChannel();
        }
    }

    /// <summary>
    /// The array comes from the resource set; use SetResourceBlocks to replace its whole contents.
    /// </summary>
    public BinaryRecord[] GetResourceBlocks()
    {
        lock (SyncExclusiveOperation)
        {
            return imageResources.ToArray();
        }
    }

    public void SetResourceBlocks(BinaryRecord[] value)
    {
        lock (SyncExclusiveOperation)
        {
            imageResources.ReplaceAll(value);
        }
    }

    public int GetCompressionMethod()
    {
        lock (SyncExclusiveOperation)
        {
            return compressionMethod;
        }
    }

    public void SetCompressionMethod(int value)
    {
        lock (SyncExclusiveOperation)
        {
            compressionMethod = value;
        }
    }

    /// <summary>
    /// Returns the header width, which the rest of the class uses as the canvas width; GetDpiY
    /// likewise returns the header height.
    /// </summary>
    public override int GetDpiX()
    {
        return GetHeader().GetWidth();
    }

    public override int GetDpiY()
    {
        return GetHeader().GetHeight();
    }

    /// <summary>
    /// Total bits per pixel, capped at 32: 4 channels of 8 bits give 32, and 3 channels of 16 bits
    /// give 48, which is reduced to 32.
    /// </summary>
    public override int Depth()
    {
        lock (SyncExclusiveOperation)
        {
            return Math.Min(GetHeader().GetChannelCount() * GetHeader().GetBitsPerChannel(), 32);
        }
    }

    public ImageSource[] GetChildren()
    {
        lock (SyncExclusiveOperation)
        {
            return GetLayerList();
        }
    }

    /// <summary>
    /// Replaces the layer list. A non-empty list then triggers UpdateSize with the current header
    /// size, which rebuilds the composite pixel source. A null or empty list skips that step.
    /// </summary>
    public void SetChildren(ImageSource[] layers)
    {
        lock (SyncExclusiveOperation)
        {
            ApplyLayers(layers);
            if (layers != null && layers.Length != 0)
            {
                UpdateSize(GetDpiX(), GetDpiY());
            }
        }
    }

    public ChunkDescriptor[] GetAdditionalInfo()
    {
        lock (SyncExclusiveOperation)
        {
            return layerCollection.GetImageResources();
        }
    }

    public void SetAdditionalInfo(ChunkDescriptor[] value)
    {
        lock (SyncExclusiveOperation)
        {
            layerCollection.SetImageResources(value);
        }
    }

    public FileHeaderBlock GetLayerInfo()
    {
        lock (SyncExclusiveOperation)
        {
            return layerCollection.GetAdditionalInfo();
        }
    }

    public bool HasLayerMask()
    {
        lock (SyncExclusiveOperation)
        {
            return layerCollection.GetHasMergedAlpha();
        }
    }

    public void SetHasLayerMask(bool value)
    {
        lock (SyncExclusiveOperation)
        {
            layerCollection.SetHasMergedAlpha(value);
        }
    }

    /// <summary>
    /// Gets the active layer.
    /// </summary>
    public ImageSource GetActiveLayer()
    {
        lock (SyncExclusiveOperation)
        {
            VerifyNotDisposed();
            if (activeLayer == null)
            {
                if (layerCollection.GetLayers().Length == 0)
                {
                    throw new PsdImageException(ResourceStrings2.GetString(-923771690));
                }

                activeLayer = layerCollection.GetLayers()[0];
            }

            return activeLayer;
        }
    }

    /// <summary>
    /// Sets the active layer.
    /// </summary>
    public void SetActiveLayer(ImageSource value)
    {
        lock (SyncExclusiveOperation)
        {
            VerifyNotDisposed();
            if (value != null && !ReferenceEquals(value.GetOwner(), this))
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923771819));
            }

            activeLayer = value;
        }
    }

    /// <summary>
    /// True for zero or one layer; false when there is no layer collection at all.
    /// </summary>
    public bool IsSimpleLayerSet()
    {
        lock (SyncExclusiveOperation)
        {
            lock (layersLock)
            {
                if (GetLayerList() != null)
                {
                    return GetLayerList().Length == 1 || GetLayerList().Length == 0;
                }

                return false;
            }
        }
    }

    public override ColorValue GetDefaultOptions()
    {
        return this.header.ToImageData();
    }

    /// <summary>
    /// Returns 90 when the image has no IntegerChunk resource.
    /// </summary>
    public int GetRotation()
    {
        IntegerChunk rotation;
        if (imageResources.TryGetResource<IntegerChunk>(out rotation))
        {
            return rotation.GetValue();
        }

        return 90;
    }

    /// <summary>
    /// Accepts 0 to 359 inclusive. Within range, the value is written only when an IntegerChunk
    /// resource already exists; otherwise nothing changes.
    /// </summary>
    public void SetRotation(int value)
    {
        if (value < 0 || value > 359)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923771888), ResourceStrings2.GetString(-923771419));
        }

        IntegerChunk rotation;
        if (imageResources.TryGetResource<IntegerChunk>(out rotation))
        {
            rotation.SetValue(value);
        }
    }

    public StepItemRegistry GetRasterView()
    {
        return rasterView;
    }

    public DocumentStore GetRenderCache()
    {
        return renderCache;
    }

    #endregion

    #region Internal Members

    /// <summary>
    /// Returns null rather than an empty array once the layer collection has been released.
    /// </summary>
    internal ImageSource[] GetLayerList()
    {
        if (layerCollection == null)
        {
            return null;
        }

        return layerCollection.GetLayers();
    }

    /// <summary>
    /// Passing null with a loader still present asks the loader for a fresh pixel source, built
    /// from the current CMYK and primary stream sources.
    /// </summary>
    internal void ApplyLayers(ImageSource[] layers)
    {
        if (layerCollection != null)
        {
            layerCollection.SetLayers(layers);
        }

        if (layers == null && dataSource != null)
        {
            SetDataSource(dataSource.LoadImage(cmykStreamSource, primaryStreamSource, null));
        }
    }

    /// <summary>
    /// True as soon as any layer reports a modification; an image whose layer list is empty reports
    /// false.
    /// </summary>
    internal override bool IsModified()
    {
        for (int count = GetChildren().Length, i = 0; i < count; i++)
        {
            if (GetChildren()[i].IsModified())
            {
                return true;
            }
        }

        return false;
    }

    internal PsdLayerInfo GetLayerCollection()
    {
        lock (SyncExclusiveOperation)
        {
            return layerCollection;
        }
    }

    internal string GetFileName()
    {
        lock (GetSyncLock())
        {
            return defaultName;
        }
    }

    internal void SetFileName(string value)
    {
        lock (GetSyncLock())
        {
            defaultName = value;
        }
    }

    internal PsdHeader GetHeader()
    {
        return header;
    }

    internal void SetHeader(PsdHeader value)
    {
        header = value;
    }

    /// <summary>
    /// Shares the data stream container's lock when one is attached, so file name access and
    /// SaveData serialize with stream users.
    /// </summary>
    internal object GetSyncLock()
    {
        if (DataStreamContainer != null)
        {
            return DataStreamContainer.SyncRoot;
        }

        return dataSyncLock;
    }

    internal bool HasTransparency()
    {
        return hasTransparency;
    }

    #endregion

    #region Layers

    /// <summary>
    /// Appends to the end of the list, because -1 is always outside the range AddLayerInternal
    /// accepts for insertion.
    /// </summary>
    public void AddLayer(ImageSource layer)
    {
        AddLayerInternal(layer, -1);
    }

    /// <summary>
    /// Renders the source into the target and returns the target; the layer list is not changed.
    /// </summary>
    public ImageSource ReplaceLayer(ImageSource target, ImageSource source)
    {
        source.Render(target);
        return target;
    }

    /// <summary>
    /// Merges the image into a single white-backed layer.
    /// </summary>
    public void CreateDefaultLayer()
    {
        // First pass: draws the current image into itself through an offset renderer, tile by
        // tile, so the pixel data is materialized before the layers are discarded.
        OffsetRenderer renderer = new OffsetRenderer(this);
        RectangleDrawer drawer = new RectangleDrawer(this, renderer);
        TileWriter2.WriteTiles(GetBounds(), drawer, null);
        // The new layer takes the current maximum id, not the next free one, because the layers
        // that hold that id are disposed below.
        int layerId = GetMaxLayerId();
        ImageSource layer = CreateBackgroundLayer(layerId);
        layer.SetOwner(this);
        layer.ApplyClip(GetBounds());
        Color background = Color.White;
        FillOperation fill = new FillOperation(layer, background.ToArgb());
        TileWriter2.WriteTiles(layer.GetBounds(), fill, null);
        // Composites the existing image over the white layer with normal blending, full opacity
        // (255) and no offset, then writes the result into the layer.
        CompositeRenderer composite = new CompositeRenderer(new IRegionFiller[]
        {
            new ImageBlender(this, GetBounds(), ArgbColor4.Normal, 255, default(Point), true),
            new OffsetRenderer(layer)
        });
        drawer = new RectangleDrawer(layer, composite);
        TileWriter2.WriteTiles(GetBounds(), drawer, null);
        // Iterates a copy of the children list, so disposing layers cannot disturb the loop.
        foreach (ImageSource child in new List<ImageSource>(GetChildren()))
        {
            child.Dispose();
        }

        // Setting a single-layer list also triggers UpdateSize, which makes the composite renderer
        // the pixel source.
        SetChildren(new ImageSource[] { layer });
        layer.SetFlags(FlagValues.Visible);
    }

    public ImageSource AddNewLayer()
    {
        int layerId = GetNextLayerId();
        // The layer covers the whole canvas and is named with a resource prefix plus its id, for
        // example prefix + "5" when the next id is 5.
        ImageSource layer = CreateLayer(layerId, string.Concat(ResourceStrings2.GetString(-923771435), layerId.ToString()), GetDpiX(), GetDpiY(), false);
        AddLayerInternal(layer, -1);
        return layer;
    }

    public DrawableObject AddTextLayer(string text, Rectangle bounds)
    {
        // The factory receives the next id and the layer collection before the layer is inserted;
        // the text is set again after insertion.
        DrawableObject layer = PsdLayerFactory2.CreatePsdLayer(GetNextLayerId(), layerCollection, text, bounds);
        AddLayerInternal(layer, -1);
        layer.SetText(text);
        return layer;
    }

    /// <summary>
    /// Each Add*Layer factory method follows the same steps: take the next id, build a layer from
    /// the header with the given factory, append it through AddLayerInternal and return it.
    /// </summary>
    public PsdPaletteColorMap AddGradientLayer()
    {
        int layerId = GetNextLayerId();
        PsdPaletteColorMap layer = PsdLayerFactory.CreateAdjustmentLayer(header, layerId);
        AddLayerInternal(layer, -1);
        return layer;
    }

    public PaletteAdjuster AddColorBalanceLayer(float x, float y, float z)
    {
        int layerId = GetNextLayerId();
        PaletteAdjuster layer = PsdLayerFactory.CreateGradientLayer(header, layerId, x, y, z);
        AddLayerInternal(layer, -1);
        return layer;
    }

    public HueSaturationFilter AddBrightnessLayer()
    {
        int layerId = GetNextLayerId();
        HueSaturationFilter layer = PsdLayerFactory.CreateShapeLayer(header, layerId);
        AddLayerInternal(layer, -1);
        return layer;
    }

    public ColorTransformer AddInvertLayer()
    {
        int layerId = GetNextLayerId();
        ColorTransformer layer = PsdLayerFactory.CreateVectorLayer(header, layerId);
        AddLayerInternal(layer, -1);
        return layer;
    }

    public PsdLevelsAdjustment AddPosterizeLayer()
    {
        int layerId = GetNextLayerId();
        PsdLevelsAdjustment layer = PsdLayerFactory.CreateSolidColorLayer(header, layerId);
        AddLayerInternal(layer, -1);
        return layer;
    }

    /// <summary>
    /// The color is applied before insertion, so PrepareLayer already sees the configured layer.
    /// </summary>
    public ColorizeFilter AddSolidFillLayer(Color color)
    {
        int layerId = GetNextLayerId();
        ColorizeFilter layer = PsdLayerFactory.CreatePatternLayer(header, layerId);
        layer.SetColor(color);
        AddLayerInternal(layer, -1);
        return layer;
    }

    public ImageFilterBase AddLevelsLayer()
    {
        int layerId = GetNextLayerId();
        ImageFilterBase layer = PsdLayerFactory.CreateColorModeLayer(header, layerId);
        AddLayerInternal(layer, -1);
        return layer;
    }

    public IndexedConverter AddPatternLayer(int first, int second)
    {
        int layerId = GetNextLayerId();
        IndexedConverter layer = PsdLayerFactory.CreateBlendLayer(header, layerId, first, second);
        AddLayerInternal(layer, -1);
        return layer;
    }

    public InvertingRegionProcessor AddThresholdLayer()
    {
        int layerId = GetNextLayerId();
        InvertingRegionProcessor layer = PsdLayerFactory.CreateTextLayer(header, layerId);
        AddLayerInternal(layer, -1);
        return layer;
    }

    public RasterSourceAdapter AddSmartObjectLayer()
    {
        int layerId = GetNextLayerId();
        RasterSourceAdapter layer = PsdLayerFactory.CreateSmartObjectLayer(header, layerId);
        AddLayerInternal(layer, -1);
        return layer;
    }

    /// <summary>
    /// The index may range from 0 to the layer count inclusive; the count itself appends at the
    /// end.
    /// </summary>
    public GroupLayer AddLayerGroup(string name, int index, bool isOpen)
    {
        if (index < 0 || index > layerCollection.GetLayers().Length)
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923668467));
        }

        // The factory returns a start layer and the group layer as a pair; both are owned by this
        // image before they enter the list.
        ImageSource[] pair = GroupLayer.CreateTextPair(name, isOpen, GetHeader(), GetPalette());
        PaletteLayer startLayer = (PaletteLayer)pair[0];
        GroupLayer groupLayer = (GroupLayer)pair[1];
        startLayer.SetOwner(this);
        groupLayer.SetOwner(this);
        lock (layersLock)
        {
            // Builds a list two entries longer, with the start layer at index and the group right
            // after it. For example, with [A, B, C] and index 1 the result is [A, start, group, B,
            // C].
            ImageSource[] layers = new ImageSource[GetLayerList().Length + 2];
            for (int i = 0; i < index; i++)
            {
                layers[i] = GetLayerList()[i];
            }

            layers[index] = startLayer;
            layers[index + 1] = groupLayer;
            for (int j = index; j < GetLayerList().Length; j++)
            {
                layers[j + 2] = GetLayerList()[j];
            }

            ApplyLayers(layers);
        }

        return groupLayer;
    }

    #endregion

    #region Transformations

    /// <summary>
    /// Public entry point: takes the exclusive lock and sync operation, then calls the
    /// three-argument overload with flag true and an empty color.
    /// </summary>
    public override void AdjustBrightness(float value)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                AdjustBrightness(value, true, Color.Empty);
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Only acts when layers exist. After the inner image or the stroke routine runs, the canvas
    /// grows to fit the largest layer. For example, a 100x80 header with a 120x60 layer becomes
    /// 120x80.
    /// </summary>
    public override void AdjustBrightness(float value, bool flag, Color color)
    {
        VerifyNotDisposed();
        lock (layersLock)
        {
            if (GetLayerList() != null && GetLayerList().Length != 0)
            {
                if (GetInnerImage() != null)
                {
                    GetInnerImage().Fill(value, flag, color);
                }
                else
                {
                    DrawStrokeInternal(value, flag, color, false);
                }

                ImageSource[] layers = GetLayerList();
                int width = header.GetWidth();
                int height = header.GetHeight();
                foreach (ImageSource layer in layers)
                {
                    width = layer.GetDpiX() > width ? layer.GetDpiX() : width;
                    height = layer.GetDpiY() > height ? layer.GetDpiY() : height;
                }

                UpdateSize(width, height);
            }
        }
    }

    /// <summary>
    /// Crops the document to rect by moving every non-empty, non-group layer by minus the rect
    /// origin, along with its mask, chunk items and transform. Resources are then cropped and the
    /// canvas set to the rect size. With no layers, nothing happens.
    /// </summary>
    public override void FillRect(Rectangle rect)
    {
        VerifyNotDisposed();
        lock (SyncExclusiveOperation)
        lock (layersLock)
        {
            if (GetLayerList() != null && GetLayerList().Length != 0)
            {
                for (int i = 0; i < GetLayerList().Length; i++)
                {
                    lock (SyncExclusiveOperation)
                    {
                        try
                        {
                            WaitSyncOperation(true);
                            ImageSource layer = GetLayerList()[i];
                            if (layer.GetBounds().IsEmpty || layer is GroupLayer)
                            {
                                continue;
                            }

                            // Example: for rect (10, 20, 50, 40), a layer with top 30 and left 15
                            // ends with top 10 and left 5. Its bottom and right edges move by the
                            // same amounts.
                            layer.SetTop(layer.GetTop() - rect.Y);
                            layer.SetBottom(layer.GetBottom() - rect.Y);
                            layer.SetRight(layer.GetRight() - rect.X);
                            layer.SetLeft(layer.GetLeft() - rect.X);
                            OffsetMaskBounds(layer, rect);
                            CropLayerChunks(layer, rect);
                            CropTransform(layer, rect);
                            ItemTransformer.OffsetItem(layer, rect.Location);
                        }
                        finally
                        {
                            ReleaseSyncOperation(true);
                        }
                    }
                }

                // Resources are cropped once, after all layers, and the canvas becomes exactly
                // rect.Width by rect.Height.
                CropResources(rect);
                UpdateSize(rect.Width, rect.Height);
            }
        }
    }

    /// <summary>
    /// Saves the image with the given options and reloads its data from the result.
    /// </summary>
    public void ReloadFromStream(PsdImageOptions options)
    {
        // Saves this image to memory and loads it back, then moves the loaded sections into this
        // instance so its state matches what was written.
        PsdImage2 image;
        MemoryStream stream = new MemoryStream();
        try
        {
            this.Save5(stream, options);
        }
        catch
        {
            // Only the failed save disposes the stream; after a successful save, the container
            // below holds it and it becomes this image's data stream.
            stream.Dispose();
            throw;
        }

        stream.Seek(0L, SeekOrigin.Begin);
        StreamContainer container = new StreamContainer(stream, 0L, true);
        image = (PsdImage2)CadRasterImage2.Load(stream);
        try
        {
            lock (SyncExclusiveOperation)
            {
                try
                {
                    WaitSyncOperation(true);
                    // The reloaded image's stream becomes this image's data container, so later
                    // SaveData calls can copy it verbatim once the header is validated.
                    DataStreamContainer = container;
                    if (GetLayerList() != null)
                    {
                        foreach (ImageSource layer in GetLayerList())
                        {
                            layer.Dispose();
                        }
                    }

                    // The loader from the loaded copy is pointed at the shared container before
                    // Initialize adopts it.
                    PsdImageLoader6 loader = image.dataSource;
                    loader.SetStream(container);
                    extraData = null;
                    // useLoadedData is true only when the reloaded file has no layers, so a
                    // layered result gets a composite renderer instead of the raw loaded pixels.
                    Initialize(image.header, image.colorModeData, image.imageResources, image.layerCollection, loader, image.compressionMethod, null, image.layerCollection.GetLayers().Length == 0);
                    // Clearing these references stops the temporary image's Dispose from disposing
                    // the layers, loader and resources that this image now owns.
                    image.layerCollection = null;
                    image.dataSource = null;
                    image.imageResources = null;
                }
                finally
                {
                    ReleaseSyncOperation(true);
                }
            }
        }
        finally
        {
            if (image != null)
            {
                image.Dispose();
            }
        }
    }

    /// <summary>
    /// Resizes through the inner image when one exists, and otherwise through DrawRegion.
    /// </summary>
    public override void Resize(int newWidth, int newHeight, ImageTransform transform)
    {
        try
        {
            lock (SyncExclusiveOperation)
            {
                try
                {
                    WaitSyncOperation(true);
                    if (GetInnerImage() != null)
                    {
                        GetInnerImage().Resize(newWidth, newHeight, transform);
                    }
                    else
                    {
                        DrawRegion(newWidth, newHeight, transform, false);
                    }

                    SetCacheEnabled(true);
                }
                finally
                {
                    SetCacheEnabled(true);
                }
            }
        }
        finally
        {
            ReleaseSyncOperation(true);
        }
    }

    /// <summary>
    /// Resizes each layer's height. The width becomes the largest of the header width and any layer
    /// width, and the canvas becomes that width by newHeight.
    /// </summary>
    public override void SetLayerTransform(int newHeight, ExportOptions2 settings)
    {
        VerifyNotDisposed();
        lock (layersLock)
        {
            if (GetLayerList() != null && GetLayerList().Length != 0)
            {
                int width = header.GetWidth();
                for (int i = 0; i < GetLayerList().Length; i++)
                {
                    GetLayerList()[i].ResizeHeight(newHeight, settings);
                    if (GetLayerList()[i].GetDpiX() > width)
                    {
                        width = GetLayerList()[i].GetDpiX();
                    }
                }

                UpdateSize(width, newHeight);
            }
        }
    }

    /// <summary>
    /// Same steps as the ExportOptions2 overload, but each layer is resized with an ImageTransform.
    /// </summary>
    public override void SetLayerTransform(int newHeight, ImageTransform transform)
    {
        VerifyNotDisposed();
        lock (layersLock)
        {
            if (GetLayerList() != null && GetLayerList().Length != 0)
            {
                int width = header.GetWidth();
                for (int i = 0; i < GetLayerList().Length; i++)
                {
                    GetLayerList()[i].ResizeHeight(newHeight, transform);
                    if (GetLayerList()[i].GetDpiX() > width)
                    {
                        width = GetLayerList()[i].GetDpiX();
                    }
                }

                UpdateSize(width, newHeight);
            }
        }
    }

    /// <summary>
    /// Mirror of SetLayerTransform: each layer's width is resized, and the height becomes the
    /// largest of the header height and any layer height.
    /// </summary>
    public override void SetLayerTransformVertical(int newWidth, ExportOptions2 settings)
    {
        VerifyNotDisposed();
        lock (layersLock)
        {
            if (GetLayerList() != null && GetLayerList().Length != 0)
            {
                int height = header.GetHeight();
                for (int i = 0; i < GetLayerList().Length; i++)
                {
                    GetLayerList()[i].ResizeWidth(newWidth, settings);
                    if (GetLayerList()[i].GetDpiY() > height)
                    {
                        height = GetLayerList()[i].GetDpiY();
                    }
                }

                UpdateSize(newWidth, height);
            }
        }
    }

    public override void SetLayerTransformVertical(int newWidth, ImageTransform transform)
    {
        VerifyNotDisposed();
        lock (layersLock)
        {
            if (GetLayerList() != null && GetLayerList().Length != 0)
            {
                int height = header.GetHeight();
                for (int i = 0; i < GetLayerList().Length; i++)
                {
                    GetLayerList()[i].ResizeWidth(newWidth, transform);
                    if (GetLayerList()[i].GetDpiY() > height)
                    {
                        height = GetLayerList()[i].GetDpiY();
                    }
                }

                UpdateSize(newWidth, height);
            }
        }
    }

    /// <summary>
    /// A flat image writes the row from its own pixels; otherwise each layer writes the same row
    /// index in list order, using the given palette.
    /// </summary>
    public override void LoadPixelsWithPalette(DocumentModel model, int index, IColorPalette palette)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                VerifyNotDisposed();
                lock (layersLock)
                {
                    if (IsFlatImage())
                    {
                        ReleaseSyncOperation();
                        WriteRowAt(model, index);
                        return;
                    }

                    foreach (ImageSource layer in GetLayerList())
                    {
                        layer.WriteRow(model, index, palette);
                    }
                }
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// This method and the pixel setters below follow one pattern: a flat image, meaning Indexed,
    /// Duotone or no layers, goes to the base implementation, and every other image applies the
    /// call to each layer in order.
    /// </summary>
    public override void Commit()
    {
        VerifyNotDisposed();
        lock (layersLock)
        {
            if (IsFlatImage())
            {
                ReleaseSyncOperation();
                base.Commit();
                return;
            }

            foreach (ImageSource layer in GetLayerList())
            {
                layer.Commit();
            }
        }
    }

    public override void SetScale(double value, int mode)
    {
        VerifyNotDisposed();
        lock (layersLock)
        {
            if (IsFlatImage())
            {
                ReleaseSyncOperation();
                base.SetScale(value, mode);
                return;
            }

            foreach (ImageSource layer in GetLayerList())
            {
                layer.SetScale(value, mode);
            }
        }
    }

    /// <summary>
    /// Uses -1 as the mode.
    /// </summary>
    public override void SetScale(double value)
    {
        this.SetScale(value, -1);
    }

    public override void SetIndex(int value)
    {
        VerifyNotDisposed();
        lock (layersLock)
        {
            if (IsFlatImage())
            {
                ReleaseSyncOperation();
                base.SetIndex(value);
                return;
            }

            foreach (ImageSource layer in GetLayerList())
            {
                layer.SetIndex(value);
            }
        }
    }

    public override void SetColor(float value)
    {
        VerifyNotDisposed();
        lock (layersLock)
        {
            if (IsFlatImage())
            {
                ReleaseSyncOperation();
                base.SetColor(value);
                return;
            }

            foreach (ImageSource layer in GetLayerList())
            {
                layer.SetColor(value);
            }
        }
    }

    public override void SetAlpha(float value)
    {
        VerifyNotDisposed();
        lock (layersLock)
        {
            if (IsFlatImage())
            {
                ReleaseSyncOperation();
                base.SetAlpha(value);
                return;
            }

            foreach (ImageSource layer in GetLayerList())
            {
                layer.SetAlpha(value);
            }
        }
    }

    public override void SetColor(float first, float second, float third)
    {
        VerifyNotDisposed();
        lock (layersLock)
        {
            if (IsFlatImage())
            {
                ReleaseSyncOperation();
                base.SetColor(first, second, third);
                return;
            }

            foreach (ImageSource layer in GetLayerList())
            {
                layer.SetColor(first, second, third);
            }
        }
    }

    public override void SetThreshold(byte value)
    {
        VerifyNotDisposed();
        lock (layersLock)
        {
            if (IsFlatImage())
            {
                ReleaseSyncOperation();
                base.SetThreshold(value);
                return;
            }

            foreach (ImageSource layer in GetLayerList())
            {
                layer.SetThreshold(value);
            }
        }
    }

    public override void Reset()
    {
        VerifyNotDisposed();
        lock (layersLock)
        {
            if (IsFlatImage())
            {
                ReleaseSyncOperation();
                base.Reset();
                return;
            }

            foreach (ImageSource layer in GetLayerList())
            {
                layer.Reset();
            }
        }
    }

    public override void RenderRegion(Rectangle rect, IDrawOptions options)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                VerifyNotDisposed();
                lock (layersLock)
                {
                    if (IsFlatImage())
                    {
                        ReleaseSyncOperation();
                        base.RenderRegion(rect, options);
                        return;
                    }

                    foreach (ImageSource layer in GetLayerList())
                    {
                        layer.RenderRegion(rect, options);
                    }
                }
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Applies the ARGB blend to every child; with no layers, nothing is done.
    /// </summary>
    public override void SetLayerRegion(int color, byte alpha, int background)
    {
        VerifyNotDisposed();
        foreach (ImageSource layer in GetChildren())
        {
            layer.BlendArgb(color, alpha, background);
        }
    }

    public override void SetLayerSpacing(int value)
    {
        VerifyNotDisposed();
        foreach (ImageSource layer in GetChildren())
        {
            layer.FillArgb(value);
        }
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Inserts at index when it lies from 0 to the count inclusive, and appends otherwise (see
    /// AddLayerInternal).
    /// </summary>
    internal void InsertLayerAt(ImageSource layer, int index)
    {
        AddLayerInternal(layer, index);
    }

    /// <summary>
    /// Copies the palette, header format and resource blocks into new save options. A header
    /// version of 1 selects PSD, and any other version selects PSB. Throws when the header has
    /// already been released.
    /// </summary>
    internal PsdImageOptions CreateExportInfo()
    {
        PsdImageOptions options = new PsdImageOptions();
        options.SetColorPalette(GetPalette());
        if (header == null)
        {
            throw new NullReferenceException(ResourceStrings2.GetString(-923771432));
        }

        options.SetBitsPerChannel(header.GetBitsPerChannel());
        options.SetChannelCount(header.GetChannelCount());
        options.SetColorMode(header.GetColorMode());
        options.SetRowAlignment(header.GetVersion());
        options.SetCompressionMethod(GetBackgroundColor3());
        options.SetLayers(GetResourceBlocks());
        options.SetPsdVersion(header.GetVersion() == 1 ? PsdVersion.Psd : PsdVersion.Psb);
        return options;
    }

    internal static PsdImage2 CreateImage(PsdHeader fileHeader, ImageBlob colorData, ImageResourceSet resources, PsdLayerInfo layerInfo, PsdImageLoader6 loader, IColorPalette palette, int compressionMethod, EntityAppearance options, bool useLoadedData)
    {
        return new PsdImage2(fileHeader, colorData, resources, layerInfo, loader, palette, compressionMethod, options, useLoadedData);
    }

    /// <summary>
    /// With replaceSameLevel set, existing blocks whose Level equals the new block's Level are
    /// dropped, and the new block is always appended last. For example, levels [1, 2, 1] plus a new
    /// level-1 block give [2, new]. A null blocks array throws.
    /// </summary>
    internal static BinaryRecord[] MergeResourceBlocks(BinaryRecord[] blocks, BinaryRecord newBlock, bool replaceSameLevel)
    {
        if (blocks == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923771496));
        }

        List<BinaryRecord> result = new List<BinaryRecord>();
        if (newBlock != null)
        {
            foreach (BinaryRecord block in blocks)
            {
                if (!replaceSameLevel || newBlock.Level != block.Level)
                {
                    result.Add(block);
                }
            }

            result.Add(newBlock);
        }

        return result.ToArray();
    }

    /// <summary>
    /// Returns this image when it has no layers, and otherwise its first layer.
    /// </summary>
    internal override CadRasterImage2 GetRootImage()
    {
        if (GetChildren().Length == 0)
        {
            return this;
        }

        return GetChildren()[0];
    }

    /// <summary>
    /// Removes only the last PsdLayerData entry from the additional info. For example, [a, P, b, P]
    /// becomes [a, P, b]. When there is no such entry, nothing changes.
    /// </summary>
    internal void RemoveWrapperEntries()
    {
        if (GetAdditionalInfo() != null)
        {
            int index = -1;
            for (int i = 0; i < GetAdditionalInfo().Length; i++)
            {
                if (GetAdditionalInfo()[i] is PsdLayerData)
                {
                    index = i;
                }
            }

            if (index != -1)
            {
                ChunkDescriptor[] chunks = new ChunkDescriptor[GetAdditionalInfo().Length - 1];
                int position = 0;
                for (int j = 0; j < GetAdditionalInfo().Length; j++)
                {
                    if (j != index)
                    {
                        chunks[position++] = GetAdditionalInfo()[j];
                    }
                }

                SetAdditionalInfo(chunks);
            }
        }
    }

    /// <summary>
    /// Pushes the value to every layer before storing it on the base image.
    /// </summary>
    internal override void SetUserData(object value)
    {
        foreach (ImageSource layer in GetChildren())
        {
            layer.SetUserData(value);
        }

        base.SetUserData(value);
    }

    /// <summary>
    /// Unlike AddLayerInternal, the index is not range-checked, so List.Insert throws for an index
    /// above the count.
    /// </summary>
    internal void InsertLayerToCollection(int index, ImageSource layer)
    {
        List<ImageSource> layers = PrepareLayerList(layer);
        layers.Insert(index, layer);
        layerCollection.SetLayers(layers.ToArray());
    }

    /// <summary>
    /// Finds previousLayer by reference and inserts the new layer directly after it. If the
    /// reference is not found, the lock is released and an exception naming the layer is thrown.
    /// </summary>
    internal void InsertLayerAfter(ImageSource previousLayer, ImageSource layer)
    {
        lock (SyncExclusiveOperation)
        {
            int count = GetLayerList().Length;
            for (int i = 0; i < count; i++)
            {
                if (ReferenceEquals(GetLayerList()[i], previousLayer))
                {
                    InsertLayerToCollection(i + 1, layer);
                    return;
                }
            }
        }

        throw new PsdImageException(string.Concat(ResourceStrings2.GetString(-923771435), previousLayer.GetName(), ResourceStrings2.GetString(-923771539)));
    }

    #endregion

    #region Protected Members

    /// <summary>
    /// Returns this image instead of a separate cached copy.
    /// </summary>
    protected override CadRasterImage2 CreateCachedImage(ImageBase options, Rectangle bounds, IExporter exporter)
    {
        return this;
    }

    /// <summary>
    /// Layers are disposed first. The section references are then cleared, so GetLayerList returns
    /// null and later calls see an empty, released image.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (GetLayerList() != null)
        {
            foreach (ImageSource layer in GetLayerList())
            {
                layer.Dispose();
            }
        }

        dataSource = null;
        // dataSource is already null at this point, so ApplyLayers only clears the layer
        // collection and does not reload pixels.
        ApplyLayers(null);
        colorModeData = null;
        SetHeader(null);
        SetHeader(null);
        imageResources = null;
        layerCollection = null;
        ReleaseSyncOperation();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Saves the data.
    /// </summary>
    /// <param name="stream">The stream.</param>
    protected override void SaveData(Stream stream)
    {
        lock (GetSyncLock())
        {
            // When the header is validated and an original data stream is attached, the bytes are
            // copied verbatim from position 0 and nothing is rebuilt.
            EnsureCacheEntry();
            using (StreamContainer container = new StreamContainer(stream))
            {
                lock (container.SyncRoot)
                {
                    if (GetHeader().GetIsValidated() && DataStreamContainer != null)
                    {
                        DataStreamContainer.Position = 0L;
                        StreamHelper.CopyStream(DataStreamContainer, container);
                        return;
                    }

                    IColorPalette palette = GetPalette();
                    // Rebuilds the palette resources only when the compact-palette flag differs
                    // from the one last applied.
                    if (palette != null && isCompactPalette != palette.IsCompactPalette)
                    {
                        UpdatePalette(palette);
                    }

                    // The extra data replaces any existing block of the same level, so one copy is
                    // saved.
                    if (extraData != null)
                    {
                        TextRecord3 record = new TextRecord3();
                        record.SetPayload(extraData);
                        SetResourceBlocks(MergeResourceBlocks(GetResourceBlocks(), record, true));
                    }

                    ColorTableResource colorTable;
                    imageResources.TryGetResource<ColorTableResource>(out colorTable);
                    // A color table resource is added when the layer codec uses colors and none
                    // exists; either way, its palette is extracted before writing.
                    if (layerCollection.GetLayerCodec().GetColorCount() > 0 && colorTable == null)
                    {
                        colorTable = new ColorTableResource();
                        colorTable.Owner = layerCollection;
                        imageResources.Add(colorTable);
                    }

                    if (colorTable != null)
                    {
                        colorTable.ExtractPalette();
                    }

                    // The sections are written in PSD file order: header, color mode data, image
                    // resources, layer and mask info, then compression and image data.
                    GetHeader().WriteHeader(container);
                    colorModeData.WriteTo(container);
                    imageResources.WriteResources(container, compressionMethod);
                    layerCollection.WriteLayerInfo(container, GetHeader().GetBitsPerChannel(), palette, GetHeader(), -1);
                    dataSource.WriteCompression(container);
                    // The block writer is chosen by color mode, compression and bits per channel,
                    // and starts at the current container position.
                    using (BlockResult block = PsdHandlerRegistry.ReadBlock(
                        new ColorKey(GetHeader().GetColorMode(), dataSource.GetCompression(), GetHeader().GetBitsPerChannel()),
                        container,
                        container.Position,
                        GetHeader(),
                        GetPalette()))
                    {
                        // The pipeline composites the layers over the full bounds into the block;
                        // the container is then trimmed to the block's length.
                        using (PixelBlender.RenderPipeline pipeline = new PixelBlender.RenderPipeline(GetChildren(), GetBounds(), GetHeader(), block, this))
                        {
                            pipeline.Paint(GetUserData());
                            Draw(GetBounds(), pipeline);
                            container.Length = block.GetLength();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps the header in step with the base image's new size.
    /// </summary>
    protected override void NotifyResized(int width, int height)
    {
        this.header.SetWidth(width);
        this.header.SetHeight(height);
    }

    /// <summary>
    /// The header-side palette data is rebuilt before the base class is notified.
    /// </summary>
    protected override void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette)
    {
        UpdatePalette(newPalette);
        base.OnPaletteChanged(oldPalette, newPalette);
    }

    #endregion

    #region Private Methods

    private static string CreateDefaultName()
    {
        // On a non-zero platform value the name comes from the font registry's active path, and
        // otherwise from a wide font preset.
        if (RuntimeHelper.GetPlatform() != 0)
        {
            return FontRegistry2.GetInstance().GetActivePath();
        }

        return FontPresets.CreateWideFont().GetName();
    }

    /// <summary>
    /// An index from 0 to the count inclusive inserts at that index; any other value appends. For
    /// example, with 3 layers, index 5 or -1 appends and index 0 inserts first.
    /// </summary>
    private void AddLayerInternal(ImageSource layer, int index)
    {
        List<ImageSource> layers = PrepareLayerList(layer);
        if (index < 0 || index > layers.Count)
        {
            layers.Add(layer);
        }
        else
        {
            layers.Insert(index, layer);
        }

        layerCollection.SetLayers(layers.ToArray());
    }

    /// <summary>
    /// Moves the layer mask by minus the crop origin; layers without a mask are skipped.
    /// </summary>
    private void OffsetMaskBounds(ImageSource layer, Rectangle rect)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                PlotItemBase mask = layer.GetMaskData();
                if (mask != null)
                {
                    Rectangle bounds = mask.GetBounds();
                    bounds.Offset(-rect.Left, -rect.Top);
                    mask.SetBounds(bounds);
                }
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    /// <summary>
    /// Walks a cloned chunk array, so cropping cannot disturb the iteration. Only chunks that hold
    /// items are cropped, using the current canvas size.
    /// </summary>
    private void CropLayerChunks(ImageSource layer, Rectangle rect)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                foreach (ChunkDescriptor chunk in (ChunkDescriptor[])layer.GetChunks().Clone())
                {
                    if (chunk is IItemContainer)
                    {
                        ImageTransformer transformer = new ImageTransformer((IItemContainer)chunk, GetDpiX(), GetDpiY());
                        transformer.Crop(rect);
                    }
                }
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    /// <summary>
    /// Crops resource blocks that hold items, using the canvas size from before UpdateSize changes
    /// it.
    /// </summary>
    private void CropResources(Rectangle rect)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                foreach (BinaryRecord resource in GetResourceBlocks())
                {
                    if (resource is IItemContainer)
                    {
                        ImageTransformer transformer = new ImageTransformer((IItemContainer)resource, GetDpiX(), GetDpiY());
                        transformer.Crop(rect);
                    }
                }
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    /// <summary>
    /// Only drawable layers carry a transform. It is cropped about the canvas center computed with
    /// integer division, so a width of 101 gives 50. The cropped matrix is then written back.
    /// </summary>
    private void CropTransform(ImageSource layer, Rectangle rect)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                DrawableObject drawable = layer as DrawableObject;
                if (drawable == null)
                {
                    return;
                }

                RotatedTransform transform = new RotatedTransform(GetDpiX() / 2, GetDpiY() / 2);
                transform.SetMatrix((double[])drawable.GetTransform().Clone());
                transform.Crop(rect);
                drawable.SetTransform(transform.GetTransformedMatrix());
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    /// <summary>
    /// Returns the maximum layer id plus 1 when layers exist, and 2 otherwise. For example, ids 3
    /// and 7 give 8.
    /// </summary>
    private int GetNextLayerId()
    {
        int layerId;
        if (GetChildren().Length != 0)
        {
            layerId = GetMaxLayerId();
        }
        else
        {
            layerId = 1;
        }

        return layerId + 1;
    }

    /// <summary>
    /// Returns a copy of the layer list without the new layer; the caller inserts it. When the
    /// image has no layers yet, a background layer with id 1 is first filled with the current
    /// pixels. It is placed first, and the pixel source switches to a layer composite.
    /// </summary>
    private List<ImageSource> PrepareLayerList(ImageSource layer)
    {
        List<ImageSource> layers = new List<ImageSource>(layerCollection.GetLayers());
        if (layerCollection.GetLayers().Length == 0)
        {
            ImageSource background = CreateBackgroundLayer(1);
            Color[] colors = ReadColors(GetBounds());
            background.WriteColors(GetBounds(), colors);
            background.SetOwner(this);
            layers.Add(background);
            PixelBlender.DocumentRenderer renderer = new PixelBlender.DocumentRenderer(this);
            AttachDataSource(renderer);
        }

        layer.SetOwner(this);
        PrepareLayer(layer);
        return layers;
    }

    /// <summary>
    /// The background layer always covers the full canvas and takes its name from a fixed resource
    /// string.
    /// </summary>
    private ImageSource CreateBackgroundLayer(int layerId)
    {
        return CreateLayer(layerId, ResourceStrings2.GetString(-923314848), GetDpiX(), GetDpiY(), false);
    }

    /// <summary>
    /// Every layer is created at origin (0, 0) with the requested size and attached to this image's
    /// layer collection.
    /// </summary>
    private ImageSource CreateLayer(int layerId, string name, int width, int height, bool flag)
    {
        return CanvcyreTra.CreateCanvas(layerId, this.layerCollection, name, new Rectangle(0, 0, width, height), flag);
    }

    /// <summary>
    /// Indexed and Duotone images are always flat. Other modes are flat only when the layer list is
    /// empty.
    /// </summary>
    private bool IsFlatImage()
    {
        if (this.header.GetColorMode() == ColorModes.Indexed)
        {
            return true;
        }

        if (this.header.GetColorMode() == ColorModes.Duotone)
        {
            return true;
        }

        return GetLayerList().Length == 0;
    }

    /// <summary>
    /// Takes only the first FixedIntValue chunk of each layer and returns the largest value, or 0
    /// when none has one. Returns 2 when the collection or its layer array is missing.
    /// </summary>
    private int GetMaxLayerId()
    {
        if (layerCollection == null || layerCollection.GetLayers() == null)
        {
            return 2;
        }

        int maxId = 0;
        foreach (ImageSource layer in layerCollection.GetLayers())
        {
            if (layer.GetChunks() != null)
            {
                foreach (ChunkDescriptor chunk in layer.GetChunks())
                {
                    if (chunk is FixedIntValue)
                    {
                        maxId = Math.Max(maxId, ((FixedIntValue)chunk).ReadInt32());
                        break;
                    }
                }
            }
        }

        return maxId;
    }

    /// <summary>
    /// Scans backwards so removals do not shift entries not yet visited. The list is written back
    /// only if something was removed, which avoids a needless UpdateSize.
    /// </summary>
    private void RemovePaletteLayers()
    {
        List<ImageSource> layers = new List<ImageSource>(GetChildren());
        for (int i = layers.Count - 1; i >= 0; i--)
        {
            ImageSource layer = layers[i];
            if (layer is PaletteImage)
            {
                layers.Remove(layer);
            }
        }

        if (GetChildren().Length != layers.Count)
        {
            SetChildren(layers.ToArray());
        }
    }

    /// <summary>
    /// Every size change ends here, writing the header size and replacing the pixel source with a
    /// fresh layer composite.
    /// </summary>
    private void UpdateSize(int width, int height)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                header.SetWidth(width);
                header.SetHeight(height);
                SetDataSource(new PixelBlender.DocumentRenderer(this));
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    /// <summary>
    /// Each of the five sections must be non-null, and an ArgumentNullException is raised for the
    /// first one that is missing. Then the sections are adopted and every layer is owned by this
    /// image. The first layer becomes active.
    /// </summary>
    private void Initialize(PsdHeader fileHeader, ImageBlob colorData, ImageResourceSet resources, PsdLayerInfo layerInfo, PsdImageLoader6 loader, int compression, EntityAppearance options, bool useLoadedData)
    {
        if (fileHeader == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923771528));
        }

        if (colorData == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923771571));
        }

        if (resources == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923771566));
        }

        if (layerInfo == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923771609));
        }

        if (loader == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923771604));
        }

        SetHeader(fileHeader);
        colorModeData = colorData;
        imageResources = resources;
        layerCollection = layerInfo;
        layerCollection.SetDocumentOptions(options);
        dataSource = loader;
        compressionMethod = compression;
        SetInnerImage(new ItemTransformer(this));
        SetAutoSaved(false);
        renderCache = DocumentStore.Create(this);
        if (layerCollection.GetLayers().Length != 0)
        {
            for (int i = 0; i < layerCollection.GetLayers().Length; i++)
            {
                layerCollection.GetLayers()[i].SetOwner(this);
            }

            SetActiveLayer(layerCollection.GetLayers()[0]);
        }

        // An embedded buffer resource is used only when its signature matches the header mode.
        // CMYK and grayscale buffers pair with the second embedded source as primary. An RGB
        // buffer becomes primary and pairs with the first embedded source as the CMYK source.
        if (imageResources != null && imageResources.ToArray() != null)
        {
            BufferedStreamRecord bufferRecord;
            if (imageResources.TryGetResource<BufferedStreamRecord>(out bufferRecord))
            {
                Stream buffer = bufferRecord.GetBuffer();
                if (GetHeader().GetColorMode() == ColorModes.Cmyk && StreamFormatDetector2.HasFirstSignature(buffer))
                {
                    cmykStreamSource = new StreamSource(buffer);
                    primaryStreamSource = EmbeddedSourceFactory.CreateSecondEmbeddedSource();
                }
                else if (GetHeader().GetColorMode() == ColorModes.Rgb && StreamFormatDetector2.HasSecondSignature(buffer))
                {
                    primaryStreamSource = new StreamSource(buffer);
                    cmykStreamSource = EmbeddedSourceFactory.CreateFirstEmbeddedSource();
                }
                else if (GetHeader().GetColorMode() == ColorModes.Grayscale && StreamFormatDetector2.HasThirdSignature(buffer))
                {
                    grayStreamSource = new StreamSource(buffer);
                    primaryStreamSource = EmbeddedSourceFactory.CreateSecondEmbeddedSource();
                }
            }

            TextRecord3 textRecord;
            if (imageResources.TryGetResource<TextRecord3>(out textRecord))
            {
                extraData = textRecord.GetPayload();
            }
        }

        // Loaded pixels are used directly when requested or when the options mark transparency.
        // Otherwise a non-null load result is replaced by a layer composite. A null result leaves
        // the pixel source unchanged.
        IStreamedImage loadedImage = dataSource.LoadImage(cmykStreamSource, primaryStreamSource, options);
        hasTransparency = false;
        if (options != null && (object)options is FlagSet)
        {
            hasTransparency = ((FlagSet)(object)options).GetLocked();
        }

        if (useLoadedData || HasTransparency())
        {
            if (loadedImage != null)
            {
                SetDataSource(loadedImage);
            }
        }
        else if (loadedImage != null)
        {
            SetDataSource(new PixelBlender.DocumentRenderer(this));
        }

        // Built last because it reads the layer codec from the fully initialized collection.
        rasterView = new StepItemRegistry(this, GetLayerCollection().GetLayerCodec());
    }

    /// <summary>
    /// Indexed or Duotone requires the source to have a palette, and its converted raw bytes become
    /// the color mode data. The header takes its size from the source, the layer info starts empty,
    /// and the proxy becomes the pixel source. Any failure disposes the proxy before rethrowing.
    /// </summary>
    private void Initialize(ImageProxy source, ColorModes colorMode, short bitsPerChannel, short channelsCount, int compressionMethod, CompressionType3 compression)
    {
        SetAutoSaved(false);
        try
        {
            lock (GetSyncLock())
            {
                IColorPalette palette = source.GetImage().GetPalette();
                if ((colorMode == ColorModes.Indexed || colorMode == ColorModes.Duotone) && palette == null)
                {
                    throw new PsdImageException(ResourceStrings2.GetString(-923771599));
                }

                SetHeader(new PsdHeader());
                GetHeader().SetBitsPerChannel(bitsPerChannel);
                GetHeader().SetChannelCount(channelsCount);
                GetHeader().SetColorMode(colorMode);
                GetHeader().SetHeight(source.GetImage().GetDpiY());
                GetHeader().SetWidth(source.GetImage().GetDpiX());
                GetHeader().Validate();
                colorModeData = new ImageBlob();
                if (colorMode == ColorModes.Indexed || colorMode == ColorModes.Duotone)
                {
                    IIndexedPalette indexedPalette = PaletteConverter2.ConvertPalette(palette);
                    colorModeData.SetData(indexedPalette.GetRawData());
                    palette = indexedPalette;
                }

                imageResources = new ImageResourceSet();
                imageResources.ReplaceAll(PaletteConverter2.BuildPaletteList(imageResources.ToArray(), palette, compressionMethod).ToArray());
                layerCollection = new PsdLayerInfo();
                dataSource = new PsdImageLoader6();
                dataSource.SetCompression(compression);
                this.compressionMethod = compressionMethod;
                SetDataSource(source);
                SetPalette(source.GetImage().GetPalette());
            }
        }
        catch
        {
            source.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Same header and palette setup as the proxy initializer, but with the given size. No pixel
    /// source is assigned, and the image keeps the converted palette rather than the original.
    /// </summary>
    private void Initialize(int width, int height, IColorPalette palette, ColorModes colorMode, short bitsPerChannel, short channelsCount, int compressionMethod, CompressionType3 compression)
    {
        lock (GetSyncLock())
        {
            if ((colorMode == ColorModes.Indexed || colorMode == ColorModes.Duotone) && palette == null)
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923771599));
            }

            IColorPalette targetPalette = palette;
            SetHeader(new PsdHeader());
            GetHeader().SetBitsPerChannel(bitsPerChannel);
            GetHeader().SetChannelCount(channelsCount);
            GetHeader().SetColorMode(colorMode);
            GetHeader().SetHeight(height);
            GetHeader().SetWidth(width);
            GetHeader().Validate();
            SetInnerImage(new ItemTransformer(this));
            colorModeData = new ImageBlob();
            if (colorMode == ColorModes.Indexed || colorMode == ColorModes.Duotone)
            {
                IIndexedPalette indexedPalette = PaletteConverter2.ConvertPalette(palette);
                colorModeData.SetData(indexedPalette.GetRawData());
                targetPalette = indexedPalette;
            }

            imageResources = new ImageResourceSet();
            imageResources.ReplaceAll(PaletteConverter2.BuildPaletteList(imageResources.ToArray(), targetPalette, compressionMethod).ToArray());
            layerCollection = new PsdLayerInfo();
            dataSource = new PsdImageLoader6();
            dataSource.SetCompression(compression);
            this.compressionMethod = compressionMethod;
            SetPalette(targetPalette);
        }
    }

    /// <summary>
    /// Updates the current palette.
    /// </summary>
    private void UpdatePalette(IColorPalette newPalette)
    {
        IIndexedPalette indexedPalette = null;
        if (newPalette != null)
        {
            indexedPalette = PaletteConverter2.ConvertPalette(newPalette);
            this.isCompactPalette = newPalette.IsCompactPalette;
        }

        List<BinaryRecord> blocks = PaletteConverter2.BuildPaletteList(imageResources.ToArray(), indexedPalette, compressionMethod);
        byte[] psdPalette = indexedPalette == null ? new byte[0] : indexedPalette.GetRawData();
        imageResources.ReplaceAll(blocks.ToArray());
        colorModeData.SetData(psdPalette);
    }

    /// <summary>
    /// Fills in missing layer details before insertion. An id of zero or less is replaced by the
    /// next id, and an empty name becomes a default or prefix + id. Fill layers ensure the image
    /// block exists, and a depth of 0 inherits the document's bits per channel.
    /// </summary>
    private void PrepareLayer(ImageSource layer)
    {
        int layerId = -1;
        FixedIntValue idChunk;
        if (layer.TryGetChunk<FixedIntValue>(out idChunk))
        {
            layerId = idChunk.ReadInt32();
            if (layerId <= 0)
            {
                int nextId = GetNextLayerId();
                layerId = nextId;
                idChunk.SetValue(nextId);
            }
        }

        TextRecord5 nameChunk;
        if (layer.TryGetChunk<TextRecord5>(out nameChunk) && string.IsNullOrEmpty(nameChunk.GetText()))
        {
            string name;
            if (layerId <= 0)
            {
                name = ResourceStrings2.GetString(-923771190);
            }
            else
            {
                name = string.Concat(ResourceStrings2.GetString(-923771435), layerId.ToString());
            }

            nameChunk.SetText(name);
        }

        FillStyle3 fillLayer = layer as FillStyle3;
        if (fillLayer != null)
        {
            EnsureImageBlock();
            fillLayer.UpdateBounds();
        }

        if (layer.GetHeader().GetBitsPerChannel() == 0)
        {
            layer.GetHeader().SetBitsPerChannel(GetHeader().GetBitsPerChannel());
        }
    }

    /// <summary>
    /// Adds one PsdImageBlock to the end of the additional info unless one is already present, so
    /// repeated calls add at most one block.
    /// </summary>
    private void EnsureImageBlock()
    {
        lock (SyncExclusiveOperation)
        {
            ChunkDescriptor[] chunks = GetAdditionalInfo();
            if (chunks == null)
            {
                chunks = new ChunkDescriptor[0];
            }

            for (int i = 0; i < chunks.Length; i++)
            {
                PsdImageBlock existing = chunks[i] as PsdImageBlock;
                if (existing != null)
                {
                    return;
                }
            }

            PsdImageBlock imageBlock = new PsdImageBlock();
            imageBlock.SetOwner(GetHeader());
            ChunkDescriptor[] extended = new ChunkDescriptor[chunks.Length + 1];
            for (int j = 0; j < extended.Length; j++)
            {
                if (j < chunks.Length)
                {
                    extended[j] = chunks[j];
                }
                else
                {
                    extended[j] = imageBlock;
                }
            }

            SetAdditionalInfo(extended);
        }
    }

    #endregion
}
