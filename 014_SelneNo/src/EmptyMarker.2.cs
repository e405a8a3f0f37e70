/// <summary>
/// Carries no data or behavior; it defines only a parameterless constructor.
/// </summary>
internal sealed class EmptyMarker
{
    public EmptyMarker()
    {
    }
}
