/// <summary>
/// Holds the settings of a codec.
/// </summary>
internal sealed class CodecOptions
{
    /// <summary>
    /// Fields without an initializer start at false or zero, and the rest take the explicit
    /// defaults below; the constructor sets nothing.
    /// </summary>
    private bool active;
    private bool flagged;
    private long startOffset;
    private int mode;
    private ExportSettings encoder;
    private int count;
    private long anchor;
    private long span;
    private int stage;
    private int shift;
    private int rank2;
    /// <summary>
    /// Most int settings start at -1. Nothing in this class reads or checks these values, so any
    /// meaning given to -1 lies with the code that reads the properties.
    /// </summary>
    private int quantizer = -1;
    private int option = -1;
    private int step = -1;
    private int level = -1;
    private int phase = -1;
    private int rank = -1;
    /// <summary>
    /// EndOffset and Interval start at -100 and 50, while StartOffset, Anchor and Span start at 0.
    /// </summary>
    private long endOffset = -100L;
    private long interval = 50L;
    private int quality = 2;
    private int index = -1;
    /// <summary>
    /// Palette, Weights and Table take their starting references from DefaultFontSource when the
    /// instance is created; their setters store whatever reference is passed, without copying, and
    /// accept null.
    /// </summary>
    private DoubleQuad palette = DefaultFontSource.DefaultPalette;
    private double[] weights = DefaultFontSource.DefaultWeights;
    /// <summary>
    /// All four long bounds and both int bounds start at the minimum of their type, so a bound that
    /// was never assigned cannot be told apart from one set to that minimum.
    /// </summary>
    private long minValue = long.MinValue;
    private long maxValue = long.MinValue;
    private long minLimit = long.MinValue;
    private long maxLimit = long.MinValue;
    private int slot = -1;
    private int[] table = DefaultFontSource.DefaultTable;
    private int row = -1;
    private int column = -1;
    private int depth = -1;
    private int sub = -1;
    /// <summary>
    /// Apart from the zero-initialized ints, Resolution and Quality are the only int settings that
    /// start at neither -1 nor int.MinValue.
    /// </summary>
    private int resolution = 8720;
    private int channel = -1;
    private int lowBound = int.MinValue;
    private int highBound = int.MinValue;
    private int group = -1;

    internal CodecOptions()
    {
    }

    /// <summary>
    /// Every property except Encoder is a plain pass-through with no validation, so any value,
    /// negative ones included, is stored as given.
    /// </summary>
    internal bool Active
    {
        get { return active; }
        set { active = value; }
    }

    public int Quantizer
    {
        get { return quantizer; }
        set { quantizer = value; }
    }

    public int Option
    {
        get { return option; }
        set { option = value; }
    }

    public int Step
    {
        get { return step; }
        set { step = value; }
    }

    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    public int Phase
    {
        get { return phase; }
        set { phase = value; }
    }

    public int Rank
    {
        get { return rank; }
        set { rank = value; }
    }

    public bool Flagged
    {
        get { return flagged; }
        set { flagged = value; }
    }

    public long StartOffset
    {
        get { return startOffset; }
        set { startOffset = value; }
    }

    public long EndOffset
    {
        get { return endOffset; }
        set { endOffset = value; }
    }

    public long Interval
    {
        get { return interval; }
        set { interval = value; }
    }

    public int Mode
    {
        get { return mode; }
        set { mode = value; }
    }

    public int Quality
    {
        get { return quality; }
        set { quality = value; }
    }

    /// <summary>
    /// The getter substitutes DefaultFontSource.DefaultEncoder while the field is null, so reading
    /// Encoder does not show whether a value was assigned, and setting null brings back the
    /// fallback.
    /// </summary>
    public ExportSettings Encoder
    {
        get
        {
            if (encoder == null)
            {
                return DefaultFontSource.DefaultEncoder;
            }

            return encoder;
        }
        set { encoder = value; }
    }

    /// <summary>
    /// Returns the raw field without the fallback, so callers can tell an unset encoder (null) from
    /// one set explicitly.
    /// </summary>
    internal ExportSettings Encoder2
    {
        get { return encoder; }
    }

    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    public DoubleQuad Palette
    {
        get { return palette; }
        set { palette = value; }
    }

    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    public double[] Weights
    {
        get { return weights; }
        set { weights = value; }
    }

    internal long Anchor
    {
        get { return anchor; }
        set { anchor = value; }
    }

    internal long Span
    {
        get { return span; }
        set { span = value; }
    }

    /// <summary>
    /// Nothing enforces MinValue &lt;= MaxValue or MinLimit &lt;= MaxLimit; each bound is stored
    /// independently.
    /// </summary>
    internal long MinValue
    {
        get { return minValue; }
        set { minValue = value; }
    }

    internal long MaxValue
    {
        get { return maxValue; }
        set { maxValue = value; }
    }

    internal long MinLimit
    {
        get { return minLimit; }
        set { minLimit = value; }
    }

    internal long MaxLimit
    {
        get { return maxLimit; }
        set { maxLimit = value; }
    }

    public int Slot
    {
        get { return slot; }
        set { slot = value; }
    }

    public int[] Table
    {
        get { return table; }
        set { table = value; }
    }

    public int Row
    {
        get { return row; }
        set { row = value; }
    }

    public int Column
    {
        get { return column; }
        set { column = value; }
    }

    public int Depth
    {
        get { return depth; }
        set { depth = value; }
    }

    public int Sub
    {
        get { return sub; }
        set { sub = value; }
    }

    public int Stage
    {
        get { return stage; }
        set { stage = value; }
    }

    public int Shift
    {
        get { return shift; }
        set { shift = value; }
    }

    public int Rank2
    {
        get { return rank2; }
        set { rank2 = value; }
    }

    public int Resolution
    {
        get { return resolution; }
        set { resolution = value; }
    }

    public int Channel
    {
        get { return channel; }
        set { channel = value; }
    }

    internal int LowBound
    {
        get { return lowBound; }
        set { lowBound = value; }
    }

    internal int HighBound
    {
        get { return highBound; }
        set { highBound = value; }
    }

    public int Group
    {
        get { return group; }
        set { group = value; }
    }
}
