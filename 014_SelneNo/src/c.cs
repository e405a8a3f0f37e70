/*
 * Holds several separate pieces of a file-format library that share no state: a zlib-format
 * inflate state machine that can pause and resume, a WMF loader that measures a picture and reads
 * its records one at a time, a dimension entity that writes three points as DXF group codes, small
 * WMF, TIFF and EMF record helpers, a reader for a length-prefixed big-endian block, and a
 * descriptor of one serialized member. Inflater must be set up by Init before anything else. After
 * that, repeated Decompress calls continue from the state saved in mode, and SetDictionary or Sync
 * recover from particular states. WmfLoader keeps one reader and a saved start position, which
 * Prepare and ReadAllRecords set and which Rewind, or the end of ReadAllRecords, returns to.
 */
using System;
using System.Globalization;
using CadAcadVersion = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion;
using CadEntityAttribute = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute;

/// <summary>
/// Decodes a zlib-wrapped or raw deflate stream as a state machine, so each call can stop when
/// input runs out and carry on later. Results follow the zlib pattern: 0 means progress, 1 means
/// the stream ended and 2 means a dictionary is needed, while negative values report a stalled or
/// failed call.
/// </summary>
internal sealed class Inflater
{
    /// <summary>
    /// Decoder state from 0 to 13. States 0–1 read the two header bytes, 2–5 the dictionary id, 6
    /// waits for SetDictionary, 7 decodes blocks, 8–11 read the trailer checksum, 12 means finished
    /// and 13 means failed.
    /// </summary>
    internal int mode;
    internal CompressionStream3 stream;
    /// <summary>
    /// First header byte. Its low four bits must be 8, and its high four bits plus 8 give the
    /// window size in bits that the stream needs.
    /// </summary>
    internal int Header;
    /// <summary>
    /// Built big-endian from four bytes: first as the dictionary id in states 2–5, then as the
    /// trailer checksum in states 8–11.
    /// </summary>
    internal long Checksum;
    /// <summary>
    /// Set to 5 on header and checksum failures and to 0 on other failures. Sync reuses it to count
    /// how many pattern bytes already matched, carried over between calls.
    /// </summary>
    internal int marker;
    internal int windowBits;
    internal InflateStream blocks;
    /// <summary>
    /// One-element array given to the block decoder when a stream ends. Its first element is what
    /// the trailer checksum is compared against.
    /// </summary>
    internal long[] expectedChecksum = new long[1];
    /// <summary>
    /// When false the stream is raw: Reset starts directly at block decoding and the trailer check
    /// is skipped.
    /// </summary>
    private bool useHeader = true;

    /// <summary>
    /// Byte pattern that Sync searches the input for.
    /// </summary>
    private static byte[] syncMarker = new byte[] { 0, 0, 255, 255 };

    public Inflater()
    {
    }

    public Inflater(bool useHeader)
    {
        this.useHeader = useHeader;
    }

    internal bool GetUseHeader()
    {
        return useHeader;
    }

    internal void SetUseHeader(bool value)
    {
        useHeader = value;
    }

    /// <summary>
    /// Clears the byte counters and the message, then restarts at the header, or at block decoding
    /// for a raw stream. It also resets the block decoder without a checksum array. Init must
    /// already have set stream and blocks.
    /// </summary>
    internal int Reset()
    {
        stream.SetTotalWritten(0L);
        stream.SetTotalRead(0L);
        stream.SetLabel(null);
        mode = GetUseHeader() ? 0 : 7;
        blocks.csmd(null);
        return 0;
    }

    internal int End()
    {
        if (blocks != null)
        {
            blocks.csmf();
        }
        blocks = null;
        return 0;
    }

    /// <summary>
    /// Accepts window sizes of 8 to 15 bits only; anything outside that range releases any block
    /// decoder and throws. The block decoder gets a window of 1 &lt;&lt; bits bytes, for example
    /// 32768 for 15, and a reference back to this object only when a header is expected.
    /// </summary>
    internal int Init(CompressionStream3 source, int bits)
    {
        stream = source;
        stream.SetLabel(null);
        blocks = null;
        if (bits < 8 || bits > 15)
        {
            End();
            throw new CodecException4(StringTable.GetString(1523546432));
        }
        windowBits = bits;
        blocks = new InflateStream(source, GetUseHeader() ? this : null, 1 << bits);
        Reset();
        return 0;
    }

