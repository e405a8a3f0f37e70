/// <summary>
/// Empty sealed class carrying only the Marker attribute and a default constructor.
/// </summary>
[Marker]
internal sealed class ReservedMarker2
{
    public ReservedMarker2()
    {
    }
}
