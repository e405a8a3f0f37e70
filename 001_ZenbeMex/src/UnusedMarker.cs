/// <summary>
/// Holds no fields; its only member is an empty public constructor.
/// </summary>
internal sealed class UnusedMarker
{
	public UnusedMarker()
	{
	}
}