    /// <summary>
    /// Consumes one input byte and keeps the available count, the running total and the offset in
    /// step. Callers check first that available is not zero.
    /// </summary>
    private int NextByte()
    {
        stream.SetAvailable(stream.GetAvailable() - 1);
        stream.SetTotalRead(stream.GetTotalRead() + 1L);
        TempFileStream2 input = stream.GetStream();
        int index = stream.GetOffset();
        stream.SetOffset(index + 1);
        return input[index];
    }

    /// <summary>
    /// Runs states in a loop until input runs out, the stream ends, a dictionary is needed or an
    /// exception is thrown. A failure first switches to mode 13 with a message label and loops
    /// again, so the next pass throws with that label.
    /// </summary>
    internal int Decompress(CompressionStrategy flush)
    {
        if (stream.GetStream() == null)
        {
            throw new CodecException4(StringTable.GetString(1523546425));
        }
        // With flush value 4, a call that runs out of input reports -5 instead of 0. result starts
        // at -5, so a call that consumes no byte also reports -5.
        int flushResult = (int)flush == 4 ? -5 : 0;
        int result = -5;
        while (true)
        {
            switch (mode)
            {
                case 0:
                    if (stream.GetAvailable() == 0)
                    {
                        return result;
                    }
                    result = flushResult;
                    Header = NextByte();
                    // The low nibble of the first byte must be 8, the deflate compression method.
                    if ((Header & 15) != 8)
                    {
                        mode = 13;
                        stream.SetLabel(string.Format(StringTable.GetString(1523546397), Header));
                        marker = 5;
                        continue;
                    }
                    // The stream's window may not be larger than the one allocated. For example, a
                    // first byte of 0x78 asks for 7 + 8 = 15 bits.
                    if ((Header >> 4) + 8 > windowBits)
                    {
                        mode = 13;
                        stream.SetLabel(string.Format(StringTable.GetString(1523546593), (Header >> 4) + 8));
                        marker = 5;
                        continue;
                    }
                    mode = 1;
                    continue;
                case 1:
                {
                    if (stream.GetAvailable() == 0)
                    {
                        return result;
                    }
                    result = flushResult;
                    int flags = NextByte() & 255;
                    // Read as one big-endian 16-bit number, the two header bytes must be a
                    // multiple of 31. For example, 0x78 followed by 0x9C gives 30876, which is 31
                    // × 996.
                    if (((Header << 8) + flags) % 31 != 0)
                    {
                        mode = 13;
                        stream.SetLabel(StringTable.GetString(1523546561));
                        marker = 5;
                        continue;
                    }
                    // Bit 0x20 of the second byte means a 4-byte dictionary id follows.
                    mode = (flags & 32) == 0 ? 7 : 2;
                    continue;
                }
                case 2:
                    if (stream.GetAvailable() == 0)
                    {
                        return result;
                    }
                    result = flushResult;
                    // The id is read one byte per state, so a call can stop between any two of its
                    // bytes.
                    Checksum = ((NextByte() & 255) << 24) & -16777216;
                    mode = 3;
                    continue;
                case 3:
                    if (stream.GetAvailable() == 0)
                    {
                        return result;
                    }
                    result = flushResult;
                    Checksum += ((NextByte() & 255) << 16) & 16711680L;
                    mode = 4;
                    continue;
                case 4:
                    if (stream.GetAvailable() == 0)
                    {
                        return result;
                    }
                    result = flushResult;
                    Checksum += ((NextByte() & 255) << 8) & 65280L;
                    mode = 5;
                    continue;
                case 5:
                    if (stream.GetAvailable() == 0)
                    {
                        return result;
                    }
                    // Stores the id on the stream for SetDictionary to compare, then returns 2 and
                    // stays in mode 6 until a dictionary is supplied.
                    Checksum += NextByte() & 255L;
                    stream.checksum = Checksum;
                    mode = 6;
                    return 2;
                case 6:
                    // Calling Decompress again without supplying the dictionary fails the stream
                    // and returns -2.
                    mode = 13;
                    stream.SetLabel(StringTable.GetString(1523547616));
                    marker = 0;
                    return -2;
                case 7:
                    // The block decoder receives the pending result code. It returns -3 for
                    // corrupt data, 0 for progress and 1 after the last block; any other code goes
                    // straight back to the caller.
                    result = blocks.csme(result);
                    if (result == -3)
                    {
                        mode = 13;
                        marker = 0;
                        continue;
                    }
                    if (result == 0)
                    {
                        result = flushResult;
                    }
                    if (result != 1)
                    {
                        return result;
                    }
                    result = flushResult;
                    // Resets the block decoder with expectedChecksum, whose first element the
                    // trailer is later checked against.
                    blocks.csmd(expectedChecksum);
                    mode = GetUseHeader() ? 8 : 12;
                    continue;
                case 8:
                    if (stream.GetAvailable() == 0)
                    {
                        return result;
                    }
                    result = flushResult;
                    Checksum = ((NextByte() & 255) << 24) & -16777216;
                    mode = 9;
                    continue;
                case 9:
                    if (stream.GetAvailable() == 0)
                    {
                        return result;
                    }
                    result = flushResult;
                    Checksum += ((NextByte() & 255) << 16) & 16711680L;
                    mode = 10;
                    continue;
                case 10:
                    if (stream.GetAvailable() == 0)
                    {
                        return result;
                    }
                    result = flushResult;
                    Checksum += ((NextByte() & 255) << 8) & 65280L;
                    mode = 11;
                    continue;
                case 11:
                    if (stream.GetAvailable() == 0)
                    {
                        return result;
                    }
                    result = flushResult;
                    Checksum += NextByte() & 255L;
                    // Both sides are compared as 32-bit values, so only the low 32 bits of the
                    // assembled checksum count.
                    if ((int)expectedChecksum[0] == (int)Checksum)
                    {
                        mode = 12;
                        return 1;
                    }
                    mode = 13;
                    stream.SetLabel(StringTable.GetString(1523546532));
                    marker = 5;
                    continue;
                // Once finished, further calls keep reporting end of stream.
                case 12:
                    return 1;
                case 13:
                    throw new CodecException4(string.Format(StringTable.GetString(1523546521), stream.GetLabel()));
                default:
                    throw new CodecException4(StringTable.GetString(1523547367));
            }
        }
    }

