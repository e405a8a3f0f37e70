/// <summary>
/// Media-query rule that matches only when the viewport's width divided by its height exactly
/// equals the ratio read from items 0 and 2 of a value list.
/// </summary>
internal sealed class AspectRatioRule : FormatHandler
{
	private float ratioWidth;

	private float ratioHeight;

	public AspectRatioRule(string property, ValueCodeBase initialValue)
		: base(property, initialValue)
	{
		ValueList valueList = initialValue as ValueList;
		// Without a value list both terms stay 0, so 0/0 gives NaN, which never equals anything,
		// and the rule never matches.
		if (valueList != null)
		{
			ratioWidth = ((TypedRecord)valueList[0]).GetFloat(1);
			ratioHeight = ((TypedRecord)valueList[2]).GetFloat(1);
		}
	}

	public override bool Matches(MediaQueryContext context)
	{
		if (!(ratioWidth / ratioHeight == (float)context.GetViewportSize().Width / (float)context.GetViewportSize().Height))
		{
			return false;
		}
		return true;
	}
}
