/// <summary>
/// Empty sealed class carrying the Marker attribute and holding no state.
/// </summary>
[Marker]
internal sealed class PlaceholderMarker3
{
	public PlaceholderMarker3()
	{
	}
}
