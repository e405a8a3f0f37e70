/*
 * Groups small helpers for serialization, text scanning and image rendering. ChecksumStream passes
 * reads and writes through to an inner stream while feeding the same bytes to a CRC-32 calculator,
 * and can stop reads at a length limit; its JSON form carries the inner stream's bytes. ItemWriter
 * emits a zero byte followed by a table of big-endian 16-bit values, and TextScanner2 walks a
 * string by position with peek, advance and skip operations. VectorRasterizer2 builds a page of
 * picture and text shapes from a PSD image, placing each text line by summing run widths so that
 * alignment offsets and advances agree.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Only members marked JsonProperty are serialized: the leave-open flag, the checksum calculator,
/// the inner stream reference and the inner stream's contents through SerializableStream.
/// lengthLimit is not among them, so a deserialized instance reads without a limit.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class ChecksumStream : System.IO.Stream
{
    [Newtonsoft.Json.JsonProperty]
    private bool lleaveOpen;
    [Newtonsoft.Json.JsonProperty]
    private Crc32Calculator ccrc32;
    [Newtonsoft.Json.JsonProperty]
    private System.IO.Stream iinnerStream;
    /// <summary>
    /// -99 means no limit. A limit passed to the constructor replaces it, and Length and Read
    /// compare against NoLengthLimit to tell the two cases apart.
    /// </summary>
    private readonly long lengthLimit = -99;
    private static readonly long NoLengthLimit = -99;
    /// <summary>
    /// Used by the JSON deserializer. It leaves every field at its initializer until the JSON
    /// members fill them in.
    /// </summary>
    [Newtonsoft.Json.JsonConstructor]
    private protected ChecksumStream() : base()
    {
    }
    /// <summary>
    /// Starts a fresh CRC-32 calculator, so the checksum and byte count cover only traffic through
    /// this wrapper, not what the inner stream held before.
    /// </summary>
    private ChecksumStream(bool leaveOpen, long length, System.IO.Stream innerStream) : base()
    {
        iinnerStream = innerStream;
        ccrc32 = new Crc32Calculator();
        lengthLimit = length;
        lleaveOpen = leaveOpen;
    }

    public override bool CanRead
    {
        get
        {
            return this.iinnerStream.CanRead;
        }
    }

    /// <summary>
    /// Reported false because Position comes from the calculator's byte count rather than from the
    /// inner stream; Seek, SetLength and the Position setter all throw NotSupportedException.
    /// </summary>
    public override bool CanSeek
    {
        get
        {
            return false;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return this.iinnerStream.CanWrite;
        }
    }

    /// <summary>
    /// Returns the CRC-32 of every byte passed to the calculator so far, by Read and by Write
    /// alike.
    /// </summary>
    public int GetChecksum()
    {
        return this.ccrc32.GetCrc32();
    }

    public bool GetLeaveOpen()
    {
        return this.lleaveOpen;
    }

    public void SetLeaveOpen(bool leaveOpen)
    {
        lleaveOpen = leaveOpen;
    }

    /// <summary>
    /// With a limit set, this reports the limit itself rather than the inner length, even if the
    /// inner stream is shorter.
    /// </summary>
    public override long Length
    {
        get
        {
            if (lengthLimit == NoLengthLimit)
            {
                return this.iinnerStream.Length;
            }
            return lengthLimit;
        }
    }
    /// <summary>
    /// Reads as the calculator's running total, the same value as GetBytesProcessed, so it starts
    /// at zero whatever the inner stream's own position.
    /// </summary>
    public override long Position
    {
        get
        {
            return this.ccrc32.GetTotalBytesRead();
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    public long GetBytesProcessed()
    {
        return this.ccrc32.GetTotalBytesRead();
    }
    /// <summary>
    /// The getter needs an inner stream that supports Length and Position. It rewinds to zero,
    /// reads everything into an array of the full length, then restores the old position, so
    /// serializing does not disturb a reader mid-stream.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private protected byte[] SerializableStream
    {
        get
        {
            if (iinnerStream == null)
            {
                return null;
            }
            byte[] mem = new byte[iinnerStream.Length];
            long streamPosition = iinnerStream.Position;
            iinnerStream.Position = 0;
            StreamHelpers2.ReadFully(iinnerStream, mem, 0, (int)iinnerStream.Length);
            iinnerStream.Position = streamPosition;
            return mem;
        }
        // A null value leaves the inner stream unchanged. Otherwise the bytes are written into a
        // new TempFileStream, which is rewound to zero so that later reads start at the first
        // byte.
        set
        {
            if (value != null)
            {
                iinnerStream = new TempFileStream();
                iinnerStream.Write(value, 0, value.Length);
                iinnerStream.Position = 0;
            }
        }
    }
    /// <summary>
    /// The base close runs first. The inner stream is closed only when leaveOpen is false, so a
    /// caller that set it through SetLeaveOpen can keep using the inner stream afterwards.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (!lleaveOpen)
        {
            this.iinnerStream.Close();
        }
    }
    public override void Flush()
    {
        this.iinnerStream.Flush();
    }
    /// <summary>
    /// Caps each read at the bytes left before the limit, measured by the calculator's running
    /// total. Example: limit 100, 90 bytes already counted and count 64 give toRead 10; the next
    /// call finds 100 &gt;= 100 and returns 0 without touching the inner stream.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        int toRead = count;
        if (lengthLimit != NoLengthLimit)
        {
            if (ccrc32.GetTotalBytesRead() >= lengthLimit)
            {
                return 0;
            }

            var remaining = lengthLimit - ccrc32.GetTotalBytesRead();
            if (remaining < count)
            {
                toRead = (int)remaining;
            }
        }

        int read = iinnerStream.Read(buffer, offset, toRead);
        // Only the bytes actually returned are hashed, so a short read from the inner stream keeps
        // the checksum in step with the data.
        if (read > 0)
        {
            this.ccrc32.UpdateBuffer(buffer, offset, read);
        }
        return read;
    }
    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        throw new NotSupportedException();
    }
    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }
    /// <summary>
    /// Bytes are hashed before they are written, and no length limit applies on this path. A zero
    /// count skips the calculator but is still forwarded to the inner stream.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
        if (count > 0)
        {
            this.ccrc32.UpdateBuffer(buffer, offset, count);
        }

        iinnerStream.Write(buffer, offset, count);
    }
}
/// <summary>
/// Writes the table held in LookupTables7 when flushed; it keeps the three references given to the
/// constructor.
/// </summary>
internal sealed class ItemWriter : IFlushable
{
    private LookupTables7 lookupTables;
    private ContainerRef container;
    private BigEndianWriter writer;
    public ItemWriter(ContainerRef container, LookupTables7 lookupTables, BigEndianWriter writer)
    {
        this.lookupTables = lookupTables;
        this.container = container;
        this.writer = writer;
    }
    /// <summary>
    /// Emits one zero byte, then entries 1 through count - 1 of the primary lookup table as
    /// big-endian UInt16 values; entry 0 is not written. Example: a count of 4 yields 1 + 3 × 2 = 7
    /// bytes, and a count of 1 or less writes only the zero byte. The table must hold at least
    /// count entries.
    /// </summary>
    public void Flush()
    {
        writer.WriteByte(0);
        int count = container.cjsm().bpii();
        for (int index = 1; index < count; index++)
        {
            writer.WriteUInt16BigEndian(lookupTables.GetPrimaryLookup()[index]);
        }
    }
}
/// <summary>
/// Base for items tagged with a PrimitiveKind fixed at construction; every subclass must supply its
/// own ToString.
/// </summary>
internal abstract class ItemBase
{
    private readonly PrimitiveKind kind;
    public abstract override System.String ToString();
    protected ItemBase(PrimitiveKind kind)
    {
        this.kind = kind;
    }
    public PrimitiveKind GetItem()
    {
        return this.kind;
    }
}

/// <summary>
/// Lazy projection of a source sequence through a selector, acting as both enumerable and
/// enumerator. The source enumerator is taken once in the constructor, so walking this value
/// consumes that single enumerator.
/// </summary>
internal struct SelectEnumerator<T0, T1> : IEnumerable<T1>, System.Collections.IEnumerable, IEnumerator<T1>, System.Collections.IEnumerator, IDisposable
{
    private readonly ItemPredicate<T0, T1> selector;
    private readonly System.Collections.Generic.IEnumerator<T0> source;
    public SelectEnumerator(System.Collections.Generic.IEnumerable<T0> items, ItemPredicate<T0, T1> selector)
    {
        this.selector = selector;
        source = items.GetEnumerator();
    }
    /// <summary>
    /// The selector runs on every read of Current, so reading it twice calls the selector twice on
    /// the same source item.
    /// </summary>
    public T1 Current
    {
        get
        {
            return this.selector(source.Current);
        }
    }

    object System.Collections.IEnumerator.Current
    {
        get
        {
            return this.Current;
        }
    }
    public bool MoveNext()
    {
        return this.source.MoveNext();
    }
    public void Reset()
    {
        this.source.Reset();
    }
    /// <summary>
    /// Returns this struct boxed. Every boxed copy holds the same source enumerator, so they
    /// advance together, and disposing any one of them disposes the source.
    /// </summary>
    public IEnumerator<T1> GetEnumerator()
    {
        return this;
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
    public void Dispose()
    {
        this.source.Dispose();
    }
}
/// <summary>
/// Classifies a value node as the standard object type, the standard dynamic type or a named type.
/// </summary>
internal sealed class SpecialTypeInfo : ValueNodeBase
{
    private bool isObject;
    private bool isDynamic;
    private System.String typeName;
    /// <summary>
    /// Both checks use == against fixed entries of ValueCatalog.StandardProperties and return
    /// early, so at most one flag is set and typeName stays null in those cases. Only other values
    /// use their string value as the type name.
    /// </summary>
    private SpecialTypeInfo(ValueBase value) : base(value)
    {
        if (ValueCatalog.StandardProperties.bvji == value)
        {
            isObject = true;
            return;
        }

        if (ValueCatalog.StandardProperties.bvmd == value)
        {
            isDynamic = true;
            return;
        }

        typeName = GetStringValue();
    }
    internal static SpecialTypeInfo Create(ValueBase value)
    {
        return new SpecialTypeInfo(value);
    }
    public bool IsObjectType()
    {
        return isObject;
    }
    public bool IsDynamicType()
    {
        return isDynamic;
    }
    public System.String GetTypeName()
    {
        return typeName;
    }
}
/// <summary>
/// The product and version strings are decoded once, at type initialization. Version and
/// FileVersion decode the same argument and so hold equal strings.
/// </summary>
[TagAttribute]
internal sealed class StringKeys2
{
    public static readonly string Product = StringDecoder.DecodeString(312607308);
    public static readonly string Version = StringDecoder.DecodeString(312607342);
    public static readonly string FileVersion = StringDecoder.DecodeString(312607342);
    public static readonly int MajorVersion = 26;
    public static readonly int MinorVersion = 11;
}

/// <summary>
/// Turns an OptionList value into operands, mapping three fixed standard properties to numbers and
/// every other item to its string value.
/// </summary>
internal sealed class OperandList : ValueNodeBase
{
    private readonly System.Collections.Generic.IList<OperandList.Operand> operands;
    /// <summary>
    /// value must be an OptionList, because otherwise the as cast yields null and the foreach
    /// throws NullReferenceException. The foreach also casts each element to LineStyleBase.
    /// Operands keep the source order.
    /// </summary>
    private OperandList(ValueBase value) : base(value)
    {
        operands = new System.Collections.Generic.List<OperandList.Operand>();
        foreach (LineStyleBase item in value as OptionList)
        {
            // bvqi, bvqj and bvqk become diy.Zero, diy.One and diy.Two. The continue and the
            // else-if chain have the same effect: one operand per item.
            if (item == ValueCatalog.StandardProperties.bvqi)
            {
                operands.Add(OperandList.Operand.FromNumber(diy.Zero));
                continue;
            }

            if (item == ValueCatalog.StandardProperties.bvqj)
            {
                operands.Add(OperandList.Operand.FromNumber(diy.One));
            }
            else if (item == ValueCatalog.StandardProperties.bvqk)
            {
                operands.Add(OperandList.Operand.FromNumber(diy.Two));
            }
            else
            {
                operands.Add(OperandList.Operand.FromText(item.GetStringValue()));
            }
        }
    }
    internal static OperandList Create(ValueBase value)
    {
        return new OperandList(value);
    }
    public System.Collections.Generic.IList<OperandList.Operand> GetOperands()
    {
        return operands;
    }
    /// <summary>
    /// Holds a number or a text, never both. The number constructor leaves text null and the text
    /// constructor leaves number empty, so GetNumber().HasValue tells the two apart.
    /// </summary>
    public sealed class Operand
    {
        private readonly System.Nullable<diy> number;
        private readonly System.String text;
        private Operand(System.String text)
        {
            this.text = text;
        }
        private Operand(diy number)
        {
            this.number = number;
        }
        internal static OperandList.Operand FromText(System.String text)
        {
            return new OperandList.Operand(text);
        }
        internal static OperandList.Operand FromNumber(diy number)
        {
            return new OperandList.Operand(number);
        }
        public System.Nullable<diy> GetNumber()
        {
            return number;
        }
        public System.String GetText()
        {
            return text;
        }
    }
}
/// <summary>
/// Keeps one array per instance, taken from the source's pool on first use.
/// </summary>
internal sealed class ReusableBuffer<T0>
{
    public readonly TiledBuffer<T0> Source;
    private T0[] items;
    public ReusableBuffer(TiledBuffer<T0> source)
    {
        Source = source;
    }
    /// <summary>
    /// Later calls zero the whole array and return the same instance, so anything still holding an
    /// earlier result sees its contents cleared.
    /// </summary>
    public T0[] GetBuffer()
    {
        if (items == null)
        {
            items = Source.Pool.awmk();
        }
        else
        {
            System.Array.Clear((System.Array)items, 0, items.Length);
        }
        return items;
    }
}
/// <summary>
/// Cursor over a string. The position runs from 0 to text.Length, and every advance stops at that
/// end.
/// </summary>
internal sealed class TextScanner2
{
    /// <summary>
    /// default(char), '\0'. PeekAt returns it for any index at or past the end.
    /// </summary>
    public static readonly char EndOfText = default;
    private int position = default;
    private System.String text;
    public TextScanner2() : this(null)
    {
    }
    /// <summary>
    /// A null text is stored as an empty string, so the scanner starts at its end and Peek returns
    /// EndOfText.
    /// </summary>
    public TextScanner2(System.String text)
    {
        this.text = text ?? System.String.Empty;
    }
    public System.String GetText()
    {
        return this.text;
    }
    public int GetPosition()
    {
        return this.position;
    }
    public int GetRemaining()
    {
        return this.text.Length - this.position;
    }
    public bool IsAtEnd()
    {
        return this.position >= this.text.Length;
    }
    public void Reset()
    {
        this.position = 0;
    }
    /// <summary>
    /// Replaces the text and rewinds to the start, treating null as empty as the constructor does.
    /// </summary>
    public void SetText(System.String text)
    {
        this.text = text ?? System.String.Empty;
        this.position = 0;
    }
    public char Peek()
    {
        return this.PeekAt(0);
    }
    /// <summary>
    /// Only the upper bound is checked, so offset must keep the index non-negative.
    /// </summary>
    public char PeekAt(int offset)
    {
        int index = this.position + offset;
        return index < this.text.Length ? this.text[index] : TextScanner2.EndOfText;
    }
    /// <summary>
    /// Passes text.Length as the exclusive end, returning everything from start onward; note that
    /// Substring takes an end index, not a length.
    /// </summary>
    public System.String SubstringFrom(int start)
    {
        return this.Substring(start, this.text.Length);
    }
    public System.String Substring(int start, int end)
    {
        return this.text.Substring(start, end - start);
    }
    public void Advance()
    {
        AdvanceBy(1);
    }
    /// <summary>
    /// Clamped at text.Length. For example, with 5 characters, position 3 and count 10, the
    /// position becomes 5.
    /// </summary>
    public void AdvanceBy(int count)
    {
        position = System.Math.Min(position + count, text.Length);
    }
    /// <summary>
    /// Searches from the current position, and a match leaves the position on its first character.
    /// When the string is not found, the position moves to the end instead of becoming -1, so
    /// IsAtEnd then reports true.
    /// </summary>
    public void AdvanceToString(System.String value, bool ignoreCase)
    {
        position = text.IndexOf(value, position, ignoreCase ? System.StringComparison.OrdinalIgnoreCase : System.StringComparison.Ordinal);
        if (position < 0)
        {
            position = text.Length;
        }
    }
    /// <summary>
    /// As with AdvanceToString, a miss moves the position to the end.
    /// </summary>
    public void AdvanceToChar(char value)
    {
        position = text.IndexOf(value, position);
        if (position < 0)
        {
            position = text.Length;
        }
    }
    /// <summary>
    /// A miss on all of the characters moves the position to the end.
    /// </summary>
    public void AdvanceToAny(char[] values)
    {
        position = text.IndexOfAny(values, position);
        if (position < 0)
        {
            position = text.Length;
        }
    }
    public void SkipChars(char[] values)
    {
        while (this.ContainsChar(this.Peek(), values))
        {
            this.Advance();
        }
    }
    /// <summary>
    /// Stops on a '\r' or '\n' without consuming it, or at the end of the text, so the line break
    /// itself is left for the caller.
    /// </summary>
    public void SkipLine()
    {
        for (char current = this.Peek(); current != '\r' && current != '\n' && !this.IsAtEnd(); current = this.Peek())
        {
            this.Advance();
        }
    }
    /// <summary>
    /// Stops at the end because EndOfText is not whitespace.
    /// </summary>
    public void SkipWhitespace()
    {
        while (System.Char.IsWhiteSpace(this.Peek()))
        {
            this.Advance();
        }
    }
    protected bool ContainsChar(char value, char[] values)
    {
        foreach (char candidate in values)
        {
            if (value == candidate)
            {
                return true;
            }
        }
        return false;
    }
}
/// <summary>
/// Converts a PsdImage into a page of vector shapes.
/// </summary>
[TagAttribute]
internal sealed class VectorRasterizer2 : VectorRasterizerBase
{
    private readonly PsdImage image;
    public VectorRasterizer2(PsdImage image)
    {
        this.image = image;
    }
    /// <summary>
    /// The page size is the image size converted to SizeF.
    /// </summary>
    protected override SelneNo.SizeF GetPageSize()
    {
        return (SelneNo.SizeF)this.image.Size;
    }
    /// <summary>
    /// If a text layer exists at any depth, the page gets a blank picture of the image size, then a
    /// shape for each visible top-level layer, so text becomes TextShape2 runs. Otherwise the whole
    /// image goes in as one picture at the origin. In both cases the given group is appended last;
    /// options and bounds are not read here.
    /// </summary>
    public override PaperSettings Rasterize(SelneNo.ImageOptions.VectorRasterizationOptions options, SelneNo.Rectangle bounds, ShapeGroup2 group)
    {
        var page = new PaperSettings(this.image.Width, this.image.Height);
        if (HasTextLayers(this.image.GetLayers()))
        {
            // The blank background is disposed right after CreatePicture copies its pixels through
            // the saver.
            using (var background = new CachedRasterImage2(null, this.image.Width, this.image.Height))
            {
                page.AddChild(CreatePicture(background, System.Drawing.PointF.Empty));
            }
            AddLayers(image.GetLayers(), page);
        }
        else
        {
            page.AddChild(CreatePicture(image, System.Drawing.PointF.Empty));
        }

        page.AddChild(group);
        return page;
    }
    /// <summary>
    /// Builds a picture from a layer's Container raster image, placed at that image's bounds
    /// origin. Pixels are loaded tile by tile through TileProcessor and PartialPixelLoader2, and
    /// the saver is disposed even when loading throws.
    /// </summary>
    private static PictureShape CreateSourcePicture(ImageSourceBase source)
    {
        var sourceImage = (SelneNo.RasterImage)source.Container;
        var bounds = sourceImage.Bounds;
        var location = new System.Drawing.PointF(bounds.X, bounds.Y);
        bounds = sourceImage.Bounds;
        PictureShape picture = new PictureShape(location, new System.Drawing.SizeF(bounds.Width, bounds.Height));
        BitmapSaver saver = new BitmapSaver(new System.Drawing.Size(sourceImage.Bounds.Width, sourceImage.Bounds.Height), picture);
        try
        {
            SelneNo.IPartialArgb32PixelLoader loader = new VectorRasterizer2.PixelLoader(saver);
            PartialPixelLoader2 partialLoader = new PartialPixelLoader2(sourceImage, loader);
            TileProcessor.Process(sourceImage.Bounds, partialLoader, null);
        }
        finally
        {
            ((System.IDisposable)saver).Dispose();
        }
        return picture;
    }
    /// <summary>
    /// Loads every pixel of the raster image as ARGB32 through PixelLoader into a same-sized
    /// picture at location.
    /// </summary>
    private static PictureShape CreatePicture(SelneNo.RasterImage rasterImage, System.Drawing.PointF location)
    {
        PictureShape picture = new PictureShape(location, new System.Drawing.SizeF(rasterImage.Width, rasterImage.Height));
        BitmapSaver saver = new BitmapSaver(new System.Drawing.Size(rasterImage.Width, rasterImage.Height), picture);
        try
        {
            VectorRasterizer2.PixelLoader pixelLoader = new VectorRasterizer2.PixelLoader(saver);
            SelneNo.IPartialArgb32PixelLoader loader = pixelLoader;
            rasterImage.LoadPartialArgb32Pixels(rasterImage.Bounds, loader);
        }
        finally
        {
            ((System.IDisposable)saver).Dispose();
        }
        return picture;
    }
    /// <summary>
    /// Recurses into groups, so a text layer nested anywhere counts. A null array counts as none.
    /// </summary>
    private static bool HasTextLayers(PsdLayer[] layers)
    {
        if (layers == null)
        {
            return false;
        }

        foreach (PsdLayer layer in layers)
        {
            if (layer is TextLayer)
            {
                return true;
            }

            if (layer is PsdLayerGroup)
            {
                if (HasTextLayers(((PsdLayerGroup)layer).GetChildLayers2()))
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Walks only the given level. Invisible layers and group layers are skipped, so children of
    /// groups are not added here. Text layers become text shapes, image-source layers become
    /// pictures from their container, and other layers become pictures at their left and top.
    /// </summary>
    private static void AddLayers(PsdLayer[] layers, CompositeNode parent)
    {
        if (layers == null)
        {
            return;
        }

        foreach (PsdLayer layer in layers)
        {
            if (!layer.IsVisible())
            {
                continue;
            }

            if (layer is PsdLayerGroup)
            {
                continue;
            }

            if (layer is TextLayer)
            {
                AddTextLayer((TextLayer)layer, parent);

                continue;
            }

            if (layer is ImageSourceBase)
            {
                parent.AddChild(CreateSourcePicture((ImageSourceBase)layer));

                continue;
            }

            // Both width and height must be zero or less to skip, so a layer with zero width but
            // positive height still gets a picture.
            if (layer.Width <= 0 && layer.Height <= 0)
            {
                continue;
            }

            parent.AddChild(CreatePicture(layer, new System.Drawing.PointF(layer.GetLeft(), layer.GetTop())));
        }
    }
    /// <summary>
    /// Each text layer gets its own ShapeGroup2. It is transformed only when the layer supplies
    /// exactly six values, which become the TransformMatrix arguments in order.
    /// </summary>
    private static void AddTextLayer(TextLayer layer, CompositeNode parent)
    {
        int lineIndex;
        ShapeGroup2 group = new ShapeGroup2();
        if (layer.GetTransform() != null && layer.GetTransform().Length == 6)
        {
            group.SetRenderTransform(new TransformMatrix((float)layer.GetTransform()[0], (float)layer.GetTransform()[1], (float)layer.GetTransform()[2], (float)layer.GetTransform()[3], (float)layer.GetTransform()[4], (float)layer.GetTransform()[5]));
        }

        parent.AddChild(group);
        TextRasterizer rasterizer = new TextRasterizer(layer, null);
        // The rendered image is only disposed; the lines come from the layout read from the
        // rasterizer.
        SelneNo.RasterImage rendered = rasterizer.Render(false);
        try
        {
            lkp layout = rasterizer.GetLayout();
            int lineCount = layout.avdy();
            // y starts at 0 and grows by the padding of each line after the first. For example,
            // paddings 0, 12 and 14 put the lines at y 0, 12 and 26; the first line's padding is
            // ignored.
            int y = 0;
            for (lineIndex = 0; lineIndex < lineCount; lineIndex++)
            {
                StringLayout line = layout.avea(lineIndex);
                if (lineIndex > 0)
                {
                    y += line.GetPadding();
                }
                AddLine(group, line, y);
            }
        }
        finally
        {
            if (rendered != null)
            {
                ((System.IDisposable)rendered).Dispose();
            }
        }
    }
    private static void AddLine(CompositeNode parent, StringLayout line, int y)
    {
        double x = default;
        double offset = default;
        SelneNo.StringAlignment alignment = line.GetAlignment();
        if (alignment == SelneNo.StringAlignment.Center)
        {
            offset = -(GetLineWidth(line) / 2);
        }
        else if (alignment == SelneNo.StringAlignment.Far)
        {
            offset = -GetLineWidth(line);
        }
        x = offset;
        foreach (TextLabel token in line.GetTokens())
        {
            // A token without runs only advances x by GetMaxRows, adding space but no shape.
            if (token.GetRuns() == null)
            {
                x += token.GetMaxRows();
            }
            else
            {
                // The font, fill and stroke are built once per token and shared by all its runs.
                FontSpec font = FontRegistry2.GetDefaultInstance().CreateFont(token.GetFont().Name, token.GetFont().Size, (System.Drawing.FontStyle)(token.GetFont().Style));
                BrushDescriptor brush = new SolidFill(new ArgbColor(token.GetColor().ToArgb()));
                StrokeStyle stroke = new StrokeStyle(ArgbColor.WhiteNoAlpha);
                int runIndex = 0;
                foreach (LineLayout run in token.GetRuns())
                {
                    // Indent is added when positive, and spacing only between runs of the same
                    // token. These match the sums in GetLineWidth, so centered and far lines end
                    // where the offset expects.
                    if (run.GetIndentWidth() > 0)
                    {
                        x += run.GetIndentWidth();
                    }
                    if (runIndex > 0)
                    {
                        x += run.GetSpacing();
                    }
                    System.Drawing.PointF origin = new System.Drawing.PointF((float)x, y);
                    System.String text = run.GetText();
                    SelneNo.Rectangle bounds = run.GetBounds();
                    TextShape2 shape = new TextShape2(font, brush, stroke, origin, text, new System.Drawing.SizeF(bounds.Width, bounds.Height), 0);
                    parent.AddChild(shape);
                    bounds = run.GetBounds();
                    // The next run starts after this run's width plus its margin.
                    x += bounds.Width + run.GetMargin();
                    runIndex++;
                }
            }
        }
    }
    /// <summary>
    /// Adds the same quantities that AddLine advances by. Example: one token with runs of width 30
    /// and 40, margin 2 each and spacing 5 on the second, gives 30 + 2 + 5 + 40 + 2 = 79.
    /// </summary>
    private static double GetLineWidth(StringLayout line)
    {
        double width = default;
        foreach (TextLabel token in line.GetTokens())
        {
            if (token.GetRuns() == null)
            {
                width += token.GetMaxRows();

                continue;
            }

            int runIndex = 0;
            foreach (LineLayout run in token.GetRuns())
            {
                if (run.GetIndentWidth() > 0)
                {
                    width += run.GetIndentWidth();
                }
                if (runIndex > 0)
                {
                    width += run.GetSpacing();
                }
                width += run.GetBounds().Width + run.GetMargin();
                runIndex++;
            }
        }
        return width;
    }
    /// <summary>
    /// Forwards each block of loaded pixels to the saver, turning the start and end points into a
    /// rectangle. For example, start (10, 0) and end (50, 8) give x 10, y 0, width 40, height 8.
    /// pixelsRectangle is not used.
    /// </summary>
    sealed class PixelLoader : SelneNo.IPartialArgb32PixelLoader
    {
        private readonly BitmapSaver saver;
        public PixelLoader(BitmapSaver saver)
        {
            this.saver = saver;
        }
        public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
        {
            this.saver.CopyPixels(pixels, new System.Drawing.Rectangle(start.X, start.Y, end.X - start.X, end.Y - start.Y));
        }
    }
}
