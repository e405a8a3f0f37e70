/// <summary>
/// Empty marker class with no members.
/// </summary>
internal sealed class StyleMarker
{
    public StyleMarker()
    {
    }
}
