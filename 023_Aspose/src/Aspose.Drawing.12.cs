/// <summary>
/// Holds several independent pieces of data handling. A double-valued cell carries a type tag and
/// can copy itself from cells with other numeric tags. A converter turns 3-byte pixels into 2-byte
/// pixels whose second byte is 255. A tile processor copies a pixel rectangle to a shifted position
/// and then passes its bottom and right edge strips to a handler. Other types size input and output
/// blocks from a bit length, read and write a versioned header record field by field, and compute
/// the byte start, stride and count of a pixel rectangle inside a packed row buffer.
/// </summary>
internal sealed class DoubleValue : n {
    private double value;
    /// <summary>
    /// Passes tag 8 to the base; CopyFrom treats tag 8 as another DoubleValue, so copying between
    /// two DoubleValue cells takes that case.
    /// </summary>
    public DoubleValue() : base(8) {
    }
    public double GetValue() {
        return value;
    }
    public void SetValue(double newValue) {
        value = newValue;
    }
    public override object GetBoxedValue() {
        return this.GetValue();
    }
    public override void SetBoxedValue(object boxed) {
        this.SetValue(System.Convert.ToDouble(boxed));
    }
    public override n Clone() {
        DoubleValue copy = new DoubleValue();
        copy.SetValue(value);
        // Carries the base state read by mnt() into the copy, as CopyFrom does, so a clone matches
        // its source in both value and that state.
        copy.d(mnt());
        return copy;
    }
    /// <summary>
    /// mnt() is copied before the tag switch, so an unknown tag throws ArgumentOutOfRangeException
    /// after that state has already changed. Every known numeric tag is converted to double with an
    /// explicit cast, and the object tag 7 with Convert.ToDouble.
    /// </summary>
    public override n CopyFrom(n source) {
        this.d(source.mnt());
        // The parameterless d() is the source's type tag. For example, a source tagged 22 is cast
        // to z3, and the result of its d() is widened to double.
        switch (source.d()) {
        case 8:
            this.SetValue(((DoubleValue)source).GetValue());
            break;
        case 22:
            this.SetValue((double)((z3)source).d());
            break;
        case 12:
            this.SetValue((double)((m3)source).d());
            break;
        case 26:
            this.SetValue((double)((P3)source).d());
            break;
        case 1:
            this.SetValue((double)((w)source).d());
            break;
        case 13:
            this.SetValue((double)((B)source).d());
            break;
        case 17:
            this.SetValue((double)((f3)source).d());
            break;
        case 16:
            this.SetValue((double)((E)source).d());
            break;
        case 3:
            this.SetValue((double)((V)source).d());
            break;
        case 14:
            this.SetValue((double)((R)source).d());
            break;
        case 7:
            this.SetValue(System.Convert.ToDouble(((F)source).d()));
            break;
        default:
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
}
internal sealed class AlphaPadConverter : PixelConverter4 {
    public AlphaPadConverter() {
    }
    /// <summary>
    /// Each 3-byte source pixel becomes 2 destination bytes: the pixel's first byte, then 255. Rows
    /// are read at the source offset, u bytes apart, and written at the destination offset and
    /// stride.
    /// </summary>
    protected override void ConvertPixels(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++) {
            // The source row step is the inherited field u, while the destination uses its own
            // stride argument, so the two buffers may have different row padding.
            int index = sourceOffset + row * this.u;
            int target = destinationOffset + row * destinationStride;
            for (int column = 0; column < width; column++) {
                destination[target] = source[index];
                destination[target + 1] = 255;
                // Only byte 0 of each 3-byte source pixel is read; bytes 1 and 2 are skipped. For
                // example, with width 2, source bytes 0 and 3 land at target bytes 0 and 2.
                index += 3;
                target += 2;
            }
        }
    }
}
/// <summary>
/// Shifts a rectangle's pixels by fixed row and column amounts and then runs an edge handler, built
/// with edgeValue, over the uncovered strips.
/// </summary>
internal sealed class EdgeTileProcessor : DecodeHandler {
    private readonly ColorSpace3 colorSpace;
    private readonly int edgeValue;
    private readonly int rowShift;
    private readonly int columnShift;
    internal EdgeTileProcessor(ColorSpace3 colorSpace, int edgeValue, int rowShift, int columnShift) {
        this.colorSpace = colorSpace;
        this.edgeValue = edgeValue;
        this.rowShift = rowShift;
        this.columnShift = columnShift;
    }
    public void Apply(IntRect area) {
        // With no shift, neither the pixel move nor the edge processing runs.
        if (this.rowShift == 0 && this.columnShift == 0) {
            return;
        }
        // The destination is moved up and left by the shifts. For example, area (10,20,100,50)
        // with rowShift 4 and columnShift 3 is written at (7,16,100,50).
        int x = area.GetLeft() - this.columnShift;
        int y = area.GetTop() - this.rowShift;
        IntRect shifted = new IntRect(x, y, area.GetWidth(), area.GetHeight());
        // All pixels of the area are read into an array before any are written back, so
        // overlapping source and destination rectangles do not corrupt each other.
        int[] pixels = colorSpace.v(area);
        colorSpace.wFiFd(shifted, pixels);
        this.ProcessEdges(area);
    }
    private void ProcessEdges(IntRect area) {
        IntRect bottomRect = IntRect.GetEmpty();
        int bottomHeight = area.GetHeight();
        // The strip height equals rowShift only when the shift is positive, the area is not on the
        // top row and the shift fits the area. A zero shift means no strip; any other case, such
        // as a negative shift or Top of 0, covers the full height.
        if (this.rowShift > 0 && area.Top > 0 && this.rowShift <= area.GetHeight()) {
            bottomHeight = this.rowShift;
        } else if (this.rowShift == 0) {
            bottomHeight = 0;
        }
        int rightWidth = area.GetWidth();
        // Column handling follows the same rules as the rows: a positive shift that fits, with
        // Left above 0, gives a strip of that width, a zero shift gives none and any other case
        // gives the full width.
        if (this.columnShift > 0 && area.Left > 0 && this.columnShift <= area.GetWidth()) {
            rightWidth = this.columnShift;
        } else if (this.columnShift == 0) {
            rightWidth = 0;
        }
        // The same handler instance serves both strips.
        j2 handler = new j2(colorSpace, this.edgeValue);
        if (bottomHeight > 0) {
            // Continuing the example, with rowShift 4 the bottom strip is (10, Bottom-4, 100, 4).
            bottomRect = new IntRect(area.GetLeft(), area.Bottom - bottomHeight, area.GetWidth(), bottomHeight);
            RegionScheduler.d(bottomRect, handler, colorSpace);
        }
        if (rightWidth > 0) {
            IntRect rightRect = new IntRect(area.Right - rightWidth, area.GetTop(), rightWidth, area.GetHeight());
            // When a bottom strip was processed, the right strip is shortened by bottomHeight so
            // that the shared corner is not handled twice. In the example the strip changes from
            // (Right-3, 20, 3, 50) to (Right-3, 20, 3, 46). If the two rectangles are equal, it is
            // kept whole.
            if (!bottomRect.IsEmpty && !rightRect.Equals(bottomRect)) {
                rightRect = new IntRect(area.Right - rightWidth, area.GetTop(), rightWidth, area.GetHeight() - bottomHeight);
            }
            RegionScheduler.d(rightRect, handler, colorSpace);
        }
    }
}
/// <summary>
/// Derives a pair of block byte counts from a bit length, pads values to the larger count and
/// reduces values with the loaded block.
/// </summary>
internal sealed class ScanlineLayout {
    private RsaCryptoBlock cryptoBlock;
    private int bitLength;
    private int leftBytes;
    private int rightBytes;
    public ScanlineLayout() {
    }
    /// <summary>
    /// Load must run before ReadRange, because ReadRange dereferences cryptoBlock, which stays null
    /// until this is called.
    /// </summary>
    public void Load(bool forEncryption, RsaCryptoBlock block) {
        cryptoBlock = block;
        bitLength = cryptoBlock.mnv().jcp();
        this.SetLeftBytes(ScanlineLayout.ComputeLeftBytes(bitLength, forEncryption));
        this.SetRightBytes(ScanlineLayout.ComputeRightBytes(bitLength, forEncryption));
    }
    public int GetLeftBytes() {
        return this.leftBytes;
    }
    private void SetLeftBytes(int count) {
        this.leftBytes = count;
    }
    public int GetRightBytes() {
        return this.rightBytes;
    }
    private void SetRightBytes(int count) {
        this.rightBytes = count;
    }
    /// <summary>
    /// Encryption takes (bits-1)/8 on the left and (bits+7)/8 on the right; decryption swaps them.
    /// For example, 2048 bits gives 255 and 256 for encryption, and 256 and 255 for decryption.
    /// </summary>
    private static int ComputeLeftBytes(int bits, bool forEncryption) {
        if (!forEncryption) {
            return (bits + 7) / 8;
        }
        return (bits - 1) / 8;
    }
    private static int ComputeRightBytes(int bits, bool forEncryption) {
        if (!forEncryption) {
            return (bits - 1) / 8;
        }
        return (bits + 7) / 8;
    }
    public RsaKey CreateRange(byte[] data, int offset, int length) {
        return new RsaKey(1, data, offset, length);
    }
    public int WriteRange(RsaKey value, byte[] output, int offset) {
        // Zero-fills the front of the output so that the value is right-aligned in GetRightBytes()
        // bytes. For example, with 256 right bytes and a value.t() of 254, two bytes are cleared
        // and the value is written at offset+2.
        int padding = this.GetRightBytes() - value.t();
        System.Array.Clear(output, offset, padding);
        offset += padding;
        value.d(output, offset);
        // Returns the full block size, including the padding, so callers advance by a fixed amount
        // whatever the value's length.
        return this.GetRightBytes();
    }
    public RsaKey ReadRange(RsaKey value) {
        return value.d(cryptoBlock.v(), cryptoBlock.mnv());
    }
}
/// <summary>
/// Keeps a fixed set of 16-bit, byte-array and 32-bit fields whose presence on the wire depends on
/// version. ReadFields and WriteFields must handle them in the same order.
/// </summary>
internal sealed class HeaderRecord : ColorInfo {
    private ushort version;
    private short code;
    private ushort length;
    private ushort offset;
    private ushort weight;
    private short margin;
    private short scale;
    private short bias;
    private short limit;
    private short span;
    private short step;
    private short gap;
    private short stride;
    private short depth;
    private short ratio;
    private short mode;
    private ushort flags;
    private ushort level;
    private ushort mask;
    private short shift;
    private short phase;
    private short offsetY;
    private ushort region;
    private ushort anchor;
    private short baseShift;
    private short startIndex;
    private ushort tail;
    private ushort repeat;
    private ushort seed;
    private byte[] rawBytes = new byte[10];
    private uint[] counters = new uint[4];
    private byte[] rawTail = new byte[4];
    private uint[] wideCounters = new uint[2];
    /// <summary>
    /// Seeds a version-3 record with fixed defaults. Bytes 0 and 2 of rawBytes are set and the rest
    /// stay 0.
    /// </summary>
    internal HeaderRecord(RecordInfo2 info, FontContext2 context) : base(info, context) {
        version = 3;
        this.flags = 64;
        weight = 8;
        this.startIndex = 0;
        mode = 0;
        this.shift = 1434;
        this.phase = -410;
        this.offsetY = 205;
        this.baseShift = 1024;
        this.repeat = 32;
        this.tail = 0;
        this.level = 32;
        this.mask = 64258;
        this.seed = 0;
        length = 400;
        offset = 5;
        this.region = 1716;
        this.anchor = 418;
        code = 1072;
        ratio = 530;
        depth = 102;
        bias = 0;
        margin = 1434;
        limit = 283;
        scale = 1331;
        gap = 0;
        span = 1434;
        stride = 977;
        step = 1331;
        this.wideCounters[0] = 0u;
        this.wideCounters[1] = 0u;
        this.counters[0] = 0u;
        this.counters[1] = 0u;
        rawBytes[0] = 2;
        rawBytes[2] = 5;
    }
    /// <summary>
    /// Leaves every scalar field at 0 and the arrays at their zero-filled initial sizes until
    /// ReadFields or CopyFrom fills them.
    /// </summary>
    internal HeaderRecord(RenderNode node, uint tag, uint start, uint size) : base(node, tag, start, size) {
    }
    public ushort GetVersion() {
        return version;
    }
    /// <summary>
    /// Returns a new one-element zero array on each call.
    /// </summary>
    public int[] GetReservedInts() {
        return new int[1];
    }
    public short GetCode() {
        return code;
    }
    public ushort GetLength() {
        return length;
    }
    public ushort GetOffset() {
        return offset;
    }
    public ushort GetWeight() {
        return weight;
    }
    public void SetWeight(ushort value) {
        weight = value;
    }
    public short GetMargin() {
        return margin;
    }
    public short GetScale() {
        return scale;
    }
    public short GetBias() {
        return bias;
    }
    public short GetLimit() {
        return limit;
    }
    public short GetSpan() {
        return span;
    }
    public short GetStep() {
        return step;
    }
    public short GetGap() {
        return gap;
    }
    public short GetStride() {
        return stride;
    }
    public short GetDepth() {
        return depth;
    }
    public short GetRatio() {
        return ratio;
    }
    public short GetMode() {
        return mode;
    }
    public byte[] GetRawBytes() {
        return rawBytes;
    }
    public uint[] GetCounters() {
        return this.counters;
    }
    public byte[] GetRawTail() {
        return this.rawTail;
    }
    public ushort GetFlags() {
        return this.flags;
    }
    /// <summary>
    /// Tests bit 7 (value 128) of flags. The constructor default of 64 has only bit 6 set, so this
    /// returns false until flags are read or copied.
    /// </summary>
    public bool HasFlagBit() {
        return (this.flags & 128) != 0;
    }
    public ushort GetLevel() {
        return this.level;
    }
    public ushort GetMask() {
        return this.mask;
    }
    public short GetShift() {
        return this.shift;
    }
    public void SetShift(short value) {
        this.shift = value;
    }
    public short GetPhase() {
        return this.phase;
    }
    public void SetPhase(short value) {
        this.phase = value;
    }
    public short GetOffsetY() {
        return this.offsetY;
    }
    public ushort GetRegion() {
        return this.region;
    }
    public void SetRegion(ushort value) {
        this.region = value;
    }
    public ushort GetAnchor() {
        return this.anchor;
    }
    public void SetAnchor(ushort value) {
        this.anchor = value;
    }
    public uint[] GetWideCounters() {
        return this.wideCounters;
    }
    public short GetBaseShift() {
        return this.baseShift;
    }
    public short GetStartIndex() {
        return this.startIndex;
    }
    public ushort GetTail() {
        return this.tail;
    }
    public ushort GetRepeat() {
        return this.repeat;
    }
    public ushort GetSeed() {
        return this.seed;
    }
    /// <summary>
    /// version is not copied, so this record keeps its own version, and that version decides how
    /// many fields WriteFields emits.
    /// </summary>
    internal void CopyFrom(HeaderRecord other) {
        code = other.code;
        length = other.length;
        offset = other.offset;
        weight = other.weight;
        margin = other.margin;
        scale = other.scale;
        bias = other.bias;
        limit = other.limit;
        span = other.span;
        step = other.step;
        gap = other.gap;
        stride = other.stride;
        depth = other.depth;
        ratio = other.ratio;
        mode = other.mode;
        // rawBytes and rawTail take the other record's array references, so both records then
        // share those arrays. The counters and wideCounters are copied element by element into
        // this record's own arrays.
        rawBytes = other.rawBytes;
        this.counters[0] = other.counters[0];
        this.counters[1] = other.counters[1];
        this.counters[2] = other.counters[2];
        this.counters[3] = other.counters[3];
        this.rawTail = other.rawTail;
        this.flags = other.flags;
        this.level = other.level;
        this.mask = other.mask;
        this.shift = other.shift;
        this.phase = other.phase;
        this.offsetY = other.offsetY;
        this.region = other.region;
        this.anchor = other.anchor;
        this.wideCounters[0] = other.wideCounters[0];
        this.wideCounters[1] = other.wideCounters[1];
        this.wideCounters[0] = other.wideCounters[0];
        this.wideCounters[1] = other.wideCounters[1];
        this.baseShift = other.baseShift;
        this.startIndex = other.startIndex;
        this.tail = other.tail;
        this.repeat = other.repeat;
        this.seed = other.seed;
    }
    /// <summary>
    /// The reader is given base.v() before the first field is read. Field order here must match
    /// WriteFields exactly.
    /// </summary>
    internal override void ReadFields(DataReader reader) {
        reader.d((long)base.v());
        version = reader.ihl();
        if (version >= 0) {
            code = reader.ihj();
            length = reader.ihl();
            offset = reader.ihl();
            weight = reader.ihl();
            margin = reader.ihj();
            scale = reader.ihj();
            bias = reader.ihj();
            limit = reader.ihj();
            span = reader.ihj();
            step = reader.ihj();
            gap = reader.ihj();
            stride = reader.ihj();
            depth = reader.ihj();
            ratio = reader.ihj();
            mode = reader.ihj();
            reader.d(10, rawBytes, 0);
            this.counters[0] = reader.ihg();
            this.counters[1] = reader.ihg();
            this.counters[2] = reader.ihg();
            this.counters[3] = reader.ihg();
            reader.d(4, this.rawTail, 0);
            this.flags = reader.ihl();
            this.level = reader.ihl();
            this.mask = reader.ihl();
            this.shift = reader.ihj();
            this.phase = reader.ihj();
            this.offsetY = reader.ihj();
            this.region = reader.ihl();
            this.anchor = reader.ihl();
        }
        // Records below version 1 carry no wide counters, so both are cleared to 0 rather than
        // left from a previous read.
        if (version >= 1) {
            this.wideCounters[0] = reader.ihg();
            this.wideCounters[1] = reader.ihg();
        } else {
            this.wideCounters[0] = 0u;
            this.wideCounters[1] = 0u;
        }
        // Below version 2 these five fields are not reset, so they keep the values set by the
        // constructor or an earlier CopyFrom.
        if (version >= 2) {
            this.baseShift = reader.ihj();
            this.startIndex = reader.ihj();
            this.tail = reader.ihl();
            this.repeat = reader.ihl();
            this.seed = reader.ihl();
        }
        // Base fields are read only after every field of this record.
        base.ReadFields(reader);
    }
    internal override void WriteFields(out byte[] data, out uint checksum, out uint size) {
        // When msz() is false, the base class produces the output and none of these fields are
        // serialized.
        if (msz()) {
            if (version >= 0) {
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                BinaryStreamWriter writer = new BinaryStreamWriter(stream, true);
                try {
                    writer.WriteUInt16(version);
                    writer.WriteInt16(code);
                    writer.WriteUInt16(length);
                    writer.WriteUInt16(offset);
                    writer.WriteUInt16(weight);
                    writer.WriteInt16(margin);
                    writer.WriteInt16(scale);
                    writer.WriteInt16(bias);
                    writer.WriteInt16(limit);
                    writer.WriteInt16(span);
                    writer.WriteInt16(step);
                    writer.WriteInt16(gap);
                    writer.WriteInt16(stride);
                    writer.WriteInt16(depth);
                    writer.WriteInt16(ratio);
                    writer.WriteInt16(mode);
                    writer.WriteBytes(rawBytes);
                    writer.WriteUInt32Alt(this.counters[0]);
                    writer.WriteUInt32Alt(this.counters[1]);
                    writer.WriteUInt32Alt(this.counters[2]);
                    writer.WriteUInt32Alt(this.counters[3]);
                    writer.WriteBytes(this.rawTail);
                    writer.WriteUInt16(this.flags);
                    writer.WriteUInt16(this.level);
                    writer.WriteUInt16(this.mask);
                    writer.WriteInt16(this.shift);
                    writer.WriteInt16(this.phase);
                    writer.WriteInt16(this.offsetY);
                    writer.WriteUInt16(this.region);
                    writer.WriteUInt16(this.anchor);
                    // The version gates mirror ReadFields, so a record written at a given version
                    // reads back with the same layout.
                    if (version >= 1) {
                        writer.WriteUInt32Alt(this.wideCounters[0]);
                        writer.WriteUInt32Alt(this.wideCounters[1]);
                    }
                    if (version >= 2) {
                        writer.WriteInt16(this.baseShift);
                        writer.WriteInt16(this.startIndex);
                        writer.WriteUInt16(this.tail);
                        writer.WriteUInt16(this.repeat);
                        writer.WriteUInt16(this.seed);
                    }
                    // Receives both the writer and its stream to produce the data, checksum and
                    // size. This happens inside the try, so the writer is disposed even if it
                    // throws.
                    this.d(writer, stream, out data, out checksum, out size);
                } finally {
                    ((System.IDisposable)writer).Dispose();
                }
            } else {
                base.WriteFields(out data, out checksum, out size);
                return;
            }
        } else {
            base.WriteFields(out data, out checksum, out size);
        }
    }
}
internal sealed class DefaultState {
    public DefaultState() {
    }
}
/// <summary>
/// Wraps a pixel-format owner, a byte buffer and an optional color table, and maps rectangles onto
/// byte offsets in the buffer.
/// </summary>
internal class RegionBase : DisposableBase {
    private readonly SurfaceOwner owner;
    private readonly ByteBuffer buffer;
    private readonly ColorTable colorTable;
    private readonly CodecAdapter adapter;
    protected RegionBase(SurfaceOwner owner, ByteBuffer buffer, ColorTable colorTable) {
        // buffer is required; owner and colorTable are not checked here.
        if (buffer == null) {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596826339));
        }
        this.owner = owner;
        this.buffer = buffer;
        this.colorTable = colorTable;
        // The adapter exists only when a color table is given, so GetBufferSource returns null
        // otherwise.
        if (colorTable != null) {
            this.adapter = new CodecAdapter(colorTable);
        }
    }
    public int IsDisposed() {
        return owner.lzx();
    }
    public bool HasAlpha() {
        return owner.maa();
    }
    protected ColorTable GetSourceTable() {
        return this.colorTable;
    }
    protected ColorTable GetBufferSource() {
        return this.adapter;
    }
    protected SurfaceOwner GetFormat() {
        return owner;
    }
    protected ByteBuffer GetSettings() {
        return buffer;
    }
    /// <summary>
    /// Treats owner.lzx() as bits per pixel, owner.maj() as bytes per row and owner.lzw() as the
    /// row width in pixels.
    /// </summary>
    protected internal RegionBase.RegionLayout ComputeLayout(IntRect area) {
        int rowBytes;
        long endByte;
        RegionBase.RegionLayout layout;
        layout = default(RegionBase.RegionLayout);
        // For example, at 4 bits per pixel with Left 3, startBit is 12, so start is byte 1 and
        // remainder is 4 bits into it.
        int startBit = area.Left * owner.lzx();
        layout.start = startBit / 8;
        layout.remainder = startBit % 8;
        int right = area.Right;
        int endBit = right * owner.lzx();
        // This rounds up to the byte holding the last pixel bit. With Right 10 at 4 bits, endBit
        // is 40 and endByte is 5.
        endByte = (endBit - 1) / 8 + 1;
        rowBytes = owner.maj();
        // pad is taken before endByte may be widened to the row end, so it counts only the bytes
        // the pixels touch: 5 - 1 = 4 in the example.
        layout.pad = (int)(endByte - layout.start);
        // A rectangle reaching the last pixel column spans to the end of the row, padding
        // included. Otherwise isFull holds only when the end falls on a byte boundary, as 40 & 7 =
        // 0 does.
        if (right == owner.lzw()) {
            endByte = rowBytes;
            layout.isFull = true;
        } else {
            layout.isFull = (endBit & 7) == 0;
        }
        layout.count = (int)(endByte - layout.start);
        layout.start += owner.v();
        // A non-negative mad() is taken as a row count with rows stored bottom-up. Row Top is then
        // counted from the end, and the stride is negative so that stepping moves to lower
        // addresses.
        if (owner.mad() >= 0) {
            layout.start += (owner.mad() - 1 - area.Top) * rowBytes;
            layout.stride = -rowBytes;
        } else {
            layout.start += area.Top * rowBytes;
            layout.stride = rowBytes;
        }
        return layout;
    }
    protected internal struct RegionLayout {
        public long start;
        public long stride;
        public int count;
        public int remainder;
        public bool isFull;
        public int pad;
    }
}
