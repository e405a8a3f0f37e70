/*
 * Gathers unrelated internal helpers used across format codecs and drawing code. HuffmanNode
 * builds length-limited Huffman code tables in a fixed order: it flags long runs, smooths the
 * frequency counts, builds code lengths, then assigns canonical codes. HuffmanDecoderBase holds a
 * shared bit buffer that JPEG entropy decoders fill from the byte stream and read from. The
 * remaining types cover geometry helpers, binary record writers and readers, an encoder fallback
 * that escapes characters, a JBIG-style context model base, and small descriptor or settings
 * classes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal struct HuffmanNode
{
    public int LeftChild;
    public int RightChild;
    public long Weight;
    public int Symbol;

    /// <summary>
    /// Expects the encoder's length array to hold one entry per symbol, and frequencies and flags
    /// to hold at least GetLength() entries. Smoothing rewrites frequencies in place before lengths
    /// are built, so callers see the adjusted counts afterwards. Code assignment reads only the
    /// lengths written here.
    /// </summary>
    public static void EncodeTable(long[] frequencies, int maxCodeLength, byte[] flags, HuffmanNode[] nodes, RunLengthEncoder2 encoder)
    {
        var count = encoder.GetLength();
        // Flags must start cleared, because SmoothFrequencies only ever sets entries to 1.
        MathUtils.FillArray<byte>(flags, 0);
        SmoothFrequencies(count, flags, frequencies);
        BuildCodeLengths(frequencies, count, nodes, maxCodeLength, encoder.GetData());
        AssignCodes(encoder);
    }

    /// <summary>
    /// Takes four bits of code at a time, maps each through CodeTables.zzz, and places the result
    /// in a 16-bit window from the top down. The final right shift aligns the result to length
    /// bits. For length 5 the loop runs twice, placing nibbles at shifts 12 and 8, and the result
    /// is then shifted right by 11.
    /// </summary>
    public static long ReverseBits(int length, long code)
    {
        long result = 0L;
        var shift = 0;
        while (shift < length)
        {
            shift += 4;
            result |= CodeTables.zzz[code & 15L] << 16 - shift;
            code >>= 4;
        }
        result >>= 16 - length;
        return result;
    }

    /// <summary>
    /// Builds canonical codes: it counts symbols per length, derives the first code for each
    /// length, then gives each symbol the next code of its length in symbol order. Lengths above 15
    /// would index past the 16-entry arrays.
    /// </summary>
    private static void AssignCodes(RunLengthEncoder2 encoder)
    {
        int i;
        var nextCode = new int[16];
        var lengthCounts = new int[16];
        int code;
        var count = encoder.GetLength();
        i = 0;
        for (; i < count; i++)
        {
            var length = encoder.GetData()[i];
            lengthCounts[length]++;
        }

        // Symbols with length 0 are left out of the count, so they do not push later lengths'
        // starting codes up.
        lengthCounts[0] = 0;
        nextCode[0] = 0;
        code = 0;
        i = 1;
        for (; i <= 15; i++)
        {
            // The addition binds before the shift, so this is (previous start + count of the
            // previous length) << 1. With one code of length 2 and two of length 3, the start for
            // length 2 is 0 and for length 3 is (0+1)<<1 = 2, so those two symbols get codes 2 and
            // 3.
            code = code + lengthCounts[i - 1] << 1;
            nextCode[i] = code;
        }

        i = 0;
        for (; i < count; i++)
        {
            var length = encoder.GetData()[i];
            // The post-increment hands out consecutive codes within one length. A length-0 symbol
            // gets 0, because ReverseBits runs no loop and then shifts right by 16.
            encoder.GetTable()[i] = (short)ReverseBits(length, nextCode[length]++);
        }
    }

    /// <summary>
    /// Builds a Huffman tree from the nonzero frequencies and records each leaf's depth in lengths.
    /// If the longest code exceeds maxCodeLength, it rebuilds with every weight raised to at least
    /// minWeight, doubling minWeight each time; this flattens the tree. The nodes array needs room
    /// for 3 * nonZero - 2 entries: leaves and pending internal nodes at the front, and consumed
    /// children from index nonZero onward.
    /// </summary>
    private static void BuildCodeLengths(long[] frequencies, int count, HuffmanNode[] nodes, int maxCodeLength, byte[] lengths)
    {
        int nodeCount, i, insertAt, used;
        var offset = 0;
        int index;
        var nonZero = 0;
        long minWeight;
        for (var j = 0; j < count; j++)
        {
            if (frequencies[j] != 0L)
            {
                nonZero++;
            }
        }

        // With no nonzero frequency, lengths is left untouched.
        if (nonZero == 0)
        {
            return;
        }

        offset = nonZero;
        // Stops at the first pass whose longest length fits. Otherwise the loop ends once the
        // shift overflows minWeight to a non-positive value.
        for (minWeight = 1L; minWeight > 0L; minWeight <<= 1)
        {
            nodeCount = nonZero;
            index = 0;
            for (i = 0; i < count; i++)
            {
                if (frequencies[i] != 0L)
                {
                    var weight = frequencies[i] < minWeight ? minWeight : frequencies[i];
                    nodes[index].Weight = weight;
                    nodes[index].Symbol = i;
                    nodes[index].LeftChild = -1;
                    nodes[index].RightChild = -1;
                    index++;
                }
            }

            // The comparer sorts by descending weight, with ties broken by ascending symbol, so
            // the two lightest nodes sit at the end of the active range.
            Array.Sort(nodes, 0, nodeCount, new WeightComparer());
            if (nodeCount > 1)
            {
                used = 0;
                // Each merge subtracts 2 and the loop step adds 1, so one node is removed per
                // merge until only the root remains at index 0.
                for (; nodeCount > 1; nodeCount++)
                {
                    // The two lightest nodes move into the storage area past offset, and the
                    // parent refers to them by their index relative to offset.
                    nodes[offset + used++] = nodes[nodeCount - 1];
                    nodes[offset + used++] = nodes[nodeCount - 2];
                    var combined = nodes[offset + used - 1].Weight + nodes[offset + used - 2].Weight;
                    nodeCount -= 2;
                    insertAt = 0;
                    // Finds the first node whose weight is not above the combined weight. The new
                    // parent goes ahead of equal weights, which keeps the active range in
                    // descending order.
                    for (; insertAt < nodeCount; insertAt++)
                    {
                        if (nodes[insertAt].Weight <= combined)
                        {
                            break;
                        }
                    }

                    if (nodeCount - insertAt > 0)
                    {
                        Array.Copy(nodes, insertAt, nodes, insertAt + 1, nodeCount - insertAt);
                    }

                    nodes[insertAt].Weight = combined;
                    nodes[insertAt].Symbol = -1;
                    nodes[insertAt].LeftChild = used - 1;
                    nodes[insertAt].RightChild = used - 2;
                }

                // AssignDepths overwrites the length of every symbol with a nonzero frequency on
                // each pass, so lengths from a failed pass are replaced.
                AssignDepths(nodes[0], nodes, offset, lengths, 0);
            }
            else if (nodeCount == 1)
            {
                // A lone symbol still gets a 1-bit code, because a depth-0 root would yield length
                // 0.
                lengths[nodes[0].Symbol] = 1;
            }

            var longest = lengths[0];
            i = 1;
            for (; i < count; i++)
            {
                if (longest < lengths[i])
                {
                    longest = lengths[i];
                }
            }

            if (longest <= maxCodeLength)
            {
                break;
            }
        }
    }

    /// <summary>
    /// First trims count down to one past the last nonzero frequency, returning at once if all are
    /// zero. A first pass flags runs of equal values: zeros repeated at least 5 times, or nonzero
    /// values at least 7 times. A second pass replaces runs of values within 3 of a running average
    /// with their rounded mean, leaving flagged positions alone.
    /// </summary>
    private static void SmoothFrequencies(int count, byte[] flags, long[] frequencies)
    {
        for (; count >= 0; count--)
        {
            if (count == 0)
            {
                return;
            }

            if (frequencies[count - 1] != 0L)
            {
                break;
            }
        }

        int i, runLength;
        long runSum;
        var repeat = default(int);
        long average;
        var current = frequencies[0];
        repeat = 0;
        i = 0;
        for (; i < count + 1; i++)
        {
            if (i == count || frequencies[i] != current)
            {
                // The run ends at position i - 1, so the flags are set backwards from there for
                // repeat entries.
                if (current == 0L && repeat >= 5 || current != 0L && repeat >= 7)
                {
                    for (var j = 0; j < repeat; j++)
                    {
                        flags[i - j - 1] = 1;
                    }
                }

                repeat = 1;
                if (i != count)
                {
                    current = frequencies[i];
                }
            }
            else
            {
                repeat++;
            }
        }

        runLength = 0;
        average = frequencies[0];
        runSum = 0L;
        i = 0;
        for (; i < count + 1; i++)
        {
            // A run breaks at the end, at a flagged entry, just after a flagged entry, or when the
            // value is 4 or more away from the average. Flagged entries therefore form one-element
            // runs that are never rewritten.
            if (i == count || flags[i] != 0 || i != 0 && flags[i - 1] != 0 || !IsClose((int)frequencies[i], (int)average))
            {
                // For example, with 10, 11, 12, 10, 50 the first four stay within 3 of the
                // average. At 50 the run of 4 with sum 43 is rewritten as (43+2)/4 = 11 each.
                if (runLength >= 4 || runLength >= 3 && runSum == 0L)
                {
                    // Rounded mean of the run. A nonzero run is kept at 1 or more so no symbol
                    // loses its code, and an all-zero run stays 0.
                    var value = (runSum + runLength / 2) / runLength;
                    if (value < 1L)
                    {
                        value = 1L;
                    }

                    if (runSum == 0L)
                    {
                        value = 0L;
                    }

                    for (var j = 0; j < runLength; j++)
                    {
                        frequencies[i - j - 1] = value;
                    }
                }

                runLength = 0;
                runSum = 0L;
                if (i < count - 3)
                {
                    // Seeds the next run's average from the next four values, rounded. Near the
                    // end it falls back to the current value alone.
                    average = (frequencies[i] + frequencies[i + 1] + frequencies[i + 2] + frequencies[i + 3] + 2L) / 4L;
                }
                else if (i < count)
                {
                    average = frequencies[i];
                }
                else
                {
                    average = 0L;
                }
            }

            runLength++;
            if (i != count)
            {
                runSum += frequencies[i];
                if (runLength >= 4)
                {
                    // Once the run has 4 members, the average follows the run's own rounded mean
                    // instead of the seed.
                    average = (runSum + runLength / 2) / runLength;
                }
            }
        }
    }

    /// <summary>
    /// Child indices are relative to offset, where BuildCodeLengths stored consumed nodes. Each
    /// leaf's depth becomes its code length.
    /// </summary>
    private static void AssignDepths(HuffmanNode node, HuffmanNode[] nodes, int offset, byte[] lengths, int depth)
    {
        if (node.LeftChild >= 0)
        {
            AssignDepths(nodes[offset + node.LeftChild], nodes, offset, lengths, depth + 1);
            AssignDepths(nodes[offset + node.RightChild], nodes, offset, lengths, depth + 1);
        }
        else
        {
            lengths[node.Symbol] = (byte)depth;
        }
    }

    private static bool IsClose(int first, int second)
    {
        return Math.Abs(first - second) < 4;
    }

    private sealed class WeightComparer : System.Collections.IComparer
    {
        public WeightComparer() : base()
        {
        }

        public int Compare(object x, object y)
        {
            var first = (HuffmanNode)x;
            var second = (HuffmanNode)y;
            // Returns positive when y is heavier, giving descending weight order. Equal weights
            // fall back to ascending symbol order so the sort result is repeatable.
            var result = (int)(second.Weight - first.Weight);
            result = result == 0 ? first.Symbol - second.Symbol : result;
            return result;
        }
    }
}

/// <summary>
/// Reads two circles from the coordinate array: center and radius of the start circle at indices 0
/// to 2, and of the end circle at indices 3 to 5.
/// </summary>
internal sealed class ArcShape3 : PathDrawOperation
{
    internal ArcShape3(float[] coordinates, PixelFilter filter, float[] parameters, bool[] flags, PropertyDictionary properties) : base(coordinates, filter, parameters, flags, properties)
    {
    }

    private PointF GetStartCenter()
    {
        return new PointF(dcoo[0], dcoo[1]);
    }

    private PointF GetEndCenter()
    {
        return new PointF(dcoo[3], dcoo[4]);
    }

    private RectangleF GetStartCircle()
    {
        return CreateCircleBounds(dcoo[0], dcoo[1], dcoo[2]);
    }

    private RectangleF GetEndCircle()
    {
        return CreateCircleBounds(dcoo[3], dcoo[4], dcoo[5]);
    }

    private float GetStartRadius()
    {
        return dcoo[2];
    }

    private float GetEndRadius()
    {
        return dcoo[5];
    }

    /// <summary>
    /// Returns the bounding square of a circle. For example, center (10, 20) with radius 5 gives x
    /// 5, y 15, and width and height 10.
    /// </summary>
    private static RectangleF CreateCircleBounds(float centerX, float centerY, float radius)
    {
        return new RectangleF(centerX - radius, centerY - radius, radius * 2f, radius * 2f);
    }

    [Serializable]
    private sealed class SelectorCache
    {
        /// <summary>
        /// Static and shared by all users of the cache. Instance is the single object whose
        /// ReadValue maps a color stop to its position.
        /// </summary>
        public static Selector<ColorStop, float> ValueSelector;
        public static readonly ArcShape3.SelectorCache Instance = new ArcShape3.SelectorCache();
        public SelectorCache() : base()
        {
        }

        internal float ReadValue(ColorStop stop)
        {
            return stop.GetPosition();
        }
    }
}

internal sealed class BinaryDataRecord : ChecksummedBlock
{
    private ushort[] values;
    public BinaryDataRecord() : base()
    {
    }

    public ushort[] GetValues()
    {
        return values;
    }

    public void SetValues(ushort[] value)
    {
        values = value;
    }

    /// <summary>
    /// Payload layout is a fixed 4-byte big-endian tag followed by each value as a 2-byte
    /// big-endian word. For example, 3 values give 4 + 3*2 = 10 bytes. values must be set through
    /// SetValues first.
    /// </summary>
    protected override byte[] GetPayload()
    {
        var payload = new byte[4 + values.Length * 2];
        BigEndianConverter.WriteBytesBigEndianUInt32(1749635924u, payload, 0);
        var offset = 4;
        for (var i = 0; i < values.Length; i++)
        {
            BigEndianConverter.WriteBytesBigEndianUInt16(values[i], payload, offset);
            offset += 2;
        }

        return payload;
    }
}

[Label]
internal abstract partial class CadEntityWithHandles : CadDocumentBase, IStyleSheetPart, CadNamedObject
{
    /// <summary>
    /// Creates the two handle entries with their attribute codes and registers them with the base
    /// under empty names. Href and Media below read and write these same objects.
    /// </summary>
    public CadEntityWithHandles() : base()
    {
        hardOwnerHandle = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad360, (AttributeDataKind)1);
        softOwnerHandle = new CadStringEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad330, (AttributeDataKind)1);
        AddEntity(string.Empty, hardOwnerHandle);
        AddEntity(string.Empty, softOwnerHandle);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetHref()
    {
        return hardOwnerHandle.GetValue52();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetHref(string value)
    {
        hardOwnerHandle.SetValue(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetMedia()
    {
        return softOwnerHandle.GetValue52();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetMedia(string value)
    {
        softOwnerHandle.SetValue(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsEnabled()
    {
        // Enabled state is taken from the lock state of the soft owner entry.
        return softOwnerHandle.IsLocked();
    }

    internal CadStringEntry GetSoftOwnerObject()
    {
        return softOwnerHandle;
    }

    internal void SetSoftOwnerObject(CadStringEntry value)
    {
        softOwnerHandle = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual EntityKind GetRule()
    {
        // Default is kind 0. Derived entities override this to report their own kind.
        return (EntityKind)0;
    }

    /// <summary>
    /// After the base copy, adopts the source's two handle entries, but only when the source is
    /// also a CadEntityWithHandles.
    /// </summary>
    internal override void CopyFrom(CadDocumentBase source)
    {
        base.CopyFrom(source);
        var other = source as CadEntityWithHandles;
        if (other != null)
        {
            hardOwnerHandle = other.hardOwnerHandle;
            softOwnerHandle = other.softOwnerHandle;
        }
    }
}

/// <summary>
/// Decodes Huffman symbols and raw bits for JPEG scans from a bit buffer kept in bitState. FillBits
/// tops the buffer up from the reader, handling stuffed bytes and markers. Derived decoders
/// implement block decoding and reset on top of these helpers.
/// </summary>
internal abstract class HuffmanDecoderBase
{
    /// <summary>
    /// Together with extendThresholds this sign-extends a JPEG magnitude. A value of n bits below
    /// 2^(n-1) becomes value + 1 - 2^n. For example, 3 bits of 010 (2) is below 4, so it becomes 2
    /// - 7 = -5, while 5 stays 5.
    /// </summary>
    private static readonly int[] extendOffsets = new[] { 0, -1, -3, -7, -15, -31, -63, -127, -255, -511, -1023, -2047, -4095, -8191, -16383, -32767 };
    private static readonly int[] extendThresholds = new[] { 0, 1, 2, 4, 8, 16, 32, 64, 128, 256, 512, 1024, 2048, 4096, 8192, 16384 };
    protected readonly JpegStreamReader reader;
    /// <summary>
    /// Ten ints available to derived decoders; this class only allocates them.
    /// </summary>
    protected readonly int[] predictions;
    protected JpegDecodingContext source;
    protected int scanIndex;
    protected SelneNo.FileFormats.Jpeg.EntropyTable[] dcTables;
    protected SelneNo.FileFormats.Jpeg.EntropyTable[] acTables;
    private HuffmanDecoderBase.BitState bitState;

    public abstract int DecodeBlock(short[][] blocks);
    public abstract void ResetDecoder();

    protected HuffmanDecoderBase(JpegDecodingContext context)
    {
        source = context;
        reader = context.GetSource();
        predictions = new int[10];
    }

    public JpegDecodingContext GetSource()
    {
        return source;
    }

    /// <summary>
    /// Fast path: with at least 8 buffered bits, peeks 8 bits and uses them as an index into the
    /// table's dmwo array. A nonzero entry is the number of bits to consume, and dmwq at the same
    /// index is the symbol. A zero entry means the code is longer, so the slow path starts at 9
    /// bits. If a marker left fewer than 8 bits, the slow path starts from 1 bit.
    /// </summary>
    public bool TryDecodeSymbol(SelneNo.FileFormats.Jpeg.EntropyTable table, out int symbol)
    {
        var length = 0;
        var useSlowPath = false;
        if (bitState.Count < 8)
        {
            if (!FillBits(0))
            {
                symbol = -1;
                return false;
            }

            if (bitState.Count < 8)
            {
                length = 1;
                useSlowPath = true;
            }
        }

        if (!useSlowPath)
        {
            var lookahead = PeekBits(8, bitState);
            if ((length = table.dmwo()[lookahead]) != 0)
            {
                ReadBits(length);
                symbol = table.dmwq()[lookahead];
                return true;
            }

            length = 9;
        }

        symbol = DecodeSlow(table, length);
        if (symbol < 0)
        {
            return false;
        }

        return true;
    }

    protected static int ExtendMagnitude(int value, int bitCount)
    {
        // 16 bits is handled apart, returning -32768 without looking at value.
        if (bitCount == 16)
        {
            return extendOffsets[15] - 1;
        }

        if (value >= extendThresholds[bitCount])
        {
            return value;
        }

        return value + extendOffsets[bitCount];
    }

    /// <summary>
    /// BitState is a struct passed by value, so lowering Count here changes only the local copy.
    /// Callers that consume bits must also lower their own count, as ReadBits does.
    /// </summary>
    protected static int ReadBitsFrom(int bitCount, HuffmanDecoderBase.BitState state)
    {
        state.Count -= bitCount;
        return state.Buffer >> state.Count & (1 << bitCount) - 1;
    }

    /// <summary>
    /// Extracts the top bitCount of the buffered bits without consuming them.
    /// </summary>
    protected static int PeekBits(int bitCount, HuffmanDecoderBase.BitState state)
    {
        var shift = state.Count - bitCount;
        return state.Buffer >> shift & (1 << bitCount) - 1;
    }

    protected static bool IsValidMarker(int marker)
    {
        return JpegStreamReader.IsRestartMarker(marker);
    }

    /// <summary>
    /// Only refills when fewer than bitCount bits are buffered.
    /// </summary>
    protected bool EnsureBits(int bitCount)
    {
        return bitState.Count >= bitCount || FillBits(bitCount);
    }

    /// <summary>
    /// Only restart markers are accepted. Anything else throws InvalidDataException with a
    /// JpegException inside. The result is the marker's low byte.
    /// </summary>
    protected virtual int ReadMarker()
    {
        var marker = reader.ReadMarker(false);
        if (!IsValidMarker((byte)marker))
        {
            throw new System.IO.InvalidDataException(string.Empty, new SelneNo.CoreExceptions.ImageFormats.JpegException(StringTable.GetString(1522711067)));
        }

        return (byte)marker;
    }

    protected int ReadBits(int bitCount)
    {
        // ReadBitsFrom works on a copy, so the field's count is lowered here to actually consume
        // the bits.
        var value = ReadBitsFrom(bitCount, bitState);
        bitState.Count -= bitCount;
        return value;
    }

    protected void ResetBitState()
    {
        bitState = default(HuffmanDecoderBase.BitState);
    }

    /// <summary>
    /// Canonical decoding: it keeps appending one bit while the code exceeds the table's dmws entry
    /// for the current length. It then maps code plus the dmxa entry for that length into dmwk.
    /// Running out of bits gives -1, and passing 16 bits gives symbol 0.
    /// </summary>
    private int DecodeSlow(SelneNo.FileFormats.Jpeg.EntropyTable table, int length)
    {
        var bits = length;
        if (!EnsureBits(bits))
        {
            return -1;
        }

        var code = ReadBits(bits);
        for (; code > table.dmws()[bits]; code |= ReadBits(1), bits++)
        {
            code <<= 1;
            if (!EnsureBits(1))
            {
                return -1;
            }
        }

        if (bits > 16)
        {
            return 0;
        }

        return table.dmwk()[code + table.dmxa()[bits]];
    }

    /// <summary>
    /// Works on a local copy of bitState and writes it back at the end. While no marker is pending,
    /// it appends whole bytes until at least 25 bits are buffered.
    /// </summary>
    private bool FillBits(int required)
    {
        var stream = reader;
        var state = bitState;
        if (stream.GetPendingMarker() == 0)
        {
            while (state.Count < 25)
            {
                int value;
                stream.TryReadMarkerByte(out value);
                // 0xFF followed by 0x00 is a stuffed data byte 0xFF. Repeated 0xFF bytes are
                // skipped. Any other byte after 0xFF is a marker, which is stored as pending and
                // stops filling.
                if (value == 255)
                {
                    do
                    {
                        stream.TryReadMarkerByte(out value);
                    }
                    while (value == 255);
                    if (value == 0)
                    {
                        value = 255;
                    }
                    else
                    {
                        stream.SetPendingMarker(value);
                        break;
                    }
                }

                state.Buffer = state.Buffer << 8 | value;
                state.Count += 8;
            }
        }

        // Past a marker there is no more data, so zero bits are shifted in up to 25. This lets a
        // decode that needs more bits still complete.
        if (stream.GetPendingMarker() != 0 && required > state.Count)
        {
            state.Buffer <<= 25 - state.Count;
            state.Count = 25;
        }

        bitState = state;
        return true;
    }

    internal struct BitState
    {
        public int Buffer;
        public int Count;
    }
}

[Label]
internal sealed class EscapingFallbackBuffer : System.Text.EncoderFallbackBuffer
{
    private int position;
    private string replacement = string.Empty;
    public EscapingFallbackBuffer() : base()
    {
    }

    public override int Remaining
    {
        get
        {
            return replacement.Length - position;
        }
    }

    /// <summary>
    /// Starts a new replacement and rewinds the read position. Returning true tells the encoder to
    /// take chars from this buffer.
    /// </summary>
    public override bool Fallback(char charUnknown, int index)
    {
        replacement = Escape(charUnknown);
        position = 0;
        return true;
    }

    public override bool Fallback(char charUnknownHigh, char charUnknownLow, int index)
    {
        replacement = Escape(charUnknownHigh) + Escape(charUnknownLow);
        position = 0;
        return true;
    }

    public override char GetNextChar()
    {
        if (position < replacement.Length)
        {
            return replacement[position++];
        }

        // Returning '\0' once the replacement is used up is how an EncoderFallbackBuffer signals
        // there is nothing more.
        return '\0';
    }

    public override bool MovePrevious()
    {
        if (position == 0)
        {
            return false;
        }

        position--;
        return true;
    }

    /// <summary>
    /// Formats the char's numeric code with a format string from StringTable after the prefix.
    /// </summary>
    private string Escape(char character)
    {
        var prefix = StringTable.GetString(1522679307);
        ushort code = character;
        return prefix + code.ToString(StringTable.GetString(1523000465));
    }
}

internal sealed class TiffFloatTagCreator : SelneNo.FileFormats.Tiff.InstanceFactory.ITiffTagCreator
{
    public TiffFloatTagCreator() : base()
    {
    }

    /// <summary>
    /// Tag factory: each call builds a new float-typed tag for the given id.
    /// </summary>
    public SelneNo.FileFormats.Tiff.TiffDataType CreateInstance(ushort tagId)
    {
        return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffFloatType(tagId);
    }
}

[Label]
internal sealed class PointUtils
{
    public PointUtils() : base()
    {
    }

    /// <summary>
    /// 2D point with z 0, rounded and with y flipped by CreateRoundedPoint.
    /// </summary>
    public static Point3D CreatePoint(PointF point, ArcDirection rounding)
    {
        return CreateRoundedPoint(point.X, point.Y, 0d, rounding);
    }

    public static Point3D CreatePoint(Vector4 vector, ArcDirection rounding)
    {
        return CreatePoint(vector, null, null, rounding);
    }

    /// <summary>
    /// Applies preTransform through afbg first, then transform through afbh. Either may be null,
    /// and a null one is skipped. Note that vector is modified in place before its components are
    /// read.
    /// </summary>
    public static Point3D CreatePoint(Vector4 vector, TransformMatrix transform, TransformMatrix preTransform, ArcDirection rounding)
    {
        if (preTransform != null)
        {
            vector.afbg(preTransform);
        }

        if (transform != null)
        {
            vector.afbh(transform);
        }

        return CreateRoundedPoint(vector.afat(), vector.afav(), vector.afax(), rounding);
    }

    public static Point3D RotatePoint(Point3D point, double angle, Point3D center, bool inDegrees)
    {
        // Angles given in degrees are converted through AngleMath.cwho before sine and cosine are
        // taken.
        var radians = inDegrees ? AngleMath.cwho(angle) : angle;
        return RotatePoint(point, Math.Sin(radians), Math.Cos(radians), center);
    }

    public static Point3D RotatePoint(Point3D point, double sin, double cos, Point3D center)
    {
        return RotatePoint(point.GetX(), point.GetY(), sin, cos, center);
    }

    /// <summary>
    /// Standard 2D rotation about center. Z of the result is not set. For example, (1, 0) about the
    /// origin with sin 1 and cos 0 gives (0, 1).
    /// </summary>
    public static Point3D RotatePoint(double x, double y, double sin, double cos, Point3D center)
    {
        var result = new Point3D();
        result.SetX(cos * (x - center.GetX()) - sin * (y - center.GetY()) + center.GetX());
        result.SetY(sin * (x - center.GetX()) + cos * (y - center.GetY()) + center.GetY());
        return result;
    }

    public static Point3D RotatePoint(double x, double y, double sin, double cos, double centerX, double centerY)
    {
        var result = new Point3D();
        result.SetX(cos * (x - centerX) - sin * (y - centerY) + centerX);
        result.SetY(sin * (x - centerX) + cos * (y - centerY) + centerY);
        return result;
    }

    /// <summary>
    /// Keeps every step-th point, with step growing with list size, and always ends with the last
    /// point. For example, 12 points use step 4 and keep indices 0, 4 and 8, then append index 11.
    /// When the last index was already taken, it is not added twice. An empty list gives an empty
    /// result.
    /// </summary>
    public static System.Collections.Generic.List<Point3D> DecimatePoints(System.Collections.Generic.List<Point3D> points)
    {
        var step = 1;
        if (points.Count > 5)
        {
            step = 2;
        }

        if (points.Count > 10)
        {
            step = 4;
        }

        if (points.Count > 45)
        {
            step = 6;
        }

        if (points.Count > 90)
        {
            step = 8;
        }

        if (points.Count > 180)
        {
            step = 10;
        }

        var result = new System.Collections.Generic.List<Point3D>();
        var i = 0;
        while (i < points.Count)
        {
            result.Add(points[i]);
            i += step;
        }

        // After the loop, i - step is the last index taken, so the last point is added only when
        // it was skipped.
        if (i - step != points.Count - 1)
        {
            result.Add(points[points.Count - 1]);
        }

        return result;
    }

    /// <summary>
    /// Rounding mode 2 leaves values as they are, mode 0 rounds to 3 digits, and any other mode
    /// rounds to 6. Y is negated in every case.
    /// </summary>
    private static Point3D CreateRoundedPoint(double x, double y, double z, ArcDirection rounding)
    {
        if (rounding != (ArcDirection)2)
        {
            int digits = (int)rounding == 0 ? 3 : 6;
            x = Math.Round(x, digits);
            y = Math.Round(y, digits);
            z = Math.Round(z, digits);
        }

        return new Point3D(x, -y, z);
    }

    /// <summary>
    /// Returns minX, minY, maxX and maxY in that order. An empty array returns the start values,
    /// with minimums at float.MaxValue and maximums at its negative.
    /// </summary>
    public static double[] GetBounds(Point3D[] points)
    {
        var minX = 3.4028234663852886e+38;
        var maxX = -3.4028234663852886e+38;
        var minY = 3.4028234663852886e+38;
        var maxY = -3.4028234663852886e+38;
        foreach (var point in points)
        {
            minX = Math.Min(minX, point.GetX());
            maxX = Math.Max(maxX, point.GetX());
            minY = Math.Min(minY, point.GetY());
            maxY = Math.Max(maxY, point.GetY());
        }

        return new[] { minX, minY, maxX, maxY };
    }
}

[Configuration((FormatKind)1)]
internal abstract class ContextModelBase
{
    [Serialized]
    protected bool isFirstPass;
    [Serialized]
    protected bool isComplete;
    [Serialized]
    protected System.Collections.Generic.List<ComparableHolder<int>> intContextSets = new System.Collections.Generic.List<ComparableHolder<int>>();
    [Serialized]
    protected System.Collections.Generic.List<Bounds2> regions = new System.Collections.Generic.List<Bounds2>();
    [Serialized]
    protected ComparableHolder<sbyte> signContext = new ComparableHolder<sbyte>();
    [Serialized]
    protected ComparableHolder<int> zeroContext = new ComparableHolder<int>();
    [Serialized]
    protected ComparableHolder<int> magnitudeContext = new ComparableHolder<int>();
    [Serialized]
    protected ComparableHolder<int> refinementContext = new ComparableHolder<int>();
    [Serialized]
    protected System.Collections.Generic.List<ComparableHolder<int>> intContextStack = new System.Collections.Generic.List<ComparableHolder<int>>();
    [Serialized]
    protected System.Collections.Generic.List<int> segmentNumbers = new System.Collections.Generic.List<int>();
    [Serialized]
    protected int[] planeCounters = new int[3];
    [Serialized]
    protected System.Collections.Generic.List<ComparableHolder<sbyte>> sbyteContextStack = new System.Collections.Generic.List<ComparableHolder<sbyte>>();
    [Serialized]
    protected ComparableHolder<sbyte> sbyteContext = new ComparableHolder<sbyte>();
    [Serialized]
    protected ComparableHolder<int> runContext = new ComparableHolder<int>();
    [Serialized]
    protected ComparableHolder<int> intContextU = new ComparableHolder<int>();
    [Serialized]
    protected ComparableHolder<int> upperContext = new ComparableHolder<int>();
    [Serialized]
    protected ComparableHolder<int> upperLeftContext = new ComparableHolder<int>();
    [Serialized]
    protected ComparableHolder<int> upperRightContext = new ComparableHolder<int>();
    [Serialized]
    protected sbyte[] coefficientBuffer = new sbyte[1024];
    [Serialized]
    protected sbyte[] residualBuffer = new sbyte[2048];
    [Serialized]
    protected ComparableHolder<int> predictionContext = new ComparableHolder<int>();
    [Serialized]
    protected ComparableHolder<int> blockContext = new ComparableHolder<int>();
    [Serialized]
    protected ComparableHolder<int> quantContext = new ComparableHolder<int>();
    [Serialized]
    protected ComparableHolder<int> dcContext = new ComparableHolder<int>();
    [Serialized]
    protected ComparableHolder<int> acContext = new ComparableHolder<int>();
    [Serialized]
    protected ComparableHolder<int> eobContext = new ComparableHolder<int>();
    [Serialized]
    protected System.Collections.Generic.List<int> scanOrder = new System.Collections.Generic.List<int>();
    [Serialized]
    protected ComparableHolder<int> bitContext = new ComparableHolder<int>();
    [Serialized]
    protected ComparableHolder<int> tableContext = new ComparableHolder<int>();
    [Serialized]
    protected bool hasTemplate;
    [Serialized]
    protected int mode;
    [Serialized]
    protected int rowCount;
    [Serialized]
    protected int columnCount;
    [Serialized]
    protected int leftOffset;
    [Serialized]
    protected int topOffset;
    [Serialized]
    protected int rightOffset;
    [Serialized]
    protected int bottomOffset;
    [Serialized]
    protected int pixelDepth;
    private int segmentIndex;
    [DefaultConstructor]
    private protected ContextModelBase()
    {
    }

    /// <summary>
    /// The buffers are already zero when allocated, so the loops only restate that. Each stack and
    /// set list is seeded with one holder, and the segment index starts at 1.
    /// </summary>
    protected ContextModelBase(bool firstPass) : base()
    {
        isFirstPass = firstPass;
        for (var i = 0; i < coefficientBuffer.Length; i++)
        {
            coefficientBuffer[i] = 0;
        }

        for (var i = 0; i < residualBuffer.Length; i++)
        {
            residualBuffer[i] = 0;
        }

        sbyteContextStack.Add(new ComparableHolder<sbyte>());
        intContextSets.Add(new ComparableHolder<int>());
        intContextStack.Add(new ComparableHolder<int>());
        SegmentIndex = 1;
    }

    internal abstract bool DecodeSymbol(bool flag, ComparableHolder<sbyte> context);
    protected abstract void DecodeRow(PackedIndexState state, int row, int width);
    protected abstract void EncodeRegion(IndexedRaster target, IndexedRaster reference, SelneNo.Rectangle targetArea, SelneNo.Rectangle referenceArea, int offset);
    protected abstract void EncodeBlock(IndexedRaster raster, int x, int y, int width, int height, int offset);
    protected abstract void ProcessSegment(TreeNode3 segment);
    protected abstract void WriteRow(IndexedRaster raster, int row);
    protected abstract void CopyRow(IndexedRaster raster, int sourceRow, int targetRow, int width);
    protected abstract int DecodeInt(int bitCount, ComparableHolder<int> context);
    protected abstract int ReadBitArray(bool flag, sbyte[] buffer, int length);
    protected abstract string DescribeSegment(string text);
    protected abstract int ReadValue(int bitCount, TreeNode3 segment);
    protected abstract int ReadCount(int bitCount);
    protected static int GetMaxValue()
    {
        return 262142;
    }

    protected static int GetMinValue()
    {
        return -262143;
    }

    protected static sbyte GetZeroSymbol()
    {
        return 0;
    }

    protected static sbyte GetEscapeSymbol()
    {
        return 11;
    }

    protected ComparableHolder<int> GetIntContextU()
    {
        return intContextU;
    }

    protected void SetIntContextU(ComparableHolder<int> value)
    {
        intContextU = value;
    }

    protected ComparableHolder<int> GetUpperContext()
    {
        return upperContext;
    }

    protected void SetUpperContext(ComparableHolder<int> value)
    {
        upperContext = value;
    }

    protected ComparableHolder<int> GetUpperLeftContext()
    {
        return upperLeftContext;
    }

    protected void SetUpperLeftContext(ComparableHolder<int> value)
    {
        upperLeftContext = value;
    }

    protected ComparableHolder<int> GetUpperRightContext()
    {
        return upperRightContext;
    }

    protected void SetUpperRightContext(ComparableHolder<int> value)
    {
        upperRightContext = value;
    }

    protected sbyte[] GetCoefficientBuffer()
    {
        return coefficientBuffer;
    }

    protected void SetCoefficientBuffer(sbyte[] value)
    {
        coefficientBuffer = value;
    }

    protected sbyte[] GetResidualBuffer()
    {
        return residualBuffer;
    }

    protected void SetResidualBuffer(sbyte[] value)
    {
        residualBuffer = value;
    }

    protected ComparableHolder<int> GetPredictionContext()
    {
        return predictionContext;
    }

    protected void SetPredictionContext(ComparableHolder<int> value)
    {
        predictionContext = value;
    }

    protected ComparableHolder<int> GetBlockContext()
    {
        return blockContext;
    }

    protected void SetBlockContext(ComparableHolder<int> value)
    {
        blockContext = value;
    }

    protected ComparableHolder<int> GetQuantContext()
    {
        return quantContext;
    }

    protected void SetQuantContext(ComparableHolder<int> value)
    {
        quantContext = value;
    }

    protected ComparableHolder<int> GetDcContext()
    {
        return dcContext;
    }

    protected void SetDcContext(ComparableHolder<int> value)
    {
        dcContext = value;
    }

    protected bool GetIsComplete()
    {
        return isComplete;
    }

    protected void SetIsComplete(bool value)
    {
        isComplete = value;
    }

    protected int GetRowCount()
    {
        return rowCount;
    }

    protected void SetRowCount(int value)
    {
        rowCount = value;
    }

    protected int GetColumnCount()
    {
        return columnCount;
    }

    protected void SetColumnCount(int value)
    {
        columnCount = value;
    }

    protected ComparableHolder<int> GetAcContext()
    {
        return acContext;
    }

    protected void SetAcContext(ComparableHolder<int> value)
    {
        acContext = value;
    }

    protected ComparableHolder<int> GetEobContext()
    {
        return eobContext;
    }

    protected void SetEobContext(ComparableHolder<int> value)
    {
        eobContext = value;
    }

    protected System.Collections.Generic.List<int> GetScanOrder()
    {
        return scanOrder;
    }

    protected void SetScanOrder(System.Collections.Generic.List<int> value)
    {
        scanOrder = value;
    }

    protected ComparableHolder<int> GetBitContext()
    {
        return bitContext;
    }

    protected void SetBitContext(ComparableHolder<int> value)
    {
        bitContext = value;
    }

    protected ComparableHolder<int> GetTableContext()
    {
        return tableContext;
    }

    protected void SetTableContext(ComparableHolder<int> value)
    {
        tableContext = value;
    }

    public bool IsFirstPass()
    {
        return isFirstPass;
    }

    public System.Collections.Generic.List<ComparableHolder<sbyte>> GetSbyteContextStack()
    {
        return sbyteContextStack;
    }

    [Serialized]
    public int SegmentIndex
    {
        get
        {
            return segmentIndex;
        }

        set
        {
            segmentIndex = value;
        }
    }

    public System.Collections.Generic.List<ComparableHolder<int>> GetIntContextStack()
    {
        return intContextStack;
    }

    public System.Collections.Generic.List<ComparableHolder<int>> GetIntContextSets()
    {
        return intContextSets;
    }

    /// <summary>
    /// Keeps the bits of the shifted previous context selected by mask 1590, then adds new samples:
    /// current at bit 8, reference samples at bits 6, 3 and 0. positions.Y is shifted to bit 7. The
    /// Rectangle fields here carry a context and positions, not a rectangle.
    /// </summary>
    protected int ComputeContextA(IndexedRaster current, IndexedRaster reference, SelneNo.Rectangle positions, int firstIndex, int secondIndex, int offset)
    {
        return positions.X << 1 & 1590 | current.GetValueAt(positions.Width + offset + 1) << 8 | reference.GetValueAt(positions.Height + offset) << 6 | reference.GetValueAt(firstIndex + offset + 1) << 3 | reference.GetValueAt(secondIndex + offset + 1) | positions.Y << 7;
    }

    /// <summary>
    /// Shifts the running context left and keeps the bits in mask 890. It then adds two new samples
    /// at bits 2 and 7 and the incoming bit at bit 0.
    /// </summary>
    protected int ComputeContextB(IndexedRaster raster, int context, int bit, int previousRow, int currentRow, int unused, int offset)
    {
        return context << 1 & 890 | raster.GetValueAt(currentRow + offset + 2) << 2 | raster.GetValueAt(previousRow + offset + 1) << 7 | bit;
    }

    /// <summary>
    /// 11-bit context: four samples from the current raster at bits 10 to 7, and a 3x3-style
    /// neighbourhood from the reference raster at bits 6 to 0.
    /// </summary>
    protected int ComputeContextC(IndexedRaster current, IndexedRaster reference, SelneNo.Point rows, int upperRow, int middleRow, int lowerRow, int offset)
    {
        return current.GetValueAt(rows.X + offset - 1) << 10 | current.GetValueAt(rows.X + offset) << 9 | current.GetValueAt(rows.X + offset + 1) << 8 | current.GetValueAt(rows.Y + offset - 1) << 7 | reference.GetValueAt(upperRow + offset) << 6 | reference.GetValueAt(middleRow + offset - 1) << 5 | reference.GetValueAt(middleRow + offset) << 4 | reference.GetValueAt(middleRow + offset + 1) << 3 | reference.GetValueAt(lowerRow + offset - 1) << 2 | reference.GetValueAt(lowerRow + offset) << 1 | reference.GetValueAt(lowerRow + offset + 1);
    }

    /// <summary>
    /// 10-bit context from three rows of one raster: three samples above (bits 9 to 7), five on the
    /// middle row (bits 6 to 2) and two below (bits 1 and 0).
    /// </summary>
    protected int ComputeContextD(IndexedRaster raster, int upperRow, int middleRow, int lowerRow, int offset)
    {
        return raster.GetValueAt(upperRow + offset - 1) << 9 | raster.GetValueAt(upperRow + offset) << 8 | raster.GetValueAt(upperRow + offset + 1) << 7 | raster.GetValueAt(middleRow + offset - 2) << 6 | raster.GetValueAt(middleRow + offset - 1) << 5 | raster.GetValueAt(middleRow + offset) << 4 | raster.GetValueAt(middleRow + offset + 1) << 3 | raster.GetValueAt(middleRow + offset + 2) << 2 | raster.GetValueAt(lowerRow + offset - 2) << 1 | raster.GetValueAt(lowerRow + offset - 1);
    }
}

[Configuration((FormatKind)1)]
[Label]
internal sealed class EnabledFlagRecord : BinaryRecord
{
    private bool enabled;
    [DefaultConstructor]
    public EnabledFlagRecord() : base()
    {
        // Record header flags are set once here. The data is a single byte, as GetDataLength
        // reports.
        SetFlags(1040);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetDataLength()
    {
        return 1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFixedLength()
    {
        return 5;
    }

    [Serialized]
    public bool Enabled
    {
        get
        {
            return enabled;
        }

        set
        {
            enabled = value;
        }
    }

    protected override void WriteData(SelneNo.StreamContainer stream)
    {
        // Writes the flag as one byte, 1 for enabled and 0 otherwise.
        stream.WriteByte((byte)(Enabled != false ? 1 : 0));
    }
}

internal sealed class OdLineToConverter : OdObjectVisitor
{
    public OdLineToConverter() : base()
    {
    }

    /// <summary>
    /// Converts a line-to command. Relative coordinates are offset by the position returned by
    /// cztk().upe(). A horizontal line keeps that position's Y, and a vertical one keeps its X. The
    /// segment is passed to cztw, and the end point is stored back through upf, so the next command
    /// starts from it. Objects of another type are ignored.
    /// </summary>
    protected override void WriteContent(OdRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject obj)
    {
        var lineTo = obj as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdLineTo;
        if (lineTo == null)
        {
            return;
        }

        var point = lineTo.Coordinates;
        if (!lineTo.AbsoluteCoordinates)
        {
            point.X = point.X + context.GetRasterizer().cztk().upe().X;
            point.Y = point.Y + context.GetRasterizer().cztk().upe().Y;
        }

        if (lineTo.Horizontal)
        {
            point.Y = context.GetRasterizer().cztk().upe().Y;
        }

        if (lineTo.Vertical)
        {
            point.X = context.GetRasterizer().cztk().upe().X;
        }

        context.GetRasterizer().cztw(context.GetRasterizer().cztk().upe(), point);
        context.GetRasterizer().cztk().upf(point);
    }
}

internal sealed class OffsetSettings : EffectBase2
{
    private float horizontal;
    private float vertical;
    private float depth;
    public OffsetSettings() : base()
    {
    }

    public float GetHorizontal()
    {
        return horizontal;
    }

    public void SetHorizontal(float value)
    {
        horizontal = value;
    }

    public float GetVertical()
    {
        return vertical;
    }

    public void SetVertical(float value)
    {
        vertical = value;
    }

    public float GetDepth()
    {
        return depth;
    }

    public void SetDepth(float value)
    {
        depth = value;
    }
}

internal sealed class WmfLoaderDescriptor : SelneNo.IImageLoaderDescriptor, SelneNo.IImageDescriptor
{
    public WmfLoaderDescriptor() : base()
    {
    }

    public SelneNo.FileFormat SupportedFormat
    {
        get
        {
            return SelneNo.FileFormat.Wmf;
        }
    }

    /// <summary>
    /// Rewinds before probing so detection sees the header, and again afterwards so the stream is
    /// back at its start for the actual load.
    /// </summary>
    public bool CanLoad(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions)
    {
        stream.SeekBegin();
        var canLoad = new WmfLoader(stream.Stream).adsi(loadOptions);
        stream.SeekBegin();
        return canLoad;
    }

    public SelneNo.IImageLoader CreateInstance()
    {
        return new WmfImageLoader();
    }
}

internal sealed class MarginTopSetting : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;
    /// <summary>
    /// The lookup dictionary is built once per type and shared by all instances. It holds a single
    /// named entry.
    /// </summary>
    static MarginTopSetting()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522926965), CssValues.CssValueSet.auad);
    }

    public MarginTopSetting() : base()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetLabel()
    {
        return StringTable.GetString(1522936002);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetPosition()
    {
        return CssProperty2.MarginTop;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsRequired()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.atzc;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }
}

internal sealed class TargetEntry
{
    public MvJointType Target;
    public byte Kind;
    public TargetEntry() : base()
    {
    }
}

internal sealed class ChunkReader3
{
    private readonly BitStreamReader reader;
    private readonly PayloadBlock block;
    public ChunkReader3(InstanceState state, BitStreamReader bitReader)
    {
        reader = bitReader;
        block = new PayloadBlock(state);
    }

    /// <summary>
    /// Byte count is GetOrder() minus the rounded-up whole bytes of the options' diaf() length plus
    /// one bit. For example, order 10 with length 15 gives 10 - 16/8 = 8 bytes. Each byte is read
    /// as 8 bits. The same block object is returned on each call, with its Data replaced.
    /// </summary>
    public PayloadBlock ReadChunk()
    {
        var length = (int)((long)(ulong)block.GetOrder() - (block.GetOptions().diaf().Length + 1) / 8);
        var data = new byte[length];
        for (var i = 0; i < length; i++)
        {
            data[i] = (byte)reader.ReadBits(8);
        }

        block.Data = data;
        return block;
    }
}

internal sealed class CoefficientTable
{
    public int FirstIndex;
    public int Count;
    public short[] Values;
    public short[] Offsets;
    public short MinValue;
    public short MaxValue;
    public CoefficientTable() : base()
    {
    }
}

internal sealed class HeaderRecord3 : BlockCodec
{
    private byte[] reserved;
    public HeaderRecord3() : base()
    {
    }

    /// <summary>
    /// Reads the magic first and validates it through Reset before reading the depth and 4 reserved
    /// bytes. A wrong magic throws RecordParseException with the rest left unread.
    /// </summary>
    public override void Render(BigEndianReader2 reader)
    {
        Source = (HeaderMagic)(int)reader.ReadUInt32();
        Reset();
        Depth = reader.ReadUInt32();
        reserved = reader.ReadBytes(4);
    }

    protected override void Reset()
    {
        if (Source != (HeaderMagic)1936287520)
        {
            throw new RecordParseException();
        }
    }
}

[CustomMarker]
internal struct ValuePair2<T0, T1> : IEquatable<ValuePair2<T0, T1>>
{
    public readonly T0 First;
    public readonly T1 Second;
    public ValuePair2(T0 first, T1 second)
    {
        First = first;
        Second = second;
    }

    /// <summary>
    /// Null members hash to 0, and the two hashes are combined with XOR.
    /// </summary>
    public override int GetHashCode()
    {
        var first = First;
        var hash = first != null ? first.GetHashCode() : 0;
        var second = Second;
        return hash ^ (second != null ? second.GetHashCode() : 0);
    }

    public override bool Equals(object obj)
    {
        ValuePair2<T0, T1> other;
        if (obj is ValuePair2<T0, T1>)
        {
            other = (ValuePair2<T0, T1>)obj;
        }
        else
        {
            return false;
        }

        return Equals(other);
    }

    public bool Equals(ValuePair2<T0, T1> other)
    {
        // Compares each member with object.Equals, so two null members count as equal.
        return object.Equals(First, other.First) && object.Equals(Second, other.Second);
    }
}
