/// <summary>
/// Holds several unrelated image and drawing format helpers. PaletteBitPacker rescales one byte per
/// sample to the target bit depth and packs the samples MSB-first into byte-aligned rows, using its
/// nested BitWriter for carried bits and output. It then passes the packed bytes to a
/// PngRowFilterWriter. ContextModel keeps running counters that choose a shift count and a sign for
/// mapped values. RgbaDeltaFilter and GrayscaleRowConverter2 turn raw row bytes into ARGB integers,
/// and CadBlockRecord sizes and writes a big-endian record whose padding is a multiple of four. The
/// remaining classes route CGM, CAD, PLT and lookup-table items by fixed keys.
/// </summary>
internal sealed class PaletteBitPacker : IRenderOptions2 {
    private readonly double maxSampleValue;
    private readonly PngRowFilterWriter rowWriter;
    private readonly PngSaveSettings settings;
    /// <summary>
    /// Overwritten in every constructor path; it is the divisor ScaleSample uses to map inputs onto
    /// 0..maxSampleValue.
    /// </summary>
    private readonly int maxInputValue = 255;

    public PaletteBitPacker(PngSaveSettings settings, PngRowFilterWriter rowWriter) {
        this.settings = settings;
        this.rowWriter = rowWriter;
        // Largest value a packed sample can hold, for example 15 for bit depth 4 or 255 for bit
        // depth 8.
        maxSampleValue = (1 << settings.GetBitDepth()) - 1;
        // Indexed images scale by the highest palette index instead of 255, so a palette index
        // fitting the bit depth passes through unchanged.
        if (this.settings.GetColorType() == ZenviNor.FileFormats.Png.PngColorType.IndexedColor) {
            maxInputValue = this.settings.GetPalette().EntriesCount - 1;
            return;
        }
        maxInputValue = 255;
    }

    public void WriteImageRegion(ZenviNor.Rectangle rectangle, byte[] data, ZenviNor.Point firstPoint, ZenviNor.Point secondPoint) {
        // The region keeps its pixel origin and height, but its width becomes the packed byte
        // count per row, which is what the row writer receives.
        ZenviNor.Rectangle packedRectangle = new ZenviNor.Rectangle(rectangle.X, rectangle.Y, settings.GetRowByteCount(rectangle.Width), rectangle.Height);
        rowWriter.WriteRows(packedRectangle, PackRows(rectangle, data), firstPoint, secondPoint);
    }

    /// <summary>
    /// Expects data to hold Width * Height bytes, one sample per byte, row after row. Each row is
    /// padded to a whole byte before the next one starts.
    /// </summary>
    public byte[] PackRows(ZenviNor.Rectangle rectangle, byte[] data) {
        PaletteBitPacker.BitWriter writer = new PaletteBitPacker.BitWriter();
        try {
            for (int row = 0; row < rectangle.Height; row++) {
                int rowStart = row * rectangle.Width;
                for (int column = 0; column < rectangle.Width; column++) {
                    // Bit depth is read again for every sample; each scaled value is truncated to
                    // that many bits inside WriteBits.
                    WriteBits(ScaleSample(data[rowStart + column]), settings.GetBitDepth(), writer);
                }
                FlushRow(writer);
            }
            // The byte array is taken before the finally block disposes the writer's stream.
            return writer.GetBytes();
        } finally {
            writer.Dispose();
        }
    }

    /// <summary>
    /// Rounds to nearest. With bit depth 4 on a non-indexed image, input 128 gives 128 * 15 / 255 =
    /// 7.53, plus 0.5 floors to 8.
    /// </summary>
    private int ScaleSample(int value) {
        double scaled = value * maxSampleValue;
        return (int)System.Math.Floor(scaled / maxInputValue + 0.5);
    }

