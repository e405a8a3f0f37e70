/// <summary>
/// Collects several unrelated internal helpers. BitStreamCodec runs byte-addressed hash chains:
/// ComputeKeyStream walks every chain the full maxStep steps and hashes the chain ends together,
/// EncryptPayload walks chain i only as many steps as digit i of a message state, and
/// FinalizeBuffer resumes each chain at that digit and finishes it to maxStep, so a tag can be
/// recomputed and compared. The remaining types are independent and share no state: chart style
/// flags, a two-string notation block, a JPEG sniffer, equality and ASN.1 sequence wrappers,
/// enum-to-text tables, an axis range tracker and resource text lookup with a keys-only switch.
/// </summary>
internal static class BitStreamCodec {
    private static ushort PublicKeyMarker = 32896;
    /// <summary>
    /// Chain buffer layout used by all chain walks: the chain index starts at ChainIndexOffset, the
    /// single step byte sits at StepOffset, and the chain value starts at ValueOffset and is
    /// overwritten in place by each hash step.
    /// </summary>
    private static int ChainIndexOffset = 20;
    private static int ValueOffset = 23;
    private static int StepOffset = 22;
    internal static int InitialDelta = -3;
    /// <summary>
    /// State arrays reserve HashSize + 2 bytes so the two checksum bytes written after a value of
    /// up to HashSize bytes still fit.
    /// </summary>
    internal static int HashSize = 32;
    internal static ushort MessageMarker = 33153;
    /// <summary>
    /// Reads digit number index of width bitWidth, most significant bits of each byte first;
    /// bitWidth must divide 8. Example with bitWidth 4: index 2 gives byteIndex 1 and shift 4 (high
    /// nibble of data[1]), index 3 gives byteIndex 1 and shift 0 (low nibble).
    /// </summary>
    public static int ReadPackedValue(byte[] data, int index, int bitWidth) {
        int byteIndex = index * bitWidth / 8;
        int perByte = 8 / bitWidth;
        // Subtraction binds tighter than &, so this is ~index & (perByte - 1); even positions
        // within a byte get the larger shift.
        int shift = bitWidth * (~index & perByte - 1);
        int mask = (1 << bitWidth) - 1;
        return data[byteIndex] >> shift & mask;
    }
    /// <summary>
    /// Sums (max - digit) over all length*8/step digits, then shifts left by GetShift(). Example:
    /// step 4 and one byte 0x3A give digits 3 and 10, so sum = 12 + 5 = 17 before the shift. Larger
    /// digits shrink the sum, so raising a digit lowers this checksum.
    /// </summary>
    public static int SumPackedValues(byte[] data, int length, EncodingParameters parameters) {
        int sum = 0;
        int step = parameters.GetStep();
        int max = (1 << step) - 1;
        for (int i = 0; i < length * 8 / parameters.GetStep(); i++) {
            sum = sum + max - ReadPackedValue(data, i, parameters.GetStep());
        }
        return sum << parameters.GetShift();
    }
    /// <summary>
    /// Pairs the key's parameters, nonce and iteration value with the chain-end digest from
    /// ComputeKeyStream.
    /// </summary>
    public static EncryptedBlob BuildKeyInfo(knc key) {
        byte[] keyStream = ComputeKeyStream(key.cjpt(), key.cjpw(), key.cjpu(), key.cjpx());
        return new EncryptedBlob(key.cjpt(), key.cjpw(), key.cjpu(), keyStream);
    }
    /// <summary>
    /// Derives one chain start per chain from a generator seeded with nonce and seed, advances each
    /// chain maxStep times, and feeds each chain end into a single output hash that already holds a
    /// header with the nonce, iterations and PublicKeyMarker. The result is that hash's final
    /// value.
    /// </summary>
    internal static byte[] ComputeKeyStream(EncodingParameters parameters, byte[] nonce, int iterations, byte[] seed) {
        byte[] buffer;
        ushort chain;
        ByteBuffer3 output = BufferWriter.axij(parameters);
        int step;
        ByteBuffer3 digest;
        byte[] header = BinaryEncoder.cnvg().cnvg(nonce).cnvg(iterations).cnvh((int)PublicKeyMarker).cnvh(0, 22).cnvh();
        output.aaoo(header, 0, header.Length);
        digest = BufferWriter.axij(parameters);
        // The working buffer is ValueOffset bytes of prefix plus room for one digest value, with
        // nonce and iterations at its front so every step hash covers them.
        buffer = BinaryEncoder.cnvg().cnvg(nonce).cnvg(iterations).cnvh(0, 23 + digest.aaop()).cnvh();
        shb generator = new shb(nonce, seed, BufferWriter.axij(parameters));
        // The generator gets the iteration value and a starting position of 0 before the first
        // chain is drawn; the loop then depends on this order.
        generator.dxnr(iterations);
        generator.dxnq(0);
        int limit;
        byte[] result;
        shb source = generator;
        limit = parameters.GetLimit();
        int bitDepth = parameters.GetBitDepth();
        int maxStep = (1 << parameters.GetStep()) - 1;
        for (chain = 0; chain < limit; chain++) {
            // Fills the value slot with the next chain start; the flag is false only for the last
            // chain.
            source.dxnq((chain < limit - 1), buffer, ValueOffset);
            ByteConverter.bxnh(chain, buffer, ChainIndexOffset);
            // Each step writes the step number, hashes the whole buffer and writes the digest back
            // at ValueOffset, so step n hashes the value produced by step n - 1. With step width
            // 4, maxStep is 15.
            for (step = 0; step < maxStep; step++) {
                buffer[StepOffset] = (byte)step;
                digest.aaoo(buffer, 0, buffer.Length);
                digest.aaoo(buffer, ValueOffset);
            }
            // Only the first bitDepth bytes of the chain end go into the output hash.
            output.aaoo(buffer, ValueOffset, bitDepth);
        }
        // The result array is sized by output.aaop() before the output hash writes its final value
        // into it.
        result = new byte[output.aaop()];
        output.aaoo(result, 0);
        return result;
    }
    /// <summary>
    /// Produces per-chain values for a message. Normally the key's cipher absorbs the message and
    /// supplies both seed and state; when isPrecomputed is true the message bytes already are the
    /// state and a new bitDepth-byte seed array is used.
    /// </summary>
    public static Hashable CreateCipherContext(vjq context, knc key, byte[][] parts, byte[] message, bool isPrecomputed) {
        byte[] state = new byte[HashSize + 2];
        StreamCipher2 cipher;
        byte[] seed;
        if (!isPrecomputed) {
            cipher = key.cjpr(context, parts);
            BufferWriter.axij(message, 0, message.Length, (ByteBuffer3)cipher);
            seed = cipher.dkwk();
            state = cipher.dkwl();
        } else {
            // The message must hold at least bitDepth bytes and bitDepth must not exceed HashSize,
            // or Array.Copy throws; the two spare bytes stay for the checksum.
            int length = key.cjpt().GetBitDepth();
            seed = new byte[length];
            System.Array.Copy(message, 0, state, 0, length);
        }
        return EncryptPayload(key, state, seed);
    }
    /// <summary>
    /// Walks chain i forward by digit i of state, starting from the key's generator, and
    /// concatenates the chain values into output at bitDepth * i. state must have at least bitDepth
    /// + 2 bytes, since the checksum is written in place.
    /// </summary>
    public static Hashable EncryptPayload(knc key, byte[] state, byte[] seed) {
        int bitDepth;
        ushort chain;
        EncodingParameters parameters = key.cjpt();
        bitDepth = parameters.GetBitDepth();
        byte[] buffer;
        int step;
        int limit = parameters.GetLimit();
        byte[] output;
        ByteBuffer3 digest;
        shb source;
        int checksum;
        int width = parameters.GetStep();
        output = new byte[limit * bitDepth];
        digest = BufferWriter.axij(parameters);
        source = key.cjpv();
        // The checksum over the first bitDepth bytes is stored big-endian right after them, so the
        // chains past the value digits read their digits from the checksum bytes.
        checksum = SumPackedValues(state, bitDepth, parameters);
        state[bitDepth] = (byte)(checksum >> 8);
        state[bitDepth + 1] = (byte)checksum;
        // The buffer starts with the key's nonce and iteration value and has room for one value of
        // bitDepth bytes, matching what each step hashes.
        buffer = BinaryEncoder.cnvg().cnvg(key.cjpw()).cnvg(key.cjpu()).cnvh(0, ValueOffset + bitDepth).cnvh();
        source.dxnq(0);
        for (chain = 0; chain < limit; chain++) {
            ByteConverter.bxnh(chain, buffer, ChainIndexOffset);
            source.dxnq((chain < limit - 1), buffer, ValueOffset);
            {
                // Digit 0 leaves the chain at its start value; digit d applies steps 0 to d - 1,
                // with the same step numbers a full walk uses for those steps.
                int count = ReadPackedValue(state, (int)chain, width);
                step = 0;
                for (; step < count; step++) {
                    buffer[StepOffset] = (byte)step;
                    digest.aaoo(buffer, 0, ValueOffset + bitDepth);
                    digest.aaoo(buffer, ValueOffset);
                }
            }
            // Chain values are packed back to back, so limit * bitDepth bytes are filled in total.
            System.Array.Copy(buffer, ValueOffset, output, bitDepth * chain, bitDepth);
        }
        return new Hashable(parameters, seed, output);
    }
    /// <summary>
    /// Throws ioz when the hashable's parameters differ from the blob's header; otherwise
    /// recomputes the digest for the message and compares it with the blob's tag through
    /// ArrayComparer.bxfu.
    /// </summary>
    public static bool VerifyTag(EncryptedBlob blob, Hashable hashable, byte[] message, bool unused) {
        if (!hashable.duor().Equals((object)blob.GetHeader())) {
            throw new ioz(StringTable.cgza(1246114074));
        }
        return ArrayComparer.bxfu(DecryptPayload(blob, hashable, message), blob.GetTag());
    }
    /// <summary>
    /// Builds a cipher context from the blob and hashable, feeds it the message, then completes the
    /// chains through FinalizeBuffer.
    /// </summary>
    public static byte[] DecryptPayload(EncryptedBlob blob, Hashable hashable, byte[] message) {
        StreamCipher2 cipher = blob.BuildContext(hashable);
        BufferWriter.axij(message, (ByteBuffer3)cipher);
        return FinalizeBuffer(cipher);
    }
    /// <summary>
    /// Finishes the chain walk begun by EncryptPayload: for each chain it loads the stored value
    /// and applies steps digit to maxStep - 1, then hashes nonce, iterations, PublicKeyMarker and
    /// all chain ends. Example with width 4: digit 6 means EncryptPayload applied steps 0 to 5 and
    /// this loop applies steps 6 to 14, together the 15 steps of a full walk.
    /// </summary>
    public static byte[] FinalizeBuffer(StreamCipher2 cipher) {
        EncryptedBlob blob = cipher.dkwo();
        int bitDepth;
        EncodingParameters parameters = blob.GetHeader();
        byte[] buffer;
        ushort chain;
        ByteBuffer3 output;
        byte[] state;
        int step;
        object keySource = cipher.dkwq();
        KeyProvider provider = keySource as KeyProvider;
        Hashable hashable;
        // The cipher's key source is either a KeyProvider that supplies the hashable or the
        // hashable itself; any other type makes the cast throw.
        if (provider != null) {
            hashable = provider.ddsf();
        } else {
            hashable = (Hashable)keySource;
        }
        bitDepth = parameters.GetBitDepth();
        int width = parameters.GetStep();
        int checksum;
        byte[] nonce;
        int iterations;
        ByteBuffer3 digest;
        byte[] result;
        int limit = parameters.GetLimit();
        state = cipher.dkwl();
        // The checksum must be recomputed here exactly as in EncryptPayload, so that the last
        // chains resume at the same digits.
        checksum = SumPackedValues(state, bitDepth, parameters);
        state[bitDepth] = (byte)(checksum >> 8);
        state[bitDepth + 1] = (byte)checksum;
        nonce = blob.GetNonce();
        iterations = blob.GetIterations();
        // The output hash takes the same header fields in the same order as the key stream: nonce,
        // iterations, marker.
        output = BufferWriter.axij(parameters);
        BufferWriter.axij(nonce, output);
        BufferWriter.axij(iterations, output);
        BufferWriter.axij((short)PublicKeyMarker, output);
        buffer = BinaryEncoder.cnvg().cnvg(nonce).cnvg(iterations).cnvh(0, ValueOffset + bitDepth).cnvh();
        int maxStep = (1 << width) - 1;
        byte[] chains = hashable.duot();
        digest = BufferWriter.axij(parameters);
        for (chain = 0; chain < limit; chain++) {
            ByteConverter.bxnh(chain, buffer, ChainIndexOffset);
            // Chain i is read from the hashable at offset i * bitDepth, the layout EncryptPayload
            // wrote.
            System.Array.Copy(chains, chain * bitDepth, buffer, ValueOffset, bitDepth);
            for (step = ReadPackedValue(state, (int)chain, width); step < maxStep; step++) {
                buffer[StepOffset] = (byte)step;
                digest.aaoo(buffer, 0, ValueOffset + bitDepth);
                digest.aaoo(buffer, ValueOffset);
            }
            output.aaoo(buffer, ValueOffset, bitDepth);
        }
        // Only bitDepth bytes of the final digest are returned.
        result = new byte[bitDepth];
        output.aaoo(result, 0);
        return result;
    }
}
/// <summary>
/// Derives line, value and extension flags from the single ScatterStyle property stored in the
/// series' property bag.
/// </summary>
internal sealed class ScatterChartSeries : gwn {
    internal override ChartType ChartKind() {
        return ChartType.Scatter;
    }
    internal override ZenbeMex.Drawing.Charts.ChartSeriesType SeriesType() {
        return ZenbeMex.Drawing.Charts.ChartSeriesType.Scatter;
    }
    internal uxh LabelMode() {
        return (uxh)zob().afjo(nlr.ScatterStyle);
    }
    internal void SetLabelMode(uxh mode) {
        zob().afjo(nlr.ScatterStyle, (object)mode);
    }
    /// <summary>
    /// False only for Marker and None; Line, SmoothMarker and every other mode, including
    /// LineMarker and Smooth, count as showing a line.
    /// </summary>
    internal bool IsLineVisible() {
        switch (LabelMode()) {
        case uxh.Marker:
        case uxh.None:
            return false;
        case uxh.Line:
        case uxh.SmoothMarker:
        default:
            return true;
        }
    }
    /// <summary>
    /// True only for LineMarker, Marker and SmoothMarker.
    /// </summary>
    internal bool ShowsValues() {
        switch (LabelMode()) {
        case uxh.LineMarker:
        case uxh.Marker:
        case uxh.SmoothMarker:
            return true;
        case uxh.Line:
        default:
            return false;
        }
    }
    /// <summary>
    /// True for the two smooth modes, Smooth and SmoothMarker.
    /// </summary>
    internal bool IsExtended() {
        uxh mode = LabelMode();
        if (mode == uxh.Smooth || mode == uxh.SmoothMarker) {
            return true;
        }
        return false;
    }
}
/// <summary>
/// A NotationData option whose bytes are laid out as EncodeStrings writes them, so the readers
/// below parse afkk at fixed offsets.
/// </summary>
internal sealed class TaggedStringBlock : Certificate {
    public TaggedStringBlock(bool critical, bool flag, byte[] data) : base(OptionKind.NotationData, critical, flag, data) {
    }
    /// <summary>
    /// Builds the data from the two strings and always passes false as the base's third argument.
    /// </summary>
    public TaggedStringBlock(bool critical, bool flagged, string name, string value) : base(OptionKind.NotationData, critical, false, EncodeStrings(flagged, name, value)) {
    }
    /// <summary>
    /// Layout: one flag byte (128 or 0), three zero bytes, big-endian two-byte name length,
    /// two-byte value length, then the name bytes and value bytes. Each string is cut to at most
    /// 255 UTF-8 bytes, so the high length bytes are always 0 for data written here.
    /// </summary>
    private static byte[] EncodeStrings(bool flagged, string name, string value) {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        stream.WriteByte(flagged ? (byte)128 : (byte)0);
        stream.WriteByte((byte)0);
        stream.WriteByte((byte)0);
        stream.WriteByte((byte)0);
        byte[] valueBytes = null;
        byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(name);
        int nameLength = System.Math.Min(nameBytes.Length, 255);
        valueBytes = System.Text.Encoding.UTF8.GetBytes(value);
        int valueLength = System.Math.Min(valueBytes.Length, 255);
        stream.WriteByte((byte)(nameLength >> 8));
        stream.WriteByte((byte)nameLength);
        stream.WriteByte((byte)(valueLength >> 8));
        stream.WriteByte((byte)valueLength);
        stream.Write(nameBytes, 0, nameLength);
        stream.Write(valueBytes, 0, valueLength);
        return stream.ToArray();
    }
    public bool IsFlagged() {
        // Only an exact 128 in the first byte counts as flagged; other nonzero values do not.
        return afkk[0] == 128;
    }
    public string ReadFirstString() {
        // The first string starts at offset 8; its length comes from bytes 4 and 5.
        int firstLength = (afkk[4] << 8) + afkk[5];
        return System.Text.Encoding.UTF8.GetString(afkk, 8, firstLength);
    }
    public string ReadSecondString() {
        int firstLength = (afkk[4] << 8) + afkk[5];
        int secondLength = (afkk[6] << 8) + afkk[7];
        // The second string follows the first, so its offset depends on the first length.
        int offset = 8 + firstLength;
        return System.Text.Encoding.UTF8.GetString(afkk, offset, secondLength);
    }
    /// <summary>
    /// Returns a separate copy of the second string's raw bytes, without UTF-8 decoding.
    /// </summary>
    public byte[] ReadPayloadBytes() {
        int firstLength = (afkk[4] << 8) + afkk[5];
        int secondLength = (afkk[6] << 8) + afkk[7];
        int offset = 8 + firstLength;
        byte[] result = new byte[secondLength];
        System.Array.Copy(afkk, offset, result, 0, secondLength);
        return result;
    }
}
/// <summary>
/// Lets a visitor dispatch on this concrete node type through abcb.
/// </summary>
internal sealed class VisitorNode : ICommentNode {
    internal VisitorNode(DocumentNode2 document) : base(document) {
    }
    internal override void Accept(NodeVisitor visitor) {
        visitor.abcb(this);
    }
}
/// <summary>
/// Conversion handler for targets that implement IList&lt;TElement&gt;; items are added to the
/// collection held in the conversion state.
/// </summary>
internal sealed class ListValueHandler<TCollection, TElement> : StackBase<TCollection, TElement> where TCollection : System.Collections.Generic.IList<TElement> {
    internal override bool IsCollectionTarget() {
        return true;
    }
    /// <summary>
    /// The cast may yield a copy when TCollection is a value type; when bxto() is true the updated
    /// list is written back so the added item is not lost.
    /// </summary>
    protected override void AppendItem(in TElement item, ref ConvertState state) {
        TCollection list = (TCollection)state.bwei.cpcm;
        list.Add(item);
        if (bxto()) {
            state.bwei.cpcm = list;
        }
    }
    /// <summary>
    /// A read-only collection cannot take items, so the held instance is dropped and
    /// StackChecker.epis handles the target type from aaky().
    /// </summary>
    protected override void ValidateTarget(ref ConvertHint hint, [ParameterTag] ref ConvertState state, ConvertContext context) {
        base.ValidateTarget(ref hint, ref state, context);
        if (((TCollection)state.bwei.cpcm).IsReadOnly) {
            state.bwei.cpcm = null;
            StackChecker.epis(aaky(), ref hint, ref state);
        }
    }
    /// <summary>
    /// Installs a List&lt;TElement&gt; factory only when none is set and the target type can hold a
    /// List&lt;TElement&gt;; an existing factory is kept.
    /// </summary>
    internal override void ApplyFactory(Descriptor2 descriptor, ConvertContext context) {
        if (descriptor.fkpr == null && aaky().IsAssignableFrom(typeof(System.Collections.Generic.List<TElement>))) {
            descriptor.fkpr = () => new System.Collections.Generic.List<TElement>();
        }
    }
}
internal static class ReportWriter {
    /// <summary>
    /// Writes one element with up to nine child properties in fixed order; does nothing for null
    /// properties.
    /// </summary>
    internal static void WriteObjectReport(string elementName, Properties properties, xmf context) {
        if (properties == null) {
            return;
        }
        boq writer = context.fazw();
        // The prefix is the text before the first colon, or the whole name when it has no colon;
        // it is used in each child element name.
        string prefix = elementName.Split(new char[]{':'})[0];
        writer.brdo(elementName);
        WriteProperty(jml.Title, properties, writer, prefix);
        WriteProperty(jml.Width, properties, writer, prefix);
        WriteProperty(jml.Height, properties, writer, prefix);
        WriteProperty(jml.Text, properties, writer, prefix);
        WriteProperty(jml.Alignment, properties, writer, prefix);
        WriteProperty(jml.Style, properties, writer, prefix);
        WriteProperty(jml.Tier, properties, writer, prefix);
        WriteProperty(jml.Effect, properties, writer, prefix);
        WriteProperty(jml.Position, properties, writer, prefix);
        writer.brdp(elementName);
    }
    /// <summary>
    /// Skips properties with no value. Width and Height must be IntValue and the enum-valued keys
    /// must hold their matching enum types, or the casts throw; keys not listed write nothing.
    /// </summary>
    private static void WriteProperty(jml key, Properties properties, boq writer, string prefix) {
        object value = properties.ajus(key);
        if (value == null) {
            return;
        }
        switch (key) {
        default:
            return;
        case jml.Title:
            writer.eycm(string.Format(StringTable.cgza(1247591759), prefix), new object[]{StringTable.cgza(1247260259), value});
            return;
        case jml.Width:
            writer.eycm(string.Format(StringTable.cgza(1247591740), prefix), new object[]{StringTable.cgza(1247260259), ((IntValue)value).ctjo()});
            return;
        case jml.Height:
            writer.eycm(string.Format(StringTable.cgza(1247591724), prefix), new object[]{StringTable.cgza(1247260259), ((IntValue)value).ctjo()});
            return;
        case jml.Text:
            writer.eycm(string.Format(StringTable.cgza(1247591699), prefix), new object[]{StringTable.cgza(1247260259), value});
            return;
        case jml.Alignment:
            writer.eycm(string.Format(StringTable.cgza(1247591675), prefix), new object[]{StringTable.cgza(1247260259), ValueFactory.bvtj((nfw)value)});
            return;
        case jml.Style:
            writer.eycm(string.Format(StringTable.cgza(1247591669), prefix), new object[]{StringTable.cgza(1247260259), ValueFactory.bvtj((nlh)value)});
            return;
        case jml.Tier:
            writer.eycm(string.Format(StringTable.cgza(1247591640), prefix), new object[]{StringTable.cgza(1247260259), ValueFactory.bvtj((Tier)value)});
            return;
        case jml.Effect:
            writer.eycm(string.Format(StringTable.cgza(1247591630), prefix), new object[]{StringTable.cgza(1247260259), ValueFactory.bvtj((uhp)value)});
            return;
        case jml.Position:
            writer.eycm(string.Format(StringTable.cgza(1247591612), prefix), new object[]{StringTable.cgza(1247260259), ValueFactory.bvtj((nat)value)});
            return;
        }
    }
    /// <summary>
    /// Writes one separate element per entry, each holding two values; a null or empty array writes
    /// nothing.
    /// </summary>
    internal static void WriteEntries(string elementName, HeaderInfo[] entries, xmf context) {
        if (entries == null || entries.Length == 0) {
            return;
        }
        boq writer = context.fazw();
        foreach (HeaderInfo entry in entries) {
            writer.brdo(elementName);
            writer.eycp(StringTable.cgza(1247602404), entry.bvdw());
            writer.brdp(StringTable.cgza(1247260259), entry.bvdx());
            writer.brdp(elementName);
        }
    }
    /// <summary>
    /// Wraps all items in a single outer element that holds each item's name and index; nothing is
    /// written for null or empty input.
    /// </summary>
    internal static void WriteItems(NameIndexHolder[] items, xmf context) {
        if (items == null || items.Length == 0) {
            return;
        }
        boq writer = context.fazw();
        writer.brdo(StringTable.cgza(1247591588));
        foreach (NameIndexHolder item in items) {
            writer.eycm(StringTable.cgza(1247591563), new object[]{StringTable.cgza(1247136171), item.GetName(), StringTable.cgza(1247600055), item.GetIndex()});
        }
        writer.brdp(StringTable.cgza(1247591588));
    }
}
internal sealed class NamedNode : adi {
    public NamedNode(string name) : base(name) {
    }
}
/// <summary>
/// Rejects every name, cell and format.
/// </summary>
internal sealed class NeverMatchingFilter : bou {
    protected override bool TryMatch(string name, Cell2 cell, RunFormat format) {
        return false;
    }
}
/// <summary>
/// Decides whether bytes look like a real JPEG by walking marker segments up to the first 65498
/// marker and then checking the data that follows for sensible byte statistics.
/// </summary>
internal static class JpegDetector {
    /// <summary>
    /// Returns false for null, fewer than 4 bytes, a first value other than 65496, a bad segment
    /// length, a truncated stream, a 65497 marker before 65498, or any exception while reading.
    /// </summary>
    public static bool IsJpeg(byte[] data) {
        if (data == null || data.Length < 4) {
            return false;
        }
        BinaryDataReader reader;
        try {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data)) {
                reader = new BinaryDataReader(stream);
                if (reader.emrf() != 65496) {
                    return false;
                }
                while (!reader.emrb()) {
                    // Every segment must begin with a 255 byte; extra 255 fill bytes before the
                    // code are skipped.
                    if (reader.emri() != 255) {
                        return false;
                    }
                    ushort marker;
                    byte code = reader.emri();
                    while (code == 255) {
                        if (reader.emrb()) {
                            return false;
                        }
                        code = reader.emri();
                    }
                    marker = (ushort)(65280 | code);
                    if (marker == 65497) {
                        return false;
                    }
                    if (marker == 65498) {
                        return ScanEntropyData(reader);
                    }
                    // Markers 65488 to 65495 and 65281 have no length field; every other marker's
                    // length counts its own two bytes, so length - 2 bytes are skipped.
                    if (marker < 65488 || marker > 65495) {
                        if (marker != 65281) {
                            ushort length = reader.emrf();
                            if (length < 2) {
                                return false;
                            }
                            long next = stream.Position + (length - 2);
                            if (next > stream.Length) {
                                return false;
                            }
                            stream.Position = next;
                        }
                    }
                }
            }
        } catch {
            return false;
        }
        // Running out of data before a 65498 marker means no image data was found.
        return false;
    }
    /// <summary>
    /// Skips the 65498 segment header, then reads bytes until a 255 is followed by a code outside 0
    /// and 208 to 215. It accepts only when that code is 217, no run of zero bytes exceeds 128,
    /// and, above 1024 bytes, no single byte value exceeds 35 percent of all bytes.
    /// </summary>
    private static bool ScanEntropyData(BinaryDataReader reader) {
        int total, run, i;
        int[] histogram;
        int marker;
        System.IO.Stream stream = reader.fkqg;
        int longestRun, value, highest;
        ushort length = reader.emrf();
        if (length < 2) {
            return false;
        }
        long next = stream.Position + (length - 2);
        if (next > stream.Length) {
            return false;
        }
        stream.Position = next;
        run = 0;
        longestRun = 0;
        histogram = new int[256];
        total = 0;
        while (true) {
            if (reader.emrb()) {
                return false;
            }
            value = reader.emri();
            total++;
            histogram[value]++;
            // Only literal zero bytes extend a run; a 255 resets it, and the zero following a 255
            // is counted in the histogram but never added to the run.
            if (value == 0) {
                run++;
                if (run > longestRun) {
                    longestRun = run;
                }
            } else {
                run = 0;
            }
            if (value == 255) {
                if (reader.emrb()) {
                    return false;
                }
                marker = reader.emri();
                // The zero after 255 is counted as one more zero byte; codes 208 to 215 let the
                // scan continue.
                if (marker == 0) {
                    total++;
                    histogram[0]++;
                } else if (marker < 208 || marker > 215) {
                    break;
                }
            }
        }
        if (marker != 217) {
            return false;
        }
        if (longestRun > 128) {
            return false;
        }
        // Example: 2000 bytes of which the most common value occurs 800 times gives 0.4 > 0.35, so
        // the data is rejected; at 1024 bytes or fewer this test is skipped.
        if (total > 1024) {
            highest = 0;
            for (i = 0; i < 256; i++) {
                if (histogram[i] > highest) {
                    highest = histogram[i];
                }
            }
            if ((double)highest / (double)total > 0.35) {
                return false;
            }
        }
        return true;
    }
}
/// <summary>
/// Wraps a PrimaryValue so equality and hashing both go through it, which keeps Equals and
/// GetHashCode consistent.
/// </summary>
internal sealed class EquatableWrapper : System.IEquatable<EquatableWrapper> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly PrimaryValue wrapped;
    public EquatableWrapper(PrimaryValue value) {
        wrapped = value ?? throw new System.ArgumentNullException(StringTable.cgza(1246133900));
    }
    public EquatableWrapper(DistinguishedName name) {
        wrapped = new PrimaryValue(name);
    }
    /// <summary>
    /// Encodes the item, hashes the encoding with the algorithm named in the string table, and
    /// wraps the digest; any failure is rethrown as bkp with the original exception's text added to
    /// the message.
    /// </summary>
    public EquatableWrapper(ItemResult item) {
        try {
            byte[] encoded = RecordLoader.cqpz(item).dgyr().bixo();
            byte[] digest = ElementFactory.arub(StringTable.cgza(1247031032), encoded);
            wrapped = new PrimaryValue((Asn1Converter)new ByteSourceBase(digest));
        } catch (System.Exception ex) {
            string message = StringTable.cgza(1246132272);
            System.Exception inner = ex;
            string details;
            if (ex == null) {
                details = null;
            } else {
                details = inner.ToString();
            }
            throw new bkp(message + details, ex);
        }
    }
    public PrimaryValue GetWrapped() {
        return wrapped;
    }
    /// <summary>
    /// The same reference is equal; otherwise the wrapped value decides, and is given null when
    /// other is null.
    /// </summary>
    public bool Equals(EquatableWrapper other) {
        if ((object)this != (object)other) {
            return wrapped.Equals((object)(other != null ? other.wrapped : null));
        }
        return true;
    }
    public override bool Equals(object obj) {
        return Equals(obj as EquatableWrapper);
    }
    public override int GetHashCode() {
        return wrapped.GetHashCode();
    }
}
internal sealed class EmptyMarker2 {
}
/// <summary>
/// Matches a source whose name equals symbolName exactly and whose other part the scope accepts.
/// </summary>
internal sealed class ScopedNameMatcher : Predicate2 {
    private readonly aoa scope;
    private readonly string symbolName;
    internal ScopedNameMatcher(aoa scope, string symbolName) {
        this.scope = scope;
        this.symbolName = symbolName;
    }
    /// <summary>
    /// Every instance reports this same shared version value.
    /// </summary>
    private static readonly CriterionOperator DefaultVersion = new CriterionOperator(0, 0, 1);
    internal AndCriterion ParseReference(string text) {
        cbw item = ListItem.axsx(text);
        return new AndCriterion(this, item);
    }
    internal override bool Matches(AttributeSource source, LinkContext context) {
        return source.agtx() == symbolName && scope.aedr(source.agty());
    }
    internal override CriterionOperator Version() {
        return DefaultVersion;
    }
    /// <summary>
    /// The symbol name is encoded first and then combined with the scope's form.
    /// </summary>
    internal override string ComputeDisplayName() {
        string encoded = ColorEncoder.dcrc(symbolName);
        return scope.aedr(encoded, aoa.aedp.aeds());
    }
    internal aoa GetScope() {
        return scope;
    }
    internal string GetSymbolName() {
        return symbolName;
    }
    protected override string GetKey() {
        return symbolName;
    }
}
internal sealed partial class ElementSequence : Asn1Encodable {
    private readonly AlgorithmIdentifier[] elements;
    public ElementSequence(AlgorithmIdentifier element) {
        elements = new AlgorithmIdentifier[]{element ?? throw new System.ArgumentNullException(StringTable.cgza(1246090267))};
    }
    /// <summary>
    /// Throws when ArrayComparer.bxfw reports the array unusable; the array is copied so later
    /// changes by the caller do not reach this instance.
    /// </summary>
    public ElementSequence(AlgorithmIdentifier[] items) {
        object[] values = items;
        if (ArrayComparer.bxfw(values)) {
            throw new System.NullReferenceException(StringTable.cgza(1246090256));
        }
        elements = CopyElements(items);
    }
    /// <summary>
    /// Null gives null and an existing instance is returned as is; anything else is converted
    /// through Asn1Sequence.brye first.
    /// </summary>
    public static ElementSequence FromObject(object value) {
        if (value == null) {
            return null;
        }
        ElementSequence sequence = value as ElementSequence;
        if (sequence != null) {
            return sequence;
        }
        return new ElementSequence(Asn1Sequence.brye(value));
    }
    public static ElementSequence FromSource(Source2 source, bool explicitTag) {
        return new ElementSequence(Asn1Sequence.brye(source, explicitTag));
    }
    /// <summary>
    /// Unlike FromObject this throws on null, and returns null when brye gives no sequence.
    /// </summary>
    public static ElementSequence FromWrapper(Asn1Encodable value) {
        if (value == null) {
            throw new System.ArgumentNullException(StringTable.cgza(1246088162));
        }
        ElementSequence sequence = value as ElementSequence;
        if (sequence != null) {
            return sequence;
        }
        Asn1Sequence inner = Asn1Sequence.brye(value);
        if (inner != null) {
            return new ElementSequence(inner);
        }
        return null;
    }
    public static ElementSequence FromSourceWithFallback(Source2 source, bool explicitTag) {
        return new ElementSequence(Asn1Sequence.bryf(source, explicitTag));
    }
    public static ElementSequence FromRecord(AnchorInfo anchor, AlgorithmIdentifier2 algorithm) {
        return FromObject(AnchorInfo.dtxd(anchor, algorithm));
    }
    public int Count() {
        return elements.Length;
    }
    /// <summary>
    /// Returns a copy each time, so callers cannot change the stored array; the elements themselves
    /// are shared.
    /// </summary>
    public AlgorithmIdentifier[] GetElements() {
        return CopyElements(elements);
    }
    /// <summary>
    /// Encodes the elements, in stored order, as a DER sequence.
    /// </summary>
    public override Asn1Object ComputeHash() {
        Asn1Encodable[] items = elements;
        return DerSequence.ahnj(items);
    }
    public override string ToString() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(StringTable.cgza(1246088159));
        builder.AppendLine();
        foreach (AlgorithmIdentifier element in elements) {
            builder.Append(StringTable.cgza(1247374018)).Append(element).AppendLine();
        }
        return builder.ToString();
    }
    private static AlgorithmIdentifier[] CopyElements(AlgorithmIdentifier[] items) {
        return (AlgorithmIdentifier[])items.Clone();
    }
}
/// <summary>
/// Maps enum values to display text from the string table; any value not listed throws
/// ArgumentOutOfRangeException.
/// </summary>
internal static class EnumDescriptions {
    internal static string DescribeLevel(jmh level) {
        switch (level) {
        case jmh.Off:
            return StringTable.cgza(1247087901);
        case jmh.Low:
            return StringTable.cgza(1247087885);
        case jmh.Medium:
            return StringTable.cgza(1247087870);
        case jmh.Maximum:
            return StringTable.cgza(1247087854);
        case jmh.High:
            return StringTable.cgza(1247087832);
        default:
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247087817));
        }
    }
    internal static string DescribeAlgorithm(qqa algorithm) {
        switch (algorithm) {
        case qqa.Legacy:
            return StringTable.cgza(1247087814);
        case qqa.Default:
            return StringTable.cgza(1247087796);
        case qqa.Strict:
            return StringTable.cgza(1247087781);
        case qqa.Fast:
            return StringTable.cgza(1247087760);
        case qqa.Balanced:
            return StringTable.cgza(1247087749);
        case qqa.Custom:
            return StringTable.cgza(1247087732);
        default:
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247087710));
        }
    }
    internal static string DescribeStatus(cnv status) {
        switch (status) {
        case cnv.Ok:
            return StringTable.cgza(1247087691);
        case cnv.Unknown:
            return StringTable.cgza(1247087674);
        case cnv.Warning:
            return StringTable.cgza(1247087656);
        case cnv.Error:
            return StringTable.cgza(1247087635);
        case cnv.Fatal:
            return StringTable.cgza(1247087621);
        case cnv.Skipped:
            return StringTable.cgza(1247085546);
        default:
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247085534));
        }
    }
    internal static string DescribeCategory(li category) {
        switch (category) {
        case li.General:
            return StringTable.cgza(1247085515);
        case li.Custom:
            return StringTable.cgza(1247085504);
        case li.System:
            return StringTable.cgza(1247085502);
        case li.Special:
            return StringTable.cgza(1247085483);
        default:
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247085473));
        }
    }
    internal static string DescribeOrientation(rak orientation) {
        switch (orientation) {
        case rak.TopLeft:
            return StringTable.cgza(1247085470);
        case rak.TopRight:
            return StringTable.cgza(1247085451);
        case rak.BottomRight:
            return StringTable.cgza(1247085440);
        case rak.BottomLeft:
            return StringTable.cgza(1247085436);
        case rak.LeftTop:
            return StringTable.cgza(1247085416);
        case rak.RightTop:
            return StringTable.cgza(1247085412);
        case rak.RightBottom:
            return StringTable.cgza(1247085392);
        case rak.LeftBottom:
            return StringTable.cgza(1247085379);
        default:
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247085374));
        }
    }
}
/// <summary>
/// Tracks extents for a horizontal range starting at originY; most limits start at the sentinel
/// 1073741823 and only decrease through Math.Min, while maxEnd starts at 0 and only increases.
/// Offsets are stored relative to originY.
/// </summary>
internal sealed class AxisRangeState : adr {
    private int originY;
    private int scale;
    private int maxExtent;
    private int minSpan;
    private int minStart;
    private int minEnd;
    private int maxEnd;
    private bool hasSelection;
    private readonly Deferred<sfx> cells;
    private int startCount;
    private int endCount;
    /// <summary>
    /// The single initial range runs from bounds.X to bounds.Right.
    /// </summary>
    internal AxisRangeState(System.Drawing.Rectangle bounds, int scale) {
        abre(new System.Collections.Generic.List<pfd>(1));
        pfd range = new pfd(bounds.X, bounds.Right);
        abre().Add(range);
        SetOriginY(bounds.Y);
        SetScale(scale);
        abre(1073741823);
        cells = new Deferred<sfx>();
        SetMaxExtent(1073741823);
        SetMinSpan(1073741823);
        SetMinStart(1073741823);
        SetMinEnd(1073741823);
    }
    internal int OriginY() {
        return originY;
    }
    private void SetOriginY(int value) {
        originY = value;
    }
    internal int Scale() {
        return scale;
    }
    internal void SetScale(int value) {
        scale = value;
    }
    internal int MaxExtent() {
        return maxExtent;
    }
    private void SetMaxExtent(int value) {
        maxExtent = value;
    }
    internal int MinSpan() {
        return minSpan;
    }
    private void SetMinSpan(int value) {
        minSpan = value;
    }
    /// <summary>
    /// Nonpositive spans and spans larger than MaxExtent fall back to the sentinel. Example:
    /// MinSpan 40 with MaxExtent 30 gives 1073741823; MinSpan 20 with MaxExtent 30 gives 20.
    /// </summary>
    internal int GetEffectiveMinSpan() {
        if (0 >= MinSpan() || MinSpan() > MaxExtent()) {
            return 1073741823;
        }
        return MinSpan();
    }
    internal int MinStart() {
        return minStart;
    }
    private void SetMinStart(int value) {
        minStart = value;
    }
    internal int MinEnd() {
        return minEnd;
    }
    private void SetMinEnd(int value) {
        minEnd = value;
    }
    internal int MaxEnd() {
        return maxEnd;
    }
    private void SetMaxEnd(int value) {
        maxEnd = value;
    }
    internal bool HasSelection() {
        return hasSelection;
    }
    internal void SetHasSelectionFlag(bool value) {
        hasSelection = value;
    }
    internal Deferred<sfx> Cells() {
        return cells;
    }
    internal bool HasStartItems() {
        return StartCount() > 0;
    }
    internal int GetTotalCount() {
        return StartCount() + EndCount();
    }
    internal int StartCount() {
        return startCount;
    }
    private void SetStartCount(int value) {
        startCount = value;
    }
    internal int EndCount() {
        return endCount;
    }
    private void SetEndCount(int value) {
        endCount = value;
    }
    /// <summary>
    /// Applies only when the layout's cbst() check holds and the two polygons overlap, reading
    /// dguu() as the lower and dguw() as the upper edge; touching edges count as no overlap.
    /// </summary>
    internal void ApplySingleSpan(bsl layout, Polygon first, Polygon second) {
        if (!layout.allv().cbst()) {
            return;
        }
        if (first.dguw() <= second.dguu() || second.dguw() <= first.dguu()) {
            return;
        }
        int offset = first.dguu() - OriginY();
        SetMinSpan(System.Math.Min(MinSpan(), offset));
    }
    /// <summary>
    /// Counts the span on the start side or the end side. The start side lowers MaxExtent from the
    /// lowest edge of the spans and, for spans where dguy() is false, uses the highest edge as the
    /// end. The end side reads spans[0], so that array must not be empty there.
    /// </summary>
    internal void ApplySpanArray(bsl layout, Polygon span, Polygon[] spans) {
        int count;
        int end = span.dguw();
        int offset, start, finish;
        if (layout.allv().cbst()) {
            count = StartCount();
            SetStartCount(count + 1);
            int low, high;
            GetBounds(spans, out low, out high);
            if (!span.dguy()) {
                end = high;
            }
            offset = low - OriginY();
            SetMaxExtent(System.Math.Min(MaxExtent(), offset));
        } else {
            count = EndCount();
            SetEndCount(count + 1);
            start = spans[0].dguu() - OriginY();
            SetMinStart(System.Math.Min(MinStart(), start));
            finish = spans[0].dguw() - OriginY();
            SetMinEnd(System.Math.Min(MinEnd(), finish));
        }
        // The base limit is lowered with the absolute end position, not one relative to originY.
        abre(System.Math.Min(this.abrf(), end));
    }
    /// <summary>
    /// Cells at the relative low and high positions are created even when mark is false; only the
    /// flags depend on mark.
    /// </summary>
    internal void MarkCells(Polygon[] spans, bool mark) {
        int first, last;
        sfx startCell, endCell;
        int low, high;
        GetBounds(spans, out low, out high);
        first = low - OriginY();
        last = high - OriginY();
        startCell = GetOrCreateCell(first);
        endCell = GetOrCreateCell(last);
        if (mark) {
            startCell.dxej(true);
            endCell.dxek(true);
        }
    }
    /// <summary>
    /// An empty array yields originY for both bounds, that is relative offset 0.
    /// </summary>
    private void GetBounds(Polygon[] spans, out int low, out int high) {
        if (spans.Length == 0) {
            low = OriginY();
            high = OriginY();
            return;
        }
        low = spans[0].dguu();
        high = spans[0].dguw();
        for (int i = 1; i < spans.Length; i++) {
            Polygon span = spans[i];
            low = System.Math.Min(low, span.dguu());
            high = System.Math.Max(high, span.dguw());
        }
    }
    /// <summary>
    /// A missing cell comes back as null and is created and stored on first use.
    /// </summary>
    private sfx GetOrCreateCell(int index) {
        sfx cell = Cells()[index];
        if (cell == null) {
            cell = new sfx();
            Cells()[index] = cell;
        }
        return cell;
    }
    internal void UpdateMaxEnd(int position) {
        int offset = position - OriginY();
        SetMaxEnd(System.Math.Max(MaxEnd(), offset));
    }
    /// <summary>
    /// Lets the base react first, then recomputes originY from the new value.
    /// </summary>
    internal override void OnResized(int oldValue, int newValue) {
        base.OnResized(oldValue, newValue);
        SetOriginY(adr.abrf(OriginY(), newValue));
    }
}
/// <summary>
/// Looks up localized text from a lazily created ResourceManager, unless an AppContext switch asks
/// for raw keys and arguments instead.
/// </summary>
internal static class ResourceText2 {
    private static readonly bool useKeysOnly;
    private static System.Resources.ResourceManager resourceManager;
    static ResourceText2() {
        bool enabled;
        // An absent switch counts as off.
        useKeysOnly = System.AppContext.TryGetSwitch(StringTable.cgza(1246192632), out enabled) ? enabled : false;
    }
    private static bool UseKeysOnly() {
        return useKeysOnly;
    }
    /// <summary>
    /// In keys-only mode the key itself is returned; otherwise a missing resource gives null,
    /// including when the resource manifest is absent.
    /// </summary>
    internal static string GetString3(string key) {
        if (UseKeysOnly()) {
            return key;
        }
        string text = null;
        try {
            text = GetResourceManager().GetString(key);
        } catch (System.Resources.MissingManifestResourceException) {
        }
        return text;
    }
    internal static string GetStringOrDefault(string key, string defaultValue) {
        string text = GetString3(key);
        // Text equal to the key is treated as not found, so keys-only mode always returns
        // defaultValue.
        if (!(key == text) && text != null) {
            return text;
        }
        return defaultValue;
    }
    internal static string FormatValue(string format, object arg0) {
        // In keys-only mode the format and arguments are joined with a separator instead of
        // formatted, so no format error can occur.
        if (UseKeysOnly()) {
            return string.Join(StringTable.cgza(1247083913), new object[]{format, arg0});
        }
        return string.Format(format, arg0);
    }
    internal static string FormatValues(string format, object arg0, object arg1) {
        if (UseKeysOnly()) {
            return string.Join(StringTable.cgza(1247083913), new object[]{format, arg0, arg1});
        }
        return string.Format(format, arg0, arg1);
    }
    internal static string FormatThreeValues(string format, object arg0, object arg1, object arg2) {
        if (UseKeysOnly()) {
            return string.Join(StringTable.cgza(1247083913), new object[]{format, arg0, arg1, arg2});
        }
        return string.Format(format, arg0, arg1, arg2);
    }
    /// <summary>
    /// A null args array returns the format unchanged in both modes.
    /// </summary>
    internal static string FormatArgs(string format, object[] args) {
        if (args != null) {
            if (UseKeysOnly()) {
                return format + StringTable.cgza(1247083913) + string.Join(StringTable.cgza(1247083913), args);
            }
            return string.Format(format, args);
        }
        return format;
    }
    internal static string FormatWithProvider(System.IFormatProvider provider, string format, object arg0) {
        if (UseKeysOnly()) {
            return string.Join(StringTable.cgza(1247083913), new object[]{format, arg0});
        }
        return string.Format(provider, format, arg0);
    }
    internal static string FormatWithProvider2(System.IFormatProvider provider, string format, object arg0, object arg1) {
        if (UseKeysOnly()) {
            return string.Join(StringTable.cgza(1247083913), new object[]{format, arg0, arg1});
        }
        return string.Format(provider, format, arg0, arg1);
    }
    internal static string FormatWithProvider3(System.IFormatProvider provider, string format, object arg0, object arg1, object arg2) {
        if (UseKeysOnly()) {
            return string.Join(StringTable.cgza(1247083913), new object[]{format, arg0, arg1, arg2});
        }
        return string.Format(provider, format, arg0, arg1, arg2);
    }
    internal static string FormatWithProviderArgs(System.IFormatProvider provider, string format, object[] args) {
        if (args != null) {
            if (UseKeysOnly()) {
                return format + StringTable.cgza(1247083913) + string.Join(StringTable.cgza(1247083913), args);
            }
            return string.Format(provider, format, args);
        }
        return format;
    }
    /// <summary>
    /// Created on first use, based on the type brp.
    /// </summary>
    internal static System.Resources.ResourceManager GetResourceManager() {
        return resourceManager ?? (resourceManager = new System.Resources.ResourceManager(typeof(brp)));
    }
    internal static string GetStringResource1() {
        return GetString3(StringTable.cgza(1246192587));
    }
    internal static string GetStringResource2() {
        return GetString3(StringTable.cgza(1246192555));
    }
    internal static string GetStringResource3() {
        return GetString3(StringTable.cgza(1246192522));
    }
    internal static string GetStringResource4() {
        return GetString3(StringTable.cgza(1246192503));
    }
    internal static string GetStringResource5() {
        return GetString3(StringTable.cgza(1246192478));
    }
    internal static string GetStringResource6() {
        return GetString3(StringTable.cgza(1246192452));
    }
}
