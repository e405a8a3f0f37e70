/// <summary>
/// Empty sealed class tagged with ConstantsMarker that has only a parameterless constructor.
/// </summary>
[ConstantsMarker]
internal sealed class MarkerAttributeHolder2
{
    public MarkerAttributeHolder2(): base()
    {
    }
}
