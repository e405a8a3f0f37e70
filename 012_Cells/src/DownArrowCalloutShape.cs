/*
 * Builds the outline of a rectangle sitting on a stem that ends in an arrowhead, and draws the
 * shape's content inside the rectangle part. CreatePath reads up to four adjustments from the
 * shape's measurer and turns each into a distance by scaling the width or height by value/21600.
 * It uses fixed fractions for any distance it lacks, then lays out an eleven-point polygon. The
 * shape's zoom value chooses between that layout and one flipped top to bottom. CreatePath also
 * narrows the textBounds field to the rectangle part, and RenderContent passes that field to
 * DrawContent.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class DownArrowCalloutShape : ShapeBase2
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private GraphicsPath path;

	/// <summary>
	/// Area for the content. The constructor sets it to the whole box, and each CreatePath call
	/// replaces it with the rectangle strip.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private RectangleF textBounds;

	internal DownArrowCalloutShape(Canvas canvas, float x, float y, ElementContext context)
		: base(canvas, x, y, context)
	{
		textBounds = new RectangleF(x, y, context.GetBox().Width, context.GetBox().Height);
	}

	/// <summary>
	/// Position comes from StartX and StartY, and size comes from the shape's box.
	/// </summary>
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float left = StartX;
		float top = StartY;
		float width = Shape.GetBox().Width;
		float height = Shape.GetBox().Height;
		float stemInset = 0f;
		float headHalfWidth = 0f;
		float headHeight = 0f;
		float headInset = 0f;
		float boxHeight = 0f;
		float stemWidth = 0f;
		float adjBoxHeight = 0f;
		float adjHeadInset = 0f;
		float adjHeadBase = 0f;
		float adjStemInset = 0f;
		float headBase;
		// Adjustments are matched by id and position. With one to three entries, the ids must
		// appear in ascending order among 327 to 330, and each present id replaces the default for
		// its own distance. With four entries, positions alone decide. If the ids fit none of the
		// listed combinations, all four distances stay at 0. Zero entries, or more than four, use
		// the defaults.
		int count = Shape.measurer.Adjustments.Count;
		switch (count)
		{
		case 1:
			if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 327)
			{
				// Id 327 sets the rectangle height. For example, a value of 10800 gives half the
				// shape's height.
				adjBoxHeight = height * (Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f);
				adjHeadInset = width * 5233f / 21600f;
				adjHeadBase = height * 18106f / 21600f;
				adjStemInset = width * 7905f / 21600f;
			}
			else if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 328)
			{
				adjBoxHeight = height * 14294f / 21600f;
				adjHeadInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f;
				adjHeadBase = height * 18106f / 21600f;
				adjStemInset = width * 7905f / 21600f;
			}
			else if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 329)
			{
				adjBoxHeight = height * 14294f / 21600f;
				adjHeadInset = width * 5233f / 21600f;
				adjHeadBase = height * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f;
				adjStemInset = width * 7905f / 21600f;
			}
			else if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 330)
			{
				adjBoxHeight = height * 14294f / 21600f;
				adjHeadInset = width * 5233f / 21600f;
				adjHeadBase = height * 18106f / 21600f;
				adjStemInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f;
			}
			break;
		// Two entries must be an ascending pair of distinct ids. The first value fills the
		// lower-numbered distance and the second fills the higher one.
		case 2:
			if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetId() == 328)
			{
				adjBoxHeight = height * (Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f);
				adjHeadInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetValue()) / 21600f;
				adjHeadBase = height * 18106f / 21600f;
				adjStemInset = width * 7905f / 21600f;
			}
			else if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetId() == 329)
			{
				adjBoxHeight = height * (Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f);
				adjHeadInset = width * 5233f / 21600f;
				adjHeadBase = height * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetValue()) / 21600f;
				adjStemInset = width * 7905f / 21600f;
			}
			else if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetId() == 330)
			{
				adjBoxHeight = height * (Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f);
				adjHeadInset = width * 5233f / 21600f;
				adjHeadBase = height * 18106f / 21600f;
				adjStemInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetValue()) / 21600f;
			}
			else if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 328 && ((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetId() == 329)
			{
				adjBoxHeight = height * 14294f / 21600f;
				adjHeadInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f;
				adjHeadBase = height * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetValue()) / 21600f;
				adjStemInset = width * 7905f / 21600f;
			}
			else if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 328 && ((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetId() == 330)
			{
				adjBoxHeight = height * 14294f / 21600f;
				adjHeadInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f;
				adjHeadBase = height * 18106f / 21600f;
				adjStemInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetValue()) / 21600f;
			}
			else if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 329 && ((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetId() == 330)
			{
				adjBoxHeight = height * 14294f / 21600f;
				adjHeadInset = width * 5233f / 21600f;
				adjHeadBase = height * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f;
				adjStemInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetValue()) / 21600f;
			}
			break;
		// Three ids must also ascend. The one id from 327 to 330 that is not present keeps its
		// default.
		case 3:
			if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetId() == 328 && ((ShapeAdjustment)Shape.measurer.Adjustments[2]).GetId() == 329)
			{
				adjBoxHeight = height * (Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f);
				adjHeadInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetValue()) / 21600f;
				adjHeadBase = height * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[2]).GetValue()) / 21600f;
				adjStemInset = width * 7905f / 21600f;
			}
			else if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetId() == 328 && ((ShapeAdjustment)Shape.measurer.Adjustments[2]).GetId() == 330)
			{
				adjBoxHeight = height * (Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f);
				adjHeadInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetValue()) / 21600f;
				adjHeadBase = height * 18106f / 21600f;
				adjStemInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[2]).GetValue()) / 21600f;
			}
			else if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetId() == 329 && ((ShapeAdjustment)Shape.measurer.Adjustments[2]).GetId() == 330)
			{
				adjBoxHeight = height * (Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f);
				adjHeadInset = width * 5233f / 21600f;
				adjHeadBase = height * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetValue()) / 21600f;
				adjStemInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[2]).GetValue()) / 21600f;
			}
			else if (((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetId() == 328 && ((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetId() == 329 && ((ShapeAdjustment)Shape.measurer.Adjustments[2]).GetId() == 330)
			{
				adjBoxHeight = height * 14294f / 21600f;
				adjHeadInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f;
				adjHeadBase = height * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetValue()) / 21600f;
				adjStemInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[2]).GetValue()) / 21600f;
			}
			break;
		// Ids are not checked here. Entries 0 to 3 set rectangle height, head inset, head base and
		// stem inset, in that order.
		case 4:
			adjBoxHeight = height * (Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[0]).GetValue()) / 21600f);
			adjHeadInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[1]).GetValue()) / 21600f;
			adjHeadBase = height * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[2]).GetValue()) / 21600f;
			adjStemInset = width * Convert.ToSingle(((ShapeAdjustment)Shape.measurer.Adjustments[3]).GetValue()) / 21600f;
			break;
		// All defaults apply here. For a 216 by 216 box this gives rectangle height 142.94, head
		// inset 52.33, head base 181.06 and stem inset 79.05.
		default:
			adjBoxHeight = height * 14294f / 21600f;
			adjHeadInset = width * 5233f / 21600f;
			adjHeadBase = height * 18106f / 21600f;
			adjStemInset = width * 7905f / 21600f;
			break;
		}
		// Derives the polygon measures from the adjusted distances. Each is taken back through
		// width/2 or height, so headBase, headInset and stemInset equal adjHeadBase, adjHeadInset
		// and adjStemInset. With the defaults above: stemWidth is 216 - 158.1 = 57.9,
		// headHalfWidth is 108 - 52.33 = 55.67, and headHeight is 216 - 181.06 = 34.94.
		stemWidth = width - 2f * adjStemInset;
		headHalfWidth = width / 2f - adjHeadInset;
		headHeight = height - adjHeadBase;
		boxHeight = adjBoxHeight;
		headBase = height - headHeight;
		headInset = width / 2f - headHalfWidth;
		stemInset = width / 2f - stemWidth / 2f;
		// Eleven points trace rectangle, stem, head and back. For zoom values other than 1 to 4,
		// every point stays at the PointF default of (0,0).
		PointF[] points = new PointF[11];
		GraphicsPath graphicsPath = new GraphicsPath();
		switch (Shape.zoom)
		{
		// The rectangle spans from top to top + boxHeight. The stem runs down from it to headBase,
		// where the head widens out to headInset. The tip sits at the bottom centre, and the
		// outline returns up the right side to the top right corner.
		case 1:
		case 4:
			points[0] = new PointF(left, top);
			points[1] = new PointF(left, top + boxHeight);
			points[2] = new PointF(left + stemInset, top + boxHeight);
			points[3] = new PointF(left + stemInset, top + headBase);
			points[4] = new PointF(left + headInset, top + headBase);
			points[5] = new PointF(left + width / 2f, top + height);
			points[6] = new PointF(left + width - headInset, top + headBase);
			points[7] = new PointF(left + width - stemInset, top + headBase);
			points[8] = new PointF(left + width - stemInset, top + boxHeight);
			points[9] = new PointF(left + width, top + boxHeight);
			points[10] = new PointF(left + width, top);
			break;
		// Flipped layout: the rectangle spans the bottom boxHeight and the tip sits at the top
		// centre. The head's base line lies at top + headHeight, and the stem rises to it from the
		// rectangle.
		case 2:
		case 3:
			points[0] = new PointF(left, top + height - boxHeight);
			points[1] = new PointF(left + stemInset, top + height - boxHeight);
			points[2] = new PointF(left + stemInset, top + headHeight);
			points[3] = new PointF(left + headInset, top + headHeight);
			points[4] = new PointF(left + width / 2f, top);
			points[5] = new PointF(left + width - headInset, top + headHeight);
			points[6] = new PointF(left + width - stemInset, top + headHeight);
			points[7] = new PointF(left + width - stemInset, top + height - boxHeight);
			points[8] = new PointF(left + width, top + height - boxHeight);
			points[9] = new PointF(left + width, top + height);
			points[10] = new PointF(left, top + height);
			break;
		}
		// The text area is the rectangle strip starting at the first point. That is the top strip
		// for zoom 1 and 4, and the bottom strip for zoom 2 and 3.
		textBounds = new RectangleF(points[0].X, points[0].Y, width, boxHeight);
		graphicsPath.AddPolygon(points);
		return graphicsPath;
	}

	/// <summary>
	/// Uses the area left by the latest CreatePath call. If none has run yet, it uses the
	/// constructor's full box.
	/// </summary>
	internal override void RenderContent()
	{
		DrawContent(textBounds);
	}
}
