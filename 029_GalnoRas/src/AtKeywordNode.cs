/// <summary>
/// A valid at-keyword token looks like "@top-center".
/// </summary>
internal sealed class AtKeywordNode : NamedRangeBase {
    public AtKeywordNode(StringSlice context, string source) : base(context, source) {
    }

    public override CssTokenType __ne21344cafc12eb069cfbe3db()
    {
        return CssTokenType.AtKeywordToken;
    }

    /// <summary>
    /// Rebuilds the token text from a string-table prefix followed by GetName().
    /// </summary>
    public override string ToString()
    {
        return StringTable.Lookup(678562208) + GetName();
    }
}
