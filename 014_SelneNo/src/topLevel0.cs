/// <summary>
/// Holds several unrelated internal types used by the EMF/EMF+, PSD, OpenDocument, CAD and PDF
/// code. The EMF+ object handler reads an object record by picking a per-type reader from the
/// object type, then moves the stream to the declared data size and a 4-byte boundary. For
/// continuable records it keeps the partial object in the read context under its object id between
/// chunks, and on write it clears the continuation flag before calling the per-type writer. The
/// other types wrap CAD properties, render OpenDocument enhanced paths, check PSD color-mode
/// layers, hold 64-bit pixel buffers in memory or on disk, and track numbered groups of linked PSD
/// layers.
/// </summary>
internal sealed class EmfPlusObjectRecordHandler : EmfPlusRecordCodec {
    /// <summary>
    /// Replaces the generic record with a typed EmfPlusObject and returns true once the object is
    /// complete. It returns false when a continued object is stored in the context to wait for a
    /// later chunk.
    /// </summary>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, ReadContext context) {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusObject emfRecord = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusObject(record);
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusGraphicsObjectType emfObject;
        int dataSize;
        int currentChunkSize;
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusGraphicsObjectType existingObject = null;
        // In a continuable record the header's data size is kept as the total object size. The
        // next int32 is read as the size of the current chunk. dataSize leaves out those 4 bytes,
        // so the seek after parsing lands at the record end and not 4 bytes past it.
        if (emfRecord.IsContinuable) {
            emfRecord.TotalObjectSize = emfRecord.DataSize;
            dataSize = emfRecord.TotalObjectSize - 4;
            emfRecord.DataSize = reader.ReadInt32();
            currentChunkSize = emfRecord.DataSize;
            // A later chunk finds the object built so far under its id and hands it to the image
            // reader. The first chunk has no entry yet, so the id is passed to cqzo instead.
            if (context.cqzl().ContainsKey((int)emfRecord.ObjectId)) {
                existingObject = context.cqzl()[(int)emfRecord.ObjectId];
            } else {
                context.cqzo(emfRecord.ObjectId);
            }
        } else {
            dataSize = emfRecord.DataSize;
            currentChunkSize = dataSize;
        }
        long startPosition = reader.BaseStream.Position;
        int padding;
        // Brush and pen readers are bounded by the current chunk size. Path and region readers get
        // the full dataSize, and the image reader gets both sizes plus any partial image from
        // earlier chunks. Font, string format, image attributes and line cap readers get no size
        // and read only what they parse.
        switch (emfRecord.ObjectType) {
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeInvalid:
                throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringDecoder.DecodeString(312939209));
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeBrush:
                emfObject = EmfPlusBrushSerializer.ReadBrush(currentChunkSize, reader);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypePen:
                emfObject = EmfPlusPenSerializer2.ReadPen(currentChunkSize, reader);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypePath:
                emfObject = PathRecordCodec.ReadPath(reader, isVectorMode: false, dataSize);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeRegion:
                emfObject = EmfPlusRegionSerializer.ReadRegion(reader, dataSize);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeImage:
                emfObject = EmfPlusImageIO.ReadImage((SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusImage)existingObject, dataSize, currentChunkSize, reader, context);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeFont:
                emfObject = EmfPlusFontSerializer.ReadFont(reader);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeStringFormat:
                emfObject = StringFormatCodec.ReadStringFormat(reader);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeImageAttributes:
                emfObject = ImageAttributesIo.ReadImageAttributes(reader);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeCustomLineCap:
                emfObject = CustomLineCapSerializer2.ReadCustomLineCap(reader);
                break;
            default:
                throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringDecoder.DecodeString(312939242) + ((byte)emfRecord.ObjectType).ToString());
        }
        // The stream is moved to the declared end even when the reader consumed fewer bytes, so
        // trailing bytes it ignored are skipped. This happens before the overrun check, so the
        // position has already been reset when that exception is thrown.
        int actualBytesRead = (int)(reader.BaseStream.Position - startPosition);
        reader.BaseStream.Position = startPosition + dataSize;
        if (actualBytesRead > dataSize) {
            throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringDecoder.DecodeString(312939150));
        }
        // The alignment here uses the absolute stream position. For example, start 10 and dataSize
        // 13 put the stream at 23, 23 % 4 = 3, and one byte is skipped to reach 24.
        padding = (int)(reader.BaseStream.Position % 4L);
        if (padding > 0) {
            reader.BaseStream.Seek((long)(4 - padding), System.IO.SeekOrigin.Current);
        }
        emfRecord.ObjectData = emfObject;
        record = emfRecord;
        // While cqzm contains the key from cqzn, the object is written back under its id and false
        // is returned so later chunks can extend it. Otherwise the entry is removed and cqzo(-1)
        // is called, which ends the continuation.
        if (emfRecord.IsContinuable) {
            if (context.cqzm().ContainsKey((int)context.cqzn())) {
                context.cqzl()[(int)emfRecord.ObjectId] = emfObject;
                return false;
            }
            context.cqzl().Remove((int)emfRecord.ObjectId);
            context.cqzo(-1);
        }
        return true;
    }
    /// <summary>
    /// Writes only the object payload and its padding, choosing the writer from ObjectType and
    /// casting ObjectData with 'as'. Invalid and unknown types throw just as in ReadRecord.
    /// </summary>
    public override void WriteRecord(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, ConfigHolder context) {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusObject emfRecord = record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusObject;
        // Clearing the flag before writing means the object is always emitted as one piece, with
        // no chunk-size field.
        emfRecord.IsContinuable = false;
        long startPosition = writer.BaseStream.Position;
        switch (emfRecord.ObjectType) {
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeInvalid:
                throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringDecoder.DecodeString(312939209));
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeBrush:
                EmfPlusBrushSerializer.WriteBrush(emfRecord.ObjectData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBrush, writer, context);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypePen:
                EmfPlusPenSerializer2.WritePen(emfRecord.ObjectData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPen, writer, context);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypePath:
                PathRecordCodec.WritePath(emfRecord.ObjectData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPath, writer, isVectorMode: false);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeRegion:
                EmfPlusRegionSerializer.WriteRegion(emfRecord.ObjectData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegion, writer);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeImage:
                EmfPlusImageIO.WriteImage(emfRecord.ObjectData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusImage, writer, context);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeFont:
                EmfPlusFontSerializer.WriteFont(emfRecord.ObjectData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusFont, writer);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeStringFormat:
                StringFormatCodec.WriteStringFormat(emfRecord.ObjectData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormat, writer);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeImageAttributes:
                ImageAttributesIo.WriteImageAttributes(emfRecord.ObjectData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusImageAttributes, writer);
                break;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusObjectType.ObjectTypeCustomLineCap:
                CustomLineCapSerializer2.WriteCustomLineCap(emfRecord.ObjectData as SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCustomLineCap, writer);
                break;
            default:
                throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringDecoder.DecodeString(312939242) + ((byte)emfRecord.ObjectType).ToString());
        }
        // Padding is counted from where this payload started, not from the stream origin. For
        // example, a 10-byte payload gives 10 % 4 = 2, so two zero bytes follow.
        int padding = (int)(writer.BaseStream.Position - startPosition) % 4;
        if (padding != 0) {
            writer.Write(new byte[4 - padding]);
        }
    }
}
[TagAttribute]
internal sealed class EmfPlusObjectRecordFactory : IHasTransformer {
    /// <summary>
    /// Returns a new SettingsPanel on every call, so callers never share an instance.
    /// </summary>
    public StyledElement GetTransformer() {
        return new SettingsPanel();
    }
}
[TagAttribute]
internal sealed partial class ConfigurationOptions : DwgObjectBase {
    /// <summary>
    /// Both properties are registered under the same decoded key string, each with its own group
    /// code.
    /// </summary>
    public ConfigurationOptions() {
        avfn = new StringProperty(CadGroupCode.Cad002);
        avfo = new ShortProperty(CadGroupCode.Cad070);
        AddEntry(StringDecoder.DecodeString(312965403), avfn);
        AddEntry(StringDecoder.DecodeString(312965403), avfo);
    }
    public string GetText() {
        return avfn.Value;
    }
    public void SetText(string value) {
        avfn.Value = value;
    }
    public bool IsTextSet() {
        return avfn.IsSet;
    }
    public short GetNumber() {
        return avfo.Value;
    }
    public void SetNumber(short value) {
        avfo.Value = value;
    }
}
internal sealed class PathRenderer2 : OdStyledObjectPainter {
    /// <summary>
    /// Does nothing for shapes that are not OdPath or whose EnhancedPath is null or empty, so bpmn
    /// is only called when there is at least one element.
    /// </summary>
    protected override void __n7c84c1449d2fc3be94efab4f(VectorRasterizationContext state, SelneNo.FileFormats.OpenDocument.OdObject shape) {
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdPath obj = shape as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdPath;
        if (obj == null)
            return;
        if (obj.EnhancedPath == null || obj.EnhancedPath.Length == 0)
            return;
        state.GetRasterizer().bpmn();
        // The dirty flag is cleared before the elements are visited, so after bpmo it reflects
        // only what this path's handlers set. That flag then picks bpni when set and bpnh when
        // not.
        state.SetDirty(false);
        // Each element gets its own handler from OdObjectMapper, and elements are visited in array
        // order.
        foreach (SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdGraphicObject record in obj.EnhancedPath) {
            OdObjectMapper.CreateHandler(record).Visit(state, record);
        }
        state.GetRasterizer().bpmo();
        if (state.IsDirty()) {
            state.GetRasterizer().bpni();
        } else {
            state.GetRasterizer().bpnh();
        }
    }
}
internal sealed class NamedOffset : ValueFormatter {
    private readonly string layerName;

