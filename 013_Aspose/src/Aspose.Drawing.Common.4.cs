/// <summary>
/// Holds small independent helpers for imaging and text: a placed glyph with its box, a TIFF header
/// check, a mutable point, a DXT1 encode and decode dispatcher, a parser that turns tagged records
/// into metadata values, a traversal step that marks state active, a binary record serializer, and
/// culture-independent character helpers. They share no state with one another. The only ordering
/// rules are local ones: the serializer reads fields back in the order it writes them, and the TIFF
/// check reads the header before it scans the bytes that follow.
/// </summary>
internal struct PositionedGlyph
{
    private readonly GlyphMetrics metrics;
    private readonly ArcBounds layout;
    private readonly float baseline;
    private readonly BoundsRecord? clip;

    public PositionedGlyph(
        GlyphMetrics metrics,
        float x,
        float y,
        float baseline,
        BoundsRecord? clip)
    {
        this.metrics = metrics;
        // The box is built once from the origin and the metric size. For example, x=10, y=5, width
        // 7 and height 12 give Left 10, Top 5, Right 17 and Bottom 17.
        layout = new ArcBounds { Left = x, Top = y, Right = x + metrics.GetWidth(), Bottom = y + metrics.GetHeight() };
        this.baseline = baseline;
        this.clip = clip;
    }

    public GlyphMetrics GetMetrics()
    {
        return metrics;
    }

    public ArcBounds GetLayout()
    {
        return layout;
    }

    public float GetBaseline()
    {
        return baseline;
    }

    public BoundsRecord? GetClip()
    {
        return clip;
    }
}

/// <summary>
/// Accepts a source only when its 8-byte header names a known byte order followed by 42, and
/// rejects it if either Adobe signature appears in the next 32 bytes.
/// </summary>
internal sealed class TiffDetector : FormatDetectorBase, IResultProvider
{
    public TiffDetector()
    {
    }

    public ImageFormat2 GetResult()
    {
        return ImageFormat2.Tiff;
    }

    public bool Detect(DataSource source, ConfigBase options)
    {
        // The TIFF header is 8 bytes: two for the byte order, two for the version and four for the
        // first directory offset. Anything shorter cannot match.
        if (source.GetLength() < 8L)
        {
            return false;
        }

        // The header read must start at byte zero, wherever the source was left.
        source.Seek(0L);

        byte[] header = new byte[8];
        if (source.Read(header, 0, header.Length) < header.Length)
        {
            return false;
        }

        // TIFF signature: "II" or "MM", followed by 42 (decimal).
        var endianness = (ByteOrder)System.BitConverter.ToUInt16(header, 0);
        // "II" and "MM" read the same in either byte order, so the native read is enough for the
        // marker. The version is then read in the order the marker names, so the big-endian bytes
        // 00 2A give 42.
        var version = endianness == ByteOrder.BigEndian
            ? ByteWriter.ToInt16BigEndian(header, 2)
            : System.BitConverter.ToInt16(header, 2);

        // IsDefined rejects any byte-order word that is not a member of the enum, so random bytes
        // followed by 42 still fail.
        bool isTiff = System.Enum.IsDefined(typeof(ByteOrder), endianness) && version == 42;
        if (!isTiff)
        {
            return false;
        }

        if (source.GetLength() > 8L)
        {
            // The scan window is at most 32 bytes past the header. A 20-byte file, for example,
            // gives a 12-byte window.
            var checkLen = (int)System.Math.Min(32L, source.GetLength() - 8L);
            if (checkLen > 0)
            {
                source.Seek(8L);
                var buffer = new byte[checkLen];
                // The read may return fewer bytes than requested, so the search below is limited
                // to the count actually read.
                int read = source.Read(buffer, 0, checkLen);

                var macPresentation = System.Text.Encoding.ASCII.GetBytes("Adobe PhotoStore");
                var presentation = System.Text.Encoding.ASCII.GetBytes("Adobe Photoshop");
                // A match of either ASCII signature in the window makes the detector decline the
                // source even though the header is valid.
                if (ArrayChunking.Contains(buffer, read, macPresentation) || ArrayChunking.Contains(buffer, read, presentation))
                {
                    return false;
                }
            }
        }

        // An exactly 8-byte file with a valid header also reaches this point and is accepted.
        return true;
    }

    public IDecoder CreateReader()
    {
        return new TiffReader();
    }
}

/// <summary>
/// Coordinates are mutable. Copy and Clone both build a new point from x and y only, so Owner is
/// not carried over.
/// </summary>
internal sealed class Point2D : PointBase, System.ICloneable
{
    private double x;
    private double y;
    private ShapeContainer owner;

