/*
 * Decodes and re-encodes pieces of several file formats: chunk bodies located by offset, TrueType
 * name tables, 16-bit delta-coded TIFF pixels, EMF text-color and palette records, OpenDocument
 * connector and curve geometry, and PSD-style fill descriptors. Each class is a small independent
 * handler plugged into a base-class pipeline through overrides, so control enters via those
 * overrides and most state lives only for one call. The exceptions are cached readers, the running
 * per-row sums in the delta decoder, and the fill descriptor kept by the curve-point handler
 * between its calls. Most human-readable strings come through StringDecoder.DecodeString rather
 * than literals.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Tiff.Enums;

/// <summary>
/// Chunk whose body is skipped while parsing and read later on demand through a sub-reader; only
/// the opted-in reader field takes part in JSON serialization.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class BlockLocatorReader : DjvuChunk
{
    [JsonProperty] private SerializableBinaryReader reader;

    public override BlockKind2 GetFormKind() => BlockKind2.Block;

    /// <summary>
    /// Creates the sub-reader on first call and returns the same cached instance afterwards, so
    /// repeated callers share one position.
    /// </summary>
    public SerializableBinaryReader GetOrCreateReader()
    {
        if (reader == null) reader = CreateReader();
        return reader;
    }

    public override string ToString()
    {
        return string.Format(StringDecoder.DecodeString(312515254), GetFormName(), GetOffset());
    }

    /// <summary>
    /// Does not read the body: it moves the stream past GetLength() bytes from the current position
    /// so the next chunk starts right after this one.
    /// </summary>
    protected override void ParseBody(SerializableBinaryReader input)
    {
        SerializableBinaryReader stream = input;
        long position = stream.CurrentPosition();
        stream.SeekTo(position + GetLength());
        GetChunkId();
    }

    /// <summary>
    /// Body data begins 8 bytes after the chunk offset, past the 4-byte identifier and 4-byte
    /// length of the chunk header; for example offset 100 gives data at 108, and the segment covers
    /// GetLength() bytes.
    /// </summary>
    private SerializableBinaryReader CreateReader()
    {
        SerializableBinaryReader chunkReader = GetReader();
        long dataOffset = GetOffset() + 4 + (long)4;
        return chunkReader.ReadSegmentAt(dataOffset, GetLength());
    }
}

internal sealed class TrueTypeNameReader : IConverter2
{
    private StreamSource3 source;
    private FontFile fontFile;

    /// <summary>
    /// Stores the source, then reads the name table, which sets fontFile. In lenient registry mode
    /// an end-of-stream error is swallowed and whatever fontFile holds at that point is returned.
    /// FontFormatException passes through unchanged, and any other error is wrapped in
    /// FontLoadException.
    /// </summary>
    public FontFile Convert(StreamSource3 input)
    {
        try
        {
            TrueTypeNameReader nameReader = this;
            StreamSource3 stream = input;
            nameReader.source = stream;
            nameReader.Prepare();
            nameReader.ReadNameTable();
        }
        catch (EndOfStreamException ex)
        {
            if (TableRegistry.GetInstance().GetState() != TableRegistry.TableMode.Lenient)
                throw new FontLoadException(StringDecoder.DecodeString(312640914), ex);
        }
        catch (FontFormatException)
        {
            throw;
        }
        catch (Exception ex2)
        {
            throw new FontLoadException(StringDecoder.DecodeString(312640914), ex2);
        }

        return fontFile;
    }

    private void Prepare() { }

    /// <summary>
    /// Walks the table directory to the name table and collects full names (name ID 4) and
    /// PostScript names (name ID 6), keyed by language ID. For each language only the first
    /// non-empty string is kept. The reader is disposed in the finally block even when parsing
    /// fails.
    /// </summary>
    private void ReadNameTable()
    {
        BinaryStreamReader reader = new BinaryStreamReader(source);
        try
        {
            ElementContext context = ElementContext.bpbe();
            reader.Seek(source.GetLength());
            context.bpbg(reader.ReadOffsetTable());
            Dictionary<ushort, string> fullNames = new Dictionary<ushort, string>();
            Dictionary<ushort, string> postScriptNames = new Dictionary<ushort, string>();
            // One record decoder is reused for every batch so its byte buffer is allocated once
            // and only grows.
            NameRecordTable records = new TrueTypeNameReader.NameRecordTable(reader);
            // Each directory entry is a 4-byte tag followed by three 32-bit values; the first is
            // skipped and the other two give the table offset and length.
            for (int tableIndex = 0; tableIndex < context.bpbf().cdlo(); tableIndex++)
            {
                string tag = reader.ReadAscii(4);
                reader.ReadUInt32();
                uint tableOffset = reader.ReadUInt32();
                uint tableLength = reader.ReadUInt32();
                // The tag comparison is case-insensitive and ignores padding spaces; a zero-length
                // table is passed over.
                if (tag.ToLower().Trim() == NameTableTag.aevv() && tableLength != 0u)
                {
                    reader.Seek(tableOffset);
                    // Name table header: the format field is skipped, then the record count and
                    // the offset of the string storage relative to the table start are read.
                    reader.ReadUInt16();
                    ushort count = reader.ReadUInt16();
                    ushort stringOffset = reader.ReadUInt16();
                    records.ReadRecordBatch((int)count);
                    for (int i = 0; i < (int)count; i++)
                    {
                        records.ReadRecord();
                        if (records.NameId == 4)
                        {
                            string fullName = ReadNameString(reader, tableOffset, records.PlatformId, records.LanguageId, records.EncodingId, stringOffset, records.Length, records.Offset);
                            if (!string.IsNullOrEmpty(fullName) && !fullNames.ContainsKey(records.LanguageId))
                                fullNames.Add(records.LanguageId, fullName);
                        }
                        else if (records.NameId == 6)
                        {
                            string postScriptName = ReadNameString(reader, tableOffset, records.PlatformId, records.LanguageId, records.EncodingId, stringOffset, records.Length, records.Offset);
                            if (!string.IsNullOrEmpty(postScriptName) && !postScriptNames.ContainsKey(records.LanguageId))
                                postScriptNames.Add(records.LanguageId, postScriptName);
                        }
                    }
                    // Only the first matching name table is processed; later directory entries are
                    // never read.
                    break;
                }
            }

            LocaleNameMap fullNameMap = new LocaleNameMap();
            LocaleNameMap postScriptNameMap = new LocaleNameMap();
            foreach (ushort languageId in fullNames.Keys)
                fullNameMap.Add(fullNames[languageId], (int)languageId);
            foreach (ushort languageId in postScriptNames.Keys)
                postScriptNameMap.Add(postScriptNames[languageId], (int)languageId);

            // The font is recorded as TTF with a lookup key built from the source, whatever names
            // were found; both maps may be empty.
            fontFile = new FontFile(fullNameMap, postScriptNameMap, FontFormat.TTF, new LookupKey(source));
        }
        finally
        {
            ((IDisposable)reader).Dispose();
        }
    }

    /// <summary>
    /// Returns an empty string unless the platform ID equals the registry's GetRevision() value,
    /// and the caller then drops the record through its IsNullOrEmpty check. Platform IDs 0 and 3
    /// share one encoding name, platform 2 picks by encoding ID, and any other platform falls back
    /// to the default name.
    /// </summary>
    private static string ReadNameString(BinaryStreamReader reader, uint tableOffset, ushort platformId, ushort languageId, ushort encodingId, ushort stringOffset, int dataOffset, int dataLength)
    {
        string text = string.Empty;
        if (platformId == TableRegistry.GetInstance().GetRevision())
        {
            long position = reader.GetPosition();
            string encodingName = StringDecoder.DecodeString(312475667);
            if (platformId == 0)
                encodingName = StringDecoder.DecodeString(312475680);
            else if (platformId == 3)
                encodingName = StringDecoder.DecodeString(312475680);
            else if (platformId == 2 && encodingId == 0)
                encodingName = StringDecoder.DecodeString(312475699);
            else if (platformId == 2 && encodingId == 1)
                encodingName = StringDecoder.DecodeString(312476610);
            else if (platformId == 2 && encodingId == 2)
                encodingName = StringDecoder.DecodeString(312475667);

            // Strings sit at table offset plus string-storage offset plus the per-record offset.
            // The saved position is restored afterwards so the caller's stream position is
            // unchanged.
            reader.Seek(tableOffset + stringOffset + dataOffset);
            text = reader.ReadString(dataLength, encodingName, true);
            reader.Seek(position);
        }

        return text;
    }

    /// <summary>
    /// Decodes 12-byte name records, each six big-endian 16-bit fields, from a buffer filled in one
    /// read per batch.
    /// </summary>
    private sealed class NameRecordTable
    {
        public ushort PlatformId, EncodingId, LanguageId, NameId;
        public int Offset, Length;
        private BinaryStreamReader reader;
        private byte[] buffer;
        private int bufferPosition;
        private int bufferCapacity;

        public NameRecordTable(BinaryStreamReader reader) { this.reader = reader; }

        /// <summary>
        /// Reads all records of a batch at once; for example 5 records need 60 bytes. The buffer is
        /// replaced only when a batch is larger than any earlier one, and reading restarts at
        /// position 0.
        /// </summary>
        public void ReadRecordBatch(int count)
        {
            int size = 12 * count;
            if (size > bufferCapacity)
            {
                buffer = new byte[size];
                bufferCapacity = size;
            }
            reader.ReadBytes(size, buffer, 0);
            bufferPosition = 0;
        }

        /// <summary>
        /// Must be called at most count times after ReadRecordBatch, because every call consumes 12
        /// buffered bytes.
        /// </summary>
        public void ReadRecord()
        {
            PlatformId = (ushort)ReadWord();
            EncodingId = (ushort)ReadWord();
            LanguageId = (ushort)ReadWord();
            NameId = (ushort)ReadWord();
            Offset = ReadWord();
            Length = ReadWord();
        }

        /// <summary>
        /// Big-endian 16-bit value: bytes 0x01 0x02 give 258. The result is never negative because
        /// the bytes are unsigned.
        /// </summary>
        private int ReadWord()
        {
            int result = (buffer[bufferPosition] << 8) + buffer[bufferPosition + 1];
            bufferPosition += 2;
            return result;
        }
    }
}

internal sealed partial class AlternatesFeatureProvider : StyleSourceBase
{
    /// <summary>
    /// Factory that wraps the given resolver in a new provider.
    /// </summary>
    internal static AlternatesFeatureProvider Create(ColorResolverBase resolver)
    {
        ColorResolverBase colorResolver = resolver;
        AlternatesFeatureProvider provider = new AlternatesFeatureProvider(colorResolver);
        return provider;
    }

    /// <summary>
    /// Takes the stored value of the CSS font-variant-alternates property and converts it with
    /// AlternatesFeature.bffx.
    /// </summary>
    public AlternatesFeature GetAlternatesFeature()
    {
        AlternatesFeature result = AlternatesFeature.bffx(GetValue(CssProperty.FontVariantAlternates));
        return result;
    }
}

[JsonObject(MemberSerialization.OptIn)]
internal abstract class ColorSetBase : ColorSource
{
    /// <summary>
    /// Starts empty, so GetComponents returns zeros until SetColor stores three components.
    /// </summary>
    [JsonProperty] private float[] colorSet = new float[0];

    public ColorSetBase() { }
    public ColorSetBase(System.Drawing.Color color) { SetColor(color); }

    /// <summary>
    /// Scales 0–255 channels to 0–1; for example R = 128 gives about 0.502. The alpha channel is
    /// not kept.
    /// </summary>
    public virtual void SetColor(System.Drawing.Color color)
    {
        colorSet = new float[3];
        colorSet[0] = color.R / 255f;
        colorSet[1] = color.G / 255f;
        colorSet[2] = color.B / 255f;
    }

    public virtual bool IsConstant => true;

    public void WriteColor(float x, float y, float value, float[] destination) { }

    /// <summary>
    /// Piecewise gamma expansion: values at or below 0.03928 are divided by 12.92, for example 0.02
    /// gives about 0.00155. Larger values use ((c + 0.055) / 1.055)^2.4, so 0.5 gives about 0.214.
    /// </summary>
    public static float ToLinear(float component)
    {
        if (component <= 0.03928)
            return (float)(component / (float)12.92f);
        return (float)Math.Pow((double)((component + 0.055f) / 1.055f), (double)2.4f);
    }

    /// <summary>
    /// Returns a new array each time, so callers may change it freely; when linear is true each
    /// component goes through ToLinear.
    /// </summary>
    public virtual float[] GetComponents(bool linear)
    {
        float[] result = new float[3];
        if (colorSet.Length == 3)
        {
            if (!linear)
            {
                result[0] = colorSet[0];
                result[1] = colorSet[1];
                result[2] = colorSet[2];
            }
            else
            {
                result[0] = ColorSetBase.ToLinear(colorSet[0]);
                result[1] = ColorSetBase.ToLinear(colorSet[1]);
                result[2] = ColorSetBase.ToLinear(colorSet[2]);
            }
        }
        return result;
    }

    /// <summary>
    /// Produces height rows, the y of row r being y + r·stepY; source must have at least height
    /// rows.
    /// </summary>
    public virtual float[][][] SampleGrid(float x, float y, float stepX, float stepY, int width, int height, float[][][] source)
    {
        float[][][] result = new float[height][][];
        for (int row = 0; row < height; row++)
        {
            result[row] = SampleRow(x, y, stepX, width, source[row], null);
            y += stepY;
        }
        return result;
    }

    /// <summary>
    /// When no result array is passed one is created through ArrayFactory.bkks(count, 3). Each
    /// source entry must hold at least four values, because element 3 is the one passed on, and x
    /// advances by stepX per column.
    /// </summary>
    public virtual float[][] SampleRow(float x, float y, float stepX, int count, float[][] source, float[][] result)
    {
        if (result == null)
            result = ArrayFactory.bkks(count, 3);
        for (int column = 0; column < count; column++)
        {
            WriteColor(x, y, source[column][3], result[column]);
            x += stepX;
        }
        return result;
    }
}

internal struct TriangleIndices
{
    public readonly short SecondIndex;
    public readonly short FirstIndex;
    public readonly short ThirdIndex;
    public TriangleIndices(short first, short second, short third) { FirstIndex = first; SecondIndex = second; ThirdIndex = third; }
    /// <summary>
    /// Reads three consecutive indices starting at triangle·3; triangle 2 uses entries 6, 7 and 8,
    /// so the array needs at least 3·(triangle+1) entries.
    /// </summary>
    public static TriangleIndices FromArray(short[] indices, int triangle)
    {
        int i = triangle * 3;
        return new TriangleIndices(indices[i], indices[i + 1], indices[i + 2]);
    }
}

internal sealed class EnumNameConverter3 : ValueConverter<ValueKind>
{
    /// <summary>
    /// Maps each of the six values to its name string; any other value throws ArgumentException.
    /// </summary>
    public override string Encode(ValueKind value)
    {
        ValueKind kind = value;
        switch (kind)
        {
            case ValueKind.First: return StringDecoder.DecodeString(312694523);
            case ValueKind.Second: return StringDecoder.DecodeString(312694408);
            case ValueKind.Third: return StringDecoder.DecodeString(312694427);
            case ValueKind.Fourth: return StringDecoder.DecodeString(312694444);
            case ValueKind.Fifth: return StringDecoder.DecodeString(312694456);
            case ValueKind.Sixth: return StringDecoder.DecodeString(312694343);
            default: throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    /// <summary>
    /// Lowercases the input with the current culture and compares it to the same six strings Encode
    /// produces. It never returns false: an unknown name throws ArgumentException, and a null text
    /// throws when ToLower is called.
    /// </summary>
    public override bool TryParse(string text, out ValueKind kind)
    {
        string lowered = text.ToLower();
        if (string.Equals(lowered, StringDecoder.DecodeString(312694523))) { kind = ValueKind.First; return true; }
        if (string.Equals(lowered, StringDecoder.DecodeString(312694408))) { kind = ValueKind.Second; return true; }
        if (string.Equals(lowered, StringDecoder.DecodeString(312694427))) { kind = ValueKind.Third; return true; }
        if (string.Equals(lowered, StringDecoder.DecodeString(312694444))) { kind = ValueKind.Fourth; return true; }
        if (string.Equals(lowered, StringDecoder.DecodeString(312694456))) { kind = ValueKind.Fifth; return true; }
        if (string.Equals(lowered, StringDecoder.DecodeString(312694343))) { kind = ValueKind.Sixth; return true; }
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}

[TagAttribute]
internal sealed class PrimaryNameProvider : ColorEntry
{
    public override string GetName() => StringDecoder.DecodeString(312958017);
}

[TagAttribute]
internal sealed class AlternateNameProvider : ColorEntry
{
    public override string GetName() => StringDecoder.DecodeString(312958371);
}

internal sealed class OdConnectorReader : OdStyledObjectLoader
{
    /// <summary>
    /// Does nothing unless the object is a connector and the node exists. Otherwise it sets the end
    /// points, a rectangle spanning them, and path commands scaled from view-box units to that
    /// rectangle.
    /// </summary>
    protected override void ApplyNodeAttributes(OdContentLoader loader, OdObject obj, XmlNode node)
    {
        OdConnector connector = default(OdConnector);
        if ((connector = obj as OdConnector) == null)
            return;
        if (node == null)
            return;

        string pathData = SvgTransformParser.ReadAttributeText(node.Attributes, StringDecoder.DecodeString(312967734));
        SvgTransformParser.ReadPointPair(node.Attributes, out PointF point1, out PointF point2);
        connector.Point1 = point1;
        connector.Point2 = point2;
        // Width and height are point2 minus point1 and can be negative when point2 lies left of or
        // above point1.
        connector.Rectangle = new RectangleF(connector.Point1.X, connector.Point1.Y,
            connector.Point2.X - connector.Point1.X, connector.Point2.Y - connector.Point1.Y);

        Rectangle viewBox = SvgTransformParser.ReadViewBox(node.Attributes);
        double scaleX = 1d, scaleY = 1d;
        // Scale is the absolute ratio of rectangle size to view-box size, for example width 200
        // over a view box of 1000 gives 0.2. A missing or zero view-box dimension keeps a scale of
        // 1.
        if (viewBox.Width > 0)
            scaleX = Math.Abs(connector.Rectangle.Width / (float)viewBox.Width);
        if (viewBox.Height > 0)
            scaleY = Math.Abs(connector.Rectangle.Height / (float)viewBox.Height);

        PointF origin = PointF.Empty;
        connector.PathCommands = PathDataParser.ParsePath(pathData, connector, scaleX, scaleY, origin, true);

        // Only the first parsed command is forced to absolute coordinates; an empty path is left
        // as it is.
        if (connector.PathCommands.Length != 0)
            connector.PathCommands[0].AbsoluteCoordinates = true;
    }
}

/// <summary>
/// Undoes horizontal differencing for pixels of four 16-bit samples: each stored sample is the
/// difference from the previous pixel in the same row.
/// </summary>
internal sealed class SixteenBitDeltaDecoder : PackedPixelReader
{
    private readonly int bytesPerPixel;
    private readonly bool littleEndian;
    private int lastFirst;
    private int lastSecond;
    private int lastThird;
    private int lastFourth;

    public SixteenBitDeltaDecoder(int bitsPerPixel, int width, int height, Rectangle area, TiffByteOrder byteOrder)
        : base(bitsPerPixel, width, height, area)
    {
        // Bytes advanced per pixel; 64 bits per pixel gives 8, which matches the 8 bytes read for
        // each pixel.
        bytesPerPixel = bitsPerPixel / 8;
        littleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    /// <summary>
    /// Adds each pixel's four deltas to the running sums and writes the packed result; the sums are
    /// saved so the next call for the same row continues from them.
    /// </summary>
    protected override void CopyPixels(object buffer, ref int index, byte[] data, int offset, int dataLength, int count)
    {
        long[] pixels = (long[])buffer;
        int first = lastFirst;
        int second = lastSecond;
        int third = lastThird;
        int fourth = lastFourth;
        bool isLittleEndian = littleEndian;
        for (int i = 0; i < count; i++)
        {
            int delta1, delta2, delta3, delta4;
            if (isLittleEndian)
            {
                // Little-endian bytes 0x34 0x12 give 0x1234; the big-endian branch reads the same
                // pair as 0x3412.
                delta1 = (data[offset + 1] << 8 | data[offset]);
                delta2 = (data[offset + 3] << 8 | data[offset + 2]);
                delta3 = (data[offset + 5] << 8 | data[offset + 4]);
                delta4 = (data[offset + 7] << 8 | data[offset + 6]);
            }
            else
            {
                delta1 = (data[offset] << 8 | data[offset + 1]);
                delta2 = (data[offset + 2] << 8 | data[offset + 3]);
                delta3 = (data[offset + 4] << 8 | data[offset + 5]);
                delta4 = (data[offset + 6] << 8 | data[offset + 7]);
            }
            // Sums wrap at 16 bits; 65535 plus a delta of 2 gives 1.
            first = (first + delta1) & 65535;
            second = (second + delta2) & 65535;
            third = (third + delta3) & 65535;
            fourth = (fourth + delta4) & 65535;
            // The fourth sample goes into the top 16 bits, followed by the first, second and
            // third.
            long packed = (long)fourth << 48 | (long)first << 32 | (long)second << 16 | (long)third;
            pixels[index++] = packed;
            offset += bytesPerPixel;
        }
        lastFirst = first;
        lastSecond = second;
        lastThird = third;
        lastFourth = fourth;
    }

    /// <summary>
    /// Differencing restarts at every row, so the first pixel of a row is stored as its raw value.
    /// </summary>
    protected override void OnNewRow()
    {
        lastFirst = 0;
        lastSecond = 0;
        lastThird = 0;
        lastFourth = 0;
    }

    /// <summary>
    /// Advances the running sums over count pixels without writing output, so pixels decoded after
    /// it in the same row add their deltas to the right totals.
    /// </summary>
    protected override void OnPixelRun(byte[] data, int offset, int dataLength, int count)
    {
        int first = lastFirst;
        int second = lastSecond;
        int third = lastThird;
        int fourth = lastFourth;
        bool isLittleEndian = littleEndian;
        for (int i = 0; i < count; i++)
        {
            int delta1, delta2, delta3, delta4;
            if (isLittleEndian)
            {
                delta1 = ((data[offset + 1] << 8) | data[offset]);
                delta2 = ((data[offset + 3] << 8) | data[offset + 2]);
                delta3 = ((data[offset + 5] << 8) | data[offset + 4]);
                delta4 = ((data[offset + 7] << 8) | data[offset + 6]);
            }
            else
            {
                delta1 = ((data[offset] << 8) | data[offset + 1]);
                delta2 = ((data[offset + 2] << 8) | data[offset + 3]);
                delta3 = ((data[offset + 4] << 8) | data[offset + 5]);
                delta4 = ((data[offset + 6] << 8) | data[offset + 7]);
            }
            first = (first + delta1) & 65535;
            second = (second + delta2) & 65535;
            third = (third + delta3) & 65535;
            fourth = (fourth + delta4) & 65535;
            offset += bytesPerPixel;
        }
        lastFirst = first;
        lastSecond = second;
        lastThird = third;
        lastFourth = fourth;
    }
}

internal abstract class PixelDecoder
{
    protected byte currentByte;

    public abstract PixelDataFormat GetPixelFormat();

    public abstract int DecodeByte(byte value, byte[] destination, int offset);

    public virtual bool IsByteEmpty()
    {
        return currentByte == 0;
    }

    /// <summary>
    /// Calls DecodeByte for each of the first count source bytes, moving the output offset by
    /// whatever each call returns. The return value is the number of input bytes used, not the
    /// number of bytes written.
    /// </summary>
    public virtual int DecodeBytes(byte[] source, byte[] destination, int offset, int count)
    {
        for (int i = 0; i < count; i++)
        {
            offset += DecodeByte(source[i], destination, offset);
        }
        return count;
    }
}

[TagAttribute]
internal sealed class ImageHeaderDetector : PsdBlockReader, IStreamProbe
{
    /// <summary>
    /// Reads the first 8 bytes as two big-endian 32-bit values and accepts the stream only when
    /// both equal fixed constants; a stream shorter than 8 bytes is rejected.
    /// </summary>
    public bool IsValidHeader(StreamContainer stream, int options)
    {
        bool result = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8)
        {
            int signature = ByteOrderConverter.ReadInt32BigEndian(header, 0);
            int blockKey = ByteOrderConverter.ReadInt32BigEndian(header, 4);
            result = signature == 943868237 && blockKey == 1282552626;
        }
        return result;
    }

    public ResourceBase ReadHeader(StreamContainer stream, int options)
    {
        ResourceBase result = ReadBlock(stream, options);
        return result;
    }
}

internal sealed class OdCurveToHandler : OdObjectVisitor
{
    /// <summary>
    /// Turns the stored curve points into a full list of cubic Bézier points starting at the
    /// rasterizer's current point. For each segment the first control point is mirrored from the
    /// previous segment. The list is then stored in the context, passed to the rasterizer's bpnf,
    /// and its last point is passed to bpmj().argl.
    /// </summary>
    protected override void VisitObject(VectorRasterizationContext context, OdObject obj)
    {
        OdCurveTo curve = obj as OdCurveTo;
        if (curve == null)
            return;

        PointF[] points = curve.Points;
        float startX = context.GetRasterizer().bpmj().argk().X;
        PointF start = new PointF(startX, context.GetRasterizer().bpmj().argk().Y);
        if (curve.AbsoluteCoordinates)
            points = BuildAbsolutePoints(start, points, context.GetPoints());
        else
            points = BuildRelativePoints(start, points, context.GetPoints());

        // An empty input gives a one-point result holding only the start, and nothing is applied.
        if (points.Length > 1)
        {
            context.SetPoints(points);
            context.GetRasterizer().bpnf(points);
            context.GetRasterizer().bpmj().argl(points[points.Length - 1]);
        }
    }

    /// <summary>
    /// Each input pair (second control, end) becomes one cubic, and after each segment end the
    /// origin moves there, so the next pair is relative to it. For example start (10,10) with
    /// (5,0),(10,0) gives a control at (15,10) and an end at (20,10).
    /// </summary>
    private PointF[] BuildRelativePoints(PointF start, PointF[] points, PointF[] previous)
    {
        // n input points expand to n·3/2 + 1 entries: the start plus three per segment, one of
        // them a reflected control.
        PointF[] result = new PointF[points.Length * 3 / 2 + 1];
        result[0] = start;
        if (points.Length == 0)
            return result;

        // The first reflected control mirrors the second-to-last previous point about the last
        // one; with no previous curve it is the point (0,0).
        if (previous != null && previous.Length > 1)
            result[1] = ReflectControlPoint(previous, previous.Length);
        else
            result[1] = PointF.Empty;

        PointF origin = start;
        int target = 2;
        for (int i = 0; i < points.Length; i++, target++)
        {
            PointF point = points[i];
            result[target] = new PointF(point.X + origin.X, point.Y + origin.Y);
            if (i > 0 && target % 3 == 0 && target < result.Length - 1)
            {
                origin = result[target];
                target++;
                result[target] = ReflectControlPoint(result, target);
            }
        }
        return result;
    }

    /// <summary>
    /// Same expansion as the relative variant without offsetting. Four points p0..p3 give [start,
    /// reflected, p0, p1, p1 + (p1 − p0), p2, p3].
    /// </summary>
    private PointF[] BuildAbsolutePoints(PointF start, PointF[] points, PointF[] previous)
    {
        PointF[] result = new PointF[points.Length * 3 / 2 + 1];
        result[0] = start;
        if (points.Length == 0)
            return result;

        if (previous != null && previous.Length > 1)
            result[1] = ReflectControlPoint(previous, previous.Length);
        else
            result[1] = PointF.Empty;

        int target = 2;
        for (int i = 0; i < points.Length; i++, target++)
        {
            result[target] = points[i];
            // A segment ends at every index divisible by 3; no reflected control is added after
            // the final end point because of the length check.
            if (i > 0 && target % 3 == 0 && target < result.Length - 1)
            {
                target++;
                result[target] = ReflectControlPoint(result, target);
            }
        }
        return result;
    }

    /// <summary>
    /// Mirrors points[position−2] about points[position−1]: control (1,1) and end (3,2) give (5,3).
    /// </summary>
    private static PointF ReflectControlPoint(IList<PointF> points, int position)
    {
        int index = position - 2;
        PointF control = points[index];
        PointF end = points[index + 1];
        float dx = end.X - control.X;
        float dy = end.Y - control.Y;
        return new PointF(end.X + dx, end.Y + dy);
    }
}

internal sealed class EmfSetTextColorHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Replaces the generic record with a typed one carrying the color read from the stream, and
    /// reports success.
    /// </summary>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        var setTextColor = new EmfSetTextColor(record);
        setTextColor.Argb32Color = ColorIO.ReadColor(reader);
        record = setTextColor;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfSetTextColor setTextColor = record as EmfSetTextColor;
        ColorIO.WriteColor(writer, setTextColor.Argb32Color);
    }
}

internal sealed class EmfResizePaletteHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Reads the 32-bit palette value into the new typed record, which replaces the generic one.
    /// </summary>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfResizePalette resizePalette = new EmfResizePalette(record);
        record = resizePalette;
        resizePalette.IhPal = reader.ReadInt32();
        return true;
    }

    /// <summary>
    /// Writes no bytes and marks the config as skipped, so this record type is not written back.
    /// </summary>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        config.Value = ContextState.Skipped;
    }
}

/// <summary>
/// Keeps a pattern-fill descriptor that is read from and written back to a class-definition block.
/// </summary>
[TagAttribute]
internal sealed class CurvePointHandler : PixelRenderer
{
    private PatternFill fill;
    private ClassDefinition source;

    public CurvePointHandler()
    {
        fill = new PatternFill();
        fill.PointType = StringDecoder.DecodeString(312975148);
    }

    /// <summary>
    /// Adds the fill's descriptors to a copy of the definition's structures and stores the extended
    /// array back in the definition.
    /// </summary>
    public override void BindSource(ClassDefinition definition)
    {
        var list = new List<KeyedStreamBlock>(definition.GetStructures());
        PsdDescriptorConverter.BuildDescriptors(fill, list);
        definition.SetStructures(list.ToArray());
    }

    public override int GetPriority() => 2;

    public override void RenderPixels(int[] pixels, Rectangle bounds, int stride, BlendModeKind blendMode, PsdLayer layer)
    {
    }

    /// <summary>
    /// Writes the fill into the block saved by Apply, so Apply must have run first for there to be
    /// a block.
    /// </summary>
    public override void Initialize() => PsdDescriptorConverter.WriteDescriptors(fill, source);

    public override FillDescriptor GetState() => fill;

    /// <summary>
    /// Accepts only a PatternFill; null or any other descriptor type throws ResourceException2.
    /// </summary>
    public override void SetState(FillDescriptor state)
    {
        if (state == null || !(state is PatternFill))
            throw new ResourceException2(StringDecoder.DecodeString(312982172));
        fill = (PatternFill)state;
    }

    /// <summary>
    /// Keeps the block for later use by Initialize and loads the fill's fields from it; a block
    /// that is not a ClassDefinition throws an InvalidCastException.
    /// </summary>
    public override void Apply(KeyedStreamBlock block)
    {
        source = (ClassDefinition)block;
        PsdDescriptorConverter.ReadDescriptors(fill, block);
    }
}