    private readonly int colorIndex;

    /// <summary>
    /// A null or empty layer name throws ArgumentException. colorIndex is stored without any range
    /// check.
    /// </summary>
    public NamedOffset(string layerName, int colorIndex) {
        if (string.IsNullOrEmpty(layerName))
        {
            throw new System.ArgumentException(StringDecoder.DecodeString(312989137));
        }
        this.layerName = layerName;
        this.colorIndex = colorIndex;
    }
    public override string ToString() {
        // The decoded format string receives the layer name as argument 0 and the color index as
        // argument 1.
        return string.Format(StringDecoder.DecodeString(312989529), layerName, colorIndex);
    }
}
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
[TagAttribute]
internal abstract class PsdColorModeLayer : ImageSourceBase {
    [Newtonsoft.Json.JsonPropertyAttribute]
    private SelneNo.FileFormats.Psd.ColorModes colorMode;

    private ViewSettingsData mixr;
    public abstract ShortValueStore CreatePixelReader(int index);
    internal abstract override Pair<int[], SelneNo.Rectangle> __n0dc689aaffe4de609c122d8b(SelneNo.Rectangle backgroundRectangle, int[] row, SelneNo.Point startLocation, SelneNo.Point endLocation);
    /// <summary>
    /// Resources are set before the resource search and the color-mode check, so a failing check
    /// throws after the base and resources are already set up.
    /// </summary>
    internal PsdColorModeLayer(PsdHeader header, ResourceBase[] resources)
        : base(header, null, resources) {
        SetResources(resources);
        LoadMixrResource(resources);
        ValidateColorMode(header);
    }
    /// <summary>
    /// Reads the header flag of the found ViewSettingsData resource. The constructor guarantees
    /// that resource exists.
    /// </summary>
    public bool IsResourceReady() {
        return MixrResource.GetHeaderFlag();
    }
    public void SetResourceFlag(bool value) {
        MixrResource.SetHeaderFlag(value);
    }

