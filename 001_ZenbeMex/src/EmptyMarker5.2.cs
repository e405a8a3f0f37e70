/// <summary>
/// Sealed class with no state or behavior beyond a parameterless constructor.
/// </summary>
internal sealed class EmptyMarker5
{
    public EmptyMarker5()
    {
    }
}
