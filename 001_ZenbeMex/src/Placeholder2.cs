/// <summary>
/// A default layout whose name is a fixed string-table entry; the class adds nothing else.
/// </summary>
internal sealed class Placeholder2 : DefaultLayoutBase
{
    internal Placeholder2() : base(StringTable2.Lookup(-2076441760))
    {
    }
}
