/// <summary>
/// A sealed class with no state and only a parameterless constructor.
/// </summary>
internal sealed class EmptyMarker4
{
    public EmptyMarker4() { }
}
