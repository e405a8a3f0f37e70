/*
 * Reads a JPEG stream marker by marker and decodes its scans into per-component byte buffers,
 * telling registered observers as row groups become ready. DecodeScans merges any tables preloaded
 * in the decoder context, then dispatches each marker: frame headers go to InitializeFrame, scan
 * headers to PrepareScan, and when resuming, ReadImage picks one of four readers by interleaving
 * and progressive mode. Progressive readers keep every decoded coefficient block between scans, so
 * later scans refine them. Blocks are stored in one grid for the requested row window and another
 * for rows outside it. ExtendRow shares identical blocks through two hash-keyed dictionaries, and
 * ResetCaches clears all of these and decodes the stream again from the start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenviNor.CadExceptions;

internal sealed partial class JpegDecoder : CadTableBase
{
    /// <summary>
    /// Hash of a block to the compacted form that BlockUtils.TryCompact produced for it; readers
    /// rebuild such blocks with BlockUtils.Expand.
    /// </summary>
    private readonly Dictionary<long, short[]> _stableFlags = new Dictionary<long, short[]>();
    /// <summary>
    /// Hash of a block that could not be compacted to its copy with trailing zeros trimmed; readers
    /// restore it with BlockUtils.CopyBlock over 64 entries.
    /// </summary>
    private readonly Dictionary<long, short[]> _unstableFlags = new Dictionary<long, short[]>();
    /// <summary>
    /// Set once a scan header has been parsed and cleared after that scan is read; ReadImage
    /// refuses to run while it is false.
    /// </summary>
    private bool _isSosMarker = false;
    /// <summary>
    /// Coefficient blocks inside the requested row window, indexed as [frame component
    /// position][block row minus window start][block column], with room for 10 components.
    /// </summary>
    private short[][][][] _losslessComponents;
    /// <summary>
    /// Parallel to the window grid: true where the stored block is in compacted form and must be
    /// expanded rather than copied.
    /// </summary>
    private BitArray[][] _losslessComponentDnlUpdated;
    /// <summary>
    /// Coefficient blocks for rows outside the requested window, packed so that rows above the
    /// window come first and rows below follow them.
    /// </summary>
    private short[][][][] _losslessFunitImage;
    /// <summary>
    /// Compacted/plain flags for the outside-window grid, with the same meaning as the window
    /// flags.
    /// </summary>
    private BitArray[][] _losslessFunitImageDnlUpdated;
    private PaletteIndexMap _losslessDecode;
    private HuffmanDecoder _huffmanDecoder;
    /**
     * False until the frame header has been processed for the first time.
     */
    private bool _markersMapUpdated = false;
    /// <summary>
    /// Observers are added without duplicates, and every access is made while holding a lock on
    /// this list.
    /// </summary>
    private List<TileRenderer3> _imageReadObservers = new List<TileRenderer3>();
    /// <summary>
    /// One output byte buffer per frame component, indexed by its position in the frame header; the
    /// baseline readers write decoded blocks into it.
    /// </summary>
    private byte[][] _order;
    private long _totalNotDnlElems;
    private int _stride;
    private int _currentPass;

    /// <summary>
    /// Shared by every decoder instance and created once, when the type is first used;
    /// InitializeFrame installs the primary table as the context's color model on the first frame.
    /// </summary>
    private static PixelBuffer4 _primaryDefaults = TableFactory.CreateByteTable();
    private static PixelBuffer4 _secondaryDefaults = TableFactory.CreateShortTable();

    public JpegDecoder()
    {
    }

    public byte[][] GetRawComponents()
    {
        return _order;
    }

    public void SetRawComponents(byte[][] order)
    {
        this._order = order;
    }

    public HuffmanDecoder GetBlockDecoder()
    {
        return _huffmanDecoder;
    }

    public void SetBlockDecoder(HuffmanDecoder huffmanDecoder)
    {
        this._huffmanDecoder = huffmanDecoder;
    }

    public long GetStreamOffset()
    {
        return _totalNotDnlElems;
    }

    public void SetStreamOffset(long totalNotDnlElems)
    {
        this._totalNotDnlElems = totalNotDnlElems;
    }

    public int GetCurrentPass()
    {
        return _currentPass;
    }

    public void SetCurrentPass(int currentPass)
    {
        this._currentPass = currentPass;
    }

    public static PixelBuffer4 GetPrimaryDefaults()
    {
        return _primaryDefaults;
    }

    public static PixelBuffer4 GetSecondaryDefaults()
    {
        return _secondaryDefaults;
    }

    /**
     * Reads all Huffman tables found in the stream
     */
    public static HuffmanTable2[] ReadHuffmanTables(ByteSink data)
    {
        // Walks the whole stream on its own reader, so it can be used without setting up a decoder
        // context.
        JpegSegmentReader reader = new JpegSegmentReader(data);
        List<HuffmanTable2> tablesList = new List<HuffmanTable2>();
        // The loop ends when no more data can be buffered or an end-of-image marker is reached.
        while (reader.EnsureBuffered())
        {
            int word;
            reader.ReadWord(out word);
            // The cast keeps only the low byte of the two-byte marker word, which is the value
            // that is compared with JpegMarker.
            JpegMarker marker = (JpegMarker)(byte)word;
            if (marker == JpegMarker.DHT)
            {
                tablesList.AddRange(HuffmanTable2.ReadTables(reader));
                continue;
            }
            // Start-of-image has no length field, so it must not fall through to the length-based
            // skip below.
            if (marker == JpegMarker.Soi)
            {
                continue;
            }
            if (marker == JpegMarker.Eoi)
            {
                break;
            }
            // Any other segment is skipped whole: its length counts its own two bytes, so a length
            // of 16 skips 14 more bytes.
            int length;
            reader.ReadWord(out length);
            reader.Skip(length - 2);
        }
        return tablesList.ToArray();
    }

    /**
     * Reads all quantization tables found in the stream
     */
    public static QuantTable[] ReadQuantizationTables(ByteSink data)
    {
        // Same marker walk as ReadHuffmanTables, but only quantization segments are collected.
        JpegSegmentReader reader = new JpegSegmentReader(data);
        List<QuantTable> tablesList = new List<QuantTable>();
        while (reader.EnsureBuffered())
        {
            int word;
            reader.ReadWord(out word);
            JpegMarker marker = (JpegMarker)(byte)word;
            if (marker == JpegMarker.DQT)
            {
                tablesList.AddRange(QuantTable.ReadTables(reader));
                continue;
            }
            if (marker == JpegMarker.Soi)
            {
                continue;
            }
            if (marker == JpegMarker.Eoi)
            {
                break;
            }
            int length;
            reader.ReadWord(out length);
            reader.Skip(length - 2);
        }
        return tablesList.ToArray();
    }

    /// <summary>
    /// Thread-safe registration; adding an observer a second time has no effect.
    /// </summary>
    public void AddListener(TileRenderer3 observer)
    {
        lock (this._imageReadObservers)
        {
            if (!this._imageReadObservers.Contains(observer))
            {
                this._imageReadObservers.Add(observer);
            }
        }
    }

    /// <summary>
    /// Removing an observer that is not registered has no effect.
    /// </summary>
    public void RemoveListener(TileRenderer3 observer)
    {
        lock (this._imageReadObservers)
        {
            if (this._imageReadObservers.Contains(observer))
            {
                this._imageReadObservers.Remove(observer);
            }
        }
    }

    /**
     * Method performs decode stream. Resulting decoder stored into object
     */
    public void DecodeScans(JpegSegmentReader stream, ZenviNor.Rectangle area, int x, int y, int i, bool resume)
    {
        // Only a reader of exactly this type (not a subclass) clears the pending-scan flag, so the
        // decoding starts by looking for the next marker.
        if (stream.GetType() == typeof(JpegSegmentReader))
        {
            this._isSosMarker = false;
        }

        // Tables supplied in the context are stored by index before any marker is read; a DHT or
        // DQT segment met later replaces the entry with the same index.
        if (DecoderContext.GetPalette() != null)
        {
            if (DecoderContext.GetPalette().GetHuffmanTables() != null)
            {
                foreach (HuffmanTable2 table in DecoderContext.GetPalette().GetHuffmanTables())
                {
                    DecoderContext.GetChunkMap()[(int)table.TableIndex] = table;
                }
            }
            if (DecoderContext.GetPalette().GetQuantizationTables() != null)
            {
                foreach (QuantTable table in DecoderContext.GetPalette().GetQuantizationTables())
                {
                    DecoderContext.GetTileTable()[(int)table.classAndId] = table;
                }
            }
        }

        // x and y are the first and last row group wanted and i is the last row group of the
        // image; they are passed on unchanged to ReadImage and its readers.
        bool finished = false;
        while (!finished)
        {
            if (this._isSosMarker)
            {
                // When resuming, each scan is read right after its header and decoding moves on to
                // the next marker. Without resume the method returns as soon as the first scan
                // header has been prepared, and the source is left at that scan's data.
                if (resume)
                {
                    // Each frame component's gamma value is set to zero before the scan is read.
                    foreach (PngHeader3 component in DecoderContext.GetHeader().GetEntries())
                    {
                        component.SetGamma(0);
                    }
                    this.ReadImage(x, y, i, area);
                    this._isSosMarker = false;
                    continue;
                }
                return;
            }

            // Each pass through the loop consumes one marker; cases that end in continue have
            // already consumed their whole segment.
            JpegMarker markerCode = DecoderContext.GetSource().ReadMarker();
            int length;
            switch (markerCode)
            {
                // The end of the image notifies the observers with the last requested row group,
                // y.
                case JpegMarker.Eoi:
                    finished = true;
                    this.NotifyListeners(y);
                    continue;
                // The restart interval read from this segment is stored in the context through
                // SetColorType.
                case JpegMarker.DRI:
                    ShortCodeRecord restartInterval = ShortCodeRecord.ReadFrom(DecoderContext.GetSource());
                    DecoderContext.SetColorType(restartInterval.GetCode());
                    continue;
                case JpegMarker.SOF0:
                case JpegMarker.SOF1:
                    // The frame header is parsed only the first time. When ResetCaches decodes the
                    // stream again, the header bytes are not read here, and InitializeFrame only
                    // rebuilds the block decoder and the coefficient caches.
                    if (!this._markersMapUpdated)
                    {
                        // SOF0 and SOF1 mark the frame as not progressive (HasAlpha false); SOF2
                        // below marks it as progressive.
                        DecoderContext.SetHeader(PaletteRecord.ReadPalette(DecoderContext.GetSource(), MarkerCode2.SOF0));
                        DecoderContext.SetHasAlpha(false);
                    }
                    this.InitializeFrame(DecoderContext);
                    continue;
                case JpegMarker.SOF2:
                    if (!this._markersMapUpdated)
                    {
                        DecoderContext.SetHeader(PaletteRecord.ReadPalette(DecoderContext.GetSource(), MarkerCode2.SOF2));
                        DecoderContext.SetHasAlpha(true);
                    }
                    this.InitializeFrame(DecoderContext);
                    continue;
                // The scan is flagged as finished-style when it covers fewer components than the
                // frame or when the frame is progressive. For example, a Y-only scan of a
                // three-component frame sets it.
                case JpegMarker.SOS:
                    DecoderContext.SetPixelData(ScanDescriptor.Parse(DecoderContext.GetSource(), DecoderContext.GetHeader()));
                    GetPalette().SetFinished(GetPalette().GetPixelData().ComponentIds.Length < GetPalette().GetHeader().GetEntries().Length || GetPalette().HasAlpha());
                    // PrepareScan must run after the scan header is stored, because it reads the
                    // component ids from the stored header.
                    this.PrepareScan();
                    this._isSosMarker = true;
                    continue;
                // The DNL segment is skipped; the image height is always taken from the frame
                // header.
                case JpegMarker.DNL:
                    GetPalette().GetSource().ReadWord(out length);
                    GetPalette().GetSource().Skip(length - 2);
                    continue;
                case JpegMarker.DHT:
                    foreach (HuffmanTable2 table in HuffmanTable2.ReadTables(DecoderContext.GetSource()))
                    {
                        DecoderContext.GetChunkMap()[(int)table.TableIndex] = table;
                    }
                    continue;
                case JpegMarker.DQT:
                    foreach (QuantTable table in QuantTable.ReadTables(DecoderContext.GetSource()))
                    {
                        DecoderContext.GetTileTable()[(int)table.classAndId] = table;
                    }
                    continue;
                // Unsupported frame types and arithmetic-coding tables leave the switch and are
                // skipped by length below.
                case JpegMarker.SOF3:
                case JpegMarker.SOF5:
                case JpegMarker.SOF6:
                case JpegMarker.SOF7:
                case JpegMarker.JPG:
                case JpegMarker.SOF9:
                case JpegMarker.SOF10:
                case JpegMarker.SOF11:
                case JpegMarker.DAC:
                case JpegMarker.SOF13:
                case JpegMarker.SOF14:
                case JpegMarker.SOF15:
                    break;
                // These markers carry no length field, so nothing more is read for them.
                case JpegMarker.NotAMarker:
                case JpegMarker.RST0:
                case JpegMarker.RST1:
                case JpegMarker.RST2:
                case JpegMarker.RST3:
                case JpegMarker.RST4:
                case JpegMarker.RST5:
                case JpegMarker.RST6:
                case JpegMarker.RST7:
                case JpegMarker.Soi:
                    continue;
            }

            // Reached by the unsupported markers above and by any marker without a case
            // (application and comment segments, for example); the whole payload is skipped.
            GetPalette().GetSource().ReadWord(out length);
            GetPalette().GetSource().Skip(length - 2);
        }
    }

    /// <summary>
    /// Called for every SOF marker. The decoder and caches are rebuilt each time, but the geometry
    /// below is computed only on the first frame.
    /// </summary>
    public void InitializeFrame(DecoderState2 state)
    {
        SetPalette(state);
        // The frame header's HasAlphaFormat chooses the block decoder: BitStreamDecoder when it is
        // true, HuffmanDecoder2 otherwise.
        if (GetPalette().GetHeader().HasAlphaFormat())
        {
            SetBlockDecoder(new BitStreamDecoder(GetPalette()));
        }
        else
        {
            SetBlockDecoder(new HuffmanDecoder2(GetPalette()));
        }
        // Fresh coefficient caches with room for 10 components, which drops every block kept from
        // an earlier frame.
        this._losslessComponents = new short[10][][][];
        this._losslessComponentDnlUpdated = new BitArray[10][];
        this._losslessFunitImage = new short[10][][][];
        this._losslessFunitImageDnlUpdated = new BitArray[10][];
        _losslessDecode = new PaletteIndexMap(GetPalette());
        // On later calls the per-component geometry from the first frame is kept as it is.
        if (this._markersMapUpdated)
        {
            return;
        }
        DecoderContext.SetColorModel(GetPrimaryDefaults());

        PaletteRecord header = GetPalette().GetHeader();
        // Alignment and header size become the largest horizontal and vertical factors
        // (GetPairHigh, GetPairLow) over all components, starting from their current values.
        foreach (PngHeader3 c in header.GetEntries())
        {
            header.SetAlignment(Math.Max(c.GetPairHigh(), header.GetAlignment()));
            header.SetHeaderSize(Math.Max(c.GetPairLow(), header.GetHeaderSize()));
        }
        // The width is rounded up to a whole number of MCUs: a width of 100 with alignment 2 gives
        // a multiple of 16, so 112.
        _stride = IntMath2.RoundUpToMultiple(header.GetWidth(), 8 * header.GetAlignment());

        int functionalSize;
        foreach (PngHeader3 c in DecoderContext.GetHeader().GetEntries())
        {
            // Revision is the number of block columns of the component: width 100, factor 2,
            // alignment 2 gives ceil(200 / 16) = 13. SetWidth stores the block row count, worked
            // out the same way from the height.
            c.Revision = IntMath2.CeilDivide(header.GetWidth() * c.GetPairHigh(), header.GetAlignment() * 8);
            c.SetWidth(IntMath2.CeilDivide(header.GetHeight() * c.GetPairLow(), header.GetHeaderSize() * 8));
            // Height and Left hold how many block columns and rows the last MCU actually uses: 13
            // % 2 = 1, while an exact multiple such as 12 % 2 = 0 is replaced by the full factor
            // 2.
            functionalSize = c.Revision % c.GetPairHigh();
            if (functionalSize == 0)
            {
                functionalSize = c.GetPairHigh();
            }
            c.SetHeight(functionalSize);
            functionalSize = c.GetWidth() % c.GetPairLow();
            if (functionalSize == 0)
            {
                functionalSize = c.GetPairLow();
            }
            c.SetLeft(functionalSize);
            // DpiX and DpiY hold the component's size in samples: width 100, factor 2, alignment 2
            // gives ceil(200 / 2) = 100.
            c.SetDpiX(IntMath2.CeilDivide(header.GetWidth() * c.GetPairHigh(), DecoderContext.GetHeader().GetAlignment()));
            c.SetDpiY(IntMath2.CeilDivide(header.GetHeight() * c.GetPairLow(), DecoderContext.GetHeader().GetHeaderSize()));
        }

        // Each component is given the processor that the table built for its factors.
        ProcessorTable processors = new ProcessorTable(header.GetEntries(), header.GetAlignment(), DecoderContext.GetHeader().GetHeaderSize());
        foreach (PngHeader3 component in header.GetEntries())
        {
            component.SetPalette(processors.GetProcessor(component));
        }

        // Set last, so that the early return above is taken only after a complete first setup.
        this._markersMapUpdated = true;
    }

    /**
     * Method completes scan header initialization and lays out the blocks of one MCU
     */
    public void PrepareScan()
    {
        PngHeader3 comp;
        int index;
        // A scan with one component uses one block per MCU and walks that component's own grid of
        // block columns.
        if (GetPalette().GetPixelData().ComponentIds.Length == 1)
        {
            int id = GetPalette().GetPixelData().ComponentIds[0];
            index = this.SearchComponentByIndex(id);
            comp = GetPalette().GetHeader().GetEntries()[index];
            comp.SetLength(1);
            comp.SetBottom(1);
            comp.SetTop(1);
            // For a single component, the MCU count per row is its block column count (Revision).
            DecoderContext.SetImageHeight(comp.Revision);
            GetPalette().GetPixelData().SetComponentOrder(new int[] { index });
            GetPalette().GetPixelData().SetBlockCount(1);
        }
        else
        {
            // An interleaved scan has ceil(width / (8 * alignment)) MCUs per row; width 100 with
            // alignment 2 gives 7.
            DecoderContext.SetImageHeight(IntMath2.CeilDivide(DecoderContext.GetHeader().GetWidth(), DecoderContext.GetHeader().GetAlignment() * 8));
            DecoderContext.GetPixelData().SetBlockCount(0);
            for (int c = 0; c < GetPalette().GetPixelData().ComponentIds.Length; c++)
            {
                int id = GetPalette().GetPixelData().ComponentIds[c];
                index = this.SearchComponentByIndex(id);
                comp = GetPalette().GetHeader().GetEntries()[index];
                // A component adds horizontal times vertical factor blocks to each MCU: factors
                // 2x2, 1x1 and 1x1 give 4 + 1 + 1 = 6 entries in the component order.
                comp.SetTop(comp.GetPairHigh() * comp.GetPairLow());
                comp.SetLength(comp.GetPairHigh());
                comp.SetBottom(comp.GetPairLow());
                int blocks = comp.GetTop();
                while (blocks-- > 0)
                {
                    int[] order = GetPalette().GetPixelData().GetComponentOrder();
                    ScanDescriptor scan = GetPalette().GetPixelData();
                    int count = scan.GetBlockCount();
                    // The block count is also the next free slot in the order array; the array's
                    // length is the MCU limit, and going past it throws.
                    if (count < 0 || count >= order.Length)
                    {
                        throw new FrameworkException(string.Empty, new ImageLoadException("The number of blocks in an MCU exceeds the allowed maximum."));
                    }
                    scan.SetBlockCount(count + 1);
                    order[count] = index;
                }
            }
        }
        // The block decoder is reset so the new scan starts with fresh decoding state.
        GetBlockDecoder().Reset();
    }

    /// <summary>
    /// Must run before a scan is read: the readers take their MCU row count from GetBitDepth and
    /// their rows per MCU from GetImageWidth.
    /// </summary>
    public void ConfigureScanLength()
    {
        // MCU rows = ceil(height / (8 * header size)); a height of 70 with header size 2 gives 5.
        GetPalette().SetBitDepth(IntMath2.CeilDivide(GetPalette().GetHeader().GetHeight(), GetPalette().GetHeader().GetHeaderSize() * 8));
        // Interleaved scans advance one MCU row per step, so the width factor is 1; a
        // single-component scan uses the component's vertical factor instead.
        if (DecoderContext.GetPixelData().ComponentIds.Length > 1)
        {
            DecoderContext.SetImageWidth(1);
            return;
        }
        int index = DecoderContext.GetPixelData().GetComponentOrder()[0];
        PngHeader3 comp = DecoderContext.GetHeader().GetEntries()[index];
        DecoderContext.SetImageWidth(comp.GetPairLow());
    }

    /// <summary>
    /// Holding the source's SyncRoot keeps other users of the source out while it is rewound and
    /// decoded again.
    /// </summary>
    public void ResetCaches(int x, int y, int i, ZenviNor.Rectangle area)
    {
        lock (GetPalette().GetSource().SyncRoot)
        {
            // The shared-block dictionaries and all 10 cache slots are emptied, so every block is
            // decoded again from the stream.
            this._stableFlags.Clear();
            this._unstableFlags.Clear();
            for (int k = 0; k < 10; k++)
            {
                this._losslessComponents[k] = null;
                this._losslessFunitImage[k] = null;
            }
            // The source is rewound and decoded again with resume set, so every scan is read. The
            // frame header is not parsed a second time.
            GetPalette().GetSource().Reset();
            this.DecodeScans(GetPalette().GetSource(), area, x, y, i, true);
        }
    }

    /// <summary>
    /// Calls each observer under the list lock with the row group and the pixel region that is now
    /// available.
    /// </summary>
    public void NotifyListenersRegion(int rowGroup, ZenviNor.Rectangle region)
    {
        lock (this._imageReadObservers)
        {
            for (int j = 0; j < this._imageReadObservers.Count; j++)
            {
                this._imageReadObservers[j].OnTileReady(this, rowGroup, region);
            }
        }
    }

    /// <summary>
    /// Calls each observer under the list lock with the finished row; the observers run on the
    /// calling thread.
    /// </summary>
    public void NotifyListeners(int row)
    {
        lock (this._imageReadObservers)
        {
            for (int j = 0; j < this._imageReadObservers.Count; j++)
            {
                this._imageReadObservers[j].ProcessTiles(this, row);
            }
        }
    }

    /**
     * Returns the position of the frame component with the given identifier
     */
    private int SearchComponentByIndex(int index)
    {
        // Linear search that returns the first frame entry whose GetBitDepth value equals the
        // identifier; if none matches, an ImageLoadException is thrown inside a
        // FrameworkException.
        int context = 0;
        bool calculatedResult = false;
        for (int i = 0; i < GetPalette().GetHeader().GetEntries().Length; i++)
        {
            if (GetPalette().GetHeader().GetEntries()[i].GetBitDepth() == index)
            {
                context = i;
                calculatedResult = true;
                break;
            }
        }

        if (!calculatedResult)
        {
            throw new FrameworkException(string.Empty, new ImageLoadException(ResourceStrings2.GetString(-923677280)));
        }
        return context;
    }

    /// <summary>
    /// Gives equal blocks one shared stored array. The out flag tells the readers whether the
    /// stored form is compacted and must be expanded when it is read back.
    /// </summary>
    private short[] ExtendRow(short[] row, out bool stable)
    {
        // The lookup key is the hash of the 64 coefficients, not the block itself.
        long code = BlockHasher.ComputeHash(row);
        if (!this._stableFlags.ContainsKey(code))
        {
            if (!this._unstableFlags.ContainsKey(code))
            {
                short[] rows;

                // The first time a hash is met, the compacted form is stored if TryCompact
                // succeeds; otherwise the block with trailing zeros trimmed is stored.
                if (BlockUtils.TryCompact(row, out rows))
                {
                    this._stableFlags.Add(code, rows);
                    stable = true;
                    return rows;
                }

                rows = row;
                short[] newRow = BlockUtils.TrimTrailingZeros(rows);
                this._unstableFlags.Add(code, newRow);
                stable = false;
                return newRow;
            }
        }

        // A hash met before returns the array already stored, so later blocks with this hash reuse
        // that array.
        if (this._stableFlags.ContainsKey(code))
        {
            short[] tempRow = this._stableFlags[code];
            stable = true;
            return tempRow;
        }

        short[] temp = this._unstableFlags[code];
        stable = false;
        return temp;
    }

    /**
     * Method do actual image reading
     */
    private void ReadImage(int x, int y, int i, ZenviNor.Rectangle area)
    {
        // Reading is only allowed directly after a scan header has been prepared.
        if (!this._isSosMarker)
        {
            throw new FrameworkException(string.Empty, new ImageLoadException(ResourceStrings2.GetString(-923677334)));
        }

        // ConfigureScanLength runs first so the readers see this scan's MCU rows and rows per MCU.
        this.ConfigureScanLength();
        // The scan's component count and the frame header's HasAlphaFormat together choose one of
        // the four readers.
        if (DecoderContext.GetPixelData().ComponentIds.Length == 1)
        {
            if (GetPalette().GetHeader().HasAlphaFormat())
            {
                this.ReadSingleProgressive(x, y, i, area);
                return;
            }
            this.ReadImageSingle(x, y, i, area);
            return;
        }
        if (GetPalette().GetHeader().HasAlphaFormat())
        {
            this.ReadInterleavedProgressive(x, y, i, area);
            return;
        }
        this.ReadInterleavedBaseline(x, y, i, area);
    }

    /// <summary>
    /// Reads a whole interleaved baseline scan. The entropy stream must be decoded in order, so
    /// every MCU is decoded, but only block rows in the requested window are written to the output
    /// buffers.
    /// </summary>
    private void ReadInterleavedBaseline(int startRow, int endRow, int lastRow, ZenviNor.Rectangle area)
    {
        PngHeader3[] components = DecoderContext.GetHeader().GetEntries();
        int[] componentIds = DecoderContext.GetPixelData().ComponentIds;
        int nComp = componentIds.Length;
        int[] componentIndex = new int[nComp];
        int[] fromRow = new int[nComp];
        int[] toRow = new int[nComp];
        int imageWidth = DecoderContext.GetImageWidth();
        // GetBitDepth holds the MCU row count and GetImageHeight the MCUs per row, both set by
        // ConfigureScanLength and PrepareScan.
        int mcuRows = DecoderContext.GetBitDepth();
        int mcuColumns = DecoderContext.GetImageHeight();
        for (int j = 0; j < nComp; j++)
        {
            int c = this.SearchComponentByIndex(componentIds[j]);
            componentIndex[j] = c;
            PngHeader3 comp = components[c];
            // The window in component block rows: rows 2 to 3 with vertical factor 2 give block
            // rows 4 through 7.
            fromRow[j] = startRow * comp.GetPairLow();
            toRow[j] = (endRow + 1) * comp.GetPairLow() - 1;
        }

        short[][] mcu = new short[DecoderContext.GetPixelData().GetBlockCount()][];
        for (int k = 0; k < mcu.Length; k++)
        {
            mcu[k] = new short[64];
        }
        int bitDepth = DecoderContext.GetHeader().GetBitDepth();
        IToggleable progressNotifier = AmbientContextHolder.GetCurrent();

        int readDecodedCount = -1;
        for (int block = 0; block < mcuRows; block++)
        {
            if (progressNotifier != null && progressNotifier.IsInterrupted())
            {
                throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
            }

            for (int v = 0; v < mcuColumns; v++)
            {
                // Before each MCU after the first, the blocks filled last time are replaced with
                // fresh zeroed arrays, so the new MCU's coefficients start from zero.
                if (readDecodedCount > 0)
                {
                    for (int u = 0; u < readDecodedCount; u++)
                    {
                        mcu[u] = new short[64];
                    }
                }

                // The decoder fills the MCU's blocks and returns how many it used; -1 ends the
                // scan early without an error.
                readDecodedCount = this._huffmanDecoder.BuildTables(mcu);
                if (readDecodedCount == -1)
                {
                    return;
                }

                // column walks the MCU's blocks in the order set by PrepareScan: components in
                // scan order, each as vertical factor times horizontal factor blocks.
                int column = 0;
                for (int k = 0; k < nComp; k++)
                {
                    int ci = componentIndex[k];
                    PngHeader3 comp = components[ci];
                    byte[] dataUnit = this._order[ci];
                    int compOffsetX = fromRow[k];
                    int compMaxX = toRow[k];
                    int xBound = comp.GetBottom();
                    int yBound = comp.GetLength();
                    // GetImageWidth is 1 here, so the block row is MCU row times the vertical
                    // factor, plus x.
                    int componentX = block * imageWidth * xBound;
                    int componentY = v * yBound;

                    int row = componentX;
                    for (int x = 0; x < xBound; x++)
                    {
                        int col = componentY;
                        for (int y = 0; y < yBound; y++)
                        {
                            // A block outside the window still uses its slot in the MCU, so the
                            // slot index is advanced even though nothing is written.
                            if (row < compOffsetX || row > compMaxX)
                            {
                                column++;
                            }
                            else
                            {
                                short[] dataBlock = mcu[column++];
                                // Only 8- and 12-bit samples are supported; any other frame bit
                                // depth throws NotSupportedException.
                                if (bitDepth == 8)
                                {
                                    this.WriteBlock8bits(dataBlock, row, col, compOffsetX, comp, dataUnit);
                                }
                                else if (bitDepth == 12)
                                {
                                    this.WriteBlock16bits(dataBlock, row, col, compOffsetX, comp, dataUnit);
                                }
                                else
                                {
                                    throw new NotSupportedException(ResourceStrings2.GetString(-923677349));
                                }
                                col++;
                            }
                        }
                        row++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads one interleaved progressive scan. Each block is first loaded with the coefficients
    /// kept from earlier scans, then the scan's bits are decoded into it, and the result is stored
    /// again. When the last block of a row group in the window has been stored, that group's region
    /// is handed on for output.
    /// </summary>
    private unsafe void ReadInterleavedProgressive(int startRow, int endRow, int lastRow, ZenviNor.Rectangle area)
    {
        int nComp = GetPalette().GetPixelData().ComponentIds.Length;
        int[] componentIndex = new int[nComp];
        int[] fromRow = new int[nComp];
        int[] toRow = new int[nComp];
        int[] beforeRow = new int[nComp];
        int[] afterRow = new int[nComp];

        //Rows outside [fromRow, toRow] are decoded as well, their blocks are kept
        //separately so that they need not be decoded again next time
        int rowCount = endRow - startRow + 1;
        long totalLength = 0;
        // One counter per row group in the window, counting the blocks stored in it during this
        // scan.
        long[] componentPixelsRead = new long[rowCount];
        for (int i = 0; i < nComp; i++)
        {
            int p = this.SearchComponentByIndex(GetPalette().GetPixelData().ComponentIds[i]);
            componentIndex[i] = p;
            PngHeader3 comp = DecoderContext.GetHeader().GetEntries()[p];
            short[][][] imageFields = this._losslessComponents[p];
            BitArray[] updateFlags = this._losslessComponentDnlUpdated[p];
            if (imageFields == null)
            {
                // The window grid is created on first use and holds vertical factor times window
                // row groups rows, by MCUs per row times horizontal factor columns.
                ArrayHelper2.CreateJaggedShortsWithBits(comp.GetPairLow() * rowCount, comp.GetPairHigh() * DecoderContext.GetImageHeight(), out imageFields, out updateFlags);
                this._losslessComponents[p] = imageFields;
                this._losslessComponentDnlUpdated[p] = updateFlags;
            }
            short[][][] outerFields = this._losslessFunitImage[p];
            BitArray[] outerFlags = this._losslessFunitImageDnlUpdated[p];
            if (outerFields == null)
            {
                // The outside grid holds the remaining MCU rows, so window and outside together
                // cover every block row of the component.
                ArrayHelper2.CreateJaggedShortsWithBits(comp.GetPairLow() * (DecoderContext.GetBitDepth() - rowCount), comp.GetPairHigh() * DecoderContext.GetImageHeight(), out outerFields, out outerFlags);
                this._losslessFunitImage[p] = outerFields;
                this._losslessFunitImageDnlUpdated[p] = outerFlags;
            }

            // A row group is complete once it holds one MCU row's blocks for every component in
            // the scan; this sum is that count.
            totalLength += comp.GetPairLow() * comp.GetPairHigh() * DecoderContext.GetImageHeight();
            int rowSize = comp.GetPairLow();
            fromRow[i] = startRow * comp.GetPairLow();
            toRow[i] = endRow * comp.GetPairLow() + rowSize - 1;
            // beforeRow is the last block row above the window and afterRow the first one below
            // it; at the image edges they stay at the window bounds.
            beforeRow[i] = fromRow[i] > 0 ? fromRow[i] - 1 : fromRow[i];
            // For example, with factor 1, window rows 2 to 3 and last row 5: fromRow 2, toRow 3,
            // beforeRow 1, afterRow 4.
            afterRow[i] = toRow[i] < lastRow * comp.GetPairLow() + rowSize - 1 ? toRow[i] + 1 : toRow[i];
        }

        short[][] mcu = new short[DecoderContext.GetPixelData().GetBlockCount()][];
        for (int k = 0; k < mcu.Length; k++)
        {
            mcu[k] = new short[64];
        }
        int bitDepth = DecoderContext.GetHeader().GetBitDepth();
        IToggleable progressNotifier = AmbientContextHolder.GetCurrent();

        int readDecodedCount = -1;
        // Each outer step checks the ambient context for an interrupt request and throws
        // OperationInterruptedException if one is set.
        for (int h = 0; h < DecoderContext.GetBitDepth(); h++)
        {
            if (progressNotifier != null && progressNotifier.IsInterrupted())
            {
                throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
            }

            for (int v = 0; v < DecoderContext.GetImageHeight(); v++)
            {
                if (readDecodedCount > 0)
                {
                    for (int u = 0; u < readDecodedCount; u++)
                    {
                        mcu[u] = new short[64];
                    }
                }

                //Restore the coefficients decoded so far for every block of this MCU
                int rowCounter = 0;
                // Every block slot is filled in the same order as the decoding layout, so that
                // rowCounter matches the slot the decoder fills.
                for (int l = 0; l < componentIndex.Length; l++)
                {
                    int ci = componentIndex[l];
                    PngHeader3 comp = DecoderContext.GetHeader().GetEntries()[ci];
                    short[][][] imageFields = this._losslessComponents[ci];
                    BitArray[] updateFlags = this._losslessComponentDnlUpdated[ci];
                    short[][][] outerFields = this._losslessFunitImage[ci];
                    BitArray[] outerFlags = this._losslessFunitImageDnlUpdated[ci];
                    int xBound = comp.GetBottom();
                    int yBound = comp.GetLength();
                    int localX = fromRow[l];
                    int localW = toRow[l];
                    int row = h * DecoderContext.GetImageWidth() * xBound;
                    int columnStart = v * yBound;
                    for (int x = 0; x < xBound; x++)
                    {
                        int column = columnStart;
                        for (int y = 0; y < yBound; y++)
                        {
                            // The block is pinned so that BlockUtils can write straight into its
                            // 64 coefficients.
                            fixed (short* target = mcu[rowCounter++])
                            {
                                if (row < localX || row > localW)
                                {
                                    // Rows above the window keep their index in the outside grid;
                                    // rows below it are moved up to follow them. With the numbers
                                    // above, row 4 maps to 4 - 4 + 2 = 2 and row 5 to 3.
                                    int rowGroup = row <= beforeRow[l] ? 0 : afterRow[l];
                                    // A block with no stored entry stays zero, which is its state
                                    // before any scan has reached it.
                                    int targetRow = row <= beforeRow[l] ? row - rowGroup : row - rowGroup + fromRow[l];
                                    short[] securedFlags = outerFields[targetRow][column];
                                    if (securedFlags != null)
                                    {
                                        if (outerFlags[targetRow][column])
                                        {
                                            BlockUtils.Expand(securedFlags, target);
                                        }
                                        else
                                        {
                                            BlockUtils.CopyBlock(securedFlags, 64, target);
                                        }
                                    }
                                }
                                else
                                {
                                    short[] drcp = imageFields[row - localX][column];
                                    if (drcp != null)
                                    {
                                        if (updateFlags[row - localX][column])
                                        {
                                            BlockUtils.Expand(drcp, target);
                                        }
                                        else
                                        {
                                            BlockUtils.CopyBlock(drcp, 64, target);
                                        }
                                    }
                                }
                            }
                            column++;
                        }
                        row++;
                    }
                }

                // A result of -1 ends this scan early; the blocks stored up to that point remain
                // for the next scan.
                if (this._huffmanDecoder.BuildTables(mcu) == -1)
                {
                    return;
                }

                // Remembers how many slots were used, so that exactly those are replaced with
                // fresh arrays before the next MCU.
                readDecodedCount = rowCounter;

                //Store the refined blocks and report finished row groups
                rowCounter = 0;
                for (int l = 0; l < componentIndex.Length; l++)
                {
                    int ci = componentIndex[l];
                    PngHeader3 comp = DecoderContext.GetHeader().GetEntries()[ci];
                    short[][][] imageFields = this._losslessComponents[ci];
                    BitArray[] updateFlags = this._losslessComponentDnlUpdated[ci];
                    short[][][] outerFields = this._losslessFunitImage[ci];
                    BitArray[] outerFlags = this._losslessFunitImageDnlUpdated[ci];
                    int xBound = comp.GetBottom();
                    int yBound = comp.GetLength();
                    int localX = fromRow[l];
                    int localW = toRow[l];
                    int row = h * DecoderContext.GetImageWidth() * xBound;
                    int columnStart = v * yBound;
                    for (int x = 0; x < xBound; x++)
                    {
                        int column = columnStart;
                        for (int y = 0; y < yBound; y++)
                        {
                            short[] tempRow = mcu[rowCounter++];
                            bool stable;
                            // The refined block is stored through ExtendRow, so equal blocks share
                            // one stored array along with its compacted flag.
                            short[] extendedRow = this.ExtendRow(tempRow, out stable);
                            if (row < localX || row > localW)
                            {
                                int readGroup = row <= beforeRow[l] ? 0 : afterRow[l];
                                int targetRow = row <= beforeRow[l] ? row - readGroup : row - readGroup + fromRow[l];
                                outerFields[targetRow][column] = extendedRow;
                                outerFlags[targetRow][column] = stable;
                            }
                            else
                            {
                                imageFields[row - localX][column] = extendedRow;
                                updateFlags[row - localX][column] = stable;
                                // The index of the row group within the window; for example,
                                // window row 5 with factor 2 is in group 2.
                                int rowGroupIndex = (row - localX) / comp.GetPairLow();
                                componentPixelsRead[rowGroupIndex]++;
                                // Each complete row group is reported once per scan, when its
                                // counter reaches the expected total.
                                if (componentPixelsRead[rowGroupIndex] >= totalLength)
                                {
                                    // The absolute row group, and 8 times the header size pixel
                                    // rows per MCU row, give the group's place in the image.
                                    int rowGroup = row / comp.GetPairLow();
                                    // The group's pixel rows are clipped to the requested area:
                                    // the first group starts at area.Y and the last group ends at
                                    // area.Bottom.
                                    int tmpCompMcuSize = 8 * GetPalette().GetHeader().GetHeaderSize();
                                    int firstGroup = area.Y / tmpCompMcuSize;
                                    // For example, size 16, area Y 20 and Bottom 70: the first
                                    // group (1) gets top 20 and height 12, group 2 gets 32 and 16,
                                    // and last group 4 gets 64 and 6.
                                    int top = rowGroup == firstGroup ? area.Y : rowGroup * tmpCompMcuSize;
                                    int height = tmpCompMcuSize;
                                    // When the first and last groups are the same, the height is
                                    // simply the area's height.
                                    if (rowGroup == lastRow)
                                    {
                                        if (rowGroup == firstGroup)
                                        {
                                            height = area.Bottom - area.Y;
                                        }
                                        else
                                        {
                                            height = area.Bottom - rowGroup * tmpCompMcuSize;
                                        }
                                    }
                                    else if (rowGroup == firstGroup)
                                    {
                                        height = (rowGroup + 1) * tmpCompMcuSize - area.Y;
                                    }

                                    ZenviNor.Rectangle selectedregion = new ZenviNor.Rectangle(area.X, top, area.Width, height);
                                    if (bitDepth == 8)
                                    {
                                        this.PerformImageReadObservations8bpp(fromRow, rowGroup, selectedregion);
                                    }
                                    else if (bitDepth == 12)
                                    {
                                        this.PerformImageReadObservations16bpp(fromRow, rowGroup, selectedregion);
                                    }
                                    else
                                    {
                                        throw new NotSupportedException(ResourceStrings2.GetString(-923677349));
                                    }
                                }
                            }
                            column++;
                        }
                        row++;
                    }
                }
            }
        }
    }

    /**
     * Method do actual image reading, in case if the scan holds a single component
     */
    private void ReadImageSingle(int x, int y, int i, ZenviNor.Rectangle area)
    {
        // Reads a baseline scan of one component, one block per MCU, across its full block grid.
        int opIndex = DecoderContext.GetPixelData().GetComponentOrder()[0];
        PngHeader3 comp = DecoderContext.GetHeader().GetEntries()[opIndex];
        byte[] dataUnit = this._order[opIndex];
        int rowSize = comp.GetPairLow();
        // x and y arrive as the first and last wanted row groups; multiplied by the vertical
        // factor they give the window in block rows.
        int fromRow = x * comp.GetPairLow();
        int toRow = y * comp.GetPairLow() + rowSize - 1;
        int bitDepth = DecoderContext.GetHeader().GetBitDepth();
        short[][] row = new short[1][];
        int rows = comp.GetWidth();
        int columns = comp.Revision;
        // GetWidth holds the component's block row count and Revision its block column count, both
        // set in InitializeFrame.
        for (int j = 0; j < rows; j++)
        {
            for (int k = 0; k < columns; k++)
            {
                short[] rightRow = new short[64];
                row[0] = rightRow;
                // Every block is decoded, even outside the window, so the entropy stream stays in
                // step; a new zeroed array is used for each block.
                this._huffmanDecoder.BuildTables(row);
                // Only blocks in the window are written; the column index k is the block column.
                if (j >= fromRow && j <= toRow)
                {
                    if (bitDepth == 8)
                    {
                        this.WriteBlock8bits(rightRow, j, k, fromRow, comp, dataUnit);
                    }
                    else if (bitDepth == 12)
                    {
                        this.WriteBlock16bits(rightRow, j, k, fromRow, comp, dataUnit);
                    }
                    else
                    {
                        throw new NotSupportedException(ResourceStrings2.GetString(-923677349));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Single-component counterpart of ReadInterleavedProgressive: one block per MCU across the
    /// component's full block grid, with the same restore, decode and store steps and the same
    /// window and outside grids.
    /// </summary>
    private unsafe void ReadSingleProgressive(int startRow, int endRow, int lastRow, ZenviNor.Rectangle area)
    {
        int componentCount = GetPalette().GetHeader().GetEntries().Length;
        int[] fromRows = new int[componentCount];
        int index = DecoderContext.GetPixelData().GetComponentOrder()[0];
        int position = 0;
        PngHeader3 comp;
        for (int r = 0; r < componentCount; r++)
        {
            // position ends up equal to the scan component's frame index; the row starts for the
            // other components are passed to the observation methods unchanged.
            if (r == index)
            {
                position = r;
            }
            comp = DecoderContext.GetHeader().GetEntries()[r];
            fromRows[r] = startRow * comp.GetPairLow();
        }

        int rowCount = endRow - startRow + 1;
        long[] expected = new long[rowCount];
        long[] componentPixelsRead = new long[rowCount];
        comp = DecoderContext.GetHeader().GetEntries()[index];
        for (int u = startRow; u <= endRow; u++)
        {
            // The last row group of the image may be partly used, so it expects only Left block
            // rows: 13 block rows, factor 2 and 10 columns give 10 for the last group and 20 for
            // the others.
            expected[u - startRow] = u == lastRow ? comp.GetLeft() * comp.Revision : comp.GetPairLow() * comp.Revision;
        }

        short[][][] imageFields = this._losslessComponents[index];
        BitArray[] updateFlags = this._losslessComponentDnlUpdated[index];
        if (imageFields == null)
        {
            ArrayHelper2.CreateJaggedShortsWithBits(comp.GetPairLow() * rowCount, comp.GetPairHigh() * DecoderContext.GetImageHeight(), out imageFields, out updateFlags);
            this._losslessComponents[index] = imageFields;
            this._losslessComponentDnlUpdated[index] = updateFlags;
        }
        short[][][] outerFields = this._losslessFunitImage[index];
        BitArray[] outerFlags = this._losslessFunitImageDnlUpdated[index];
        if (outerFields == null)
        {
            // The outside grid holds the row groups from 0 to lastRow that fall outside the
            // window.
            ArrayHelper2.CreateJaggedShortsWithBits(comp.GetPairLow() * (lastRow + 1 - rowCount), comp.GetPairHigh() * DecoderContext.GetImageHeight(), out outerFields, out outerFlags);
            this._losslessFunitImage[index] = outerFields;
            this._losslessFunitImageDnlUpdated[index] = outerFlags;
        }

        int rowSize = comp.GetPairLow();
        fromRows[position] = startRow * comp.GetPairLow();
        int toRow = endRow * comp.GetPairLow() + rowSize - 1;
        // The bounds work as in the interleaved reader: a window starting at row 0 has no rows
        // above it, and one ending at the last row has none below it.
        int beforeRow = fromRows[position] > 0 ? fromRows[position] - 1 : fromRows[position];
        int afterRow = toRow < lastRow * comp.GetPairLow() + rowSize - 1 ? toRow + 1 : toRow;
        int bitDepth = DecoderContext.GetHeader().GetBitDepth();
        short[][] mcu = new short[1][];
        // j walks the component's block rows and q its block columns, in stream order.
        for (int j = 0; j < comp.GetWidth(); j++)
        {
            for (int q = 0; q < comp.Revision; q++)
            {
                short[] block = new short[64];
                mcu[0] = block;
                int fromRow = fromRows[position];
                // The block is loaded with the coefficients stored from earlier scans so this scan
                // refines them; a block with nothing stored starts at zero.
                fixed (short* target = block)
                {
                    if (j < fromRow || j > toRow)
                    {
                        int group = j <= beforeRow ? 0 : afterRow;
                        int targetRow = j <= beforeRow ? j - group : j - group + fromRows[position];
                        short[] securedFlags = outerFields[targetRow][q];
                        if (securedFlags != null)
                        {
                            if (outerFlags[targetRow][q])
                            {
                                BlockUtils.Expand(securedFlags, target);
                            }
                            else
                            {
                                BlockUtils.CopyBlock(securedFlags, 64, target);
                            }
                        }
                    }
                    else
                    {
                        short[] drcp = imageFields[j - fromRows[position]][q];
                        if (drcp != null)
                        {
                            if (updateFlags[j - fromRows[position]][q])
                            {
                                BlockUtils.Expand(drcp, target);
                            }
                            else
                            {
                                BlockUtils.CopyBlock(drcp, 64, target);
                            }
                        }
                    }
                }

                // The decoder adds this scan's data to the single restored block.
                this._huffmanDecoder.BuildTables(mcu);

                bool stable;
                // The refined block goes back through ExtendRow into the grid it came from, using
                // the same row mapping as the restore step.
                short[] extendedRow = this.ExtendRow(mcu[0], out stable);
                if (j < fromRows[position] || j > toRow)
                {
                    int group = j <= beforeRow ? 0 : afterRow;
                    int targetRow = j <= beforeRow ? j - group : j - group + fromRows[position];
                    outerFields[targetRow][q] = extendedRow;
                    outerFlags[targetRow][q] = stable;
                }
                else
                {
                    imageFields[j - fromRows[position]][q] = extendedRow;
                    updateFlags[j - fromRows[position]][q] = stable;
                    int rowGroupIndex = (j - fromRows[position]) / comp.GetPairLow();
                    componentPixelsRead[rowGroupIndex]++;
                    // The row group is reported once all its expected blocks are stored, which for
                    // the last group is fewer blocks.
                    if (componentPixelsRead[rowGroupIndex] >= expected[rowGroupIndex])
                    {
                        // The region is worked out as in the interleaved reader, clipped to area.Y
                        // at the first group and to area.Bottom at the last.
                        int rowGroup = j / comp.GetPairLow();
                        int tmpCompMcuSize = 8 * GetPalette().GetHeader().GetHeaderSize();
                        int firstGroup = area.Y / tmpCompMcuSize;
                        int top = rowGroup == firstGroup ? area.Y : rowGroup * tmpCompMcuSize;
                        int height = tmpCompMcuSize;
                        if (rowGroup == lastRow)
                        {
                            if (rowGroup == firstGroup)
                            {
                                height = area.Bottom - area.Y;
                            }
                            else
                            {
                                height = area.Bottom - rowGroup * tmpCompMcuSize;
                            }
                        }
                        else if (rowGroup == firstGroup)
                        {
                            height = (rowGroup + 1) * tmpCompMcuSize - area.Y;
                        }

                        ZenviNor.Rectangle selectedregion = new ZenviNor.Rectangle(area.X, top, area.Width, height);
                        if (bitDepth == 8)
                        {
                            this.PerformImageReadObservations8bpp(fromRows, rowGroup, selectedregion);
                        }
                        else if (bitDepth == 12)
                        {
                            this.PerformImageReadObservations16bpp(fromRows, rowGroup, selectedregion);
                        }
                        else
                        {
                            throw new NotSupportedException(ResourceStrings2.GetString(-923677349));
                        }
                    }
                }
            }
        }
    }
}
