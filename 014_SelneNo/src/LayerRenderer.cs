/*
 * Composites the layers of a PSD image into a requested region, either as ARGB pixels or as raw
 * pixel data converted from CMYKA. PsdImageLoader receives a load request and wraps it in a
 * PartialLoadSession, which builds a LayerCompositor for the chosen output. It then hands both to
 * TileProcessor. LayerCompositor walks the layer array in order, drawing plain layers, groups and
 * clipping groups into a buffered raster before passing the result to the final loader.
 * LayerPixelLoader supplies a single layer's pixels with its layer effects blended in, and
 * BlendArgbPixels is a standalone two-color blend helper.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.Sources;
using Newtonsoft.Json;

/// <summary>
/// Holds the pixel-blend helper and the loader, session and compositor types as nested classes.
/// </summary>
internal sealed class LayerRenderer
{
    /// <summary>
    /// Composites two colors, the result taking the greater of their alphas.
    /// </summary>
    /// <param name="c">The base color</param>
    /// <param name="strokeEffectColor">The overlay color</param>
    /// <param name="opacity">The opacity</param>
    /// <returns>Result color</returns>
    internal static int BlendArgbPixels(int c, int strokeEffectColor, float opacity)
    {
        byte fillOpacity = (byte)((c >> 24) & 0xff);
        // The overlay alpha is scaled by opacity and truncated by the byte cast, so an alpha of
        // 255 at opacity 0.5 gives 127.
        byte strokeEffectOpacity = (byte)((strokeEffectColor >> 24 & 0xff) * opacity);
        byte resultOpacity;

        // A fully transparent base returns the overlay exactly as passed, without the opacity
        // scaling applied.
        if (fillOpacity == 0)
        {
            return strokeEffectColor;
        }

        if (strokeEffectOpacity == 0)
        {
            return c;
        }

        // For example, a base alpha of 128 and a scaled overlay alpha of 127 give a result alpha
        // of 128. Only the color channels are mixed.
        resultOpacity = System.Math.Max(fillOpacity, strokeEffectOpacity);

        byte r0 = (byte)((c >> 16) & 0xff);
        byte g0 = (byte)((c >> 8) & 0xff);
        byte b0 = (byte)c;

        byte r1 = (byte)((strokeEffectColor >> 16) & 0xff);
        byte g1 = (byte)((strokeEffectColor >> 8) & 0xff);
        byte b1 = (byte)strokeEffectColor;

        // The mixing weight comes from the scaled overlay alpha. With 127 it is about 0.498, so a
        // base red of 200 and an overlay red of 0 give (byte)(200 * 0.502), which is 100.
        var length = strokeEffectOpacity / 255f;

        var r = (byte)((r0 * (1 - length)) + (r1 * length));
        var g = (byte)((g0 * (1 - length)) + (g1 * length));
        var b = (byte)((b0 * (1 - length)) + (b1 * length));

        var retVal = (int)resultOpacity << 24 | r << 16 | g << 8 | b;

        return retVal;
    }

    /// <summary>
    /// Supplies one layer's ARGB pixels to a tile pipeline. Which constructor is used decides the
    /// path Process takes: with a cached raster or without one, and with or without channel
    /// buffers.
    /// </summary>
    internal sealed class LayerPixelLoader : IPartialArgb32PixelLoader
    {
        private PsdLayer fillImg;
        /// <summary>
        /// When this is non-null, Process takes the cached path; otherwise it merges effects
        /// straight from the layer.
        /// </summary>
        private RasterImage imgCache;
        private int destImgWidth;
        private int[] destImgPixels;
        private Rectangle destImgBounds;
        private PsdChannelInfo[] channelMaskInfo;
        private Point location;
        /// <summary>
        /// This is the layer's own rectangle, and MergeEffects adds its origin to tile coordinates
        /// to read the layer's region.
        /// </summary>
        private Rectangle cachedLayerBounds;

        /// <summary>
        /// This leaves the cache and channels unset, so Process always goes through MergeEffects,
        /// and only when both of the layer's opacities are above zero.
        /// </summary>
        public LayerPixelLoader(PsdLayer fillImg)
        {
            this.fillImg = fillImg;
            this.cachedLayerBounds = fillImg.GetRectangle();
        }

        public LayerPixelLoader(PsdLayer fillImg, Rectangle bounds, Point location, Rectangle cachedLayerBounds, int[] destImgPixels)
        {
            this.fillImg = fillImg;
            this.destImgBounds = bounds;
            this.destImgPixels = destImgPixels;
            this.location = location;
            this.cachedLayerBounds = cachedLayerBounds;
        }

        /// <summary>
        /// Binds a cached raster together with a destination buffer and bounds. With no channels
        /// set, the cached path renders the raster and its effects into the tile.
        /// </summary>
        public LayerPixelLoader(RasterImage img, PsdLayer layer, int destImgWidth, int[] destImgPixels, Rectangle destImgBounds)
        {
            this.imgCache = img;
            this.fillImg = layer;
            this.destImgWidth = destImgWidth;
            this.SetArgbBuffer(destImgPixels);
            this.destImgBounds = destImgBounds;
            this.cachedLayerBounds = layer.GetRectangle();
        }

        /// <summary>
        /// With channels set, the cached path copies tile pixels into these per-channel byte
        /// buffers instead of rendering effects.
        /// </summary>
        public LayerPixelLoader(RasterImage img, PsdLayer layer)
        {
            this.imgCache = img;
            this.fillImg = layer;

            // Creates four empty channels: transparency, red, green and blue
            var channelMaskInformation = new PsdChannelInfo[] { new PsdChannelInfo(), new PsdChannelInfo(), new PsdChannelInfo(), new PsdChannelInfo() };
            // Each buffer holds one byte per layer pixel, so a 100 by 50 layer gives four
            // 5000-byte arrays.
            var count = this.fillImg.Width * this.fillImg.Height;
            byte[] channels = new byte[count];
            byte[] channels2 = new byte[count];
            byte[] channels3 = new byte[count];
            byte[] channels4 = new byte[count];

            // Puts an empty buffer into each channel
            channelMaskInformation[0].SetData(channels);
            channelMaskInformation[1].SetData(channels2);
            channelMaskInformation[2].SetData(channels3);
            channelMaskInformation[3].SetData(channels4);

            for (int i = 0; i < channelMaskInformation.Length; i++)
            {
                // Index 0 gets id -1 and indexes 1 to 3 get ids 0 to 2.
                channelMaskInformation[i].SetChannelId((short)(i - 1));
            }

            this.SetChannels(channelMaskInformation);
        }

        public PsdChannelInfo[] GetChannels()
        {
            return this.channelMaskInfo;
        }

        public void SetChannels(PsdChannelInfo[] channelData)
        {
            this.channelMaskInfo = channelData;
        }

        public int[] GetArgbBuffer()
        {
            return this.destImgPixels;
        }

        public void SetArgbBuffer(int[] destImgPixels)
        {
            this.destImgPixels = destImgPixels;
        }

        /// <summary>
        /// The tile pipeline calls this once per tile. bounds is the tile's rectangle inside
        /// pixels, and startPoint and endPoint delimit the requested area.
        /// </summary>
        public void Process(Rectangle bounds, int[] pixels, Point startPoint, Point endPoint)
        {
            if (this.imgCache != null)
            {
                this.PartialArgb32PixelsLoaderWithImgCache(bounds, pixels, startPoint, endPoint);
            }
            else
            {
                this.PartialArgb32PixelsLoaderWithoutImgCache(pixels, startPoint, endPoint);
            }
        }

        private void PartialArgb32PixelsLoaderWithoutImgCache(int[] layerPixels, Point startPoint, Point endPoint)
        {
            // Both the effective and the plain opacity must be positive; otherwise the tile buffer
            // is left untouched.
            if (this.fillImg.ComputeEffectiveOpacity() > 0 && this.fillImg.GetOpacity() > 0)
            {
                this.MergeEffects(layerPixels, new Rectangle(startPoint.X, startPoint.Y, endPoint.X - startPoint.X, endPoint.Y - startPoint.Y), startPoint, endPoint, this.fillImg);
            }
        }

        private void PartialArgb32PixelsLoaderWithImgCache(Rectangle bounds, int[] pixels, Point startPoint, Point endPoint)
        {
            // Clips the requested start and end area to the tile bounds. Both branches below work
            // on this rectangle.
            var newRectangle = Rectangle.Intersect(new Rectangle(startPoint, new Size(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y)), bounds);

            // This branch runs only for a loader built without channels, and only when the layer
            // is not fully transparent. Otherwise the channel branch below, or nothing, runs.
            if (this.GetChannels() == null)
            {
                if (this.fillImg.ComputeEffectiveOpacity() > 0)
                {
                    // Shifts the clipped area into image coordinates by the layer's offset, then
                    // limits it to the layer's own rectangle and to the destination bounds.
                    newRectangle.X += this.fillImg.GetLeft();
                    newRectangle.Y += this.fillImg.GetTop();
                    newRectangle.Intersect(new Rectangle(this.fillImg.GetLeft(), this.fillImg.GetTop(), this.fillImg.Width, this.fillImg.Height));
                    newRectangle.Intersect(this.destImgBounds);

                    // A negative layer offset also moves the start point by the same amount, so
                    // effects rendering sees the part of the layer that lies off the canvas.
                    if (this.fillImg.GetLeft() < 0)
                    {
                        startPoint.X += this.fillImg.GetLeft();
                    }

                    if (this.fillImg.GetTop() < 0)
                    {
                        startPoint.Y += this.fillImg.GetTop();
                    }

                    // Loads the whole cached raster, applies the layer mask if there is one, and
                    // then copies its rows that overlap the tile into pixels.
                    var tmpDestImg = this.imgCache.LoadArgb32Pixels(this.imgCache.Bounds);

                    if (this.fillImg.GetLayerMaskData() != null)
                    {
                        PixelCompositor.ApplyMaskLayer(this.fillImg.GetRectangle(), this.fillImg.GetLayerMaskData(), tmpDestImg);
                    }

                    PixelCompositor.CopyIntersectingRows(pixels, bounds, tmpDestImg, this.fillImg.GetRectangle());

                    // Effects are rendered from the tile pixels that now hold the layer. A null
                    // result means effects are absent or disabled, and the copied layer pixels
                    // stay as they are.
                    var effects = this.RenderLayerEffects(pixels, this.destImgBounds, startPoint, endPoint, this.fillImg);

                    if (effects == null)
                    {
                        return;
                    }

                    // The effect pixels and their rectangle, the pair's first and second items,
                    // are blended over the tile with the layer's blend mode and plain opacity.
                    PixelCompositor.BlendPixels(pixels, bounds, effects.First(), effects.Second(), this.fillImg.GetBlendModeKey(), this.fillImg.GetOpacity());
                    return;
                }
            }

            // Writes the tile's ARGB values back into the layer's channel buffers, one byte per
            // channel, at layer-space index column + row * width.
            if (this.GetChannels() != null)
            {
                var localDataChannel = this.GetChannels();
                var redChannel = localDataChannel[0].GetData();
                var greenChannel = localDataChannel[1].GetData();
                var blueChannel = localDataChannel[2].GetData();
                var alphaChannel = localDataChannel[3].GetData();

                // Width takes the layer lock, so it is read once rather than for every pixel.
                var fillWidth = this.fillImg.Width;

                // Work out where we want to end copy to.
                var end = newRectangle.Left + (newRectangle.Bottom * fillWidth);

                // Caps the copy at the buffer length. For example, width 100, height 50, left 10
                // and bottom 60 give 10 + 6000, which is clamped to 5000.
                if (end > fillWidth * this.fillImg.Height)
                {
                    end = fillWidth * this.fillImg.Height;
                }

                // So now for each pixel on the source image we can find the appropriate
                // pixel for the destination image.
                for (var row = newRectangle.Top; row < newRectangle.Bottom; ++row)
                {
                    for (var column = newRectangle.Left; column < newRectangle.Right; ++column)
                    {
                        // Indexes past the clamp are skipped, so no channel buffer is written out
                        // of range.
                        var x = column + (row * fillWidth);
                        if (x >= end)
                        {
                            continue;
                        }

                        // This is the same pixel's index in the tile buffer, counted relative to
                        // the tile's top-left corner.
                        var y = ((row - bounds.Top) * bounds.Width) + (column - bounds.Left);
                        greenChannel[x] = (byte)(pixels[y] >> 16);
                        blueChannel[x] = (byte)(pixels[y] >> 8);
                        alphaChannel[x] = (byte)pixels[y];
                        redChannel[x] = (byte)(pixels[y] >> 24);
                    }
                }

                // Set the layer channels from the pixels.
                this.fillImg.SetChannels(localDataChannel);

                // After the filled channels are handed back to the layer, its channels are reset
                // and the tile's pixels are saved into the layer over the clipped area.
                this.fillImg.ResetChannels();

                // Copies a series of 32-bit, ARGB32 formatted pixels to the current image, using the specified rectangle.
                this.fillImg.SaveArgb32Pixels(newRectangle, pixels);
            }
        }

        /// <summary>
        /// Reads the layer's pixels for the tile and renders its effects. It then writes into
        /// layerPixels either the plain layer region or the effects blended with the layer's blend
        /// mode and opacity.
        /// </summary>
        private void MergeEffects(int[] layerPixels, Rectangle bounds, Point startPoint, Point endPoint, PsdLayer image)
        {
            // Tile coordinates are relative to the layer, so adding the cached layer origin turns
            // them into image coordinates for reading. For example, tile (0,0,64,64) on a layer at
            // (30,40) reads (30,40,64,64).
            bounds = new Rectangle(bounds.Left + this.cachedLayerBounds.Left, bounds.Top + this.cachedLayerBounds.Top, bounds.Width, bounds.Height);
            var imagePixels = PixelCompositor.ReadRegion(bounds, image);
            var effects = this.RenderLayerEffects(imagePixels, bounds, startPoint, endPoint, image);

            // With no effects to apply, the layer's rows are copied over unchanged.
            if (effects == null)
            {
                PixelCompositor.CopyIntersectingRows(layerPixels, bounds, imagePixels, bounds);
                return;
            }

            // The effects image can be larger than the tile, so only the part that overlaps the
            // tile is cut out and blended.
            var effectsBounds = Rectangle.Intersect(effects.Second(), bounds);
            var effectPixels = PixelCompositor.CopyRegion(effects.First(), effects.Second(), effectsBounds);

            PixelCompositor.BlendPixels(layerPixels, bounds, effectPixels, effectsBounds, image.GetBlendModeKey(), image.GetOpacity());
        }

        /// <summary>
        /// Returns the rendered effect pixels and the rectangle they cover, or null when no effects
        /// resource qualifies. Resources are read from this loader's layer, while buffers are set
        /// up for the layer argument.
        /// </summary>
        private Pair<int[], Rectangle> RenderLayerEffects(int[] pixels, Rectangle bounds, Point startPoint, Point endPoint, PsdLayer layer)
        {
            ResourceBase[] resources = this.fillImg.GetResources();
            PsdLayerEffects layerEffects = null;

            bool shouldPixelsBeAltered = false;
            bool isEffectEnabled = false;

            if (resources != null)
            {
                // If several effects resources exist, the last one found decides both flags and
                // which effects object is used.
                for (int i = 0; i < resources.Length; i++)
                {
                    var effects = resources[i] as PsdLayerEffects;

                    if (effects != null)
                    {
                        shouldPixelsBeAltered = effects.HasValidFields;
                        layerEffects = effects;
                        // The enabled flag comes from a boolean structure looked up by a decoded
                        // key. When the structure is missing, the flag keeps its previous value.
                        KeyedStreamBlock block = effects.FindStructure(StringDecoder.DecodeString(312536193));

                        if (block != null)
                        {
                            isEffectEnabled = ((BoolRecord)block).GetFlag();
                        }
                    }
                }
            }

            // Effects are rendered only when the resource has valid fields and the flag is set.
            // The buffers are initialized for the layer first.
            if (shouldPixelsBeAltered && isEffectEnabled)
            {
                layerEffects.InitializeBuffers(layer);

                return LayeredPixelLoader.RenderEffects(pixels, layerEffects, bounds, startPoint, endPoint, layer);
            }

            return null;
        }
    }

    /// <summary>
    /// Bundles the inputs of one partial load and owns the LayerCompositor that does the work. It
    /// is the region processor handed to TileProcessor.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    internal sealed class PartialLoadSession : DisposableObject, IRegionInvalidator
    {
        [JsonProperty]
        private IPartialArgb32PixelLoader partialLoader;

        [JsonProperty]
        private IPartialRawDataLoader rawLoader;

        [JsonProperty]
        private PsdLayer[] layers;

        [JsonProperty]
        private Rectangle rectangle;

        [JsonProperty]
        private RawDataSettings rawDataSettings;

        [JsonProperty]
        private StreamSource cmykColorProfile;

        [JsonProperty]
        private StreamSource rgbColorProfile;

        [JsonProperty]
        private IProgressSource progressInformer;

        [JsonProperty]
        private LayerRenderer.LayerCompositor saver;

        [JsonProperty]
        private PsdHeader header;

        /// <summary>
        /// The ARGB constructor leaves the raw-data fields null, so CreateSaver builds the ARGB
        /// compositor.
        /// </summary>
        public PartialLoadSession(PsdLayer[] layers, Rectangle rectangle, PsdHeader header, IPartialArgb32PixelLoader partialLoader, IProgressSource progressInformer)
        {
            this.rectangle = rectangle;
            this.partialLoader = partialLoader;
            this.progressInformer = progressInformer;
            this.layers = layers;
            this.header = header;
            this.CreateSaver();
        }

        /// <summary>
        /// The raw-data constructor leaves partialLoader null, so CreateSaver builds the raw
        /// compositor with the color profiles and settings.
        /// </summary>
        public PartialLoadSession(PsdLayer[] layers, Rectangle rectangle, PsdHeader header, IPartialRawDataLoader rawLoader, RawDataSettings rawDataSettings, StreamSource cmykColorProfile, StreamSource rgbColorProfile, IProgressSource progressInformer)
        {
            this.rectangle = rectangle;
            this.rawLoader = rawLoader;
            this.rawDataSettings = rawDataSettings;
            this.layers = layers;
            this.cmykColorProfile = cmykColorProfile;
            this.rgbColorProfile = rgbColorProfile;
            this.progressInformer = progressInformer;
            this.header = header;
            this.CreateSaver();
        }

        /// <summary>
        /// Picks the compositor constructor by which loader was supplied. A non-null ARGB loader
        /// wins.
        /// </summary>
        private void CreateSaver()
        {
            if (this.partialLoader != null)
            {
                this.saver = new LayerCompositor(
                this.layers,
                this.rectangle,
                this.header,
                this.partialLoader,
                this.progressInformer);
                }
            else
            {
                this.saver = new LayerRenderer.LayerCompositor(this.layers, this.rectangle, this.header, this.rawLoader, this.rawDataSettings, this.cmykColorProfile, this.rgbColorProfile, this.progressInformer);
            }
        }

        /// <summary>
        /// The session owns the compositor, so disposing the session disposes it unless it was
        /// already disposed.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            if (this.saver != null
                && !this.saver.Disposed)
            {
                this.saver.Dispose();
            }

            base.ReleaseManagedResources();
        }

        /// <summary>
        /// Passes this session and the two license values to the bridge invoker under a fixed
        /// string key.
        /// </summary>
        internal void DispatchOperation(object ventureLicense, EqualityStub pluginLicenseState)
        {
            BridgeInvoker invoker = Resources.GetBridgeInvoker();
            invoker.Invoke(Resources.OpenResource(), "ZSaQs1,CU]", new object[] { this, ventureLicense, pluginLicenseState });
        }
    }

    /// <summary>
    /// Entry point for loading a PSD image's composite pixels. It serves both ARGB region requests
    /// and raw-data requests by running a PartialLoadSession through TileProcessor.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    internal sealed class PsdImageLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
    {
        [JsonProperty]
        private PsdImage image;

        [JsonProperty]
        private RawDataSettings rawDataSettings = new RawDataSettings();

        /// <summary>
        /// Parameterless constructor used by Json.NET when deserializing, which then fills the
        /// opted-in fields.
        /// </summary>
        [JsonConstructor]
        private PsdImageLoader()
        {
        }

        public PsdImageLoader(PsdImage img)
        {
            this.image = img;
        }

        // Checks whether the image is in the CMYK colour mode so that raw data can be used
        public bool IsRawDataAvailable => this.image.GetPsdHeader().GetColorMode() == SelneNo.FileFormats.Psd.ColorModes.Cmyk;

        public RawDataSettings RawDataSettings => this.rawDataSettings;

        /// <summary>
        /// Holds the image's sync root for the whole load, so another load on the same image waits
        /// until this one finishes.
        /// </summary>
        public void LoadPartialArgb32Pixels(Rectangle bounds, IPartialArgb32PixelLoader loader)
        {
            lock (this.image.GetSyncRoot())
            {
                try
                {
                    // The progress source is sized by the number of layers, matching the one
                    // progress event per layer that the compositor raises.
                    var informer = ProgressHandlerWrapper2.Create(this.image.GetLayers().Length, this.image.GetLayerAndMaskInfo().GetLoadOptions());
                    var header = this.image.GetPsdHeader();

                    using (var processor = new LayerRenderer.PartialLoadSession(
                               this.image.GetLayers(),
                               bounds,
                               header,
                               loader,
                               informer))
                    {
                        // The session is dispatched with the license values before tiling, and it
                        // is disposed when the using block ends, which also disposes its
                        // compositor.
                        processor.DispatchOperation(this.GetVentureLicense(), this.GetPluginLicenseState());

                        // This is what actually writes the layers to the outputs
                        TileProcessor.Process(
                            bounds,
                            processor,
                            null);
                    }
                }
                finally
                {
                    // cleaning of the text layer caches
                    foreach (var layersToBeDeleted in this.image.GetLayers())
                    {
                        // This cleanup runs in the finally block, so text layer caches are
                        // released and cleared even when compositing throws.
                        var textLayer = layersToBeDeleted as TextLayer;
                        if (textLayer != null && textLayer.LayerCache != null)
                        {
                            textLayer.LayerCache.Dispose();
                            textLayer.LayerCache = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the ARGB load, this path takes no lock. It replaces the stored raw settings with
        /// the ones passed in before building the session.
        /// </summary>
        public void LoadRawData(Rectangle bounds, RawDataSettings rawDataSettings, IPartialRawDataLoader loader)
        {
            this.rawDataSettings = rawDataSettings;
            var originLayers = this.image.GetLayers();
            var header = this.image.GetPsdHeader();
            var options = this.image.GetLayerAndMaskInfo().GetLoadOptions();
            var informer = ProgressHandlerWrapper2.Create(this.image.GetLayers().Length, options);
            using (var processor =
                   new PartialLoadSession(
                       originLayers,
                       bounds,
                       header,
                       loader,
                       rawDataSettings,
                       this.image.GetCmykColorProfile(),
                       this.image.GetRgbColorProfile(),
                       informer))
            {
                processor.DispatchOperation(this.GetVentureLicense(), this.GetPluginLicenseState());

                // This is what actually writes the layers to the outputs
                TileProcessor.Process(
                    bounds,
                    processor,
                    null);
            }
        }

        /// <summary>
        /// Obtains an object from the bridge invoker, keyed by a fixed string, with this loader as
        /// the argument.
        /// </summary>
        private object GetVentureLicense()
        {
            object license = Resources.GetBridgeInvoker().InvokeWithResult(Resources.OpenResource(), "GVq<81,CV&", new object[] { this });

            return license;
        }

        /// <summary>
        /// Same bridge call pattern as GetVentureLicense under a different key, with the result
        /// cast to EqualityStub.
        /// </summary>
        private EqualityStub GetPluginLicenseState()
        {
            object license = Resources.GetBridgeInvoker().InvokeWithResult(Resources.OpenResource(), "KJbSD1,CV&", new object[] { this });

            return (EqualityStub)license;
        }
    }

    /// <summary>
    /// Draws a sequence of layers into a buffered raster, then hands the composite to the final
    /// ARGB loader or converts it to raw data. Groups and clipping groups are rendered through
    /// nested rasters and loader chains.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    internal sealed class LayerCompositor : DisposableObject, IPartialArgb32PixelLoader
    {
        [JsonProperty]
        private PsdLayer[] layers;

        /// <summary>
        /// The size of the requested region. Drawers and raw conversion use it for buffer
        /// dimensions.
        /// </summary>
        [JsonProperty]
        private Size size;

        [JsonProperty]
        private IPartialArgb32PixelLoader finalProcessor;

        /// <summary>
        /// Set only by the ARGB constructor, so a null value marks the raw-data path throughout
        /// Process.
        /// </summary>
        [JsonProperty]
        private PartialPixelLoader2 finalLoader;

        [JsonProperty]
        private StreamSource cmykColorProfile;

        [JsonProperty]
        private StreamSource rgbColorProfile;

        [JsonProperty]
        private RawDataSettings rawDataSettings;

        [JsonProperty]
        private RasterImage finalSaver;

        [JsonProperty]
        private RasterImage processingRaster;

        [JsonProperty]
        private IProgressSource progressInformer;

        /// <summary>
        /// Created on the first Process call when a raw loader is present. CreateDrawer then
        /// retargets it at each layer in turn.
        /// </summary>
        [JsonProperty]
        private PixelBlendLoader rawLayerLoader;

        [JsonProperty]
        private IPartialRawDataLoader rawLoader;

        [JsonProperty]
        private PsdHeader header;

        [JsonProperty]
        private object ventureLicense;

        [JsonProperty]
        private ConversionFlags pluginLicenseState;

        public LayerCompositor(PsdLayer[] layers, Rectangle bounds, PsdHeader header, IPartialArgb32PixelLoader loader, IProgressSource informer)
        {
            this.layers = layers;
            this.size = bounds.Size;
            // The working raster covers the image from the origin out to the region's far corner.
            // For example, bounds (10,20,100,50) become (0,0,110,70), while size stays 100 by 50.
            bounds = new Rectangle(0, 0, bounds.Width + bounds.Left, bounds.Height + bounds.Top);
            this.header = header;
            this.processingRaster = new BufferedArgbImage(bounds);
            this.finalSaver = this.processingRaster;
            this.finalProcessor = loader;
            this.progressInformer = informer;
            // The final loader reads back from the working raster and feeds the caller's loader.
            this.finalLoader = new PartialPixelLoader2(this.finalSaver, this.finalProcessor);
        }

        /// <summary>
        /// The raw constructor sizes the raster exactly to bounds and sets no final loader.
        /// </summary>
        public LayerCompositor(PsdLayer[] layers, Rectangle bounds, PsdHeader header, IPartialRawDataLoader loader, RawDataSettings rawDataSettings, StreamSource cmykColorProfile, StreamSource rgbColorProfile, IProgressSource progressInformer)
        {
            this.layers = layers;
            this.header = header;
            this.size = bounds.Size;
            this.rawDataSettings = rawDataSettings;
            this.rawLoader = loader;
            this.cmykColorProfile = cmykColorProfile;
            this.rgbColorProfile = rgbColorProfile;
            this.progressInformer = progressInformer;
            this.processingRaster = new BufferedArgbImage(bounds);
            this.finalSaver = this.processingRaster;
        }

        /// <summary>
        /// Passes this compositor and the two license values to the bridge invoker under a fixed
        /// string key.
        /// </summary>
        internal void DispatchProcessing(object ventureLicense, EqualityStub pluginLicenseState)
        {
            BridgeInvoker invoker = Resources.GetBridgeInvoker();
            invoker.Invoke(Resources.OpenResource(), "b;D+61,CU]", new object[] { this, ventureLicense, pluginLicenseState });
        }

        /// <summary>
        /// Processes an image
        /// </summary>
        /// <param name="bounds">Image bounds</param>
        /// <param name="pixels">Pixels</param>
        /// <param name="startPoint">Process start point</param>
        /// <param name="endPoint">Process end point</param>
        public void Process(Rectangle bounds, int[] pixels, Point startPoint, Point endPoint)
        {
            // Seeds the working raster with the tile's pixels, draws every layer into it in array
            // order, and then emits the result. The ARGB path uses the final loader; the raw path
            // converts CMYKA bytes to the requested format first.
            int i;
            var lineBounds = bounds;
            this.processingRaster.SaveArgb32Pixels(lineBounds, pixels);

            // Is raw data requested? Then we need to prepare according raw data loader
            PixelDataFormat requestedFormat = null;
            if (this.rawDataSettings != null)
            {
                requestedFormat = this.rawDataSettings.PixelDataFormat;
            }

            // preparing raw data loader
            if (this.rawLoader != null && this.rawLayerLoader == null)
            {
                // The raw blend loader starts out pointed at the first layer and its channels, so
                // layers must be non-empty on the raw path.
                this.rawLayerLoader = new PixelBlendLoader(lineBounds)
                {
                    Layer = this.layers[0],
                    ChannelInformation = this.layers[0].GetChannels()
                };
            }

            // The raw data path reports two additional progress steps
            if (this.finalLoader == null)
            {
                ProgressTracker.TryExtendProgressRange(this.progressInformer, 2);
            }

            for (i = 0; i < this.layers.Length; i++)
            {
                var currentLayer = this.layers[i];

                // Creating the drawer for the layer.
                var drawer = this.CreateDrawer(currentLayer, lineBounds);

                // A shape-layer entry stands for its owning group. Processing the group consumes
                // the entry, the group's children and, when present, its clipped layers.
                if (currentLayer is ColorPaletteObject shapeLayer)
                {
                    var shapeLayerIdOriginSource = shapeLayer.GetOwner();
                    ProgressTracker.TryRaiseProgressEvent(this.progressInformer, SelneNo.ProgressManagement.EventType.RelativeProgress);
                    // The index just past the group. For example, an entry at 3 with 2 children
                    // gives 6, and the loop increment then moves on to 7.
                    var keepGoing = i + shapeLayerIdOriginSource.GetChildLayers2().Length + 1;
                    bool isShapeCacheUndone = this.HasClippedLayerAfter(keepGoing);

                    // A pass-through group with no clipped layer after it is not drawn as a unit.
                    // Its children are reached one by one by the following iterations.
                    if (shapeLayerIdOriginSource.GetBlendModeKey() == BlendModeKind.PassThrough && !isShapeCacheUndone)
                    {
                        continue;
                    }

                    if (this.HasClippedLayerAfter(keepGoing))
                    {
                        this.ProcessClippingGroup(i, this.finalSaver, out var shapeLayerProcessed);

                        // Skips the group and every clipped layer that ProcessClippingGroup
                        // already drew.
                        i = keepGoing + shapeLayerProcessed;
                    }
                    else
                    {
                        this.DrawGroupLayer(shapeLayerIdOriginSource, this.finalSaver, lineBounds);

                        // The group's children were drawn by the nested compositor, so the loop
                        // jumps past them.
                        i = keepGoing;
                    }
                }
                else if (ShouldDrawLayer(currentLayer))
                {
                    // Updates a fill layer's rectangle from its mask or vector path before it is
                    // drawn.
                    PrepareFillLayer(currentLayer, this.size);

                    if (this.HasClippedLayerAfter(i))
                    {
                        this.ProcessClippingGroup(i, this.finalSaver, out var adjustmentLayerProcessed);
                        // The clipped layers after this base layer were drawn with it, so they are
                        // skipped.
                        i += adjustmentLayerProcessed;
                    }
                    else
                    {
                        this.DrawLayer(i, drawer, this.finalSaver, lineBounds, startPoint, endPoint);
                    }
                }

                // One progress event is raised per loop pass, including passes that skip a layer.
                ProgressTracker.TryRaiseProgressEvent(this.progressInformer, SelneNo.ProgressManagement.EventType.RelativeProgress);
            }

            // post processing
            if (requestedFormat == null && this.rawDataSettings != null)
            {
                // Refreshes the requested format from the settings in case it was not read before
                // the layer loop.
                requestedFormat = this.rawDataSettings.PixelDataFormat;
            }

            if (this.finalLoader != null)
            {
                this.finalLoader.Process(lineBounds);
            }
            else
            {
                // The raw path requires both the blend loader and the raw output loader, and
                // throws when either is missing.
                var sourceRectangleDataLoader = this.rawLayerLoader;
                if (sourceRectangleDataLoader == null)
                {
                    throw new ArgumentNullException(StringDecoder.DecodeString(312536234));
                }

                if (this.rawLoader == null)
                {
                    throw new ArgumentNullException(StringDecoder.DecodeString(312536139));
                }

                var rawPixels = sourceRectangleDataLoader.Pixels;
                if (this.rawDataSettings != null)
                {
                    // One output row holds channels times width bytes. For example, 5 channels at
                    // width 200 give 1000.
                    this.rawDataSettings.LineSize = this.rawDataSettings.PixelDataFormat.ChannelsCount * lineBounds.Width;
                }

                ProgressTracker.TryRaiseProgressEvent(this.progressInformer, SelneNo.ProgressManagement.EventType.RelativeProgress);
                // The composite is always treated as CMYKA input, and is converted or inverted in
                // place before the raw loader receives it.
                this.ConvertRawPixels(lineBounds, PixelDataFormat.Cmyka, requestedFormat, ref rawPixels);
                ProgressTracker.TryRaiseProgressEvent(this.progressInformer, SelneNo.ProgressManagement.EventType.RelativeProgress);
                this.rawLoader.Process(lineBounds, rawPixels, startPoint, endPoint);
            }
        }

        /// <summary>
        /// The working raster is disposed under both names, and the Disposed check keeps it from
        /// being disposed a second time when both fields hold the same object.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            if (this.finalSaver != null && !this.finalSaver.Disposed)
            {
                this.finalSaver.Dispose();
            }

            if (this.processingRaster != null && !this.processingRaster.Disposed)
            {
                this.processingRaster.Dispose();
            }

            base.ReleaseManagedResources();
        }

        /// <summary>
        /// Creates the loader: input loader plus layer masks, written into the current image
        /// </summary>
        /// <param name="loader">The input loader.</param>
        /// <param name="current">The current image.</param>
        /// <param name="translationBounds">The translation bounds.</param>
        /// <param name="shapeLayer">The layer masks.</param>
        /// <returns>The loader writing into the current image</returns>
        internal static IRegionInvalidator CreateLoaderChain(IPartialArgb32PixelLoader loader, BufferedArgbImage current, Rectangle translationBounds, ImageSegment[] shapeLayer)
        {
            // Builds a chain that runs the input loader, then one mask loader per segment in the
            // given order, then writes into current. The chain is wrapped so it can be fed to
            // TileProcessor.
            var loaders = new List<IPartialArgb32PixelLoader>();
            loaders.Add(loader);
            foreach (var shape in shapeLayer)
            {
                loaders.Add(new PartialArgbLoader3(shape, translationBounds, false));
            }

            loaders.Add(new PartialArgbPixelLoader(current));
            var sourceRectangleLoader = new CompositePixelLoader2(loaders.ToArray());
            return new PartialPixelLoader2(current, sourceRectangleLoader);
        }

        /// <summary>
        /// Gets the masks of the pass-through child layers
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <returns>The layer mask array</returns>
        internal static ImageSegment[] CollectRawLayers(PsdLayer layer)
        {
            // Collects the masks of direct children that both have a mask and use pass-through
            // blending.
            var shapes = new List<ImageSegment>();
            var set = layer.GetChildLayers();
            for (int i = 0; i < set.Count; i++)
            {
                if (set[i].GetLayerMaskData() != null && set[i].GetBlendModeKey() == BlendModeKind.PassThrough)
                {
                    // Inserting at the front reverses child order, so children a, b and c give the
                    // masks c, b, a.
                    shapes.Insert(0, set[i].GetLayerMaskData());
                }
            }

            return shapes.ToArray();
        }

        /// <summary>
        /// Sets a fill layer's rectangle to the bounds of its mask, or of its rasterized vector
        /// path when it has no mask. Only a size change makes it get a new vector fill loader.
        /// </summary>
        private static void PrepareFillLayer(PsdLayer adj, Size imageSize)
        {
            var fmAdj = (VectorPathDataBase)adj.GetResourceByType(typeof(VectorPathDataBase));
            Rectangle adjBounds = Rectangle.Empty;
            if (adj.GetLayerMaskData() != null)
            {
                // A changed vector path is re-applied to the layer mask at image size and then
                // saved as the new original, so an unchanged path is not applied again.
                if (fmAdj != null && fmAdj.HasChanged())
                {
                    PsdLoader2.ApplyLayerMask(adj, fmAdj, imageSize.Width, imageSize.Height);
                    fmAdj.SaveOriginal();
                }

                adjBounds = adj.GetLayerMaskData().GetBounds();
            }
            else if (fmAdj != null && adj is FillLayer)
            {
                // Without a mask, a fill layer's vector path is rasterized at image size just to
                // measure its bounds.
                var k = new VectorPathRasterizer(fmAdj, imageSize.Width, imageSize.Height);
                adjBounds = k.GetMaskBounds();
            }

            var fillLayer = adj as FillLayer;
            if (fillLayer != null)
            {
                if (!adjBounds.IsEmpty)
                {
                    // The size is compared before the rectangle is replaced. A new pixel loader is
                    // attached only when the size actually changes.
                    var has_invalid_layer = fillLayer.GetRectangle().Size != adjBounds.Size;
                    fillLayer.SetRectangle(adjBounds);
                    if (has_invalid_layer)
                    {
                        fillLayer.SetPixelLoader(new VectorFillLoader(fillLayer), null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the nearest earlier layer with positive width and height, or null when i is zero
        /// or less.
        /// </summary>
        private static PsdLayer FindPreviousNonEmptyLayer(int i, PsdLayer[] layer)
        {
            if (i <= 0)
            {
                return null;
            }

            int j = i - 1;
            PsdLayer adj = null;
            for (; j >= 0; j--)
            {
                adj = layer[j];

                if (adj.Width > 0 && adj.Height > 0)
                {
                    break;
                }
            }

            // If no earlier layer has positive size, the scan ends on layer 0, which is returned
            // even though it is empty.
            return adj;
        }

        /// <summary>
        /// Groups and hidden layers are never drawn as ordinary layers. Layers with no size are
        /// drawn only if they are image-source or fill layers.
        /// </summary>
        private static bool ShouldDrawLayer(PsdLayer adj)
        {
            if (!adj.IsVisible())
            {
                return false;
            }

            if (!adj.IsGroupVisible())
            {
                return false;
            }

            if (adj is PsdLayerGroup)
            {
                return false;
            }

            // A zero-size image-source layer falls through and returns true.
            if (adj.Width <= 0 || adj.Height <= 0)
            {
                if (!(adj is ImageSourceBase))
                {
                    return adj is FillLayer;
                }
            }

            return true;
        }

        /// <summary>
        /// Renders the group's children through a nested compositor into a cached raster, applies
        /// the group mask, and then blends the result onto image with the group's blend mode and
        /// effective opacity.
        /// </summary>
        private void DrawGroupLayer(PsdLayerGroup solidLayer, RasterImage image, Rectangle bounds)
        {
            using (var cachedSolidLayer = new BufferedArgbImage(solidLayer, bounds.Width, bounds.Height))
            {
                var cachedLoader = new PartialArgbPixelLoader(cachedSolidLayer);
                // The nested compositor is seeded with this all-zero buffer, so the children are
                // drawn over a transparent background.
                var solidLayerPixels = new int[bounds.Width * bounds.Height];
                using (var fakeProcessor = new LayerCompositor(solidLayer.GetChildLayers2(), bounds, solidLayer.GetHeader(), cachedLoader, this.progressInformer))
                {
                    // The cached loader receives the nested result and writes it into the cached
                    // group raster.
                    fakeProcessor.Process(bounds, solidLayerPixels, bounds.Location, new Point(bounds.Right, bounds.Bottom));
                }

                // When bounds has no value, nothing is blended onto image.
                if (bounds.HasValue)
                {
                    ApplyMask(solidLayer.GetLayerMaskData(), cachedSolidLayer, bounds);
                    // The offset moves reads back by the positive part of the bounds origin.
                    // Bounds at (10,20) read the cache at (-10,-20).
                    var q = new CompositePixelLoader2(new IPartialArgb32PixelLoader[] { new PartialPixelLoader((IRasterImageArgb32PixelLoader)cachedSolidLayer, bounds, solidLayer.GetBlendModeKey(), solidLayer.ComputeEffectiveOpacity(), new Point(-Math.Max(0, bounds.Left), -Math.Max(0, bounds.Top)), true), new PartialArgbPixelLoader((IPixelWriter)image) });
                    var o = new PartialPixelLoader2(image, q);
                    TileProcessor.Process(bounds, o, null);
                }
            }
        }

        /// <summary>
        /// A null mask leaves the image unchanged. Otherwise the image is run through a mask chain
        /// that reads from and writes back to the same raster.
        /// </summary>
        private static void ApplyMask(ImageSegment shape, BufferedArgbImage image, Rectangle bounds)
        {
            if (shape != null)
            {
                var loader = CreateLoaderChain(image, image, bounds, new[] { shape });
                TileProcessor.Process(bounds, loader, null);
            }
        }

        /// <summary>
        /// Counts the layers clipped to the layer.
        /// </summary>
        /// <returns>
        /// The count of clipped layers.
        /// </returns>
        /// <param name='i'>
        /// Index of layer.
        /// </param>
        private int CountClippedLayers(int i)
        {
            // Counts the layers between i and the first later layer that is neither clipped nor a
            // group, excluding that layer. If a group sits directly before the stopping layer, the
            // count is reduced by one.
            int j = 0;
            bool sc = false;
            for (int k = i + 1; k < this.layers.Length; k++)
            {
                PsdLayer adj = this.layers[k];
                bool bs = adj is PsdLayerGroup;
                if (adj.GetClipping() == 0 && !bs)
                {
                    j = k - i - 1;
                    if (sc)
                    {
                        j--;
                        break;
                    }
                    break;
                }

                sc = bs;
            }

            // For example, with i = 2 and layer 5 as the stopping layer the count is 2, or 1 if
            // layer 4 is a group. A zero count is replaced by the number of all layers after i.
            if (j == 0)
            {
                j = this.layers.Length - i - 1;
            }

            return j;
        }

        /// <summary>
        /// Converts a CMYKA buffer in place into the requested format. Non-CMYK targets go through
        /// the color profiles, if any, and a pixel converter. CMYK targets only have their four
        /// color bytes inverted.
        /// </summary>
        private void ConvertRawPixels(Rectangle bounds, PixelDataFormat sourceFormat, PixelDataFormat requestedFormat, ref byte[] pixels)
        {
            int i;
            // Records whether the input carries alpha before sourceFormat is reassigned below.
            var isSourceFormatWithAlpha = sourceFormat == PixelDataFormat.Cmyka;
            if (requestedFormat != PixelDataFormat.Cmyk && requestedFormat != PixelDataFormat.Cmyka)
            {
                // color profile transformation should be applied first and is applied only when a CMYK profile is present
                if (this.cmykColorProfile != null)
                {
                    // reserving a byte for each pixel to store the opacity value of CMYKA
                    var rgbaPixels = new byte[4 * size.Width * size.Height];
                    // The profile transform writes RGBA. Every later step then treats the buffer
                    // as Rgba32Bpp.
                    PsdRasterLoader2.ConvertPixelData(bounds, pixels, rgbaPixels, this.cmykColorProfile, this.rgbColorProfile, PixelDataFormat.Cmyka, PixelDataFormat.Rgba32Bpp, this.ventureLicense, this.pluginLicenseState, header, 0);
                    sourceFormat = PixelDataFormat.Rgba32Bpp;
                    // restoring opacity for CMYKA
                    if (isSourceFormatWithAlpha)
                    {
                        // CMYKA pixels are 5 bytes with alpha last, and RGBA pixels are 4 bytes
                        // with alpha last. Alpha at source index 4, 9, 14 is copied to target
                        // index 3, 7, 11.
                        var endingIndex = 4;
                        for (i = 3; i < rgbaPixels.Length; i += 4)
                        {
                            rgbaPixels[i] = pixels[endingIndex];
                            endingIndex += 5;
                        }
                    }

                    // saving pixels for further raw data post-processing
                    pixels = rgbaPixels;
                }

                // after color profile transformation we can do the rest conversions
                var pPixelCon = PixelConverterFactory.Create(
                    size.Width,
                    size.Height,
                    sourceFormat.ChannelsCount * size.Width,
                    null,
                    sourceFormat,
                    bounds,
                    null,
                    requestedFormat,
                    requestedFormat.ChannelsCount * size.Width,
                    DitheringMethods.PaletteIgnore,
                    null,
                    null,
                    0, this.ventureLicense, this.pluginLicenseState);

                // The output buffer holds one byte per requested channel per pixel of the full
                // region size.
                var finalPixels =
                    new byte[requestedFormat.ChannelsCount * size.Width * size.Height];

                pPixelCon.ReadRegion(bounds, pixels, 0, finalPixels, 0);
                pixels = finalPixels;
            }
            else
            {
                // inverting the CMYK channels of each CMYKA pixel
                for (i = 0; i < pixels.Length; i += 5)
                {
                    // Each byte becomes 255 minus its value, so 0x00 turns into 0xFF. The alpha
                    // byte at offset 4 is left as it is.
                    pixels[i] = (byte)~pixels[i];
                    pixels[i + 1] = (byte)~pixels[i + 1];
                    pixels[i + 2] = (byte)~pixels[i + 2];
                    pixels[i + 3] = (byte)~pixels[i + 3];
                }
            }
        }

        /// <summary>
        /// Text layers, and image-source layers at index 0, use the layer's drawer. Image-source
        /// layers further down are blended through a loader chain masked against the nearest
        /// earlier non-empty layer's bounds.
        /// </summary>
        private void DrawLayer(int i, RasterDrawer drawer, RasterImage saver, Rectangle drawingBounds, Point startPoint, Point endPoint)
        {
            var fmLayer = this.layers[i];
            if (fmLayer is TextLayer)
            {
                drawer.Process(drawingBounds, saver, startPoint, endPoint);
            }
            else if (fmLayer is ImageSourceBase rdv)
            {
                // FindPreviousNonEmptyLayer always returns a layer for an index of 1 or more.
                if (i >= 1)
                {
                    var maskRdv = FindPreviousNonEmptyLayer(i, this.layers);
                    var layerMaskLoader = new PartialArgbLoader3(fmLayer.GetLayerMaskData(), maskRdv.Bounds, false);

                    var masks = new List<IPartialArgb32PixelLoader>();
                    masks.Add(new ArgbPixelLoader4(saver));
                    masks.Add(rdv.GetProcessor());
                    masks.Add(layerMaskLoader);
                    foreach (var shape in CollectRawLayers(fmLayer))
                    {
                        masks.Add(new PartialArgbLoader3(shape, maskRdv.Bounds, false));
                    }

                    // The inner chain reads the current raster, runs the layer's processor,
                    // applies the layer mask and any pass-through child masks, all in the earlier
                    // layer's bounds.
                    var fakeAfterLoader = new CompositePixelLoader2(masks.ToArray());
                    // The outer chain blends the inner chain's result with the layer's blend mode
                    // and effective opacity, and writes it back into saver.
                    var fakeBeoreLoader = new CompositePixelLoader2(new IPartialArgb32PixelLoader[] { new PartialPixelLoader(fakeAfterLoader, maskRdv.GetRectangle(), fmLayer.GetBlendModeKey(), fmLayer.ComputeEffectiveOpacity(), default(Point), false), new PartialArgbPixelLoader((IPixelWriter)saver) });
                    var finalLoader = new PartialPixelLoader2(saver, fakeBeoreLoader);
                    TileProcessor.Process(drawingBounds, finalLoader, null);
                    return;
                }

                drawer.Process(drawingBounds, saver, startPoint, endPoint);
            }
            else
            {
                drawer.Process(drawingBounds, saver, startPoint, endPoint);
            }
        }

        /// <summary>
        /// In raw mode the shared raw blend loader is pointed at this layer and its channels before
        /// the drawer is created. Drawers therefore have to run in layer order.
        /// </summary>
        private RasterDrawer CreateDrawer(PsdLayer layer, Rectangle drawingBounds)
        {
            if (this.rawLoader != null)
            {
                this.rawLayerLoader.ChannelInformation = layer.GetChannels();
                this.rawLayerLoader.Layer = layer;
            }

            // Text layers get a PartialRawDataLayer drawer, and all other layers a
            // RawDataRasterRenderer. Both receive the region size, raw settings and raw blend
            // loader.
            return layer is TextLayer ? new PartialRawDataLayer(layer, this.size, this.rawDataSettings, this.rawLayerLoader) : new RawDataRasterRenderer(layer, this.size, this.rawDataSettings, this.rawLayerLoader);
        }

        /// <summary>
        /// Draws a base layer or group together with the layers clipped to it into a cached raster,
        /// and then composites that raster onto img. adjs returns how many clipped layers were
        /// consumed.
        /// </summary>
        private void ProcessClippingGroup(int i, RasterImage img, out int adjs)
        {
            var currentLayer = this.layers[i];
            var cachedLayerBounds = currentLayer.GetRectangle();

            BufferedArgbImage cachedImage = null;
            try
            {
                // For a shape entry or a group, the whole group is rendered into the cache, and
                // the clipped layers begin after its children.
                if (currentLayer is ColorPaletteObject || currentLayer is PsdLayerGroup)
                {
                    PsdLayerGroup currentSolidLayer;
                    if (currentLayer is ColorPaletteObject shape)
                    {
                        currentSolidLayer = shape.GetOwner();
                    }
                    else
                    {
                        currentSolidLayer = (PsdLayerGroup)currentLayer;
                    }

                    cachedLayerBounds = currentSolidLayer.GetUnionBounds();
                    // The cache spans from the origin to the far corner of the group's union. For
                    // example, a union of (50,60,100,80) becomes (0,0,150,140).
                    cachedLayerBounds = new Rectangle(0, 0, cachedLayerBounds.Right, cachedLayerBounds.Bottom);

                    cachedImage = new BufferedArgbImage(currentSolidLayer, cachedLayerBounds);

                    this.DrawGroupLayer(currentSolidLayer, cachedImage, img.Bounds);

                    // Moves past the group's children so that the clipped-layer count starts at
                    // the group's last child.
                    i += currentSolidLayer.GetChildLayers2().Length + 1;
                    adjs = this.CountClippedLayers(i);
                }
                else
                {
                    cachedImage = new BufferedArgbImage(currentLayer, currentLayer.Bounds);
                    var intersection = Rectangle.Intersect(img.Bounds, cachedLayerBounds);
                    // Converts the overlap of img and the layer into layer-local coordinates for
                    // filling the cache.
                    intersection = new Rectangle(intersection.Left - cachedLayerBounds.Left, intersection.Top - cachedLayerBounds.Top, intersection.Width, intersection.Height);

                    adjs = this.CountClippedLayers(i);
                    // When the layer misses the region, the progress range is reduced by the
                    // clipped layers that raise no events. adjs is still returned so the caller
                    // skips them.
                    if (!intersection.HasValue)
                    {
                        // skipping layer because there is no intersection
                        ProgressTracker.TryExtendProgressRange(this.progressInformer, -adjs);
                        return;
                    }

                    // Fills the cache with the layer's own pixels and effects, masked by its layer
                    // mask.
                    var fakePreLoader = CreateLoaderChain(new LayerRenderer.LayerPixelLoader(currentLayer), cachedImage, cachedLayerBounds, new[] { currentLayer.GetLayerMaskData() });
                    TileProcessor.Process(intersection, fakePreLoader, null);
                }

                var defaultProcessor = new PartialArgbLoader3((IRasterImageArgb32PixelLoader)cachedImage, cachedImage.Bounds);
                // Clipped layers follow the base at positions i + 1 through i + adjs.
                for (int j = i; j < i + adjs; j++)
                {
                    var adj = this.layers[j + 1];

                    ProgressTracker.TryRaiseProgressEvent(this.progressInformer, SelneNo.ProgressManagement.EventType.RelativeProgress);

                    // hidden layers and groups are skipped
                    if (adj.IsVisible() && !(adj is PsdLayerGroup))
                    {
                        var adjBounds = adj.GetRectangle();

                        if (adj is ImageSourceBase imageSource)
                        {
                            // An image-source clipped layer is applied over the whole cache
                            // through the base layer's mask.
                            var fakeLoader = new CompositePixelLoader2(new IPartialArgb32PixelLoader[] { new PartialPixelLoader8(imageSource), new PartialArgbLoader3(currentLayer.GetLayerMaskData(), cachedImage.Bounds, true), new PartialArgbPixelLoader(cachedImage) });
                            var fakeFinalLoader = new PartialPixelLoader2(cachedImage, fakeLoader);
                            TileProcessor.Process(cachedImage.Bounds, fakeFinalLoader, null);
                        }
                        else
                        {
                            // Converts between cache and clipped-layer coordinates. A cache at
                            // (0,0) and a layer at (30,40) give (-30,-40).
                            var mod = new Point(cachedLayerBounds.Left - adjBounds.Left, cachedLayerBounds.Top - adjBounds.Top);

                            // Each other clipped layer is blended with its own mode and effective
                            // opacity, then restricted by the base pixels already in the cache and
                            // by its own mask, and written back to the cache.
                            var fakeAfterLoader = new CompositePixelLoader2(
                                new IPartialArgb32PixelLoader[]
                                {
                                    new PartialPixelLoader(new LayerPixelLoader(adj), adj.Bounds, adj.GetBlendModeKey(), adj.ComputeEffectiveOpacity(), mod, true),
                                    defaultProcessor,
                                    new PartialArgbLoader3(adj.GetLayerMaskData(), adjBounds, false),
                                    new PartialArgbPixelLoader(cachedImage)
                                });
                            var fakeFinalLoader = new PartialPixelLoader2(cachedImage, fakeAfterLoader);
                            TileProcessor.Process(
                                cachedImage.Bounds,
                                fakeFinalLoader,
                                null);
                        }
                    }
                }

                // The finished cache is read with the base layer's blend mode and plain opacity,
                // not its effective opacity.
                var r = new PartialPixelLoader((IRasterImageArgb32PixelLoader)cachedImage, cachedLayerBounds, currentLayer.GetBlendModeKey(), currentLayer.GetOpacity(), default(Point), true);
                IPartialArgb32PixelLoader q = new LayeredPixelLoader(currentLayer, img.Bounds);
                var masks = CollectRawLayers(currentLayer);
                BufferedArgbImage parentImg = null;
                try
                {
                    // When the base has pass-through child masks, the layered view of img is first
                    // masked into a copy of img, and that copy replaces q.
                    if (masks.Length != 0)
                    {
                        parentImg = new BufferedArgbImage(img, img.Bounds);
                        IRegionInvalidator fakeMaskLoader = CreateLoaderChain(q, parentImg, img.Bounds, masks);
                        TileProcessor.Process(img.Bounds, fakeMaskLoader, null);
                        q = parentImg;
                    }

                    var i5 = new PartialArgbPixelLoader((IPixelWriter)img);
                    // Blends the cache result, the underlying pixels and img's writer in that
                    // order, and writes the composite into img.
                    var fakeProcessor = new CompositePixelLoader2(new IPartialArgb32PixelLoader[] { r, q, i5 });
                    var compositeLoader = new PartialPixelLoader2(img, fakeProcessor);
                    TileProcessor.Process(img.Bounds, compositeLoader, null);
                }
                finally
                {
                    if (parentImg != null && !parentImg.Disposed)
                    {
                        parentImg.Dispose();
                    }
                }
            }
            finally
            {
                // The cache is disposed even when drawing throws, and the Disposed check keeps it
                // from being disposed twice.
                if (cachedImage != null && !cachedImage.Disposed)
                {
                    cachedImage.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns true only when a layer follows index and that next layer's clipping value is 1.
        /// Layers further on are never examined.
        /// </summary>
        private bool HasClippedLayerAfter(int index)
        {
            for (var k = index + 1; k < this.layers.Length; k++)
            {
                var adj = this.layers[k];
                if (adj.GetClipping() == 0)
                {
                    return false;
                }

                // The loop returns on its first pass, so only the layer at index + 1 is ever
                // checked.
                return this.layers[index + 1].GetClipping() == 1;
            }

            return false;
        }
    }
}
