using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using System.ComponentModel;
using ZenviNor;

/// <summary>
/// A record header holding a version, flags and a reserved value.
/// </summary>
internal class RecordHeader8 : Element5
{
    /// <summary>
    /// The version.
    /// </summary>
    private int version;

    /// <summary>
    /// The flags.
    /// </summary>
    private short flags;

    /// <summary>
    /// The reserved value.
    /// </summary>
    private short reserved;

    /// <summary>
    /// Gets the version.
    /// </summary>
    /// <returns>The version.</returns>
    public int GetVersion()
    {
        return this.version;
    }

    /// <summary>
    /// Sets the version.
    /// </summary>
    /// <param name="value">The version.</param>
    public void SetVersion(int value)
    {
        this.version = value;
    }

    /// <summary>
    /// Gets the flags.
    /// </summary>
    /// <returns>The flags.</returns>
    public short GetFlags()
    {
        return this.flags;
    }

    /// <summary>
    /// Sets the flags.
    /// </summary>
    /// <param name="value">The flags.</param>
    public void SetFlags(short value)
    {
        this.flags = value;
    }

    /// <summary>
    /// Gets the reserved value.
    /// </summary>
    /// <returns>The reserved value.</returns>
    public short GetReserved()
    {
        return this.reserved;
    }

    /// <summary>
    /// Sets the reserved value.
    /// </summary>
    /// <param name="value">The reserved value.</param>
    public void SetReserved(short value)
    {
        this.reserved = value;
    }
}


/// <summary>Reads and writes the index of an indexed node.</summary>
internal sealed class ValueApplier : ChunkWriterBase
{
    /// <summary>Reads the index from the stream into the container.</summary>
    /// <param name="container">The container.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="loadOptions">The record position.</param>
    public override void WriteChunk(Element5 container, BinaryStreamReader2 stream, PositionedRecord loadOptions)
    {
        var cont = container;
        if (!(cont is IndexedNode2 indexed))
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + container.GetType().Name);
        }

        // The index is stored as an unsigned 16-bit value, the same width WriteHeader writes.
        indexed.SetIndex(stream.ReadUInt16());
    }

    /// <summary>Writes the index of the container to the stream.</summary>
    /// <param name="container">The container.</param>
    /// <param name="stream">The stream.</param>
    public override void WriteHeader(Element5 container, BinaryRecordWriter7 stream)
    {
        IndexedNode2 indexed;
        var node = container as IndexedNode2;
        if (node == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + container.GetType().Name);
        }

        indexed = node;
        stream.WriteWord(indexed.GetIndex());
    }
}

/// <summary>Reads and writes the bounds, anchor and origin of a layout box.</summary>
internal sealed class KxfSerializer : RecordSerializer4
{
    /// <summary>Reads a layout box from the reader.</summary>
    /// <param name="value">Container object.</param>
    /// <param name="reader">BinaryReader.</param>
    /// <param name="loadOptions">The decoder tables.</param>
    public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 loadOptions)
    {
        LayoutBox2 box = new LayoutBox2(value);
        // The read order (bounds, anchor, origin) must match the write order in Write.
        box.SetBounds(RectangleIO.ReadRect(reader));
        box.SetAnchor(ArrayIo2.dpue(reader));
        box.SetOrigin(ArrayIo2.dpue(reader));
        value = box;
        return true;
    }

    /// <summary>Writes a layout box to the writer.</summary>
    /// <param name="container">Container object.</param>
    /// <param name="writer">BinaryWriter.</param>
    /// <param name="loadOptions">The resource holder.</param>
    public override void Write(ImageWrapper2 container, BinaryWriter writer, ResourceHolder7 loadOptions)
    {
        var box = container as LayoutBox2;

        RectangleIO.WriteRect(writer, box.GetBounds());
        ArrayIo2.dpuf(writer, box.GetAnchor());
        ArrayIo2.dpuf(writer, box.GetOrigin());
    }
}

/// <summary>
/// Image loader that converts colors with a <see cref="PaletteConverter" />.
/// </summary>
[StringValueAttribute]
internal sealed class PaletteFactory2 : PsdImageLoaderBase
{
    /// <summary>Creates the pixel converter for the palette.</summary>
    /// <param name="pal">The color palette.</param>
    /// <returns>The pixel converter.</returns>
    protected override IPixelBlitter CreateColorTable(ZenviNor.IColorPalette pal)
    {
        return new PaletteConverter();
    }
}

