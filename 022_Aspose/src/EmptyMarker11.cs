/// <summary>
/// An empty sealed marker type with only a parameterless constructor and no state.
/// </summary>
internal sealed class EmptyMarker11
{
    public EmptyMarker11()
    {
    }
}
