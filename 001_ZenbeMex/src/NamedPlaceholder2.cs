/// <summary>
/// An ErrorBase whose message is one fixed string table entry.
/// </summary>
internal sealed class NamedPlaceholder2 : ErrorBase
{
    internal NamedPlaceholder2()
        : base(StringTable.Get(1247618695))
    {
    }
}