/// <summary>
/// Converts long values to and from little-endian bytes.
/// </summary>
internal sealed class LongByteConverter : ByteOrder
{
    /// <summary>Gets the default value.</summary>
    /// <returns>The default value.</returns>
    public sealed override hil GetDefault()
    {
        return default(hil);
    }

    /// <summary>Gets whether packing is supported.</summary>
    /// <returns>Always <c>true</c>.</returns>
    public sealed override bool SupportsPacking()
    {
        return true;
    }

    /// <summary>
    /// Writes the low valueAsBytesLength bytes, least significant first. For example, 0x0102 with
    /// length 2 gives buffer[offset] = 0x02 and buffer[offset + 1] = 0x01. Higher bytes are
    /// dropped.
    /// </summary>
    protected override void WriteLong(long value, int valueAsBytesLength, byte[] buffer, int offset)
    {
        for (var i = 0; i < valueAsBytesLength; i++)
        {
            buffer[i + offset] = (byte) value;
            value >>= 8;
        }
    }

    protected override long ReadLong(byte[] buffer, int offset, int valueAsBytesLength)
    {
        long value = 0;

        for (var i = 0; i < valueAsBytesLength; i++)
        {
            // Walks from the last byte down to the first, so the byte at offset ends up least
            // significant. For example, [0x02, 0x01] reads back as 0x0102. The result is not
            // sign-extended when fewer than 8 bytes are read.
            value = (value << 8) | buffer[offset + valueAsBytesLength - 1 - i];
        }

        return value;
    }
}

///<summary>Decodes blocks with the identifier 1061.</summary>
[StringValueAttribute]
internal sealed class DataLoader : IBlobDecoder
{
    /// <summary>Gets the identifier of the decoded blocks.</summary>
    /// <returns>The identifier 1061.</returns>
    public int GetVersion()
    {
        return 1061;
    }

    /// <summary>
    /// Decodes the block from the buffer.
    /// </summary>
    /// <param name="val">The serialized block.</param>
    /// <returns>Container object.</returns>
    public BinaryRecord Decode(byte[] val)
    {
        DataBlock4 ib = new DataBlock4();
        // Blocks shorter than 16 bytes are rejected before the payload is stored.
        if (val.Length < 16)
        {
            throw new PsdErrorWrapper(ResourceStrings2.GetString(-923774856), ib);
        }

        ib.SetPayload(val);
        return ib;
    }
}

/// <summary>Registry for loaders.</summary>
[StringValueAttribute]
internal static class HandlerRegistry4
{
    /// <summary>List of registered loaders.</summary>
    private static readonly List<IStreamProbe> loaders;

    /// <summary>The loader used when no other loader matches.</summary>
    private static readonly EntryReader3 fallbackLoader;

    /// <summary>The system constructor.</summary>
    static HandlerRegistry4()
    {
        loaders = new List<IStreamProbe>();
        fallbackLoader = new EntryReader3();

        loaders.Add(new FontFileReader());
        loaders.Add(new LayoutRecordReader());
        loaders.Add(new HeaderImageLoader());
        loaders.Add(new SignatureDetector2());
        loaders.Add(new PsdDocumentLoader2());
        loaders.Add(new PsdImageLoader2());
        loaders.Add(new HeaderDetector());
        loaders.Add(new PsdLayerReader());
        loaders.Add(new DirectChunkReader());
        loaders.Add(new HeaderReader19());
        loaders.Add(new ChunkReader5());
        loaders.Add(new DefaultPsdStructureReader());
        loaders.Add(new RecordFactory2());
        loaders.Add(new FormatHandler6());
        loaders.Add(new HeaderReader22());
        loaders.Add(new ChunkReader8());
        loaders.Add(new MagicHeaderReader());
        loaders.Add(new PsdImageLoader());
        loaders.Add(new SignatureChunkChecker());
        loaders.Add(new PsdThumbnailLoader());
        loaders.Add(new PsdImageReader2());
        loaders.Add(new HeaderReader15());
        loaders.Add(new HeaderReader6());
        loaders.Add(new ChunkReader10());
        loaders.Add(new ImageSignatureReader());
        loaders.Add(new FormatSignatureDetectorV1());
        loaders.Add(new BlockFormatHandler());
        loaders.Add(new SignatureReader());
        loaders.Add(new ChunkRecordReader());
        loaders.Add(new BlockHeaderReader());
        loaders.Add(new PsdLayerReader());
        loaders.Add(new PsdHeaderReader());
        loaders.Add(new ChunkReader9());
        loaders.Add(new SignatureLoader());
        loaders.Add(new ImageHeaderReader());
        loaders.Add(new PsdImageLoader4());
        loaders.Add(new PsdDocumentLoader());
        loaders.Add(new ImageHeaderReader2());
        loaders.Add(new PsdImageReader());
        loaders.Add(new gbd());
        loaders.Add(new EntityReader4());
        loaders.Add(new ClassIdProvider());
        loaders.Add(new FormatCodec());
        loaders.Add(new ImageStreamParser());
        loaders.Add(new ImageFormatHandler());
        loaders.Add(new SignatureLoader2());
    }

