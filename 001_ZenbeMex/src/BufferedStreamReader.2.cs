internal sealed partial class BufferedStreamReader : StreamBase2
{
    internal ParseOptions ParseOptions;
    internal FaxEncoding Table;
    internal InputBuffer Input;
    internal int Columns;
    internal int Rows;
    internal int BlockIndex;
    internal string Name;
    internal int Count;
    internal string Description;
    internal ErrorReporter2.CodecOptions Options;
    /// <summary>
    /// Unlike secondarySource, this one is not assigned by the constructor, so it is null right
    /// after construction.
    /// </summary>
    private ByteSource7 primarySource;
    private ByteSource7 secondarySource;
    private int stateValue1;
    private int stateValue2;
    private int stateValue3;
    private DecodeState state;
    private byte[] buffer;
    private int bufferPosition;
    private int bufferLength;
    private int bufferCapacity;
    private int[] runLengths;
    private int runIndex;
    private int runCount;
    private int currentColor;
    private int currentPosition;
    private int lineIndex;
    private int lineCount;
    private int lineWidth;
    private BitReader bitReader;
    private bool endOfData;
    private byte[] referenceLine;
    private int referencePosition;
    private int referenceLength;
    private int outputPosition;
    private byte[] outputLine;
    private int outputLength;

    /// <summary>
    /// Passes the reporter, descriptor and name straight to the base class; apart from
    /// secondarySource, every field keeps its default value of null, zero or false after
    /// construction.
    /// </summary>
    public BufferedStreamReader(ErrorReporter2 reporter, Descriptor2 descriptor, string name)
        : base(reporter, descriptor, name)
    {
        // MemoryStore is assignable to ByteSource7, so the secondary source starts as an in-memory
        // store instead of null.
        secondarySource = new MemoryStore();
    }
}
