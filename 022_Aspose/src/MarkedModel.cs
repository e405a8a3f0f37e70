/// <summary>
/// Empty sealed class marked with the ConstantsMarker attribute, with no members.
/// </summary>
[ConstantsMarker]
internal sealed class MarkedModel
{
}
