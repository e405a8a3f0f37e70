/*
 * Computes projected corner and ellipse points for three-dimensional slices, rings and arcs,
 * records those points on each shape's link and anchor lists, and paints the resulting faces.
 * DrawSliceSides and DrawRingSlice build an eight-point box: four corners on one face and four
 * more shifted down by the depth. They pass that box to DrawExtrudedSlice, which outlines it,
 * fills its visible sides and caps one end according to rotation and perspective. DrawTopEllipse
 * and DrawBottomEllipse sample outer and inner ellipses into tables keyed 0 to 360 degrees and
 * pass them to DrawShadedArc. DrawSlices joins consecutive non-null slices with shaded connector
 * quads through DrawConnector. The numeric helpers derive deviation ratios and per-category
 * positive and negative totals from the series values.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Builds and paints the faces of three-dimensional slices, rings and arcs.
/// </summary>
internal partial struct ArcRenderer
{
	/// <summary>
	/// Places a slice of the given width at slot index out of count along the plot depth, with its
	/// outer edge spanning top to top+height and its inner edge scaled by ratio. It collects eight
	/// corners through GetCornerPoint and pushes them onto the shape before drawing.
	/// </summary>
	private static void DrawSliceSides(Canvas canvas, ShapeNode3 shape, ChartArea area, float position, float depth, float top, float height, float width, int index, int count, float ratio)
	{
		float gap = width * area.GetPercentWidth() / 100f;
		PointF[] points = new PointF[8];
		ExportHelper.ClearPoints(points);
		float centerY = area.GetPlotArea().GetCenterY();
		ValueAxis axis = area.GetValueAxis();
		float outerTop = top;
		float innerTop = top + height * (1f - ratio) / 2f;
		float step = area.GetPlotArea().GetDepth() / count;
		float middle = count / 2f;
		// Mirrors the slot, so count 4 turns index 1 into 4; isFront can only become true when the
		// axis is not reversed, so a reversed axis always takes the back faces 3 and 2.
		if (axis.IsReversed())
			index = count + 1 - index;

		bool isFront = false;
		if (index <= middle && !axis.IsReversed())
			isFront = true;

		// For example, with count 4, step 10, width 5 and gap 1, slot 1 gives ((1-2)*10 - 0.5 -
		// 5)*2 = -31, and the front case negates this to 31.
		float offset = ((index - middle) * step - gap / 2f - width) * 2f;
		int upperFace, lowerFace;
		if (isFront)
		{
			offset = -offset;
			upperFace = 0;
			lowerFace = 1;
		}
		else
		{
			upperFace = 3;
			lowerFace = 2;
		}

		int next = 3;
		PointF point = PointF.Empty;
		float distance;
		// The first pass fills slots 0 and 3 from the top edge and the second fills 1 and 2 from
		// the bottom edge, so 0-1-2-3 walks around the quad; slots 4 to 7 repeat that order for
		// the inner edge.
		for (int i = 0; i < 2; i++)
		{
			// Outer edge.
			int face = outerTop <= centerY ? upperFace : lowerFace;
			distance = outerTop <= centerY ? 2f * (centerY - outerTop) : 2f * (outerTop - centerY);
			points[i] = GetCornerPoint(area, position, distance, offset, face);
			if (isFront)
				offset -= width * 2f;
			else
				offset += width * 2f;
			points[i + next] = GetCornerPoint(area, position, distance, offset, face);

			// The outer step moved offset by two widths, so it is rebuilt from the slot before the
			// inner corners are placed.
			offset = ((index - middle) * step - gap / 2f - width) * 2f;
			if (isFront)
				offset = -offset;

			// Inner edge.
			face = innerTop <= centerY ? upperFace : lowerFace;
			distance = innerTop <= centerY ? 2f * (centerY - innerTop) : 2f * (innerTop - centerY);
			// The first inner corner is shifted toward the second by width*(1-ratio); with width 5
			// and ratio 0.6 it moves by 2.
			point = GetCornerPoint(area, position, distance, ApplyEdgeOffset(offset, isFront, width, ratio), face);
			points[i + 4].X = point.X;
			points[i + 4].Y = point.Y + depth;
			// The second inner corner moves a full width from the first and is pulled back toward
			// it, so the inner edge spans the width times ratio.
			if (isFront)
				offset -= width * 2f;
			else
				offset += width * 2f;
			point = GetCornerPoint(area, position, distance, ApplyEdgeOffset(offset, !isFront, width, ratio), face);
			points[i + next + 4].X = point.X;
			points[i + next + 4].Y = point.Y + depth;

			next = 1;
			// The inner edge stays vertically centred: with top 100, height 40 and ratio 0.5 the
			// outer edge runs from 100 to 140 and the inner edge from 110 to 130.
			outerTop += height;
			innerTop += height * ratio;
			offset = ((index - middle) * step - gap / 2f - width) * 2f;
			if (isFront)
				offset = -offset;
		}

		// Outer corners go to the links and depth-shifted inner corners go to the anchors, in the
		// same order that DrawExtrudedSlice reads them.
		shape.GetLinks().Add(new PointF(points[0].X, points[0].Y));
		shape.GetLinks().Add(new PointF(points[1].X, points[1].Y));
		shape.GetLinks().Add(new PointF(points[2].X, points[2].Y));
		shape.GetLinks().Add(new PointF(points[3].X, points[3].Y));

		shape.GetAnchors().Add(new PointF(points[4].X, points[4].Y));
		shape.GetAnchors().Add(new PointF(points[5].X, points[5].Y));
		shape.GetAnchors().Add(new PointF(points[6].X, points[6].Y));
		shape.GetAnchors().Add(new PointF(points[7].X, points[7].Y));

		DrawExtrudedSlice(canvas, area, shape, points, depth);
	}

	/// <summary>
	/// Samples the outer and ratio-scaled inner ellipses for the slice in slot index, one point per
	/// degree. It uses the same slot mirroring and front/back face choice as DrawSliceSides, but
	/// centres the slice by subtracting width/2 instead of width.
	/// </summary>
	private static void DrawTopEllipse(Canvas canvas, ShapeNode3 shape, ChartArea area, float position, float depth, float top, float height, float width, int index, int count, float ratio)
	{
		float centerY = area.GetPlotArea().GetCenterY();
		Hashtable outerPoints = new Hashtable();
		Hashtable innerPoints = new Hashtable();
		float middleY = top + height / 2f;
		float gap = width * area.GetPercentWidth() / 100f;
		ValueAxis axis = area.GetValueAxis();
		float step = area.GetPlotArea().GetDepth() / count;
		float middle = count / 2f;
		if (axis.IsReversed())
			index = count + 1 - index;

		bool isFront = false;
		if (index <= middle)
		{
			if (!axis.IsReversed())
				isFront = true;
		}

		// Using width/2 here places the ellipse centre midway across the slice, where
		// DrawSliceSides starts from one edge.
		float offset = ((index - middle) * step - gap / 2f - width / 2f) * 2f;
		int upperFace, lowerFace;
		if (isFront)
		{
			offset = -offset;
			upperFace = 0;
			lowerFace = 1;
		}
		else
		{
			upperFace = 3;
			lowerFace = 2;
		}

		for (int degree = 0; degree <= 180; degree++)
		{
			double radians = degree * Math.PI / 180d;

			// Outer ellipse.
			float edge = (float)(width * Math.Sin(radians));
			float y = (float)(middleY + height / 2f * Math.Cos(radians));
			int face = y <= centerY ? upperFace : lowerFace;
			float distance = y <= centerY ? 2f * (centerY - y) : 2f * (y - centerY);
			// Each degree d fills keys d and 360-d with the same height but opposite horizontal
			// sides. The guard keeps Hashtable.Add from throwing on a repeated key, because degree
			// 180 produces key 180 twice.
			if (!outerPoints.ContainsKey(360 - degree))
				outerPoints.Add(360 - degree, GetCornerPoint(area, position, distance, ComputeEdgeOffset(360 - degree, isFront, offset, edge), face));
			if (!outerPoints.ContainsKey(degree))
				outerPoints.Add(degree, GetCornerPoint(area, position, distance, ComputeEdgeOffset(degree, isFront, offset, edge), face));

			// Inner ellipse.
			y = (float)(middleY + height / 2f * ratio * Math.Cos(radians));
			edge = (float)(width * ratio * Math.Sin(radians));
			face = y <= centerY ? upperFace : lowerFace;
			distance = y <= centerY ? 2f * (centerY - y) : 2f * (y - centerY);
			if (!innerPoints.ContainsKey(360 - degree))
			{
				PointF point = GetCornerPoint(area, position, distance, ComputeEdgeOffset(360 - degree, isFront, offset, edge), face);
				// Only the inner ellipse is moved down by the depth, so the two tables describe
				// the two ends of the extrusion.
				point.Y += depth;
				innerPoints.Add(360 - degree, point);
			}
			if (!innerPoints.ContainsKey(degree))
			{
				PointF point = GetCornerPoint(area, position, distance, ComputeEdgeOffset(degree, isFront, offset, edge), face);
				point.Y += depth;
				innerPoints.Add(degree, point);
			}
		}

		// The tables hold keys 0 to 360, but only 0 to 359 are copied, so the duplicate closing
		// point at 360 is left out; here outer points become anchors and inner points become
		// links.
		for (int angle = 0; angle < 360; angle++)
		{
			shape.GetAnchors().Add(outerPoints[angle]);
			shape.GetLinks().Add(innerPoints[angle]);
		}

		DrawShadedArc(canvas, shape, outerPoints, innerPoints, depth, 180, 360, 0);
	}

	/// <summary>
	/// Moves the centre offset by edge to one side or the other depending on which half of the
	/// circle the angle lies in, and the front case mirrors the back. For a back slice at 90
	/// degrees the result is offset+edge, and at 270 degrees it is offset-edge.
	/// </summary>
	private static float ComputeEdgeOffset(int angle, bool isFront, float offset, float edge)
	{
		if (isFront)
		{
			if (angle > 180)
				return offset + edge;
			return offset - edge;
		}
		if (angle <= 180)
			return offset + edge;
		return offset - edge;
	}

	/// <summary>
	/// Shifts offset by width*(1-ratio), subtracting for front and adding for back; a ratio of 1
	/// leaves it unchanged, and width 5 with ratio 0.6 moves it by 2.
	/// </summary>
	private static float ApplyEdgeOffset(float offset, bool isFront, float width, float ratio)
	{
		if (isFront)
			offset -= width * (1f - ratio);
		else
			offset += width * (1f - ratio);
		return offset;
	}

	/// <summary>
	/// Each non-null entry is an object array holding a ShapeNode3 and its PointF[] outline. Null
	/// entries mark gaps that break the chain of connectors.
	/// </summary>
	private static void DrawSlices(Canvas canvas, ChartArea area, IList slices)
	{
		for (int i = 0; i < slices.Count; i++)
		{
			if (slices[i] != null)
			{
				object[] item = (object[])slices[i];
				ShapeNode3 shape = (ShapeNode3)item[0];
				if (shape != null)
				{
					PointF[] points = (PointF[])item[1];
					for (int j = 0; j < points.Length; j++)
						shape.GetLinks().Add(points[j]);
				}
			}
		}

		// Points are appended to the links before this check, so shapes are still updated when the
		// area is empty and nothing is painted.
		if (area.IsEmpty())
			return;

		// The graphics state is saved so the anti-alias setting is undone by the Restore at the
		// end.
		GraphicsState state = canvas.Save();
		canvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);

		if (slices.Count > 1)
		{
			PointF[] previous = null;
			int start = 0;
			for (; start < slices.Count; start++)
			{
				if (slices[start] != null)
				{
					previous = (PointF[])((object[])slices[start])[1];
					// The first non-null slice becomes previous, and the increment starts the
					// drawing loop on the entry after it.
					start++;
					break;
				}
			}

			for (int i = start; i < slices.Count; i++)
			{
				if (slices[i] != null)
				{
					object[] item = (object[])slices[i];
					ShapeNode3 shape = (ShapeNode3)item[0];
					PointF[] current = (PointF[])item[1];
					DrawConnector(canvas, area, shape, previous, current);
					previous = current;
				}
				else
				{
					// A null entry clears previous, and DrawConnector returns on a null previous,
					// so no connector bridges the gap.
					previous = null;
				}
			}
		}

		canvas.Restore(state);
	}

	/// <summary>
	/// Fills the quad previous[0], current[0], current[1], previous[1] between two neighbouring
	/// slices, then outlines its four edges. It returns without drawing if either outline or the
	/// shape is null.
	/// </summary>
	private static void DrawConnector(Canvas canvas, ChartArea area, ShapeNode3 shape, PointF[] previous, PointF[] current)
	{
		if (previous == null || current == null || shape == null)
			return;

		BrushSet brushes = shape.GetFrame();
		GraphicsPath path = new GraphicsPath();
		path.AddPolygon(new PointF[] { previous[0], current[0], current[1], previous[1] });
		path.CloseAllFigures();
		Brush brush = null;

		// When the second corners share an X or a Y, no sloped line is built and the brush uses
		// its default shading.
		if (previous[1].X != current[1].X && previous[1].Y != current[1].Y)
		{
			float origin = 0f;
			// The line through previous[1] and current[1] is built with Y negated. For example,
			// previous[1] = (0,10) and current[1] = (10,20) give slope -1 and intercept -10.
			float slope = (origin - previous[1].Y - (origin - current[1].Y)) / (previous[1].X - current[1].X);
			float intercept = origin - current[1].Y - slope * current[1].X;
			float pointY = origin - current[0].Y;
			float lineY = slope * current[0].X + intercept;

			// pointY > lineY means current[0] lies above that line on screen, and that case always
			// gets 0.6. Otherwise the factor is 0.95 for rotation angles strictly between 0 and
			// 180, and 0.75 for the rest.
			if (area.GetRotationAngle() > 0 && area.GetRotationAngle() < 180)
			{
				if (pointY > lineY)
					brush = brushes.GetCustomedBrush(path, 0.6f);
				else
					brush = brushes.GetCustomedBrush(path, 0.95f);
			}
			else
			{
				if (pointY > lineY)
					brush = brushes.GetCustomedBrush(path, 0.6f);
				else
					brush = brushes.GetCustomedBrush(path, 0.75f);
			}
		}
		else
		{
			brush = brushes.GetCustomedBrush(path);
		}

		canvas.FillPath(brush, path);
		OutlinePen pen = shape.GetTextFrame().GetCustomedPen(path);
		canvas.DrawLine(pen, previous[0], current[0]);
		canvas.DrawLine(pen, current[0], current[1]);
		canvas.DrawLine(pen, current[1], previous[1]);
		canvas.DrawLine(pen, previous[1], previous[0]);

		// The path is disposed once it has been filled and outlined.
		brush.Dispose();
		pen.Dispose();
		path.Dispose();
	}

	/// <summary>
	/// Finds the anchor point for a slice label. It shifts the slice's base offset by shiftX and
	/// the top by shiftY according to the rotation octant, then projects the point with the same
	/// front/back faces used by DrawSliceSides.
	/// </summary>
	private static PointF ComputeLabelPosition(ChartArea area, float left, float shift, float top, float depth, float width, int index, int count, bool isInside)
	{
		// Integer division, so 100 degrees gives octant 2, which means shiftY = depth and shiftX =
		// width/2. A rotation of 360 gives octant 8, and any octant outside 0 to 8 applies no
		// shift.
		int octant = area.GetRotationAngle() / 45;
		float shiftY = 0f, shiftX = 0f;
		switch (octant)
		{
			case 0:
			case 8:
				shiftY = depth / 2f;
				break;
			case 1:
				shiftY = depth;
				shiftX = width / 2f;
				break;
			case 2:
				shiftY = depth;
				shiftX = width / 2f;
				break;
			case 3:
				shiftY = depth / 2f;
				shiftX = width;
				break;
			case 4:
				shiftY = depth / 2f;
				shiftX = width;
				break;
			case 5:
				shiftY = 0f;
				shiftX = width / 2f;
				break;
			case 6:
				shiftY = 0f;
				shiftX = width / 2f;
				break;
			case 7:
				shiftY = depth / 2f;
				break;
		}

		float centerY = area.GetPlotArea().GetCenterY();
		top += shiftY;
		ValueAxis axis = area.GetValueAxis();
		float gap = width * area.GetPercentWidth() / 100f;
		float step = area.GetPlotArea().GetDepth() / count;
		float middle = count / 2f;
		if (axis.IsReversed())
			index = count + 1 - index;

		float distance, offset;
		PointF point;
		if (index <= middle && !axis.IsReversed())
		{
			// Without shiftX this equals the negated starting offset of a front slice in
			// DrawSliceSides; shiftX pulls the point back across the slice.
			offset = ((middle - index) * step + gap / 2f + width - shiftX) * 2f;
			if (top <= centerY)
			{
				distance = 2f * (centerY - top);
				point = GetCornerPoint(area, left + shift, distance, offset, 0);
			}
			else
			{
				distance = 2f * (top - centerY);
				point = GetCornerPoint(area, left + shift, distance, offset, 1);
			}
		}
		else
		{
			// Without shiftX this matches the back-slice starting offset in DrawSliceSides; here
			// shiftX is added instead.
			offset = ((index - middle) * step - gap / 2f - width + shiftX) * 2f;
			if (top <= centerY)
			{
				distance = 2f * (centerY - top);
				point = GetCornerPoint(area, left + shift, distance, offset, 3);
			}
			else
			{
				distance = 2f * (top - centerY);
				point = GetCornerPoint(area, left + shift, distance, offset, 2);
			}
		}
		return point;
	}

	/// <summary>
	/// Scans every series at each category index of the shape's owner and records the largest
	/// distance above crossValue (max) and below it (min, kept positive). It then returns how far
	/// the shape's converted value falls short of that extreme, as a fraction of it.
	/// </summary>
	internal static double CalculateDeviationRatio(ShapeNode3 shape)
	{
		double max = 0d;
		double min = 0d;
		ValueAxis axis = shape.GetHost().GetAxis();
		double crossValue = axis.GetCrossValue();
		SeriesCollection seriesCollection = shape.GetHost().GetSeriesCollection();
		seriesCollection.GetActualSeriesCount();

		for (int i = 0; i < shape.GetOwner().Count; i++)
		{
			for (int j = 0; j < seriesCollection.Count; j++)
			{
				ShapeNode3 point = seriesCollection.GetSeries(j).GetPoints().GetItem(i);
				if (point != null)
				{
					// Null points are skipped. With a cross value of 0 and values 50, 20 and -10,
					// max becomes 50 and min becomes 10.
					double value = point.GetOpacity();
					if (value > crossValue && max < value - crossValue)
						max = value - crossValue;
					if (value < crossValue && min < crossValue - value)
						min = crossValue - value;
				}
			}
		}

		// The branch is chosen from the raw value, while the ratio uses the converted value. With
		// cross 0, max 50 and val 20, the result is (50-20)/50 = 0.6. The extreme value itself
		// gives 0, and if no value lies on that side of the cross the result is 1.
		double val = axis.ToAxisValue(shape.GetOpacity());
		if (shape.GetOpacity() >= crossValue)
		{
			if (max != 0d)
				return (max - (val - crossValue)) / max;
			return 1d;
		}
		if (min != 0d)
			return (min - (crossValue - val)) / min;
		return 1d;
	}

	/// <summary>
	/// Totals the values at category i across all series, with positives going to max and negatives
	/// to min. For values 3, -2, 5 and 0 this gives max 8 and min -2; zero adds to neither.
	/// </summary>
	internal static void SumPositiveNegative(SeriesCollection list, int i, out double max, out double min)
	{
		max = 0d;
		min = 0d;
		double v;
		for (int j = 0; j < list.Count; j++)
		{
			v = list.GetSeries(j).GetPoints()[i].GetOpacity();
			if (v > 0d)
				max = max + v;
			if (v < 0d)
				min = min + v;
		}
	}

	/// <summary>
	/// Runs i over the count returned by GetActualSeriesCount and keeps the largest positive total
	/// and the most negative total from SumPositiveNegative. Because both start at 0, max is never
	/// below 0 and min is never above 0.
	/// </summary>
	internal static void FindExtremes(SeriesCollection list, int index, out double max, out double min)
	{
		max = 0d;
		min = 0d;
		double v1, v2;
		int j = list.GetActualSeriesCount();
		for (int i = 0; i < j; i++)
		{
			SumPositiveNegative(list, i, out v1, out v2);
			if (v1 > max)
				max = v1;
			if (v2 < min)
				min = v2;
		}
	}

	/// <summary>
	/// Builds the same eight-corner box as DrawSliceSides for a slice centred on the depth axis.
	/// Its outer and inner edges are scaled by outerRatio and innerRatio, and both corners of an
	/// edge use the same offset with opposite faces.
	/// </summary>
	private static void DrawRingSlice(Canvas canvas, ShapeNode3 shape, ChartArea area, float top, float height, float width, float position, float depth, float innerRatio, float outerRatio)
	{
		PointF[] points = new PointF[8];
		ExportHelper.ClearPoints(points);
		float centerY = area.GetPlotArea().GetCenterY();
		// The owner is updated before any points are computed or added to the shape.
		shape.GetOwner().Update();
		int next = 3;
		PointF point = PointF.Empty;
		// Both edges are centred on top+height/2. With top 0, height 100 and outerRatio 0.8, the
		// outer edge runs from 10 to 90.
		float innerTop = top + height * (1f - innerRatio) / 2f;
		float outerTop = top + height * (1f - outerRatio) / 2f;
		float distance;

		for (int i = 0; i < 2; i++)
		{
			if (outerTop <= centerY)
			{
				distance = 2f * (centerY - outerTop);
				// Above the centre line the pair uses faces 0 and 3, and below it faces 1 and 2.
				// Passes i = 0 and i = 1 fill slots 0/3 and then 1/2.
				points[i] = GetCornerPoint(area, position, distance, width * outerRatio, 0);
				points[i + next] = GetCornerPoint(area, position, distance, width * outerRatio, 3);
			}
			else
			{
				distance = 2f * (outerTop - centerY);
				points[i] = GetCornerPoint(area, position, distance, width * outerRatio, 1);
				points[i + next] = GetCornerPoint(area, position, distance, width * outerRatio, 2);
			}

			if (innerTop <= centerY)
			{
				distance = 2f * (centerY - innerTop);
				point = GetCornerPoint(area, position, distance, width * innerRatio, 0);
				points[i + 4].X = point.X;
				points[i + 4].Y = point.Y + depth;
				point = GetCornerPoint(area, position, distance, width * innerRatio, 3);
				points[i + next + 4].X = point.X;
				points[i + next + 4].Y = point.Y + depth;
			}
			else
			{
				distance = 2f * (innerTop - centerY);
				point = GetCornerPoint(area, position, distance, width * innerRatio, 1);
				points[i + 4].X = point.X;
				points[i + 4].Y = point.Y + depth;
				point = GetCornerPoint(area, position, distance, width * innerRatio, 2);
				points[i + next + 4].X = point.X;
				points[i + next + 4].Y = point.Y + depth;
			}

			next = 1;
			outerTop += height * outerRatio;
			innerTop += height * innerRatio;
		}

		// As in DrawSliceSides, outer corners become links and depth-shifted inner corners become
		// anchors.
		shape.GetLinks().Add(new PointF(points[0].X, points[0].Y));
		shape.GetLinks().Add(new PointF(points[1].X, points[1].Y));
		shape.GetLinks().Add(new PointF(points[2].X, points[2].Y));
		shape.GetLinks().Add(new PointF(points[3].X, points[3].Y));

		shape.GetAnchors().Add(new PointF(points[4].X, points[4].Y));
		shape.GetAnchors().Add(new PointF(points[5].X, points[5].Y));
		shape.GetAnchors().Add(new PointF(points[6].X, points[6].Y));
		shape.GetAnchors().Add(new PointF(points[7].X, points[7].Y));

		DrawExtrudedSlice(canvas, area, shape, points, depth);
	}

	/// <summary>
	/// Spreads points that share an exact X but differ in Y by a nonzero amount under 0.001, so
	/// their Y values end up exactly 0.001 apart. A second pass does the same for shared Y and
	/// close X. For example, (5, 10) and (5, 10.0004) become (5, 10) and (5, 10.001). Exactly equal
	/// points are left as they are.
	/// </summary>
	private static void NudgeOverlappingPoints(PointF[] pps)
	{
		int i, j, k, m;

		int c = pps.Length;

		for (i = 0; i < c; i++)
		{
			k = FindSameXIndex(pps[i], pps);
			if (k >= 0)
			{
				// The matched point keeps its side of pps[i] and is set exactly 0.001 away from
				// it.
				if (pps[k].Y > pps[i].Y)
					pps[k].Y = pps[i].Y + (float).001;
				else
					pps[k].Y = pps[i].Y - (float).001;
			}
		}

		for (j = 0; j < c; j++)
		{
			m = FindSameYIndex(pps[j], pps);
			if (m >= 0)
			{
				if (pps[m].X > pps[j].X)
					pps[m].X = pps[j].X + (float).001;
				else
					pps[m].X = pps[j].X - (float).001;
			}
		}
	}

	/// <summary>
	/// Returns the first index whose point has the same X and a Y distance above 0 and below 0.001,
	/// or -1 if there is none; FindSameYIndex does the same with the axes swapped.
	/// </summary>
	private static int FindSameXIndex(PointF pf, PointF[] pfs)
	{
		int res = -1;
		for (int i = 0; i < pfs.Length; i++)
		{
			if (pfs[i].X == pf.X)
			{
				float y = Math.Abs(pfs[i].Y - pf.Y);
				if (y != 0)
				{
					if (y < (float).001)
					{
						return i;
					}
				}
			}
		}
		return res;
	}

	private static int FindSameYIndex(PointF pf, PointF[] pfs)
	{
		int res = -1;
		for (int i = 0; i < pfs.Length; i++)
		{
			if (pfs[i].Y == pf.Y)
			{
				float x = Math.Abs(pfs[i].X - pf.X);
				if (x != 0)
				{
					if (x < (float).001)
					{
						return i;
					}
				}
			}
		}
		return res;
	}

	/// <summary>
	/// Expects points 0 to 3 to be the near quad and 4 to 7 the depth-shifted far quad. It draws
	/// the outline first, then the sides visible for the rotation angle, then one end cap chosen by
	/// perspective sign and depth sign.
	/// </summary>
	private static void DrawExtrudedSlice(Canvas canvas, ChartArea area, ShapeNode3 shape, PointF[] points, float depth)
	{
		if (area.IsEmpty())
			return;

		Color cr;
		GraphicsState state = canvas.Save();
		canvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);

		GraphicsPath path = new GraphicsPath();
		path.AddPolygon(points);

		OutlinePen pen = shape.GetTextFrame().GetCustomedPen(path);
		// Edges are drawn only when the text frame is visible and the pen is not fully
		// transparent. The far quad and the connecting edges are skipped when depth is 0.
		if (shape.GetTextFrame().IsVisible())
		{
			cr = pen.GetColor();
			if (cr.A != 0)
			{
				canvas.DrawLine(pen, points[0], points[1]);
				canvas.DrawLine(pen, points[1], points[2]);
				canvas.DrawLine(pen, points[2], points[3]);
				canvas.DrawLine(pen, points[0], points[3]);
				if (depth != 0f)
				{
					canvas.DrawLine(pen, points[4], points[5]);
					canvas.DrawLine(pen, points[5], points[6]);
					canvas.DrawLine(pen, points[6], points[7]);
					canvas.DrawLine(pen, points[4], points[7]);

					canvas.DrawLine(pen, points[0], points[4]);
					canvas.DrawLine(pen, points[1], points[5]);
					canvas.DrawLine(pen, points[2], points[6]);
					canvas.DrawLine(pen, points[3], points[7]);
				}
			}
		}

		BrushSet brushes = shape.GetFrame();
		float f2 = 0.76f;
		float f3 = 0.39f;

		// Up to 180 degrees the sides 0-1-5-4 and 1-2-6-5 (the latter at 0.64) are filled; up to
		// 360 degrees the sides 0-1-5-4 and 0-4-7-3 (the latter at 0.5). Angles above 360 fill no
		// sides.
		if (depth != 0f)
		{
			if (area.GetRotationAngle() <= 180)
			{
				GraphicsPath path2 = new GraphicsPath();
				path2.AddPolygon(new PointF[] { points[0], points[1], points[5], points[4] });
				Brush brush2 = brushes.GetCustomedBrush(path2);
				GraphicsPath path3 = new GraphicsPath();
				path3.AddPolygon(new PointF[] { points[1], points[2], points[6], points[5] });
				Brush brush3 = brushes.GetCustomedBrush(path3, .64f);
				canvas.FillPath(brush2, path2);
				canvas.FillPath(brush3, path3);

				cr = pen.GetColor();
				if (cr.A != 0)
				{
					canvas.DrawPath(pen, path2);
					canvas.DrawPath(pen, path3);
				}
				else
				{
					// With a transparent pen, each face is outlined with a pen made from its own
					// fill brush, and each pen is disposed by its using block.
					using (OutlinePen lb3 = new OutlinePen(brush3))
					{
						canvas.DrawPath(lb3, path3);
					}
					using (OutlinePen lb2 = new OutlinePen(brush2))
					{
						canvas.DrawPath(lb2, path2);
					}
				}
				brush2.Dispose();
				brush3.Dispose();
				path2.Dispose();
				path3.Dispose();
			}
			else if (area.GetRotationAngle() <= 360)
			{
				// This branch covers angles above 180 up to 360 and swaps the second side face for
				// 0-4-7-3.
				GraphicsPath path4 = new GraphicsPath();
				path4.AddPolygon(new PointF[] { points[0], points[1], points[5], points[4] });
				Brush brush4 = brushes.GetCustomedBrush(path4);
				GraphicsPath path5 = new GraphicsPath();
				path5.AddPolygon(new PointF[] { points[0], points[4], points[7], points[3] });
				Brush brush = brushes.GetCustomedBrush(path5, .50f);
				canvas.FillPath(brush4, path4);
				canvas.FillPath(brush, path5);

				cr = pen.GetColor();
				if (cr.A != 0)
				{
					canvas.DrawPath(pen, path4);
					canvas.DrawPath(pen, path5);
				}
				else
				{
					using (OutlinePen lb = new OutlinePen(brush))
					{
						canvas.DrawPath(lb, path5);
					}
					using (OutlinePen lb4 = new OutlinePen(brush4))
					{
						canvas.DrawPath(lb4, path4);
					}
				}
				brush4.Dispose();
				brush.Dispose();
				path4.Dispose();
				path5.Dispose();
			}

			// A positive perspective caps the far quad when depth is negative and the near quad
			// otherwise, using 0.76. A negative perspective reverses the choice and uses 0.39. A
			// perspective of 0 adds no cap.
			if (area.GetPerspective() > 0)
			{
				if (depth <= 0f)
				{
					// Bottom
					GraphicsPath path7 = new GraphicsPath();
					path7.AddPolygon(new PointF[] { points[4], points[5], points[6], points[7] });
					brushes.ApplyCustomedBrush(path7, f2);
					shape.GetTextFrame().GetConvertedPath(path7);
					cr = pen.GetColor();
					if (cr.A == 0)
					{
						using (OutlinePen lb7 = new OutlinePen(brushes.GetCustomedBrush(path7, f2)))
						{
							canvas.DrawPath(lb7, path7);
						}
					}
					path7.Dispose();
				}
				else
				{
					// Top
					GraphicsPath path6 = new GraphicsPath();
					path6.AddPolygon(new PointF[] { points[0], points[1], points[2], points[3] });
					brushes.ApplyCustomedBrush(path6, f2);
					shape.GetTextFrame().GetConvertedPath(path6);
					cr = pen.GetColor();
					if (cr.A == 0)
					{
						using (OutlinePen lb6 = new OutlinePen(brushes.GetCustomedBrush(path6, f2)))
						{
							canvas.DrawPath(lb6, path6);
						}
					}
					path6.Dispose();
				}
			}
			else if (area.GetPerspective() < 0)
			{
				if (depth <= 0f)
				{
					GraphicsPath path9 = new GraphicsPath();
					path9.AddPolygon(new PointF[] { points[0], points[1], points[2], points[3] });
					brushes.ApplyCustomedBrush(path9, f3);
					shape.GetTextFrame().GetConvertedPath(path9);
					cr = pen.GetColor();
					if (cr.A == 0)
					{
						using (OutlinePen lb8 = new OutlinePen(brushes.GetCustomedBrush(path9, f3)))
						{
							canvas.DrawPath(lb8, path9);
						}
					}
					path9.Dispose();
				}
				else
				{
					GraphicsPath path10 = new GraphicsPath();
					path10.AddPolygon(new PointF[] { points[4], points[5], points[6], points[7] });
					brushes.ApplyCustomedBrush(path10, f3);
					shape.GetTextFrame().GetConvertedPath(path10);
					cr = pen.GetColor();
					if (cr.A == 0)
					{
						using (OutlinePen lb5 = new OutlinePen(brushes.GetCustomedBrush(path10, f3)))
						{
							canvas.DrawPath(lb5, path10);
						}
					}
					path10.Dispose();
				}
			}
		}
		else
		{
			// Draws bottom
			GraphicsPath path8 = new GraphicsPath();
			// With zero depth only the near quad is processed, using 0.76 for a positive
			// perspective and 0.39 otherwise, which includes 0.
			path8.AddPolygon(new PointF[] { points[0], points[1], points[2], points[3] });

			if (area.GetPerspective() > 0)
				brushes.ApplyCustomedBrush(path8, f2);
			else
				brushes.ApplyCustomedBrush(path8, f3);
			shape.GetTextFrame().GetConvertedPath(path8);
			path8.Dispose();
		}

		if (pen != null)
			pen.Dispose();
		path.Dispose();
		canvas.Restore(state);
	}

	/// <summary>
	/// Samples outer and inner ellipses centred on the depth axis, scaling both height and
	/// horizontal extent by outerRatio and innerRatio. It fills the same 0 to 360 tables as
	/// DrawTopEllipse and passes them to DrawShadedArc with the same arguments.
	/// </summary>
	private static void DrawBottomEllipse(Canvas canvas, ShapeNode3 shape, ChartArea area, float top, float height, float width, float position, float depth, float innerRatio, float outerRatio)
	{
		float centerY = area.GetPlotArea().GetCenterY();
		Hashtable outerPoints = new Hashtable();
		Hashtable innerPoints = new Hashtable();
		float middleY = top + height / 2f;

		for (int degree = 0; degree <= 180; degree++)
		{
			double radians = degree * Math.PI / 180d;
			float edge = (float)(width * Math.Sin(radians));

			// Outer ellipse.
			float y = (float)(middleY + height * outerRatio / 2f * Math.Cos(radians));
			float distance;
			if (y <= centerY)
			{
				distance = 2f * (centerY - y);
				// Key 360-degree takes face 0 above the centre line and 1 below it, while key
				// degree takes 3 and 2. Opposite faces therefore give the two halves of the
				// ellipse, and the offset is not given a sign.
				if (!outerPoints.ContainsKey(360 - degree))
					outerPoints.Add(360 - degree, GetCornerPoint(area, position, distance, edge * outerRatio, 0));
				if (!outerPoints.ContainsKey(degree))
					outerPoints.Add(degree, GetCornerPoint(area, position, distance, edge * outerRatio, 3));
			}
			else
			{
				distance = 2f * (y - centerY);
				if (!outerPoints.ContainsKey(360 - degree))
					outerPoints.Add(360 - degree, GetCornerPoint(area, position, distance, edge * outerRatio, 1));
				if (!outerPoints.ContainsKey(degree))
					outerPoints.Add(degree, GetCornerPoint(area, position, distance, edge * outerRatio, 2));
			}

			// Inner ellipse.
			y = (float)(middleY + height * innerRatio / 2f * Math.Cos(radians));
			int firstFace, secondFace;
			if (y <= centerY)
			{
				distance = 2f * (centerY - y);
				firstFace = 0;
				secondFace = 3;
			}
			else
			{
				distance = 2f * (y - centerY);
				firstFace = 1;
				secondFace = 2;
			}
			if (!innerPoints.ContainsKey(360 - degree))
			{
				PointF point = GetCornerPoint(area, position, distance, edge * innerRatio, firstFace);
				point.Y += depth;
				innerPoints.Add(360 - degree, point);
			}
			if (!innerPoints.ContainsKey(degree))
			{
				PointF point = GetCornerPoint(area, position, distance, edge * innerRatio, secondFace);
				point.Y += depth;
				innerPoints.Add(degree, point);
			}
		}

		// Only keys 0 to 359 are copied, with outer points going to the anchors and depth-shifted
		// inner points to the links.
		for (int angle = 0; angle < 360; angle++)
		{
			shape.GetAnchors().Add(outerPoints[angle]);
			shape.GetLinks().Add(innerPoints[angle]);
		}

		DrawShadedArc(canvas, shape, outerPoints, innerPoints, depth, 180, 360, 0);
	}

	/// <summary>
	/// Returns the projected point at the given angle on the outer ellipse of an arc centred at
	/// top+height/2.
	/// </summary>
	private static PointF ComputeArcPoint(Canvas canvas, ShapeNode3 shape, ChartArea area, float top, float height, float width, float position, float depth, float innerRatio, float outerRatio, double angle)
	{
		float centerY = area.GetPlotArea().GetCenterY();
		float middleY = top + height / 2f;
		double radians = angle * Math.PI / 180d;
		// The horizontal extent is recomputed as height/2 times the sine of the angle, replacing
		// the width argument. For example, at 90 degrees with height 40 the extent is 20 and the
		// offset is 20*outerRatio.
		width = (float)(height / 2f * Math.Sin(radians));
		float y = (float)(middleY + height / 2f * Math.Cos(radians));
		float distance;

		if (y <= centerY)
		{
			distance = 2f * (centerY - y);
			// Angles from 180 to 360 inclusive use faces 0 and 1, and all other angles use 3 and
			// 2, so each half of the arc lands on its own side.
			if (angle >= 180d && angle <= 360d)
				return GetCornerPoint(area, position, distance, width * outerRatio, 0);
			return GetCornerPoint(area, position, distance, width * outerRatio, 3);
		}

		distance = 2f * (y - centerY);
		if (angle >= 180d && angle <= 360d)
			return GetCornerPoint(area, position, distance, width * outerRatio, 1);
		return GetCornerPoint(area, position, distance, width * outerRatio, 2);
	}
}