    /// <summary>
    /// Gets the loaders (for reuse).
    /// </summary>
    /// <returns>The loaders.</returns>
    public static IStreamProbe[] GetAll()
    {
        return loaders.ToArray();
    }

    /// <summary>
    /// Fetches the suitable loader by its name.
    /// </summary>
    public static IStreamProbe FindByName(string name)
    {
        IStreamProbe found = null;
        // The loop runs backwards and stops at the first match, so the result is the matching
        // loader nearest the end of the list, and null if none matches. PsdLayerReader is
        // registered twice, so its last instance is the one returned.
        for (var i = loaders.Count - 1; i >= 0; --i)
        {
            var item = loaders[i];
            if (item.GetType().Name == name)
            {
                found = item;
                break;
            }
        }

        return found;
    }

    /// <summary>
    /// Fetches the suitable loader.
    /// </summary>
    public static IStreamProbe FindHandler(Stream sourceStream, int mode)
    {
        IStreamProbe fetcher = null;
        var sc = new StreamContainer(sourceStream);
        try
        {
                
            int i;
            // Loaders are probed from the end of the list backwards, so a loader added later (by
            // Register or UpdateLegacy) is tried before the built-in ones and wins when several
            // match. The first match stops the search.
            for (i = loaders.Count - 1; i >= 0; --i)
            {
                var loader = loaders[i];
                // Each probe may advance the stream, so every loader must start reading from the
                // beginning.
                sc.SeekBegin();
                if (loader.Probe(sc, mode))
                {
                    fetcher = loader;
                    break;
                }
            }

            // Rewinds once more so the caller's stream is back at the start after probing, whether
            // or not a loader matched.
            sc.SeekBegin();
        }
        finally
        {
            sc.Dispose();
        }

        // When no probe matches, the fallback loader is returned, so this method never returns
        // null.
        if (fetcher == null)
        {
            fetcher = fallbackLoader;
        }

        return fetcher;
    }

    /// <summary>
    /// Reads an image using suitable loader.
    /// </summary>
    public static ChunkDescriptor LoadFromStream(Stream sourceStream, int mode)
    {
        ChunkDescriptor img = null;
        var fetcher = FindHandler(sourceStream, mode);
        if (fetcher != null)
        {
            var sc = new StreamContainer(sourceStream);

            try
            {
                img = fetcher.Open(sc, mode);
            }
            finally
            {
                sc.Dispose();
            }
        }

        return img;
    }

    /// <summary>
    /// Registers the loader.
    /// </summary>
    public static void Register(IStreamProbe val)
    {
        if (val == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923780718));
        }

        // Appended at the end, so this loader is probed before all earlier ones in FindHandler.
        loaders.Add(val);
    }

    /// <summary>
    /// Unregisters the loader.
    /// </summary>
    public static void Unregister(IStreamProbe val)
    {
        if (val == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923780761));
        }

        // Removes only the first occurrence. Removing an instance that is not registered does
        // nothing.
        loaders.Remove(val);
    }

    /// <summary>
    /// Removes the first document loader unless the default flags are ready.
    /// </summary>
    internal static void RemoveUnusedLegacy()
    {
        // The flags come from a fresh FlagSet, not from a caller. Only the first PsdDocumentLoader
        // is removed.
        var config = new FlagSet();

        // iterate until the document loader is found
        for (var index = 0; index < loaders.Count; index++)
        {
            // remove the document loader if it is not enabled
            if (loaders[index] is PsdDocumentLoader && !config.GetReady())
            {
                loaders.RemoveAt(index);
                return;
            }
        }
    }

    /// <summary>
    /// Replaces the document loader according to the flags.
    /// </summary>
    internal static void UpdateLegacy(FlagSet config)
    {
        // iterate until the document loader is found
        for (var index = 0; index < loaders.Count; index++)
        {
            // remove the document loader
            if (loaders[index] is PsdDocumentLoader)
            {
                loaders.RemoveAt(index);
                break;
            }
        }

        // register a new document loader when enabled
        if (config.GetReady())
        {
            // The replacement is appended at the end, so it is probed first by FindHandler.
            var loader = new PsdDocumentLoader();
            loader.SetBufferStream(config.GetVisible());
            loaders.Add(loader);
        }
    }
}


