/// <summary>
/// Returns a new TabSeparatedFormat each time CreateElement is called.
/// </summary>
internal sealed class DefaultFactory2 : ValueDecoder
{
	internal override StyledElement CreateElement()
	{
		return new TabSeparatedFormat();
	}
}
