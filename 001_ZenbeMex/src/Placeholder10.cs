/// <summary>
/// An exception that takes no arguments; its message comes from a fixed string table entry.
/// </summary>
internal sealed class Placeholder10 : ExceptionBase
{
    internal Placeholder10()
        : base(StringTable2.Lookup(-2076442285))
    {
    }
}
