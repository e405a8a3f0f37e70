/// <summary>
/// An empty sealed class offering only a parameterless constructor.
/// </summary>
internal sealed class ReservedMarker3
{
    public ReservedMarker3()
    {
    }
}
