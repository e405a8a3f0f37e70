/*
 * True when the node cache's asaf value does not exceed the width of the minimum size.
 */
using System.Drawing;

internal sealed class WidthFitCheck2 : WidthMatchCondition
{
	public override bool Matches(DisplaySettings a)
	{
		float num = GetNodeCache().asaf();
		Size size = a.GetMinimumSize();
		return num <= size.Width;
	}
}
