/// <summary>
/// Returns a new ExtendedCharMarker each time the overridden member is called.
/// </summary>
internal sealed class ElementFactory3 : VectorMatcher
{
	internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
	{
		return new ExtendedCharMarker();
	}
}
