/// <summary>
/// Empty sealed class with only a public parameterless constructor.
/// </summary>
internal sealed class ReservedMarker
{
    public ReservedMarker()
    {
    }
}
