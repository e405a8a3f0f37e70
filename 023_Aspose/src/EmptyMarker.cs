/// <summary>
/// Class with no state or behaviour beyond its empty constructor.
/// </summary>
internal sealed class EmptyMarker
{
    public EmptyMarker()
    {
    }
}
