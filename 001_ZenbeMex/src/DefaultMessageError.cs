/// <summary>
/// Error type whose message is a fixed string-table entry.
/// </summary>
internal sealed class DefaultMessageError : ErrorBase
{
    internal DefaultMessageError() : base(StringTable2.Lookup(-2076429768))
    {
    }
}
