/// <summary>
/// Holds the pieces of a raster-image codec. These are a store for text and date metadata, an array
/// tag of signed bytes that reads its payload either inline or through an offset, a strip decoder
/// that rebuilds interleaved pixel bytes from separately stored sample planes, and per-component
/// sampling and table records packed into nibbles. Smaller helpers cover a disposable byte-stream
/// base, encoding lookup and number parsing, a worker polling loop, an optional-value wrapper, a
/// rotation derived from two points and a byte-backed lookup table. The strip decoder keeps its
/// unpacker, resume row and restart flag in fields, so one region read can continue an unpacker
/// that an earlier read created. The other types share no state with each other in the code here.
/// </summary>
internal sealed class TextMetadata
{
    private string title;

    private string author;

    private string copyright;

    private string description;

    private string software;

    private string disclaimer;

    private string warning;

    private string source;

    private string comment;

    private string keywords;

    /// <summary>
    /// The three timestamps start at DateTime.MinValue, and their getters return that value until
    /// the matching setter runs.
    /// </summary>
    private System.DateTime creationTime = System.DateTime.MinValue;

    private System.DateTime modificationTime = System.DateTime.MinValue;

    private System.DateTime printTime = System.DateTime.MinValue;

    public TextMetadata()
    {
    }

    public string GetTitle()
    {
        return this.title;
    }

    public void SetTitle(string value)
    {
        this.title = value;
    }

    public string GetAuthor()
    {
        return this.author;
    }

    public void SetAuthor(string value)
    {
        this.author = value;
    }

    public string GetDescription()
    {
        return this.description;
    }

    public void SetDescription(string value)
    {
        this.description = value;
    }

    public string GetCopyright()
    {
        return this.copyright;
    }

    public void SetCopyright(string value)
    {
        this.copyright = value;
    }

    public string GetSoftware()
    {
        return this.software;
    }

    public void SetSoftware(string value)
    {
        this.software = value;
    }

    public string GetDisclaimer()
    {
        return this.disclaimer;
    }

    public void SetDisclaimer(string value)
    {
        this.disclaimer = value;
    }

    public string GetWarning()
    {
        return this.warning;
    }

    public void SetWarning(string value)
    {
        this.warning = value;
    }

    public string GetSource()
    {
        return this.source;
    }

    public void SetSource(string value)
    {
        this.source = value;
    }

    public string GetComment()
    {
        return this.comment;
    }

    public void SetComment(string value)
    {
        this.comment = value;
    }

    public string GetKeywords()
    {
        return this.keywords;
    }

    public void SetKeywords(string value)
    {
        this.keywords = value;
    }

    public System.DateTime GetCreationTime()
    {
        return this.creationTime;
    }

    public void SetCreationTime(System.DateTime value)
    {
        this.creationTime = value;
    }

    public System.DateTime GetModificationTime()
    {
        return this.modificationTime;
    }

    public void SetModificationTime(System.DateTime value)
    {
        this.modificationTime = value;
    }

    public System.DateTime GetPrintTime()
    {
        return this.printTime;
    }

    public void SetPrintTime(System.DateTime value)
    {
        this.printTime = value;
    }
}

/// <summary>
/// An array tag whose elements are signed bytes. The payload is stored inline when it fits in the
/// writer's or reader's inline size; otherwise it is reached through an offset.
/// </summary>
[CodecAttribute(MarkerKind.Class)]
internal sealed class SignedByteTag : ArrayGlyph
{
    private sbyte[] data;

    public SignedByteTag(TagId2 id)
        : base((ushort)id)
    {
    }

    [ConstructorAttribute]
    public SignedByteTag(ushort id)
        : base(id)
    {
    }

    [ExposedAttribute]
    public sbyte[] Data
    {
        get
        {
            return this.data;
        }

        set
        {
            this.data = value;
        }
    }

    public override System.Array Values
    {
        get
        {
            return this.Data;
        }
    }

    public override byte ElementSize
    {
        get
        {
            return 1;
        }
    }

    public override TagType TagType
    {
        get
        {
            return TagType.Sbyte;
        }
    }

    /// <summary>
    /// The setter accepts null or an sbyte array, and any other type raises ArgumentException. A
    /// null clears Data, because "as" yields null.
    /// </summary>
    public override object Value
    {
        get
        {
            return this.Data;
        }

        set
        {
            if (value != null && !(value is sbyte[])) {
                throw new System.ArgumentException(StringTable.Get(2013424305));
            }
            this.Data = value as sbyte[];
        }
    }

    public override long WriteValue(FieldWriterBase writer)
    {
        if (writer == null) {
            throw new System.ArgumentNullException(StringTable.Get(2013424260));
        }
        // The payload is written here only when DataSize exceeds the inline size. With ElementSize
        // 1 and an inline size of 4, five values are written and 5 is returned, while four values
        // write nothing and return 0.
        byte inlineSize = writer.GetInlineSize();
        ulong dataSize = this.DataSize;
        sbyte[] values = this.Data;
        if (dataSize > inlineSize) {
            writer.Write(values);
            return (long)this.DataSize;
        }
        return 0L;
    }