/// <summary>A data block with a size and a byte array.</summary>
internal sealed class DataBlock3 : ChildElement
{
    private int size;
    private byte[] data;
    public int GetSize()
    {
        return this.size;
    }
    public void SetSize(int value)
    {
        this.size = value;
    }
    public byte[] GetData()
    {
        return this.data;
    }
    public void SetData(byte[] value)
    {
        this.data = value;
    }
}



/// <summary>Writes one color channel of ARGB pixels as 16-bit big-endian values.</summary>
internal sealed class PaletteConverter : IPixelBlitter
{
    /// <summary>Writes the selected channel of each ARGB pixel as a 16-bit big-endian value.</summary>
    /// <param name="mode">The channel to write.
    /// <list type="bullet">
    /// <item>
    /// <description>0 - red.</description>
    /// </item>
    /// <item>
    /// <description>1 - green.</description>
    /// </item>
    /// <item>
    /// <description>2 - blue.</description>
    /// </item>
    /// <item>
    /// <description>3 - alpha.</description>
    /// </item>
    /// </list>
    ///</param>
    /// <param name="argbData">The ARGB data array.</param>
    /// <param name="argbOffset">The ARGB data array offset.</param>
    /// <param name="argbStride">The number of pixels to process.</param>
    /// <param name="translatedData">The translated data.</param>
    /// <param name="translatedDataOffset">The translated data array offset.</param>
    /// <param name="pixelCount">Not used.</param>
    public void BlitPixels(int mode, int[] argbData, int argbOffset, int argbStride, byte[] translatedData, int translatedDataOffset, int pixelCount)
    {
        if (mode == 0) //red
        {
            // argbStride is the number of pixels. translatedData needs 2 * argbStride bytes from
            // translatedDataOffset. Any mode other than 0 to 3 writes nothing.
            for (var i = 0; i < argbStride; i++)
            {
                var pixelValue = argbData[argbOffset++];
                // Multiplying by 0x101 (257) scales 0..255 onto 0..65535. For example, 128 becomes
                // 32896 and 255 becomes 65535. The cast to short keeps those 16 bits, so 65535 is
                // written as 0xFFFF.
                BigEndianConverter.WriteInt16BigEndian((short)(0x101 * ((pixelValue >> 16) & 0xFF) + 0.5), translatedData,
                    translatedDataOffset);
                translatedDataOffset += 2;
            }
        }
        else if (mode == 1) //green
        {
            for (var i = 0; i < argbStride; i++)
            {
                var pixelValue = argbData[argbOffset++];
                BigEndianConverter.WriteInt16BigEndian((short)(0x101 * ((pixelValue >> 8) & 0xFF) + 0.5), translatedData,
                    translatedDataOffset);
                translatedDataOffset += 2;
            }
        }
        else if (mode == 2) //blue
        {
            for (var i = 0; i < argbStride; i++)
            {
                var pixelValue = argbData[argbOffset++];
                BigEndianConverter.WriteInt16BigEndian((short)(0x101 * (pixelValue & 0xFF) + 0.5), translatedData,
                    translatedDataOffset);
                translatedDataOffset += 2;
            }
        }
        else if (mode == 3) //alpha
        {
            for (var i = 0; i < argbStride; i++)
            {
                var pixelValue = argbData[argbOffset++];
                BigEndianConverter.WriteInt16BigEndian((short)(0x101 * ((pixelValue >> 24) & 0xFF) + 0.5), translatedData,
                    translatedDataOffset);
                translatedDataOffset += 2;
            }
        }
    }
}

/// <summary>
/// A uuid box that stores a document as XMP text.
/// </summary>
internal sealed class DocumentRecord : UuidBox
{
    private ReportDocument document;

    /// <summary>The unnamed constructor</summary>
    public DocumentRecord() : this(null)
    {
        SetDocument(null);
    }

    /// <summary>The parametrized constructor method.</summary>
    public DocumentRecord(ReportDocument acl) : base(0x75756964, ConstantTable.DefaultKeyBytes)
    {
        SetDocument(acl);
    }

