/// <summary>
/// Empty sealed class marked with LabelAttribute, having only a parameterless constructor.
/// </summary>
[LabelAttribute]
internal sealed class ReservedMarker4
{
    public ReservedMarker4()
    {
    }
}
