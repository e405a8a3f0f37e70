/// <summary>
/// Has no fields and only a public parameterless constructor, so its instances carry no data.
/// </summary>
internal sealed class EmptyMarker
{
    public EmptyMarker()
    {
    }
}
