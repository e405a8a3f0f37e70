/// <summary>
/// Passes one fixed string from the shared string table to its base layout.
/// </summary>
internal sealed class DefaultSettings5 : DefaultLayoutBase
{
    internal DefaultSettings5() : base(StringTable2.Lookup(-2076439022))
    {
    }
}
