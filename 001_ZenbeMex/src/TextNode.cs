/*
 * A render node whose AdjustBounds returns the clip rectangle unchanged and ignores the scaling
 * factor.
 */
using System.Drawing;

internal sealed class TextNode : IRenderNode
{
    public TextNode()
    {
    }
    public override RectangleF AdjustBounds(RectangleF clipRectangle, float scalingFactor)
    {
        return clipRectangle;
    }
}