    /// <summary>
    /// Only valid while waiting in mode 6. If the dictionary's Adler-32 does not match the id read
    /// from the header, it returns -3 and leaves the state unchanged. Otherwise the stream's
    /// running checksum is reset to the value for no data. A dictionary as long as the window or
    /// longer is cut to its last window-size-minus-one bytes: with 15 bits and 40000 bytes, length
    /// becomes 32767 and index becomes 7233.
    /// </summary>
    internal int SetDictionary(byte[] dictionary)
    {
        int index = 0;
        int length = dictionary.Length;
        if (mode != 6)
        {
            throw new CodecException4(StringTable.GetString(1523547367));
        }
        if ((int)Adler322.Compute(1L, dictionary, 0, dictionary.Length) != (int)stream.checksum)
        {
            return -3;
        }
        stream.checksum = Adler322.Compute(0L, (TempFileStream2)null, 0, 0);
        if (length >= 1 << windowBits)
        {
            length = (1 << windowBits) - 1;
            index = dictionary.Length - length;
        }
        blocks.csmg(dictionary, index, length);
        mode = 7;
        return 0;
    }

    /// <summary>
    /// Scans forward for the 0, 0, 255, 255 pattern, consuming bytes as it goes, and keeps a
    /// partial match in marker so a later call can continue it. On a full match it resets the
    /// decoder but keeps the byte totals, resumes at block decoding and returns 0. Otherwise it
    /// returns -3, or -5 when no input is available.
    /// </summary>
    internal int Sync()
    {
        if (mode != 13)
        {
            mode = 13;
            marker = 0;
        }
        int available = stream.GetAvailable();
        if (available == 0)
        {
            return -5;
        }
        int position = stream.GetOffset();
        int matched = marker;
        while (available != 0 && matched < 4)
        {
            if (stream.GetStream()[position] == syncMarker[matched])
            {
                matched++;
            }
            else if (stream.GetStream()[position] != 0)
            {
                matched = 0;
            }
            else
            {
                // A zero where 255 was expected still counts as a start. After two zeros, a third
                // zero keeps the count at 4 − 2 = 2; after 0, 0, 255, a zero restarts the count at
                // 4 − 3 = 1.
                matched = 4 - matched;
            }
            position++;
            available--;
        }
        // The totals grow by the bytes skipped, whether or not the pattern was found.
        stream.SetTotalRead(stream.GetTotalRead() + (position - stream.GetOffset()));
        stream.SetOffset(position);
        stream.SetAvailable(available);
        marker = matched;
        if (matched != 4)
        {
            return -3;
        }
        long totalRead = stream.GetTotalRead();
        long totalWritten = stream.GetTotalWritten();
        Reset();
        stream.SetTotalRead(totalRead);
        stream.SetTotalWritten(totalWritten);
        mode = 7;
        return 0;
    }

    internal int Finish(CompressionStream3 source)
    {
        return blocks.csmh();
    }
}

