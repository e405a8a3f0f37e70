/// <summary>
/// Holds a set of independent helpers used when reading and writing image and vector file data; the
/// types share no state and need no calling order except where noted. Records flow in from byte
/// arrays, streams and binary readers (a run-length block decoder, EMF record handlers, a
/// fixed-size header check) and out as typed records or bytes (Bezier knots to path records, bit
/// packing, an opacity block). Other helpers keep running statistics to derive a shift count and
/// sign, or accumulate a bounding rectangle from a subclass visit.
/// </summary>
internal sealed class StringKeys {
    public StringKeys() {
    }
    /// <summary>
    /// Each key is fetched from the string table once, when the type is first initialized, and then
    /// reused.
    /// </summary>
    internal static string KeyOne = StringTable.GetString(1523536675);
    internal static string KeyTwo = StringTable.GetString(1523536669);
    internal static string KeyThree = StringTable.GetString(1523536885);
    internal static string KeyFour = StringTable.GetString(1522571092);
    internal static string KeyFive = StringTable.GetString(1523536888);
    internal static string KeySix = StringTable.GetString(1523536873);
    internal static string KeySeven = StringTable.GetString(1523536859);
    internal static string KeyEight = StringTable.GetString(1523536846);
}

internal sealed class ItemCollection3 {
    private int count;
    private uint flags;
    private System.Collections.Generic.List<FontTableEntry> items;
    public int GetItemCount() {
        return count;
    }

    public FontTableEntry GetItem(int index) {
        return items[index];
    }
}

internal sealed class ColoredNode : StyleValueBase {
    private readonly ColorValue2 color;
    private readonly bool isPlaceholder;
    /// <summary>
    /// Private, so instances come only from Create; for a stretch value only the placeholder flag
    /// is set and the color field is left unassigned.
    /// </summary>
    private ColoredNode(ValueCodeBase code) : base(code) {
        if (IsStretchValue()) {
            isPlaceholder = true;
            return;
        }
        color = GetIdentifier();
    }

    internal static ColoredNode Create(ValueCodeBase code) {
        return new ColoredNode(code);
    }

    public bool IsPlaceholder() {
        return isPlaceholder;
    }
    public System.Drawing.Color GetColor() {
        return color.ToColor();
    }
    internal ColorValue2 GetColorData() {
        return color;
    }
}

[Label]
internal sealed class DefaultHandlerFactory : IPageSource {
    public DefaultHandlerFactory() {
    }

    public CadEntity8 GetPage() {
        // Returns a new instance on every call, so callers never share a page object.
        return new CadHistoryClassObject();
    }
}

/// <summary>
/// Keeps running statistics (an accumulator, a sample count and a count of negative errors) from
/// which ComputeK picks a shift count and ApplySign and GetBiasFlag pick a sign.
/// </summary>
internal sealed class AdaptiveCoder {
    private int accumulator;
    private int divisor;
    private int resetThreshold;
    private int count;
    private int negativeCount;
    public AdaptiveCoder() {
    }

    public AdaptiveCoder(int initialAccumulator, int initialDivisor, int threshold) {
        accumulator = initialAccumulator;
        divisor = initialDivisor;
        // The threshold is cut to its low 8 bits, so 300 becomes 44; the count starts at 1.
        resetThreshold = (byte)threshold;
        count = 1;
        negativeCount = 0;
    }

    public int GetDivisor() {
        return divisor;
    }

    public int ComputeK() {
        // Finds the smallest k with count shifted left k times reaching the limit; for example
        // count 1, accumulator 10 and any divisor give limit 10 (count >> 1 is 0), and step goes
        // 1, 2, 4, 8, 16, so k is 4.
        int limit = accumulator + (count >> 1) * divisor;
        int step = count;
        int k = 0;
        while (step < limit) {
            step <<= 1;
            k++;
        }
        return k;
    }

    public void Update(int error, int magnitude) {
        if (error < 0) {
            negativeCount++;
        }
        // Additive operators bind tighter than the shift, so this adds (magnitude + 1 - divisor)
        // >> 1; magnitude 5 and divisor 2 add 2.
        accumulator += magnitude + 1 - divisor >> 1;
        // When the count reaches the threshold, all three statistics are halved so that older
        // samples weigh less, and the count is then incremented; with threshold 64, count goes 64,
        // 32, 33.
        if (count == resetThreshold) {
            accumulator >>= 1;
            count >>= 1;
            negativeCount >>= 1;
        }
        count++;
    }

