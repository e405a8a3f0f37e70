/*
 * Draws a preset shape into its bounds from fixed path tables on a 21600 by 21600 grid, with three
 * adjust values taken from the shape's adjustment list. RenderBorders saves the graphics state,
 * turns on antialiasing, resolves the adjust values, builds the geometry and hands it to a
 * ShapeDrawing, then lets the base class render content before restoring the saved state.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GradientRenderer : ShapeBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] PathPoints;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ushort[] SegmentInfo;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] TextPoints;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly SegmentType[] SegmentTypes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int[] adjustValues = new int[3] { 11796480, 0, 5500 };

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Guide[] Guides;

	internal GradientRenderer(Canvas canvas, float x, float y, ElementContext context)
		: base(canvas, x, y, context)
	{
	}

	internal override void RenderBorders()
	{
		int num = (int)Shape.rlq();
		int num2 = (int)Shape.rlr();
		int num3 = (int)Shape.rlo();
		int num4 = (int)Shape.rlp();
		// Each bound is cast to int, so fractional parts are dropped toward zero.
		RectangleF rectangle = new RectangleF(num, num2, num3, num4);
		System.Drawing.Drawing2D.GraphicsState state = bird.lpx();
		bird.lpn(System.Drawing.Drawing2D.SmoothingMode.AntiAlias, true);
		int num5 = 0;
		int num6 = 0;
		int num7 = 0;
		// An empty list keeps whatever adjustValues already holds; otherwise the resolved values
		// are stored back into the field and carry over to later calls.
		if (Shape.rkv.amgj.Count > 0)
		{
			switch (Shape.rkv.amgj.Count)
			{
			case 3:
				num5 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
				num6 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm());
				num7 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[2]).aygm());
				break;
			// With two entries the aygn() ids 327, 328 and 329 decide which slots they fill, the
			// missing slot taking its default; a pair matching none of the three combinations
			// leaves all three values at 0.
			case 2:
				if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 328)
				{
					num5 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
					num6 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm());
					num7 = 5500;
				}
				else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 329)
				{
					num5 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
					num6 = 0;
					num7 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm());
				}
				else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 328 && ((ShapeAdjustment)Shape.rkv.amgj[1]).aygn() == 329)
				{
					num5 = 11796480;
					num6 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
					num7 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm());
				}
				break;
			case 1:
				// A single entry fills slot one for id 327, slot two for 328, and slot three for
				// any other id.
				if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327)
				{
					num5 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
					num6 = 0;
					num7 = 5500;
				}
				else if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 328)
				{
					num5 = 11796480;
					num6 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
					num7 = 5500;
				}
				else
				{
					num5 = 11796480;
					num6 = 0;
					num7 = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
				}
				break;
			// Four or more entries fall back to the defaults.
			default:
				num5 = 11796480;
				num6 = 0;
				num7 = 5500;
				break;
			}
			adjustValues = new int[3] { num5, num6, num7 };
		}
		ShapeGeometry3 geometry = new ShapeGeometry3(PathPoints, SegmentInfo, SegmentTypes, adjustValues, Guides, 21600, 21600, int.MinValue, int.MinValue, TextPoints);
		if (Shape.rlv().arxc())
		{
			Shape.rlv().arwz(Color.White);
		}
		ShapeDrawing drawing = new ShapeDrawing((ShapeKind5)99, num, num2, num3, num4, Shape.rlw().nzp(), Shape.rlw().nzt(), Shape.rlv().arxa(), geometry);
		drawing.uet((float)Shape.rls());
		drawing.uet(bird, Shape, rectangle);
		base.RenderContent();
		bird.lpn(state);
	}
}
