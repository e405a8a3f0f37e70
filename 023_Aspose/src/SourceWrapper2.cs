/// <summary>
/// Passes a ReadContext to BaseReader and adds nothing else.
/// </summary>
internal sealed class SourceWrapper2 : BaseReader
{
    internal SourceWrapper2(ReadContext context)
        : base(context)
    {
    }
}
