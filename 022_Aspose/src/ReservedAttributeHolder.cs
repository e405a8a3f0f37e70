/// <summary>
/// Empty sealed class tagged with ConstantsMarker that has only a parameterless constructor.
/// </summary>
[ConstantsMarker]
internal sealed class ReservedAttributeHolder
{
    public ReservedAttributeHolder(): base()
    {
    }
}
