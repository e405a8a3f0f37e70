/// <summary>
/// Empty marker class with no members.
/// </summary>
internal sealed class LayoutMarker
{
    public LayoutMarker()
    {
    }
}
