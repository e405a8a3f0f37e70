/// <summary>
/// Passes its read context to the xX base and adds nothing.
/// </summary>
internal sealed class SourceAdapter : xX
{
    internal SourceAdapter(ReadContext context)
        : base(context)
    {
    }
}
