/// <summary>
/// Small, independent helpers: an event payload, a float-record reader, codec exceptions, a size
/// guard, double arithmetic wrappers, Adam7 interlace geometry, a typed child list, a zlib or raw
/// inflate front end, an entry factory and a float-layout probe. Inflater carries the main control
/// flow: each Inflate call takes one block from its source, wraps the block's bytes in a stream,
/// builds a fresh decoder over it, and then parses a zlib header and trailer or decodes raw data.
/// The stream is disposed before the call returns, so nothing read from it survives between calls
/// except the checksum and dictionary flag.
/// </summary>
internal sealed class CountChangedEventArgs : System.EventArgs {
    public readonly int Count;
    /// <summary>
    /// Set once in the constructor, so zero and negative counts both give false.
    /// </summary>
    public readonly bool IsPositive;
    public CountChangedEventArgs(int count) {
        this.Count = count;
        this.IsPositive = count > 0;
    }
}
internal sealed class TransformReader : HeaderReaderBase2 {
    public TransformReader() {
    }
    /// <summary>
    /// Reads six consecutive 32-bit floats in little-endian order, as BinaryReader does, and hands
    /// them to the record in stream order; reordering the calls would move values into the wrong
    /// setters.
    /// </summary>
    internal override Record2 Read(System.IO.BinaryReader reader) {
        AffineRecord record;
        record = new AffineRecord();
        record.d(reader.ReadSingle());
        record.v(reader.ReadSingle());
        record.c(reader.ReadSingle());
        record.t(reader.ReadSingle());
        record.n(reader.ReadSingle());
        record.B(reader.ReadSingle());
        return record;
    }
}
internal sealed class MalformedDataException : CodecException {
    public MalformedDataException(string message) : base(message) {
    }
    public MalformedDataException(string message, System.Exception innerException) : base(message, innerException) {
    }
}
internal static class MemoryGuard2 {
    internal static void EnsureWithinLimits(long size) {
        // Each check applies only when its d() value is positive, so a zero or negative value
        // turns that check off; the size must exceed a positive value to throw.
        if (MemoryLimits.d() > 0 && size > MemoryLimits.d() || IntArrayChunker.d() > 0 && size > IntArrayChunker.d()) {
            throw new System.OutOfMemoryException();
        }
    }
}
internal sealed class Arithmetic {
    public Arithmetic() {
    }
    /// <summary>
    /// Plain IEEE double operations: Divide by zero yields infinity or NaN, and Sqrt of a negative
    /// yields NaN rather than throwing.
    /// </summary>
    public static double Add(double left, double right) {
        return left + right;
    }
    public static double Subtract(double left, double right) {
        return left - right;
    }
    public static double Abs(double value) {
        return System.Math.Abs(value);
    }
    public static double Negate(double value) {
        return -value;
    }
    public static double Divide(double left, double right) {
        return left / right;
    }
    public static double Multiply(double left, double right) {
        return left * right;
    }
    public static double Sqrt(double value) {
        return System.Math.Sqrt(value);
    }
}
internal static class Adam7 {
    public static readonly byte[] YStep = new byte[]{8, 8, 4, 4, 2, 2, 1};
    public static readonly byte[] XStart = new byte[]{0, 4, 0, 2, 0, 1, 0};
    public static readonly byte[] XStep = new byte[]{8, 8, 8, 4, 4, 2, 2};
    public static readonly byte[] YStart = new byte[]{0, 0, 4, 0, 2, 0, 1};
    /// <summary>
    /// Returns the largest of the seven pass sizes, in bytes, so a single buffer can hold any one
    /// pass.
    /// </summary>
    public static int MaxPassBytes(int width, int height, int bytesPerPixel) {
        int max;
        max = 0;
        for (int pass = 0; pass < 7; pass++) {
            int columns;
            columns = Adam7.ColumnCount(width, pass);
            int rows;
            rows = Adam7.RowCount(height, pass);
            int size;
            size = columns * rows * bytesPerPixel;
            if (size > max) {
                max = size;
            }
        }
        return max;
    }
    public static int ColumnShift(int pass) {
        if (pass <= 1) {
            return 3;
        }
        // The subtraction binds before the shift, so this is (7 - pass) >> 1, which gives 2 for
        // pass 2 and 0 for pass 6.
        return 7 - pass >> 1;
    }
    public static int ColumnCount(int width, int pass) {
        // Rounds up by adding (2^shift - 1 - offset) before shifting, so pixels left of the pass's
        // start column are not counted; for width 10 at pass 1, shift 3 and offset 4 give (10 + 3)
        // >> 3 = 1.
        return width + ((1 << Adam7.ColumnShift(pass)) - 1 - ColumnOffset(pass)) >> Adam7.ColumnShift(pass);
    }
    public static int RowShift(int pass) {
        if (pass <= 2) {
            return 3;
        }
        return 8 - pass >> 1;
    }
    public static int RowCount(int height, int pass) {
        // Same rounding as ColumnCount on rows; for height 10 at pass 0, (10 + 7) >> 3 = 2.
        return height + ((1 << Adam7.RowShift(pass)) - 1 - RowOffset(pass)) >> Adam7.RowShift(pass);
    }
    public static int ColumnOffset(int pass) {
        // Parses as ((1 & pass) << (3 - ((pass + 1) >> 1))) & 7, so even passes give 0 and passes
        // 1, 3 and 5 give 4, 2 and 1.
        return (1 & pass) << 3 - (pass + 1 >> 1) & 7;
    }
    public static int RowOffset(int pass) {
        // Parses as ((1 & ~pass) << (3 - (pass >> 1))) & 7; pass 0 gives 8 masked to 0, and passes
        // 2, 4 and 6 give 4, 2 and 1.
        return (1 & ~pass) << 3 - (pass >> 1) & 7;
    }
    public static int PassSpacing(int pass) {
        return 1 << (7 - pass >> 1);
    }
    public static int BlockSize(int pass) {
        if (pass <= 2) {
            return 8;
        }
        // For pass 3 and above this halves every two passes: passes 3 and 4 give 4, and passes 5
        // and 6 give 2.
        return 8 >> (pass - 1 >> 1);
    }
}
internal sealed class WrapperList : NodeVisitorBase {
    internal WrapperList(ItemSource2 source, ItemContext context) : base(source, context) {
    }
    protected override void InitializeChildren() {
        this.children = new Item5[context.ixd().Count];
        for (int i = 0; i < context.ixd().Count; i++) {
            Item6 item;
            // The as-cast gives null for a null element and for one of any other type, and both
            // cases throw; on a throw, the array stays assigned and holds only the earlier
            // wrappers.
            item = (object)context.ixd()[i] as Item6;
            if (item == null) {
                throw new DataFormatException(string.Format(ResourceStrings.GetString(-1405641432), context.ixb()));
            }
            this.children[i] = new ItemWrapper2(item);
        }
    }
}
internal sealed class Inflater {
    private readonly ByteSource3 source;
    private readonly bool hasZlibHeader;
    private ByteSource stream;
    private uint checksum;
    private HuffmanDecoder decoder;
    private bool needsDictionary;
    private byte[] buffer = new byte[4];
    private bool supportsDictionary = true;
    public Inflater(ByteSource3 source, bool hasZlibHeader) {
        this.source = source;
        this.hasZlibHeader = hasZlibHeader;
    }
    public bool NeedsDictionary() {
        return this.needsDictionary;
    }
    public bool SupportsDictionary() {
        return this.supportsDictionary;
    }
    public Token2 Inflate(System.Collections.Generic.IList<byte> output, int offset, int end, bool verifyChecksum) {
        BlockResult block;
        block = source.gtiFd();
        // A nonzero status ends the call before any stream is built, returning an invalid token
        // that carries the block's label.
        if ((int)block.c != 0) {
            return new Token2(){IsValid = false, Label = block.t};
        }
        ByteSource owned;
        ByteSource created;
        // Only the first v bytes of the block's array are exposed to the decoder.
        this.stream = created = new ByteSource(new System.IO.MemoryStream(block.d, 0, block.v), true);
        owned = created;
        try {
            this.decoder = new HuffmanDecoder(this.stream);
            this.decoder.nho();
            if (hasZlibHeader) {
                return this.InflateZlib(output, offset, end, verifyChecksum);
            }
            return this.InflateRaw(output, offset, end);
        } finally {
            if (owned != null) {
                owned.Dispose();
            }
        }
    }
    private Token2 InflateZlib(System.Collections.Generic.IList<byte> output, int offset, int end, bool verifyChecksum) {
        // Adler-32 starts at 1, so the checksum is reset for each zlib stream.
        this.checksum = 1u;
        if (this.stream.KziFd(this.buffer, 0, 2) != 2) {
            throw new System.IO.EndOfStreamException(ResourceStrings.GetString(-1405625486));
        }
        byte cmf;
        cmf = this.buffer[0];
        int flags;
        CompressionMethod method;
        int decoded;
        byte methodBits;
        methodBits = (byte)(cmf & 15);
        byte windowBits;
        windowBits = (byte)((cmf & 240) >> 4);
        flags = this.buffer[1];
        byte dictionaryFlag;
        dictionaryFlag = (byte)((flags & 32) >> 5);
        // The two header bytes read as a big-endian 16-bit number must be a multiple of 31 (RFC
        // 1950), which catches a corrupted or non-zlib header.
        if ((cmf << 8 | flags) % 31 != 0) {
            throw new CorruptDataException(ResourceStrings.GetString(-1405627247));
        }
        this.needsDictionary = dictionaryFlag > (byte)0;
        if (this.needsDictionary && !this.supportsDictionary) {
            throw new System.NotSupportedException(ResourceStrings.GetString(-1405627208));
        }
        Token2 result;
        result = default(Token2);
        method = (CompressionMethod)methodBits;
        switch (method) {
        case CompressionMethod.Deflate:
            // The high nibble gives the window size as a base-two logarithm minus 8; values above
            // 7 would exceed the 32 KiB window that deflate allows.
            if (windowBits > 7) {
                throw new CorruptDataException(ResourceStrings.GetString(-1405627165));
            }
            decoded = this.decoder.d(output, offset, end - offset);
            if (this.decoder.d()) {
                // The decoder's return value is treated as an end index, so the checksum covers
                // the decoded - offset bytes written from offset onward.
                this.checksum = Adler32.Update(this.checksum, output, offset, decoded - offset);
                result.Index = decoded - offset;
                if (!verifyChecksum) {
                    result.IsValid = true;
                } else {
                    if (this.stream.KziFd(this.buffer, 0, 4) != 4) {
                        throw new System.IO.EndOfStreamException(ResourceStrings.GetString(-1405627368));
                    }
                    // The trailer stores Adler-32 most significant byte first, so buffer[0] is
                    // compared with the top byte and buffer[3] with the low byte.
                    if ((this.checksum & 255u) != this.buffer[3] || (this.checksum >> 8 & 255u) != this.buffer[2] || (this.checksum >> 16 & 255u) != this.buffer[1] || (this.checksum >> 24 & 255u) != this.buffer[0]) {
                        throw new CorruptDataException(ResourceStrings.GetString(-1405627318));
                    }
                    result.IsValid = true;
                }
            } else {
                result.IsValid = false;
            }
            break;
        case CompressionMethod.Reserved:
            throw new System.NotSupportedException(ResourceStrings.GetString(-1405627296));
        default:
            throw new CorruptDataException(ResourceStrings.GetString(-1405626992));
        }
        return result;
    }
    private Token2 InflateRaw(System.Collections.Generic.IList<byte> output, int offset, int end) {
        // Unlike the zlib path, Index here is the decoder's return value as it is, with no offset
        // subtracted.
        return new Token2(){Index = this.decoder.d(output, offset, end - offset), IsValid = true};
    }
}
internal sealed class CodeTableFactory : IEntryDecoder {
    public CodeTableFactory() {
    }
    public IfdEntry Decode(ushort code) {
        // Each call builds a new table object for the code; nothing is cached.
        return new FixedCodeTable(code);
    }
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
internal struct FloatBits {
    /// <summary>
    /// Both private fields sit at offset 0, so they share the same four bytes, and writing value
    /// makes its bit pattern readable through bits.
    /// </summary>
    public static bool IsExpectedLayout;
    [System.Runtime.InteropServices.FieldOffset(0)]
    private uint bits;
    [System.Runtime.InteropServices.FieldOffset(0)]
    private float value;
    static FloatBits() {
        FloatBits probe;
        probe = default(FloatBits);
        probe.value = 8.167903E+07f;
        // Records whether the stored float reads back as this exact bit pattern; the result is
        // fixed once, when the type is first used.
        IsExpectedLayout = probe.bits == 1285278295u;
    }
}
