/// <summary>
/// Accepts every character and succeeds only when TryReadString reads a string, reporting a length
/// of 1 in that case and 0 otherwise.
/// </summary>
internal sealed class StringTokenParser : TokenParser
{
    public StringTokenParser() { }

    internal override bool AcceptsChar(ItemList<char> items)
    {
        return true;
    }

    protected override bool TryParseToken(ItemList<char> items, out string token, out int length)
    {
        if (TryReadString(items, out token))
        {
            length = 1;
            return true;
        }
        length = 0;
        return false;
    }
}
