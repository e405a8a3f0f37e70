/// <summary>
/// Empty class: it has no fields and only a parameterless constructor.
/// </summary>
[Label]
internal sealed class PlaceholderMarker
{
    public PlaceholderMarker()
    {

    }
}
