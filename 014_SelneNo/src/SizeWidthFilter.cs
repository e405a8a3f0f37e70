/*
 * Matches when the node cache's asaf value equals the window width exactly, compared as floats.
 */
using System.Drawing;

internal class SizeWidthFilter : PropertyNodeBase
{
	public override bool IsWidthMatch(DisplaySettings settings)
	{
		float width = GetNodeCache().asaf();
		Size windowSize = settings.GetWindowSize();
		return width == windowSize.Width;
	}
}