    /// <summary>
    /// Creates the record from its type and payload and reads the document from the payload.
    /// </summary>
    public DocumentRecord(int val, byte[] rd) : base(val, rd)
    {
        // The payload given to the base constructor is parsed as UTF-8 XMP text.
        XmpMetadataReader reader = new XmpMetadataReader(System.Text.Encoding.UTF8.GetString(payload, 0, payload.Length), false);
        SetDocument(reader.GetConfiguration());
    }

    /// <summary>
    /// Gets the document.
    /// </summary>
    /// <returns>The document.</returns>
    public ReportDocument GetDocument()
    {
        return document;
    }

    /// <summary>Assigns the document, creating a default one when none is given.</summary>
    /// <param name="ua">The document.</param>
    public void SetDocument(ReportDocument ua)
    {
        ReportDocument umed = ua;
        // A null document is replaced by a new one with a fresh GUID name and its create and
        // metadata dates set to the current UTC time. Each call with null therefore yields a
        // different document.
        if (umed == null)
        {
            var data = new NameKey(Guid.NewGuid().ToString());
            var ko = new BooleanFlag2(true);
            var metadata = new StringTag();
            umed = new ReportDocument(data, ko, metadata);
            var stats = new XmpMetadata();
            var now = DateTime.UtcNow;
            stats.SetMetadataDate(now);
            stats.SetCreateDate(now);
            umed.Add(stats);
        }

        document = umed;
    }

    /// <summary>Gets the raw bytes</summary>
    /// <returns>Gets the raw bytes.</returns>
    protected override byte[] GetPayload()
    {
        return GetPayload3();
    }

    /// <summary>Serializes as byte array.</summary>
    /// <returns>The serialized byte array.</returns>
    public override byte[] GetPayload3()
    {
        // The layout is the UUID (TagLength bytes) followed by the document as UTF-8, matching
        // what SetPayload reads.
        var data = document.ToString();
        var part2 = System.Text.Encoding.UTF8.GetBytes(data);
        var arr = new byte[ConstantTable.TagLength + part2.Length];
        Array.Copy(GetUuid().ToByteArray(), arr, ConstantTable.TagLength);
        Array.Copy(part2, 0, arr, ConstantTable.TagLength, part2.Length);
        return arr;
    }

    /// <summary>Deserializes the instance.</summary>
    /// <param name="arr">The instance serialized as byte array.</param>
    public override void SetPayload(byte[] arr)
    {
        // The first TagLength bytes are the UUID and the rest is UTF-8 XMP text. The array must
        // hold at least TagLength bytes. This is the inverse of GetPayload3.
        var load = arr;
        var part1 = new byte[ConstantTable.TagLength];
        Array.Copy(load, part1, part1.Length);
        SetUuid(new Guid(part1));
        payload = new byte[load.Length - part1.Length];
        Array.Copy(load, part1.Length, payload, 0, payload.Length);
        XmpMetadataReader reader = new XmpMetadataReader(System.Text.Encoding.UTF8.GetString(payload, 0, payload.Length), false);
        SetDocument(reader.GetConfiguration());
    }
}

/// <summary>
/// A header with a stamp, a length and a checksum.
/// </summary>
internal sealed class Header2
{
    private long stamp;
    private long length;
    private long checksum;

    public Header2(byte[] buffer)
    {
        // The buffer must hold at least 12 bytes: three unsigned 32-bit values in machine byte
        // order, widened to long.
        SetStamp(BitConverter.ToUInt32(buffer, 0));
        SetLength(BitConverter.ToUInt32(buffer, 4));
        SetChecksum(BitConverter.ToUInt32(buffer, 8));
    }

    public long GetStamp()
    {
        return stamp;
    }

    public void SetStamp(long value)
    {
        stamp = value;
    }

    public long GetLength()
    {
        return length;
    }

    public void SetLength(long value)
    {
        length = value;
    }

    public long GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(long value)
    {
        checksum = value;
    }

    internal void Save(StreamContainer stream)
    {
        var writer = new BinaryWriter(stream.Stream);
        writer.Write((uint)stamp);
        writer.Write((uint)length);
        writer.Write((uint)checksum);
    }
}

/// <summary>Writes a colour specification box.</summary>
internal sealed class SizedBlock : StreamSegmentBase
{
    /// <summary>Gets the size of the box in bytes</summary>
    ///<returns>The size of the box.</returns>
    public override uint GetDataSize()
    {
        // The 11 bytes are the 4-byte size, the 4-byte box type and three single-byte fields.
        // Method 1 adds a 4-byte enumerated value. Method 2 adds the profile length.
        var size = 11U;
        switch (source.aopd())
        {
            case 1:
                size += 4; // Enumerated colour space.
                break;
            case 2:
                size += source.aopc().ewoi; // Profile length.
                break;
            default:
                // Other methods report size 0, and WriteData writes nothing for them.
                return 0;
        }

        return size;
    }

