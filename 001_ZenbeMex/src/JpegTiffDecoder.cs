internal sealed partial class JpegTiffDecoder : CommandHandlerBase {
    internal uint ImageWidth;
    internal uint ImageHeight;
    internal byte BitsPerSample;
    internal bool HasAlpha;
    internal bool IsTiled;
    internal byte ComponentCount;
    internal byte Compression;
    internal byte Predictor;
    internal byte PhotometricInterpretation;
    internal byte Orientation;
    internal ushort RowsPerStrip;
    internal ChunkSettings InputStream;
    private BitBuffer primaryBuffer;
    private BitBuffer secondaryBuffer;
    private uint scanStart;
    private uint scanEnd;
    private uint mcuRows;
    private uint mcuColumns;
    private uint mcuIndex;
    private uint rowIndex;
    private byte maxHSampling;
    private byte maxVSampling;
    private byte precision;
    private bool headerRead;
    private bool tablesRead;
    private byte marker;
    private bool hasRestart;
    private byte scanComponentCount;
    private uint restartInterval;
    private uint restartsLeft;
    private bool isProgressive;
    private bool isArithmetic;
    private short dcPrediction;
    private uint eobRun;
    private bool inScan;
    private byte successiveApproximation;
    private ErrorLog errorLog;
    private BitStreamReader bitReader;
    private bool endOfData;
    private uint spectralStart;
    private uint spectralEnd;
    private uint approximationHigh;
    private uint approximationLow;
    private byte[][] quantTables;
    private byte[][] dcTables;
    private byte[][] acTables;
    private byte[][][] componentRows;
    private uint imageOffset;
    private uint imageByteCount;
    private uint tablesOffset;
    private uint tablesByteCount;
    private JpegTiffDecoder.JpegHeader header;
    private uint stripIndex;
    private uint stripOffset;
    private uint stripByteCount;
    private bool stripStarted;
    private uint bytesRemaining;
    private ushort processMode;
    private int bufferPosition;
    private JpegTiffDecoder.ScanTable scanTable;
    private byte[] pendingData;
    private bool finished;
    /// <summary>
    /// C# runs field initializers like these before the base constructor, so these arrays already
    /// exist while CommandHandlerBase is being constructed. Each has three slots, the same count as
    /// the per-component arrays below.
    /// </summary>
    internal uint[] TileOffsets = new uint[3];
    internal uint[] TileSizes = new uint[3];
    internal uint[] RowBytes = new uint[3];
    /// <summary>
    /// Four slots per table kind. These are separate from the quantTables, dcTables and acTables
    /// fields, which start null.
    /// </summary>
    private byte[][] quantTableData = new byte[4][];
    private byte[][] dcTableData = new byte[4][];
    private byte[][] acTableData = new byte[4][];
    /// <summary>
    /// The per-component settings share one index and hold three entries each, so only three
    /// components fit.
    /// </summary>
    private byte[] componentIds = new byte[3];
    private byte[] horizontalSampling = new byte[3];
    private byte[] verticalSampling = new byte[3];
    private byte[] quantSelectors = new byte[3];
    private byte[] tableSelectors = new byte[3];
    private JpegTiffDecoder.ComponentState[] componentStates = new JpegTiffDecoder.ComponentState[3];
    /// <summary>
    /// The input and output buffers are 2048 bytes each, allocated per decoder.
    /// </summary>
    private byte[] inputBuffer = new byte[2048];
    private byte[] outputBuffer = new byte[2048];

    public JpegTiffDecoder(ByteSink2 sink, ImageOptions options, string name) : base(sink, options, name) {
        // primaryBuffer, typed BitBuffer, receives a HuffmanBuffer; the constructor does not set
        // secondaryBuffer.
        primaryBuffer = new HuffmanBuffer();
    }

    /// <summary>
    /// Seven tag entries, each giving a tag, two count values, a type, a running index from 66 to
    /// 72, two flags and a name from StringTable2. The three table tags use -1 for both counts and
    /// set the second flag, while the offset and byte-count tags set the first flag.
    /// </summary>
    private static readonly SortKey[] tagDefinitions = new SortKey[]{new SortKey(TagId.JPEGIFOFFSET, 1, 1, TagType.LONG, 66, true, false, StringTable2.Lookup(-2076470467)), new SortKey(TagId.JPEGIFBYTECOUNT, 1, 1, TagType.LONG, 67, true, false, StringTable2.Lookup(-2076470439)), new SortKey(TagId.JPEGQTABLES, -1, -1, TagType.LONG, 68, false, true, StringTable2.Lookup(-2076470401)), new SortKey(TagId.JPEGDCTABLES, -1, -1, TagType.LONG, 69, false, true, StringTable2.Lookup(-2076470419)), new SortKey(TagId.JPEGACTABLES, -1, -1, TagType.LONG, 70, false, true, StringTable2.Lookup(-2076470382)), new SortKey(TagId.JPEGPROC, 1, 1, TagType.SHORT, 71, false, false, StringTable2.Lookup(-2076470393)), new SortKey(TagId.JPEGRESTARTINTERVAL, 1, 1, TagType.SHORT, 72, false, false, StringTable2.Lookup(-2076470352))};

    /// <summary>
    /// componentStates holds one of these per component. Because this is a struct, each one is
    /// updated in place through its array element rather than through a copy.
    /// </summary>
    private struct ComponentState {
        /// <summary>
        /// Hidden from debugger variable views, as are the other four fields.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsSet;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public JpegTiffDecoder.JpegHeader Owner;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public uint Start;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public uint End;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public uint Position;
    }
}
