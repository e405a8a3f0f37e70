/*
 * Serializes the layer-and-mask section of a Photoshop image: Save prepares per-layer channel
 * data, filters the global resources for the target bit depth, writes cached text styles, computes
 * the section size, and then writes the length, layer records, channel data, padding, mask and
 * resources in that order. The nested ChannelPixelLoader turns a layer's ARGB pixels into
 * per-channel byte planes for the header's color mode and compresses each plane. The highBitDepth
 * flag, set while resources are prepared, changes both the computed lengths and whether layer info
 * is written at all, so size calculation must follow resource preparation. Resources are put back
 * after a save, and each SetResources call notifies any resourcesChanged subscribers.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;

/// <summary>
/// Holds the layers, the global layer resources and the mask of a Photoshop image and writes them.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal class LayerData
{
    /// <summary>
    /// Header version value for the PSD layout, for which WriteLength writes lengths as 4-byte
    /// big-endian integers.
    /// </summary>
    private const int PsdVersion = 1;

    /// <summary>
    /// Header version value for the PSB layout, for which lengths are written as 8 bytes and
    /// CompressRle reserves twice the space for row counts and data.
    /// </summary>
    private const int PsbVersion = 2;

    /// <summary>
    /// Global layer mask; when it is null, WriteLayerInfo writes four zero bytes in its place and
    /// the size calculations add nothing for it.
    /// </summary>
    [Serialized]
    private RecordHeader3 mask;

    [Serialized]
    private ImageHeaderBase[] resources;

    /// <summary>
    /// When set, WriteLayerInfo writes the layer count negated; the number of records written is
    /// unchanged.
    /// </summary>
    [Serialized]
    private bool invertChannelCount;

    /// <summary>
    /// Set by PrepareResources to bitsPerChannel &gt;= 16; while it is true, CalculateDataLength
    /// yields 0, layer info is not written, and only resources follow the section length.
    /// </summary>
    [Serialized]
    private bool highBitDepth;

    [Serialized]
    private LoadOptions loadOptions;

    /// <summary>
    /// Subscribers notified by SetResources; the field is changed only through the compare-exchange
    /// loops below, so concurrent add and remove calls do not lose handlers.
    /// </summary>
    private EventHandler<ItemsEventArgs> resourcesChanged;

    [Serialized]
    private List<PsdLayer> layers = new List<PsdLayer>();

    /// <summary>
    /// Rebuilt from the layer array by SetLayers; GetLayerRegistry hands out this same instance.
    /// </summary>
    [Serialized]
    private GroupRegistry layerRegistry = new GroupRegistry();

    public LayerData()
    {
    }

    /// <summary>
    /// Adds a handler without a lock: it builds the combined delegate from a snapshot and retries
    /// whenever CompareExchange reports that another thread replaced the field in between.
    /// </summary>
    internal void AddResourcesChangedHandler(EventHandler<ItemsEventArgs> value)
    {
        EventHandler<ItemsEventArgs> copy;
        EventHandler<ItemsEventArgs> current = this.resourcesChanged;
        do
        {
            copy = current;
            EventHandler<ItemsEventArgs> update = copy + value;
            current = System.Threading.Interlocked.CompareExchange(ref this.resourcesChanged, update, copy);
        }
        while (current != copy);
    }

    /// <summary>
    /// Mirror of AddResourcesChangedHandler; removing a handler that was never added leaves the
    /// delegate as it was, and the loop still ends after one successful exchange.
    /// </summary>
    internal void RemoveResourcesChangedHandler(EventHandler<ItemsEventArgs> value)
    {
        EventHandler<ItemsEventArgs> copy;
        EventHandler<ItemsEventArgs> current = this.resourcesChanged;
        do
        {
            copy = current;
            EventHandler<ItemsEventArgs> update = copy - value;
            current = System.Threading.Interlocked.CompareExchange(ref this.resourcesChanged, update, copy);
        }
        while (current != copy);
    }

    /// <summary>
    /// Gets the layers.
    /// </summary>
    public PsdLayer[] GetLayers()
    {
        // Returns a new array, so callers can't reorder or resize the internal list through it.
        return this.layers.ToArray();
    }

    /// <summary>
    /// Sets the layers and rebuilds the layer registry.
    /// </summary>
    public void SetLayers(PsdLayer[] value)
    {
        // A null argument leaves the list empty and skips Rebuild, so the registry keeps whatever
        // it last held.
        this.layers.Clear();
        if (value != null)
        {
            this.layers.AddRange(value);
            this.layerRegistry.Rebuild(value);
        }
    }

    /// <summary>
    /// Gets the layer count.
    /// </summary>
    public int GetLayerCount()
    {
        return this.layers.Count;
    }

    /// <summary>
    /// Gets the global layer resources.
    /// </summary>
    public ImageHeaderBase[] GetResources()
    {
        // Returns the stored array itself, not a copy, so changing its elements changes what Save
        // writes.
        return this.resources;
    }

    /// <summary>
    /// Sets the global layer resources.
    /// </summary>
    public void SetResources(ImageHeaderBase[] value)
    {
        // The field is stored before notifying, so handlers that call GetResources see the new
        // array; reading the handler into a local keeps a concurrent removal from nulling it
        // between the test and the call.
        this.resources = value;
        var handler = this.resourcesChanged;
        if (handler != null)
        {
            var args = new ItemsEventArgs(value);
            handler.Invoke(this, args);
        }
    }

    /// <summary>
    /// Gets the global layer mask.
    /// </summary>
    public RecordHeader3 GetMask()
    {
        return this.mask;
    }

    internal void SetMask(RecordHeader3 value)
    {
        this.mask = value;
    }

    /// <summary>
    /// Gets a value indicating whether the layer count is written negated.
    /// </summary>
    public bool GetInvertChannelCount()
    {
        return this.invertChannelCount;
    }

    /// <summary>
    /// Sets a value indicating whether the layer count is written negated.
    /// </summary>
    public void SetInvertChannelCount(bool value)
    {
        this.invertChannelCount = value;
    }

    internal bool IsHighBitDepth()
    {
        return this.highBitDepth;
    }

    internal void SetHighBitDepth(bool value)
    {
        this.highBitDepth = value;
    }

    internal LoadOptions GetLoadOptions()
    {
        return this.loadOptions;
    }

    internal void SetLoadOptions(LoadOptions value)
    {
        this.loadOptions = value;
    }

    internal GroupRegistry GetLayerRegistry()
    {
        return this.layerRegistry;
    }

    /// <summary>
    /// Finds the first resource of the <see cref="PsdLayerData"/> kind.
    /// </summary>
    public PsdLayerData FindThumbnailResource()
    {
        if (this.resources == null)
        {
            return null;
        }

        // Returns the first match in array order; later PsdLayerData resources are ignored, and
        // SaveTextStyles writes styles only into this one.
        foreach (ImageHeaderBase resource in this.resources)
        {
            if (resource is PsdLayerData)
            {
                return (PsdLayerData)resource;
            }
        }

        return null;
    }

    /// <summary>
    /// Calculates the size of the layer and mask section.
    /// </summary>
    public long CalculateSize(long dataLength, int version)
    {
        // Any version other than PsdVersion is sized with the PSB rules; WriteLength later rejects
        // versions that are neither.
        if (version == PsdVersion)
        {
            return this.CalculatePsdSize(dataLength);
        }

        return this.CalculatePsbSize(dataLength);
    }

    /// <summary>
    /// Example: dataLength 100, a mask with padded size 20 and 40 bytes of resources give 100 + 8 +
    /// 20 + 40 + 4 = 172. With no layer data the size stays 0, unless highBitDepth is set and
    /// resources exist, which gives the resources length plus 4.
    /// </summary>
    private long CalculatePsbSize(long dataLength)
    {
        long size = dataLength;
        if (size > 0L)
        {
            size += 8;
            if (this.mask != null)
            {
                size += this.mask.GetPaddedSize();
            }

            int resourcesLength = this.GetResourcesLength(PsbVersion);
            // The 4 covers the mask block length field, which is written even when it is empty.
            size += resourcesLength + 4;
        }
        else if (this.highBitDepth)
        {
            int resourcesLength = this.GetResourcesLength(PsbVersion);
            if (resourcesLength > 0)
            {
                size += resourcesLength + 4;
            }
        }

        return size;
    }

    /// <summary>
    /// The 8 is added after the mask and resources are summed. Example: dataLength 100, mask 20 and
    /// resources 40 give 168; with dataLength 0 and highBitDepth, 40 bytes of resources give 44.
    /// The mask is counted only when there is layer data.
    /// </summary>
    private long CalculatePsdSize(long dataLength)
    {
        long size = dataLength;
        if (size > 0L)
        {
            if (this.mask != null)
            {
                size += this.mask.GetPaddedSize();
            }

            size += this.GetResourcesLength(PsdVersion);
            if (size > 0L)
            {
                size += 8L;
            }
        }
        else if (this.highBitDepth)
        {
            size += this.GetResourcesLength(PsdVersion);
            if (size > 0L)
            {
                size += 4L;
            }
        }

        return size;
    }

    /// <summary>
    /// Creates the padding that aligns the layer info to 4 bytes.
    /// </summary>
    public byte[] CreatePadding(PsdLayer[] layers)
    {
        // Recomputes the unpadded layer info length the same way CalculateDataLength does, so the
        // bytes returned here make up exactly the difference between the two.
        int length = 0;
        foreach (PsdLayer layer in layers)
        {
            length += layer.GetDataSize();
        }

        if (length > 0)
        {
            // The 2 accounts for the two-byte layer count that WriteLayerInfo writes ahead of the
            // records.
            length += 2;
        }

        int padding = 0;
        if (length % 4 != 0)
        {
            // Example: layer sizes totalling 37 give 39, and 4 - 39 % 4 = 1 byte of padding; a
            // length already divisible by 4 gives an empty array.
            padding = 4 - length % 4;
        }

        return new byte[padding];
    }

    /// <summary>
    /// Calculates the padded length of the layer info.
    /// </summary>
    public long CalculateDataLength(PsdLayer[] layers)
    {
        int length = 0;
        // In high-bit-depth mode no layer info is written, so the length stays 0 and 0 is
        // returned.
        if (!this.IsHighBitDepth())
        {
            foreach (PsdLayer layer in layers)
            {
                length += layer.GetDataSize();
            }

            if (length > 0)
            {
                length += 2;
            }
        }

        if (length % 4 != 0)
        {
            // Rounds up to a multiple of 4: a layer total of 37 becomes 39 with the count, then
            // 40.
            length += 4 - length % 4;
        }

        return length;
    }

    internal void Save(StreamContainer stream, int bitsPerChannel, IColorPalette palette, PsdHeader header, int compressionLevel)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522746947));
        }

        // Layers are prepared first because PrepareResources needs the prepared array to update
        // layer-bound resources and collect patterns.
        PsdLayer[] preparedLayers = this.PrepareLayers(bitsPerChannel, palette, header, compressionLevel);
        // A shallow copy of the resource list: PrepareResources replaces the array and this copy
        // is restored at the end, but resource objects changed in place during preparation stay
        // changed.
        List<ImageHeaderBase> originalResources = this.GetResources() != null
            ? new List<ImageHeaderBase>(this.GetResources())
            : null;
        // Must run before the size calculation: it sets highBitDepth, which CalculateDataLength
        // and CalculateSize both read, and it removes resources that must not be counted.
        this.PrepareResources(preparedLayers, bitsPerChannel);
        this.SaveTextStyles();
        long dataLength = this.CalculateDataLength(preparedLayers);
        long size = this.CalculateSize(dataLength, header.GetVersion());
        if (bitsPerChannel == 16 && this.resources != null)
        {
            size += 4L;
        }

        // The section length is written even when it is 0; the body follows only for a positive
        // size.
        WriteLength(stream, size, header.GetVersion());
        if (size > 0L)
        {
            if (!this.highBitDepth)
            {
                this.WriteLayerInfo(stream, bitsPerChannel, header, dataLength, preparedLayers);
            }

            this.WriteResources(stream, bitsPerChannel, header.GetVersion());
        }

        // Restoring goes through SetResources, so subscribers are notified both for the filtered
        // array and for the restored one.
        if (originalResources != null)
        {
            this.SetResources(originalResources.ToArray());
        }
    }

    private static void WriteLength(StreamContainer stream, long length, int version)
    {
        if (version == PsdVersion)
        {
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32((int)length));
            return;
        }

        if (version == PsbVersion)
        {
            stream.Write(BigEndianConverter.GetBytesBigEndianInt64(length));
            return;
        }

        throw new PsdImageException(StringTable.GetString(1522746932));
    }

    private void PrepareResources(PsdLayer[] preparedLayers, int bitsPerChannel)
    {
        // Builds a filtered copy and never edits the existing array, so the instance Save saved
        // stays intact for restoring.
        if (this.GetResources() != null)
        {
            int count = this.GetResources().Length;
            List<ImageHeaderBase> kept = new List<ImageHeaderBase>(count);
            for (int index = 0; index < count; index++)
            {
                ImageHeaderBase resource = this.GetResources()[index];
                // Resources with either of these two version values are dropped below 16 bits per
                // channel.
                if (resource.GetVersion() == 1299460406 && bitsPerChannel < 16)
                {
                    continue;
                }

                if (resource.GetVersion() == 1299460914 && bitsPerChannel < 16)
                {
                    continue;
                }

                // IByteBuffer resources appear only in output of 16 or more bits: they are dropped
                // below 16, and at exactly 16 a DataBlock2 is swapped for a new
                // ImageResourceBlock2 before it receives the prepared layers.
                IByteBuffer buffer = resource as IByteBuffer;
                if (buffer != null)
                {
                    if (bitsPerChannel < 16)
                    {
                        continue;
                    }

                    if (bitsPerChannel == 16 && resource is DataBlock2)
                    {
                        resource = new ImageResourceBlock2();
                        buffer = (IByteBuffer)resource;
                    }

                    buffer.UpdateLayers(preparedLayers);
                }

                // Pattern tables gain the patterns used by the pattern fills and pattern overlays
                // of the prepared layers.
                RecordTable patterns = resource as RecordTable;
                if (patterns != null)
                {
                    CollectPatterns(preparedLayers, patterns);
                }

                kept.Add(resource);
            }

            this.SetResources(kept.ToArray());
        }

        // Runs even when there are no resources, so the flag always follows the requested depth: 8
        // gives false, 16 or 32 give true.
        this.SetHighBitDepth(bitsPerChannel >= 16);
    }

    /// <summary>
    /// For each layer, a pattern-type fill contributes its PatternFill, and at most one pattern
    /// overlay effect is taken, because the inner loop stops at the first one found.
    /// </summary>
    private static void CollectPatterns(PsdLayer[] preparedLayers, RecordTable patterns)
    {
        foreach (PsdLayer layer in preparedLayers)
        {
            FillBrush fillBrush = layer as FillBrush;
            if (fillBrush != null && fillBrush.GetFillType() == FillKind.Pattern)
            {
                PatternFill fill = fillBrush.Fill as PatternFill;
                patterns.UpsertRecord(fill);
            }

            foreach (IRenderSettings effect in layer.GetLayerTracker().GetEffects())
            {
                PatternOverlayEffect overlay = effect as PatternOverlayEffect;
                if (overlay != null)
                {
                    PatternFill pattern = overlay.GetPattern();
                    patterns.UpsertRecord(pattern);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// With resources present, 16-bit output starts with eight zero bytes; then each resource gets
    /// ReadFields on the output stream, followed by zero bytes that pad its GetFlags value to a
    /// multiple of 4, the same padding GetResourcesLength counts.
    /// </summary>
    private void WriteResources(StreamContainer stream, int bitsPerChannel, short version)
    {
        if (this.GetResources() != null)
        {
            if (bitsPerChannel == 16)
            {
                stream.Write(BigEndianConverter.GetBytesBigEndianInt64(0L));
            }

            foreach (ImageHeaderBase resource in this.GetResources())
            {
                resource.ReadFields(stream, version);
                int remainder = resource.GetFlags() % 4;
                if (remainder != 0)
                {
                    stream.Write(new byte[4 - remainder]);
                }
            }
        }
    }

    /// <summary>
    /// Order: the info length, the layer count, every layer record, then every layer's channel data
    /// in the same layer order, the alignment padding, and finally the mask or four zero bytes.
    /// </summary>
    private void WriteLayerInfo(StreamContainer stream, int bitsPerChannel, PsdHeader header, long dataLength, PsdLayer[] preparedLayers)
    {
        WriteLength(stream, dataLength, header.GetVersion());
        short layerCount = (short)preparedLayers.Length;
        if (this.GetInvertChannelCount())
        {
            // Example: three layers are written as -3 when the flag is set.
            layerCount *= -1;
        }

        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(layerCount));
        for (int index = 0; index < preparedLayers.Length; index++)
        {
            preparedLayers[index].WriteLayerRecord(stream, header.GetVersion(), bitsPerChannel);
        }

        for (int index = 0; index < preparedLayers.Length; index++)
        {
            PsdLayer layer = preparedLayers[index];
            // Layers whose loader never ran keep null channels and contribute no channel data.
            if (layer.GetChannels() != null)
            {
                for (int channel = 0; channel < layer.GetChannels().Length; channel++)
                {
                    layer.GetChannels()[channel].WriteData(stream);
                }
            }
        }

        // Pads the channel data to a 4-byte boundary, matching the rounding in
        // CalculateDataLength.
        stream.Write(this.CreatePadding(preparedLayers));
        if (this.mask != null)
        {
            this.mask.WriteTo(stream);
            return;
        }

        stream.Write(new byte[4]);
    }

    /// <summary>
    /// Groups and layers with zero width and height are used as they are; the rest are cloned, so
    /// the palette and new channels land on the copy while pixels are read from the original layer.
    /// </summary>
    private PsdLayer[] PrepareLayers(int bitsPerChannel, IColorPalette palette, PsdHeader header, int compressionLevel)
    {
        PsdLayer[] result = new PsdLayer[this.layers.Count];
        for (int index = 0; index < this.layers.Count; index++)
        {
            PsdLayer layer = this.layers[index];
            if (layer is PsdLayerGroup || (layer.Width == 0 && layer.Height == 0))
            {
                layer.SetImageSource(header);
                result[index] = layer;
            }
            else
            {
                PsdLayer copy = (PsdLayer)layer.Clone();
                copy.SetImageSource(header);
                copy.Palette = palette;
                // The loader is built on the original layer, so that layer's source channels
                // decide which channels and compressions the copy receives.
                ChannelPixelLoader loader = new ChannelPixelLoader(layer, bitsPerChannel, palette, header, compressionLevel);
                // With no area, Process is not reached through this call, the loader's channels
                // stay null, and the copy gets null channels.
                if (layer.Bounds.HasArea)
                {
                    layer.LoadPartialArgb32Pixels(layer.Bounds, loader);
                }

                copy.SetChannels(loader.GetChannels());
                result[index] = copy;
            }
        }

        return result;
    }

    /// <summary>
    /// Runs only when there are resources and at least one text layer with a cached preview; the
    /// styles go into the first PsdLayerData resource.
    /// </summary>
    private void SaveTextStyles()
    {
        if (this.resources == null || !this.HasCachedTextLayers())
        {
            return;
        }

        PsdLayerData styleResource = this.FindThumbnailResource();
        if (styleResource != null)
        {
            StyleSerializer serializer = new StyleSerializer();
            // Counts text layers only, cached or not, and serves as the style index when a layer
            // has no first run element. Example: layers [raster, uncached text, cached text] give
            // index 1 for the cached one.
            int textLayerIndex = 0;
            for (int index = 0; index < this.layers.Count; index++)
            {
                TextLayer textLayer = this.layers[index] as TextLayer;
                if (textLayer != null)
                {
                    if (textLayer.IsPreviewCached)
                    {
                        ImageResources firstRun = textLayer.GetFirstRunElement();
                        int styleIndex = firstRun != null ? firstRun.GetIndex() : textLayerIndex;
                        IDocumentMetadata[] runs = textLayer.GetRenderer().GetRuns();
                        Pair2<EntryFormatter, int>[] fontGroups = TextRunFactory.GroupByFontKey(runs);
                        Pair2<IRenderSettings2, int>[] lineGroups = TextRunFactory.GroupByLineBreak(runs);
                        string text = TextRunFactory.JoinRunText(runs);
                        serializer.SaveStyles(styleResource, styleIndex, text, fontGroups, lineGroups);
                    }

                    textLayerIndex++;
                }
            }
        }
    }

    private bool HasCachedTextLayers()
    {
        for (int count = this.layers.Count, index = 0; index < count; index++)
        {
            TextLayer textLayer = this.layers[index] as TextLayer;
            if (textLayer != null && textLayer.IsPreviewCached)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Example: a resource with GetFlags 10 and record size 12 adds 22 plus 2 padding bytes, 24 in
    /// all; the padding follows GetFlags alone, not the record size.
    /// </summary>
    private int GetResourcesLength(int version)
    {
        int length = 0;
        if (this.GetResources() != null)
        {
            foreach (ImageHeaderBase resource in this.GetResources())
            {
                int dataLength = resource.GetFlags();
                length += dataLength + resource.GetRecordSize(version);
                if (dataLength % 4 != 0)
                {
                    length += 4 - dataLength % 4;
                }
            }
        }

        return length;
    }

    /// <summary>
    /// Converts the loaded ARGB pixels of a layer into compressed channel data.
    /// </summary>
    [Configuration(FormatKind.Binary)]
    private sealed class ChannelPixelLoader : IPartialArgb32PixelLoader
    {
        [Serialized]
        private int bitsPerChannel;

        [Serialized]
        private IColorPalette palette;

        [Serialized]
        private PsdHeader header;

        [Serialized]
        private PsdLayer layer;

        [Serialized]
        private int compressionLevel;

        /// <summary>
        /// Output channels; null until Process runs and rebuilt from scratch on each call, so only
        /// the data from the last call remains.
        /// </summary>
        [Serialized]
        private PsdChannelData[] channels;

        [DefaultConstructor]
        private protected ChannelPixelLoader()
        {
        }

        public ChannelPixelLoader(PsdLayer layer, int bitsPerChannel, IColorPalette palette, PsdHeader header, int compressionLevel)
        {
            this.layer = layer;
            this.bitsPerChannel = bitsPerChannel;
            this.palette = palette;
            this.header = header;
            this.compressionLevel = compressionLevel;
        }

        public PsdChannelData[] GetChannels()
        {
            return this.channels;
        }

        /// <summary>
        /// Each call builds the channel list, allocates one plane per channel, writes pixels into
        /// the planes, then compresses each plane. A layer with null channels produces nothing and
        /// leaves channels null.
        /// </summary>
        public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
        {
            if (this.layer.GetChannels() == null)
            {
                return;
            }

            this.CreateChannels();
            Dictionary<int, byte[]> buffers = this.AllocateBuffers(pixelsRectangle);
            this.FillBuffers(pixels, buffers);
            this.CompressChannels(buffers);
        }

        /// <summary>
        /// Mask channels -2 and -3 already hold the source layer's compressed data, so they are
        /// stored as they are; color and alpha planes use the method chosen in CreateChannels, and
        /// any other method throws.
        /// </summary>
        private void CompressChannels(Dictionary<int, byte[]> buffers)
        {
            foreach (PsdChannelData channel in this.channels)
            {
                int channelId = channel.GetChannelId();
                if (channelId == -2 || channelId == -3)
                {
                    channel.SetCompressedData(buffers[channelId]);
                }
                else
                {
                    CompressionMethod compression = channel.GetCompression();
                    switch (compression)
                    {
                        case CompressionMethod.Raw:
                            channel.SetCompressedData(buffers[channelId]);
                            break;
                        case CompressionMethod.RLE:
                            this.CompressRle(buffers[channelId], channel);
                            break;
                        case CompressionMethod.ZipWithPrediction:
                            this.CompressZipWithPrediction(buffers[channelId], channel);
                            break;
                        default:
                            throw new NotSupportedException(StringTable.GetString(1522746815) + compression.ToString() + StringTable.GetString(1522746779));
                    }
                }
            }
        }

        /// <summary>
        /// 8-bit planes use HorizontalPredictorFilter and all other depths DeltaEncodedRaster16,
        /// both sized to the layer bounds.
        /// </summary>
        private void CompressZipWithPrediction(byte[] data, PsdChannelData channel)
        {
            PixelBuffer2 buffer;
            if (this.bitsPerChannel == 8)
            {
                buffer = new HorizontalPredictorFilter(null, this.layer.Bounds.Size);
            }
            else
            {
                buffer = new DeltaEncodedRaster16(null, this.layer.Bounds.Size);
            }

            buffer.AssignData(data);
            channel.SetCompressedData(buffer.GetData());
            channel.SetCompression(CompressionMethod.ZipWithPrediction);
        }

        /// <summary>
        /// Row counts precede the encoded data in the result. Example: a 100-row layer reserves 200
        /// bytes of row counts as PSD and 400 as PSB, where the data buffer is doubled too.
        /// </summary>
        private void CompressRle(byte[] data, PsdChannelData channel)
        {
            using (StreamContainer container = new StreamContainer(new MemoryStream(), true))
            {
                Rectangle bounds = this.layer.Bounds;
                int rowStride = this.layer.GetRowStride(this.bitsPerChannel);
                int dataSize = RunLengthEncoder.GetBufferSize(rowStride, bounds.Height);
                int countsSize = bounds.Height * 2;
                if (this.header.GetVersion() == PsbVersion)
                {
                    dataSize *= 2;
                    countsSize *= 2;
                }

                PsdBufferedStream.BufferSink countsSink;
                PsdBufferedStream.BufferSink dataSink;
                // The last encoder argument tells it whether the PSB layout applies.
                PsdBufferedStream.CreateBuffers(countsSize, dataSize, out countsSink, out dataSink);
                RunLengthEncoder encoder = new RunLengthEncoder(dataSize, rowStride, bounds.Height, bounds.Height, dataSink, countsSink, this.header.GetVersion() == PsbVersion);
                encoder.Encode(data, 0, data.Length);
                countsSink.WriteTo(container);
                dataSink.WriteTo(container);
                channel.SetCompressedData(container.ToBytes(0L, container.Length));
            }
        }

        /// <summary>
        /// bytesPerPixel comes from plane 0's size, so a channel with id 0 must exist. Example: an
        /// 80-byte plane over 40 pixels gives 2 bytes per sample, and each 8-bit value lands in the
        /// last byte of its sample.
        /// </summary>
        private void FillBuffers(int[] pixels, Dictionary<int, byte[]> buffers)
        {
            Callback<byte[], double, int> writer = ColorConverter.GetPixelWriter(this.header.GetBitsPerChannel());
            int pixelCount = pixels.Length;
            int bytesPerPixel = buffers[0].Length / pixelCount;
            int lastByte = bytesPerPixel - 1;
            for (int index = 0; index < pixelCount; index++)
            {
                int offset = index * bytesPerPixel + lastByte;
                int argb = pixels[index];
                byte red = (byte)(argb >> 16);
                byte green = (byte)(argb >> 8);
                byte blue = (byte)argb;
                switch (this.header.GetColorMode())
                {
                    case ColorModes.Rgb:
                        buffers[0][offset] = red;
                        buffers[1][offset] = green;
                        buffers[2][offset] = blue;
                        break;
                    case ColorModes.Cmyk:
                    case ColorModes.Multichannel:
                        this.WriteCmyk(buffers, red, green, blue, index, bytesPerPixel, writer);
                        break;
                    case ColorModes.Grayscale:
                    case ColorModes.Duotone:
                        // Grays pass through unchanged; other colors use the Rec. 709 luma
                        // weights. Example: pure red (255, 0, 0) gives round(54.213) = 54.
                        byte gray = red == green && red == blue
                            ? red
                            : (byte)Math.Round(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                        buffers[0][offset] = gray;
                        break;
                    case ColorModes.Indexed:
                        int colorIndex = this.palette.GetNearestColorIndex(argb);
                        buffers[0][offset] = (byte)colorIndex;
                        break;
                    case ColorModes.Lab:
                        double xValue, yValue, zValue;
                        ColorConverter.RgbToPelvilia(red, green, blue, out xValue, out yValue, out zValue, WhitePoint.D65);
                        byte lightness, aValue, bValue;
                        ColorConverter.PelviliaToLabBytes(xValue, yValue, zValue, out lightness, out aValue, out bValue, WhitePoint.D65);
                        buffers[0][offset] = lightness;
                        buffers[1][offset] = aValue;
                        buffers[2][offset] = bValue;
                        break;
                    default:
                        throw new NotSupportedException(string.Format(StringTable.GetString(1522746464), this.header.GetColorMode()));
                }

                // Alpha is written only when the layer has a -1 channel; the -2 and -3 mask planes
                // are never touched here.
                if (buffers.ContainsKey(-1))
                {
                    byte alpha = (byte)(argb >> 24);
                    buffers[-1][offset] = alpha;
                }
            }
        }

        /// <summary>
        /// Starts at the first byte of the sample, leaving placement to the bit-depth writer, and
        /// stores each ink inverted as 255 minus ink. Example: pure red gives K 0, C 0, M 1 and Y
        /// 1, written as 255, 0, 0 and 255; black has zero ink range, so C, M and Y write 255 and K
        /// writes 0.
        /// </summary>
        private void WriteCmyk(Dictionary<int, byte[]> buffers, byte red, byte green, byte blue, int index, int bytesPerPixel, Callback<byte[], double, int> writer)
        {
            int offset = bytesPerPixel * index;
            double r = red / 255d;
            double g = green / 255d;
            double b = blue / 255d;
            double black = 1d - Math.Max(r, Math.Max(g, b));
            double inkRange = 1d - black;
            double cyan = inkRange > 0d ? (1d - r - black) / inkRange : 0d;
            double magenta = inkRange > 0d ? (1d - g - black) / inkRange : 0d;
            double yellow = inkRange > 0d ? (1d - b - black) / inkRange : 0d;
            writer.Invoke(buffers[0], 255d - cyan * 255d, offset);
            writer.Invoke(buffers[1], 255d - magenta * 255d, offset);
            writer.Invoke(buffers[2], 255d - yellow * 255d, offset);
            // Multichannel output fills the fourth plane with 0 instead of black ink.
            if (this.header.GetColorMode() == ColorModes.Cmyk)
            {
                writer.Invoke(buffers[3], 255d - black * 255d, offset);
                return;
            }

            writer.Invoke(buffers[3], 0d, offset);
        }

        /// <summary>
        /// Mask planes reuse the source channels' compressed bytes instead of new buffers; other
        /// planes get width x height x bytes per sample. Example: a 10 x 4 area at 16 bits needs 80
        /// bytes.
        /// </summary>
        private Dictionary<int, byte[]> AllocateBuffers(Rectangle area)
        {
            PsdChannelData userMask = null;
            PsdChannelData realUserMask = null;
            for (int index = 0; index < this.layer.GetChannels().Length; index++)
            {
                PsdChannelData channel = this.layer.GetChannels()[index];
                if (channel.GetChannelId() == -2)
                {
                    userMask = channel;
                }
                else if (channel.GetChannelId() == -3)
                {
                    realUserMask = channel;
                }
            }

            Dictionary<int, byte[]> buffers = new Dictionary<int, byte[]>();
            for (int index = 0; index < this.channels.Length; index++)
            {
                PsdChannelData channel = this.channels[index];
                if (channel.GetChannelId() == -2)
                {
                    buffers.Add(-2, userMask.GetCompressedData());
                }
                else if (channel.GetChannelId() == -3)
                {
                    buffers.Add(-3, realUserMask.GetCompressedData());
                }
                else
                {
                    byte[] buffer = ArrayCopier.AllocateArray((long)(area.Width * area.Height * (this.bitsPerChannel / 8)));
                    if (buffer == null)
                    {
                        throw new PsdImageException(StringTable.GetString(1522746398));
                    }

                    buffers.Add(channel.GetChannelId(), buffer);
                }
            }

            return buffers;
        }

        /// <summary>
        /// Channels with negative ids and color ids below the header's color count are kept in
        /// source order with mapped compression; the remaining slots get new channels with
        /// raw-mapped compression, numbered after the highest kept id. Example: RGB with source ids
        /// [-1, 0] gives 4 slots, copies -1 and 0, and adds ids 1 and 2.
        /// </summary>
        private void CreateChannels()
        {
            PsdChannelData[] sourceChannels = this.layer.GetChannels();
            int extraCount = 0;
            for (int index = 0; index < sourceChannels.Length; index++)
            {
                if (sourceChannels[index].GetChannelId() < 0)
                {
                    extraCount++;
                }
            }

            int colorCount = this.GetColorChannelCount();
            this.channels = new PsdChannelData[extraCount + colorCount];
            short maxId = 0;
            int position = 0;
            for (int index = 0; index < sourceChannels.Length; index++)
            {
                PsdChannelData source = sourceChannels[index];
                short channelId = source.GetChannelId();
                if (channelId <= colorCount - 1)
                {
                    PsdChannelData channel = new PsdChannelData();
                    channel.SetChannelId(channelId);
                    channel.SetCompression(this.GetCompression(source.GetCompression()));
                    this.channels[position++] = channel;
                    if (channelId > maxId)
                    {
                        maxId = channelId;
                    }
                }
            }

            for (; position < extraCount + colorCount; position++)
            {
                short channelId;
                // With no source channels, numbering starts at 0 instead of after the highest id,
                // so RGB gets ids 0, 1 and 2.
                if (sourceChannels.Length == 0)
                {
                    channelId = maxId;
                    maxId = (short)(maxId + 1);
                }
                else
                {
                    maxId = (short)(maxId + 1);
                    channelId = maxId;
                }

                PsdChannelData channel = new PsdChannelData();
                channel.SetChannelId(channelId);
                channel.SetCompression(this.GetCompression(CompressionMethod.Raw));
                this.channels[position] = channel;
            }
        }

        /// <summary>
        /// A compressionLevel of -1 keeps each channel's source compression; any other value is
        /// used as the method itself. Methods ordered after RLE are reduced to RLE, and at 16 bits
        /// or more RLE becomes ZipWithPrediction.
        /// </summary>
        private CompressionMethod GetCompression(CompressionMethod original)
        {
            CompressionMethod result = this.compressionLevel == -1
                ? original
                : (CompressionMethod)(short)this.compressionLevel;
            result = result > CompressionMethod.RLE ? CompressionMethod.RLE : result;
            if (this.bitsPerChannel >= 16 && result == CompressionMethod.RLE)
            {
                return CompressionMethod.ZipWithPrediction;
            }

            return result;
        }

        /// <summary>
        /// Checks the header's channel count against the color mode and returns only the number of
        /// color planes: RGB and Lab accept 3 or 4 and return 3, CMYK and Multichannel accept 4 or
        /// 5 and return 4, Grayscale and Duotone accept 1 or 2 and return 1, and Indexed accepts at
        /// most 1 and returns 1.
        /// </summary>
        private int GetColorChannelCount()
        {
            short channelCount = this.header.GetChannelCount();
            ColorModes colorMode = this.header.GetColorMode();
            int count;
            switch (colorMode)
            {
                case ColorModes.Rgb:
                case ColorModes.Lab:
                    if (channelCount < 3 || channelCount > 4)
                    {
                        throw new PsdImageException(StringTable.GetString(1522746603));
                    }

                    count = 3;
                    break;
                case ColorModes.Cmyk:
                case ColorModes.Multichannel:
                    if (channelCount < 4 || channelCount > 5)
                    {
                        throw new PsdImageException(StringTable.GetString(1522746497));
                    }

                    count = 4;
                    break;
                case ColorModes.Grayscale:
                case ColorModes.Duotone:
                    if (channelCount < 1 || channelCount > 2)
                    {
                        throw new PsdImageException(StringTable.GetString(1522747169));
                    }

                    count = 1;
                    break;
                case ColorModes.Indexed:
                    if (channelCount > 1)
                    {
                        throw new PsdImageException(StringTable.GetString(1522747334));
                    }

                    count = 1;
                    break;
                default:
                    throw new NotSupportedException(StringTable.GetString(1522747295) + colorMode.ToString() + StringTable.GetString(1522746981));
            }

            return count;
        }
    }
}
