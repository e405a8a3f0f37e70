/// <summary>
/// Parses style values into orientation settings, builds fills from picture records read in several
/// binary layouts, writes transparency and compression settings, and converts, encrypts, serializes
/// and scans data for other parts of the program. The types are independent of one another and
/// share no state. OrientationSpec turns one value into either an angle or a mirror flag.
/// PictureRecord is filled by one of its Read methods and then turned into a brush by CreateBlock,
/// which branches on the stored kind. In VectorImageFormat, BeginExport must run before SaveCore,
/// because SaveCore rasterizes the image that BeginExport stored.
/// </summary>
internal sealed class OrientationSpec : ValueNodeBase
{
    private readonly SizedStyleKey angle;

    private bool mirroredX;

    private bool mirroredY;

    /// <summary>
    /// List-node values are matched against catalog keywords, and the first match sets exactly one
    /// output. An unmatched keyword leaves angle at its default and both flags false.
    /// </summary>
    private OrientationSpec(ValueBase value) : base(value)
    {
        if (IsListNode())
        {
            // The object casts force a reference comparison, so only the shared catalog instances
            // match and an equal-content copy does not.
            if ((object)ValueCatalog.StandardProperties.bvla == (object)value)
            {
                mirroredX = true;
                return;
            }
            if ((object)ValueCatalog.StandardProperties.bvlb == (object)value)
            {
                mirroredY = true;
                return;
            }
            if ((object)ValueCatalog.StandardProperties.bvkx == (object)value)
            {
                // The three remaining keywords map to fixed angles of -90, 0 and 90 degrees.
                angle = new SizedStyleKey(-90f, CssUnit.Deg);
                return;
            }
            if ((object)ValueCatalog.StandardProperties.bvky == (object)value)
            {
                angle = new SizedStyleKey(0f, CssUnit.Deg);
                return;
            }
            if ((object)ValueCatalog.StandardProperties.bvkz == (object)value)
            {
                angle = new SizedStyleKey(90f, CssUnit.Deg);
            }
        }
        else
        {
            // A non-list value is treated as a measured quantity, and the length parser supplies
            // both the number and the unit.
            angle = CssLength.FromCssValue((UnsupportedDataReader)(object)value);
        }
    }

    internal static OrientationSpec Create(ValueBase value)
    {
        return new OrientationSpec(value);
    }

    public SizedStyleKey GetAngle()
    {
        return angle;
    }

    public bool IsMirroredX()
    {
        return mirroredX;
    }

    public bool IsMirroredY()
    {
        return mirroredY;
    }
}

/// <summary>
/// The name is empty and the test method returns true for every store and name, so this test
/// accepts every node.
/// </summary>
internal sealed class AllowAllFilter : NamespaceNodeTest
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return string.Empty;
    }

    public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore store, string name)
    {
        return true;
    }
}

/// <summary>
/// Which brush CreateBlock builds depends on kind. Kind 240 marks records whose fill is an image
/// texture read from raw bytes.
/// </summary>
internal sealed class PictureRecord : IItemProvider
{
    private int index;

    private PenFlags kind;

    private ArgbColor foreColor;

    private ArgbColor backColor;

    private BrushHandle format;

    private BrushDescriptor brush;

    private byte[] imageBytes;

    private System.Drawing.Drawing2D.WrapMode wrapMode;

    /// <summary>
    /// With these defaults, a record that is never read still yields a white solid fill, because
    /// kind 0 is the solid case in CreateBlock.
    /// </summary>
    internal PictureRecord()
    {
        kind = (PenFlags)0;
        foreColor = ArgbColor.White;
        backColor = ArgbColor.Transparent;
        format = (BrushHandle)0;
    }

    /// <summary>
    /// Reads a 16-bit kind, a color and a 16-bit format. Index and back color keep their previous
    /// values.
    /// </summary>
    internal void ReadCompact(ShapeDataReader reader)
    {
        kind = (PenFlags)reader.ReadInt16();
        foreColor = reader.ReadColorValue();
        format = (BrushHandle)reader.ReadInt16();
    }

