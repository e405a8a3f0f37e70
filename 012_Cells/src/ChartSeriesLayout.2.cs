internal partial struct ChartSeriesLayout
{
	/// <summary>
	/// With exactly two points this draws one straight line through ShapeDrawing2.FillLine. With
	/// any other count it strokes a GraphicsPath built from all the points, using a pen that
	/// ShapeDrawing2.aibm makes from dataPoint.bxpb(). Every list element is unboxed as a PointF,
	/// so a null entry would throw rather than break the line.
	/// </summary>
	private static void DrawPolyline(Canvas canvas, System.Collections.ArrayList pointList, DataPoint2 dataPoint)
	{
		// The two-point case draws directly and skips allocating a path and a pen.
		if (pointList.Count == 2)
		{
			ShapeDrawing2.FillLine(canvas, (System.Drawing.PointF)pointList[0], (System.Drawing.PointF)pointList[1], dataPoint.bxpb());
			return;
		}
		System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
		System.Drawing.PointF[] points = ChartSeriesLayout.ToPointArray((System.Collections.IList)pointList);
		// AddLines joins each point to the next, so the path is one open polyline in list order.
		graphicsPath.AddLines(points);
		using (OutlinePen pen = ShapeDrawing2.aibm(dataPoint.bxpb()))
		{
			canvas.lpn(pen, graphicsPath);
			pen.Dispose();
		}
		// The path is released only after the stroke, because the canvas call still reads it.
		graphicsPath.Dispose();
	}
	/// <summary>
	/// Clips only the vertical extent of the segment, moving an endpoint onto the top or bottom
	/// edge along the same line; X is never checked against the bounds. The line is written as y =
	/// slope * x + intercept. For start (1,3) and end (6,13): intercept = (3*6 - 1*13)/(6-1) = 1
	/// and slope = (3-1)/1 = 2. With bounds Y=0 and Bottom=10, end.Y becomes 10 and end.X becomes
	/// (10-1)/2 = 4.5. Both points are changed in place through ref.
	/// </summary>
	private static bool ClipSegmentToBounds(System.Drawing.Rectangle bounds, ref System.Drawing.PointF start, ref System.Drawing.PointF end)
	{
		float intercept = (start.Y * end.X - start.X * end.Y) / (end.X - start.X);
		float slope = (start.Y - intercept) / start.X;
		if (start.Y < (float)bounds.Y)
		{
			// A vertical segment has no usable slope or intercept, so any endpoint outside the
			// vertical range makes the method return false instead of moving it.
			if (end.X == start.X)
			{
				return false;
			}
			start.Y = (float)bounds.Y;
			start.X = (start.Y - intercept) / slope;
		}
		if (start.Y > (float)bounds.Bottom)
		{
			if (end.X == start.X)
			{
				return false;
			}
			start.Y = (float)bounds.Bottom;
			start.X = (start.Y - intercept) / slope;
		}
		if (end.Y < (float)bounds.Y)
		{
			if (end.X == start.X)
			{
				return false;
			}
			end.Y = (float)bounds.Y;
			end.X = (end.Y - intercept) / slope;
		}
		if (end.Y > (float)bounds.Bottom)
		{
			if (end.X == start.X)
			{
				return false;
			}
			end.Y = (float)bounds.Bottom;
			end.X = (end.Y - intercept) / slope;
		}
		return true;
	}
	/// <summary>
	/// Removes points in place that lie less than 1 unit from the last kept point in both X and Y,
	/// and never shrinks the list below two points. For (0,0),(0.5,0.5),(0.9,0.2),(3,3): (0.5,0.5)
	/// goes, then (0.9,0.2) is compared with (0,0) and goes, and the loop stops with (0,0),(3,3)
	/// left.
	/// </summary>
	private static void RemoveNearbyPoints(System.Collections.ArrayList points)
	{
		System.Drawing.PointF previous = System.Drawing.PointF.Empty;
		if (points.Count > 0)
		{
			previous = (System.Drawing.PointF)points[0];
		}
		for (int i = 1; i < points.Count; i++)
		{
			System.Drawing.PointF current = (System.Drawing.PointF)points[i];
			// The count is checked again on each pass because removals shrink the list during the
			// loop.
			if (points.Count <= 2)
			{
				break;
			}
			if (System.Math.Abs(previous.X - current.X) < 1f && System.Math.Abs(previous.Y - current.Y) < 1f)
			{
				points.RemoveAt(i);
				// Stepping i back re-examines the index that the next point has just moved into.
				i--;
			}
			else
			{
				// Only a kept point becomes the new reference, so a run of close points is
				// measured against the point where the run started.
				previous = (System.Drawing.PointF)points[i];
			}
		}
	}
	/// <summary>
	/// Uses the same closeness rule and two-point floor as RemoveNearbyPoints, but for an array. It
	/// first overwrites dropped slots with PointF.Empty and counts them, then copies the entries
	/// that are not PointF.Empty, in order, into a shorter array.
	/// </summary>
	private static void CompactPointArray(ref System.Drawing.PointF[] points)
	{
		System.Drawing.PointF previous = System.Drawing.PointF.Empty;
		if (points.Length != 0)
		{
			previous = points[0];
		}
		int removed = 0;
		for (int i = 1; i < points.Length; i++)
		{
			System.Drawing.PointF current = points[i];
			// The floor is counted as the original length minus slots already blanked, because the
			// array itself does not shrink until the end.
			if (points.Length - removed <= 2)
			{
				break;
			}
			if (System.Math.Abs(previous.X - current.X) < 1f && System.Math.Abs(previous.Y - current.Y) < 1f)
			{
				points[i] = System.Drawing.PointF.Empty;
				removed++;
			}
			else
			{
				previous = points[i];
			}
		}
		if (removed > 0)
		{
			System.Drawing.PointF[] compacted = new System.Drawing.PointF[points.Length - removed];
			int target = 0;
			for (int j = 0; j < points.Length; j++)
			{
				if (!points[j].IsEmpty)
				{
					compacted[target] = points[j];
					target++;
				}
			}
			// The caller's array is replaced only when something was dropped; otherwise the same
			// instance is left in place.
			points = compacted;
		}
	}
	/// <summary>
	/// Entry i of points is paired with data point i of the series, so callers keep nulls as
	/// placeholders to preserve that alignment. Null entries and points outside the bounds are
	/// skipped. A bullet is drawn only when dataPoint.bxpc().bliw() is true.
	/// </summary>
	internal static void DrawSeriesMarkers(Canvas canvas, ChartSeries3 series, System.Collections.IList points, System.Drawing.Rectangle bounds)
	{
		bounds = new System.Drawing.Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		// Rectangle is a value type, so growing it by one unit on every side changes only this
		// local copy. Points lying exactly on the plot edge, or up to one unit past it, still get
		// markers.
		bounds.Inflate(1, 1);
		for (int i = 0; i < points.Count; i++)
		{
			object item = points[i];
			if (item != null)
			{
				DataPoint2 dataPoint = series.bwyn().GetItem(i);
				System.Drawing.PointF point = (System.Drawing.PointF)item;
				if (!(point.X < (float)bounds.X) && !(point.Y < (float)bounds.Y) && !(point.X > (float)bounds.Right) && !(point.Y > (float)bounds.Bottom) && dataPoint.bxpc().bliw())
				{
					BorderStyleFactory.DrawBullet(canvas, point.X, point.Y, dataPoint.bxpc(), (float)dataPoint.bxpc().bddt(), false);
				}
			}
		}
	}
	/// <summary>
	/// Lays out the stock-type series that share this series' axis group. It draws the drop lines
	/// and error bars, this series' line, the high-low lines, the up/down bars and the markers, and
	/// returns label entries for DrawDataLabels. Each entry is object[]{seriesIndex, pointIndex,
	/// PointF, categoryAxis}. A date category axis is handed to BuildGroupedSeries, which returns
	/// the same shape.
	/// </summary>
	internal static System.Collections.ArrayList BuildColumnSeries(Canvas canvas, ChartSeries3 series, System.Drawing.Rectangle plotArea, float baseline, double origin, int pointCount)
	{
		System.Collections.ArrayList labelEntries = new System.Collections.ArrayList();
		ChartContext cachedWorkbook = series.bwyd();
		ChartType2[] chartTypes = new ChartType2[]
		{
			ChartType2.StockHighLowClose,
			ChartType2.StockOpenHighLowClose
		};
		AxisGroup axisGroup = series.bwyy();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		if (axisGroup == AxisGroup.Primary)
		{
			categoryAxis = cachedWorkbook.axnk();
			valueAxis = cachedWorkbook.axns();
		}
		else
		{
			categoryAxis = cachedWorkbook.axnl();
			valueAxis = cachedWorkbook.axnt();
		}
		if (categoryAxis.aaxh() == AxisKind3.Date)
		{
			// Origin passes through a float cast here, so the grouped path gets it at float
			// precision.
			return ChartSeriesLayout.BuildGroupedSeries(canvas, series, plotArea, baseline, (double)((float)origin));
		}
		SeriesCollection3 seriesCollection = cachedWorkbook.axnq();
		// For example, a value of 150 gives 1.5, and the bars later become columnWidth / 2.5 wide.
		float gapRatio = series.knv() / 100f;
		// On a log axis (aaxl) the maximum, minimum and origin are converted to log10, so every
		// pixel offset below is measured in log space.
		double maxValue = valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw();
		double minValue = valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya();
		origin = (valueAxis.aaxl() ? ExportHelper.SafeLog10(origin) : origin);
		BrushStyle2 dropLineBrush = series.bwyq();
		BrushStyle2 highLowBrush = series.bwyr();
		CellFormat3 upBarFormat = series.bwyt();
		CellFormat3 downBarFormat = series.bwyu();
		bool showDropLines = series.kny();
		int categoryCount = pointCount;
		if (categoryAxis.aavg)
		{
			categoryCount = (int)categoryAxis.aaxw();
		}
		int divisions;
		// When aaxb() or addc() is true, each category gets a full slot with its point in the
		// middle; otherwise points sit on the division lines, so n categories leave n-1 gaps. With
		// width 400 and 5 categories, that gives slots of 80 or gaps of 100. A single category
		// would give 0 gaps, so the count is forced to 1 to avoid dividing by zero.
		if (categoryAxis.aaxb() || cachedWorkbook.addc())
		{
			divisions = categoryCount;
		}
		else
		{
			divisions = categoryCount - 1;
			if (divisions == 0)
			{
				divisions = 1;
			}
		}
		double columnWidth = (double)plotArea.Width / (double)divisions;
		System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
		System.Collections.ArrayList markerPoints = new System.Collections.ArrayList();
		// Only series of the two stock chart types in this axis group are collected.
		System.Collections.IList seriesList = seriesCollection.azfl(axisGroup, chartTypes);
		for (int i = 0; i < seriesList.Count; i++)
		{
			ChartSeries3 current = (ChartSeries3)seriesList[i];
			// When axom() is true, only the series being laid out is processed.
			if (!cachedWorkbook.axom() || current.Equals(series))
			{
				// Other series are gathered only when kob() or knz() is set, because the bars and
				// high-low lines combine values across series.
				if (series.kob() || series.knz() || current.Equals(series))
				{
					int seriesIndex = current.bwzc();
					System.Collections.ArrayList points = new System.Collections.ArrayList();
					IntList indices = new IntList();
					ItemCollection7 items = current.bwyn();
					for (int j = 0; j < pointCount; j++)
					{
						DataPoint2 dataPoint = items.GetItem(j);
						if (dataPoint != null && !dataPoint.bnrj() && !dataPoint.bxpi())
						{
							// Example: with columnWidth 80 and j=2, x is 161, then 201 when
							// centered, before plotArea.X is added or the axis is mirrored.
							double x = (float)columnWidth * j + 1f;
							if (categoryAxis.aaxb() || cachedWorkbook.addc())
							{
								x += (float)(columnWidth / 2.0);
							}
							// A reversed category axis (aaxo) measures x from the right edge of
							// the plot area.
							if (categoryAxis.aaxo())
							{
								x = plotArea.X + plotArea.Width - x;
							}
							else
							{
								x += (double)plotArea.X;
							}
							double y = (double)baseline;
							double pointValue = dataPoint.bnrv();
							// Example: value 30, origin 0, max 50, min 0 and height 200 give an
							// offset of 120, so y is baseline - 120, or baseline + 120 on a
							// reversed value axis.
							double offset = (pointValue - origin) / (maxValue - minValue) * plotArea.Height;
							bool overflow = false;
							// An overflowing point stays in the line list, but it gets no marker
							// and a shortened drop line.
							if (offset > (double)plotArea.Height)
							{
								overflow = true;
							}
							// The error-bar settings always come from the series being laid out,
							// not from the series in the current iteration, and only that series'
							// bars are emitted.
							DataLabel3 errorBars = series.bwyf();
							if (errorBars != null && errorBars.rwe() != LabelMode2.None)
							{
								System.Drawing.PointF barPoint = new System.Drawing.PointF((float)x, baseline);
								double plusValue = 0.0;
								double minusValue = 0.0;
								float plusLength = 0f;
								float minusLength = 0f;
								if (errorBars != null)
								{
									switch (errorBars.rwh())
									{
									case ValueMode.Fixed:
										plusValue = errorBars.rwd();
										minusValue = plusValue;
										break;
									case ValueMode.Percentage:
										// Percentage mode takes a share of the point's own value;
										// for example, 10 percent of 30 gives 3 on each side.
										plusValue = errorBars.rwd() * pointValue / 100.0;
										minusValue = plusValue;
										break;
									case ValueMode.Custom:
										// Custom mode reads per-point lists, plus from rwf and
										// minus from rwg, indexed by category; a missing entry
										// counts as 0.
										plusValue = ((errorBars.rwf().Count <= j) ? 0.0 : errorBars.budw(errorBars.rwf()[j]));
										minusValue = ((errorBars.rwg().Count <= j) ? 0.0 : errorBars.budw(errorBars.rwg()[j]));
										break;
									}
									// Error lengths use the same value-to-pixel scale as the
									// offset.
									plusLength = (float)plusValue / (float)(maxValue - minValue) * plotArea.Height;
									minusLength = (float)minusValue / (float)(maxValue - minValue) * plotArea.Height;
									if (!valueAxis.aaxo())
									{
										barPoint.Y -= (float)offset;
									}
									else
									{
										barPoint.Y += (float)offset;
									}
								}
								if (current.Equals(series))
								{
									errorBars.budw(barPoint, plusLength, minusLength);
								}
							}
							if (!valueAxis.aaxo())
							{
								y -= offset;
							}
							else
							{
								y += offset;
							}
							System.Drawing.PointF point = new System.Drawing.PointF((float)x, (float)y);
							points.Add(point);
							indices.Add(j);
							if (current.Equals(series))
							{
								if (showDropLines)
								{
									if (!overflow)
									{
										ShapeDrawing2.FillRegion(canvas, (float)x, (float)y, (float)x, baseline, dropLineBrush);
									}
									else
									{
										float dropStart;
										if (!valueAxis.aaxo())
										{
											// Because y is baseline - offset, this start equals
											// baseline - plotArea.Height, so the drop line spans
											// exactly the plot height.
											dropStart = (float)(y + offset - plotArea.Height);
										}
										else
										{
											dropStart = (float)(y - offset + plotArea.Height);
										}
										ShapeDrawing2.FillRegion(canvas, (float)x, dropStart, (float)x, baseline, dropLineBrush);
									}
								}
								if (!overflow)
								{
									markerPoints.Add(point);
								}
								else
								{
									markerPoints.Add(null);
								}
								// DrawDataLabels unpacks the entry by position, so this field
								// order must not change.
								object[] labelEntry = new object[]
								{
									seriesIndex,
									j,
									point,
									categoryAxis
								};
								// Points without a label entry still get their line segment and
								// marker.
								if (ChartSeriesLayout.IsValueInRange(dataPoint, maxValue, minValue))
								{
									labelEntries.Add(labelEntry);
								}
							}
						}
						else
						{
							// The null placeholder keeps each list index equal to the category
							// index, which the cross-series loop below relies on.
							points.Add(null);
							indices.Add(j);
							if (current.Equals(series))
							{
								markerPoints.Add(null);
							}
						}
					}
					if (current.Equals(series))
					{
						OutlinePen pen = ShapeDrawing2.aibm(current.bwyh());
						// The line is drawn with a pen made from bwyh(), before the bars and
						// markers, so those are painted over it.
						ChartSeriesLayout.DrawSeriesLines(canvas, series, points, indices, pen, plotArea);
						pen.Dispose();
					}
					seriesPoints.Add(points);
				}
			}
		}
		// For each category, high ends as the largest Y and low as the smallest Y among the
		// processed series. first comes from the first list and last from the final one. barX
		// takes the X of the last series that has a point there. With only one processed series,
		// hasLast stays false and no bar is drawn.
		for (int k = 0; k < pointCount; k++)
		{
			bool hasHigh = false;
			bool hasLow = false;
			float high = 0f;
			float low = 0f;
			float barX = 0f;
			bool hasFirst = false;
			bool hasLast = false;
			float first = 0f;
			float last = 0f;
			for (int l = 0; l < seriesPoints.Count; l++)
			{
				System.Collections.ArrayList linePoints = (System.Collections.ArrayList)seriesPoints[l];
				if (linePoints.Count > k && linePoints[k] != null)
				{
					System.Drawing.PointF linePoint = (System.Drawing.PointF)linePoints[k];
					barX = linePoint.X;
					if (!hasHigh)
					{
						high = linePoint.Y;
						hasHigh = true;
					}
					else if (!hasLow)
					{
						if (high < linePoint.Y)
						{
							low = high;
							high = linePoint.Y;
							hasLow = true;
						}
						else
						{
							low = linePoint.Y;
							hasLow = true;
						}
					}
					else
					{
						if (high < linePoint.Y)
						{
							high = linePoint.Y;
						}
						if (low > linePoint.Y)
						{
							low = linePoint.Y;
						}
					}
					if (l == 0)
					{
						first = linePoint.Y;
						hasFirst = true;
					}
					else if (l == seriesPoints.Count - 1)
					{
						last = linePoint.Y;
						hasLast = true;
					}
				}
			}
			// FitLabelWithinBounds returns false when both ends lie beyond the same side of the
			// plot, and then no high-low line is drawn; otherwise it clamps the ends near the plot
			// before drawing.
			if (series.knz() && hasHigh && hasLow && ChartSeriesLayout.FitLabelWithinBounds(valueAxis.aayt(), plotArea, ref barX, ref high, ref barX, ref low))
			{
				ShapeDrawing2.FillRegion(canvas, barX, high, barX, low, highLowBrush);
			}
			if (series.kob() && hasFirst && hasLast)
			{
				// The width is truncated to whole pixels.
				int barWidth = (int)(columnWidth / (1f + gapRatio));
				System.Drawing.RectangleF barRect = default(System.Drawing.RectangleF);
				// On a non-reversed value axis, a smaller Y means a larger value. So first <= last
				// means the first series' value is at least the last series' value, and the bar
				// uses downBarFormat.
				if (first <= last)
				{
					barRect.Width = (float)barWidth;
					barRect.Height = last - first;
					barRect.X = barX - barRect.Width / 2f;
					barRect.Y = first;
					ChartSeriesLayout.PaintLabelBackground(canvas, downBarFormat, barRect);
				}
				else
				{
					barRect.Width = (float)barWidth;
					barRect.Height = first - last;
					barRect.X = barX - barRect.Width / 2f;
					barRect.Y = last;
					ChartSeriesLayout.PaintLabelBackground(canvas, upBarFormat, barRect);
				}
			}
		}
		// Markers are drawn last, so they sit on top of lines and bars.
		ChartSeriesLayout.DrawSeriesMarkers(canvas, series, markerPoints, plotArea);
		return labelEntries;
	}
	/// <summary>
	/// Compares the raw bnrv() value against the bounds it is given, and rejects any point whose
	/// bxpi() is true.
	/// </summary>
	private static bool IsValueInRange(DataPoint2 dataPoint, double maxValue, double minValue)
	{
		if (dataPoint.bxpi())
		{
			return false;
		}
		if (dataPoint.bnrv() > maxValue)
		{
			return false;
		}
		if (dataPoint.bnrv() < minValue)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Allows each coordinate to extend up to 1.5 * size past the bounds, and rejects the pair only
	/// when both ends lie beyond the same edge by that margin. Example: size 4 gives margin 6. With
	/// bounds Y=10, y1=-50 and y2=100, the pair is kept and y1 is clamped to 4.
	/// </summary>
	private static bool FitLabelWithinBounds(int size, System.Drawing.Rectangle bounds, ref float x1, ref float y1, ref float x2, ref float y2)
	{
		float margin = (float)size * 1.5f;
		if ((x1 + margin <= (float)bounds.X && x2 + margin <= (float)bounds.X) || (x1 - margin >= (float)bounds.Right && x2 - margin >= (float)bounds.Right))
		{
			return false;
		}
		if ((y1 + margin <= (float)bounds.Y && y2 + margin <= (float)bounds.Y) || (y1 - margin >= (float)bounds.Bottom && y2 - margin >= (float)bounds.Bottom))
		{
			return false;
		}
		if (x1 + margin < (float)bounds.X)
		{
			x1 = (float)bounds.X - margin;
		}
		if (x1 - margin > (float)bounds.Right)
		{
			x1 = (float)bounds.Right + margin;
		}
		if (x2 + margin < (float)bounds.X)
		{
			x2 = (float)bounds.X - margin;
		}
		if (x2 - margin > (float)bounds.Right)
		{
			x2 = (float)bounds.Right + margin;
		}
		if (y1 + margin < (float)bounds.Y)
		{
			y1 = (float)bounds.Y - margin;
		}
		if (y1 - margin > (float)bounds.Bottom)
		{
			y1 = (float)bounds.Bottom + margin;
		}
		if (y2 + margin < (float)bounds.Y)
		{
			y2 = (float)bounds.Y - margin;
		}
		if (y2 - margin > (float)bounds.Bottom)
		{
			y2 = (float)bounds.Bottom + margin;
		}
		return true;
	}
	/// <summary>
	/// Each entry comes from BuildColumnSeries or BuildGroupedSeries.
	/// </summary>
	internal static void DrawDataLabels(Canvas canvas, ChartContext context, System.Collections.ArrayList labelEntries)
	{
		for (int i = 0; i < labelEntries.Count; i++)
		{
			object[] entry = (object[])labelEntries[i];
			int seriesIndex = (int)entry[0];
			int pointIndex = (int)entry[1];
			System.Drawing.PointF point = (System.Drawing.PointF)entry[2];
			Axis2 axis = (Axis2)entry[3];
			// The label size is 20 percent of cdjb, truncated; for example, 50 gives 10.
			int labelSize = (int)((float)context.cdjb * 0.2f);
			// The renderer is attached per entry, because each entry may name a different series
			// and point.
			CellRenderer.AttachCellRenderer(context, seriesIndex, pointIndex);
			ChartSeriesLayout.DrawDataLabel(canvas, axis, seriesIndex, pointIndex, point, labelSize);
		}
	}
	/// <summary>
	/// Places one data label around its anchor point. It measures the text, keeps it clear of the
	/// bubble or marker, picks a side, stores the rounded rectangle on the label box, and draws it.
	/// </summary>
	internal static void DrawDataLabel(Canvas canvas, Axis2 axis, int seriesIndex, int pointIndex, System.Drawing.PointF anchor, int labelSize)
	{
		SeriesCollection3 seriesCollection = axis.bnuk().axnq();
		ChartSeries3 series = seriesCollection.azfl(seriesIndex);
		DataPoint2 dataPoint = series.bwyn().GetItem(pointIndex);
		LabelBox labelBox = dataPoint.bxpd();
		System.Drawing.SizeF size = CellRenderer.MeasureLabel(canvas, axis, seriesCollection, seriesIndex, pointIndex, labelSize);
		float left = 0f;
		float top = 0f;
		float spacing = 4f;
		if (series.knr() == ChartType2.Bubble || series.knr() == ChartType2.Bubble3D)
		{
			// Bubble labels clear half the bubble size (bxon); other points with a marker clear
			// half the marker size, truncated. For example, marker size 7 gives 3.5, then 3, so
			// the spacing is 7.
			spacing += (float)dataPoint.bxon / 2f;
		}
		else if (dataPoint.bxpc().bddu() != MarkerShape.None)
		{
			spacing += (float)((int)((float)dataPoint.bxpc().bddt() / 2f));
		}
		LabelPosition position = labelBox.ajdi();
		if (position == LabelPosition.BestFit)
		{
			// BestFit is resolved to a concrete position from the series kind before the switch.
			position = CellRenderer.GetKindCategory(seriesCollection[seriesIndex].knr());
		}
		switch (position)
		{
		case LabelPosition.Center:
			left = anchor.X - size.Width / 2f;
			top = anchor.Y - size.Height / 2f;
			break;
		case LabelPosition.Above:
			left = anchor.X - size.Width / 2f;
			top = anchor.Y - size.Height - spacing;
			// Above and Below always add the renderer padding; Left and the default side add it
			// only when ajdd() is true.
			top -= CellRenderer.CellPadding;
			break;
		case LabelPosition.Below:
			left = anchor.X - size.Width / 2f;
			top = anchor.Y + spacing;
			top += CellRenderer.CellPadding;
			break;
		case LabelPosition.Left:
			left = anchor.X - size.Width - spacing;
			top = anchor.Y - size.Height / 2f;
			if (labelBox.ajdd())
			{
				left -= CellRenderer.CellPadding;
			}
			break;
		// Right and any position not listed above place the label to the right of the anchor.
		default:
			left = anchor.X + spacing;
			top = anchor.Y - size.Height / 2f;
			if (labelBox.ajdd())
			{
				left += CellRenderer.CellPadding;
			}
			break;
		}
		// The position is rounded, but the size is rounded up, so the rectangle is never smaller
		// than the measured text.
		labelBox.ajcz().akvj = new System.Drawing.Rectangle(ExportHelper.RoundToInt((double)left), ExportHelper.RoundToInt((double)top), ExportHelper.CeilingToInt((double)size.Width), ExportHelper.CeilingToInt((double)size.Height));
		// akvv() is called after the rectangle is stored and before drawing reads bebl from the
		// same object.
		labelBox.ajcz().akvv();
		CellRenderer.AttachCellRenderer(series.bwyd(), seriesIndex, pointIndex);
		CellRenderer.DrawLabel(canvas, axis, seriesCollection, seriesIndex, pointIndex, labelBox.ajcz().bebl);
	}
	/// <summary>
	/// Date-axis counterpart of BuildColumnSeries. Each point's x comes from its category date
	/// rather than its index, and bar width comes from the axis period rather than the category
	/// slot.
	/// </summary>
	private static System.Collections.ArrayList BuildGroupedSeries(Canvas canvas, ChartSeries3 series, System.Drawing.Rectangle plotArea, float baseline, double origin)
	{
		System.Collections.ArrayList labelEntries = new System.Collections.ArrayList();
		ChartContext cachedWorkbook = series.bwyd();
		ChartType2[] chartTypes = new ChartType2[]
		{
			ChartType2.StockHighLowClose,
			ChartType2.StockOpenHighLowClose
		};
		SeriesCollection3 seriesCollection = cachedWorkbook.axnq();
		int seriesCount = seriesCollection.Count;
		float gapRatio = series.knv() / 100f;
		AxisGroup axisGroup = series.bwyy();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		System.Collections.ArrayList categories;
		if (axisGroup == AxisGroup.Primary)
		{
			categoryAxis = cachedWorkbook.axnk();
			valueAxis = cachedWorkbook.axns();
			// Categories come from the primary series (azfl) or the secondary series (azfm),
			// matching the axis group.
			categories = AxisScaleHelper.CollectLabelExtents(cachedWorkbook.axnq().azfl(), series.bwyd().aded());
		}
		else
		{
			categoryAxis = cachedWorkbook.axnl();
			valueAxis = cachedWorkbook.axnt();
			categories = AxisScaleHelper.CollectLabelExtents(cachedWorkbook.axnq().azfm(), series.bwyd().aded());
		}
		double maxValue = valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw();
		double minValue = valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya();
		origin = (valueAxis.aaxl() ? ExportHelper.SafeLog10(origin) : origin);
		BrushStyle2 dropLineBrush = series.bwyq();
		BrushStyle2 highLowBrush = series.bwyr();
		CellFormat3 upBarFormat = series.bwyt();
		CellFormat3 downBarFormat = series.bwyu();
		bool showDropLines = series.kny();
		// This count drives both loops, in place of the caller's pointCount.
		int categoryCount = categories.Count;
		DateUnit baseUnit = categoryAxis.aaxg();
		int minDate = (int)categoryAxis.aaya();
		int maxDate = (int)categoryAxis.aaxw();
		int divisions;
		if (categoryAxis.aaxb() || cachedWorkbook.addc())
		{
			// Slots are counted in the axis base unit between the minimum and maximum dates, plus
			// one when points are centered. The uncentered case is forced to at least 1 to avoid
			// dividing by zero.
			divisions = AxisPainter.DateDifference(baseUnit, maxDate, minDate, series.bwyd().aded()) + 1;
		}
		else
		{
			divisions = AxisPainter.DateDifference(baseUnit, maxDate, minDate, series.bwyd().aded());
			if (divisions == 0)
			{
				divisions = 1;
			}
		}
		double unitWidth = (double)plotArea.Width / (double)divisions;
		float periodWidth = 0f;
		System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
		System.Collections.ArrayList markerPoints = new System.Collections.ArrayList();
		System.Collections.IList seriesList = seriesCollection.azfl(axisGroup, chartTypes);
		for (int i = 0; i < seriesList.Count; i++)
		{
			ChartSeries3 current = (ChartSeries3)seriesList[i];
			if (!cachedWorkbook.axom() || current.Equals(series))
			{
				if (series.kob() || series.knz() || current.Equals(series))
				{
					int seriesIndex = current.bwzc();
					System.Collections.ArrayList points = new System.Collections.ArrayList();
					IntList indices = new IntList();
					IntList removedIndices = new IntList();
					ItemCollection7 items = current.bwyn();
					for (int j = 0; j < categoryCount; j++)
					{
						DataPoint2 dataPoint = items.GetItem(j);
						if (dataPoint != null)
						{
							bool valid = !dataPoint.bnrj() && !dataPoint.bxpi();
							// Each category must print as integer text, or int.Parse throws a
							// FormatException.
							int date = int.Parse(categories[j].ToString());
							// The date is snapped to the start of its period before its slot index
							// is computed, so every date in one period shares an x position.
							date = AxisPainter.GetPeriodStart(baseUnit, date, series.bwyd().aded());
							int periodIndex = AxisPainter.DateDifference(baseUnit, date, minDate, series.bwyd().aded());
							float offsetX = (float)(unitWidth * (double)periodIndex);
							// This value is overwritten for every non-null point, so the bars
							// below use the period width of the last such point.
							periodWidth = (float)(unitWidth * (double)AxisPainter.DateDifference(baseUnit, AxisPainter.AddPeriods(categoryAxis.aaxg(), categoryAxis.aaxv(), (int)categoryAxis.aaxu(), date, series.bwyd().aded()), date, series.bwyd().aded()));
							if (categoryAxis.aaxb() || cachedWorkbook.addc())
							{
								offsetX += (float)(unitWidth / 2.0);
							}
							float x = 0f;
							if (categoryAxis.aaxo())
							{
								x = (float)plotArea.X + (float)plotArea.Width - offsetX;
							}
							else
							{
								x = (float)plotArea.X + offsetX;
							}
							float y = baseline;
							float pointValue = (float)dataPoint.bnrv();
							float offset = (float)((pointValue - origin) / (maxValue - minValue) * plotArea.Height);
							DataLabel3 errorBars = series.bwyf();
							// Unlike the category-axis path, here error bars are emitted only for
							// valid points.
							if (errorBars != null && errorBars.rwe() != LabelMode2.None && valid)
							{
								System.Drawing.PointF barPoint = new System.Drawing.PointF(x, baseline);
								double plusValue = 0.0;
								double minusValue = 0.0;
								float plusLength = 0f;
								float minusLength = 0f;
								if (errorBars != null)
								{
									switch (errorBars.rwh())
									{
									case ValueMode.Fixed:
										plusValue = errorBars.rwd();
										minusValue = plusValue;
										break;
									case ValueMode.Percentage:
										plusValue = errorBars.rwd() * pointValue / 100.0;
										minusValue = plusValue;
										break;
									case ValueMode.Custom:
										plusValue = ((errorBars.rwf().Count <= j) ? 0.0 : errorBars.budw(errorBars.rwf()[j]));
										minusValue = ((errorBars.rwg().Count <= j) ? 0.0 : errorBars.budw(errorBars.rwg()[j]));
										break;
									}
									plusLength = (float)plusValue / (float)(maxValue - minValue) * plotArea.Height;
									minusLength = (float)minusValue / (float)(maxValue - minValue) * plotArea.Height;
									if (!valueAxis.aaxo())
									{
										barPoint.Y -= offset;
									}
									else
									{
										barPoint.Y += offset;
									}
								}
								if (current.Equals(series))
								{
									errorBars.budw(barPoint, plusLength, minusLength);
								}
							}
							if (!valueAxis.aaxo())
							{
								y -= offset;
							}
							else
							{
								y += offset;
							}
							System.Drawing.PointF point = new System.Drawing.PointF(x, y);
							// Invalid points are still positioned and inserted, and their indices
							// are kept so MarkRemovedPoints can handle them once all categories
							// are placed.
							if (!valid)
							{
								removedIndices.Add(j);
							}
							// Insertion goes through ChartGeometry with the category-axis reversal
							// flag, instead of a plain append.
							ChartGeometry.InsertPointOrdered(point, points, indices, j, categoryAxis.aaxo());
							if (current.Equals(series))
							{
								if (valid)
								{
									if (showDropLines)
									{
										ShapeDrawing2.FillRegion(canvas, x, y, x, baseline, dropLineBrush);
									}
									markerPoints.Add(point);
								}
								else
								{
									markerPoints.Add(null);
								}
								if (valid)
								{
									object[] labelEntry = new object[]
									{
										seriesIndex,
										j,
										point,
										categoryAxis
									};
									if (ChartSeriesLayout.IsValueInRange(dataPoint, maxValue, minValue))
									{
										labelEntries.Add(labelEntry);
									}
								}
							}
						}
						else
						{
							// A missing point's placeholder goes to the front on a reversed axis
							// and to the end otherwise, following the order in which points are
							// placed.
							if (categoryAxis.aaxo())
							{
								points.Insert(0, null);
								indices.Insert(0, j);
							}
							else
							{
								points.Add(null);
								indices.Add(j);
							}
							if (current.Equals(series))
							{
								markerPoints.Add(null);
							}
						}
					}
					// This runs before the line is drawn, so the drawn line reflects the removed
					// points.
					ChartGeometry.MarkRemovedPoints(points, indices, removedIndices);
					if (current.Equals(series))
					{
						OutlinePen pen = ShapeDrawing2.aibm(current.bwyh());
						ChartSeriesLayout.DrawSeriesLines(canvas, series, points, indices, pen, plotArea);
						pen.Dispose();
					}
					seriesPoints.Add(points);
				}
			}
		}
		for (int k = 0; k < categoryCount; k++)
		{
			bool hasHigh = false;
			bool hasLow = false;
			float high = 0f;
			float low = 0f;
			float barX = 0f;
			bool hasFirst = false;
			bool hasLast = false;
			float first = 0f;
			float last = 0f;
			for (int l = 0; l < seriesPoints.Count; l++)
			{
				System.Collections.ArrayList linePoints = (System.Collections.ArrayList)seriesPoints[l];
				// Series whose data point here has bnrn() or bxpi() set are left out of the high,
				// low, first and last values; a null data point is not skipped.
				DataPoint2 categoryPoint = ((ChartSeries3)seriesList[l]).bwyn().GetItem(k);
				if (categoryPoint == null || (!categoryPoint.bnrn() && !categoryPoint.bxpi()))
				{
					if (linePoints.Count > k && linePoints[k] != null)
					{
						System.Drawing.PointF linePoint = (System.Drawing.PointF)linePoints[k];
						barX = linePoint.X;
						if (!hasHigh)
						{
							high = linePoint.Y;
							hasHigh = true;
						}
						else if (!hasLow)
						{
							if (high < linePoint.Y)
							{
								low = high;
								high = linePoint.Y;
								hasLow = true;
							}
							else
							{
								low = linePoint.Y;
								hasLow = true;
							}
						}
						else
						{
							if (high < linePoint.Y)
							{
								high = linePoint.Y;
							}
							if (low > linePoint.Y)
							{
								low = linePoint.Y;
							}
						}
						if (l == 0)
						{
							first = linePoint.Y;
							hasFirst = true;
						}
						else if (l == seriesPoints.Count - 1)
						{
							last = linePoint.Y;
							hasLast = true;
						}
					}
				}
			}
			if (series.knz() && hasHigh && hasLow && ChartSeriesLayout.FitLabelWithinBounds(valueAxis.aayt(), plotArea, ref barX, ref high, ref barX, ref low))
			{
				ShapeDrawing2.FillRegion(canvas, barX, high, barX, low, highLowBrush);
			}
			if (series.kob() && hasFirst && hasLast)
			{
				// Uses periodWidth, so bars follow the axis period rather than the base-unit slot.
				int barWidth = (int)(periodWidth / (1f + gapRatio));
				System.Drawing.RectangleF barRect = default(System.Drawing.RectangleF);
				if (first <= last)
				{
					barRect.Width = (float)barWidth;
					barRect.Height = last - first;
					barRect.X = barX - barRect.Width / 2f;
					barRect.Y = first;
					ChartSeriesLayout.PaintLabelBackground(canvas, downBarFormat, barRect);
				}
				else
				{
					barRect.Width = (float)barWidth;
					barRect.Height = first - last;
					barRect.X = barX - barRect.Width / 2f;
					barRect.Y = last;
					ChartSeriesLayout.PaintLabelBackground(canvas, upBarFormat, barRect);
				}
			}
		}
		ChartSeriesLayout.DrawSeriesMarkers(canvas, series, markerPoints, plotArea);
		return labelEntries;
	}
}
