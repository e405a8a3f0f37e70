/*
 * Lays out ring (multi-series) and single pie charts and places each data label, with optional
 * leader lines. BuildSliceShapes builds one ring-segment GraphicsPath per data point, with series
 * i in ring i counted outward from the hole. It then calls LayoutPieSlices, which reads those
 * paths by a running index, so both must walk series and points in the same order. Single pies go
 * through LayoutPieLabels, LayoutPieAt and PlaceLabels. Both routes then run up to 10 collision
 * passes on the outermost series. Results are shared through DataLabel2 fields: atnt (mid angle,
 * radians), atnq (anchor), atnr (elbow), atns (leader end) and atnf (label rectangle).
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal partial struct PieChartRenderer2
{
	/// <summary>
	/// Places each point's label around the ring of its series. The results are left in the label's
	/// fields. The GraphicsPath in slicePaths at the running pathIndex is used to test leader-line
	/// overlap.
	/// </summary>
	internal static void LayoutPieSlices(Canvas canvas, ChartArea area, Rectangle bounds, IList seriesList, ArrayList slicePaths)
	{
		// Shrinks the radius so the exploded outer ring still fits the bounds. For example, width
		// 200 with kpu 25 gives 100 / 1.25 = 80.
		double outerRadius = (double)bounds.Width / 2.0 / (double)(1f + (float)((Series)seriesList[0]).kpu() / 100f);
		// The hole radius is koc percent of the outer radius. For example, koc 50 with an outer
		// radius of 80 gives 40.
		double holeRadius = outerRadius * (double)((Series)seriesList[0]).koc() / 100.0;
		// Every series gets an equal ring width. With two series, (80 - 40) / 2 = 20.
		double ringWidth = (outerRadius - holeRadius) / (double)seriesList.Count;
		double centerX = (double)bounds.X + (double)bounds.Width / 2.0;
		double centerY = (double)bounds.Y + (double)bounds.Height / 2.0;
		double ringRadius = holeRadius;
		float scale = area.cden;
		// Starts at -1 and is incremented before the skip test, so skipped points still use up
		// their slice path index.
		int pathIndex = -1;
		for (int i = 0; i < seriesList.Count; i++)
		{
			Series series = (Series)seriesList[i];
			int seriesIndex = series.kpe();
			DataPointCollection points = series.knl();
			// Every series starts from the first series' koa value less 90. The angle is in GDI+
			// clockwise degrees, so the rings stay aligned.
			double startAngle = (double)(float)(((Series)seriesList[0]).koa() - 90);
			double total = 0.0;
			for (int j = 0; j < points.Count; j++)
			{
				// Absolute values are summed so that negative points still take up angular space.
				total += Math.Abs(points[j].GetOpacity());
			}
			// This is the midline of ring i. With hole 40 and width 20, ring 0 sits at 50 and ring
			// 1 at 70.
			ringRadius = holeRadius + (double)i * ringWidth + ringWidth / 2.0;
			for (int k = 0; k < points.Count; k++)
			{
				ShapeNode3 node = points.aqjd(k);
				DataLabel2 label = node.GetLineFormat();
				pathIndex++;
				// Points for which IsRenderable returns true get no label layout, but their path
				// index has already advanced.
				if (IsRenderable(node))
				{
					continue;
				}
				// The thickness passed to MeasureLabel is 17.5% or 20% of area.cdem, depending on
				// the aedk flag.
				float thickness;
				if (label.atob().auwx().aedk())
				{
					thickness = area.cdem * 0.175f;
				}
				else
				{
					thickness = area.cdem * 0.2f;
				}
				// The ratio falls back to 0 when every value is zero, which avoids a division by
				// zero.
				double ratio = ((total != 0.0) ? (points[k].GetOpacity() / total) : 0.0);
				SizeF sizeF = MeasureLabel(canvas, area.addj(), seriesIndex, k, ratio, thickness, scale, 0.0);
				double sweep = AngleSweep(points[k].GetOpacity(), total);
				double x;
				double y;
				// Only the outermost series moves its centre along the slice's mid direction. The
				// centre is rebuilt from the bounds for each point, so offsets do not accumulate.
				if (i == seriesList.Count - 1)
				{
					// Converts the clockwise GDI+ angle to a counterclockwise math angle. A start
					// of -90 with a sweep of 90 gives 405 degrees.
					double explodeAngle = (360.0 - startAngle - sweep / 2.0) * Math.PI / 180.0;
					double explodeOffset = outerRadius * (double)points[k].GetWidth() / 100.0;
					x = explodeOffset * Math.Cos(explodeAngle);
					y = explodeOffset * Math.Sin(explodeAngle);
					centerX = (double)bounds.X + (double)bounds.Width / 2.0 + x;
					// Y is subtracted because screen y grows downward.
					centerY = (double)bounds.Y + (double)bounds.Height / 2.0 - y;
				}
				double midAngle = 360.0 - startAngle - sweep / 2.0;
				double angle = midAngle * Math.PI / 180.0;
				double explosion = node.GetWidth() / 100f;
				// By default the label sits on the ring midline, relative to the centre.
				x = ringRadius * Math.Cos(angle);
				y = ringRadius * Math.Sin(angle);
				// When bebw is false, each axis not flagged by bebt or bebu is shifted by half the
				// difference between the stored size (becd/bece) and the measured size.
				if (!label.atob().bebw())
				{
					if (!label.atob().bebt())
					{
						x -= (label.atob().becd() - sizeF.Width) / 2f;
					}
					if (!label.atob().bebu())
					{
						y += (label.atob().bece() - sizeF.Height) / 2f;
					}
				}
				bool flag = false;
				// Only the outermost ring can place a label outside the chart.
				if (label.ajdi() == LabelPosition.OutsideEnd && i == seriesList.Count - 1)
				{
					flag = true;
					// outerRadius is overwritten from this point's GetWidth. The new value carries
					// over to later points' explode offsets and to the leader length.
					outerRadius = (double)bounds.Width / 2.0 / (double)(1f + points[k].GetWidth() / 100f);
					double distance = outerRadius * (double)points[k].GetWidth() / 100.0 + outerRadius * (double)(1f + LabelInset);
					x = distance * Math.Cos(angle);
					y = distance * Math.Sin(angle);
					// The angle passed here is midAngle minus 360, so it is usually zero or
					// negative.
					OffsetLabelByQuadrant(ref x, ref y, midAngle - 360.0, sizeF);
				}
				x = centerX + x;
				y = centerY - y;
				label.atnt = angle;
				label.atnw = new PointF((float)x, (float)y);
				// For outside labels the anchor lies on the ring midline, scaled out by the
				// point's explosion. Otherwise the anchor is the label centre, and x and y become
				// the top-left corner.
				if (flag)
				{
					double anchorX = (explosion + 1.0) * ringRadius * Math.Cos(angle);
					double anchorY = (explosion + 1.0) * ringRadius * Math.Sin(angle);
					label.atnq = new PointF((float)(centerX + anchorX), (float)(centerY - anchorY));
				}
				else
				{
					label.atnq = new PointF((float)x, (float)y);
					x -= sizeF.Width / 2f;
					y -= sizeF.Height / 2f;
				}
				// The label box is rounded up to integers, passed through akvv, and the resulting
				// bebl rectangle is stored as atnf.
				label.atob().auwq = new Rectangle(ExportHelper.CeilingToInt(x), ExportHelper.CeilingToInt(y), ExportHelper.CeilingToInt((double)sizeF.Width), ExportHelper.CeilingToInt((double)sizeF.Height));
				label.atob().akvv();
				RectangleF rectangleF = ImageTextHelper.ToRectangleF(label.atob().bebl);
				label.atnf = rectangleF;
				// A leader line is built only for series where koh is set and for labels
				// positioned WithLeaderLine.
				if (series.koh() && label.ajdi() == LabelPosition.WithLeaderLine)
				{
					// The label rectangle is intersected with this point's slice path, which was
					// found through the shared pathIndex.
					Region region = new Region((GraphicsPath)slicePaths[pathIndex]);
					RectangleF rect = new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
					region.Intersect(rect);
					if (canvas.lpo().nut(region) || node.GetOpacity() == 0.0)
					{
						// The leader's straight leg is DistanceScale times the current
						// outerRadius.
						float leaderLength = (float)((double)DistanceScale * outerRadius);
						// When the label lies right of the anchor, the leader ends at the label's
						// left middle if a full leg fits. Otherwise it ends at the top or bottom
						// middle. If neither fits, no leader points are set.
						if (rectangleF.X > label.atnq.X)
						{
							if (rectangleF.X - leaderLength > label.atnq.X)
							{
								label.atns = new PointF(rectangleF.X, rectangleF.Y + rectangleF.Height / 2f);
								label.atnr = new PointF(label.atns.X - leaderLength, label.atns.Y);
							}
							else if (rectangleF.Y > label.atnq.Y)
							{
								label.atns = new PointF(rectangleF.X + rectangleF.Width / 2f, rectangleF.Y);
								label.atnr = new PointF(label.atns.X, label.atns.Y - leaderLength);
							}
							else if (rectangleF.Bottom < label.atnq.Y)
							{
								label.atns = new PointF(rectangleF.X + rectangleF.Width / 2f, rectangleF.Bottom);
								label.atnr = new PointF(label.atns.X, label.atns.Y + leaderLength);
							}
						}
						else if (rectangleF.Right < label.atnq.X)
						{
							if (rectangleF.Right + leaderLength < label.atnq.X)
							{
								label.atns = new PointF(rectangleF.Right, rectangleF.Y + rectangleF.Height / 2f);
								label.atnr = new PointF(label.atns.X + leaderLength, label.atns.Y);
							}
							else if (rectangleF.Y > label.atnq.Y)
							{
								label.atns = new PointF(rectangleF.X + rectangleF.Width / 2f, rectangleF.Y);
								label.atnr = new PointF(label.atns.X, label.atns.Y - leaderLength);
							}
							else if (rectangleF.Bottom < label.atnq.Y)
							{
								label.atns = new PointF(rectangleF.X + rectangleF.Width / 2f, rectangleF.Bottom);
								label.atnr = new PointF(label.atns.X, label.atns.Y + leaderLength);
							}
						}
					}
					// The Region is released once per point that reached this branch.
					region.Dispose();
				}
				// The next slice starts where this one ends.
				startAngle += sweep;
			}
		}
	}

	/// <summary>
	/// Builds a closed ring-segment path for every point of every series, with the ring growing by
	/// ringWidth per series. It restores the canvas state, lays out labels, and resolves collisions
	/// among outside labels on the last series. Finally it appends label entries and leader paths
	/// to the caller's lists.
	/// </summary>
	private static void BuildSliceShapes(Canvas canvas, ChartArea area, Rectangle bounds, IList seriesList, ArrayList labelEntries, ArrayList leaderPaths)
	{
		double outerRadius = (double)bounds.Width / 2.0 / (double)(1f + (float)((Series)seriesList[0]).kpu() / 100f);
		double holeRadius = outerRadius * (double)((Series)seriesList[0]).koc() / 100.0;
		double ringWidth = (outerRadius - holeRadius) / (double)seriesList.Count;
		double centerX = (double)bounds.X + (double)bounds.Width / 2.0;
		double centerY = (double)bounds.Y + (double)bounds.Height / 2.0;
		double innerRadius = holeRadius;
		// ringRect is the bounding square of the inner circle of the current ring.
		RectangleF ringRect = RectangleF.Empty;
		ringRect.X = (float)(centerX - innerRadius);
		ringRect.Y = (float)(centerY - innerRadius);
		ringRect.Width = (float)(2.0 * innerRadius);
		ringRect.Height = (float)(2.0 * innerRadius);
		ArrayList nodes = new ArrayList();
		ArrayList paths = new ArrayList();
		// Antialiasing is switched on while the paths are handed to the nodes, and the saved state
		// is restored before label layout.
		GraphicsState state = canvas.lpx();
		canvas.lpn(SmoothingMode.AntiAlias, true);
		for (int i = 0; i < seriesList.Count; i++)
		{
			Series series = (Series)seriesList[i];
			series.kpe();
			double total = 0.0;
			DataPointCollection points = series.knl();
			for (int l = 0; l < points.Count; l++)
			{
				total += Math.Abs(points[l].GetOpacity());
			}
			double startAngle = (float)(((Series)seriesList[0]).koa() - 90);
			double sweep = 0.0;
			for (int j = 0; j < points.Count; j++)
			{
				ShapeNode3 node = points.aqjd(j);
				sweep = AngleSweep(points[j].GetOpacity(), total);
				// A zero sweep is widened to 0.001 degrees so that every point still gets an arc
				// and a path entry.
				if (sweep == 0.0)
				{
					sweep = 0.001;
				}
				// Only the outermost ring is exploded: its centre and inner square move along the
				// slice's mid direction.
				if (i == seriesList.Count - 1)
				{
					double explodeAngle = (360.0 - startAngle - sweep / 2.0) * Math.PI / 180.0;
					double explodeOffset = outerRadius * (double)node.GetWidth() / 100.0;
					double offsetX = explodeOffset * Math.Cos(explodeAngle);
					double offsetY = explodeOffset * Math.Sin(explodeAngle);
					centerX = (double)bounds.X + (double)bounds.Width / 2.0 + offsetX;
					centerY = (double)bounds.Y + (double)bounds.Height / 2.0 - offsetY;
					ringRect.X = (float)(centerX - innerRadius);
					ringRect.Y = (float)(centerY - innerRadius);
					ringRect.Width = (float)(2.0 * innerRadius);
					ringRect.Height = (float)(2.0 * innerRadius);
				}
				GraphicsPath graphicsPath = new GraphicsPath();
				RectangleF rect = ExportHelper.CopyRectangleF(ringRect);
				// The path traces the inner arc clockwise and a line out at the end angle. It then
				// traces the outer arc back with a negative sweep and a line in at the start
				// angle, and closes the figure. With inner radius 40 and width 20, the arcs use
				// 80- and 120-wide squares.
				graphicsPath.AddArc(rect, (float)startAngle, (float)sweep);
				// The end edge is converted to math degrees, and py is flipped below to screen
				// coordinates.
				double edgeAngle = (360.0 - startAngle - sweep) * Math.PI / 180.0;
				double px = innerRadius * Math.Cos(edgeAngle);
				double py = innerRadius * Math.Sin(edgeAngle);
				px = centerX + px;
				py = centerY - py;
				PointF pt = new PointF((float)px, (float)py);
				px = (innerRadius + ringWidth) * Math.Cos(edgeAngle);
				py = (innerRadius + ringWidth) * Math.Sin(edgeAngle);
				px = centerX + px;
				py = centerY - py;
				PointF pt2 = new PointF((float)px, (float)py);
				graphicsPath.AddLine(pt, pt2);
				RectangleF rect2 = ExportHelper.CopyRectangleF(ringRect);
				rect2.X -= (float)ringWidth;
				rect2.Y -= (float)ringWidth;
				rect2.Width += 2f * (float)ringWidth;
				rect2.Height += 2f * (float)ringWidth;
				graphicsPath.AddArc(rect2, (float)(startAngle + sweep), 0f - (float)sweep);
				edgeAngle = (360.0 - startAngle) * Math.PI / 180.0;
				px = innerRadius * Math.Cos(edgeAngle);
				py = innerRadius * Math.Sin(edgeAngle);
				px = centerX + px;
				py = centerY - py;
				PointF pt3 = new PointF((float)px, (float)py);
				px = (innerRadius + ringWidth) * Math.Cos(edgeAngle);
				py = (innerRadius + ringWidth) * Math.Sin(edgeAngle);
				px = centerX + px;
				py = centerY - py;
				PointF pt4 = new PointF((float)px, (float)py);
				graphicsPath.AddLine(pt4, pt3);
				graphicsPath.CloseFigure();
				// Only nonzero points receive the path through asub. Every path is still added to
				// paths, so indices stay aligned with LayoutPieSlices.
				if (points[j].GetOpacity() != 0.0)
				{
					node.GetFrame().asub(graphicsPath);
				}
				nodes.Add(node);
				paths.Add(graphicsPath);
				// The node receives the outer square's centre and half size, the inner radius as
				// rotation, and the start and end GDI+ angles as its positions.
				node.SetBounds(new RectangleF(rect2.X + rect2.Width / 2f, rect2.Y + rect2.Height / 2f, rect2.Width / 2f, rect2.Height / 2f));
				node.SetRotation(rect.Width / 2f);
				node.SetPosX((float)startAngle);
				node.SetPosY((float)(startAngle + sweep));
				startAngle += sweep;
			}
			innerRadius += ringWidth;
			ringRect.X -= (float)ringWidth;
			ringRect.Y -= (float)ringWidth;
			ringRect.Width += 2f * (float)ringWidth;
			ringRect.Height += 2f * (float)ringWidth;
		}
		// Paths are handed to text frames only after every ring has been built.
		for (int n = 0; n < nodes.Count; n++)
		{
			ShapeNode3 shape = (ShapeNode3)nodes[n];
			GraphicsPath slicePath = (GraphicsPath)paths[n];
			shape.GetTextFrame().cbll(slicePath);
		}
		canvas.lpn(state);
		LayoutPieSlices(canvas, area, bounds, seriesList, paths);
		Series lastSeries = (Series)seriesList[seriesList.Count - 1];
		int outsideCount = 0;
		// Counts OutsideEnd labels on the outermost series, stopping once the count exceeds 2.
		// Collision handling runs only for three or more such labels.
		for (int k = 0; k < lastSeries.knl().Count; k++)
		{
			ShapeNode3 lastNode = lastSeries.knl().aqjd(k);
			if (lastNode.CreateShapeRenderer().ajdi() == LabelPosition.OutsideEnd && ++outsideCount > 2)
			{
				break;
			}
		}
		if (outsideCount > 2)
		{
			ArrayList groups = FindCollisions(lastSeries, bounds, LabelPosition.OutsideEnd);
			// Groups are walked backward so that RemoveAt(g) never shifts a group not yet visited.
			for (int g = groups.Count - 1; g >= 0; g--)
			{
				IntList group = (IntList)groups[g];
				for (int m = 0; m < group.GetCount() - 1; m++)
				{
					DataLabel2 current = lastSeries.knl().aqjd(group[m]).GetLineFormat();
					DataLabel2 next = lastSeries.knl().aqjd(group[m + 1]).GetLineFormat();
					if (current.atof() || next.atof())
					{
						continue;
					}
					double currentAngle = AngleConversion.ToDegrees(current.atnt);
					double nextAngle = AngleConversion.ToDegrees(next.atnt);
					// A member is dropped when it lies more than 2 degrees from its successor. The
					// decrement makes the same index compare its new occupant next. For example,
					// [10, 11, 15] becomes [10, 15].
					if (Math.Abs(currentAngle - nextAngle) > 2.0)
					{
						group.RemoveAt(m--);
					}
				}
				if (group.GetCount() < 2)
				{
					groups.RemoveAt(g);
				}
			}
			// Each pass snapshots the groups before ResetLabelLayout, because the group list is
			// then replaced by FindCollisionsAll. FitLeaderLine then runs on every index in the
			// snapshot. The loop stops after 10 passes or when the moved count equals the number
			// of labels still colliding.
			for (int pass = 0; pass < 10 && groups.Count > 0; pass++)
			{
				ArrayList copies = new ArrayList();
				for (int c = 0; c < groups.Count; c++)
				{
					IntList source = (IntList)groups[c];
					IntList copy = new IntList();
					for (int v = 0; v < source.GetCount(); v++)
					{
						copy.Add(source[v]);
					}
					copies.Add(copy);
				}
				IntList moved = new IntList();
				ResetLabelLayout(lastSeries, groups, bounds, bounds, moved);
				groups = FindCollisionsAll(lastSeries, bounds);
				for (int c = 0; c < copies.Count; c++)
				{
					IntList copy = (IntList)copies[c];
					for (int v = 0; v < copy.GetCount(); v++)
					{
						FitLeaderLine(lastSeries, copy[v], outerRadius);
					}
				}
				int remaining = 0;
				foreach (IntList item in groups)
				{
					remaining += item.GetCount();
				}
				if (moved.GetCount() == remaining)
				{
					break;
				}
			}
		}
		// Every renderable label with atoc set is emitted as an entry: series index, point index,
		// ratio, the rectangle after adce, and 0.0.
		for (int i = 0; i < seriesList.Count; i++)
		{
			Series series = (Series)seriesList[i];
			int seriesIndex = series.kpe();
			DataPointCollection points = series.knl();
			double total = 0.0;
			for (int j = 0; j < points.Count; j++)
			{
				total += Math.Abs(points[j].GetOpacity());
			}
			for (int j = 0; j < points.Count; j++)
			{
				ShapeNode3 node = points.aqjd(j);
				DataLabel2 label = node.GetLineFormat();
				if (!IsRenderable(node) && label.atoc())
				{
					double ratio = ((total == 0.0) ? 0.0 : (node.GetOpacity() / total));
					RectangleF labelRect = label.atnf;
					area.adce(ref labelRect);
					labelEntries.Add(new object[] { seriesIndex, j, ratio, labelRect, 0.0 });
					// A leader path runs anchor, elbow, end. Slot 1 holds koj and the other slots
					// stay null.
					if (series.koh() && !label.atns.IsEmpty && !label.atnr.IsEmpty)
					{
						GraphicsPath leaderPath = new GraphicsPath();
						leaderPath.AddLine(label.atnq, label.atnr);
						leaderPath.AddLine(label.atnr, label.atns);
						object[] leader = new object[5];
						leader[0] = leaderPath;
						leader[1] = series.koj();
						leaderPaths.Add(leader);
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the leader of an OutsideEnd label from the region GetRectRegion reports for the
	/// anchor relative to the label rectangle. Each case tries a horizontal leg, then a vertical
	/// one, then an InitialDepth-inset corner unless flat is set. Region values outside 1 to 8
	/// leave the label unchanged.
	/// </summary>
	private static void FitLeaderLine(Series series, int index, double radius)
	{
		DataLabel2 label = series.knl().aqjd(index).GetLineFormat();
		if (label.ajdi() != LabelPosition.OutsideEnd)
		{
			return;
		}
		series.koj();
		bool flat = label.atob().auwx().aedl();
		RectangleF bounds = label.atnf;
		// The candidate end points sit a third of the way along the label edges.
		PointF leftPoint = new PointF(bounds.Left, bounds.Top + bounds.Height / 3f);
		PointF topPoint = new PointF(bounds.Left + bounds.Width / 3f, bounds.Top);
		PointF rightPoint = new PointF(bounds.Right, bounds.Top + bounds.Height / 3f);
		PointF bottomPoint = new PointF(bounds.Left + bounds.Width / 3f, bounds.Bottom);
		PointF anchor = label.atnq;
		int region = GetRectRegion(anchor, bounds);
		PointF elbow = PointF.Empty;
		PointF corner = PointF.Empty;
		float leaderLength = (float)((double)DistanceScale * radius);
		switch (region)
		{
		case 1:
			elbow = new PointF(rightPoint.X + leaderLength, rightPoint.Y);
			label.atnr = elbow;
			label.atns = rightPoint;
			break;
		case 2:
			elbow = new PointF(rightPoint.X + leaderLength, rightPoint.Y);
			if (elbow.X <= anchor.X)
			{
				label.atnq = anchor;
				label.atnr = elbow;
				label.atns = rightPoint;
				break;
			}
			// When the label-side point is stored in atnq and the anchor in atns, the same two
			// segments are drawn in reverse order.
			elbow = new PointF(bottomPoint.X, bottomPoint.Y + leaderLength);
			if (elbow.Y <= anchor.Y)
			{
				label.atnq = bottomPoint;
				label.atnr = elbow;
				label.atns = anchor;
			}
			else if (!flat && rightPoint.X - (float)InitialDepth <= anchor.X)
			{
				// Setting elbow and end to the same corner reduces the leader to one segment, from
				// the anchor to the corner.
				corner = new PointF(rightPoint.X - (float)InitialDepth, topPoint.Y + leaderLength);
				label.atnq = anchor;
				label.atnr = corner;
				label.atns = corner;
			}
			break;
		case 3:
			corner = new PointF(bounds.X + bounds.Width / 2f, bottomPoint.Y);
			if (!flat)
			{
				corner.Y -= (float)InitialDepth;
			}
			label.atnq = anchor;
			label.atnr = corner;
			label.atns = corner;
			break;
		case 4:
			elbow = new PointF(leftPoint.X - leaderLength, leftPoint.Y);
			if (elbow.X + 1f >= anchor.X)
			{
				label.atnr = elbow;
				label.atns = leftPoint;
				break;
			}
			elbow = new PointF(bottomPoint.X, bottomPoint.Y + leaderLength);
			if (elbow.Y <= anchor.Y)
			{
				label.atnq = bottomPoint;
				label.atnr = elbow;
				label.atns = anchor;
			}
			else if (!flat && leftPoint.X + (float)InitialDepth >= anchor.X)
			{
				corner = new PointF(leftPoint.X + (float)InitialDepth, topPoint.Y + leaderLength);
				label.atnq = anchor;
				label.atnr = corner;
				label.atns = corner;
			}
			break;
		case 5:
			elbow = new PointF(leftPoint.X - leaderLength, leftPoint.Y);
			// Unlike the other cases, this one leaves atnq unchanged and sets only the end and the
			// elbow.
			if (elbow.X >= anchor.X)
			{
				label.atns = leftPoint;
				label.atnr = elbow;
			}
			break;
		case 6:
			elbow = new PointF(leftPoint.X - leaderLength, leftPoint.Y);
			if (elbow.X >= anchor.X)
			{
				label.atnq = leftPoint;
				label.atnr = elbow;
				label.atns = anchor;
				break;
			}
			elbow = new PointF(topPoint.X, topPoint.Y - leaderLength);
			if (elbow.Y >= anchor.Y)
			{
				label.atnq = topPoint;
				label.atnr = elbow;
				label.atns = anchor;
			}
			else if (!flat && leftPoint.X + (float)InitialDepth >= anchor.X)
			{
				corner = new PointF(leftPoint.X + (float)InitialDepth, bottomPoint.Y - leaderLength);
				label.atnq = anchor;
				label.atnr = corner;
				label.atns = corner;
			}
			break;
		case 7:
			corner = new PointF(bounds.X + bounds.Width / 2f, topPoint.Y);
			label.atnq = anchor;
			label.atnr = corner;
			label.atns = corner;
			break;
		case 8:
			elbow = new PointF(rightPoint.X + leaderLength, rightPoint.Y);
			if (elbow.X <= anchor.X)
			{
				label.atnq = rightPoint;
				label.atnr = elbow;
				label.atns = anchor;
				break;
			}
			elbow = new PointF(topPoint.X, topPoint.Y - leaderLength);
			if (elbow.Y >= anchor.Y)
			{
				label.atnq = topPoint;
				label.atnr = elbow;
				label.atns = anchor;
			}
			else if (!flat && rightPoint.X - (float)InitialDepth <= anchor.X)
			{
				corner = new PointF(rightPoint.X - (float)InitialDepth, bottomPoint.Y - leaderLength);
				label.atnq = anchor;
				label.atnr = corner;
				label.atns = corner;
			}
			break;
		}
	}

	/// <summary>
	/// For WithLeaderLine labels of a series with koh set, sets atnu. A label that has no elbow yet
	/// gets a default horizontal leader from its left middle, or from its right middle when atom is
	/// true.
	/// </summary>
	private static void ExtendLeaderLines(Series series, double radius)
	{
		DataPointCollection points = series.knl();
		double leaderLength = radius * (double)DistanceScale;
		if (!series.koh() || points.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < points.Count; i++)
		{
			if (points[i].CreateShapeRenderer().ajdi() == LabelPosition.WithLeaderLine)
			{
				DataLabel2 label = points.aqjd(i).GetLineFormat();
				label.atnu = true;
				if (label.atnr.IsEmpty)
				{
					if (!label.atom())
					{
						label.atns = new PointF(label.atnf.X, label.atnf.Y + label.atnf.Height / 2f);
						label.atnr = new PointF(label.atnf.X - (float)leaderLength, label.atns.Y);
					}
					else
					{
						label.atns = new PointF(label.atnf.Right, label.atnf.Top + label.atnf.Height / 2f);
						label.atnr = new PointF(label.atnf.Right + (float)leaderLength, label.atns.Y);
					}
				}
			}
		}
	}

	/// <summary>
	/// Shrinks the plot bounds by a 4-pixel margin, plus label space when labels go outside.
	/// Nothing changes when the bounds are empty, kpo is false, or bebw is false.
	/// </summary>
	internal static void InsetPlotArea(ChartArea area, ref Rectangle bounds, Series series)
	{
		if (bounds.Width <= 0 || bounds.Height <= 0 || !series.kpo())
		{
			return;
		}
		if (area.addl().bebw())
		{
			int margin = 4;
			bounds.X += margin;
			bounds.Y += margin;
			bounds.Width -= 2 * margin;
			bounds.Height -= 2 * margin;
			bool flag = false;
			// Doughnut types need only kps. Other types also need their kmn position to be
			// OutsideEnd or BestFit.
			if (series.knr() == ChartType2.Doughnut || series.knr() == ChartType2.DoughnutExploded)
			{
				if (series.kps())
				{
					flag = true;
				}
			}
			else if (series.kps() && (series.kmn().ajdi() == LabelPosition.OutsideEnd || series.kmn().ajdi() == LabelPosition.BestFit))
			{
				flag = true;
			}
			if (flag)
			{
				int side = bounds.Width;
				if (bounds.Width > bounds.Height)
				{
					side = bounds.Height;
				}
				// Label space is 7% of the shorter side, rounded down. Bounds of 300 by 200 become
				// 292 by 192 after the margin, so the space is 13 and the result is 266 by 166. A
				// side below 120 adds 3 more.
				int labelSpace = ExportHelper.FloorToInt((double)(side / 100f * 7f));
				if (side < 120)
				{
					labelSpace += 3;
				}
				bounds.X += labelSpace;
				bounds.Y += labelSpace;
				bounds.Width -= 2 * labelSpace;
				bounds.Height -= 2 * labelSpace;
			}
			// The width and height are clamped to at least 10, so later radius maths never sees a
			// tiny or negative size.
			int minSize = 10;
			if (bounds.Width < minSize)
			{
				bounds.Width = minSize;
			}
			if (bounds.Height < minSize)
			{
				bounds.Height = minSize;
			}
		}
	}

	/// <summary>
	/// Places the labels of a single pie, then runs up to 10 passes. Each pass sets label ends,
	/// snapshots the collision groups, resets the layout, and shifts labels not in the moved list.
	/// The loop stops when every label still colliding was moved.
	/// </summary>
	internal static void LayoutPieLabels(Canvas canvas, ChartArea area, ref Rectangle bounds, Series series)
	{
		LayoutPieAt(canvas, area, bounds, series);
		InitializeLeaderPoints(series, (double)(bounds.Width / 2f));
		ArrayList groups = FindCollisionsAll(series, bounds);
		for (int i = 0; i < 10 && groups.Count > 0; i++)
		{
			PlaceLabelEnds(series, (double)(bounds.Width / 2f), groups);
			ArrayList copies = new ArrayList();
			for (int j = 0; j < groups.Count; j++)
			{
				IntList source = (IntList)groups[j];
				IntList copy = new IntList();
				int n = 0;
				while (n < source.GetCount())
				{
					copy.Add(source[n]);
					n++;
				}
				copies.Add(copy);
			}
			IntList moved = new IntList();
			ResetLabelLayout(series, groups, bounds, bounds, moved);
			// This uses integer division, so for width 201 it passes 100, where the calls above
			// pass 100.5.
			ShiftLabelsExcept(series, (double)(bounds.Width / 2), copies, moved);
			groups = FindCollisionsAll(series, bounds);
			int remaining = 0;
			foreach (IntList item in groups)
			{
				remaining += item.GetCount();
			}
			if (moved.GetCount() == remaining)
			{
				break;
			}
		}
	}

	internal static float MeasureLabelSpan(Rectangle bounds, Series series)
	{
		Rectangle rectangle = new Rectangle(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
		return SumOutsideLabelHeight(ExportHelper.ToRectangleF(rectangle), series);
	}

	/// <summary>
	/// Labels that belong to no overlap group and are positioned BestFit or OutsideEnd have their
	/// rectangles passed to ExpandBoundsTo, which accumulates into total. The group search is
	/// linear for each point.
	/// </summary>
	internal static float SumOutsideLabelHeight(RectangleF bounds, Series series)
	{
		ArrayList groups = CollectOverlapGroups(series, bounds, LabelPosition.BestFit);
		float total = 0f;
		for (int i = 0; i < series.knl().Count; i++)
		{
			bool flag = false;
			for (int j = 0; j < groups.Count; j++)
			{
				IntList group = (IntList)groups[j];
				for (int k = 0; k < group.GetCount(); k++)
				{
					if (group[k] == i)
					{
						flag = true;
						break;
					}
				}
				if (flag)
				{
					break;
				}
			}
			if (!flag)
			{
				DataLabel2 label = series.knl().aqjd(i).GetLineFormat();
				if (label.ajdi() == LabelPosition.BestFit || label.ajdi() == LabelPosition.OutsideEnd)
				{
					ExpandBoundsTo(bounds, label.atnf, ref total);
				}
			}
		}
		return total;
	}

	internal static void LayoutPieAt(Canvas canvas, ChartArea area, Rectangle bounds, Series series)
	{
		RectangleF d = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		PlaceLabels(canvas, area, d, series);
	}

	/// <summary>
	/// Places each label of a single pie in math angles, starting at 90 minus koa and moving
	/// clockwise. The chosen rectangle is stored in atnf and atng.
	/// </summary>
	internal static void PlaceLabels(Canvas canvas, ChartArea area, RectangleF bounds, Series series)
	{
		int seriesIndex = series.kpe();
		double total = 0.0;
		DataPointCollection points = series.knl();
		for (int i = 0; i < points.Count; i++)
		{
			total += Math.Abs(points[i].GetOpacity());
		}
		double centerX = (double)bounds.X + (double)bounds.Width / 2.0;
		double centerY = (double)bounds.Y + (double)bounds.Height / 2.0;
		// With koa 0 and a first sweep of 90, the first mid angle is 45 degrees. The C# % operator
		// can leave later mid angles negative.
		double startAngle = (double)(90f - (float)series.koa());
		double sweep = 0.0;
		double drawnAngle = 0.0 - startAngle;
		float scale = area.cden;
		for (int j = 0; j < points.Count; j++)
		{
			ShapeNode3 node = points.aqjd(j);
			DataLabel2 label = node.GetLineFormat();
			CellRenderer3.ResetCellFormat(area, seriesIndex, j);
			float thickness;
			if (label.atob().auwx().aedk())
			{
				thickness = area.cdem * 0.175f;
			}
			else
			{
				thickness = area.cdem * 0.2f;
			}
			double ratio = ((total == 0.0) ? 0.0 : (Math.Abs(points[j].GetOpacity()) / total));
			SizeF sizeF = MeasureLabel(canvas, area.addj(), seriesIndex, j, ratio, thickness, scale, 0.0);
			sweep = AngleSweep(points[j].GetOpacity(), total);
			double midAngle = (startAngle - sweep / 2.0) % 360.0;
			double angle = midAngle * Math.PI / 180.0;
			label.atnt = angle;
			double explosion = node.GetWidth() / 100f;
			// A plain pie uses half the width as its radius. Other types divide by 1 + explosion,
			// so width 200 with explosion 0.25 gives a radius of 80 and an offset of 20.
			double radius = ((area.addw() == ChartType2.Pie) ? ((double)bounds.Width / 2.0) : ((double)bounds.Width / 2.0 / (1.0 + explosion)));
			double offset = radius * explosion;
			double anchorX = (explosion + 1.0) * radius * Math.Cos(angle);
			double anchorY = (explosion + 1.0) * radius * Math.Sin(angle);
			// For labels 50 or more pixels tall, the anchor is lowered by 32 pixels.
			if (sizeF.Height >= 50f)
			{
				label.atnq = new PointF((float)(centerX + anchorX), (float)(centerY - anchorY + 32.0));
			}
			else
			{
				label.atnq = new PointF((float)(centerX + anchorX), (float)(centerY - anchorY));
			}
			double x = 0.0;
			double y = 0.0;
			bool flag = false;
			LabelPosition position = label.ajdi();
			// The loop repeats only when the default case falls back to OutsideEnd.
			while (!flag)
			{
				switch (position)
				{
				case LabelPosition.Center:
				{
					double distance = offset + radius * 0.5;
					x = distance * Math.Cos(angle);
					y = distance * Math.Sin(angle);
					// This centres the label, working in y-up coordinates that are flipped at the
					// end.
					x -= (double)sizeF.Width / 2.0;
					y += (double)sizeF.Height / 2.0;
					flag = true;
					break;
				}
				case LabelPosition.InsideEnd:
				{
					double distance = offset + radius * (double)(1f - LabelInset);
					x = distance * Math.Cos(angle);
					y = distance * Math.Sin(angle);
					OffsetLabelByOctant(ref x, ref y, midAngle, sizeF);
					flag = true;
					break;
				}
				case LabelPosition.OutsideEnd:
				case LabelPosition.WithLeaderLine:
				{
					double distance = offset + radius * (double)(1f + LabelInset);
					x = distance * Math.Cos(angle);
					y = distance * Math.Sin(angle);
					OffsetLabelByQuadrant(ref x, ref y, midAngle, sizeF);
					flag = true;
					break;
				}
				default:
				{
					double distance = offset + radius * (double)(1f - LabelInset);
					x = distance * Math.Cos(angle);
					y = distance * Math.Sin(angle);
					OffsetLabelByOctant(ref x, ref y, midAngle, sizeF);
					RectangleF rect = new RectangleF((float)x, (float)y, sizeF.Width, sizeF.Height);
					// The inside-end spot is kept when LabelOverlaps returns true. Otherwise
					// FindFreeLabelPosition is tried, and if it returns an empty point the label
					// is retried as OutsideEnd.
					if (LabelOverlaps(canvas, (float)drawnAngle, (float)startAngle, (float)sweep, (float)radius, (float)offset, rect, label))
					{
						flag = true;
						break;
					}
					PointF pointF = FindFreeLabelPosition(canvas, (float)drawnAngle, (float)startAngle, (float)sweep, (float)radius, (float)offset, sizeF, label);
					if (pointF.IsEmpty)
					{
						flag = false;
						position = LabelPosition.OutsideEnd;
						break;
					}
					x = pointF.X;
					y = pointF.Y;
					flag = true;
					break;
				}
				}
			}
			x = centerX + x;
			y = centerY - y;
			// WithLeaderLine labels are rounded up, adjusted by adce and akvv, and take their
			// final position from bebl.
			if (label.ajdi() == LabelPosition.WithLeaderLine)
			{
				label.atob().auwq = new Rectangle(ExportHelper.CeilingToInt(x), ExportHelper.CeilingToInt(y), ExportHelper.CeilingToInt((double)sizeF.Width), ExportHelper.CeilingToInt((double)sizeF.Height));
				Rectangle rectangle = new Rectangle(label.atob().auwq.X, label.atob().auwq.Y, label.atob().auwq.Width, label.atob().auwq.Height);
				area.adce(ref rectangle);
				label.atob().auwq.X = rectangle.X;
				label.atob().auwq.Y = rectangle.Y;
				label.atob().auwq.Width = rectangle.Width;
				label.atob().auwq.Height = rectangle.Height;
				label.atob().akvv();
				x = label.atob().bebl.X;
				y = label.atob().bebl.Y;
			}
			RectangleF rectangleF = new RectangleF((float)x, (float)y, sizeF.Width, sizeF.Height);
			drawnAngle += sweep;
			startAngle -= sweep;
			// A zero-value label that spills above the top, or right of area.cdem, is moved to X =
			// centre + sqrt(r² - dy²), truncated. With r 100 and dy 60 that gives 80.
			if (ratio == 0.0)
			{
				if (rectangleF.Y < 0f)
				{
					area.adce(ref rectangleF);
					double dy = centerY - (double)rectangleF.Y - (double)rectangleF.Height;
					double dx = (int)Math.Sqrt(Math.Max(0, radius * radius - dy * dy));
					rectangleF.X = (float)(centerX + dx);
				}
				if (rectangleF.Right > area.cdem)
				{
					area.adce(ref rectangleF);
					double dy = (double)area.cdem - centerY - (double)rectangleF.Height;
					double dx = (int)Math.Sqrt(Math.Max(0, radius * radius - dy * dy));
					rectangleF.X = (float)(centerX + dx);
				}
			}
			label.atnf = rectangleF;
			label.atng = rectangleF;
		}
	}
}
