/// <summary>
/// Named item whose name is a fixed string-table entry passed to the base.
/// </summary>
internal sealed class DefaultNamedItem3 : NamedBase2 {
    internal DefaultNamedItem3() : base(StringTable2.Lookup(-2076428712)) {
    }
}
