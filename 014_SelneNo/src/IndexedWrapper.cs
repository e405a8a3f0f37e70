/// <summary>
/// ReaderException that also carries an integer Index from its first argument.
/// </summary>
internal sealed class IndexedWrapper : ReaderException
{
    public int Index;

    public IndexedWrapper(int defaultValue, ICounterState customOption) : base(customOption)
    {
        Index = defaultValue;
    }
}