    public int ApplySign(int value, int context) {
        // Rounds odd values up before halving, so 5 gives 3 and 4 gives 2.
        int odd = value & 1;
        int half = (value + odd) / 2;
        bool isOdd = odd == 1;
        // The flip is on when context is nonzero or negative errors make up at least half of the
        // count. With the flip off, even values come back negative and odd ones positive (4 gives
        // -2, 5 gives 3); with it on, the opposite holds.
        if ((context != 0 || !(2 * negativeCount < count)) == isOdd) return -half;
        return half;
    }

    /// <summary>
    /// Returns 1 for a positive error only when context is zero and negatives are under half of the
    /// count, and for a negative error when negatives are at least half or context is nonzero;
    /// every other case returns 0.
    /// </summary>
    public int GetBiasFlag(int error, int context) {
        if (context == 0 && error > 0 && 2 * negativeCount < count) return 1;
        if (error < 0 && 2 * negativeCount >= count) return 1;
        if (error < 0 && context != 0) return 1;
        return 0;
    }
}

internal static class BezierShapeConverter {
    public static SelneNo.Shape CreateBezierShape(System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord> knots) {
        if (knots == null) throw new System.ArgumentNullException(StringTable.GetString(1522755002));
        if (knots.Count == 0) throw new System.ArgumentException(StringTable.GetString(1522754991));
        // The whole shape takes its closed flag from the first knot only.
        return new SelneNo.Shapes.BezierShape(BezierPathHelper.FlattenBezierPoints(knots), knots[0].IsClosed);
    }

    public static System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord> ToVectorPathRecords(SelneNo.Shapes.BezierShape shape, SelneNo.Size size) {
        if (shape == null) throw new System.ArgumentNullException(StringTable.GetString(1522754971));
        int index;
        SelneNo.PointF[] points = shape.Points;
        System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord> records;
        SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord knot;
        // Points are read as consecutive triples, one per knot; 7 points give 2 knots and the
        // seventh point is skipped by the loop bound below.
        ushort knotCount = (ushort)(points.Length / 3);
        records = new System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord>();
        // With fewer than three points, an empty list is returned, with no length record.
        if (knotCount == 0) return records;
        // The length record always comes first and carries the knot count, followed by one knot
        // record per triple, each scaled by NormalizePoints against the given size.
        records.Add(new SelneNo.FileFormats.Core.VectorPaths.LengthRecord(){IsClosed = shape.IsClosed, BezierKnotRecordsCount = knotCount});
        for (index = 0; index + 2 < points.Length; index += 3) {
            System.Collections.Generic.List<SelneNo.FileFormats.Core.VectorPaths.VectorPathRecord> target = records;
            knot = new SelneNo.FileFormats.Core.VectorPaths.BezierKnotRecord();
            knot.IsClosed = shape.IsClosed;
            knot.PathPoints = PointScaling.NormalizePoints(size, new SelneNo.PointF[]{points[index], points[index + 1], points[index + 2]});
            target.Add(knot);
        }
        return records;
    }
}

internal sealed class PackedValues {
    private byte flagByte;
    private short smallValue;
    private uint largeValue;
    public PackedValues() {
    }
    public byte GetFlagByte() {
        return flagByte;
    }

    public void SetFlagByte(byte value) {
        flagByte = value;
    }

    public short GetSmallValue() {
        return smallValue;
    }

    public void SetSmallValue(short value) {
        smallValue = value;
    }

    public uint GetLargeValue() {
        return largeValue;
    }

    public void SetLargeValue(uint value) {
        largeValue = value;
    }
}

[Label]
internal sealed class HeaderRecordFactory : IChunkReader2 {
    public HeaderRecordFactory() {
    }
    public int GetCount() {
        return 1013;
    }
    public BinaryRecord ReadChunk(byte[] data) {
        RawDataRecord record = new RawDataRecord();
        if (data.Length < 72) throw new PsdFormatException(StringTable.GetString(1522748530), record);
        record.Payload = data;
        return record;
    }
}