    /// <summary>Writes the box to the stream.</summary>
    public override void WriteData(BinaryDataWriter stream)
    {
        if (source.aopd() != 1 && source.aopd() != 2)
        {
            return;
        }

        // The written size field must equal GetDataSize, so the fields below must stay in step
        // with that calculation.
        stream.Write(GetDataSize());
        stream.Write(0x636F6C72);
        stream.Write((byte)source.aopd());
        stream.Write((byte)source.aopf());
        stream.Write((byte)source.aoph());
        if (source.aopd() == 1)
        {
            stream.Write(source.aopj());
        }
        else if (source.aopd() == 2)
        {
            for (var i = 0; i < source.aopc().ewoi; ++i)
            {
                stream.Write(source.aopc().ewoh[i]);
            }
        }
    }
}

/// <summary>Flags holding a mode and a locked state.</summary>
internal sealed class StyleFlags : ByteValueBase
{
    /// <summary>Gets the mode.</summary>
    public ColorValue6 GetMode()
    {
        // The mode occupies bits 1 to 7 and the locked flag bit 0. For example, a stored value of
        // 0x07 gives mode 3 and locked true.
        return (ColorValue6)((__nfba273c113f03ce6b88a7224() & 0xFE) >> 1);
    }

    /// <summary>Sets the mode.</summary>
    /// <param name="value">The mode.</param>
    public void SetMode(ColorValue6 value)
    {
        // The mode bits are cleared first so the OR below does not merge with the old mode. Bit 0
        // is kept. A mode above 127 loses its top bit in the byte cast.
        __n64443d6bbed235c9ae6c1b54((short)(__nfba273c113f03ce6b88a7224() & ~0xFE));
        __n64443d6bbed235c9ae6c1b54((short)(__nfba273c113f03ce6b88a7224() | (byte)(((byte)value) << 1)));
    }

    /// <summary>Gets whether the value is locked.</summary>
    public bool GetIsLocked()
    {
        return this.ayyn(0);
    }

    /// <summary>Sets whether the value is locked.</summary>
    /// <param name="value">The locked state.</param>
    public void SetIsLocked(bool value)
    {
        this.ayyp(0, value);
    }
}

/// <summary>Applies the fill mode of a record to the device context.</summary>
internal sealed class FlagWriter : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 owner, RenderBridge ca, DeviceContext2 extract)
    {
        var layout = (ItemHolder2)owner;
        // Any value other than Winding maps to the alternate fill mode.
        extract.SetSelectedFormat(layout.GetItem() == CodecVariant.Winding ? PolygonFillMode.Winding : PolygonFillMode.Alternate);
    }
}

/// <summary>
/// Writes the count and the key of a counted key.
/// </summary>
internal sealed class NestedWriter : BinaryWritableBase
{
    internal override void WriteTo(KindedBase value, BinaryWriter writer)
    {
        var ap = (TypedCountKey)value;

        // The count is written before the key.
        writer.Write(ap.GetCount());
        new BodySerializer().__ne5c0762881e26772641c6f9a(ap.GetKey(), writer);
    }
}

/// <summary>A resource wrapping an arc geometry.</summary>
internal sealed partial class SegmentPair : ManagedResource
{
    private ArcGeometry2 geometry;

    /// <summary>Initializes a new instance of the <see cref="SegmentPair" /> class.</summary>
    /// <param name="txFigure">The hatch style.</param>
    /// <param name="defLP">The color.</param>
    public SegmentPair(HatchStyle2 txFigure, Color2 defLP)
    {
       geometry = new ArcGeometry2(txFigure, defLP);
    }

    /// <summary>Initializes a new instance of the <see cref="SegmentPair" /> class.</summary>
    /// <param name="txFigure">The hatch style.</param>
    /// <param name="defLP">The color.</param>
    /// <param name="textStyle">The second color.</param>
    public SegmentPair(HatchStyle2 txFigure, Color2 defLP, Color2 textStyle)
    {
        geometry = new ArcGeometry2(txFigure, defLP, textStyle);
    }

    /// <summary>Gets the end vector of the geometry.</summary>
    public Color2 GetStart()
    {
        return this.geometry.GetEndVector();
    }

