/// <summary>
/// Has no state or behavior beyond its parameterless constructor.
/// </summary>
internal sealed class NoOpHandler
{
    public NoOpHandler()
    {
    }
}
