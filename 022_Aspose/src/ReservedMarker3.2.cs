/// <summary>
/// Sealed class with only an empty constructor and no fields.
/// </summary>
internal sealed class ReservedMarker3
{
	public ReservedMarker3()
	{
	}
}