    /// <summary>Gets the start vector of the geometry.</summary>
    public Color2 GetEnd()
    {
        return this.geometry.GetStartVector();
    }

    /// <summary>Gets the center point of the geometry.</summary>
    /// <returns>The center point.</returns>
    public HatchStyle2 GetBounds()
    {
        return this.geometry.GetCenterPoint();
    }

    public override DisposableResource GetHandle()
    {
        return this.geometry;
    }

    /// <summary>Creates a new object that is a copy of the current instance.</summary>
    public override object Clone()
    {
        var dimCloned = new SegmentPair();
        dimCloned.geometry = (ArcGeometry2)this.geometry.GetValue();
        return dimCloned;
    }

    public override void Dispose()
    {
        this.geometry.Dispose();
    }

    private bool IsSameGeometry(SegmentPair other)
    {
        return object.Equals(this.geometry, other.geometry);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        return (object)this == obj || (obj is SegmentPair primitive && this.IsSameGeometry(primitive));
    }

    public override int GetHashCode()
    {
        if (this.geometry == null)
        {
            return 0;
        }

        return (this.geometry.GetHashCode());
    }
}

/// <summary>
/// A 32-bit value split into its low word, middle byte and high byte.
/// </summary>
internal sealed class ColorKey2
{
    /// <summary>The raw value.</summary>
    private uint rawValue;

    /// <summary>The low word of the value.</summary>
    private ushort lowWord;

    /// <summary>The third byte of the value.</summary>
    private byte midByte;

    /// <summary>The high byte of the value.</summary>
    private byte highByte;

    /// <summary>Initializes a new instance of the <see cref="ColorKey2" /> class.</summary>
    /// <param name="value">The raw value.</param>
    internal ColorKey2(uint value)
    {
        SetRawValue(value);
    }

    /// <summary>Gets the raw value.</summary>
    /// <returns>The value as uint32.</returns>
    internal uint GetRawValue()
    {
        return rawValue;
    }

    internal void SetRawValue(uint value)
    {
        // The derived fields are only kept in step through this setter. For example, 0xAABBCCDD
        // gives lowWord 0xCCDD, midByte 0xBB and highByte 0xAA.
        rawValue = value;
        lowWord = (ushort)rawValue;
        midByte = (byte)((rawValue & 0x00ff0000) >> 16);
        highByte = (byte)((rawValue & 0xff000000) >> 24);
    }

    /// <summary>Gets the low word of the value.</summary>
    /// <returns>The low word of the value.</returns>
    internal ushort GetLowWord()
    {
        return lowWord;
    }

    /// <summary>Gets the third byte of the value.</summary>
    /// <returns>The third byte of the value.</returns>
    internal byte GetMidByte()
    {
        return midByte;
    }

    /// <summary>Gets the high byte of the value.</summary>
    /// <returns>The high byte of the value.</returns>
    internal byte GetHighByte()
    {
        return highByte;
    }

    protected bool EqualsCore(ColorKey2 other)
    {
        return rawValue == other.rawValue && lowWord == other.lowWord && midByte == other.midByte && highByte == other.highByte;
    }

    /// <summary>Indicates whether this instance and a specified object are equal.</summary>
    /// <param name="obj">The object.</param>
    /// <returns>A value indicating whether this instance and a specified object are equal.</returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        // Only exact same-type instances compare equal.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return EqualsCore((ColorKey2)obj);
    }

    /// <summary>Returns the hash code for this instance.</summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            var scaled = rawValue * 397;
            var hashCode = ((int)scaled ^ lowWord.GetHashCode()) * 397;
            hashCode = ((hashCode ^ midByte.GetHashCode()) * 397) ^ highByte.GetHashCode();
            // ReSharper restore NonReadonlyMemberInGetHashCode
            return hashCode;
        }
    }
}



/// <summary>
/// Reads a reference record whose target is stored as a 32-bit value.
/// </summary>
internal sealed class DtuSerializer : FrameReader
{
    /// <summary>
    /// Reads the record from the stream.
    /// </summary>
    /// <param name="value">The container.</param>
    /// <param name="stream">The stream.</param>
    internal override bool TryReadFrame(ref FileCacheKey value, Stream stream)
    {
        ReferenceRecord section = new ReferenceRecord(value);
        BinaryReader reader = new BinaryReader(stream);
        // The unsigned 32-bit value is reinterpreted as int before the cast, so values above
        // int.MaxValue become negative.
        section.SetTarget((PathData2)(int)reader.ReadUInt32());
        value = section;
        return true;
    }
}



