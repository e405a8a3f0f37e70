using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;

using System;
using System.Collections.Generic;

using Newtonsoft.Json;

/// <summary>
/// Contains the layer and mask information section data.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal class PsdLayerInfo
{
    /// <summary>
    /// The "Mt16" resource key.
    /// </summary>
    private const int Mt16Key = 0x4D743136;

    /// <summary>
    /// The "Mt32" resource key.
    /// </summary>
    private const int Mt32Key = 0x4D743332;

    /// <summary>
    /// The global layer mask info section.
    /// </summary>
    [JsonProperty]
    private ColorMaskHeader globalLayerMaskInfo;
    /// <summary>
    /// The layers.
    /// </summary>
    [JsonProperty]
    private List<PsdLayer> layers = new List<PsdLayer>();

    /// <summary>
    /// The global resources used for embeded layers
    /// </summary>
    [JsonProperty]
    private ResourceBase[] globalResources;
    /// <summary>
    /// The flag indicating that transparency data is present.
    /// </summary>
    [JsonProperty]
    private bool hasTransparencyData;

    /// <summary>
    /// Registry of layer groups, populated when the layers are set.
    /// </summary>
    [JsonProperty]
    private LayerGroupRegistry linkedLayersRegistry = new LayerGroupRegistry();

    [JsonProperty]
    private bool isEmbeddedLayers;

    [JsonProperty]
    private LoadOptions loadOptions;

    /// <summary>
    /// Occurs when global resources changed.
    /// </summary>
    private EventHandler<NodesEventArgs> globalResourcesChanged;

    /// <summary>
    /// Subscribes without a lock. The loop retries until no other thread has replaced the delegate
    /// between the read and the swap, so concurrent adds are never lost.
    /// </summary>
    internal void add_GlobalResourcesChanged(EventHandler<NodesEventArgs> value)
    {
        EventHandler<NodesEventArgs> initial = this.globalResourcesChanged;
        EventHandler<NodesEventArgs> comparand, value2;
        do
        {
            comparand = initial;
            value2 = (EventHandler<NodesEventArgs>)System.Delegate.Combine(comparand, value);
            // CompareExchange returns the value it found. If that differs from the comparand,
            // another thread changed the field, and the loop retries with the newer value.
            initial = System.Threading.Interlocked.CompareExchange(ref this.globalResourcesChanged, value2, comparand);
        }
        while ((object)initial != comparand);
    }

    /// <summary>
    /// Unsubscribes without a lock, using the same retry loop as add_GlobalResourcesChanged.
    /// </summary>
    internal void remove_GlobalResourcesChanged(EventHandler<NodesEventArgs> value)
    {
        EventHandler<NodesEventArgs> initial = this.globalResourcesChanged;
        EventHandler<NodesEventArgs> comparand, value2;
        do
        {
            comparand = initial;
            value2 = (EventHandler<NodesEventArgs>)System.Delegate.Remove(comparand, value);
            initial = System.Threading.Interlocked.CompareExchange(ref this.globalResourcesChanged, value2, comparand);
        }
        while ((object)initial != comparand);
    }

    /// <summary>
    /// Gets the layers.
    /// </summary>
    public PsdLayer[] GetLayers()
    {
        // Returns a new array, so resizing or reassigning it does not change the stored list. The
        // layer objects themselves are shared.
        return this.layers.ToArray();
    }

    /// <summary>
    /// Sets the layers.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetLayers(PsdLayer[] value)
    {
        // A null value only empties the list. The group registry is not reloaded in that case and
        // keeps its previous groups.
        this.layers.Clear();
        if (value != null)
        {
            this.layers.AddRange(value);
            this.linkedLayersRegistry.LoadLayerGroups(value);
        }
    }

    /// <summary>
    /// Gets the count of layers.
    /// </summary>
    /// <returns>The layers count.</returns>
    public int GetLayerCount()
    {
        return this.layers.Count;
    }

    /// <summary>
    /// Gets the global resources.
    /// </summary>
    /// <returns><see cref="ResourceBase"/>[].</returns>
    public ResourceBase[] GetGlobalResources()
    {
        return this.globalResources;
    }

    /// <summary>
    /// Sets the global resources.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetGlobalResources(ResourceBase[] value)
    {
        this.globalResources = value;
        // The handler is copied to a local so that a concurrent unsubscribe between the null check
        // and the call cannot leave it null. The event is raised even when value is null.
        var handler = this.globalResourcesChanged;
        if (handler != null)
        {
            var e = new NodesEventArgs(value);
            handler(this, e);
        }
    }

    /// <summary>
    /// Gets the global layer mask info section.
    /// </summary>
    /// <returns>The global layer mask info section.</returns>
    public ColorMaskHeader GetGlobalLayerMaskInfo()
    {
        return this.globalLayerMaskInfo;
    }

    /// <summary>
    /// Sets the global layer mask info section.
    /// </summary>
    /// <param name="value">The global layer mask info section.</param>
    internal void SetGlobalLayerMaskInfo(ColorMaskHeader value)
    {
        this.globalLayerMaskInfo = value;
    }

    /// <summary>
    /// Gets a value indicating whether transparency data is present.
    /// </summary>
    /// <returns>The flag indicating that transparency data is present.</returns>
    public bool GetHasTransparencyData()
    {
        return this.hasTransparencyData;
    }

    /// <summary>
    /// Sets the flag indicating that transparency data is present.
    /// </summary>
    /// <param name="value">The flag indicating that transparency data is present.</param>
    public void SetHasTransparencyData(bool value)
    {
        this.hasTransparencyData = value;
    }

    /// <summary>
    /// Gets a value indicating whether the layers are stored in the global resources instead of the layer records.
    /// </summary>
    internal bool GetIsEmbeddedLayers()
    {
        return this.isEmbeddedLayers;
    }

    /// <summary>
    /// Sets a value indicating whether the layers are stored in the global resources instead of the layer records.
    /// </summary>
    /// <param name="value">True if the layers are embedded.</param>
    internal void SetIsEmbeddedLayers(bool value)
    {
        this.isEmbeddedLayers = value;
    }

    internal LoadOptions GetLoadOptions()
    {
        return this.loadOptions;
    }

    internal void SetLoadOptions(LoadOptions options)
    {
        this.loadOptions = options;
    }

    /// <summary>
    /// Gets the layer group registry.
    /// </summary>
    internal LayerGroupRegistry GetLinkedLayersRegistry()
    {
        return this.linkedLayersRegistry;
    }

    /// <summary>
    /// Gets the image resource from the global resources.
    /// Null if there is no such resource.
    /// </summary>
    /// <returns>The image resource.</returns>
    public ImageResource FindImageResource()
    {
        // Returns null when there are no global resources. When several entries are ImageResource,
        // only the first is returned.
        if (this.globalResources == null)
        {
            return null;
        }

        foreach (ResourceBase item in this.globalResources)
        {
            if (item is ImageResource)
            {
                return (ImageResource)item;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the length of the section with header.
    /// </summary>
    /// <param name="contentSize">Size of the content.</param>
    /// <param name="version">The version.</param>
    /// <returns>Size of the section with header.</returns>
    public long GetSectionLength(long contentSize, int version)
    {
        // Version 1 uses the standard layout. Every other version is sized with the large-document
        // layout.
        if (version == 1)
        {
            return this.CalcPsdSectionLength(contentSize);
        }

        return this.CalcPsbSectionLength(contentSize);
    }

    /// <summary>
    /// Calcs the section size for the large document format.
    /// </summary>
    /// <param name="contentSize">Size of the content.</param>
    /// <returns>Size of the section with header.</returns>
    private long CalcPsbSectionLength(long contentSize)
    {
        // Worked example: content 100 bytes, no mask info, resources 40 bytes gives 100 + 8 + 40 +
        // 4 = 152. With content 0 and layers not embedded, the result stays 0.
        int version = 2;
        int headerDataSize = 8;
        long size = contentSize;

        if (size > 0)
        {
            size += headerDataSize;
            if (this.globalLayerMaskInfo != null)
            {
                size += this.globalLayerMaskInfo.GetHeaderSize();
            }

            int num = this.CalcContentSizeWithoutHeader(version);
            // The 4 covers the mask block length field, which is written even when it is empty.
            size += num + 4;
        }
        else if (this.isEmbeddedLayers)
        {
            int num = this.CalcContentSizeWithoutHeader(version);
            if (num > 0)
            {
                size += num + 4;
            }
        }

        return size;
    }

    /// <summary>
    /// Calcs the section size for the standard document format.
    /// </summary>
    /// <param name="contentSize">Size of the content.</param>
    /// <returns>Size of the section with header.</returns>
    private long CalcPsdSectionLength(long contentSize)
    {
        // Worked example: content 100 bytes, no mask info, resources 40 bytes gives 100 + 40 + 8 =
        // 148. Embedded layers with content 0 and resources 40 give 40 + 4 = 44.
        int version = 1;
        long size = contentSize;

        if (size > 0)
        {
            if (this.globalLayerMaskInfo != null)
            {
                size += this.globalLayerMaskInfo.GetHeaderSize();
            }

            size += this.CalcContentSizeWithoutHeader(version);
            if (size > 0)
            {
                size += 8;
            }
        }
        else if (this.isEmbeddedLayers)
        {
            size += this.CalcContentSizeWithoutHeader(version);
            if (size > 0)
            {
                size += 4;
            }
        }

        return size;
    }

    /// <summary>
    /// Gets the padding bytes that align the layer info to four bytes.
    /// </summary>
    /// <returns>The padding bytes.</returns>
    public byte[] GetLayerInfoPadding(PsdLayer[] layers)
    {
        // Pads the record bytes plus the 2-byte layer count up to a multiple of 4. For example,
        // records of 45 bytes give 47, so 1 padding byte. With no records, neither the count nor
        // any padding is added.
        int length = 0;
        foreach (PsdLayer t in layers)
        {
            length += t.GetRecordLength();
        }

        //The count of layers
        if (length > 0)
        {
            length += 2;
        }

        int additional = 0;
        if (length % 4 != 0)
        {
            additional = 4 - (length % 4);
        }

        return new byte[additional];
    }

    /// <summary>
    /// Calculates the total length of the layer records.
    /// </summary>
    /// <returns>Size of the section.</returns>
    public long GetTotalLayerLength(PsdLayer[] layers)
    {
        // Embedded layers contribute nothing here, because their records are not written to this
        // section. Otherwise, records of 45 bytes plus the 2-byte count give 47, rounded up to 48.
        int length = 0;
        if (!this.GetIsEmbeddedLayers())
        {
            foreach (PsdLayer item in layers)
            {
                length += item.GetRecordLength();
            }

            //The count of layers
            if (length > 0)
            {
                length += 2;
            }
        }

        if (length % 4 != 0)
        {
            length += 4 - (length % 4);
        }

        return length;
    }

    internal void Save(StreamContainer stream, int bitsPerChannel, IColorPalette palette, PsdHeader header, int method)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(nameof(stream));
        }

        // Layers are prepared first because both the global resources and the size calculation use
        // the prepared array.
        var layersArray = this.PrepareLayers(bitsPerChannel, palette, header, method);

        // A copy of the resources is taken before ProccessGlobalResources replaces them, so the
        // in-memory list can be put back after writing.
        var resources = this.GetGlobalResources() != null ? new List<ResourceBase>(this.GetGlobalResources()) : null;
        this.ProccessGlobalResources(layersArray, bitsPerChannel);
        this.UpdateTextLayerResources();

        // The sizes are computed only after ProccessGlobalResources, because that call sets the
        // embedded-layers flag that both size methods read.
        var contentSize = this.GetTotalLayerLength(layersArray);
        var psdSectionAreaSize = this.GetSectionLength(contentSize, header.Version);

        // At 16 bits with global resources, the section size is raised by 4.
        // WriteGlobalResourcesOverLayers also writes a leading zero block in that case.
        if (bitsPerChannel == 16)
        {
            if(this.globalResources != null)
            {
                psdSectionAreaSize += 4;
            }
        }

        // The length is written even when it is 0, so an empty section still takes 4 bytes
        // (version 1) or 8 bytes (version 2).
        WriteSectionAreaSize(stream, psdSectionAreaSize, header.Version);

        if (psdSectionAreaSize > 0)
        {
            // Embedded layers skip the record block. They are carried by the IBlockData resources,
            // which ProccessGlobalResources gave the prepared layers.
            if (!this.isEmbeddedLayers)
            {
                this.WriteContent(stream, bitsPerChannel, header, contentSize, layersArray);
            }

            this.WriteGlobalResourcesOverLayers(stream, bitsPerChannel, header.Version);
        }

        // Putting the copy back raises GlobalResourcesChanged again, this time with the original
        // resources.
        if(resources != null)
        {
            this.SetGlobalResources(resources.ToArray());
        }
    }

    private static void WriteSectionAreaSize(StreamContainer stream, long value, int version)
    {
        switch (version)
        {
            case 1:
                // The (int) cast keeps only the low 32 bits of the value. Versions other than 1
                // and 2 throw.
                stream.Write(ByteOrderConverter.Int32ToBigEndianBytes((int)value));
                break;
            case 2:
                stream.Write(ByteOrderConverter.Int64ToBigEndianBytes(value));
                break;
            default:
                throw new PsdImageException("Unexpeted PSB/PSD version");
        }
    }

    /// <summary>
    /// Builds the resource list for this depth. Below 16 bits, Mt16, Mt32 and all IBlockData
    /// resources are dropped. At exactly 16 bits, a LayeredBlock is replaced by a new LayerSet.
    /// Every kept block receives the prepared layers.
    /// </summary>
    private void ProccessGlobalResources(PsdLayer[] layersArray, int bitsPerChannel)
    {
        if (this.GetGlobalResources() != null)
        {
            var size = this.GetGlobalResources().Length;
            var list = new List<ResourceBase>(size);
            for (var i = 0; i < size; i++)
            {
                var res = this.GetGlobalResources()[i];
                // Together these two flags skip a resource only when its code is Mt16 or Mt32 and
                // the depth is below 16.
                var isNotMt16 = (res.GetSecondCode() != Mt16Key) || bitsPerChannel >= 16;
                var isNotMt32 = (res.GetSecondCode() != Mt32Key) || bitsPerChannel >= 16;

                if (!isNotMt16 || !isNotMt32)
                {
                    continue;
                }

                var layerResource = res as IBlockData;
                if (layerResource != null)
                {
                    if (bitsPerChannel < 16)
                    {
                        continue;
                    }

                    if (bitsPerChannel == 16 && res is LayeredBlock)
                    {
                        res = new LayerSet();
                        layerResource = (IBlockData)res;
                    }

                    layerResource.Layers = layersArray;
                }

                var patterns = res as PatternSet;
                if (patterns != null)
                {
                    // Patterns are collected from the prepared layers, so the PatternSet matches
                    // what is written.
                    CollectPatterns(layersArray, patterns);
                }

                list.Add(res);
            }

            this.SetGlobalResources(list.ToArray());
        }

        // The flag is set even when there are no resources: 16 bits or more always means embedded
        // layers.
        this.SetIsEmbeddedLayers(bitsPerChannel >= 16);
    }

    private void UpdateTextLayerResources()
    {
        // process only if there are any resources
        if (this.globalResources == null || !this.HasChangedTextLayers())
        {
            return;
        }

        // Text data can only be written into an ImageResource. Without one, changed text layers
        // are left as they are.
        var resource = this.FindImageResource();
        if (resource == null)
        {
            return;
        }

        var engineData = new TextEngineData();
        var textIndex = 0;
        // This loop reads the stored layers, not the prepared copies.
        for (int i = 0; i < this.layers.Count; i++)
        {
            var textLayer = this.layers[i] as TextLayer;

            if (textLayer == null)
            {
                continue;
            }

            if (textLayer.WasChanged)
            {
                var descriptor = textLayer.FindFirstEffect();
                // textIndex counts every text layer, changed or not, so it is the layer's position
                // among text layers. It is used only when the layer has no effect descriptor.
                var itemId = descriptor != null ? descriptor.FindTextItemId() : textIndex;
                var items = textLayer.GetTextData().Items;
                var characterRuns = TextRunBuilder.BuildCharacterRuns(items);
                var paragraphRuns = TextRunBuilder.BuildParagraphRuns(items);
                var text = TextRunBuilder.JoinSegmentText(items);
                engineData.WriteTextData(resource, itemId, text, characterRuns, paragraphRuns);
            }

            textIndex++;
        }
    }

    /// <summary>
    /// Checks if some of the text layers has been changed.
    /// </summary>
    private bool HasChangedTextLayers()
    {
        foreach (var it in this.layers)
        {
            if (!(it is TextLayer textLayer))
            {
                continue;
            }

            if (textLayer.WasChanged)
            {
                return true;
            }
        }

        return false;
    }

    private static void CollectPatterns(PsdLayer[] layersArray, PatternSet patterns)
    {
        foreach (var it in layersArray)
        {
            var fillLayer = it as FillLayer;
            if (fillLayer != null)
            {
                if (fillLayer.GetFillType() == FillKind.Pattern)
                {
                    var fill = fillLayer.FillSettings as PatternFill;
                    // AddOrReplacePattern replaces an existing entry, so a pattern shared by
                    // several layers is kept once.
                    patterns.AddOrReplacePattern(fill);
                }
            }

            // Only the first pattern overlay effect of each layer is collected; the break stops
            // the search.
            foreach (ILayerProperties effect in it.GetBlendingOptions().GetEffects())
            {
                var overlay = effect as PatternOverlayEffect2;
                if (overlay != null)
                {
                    PatternFill fill = overlay.GetPatternFill();
                    patterns.AddOrReplacePattern(fill);
                    break;
                }
            }
        }
    }

    private void WriteContent(StreamContainer stream, int bitsPerChannel, PsdHeader header, long size, PsdLayer[] layersArray)
    {
        // Write order: block length, layer count, all records, all channel data, padding, then
        // mask info. This must match the sizes from GetTotalLayerLength and GetSectionLength.
        WriteSectionAreaSize(stream, size, header.Version);

        // The (short) cast wraps above 32767 layers. The count is stored negated when transparency
        // data is present.
        var legacyLength = (short)layersArray.Length;
        if (this.GetHasTransparencyData())
        {
            legacyLength *= -1;
        }

        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(legacyLength));
        for (var i = 0; i < layersArray.Length; i++)
        {
            layersArray[i].WriteLayerRecord(stream, header.Version, bitsPerChannel);
        }

        for (var i = 0; i < layersArray.Length; i++)
        {
            var layer = layersArray[i];
            // Layers whose bounds were not real have no channels, so no data is written for them.
            if (layer.GetChannels() != null)
            {
                for (var j = 0; j < layer.GetChannels().Length; j++)
                {
                    layer.GetChannels()[j].WriteData(stream);
                }
            }
        }

        // Add final padding
        stream.Write(this.GetLayerInfoPadding(layersArray));

        if (this.globalLayerMaskInfo != null)
        {
            this.globalLayerMaskInfo.WriteTo(stream);
        }
        else
        {
            // Four zero bytes are written in place of mask info, so the layout keeps the same
            // field positions.
            stream.Write(new byte[4]);
        }
    }

    /// <summary>
    /// Prepares the layers for saving.
    /// </summary>
    /// <param name="bitsPerChannel">The bits per channel.</param>
    /// <param name="palette">The palette.</param>
    private PsdLayer[] PrepareLayers(int bitsPerChannel, IColorPalette palette, PsdHeader header, int method)
    {
        // layers that are not groups or empty are converted to channel representation and compressed using method
        var newLayers = new PsdLayer[this.layers.Count];
        // Groups and layers with both width and height 0 are passed on as the same instance, so
        // SetHeader changes the stored layer. A zero width with a nonzero height still goes
        // through pixel conversion.
        for (var i = 0; i < this.layers.Count; i++)
        {
            var layer = this.layers[i];

            if (layer is PsdLayerGroup || (layer.Width == 0 && layer.Height == 0))
            {
                layer.SetHeader(header);
                newLayers[i] = layer; // copy it as it is
                continue;
            }

            // Pixels are read from the original layer, while the new channels go to the clone, so
            // the stored layer keeps its own channels.
            var pixelLayer = (PsdLayer)layer.Clone();
            pixelLayer.SetHeader(header);
            pixelLayer.Palette = palette;
            var loader = new LayerChannelWriter(layer, bitsPerChannel, palette, header, method);

            if (layer.Bounds.IsReal)
            {
                // When the bounds are not real, Process never runs, so the clone receives null
                // channels.
                layer.LoadPartialArgb32Pixels(layer.Bounds, loader);
            }

            pixelLayer.SetChannels(loader.GetNewChannels());
            newLayers[i] = pixelLayer;
        }

        return newLayers;
    }

    /// <summary>
    /// Calculates the size of the global resources with their headers.
    /// </summary>
    /// <param name="version">The version.</param>
    private int CalcContentSizeWithoutHeader(int version)
    {
        int contentSize = 0;
        if (this.globalResources != null)
        {
            var resources = this.GetGlobalResources();
            for (int i = 0; i < resources.Length; i++)
            {
                ResourceBase t = resources[i];
                // Each resource adds its data size, its header and padding to 4 bytes. For
                // example, data 10 and header 12 give 10 + 12 + 2 = 24.
                // WriteGlobalResourcesOverLayers writes the same padding.
                int resSize = t.GetThirdCode();
                contentSize += resSize + t.GetHeaderSize(version);
                var padding = resSize % 4;
                if (padding != 0)
                {
                    contentSize += 4 - padding;
                }
            }
        }

        return contentSize;
    }

    private void WriteGlobalResourcesOverLayers(StreamContainer stream, int bitsPerChannel, short version)
    {
        if (this.globalResources == null)
        {
            return;
        }

        if (bitsPerChannel == 16)
        {
            // This zero block is written only at 16 bits, before the first resource.
            stream.Write(ByteOrderConverter.Int64ToBigEndianBytes(0L));
        }

        foreach (var resource in this.globalResources)
        {
            resource.WriteBody(stream, version);
            int add = resource.GetThirdCode() % 4;
            if (add != 0)
            {
                stream.Write(new byte[4 - add]);
            }
        }
    }

    /// <summary>
    /// Loads the pixels of a layer and builds the channels to save.
    /// </summary>
    /// <seealso cref="SelneNo.IPartialArgb32PixelLoader" />
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class LayerChannelWriter : IPartialArgb32PixelLoader
    {
        /// <summary>
        /// The transparency channel id.
        /// </summary>
        private const short TransparencyChannelId = -1;

        /// <summary>
        /// The user mask channel id.
        /// </summary>
        private const short UserMaskChannelId = -2;

        /// <summary>
        /// The real user mask channel id.
        /// </summary>
        private const short RealUserMaskChannelId = -3;

        /// <summary>
        /// The bit depth.
        /// </summary>
        [JsonProperty]
        private int bitDepth;

        /// <summary>
        /// The color palette.
        /// </summary>
        [JsonProperty]
        private IColorPalette palette;

        /// <summary>
        /// The PSD header.
        /// </summary>
        [JsonProperty]
        private PsdHeader header;

        /// <summary>
        /// The converted layer.
        /// </summary>
        [JsonProperty]
        private PsdLayer layer;

        /// <summary>
        /// The compression method.
        /// </summary>
        [JsonProperty]
        private int method;

        /// <summary>
        /// The new channels.
        /// </summary>
        [JsonProperty]
        private PsdChannelInfo[] newChannels;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayerChannelWriter" /> class.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <param name="bitDepth">The bit depth.</param>
        /// <param name="palette">The palette.</param>
        /// <param name="header">The PSD header.</param>
        /// <param name="method">The compression method.</param>
        public LayerChannelWriter(PsdLayer layer, int bitDepth, IColorPalette palette, PsdHeader header, int method)
        {
            this.layer = layer;
            this.bitDepth = bitDepth;
            this.palette = palette;
            this.header = header;
            this.method = method;
        }

        /// <summary>
        /// Gets the channels.
        /// </summary>
        public PsdChannelInfo[] GetNewChannels()
        {
            return this.newChannels;
        }

        /// <summary>
        /// Processes the pixels in given area.
        /// </summary>
        /// <param name="fullFrame">The whole image rectangle.</param>
        /// <param name="loadingRectangle">The pixels.</param>
        /// <param name="loadingRectangleSource">The source.</param>
        /// <param name="sourceSize">The size of the source image.</param>
        public void Process(Rectangle fullFrame, int[] loadingRectangle, Point loadingRectangleSource, Point sourceSize)
        {
            // Without source channels, newChannels stays null and the layer is saved without
            // channel data.
            if (this.layer.GetChannels() == null)
            {
                return;
            }

            // ResolveChannels must run first. Both GetInitialImageChannels and CompressChannels
            // read newChannels.
            this.ResolveChannels();
            var initialChannels = this.GetInitialImageChannels(fullFrame);
            this.CopyPixelsByColorMode(loadingRectangle, initialChannels);
            this.CompressChannels(initialChannels);
        }

        /// <summary>
        /// Compresses the channels using method provided in constructor.
        /// </summary>
        /// <param name="initialChannels">The initial channels.</param>
        private void CompressChannels(Dictionary<int, byte[]> initialChannels)
        {
            foreach (var channel in this.newChannels)
            {
                var id = channel.GetChannelId();
                // Mask channels keep the original's bytes and are never recompressed, whatever
                // compression method they carry.
                if (id == UserMaskChannelId || id == RealUserMaskChannelId)
                {
                    channel.SetData(initialChannels[id]);
                }
                else
                {
                    var compressionMethod = channel.GetCompressionMethod();
                    switch (compressionMethod)
                    {
                        case CompressionMethod.Raw:
                            channel.SetData(initialChannels[id]);
                            break;
                        case CompressionMethod.RLE:
                            this.ApplyRLECompression(initialChannels[id], channel);
                            break;
                        case CompressionMethod.ZipWithPrediction:
                            this.ApplyZipCompression(initialChannels[id], channel);
                            break;
                        default:
                            // Any method other than Raw, RLE or ZipWithPrediction throws here,
                            // including values set through the constructor.
                            throw new NotSupportedException("Compression mode " + compressionMethod.ToString() + " is not suported.");
                    }
                }
            }
        }

        private void ApplyZipCompression(byte[] data, PsdChannelInfo channel)
        {
            RasterBuffer2 ds;
            // 8-bit data uses PredictiveCodec; every other depth uses
            // HorizontalDifferencingRaster. Both are sized from the layer bounds.
            if (this.bitDepth == 8)
            {
                var rect = this.layer.Bounds;
                ds = new PredictiveCodec(null, rect.Size);
            }
            else
            {
                var rect = this.layer.Bounds;
                ds = new HorizontalDifferencingRaster(null, rect.Size);
            }

            ds.SetBytes(data);
            channel.SetData(ds.GetPixelData());
            // The method is set again so that the stored method matches the data.
            channel.SetCompressionMethod(CompressionMethod.ZipWithPrediction);
        }

        private void ApplyRLECompression(byte[] data, PsdChannelInfo channel)
        {
            using (var stream = new StreamContainer(new System.IO.MemoryStream(), true))
            {
                var rect = this.layer.Bounds;
                var bitsPerChar = this.layer.GetChannelRowBytes(this.bitDepth);
                var nColumns = RleEncoder.DoubleProduct(bitsPerChar, rect.Height);
                // The row-count table takes 2 bytes per row, or 4 bytes in version 2. For example,
                // 10 rows need 20 bytes, or 40 in version 2.
                var msb = rect.Height * 2;
                if (this.header.Version == 2)
                {
                    nColumns *= 2;
                    msb *= 2;
                }

                PixelCacheStream.CreateBuffers(msb, nColumns, out PixelCacheStream.BlockSink icTables, out PixelCacheStream.BlockSink ioTables);

                var rle = new RleEncoder(nColumns, bitsPerChar, rect.Height, rect.Height, ioTables, icTables, this.header.Version == 2);
                rle.Encode(data, 0, data.Length);

                // The row-count tables must be written before the encoded rows.
                icTables.WriteContents(stream);
                ioTables.WriteContents(stream);

                channel.SetData(stream.ToBytes(0, stream.Length));
            }
        }

        private void CopyPixelsByColorMode(int[] loadingRectangle, Dictionary<int, byte[]> initialChannels)
        {
            var getValue = ColorConverter.GetDoubleWriter(this.header.GetBitDepth());
            var channelBytesWidth = loadingRectangle.Length;
            // This is the number of bytes per sample. For example, for 16 bits it is 2, since the
            // channel holds 2 bytes per pixel.
            var byteHeight = initialChannels[0].Length / channelBytesWidth;
            var colorIndex = byteHeight - 1;

            for (int x = 0; x < channelBytesWidth; x++)
            {
                // The 8-bit value goes into the last byte of each sample. For example, with 2
                // bytes per sample, pixel 3 lands at index 7.
                var pixelIndex = x * byteHeight + colorIndex; // copy pixels horizontally
                var argb = loadingRectangle[x];
                var r = (byte)(argb >> 16);
                var g = (byte)(argb >> 8);
                var b = (byte)argb;

                switch (this.header.GetColorMode())
                {
                    case ColorModes.Rgb:
                        {
                            initialChannels[0][pixelIndex] = r;
                            initialChannels[1][pixelIndex] = g;
                            initialChannels[2][pixelIndex] = b;
                            break;
                        }
                    case ColorModes.Cmyk:
                    case ColorModes.Multichannel:
                        {
                            this.CopyCmykChannels(initialChannels, r, g, b, x, byteHeight, getValue);
                            break;
                        }
                    case ColorModes.Grayscale:
                    case ColorModes.Duotone:
                        {
                            // Gray pixels are copied unchanged. Other pixels use the Rec. 709 luma
                            // weights; for example, pure red gives 54.2, rounded to 54.
                            var value = r == g && r == b ? r : (byte)System.Math.Round((0.2126 * r) + (0.7152 * g) + (0.0722 * b));
                            initialChannels[0][pixelIndex] = value;
                            break;  // duotone will be converted to grayscale
                        }
                    case ColorModes.Indexed:
                        {
                            var index = this.palette.GetNearestColorIndex(argb);
                            initialChannels[0][pixelIndex] = (byte)index;
                            break;
                        }
                    case ColorModes.Lab:
                        {
                            ColorConverter.RgbToPelvilia(r, g, b, out double cieX, out double cieY, out double cieZ, WhitePoint.D65);

                            ColorConverter.PelviliaToLabBytes(cieX, cieY, cieZ, out byte by8bitL, out byte by8bitA, out byte by8bitB, WhitePoint.D65);

                            initialChannels[0][pixelIndex] = by8bitL;
                            initialChannels[1][pixelIndex] = by8bitA;
                            initialChannels[2][pixelIndex] = by8bitB;
                            break;
                        }

                    default:
                        {
                            throw new System.NotSupportedException(string.Format("Color mode {0} is not supported.", this.header.GetColorMode()));
                        }
                }

                // add extra chanel if exist
                if (initialChannels.ContainsKey(TransparencyChannelId))
                {
                    // Alpha is written only when the source layer had a transparency channel.
                    var alpha = (byte)(argb >> 0x18);
                    initialChannels[TransparencyChannelId][pixelIndex] = alpha;
                }
            }
        }

        /// <summary>
        /// Copies the CMYK channel values.
        /// </summary>
        /// <param name="channels">The channels.</param>
        /// <param name="r">The r.</param>
        /// <param name="g">The g.</param>
        /// <param name="b">The b.</param>
        /// <param name="givenByteWidth">Width of the byte.</param>
        /// <param name="byteHeight">Height of the byte.</param>
        /// <param name="action">The action.</param>
        private void CopyCmykChannels(Dictionary<int, byte[]> channels, byte r, byte g, byte b, int givenByteWidth, int byteHeight, DoubleWriter<byte[], double, int> action)
        {
            double k;
            // Unlike the other modes, this offset has no colorIndex. The writer chosen from the
            // header depth places the value.
            var index = byteHeight * givenByteWidth;

            // converting to fractions (0 - 1)
            double R = r / 255.0;
            double G = g / 255.0;
            double B = b / 255.0;

            k = 1 - System.Math.Max(R, System.Math.Max(G, B));

            // The k < 1 guard avoids dividing by zero for black. Black gives C = M = Y = 0 and K =
            // 1.
            double C = k < 1 ? (1 - R - k) / (1 - k) : 0;
            double M = k < 1 ? (1 - G - k) / (1 - k) : 0;
            double Y = k < 1 ? (1 - B - k) / (1 - k) : 0;

            // Values are stored inverted. For example, pure red gives k = 0, C = 0, M = 1, Y = 1,
            // written as 255, 0, 0 and K 255.
            action(channels[0], 255 - C * 255, index);
            action(channels[1], 255 - M * 255, index);
            action(channels[2], 255 - Y * 255, index);

            if (this.header.GetColorMode() == ColorModes.Cmyk)
            {
                action(channels[3], 255 - k * 255, index);
            }
            else
            {
                // Multichannel has no black, so its fourth channel is always written as 0.
                action(channels[3], 0, index); // k is ignored
            }
        }

        /// <summary>
        /// Gets the channels for an initial image.
        /// </summary>
        /// <param name="destBounds">The destination bounds.</param>
        /// <exception cref="PsdImageException">Cant allocate memory for channel data.</exception>
        private Dictionary<int, byte[]> GetInitialImageChannels(Rectangle destBounds)
        {
            PsdChannelInfo origUserMask = null;
            PsdChannelInfo origRealUserMask = null;
            for (int i = 0; i < this.layer.GetChannels().Length; i++)
            {
                var channel = this.layer.GetChannels()[i];
                if (channel.GetChannelId() == UserMaskChannelId)
                    origUserMask = channel;
                else if (channel.GetChannelId() == RealUserMaskChannelId)
                    origRealUserMask = channel;
            }

            var channels = new Dictionary<int, byte[]>();

            for (int i = 0; i < this.newChannels.Length; i++)
            {
                var channel = this.newChannels[i];
                if (channel.GetChannelId() == UserMaskChannelId)
                {
                    // Mask IDs in newChannels are always copied from the source channels by
                    // ResolveChannels, so the matching original mask is present here.
                    channels.Add(UserMaskChannelId, origUserMask.GetData());
                    continue;
                }

                if (channel.GetChannelId() == RealUserMaskChannelId)
                {
                    channels.Add(RealUserMaskChannelId, origRealUserMask.GetData());
                    continue;
                }

                // Each sample takes bitDepth / 8 bytes. For example, 100 x 50 pixels at 16 bits
                // need 10000 bytes.
                byte[] channelData = ArrayUtils.AllocateArray((long)(destBounds.Width * destBounds.Height * (this.bitDepth / 8)));

                if (channelData == null)
                {
                    throw new PsdImageException("Cant allocate memory for channel data.");
                }

                channels.Add(channel.GetChannelId(), channelData);
            }

            return channels;
        }

        /// <summary>
        /// Resolves the channels for the save operation.
        /// </summary>
        private void ResolveChannels()
        {
            // Channels with negative IDs (transparency and masks) are counted as extra channels on
            // top of the color channels.
            var extraChannelCounter = 0;
            var origChannels = this.layer.GetChannels();

            for (var i = 0; i < origChannels.Length; i++)
            {
                if (origChannels[i].GetChannelId() < 0)
                {
                    extraChannelCounter++;
                }
            }

            var channelCount = this.GetChannelCount();
            this.newChannels = new PsdChannelInfo[extraChannelCounter + channelCount];

            var maxId = (short)0;
            var cn = 0;
            foreach (var channel in origChannels)
            {
                var id = channel.GetChannelId();
                // Source channels with an ID above the last color channel are dropped. For
                // example, ID 3 is dropped in RGB.
                if (id > channelCount - 1)
                {
                    continue;
                }

                var con = new PsdChannelInfo();
                con.SetChannelId(id);
                con.SetCompressionMethod(this.GetChannelCompressionMethod(channel.GetCompressionMethod()));
                this.newChannels[cn++] = con;
                if (id > maxId)
                {
                    maxId = id;
                }
            }

            // Missing color channels get IDs after the highest one seen. For example, RGB with
            // sources -1, 0, 1 adds channel 2. With no sources, the IDs start at 0.
            while (cn < extraChannelCounter + channelCount)
            {
                short index;
                if (origChannels.Length == 0)
                {
                    index = maxId++;
                }
                else
                {
                    index = ++maxId;
                }

                var cn3 = new PsdChannelInfo();
                cn3.SetChannelId(index);
                cn3.SetCompressionMethod(this.GetChannelCompressionMethod(CompressionMethod.Raw));
                this.newChannels[cn] = cn3;
                cn++;
            }
        }

        private CompressionMethod GetChannelCompressionMethod(CompressionMethod compressionMethod)
        {
            // A method of -1 keeps each channel's own method. Any value above 1 becomes RLE, and
            // RLE becomes ZipWithPrediction at 16 bits or more. For example, method 3 gives RLE at
            // 8 bits and ZipWithPrediction at 16 bits.
            var compression = (CompressionMethod)(this.method == -1 ? (short)compressionMethod : (short)this.method);
            compression = (short)compression > 1 ? CompressionMethod.RLE : compression;
            if (this.bitDepth >= 16 && compression == CompressionMethod.RLE)
            {
                return CompressionMethod.ZipWithPrediction;
            }

            return compression;
        }

        /// <summary>
        /// Gets the count of channels.
        /// </summary>
        /// <returns>Count of channels.</returns>
        /// <exception cref="PsdImageException">
        /// The channel count does not fit the color mode.
        /// </exception>
        private int GetChannelCount()
        {
            // Returns the number of color channels only. The header may list one more channel for
            // alpha. Indexed mode accepts 0 or 1 channels, and Bitmap mode throws.
            var colorMode = this.header.GetColorMode();
            var channelsInFile = this.header.GetChannels();
            int itNum;
            switch (colorMode)
            {
                case ColorModes.Rgb:
                case ColorModes.Lab:
                    if (channelsInFile < 3 || channelsInFile > 4)
                    {
                        throw new PsdImageException("Wrong count of channels in PSD file for rgb color mode");
                    }

                    itNum = 3;
                    break;
                case ColorModes.Cmyk:
                case ColorModes.Multichannel:
                    if (channelsInFile < 4 || channelsInFile > 5)
                    {
                        throw new PsdImageException("Wrong count of channels in PSD file for cmyk color mode");
                    }

                    itNum = 4;
                    break;
                case ColorModes.Grayscale:
                case ColorModes.Duotone:
                    if (channelsInFile < 1 || channelsInFile > 2)
                    {
                        throw new PsdImageException("Wrong count of channels in PSD file for grayscale/duotone color mode");
                    }

                    itNum = 1;
                    break;
                case ColorModes.Indexed:
                    if (channelsInFile > 1)
                    {
                        throw new PsdImageException("Wrong count of channels in PSD file for indexed color mode");
                    }

                    itNum = 1;
                    break;
                case ColorModes.Bitmap:
                default:
                    throw new System.NotSupportedException("Color mode " + colorMode.ToString() + " is not supported.");
            }

            return itNum;
        }
    }
}
