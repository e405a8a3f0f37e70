/// <summary>
/// Carries no state or behavior beyond its parameterless constructor.
/// </summary>
internal sealed class EmptyMarker2
{
    public EmptyMarker2()
    {
    }
}
