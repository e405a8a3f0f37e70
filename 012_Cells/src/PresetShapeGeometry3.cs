/*
 * Builds a closed 32-point polygon inside the given rectangle: a central box with an arrow
 * pointing out from the middle of each side, the four tips touching the midpoints of the
 * rectangle's edges. Up to four adjustment values, each scaled against 21600 as the full size of
 * the rectangle, are matched by id (327 to 330) to four width/height pairs. In the matched cases,
 * a pair without an adjustment takes a fixed default. The switch only computes those pairs and the
 * point list after it turns them into coordinates, so a change to what a pair means must be made
 * in both places.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PresetShapeGeometry3 : ShapeBase2
{
	/// <summary>
	/// Scales the adjustment values to the rectangle, then lists the polygon corners clockwise from
	/// the left tip; a new path is created on each call and handed to the caller.
	/// </summary>
	internal override GraphicsPath CreatePath(RectangleF rect)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		// width1/height1 are the central box's half-width and half-height; width2/height2 place
		// the arrowhead barbs, measured from the left or top edge; width3/height3 are the
		// arrowhead depth from each outer edge; width4/height4 place the sides of the arm shafts,
		// again measured from the left or top edge.
		float width1 = 0f;
		float height1 = 0f;
		float width2 = 0f;
		float height2 = 0f;
		float width3 = 0f;
		float height3 = 0f;
		float width4 = 0f;
		float height4 = 0f;
		// All 32 slots are filled below and AddPolygon takes the whole array, so the array size
		// must match the number of corners written.
		PointF[] points = new PointF[32];
		// The adjustment count decides how many pairs can come from the shape; within a count, ids
		// are compared position by position, so adjustments are expected in ascending id order
		// (327, 328, 329, 330 for pairs 1 to 4).
		switch (this.Shape.Geometry.Adjustments.Count)
		{
		case 1:
		{
			// With a single adjustment, its id picks the pair it drives: 327 pair 1, 328 pair 2,
			// 329 pair 3, and any other id falls through to pair 4, while the other three pairs
			// keep their defaults. Example: a value of 10800 on a 200-wide rectangle gives width1
			// = 200 × 10800 / 21600 = 100.
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327)
			{
				height1 = rect.Height * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				width1 = rect.Width * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				height2 = rect.Height * 8048f / 21600f;
				width2 = rect.Width * 8048f / 21600f;
				height3 = rect.Height * 2716f / 21600f;
				width3 = rect.Width * 2716f / 21600f;
				height4 = rect.Height * 9468f / 21600f;
				width4 = rect.Width * 9468f / 21600f;
				break;
			}
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 328)
			{
				// 0.24851851 is 5368 / 21600 written out, so height1 gets the same default ratio
				// as width1.
				height1 = rect.Height * 0.24851851f;
				width1 = rect.Width * 5368f / 21600f;
				height2 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				width2 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				height3 = rect.Height * 2716f / 21600f;
				width3 = rect.Width * 2716f / 21600f;
				height4 = rect.Height * 9468f / 21600f;
				width4 = rect.Width * 9468f / 21600f;
				break;
			}
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 329)
			{
				height1 = rect.Height * 0.24851851f;
				width1 = rect.Width * 5368f / 21600f;
				height2 = rect.Height * 8048f / 21600f;
				width2 = rect.Width * 8048f / 21600f;
				height3 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				width3 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				height4 = rect.Height * 9468f / 21600f;
				width4 = rect.Width * 9468f / 21600f;
				break;
			}
			// Reached for any id other than 327 to 329, including 330.
			height1 = rect.Height * 0.24851851f;
			width1 = rect.Width * 5368f / 21600f;
			height2 = rect.Height * 8048f / 21600f;
			width2 = rect.Width * 8048f / 21600f;
			height3 = rect.Height * 2716f / 21600f;
			width3 = rect.Width * 2716f / 21600f;
			height4 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
			width4 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
			break;
		}
		case 2:
			// With two adjustments, each of the six ascending id pairs is tested; the first
			// adjustment feeds the lower-numbered pair and the second the higher one, and the
			// remaining two pairs keep their defaults.
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 328)
			{
				height1 = rect.Height * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				width1 = rect.Width * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				height2 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				width2 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				height3 = rect.Height * 2716f / 21600f;
				width3 = rect.Width * 2716f / 21600f;
				height4 = rect.Height * 9468f / 21600f;
				width4 = rect.Width * 9468f / 21600f;
				break;
			}
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 329)
			{
				height1 = rect.Height * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				width1 = rect.Width * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				height2 = rect.Height * 8048f / 21600f;
				width2 = rect.Width * 8048f / 21600f;
				height3 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				width3 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				height4 = rect.Height * 9468f / 21600f;
				width4 = rect.Width * 9468f / 21600f;
				break;
			}
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 330)
			{
				height1 = rect.Height * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				width1 = rect.Width * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				height2 = rect.Height * 8048f / 21600f;
				width2 = rect.Width * 8048f / 21600f;
				height3 = rect.Height * 2716f / 21600f;
				width3 = rect.Width * 2716f / 21600f;
				height4 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				width4 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				break;
			}
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 328 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 329)
			{
				height1 = rect.Height * 0.24851851f;
				width1 = rect.Width * 5368f / 21600f;
				height2 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				width2 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				height3 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				width3 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				height4 = rect.Height * 9468f / 21600f;
				width4 = rect.Width * 9468f / 21600f;
				break;
			}
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 328 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 330)
			{
				height1 = rect.Height * 0.24851851f;
				width1 = rect.Width * 5368f / 21600f;
				height2 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				width2 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				height3 = rect.Height * 2716f / 21600f;
				width3 = rect.Width * 2716f / 21600f;
				height4 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				width4 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				break;
			}
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 329 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 330)
			{
				height1 = rect.Height * 0.24851851f;
				width1 = rect.Width * 5368f / 21600f;
				height2 = rect.Height * 8048f / 21600f;
				width2 = rect.Width * 8048f / 21600f;
				height3 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				width3 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				height4 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				width4 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				break;
			}
			break;
		// Used for no adjustments or more than four, so every pair takes its default; on a 216 ×
		// 216 rectangle these are width1 = 53.68, width2 = 80.48, width3 = 27.16 and width4 =
		// 94.68, with equal heights.
		default:
			height1 = rect.Height * 0.24851851f;
			width1 = rect.Width * 5368f / 21600f;
			height2 = rect.Height * 8048f / 21600f;
			width2 = rect.Width * 8048f / 21600f;
			height3 = rect.Height * 2716f / 21600f;
			width3 = rect.Width * 2716f / 21600f;
			height4 = rect.Height * 9468f / 21600f;
			width4 = rect.Width * 9468f / 21600f;
			break;
		// With three adjustments, the four ascending id triples are tested, and the one pair left
		// out keeps its default.
		case 3:
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 328 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetId() == 329)
			{
				height1 = rect.Height * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				width1 = rect.Width * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				height2 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				width2 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				height3 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
				width3 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
				height4 = rect.Height * 9468f / 21600f;
				width4 = rect.Width * 9468f / 21600f;
				break;
			}
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 329 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetId() == 330)
			{
				height1 = rect.Height * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				width1 = rect.Width * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				height2 = rect.Height * 8048f / 21600f;
				width2 = rect.Width * 8048f / 21600f;
				height3 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				width3 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				height4 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
				width4 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
				break;
			}
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 328 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 329 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetId() == 330)
			{
				height1 = rect.Height * 0.24851851f;
				width1 = rect.Width * 5368f / 21600f;
				height2 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				width2 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				height3 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				width3 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				height4 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
				width4 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
				break;
			}
			if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 328 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetId() == 330)
			{
				height1 = rect.Height * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				width1 = rect.Width * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				height2 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				width2 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				height3 = rect.Height * 2716f / 21600f;
				width3 = rect.Width * 2716f / 21600f;
				height4 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
				width4 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
			}
			break;
		// With four adjustments the ids are not checked: positions 0 to 3 feed pairs 1 to 4
		// directly.
		case 4:
			height1 = rect.Height * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
			width1 = rect.Width * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
			height2 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
			width2 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
			height3 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
			width3 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
			height4 = rect.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[3]).GetValue()) / 21600f;
			width4 = rect.Width * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[3]).GetValue()) / 21600f;
			break;
		}
		// Corners run clockwise in screen coordinates from the left tip; point 8 is the top tip,
		// 16 the right tip and 24 the bottom tip, and each quarter between tips mirrors the one
		// before it across a centre line.
		points[0] = new PointF(rect.X, rect.Y + rect.Height / 2f);
		// Upper barb of the left arrowhead, width3 in from the left edge and height2 down from the
		// top: (27.16, 80.48) with defaults on 216 × 216.
		points[1] = new PointF(rect.X + width3, rect.Y + height2);
		// Where the left arrowhead meets its shaft, whose upper side lies at height4 (94.68 with
		// defaults).
		points[2] = new PointF(rect.X + width3, rect.Y + height4);
		// (rect.Width - 2 × width1) / 2 equals the horizontal centre minus width1, the left side
		// of the central box; with defaults (216 - 107.36) / 2 = 54.32.
		points[3] = new PointF(rect.X + (rect.Width - width1 * 2f) / 2f, rect.Y + height4);
		// Top-left corner of the central box, height1 above the vertical centre: (54.32, 54.32)
		// with defaults.
		points[4] = new PointF(rect.X + (rect.Width - width1 * 2f) / 2f, rect.Y + (rect.Height - height1 * 2f) / 2f);
		// Left side of the top arm's shaft at width4, which runs up to the arrowhead base at
		// height3 in the next point.
		points[5] = new PointF(rect.X + width4, rect.Y + (rect.Height - height1 * 2f) / 2f);
		points[6] = new PointF(rect.X + width4, rect.Y + height3);
		points[7] = new PointF(rect.X + width2, rect.Y + height3);
		// Top tip at the middle of the upper edge; the next points mirror the ones before across
		// the vertical centre line.
		points[8] = new PointF(rect.X + rect.Width / 2f, rect.Y);
		points[9] = new PointF(rect.X + rect.Width - width2, rect.Y + height3);
		points[10] = new PointF(rect.X + rect.Width - width4, rect.Y + height3);
		points[11] = new PointF(rect.X + rect.Width - width4, rect.Y + (rect.Height - height1 * 2f) / 2f);
		// rect.Width minus the box's left offset puts this corner width1 right of centre: 216 -
		// 54.32 = 161.68 with defaults.
		points[12] = new PointF(rect.X + (rect.Width - (rect.Width - width1 * 2f) / 2f), rect.Y + (rect.Height - height1 * 2f) / 2f);
		points[13] = new PointF(rect.X + (rect.Width - (rect.Width - width1 * 2f) / 2f), rect.Y + height4);
		points[14] = new PointF(rect.X + rect.Width - width3, rect.Y + height4);
		points[15] = new PointF(rect.X + rect.Width - width3, rect.Y + height2);
		// Right tip; the points after it reflect the upper half across the horizontal centre line,
		// so heights are now subtracted from the bottom edge.
		points[16] = new PointF(rect.X + rect.Width, rect.Y + rect.Height / 2f);
		points[17] = new PointF(rect.X + rect.Width - width3, rect.Y + rect.Height - height2);
		points[18] = new PointF(rect.X + rect.Width - width3, rect.Y + rect.Height - height4);
		points[19] = new PointF(rect.X + rect.Width - (rect.Width - width1 * 2f) / 2f, rect.Y + rect.Height - height4);
		points[20] = new PointF(rect.X + (rect.Width - (rect.Width - width1 * 2f) / 2f), rect.Y + rect.Height - (rect.Height - height1 * 2f) / 2f);
		points[21] = new PointF(rect.X + (rect.Width - width4), rect.Y + rect.Height - (rect.Height - height1 * 2f) / 2f);
		points[22] = new PointF(rect.X + rect.Width - width4, rect.Y + rect.Height - height3);
		points[23] = new PointF(rect.X + rect.Width - width2, rect.Y + rect.Height - height3);
		points[24] = new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height);
		points[25] = new PointF(rect.X + width2, rect.Y + rect.Height - height3);
		points[26] = new PointF(rect.X + width4, rect.Y + rect.Height - height3);
		points[27] = new PointF(rect.X + width4, rect.Y + rect.Height - (rect.Height - height1 * 2f) / 2f);
		points[28] = new PointF(rect.X + (rect.Width - width1 * 2f) / 2f, rect.Y + rect.Height - (rect.Height - height1 * 2f) / 2f);
		points[29] = new PointF(rect.X + (rect.Width - width1 * 2f) / 2f, rect.Y + rect.Height - height4);
		points[30] = new PointF(rect.X + width3, rect.Y + rect.Height - height4);
		points[31] = new PointF(rect.X + width3, rect.Y + rect.Height - height2);
		// AddPolygon closes the figure from point 31 back to point 0, so the left tip is not
		// repeated at the end.
		graphicsPath.AddPolygon(points);
		return graphicsPath;
	}
}
