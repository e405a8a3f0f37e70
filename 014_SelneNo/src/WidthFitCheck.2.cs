/// <summary>
/// Width filter that matches when its value, converted to pixels, is at least the viewport width.
/// </summary>
internal sealed class WidthFitCheck : FilterByWidth
{
	public WidthFitCheck(string name, ValueCodeBase value) : base(name, value)
	{
	}

	public override bool Matches(MediaQueryContext context)
	{
		return GetFormatProvider().ToPixels() >= context.GetViewportSize().Width;
	}
}