    /// <summary>
    /// Pending bits are kept left-aligned in a 24-bit window whose top byte is bits 16..23. New
    /// bits are placed just below them, and each complete byte is emitted from the top.
    /// </summary>
    private void WriteBits(int value, int bitCount, PaletteBitPacker.BitWriter writer) {
        if (bitCount == 0) {
            throw new System.Exception(ResourceStrings2.GetString(-923678977));
        }
        int bits = value;
        int pendingCount = writer.GetPendingCount();
        // Masking drops any bits above bitCount, so an out-of-range value cannot spill into
        // neighbouring samples.
        bits &= (1 << bitCount) - 1;
        pendingCount += bitCount;
        // Trace at bit depth 4 from empty: value 0xA gives count 4 and bits 0xA00000, with no
        // output yet. Value 0x5 then gives count 8 and bits 0xA50000, so byte 0xA5 is emitted and
        // the count returns to 0.
        bits <<= 24 - pendingCount;
        bits |= writer.GetPendingBits();
        for (; pendingCount >= 8; pendingCount -= 8) {
            int outputByte = bits >> 16 & 255;
            writer.AppendByte((byte)outputByte);
            // Moves the next unfinished byte up into bits 16..23, where the next call ORs its new
            // bits against it.
            bits <<= 8;
        }
        writer.SetPendingBits(bits);
        writer.SetPendingCount(pendingCount);
    }

    /// <summary>
    /// Adding seven zero bits pushes any partial byte (1 to 7 bits pending) past the boundary so it
    /// is emitted zero-padded. With nothing pending, no byte is written. The reset then drops
    /// leftover bits so the next row starts aligned.
    /// </summary>
    private void FlushRow(PaletteBitPacker.BitWriter writer) {
        WriteBits(0, 7, writer);
        writer.SetPendingBits(0);
        writer.SetPendingCount(0);
    }

    /// <summary>
    /// Collects the output bytes in memory and stores the carry state between WriteBits calls. The
    /// state is read and written only by PaletteBitPacker.
    /// </summary>
    private sealed class BitWriter : System.IDisposable {
        private readonly System.IO.MemoryStream stream;
        private int pendingBits;
        private int pendingCount;

        public BitWriter() {
            stream = new System.IO.MemoryStream();
        }

        public int GetPendingBits() {
            return pendingBits;
        }

        public void SetPendingBits(int value) {
            pendingBits = value;
        }

        public int GetPendingCount() {
            return pendingCount;
        }

        public void SetPendingCount(int value) {
            pendingCount = value;
        }

        public void AppendByte(byte value) {
            stream.WriteByte(value);
        }

        public byte[] GetBytes() {
            return stream.ToArray();
        }

        public void Dispose() {
            stream.Dispose();
        }
    }
}

/// <summary>
/// Adaptive per-context statistics: accumulator sums scaled magnitudes, count counts updates, and
/// negativeCount counts negative errors. count starts at 1 and never reaches 0 after an update.
/// </summary>
internal sealed class ContextModel {
    private int accumulator;
    private int step;
    private int resetThreshold;
    private int count;
    private int negativeCount;

    public ContextModel(int accumulator, int step, int resetThreshold) {
        this.accumulator = accumulator;
        this.step = step;
        // The threshold is truncated to a byte, so 256 becomes 0 and the halving step in Update is
        // then never triggered by count.
        this.resetThreshold = (byte)resetThreshold;
        count = 1;
        negativeCount = 0;
    }

    public int GetStep() {
        return step;
    }

    /// <summary>
    /// Finds the smallest shift for which count &lt;&lt; shift reaches accumulator + (count / 2) *
    /// step. Example: accumulator 10, step 2, count 4 gives limit 14, and 4 -&gt; 8 -&gt; 16 takes
    /// shift 2.
    /// </summary>
    public int ComputeShift() {
        int limit = accumulator + (count >> 1) * step;
        int scaled = count;
        int shift = 0;
        while (scaled < limit) {
            scaled <<= 1;
            shift++;
        }
        return shift;
    }

    /// <summary>
    /// The error is used only for its sign. The magnitude moves the accumulator by (magnitude + 1 -
    /// step) &gt;&gt; 1, because + and - bind tighter than &gt;&gt;.
    /// </summary>
    public void Update(int error, int magnitude) {
        if (error < 0) {
            negativeCount++;
        }
        accumulator += magnitude + 1 - step >> 1;
        // At the threshold all three counters are halved together, which keeps their ratios while
        // letting older updates fade. The increment that follows applies after halving.
        if (count == resetThreshold) {
            accumulator >>= 1;
            count >>= 1;
            negativeCount >>= 1;
        }
        count++;
    }

