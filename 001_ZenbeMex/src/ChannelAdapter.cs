/// <summary>
/// Part handler whose length must be 7 or 9, which is checked before the base constructor runs.
/// Submit or Reset with a result provider sets the converter from ArrayHelper.awyf. Submit or Reset
/// with a ContentEncryptor takes the parameters from Select(1) on its dmmq(0) entry. Stream renders
/// those parameters through the converter, so the converter must be set first. The stream overloads
/// of Reset and Clear do nothing, and Submit and Clear without arguments throw.
/// </summary>
internal sealed class ChannelAdapter : PartHandler
{
    protected IShapeReader converter;

    protected IRecordLookup parameters;

    public ChannelAdapter(int height)
        : base(ValidateLength(height))
    {
    }

    private static int ValidateLength(int length)
    {
        if (length == 7 || length == 9)
        {
            return length;
        }

        throw new System.ArgumentException(StringTable2.Lookup(-2077843901), StringTable2.Lookup(-2077843814));
    }

    public override void Submit()
    {
        throw new CodecException2(80);
    }

    public override void Submit(IResultProvider br)
    {
        converter = ArrayHelper.awyf(br);
    }

    public override void Submit(ContentEncryptor m)
    {
        parameters = m.dmmq(0).Select(1);
    }

    public override short[] Samples()
    {
        return new short[2] { 4, 3 };
    }

    public override void Clear()
    {
        // Clearing without an argument always throws.
        throw new CodecException2(10);
    }

    public override void Reset(IResultProvider br)
    {
        converter = ArrayHelper.awyf(br);
    }

    public override void Reset(System.IO.Stream ms)
    {
    }

    public override void Reset(ContentEncryptor m)
    {
        parameters = m.dmmq(0).Select(1);
    }

    public override void Clear(System.IO.Stream ms)
    {
    }

    public override bool IsClosed()
    {
        return false;
    }

    public override IByteReader Stream()
    {
        return converter.Render(parameters);
    }
}