/// <summary>
/// Reads a WMF stream through a single BinaryStreamReader. LoadMetaImage parses the header and
/// measures the picture, and ReadRecord returns records one at a time and latches end of file.
/// </summary>
internal sealed class WmfLoader : MetaImageLoader
{
    private SelneNo.FileFormats.Wmf.Objects.WmfRecord lastRecord;
    private readonly BinaryStreamReader reader;
    private long startPosition;
    /// <summary>
    /// Set when ReadRecord stops at the end record or at a record larger than the data left;
    /// Prepare clears it.
    /// </summary>
    private bool eofReached;

    public WmfLoader(System.IO.Stream stream) : base(stream)
    {
        reader = new BinaryStreamReader(stream);
    }

    public bool IsEofReached()
    {
        return eofReached;
    }

    public void SetEofReached(bool value)
    {
        eofReached = value;
    }

    /// <summary>
    /// Reads the header, then runs the records once through a bounds renderer to measure them, and
    /// rewinds to just past the header so the records can be read again. When the renderer's
    /// GetRight flag is set and the file is not EMF+, the measured origin goes into the context.
    /// When the header gives zero width or height, the measured area replaces the context bounds
    /// and its absolute size is stored, so an area with negative width still gives a positive size.
    /// </summary>
    public override SelneNo.FileFormats.Emf.MetaImage LoadMetaImage()
    {
        BinaryStreamReader recordReader = reader;
        SelneNo.FileFormats.Wmf.WmfImage image = new SelneNo.FileFormats.Wmf.WmfImage();
        image.djxr(recordReader.GetStream());
        EmfHeader header = image.dqvd;
        // Throws when the header is not accepted. The false argument is the strictness flag that
        // CanLoadMeta takes from the load options.
        if (!recordReader.ReadFileHeader(header, false))
        {
            throw new SelneNo.CoreExceptions.ImageLoadException(StringTable.GetString(1522765508));
        }
        long position = recordReader.GetPosition();
        recordReader.ResetHandles();
        WmfBoundsRenderer bounds = new WmfBoundsRenderer(image, new EmfCanvas(header, new SelneNo.ImageOptions.VectorRasterizationOptions()));
        SelneNo.Rectangle area = bounds.MeasureBounds();
        // Measuring reads records from the shared stream, so the position just after the header is
        // restored here.
        recordReader.GetStream().Position = position;
        if (bounds.GetRight() && !header.GetIsEmfPlus())
        {
            area.Location = GraphicsConversions.ToAspose(bounds.GetStyle().GetState().cbvl());
            header.GetContext().azjs(new SelneNo.Rectangle(area.Location, header.GetContext().azjr().Size));
        }
        if (header.GetWidth() == 0 || header.GetHeight() == 0)
        {
            if (bounds.GetTop())
            {
                area.Size = GraphicsConversions.ToAspose(bounds.GetStyle().GetState().cbvh());
            }
            header.GetContext().azjo(96);
            header.GetContext().azjs(area);
            image.dqvd.GetContext().azkb(bounds.GetStyle().GetState().cbvf() == SelneNo.FileFormats.Emf.Emf.Consts.EmfMapMode.MM_TEXT && !bounds.GetRight());
            header.GetContext().azjw(new SelneNo.Size(Math.Abs(area.Width), Math.Abs(area.Height)));
        }
        return image;
    }

    /// <summary>
    /// Appends records until the end record or a failed read, then moves the stream back to where
    /// reading started.
    /// </summary>
    public void ReadAllRecords(SelneNo.FileFormats.Wmf.WmfImage image)
    {
        startPosition = reader.GetStream().Position;
        SelneNo.FileFormats.Wmf.Objects.WmfObject record = null;
        reader.ResetHandles();
        while (!(record is SelneNo.FileFormats.Wmf.Objects.WmfEof))
        {
            record = ReadRecord();
            if (record == null)
            {
                break;
            }
            image.Records.Add(record);
        }
        reader.GetStream().Position = startPosition;
    }

    public void Prepare()
    {
        reader.ResetHandles();
        SetEofReached(false);
        startPosition = reader.GetStream().Position;
    }

    public void Rewind()
    {
        reader.GetStream().Position = startPosition;
    }

