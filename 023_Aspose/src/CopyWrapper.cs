/// <summary>
/// Adds nothing to ContextBase and is built only from a prototype.
/// </summary>
internal sealed class CopyWrapper : ContextBase
{
    internal CopyWrapper(ContextBase prototype)
        : base(prototype)
    {
    }
}