    public Point2D(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public double X
    {
        get { return x; }
        set { x = value; }
    }

    public double Y
    {
        get { return y; }
        set { y = value; }
    }

    internal ShapeContainer Owner
    {
        get { return this.owner; }
        set { this.owner = value; }
    }

    public PointBase Copy()
    {
        return new Point2D(x, y);
    }

    public void Offset(double dx, double dy)
    {
        x += dx;
        y += dy;
    }

    public void Transform(ContentTarget target)
    {
        // The current coordinates are passed in first, and the transformed values are then written
        // back into the same fields.
        target.TransformPoint(x, y, out x, out y);
    }

    public object Clone()
    {
        return new Point2D(x, y);
    }
}

internal sealed class DecoderException : System.Exception
{
    public DecoderException(string message) : base(message)
    {
    }
}

internal static class BlockCompression
{
    public static bool IsDxt1Format(BitmapEncoding format)
    {
        return format == BitmapEncoding.Dxt1;
    }

    /// <summary>
    /// The size is 8 bytes per block times the block counts on both axes. For example, 3 horizontal
    /// and 2 vertical blocks give 48 bytes.
    /// </summary>
    public static int GetByteCount(int width, int height)
    {
        int h = BlockMath.CountBlocks(width);
        int v = BlockMath.CountBlocks(height);
        return h * v * 8;
    }

    /// <summary>
    /// Both buffers are checked for null before the format. DXT1 is the only format handled, and
    /// any other format throws NotSupportedException.
    /// </summary>
    public static void Decode(BitmapEncoding format, int[] src, byte[] dstData, BlockRegion region)
    {
        if (src == null)
        {
            throw new System.ArgumentNullException("src");
        }

        if (dstData == null)
        {
            throw new System.ArgumentNullException("dstData");
        }

        if (format == BitmapEncoding.Dxt1)
        {
            PixelIterator.Transform(src, dstData, region);
            return;
        }

        throw new System.NotSupportedException(string.Format("The {0} format is not supported.", format));
    }

    /// <summary>
    /// This is the inverse of Decode and applies the same checks in the same order.
    /// </summary>
    public static void Encode(BitmapEncoding format, int[] src, byte[] dstData, BlockRegion region)
    {
        if (src == null)
        {
            throw new System.ArgumentNullException("src");
        }

        if (dstData == null)
        {
            throw new System.ArgumentNullException("dstData");
        }

        if (format == BitmapEncoding.Dxt1)
        {
            PixelIterator.TransformInverse(src, dstData, region);
            return;
        }

        throw new System.NotSupportedException(string.Format("The {0} format is not supported.", format));
    }
}

[MarkerAttribute3]
internal sealed class ReaderMarker
{
    public ReaderMarker()
    {
    }
}

/// <summary>
/// The width is stored only to size each TagRecord it creates. ProcessRecord appends the numeric
/// values it reads to the inherited metadata list.
/// </summary>
internal sealed class ValueParser : ParserBase
{
    private int width;

    public ValueParser(int width)
    {
        this.width = width;
    }

    public ValueParser(HandlerContext context, int width) : base(context)
    {
        this.width = width;
    }

    protected override void ProcessRecord(Message message)
    {
        TagRecord text = (TagRecord)message;

        // Record types other than String, Int32 and Float are ignored.
        switch (text.GetChunkType())
        {
            case RecordTag.String:
                string keyword = text.GetKeyword();
                // A null keyword goes to the unparsed-keyword handler and never reaches the text
                // notification.
                if (keyword == null)
                {
                    HandleUnparsedKeyword(keyword);
                }
                else
                {
                    GetHandler().NotifyOfHandledText(keyword);

                    // Both spellings take the same path. Extra values are read only when metadata
                    // already holds entries. Otherwise control falls through to break after the
                    // single notification.
                    if (keyword == "Creation Time" || keyword == "Creation++Time")
                    {
                        if (this.metadata.GetCount() > 0)
                        {
                            // Each unit of the last chunk length costs one Read and appends one
                            // float. A length of 3, for example, adds three values, and a length
                            // of 0 adds none.
                            long remainingTextSize = base.ChunkProgressionState().GetLastChunkLength();
                            if (remainingTextSize != 0)
                            {
                                for (int i = 0; i < remainingTextSize; i++)
                                {
                                    ((Message)text).Read();
                                    this.metadata.Add(text.GetFloat());
                                }
                            }
                            GetHandler().NotifyOfHandledText("Creation Time++");
                            // The early return skips the break, so the "Creation Time++"
                            // notification is the last step for this record.
                            return;
                        }
                    }
                }

                break;
            case RecordTag.Int32:
                this.metadata.Add(text.GetInt32());
                break;
            case RecordTag.Float:
                // Float-tagged records are stored through GetDouble, whereas the Creation Time
                // values use GetFloat.
                this.metadata.Add(text.GetDouble());
                break;
        }
    }

