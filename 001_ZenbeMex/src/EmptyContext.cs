/// <summary>
/// Adds nothing to AbstractBase2; constructing it only runs the base constructor.
/// </summary>
internal sealed class EmptyContext : AbstractBase2
{
    public EmptyContext()
    {
    }
}