    /// <summary>
    /// Maps a non-negative code to a magnitude: odd value v gives (v + 1) / 2 and even v gives v /
    /// 2, so 5 -&gt; 3 and 4 -&gt; 2. The sign is negative when the parity matches the condition
    /// (flag set or negatives at least half of count). With flag 0 and fewer negatives, 5 -&gt; +3
    /// and 4 -&gt; -2.
    /// </summary>
    public int ResolveSign(int value, int flag) {
        int oddBit = value & 1;
        int magnitude = (value + oddBit) / 2;
        bool isOdd = oddBit == 1;
        if ((flag != 0 || !(2 * negativeCount < count)) == isOdd) {
            return -magnitude;
        }
        return magnitude;
    }

    /// <summary>
    /// Returns 1 in three cases: a positive value with flag 0 while negatives are under half of
    /// count; a negative value while negatives are at least half; or a negative value with flag
    /// set. Otherwise it returns 0.
    /// </summary>
    public int CanSkip(int value, int flag) {
        if (flag == 0 && value > 0 && 2 * negativeCount < count) {
            return 1;
        }
        if (value < 0 && 2 * negativeCount >= count) {
            return 1;
        }
        if (value < 0 && flag != 0) {
            return 1;
        }
        return 0;
    }
}

/// <summary>
/// Each pixel's four bytes are differences from the previous pixel of the same row. Running channel
/// totals wrap modulo 256 and carry across successive calls within a row.
/// </summary>
internal sealed class RgbaDeltaFilter : ArgbRowReader {
    private byte lastRed;
    private byte lastGreen;
    private byte lastBlue;
    private byte lastAlpha;

    /// <summary>
    /// Source bytes are read as red, green, blue, alpha at offsets 0..3 and packed as ARGB with
    /// alpha in the top byte. Example: red deltas 10 then 250 give red 10 then (10 + 250) mod 256 =
    /// 4.
    /// </summary>
    protected override void WritePixels(object destination, ref int destinationIndex, System.Collections.Generic.IList<byte> source, int sourceIndex, int row, int count) {
        int[] pixels = (int[])destination;
        int red = lastRed;
        int green = lastGreen;
        int blue = lastBlue;
        int alpha = lastAlpha;
        for (int index = 0; index < count; index++) {
            red = (byte)(source[sourceIndex] + red);
            green = (byte)(source[sourceIndex + 1] + green);
            blue = (byte)(source[sourceIndex + 2] + blue);
            alpha = (byte)(source[sourceIndex + 3] + alpha);
            pixels[destinationIndex++] = alpha << 24 | red << 16 | green << 8 | blue;
            sourceIndex += BytesPerPixel;
        }
        // Saving the totals lets the next segment of the same row continue from this pixel.
        lastRed = (byte)red;
        lastGreen = (byte)green;
        lastBlue = (byte)blue;
        lastAlpha = (byte)alpha;
    }

    /// <summary>
    /// Each row restarts from zero, so a row's first pixel takes its delta bytes as absolute
    /// values.
    /// </summary>
    protected override void OnRowStart() {
        lastRed = 0;
        lastGreen = 0;
        lastBlue = 0;
        lastAlpha = 0;
    }

    /// <summary>
    /// Runs the same accumulation as WritePixels without writing output. Later segments of the row
    /// still decode correctly when this part is not emitted.
    /// </summary>
    protected override void OnSegmentWrite(System.Collections.Generic.IList<byte> source, int sourceIndex, int row, int count) {
        int red = lastRed;
        int green = lastGreen;
        int blue = lastBlue;
        int alpha = lastAlpha;
        for (int index = 0; index < count; index++) {
            red = (byte)(source[sourceIndex] + red);
            green = (byte)(source[sourceIndex + 1] + green);
            blue = (byte)(source[sourceIndex + 2] + blue);
            alpha = (byte)(source[sourceIndex + 3] + alpha);
            sourceIndex += BytesPerPixel;
        }
        lastRed = (byte)red;
        lastGreen = (byte)green;
        lastBlue = (byte)blue;
        lastAlpha = (byte)alpha;
    }
}

[StringValueAttribute]
internal sealed class CadBlockRecord : ChunkDescriptor {
    private CadName leadingBlock;
    private CadName trailingBlock;
    private string firstName;
    private int flags;
    private short typeCode;
    private double[] transform;
    private int firstIndex;
    private int secondIndex;
    private int thirdIndex;
    private int fourthIndex;
    private short leadingCode;
    private int attributes;
    private short trailingCode;
    private string label;
    private ContainerSegment[] leadingChildren;
    private ContainerSegment[] trailingChildren;

