/// <summary>
/// An empty sealed class whose only member is a public parameterless constructor.
/// </summary>
internal sealed class PlaceholderMarker2
{
    public PlaceholderMarker2()
    {
    }
}
