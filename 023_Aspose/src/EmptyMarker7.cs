/// <summary>
/// Declares an empty sealed class carrying the Marker attribute and a parameterless constructor.
/// </summary>
[Marker]
internal sealed class EmptyMarker7
{
    public EmptyMarker7()
    {
    }
}
