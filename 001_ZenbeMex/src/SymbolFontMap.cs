/// <summary>
/// An encoding that remaps four character codes, for example 61623 to 8226 and 0 to 32. The change
/// list is built once by the static constructor and shared by every instance.
/// </summary>
internal sealed class SymbolFontMap : EncodingBase
{
    static SymbolFontMap()
    {
        SymbolFontMap.changes = new ChangeList();
        SymbolFontMap.changes.Add(61623, 8226);
        SymbolFontMap.changes.Add(0, 32);
        SymbolFontMap.changes.Add(8899, 8746);
        SymbolFontMap.changes.Add(8901, 8729);
    }

    public SymbolFontMap() : base(SymbolFontMap.changes)
    {
    }

    private static readonly ChangeList changes;
}