    /// <summary>
    /// Both block names are mandatory here and in their setters, because GetCrc and WriteBody use
    /// them without null checks.
    /// </summary>
    public CadBlockRecord(CadName leadingBlock, CadName trailingBlock) {
        if (leadingBlock == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923783900));
        }
        if (trailingBlock == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923783895));
        }
        this.leadingBlock = leadingBlock;
        this.trailingBlock = trailingBlock;
    }

    public ContainerSegment[] GetLeadingChildren() {
        return leadingChildren;
    }

    public void SetLeadingChildren(ContainerSegment[] value) {
        leadingChildren = value;
    }

    public string GetLabel() {
        return label;
    }

    public void SetLabel(string value) {
        label = value;
    }

    public CadName GetTrailingBlock() {
        return trailingBlock;
    }

    public void SetTrailingBlock(CadName value) {
        if (value == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923783874));
        }
        trailingBlock = value;
    }

    public short GetTrailingCode() {
        return trailingCode;
    }

    public void SetTrailingCode(short value) {
        trailingCode = value;
    }

    public int GetAttributes() {
        return attributes;
    }

    public void SetAttributes(int value) {
        attributes = value;
    }

    public short GetLeadingCode() {
        return leadingCode;
    }

    public void SetLeadingCode(short value) {
        leadingCode = value;
    }

    public int GetFourthIndex() {
        return fourthIndex;
    }

    public void SetFourthIndex(int value) {
        fourthIndex = value;
    }

    public int GetThirdIndex() {
        return thirdIndex;
    }

    public void SetThirdIndex(int value) {
        thirdIndex = value;
    }

    public int GetSecondIndex() {
        return secondIndex;
    }

    public void SetSecondIndex(int value) {
        secondIndex = value;
    }

    public int GetFirstIndex() {
        return firstIndex;
    }

    public void SetFirstIndex(int value) {
        firstIndex = value;
    }

    public double[] GetTransform() {
        return transform;
    }

    public void SetTransform(double[] value) {
        transform = value;
    }

    public short GetTypeCode() {
        return typeCode;
    }

    public void SetTypeCode(short value) {
        typeCode = value;
    }

    public int GetFlags14() {
        return flags;
    }

    public void SetFlags(int value) {
        flags = value;
    }

    public string GetFirstName() {
        return firstName;
    }

    public void SetFirstName(string value) {
        firstName = value;
    }

    public CadName GetLeadingBlock() {
        return leadingBlock;
    }

    public void SetLeadingBlock(CadName value) {
        if (value == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923783933));
        }
        leadingBlock = value;
    }

    public override int GetId() {
        return 943868237;
    }

    public override int GetSize() {
        return 1417237352;
    }

    public override int GetCrc() {
        // Computes a padded byte size rather than a checksum: 78 fixed bytes, the two measured
        // Unicode strings, two 4-byte counts, both block sizes, and each non-null child's record
        // count.
        int size = 78 + PsdStreamHelper.MeasureUnicodeString(GetFirstName()) + 4 + leadingBlock.GetSize() + PsdStreamHelper.MeasureUnicodeString(GetLabel()) + 4 + trailingBlock.GetSize();
        if (GetTrailingChildren() != null) {
            foreach (ContainerSegment child in GetTrailingChildren()) {
                if (child != null) {
                    size += child.GetRecordCount();
                }
            }
        }
        if (GetLeadingChildren() != null) {
            foreach (ContainerSegment child in GetLeadingChildren()) {
                if (child != null) {
                    size += child.GetRecordCount();
                }
            }
        }
        // Rounds up to a multiple of four, for example 101 -> 104. An exact multiple is left
        // unchanged.
        if (size % 4 != 0) {
            size += 4 - size % 4;
        }
        return size;
    }

    public override int GetFlags() {
        return 6;
    }

    public ContainerSegment[] GetTrailingChildren() {
        return trailingChildren;
    }

    public void SetTrailingChildren(ContainerSegment[] value) {
        trailingChildren = value;
    }

    /// <summary>
    /// Returns the value of the first IntegerRecord among the trailing children whose header string
    /// equals a fixed resource string. Returns -1 when there are no trailing children or no match.
    /// </summary>
    internal int FindIndexByTag() {
        int result = -1;
        if (GetTrailingChildren() == null) {
            return result;
        }
        foreach (ContainerSegment child in GetTrailingChildren()) {
            IntegerRecord record = child as IntegerRecord;
            if (record != null && record.GetHeader().GetString2() == ResourceStrings2.GetString(-923675061)) {
                result = record.GetValue();
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// All numbers are written big-endian in a fixed order. Padding is measured from just after the
    /// own header, so the body alone ends on a four-byte boundary.
    /// </summary>
    public override void WriteBody(ZenviNor.StreamContainer stream, int version) {
        WriteOwnHeader(stream);
        long start = stream.Position;
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(GetLeadingCode()));
        // Only a transform of exactly six doubles is written. Otherwise 48 zero bytes (six
        // doubles' worth) keep the later fields at the same offsets.
        if (GetTransform() != null && GetTransform().Length == 6) {
            foreach (double value in GetTransform()) {
                stream.Write(BigEndianConverter.DoubleToBigEndianBytes(value));
            }
        } else {
            stream.Write(new byte[48]);
        }
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(GetTypeCode()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetFlags14()));
        PsdStreamHelper.WriteLengthPrefixedUnicode(stream, GetFirstName());
        leadingBlock.WriteTo(stream);
        // The trailing children are written after the leading block, with a 4-byte count followed
        // by each child's Load call on the stream. A null array writes a zero count.
        if (GetTrailingChildren() != null) {
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetTrailingChildren().Length));
            foreach (ContainerSegment child in GetTrailingChildren()) {
                child.Load(stream);
            }
        } else {
            stream.Write(new byte[4]);
        }
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(GetTrailingCode()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetAttributes()));
        PsdStreamHelper.WriteLengthPrefixedUnicode(stream, GetLabel());
        trailingBlock.WriteTo(stream);
        // The leading children are written after the trailing block, in the same
        // count-then-children layout.
        if (GetLeadingChildren() != null) {
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetLeadingChildren().Length));
            foreach (ContainerSegment child in GetLeadingChildren()) {
                child.Load(stream);
            }
        } else {
            stream.Write(new byte[4]);
        }
        // The four indices are written from fourth to first.
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetFourthIndex()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetThirdIndex()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetSecondIndex()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetFirstIndex()));
        if ((stream.Position - start) % 4L != 0L) {
            stream.Write(new byte[4L - (stream.Position - start) % 4L]);
        }
    }
}

