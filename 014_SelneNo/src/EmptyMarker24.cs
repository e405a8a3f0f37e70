/// <summary>
/// Represents EmptyMarker24.
/// </summary>
[LabelAttribute]
internal sealed class EmptyMarker24
{
    public EmptyMarker24()
    {
    }
}
