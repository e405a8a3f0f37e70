/*
 * Matches only when the node's cached width equals the window width exactly, compared as float.
 */
using System.Drawing;

internal class SizeFilter : PropertyNodeBase
{
    public override bool MatchesWidth(DisplaySettings settings) 
    {
        float width = GetNodeCache().GetWidth();
        Size size = settings.GetWindowSize();
        return width == size.Width;
    }
}