internal sealed class PaletteIndexHolder : Element5 {
    /// <summary>
    /// The array is stored and returned as the same reference, with no copy.
    /// </summary>
    private int[] indices;

    public int[] GetIndices() {
        return indices;
    }

    public void SetIndices(int[] value) {
        indices = value;
    }
}

[StringValueAttribute]
internal sealed class GrayscaleRowConverter2 : IPixelWriter {
    /// <summary>
    /// Reads count 16-bit big-endian samples and reduces each to 8 bits by dividing by 257 and
    /// rounding, for example 0x8080 = 32896 -&gt; 128. Output pixels are opaque grey ARGB.
    /// </summary>
    public void CopyPixels(int row, int[] pixels, int pixelIndex, int count, byte[] data, int dataIndex, int bitDepth) {
        int index = 0;
        while (index < count) {
            byte gray = (byte)(BigEndianConverter.ReadUInt16BigEndian(data, dataIndex) / 257d + 0.5);
            // -16777216 sets the alpha byte to 255, and the same grey value fills red, green and
            // blue.
            pixels[pixelIndex++] = -16777216 | gray << 16 | gray << 8 | gray;
            dataIndex += 2;
            index++;
        }
    }
}

internal sealed class TextAlignmentVisitor : CgmCommandBase {
    /// <summary>
    /// Registers this visitor under the attribute-elements class with the value 18.
    /// </summary>
    public override System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cgm.Enums.ClassCode, int> ClassCodeCounts() {
        return new System.Collections.Generic.Dictionary<ZenviNor.FileFormats.Cgm.Enums.ClassCode, int>(){{ ZenviNor.FileFormats.Cgm.Enums.ClassCode.AttributeElements, 18 }};
    }

    /// <summary>
    /// Ignores every command that is not a TextAlignment and returns null for it.
    /// </summary>
    public override ShapeGroup VisitCommand(ZenviNor.FileFormats.Cgm.Commands.Command command, CgmRenderer renderer, bool option) {
        ZenviNor.FileFormats.Cgm.Commands.TextAlignment textAlignment = command as ZenviNor.FileFormats.Cgm.Commands.TextAlignment;
        if (textAlignment == null) {
            return null;
        }
        return ApplyTextAlignment(textAlignment, renderer);
    }