    /// <summary>
    /// Asks for as many bytes as the whole stream holds, starting at the current position.
    /// BinaryReader.ReadBytes stops at end of stream, so a nonzero position yields only the rest.
    /// </summary>
    internal void ReadRaw(ShapeDataReader reader)
    {
        kind = (PenFlags)240;
        wrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
        imageBytes = reader.ReadBytes((int)reader.BaseStream.Length);
    }

    internal void ReadRemaining(ShapeDataReader reader)
    {
        kind = (PenFlags)240;
        wrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
        // Counts only the unread tail. For example, a length of 100 at position 12 gives 88 bytes.
        int remaining = (int)(reader.BaseStream.Length - reader.BaseStream.Position);
        imageBytes = ImageDataReader.tud((System.IO.BinaryReader)reader, remaining);
    }

    internal void ReadFull(GeometryReader reader)
    {
        index = reader.ReadInt32();
        // The kind is read as unsigned and cast through int, so values of 2^31 or more become
        // negative enum values.
        kind = (PenFlags)(int)reader.ReadUInt32();
        foreColor = reader.ReadColor();
        format = (BrushHandle)reader.ReadInt32();
    }

    internal void ReadCompressed(GeometryReader reader)
    {
        // Offsets in this layout are measured from 8 bytes before the current position. For
        // example, at position 108 recordStart is 100, and a dataOffset of 40 seeks to 140.
        int recordStart = (int)reader.BaseStream.Position - 8;
        index = reader.ReadInt32();
        kind = (PenFlags)240;
        wrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
        // Fields that are not used are still read, so that the following fields are taken from the
        // right positions.
        reader.ReadInt32();
        int dataOffset = reader.ReadInt32();
        int dataSize = reader.ReadInt32();
        reader.ReadInt32();
        int length = reader.ReadInt32();
        // Seeks to the image data rather than reading on, so any bytes between the header and the
        // data are skipped.
        reader.BaseStream.Position = (long)(recordStart + dataOffset);
        imageBytes = ImageDataReader.tud((System.IO.BinaryReader)reader, dataSize, length);
    }

    internal BrushDescriptor CreateBlock(TransformMatrix transform)
    {
        PenFlags current = kind;

        switch (current)
        {
            // Kind 1 means no fill. It returns null without touching the cached brush.
            case (PenFlags)1:
                return null;
            case (PenFlags)0:
                brush = new SolidFill(foreColor);
                break;
            case (PenFlags)2:
                // The hatch takes its style from format and its colors from both fore and back.
                brush = new HatchPattern(format, foreColor, backColor);
                break;
            // These kinds, and any other value except 240, leave brush as it is. The result is
            // then the brush from an earlier call, or null.
            case (PenFlags)3:
            case (PenFlags)4:
            case (PenFlags)5:
            case (PenFlags)6:
            case (PenFlags)7:
            case (PenFlags)8:
            case (PenFlags)9:
                break;
            default:
                {
                    if (current != (PenFlags)240)
                    {
                        break;
                    }
                    TextureBrushModel texture = new TextureBrushModel(imageBytes, wrapMode);
                    // The transform is applied to the texture before it is cached and returned, so
                    // each call rebuilds the texture for the current transform.
                    texture.burw(transform);
                    brush = texture;
                    break;
                }
        }
        return brush;
    }

