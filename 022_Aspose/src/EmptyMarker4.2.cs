/// <summary>
/// Declares a class with no state and only an empty parameterless constructor.
/// </summary>
internal sealed class EmptyMarker4
{
    public EmptyMarker4()
    {
    }
}
