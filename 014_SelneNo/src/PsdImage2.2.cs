/*
 * Implements a layered PSD raster image on top of RasterCachedImage by holding a header, a
 * color-mode data block, global image resources, the layer data in _lmc and a ChannelDecoder.
 * Every public constructor and the private parsed-parts constructor fills these through one of
 * three Initialize overloads. Layer edits pass through PrepareLayerList, which turns a layerless
 * image into a background layer first, and then hand a fresh array to _lmc. Geometry and color
 * operations either run on the whole image or are forwarded to each layer, and SetCanvasSize then
 * rewrites the header size and data loader. SaveData writes header, color-mode data, resources,
 * layers and composited channel data in that order. Most accessors lock ImageSyncRoot, and
 * multi-step walks over the layer array also take LayersLock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.ImageOptions;
using SelneNo.Sources;
using ColorModes = SelneNo.FileFormats.Psd.ColorModes;
using CompressionMethod = SelneNo.FileFormats.Psd.CompressionMethod;
using PsdVersion = SelneNo.FileFormats.Psd.PsdVersion;

[Configuration(FormatKind.OptIn)]
[Label]
internal sealed class PsdImage2 : SelneNo.RasterCachedImage
{
    /// <summary>
    /// Set only by the parsed-parts Initialize, from ExtendedLoadOptions.IsReadPalette. When true,
    /// the decoder's own loader is kept as DataLoader instead of a RasterImageLoader over this
    /// image.
    /// </summary>
    [Serialized]
    private bool _rawDataRequested;
    /// <summary>
    /// Built only at the end of the parsed-parts Initialize from the layer registry, so images made
    /// from a file name, stream, raster image or size return null from GetMetadataHelper.
    /// </summary>
    [Serialized]
    private ContainerItemCollection _metadataHelper;
    /// <summary>
    /// Like _metadataHelper, assigned only by the parsed-parts Initialize through
    /// SmartObjectManager.Create(this).
    /// </summary>
    [Serialized]
    private SmartObjectManager _containerHolder;
    /// <summary>
    /// Header that Width, Height, BitsPerPixel, RawDataFormat and the color mode are read from. It
    /// is cleared when managed resources are released.
    /// </summary>
    [Serialized]
    private PsdHeader _psd;
    /// <summary>
    /// Color-mode data block, written right after the header in SaveData. For indexed and duotone
    /// images it holds the converted palette bytes, and UpdatePaletteResources replaces it.
    /// </summary>
    [Serialized]
    private PsdDataBlock _colorModeData;
    /// <summary>
    /// Global image resource blocks. Resolution, rotation angle, palette entries, XMP and the
    /// embedded color profile are all looked up here by record type.
    /// </summary>
    [Serialized]
    private LayerInfoWriter _imageResources;
    /// <summary>
    /// Layer data owning the layer array and the layer additional info. FetchLayers returns null
    /// once this is null, which happens after release.
    /// </summary>
    [Serialized]
    private LayerData _lmc;
    /// <summary>
    /// Holds the compression method, builds the default pixel loader from the color profile
    /// sources, and writes its own section during SaveData.
    /// </summary>
    [Serialized]
    private ChannelDecoder _compressionMethod;
    /// <summary>
    /// Passed to the resource save and to BuildPaletteEntries, and exposed unchanged through
    /// GetAlignment and SetAlignment.
    /// </summary>
    [Serialized]
    private int _version;
    /// <summary>
    /// Remembers IsCompactPalette of the last palette written into the resources. SaveData rewrites
    /// the palette resources when the current palette's flag differs.
    /// </summary>
    [Serialized]
    private bool _okColorModeDataHasCompactPalette;
    /// <summary>
    /// Lazily filled cache for GetFirstLayer. It is not refreshed when the layer array changes;
    /// only SetFirstLayer or Initialize replace it.
    /// </summary>
    [Serialized]
    private PsdLayer _firstLayer;
    /// <summary>
    /// Set by Initialize from the embedded profile for RGB, or from an embedded resource for CMYK
    /// and grayscale. It goes to CreateLoader as the second source argument.
    /// </summary>
    [Serialized]
    private StreamSource _primaryStreamSource;
    /// <summary>
    /// First source argument to CreateLoader. It holds the embedded profile for CMYK images and an
    /// embedded input profile for RGB images.
    /// </summary>
    [Serialized]
    private StreamSource _secondaryStreamSource;
    /// <summary>
    /// Receives the embedded profile of grayscale images only. It is not passed to CreateLoader
    /// anywhere in this class.
    /// </summary>
    [Serialized]
    private StreamSource _alphaStreamSource;

    /// <summary>
    /// Internal so other code touching the layers can take the same lock. Methods here take it
    /// around loops that call FetchLayers several times.
    /// </summary>
    internal readonly object LayersLock = new object();
    /// <summary>
    /// Fallback lock returned by GetSyncRoot while no DataStreamContainer is attached, so font
    /// access and saving still lock on a stable object.
    /// </summary>
    private readonly object _dataStreamContainerSyncRoot = new object();
    [Serialized]
    private string _mPsFontName = GetDefaultFontName();

    /// <summary>
    /// Leaves every field at its initializer value; none of the Initialize overloads runs, so the
    /// header, resources and layer data stay null.
    /// </summary>
    [DefaultConstructor]
    private protected PsdImage2()
    {
    }

    /// <summary>
    /// Defaults are RGB, 8 bits per channel, 4 channels, version 6 and raw compression. Because 4
    /// channels exceed the 3 RGB needs, HasAlpha reports true for such an image while it has no
    /// layers.
    /// </summary>
    public PsdImage2(string fileName)
        : this(fileName, ColorModes.Rgb, 8, 4, 6, CompressionMethod.Raw)
    {
    }

    public PsdImage2(string fileName, ColorModes colorMode, short channelBitsCount, short channelsCount, int version, CompressionMethod compressionMethod)
    {
        // The wrapper becomes the DataLoader. If Initialize throws, that overload disposes the
        // wrapper before rethrowing.
        this.Initialize(new RasterImageWrapper2(fileName), colorMode, channelBitsCount, channelsCount, version, compressionMethod);
    }

    public PsdImage2(Stream stream)
        : this(stream, ColorModes.Rgb, 8, 4, 6, CompressionMethod.Raw)
    {
    }

    public PsdImage2(Stream stream, ColorModes colorMode, short channelBitsCount, short channelsCount, int version, CompressionMethod compressionMethod)
    {
        this.Initialize(new RasterImageWrapper2(stream), colorMode, channelBitsCount, channelsCount, version, compressionMethod);
    }

    public PsdImage2(SelneNo.RasterImage image)
        : this(image, ColorModes.Rgb, 8, 4, 6, CompressionMethod.Raw)
    {
    }

    public PsdImage2(SelneNo.RasterImage image, ColorModes colorMode, short channelBitsCount, short channelsCount, int version, CompressionMethod compressionMethod)
    {
        this.Initialize(new RasterImageWrapper2(image), colorMode, channelBitsCount, channelsCount, version, compressionMethod);
    }

    /// <summary>
    /// The palette is null here, which is accepted for RGB; the full overload throws for Indexed or
    /// Duotone without a palette.
    /// </summary>
    public PsdImage2(int width, int height)
        : this(width, height, (IColorPalette)null, ColorModes.Rgb, 8, 4, 6, CompressionMethod.Raw)
    {
    }

    public PsdImage2(int width, int height, IColorPalette palette, ColorModes colorMode, short channelBitsCount, short channelsCount, int version, CompressionMethod compressionMethod)
    {
        this.Initialize(width, height, palette, colorMode, channelBitsCount, channelsCount, version, compressionMethod);
    }

    /// <summary>
    /// The palette reaches the base constructor before Initialize runs, so it is already set when
    /// the parsed parts are attached. Create is the only caller shown.
    /// </summary>
    private PsdImage2(PsdHeader psd, PsdDataBlock colorModeData, LayerInfoWriter imageResources, LayerData lmc, ChannelDecoder compressionMethod, IColorPalette colorPalette, int version, LoadOptions options, bool checkRawData)
        : base(colorPalette)
    {
        this.Initialize(psd, colorModeData, imageResources, lmc, compressionMethod, version, options, checkRawData);
    }

    public override FileFormat FileFormat
    {
        get { return FileFormat.Psd; }
    }

    public override bool HasAlpha
    {
        get
        {
            // Layers decide on their own: if at least one layer exists, channel counts in the
            // header are ignored.
            PsdLayer[] layers = this.FetchLayers();
            if (layers != null && layers.Length > 0)
            {
                for (int i = 0; i < layers.Length; i++)
                {
                    if (layers[i].HasAlpha)
                    {
                        return true;
                    }
                }

                return false;
            }

            // Without layers an extra channel beyond the mode's color channels counts as alpha:
            // more than 3 for RGB, more than 4 for CMYK, more than 1 for grayscale. Every other
            // mode reports false.
            if (this._psd.GetColorMode() == ColorModes.Rgb && this._psd.GetChannelCount() > 3)
            {
                return true;
            }

            if (this._psd.GetColorMode() == ColorModes.Cmyk && this._psd.GetChannelCount() > 4)
            {
                return true;
            }

            if (this._psd.GetColorMode() == ColorModes.Grayscale && this._psd.GetChannelCount() > 1)
            {
                return true;
            }

            return false;
        }
    }

    public override double VerticalResolution
    {
        get
        {
            // Reads the second fixed-point value of the ChromaticityRecord, and falls back to 72.0
            // when the resources hold no such record.
            lock (this.ImageSyncRoot)
            {
                ChromaticityRecord ri;
                if (this._imageResources.TryGetResource<ChromaticityRecord>(out ri))
                {
                    return ri.SecondPoint.ToDouble();
                }

                return 72.0;
            }
        }

        set
        {
            lock (this.ImageSyncRoot)
            {
                ChromaticityRecord ri;
                // The setter cannot create the record: an image without it throws instead of
                // storing the value.
                if (!this._imageResources.TryGetResource<ChromaticityRecord>(out ri))
                {
                    throw new PsdImageException(StringTable.GetString(1522749765));
                }

                ri.SecondPoint = new FixedPoint(value);
            }
        }
    }

    public override double HorizontalResolution
    {
        get
        {
            // Same lookup as VerticalResolution but on the first fixed-point value, with the same
            // 72.0 fallback.
            lock (this.ImageSyncRoot)
            {
                ChromaticityRecord ri;
                if (this._imageResources.TryGetResource<ChromaticityRecord>(out ri))
                {
                    return ri.FirstPoint.ToDouble();
                }

                return 72.0;
            }
        }

        set
        {
            lock (this.ImageSyncRoot)
            {
                ChromaticityRecord ri;
                // As with the vertical setter, a missing record raises PsdImageException rather
                // than adding one.
                if (!this._imageResources.TryGetResource<ChromaticityRecord>(out ri))
                {
                    throw new PsdImageException(StringTable.GetString(1522749765));
                }

                ri.FirstPoint = new FixedPoint(value);
            }
        }
    }

    public StreamSource GetPrimaryStreamSource()
    {
        lock (this.ImageSyncRoot)
        {
            return this._primaryStreamSource;
        }
    }

    /// <summary>
    /// Only stores the source. The loader is rebuilt from the primary and secondary sources only
    /// when ApplyLayers receives null or Initialize runs.
    /// </summary>
    public void SetPrimaryStreamSource(StreamSource primaryStreamSource)
    {
        lock (this.ImageSyncRoot)
        {
            this._primaryStreamSource = primaryStreamSource;
        }
    }

    public StreamSource GetSecondaryStreamSource()
    {
        lock (this.ImageSyncRoot)
        {
            return this._secondaryStreamSource;
        }
    }

    public void SetSecondaryStreamSource(StreamSource secondaryStreamSource)
    {
        lock (this.ImageSyncRoot)
        {
            this._secondaryStreamSource = secondaryStreamSource;
        }
    }

    public StreamSource GetAlphaStreamSource()
    {
        lock (this.ImageSyncRoot)
        {
            return this._alphaStreamSource;
        }
    }

    public void SetAlphaStreamSource(StreamSource alphaStreamSource)
    {
        lock (this.ImageSyncRoot)
        {
            this._alphaStreamSource = alphaStreamSource;
        }
    }

    public ColorModes GetColorMode()
    {
        lock (this.ImageSyncRoot)
        {
            return this.GetHeader().GetColorMode();
        }
    }

    /// <summary>
    /// After changing the mode, layers of type PsdImageBase are removed. When any are removed,
    /// SetLayers also resets the canvas and data loader.
    /// </summary>
    public void SetColorMode(ColorModes value)
    {
        lock (this.ImageSyncRoot)
        {
            this.GetHeader().SetColorMode(value);
            this.RemoveServiceLayers();
        }
    }

    public CompressionMethod GetCompressionMethod()
    {
        lock (this.ImageSyncRoot)
        {
            return this._compressionMethod.GetCompressionMethod();
        }
    }

    public int GetChannelsCount()
    {
        lock (this.ImageSyncRoot)
        {
            return this.GetHeader().GetChannelCount();
        }
    }

    public int GetChannelBitsCount()
    {
        lock (this.ImageSyncRoot)
        {
            return this.GetHeader().GetBitsPerChannel();
        }
    }

    public BinaryRecord[] GetImageResources()
    {
        lock (this.ImageSyncRoot)
        {
            return this._imageResources.Blocks;
        }
    }

    public void SetImageResources(BinaryRecord[] value)
    {
        lock (this.ImageSyncRoot)
        {
            this._imageResources.Blocks = value;
        }
    }

    /// <summary>
    /// Returns _version; there is no separate alignment field.
    /// </summary>
    public int GetAlignment()
    {
        lock (this.ImageSyncRoot)
        {
            return this._version;
        }
    }

    /// <summary>
    /// The stored value is the one SaveData passes to the resource writer, and palette rebuilding
    /// uses it too.
    /// </summary>
    public void SetAlignment(int value)
    {
        lock (this.ImageSyncRoot)
        {
            this._version = value;
        }
    }

    /// <summary>
    /// Unlike most accessors, Width and Height read the header without taking ImageSyncRoot.
    /// </summary>
    public override int Width
    {
        get { return this.GetHeader().GetWidth(); }
    }

    public override int Height
    {
        get { return this.GetHeader().GetHeight(); }
    }

    public override int BitsPerPixel
    {
        get
        {
            lock (this.ImageSyncRoot)
            {
                // Capped at 32, so 3 channels of 8 bits give 24, 4 channels of 8 bits give 32, and
                // 4 channels of 16 bits also report 32.
                return Math.Min(this.GetHeader().GetChannelCount() * this.GetHeader().GetBitsPerChannel(), 32);
            }
        }
    }

    public PsdLayer[] GetLayers()
    {
        lock (this.ImageSyncRoot)
        {
            return this.FetchLayers();
        }
    }

    /// <summary>
    /// A null array also makes ApplyLayers rebuild the decoder loader. A non-empty array triggers
    /// SetCanvasSize at the current size, which replaces DataLoader with a RasterImageLoader so the
    /// composite comes from the new layers.
    /// </summary>
    public void SetLayers(PsdLayer[] value)
    {
        lock (this.ImageSyncRoot)
        {
            this.ApplyLayers(value);
            if (value != null && value.Length != 0)
            {
                this.SetCanvasSize(this.Width, this.Height);
            }
        }
    }

    public ImageHeaderBase[] GetLayerAdditionalInfo()
    {
        lock (this.ImageSyncRoot)
        {
            return this._lmc.GetResources();
        }
    }

    public void SetLayerAdditionalInfo(ImageHeaderBase[] value)
    {
        lock (this.ImageSyncRoot)
        {
            this._lmc.SetResources(value);
        }
    }

    /// <summary>
    /// Delegates to _lmc.GetMask; nothing is cached here.
    /// </summary>
    public RecordHeader3 GetLayerTree()
    {
        lock (this.ImageSyncRoot)
        {
            return this._lmc.GetMask();
        }
    }

    /// <summary>
    /// Both keep-layer-info accessors map directly onto _lmc's Get/SetInvertChannelCount.
    /// </summary>
    public bool GetKeepLayerInfo()
    {
        lock (this.ImageSyncRoot)
        {
            return this._lmc.GetInvertChannelCount();
        }
    }

    public void SetKeepLayerInfo(bool value)
    {
        lock (this.ImageSyncRoot)
        {
            this._lmc.SetInvertChannelCount(value);
        }
    }

    public PsdLayer GetFirstLayer()
    {
        lock (this.ImageSyncRoot)
        {
            this.VerifyNotDisposed();
            // The first call picks index 0 of the layer array and caches it. An image without
            // layers throws PsdImageException instead of returning null.
            if (this._firstLayer == null)
            {
                if (this._lmc.GetLayers().Length != 0)
                {
                    this._firstLayer = this._lmc.GetLayers()[0];
                }
                else
                {
                    throw new PsdImageException(StringTable.GetString(1522749711));
                }
            }

            return this._firstLayer;
        }
    }

    public void SetFirstLayer(PsdLayer value)
    {
        lock (this.ImageSyncRoot)
        {
            this.VerifyNotDisposed();
            // Null is accepted and clears the cache, so the next GetFirstLayer re-reads index 0. A
            // layer is accepted only when its Container is this very image, compared by reference.
            if (value != null && (object)value.Container != (object)this)
            {
                throw new PsdImageException(StringTable.GetString(1522749838));
            }

            this._firstLayer = value;
        }
    }

    public bool HasSingleLayer()
    {
        lock (this.ImageSyncRoot)
        {
            lock (this.LayersLock)
            {
                // Reports true for zero or one layer, and false only when there is no layer data
                // at all.
                if (this.FetchLayers() != null)
                {
                    return this.FetchLayers().Length == 1 || this.FetchLayers().Length == 0;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Gets the pixel data format.
    /// </summary>
    /// <value>
    /// The pixel data format.
    /// </value>
    public override PixelDataFormat RawDataFormat
    {
        get { return this._psd.GetPixelDataFormat(); }
    }

    /// <summary>
    /// Returns the Index of the IntegerRecord2 resource, or 90 when that record is absent.
    /// </summary>
    public int GetRotationAngle()
    {
        IntegerRecord2 alr;
        if (this._imageResources.TryGetResource<IntegerRecord2>(out alr))
        {
            return alr.Index;
        }

        return 90;
    }

    public void SetRotationAngle(int value)
    {
        // Accepts 0 through 359 inclusive. Inside that range the value is stored only if the
        // record already exists; otherwise the call has no effect.
        if (value < 0 || value > 359)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522749493), StringTable.GetString(1522749502));
        }

        IntegerRecord2 alr;
        if (this._imageResources.TryGetResource<IntegerRecord2>(out alr))
        {
            alr.Index = value;
        }
    }

    public ContainerItemCollection GetMetadataHelper()
    {
        return this._metadataHelper;
    }

    public SmartObjectManager GetContainerHolder()
    {
        return this._containerHolder;
    }

    /// <summary>
    /// Takes no lock itself. Callers that need a stable view hold ImageSyncRoot or LayersLock
    /// around it.
    /// </summary>
    internal PsdLayer[] FetchLayers()
    {
        if (this._lmc == null)
        {
            return null;
        }

        return this._lmc.GetLayers();
    }

    internal void ApplyLayers(PsdLayer[] value)
    {
        if (this._lmc != null)
        {
            this._lmc.SetLayers(value);
        }

        // Only a null array rebuilds the loader, and then only while a decoder is present.
        // ReleaseManagedResources clears the decoder first, so its ApplyLayers(null) installs
        // nothing.
        if (value == null && this._compressionMethod != null)
        {
            this.DataLoader = this._compressionMethod.CreateLoader(this._secondaryStreamSource, this._primaryStreamSource, null);
        }
    }

    internal override bool HasModifiedLayers()
    {
        // GetLayers is called on every pass and each call locks ImageSyncRoot, so the count is
        // fixed before the loop starts.
        for (int count = this.GetLayers().Length, i = 0; i < count; i++)
        {
            if (this.GetLayers()[i].HasModifiedLayers())
            {
                return true;
            }
        }

        return false;
    }

    internal LayerData GetLayerCollection()
    {
        lock (this.ImageSyncRoot)
        {
            return this._lmc;
        }
    }

    internal string GetFontName()
    {
        lock (this.GetSyncRoot())
        {
            return this._mPsFontName;
        }
    }

    internal void SetFontName(string value)
    {
        lock (this.GetSyncRoot())
        {
            this._mPsFontName = value;
        }
    }

    internal PsdHeader GetHeader()
    {
        return this._psd;
    }

    internal void SetHeader(PsdHeader value)
    {
        this._psd = value;
    }

    /// <summary>
    /// Font access and SaveData lock on the attached DataStreamContainer's SyncRoot when one
    /// exists. ReplaceWithSavedCopy attaches a new container, after which callers lock a different
    /// object than before.
    /// </summary>
    internal object GetSyncRoot()
    {
        if (this.DataStreamContainer == null)
        {
            return this._dataStreamContainerSyncRoot;
        }

        return this.DataStreamContainer.SyncRoot;
    }

    internal bool IsRawDataRequested()
    {
        return this._rawDataRequested;
    }

    /// <summary>
    /// Add layer to the last position in layers.
    /// </summary>
    /// <param name="layer">The layer.</param>
    public void AddLayer(PsdLayer layer)
    {
        this.InsertLayerCore(layer, -1);
    }

    /// <summary>
    /// Calls MergeWith on the bottom layer and returns the argument unchanged. The image's layer
    /// array is not touched.
    /// </summary>
    public PsdLayer LinkLayer(PsdLayer layer, PsdLayer bottomLayer)
    {
        bottomLayer.MergeWith(layer);
        return layer;
    }

    public void FlattenLayers()
    {
        // First pass: the current composite is loaded over the full bounds and written back into
        // this image through an offset writer.
        OffsetPixelLoader imageLoader = new OffsetPixelLoader((IArgbPixelWriter)this);
        PartialLoaderAdapter adapter = new PartialLoaderAdapter(this, imageLoader);
        RectangleTiler.ProcessRegion(this.Bounds, (IPixelSource)adapter, null);

        // The background takes the current maximum layer number rather than the next one; the old
        // layers are disposed further down.
        int layerNumber = this.GetMaxLayerNumber();
        PsdLayer backgroundLayer = this.CreateBackgroundLayer(layerNumber);
        backgroundLayer.SetContainer(this);
        backgroundLayer.ApplyBounds(this.Bounds);

        // The background layer is filled with opaque white over its own bounds before the image is
        // drawn onto it.
        Color fillColor = Color.White;
        SolidColorFill fill = new SolidColorFill(backgroundLayer, fillColor.ToArgb());
        RectangleTiler.ProcessRegion(backgroundLayer.Bounds, (IPixelSource)fill, null);

        // The composite loader reads this image with normal blending, opacity 255 and zero offset,
        // and writes into the background layer. Transparent areas therefore end up white.
        CompositePartialArgb32PixelLoader compositeLoader = new CompositePartialArgb32PixelLoader(
            new IPartialArgb32PixelLoader[]
            {
                new PartialArgb32Adapter((IRasterImageArgb32PixelLoader)this, this.Bounds, BlendMode.Normal, 255, default(Point), true),
                new OffsetPixelLoader((IArgbPixelWriter)backgroundLayer)
            });
        adapter = new PartialLoaderAdapter(backgroundLayer, compositeLoader);
        RectangleTiler.ProcessRegion(this.Bounds, (IPixelSource)adapter, null);

        // A copy of the array is enumerated so each old layer is disposed before SetLayers swaps
        // in the single background.
        foreach (PsdLayer layer in new List<PsdLayer>(this.GetLayers()))
        {
            layer.Dispose();
        }

        // SetLayers with one layer also resets the canvas at the current size. The blend call runs
        // only after the layer is installed.
        this.SetLayers(new PsdLayer[] { backgroundLayer });
        backgroundLayer.SetBlendMode(LockOptions.LockImagePixels);
    }

    public PsdLayer AddNewLayer()
    {
        // On an image without layers this yields 2, and PrepareLayerList inserts a background
        // numbered 1 before the new layer is appended.
        int layerNumber = this.GetNextLayerNumber();
        // The layer spans the whole canvas from the origin, with hasColor false, and is named from
        // a string-table prefix followed by the number.
        PsdLayer layer = this.CreateLayer(layerNumber, StringTable.GetString(1522749454) + layerNumber.ToString(), this.Width, this.Height, false);
        this.InsertLayerCore(layer, -1);
        return layer;
    }

    public TextLayer AddTextLayer(string text, Rectangle rectangle)
    {
        // The text is drawn only after InsertLayerCore, so the layer already has this image as its
        // container and has its defaults applied.
        TextLayer layer = PsdLayerFactory2.CreateLayer(this.GetNextLayerNumber(), this._lmc, text, rectangle);
        this.InsertLayerCore(layer, -1);
        layer.DrawTextLine(text);
        return layer;
    }

    public PsdPaletteImage AddSimpleAdjustmentLayer()
    {
        int layerNumber = this.GetNextLayerNumber();
        // Each adjustment-style factory below receives the header and the next free number. The
        // layer is appended to the end of the stack like any other added layer.
        PsdPaletteImage layer = PsdColorFactory.CreateCmykLoader(this._psd, layerNumber);
        this.InsertLayerCore(layer, -1);
        return layer;
    }

    public TemperatureTintFilter AddHueSaturationLayer(float hue, float saturation, float lightness)
    {
        int layerNumber = this.GetNextLayerNumber();
        // The hue, saturation and lightness values are handed to the factory unchanged; no range
        // check happens here.
        TemperatureTintFilter layer = PsdColorFactory.CreateFloatLoader(this._psd, layerNumber, hue, saturation, lightness);
        this.InsertLayerCore(layer, -1);
        return layer;
    }

    public HslAdjustedImage AddCurvesLayer()
    {
        int layerNumber = this.GetNextLayerNumber();
        HslAdjustedImage layer = PsdColorFactory.CreateRgbStageLoader(this._psd, layerNumber);
        this.InsertLayerCore(layer, -1);
        return layer;
    }

    public ColorBalanceRasterImage AddLevelsLayer()
    {
        int layerNumber = this.GetNextLayerNumber();
        ColorBalanceRasterImage layer = PsdColorFactory.CreateHalftoneLoader(this._psd, layerNumber);
        this.InsertLayerCore(layer, -1);
        return layer;
    }

    public ChannelCurveProcessor AddExposureLayer()
    {
        int layerNumber = this.GetNextLayerNumber();
        ChannelCurveProcessor layer = PsdColorFactory.CreateIndexedLoader(this._psd, layerNumber);
        this.InsertLayerCore(layer, -1);
        return layer;
    }

    public ColorizeFilter AddSolidColorLayer(Color color)
    {
        int layerNumber = this.GetNextLayerNumber();
        ColorizeFilter layer = PsdColorFactory.CreateLabLoader(this._psd, layerNumber);
        // The color is set before insertion, so SetLayerDefaults sees a fully configured layer.
        layer.SetColor(color);
        this.InsertLayerCore(layer, -1);
        return layer;
    }

    public ColorModeImageBase AddGradientLayer()
    {
        int layerNumber = this.GetNextLayerNumber();
        ColorModeImageBase layer = PsdColorFactory.CreateColorModeLoader(this._psd, layerNumber);
        this.InsertLayerCore(layer, -1);
        return layer;
    }

    public BrightnessContrastFilter AddPatternLayer(int firstValue, int secondValue)
    {
        int layerNumber = this.GetNextLayerNumber();
        // The two integers are passed to the factory as given, in the same order.
        BrightnessContrastFilter layer = PsdColorFactory.CreateSampledLoader(this._psd, layerNumber, firstValue, secondValue);
        this.InsertLayerCore(layer, -1);
        return layer;
    }

    public InvertedImageDecoder AddInvertLayer()
    {
        int layerNumber = this.GetNextLayerNumber();
        InvertedImageDecoder layer = PsdColorFactory.CreateGrayLoader(this._psd, layerNumber);
        this.InsertLayerCore(layer, -1);
        return layer;
    }

    public Argb32Image AddThresholdLayer()
    {
        int layerNumber = this.GetNextLayerNumber();
        Argb32Image layer = PsdColorFactory.CreateRgbaLoader(this._psd, layerNumber);
        this.InsertLayerCore(layer, -1);
        return layer;
    }

    public PsdLayerGroup InsertLayerGroup(string groupName, int index, bool isOpen)
    {
        // The index may equal the layer count, which appends the pair at the top of the list;
        // anything outside 0 through the count throws.
        if (index < 0 || index > this._lmc.GetLayers().Length)
        {
            throw new PsdImageException(StringTable.GetString(1522725508));
        }

        // CreateGroupPair returns two layers: element 0 must be an ImagePaletteLayer marking the
        // start and element 1 the PsdLayerGroup; the casts throw InvalidCastException otherwise.
        PsdLayer[] groupPair = PsdLayerGroup.CreateGroupPair(groupName, isOpen, this.GetHeader(), this.Palette);
        PsdLayer[] newLayers;
        int i, j;
        ImagePaletteLayer startLayer = (ImagePaletteLayer)groupPair[0];
        PsdLayerGroup group = (PsdLayerGroup)groupPair[1];
        startLayer.SetContainer(this);
        group.SetContainer(this);
        lock (this.LayersLock)
        {
            // Existing layers after the index shift by two. For example [A, B, C] with index 1
            // becomes [A, start, group, B, C].
            newLayers = new PsdLayer[this.FetchLayers().Length + 2];
            for (i = 0; i < index; i++)
            {
                newLayers[i] = this.FetchLayers()[i];
            }

            newLayers[index] = startLayer;
            newLayers[index + 1] = group;
            for (j = index; j < this.FetchLayers().Length; j++)
            {
                newLayers[j + 2] = this.FetchLayers()[j];
            }

            // ApplyLayers is used instead of SetLayers, so the canvas and loader are not reset.
            // The pair also skips PrepareLayerList, so no background is created and
            // SetLayerDefaults does not run.
            this.ApplyLayers(newLayers);
        }

        return group;
    }

    public override void Rotate(float angle)
    {
        lock (this.ImageSyncRoot)
        {
            try
            {
                this.EnterProcessing();
                // Forwards with proportional resizing on and Color.Empty as background, inside an
                // EnterProcessing/ExitProcessing pair.
                this.Rotate(angle, true, Color.Empty);
            }
            finally
            {
                this.ExitProcessing();
            }
        }
    }

    public override void Rotate(float angle, bool resizeProportionally, Color backgroundColor)
    {
        this.VerifyNotDisposed();
        lock (this.LayersLock)
        {
            // With no layers the call does nothing. Otherwise the rotation goes to the transformer
            // when one is set, or to RotateCore.
            if (this.FetchLayers() != null && this.FetchLayers().Length != 0)
            {
                if (this.GetTransformer() != null)
                {
                    this.GetTransformer().Rotate(angle, resizeProportionally, backgroundColor);
                }
                else
                {
                    this.RotateCore(angle, resizeProportionally, backgroundColor, false);
                }

                PsdLayer[] layers = this.FetchLayers();
                // The canvas grows to fit the largest layer and never shrinks. A 100×80 header
                // with a layer rotated to 120×60 ends up at 120×80.
                int width = this._psd.GetWidth();
                int height = this._psd.GetHeight();
                foreach (PsdLayer layer in layers)
                {
                    width = layer.Width > width ? layer.Width : width;
                    height = layer.Height > height ? layer.Height : height;
                }

                this.SetCanvasSize(width, height);
            }
        }
    }

    public override void Crop(Rectangle rectangle)
    {
        this.VerifyNotDisposed();
        lock (this.ImageSyncRoot)
        lock (this.LayersLock)
        {
            if (this.FetchLayers() != null && this.FetchLayers().Length != 0)
            {
                PsdLayer layer;
                // Empty layers and groups are skipped; the continue still passes through the
                // finally block, so ExitProcessing runs for each iteration.
                for (int i = 0; i < this.FetchLayers().Length; i++)
                {
                    lock (this.ImageSyncRoot)
                    {
                        try
                        {
                            this.EnterProcessing(true);
                            layer = this.FetchLayers()[i];
                            if (layer.Bounds.IsEmpty || layer is PsdLayerGroup)
                            {
                                continue;
                            }

                            // Edges are translated by the crop origin. With rectangle (10, 20, 50,
                            // 40), a layer at left 30 and top 25 moves to left 20 and top 5.
                            layer.SetTop(layer.GetTop() - rectangle.Y);
                            layer.SetBottom(layer.GetBottom() - rectangle.Y);
                            layer.SetRight(layer.GetRight() - rectangle.X);
                            layer.SetLeft(layer.GetLeft() - rectangle.X);
                            this.OffsetLayerMask(layer, rectangle);
                            // Vector paths and the text transform are cropped while Width and
                            // Height still hold the old canvas size. SetCanvasSize runs only after
                            // the loop, so moving it earlier would change the scaler and transform
                            // centers.
                            this.CropLayerVectorPaths(layer, rectangle);
                            this.CropTextTransform(layer, rectangle);
                            ImageTransformer.ShiftElement(layer, rectangle.Location);
                        }
                        finally
                        {
                            this.ExitProcessing(true);
                        }
                    }
                }

                this.CropGlobalVectorPaths(rectangle);
                // The canvas takes the rectangle's size, for example 50×40 in the case above.
                this.SetCanvasSize(rectangle.Width, rectangle.Height);
            }
        }
    }

    public void ReplaceWithSavedCopy(PsdOptions options)
    {
        PsdImage2 copy;
        // The round trip serializes this image with the given options and reloads it, so this
        // image then holds data exactly as a saved file would produce.
        MemoryStream stream = new MemoryStream();
        try
        {
            this.Save(stream, options);
        }
        catch
        {
            stream.Dispose();
            throw;
        }

        // The stream is rewound so the container and Image.Load both read from the start of the
        // saved bytes.
        stream.Seek(0L, SeekOrigin.Begin);
        StreamContainer streamContainer = new StreamContainer(stream, 0L, true);
        copy = (PsdImage2)Image.Load(stream);
        try
        {
            lock (this.ImageSyncRoot)
            {
                try
                {
                    this.EnterProcessing(true);
                    // The new container becomes this image's source before the old layers are
                    // disposed. From here GetSyncRoot returns its SyncRoot.
                    this.SetDataStreamContainer(streamContainer);
                    if (this.FetchLayers() != null)
                    {
                        foreach (PsdLayer layer in this.FetchLayers())
                        {
                            layer.Dispose();
                        }
                    }

                    // The copy's decoder is pointed at the new container so its channel data comes
                    // from the saved bytes rather than the copy's own stream.
                    ChannelDecoder decoder = copy._compressionMethod;
                    decoder.SetSourceContainer(streamContainer);
                    // XMP is cleared first so that Initialize repopulates it only from the copy's
                    // XMP resource, if present.
                    this.XmpData = null;
                    // Passing true for checkRawData when the copy has no layers makes the
                    // decoder's loader the DataLoader. With layers, a RasterImageLoader over this
                    // image is used.
                    this.Initialize(copy._psd, copy._colorModeData, copy._imageResources, copy._lmc, decoder, copy._version, null, copy._lmc.GetLayers().Length == 0);
                    // The moved parts are detached from the copy. Its layer data is null, so its
                    // release disposes no layers and cannot clear the structures this image now
                    // uses.
                    copy._lmc = null;
                    copy._compressionMethod = null;
                    copy._imageResources = null;
                }
                finally
                {
                    this.ExitProcessing(true);
                }
            }
        }
        finally
        {
            if (copy != null)
            {
                copy.Dispose();
            }
        }
    }

    public override void Resize(int newWidth, int newHeight, ResizeType resizeType)
    {
        try
        {
            lock (this.ImageSyncRoot)
            {
                try
                {
                    this.EnterProcessing(true);
                    // With a transformer the resize is delegated. Otherwise ResizeCore runs and
                    // the source path is replaced before the image is marked modified.
                    if (this.GetTransformer() != null)
                    {
                        this.GetTransformer().Resize(newWidth, newHeight, resizeType);
                    }
                    else
                    {
                        this.ResizeCore(newWidth, newHeight, resizeType, false);
                        this.SetSourcePath(NullStubs.NullText());
                    }

                    this.SetModified(true);
                }
                finally
                {
                    this.SetModified(true);
                }
            }
        }
        finally
        {
            this.ExitProcessing(true);
        }
    }

    public override void ResizeHeightProportionally(int newHeight, ImageResizeSettings settings)
    {
        this.VerifyNotDisposed();
        lock (this.LayersLock)
        {
            if (this.FetchLayers() != null && this.FetchLayers().Length != 0)
            {
                // The canvas width starts from the header and only grows. With header width 200
                // and layers resized to 150 and 180 wide, the canvas stays 200 wide at the new
                // height.
                int width = this._psd.GetWidth();
                for (int i = 0; i < this.FetchLayers().Length; i++)
                {
                    this.FetchLayers()[i].ResizeHeightProportionally(newHeight, settings);
                    if (this.FetchLayers()[i].Width > width)
                    {
                        width = this.FetchLayers()[i].Width;
                    }
                }

                this.SetCanvasSize(width, newHeight);
            }
        }
    }

    public override void ResizeHeightProportionally(int newHeight, ResizeType resizeType)
    {
        this.VerifyNotDisposed();
        lock (this.LayersLock)
        {
            // Same per-layer scheme as the overload above, but the resize type is passed to each
            // layer.
            if (this.FetchLayers() != null && this.FetchLayers().Length != 0)
            {
                int width = this._psd.GetWidth();
                for (int i = 0; i < this.FetchLayers().Length; i++)
                {
                    this.FetchLayers()[i].ResizeHeightProportionally(newHeight, resizeType);
                    if (this.FetchLayers()[i].Width > width)
                    {
                        width = this.FetchLayers()[i].Width;
                    }
                }

                this.SetCanvasSize(width, newHeight);
            }
        }
    }

    public override void ResizeWidthProportionally(int newWidth, ImageResizeSettings settings)
    {
        this.VerifyNotDisposed();
        lock (this.LayersLock)
        {
            if (this.FetchLayers() != null && this.FetchLayers().Length != 0)
            {
                // The canvas height is the larger of the header height and every resized layer's
                // height; the width is the requested one.
                int height = this._psd.GetHeight();
                for (int i = 0; i < this.FetchLayers().Length; i++)
                {
                    this.FetchLayers()[i].ResizeWidthProportionally(newWidth, settings);
                    if (this.FetchLayers()[i].Height > height)
                    {
                        height = this.FetchLayers()[i].Height;
                    }
                }

                this.SetCanvasSize(newWidth, height);
            }
        }
    }

    public override void ResizeWidthProportionally(int newWidth, ResizeType resizeType)
    {
        this.VerifyNotDisposed();
        lock (this.LayersLock)
        {
            // Mirrors the settings-based overload with a resize type; nothing happens when there
            // are no layers.
            if (this.FetchLayers() != null && this.FetchLayers().Length != 0)
            {
                int height = this._psd.GetHeight();
                for (int i = 0; i < this.FetchLayers().Length; i++)
                {
                    this.FetchLayers()[i].ResizeWidthProportionally(newWidth, resizeType);
                    if (this.FetchLayers()[i].Height > height)
                    {
                        height = this.FetchLayers()[i].Height;
                    }
                }

                this.SetCanvasSize(newWidth, height);
            }
        }
    }

    public override void Dither(DitheringMethod ditheringMethod, int bitsCount, IColorPalette customPalette)
    {
        lock (this.ImageSyncRoot)
        {
            try
            {
                this.EnterProcessing();
                this.VerifyNotDisposed();
                lock (this.LayersLock)
                {
                    // Whole-image images take the two-argument Dither, which receives no custom
                    // palette. Otherwise each layer is dithered with the given palette.
                    if (this.IsWholeImageProcessing())
                    {
                        this.ExitProcessing();
                        this.Dither(ditheringMethod, bitsCount);
                        return;
                    }

                    foreach (PsdLayer layer in this.FetchLayers())
                    {
                        layer.Dither(ditheringMethod, bitsCount, customPalette);
                    }
                }
            }
            finally
            {
                this.ExitProcessing();
            }
        }
    }

    /// <summary>
    /// Binarizes image using Otsu technique.
    /// </summary>
    public override void BinarizeOtsu()
    {
        this.VerifyNotDisposed();
        lock (this.LayersLock)
        {
            // Indexed, duotone and layerless images use the base implementation on the composite;
            // layered images binarize each layer independently.
            if (this.IsWholeImageProcessing())
            {
                this.ExitProcessing();
                base.BinarizeOtsu();
                return;
            }

            foreach (PsdLayer pi in this.FetchLayers())
            {
                pi.BinarizeOtsu();
            }
        }
    }

    /// <summary>
    /// Performs Bradley adaptive binarization.
    /// </summary>
    /// <param name="brightnessDiff">The brightness difference.</param>
    /// <param name="windowSize">The window size.</param>
    public override void BinarizeBradley(double brightnessDiff, int windowSize)
    {
        this.VerifyNotDisposed();
        lock (this.LayersLock)
        {
            // Each layer applies its own Bradley pass with the same parameters, so the windows are
            // computed per layer, not on the composite.
            if (this.IsWholeImageProcessing())
            {
                this.ExitProcessing();
                base.BinarizeBradley(brightnessDiff, windowSize);
                return;
            }

            foreach (PsdLayer pi in this.FetchLayers())
            {
                pi.BinarizeBradley(brightnessDiff, windowSize);
            }
        }
    }

    /// <summary>
    /// Performs Bradley adaptive binarization.
    /// </summary>
    /// <param name="brightnessDiff">The brightness difference.</param>
    public override void BinarizeBradley(double brightnessDiff)
    {
        // Passes -1 as the window size for the two-argument overload to interpret.
        this.BinarizeBradley(brightnessDiff, -1);
    }

    /// <summary>
    /// Adjusts the image brightness.
    /// </summary>
    /// <param name="brightness">The brightness.</param>
    public override void AdjustBrightness(int brightness)
    {
        this.VerifyNotDisposed();
        lock (this.LayersLock)
        {
            // The whole-image path uses the base adjustment; otherwise the same brightness offset
            // goes to every layer.
            if (this.IsWholeImageProcessing())
            {
                this.ExitProcessing();
                base.AdjustBrightness(brightness);
                return;
            }

            foreach (PsdLayer pi in this.FetchLayers())
            {
                pi.AdjustBrightness(brightness);
            }
        }
    }

    /// <summary>
    /// Adjusts the image gamma. See http://en.wikipedia.org/wiki/Gamma_correction for formula.
    /// </summary>
    /// <param name="gamma">The gamma value.</param>
    public override void AdjustGamma(float gamma)
    {
        this.VerifyNotDisposed();
        lock (this.LayersLock)
        {
            // The single gamma value goes to the base implementation for whole-image images, or to
            // each layer.
            if (this.IsWholeImageProcessing())
            {
                this.ExitProcessing();
                base.AdjustGamma(gamma);
                return;
            }

            foreach (PsdLayer pi in this.FetchLayers())
            {
                pi.AdjustGamma(gamma);
            }
        }
    }

    /// <summary>
    /// Adjusts the image contrast.
    /// </summary>
    /// <param name="contrast">The contrast value.</param>
    public override void AdjustContrast(float contrast)
    {
        this.VerifyNotDisposed();
        lock (this.LayersLock)
        {
            // Contrast follows the same split: base for whole-image images, otherwise per layer.
            if (this.IsWholeImageProcessing())
            {
                this.ExitProcessing();
                base.AdjustContrast(contrast);
                return;
            }

            foreach (PsdLayer pi in this.FetchLayers())
            {
                pi.AdjustContrast(contrast);
            }
        }
    }

    /// <summary>
    /// Adjusts the image gamma for RGB channels.
    /// </summary>
    /// <param name="gammaRed">The red gamma value.</param>
    /// <param name="gammaGreen">The green gamma value.</param>
    /// <param name="gammaBlue">The blue gamma value.</param>
    public override void AdjustGamma(float gammaRed, float gammaGreen, float gammaBlue)
    {
        this.VerifyNotDisposed();
        lock (this.LayersLock)
        {
            // The three channel gammas are forwarded together to the base or to each layer.
            if (this.IsWholeImageProcessing())
            {
                this.ExitProcessing();
                base.AdjustGamma(gammaRed, gammaGreen, gammaBlue);
                return;
            }

            foreach (PsdLayer item in this.FetchLayers())
            {
                item.AdjustGamma(gammaRed, gammaGreen, gammaBlue);
            }
        }
    }

    /// <summary>
    /// Binarizes image using fixed threshold.
    /// </summary>
    /// <param name="threshold">The threshold.</param>
    public override void BinarizeFixed(byte threshold)
    {
        this.VerifyNotDisposed();
        lock (this.LayersLock)
        {
            // The threshold is applied to each layer separately when the image has layers and a
            // mode other than indexed or duotone.
            if (this.IsWholeImageProcessing())
            {
                this.ExitProcessing();
                base.BinarizeFixed(threshold);
                return;
            }

            foreach (PsdLayer pi in this.FetchLayers())
            {
                pi.BinarizeFixed(threshold);
            }
        }
    }

    /// <summary>
    /// Converts the image to grayscale colorspace.
    /// </summary>
    public override void Grayscale()
    {
        this.VerifyNotDisposed();
        lock (this.LayersLock)
        {
            // Layered images convert each layer; the whole-image path converts through the base
            // class.
            if (this.IsWholeImageProcessing())
            {
                this.ExitProcessing();
                base.Grayscale();
                return;
            }

            foreach (PsdLayer psdImage in this.FetchLayers())
            {
                psdImage.Grayscale();
            }
        }
    }

    /// <summary>
    /// Filters the image using the specified rectangle.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="options">The filter options.</param>
    public override void Filter(Rectangle rectangle, SelneNo.ImageFilters.FilterOptions.FilterOptionsBase options)
    {
        lock (this.ImageSyncRoot)
        {
            try
            {
                this.EnterProcessing();
                this.VerifyNotDisposed();
                lock (this.LayersLock)
                {
                    // The same rectangle and options are passed to every layer, in each layer's
                    // own coordinates as the layer interprets them.
                    if (this.IsWholeImageProcessing())
                    {
                        this.ExitProcessing();
                        base.Filter(rectangle, options);
                        return;
                    }

                    foreach (PsdLayer pi in this.FetchLayers())
                    {
                        pi.Filter(rectangle, options);
                    }
                }
            }
            finally
            {
                this.ExitProcessing();
            }
        }
    }

    /// <summary>
    /// Replace color in whole image.
    /// </summary>
    /// <param name="color">The color value to search.</param>
    /// <param name="colorFuzziness">The fuzziness of color that will be replaced.</param>
    /// <param name="replaceColor">Color to replace.</param>
    public override void ReplaceColor(int color, byte colorFuzziness, int replaceColor)
    {
        this.VerifyNotDisposed();
        // There is no whole-image path here: an image without layers loops over an empty array and
        // changes nothing.
        foreach (PsdLayer pi in this.GetLayers())
        {
            pi.ReplaceColor(color, colorFuzziness, replaceColor);
        }
    }

    /// <summary>
    /// Replaces the non transparent colors.
    /// </summary>
    /// <param name="color">The color to replace to.</param>
    public override void ReplaceNonTransparentColors(int color)
    {
        this.VerifyNotDisposed();
        // As with ReplaceColor, only layers are touched; a layerless composite stays unchanged.
        foreach (PsdLayer pi in this.GetLayers())
        {
            pi.ReplaceNonTransparentColors(color);
        }
    }

    /// <summary>
    /// Add layer to the specified position in layers
    /// </summary>
    /// <param name="layer">The layer.</param>
    /// <param name="position">Position to insert the layer. If position is less than zero or above the number of layers - the layer will be added to the end of the layers list.</param>
    internal void AddLayer(PsdLayer layer, int position)
    {
        // The position counts any background layer that PrepareLayerList adds to an empty image.
        this.InsertLayerCore(layer, position);
    }

    internal PsdOptions CreatePsdOptions()
    {
        // The palette is copied into the options before the header check, and the remaining fields
        // come from the header and decoder.
        PsdOptions psdOptions = new PsdOptions()
        {
            Palette = this.Palette
        };

        if (this._psd == null)
        {
            throw new NullReferenceException(StringTable.GetString(1522749693));
        }

        psdOptions.ChannelBitsCount = this._psd.GetBitsPerChannel();
        psdOptions.ChannelsCount = this._psd.GetChannelCount();
        psdOptions.ColorMode = this._psd.GetColorMode();
        psdOptions.Version = this._psd.GetVersion();
        psdOptions.CompressionMethod = this.GetCompressionMethod();
        psdOptions.ImageResources = this.GetImageResources();
        // Header version 1 maps to Psd and any other value to Psb. The version comes from the
        // header, not from _version.
        psdOptions.PsdVersion = this._psd.GetVersion() == 1 ? PsdVersion.Psd : PsdVersion.Psb;
        return psdOptions;
    }

    internal static PsdImage2 Create(PsdHeader psd, PsdDataBlock colorModeData, LayerInfoWriter imageResources, LayerData lmc, ChannelDecoder compressionMethod, IColorPalette colorPalette, int version, LoadOptions options, bool checkRawData)
    {
        return new PsdImage2(psd, colorModeData, imageResources, lmc, compressionMethod, colorPalette, version, options, checkRawData);
    }

    internal static BinaryRecord[] AppendResource(BinaryRecord[] globalImageResources, BinaryRecord value, bool replaceExisting)
    {
        // A null array throws, while the value itself may be null.
        if (globalImageResources == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522749629));
        }

        List<BinaryRecord> fixedGlobalImageResources = new List<BinaryRecord>();
        if (value != null)
        {
            foreach (BinaryRecord resource in globalImageResources)
            {
                // With replaceExisting, entries whose flags equal the value's flags are dropped
                // and the value is appended last. Flags [A, B, A] with a value of flags A give [B,
                // value]; without replacing they give [A, B, A, value].
                if (!replaceExisting || value.GetFlags() != resource.GetFlags())
                {
                    fixedGlobalImageResources.Add(resource);
                }
            }

            fixedGlobalImageResources.Add(value);
        }

        return fixedGlobalImageResources.ToArray();
    }

    internal override Image GetExportImage(ImageOptionsBase exportOptions)
    {
        // The first layer in the array is exported when layers exist; otherwise the image itself.
        if (this.GetLayers().Length != 0)
        {
            return this.GetLayers()[0];
        }

        return this;
    }

    internal void RemoveHzInfo()
    {
        if (this.GetLayerAdditionalInfo() != null)
        {
            int layerResourceIndex, sourceIndex;
            int indexOfLayerData = -1;
            // The loop does not stop at the first match, so the index kept is the last
            // PsdLayerData entry.
            for (layerResourceIndex = 0; layerResourceIndex < this.GetLayerAdditionalInfo().Length; layerResourceIndex++)
            {
                if (this.GetLayerAdditionalInfo()[layerResourceIndex] is PsdLayerData)
                {
                    indexOfLayerData = layerResourceIndex;
                }
            }

            if (indexOfLayerData != -1)
            {
                // Exactly one entry is removed: [X, data, Y] becomes [X, Y].
                ImageHeaderBase[] remainingResources = new ImageHeaderBase[this.GetLayerAdditionalInfo().Length - 1];
                int targetIndex = 0;
                for (sourceIndex = 0; sourceIndex < this.GetLayerAdditionalInfo().Length; sourceIndex++)
                {
                    if (sourceIndex != indexOfLayerData)
                    {
                        remainingResources[targetIndex++] = this.GetLayerAdditionalInfo()[sourceIndex];
                    }
                }

                this.SetLayerAdditionalInfo(remainingResources);
            }
        }
    }

    internal override void InvokeDefault(object value)
    {
        // The image and the value are handed to the shared script engine together with the
        // resource stream; the result is discarded.
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = value;
        ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }

    internal override bool InvokeBoolBridge(NeverEqualComparer comparer)
    {
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = comparer;
        // Calls the function named by the literal with this image and the comparer, and unboxes
        // the result as bool; a non-bool result throws InvalidCastException.
        return (bool)ScriptResourceLoader.GetSharedEngine().InvokeFunction(ScriptResourceLoader.GetResourceStream(), "NkiNL`5T`F", arguments);
    }

    internal void InsertLayerAt(int index, PsdLayer layer)
    {
        // Takes no lock. List.Insert throws ArgumentOutOfRangeException for an index below zero or
        // above the prepared list's count.
        List<PsdLayer> list = this.PrepareLayerList(layer);
        list.Insert(index, layer);
        this._lmc.SetLayers(list.ToArray());
    }

    internal void InsertLayerAfter(PsdLayer target, PsdLayer layer)
    {
        lock (this.ImageSyncRoot)
        {
            for (int count = this.FetchLayers().Length, i = 0; i < count; i++)
            {
                // Targets are matched by reference, and the new layer goes directly above the
                // match.
                if ((object)this.FetchLayers()[i] == (object)target)
                {
                    this.InsertLayerAt(i + 1, layer);
                    return;
                }
            }
        }

        // Reached only when no layer matched; the message joins a string-table prefix, the
        // target's name and a suffix.
        throw new PsdImageException(StringTable.GetString(1522749454) + target.GetName() + StringTable.GetString(1522678008));
    }

    protected override Image GetImage2Export(ImageOptionsBase optionsBase, Rectangle boundsRectangle, IImageExporter exporter)
    {
        return this;
    }

    protected override void ReleaseManagedResources()
    {
        if (this.FetchLayers() != null)
        {
            foreach (PsdLayer instance in this.FetchLayers())
            {
                instance.Dispose();
            }
        }

        // The decoder is cleared before ApplyLayers(null) so that no new loader is built during
        // release.
        this._compressionMethod = null;
        this.ApplyLayers(null);
        this._colorModeData = null;
        this.SetHeader(null);
        this.SetHeader(null);
        this._imageResources = null;
        this._lmc = null;
        this.ExitProcessing();
        base.ReleaseManagedResources();
    }

    protected override void SaveData(Stream stream)
    {
        lock (this.GetSyncRoot())
        {
            // The modified time is updated before either save path runs, including the verbatim
            // copy.
            if (this.UpdateModifiedDate)
            {
                this.UpdateModifiedTime();
            }

            StreamContainer streamContainer = new StreamContainer(stream);
            try
            {
                lock (streamContainer.SyncRoot)
                {
                    // When the header reports IsVerified and a source container exists, the source
                    // bytes are copied from position 0 and nothing below runs. The return still
                    // disposes the wrapper in the finally block.
                    if (this.GetHeader().IsVerified && this.DataStreamContainer != null)
                    {
                        this.DataStreamContainer.Position = 0;
                        StreamTextReader.CopyStream(this.DataStreamContainer, streamContainer);
                        return;
                    }

                    PaletteEntriesRecord paletteRecord;
                    IColorPalette cp = this.Palette;
                    // The palette resources are rewritten only when the palette's compactness
                    // differs from the value recorded at the last palette update.
                    if (cp != null && this._okColorModeDataHasCompactPalette != cp.IsCompactPalette)
                    {
                        this.UpdatePaletteResources(cp);
                    }

                    ChannelLoader channelLoader;
                    ImageLoaders.LayerProcessor layerProcessor;
                    SelneNo.Xmp.XmpPacketWrapper xmpData = this.XmpData;
                    // Current XMP replaces any resource with the same flags, so saving twice does
                    // not add duplicate XMP blocks.
                    if (xmpData != null)
                    {
                        XmpDataBlock xmpDataBlock = new XmpDataBlock();
                        xmpDataBlock.SetXmpPacket(xmpData);
                        this.SetImageResources(AppendResource(this.GetImageResources(), xmpDataBlock, true));
                    }

                    this._imageResources.TryGetResource<PaletteEntriesRecord>(out paletteRecord);
                    // A palette entries record is added only when the layer registry has entries
                    // and none exists yet; it is owned by the layer data.
                    if (this._lmc.GetLayerRegistry().GetCount() > 0 && paletteRecord == null)
                    {
                        paletteRecord = new PaletteEntriesRecord();
                        paletteRecord.Owner = this._lmc;
                        this._imageResources.AddResource(paletteRecord);
                    }

                    if (paletteRecord != null)
                    {
                        paletteRecord.ReadPaletteFromContext();
                    }

                    // The sections are written in the file's order: header, color-mode data, image
                    // resources, layer section, compression method, then the merged channel data.
                    this.GetHeader().Write(streamContainer);
                    this._colorModeData.WriteBlock(streamContainer);
                    this._imageResources.Save(streamContainer, this._version);
                    this._lmc.Save(streamContainer, this.GetHeader().GetBitsPerChannel(), cp, this.GetHeader(), -1);
                    this._compressionMethod.Write(streamContainer);

                    // The channel codec is chosen by color mode, compression method and bits per
                    // channel, and starts writing at the stream's current position.
                    channelLoader = CodecRegistry2.LoadImageData(
                        new CodecKey(this.GetHeader().GetColorMode(), this._compressionMethod.GetCompressionMethod(), this.GetHeader().GetBitsPerChannel()),
                        streamContainer,
                        streamContainer.Position,
                        this.GetHeader(),
                        this.Palette);
                    try
                    {
                        // The layer processor composites the layers into the channel loader, and
                        // LoadPartialArgb32Pixels over the full bounds drives the pixels through
                        // it.
                        layerProcessor = new ImageLoaders.LayerProcessor(this.GetLayers(), this.Bounds, this.GetHeader(), (IPartialArgb32PixelLoader)channelLoader, (IProgressSource2)this);
                        try
                        {
                            layerProcessor.Dispatch(this.GetEventSource(), this.EventComparer);
                            this.LoadPartialArgb32Pixels(this.Bounds, layerProcessor);
                            // The output length is set to the size the channel loader reports once
                            // all pixels are written.
                            streamContainer.Length = channelLoader.GetDataSize();
                        }
                        finally
                        {
                            layerProcessor.Dispose();
                        }
                    }
                    finally
                    {
                        if (channelLoader != null)
                        {
                            channelLoader.Dispose();
                        }
                    }
                }
            }
            finally
            {
                streamContainer.Dispose();
            }
        }
    }

    protected override void UpdateDimensions(int newWidth, int newHeight)
    {
        // Only the header is changed; no loader is replaced here, unlike SetCanvasSize.
        this._psd.SetWidth(newWidth);
        this._psd.SetHeight(newHeight);
    }

    protected override void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette)
    {
        // The resources and color-mode data are rebuilt for the new palette before the base class
        // is notified.
        this.UpdatePaletteResources(newPalette);
        base.OnPaletteChanged(oldPalette, newPalette);
    }

    private static string GetDefaultFontName()
    {
        // Non-POSIX platforms ask FontFactory2 for the default font name; POSIX platforms read the
        // System.Drawing default font's name.
        if (!PlatformFlags2.IsPosixPlatform())
        {
            return FontFactory2.GetInstance().GetDefaultFontName();
        }

        return System.Drawing.SystemFonts.DefaultFont.Name;
    }

    private void InsertLayerCore(PsdLayer layer, int position)
    {
        // On an empty image the list already holds a new background. Adding L at position 0 gives
        // [L, background], and at -1 it gives [background, L].
        List<PsdLayer> list = this.PrepareLayerList(layer);
        // Positions below zero or above the count append; a position equal to the count also lands
        // at the end through Insert.
        if (position < 0 || position > list.Count)
        {
            list.Add(layer);
        }
        else
        {
            list.Insert(position, layer);
        }

        this._lmc.SetLayers(list.ToArray());
    }

    private void OffsetLayerMask(PsdLayer layer, Rectangle newBounds)
    {
        lock (this.ImageSyncRoot)
        {
            try
            {
                this.EnterProcessing(true);
                ObjectHeader userMask = layer.GetLayerMask();
                if (userMask != null)
                {
                    Rectangle boundsOfUserMask = userMask.GetBounds();
                    // The mask moves by the negative crop origin. A mask at (40, 30) cropped from
                    // (10, 20) moves to (30, 10).
                    boundsOfUserMask.Offset(-newBounds.Left, -newBounds.Top);
                    userMask.SetBounds(boundsOfUserMask);
                }
            }
            finally
            {
                this.ExitProcessing(true);
            }
        }
    }

    private void CropLayerVectorPaths(PsdLayer layer, Rectangle newBounds)
    {
        lock (this.ImageSyncRoot)
        {
            try
            {
                this.EnterProcessing(true);
                // The loop runs over a clone of the resource array, so changes the scaler makes to
                // the layer's resources cannot disturb it.
                foreach (ImageHeaderBase block in (ImageHeaderBase[])layer.GetResources().Clone())
                {
                    if (block is SelneNo.FileFormats.Core.VectorPaths.IVectorPathData)
                    {
                        // The scaler gets the current canvas size, which Crop still holds at this
                        // point.
                        VectorPathScaler vectorPathScaler = new VectorPathScaler((SelneNo.FileFormats.Core.VectorPaths.IVectorPathData)block, this.Width, this.Height);
                        vectorPathScaler.Crop(newBounds);
                    }
                }
            }
            finally
            {
                this.ExitProcessing(true);
            }
        }
    }

    private void CropGlobalVectorPaths(Rectangle newBounds)
    {
        lock (this.ImageSyncRoot)
        {
            try
            {
                this.EnterProcessing(true);
                foreach (BinaryRecord resource in this.GetImageResources())
                {
                    if (resource is SelneNo.FileFormats.Core.VectorPaths.IVectorPathData)
                    {
                        // Global paths are scaled against the same pre-crop canvas size as the
                        // layer paths.
                        VectorPathScaler vectorPathScaler = new VectorPathScaler((SelneNo.FileFormats.Core.VectorPaths.IVectorPathData)resource, this.Width, this.Height);
                        vectorPathScaler.Crop(newBounds);
                    }
                }
            }
            finally
            {
                this.ExitProcessing(true);
            }
        }
    }

    private void CropTextTransform(PsdLayer layer, Rectangle newBounds)
    {
        lock (this.ImageSyncRoot)
        {
            try
            {
                this.EnterProcessing(true);
                TextLayer textLayer = layer as TextLayer;
                if (textLayer == null)
                {
                    // Non-text layers return early; the finally block still calls ExitProcessing.
                    return;
                }

                // The transform is centered on the current canvas using integer division, so a
                // 101×51 canvas centers at (50, 25).
                ImageTransform transform = new ImageTransform(this.Width / 2, this.Height / 2);
                // The crop works on a clone of the matrix, and the result is written back
                // explicitly afterwards.
                transform.SetMatrix((double[])textLayer.GetTransformMatrix().Clone());
                transform.Crop(newBounds);
                textLayer.SetTransformMatrix(transform.GetResultMatrix());
            }
            finally
            {
                this.ExitProcessing(true);
            }
        }
    }

    /// <summary>
    /// Gets the next free layer number.
    /// </summary>
    /// <returns>Layer number</returns>
    private int GetNextLayerNumber()
    {
        int layerNumber;
        // With layers this is the largest stored number plus one, for example 6 when the highest
        // is 5. Without layers it is 2, leaving 1 for the background PrepareLayerList creates.
        if (this.GetLayers().Length != 0)
        {
            layerNumber = this.GetMaxLayerNumber();
        }
        else
        {
            layerNumber = 1;
        }

        return layerNumber + 1;
    }

    private List<PsdLayer> PrepareLayerList(PsdLayer layer)
    {
        // The list copies the current array; the layer being added is not put into it here, the
        // caller does that.
        List<PsdLayer> list = new List<PsdLayer>(this._lmc.GetLayers());
        // For a layerless image a full-canvas background numbered 1 is created, and the current
        // composite pixels are copied into it so the visible image is kept.
        if (this._lmc.GetLayerCount() == 0)
        {
            PsdLayer layer0 = this.CreateBackgroundLayer(1);
            layer0.SetContainer(this);
            OffsetPixelLoader argb32PixelLoader = new OffsetPixelLoader((IArgbPixelWriter)layer0);
            this.LoadPartialArgb32Pixels(this.Bounds, argb32PixelLoader);

            list.Add(layer0);

            // Once the background exists, the data loader reads from this image's layers through a
            // RasterImageLoader.
            ImageLoaders.RasterImageLoader imageLoader = new ImageLoaders.RasterImageLoader(this);
            this.AssignDataLoader(imageLoader, default(Size?));
        }

        // Every inserted layer is attached to this image and given defaults before the caller
        // places it in the list.
        layer.SetContainer(this);
        this.SetLayerDefaults(layer);
        return list;
    }

    private PsdLayer CreateBackgroundLayer(int number)
    {
        // The background covers the whole canvas from the origin and has a fixed string-table
        // name.
        return this.CreateLayer(number, StringTable.GetString(1522695027), this.Width, this.Height, false);
    }

    private PsdLayer CreateLayer(int number, string layerName, int width, int height, bool hasColor)
    {
        return RecordBuilder.Build(number, this._lmc, layerName, new Rectangle(0, 0, width, height), hasColor);
    }

    private bool IsWholeImageProcessing()
    {
        // Indexed and duotone images, and images with no layers, are processed as a single
        // composite by the adjustment overrides.
        return this._psd.GetColorMode() == ColorModes.Indexed || this._psd.GetColorMode() == ColorModes.Duotone || this.FetchLayers().Length == 0;
    }

    private int GetMaxLayerNumber()
    {
        // Returns 2 when there is no layer data or no array, and 0 when layers exist but none
        // carry an Int32Payload.
        if (this._lmc == null || this._lmc.GetLayers() == null)
        {
            return 2;
        }

        int layerNumber = 0;
        foreach (PsdLayer layer in this._lmc.GetLayers())
        {
            if (layer.GetResources() != null)
            {
                // Only the first Int32Payload of each layer counts. Layers carrying 1, 3 and 2
                // give 3.
                foreach (ImageHeaderBase block in layer.GetResources())
                {
                    if (block is Int32Payload)
                    {
                        layerNumber = Math.Max(layerNumber, ((Int32Payload)block).GetInt32Value());
                        break;
                    }
                }
            }
        }

        return layerNumber;
    }

    private void RemoveServiceLayers()
    {
        List<PsdLayer> list = new List<PsdLayer>(this.GetLayers());
        // The list is walked backwards so that removals do not skip the entry that follows.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            PsdLayer layer = list[i];
            if (layer is PsdImageBase)
            {
                list.Remove(layer);
            }
        }

        // SetLayers runs only when something was removed, so an unchanged stack does not reset the
        // canvas and loader.
        if (this.GetLayers().Length != list.Count)
        {
            this.SetLayers(list.ToArray());
        }
    }

    private void SetCanvasSize(int width, int height)
    {
        lock (this.ImageSyncRoot)
        {
            try
            {
                this.EnterProcessing(true);
                this._psd.SetWidth(width);
                this._psd.SetHeight(height);
                // Replacing DataLoader makes later pixel reads composite the layers at the new
                // size.
                this.DataLoader = new ImageLoaders.RasterImageLoader(this);
            }
            finally
            {
                this.ExitProcessing(true);
            }
        }
    }

    private void Initialize(PsdHeader psd, PsdDataBlock colorModeData, LayerInfoWriter imageResources, LayerData lmc, ChannelDecoder compressionMethod, int version, LoadOptions options, bool checkRawData)
    {
        // All five parsed parts are required; each missing one raises ArgumentNullException.
        if (psd == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522749606));
        }

        if (colorModeData == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522749611));
        }

        if (imageResources == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522749596));
        }

        if (lmc == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522749569));
        }

        if (compressionMethod == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522749578));
        }

        this.SetHeader(psd);
        this._colorModeData = colorModeData;
        this._imageResources = imageResources;
        this._lmc = lmc;
        // The load options reach the layer data before any layer is accessed.
        this._lmc.SetLoadOptions(options);
        this._compressionMethod = compressionMethod;
        this._version = version;
        this.SetTransformer(new ImageTransformer(this));

        // Raw data use is switched off before the data loader is chosen below.
        this.UseRawData = false;

        this._containerHolder = SmartObjectManager.Create(this);

        Stream profileStream;
        int i;
        if (this._lmc.GetLayers().Length != 0)
        {
            // Every parsed layer is attached to this image before SetFirstLayer, so its container
            // check passes.
            for (i = 0; i < this._lmc.GetLayers().Length; i++)
            {
                this._lmc.GetLayers()[i].SetContainer(this);
            }

            this.SetFirstLayer(this._lmc.GetLayers()[0]);
        }

        PsdImage defaultStreamSource;
        if (this._imageResources != null && this._imageResources.Blocks != null)
        {
            RecordWithStream streamRecord;
            if (this._imageResources.TryGetResource<RecordWithStream>(out streamRecord))
            {
                profileStream = streamRecord.GetStream();
                // The embedded profile is used only when its format matches the mode: CMYK goes to
                // the secondary source and RGB to the primary, each paired with a bundled profile.
                // Grayscale goes to the alpha source while the primary gets the bundled output
                // profile.
                if (this.GetHeader().GetColorMode() == ColorModes.Cmyk && StreamUtil.IsFormatOne(profileStream))
                {
                    this._secondaryStreamSource = new StreamSource(profileStream);
                    this._primaryStreamSource = EmbeddedResources3.OpenOutputProfileSource();
                }
                else if (this.GetHeader().GetColorMode() == ColorModes.Rgb && StreamUtil.IsFormatTwo(profileStream))
                {
                    this._primaryStreamSource = new StreamSource(profileStream);
                    this._secondaryStreamSource = EmbeddedResources3.OpenInputProfileSource();
                }
                else if (this.GetHeader().GetColorMode() == ColorModes.Grayscale && StreamUtil.IsFormatThree(profileStream))
                {
                    this._alphaStreamSource = new StreamSource(profileStream);
                    this._primaryStreamSource = EmbeddedResources3.OpenOutputProfileSource();
                }
            }

            XmpDataBlock metadataSetting;
            if (this._imageResources.TryGetResource<XmpDataBlock>(out metadataSetting))
            {
                // XMP comes from the resource block. ReplaceWithSavedCopy clears XmpData first, so
                // a copy without this block leaves it null.
                this.XmpData = metadataSetting.GetXmpPacket();
            }
        }

        // The decoder's loader is built from the secondary and primary sources in that order,
        // together with the load options.
        defaultStreamSource = this._compressionMethod.CreateLoader(this._secondaryStreamSource, this._primaryStreamSource, options);
        this._rawDataRequested = false;
        if (options != null && options is ExtendedLoadOptions)
        {
            this._rawDataRequested = ((ExtendedLoadOptions)options).IsReadPalette();
        }

        // checkRawData or a raw-data request keeps the decoder's loader as DataLoader. Otherwise,
        // when a loader was produced, a RasterImageLoader over this image is used instead.
        if (checkRawData || this.IsRawDataRequested())
        {
            if (defaultStreamSource != null)
            {
                this.DataLoader = defaultStreamSource;
            }
        }
        else if (defaultStreamSource != null)
        {
            this.DataLoader = new ImageLoaders.RasterImageLoader(this);
        }

        this._metadataHelper = new ContainerItemCollection(this, this.GetLayerCollection().GetLayerRegistry());
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdImage2" /> class.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="colorType">The color mode.</param>
    /// <param name="bitPerPixel">The bits per channel.</param>
    /// <param name="channelsCount">The channels count.</param>
    /// <param name="version">The version.</param>
    /// <param name="compressionMethod">The compression method.</param>
    private void Initialize(RasterImageWrapper2 source, ColorModes colorType, short bitPerPixel, short channelsCount, int version, CompressionMethod compressionMethod)
    {
        this.UseRawData = false;

        try
        {
            lock (this.GetSyncRoot())
            {
                // The inner image's palette is checked first, because indexed and duotone modes
                // cannot be built without one.
                IColorPalette cp = source.GetInnerImage().Palette;
                if (colorType == ColorModes.Indexed || colorType == ColorModes.Duotone)
                {
                    if (cp == null)
                    {
                        throw new PsdImageException(StringTable.GetString(1522750335));
                    }
                }

                this.SetHeader(new PsdHeader());
                this.GetHeader().SetBitsPerChannel(bitPerPixel);
                this.GetHeader().SetChannelCount(channelsCount);
                this.GetHeader().SetColorMode(colorType);
                this.GetHeader().SetHeight(source.GetInnerImage().Height);
                this.GetHeader().SetWidth(source.GetInnerImage().Width);
                // Validate runs after all header fields are set, so an invalid combination throws
                // before any other part is created.
                this.GetHeader().Validate();

                this._colorModeData = new PsdDataBlock();
                if (colorType == ColorModes.Indexed || colorType == ColorModes.Duotone)
                {
                    // For indexed and duotone modes the palette is converted, and its bytes become
                    // the color-mode data; the converted palette then feeds the palette entries.
                    IIndexedPalette cpi = PaletteUtils.ConvertPalette(cp);
                    this._colorModeData.SetPayload(cpi.GetData());
                    cp = cpi;
                }

                this._imageResources = new LayerInfoWriter();
                this._imageResources.Blocks = PaletteUtils.BuildPaletteEntries(this._imageResources.Blocks, cp, version).ToArray();

                this._lmc = new LayerData();
                this._compressionMethod = new ChannelDecoder();
                this._compressionMethod.SetCompressionMethod(compressionMethod);
                this._version = version;

                // The wrapper supplies the pixels for this image until layers or a canvas reset
                // replace the loader.
                this.DataLoader = source;
                this.Palette = source.GetInnerImage().Palette;
            }
        }
        catch
        {
            // Any failure disposes the wrapper so the file, stream or image it wraps is released
            // before the exception continues.
            source.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdImage2" /> class.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="palette">The palette.</param>
    /// <param name="mode">The color mode.</param>
    /// <param name="bitPerPixel">The bits per channel.</param>
    /// <param name="channelsCount">The channels count.</param>
    /// <param name="version">The version.</param>
    /// <param name="compressionMethod">The compression method.</param>
    private void Initialize(int width, int height, IColorPalette palette, ColorModes mode, short bitPerPixel, short channelsCount, int version, CompressionMethod compressionMethod)
    {
        lock (this.GetSyncRoot())
        {
            if (mode == ColorModes.Indexed || mode == ColorModes.Duotone)
            {
                if (palette == null)
                {
                    throw new PsdImageException(StringTable.GetString(1522750335));
                }
            }

            IColorPalette cp = palette;
            this.SetHeader(new PsdHeader());
            this.GetHeader().SetBitsPerChannel(bitPerPixel);
            this.GetHeader().SetChannelCount(channelsCount);
            this.GetHeader().SetColorMode(mode);
            this.GetHeader().SetHeight(height);
            this.GetHeader().SetWidth(width);
            this.GetHeader().Validate();
            // This overload installs a transformer, so Rotate and Resize delegate to it.
            this.SetTransformer(new ImageTransformer(this));

            this._colorModeData = new PsdDataBlock();
            if (mode == ColorModes.Indexed || mode == ColorModes.Duotone)
            {
                // As in the wrapper overload, indexed and duotone palettes are converted and
                // stored in the color-mode data.
                IIndexedPalette cpi = PaletteUtils.ConvertPalette(palette);
                this._colorModeData.SetPayload(cpi.GetData());
                cp = cpi;
            }

            this._imageResources = new LayerInfoWriter();
            this._imageResources.Blocks = PaletteUtils.BuildPaletteEntries(this._imageResources.Blocks, cp, version).ToArray();

            // The image starts with empty layer data and no DataLoader of its own.
            this._lmc = new LayerData();
            this._compressionMethod = new ChannelDecoder();
            this._compressionMethod.SetCompressionMethod(compressionMethod);
            this._version = version;

            // The converted palette is installed for indexed and duotone modes, and the given
            // palette for every other mode.
            this.Palette = cp;
        }
    }

    private void UpdatePaletteResources(IColorPalette value)
    {
        IIndexedPalette convertedPalette = null;
        // A null palette leaves the compactness flag as it was and writes an empty color-mode
        // payload.
        if (value != null)
        {
            convertedPalette = PaletteUtils.ConvertPalette(value);
            this._okColorModeDataHasCompactPalette = value.IsCompactPalette;
        }

        // Palette entries are rebuilt from the current blocks and the converted palette, so
        // earlier palette entries are replaced rather than added to.
        List<BinaryRecord> fixedGlobalImageResources = PaletteUtils.BuildPaletteEntries(this._imageResources.Blocks, convertedPalette, this._version);
        byte[] arrayOfBytes = convertedPalette == null ? new byte[0] : convertedPalette.GetData();
        this._imageResources.Blocks = fixedGlobalImageResources.ToArray();
        this._colorModeData.SetPayload(arrayOfBytes);
    }

    private void SetLayerDefaults(PsdLayer layer)
    {
        int number = -1;
        string layerName;
        FillBrush fillBrush;

        Int32Payload numberRecord;
        if (layer.TryGetResource<Int32Payload>(out numberRecord))
        {
            number = numberRecord.GetInt32Value();
            // A stored number of zero or less is replaced with the next free number, so only
            // layers without the number record keep -1.
            if (number <= 0)
            {
                numberRecord.SetInt32Value(number = this.GetNextLayerNumber());
            }
        }

        TextDataRecord nameRecord;
        if (layer.TryGetResource<TextDataRecord>(out nameRecord) && string.IsNullOrEmpty(nameRecord.GetText()))
        {
            // An empty name becomes the prefix plus the number. A different string-table name is
            // used only when the number is still -1, which means the layer has no number record.
            if (number <= 0)
            {
                layerName = StringTable.GetString(1522750228);
            }
            else
            {
                layerName = StringTable.GetString(1522749454) + number.ToString();
            }

            nameRecord.SetText(layerName);
        }

        fillBrush = layer as FillBrush;
        if (fillBrush != null)
        {
            // Fill layers need a section divider in the layer additional info before they are
            // resized to the canvas.
            this.EnsureSectionDivider();
            fillBrush.ResizeToContainer();
        }

        // A layer with 0 bits per channel takes the header's depth, so new layers match the image.
        if (layer.GetImageSource().GetBitsPerChannel() == 0)
        {
            layer.GetImageSource().SetBitsPerChannel(this.GetHeader().GetBitsPerChannel());
        }
    }

    private void EnsureSectionDivider()
    {
        lock (this.ImageSyncRoot)
        {
            ImageHeaderBase[] layerResources = this.GetLayerAdditionalInfo();
            if (layerResources == null)
            {
                layerResources = new ImageHeaderBase[0];
            }

            int layerResourceIndex, searchIndex;
            RecordTable sectionDivider;
            for (searchIndex = 0; searchIndex < layerResources.Length; searchIndex++)
            {
                // Any existing RecordTable is enough; nothing is added in that case.
                sectionDivider = layerResources[searchIndex] as RecordTable;
                if (sectionDivider != null)
                {
                    return;
                }
            }

            sectionDivider = new RecordTable();
            sectionDivider.Owner = this.GetHeader();
            // A missing divider is appended last: [a, b] becomes [a, b, divider], with the header
            // as its owner.
            ImageHeaderBase[] extendedResources = new ImageHeaderBase[layerResources.Length + 1];
            for (layerResourceIndex = 0; layerResourceIndex < extendedResources.Length; layerResourceIndex++)
            {
                if (layerResourceIndex < layerResources.Length)
                {
                    extendedResources[layerResourceIndex] = layerResources[layerResourceIndex];
                }
                else
                {
                    extendedResources[layerResourceIndex] = sectionDivider;
                }
            }

            this.SetLayerAdditionalInfo(extendedResources);
        }
    }
}
