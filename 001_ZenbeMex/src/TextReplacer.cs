/// <summary>
/// Represents a replacer.
/// </summary>
internal sealed class TextReplacer : ISymbolResolver
{
    /// <summary>
    /// input
    /// </summary>
    private readonly string searchText;

    /// <summary>
    /// output
    /// </summary>
    private readonly string replacementText;

    public TextReplacer(string oldValue, string newValue, bool hideTheName = false)
    {
        searchText = StringExtensions.EnsureNotBlank(oldValue, StringTable2.Lookup(-2077088351));

        // With hideTheName set, matches become spaces of equal length, so "abc" turns into three
        // spaces and the text length stays the same. Otherwise a null newValue makes matches get
        // deleted.
        replacementText = hideTheName
            ? new string(' ', oldValue.Length)
            : (newValue ?? string.Empty);
    }

    public string ResolveSymbol(string original)
    {
        // Replaces every occurrence using ordinal comparison; input without matches comes back
        // unchanged.
        return original.Replace(searchText, replacementText);
    }

    public override string ToString()
    {
        return StringTable2.Lookup(-2077088290) + replacementText + StringTable2.Lookup(-2077088312) + searchText + StringTable2.Lookup(-2077088258);
    }
}
