/// <summary>
/// Axis base that passes 1 as the third base-constructor argument and supplies a MarkdownLinkTarget
/// tick source, minimum and maximum limit kinds, and one decimal place; subclasses say whether the
/// order is inverted.
/// </summary>
internal abstract class NumericAxisBase : Block3
{
	internal abstract bool HasInvertedOrder();
	protected NumericAxisBase(Context d, int e) : base(d, e, 1)
	{
	}
	internal override Block2 CreateTickSource()
	{
		return new MarkdownLinkTarget();
	}
	internal override LimitKind GetMinimumValue()
	{
		return LimitKind.Minimum;
	}
	internal override LimitKind GetMaximumValue()
	{
		return LimitKind.Maximum;
	}
	protected override int GetDecimalPlaces()
	{
		return 1;
	}
}