internal sealed class RepeatedBlockReader {
    public RepeatedBlockReader() {
    }
    private static void ReadFully(System.IO.Stream stream, byte[] buffer) {
        // Loops because a single Read may return fewer bytes than asked; at end of stream it stops
        // and leaves the rest of the buffer as it was.
        int total = 0;
        while (total < buffer.Length) {
            int read = stream.Read(buffer, total, buffer.Length - total);
            if (read <= 0) break;
            total += read;
        }
    }
    /// <summary>
    /// Decodes runs, each led by one header byte: the low 7 bits plus 1 give the number of blocks,
    /// and a set high bit means one block of blockSize bytes is repeated, while a clear one means
    /// that many blocks are copied as read. For example, header 0x82 with blockSize 2 reads 2 bytes
    /// and repeats them 3 times into 6 bytes.
    /// </summary>
    public static byte[] ReadRepeatedBlocks(System.IO.Stream stream, int length, int blockSize) {
        byte[] run;
        int index;
        int offset = 0;
        byte[] header = new byte[1];
        byte[] pattern = new byte[blockSize];
        byte[] result = new byte[length];
        do {
            // If the stream ends before length bytes are filled, the rest of the result stays
            // zero.
            if (stream.Read(header, 0, 1) < 1) break;
            run = new byte[((header[0] & 127) + 1) * blockSize];
            if (header[0] >= 128) {
                ReadFully(stream, pattern);
                for (index = 0; index < run.Length; index++) {
                    run[index] = pattern[index % blockSize];
                }
            } else {
                ReadFully(stream, run);
            }
            // The last run is clipped to the space left, so any surplus decoded bytes are dropped.
            // Because the loop tests the offset only after a run, even a length of 0 consumes one
            // header and its data.
            int copyLength = System.Math.Min(run.Length, length - offset);
            System.Buffer.BlockCopy(run, 0, result, offset, copyLength);
            offset += copyLength;
        } while (offset < length);
        return result;
    }
}

internal abstract class BoundsCalculator2<TState> : BoundsSourceBase {
    protected readonly TState state;

    public abstract void VisitOutline(SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxOutline outline, ref SelneNo.PointF min, ref SelneNo.PointF max, ref bool found);

    protected BoundsCalculator2(TState initialState) {
        state = initialState;
    }

    /// <summary>
    /// Min starts at the largest float and max at the smallest, so the first point the subclass
    /// visits sets both. A visit that finds nothing, or a rectangle with zero or negative width or
    /// height, yields Empty.
    /// </summary>
    public SelneNo.RectangleF GetBounds(SelneNo.FileFormats.Cmx.ObjectModel.Styles.CmxOutline outline = null) {
        bool found = false;
        SelneNo.RectangleF rectangle;
        SelneNo.PointF min = new SelneNo.PointF(){X = float.MaxValue, Y = float.MaxValue};
        {
            SelneNo.PointF max = new SelneNo.PointF(){X = float.MinValue, Y = float.MinValue};
            VisitOutline(outline, ref min, ref max, ref found);
            if (!found) return SelneNo.RectangleF.Empty;
            rectangle = new SelneNo.RectangleF(){Left = min.X, Top = min.Y, Right = max.X, Bottom = max.Y};
            if (rectangle.Width <= 0f || rectangle.Height <= 0f) return SelneNo.RectangleF.Empty;
            return rectangle;
        }
    }

    /// <summary>
    /// Uses half the width as the margin, so a point is pushed up to at least the origin plus that
    /// margin; with width 4 and x 10, an X of 11 becomes 12.
    /// </summary>
    protected void ClampMinimum(ref SelneNo.PointF point, float x, float y, float width) {
        width *= 0.5f;
        if (point.X < x + width) point.X = x + width;
        if (point.Y < y + width) point.Y = y + width;
    }

    /// <summary>
    /// Mirrors ClampMinimum: the point is pulled down to at most the origin minus half the width.
    /// </summary>
    protected void ClampMaximum(ref SelneNo.PointF point, float x, float y, float width) {
        width *= 0.5f;
        if (point.X > x - width) point.X = x - width;
        if (point.Y > y - width) point.Y = y - width;
    }
}

