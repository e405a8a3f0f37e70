/// <summary>
/// Sealed ContextBase subtype that adds nothing and passes another ContextBase to its base
/// constructor.
/// </summary>
sealed class CopyTemplate : ContextBase
{
    internal CopyTemplate (ContextBase original) : base(original)
    {
    }
}
