/*
 * Draws one shape kind, passed to ShapeDrawing as ShapeKind5.BracketPair, from static vertex,
 * segment and guide tables in a 21600 by 21600 coordinate space. RenderBorders builds a rectangle
 * from four Shape values cast to int and turns on antialiasing. It then builds the geometry from
 * the tables plus one adjust value and draws it, and calls base.RenderContent before restoring the
 * saved graphics state.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

internal sealed class ArcShape4 : ShapeBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] vertices;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ushort[] segmentInfo;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] connectionPoints;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly SegmentType[] segmentTypes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Guide[] guides;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int[] adjustValues = new int[1] { 3600 };

	internal ArcShape4(Canvas canvas, float left, float top, ElementContext context)
		: base(canvas, left, top, context)
	{
	}

	internal override void RenderBorders()
	{
		int intVal = (int)Shape.rlq();
		int intVal2 = (int)Shape.rlr();
		int intVal3 = (int)Shape.rlo();
		int intVal4 = (int)Shape.rlp();
		RectangleF rectangleF = new RectangleF(intVal, intVal2, intVal3, intVal4);
		GraphicsState state = bird.lpx();
		bird.lpn(SmoothingMode.AntiAlias, true);
		int num = 0;
		if (Shape.rkv.amgj.Count > 0)
		{
			// The first entry of Shape.rkv.amgj supplies the adjust value; with no entries, 1800
			// is used.
			num = Convert.ToInt32(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm());
			adjustValues = new int[1] { num };
		}
		else
		{
			adjustValues = new int[1] { 1800 };
		}
		ShapeGeometry3 geometry = new ShapeGeometry3(vertices, segmentInfo, segmentTypes, adjustValues, guides, 21600, 21600, int.MinValue, int.MinValue, connectionPoints);
		if (Shape.rlv().arxc())
		{
			Shape.rlv().arwz(Color.White);
		}
		ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.BracketPair, intVal, intVal2, intVal3, intVal4, Shape.rlw().nzp(), Shape.rlw().nzt(), Shape.rlv().arxa(), geometry);
		drawing.uet((float)Shape.rls());
		drawing.uet(bird, Shape, rectangleF);
		base.RenderContent();
		// Restores the state saved before antialiasing was set, so later drawing on bird gets its
		// earlier smoothing setting back.
		bird.lpn(state);
	}
}