internal sealed class WaveformEvaluator : ValueCache {
    public WaveformEvaluator() {
    }
    /// <summary>
    /// Has 64 entries read as 8 rows of 8 columns; every entry in row 0 is 1.
    /// </summary>
    private static readonly double[] CosineTable = new double[]{1d, 1d, 1d, 1d, 1d, 1d, 1d, 1d, 0.9807853, 0.8314696, 0.5555702, 0.1950903, -0.1950903, -0.5555702, -0.8314696, -0.9807853, 0.9238795, 0.3826834, -0.3826834, -0.9238795, -0.9238795, -0.3826834, 0.3826834, 0.9238795, 0.8314696, -0.1950903, -0.9807853, -0.5555702, 0.5555702, 0.9807853, 0.1950903, -0.8314696, 0.7071068, -0.7071068, -0.7071068, 0.7071068, 0.7071068, -0.7071068, -0.7071068, 0.7071068, 0.5555702, -0.9807853, 0.1950903, 0.8314696, -0.8314696, -0.1950903, 0.9807853, -0.5555702, 0.3826834, -0.9238795, 0.9238795, -0.3826834, -0.3826834, 0.9238795, -0.9238795, 0.3826834, 0.1950903, -0.5555702, 0.8314696, -0.9807853, 0.9807853, -0.8314696, 0.5555702, -0.1950903};

    public static double LookupCosine(int column, int row) {
        try {
            // Row-major lookup: column 2 and row 1 read index 10, which is 0.5555702. Indices
            // outside 0 to 63 rethrow the same IndexOutOfRangeException.
            return CosineTable[column + row * 8];
        } catch (System.IndexOutOfRangeException) {
            throw;
        }
    }

    public double ComputeValue(int first, int second, int third) {
        CosineBasisIndex key = new CosineBasisIndex(first, second, third);
        // Wraps the three arguments in one key and returns the inherited cache's value for it,
        // cast to double.
        return (double)GetOrCreate(key);
    }
}

internal sealed class BlockSizeTable {
    public BlockSizeTable() {
    }
    public static readonly uint[] Sizes = new uint[]{2u, 4u, 4u, 8u};
}

internal static class BitPacking {
    [MethodOnly]
    public static byte[] PackBits(bool[] bits, bool reverse) {
        System.Collections.BitArray bitArray = new System.Collections.BitArray(reverse ? ReverseBitsInBytes(bits) : bits);
        // BitArray.CopyTo fills each byte starting at its least significant bit, and the byte
        // count is rounded up, so 10 bits give 2 bytes.
        byte[] result = new byte[(bitArray.Length + 7) / 8];
        bitArray.CopyTo(result, 0);
        return result;
    }

    [MethodOnly]
    public static bool[] UnpackBits(byte[] data) {
        bool[] bits;
        System.Collections.Generic.List<bool> result = new System.Collections.Generic.List<bool>(data.Length * 8);
        bits = new bool[8];
        foreach (byte value in data) {
            bits[0] = (value & 1) != 0;
            bits[1] = (value & 2) != 0;
            bits[2] = (value & 4) != 0;
            bits[3] = (value & 8) != 0;
            bits[4] = (value & 16) != 0;
            bits[5] = (value & 32) != 0;
            bits[6] = (value & 64) != 0;
            bits[7] = (value & 128) != 0;
            // On little-endian hosts each byte is emitted most significant bit first; the array is
            // reused, but AddRange copies its values.
            if (System.BitConverter.IsLittleEndian) System.Array.Reverse(bits);
            result.AddRange(bits);
        }
        return result.ToArray();
    }

    [MethodOnly]
    public static bool[] Flatten(bool[][] rows) {
        System.Collections.Generic.List<bool> result = new System.Collections.Generic.List<bool>();
        foreach (bool[] row in rows) {
            result.AddRange(row);
        }
        return result.ToArray();
    }

    [MethodOnly]
    public static bool[][] SplitRows(bool[] bits, int rowCount, int columnCount) {
        bool[][] rows = new bool[rowCount][];
        // Each row takes the first columnCount bits of its stride, so 20 bits in 4 rows of 4
        // columns use indices 5 to 8 for row 1. A rowCount of 0 throws DivideByZeroException here.
        int stride = bits.Length / rowCount;
        for (int row = 0; row < rowCount; row++) {
            rows[row] = new bool[columnCount];
            for (int column = 0; column < columnCount; column++) {
                rows[row][column] = bits[row * stride + column];
            }
        }
        return rows;
    }

