/*
 * Matches when the node cache value, cast to float, exactly equals the settings' minimum width.
 */
using System.Runtime.CompilerServices;
internal class WidthMatchCondition : PropertyNodeBase
{
	public override bool Matches(DisplaySettings settings)
	{
		return (float)GetNodeCache().asaf() == settings.GetMinimumSize().Width;
	}
}
