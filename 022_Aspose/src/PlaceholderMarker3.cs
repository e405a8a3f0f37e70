/// <summary>
/// An empty class with no members beyond its constructor.
/// </summary>
internal sealed class PlaceholderMarker3 
{
	
	public PlaceholderMarker3()
	{
	}
}