    /// <summary>
    /// Returns null when the previous record was the end record, or when the record's size is more
    /// than the data left; both cases set eofReached. Otherwise a handler reads the record body,
    /// and any bytes it left unread are skipped so the next call starts at the following record.
    /// For example, if a 20-byte record's handler consumed 14 bytes counted from the record start,
    /// the stream moves 6 bytes further.
    /// </summary>
    public SelneNo.FileFormats.Wmf.Objects.WmfObject ReadRecord()
    {
        if (lastRecord != null && lastRecord.RecordType == SelneNo.FileFormats.Wmf.Consts.WmfRecordType.Eof)
        {
            SetEofReached(true);
            return null;
        }
        BinaryStreamReader recordReader = reader;
        // Marks where the record starts so the bytes consumed can be measured afterwards.
        recordReader.SetOffset(recordReader.GetPosition());
        SelneNo.FileFormats.Wmf.Objects.WmfRecord record = recordReader.ReadWmfRecord();
        long size = RecordSizeHelper.GetRecordByteSize(record);
        if (!recordReader.CanRead(size))
        {
            SetEofReached(true);
            return null;
        }
        SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject = WmfRecordRegistry.CreateRecordObject(record);
        WmfRecordFactory.CreateRecordHandler(wmfObject).pml(wmfObject, recordReader, record);
        long remaining = size - (recordReader.GetPosition() - recordReader.GetOffset());
        if (remaining != 0L)
        {
            recordReader.GetStream().Seek(remaining, SelneNo.SeekOrigin.Current);
        }
        lastRecord = record;
        return wmfObject;
    }

    /// <summary>
    /// Checks only the header. It checks strictly when data recovery is switched off, and leniently
    /// when no options are given.
    /// </summary>
    public override bool CanLoadMeta(SelneNo.LoadOptions options)
    {
        bool strict = false;
        if (options != null)
        {
            strict = options.DataRecoveryMode == SelneNo.DataRecoveryMode.None;
        }
        return reader.ReadFileHeader(null, strict);
    }
}

/// <summary>
/// Dimension entity holding three 3D points, written as the group-code triples 12/22/32, 13/23/33
/// and 14/24/34.
/// </summary>
[Label]
internal class EntityHandlerOne : CadDimensionEntity3
{
    protected CadPoint definitionPoint3;
    protected CadPoint linePoint;
    protected CadPoint originPoint;

