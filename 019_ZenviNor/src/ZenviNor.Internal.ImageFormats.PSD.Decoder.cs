/*
 * Parses the layer and mask section of a PSD stream into a PsdLayerInfo. ReadLayers reads the
 * section length, then ReadLayerSection reads every layer record through ReadChannelInfo and then
 * all pixel data through ReadChannelImageData; after that come the global mask block and the
 * trailing resource records. Records carrying a binary payload are parsed again as a nested layer
 * section: LoadNestedLayers runs ReadLayerSection over an in-memory stream. One PsdLayerInfo is
 * passed through every level, and each ReadChannelInfo and ReadLayerSection call stores its layers
 * in it, so the last store wins. The failure handlers dispose the layers and nested layers created
 * so far, then rethrow.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

/// <summary>
/// Loads the layer and mask section of a PSD image
/// </summary>
[StringValue]
internal sealed class PsdLayerLoader
{
    #region Internal methods
    /// <summary>
    /// Reads the layer and mask information section
    /// </summary>
    /// <param name="streamContainer">Stream container</param>
    /// <param name="header">The psd header</param>
    /// <param name="palette">The color palette</param>
    /// <param name="skipLayers">Skip the section without reading it</param>
    /// <param name="progress">Progress provider</param>
    /// <returns>Returns the layer information</returns>
    internal static PsdLayerInfo ReadLayers(StreamContainer streamContainer, PsdHeader header, IColorPalette palette, bool skipLayers, IRootProvider progress)
    {
        if (streamContainer == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923768163));
        }

        // Created before the try so the catch below can dispose whatever layers were stored in it
        // before a failure.
        PsdLayerInfo layerInfo = new DefaultPsdLayerInfo();
        try
        {
            // Captured before the length is read, because the section end is measured from the
            // start of the length field.
            long sectionStart = streamContainer.Position;
            long sectionLength = PsdStreamHelper.ReadSizedInteger(streamContainer, header.GetVersion());
            int lengthFieldSize = GetLengthFieldSize(header.GetVersion());
            // The stored length excludes its own field, so the field size is added back: start
            // 100, length 50 and version 1 give 100 + 50 + 4 = 154.
            long sectionEnd = sectionStart + sectionLength + lengthFieldSize;
            // Skipping still reads the length so the stream can jump past the whole section; the
            // returned info then holds no layers or resources.
            if (skipLayers)
            {
                streamContainer.Seek(sectionEnd, SeekOrigin.Begin);
                return layerInfo;
            }

            // Only a section body of at least 4 bytes is parsed further.
            if (sectionLength >= 4L)
            {
                long layerInfoStart = streamContainer.Position;
                long layerInfoLength = PsdStreamHelper.ReadSizedInteger(streamContainer, header.GetVersion());
                // The layer info body must hold at least the 2-byte layer count that
                // ReadLayerSection reads first.
                if (layerInfoLength >= 2L)
                {
                    long layerInfoEnd = layerInfoStart + layerInfoLength + lengthFieldSize;
                    ReadLayerSection(streamContainer, header, palette, layerInfo, progress);
                    // Seeking to the computed end skips padding or bytes ReadLayerSection left
                    // unread, so the mask block is read from its real position.
                    streamContainer.Seek(layerInfoEnd, SeekOrigin.Begin);
                }

                List<ChunkDescriptor> resources = new List<ChunkDescriptor>();
                // The global mask block and the resources are optional. When the layer info
                // already reaches the section end, both are skipped and the resource list stays
                // empty.
                if (streamContainer.Position < sectionEnd)
                {
                    int maskInfoLength = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(streamContainer, 4L), 0);
                    // A block of at least 13 bytes holds the fixed fields read by
                    // ReadFileHeaderBlock. For example, length 16 reads 13 bytes and then skips 3.
                    if (maskInfoLength > 0 && maskInfoLength >= 13)
                    {
                        FileHeaderBlock maskInfo = ReadFileHeaderBlock(streamContainer);
                        // Only the first 13 bytes are parsed; the rest of the block is skipped
                        // relative to the current position.
                        streamContainer.Seek(maskInfoLength - 13, SeekOrigin.Current);
                        layerInfo.SetAdditionalInfo(maskInfo);
                    }

                    // Padding for each resource is measured from here, not from the section start.
                    long resourcesStart = streamContainer.Position;
                    while (streamContainer.Position < sectionEnd)
                    {
                        // Each resource is decoded by the handler registry for the header's
                        // version. A null result fails the whole load with a PsdImageException.
                        ChunkDescriptor resource = HandlerRegistry4.LoadFromStream(streamContainer.Stream, header.GetVersion());
                        // Recorded right after decoding and before any padding seek, so the
                        // alignment below uses the resource's own end.
                        long resourceEnd = streamContainer.Position;
                        try
                        {
                            if (resource == null)
                            {
                                throw new PsdImageException(ResourceStrings2.GetString(-923768216));
                            }

                            resource.SetOwner(header);
                            resources.Add(resource);
                            // An image block resource is attached to every layer stored in
                            // layerInfo at this moment, so all of those layers share the same
                            // block instance.
                            if (resource is PsdImageBlock)
                            {
                                foreach (ImageSource layer in layerInfo.GetLayers())
                                {
                                    layer.AttachImageBlock((PsdImageBlock)resource);
                                }
                            }

                            // Resources are aligned to 4 bytes counted from resourcesStart: a
                            // resource ending 10 bytes in seeks 4 - 10 % 4 = 2 more bytes.
                            if ((resourceEnd - resourcesStart) % 4L != 0L)
                            {
                                streamContainer.Seek(4L - (resourceEnd - resourcesStart) % 4L, SeekOrigin.Current);
                            }

                            IBinaryPayload payload;
                            // A payload found directly or inside a collection is parsed as a
                            // nested layer section, and its presence marks the info as high bit
                            // depth. The nested parse goes through ReadLayerSection, which
                            // replaces the layers held by layerInfo.
                            if (TryFindPayload(resource, out payload))
                            {
                                LoadNestedLayers(payload, header, palette, layerInfo, progress);
                                layerInfo.SetIsHighBitDepth(true);
                            }
                        }
                        catch
                        {
                            // For a failing resource, this only disposes the nested layers of a
                            // resource that is itself a payload. It then rethrows to the outer
                            // handler, which disposes the layers held by layerInfo.
                            IBinaryPayload payload = resource as IBinaryPayload;
                            if (payload != null && payload.GetLayers() != null)
                            {
                                foreach (ImageSource nestedLayer in payload.GetLayers())
                                {
                                    if (nestedLayer != null && !nestedLayer.Disposed)
                                    {
                                        nestedLayer.Dispose();
                                    }
                                }
                            }

                            throw;
                        }
                    }
                }

                // Resources are stored in read order, and the stream is then moved to the section
                // end however far parsing reached.
                layerInfo.SetImageResources(resources.ToArray());
                streamContainer.Seek(sectionEnd, SeekOrigin.Begin);
            }
        }
        catch
        {
            // Layers stored in layerInfo so far are disposed unless already disposed, and the
            // exception is rethrown unchanged.
            ImageSource[] layers = layerInfo.GetLayers();
            if (layers != null)
            {
                foreach (ImageSource layer in layers)
                {
                    if (layer != null && !layer.Disposed)
                    {
                        layer.Dispose();
                    }
                }
            }

            throw;
        }

        return layerInfo;
    }

    /// <summary>
    /// Renders the vector path into the layer mask
    /// </summary>
    /// <param name="layer">The layer</param>
    /// <param name="path">The vector path</param>
    /// <param name="width">Image width</param>
    /// <param name="height">Image height</param>
    internal static void ApplyLayerMask(ImageSource layer, PathSource path, int width, int height)
    {
        // An existing mask is reused and overwritten in place. Otherwise a new ShortRecord3 is
        // created and attached only after it has been filled.
        bool hasNoMask = layer.GetLayerMask() == null;
        PlotItemBase mask = hasNoMask ? new ShortRecord3() : layer.GetLayerMask();
        BitmapTracer tracer = new BitmapTracer(path, width, height);
        // The path is rendered to a byte buffer sized by the given width and height. The mask
        // bounds are taken from the same tracer's clip bounds.
        byte[] data = tracer.Render(true);
        mask.SetData(data);
        mask.SetBounds(tracer.GetClipBounds());
        if (hasNoMask)
        {
            layer.AssignLayerMask(mask);
        }
    }

    /// <summary>
    /// Reads the layer records
    /// </summary>
    /// <param name="streamContainer">Stream container</param>
    /// <param name="layerCount">Layer count</param>
    /// <param name="header">The psd header</param>
    /// <param name="palette">The color palette</param>
    /// <param name="layerInfo">The layer information</param>
    /// <param name="progress">Progress provider</param>
    /// <returns>Returns the channel data lengths of each layer</returns>
    internal static Dictionary<int, Collection<long>> ReadChannelInfo(StreamContainer streamContainer, int layerCount, PsdHeader header, IColorPalette palette, PsdLayerInfo layerInfo, IRootProvider progress)
    {
        byte[] bytes;
        // Layers collect here and are stored in layerInfo only at the end of this method.
        List<ImageSource> layers = new List<ImageSource>();
        // Maps each layer index to its channel data lengths in channel order. ReadChannelImageData
        // uses them to size and skip each channel's data.
        Dictionary<int, Collection<long>> channelLengths = new Dictionary<int, Collection<long>>();
        for (int layerIndex = 0; layerIndex < layerCount; layerIndex++)
        {
            // The fixed part of a layer record is 18 bytes: top, left, bottom and right as 32-bit
            // integers, then a 16-bit channel count.
            bytes = PsdStreamHelper.ReadExactBytes(streamContainer, 18L);
            int top = BigEndianConverter.ReadInt32BigEndian(bytes, 0);
            int left = BigEndianConverter.ReadInt32BigEndian(bytes, 4);
            int bottom = BigEndianConverter.ReadInt32BigEndian(bytes, 8);
            int right = BigEndianConverter.ReadInt32BigEndian(bytes, 12);
            short channelCount = BigEndianConverter.ReadInt16BigEndian(bytes, 16);
            // Inverted edges are clamped to an empty extent: top 10 and bottom 5 become bottom 10,
            // so the height is 0.
            bottom = bottom < top ? top : bottom;
            right = right < left ? left : right;
            channelLengths[layerIndex] = new Collection<long>();
            Collection<long> lengths = channelLengths[layerIndex];
            PsdChannelInfo[] channels = new PsdChannelInfo[channelCount];
            for (int channelIndex = 0; channelIndex < channelCount; channelIndex++)
            {
                // Each channel entry is a 2-byte id followed by a length field whose size depends
                // on the version. The id goes into the channel, and the length goes into lengths
                // at the same index.
                bytes = PsdStreamHelper.ReadExactBytes(streamContainer, 2L);
                PsdChannelInfo channel = new PsdChannelInfo();
                channel.SetChannelId(BigEndianConverter.ReadInt16BigEndian(bytes, 0));
                long length = PsdStreamHelper.ReadSizedInteger(streamContainer, header.GetVersion());
                lengths.Add(length);
                channels[channelIndex] = channel;
            }

            // The next 16 bytes hold a signature, the blend mode, opacity, clipping, flags, a
            // filler byte and, at offset 12, the 32-bit extra data length.
            bytes = PsdStreamHelper.ReadExactBytes(streamContainer, 16L);
            // A mismatched signature aborts the load, with the value that was read formatted into
            // the message.
            if (943868237 != BigEndianConverter.ReadInt32BigEndian(bytes, 0))
            {
                string format = ResourceStrings2.GetString(-923768246);
                int signature = BigEndianConverter.ReadInt32BigEndian(bytes, 0);
                throw new PsdImageException(string.Format(format, signature.ToString(ResourceStrings2.GetString(-923320733), CultureInfo.CurrentCulture)));
            }

            // A folder section record can replace this blend mode in ReadAdditionalRecords, which
            // takes it by ref.
            ArgbColor4 blendMode = (ArgbColor4)BigEndianConverter.ReadUInt32BigEndian(bytes, 4);
            byte opacity = bytes[8];
            byte clipping = bytes[9];
            ObjectKind3 flags = (ObjectKind3)bytes[10];
            byte filler = bytes[11];
            PlotItemBase mask = null;
            string name = null;
            SegmentTable blendingRanges = null;
            // Starts empty so the catch below can iterate it even when no extra data was read.
            List<ChunkDescriptor> records = new List<ChunkDescriptor>();
            try
            {
                int extraDataLength = BigEndianConverter.ReadInt32BigEndian(bytes, 12);
                PsdColorMode sectionType = PsdColorMode.Other;
                if (extraDataLength > 0)
                {
                    // The extra data length counts from just after the 16-byte block. extraDataEnd
                    // bounds the records read below and is where the stream is left afterwards.
                    long extraDataEnd = streamContainer.Position + extraDataLength;
                    bytes = PsdStreamHelper.ReadExactBytes(streamContainer, 4L);
                    uint maskLength = BigEndianConverter.ReadUInt32BigEndian(bytes, 0);
                    // Only mask blocks of 20 or 36 bytes are parsed, as ShortRecord3 and
                    // BitmapHeader5 respectively. Any other length, including 0, is skipped by
                    // seeking that many bytes.
                    if (maskLength == 20u || maskLength == 36u)
                    {
                        if (maskLength == 20u)
                        {
                            mask = new ShortRecord3();
                            bytes = PsdStreamHelper.ReadExactBytes(streamContainer, 20L);
                        }
                        else
                        {
                            mask = new BitmapHeader5();
                            bytes = PsdStreamHelper.ReadExactBytes(streamContainer, 36L);
                        }

                        // Both mask layouts share the first 18 bytes: four 32-bit edges, a flag
                        // byte and a format byte.
                        mask.SetTop(BigEndianConverter.ReadInt32BigEndian(bytes, 0));
                        mask.SetLeft(BigEndianConverter.ReadInt32BigEndian(bytes, 4));
                        mask.SetBottom(BigEndianConverter.ReadInt32BigEndian(bytes, 8));
                        mask.SetRight(BigEndianConverter.ReadInt32BigEndian(bytes, 12));
                        mask.SetFlag(bytes[16]);
                        mask.SetFormat((ColorMode6)bytes[17]);
                        // The 20-byte layout ends with one 16-bit value at offset 18. The 36-byte
                        // layout instead has a mode byte, a flags byte and four more 32-bit edges
                        // at offsets 20 to 32.
                        if (maskLength == 20u)
                        {
                            ((ShortRecord3)mask).SetRecordValue(BigEndianConverter.ReadInt16BigEndian(bytes, 18));
                        }
                        else
                        {
                            BitmapHeader5 realMask = (BitmapHeader5)mask;
                            realMask.SetMode((ColorMode6)bytes[18]);
                            realMask.SetFlags(bytes[19]);
                            realMask.SetTop2(BigEndianConverter.ReadInt32BigEndian(bytes, 20));
                            realMask.SetLeft2(BigEndianConverter.ReadInt32BigEndian(bytes, 24));
                            realMask.SetBottom2(BigEndianConverter.ReadInt32BigEndian(bytes, 28));
                            realMask.SetRight2(BigEndianConverter.ReadInt32BigEndian(bytes, 32));
                        }
                    }
                    else
                    {
                        streamContainer.Seek(maskLength, SeekOrigin.Current);
                    }

                    // Blending ranges, the Pascal name and the additional records follow the mask
                    // block in that order, so these reads must stay in sequence.
                    blendingRanges = ReadBlendingRanges(streamContainer);
                    name = PsdStreamHelper.ReadPascalString(streamContainer);
                    // Records stop at extraDataEnd. sectionType comes back from the last section
                    // record found and later drives the layer class chosen in CreateLayer.
                    records = ReadAdditionalRecords(streamContainer, header, extraDataEnd, out sectionType, ref blendMode);
                    foreach (ChunkDescriptor record in records)
                    {
                        IBinaryPayload payload;
                        // Payload records are parsed as nested layer sections before this layer is
                        // created, and their layers are stored on the payload. The nested calls
                        // also store layers in layerInfo until the SetLayers call at the end of
                        // this method replaces them.
                        if (TryFindPayload(record, out payload))
                        {
                            LoadNestedLayers(payload, header, palette, layerInfo, progress);
                        }
                    }

                    // Skips anything the record reader left before extraDataEnd, so the next layer
                    // record starts at the right place.
                    streamContainer.Seek(extraDataEnd, SeekOrigin.Begin);
                }

                // Created outside the inner try, so a failing factory goes straight to the outer
                // catch.
                ImageSource layer = CreateLayer(header, palette, layerInfo, records, sectionType);
                try
                {
                    layer.SetBounds(Rectangle.FromLeftTopRightBottom(left, top, right, bottom));
                    layer.SetChannels(channels);
                    layer.ItemType(blendMode);
                    layer.SetOpacity(opacity);
                    layer.SetClipping(clipping);
                    layer.SetLayerFlags(flags);
                    layer.SetFiller(filler);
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
                        layer.SetName(name);
                    }

                    layer.SetCacheEnabled(false);
                    // Advances progress once per layer record read.
                    ReaderCursor.TryApply(progress, PathCommand.Next);
                    layers.Add(layer);
                }
                catch
                {
                    // Setter failures dispose only this layer here. The rethrow then reaches the
                    // outer catch, which disposes nested payload layers and the layers read before
                    // this one.
                    layer.Dispose();
                    throw;
                }
            }
            catch
            {
                // The nested layers built for this layer's payload records are disposed, then
                // every layer already added, before rethrowing.
                foreach (ChunkDescriptor record in records)
                {
                    IBinaryPayload payload = record as IBinaryPayload;
                    if (payload != null && payload.GetLayers() != null)
                    {
                        foreach (ImageSource nestedLayer in payload.GetLayers())
                        {
                            if (nestedLayer != null && !nestedLayer.Disposed)
                            {
                                nestedLayer.Dispose();
                            }
                        }
                    }
                }

                foreach (ImageSource loadedLayer in layers)
                {
                    loadedLayer.Dispose();
                }

                throw;
            }
        }

        // Stored last, so this level's layers overwrite any stored by nested loads;
        // ReadLayerSection reads them back right after this call.
        layerInfo.SetLayers(layers.ToArray());
        return channelLengths;
    }

    /// <summary>
    /// Creates copies of the records by writing and reading them back
    /// </summary>
    /// <param name="records">The records</param>
    /// <returns>Returns the copied records</returns>
    internal static ChunkDescriptor[] CloneRecords(ChunkDescriptor[] records)
    {
        // Null in gives null out, and an empty array gives an empty array.
        if (records == null)
        {
            return null;
        }

        List<ChunkDescriptor> copies = new List<ChunkDescriptor>();
        // All bodies are written back to back into one memory buffer and read back in the same
        // order, so each copy is rebuilt from bytes instead of referencing its source.
        using (StreamContainer buffer = new StreamContainer(new System.IO.MemoryStream(), true))
        {
            foreach (ChunkDescriptor record in records)
            {
                record.WriteBody(buffer, record.GetFlags());
            }

            // The write end bounds every read-back. Each copy gets the owner of the record at the
            // same index, and a null from ReadRecord is added as is.
            long end = buffer.Position;
            buffer.Seek(0L, SeekOrigin.Begin);
            for (int i = 0; i < records.Length; i++)
            {
                ChunkDescriptor copy = ReadRecord(buffer, records[i].GetOwner(), end);
                copies.Add(copy);
            }
        }

        return copies.ToArray();
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Gets the size of a length field for the format version
    /// </summary>
    /// <param name="version">Format version</param>
    /// <returns>Returns the size in bytes</returns>
    private static int GetLengthFieldSize(int version)
    {
        // Version 1 uses 4-byte lengths and version 2 uses 8-byte lengths; any other version is
        // rejected with a PsdImageException.
        if (version == 1)
        {
            return 4;
        }

        if (version == 2)
        {
            return 8;
        }

        throw new PsdImageException(ResourceStrings2.GetString(-923671391));
    }

    /// <summary>
    /// Reads the layer records and the channel image data
    /// </summary>
    /// <param name="streamContainer">Stream container</param>
    /// <param name="header">The psd header</param>
    /// <param name="palette">The color palette</param>
    /// <param name="layerInfo">The layer information</param>
    /// <param name="progress">Progress provider</param>
    /// <returns>Returns layers</returns>
    private static ImageSource[] ReadLayerSection(StreamContainer streamContainer, PsdHeader header, IColorPalette palette, PsdLayerInfo layerInfo, IRootProvider progress)
    {
        // The section starts with a signed 16-bit layer count. A negative count sets the merged
        // alpha flag and its absolute value is used, so -3 means 3 layers with the flag set.
        short count = BigEndianConverter.ReadInt16BigEndian(PsdStreamHelper.ReadExactBytes(streamContainer, 2L), 0);
        layerInfo.SetHasMergedAlpha(count < 0);
        int layerCount = Math.Abs(count);
        // Separate progress scopes of layerCount steps are made for the record pass and the pixel
        // pass, because each pass advances once per layer.
        IRootProvider scope = SourceAdapter.Wrap(layerCount, progress);
        // Records must be read first: the pixel data for all layers follows all the records, and
        // its sizes come from channelLengths.
        Dictionary<int, Collection<long>> channelLengths = ReadChannelInfo(streamContainer, layerCount, header, palette, layerInfo, scope);
        // ReadChannelInfo stores this level's layers in layerInfo as its last step, which is why
        // they can be read back here.
        List<ImageSource> layers = new List<ImageSource>(layerInfo.GetLayers());
        scope = SourceAdapter.Wrap(layerCount, progress);
        ReadChannelImageData(streamContainer, header.GetBitsPerChannel(), layerCount, layers, channelLengths, header.GetVersion(), scope);
        foreach (ImageSource layer in layers)
        {
            // FillStyle3 layers with empty bounds take the traced bounds of their first vector
            // path. They take the whole image when there is no path or it traces to an empty area.
            if (layer.GetBounds().IsEmpty && layer is FillStyle3)
            {
                Rectangle bounds = GetPathBounds(new List<ChunkDescriptor>(layer.GetRecords()), header.GetWidth(), header.GetHeight());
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

        ImageSource[] result = layers.ToArray();
        layerInfo.SetLayers(result);
        return result;
    }

    /// <summary>
    /// Reads the additional layer information records
    /// </summary>
    /// <param name="streamContainer">Stream container</param>
    /// <param name="header">The psd header</param>
    /// <param name="endPosition">Maximum read position</param>
    /// <param name="sectionType">The section divider type</param>
    /// <param name="blendMode">The blend mode</param>
    /// <returns>Returns the records</returns>
    private static List<ChunkDescriptor> ReadAdditionalRecords(StreamContainer streamContainer, PsdHeader header, long endPosition, out PsdColorMode sectionType, ref ArgbColor4 blendMode)
    {
        // Defaults to Other so the out value is set even when no section record is read.
        sectionType = PsdColorMode.Other;
        List<ChunkDescriptor> records = new List<ChunkDescriptor>();
        // A record header needs 12 bytes, so fewer remaining bytes end the loop. A null record
        // from ReadRecord is dropped, and the loop continues from wherever the stream was left.
        while (endPosition - streamContainer.Position >= 12L)
        {
            ChunkDescriptor record = ReadRecord(streamContainer, header, endPosition);
            if (record != null)
            {
                try
                {
                    // A section record sets sectionType, and the last one read wins. When its
                    // payload is non-zero and the section is a folder, that value replaces the
                    // layer's blend mode.
                    SerializedRecord sectionRecord = record as SerializedRecord;
                    if (sectionRecord != null)
                    {
                        sectionType = sectionRecord.GetSource();
                        if ((uint)sectionRecord.GetPayload() != 0u)
                        {
                            if (sectionType == PsdColorMode.ClosedFolder || sectionType == PsdColorMode.OpenFolder)
                            {
                                blendMode = sectionRecord.GetPayload();
                            }
                        }
                    }

                    records.Add(record);
                    // Records are padded to a multiple of 4 of GetCrc(): a value of 5 skips 4 - 5
                    // % 4 = 3 bytes.
                    if (record.GetCrc() % 4 != 0)
                    {
                        streamContainer.Seek(4 - record.GetCrc() % 4, SeekOrigin.Current);
                    }
                }
                catch
                {
                    // A failing record disposes its own nested layers before the exception is
                    // rethrown.
                    IBinaryPayload payload = record as IBinaryPayload;
                    if (payload != null && payload.GetLayers() != null)
                    {
                        foreach (ImageSource nestedLayer in payload.GetLayers())
                        {
                            if (nestedLayer != null && !nestedLayer.Disposed)
                            {
                                nestedLayer.Dispose();
                            }
                        }
                    }

                    throw;
                }
            }
        }

        return records;
    }

    /// <summary>
    /// Reads a single record
    /// </summary>
    /// <param name="streamContainer">Stream container</param>
    /// <param name="header">The psd header</param>
    /// <param name="endPosition">Maximum read position</param>
    /// <returns>Returns the record or null when it does not fit</returns>
    private static ChunkDescriptor ReadRecord(StreamContainer streamContainer, PsdHeader header, long endPosition)
    {
        // Known records come from the handler registry. Only when it returns null is a raw 12-byte
        // header read: signature, key and a 32-bit data length at offset 8.
        ChunkDescriptor record = HandlerRegistry4.LoadFromStream(streamContainer.Stream, header.GetVersion());
        if (record == null)
        {
            byte[] buffer = PsdStreamHelper.ReadExactBytes(streamContainer, 12L);
            int dataLength = BigEndianConverter.ReadInt32BigEndian(buffer, 8);
            // A data length that runs past endPosition returns null, with the 12 header bytes
            // already consumed.
            if (dataLength > endPosition - streamContainer.Position)
            {
                return null;
            }

            int signature = BigEndianConverter.ReadInt32BigEndian(buffer, 0);
            int key = BigEndianConverter.ReadInt32BigEndian(buffer, 4);
            // The 12 header bytes are decoded as text and must start with a fixed prefix;
            // otherwise that text is appended to the exception message.
            string text = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923424073)).GetString(buffer, 0, buffer.Length);
            if (!text.StartsWith(ResourceStrings2.GetString(-923768315)))
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923768308) + text);
            }

            // Records the registry did not decode keep their signature, key and raw data bytes in
            // a PayloadChunk.
            record = new PayloadChunk(signature, key);
            ((PayloadChunk)record).SetData(PsdStreamHelper.ReadExactBytes(streamContainer, dataLength));
        }

        // Every returned record is owned by the given header.
        record.SetOwner(header);
        return record;
    }

    /// <summary>
    /// Creates the layer matching its records
    /// </summary>
    /// <param name="header">The psd header</param>
    /// <param name="palette">The color palette</param>
    /// <param name="layerInfo">The layer information</param>
    /// <param name="records">The layer records</param>
    /// <param name="sectionType">The section divider type</param>
    /// <returns>Returns the layer</returns>
    private static ImageSource CreateLayer(PsdHeader header, IColorPalette palette, PsdLayerInfo layerInfo, List<ChunkDescriptor> records, PsdColorMode sectionType)
    {
        // The first record matching a known type decides the layer class. Without one, the section
        // type decides between group, divider and default layers.
        LayerRecordKind kind = GetLayerKind(records);
        ChunkDescriptor[] recordArray = records.ToArray();
        ImageSource layer;
        if (kind == LayerRecordKind.Drawable)
        {
            layer = new DrawableObject(header, palette, layerInfo, recordArray);
        }
        else
        {
            // Document layers return directly, with the records passed to the constructor instead
            // of through SetRecords.
            if (kind == LayerRecordKind.Document)
            {
                return new PsdImage(header, palette, layerInfo.GetLayerCodec(), recordArray);
            }

            if (kind == LayerRecordKind.Converted)
            {
                // The converter and handler factories may return null, in which case a default
                // layer is used so the caller always receives a layer.
                layer = ConverterFactory2.CreateConverter(header, palette, recordArray);
                if (layer == null)
                {
                    layer = ImageSource.CreateDefault(header, palette, layerInfo.GetLayerCodec());
                }
            }
            else if (kind == LayerRecordKind.Handled)
            {
                layer = HandlerSelector.CreateHandler(header, palette, recordArray, layerInfo);
                if (layer == null)
                {
                    layer = ImageSource.CreateDefault(header, palette, layerInfo.GetLayerCodec());
                }
            }
            else if (sectionType == PsdColorMode.OpenFolder || sectionType == PsdColorMode.ClosedFolder)
            {
                layer = new GroupLayer(header, palette);
            }
            else if (sectionType == PsdColorMode.SectionDivider)
            {
                layer = new PaletteLayer(header, palette);
            }
            else
            {
                layer = ImageSource.CreateDefault(header, palette, layerInfo.GetLayerCodec());
            }
        }

        // Records are attached after construction for every kind except Document.
        layer.SetRecords(recordArray);
        return layer;
    }

    /// <summary>
    /// Gets the layer kind from the first record that defines it
    /// </summary>
    /// <param name="records">The layer records</param>
    /// <returns>Returns the layer kind</returns>
    private static LayerRecordKind GetLayerKind(List<ChunkDescriptor> records)
    {
        // Null entries are skipped, and a record matching none of the types does not stop the
        // scan. Within one record the checks run in this order, so a record matching several types
        // takes the first kind.
        foreach (ChunkDescriptor record in records)
        {
            if (record == null)
            {
                continue;
            }

            if (record is CadBlockRecord || record is CadRecord)
            {
                return LayerRecordKind.Drawable;
            }

            if (record is BinaryBlockRecord)
            {
                return LayerRecordKind.Converted;
            }

            if (record is ElementBase5)
            {
                return LayerRecordKind.Handled;
            }

            if (record is IDocumentSettings)
            {
                return LayerRecordKind.Document;
            }
        }

        return LayerRecordKind.Regular;
    }

    /// <summary>
    /// Reads the global layer mask information
    /// </summary>
    /// <param name="streamContainer">Stream container</param>
    /// <returns>Returns the global layer mask information</returns>
    private static FileHeaderBlock ReadFileHeaderBlock(StreamContainer streamContainer)
    {
        FileHeaderBlock block = new FileHeaderBlock();
        // Reads exactly 13 bytes: six big-endian 16-bit values at offsets 0 to 10, passed to the
        // setters in the order shown, then one flag byte at offset 12.
        byte[] bytes = PsdStreamHelper.ReadExactBytes(streamContainer, 13L);
        block.SetMinX(BigEndianConverter.ReadInt16BigEndian(bytes, 0));
        block.SetMaxX(BigEndianConverter.ReadInt16BigEndian(bytes, 2));
        block.SetMaxY(BigEndianConverter.ReadInt16BigEndian(bytes, 4));
        block.SetXResolution(BigEndianConverter.ReadInt16BigEndian(bytes, 6));
        block.SetMinY(BigEndianConverter.ReadInt16BigEndian(bytes, 8));
        block.SetYResolution(BigEndianConverter.ReadInt16BigEndian(bytes, 10));
        block.SetFlags(bytes[12]);
        return block;
    }

    /// <summary>
    /// Reads the channel image data of the layers
    /// </summary>
    /// <param name="streamContainer">Stream container</param>
    /// <param name="bitsPerChannel">Bits per channel</param>
    /// <param name="layerCount">Layer count</param>
    /// <param name="layers">Layers</param>
    /// <param name="channelLengths">The channel data lengths of each layer</param>
    /// <param name="version">Format version</param>
    /// <param name="progress">Progress provider</param>
    private static void ReadChannelImageData(StreamContainer streamContainer, short bitsPerChannel, int layerCount, List<ImageSource> layers, Dictionary<int, Collection<long>> channelLengths, int version, IRootProvider progress)
    {
        // Layers are processed in record order and consume channel data in sequence, so layers and
        // channelLengths must both cover layerCount entries.
        for (int layerIndex = 0; layerIndex < layerCount; layerIndex++)
        {
            ImageSource layer = layers[layerIndex];
            // Progress advances before the empty-channel check, so every layer counts as one step.
            ReaderCursor.TryApply(progress, PathCommand.Next);
            if (layer.GetChannels() == null || layer.GetChannels().Length == 0)
            {
                continue;
            }

            BitmapHeader5 realMask = layer.GetLayerMask() as BitmapHeader5;
            for (int channelIndex = 0; channelIndex < layer.GetChannels().Length; channelIndex++)
            {
                // These are the defaults: row width comes from the bit depth and the row count
                // from GetDpiY. Mask channels replace both below.
                int bytesPerRow = layer.GetBytesPerRow((int)bitsPerChannel);
                PsdChannelInfo channel = layer.GetChannels()[channelIndex];
                int rows = layer.GetDpiY();
                // Channels -2 and -3 carry mask data. A layer without a mask gets one rendered
                // from its vector path. With no path either, the channel is skipped whole using
                // its stored length, before its compression field is read.
                if (channel.GetChannelId() == -3 || channel.GetChannelId() == -2)
                {
                    if (layer.GetLayerMask() == null)
                    {
                        PathSource path = (PathSource)layer.FindRecord(typeof(PathSource));
                        if (path == null)
                        {
                            streamContainer.Seek(channelLengths[layerIndex][channelIndex], SeekOrigin.Current);
                            continue;
                        }

                        ApplyLayerMask(layer, path, layer.GetHeader().GetWidth(), layer.GetHeader().GetHeight());
                    }

                    // Mask rows come from the mask bounds. Channel -3 on a BitmapHeader5 mask uses
                    // realMask's edges instead: left 2, top 4, right 10 and bottom 8 give a width
                    // of 8, a height of 4 and 4 rows.
                    Rectangle maskBounds = layer.GetLayerMask().GetBounds();
                    bytesPerRow = layer.GetMaskBytesPerRow(bitsPerChannel);
                    if (channel.GetChannelId() == -3 && realMask != null)
                    {
                        maskBounds = new Rectangle(realMask.Left(), realMask.Top(), realMask.Right() - realMask.Left(), realMask.Bottom() - realMask.Top());
                        bytesPerRow = layer.GetRealMaskBytesPerRow(bitsPerChannel);
                    }

                    rows = maskBounds.Height;
                }

                // Each channel's data starts with a 2-byte compression type. The stored length
                // includes it, so a stored 1026 leaves 1024 data bytes.
                byte[] bytes = PsdStreamHelper.ReadExactBytes(streamContainer, 2L);
                channel.SetCompression((CompressionType3)BigEndianConverter.ReadInt16BigEndian(bytes, 0));
                long dataStart = streamContainer.Position;
                long channelDataLength = channelLengths[layerIndex][channelIndex] - 2L;
                // Rejects data lengths larger than what remains in the underlying stream, before
                // the buffer is allocated.
                if (channelDataLength > streamContainer.Stream.Length - streamContainer.Stream.Position)
                {
                    throw new BadImageFormatException(ResourceStrings2.GetString(-923767828));
                }

                channel.SetData(PsdStreamHelper.ReadExactBytes(streamContainer, channelDataLength));
                // The raw bytes are kept on the channel, and decoding reads from that array. The
                // end position is saved so the stream can be restored afterwards.
                long dataEnd = streamContainer.Position;
                streamContainer.Seek(dataStart, SeekOrigin.Begin);
                TiffDataStreamReader reader = new TiffDataStreamReader(channel.GetData());
                switch (channel.GetCompression())
                {
                    case CompressionType3.Raw:
                        // Raw data is copied as rows times bytesPerRow bytes from the start of the
                        // buffer.
                        channel.SetExtraData(reader.ReadBytes(0L, (long)rows * bytesPerRow));
                        break;
                    case CompressionType3.RLE:
                        {
                            // RLE data starts with a table of row lengths, 4 bytes each for
                            // version 2 and 2 bytes otherwise, so 100 rows at version 1 take a
                            // 200-byte table. A negative row count, the decoded size and the table
                            // size are checked before allocating.
                            long decodedLength = (long)rows * bytesPerRow;
                            long rowTableLength = reader.Length > 0L ? (long)rows * (version == 2 ? 4L : 2L) : 0L;
                            if (rows < 0 || decodedLength < 0L || decodedLength > int.MaxValue || rowTableLength > channel.GetData().Length)
                            {
                                throw new BadImageFormatException(ResourceStrings2.GetString(-923767828));
                            }

                            channel.SetExtraData(new byte[(int)decodedLength]);
                            int[] rowLengths = new int[rows];
                            long offset = 0L;
                            // An empty data buffer skips the table, leaving offset at 0.
                            if (reader.Length > 0L)
                            {
                                for (int row = 0; row < rowLengths.Length; row++)
                                {
                                    if (version == 2)
                                    {
                                        rowLengths[row] = reader.ReadSLong(offset);
                                        offset += 4L;
                                    }
                                    else
                                    {
                                        rowLengths[row] = reader.ReadSShort(offset);
                                        offset += 2L;
                                    }
                                }
                            }

                            int remaining = channel.GetData().Length - (int)offset;
                            if (remaining < 0)
                            {
                                throw new BadImageFormatException(ResourceStrings2.GetString(-923767828));
                            }

                            // PackBits rows follow the table. Each row decodes into its own
                            // bytesPerRow slice, so with 64-byte rows, row 3 starts at 192.
                            using (System.IO.MemoryStream rowStream = new System.IO.MemoryStream(channel.GetData(), (int)offset, remaining))
                            {
                                for (int row = 0; row < rows; row++)
                                {
                                    int rowOffset = row * bytesPerRow;
                                    PsdChannelInfo.DecodePackBits(rowStream, channel.GetExtraData(), rowOffset, bytesPerRow);
                                }
                            }

                            break;
                        }
                    case CompressionType3.ZipWithPrediction:
                        {
                            // Zip data is decoded by the class chosen for the bit depth, into a
                            // buffer of bytesPerRow times the layer height from GetSize.
                            ChannelCompressor compressor = CreateCompressor(bitsPerChannel, channel.GetData(), layer.GetSize());
                            Size size = layer.GetSize();
                            long length = (long)bytesPerRow * size.Height;
                            channel.SetExtraData(new byte[length]);
                            compressor.Encode(channel.GetExtraData());
                            break;
                        }
                    default:
                        // Any other compression type stops the load with a
                        // NotImplementedException.
                        throw new NotImplementedException(string.Concat(ResourceStrings2.GetString(-923767903), channel.GetCompression().ToString()));
                }

                // Decoded -2 data becomes the layer mask data, and -3 data goes to SetData2 of a
                // BitmapHeader5 mask. Other channels keep their data only on the channel.
                if (channel.GetChannelId() == -2)
                {
                    layer.GetLayerMask().SetData(channel.GetExtraData());
                }

                if (channel.GetChannelId() == -3 && realMask != null)
                {
                    realMask.SetData2(channel.GetExtraData());
                }

                // Restores the position saved after reading the data, so the next channel starts
                // right after this one.
                streamContainer.Seek(dataEnd, SeekOrigin.Begin);
            }
        }
    }

    /// <summary>
    /// Reads the layer blending ranges
    /// </summary>
    /// <param name="streamContainer">Stream container</param>
    /// <returns>Returns the blending ranges or null</returns>
    private static SegmentTable ReadBlendingRanges(StreamContainer streamContainer)
    {
        SegmentTable ranges = null;
        // A 32-bit length prefixes the block. With at least 8 bytes, the first pair of 32-bit
        // values becomes the leading item and the rest are read as 8-byte pairs: length 40 gives a
        // leading item plus (40 - 8) / 8 = 4 items.
        byte[] bytes = PsdStreamHelper.ReadExactBytes(streamContainer, 4L);
        uint length = BigEndianConverter.ReadUInt32BigEndian(bytes, 0);
        if (length >= 8u)
        {
            long endPosition = streamContainer.Position + length;
            bytes = PsdStreamHelper.ReadExactBytes(streamContainer, 8L);
            ranges = new SegmentTable();
            ranges.SetLeadingItem(new SizeInfo2());
            ranges.GetLeadingItem().SetWidth(BigEndianConverter.ReadInt32BigEndian(bytes, 0));
            ranges.GetLeadingItem().SetHeight(BigEndianConverter.ReadInt32BigEndian(bytes, 4));
            long itemCount = (endPosition - streamContainer.Position) / 8L;
            List<SizeInfo2> items = new List<SizeInfo2>();
            for (long i = 0; i < itemCount; i++)
            {
                bytes = PsdStreamHelper.ReadExactBytes(streamContainer, 8L);
                SizeInfo2 item = new SizeInfo2();
                item.SetWidth(BigEndianConverter.ReadInt32BigEndian(bytes, 0));
                item.SetHeight(BigEndianConverter.ReadInt32BigEndian(bytes, 4));
                items.Add(item);
            }

            ranges.SetItems(items.ToArray());
        }
        else
        {
            // Shorter blocks are skipped and null is returned, so the caller sets no blending
            // ranges on the layer.
            streamContainer.Seek(length, SeekOrigin.Current);
        }

        return ranges;
    }

    /// <summary>
    /// Finds a record holding nested layer data
    /// </summary>
    /// <param name="record">The record</param>
    /// <param name="payload">The found payload</param>
    /// <returns>Returns true when a payload was found</returns>
    private static bool TryFindPayload(ChunkDescriptor record, out IBinaryPayload payload)
    {
        // The search is depth-first: the record itself, then the children of a ChunkCollection in
        // order, recursively. The first payload found wins, and payload is null whenever false is
        // returned.
        payload = record as IBinaryPayload;
        if (payload != null)
        {
            return true;
        }

        ChunkCollection collection = record as ChunkCollection;
        if (collection != null && collection.GetChildren() != null)
        {
            ChunkDescriptor[] children = collection.GetChildren();
            for (int i = 0; i < children.Length; i++)
            {
                if (TryFindPayload(children[i], out payload))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Reads the nested layers held by a payload
    /// </summary>
    /// <param name="payload">The payload</param>
    /// <param name="header">The psd header</param>
    /// <param name="palette">The color palette</param>
    /// <param name="layerInfo">The layer information</param>
    /// <param name="progress">Progress provider</param>
    private static void LoadNestedLayers(IBinaryPayload payload, PsdHeader header, IColorPalette palette, PsdLayerInfo layerInfo, IRootProvider progress)
    {
        // The payload bytes are read as a layer section that starts at the layer count, with no
        // length field. The payload is then cleared and replaced by the parsed layers, which
        // ReadLayerSection also stores in layerInfo.
        using (StreamContainer streamContainer = new StreamContainer(new System.IO.MemoryStream(payload.GetPayload()), true))
        {
            payload.SetPayload(null);
            payload.SetLayers(ReadLayerSection(streamContainer, header, palette, layerInfo, progress));
        }
    }

    /// <summary>
    /// Gets the bounds of the first vector path
    /// </summary>
    /// <param name="records">The layer records</param>
    /// <param name="width">Image width</param>
    /// <param name="height">Image height</param>
    /// <returns>Returns the path bounds or an empty rectangle</returns>
    private static Rectangle GetPathBounds(List<ChunkDescriptor> records, int width, int height)
    {
        // Only the first PathSource counts. Its traced clip bounds are returned, or
        // Rectangle.Empty when no record is a path, which the caller turns into full-image bounds.
        PathSource path = null;
        foreach (ChunkDescriptor record in records)
        {
            path = record as PathSource;
            if (path != null)
            {
                break;
            }
        }

        if (path != null)
        {
            BitmapTracer tracer = new BitmapTracer(path, width, height);
            return tracer.GetClipBounds();
        }

        return Rectangle.Empty;
    }

    /// <summary>
    /// Creates the zip channel decoder for the bit depth
    /// </summary>
    /// <param name="bitsPerChannel">Bits per channel</param>
    /// <param name="data">Compressed data</param>
    /// <param name="size">Image size</param>
    /// <returns>Returns the decoder</returns>
    private static ChannelCompressor CreateCompressor(int bitsPerChannel, byte[] data, Size size)
    {
        ChannelCompressor compressor = null;
        // 8, 16 and 32 bits per channel each have their own decoder class; any other depth throws
        // a PsdImageException.
        switch (bitsPerChannel)
        {
            case 8: { compressor = new ZipPredictionCompressor(data, size); break; }
            case 16: { compressor = new PredictorStream(data, size); break; }
            case 32: { compressor = new PredictiveImageData(data, size); break; }
            default: throw new PsdImageException(ResourceStrings2.GetString(-923767920));
        }

        return compressor;
    }
    #endregion
}