    [MethodOnly]
    public static bool[] ReverseBits(bool[] bits) {
        // Reverses the caller's array in place and returns that same array.
        System.Array.Reverse(bits);
        return bits;
    }

    [MethodOnly]
    public static bool[][] ReverseBits(bool[][] rows) {
        System.Collections.Generic.List<bool[]> result = new System.Collections.Generic.List<bool[]>();
        foreach (bool[] row in rows) {
            result.Add(row);
        }
        result.Reverse();
        return result.ToArray();
    }

    [MethodOnly]
    private static bool[] ReverseBitsInBytes(bool[] bits) {
        // A Stack enumerates last-in first, so each group of 8 comes out reversed. Bits past the
        // last full group are dropped (10 bits give 8), and on big-endian hosts the input is
        // returned unchanged.
        if (System.BitConverter.IsLittleEndian) {
            System.Collections.Generic.List<bool> result = new System.Collections.Generic.List<bool>(bits.Length);
            System.Collections.Generic.Stack<bool> stack = new System.Collections.Generic.Stack<bool>(8);
            int position = 0;
            while (position <= bits.Length - 8) {
                for (int bit = 0; bit < 8; bit++) {
                    stack.Push(bits[position++]);
                }
                result.AddRange(stack);
                stack.Clear();
            }
            return result.ToArray();
        }
        return bits;
    }
}

internal sealed class ModifyWorldTransformHandler : EmfRecordHandler2 {
    public ModifyWorldTransformHandler() {
    }
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state) {
        // The reader must be positioned just after the record header; the matrix is read first,
        // then the mode as a 32-bit integer, matching the order in WriteRecord. The caller's
        // record is replaced with the typed one through the ref parameter.
        SelneNo.FileFormats.Emf.Emf.Records.EmfModifyWorldTransform transform = new SelneNo.FileFormats.Emf.Emf.Records.EmfModifyWorldTransform(record);
        transform.Xform = MatrixSerializer.ReadMatrix(reader);
        transform.ModifyWorldTransformMode = (SelneNo.FileFormats.Emf.Emf.Consts.EmfModifyWorldTransformMode)reader.ReadInt32();
        record = transform;
        return true;
    }
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfModifyWorldTransform transform = record as SelneNo.FileFormats.Emf.Emf.Records.EmfModifyWorldTransform;
        MatrixSerializer.WriteMatrix(writer, transform.Xform);
        writer.Write((int)transform.ModifyWorldTransformMode);
    }
}

internal sealed class InvertRgnHandler : EmfRecordHandler2 {
    public InvertRgnHandler() {
    }
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfInvertRgn invertRgn = new SelneNo.FileFormats.Emf.Emf.Records.EmfInvertRgn(record);
        invertRgn.Bounds = RectangleSerializer.ReadRectangle(reader);
        // The size field decides how many region bytes follow; ReadBytes returns fewer bytes if
        // the stream ends first.
        invertRgn.RgnDataSize = reader.ReadInt32();
        invertRgn.RgnData = reader.ReadBytes(invertRgn.RgnDataSize);
        record = invertRgn;
        return true;
    }
}

[Configuration(FormatKind.Psd)]
[Label]
internal sealed class OpacityAttribute : ImageHeaderBase {
    private byte opacity;

    [DefaultConstructor]
    public OpacityAttribute() {
        // Defaults to 255 when no data is supplied.
        Opacity = 255;
    }

    public OpacityAttribute(byte[] data) {
        // Accepts exactly 4 bytes and uses only the first one as the opacity.
        if (data.Length != 4) throw new PsdFormatException2(StringTable.GetString(1522723825));
        Opacity = data[0];
    }

    [Serialized]
    public byte Opacity {
        get {
            return opacity;
        }
        set {
            opacity = value;
        }
    }

    public override int GetSignature() {
        return 943868237;
    }
    public override int GetVersion() {
        return 1766813793;
    }
    public override int GetFlags() {
        return 4;
    }
    public override int GetReserved() {
        return 0;
    }

    public override void ReadFields(SelneNo.StreamContainer stream, int length) {
        WriteSignature(stream);
        // Writes the signature, then a 4-byte block with the opacity in its first byte and zeros
        // after it, the same layout the byte-array constructor accepts.
        byte[] data = new byte[4];
        data[0] = Opacity;
        stream.Write(data);
    }
}
