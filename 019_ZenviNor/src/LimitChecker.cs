/// <summary>
/// Matches when the resolved limit is at most the X value of the options' size.
/// </summary>
internal sealed class LimitChecker : ZeroWidthFilter
{
	public override bool Matches(RenderOptions4 options)
	{
		PixelPoint size = options.GetSize();
		return GetResolved().GetLimit() <= size.GetX();
	}
}
