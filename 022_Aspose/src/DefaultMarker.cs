/// <summary>
/// Empty class: a public parameterless constructor and no fields or other members.
/// </summary>
internal sealed class DefaultMarker
{
    public DefaultMarker()
    {
    }
}
