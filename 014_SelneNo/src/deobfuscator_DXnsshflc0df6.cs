/*
 * Several unrelated internal helpers: a dictionary that returns a fallback value for missing keys,
 * a raster renderer, thin compression wrappers, a base class that serializes glyph-like outlines
 * into compact byte forms, two converters between CSS enum values and their keyword strings, and a
 * wrapper that forwards byte arrays to a shared script engine. In the encoder, an IPathSource
 * adapts either an AccumulationBuffer or a list of contours, and derived classes pass its points
 * to WriteSegment, which splits each point into a flag byte and a separate run of payload bytes.
 * Integers are written either with the seven-bit continuation scheme in WriteVarint or with the
 * one-to-three-byte scheme in WriteCount.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Css.Model.Type;

/// <summary>
/// Wraps a Dictionary so that lookups of absent keys yield a fixed fallback instead of throwing.
/// Null keys still throw from the underlying Dictionary.
/// </summary>
internal class DefaultedDictionary<TKey, TValue>
{
    private System.Collections.Generic.Dictionary<TKey, TValue> items;

    /// <summary>
    /// Fixed when the instance is built and never stored under any key.
    /// </summary>
    private TValue defaultValue;

    /// <summary>
    /// Uses default(TValue) as the fallback, which is null for reference types and zero for numeric
    /// types.
    /// </summary>
    public DefaultedDictionary()
        : this(default(TValue))
    {
    }

    public DefaultedDictionary(TValue defaultValue)
    {
        this.items = new System.Collections.Generic.Dictionary<TKey, TValue>();
        this.defaultValue = defaultValue;
    }

    /// <summary>
    /// Inserts the key or overwrites its existing value, so calling it again with the same key
    /// never throws.
    /// </summary>
    public void Set(TKey key, TValue value)
    {
        if (this.items.ContainsKey(key))
        {
            this.items[key] = value;
            return;
        }

        this.items.Add(key, value);
    }

    /// <summary>
    /// Checks for the key, then reads it. A missing key returns the fallback without adding it, so
    /// HasKey and Count are unchanged afterwards.
    /// </summary>
    public TValue Get(TKey key)
    {
        if (this.items.ContainsKey(key))
        {
            return this.items[key];
        }

        return this.defaultValue;
    }

    /// <summary>
    /// Removing an absent key leaves the map unchanged and does not throw.
    /// </summary>
    public void Remove(TKey key)
    {
        this.items.Remove(key);
    }

    public bool HasKey(TKey key)
    {
        return this.items.ContainsKey(key);
    }

    public int Count()
    {
        return this.items.Count;
    }
}

/// <summary>
/// Fills a caller-supplied ARGB pixel buffer from a bitmap and then passes the region to the tiler,
/// together with the image given to the base constructor.
/// </summary>
internal sealed class RasterImageRenderer : ImageOperationBase
{
    public RasterImageRenderer(SelneNo.RasterImage image)
    : base(image)
    {
    }

    /// <summary>
    /// The bounds and the pixel array are registered before the bitmap is read into that same
    /// array. The tiler runs last, after the buffer is filled.
    /// </summary>
    public override void FillPixels(SelneNo.Rectangle bounds, System.Drawing.Bitmap bitmap, int[] pixels)
        {
        this.SetBounds(bounds);
        this.SetCachedPixels(pixels);
        BitmapPixelCopier.ReadArgbPixels(bitmap, pixels);
        RectangleTiler.ProcessRegion(bounds, this, this.image);
    }
}

/// <summary>
/// Static pass-throughs to the codec types. Only CompressDeflate builds its own stream.
/// </summary>
internal static class CompressionHelper
{
    public static byte[] Compress(byte[] data)
    {
        return ZlibCodec.alul(data, 0, data.Length, null);
    }

    /// <summary>
    /// Compresses only the first length bytes of data. The two -1 arguments are forwarded
    /// unchanged.
    /// </summary>
    public static byte[] CompressPrefix(byte[] data, int length)
    {
        return ZlibCodec.alum(data, 0, length, -1, -1, null);
    }

    /// <summary>
    /// Writes the whole input through a best-compression deflate stream into an in-memory buffer.
    /// </summary>
    public static byte[] CompressDeflate(byte[] data)
    {
        using (System.IO.MemoryStream output = new System.IO.MemoryStream())
        {
            System.IO.Stream deflate = new DeflateStream2(output, CodecMode.Compress, CompressionLevelSetting.BestCompression);
            using (deflate)
            {
                deflate.Write(data, 0, data.Length);
            }

            // ToArray runs only after the compressing stream has been disposed, so everything it
            // writes on close is already in output. MemoryStream.ToArray still works if that
            // stream also closed output.
            return output.ToArray();
        }
    }

    public static byte[] Decompress(byte[] data)
    {
        return DeflateStream2.bqdv(data);
    }
}

/// <summary>
/// Shared machinery for writing outline data to Output. Derived classes supply CreateReader, and
/// the protected helpers write headers, counts, varints and point triplets to ByteSink instances.
/// </summary>
internal abstract class PathEncoderBase
{
    /// <summary>
    /// String-table ids for 63 recognised names. A name's position in this array becomes its
    /// one-byte code in GetNameCode.
    /// </summary>
    private static readonly int[] NameCodeStringIds = new int[]
    {
        1523050791, 1523050792, 1523050781, 1523050758, 1523050763, 1523034400, 1523051004, 1523050977,
        1523050986, 1523050975, 1523050944, 1523050933, 1523050942, 1523050915, 1523050900, 1523050905,
        1523050882, 1523050554, 1523050543, 1523050512, 1523050501, 1523050510, 1523050739, 1523050724,
        1523050729, 1523050616, 1523050605, 1523050582, 1523050587, 1523050615, 1523050572, 1522892761,
        1522892738, 1522892727, 1522892728, 1522892717, 1522892694, 1522883547, 1522883425, 1522883423,
        1523051358, 1523051331, 1523050706, 1522883392, 1522883381, 1523050695, 1522883390, 1522883348,
        1522883353, 1522892699, 1522883330, 1523050696, 1522883542, 1523050685, 1523050662, 1523050667,
        1522883532, 1522883514, 1523051360, 1523050625, 1523050634, 1523050652, 1522892684
    };

    protected TrueTypeFont Context;

    protected System.IO.Stream Output;

    protected DocumentBase.EncodingOptions Options;

    /// <summary>
    /// Derived classes build the header for one named block from the given stream and block.
    /// </summary>
    protected abstract PathEncoderBase.ChunkHeader CreateReader(System.IO.MemoryStream stream, DataBlock4 block, string name);

    public PathEncoderBase(TrueTypeFont context, System.IO.Stream output, DocumentBase.EncodingOptions options)
    {
        this.Context = context;
        this.Output = output;
        this.Options = options;
    }

    /// <summary>
    /// Field order matters to whatever reads the result: kind byte, then the length only if
    /// SetLength was called, then the offset as a varint, then the second offset only if
    /// SetSecondOffset was called.
    /// </summary>
    protected void WriteEntry(PathEncoderBase.ChunkHeader header, ByteSink sink)
    {
        sink.WriteByte(header.GetKind());
        if (header.HasLength())
        {
            sink.WriteOffset(header.GetLength());
        }

        this.WriteVarint(header.GetOffset(), sink);
        if (header.HasSecondOffset())
        {
            this.WriteVarint(header.GetSecondOffset(), sink);
        }
    }

    /// <summary>
    /// Writes 14 fields in fixed order: ten through WriteOffset and four as 16-bit values. The
    /// casts to ushort keep only the low 16 bits.
    /// </summary>
    protected void WriteMetadata(ValueHolder holder, ByteSink sink)
    {
        sink.WriteOffset(holder.acuk());
        sink.WriteOffset(holder.acum());
        sink.WriteOffset(holder.acuo());
        sink.WriteUInt16((ushort)holder.acuq());
        sink.WriteUInt16(holder.acus());
        sink.WriteOffset(holder.acuu());
        sink.WriteOffset(holder.GetValue());
        sink.WriteUInt16((ushort)holder.acuw());
        sink.WriteUInt16((ushort)holder.acuy());
        sink.WriteOffset(holder.acva());
        sink.WriteOffset(holder.acvc());
        sink.WriteOffset(holder.acve());
        sink.WriteOffset(holder.acvg());
        sink.WriteOffset(holder.acvi());
    }

    /// <summary>
    /// Linear search that fetches each string from the table on every pass, so the first matching
    /// index wins. An unknown name gets 63, one past the last valid index of the 63-entry array.
    /// </summary>
    protected byte GetNameCode(string name)
    {
        for (int index = 0; index < NameCodeStringIds.Length; index++)
        {
            if (name == StringTable.GetString(NameCodeStringIds[index]))
            {
                return (byte)index;
            }
        }

        return 63;
    }

    /// <summary>
    /// Writes value as groups of seven bits, most significant group first. Every byte except the
    /// last has its high bit set.
    /// </summary>
    protected void WriteVarint(uint value, ByteSink sink)
    {
        ulong encoded = this.EncodeVarint(value);
        this.WriteVarintBytes(encoded, sink, value);
    }

    /// <summary>
    /// Packs the groups into a ulong with the last-to-write group in the top byte. For example, 300
    /// gives low group 44, then shifts in 2|128 = 0x82, producing 0x2C82, so the bytes come out as
    /// 0x82 then 0x2C. A uint needs at most five groups, so the result fits in 40 bits.
    /// </summary>
    protected ulong EncodeVarint(uint value)
    {
        ulong result = (ulong)(value & 127);
        while ((value = value >> 7) != 0u)
        {
            result <<= 8;
            result |= (ulong)(value & 127u | 128u);
        }

        return result;
    }

    /// <summary>
    /// Emits the packed bytes low byte first, stopping when nothing is left and allowing at most
    /// five bytes before throwing with a formatted message.
    /// </summary>
    protected void WriteVarintBytes(ulong encoded, ByteSink sink, uint value)
    {
        int count = 0;
        do
        {
            byte current = (byte)encoded;
            sink.WriteByte(current);
            count++;
            encoded >>= 8;
            // A final group of zero vanishes from the ulong. For 128 the packed value is just
            // 0x81, so after writing 0x81 nothing is left while the continuation bit is still set,
            // and the extra 0 byte ends the sequence.
            if (encoded == 0)
            {
                if ((current & 128) == 0)
                {
                    return;
                }

                sink.WriteByte(0);
                return;
            }
        }
        while (count != 5);
        throw new System.Exception(string.Format(StringTable.GetString(1522892367), value));
    }

    /// <summary>
    /// Counts below 253 take one byte. From 253 the bytes 255, 254 and 253 act as markers. For
    /// example, 300 gives 255,47; 600 gives 254,94; 1000 gives 253,3,232 (a big-endian 16-bit
    /// value). Values of 65536 and above lose their high bits.
    /// </summary>
    protected void WriteCount(int count, ByteSink sink)
    {
        if (count < 253)
        {
            sink.WriteUInt8((byte)count);
            return;
        }

        if (count < 506)
        {
            sink.WriteUInt8(255);
            sink.WriteUInt8((byte)(count - 253));
            return;
        }

        if (count < 762)
        {
            sink.WriteUInt8(254);
            sink.WriteUInt8((byte)(count - 506));
            return;
        }

        sink.WriteUInt8(253);
        sink.WriteUInt8((byte)(count >> 8));
        sink.WriteUInt8((byte)count);
    }

    /// <summary>
    /// Bit 0 of the point's flag field chooses on-curve. The flag goes to one sink and the
    /// coordinate bytes to the other, so the two streams stay in step one point at a time.
    /// </summary>
    protected void WriteSegment(GlyphTable.GlyphPoint point, ByteSink flags, ByteSink data)
    {
        byte[] bytes;
        byte flag;
        this.EncodeSegment(point.cxki, point.cxkj, (point.cxkh & 1) == 1, out bytes, out flag);
        data.WriteBytes(bytes);
        flags.WriteByte(flag);
    }

    /// <summary>
    /// Picks the shortest layout that fits the delta pair. The flag ranges do not overlap: 0–9
    /// vertical only, 10–19 horizontal only, 20–83 one byte, 84–119 two bytes, 120–123 three bytes,
    /// 124–127 four bytes. Bit 7 is then set for off-curve points.
    /// </summary>
    private void EncodeSegment(int dx, int dy, bool onCurve, out byte[] bytes, out byte flag)
    {
        int absX;
        int absY;
        int baseFlag;
        byte signs;
        byte curveBit;
        if (onCurve)
        {
            curveBit = 0;
        }
        else
        {
            curveBit = 128;
        }

        absX = System.Math.Abs(dx);
        absY = System.Math.Abs(dy);
        // Zero counts as non-positive. signs holds the x bit in bit 0 and the y bit in bit 1,
        // giving 0–3.
        int xPositive = dx > 0 ? 1 : 0;
        int yPositive = dy > 0 ? 1 : 0;
        signs = (byte)(xPositive + 2 * yPositive);
        baseFlag = 0;
        // Stores the low eight bits of absY, and bits 8–10 move into the flag as 2*(absY>>8). For
        // dy=-300: byte 44, flag 2.
        if (dx == 0 && absY < 1280)
        {
            bytes = new byte[1];
            bytes[0] = (byte)absY;
            flag = (byte)(((absY & 1792) >> 7) + baseFlag + yPositive);
        }
        else if (dy == 0 && absX < 1280)
        {
            bytes = new byte[1];
            bytes[0] = (byte)absX;
            baseFlag = 10;
            flag = (byte)(((absX & 1792) >> 7) + baseFlag + xPositive);
        }
        else if (absX < 65 && absY < 65)
        {
            // Neither delta can be zero here, because a zero delta with the other below 65 is
            // caught by the earlier branches. Subtracting one therefore maps 1–64 to 0–63. For
            // dx=5, dy=-20: nibbles 4 and 3 give byte 67, and flag = 20 + 0 + 4 + 1 = 25.
            absX--;
            absY--;
            bytes = new byte[1];
            bytes[0] = (byte)(((absX & 15) << 4) | (absY & 15));
            baseFlag = 20;
            byte xPart = (byte)(baseFlag + (16 * (absX >> 4)));
            byte yPart = (byte)(4 * (absY >> 4));
            flag = (byte)(xPart + yPart + signs);
        }
        else if (absX < 769 && absY < 769)
        {
            absX--;
            absY--;
            bytes = new byte[2];
            bytes[0] = (byte)absX;
            bytes[1] = (byte)absY;
            baseFlag = 84;
            byte xPart = (byte)(baseFlag + (12 * ((absX >> 8) & 3)));
            byte yPart = (byte)(4 * ((absY >> 8) & 3));
            flag = (byte)(xPart + yPart + signs);
        }
        else if (absX < 4096 && absY < 4096)
        {
            baseFlag = 120;
            bytes = new byte[3];
            bytes[0] = (byte)(absX >> 4);
            bytes[1] = (byte)((((absX & 15) << 4) | ((absY >> 8) & 255)));
            bytes[2] = (byte)absY;
            flag = (byte)(baseFlag + signs);
        }
        else
        {
            // Big-endian 16 bits for each magnitude.
            baseFlag = 124;
            bytes = new byte[4];
            bytes[0] = (byte)(absX >> 8);
            bytes[1] = (byte)absX;
            bytes[2] = (byte)(absY >> 8);
            bytes[3] = (byte)absY;
            flag = (byte)(baseFlag + signs);
        }

        // Applied after every branch, so off-curve points always land in flags 128–255.
        flag = (byte)(curveBit + flag);
    }

    /// <summary>
    /// Stores fixed starting values through the holder's setters: zero everywhere except 1u in one
    /// field.
    /// </summary>
    protected void ResetHeader(ValueHolder holder)
    {
        holder.acut(0);
        holder.acux(1u);
        holder.acuz(0u);
        holder.acvb(0u);
        holder.acvd(0u);
        holder.acvf(0u);
        holder.acvh(0u);
        holder.acvj(0u);
    }

    /// <summary>
    /// An AccumulationBuffer geometry is read directly through its arrays. Anything else is first
    /// converted into contours from the drawable's nodes.
    /// </summary>
    protected PathEncoderBase.IPathSource CreatePathSource(Drawable drawable)
    {
        AccumulationBuffer buffer = drawable.GetGeometry() as AccumulationBuffer;
        if (buffer != null)
        {
            return new PathEncoderBase.ArrayPathSource(buffer);
        }

        System.Collections.Generic.List<GlyphTable.Contour> contours = GlyphTable.BuildContours(drawable.GetNodes());
        return new PathEncoderBase.ListPathSource(contours);
    }

    /// <summary>
    /// Adapter over contours whose points already hold relative deltas.
    /// </summary>
    private sealed class ListPathSource : PathEncoderBase.IPathSource
    {
        private System.Collections.Generic.List<GlyphTable.Contour> contours;

        public ListPathSource(System.Collections.Generic.List<GlyphTable.Contour> contours)
        {
            this.contours = contours;
        }

        /// <summary>
        /// Adds up the deltas across all contours starting from (0,0), tracking the extremes of the
        /// running position. Deltas (10,5) then (-4,3) visit (10,5) and (6,8), giving x 6–10 and y
        /// 5–8. The origin itself is not included unless a point lands on it.
        /// </summary>
        public BoundsBox GetBounds()
        {
            double x;
            double y;
            double minX = double.MaxValue;
            double minY = double.MaxValue;
            double maxX = double.MinValue;
            double maxY = double.MinValue;
            x = 0d;
            y = 0d;
            foreach (GlyphTable.Contour contour in this.contours)
            {
                foreach (GlyphTable.GlyphPoint point in contour)
                {
                    x += point.cxki;
                    if (x < minX)
                    {
                        minX = x;
                    }

                    if (x > maxX)
                    {
                        maxX = x;
                    }

                    y += point.cxkj;
                    if (y < minY)
                    {
                        minY = y;
                    }

                    if (y > maxY)
                    {
                        maxY = y;
                    }
                }
            }

            // With no points this returns an inverted box: minimums at double.MaxValue and
            // maximums at double.MinValue.
            return new BoundsBox(minX, minY, maxX, maxY);
        }

        /// <summary>
        /// Counts points rather than contours, so a list of contours that are all empty still
        /// counts as empty.
        /// </summary>
        public bool IsEmpty()
        {
            int total = 0;
            foreach (GlyphTable.Contour contour in this.contours)
            {
                total += contour.Count;
            }

            return total == 0;
        }

        public int GetFigureCount()
        {
            return this.contours.Count;
        }

        /// <summary>
        /// Each contour's point count is cast to ushort, which keeps only its low 16 bits.
        /// </summary>
        public ushort[] GetFigureLengths()
        {
            int count = this.contours.Count;
            ushort[] lengths = new ushort[count];
            for (int index = 0; index < count; index++)
            {
                lengths[index] = (ushort)this.contours[index].Count;
            }

            return lengths;
        }

        /// <summary>
        /// Sizes the list from a first pass, then flattens all contours in order into one array of
        /// deltas.
        /// </summary>
        public GlyphTable.GlyphPoint[] GetSegments()
        {
            int total = 0;
            System.Collections.Generic.List<GlyphTable.GlyphPoint> segments;
            foreach (GlyphTable.Contour contour in this.contours)
            {
                total += contour.Count;
            }

            segments = new System.Collections.Generic.List<GlyphTable.GlyphPoint>(total);
            foreach (GlyphTable.Contour contour in this.contours)
            {
                foreach (GlyphTable.GlyphPoint point in contour)
                {
                    segments.Add(point);
                }
            }

            return segments.ToArray();
        }

        /// <summary>
        /// This source never carries extra data.
        /// </summary>
        public byte[] GetData()
        {
            return new byte[0];
        }
    }

    /// <summary>
    /// Mutable description of one block. Length and second offset are optional, and their flags
    /// turn on only through the setters, so WriteEntry skips fields that were never set.
    /// </summary>
    protected sealed class ChunkHeader
    {
        private byte kind;

        private uint length;

        private bool hasLength;

        private bool hasSecondOffset;

        private uint offset;

        private uint secondOffset;

        public ChunkHeader()
        {
        }

        public byte GetKind()
        {
            return this.kind;
        }

        public void SetKind(byte value)
        {
            this.kind = value;
        }

        public uint GetLength()
        {
            return this.length;
        }

        public void SetLength(uint value)
        {
            this.length = value;
            this.hasLength = true;
        }

        public bool HasLength()
        {
            return this.hasLength;
        }

        public uint GetOffset()
        {
            return this.offset;
        }

        public void SetOffset(uint value)
        {
            this.offset = value;
        }

        public uint GetSecondOffset()
        {
            return this.secondOffset;
        }

        public void SetSecondOffset(uint value)
        {
            this.secondOffset = value;
            this.hasSecondOffset = true;
        }

        public bool HasSecondOffset()
        {
            return this.hasSecondOffset;
        }
    }

    /// <summary>
    /// Adapter over absolute coordinate arrays, turning them into deltas in GetSegments.
    /// </summary>
    private sealed class ArrayPathSource : PathEncoderBase.IPathSource
    {
        private AccumulationBuffer buffer;

        public ArrayPathSource(AccumulationBuffer buffer)
        {
            this.buffer = buffer;
        }

        /// <summary>
        /// Scans the absolute X and Y arrays separately. Empty arrays give the same inverted box as
        /// the list source.
        /// </summary>
        public BoundsBox GetBounds()
        {
            double minX = double.MaxValue;
            double minY = double.MaxValue;
            double maxX = double.MinValue;
            double maxY = double.MinValue;
            foreach (double x in this.buffer.XCoords)
            {
                if (x < minX)
                {
                    minX = x;
                }

                if (x > maxX)
                {
                    maxX = x;
                }
            }

            foreach (double y in this.buffer.YCoords)
            {
                if (y < minY)
                {
                    minY = y;
                }

                if (y > maxY)
                {
                    maxY = y;
                }
            }

            return new BoundsBox(minX, minY, maxX, maxY);
        }

        /// <summary>
        /// Empty when there are no contour ends, when no points are active, or when the last
        /// contour end is zero.
        /// </summary>
        public bool IsEmpty()
        {
            if (this.buffer.ContourEnds.Length == 0)
            {
                return true;
            }

            if (this.buffer.ActiveCount == 0)
            {
                return true;
            }

            if (this.buffer.ContourEnds[this.buffer.ContourEnds.Length - 1] == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the buffer's PointCount, which GetFigureLengths uses as the number of entries in
        /// ContourEnds.
        /// </summary>
        public int GetFigureCount()
        {
            return this.buffer.PointCount;
        }

        /// <summary>
        /// ContourEnds holds inclusive end indices, so ends [3,7] give lengths [4,4]. At least one
        /// figure is required, because lengths[0] is always written.
        /// </summary>
        public ushort[] GetFigureLengths()
        {
            ushort[] lengths = new ushort[this.buffer.PointCount];
            lengths[0] = (ushort)(this.buffer.ContourEnds[0] + 1);
            for (int index = 1; index < this.buffer.PointCount; index++)
            {
                lengths[index] = (ushort)(this.buffer.ContourEnds[index] - this.buffer.ContourEnds[index - 1]);
            }

            return lengths;
        }

        /// <summary>
        /// Turns the first ActiveCount absolute points into deltas from the previous point,
        /// starting at (0,0): (10,5),(12,2) becomes (10,5),(2,-3). The per-point flags are copied
        /// unchanged.
        /// </summary>
        public GlyphTable.GlyphPoint[] GetSegments()
        {
            GlyphTable.GlyphPoint[] points = new GlyphTable.GlyphPoint[this.buffer.ActiveCount];
            int previousX = 0;
            int previousY = 0;
            for (int index = 0; index < this.buffer.ActiveCount; index++)
            {
                points[index] = default(GlyphTable.GlyphPoint);
                // Casting to int drops any fractional part before the delta is taken.
                int x = (int)this.buffer.XCoords[index];
                int y = (int)this.buffer.YCoords[index];
                points[index].cxki = x - previousX;
                points[index].cxkj = y - previousY;
                points[index].cxkh = this.buffer.PointFlags[index];
                previousX = x;
                previousY = y;
            }

            return points;
        }

        /// <summary>
        /// Returns the buffer's own hint array when it has one, otherwise a new empty array.
        /// </summary>
        public byte[] GetData()
        {
            if (this.buffer.PointHints != null && this.buffer.PointHints.Length != 0)
            {
                return this.buffer.PointHints;
            }

            return new byte[0];
        }
    }

    /// <summary>
    /// What the encoder needs from an outline: bounds, emptiness, per-figure point counts,
    /// flattened relative points and extra bytes.
    /// </summary>
    protected interface IPathSource
    {
        BoundsBox GetBounds();

        bool IsEmpty();

        int GetFigureCount();

        ushort[] GetFigureLengths();

        GlyphTable.GlyphPoint[] GetSegments();

        byte[] GetData();
    }
}

/// <summary>
/// Converts between the three Hyphens values and their keyword strings, which are fetched from the
/// string table.
/// </summary>
internal sealed class HyphensConverter : EnumConverterBase<Aspose.Css.Model.Type.Hyphens>
{
    public HyphensConverter()
    {
    }

    public override string ToString(Aspose.Css.Model.Type.Hyphens value)
    {
        switch (value)
        {
            case Hyphens.None:
                return StringTable.GetString(1522926715);
            case Hyphens.Manual:
                return StringTable.GetString(1522940161);
            case Hyphens.Auto:
                return StringTable.GetString(1522926965);
            default:
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// The input is lowercased before comparing. Unlike a usual TryParse, an unknown keyword throws
    /// ArgumentException instead of returning false, and null text throws when ToLower is called.
    /// </summary>
    public override bool TryParse(string text, out Aspose.Css.Model.Type.Hyphens value)
    {
        string lowered = text.ToLower();
        if (lowered == StringTable.GetString(1522926715))
        {
            value = Aspose.Css.Model.Type.Hyphens.None;
            return true;
        }

        if (lowered == StringTable.GetString(1522940161))
        {
            value = Aspose.Css.Model.Type.Hyphens.Manual;
            return true;
        }

        if (lowered == StringTable.GetString(1522926965))
        {
            value = Aspose.Css.Model.Type.Hyphens.Auto;
            return true;
        }

        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }
}

/// <summary>
/// Converts between the seven TextAlignLast values and their keyword strings.
/// </summary>
internal sealed class TextAlignLastConverter : EnumConverterBase<Aspose.Css.Model.Type.TextAlignLast>
{
    public TextAlignLastConverter()
    {
    }

    public override string ToString(Aspose.Css.Model.Type.TextAlignLast value)
    {
        switch (value)
        {
            case TextAlignLast.Auto:
                return StringTable.GetString(1522926965);
            case TextAlignLast.Center:
                return StringTable.GetString(1522928372);
            case TextAlignLast.End:
                return StringTable.GetString(1522940271);
            case TextAlignLast.Justify:
                return StringTable.GetString(1522938281);
            case TextAlignLast.Left:
                return StringTable.GetString(1522928303);
            case TextAlignLast.Right:
                return StringTable.GetString(1522928272);
            case TextAlignLast.Start:
                return StringTable.GetString(1522940283);
            default:
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// Narrows by length, and where two keywords share a length, by first character, before doing a
    /// single string comparison. For example, the Left keyword is only compared under length 4 and
    /// 'l'.
    /// </summary>
    public override bool TryParse(string text, out Aspose.Css.Model.Type.TextAlignLast value)
    {
        string lowered = text.ToLower();
        switch (lowered?.Length)
        {
            case 4:
                switch (lowered[0])
                {
                    case 'a':
                        if (!(lowered == StringTable.GetString(1522926965)))
                        {
                            break;
                        }

                        value = Aspose.Css.Model.Type.TextAlignLast.Auto;
                        return true;
                    case 'l':
                        if (!(lowered == StringTable.GetString(1522928303)))
                        {
                            break;
                        }

                        value = Aspose.Css.Model.Type.TextAlignLast.Left;
                        return true;
                }

                break;
            case 5:
                switch (lowered[0])
                {
                    case 'r':
                        if (!(lowered == StringTable.GetString(1522928272)))
                        {
                            break;
                        }

                        value = Aspose.Css.Model.Type.TextAlignLast.Right;
                        return true;
                    case 's':
                        if (!(lowered == StringTable.GetString(1522940283)))
                        {
                            break;
                        }

                        value = Aspose.Css.Model.Type.TextAlignLast.Start;
                        return true;
                }

                break;
            case 6:
                if (!(lowered == StringTable.GetString(1522928372)))
                {
                    break;
                }

                value = Aspose.Css.Model.Type.TextAlignLast.Center;
                return true;
            case 3:
                if (!(lowered == StringTable.GetString(1522940271)))
                {
                    break;
                }

                value = Aspose.Css.Model.Type.TextAlignLast.End;
                return true;
            case 7:
                if (!(lowered == StringTable.GetString(1522938281)))
                {
                    break;
                }

                value = Aspose.Css.Model.Type.TextAlignLast.Justify;
                return true;
        }

        // Reached by every mismatch that breaks out of the switch: this method also throws rather
        // than returning false.
        throw new System.ArgumentException(StringTable.GetString(1522930929));
    }
}

/// <summary>
/// Each method packs its arguments into an object array, passes them with the resource stream to
/// the shared engine, and casts the result.
/// </summary>
internal static class ReflectionInvoker
{
    internal static bool VerifySignature(byte[] data, byte[] signature, byte[] key, byte[] parameters)
    {
        // A result that is not a boxed bool throws when cast, and VerifyHash makes exactly the
        // same call.
        return (bool)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "", new object[] { data, signature, key, parameters });
    }

    internal static bool VerifyHash(byte[] data, byte[] signature, byte[] key, byte[] parameters)
    {
        return (bool)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "", new object[] { data, signature, key, parameters });
    }

    /// <summary>
    /// The int length is boxed with the two arrays, and the result must be a byte array or the cast
    /// throws.
    /// </summary>
    internal static byte[] ComputeBytes(byte[] data, byte[] key, int length)
    {
        return (byte[])ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "", new object[] { data, key, length });
    }
}
