/// <summary>
/// Stateless class with no members beyond its public parameterless constructor.
/// </summary>
internal sealed class ReservedMarker9
{
    public ReservedMarker9()
    {
    }
}
