/*
 * Draws a callout shape within the render context's bounds, with antialiasing turned on only for
 * the duration of the call. Adjustment ids 327 to 330 override four default values, which feed a
 * geometry built from the class's static path tables. The shape is rendered with the context's
 * line, fill and rotation, and then its text is drawn. The canvas state is saved first and
 * restored last, so smoothing changes do not leak to later drawing.
 */
namespace Aspose.Cells.GridDesktop;

using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapePainter3 : ShapeBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] vertices;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ushort[] segmentInfo;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] connectionSites;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly SegmentType[] segmentTypes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int[] adjustValues;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Guide[] guides;

	internal override void Draw()
	{
		// The casts truncate the bounds to whole numbers, so 10.7 becomes 10.
		int num = (int)RenderContext.GetLeft();
		int num2 = (int)RenderContext.GetTop();
		int num3 = (int)RenderContext.GetWidth();
		int num4 = (int)RenderContext.GetHeight();
		RectangleF rectangleF = new RectangleF(num, num2, num3, num4);
		GraphicsState graphicsState = Canvas3.SaveState();
		Canvas3.SetSmoothingMode(SmoothingMode.AntiAlias, true);
		ArrayList adjustments = RenderContext.Shape.Adjustments;
		int num5 = -8280;
		int num6 = 24300;
		int num7 = -1800;
		int num8 = 4050;
		// With no adjustments, adjustValues keeps whatever an earlier Draw stored, or null if none
		// did.
		if (RenderContext.Shape.Adjustments.Count > 0)
		{
			// Each item must be a ShapeAdjustment or the loop's cast throws. A repeated id keeps
			// the last value seen, and a missing id keeps its default. For example, only id 328
			// set to 20000 gives {-8280, 20000, -1800, 4050}.
			foreach (ShapeAdjustment item in adjustments)
			{
				if (item.GetId() == 327)
				{
					num5 = System.Convert.ToInt32(item.GetValue());
				}
				if (item.GetId() == 328)
				{
					num6 = System.Convert.ToInt32(item.GetValue());
				}
				if (item.GetId() == 329)
				{
					num7 = System.Convert.ToInt32(item.GetValue());
				}
				if (item.GetId() == 330)
				{
					num8 = System.Convert.ToInt32(item.GetValue());
				}
			}
			adjustValues = new int[4] { num5, num6, num7, num8 };
		}
		ShapeGeometry3 geometry = new ShapeGeometry3(vertices, segmentInfo, segmentTypes, adjustValues, guides, 21600, 21600, int.MinValue, int.MinValue, connectionSites);
		// An empty fill is set to white before its color is read for the drawing.
		if (RenderContext.Fill().IsEmpty())
		{
			RenderContext.Fill().SetColor(Color.White);
		}
		ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.AccentBorderCallout1, num, num2, num3, num4, RenderContext.Line().GetColor(), RenderContext.Line().GetWeight(), RenderContext.Fill().GetColor(), geometry);
		drawing.SetRotation(RenderContext.GetRotation());
		drawing.Render(Canvas3, RenderContext, rectangleF);
		// Text is drawn before the state is restored, so it is drawn with the same smoothing.
		DrawText();
		Canvas3.RestoreState(graphicsState);
	}
}