    /// <summary>
    /// Changes only the renderer's text state, so later text commands use the new alignment. No
    /// shape group is produced.
    /// </summary>
    private ShapeGroup ApplyTextAlignment(ZenviNor.FileFormats.Cgm.Commands.TextAlignment textAlignment, CgmRenderer renderer) {
        TextAttributes state = renderer.GetState();
        state.HorizontalAlignment(textAlignment.HorizontalAlignment);
        renderer.GetState().VerticalAlignment(textAlignment.VerticalAlignment);
        return null;
    }
}

internal sealed class LwPolylineWriter2 : CadObjectWriter2 {
    protected override string __nccee5204db7a81a8c7f43a5f() {
        return ResourceStrings2.GetString(-923312475);
    }

    /// <summary>
    /// Casts to CadLayerIndex, so any other object type throws. After the base data it writes the
    /// index, a subclass marker under code 100, and then one group per layer name.
    /// </summary>
    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject cadObject, CadFileWriter writer) {
        base.WriteSubclassData(cadObject, writer);
        CadLayerIndex layerIndex = (CadLayerIndex)cadObject;
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, layerIndex.Index, false);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923312459));
        for (int index = 0; index < layerIndex.GetLayerNames().Count; index++) {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad008, layerIndex.GetLayerNames()[index]);
            // The name and code lists may be shorter than the layer-name list. Missing entries are
            // skipped instead of written as placeholders.
            if (layerIndex.GetNames().Count > index) {
                writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad360, layerIndex.GetNames()[index]);
            }
            if (layerIndex.GetCodes().Count > index) {
                writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, layerIndex.GetCodes()[index]);
            }
        }
    }
}

internal sealed class PltOffsetCommand : EntityTemplate {
    internal override string GetFormatName() {
        return ResourceStrings2.GetString(-923456364);
    }

    internal override CommandKind2 GetPrimaryKey() {
        return CommandKind2.Positioning;
    }

    internal override LineCap2 GetSecondaryKey() {
        return LineCap2.Offset;
    }

    internal override FamilyKind GetTertiaryKey() {
        return FamilyKind.Offset;
    }

    /// <summary>
    /// The plot object output is always null. The command only moves the current position in the
    /// settings. A null argument throws, and properties that are not PltPlotSettings are ignored.
    /// </summary>
    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject) {
        if (properties == null) {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923456360));
        }
        plotObject = null;
        PltPlotSettings settings = properties as PltPlotSettings;
        if (settings == null) {
            return;
        }
        double offset = 0d;
        // A NaN scale means no value was given, so the offset stays 0.
        if (!double.IsNaN(GetScale())) {
            offset = GetScale();
        }
        // Converts the offset into position units: resolution 1016 gives 1 unit per step and
        // resolution 508 gives 2.
        double unitsPerStep = 1016d / settings.GetResolution();
        if (IsVisible()) {
            // When visible, Y moves relative to the current position. Otherwise it moves relative
            // to the Y taken from the point settings. X is kept in both cases.
            settings.epzh(new Offset2D(settings.epzg().GetX(), (float)(settings.epzg().GetY() + offset * unitsPerStep)));
            return;
        }
        settings.epzh(new Offset2D(settings.epzg().GetX(), (float)(settings.GetPointSettings().cncg().ffov().GetY() + offset * unitsPerStep)));
    }

    protected override EntityTemplate CreateInstance(double scale, bool isVisible) {
        return new PltOffsetCommand(scale, isVisible);
    }
}

internal abstract class ItemResolverBase : ScalarNode {
    internal abstract LineJoinStyle GetTypeTag();

    internal override int GetIndex() {
        return 2;
    }

