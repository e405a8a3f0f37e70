/// <summary>
/// Stateless class whose only member is a public parameterless constructor.
/// </summary>
internal sealed class EmptyMarker4
{
    public EmptyMarker4()
    {
    }
}