    [Newtonsoft.Json.JsonPropertyAttribute]
    internal ViewSettingsData MixrResource {
        get {
            return mixr;
        }
        private set {
            mixr = value;
        }
    }
    private void ValidateColorMode(PsdHeader header) {
        SelneNo.FileFormats.Psd.ColorModes colorMode = header.GetColorMode();
        // Any other color mode throws ResourceException2 and the field is left unset.
        if (colorMode is SelneNo.FileFormats.Psd.ColorModes.Rgb or SelneNo.FileFormats.Psd.ColorModes.Cmyk) {
            this.colorMode = header.GetColorMode();
            return;
        }
        throw new ResourceException2(StringDecoder.DecodeString(312971854));
    }

    /// <summary>
    /// Takes the first ViewSettingsData in the array and ignores any later ones.
    /// </summary>
    private void LoadMixrResource(ResourceBase[] resources) {
        foreach (ResourceBase resource in resources) {
            if (resource is ViewSettingsData mixrResource) {
                MixrResource = mixrResource;
                break;
            }
        }
        // When no such resource is present, the object disposes itself before throwing, since the
        // constructor will not return an instance.
        if (MixrResource == null) {
            Dispose();
            throw new ResourceException2(StringDecoder.DecodeString(312971802));
        }
    }
}
[TagAttribute]
internal sealed class SettingsLoader : ParameterBag {
    public SettingsLoader() {
        LoadSettings(StringDecoder.DecodeString(312900662));
    }

