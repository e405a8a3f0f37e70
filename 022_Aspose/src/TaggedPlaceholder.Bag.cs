/// <summary>
/// Marked with ConstantsMarker, but declares only an empty parameterless constructor.
/// </summary>
[ConstantsMarker]
internal sealed class TaggedPlaceholder
{
	public TaggedPlaceholder()
	{
	}
}