    PixelKind2 IItemProvider.GetItem()
    {
        return (PixelKind2)1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetIndex()
    {
        return index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetIndex(int value)
    {
        index = value;
    }

    internal PenFlags GetKind()
    {
        return kind;
    }

    internal void SetKind(PenFlags value)
    {
        kind = value;
    }

    internal ArgbColor GetForeColor()
    {
        return foreColor;
    }

    internal void SetForeColor(ArgbColor value)
    {
        foreColor = value;
    }

    internal ArgbColor GetBackColor()
    {
        return backColor;
    }

    internal void SetBackColor(ArgbColor value)
    {
        backColor = value;
    }

    internal BrushHandle GetFormat()
    {
        return format;
    }

    internal void SetFormat(BrushHandle value)
    {
        format = value;
    }
}

internal sealed class GraphicState : ContentNodeBase
{
    /// <summary>
    /// Both alphas default to 1, which is full opacity.
    /// </summary>
    private float strokeAlpha = 1f;

    private float fillAlpha = 1f;

    internal GraphicState(RenderContext2 context) : base(context) { }

    /// <summary>
    /// Writes an entry header, an opened dictionary, a fixed type pair and the two alpha entries,
    /// then closes the dictionary and writes the footer. When InfoProvider.anpi() is true, both
    /// alpha keys get one fixed string instead of the numbers.
    /// </summary>
    public override void Write(IndexWriter writer)
    {
        writer.WriteEntry(this);
        writer.bfeo();
        writer.bfeq(StringDecoder.DecodeString(312833292), StringDecoder.DecodeString(312835210));
        if (!InfoProvider.anpi())
        {
            writer.bfeq(StringDecoder.DecodeString(312835227), strokeAlpha);
            writer.bfeq(StringDecoder.DecodeString(312835217), fillAlpha);
        }
        else
        {
            writer.bfeq(StringDecoder.DecodeString(312835227), StringDecoder.DecodeString(312477370));
            writer.bfeq(StringDecoder.DecodeString(312835217), StringDecoder.DecodeString(312477370));
        }
        writer.bfep();
        writer.WriteFooter();
    }

    /// <summary>
    /// The comparison uses exact float equality. A state holding NaN therefore never equals another
    /// state, not even itself.
    /// </summary>
    internal bool IsEqualTo(GraphicState other)
    {
        if (other == null)
        {
            return false;
        }
        if (strokeAlpha != other.strokeAlpha)
        {
            return false;
        }
        return fillAlpha == other.fillAlpha;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override ResourceKind GetKind()
    {
        return ResourceKind.ExtGState;
    }

    internal float GetStrokeAlpha()
    {
        return strokeAlpha;
    }

    internal void SetStrokeAlpha(float value)
    {
        strokeAlpha = value;
    }

    internal float GetFillAlpha()
    {
        return fillAlpha;
    }

    internal void SetFillAlpha(float value)
    {
        fillAlpha = value;
    }
}

internal sealed class CodecFilter : StreamFilter2
{
    private readonly PdfCompression compression;

    private readonly ImageData2 imageData;

    internal CodecFilter(PdfCompression compression, ImageData2 imageData)
    {
        this.compression = compression;
        this.imageData = imageData;
    }

    internal override System.IO.Stream __n90f856f23a34c56beaa4f1d2(System.IO.Stream stream)
    {
        // Compression 7 selects mode 3, and every other value selects 4. Configure still rejects
        // values other than 7 and 8 through GetFilterParameter.
        dbd mode = (dbd)(compression == (PdfCompression)7 ? 3 : 4);
        // The output stream is wrapped rather than written directly, so the data passes through
        // the pixel writer together with two values from imageData, the first converted to float.
        return new PixelStreamWriter(stream, mode, (float)imageData.bshw(), imageData.bsht());
    }

    /// <summary>
    /// Writes key/value pairs between the two marker calls. The parameter entry throws for
    /// unsupported compressions before the remaining pairs are written.
    /// </summary>
    internal override void Configure(IndexWriter writer)
    {
        writer.bfeq(StringDecoder.DecodeString(312835239), StringDecoder.DecodeString(312835257));
        writer.bfen(StringDecoder.DecodeString(312835139));
        writer.bfeq(StringDecoder.DecodeString(312835181), GetFilterParameter());
        writer.bfeq(StringDecoder.DecodeString(312835170), imageData.bsht());
        writer.bfeq(StringDecoder.DecodeString(312835189), imageData.bshu());
        writer.bfen(StringDecoder.DecodeString(312946506));
    }

    /// <summary>
    /// Compression 7 gives 0 and compression 8 gives -1. Any other value throws
    /// InvalidOperationException.
    /// </summary>
    private int GetFilterParameter()
    {
        PdfCompression current = compression;
        if (current != (PdfCompression)7)
        {
            if (current == (PdfCompression)8)
            {
                return -1;
            }
            throw new System.InvalidOperationException(StringDecoder.DecodeString(312835081));
        }
        return 0;
    }
}

internal sealed class BitMath4
{
    /// <summary>
    /// The &gt;&gt;&gt; operator fills with zeros. For example, UnsignedShiftRight(-1, 28) is 15.
    /// C# masks the count to its low 5 bits for int and 6 bits for long, so a count of 32 on an int
    /// shifts by 0.
    /// </summary>
    public static int UnsignedShiftRight(int value, int count)
    {
        return value >>> count;
    }

    public static long UnsignedShiftRight(long value, int count)
    {
        return value >>> count;
    }

    /// <summary>
    /// Returns 0 for an empty buffer without reading and -1 when the reader yields nothing,
    /// otherwise the count read. Each char is narrowed to its low byte, so 0x20AC becomes 0xAC.
    /// </summary>
    public static int ReadAsBytes(System.IO.TextReader reader, byte[] buffer, int offset, int count)
    {
        if (buffer.Length == 0)
        {
            return 0;
        }

        // The char array matches the buffer's size, so the same offset and count index both
        // arrays.
        char[] chars = new char[buffer.Length];
        int read = reader.Read(chars, offset, count);

        if (read == 0)
        {
            return -1;
        }

        for (int i = offset; i < offset + read; i++)
        {
            buffer[i] = (byte)chars[i];
        }

        return read;
    }

    internal static byte[] ToUtf8Bytes(string text)
    {
        // Encoding.GetBytes throws ArgumentNullException for null text.
        return System.Text.Encoding.UTF8.GetBytes(text);
    }

    internal static char[] FromUtf8Bytes(byte[] bytes)
    {
        return System.Text.Encoding.UTF8.GetChars(bytes);
    }
}

[Tag]
internal sealed class VectorImageFormat : VectorRasterizingExporter
{
    /// <summary>
    /// Set by BeginExport and read by SaveCore. SaveCore needs this image set before it runs.
    /// </summary>
    private SelneNo.Image image;

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetFormatName()
    {
        return StringDecoder.DecodeString(312536063);
    }

    protected override RasterMode GetRasterFormat()
    {
        return (RasterMode)6;
    }

    protected override bool CanExport(
        SelneNo.Image source, SelneNo.ImageOptionsBase options)
    {
        return false;
    }

    protected override bool ShouldStopExport()
    {
        return true;
    }

    protected override void ExportSingleImage(SelneNo.Image source, System.IO.Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds)
    {
        throw new System.NotSupportedException();
    }

    protected override void BeginExport(SelneNo.Image source, System.IO.Stream stream, SelneNo.ImageOptionsBase options, ExporterBase.PageContext context, SelneNo.Rectangle bounds, bool isFirst)
    {
        image = source;
    }

    protected override void SaveCore(ExporterBase.PageContext context, PaperSettings paper, System.IO.Stream stream, SelneNo.ImageOptionsBase options, SelneNo.Rectangle bounds)
    {
        // White is used unless rasterization options are given, and then their background color is
        // converted through its ARGB value.
        ArgbColor background = ArgbColor.White;
        if (options.VectorRasterizationOptions != null)
        {
            background = new ArgbColor(options.VectorRasterizationOptions.BackgroundColor.ToArgb());
        }
        // The image is first rasterized onto the paper settings. The same paper is then handed to
        // the DXF exporter, whose result is written to the stream.
        new VectorImageRasterizer(image, paper, background).Rasterize(options.VectorRasterizationOptions, default(SelneNo.Rectangle), null);
        DxfImageExporter exporter = new DxfImageExporter(new PaperSettings[] { paper });
        // The cast requires the options to be DXF options. Any other options type throws
        // InvalidCastException at this point.
        EldeTix eldeTix = exporter.Export((SelneNo.ImageOptions.DxfOptions)options);
        DocumentWriter writer = new DocumentWriter(stream, eldeTix, CodePage.Default);
        writer.Execute();
    }
}

internal sealed class CipherStream : WriteOnlyStream
{
    /// <summary>
    /// The RC4 keystream advances with every byte transformed, so bytes must be written in stream
    /// order to encrypt as expected.
    /// </summary>
    private readonly Rc4Cipher cipher;

    private readonly byte[] singleByte;

    public CipherStream(System.IO.Stream stream, byte[] key, int offset, int count) : base(stream)
    {
        singleByte = new byte[1];
        cipher = new Rc4Cipher();
        // Only key bytes from offset up to offset + count form the key.
        cipher.Initialize(key, offset, count);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // The work buffer is capped at 4192 bytes. For example, 10000 bytes are encrypted in
        // chunks of 4192, 4192 and 1616. A count of 0 allocates an empty array and skips the loop.
        byte[] encrypted = new byte[System.Math.Min(count, 4192)];
        while (count > 0)
        {
            int chunk = System.Math.Min(count, encrypted.Length);
            cipher.Transform(buffer, offset, chunk, encrypted, 0);
            innerStream.Write(encrypted, 0, chunk);
            count -= chunk;
            offset += chunk;
        }
    }

    public override void WriteByte(byte value)
    {
        // Reuses one array for single bytes instead of allocating one per call.
        singleByte[0] = value;
        Write(singleByte, 0, 1);
    }
}

internal sealed class AssumedObjectSerializer : IBinarySerializer
{
    public void WriteObject(object value, System.IO.BinaryWriter writer)
    {
        // A presence flag comes first, so null round-trips as a single false byte.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        // A value of any other type throws InvalidCastException after the presence flag has
        // already been written.
        SelneNo.Masking.Options.AssumedObjectData data = (SelneNo.Masking.Options.AssumedObjectData)value;
        writer.Write((int)data.Type);
        ObjectSerializer.WriteObject(data.Bounds, typeof(SelneNo.Rectangle), writer);
    }

    public object ReadObject(System.IO.BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        // Fields are read in the order they were written: the type as an int, then the bounds
        // rectangle.
        int type = reader.ReadInt32();
        SelneNo.Rectangle bounds = (SelneNo.Rectangle)ObjectSerializer.ReadObject(typeof(SelneNo.Rectangle), reader);
        return new SelneNo.Masking.Options.AssumedObjectData((SelneNo.Masking.Options.DetectedObjectType)type, bounds);
    }
}

/// <summary>
/// Every byte passed to Advance is collected, and parentheses depth is tracked along the way.
/// FindPattern reports the closing pattern only at depth zero, so nested parenthesized content
/// stays in the text. Finish then publishes the collected text.
/// </summary>
internal sealed class BalancedTextScanner : PatternNode
{
    private string text;

    private System.Text.StringBuilder builder;

    private int depth;

    public BalancedTextScanner(PatternNode parent, byte[] data) : base(parent, data)
    {
        SetMatched(true);
        // One ASCII-encoded pattern goes into boow, and boov is left empty.
        boow = new byte[][] { System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312689996)) };
        boov = new byte[0][];
        builder = new System.Text.StringBuilder();
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    /// <summary>
    /// Clears text, depth and builder before the base reset, so a reused scanner does not carry
    /// over earlier content or nesting.
    /// </summary>
    public override void ResetState()
    {
        text = null;
        depth = 0;
        builder = new System.Text.StringBuilder();
        base.ResetState();
    }

    protected override byte[] FindPattern(int position, out int matchPosition)
    {
        matchPosition = -1;
        byte[] pattern = System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312689988));

        // A match while parentheses are still open is ignored. The method then returns null with
        // matchPosition at -1, and scanning continues.
        if (ByteStringHelper.MatchesAt(booy, position, pattern))
        {
            if (depth == 0)
            {
                matchPosition = position;
                return pattern;
            }
        }

        return null;
    }

    protected override void Advance(int position)
    {
        // Bytes 40 and 41 are the ASCII parentheses. A stray closing one leaves depth at zero, so
        // a match is still accepted.
        if (booy[position] == 40)
        {
            depth++;
        }
        else if (booy[position] == 41 && depth > 0)
        {
            depth--;
        }
        // Each byte is decoded on its own as ASCII, so bytes above 127 become '?'.
        builder.Append(System.Text.Encoding.ASCII.GetString(new byte[] { booy[position] }));
        base.Advance(position);
    }

    protected override void Finish()
    {
        // The text becomes available only here. Before Finish, GetText returns null or a value set
        // by SetText.
        text = builder.ToString();
        base.Finish();
    }
}