    /// <summary>
    /// The value is encoded to bytes with a null second argument, then escaped, and the escaped
    /// bytes are stored under a fixed decoded key. It runs once from the constructor with a default
    /// string and can be called again to replace the value.
    /// </summary>
    public void LoadSettings(string value) {
        byte[] bytes = PdfValueSerializer.EncodeStringBytes(value, null);
        bytes = PdfValueSerializer.EscapeBytes(bytes);
        SetValue(StringDecoder.DecodeString(312486774), bytes);
    }
}
internal sealed class ColorCorrectPaletteRecordHandler : EmfRecordHandlerBase {
    /// <summary>
    /// Reads 16 bytes: three int32 fields into the record and a fourth int32 that is read and
    /// discarded so the stream ends after the record.
    /// </summary>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, ReadContext context) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfColorCorrectPalette colorCorrectPalette = new SelneNo.FileFormats.Emf.Emf.Records.EmfColorCorrectPalette(record);
        colorCorrectPalette.IhPalette = reader.ReadInt32();
        colorCorrectPalette.NFirstEntry = reader.ReadInt32();
        colorCorrectPalette.NPalEntries = reader.ReadInt32();
        reader.ReadInt32();
        record = colorCorrectPalette;
        return true;
    }
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder context) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfColorCorrectPalette colorCorrectPalette = record as SelneNo.FileFormats.Emf.Emf.Records.EmfColorCorrectPalette;
        writer.Write(colorCorrectPalette.IhPalette);
        writer.Write(colorCorrectPalette.NFirstEntry);
        writer.Write(colorCorrectPalette.NPalEntries);
        // Writes zero in place of the skipped fourth field, keeping the written size at the 16
        // bytes ReadRecord expects.
        writer.Write(0);
    }
}
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class PixelBuffer64 : PixelBuffer3<long> {

    private BufferedList<long> colors;

    [Newtonsoft.Json.JsonPropertyAttribute]
    public BufferedList<long> Colors {
        get {
            if (colors == null && DataStreamContainer == null) {
                AllocateColors();
            }
            return colors;
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override DiskBackedBuffer __n1badb3b8fb8e75a95d99edbe() {
        return colors;
    }
    /// <summary>
    /// Feeds every pixel to the converter, either chunk by chunk from memory or one row at a time
    /// from the disk stream. It returns early when neither storage exists.
    /// </summary>
    public override void ApplyPalette(PixelLoaderBase3 processor) {
        BufferedList<long> colorsChunky = colors;
        if (colorsChunky == null && DataStreamContainer == null) {
            return;
        }

        ArrayConverter converter = new ArrayConverter(processor);
        if (colorsChunky != null) {
            foreach (ImageTile<long> pixels in colorsChunky.EnumerateChunks(true)) {
                converter.Process64(pixels.bounds, pixels.data, pixels.bounds.Location, pixels.bounds.GetEndPoint());
            }
        } else {
            System.IO.Stream stream = DataStreamContainer.Stream;
            long currentPosition = stream.Position;
            DataStreamContainer.SeekBegin();
            // One row is 8 bytes per pixel. For example, width 100 gives an 800-byte read and a
            // 100-element long buffer.
            int buffSize = 8 /* sizeof(64bitpixel) */ * GetWidth();
            long[] buff = new long[buffSize / 8 /* sizeof(64bitpixel) */];
            int rowIndex = 0;
            foreach (System.ArraySegment<byte> segment in StreamHelpers2.ReadChunks(stream, buffSize)) {
                // Each chunk must be exactly one full row. A short or missing chunk throws
                // InvalidDataException instead of converting partial data.
                if (segment.Array == null || segment.Count != buffSize)
                    throw new System.IO.InvalidDataException();
                System.Buffer.BlockCopy(segment.Array, 0, buff, 0, segment.Count);
                SelneNo.Rectangle segmentRect = new SelneNo.Rectangle(0, rowIndex++, GetWidth(), 1);
                converter.Process64(segmentRect, buff, segmentRect.Location, segmentRect.GetEndPoint());
            }
            // The stream position saved before SeekBegin is restored, so callers that were
            // positioned in the stream are not disturbed.
            stream.Position = currentPosition;
        }
    }
    /// <summary>
    /// Fills each in-memory chunk with FillColor and does nothing when the pixels are stored on
    /// disk.
    /// </summary>
    public override void LoadPixels() {
        BufferedList<long> colorsChunky = colors;
        if (colorsChunky == null) return;
        foreach (ImageTile<long> pixelSegment in colorsChunky.EnumerateChunks(true)) {
            long filledColor = FillColor;
            ArrayUtils2.FillRange<long>(pixelSegment.data, filledColor, 0, -1);
        }
    }
    /// <summary>
    /// Uses the temp-file cache when MemoryMgr.cqlv() or ShouldUseDiskCache() says so. Otherwise it
    /// tries an in-memory list of width × height longs.
    /// </summary>
    public void AllocateColors() {
        if (MemoryMgr.cqlv() || ShouldUseDiskCache()) {
            CreateTempFileCache();
        } else {
            try {
                // The product is computed in long, so a 50000 × 50000 image gives 2,500,000,000
                // instead of overflowing int.
                colors = MemoryMgr.cqlc(GetWidth() * (long)GetHeight(), allowSwap: true, FillColor, BufferStorage.FlatArray);
            } catch (System.OutOfMemoryException) { } catch (System.OverflowException) { }
            if (Colors == null) {
                CreateTempFileCache();
            }
        }
    }
    private void WriteColorsToStream(BufferedList<long> colorsChunky) {
        ImageTile<long> pixelSegment;
        byte[] tempBuff = new byte[System.Math.Min(1048576L /* 1mb */, colorsChunky.GetBufferLength2() * PixelSize)];
        DataStreamContainer.Seek(0L, SelneNo.SeekOrigin.Begin);
        foreach (ImageTile<long> colorChunk in colorsChunky.EnumerateChunks(true)) {
            pixelSegment = colorChunk;
            int lineSize = (int)pixelSegment.offsetY * PixelSize;

            for (int writtenToRow = 0; writtenToRow < lineSize; ) {
                int writeToTempCount = System.Math.Min(lineSize - writtenToRow, 1048576);
                System.Buffer.BlockCopy(pixelSegment.data, writtenToRow, tempBuff, 0, writeToTempCount);
                DataStreamContainer.Write(tempBuff, 0, writeToTempCount);
                writtenToRow += writeToTempCount;
            }
        }
    }
}
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class LayerGroupRegistry {

    /// <summary>
    /// Not marked for JSON itself. It is serialized through RegistryOfLinksSerializable, whose
    /// setter refills this readonly dictionary.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<short, System.Collections.Generic.List<PsdLayer>> registryOfLinks;

    [Newtonsoft.Json.JsonPropertyAttribute]
    private System.Collections.Generic.Dictionary<string, short> layerGoupIds;

    /// <summary>
    /// Highest group id seen so far. New groups get maxId + 1.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    private short maxId;
    [Newtonsoft.Json.JsonConstructorAttribute]
    public LayerGroupRegistry() {
        maxId = 0;
        registryOfLinks = new System.Collections.Generic.Dictionary<short, System.Collections.Generic.List<PsdLayer>>();
        layerGoupIds = new System.Collections.Generic.Dictionary<string, short>();
    }
    /// <summary>
    /// Gets the number of registered links.
    /// </summary>
    /// <returns>The number of registered links.</returns>
    public int GetGroupCount() {
        return registryOfLinks.Count;
    }
    [Newtonsoft.Json.JsonPropertyAttribute]
    private System.Collections.Generic.Dictionary<short, System.Collections.Generic.List<PsdLayer>> RegistryOfLinksSerializable {
        get {
            return registryOfLinks;
        }

        // Copies the incoming entries into the existing dictionary, because the readonly field
        // cannot be replaced.
        set {
            registryOfLinks.Clear();
            foreach (System.Collections.Generic.KeyValuePair<short, System.Collections.Generic.List<PsdLayer>> keyValue in value) {
                registryOfLinks.Add(keyValue.Key, keyValue.Value);
            }
        }
    }
    /// <summary>
    /// Gets the link index of a concrete layer.
    /// </summary>
    /// <param name="layer">The layer.</param>
    /// <returns>Link index of a concrete layer.</returns>
    public short GetGroupId(PsdLayer layer) {
        // TryGetValue sets the out value to 0 when the guid is unknown, so unregistered layers
        // report 0. The bool result is not used.
        short hashCode;
        bool result = layerGoupIds.TryGetValue(layer.GetGuid(), out hashCode);
        return hashCode;
    }
    /// <summary>
    /// Registers the link identifier for a concrete layer.
    /// </summary>
    /// <param name="layer">The layer.</param>
    /// <param name="layerLinkIndex">Index of the layer link.</param>
    public void SetGroupId(PsdLayer layer, short layerLinkIndex) {
        layerGoupIds[layer.GetGuid()] = layerLinkIndex;
    }
    /// <summary>
    /// Adds the link to a concrete set of layers.
    /// </summary>
    /// <param name="layers">The layers.</param>
    public short RegisterGroup(PsdLayer[] layers) {
        // Increments maxId to get the new id, for example from 3 to 4. The short cast wraps after
        // 32767 to -32768, and AddToGroup does not record ids at or below 0.
        short nextLinkIndex;
        nextLinkIndex = (short)(maxId + 1);
        maxId = nextLinkIndex;
        short layerLinkIndex = nextLinkIndex;
        foreach (PsdLayer layer in layers) {
            // Each layer leaves its old group before joining, so no layer ends up listed in two
            // groups.
            DetachLayer(layer);
            SetGroupId(layer, layerLinkIndex);
            AddToGroup(layer, layerLinkIndex);
        }
        return layerLinkIndex;
    }
    /// <summary>
    /// Resets the link information for a concrete set of the layers.
    /// </summary>
    /// <param name="layer">The layer.</param>
    public void DetachLayer(PsdLayer layer) {
        // Layers with id 0 or below are in no group and are left alone.
        if (GetGroupId(layer) <= 0)
            return;
        RemoveFromGroup(layer);
        SetGroupId(layer, 0);
    }
    /// <summary>
    /// Gets the layers by the part link.
    /// </summary>
    /// <param name="linkIndex">Index of the link.</param>
    /// <returns>A linked layer set.</returns>
    public PsdLayer[] GetLayersInGroup(short linkIndex) {
        System.Collections.Generic.List<PsdLayer> layers;
        if (registryOfLinks.TryGetValue(linkIndex, out layers)) {
            return layers.ToArray();
        }
        return null;
    }
    /// <summary>
    /// Sets the collection of linked layers.
    /// </summary>
    /// <param name="linkedLayersIdentifiers">The linked layers identifiers.</param>
    public void LoadLayerGroups(PsdLayer[] linkedLayersIdentifiers) {
        // Rebuilds the groups from the ids already stored for these layers. A fresh guid map
        // replaces the old one afterwards, so layers not in the array are forgotten.
        registryOfLinks.Clear();
        maxId = 0;
        System.Collections.Generic.Dictionary<string, short> layerGoupIds = new System.Collections.Generic.Dictionary<string, short>();

        // With one layer or none, no group can form, and all stored ids are dropped.
        if (linkedLayersIdentifiers != null && linkedLayersIdentifiers.Length > 1) {
            foreach (PsdLayer layer in linkedLayersIdentifiers) {
                // This still reads the old field, because the local map shadowing its name is only
                // assigned to it at the end.
                short layerLinkIndex = GetGroupId(layer);
                AddToGroup(layer, layerLinkIndex);

                layerGoupIds[layer.GetGuid()] = layerLinkIndex;
            }
        }

        this.layerGoupIds = layerGoupIds;
    }
    /// <summary>
    /// Registers the link information.
    /// </summary>
    /// <param name="layer">The layer.</param>
    /// <param name="linkIndex">Index of the link.</param>
    private void AddToGroup(PsdLayer layer, short linkIndex) {
        // Non-positive ids are ignored. Otherwise maxId is raised to the largest id seen and the
        // layer is added once to that id's list, which is created on demand.
        if (linkIndex > 0) {
            maxId = linkIndex > maxId ? linkIndex : maxId;
            if (!registryOfLinks.TryGetValue(linkIndex, out System.Collections.Generic.List<PsdLayer> layers)) {
                registryOfLinks[linkIndex] = layers = new System.Collections.Generic.List<PsdLayer>();
            }

            if (!layers.Contains(layer))
                layers.Add(layer);
        }
    }
    /// <summary>
    /// Removes the link information.
    /// </summary>
    /// <param name="layer">The layer.</param>
    private void RemoveFromGroup(PsdLayer layer) {
        // Removes the layer from the first group that contains it. A group left with one member or
        // none is dissolved, since a single layer cannot be linked.
        short candidateToDelete = 0;
        foreach (System.Collections.Generic.KeyValuePair<short, System.Collections.Generic.List<PsdLayer>> pair in registryOfLinks) {
            if (!pair.Value.Contains(layer))
                continue;
            pair.Value.Remove(layer);
            if (pair.Value.Count <= 1) {
                candidateToDelete = pair.Key;
            }
            break;
        }
        if (candidateToDelete > 0) {
            System.Collections.Generic.List<PsdLayer> layers = registryOfLinks[candidateToDelete];
            if (layers.Count > 0) {
                // The last remaining layer gets id 0 so it no longer points at the deleted group.
                SetGroupId(layers[0], 0);
            }
            registryOfLinks.Remove(candidateToDelete);

        }

        // maxId returns to 0 only when no groups remain. Otherwise ids keep rising and a deleted
        // id is not reused.
        maxId = registryOfLinks.Count == 0 ? (short)0 : maxId;
    }
}
