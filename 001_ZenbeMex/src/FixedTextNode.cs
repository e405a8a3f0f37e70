/// <summary>
/// Exception whose message is one fixed string from the string table.
/// </summary>
internal sealed class FixedTextNode
    : MessageExceptionBase
{
    internal FixedTextNode()
        : base(StringTable2.Lookup(-2076439950))
    {
    }
}
