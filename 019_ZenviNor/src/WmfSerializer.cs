/*
 * Turns records and raster data into output and back through small overrides of format base
 * classes. RecordBlockWriter is the main path: for each record it writes the shared header, then
 * hands the body to the handler registered for the record's tag, then checks the stream position
 * against the record's declared size. MonochromeDecoder builds a 256-entry lookup table from a
 * two-colour palette pair once in its constructor, and every later pixel read copies colours out
 * of that table. The other types mostly cast their input to a concrete record type or run one
 * setup call before delegating to the base class.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class ValueSerializer2 : SizedRecordWriter3
{
    /// <summary>
    /// Casts to ByteBuffer2, so any other record type throws InvalidCastException, and writes its
    /// bytes with no length prefix.
    /// </summary>
    protected override bool WriteRecord(RecordBase3 wmfObject, BinaryWriter writer)
    {
        ByteBuffer2 data = (ByteBuffer2)wmfObject;
        writer.Write(data.Data());
        return true;
    }
}

internal sealed class ResultFormatter : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        // The shape must be a ShortTag; its value is the handle selected on the device context.
        ShortTag tag = (ShortTag)shape;
        context.SelectHandle(tag.GetValue());
        return RenderResult2.Done();
    }
}

internal sealed class StreamWrapper : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        // Reads nothing from the stream: the caller's header is replaced by an AntiAliasSetting
        // built from it, which is why it is passed by ref.
        AntiAliasSetting wrapped = new AntiAliasSetting(header);
        header = wrapped;
        return true;
    }
}

/// <summary>
/// Writes <see cref="PacketHeader3"/>s to <see cref="Stream"/>
/// </summary>
internal sealed class RecordBlockWriter
{
    private readonly Stream stream;

    internal RecordBlockWriter(Stream stream)
    {
        this.stream = stream;
    }

    /// <summary>
    /// Writes records array to stream
    /// </summary>
    /// <param name="wmfRecords">Records array</param>
    internal void WriteRecords(PacketHeader3[] wmfRecords)
    {
        foreach (PacketHeader3 record in wmfRecords)
        {
            // Taken before the header is written, so the declared Size() must cover header plus
            // body.
            long beginRecord = this.stream.Position;

            ValueSerializer3.WriteHeader(record, this.stream);

            ValueSerializer3 recordInWmf = HandlerRegistry6.GetHandler(record.Tag());
            recordInWmf.Write2(record, this.stream);

            int bytesWrote = (int)(this.stream.Position - beginRecord);
            int remainedBytes = record.Size() - bytesWrote;
            // A short body leaves a gap by seeking, e.g. Size 20 with 14 bytes written skips 6,
            // while an overrun throws instead of being truncated.
            if (remainedBytes > 0)
                this.stream.Seek(remainedBytes, SeekOrigin.Current);
            else if (remainedBytes < 0) throw new CorruptDataException("Record size exceeded while writing");
        }
    }
}

/// <summary>
/// Being a struct, a copy returned from a property or passed by value is changed by the setters
/// without affecting the original.
/// </summary>
internal struct ComponentSet
{
    private Canvas2 primary;
    private ImageCompression secondary;
    private ParamCollection tertiary;

    public Canvas2 GetPrimary()
    {
        return this.primary;
    }

    public void SetPrimary(Canvas2 value)
    {
        this.primary = value;
    }

    public ImageCompression GetSecondary()
    {
        return this.secondary;
    }

    public void SetSecondary(ImageCompression value)
    {
        this.secondary = value;
    }

    public ParamCollection GetTertiary()
    {
        return this.tertiary;
    }

    public void SetTertiary(ParamCollection value)
    {
        this.tertiary = value;
    }
}

internal abstract class KindBase : PlotDocument
{
    internal abstract OperationCode GetKind();
    /// <summary>
    /// The format name is the enum member name of GetKind(); Enum.GetName returns null for a value
    /// with no named member.
    /// </summary>
    internal override string GetFormatName() => Enum.GetName(typeof(OperationCode), this.GetKind());
    internal override PlotParserBase InternalData => new PltStreamParser();
}

internal sealed class FixedValueProvider2 : ItemKindBase
{
    internal override double InternalY => 309;
}

internal sealed class TiffTileReader2 : TiledImageRenderer
{
    private readonly IRegionFiller bufferManager;

    public TiffTileReader2(TiffStreamReader streamReader, IRegionFiller bufferManager, long imageDataOffset,  TiffTagSet forDecoding) : base(streamReader, imageDataOffset, forDecoding)
    {
        this.bufferManager = bufferManager;
    }

    protected override void SetLineBytes(JpegImageWriter line, Rectangle tile)
    {
        line.Draw(tile, this.bufferManager);
    }
}

/// <summary>
/// Represents 1bpp, bilevel Tiff decoder.
/// </summary>
internal sealed class MonochromeDecoder
{
    /// <summary>
    /// Read by bit index 0 to 7 when the lookup table is built.
    /// </summary>
    private static readonly byte[] bitMasks;

    /// <summary>
    /// One row per byte value, holding the colour for each of its 8 bit positions.
    /// </summary>
    private readonly int[][] lookupTable;
    private readonly byte[] buffer;
    private readonly int width;

    public MonochromeDecoder(byte bitsPerPixel, byte[] buffer, Rectangle rect, IColorPalette palette)
    {
        // An empty buffer is rejected with the same exception as a null one.
        if (buffer == null || buffer.Length == 0)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923418157));
        }

        int[] color = GetColorFromPalette(bitsPerPixel, palette);
        this.lookupTable = ConvertBytesTo1BitArrayLookupTable(color);

        this.buffer = buffer;
        this.width = rect.Width;
    }

    public int GetPixel(int x, int y)
    {
        // Each call allocates a 1x1 pixel array, so reading many single pixels is slower than one
        // ReadPixels call.
        return this.ReadPixels(new Rectangle(x, y, 1, 1))[0];
    }

    public int[] ReadPixels(Rectangle rect)
    {
        int rowLength = rect.Right - rect.Left;
        int rowStride = rect.Width;
        int[] pixels = new int[rect.Width * rect.Height];
        int rowStart = 0;

        for (int y = rect.Top; y < rect.Bottom; y++)
        {
            int targetIndex = rowStart;
            // Rows are packed bit by bit with no byte padding: with width 10, Left 3 and y 1 the
            // position is 13, so reading starts at byte 1, bit 5, taking at most 3 bits from that
            // byte before going on to whole bytes.
            int bitPosition = rect.Left + y * this.width;
            int bitInByte = bitPosition % 8;
            int remaining = rowLength;
            int count = Math.Min(8 - bitInByte, remaining);
            int byteIndex = bitPosition / 8;

            while (count > 0)
            {
                // Copies the colours for up to 8 bits of this byte straight from its precomputed
                // table row.
                Array.Copy(this.lookupTable[this.buffer[byteIndex]], bitInByte, pixels, targetIndex, count);
                targetIndex += count;
                remaining -= count;
                bitInByte = 0;
                byteIndex++;
                count = Math.Min(8, remaining);
            }

            rowStart += rowStride;
        }

        return pixels;
    }

    private static int[] GetColorFromPalette(byte alpha, IColorPalette palette)
    {
        // The first argument goes into the alpha byte of both colours, and only their RGB parts
        // come from ArgbColors.
        int white = (alpha << 24) | (ArgbColors.GetWhiteArgb() & 0xFFFFFF);
        int black = (alpha << 24) | (ArgbColors.GetBlackArgb() & 0xFFFFFF);

        if (palette != null && palette.EntriesCount != 0)
        {
            // With a palette, each colour is replaced by its nearest palette entry, so both can
            // end up as the same entry.
            white = palette.GetArgb32Color(palette.GetNearestColorIndex(white));
            black = palette.GetArgb32Color(palette.GetNearestColorIndex(black));
        }

        // Equal colours would make every pixel look the same, so the decoder refuses such a
        // palette.
        if (white == black)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923418152), ResourceStrings2.GetString(-923418217));
        }

        return new int[] { white, black };
    }

    private static int[][] ConvertBytesTo1BitArrayLookupTable(int[] colors)
    {
        int[][] table = new int[256][];
        for (int value = 0; value < 256; value++)
        {
            table[value] = new int[8];
            for (int bit = 0; bit < 8; bit++)
            {
                // colors has two entries, so the masked and shifted value must be 0 or 1.
                table[value][bit] = colors[(value & bitMasks[bit]) >> bit];
            }
        }

        return table;
    }
}

internal sealed class SectionProcessor : ToleranceObjectHandler
{
    public override void ReadBody()
    {
        // The buffer is cleared first so data from an earlier read does not carry into this body.
        this.ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        // The buffer is committed only if the base Process returns normally; an exception skips
        // CommitBuffer.
        this.StartNewBuffer();
        base.Process(writer);
        this.CommitBuffer();
    }

    internal override string ReadText()
    {
        return this.ReadString();
    }

    internal override void WriteText(string value)
    {
        this.WriteString(value);
    }

    protected override void ReadTail()
    {
        // The owner handle is positioned before the base reads the tail.
        this.SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        this.ResetHandleBase();
        base.WriteFields(writer);
    }
}
