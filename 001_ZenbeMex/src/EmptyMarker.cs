/// <summary>
/// A stateless class that holds no data and has only a parameterless constructor.
/// </summary>
internal sealed class EmptyMarker
{
    public EmptyMarker()
    {
    }
}
