/// <summary>
/// Node whose only setup is the name passed to the base constructor.
/// </summary>
internal sealed class PlaceholderNode2 : ColumnSetBase
{
    internal PlaceholderNode2()
        : base(StringTable2.Lookup(-2076440496))
    {
    }
}