    /// <summary>
    /// A new list, and so new instances, is built on every call. The order decides which resolver
    /// wins if two share a weight.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<ItemResolverBase> CreateResolvers() {
        return new System.Collections.Generic.List<ItemResolverBase>(){new BevelJoinStyle(), new MiterLineStyle(), new MiterJoinProperties(), new ias(), new RoundingSettings(), new MiterJoinStyle()};
    }

    internal static ItemResolverBase CreateDefaultResolver() {
        return new MiterLineStyle();
    }

    /// <summary>
    /// Handles only index 2. The value and each resolver's weight are both truncated to int, so 3.7
    /// matches a weight of 3.2. The first match is returned.
    /// </summary>
    internal override bool TryGetChild(int index, double value, out ScalarNode child) {
        child = null;
        if (index != GetIndex()) {
            return false;
        }
        foreach (ItemResolverBase resolver in CreateResolvers()) {
            if ((int)value != (int)resolver.GetWeight()) {
                continue;
            }
            child = resolver;
            return true;
        }
        return false;
    }
}

internal sealed class ScaledDefaultKind : ItemKindBase {
    /// <summary>
    /// 47 is the key TryStep compares against the truncated lookup value to select this kind.
    /// </summary>
    internal override double __n0eedc3885a238fdf3f77b451() {
        return 47d;
    }
}

internal abstract partial class ItemKindBase : StepperBase {
    internal override int GetIndex() {
        return 1;
    }

    /// <summary>
    /// A new instance of every kind is built on each call. The list order decides the winner when
    /// keys collide.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<ItemKindBase> CreateKinds() {
        return new System.Collections.Generic.List<ItemKindBase>(){new UnitValueKind(), new ScaleProvider(), new ScaleFactorProvider(), new UnitScaleFour(), new SmallDoubleConstant(), new SixSpacingStyle(), new lie(), new FixedSpacingProvider(), new FixedValueProvider2(), new DefaultScaleProfile(), new PrimaryWavelengthReference(), new PointsXL(), new DefaultWidthSmall(), new ValueProvider2(), new DefaultOffsetProvider(), new FixedDoubleSetting(), new ObjectOpacityProvider(), new DefaultScale5(), new PlotDefaults(), new WideTemplate(), new FixedWidthMetric(), new PointsLarge(), new DefaultScaleProvider2(), new OpacityDefault(), new SizeDefaults(), new DefaultRatioSource(), new iat(), new DefaultTolerance(), new DefaultLineSpacing(), new ValueProvider(), new SmallNominalSize(), new DefaultSizeProvider5(), new PrimaryRule(), new UnitScale1643(), new PlotSizeC(), new NarrowSpacing(), new HighRateModel(), new FixedLengthRecord(), new DefaultLineWidthProvider(), new ConstantWidthProvider(), new ScoreDefaults(), new WideFactor(), new HighResolutionUnit(), new ConstantDoubleProvider2(), new HighDensity(), new LargeDoubleConstant(), new LowDensity(), new ReferenceUnit(), new SpacingFifty(), new SmallDefaultTextStyle(), new ScaledDefaultKind(), new LowRateModel(), new ToleranceProvider(), new FlagCommand(), new DefaultScale(), new StandardHeightStyle(), new ScaleDescriptor3(), new AngleConstantSource(), new ExtraLargeUnit(), new SpacingLarge(), new AlternateProfile(), new MaxScaleProvider(), new ConstantDoubleProvider(), new LargeUnitType(), new ExtendedTextStyle(), new PltDefaultSettings(), new LargeScaleUnit(), new SecondaryWavelengthReference(), new DefaultSize(), new LargeNominalSize(), new ScaleConstant(), new DefaultSizeProvider3(), new ConstantDoubleSetting(), new DefaultWidthProvider(), new WideSpacing(), new DefaultScale2(), new DefaultSizeParameter(), new FixedSizeProvider(), new FixedHeightProvider(), new ThresholdSetting(), new ShortRecord2(), new unp(), new SizeSixteenProvider(), new unq(), new DefaultLineWidth(), new DefaultScale4(), new DefaultMetrics(), new TextSettings()};
    }

    internal static ItemKindBase CreateDefaultKind() {
        return new DefaultOffsetProvider();
    }

    /// <summary>
    /// Handles only index 1. It selects the first kind whose truncated key equals the truncated
    /// value and returns false when none matches.
    /// </summary>
    internal override bool TryStep(int index, double value, out StepperBase step) {
        step = null;
        if (index != GetIndex()) {
            return false;
        }
        foreach (ItemKindBase kind in CreateKinds()) {
            if ((int)value != (int)kind.__n0eedc3885a238fdf3f77b451()) {
                continue;
            }
            step = kind;
            return true;
        }
        return false;
    }
}