    /// <summary>
    /// Binds each point to its three group-code attributes under the same string-table name, then
    /// marks the entity as a dimension.
    /// </summary>
    public EntityHandlerOne()
    {
        originPoint = new CadPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032);
        definitionPoint3 = new CadPoint(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033);
        linePoint = new CadPoint(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, CadEntityAttribute.Cad034);
        originPoint.SaveTo(StringTable.GetString(1522677044), this);
        definitionPoint3.SaveTo(StringTable.GetString(1522677044), this);
        linePoint.SaveTo(StringTable.GetString(1522677044), this);
        ckma(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.DIMENSION);
        SetExtensionData((CadEntityMode)1);
    }

    public CadPoint GetDefinitionPoint3()
    {
        return definitionPoint3;
    }

    public void SetDefinitionPoint3(CadPoint value)
    {
        definitionPoint3 = value;
    }

    public CadPoint GetLinePoint()
    {
        return linePoint;
    }

    public void SetLinePoint(CadPoint value)
    {
        linePoint = value;
    }

    public CadPoint GetOriginPoint()
    {
        return originPoint;
    }

    public void SetOriginPoint(CadPoint value)
    {
        originPoint = value;
    }

    public override EntityKind EntityKind
    {
        get
        {
            return (EntityKind)22;
        }
    }

    /// <summary>
    /// Copies the base fields, then the three point references when the source is of this type; any
    /// other source gets only the base fields.
    /// </summary>
    internal override void CopyFrom(CadDocumentBase source)
    {
        base.CopyFrom(source);
        EntityHandlerOne other = source as EntityHandlerOne;
        if (other != null)
        {
            originPoint = other.originPoint;
            definitionPoint3 = other.definitionPoint3;
            linePoint = other.linePoint;
        }
    }

    /// <summary>
    /// Writes the origin through WriteAttribute with the entity table, and the other two points
    /// through cmfj with codes as invariant-culture strings. Output order is 12, 22, 32, then 13,
    /// 23, 33, then 14, 24, 34.
    /// </summary>
    internal void WritePoints(CadDxfWriter writer, SelneNo.StreamContainer container)
    {
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad012, GetOriginPoint().cdav(), StringTable.GetString(1522677044));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad022, GetOriginPoint().cdax(), StringTable.GetString(1522677044));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad032, GetOriginPoint().GetZ(), StringTable.GetString(1522677044));
        writer.cmfj(container, 13.ToString(CultureInfo.InvariantCulture), GetDefinitionPoint3().cdav(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(container, 23.ToString(CultureInfo.InvariantCulture), GetDefinitionPoint3().cdax(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(container, 33.ToString(CultureInfo.InvariantCulture), GetDefinitionPoint3().GetZ(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(container, 14.ToString(CultureInfo.InvariantCulture), GetLinePoint().cdav(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(container, 24.ToString(CultureInfo.InvariantCulture), GetLinePoint().cdax(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(container, 34.ToString(CultureInfo.InvariantCulture), GetLinePoint().GetZ(), CadAcadVersion.NONE, 3, 1);
    }

    /// <summary>
    /// Writes the shared dimension data, then a string-table pair, then the points, then the
    /// extended data, in that order.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter writer, SelneNo.StreamContainer container)
    {
        WriteEntityData4(writer, container);
        writer.cmfj(container, StringTable.GetString(1522881431), StringTable.GetString(1522677044), CadAcadVersion.NONE, 3, 1);
        WritePoints(writer, container);
        writer.WriteExtendedData(container, GetHeader());
    }
}

/// <summary>
/// Returns a new placeholder object on each GetPage call.
/// </summary>
[Label]
internal sealed class DefaultFactory14 : IPageSource
{
    public DefaultFactory14()
    {
    }

    public CadEntity8 GetPage()
    {
        return new CadPlaceholderObject();
    }
}

/// <summary>
/// Handles the SetDIBitsToDevice record. Only in measure mode does it report a rectangle, built
/// from the destination position and the record's width and height, to the settings; otherwise it
/// does nothing. Any other record type throws ArgumentException naming both types.
/// </summary>
internal sealed class SetDibToDevHandler : WmfObjectHandler
{
    public SetDibToDevHandler()
    {
    }

    public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, bool measure, IBorderSettings settings)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfSetDibToDev record = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfSetDibToDev;
        if (record == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        }
        if (measure)
        {
            settings.SetArea(new SelneNo.Rectangle(record.DestPos.X, record.DestPos.Y, record.Width, record.Height));
        }
    }
}

[Label]
internal sealed class DwgHandler : ImageLoaderBase
{
    public DwgHandler()
    {
    }

    /// <summary>
    /// Reads 8 bytes from the current position and compares them, as two big-endian 32-bit values,
    /// with fixed constants. Reading fewer than 8 bytes gives false.
    /// </summary>
    public bool Recognize(SelneNo.StreamContainer container, int length)
    {
        bool recognized = false;
        byte[] signature = new byte[8];
        if (container.Read(signature) == 8)
        {
            int first = BigEndianConverter.ReadBigEndianInt32(signature, 0);
            int second = BigEndianConverter.ReadBigEndianInt32(signature, 4);
            recognized = first == 943868237 && second == 1885890156;
        }
        return recognized;
    }

    /// <summary>
    /// Skips the 8-byte signature, then reads a big-endian 32-bit length and rejects it if negative
    /// or past the end. For example, at position 12 in a 50-byte container a length of 39 throws,
    /// while 38 fits. The 16-bit kind is read ahead, then the stream goes back to just after the
    /// length, so data starts with the kind bytes. Kind 2 or 3 selects the record type; any other
    /// kind throws NotSupportedException.
    /// </summary>
    public ImageHeaderBase Parse(SelneNo.StreamContainer container, int length)
    {
        container.Seek(8L, SelneNo.SeekOrigin.Begin);
        int dataLength = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(container, 4L), 0);
        long position = container.Position;
        if (dataLength < 0 || dataLength > container.Length - position)
        {
            throw new SelneNo.CoreExceptions.ImageLoadException("Color profile data length exceeds the available data.");
        }
        short kind = BigEndianConverter.ReadBigEndianInt16(PsdStrings.ReadBytes(container, 2L), 0);
        container.Seek(position, SelneNo.SeekOrigin.Begin);
        byte[] data = PsdStrings.ReadBytes(container, dataLength);
        ImageOptionsBase3 result;
        switch (kind)
        {
            case 2:
                result = new PsdLabColorResource(data);
                break;
            case 3:
                result = new PelviliaColorRecord(data);
                break;
            default:
                throw new NotSupportedException(StringTable.GetString(1522743424));
        }
        return result;
    }
}

/// <summary>
/// Creates a short-typed TIFF tag for whatever tag id it is given.
/// </summary>
internal sealed class TiffShortTagCreator : SelneNo.FileFormats.Tiff.InstanceFactory.ITiffTagCreator
{
    public TiffShortTagCreator()
    {
    }

    public SelneNo.FileFormats.Tiff.TiffDataType CreateInstance(ushort tagId)
    {
        return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType(tagId);
    }
}

internal sealed class EmfRecordWriterHelper : EmfRecordHandler2
{
    public EmfRecordWriterHelper()
    {
    }

    /// <summary>
    /// Reads the body of an EMF end-of-file record: entry count, entry offset, any palette entries
    /// found at that offset from the record start, and finally the size field after aligning to 4
    /// bytes. The record start is 8 bytes back because the type and size fields were read before
    /// this call.
    /// </summary>
    public override bool TryRead(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        long recordStart = reader.BaseStream.Position - 8L;
        SelneNo.FileFormats.Emf.Emf.Records.EmfEof eof = new SelneNo.FileFormats.Emf.Emf.Records.EmfEof(record);
        int entryCount = reader.ReadInt32();
        int entryOffset = reader.ReadInt32();
        if (entryCount > 0)
        {
            reader.BaseStream.Seek(recordStart + entryOffset, System.IO.SeekOrigin.Begin);
            eof.PaletteArgb32Entries = EmfLogPaletteSerializer.ReadArgbEntries(reader, entryCount);
        }
        BinaryHelpers.AlignReader(reader, 4);
        eof.SizeLast = reader.ReadInt32();
        record = eof;
        return true;
    }

    /// <summary>
    /// Writes only end records without a palette: count and offset as zero, then SizeLast. A record
    /// with palette entries makes it throw NotSupportedException.
    /// </summary>
    public override void Write(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfEof eof = record as SelneNo.FileFormats.Emf.Emf.Records.EmfEof;
        if (eof.PaletteArgb32Entries != null)
        {
            throw new NotSupportedException();
        }
        writer.Write(0);
        writer.Write(0);
        writer.Write(eof.SizeLast);
    }
}

/// <summary>
/// Holds the settings for one serialized member, mostly plain get/set pairs. Setting the name works
/// out once whether it needs escaping, and the value can fall back to a default for the declaring
/// type that is computed only when first asked for.
/// </summary>
internal sealed class MemberDescriptor
{
    /// <summary>
    /// While unset, GetScale returns the type's default value; HasScale tells these two cases
    /// apart.
    /// </summary>
    internal kdm? scale;
    /// <summary>
    /// Becomes true only through SetValue, even when the value set is null.
    /// </summary>
    internal bool hasValue;
    private object value;
    /// <summary>
    /// Whether value holds a default already computed for declaringType; cleared when the type
    /// changes.
    /// </summary>
    private bool defaultResolved;
    private string name;
    internal bool skipEscaping;
    private Type declaringType;
    private BaseDescriptor converter;
    private Type targetType;
    private int? maxLength;
    private string format;
    private dnq formatter;
    private IAttributeProvider validator;
    private JsonConverterBase binder;
    private bool required;
    private bool readOnly;
    private bool hidden;
    private bool serializable;
    private bool? isVisible;
    private InclusionMode? horizontalAlign;
    private TypeNameMode? verticalAlign;
    private ResampleMode? displayMode;
    private ReferenceMode? borderStyle;
    private CompressionMode5? sortOrder;
    private Predicate<object> include;
    private Predicate<object> exclude;
    private Predicate<object> skip;
    private PairCallback<object, object> transform;
    private JsonConverterBase cachedBinder;
    private bool? isCached;
    private CompressionMode5? cacheMode;
    private ResampleMode? cacheScope;

    public MemberDescriptor()
    {
    }

    internal BaseDescriptor GetConverter()
    {
        return converter;
    }

    internal void SetConverter(BaseDescriptor value)
    {
        converter = value;
    }

    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// Checks the name against the strict escaping table once, here, so WriteTo does not have to
    /// check it again.
    /// </summary>
    public void SetName(string value)
    {
        name = value;
        skipEscaping = !JsonStringEscaper.NeedsEscaping(name, JsonStringEscaper.StrictTable);
    }

    public Type GetTargetType()
    {
        return targetType;
    }

    public void SetTargetType(Type value)
    {
        targetType = value;
    }

    public int? GetMaxLength()
    {
        return maxLength;
    }

    public void SetMaxLength(int? value)
    {
        maxLength = value;
    }

    public string GetFormat()
    {
        return format;
    }

    public void SetFormat(string value)
    {
        format = value;
    }

    public dnq GetFormatter()
    {
        return formatter;
    }

    public void SetFormatter(dnq value)
    {
        formatter = value;
    }

    public IAttributeProvider GetValidator()
    {
        return validator;
    }

    public void SetValidator(IAttributeProvider value)
    {
        validator = value;
    }

    public Type GetDeclaringType()
    {
        return declaringType;
    }

    /// <summary>
    /// Only a different type instance clears the cached default; setting the same instance again
    /// keeps it.
    /// </summary>
    public void SetDeclaringType(Type value)
    {
        if (!ReferenceEquals(declaringType, value))
        {
            declaringType = value;
            defaultResolved = false;
        }
    }

    public JsonConverterBase GetBinder()
    {
        return binder;
    }

    public void SetBinder(JsonConverterBase value)
    {
        binder = value;
    }

    /// <summary>
    /// The default binder is the same field as binder, so setting either one changes both.
    /// </summary>
    public JsonConverterBase GetDefaultBinder()
    {
        return GetBinder();
    }

    public void SetDefaultBinder(JsonConverterBase value)
    {
        SetBinder(value);
    }

    public bool IsRequired()
    {
        return required;
    }

    public void SetRequired(bool value)
    {
        required = value;
    }

    public bool IsReadOnly()
    {
        return readOnly;
    }

    public void SetReadOnly(bool value)
    {
        readOnly = value;
    }

    public bool IsHidden()
    {
        return hidden;
    }

    public void SetHidden(bool value)
    {
        hidden = value;
    }

    public bool IsSerializable()
    {
        return serializable;
    }

    public void SetSerializable(bool value)
    {
        serializable = value;
    }

    /// <summary>
    /// Returns only a value set through SetValue. A default filled in by GetResolvedValue is not
    /// returned here.
    /// </summary>
    public object GetValue()
    {
        if (!hasValue)
        {
            return null;
        }
        return value;
    }

    public void SetValue(object newValue)
    {
        hasValue = true;
        value = newValue;
    }

    /// <summary>
    /// Returns null when there is no declaring type. Otherwise a value set through SetValue wins;
    /// if there is none, the default for the declaring type is computed once and kept in value
    /// until the type changes.
    /// </summary>
    internal object GetResolvedValue()
    {
        if (declaringType == null)
        {
            return null;
        }
        if (!hasValue && !defaultResolved)
        {
            value = TypeHelper.djkj(declaringType);
            defaultResolved = true;
        }
        return value;
    }

    public kdm GetScale()
    {
        return scale.GetValueOrDefault();
    }

    public void SetScale(kdm value)
    {
        scale = value;
    }

    public bool HasScale()
    {
        return scale.HasValue;
    }

    public bool? GetIsVisible()
    {
        return isVisible;
    }

    public void SetIsVisible(bool? value)
    {
        isVisible = value;
    }

    public InclusionMode? GetHorizontalAlign()
    {
        return horizontalAlign;
    }

    public void SetHorizontalAlign(InclusionMode? value)
    {
        horizontalAlign = value;
    }

    public TypeNameMode? GetVerticalAlign()
    {
        return verticalAlign;
    }

    public void SetVerticalAlign(TypeNameMode? value)
    {
        verticalAlign = value;
    }

    public ResampleMode? GetDisplayMode()
    {
        return displayMode;
    }

    public void SetDisplayMode(ResampleMode? value)
    {
        displayMode = value;
    }

    public ReferenceMode? GetBorderStyle()
    {
        return borderStyle;
    }

    public void SetBorderStyle(ReferenceMode? value)
    {
        borderStyle = value;
    }

    public CompressionMode5? GetSortOrder()
    {
        return sortOrder;
    }

    public void SetSortOrder(CompressionMode5? value)
    {
        sortOrder = value;
    }

    public Predicate<object> Include
    {
        get { return include; }
        set { include = value; }
    }

    public Predicate<object> Exclude
    {
        get { return exclude; }
        set { exclude = value; }
    }

    public Predicate<object> Skip
    {
        get { return skip; }
        set { skip = value; }
    }

    public PairCallback<object, object> Transform
    {
        get { return transform; }
        set { transform = value; }
    }

    public override string ToString()
    {
        return GetName() ?? string.Empty;
    }

    public JsonConverterBase GetCachedBinder()
    {
        return cachedBinder;
    }

    public void SetCachedBinder(JsonConverterBase value)
    {
        cachedBinder = value;
    }

    public bool? GetIsCached()
    {
        return isCached;
    }

    public void SetIsCached(bool? value)
    {
        isCached = value;
    }

    public CompressionMode5? GetCacheMode()
    {
        return cacheMode;
    }

    public void SetCacheMode(CompressionMode5? value)
    {
        cacheMode = value;
    }

    public ResampleMode? GetCacheScope()
    {
        return cacheScope;
    }

    public void SetCacheScope(ResampleMode? value)
    {
        cacheScope = value;
    }

    /// <summary>
    /// Uses the flag worked out in SetName to choose the call that writes the name as it is when it
    /// needs no escaping.
    /// </summary>
    internal void WriteTo(JsonWriter writer)
    {
        string memberName = GetName();
        if (skipEscaping)
        {
            writer.appp(memberName, false);
            return;
        }
        writer.appp(memberName);
    }
}
