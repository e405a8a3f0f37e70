/// <summary>
/// A column set built with one fixed name from the string table.
/// </summary>
internal sealed class PlaceholderEntry : ColumnSetBase
{
    internal PlaceholderEntry() : base(StringTable2.Lookup(-2076439696))
    {
    }
}