    protected override void ReadValue(BufferPool reader, long offset, long count)
    {
        long byteSize = Glyph.GetByteSize(count, (ulong)this.ElementSize);
        // A payload that fits inline is read from the entry position itself. A larger one is read
        // from the offset stored there.
        if (byteSize <= reader.GetInlineSize()) {
            this.Data = reader.ReadSBytes(offset, count);
            return;
        }
        long dataOffset = reader.ReadOffset(offset);
        // The offset is used only if the whole payload ends within the reader's length. Otherwise
        // Data keeps its previous value and nothing is thrown.
        if (dataOffset + byteSize <= reader.GetLength()) {
            this.Data = reader.ReadSBytes(dataOffset, count);
        }
    }

    protected override Glyph CreateInstance()
    {
        return new SignedByteTag(this.GetTagId());
    }

    /// <summary>
    /// Clones the array so the copy and the source do not share one buffer, then lets the base copy
    /// the remaining state.
    /// </summary>
    protected override void CopyTo(Glyph target)
    {
        ((SignedByteTag)target).Data = ArrayChunking.Clone(this.Data);
        base.CopyTo(target);
    }

    /// <summary>
    /// Writes the raw bytes followed by whatever padding Glyph.WritePadding derives from DataSize.
    /// </summary>
    protected override void WriteArrayData(FieldWriterBase writer)
    {
        writer.Write(this.Data);
        Glyph.WritePadding(writer, this.DataSize);
    }
}

/// <summary>
/// Decodes regions from strips that are stored one sample plane after another. Each plane is read
/// through its own SourceStream, and the planes are interleaved per pixel before the unpacker turns
/// the bytes into output.
/// </summary>
internal sealed class StripImageDecoder : RegionDecoderBase<DecoderStageBase>
{
    /// <summary>
    /// One stream per sample plane, each holding that plane's slice of strip offsets and byte
    /// counts.
    /// </summary>
    private readonly SourceStream[] planeStreams;

    /// <summary>
    /// Rows below this value are skipped after a recovered read error. They are drained through the
    /// existing unpacker instead of being read again.
    /// </summary>
    private int resumeRow;

    /// <summary>
    /// Set when the plane streams must seek again and a fresh unpacker must be built before the
    /// next read.
    /// </summary>
    private bool needsRestart;

    /// <summary>
    /// Expands subsampled chroma planes in the YCbCr path. It is rebuilt on every restart for the
    /// current strip's row count.
    /// </summary>
    private ImageBlockBase chromaBlock;

    /// <summary>
    /// Persists across loop passes and across calls. Its buffered length shows how much of the
    /// current strip has been consumed.
    /// </summary>
    private RowUnpacker unpacker;

    public StripImageDecoder(DecoderStageBase decoder, BufferPool pool, ComponentList components, IBufferEncoder encoder, BlockRegion region)
        : base(pool, components, encoder, decoder, region)
    {
        int planeCount = this.GetFormatInfo().SamplesPerPixel;
        ulong[] offsets = ((StreamFilter)decoder).Tags.GetULongArray(TagId2.StripOffsets);
        // The strip lists must divide evenly among the planes. For example, with 3 samples per
        // pixel, 12 offsets give 4 strips per plane, and plane 1 takes entries 4 to 7.
        int stripsPerPlane = offsets.Length / planeCount;
        if (offsets.Length % planeCount != 0) {
            throw new DecodeException(string.Format(StringTable.Get(2013283129), (object)offsets.Length, (object)((StreamFilter)decoder).Tags.GetIndex()));
        }
        ulong[] byteCounts = ((StreamFilter)decoder).Tags.GetULongArray(TagId2.StripByteCounts);
        if (byteCounts.Length % planeCount != 0) {
            throw new DecodeException(string.Format(StringTable.Get(2013283325), (object)byteCounts.Length, (object)((StreamFilter)decoder).Tags.GetIndex()));
        }
        this.planeStreams = new SourceStream[planeCount];
        for (int plane = 0; plane < planeCount; plane++) {
            offsets = new ulong[stripsPerPlane];
            byteCounts = new ulong[stripsPerPlane];
            // The tag arrays are fetched again on each pass because the locals were replaced with
            // per-plane buffers by the lines above.
            System.Array.Copy(((StreamFilter)decoder).Tags.GetULongArray(TagId2.StripOffsets), plane * stripsPerPlane, offsets, 0, stripsPerPlane);
            System.Array.Copy(((StreamFilter)decoder).Tags.GetULongArray(TagId2.StripByteCounts), plane * stripsPerPlane, byteCounts, 0, stripsPerPlane);
            this.planeStreams[plane] = new SourceStream(pool, ((StreamFilter)decoder).Tags, ((StreamFilter)decoder).Height, offsets, byteCounts, this.RowsPerStrip);
        }
    }

