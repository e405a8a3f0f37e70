/// <summary>
/// Wraps a coded value that the constructor treats as a NodeList. Its first two items are converted
/// through CssLength.FromAny into the two keys returned by the getters.
/// </summary>
internal sealed class KeyPair : TypedWrapper
{
    private readonly WeightedOwner _firstKey;
    private readonly WeightedOwner _secondKey;

    private KeyPair(CodedValue value) : base(value)
    {
        var list = value as NodeList;
        _firstKey = CssLength.FromAny(list[0]);
        _secondKey = CssLength.FromAny(list[1]);
    }

    internal static KeyPair Create(CodedValue value)
    {
        return new KeyPair(value);
    }

    public WeightedOwner GetFirstKey()
    {
        return _firstKey;
    }

    public WeightedOwner GetSecondKey()
    {
        return _secondKey;
    }
}
