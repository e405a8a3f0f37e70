/// <summary>
/// Abstract metric source with width and height fixed at 5 and minimum width at 3; minimum height
/// is left to subclasses or the base.
/// </summary>
internal abstract class FivePointPadding : MetricSource
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetWidth()
	{
		return 5;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetHeight()
	{
		return 5;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override int GetMinWidth()
	{
		return 3;
	}
}
