/*
 * Decodes a JPEG marker stream into per-component sample data for a requested band of MCU rows.
 * DecodeRegion takes the reader's lock, clears the caches, rewinds the stream and calls
 * DecodeMarkers. DecodeMarkers loads frame, table, restart and scan headers into the decode state;
 * after each SOS header, SetupScan lays out the MCU and the next loop pass runs DecodeScan.
 * DecodeScan picks one of four paths from the scan's component count and the progressive flag.
 * Baseline paths write blocks straight into componentData. Progressive paths carry coefficient
 * blocks between scans in per-component tables, share identical blocks through hash caches, and
 * write out an MCU row once every block of that row is stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.Multithreading;

internal sealed partial class JpegTileDecoder : RasterDataBase {
    /// <summary>
    /// Blocks stored in sparse packed form, keyed by coefficient hash. The cache is shared by all
    /// components and scans of one DecodeRegion call and is cleared when that call starts.
    /// </summary>
    private readonly Dictionary<long, short[]> packedBlocks = new Dictionary<long, short[]>();
    /// <summary>
    /// Blocks that TryPackSparse could not pack, stored with trailing zeros trimmed.
    /// DeduplicateBlock checks both dictionaries before adding, so a hash appears in at most one of
    /// them.
    /// </summary>
    private readonly Dictionary<long, short[]> trimmedBlocks = new Dictionary<long, short[]>();
    private readonly int[] blockBuffer = new int[64];
    /// <summary>
    /// True once an SOS header has been read and its entropy-coded data has not yet been decoded.
    /// DecodeMarkers uses it to choose between decoding the scan and reading the next marker.
    /// </summary>
    private bool scanPending = false;
    /// <summary>
    /// Per-component coefficient tables, indexed by frame component index (so at most 10
    /// components), for block rows inside the requested range. The tables persist across
    /// progressive scans, so each scan refines the coefficients of the previous ones. Table row 0
    /// is the range's first block row.
    /// </summary>
    private short[][][][] regionBlocks = new short[10][][][];
    /// <summary>
    /// Bits parallel to regionBlocks. A set bit means the stored block is sparse-packed and must be
    /// unpacked; a clear bit means it is a trimmed array and is copied.
    /// </summary>
    private BitArray[][] regionSparseFlags = new BitArray[10][];
    /// <summary>
    /// Per-component tables for block rows above and below the requested range. Every block of a
    /// scan is decoded in stream order, so these blocks are decoded and kept between scans too.
    /// Rows above the range come first, followed by rows below it.
    /// </summary>
    private short[][][][] outsideBlocks = new short[10][][][];
    private BitArray[][] outsideSparseFlags = new BitArray[10][];
    /// <summary>
    /// Entropy decoder for the current frame. InitializeDecoder replaces it, and SetupScan
    /// re-initializes it for each scan.
    /// </summary>
    private HuffmanDecoderBase blockDecoder;
    private JpegQuantTableLoader quantTableLoader;
    private long streamPosition;
    /// <summary>
    /// Guarded by locking the list itself in every method that touches it.
    /// </summary>
    private List<JpegTileLoader> listeners = new List<JpegTileLoader>();
    /// <summary>
    /// Bytes per padded output row: the image width rounded up to a whole MCU width, times
    /// GetSampleStride.
    /// </summary>
    private int rowStride = 0;
    /// <summary>
    /// Set after the first InitializeDecoder call has computed the geometry. Later SOF markers then
    /// neither replace the stored frame header nor recompute component sizes.
    /// </summary>
    private bool initialized = false;
    /// <summary>
    /// One sample buffer per frame component, in ComponentInfos order. The baseline paths write
    /// into it directly, so the caller must supply it through SetComponentData before a baseline
    /// scan is decoded.
    /// </summary>
    private byte[][] componentData;
    private int decodedMcuCount;
    /// <summary>
    /// Shared by all instances. InitializeDecoder installs the 8-bit table as the state's
    /// RangeLimitTable.
    /// </summary>
    private static LookupTable defaultRangeLimit = SampleRangeTables.CreateRangeTable8Bit();
    private static LookupTable alternateRangeLimit = SampleRangeTables.CreateRangeTable12Bit();
    public JpegTileDecoder() {
    }

    public byte[][] GetComponentData() {
        return this.componentData;
    }

    public void SetComponentData(byte[][] data) {
        this.componentData = data;
    }

    public HuffmanDecoderBase GetBlockDecoder() {
        return this.blockDecoder;
    }

    public void SetBlockDecoder(HuffmanDecoderBase decoder) {
        this.blockDecoder = decoder;
    }

    public long GetStreamPosition() {
        return this.streamPosition;
    }

    public void SetStreamPosition(long position) {
        this.streamPosition = position;
    }

    public int GetDecodedMcuCount() {
        return this.decodedMcuCount;
    }

    public void SetDecodedMcuCount(int count) {
        this.decodedMcuCount = count;
    }

    /// <summary>
    /// Single-component frames step by BytesPerSample; frames with any other component count step
    /// by 1.
    /// </summary>
    public int GetSampleStride() {
        JpegFrameHeader frame = this.CurrentFrame.JpegFrame;
        if (frame.ComponentInfos.Length != 1) {
            return 1;
        }
        return frame.BytesPerSample;
    }

    public static LookupTable GetDefaultRangeLimit() {
        return defaultRangeLimit;
    }

    public static LookupTable GetAlternateRangeLimit() {
        return alternateRangeLimit;
    }

    /// <summary>
    /// Collects DHT tables from a standalone marker stream. SOI has no length field, so it is
    /// skipped; EOI stops the scan. Any other segment is skipped by its two-byte length, which
    /// counts itself, hence length - 2.
    /// </summary>
    public static HuffmanTable[] ReadHuffmanTables(BigEndianStreamWriter stream) {
        JpegStreamReader reader = new JpegStreamReader(stream);
        List<HuffmanTable> tables = new List<HuffmanTable>();
        while (reader.HasMoreData()) {
            int value;
            reader.TryReadMarker(out value);
            // The marker value is cast through byte, so only its low eight bits select the marker.
            JpegMarker marker = (JpegMarker)(byte)value;
            if (marker == JpegMarker.DHT) {
                tables.AddRange(HuffmanTable.ReadTables(reader));
            }
            else {
                if (marker == JpegMarker.Soi) {
                    continue;
                }
                if (marker == JpegMarker.Eoi) {
                    break;
                }
                int length;
                reader.TryReadMarker(out length);
                reader.SkipBytes(length - 2);
            }
        }
        return tables.ToArray();
    }

    /// <summary>
    /// Works like ReadHuffmanTables but collects DQT tables instead, with the same skipping rules
    /// for other segments.
    /// </summary>
    public static JpegQuantTable[] ReadQuantizationTables(BigEndianStreamWriter stream) {
        JpegStreamReader reader = new JpegStreamReader(stream);
        List<JpegQuantTable> tables = new List<JpegQuantTable>();
        while (reader.HasMoreData()) {
            int value;
            reader.TryReadMarker(out value);
            JpegMarker marker = (JpegMarker)(byte)value;
            if (marker == JpegMarker.DQT) {
                tables.AddRange(JpegQuantTable.ReadTables(reader));
            }
            else {
                if (marker == JpegMarker.Soi) {
                    continue;
                }
                if (marker == JpegMarker.Eoi) {
                    break;
                }
                int length;
                reader.TryReadMarker(out length);
                reader.SkipBytes(length - 2);
            }
        }
        return tables.ToArray();
    }

    /// <summary>
    /// Adding a listener that is already registered does nothing, so each listener is notified once
    /// per event.
    /// </summary>
    public void AddListener(JpegTileLoader listener) {
        lock (this.listeners) {
            if (!this.listeners.Contains(listener)) {
                this.listeners.Add(listener);
            }
        }
    }

    public void RemoveListener(JpegTileLoader listener) {
        lock (this.listeners) {
            this.listeners.Remove(listener);
        }
    }

    /// <summary>
    /// Runs marker by marker until EOI. When decodeScans is false, it returns as soon as an SOS
    /// header is read and leaves scanPending set, so the scan data is the next thing in the stream.
    /// </summary>
    public void DecodeMarkers(JpegStreamReader reader, Rectangle region, int startRow, int endRow, int lastRow, bool decodeScans) {
        // Only a reader whose exact type is JpegStreamReader clears a pending scan. With a
        // subclass reader, a scan left pending by an earlier call with decodeScans false is
        // decoded first.
        if (reader.GetType() == typeof(JpegStreamReader)) {
            this.scanPending = false;
        }
        // Tables from JpegLoadOptions are installed before parsing, so tables in the stream with
        // the same key overwrite them.
        JpegDecodeState state = this.GetPalette();
        if (state.JpegLoadOptions != null) {
            if (state.JpegLoadOptions.GetHuffmanTables() != null) {
                foreach (HuffmanTable table in state.JpegLoadOptions.GetHuffmanTables()) {
                    state.EntropyTables[table.Header] = table;
                }
            }
            if (state.JpegLoadOptions.GetQuantizationTables() != null) {
                foreach (JpegQuantTable table in state.JpegLoadOptions.GetQuantizationTables()) {
                    state.QTables[table.PrecisionAndDestination] = table;
                }
            }
        }
        bool finished = false;
        // Each pass either decodes the pending scan or reads one marker. The loop ends only on
        // EOI, or by the early return described above.
        while (!finished) {
            if (this.scanPending) {
                if (decodeScans) {
                    foreach (ComponentInfo component in state.JpegFrame.ComponentInfos) {
                        component.DataPosition = 0;
                    }
                    this.DecodeScan(startRow, endRow, lastRow, region);
                    this.scanPending = false;
                    continue;
                }
                return;
            }
            JpegMarker marker = state.RawDataReader.ReadMarker(true);
            switch (marker) {
                case JpegMarker.SOF0:
                case JpegMarker.SOF1:
                case JpegMarker.SOF2: {
                    // Every SOF header is parsed so the reader moves past it, but only one read
                    // before initialization is stored. InitializeDecoder still runs each time and
                    // rebuilds the block decoder and the block tables.
                    JpegFrameHeader frame = JpegFrameHeader.ReadHeader(state.RawDataReader, (FrameType)marker);
                    if (!this.initialized) {
                        state.JpegFrame = frame;
                        state.IsProgressive = marker == JpegMarker.SOF2;
                    }
                    this.InitializeDecoder(state);
                    break;
                }
                case JpegMarker.DHT: {
                    foreach (HuffmanTable table in HuffmanTable.ReadTables(state.RawDataReader)) {
                        state.EntropyTables[table.Header] = table;
                    }
                    break;
                }
                case JpegMarker.SOS: {
                    state.JpegScan = JpegScan.ReadScanHeader(state.RawDataReader, state.JpegFrame);
                    // A scan counts as one of several when it covers fewer components than the
                    // frame, or when the frame is progressive. A three-component baseline image
                    // with a single scan of all three gives false.
                    state.HasMultipleScans = state.JpegScan.Components.Length < state.JpegFrame.ComponentInfos.Length ||
                                             state.IsProgressive;
                    this.SetupScan();
                    // The entropy-coded data follows the SOS header, so the next pass decodes it
                    // instead of reading a marker.
                    this.scanPending = true;
                    break;
                }
                case JpegMarker.DQT: {
                    foreach (JpegQuantTable table in JpegQuantTable.ReadTables(state.RawDataReader)) {
                        state.QTables[table.PrecisionAndDestination] = table;
                    }
                    break;
                }
                case JpegMarker.DNL: {
                    state.RawDataReader.SkipSegment();
                    break;
                }
                case JpegMarker.Eoi: {
                    finished = true;
                    // Listeners receive endRow, not the image's last row.
                    this.NotifyListenersEnd(endRow);
                    break;
                }
                case JpegMarker.DRI: {
                    UInt16Record restartInterval = UInt16Record.ReadFrom(state.RawDataReader);
                    // The restart interval read from the DRI segment is stored as RestartsNumber.
                    state.RestartsNumber = restartInterval.GetValue();
                    break;
                }
                default: {
                    // Every other marker, such as APPn or COM, has its segment skipped.
                    state.RawDataReader.SkipSegment(marker);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Installs the state and chooses the progressive or the Huffman baseline decoder from the
    /// frame. It also discards every per-component block table. Component geometry is computed only
    /// on the first call.
    /// </summary>
    public void InitializeDecoder(JpegDecodeState decodeState) {
        this.SetPalette(decodeState);
        JpegDecodeState state = this.GetPalette();
        JpegFrameHeader frame = state.JpegFrame;
        if (frame.IsProgressive) {
            this.SetBlockDecoder(new ProgressiveScanDecoder(state));
        }
        else {
            this.SetBlockDecoder(new HuffmanScanDecoder(state));
        }
        // New arrays replace the tables, so blocks decoded for an earlier frame are not reloaded
        // by the next progressive scan.
        this.regionBlocks = new short[10][][][];
        this.regionSparseFlags = new BitArray[10][];
        this.outsideBlocks = new short[10][][][];
        this.outsideSparseFlags = new BitArray[10][];
        this.quantTableLoader = new JpegQuantTableLoader(state);
        if (this.initialized) {
            return;
        }
        state.RangeLimitTable = GetDefaultRangeLimit();
        // Hmax and Vmax take the largest sampling factors, starting from whatever the frame header
        // already holds.
        foreach (ComponentInfo component in frame.ComponentInfos) {
            frame.Hmax = Math.Max(component.HorizontalSamplingFactor, frame.Hmax);
            frame.Vmax = Math.Max(component.VerticalSamplingFactor, frame.Vmax);
        }
        this.rowStride = IntMath.RoundUpToMultiple(frame.X, 8 * frame.Hmax) * this.GetSampleStride();
        foreach (ComponentInfo component in this.CurrentFrame.JpegFrame.ComponentInfos) {
            // Block counts scale the image size by the component's share of the maximum sampling
            // factor. For example, with width 100 and Hmax 2, a component with H 1 gets
            // ceil(100/16) = 7 block columns and one with H 2 gets ceil(200/16) = 13.
            component.WidthInBlocks = IntMath.CeilDivide(frame.X * component.HorizontalSamplingFactor, frame.Hmax * 8);
            component.HeightInBlocks = IntMath.CeilDivide(frame.Y * component.VerticalSamplingFactor, frame.Vmax * 8);
            // LastColWidth is the number of block columns used in the last MCU column, from 1 to
            // H; a remainder of 0 means the last MCU is full. For example, 13 blocks with H 2 give
            // 1, and 14 blocks give 2.
            int remainder = component.WidthInBlocks % component.HorizontalSamplingFactor;
            if (remainder == 0) {
                remainder = component.HorizontalSamplingFactor;
            }
            component.LastColWidth = remainder;
            // LastRowHeight applies the same rule vertically. DecodeSingleProgressive uses it to
            // count the blocks expected in the last MCU row.
            remainder = component.HeightInBlocks % component.VerticalSamplingFactor;
            if (remainder == 0) {
                remainder = component.VerticalSamplingFactor;
            }
            component.LastRowHeight = remainder;
            // Sample dimensions of the downsampled component plane. For example, width 100 with H
            // 1 and Hmax 2 gives 50.
            component.DownsampledWidth = IntMath.CeilDivide(frame.X * component.HorizontalSamplingFactor, this.CurrentFrame.JpegFrame.Hmax);
            component.DownsampledHeight = IntMath.CeilDivide(frame.Y * component.VerticalSamplingFactor, this.CurrentFrame.JpegFrame.Vmax);
        }
        // Each component's UpSampler comes from a map built over all components and the maximum
        // sampling factors.
        ComponentDecoderMap decoderMap = new ComponentDecoderMap(frame.ComponentInfos, frame.Hmax, this.CurrentFrame.JpegFrame.Vmax);
        foreach (ComponentInfo component in frame.ComponentInfos) {
            component.UpSampler = decoderMap.GetBlock(component);
        }
        this.initialized = true;
    }

    /// <summary>
    /// Builds the MCU layout for the scan just read. MCUMembership maps each block slot of an MCU
    /// to a frame component index. The block decoder is initialized only after the layout is in
    /// place.
    /// </summary>
    public void SetupScan() {
        if (this.GetPalette().JpegScan.Components.Length == 1) {
            // A non-interleaved scan uses a one-block MCU, so a row of MCUs is the component's
            // WidthInBlocks wide.
            int componentId = this.GetPalette().JpegScan.Components[0];
            int index = this.FindComponentIndex(componentId);
            ComponentInfo component = this.GetPalette().JpegFrame.ComponentInfos[index];
            component.MCUWidth = 1;
            component.MCUHeight = 1;
            component.MCUBlocks = 1;
            this.CurrentFrame.McusPerRow = component.WidthInBlocks;
            this.GetPalette().JpegScan.MCUMembership = new int[] { index };
            this.GetPalette().JpegScan.BlocksInMcu = 1;
        }
        else {
            // An interleaved MCU spans Hmax*8 pixels horizontally. Each component adds H*V
            // consecutive slots, in scan order.
            this.CurrentFrame.McusPerRow = IntMath.CeilDivide(this.CurrentFrame.JpegFrame.X, this.CurrentFrame.JpegFrame.Hmax * 8);
            this.CurrentFrame.JpegScan.BlocksInMcu = 0;
            for (int i = 0; i < this.GetPalette().JpegScan.Components.Length; i++) {
                int componentId = this.GetPalette().JpegScan.Components[i];
                int index = this.FindComponentIndex(componentId);
                ComponentInfo component = this.GetPalette().JpegFrame.ComponentInfos[index];
                component.MCUBlocks = component.HorizontalSamplingFactor * component.VerticalSamplingFactor;
                component.MCUWidth = component.HorizontalSamplingFactor;
                component.MCUHeight = component.VerticalSamplingFactor;
                int remaining = component.MCUBlocks;
                while (remaining-- > 0) {
                    int[] membership = this.GetPalette().JpegScan.MCUMembership;
                    JpegScan scan = this.GetPalette().JpegScan;
                    int position = scan.BlocksInMcu;
                    // MCUMembership must already exist with room for every slot. For example,
                    // sampling factors 2x2, 1x1 and 1x1 need 6 slots; any slot past the array's
                    // end throws.
                    if (membership == null || position < 0 || position >= membership.Length) {
                        throw new FrameworkException(string.Empty,
                            new ImageLoadException("Invalid number of blocks in MCU."));
                    }
                    scan.BlocksInMcu = position + 1;
                    membership[position] = index;
                }
            }
        }
        this.GetBlockDecoder().Initialize();
    }

    /// <summary>
    /// TotaliMCURows is ceil(Y / (Vmax*8)); for example, Y 100 with Vmax 2 gives 7. For an
    /// interleaved scan, one frame MCU row is one scan MCU row. For a single-component scan it
    /// spans V of that component's block rows.
    /// </summary>
    public void ComputeMcuRows() {
        this.GetPalette().TotaliMCURows = IntMath.CeilDivide(this.GetPalette().JpegFrame.Y, this.GetPalette().JpegFrame.Vmax * 8);
        if (this.CurrentFrame.JpegScan.Components.Length > 1) {
            this.CurrentFrame.MCURowsPeriMCURow = 1;
        }
        else {
            int index = this.CurrentFrame.JpegScan.MCUMembership[0];
            ComponentInfo component = this.CurrentFrame.JpegFrame.ComponentInfos[index];
            this.CurrentFrame.MCURowsPeriMCURow = component.VerticalSamplingFactor;
        }
    }

    /// <summary>
    /// Holds the reader's SyncRoot for the whole decode, so two region decodes sharing the reader
    /// do not interleave reads. It clears the hash caches and nulls every per-component table, so
    /// the progressive paths allocate tables sized for this row range. It then rewinds the stream
    /// and parses it from the start with scans enabled.
    /// </summary>
    public void DecodeRegion(int startRow, int endRow, int lastRow, Rectangle region) {
        lock (this.GetPalette().RawDataReader.SyncRoot) {
            this.packedBlocks.Clear();
            this.trimmedBlocks.Clear();
            for (int i = 0; i < 10; i++) {
                this.regionBlocks[i] = null;
                this.outsideBlocks[i] = null;
            }
            this.GetPalette().RawDataReader.Reset();
            this.DecodeMarkers(this.GetPalette().RawDataReader, region, startRow, endRow, lastRow, true);
        }
    }

    /// <summary>
    /// Calls each listener in registration order while holding the list lock.
    /// </summary>
    public void NotifyListenersRegion(int row, Rectangle region) {
        lock (this.listeners) {
            for (int i = 0; i < this.listeners.Count; i++) {
                this.listeners[i].NotifyTileReady(this, row, region);
            }
        }
    }

    public void NotifyListenersEnd(int row) {
        lock (this.listeners) {
            for (int i = 0; i < this.listeners.Count; i++) {
                this.listeners[i].FinishDecoding(this, row);
            }
        }
    }

    /// <summary>
    /// Linear search from a scan component id to its index in ComponentInfos. The first match wins,
    /// and an id with no match throws.
    /// </summary>
    private int FindComponentIndex(int componentId) {
        int result = 0;
        bool found = false;
        for (int i = 0; i < this.GetPalette().JpegFrame.ComponentInfos.Length; i++) {
            if (this.GetPalette().JpegFrame.ComponentInfos[i].Id == componentId) {
                result = i;
                found = true;
                break;
            }
        }
        if (!found) {
            throw new FrameworkException(string.Empty,
                new ImageLoadException(StringDecoder.DecodeString(312990817)));
        }
        return result;
    }

    /// <summary>
    /// Returns one shared stored array per coefficient hash. The first block with a given hash is
    /// packed sparse if TryPackSparse succeeds, or else trimmed. Later blocks with the same hash
    /// get that stored array, and sparse reports its form. Because many table cells can hold the
    /// same array, callers must not write into what it returns.
    /// </summary>
    private short[] DeduplicateBlock(short[] block, out bool sparse) {
        long hash = BlockHashing.ComputeHash(block);
        if (!this.packedBlocks.ContainsKey(hash) && !this.trimmedBlocks.ContainsKey(hash)) {
            short[] packed;
            if (!ArrayTrimmer.TryPackSparse(block, out packed)) {
                short[] trimmed = ArrayTrimmer.TrimTrailingZeros(block);
                this.trimmedBlocks.Add(hash, trimmed);
                sparse = false;
                return trimmed;
            }
            this.packedBlocks.Add(hash, packed);
            sparse = true;
            return packed;
        }
        short[] existing;
        if (this.packedBlocks.TryGetValue(hash, out existing)) {
            sparse = true;
            return existing;
        }
        sparse = false;
        return this.trimmedBlocks[hash];
    }

    /// <summary>
    /// Must be called with a scan pending. It computes the MCU row counts, then branches on
    /// component count and the progressive flag.
    /// </summary>
    private void DecodeScan(int startRow, int endRow, int lastRow, Rectangle region) {
        if (!this.scanPending) {
            throw new FrameworkException(string.Empty,
                new ImageLoadException(StringDecoder.DecodeString(312990779)));
        }
        this.ComputeMcuRows();
        if (this.CurrentFrame.JpegScan.Components.Length == 1) {
            if (this.GetPalette().JpegFrame.IsProgressive) {
                this.DecodeSingleProgressive(startRow, endRow, lastRow, region);
                return;
            }
            this.DecodeSingleBaseline(startRow, endRow, lastRow, region);
            return;
        }
        if (this.GetPalette().JpegFrame.IsProgressive) {
            this.DecodeInterleavedProgressive(startRow, endRow, lastRow, region);
            return;
        }
        this.DecodeInterleavedBaseline(startRow, endRow, lastRow, region);
    }

    /// <summary>
    /// Decodes one interleaved baseline scan MCU by MCU across the whole image. It writes only the
    /// blocks whose block row falls in the requested range.
    /// </summary>
    private void DecodeInterleavedBaseline(int startRow, int endRow, int lastRow, Rectangle region) {
        ComponentInfo[] components = this.CurrentFrame.JpegFrame.ComponentInfos;
        int[] scanComponents = this.CurrentFrame.JpegScan.Components;
        int componentCount = scanComponents.Length;
        int[] componentIndices = new int[componentCount];
        int[] firstBlockRows = new int[componentCount];
        int[] lastBlockRows = new int[componentCount];
        int mcuRowsPerRow = this.CurrentFrame.MCURowsPeriMCURow;
        int totalMcuRows = this.CurrentFrame.TotaliMCURows;
        int mcusPerRow = this.CurrentFrame.McusPerRow;
        for (int i = 0; i < componentCount; i++) {
            int index = this.FindComponentIndex(scanComponents[i]);
            componentIndices[i] = index;
            ComponentInfo component = components[index];
            // The range in component block rows covers whole MCU rows. For example, startRow 2,
            // endRow 3 and V 2 give block rows 4 through 7.
            firstBlockRows[i] = startRow * component.VerticalSamplingFactor;
            lastBlockRows[i] = (endRow + 1) * component.VerticalSamplingFactor - 1;
        }
        // One 64-coefficient buffer per slot, in MCUMembership order.
        short[][] blocks = new short[this.CurrentFrame.JpegScan.BlocksInMcu][];
        for (int i = 0; i < blocks.Length; i++) {
            blocks[i] = new short[64];
        }
        int bitsPerSample = this.CurrentFrame.JpegFrame.BitsPerSample;
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        int decodedBlocks = -1;
        for (int mcuRow = 0; mcuRow < totalMcuRows; mcuRow++) {
            // Interruption is checked once per MCU row.
            if (monitor != null && monitor.IsInterrupted) {
                throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
            }
            for (int mcuCol = 0; mcuCol < mcusPerRow; mcuCol++) {
                // After the first MCU, the slots the decoder filled get fresh zeroed arrays, so
                // every MCU starts from zero coefficients.
                if (decodedBlocks > 0) {
                    for (int i = 0; i < decodedBlocks; i++) {
                        blocks[i] = new short[64];
                    }
                }
                decodedBlocks = this.blockDecoder.DecodeBlock(blocks);
                // A return of -1 from DecodeBlock ends the scan without touching later MCUs.
                if (decodedBlocks == -1) {
                    return;
                }
                int blockIndex = 0;
                for (int i = 0; i < componentCount; i++) {
                    int index = componentIndices[i];
                    ComponentInfo component = components[index];
                    byte[] data = this.GetComponentData()[index];
                    int firstRow = firstBlockRows[i];
                    int lastRowInRange = lastBlockRows[i];
                    int mcuHeight = component.MCUHeight;
                    int mcuWidth = component.MCUWidth;
                    int firstCol = mcuCol * mcuWidth;
                    // First block row of this MCU for the component. MCURowsPeriMCURow is 1 here,
                    // so this is mcuRow*V.
                    int blockRow = mcuRow * mcuRowsPerRow * mcuHeight;
                    for (int y = 0; y < mcuHeight; y++) {
                        int blockCol = firstCol;
                        for (int x = 0; x < mcuWidth; x++) {
                            // Out-of-range blocks still advance blockIndex, so later slots stay
                            // matched to their components.
                            if (blockRow < firstRow || blockRow > lastRowInRange) {
                                blockIndex++;
                            }
                            else {
                                short[] block = blocks[blockIndex++];
                                if (bitsPerSample == 8) {
                                    this.OutputBlock8Bit(block, blockRow, blockCol, firstRow, component, data);
                                }
                                else if (bitsPerSample == 12) {
                                    this.OutputBlock12Bit(block, blockRow, blockCol, firstRow, component, data);
                                }
                                else {
                                    throw new NotSupportedException(StringDecoder.DecodeString(312991722));
                                }
                                blockCol++;
                            }
                        }
                        blockRow++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// For each MCU, it loads every slot with the coefficients earlier scans stored for that block,
    /// then lets the decoder refine them in place. It shares each result through DeduplicateBlock
    /// and stores it back. In-range blocks count toward their MCU row, and a row is written out
    /// once every block of the scan's components in that row has been stored.
    /// </summary>
    private unsafe void DecodeInterleavedProgressive(int startRow, int endRow, int lastRow, Rectangle region) {
        int componentCount = this.GetPalette().JpegScan.Components.Length;
        int[] componentIndices = new int[componentCount];
        int[] firstBlockRows = new int[componentCount];
        int[] lastBlockRows = new int[componentCount];
        int[] lastRowsBefore = new int[componentCount];
        int[] outsideBaseRows = new int[componentCount];
        int[] firstRowsAfter = new int[componentCount];
        // Number of MCU rows in the requested range, with endRow inclusive.
        int regionMcuRows = endRow - startRow + 1;
        long blocksPerMcuRow = 0L;
        long[] completedBlocks = new long[regionMcuRows];
        for (int i = 0; i < componentCount; i++) {
            int index = this.FindComponentIndex(this.GetPalette().JpegScan.Components[i]);
            componentIndices[i] = index;
            ComponentInfo component = this.CurrentFrame.JpegFrame.ComponentInfos[index];
            short[][][] regionTable = this.regionBlocks[index];
            BitArray[] regionFlags = this.regionSparseFlags[index];
            if (regionTable == null) {
                // Tables are created on the first scan that touches a component and reused by
                // later scans in the same DecodeRegion call. The region table has V*regionMcuRows
                // rows and H*McusPerRow columns.
                JaggedArrayHelper.CreateTables(component.VerticalSamplingFactor * regionMcuRows, component.HorizontalSamplingFactor * this.CurrentFrame.McusPerRow, out regionTable, out regionFlags);
                this.regionBlocks[index] = regionTable;
                this.regionSparseFlags[index] = regionFlags;
            }
            short[][][] outsideTable = this.outsideBlocks[index];
            BitArray[] outsideFlags = this.outsideSparseFlags[index];
            if (outsideTable == null) {
                // The outside table holds the block rows of all MCU rows not in the range.
                JaggedArrayHelper.CreateTables(component.VerticalSamplingFactor * (this.CurrentFrame.TotaliMCURows - regionMcuRows), component.HorizontalSamplingFactor * this.CurrentFrame.McusPerRow, out outsideTable, out outsideFlags);
                this.outsideBlocks[index] = outsideTable;
                this.outsideSparseFlags[index] = outsideFlags;
            }
            // Blocks needed to complete one MCU row: the sum of H*V*McusPerRow over the scan's
            // components. For example, 2x2, 1x1 and 1x1 with 10 MCUs per row give 40 + 10 + 10 =
            // 60.
            blocksPerMcuRow += component.VerticalSamplingFactor * component.HorizontalSamplingFactor * this.CurrentFrame.McusPerRow;
            int verticalFactor = component.VerticalSamplingFactor;
            firstBlockRows[i] = startRow * component.VerticalSamplingFactor;
            lastBlockRows[i] = endRow * component.VerticalSamplingFactor + verticalFactor - 1;
            // lastRowsBefore is the last block row above the range, or 0 when the range starts at
            // the top. firstRowsAfter is the first block row below the range, unless the range
            // already ends at lastRow's final block row.
            lastRowsBefore[i] = firstBlockRows[i] > 0 ? firstBlockRows[i] - 1 : firstBlockRows[i];
            firstRowsAfter[i] = lastBlockRows[i] < lastRow * component.VerticalSamplingFactor + verticalFactor - 1 ? lastBlockRows[i] + 1 : lastBlockRows[i];
        }
        short[][] blocks = new short[this.CurrentFrame.JpegScan.BlocksInMcu][];
        for (int i = 0; i < blocks.Length; i++) {
            blocks[i] = new short[64];
        }
        int bitsPerSample = this.CurrentFrame.JpegFrame.BitsPerSample;
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
        int decodedBlocks = -1;
        for (int mcuRow = 0; mcuRow < this.CurrentFrame.TotaliMCURows; mcuRow++) {
            if (monitor != null && monitor.IsInterrupted) {
                throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
            }
            for (int mcuCol = 0; mcuCol < this.CurrentFrame.McusPerRow; mcuCol++) {
                if (decodedBlocks > 0) {
                    for (int i = 0; i < decodedBlocks; i++) {
                        blocks[i] = new short[64];
                    }
                }
                int blockIndex = 0;
                for (int i = 0; i < componentIndices.Length; i++) {
                    int index = componentIndices[i];
                    ComponentInfo component = this.CurrentFrame.JpegFrame.ComponentInfos[index];
                    short[][][] regionTable = this.regionBlocks[index];
                    BitArray[] regionFlags = this.regionSparseFlags[index];
                    short[][][] outsideTable = this.outsideBlocks[index];
                    BitArray[] outsideFlags = this.outsideSparseFlags[index];
                    int mcuHeight = component.MCUHeight;
                    int mcuWidth = component.MCUWidth;
                    int firstRow = firstBlockRows[i];
                    int lastRowInRange = lastBlockRows[i];
                    int firstCol = mcuCol * mcuWidth;
                    int blockRow = mcuRow * this.CurrentFrame.MCURowsPeriMCURow * mcuHeight;
                    for (int y = 0; y < mcuHeight; y++) {
                        int blockCol = firstCol;
                        for (int x = 0; x < mcuWidth; x++) {
                            // The slot's array is pinned so UnpackSparse and CopyTo can write
                            // through a pointer. A null stored entry leaves the fresh zeroed array
                            // in place.
                            fixed (short* target = blocks[blockIndex++]) {
                                if (blockRow < firstRow || blockRow > lastRowInRange) {
                                    // Outside rows above the range keep their own index. Rows
                                    // below it are shifted up to follow them. For example, with
                                    // the range at block rows 4 through 7, block row 2 maps to
                                    // outside row 2, and block rows 8 and 9 map to outside rows 4
                                    // and 5.
                                    int baseRow = blockRow <= lastRowsBefore[i] ? outsideBaseRows[i] : firstRowsAfter[i];
                                    int outsideRow = blockRow <= lastRowsBefore[i] ? blockRow - baseRow : blockRow - baseRow + firstBlockRows[i];
                                    short[] stored = outsideTable[outsideRow][blockCol];
                                    if (stored != null) {
                                        if (outsideFlags[outsideRow][blockCol]) {
                                            ArrayTrimmer.UnpackSparse(stored, target);
                                        }
                                        else {
                                            ArrayTrimmer.CopyTo(stored, 64, target);
                                        }
                                    }
                                }
                                else {
                                    short[] stored = regionTable[blockRow - firstRow][blockCol];
                                    if (stored != null) {
                                        if (regionFlags[blockRow - firstRow][blockCol]) {
                                            ArrayTrimmer.UnpackSparse(stored, target);
                                        }
                                        else {
                                            ArrayTrimmer.CopyTo(stored, 64, target);
                                        }
                                    }
                                }
                            }
                            blockCol++;
                        }
                        blockRow++;
                    }
                }
                // The whole MCU is decoded in one call, after all its slots are loaded.
                if (this.blockDecoder.DecodeBlock(blocks) == -1) {
                    return;
                }
                // Records how many slots were used, so the next MCU gives exactly that many slots
                // new arrays.
                decodedBlocks = blockIndex;
                blockIndex = 0;
                for (int i = 0; i < componentIndices.Length; i++) {
                    int index = componentIndices[i];
                    ComponentInfo component = this.CurrentFrame.JpegFrame.ComponentInfos[index];
                    short[][][] regionTable = this.regionBlocks[index];
                    BitArray[] regionFlags = this.regionSparseFlags[index];
                    short[][][] outsideTable = this.outsideBlocks[index];
                    BitArray[] outsideFlags = this.outsideSparseFlags[index];
                    int mcuHeight = component.MCUHeight;
                    int mcuWidth = component.MCUWidth;
                    int firstRow = firstBlockRows[i];
                    int lastRowInRange = lastBlockRows[i];
                    int firstCol = mcuCol * mcuWidth;
                    int blockRow = mcuRow * this.CurrentFrame.MCURowsPeriMCURow * mcuHeight;
                    for (int y = 0; y < mcuHeight; y++) {
                        int blockCol = firstCol;
                        for (int x = 0; x < mcuWidth; x++) {
                            short[] block = blocks[blockIndex++];
                            bool sparse;
                            // Storing the shared copy lets identical blocks across the image
                            // occupy a single array.
                            short[] stored = this.DeduplicateBlock(block, out sparse);
                            if (blockRow < firstRow || blockRow > lastRowInRange) {
                                int baseRow = blockRow <= lastRowsBefore[i] ? outsideBaseRows[i] : firstRowsAfter[i];
                                int outsideRow = blockRow <= lastRowsBefore[i] ? blockRow - baseRow : blockRow - baseRow + firstBlockRows[i];
                                outsideTable[outsideRow][blockCol] = stored;
                                outsideFlags[outsideRow][blockCol] = sparse;
                            }
                            else {
                                regionTable[blockRow - firstRow][blockCol] = stored;
                                regionFlags[blockRow - firstRow][blockCol] = sparse;
                                // Index of the block's MCU row within the range. Each scan call
                                // uses a new completedBlocks array, so the counts never carry over
                                // between scans.
                                int regionMcuRow = (blockRow - firstRow) / component.VerticalSamplingFactor;
                                completedBlocks[regionMcuRow]++;
                                // A row is written only when its count reaches blocksPerMcuRow,
                                // which is 60 in the earlier example.
                                if (completedBlocks[regionMcuRow] >= blocksPerMcuRow) {
                                    int mcuRowIndex = blockRow / component.VerticalSamplingFactor;
                                    int mcuRowHeight = 8 * this.GetPalette().JpegFrame.Vmax;
                                    int regionFirstMcuRow = region.Y / mcuRowHeight;
                                    // The output rectangle is clipped to region.Y in the region's
                                    // first MCU row and to region.Bottom when the row equals
                                    // lastRow. For example, with Vmax 2 (16-pixel rows), region.Y
                                    // 20, Bottom 50 and lastRow 3: row 1 becomes top 20 and height
                                    // 12, row 2 top 32 and height 16, and row 3 top 48 and height
                                    // 2.
                                    int top = mcuRowIndex == regionFirstMcuRow ? region.Y : mcuRowIndex * mcuRowHeight;
                                    int height = mcuRowHeight;
                                    if (mcuRowIndex == lastRow) {
                                        if (mcuRowIndex == regionFirstMcuRow) {
                                            height = region.Bottom - region.Y;
                                        }
                                        else {
                                            height = region.Bottom - mcuRowIndex * mcuRowHeight;
                                        }
                                    }
                                    else if (mcuRowIndex == regionFirstMcuRow) {
                                        height = (mcuRowIndex + 1) * mcuRowHeight - region.Y;
                                    }
                                    Rectangle rowRect = new Rectangle(region.X, top, region.Width, height);
                                    if (bitsPerSample == 8) {
                                        this.OutputRows8Bit(firstBlockRows, mcuRowIndex, rowRect);
                                    }
                                    else if (bitsPerSample == 12) {
                                        this.OutputRows12Bit(firstBlockRows, mcuRowIndex, rowRect);
                                    }
                                    else {
                                        throw new NotSupportedException(StringDecoder.DecodeString(312991722));
                                    }
                                }
                            }
                            blockCol++;
                        }
                        blockRow++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Decodes a non-interleaved baseline scan one block at a time, in raster order over the
    /// component's blocks. Only block rows from startRow*V through endRow*V + V - 1 are written;
    /// for example, startRow 1, endRow 2 and V 2 give rows 2 through 5.
    /// </summary>
    private void DecodeSingleBaseline(int startRow, int endRow, int lastRow, Rectangle region) {
        int index = this.CurrentFrame.JpegScan.MCUMembership[0];
        ComponentInfo component = this.CurrentFrame.JpegFrame.ComponentInfos[index];
        byte[] data = this.GetComponentData()[index];
        int verticalFactor = component.VerticalSamplingFactor;
        int firstRow = startRow * component.VerticalSamplingFactor;
        int lastRowInRange = endRow * component.VerticalSamplingFactor + verticalFactor - 1;
        int bitsPerSample = this.CurrentFrame.JpegFrame.BitsPerSample;
        short[][] blocks = new short[1][];
        int heightInBlocks = component.HeightInBlocks;
        int widthInBlocks = component.WidthInBlocks;
        short[] block = new short[64];
        blocks[0] = block;
        for (int blockRow = 0; blockRow < heightInBlocks; blockRow++) {
            for (int blockCol = 0; blockCol < widthInBlocks; blockCol++) {
                // The same buffer is reused, so it is zeroed before each decode.
                Array.Clear(block, 0, block.Length);
                this.blockDecoder.DecodeBlock(blocks);
                if (blockRow >= firstRow && blockRow <= lastRowInRange) {
                    if (bitsPerSample == 8) {
                        this.OutputBlock8Bit(block, blockRow, blockCol, firstRow, component, data);
                    }
                    else if (bitsPerSample == 12) {
                        this.OutputBlock12Bit(block, blockRow, blockCol, firstRow, component, data);
                    }
                    else {
                        throw new NotSupportedException(StringDecoder.DecodeString(312991722));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Single-component progressive refinement. Each block is loaded from the region or outside
    /// table, decoded, shared through DeduplicateBlock and stored back. An MCU row is written out
    /// once all of this component's blocks in it are stored.
    /// </summary>
    private unsafe void DecodeSingleProgressive(int startRow, int endRow, int lastRow, Rectangle region) {
        int componentCount = this.GetPalette().JpegFrame.ComponentInfos.Length;
        int[] firstBlockRows = new int[componentCount];
        int index = this.CurrentFrame.JpegScan.MCUMembership[0];
        int position = 0;
        // firstBlockRows gets an entry for every frame component, because the row output methods
        // take it indexed by component. position ends equal to index.
        for (int i = 0; i < componentCount; i++) {
            if (i == index) {
                position = i;
            }
            ComponentInfo info = this.CurrentFrame.JpegFrame.ComponentInfos[i];
            firstBlockRows[i] = startRow * info.VerticalSamplingFactor;
        }
        int regionMcuRows = endRow - startRow + 1;
        long[] expectedBlocks = new long[regionMcuRows];
        long[] completedBlocks = new long[regionMcuRows];
        ComponentInfo component = this.CurrentFrame.JpegFrame.ComponentInfos[index];
        for (int mcuRow = startRow; mcuRow <= endRow; mcuRow++) {
            // The last row may hold fewer block rows. For example, HeightInBlocks 13 with V 2
            // gives LastRowHeight 1, so with 7 blocks per row the last row expects 7 blocks
            // instead of 14.
            expectedBlocks[mcuRow - startRow] = mcuRow == lastRow ? component.LastRowHeight * component.WidthInBlocks : component.VerticalSamplingFactor * component.WidthInBlocks;
        }
        short[][][] regionTable = this.regionBlocks[index];
        BitArray[] regionFlags = this.regionSparseFlags[index];
        if (regionTable == null) {
            JaggedArrayHelper.CreateTables(component.VerticalSamplingFactor * regionMcuRows, component.HorizontalSamplingFactor * this.CurrentFrame.McusPerRow, out regionTable, out regionFlags);
            this.regionBlocks[index] = regionTable;
            this.regionSparseFlags[index] = regionFlags;
        }
        short[][][] outsideTable = this.outsideBlocks[index];
        BitArray[] outsideFlags = this.outsideSparseFlags[index];
        if (outsideTable == null) {
            // The outside table has V block rows for each MCU row from 0 through lastRow that is
            // not in the range.
            JaggedArrayHelper.CreateTables(component.VerticalSamplingFactor * (lastRow + 1 - regionMcuRows), component.HorizontalSamplingFactor * this.CurrentFrame.McusPerRow, out outsideTable, out outsideFlags);
            this.outsideBlocks[index] = outsideTable;
            this.outsideSparseFlags[index] = outsideFlags;
        }
        int verticalFactor = component.VerticalSamplingFactor;
        firstBlockRows[position] = startRow * component.VerticalSamplingFactor;
        int lastRowInRange = endRow * component.VerticalSamplingFactor + verticalFactor - 1;
        int lastRowBefore = firstBlockRows[position] > 0 ? firstBlockRows[position] - 1 : firstBlockRows[position];
        int firstRowAfter = lastRowInRange < lastRow * component.VerticalSamplingFactor + verticalFactor - 1 ? lastRowInRange + 1 : lastRowInRange;
        int bitsPerSample = this.CurrentFrame.JpegFrame.BitsPerSample;
        short[][] blocks = new short[1][];
        for (int blockRow = 0; blockRow < component.HeightInBlocks; blockRow++) {
            for (int blockCol = 0; blockCol < component.WidthInBlocks; blockCol++) {
                // A new array is used for every block, because the stored arrays may be shared
                // between cells and must not be written.
                short[] block = new short[64];
                blocks[0] = block;
                int regionFirstRow = firstBlockRows[position];
                fixed (short* target = block) {
                    if (blockRow < regionFirstRow || blockRow > lastRowInRange) {
                        // The same row mapping as the interleaved path: rows above the range keep
                        // their index, and rows below follow them.
                        int baseRow = blockRow <= lastRowBefore ? 0 : firstRowAfter;
                        int outsideRow = blockRow <= lastRowBefore ? blockRow - baseRow : blockRow - baseRow + firstBlockRows[position];
                        short[] stored = outsideTable[outsideRow][blockCol];
                        if (stored != null) {
                            if (outsideFlags[outsideRow][blockCol]) {
                                ArrayTrimmer.UnpackSparse(stored, target);
                            }
                            else {
                                ArrayTrimmer.CopyTo(stored, 64, target);
                            }
                        }
                    }
                    else {
                        short[] stored = regionTable[blockRow - firstBlockRows[position]][blockCol];
                        if (stored != null) {
                            if (regionFlags[blockRow - firstBlockRows[position]][blockCol]) {
                                ArrayTrimmer.UnpackSparse(stored, target);
                            }
                            else {
                                ArrayTrimmer.CopyTo(stored, 64, target);
                            }
                        }
                    }
                }
                this.blockDecoder.DecodeBlock(blocks);
                short[] decoded = blocks[0];
                bool sparse;
                short[] result = this.DeduplicateBlock(decoded, out sparse);
                if (blockRow < firstBlockRows[position] || blockRow > lastRowInRange) {
                    int baseRow = blockRow <= lastRowBefore ? 0 : firstRowAfter;
                    int outsideRow = blockRow <= lastRowBefore ? blockRow - baseRow : blockRow - baseRow + firstBlockRows[position];
                    outsideTable[outsideRow][blockCol] = result;
                    outsideFlags[outsideRow][blockCol] = sparse;
                }
                else {
                    regionTable[blockRow - firstBlockRows[position]][blockCol] = result;
                    regionFlags[blockRow - firstBlockRows[position]][blockCol] = sparse;
                    int regionMcuRow = (blockRow - firstBlockRows[position]) / component.VerticalSamplingFactor;
                    completedBlocks[regionMcuRow]++;
                    // When the row's expected block count is reached, the MCU row is clipped to
                    // the region the same way as in the interleaved path and written out.
                    if (completedBlocks[regionMcuRow] >= expectedBlocks[regionMcuRow]) {
                        int mcuRowIndex = blockRow / component.VerticalSamplingFactor;
                        int mcuRowHeight = 8 * this.GetPalette().JpegFrame.Vmax;
                        int regionFirstMcuRow = region.Y / mcuRowHeight;
                        int top = mcuRowIndex == regionFirstMcuRow ? region.Y : mcuRowIndex * mcuRowHeight;
                        int height = mcuRowHeight;
                        if (mcuRowIndex == lastRow) {
                            if (mcuRowIndex == regionFirstMcuRow) {
                                height = region.Bottom - region.Y;
                            }
                            else {
                                height = region.Bottom - mcuRowIndex * mcuRowHeight;
                            }
                        }
                        else if (mcuRowIndex == regionFirstMcuRow) {
                            height = (mcuRowIndex + 1) * mcuRowHeight - region.Y;
                        }
                        Rectangle rowRect = new Rectangle(region.X, top, region.Width, height);
                        if (bitsPerSample == 8) {
                            this.OutputRows8Bit(firstBlockRows, mcuRowIndex, rowRect);
                        }
                        else if (bitsPerSample == 12) {
                            this.OutputRows12Bit(firstBlockRows, mcuRowIndex, rowRect);
                        }
                        else {
                            throw new NotSupportedException(StringDecoder.DecodeString(312991722));
                        }
                    }
                }
            }
        }
    }
}
