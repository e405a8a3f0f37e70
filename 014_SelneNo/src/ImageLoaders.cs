/*
 * Composites the layers of a PSD image into a requested rectangle and delivers the result either
 * as ARGB32 pixels or as raw channel bytes. RasterImageLoader builds a PixelLoadSession,
 * dispatches it through the shared script engine with a state object and comparer taken from that
 * engine, lets RectangleTiler.ProcessRegion push the rectangle through it, and disposes it in a
 * finally block. The session owns a LayerProcessor created by one of its two constructors. Which
 * constructor was used decides whether Process ends by forwarding the work image through a
 * PartialLoaderAdapter or by converting raw bytes for an IPartialRawDataLoader. LayerPixelLoader
 * moves pixels between tiles, layer channels and target images and applies filled vector masks,
 * while BlendArgb32 is a standalone pixel blend.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Psd;
using SelneNo.ProgressManagement;
using SelneNo.Sources;

internal sealed partial class ImageLoaders
{
    /// <summary>
    /// Blends foreground over background. The opacity scales the foreground alpha, the result keeps
    /// the larger of the two alphas, and each colour is interpolated by the scaled foreground
    /// alpha. For example, an opaque blue background 0xFF0000FF under foreground 0x80FF0000 at
    /// opacity 1 gives foreAlpha 128 and weight about 0.502, so red comes out near 128, blue near
    /// 127, and alpha is max(255, 128) = 255.
    /// </summary>
    internal static int BlendArgb32(int background, int foreground, float opacity)
    {
        // A fully transparent background returns the foreground as it is, so its alpha is not
        // scaled by the opacity in this case.
        byte backAlpha = (byte)(background >> 24);
        if (backAlpha == 0)
        {
            return foreground;
        }

        // The alpha is masked to 0–255, scaled by the opacity and truncated by the byte cast. For
        // example, alpha 200 at opacity 0.5 gives 100, and any product below 1 becomes 0, which
        // returns the background unchanged.
        byte foreAlpha = (byte)((foreground >> 24 & 255) * opacity);
        if (foreAlpha == 0)
        {
            return background;
        }

        // Taking the maximum rather than combining the alphas means the result is never less
        // opaque than either input.
        byte alpha = Math.Max(backAlpha, foreAlpha);
        byte backRed = (byte)(background >> 16);
        byte backGreen = (byte)(background >> 8);
        byte backBlue = (byte)background;
        byte foreRed = (byte)(foreground >> 16);
        byte foreGreen = (byte)(foreground >> 8);
        byte foreBlue = (byte)foreground;
        // The colour weight uses the opacity-scaled alpha, so opacity fades the colours as well as
        // the alpha.
        float weight = foreAlpha / 255f;
        byte red = (byte)(backRed * (1f - weight) + foreRed * weight);
        byte green = (byte)(backGreen * (1f - weight) + foreGreen * weight);
        byte blue = (byte)(backBlue * (1f - weight) + foreBlue * weight);
        // The byte values widen to int before shifting, so an alpha of 128 or more sets the sign
        // bit and the packed ARGB value is negative.
        return alpha << 24 | red << 16 | green << 8 | blue;
    }

    /// <summary>
    /// Public entry point for a PsdImage2, exposing both ARGB32 pixel loading and raw channel
    /// loading over the same layer stack.
    /// </summary>
    [Configuration(FormatKind.Binary)]
    internal sealed class RasterImageLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
    {
        #region Fields
        [Serialized]
        private PsdImage2 image;
        /// <summary>
        /// This starts as a fresh settings object and is replaced by every LoadRawData call, so the
        /// property reports the settings of the latest raw load.
        /// </summary>
        [Serialized]
        private RawDataSettings rawDataSettings = new RawDataSettings();
        #endregion

        #region Constructor
        [DefaultConstructor]
        protected RasterImageLoader() { }

        public RasterImageLoader(PsdImage2 image)
        {
            this.image = image;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Raw data is offered only for CMYK images, which matches LayerProcessor treating its raw
        /// source as Cmyka before any conversion.
        /// </summary>
        public Boolean IsRawDataAvailable
        {
            get { return image.GetHeader().GetColorMode() == ColorModes.Cmyk; }
        }

        public RawDataSettings RawDataSettings
        {
            get { return rawDataSettings; }
        }
        #endregion

        #region Methods.Public
        /// <summary>
        /// Holds the image's sync root for the whole load, so two ARGB loads of the same image run
        /// one after the other. Progress is sized by the layer count, and the session is disposed
        /// before the text-layer cleanup runs.
        /// </summary>
        public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
        {
            lock (image.GetSyncRoot())
            {
                try
                {
                    IProgressSource2 progress = ProgressEventAdapter.Create(image.GetLayers().Length, image.GetLayerCollection().bgfj());
                    PsdHeader header = image.GetHeader();
                    PixelLoadSession session = new PixelLoadSession(image.GetLayers(), rectangle, header, loader, progress);
                    try
                    {
                        // The session is dispatched with this loader's state and comparer before
                        // ProcessRegion pushes any tile through it.
                        session.Dispatch(GetProcessState(), GetComparer());
                        RectangleTiler.ProcessRegion(rectangle, session, (IProgressSource)null);
                    }
                    finally
                    {
                        session.Dispose();
                    }
                }
                finally
                {
                    // Runs even when loading throws, so every TextLayer leaves this call with its
                    // PreviewImage disposed and set to null.
                    foreach (PsdLayer layer in image.GetLayers())
                    {
                        TextLayer textLayer = layer as TextLayer;
                        if (textLayer != null && textLayer.PreviewImage != null)
                        {
                            textLayer.PreviewImage.Dispose();
                            textLayer.PreviewImage = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The settings are stored in the field first so that RawDataSettings reflects this call.
        /// Unlike the ARGB path, this method takes no lock on the image's sync root.
        /// </summary>
        public void LoadRawData(Rectangle rectangle, RawDataSettings settings, IPartialRawDataLoader rawDataLoader)
        {
            rawDataSettings = settings;
            PsdLayer[] layers = image.GetLayers();
            PsdHeader header = image.GetHeader();
            IProgressSource progressSource = image.GetLayerCollection().bgfj();
            ProgressEventAdapter progress = ProgressEventAdapter.Create(image.GetLayers().Length, progressSource);
            // The secondary stream source becomes the session's source profile and the primary
            // stream source becomes its target profile, following the constructor's parameter
            // order.
            PixelLoadSession session = new PixelLoadSession(layers, rectangle, header, rawDataLoader, settings,
                image.GetSecondaryStreamSource(), image.GetPrimaryStreamSource(), progress);
            try
            {
                session.Dispatch(GetProcessState(), GetComparer());
                RectangleTiler.ProcessRegion(rectangle, session, (IProgressSource)null);
            }
            finally
            {
                session.Dispose();
            }
        }
        #endregion

        #region Methods.Private
        /// <summary>
        /// Returns an opaque object from the shared engine, with this loader as the argument. This
        /// class passes it straight to Dispatch without reading it.
        /// </summary>
        private object GetProcessState()
        {
            return ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "Hc!Y;`5Ta^", new object[] { this });
        }

        /// <summary>
        /// The engine result is cast, so any result of another type raises InvalidCastException
        /// here.
        /// </summary>
        private NeverEqualComparer GetComparer()
        {
            return (NeverEqualComparer)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "hnm7J`5Ta]", new object[] { this });
        }
        #endregion
    }

    /// <summary>
    /// Composites one session's layers tile by tile into a work image. The ARGB constructor sets
    /// partialLoader, while the raw constructor leaves it null and sets rawDataLoader instead.
    /// Process checks partialLoader to choose how each tile ends.
    /// </summary>
    [Configuration(FormatKind.Binary)]
    internal sealed class LayerProcessor : DisposableObject, IPartialArgb32PixelLoader
    {
        #region Fields
        [Serialized]
        private PsdLayer[] layers;
        [Serialized]
        private Size regionSize;
        [Serialized]
        private IPartialArgb32PixelLoader argbLoader;
        /// <summary>
        /// Non-null only in ARGB mode. Process relies on this field being null to recognise raw
        /// mode.
        /// </summary>
        [Serialized]
        private PartialLoaderAdapter partialLoader;
        [Serialized]
        private StreamSource sourceProfile;
        [Serialized]
        private StreamSource targetProfile;
        [Serialized]
        private RawDataSettings rawDataSettings;
        /// <summary>
        /// Both constructors point workImage and bufferImage at the same Argb32RasterImage, so
        /// layers render into the buffer that holds the incoming tile.
        /// </summary>
        [Serialized]
        private RasterImage workImage;
        [Serialized]
        private RasterImage bufferImage;
        [Serialized]
        private IProgressSource2 progress;
        /// <summary>
        /// Created lazily on the first raw-mode tile and then rebound to each layer by
        /// CreateOperation.
        /// </summary>
        [Serialized]
        private FiveByteRawLoader rawLoader;
        [Serialized]
        private IPartialRawDataLoader rawDataLoader;
        [Serialized]
        private PsdHeader header;
        /// <summary>
        /// Passed unchanged, together with colorContext, to LoadRawDataChunk and CreateConverter
        /// during raw conversion.
        /// </summary>
        [Serialized]
        private object state;
        [Serialized]
        private ColorTransformContext colorContext;
        #endregion

        #region Constructor
        [DefaultConstructor]
        protected LayerProcessor() { }

        /// <summary>
        /// ARGB mode keeps the requested size in regionSize but allocates the buffer from the
        /// origin to the rectangle's right and bottom edges. For example, (10,20,100,50) gives
        /// regionSize 100×50 and a buffer of (0,0,110,70).
        /// </summary>
        public LayerProcessor(PsdLayer[] layers, Rectangle rectangle, PsdHeader header, IPartialArgb32PixelLoader loader, IProgressSource2 progress)
        {
            this.layers = layers;
            regionSize = rectangle.Size;
            rectangle = new Rectangle(0, 0, rectangle.Width + rectangle.Left, rectangle.Height + rectangle.Top);
            this.header = header;
            bufferImage = new Argb32RasterImage(rectangle);
            workImage = bufferImage;
            argbLoader = loader;
            this.progress = progress;
            partialLoader = new PartialLoaderAdapter(workImage, argbLoader);
        }

        /// <summary>
        /// Raw mode allocates the buffer at exactly the requested rectangle and leaves
        /// partialLoader null, which sends Process down the raw conversion path.
        /// </summary>
        public LayerProcessor(PsdLayer[] layers, Rectangle rectangle, PsdHeader header, IPartialRawDataLoader rawDataLoader, RawDataSettings rawDataSettings, StreamSource sourceProfile, StreamSource targetProfile, IProgressSource2 progress)
        {
            this.layers = layers;
            this.header = header;
            regionSize = rectangle.Size;
            this.rawDataSettings = rawDataSettings;
            this.rawDataLoader = rawDataLoader;
            this.sourceProfile = sourceProfile;
            this.targetProfile = targetProfile;
            this.progress = progress;
            bufferImage = new Argb32RasterImage(rectangle);
            workImage = bufferImage;
        }
        #endregion

        #region Methods.Internal
        internal void Dispatch(object state, NeverEqualComparer comparer)
        {
            ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "5f1CU`5Ta[", new object[] { this, state, comparer });
        }
        #endregion

        #region Methods.Public
        /// <summary>
        /// Handles one tile. It saves the tile into the buffer, renders each layer, group or
        /// clipping group into the work image, and then forwards either ARGB pixels or converted
        /// raw bytes. Inside the loop, index can jump past group children and clipped layers, and
        /// the loop's own increment then moves one layer further.
        /// </summary>
        public void Process(Rectangle rectangle, Int32[] pixels, Point from, Point to)
        {
            var region = rectangle;
            bufferImage.SaveArgb32Pixels(region, pixels);

            PixelDataFormat targetFormat = null;
            if (rawDataSettings != null)
            {
                targetFormat = rawDataSettings.PixelDataFormat;
            }

            // The raw loader is built once, on the first tile, and seeded with layer 0, so raw
            // mode needs at least one layer or the indexing throws.
            if (rawDataLoader != null && rawLoader == null)
            {
                rawLoader = new FiveByteRawLoader(region);
                var first = 0;
                rawLoader.SetDataSource(layers[first]);
                rawLoader.SetRowChunks(layers[first].GetChannels());
            }

            if (partialLoader == null)
            {
                // Raw mode adds two steps to the progress maximum, one for each RelativeProgress
                // event raised around ConvertRawData.
                ProgressHelper.AddToMax(progress, 2);
            }

            for (int index = 0; index < layers.Length; index++)
            {
                var layer = layers[index];
                // An operation is created for every layer, including layers that are then skipped,
                // because in raw mode this call also rebinds rawLoader to the current layer's
                // channels.
                var operation = CreateOperation(layer, region);
                var paletteLayer = layer as ImagePaletteLayer;
                if (paletteLayer != null)
                {
                    var group = paletteLayer.GetOwnerPalette();
                    ProgressHelper.HasEvent(progress, EventType.RelativeProgress);
                    // groupEnd is the index just past the group's children. For example, a palette
                    // layer at index 2 whose group has 3 children gives groupEnd 6, and
                    // HasClippedLayer(6) then checks layer 7.
                    var groupEnd = index + group.GetChildren().Length + 1;
                    var clipped = HasClippedLayer(groupEnd);
                    if (group.GetCompressionMethod() == BlendMode.PassThrough && !clipped)
                    {
                        // A non-clipped PassThrough group is not rendered as a unit. Continue
                        // leaves index unchanged and skips the progress event below, so the
                        // following loop steps visit the group's children one at a time.
                        continue;
                    }
                    if (clipped)
                    {
                        Int32 clippedCount;
                        RenderClippingGroup(index, workImage, out clippedCount);
                        // Skips the group and its clipped layers. For example, groupEnd 6 with 2
                        // clipped layers sets index to 8, and the loop then continues at 9.
                        index = groupEnd + clippedCount;
                    }
                    else
                    {
                        RenderGroup(group, workImage, region);
                        // After the increment, the loop resumes at groupEnd + 1.
                        index = groupEnd;
                    }
                }
                else if (CanRenderLayer(layer))
                {
                    // Bounds are refreshed from the layer mask or fill path before rendering, so
                    // the layer is drawn at its current size.
                    PrepareLayerBounds(layer, regionSize);
                    if (HasClippedLayer(index))
                    {
                        Int32 clippedCount;
                        RenderClippingGroup(index, workImage, out clippedCount);
                        // Advances past the layers that RenderClippingGroup has already
                        // composited.
                        index += clippedCount;
                    }
                    else
                    {
                        RenderLayer(index, operation, workImage, region, from, to);
                    }
                }

                // One event per loop pass, however many layers that pass consumed.
                ProgressHelper.HasEvent(progress, EventType.RelativeProgress);
            }

            if (targetFormat == null && rawDataSettings != null)
            {
                targetFormat = rawDataSettings.PixelDataFormat;
            }

            // ARGB mode ends here by calling qmf on the adapter for this region, without any raw
            // conversion.
            if (partialLoader != null)
            {
                partialLoader.qmf(region);
                return;
            }

            var loader = rawLoader;
            // In raw mode rawLoader always exists by this point, because it was created before the
            // layer loop whenever rawDataLoader is set.
            if (loader == null) throw new ArgumentNullException(StringTable.GetString(1522905274));
            if (rawDataLoader == null) throw new ArgumentNullException(StringTable.GetString(1522905221));

            var data = loader.GetPixelBuffer();
            if (rawDataSettings != null)
            {
                // LineSize is the channel count times the region width. For example, a
                // four-channel format at width 100 gives 400.
                rawDataSettings.LineSize = rawDataSettings.PixelDataFormat.ChannelsCount * region.Width;
            }

            ProgressHelper.HasEvent(progress, EventType.RelativeProgress);
            // The raw source is always treated as Cmyka, five bytes per pixel, and converted to
            // the requested format before the raw data loader receives it.
            ConvertRawData(region, PixelDataFormat.Cmyka, targetFormat, ref data);
            ProgressHelper.HasEvent(progress, EventType.RelativeProgress);
            rawDataLoader.Process(region, data, from, to);
        }

        /// <summary>
        /// workImage and bufferImage are one object, so the Disposed check stops the second Dispose
        /// call from running again.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            if (workImage != null && !workImage.Disposed)
            {
                workImage.Dispose();
            }
            if (bufferImage != null && !bufferImage.Disposed)
            {
                bufferImage.Dispose();
            }
            base.ReleaseManagedResources();
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Builds a chain in the order source, one MaskBlender per mask, then a writer into target,
        /// and wraps it in an adapter over target. Passing the same image as source and target
        /// applies the masks in place.
        /// </summary>
        internal static IPixelSource CreateLoader(IPartialArgb32PixelLoader source, Argb32RasterImage target, Rectangle rectangle, ObjectHeader[] masks)
        {
            List<IPartialArgb32PixelLoader> loaders = new List<IPartialArgb32PixelLoader>();
            loaders.Add(source);
            foreach (var mask in masks)
            {
                loaders.Add(new MaskBlender(mask, rectangle, false));
            }
            loaders.Add(new OffsetPixelLoader((IArgbPixelWriter)target));

            var composite = new CompositePartialArgb32PixelLoader(loaders.ToArray());

            return new PartialLoaderAdapter(target, composite);
        }

        /// <summary>
        /// Collects the masks of PassThrough group members. Inserting at position 0 reverses their
        /// order, so members A then B yield B's mask first.
        /// </summary>
        internal static ObjectHeader[] GetSubLoaders(PsdLayer layer)
        {
            List<ObjectHeader> masks = new List<ObjectHeader>();
            List<PsdLayer> members = layer.GetGroupMembers();
            for (int i = 0; i < members.Count; i++)
            {
                if (members[i].GetLayerMask() != null && members[i].GetCompressionMethod() == BlendMode.PassThrough)
                {
                    masks.Insert(0, members[i].GetLayerMask());
                }
            }
            return masks.ToArray();
        }
        #endregion

        #region Methods.Private
        /// <summary>
        /// When the layer has a mask, any pending raster data from its record (when bonf reports
        /// true) is attached and then bong is called, and the bounds come from the mask. Otherwise
        /// a FillBrush with a record is sized from its rasterized path. Empty bounds leave the
        /// layer untouched, and dmqx is called only when the fill layer's size actually changes.
        /// </summary>
        private static void PrepareLayerBounds(PsdLayer layer, Size canvasSize)
        {
            var record = (ByteBlockRecordBase)layer.GetResource(typeof(ByteBlockRecordBase));

            var bounds = Rectangle.Empty;
            if (layer.GetLayerMask() != null)
            {
                if (record != null && record.bonf())
                {
                    PsdLayerParser.AttachRasterData(layer, record, canvasSize.Width, canvasSize.Height);
                    record.bong();
                }

                bounds = layer.GetLayerMask().GetBounds();
            }
            else if (record != null && layer is FillBrush)
            {
                var rasterizer = new PathRasterizer(record, canvasSize.Width, canvasSize.Height);
                bounds = rasterizer.GetBounds();
            }

            var fillLayer = layer as FillBrush;
            if (fillLayer != null && !bounds.IsEmpty)
            {
                var resized = fillLayer.GetBounds().Size != bounds.Size;
                fillLayer.SetBounds(bounds);
                if (resized)
                {
                    fillLayer.dmqx(new CompositeRasterLoader(fillLayer), default(Size?));
                }
            }
        }

        /// <summary>
        /// Walks down from index − 1 to the first layer with positive width and height. It returns
        /// null for index 0 or below. If no lower layer has a positive size, the loop stops at
        /// index 0 and that layer is returned anyway.
        /// </summary>
        private static PsdLayer FindPreviousSizedLayer(Int32 index, PsdLayer[] layers)
        {
            if (index <= 0)
            {
                return null;
            }

            var current = index - 1;
            PsdLayer layer = null;
            for (; current >= 0; current--)
            {
                layer = layers[current];
                if (layer.Width > 0 && layer.Height > 0)
                {
                    break;
                }
            }

            return layer;
        }

        /// <summary>
        /// Requires the layer and its group to be visible and the layer not to be a group. Image
        /// and fill layers pass even with zero size, while other layers need positive width and
        /// height.
        /// </summary>
        private static Boolean CanRenderLayer(PsdLayer layer)
        {
            if (layer.IsVisible() && layer.IsGroupVisible() && !(layer is PsdLayerGroup))
            {
                if (layer.Width > 0 && layer.Height > 0 ||
                    layer is PsdImageBase ||
                    layer is FillBrush)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Renders the group's children through a nested ARGB-mode LayerProcessor into a temporary
        /// image. When rectangle.dqvu holds, it applies the group mask and blends the result onto
        /// target using the group's blend mode and opacity. The temporary image is disposed on
        /// every path.
        /// </summary>
        private void RenderGroup(PsdLayerGroup group, RasterImage target, Rectangle rectangle)
        {
            var groupImage = new Argb32RasterImage((RasterImage)group, rectangle.Width, rectangle.Height);
            try
            {
                var groupWriter = new OffsetPixelLoader((IArgbPixelWriter)groupImage);

                // The zero-filled array means the nested processor starts from a buffer of
                // all-zero pixels rather than from the target's contents.
                var pixels = new Int32[rectangle.Width * rectangle.Height];

                // The nested processor shares this processor's progress, so the children's events
                // count against the same total.
                var processor = new LayerProcessor(group.GetChildren(), rectangle, group.GetImageSource(), groupWriter, progress);
                try
                {
                    processor.Process(rectangle, pixels, rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
                }
                finally
                {
                    processor.Dispose();
                }

                if (rectangle.dqvu)
                {
                    ApplyMask(group.GetLayerMask(), groupImage, rectangle);
                    // The offset cancels a positive left or top edge and ignores a negative one.
                    // For example, left 10 and top −5 give (−10, 0).
                    var composite = new CompositePartialArgb32PixelLoader(new IPartialArgb32PixelLoader[]
                    {
                        new PartialArgb32Adapter((IRasterImageArgb32PixelLoader)groupImage, rectangle, group.GetCompressionMethod(), group.GetOpacityByte(), new Point(-Math.Max(0, rectangle.Left), -Math.Max(0, rectangle.Top)), true),
                        new OffsetPixelLoader((IArgbPixelWriter)target)
                    });
                    var adapter = new PartialLoaderAdapter(target, composite);
                    RectangleTiler.ProcessRegion(rectangle, adapter, (IProgressSource)null);
                }
            }
            finally
            {
                groupImage.Dispose();
            }
        }

        /// <summary>
        /// Does nothing for a null mask. Otherwise the image serves as both source and target, so
        /// the mask is written back into the image.
        /// </summary>
        private static void ApplyMask(ObjectHeader mask, Argb32RasterImage image, Rectangle rectangle)
        {
            if (mask != null)
            {
                var source = CreateLoader(image, image, rectangle, new ObjectHeader[] { mask });
                RectangleTiler.ProcessRegion(rectangle, source, (IProgressSource)null);
            }
        }

        /// <summary>
        /// Counts the layers above index up to the first layer that is neither clipped nor a group.
        /// For example, with index 3, layers 4 and 5 clipped and layer 6 plain, the count is 2. If
        /// layer 5 were a group, the count would be 1. A result of zero, whether because no such
        /// layer exists or because the very next layer is plain, is replaced by the number of
        /// layers remaining above index.
        /// </summary>
        private int CountClippedLayers(int index)
        {
            var count = 0;
            bool previousIsGroup = false;
            var current = index + 1;
            for (; current < layers.Length; current++)
            {
                var layer = layers[current];
                bool isGroup = layer is PsdLayerGroup;
                if (layer.GetClippingFlag() == 0 && !isGroup)
                {
                    count = current - index - 1;
                    if (!previousIsGroup)
                    {
                        break;
                    }
                    count--;
                    break;
                }
                previousIsGroup = isGroup;
            }
            if (count == 0)
            {
                count = layers.Length - index - 1;
            }
            return count;
        }

        /// <summary>
        /// For targets other than CMYK or CMYKA, the data is colour-managed to Rgba32Bpp when a
        /// source profile exists and is then run through a generic converter. For CMYK targets,
        /// each of the four ink bytes in every five-byte pixel is inverted in place, so 0 becomes
        /// 255 and 200 becomes 55, and the fifth byte stays as it is.
        /// </summary>
        private void ConvertRawData(Rectangle rectangle, PixelDataFormat sourceDataFormat, PixelDataFormat targetDataFormat, ref Byte[] data)
        {
            bool hasAlpha = (sourceDataFormat == PixelDataFormat.Cmyka);
            if (targetDataFormat != PixelDataFormat.Cmyk && targetDataFormat != PixelDataFormat.Cmyka)
            {
                if (sourceProfile != null)
                {
                    // convert to Rgba
                    Byte[] rgb = new byte[4 * regionSize.Width * regionSize.Height];
                    // The RGBA buffer is sized from regionSize at four bytes per pixel.
                    PsdRasterImage2.LoadRawDataChunk(rectangle, data, rgb, sourceProfile, targetProfile,
                        PixelDataFormat.Cmyka, PixelDataFormat.Rgba32Bpp, state, colorContext, header, 0);

                    // copy opacity
                    sourceDataFormat = PixelDataFormat.Rgba32Bpp;
                    if (hasAlpha)
                    {
                        // Pixel n's alpha moves from byte 5n + 4 to byte 4n + 3. For example,
                        // pixel 1 copies byte 9 into byte 7.
                        int src = 4;
                        for (int dest = 3; dest < rgb.Length; dest += 4)
                        {
                            rgb[dest] = data[src];
                            src += 5;
                        }
                    }

                    data = rgb;
                }

                // Without a source profile, data is still Cmyka here and the converter works from
                // that format directly. Both strides are the channel count times the region width.
                var converter = PixelConverterRegistry.CreateConverter(regionSize.Width, regionSize.Height,
                    sourceDataFormat.ChannelsCount * regionSize.Width, null, sourceDataFormat, rectangle, null, targetDataFormat,
                    targetDataFormat.ChannelsCount * regionSize.Width, DitheringMethods.PaletteIgnore, null, null, 0, state, colorContext);
                var converted = new Byte[targetDataFormat.ChannelsCount * regionSize.Width * regionSize.Height];
                converter.Convert(rectangle, data, 0, converted, 0);
                data = converted;
            }
            else
            {
                for (int i = 0; i < data.Length; i += 5)
                {
                    data[i + 0] = (Byte)~data[i + 0];
                    data[i + 1] = (Byte)~data[i + 1];
                    data[i + 2] = (Byte)~data[i + 2];
                    data[i + 3] = (Byte)~data[i + 3];
                }
            }
        }

        /// <summary>
        /// Non-text image layers above index 0 are composited by a loader chain. The chain reads
        /// the target, reads the layer's pixels, applies the layer mask and the masks of
        /// PassThrough group members, and blends the result onto target with the layer's blend mode
        /// and opacity. All other layers go through the operation's Render. The index ≥ 1 test
        /// ensures FindPreviousSizedLayer returns a layer rather than null.
        /// </summary>
        private void RenderLayer(Int32 index, RasterOperationBase operation, RasterImage target, Rectangle region,
                                 Point from, Point to)
        {
            var layer = layers[index];
            if (!(layer is TextLayer) && layer is PsdImageBase && index >= 1)
            {
                var previous = FindPreviousSizedLayer(index, layers);
                var layerMask = new MaskBlender(layer.GetLayerMask(), previous.Bounds, false);
                var loaders = new List<IPartialArgb32PixelLoader>();
                loaders.Add(new PartialArgbPixelLoader2(target));
                loaders.Add(((PsdImageBase)layer).GetPixelLoader());
                loaders.Add(layerMask);
                foreach (ObjectHeader mask in GetSubLoaders(layer))
                {
                    loaders.Add(new MaskBlender(mask, previous.Bounds, false));
                }

                var layerLoader = new CompositePartialArgb32PixelLoader(loaders.ToArray());
                var composite = new CompositePartialArgb32PixelLoader(new IPartialArgb32PixelLoader[]
                {
                    new PartialArgb32Adapter((IPartialArgb32PixelLoader)layerLoader, previous.GetBounds(), layer.GetCompressionMethod(), layer.GetOpacityByte(), default(Point), false),
                    new OffsetPixelLoader((IArgbPixelWriter)target)
                });
                var adapter = new PartialLoaderAdapter(target, composite);
                RectangleTiler.ProcessRegion(region, adapter, (IProgressSource)null);
                return;
            }

            operation.Render(region, target, from, to);
        }

        /// <summary>
        /// In raw mode this rebinds the shared rawLoader to the layer's channels and then to the
        /// layer itself. In ARGB mode rawLoader and rawDataSettings are null when passed on.
        /// </summary>
        private RasterOperationBase CreateOperation(PsdLayer layer, Rectangle region)
        {
            if (rawDataLoader != null)
            {
                var loader = rawLoader;
                loader.SetRowChunks(layer.GetChannels());
                loader.SetDataSource(layer);
            }

            if (layer is TextLayer)
            {
                return new jrf(layer, regionSize, rawDataSettings, rawLoader);
            }

            return new RawDataRegionLoader(layer, regionSize, rawDataSettings, rawLoader);
        }

        /// <summary>
        /// Renders the base layer or base group into a temporary image, composites each clipped
        /// layer into that image, and then blends the image onto target. clippedCount tells the
        /// caller how many layers above the base were consumed.
        /// </summary>
        private void RenderClippingGroup(Int32 index, RasterImage target, out Int32 clippedCount)
        {
            PsdLayer baseLayer = layers[index];
            var baseBounds = baseLayer.GetBounds();
            Argb32RasterImage baseImage = null;
            try
            {
                if (baseLayer is ImagePaletteLayer || baseLayer is PsdLayerGroup)
                {
                    PsdLayerGroup group = null;
                    if (baseLayer is ImagePaletteLayer)
                    {
                        group = ((ImagePaletteLayer)baseLayer).GetOwnerPalette();
                    }
                    else if (baseLayer is PsdLayerGroup)
                    {
                        group = (PsdLayerGroup)baseLayer;
                    }
                    baseBounds = group.GetBounds9();
                    // Extends the group's bounds to the origin, so the temporary image covers
                    // everything from (0,0) to the group's right and bottom edges.
                    baseBounds = new Rectangle(0, 0, baseBounds.Right, baseBounds.Bottom);
                    baseImage = new Argb32RasterImage((RasterImage)group, baseBounds);
                    RenderGroup(group, baseImage, target.Bounds);

                    // index moves past the group's children, so the clipped layers are counted
                    // from the end of the group.
                    index += group.GetChildren().Length + 1;

                    clippedCount = CountClippedLayers(index);
                }
                else
                {
                    baseImage = new Argb32RasterImage((RasterImage)baseLayer, baseLayer.Bounds);

                    var visible = Rectangle.Intersect(target.Bounds, baseBounds);
                    // Converts the visible overlap into base-image coordinates. For example, a
                    // target of (0,0,100,100) and base bounds of (80,90,40,20) overlap at
                    // (80,90,20,10), which becomes (0,0,20,10).
                    visible = new Rectangle(visible.Left - baseBounds.Left,
                                            visible.Top - baseBounds.Top,
                                            visible.Width, visible.Height);

                    clippedCount = CountClippedLayers(index);

                    if (!visible.dqvu)
                    {
                        // When nothing is visible, the clipped layers' expected progress steps are
                        // taken off the maximum. clippedCount is still returned so the caller
                        // skips them, and the finally block disposes the base image.
                        ProgressHelper.AddToMax(progress, -clippedCount);
                        return;
                    }

                    var baseSource = CreateLoader(new LayerPixelLoader(baseLayer), baseImage,
                                                  baseBounds, new ObjectHeader[] { baseLayer.GetLayerMask() });
                    RectangleTiler.ProcessRegion(visible, baseSource, (IProgressSource)null);
                }

                var clipMask = new MaskBlender((IRasterImageArgb32PixelLoader)baseImage, baseImage.Bounds);
                // The loop reads layers[current + 1], which are the layers directly above the
                // base. For example, a non-group base at index 2 with clippedCount 2 visits layers
                // 3 and 4.
                for (int current = index; current < index + clippedCount; current++)
                {
                    PsdLayer clippedLayer = layers[current + 1];
                    // An event is raised for every clipped layer, including invisible ones that
                    // draw nothing.
                    ProgressHelper.HasEvent(progress, EventType.RelativeProgress);
                    if (clippedLayer.IsVisible() && !(clippedLayer is PsdLayerGroup))
                    {
                        var clippedBounds = clippedLayer.GetBounds();
                        var imageLayer = clippedLayer as PsdImageBase;
                        // Image layers go through ClippedPixelLoader and the base layer's mask.
                        // Other layers are offset to the base, then limited by clipMask and by
                        // their own mask. Both kinds are written into baseImage.
                        if (imageLayer != null)
                        {
                            var composite = new CompositePartialArgb32PixelLoader(new IPartialArgb32PixelLoader[]
                            {
                                new ClippedPixelLoader(imageLayer),
                                new MaskBlender(baseLayer.GetLayerMask(), baseImage.Bounds, true),
                                new OffsetPixelLoader((IArgbPixelWriter)baseImage)
                            });
                            var adapter = new PartialLoaderAdapter(baseImage, composite);
                            RectangleTiler.ProcessRegion(baseImage.Bounds, adapter, (IProgressSource)null);
                        }
                        else
                        {
                            // The offset is the base's origin minus the clipped layer's origin.
                            // For example, base left 50 and clipped left 60 give X = −10.
                            var offset = new Point(baseBounds.Left - clippedBounds.Left, baseBounds.Top - clippedBounds.Top);
                            var composite = new CompositePartialArgb32PixelLoader(new IPartialArgb32PixelLoader[]
                            {
                                new PartialArgb32Adapter((IPartialArgb32PixelLoader)new LayerPixelLoader(clippedLayer), clippedLayer.Bounds, clippedLayer.GetCompressionMethod(), clippedLayer.GetOpacityByte(), offset, true),
                                clipMask,
                                new MaskBlender(clippedLayer.GetLayerMask(), clippedBounds, false),
                                new OffsetPixelLoader((IArgbPixelWriter)baseImage)
                            });
                            var adapter = new PartialLoaderAdapter(baseImage, composite);
                            RectangleTiler.ProcessRegion(baseImage.Bounds, adapter, (IProgressSource)null);
                        }
                    }
                }

                var baseLoader = new PartialArgb32Adapter((IRasterImageArgb32PixelLoader)baseImage, baseBounds,
                    baseLayer.GetCompressionMethod(), baseLayer.GetChannelDepthFlags(), default(Point), true);
                IPartialArgb32PixelLoader layerLoader = new ArgbPixelLoader(baseLayer, target.Bounds);
                var masks = GetSubLoaders(baseLayer);

                Argb32RasterImage maskedImage = null;
                try
                {
                    // When PassThrough group members have masks, the ArgbPixelLoader output is
                    // first masked into a temporary image over the target bounds, and that image
                    // then replaces layerLoader in the final chain.
                    if (masks.Length != 0)
                    {
                        maskedImage = new Argb32RasterImage(target, target.Bounds);
                        var maskedSource = CreateLoader(layerLoader, maskedImage, target.Bounds, masks);
                        RectangleTiler.ProcessRegion(target.Bounds, maskedSource, (IProgressSource)null);
                        layerLoader = maskedImage;
                    }

                    var targetWriter = new OffsetPixelLoader((IArgbPixelWriter)target);
                    var composite = new CompositePartialArgb32PixelLoader(new IPartialArgb32PixelLoader[] { baseLoader, layerLoader, targetWriter });
                    var adapter = new PartialLoaderAdapter(target, composite);
                    RectangleTiler.ProcessRegion(target.Bounds, adapter, (IProgressSource)null);
                }
                finally
                {
                    if (maskedImage != null && !maskedImage.Disposed)
                    {
                        maskedImage.Dispose();
                    }
                }
            }
            finally
            {
                if (baseImage != null && !baseImage.Disposed)
                {
                    baseImage.Dispose();
                }
            }
        }

        /// <summary>
        /// True only when a next layer exists and its clipping flag is exactly 1, so the last layer
        /// never has a clipped layer.
        /// </summary>
        private Boolean HasClippedLayer(Int32 index)
        {
            return index + 1 < layers.Length && layers[index + 1].GetClippingFlag() == 1;
        }
        #endregion
    }

    [Configuration(FormatKind.Binary)]
    internal sealed partial class PixelLoadSession : DisposableObject, IPixelSource
    {
        #region Fields
        [Serialized]
        private IPartialArgb32PixelLoader argbLoader;
        [Serialized]
        private IPartialRawDataLoader rawDataLoader;
        [Serialized]
        private PsdLayer[] layers;
        [Serialized]
        private Rectangle region;
        [Serialized]
        private RawDataSettings rawDataSettings;
        [Serialized]
        private StreamSource sourceProfile;
        [Serialized]
        private StreamSource targetProfile;
        [Serialized]
        private IProgressSource2 progress;
        /// <summary>
        /// Built by the constructor and owned by this session, which disposes it in
        /// ReleaseManagedResources.
        /// </summary>
        [Serialized]
        private LayerProcessor processor;
        [Serialized]
        private PsdHeader header;
        #endregion

        #region Constructor
        [DefaultConstructor]
        protected PixelLoadSession() { }

        public PixelLoadSession(PsdLayer[] layers, Rectangle rectangle, PsdHeader header, IPartialArgb32PixelLoader loader, IProgressSource2 progress)
        {
            region = rectangle;
            argbLoader = loader;
            this.progress = progress;
            this.layers = layers;
            this.header = header;
            CreateProcessor();
        }

        public PixelLoadSession(PsdLayer[] layers, Rectangle rectangle, PsdHeader header, IPartialRawDataLoader rawDataLoader, RawDataSettings rawDataSettings, StreamSource sourceProfile, StreamSource targetProfile, IProgressSource2 progress)
        {
            region = rectangle;
            this.rawDataLoader = rawDataLoader;
            this.rawDataSettings = rawDataSettings;
            this.layers = layers;
            this.sourceProfile = sourceProfile;
            this.targetProfile = targetProfile;
            this.progress = progress;
            this.header = header;
            CreateProcessor();
        }
        #endregion

        #region Methods
        /// <summary>
        /// A non-null ARGB loader selects ARGB mode. In every other case the raw constructor is
        /// used, even when rawDataLoader is null.
        /// </summary>
        private void CreateProcessor()
        {
            if (argbLoader != null)
            {
                processor = new LayerProcessor(layers, region, header, argbLoader, progress);
                return;
            }
            processor = new LayerProcessor(layers, region, header, rawDataLoader, rawDataSettings, sourceProfile, targetProfile, progress);
        }

        protected override void ReleaseManagedResources()
        {
            if (processor != null && !processor.Disposed)
            {
                processor.Dispose();
            }
            base.ReleaseManagedResources();
        }

        internal void Dispatch(object state, NeverEqualComparer comparer)
        {
            ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "4MntQ`5Ta\\", new object[] { this, state, comparer });
        }
        #endregion
    }

    /// <summary>
    /// Copies pixels between a tile and either a target image or a layer. A non-null target selects
    /// ApplyToTarget, and a null target selects ApplyDirect.
    /// </summary>
    internal sealed class LayerPixelLoader : IPartialArgb32PixelLoader
    {
        private PsdLayer layer;
        private RasterImage target;
        private Int32 channelIndex;
        private Int32[] pixels;
        private Rectangle clipRegion;
        private PsdChannelData[] channels;
        private Point origin;
        private Rectangle layerBounds;

        public LayerPixelLoader(PsdLayer layer)
        {
            this.layer = layer;
            layerBounds = layer.GetBounds();
        }

        public LayerPixelLoader(RasterImage target, PsdLayer layer, Int32 channelIndex, Int32[] pixels, Rectangle clipRegion)
        {
            this.target = target;
            this.layer = layer;
            this.channelIndex = channelIndex;
            SetPixels(pixels);
            this.clipRegion = clipRegion;
            layerBounds = layer.GetBounds();
        }

        public LayerPixelLoader(PsdLayer layer, Rectangle bounds, Point origin, Rectangle layerBounds, Int32[] pixels)
        {
            this.layer = layer;
            clipRegion = bounds;
            this.pixels = pixels;
            this.origin = origin;
            this.layerBounds = layerBounds;
        }

        /// <summary>
        /// Sets up four empty width × height buffers as channels with IDs −1, 0, 1 and 2 for alpha,
        /// red, green and blue. Because channels are set, ApplyToTarget writes incoming tiles into
        /// these buffers.
        /// </summary>
        public LayerPixelLoader(RasterImage target, PsdLayer layer)
        {
            this.target = target;
            this.layer = layer;

            PsdChannelData[] tempChannels = new[] { new PsdChannelData(), new PsdChannelData(), new PsdChannelData(), new PsdChannelData() };
            Int32 i;

            var alpha = new Byte[this.layer.Width * this.layer.Height];
            var red = new Byte[this.layer.Width * this.layer.Height];
            var green = new Byte[this.layer.Width * this.layer.Height];
            var blue = new Byte[this.layer.Width * this.layer.Height];
            tempChannels[0].SetCompressedData(alpha);
            tempChannels[1].SetCompressedData(red);
            tempChannels[2].SetCompressedData(green);
            tempChannels[3].SetCompressedData(blue);
            for (i = 0; i < tempChannels.Length; i++)
            {
                tempChannels[i].SetChannelId(unchecked((Int16)(i - 1)));
            }
            SetChannels(tempChannels);
        }

        public PsdChannelData[] GetChannels()
        {
            return channels;
        }

        public void SetChannels(PsdChannelData[] value)
        {
            channels = value;
        }

        public Int32[] GetPixels()
        {
            return pixels;
        }

        public void SetPixels(Int32[] value)
        {
            pixels = value;
        }

        public void Process(Rectangle rectangle, Int32[] data, Point from, Point to)
        {
            if (target != null)
            {
                ApplyToTarget(rectangle, data, from, to);
                return;
            }

            ApplyDirect(data, from, to);
        }

        private void ApplyDirect(Int32[] data, Point from, Point to)
        {
            // Runs only when both the opacity byte and the channel depth flags are positive. The
            // rectangle is taken from the from/to points, so (10,10) to (30,20) gives
            // (10,10,20,10).
            if (layer.GetOpacityByte() > 0 && layer.GetChannelDepthFlags() > 0)
            {
                ApplyVectorMask(data, new Rectangle(from.X, from.Y, to.X - from.X, to.Y - from.Y), from, to, layer);
            }
        }

        /// <summary>
        /// The first branch loads the whole target, applies the layer mask into it, copies it into
        /// data and then blends any filled vector mask. The second branch writes tile pixels into
        /// the channel buffers and saves them back to the layer.
        /// </summary>
        private void ApplyToTarget(Rectangle rectangle, Int32[] data, Point from, Point to)
        {
            Rectangle intersection = Rectangle.Intersect(new Rectangle(from, new Size(to.X - from.X, to.Y - from.Y)), rectangle);
            if (GetChannels() == null && layer.GetOpacityByte() > 0)
            {
                intersection.X += layer.GetLeft();
                intersection.Y += layer.GetTop();
                intersection.Intersect(new Rectangle(layer.GetLeft(), layer.GetTop(), layer.Width, layer.Height));
                intersection.Intersect(clipRegion);

                if (layer.GetLeft() < 0)
                {
                    from.X += layer.GetLeft();
                }

                if (layer.GetTop() < 0)
                {
                    from.Y += layer.GetTop();
                }

                var targetPixels = target.LoadArgb32Pixels(target.Bounds);

                if (layer.GetLayerMask() != null)
                {
                    PixelBlender2.ApplyLayer(layer.GetBounds(), layer.GetLayerMask(), targetPixels);
                }

                PixelBlender2.CopyRectangle(data, rectangle, targetPixels, layer.GetBounds());

                var maskInfo = GetTransformedMask(data, clipRegion, from, to, layer);
                if (maskInfo != null)
                {
                    PixelBlender2.BlendWithMask(data, rectangle, maskInfo.GetFirst(), maskInfo.GetSecond(), layer.GetCompressionMethod(), layer.GetChannelDepthFlags());
                }
            }
            else if (GetChannels() != null)
            {
                var tempChannels = GetChannels();
                var alpha = tempChannels[0].GetCompressedData();
                var red = tempChannels[1].GetCompressedData();
                var green = tempChannels[2].GetCompressedData();
                var blue = tempChannels[3].GetCompressedData();
                // Width takes the layer lock, so it is read once rather than for every pixel.
                var layerWidth = layer.Width;
                // Indices at or beyond end are skipped. For example, width 100, height 50 and an
                // intersection of (10,40,20,20) give end 6010, capped to 5000, so rows 40–49 are
                // written and row 50 onward is dropped.
                var end = intersection.Left + intersection.Bottom * layerWidth;
                if (end > layerWidth * layer.Height)
                {
                    end = layerWidth * layer.Height;
                }

                for (var y = intersection.Top; y < intersection.Bottom; y++)
                {
                    for (var x = intersection.Left; x < intersection.Right; x++)
                    {
                        var current = x + y * layerWidth;
                        if (current >= end)
                        {
                            continue;
                        }

                        // The source index is relative to the tile, so (x, y) is offset by the
                        // tile's left and top edges.
                        var source = (y - rectangle.Top) * rectangle.Width + (x - rectangle.Left);
                        red[current] = (Byte)(data[source] >> 16);
                        green[current] = (Byte)(data[source] >> 8);
                        blue[current] = (Byte)data[source];
                        alpha[current] = (Byte)(data[source] >> 24);
                    }
                }

                layer.SetChannels(tempChannels);
                layer.ResetChannelData();
                layer.SaveArgb32Pixels(intersection, data);
            }
        }

        /// <summary>
        /// Shifts the area by the layer's bounds before loading the source pixels. With no filled
        /// vector mask the pixels are copied unchanged. Otherwise the mask is cropped to the
        /// overlap and blended using the layer's blend mode and flags.
        /// </summary>
        private void ApplyVectorMask(Int32[] data, Rectangle intersection, Point from, Point to, PsdLayer sourceLayer)
        {
            intersection = new Rectangle(intersection.Left + layerBounds.Left, intersection.Top + layerBounds.Top, intersection.Width, intersection.Height);
            var sourcePixels = PixelBlender2.LoadSourcePixels(intersection, sourceLayer);
            var maskInfo = GetTransformedMask(sourcePixels, intersection, from, to, sourceLayer);
            if (maskInfo == null)
            {
                PixelBlender2.CopyRectangle(data, intersection, sourcePixels, intersection);
                return;
            }

            var maskIntersection = Rectangle.Intersect(maskInfo.GetSecond(), intersection);
            var maskPixels = PixelBlender2.CopySubRegion(maskInfo.GetFirst(), maskInfo.GetSecond(), maskIntersection);
            PixelBlender2.BlendWithMask(data, intersection, maskPixels, maskIntersection, sourceLayer.GetCompressionMethod(), sourceLayer.GetChannelDepthFlags());
        }

        /// <summary>
        /// Scans this loader's layer's resources, and the last PsdLayer2 found supplies the
        /// visibility and the mask. isFilled keeps the last flag seen, even from an earlier
        /// candidate. A mask is returned only when it is both visible and filled, after targetLayer
        /// has been attached to it.
        /// </summary>
        private Pair2<Int32[], Rectangle> GetTransformedMask(Int32[] data, Rectangle rectangle, Point from, Point to, PsdLayer targetLayer)
        {
            var resources = layer.GetResources();
            var vectorMaskVisible = false;
            PsdLayer2 maskLayer = null;
            bool isFilled = false;

            if (resources != null)
            {
                for (Int32 i = 0; i < resources.Length; i++)
                {
                    var candidate = resources[i] as PsdLayer2;
                    if (candidate != null)
                    {
                        vectorMaskVisible = candidate.IsVisible;
                        maskLayer = candidate;
                        var child = candidate.FindChild(StringTable.GetString(1522905295));
                        if (child != null)
                        {
                            isFilled = ((FillStyleRecord)child).GetFlag();
                        }
                    }
                }
            }

            if (vectorMaskVisible && isFilled)
            {
                maskLayer.AttachImage(targetLayer);
                return ArgbPixelLoader.MergeLayers(data, maskLayer, rectangle, from, to, targetLayer);
            }
            return null;
        }
    }
}
