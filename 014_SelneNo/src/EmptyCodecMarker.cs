/// <summary>
/// Empty marker type with no members besides its default constructor.
/// </summary>
internal sealed class EmptyCodecMarker
{
    public EmptyCodecMarker()
    {
    }
}
