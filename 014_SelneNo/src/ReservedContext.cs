/// <summary>
/// Holds no state; only a parameterless constructor is defined.
/// </summary>
internal sealed class ReservedContext
{
    public ReservedContext()
    {
    }
}