/// <summary>
/// Wraps the container in a record without reading data.
/// </summary>
internal sealed class IetSerializer : FrameReader
{
    /// <summary>
    /// Wraps the container in a new record.
    /// </summary>
    /// <param name="value">The container.</param>
    /// <param name="stream">The stream.</param>
    internal override bool TryReadFrame(ref FileCacheKey value, Stream stream)
    {
        iet section = new iet(value);
        value = section;
        return true;
    }
}

/// <summary>Applies the referenced palette of a record to the device context.</summary>
internal sealed class YetWriter : ForwardingHandler
{
    /// <summary>Sets the color palette of the device context from the record.</summary>
    /// <param name="spService">The record.</param>
    /// <param name="eimg">The device context.</param>
    protected override void Process(FileCacheKey spService, DeviceContext eimg)
    {
        ReferenceRecord3 imEntity = (ReferenceRecord3)spService;
        eimg.SetColorPalette(imEntity.GetReference());
    }
}

/// <summary>Base class for handlers of graphics state restore records.</summary>
internal abstract class NodeVisitorBase : StrategyBase
{
    /// <summary>Handles the graphics state restore record.</summary>
    /// <param name="cap">The record.</param>
    /// <param name="action">The render state.</param>
    protected abstract void VisitNode(GraphicsStateRestore cap, RenderState11 action);

    /// <summary>Casts the record and handles it.</summary>
    /// <param name="owner">The record.</param>
    /// <param name="action">The render state.</param>
    protected override void ApplyCore(PacketHeader3 owner, RenderState11 action)
    {
        GraphicsStateRestore post = (GraphicsStateRestore)owner;
        VisitNode(post, action);
    }
}

/// <summary>Base class for handlers of fill closed curve records.</summary>
internal abstract class BodyVisitorBase : DelegatingRecordVisitor
{
    /// <summary>Handles the fill closed curve record.</summary>
    /// <param name="sc">The record.</param>
    /// <param name="clip">The render state.</param>
    protected abstract void ProcessBody(FillClosedCurveRecord sc, RenderState11 clip);

    /// <summary>Loads the brush of the record and handles it.</summary>
    /// <param name="container">The record.</param>
    /// <param name="clip">The render state.</param>
    public override void Process(PacketHeader3 container, RenderState11 clip)
    {
        FillClosedCurveRecord svc = (FillClosedCurveRecord)container;
        // The brush is loaded before ProcessBody, so handlers can rely on it being set.
        clip.LoadBrush(svc.GetKey(), svc.IsActive());

        this.ProcessBody(svc, clip);
    }
}

/// <summary>
/// A key with an additional numeric key.
/// </summary>
internal sealed class KeyedItem2 : KeyBase2
{
    private uint key;

    /// <summary>
    /// Gets the key.
    /// </summary>
    internal uint GetKey()
    {
        return key;
    }

    /// <summary>
    /// Sets the key.
    /// </summary>
    internal void SetKey(uint value)
    {
        key = value;
    }

    protected bool EqualsCore(KeyedItem2 other)
    {
        return base.IsSameAs(other) && key == other.key;
    }

    /// <summary>Indicates whether this instance and a specified object are equal.</summary>
    /// <param name="obj">The object.</param>
    /// <returns>A value indicating whether this instance and a specified object are equal.</returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        // Only exact same-type instances compare equal, and the base key must also match.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return EqualsCore((KeyedItem2)obj);
    }

    /// <summary>Returns the hash code for this instance.</summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // ReSharper disable NonReadonlyMemberInGetHashCode
            var hashCode = base.GetHashCode() * 397;
            hashCode = hashCode ^ ((int)key);
            // ReSharper restore NonReadonlyMemberInGetHashCode
            return (int)hashCode;
        }
    }
}

/// <summary>
///   Writes the owner code and the version numbers of a state holder.
/// </summary>
internal sealed class DopWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 alayout, Stream target)
    {
        var tp = (CadStateHolder)alayout;
        var wr = new BinaryWriter(target);

        // The field order is fixed: owner code, major, minor, revision, build. A reader must
        // follow the same order.
        wr.Write(RasterOpCodes.GetCode(tp.GetOwner()));
        wr.Write(tp.GetMajor());
        wr.Write(tp.GetMinor());
        wr.Write(tp.GetRevision());
        wr.Write(tp.GetBuild());
        return true;
    }
}
