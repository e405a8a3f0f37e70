/*
 * Builds the outline of a box with a horizontal arrow leaving each side, as one 18-point polygon
 * inside the given bounds. Up to four shape adjustments, in units of 1/21600 of the bounds, set
 * the box's side inset, the heads' top inset, the head length and the shaft's top inset. Ids 327
 * to 330 decide which value each adjustment supplies, and any value not supplied takes its
 * default. Horizontal values scale with the width and vertical ones with the height.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class LeftRightArrowGeometry : ShapeBase2
{
	/// <summary>
	/// Example with defaults in a 216 by 216 box at the origin: box inset 55, head inset 52, head
	/// length 26.3 and shaft inset 81.93. The left tip is then (0, 108), the head's top corner
	/// (26.3, 52), the shaft top (26.3, 81.93) and the box's top-left corner (55, 0).
	/// </summary>
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		float headWidth = 0f;
		float headHalfHeight = 0f;
		float shaftHeight = 0f;
		float boxWidth = 0f;
		float boxInset = 0f;
		float headInset = 0f;
		float headLength = 0f;
		float shaftInset = 0f;
		PointF[] points = new PointF[18];
		// The branch is chosen by how many adjustments are present; 0 or more than 4 uses every
		// default.
		switch (Shape.Geometry.Adjustments.Count)
		{
		// With four adjustments, values are taken by position, 0 to 3, without checking ids.
		case 4:
			boxInset = bounds.Width * (Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
			headInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
			headLength = bounds.Width * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
			shaftInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[3]).GetValue()) / 21600f;
			break;
		// With three, the ids must be one of four ascending triples, each missing one of 327..330,
		// whose default is then used. Any other combination leaves all four values at 0, which
		// draws just the bounding rectangle.
		case 3:
			if (((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetId() == 328 && ((ShapeAdjustment)Shape.Geometry.Adjustments[2]).GetId() == 329)
			{
				boxInset = bounds.Width * (Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				headInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				headLength = bounds.Width * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
				// 8193 is the default shaft inset, used when id 330 is absent.
				shaftInset = bounds.Height * 8193f / 21600f;
			}
			else if (((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetId() == 329 && ((ShapeAdjustment)Shape.Geometry.Adjustments[2]).GetId() == 330)
			{
				// This triple lacks 328, so the head inset falls back to 5200/21600 of the height.
				boxInset = bounds.Width * (Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				headInset = bounds.Height * 5200f / 21600f;
				headLength = bounds.Width * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				shaftInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
			}
			else if (((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetId() == 328 && ((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetId() == 329 && ((ShapeAdjustment)Shape.Geometry.Adjustments[2]).GetId() == 330)
			{
				// 0.25462964 equals 5500/21600, the default box inset, written as a ready ratio.
				boxInset = bounds.Width * 0.25462964f;
				headInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				headLength = bounds.Width * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				shaftInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
			}
			else if (((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetId() == 328 && ((ShapeAdjustment)Shape.Geometry.Adjustments[2]).GetId() == 330)
			{
				// This triple lacks 329, so the head length falls back to 2630/21600 of the width.
				boxInset = bounds.Width * (Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				headInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				headLength = bounds.Width * 2630f / 21600f;
				shaftInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
			}
			break;
		// With two, the ids must form one of the six ascending pairs from 327..330; any other pair
		// again leaves every value at 0.
		case 2:
			if (((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetId() == 328)
			{
				boxInset = bounds.Width * (Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				headInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				headLength = bounds.Width * 2630f / 21600f;
				shaftInset = bounds.Height * 8193f / 21600f;
			}
			else if (((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetId() == 329)
			{
				boxInset = bounds.Width * (Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				headInset = bounds.Height * 5200f / 21600f;
				headLength = bounds.Width * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				shaftInset = bounds.Height * 8193f / 21600f;
			}
			else if (((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetId() == 330)
			{
				boxInset = bounds.Width * (Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				headInset = bounds.Height * 5200f / 21600f;
				headLength = bounds.Width * 2630f / 21600f;
				shaftInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
			}
			else if (((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetId() == 328 && ((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetId() == 329)
			{
				boxInset = bounds.Width * 0.25462964f;
				headInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				headLength = bounds.Width * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
				shaftInset = bounds.Height * 8193f / 21600f;
			}
			else if (((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetId() == 328 && ((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetId() == 330)
			{
				boxInset = bounds.Width * 0.25462964f;
				headInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				headLength = bounds.Width * 2630f / 21600f;
				shaftInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
			}
			else if (((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetId() == 329 && ((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetId() == 330)
			{
				boxInset = bounds.Width * 0.25462964f;
				headInset = bounds.Height * 5200f / 21600f;
				headLength = bounds.Width * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				shaftInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
			}
			break;
		// With one, ids 327, 328 and 329 set their own value, and any other id is taken as the
		// shaft inset.
		case 1:
			if (((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetId() == 327)
			{
				boxInset = bounds.Width * (Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
				headInset = bounds.Height * 5200f / 21600f;
				headLength = bounds.Width * 2630f / 21600f;
				shaftInset = bounds.Height * 8193f / 21600f;
			}
			else if (((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetId() == 328)
			{
				boxInset = bounds.Width * 0.25462964f;
				headInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				headLength = bounds.Width * 2630f / 21600f;
				shaftInset = bounds.Height * 8193f / 21600f;
			}
			else if (((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetId() == 329)
			{
				boxInset = bounds.Width * 0.25462964f;
				headInset = bounds.Height * 5200f / 21600f;
				headLength = bounds.Width * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
				shaftInset = bounds.Height * 8193f / 21600f;
			}
			else
			{
				boxInset = bounds.Width * 0.25462964f;
				headInset = bounds.Height * 5200f / 21600f;
				headLength = bounds.Width * 2630f / 21600f;
				shaftInset = bounds.Height * Convert.ToSingle(((ShapeAdjustment)Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
			}
			break;
		default:
			boxInset = bounds.Width * 0.25462964f;
			headInset = bounds.Height * 5200f / 21600f;
			headLength = bounds.Width * 2630f / 21600f;
			shaftInset = bounds.Height * 8193f / 21600f;
			break;
		}
		// Converts insets into sizes: shaft thickness and box width lose an inset on each side,
		// and the head half-height is measured from the middle line, so each head's top edge lies
		// headInset below the top.
		shaftHeight = bounds.Height - shaftInset * 2f;
		headHalfHeight = bounds.Height / 2f - headInset;
		headWidth = headLength;
		boxWidth = bounds.Width - boxInset * 2f;
		// Points run clockwise as drawn, from the left tip: left head top, shaft top, box side up
		// to the top edge, across, down to the shaft, right head, right tip, then the mirror image
		// back below the middle.
		points[0] = new PointF(bounds.X, bounds.Y + bounds.Height / 2f);
		points[1] = new PointF(bounds.X + headWidth, bounds.Y + bounds.Height / 2f - headHalfHeight);
		points[2] = new PointF(bounds.X + headWidth, bounds.Y + bounds.Height / 2f - shaftHeight / 2f);
		// (Width - boxWidth) / 2 is just boxInset, so the box's sides sit boxInset in from each
		// edge.
		points[3] = new PointF(bounds.X + (bounds.Width - boxWidth) / 2f, bounds.Y + bounds.Height / 2f - shaftHeight / 2f);
		// The box reaches the full height, from Y here down to Y + Height at point 14.
		points[4] = new PointF(bounds.X + (bounds.Width - boxWidth) / 2f, bounds.Y);
		points[5] = new PointF(bounds.X + (bounds.Width - boxWidth) / 2f + boxWidth, bounds.Y);
		points[6] = new PointF(bounds.X + (bounds.Width - boxWidth) / 2f + boxWidth, bounds.Y + bounds.Height / 2f - shaftHeight / 2f);
		points[7] = new PointF(bounds.X + bounds.Width - headWidth, bounds.Y + bounds.Height / 2f - shaftHeight / 2f);
		points[8] = new PointF(bounds.X + bounds.Width - headWidth, bounds.Y + bounds.Height / 2f - headHalfHeight);
		// The right tip lies at the full width and mid height, and the right head's corners sit
		// headWidth back from it.
		points[9] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height / 2f);
		points[10] = new PointF(bounds.X + bounds.Width - headWidth, bounds.Y + bounds.Height / 2f + headHalfHeight);
		// Y + Height/2 - shaftHeight/2 + shaftHeight is the shaft's lower edge, shaftInset above
		// the bottom.
		points[11] = new PointF(bounds.X + bounds.Width - headWidth, bounds.Y + bounds.Height / 2f - shaftHeight / 2f + shaftHeight);
		points[12] = new PointF(bounds.X + (bounds.Width - boxWidth) / 2f + boxWidth, bounds.Y + bounds.Height / 2f - shaftHeight / 2f + shaftHeight);
		points[13] = new PointF(bounds.X + (bounds.Width - boxWidth) / 2f + boxWidth, bounds.Y + bounds.Height);
		points[14] = new PointF(bounds.X + (bounds.Width - boxWidth) / 2f, bounds.Y + bounds.Height);
		points[15] = new PointF(bounds.X + (bounds.Width - boxWidth) / 2f, bounds.Y + bounds.Height / 2f - shaftHeight / 2f + shaftHeight);
		points[16] = new PointF(bounds.X + headWidth, bounds.Y + bounds.Height / 2f - shaftHeight / 2f + shaftHeight);
		points[17] = new PointF(bounds.X + headWidth, bounds.Y + bounds.Height / 2f + headHalfHeight);
		// AddPolygon closes the outline from the last point back to the left tip.
		graphicsPath.AddPolygon(points);
		return graphicsPath;
	}
}
