/// <summary>
/// Base for probes that read a fixed header.
/// </summary>
internal abstract class EntropyProbeBase : Prober
{
    /// <summary>
    /// Decode fills these four fields in order: firstValue, secondValue, thirdValue, then
    /// fourthValue.
    /// </summary>
    protected int firstValue;
    protected int secondValue;
    protected int thirdValue;
    protected int fourthValue;
    protected HeadingState accumulator = new HeadingState();

    /// <summary>
    /// Initializes a new instance of the EntropyProbeBase class.
    /// </summary>
    /// <param name="reader">The reader.</param>
    public EntropyProbeBase(SegmentStreamReader reader)
        : base(reader)
    {
    }

    /// <summary>
    /// Reads the header values.
    /// </summary>
    public override void Decode()
    {
        // Each value is built from a new four-short array. ByteOrderHelper.ReadInt32FromShorts
        // combines the array into one int. Because the fields follow the order of the reads,
        // changing the order of these blocks changes which field gets which value.
        short[] words = new short[4];
        RandomSource.ReadShorts(words);
        this.firstValue = ByteOrderHelper.ReadInt32FromShorts(words);
        words = new short[4];
        RandomSource.ReadShorts(words);
        this.secondValue = ByteOrderHelper.ReadInt32FromShorts(words);
        // The trace lines run only when SegmentStreamReader.TraceEnabled is set, and they change
        // no state.
        if (SegmentStreamReader.TraceEnabled)
        {
            System.Console.WriteLine(StringTable2.Lookup(-2076525742) + this.firstValue.ToString() + StringTable2.Lookup(-2076896511) + this.secondValue.ToString());
        }

        words = new short[4];
        RandomSource.ReadShorts(words);
        this.thirdValue = ByteOrderHelper.ReadInt32FromShorts(words);
        words = new short[4];
        RandomSource.ReadShorts(words);
        this.fourthValue = ByteOrderHelper.ReadInt32FromShorts(words);
        if (SegmentStreamReader.TraceEnabled)
        {
            System.Console.WriteLine(StringTable2.Lookup(-2076525859) + this.thirdValue.ToString() + StringTable2.Lookup(-2076897292) + this.fourthValue.ToString());
        }

        // After the four values, Decode reads one short and passes it to accumulator.SetLevel.
        short level = RandomSource.ReadShort();
        this.accumulator.SetLevel(level);
        if (SegmentStreamReader.TraceEnabled)
        {
            System.Console.WriteLine(StringTable2.Lookup(-2076525884) + level.ToString());
        }
    }
}
