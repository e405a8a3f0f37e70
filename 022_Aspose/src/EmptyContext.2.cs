/// <summary>
/// ContextBase subclass with no members beyond a parameterless constructor.
/// </summary>
internal sealed class EmptyContext : ContextBase
{
    public EmptyContext()
    {
    }
}
