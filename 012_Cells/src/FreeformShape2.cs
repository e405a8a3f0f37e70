/*
 * Draws a ShapeKind5.Wedge figure from fixed static path, segment, guide and connection tables on
 * a 21600 by 21600 grid. A single adjustment value is taken from the shape's first adjustment
 * entry, or is 1800 when there is none. The graphics state is saved before drawing and restored
 * after the content is rendered.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
internal sealed class FreeformShape2 : ShapeBase2
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Point[] pathPoints;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly ushort[] segmentInfo;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Point[] connectionPoints;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly SegmentType[] segments;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Guide[] guides;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int[] adjustValues = new int[1] { 1800 };

	internal FreeformShape2(Canvas canvas, float offsetX, float offsetY, ElementContext context)
		: base(canvas, offsetX, offsetY, context)
	{
	}

	internal override void RenderBorders()
	{
		int x = (int)Shape.X();
		int y = (int)Shape.Y();
		int width = (int)Shape.Width();
		int height = (int)Shape.Height();
		RectangleF rectangle = new RectangleF(x, y, width, height);
		// The state is captured before anti-aliasing is switched on and restored at the end, so
		// the smoothing change does not carry over to later drawing on bird.
		GraphicsState graphicsState = bird.lpx();
		bird.lpn(SmoothingMode.AntiAlias, true);
		int value = 0;
		if (Shape.measurer.amgj.Count > 0)
		{
			// Only the first entry of the adjustment list is used, even when several are present.
			ShapeAdjustment adjustment = (ShapeAdjustment)Shape.measurer.amgj[0];
			value = System.Convert.ToInt32(adjustment.aygm());
			adjustValues = new int[1] { value };
		}
		else
		{
			adjustValues = new int[1] { 1800 };
		}
		ShapeGeometry3 shape = new ShapeGeometry3(pathPoints, segmentInfo, segments, adjustValues, guides, 21600, 21600, int.MinValue, int.MinValue, connectionPoints);
		// When arxc reports true, the layout colour is set to white before ShapeDrawing reads it
		// through arxa.
		if (Shape.Layout().arxc())
		{
			Shape.Layout().arwz(Color.White);
		}
		ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.Wedge, x, y, width, height, Shape.Border().nzp(), Shape.Border().nzt(), Shape.Layout().arxa(), shape);
		drawing.uet((float)Shape.Angle());
		drawing.uet(bird, Shape, rectangle);
		// RenderContent runs inside the saved state, so it also draws with anti-aliasing on.
		RenderContent();
		bird.lpn(graphicsState);
	}
}
