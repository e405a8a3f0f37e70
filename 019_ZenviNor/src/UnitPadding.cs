/// <summary>
/// Metric source with width and height of 1, minimum width 0 and minimum height -1; unlike
/// FivePointPadding, it is sealed and also overrides minimum height.
/// </summary>
internal sealed class UnitPadding : MetricSource
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetWidth()
	{
		return 1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetHeight()
	{
		return 1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override int GetMinWidth()
	{
		return 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override int GetMinHeight()
	{
		return -1;
	}
}
