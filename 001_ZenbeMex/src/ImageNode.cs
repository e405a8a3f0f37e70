/*
 * Centres bounds vertically within height; for example, Y 0 and height 10 inside a height of 30
 * give Y 10.
 */
using System.Drawing;

internal sealed class ImageNode : IRenderNode
{
	public override RectangleF AdjustBounds(RectangleF bounds, float height)
	{
		float y = bounds.Y + (height - bounds.Height) / 2f;
		return new RectangleF(new PointF(bounds.X, y), bounds.Size);
	}
}
