/*
 * Matches when the cached node size is no wider than the window, equal widths included.
 */
#pragma warning disable
using System.Drawing;

sealed class SizeFitFilter : SizeWidthFilter
	{
	public override bool IsWidthMatch(DisplaySettings settings)
		{
		float width = GetNodeCache().GetSize();
		Size windowSize = settings.GetWindowSize();
		return width <= (float)windowSize.Width;
		}
	}
