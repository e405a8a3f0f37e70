/// <summary>
/// Empty sealed type whose only feature is the ConstantsMarkerAttribute applied to it.
/// </summary>
[ConstantsMarkerAttribute]
internal sealed class MarkedEmptyType
{
    public MarkedEmptyType()
    {
    }
}
