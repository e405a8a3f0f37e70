/*
 * Decodes the entropy-coded scans of a JPEG stream for a band of MCU rows and passes the decoded
 * 8x8 coefficient blocks that fall inside that band to lgs or lgt, chosen by bit depth.
 * DecodeRegion locks the stream, clears per-region state, rewinds and calls DecodeScan. DecodeScan
 * walks the markers: it loads tables, sets up the frame on SOF through PrepareFrame, and maps scan
 * components on SOS through AssignScanComponents; DecodeScanData then picks one of four decoders
 * by interleaving and HasCustomFormat. The baseline decoders render in-range blocks as they are
 * decoded. The progressive decoders keep every block's coefficients across scans in region and
 * outside buffers and render a strip once an MCU row of the band is complete, while registered
 * observers receive region and progress callbacks.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.FileFormats.Jpeg.Constants;

internal sealed partial class JpegScanDecoder : ImageDescriptorBase
{
    /// <summary>
    /// Set when an SOS header has been read and its entropy-coded data has not been decoded yet.
    /// DecodeScan consumes it, and DecodeScanData refuses to run without it.
    /// </summary>
    private bool scanPending;
    /// <summary>
    /// Stored coefficient blocks for block rows inside the requested band, indexed [component
    /// index][block row relative to the band's first block row][block column]. The progressive
    /// decoders fill it and read it back on later scans.
    /// </summary>
    private short[][][][] regionBlocks;
    /// <summary>
    /// One flag per block in regionBlocks telling whether the stored array came from
    /// quantizedBlocks (true) or rawBlocks (false), which selects the mh.ita form used to restore
    /// it.
    /// </summary>
    private System.Collections.BitArray[][] regionBlockFlags;
    /// <summary>
    /// Stored coefficient blocks for block rows outside the band. Rows above the band come first,
    /// followed directly by rows below it, so progressive scans can still refine them.
    /// </summary>
    private short[][][][] outsideBlocks;
    private System.Collections.BitArray[][] outsideBlockFlags;
    /// <summary>
    /// Created by PrepareFrame as either JpegScanDecoder2 or JpegHuffmanDecoder. Its DecodeBlock
    /// fills one MCU's block arrays and returns -1 to stop decoding.
    /// </summary>
    private HuffmanDecoder2 entropyDecoder;
    private BlockReconstructor blockReconstructor;
    private long position;
    /// <summary>
    /// Per-component byte arrays indexed by frame component index and passed to lgs/lgt. It must be
    /// set through SetComponentLookup before a baseline scan is decoded, because those decoders
    /// index it directly.
    /// </summary>
    private byte[][] componentLookup;
    /// <summary>
    /// Width from the frame header rounded up to a whole number of MCU widths, computed once in
    /// PrepareFrame.
    /// </summary>
    private int alignedWidth;
    /// <summary>
    /// Becomes true after the first PrepareFrame. Later SOF markers, including those met again
    /// after DecodeRegion rewinds the stream, then skip re-reading the frame header and
    /// per-component geometry.
    /// </summary>
    private bool framePrepared;
    private int precision;
    /// <summary>
    /// Blocks returned by GetCachedBlock, keyed by ddl.yhp of the block. Arrays with equal keys
    /// share one stored instance. It is cleared by each DecodeRegion.
    /// </summary>
    private readonly Dictionary<long, short[]> quantizedBlocks = new Dictionary<long, short[]>();
    /// <summary>
    /// Counterpart of quantizedBlocks for blocks where mh.ita(data, out array) returned false. It
    /// is cleared together with quantizedBlocks.
    /// </summary>
    private readonly Dictionary<long, short[]> rawBlocks = new Dictionary<long, short[]>();
    /// <summary>
    /// Registered observers. The list object also serves as the lock for registration and
    /// notification.
    /// </summary>
    private List<PartialRawDataReader> observers = new List<PartialRawDataReader>();
    public JpegScanDecoder()
    {
    }
    /// <summary>
    /// Both default tables are built once for the type by gnh and shared by every instance.
    /// PrepareFrame installs the luma one into the descriptor on first frame setup.
    /// </summary>
    private static DecodeTable defaultLumaTable = gnh.alrm();
    private static DecodeTable defaultChromaTable = gnh.alrn();
    public byte[][] GetComponentLookup()
    {
        return this.componentLookup;
    }
    public void SetComponentLookup(byte[][] lookup)
    {
        this.componentLookup = lookup;
    }
    public HuffmanDecoder2 GetEntropyDecoder()
    {
        return this.entropyDecoder;
    }
    public void SetEntropyDecoder(HuffmanDecoder2 decoder)
    {
        this.entropyDecoder = decoder;
    }
    public long GetPosition()
    {
        return this.position;
    }
    public void SetPosition(long value)
    {
        this.position = value;
    }
    public int GetPrecision()
    {
        return this.precision;
    }
    public void SetPrecision(int value)
    {
        this.precision = value;
    }
    public static DecodeTable GetDefaultLumaTable()
    {
        return defaultLumaTable;
    }
    public static DecodeTable GetDefaultChromaTable()
    {
        return defaultChromaTable;
    }
    /// <summary>
    /// Scans a standalone marker stream and collects the tables of every DHT segment until EOI or
    /// until EnsureBuffered reports no more data. Segments are returned in the order they appear,
    /// and an empty array means no DHT was seen.
    /// </summary>
    public static EntropyTable[] ReadHuffmanTables(BigEndianStreamContainer container)
    {
        JpegStreamReader reader = new JpegStreamReader(container);
        List<EntropyTable> entropyTableList = new List<EntropyTable>();
        while (reader.EnsureBuffered())
        {
            int value;
            reader.ReadUInt16(out value);
            // Only the low byte of the 16-bit read is kept, so 0xFFC4 becomes the DHT code.
            JpegMarkers jpegMarkers = (JpegMarkers)(byte)value;
            if (jpegMarkers == JpegMarkers.DHT)
            {
                entropyTableList.AddRange(EntropyTable.ReadTables(reader));
            }
            else if (jpegMarkers == JpegMarkers.Eoi)
            {
                break;
            }
            else if (jpegMarkers != JpegMarkers.Soi)
            {
                // Every marker other than DHT, EOI and SOI is followed by a length field that
                // counts its own two bytes. For example, a length of 17 skips the 15 payload bytes
                // that follow.
                int length;
                reader.ReadUInt16(out length);
                reader.Skip(length - 2);
            }
        }
        return entropyTableList.ToArray();
    }
    /// <summary>
    /// Same marker walk as ReadHuffmanTables, but it collects the tables of DQT segments and skips
    /// the rest by their length field.
    /// </summary>
    public static QuantizationTable[] ReadQuantTables(BigEndianStreamContainer container)
    {
        JpegStreamReader reader = new JpegStreamReader(container);
        List<QuantizationTable> quantizationTableList = new List<QuantizationTable>();
        while (reader.EnsureBuffered())
        {
            int value;
            reader.ReadUInt16(out value);
            JpegMarkers jpegMarkers = (JpegMarkers)(byte)value;
            if (jpegMarkers == JpegMarkers.DQT)
            {
                quantizationTableList.AddRange(QuantizationTable.xna(reader));
            }
            else if (jpegMarkers == JpegMarkers.Eoi)
            {
                break;
            }
            else if (jpegMarkers != JpegMarkers.Soi)
            {
                int length;
                reader.ReadUInt16(out length);
                reader.Skip(length - 2);
            }
        }
        return quantizationTableList.ToArray();
    }
    /// <summary>
    /// Adds the observer under the list lock unless it is already registered, so each observer is
    /// called at most once per notification.
    /// </summary>
    public void AddObserver(PartialRawDataReader observer)
    {
        bool lockTaken = false;
        List<PartialRawDataReader> gate = null;
        try
        {
            System.Threading.Monitor.Enter(gate = this.observers, ref lockTaken);
            if (!this.observers.Contains(observer))
            {
                this.observers.Add(observer);
            }
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(gate);
            }
        }
    }
    /// <summary>
    /// Removes the observer under the list lock. An observer that is not registered is ignored.
    /// </summary>
    public void RemoveObserver(PartialRawDataReader observer)
    {
        bool lockTaken = false;
        List<PartialRawDataReader> gate = null;
        try
        {
            System.Threading.Monitor.Enter(gate = this.observers, ref lockTaken);
            if (this.observers.Contains(observer))
            {
                this.observers.Remove(observer);
            }
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(gate);
            }
        }
    }
    /// <summary>
    /// Marker loop for one pass over the stream. row and col are the first and last MCU rows of the
    /// band to render, count behaves as the index of the final MCU row, and stream chooses whether
    /// a pending scan is decoded now (true) or the method returns at it (false).
    /// </summary>
    public void DecodeScan(JpegStreamReader reader, Rectangle rectangle, int row, int col, int count, bool stream)
    {
        // An exact JpegStreamReader starts a fresh pass with no pending scan. Derived reader types
        // keep a scan left pending by an earlier call with stream false.
        if (reader.GetType() == typeof(JpegStreamReader))
        {
            this.scanPending = false;
        }
        // Tables supplied in advance are copied into their slots by table index before any marker
        // is read, so a stream without DHT or DQT can still be decoded. StoreTable throws when an
        // index exceeds the slot list.
        if (Descriptor.aswe() != null)
        {
            if (Descriptor.aswe().agbi() != null)
            {
                foreach (EntropyTable table in Descriptor.aswe().agbi())
                {
                    StoreTable(Descriptor.aane(), (int) table.TableInfo, table);
                }
            }
            if (Descriptor.aswe().auad() != null)
            {
                foreach (QuantizationTable quantizationTable in Descriptor.aswe().auad())
                {
                    StoreTable(Descriptor.aswj(), (int) quantizationTable.xmy, quantizationTable);
                }
            }
        }
        bool finished = false;
        while (!finished)
        {
            // When stream is true, the scan is decoded in place and the loop goes on to the next
            // marker, since progressive files carry many SOS segments. When stream is false, it
            // returns with scanPending still set.
            if (this.scanPending)
            {
                if (stream)
                {
                    // Each frame component's SetTotal counter is zeroed before every scan's data
                    // is decoded.
                    foreach (LayerBlendHeader component in Descriptor.aswd().GetEntries())
                    {
                        component.SetTotal(0);
                    }
                    this.DecodeScanData(row, col, count, rectangle);
                    this.scanPending = false;
                    continue;
                }
                return;
            }
            JpegMarkers markers = Descriptor.aswl().ReadMarker();
            switch (markers)
            {
                // On EOI the observers get the band's last MCU row through NotifyProgress, and the
                // loop ends.
                case JpegMarkers.Eoi:
                    finished = true;
                    this.NotifyProgress(col);
                    continue;

                // The DRI count is read and stored on the descriptor.
                case JpegMarkers.DRI:
                {
                    SimpleHeaderRecord header = SimpleHeaderRecord.ReadCount(Descriptor.aswl());
                    Descriptor.aanh((int) header.GetCount());
                    continue;
                }
                // SOF0/SOF1 are read as a frame with the progressive flag false; SOF2 below sets
                // it true. PrepareFrame runs on every SOF so that the decoder and block buffers
                // are rebuilt each pass.
                case JpegMarkers.SOF0:
                case JpegMarkers.SOF1:
                    if (!this.framePrepared)
                    {
                        Descriptor.aane(ChunkRecord.ReadFrom(Descriptor.aswl(), MarkerCode.SOF0));
                        Descriptor.aanf(false);
                    }
                    this.PrepareFrame(Descriptor);
                    continue;

                case JpegMarkers.SOF2:
                    if (!this.framePrepared)
                    {
                        Descriptor.aane(ChunkRecord.ReadFrom(Descriptor.aswl(), MarkerCode.SOF2));
                        Descriptor.aanf(true);
                    }
                    this.PrepareFrame(Descriptor);
                    continue;

                // After the scan header is read, the descriptor flag is set when the scan covers
                // fewer components than the frame or the frame is progressive. Then the MCU block
                // order is built and the scan is marked pending.
                case JpegMarkers.SOS:
                    Descriptor.aane(ScanHeader.Read(Descriptor.aswl(), Descriptor.aswd()));
                    this.GetDescriptor().aane(this.GetDescriptor().aswf().componentIds.Length < this.GetDescriptor().aswd().GetEntries().Length || this.GetDescriptor().aanf());
                    this.AssignScanComponents();
                    this.scanPending = true;
                    continue;

                case JpegMarkers.DNL:
                {
                    int length;
                    this.GetDescriptor().aswl().ReadUInt16(out length);
                    this.GetDescriptor().aswl().Skip(length - 2);
                    continue;
                }
                case JpegMarkers.DHT:
                {
                    EntropyTable[] tableArray = EntropyTable.ReadTables(Descriptor.aswl());
                    foreach (EntropyTable table in tableArray)
                    {
                        StoreTable(Descriptor.aane(), (int) table.TableInfo, table);
                    }
                    continue;
                }
                case JpegMarkers.DQT:
                {
                    QuantizationTable[] quantizationTables = QuantizationTable.xna(Descriptor.aswl());
                    foreach (QuantizationTable quantizationTable in quantizationTables)
                    {
                        StoreTable(Descriptor.aswj(), (int) quantizationTable.xmy, quantizationTable);
                    }
                    continue;
                }
                // Restart markers, SOI and non-marker bytes carry no length and are simply passed
                // over.
                case JpegMarkers.NotAMarker:
                case JpegMarkers.RST0:
                case JpegMarkers.RST1:
                case JpegMarkers.RST2:
                case JpegMarkers.RST3:
                case JpegMarkers.RST4:
                case JpegMarkers.RST5:
                case JpegMarkers.RST6:
                case JpegMarkers.RST7:
                case JpegMarkers.Soi:
                    continue;

                // Any other marker, including unsupported SOF types and DAC, is skipped using its
                // two-byte length field.
                case JpegMarkers.SOF3:
                case JpegMarkers.SOF5:
                case JpegMarkers.SOF6:
                case JpegMarkers.SOF7:
                case JpegMarkers.JPG:
                case JpegMarkers.SOF9:
                case JpegMarkers.SOF10:
                case JpegMarkers.SOF11:
                case JpegMarkers.DAC:
                case JpegMarkers.SOF13:
                case JpegMarkers.SOF14:
                case JpegMarkers.SOF15:
                default:
                {
                    int length;
                    this.GetDescriptor().aswl().ReadUInt16(out length);
                    this.GetDescriptor().aswl().Skip(length - 2);
                    continue;
                }
            }
        }
    }
    /// <summary>
    /// Binds the decoder to a frame and builds per-pass state: the entropy decoder, ten-slot block
    /// buffers and a BlockReconstructor. Only the first call also validates sampling factors and
    /// derives each component's geometry.
    /// </summary>
    public void PrepareFrame(FrameHeader2 frame)
    {
        this.SetDescriptor(frame);
        // The same HasCustomFormat test later routes DecodeScanData to the progressive decoders,
        // so the entropy decoder type and decode path always agree.
        if (this.GetDescriptor().aswd().HasCustomFormat())
        {
            this.SetEntropyDecoder(new JpegScanDecoder2(this.GetDescriptor()));
        }
        else
        {
            this.SetEntropyDecoder(new JpegHuffmanDecoder(this.GetDescriptor()));
        }
        // Ten slots are indexed by frame component index. They start empty and are filled lazily
        // by the progressive decoders.
        this.regionBlocks = new short[10][][][];
        this.regionBlockFlags = new System.Collections.BitArray[10][];
        this.outsideBlocks = new short[10][][][];
        this.outsideBlockFlags = new System.Collections.BitArray[10][];
        this.blockReconstructor = new BlockReconstructor(this.GetDescriptor());
        if (!this.framePrepared)
        {
            Descriptor.aane(GetDefaultLumaTable());
            foreach (LayerBlendHeader component in this.GetDescriptor().aswd().GetEntries())
            {
                // JPEG allows sampling factors of 1 to 4. Anything else would make later divisions
                // and buffer sizes meaningless, so loading fails.
                if (component.GetPackedHigh() < 1 || component.GetPackedHigh() > 4 || component.GetPackedLow() < 1 || component.GetPackedLow() > 4)
                {
                    throw new FrameworkException(string.Empty, new ImageLoadException("JPEG component sampling factor is out of range."));
                }
                // The frame's GetWidth/GetDepth end up as the largest horizontal and vertical
                // factors across components, which set the MCU size of 8*Hmax by 8*Vmax pixels.
                this.GetDescriptor().aswd().SetWidth(Math.Max(component.GetPackedHigh(), this.GetDescriptor().aswd().GetWidth()));
                this.GetDescriptor().aswd().SetDepth(Math.Max(component.GetPackedLow(), this.GetDescriptor().aswd().GetDepth()));
            }
            // For example, a GetXOffset of 100 with Hmax 2 rounds up to a multiple of 16, giving
            // 112.
            this.alignedWidth = BitMath2.RoundUpToMultiple(this.GetDescriptor().aswd().GetXOffset(), 8 * this.GetDescriptor().aswd().GetWidth());
            foreach (LayerBlendHeader component in Descriptor.aswd().GetEntries())
            {
                // Block columns and rows per component follow ceil(X*H/(Hmax*8)). With X=100, Y=50
                // and Hmax=Vmax=2, a 2x2 component gets 13 columns by 7 rows, and a 1x1 component
                // gets 7 by 4.
                component.Mode = BitMath2.CeilDivide(this.GetDescriptor().aswd().GetXOffset() * component.GetPackedHigh(), this.GetDescriptor().aswd().GetWidth() * 8);
                component.SetPosition(BitMath2.CeilDivide(this.GetDescriptor().aswd().GetYOffset() * component.GetPackedLow(), this.GetDescriptor().aswd().GetDepth() * 8));
                // The remainder gives how many block columns (and, below, rows) the last MCU
                // holds, using the full factor when it divides evenly. The 2x2 example has 13%2=1
                // column and 7%2=1 row; a 1x1 component always gets 1.
                int remainder = component.Mode % component.GetPackedHigh();
                if (remainder == 0)
                {
                    remainder = component.GetPackedHigh();
                }
                component.SetOffset(remainder);
                remainder = component.GetPosition() % component.GetPackedLow();
                if (remainder == 0)
                {
                    remainder = component.GetPackedLow();
                }
                component.SetLength(remainder);
                // Component extents in samples use ceil(X*H/Hmax). For X=100 and Y=50, a 2x2
                // component gets 100 by 50 and a 1x1 component gets 50 by 25.
                component.SetTag(BitMath2.CeilDivide(this.GetDescriptor().aswd().GetXOffset() * component.GetPackedHigh(), Descriptor.aswd().GetWidth()));
                component.SetIndex(BitMath2.CeilDivide(this.GetDescriptor().aswd().GetYOffset() * component.GetPackedLow(), Descriptor.aswd().GetDepth()));
            }
            // The filter map is built from all components and the maximum factors together, then
            // one filter is stored per component.
            SamplingFilterMap filterMap = new SamplingFilterMap(this.GetDescriptor().aswd().GetEntries(), this.GetDescriptor().aswd().GetWidth(), Descriptor.aswd().GetDepth());
            foreach (LayerBlendHeader component in this.GetDescriptor().aswd().GetEntries())
            {
                component.SetPayload(filterMap.GetFilter(component));
            }
            this.framePrepared = true;
        }
    }
    /// <summary>
    /// Sets the block layout of one MCU for the current scan and records, in order, which frame
    /// component each MCU block belongs to. The count goes in EobRun, and the entropy decoder is
    /// reset for the new scan.
    /// </summary>
    public void AssignScanComponents()
    {
        LayerBlendHeader component;
        // A non-interleaved scan has one block per MCU, and its MCU columns equal that component's
        // block columns.
        if (this.GetDescriptor().aswf().componentIds.Length == 1)
        {
            int componentId = this.GetDescriptor().aswf().componentIds[0];
            int componentIndex = this.FindComponentIndex(componentId);
            component = this.GetDescriptor().aswd().GetEntries()[componentIndex];
            component.SetExtent(1);
            component.SetEnd(1);
            component.SetStart(1);
            Descriptor.aanf(component.Mode);
            ScanHeader scanHeader = this.GetDescriptor().aswf();
            // The single MCU block maps to the scan's only component.
            int[] predictors = new int[1];
            predictors[0] = componentIndex;
            scanHeader.SetDcPredictors(predictors);
            this.GetDescriptor().aswf().EobRun(1);
        }
        else
        {
            // An interleaved scan has ceil(X/(Hmax*8)) MCU columns. EobRun starts at 0 and counts
            // the blocks appended below.
            Descriptor.aanf(BitMath2.CeilDivide(Descriptor.aswd().GetXOffset(), Descriptor.aswd().GetWidth() * 8));
            Descriptor.aswf().EobRun(0);
            for (int i = 0; i < this.GetDescriptor().aswf().componentIds.Length; i++)
            {
                int componentId = this.GetDescriptor().aswf().componentIds[i];
                int componentIndex = this.FindComponentIndex(componentId);
                component = this.GetDescriptor().aswd().GetEntries()[componentIndex];
                // Each component contributes H*V blocks per MCU. For Y 2x2 and Cb and Cr 1x1, the
                // map becomes [0,0,0,0,1,2] and EobRun ends at 6.
                component.SetStart(component.GetPackedHigh() * component.GetPackedLow());
                component.SetExtent(component.GetPackedHigh());
                component.SetEnd(component.GetPackedLow());
                int blockCount = component.GetStart();
                // The component's index is appended once per block at the next free slot of the
                // predictor array, which must already be large enough for all blocks.
                while (blockCount-- > 0)
                {
                    int[] predictors = this.GetDescriptor().aswf().GetDcPredictors();
                    ScanHeader scanHeader = this.GetDescriptor().aswf();
                    int slot = scanHeader.EobRun();
                    scanHeader.EobRun(slot + 1);
                    predictors[slot] = componentIndex;
                }
            }
        }
        // The reset happens last so that the decoder starts the scan with the block map just
        // built.
        this.GetEntropyDecoder().Reset();
    }
    /// <summary>
    /// Stores the scan's MCU row count and a per-scan value read by the decoders: 1 for interleaved
    /// scans, or the vertical factor of the single component.
    /// </summary>
    public void PrepareScanBuffer()
    {
        // MCU rows are ceil(Y/(Vmax*8)); for example, Y=50 with Vmax 2 gives 4.
        this.GetDescriptor().aang(BitMath2.CeilDivide(this.GetDescriptor().aswd().GetYOffset(), this.GetDescriptor().aswd().GetDepth() * 8));
        if (Descriptor.aswf().componentIds.Length > 1)
        {
            Descriptor.aane(1);
        }
        else
        {
            int index = Descriptor.aswf().GetDcPredictors()[0];
            LayerBlendHeader component = Descriptor.aswd().GetEntries()[index];
            Descriptor.aane((int) component.GetPackedLow());
        }
    }
    /// <summary>
    /// Decodes the whole stream again for the band of MCU rows row..col. It holds the stream's
    /// SyncRoot so that concurrent region requests cannot interleave reads or share caches.
    /// </summary>
    public void DecodeRegion(int row, int col, int count, Rectangle rectangle)
    {
        bool lockTaken = false;
        object syncRoot = null;
        try
        {
            System.Threading.Monitor.Enter(syncRoot = this.GetDescriptor().aswl().SyncRoot, ref lockTaken);
            this.quantizedBlocks.Clear();
            this.rawBlocks.Clear();
            // Emptying the buffers forces the progressive decoders to allocate new ones sized for
            // this band. The flag arrays are replaced together with them.
            for (int index = 0; index < 10; index++)
            {
                this.regionBlocks[index] = null;
                this.outsideBlocks[index] = null;
            }
            // Progressive coefficients build up over all scans, so each region decode must start
            // from the beginning of the stream.
            this.GetDescriptor().aswl().Rewind();
            this.DecodeScan(this.GetDescriptor().aswl(), rectangle, row, col, count, true);
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
    }
    /// <summary>
    /// Calls every observer in registration order while holding the list lock.
    /// </summary>
    public void NotifyRegion(int count, Rectangle rectangle)
    {
        bool lockTaken = false;
        List<PartialRawDataReader> gate = null;
        try
        {
            System.Threading.Monitor.Enter(gate = this.observers, ref lockTaken);
            for (int i = 0; i < this.observers.Count; i++)
            {
                this.observers[i].OnRegionReady(this, count, rectangle);
            }
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(gate);
            }
        }
    }
    /// <summary>
    /// Sends the progress value to every observer while holding the list lock. DecodeScan passes
    /// the band's last MCU row on EOI.
    /// </summary>
    public void NotifyProgress(int progress)
    {
        bool lockTaken = false;
        List<PartialRawDataReader> gate = null;
        try
        {
            System.Threading.Monitor.Enter(gate = this.observers, ref lockTaken);
            for (int i = 0; i < this.observers.Count; i++)
            {
                this.observers[i].HandleTileEvent(this, progress);
            }
        }
        finally
        {
            if (lockTaken)
            {
                System.Threading.Monitor.Exit(gate);
            }
        }
    }
    /// <summary>
    /// Linear search for the frame component whose GetKind equals the scan's component id,
    /// returning the first match's position.
    /// </summary>
    private int FindComponentIndex(int componentId)
    {
        int result = 0;
        bool found = false;
        for (int i = 0; i < this.GetDescriptor().aswd().GetEntries().Length; i++)
        {
            if (this.GetDescriptor().aswd().GetEntries()[i].GetKind() == componentId)
            {
                result = i;
                found = true;
                break;
            }
        }
        // A scan naming a component absent from the frame cannot be mapped to buffers, so loading
        // fails.
        if (!found)
        {
            throw new FrameworkException(string.Empty, new ImageLoadException(StringTable.DecodeString(2109625930)));
        }
        return result;
    }
    /// <summary>
    /// Writes into an existing slot only and never grows the list. An index of -1 or past the end
    /// throws.
    /// </summary>
    private static void StoreTable<T>(IList<T> tables, int index, T table)
    {
        if (index < 0 || index >= tables.Count)
        {
            throw new FrameworkException(string.Empty, new ImageLoadException("JPEG table index is out of range."));
        }
        tables[index] = table;
    }
    /// <summary>
    /// Returns one shared array per distinct ddl.yhp key, so repeated identical blocks are stored
    /// once. quantized reports which dictionary holds it.
    /// </summary>
    private short[] GetCachedBlock(short[] data, out bool quantized)
    {
        long key = ddl.yhp(data);
        short[] array;
        short[] array2;
        // A new key is placed in quantizedBlocks when mh.ita(data, out array) succeeds; otherwise
        // the result of mh.ita(data) goes into rawBlocks.
        if (!this.quantizedBlocks.ContainsKey(key) && !this.rawBlocks.ContainsKey(key))
        {
            if (mh.ita(data, out array))
            {
                this.quantizedBlocks.Add(key, array);
                quantized = true;
                return array;
            }
            array = data;
            array2 = mh.ita(array);
            this.rawBlocks.Add(key, array2);
            quantized = false;
            return array2;
        }
        // A known key returns the stored array with the flag taken from the dictionary that holds
        // it, whatever the contents of data.
        if (this.quantizedBlocks.ContainsKey(key))
        {
            short[] cachedQuantized = this.quantizedBlocks[key];
            quantized = true;
            return cachedQuantized;
        }
        short[] cachedRaw = this.rawBlocks[key];
        quantized = false;
        return cachedRaw;
    }
    /// <summary>
    /// Dispatches the pending scan: the component count selects single versus interleaved, and
    /// HasCustomFormat selects the coefficient-keeping progressive path versus the direct baseline
    /// path.
    /// </summary>
    private void DecodeScanData(int row, int col, int count, Rectangle rectangle)
    {
        if (!this.scanPending)
        {
            throw new FrameworkException(string.Empty, new ImageLoadException(StringTable.DecodeString(2109625740)));
        }
        // PrepareScanBuffer must run before dispatch, since every decoder reads the MCU row count
        // it stores.
        this.PrepareScanBuffer();
        if (Descriptor.aswf().componentIds.Length == 1)
        {
            if (this.GetDescriptor().aswd().HasCustomFormat())
            {
                this.DecodeSingleProgressive(row, col, count, rectangle);
            }
            else
            {
                this.DecodeSingleBaseline(row, col, count, rectangle);
            }
        }
        else if (this.GetDescriptor().aswd().HasCustomFormat())
        {
            this.DecodeInterleavedProgressive(row, col, count, rectangle);
        }
        else
        {
            this.DecodeInterleavedBaseline(row, col, count, rectangle);
        }
    }
    /// <summary>
    /// Decodes an interleaved scan one MCU at a time and passes each block whose block row falls in
    /// the band to lgs or lgt. Blocks outside the band are still decoded so that the entropy stream
    /// stays in step.
    /// </summary>
    private void DecodeInterleavedBaseline(int row, int col, int count, Rectangle rectangle)
    {
        LayerBlendHeader component;
        LayerBlendHeader[] components = Descriptor.aswd().GetEntries();
        int[] componentIds = Descriptor.aswf().componentIds;
        int length = componentIds.Length;
        int[] componentIndices = new int[length];
        int[] firstRows = new int[length];
        int[] lastRows = new int[length];
        int mcuHeight = Descriptor.aswh();
        int mcuRows = Descriptor.aang();
        int mcuColumns = Descriptor.aswm();
        // Each component's band in block rows runs from row*V to (col+1)*V-1. For row 2, col 3 and
        // V 2, that is block rows 4 through 7.
        for (int index = 0; index < length; index++)
        {
            int componentIndex = this.FindComponentIndex(componentIds[index]);
            componentIndices[index] = componentIndex;
            component = components[componentIndex];
            firstRows[index] = row * component.GetPackedLow();
            lastRows[index] = ((col + 1) * component.GetPackedLow()) - 1;
        }
        // One 64-coefficient array per MCU block, sized by the block count set in
        // AssignScanComponents.
        short[][] dctBlocks = new short[Descriptor.aswf().EobRun()][];
        for (int i = 0; i < dctBlocks.Length; i++)
        {
            dctBlocks[i] = new short[64];
        }
        int bitDepth = Descriptor.aswd().GetBitDepth();
        Aspose.PSD.Multithreading.InterruptMonitor threadLocalInstance = Aspose.PSD.Multithreading.InterruptMonitor.ThreadLocalInstance;
        // -1 marks "no MCU decoded yet", so the first MCU uses the arrays just allocated.
        int decodedCount = -1;
        for (int mcuRow = 0; mcuRow < mcuRows; mcuRow++)
        {
            // Interruption is checked once per MCU row and raised as
            // OperationInterruptedException.
            if ((threadLocalInstance != null) && threadLocalInstance.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
            }
            for (int mcuColumn = 0; mcuColumn < mcuColumns; mcuColumn++)
            {
                // Arrays used by the previous MCU are replaced with fresh zeroed arrays, so each
                // MCU is decoded into zeros.
                if (decodedCount > 0)
                {
                    for (int m = 0; m < decodedCount; m++)
                    {
                        dctBlocks[m] = new short[64];
                    }
                }
                // A return of -1 ends the scan early, and nothing more is rendered.
                decodedCount = this.entropyDecoder.DecodeBlock(dctBlocks);
                if (decodedCount == -1)
                {
                    return;
                }
                // blockIndex follows the fixed MCU block order: components in scan order, then V
                // rows of H blocks each. It advances for skipped blocks as well.
                int blockIndex = 0;
                for (int index = 0; index < length; index++)
                {
                    int componentIndex = componentIndices[index];
                    component = components[componentIndex];
                    byte[] samples = this.componentLookup[componentIndex];
                    int firstRow = firstRows[index];
                    int lastRow = lastRows[index];
                    int blockRows = component.GetEnd();
                    int blockColumns = component.GetExtent();
                    // The absolute block row is the MCU row times the per-scan value times the
                    // component's blocks per MCU row, plus the row within the MCU.
                    int startRow = mcuRow * mcuHeight * blockRows;
                    int startColumn = mcuColumn * blockColumns;
                    int blockRow = startRow;
                    for (int blockY = 0; blockY < blockRows; blockY++)
                    {
                        int blockColumn = startColumn;
                        for (int blockX = 0; blockX < blockColumns; blockX++)
                        {
                            // A block row outside the band only advances the index. Every block in
                            // that row is skipped, so blockColumn need not advance.
                            if ((blockRow < firstRow) || (blockRow > lastRow))
                            {
                                blockIndex++;
                            }
                            else
                            {
                                short[] block = dctBlocks[blockIndex++];
                                // Only 8-bit and 12-bit samples are supported; other depths throw
                                // NotSupportedException.
                                if (bitDepth == 8)
                                {
                                    this.lgs(block, blockRow, blockColumn, firstRow, component, samples);
                                }
                                else if (bitDepth == 12)
                                {
                                    this.lgt(block, blockRow, blockColumn, firstRow, component, samples);
                                }
                                else
                                {
                                    throw new NotSupportedException(StringTable.DecodeString(2109625823));
                                }
                                blockColumn++;
                            }
                        }
                        blockRow++;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Progressive interleaved decoding. For each MCU, stored coefficients from earlier scans are
    /// loaded into the work arrays, the decoder refines them, and the results are stored back. When
    /// all blocks of an MCU row inside the band have been stored, that row's pixel strip is
    /// rendered.
    /// </summary>
    private unsafe void DecodeInterleavedProgressive(int row, int col, int count, Rectangle rectangle)
    {
        int componentCount = this.GetDescriptor().aswf().componentIds.Length;
        int[] componentIndices = new int[componentCount];
        int[] firstRows = new int[componentCount];
        int[] lastRows = new int[componentCount];
        int[] outsideOffsets = new int[componentCount];
        int[] lowerBounds = new int[componentCount];
        int[] upperBounds = new int[componentCount];
        // Number of MCU rows in the band, with row and col inclusive.
        int rowCount = col - row + 1;
        long blocksPerRow = 0L;
        long[] storedBlocks = new long[rowCount];
        for (int index = 0; index < componentCount; index++)
        {
            int componentIndex = this.FindComponentIndex(this.GetDescriptor().aswf().componentIds[index]);
            componentIndices[index] = componentIndex;
            LayerBlendHeader component = Descriptor.aswd().GetEntries()[componentIndex];
            short[][][] regionRows = this.regionBlocks[componentIndex];
            System.Collections.BitArray[] regionFlags = this.regionBlockFlags[componentIndex];
            // Buffers are allocated on the first scan after DecodeRegion, as V*rowCount block rows
            // inside the band by H*MCU-columns. Later scans of the same pass reuse them.
            if (regionRows == null)
            {
                aua.okw(component.GetPackedLow() * rowCount, component.GetPackedHigh() * Descriptor.aswm(), out regionRows, out regionFlags);
                this.regionBlocks[componentIndex] = regionRows;
                this.regionBlockFlags[componentIndex] = regionFlags;
            }
            short[][][] outsideRows = this.outsideBlocks[componentIndex];
            System.Collections.BitArray[] outsideFlags = this.outsideBlockFlags[componentIndex];
            if (outsideRows == null)
            {
                // The outside buffer holds V block rows for each MCU row not in the band.
                aua.okw(component.GetPackedLow() * (Descriptor.aang() - rowCount), component.GetPackedHigh() * Descriptor.aswm(), out outsideRows, out outsideFlags);
                this.outsideBlocks[componentIndex] = outsideRows;
                this.outsideBlockFlags[componentIndex] = outsideFlags;
            }
            // Total blocks per MCU row summed over the scan's components, for example 4*7+7+7=42
            // for 4:2:0 with 7 MCU columns. A band row is complete when its counter reaches this.
            blocksPerRow += component.GetPackedLow() * component.GetPackedHigh() * Descriptor.aswm();
            int verticalFactor = component.GetPackedLow();
            firstRows[index] = row * component.GetPackedLow();
            lastRows[index] = ((col * component.GetPackedLow()) + verticalFactor) - 1;
            // The lower bound is the last block row above the band, and the upper bound is the
            // first row below it. At the top of the image (firstRow 0), or when the band ends at
            // the last row, they collapse onto the band edge.
            lowerBounds[index] = (firstRows[index] > 0) ? (firstRows[index] - 1) : firstRows[index];
            upperBounds[index] = (lastRows[index] < ((count * component.GetPackedLow()) + verticalFactor) - 1) ? (lastRows[index] + 1) : lastRows[index];
        }
        // Work arrays for one MCU, one per block as counted by AssignScanComponents.
        short[][] dctBlocks = new short[Descriptor.aswf().EobRun()][];
        for (int index = 0; index < dctBlocks.Length; index++)
        {
            dctBlocks[index] = new short[64];
        }
        int bitDepth = Descriptor.aswd().GetBitDepth();
        Aspose.PSD.Multithreading.InterruptMonitor threadLocalInstance = Aspose.PSD.Multithreading.InterruptMonitor.ThreadLocalInstance;
        int usedBlocks = -1;
        for (int mcuRow = 0; mcuRow < Descriptor.aang(); mcuRow++)
        {
            if ((threadLocalInstance != null) && threadLocalInstance.IsInterrupted)
            {
                throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
            }
            for (int mcuColumn = 0; mcuColumn < Descriptor.aswm(); mcuColumn++)
            {
                // Arrays of the previous MCU are now held in the caches, so fresh arrays are
                // needed before loading the next MCU.
                if (usedBlocks > 0)
                {
                    for (int m = 0; m < usedBlocks; m++)
                    {
                        dctBlocks[m] = new short[64];
                    }
                }
                // First pass: copies each block's stored coefficients into its work array through
                // a pinned pointer. A null entry means no earlier scan touched that block, and its
                // work array stays zero.
                int blockIndex = 0;
                for (int k = 0; k < componentIndices.Length; k++)
                {
                    int componentIndex = componentIndices[k];
                    LayerBlendHeader component = Descriptor.aswd().GetEntries()[componentIndex];
                    short[][][] regionRows = this.regionBlocks[componentIndex];
                    System.Collections.BitArray[] regionFlags = this.regionBlockFlags[componentIndex];
                    short[][][] outsideRows = this.outsideBlocks[componentIndex];
                    System.Collections.BitArray[] outsideFlags = this.outsideBlockFlags[componentIndex];
                    int blockRows = component.GetEnd();
                    int blockColumns = component.GetExtent();
                    int firstRow = firstRows[k];
                    int lastRow = lastRows[k];
                    int startRow = mcuRow * Descriptor.aswh() * blockRows;
                    int startColumn = mcuColumn * blockColumns;
                    int blockRow = startRow;
                    for (int blockY = 0; blockY < blockRows; blockY++)
                    {
                        int blockColumn = startColumn;
                        for (int blockX = 0; blockX < blockColumns; blockX++)
                        {
                            fixed (short* target = dctBlocks[blockIndex++])
                            {
                                if ((blockRow < firstRow) || (blockRow > lastRow))
                                {
                                    // Rows above the band keep their own index. Rows below are
                                    // shifted to follow them: with firstRow 4 and upperBound 8,
                                    // block row 8 maps to outside row 8-8+4=4, directly after rows
                                    // 0–3.
                                    int offset = (blockRow <= lowerBounds[k]) ? outsideOffsets[k] : upperBounds[k];
                                    int outsideRow = (blockRow <= lowerBounds[k]) ? (blockRow - offset) : ((blockRow - offset) + firstRows[k]);
                                    short[] stored = outsideRows[outsideRow][blockColumn];
                                    if (stored != null)
                                    {
                                        if (outsideFlags[outsideRow][blockColumn])
                                        {
                                            mh.ita(stored, target);
                                        }
                                        else
                                        {
                                            mh.ita(stored, 64, target);
                                        }
                                    }
                                }
                                else
                                {
                                    short[] stored = regionRows[blockRow - firstRow][blockColumn];
                                    if (stored != null)
                                    {
                                        if (regionFlags[blockRow - firstRow][blockColumn])
                                        {
                                            mh.ita(stored, target);
                                        }
                                        else
                                        {
                                            mh.ita(stored, 64, target);
                                        }
                                    }
                                }
                            }
                            blockColumn++;
                        }
                        blockRow++;
                    }
                }
                // The decoder works on the loaded coefficients in place. A return of -1 ends the
                // scan before anything is stored back.
                if (this.entropyDecoder.DecodeBlock(dctBlocks) == -1)
                {
                    return;
                }
                // The number of arrays to replace before the next MCU.
                usedBlocks = blockIndex;
                blockIndex = 0;
                // Second pass: stores each refined block, with the same block order and row
                // mapping as the first pass, so every block goes back to the slot it was loaded
                // from.
                for (int k = 0; k < componentIndices.Length; k++)
                {
                    int componentIndex = componentIndices[k];
                    LayerBlendHeader component = Descriptor.aswd().GetEntries()[componentIndex];
                    short[][][] regionRows = this.regionBlocks[componentIndex];
                    System.Collections.BitArray[] regionFlags = this.regionBlockFlags[componentIndex];
                    short[][][] outsideRows = this.outsideBlocks[componentIndex];
                    System.Collections.BitArray[] outsideFlags = this.outsideBlockFlags[componentIndex];
                    int blockRows = component.GetEnd();
                    int blockColumns = component.GetExtent();
                    int firstRow = firstRows[k];
                    int lastRow = lastRows[k];
                    int startRow = mcuRow * Descriptor.aswh() * blockRows;
                    int startColumn = mcuColumn * blockColumns;
                    int blockRow = startRow;
                    for (int blockY = 0; blockY < blockRows; blockY++)
                    {
                        int blockColumn = startColumn;
                        for (int blockX = 0; blockX < blockColumns; blockX++)
                        {
                            short[] block = dctBlocks[blockIndex++];
                            bool quantized;
                            // Equal blocks share one cached array, so a stored entry can be the
                            // same instance as another block's.
                            short[] cached = this.GetCachedBlock(block, out quantized);
                            if ((blockRow < firstRow) || (blockRow > lastRow))
                            {
                                int offset = (blockRow <= lowerBounds[k]) ? outsideOffsets[k] : upperBounds[k];
                                int outsideRow = (blockRow <= lowerBounds[k]) ? (blockRow - offset) : ((blockRow - offset) + firstRows[k]);
                                outsideRows[outsideRow][blockColumn] = cached;
                                outsideFlags[outsideRow][blockColumn] = quantized;
                            }
                            else
                            {
                                regionRows[blockRow - firstRow][blockColumn] = cached;
                                regionFlags[blockRow - firstRow][blockColumn] = quantized;
                                // Band-relative MCU row. With firstRow 4 and V 2, block rows 4–5
                                // count toward row 0 and 6–7 toward row 1.
                                int rowIndex = (blockRow - firstRow) / component.GetPackedLow();
                                storedBlocks[rowIndex]++;
                                // When the count reaches the total, the MCU row is rendered. Later
                                // scans push the count higher and render it again with refined
                                // coefficients.
                                if (storedBlocks[rowIndex] >= blocksPerRow)
                                {
                                    int mcuLine = blockRow / component.GetPackedLow();
                                    // A strip is 8*Vmax pixels tall and is clipped to the
                                    // rectangle. With a strip height of 16, Y=20, Bottom=50 and
                                    // count 3: MCU row 1 covers y 20 with height 12, row 2 covers
                                    // 32 with height 16, and row 3 covers 48 with height 2.
                                    int lineHeight = 8 * this.GetDescriptor().aswd().GetDepth();
                                    int firstLine = rectangle.Y / lineHeight;
                                    int top = (mcuLine == firstLine) ? rectangle.Y : (mcuLine * lineHeight);
                                    int height = lineHeight;
                                    // On the final MCU row, the strip runs to the rectangle's
                                    // bottom. If that row is also the first, it spans the whole
                                    // rectangle height.
                                    if (mcuLine == count)
                                    {
                                        height = (mcuLine == firstLine) ? (rectangle.Bottom - rectangle.Y) : (rectangle.Bottom - (mcuLine * lineHeight));
                                    }
                                    else if (mcuLine == firstLine)
                                    {
                                        height = ((mcuLine + 1) * lineHeight) - rectangle.Y;
                                    }
                                    Rectangle area = new Rectangle(rectangle.X, top, rectangle.Width, height);
                                    if (bitDepth == 8)
                                    {
                                        this.lgs(firstRows, mcuLine, area);
                                    }
                                    else if (bitDepth == 12)
                                    {
                                        this.lgt(firstRows, mcuLine, area);
                                    }
                                    else
                                    {
                                        throw new NotSupportedException(StringTable.DecodeString(2109625823));
                                    }
                                }
                            }
                            blockColumn++;
                        }
                        blockRow++;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Non-interleaved baseline decoding over the component's own block grid (GetPosition rows by
    /// Mode columns, with no MCU padding). Each block is decoded in order and rendered when its row
    /// lies in the band.
    /// </summary>
    private void DecodeSingleBaseline(int row, int col, int count, Rectangle rectangle)
    {
        LayerBlendHeader component;
        int index = Descriptor.aswf().GetDcPredictors()[0];
        LayerBlendHeader[] components = Descriptor.aswd().GetEntries();
        component = components[index];
        byte[] samples = this.componentLookup[index];
        int verticalFactor = component.GetPackedLow();
        int firstRow = row * component.GetPackedLow();
        int lastRow = ((col * component.GetPackedLow()) + verticalFactor) - 1;
        int bitDepth = Descriptor.aswd().GetBitDepth();
        short[][] blocks = new short[1][];
        // For the 2x2 example with X=100 and Y=50, this walks 7 rows of 13 blocks each.
        int blockRows = component.GetPosition();
        int blockColumns = component.Mode;
        for (int blockRow = 0; blockRow < blockRows; blockRow++)
        {
            for (int blockColumn = 0; blockColumn < blockColumns; blockColumn++)
            {
                short[] block = new short[64];
                blocks[0] = block;
                // Decoding happens even for blocks outside the band, because each block's entropy
                // data has to be read before the next.
                this.entropyDecoder.DecodeBlock(blocks);
                // The band spans block rows row*V through col*V+V-1; for row 1, col 2 and V 2,
                // that is rows 2–5.
                if ((blockRow >= firstRow) && (blockRow <= lastRow))
                {
                    if (bitDepth == 8)
                    {
                        this.lgs(block, blockRow, blockColumn, firstRow, component, samples);
                    }
                    else if (bitDepth == 12)
                    {
                        this.lgt(block, blockRow, blockColumn, firstRow, component, samples);
                    }
                    else
                    {
                        throw new NotSupportedException(StringTable.DecodeString(2109625823));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Progressive decoding for a single-component scan. It follows the same load, decode, store
    /// and render cycle as the interleaved form, but on the component's unpadded block grid, and
    /// completion is counted against that component's blocks alone.
    /// </summary>
    private unsafe void DecodeSingleProgressive(int row, int col, int count, Rectangle rectangle)
    {
        LayerBlendHeader component;
        int componentCount = this.GetDescriptor().aswd().GetEntries().Length;
        int[] firstRows = new int[componentCount];
        int componentIndex = Descriptor.aswf().GetDcPredictors()[0];
        int slot = 0;
        component = null;
        // firstRows is filled for every frame component and passed to lgs/lgt. slot ends up equal
        // to the scan's component index.
        for (int i = 0; i < componentCount; i++)
        {
            if (i == componentIndex)
            {
                slot = i;
            }
            component = Descriptor.aswd().GetEntries()[i];
            firstRows[i] = row * component.GetPackedLow();
        }
        int rowCount = (col - row) + 1;
        long[] expectedBlocks = new long[rowCount];
        long[] storedBlocks = new long[rowCount];
        component = Descriptor.aswd().GetEntries()[componentIndex];
        // Blocks expected per band MCU row: V*Mode, except on the final MCU row, which has only
        // GetLength block rows. For example, with Position 7 and V 2, the last row expects 1*Mode.
        for (int mcuRow = row; mcuRow <= col; mcuRow++)
        {
            expectedBlocks[mcuRow - row] = (mcuRow == count) ? (component.GetLength() * component.Mode) : (component.GetPackedLow() * component.Mode);
        }
        short[][][] regionRows = this.regionBlocks[componentIndex];
        System.Collections.BitArray[] regionFlags = this.regionBlockFlags[componentIndex];
        if (regionRows == null)
        {
            aua.okw(component.GetPackedLow() * rowCount, component.GetPackedHigh() * Descriptor.aswm(), out regionRows, out regionFlags);
            this.regionBlocks[componentIndex] = regionRows;
            this.regionBlockFlags[componentIndex] = regionFlags;
        }
        short[][][] outsideRows = this.outsideBlocks[componentIndex];
        System.Collections.BitArray[] outsideFlags = this.outsideBlockFlags[componentIndex];
        if (outsideRows == null)
        {
            // The outside buffer covers the count+1 MCU rows of the image minus those in the band,
            // V block rows each.
            aua.okw(component.GetPackedLow() * ((count + 1) - rowCount), component.GetPackedHigh() * Descriptor.aswm(), out outsideRows, out outsideFlags);
            this.outsideBlocks[componentIndex] = outsideRows;
            this.outsideBlockFlags[componentIndex] = outsideFlags;
        }
        int verticalFactor = component.GetPackedLow();
        firstRows[slot] = row * component.GetPackedLow();
        int lastRow = ((col * component.GetPackedLow()) + verticalFactor) - 1;
        // Same bounds as the interleaved form. Here rows above the band use an offset of zero, and
        // rows below are shifted to follow them.
        int lowerBound = firstRows[slot] > 0 ? (firstRows[slot] - 1) : firstRows[slot];
        int upperBound = lastRow < (((count * component.GetPackedLow()) + verticalFactor) - 1) ? (lastRow + 1) : lastRow;
        int bitDepth = Descriptor.aswd().GetBitDepth();
        short[][] blocks = new short[1][];
        for (int blockRow = 0; blockRow < component.GetPosition(); blockRow++)
        {
            for (int blockColumn = 0; blockColumn < component.Mode; blockColumn++)
            {
                short[] block = new short[64];
                blocks[0] = block;
                int firstRow = firstRows[slot];
                // The block is pinned so that stored coefficients from earlier scans can be loaded
                // into it through a pointer before decoding.
                fixed (short* target = block)
                {
                    if ((blockRow < firstRow) || (blockRow > lastRow))
                    {
                        int offset = (blockRow <= lowerBound) ? 0 : upperBound;
                        int outsideRow = (blockRow <= lowerBound) ? (blockRow - offset) : ((blockRow - offset) + firstRows[slot]);
                        short[] stored = outsideRows[outsideRow][blockColumn];
                        if (stored != null)
                        {
                            if (outsideFlags[outsideRow][blockColumn])
                            {
                                mh.ita(stored, target);
                            }
                            else
                            {
                                mh.ita(stored, 64, target);
                            }
                        }
                    }
                    else
                    {
                        short[] stored = regionRows[blockRow - firstRows[slot]][blockColumn];
                        if (stored != null)
                        {
                            if (regionFlags[blockRow - firstRows[slot]][blockColumn])
                            {
                                mh.ita(stored, target);
                            }
                            else
                            {
                                mh.ita(stored, 64, target);
                            }
                        }
                    }
                }
                // The freshly loaded block is refined in place; the return value is not checked
                // here.
                this.entropyDecoder.DecodeBlock(blocks);
                short[] decoded = blocks[0];
                bool quantized;
                // The refined block goes to the cache and replaces the stored entry for its slot,
                // so the next scan loads these coefficients.
                short[] cached = this.GetCachedBlock(decoded, out quantized);
                if ((blockRow < firstRows[slot]) || (blockRow > lastRow))
                {
                    int offset = (blockRow <= lowerBound) ? 0 : upperBound;
                    int outsideRow = (blockRow <= lowerBound) ? (blockRow - offset) : ((blockRow - offset) + firstRows[slot]);
                    outsideRows[outsideRow][blockColumn] = cached;
                    outsideFlags[outsideRow][blockColumn] = quantized;
                }
                else
                {
                    regionRows[blockRow - firstRows[slot]][blockColumn] = cached;
                    regionFlags[blockRow - firstRows[slot]][blockColumn] = quantized;
                    int rowIndex = (blockRow - firstRows[slot]) / component.GetPackedLow();
                    storedBlocks[rowIndex]++;
                    // When the stored count reaches the expected count, the band MCU row is
                    // complete and is rendered. This again happens once per scan that completes
                    // it.
                    if (storedBlocks[rowIndex] >= expectedBlocks[rowIndex])
                    {
                        // Strip placement and clipping follow the interleaved form: 8*Vmax pixels
                        // per MCU row, trimmed to the rectangle on its first and final rows.
                        int mcuLine = blockRow / component.GetPackedLow();
                        int lineHeight = 8 * this.GetDescriptor().aswd().GetDepth();
                        int firstLine = rectangle.Y / lineHeight;
                        int top = (mcuLine == firstLine) ? rectangle.Y : (mcuLine * lineHeight);
                        int height = lineHeight;
                        if (mcuLine == count)
                        {
                            height = (mcuLine == firstLine) ? (rectangle.Bottom - rectangle.Y) : (rectangle.Bottom - (mcuLine * lineHeight));
                        }
                        else if (mcuLine == firstLine)
                        {
                            height = ((mcuLine + 1) * lineHeight) - rectangle.Y;
                        }
                        Rectangle area = new Rectangle(rectangle.X, top, rectangle.Width, height);
                        if (bitDepth == 8)
                        {
                            this.lgs(firstRows, mcuLine, area);
                        }
                        else if (bitDepth == 12)
                        {
                            this.lgt(firstRows, mcuLine, area);
                        }
                        else
                        {
                            throw new NotSupportedException(StringTable.DecodeString(2109625823));
                        }
                    }
                }
            }
        }
    }
}