    /// <summary>
    /// Reads planar strips for the region, interleaves the planes and feeds each chunk to the
    /// unpacker. The same interleaved bytes are also copied raw into the result at a running
    /// offset.
    /// </summary>
    protected override byte[] ReadRegion(BlockRegion region)
    {
        // YCbCr data that is not JPEG-compressed takes a separate path, because its chroma planes
        // may be subsampled and need expanding.
        if (this.GetFormatInfo().Photometric == Photometric.Ycbcr && ((StreamFilter)this.Decoder).Compression != TiffCompression.Jpeg && ((StreamFilter)this.Decoder).Compression != TiffCompression.Ojpeg) {
            return this.ReadYCbCrRegion(region);
        }
        // Position counts the pixels of the region already produced, and the unpacker advances it
        // by ref.
        int total = region.GetWidth() * region.GetHeight();
        int planeCount = this.GetFormatInfo().SamplesPerPixel;
        int outputOffset = 0;
        int position = 0;
        // The interleave buffer holds one full strip; each plane buffer gets an equal share. With
        // 16 rows per strip, 300 bytes per row and 3 planes, that is 4800 bytes in total and 1600
        // per plane.
        int bufferSize = this.RowsPerStrip * this.BytesPerRow;
        byte[] interleaved = ComputeEngine.GetAllocator(AllocationMode.Standard).Allocate<byte>((long)bufferSize);
        byte[][] planeBuffers = new byte[planeCount][];
        for (int plane = 0; plane < planeCount; plane++) {
            planeBuffers[plane] = ComputeEngine.GetAllocator(AllocationMode.Standard).Allocate<byte>((long)(bufferSize / planeCount));
        }
        byte[] result = this.AllocateOutput(region);
        InterruptMonitor monitor = ImageMetadata.GetInterruptMonitor();
        // The interrupt monitor is checked on every pass, so a long read can be cancelled between
        // chunks.
        while (position < total) {
            if (monitor != null && monitor.IsInterrupted()) {
                throw new OperationInterruptedException(StringTable.Get(2013283155));
            }
            int buffered = 0;
            // Converts the pixel count into an image row. For example, 250 pixels into a region
            // 100 wide with top 40 gives row 42.
            int row = position / region.GetWidth() + region.GetTop();
            // Rows still before resumeRow are drained from the unpacker's buffer. If that does not
            // finish the region, a restart is requested.
            if (row < this.resumeRow) {
                if (this.unpacker != null) {
                    this.unpacker.Flush(total, ref position);
                    if (position == total) {
                        continue;
                    }
                }
                this.needsRestart = true;
            }
            else {
                bool finished = false;
                if (this.unpacker != null) {
                    buffered = this.unpacker.GetBufferedLength();
                    finished = this.unpacker.IsFinished();
                }
                bool restarted = false;
                // A restart happens when one was requested, or when the unpacker already buffers a
                // full chunk for every plane without being finished, which means the current strip
                // is used up. Before any unpacker exists, buffered stays 0 and finished stays
                // false.
                if (this.needsRestart || (buffered == this.PlaneChunkLength * planeCount && !finished)) {
                    restarted = true;
                    int startRow = this.planeStreams[0].SeekToRow(row);
                    this.unpacker = this.Decoder.CreateUnpacker(this.Pool, this.GetFormatInfo(), this.TargetRegion);
                    // The last strip may be short. For example, a height of 100, 16 rows per strip
                    // and a start row of 96 give 4 rows, so 300 bytes per row across 3 planes
                    // gives 400 bytes per plane.
                    this.PlaneChunkLength = System.Math.Min(((StreamFilter)this.Decoder).Height - startRow, this.RowsPerStrip) * this.BytesPerRow / planeCount;
                    this.unpacker.SetStartRow(startRow);
                    this.needsRestart = false;
                }
                this.unpacker.Flush(total, ref position);
                if (position < total) {
                    StripImageDecoder.StripSelector selector = new StripImageDecoder.StripSelector();
                    int[] readLengths = new int[planeCount];
                    ReadResult[] results = new ReadResult[planeCount];
                    // Bytes still needed from each plane for this strip, capped by the plane
                    // buffer. With a chunk length of 400, a buffer of 1600 and 300 bytes buffered
                    // across 3 planes, the result is min(100 + 1600, 400) - 100 = 300.
                    selector.ExpectedLength =
                        System.Math.Min(this.unpacker.GetBufferedLength() / planeCount + planeBuffers[0].Length, this.PlaneChunkLength) - this.unpacker.GetBufferedLength() / planeCount;
                    for (int plane = 0; plane < planeCount; plane++) {
                        if (restarted) {
                            this.planeStreams[plane].SeekToRow(row);
                        }
                        this.Decoder.SetSource(this.planeStreams[plane]);
                        results[plane] = this.Decoder.Read(planeBuffers[plane], selector.ExpectedLength);
                        readLengths[plane] = results[plane].BytesRead;
                    }
                    // The read is complete only if every plane returned exactly the expected
                    // length. Otherwise the target becomes the shortest short read, found by
                    // sorting the plane lengths that differ.
                    bool allComplete = System.Array.TrueForAll<int>(readLengths, new System.Predicate<int>(selector.MatchesExpected));
                    selector.TargetLength = selector.ExpectedLength;
                    int[] shortReads;
                    if (!allComplete) {
                        shortReads = System.Array.FindAll<int>(readLengths, new System.Predicate<int>(selector.DiffersFromExpected));
                        System.Array.Sort<int>(shortReads);
                        selector.TargetLength = shortReads[0];
                    }
                    // 16-bit samples are interleaved in two-byte pairs to keep each sample's bytes
                    // together. All other depths interleave one byte per plane, so three planes
                    // give R0 G0 B0 R1 G1 B1.
                    bool sixteenBit = true;
                    foreach (ushort bits in this.GetFormatInfo().BitsPerSample) {
                        if (bits != 16) {
                            sixteenBit = false;
                            break;
                        }
                    }
                    if (sixteenBit) {
                        int target = 0;
                        for (int index = 0; index < selector.TargetLength; index += 2) {
                            for (int plane = 0; plane < planeCount; plane++) {
                                interleaved[target++] = planeBuffers[plane][index];
                                interleaved[target++] = planeBuffers[plane][index + 1];
                            }
                        }
                    }
                    else {
                        int target = 0;
                        for (int index = 0; index < selector.TargetLength; index++) {
                            for (int plane = 0; plane < planeCount; plane++) {
                                interleaved[target++] = planeBuffers[plane][index];
                            }
                        }
                    }
                    int chunkLength = planeCount * selector.ExpectedLength;
                    // The chunk length always covers the full expected length for every plane,
                    // even when the target length was reduced.
                    this.unpacker.Process(interleaved, chunkLength, total, ref position);
                    IntArrayChunker.Copy<byte>(interleaved, 0L, result, outputOffset, chunkLength);
                    outputOffset += chunkLength;
                    if (!allComplete) {
                        // The failing plane is the first one whose read length equals the shortest
                        // short read.
                        int failedPlane = System.Array.FindIndex<int>(readLengths, new System.Predicate<int>(selector.MatchesTarget));
                        // With a recovery mode set, decoding resumes at the next valid row that
                        // the failing plane's stream reports. Without one, a DecodeException names
                        // the strip, the plane and the read position.
                        if (this.LoadOptions != null && this.LoadOptions.RecoveryMode != DataRecoveryMode.None) {
                            this.resumeRow = this.planeStreams[failedPlane].NextValidRow(row);
                            this.needsRestart = true;
                        }
                        else {
                            throw new DecodeException(string.Format(StringTable.Get(2013283251), (object)this.planeStreams[failedPlane].CurrentStrip(),
                                (object)failedPlane, (object)results[failedPlane].Position));
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Follows the same loop as ReadRegion, but the planes at index 1 and 2 are read at their
    /// subsampled length and expanded through chromaBlock before interleaving. It has no 16-bit
    /// pairing; one byte per plane is interleaved for each sample.
    /// </summary>
    private byte[] ReadYCbCrRegion(BlockRegion region)
    {
        int total = region.GetWidth() * region.GetHeight();
        int planeCount = this.GetFormatInfo().SamplesPerPixel;
        int position = 0;
        int bufferSize = this.RowsPerStrip * this.BytesPerRow;
        byte[] interleaved = ComputeEngine.GetAllocator(AllocationMode.Standard).Allocate<byte>((long)bufferSize);
        byte[][] planeBuffers = new byte[planeCount][];
        for (int plane = 0; plane < planeCount; plane++) {
            planeBuffers[plane] = ComputeEngine.GetAllocator(AllocationMode.Standard).Allocate<byte>((long)(bufferSize / planeCount));
        }
        byte[] result = this.AllocateOutput(region);
        int outputOffset = 0;
        InterruptMonitor monitor = ImageMetadata.GetInterruptMonitor();
        while (position < total) {
            if (monitor != null && monitor.IsInterrupted()) {
                throw new OperationInterruptedException(StringTable.Get(2013283155));
            }
            int buffered = 0;
            int row = position / region.GetWidth() + region.GetTop();
            if (row < this.resumeRow) {
                if (this.unpacker != null) {
                    this.unpacker.Flush(total, ref position);
                    if (position == total) {
                        continue;
                    }
                }
                this.needsRestart = true;
            }
            else {
                bool finished = false;
                if (this.unpacker != null) {
                    buffered = this.unpacker.GetBufferedLength();
                    finished = this.unpacker.IsFinished();
                }
                bool restarted = false;
                if (this.needsRestart || (buffered == this.PlaneChunkLength * planeCount && !finished)) {
                    restarted = true;
                    int startRow = this.planeStreams[0].SeekToRow(row);
                    this.unpacker = this.Decoder.CreateUnpacker(this.Pool, this.GetFormatInfo(), this.TargetRegion);
                    int stripRows = System.Math.Min(((StreamFilter)this.Decoder).Height - startRow, this.RowsPerStrip);
                    this.PlaneChunkLength = stripRows * this.BytesPerRow / planeCount;
                    this.unpacker.SetStartRow(startRow);
                    this.needsRestart = false;
                    // Built from the tags, the decoder's subsampling and this strip's row count,
                    // so the chroma sizes match the strip now being read.
                    this.chromaBlock = new ImageBlockBase(((StreamFilter)this.Decoder).Tags, ((StreamFilter)this.Decoder).Subsampling, stripRows);
                }
                this.unpacker.Flush(total, ref position);
                if (position < total) {
                    int[] readLengths = new int[planeCount];
                    int[] requestedLengths = new int[planeCount];
                    ReadResult[] results = new ReadResult[planeCount];
                    int expectedLength = System.Math.Min(this.unpacker.GetBufferedLength() / planeCount + planeBuffers[0].Length, this.PlaneChunkLength) - this.unpacker.GetBufferedLength() / planeCount;
                    for (int plane = 0; plane < planeCount; plane++) {
                        if (restarted) {
                            this.planeStreams[plane].SeekToRow(row);
                        }
                        this.Decoder.SetSource(this.planeStreams[plane]);
                        // Planes 1 and 2 request the subsampled chroma length; the other planes
                        // request the full expected length.
                        requestedLengths[plane] = plane == 1 || plane == 2 ?
                            this.chromaBlock.GetSubsampledLength() : expectedLength;
                        results[plane] = this.Decoder.Read(planeBuffers[plane], requestedLengths[plane]);
                        readLengths[plane] = results[plane].BytesRead;
                    }
                    bool allComplete = true;
                    int failedPlane = 0;
                    // The first plane whose read differs from its own request counts as the
                    // failure. That plane's read length then limits how many samples are
                    // interleaved.
                    for (int plane = 0; plane < planeCount; plane++) {
                        if (readLengths[plane] != requestedLengths[plane]) {
                            failedPlane = plane;
                            allComplete = false;
                            break;
                        }
                    }
                    int sampleCount = allComplete ? expectedLength : readLengths[failedPlane];
                    byte[][] expanded = new byte[planeCount][];
                    for (int plane = 0; plane < planeCount; plane++) {
                        // Chroma buffers are expanded to full resolution; the other planes are
                        // used as read.
                        expanded[plane] = plane == 1 || plane == 2 ? this.chromaBlock.Expand(planeBuffers[plane]) : planeBuffers[plane];
                    }
                    for (int index = 0; index < sampleCount; index++) {
                        for (int plane = 0; plane < planeCount; plane++) {
                            interleaved[(index * planeCount + plane)] = expanded[plane][index];
                        }
                    }
                    int chunkLength = planeCount * expectedLength;
                    this.unpacker.Process(interleaved, chunkLength, total, ref position);
                    IntArrayChunker.Copy<byte>(interleaved, 0L, result, outputOffset, chunkLength);
                    outputOffset += chunkLength;
                    if (!allComplete) {
                        int errorPlane = failedPlane;
                        if (this.LoadOptions != null && this.LoadOptions.RecoveryMode != DataRecoveryMode.None) {
                            this.resumeRow = this.planeStreams[errorPlane].NextValidRow(row);
                            this.needsRestart = true;
                        }
                        else {
                            throw new DecodeException(string.Format(StringTable.Get(2013283251), (object)this.planeStreams[errorPlane].CurrentStrip(),
                                (object)errorPlane, (object)results[errorPlane].Position));
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Holds the expected and target lengths so its methods can serve as the predicates that
    /// Array.TrueForAll, FindAll and FindIndex take.
    /// </summary>
    private sealed class StripSelector
    {
        public int ExpectedLength;

        public int TargetLength;

        public StripSelector()
        {
        }

        internal bool MatchesExpected(int length)
        {
            return length == this.ExpectedLength;
        }

        internal bool DiffersFromExpected(int length)
        {
            return !(length == this.ExpectedLength);
        }

        internal bool MatchesTarget(int length)
        {
            return length == this.TargetLength;
        }
    }
}

/// <summary>
/// Describes one image component with packed fields. SubsamplingByte keeps the horizontal factor in
/// its high nibble and the vertical factor in its low nibble, and tableSelector keeps the DC table
/// index high and the AC index low.
/// </summary>
internal sealed class SubsamplingInfo
{
    public int Width;

    public byte SubsamplingByte;

    private int tableSelector;

    private int blocksPerLine;

    private byte componentId;

    private int blocksPerColumn;

    private int dcPredictor;

    private int eobRun;

    private int scaledWidth;

    private int scaledHeight;

    private byte quantTableIndex;

    private int blockOffset;

    private int lineOffset;

    private int columnOffset;

    private IByteTransform transform;

    public SubsamplingInfo()
    {
    }

    /// <summary>
    /// Each setter preserves the other nibble of its packed field, so the order of these calls does
    /// not change the result.
    /// </summary>
    public SubsamplingInfo(byte id, byte horizontal, byte vertical, byte quantTable, byte dcTable, byte acTable)
    {
        this.SetComponentId(id);
        this.SetHorizontalFactor(horizontal);
        this.SetVerticalFactor(vertical);
        this.SetQuantTableIndex(quantTable);
        this.SetDcTableIndex(dcTable);
        this.SetAcTableIndex(acTable);
    }

    /// <summary>
    /// The low four bits of the selector; for example, a selector of 0x12 gives AC index 2.
    /// </summary>
    public byte GetAcTableIndex()
    {
        return (byte)(this.GetTableSelector() & 15);
    }

    /// <summary>
    /// Keeps the DC nibble. The value must fit in four bits because it is ORed in without a shift.
    /// </summary>
    public void SetAcTableIndex(byte value)
    {
        this.SetTableSelector((int)(byte)(this.GetTableSelector() & 240 | value));
    }

    public byte GetDcTableIndex()
    {
        return (byte)(this.GetTableSelector() >> 4);
    }

    /// <summary>
    /// Keeps the AC nibble and shifts the value into the high nibble. The result is cast to a byte,
    /// so bits above 8 are dropped.
    /// </summary>
    public void SetDcTableIndex(byte value)
    {
        this.SetTableSelector((int)(byte)(this.GetTableSelector() & 15 | value << 4));
    }

    public int GetTableSelector()
    {
        return this.tableSelector;
    }

    public void SetTableSelector(int value)
    {
        this.tableSelector = value;
    }

    public byte GetHorizontalFactor()
    {
        return (byte)(this.SubsamplingByte >> 4);
    }

    /// <summary>
    /// Horizontal 2 combined with vertical 1 gives a SubsamplingByte of 0x21, which is 33.
    /// </summary>
    public void SetHorizontalFactor(byte value)
    {
        this.SubsamplingByte = (byte)(this.SubsamplingByte & 15 | value << 4);
    }

    public int GetBlocksPerLine()
    {
        return this.blocksPerLine;
    }

    public void SetBlocksPerLine(int value)
    {
        this.blocksPerLine = value;
    }

    public byte GetComponentId()
    {
        return this.componentId;
    }

    public void SetComponentId(byte value)
    {
        this.componentId = value;
    }

    public int GetBlocksPerColumn()
    {
        return this.blocksPerColumn;
    }

    public void SetBlocksPerColumn(int value)
    {
        this.blocksPerColumn = value;
    }

    public int GetDcPredictor()
    {
        return this.dcPredictor;
    }

    public void SetDcPredictor(int value)
    {
        this.dcPredictor = value;
    }

    public int GetEobRun()
    {
        return this.eobRun;
    }

    public void SetEobRun(int value)
    {
        this.eobRun = value;
    }

    public int GetScaledWidth()
    {
        return this.scaledWidth;
    }

    public void SetScaledWidth(int value)
    {
        this.scaledWidth = value;
    }

    /// <summary>
    /// An alias of GetVerticalFactor that reads the same low nibble.
    /// </summary>
    public byte GetVerticalSampling()
    {
        return this.GetVerticalFactor();
    }

    public void SetVerticalSampling(byte value)
    {
        this.SetVerticalFactor(value);
    }

    public int GetScaledHeight()
    {
        return this.scaledHeight;
    }

    public void SetScaledHeight(int value)
    {
        this.scaledHeight = value;
    }

    public byte GetQuantTableIndex()
    {
        return this.quantTableIndex;
    }

    public void SetQuantTableIndex(byte value)
    {
        this.quantTableIndex = value;
    }

    public byte GetVerticalFactor()
    {
        return (byte)(this.SubsamplingByte & 15);
    }

    public void SetVerticalFactor(byte value)
    {
        this.SubsamplingByte = (byte)(this.SubsamplingByte & 240 | value);
    }

    public int GetBlockOffset()
    {
        return this.blockOffset;
    }

    public void SetBlockOffset(int value)
    {
        this.blockOffset = value;
    }

    public int GetLineOffset()
    {
        return this.lineOffset;
    }

    public void SetLineOffset(int value)
    {
        this.lineOffset = value;
    }

    public int GetColumnOffset()
    {
        return this.columnOffset;
    }

    public void SetColumnOffset(int value)
    {
        this.columnOffset = value;
    }

    public IByteTransform GetTransform()
    {
        return this.transform;
    }

    public void SetTransform(IByteTransform value)
    {
        this.transform = value;
    }

    /// <summary>
    /// Requires exactly two factors, which are truncated to bytes. Component 1 takes the given
    /// factors, quant table 0 and DC/AC tables 0. Components 2 and 3 are 1x1 with quant table 0, DC
    /// tables 1 and 2, and AC table 0.
    /// </summary>
    public static SubsamplingInfo[] CreateDefaults(ushort[] factors)
    {
        if (factors.Length != 2) {
            throw new System.ArgumentException(StringTable.Get(2013430025));
        }
        byte horizontal = (byte)factors[0];
        byte vertical = (byte)factors[1];
        return new SubsamplingInfo[] { new SubsamplingInfo((byte)1, horizontal, vertical, (byte)0, (byte)0, (byte)0), new SubsamplingInfo((byte)2, (byte)1, (byte)1, (byte)
            0, (byte)1, (byte)0), new SubsamplingInfo((byte)3, (byte)1, (byte)1, (byte)0, (byte)2, (byte)0) };
    }
}

internal abstract partial class ByteStream : System.IDisposable
{
    public abstract bool CanSeekStream();

    public abstract void SetLength(long length);

    public abstract long Seek(long offset, int origin);

    public abstract void SetPosition(long position);

    protected ByteStream()
    {
    }

    /// <summary>
    /// Dispose forwards here, so an override of Close also changes what Dispose does. The finalizer
    /// is suppressed after Dispose(true).
    /// </summary>
    public virtual void Close()
    {
        this.Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    public void Dispose()
    {
        this.Close();
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    /// <summary>
    /// Reads through a one-byte buffer and returns -1 when Read yields 0 bytes; otherwise it
    /// returns the byte as 0 to 255.
    /// </summary>
    public virtual int ReadByte()
    {
        byte[] buffer = new byte[1];
        if (this.Read(buffer, 0, 1) == 0) {
            return -1;
        }
        return buffer[0];
    }

    public virtual void WriteByte(byte value)
    {
        byte[] buffer = new byte[1];
        buffer[0] = value;
        this.Write(buffer, 0, 1);
    }
}

/// <summary>
/// Thin wrappers over Encoding.GetEncoding for lookup by name or by code page.
/// </summary>
internal static class EncodingLookup
{
    public static System.Text.Encoding GetEncoding(string name)
    {
        return System.Text.Encoding.GetEncoding(name);
    }

    public static System.Text.Encoding GetEncoding(int codePage)
    {
        return System.Text.Encoding.GetEncoding(codePage);
    }
}

internal sealed class NumberParser2
{
    public NumberParser2()
    {
    }

    /// <summary>
    /// A leading byte 45 ('-') counts only when a digit follows inside the array; a '-' at the end
    /// returns false. The index itself must be in range.
    /// </summary>
    public static bool IsNumberStart(byte[] data, int index)
    {
        if (data[index] == 45) {
            if (index + 1 <= data.Length - 1) {
                return NumberParser2.IsDigit(data[index + 1]);
            }
        }
        else {
            return NumberParser2.IsDigit(data[index]);
        }
        return false;
    }

    /// <summary>
    /// Replaces two separator strings with the invariant decimal separator so the text parses under
    /// InvariantCulture.
    /// </summary>
    public static string NormalizeSeparators(string text)
    {
        return text.Replace(StringTable.Get(2013324165), System.Globalization.CultureInfo.InvariantCulture.NumberFormat.
            NumberDecimalSeparator).Replace(StringTable.Get(2013338171), System.Globalization.CultureInfo.InvariantCulture.
            NumberFormat.NumberDecimalSeparator);
    }

    /// <summary>
    /// double.TryParse sets its out value to 0 on failure, so text that cannot be parsed returns 0,
    /// not the initial MinValue.
    /// </summary>
    public static double ParseDouble(string text)
    {
        double result = double.MinValue;
        double.TryParse(NumberParser2.NormalizeSeparators(text.ToString()), System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out result);
        return result;
    }

    /// <summary>
    /// Parses the byte as a one-character ASCII string with the current culture, which succeeds for
    /// the digits 0 to 9.
    /// </summary>
    private static bool IsDigit(byte value)
    {
        double parsed;
        return double.TryParse(System.Text.Encoding.ASCII.GetString(new byte[] { value }), out parsed);
    }
}

internal abstract class ResultBase : FileHeader3
{
    internal ResultBase()
    {
    }

    protected ResultBase(FileHeader3 source)
        : base(source)
    {
    }
}

/// <summary>
/// A Hashtable keyed by boxed ints. As with Hashtable, Add throws on a duplicate key and the
/// indexer returns null for a missing key.
/// </summary>
internal sealed class IndexedTable : System.Collections.Hashtable
{
    public IndexedTable()
    {
    }

    public void Add(int key, TableEntry value)
    {
        base.Add(key, value);
    }

    public TableEntry this[int key]
    {
        get
        {
            return (TableEntry)base[key];
        }
    }
}

[MarkerAttribute2]
internal static class ErrorLog
{
    [MarkerAttribute2]
    public static void TraceException(System.Exception exception)
    {
    }

    [MarkerAttribute2]
    public static void WarnException(System.Exception exception)
    {
    }

    /// <summary>
    /// Formats the exception with ToString and passes null when the exception is null.
    /// </summary>
    [MarkerAttribute2]
    public static void LogException(System.Exception exception)
    {
        ErrorLog.Write(exception != null ? exception.ToString() : null);
    }

    [MarkerAttribute2]
    public static void Write(string message)
    {
    }

    [MarkerAttribute2]
    public static void Write(object value)
    {
    }
}

/// <summary>
/// A worker that loops while its target is ready. It acknowledges pending work, and either
/// dispatches polled items or processes the next item.
/// </summary>
internal sealed class DirectoryScanner : WorkerBase
{
    public DirectoryScanner(int id, SourceStream source, IDimensionable target, ConfigBase config, BlockRegion region)
        : base(id, source, target, config, region)
    {
    }

    protected override void Run()
    {
        IDimensionable target = this.GetTarget();
        // The stopped and continuous flags are read once before the loop, so changes to them while
        // it runs are not seen.
        bool stopped = ((IWorkerState)this).IsStopped();
        bool continuous = this.IsContinuous();
        while (target.IsReady()) {
            if (target.HasPending()) {
                target.Acknowledge();
                this.ResetCycle();
            }
            // Polling happens only when the worker is continuous, the target is idle and the
            // worker was not stopped. A poll that did not complete is dispatched and skips
            // ProcessNext for that pass.
            if (!continuous || !target.IsIdle() ? false : !stopped) {
                PollResult poll = WorkerLoop.Poll(PollTimeout);
                if (!poll.Completed) {
                    this.Dispatch(poll.Value);
                    continue;
                }
            }
            this.ProcessNext();
        }
    }
}

/// <summary>
/// Holds either a path or a stream, depending on the constructor used; the other field stays null.
/// </summary>
internal sealed class ImageSource2
{
    private readonly string path;

    private readonly System.IO.Stream stream;

    public ImageSource2(string path)
    {
        this.path = path;
    }

    public ImageSource2(System.IO.Stream stream)
    {
        this.stream = stream;
    }

    public string Path()
    {
        return this.path;
    }

    public System.IO.Stream Stream()
    {
        return this.stream;
    }
}

internal sealed class GifFormatHandler : IPageProvider, IResultProvider
{
    /// <summary>
    /// Constructing the handler registers a key with a FrameOptions instance for the GIF format.
    /// </summary>
    internal GifFormatHandler()
    {
        KeyFactory.Register(StringTable.Get(2013319322), (ImageBase)new FrameOptions(), ImageFormat2.Gif);
    }

    public ImageFormat2 GetResult()
    {
        return ImageFormat2.Gif;
    }

    /// <summary>
    /// Ignores the image and decides by option type alone.
    /// </summary>
    public bool IsSupported(RasterImage2 image, ImageBase options)
    {
        return options is FrameOptions;
    }

    public Factory3 GetSegment()
    {
        return new GifExporterFactory();
    }
}

internal sealed class DecodeOptions2 : ColorSpaceOptions
{
    private readonly bool progressive;

    private readonly int quality;

    private readonly int smoothing;

    private readonly double scale;

    /// <summary>
    /// Stores immutable decode settings with defaults: not progressive, quality 8, smoothing 8 and
    /// scale 4.
    /// </summary>
    public DecodeOptions2(bool progressive = false, int quality = 8, int smoothing = 8, double scale = 4d)
    {
        this.progressive = progressive;
        this.quality = quality;
        this.smoothing = smoothing;
        this.scale = scale;
    }

    public bool IsProgressive()
    {
        return this.progressive;
    }

    public int GetQuality()
    {
        return this.quality;
    }

    public int GetSmoothing()
    {
        return this.smoothing;
    }

    public double GetScale()
    {
        return this.scale;
    }
}

internal sealed class ArcCalculator
{
    public ArcCalculator()
    {
    }

    /// <summary>
    /// Builds a rotation about origin that turns the x axis toward target. The reference point only
    /// needs to lie at a nonzero distance from origin. When target lies straight to the right of
    /// origin, or either distance is zero, a new untouched AffineValues is returned.
    /// </summary>
    public static AffineValues ComputeRotation(Dimensions2 origin, Dimensions2 target, Dimensions2 reference)
    {
        AffineValues result = new AffineValues();
        if (origin.GetX() < target.GetX() && origin.GetY() == target.GetY()) {
            return result;
        }
        double targetDistance = MathClamp.Distance(origin, target);
        double referenceDistance = MathClamp.Distance(origin, reference);
        if (!(targetDistance > 0d) || !(referenceDistance > 0d)) {
            return result;
        }
        // Asin gives angles from -90 to 90 degrees, so a target left of origin is mirrored with pi
        // minus the angle. For example, target (-3, 4) from (0, 0) gives asin(0.8) = 0.927, and pi
        // - 0.927 = 2.214 rad, which is about 126.87 degrees.
        double angle = System.Math.Asin((target.GetY() - origin.GetY()) / targetDistance);
        if (target.GetX() < origin.GetX()) {
            angle = 3.141592653589793 - angle;
        }
        result.RotateAt((float)MathClamp.ToDegrees(angle), PointConverter.ToPointF(origin));
        return result;
    }
}

/// <summary>
/// Wraps a struct together with a flag that says whether a value was ever set.
/// </summary>
internal sealed class OptionalValue<T> where
T : struct
{
    private T value;

    private bool hasValue;

    public OptionalValue()
    {
        this.hasValue = false;
    }

    public OptionalValue(T value)
    {
        this.SetValue(value);
    }

    /// <summary>
    /// Returns default(T) when no value was set; check HasValue to tell that apart from a stored
    /// default.
    /// </summary>
    public T GetValue()
    {
        return this.value;
    }

    public void SetValue(T value)
    {
        this.value = value;
        this.hasValue = true;
    }

    public bool HasValue()
    {
        return this.hasValue;
    }

    /// <summary>
    /// Converting back to T yields default(T) for an empty wrapper, just as GetValue does.
    /// </summary>
    public static implicit operator T(OptionalValue<T> optional)
    {
        return optional.GetValue();
    }

    public static implicit operator OptionalValue<T>(T value)
    {
        return new OptionalValue<T>(value);
    }

    public override string ToString()
    {
        return this.value.ToString();
    }
}

internal sealed class ByteBackedTable : LookupTableBase
{
    /// <summary>
    /// One byte of state per code, sized to the codes array.
    /// </summary>
    private readonly byte[] entries;

    public ByteBackedTable(ushort[] codes, double[] values)
        : base(codes, values)
    {
        this.entries = new byte[codes.Length];
    }

    /// <summary>
    /// Clears every entry before the base class resets its own state.
    /// </summary>
    public override void Reset()
    {
        for (int index = 0; index < this.entries.Length; index++) {
            this.entries[index] = 0;
        }
        base.Reset();
    }

    protected override int GetEntry(int index)
    {
        return this.entries[index];
    }

    protected override void SetEntry(int index, byte value)
    {
        this.entries[index] = value;
    }

    /// <summary>
    /// Passes offset by ref to a local copy, so the caller's offset is not advanced.
    /// </summary>
    public override void Decode(byte[] source, int offset, int length, int width)
    {
        this.DecodeRows(null, source, ref offset, length, width);
    }
}
