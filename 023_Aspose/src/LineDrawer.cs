/*
 * Draws a line from the current position to the record's point, then moves the current position to
 * that point.
 */
using System.Drawing;

internal sealed class LineDrawer : ItemRenderer
{
	public LineDrawer()
	{
	}

	internal override void DrawSegment(RecordBase4 record, System.Drawing.Graphics graphics, DrawOptions options)
	{
		FontHeaderBuilder segment = (FontHeaderBuilder)(object)record;
		Point point = new Point((int)segment.v(), (int)segment.d());
		// When mlh() is null nothing is drawn, but the c(point) call below still moves the
		// position.
		if (options.mlh() != null)
		{
			graphics.DrawLine(options.mlh(), options.mlo(), point);
		}
		options.c(point);
	}
}
