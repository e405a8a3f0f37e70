/// <summary>
/// Base of the markdown elements that are matched against their siblings.
/// </summary>
internal abstract class AxisScale : ElementNode
{
	protected AxisScale(MarkdownDelimiterParser parser, int position)
		: base(parser, position, 1)
	{
	}

	internal override BlockBase2 CreateBuilder()
	{
		return new SiblingMatcher();
	}

	internal override NestingLevel GetMinimum
	{
		// The lower bound sits two above int.MinValue; the upper bound is int.MaxValue.
		get { return (NestingLevel)(-2147483646); }
	}

	internal override NestingLevel GetMaximum
	{
		get { return (NestingLevel)int.MaxValue; }
	}

	protected override int GetStep
	{
		get { return 1; }
	}
}
