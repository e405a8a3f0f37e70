/// <summary>
/// Empty class tagged with ConstantsMarker, having nothing beyond its constructor.
/// </summary>
[ConstantsMarker]
internal sealed class ReservedMarker
{
    public ReservedMarker()
    {
    }
}
