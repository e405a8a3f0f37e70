/*
 * Lays out line-chart series on a plot rectangle and draws their lines, data labels, high-low
 * lines, drop lines and up/down bars. BuildSeriesCurves maps each point's value to a pixel
 * position and hands the rendered series' row to DrawConnectedLines. It returns label entries, and
 * DrawDataLabels turns each entry into a positioned label. DrawCurveSegments splits a run of
 * points into curve pieces, using lower or flattened tension where the line turns steep or crosses
 * the bounds. The remaining helpers clip segments to a rectangle, drop near-duplicate points and
 * copy ArrayLists of boxed PointF into arrays. A measure-only call of BuildSeriesCurves sets only
 * error bar extents and returns null, so there are no label entries to draw after it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal partial struct ArcRenderer
{
	/// <summary>
	/// Returns the visible part of a segment as a two-point array, or null when nothing remains.
	/// Vertical and horizontal segments are handled by clamping along their own axis. Any other
	/// segment is clipped by ClipSegmentToRectEdges, with the inside point passed first. A segment
	/// whose ends are both inside (edges count as inside) comes back unchanged.
	/// </summary>
	private static PointF[] ClipSegmentToRect(Rectangle bounds, PointF start, PointF end)
	{
		bool visible = true;
		if (start.X == end.X)
		{
			if ((float)bounds.X <= start.X && start.X <= (float)bounds.Right)
			{
				start.Y = ClampValue(start.Y, bounds.Y, bounds.Bottom);
				end.Y = ClampValue(end.Y, bounds.Y, bounds.Bottom);
				// After clamping, equal Y values mean the whole segment lay above or below the
				// rectangle, so there is nothing to draw.
				if (start.Y == end.Y)
				{
					visible = false;
				}
			}
			else
			{
				visible = false;
			}
		}
		else if (start.Y == end.Y)
		{
			if ((float)bounds.Y <= start.Y && start.Y <= (float)bounds.Bottom)
			{
				start.X = ClampValue(start.X, bounds.X, bounds.Right);
				end.X = ClampValue(end.X, bounds.X, bounds.Right);
				if (start.X == end.X)
				{
					visible = false;
				}
			}
			else
			{
				visible = false;
			}
		}
		else
		{
			bool startInside = false;
			if ((float)bounds.X <= start.X && start.X <= (float)bounds.Right && (float)bounds.Y <= start.Y && start.Y <= (float)bounds.Bottom)
			{
				startInside = true;
			}
			bool endInside = false;
			if ((float)bounds.X <= end.X && end.X <= (float)bounds.Right && (float)bounds.Y <= end.Y && end.Y <= (float)bounds.Bottom)
			{
				endInside = true;
			}
			PointF[] clipped = null;
			if (startInside && !endInside)
			{
				clipped = ClipSegmentToRectEdges(bounds, start, end, false);
			}
			else if (!startInside && endInside)
			{
				clipped = ClipSegmentToRectEdges(bounds, end, start, false);
			}
			else if (!startInside && !endInside)
			{
				clipped = ClipSegmentToRectEdges(bounds, end, start, true);
			}
			// Both-inside needs no clipping; in every other case a null from the edge clipper
			// hides the segment.
			if (!(startInside & endInside))
			{
				if (clipped != null)
				{
					start = clipped[0];
					end = clipped[1];
				}
				else
				{
					visible = false;
				}
			}
		}
		if (visible)
		{
			return new PointF[2] { start, end };
		}
		return null;
	}

	/// <summary>
	/// Intersects the line through the two points with the rectangle's top and bottom edges, then
	/// with a side edge when needed, and returns the clipped pair or null. For inside (1,3) and
	/// outside (3,7): intercept = (3*3 - 1*7)/(3-1) = 1, slope = (3-1)/1 = 2, so the line is y = 2x
	/// + 1.
	/// </summary>
	private static PointF[] ClipSegmentToRectEdges(Rectangle bounds, PointF inside, PointF outside, bool bothOutside)
	{
		float intercept = (inside.Y * outside.X - inside.X * outside.Y) / (outside.X - inside.X);
		float slope = (inside.Y - intercept) / inside.X;
		// topX and bottomX are the X values where the line meets the top and bottom edges; they
		// are then tested against the segment's own X span and the rectangle's X span.
		float topX = ((float)bounds.Y - intercept) / slope;
		float bottomX = ((float)bounds.Bottom - intercept) / slope;
		float minX = inside.X;
		float maxX = outside.X;
		if (inside.X > outside.X)
		{
			minX = outside.X;
			maxX = inside.X;
		}
		PointF[] result = new PointF[2];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = PointF.Empty;
		}
		bool found = true;
		float edgeX = 0f;
		// The line crosses both horizontal edges within the segment's span. Any crossing that
		// falls left or right of the rectangle is replaced through edgeX by a side-edge point
		// below.
		if (minX <= topX && topX <= maxX && minX <= bottomX && bottomX <= maxX)
		{
			if ((float)bounds.X <= topX && topX <= (float)bounds.Right && (float)bounds.X <= bottomX && bottomX <= (float)bounds.Right)
			{
				result[0].X = topX;
				result[0].Y = bounds.Y;
				result[1].X = bottomX;
				result[1].Y = bounds.Bottom;
			}
			else if ((float)bounds.X <= topX && topX <= (float)bounds.Right)
			{
				result[0].X = topX;
				result[0].Y = bounds.Y;
				edgeX = bottomX;
			}
			else if ((float)bounds.X <= bottomX && bottomX <= (float)bounds.Right)
			{
				result[0].X = bottomX;
				result[0].Y = bounds.Bottom;
				edgeX = topX;
			}
			else
			{
				found = false;
			}
		}
		else if (minX <= topX && topX <= maxX)
		{
			result[0] = inside;
			if ((float)bounds.X <= topX && topX <= (float)bounds.Right)
			{
				result[1].X = topX;
				result[1].Y = bounds.Y;
			}
			else
			{
				edgeX = topX;
			}
		}
		else if (bottomX <= maxX)
		{
			if (minX <= bottomX)
			{
				result[0] = inside;
				if ((float)bounds.X <= bottomX && bottomX <= (float)bounds.Right)
				{
					result[1].X = bottomX;
					result[1].Y = bounds.Bottom;
				}
				else
				{
					edgeX = bottomX;
				}
			}
			else
			{
				result[0] = inside;
				if ((float)bounds.X <= bottomX - 0.1 && bottomX <= (float)bounds.Right)
				{
					result[1].X = bottomX;
					result[1].Y = bounds.Bottom;
				}
				else if (maxX <= (float)bounds.Right)
				{
					edgeX = bottomX;
				}
				else
				{
					edgeX = bounds.Right;
				}
			}
		}
		else if (minX <= bottomX)
		{
			result[0] = inside;
			if ((float)bounds.X <= bottomX && (float)(int)bottomX <= (float)bounds.Right)
			{
				edgeX = bounds.X;
			}
			else if (maxX <= (float)bounds.Right)
			{
				found = false;
			}
			else
			{
				edgeX = bounds.Right;
			}
		}
		else
		{
			found = false;
		}
		// Zero in edgeX marks that no side-edge end point was chosen. Otherwise the X is clamped
		// into the rectangle and Y is taken from the line, so the point sits on a side edge.
		if (edgeX != 0f)
		{
			result[1].X = ClampValue(edgeX, bounds.X, bounds.Right);
			result[1].Y = slope * result[1].X + intercept;
		}
		if (found)
		{
			return result;
		}
		return null;
	}

	/// <summary>
	/// Limits value to [min, max], testing min first.
	/// </summary>
	private static float ClampValue(float value, float min, float max)
	{
		if (value < min)
		{
			value = min;
		}
		else if (value > max)
		{
			value = max;
		}
		return value;
	}

	/// <summary>
	/// Removes, in place, points lying within 1 unit in both X and Y of the last kept point.
	/// Removal stops once the list is down to two points. For (0,0), (0.5,0.5), (0.9,0.2), (3,3),
	/// the middle two are removed, because each is compared with (0,0).
	/// </summary>
	private static void RemoveDuplicatePoints(ArrayList points)
	{
		PointF previous = PointF.Empty;
		if (points.Count > 0)
		{
			previous = (PointF)points[0];
		}
		for (int i = 1; i < points.Count; i++)
		{
			PointF current = (PointF)points[i];
			if (points.Count <= 2)
			{
				break;
			}
			if (Math.Abs(previous.X - current.X) < 1f && Math.Abs(previous.Y - current.Y) < 1f)
			{
				points.RemoveAt(i);
				// Step back so the element that moved into slot i is checked next.
				i--;
			}
			else
			{
				previous = (PointF)points[i];
			}
		}
	}

	/// <summary>
	/// Does the same near-duplicate test as RemoveDuplicatePoints, but marks hits as PointF.Empty
	/// and, if any were marked, replaces the array with a shorter copy holding the points that are
	/// not Empty.
	/// </summary>
	private static void RemoveEmptyPoints(ref PointF[] points)
	{
		PointF previous = PointF.Empty;
		if (points.Length != 0)
		{
			previous = points[0];
		}
		int removed = 0;
		for (int i = 1; i < points.Length; i++)
		{
			PointF current = points[i];
			// Counting marked points keeps at least two points, as in the ArrayList version.
			if (points.Length - removed <= 2)
			{
				break;
			}
			if (Math.Abs(previous.X - current.X) < 1f && Math.Abs(previous.Y - current.Y) < 1f)
			{
				points[i] = PointF.Empty;
				removed++;
			}
			else
			{
				previous = points[i];
			}
		}
		if (removed <= 0)
		{
			return;
		}
		PointF[] remaining = new PointF[points.Length - removed];
		int count = 0;
		for (int j = 0; j < points.Length; j++)
		{
			if (!points[j].IsEmpty)
			{
				remaining[count] = points[j];
				count++;
			}
		}
		points = remaining;
	}

	/// <summary>
	/// Unboxes every element of the list into a new PointF array of the same length.
	/// </summary>
	internal static PointF[] ToPointArray(IList list)
	{
		PointF[] array = new PointF[list.Count];
		ExportHelper.ClearPoints(array);
		for (int i = 0; i < list.Count; i++)
		{
			array[i] = (PointF)list[i];
		}
		return array;
	}

	/// <summary>
	/// Draws a run of curve points. allPoints holds the full curve and points holds the tail being
	/// drawn, so offset starts at the index of the first drawn point in allArray. Drawing through
	/// allArray with an offset and segment count lets the curve use neighbouring points for its
	/// shape. The pen is created from a path built over all the points, and both are disposed at
	/// the end.
	/// </summary>
	private static void DrawCurveSegments(Canvas canvas, ShapeNode3 shape, ArrayList points, ArrayList allPoints, Rectangle bounds)
	{
		ArrayList segment = null;
		OutlinePen pen = null;
		GraphicsPath path = new GraphicsPath();
		PointF[] allArray = ToPointArray(allPoints);
		// With one point or none there is no curve. The path is disposed before this early return
		// because the pen has not yet been created.
		if (allArray.Length <= 1)
		{
			path.Dispose();
			return;
		}
		path.AddCurve(allArray);
		pen = shape.GetTextFrame().CreatePen(path);
		float steepTension = 0.3f;
		float tension = 0.5f;
		int offset = allPoints.Count - points.Count;
		int segmentCount = points.Count - 1;
		// Short runs are drawn in one call: straight lines when the full array has two points,
		// otherwise a curve starting at offset.
		if (points.Count < 3)
		{
			if (allArray.Length <= 2)
			{
				canvas.DrawLines(pen, allArray);
			}
			else
			{
				canvas.DrawCurve(pen, allArray, offset, segmentCount, tension);
			}
		}
		else
		{
			segment = new ArrayList();
			bool hasOutside = false;
			bool hasInside = false;
			bool startsOutside = false;
			for (int i = 0; i < points.Count; i++)
			{
				PointF current = (PointF)points[i];
				if (i > 0)
				{
					PointF previous = (PointF)points[i - 1];
					// Points within half a unit of the previous input point in both axes are
					// skipped and never join a segment.
					if (Math.Abs(current.X - previous.X) < 0.5f && Math.Abs(current.Y - previous.Y) < 0.5f)
					{
						continue;
					}
				}
				segment.Add(current);
				if (segment.Count >= 3)
				{
					PointF first = (PointF)segment[segment.Count - 3];
					PointF middle = (PointF)segment[segment.Count - 2];
					// Slope of the newest step. previousRise and currentRise compare how much the
					// last two steps climb.
					float slope = (current.Y - middle.Y) / (current.X - middle.X);
					float previousRise = middle.Y - first.Y;
					float currentRise = current.Y - middle.Y;
					// A steep step, with |slope| above 10, closes the segment. Its tension becomes
					// 2/|slope|, so a slope of 20 gives 0.1. Segments of six or more points draw
					// their head with normal tension and only the last three points with the
					// reduced one.
					if (Math.Abs(slope) > 10f)
					{
						if (segment.Count >= 6)
						{
							PointF[] head = ToPointArrayRange(segment, 0, segment.Count - 3);
							DrawPolyline(canvas, pen, head, tension);
							float steepness = 2f / (float)Math.Abs(slope);
							PointF[] tail = ToPointArrayRange(segment, segment.Count - 3, segment.Count - 1);
							DrawPolyline(canvas, pen, tail, steepness);
						}
						else
						{
							float steepness = 2f / (float)Math.Abs(slope);
							PointF[] whole = ToPointArray(segment);
							DrawPolyline(canvas, pen, whole, steepness);
						}
						// offset and segmentCount track how much of allArray has been drawn, so
						// the final piece can still be drawn from allArray at the right place.
						offset += segment.Count - 1;
						segmentCount -= segment.Count - 1;
						segment.Clear();
						segment.Add(current);
						hasOutside = false;
						hasInside = false;
						if (IsPointOutsideBounds(current, bounds))
						{
							hasOutside = true;
							startsOutside = true;
						}
					}
					// Gentle steps, or steps that do not climb at least eight times more than the
					// previous one, skip the bounds check below. A steep step that has just been
					// flushed still reaches the ratio test.
					if (Math.Abs(slope) < 2f || currentRise / previousRise < 8f)
					{
						continue;
					}
				}
				bool isOutside = IsPointOutsideBounds(current, bounds);
				if (isOutside)
				{
					if (hasInside)
					{
						// splitIndex is the index of the point before current, which is the last
						// point inside the bounds. The loop then gathers every following outside
						// point into the segment.
						int splitIndex = segment.Count - 1 - 1;
						for (i++; i < points.Count; i++)
						{
							PointF next = (PointF)points[i];
							if (!IsPointOutsideBounds(next, bounds))
							{
								break;
							}
							segment.Add(next);
						}
						// Undo the loop's overshoot so the outer loop's increment lands on the
						// first point back inside the bounds.
						i--;
						if (segment.Count == 2 || splitIndex == 0)
						{
							offset += segment.Count - 1;
							segmentCount -= segment.Count - 1;
							PointF[] whole = ToPointArray(segment);
							DrawPolyline(canvas, pen, whole, steepTension);
							segment.Clear();
							segment.Add(current);
							hasOutside = false;
							hasInside = false;
						}
						else if (segment.Count > 2)
						{
							offset += segment.Count - 1;
							segmentCount -= segment.Count - 1;
							// The inside part is drawn as a normal curve. The part that leaves the
							// bounds is drawn from the split point with the low tension of 0.3.
							PointF[] insidePart = ToPointArrayRange(segment, 0, splitIndex);
							canvas.DrawCurve(pen, insidePart, tension);
							PointF[] outsidePart = ToPointArrayRange(segment, splitIndex, segment.Count - 1);
							DrawPolyline(canvas, pen, outsidePart, steepTension);
							segment.Clear();
							segment.Add(current);
							hasOutside = false;
							hasInside = false;
						}
					}
				}
				else if (hasOutside)
				{
					offset += segment.Count - 1;
					segmentCount -= segment.Count - 1;
					PointF[] whole = ToPointArray(segment);
					DrawPolyline(canvas, pen, whole, steepTension);
					segment.Clear();
					segment.Add(current);
					hasOutside = false;
					hasInside = false;
				}
				if (isOutside)
				{
					hasOutside = true;
				}
				else
				{
					hasInside = true;
				}
			}
			// Draws what is left. A run that began outside, or that still holds outside points,
			// uses low tension. Otherwise the remainder is drawn with the normal tension, either
			// as its own array or through allArray from offset.
			if (segment.Count > 1)
			{
				PointF[] remaining = ToPointArray(segment);
				if (startsOutside)
				{
					DrawPolyline(canvas, pen, remaining, steepTension);
				}
				else if (hasOutside)
				{
					DrawPolylineWithTolerance(canvas, pen, allArray, offset, segmentCount, steepTension);
				}
				else
				{
					// Reusing allArray from index 0 draws the whole curve in one call. For
					// remainders longer than 10 points, offset is reset to draw the remainder by
					// itself.
					if (offset == 0 || segmentCount == remaining.Length)
					{
						remaining = allArray;
					}
					else if (remaining.Length > 10)
					{
						offset = 0;
					}
					if (offset == 0)
					{
						if (remaining.Length <= 2)
						{
							canvas.DrawLines(pen, remaining);
						}
						else
						{
							canvas.DrawCurve(pen, remaining, 0, segmentCount, tension);
						}
					}
					else if (allArray.Length <= 2)
					{
						canvas.DrawLines(pen, allArray);
					}
					else
					{
						canvas.DrawCurve(pen, allArray, offset, segmentCount, tension);
					}
				}
			}
		}
		if (pen != null)
		{
			pen.Dispose();
		}
		path.Dispose();
	}

	/// <summary>
	/// Draws an entire array with the tension-scaling rules of DrawPolylineWithTolerance.
	/// </summary>
	private static void DrawPolyline(Canvas canvas, OutlinePen pen, PointF[] points, float tension)
	{
		DrawPolylineWithTolerance(canvas, pen, points, 0, points.Length - 1, tension);
	}

	/// <summary>
	/// Scales tension down by the size of the points' bounding box, which covers the whole array
	/// and not just the offset range, and then draws them. For an extent of 6 and tension 0.3, the
	/// tension becomes 0.3 * 10^(4-6) = 0.003, which is nearly straight. Extents of 4 or less keep
	/// the given tension.
	/// </summary>
	private static void DrawPolylineWithTolerance(Canvas canvas, OutlinePen pen, PointF[] points, int offset, int segmentCount, float tension)
	{
		float minX = 0f;
		float minY = 0f;
		float maxX = 0f;
		float maxY = 0f;
		for (int i = 0; i < points.Length; i++)
		{
			if (i == 0)
			{
				minX = points[i].X;
				maxX = minX;
				minY = points[i].Y;
				maxY = minY;
			}
			else
			{
				if (points[i].X < minX)
				{
					minX = points[i].X;
				}
				if (points[i].X > maxX)
				{
					maxX = points[i].X;
				}
				if (points[i].Y < minY)
				{
					minY = points[i].Y;
				}
				if (points[i].Y > maxY)
				{
					maxY = points[i].Y;
				}
			}
		}
		int width = ExportHelper.RoundToIntSigned(maxX - minX);
		int height = ExportHelper.RoundToIntSigned(maxY - minY);
		int extent = ((width > height) ? width : height);
		if (extent > 4)
		{
			tension *= (float)Math.Pow(10.0, 4 - extent);
		}
		// Two points or fewer are drawn as straight lines; longer arrays are drawn as a curve over
		// segmentCount segments from offset.
		if (points.Length <= 2)
		{
			canvas.DrawLines(pen, points);
		}
		else
		{
			canvas.DrawCurve(pen, points, offset, segmentCount, tension);
		}
	}

	/// <summary>
	/// Copies the inclusive range start..end into a new array, so (list, 0, 2) yields three points.
	/// </summary>
	private static PointF[] ToPointArrayRange(IList list, int start, int end)
	{
		PointF[] array = new PointF[end - start + 1];
		ExportHelper.ClearPoints(array);
		for (int i = start; i <= end; i++)
		{
			array[i - start] = (PointF)list[i];
		}
		return array;
	}

	/// <summary>
	/// Edges count as inside, since only strict comparisons report a point as outside.
	/// </summary>
	private static bool IsPointOutsideBounds(PointF point, Rectangle bounds)
	{
		return IsPointOutsideRectF(point, new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height));
	}

	private static bool IsPointOutsideRectF(PointF point, RectangleF bounds)
	{
		if (point.X < bounds.X || point.X > bounds.Right || point.Y < bounds.Y || point.Y > bounds.Bottom)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Converts every series of the two 100%-stacked line types on this series' axis group into
	/// pixel rows. Only the series passed in is drawn and given label entries, while all rows feed
	/// the high-low lines, drop lines and up/down bars. With measureOnly set, it only sets error
	/// bar extents and returns null.
	/// </summary>
	internal static ArrayList BuildSeriesCurves(Canvas canvas, Series series, Rectangle plotRect, float baseline, double crossValue, int pointCount, bool measureOnly)
	{
		ValueAxis categoryAxis = null;
		ArrayList seriesRows = new ArrayList();
		ChartType2[] chartTypes = new ChartType2[2]
		{
			ChartType2.Line100PercentStacked,
			ChartType2.Line100PercentStackedWithDataMarkers
		};
		ValueAxis valueAxis = null;
		ChartArea chartArea = series.GetChartArea();
		AxisGroup axisGroup = series.GetAxisGroup();
		if (axisGroup == AxisGroup.Secondary)
		{
			categoryAxis = chartArea.GetSecondaryCategoryAxis();
			valueAxis = chartArea.GetSecondaryValueAxis();
		}
		else
		{
			categoryAxis = chartArea.GetCategoryAxis();
			valueAxis = chartArea.GetValueAxis();
		}
		// Time-scale category axes are laid out entirely by LayoutBarSeries.
		if (categoryAxis.GetCategoryType() == AxisKind3.TimeScale)
		{
			return LayoutBarSeries(canvas, series, plotRect, baseline, crossValue, measureOnly);
		}
		SeriesCollection seriesCollection = chartArea.GetSeriesCollection();
		float gapRatio = series.GetGapWidth() / 100f;
		// On a logarithmic value axis, the maximum, minimum and crossing value are converted to
		// log scale, so the offsets below are linear in log space.
		double maximum = ((!valueAxis.IsLogarithmic()) ? valueAxis.GetMaximum() : valueAxis.ToLogScale(valueAxis.GetMaximum()));
		double minimum = ((!valueAxis.IsLogarithmic()) ? valueAxis.GetMinimum() : valueAxis.ToLogScale(valueAxis.GetMinimum()));
		crossValue = (valueAxis.IsLogarithmic() ? valueAxis.ToLogScale(crossValue) : crossValue);
		ArrayList labelEntries = new ArrayList();
		bool showDropLines = series.HasDropLines();
		ChartLineStyle dropLineStyle = series.GetDropLineStyle();
		ChartLineStyle highLowLineStyle = series.GetHighLowLineStyle();
		ErrorBarBrush upBarBrush = series.GetUpBarBrush();
		ErrorBarBrush downBarBrush = series.GetDownBarBrush();
		float categorySlots = 0f;
		int categoryCount = pointCount;
		if (categoryAxis.HasCustomMaximum)
		{
			categoryCount = (int)categoryAxis.GetMaximum();
		}
		// categorySlots divides the plot width. With a width of 400 and 5 points, placing points
		// on tick marks gives 4 slots of 100 pixels each. Placing them between categories gives 5
		// slots of 80 pixels, and the half-width shift puts the points at 40, 120 and so on.
		if (categoryAxis.IsBetweenCategories() || chartArea.PlotsBetweenCategories())
		{
			categorySlots = categoryCount;
		}
		else
		{
			categorySlots = categoryCount - 1;
			// One point on tick marks would give zero slots; forcing 1 avoids a division by zero.
			if (categorySlots == 0f)
			{
				categorySlots = 1f;
			}
			if (categoryAxis.ExtendsHalfCategory)
			{
				categorySlots += 0.5f;
			}
		}
		double categoryWidth = (double)plotRect.Width / (double)categorySlots;
		ArrayList currentPoints = new ArrayList();
		IList seriesList = seriesCollection.GetSeries(axisGroup, chartTypes);
		for (int i = 0; i < seriesList.Count; i++)
		{
			Series current = (Series)seriesList[i];
			// In single-series mode only the series passed in produces a row, so seriesRows does
			// not line up with seriesList. The later blocks that index both lists are therefore
			// skipped in that mode.
			if (chartArea.IsSingleSeriesMode() && !current.Equals(series))
			{
				continue;
			}
			int seriesIndex = current.GetIndex();
			ArrayList row = new ArrayList();
			IntList indices = new IntList();
			DataPointCollection points = current.GetPoints();
			for (int j = 0; j < pointCount; j++)
			{
				ShapeNode3 point = points.GetPoint(j);
				// Missing or read-only points still add a null and an index, which keeps row
				// positions equal to point indexes.
				if (point == null || point.GetIsReadOnly())
				{
					row.Add(null);
					indices.Add(j);
					if (current.Equals(series))
					{
						currentPoints.Add(null);
					}
					continue;
				}
				double x = (float)categoryWidth * (float)j;
				if (categoryAxis.IsBetweenCategories() || chartArea.PlotsBetweenCategories())
				{
					x += (float)(categoryWidth / 2.0);
				}
				// A reversed category axis mirrors x from the plot's right edge.
				x = ((!categoryAxis.IsReversed()) ? (x + (double)plotRect.X) : ((double)plotRect.X + (double)plotRect.Width - x));
				double y = baseline;
				double value = point.GetOpacity();
				// Pixel distance from the crossing value. For value 75, cross 0, a range of 0..100
				// and height 200, the offset is 150. It is then clamped to ten plot heights either
				// way.
				double offset = (value - crossValue) / (maximum - minimum) * (double)plotRect.Height;
				offset = Math.Max((0f - plotRect.Height) * 10, Math.Min(offset, plotRect.Height * 10));
				DataLabel errorBar = series.GetErrorBar();
				// Error bars are sized only for the series passed in, only when its error bar
				// display type is not None, and only when the point's GetIsEnabled is false.
				if (errorBar != null && current.Equals(series) && errorBar.GetDisplayType() != LabelMode2.None && !point.GetIsEnabled())
				{
					PointF barOrigin = new PointF((float)x, baseline);
					double minusValue = 0.0;
					double plusValue = 0.0;
					ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBar, value, j, series.GetPoints(), pointCount, ref minusValue, ref plusValue);
					float minusLength;
					float plusLength;
					if (!valueAxis.IsLogarithmic())
					{
						minusLength = (float)minusValue / (float)(maximum - minimum) * (float)plotRect.Height;
						plusLength = (float)plusValue / (float)(maximum - minimum) * (float)plotRect.Height;
					}
					else
					{
						// On a log axis, the error range is given as absolute values, so the bar
						// lengths are measured from the point's own length.
						float valueLength = (float)value / (float)(maximum - minimum) * (float)plotRect.Height;
						minusLength = valueLength - (float)minusValue / (float)(maximum - minimum) * (float)plotRect.Height;
						plusLength = (float)plusValue / (float)(maximum - minimum) * (float)plotRect.Height - valueLength;
					}
					if (!valueAxis.IsReversed())
					{
						barOrigin.Y -= (float)offset;
					}
					else
					{
						barOrigin.Y += (float)offset;
					}
					errorBar.SetBarExtent(barOrigin, minusLength, plusLength);
				}
				// Measure-only runs stop here, so no rows are filled or drawn.
				if (measureOnly)
				{
					continue;
				}
				y = ((!valueAxis.IsReversed()) ? (y - offset) : (y + offset));
				PointF location = new PointF((float)x, (float)y);
				row.Add(location);
				indices.Add(j);
				if (current.Equals(series))
				{
					currentPoints.Add(location);
					// Entry layout read back by DrawDataLabels: series index, point index,
					// location and axis. Points outside the axis range get no label.
					object[] entry = new object[4] { seriesIndex, j, location, categoryAxis };
					if (IsValueInRange(point, maximum, minimum))
					{
						labelEntries.Add(entry);
					}
				}
			}
			if (measureOnly)
			{
				continue;
			}
			if (current.Equals(series))
			{
				DrawConnectedLines(canvas, series, row, indices, plotRect);
			}
			seriesRows.Add(row);
		}
		if (measureOnly)
		{
			return null;
		}
		// The rendered series' points are either clamped into the plot by PointPlacer or stored as
		// the series' plotted points.
		if (!chartArea.IsSingleSeriesMode())
		{
			if (series.ClipsToPlotArea())
			{
				PointPlacer.ClampPointsToBounds(canvas, series, currentPoints, plotRect);
			}
			else
			{
				series.PlottedPoints = currentPoints;
			}
		}
		if (!chartArea.IsSingleSeriesMode() && (series.HasHighLowLines() || series.HasDropLines() || series.HasUpDownBars()))
		{
			if (series.HasUpDownBars())
			{
				// Going from the end keeps the remaining indexes valid while rows and their series
				// are removed together.
				for (int k = seriesRows.Count - 1; k >= 0; k--)
				{
					if (!((Series)seriesList[k]).HasUpDownBars())
					{
						seriesRows.RemoveAt(k);
						seriesList.RemoveAt(k);
					}
				}
			}
			for (int k = 0; k < pointCount; k++)
			{
				bool hasFirstValue = false;
				bool hasSecondValue = false;
				float maxY = 0f;
				float minY = 0f;
				float pointX;
				float firstY = (pointX = 0f);
				bool hasFirstSeries = false;
				bool hasLastSeries = false;
				float lastY = 0f;
				// For category k, this finds the highest and lowest pixel Y across the series,
				// plus the Y values of the first and last rows. Selected and placeholder points
				// are left out.
				for (int l = 0; l < seriesRows.Count; l++)
				{
					ArrayList row = (ArrayList)seriesRows[l];
					ShapeNode3 point = ((Series)seriesList[l]).GetPoints().GetPoint(k);
					if (point != null && (point.GetIsSelected() || point.IsPlaceholder()))
					{
						continue;
					}
					if (row.Count > k && k < row.Count && row[k] != null)
					{
						PointF location = (PointF)row[k];
						pointX = location.X;
						if (!hasFirstValue)
						{
							maxY = location.Y;
							minY = location.Y;
							hasFirstValue = true;
						}
						else if (!hasSecondValue)
						{
							if (maxY < location.Y)
							{
								minY = maxY;
								maxY = location.Y;
								hasSecondValue = true;
							}
							else
							{
								minY = location.Y;
								hasSecondValue = true;
							}
						}
						else
						{
							if (maxY < location.Y)
							{
								maxY = location.Y;
							}
							if (minY > location.Y)
							{
								minY = location.Y;
							}
						}
						if (l == 0)
						{
							firstY = location.Y;
							hasFirstSeries = true;
						}
						else if (l == seriesRows.Count - 1)
						{
							lastY = location.Y;
							hasLastSeries = true;
						}
					}
				}
				Series lastSeries = ((seriesList.Count <= 0) ? null : (seriesList[seriesList.Count - 1] as Series));
				// Only the last series in the list draws the high-low or drop line, so each
				// category gets one line. High-low lines need at least two values. Drop lines run
				// from the smallest pixel Y down to the baseline.
				if (lastSeries != null && series.Equals(lastSeries))
				{
					if (series.HasHighLowLines() && hasFirstValue && hasSecondValue)
					{
						highLowLineStyle.DrawLine(pointX, maxY, pointX, minY);
					}
					else if (showDropLines && hasFirstValue)
					{
						dropLineStyle.DrawLine(pointX, minY, pointX, baseline);
					}
				}
				if (!series.HasUpDownBars() || !hasFirstSeries || !hasLastSeries)
				{
					continue;
				}
				// Bar width is the category width divided by one plus the gap ratio. For a
				// category width of 100 and a gap width of 150, that is 100 / 2.5 = 40.
				int barWidth = (int)(categoryWidth / (double)(1f + gapRatio));
				RectangleF barRect = default(RectangleF);
				// When the first series lies higher on screen than the last one, the down-bar
				// brush is used; otherwise the up-bar brush is used.
				if (firstY <= lastY)
				{
					barRect.Width = barWidth;
					barRect.Height = lastY - firstY;
					barRect.X = pointX - barRect.Width / 2f;
					barRect.Y = firstY;
					AdjustElementBounds(canvas, downBarBrush, barRect);
					continue;
				}
				barRect.Width = barWidth;
				barRect.Height = firstY - lastY;
				barRect.X = pointX - barRect.Width / 2f;
				barRect.Y = lastY;
				AdjustElementBounds(canvas, upBarBrush, barRect);
			}
		}
		return labelEntries;
	}

	/// <summary>
	/// False for placeholders and for values outside [minimum, maximum]. Both bounds are inclusive.
	/// </summary>
	private static bool IsValueInRange(ShapeNode3 point, double maximum, double minimum)
	{
		if (point.IsPlaceholder())
		{
			return false;
		}
		if (point.GetOpacity() > maximum)
		{
			return false;
		}
		if (point.GetOpacity() < minimum)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Positions and paints one data label next to its point, and adds a leader line when one
	/// applies. Labels whose format is None are skipped.
	/// </summary>
	internal static void DrawDataLabel(Canvas canvas, ValueAxis axis, int seriesIndex, int pointIndex, PointF location, int maxWidth)
	{
		ChartArea chartArea = axis.GetChartArea();
		SeriesCollection seriesCollection = chartArea.GetSeriesCollection();
		Series series = seriesCollection.GetSeries(seriesIndex);
		ShapeNode3 point = series.GetPoints().GetPoint(pointIndex);
		DataLabel2 label = point.GetLineFormat();
		if (label.GetLabelFormat() == LabelFormat.None)
		{
			return;
		}
		SizeF size = CellRenderer3.MeasureCell(canvas, axis, seriesCollection, seriesIndex, pointIndex, maxWidth);
		float left = 0f;
		float top = 0f;
		// The base gap of 4 pixels grows by half the bubble size or by half the marker size,
		// truncated to an integer. A marker of 7 gives a gap of 7.
		float gap = 4f;
		if (series.GetChartType() != ChartType2.Area && !series.HasFixedLabelAnchor() && !series.IsLabelAnchorLocked())
		{
			label.Anchor = ExportHelper.ClonePoint(location);
		}
		if (series.GetChartType() == ChartType2.Bubble || series.GetChartType() == ChartType2.Bubble3D)
		{
			gap += point.Scale2 / 2f;
		}
		else if (point.GetFillFormat().GetMarkerStyle() != MarkerShape.None)
		{
			gap += (int)(point.GetFillFormat().GetMarkerSize() / 2f);
		}
		LabelPosition position = label.GetPosition();
		// Automatic placement is resolved from the chart type of the series.
		if (position == LabelPosition.Automatic)
		{
			position = CellRenderer3.GetCellKind(seriesCollection.GetSeries(seriesIndex).GetChartType());
		}
		switch (position)
		{
		case LabelPosition.Center:
			left = location.X - size.Width / 2f;
			top = location.Y - size.Height / 2f;
			break;
		// With location (100,50), a 40x12 label and a gap of 7, the label's left is 80 and its top
		// is 50 - 12 - 7 - Padding.
		case LabelPosition.Above:
			left = location.X - size.Width / 2f;
			top = location.Y - size.Height - gap;
			top -= (float)CellRenderer3.Padding;
			break;
		case LabelPosition.Below:
			left = location.X - size.Width / 2f;
			top = location.Y + gap;
			top += (float)CellRenderer3.Padding;
			break;
		case LabelPosition.Left:
			left = location.X - size.Width - gap;
			top = location.Y - size.Height / 2f;
			if (label.IsPadded())
			{
				left -= (float)CellRenderer3.Padding;
			}
			break;
		// Right, and any other position, places the label to the right of the point and centres it
		// vertically.
		default:
			left = location.X + gap;
			top = location.Y - size.Height / 2f;
			if (label.IsPadded())
			{
				left += (float)CellRenderer3.Padding;
			}
			break;
		}
		// Read before the bounds are assigned below, so the leader-line decision reflects the
		// custom placement that was already set.
		bool hasCustomPosition = label.GetTextBox().HasCustomX() && label.GetTextBox().HasCustomY();
		// Position is rounded while size is rounded up, so the box is never smaller than the
		// measured text.
		label.GetTextBox().Bounds = new Rectangle(ExportHelper.RoundToInt(left), ExportHelper.RoundToInt(top), ExportHelper.CeilingToInt(size.Width), ExportHelper.CeilingToInt(size.Height));
		label.GetTextBox().Update();
		label.GetTextBox().AdjustPosition(location, position, gap, label.IsPadded());
		CellRenderer3.PaintCell(canvas, axis, seriesCollection, seriesIndex, pointIndex, label.GetTextBox().DisplayBounds);
		if (series.HasLeaderLines() && !hasCustomPosition)
		{
			// A 0.1 by 0.1 rectangle at the point serves as the connector's target.
			RectangleF anchorRect = new RectangleF(location, new SizeF(0.1f, 0.1f));
			CellRenderer3.DrawConnector(canvas, series.GetLeaderLineStyle(), label.GetTextBox().DisplayBounds, location, 4f, anchorRect);
		}
	}

	/// <summary>
	/// Draws labels in the order BuildSeriesCurves collected them, unpacking each entry's series
	/// index, point index, location and axis.
	/// </summary>
	internal static void DrawDataLabels(Canvas canvas, ChartArea chartArea, ArrayList labelEntries)
	{
		for (int i = 0; i < labelEntries.Count; i++)
		{
			object[] entry = (object[])labelEntries[i];
			int seriesIndex = (int)entry[0];
			int pointIndex = (int)entry[1];
			PointF location = (PointF)entry[2];
			ValueAxis axis = (ValueAxis)entry[3];
			// Labels may use up to 20% of the plot width; a 500-pixel plot allows 100 pixels.
			int maxWidth = (int)(chartArea.PlotWidth * 0.2f);
			CellRenderer3.ResetCellFormat(chartArea, seriesIndex, pointIndex);
			DrawDataLabel(canvas, axis, seriesIndex, pointIndex, location, maxWidth);
		}
	}
}
