/// <summary>
/// A sealed class with only an empty constructor, no state and no behavior.
/// </summary>
internal sealed class PlaceholderMarker2
{
	public PlaceholderMarker2()
	{
	}
}
