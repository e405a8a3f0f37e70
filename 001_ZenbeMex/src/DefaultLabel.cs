/// <summary>
/// An exception whose message is taken from the shared string table.
/// </summary>
internal sealed class DefaultLabel : ExceptionBase
{
    internal DefaultLabel()
        : base(StringTable2.Lookup(-2076439078))
    {
    }
}
