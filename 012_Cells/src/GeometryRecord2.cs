/*
 * Draws a connector shape from fixed static geometry tables and up to three adjustment values
 * taken from the render context. BuildRecord sizes the drawing from the context's width and
 * height, passes the tables and adjustments to ShapeGeometry3, and then has ShapeDrawing draw on
 * the canvas using the context's line width, line colour and fill colour.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;

internal sealed class GeometryRecord2 : ShapeBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] points;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ushort[] commands;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly SegmentType[] segments;

	/// <summary>
	/// Set only when the context has at least one adjustment; otherwise it keeps its earlier value,
	/// which is null until a call sets it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int[] adjustValues;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] handles;

	static GeometryRecord2()
	{
		points = new Point[6]
		{
			new Point(0, 0),
			new Point(int.MinValue, 0),
			new Point(int.MinValue, -2147483647),
			new Point(-2147483646, -2147483647),
			new Point(-2147483646, 21600),
			new Point(21600, 21600)
		};
		commands = new ushort[2] { 5, 32768 };
		// The three segments carry the same ids, 327 to 329, that BuildRecord looks up among the
		// adjustments.
		segments = new SegmentType[3]
		{
			new SegmentType(8192, 327, 0, 0),
			new SegmentType(8192, 328, 0, 0),
			new SegmentType(8192, 329, 0, 0)
		};
		handles = new Point[0];
	}

	internal override void BuildRecord()
	{
		int x = 1;
		int y = 1;
		int width = (int)base.RenderContext.GetWidth();
		int height = (int)base.RenderContext.GetHeight();
		// The text area starts at (1, 1) and uses the context's width and height truncated to int.
		RectangleF textRect = new RectangleF(x, y, width, height);
		ArrayList items = base.RenderContext.Adjustments.Values;
		// Each value defaults to 10800 when no adjustment with its id is present; if an id appears
		// more than once, the last one wins.
		int num = 10800;
		int num2 = 10800;
		int num3 = 10800;
		if (items.Count > 0)
		{
			foreach (ShapeAdjustment item in items)
			{
				if (item.GetId() == 327)
				{
					num = Convert.ToInt32(item.GetValue());
				}
				if (item.GetId() == 328)
				{
					num2 = Convert.ToInt32(item.GetValue());
				}
				if (item.GetId() == 329)
				{
					num3 = Convert.ToInt32(item.GetValue());
				}
			}
			adjustValues = new int[3] { num, num2, num3 };
		}
		ShapeGeometry3 geometry = new ShapeGeometry3(points, commands, segments, adjustValues, null, 21600, 21600, int.MinValue, int.MinValue, handles);
		ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.BentConnector5, x, y, width, height, base.RenderContext.GetConnection().GetX(), base.RenderContext.GetConnection().GetY(), base.RenderContext.GetStyle().GetKind(), geometry);
		drawing.SetLineWidth((float)base.RenderContext.GetLineWidth());
		drawing.SetLineColor(base.RenderContext.GetLineColor());
		drawing.SetFillColor(base.RenderContext.GetFillColor());
		drawing.Draw(base.Canvas3, base.RenderContext, textRect);
	}
}
