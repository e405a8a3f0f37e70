/// <summary>
/// Column set built with a string looked up from StringTable2.
/// </summary>
internal sealed class DefaultPolicy3 : ColumnSetBase
{
    internal DefaultPolicy3()
        : base(StringTable2.Lookup(-2076439651))
    {
    }
}
