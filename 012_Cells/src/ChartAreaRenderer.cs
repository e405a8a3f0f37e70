/*
 * Draws one preset shape. It reads the shape's position and size, saves the graphics state and
 * turns on anti-aliasing, then gathers up to four adjustment values. It builds a geometry on a
 * 21600 by 21600 grid from the static tables and draws it with the shape's line and fill settings.
 * Finally it renders the base content and restores the saved state.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ChartAreaRenderer : ShapeBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] vertices;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ushort[] segmentData;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] connectionSites;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly SegmentType[] segmentTypes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int[] adjustValues;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Guide[] guides;

	internal override void RenderBorders()
	{
		int left = (int)this.Shape.rlq();
		int top = (int)this.Shape.rlr();
		int width = (int)this.Shape.rlo();
		int height = (int)this.Shape.rlp();
		RectangleF bounds = new RectangleF((float)left, (float)top, (float)width, (float)height);
		GraphicsState savedState = this.bird.lpx();
		this.bird.lpn(SmoothingMode.AntiAlias, true);
		ArrayList adjustments = this.Shape.rkv.amgj;
		// These are the values used for any adjustment the shape's list does not supply. Entries
		// are matched by aygn(), and a later entry with the same key overrides an earlier one.
		int adjust1 = -1800;
		int adjust2 = 24300;
		int adjust3 = -1800;
		int adjust4 = 4050;
		if (this.Shape.rkv.amgj.Count > 0)
		{
			foreach (ShapeAdjustment adjustment in adjustments)
			{
				if (adjustment.aygn() == 327)
				{
					adjust1 = Convert.ToInt32(adjustment.aygm());
				}
				if (adjustment.aygn() == 328)
				{
					adjust2 = Convert.ToInt32(adjustment.aygm());
				}
				if (adjustment.aygn() == 329)
				{
					adjust3 = Convert.ToInt32(adjustment.aygm());
				}
				if (adjustment.aygn() == 330)
				{
					adjust4 = Convert.ToInt32(adjustment.aygm());
				}
			}
			// adjustValues is replaced only when the list has entries; otherwise the geometry gets
			// whatever the field already holds.
			this.adjustValues = new int[]
			{
				adjust1,
				adjust2,
				adjust3,
				adjust4
			};
		}
		ShapeGeometry3 geometry = new ShapeGeometry3(vertices, segmentData, segmentTypes, this.adjustValues, guides, 21600, 21600, int.MinValue, int.MinValue, connectionSites);
		if (this.Shape.rlv().arxc())
		{
			this.Shape.rlv().arwz(Color.White);
		}
		ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.gns, left, top, width, height, this.Shape.rlw().nzp(), this.Shape.rlw().nzt(), this.Shape.rlv().arxa(), geometry);
		drawing.uet((float)this.Shape.rls());
		drawing.uet(this.bird, this.Shape, bounds);
		base.RenderContent();
		// Restoring the state saved before anti-aliasing keeps the smoothing change local to this
		// shape.
		this.bird.lpn(savedState);
	}
}
