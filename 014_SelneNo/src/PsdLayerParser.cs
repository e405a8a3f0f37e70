/*
 * Parses the layer and mask section of a PSD stream into a LayerData. ReadLayers walks the
 * section: the layer info block goes to ReadLayerRecords, which reads every layer record through
 * ReadChannelOffsets and then every layer's channel data through ReadChannelImageData. ReadLayers
 * then reads the global mask and the trailing resources. Length fields are 4 bytes for version 1
 * and 8 for version 2. Resources holding an IByteBuffer carry a nested layer block, which is
 * parsed recursively into the same LayerData; each ReadLayerRecords call overwrites that
 * LayerData's layer list. A failure disposes the layers built so far and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ProgressManagement;

internal sealed class PsdLayerParser
{
    /// <summary>
    /// The stream must sit on the section's length field. When skipLayers is set, the whole section
    /// is skipped and the LayerData is returned with nothing read into it.
    /// </summary>
    internal static LayerData ReadLayers(StreamContainer stream, PsdHeader header, IColorPalette palette, bool skipLayers, IProgressSource2 progress)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522746896));
        }

        LayerData layerData = new ProviderStub();
        try
        {
            long start = stream.Position;
            long sectionLength = PsdStrings.ReadLengthValue(stream, header.GetVersion());
            int lengthFieldSize = GetLengthFieldSize(header.GetVersion());
            // The end counts the length field itself. For version 1, a section starting at 1000
            // with length 500 ends at 1504.
            long sectionEnd = start + sectionLength + lengthFieldSize;
            if (skipLayers)
            {
                stream.Seek(sectionEnd, SeekOrigin.Begin);
                return layerData;
            }

            // A section shorter than 4 bytes is left unparsed past its length field.
            if (sectionLength >= 4L)
            {
                start = stream.Position;
                long layerInfoLength = PsdStrings.ReadLengthValue(stream, header.GetVersion());
                // The layer info block needs at least its 2-byte layer count. After the records
                // are read, the stream moves to the block's declared end, whatever the records
                // consumed.
                if (layerInfoLength >= 2L)
                {
                    long layerInfoEnd = start + layerInfoLength + lengthFieldSize;
                    ReadLayerRecords(stream, header, palette, layerData, progress);
                    stream.Seek(layerInfoEnd, SeekOrigin.Begin);
                }

                List<ImageHeaderBase> resources = new List<ImageHeaderBase>();
                if (stream.Position < sectionEnd)
                {
                    // A global mask length of at least 13 reads the 13-byte fixed part and skips
                    // the rest, so a length of 20 skips 7 bytes. A smaller length consumes no mask
                    // bytes.
                    int maskLength = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
                    if (maskLength > 0 && maskLength >= 13)
                    {
                        RecordHeader3 mask = ReadGlobalMask(stream);
                        stream.Seek(maskLength - 13, SeekOrigin.Current);
                        layerData.SetMask(mask);
                    }

                    long resourcesStart = stream.Position;
                    // Everything left before sectionEnd is read as resources, each loaded from the
                    // underlying stream by the registry. A null result is a format error.
                    while (stream.Position < sectionEnd)
                    {
                        ImageHeaderBase resource = ImageFormatRegistry.LoadImage(stream.Stream, header.GetVersion());
                        long position = stream.Position;
                        try
                        {
                            if (resource == null)
                            {
                                throw new PsdImageException(StringTable.GetString(1522746895));
                            }

                            resource.Owner = header;
                            resources.Add(resource);
                            // A RecordTable is applied to each layer that layerData currently
                            // holds.
                            if (resource is RecordTable)
                            {
                                foreach (PsdLayer layer in layerData.GetLayers())
                                {
                                    layer.ApplyPaletteResource((RecordTable)resource);
                                }
                            }

                            // Resources are padded to 4-byte boundaries counted from
                            // resourcesStart. If 10 bytes have been consumed since then, 2 are
                            // skipped.
                            if ((position - resourcesStart) % 4L != 0L)
                            {
                                stream.Seek(4L - (position - resourcesStart) % 4L, SeekOrigin.Current);
                            }

                            IByteBuffer buffer;
                            // A resource holding a byte buffer carries a nested layer block.
                            // Parsing it replaces layerData's layer list with the nested layers
                            // and marks the data as high bit depth.
                            if (FindByteBuffer(resource, out buffer))
                            {
                                LoadNestedLayers(buffer, header, palette, layerData, progress);
                                layerData.SetHighBitDepth(true);
                            }
                        }
                        catch
                        {
                            // Only this resource's nested layers are disposed here; the outer
                            // catch disposes the layers that layerData holds.
                            DisposeNestedLayers(resource);
                            throw;
                        }
                    }
                }

                layerData.SetResources(resources.ToArray());
                stream.Seek(sectionEnd, SeekOrigin.Begin);
            }
        }
        catch
        {
            DisposeLayers(layerData.GetLayers());
            throw;
        }

        return layerData;
    }

    /// <summary>
    /// Rasterizes the vector data at the given size into mask bytes and bounds. An existing layer
    /// mask is overwritten in place; otherwise a new ShortRecord is filled and passed to the layer
    /// through SetLayerData.
    /// </summary>
    internal static void AttachRasterData(PsdLayer layer, ByteBlockRecordBase vectorData, int width, int height)
    {
        bool isNewMask = layer.GetLayerMask() == null;
        ObjectHeader mask = isNewMask ? new ShortRecord() : layer.GetLayerMask();
        PathRasterizer rasterizer = new PathRasterizer(vectorData, width, height);
        byte[] data = rasterizer.Rasterize(true);
        mask.SetData(data);
        mask.SetBounds(rasterizer.GetBounds());
        if (isNewMask)
        {
            layer.SetLayerData(mask);
        }
    }

    /// <summary>
    /// Reads count layer records in sequence, builds a layer for each and stores them in layerData.
    /// It returns each layer's channel data lengths, keyed by layer index, for the image data pass,
    /// which reads the channels in the same order.
    /// </summary>
    internal static Dictionary<int, Collection<long>> ReadChannelOffsets(StreamContainer stream, int count, PsdHeader header, IColorPalette palette, LayerData layerData, IProgressSource2 progress)
    {
        List<PsdLayer> layers = new List<PsdLayer>();
        Dictionary<int, Collection<long>> channelLengths = new Dictionary<int, Collection<long>>();
        for (int layerIndex = 0; layerIndex < count; layerIndex++)
        {
            byte[] data = PsdStrings.ReadBytes(stream, 18L);
            int top = BigEndianConverter.ReadBigEndianInt32(data, 0);
            int left = BigEndianConverter.ReadBigEndianInt32(data, 4);
            int bottom = BigEndianConverter.ReadBigEndianInt32(data, 8);
            int right = BigEndianConverter.ReadBigEndianInt32(data, 12);
            short channelCount = BigEndianConverter.ReadBigEndianInt16(data, 16);
            // Inverted edges collapse to zero size: top 50 with bottom 20 becomes bottom 50, so
            // the height is 0.
            bottom = bottom < top ? top : bottom;
            right = right < left ? left : right;
            channelLengths[layerIndex] = new Collection<long>();
            Collection<long> lengths = channelLengths[layerIndex];
            PsdChannelData[] channels = new PsdChannelData[channelCount];
            // Each channel entry is a 2-byte id followed by a length field whose width depends on
            // the version.
            for (int channelIndex = 0; channelIndex < channelCount; channelIndex++)
            {
                data = PsdStrings.ReadBytes(stream, 2L);
                PsdChannelData channel = new PsdChannelData();
                channel.SetChannelId(BigEndianConverter.ReadBigEndianInt16(data, 0));
                long length = PsdStrings.ReadLengthValue(stream, header.GetVersion());
                lengths.Add(length);
                channels[channelIndex] = channel;
            }

            data = PsdStrings.ReadBytes(stream, 16L);
            // The 16-byte block starts with a fixed signature, and any other value throws with the
            // read value formatted into the message. The rest holds a 32-bit value read as
            // BlendMode, four single-byte fields and the length of the extra data.
            if (943868237 != BigEndianConverter.ReadBigEndianInt32(data, 0))
            {
                string format = StringTable.GetString(1522747117);
                int signature = BigEndianConverter.ReadBigEndianInt32(data, 0);
                throw new PsdImageException(string.Format(format, signature.ToString(StringTable.GetString(1523047070), CultureInfo.CurrentCulture)));
            }

            BlendMode blendMode = (BlendMode)BigEndianConverter.ReadBigEndianUInt32(data, 4);
            byte depthFlags = data[8];
            byte clippingFlag = data[9];
            ColorMode colorMode = (ColorMode)data[10];
            byte paddingFlag = data[11];
            ObjectHeader mask = null;
            string name = null;
            PixelSegments blendingRanges = null;
            List<ImageHeaderBase> resources = new List<ImageHeaderBase>();
            try
            {
                int extraLength = BigEndianConverter.ReadBigEndianInt32(data, 12);
                ColorModeType sectionType = ColorModeType.Default;
                // The extra data holds, in order, the layer mask, the blending ranges, a
                // Pascal-string name and additional info resources up to extraEnd. Afterwards the
                // stream is set to extraEnd, whatever those reads consumed.
                if (extraLength > 0)
                {
                    long extraEnd = stream.Position + extraLength;
                    data = PsdStrings.ReadBytes(stream, 4L);
                    uint maskLength = BigEndianConverter.ReadBigEndianUInt32(data, 0);
                    mask = ReadLayerMask(stream, maskLength);
                    blendingRanges = ReadBlendingRanges(stream);
                    name = PsdStrings.ReadPascalString(stream);
                    resources = ReadAdditionalInfo(stream, header, extraEnd, out sectionType, ref blendMode);
                    foreach (ImageHeaderBase resource in resources)
                    {
                        IByteBuffer buffer;
                        if (FindByteBuffer(resource, out buffer))
                        {
                            // This overwrites layerData's layer list with the nested layers. The
                            // SetLayers call after the loop puts this block's layers back.
                            LoadNestedLayers(buffer, header, palette, layerData, progress);
                        }
                    }

                    stream.Seek(extraEnd, SeekOrigin.Begin);
                }

                PsdLayer layer = CreateLayer(header, palette, layerData, resources, sectionType);
                try
                {
                    layer.SetBounds(Rectangle.FromLeftTopRightBottom(left, top, right, bottom));
                    layer.SetChannels(channels);
                    layer.SetCompressionMethod(blendMode);
                    layer.SetChannelDepthFlags(depthFlags);
                    layer.SetClippingFlag(clippingFlag);
                    layer.SetColorMode(colorMode);
                    layer.SetPaddingFlag(paddingFlag);
                    if (mask != null)
                    {
                        layer.SetLayerMask(mask);
                    }

                    if (blendingRanges != null)
                    {
                        layer.SetBlendingRanges(blendingRanges);
                    }

                    if (name != null)
                    {
                        layer.SetLayerNameInternal(name);
                    }

                    // Clears the modified flag after the setters above have run.
                    layer.SetModified(false);
                    ProgressHelper.HasEvent(progress, EventType.RelativeProgress);
                    layers.Add(layer);
                }
                catch
                {
                    layer.Dispose();
                    throw;
                }
            }
            catch
            {
                // On failure, the nested layers of this record's resources and every layer built
                // so far in this call are disposed before the exception is rethrown.
                foreach (ImageHeaderBase resource in resources)
                {
                    DisposeNestedLayers(resource);
                }

                DisposeLayers(layers.ToArray());
                throw;
            }
        }

        layerData.SetLayers(layers.ToArray());
        return channelLengths;
    }

    /// <summary>
    /// Rebuilds resources by passing them through a memory stream. Each resource's ReadFields is
    /// called with the empty container, and the container's final position marks the end. The
    /// container is then rewound and the same number of resources are parsed back with
    /// ReadResource, each owned by the matching original's owner. A null array returns null.
    /// </summary>
    internal static ImageHeaderBase[] ReloadLayers(ImageHeaderBase[] resources)
    {
        if (resources == null)
        {
            return null;
        }

        List<ImageHeaderBase> result = new List<ImageHeaderBase>();
        using (StreamContainer container = new StreamContainer(new MemoryStream(), true))
        {
            foreach (ImageHeaderBase resource in resources)
            {
                resource.ReadFields(container, resource.GetReserved());
            }

            long end = container.Position;
            container.Seek(0L, SeekOrigin.Begin);
            for (int i = 0; i < resources.Length; i++)
            {
                ImageHeaderBase reloaded = ReadResource(container, resources[i].Owner, end);
                result.Add(reloaded);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Any version other than 1 or 2 throws PsdImageException.
    /// </summary>
    private static int GetLengthFieldSize(int version)
    {
        if (version == 1)
        {
            return 4;
        }

        if (version == 2)
        {
            return 8;
        }

        throw new PsdImageException(StringTable.GetString(1522728479));
    }

    /// <summary>
    /// Reads a layer mask record of the given length. A length of 36 or more yields a BoundedRecord
    /// with a second rectangle, 20 to 35 yields a ShortRecord, and anything shorter yields null.
    /// </summary>
    private static ObjectHeader ReadLayerMask(StreamContainer stream, uint length)
    {
        ObjectHeader mask = null;
        long start = stream.Position;
        bool hasMask = length >= 20u;
        bool hasUserMask = length >= 36u;
        if (hasMask | hasUserMask)
        {
            byte[] data;
            if (hasUserMask)
            {
                mask = new BoundedRecord();
                data = PsdStrings.ReadBytes(stream, 36L);
            }
            else
            {
                mask = new ShortRecord();
                data = PsdStrings.ReadBytes(stream, 20L);
            }

            // Bytes 0 to 15 hold top, left, bottom and right, byte 16 the flags and byte 17 the
            // palette value. Bytes 18 and 19 hold either a short value or the second palette and
            // flags, and the second rectangle follows in bytes 20 to 35.
            mask.SetTop(BigEndianConverter.ReadBigEndianInt32(data, 0));
            mask.SetLeft(BigEndianConverter.ReadBigEndianInt32(data, 4));
            mask.SetBottom(BigEndianConverter.ReadBigEndianInt32(data, 8));
            mask.SetRight(BigEndianConverter.ReadBigEndianInt32(data, 12));
            mask.SetFlags(data[16]);
            mask.SetPalette((Palette3)data[17]);
            if (hasUserMask)
            {
                BoundedRecord userMask = (BoundedRecord)mask;
                userMask.SetPalette2((Palette3)data[18]);
                userMask.SetFlags2(data[19]);
                userMask.SetTop2(BigEndianConverter.ReadBigEndianInt32(data, 20));
                userMask.SetLeft2(BigEndianConverter.ReadBigEndianInt32(data, 24));
                userMask.SetBottom2(BigEndianConverter.ReadBigEndianInt32(data, 28));
                userMask.SetRight2(BigEndianConverter.ReadBigEndianInt32(data, 32));
            }
            else
            {
                ((ShortRecord)mask).SetShortValue(BigEndianConverter.ReadBigEndianInt16(data, 18));
            }
        }

        // Skips whatever the record holds beyond the bytes read: a length of 28 reads 20 and skips
        // 8.
        stream.Seek(length - (stream.Position - start), SeekOrigin.Current);
        return mask;
    }

    /// <summary>
    /// Reads a layer info block: a signed 2-byte count, every layer record, then every layer's
    /// channel data. It stores the resulting layers in layerData, replacing what it held.
    /// </summary>
    private static PsdLayer[] ReadLayerRecords(StreamContainer stream, PsdHeader header, IColorPalette palette, LayerData layerData, IProgressSource2 progress)
    {
        short layerCount = BigEndianConverter.ReadBigEndianInt16(PsdStrings.ReadBytes(stream, 2L), 0);
        // A negative count sets the inverted channel count flag and its absolute value is used, so
        // -3 means three layers.
        layerData.SetInvertChannelCount(layerCount < 0);
        int count = Math.Abs(layerCount);
        IProgressSource2 layerProgress = ProgressHandlerWrapper.Create(count, progress);
        Dictionary<int, Collection<long>> channelLengths = ReadChannelOffsets(stream, count, header, palette, layerData, layerProgress);
        // ReadChannelOffsets stored its layers in layerData as its last step, so they are read
        // back from there.
        List<PsdLayer> layers = new List<PsdLayer>(layerData.GetLayers());
        // A second progress wrapper of the same size drives the image data pass.
        layerProgress = ProgressHandlerWrapper.Create(count, progress);
        ReadChannelImageData(stream, header.GetBitsPerChannel(), count, layers, channelLengths, header.GetVersion(), layerProgress);
        foreach (PsdLayer layer in layers)
        {
            // A FillBrush layer with empty bounds takes the bounds of its vector data, or the
            // whole canvas when that gives none.
            if (layer.GetBounds().IsEmpty && layer is FillBrush)
            {
                Rectangle bounds = GetVectorBounds(new List<ImageHeaderBase>(layer.GetResources()), header.GetWidth(), header.GetHeight());
                if (bounds.IsEmpty)
                {
                    layer.SetBounds(new Rectangle(0, 0, header.GetWidth(), header.GetHeight()));
                }
                else
                {
                    layer.SetBounds(bounds);
                }
            }
        }

        PsdLayer[] result = layers.ToArray();
        layerData.SetLayers(result);
        return result;
    }

    /// <summary>
    /// Reads resources until fewer than 12 bytes, the size of a resource header, remain before end.
    /// A null from ReadResource adds nothing, and the loop checks the remaining length again.
    /// </summary>
    private static List<ImageHeaderBase> ReadAdditionalInfo(StreamContainer stream, PsdHeader header, long end, out ColorModeType sectionType, ref BlendMode blendMode)
    {
        sectionType = ColorModeType.Default;
        List<ImageHeaderBase> resources = new List<ImageHeaderBase>();
        while (end - stream.Position >= 12L)
        {
            ImageHeaderBase resource = ReadResource(stream, header, end);
            if (resource != null)
            {
                try
                {
                    PsdHeaderBlock sectionHeader = resource as PsdHeaderBlock;
                    // A PsdHeaderBlock sets the section type. For folder types, a nonzero extra
                    // info value also replaces the caller's blend mode.
                    if (sectionHeader != null)
                    {
                        sectionType = sectionHeader.ColorMode;
                        if ((uint)sectionHeader.GetExtraInfo() != 0u)
                        {
                            if (sectionType == ColorModeType.ClosedFolder || sectionType == ColorModeType.OpenFolder)
                            {
                                blendMode = sectionHeader.GetExtraInfo();
                            }
                        }
                    }

                    resources.Add(resource);
                    // When GetFlags isn't a multiple of 4, the stream skips to the next multiple;
                    // a value of 5 skips 3 bytes.
                    if (resource.GetFlags() % 4 != 0)
                    {
                        stream.Seek(4 - resource.GetFlags() % 4, SeekOrigin.Current);
                    }
                }
                catch
                {
                    DisposeNestedLayers(resource);
                    throw;
                }
            }
        }

        return resources;
    }

    /// <summary>
    /// Tries the registry first. Otherwise it reads a 12-byte header of signature, key and 32-bit
    /// data length, and keeps the data as a RawBlock. A length that runs past end returns null,
    /// with the header already consumed.
    /// </summary>
    private static ImageHeaderBase ReadResource(StreamContainer stream, PsdHeader header, long end)
    {
        ImageHeaderBase resource = ImageFormatRegistry.LoadImage(stream.Stream, header.GetVersion());
        if (resource == null)
        {
            byte[] data = PsdStrings.ReadBytes(stream, 12L);
            int length = BigEndianConverter.ReadBigEndianInt32(data, 8);
            if (length > end - stream.Position)
            {
                return null;
            }

            int signature = BigEndianConverter.ReadBigEndianInt32(data, 0);
            int key = BigEndianConverter.ReadBigEndianInt32(data, 4);
            string text = EncodingHelper.GetEncodingByName(StringTable.GetString(1522907358)).GetString(data, 0, data.Length);
            // The header bytes are decoded as text and must start with a string-table prefix;
            // otherwise PsdImageException is thrown with that text.
            if (!text.StartsWith(StringTable.GetString(1522747064)))
            {
                throw new PsdImageException(StringTable.GetString(1522747043) + text);
            }

            resource = new RawBlock(signature, key);
            ((RawBlock)resource).SetData(PsdStrings.ReadBytes(stream, length));
        }

        resource.Owner = header;
        return resource;
    }

    /// <summary>
    /// Picks the layer class from the detected kind, then from the section type. Fill and
    /// adjustment factories that return null fall back to a plain layer. The raster branch returns
    /// before SetResources, so its resources reach it only through its constructor.
    /// </summary>
    private static PsdLayer CreateLayer(PsdHeader header, IColorPalette palette, LayerData layerData, List<ImageHeaderBase> resources, ColorModeType sectionType)
    {
        LayerKind kind = DetectLayerKind(resources);
        ImageHeaderBase[] resourceArray = resources.ToArray();
        PsdLayer layer;
        if (kind == LayerKind.Text)
        {
            layer = new TextLayer(header, palette, layerData, resourceArray);
        }
        else
        {
            if (kind == LayerKind.Raster)
            {
                return new PsdRasterImage(header, palette, layerData.GetLayerRegistry(), resourceArray);
            }

            if (kind == LayerKind.Fill)
            {
                layer = LayerFactory.Create(header, palette, resourceArray);
                if (layer == null)
                {
                    layer = PsdLayer.Create(header, palette, layerData.GetLayerRegistry());
                }
            }
            else if (kind == LayerKind.Adjustment)
            {
                layer = HandlerFactory3.CreateHandler(header, palette, resourceArray, layerData);
                if (layer == null)
                {
                    layer = PsdLayer.Create(header, palette, layerData.GetLayerRegistry());
                }
            }
            else if (sectionType == ColorModeType.OpenFolder || sectionType == ColorModeType.ClosedFolder)
            {
                layer = new PsdLayerGroup(header, palette);
            }
            else if (sectionType == ColorModeType.SectionDivider)
            {
                layer = new ImagePaletteLayer(header, palette);
            }
            else
            {
                layer = PsdLayer.Create(header, palette, layerData.GetLayerRegistry());
            }
        }

        layer.SetResources(resourceArray);
        return layer;
    }

    /// <summary>
    /// The first non-null resource that matches any checked type decides, tested in the order text,
    /// fill, adjustment, raster. An AbstractTagBlock listed before an ImageResources gives
    /// Adjustment. No match gives Regular.
    /// </summary>
    private static LayerKind DetectLayerKind(List<ImageHeaderBase> resources)
    {
        foreach (ImageHeaderBase resource in resources)
        {
            if (resource != null)
            {
                if (resource is ImageResources || resource is GradientBrushRecord)
                {
                    return LayerKind.Text;
                }

                if (resource is BinaryRecordBase)
                {
                    return LayerKind.Fill;
                }

                if (resource is AbstractTagBlock)
                {
                    return LayerKind.Adjustment;
                }

                if (resource is IAnimationSettings)
                {
                    return LayerKind.Raster;
                }
            }
        }

        return LayerKind.Regular;
    }

    /// <summary>
    /// Reads the 13-byte fixed part of the global mask: six big-endian 16-bit words and a flag
    /// byte. The words at offsets 0, 2, 4, 6, 8 and 10 go to Word1, Word3, Word4, Word5, Word2 and
    /// Word6 in that order.
    /// </summary>
    private static RecordHeader3 ReadGlobalMask(StreamContainer stream)
    {
        RecordHeader3 mask = new RecordHeader3();
        byte[] data = PsdStrings.ReadBytes(stream, 13L);
        mask.SetWord1(BigEndianConverter.ReadBigEndianInt16(data, 0));
        mask.SetWord3(BigEndianConverter.ReadBigEndianInt16(data, 2));
        mask.SetWord4(BigEndianConverter.ReadBigEndianInt16(data, 4));
        mask.SetWord5(BigEndianConverter.ReadBigEndianInt16(data, 6));
        mask.SetWord2(BigEndianConverter.ReadBigEndianInt16(data, 8));
        mask.SetWord6(BigEndianConverter.ReadBigEndianInt16(data, 10));
        mask.SetFlags(data[12]);
        return mask;
    }

    /// <summary>
    /// Reads channel data for the first count layers in record order, using the lengths from
    /// ReadChannelOffsets. Layers without channels consume nothing.
    /// </summary>
    private static void ReadChannelImageData(StreamContainer stream, short bitsPerChannel, int count, List<PsdLayer> layers, Dictionary<int, Collection<long>> channelLengths, int version, IProgressSource2 progress)
    {
        for (int layerIndex = 0; layerIndex < count; layerIndex++)
        {
            PsdLayer layer = layers[layerIndex];
            ProgressHelper.HasEvent(progress, EventType.RelativeProgress);
            if (layer.GetChannels() == null || layer.GetChannels().Length == 0)
            {
                continue;
            }

            BoundedRecord userMask = layer.GetLayerMask() as BoundedRecord;
            for (int channelIndex = 0; channelIndex < layer.GetChannels().Length; channelIndex++)
            {
                int rowStride = layer.GetRowStride(bitsPerChannel);
                PsdChannelData channel = layer.GetChannels()[channelIndex];
                int height = layer.Height;
                // Channels -2 and -3 are mask data and take their row count and stride from the
                // mask. For -3 with a BoundedRecord mask, they come from its second rectangle. A
                // layer without a mask gets one rasterized from its vector data; without vector
                // data, the channel's bytes are skipped.
                if (channel.GetChannelId() == -3 || channel.GetChannelId() == -2)
                {
                    if (layer.GetLayerMask() == null)
                    {
                        ByteBlockRecordBase vectorData = (ByteBlockRecordBase)layer.GetResource(typeof(ByteBlockRecordBase));
                        if (vectorData == null)
                        {
                            stream.Seek(channelLengths[layerIndex][channelIndex], SeekOrigin.Current);
                            continue;
                        }

                        AttachRasterData(layer, vectorData, layer.GetImageSource().GetWidth(), layer.GetImageSource().GetHeight());
                    }

                    Rectangle maskBounds = layer.GetLayerMask().GetBounds();
                    rowStride = layer.GetLayerRowStride(bitsPerChannel);
                    if (channel.GetChannelId() == -3 && userMask != null)
                    {
                        maskBounds = new Rectangle(userMask.GetLeft2(), userMask.GetTop2(), userMask.GetRight2() - userMask.GetLeft2(), userMask.GetBottom2() - userMask.GetTop2());
                        rowStride = layer.GetMaskRowStride(bitsPerChannel);
                    }

                    height = maskBounds.Height;
                }

                byte[] compressionData = PsdStrings.ReadBytes(stream, 2L);
                channel.SetCompression((CompressionMethod)BigEndianConverter.ReadBigEndianInt16(compressionData, 0));
                long dataStart = stream.Position;
                // The stored length includes the 2-byte compression field, so a length of 1026
                // leaves 1024 data bytes. Data longer than the rest of the stream is rejected.
                long compressedLength = channelLengths[layerIndex][channelIndex] - 2L;
                if (compressedLength > stream.Length - dataStart)
                {
                    throw new BadImageFormatException(StringTable.GetString(1522747011));
                }

                channel.SetCompressedData(PsdStrings.ReadBytes(stream, compressedLength));
                long dataEnd = stream.Position;
                // Decoding works on the copied bytes, so the stream returns to the data start here
                // and moves to dataEnd once the channel is handled.
                stream.Seek(dataStart, SeekOrigin.Begin);
                TiffBigEndianStreamReader reader = new TiffBigEndianStreamReader(channel.GetCompressedData());
                switch (channel.GetCompression())
                {
                    case CompressionMethod.Raw:
                        channel.SetSecondaryData(reader.ReadBytes(0L, (long)GetChannelDataSize(height, rowStride)));
                        break;
                    case CompressionMethod.RLE:
                        // RLE data starts with one row length per row, 4 bytes each for version 2
                        // and 2 bytes otherwise. With height 3 in version 1, the rows begin at
                        // byte 6. Each row is unpacked into its own rowStride-sized slice of the
                        // output.
                        channel.SetSecondaryData(new byte[GetChannelDataSize(height, rowStride)]);
                        int[] rowLengths = new int[height];
                        long position = 0L;
                        if (reader.Length > 0L)
                        {
                            for (int row = 0; row < rowLengths.Length; row++)
                            {
                                if (version == 2)
                                {
                                    rowLengths[row] = reader.ReadSInt(position);
                                    position += 4L;
                                }
                                else
                                {
                                    rowLengths[row] = reader.ReadSShort(position);
                                    position += 2L;
                                }
                            }
                        }

                        int remaining = channel.GetCompressedData().Length - (int)position;
                        if (remaining < 0)
                        {
                            throw new BadImageFormatException(StringTable.GetString(1522747011));
                        }

                        using (MemoryStream rleStream = new MemoryStream(channel.GetCompressedData(), (int)position, remaining))
                        {
                            for (int row = 0; row < height; row++)
                            {
                                int offset = row * rowStride;
                                PsdChannelData.ReadRle(rleStream, channel.GetSecondaryData(), offset, rowStride);
                            }
                        }

                        break;
                    case CompressionMethod.ZipWithPrediction:
                        // Prediction decoding sizes its output from the layer's own height, not
                        // the mask height chosen above.
                        PixelBuffer2 decoder = CreatePredictionDecoder(bitsPerChannel, channel.GetCompressedData(), layer.Size);
                        long size = GetChannelDataSize(layer.Size.Height, rowStride);
                        channel.SetSecondaryData(new byte[size]);
                        decoder.ReadPixels(channel.GetSecondaryData());
                        break;
                    default:
                        throw new NotImplementedException(StringTable.GetString(1522745668) + channel.GetCompression().ToString());
                }

                // Data for mask channel -2 is kept only when its length equals the mask's width
                // times height; otherwise the mask gets an empty array.
                if (channel.GetChannelId() == -2)
                {
                    if (layer.GetLayerMask().GetWidth() * layer.GetLayerMask().GetHeight() == channel.GetSecondaryData().Length)
                    {
                        layer.GetLayerMask().SetData(channel.GetSecondaryData());
                    }
                    else
                    {
                        layer.GetLayerMask().SetData(new byte[0]);
                    }
                }

                if (channel.GetChannelId() == -3 && userMask != null)
                {
                    userMask.SetData2(channel.GetSecondaryData());
                }

                stream.Seek(dataEnd, SeekOrigin.Begin);
            }
        }
    }

    /// <summary>
    /// Multiplies in 64 bits and rejects negative inputs or products above int.MaxValue. 50000 rows
    /// of 50000 bytes give 2.5 billion and throw BadImageFormatException.
    /// </summary>
    private static int GetChannelDataSize(int height, int rowStride)
    {
        long size = (long)height * rowStride;
        if (height < 0 || rowStride < 0 || size > int.MaxValue)
        {
            throw new BadImageFormatException(StringTable.GetString(1522747011));
        }

        return (int)size;
    }

    /// <summary>
    /// Reads a length-prefixed list of 8-byte pairs of 32-bit values; the first pair becomes the
    /// primary item and the rest become the items. A length of 40 gives a primary item and four
    /// items. Under 8, the bytes are skipped and null is returned.
    /// </summary>
    private static PixelSegments ReadBlendingRanges(StreamContainer stream)
    {
        PixelSegments ranges = null;
        byte[] data = PsdStrings.ReadBytes(stream, 4L);
        uint length = BigEndianConverter.ReadBigEndianUInt32(data, 0);
        if (length >= 8u)
        {
            long end = stream.Position + length;
            data = PsdStrings.ReadBytes(stream, 8L);
            ranges = new PixelSegments();
            ranges.SetPrimaryItem(new PixelPosition());
            ranges.GetPrimaryItem().SetX(BigEndianConverter.ReadBigEndianInt32(data, 0));
            ranges.GetPrimaryItem().SetY(BigEndianConverter.ReadBigEndianInt32(data, 4));
            PixelPosition[] items = new PixelPosition[(end - stream.Position) / 8L];
            for (int i = 0; i < items.Length; i++)
            {
                data = PsdStrings.ReadBytes(stream, 8L);
                PixelPosition item = new PixelPosition();
                item.SetX(BigEndianConverter.ReadBigEndianInt32(data, 0));
                item.SetY(BigEndianConverter.ReadBigEndianInt32(data, 4));
                items[i] = item;
            }

            ranges.SetItems(items);
        }
        else
        {
            stream.Seek(length, SeekOrigin.Current);
        }

        return ranges;
    }

    /// <summary>
    /// Checks the resource itself, then searches depth-first through BlockCollection children,
    /// returning the first IByteBuffer found.
    /// </summary>
    private static bool FindByteBuffer(ImageHeaderBase resource, out IByteBuffer buffer)
    {
        buffer = resource as IByteBuffer;
        if (buffer != null)
        {
            return true;
        }

        BlockCollection collection = resource as BlockCollection;
        if (collection != null && collection.GetChildren() != null)
        {
            foreach (ImageHeaderBase child in collection.GetChildren())
            {
                if (FindByteBuffer(child, out buffer))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The buffer's bytes are moved into a memory stream and cleared on the buffer before parsing.
    /// The parsed layers are stored on the buffer as its nested layers.
    /// </summary>
    private static void LoadNestedLayers(IByteBuffer buffer, PsdHeader header, IColorPalette palette, LayerData layerData, IProgressSource2 progress)
    {
        using (StreamContainer container = new StreamContainer(new MemoryStream(buffer.GetBytes()), true))
        {
            buffer.SetBytes(null);
            buffer.SetNestedLayers(ReadLayerRecords(container, header, palette, layerData, progress));
        }
    }

    /// <summary>
    /// Uses the first ByteBlockRecordBase in the list. With none, Rectangle.Empty makes
    /// ReadLayerRecords fall back to the canvas size.
    /// </summary>
    private static Rectangle GetVectorBounds(List<ImageHeaderBase> resources, int width, int height)
    {
        ByteBlockRecordBase vectorData = null;
        foreach (ImageHeaderBase resource in resources)
        {
            vectorData = resource as ByteBlockRecordBase;
            if (vectorData != null)
            {
                break;
            }
        }

        if (vectorData != null)
        {
            PathRasterizer rasterizer = new PathRasterizer(vectorData, width, height);
            return rasterizer.GetBounds();
        }

        return Rectangle.Empty;
    }

    private static PixelBuffer2 CreatePredictionDecoder(int bitsPerChannel, byte[] data, Size size)
    {
        PixelBuffer2 decoder;
        // Only 8, 16 and 32 bits per channel have a decoder; other depths throw PsdImageException.
        switch (bitsPerChannel)
        {
            case 16:
                decoder = new DeltaEncodedRaster16(data, size);
                break;
            case 8:
                decoder = new HorizontalPredictorFilter(data, size);
                break;
            case 32:
                decoder = new PixelDeltaCodec(data, size);
                break;
            default:
                throw new PsdImageException(StringTable.GetString(1522745623));
        }

        return decoder;
    }

    private static void DisposeNestedLayers(ImageHeaderBase resource)
    {
        IByteBuffer buffer = resource as IByteBuffer;
        if (buffer != null)
        {
            DisposeLayers(buffer.GetNestedLayers());
        }
    }

    /// <summary>
    /// Accepts null and skips null or already disposed entries, so overlapping arrays can be
    /// disposed one after another.
    /// </summary>
    private static void DisposeLayers(PsdLayer[] layers)
    {
        if (layers == null)
        {
            return;
        }

        foreach (PsdLayer layer in layers)
        {
            if (layer != null && !layer.Disposed)
            {
                layer.Dispose();
            }
        }
    }
}
