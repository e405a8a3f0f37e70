/*
 * Holds the parsed sections of a PSD or PSB document (header, color mode data, image resources,
 * layer and mask info, image data context) and presents them as a layered raster image. An
 * instance is filled either by CreateNew, which builds empty sections for a new document from a
 * source image or from a size and palette, or by InitializeDeserialized, which takes the sections
 * of a loaded file. Pixels are read through DataLoader, which is either the merged image-data
 * decoder or a LayerRenderer.PsdImageLoader that composes the layers. Layer edits rebuild the
 * array held by layerAndMaskInfo, and size changes reset DataLoader. Most pixel operations go
 * either to the base raster code or to each layer, as ShouldProcessDirectly decides. SaveData
 * writes the sections in format order and renders the image data through a layer compositor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using Newtonsoft.Json;
using ColorModes = SelneNo.FileFormats.Psd.ColorModes;
using CompressionMethod = SelneNo.FileFormats.Psd.CompressionMethod;
using FilterOptionsBase = SelneNo.ImageFilters.FilterOptions.FilterOptionsBase;
using IVectorPathData = SelneNo.FileFormats.Core.VectorPaths.IVectorPathData;
using PsdImageException = SelneNo.CoreExceptions.ImageFormats.PsdImageException;
using PsdOptions = SelneNo.ImageOptions.PsdOptions;
using PsdVersion = SelneNo.FileFormats.Psd.PsdVersion;
using StreamSource = SelneNo.Sources.StreamSource;
using XmpPacketWrapper = SelneNo.Xmp.XmpPacketWrapper;

/// <summary>
/// Represents a PSD image format.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class PsdImage : RasterCachedImage
{
    /// <summary>
    /// Set only in InitializeDeserialized, from GetUseStrictParsing of load options that are a
    /// TextFormatSource. When true, the merged image-data decoder becomes DataLoader even if the
    /// file has layers, so pixels are not composed from layers.
    /// </summary>
    [JsonProperty]
    private bool usePhotoshopCompatibilityMode;
    #region Data field

    /// <summary>
    /// Manages layers linked to each other.
    /// </summary>
    [JsonProperty]
    private ImageLinkTable linkedLayersManager;   
    
    /// <summary>
    /// Created by SmartObjectContainer.Create(this) in InitializeDeserialized; images built through
    /// CreateNew leave it null.
    /// </summary>
    [JsonProperty]
    private SmartObjectContainer smartObjectProvider;     

    /// <summary>
    /// PSD file header
    /// </summary>
    [JsonProperty]
    private PsdHeader psdHeader;

    /// <summary>
    /// Color data
    /// </summary>
    [JsonProperty]
    private RawEntryBlock colorData;

    /// <summary>
    /// Image resources.
    /// </summary>
    [JsonProperty]
    private PsdResourceCollection imageResources;

    /// <summary>
    /// Layer.
    /// </summary>
    [JsonProperty]
    private PsdLayerInfo layerAndMaskInfo;

    /// <summary>
    /// Image data.
    /// </summary>
    [JsonProperty]
    private PsdLoadContext imageData;

    /// <summary>
    /// Passed to imageResources.WriteTo and to PaletteConverter2.BuildTransparencyList. It is kept
    /// apart from psdHeader.Version, which is what CreatePsdOptions reads.
    /// </summary>
    [JsonProperty]
    private int version;

    /// <summary>
    /// The IsCompactPalette flag of the palette last written by UpdatePaletteResource. SaveData
    /// compares it with the current palette and rebuilds the palette resources only when the flag
    /// differs.
    /// </summary>
    [JsonProperty]
    private bool lastCompactPaletteValue;

    /// <summary>
    /// Filled lazily with the first layer by GetActiveLayer. SetActiveLayer accepts null or a layer
    /// whose Container is this image.
    /// </summary>
    [JsonProperty]
    private PsdLayer activeLayer;

    /// <summary>
    /// The three profile sources are filled in InitializeDeserialized from an embedded ICC
    /// resource. The CMYK and RGB ones are handed to imageData.CreateImage whenever the merged
    /// decoder is built.
    /// </summary>
    [JsonProperty]
    private StreamSource rgbColorProfile;

    [JsonProperty]
    private StreamSource cmykColorProfile;

    [JsonProperty]
    private StreamSource grayColorProfile;

    /// <summary>
    /// Guards bulk reads and rebuilds of the layer array. Where a method takes both locks, SyncRoot
    /// is taken first and LayersLock inside it (Crop, Dither, Filter, HasSingleOrNoLayers, and
    /// Rotate through its overload).
    /// </summary>
    internal readonly object LayersLock = new object();

    /// <summary>
    /// Returned by GetSyncRoot when no DataStreamContainer is attached, so the font accessors,
    /// CreateNew and SaveData still have an object to lock.
    /// </summary>
    private readonly object dataLock = new object();

    /// <summary>
    /// The font used when a layer font is missing.
    /// </summary>
    [JsonProperty]
    private string defaultReplacementFont = CreateDefaultReplacementFont();

    #endregion

    #region LowLevel Members

    /// <summary>
    /// Used by the JSON serializer, which fills the [JsonProperty] fields afterwards. No section is
    /// built and no DataLoader is set here.
    /// </summary>
    [JsonConstructor]
    private protected PsdImage()
    {
    }

    /// <summary>
    /// The path, stream and image constructors all wrap their source in a RasterImageAdapter.
    /// CreateNew makes it the DataLoader and copies its width and height into the header, and it
    /// disposes the adapter if any step throws.
    /// </summary>
    public PsdImage(string path, ColorModes colorMode, short bitsPerChannel, short channels, int version, CompressionMethod compression)
    {
        this.CreateNew(new RasterImageAdapter(path), colorMode, bitsPerChannel, channels, version, compression);
    }

    public PsdImage(Stream stream, ColorModes colorMode, short bitsPerChannel, short channels, int version, CompressionMethod compression)
    {
        this.CreateNew(new RasterImageAdapter(stream), colorMode, bitsPerChannel, channels, version, compression);
    }

    public PsdImage(RasterImage image, ColorModes colorMode, short bitsPerChannel, short channels, int version, CompressionMethod compression)
    {
        this.CreateNew(new RasterImageAdapter(image), colorMode, bitsPerChannel, channels, version, compression);
    }

    /// <summary>
    /// Builds an image with no source pixels. This CreateNew overload sets no DataLoader, but it
    /// installs the ImageTransformer2 cached image that the adapter overload does not.
    /// </summary>
    public PsdImage(int width, int height, IColorPalette palette, ColorModes colorMode, short bitsPerChannel, short channels, int version, CompressionMethod compression)
    {
        this.CreateNew(width, height, palette, colorMode, bitsPerChannel, channels, version, compression);
    }

    /// <summary>
    /// Creates a new instance from the parts of a loaded file.
    /// </summary>
    private PsdImage(PsdHeader header, RawEntryBlock colorsData,
        PsdResourceCollection imageResources,
        PsdLayerInfo layerAndMaskInfo,
        PsdLoadContext imageData,
        IColorPalette palette,
        int version,
        LoadOptions loadOptions,
        bool defaultImageData) : base(palette)
    {
        // The palette goes to the base constructor first. InitializeDeserialized then throws
        // ArgumentNullException for any null section, so a half-built image is never returned.
        this.InitializeDeserialized(header, colorsData, imageResources, layerAndMaskInfo, imageData, version, loadOptions, defaultImageData);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets FileFormat of this instance.
    /// </summary>
    public override FileFormat FileFormat
    {
        // Fixed to Psd for both PSD and PSB documents; the header version is what separates them.
        get { return FileFormat.Psd; }
    }

    /// <summary>
    /// Gets flag determines if this <see cref="Image"/> has alpha channel.
    /// </summary>
    public override Boolean HasAlpha
    {
        get
        {
            // When layers exist, the answer comes only from the layers. For example, an RGB file
            // with 4 channels whose layers have no alpha gives false.
            PsdLayer[] layers = this.GetLayerItems();
            if (layers != null && layers.Length > 0)
            {
                foreach (PsdLayer layer in layers)
                {
                    if (layer.HasAlpha)
                    {
                        return true;
                    }
                }

                return false;
            }

            // With no layers, any channel beyond the color channels counts as alpha: RGB with 4
            // channels, CMYK with 5, or grayscale with 2 gives true. Every other mode, such as
            // Indexed, falls through to false.
            if (this.psdHeader.GetColorMode() == ColorModes.Rgb && this.psdHeader.GetChannels() > 3)
            {
                return true;
            }

            if (this.psdHeader.GetColorMode() == ColorModes.Cmyk && this.psdHeader.GetChannels() > 4)
            {
                return true;
            }

            if (this.psdHeader.GetColorMode() == ColorModes.Grayscale && this.psdHeader.GetChannels() > 1)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Gets or sets vertical resolution.
    /// </summary>
    /// <value>Image vertical resolution.</value>
    public override double VerticalResolution
    {
        get
        {
            lock (this.SyncRoot)
            {
                ResolutionInfo resolutionInfo;
                // The value comes from the ResolutionInfo image resource, converted from its
                // FixedPoint form. A document without that resource reports 72.
                if (this.imageResources.TryGetResource(out resolutionInfo))
                {
                    return resolutionInfo.VDpi.ToDouble();
                }

                return 72;
            }
        }

        set
        {
            lock (this.SyncRoot)
            {
                ResolutionInfo resolutionInfo;
                // The setter changes only an existing ResolutionInfo resource. When the resource
                // is absent it throws rather than creating one, so images made by CreateNew have
                // no settable resolution.
                if (!this.imageResources.TryGetResource(out resolutionInfo))
                {
                    throw new PsdImageException(".Invalid psd file");
                }

                resolutionInfo.VDpi = new FixedPoint(value);
            }
        }
    }

    /// <summary>
    /// Gets or sets horizontal resolution.
    /// </summary>
    /// <value>Image horizontal resolution.</value>
    public override double HorizontalResolution
    {
        get
        {
            lock (this.SyncRoot)
            {
                ResolutionInfo resolutionInfo;
                // Follows the same rule as VerticalResolution: it reads HDpi from ResolutionInfo
                // and falls back to 72 when the resource is absent.
                if (this.imageResources.TryGetResource(out resolutionInfo))
                {
                    return resolutionInfo.HDpi.ToDouble();
                }

                return 72;
            }
        }

        set
        {
            lock (this.SyncRoot)
            {
                ResolutionInfo resolutionInfo;
                if (!this.imageResources.TryGetResource(out resolutionInfo))
                {
                    throw new PsdImageException(".Invalid psd file");
                }

                resolutionInfo.HDpi = new FixedPoint(value);
            }
        }
    }

    /// <summary>
    /// The profile setters below only replace the field. A DataLoader that imageData.CreateImage
    /// has already built keeps the profiles it was given; the new ones are used the next time
    /// UpdateLayerData(null) or InitializeDeserialized builds the decoder.
    /// </summary>
    public StreamSource GetRgbColorProfile()
    {
        lock (this.SyncRoot)
        {
            return this.rgbColorProfile;
        }
    }

    public void SetRgbColorProfile(StreamSource rgbColorProfile)
    {
        lock (this.SyncRoot)
        {
            this.rgbColorProfile = rgbColorProfile;
        }
    }

    public StreamSource GetCmykColorProfile()
    {
        lock (this.SyncRoot)
        {
            return this.cmykColorProfile;
        }
    }

    public void SetCmykColorProfile(StreamSource cmykColorProfile)
    {
        lock (this.SyncRoot)
        {
            this.cmykColorProfile = cmykColorProfile;
        }
    }

    public StreamSource GetGrayColorProfile()
    {
        lock (this.SyncRoot)
        {
            return this.grayColorProfile;
        }
    }

    public void SetGrayColorProfile(StreamSource grayColorProfile)
    {
        lock (this.SyncRoot)
        {
            this.grayColorProfile = grayColorProfile;
        }
    }

    public ColorModes GetColorMode()
    {
        lock (this.SyncRoot)
        {
            return this.GetPsdHeader().GetColorMode();
        }
    }

    /// <summary>
    /// The header mode changes first. DetachLayers then removes every layer that is an
    /// ImageSourceBase, and it replaces the layer array only when at least one layer was removed.
    /// </summary>
    public void SetColorMode(ColorModes value)
    {
        lock (this.SyncRoot)
        {
            this.GetPsdHeader().SetColorMode(value);

            this.DetachLayers();
        }
    }

    /// <summary>
    /// PSD image compression method.
    /// </summary>
    public CompressionMethod GetCompressionMethod()
    {
        lock (this.SyncRoot)
        {
            // The compression is the one stored in the image-data context, and SaveData writes it
            // before the image data.
            return this.imageData.GetCompressionMethod();
        }
    }

    /// <summary>
    /// Gets amount of channels in image.
    /// </summary>
    public int GetChannelsCount()
    {
        lock (this.SyncRoot)
        {
            return this.GetPsdHeader().GetChannels();
        }
    }

    public int GetChannelBitsCount()
    {
        lock (this.SyncRoot)
        {
            return this.GetPsdHeader().GetBitDepth();
        }
    }

    /// <summary>
    /// Gets the Image Resources section.
    /// </summary>
    public PsdResource[] GetResources()
    {
        lock (this.SyncRoot)
        {
            // Returns the array held by the resource collection itself. SetResources replaces that
            // array whole, and SaveData later appends XMP and layer-group resources to it.
            return this.imageResources.Resources;
        }
    }

    public void SetResources(PsdResource[] value)
    {
        lock (this.SyncRoot)
        {
            this.imageResources.Resources = value;
        }
    }

    /// <summary>
    /// Gets the file version.
    /// </summary>
    public int GetVersion()
    {
        // This version field is separate from the header; CreatePsdOptions reads
        // psdHeader.Version, not this value.
        lock (this.SyncRoot)
        {
            return this.version;
        }
    }

    /// <summary>
    /// Sets the file version.
    /// </summary>
    public void SetVersion(int value)
    {
        lock (this.SyncRoot)
        {
            this.version = value;
        }
    }

    /// <summary>
    /// Gets an image width.
    /// </summary>
    /// <value> Value is presented in pixels</value>
    public override int Width
    {
        get
        {
            // Width and Height are read from the header without locking. UpdateDimensions and
            // SetDimensions are the methods that change them.
            return this.GetPsdHeader().GetWidth();
        }
    }

    /// <summary>
    /// Gets an image height.
    /// </summary>
    /// <value>Value is presented in pixels</value>
    public override int Height
    {
        get
        {
            return this.GetPsdHeader().GetHeight();
        }
    }

    /// <summary>
    /// Gets the number of bits per pixel of this image.
    /// </summary>
    public override int BitsPerPixel
    {
        get
        {
            lock (this.SyncRoot)
            {
                // Channels times bits per channel, capped at 32. For example, RGB 8-bit gives
                // 3×8=24, CMYK with alpha gives 5×8=40 and reports 32, and RGB 16-bit gives 48 and
                // reports 32.
                return Math.Min(this.GetPsdHeader().GetChannels() * this.GetPsdHeader().GetBitDepth(), 32);
            }
        }
    }

    /// <summary>
    /// Gets the layers of this image.
    /// </summary>
    /// <value>The layer.</value>
    public PsdLayer[] GetLayers()
    {
        lock (this.SyncRoot)
        {
            // Returns the array held by layerAndMaskInfo, or null once layerAndMaskInfo has been
            // cleared.
            return this.GetLayerItems();
        }
    }

    public void SetLayers(PsdLayer[] value)
    {
        lock (this.SyncRoot)
        {
            // UpdateLayerData stores the array. A non-empty array then goes through SetDimensions
            // with the current size, which installs a layer-composing DataLoader. A null array
            // makes UpdateLayerData rebuild the merged decoder instead. An empty array changes
            // neither loader.
            this.UpdateLayerData(value);

            if (value != null && value.Length != 0)
            {
                this.SetDimensions(this.Width, this.Height);
            }
        }
    }

    public ResourceBase[] GetAdditionalInfo()
    {
        lock (this.SyncRoot)
        {
            // These global resources are the additional-info list of the layer and mask section.
            // EnsurePatternSet and RemoveSpecialAdditionalInfo rebuild it through
            // SetAdditionalInfo.
            return this.layerAndMaskInfo.GetGlobalResources();
        }
    }

    public void SetAdditionalInfo(ResourceBase[] value)
    {
        lock (this.SyncRoot)
        {
            this.layerAndMaskInfo.SetGlobalResources(value);
        }
    }

    public ColorMaskHeader GetGlobalLayerMaskInfo()
    {
        lock (this.SyncRoot)
        {
            return this.layerAndMaskInfo.GetGlobalLayerMaskInfo();
        }
    }

    public bool HasTransparencyMask()
    {
        lock (this.SyncRoot)
        {
            return this.layerAndMaskInfo.GetHasTransparencyData();
        }
    }

    public void SetTransparencyMask(bool value)
    {
        lock (this.SyncRoot)
        {
            this.layerAndMaskInfo.SetHasTransparencyData(value);
        }
    }

    /// <summary>
    /// Gets the active layer.
    /// </summary>
    public PsdLayer GetActiveLayer()
    {
        lock (this.SyncRoot)
        {
            this.VerifyNotDisposed();

            // The first layer is chosen lazily and remembered. A document without layers throws,
            // so callers must add a layer first.
            if (this.activeLayer == null)
            {
                if (this.layerAndMaskInfo.GetLayers().Length > 0)
                {
                    this.activeLayer = this.layerAndMaskInfo.GetLayers()[0];
                }
                else
                {
                    throw new PsdImageException("Layer Container was not created");
                }
            }

            return this.activeLayer;
        }
    }

    public void SetActiveLayer(PsdLayer value)
    {
        lock (this.SyncRoot)
        {
            this.VerifyNotDisposed();

            // Null is accepted and clears the choice, and the next GetActiveLayer picks the first
            // layer again. A layer that belongs to another image is rejected.
            if (value != null && value.Container != this)
            {
                throw new PsdImageException("Can't set unattached Layer");
            }

            this.activeLayer = value;
        }
    }

    public Boolean HasSingleOrNoLayers()
    {
        lock (this.SyncRoot)
        {
            lock (this.LayersLock)
            {
                // A null layer array gives false, while an empty array gives true.
                if (this.GetLayerItems() != null)
                {
                    return this.GetLayerItems().Length == 1 || this.GetLayerItems().Length == 0;
                }
            }

            return false;
        }
    }

    #endregion

    #region Overrided properties
    /// <summary>
    /// Gets raw data format.
    /// </summary>
    public override PixelDataFormat RawDataFormat
    {
        // The pixel format is derived by the header from its mode, depth and channel count.
        get { return this.psdHeader.GetPixelDataFormat(); }
    }

    #endregion

    public int GetGlobalAngle()
    {
        GlobalAngleBlock gridInfo;
        // GetGlobalAngle reads the GlobalAngleBlock resource without locking and reports 90 when
        // the resource is absent.
        if (this.imageResources.TryGetResource(out gridInfo))
        {
            return gridInfo.GlobalAngle;
        }

        return 90;
    }

    public void SetGlobalAngle(int value)
    {
        // 0 through 359 is accepted; 360 or -1 throws. A valid value is silently dropped when the
        // document has no GlobalAngleBlock resource, because none is created here.
        if (value < 0 || value >= 360)
        {
            throw new ArgumentOutOfRangeException("value", "Value must be in [0..360) range");
        }

        GlobalAngleBlock gridInfo;
        if (this.imageResources.TryGetResource(out gridInfo))
        {
            gridInfo.GlobalAngle = value;
        }
    }

    /// <summary>
    /// Gets the linked layer manager.
    /// </summary>
    /// <value>Linked layers manager.</value>
    public ImageLinkTable GetLinkedLayersManager()
    {
        // Null for images made by CreateNew; InitializeDeserialized creates it as its last step.
        return this.linkedLayersManager;
    }

    public SmartObjectContainer GetSmartObjectProvider()
    {
        return this.smartObjectProvider;
    }

    internal PsdLayer[] GetLayerItems()
    {
        // Not locked, and callers take SyncRoot or LayersLock themselves. It returns null only
        // after ReleaseManagedResources or before any section exists.
        if (this.layerAndMaskInfo == null)
        {
            return null;
        }

        return this.layerAndMaskInfo.GetLayers();
    }

    internal void UpdateLayerData(PsdLayer[] value)
    {
        // The new array is stored only while layerAndMaskInfo exists.
        if (this.layerAndMaskInfo != null)
        {
            this.layerAndMaskInfo.SetLayers(value);
        }

        // Passing null for the layers means pixels come from the merged image data again, so
        // DataLoader is rebuilt from the current CMYK and RGB profiles, with no load options.
        if (value == null && this.imageData != null)
        {
            this.DataLoader = this.imageData.CreateImage(this.cmykColorProfile, this.rgbColorProfile, null);
        }
    }

    internal override bool HasAlphaChannel()
    {
        // Unlike HasAlpha, only the layers are consulted, so a document with no layers gives false
        // even when the header has extra channels.
        int count = this.GetLayers().Length;
        for (int i = 0; i < count; i++)
        {
            if (this.GetLayers()[i].HasAlphaChannel())
            {
                return true;
            }
        }

        return false;
    }

    internal PsdLayerInfo GetLayerAndMaskInfo()
    {
        lock (this.SyncRoot)
        {
            return this.layerAndMaskInfo;
        }
    }

    internal String GetDefaultReplacementFont()
    {
        // Uses GetSyncRoot, not SyncRoot, so it locks the data stream container's SyncRoot when
        // one is attached and dataLock otherwise.
        lock (this.GetSyncRoot())
        {
            return this.defaultReplacementFont;
        }
    }

    internal void SetDefaultReplacementFont(String value)
    {
        lock (this.GetSyncRoot())
        {
            this.defaultReplacementFont = value;
        }
    }

    /// <summary>
    /// The header accessors do no locking; SetPsdHeader(null) is used during release.
    /// </summary>
    internal PsdHeader GetPsdHeader()
    {
        return this.psdHeader;
    }

    internal void SetPsdHeader(PsdHeader header)
    {
        this.psdHeader = header;
    }

    internal object GetSyncRoot()
    {
        // Reads through the same stream share its lock, and a new or detached image falls back to
        // its own private lock.
        return this.DataStreamContainer == null ? this.dataLock : this.DataStreamContainer.SyncRoot;
    }

    internal bool GetUsePhotoshopCompatibilityMode()
    {
        return this.usePhotoshopCompatibilityMode;
    }

    /// <summary>
    /// Adds the psd layer to the end of the layers array.
    /// </summary>
    /// <param name="layer">Target layer.</param>
    public void AddLayer(PsdLayer layer)
    {
        // An index of -1 makes AddLayerToCollection append, after the background layer it may
        // create first.
        this.AddLayerToCollection(layer, -1);
    }

    /// <summary>
    /// Links the layer to the target layer.
    /// </summary>
    /// <param name="layer">The layer to link.</param>
    /// <param name="target">The layer to link with.</param>
    /// <returns>The linked layer.</returns>
    public PsdLayer LinkLayer(PsdLayer layer, PsdLayer target)
    {
        // MergeWith on the target does all the work, and the layer passed in is returned as given.
        target.MergeWith(layer);
        return layer;
    }

    /// <summary>
    /// Replaces all layers with a single background layer filled with white under the merged image.
    /// </summary>
    public void ApplyWhiteBackground()
    {
        // The merged image is first processed tile by tile over its bounds through a loader pair
        // on itself. A full-canvas background layer is then built with the id from GetLastLayerId,
        // its bounds are set and it is filled with opaque white.
        PartialArgbPixelLoader imageLoader = new PartialArgbPixelLoader(this);
        PartialPixelLoader2 invalidator = new PartialPixelLoader2(this, imageLoader);
        TileProcessor.Process(this.Bounds, invalidator, null);
        int layerId = this.GetLastLayerId();
        PsdLayer backLayer = this.GetBackgroundImageLayer(layerId);
        backLayer.SetContainer(this);
        backLayer.ApplyRectangle(this.Bounds);
        PsdLayer fillTarget = backLayer;
        Color white = Color.White;
        ColorFillRenderer fillRenderer = new ColorFillRenderer(fillTarget, white.ToArgb());
        TileProcessor.Process(backLayer.Bounds, fillRenderer, null);
        // The background layer is rewritten by composing this image, with Normal blend and opacity
        // 255, over the white fill. The result is the visible image flattened onto white.
        CompositePixelLoader2 compositeLoader = new CompositePixelLoader2(new IPartialArgb32PixelLoader[]
        {
            new PartialPixelLoader(this, this.Bounds, BlendModeKind.Normal, 255, default(Point), true),
            new PartialArgbPixelLoader(backLayer)
        });
        invalidator = new PartialPixelLoader2(backLayer, compositeLoader);
        TileProcessor.Process(this.Bounds, invalidator, null);
        // A copy of the array is enumerated, so disposing the old layers does not touch the array
        // that SetLayers is about to replace.
        foreach (var py in new List<PsdLayer>(this.GetLayers()))
        {
            py.Dispose();
        }

        // SetLayers with one layer goes through SetDimensions, which switches DataLoader to the
        // layer compositor. The pixel lock then keeps the flattened background from being edited.
        this.SetLayers(new PsdLayer[] { backLayer });
        backLayer.SetLockType(PixelLockFlags.LockImagePixels);
    }

    /// <summary>
    /// Creates a new layer and adds it to the end of this image layers collection.
    /// </summary>
    public PsdLayer AddNewLayer()
    {
        // For example, when the highest existing layer id is 5 the new layer gets id 6 and the
        // name "Layer 6", and it covers the whole canvas.
        var newLayerId = this.GetNewLayerId();
        PsdLayer newLayer = this.CreateImageLayer(newLayerId, $"Layer {newLayerId}", this.Width, this.Height, false);
        this.AddLayerToCollection(newLayer, -1);
        return newLayer;
    }

    public TextLayer AddNamedLayer(string name, Rectangle bounds)
    {
        // The text is drawn after the layer is added, because by then GetLayerCollection has set
        // its container to this image and filled in its missing resources.
        TextLayer p = PsdLayerFactory.CreateLayer(this.GetNewLayerId(), this.layerAndMaskInfo, name, bounds);
        this.AddLayerToCollection(p, -1);
        p.DrawText(name);

        return p;
    }

    /// <summary>
    /// Each of the following Add methods follows the same pattern: it reserves an id with
    /// GetNewLayerId, builds the layer from the header with a LayerFactory method and appends it
    /// through AddLayerToCollection.
    /// </summary>
    public PsdCurvesHandler AddEmptyLayer()
    {
        int id = this.GetNewLayerId();
        PsdCurvesHandler p = LayerFactory.CreateSmartLayer(this.psdHeader, id);
        this.AddLayerToCollection(p, -1);

        return p;
    }

    public GammaExposureFilter AddAdjustmentLayer(float first, float second, float third)
    {
        int id = this.GetNewLayerId();
        GammaExposureFilter p = LayerFactory.CreateLayerWithOffsets(this.psdHeader, id, first, second, third);
        this.AddLayerToCollection(p, -1);

        return p;
    }

    public HueSaturationPalette AddTextLayer()
    {
        int id = this.GetNewLayerId();
        HueSaturationPalette p = LayerFactory.CreateFillLayer(this.psdHeader, id);
        this.AddLayerToCollection(p, -1);

        return p;
    }

    public ColorAdjustmentOptions AddVectorLayer()
    {
        int id = this.GetNewLayerId();
        ColorAdjustmentOptions p = LayerFactory.CreateCurvesLayer(this.psdHeader, id);
        this.AddLayerToCollection(p, -1);

        return p;
    }

    public LevelsAdjustment AddShapeLayer()
    {
        int id = this.GetNewLayerId();
        LevelsAdjustment p = LayerFactory.CreateLevelsLayer(this.psdHeader, id);
        this.AddLayerToCollection(p, -1);

        return p;
    }

    public ColorizeFilter AddSolidColorLayer(Color tintColor)
    {
        int id = this.GetNewLayerId();
        ColorizeFilter p = LayerFactory.CreateShapeLayer(this.psdHeader, id);
        // The color is set before the layer is added, so it is already in place when
        // UpdateMissingLayerResources checks the layer's resources.
        p.SetColor(tintColor);
        this.AddLayerToCollection(p, -1);

        return p;
    }

    public PsdColorModeLayer AddGroupLayer()
    {
        int id = this.GetNewLayerId();
        PsdColorModeLayer result = LayerFactory.CreateColorModeLayer(this.psdHeader, id);
        this.AddLayerToCollection(result, -1);

        return result;
    }

    public AdjustedPalette AddSizedLayer(int width, int height)
    {
        int id = this.GetNewLayerId();
        // Unlike the other factory layers, this one is sized by the caller instead of taking the
        // canvas size.
        AdjustedPalette result = LayerFactory.CreateLayer(this.psdHeader, id, width, height);
        this.AddLayerToCollection(result, -1);

        return result;
    }

    public PaletteWithResource AddFilterLayer()
    {
        int id = this.GetNewLayerId();
        PaletteWithResource result = LayerFactory.CreateGroupLayer(this.psdHeader, id);
        this.AddLayerToCollection(result, -1);

        return result;
    }

    public GrayscaleRasterImage AddSmartFilterLayer()
    {
        int id = this.GetNewLayerId();
        GrayscaleRasterImage result = LayerFactory.CreateAdjustmentLayer(this.psdHeader, id);
        this.AddLayerToCollection(result, -1);

        return result;
    }

    /// <summary>
    /// Inserts a pair of group layers at the specified position.
    /// </summary>
    /// <param name="name">The group name.</param>
    /// <param name="index">The zero-based index at which the pair should be inserted.</param>
    /// <param name="flag">The flag passed to the pair creation.</param>
    /// <returns>The second layer of the pair.</returns>
    public PsdLayerGroup InsertLayerPair(string name, int index, bool flag)
    {
        // Index may equal the layer count, which puts the pair at the end. Unlike
        // AddLayerToCollection, this path creates no background layer, fills in no missing
        // resources and does not reset DataLoader.
        if (index < 0 || index > this.layerAndMaskInfo.GetLayers().Length)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312977429));
        }

        PsdLayer[] pair = PsdLayerGroup.CreatePair(name, flag, this.GetPsdHeader(), this.Palette);
        ColorPaletteObject openingLayer = (ColorPaletteObject)pair[0];
        PsdLayerGroup closingLayer = (PsdLayerGroup)pair[1];
        openingLayer.SetContainer(this);
        closingLayer.SetContainer(this);
        lock (this.LayersLock)
        {
            // For example, layers [A, B, C] with index 1 become [A, opening, closing, B, C]; the
            // array grows by exactly two.
            PsdLayer[] layers = new PsdLayer[this.GetLayerItems().Length + 2];
            for (int i = 0; i < index; i++)
            {
                layers[i] = this.GetLayerItems()[i];
            }

            layers[index] = openingLayer;
            layers[index + 1] = closingLayer;
            for (int i = index; i < this.GetLayerItems().Length; i++)
            {
                layers[i + 2] = this.GetLayerItems()[i];
            }

            this.UpdateLayerData(layers);
        }

        return closingLayer;
    }

    /// <summary>
    /// Rotates view
    /// </summary>
    /// <param name="angle">The angle of Rotation.</param>
    public override void Rotate(float angle)
    {
        // The full overload is called with proportional resizing and Color.Empty for the
        // background, inside the operation bracket.
        lock (this.SyncRoot)
        {
            try
            {
                this.BeginOperationInternal();
                this.Rotate(angle, true, Color.Empty);
            }
            finally
            {
                this.EndOperationInternal();
            }
        }
    }

    /// <summary>
    /// Rotates view
    /// </summary>
    /// <param name="angle">The angle of Rotation.</param>
    /// <param name="resizeProportionally">Resize proportionally flag.</param>
    /// <param name="backgroundColor">The back ground color of the image.</param>
    public override void Rotate(float angle, bool resizeProportionally, Color backgroundColor)
    {
        this.VerifyNotDisposed();

        lock (this.LayersLock)
        {
            // Nothing happens for a document without layers. Otherwise the cached image takes the
            // rotation if present, and RotateRaw is used if not.
            if (this.GetLayerItems() != null && this.GetLayerItems().Length != 0)
            {
                if (this.GetCachedImage() != null)
                {
                    this.GetCachedImage().SetBackground(angle, resizeProportionally, backgroundColor);
                }
                else
                {
                    this.RotateRaw(angle, resizeProportionally, backgroundColor, false);
                }

                PsdLayer[] arrayLayers = this.GetLayerItems();

                // The canvas grows to the largest layer. For example, a 100×50 header and a layer
                // rotated to 60×120 give a 100×120 canvas; it never shrinks below the header size
                // read here.
                int width = this.psdHeader.GetWidth();
                int height = this.psdHeader.GetHeight();

                foreach (PsdLayer layer in arrayLayers)
                {
                    width = layer.Width > width ? layer.Width : width;
                    height = layer.Height > height ? layer.Height : height;
                }

                this.SetDimensions(width, height);
            }
        }
    }

    /// <summary>
    /// Crops the specified rectangle.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    public override void Crop(Rectangle rectangle)
    {
        this.VerifyNotDisposed();

        lock (this.SyncRoot)
        lock (this.LayersLock)
        {
            // Layers are only shifted, not clipped, in this loop. Empty layers and group layers
            // are skipped because they have no pixel bounds to move.
            if (this.GetLayerItems() != null && this.GetLayerItems().Length != 0)
            {
                PsdLayer layer;
                for (int i = 0; i < this.GetLayerItems().Length; i++)
                {
                    lock (this.SyncRoot)
                    {
                        try
                        {
                            // Each layer gets its own operation bracket, and the continue above
                            // still runs the finally, so every BeginOperationInternal is matched.
                            this.BeginOperationInternal(true);
                            layer = this.GetLayerItems()[i];
                            if (layer.Bounds.IsEmpty || layer is PsdLayerGroup)
                            {
                                continue;
                            }

                            // Issue 16452: left and top of layer's bounds were not corrected after cropping
                            layer.SetTop(layer.GetTop() - rectangle.Y);
                            // Every edge moves by the crop origin. For example, cropping at (10,
                            // 20) moves a layer at left 30, top 40 to left 20, top 20.
                            layer.SetBottom(layer.GetBottom() - rectangle.Y);
                            layer.SetRight(layer.GetRight() - rectangle.X);
                            layer.SetLeft(layer.GetLeft() - rectangle.X);

                            // The mask, vector mask and text transform helpers use this.Width and
                            // this.Height, which still hold the size before the crop because
                            // SetDimensions runs after the loop.
                            this.OffsetLayerMaskBounds(layer, rectangle);
                            this.OffsetLayerVectorMask(layer, rectangle);
                            this.OffsetTextLayerTransform(layer, rectangle);

                            ImageTransformer2.OffsetVectorPath(layer, rectangle.Location);
                        }
                        finally
                        {
                            this.EndOperationInternal(true);
                        }
                    }
                }

                // Image-level vector resources are cropped while the old size is still in the
                // header. SetDimensions then sets the new size and installs a fresh compositor
                // loader.
                this.UpdateMergedLayerResources(rectangle);
                this.SetDimensions(rectangle.Width, rectangle.Height);
            }
        }
    }

    /// <summary>
    /// Saves this image with the given options to memory and reloads its parts from the saved data.
    /// </summary>
    /// <param name="options">The save options.</param>
    public void ReloadThroughStream(PsdOptions options)
    {
        // The image is saved to memory and a second PsdImage is loaded from those bytes. Its
        // sections are then moved into this instance, with image data bound to a container over
        // the same memory stream, so later reads use the saved form.
        PsdImage reloaded;
        MemoryStream memoryStream = new MemoryStream();
        try
        {
            this.Save(memoryStream, options);
        }
        catch
        {
            // The stream is disposed only when saving fails. After a successful save it stays
            // open, because the reloaded sections read from it.
            memoryStream.Dispose();
            throw;
        }

        // Save leaves the position at the end, so the stream is rewound before Image.Load parses
        // it.
        memoryStream.Seek(0, SeekOrigin.Begin);
        StreamContainer container = new StreamContainer(memoryStream, 0, true);
        reloaded = (PsdImage)Image.Load(memoryStream);
        try
        {
            lock (this.SyncRoot)
            {
                try
                {
                    this.BeginOperationInternal(true);
                    this.AttachDataStreamContainer(container);
                    if (this.GetLayerItems() != null)
                    {
                        // The current layers are disposed before being replaced by the reloaded
                        // ones.
                        foreach (PsdLayer layer in this.GetLayerItems())
                        {
                            layer.Dispose();
                        }
                    }

                    PsdLoadContext reloadedData = reloaded.imageData;
                    reloadedData.SetStream(container);
                    // XMP is cleared so that InitializeDeserialized sets it only from an XMP
                    // resource in the saved data; otherwise the old packet would survive when none
                    // was written.
                    this.XmpData = null;
                    this.InitializeDeserialized(
                        reloaded.psdHeader,
                        reloaded.colorData,
                        reloaded.imageResources,
                        reloaded.layerAndMaskInfo,
                        reloadedData,
                        reloaded.version,
                        null,
                        reloaded.layerAndMaskInfo.GetLayers().Length == 0);
                    // These sections now belong to this image. Clearing them on the temporary copy
                    // keeps its Dispose from releasing layers and data this instance now uses.
                    reloaded.layerAndMaskInfo = null;
                    reloaded.imageData = null;
                    reloaded.imageResources = null;
                }
                finally
                {
                    this.EndOperationInternal(true);
                }
            }
        }
        finally
        {
            if (reloaded != null)
            {
                reloaded.Dispose();
            }
        }
    }

    /// <summary>
    /// Resizes the image.
    /// </summary>
    /// <param name="newWidth">The new width.</param>
    /// <param name="newHeight">The new height.</param>
    /// <param name="resizeType">The resize type.</param>
    public override void Resize(int newWidth, int newHeight, ResizeType resizeType)
    {
        try
        {
            lock (this.SyncRoot)
            {
                try
                {
                    this.BeginOperationInternal(true);
                    // The cached image resizes when present. Otherwise the raw resize runs and the
                    // source path is cleared, since the pixels no longer match the file.
                    if (this.GetCachedImage() != null)
                    {
                        this.GetCachedImage().Resize(newWidth, newHeight, resizeType);
                    }
                    else
                    {
                        this.ResizeRaw(newWidth, newHeight, resizeType, false);
                        this.SetSourcePath(NullStubs.GetNullText());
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
            this.EndOperationInternal(true);
        }
    }

    /// <summary>
    /// Sets the palette.
    /// </summary>
    protected override sealed void SetPalette(IColorPalette palette, IColorPalette updatedPalette)
    {
        // The palette resources and color mode data are rewritten before the base class stores the
        // palette.
        this.UpdatePaletteResource(updatedPalette);
        base.SetPalette(palette, updatedPalette);
    }

    /// <summary>
    /// Resizes image height proportionally to given height.
    /// </summary>
    /// <param name="height">New height.</param>
    /// <param name="settings">The <see cref="ImageResizeSettings" />.</param>
    public override void ResizeHeightProportionally(int height, ImageResizeSettings settings)
    {
        this.VerifyNotDisposed();

        lock (this.LayersLock)
        {
            if (this.GetLayerItems() != null && this.GetLayerItems().Length != 0)
            {
                // Each layer is resized to the new height. The canvas width is the larger of the
                // old header width and every resized layer width, so it never narrows. For
                // example, a 200×100 image resized to height 50 with layers now 100 wide becomes
                // 200×50.
                int width = this.psdHeader.GetWidth();
                for (int a = 0; a < this.GetLayerItems().Length; a++)
                {
                    this.GetLayerItems()[a].ResizeHeightProportionally(height, settings);
                    if (this.GetLayerItems()[a].Width > width)
                    {
                        width = this.GetLayerItems()[a].Width;
                    }
                }

                this.SetDimensions(width, height);
            }
        }
    }

    /// <summary>
    /// Resizes image height proportionally to given height.
    /// </summary>
    /// <param name="height">New height.</param>
    /// <param name="resizeType">Resize type.</param>
    public override void ResizeHeightProportionally(int height, ResizeType resizeType)
    {
        this.VerifyNotDisposed();

        lock (this.LayersLock)
        {
            if (this.GetLayerItems() != null && this.GetLayerItems().Length != 0)
            {
                // Follows the same rule as the settings overload: the height is set exactly and
                // the width grows to the widest layer.
                int width = this.psdHeader.GetWidth();
                for (int a = 0; a < this.GetLayerItems().Length; a++)
                {
                    this.GetLayerItems()[a].ResizeHeightProportionally(height, resizeType);
                    if (this.GetLayerItems()[a].Width > width)
                    {
                        width = this.GetLayerItems()[a].Width;
                    }
                }

                this.SetDimensions(width, height);
            }
        }
    }

    /// <summary>
    /// Resizes image width proportionally to given width.
    /// </summary>
    /// <param name="width">New width.</param>
    /// <param name="settings">The <see cref="ImageResizeSettings" />.</param>
    public override void ResizeWidthProportionally(int width, ImageResizeSettings settings)
    {
        this.VerifyNotDisposed();

        lock (this.LayersLock)
        {
            if (this.GetLayerItems() != null && this.GetLayerItems().Length != 0)
            {
                // Each layer is resized to the new width. The canvas height is the larger of the
                // old header height and every resized layer height, so it never shortens.
                int height = this.psdHeader.GetHeight();
                for (int a = 0; a < this.GetLayerItems().Length; a++)
                {
                    this.GetLayerItems()[a].ResizeWidthProportionally(width, settings);
                    if (this.GetLayerItems()[a].Height > height)
                    {
                        height = this.GetLayerItems()[a].Height;
                    }
                }

                this.SetDimensions(width, height);
            }
        }
    }

    /// <summary>
    /// Resizes image width proportionally to given width.
    /// </summary>
    /// <param name="width">New width.</param>
    /// <param name="resizeType">Resize type.</param>
    public override void ResizeWidthProportionally(int width, ResizeType resizeType)
    {
        this.VerifyNotDisposed();

        lock (this.LayersLock)
        {
            if (this.GetLayerItems() != null && this.GetLayerItems().Length != 0)
            {
                // Follows the same rule as the settings overload: the width is set exactly and the
                // height grows to the tallest layer.
                int height = this.psdHeader.GetHeight();
                for (int a = 0; a < this.GetLayerItems().Length; a++)
                {
                    this.GetLayerItems()[a].ResizeWidthProportionally(width, resizeType);
                    if (this.GetLayerItems()[a].Height > height)
                    {
                        height = this.GetLayerItems()[a].Height;
                    }
                }

                this.SetDimensions(width, height);
            }
        }
    }

    /// <summary>
    /// Dithers image by specified dithering method.
    /// </summary>
    /// <param name="ditheringMethod">The dithering method.</param>
    /// <param name="bitsPerPixel">New bits per pixel count.</param>
    /// <param name="palette">The palette.</param>
    public override void Dither(DitheringMethod ditheringMethod, int bitsPerPixel, IColorPalette palette)
    {
        lock (this.SyncRoot)
        {
            try
            {
                this.BeginOperationInternal();
                this.VerifyNotDisposed();

                lock (this.LayersLock)
                {
                    // Indexed and Duotone documents, and documents without layers, are dithered as
                    // a whole through the two-argument overload. The operation bracket is closed
                    // before that call; otherwise each layer is dithered with the given palette.
                    if (this.ShouldProcessDirectly())
                    {
                        this.EndOperationInternal();
                        this.Dither(ditheringMethod, bitsPerPixel);
                    }
                    else
                    {
                        foreach (PsdLayer layer in this.GetLayerItems())
                        {
                            layer.Dither(ditheringMethod, bitsPerPixel, palette);
                        }
                    }
                }
            }
            finally
            {
                this.EndOperationInternal();
            }
        }
    }

    /// <summary>
    /// Binarizes image using Otsu-strategy.
    /// </summary>
    public override void BinarizeOtsu()
    {
        this.VerifyNotDisposed();

        lock (this.LayersLock)
        {
            // Each adjustment and binarization below uses ShouldProcessDirectly to choose: the
            // base raster implementation on the merged image, or the same call on each layer.
            if (this.ShouldProcessDirectly())
            {
                this.EndOperationInternal();
                base.BinarizeOtsu();
            }
            else
            {
                foreach (PsdLayer layer in this.GetLayerItems())
                {
                    layer.BinarizeOtsu();
                }
            }
        }
    }

    /// <summary>
    /// Performs binarization using Bradley's Method.
    /// </summary>
    /// <param name="brightness">Brightness value.</param>
    /// <param name="window">Window size value.</param>
    public override void BinarizeBradley(double brightness, int window)
    {
        this.VerifyNotDisposed();

        lock (this.LayersLock)
        {
            if (this.ShouldProcessDirectly())
            {
                this.EndOperationInternal();
                base.BinarizeBradley(brightness, window);
            }
            else
            {
                foreach (PsdLayer layer in this.GetLayerItems())
                {
                    layer.BinarizeBradley(brightness, window);
                }
            }
        }
    }

    /// <summary>
    /// Performs binarization using Bradley's Method.
    /// </summary>
    /// <param name="brightness">Brightness value.</param>
    public override void BinarizeBradley(double brightness)
    {
        // A window of -1 is passed to the two-argument overload.
        this.BinarizeBradley(brightness, -1);
    }

    /// <summary>
    /// Adjusts images brightness by specified value.
    /// </summary>
    /// <param name="brightness">The brightness.</param>
    public override void AdjustBrightness(int brightness)
    {
        this.VerifyNotDisposed();

        lock (this.LayersLock)
        {
            if (this.ShouldProcessDirectly())
            {
                this.EndOperationInternal();
                base.AdjustBrightness(brightness);
            }
            else
            {
                foreach (PsdLayer layer in this.GetLayerItems())
                {
                    layer.AdjustBrightness(brightness);
                }
            }
        }
    }

    /// <summary>
    /// Changes image gamma.
    /// </summary>
    /// <param name="gamma">The gamma.</param>
    public override void AdjustGamma(float gamma)
    {
        this.VerifyNotDisposed();

        lock (this.LayersLock)
        {
            if (this.ShouldProcessDirectly())
            {
                this.EndOperationInternal();
                base.AdjustGamma(gamma);
            }
            else
            {
                foreach (PsdLayer layer in this.GetLayerItems())
                {
                    layer.AdjustGamma(gamma);
                }
            }
        }
    }

    /// <summary>
    /// Adjusts image contrast by specified value.
    /// </summary>
    /// <param name="contrast">The contrast.</param>
    public override void AdjustContrast(float contrast)
    {
        this.VerifyNotDisposed();

        lock (this.LayersLock)
        {
            if (this.ShouldProcessDirectly())
            {
                this.EndOperationInternal();
                base.AdjustContrast(contrast);
            }
            else
            {
                foreach (PsdLayer layer in this.GetLayerItems())
                {
                    layer.AdjustContrast(contrast);
                }
            }
        }
    }

    /// <summary>
    /// Adjusts gamma values for each channel individualy.
    /// </summary>
    /// <param name="redGamma">The red gamma.</param>
    /// <param name="greenGamma">The green gamma.</param>
    /// <param name="blueGamma">The blue gamma.</param>
    public override void AdjustGamma(float redGamma, float greenGamma, float blueGamma)
    {
        this.VerifyNotDisposed();

        lock (this.LayersLock)
        {
            if (this.ShouldProcessDirectly())
            {
                this.EndOperationInternal();
                base.AdjustGamma(redGamma, greenGamma, blueGamma);
            }
            else
            {
                foreach (PsdLayer layer in this.GetLayerItems())
                {
                    layer.AdjustGamma(redGamma, greenGamma, blueGamma);
                }
            }
        }
    }

    /// <summary>
    /// Binarizes image using fixed value threshold, if alpha channel is present pixels will be blended with white color.
    /// </summary>
    /// <param name="threshold">Binarization threshold.</param>
    public override void BinarizeFixed(byte threshold)
    {
        this.VerifyNotDisposed();

        lock (this.LayersLock)
        {
            if (this.ShouldProcessDirectly())
            {
                this.EndOperationInternal();
                base.BinarizeFixed(threshold);
            }
            else
            {
                foreach (PsdLayer layer in this.GetLayerItems())
                {
                    layer.BinarizeFixed(threshold);
                }
            }
        }
    }

    /// <summary>
    /// Grayscale this images.
    /// </summary>
    public override void Grayscale()
    {
        this.VerifyNotDisposed();

        lock (this.LayersLock)
        {
            if (this.ShouldProcessDirectly())
            {
                this.EndOperationInternal();
                base.Grayscale();
            }
            else
            {
                foreach (PsdLayer layer in this.GetLayerItems())
                {
                    layer.Grayscale();
                }
            }
        }
    }

    /// <summary>
    /// Applies specified filter to the specified rectangle of image.
    /// </summary>
    /// <param name="rectangle">The rectangular region of image to apply the filter to.</param>
    /// <param name="options">The filter options.</param>
    public override void Filter(Rectangle rectangle, FilterOptionsBase options)
    {
        lock (this.SyncRoot)
        {
            try
            {
                this.BeginOperationInternal();
                this.VerifyNotDisposed();

                lock (this.LayersLock)
                {
                    // The same rectangle is passed to each layer as given to this image.
                    if (this.ShouldProcessDirectly())
                    {
                        this.EndOperationInternal();
                        base.Filter(rectangle, options);
                    }
                    else
                    {
                        foreach (PsdLayer layer in this.GetLayerItems())
                        {
                            layer.Filter(rectangle, options);
                        }
                    }
                }
            }
            finally
            {
                this.EndOperationInternal();
            }
        }
    }

    /// <summary>
    /// Replaces colors in every layer.
    /// </summary>
    /// <param name="searchColor">The search color.</param>
    /// <param name="tolerance">Replacing tolerance.</param>
    /// <param name="color">The color.</param>
    public override void ReplaceColor(int searchColor, byte tolerance, int color)
    {
        this.VerifyNotDisposed();

        // Colors are always replaced layer by layer with no direct path, so a document without
        // layers is left unchanged.
        foreach (PsdLayer layer in this.GetLayers())
        {
            layer.ReplaceColor(searchColor, tolerance, color);
        }
    }

    /// <summary>
    /// Replaces non transparent colors with specified one.
    /// </summary>
    /// <param name="color">The color.</param>
    public override void ReplaceNonTransparentColors(int color)
    {
        this.VerifyNotDisposed();

        foreach (PsdLayer layer in this.GetLayers())
        {
            layer.ReplaceNonTransparentColors(color);
        }
    }

    /// <summary>
    /// Adds the psd layer to the layers array.
    /// <param name="layer">Target layer.</param>
    /// <param name="index">Index in layers array.</param>
    /// </summary>
    internal void AddLayer(PsdLayer layer, int index)
    {
        // An index below zero or above the layer count appends. For example, index 10 with three
        // layers adds the layer at the end.
        this.AddLayerToCollection(layer, index);
    }

    internal PsdOptions CreatePsdOptions()
    {
        PsdOptions options = new PsdOptions();
        options.Palette = this.Palette;
        if (this.psdHeader == null)
        {
            throw new NullReferenceException(StringDecoder.DecodeString(312870539));
        }

        // The options mirror the header's depth, channels and mode. The compression comes from the
        // image-data context and the resources array is shared, not copied.
        options.ChannelBitsCount = this.psdHeader.GetBitDepth();
        options.ChannelsCount = this.psdHeader.GetChannels();
        options.ColorMode = this.psdHeader.GetColorMode();
        options.Version = this.psdHeader.Version;
        options.CompressionMethod = this.GetCompressionMethod();
        options.Resources = this.GetResources();
        // A header version of 1 maps to Psd and any other value to Psb; for example, 2 gives Psb.
        options.PsdVersion = this.psdHeader.Version == 1 ? PsdVersion.Psd : PsdVersion.Psb;
        return options;
    }

    internal static PsdImage CreateFromParts(PsdHeader header, RawEntryBlock colorsData,
        PsdResourceCollection imageResources,
        PsdLayerInfo layerAndMaskInfo,
        PsdLoadContext imageData,
        IColorPalette palette,
        int version,
        LoadOptions loadOptions,
        bool defaultImageData)
    {
        return new PsdImage(header, colorsData, imageResources, layerAndMaskInfo, imageData, palette, version, loadOptions, defaultImageData);
    }

    /// <summary>
    /// With replaceExisting, every existing entry whose id matches the new resource is dropped and
    /// the new one goes last. For example, ids [7, 9, 12] plus a new 9 give [7, 12, 9]. Without it,
    /// the resource is appended and duplicates are kept.
    /// </summary>
    internal static PsdResource[] AppendOrReplaceResource(PsdResource[] resources, PsdResource resource, bool replaceExisting)
    {
        if (resources == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312870475));
        }

        List<PsdResource> result = new List<PsdResource>();
        if (resource != null)
        {
            foreach (PsdResource existing in resources)
            {
                if (!replaceExisting || resource.GetId() != existing.GetId())
                {
                    result.Add(existing);
                }
            }

            result.Add(resource);
        }

        return result.ToArray();
    }

    internal override Image GetFirstLayerOrSelf(ImageOptionsBase options)
    {
        // The first layer is returned when the document has layers, and the image itself when it
        // has none.
        if (this.GetLayers().Length != 0)
        {
            return this.GetLayers()[0];
        }

        return this;
    }

    internal void RemoveSpecialAdditionalInfo()
    {
        if (this.GetAdditionalInfo() != null)
        {
            // The loop does not stop at a match, so foundIndex ends at the last ImageResource
            // entry, and only that one entry is removed.
            int foundIndex = -1;
            for (int i = 0; i < this.GetAdditionalInfo().Length; i++)
            {
                if (this.GetAdditionalInfo()[i] is ImageResource)
                {
                    foundIndex = i;
                }
            }

            if (foundIndex != -1)
            {
                ResourceBase[] result = new ResourceBase[this.GetAdditionalInfo().Length - 1];
                int position = 0;
                for (int i = 0; i < this.GetAdditionalInfo().Length; i++)
                {
                    if (i != foundIndex)
                    {
                        result[position++] = this.GetAdditionalInfo()[i];
                    }
                }

                this.SetAdditionalInfo(result);
            }
        }
    }

    /// <summary>
    /// Inserts a Psd Layer into a specific position.
    /// </summary>
    /// <param name="index">The zero-based index at which a layer should be inserted.</param>
    /// <param name="item">The layer to insert.</param>
    internal void InsertLayerAt(int index, PsdLayer item)
    {
        // GetLayerCollection may insert a background layer first, so the index refers to the list
        // after that addition. Unlike AddLayerToCollection there is no range check, and
        // List.Insert throws ArgumentOutOfRangeException for an index past the end.
        List<PsdLayer> layers = this.GetLayerCollection(item);

        layers.Insert(index, item);
        this.layerAndMaskInfo.SetLayers(layers.ToArray());
    }

    /// <summary>
    /// Inserts the new layer after an existing layer.
    /// </summary>
    /// <param name="existingLayer">The existing layer.</param>
    /// <param name="newLayer">The new layer.</param>
    internal void InsertLayerAfter(PsdLayer existingLayer, PsdLayer newLayer)
    {
        lock (this.SyncRoot)
        {
            // Layers are matched by reference. For example, in [A, B, C] inserting after B puts
            // the new layer at index 2. A layer that is not found throws after the lock is
            // released.
            var len = this.GetLayerItems().Length;
            for (int i = 0; i < len; i++)
            {
                if (this.GetLayerItems()[i] == existingLayer)
                {
                    this.InsertLayerAt(i + 1, newLayer);
                    return;
                }
            }
        }

        throw new PsdImageException(string.Format("Layer {0} not found in collection!", existingLayer.GetName()));
    }

    /// <summary>
    /// Gets the <see cref="Image"/> to export.
    /// </summary>
    /// <param name="options">The image options.</param>
    /// <param name="rectangle">The rectangle to export.</param>
    /// <param name="exporter">The exporter.</param>
    /// <returns>This image.</returns>
    protected override Image GetImage2Export(ImageOptionsBase options, Rectangle rectangle, IImageExporter exporter)
    {
        // The image itself is always exported, whatever the options and rectangle.
        return this;
    }

    protected override void ReleaseManagedResources()
    {
        // Layers are disposed before the sections are dropped. imageData is cleared first so that
        // UpdateLayerData(null) only clears the layer array and does not rebuild a decoder from
        // data being released.
        if (this.GetLayerItems() != null)
        {
            foreach (PsdLayer layer in this.GetLayerItems())
            {
                layer.Dispose();
            }
        }

        this.imageData = null;
        this.UpdateLayerData(null);
        this.colorData = null;
        this.SetPsdHeader(null);
        this.SetPsdHeader(null);
        this.imageResources = null;
        this.layerAndMaskInfo = null;
        this.EndOperationInternal();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Saves data to the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    protected override void SaveData(Stream stream)
    {
        lock (this.GetSyncRoot())
        {
            // When UpdateModifiedDate is set, the XMP modify date is updated before the XMP packet
            // is copied into the resources below.
            if (this.UpdateModifiedDate)
            {
                this.UpdateXmpModifyDate();
            }

            using (StreamContainer container = new StreamContainer(stream))
            {
                lock (container.SyncRoot)
                {
                    if (this.GetPsdHeader().IsOpenInReadOnlyMode && this.DataStreamContainer != null)
                    {
                        // In read-only mode the original file bytes are copied as they are from
                        // the start, and none of the sections are rewritten.
                        this.DataStreamContainer.Position = 0;
                        StreamTextReader.CopyStream(this.DataStreamContainer, container);
                    }
                    else
                    {
                        IColorPalette compactPalette = this.Palette;

                        // The palette resources are rebuilt only when the compact flag differs
                        // from the last value written.
                        if (compactPalette != null && this.lastCompactPaletteValue != compactPalette.IsCompactPalette)
                        {
                            this.UpdatePaletteResource(compactPalette);
                        }

                        XmpPacketWrapper xmp = this.XmpData;
                        if (xmp != null)
                        {
                            XmpPacketBlock rs = new XmpPacketBlock();
                            rs.SetXmpPacket(xmp);
                            // Replacing by id keeps exactly one XMP block in the resources.
                            this.SetResources(AppendOrReplaceResource(this.GetResources(), rs, true));
                        }

                        LayerGroupInfo layersInfo;
                        this.imageResources.TryGetResource(out layersInfo);
                        // A layer-group resource is added only when linked layers exist and none
                        // is present. ReadGroupsFromLayers then refreshes whichever one exists.
                        if (this.layerAndMaskInfo.GetLinkedLayersRegistry().GetCount() > 0 && layersInfo == null)
                        {
                            layersInfo = new LayerGroupInfo();
                            layersInfo.LayerAndMaskInfo = this.layerAndMaskInfo;
                            this.imageResources.AddResource(layersInfo);
                        }

                        layersInfo?.ReadGroupsFromLayers();

                        // write Psd header
                        this.GetPsdHeader().WriteTo(container);
                        this.colorData.Save(container);
                        this.imageResources.WriteTo(container, this.version);
                        this.layerAndMaskInfo.Save(container, this.GetPsdHeader().GetBitDepth(), compactPalette, this.GetPsdHeader(), -1);
                        this.imageData.WriteCompressionMethod(container);

                        // The decoded block is opened at the current position, right after the
                        // compression code, using the header's mode, depth and compression.
                        using (DecodedImage decoded = CodecRegistry3.LoadBlock(
                            new PsdImageFormat(this.GetPsdHeader().GetColorMode(), this.imageData.GetCompressionMethod(), this.GetPsdHeader().GetBitDepth()),
                            container,
                            container.Position,
                            this.GetPsdHeader(),
                            this.Palette))
                        {
                            using (LayerRenderer.LayerCompositor loader = new LayerRenderer.LayerCompositor(this.GetLayers(), this.Bounds, this.GetPsdHeader(), decoded, this))
                            {
                                // The compositor renders the layers over the full bounds.
                                // LoadPartialArgb32Pixels pushes the pixels into it, and it writes
                                // them into the block.
                                loader.DispatchProcessing(this.GetProcessingContext(), this.Usage);
                                this.LoadPartialArgb32Pixels(this.Bounds, loader);
                                // Truncating to the block's end position removes leftover bytes
                                // when the target stream was longer than the new data.
                                container.Length = decoded.GetPosition();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Updates the dimensions.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    protected override void UpdateDimensions(int width, int height)
    {
        // Only the header changes here; unlike SetDimensions, the DataLoader is not replaced.
        this.psdHeader.SetWidth(width);
        this.psdHeader.SetHeight(height);
    }

    private static string CreateDefaultReplacementFont()
    {
        // The font registry's default name is used unless RuntimePlatform.IsNeverEnabled reports
        // true, in which case the system default font name is used.
        return !RuntimePlatform.IsNeverEnabled() ? FontRegistry2.GetDefaultInstance().DefaultFontName : System.Drawing.SystemFonts.DefaultFont.Name;
    }

    private void AddLayerToCollection(PsdLayer layer, int index)
    {            
        // GetLayerCollection returns a copy of the current layers, with a background layer added
        // if there were none, and it prepares the new layer. The array is stored back only after
        // the insert.
        List<PsdLayer> layers = this.GetLayerCollection(layer);

        if (index < 0 || index > layers.Count)
        {
            layers.Add(layer);
        }
        else
        {
            layers.Insert(index, layer);
        }

        this.layerAndMaskInfo.SetLayers(layers.ToArray());
    }

    private void OffsetLayerMaskBounds(PsdLayer layer, Rectangle rectangle)
    {
        lock (this.SyncRoot)
        {
            try
            {
                this.BeginOperationInternal(true);
                ImageSegment maskData = layer.GetLayerMaskData();
                if (maskData != null)
                {
                    Rectangle bounds = maskData.GetBounds();
                    // The mask moves by the crop origin. For example, a mask at (50, 60) cropped
                    // at (10, 20) moves to (40, 40).
                    bounds.Offset(-rectangle.Left, -rectangle.Top);
                    maskData.SetBounds(bounds);
                }
            }
            finally
            {
                this.EndOperationInternal(true);
            }
        }
    }

    private void OffsetLayerVectorMask(PsdLayer layer, Rectangle rectangle)
    {
        lock (this.SyncRoot)
        {
            try
            {
                this.BeginOperationInternal(true);
                // A shallow copy of the resource array is enumerated, and each vector path
                // resource is cropped in place against the size before the crop.
                foreach (ResourceBase resource in (ResourceBase[])layer.GetResources().Clone())
                {
                    if (resource is IVectorPathData)
                    {
                        VectorPathTransformer vectorPath = new VectorPathTransformer((IVectorPathData)resource, this.Width, this.Height);
                        vectorPath.Crop(rectangle);
                    }
                }
            }
            finally
            {
                this.EndOperationInternal(true);
            }
        }
    }

    /* update layer-based resources, they must be syncronized with merged layers
    so they could be cropped with reference of actual layers existing in a document */
    private void UpdateMergedLayerResources(Rectangle rect)
    {
        lock (this.SyncRoot)
        {
            try
            {
                this.BeginOperationInternal(true);
                foreach (PsdResource resourceEntity in this.GetResources())
                {
                    if (resourceEntity is IVectorPathData)
                    {
                        // Image-level vector path resources are cropped against the size before
                        // the crop, in step with the layer-level ones.
                        VectorPathTransformer vectorPath = new VectorPathTransformer((IVectorPathData)resourceEntity, this.Width, this.Height);
                        vectorPath.Crop(rect);
                    }
                }
            }
            finally
            {
                this.EndOperationInternal(true);
            }
        }
    }

    private void OffsetTextLayerTransform(PsdLayer layer, Rectangle rectangle)
    {
        lock (this.SyncRoot)
        {
            try
            {
                this.BeginOperationInternal(true);
                TextLayer textLayer = layer as TextLayer;
                if (textLayer == null)
                {
                    // Layers that are not text layers return here, and the finally still closes
                    // the bracket.
                    return;
                }

                // The transform is centered on half the pre-crop size with integer division; for
                // example, a 101×51 image gives (50, 25). A copy of the layer matrix is cropped
                // and then written back.
                RotateFlipTransform2 transform = new RotateFlipTransform2(this.Width / 2, this.Height / 2);
                transform.SetMatrix((double[])textLayer.GetTransform().Clone());
                transform.Crop(rectangle);
                textLayer.SetTransform(transform.GetMatrix());
            }
            finally
            {
                this.EndOperationInternal(true);
            }
        }
    }

    private int GetNewLayerId()
    {
        int newLayerId;
        // The id is the highest existing id plus one. For example, ids 3 and 7 give 8. With no
        // layers the result is 2, and with layers but no id records it is 1.
        if (this.GetLayers().Length != 0)
        {
            newLayerId = this.GetLastLayerId();
        }
        else
        {
            newLayerId = 1;
        }

        return newLayerId + 1;
    }

    private List<PsdLayer> GetLayerCollection(PsdLayer newLayer)
    {
        // For a document without layers, the current merged pixels are first loaded into a
        // full-canvas "Background" layer with id 1, which becomes the bottom layer.
        List<PsdLayer> result = new List<PsdLayer>(this.layerAndMaskInfo.GetLayers());

        if (this.layerAndMaskInfo.GetLayerCount() == 0)
        {
            PsdLayer bl = this.GetBackgroundImageLayer(1);

            bl.SetContainer(this);
            PartialArgbPixelLoader loader = new PartialArgbPixelLoader(bl);
            this.LoadPartialArgb32Pixels(this.Bounds, loader);
            result.Add(bl);

            LayerRenderer.PsdImageLoader imageLoader = new LayerRenderer.PsdImageLoader(this);
            // The loader switch comes after the background has been filled, so its pixels are
            // still read through the previous merged loader.
            this.ReplaceDataLoader(imageLoader, default(Size?));
        }

        // This runs before the layer is stored, so GetNewLayerId inside
        // UpdateMissingLayerResources still counts the old array. For an empty document a new
        // layer gets id 2, above the background's 1.
        newLayer.SetContainer(this);
        this.UpdateMissingLayerResources(newLayer);
        return result;
    }

    private PsdLayer GetBackgroundImageLayer(int id)
    {
        string displayName = "Background";
        PsdLayer result = this.CreateImageLayer(id, displayName, this.Width, this.Height, false);

        return result;
    }

    private PsdLayer CreateImageLayer(int id, string name, int width, int height, bool flag)
    {
        // Image layers always start at the canvas origin with the given size.
        return ImageLayerBuilder.CreateImage(id, this.layerAndMaskInfo, name, new Rectangle(0, 0, width, height), flag);
    }

    private bool ShouldProcessDirectly()
    {
        // Indexed and Duotone documents are always processed as a single image, whatever their
        // layers.
        if (this.psdHeader.GetColorMode() == ColorModes.Indexed || this.psdHeader.GetColorMode() == ColorModes.Duotone)
        {
            return true;
        }

        return this.GetLayerItems().Length == 0;
    }

    private int GetLastLayerId()
    {
        // Returns 2 when there is no layer info or array, and 0 when layers carry no id record.
        // Only the first IntValueRecord of each layer is read, and the highest value wins.
        if (this.layerAndMaskInfo == null || this.layerAndMaskInfo.GetLayers() == null)
        {
            return 2;
        }

        int result = 0;
        foreach (PsdLayer layer in this.layerAndMaskInfo.GetLayers())
        {
            if (layer.GetResources() != null)
            {
                foreach (ResourceBase obj in layer.GetResources())
                {
                    if (obj is IntValueRecord)
                    {
                        result = Math.Max(result, ((IntValueRecord)obj).GetValue());
                        break;
                    }
                }
            }
        }

        return result;
    }

    private void DetachLayers()
    {
        List<PsdLayer> newResources = new List<PsdLayer>(this.GetLayers());
        // Walks backwards while removing so that earlier indexes stay valid.
        for (int i = newResources.Count - 1; i >= 0; i--)
        {
            PsdLayer layer = newResources[i];
            if (layer is ImageSourceBase)
            {
                newResources.Remove(layer);
            }
        }

        // The layer array is replaced only when something was removed, which avoids a needless
        // SetDimensions and loader reset.
        if (this.GetLayers().Length != newResources.Count)
        {
            this.SetLayers(newResources.ToArray());
        }
    }

    private void SetDimensions(int width, int height)
    {
        lock (this.SyncRoot)
        {
            try
            {
                this.BeginOperationInternal(true);

                // The header gets the new size, and a fresh compositor loader is installed.
                this.psdHeader.SetWidth(width);
                this.psdHeader.SetHeight(height);

                // Need to reset settings, otherwise if new size changed to smaller size will not take effect.
                this.DataLoader = new LayerRenderer.PsdImageLoader(this);
            }
            finally
            {
                this.EndOperationInternal(true);
            }
        }
    }

    private void InitializeDeserialized(PsdHeader header, RawEntryBlock colorsData, 
        PsdResourceCollection imageResources,
        PsdLayerInfo layerAndMaskInfo,
        PsdLoadContext imageData,
        int version,
        LoadOptions loadOptions,
        bool defaultImageData)
    {
        // Any null section throws before a field is assigned, so a failure leaves the instance
        // unchanged.
        if (header == null)
        {
            throw new ArgumentNullException("header");
        }

        if (colorsData == null)
        {
            throw new ArgumentNullException("colorsData");
        }

        if (imageResources == null)
        {
            throw new ArgumentNullException("imageResources");
        }

        if (layerAndMaskInfo == null)
        {
            throw new ArgumentNullException("layerAndMaskInformation");
        }

        if (imageData == null)
        {
            throw new ArgumentNullException("imageData");
        }

        this.SetPsdHeader(header);
        this.colorData = colorsData;
        this.imageResources = imageResources;
        this.layerAndMaskInfo = layerAndMaskInfo;
        this.layerAndMaskInfo.SetLoadOptions(loadOptions);
        this.imageData = imageData;
        this.version = version;

        // Loaded images use ImageTransformer2 as the cached image, which Rotate and Resize then
        // use instead of their raw paths.
        this.SetCachedImage(new ImageTransformer2(this));
        this.UseRawData = false;
        this.smartObjectProvider = SmartObjectContainer.Create(this);

        // Layers get this image as their container before SetActiveLayer, which rejects layers
        // that belong elsewhere.
        if (this.layerAndMaskInfo.GetLayers().Length > 0)
        {
            // attach layers to owner to ensure image-container is not-null
            for (int i = 0; i < this.layerAndMaskInfo.GetLayers().Length; i++)
            {
                this.layerAndMaskInfo.GetLayers()[i].SetContainer(this);
            }

            // Initialize active layer
            this.SetActiveLayer(this.layerAndMaskInfo.GetLayers()[0]);
        }

        if (this.imageResources != null && this.imageResources.Resources != null)
        {
            IccProfileBlock iccObj;
            if (this.imageResources.TryGetResource(out iccObj))
            {
                // An embedded profile is used only when its format fits the color mode: CMYK with
                // the primary format, RGB with the secondary, grayscale with the tertiary. The
                // embedded RGB or CMYK resource fills the other slot; any other pairing leaves the
                // profiles unset.
                Stream profileStream = iccObj.GetProfileStream();
                if (this.GetPsdHeader().GetColorMode() == ColorModes.Cmyk
                    && StreamFormatChecker.IsPrimaryFormat(profileStream))
                {
                    this.cmykColorProfile = new StreamSource(profileStream);
                    this.rgbColorProfile = EmbeddedResources.CreateSecondaryResourceSource();
                }
                else if (this.GetPsdHeader().GetColorMode() == ColorModes.Rgb
                    && StreamFormatChecker.IsSecondaryFormat(profileStream))
                {
                    this.rgbColorProfile = new StreamSource(profileStream);
                    this.cmykColorProfile = EmbeddedResources.CreatePrimaryResourceSource();
                }
                else if (this.GetPsdHeader().GetColorMode() == ColorModes.Grayscale
                    && StreamFormatChecker.IsTertiaryFormat(profileStream))
                {
                    this.grayColorProfile = new StreamSource(profileStream);
                    this.rgbColorProfile = EmbeddedResources.CreateSecondaryResourceSource();
                }
            }

            XmpPacketBlock xmpObj;
            if (this.imageResources.TryGetResource(out xmpObj))
            {
                this.XmpData = xmpObj.GetXmpPacket();
            }
        }

        // The merged decoder is built even when it is not installed, because whether it is null
        // decides if a compositor loader is set.
        Image2 dataLoader = this.imageData.CreateImage(this.cmykColorProfile, this.rgbColorProfile, loadOptions);

        this.usePhotoshopCompatibilityMode = false;
        if (loadOptions != null && loadOptions is TextFormatSource)
        {
            this.usePhotoshopCompatibilityMode = ((TextFormatSource)loadOptions).GetUseStrictParsing();
        }

        // The merged data is used for files without layers, or in compatibility mode. Otherwise
        // layers are composed by PsdImageLoader, but only when a merged decoder exists.
        if (defaultImageData || this.GetUsePhotoshopCompatibilityMode())
        {
            if (dataLoader != null)
            {
                this.DataLoader = dataLoader;
            }
        }
        else if (dataLoader != null)
        {
            this.DataLoader = new LayerRenderer.PsdImageLoader(this);
        }

        this.linkedLayersManager = new ImageLinkTable(this, this.GetLayerAndMaskInfo().GetLinkedLayersRegistry());
    }

    private void CreateNew(RasterImageAdapter imageToExport, ColorModes colorMode, short bitsPerChannel, short channels, int version, CompressionMethod compression)
    {
        this.UseRawData = false;
        try
        {
            lock (this.GetSyncRoot())
            {
                IColorPalette pal = imageToExport.RasterImage.Palette;
                // Indexed and Duotone modes need a palette on the source image and throw before
                // any section is built.
                if (colorMode == ColorModes.Indexed || colorMode == ColorModes.Duotone)
                {
                    if (pal == null)
                    {
                        throw new PsdImageException(
                            "Indexed or Duotone mode required color palette to be specified, in the image to export.");
                    }
                }

                this.SetPsdHeader(new PsdHeader());

                // Create header
                PsdHeader header = this.GetPsdHeader();
                header.SetBitDepth(bitsPerChannel);
                header.SetChannels(channels);
                header.SetColorMode(colorMode);
                header.SetHeight(imageToExport.RasterImage.Height);
                header.SetWidth(imageToExport.RasterImage.Width);
                // The header is validated only after depth, channels, mode and size are all set.
                header.Validate();
                this.colorData = new RawEntryBlock();

                if (colorMode == ColorModes.Indexed || colorMode == ColorModes.Duotone)
                {
                    // The palette is converted to raw entries that become the color mode data.
                    // Only these modes write color data; others leave it empty.
                    IIndexedPalette quavalior = PaletteConverter2.ToRawPalette(pal);

                    this.colorData.SetRawEntriesData(quavalior.RawEntries);

                    // update pal
                    pal = quavalior;
                }

                this.imageResources = new PsdResourceCollection();
                // The transparency resources are built from the converted palette and the given
                // version into a fresh resource collection.
                this.imageResources.Resources = PaletteConverter2.BuildTransparencyList(this.imageResources.Resources, pal, version).ToArray();

                this.layerAndMaskInfo = new PsdLayerInfo();
                this.imageData = new PsdLoadContext();
                this.imageData.SetCompressionMethod(compression);
                this.version = version;
                // The source adapter supplies the pixels. The palette is taken from the source
                // image, while quavalior feeds only the color data and resources.
                this.DataLoader = imageToExport;
                this.Palette = imageToExport.RasterImage.Palette;
            }
        }
        catch
        {
            // The adapter has no owner if construction fails, so it is disposed here before the
            // exception is rethrown.
            imageToExport.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Creates the new.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <param name="palette">The palette.</param>
    /// <param name="colorMode">The color mode.</param>
    /// <param name="bitsPerChannel">The bits per channel.</param>
    /// <param name="channels">The channels.</param>
    /// <param name="version">The file version.</param>
    /// <param name="compression">The compression.</param>
    /// <exception cref="PsdImageException">
    /// Indexed or Duotone mode required color palette to be specified, in the image
    /// to export.
    /// </exception>
    private void CreateNew(int width, int height, IColorPalette palette, ColorModes colorMode, short bitsPerChannel, short channels, int version, CompressionMethod compression)
    {
        lock (this.GetSyncRoot())
        {
            // This check matches the adapter overload but uses the palette passed in.
            if (colorMode == ColorModes.Indexed || colorMode == ColorModes.Duotone)
            {
                if (palette == null)
                {
                    throw new PsdImageException(
                        "Indexed or Duotone mode required color palette to be specified, in the image to export.");
                }
            }

            IColorPalette pal = palette;
            this.SetPsdHeader(new PsdHeader());

            // Create header
            PsdHeader header = this.GetPsdHeader();
            header.SetBitDepth(bitsPerChannel);
            header.SetChannels(channels);
            header.SetColorMode(colorMode);
            header.SetHeight(height);
            header.SetWidth(width);
            header.Validate();
            this.SetCachedImage(new ImageTransformer2(this));
            this.colorData = new RawEntryBlock();

            if (colorMode == ColorModes.Indexed || colorMode == ColorModes.Duotone)
            {
                IIndexedPalette quavalior = PaletteConverter2.ToRawPalette(palette);

                this.colorData.SetRawEntriesData(quavalior.RawEntries);

                // update pal
                pal = quavalior;
            }

            this.imageResources = new PsdResourceCollection();
            this.imageResources.Resources = PaletteConverter2.BuildTransparencyList(this.imageResources.Resources, pal, version).ToArray();

            this.layerAndMaskInfo = new PsdLayerInfo();
            this.imageData = new PsdLoadContext();
            this.imageData.SetCompressionMethod(compression);
            this.version = version;
            // Here the image palette is the converted one for Indexed and Duotone, and the given
            // palette for other modes.
            this.Palette = pal;
        }
    }

    private void UpdatePaletteResource(IColorPalette pal)
    {
        IIndexedPalette quavalior = null;
        // A null palette leaves the compact flag unchanged and writes empty color mode data.
        if (pal != null)
        {
            quavalior = PaletteConverter2.ToRawPalette(pal);
            this.lastCompactPaletteValue = pal.IsCompactPalette;
        }

        // insert or replace entities
        List<PsdResource> lst = PaletteConverter2.BuildTransparencyList(
            this.imageResources.Resources, quavalior, this.version);
        // The transparency resources and the raw color entries are replaced together, so both
        // always describe the same palette.
        var rawEntries = quavalior == null ? new byte[0] : quavalior.RawEntries;
        this.imageResources.Resources = lst.ToArray();
        this.colorData.SetRawEntriesData(rawEntries);
    }

    private void UpdateMissingLayerResources(PsdLayer layer)
    {
        int layerId = -1;
        string name;
        IntValueRecord idRecord;
        // An id record of zero or less is given a fresh id. For example, with the highest existing
        // id 4, it becomes 5. A layer without an id record keeps -1 here.
        if (layer.TryGetResource(out idRecord))
        {
            layerId = idRecord.GetValue();
            if (layerId <= 0)
            {
                int newId = this.GetNewLayerId();
                layerId = newId;
                idRecord.SetValue(newId);
            }
        }

        DataBlock nameBlock;
        // An empty name becomes "Layer " plus the id, so the layer above gets "Layer 5". Without a
        // valid id a fixed default name is used.
        if (layer.TryGetResource(out nameBlock) && string.IsNullOrEmpty(nameBlock.GetText()))
        {
            if (layerId <= 0)
            {
                name = StringDecoder.DecodeString(312871376);
            }
            else
            {
                name = "Layer " + layerId.ToString();
            }

            nameBlock.SetText(name);
        }

        FillLayer fillLayer = layer as FillLayer;
        // Fill layers need a PatternSet among the global resources and have their fill bounds
        // applied.
        if (fillLayer != null)
        {
            this.EnsurePatternSet();
            fillLayer.ApplyFillBounds();
        }

        // A layer whose header depth is 0 takes the document's bit depth.
        if (layer.GetHeader().GetBitDepth() == 0)
        {
            layer.GetHeader().SetBitDepth(this.GetPsdHeader().GetBitDepth());
        }
    }

    private void EnsurePatternSet()
    {
        lock (this.SyncRoot)
        {
            ResourceBase[] resources = this.GetAdditionalInfo();
            if (resources == null)
            {
                resources = new ResourceBase[0];
            }

            // Nothing is added when a PatternSet is already present.
            for (int i = 0; i < resources.Length; i++)
            {
                if (resources[i] is PatternSet)
                {
                    return;
                }
            }

            PatternSet patterns = new PatternSet();
            patterns.Header = this.GetPsdHeader();
            // The array grows by one with the new PatternSet last. For example, three entries
            // become four.
            ResourceBase[] result = new ResourceBase[resources.Length + 1];
            for (int i = 0; i < result.Length; i++)
            {
                if (i < resources.Length)
                {
                    result[i] = resources[i];
                }
                else
                {
                    result[i] = patterns;
                }
            }

            this.SetAdditionalInfo(result);
        }
    }
}
