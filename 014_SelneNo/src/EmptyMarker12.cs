/// <summary>
/// Empty class marked with Label. It has no state and only a parameterless constructor.
/// </summary>
[Label]
internal sealed class EmptyMarker12
{
    public EmptyMarker12()
    {
    }
}
