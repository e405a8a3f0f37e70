/// <summary>
/// Marks the end of token input: it reports EofToken, has no target slice and prints a looked-up
/// display string.
/// </summary>
internal struct EndOfInputToken : IStyleToken, IHasTarget
{
    public StringSlice GetTarget()
    {
        return null;
    }

    public CssTokenType TokenType
    {
        get { return CssTokenType.EofToken; }
    }

    public override string ToString()
    {
        return StringTable.Lookup(678562298);
    }
}
