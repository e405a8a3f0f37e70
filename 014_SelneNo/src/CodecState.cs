/// <summary>
/// Holds the state shared by the encoder and decoder.
/// </summary>
internal sealed class CodecState
{
    #region Public Fields

    public int Level;

    public bool IsEnabled;

    public uint Checksum;

    public byte Quality;

    public byte Strength;

    public bool UseFastPath;

    public CodecInfo PrimaryCodec;

    public CodecInfo SecondaryCodec;

    public BlockSizeKind BlockSize;

    /// <summary>
    /// Readonly fixes only the array reference. Callers can still change its two elements, and
    /// every holder of this state sees the change.
    /// </summary>
    public readonly int[] Pair = new int[2];

    public readonly Margins2 Lookup = new Margins2();

    /// <summary>
    /// These object fields start with fresh instances but are public and writable, so any caller
    /// can swap one out for every other user of this state.
    /// </summary>
    public MotionVectorSet Scratch = new MotionVectorSet();

    public PaletteSlot Filter = new PaletteSlot();

    public ImageHeader6 Mapper = new ImageHeader6();

    public EncoderInfo Encoder = new EncoderInfo();

    public ColorValue2 Decoder = new ColorValue2();

    public GlyphInfo Histogram = new GlyphInfo();

    public LayerRecord Transform = new LayerRecord();

    public CoefficientCounter Palette = new CoefficientCounter();

    public SegmentInfo Options = new SegmentInfo();

    #endregion

    /// <summary>
    /// Starts null and stays null until SetContext is called, because GetContext creates no
    /// default.
    /// </summary>
    private BlockContext context;

    private ByteBuffer buffer = new ByteBuffer();

    private int depth;

    /// <summary>
    /// Null until SetVolume is called. Unlike matrix, the constructor does not allocate it.
    /// </summary>
    private int[][][] volume;

    private int[][] matrix;

    private SegmentSet table = new SegmentSet();

    private bool ready;

    private int phase;

    private int count;

    private int limit;

    /// <summary>
    /// Like volume, this is null until SetValues is called.
    /// </summary>
    private int[] values;

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecState"/> class.
    /// </summary>
    public CodecState()
    {
        // Builds a 2 by 2 jagged matrix of zeros. The outer array is stored first so that
        // GetMatrix inside the loop returns it, and then each row is allocated.
        this.SetMatrix(new int[2][]);
        for (int i = 0; i < 2; i = checked(i + 1))
        {
            this.GetMatrix()[i] = new int[2];
        }
    }

    public BlockContext GetContext()
    {
        return this.context;
    }

    public void SetContext(BlockContext value)
    {
        this.context = value;
    }

    public ByteBuffer GetBuffer()
    {
        return this.buffer;
    }

    public void SetBuffer(ByteBuffer value)
    {
        this.buffer = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public int[][][] GetVolume()
    {
        return this.volume;
    }

    public void SetVolume(int[][][] value)
    {
        this.volume = value;
    }

    /// <summary>
    /// Returns the stored reference itself, so writes into its rows change this state.
    /// </summary>
    public int[][] GetMatrix()
    {
        return this.matrix;
    }

    /// <summary>
    /// Replaces the matrix with no shape check, so the 2 by 2 layout built by the constructor may
    /// no longer hold afterwards.
    /// </summary>
    public void SetMatrix(int[][] value)
    {
        this.matrix = value;
    }

    public SegmentSet GetTable()
    {
        return this.table;
    }

    public void SetTable(SegmentSet value)
    {
        this.table = value;
    }

    public bool GetReady()
    {
        return this.ready;
    }

    public void SetReady(bool value)
    {
        this.ready = value;
    }

    public int GetPhase()
    {
        return this.phase;
    }

    public void SetPhase(int value)
    {
        this.phase = value;
    }

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        this.count = value;
    }

    public int GetLimit()
    {
        return this.limit;
    }

    public void SetLimit(int value)
    {
        this.limit = value;
    }

    public int[] GetValues()
    {
        return this.values;
    }

    public void SetValues(int[] value)
    {
        this.values = value;
    }
}
