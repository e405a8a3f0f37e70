/*
 * Reads typed fields from a BitBuffer, keeping a single read position in the position field. Each
 * read builds a codec at the current position, takes one value, then copies the codec's end offset
 * back into position, so consecutive calls consume the buffer in sequence and must match the order
 * in which the fields were stored. Codecs for extrusion, thickness, colors and extended data come
 * from DwgObjectReaderFactory, chosen by the encoding document. Color reads share the color and
 * colorIndex state, and ReadText leaves its truncation result in isTruncated for the caller to
 * check.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadObjects;
using System;

internal class BitStreamReader : HandlerBase
{
    /// <summary>
    /// Current index into stream; every read starts here and leaves it just past what it consumed,
    /// and ReadBit advances it by exactly one per bit.
    /// </summary>
    protected long position;

    private BitBuffer stream;
    /// <summary>
    /// Writer built from the same document as encoding; WriteText forwards strings to it rather
    /// than touching the input stream.
    /// </summary>
    internal readonly CadObjectWriter reader;
    private DimensionData encoding;
    /// <summary>
    /// Only read here through GetColor; it is handed, together with colorIndex, to each CmColor
    /// codec.
    /// </summary>
    private CompressedDataBuffer color;
    /// <summary>
    /// Replaced after each CmColor read by the codec's GetDataLength, so the next color read starts
    /// from the previous read's result.
    /// </summary>
    private int colorIndex;
    private RecordAccessor handle;
    /// <summary>
    /// Written only by ReadText: reset to false on each call, set true when the decoded string's
    /// length differs from the codec's level.
    /// </summary>
    private bool isTruncated;

    public BitStreamReader(DimensionData document)
    {
        this.encoding = document;
        this.reader = new CadObjectWriter(document);
        return;
    }

    /// <summary>
    /// Chains to the document constructor and then starts reading at startPosition in buffer;
    /// startPosition is taken as is, with no check against the buffer's size.
    /// </summary>
    public BitStreamReader(long startPosition, BitBuffer buffer, DimensionData document)
        : this(document)
    {
        this.SetPosition(startPosition);
        this.stream = buffer;
        this.encoding = document;
        this.reader = new CadObjectWriter(document);
        return;
    }

    protected CompressedDataBuffer GetColor() => color;
    protected void SetColor(CompressedDataBuffer value) => color = value;

    protected int GetColorIndex() => colorIndex;
    protected void SetColorIndex(int value) => colorIndex = value;

    protected RecordAccessor GetHandle() => handle;
    protected void SetHandle(RecordAccessor value) => handle = value;
    public long GetPosition() => position;
    public void SetPosition(long value) => position = value;
    public BitBuffer GetStream() => stream;
    public void SetStream(BitBuffer value) => stream = value;
    public DimensionData GetEncoding() => encoding;
    public void SetEncoding(DimensionData value) => encoding = value;
    public bool GetIsTruncated() => isTruncated;
    public void SetIsTruncated(bool value) => isTruncated = value;

    /// <summary>
    /// Shows the pattern used by almost every reader below: the codec starts at GetPosition(), and
    /// its GetOffset() after the read becomes the new position; without that copy-back the next
    /// call would parse the same bits again.
    /// </summary>
    internal byte ReadByteField()
    {
        var variable = new nat(this.stream, this.GetPosition());
        byte result = variable.cqhb();
        this.position = variable.GetOffset();
        return result;
    }

    internal double ReadDoubleField()
    {
        var variable = new DoubleBitCodec(this.stream, this.GetPosition());
        double result = variable.ReadDouble();
        this.position = variable.GetOffset();
        return result;
    }

    /// <summary>
    /// Post-increment read: with position 5 it returns bit 5 and leaves position at 6.
    /// </summary>
    internal virtual bool ReadBit()
    {
        var bits = this.stream;
        long current = this.position;
        this.position = current + 1L;
        return bits[current];
    }

    /// <summary>
    /// Z values whose magnitude exceeds the largest single-precision value are replaced by 0; for
    /// example Z = 1e39 becomes 0 while Z = -5 is kept. X and Y are copied unchecked, and a NaN Z
    /// passes through because the comparison is false for NaN.
    /// </summary>
    internal void Read3DPointInto(Cad3DPoint target)
    {
        var variable = new BoundsBuilder(this.stream, this.GetPosition());
        ScalarValue2 point = variable.BuildBounds();
        this.position = variable.GetOffset();

        target.X = point.GetX();
        target.Y = point.GetY();
        target.Z = point.GetValue();

        if (Math.Abs(target.Z) > 3.4028234663852886E+38d)
            target.Z = 0.0d;
        return;
    }

    /// <summary>
    /// Same codec as Read3DPointInto, but the point is returned as read, with no limit applied to
    /// Z.
    /// </summary>
    internal ScalarValue2 Read3DPoint()
    {
        var builder = new BoundsBuilder(this.stream, this.GetPosition());
        ScalarValue2 result = builder.BuildBounds();
        this.position = builder.GetOffset();
        return result;
    }

    /// <summary>
    /// Reads X then Y as two consecutive raw doubles from one accessor, so the second read
    /// continues where the first ended.
    /// </summary>
    protected CoordinatePair3 ReadPoint2DValue()
    {
        var point = new CoordinatePair3();
        var accessor = new BinaryDoubleAccessor(this.stream, this.GetPosition());
        point.SetX(accessor.ReadDouble());
        point.SetY(accessor.ReadDouble());
        this.position = accessor.GetOffset();
        return point;
    }

    protected void ReadPoint2DInto(Cad2DPoint target)
    {
        var accessor = new BinaryDoubleAccessor(this.stream, this.GetPosition());
        target.X = accessor.ReadDouble();
        target.Y = accessor.ReadDouble();
        this.position = accessor.GetOffset();
        return;
    }

    /// <summary>
    /// Three raw doubles in X, Y, Z order; Z goes into the value slot that GetValue returns
    /// elsewhere.
    /// </summary>
    protected ScalarValue2 ReadPoint3DValue()
    {
        var point = new ScalarValue2();
        var accessor = new BinaryDoubleAccessor(this.stream, this.GetPosition());
        point.SetX(accessor.ReadDouble());
        point.SetY(accessor.ReadDouble());
        point.SetValue(accessor.ReadDouble());

        this.position = accessor.GetOffset();
        return point;
    }

    protected void ReadPoint3DInto(Cad3DPoint target)
    {
        var accessor = new BinaryDoubleAccessor(this.stream, this.GetPosition());
        target.X = accessor.ReadDouble();
        target.Y = accessor.ReadDouble();
        target.Z = accessor.ReadDouble();
        this.position = accessor.GetOffset();
        return;
    }

    /// <summary>
    /// Takes X and Y from the pair returned by the codec's ReadHandle call.
    /// </summary>
    protected void ReadDoubleBitPoint2D(Cad2DPoint target)
    {
        var variable = new CadPointSerializer(this.stream, this.GetPosition());
        var pair = variable.ReadHandle();
        target.X = pair.GetX();
        target.Y = pair.GetY();
        this.position = variable.GetOffset();
        return;
    }

    /// <summary>
    /// defaultValue is handed to the codec together with the position; how it is used is up to
    /// PackedDoubleCodec.
    /// </summary>
    protected double ReadThickness(double defaultValue)
    {
        var variable = new PackedDoubleCodec(this.stream, this.GetPosition(), defaultValue);
        double result = variable.ReadDouble();
        this.position = variable.GetOffset();
        return result;
    }

    /// <summary>
    /// The position advances even when the codec yields null, and in that case target keeps its
    /// previous coordinates.
    /// </summary>
    protected void ReadBitExtrusion(Cad3DPoint target)
    {
        var variable = DwgObjectReaderFactory.CreateFactory(this.GetEncoding()).CreateBitExtrusion(stream, GetPosition());
        ScalarValue2 point = variable.ReadPoint();

        position = variable.GetOffset();

        if (point != null)
        {
            target.X = point.GetX();
            target.Y = point.GetY();
            target.Z = point.GetValue();
        }
    }

    internal virtual int ReadInt()
    {
        var variable = new BitStreamCodec(this.stream, this.GetPosition());
        int result = variable.ReadVarInt();
        this.position = variable.GetOffset();
        return result;
    }

    internal virtual long ReadLong()
    {
        var variable = new CompressedBitStream(this.stream, this.GetPosition());
        long result = variable.ReadCompressedLong();
        this.position = variable.GetOffset();
        return result;
    }

    /// <summary>
    /// Passes the current color and colorIndex to the codec, then stores its GetDataLength as the
    /// new colorIndex; the returned value is the codec's flags.
    /// </summary>
    internal virtual short ReadColorIndex()
    {
        var variable = DwgObjectReaderFactory.CreateFactory(GetEncoding()).CreateCmColor(this.stream, this.GetPosition(), this.GetColor(), this.GetColorIndex(), this.GetEncoding());
        short result = variable.ReadFlags();
        this.position = variable.GetOffset();
        this.SetColorIndex(variable.GetDataLength());
        return result;
    }

    /// <summary>
    /// Same read as ReadColorIndex, but the flags are discarded and the codec itself is returned so
    /// callers can inspect the full color.
    /// </summary>
    internal ExtendedRecord4 ReadCmColor()
    {
        var variable = DwgObjectReaderFactory.CreateFactory(GetEncoding()).CreateCmColor(this.stream, this.GetPosition(), this.GetColor(), this.GetColorIndex(), this.GetEncoding());
        variable.ReadFlags();
        this.position = variable.GetOffset();
        this.SetColorIndex(variable.GetDataLength());
        return variable;
    }

    protected int ReadEncColor()
    {
        var variable = DwgObjectReaderFactory.CreateFactory(this.GetEncoding()).CreateEncColor(this.stream, this.GetPosition());
        int result = variable.ReadValue();
        this.position = variable.GetOffset();
        return result;
    }

    /// <summary>
    /// Returns the codec object instead of its value, after advancing position past the encoded
    /// color.
    /// </summary>
    internal ObjectState ReadEncColorValue()
    {
        var variable = DwgObjectReaderFactory.CreateFactory(this.GetEncoding()).CreateEncColor(this.stream, this.GetPosition());
        variable.ReadValue();
        this.position = variable.GetOffset();
        return variable;
    }

    internal virtual short ReadShort()
    {
        var variable = new CompactShortCodec(this.stream, this.GetPosition());
        short result = variable.ReadCompactShort();
        this.position = variable.GetOffset();
        return result;
    }

    protected short ReadShortField()
    {
        var variable = new BitShortCodec(this.stream, this.GetPosition());
        short result = variable.ReadCompressedShort();
        this.position = variable.GetOffset();
        return result;
    }

    protected double ReadBitThickness()
    {
        var variable = DwgObjectReaderFactory.CreateFactory(GetEncoding()).CreateBitThickness(this.stream, this.GetPosition());
        double result = variable.ReadValue();
        this.position = variable.GetOffset();
        return result;
    }

    internal byte ReadByteValue()
    {
        var variable = new BitStream2(this.stream, this.GetPosition());
        byte result = variable.ReadBitByte();
        this.position = variable.GetOffset();
        return result;
    }

    /// <summary>
    /// Uses the instance encoding. Example: if the codec reports level 10 but the string has 8
    /// characters, isTruncated ends true; a later ReadText call resets it.
    /// </summary>
    internal virtual string ReadText()
    {
        var variable = new StringRecord(this.stream, this.GetPosition(), this.encoding);
        string result = variable.ReadString();
        this.SetIsTruncated(false);
        if (variable.GetLevel() != result.Length)
            this.SetIsTruncated(true);

        this.position = variable.GetOffset();
        return result;
    }

    internal virtual void WriteText(string text)
        => this.reader.WriteString(text);

    /// <summary>
    /// Decodes with the given document instead of the instance encoding and leaves isTruncated
    /// untouched.
    /// </summary>
    protected string ReadTextWithEncoding(DimensionData document)
    {
        var variable = new StringRecord(this.stream, this.GetPosition(), document);
        string result = variable.ReadString();
        this.position = variable.GetOffset();
        return result;
    }

    /// <summary>
    /// Variant that takes a code page directly rather than a document.
    /// </summary>
    protected string ReadTextWithCodePage(CodePages codePage)
    {
        var variable = new StringRecord(this.stream, this.GetPosition(), codePage);
        string result = variable.ReadString();
        this.position = variable.GetOffset();
        return result;
    }

    /// <summary>
    /// Uses TextRecord6 with CodePages.Default, ignoring both the instance encoding and any
    /// document.
    /// </summary>
    protected string ReadDefaultText()
    {
        var variable = new TextRecord6(this.stream, this.GetPosition(), CodePages.Default);
        string result = variable.ReadString();
        this.position = variable.GetOffset();
        return result;
    }

    protected double ReadDouble()
    {
        var variable = new BinaryDoubleAccessor(this.stream, this.GetPosition());
        double result = variable.ReadDouble();
        this.position = variable.GetOffset();
        return result;
    }

    internal virtual int ReadCount()
    {
        var variable = new HandleStreamReader2(this.stream, this.GetPosition());
        int result = variable.ReadValue();
        this.position = variable.GetOffset();
        return result;
    }

    protected virtual short ReadShortFromHandle()
    {
        var variable = new ShortStreamAccessor(this.GetStream(), this.GetPosition());
        short result = variable.ReadShort();
        this.position = variable.GetOffset();
        return result;
    }

    /// <summary>
    /// The value returned by ReadValue is discarded; the result is the entry info the codec holds
    /// after reading.
    /// </summary>
    internal virtual HandleEntry ReadObjectRef()
    {
        var variable = new PackedIntegerCodec2(this.stream, this.GetPosition());
        variable.ReadValue();
        this.position = variable.GetOffset();
        return variable.GetEntryInfo();
    }

    /// <summary>
    /// Same shape as ReadObjectRef, but decoded with VariableLengthReader.
    /// </summary>
    internal virtual HandleEntry ReadObjectRefAlt()
    {
        var variable = new VariableLengthReader(this.stream, this.GetPosition());
        variable.ReadValue();
        this.position = variable.GetOffset();
        return variable.GetEntryInfo();
    }

    protected void ReadExtendedData(CadXdataContainer container)
    {
        var variable = DwgObjectReaderFactory.CreateFactory(this.GetEncoding()).CreateExtendedObjectReader(this.stream, this.position, container, this.encoding);
        variable.ReadXdata();
        this.position = variable.GetOffset();
        return;
    }

    /// <summary>
    /// offsets reach the reader only when the factory returns a TypedValueReader2, and they are set
    /// before ReadXdata runs; any other reader reads the xdata without them.
    /// </summary>
    protected void ReadExtendedDataWithFilter(CadXdataContainer container, SegmentOffsets offsets)
    {
        var variable1 = DwgObjectReaderFactory.CreateFactory(this.GetEncoding()).CreateExtendedObjectReader(this.stream, this.position, container, this.encoding);
        var variable2 = variable1 as TypedValueReader2;

        if (variable2 != null)
            variable2.SetLayers(offsets);

        variable1.ReadXdata();
        this.position = variable1.GetOffset();
        return;
    }

    protected int ReadIntValue()
    {
        var variable = new BitCodec(this.stream, this.position);
        int result = variable.ReadValue();
        this.position = variable.GetOffset();
        return result;
    }

    /// <summary>
    /// This codec reports its end through GetPosition rather than GetOffset; false is passed to it
    /// as given.
    /// </summary>
    protected long ReadLongValue()
    {
        var variable = new PackedIntegerCodec(this.stream, this.position, false);
        long result = variable.ReadValue();
        this.position = variable.GetPosition();
        return result;
    }

    /// <summary>
    /// The string length comes from the caller rather than the stream, and the end is taken from
    /// GetBitPosition.
    /// </summary>
    protected string ReadStringWithLength(DimensionData document, int length)
    {
        var variable = new EncodedString2(this.stream, this.position, length, document);
        string result = variable.ReadString();
        this.position = variable.GetBitPosition();
        return result;
    }

    /// <summary>
    /// Here the end position comes from StringField.GetPosition.
    /// </summary>
    protected string ReadStringValue(DimensionData document)
    {
        var variable = new StringField(this.stream, this.position, document);
        string result = variable.ReadString();
        this.position = variable.GetPosition();
        return result;
    }
}
