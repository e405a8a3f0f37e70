/// <summary>
/// Parses the layer and mask section of a version 1 or 2 PSD stream into a PsdLayerDocument: layer
/// records, per-channel pixel data, the global layer mask and the document-level resources that
/// follow. ReadLayerInfo drives the section. ReadLayers makes two passes: ReadLayerRecords reads
/// every fixed record with its extra data, then ReadChannelData reads pixel data in the same layer
/// order, and a dictionary of channel lengths keyed by record index links the two. Resources that
/// embed layers are parsed recursively through LoadNestedLayers, which runs ReadLayers on their
/// payload with the same document. Each nested read therefore overwrites the document's layer list
/// until the enclosing pass stores its own list. On failure, layers already built are disposed
/// before the exception is rethrown.
/// </summary>
internal sealed class LayerReader
{
    public LayerReader()
    {
    }

    /// <summary>
    /// Reads the section from the current stream position. The header supplies the version and
    /// sizes, the palette goes to every layer constructor, and progress is raised per layer. Only
    /// the stream is checked for null.
    /// </summary>
    internal static PsdLayerDocument ReadLayerInfo(Aspose.PSD.StreamContainer stream, PsdHeader2 header, Aspose.PSD.IColorPalette palette, ProgressReporter progress)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109642266));
        }
        // The helpers below fill this one instance in place (layers, global mask, resources,
        // flags), so it is both passed down and returned.
        PsdLayerDocument document = new DefaultDescriptorBase();
        try
        {
            // The section length excludes its own length field, so the end is start plus length
            // plus that field's width. Example: version 1, start 1000, length 500 gives end 1504;
            // version 2 adds 8 instead and gives 1508.
            long start = stream.Position;
            long sectionLength = PsdStringIO.ReadLengthByVersion(stream, header.Version());
            int lengthSize = GetLengthFieldSize(header.Version());
            long end = start + sectionLength + lengthSize;
            // When heq() on the header's extra info is true, the whole section is skipped and the
            // document comes back with no layers or resources.
            if (header.ExtraInfo().heq())
            {
                stream.Seek(end, Aspose.PSD.SeekOrigin.Begin);
                return document;
            }
            // A section shorter than 4 bytes is not parsed, and the document returns empty.
            if (sectionLength >= 4)
            {
                start = stream.Position;
                // layerInfoEnd is measured like end, from the start of its own length field.
                // ReadLayers may stop short of it, so the seek below realigns the stream. A length
                // under 2 cannot hold the layer count and is not parsed.
                long layerInfoLength = PsdStringIO.ReadLengthByVersion(stream, header.Version());
                if (layerInfoLength >= 2)
                {
                    long layerInfoEnd = start + layerInfoLength + lengthSize;
                    ReadLayers(stream, header, palette, document, progress);
                    stream.Seek(layerInfoEnd, Aspose.PSD.SeekOrigin.Begin);
                }

                System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource> resources = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource>();
                // Any bytes left before end hold the global mask block and then resources. If
                // layer info already reached end, neither is read and the resource array stays
                // empty.
                if (stream.Position < end)
                {
                    byte[] lengthBytes = PsdStringIO.ReadBytes(stream, 4);
                    int maskInfoLength = BigEndianConverter.ReadInt32(lengthBytes, 0); // global layer mask info length
                    // The global mask has 13 fixed bytes and any declared surplus is skipped.
                    // Example: length 16 reads 13 bytes, then skips 3. A zero length reads no
                    // mask.
                    if (maskInfoLength > 0 && maskInfoLength >= 13)
                    {
                        Aspose.PSD.FileFormats.Psd.Layers.GlobalLayerMaskInfo maskInfo = ReadGlobalMaskInfo(stream);
                        stream.Seek(maskInfoLength - 13, Aspose.PSD.SeekOrigin.Current);
                        document.SetGlobalMaskInfo(maskInfo);
                    }

                    // Padding below is counted from resourcesStart, so alignment is relative to
                    // the start of this resource block, not the file.
                    long resourcesStart = stream.Position;
                    while (stream.Position < end)
                    {
                        // Unlike ReadResource, this loop has no UnknownResource fallback: data
                        // that no registered descriptor accepts aborts the whole read.
                        Aspose.PSD.FileFormats.Psd.Layers.LayerResource resource = Aspose.PSD.FileFormats.Psd.Layers.LayerResourcesRegistry.LoadResourceByFirstSupportedDescriptor(stream.Stream, header.Clone());
                        // position is taken after the resource has loaded, so it marks that
                        // resource's end.
                        long position = stream.Position;
                        try
                        {
                            if (resource == null)
                            {
                                throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109642255));
                            }
                            resource.amow(header);
                            resources.Add(resource);
                            // A pattern resource is passed through ammo to each layer the document
                            // holds at this point, so layers read earlier can use it.
                            if (resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PattResource)
                            {
                                foreach (Aspose.PSD.FileFormats.Psd.Layers.Layer layer in document.GetLayers())
                                {
                                    layer.ammo((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.PattResource)resource);
                                }
                            }

                            // Example: resourcesStart 2000 and position 2010 give offset 10 and
                            // remainder 2, so 2 bytes are skipped to reach 2012. An offset that is
                            // already a multiple of 4 skips nothing.
                            if ((position - resourcesStart) % 4 != 0)
                            {
                                stream.Seek(4 - (position - resourcesStart) % 4, Aspose.PSD.SeekOrigin.Current);
                            }

                            // Embedded layers, held directly or inside a ShmdResource, are parsed
                            // now. ReadLayers ends by calling SetLayers, so afterwards the
                            // document's layers are the nested ones, and SetLayerInfoSkipped(true)
                            // records that.
                            if (TryGetLayerContainer(resource, out ILayerContainer nested))
                            {
                                LoadNestedLayers(nested, header, palette, document, progress);
                                document.SetLayerInfoSkipped(true);
                            }
                        }
                        catch
                        {
                            // Only layers nested in the failing resource are disposed here. The
                            // outer catch then disposes whatever the document lists.
                            if (resource is ILayerContainer container && container.Layers != null)
                            {
                                foreach (Aspose.PSD.FileFormats.Psd.Layers.Layer child in container.Layers)
                                {
                                    if (child != null && !child.Disposed)
                                    {
                                        child.Dispose();
                                    }
                                }
                            }

                            throw;
                        }
                    }
                }

                // Resources are stored in file order, including those that supplied nested layers.
                document.SetResources(resources.ToArray());
                stream.Seek(end, Aspose.PSD.SeekOrigin.Begin); // skip possible padding
            }
        }
        catch
        {
            // GetLayers may return null when no layer pass finished, hence the check. Already
            // disposed layers are skipped so none is disposed twice.
            Aspose.PSD.FileFormats.Psd.Layers.Layer[] loadedLayers = document.GetLayers();
            if (loadedLayers != null)
            {
                foreach (Aspose.PSD.FileFormats.Psd.Layers.Layer loaded in loadedLayers)
                {
                    if (loaded != null && !loaded.Disposed)
                    {
                        loaded.Dispose();
                    }
                }
            }

            throw;
        }

        return document;
    }

    /// <summary>
    /// Rasterizes a vector path into a layer mask at width by height. An existing LayerMaskData is
    /// updated in place. Otherwise a new LayerMaskDataShort is created and attached through
    /// AddLayerMask only after amod and MaskRectangle have set it up. The mask rectangle is the
    /// rasterizer's bounds, not the full width by height area.
    /// </summary>
    internal static void AddVectorMask(Aspose.PSD.FileFormats.Psd.Layers.Layer layer, Aspose.PSD.FileFormats.Psd.Layers.LayerResources.VectorPathDataResource vectorPath, int width, int height)
    {
        bool isNew = layer.LayerMaskData == null;
        Aspose.PSD.FileFormats.Psd.Layers.LayerMaskData maskData = isNew ? new Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataShort() : layer.LayerMaskData;
        PathRasterizer rasterizer = new PathRasterizer(vectorPath, width, height);
        ChunkedByteArray mask = rasterizer.RenderMask(true);
        maskData.amod(mask);
        maskData.MaskRectangle = rasterizer.GetBounds();
        if (isNew)
        {
            layer.AddLayerMask(maskData);
        }
    }

    /// <summary>
    /// First pass: reads every fixed record and its extra data, builds the layers and stores them
    /// in the document. It returns each layer's channel lengths keyed by record index 0 to
    /// layerCount - 1. Pixel data follows all records in the file, so ReadChannelData uses these
    /// lengths later, in the same order.
    /// </summary>
    internal static System.Collections.Generic.Dictionary<int, System.Collections.ObjectModel.Collection<long>> ReadLayerRecords(Aspose.PSD.StreamContainer stream, int layerCount, PsdHeader2 header, Aspose.PSD.IColorPalette palette, PsdLayerDocument document, ProgressReporter progress)
    {
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.Layer> layers = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.Layer>();
        System.Collections.Generic.Dictionary<int, System.Collections.ObjectModel.Collection<long>> channelLengths = new System.Collections.Generic.Dictionary<int, System.Collections.ObjectModel.Collection<long>>();

        for (int index = 0; index < layerCount; index++)
        {
            // Each record opens with 18 bytes: four 32-bit big-endian bounds and a 16-bit channel
            // count.
            byte[] bytes = PsdStringIO.ReadBytes(stream, 18);
            int top = BigEndianConverter.ReadInt32(bytes, 0); // top
            int left = BigEndianConverter.ReadInt32(bytes, 4); // left
            int bottom = BigEndianConverter.ReadInt32(bytes, 8); // bottom
            int right = BigEndianConverter.ReadInt32(bytes, 12); // right
            short channelCount = BigEndianConverter.ReadInt16(bytes, 16); // channel count
            // A negative count is rejected before it can size the channel array.
            if (channelCount < 0)
            {
                throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException("Invalid layer channel count: " + channelCount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            // Inverted bounds collapse to zero size instead of throwing. Example: top 50 and
            // bottom 10 give bottom 50, so the height is 0.
            bottom = bottom < top ? top : bottom;
            right = right < left ? left : right;

            // Lengths are kept apart from the ChannelInformation objects because the data they
            // describe is read only after all records.
            System.Collections.ObjectModel.Collection<long> lengths = channelLengths[index] = new System.Collections.ObjectModel.Collection<long>();
            Aspose.PSD.FileFormats.Psd.Layers.ChannelInformation[] channels = new Aspose.PSD.FileFormats.Psd.Layers.ChannelInformation[channelCount];
            for (int channelIndex = 0; channelIndex < channelCount; channelIndex++)
            {
                bytes = PsdStringIO.ReadBytes(stream, 2);
                // Compression starts as Raw. The real method is read later in ReadChannelData from
                // the first two bytes of each channel's data.
                Aspose.PSD.FileFormats.Psd.Layers.ChannelInformation channel = new Aspose.PSD.FileFormats.Psd.Layers.ChannelInformation(Aspose.PSD.FileFormats.Psd.CompressionMethod.Raw, header);
                channel.ChannelID = BigEndianConverter.ReadInt16(bytes, 0);
                // The length field is 4 or 8 bytes wide, depending on the version, and its value
                // includes the 2 compression bytes. It is checked against the bytes left in the
                // stream, so an oversized length throws here.
                long channelLength = PsdStringIO.ReadLengthByVersion(stream, header.Version());
                if (channelLength < 0 || channelLength > stream.Length - stream.Position)
                {
                    throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException("Invalid layer channel data length.");
                }

                lengths.Add(channelLength);
                channels[channelIndex] = channel;
            }

            // The next 16 bytes hold a signature, blend mode key, opacity, clipping, flags, filler
            // and a 32-bit extra-data length. A signature other than the expected constant throws,
            // with the value formatted into the message.
            bytes = PsdStringIO.ReadBytes(stream, 16);
            if (943868237 != BigEndianConverter.ReadInt32(bytes, 0))
            {
                string message = string.Format(StringTable.DecodeString(2109642281), BigEndianConverter.ReadInt32(bytes, 0).ToString(StringTable.DecodeString(2109493877), System.Globalization.CultureInfo.CurrentCulture));
                throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(message);
            }

            Aspose.PSD.FileFormats.Core.Blending.BlendMode blendMode = (Aspose.PSD.FileFormats.Core.Blending.BlendMode)BigEndianConverter.ReadUInt32(bytes, 4); // blending mode
            byte opacity = bytes[8]; // Opacity
            byte clipping = bytes[9]; // Clipping
            Aspose.PSD.FileFormats.Psd.Layers.LayerFlags flags = (Aspose.PSD.FileFormats.Psd.Layers.LayerFlags)bytes[10]; // flags
            byte filler = bytes[11]; // filler

            Aspose.PSD.FileFormats.Psd.Layers.LayerMaskData maskData = null;
            string name = null;
            Aspose.PSD.FileFormats.Psd.Layers.LayerBlendingRangesData blendingRanges = null;
            System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource> resources = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource>();
            try
            {
                // With no extra data the layer gets no mask, blending ranges, name or resources.
                // CreateLayer then sees an empty list and builds a regular layer.
                int extraLength = BigEndianConverter.ReadInt32(bytes, 12);
                if (extraLength > 0)
                {
                    // extraEnd is computed before the mask length is read, so it spans the mask
                    // length field, mask, blending ranges, name and resources. The seek after the
                    // loop lands there even if a reader stopped early.
                    long extraEnd = stream.Position + extraLength;
                    bytes = PsdStringIO.ReadBytes(stream, 4);

                    uint maskLength = BigEndianConverter.ReadUInt32(bytes, 0);

                    maskData = ReadLayerMaskData(stream, maskLength);
                    blendingRanges = ReadBlendingRanges(stream);
                    name = PsdStringIO.ReadPascalString(stream);
                    // Resources are read until fewer than 12 bytes remain before extraEnd.
                    resources = ReadResources(stream, header, extraEnd);

                    foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResource resource in resources)
                    {
                        // Nested layers are parsed immediately. That recursive ReadLayers replaces
                        // the document's layer list, and this method overwrites the list again
                        // when it finishes.
                        if (TryGetLayerContainer(resource, out ILayerContainer nested))
                        {
                            LoadNestedLayers(nested, header, palette, document, progress);
                        }

                        // Open or closed folder sections with a non-default blend key override the
                        // record's blend mode. When several do, the last one in the list wins.
                        if (resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.BaseLayerSectionResource section && section.BlendModeKey != default)
                        {
                            if (section.SectionType == Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerSectionType.ClosedFolder || section.SectionType == Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerSectionType.OpenFolder)
                            {
                                blendMode = section.BlendModeKey;
                            }
                        }
                    }
                    
                    stream.Seek(extraEnd, Aspose.PSD.SeekOrigin.Begin);
                }

                // CreateLayer picks the layer class from the resources, and the record fields are
                // then copied onto the new layer.
                Aspose.PSD.FileFormats.Psd.Layers.Layer layer = CreateLayer(header, palette, document, resources);
                try
                {
                    layer.ammo(Aspose.PSD.Rectangle.FromLeftTopRightBottom(left, top, right, bottom));
                    layer.ChannelInformation = channels;
                    layer.BlendModeKey = blendMode;
                    layer.Opacity = opacity;
                    layer.Clipping = clipping;
                    layer.Flags = flags;
                    layer.Filler = filler;

                    if (maskData != null)
                    {
                        layer.LayerMaskData = maskData;
                    }

                    if (blendingRanges != null)
                    {
                        layer.LayerBlendingRangesData = blendingRanges;
                    }

                    if (name != null)
                    {
                        layer.ammo(name);
                    }

                    layer.jli(false);
                    layer.jli(header.ExtraInfo().her());
                    // One relative progress event is raised per record, against the wrapper
                    // ReadLayers built for layerCount steps.
                    ProgressHelper.TryRaiseEvent(progress, Aspose.PSD.ProgressManagement.EventType.RelativeProgress);
                    layers.Add(layer);
                }
                catch
                {
                    // A layer whose fields fail to apply is disposed before the failure reaches
                    // the outer catch. That catch disposes the layers nested in this record's
                    // resources.
                    layer.Dispose();
                    throw;
                }
            }
            catch
            {
                foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResource owner in resources)
                {
                    if (owner is ILayerContainer container && container.Layers != null)
                    {
                        foreach (Aspose.PSD.FileFormats.Psd.Layers.Layer child in container.Layers)
                        {
                            if (child != null && !child.Disposed)
                            {
                                child.Dispose();
                            }
                        }
                    }
                }

                throw;
            }
        }

        // Only layers from fully read records are stored. Any exception leaves the method before
        // this point.
        document.SetLayers(layers.ToArray());
        return channelLengths;
    }

    /// <summary>
    /// Copies resources by saving all of them, each with its own PsdVersion, into one memory stream
    /// and reading them back in the same order. A null array returns null, and an empty array
    /// returns an empty array.
    /// </summary>
    internal static Aspose.PSD.FileFormats.Psd.Layers.LayerResource[] CloneResources(Aspose.PSD.FileFormats.Psd.Layers.LayerResource[] resources)
    {
        if (resources == null)
        {
            return null;
        }

        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource> result = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource>();
        using (Aspose.PSD.StreamContainer container = new Aspose.PSD.StreamContainer(new System.IO.MemoryStream(), true))
        {
            foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResource resource in resources)
            {
                resource.Save(container, resource.PsdVersion);
            }

            // length is the total size written. It bounds every ReadResource call, so an unknown
            // resource cannot read past the saved data.
            long length = container.Position;
            container.Seek(0L, Aspose.PSD.SeekOrigin.Begin);
            int count = resources.Length;
            for (int i = 0; i < count; i++)
            {
                // Each copy is read with the header from its source's avhi(), and the i-th read is
                // taken as the copy of resources[i].
                Aspose.PSD.FileFormats.Psd.Layers.LayerResource copy = ReadResource(container, resources[i].avhi(), length);
                result.Add(copy);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Gives the byte width of a length field: 4 for version 1 and 8 for version 2. ReadLayerInfo
    /// uses it to place section ends. Any other version throws.
    /// </summary>
    private static int GetLengthFieldSize(int version)
    {
        if (version == 1)
        {
            return 4;
        }
        else if (version == 2)
        {
            return 8;
        }
        else
        {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109610748));
        }
    }

    /// <summary>
    /// Reads a layer mask block of the given length and leaves the stream at start + length. 36
    /// bytes or more give a LayerMaskDataFull read from the first 36 bytes. 20 to 35 bytes give a
    /// LayerMaskDataShort read from the first 20. Under 20 returns null.
    /// </summary>
    private static Aspose.PSD.FileFormats.Psd.Layers.LayerMaskData ReadLayerMaskData(Aspose.PSD.StreamContainer stream, uint length)
    {
        byte[] data;
        Aspose.PSD.FileFormats.Psd.Layers.LayerMaskData maskData = null;
        long start = stream.Position;
        bool hasMask = length >= 20; // common size of the LayerMaskData is 36 bytes, but sometimes this may be 20 

        // Check for (36) size of the Layer Mask Data comparing size written in the file
        if (hasMask || length >= 36)
        {
            if (length >= 36)
            {
                maskData = new Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataFull();
                data = PsdStringIO.ReadBytes(stream, 36);
            }
            else
            {
                maskData = new Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataShort();
                data = PsdStringIO.ReadBytes(stream, 20);
            }

            // Both layouts share the first 18 bytes: bounds, default color and flags.
            maskData.Top = BigEndianConverter.ReadInt32(data, 0);
            maskData.Left = BigEndianConverter.ReadInt32(data, 4);
            maskData.Bottom = BigEndianConverter.ReadInt32(data, 8);
            maskData.Right = BigEndianConverter.ReadInt32(data, 12);
            maskData.DefaultColor = data[16];
            maskData.Flags = (Aspose.PSD.FileFormats.Psd.Layers.LayerMaskFlags)data[17];
            if (length >= 36)
            {
                // The full layout adds real flags, a background color and an enclosing rectangle
                // in bytes 18 to 35.
                Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataFull full = (Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataFull)maskData;
                full.RealFlags = (Aspose.PSD.FileFormats.Psd.Layers.LayerMaskFlags)data[18];
                full.BackgroundColor = data[19];
                full.EnclosingTop = BigEndianConverter.ReadInt32(data, 20);
                full.EnclosingLeft = BigEndianConverter.ReadInt32(data, 24);
                full.EnclosingBottom = BigEndianConverter.ReadInt32(data, 28);
                full.EnclosingRight = BigEndianConverter.ReadInt32(data, 32);
            }
            else
            {
                ((Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataShort)maskData).Padding = BigEndianConverter.ReadInt16(data, 18);
            }
        }

        // Skips whatever the chosen layout did not read. Example: length 28 reads 20 bytes and
        // skips 8. Length 12 reads nothing and skips 12. Length 0 skips nothing.
        stream.Seek(length - (stream.Position - start), Aspose.PSD.SeekOrigin.Current);
        return maskData;
    }

    /// <summary>
    /// Reads a 16-bit layer count, then records and channel data, for both the main section and
    /// nested payloads. The records pass stores its layers in the document, and they are copied
    /// into a list for the channel pass. The final array is stored again and returned.
    /// </summary>
    private static Aspose.PSD.FileFormats.Psd.Layers.Layer[] ReadLayers(Aspose.PSD.StreamContainer stream, PsdHeader2 header, Aspose.PSD.IColorPalette palette, PsdLayerDocument document, ProgressReporter progress)
    {
        byte[] countBytes = PsdStringIO.ReadBytes(stream, 2);
        short count = BigEndianConverter.ReadInt16(countBytes, 0);
        // A negative count sets a flag and its absolute value is used: -3 means 3 layers with the
        // flag set. For -32768, Math.Abs on a short throws OverflowException.
        document.SetNegativeLayerCount((count < 0));
        int layerCount = System.Math.Abs(count);
        // Each pass gets its own wrapper over layerCount steps, so records and channel data each
        // report their share.
        ProgressReporter reporter = ProgressAdapter.WrapFrom(layerCount, progress);
        System.Collections.Generic.Dictionary<int, System.Collections.ObjectModel.Collection<long>> channelLengths = ReadLayerRecords(stream, layerCount, header, palette, document, reporter);
        // The list is rebuilt from the document after the records pass. ReadChannelData indexes it
        // by record number, which matches the keys of channelLengths.
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.Layer> layers = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.Layer>(document.GetLayers());
        reporter = ProgressAdapter.WrapFrom(layerCount, progress);
        ReadChannelData(stream, layerCount, layers, channelLengths, reporter);
        foreach (Aspose.PSD.FileFormats.Psd.Layers.Layer layer in layers)
        {
            // Fill and shape layers whose ammo() rectangle is empty take the bounds of their first
            // vector path, rasterized at canvas size. With no path, or empty path bounds, they
            // take the whole canvas: an 800 by 600 canvas gives (0, 0, 800, 600).
            if (layer.ammo().IsEmpty)
            {
                if (layer is Aspose.PSD.FileFormats.Psd.Layers.FillLayers.FillLayer || layer is Aspose.PSD.FileFormats.Psd.Layers.ShapeLayer)
                {
                    Aspose.PSD.Rectangle bounds = GetVectorPathBounds(new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource>(layer.Resources), header.Width(), header.Height());
                    if (bounds.IsEmpty)
                    {
                        layer.ammo(new Aspose.PSD.Rectangle(0, 0, header.Width(), header.Height()));
                    }
                    else
                    {
                        layer.ammo(bounds);
                    }
                }
            }
        }
        Aspose.PSD.FileFormats.Psd.Layers.Layer[] result = layers.ToArray();
        document.SetLayers(result);
        return result;
    }

    /// <summary>
    /// Reads consecutive resources up to end and pads each to a 4-byte boundary based on its
    /// Length. The loop needs at least 12 bytes left, the header size ReadResource falls back to. A
    /// null result is dropped and reading continues from where ReadResource left the stream.
    /// </summary>
    private static System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource> ReadResources(Aspose.PSD.StreamContainer stream, PsdHeader2 header, long end)
    {
        System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource> resources = new System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource>();
        while (end - stream.Position >= 12)
        {
            Aspose.PSD.FileFormats.Psd.Layers.LayerResource resource = ReadResource(stream, header, end);
            if (resource != null)
            {
                try
                {
                    resources.Add(resource);
                    // Example: Length 10 leaves remainder 2, so 2 padding bytes are skipped.
                    // Length 12 skips none.
                    if (resource.Length % 4 != 0)
                    {
                        stream.Seek(4 - resource.Length % 4, Aspose.PSD.SeekOrigin.Current);
                    }
                }
                catch
                {
                    if (resource is ILayerContainer container && container.Layers != null)
                    {
                        foreach (Aspose.PSD.FileFormats.Psd.Layers.Layer child in container.Layers)
                        {
                            if (child != null && !child.Disposed)
                            {
                                child.Dispose();
                            }
                        }
                    }

                    throw;
                }
            }
        }

        return resources;
    }

    /// <summary>
    /// Tries the registered descriptors first. When none accepts the data, it reads the 12-byte
    /// header by hand (32-bit signature, key and length) and keeps the body as raw bytes in an
    /// UnknownResource. Either way amow(header) is applied before returning.
    /// </summary>
    private static Aspose.PSD.FileFormats.Psd.Layers.LayerResource ReadResource(Aspose.PSD.StreamContainer stream, PsdHeader2 header, long end)
    {
        Aspose.PSD.FileFormats.Psd.Layers.LayerResource resource = Aspose.PSD.FileFormats.Psd.Layers.LayerResourcesRegistry.LoadResourceByFirstSupportedDescriptor(stream.Stream, header.Clone());
        if (resource == null)
        {
            byte[] headerBytes = PsdStringIO.ReadBytes(stream, 12);
            int length = BigEndianConverter.ReadInt32(headerBytes, 8);
            // A negative length, or one that runs past end, returns null after consuming only the
            // 12 header bytes.
            if (length < 0 || length > end - stream.Position)
            {
                return null;
            }

            int signature = BigEndianConverter.ReadInt32(headerBytes, 0);
            int key = BigEndianConverter.ReadInt32(headerBytes, 4);
            // The 12 header bytes are decoded as text and must start with a fixed prefix.
            // Otherwise the read throws, with that text in the message.
            string text = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109616352)).GetString(headerBytes, 0, headerBytes.Length);
            if (!text.StartsWith(StringTable.DecodeString(2109642338)))
            {
                throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109642347) + text);
            }

            resource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.UnknownResource(signature, key);
            ((Aspose.PSD.FileFormats.Psd.Layers.LayerResources.UnknownResource)resource).Data = PsdStringIO.ReadBytes(stream, length);
        }

        resource.amow(header);
        return resource;
    }

    /// <summary>
    /// Chooses the layer class from the kind and section type DetectLayerKind reports, checked in
    /// this order: text, smart object, adjustment, fill, artboard folder, folder, section divider,
    /// shape, regular. The adjustment and fill factories may return null, and then a regular layer
    /// from Layer.ammo is used.
    /// </summary>
    private static Aspose.PSD.FileFormats.Psd.Layers.Layer CreateLayer(PsdHeader2 header, Aspose.PSD.IColorPalette palette, PsdLayerDocument document, System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource> resources)
    {
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerSectionType sectionType;
        LayerKind kind = DetectLayerKind(resources, out sectionType);
        Aspose.PSD.FileFormats.Psd.Layers.LayerResource[] resourceArray = resources.ToArray();
        Aspose.PSD.FileFormats.Psd.Layers.Layer layer;
        if (kind == LayerKind.Text)
        {
            layer = new Aspose.PSD.FileFormats.Psd.Layers.TextLayer(header, palette, document, resourceArray);
        }
        else if (kind == LayerKind.SmartObject)
        {
            // Smart object layers receive the resource array through their constructor and return
            // here, skipping the Resources assignment at the end.
            return new Aspose.PSD.FileFormats.Psd.Layers.SmartObjects.SmartObjectLayer(header, palette, document.GetLayerDataCache(), resourceArray);
        }
        else if (kind == LayerKind.Adjustment)
        {
            layer = AdjustmentLayerFactory.CreateAdjustmentLayer(header, palette, resourceArray);
            if (layer == null)
            {
                layer = Aspose.PSD.FileFormats.Psd.Layers.Layer.ammo(header, palette, document.GetLayerDataCache());
            }
        }
        else if (kind == LayerKind.Fill)
        {
            layer = FillLayerFactory.CreateFillLayer(header, palette, resourceArray, document);
            if (layer == null)
            {
                layer = Aspose.PSD.FileFormats.Psd.Layers.Layer.ammo(header, palette, document.GetLayerDataCache());
            }
        }
        else if (kind == LayerKind.Artboard && (sectionType == Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerSectionType.OpenFolder || sectionType == Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerSectionType.ClosedFolder))
        {
            layer = new Aspose.PSD.FileFormats.Psd.Layers.ArtboardLayer(header, palette);
        }
        else if (sectionType == Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerSectionType.OpenFolder || sectionType == Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerSectionType.ClosedFolder)
        {
            layer = new Aspose.PSD.FileFormats.Psd.Layers.LayerGroup(header, palette);
        }
        else if (sectionType == Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerSectionType.SectionDivider)
        {
            layer = new Aspose.PSD.FileFormats.Psd.Layers.SectionDividerLayer(header, palette);
        }
        else if (kind == LayerKind.Shape)
        {
            layer = CreateShapeLayer(header, palette, document);
        }
        else
        {
            layer = Aspose.PSD.FileFormats.Psd.Layers.Layer.ammo(header, palette, document.GetLayerDataCache());
        }

        layer.Resources = resourceArray;
        return layer;
    }

    /// <summary>
    /// Scans resources in list order. The first type-tool, adjustment, placed-layer or ArtB
    /// resource returns at once, so whichever appears first decides the kind, and sectionType holds
    /// only a section seen before it. Otherwise fill, stroke and vector path flags are gathered,
    /// and the last section resource sets sectionType. Null entries are ignored.
    /// </summary>
    private static LayerKind DetectLayerKind(System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource> resources, out Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerSectionType sectionType)
    {
        sectionType = Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LayerSectionType.Layer;
        bool hasFill = false;
        bool hasStroke = false;
        bool hasVectorPath = false;
        foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResource resource in resources)
        {
            if (resource != null)
            {
                if (resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfo6Resource || resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoResource)
                {
                    return LayerKind.Text;
                }
                else if (resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.AdjustmentLayerResource)
                {
                    return LayerKind.Adjustment;
                }
                else if (resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.IPlacedLayerResource)
                {
                    return LayerKind.SmartObject;
                }
                else if (resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ArtBResource)
                {
                    return LayerKind.Artboard;
                }
                else
                {
                    if (resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.FillLayerResource)
                    {
                        hasFill = true;
                    }

                    if (resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources.VscgResource)
                    {
                        hasStroke = true;
                    }

                    if (resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.VectorPathDataResource)
                    {
                        hasVectorPath = true;
                    }

                    if (resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.BaseLayerSectionResource section)
                    {
                        sectionType = section.SectionType;
                    }
                }
            }
        }

        // Shape needs a vector path plus a fill or a stroke. A fill alone gives Fill. A vector
        // path or stroke without a fill gives Regular.
        if (hasVectorPath)
        {
            if (hasStroke || hasFill)
            {
                return LayerKind.Shape;
            }
        }

        if (hasFill)
        {
            return LayerKind.Fill;
        }
        else
        {
            return LayerKind.Regular;
        }
    }

    /// <summary>
    /// The 13 bytes hold the overlay color space, four 16-bit mask components and opacity (12 bytes
    /// in all), then a one-byte kind.
    /// </summary>
    private static Aspose.PSD.FileFormats.Psd.Layers.GlobalLayerMaskInfo ReadGlobalMaskInfo(Aspose.PSD.StreamContainer stream)
    {
        Aspose.PSD.FileFormats.Psd.Layers.GlobalLayerMaskInfo info = new Aspose.PSD.FileFormats.Psd.Layers.GlobalLayerMaskInfo();
        byte[] data = PsdStringIO.ReadBytes(stream, 13);
        info.OverlayColorSpace = BigEndianConverter.ReadInt16(data, 0);
        info.RedMask = BigEndianConverter.ReadInt16(data, 2);
        info.GreenMask = BigEndianConverter.ReadInt16(data, 4);
        info.BlueMask = BigEndianConverter.ReadInt16(data, 6);
        info.AlphaMask = BigEndianConverter.ReadInt16(data, 8);
        info.Opacity = BigEndianConverter.ReadInt16(data, 10);
        info.Kind = data[12];
        return info;
    }

    /// <summary>
    /// Second pass: reads each layer's channels in record order, using the lengths gathered by
    /// ReadLayerRecords. Each stored length includes a 2-byte compression code, so 1002 means 1000
    /// data bytes. Data is decoded with amja at layer size, or at mask size for channel IDs -2 and
    /// -3.
    /// </summary>
    private static void ReadChannelData(Aspose.PSD.StreamContainer stream, int layerCount, System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.Layer> layers, System.Collections.Generic.Dictionary<int, System.Collections.ObjectModel.Collection<long>> channelLengths, ProgressReporter progress)
    {
        for (int index = 0; index < layerCount; index++)
        {
            Aspose.PSD.FileFormats.Psd.Layers.Layer layer = layers[index];
            ProgressHelper.TryRaiseEvent(progress, Aspose.PSD.ProgressManagement.EventType.RelativeProgress);
            if (layer.ChannelInformation != null && layer.ChannelInformation.Length > 0)
            {
                Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataFull fullMask = layer.LayerMaskData as Aspose.PSD.FileFormats.Psd.Layers.LayerMaskDataFull;
                for (int channelIndex = 0; channelIndex < layer.ChannelInformation.Length; channelIndex++)
                {
                    Aspose.PSD.FileFormats.Psd.Layers.ChannelInformation channel = layer.ChannelInformation[channelIndex];
                    int height = layer.Height;
                    int width = layer.Width;
                    // A mask channel on a layer without mask data gets a mask built from the
                    // layer's vector path via AddVectorMask at avgq() size. With no vector path,
                    // the channel's full length, compression code included, is skipped and nothing
                    // is decoded.
                    if (channel.ChannelID == -3 || channel.ChannelID == -2)
                    {
                        if (layer.LayerMaskData == null)
                        {
                            Aspose.PSD.FileFormats.Psd.Layers.LayerResources.VectorPathDataResource vectorPath = (Aspose.PSD.FileFormats.Psd.Layers.LayerResources.VectorPathDataResource)layer.ammo(typeof(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.VectorPathDataResource));
                            if (vectorPath == null)
                            {
                                stream.Seek(channelLengths[index][channelIndex], Aspose.PSD.SeekOrigin.Current);
                                continue;
                            }

                            AddVectorMask(layer, vectorPath, layer.avgq().Width(), layer.avgq().Height());
                        }

                        Aspose.PSD.Rectangle maskRectangle = layer.LayerMaskData.MaskRectangle;
                        // For -3 with a full mask, the size comes from the enclosing rectangle.
                        // Example: left 10, right 110, top 5 and bottom 55 give 100 by 50.
                        if (channel.ChannelID == -3 && fullMask != null)
                        {
                            maskRectangle = new Aspose.PSD.Rectangle(fullMask.EnclosingLeft, fullMask.EnclosingTop, fullMask.EnclosingRight - fullMask.EnclosingLeft, fullMask.EnclosingBottom - fullMask.EnclosingTop);
                        }

                        height = maskRectangle.Height;
                        width = maskRectangle.Width;
                    }

                    byte[] compressionBytes = PsdStringIO.ReadBytes(stream, 2);
                    Aspose.PSD.FileFormats.Psd.CompressionMethod compression = (Aspose.PSD.FileFormats.Psd.CompressionMethod)BigEndianConverter.ReadInt16(compressionBytes, 0);
                    channel.CompressionMethod = compression;
                    long dataStart = stream.Position;
                    // The remaining length is checked against the stream before any bytes are
                    // read.
                    if (channelLengths[index][channelIndex] - 2 > stream.Length - stream.Position)
                    {
                        throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException("Invalid layer channel data length.");
                    }

                    if (channelLengths[index][channelIndex] - 2 > 0)
                    {
                        ChunkedByteArray data = new ChunkedByteArray(PsdStringIO.ReadBytes(stream, channelLengths[index][channelIndex] - 2));
                        channel.amja(data, width, height);
                        // The stream is moved back to dataStart and later forward to dataEnd, so
                        // whatever the mask calls below do, the next channel starts right after
                        // this one's data.
                        long dataEnd = stream.Position;
                        stream.Seek(dataStart, Aspose.PSD.SeekOrigin.Begin);
                        if (channel.ChannelID == -2)
                        {
                            ChunkedByteArray maskBytes = channel.avgn();
                            // For a 16-bit HueSaturationLayer, only every second byte of the
                            // channel output is passed to the mask.
                            if (layer.avgq().Depth() == 16 && layer is Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers.HueSaturationLayer)
                            {
                                layer.LayerMaskData.amod(BitDepthHelpers.TakeEverySecond(maskBytes));
                            }
                            else
                            {
                                layer.LayerMaskData.amod(maskBytes);
                            }
                        }

                        if (channel.ChannelID == -3 && fullMask != null)
                        {
                            fullMask.amon(channel.avgn());
                        }

                        stream.Seek(dataEnd, Aspose.PSD.SeekOrigin.Begin);
                    }
                    else
                    {
                        // A channel with no bytes after its compression code is decoded from an
                        // empty buffer at the computed size.
                        channel.amja(new ChunkedByteArray(new byte[0]), width, height);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads a 32-bit length and, when it is at least 8, a composite range followed by as many
    /// 8-byte channel ranges as fit. Example: length 40 gives the composite plus (40 - 8) / 8 = 4
    /// channel ranges. A length under 8 is skipped and null returned. A length reaching past the
    /// stream end throws.
    /// </summary>
    private static Aspose.PSD.FileFormats.Psd.Layers.LayerBlendingRangesData ReadBlendingRanges(Aspose.PSD.StreamContainer stream)
    {
        byte[] bytes;
        Aspose.PSD.FileFormats.Psd.Layers.LayerBlendingRangesData blendingRanges = null;
        bytes = PsdStringIO.ReadBytes(stream, 4);
        int i;
        uint length = BigEndianConverter.ReadUInt32(bytes, 0L);
        if (length >= 8)
        {
            long end = stream.Position + length;
            if (end > stream.Length)
            {
                throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException("Invalid layer blending ranges length.");
            }

            bytes = PsdStringIO.ReadBytes(stream, 8);
            blendingRanges = new Aspose.PSD.FileFormats.Psd.Layers.LayerBlendingRangesData();
            blendingRanges.CompositeBlendRange = new Aspose.PSD.FileFormats.Psd.Layers.BlendRange();
            blendingRanges.CompositeBlendRange.Source = BigEndianConverter.ReadInt32(bytes, 0);
            blendingRanges.CompositeBlendRange.Destination = BigEndianConverter.ReadInt32(bytes, 4);
            Aspose.PSD.FileFormats.Psd.Layers.BlendRange[] channelRanges = new Aspose.PSD.FileFormats.Psd.Layers.BlendRange[(end - stream.Position) / 8];
            for (i = 0; i < channelRanges.Length; i++)
            {
                bytes = PsdStringIO.ReadBytes(stream, 8);
                Aspose.PSD.FileFormats.Psd.Layers.BlendRange range = new Aspose.PSD.FileFormats.Psd.Layers.BlendRange();
                range.Source = BigEndianConverter.ReadInt32(bytes, 0);
                range.Destination = BigEndianConverter.ReadInt32(bytes, 4);
                channelRanges[i] = range;
            }
            blendingRanges.ChannelBlendRanges = channelRanges;
        }
        else
        {
            stream.Seek(length, Aspose.PSD.SeekOrigin.Current);
        }

        return blendingRanges;
    }

    /// <summary>
    /// Finds a layer container: the resource itself, or the first match depth-first among
    /// ShmdResource sub-resources, recursing into nested ones. Returns false with container null
    /// when neither holds.
    /// </summary>
    private static bool TryGetLayerContainer(Aspose.PSD.FileFormats.Psd.Layers.LayerResource resource, out ILayerContainer container)
    {
        container = resource as ILayerContainer;
        if (container != null)
        {
            return true;
        }
        else if (resource is Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ShmdResource shmd && shmd.SubResources != null)
        {
            foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResource subResource in shmd.SubResources)
            {
                if (TryGetLayerContainer(subResource, out container))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Parses a container's payload as a standalone layer block (count, records, channel data)
    /// through ReadLayers, with the same header, palette, document and progress. The payload is
    /// cleared on the container before parsing. Because ReadLayers stores its result in the
    /// document, the document's layer list equals the nested layers when this returns.
    /// </summary>
    private static void LoadNestedLayers(ILayerContainer container, PsdHeader2 header, Aspose.PSD.IColorPalette palette, PsdLayerDocument document, ProgressReporter progress)
    {
        using (Aspose.PSD.StreamContainer stream = new Aspose.PSD.StreamContainer(new System.IO.MemoryStream(container.GetPayload()), true))
        {
            container.SetPayload(null);
            container.Layers = ReadLayers(stream, header, palette, document, progress);
        }
    }

    /// <summary>
    /// Returns the bounds of the first VectorPathDataResource rasterized at width by height, or
    /// Rectangle.Empty when there is none. ReadLayers treats an empty result as the whole canvas.
    /// </summary>
    private static Aspose.PSD.Rectangle GetVectorPathBounds(System.Collections.Generic.List<Aspose.PSD.FileFormats.Psd.Layers.LayerResource> resources, int width, int height)
    {
        Aspose.PSD.FileFormats.Psd.Layers.LayerResources.VectorPathDataResource vectorPath = null;
        foreach (Aspose.PSD.FileFormats.Psd.Layers.LayerResource resource in resources)
        {
            vectorPath = resource as Aspose.PSD.FileFormats.Psd.Layers.LayerResources.VectorPathDataResource;
            if (vectorPath != null)
            {
                break;
            }
        }

        if (vectorPath != null)
        {
            PathRasterizer rasterizer = new PathRasterizer(vectorPath, width, height);
            return rasterizer.GetBounds();
        }

        return Aspose.PSD.Rectangle.Empty;
    }

    /// <summary>
    /// Creates a ShapeLayer and connects it to the document: annf is removed from, then added to,
    /// the document's resource-changed handlers.
    /// </summary>
    private static Aspose.PSD.FileFormats.Psd.Layers.ShapeLayer CreateShapeLayer(PsdHeader2 header, Aspose.PSD.IColorPalette palette, PsdLayerDocument document)
    {
        Aspose.PSD.FileFormats.Psd.Layers.ShapeLayer layer = new Aspose.PSD.FileFormats.Psd.Layers.ShapeLayer(header, palette);
        document.RemoveResourcesChangedHandler(new System.EventHandler<LayerResourcesEventArgs>(layer.annf));
        document.AddResourcesChangedHandler(new System.EventHandler<LayerResourcesEventArgs>(layer.annf));
        return layer;
    }

}
