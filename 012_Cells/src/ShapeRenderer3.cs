/*
 * Draws one preset shape as a cubic Bézier path with two adjustment values taken from the
 * element's adjustment list. Render saves the canvas graphics state and turns on anti-aliasing. It
 * then draws, calls pdx and restores the saved state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;

internal sealed class ShapeRenderer3 : ShapeBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int[] adjustments = new int[2] { 1350, 25920 };

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] vertices;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ushort[] commands;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] textPoints;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly SegmentType[] segments;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Guide[] guides;

	internal ShapeRenderer3(Canvas canvas, float x, float y, ElementContext element)
		: base(canvas, x, y, element)
	{
	}

	internal override void Render()
	{
		int x = (int)RenderContext.rlq();
		int y = (int)RenderContext.rlr();
		int width = (int)RenderContext.rlo();
		int height = (int)RenderContext.rlp();
		RectangleF clipRect = new RectangleF(x, y, width, height);
		GraphicsState gs = Canvas3.lpx();
		Canvas3.lpn(SmoothingMode.AntiAlias, true);
		int adjust1 = 0;
		int adjust2 = 0;
		if (RenderContext.rkv.amgj.Count > 0)
		{
			int count = RenderContext.rkv.amgj.Count;
			if (count == 1)
			{
				// One entry: id 327 sets the first value and keeps 25920 as the second, while id
				// 328 keeps 1350 as the first and sets the second.
				if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 327)
				{
					adjust1 = Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm());
					adjust2 = 25920;
				}
				else if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 328)
				{
					adjust1 = 1350;
					adjust2 = Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm());
				}
			}
			else if (count == 2)
			{
				// Two entries: ids 327 then 328 set both values; 327 then 329 set only the first;
				// 328 then 329 use entry 0 as the second value, with 1350 as the first.
				if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygn() == 328)
				{
					adjust1 = Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm());
					adjust2 = Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygm());
				}
				else if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygn() == 329)
				{
					adjust1 = Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm());
					adjust2 = 25920;
				}
				else if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 328 && ((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygn() == 329)
				{
					adjust1 = 1350;
					adjust2 = Convert.ToInt32(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm());
				}
			}
			else
			{
				// Three or more entries fall back to both defaults.
				adjust1 = 1350;
				adjust2 = 25920;
			}
			adjustments = new int[2] { adjust1, adjust2 };
		}
		// Static path data and the current adjustments are bound into one geometry over a 21600 by
		// 21600 space.
		ShapeGeometry3 adjustValues = new ShapeGeometry3(vertices, commands, segments, adjustments, guides, 21600, 21600, int.MinValue, int.MinValue, textPoints);
		// When rlv().arxc() is true, rlv() gets Color.White through arwz before the drawing is
		// built from it.
		if (RenderContext.rlv().arxc())
		{
			RenderContext.rlv().arwz(Color.White);
		}
		ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.CubicBezier, x, y, width, height, RenderContext.rlw().nzp(), RenderContext.rlw().nzt(), RenderContext.rlv().arxa(), adjustValues);
		drawing.uet((float)RenderContext.rls());
		drawing.uet(Canvas3, RenderContext, clipRect);
		pdx();
		// Restores the state saved before anti-aliasing was set, so later drawing on the canvas is
		// unaffected.
		Canvas3.lpn(gs);
	}
}
