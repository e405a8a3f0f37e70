/// <summary>
/// A grab bag of internal imaging helpers that do not call one another. RowColumnRange scans
/// successive pixel blocks to keep the smallest absolute row and column holding a pixel that
/// differs from gnv, until Reset. Argb64Decoder and Rgb24Codec convert rows between raw bytes and
/// packed 32-bit ARGB ints, and PixelReaderBase works out where a region's bytes sit in a
/// row-strided source. TagBindingRegistry keeps process-wide, lock-guarded tables of bindings and
/// the disposable values they own, rebinding or disposing them as images change. The remaining
/// types cover value boxes, outline smoothing, orientation combining, fixed header offsets,
/// attribute-based tags and constant identifiers.
/// </summary>
internal sealed class RowColumnRange : RowBoundsBase
{
    /// <summary>
    /// Both starts use -1 as "not yet found", and once set they only ever decrease, so together
    /// they are a running minimum across every block passed in.
    /// </summary>
    private int rowStart = -1;
    private int columnStart = -1;
    internal RowColumnRange(RasterImageBase image, int index) : base(image, index) { }
    /// <summary>
    /// A range exists only after some block has produced a hit on both axes; a half-set pair is
    /// never formed because ExtendBounds assigns both together.
    /// </summary>
    internal override bool HasRange()
    {
        return rowStart != -1 && columnStart != -1;
    }
    internal int GetRowStart()
    {
        return rowStart;
    }
    internal int GetColumnStart()
    {
        return columnStart;
    }
    /// <summary>
    /// Finds the topmost differing pixel in this block in a first pass, then searches columns to
    /// its left in a second pass, and finally folds the block-relative result into the absolute
    /// minimums.
    /// </summary>
    public override void ExtendBounds(BlockRegion region)
    {
        // No pixel in a block whose left and top already lie at or beyond the stored starts can
        // lower either minimum, so such blocks are skipped without reading pixels.
        if (this.HasRange() && region.GetLeft() >= columnStart && region.GetTop() >= rowStart)
        {
            return;
        }
        int firstColumn;
        int row;
        int firstRow;
        int height;
        int column;
        int width;
        // Pixels are indexed row-major as column + row * width, with width taken from region.c().
        int[] pix = ScanlineHelper.v(region);
        width = region.c();
        height = region.t();
        firstRow = -1;
        firstColumn = -1;
        row = 0;
        // Rows at or past rowStart cannot give a smaller row, so the first pass is shortened: with
        // region.m() = 50, rowStart = 30 and height 40, only 20 rows are scanned.
        if (this.HasRange() && region.GetLeft() >= columnStart && region.m() > rowStart)
        {
            height -= region.m() - rowStart;
        }
        // The first hit in row-major order gives the smallest row, but its column is only the
        // leftmost in that one row.
        for (; row < height; row += 1)
        {
            for (column = 0; column < width; column += 1)
            {
                if (pix[column + row * width] != gnv)
                {
                    firstRow = row;
                    firstColumn = column;
                    break;
                }
            }
            if (firstRow != -1 || firstColumn != -1)
            {
                break;
            }
        }
        // Both indices are set together, so a hit leaves both set and no hit leaves both -1;
        // anything else is treated as an arithmetic error.
        if ((firstColumn == -1 || firstRow == -1) && firstRow != firstColumn)
        {
            throw new System.ArithmeticException(StringTable.d(2013444212));
        }
        // The second pass must look at every row below the first hit, so the full block height is
        // restored.
        height = region.t();
        // When the hit is on the block's last row the first pass already read that row from the
        // left, so no further column search is needed.
        if (firstColumn != -1 && firstRow < height - 1)
        {
            if (this.HasRange() == false || region.GetLeft() < columnStart)
            {
                int columnEdge = firstColumn + region.GetLeft();
                // Limits the leftward search to columns that could beat the stored minimum: left
                // 10, hit at 25, columnStart 20 gives edge 35, so the search covers columns 0 to 9
                // (absolute 10 to 19).
                if (this.HasRange() && columnEdge > columnStart)
                {
                    firstColumn = firstColumn - columnEdge + columnStart;
                }
                var found = false;
                // Walks columns left to right and each column top to bottom from firstRow, so the
                // first non-gnv pixel found is in the leftmost column holding one.
                for (column = 0; column < firstColumn; column += 1)
                {
                    row = firstRow;
                    while (row < height)
                    {
                        if (pix[column + row * width] != gnv)
                        {
                            firstColumn = column;
                            found = true;
                            break;
                        }
                        row += 1;
                    }
                    if (found)
                    {
                        break;
                    }
                }
            }
        }
        // Block-relative indices are shifted by the block's left and top, then kept only if
        // smaller than the stored value or nothing is stored yet.
        if (firstColumn >= 0 && firstRow >= 0)
        {
            var newRow = firstRow + region.GetTop();
            if (rowStart == -1 || rowStart > newRow)
            {
                rowStart = newRow;
            }
            var newColumn = firstColumn + region.GetLeft();
            if (columnStart == -1 || columnStart > newColumn)
            {
                columnStart = newColumn;
            }
        }
    }
    /// <summary>
    /// Returns the tracker to the empty state so that the next ExtendBounds call starts a fresh
    /// minimum.
    /// </summary>
    internal override void Reset()
    {
        rowStart = -1;
        columnStart = -1;
    }
}
/// <summary>
/// Boxes one element of an arbitrary System.Array, addressed by a long index, so that it can be
/// read and written through the ValueBase interface.
/// </summary>
internal sealed class ArrayValueBox : ValueBase
{
    private System.Array values;
    private long index;
    /// <summary>
    /// 24 is this box's type code; CopyFrom accepts only sources that report the same code.
    /// </summary>
    public ArrayValueBox() : base(24) { }
    public System.Array GetValues()
    {
        return values;
    }
    public void SetValues(System.Array array)
    {
        values = array;
    }
    public long GetIndex()
    {
        return index;
    }
    public void SetIndex(long position)
    {
        index = position;
    }
    /// <summary>
    /// Goes through Array.GetValue/SetValue with the stored long index, so the array must be
    /// one-dimensional and the index in range, otherwise the array call throws.
    /// </summary>
    public override object GetElement()
    {
        return values.GetValue(index);
    }
    public override void SetElement(object value)
    {
        values.SetValue(value, index);
    }
    /// <summary>
    /// Copies the base state first, then the array reference, index and the second base value; any
    /// source of another type code throws ArgumentOutOfRangeException.
    /// </summary>
    public override Copyable CopyFrom(Copyable other)
    {
        ((Copyable)this).d(other.lfv());
        switch (other.d())
        {
            case 24:
            {
                var src = (ArrayValueBox)other;
                SetValues(src.GetValues());
                SetIndex(src.GetIndex());
                this.d(((ValueBase)src).d());
                break;
            }
            default:
            {
                throw new System.ArgumentOutOfRangeException();
            }
        }
        return this;
    }
    /// <summary>
    /// The clone shares the same array instance, so writes through either box are seen by both.
    /// </summary>
    public override Copyable Clone()
    {
        var dst = new ArrayValueBox();
        dst.SetValues(values);
        dst.SetIndex(index);
        dst.d(base.d());
        ((Copyable)dst).d(lfv());
        return dst;
    }
    /// <summary>
    /// Two boxes match only when they refer to the very same array object at the same index; equal
    /// contents in different arrays do not match.
    /// </summary>
    public override bool IsSameAs(ValueBase other)
    {
        var box = (ArrayValueBox)other;
        return GetIndex() == box.GetIndex()
            && (object)GetValues() == (object)box.GetValues();
    }
}
/// <summary>
/// Parses a document from bytes, smooths every channel's outline groups, recomputes each channel's
/// bounds and rewrites the result as bytes.
/// </summary>
internal static class CurveSmoother
{
    public static byte[] Normalize(byte[] bytes)
    {
        DocumentParser parser = new DocumentParser();
        ReportSettings settings = NormalizeSettings(parser.Parse(bytes));
        ShapeWriter writer = new ShapeWriter();
        return writer.d(settings);
    }
    /// <summary>
    /// Every channel's five bound values are either all taken from the smoothed groups or all set
    /// to zero when no bounds can be computed.
    /// </summary>
    private static ReportSettings NormalizeSettings(ReportSettings settings)
    {
        foreach (ChannelInfo2 channel in settings.Items())
        {
            channel.d(SmoothGroups(channel.d()));
            System.Nullable<Insets> bounds = BoundsCalculator2.ComputeBoundsOfGroups(channel.d());
            if (bounds.HasValue)
            {
                // Stored values are the start edge and start plus extent, rounded to 5 decimals:
                // Left 10.123456 with Right 5 gives 10.12346 and 15.12346.
                channel.d(System.Math.Round(bounds.Value.Left(), 5));
                channel.v(System.Math.Round(bounds.Value.Left() + bounds.Value.Right(), 5));
                channel.c(System.Math.Round(bounds.Value.Top(), 5));
                channel.t(System.Math.Round(bounds.Value.Top() + bounds.Value.Bottom(), 5));
                channel.n(channel.jfw());
            }
            else
            {
                channel.d(0d);
                channel.v(0d);
                channel.c(0d);
                channel.t(0d);
                channel.n(0d);
            }
        }
        settings.d(1d);
        settings[StringTable.d(2013325500)][StringTable.d(2013329320)] = (object)1d;
        // The ushort read under one key selects the value written under another: anything above 1
        // gives 2, while 0 or 1 gives 1.
        settings[StringTable.d(2013325500)][StringTable.d(2013317527)] = (object)((ushort)settings[StringTable.d(2013325500)][StringTable.d(2013317510)] > 1 ? (ushort)2 : (ushort)1);
        return settings;
    }
    /// <summary>
    /// Empty groups are dropped rather than passed to SmoothGroup, which needs at least its first
    /// item.
    /// </summary>
    private static System.Collections.Generic.List<ItemList2> SmoothGroups(System.Collections.Generic.List<ItemList2> groups)
    {
        System.Collections.Generic.List<ItemList2> result = new System.Collections.Generic.List<ItemList2>();
        for (var i = 0; i < groups.Count; i += 1)
        {
            if (groups[i].Count() > 0)
            {
                result.Add(SmoothGroup(groups[i]));
            }
        }
        return result;
    }
    /// <summary>
    /// Copies the first item, then walks the rest: items for which lsn() is true are copied
    /// unchanged, and any other item is taken together with the two items after it and replaced by
    /// split segments.
    /// </summary>
    private static ItemList2 SmoothGroup(ItemList2 outline)
    {
        ItemList2 result = new ItemList2();
        Item previous = outline.Items()[0];
        result.Add3(previous);
        int i;
        i = 1;
        int count = outline.Count();
        for (; i < count; i += 1)
        {
            Item current;
            current = outline.Items()[i];
            if (current.lsn())
            {
                result.Add3(current);
                previous = current;
                continue;
            }
            Item last;
            Item next;
            next = outline.Items()[i + 1];
            // When the current item is second to last, the third point wraps to item 0, treating
            // the outline as closed.
            last = i == count - 2
                ? outline.Items()[0]
                : outline.Items()[i + 2];
            Item[][] segments;
            // Each split yields one or two segments; items 1 and 2 of each are added, and item 2
            // is flagged with d(true).
            segments = SegmentSplitter.d(previous, current, next, last);
            segments[0][2].d(true);
            result.Add3(segments[0][1]);
            result.Add3(segments[0][2]);
            if (segments.Length > 1)
            {
                segments[1][2].d(true);
                result.Add3(segments[1][1]);
                result.Add3(segments[1][2]);
            }
            // The loop's own increment plus i += 2 consumes the three items used, and the third
            // one becomes the previous point for the next step.
            previous = last;
            i += 2;
        }
        // Every item in the result, copied or newly split, gets d() called once before the group
        // is returned.
        foreach (Item item in result.Items())
        {
            item.d();
        }
        return result;
    }
}
/// <summary>
/// Holds the sample layout, the data source and an optional color table, and translates a pixel
/// region into byte offsets within the source.
/// </summary>
internal class PixelReaderBase : DisposableBase
{
    private readonly Layout layout;
    private readonly DataSource source;
    private readonly ColorProfile2 colorTable;
    private readonly PixelEncoder wrappedColorTable;
    protected PixelReaderBase(Layout layout, DataSource source, ColorProfile2 colorTable)
    {
        // Only the source is required; layout and colorTable may be null here.
        if (source == null)
        {
            throw new System.ArgumentNullException(StringTable.d(2013452588));
        }
        this.layout = layout;
        this.source = source;
        this.colorTable = colorTable;
        // The wrapping PixelEncoder exists only when a color table was given, so
        // GetWrappedColorTable returns null otherwise.
        if (colorTable != null)
        {
            this.wrappedColorTable = new PixelEncoder(colorTable);
        }
    }
    public int GetBitsPerSample()
    {
        return this.layout.nni();
    }
    public bool IsPlanar()
    {
        return this.layout.nnl();
    }
    protected ColorProfile2 GetColorTable()
    {
        return this.colorTable;
    }
    protected ColorProfile2 GetWrappedColorTable()
    {
        return this.wrappedColorTable;
    }
    protected Layout GetSampleFormat()
    {
        return this.layout;
    }
    protected DataSource GetLayout()
    {
        return this.source;
    }
    /// <summary>
    /// Converts the region into a start byte, bit offset, byte length and per-row step for reading
    /// each row.
    /// </summary>
    protected internal PixelReaderBase.ByteRange ComputeByteRange(BlockRegion region)
    {
        PixelReaderBase.ByteRange range;
        range = default(PixelReaderBase.ByteRange);
        // Bit positions become bytes: region.n() = 3 at 12 bits per sample gives startBit 36, so
        // start 4 and bitOffset 4.
        int startBit = region.n() * this.layout.nni();
        range.start = startBit / 8;
        range.bitOffset = startBit % 8;
        int columns = region.b();
        int endBit = columns * this.layout.nni();
        // Rounds the end bit up to whole bytes: 5 columns at 12 bits is 60 bits, giving end (59 /
        // 8) + 1 = 8.
        long end = (endBit - 1) / 8 + 1;
        int rowStride = this.layout.nnu();
        range.tailBytes = (int) (end - range.start);
        // A region as wide as layout.nnh() reads to the end of the row stride, padding included,
        // and counts as aligned.
        if (columns == this.layout.nnh())
        {
            end = rowStride;
            range.isAligned = true;
        }
        else
        {
            // A partial row is aligned only when its end bit falls on a byte boundary.
            range.isAligned = (endBit & 7) == 0;
        }
        range.length = (int) (end - range.start);
        // layout.v() is added as a fixed base offset before the row offset is applied.
        range.start = range.start + this.layout.v();
        // A non-negative layout.nno() makes rows count from the bottom: the start row is nno - 1 -
        // region.B() and the step is a negative stride; otherwise rows count from the top with a
        // positive stride.
        if (this.layout.nno() >= 0)
        {
            range.start = range.start + (this.layout.nno() - 1 - region.B()) * rowStride;
            range.step = -rowStride;
        }
        else
        {
            range.start = range.start + region.B() * rowStride;
            range.step = rowStride;
        }
        return range;
    }
    /// <summary>
    /// start and step are byte positions in the source, length is the bytes read per row (stride
    /// when aligned full-width), and tailBytes is the rounded-up data bytes without padding.
    /// </summary>
    protected internal struct ByteRange
    {
        public long start;
        public long step;
        public int length;
        public int bitOffset;
        public bool isAligned;
        public int tailBytes;
    }
}
[MarkerAttribute2]
internal static class RotationMath
{
    [MarkerAttribute2]
    public static MaskImage Combine(MaskImage m1, MaskImage m2)
    {
        // Both named values act as the identity, so the other operand is returned unchanged.
        if (m1 == MaskImage.RotateNoneFlipNone
            || m1 == MaskImage.Rotate180FlipXY)
        {
            return m2;
        }
        if (m2 == MaskImage.RotateNoneFlipNone
            || m2 == MaskImage.Rotate180FlipXY)
        {
            return m1;
        }
        RotationMatrix m3 = new RotationMatrix(m1);
        RotationMatrix flip = new RotationMatrix(m2);
        RotationMatrix result = new RotationMatrix(MaskImage.RotateNoneFlipNone);
        // Angles wrap, so 90 combined with 270 gives 0, while a flip on both sides cancels through
        // XOR.
        result.d((m3.kcx() + flip.kcx()) % 360);
        result.d(m3.kcy() ^ flip.kcy());
        result.v(m3.v() ^ flip.v());
        return result.d();
    }
}
/// <summary>
/// Wraps a stream for binary writing and defines fixed byte offsets for header slots.
/// </summary>
internal sealed class HeaderWriter3
{
    private System.IO.BinaryWriter writer;
    public HeaderWriter3(System.IO.Stream stream)
    {
        // Moving to position 0 first means writes start at the beginning of the stream, regardless
        // of where it was left.
        stream.Position = 0;
        this.writer = new System.IO.BinaryWriter(stream);
    }
    /// <summary>
    /// Each offset builds on the one above and static initializers run in textual order, so
    /// reordering these lines would make some offsets start from 0; the values run 0, 4, 8 through
    /// 24, then 36 to 68, then 80 and 84.
    /// </summary>
    internal static readonly int Slot01Offset = 0;
    internal static readonly int Slot02Offset = Slot01Offset + 4;
    internal static readonly int Slot03Offset = Slot02Offset + 4;
    internal static readonly int Slot04Offset = Slot03Offset + 4;
    internal static readonly int Slot05Offset = Slot04Offset + 4;
    internal static readonly int Slot06Offset = Slot05Offset + 4;
    internal static readonly int Slot07Offset = Slot06Offset + 4;
    /// <summary>
    /// Slot07 spans 12 bytes rather than 4, as does Slot16 below.
    /// </summary>
    internal static readonly int Slot08Offset = Slot07Offset + 12;
    internal static readonly int Slot09Offset = Slot08Offset + 4;
    internal static readonly int Slot10Offset = Slot09Offset + 4;
    internal static readonly int Slot11Offset = Slot10Offset + 4;
    internal static readonly int Slot12Offset = Slot11Offset + 4;
    internal static readonly int Slot13Offset = Slot12Offset + 4;
    internal static readonly int Slot14Offset = Slot13Offset + 4;
    internal static readonly int Slot15Offset = Slot14Offset + 4;
    internal static readonly int Slot16Offset = Slot15Offset + 4;
    internal static readonly int Slot17Offset = Slot16Offset + 12;
    internal static readonly int Slot18Offset = Slot17Offset + 4;
}
/// <summary>
/// Decodes 64-bit pixels holding four 16-bit channels in either byte order into 32-bit ARGB ints,
/// dividing color by alpha on the way.
/// </summary>
internal sealed class Argb64Decoder : PixelDecoderBase
{
    private readonly int pixelByteNum;
    private readonly bool byteOrderLittleEndian;
    public Argb64Decoder(int bitsPerPixel, int width, int height, BlockRegion region, ByteOrder byteOrder) : base(bitsPerPixel, width, height, region)
    {
        this.byteOrderLittleEndian = byteOrder == ByteOrder.LittleEndian;
        // With 64 bits per pixel the source advances 8 bytes per pixel.
        this.pixelByteNum = bitsPerPixel / 8;
    }
    protected override void DecodeRow(object destination, ref int index,
                                      byte[] buffer, int srcOffset, int dstOffset, int count)
    {
        var pixels = (int[]) destination;
        var littleEndian = byteOrderLittleEndian;
        // This is 255 / 65535, which maps the 16-bit range onto 0 to 255.
        var scale = 0.0038910506f;
        for (var i = 0; i < count; i += 1)
        {
            int red;
            int green;
            int blue;
            int alpha;
            // Each channel is two bytes, low byte first in little-endian data and high byte first
            // otherwise.
            if (littleEndian)
            {
                red = (buffer[srcOffset + 1] << 8) | buffer[srcOffset + 0];
                green = (buffer[srcOffset + 3] << 8) | buffer[srcOffset + 2];
                blue = (buffer[srcOffset + 5] << 8) | buffer[srcOffset + 4];
                alpha = (buffer[srcOffset + 7] << 8) | buffer[srcOffset + 6];
            }
            else
            {
                red = (buffer[srcOffset + 0] << 8) | buffer[srcOffset + 1];
                green = (buffer[srcOffset + 2] << 8) | buffer[srcOffset + 3];
                blue = (buffer[srcOffset + 4] << 8) | buffer[srcOffset + 5];
                alpha = (buffer[srcOffset + 6] << 8) | buffer[srcOffset + 7];
            }
            int r;
            int g;
            int b;
            // Color is divided by the alpha fraction: alpha 32768 and red 16384 give a factor near
            // 2, so red becomes 32768 and then 128 after scaling; zero alpha leaves color as read.
            if (alpha != 0)
            {
                var factor = 65535f / alpha;
                r = (int) (red * factor + 0.5);
                g = (int) (green * factor + 0.5);
                b = (int) (blue * factor + 0.5);
            }
            else
            {
                r = red;
                g = green;
                b = blue;
            }
            r = (int) (r * scale + .5f);
            g = (int) (g * scale + .5f);
            b = (int) (b * scale + .5f);
            var a = (int) (alpha * scale + .5f);
            // Division by a small alpha can push color past 255, so every channel is clamped
            // before packing.
            if (a > 255)
            {
                a = 255;
            }
            if (r > 255)
            {
                r = 255;
            }
            if (g > 255)
            {
                g = 255;
            }
            if (b > 255)
            {
                b = 255;
            }
            // Packs the channels as alpha, red, green, blue from the high byte down.
            var argb = a << 24 | r << 16 | g << 8 | b;
            pixels[index++] = argb;
            srcOffset += pixelByteNum;
        }
    }
}
/// <summary>
/// Encodes and decodes 24-bit rows against 32-bit ARGB ints, checking streams by signature.
/// </summary>
internal sealed class Rgb24Codec : BitmapEncoderBase
{
    public Rgb24Codec(System.IO.Stream stream, ConfigBase config, BlockRegion region, bool flag)
        : base(stream, config, region, flag) { }
    protected override ColorFormat GetEncodingInfo()
    {
        return ColorFormat.Bgr24Format();
    }
    /// <summary>
    /// Writes three bytes per pixel into the caller's row buffer, from bits 16, 8 and 0 in that
    /// order, and returns that same buffer.
    /// </summary>
    protected override byte[] PackRgb24(int[] buffer, int srcOffset, int count, byte[] rowBuffer)
    {
        var row = rowBuffer;
        var position = 0;
        for (var i = srcOffset; i < srcOffset + count; i += 1)
        {
            var pixel = buffer[i];
            row[position] = (byte) (pixel >> 16);
            position += 1;
            row[position] = (byte) (pixel >> 8);
            position += 1;
            row[position] = (byte) pixel;
            position += 1;
        }
        return row;
    }
    protected override bool IsValidStream(System.IO.Stream stream)
    {
        return Signature.v(stream);
    }
    /// <summary>
    /// Masking with -16777216 (0xFF000000) keeps each target pixel's alpha and replaces only its
    /// three color bytes; the source advances by Configuration.kif() bytes per pixel.
    /// </summary>
    protected override void UnpackRgb24(int[] pixels, int offset, byte[] row)
    {
        int step = Configuration.kif();
        int position = 0;
        while (position < row.Length)
        {
            pixels[offset] = pixels[offset] & -16777216 | row[position] << 16 | row[position + 1] << 8 | row[position + 2];
            offset += 1;
            position += step;
        }
    }
}
/// <summary>
/// A tag whose state lives entirely in the attribute map, with the name stored under one key;
/// equality and hashing are defined by the full set of attributes.
/// </summary>
internal sealed class ElementTag : AttributeMap, INameProvider, System.IEquatable<ElementTag>
{
    public ElementTag(string name)
    {
        SetAttribute(StringTable.d(2013520392), StringTable.d(2013399323));
        this.SetName(name);
    }
    public ElementTag() : this((string) null) { }
    public string GetName2()
    {
        return COiFd(StringTable.d(2013520634));
    }
    /// <summary>
    /// A null name removes the name key instead of storing null.
    /// </summary>
    public void SetName(string name)
    {
        if (name != null)
        {
            SetAttribute(StringTable.d(2013520634), name);
            return;
        }
        base.d().Remove(StringTable.d(2013520634));
    }
    /// <summary>
    /// Writes whose key equals one table string, or whose value equals another, are dropped
    /// silently; all others go to the base map.
    /// </summary>
    public override void SetAttribute(string key, string value)
    {
        if (key == StringTable.d(2013520392) || value == StringTable.d(2013399323))
        {
            return;
        }
        base.SetAttribute(key, value);
    }
    /// <summary>
    /// Builds the tag text by formatting two fixed pieces, then one formatted entry per attribute
    /// in bhr, then the closing text.
    /// </summary>
    public string GetName()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.AppendFormat(StringTable.d(2013520620), (object) StringTable.d(2013399339));
        builder.AppendFormat(StringTable.d(2013520592), (object) StringTable.d(2013399323));
        foreach (System.Collections.Generic.KeyValuePair<string, string> attribute in bhr)
        {
            builder.AppendFormat(StringTable.d(2013520588), (object) attribute.Key, (object) attribute.Value);
        }
        builder.Append('>');
        builder.AppendLine(StringTable.d(2013520573));
        builder.AppendFormat(StringTable.d(2013400037), (object) StringTable.d(2013399339));
        return builder.ToString();
    }
    /// <summary>
    /// Two tags are equal when their maps hold the same number of keys and each key maps to an
    /// equal string in the other.
    /// </summary>
    public bool Equals(ElementTag other)
    {
        if (other == null)
        {
            return false;
        }
        if ((object) this == (object) other)
        {
            return true;
        }
        if (base.d().Count != ((AttributeMap) other).d().Count)
        {
            return false;
        }
        foreach (System.Collections.Generic.KeyValuePair<string, string> attribute in base.d())
        {
            string otherValue;
            if (!((AttributeMap) other).d().TryGetValue(attribute.Key, out otherValue) || attribute.Value != otherValue)
            {
                return false;
            }
        }
        return true;
    }
    public override bool Equals(object obj)
    {
        return Equals(obj as ElementTag);
    }
    /// <summary>
    /// The hash is the mean of the pair hashes, and summing ignores enumeration order, so equal
    /// maps filled in different orders hash the same.
    /// </summary>
    public override int GetHashCode()
    {
        double sum = 0;
        foreach (System.Collections.Generic.KeyValuePair<string, string> attribute in base.d())
        {
            sum = sum + attribute.GetHashCode();
        }
        return (int) (sum / base.d().Count);
    }
}
/// <summary>
/// The parameterless form supplies two fixed table strings as the tag names; the internal form lets
/// callers choose both.
/// </summary>
internal sealed class DefaultElementTag : NameValueTag
{
    public DefaultElementTag() : base(StringTable.d(2013399166), StringTable.d(2013399146)) { }
    internal DefaultElementTag(string overrideTagName, string closingTagName) : base(overrideTagName, closingTagName) { }
}
/// <summary>
/// Keeps process-wide tables of bindings and the disposable values each binding owns, all guarded
/// by syncLock.
/// </summary>
internal static class TagBindingRegistry
{
    /// <summary>
    /// Keys and values are the same Binding object, so the dictionary is used as a set of live
    /// bindings.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<object, object> bindings = new System.Collections.Generic.Dictionary<object, object>();
    private static readonly System.Collections.Generic.Dictionary<object, System.Collections.Generic.List<object>> ownedResources = new System.Collections.Generic.Dictionary<object, System.Collections.Generic.List<object>>();
    private static readonly object syncLock = new object();
    /// <summary>
    /// A null value unbinds: it drops the binding, clears its handle and disposes its owned values
    /// unless the cache still refers to them; a non-null value binds through BindSource.
    /// </summary>
    internal static void SetBinding(Binding binding, object value, System.Collections.Generic.Dictionary<System.Guid, RasterImageBase.CacheEntry> cache)
    {
        System.Collections.Generic.List<object> owned = null;
        lock (syncLock)
        {
            if (value == null)
            {
                if (ownedResources.TryGetValue(binding, out owned))
                {
                    ownedResources.Remove(binding);
                }
                bindings.Remove(binding);
                binding.d((BindingHandle) null);
            }
            else
            {
                BindSource(binding, value);
            }
        }
        // Disposal runs after the lock is released, so Dispose code never executes while syncLock
        // is held.
        if (owned != null)
        {
            foreach (object resource in owned)
            {
                System.IDisposable disposable = resource as System.IDisposable;
                if (disposable != null && IsBoundTo(disposable, cache) == false)
                {
                    disposable.Dispose();
                }
            }
        }
    }
    /// <summary>
    /// Matches by reference against each cache entry's target; an empty cache means nothing is
    /// bound.
    /// </summary>
    internal static bool IsBoundTo(object target, System.Collections.Generic.Dictionary<System.Guid, RasterImageBase.CacheEntry> cache)
    {
        foreach (System.Collections.Generic.KeyValuePair<System.Guid, RasterImageBase.CacheEntry> entry in cache)
        {
            if ((object) entry.Value.GetTarget() == target)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Checks only bindings whose target is this image and, if any has a stale handle, rebinds
    /// every stale binding through RefreshAll.
    /// </summary>
    internal static void RefreshBindings(object image)
    {
        var needsRefresh = false;
        lock (syncLock)
        {
            foreach (System.Collections.Generic.KeyValuePair<object, object> entry in bindings)
            {
                var binding = (Binding) entry.Key;
                var target = binding.d();
                if ((object) target == image)
                {
                    var handle = binding.nuk();
                    var never = FalsePredicates.IsNever((RasterImage2) target);
                    // A handle is stale when its type disagrees with what BindSource would create
                    // now: a ResultWriter where IsNever is true, or anything else where it is
                    // false.
                    if (never && handle is ResultWriter || !never && !(handle is ResultWriter))
                    {
                        needsRefresh = true;
                    }
                }
            }
        }
        if (needsRefresh)
        {
            RefreshAll();
        }
    }
    /// <summary>
    /// Rebinds each stale binding from the value returned by iri() on its current handle; Monitor
    /// locks are reentrant, so BindSource may run inside this lock.
    /// </summary>
    internal static void RefreshAll()
    {
        lock (syncLock)
        {
            // Stale bindings are gathered first because BindSource writes to bindings, which must
            // not change during the enumeration.
            var stale = new System.Collections.Generic.List<object>();
            foreach (System.Collections.Generic.KeyValuePair<object, object> entry in bindings)
            {
                var binding = (Binding) entry.Key;
                var target = binding.d();
                var handle = binding.nuk();
                var never = FalsePredicates.IsNever((RasterImage2) target);
                if (never && handle is ResultWriter || !never && !(handle is ResultWriter))
                {
                    stale.Add(binding);
                }
            }
            foreach (Binding binding in stale)
            {
                BindSource(binding, binding.nuk().iri());
            }
        }
    }
    /// <summary>
    /// Creates the handle type that matches the image's current state, attaches it to the binding
    /// and records ownership of a disposable value.
    /// </summary>
    private static void BindSource(Binding binding, object value)
    {
        // A null binding, or one without an image, is ignored and nothing is recorded.
        var image = binding?.d();
        if (image == null)
        {
            return;
        }
        BindingHandle handle;
        if (FalsePredicates.IsNever((RasterImage2) image))
        {
            handle = new BindingHandle(image, (IStreamProcessor) value);
            image.UpdateWriter();
        }
        else
        {
            handle = new ResultWriter(image, (IStreamProcessor) value);
            // For an IntBlockSequence the handle wraps a session from it instead, and the image's
            // pixels are rewritten over its full bounds through a BindingSynchronizer.
            if (value is IntBlockSequence)
            {
                Session session = ((IntBlockSequence) value).f2iFd(image);
                handle = new ResultWriter(image, session);
                image.UpdateWriter();
                TagBindingRegistry.BindingSynchronizer synchronizer = new TagBindingRegistry.BindingSynchronizer(image, image.GetHashCode() ^ ProcessingHelper.SyncRoot.GetHashCode());
                image.Apply(((RasterImage2) image).Bounds(), synchronizer);
            }
        }
        // Registering again overwrites the same key, so a binding appears once however often it is
        // rebound.
        bindings[binding] = binding;
        binding.d(handle);
        // Each disposable is listed once per binding, so an unbind disposes it at most once.
        var disposable = value as System.IDisposable;
        if (disposable != null)
        {
            System.Collections.Generic.List<object> owned;
            if (ownedResources.TryGetValue(binding, out owned) == false)
            {
                owned = new System.Collections.Generic.List<object>();
                ownedResources[binding] = owned;
            }
            if (owned.Contains(disposable) == false)
            {
                owned.Add(disposable);
            }
        }
    }
    /// <summary>
    /// Seeded with the image's hash XOR the hash of ProcessingHelper.SyncRoot, it rewrites the
    /// whole image whenever it is asked to write.
    /// </summary>
    private sealed class BindingSynchronizer : IIndexWriter
    {
        private readonly RasterImageBase image;
        private readonly int seed;
        public BindingSynchronizer(RasterImageBase image, int seed)
        {
            this.image = image;
            this.seed = seed;
        }
        /// <summary>
        /// Uses the image's full bounds rather than the region passed in, and ignores both color
        /// buffers.
        /// </summary>
        void IIndexWriter.WriteIndices(BlockRegion region, int[] indices, ColorBuffer first, ColorBuffer second)
        {
            var target = this.image;
            ProcessingHelper.CreateHandle((IIntProvider) target, this.seed).d(((RasterImage2) target).Bounds(), indices, ((RasterImage2) target).Bounds());
            target.WritePixels(((RasterImage2) target).Bounds(), indices);
        }
    }
}
/// <summary>
/// Five fixed identifiers built from their integer and byte parts; they are compared by value.
/// </summary>
internal static class KnownGuids
{
    public static readonly System.Guid ProviderGuid = new System.Guid(-1594363162, 16912, -12072, new byte[] { 132, 31, 56, 111, 96, 99, 61, 10 });
    public static readonly System.Guid HandlerGuid = new System.Guid(1965794453, 14431, 19826, new byte[] { 131, 75, 199, 52, 230, 8, 86, 205 });
    public static readonly System.Guid ListenerGuid = new System.Guid(-1585866570, -11892, 16423, new byte[] { 163, 222, 88, 244, 205, 125, 61, 204 });
    public static readonly System.Guid SinkGuid = new System.Guid(-1206364422, -20865, 16819, new byte[] { 147, 247, 118, 185, 115, 157, 26, 156 });
    public static readonly System.Guid ServiceGuid = new System.Guid(-1243377028, -13116, 16707, new byte[] { 130, 165, 204, 151, 237, 46, 157, 4 });
}