    protected override Message CreateRecord(Envelope envelope)
    {
        return new TagRecord(envelope, width);
    }
}

/// <summary>
/// Accept keeps the base result unchanged. The only addition is that a successful visit turns the
/// state's active flag on if it was off.
/// </summary>
internal abstract class FlaggedTraversal : ItemLoaderBase
{
    internal FlaggedTraversal(DirectoryEntry entry, ItemContext context) : base(entry, context)
    {
    }

    public override bool Accept(VisitState state)
    {
        bool ret = base.Accept(state);
        if (ret && !state.GetActiveFlag())
        {
            state.SetActiveFlag(true);
        }

        return ret;
    }
}

/// <summary>
/// Each record is written as a header followed by the winding, character range and cluster. Reading
/// consumes records in that same order until the buffer ends, so both sides must change together.
/// </summary>
internal static class RecordSerializer
{
    internal static byte[] Serialize(System.Collections.Generic.IEnumerable<DataRecord> elements)
    {
        if (elements == null)
        {
            throw new System.ArgumentNullException("elements");
        }

        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
            try
            {
                foreach (var info in elements)
                {
                    RecordSerializer.WriteRecord(bw, info);
                }

                return ms.ToArray();
            }
            finally
            {
                ((System.IDisposable)bw).Dispose();
            }
        }
    }

    internal static byte[] SerializeSingle(DataRecord element)
    {
        if (element == null)
        {
            throw new System.ArgumentNullException("element");
        }

        // Wrapping the element in a one-item array produces the same bytes as Serialize given a
        // one-item list.
        return RecordSerializer.Serialize(new DataRecord[] { element });
    }

    internal static System.Collections.Generic.List<DataRecord> Deserialize(byte[] buffer)
    {
        if (buffer == null)
        {
            throw new System.ArgumentNullException("data");
        }

        System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer);
        try
        {
            System.IO.BinaryReader br = new System.IO.BinaryReader(ms);
            try
            {
                return RecordSerializer.ReadRecords(br);
            }
            finally
            {
                ((System.IDisposable)br).Dispose();
            }
        }
        finally
        {
            ((System.IDisposable)ms).Dispose();
        }
    }

    private static void WriteRecord(System.IO.BinaryWriter bw, DataRecord info)
    {
        BinaryHelper.WriteHeader(bw);

        BinaryHelper.Write(bw, info.GetWinding());
        BinaryHelper.Write(bw, info.GetCharacterRange());
        BinaryHelper.Write(bw, info.GetCluster());
    }

    private static System.Collections.Generic.List<DataRecord> ReadRecords(System.IO.BinaryReader br)
    {
        System.Collections.Generic.List<DataRecord> list = new System.Collections.Generic.List<DataRecord>();
        // Records are read back to back until the stream position reaches its length, so an empty
        // buffer yields an empty list.
        while (br.BaseStream.Position < br.BaseStream.Length)
        {
            list.Add(ReadRecord(br));
        }

        return list;
    }

    private static DataRecord ReadRecord(System.IO.BinaryReader br)
    {
        // The header is consumed first to mirror WriteHeader. The three fields must then follow in
        // the order WriteRecord writes them.
        BinaryHelper.ReadHeader(br);

        return new DataRecord(
            BinaryHelper.ReadWinding(br),
            BinaryHelper.ReadCharacterRange(br),
            BinaryHelper.ReadCluster(br));
    }
}

/// <summary>
/// The invariant culture makes the results independent of the current culture. For example, 'i'
/// always becomes 'I', even where the culture has a dotted capital I.
/// </summary>
internal static class CharCaseUtil
{
    public static char ToUpperChar(char ch)
    {
        return char.ToUpper(ch, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static char ToLowerChar(char ch)
    {
        return char.ToLower(ch, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static bool IsPrivateUse(char ch)
    {
        // This is true only for the Unicode PrivateUse category, such as U+E000. It is false for
        // surrogate halves.
        return char.GetUnicodeCategory(ch) == System.Globalization.UnicodeCategory.PrivateUse;
    }
}
