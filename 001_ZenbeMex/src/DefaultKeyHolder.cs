/// <summary>
/// A word sequence matcher built from one fixed string-table entry.
/// </summary>
internal sealed class DefaultKeyHolder : WordSequenceMatcher
{
    internal DefaultKeyHolder() : base(StringTable.GetString(1247614100))
    {
    }
}
