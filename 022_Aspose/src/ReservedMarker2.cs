/// <summary>
/// Sealed class tagged with ConstantsMarker, with only a parameterless constructor.
/// </summary>
[ConstantsMarker]
internal sealed class ReservedMarker2
{
	public ReservedMarker2()
	{
	}
}
