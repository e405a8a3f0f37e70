/// <summary>
/// Reads a fixed header from the stream reader in InitializeSeeds and builds a FrameWriter2 from
/// it. GetGenerator returns null until that call has run. The values are read in a set order, so
/// changing the order of the reads would shift every later field.
/// </summary>
internal sealed class SeedGenerator2 : Prober
{
    private int height;

    private int width;

    private int offsetY;

    private int offsetX;

    private int lengthField;

    private FrameWriter2 frame;

    private FlagSettings flags = new FlagSettings();

    public SeedGenerator2(SegmentStreamReader d)
        : base(d)
    {
    }

    public FlagSettings GetEntropy()
    {
        return flags;
    }

    public FrameWriter2 GetGenerator()
    {
        return frame;
    }

    public override void InitializeSeeds()
    {
        if (SegmentStreamReader.TraceEnabled)
        {
            System.Console.WriteLine(StringTable2.Lookup(-2076525810));
        }
        // Width comes before height in the stream, and each 32-bit value is assembled from four
        // shorts.
        short[] array = new short[4];
        awje.ReadShorts(array);
        width = ByteOrderHelper.ReadInt32FromShorts(array);
        array = new short[4];
        awje.ReadShorts(array);
        height = ByteOrderHelper.ReadInt32FromShorts(array);
        if (SegmentStreamReader.TraceEnabled)
        {
            System.Console.WriteLine(StringTable2.Lookup(-2076525742) + width.ToString() + StringTable2.Lookup(-2076896511) + height.ToString());
        }
        array = new short[4];
        awje.ReadShorts(array);
        offsetX = ByteOrderHelper.ReadInt32FromShorts(array);
        array = new short[4];
        awje.ReadShorts(array);
        offsetY = ByteOrderHelper.ReadInt32FromShorts(array);
        if (SegmentStreamReader.TraceEnabled)
        {
            System.Console.WriteLine(StringTable2.Lookup(-2076525755) + offsetX.ToString() + StringTable2.Lookup(-2076896511) + offsetY.ToString());
        }
        // A single short carries the flags; their dyow setting is later passed to the frame
        // through brpc.
        short num = awje.ReadShort();
        flags.SetFlags(num);
        if (SegmentStreamReader.TraceEnabled)
        {
            System.Console.WriteLine(StringTable2.Lookup(-2076525719) + num.ToString());
        }
        // Only two shorts make up this 16-bit length value.
        array = new short[2];
        awje.ReadShorts(array);
        lengthField = ByteOrderHelper.ReadInt16FromShorts(array);
        if (SegmentStreamReader.TraceEnabled)
        {
            System.Console.WriteLine(StringTable2.Lookup(-2076525686) + lengthField.ToString());
        }
        int num2 = flags.dmlg(FlagSettings.dyow);
        int num3;
        // A height of -1 means the frame height is taken from lengthField with its top bit masked
        // off. For example, 0x8010 gives 16.
        if (height != -1)
        {
            num3 = height;
        }
        else
        {
            num3 = lengthField & 0x7FFF;
        }
        frame = new FrameWriter2(width, num3, awjc, awjb, awjd);
        frame.brpc(num2);
    }

    /// <summary>
    /// Returns the height as it was read, which may be -1, rather than the value that was given to
    /// the frame.
    /// </summary>
    public int GetSeed()
    {
        return height;
    }
}
