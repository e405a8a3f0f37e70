/// <summary>
/// Holds no state; it has only a parameterless constructor.
/// </summary>
internal sealed class EmptyMarker28
{
    public EmptyMarker28()
    {
    }
}
