/// <summary>
/// Sealed class with no state or behavior beyond its parameterless constructor.
/// </summary>
internal sealed class EmptyContext6
{
    public EmptyContext6()
    {
    }
}
