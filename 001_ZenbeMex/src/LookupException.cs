/// <summary>
/// Has one constructor, which passes a fixed string-table entry to the DefaultLayoutBase
/// constructor.
/// </summary>
internal sealed class LookupException : DefaultLayoutBase
{
    internal LookupException()
        : base(StringTable2.Lookup(-2076442613))
    {
    }
}
