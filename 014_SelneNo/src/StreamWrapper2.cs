internal sealed partial class StreamWrapper2 : ValueNodeBase
{
    private readonly InnerReader reader;

    private readonly bool isOwned;

    /// <summary>
    /// Builds a wrapper for a value; reader and isOwned are readonly, so only a constructor can
    /// assign them.
    /// </summary>
    internal static StreamWrapper2 Create(ValueBase value)
    {
        return new StreamWrapper2(value);
    }

    public InnerReader GetReader()
    {
        return this.reader;
    }

    public bool GetIsOwned()
    {
        return this.isOwned;
    }
}
