/// <summary>
/// Matches when the node cache's asaf value is at least the minimum width.
/// </summary>
internal sealed class WidthFitCheck : WidthMatchCondition
{
	public override bool Matches(DisplaySettings settings)
	{
		return GetNodeCache().asaf() >= settings.GetMinimumSize().Width;
	}
}
