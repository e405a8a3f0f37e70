/*
 * Renders a point record by moving the metafile context's current position to that point, with its
 * coordinates truncated to integers.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PointRecordRenderer : pUo
{
	public PointRecordRenderer()
	{
	}

	internal override void pUoiFd(ParentState state, Graphics graphics, MetafileDeviceContext context)
	{
		uUi point = (uUi)state;
		context.SetCurrentPosition(new Point((int)point.v(), (int)point.d()));
	}
}
