/*
 * Represents a layered PSD document built from five sections: a header, color mode data, an image
 * resource block, a layer container and a layer-and-mask block; every constructor fills them
 * through one of three Initialize overloads. Most editing members either forward the call to each
 * layer or, when the image is indexed, duotone or has no layers, fall back to the base raster
 * behavior. Adding a layer to a layerless document first turns the current composite pixels into a
 * background layer and registers a composite loader, so later pixel reads come from the layers.
 * Geometry changes finish in UpdateSize, which rewrites the header size and installs a fresh
 * composite loader. SaveData writes the five sections in order and then renders the composite
 * through tiles, or copies the source stream unchanged when the header allows a raw copy. Locking
 * uses SyncExclusiveOperation for public state, syncObj while walking or rebuilding the layer
 * array, and GetSyncLock for the name, saving and creation.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.Sources;
using ZenviNor.Xmp;

using ColorModes = ZenviNor.FileFormats.Psd.ColorModes;

[MarkedCode]
internal sealed class PsdImage4 : ImageBase3
{
    /// <summary>
    /// Lock taken while the layer array is read or rebuilt during scaling, expanding, per-layer
    /// filters, group insertion and single-layer checks; Crop, DrawTo and Paint take it inside
    /// SyncExclusiveOperation.
    /// </summary>
    private object syncObj;
    /// <summary>
    /// Lock that GetSyncLock returns only while DataStreamContainer is null; once a stream
    /// container is set, its SyncRoot is returned instead, so the object locked by GetSyncLock can
    /// change during the image's life.
    /// </summary>
    private object syncFileLayersLock;
    /// <summary>
    /// Set in the header-based Initialize from PsdLoadSettings.ReadCompositeOnly and false
    /// otherwise; when true, the layer block's own loader becomes the data loader instead of a
    /// composite loader.
    /// </summary>
    private bool compositeOnly;
    /// <summary>
    /// Built only by the header-based Initialize from the container's layer info list, so images
    /// made from a file, stream, raster image or size keep it null.
    /// </summary>
    private CompositeView compositeView;
    /// <summary>
    /// Created only in the header-based Initialize; for images created by the other Initialize
    /// overloads GetCacheSession returns null.
    /// </summary>
    private DocumentStorage cacheSession;
    /// <summary>
    /// Holds width, height, depth, channel count, color mode and version; many members read it
    /// directly without a lock, and ReleaseManagedResources sets it to null.
    /// </summary>
    private ImageSource psdHeader;
    /// <summary>
    /// Carries the palette bytes for indexed and duotone images; UpdatePalete rewrites it from the
    /// palette, or with an empty array when there is no palette.
    /// </summary>
    private ColorModeData colorModeData;
    /// <summary>
    /// Source of the resolution, global angle, ICC profile, XMP and layer section resources;
    /// SaveData writes it after the color mode data, padded with alignment.
    /// </summary>
    private ImageResources imageResourceBlock;
    /// <summary>
    /// Layer container; ReleaseManagedResources sets it to null, and ReplaceFromImage clears it on
    /// the temporary image, after which GetLayerItems returns null.
    /// </summary>
    private ItemContainer layersGroup;
    /// <summary>
    /// Layer-and-mask block that provides the compression and creates the loader that reads pixel
    /// data straight from the file sections.
    /// </summary>
    private LayerAndMaskInfo dataBlock;
    /// <summary>
    /// Passed to the resource block's WriteTo and to PaletteHelper.UpdateResources; every public
    /// constructor shown here defaults it to 6.
    /// </summary>
    private int alignment;
    /// <summary>
    /// Remembers the IsCompactPalette value used the last time UpdatePalete ran; SaveData compares
    /// it with the current palette and rewrites the palette resources when the two differ.
    /// </summary>
    private bool compactPaletteUsageFlag;
    /// <summary>
    /// May be null; GetActiveLayer then fills it with the first layer on the next read.
    /// </summary>
    private PsdImage activeLayer;
    /// <summary>
    /// Holds the RGB profile: the embedded one for RGB documents with a valid RGB profile,
    /// otherwise the default RGB profile for CMYK and grayscale documents with valid profiles of
    /// their own.
    /// </summary>
    private StreamSource primarySource;
    /// <summary>
    /// Holds the CMYK profile: the embedded one for CMYK documents, or the default CMYK profile for
    /// RGB documents; it is passed to CreateLoader before primarySource.
    /// </summary>
    private StreamSource secondarySource;
    /// <summary>
    /// Set only for grayscale documents whose embedded ICC profile passes the gray profile check.
    /// </summary>
    private StreamSource tertiarySource;
    /// <summary>
    /// Starts as the new-image file name chosen by DetemineOriginalFileName and is read and written
    /// under GetSyncLock.
    /// </summary>
    private string originalFileName;

    /// <summary>
    /// Loads a file as an 8-bit, 4-channel RGB document with alignment 6 and raw compression.
    /// </summary>
    public PsdImage4(string fileName)
        : this(fileName, ColorModes.Rgb, 8, 4, 6, PsdCompressionType.Raw)
    {
    }

    /// <summary>
    /// The file is wrapped in an ImageLoader3, and the header takes its width and height from the
    /// loaded image.
    /// </summary>
    public PsdImage4(string fileName, ColorModes colorMode, short depth, short channelsCount, int alignment, PsdCompressionType compression)
    {
        // Both lock objects must exist before Initialize runs, because Initialize takes
        // GetSyncLock, which returns syncFileLayersLock while no stream container is set.
        this.syncObj = new object();
        this.syncFileLayersLock = new object();
        this.originalFileName = DetemineOriginalFileName();
        this.Initialize(new ImageLoader3(fileName), colorMode, depth, channelsCount, alignment, compression);
    }

    /// <summary>
    /// Loads from a stream with the same RGB, 8-bit, 4-channel, alignment 6, raw defaults as the
    /// file constructor.
    /// </summary>
    public PsdImage4(Stream stream)
        : this(stream, ColorModes.Rgb, 8, 4, 6, PsdCompressionType.Raw)
    {
    }

    /// <summary>
    /// Same as the file overload, except the loader wraps the given stream.
    /// </summary>
    public PsdImage4(Stream stream, ColorModes colorMode, short depth, short channelsCount, int alignment, PsdCompressionType compression)
    {
        this.syncObj = new object();
        this.syncFileLayersLock = new object();
        this.originalFileName = DetemineOriginalFileName();
        this.Initialize(new ImageLoader3(stream), colorMode, depth, channelsCount, alignment, compression);
    }

    /// <summary>
    /// Builds a document from an existing raster image with the RGB, 8-bit, 4-channel, alignment 6,
    /// raw defaults.
    /// </summary>
    public PsdImage4(RasterImage image)
        : this(image, ColorModes.Rgb, 8, 4, 6, PsdCompressionType.Raw)
    {
    }

    /// <summary>
    /// The raster image is wrapped in an ImageLoader3, which becomes the data loader; if Initialize
    /// fails, that loader is disposed.
    /// </summary>
    public PsdImage4(RasterImage image, ColorModes colorMode, short depth, short channelsCount, int alignment, PsdCompressionType compression)
    {
        this.syncObj = new object();
        this.syncFileLayersLock = new object();
        this.originalFileName = DetemineOriginalFileName();
        this.Initialize(new ImageLoader3(image), colorMode, depth, channelsCount, alignment, compression);
    }

    /// <summary>
    /// Creates a blank RGB document with no palette and no layers; no data loader is set, so pixels
    /// exist only once layers are added.
    /// </summary>
    public PsdImage4(int width, int height)
        : this(width, height, null, ColorModes.Rgb, 8, 4, 6, PsdCompressionType.Raw)
    {
    }

    /// <summary>
    /// An indexed or duotone mode with a null palette throws from Initialize.
    /// </summary>
    public PsdImage4(int width, int height, IColorPalette palette, ColorModes colorMode, short depth, short channelsCount, int alignment, PsdCompressionType compression)
    {
        this.syncObj = new object();
        this.syncFileLayersLock = new object();
        this.originalFileName = DetemineOriginalFileName();
        this.Initialize(width, height, palette, colorMode, depth, channelsCount, alignment, compression);
    }

    /// <summary>
    /// Used only through Create, with sections already parsed; resetData selects whether the layer
    /// block's loader or a composite loader supplies the pixels.
    /// </summary>
    private PsdImage4(
        ImageSource header,
        ColorModeData colorModeData,
        ImageResources resources,
        ItemContainer container,
        LayerAndMaskInfo layerInfo,
        IColorPalette palette,
        int alignment,
        LoadOptions loadOptions,
        bool resetData)
        : base(palette)
    {
        this.syncObj = new object();
        this.syncFileLayersLock = new object();
        this.originalFileName = DetemineOriginalFileName();
        this.Initialize(header, colorModeData, resources, container, layerInfo, alignment, loadOptions, resetData);
    }

    /// <summary>
    /// Exposes the xmpData field, which the header-based Initialize fills from an XMP resource and
    /// SaveData merges back into the resources before writing.
    /// </summary>
    public override XmpPacketWrapper XmpPacket
    {
        get
        {
            lock (this.SyncExclusiveOperation)
            {
                return this.xmpData;
            }
        }

        set
        {
            lock (this.SyncExclusiveOperation)
            {
                this.xmpData = value;
            }
        }
    }

    /// <summary>
    /// Gets file type.
    /// </summary>
    /// <value>
    /// <see cref="ImageFormat"/>
    /// </value>
    public override ImageFormat FileFormat
    {
        get
        {
            return ImageFormat.Psd;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the object contains transparency.
    /// </summary>
    public override bool HasAlpha
    {
        // With layers, the header's channel count is ignored and the result depends only on
        // whether some layer reports HasInvalidChannel.
        get
        {
            PsdImage[] layers = this.GetLayerItems();

            if (layers != null && layers.Length != 0)
            {
                foreach (PsdImage layer in layers)
                {
                    if (layer.HasInvalidChannel())
                    {
                        return true;
                    }
                }

                return false;
            }

            // Without layers, extra channels beyond the color channels count as alpha: RGB with 4
            // channels, CMYK with 5 or grayscale with 2 gives true; every other color mode gives
            // false.
            if (this.psdHeader.GetColorMode() == ColorModes.Rgb && this.psdHeader.GetChannelCount() > 3)
            {
                return true;
            }

            if (this.psdHeader.GetColorMode() == ColorModes.Cmyk && this.psdHeader.GetChannelCount() > 4)
            {
                return true;
            }

            if (this.psdHeader.GetColorMode() == ColorModes.Grayscale && this.psdHeader.GetChannelCount() > 1)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Reads the ResolutionInfo resource and falls back to 72 when the resource block has none.
    /// </summary>
    public override double HorizontalResolution
    {
        get
        {
            lock (this.SyncExclusiveOperation)
            {
                ResolutionInfo resInfo;
                if (this.imageResourceBlock.TryGet<ResolutionInfo>(out resInfo))
                {
                    return resInfo.GetHorizontalResolution().ToDouble();
                }
                else
                {
                    return 72.0;
                }
            }
        }
        // Throws when no ResolutionInfo resource exists instead of creating one, so setting a
        // resolution needs a resource block that already holds one.
        set
        {
            lock (this.SyncExclusiveOperation)
            {
                ResolutionInfo resInfo;
                if (!this.imageResourceBlock.TryGet<ResolutionInfo>(out resInfo))
                {
                    throw new PsdImageException(StringTable.GetString(-933759260));
                }

                resInfo.SetHorizontalResolution(new FixedPoint(value));
            }
        }
    }

    /// <summary>
    /// Reads the vertical value from the same ResolutionInfo resource and falls back to 72 when
    /// none exists.
    /// </summary>
    public override double VerticalResolution
    {
        get
        {
            lock (this.SyncExclusiveOperation)
            {
                ResolutionInfo resInfo;
                if (this.imageResourceBlock.TryGet<ResolutionInfo>(out resInfo))
                {
                    return resInfo.GetVerticalResolution().ToDouble();
                }
                else
                {
                    return 72.0;
                }
            }
        }
        // Like the horizontal setter, stores the value as a FixedPoint and throws when the
        // resource is missing.
        set
        {
            lock (this.SyncExclusiveOperation)
            {
                ResolutionInfo resInfo;
                if (!this.imageResourceBlock.TryGet<ResolutionInfo>(out resInfo))
                {
                    throw new PsdImageException(StringTable.GetString(-933759260));
                }

                resInfo.SetVerticalResolution(new FixedPoint(value));
            }
        }
    }

    /// <summary>
    /// The profile source setters only store the value; the existing data loader is not rebuilt,
    /// and the new sources take effect the next time SetLayerItems(null) creates a loader.
    /// </summary>
    public StreamSource GetPrimarySource()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.primarySource;
        }
    }

    public void SetPrimarySource(StreamSource value)
    {
        lock (this.SyncExclusiveOperation)
        {
            this.primarySource = value;
        }
    }

    public StreamSource GetSecondarySource()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.secondarySource;
        }
    }

    public void SetSecondarySource(StreamSource value)
    {
        lock (this.SyncExclusiveOperation)
        {
            this.secondarySource = value;
        }
    }

    public StreamSource GetTertiarySource()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.tertiarySource;
        }
    }

    public void SetTertiarySource(StreamSource value)
    {
        lock (this.SyncExclusiveOperation)
        {
            this.tertiarySource = value;
        }
    }

    public ColorModes GetColorMode()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.GetHeader().GetColorMode();
        }
    }

    /// <summary>
    /// After changing the header's color mode, every ColorBalanceBase layer is removed, and
    /// SetLayers then resizes and resets the data loader.
    /// </summary>
    public void SetColorMode(ColorModes value)
    {
        lock (this.SyncExclusiveOperation)
        {
            this.GetHeader().SetColorMode(value);
            this.RemoveColorBalanceLayers();
        }
    }

    /// <summary>
    /// Compression is taken from the layer-and-mask block, not the header.
    /// </summary>
    public PsdCompressionType GetCompression()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.dataBlock.GetCompression();
        }
    }

    /// <summary>
    /// Reads the header's channel count, the same value HasAlpha checks for layerless images.
    /// </summary>
    public int GetChannelCount()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.GetHeader().GetChannelCount();
        }
    }

    public int GetDepth()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.GetHeader().GetDepth();
        }
    }

    /// <summary>
    /// Returns the resource block's array; SaveData and the XMP merge replace it through
    /// SetImageResources.
    /// </summary>
    public ImageResource2[] GetImageResources()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.imageResourceBlock.GetResources();
        }
    }

    public void SetImageResources(ImageResource2[] value)
    {
        lock (this.SyncExclusiveOperation)
        {
            this.imageResourceBlock.SetResources(value);
        }
    }

    /// <summary>
    /// Only the stored value changes; it is used the next time resources are written or palette
    /// resources are rebuilt.
    /// </summary>
    public int GetAlignment()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.alignment;
        }
    }

    public void SetAlignment(int value)
    {
        lock (this.SyncExclusiveOperation)
        {
            this.alignment = value;
        }
    }

    /// <summary>
    /// Reads the header without taking a lock.
    /// </summary>
    public override int Width
    {
        get
        {
            return this.GetHeader().GetWidth();
        }
    }

    public override int Height
    {
        get
        {
            return this.GetHeader().GetHeight();
        }
    }

    /// <summary>
    /// Multiplies channels by bits per channel and caps the result at 32: 4 channels at 8 bits give
    /// 32, and 3 channels at 16 bits give 48, reported as 32.
    /// </summary>
    public override int ColorDepth
    {
        get
        {
            lock (this.SyncExclusiveOperation)
            {
                return Math.Min(this.GetHeader().GetChannelCount() * this.GetHeader().GetDepth(), 32);
            }
        }
    }

    /// <summary>
    /// Returns whatever the container holds, or null when the container has been cleared.
    /// </summary>
    public PsdImage[] GetLayers()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.GetLayerItems();
        }
    }

    /// <summary>
    /// A non-empty array also runs UpdateSize with the current header size, which installs a new
    /// composite loader; null goes through SetLayerItems, which restores the layer block's loader.
    /// </summary>
    public void SetLayers(PsdImage[] value)
    {
        lock (this.SyncExclusiveOperation)
        {
            this.SetLayerItems(value);
            if (value != null && value.Length != 0)
            {
                this.UpdateSize(this.Width, this.Height);
            }
        }
    }

    /// <summary>
    /// Annotations live in the layer container, not in the image resource block.
    /// </summary>
    public ColorItem[] GetAnnotations()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.layersGroup.GetAnnotations();
        }
    }

    public void SetAnnotations(ColorItem[] value)
    {
        lock (this.SyncExclusiveOperation)
        {
            this.layersGroup.SetAnnotations(value);
        }
    }

    /// <summary>
    /// The global mask and its enabled flag are also stored in the layer container.
    /// </summary>
    public GlobalMaskInfo GetGlobalMask()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.layersGroup.GetGlobalMask();
        }
    }

    public bool IsGlobalMaskEnabled()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.layersGroup.IsGlobalMaskEnabled();
        }
    }

    public void SetGlobalMaskEnabled(bool value)
    {
        lock (this.SyncExclusiveOperation)
        {
            this.layersGroup.SetGlobalMaskEnabled(value);
        }
    }

    /// <summary>
    /// Picks the first layer when no active layer is set and keeps it; a document without layers
    /// throws instead of returning null.
    /// </summary>
    public PsdImage GetActiveLayer()
    {
        lock (this.SyncExclusiveOperation)
        {
            this.VerifyNotDisposed();
            if (this.activeLayer == null)
            {
                if (this.layersGroup.GetLayers().Length != 0)
                {
                    this.activeLayer = this.layersGroup.GetLayers()[0];
                }
                else
                {
                    throw new PsdImageException(StringTable.GetString(-933759298));
                }
            }

            return this.activeLayer;
        }
    }

    /// <summary>
    /// A non-null layer must report this image as its container, compared by reference; null clears
    /// the choice, so the next GetActiveLayer selects the first layer again.
    /// </summary>
    public void SetActiveLayer(PsdImage value)
    {
        lock (this.SyncExclusiveOperation)
        {
            this.VerifyNotDisposed();
            if (value != null)
            {
                if ((object)value.GetContainer() != (object)this)
                {
                    throw new PsdImageException(StringTable.GetString(-933759687));
                }
            }

            this.activeLayer = value;
        }
    }

    /// <summary>
    /// Zero or one layer counts as single; a null layer array, as after disposal, gives false.
    /// </summary>
    public bool IsSingleLayer()
    {
        lock (this.SyncExclusiveOperation)
        {
            lock (this.syncObj)
            {
                if (this.GetLayerItems() != null)
                {
                    return this.GetLayerItems().Length == 1 || this.GetLayerItems().Length == 0;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Forwarded to the header without a lock.
    /// </summary>
    public override ColorFormatKind ColorFormat
    {
        get
        {
            return this.psdHeader.GetColorFormat();
        }
    }

    /// <summary>
    /// Returns the GlobalAngleResource angle, or 90 when the resource block has none.
    /// </summary>
    public int GetRotation()
    {
        GlobalAngleResource angleResource;
        if (this.imageResourceBlock.TryGet<GlobalAngleResource>(out angleResource))
        {
            return angleResource.GetAngle();
        }

        return 90;
    }

    /// <summary>
    /// Values outside 0 to 359 throw; a valid value is stored only when a GlobalAngleResource
    /// already exists, otherwise nothing changes.
    /// </summary>
    public void SetRotation(int value)
    {
        if (value < 0 || value > 359)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(-933759500), StringTable.GetString(-933759543));
        }

        GlobalAngleResource angleResource;
        if (this.imageResourceBlock.TryGet<GlobalAngleResource>(out angleResource))
        {
            angleResource.SetAngle(value);
        }
    }

    /// <summary>
    /// Null for images not created from parsed sections.
    /// </summary>
    public CompositeView GetCompositeView()
    {
        return this.compositeView;
    }

    /// <summary>
    /// Null for images not created from parsed sections.
    /// </summary>
    public DocumentStorage GetCacheSession()
    {
        return this.cacheSession;
    }

    /// <summary>
    /// Null once the layer container has been cleared, so callers that read Length directly need
    /// the container to be set.
    /// </summary>
    internal PsdImage[] GetLayerItems()
    {
        return this.layersGroup != null ? this.layersGroup.GetLayers() : null;
    }

    /// <summary>
    /// When the container exists it receives the new array first; a null array also recreates the
    /// layer block's loader from the CMYK and RGB sources, unless the block itself has been
    /// cleared.
    /// </summary>
    internal void SetLayerItems(PsdImage[] value)
    {
        if (this.layersGroup != null)
        {
            this.layersGroup.SetLayers(value);
        }

        if (value == null)
        {
            if (this.dataBlock != null)
            {
                this.SetDataLoader(this.dataBlock.CreateLoader(this.secondarySource, this.primarySource, null));
            }
        }
    }

    /// <summary>
    /// Reports true as soon as any layer has changes; GetLayers is read again on each pass and
    /// takes the exclusive lock every time.
    /// </summary>
    internal override bool HasChildWithChanges
    {
        get
        {
            int count = this.GetLayers().Length;
            for (int i = 0; i < count; i++)
            {
                if (this.GetLayers()[i].HasChildWithChanges)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Returns the container itself, not a copy.
    /// </summary>
    internal ItemContainer GetLayerList()
    {
        lock (this.SyncExclusiveOperation)
        {
            return this.layersGroup;
        }
    }

    /// <summary>
    /// Uses GetSyncLock, so the lock taken depends on whether a stream container is set.
    /// </summary>
    internal string GetName()
    {
        lock (this.GetSyncLock())
        {
            return this.originalFileName;
        }
    }

    internal void SetName(string value)
    {
        lock (this.GetSyncLock())
        {
            this.originalFileName = value;
        }
    }

    internal ImageSource GetHeader()
    {
        return this.psdHeader;
    }

    internal void SetHeader(ImageSource value)
    {
        this.psdHeader = value;
    }

    /// <summary>
    /// Callers that lock this result before and after a stream container is assigned lock two
    /// different objects.
    /// </summary>
    internal object GetSyncLock()
    {
        object lockObj = (this.DataStreamContainer != null) ? this.DataStreamContainer.SyncRoot : this.syncFileLayersLock;
        return lockObj;
    }

    /// <summary>
    /// Reflects only the load settings passed to the header-based Initialize.
    /// </summary>
    internal bool IsCompositeOnly()
    {
        return this.compositeOnly;
    }

    /// <summary>
    /// Index -1 makes InsertLayer append at the end.
    /// </summary>
    public void AddLayer(PsdImage layer)
    {
        this.InsertLayer(layer, -1);
    }

    /// <summary>
    /// Copies the extra layer infos from anotherLayer onto layer and returns layer; it does not
    /// insert the layer into the document.
    /// </summary>
    public PsdImage AttachLayer(PsdImage layer, PsdImage anotherLayer)
    {
        anotherLayer.CopyExtraLayerInfosTo(layer);
        PsdImage result = layer;
        return result;
    }

    /// <summary>
    /// Flattens the document into one white-backed layer: renders the composite into this image,
    /// fills a new default layer with white, blends the image onto it, then disposes the old layers
    /// and keeps only the new one.
    /// </summary>
    public void InitializeLayers()
    {
        PixelWriter writer = new PixelWriter(this);
        CompositeRenderer renderer = new CompositeRenderer(this, writer);
        // Renders the current composite of this image back into its own pixels through a
        // PixelWriter before any layer is replaced.
        ImageRenderer3.Render(this.GetBounds(), renderer, null);

        // Uses the current maximum id, not the next one; no id clash remains because every old
        // layer is disposed and dropped below.
        int layerId = this.GetMaxLayerId();
        PsdImage layer = this.CreateDefaultLayer(layerId);
        layer.AttachToImage(this);
        layer.ApplyBounds(this.GetBounds());

        // White is painted first, so transparent parts of the composite end up white after the
        // blend below.
        Color color = Color.White;
        SolidFillOperation fill = new SolidFillOperation(layer, color.ToArgb());
        ImageRenderer3.Render(layer.GetBounds(), fill, null);

        // The sequence feeds the same pixels to two sinks: the image blended with Normal mode,
        // opacity 255 and no offset, and a writer into the new layer.
        IPixelSink[] sinks = new IPixelSink[]
        {
            new ImageLayerRenderer(this, this.GetBounds(), BlendModeValue.Normal, 255, default(Point), true),
            new PixelWriter(layer)
        };
        ImageSequence sequence = new ImageSequence(sinks);
        renderer = new CompositeRenderer(layer, sequence);
        ImageRenderer3.Render(this.GetBounds(), renderer, null);

        // Copies the layer array before disposing, so the loop is not affected when the layer list
        // changes.
        List<PsdImage> oldLayers = new List<PsdImage>(this.GetLayers());
        foreach (PsdImage oldLayer in oldLayers)
        {
            oldLayer.Dispose();
        }

        // SetLayers also runs UpdateSize, which installs a composite loader over the single new
        // layer.
        this.SetLayers(new PsdImage[] { layer });
        layer.SetVectorMask(LayerMaskState.Disabled);
    }

    /// <summary>
    /// Takes the next free id and names the layer with a fixed prefix plus that id, for example
    /// prefix plus 8 when the highest existing id is 7; the layer covers the whole canvas.
    /// </summary>
    public PsdImage AddNewLayer()
    {
        int layerId = this.GetNextLayerId();
        PsdImage result = this.CreateLayer(layerId, string.Concat(StringTable.GetString(-934203257), layerId.ToString()), this.Width, this.Height, false);
        this.InsertLayer(result, -1);
        return result;
    }

    /// <summary>
    /// InsertLayer runs before DrawText, so the text layer is already attached and prepared when
    /// its text is drawn.
    /// </summary>
    public EldeTix AddTextLayer(string text, Rectangle bounds)
    {
        int layerId = this.GetNextLayerId();
        EldeTix result = TextLayerFactory.Create(layerId, this.layersGroup, text, bounds);
        this.InsertLayer(result, -1);
        result.DrawText(text);
        return result;
    }

    /// <summary>
    /// Each adjustment-layer helper from here on follows one pattern: take the next free id, let
    /// AdjustmentLayerFactory build the layer from the header, then append it through InsertLayer,
    /// which adds a background layer to layerless documents.
    /// </summary>
    public ColorTableConverter AddCurvesLayer()
    {
        int layerId = this.GetNextLayerId();
        ColorTableConverter result = AdjustmentLayerFactory.CreateCurves(this.psdHeader, layerId);
        this.InsertLayer(result, -1);
        return result;
    }

    /// <summary>
    /// The three level values go to the factory unchanged.
    /// </summary>
    public GammaColorPalette AddLevelsLayer(float first, float second, float third)
    {
        int layerId = this.GetNextLayerId();
        GammaColorPalette result = AdjustmentLayerFactory.CreateLevels(this.psdHeader, layerId, first, second, third);
        this.InsertLayer(result, -1);
        return result;
    }

    /// <summary>
    /// Appended on top of the existing layers like the other adjustment layers.
    /// </summary>
    public HueSaturationFilter AddHueLayer()
    {
        int layerId = this.GetNextLayerId();
        HueSaturationFilter result = AdjustmentLayerFactory.CreateHue(this.psdHeader, layerId);
        this.InsertLayer(result, -1);
        return result;
    }

    /// <summary>
    /// Builds its layer through CreateBrightness.
    /// </summary>
    public ColorBalanceFilter AddBrightnessLayer()
    {
        int layerId = this.GetNextLayerId();
        ColorBalanceFilter result = AdjustmentLayerFactory.CreateBrightness(this.psdHeader, layerId);
        this.InsertLayer(result, -1);
        return result;
    }

    /// <summary>
    /// SetColorMode removes layers of type ColorBalanceBase, so layers of that type added here may
    /// be dropped by a later color mode change.
    /// </summary>
    public PsdColorModeConverter AddColorBalanceLayer()
    {
        int layerId = this.GetNextLayerId();
        PsdColorModeConverter result = AdjustmentLayerFactory.CreateColorBalance(this.psdHeader, layerId);
        this.InsertLayer(result, -1);
        return result;
    }

    /// <summary>
    /// The color is set before insertion, so PrepareLayer already sees the colored layer, including
    /// the bounds update for fill-style layers.
    /// </summary>
    public SolidColorLayer AddSolidColorLayer(Color color)
    {
        int layerId = this.GetNextLayerId();
        SolidColorLayer result = AdjustmentLayerFactory.CreateSolidColor(this.psdHeader, layerId);
        result.SetColor(color);
        this.InsertLayer(result, -1);
        return result;
    }

    /// <summary>
    /// Appended on top of the existing layers.
    /// </summary>
    public PsdProcessorBase AddExposureLayer()
    {
        int layerId = this.GetNextLayerId();
        PsdProcessorBase result = AdjustmentLayerFactory.CreateExposure(this.psdHeader, layerId);
        this.InsertLayer(result, -1);
        return result;
    }

    /// <summary>
    /// The two values go to the factory unchanged.
    /// </summary>
    public VibranceLayer AddVibranceLayer(int first, int second)
    {
        int layerId = this.GetNextLayerId();
        VibranceLayer result = AdjustmentLayerFactory.CreateVibrance(this.psdHeader, layerId, first, second);
        this.InsertLayer(result, -1);
        return result;
    }

    /// <summary>
    /// Appended on top of the existing layers.
    /// </summary>
    public NegativeProcessor AddInvertLayer()
    {
        int layerId = this.GetNextLayerId();
        NegativeProcessor result = AdjustmentLayerFactory.CreateInvert(this.psdHeader, layerId);
        this.InsertLayer(result, -1);
        return result;
    }

    /// <summary>
    /// Appended on top of the existing layers.
    /// </summary>
    public GrayscaleAdjustment AddPosterizeLayer()
    {
        int layerId = this.GetNextLayerId();
        GrayscaleAdjustment result = AdjustmentLayerFactory.CreatePosterize(this.psdHeader, layerId);
        this.InsertLayer(result, -1);
        return result;
    }

    /// <summary>
    /// Index may equal the layer count, meaning after the last layer; this path sets the array
    /// directly, so it skips PrepareLayer and adds no background layer to an empty document.
    /// </summary>
    public LayerGroup InsertLayerPair(string name, int index, bool flag)
    {
        if (index < 0 || index > this.layersGroup.GetLayers().Length)
        {
            throw new PsdImageException(StringTable.GetString(-933816008));
        }

        // The factory returns the closing layer first and the group layer second; the casts rely
        // on that order.
        PsdImage[] pair = LayerGroup.CreateLayerPair(name, flag, this.GetHeader(), this.GetPalette());
        PaletteEntryLayer closingLayer = (PaletteEntryLayer)pair[0];
        LayerGroup groupLayer = (LayerGroup)pair[1];
        closingLayer.AttachToImage(this);
        groupLayer.AttachToImage(this);

        lock (this.syncObj)
        {
            // Two slots are added: with layers L0, L1, L2 and index 1 the result is L0, closing,
            // group, L1, L2, so the closing layer sits below its group layer.
            PsdImage[] layers = new PsdImage[this.GetLayerItems().Length + 2];
            for (int i = 0; i < index; i++)
            {
                layers[i] = this.GetLayerItems()[i];
            }

            layers[index] = closingLayer;
            layers[index + 1] = groupLayer;

            for (int i = index; i < this.GetLayerItems().Length; i++)
            {
                layers[i + 2] = this.GetLayerItems()[i];
            }

            this.SetLayerItems(layers);
        }

        return groupLayer;
    }

    /// <summary>
    /// Brackets the scale with WaitSyncOperation and ReleaseSyncOperation under the exclusive lock,
    /// filling exposed areas with Color.Empty.
    /// </summary>
    public override void Scale(float factor)
    {
        lock (this.SyncExclusiveOperation)
        {
            try
            {
                this.WaitSyncOperation();
                this.Scale(factor, true, Color.Empty);
            }
            finally
            {
                this.ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Does nothing when there are no layers; the header's size is not scaled by this method
    /// itself.
    /// </summary>
    public override void Scale(float factor, bool fillColor, Color color)
    {
        this.VerifyNotDisposed();
        lock (this.syncObj)
        {
            if (this.GetLayerItems() != null && this.GetLayerItems().Length != 0)
            {
                if (this.GetTransformHandler() != null)
                {
                    this.GetTransformHandler().Scale(factor, fillColor, color);
                }
                else
                {
                    this.ScaleCore(factor, fillColor, color, false);
                }

                // The new size is the larger of the header's current size and each layer's size: a
                // 100-pixel-wide header with layers 150 and 120 wide becomes 150 wide.
                PsdImage[] layers = this.GetLayerItems();
                int width = this.psdHeader.GetWidth();
                int height = this.psdHeader.GetHeight();
                foreach (PsdImage layer in layers)
                {
                    width = layer.GetWidth() > width ? layer.GetWidth() : width;
                    height = layer.GetHeight() > height ? layer.GetHeight() : height;
                }

                this.UpdateSize(width, height);
            }
        }
    }

    /// <summary>
    /// Shifts every non-empty, non-group layer by the crop origin, then crops the document's path
    /// resources and sets the canvas to the rectangle's size; a layerless document is left
    /// unchanged.
    /// </summary>
    public override void Crop(Rectangle rectangle)
    {
        this.VerifyNotDisposed();
        lock (this.SyncExclusiveOperation)
        lock (this.syncObj)
        {
            if (this.GetLayerItems() != null && this.GetLayerItems().Length != 0)
            {
                for (int i = 0; i < this.GetLayerItems().Length; i++)
                {
                    // Re-entering the exclusive lock already held by this thread is allowed by
                    // Monitor and only brackets each layer with its own wait and release.
                    lock (this.SyncExclusiveOperation)
                    {
                        try
                        {
                            this.WaitSyncOperation(true);
                            PsdImage layer = this.GetLayerItems()[i];
                            // Group layers and layers with empty bounds keep their coordinates and
                            // data.
                            if (layer.GetBounds().IsEmpty || layer is LayerGroup)
                            {
                                continue;
                            }

                            // All four edges move by the crop origin: a layer with left 50 and top
                            // 30 cropped at X 20, Y 10 ends with left 30 and top 20.
                            layer.SetTop(layer.GetTop() - rectangle.Y);
                            layer.SetBottom(layer.GetBottom() - rectangle.Y);
                            layer.SetRight(layer.GetRight() - rectangle.X);
                            layer.SetLeft(layer.GetLeft() - rectangle.X);
                            // The helpers run before UpdateSize, so those reading Width and Height
                            // see the canvas size from before the crop.
                            this.CropImageData(layer, rectangle);
                            this.CropLayerResources(layer, rectangle);
                            this.CropTextTransform(layer, rectangle);
                            TransformHandler.OffsetLayer(layer, rectangle.Location);
                        }
                        finally
                        {
                            this.ReleaseSyncOperation(true);
                        }
                    }
                }

                // Document-level path resources are cropped once, after all layers.
                this.CropImageResources(rectangle);
                this.UpdateSize(rectangle.Width, rectangle.Height);
            }
        }
    }

    /// <summary>
    /// Rebuilds this image from its own output: saves with the given options into memory, reloads
    /// that data as a new image, then takes over the reloaded sections and uses the memory stream
    /// as the data source.
    /// </summary>
    public void ReplaceFromImage(DataContainer options)
    {
        PsdImage4 newImage;
        MemoryStream memoryStream = new MemoryStream();
        try
        {
            // The cast requires the options to be a ParentFrame; if saving fails, the memory
            // stream is disposed before the exception propagates.
            this.SaveAs(memoryStream, (ParentFrame)options);
        }
        catch
        {
            memoryStream.Dispose();
            throw;
        }

        // Rewinds so the reload reads from the start of the saved data.
        memoryStream.Seek(0L, SeekOrigin.Begin);
        StreamContainer container = new StreamContainer(memoryStream, 0L, true);
        newImage = (PsdImage4)ExportImage.Load(memoryStream);
        try
        {
            lock (this.SyncExclusiveOperation)
            {
                try
                {
                    this.WaitSyncOperation(true);
                    // The memory stream becomes this image's data source, which also changes the
                    // lock that GetSyncLock returns.
                    this.DataStreamContainer = container;

                    if (this.GetLayerItems() != null)
                    {
                        // The old layers are disposed because the container from the reloaded
                        // image replaces them.
                        foreach (PsdImage layer in this.GetLayerItems())
                        {
                            layer.Dispose();
                        }
                    }

                    LayerAndMaskInfo layerInfo = newImage.dataBlock;
                    layerInfo.SetContainer(container);
                    // Clearing xmpData lets Initialize fill it again from the reloaded resources,
                    // or leave it null when they have no XMP.
                    this.xmpData = null;
                    // resetData is true when the reloaded image has no layers, so its layer
                    // block's loader supplies the pixels instead of a composite loader.
                    this.Initialize(newImage.psdHeader, newImage.colorModeData, newImage.imageResourceBlock, newImage.layersGroup, layerInfo, newImage.alignment, null, newImage.layersGroup.GetLayers().Length == 0);
                    // ReleaseManagedResources disposes whatever GetLayerItems returns; clearing
                    // these fields on the temporary image keeps its disposal from touching the
                    // sections now owned by this image.
                    newImage.layersGroup = null;
                    newImage.dataBlock = null;
                    newImage.imageResourceBlock = null;
                }
                finally
                {
                    this.ReleaseSyncOperation(true);
                }
            }
        }
        finally
        {
            if (newImage != null)
            {
                ((IDisposable)newImage).Dispose();
            }
        }
    }

    /// <summary>
    /// Uses the transform handler when one is set, otherwise ResizeCanvasCore; the image is marked
    /// modified even when resizing throws, and ReleaseSyncOperation runs in the outermost finally.
    /// </summary>
    public override void ResizeCanvas(int width, int height, InterpolationMode2 mode)
    {
        try
        {
            lock (this.SyncExclusiveOperation)
            {
                try
                {
                    this.WaitSyncOperation(true);
                    if (this.GetTransformHandler() != null)
                    {
                        this.GetTransformHandler().ResizeCanvas(width, height, mode);
                    }
                    else
                    {
                        this.ResizeCanvasCore(width, height, mode, false);
                    }

                    this.MarkModified(true);
                }
                finally
                {
                    this.MarkModified(true);
                }
            }
        }
        finally
        {
            this.ReleaseSyncOperation(true);
        }
    }

    /// <summary>
    /// Each layer expands first, then the width is taken as the larger of the header width and each
    /// layer's new width.
    /// </summary>
    public override void ExpandWidth(int size, BrushStyle style)
    {
        this.VerifyNotDisposed();
        lock (this.syncObj)
        {
            if (this.GetLayerItems() != null && this.GetLayerItems().Length != 0)
            {
                int width = this.psdHeader.GetWidth();
                for (int i = 0; i < this.GetLayerItems().Length; i++)
                {
                    this.GetLayerItems()[i].ApplyExpandWidth(size, style);
                    if (this.GetLayerItems()[i].GetWidth() > width)
                    {
                        width = this.GetLayerItems()[i].GetWidth();
                    }
                }

                this.UpdateSize(width, size);
            }
        }
    }

    /// <summary>
    /// Same width computation as the brush-style overload, using an interpolation mode for the
    /// layers.
    /// </summary>
    public override void ExpandWidth(int size, InterpolationMode2 mode)
    {
        this.VerifyNotDisposed();
        lock (this.syncObj)
        {
            if (this.GetLayerItems() != null && this.GetLayerItems().Length != 0)
            {
                int width = this.psdHeader.GetWidth();
                for (int i = 0; i < this.GetLayerItems().Length; i++)
                {
                    this.GetLayerItems()[i].ApplyExpandWidth(size, mode);
                    if (this.GetLayerItems()[i].GetWidth() > width)
                    {
                        width = this.GetLayerItems()[i].GetWidth();
                    }
                }

                this.UpdateSize(width, size);
            }
        }
    }

    /// <summary>
    /// Each layer expands first, then the height is taken as the larger of the header height and
    /// each layer's new height.
    /// </summary>
    public override void ExpandHeight(int size, BrushStyle style)
    {
        this.VerifyNotDisposed();
        lock (this.syncObj)
        {
            if (this.GetLayerItems() != null && this.GetLayerItems().Length != 0)
            {
                int height = this.psdHeader.GetHeight();
                for (int i = 0; i < this.GetLayerItems().Length; i++)
                {
                    this.GetLayerItems()[i].ApplyExpandHeight(size, style);
                    if (this.GetLayerItems()[i].GetHeight() > height)
                    {
                        height = this.GetLayerItems()[i].GetHeight();
                    }
                }

                this.UpdateSize(size, height);
            }
        }
    }

    /// <summary>
    /// Same height computation as the brush-style overload, using an interpolation mode for the
    /// layers.
    /// </summary>
    public override void ExpandHeight(int size, InterpolationMode2 mode)
    {
        this.VerifyNotDisposed();
        lock (this.syncObj)
        {
            if (this.GetLayerItems() != null && this.GetLayerItems().Length != 0)
            {
                int height = this.psdHeader.GetHeight();
                for (int i = 0; i < this.GetLayerItems().Length; i++)
                {
                    this.GetLayerItems()[i].ApplyExpandHeight(size, mode);
                    if (this.GetLayerItems()[i].GetHeight() > height)
                    {
                        height = this.GetLayerItems()[i].GetHeight();
                    }
                }

                this.UpdateSize(size, height);
            }
        }
    }

    /// <summary>
    /// Flat images write their own pixels; otherwise every layer writes into the same buffer in
    /// array order with the given palette.
    /// </summary>
    public override void DrawTo(ArgbPixelData pixels, int offset, IColorPalette palette)
    {
        lock (this.SyncExclusiveOperation)
        {
            try
            {
                this.WaitSyncOperation();
                this.VerifyNotDisposed();
                lock (this.syncObj)
                {
                    if (this.IsFlatImage())
                    {
                        this.ReleaseSyncOperation();
                        this.WritePixels(pixels, offset);
                        return;
                    }

                    PsdImage[] layers = this.GetLayerItems();
                    for (int i = 0; i < layers.Length; i++)
                    {
                        layers[i].WritePixels(pixels, offset, palette);
                    }
                }
            }
            finally
            {
                this.ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Like the filters below, a flat image is handled by the base class and a layered one by
    /// calling the operation on every layer; the per-layer calls are made while holding syncObj.
    /// </summary>
    public override void Invalidate()
    {
        this.VerifyNotDisposed();
        lock (this.syncObj)
        {
            if (this.IsFlatImage())
            {
                this.ReleaseSyncOperation();
                base.Invalidate();
                return;
            }

            PsdImage[] layers = this.GetLayerItems();
            for (int i = 0; i < layers.Length; i++)
            {
                layers[i].Invalidate();
            }
        }
    }

    /// <summary>
    /// Layers rotate one by one with the same angle and option, so each layer applies the angle on
    /// its own.
    /// </summary>
    public override void Rotate(double angle, int option)
    {
        this.VerifyNotDisposed();
        lock (this.syncObj)
        {
            if (this.IsFlatImage())
            {
                this.ReleaseSyncOperation();
                base.Rotate(angle, option);
                return;
            }

            PsdImage[] layers = this.GetLayerItems();
            for (int i = 0; i < layers.Length; i++)
            {
                layers[i].Rotate(angle, option);
            }
        }
    }

    /// <summary>
    /// Passes -1 as the option.
    /// </summary>
    public override void Rotate(double angle)
    {
        this.Rotate(angle, -1);
    }

    /// <summary>
    /// A layered image forwards the frame index to every layer.
    /// </summary>
    public override void SetFrameIndex(int index)
    {
        this.VerifyNotDisposed();
        lock (this.syncObj)
        {
            if (this.IsFlatImage())
            {
                this.ReleaseSyncOperation();
                base.SetFrameIndex(index);
                return;
            }

            PsdImage[] layers = this.GetLayerItems();
            foreach (PsdImage layer in layers)
            {
                layer.SetFrameIndex(index);
            }
        }
    }

    /// <summary>
    /// A layered image applies the same gamma to every layer.
    /// </summary>
    public override void Gamma(float gamma)
    {
        this.VerifyNotDisposed();
        lock (this.syncObj)
        {
            if (this.IsFlatImage())
            {
                this.ReleaseSyncOperation();
                base.Gamma(gamma);
                return;
            }

            PsdImage[] layers = this.GetLayerItems();
            foreach (PsdImage layer in layers)
            {
                layer.Gamma(gamma);
            }
        }
    }

    /// <summary>
    /// A layered image applies the same contrast to every layer.
    /// </summary>
    public override void Contrast(float contrast)
    {
        this.VerifyNotDisposed();
        lock (this.syncObj)
        {
            if (this.IsFlatImage())
            {
                this.ReleaseSyncOperation();
                base.Contrast(contrast);
                return;
            }

            PsdImage[] layers = this.GetLayerItems();
            foreach (PsdImage layer in layers)
            {
                layer.Contrast(contrast);
            }
        }
    }

    /// <summary>
    /// A layered image applies the per-channel gamma to every layer.
    /// </summary>
    public override void Gamma(float red, float green, float blue)
    {
        this.VerifyNotDisposed();
        lock (this.syncObj)
        {
            if (this.IsFlatImage())
            {
                this.ReleaseSyncOperation();
                base.Gamma(red, green, blue);
                return;
            }

            PsdImage[] layers = this.GetLayerItems();
            foreach (PsdImage layer in layers)
            {
                layer.Gamma(red, green, blue);
            }
        }
    }

    /// <summary>
    /// A layered image blurs every layer by the same amount.
    /// </summary>
    public override void Blur(byte amount)
    {
        this.VerifyNotDisposed();
        lock (this.syncObj)
        {
            if (this.IsFlatImage())
            {
                this.ReleaseSyncOperation();
                base.Blur(amount);
                return;
            }

            PsdImage[] layers = this.GetLayerItems();
            foreach (PsdImage layer in layers)
            {
                layer.Blur(amount);
            }
        }
    }

    /// <summary>
    /// A layered image normalizes every layer separately.
    /// </summary>
    public override void Normalize()
    {
        this.VerifyNotDisposed();
        lock (this.syncObj)
        {
            if (this.IsFlatImage())
            {
                this.ReleaseSyncOperation();
                base.Normalize();
                return;
            }

            PsdImage[] layers = this.GetLayerItems();
            foreach (PsdImage layer in layers)
            {
                layer.Normalize();
            }
        }
    }

    /// <summary>
    /// Unlike the filters above, this runs under the exclusive lock with a wait and release around
    /// the painting.
    /// </summary>
    public override void Paint(Rectangle rectangle, FillStyle style)
    {
        lock (this.SyncExclusiveOperation)
        {
            try
            {
                this.WaitSyncOperation();
                this.VerifyNotDisposed();
                lock (this.syncObj)
                {
                    if (this.IsFlatImage())
                    {
                        this.ReleaseSyncOperation();
                        base.Paint(rectangle, style);
                        return;
                    }

                    PsdImage[] layers = this.GetLayerItems();
                    foreach (PsdImage layer in layers)
                    {
                        layer.Paint(rectangle, style);
                    }
                }
            }
            finally
            {
                this.ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Forwards to every layer without the flat-image check, so a layerless document is left
    /// unchanged.
    /// </summary>
    public override void Stamp(int first, byte value, int second)
    {
        this.VerifyNotDisposed();
        PsdImage[] layers = this.GetLayers();
        foreach (PsdImage layer in layers)
        {
            layer.ApplyStamp(first, value, second);
        }
    }

    /// <summary>
    /// Forwards to every layer; with no layers nothing happens.
    /// </summary>
    public override void SetQuality(int quality)
    {
        this.VerifyNotDisposed();
        PsdImage[] layers = this.GetLayers();
        foreach (PsdImage layer in layers)
        {
            layer.ApplyQuality(quality);
        }
    }

    /// <summary>
    /// Goes through InsertLayer, so an out-of-range index appends.
    /// </summary>
    internal void AddLayerAt(PsdImage layer, int index)
    {
        this.InsertLayer(layer, index);
    }

    /// <summary>
    /// The palette is copied before the header check, so a missing header throws a
    /// NullReferenceException after the palette is set; header version 1 maps to PSD and any other
    /// value to PSB.
    /// </summary>
    internal DataContainer GetExportOptions()
    {
        DataContainer options = new DataContainer();
        options.SetPalette(this.GetPalette());
        if (this.psdHeader == null)
        {
            throw new NullReferenceException(StringTable.GetString(-933759559));
        }

        options.SetDepth(this.psdHeader.GetDepth());
        options.SetChannelCount(this.psdHeader.GetChannelCount());
        options.SetColorMode(this.psdHeader.GetColorMode());
        options.SetVersion(this.psdHeader.GetVersion());
        options.SetCompression(this.GetCompression());
        options.SetResources(this.GetImageResources());
        options.SetFileVersion(this.psdHeader.GetVersion() == 1 ? FileVersionKind.Psd : FileVersionKind.Psb);
        return options;
    }

    internal static PsdImage4 Create(ImageSource header, ColorModeData colorModeData, ImageResources resources, ItemContainer container, LayerAndMaskInfo layerInfo, IColorPalette palette, int alignment, LoadOptions loadOptions, bool resetData)
    {
        PsdImage4 result = new PsdImage4(header, colorModeData, resources, container, layerInfo, palette, alignment, loadOptions, resetData);
        return result;
    }

    /// <summary>
    /// With replaceSameKind, existing resources with the same id as the new one are dropped and the
    /// new one goes last: ids 1, 2, 3 merged with a new 2 give 1, 3, 2; without it the new resource
    /// is simply appended.
    /// </summary>
    internal static ImageResource2[] MergeImageResources(ImageResource2[] resources, ImageResource2 resource, bool replaceSameKind)
    {
        if (resources == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933759879));
        }

        List<ImageResource2> result = new List<ImageResource2>();
        if (resource != null)
        {
            foreach (ImageResource2 item in resources)
            {
                if (replaceSameKind && resource.GetId() == item.GetId())
                {
                    continue;
                }

                result.Add(item);
            }

            result.Add(resource);
        }

        return result.ToArray();
    }

    /// <summary>
    /// Returns the first layer, or the image itself when there are no layers.
    /// </summary>
    internal override ExportImage GetPrimaryLayer()
    {
        if (this.GetLayers().Length != 0)
        {
            return this.GetLayers()[0];
        }

        return this;
    }

    /// <summary>
    /// Removes only the last LinkedAnnotation found: annotations A, L1, B, L2 become A, L1, B; a
    /// list without one is left unchanged.
    /// </summary>
    internal void RemoveAnnotationOfKind()
    {
        if (this.GetAnnotations() != null)
        {
            int foundIndex = -1;
            for (int i = 0; i < this.GetAnnotations().Length; i++)
            {
                if (this.GetAnnotations()[i] is LinkedAnnotation)
                {
                    foundIndex = i;
                }
            }

            if (foundIndex != -1)
            {
                ColorItem[] annotations = new ColorItem[this.GetAnnotations().Length - 1];
                int target = 0;
                for (int i = 0; i < this.GetAnnotations().Length; i++)
                {
                    if (i != foundIndex)
                    {
                        annotations[target++] = this.GetAnnotations()[i];
                    }
                }

                this.SetAnnotations(annotations);
            }
        }
    }

    /// <summary>
    /// Layers are visited first, in array order, and the image itself last.
    /// </summary>
    internal override void Accept(object visitor)
    {
        foreach (PsdImage layer in this.GetLayers())
        {
            layer.Accept(visitor);
        }

        base.Accept(visitor);
    }

    /// <summary>
    /// The index refers to the list after PrepareLayerList has possibly added a background layer;
    /// List.Insert throws for an index beyond the count.
    /// </summary>
    internal void InsertLayerAt(int index, PsdImage layer)
    {
        List<PsdImage> layers = this.PrepareLayerList(layer);
        layers.Insert(index, layer);
        this.layersGroup.SetLayers(layers.ToArray());
    }

    /// <summary>
    /// Finds the existing layer by reference and inserts the new one directly above it; if it is
    /// not found, the exclusive lock is released before the exception is thrown.
    /// </summary>
    internal void InsertLayerAfter(PsdImage existingLayer, PsdImage layer)
    {
        lock (this.SyncExclusiveOperation)
        {
            int count = this.GetLayerItems().Length;
            for (int i = 0; i < count; i++)
            {
                PsdImage current = this.GetLayerItems()[i];
                if ((object)current == (object)existingLayer)
                {
                    this.InsertLayerAt(i + 1, layer);
                    return;
                }
            }
        }

        // The message joins the fixed layer prefix, the layer's display name and a suffix.
        throw new PsdImageException(string.Concat(StringTable.GetString(-934203257), existingLayer.GetDisplayName(), StringTable.GetString(-933759886)));
    }

    protected override ExportImage Duplicate(ParentFrame frame, Rectangle bounds, CloneOptions options)
    {
        return this;
    }

    /// <summary>
    /// dataBlock is cleared before SetLayerItems(null), so that call empties the container without
    /// creating a new loader; the container field itself is cleared last.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (this.GetLayerItems() != null)
        {
            foreach (PsdImage layer in this.GetLayerItems())
            {
                layer.Dispose();
            }
        }

        this.dataBlock = null;
        this.SetLayerItems(null);
        this.colorModeData = null;
        this.SetHeader(null);
        this.SetHeader(null);
        this.imageResourceBlock = null;
        this.layersGroup = null;

        this.ReleaseSyncOperation();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Loads pending data before writing, then writes either a raw copy of the source stream or a
    /// freshly rebuilt file.
    /// </summary>
    protected override void SaveData(Stream stream)
    {
        lock (this.GetSyncLock())
        {
            this.EnsureDataLoaded();
            StreamContainer newContainer = new StreamContainer(stream);
            try
            {
                lock (newContainer.SyncRoot)
                {
                    LayerSectionResource sectionResource;
                    IColorPalette palette;
                    ChannelWriter writer;
                    RenderKit.TileProcessor processor;
                    XmpResource xmpResource;

                    // A raw copy needs both the header's permission and a source stream container;
                    // otherwise the file is rebuilt below.
                    if (this.GetHeader().CanCopyRaw())
                    {
                        if (this.DataStreamContainer != null)
                        {
                            this.DataStreamContainer.Position = 0L;
                            StreamHelper.Copy(this.DataStreamContainer, newContainer);
                            return;
                        }
                    }

                    // Resynchronizes the palette resources and color mode data when the
                    // compact-palette setting changed since they were last written.
                    palette = this.GetPalette();
                    if (palette != null)
                    {
                        if (this.compactPaletteUsageFlag != palette.IsCompactPalette)
                        {
                            this.UpdatePalete(palette);
                        }
                    }

                    // The XMP packet replaces any earlier XMP resource with the same id before the
                    // resources are written.
                    if (this.xmpData != null)
                    {
                        xmpResource = new XmpResource();
                        xmpResource.SetPacket(this.xmpData);
                        this.SetImageResources(MergeImageResources(this.GetImageResources(), xmpResource, true));
                    }

                    // A layer section resource is created and added only when the container has
                    // layer infos and the block has none; an existing or new one is updated before
                    // writing.
                    this.imageResourceBlock.TryGet<LayerSectionResource>(out sectionResource);
                    if (this.layersGroup.GetLayerInfoList().GetCount() > 0 && sectionResource == null)
                    {
                        sectionResource = new LayerSectionResource();
                        sectionResource.Load(this.layersGroup);
                        this.imageResourceBlock.Add(sectionResource);
                    }

                    if (sectionResource != null)
                    {
                        sectionResource.Update();
                    }

                    // Section order follows the PSD layout: header, color mode data, image
                    // resources, layer container, then the layer-and-mask block.
                    this.GetHeader().WriteTo(newContainer);
                    this.colorModeData.WriteTo(newContainer);
                    this.imageResourceBlock.WriteTo(newContainer, this.alignment);
                    this.layersGroup.WriteTo(newContainer, this.GetHeader().GetDepth(), palette, this.GetHeader(), -1);
                    this.dataBlock.WriteTo(newContainer);

                    // The channel writer starts at the current stream position, right after the
                    // layer-and-mask block, and encodes with the header's color mode and depth and
                    // the block's compression.
                    PixelEncodingInfo encoding = new PixelEncodingInfo(this.GetHeader().GetColorMode(), this.dataBlock.GetCompression(), this.GetHeader().GetDepth());
                    writer = ChannelWriterFactory.Create(encoding, newContainer, newContainer.Position, this.GetHeader(), this.GetPalette());
                    try
                    {
                        // The tile processor renders the layers over the full bounds into the
                        // writer; the stream is then cut to the length the writer reports.
                        processor = new RenderKit.TileProcessor(this.GetLayers(), this.GetBounds(), this.GetHeader(), writer, this);
                        try
                        {
                            processor.SetOptions(this.GetRenderOptions());
                            this.ProcessTiles(this.GetBounds(), processor);
                            newContainer.Length = writer.GetLength();
                        }
                        finally
                        {
                            ((IDisposable)processor).Dispose();
                        }
                    }
                    finally
                    {
                        if (writer != null)
                        {
                            writer.Dispose();
                        }
                    }
                }
            }
            finally
            {
                ((IDisposable)newContainer).Dispose();
            }
        }
    }

    /// <summary>
    /// Changes only the header size; unlike UpdateSize it leaves the data loader as it is.
    /// </summary>
    protected override void SetDimensions(int width, int height)
    {
        this.psdHeader.SetWidth(width);
        this.psdHeader.SetHeight(height);
    }

    /// <summary>
    /// Rewrites palette resources and color mode data before the base class reacts to the change.
    /// </summary>
    protected override void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette)
    {
        this.UpdatePalete(newPalette);
        base.OnPaletteChanged(oldPalette, newPalette);
    }

    /// <summary>
    /// A non-zero localization mode takes the new-image file name from ColorPalettes, otherwise
    /// from DefaultColors.
    /// </summary>
    private static string DetemineOriginalFileName()
    {
        bool isLocalizationEnabled = (int)RuntimeFlags.GetLocalizationMode() != 0;
        string result;
        if (isLocalizationEnabled)
        {
            result = ColorPalettes.GetInstance().GetNewImageFileName();
        }
        else
        {
            result = DefaultColors.GetInstance().GetNewImageFileName();
        }

        return result;
    }

    /// <summary>
    /// An index below zero or beyond the count appends: with three layers, index 5 or -1 adds at
    /// position 3, while index 1 inserts before the second layer.
    /// </summary>
    private void InsertLayer(PsdImage layer, int index)
    {
        List<PsdImage> layers = this.PrepareLayerList(layer);
        if (index < 0 || index > layers.Count)
        {
            layers.Add(layer);
        }
        else
        {
            layers.Insert(index, layer);
        }

        this.layersGroup.SetLayers(layers.ToArray());
    }

    /// <summary>
    /// Moves the layer's image data bounds by the negated crop origin; their size stays the same.
    /// </summary>
    private void CropImageData(PsdImage layer, Rectangle rectangle)
    {
        lock (this.SyncExclusiveOperation)
        {
            try
            {
                this.WaitSyncOperation(true);
                ColorUtil imageData = layer.GetImageData();
                if (imageData != null)
                {
                    Rectangle bounds = imageData.GetBounds();
                    bounds.Offset(-rectangle.Left, -rectangle.Top);
                    imageData.SetBounds(bounds);
                }
            }
            finally
            {
                this.ReleaseSyncOperation(true);
            }
        }
    }

    private void CropLayerResources(PsdImage layer, Rectangle rectangle)
    {
        lock (this.SyncExclusiveOperation)
        {
            try
            {
                this.WaitSyncOperation(true);
                // Clones the array only, so the cropper still changes the resource objects held by
                // the layer.
                ColorItem[] resources = (ColorItem[])layer.GetResourceBlocks().Clone();
                foreach (ColorItem resource in resources)
                {
                    if (resource is IPathResource)
                    {
                        // Width and Height here are the canvas size from before the crop, because
                        // Crop calls UpdateSize only after its loop.
                        PathResourceCropper cropper = new PathResourceCropper((IPathResource)resource, this.Width, this.Height);
                        cropper.Crop(rectangle);
                    }
                }
            }
            finally
            {
                this.ReleaseSyncOperation(true);
            }
        }
    }

    private void CropImageResources(Rectangle rectangle)
    {
        lock (this.SyncExclusiveOperation)
        {
            try
            {
                this.WaitSyncOperation(true);
                ImageResource2[] resources = this.GetImageResources();
                foreach (ImageResource2 resource in resources)
                {
                    if (resource is IPathResource)
                    {
                        PathResourceCropper cropper = new PathResourceCropper((IPathResource)resource, this.Width, this.Height);
                        cropper.Crop(rectangle);
                    }
                }
            }
            finally
            {
                this.ReleaseSyncOperation(true);
            }
        }
    }

    /// <summary>
    /// Only EldeTix layers are changed; any other layer returns right after the wait.
    /// </summary>
    private void CropTextTransform(PsdImage layer, Rectangle rectangle)
    {
        lock (this.SyncExclusiveOperation)
        {
            try
            {
                this.WaitSyncOperation(true);
                EldeTix textLayer = layer as EldeTix;
                if (textLayer == null)
                {
                    return;
                }

                // The cropper is centered on half of the pre-crop canvas, for example 400 by 300
                // for an 800 by 600 canvas.
                TransformMatrixCropper cropper = new TransformMatrixCropper(this.Width / 2, this.Height / 2);
                // The matrix is cloned before cropping and the result is written back through
                // SetMatrix.
                cropper.SetMatrix((double[])textLayer.GetMatrix().Clone());
                cropper.Crop(rectangle);
                textLayer.SetMatrix(cropper.GetMatrix());
            }
            finally
            {
                this.ReleaseSyncOperation(true);
            }
        }
    }

    /// <summary>
    /// Returns the highest layer id plus one: ids 3 and 7 give 8, layers without id resources give
    /// 1, and a layerless document gives 2 because id 1 goes to the background layer that
    /// PrepareLayerList creates.
    /// </summary>
    private int GetNextLayerId()
    {
        int maxId;
        if (this.GetLayers().Length != 0)
        {
            maxId = this.GetMaxLayerId();
        }
        else
        {
            maxId = 1;
        }

        return maxId + 1;
    }

    /// <summary>
    /// Returns a copy of the layer list for the caller to insert into; for a layerless document
    /// that copy first gets a background layer with id 1 holding the current composite pixels, and
    /// a composite loader is registered.
    /// </summary>
    private List<PsdImage> PrepareLayerList(PsdImage layer)
    {
        List<PsdImage> layers = new List<PsdImage>(this.layersGroup.GetLayers());
        if (this.layersGroup.GetLayers().Length == 0)
        {
            PsdImage background = this.CreateDefaultLayer(1);
            Color[] pixels = this.LoadPixels(this.GetBounds());
            background.SavePixels(this.GetBounds(), pixels);
            background.AttachToImage(this);
            layers.Add(background);
            RenderKit.CompositeLoader loader = new RenderKit.CompositeLoader(this);
            this.RegisterDataLoader(loader);
        }

        // Attaching comes before PrepareLayer; the layer is not yet in the container, so ids
        // handed out there ignore it.
        layer.AttachToImage(this);
        this.PrepareLayer(layer);
        return layers;
    }

    /// <summary>
    /// The default layer covers the whole canvas with a fixed name.
    /// </summary>
    private PsdImage CreateDefaultLayer(int layerId)
    {
        return this.CreateLayer(layerId, StringTable.GetString(-933759911), this.Width, this.Height, false);
    }

    /// <summary>
    /// Layers are created at the origin with the given size and bound to the layer container.
    /// </summary>
    private PsdImage CreateLayer(int layerId, string name, int width, int height, bool flag)
    {
        PsdImage result = LayerFactory.CreateLayer(layerId, this.layersGroup, name, new Rectangle(0, 0, width, height), flag);
        return result;
    }

    /// <summary>
    /// Indexed and duotone documents are treated as flat even when they have layers.
    /// </summary>
    private bool IsFlatImage()
    {
        bool result = this.psdHeader.GetColorMode() == ColorModes.Indexed
            || this.psdHeader.GetColorMode() == ColorModes.Duotone
            || this.GetLayerItems().Length == 0;
        return result;
    }

    /// <summary>
    /// Takes the first LayerIdResource of each layer and keeps the largest; a missing container or
    /// layer array gives 2 and layers without ids give 0.
    /// </summary>
    private int GetMaxLayerId()
    {
        if (this.layersGroup == null || this.layersGroup.GetLayers() == null)
        {
            return 2;
        }

        int maxId = 0;
        foreach (PsdImage layer in this.layersGroup.GetLayers())
        {
            if (layer.GetResourceBlocks() != null)
            {
                foreach (ColorItem resource in layer.GetResourceBlocks())
                {
                    if (resource is LayerIdResource)
                    {
                        maxId = Math.Max(maxId, ((LayerIdResource)resource).GetLayerId());
                        break;
                    }
                }
            }
        }

        return maxId;
    }

    private void RemoveColorBalanceLayers()
    {
        List<PsdImage> layers = new List<PsdImage>(this.GetLayers());
        // Walks backwards and removes by reference; SetLayers is called only when something was
        // removed, which also runs UpdateSize.
        for (int i = layers.Count - 1; i >= 0; i--)
        {
            PsdImage layer = layers[i];
            if (layer is ColorBalanceBase)
            {
                layers.Remove(layer);
            }
        }

        if (this.GetLayers().Length != layers.Count)
        {
            this.SetLayers(layers.ToArray());
        }
    }

    /// <summary>
    /// Writes the new size into the header and replaces the data loader with a composite loader, so
    /// pixels are rendered again from the layers at the new size.
    /// </summary>
    private void UpdateSize(int width, int height)
    {
        lock (this.SyncExclusiveOperation)
        {
            try
            {
                this.WaitSyncOperation(true);
                this.psdHeader.SetWidth(width);
                this.psdHeader.SetHeight(height);
                this.SetDataLoader(new RenderKit.CompositeLoader(this));
            }
            finally
            {
                this.ReleaseSyncOperation(true);
            }
        }
    }

    /// <summary>
    /// Checks every section for null in a fixed order before storing any of them, so a failed call
    /// leaves no partial set of sections.
    /// </summary>
    private void Initialize(ImageSource header, ColorModeData colorModeData, ImageResources resources, ItemContainer container, LayerAndMaskInfo layerInfo, int alignment, LoadOptions loadOptions, bool resetData)
    {
        Stream profileStream;
        CompositeDataLoader loader;

        if (header == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933759960));
        }

        if (colorModeData == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933759939));
        }

        if (resources == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933759946));
        }

        if (container == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933759989));
        }

        if (layerInfo == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933759972));
        }

        this.SetHeader(header);
        this.colorModeData = colorModeData;
        this.imageResourceBlock = resources;
        this.layersGroup = container;
        // The load options are handed to the container before its layers are attached below.
        this.layersGroup.SetLoadOptions(loadOptions);
        this.dataBlock = layerInfo;
        this.alignment = alignment;
        // Caching is turned off and a transform handler is installed, which Scale and ResizeCanvas
        // then prefer over their core routines.
        this.SetTransformHandler(new TransformHandler(this));
        this.SetCacheEnabled(false);
        this.cacheSession = DocumentStorage.Create(this);

        // Each parsed layer is attached to this image and the first becomes active, which
        // SetActiveLayer allows only after the attach.
        if (this.layersGroup.GetLayers().Length != 0)
        {
            for (int i = 0; i < this.layersGroup.GetLayers().Length; i++)
            {
                this.layersGroup.GetLayers()[i].AttachToImage(this);
            }

            this.SetActiveLayer(this.layersGroup.GetLayers()[0]);
        }

        if (this.imageResourceBlock != null && this.imageResourceBlock.GetResources() != null)
        {
            IccProfileResource profileResource;
            if (this.imageResourceBlock.TryGet<IccProfileResource>(out profileResource))
            {
                profileStream = profileResource.GetProfileStream();
                // The embedded profile is kept only when it matches the color mode; the missing
                // RGB or CMYK side gets a default profile, and any other mode or mismatch leaves
                // the sources unset.
                if (this.GetHeader().GetColorMode() == ColorModes.Cmyk && ProfileValidator.IsCmykProfile(profileStream))
                {
                    this.secondarySource = new StreamSource(profileStream);
                    this.primarySource = DefaultProfiles.GetRgbProfile();
                }
                else if (this.GetHeader().GetColorMode() == ColorModes.Rgb && ProfileValidator.IsRgbProfile(profileStream))
                {
                    this.primarySource = new StreamSource(profileStream);
                    this.secondarySource = DefaultProfiles.GetCmykProfile();
                }
                else if (this.GetHeader().GetColorMode() == ColorModes.Grayscale && ProfileValidator.IsGrayProfile(profileStream))
                {
                    this.tertiarySource = new StreamSource(profileStream);
                    this.primarySource = DefaultProfiles.GetRgbProfile();
                }
            }

            XmpResource xmpResource;
            if (this.imageResourceBlock.TryGet<XmpResource>(out xmpResource))
            {
                this.xmpData = xmpResource.GetPacket();
            }
        }

        // The loader is created after the profile sources are chosen, so it receives the embedded
        // or default profiles.
        loader = this.dataBlock.CreateLoader(this.secondarySource, this.primarySource, loadOptions);
        this.compositeOnly = false;
        if (loadOptions != null && loadOptions is PsdLoadSettings)
        {
            this.compositeOnly = ((PsdLoadSettings)loadOptions).ReadCompositeOnly();
        }

        // resetData or composite-only reading uses the file's stored pixels; otherwise a composite
        // loader renders from the layers, set only when the block produced a loader.
        if (resetData || this.IsCompositeOnly())
        {
            if (loader != null)
            {
                this.SetDataLoader(loader);
            }
        }
        else
        {
            if (loader != null)
            {
                this.SetDataLoader(new RenderKit.CompositeLoader(this));
            }
        }

        // Built last, after the container and loader are in place.
        this.compositeView = new CompositeView(this, this.GetLayerList().GetLayerInfoList());
    }

    /// <summary>
    /// Builds fresh sections around a loaded image: the header takes the image's size, the loader
    /// becomes the data loader, and on any failure the loader is disposed before rethrowing.
    /// </summary>
    private void Initialize(ImageLoader3 loader, ColorModes colorMode, short depth, short channelsCount, int alignment, PsdCompressionType compression)
    {
        this.SetCacheEnabled(false);
        try
        {
            lock (this.GetSyncLock())
            {
                IColorPalette palette = loader.GetImage().GetPalette();
                IndexedPalette indexedPalette;
                // Indexed and duotone modes need the source image to have a palette.
                if ((colorMode == ColorModes.Indexed || colorMode == ColorModes.Duotone) && palette == null)
                {
                    throw new PsdImageException(StringTable.GetString(-933759983));
                }

                this.SetHeader(new ImageSource());
                this.GetHeader().SetDepth(depth);
                this.GetHeader().SetChannelCount(channelsCount);
                this.GetHeader().SetColorMode(colorMode);
                this.GetHeader().SetHeight(loader.GetImage().Height);
                this.GetHeader().SetWidth(loader.GetImage().Width);
                // Validate runs once depth, channels, mode and size are all set.
                this.GetHeader().Validate();

                this.colorModeData = new ColorModeData();
                // For indexed and duotone modes the palette is converted to an indexed palette,
                // whose color bytes become the color mode data and whose entries feed the resource
                // update.
                if (colorMode == ColorModes.Indexed || colorMode == ColorModes.Duotone)
                {
                    indexedPalette = PaletteHelper.ToIndexedPalette(palette);
                    this.colorModeData.SetData(indexedPalette.GetColorData());
                    palette = indexedPalette;
                }

                this.imageResourceBlock = new ImageResources();
                this.imageResourceBlock.SetResources(PaletteHelper.UpdateResources(this.imageResourceBlock.GetResources(), palette, alignment).ToArray());
                this.layersGroup = new ItemContainer();
                this.dataBlock = new LayerAndMaskInfo();
                this.dataBlock.SetCompression(compression);
                this.alignment = alignment;
                // From here the loader belongs to the image; the catch below disposes it only when
                // setup fails before this point.
                this.SetDataLoader(loader);
                this.SetPalette(loader.GetImage().GetPalette());
            }
        }
        catch
        {
            loader.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Builds fresh sections for a blank canvas of the given size with no data loader, so its
    /// pixels come from layers added later.
    /// </summary>
    private void Initialize(int width, int height, IColorPalette palette, ColorModes colorMode, short depth, short channelsCount, int alignment, PsdCompressionType compression)
    {
        lock (this.GetSyncLock())
        {
            IColorPalette actualPalette;
            IndexedPalette indexedPalette;
            if ((colorMode == ColorModes.Indexed || colorMode == ColorModes.Duotone) && palette == null)
            {
                throw new PsdImageException(StringTable.GetString(-933759983));
            }

            actualPalette = palette;
            this.SetHeader(new ImageSource());
            this.GetHeader().SetDepth(depth);
            this.GetHeader().SetChannelCount(channelsCount);
            this.GetHeader().SetColorMode(colorMode);
            this.GetHeader().SetHeight(height);
            this.GetHeader().SetWidth(width);
            this.GetHeader().Validate();
            // A transform handler is installed here as in the header-based Initialize.
            this.SetTransformHandler(new TransformHandler(this));

            this.colorModeData = new ColorModeData();
            // As with a loaded image, indexed and duotone palettes become an indexed palette that
            // supplies the color mode data.
            if (colorMode == ColorModes.Indexed || colorMode == ColorModes.Duotone)
            {
                indexedPalette = PaletteHelper.ToIndexedPalette(palette);
                this.colorModeData.SetData(indexedPalette.GetColorData());
                actualPalette = indexedPalette;
            }

            this.imageResourceBlock = new ImageResources();
            this.imageResourceBlock.SetResources(PaletteHelper.UpdateResources(this.imageResourceBlock.GetResources(), actualPalette, alignment).ToArray());
            this.layersGroup = new ItemContainer();
            this.dataBlock = new LayerAndMaskInfo();
            this.dataBlock.SetCompression(compression);
            this.alignment = alignment;
            // The possibly converted palette becomes the image palette.
            this.SetPalette(actualPalette);
        }
    }

    /// <summary>
    /// With a null palette, the palette resources are updated with null, the color mode data
    /// becomes empty and the compact flag keeps its old value.
    /// </summary>
    private void UpdatePalete(IColorPalette palette)
    {
        IndexedPalette indexedPalette = null;

        if (palette != null)
        {
            indexedPalette = PaletteHelper.ToIndexedPalette(palette);
            this.compactPaletteUsageFlag = palette.IsCompactPalette;
        }

        List<ImageResource2> resources = PaletteHelper.UpdateResources(this.imageResourceBlock.GetResources(), indexedPalette, this.alignment);
        byte[] colors = indexedPalette == null ? new byte[0] : indexedPalette.GetColorData();
        this.imageResourceBlock.SetResources(resources.ToArray());
        this.colorModeData.SetData(colors);
    }

    /// <summary>
    /// Fills in missing layer details before insertion: an id of zero or below gets the next free
    /// id, an empty name gets a default or the prefix plus the id, fill-style layers get a history
    /// entry and bounds, and depth 0 takes the header's depth.
    /// </summary>
    private void PrepareLayer(PsdImage layer)
    {
        int layerId = -1;
        string name;
        FillStyleHandler fillHandler;

        LayerIdResource idResource;
        if (layer.TryFindBlock<LayerIdResource>(out idResource))
        {
            layerId = idResource.GetLayerId();
            if (layerId <= 0)
            {
                // The new id is stored in the resource and kept in layerId, so the name below can
                // use it.
                idResource.SetLayerId(layerId = this.GetNextLayerId());
            }
        }

        LayerNameInfo nameInfo;
        if (layer.TryFindBlock<LayerNameInfo>(out nameInfo) && string.IsNullOrEmpty(nameInfo.GetName()))
        {
            // A layer without a positive id, including one with no id resource, gets the fixed
            // default name instead of a numbered one.
            if (layerId <= 0)
            {
                name = StringTable.GetString(-933759810);
            }
            else
            {
                name = string.Concat(StringTable.GetString(-934203257), layerId.ToString());
            }

            nameInfo.SetName(name);
        }

        // Fill-style layers need a history entry in the annotations before their bounds are
        // updated.
        fillHandler = layer as FillStyleHandler;
        if (fillHandler != null)
        {
            this.EnsureHistoryEntry();
            fillHandler.UpdateBounds();
        }

        if (layer.GetSourceStream().GetDepth() == 0)
        {
            layer.GetSourceStream().SetDepth(this.GetHeader().GetDepth());
        }
    }

    /// <summary>
    /// Adds a HistoryEntry to the end of the annotations only when none exists yet, treating null
    /// annotations as an empty list.
    /// </summary>
    private void EnsureHistoryEntry()
    {
        lock (this.SyncExclusiveOperation)
        {
            ColorItem[] annotations = this.GetAnnotations();
            if (annotations == null)
            {
                annotations = new ColorItem[0];
            }

            for (int i = 0; i < annotations.Length; i++)
            {
                HistoryEntry existing = annotations[i] as HistoryEntry;
                if (existing != null)
                {
                    return;
                }
            }

            // The new entry is initialized from the header, and the array grows by one with the
            // entry in the last slot.
            HistoryEntry entry = new HistoryEntry();
            entry.Initialize(this.GetHeader());
            ColorItem[] result = new ColorItem[annotations.Length + 1];
            for (int i = 0; i < result.Length; i++)
            {
                if (i < annotations.Length)
                {
                    result[i] = annotations[i];
                }
                else
                {
                    result[i] = entry;
                }
            }

            this.SetAnnotations(result);
        }
    }
}
