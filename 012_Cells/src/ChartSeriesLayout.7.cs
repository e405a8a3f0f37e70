/*
 * Builds and paints three-dimensional chart shapes: quadrilateral strips between consecutive point
 * pairs, eight-corner boxes and elliptical outlines. It also computes the value ratios and stacked
 * totals that size them. Every corner position comes from GetCornerPoint, whose last argument
 * picks a variant: 0 or 3 when a position is at most the center value from axnw().awla(), 1 or 2
 * otherwise, with 0/1 on one depth side and 3/2 on the other. BuildBoxCorners fills an eight-entry
 * corner array, records it on the data point's bxos and bxot lists and passes it to DrawBoxFaces;
 * BuildCircleOutline fills two angle-keyed tables, records them and passes them to DrawRing. The
 * addg() value, tested against multiples of 45 from 0 to 360, decides which faces are painted and
 * which of the two bvjk brush forms each fill uses.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;

internal partial struct ChartSeriesLayout
{
	/// <summary>
	/// Moves value by the part of depth that ratio leaves uncovered, subtracting or adding
	/// according to the flag. Example: value 10, depth 20 and ratio 0.25 give 10 − 15 = −5 when
	/// subtract is true and 25 otherwise; a ratio of 1 leaves value unchanged.
	/// </summary>
	private static float OffsetByDepth(float value, bool subtract, float depth, float ratio)
	{
		if (subtract)
		{
			value -= depth*(1 - ratio);
		}
		else
		{
			value += depth*(1 - ratio);
		}
		return value;
	}

	/// <summary>
	/// Each entry of segments is either null or a two-element object array holding a DataPoint2 and
	/// its PointF pair. Each non-null entry is joined to the entry before it by DrawSegmentFace. A
	/// list with fewer than two entries draws nothing.
	/// </summary>
	private static void DrawAllSegments(Canvas canvas, ChartContext context, IList segments)
	{
		if (segments.Count > 1)
		{
			int start;
			int index;
			PointF[] previous = null;
			// Finds the first non-null entry and uses its points as previous. start is advanced
			// past that entry before the break, so the drawing loop begins at the entry after it.
			// If every entry is null, start ends at Count and nothing is drawn.
			for (start = 0; start < segments.Count; start++)
			{
				if (segments[start]!=null)
				{
					previous = (PointF[])((object[])segments[start])[1];
					start++;
					break;
				}
			}
			for (index = start; index < segments.Count; index++)
			{
				if (segments[index]!=null)
				{
					object[] item = (object[])segments[index];
					PointF[] current;
					DataPoint2 point = (DataPoint2)item[0];
					current = (PointF[])item[1];
					DrawSegmentFace(canvas, context, point, previous, current);
					previous = current;
				}
				else
				{
					// A null entry breaks the chain. The next non-null entry reaches
					// DrawSegmentFace with a null previous, which returns without drawing, and
					// then becomes the new previous. For entries A, null, B, C only the B–C face
					// is drawn.
					previous = null;
				}
			}
		}
	}

	/// <summary>
	/// Fills and outlines the quadrilateral previous[0], current[0], current[1], previous[1], so
	/// both arrays need at least two points. A null argument of any kind draws nothing.
	/// </summary>
	private static void DrawSegmentFace(Canvas canvas, ChartContext context, DataPoint2 point, PointF[] previous, PointF[] current)
	{
		if (previous == null || current == null || point == null)
		{
			return;
		}
		ColorFillFormat fill = point.bxpa();
		GraphicsPath path = new GraphicsPath();
		path.AddPolygon(new PointF[]
		{
			previous[0],
			current[0],
			current[1],
			previous[1]
		});
		path.CloseAllFigures();
		Brush brush = null;
		using (OutlinePen pen = ShapeDrawing2.aibm(point.bxpb()))
		{
			// At addg() values of 0, 360 or 180 the choice rests on whether current[1] lies lower
			// on screen (larger Y) than current[0]. For 0 and 360 that case takes the 0.6666667f
			// form; for 180 the opposite case does.
			if (context.addg() == 0 || context.addg() == 360 || context.addg() == 180)
			{
				if (current[1].Y > current[0].Y)
				{
					if (context.addg() == 0 || context.addg() == 360)
					{
						brush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(path), 0.6666667f);
					}
					else
					{
						brush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(path));
					}
				}
				else
				{
					if (context.addg() == 0 || context.addg() == 360)
					{
						brush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(path));
					}
					else
					{
						brush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(path), 0.6666667f);
					}
				}
			}
			else if (context.addg() == 90 || context.addg() == 270)
			{
				// At 90 and 270 the two-argument form is used when current[0] is lower on screen
				// than previous[0]; otherwise the 0.6666667f form is used.
				if (current[0].Y > previous[0].Y)
				{
					brush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(path));
				}
				else
				{
					brush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(path), 0.6666667f);
				}
			}
			else if (previous[1].X != current[1].X && previous[1].Y != current[1].Y)
			{
				// For other values, a line is fitted through previous[1] and current[1] with Y
				// negated (origin 0), and current[0] is tested against it. The guard above
				// excludes a vertical edge, which would divide by zero, and also a horizontal one.
				// Example: previous[1] (0,10) and current[1] (10,20) give slope −1 and intercept
				// −10; current[0] (10,5) gives pointY −5 above lineY −20, so values in (0,90) or
				// (270,360) take the 0.6666667f form and values in (90,270) take the two-argument
				// form.
				float origin = 0f;
				float slope = (origin - previous[1].Y - (origin - current[1].Y)) / (previous[1].X - current[1].X);
				float intercept = origin - current[1].Y - slope * current[1].X;
				float pointY = origin - current[0].Y;
				float lineY = slope * current[0].X + intercept;
				if (context.addg() > 0 && context.addg() < 90 || (context.addg() > 270 && context.addg() < 360))
				{
					if (pointY > lineY)
					{
						brush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(path), 0.6666667f);
					}
					else
					{
						brush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(path));
					}
				}
				else if (context.addg() > 90 && context.addg() < 270)
				{
					if (pointY < lineY)
					{
						brush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(path), 0.6666667f);
					}
					else
					{
						brush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(path));
					}
				}
			}
			// Reached when no branch chose a brush: an axis-aligned previous[1]–current[1] edge,
			// or an addg() value outside 0–360.
			if (brush == null)
			{
				brush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(path));
			}
			// The fill is painted first so the four edge lines drawn next stay on top of it.
			canvas.lpn(brush, path);
			canvas.lpn(pen, previous[0], current[0]);
			canvas.lpn(pen, current[0], current[1]);
			canvas.lpn(pen, current[1], previous[1]);
			canvas.lpn(pen, previous[1], previous[0]);
			if (brush != null)
			{
				brush.Dispose();
			}
			path.Dispose();
		}
	}

	/// <summary>
	/// Returns a corner point for slot index out of count, placed along depth by the slot's
	/// distance from the middle of the range. The shifts come from integer division of addg() by
	/// 45. Example: 100 / 45 = 2 gives shiftX = width and shiftDepth = depth / 2. Results 0 and 8
	/// (0–44 and 360–404) shift only by half the width, and results that match no case leave both
	/// shifts at zero.
	/// </summary>
	private static PointF ComputeEdgePoint(ChartContext context, float position, float size, float offset, float width, float depth, int index, int count)
	{
		float shiftX = 0f;
		float shiftDepth = 0f;
		switch (context.addg() / 45)
		{
		case 0:
		case 8:
			shiftX = width / 2f;
			break;
		case 1:
			shiftX = width;
			shiftDepth = depth / 2f;
			break;
		case 2:
			shiftX = width;
			shiftDepth = depth / 2f;
			break;
		case 3:
			shiftX = width / 2f;
			shiftDepth = depth;
			break;
		case 4:
			shiftX = width / 2f;
			shiftDepth = depth;
			break;
		case 5:
			shiftX = 0f;
			shiftDepth = depth / 2f;
			break;
		case 6:
			shiftX = 0f;
			shiftDepth = depth / 2f;
			break;
		case 7:
			shiftX = width / 2f;
			break;
		}

		// offset is moved by shiftX, and size is halved so that position + size is the middle of
		// the extent. gap is adcu() taken as a percentage of depth, and step spreads awky() across
		// the count slots.
		float center = context.axnw().awla();
		offset += shiftX;
		size /= 2f;
		Axis2 axis = context.axnu();
		float gap = depth * context.adcu() / 100f;
		float step = context.axnw().awky() / (float)count;
		float middle = (float)count / 2f;
		// When aaxo() is true the index is mirrored (with count 4, 1↔4 and 2↔3), and the condition
		// below then always sends it to the second branch.
		if (axis.aaxo())
		{
			index = count + 1 - index;
		}
		float distance;
		float span;
		PointF result;
		// Example: count 4, index 1, step 10, gap 0, depth 5 and shiftDepth 0 give middle 2 and
		// distance ((2 − 1)·10 + 0 + 5 − 0)·2 = 30. Slots up to the middle use variants 0 and 1;
		// later slots use 3 and 2, with the signs of gap, depth and shiftDepth reversed. In either
		// branch the span is twice the gap between offset and center.
		if ((float)index <= middle && !axis.aaxo())
		{
			distance = ((middle - (float)index) * step + gap / 2f + depth - shiftDepth) * 2f;
			if (offset <= center)
			{
				span = 2f * (center - offset);
				result = GetCornerPoint(context, position + size, span, distance, 0);
			}
			else
			{
				span = 2f * (offset - center);
				result = GetCornerPoint(context, position + size, span, distance, 1);
			}
		}
		else
		{
			distance = (((float)index - middle) * step - gap / 2f - depth + shiftDepth) * 2f;
			if (offset <= center)
			{
				span = 2f * (center - offset);
				result = GetCornerPoint(context, position + size, span, distance, 3);
			}
			else
			{
				span = 2f * (offset - center);
				result = GetCornerPoint(context, position + size, span, distance, 2);
			}
		}
		return result;
	}

	/// <summary>
	/// Scans every data index of the point's bxoy() across all series of bxoz().axnq() for the
	/// largest distance above and below the axis base value, skipping null points. It returns the
	/// share of that range the point's mapped value leaves unused. Example: base 0, maxAbove 50 and
	/// mapped 20 give (50 − 20) / 50 = 0.6. When the range is zero it returns 1.0 instead of
	/// dividing by zero.
	/// </summary>
	internal static double GetFillRatio(DataPoint2 point)
	{
		double maxAbove = 0.0;
		double maxBelow = 0.0;
		Axis2 axis = point.bxoz().axns();
		double baseValue = axis.bnuv();

		SeriesCollection3 seriesCollection = point.bxoz().axnq();
		seriesCollection.azfq();
		for (int i = 0; i < point.bxoy().Count; i++)
		{
			for (int j = 0; j < seriesCollection.Count; j++)
			{
				DataPoint2 dataPoint = seriesCollection.azfl(j).bwyn().afqb(i);
				if (dataPoint != null)
				{
					double value = dataPoint.bnrv();
					if (value > baseValue && maxAbove < value - baseValue)
					{
						maxAbove = value - baseValue;
					}
					if (value < baseValue && maxBelow < baseValue - value)
					{
						maxBelow = baseValue - value;
					}
				}
			}
		}
		// The scan compares raw bnrv() values, but the ratio uses the bnuk()-mapped value. A raw
		// value equal to the base takes the above-base branch.
		double mappedValue = axis.bnuk(point.bnrv());
		if (point.bnrv() >= baseValue)
		{
			if (maxAbove != 0.0)
			{
				return (maxAbove - (mappedValue - baseValue)) / maxAbove;
			}
			return 1.0;
		}
		else
		{
			if (maxBelow != 0.0)
			{
				return (maxBelow - (baseValue - mappedValue)) / maxBelow;
			}
			return 1.0;
		}
	}

	/// <summary>
	/// Adds the values at one index across all series, keeping positives and negatives apart.
	/// Example: values 3, −2, 5 and 0 give positive 8 and negative −2; zeros count toward neither
	/// sum.
	/// </summary>
	internal static void SumSeriesValues(SeriesCollection3 series, int index, out double positive, out double negative)
	{
		positive = 0.0;
		negative = 0.0;
		for (int i = 0; i < series.Count; i++)
		{
			double value = series.azfl(i).bwyn()[index].bnrv();
			if (value > 0.0)
			{
				positive += value;
			}
			if (value < 0.0)
			{
				negative += value;
			}
		}
	}

	/// <summary>
	/// Sums every index from 0 to azfq() − 1 and keeps the largest positive total and the smallest
	/// negative total. Both start at zero, so maxTotal is never below 0 and minTotal never above 0.
	/// Example: totals (8, −2) and (4, −6) give 8 and −6.
	/// </summary>
	internal static void FindExtremeTotals(SeriesCollection3 series, int index, out double maxTotal, out double minTotal)
	{
		maxTotal = 0.0;
		minTotal = 0.0;
		for (int count = series.azfq(), j = 0; j < count; j++)
		{
			double positive;
			double negative;
			ChartSeriesLayout.SumSeriesValues(series, j, out positive, out negative);
			if (positive > maxTotal)
			{
				maxTotal = positive;
			}
			if (negative < minTotal)
			{
				minTotal = negative;
			}
		}
	}

	/// <summary>
	/// Corners 0–3 come from the upper scale and corners 4–7 from the lower scale, moved down by
	/// height. Corners 0, 1, 4 and 5 use the 0/1 depth side and 2, 3, 6 and 7 the other side.
	/// Corner i and corner i + 4 form a vertical edge.
	/// </summary>
	private static void BuildBoxCorners(Canvas canvas, DataPoint2 point, ChartContext context, float left, float width, float depth, float position, float height, float lowerScale, float upperScale)
	{
		PointF[] corners = new PointF[8];
		ExportHelper.ClearPoints(corners);

		float center = context.axnw().awla();
		short offset = 3;
		// These starts center the scaled width inside the slot. Example: left 100, width 40 and
		// scale 0.5 give a start of 110, and the second pass moves it to 130. The scale also
		// multiplies depth.
		float lowerStart = left + width * (1f - lowerScale) / 2f;
		float upperStart = left + width * (1f - upperScale) / 2f;
		int k = 0;
		while (k < 2)
		{
			float span;
			if (upperStart <= center)
			{
				span = 2f * (center - upperStart);
				corners[k] = ChartSeriesLayout.GetCornerPoint(context, position, span, depth * upperScale, 0);
				corners[k + (int)offset] = ChartSeriesLayout.GetCornerPoint(context, position, span, depth * upperScale, 3);
			}
			else
			{
				span = 2f * (upperStart - center);
				corners[k] = ChartSeriesLayout.GetCornerPoint(context, position, span, depth * upperScale, 1);
				corners[k + (int)offset] = ChartSeriesLayout.GetCornerPoint(context, position, span, depth * upperScale, 2);
			}
			if (lowerStart <= center)
			{
				span = 2f * (center - lowerStart);
				PointF corner = ChartSeriesLayout.GetCornerPoint(context, position, span, depth * lowerScale, 0);
				corners[k + 4].X = corner.X;
				corners[k + 4].Y = corner.Y + height;
				corner = ChartSeriesLayout.GetCornerPoint(context, position, span, depth * lowerScale, 3);
				corners[k + (int)offset + 4].X = corner.X;
				corners[k + (int)offset + 4].Y = corner.Y + height;
			}
			else
			{
				span = 2f * (lowerStart - center);
				PointF corner = ChartSeriesLayout.GetCornerPoint(context, position, span, depth * lowerScale, 1);
				corners[k + 4].X = corner.X;
				corners[k + 4].Y = corner.Y + height;
				corner = ChartSeriesLayout.GetCornerPoint(context, position, span, depth * lowerScale, 2);
				corners[k + (int)offset + 4].X = corner.X;
				corners[k + (int)offset + 4].Y = corner.Y + height;
			}
			// An offset of 3 on the first pass pairs corner 0 with 3 and corner 4 with 7. An
			// offset of 1 on the second pass pairs 1 with 2 and 5 with 6. Each face therefore runs
			// 0-1-2-3 or 4-5-6-7 in order around its outline.
			offset = 1;
			upperStart += width * upperScale;
			lowerStart += width * lowerScale;
			k++;
		}
		// The upper corners are added to bxos and the height-shifted corners to bxot as new PointF
		// values, before any drawing.
		point.bxos.Add(new PointF(corners[0].X, corners[0].Y));
		point.bxos.Add(new PointF(corners[1].X, corners[1].Y));
		point.bxos.Add(new PointF(corners[2].X, corners[2].Y));
		point.bxos.Add(new PointF(corners[3].X, corners[3].Y));
		point.bxot.Add(new PointF(corners[4].X, corners[4].Y));
		point.bxot.Add(new PointF(corners[5].X, corners[5].Y));
		point.bxot.Add(new PointF(corners[6].X, corners[6].Y));
		point.bxot.Add(new PointF(corners[7].X, corners[7].Y));
		ChartSeriesLayout.DrawBoxFaces(canvas, context, point, corners, height);
	}

	/// <summary>
	/// Strokes the box edges first, then paints faces over them, and outlines those faces again
	/// only when the pen is visible.
	/// </summary>
	private static void DrawBoxFaces(Canvas canvas, ChartContext context, DataPoint2 point, PointF[] corners, float height)
	{
		ColorFillFormat fill = point.bxpa();
		using (OutlinePen pen = ShapeDrawing2.aibm(point.bxpb()))
		{
			canvas.lpn(pen, corners[0], corners[1]);
			canvas.lpn(pen, corners[1], corners[2]);
			canvas.lpn(pen, corners[2], corners[3]);
			canvas.lpn(pen, corners[0], corners[3]);
			// With zero height only the top loop is stroked, and the flat branch at the end fills
			// that face.
			if (height != 0f)
			{
				canvas.lpn(pen, corners[4], corners[5]);
				canvas.lpn(pen, corners[5], corners[6]);
				canvas.lpn(pen, corners[6], corners[7]);
				canvas.lpn(pen, corners[4], corners[7]);
				canvas.lpn(pen, corners[0], corners[4]);
				canvas.lpn(pen, corners[1], corners[5]);
				canvas.lpn(pen, corners[2], corners[6]);
				canvas.lpn(pen, corners[3], corners[7]);
			}
			GraphicsPath path;
			if (height != 0f)
			{
				// addg() falls into one of eight 45-degree ranges, which sets the vertical face
				// painted with the two-argument front brush and the neighbouring face painted with
				// the 0.5f form. Example: 100 lies in (90,135], so the front is 1-2-6-5 and the
				// side is 2-3-7-6. Values up to 45 share the first range with 360, and values
				// above 360 paint neither face.
				if (context.addg() <= 45 || context.addg() == 360)
				{
					GraphicsPath frontPath = new GraphicsPath();
					frontPath.AddPolygon(new PointF[]
					{
						corners[0],
						corners[1],
						corners[5],
						corners[4]
					});
					using (Brush frontBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(frontPath)))
					{
						// When the outline pen's aupn() alpha is zero, one vertical edge of the
						// front face is stroked with a pen built from the front brush before the
						// fill. When the alpha is nonzero, both faces are outlined after they are
						// filled instead.
						if (pen.aupn().A == 0)
						{
							using (OutlinePen edgePen = new OutlinePen(frontBrush))
							{
								canvas.lpo(edgePen, corners[1].X, corners[1].Y, corners[5].X, corners[5].Y);
							}
						}
						canvas.lpn(frontBrush, frontPath);
					}
					GraphicsPath sidePath = new GraphicsPath();
					sidePath.AddPolygon(new PointF[]
					{
						corners[1],
						corners[2],
						corners[6],
						corners[5]
					});
					using (Brush sideBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(sidePath), 0.5f))
					{
						canvas.lpn(sideBrush, sidePath);
					}
					if (pen.aupn().A != 0)
					{
						canvas.lpn(pen, frontPath);
						canvas.lpn(pen, sidePath);
					}
					frontPath.Dispose();
					sidePath.Dispose();
				}
				else if (context.addg() > 45 && context.addg() <= 90)
				{
					GraphicsPath frontPath = new GraphicsPath();
					frontPath.AddPolygon(new PointF[]
					{
						corners[1],
						corners[2],
						corners[6],
						corners[5]
					});
					using (Brush frontBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(frontPath)))
					{
						if (pen.aupn().A == 0)
						{
							using (OutlinePen edgePen = new OutlinePen(frontBrush))
							{
								canvas.lpo(edgePen, corners[1].X, corners[1].Y, corners[5].X, corners[5].Y);
							}
						}
						canvas.lpn(frontBrush, frontPath);
					}
					GraphicsPath sidePath = new GraphicsPath();
					sidePath.AddPolygon(new PointF[]
					{
						corners[0],
						corners[1],
						corners[5],
						corners[4]
					});
					using (Brush sideBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(sidePath), 0.5f))
					{
						canvas.lpn(sideBrush, sidePath);
					}
					if (pen.aupn().A != 0)
					{
						canvas.lpn(pen, frontPath);
						canvas.lpn(pen, sidePath);
					}
					frontPath.Dispose();
					sidePath.Dispose();
				}
				else if (context.addg() > 90 && context.addg() <= 135)
				{
					GraphicsPath frontPath = new GraphicsPath();
					frontPath.AddPolygon(new PointF[]
					{
						corners[1],
						corners[2],
						corners[6],
						corners[5]
					});
					using (Brush frontBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(frontPath)))
					{
						if (pen.aupn().A == 0)
						{
							using (OutlinePen edgePen = new OutlinePen(frontBrush))
							{
								canvas.lpo(edgePen, corners[2].X, corners[2].Y, corners[6].X, corners[6].Y);
							}
						}
						canvas.lpn(frontBrush, frontPath);
					}
					GraphicsPath sidePath = new GraphicsPath();
					sidePath.AddPolygon(new PointF[]
					{
						corners[2],
						corners[3],
						corners[7],
						corners[6]
					});
					using (Brush sideBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(sidePath), 0.5f))
					{
						canvas.lpn(sideBrush, sidePath);
					}
					if (pen.aupn().A != 0)
					{
						canvas.lpn(pen, frontPath);
						canvas.lpn(pen, sidePath);
					}
					frontPath.Dispose();
					sidePath.Dispose();
				}
				else if (context.addg() > 135 && context.addg() <= 180)
				{
					GraphicsPath frontPath = new GraphicsPath();
					frontPath.AddPolygon(new PointF[]
					{
						corners[2],
						corners[3],
						corners[7],
						corners[6]
					});
					using (Brush frontBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(frontPath)))
					{
						if (pen.aupn().A == 0)
						{
							using (OutlinePen edgePen = new OutlinePen(frontBrush))
							{
								canvas.lpo(edgePen, corners[2].X, corners[2].Y, corners[6].X, corners[6].Y);
							}
						}
						canvas.lpn(frontBrush, frontPath);
					}
					GraphicsPath sidePath = new GraphicsPath();
					sidePath.AddPolygon(new PointF[]
					{
						corners[1],
						corners[2],
						corners[6],
						corners[5]
					});
					using (Brush sideBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(sidePath), 0.5f))
					{
						canvas.lpn(sideBrush, sidePath);
					}
					if (pen.aupn().A != 0)
					{
						canvas.lpn(pen, frontPath);
						canvas.lpn(pen, sidePath);
					}
					frontPath.Dispose();
					sidePath.Dispose();
				}
				else if (context.addg() > 180 && context.addg() <= 225)
				{
					GraphicsPath frontPath = new GraphicsPath();
					frontPath.AddPolygon(new PointF[]
					{
						corners[2],
						corners[3],
						corners[7],
						corners[6]
					});
					using (Brush frontBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(frontPath)))
					{
						if (pen.aupn().A == 0)
						{
							using (OutlinePen edgePen = new OutlinePen(frontBrush))
							{
								canvas.lpo(edgePen, corners[3].X, corners[3].Y, corners[7].X, corners[7].Y);
							}
						}
						canvas.lpn(frontBrush, frontPath);
					}
					GraphicsPath sidePath = new GraphicsPath();
					sidePath.AddPolygon(new PointF[]
					{
						corners[3],
						corners[0],
						corners[4],
						corners[7]
					});
					using (Brush sideBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(sidePath), 0.5f))
					{
						canvas.lpn(sideBrush, sidePath);
					}
					if (pen.aupn().A != 0)
					{
						canvas.lpn(pen, frontPath);
						canvas.lpn(pen, sidePath);
					}
					frontPath.Dispose();
					sidePath.Dispose();
				}
				else if (context.addg() > 225 && context.addg() <= 270)
				{
					GraphicsPath frontPath = new GraphicsPath();
					frontPath.AddPolygon(new PointF[]
					{
						corners[3],
						corners[0],
						corners[4],
						corners[7]
					});
					using (Brush frontBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(frontPath)))
					{
						if (pen.aupn().A == 0)
						{
							using (OutlinePen edgePen = new OutlinePen(frontBrush))
							{
								canvas.lpo(edgePen, corners[3].X, corners[3].Y, corners[7].X, corners[7].Y);
							}
						}
						canvas.lpn(frontBrush, frontPath);
					}
					GraphicsPath sidePath = new GraphicsPath();
					sidePath.AddPolygon(new PointF[]
					{
						corners[2],
						corners[3],
						corners[7],
						corners[6]
					});
					using (Brush sideBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(sidePath), 0.5f))
					{
						canvas.lpn(sideBrush, sidePath);
					}
					if (pen.aupn().A != 0)
					{
						canvas.lpn(pen, frontPath);
						canvas.lpn(pen, sidePath);
					}
					frontPath.Dispose();
					sidePath.Dispose();
				}
				else if (context.addg() > 270 && context.addg() <= 315)
				{
					GraphicsPath frontPath = new GraphicsPath();
					frontPath.AddPolygon(new PointF[]
					{
						corners[3],
						corners[0],
						corners[4],
						corners[7]
					});
					using (Brush frontBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(frontPath)))
					{
						if (pen.aupn().A == 0)
						{
							using (OutlinePen edgePen = new OutlinePen(frontBrush))
							{
								canvas.lpo(edgePen, corners[0].X, corners[0].Y, corners[4].X, corners[4].Y);
							}
						}
						canvas.lpn(frontBrush, frontPath);
					}
					GraphicsPath sidePath = new GraphicsPath();
					sidePath.AddPolygon(new PointF[]
					{
						corners[0],
						corners[1],
						corners[5],
						corners[4]
					});
					using (Brush sideBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(sidePath), 0.5f))
					{
						canvas.lpn(sideBrush, sidePath);
					}
					if (pen.aupn().A != 0)
					{
						canvas.lpn(pen, frontPath);
						canvas.lpn(pen, sidePath);
					}
					frontPath.Dispose();
					sidePath.Dispose();
				}
				else if (context.addg() > 315 && context.addg() < 360)
				{
					GraphicsPath frontPath = new GraphicsPath();
					frontPath.AddPolygon(new PointF[]
					{
						corners[0],
						corners[1],
						corners[5],
						corners[4]
					});
					using (Brush frontBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(frontPath)))
					{
						if (pen.aupn().A == 0)
						{
							using (OutlinePen edgePen = new OutlinePen(frontBrush))
							{
								canvas.lpo(edgePen, corners[0].X, corners[0].Y, corners[4].X, corners[4].Y);
							}
						}
						canvas.lpn(frontBrush, frontPath);
					}
					GraphicsPath sidePath = new GraphicsPath();
					sidePath.AddPolygon(new PointF[]
					{
						corners[3],
						corners[0],
						corners[4],
						corners[7]
					});
					using (Brush sideBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(sidePath), 0.5f))
					{
						canvas.lpn(sideBrush, sidePath);
					}
					if (pen.aupn().A != 0)
					{
						canvas.lpn(pen, frontPath);
						canvas.lpn(pen, sidePath);
					}
					frontPath.Dispose();
					sidePath.Dispose();
				}
				// The cap is chosen by the signs of adcw() and height. A positive adcw() paints
				// the bottom 4-7 with 0.6666667f when height is negative and the top 0-3 with 0f
				// otherwise; a negative adcw() swaps these, and zero paints no cap. The cap is
				// drawn after the vertical faces, so it covers them where they overlap.
				if (context.adcw() > 0)
				{
					if (height <= 0f)
					{
						GraphicsPath capPath = new GraphicsPath();
						capPath.AddPolygon(new PointF[]
						{
							corners[4],
							corners[5],
							corners[6],
							corners[7]
						});
						using (Brush capBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(capPath), 0.6666667f))
						{
							canvas.lpn(capBrush, capPath);
						}
						canvas.lpn(pen, capPath);
						capPath.Dispose();
					}
					else
					{
						GraphicsPath capPath = new GraphicsPath();
						capPath.AddPolygon(new PointF[]
						{
							corners[0],
							corners[1],
							corners[2],
							corners[3]
						});
						using (Brush capBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(capPath), 0f))
						{
							canvas.lpn(capBrush, capPath);
						}
						canvas.lpn(pen, capPath);
						capPath.Dispose();
					}
				}
				else if (context.adcw() < 0)
				{
					if (height <= 0f)
					{
						GraphicsPath capPath = new GraphicsPath();
						capPath.AddPolygon(new PointF[]
						{
							corners[0],
							corners[1],
							corners[2],
							corners[3]
						});
						using (Brush capBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(capPath), 0f))
						{
							canvas.lpn(capBrush, capPath);
						}
						canvas.lpn(pen, capPath);
						capPath.Dispose();
					}
					else
					{
						GraphicsPath capPath = new GraphicsPath();
						capPath.AddPolygon(new PointF[]
						{
							corners[4],
							corners[5],
							corners[6],
							corners[7]
						});
						using (Brush capBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(capPath), 0.6666667f))
						{
							canvas.lpn(capBrush, capPath);
						}
						canvas.lpn(pen, capPath);
						capPath.Dispose();
					}
				}
			}
			else
			{
				// Zero height gives one flat face 0-3, using the 0.6666667f form only when adcw()
				// is positive and 0f otherwise, including zero.
				path = new GraphicsPath();
				path.AddPolygon(new PointF[]
				{
					corners[0],
					corners[1],
					corners[2],
					corners[3]
				});
				Brush faceBrush;
				if (context.adcw() > 0)
				{
					faceBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(path), 0.6666667f);
				}
				else
				{
					faceBrush = BrushFactory.bvjk(fill, ImageTextHelper.GetPathBounds(path), 0f);
				}
				canvas.lpn(faceBrush, path);
				if (faceBrush != null)
				{
					faceBrush.Dispose();
				}
				canvas.lpn(pen, path);
				path.Dispose();
			}
		}
	}

	/// <summary>
	/// Samples 181 whole degrees. Each sample i gives depth extent depth·sin(i) and position middle
	/// + width·scale/2·cos(i), both scaled separately for the upper and lower rings. Each is stored
	/// under key 360 − i with variant 0/1 and under key i with variant 3/2, so keys cover 0 to 360.
	/// Example: i = 90 sits at middle with the full scaled depth.
	/// </summary>
	private static void BuildCircleOutline(Canvas canvas, DataPoint2 point, ChartContext context, float left, float width, float depth, float position, float height, float lowerScale, float upperScale)
	{
		float center = context.axnw().awla();
		point.bxoy().afqb();
		Hashtable upperPoints = new Hashtable();
		Hashtable lowerPoints = new Hashtable();
		float middle = left + width / 2f;
		for (int i = 0; i <= 180; i++)
		{
			double radians = (double)i * 3.1415926535897931 / 180.0;
			float extent = (float)((double)depth * Math.Sin(radians));
			float axisPosition = (float)((double)middle + (double)width * (double)upperScale / 2.0 * Math.Cos(radians));
			float span;
			if (axisPosition <= center)
			{
				span = 2f * (center - axisPosition);
				// The ContainsKey guards keep the first entry stored for a key. At i = 180 both
				// keys are 180, so the 0/1 variant stored under 360 − i wins; at i = 0, keys 0 and
				// 360 are both stored.
				if (!upperPoints.ContainsKey(360 - i))
				{
					upperPoints.Add(360 - i, ChartSeriesLayout.GetCornerPoint(context, position, span, extent * upperScale, 0));
				}
				if (!upperPoints.ContainsKey(i))
				{
					upperPoints.Add(i, ChartSeriesLayout.GetCornerPoint(context, position, span, extent * upperScale, 3));
				}
			}
			else
			{
				span = 2f * (axisPosition - center);
				if (!upperPoints.ContainsKey(360 - i))
				{
					upperPoints.Add(360 - i, ChartSeriesLayout.GetCornerPoint(context, position, span, extent * upperScale, 1));
				}
				if (!upperPoints.ContainsKey(i))
				{
					upperPoints.Add(i, ChartSeriesLayout.GetCornerPoint(context, position, span, extent * upperScale, 2));
				}
			}
			axisPosition = (float)((double)middle + (double)width * (double)lowerScale / 2.0 * Math.Cos(radians));
			if (axisPosition <= center)
			{
				span = 2f * (center - axisPosition);
				if (!lowerPoints.ContainsKey(360 - i))
				{
					PointF value = ChartSeriesLayout.GetCornerPoint(context, position, span, extent * lowerScale, 0);
					value.Y += height;
					lowerPoints.Add(360 - i, value);
				}
				if (!lowerPoints.ContainsKey(i))
				{
					PointF value = ChartSeriesLayout.GetCornerPoint(context, position, span, extent * lowerScale, 3);
					value.Y += height;
					lowerPoints.Add(i, value);
				}
			}
			else
			{
				span = 2f * (axisPosition - center);
				if (!lowerPoints.ContainsKey(360 - i))
				{
					PointF value = ChartSeriesLayout.GetCornerPoint(context, position, span, extent * lowerScale, 1);
					value.Y += height;
					lowerPoints.Add(360 - i, value);
				}
				if (!lowerPoints.ContainsKey(i))
				{
					PointF value = ChartSeriesLayout.GetCornerPoint(context, position, span, extent * lowerScale, 2);
					value.Y += height;
					lowerPoints.Add(i, value);
				}
			}
		}
		// Only keys 0 to 359 are recorded, upper points in bxot and lower points in bxos. Key 360
		// stays only in the tables passed to DrawRing.
		for (int j = 0; j < 360; j++)
		{
			point.bxot.Add(upperPoints[j]);
			point.bxos.Add(lowerPoints[j]);
		}
		ChartSeriesLayout.DrawRing(canvas, point, upperPoints, lowerPoints, height, 180, 360);
	}

	/// <summary>
	/// Computes one point of the upper outline at angle degrees. The depth argument is replaced by
	/// width/2·sin(angle), so the outline is a circle of half the width, with its depth then scaled
	/// by upperScale. Angles from 180 to 360, where the sine is at most zero, use variants 0/1,
	/// matching the key convention of BuildCircleOutline. Example: width 40, left 100 and angle 60
	/// give middle 120, depth ≈ 17.32 and position 130.
	/// </summary>
	private static PointF ComputeCirclePoint(Canvas canvas, DataPoint2 point, ChartContext context, float left, float width, float depth, float position, float height, float lowerScale, float upperScale, double angle)
	{
		float center = context.axnw().awla();
		float middle = left + width / 2f;
		double radians = angle * 3.1415926535897931 / 180.0;
		depth = (float)((double)(width / 2f) * Math.Sin(radians));
		float axisPosition = (float)((double)middle + (double)(width / 2f) * Math.Cos(radians));
		float span;
		if (axisPosition <= center)
		{
			span = 2f * (center - axisPosition);
			if (angle >= 180.0 && angle <= 360.0)
			{
				return GetCornerPoint(context, position, span, depth * upperScale, 0);
			}
			return GetCornerPoint(context, position, span, depth * upperScale, 3);
		}
		span = 2f * (axisPosition - center);
		if (angle >= 180.0 && angle <= 360.0)
		{
			return GetCornerPoint(context, position, span, depth * upperScale, 1);
		}
		return GetCornerPoint(context, position, span, depth * upperScale, 2);
	}
}
