/// <summary>
/// A keyword token whose text is one fixed string-table entry.
/// </summary>
internal sealed class FixedCssKeyword : CssKeywordToken
{
    internal FixedCssKeyword() : base(StringTable.Get(-612477653))
    {
    }
}
