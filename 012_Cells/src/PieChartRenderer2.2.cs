/*
 * Lays out, draws and labels pie-chart slices as GDI+ paths. LayoutPieSlices and DrawPieSlices
 * each sum the absolute point values and walk the points with a running start angle. They build
 * one pie path per point and hand it to that point's frames. A later pass queues label entries
 * (5-element object arrays) and leader-line entries (7-element arrays) into lists the caller
 * supplies. DrawLabelEntries and DrawQueuedPaths unpack those arrays by position, so the layouts
 * written here and read there must stay in step; DrawLeaderLine routes each leader line according
 * to GetRectRegion.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal partial struct PieChartRenderer2
{
	/// <summary>
	/// The text part comes from the category DataPoint at index, or is empty past the end of
	/// categories, when ajdw is true; otherwise it uses the label's own format (empty when ajde is
	/// true) and ajdc. The value part formats node.GetOpacity, taking the node's own label and flag
	/// when linked, or the label's format and ajdx otherwise.
	/// </summary>
	private static string BuildLabelText(int index, ShapeNode3 node, DataLabel2 label, System.Collections.ArrayList categories, string seriesName)
	{
		string text;
		string text2;
		ChartArea chartArea = node.GetHost();
		bool useSourceFormat = label.ajdw();
		string format = ((!label.ajde()) ? label.ajdv() : string.Empty);
		if (useSourceFormat)
		{
			text = ((index < categories.Count) ? ((DataPoint)categories[index]).bcce() : string.Empty);
			bool flag = index < categories.Count && ((DataPoint)categories[index]).bccd();
			text2 = CellRenderer3.FormatValue(chartArea.adex(), chartArea.adcl().aaur[index], text, flag, chartArea.aded());
		}
		else
		{
			text = format;
			text2 = CellRenderer3.FormatValue(chartArea.adex(), chartArea.adcl().aaur[index], text, label.ajdc(), chartArea.aded());
		}
		bool linked = label.ajdw();
		string valueFormat = ((!label.ajde()) ? label.ajdv() : string.Empty);
		string text3 = ((!linked) ? CellRenderer3.FormatValue(chartArea.adex(), node.GetOpacity(), valueFormat, label.ajdx(), chartArea.aded()) : CellRenderer3.FormatValue(chartArea.adex(), node.GetOpacity(), node.GetLabel(), node.GetIsChecked(), chartArea.aded()));
		string separator = label.ajdl();
		// text is reused as the result, so it is cleared here after serving as the format input
		// above.
		text = string.Empty;
		// When ajdy returns non-null nothing is appended and the method returns an empty string.
		if (label.ajdy() == null)
		{
			if (label.ajdg())
			{
				text += seriesName;
			}
			if (label.ajdc())
			{
				// A separator goes in only when something precedes it. Series "S", text "A", value
				// "5" and separator ";" give "S;A;5"; with no series name the result is "A;5".
				if (text != string.Empty)
				{
					text += separator;
				}
				text += text2;
			}
			if (label.ajdf())
			{
				if (text != string.Empty)
				{
					text += separator;
				}
				text += text3;
			}
		}
		return text;
	}

	/// <summary>
	/// Runs three passes over the points with a shared geometry. The first builds and registers
	/// each slice's pie path, the second builds center-rim-arc wedges for the text frames, and the
	/// third computes label anchors and queues label and leader entries.
	/// </summary>
	private static void LayoutPieSlices(Canvas canvas, ChartArea chartArea, Rectangle bounds, Series series, System.Collections.ArrayList labelEntries, System.Collections.ArrayList leaderEntries)
	{
		// Series index, stored first in every label entry so DrawLabelEntries can find the series
		// again.
		int num = series.kpe();
		double num2 = 0.0;
		DataPointCollection points = series.knl();
		// Absolute values are summed, so a negative point adds its magnitude to the total.
		for (int i = 0; i < points.Count; i++)
		{
			num2 += Math.Abs(points[i].GetOpacity());
		}
		// With a zero total there is nothing to sweep, so a single label entry for point 0 with
		// fraction 0 is queued and no slices are built.
		if (num2 == 0.0 && points.Count > 0)
		{
			object[] value = new object[5]
			{
				num,
				0,
				0.0,
				points.aqjd(0).GetLineFormat().atnf,
				0.0
			};
			labelEntries.Add(value);
			return;
		}
		// This state is restored after the second pass, so antialiasing covers both slice passes.
		GraphicsState graphicsState = canvas.lpx();
		canvas.lpn(SmoothingMode.AntiAlias, true);
		// Two angle conventions run side by side. num3 is the GDI+ start angle, clockwise from the
		// positive x-axis, and num5 is the matching counterclockwise polar angle for PolarToPoint.
		// Each slice adds its sweep to num3 and subtracts it from num5.
		double num3 = series.koa() - 90f;
		double num4 = 0.0;
		double num5 = 90f - series.koa();
		GraphicsPath graphicsPath = new GraphicsPath();
		System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
		// The radius shrinks by kpu percent of itself. Width 200 with kpu 25 gives 100 / 1.25 =
		// 80.
		double num6 = (double)bounds.Width / 2.0 / (1f + series.kpu() / 100f);
		double num7 = (double)bounds.X + (double)bounds.Width / 2.0;
		double num8 = (double)bounds.Y + (double)bounds.Height / 2.0;
		PointF pointF = new PointF((float)num7, (float)num8);
		// The square pie rectangle is centered in bounds and has side 2 * radius.
		RectangleF rect = new RectangleF((float)(num7 - num6), (float)(num8 - num6), (float)(2.0 * num6), (float)(2.0 * num6));
		for (int j = 0; j < points.Count; j++)
		{
			ShapeNode3 node = points.aqjd(j);
			num4 = AngleSweep(points[j].GetOpacity(), num2);
			PointF pointF3 = new PointF((float)num7, (float)num8);
			// A positive GetWidth value means PlaceLabelAtSlice shifts the slice. The state saved
			// just before is restored after the path is built, which undoes the translation it
			// applies.
			if ((double)node.GetWidth() > 0.0)
			{
				GraphicsState graphicsState2 = canvas.lpx();
				// A zero sweep is passed as 0.01 degrees, so AddPie and GetPieBounds still get a
				// non-degenerate wedge.
				pointF3 = PlaceLabelAtSlice(node, rect, num3, (float)((num4 == 0.0) ? 0.01 : num4), num5);
				GraphicsPath graphicsPath2 = new GraphicsPath();
				graphicsPath2.AddPie(rect.X, rect.Y, rect.Width, rect.Height, (float)num3, (float)((num4 == 0.0) ? 0.01 : num4));
				// The same path object goes to the frame, the combined path and the per-slice
				// list. The list later reaches the leader-line visibility test, so these paths are
				// kept alive.
				node.GetFrame().asub(graphicsPath2);
				graphicsPath.AddPath(graphicsPath2, connect: false);
				arrayList.Add(graphicsPath2);
				canvas.lpn(graphicsState2);
			}
			else
			{
				GraphicsPath graphicsPath3 = new GraphicsPath();
				graphicsPath3.AddPie(rect.X, rect.Y, rect.Width, rect.Height, (float)num3, (float)((num4 == 0.0) ? 0.01 : num4));
				node.GetFrame().asub(graphicsPath3);
				graphicsPath.AddPath(graphicsPath3, connect: false);
				arrayList.Add(graphicsPath3);
				// Only unshifted slices get an extra black arc along the rim, and only when kox
				// exceeds 1. Its pen width comes from GetLabelScale.
				if (series.kox() > 1.0)
				{
					float width = GetLabelScale(series.kox());
					GraphicsPath graphicsPath4 = new GraphicsPath();
					graphicsPath4.AddArc(rect, (float)num3, (float)num4);
					OutlinePen outlinePen = new OutlinePen(Color.Black, width);
					canvas.lpn(outlinePen, graphicsPath4);
					outlinePen.Dispose();
					graphicsPath4.Dispose();
				}
			}
			// Bounds hold the slice center (shifted or not) with the radius as both width and
			// height. PosX and PosY hold the start and end angles in GDI+ degrees.
			node.SetBounds(new RectangleF(pointF3.X, pointF3.Y, (float)num6, (float)num6));
			node.SetPosX((float)num3);
			node.SetPosY((float)(num3 + num4));
			num3 += num4;
			num5 -= num4;
		}
		// The second pass restarts both angles from the series start.
		num3 = series.koa() - 90f;
		num4 = 0.0;
		PointF pointF4 = PointF.Empty;
		PointF pointF5 = PointF.Empty;
		num5 = 90f - series.koa();
		bool flag = false;
		for (int k = 0; k < points.Count; k++)
		{
			ShapeNode3 node2 = points.aqjd(k);
			num4 = AngleSweep(points[k].GetOpacity(), num2);
			// Only the first slice computes its starting rim point. Every later slice reuses the
			// previous end point (pointF4 = pointF5), so adjacent wedges share exact edge points.
			if (k == 0)
			{
				pointF4 = PolarToPoint(num7, num8, num5, num6);
			}
			pointF5 = PolarToPoint(num7, num8, num5 - num4, num6);
			GraphicsState graphicsState3 = null;
			if ((double)node2.GetWidth() > 0.0)
			{
				// The state is saved before PlaceLabelAtSlice translates drawing, and it is
				// restored further down for the same slices.
				graphicsState3 = canvas.lpx();
				PlaceLabelAtSlice(node2, rect, num3, (float)((num4 == 0.0) ? 0.01 : num4), num5);
			}
			if (num4 == 0.0)
			{
				// This is 0.01 as a float widened to double, matching the 0.01 used in the first
				// pass.
				num4 = 0.0099999997764825821;
			}
			GraphicsPath graphicsPath5 = new GraphicsPath();
			// When one point holds the whole total, its sweep is 360 degrees and the arc's start
			// and end coincide, so the full ellipse is added instead.
			if (num4 == 360.0)
			{
				graphicsPath5.AddLine(pointF, pointF4);
				graphicsPath5.AddEllipse(rect);
				graphicsPath5.AddLine(pointF5, pointF);
			}
			else
			{
				graphicsPath5.AddLine(pointF, pointF4);
				graphicsPath5.AddArc(rect, (float)num3, (float)num4);
				graphicsPath5.AddLine(pointF5, pointF);
			}
			node2.GetTextFrame().cbll(graphicsPath5);
			// flag limits this 1x1 dot at the pie center to the first unshifted point whose text
			// frame reports aedl. It is filled with that frame's aedi color.
			if (!flag && node2.GetTextFrame().aedl() && (double)node2.GetWidth() <= 0.0)
			{
				SolidBrush brush = new SolidBrush(node2.GetTextFrame().aedi());
				canvas.lpn(brush, pointF.X - 0.5f, pointF.Y - 0.5f, 1f, 1f, 0f, 360f);
				brush.Dispose();
				flag = true;
			}
			if ((double)node2.GetWidth() > 0.0)
			{
				canvas.lpn(graphicsState3);
			}
			num3 += num4;
			num5 -= num4;
			pointF4 = pointF5;
		}
		canvas.lpn(graphicsState);
		// The third pass walks the polar angle only, starting at 90 - koa and decreasing by each
		// sweep.
		num3 = 90f - series.koa();
		num4 = 0.0;
		// Leader elbow length is the radius scaled by DistanceScale.
		float num9 = (float)(num6 * (double)DistanceScale);
		// These bounds of all slice paths are passed to DrawLeaderLine as plotBounds, whose center
		// decides which way the anchor is nudged.
		RectangleF rectangleF = ImageTextHelper.GetPathBounds(graphicsPath);
		for (int l = 0; l < points.Count; l++)
		{
			ShapeNode3 node3 = points.aqjd(l);
			DataLabel2 label = node3.GetLineFormat();
			num4 = AngleSweep(node3.GetOpacity(), num2);
			if (!IsRenderable(node3) && label.atoc())
			{
				double num10 = ((num2 == 0.0) ? 0.0 : (node3.GetOpacity() / num2));
				// Mid-slice angle in radians. A slice from polar 90 with sweep 90 has its mid at
				// 45 degrees, about 0.785.
				double num11 = (num3 - num4 / 2.0) * (Math.PI * 2.0) / 360.0 % (Math.PI * 2.0);
				double num12 = node3.GetWidth() / 100f;
				// The anchor sits (1 + GetWidth/100) radii out. With radius 80 and width 10 that
				// is 88 pixels from the center.
				double num13 = (1.0 + num12) * num6 * Math.Cos(num11);
				double num14 = (1.0 + num12) * num6 * Math.Sin(num11);
				RectangleF atnf = label.atnf;
				// adce adjusts a copy of atnf, and that copy goes into both queued entries.
				chartArea.adce(ref atnf);
				// Label entry layout is series index, point index, value fraction, label
				// rectangle, 0.0, matching the casts in DrawLabelEntries.
				object[] value2 = new object[5]
				{
					num,
					l,
					num10,
					atnf,
					0.0
				};
				labelEntries.Add(value2);
				label.atnq = new PointF((float)(num7 + num13), (float)(num8 - num14));
				label.atnw = new PointF((float)(num7 + num13), (float)(num8 - num14));
				// A leader is queued only when koh is set and both atnr and atns are non-empty.
				if (series.koh() && !label.atnr.IsEmpty && !label.atns.IsEmpty)
				{
					// Leader entry layout is label, slice bounds, slice paths, line style, label
					// rectangle, anchor, elbow length, matching DrawQueuedPaths.
					object[] value3 = new object[7] { label, rectangleF, arrayList, series.koj(), atnf, label.atnq, num9 };
					leaderEntries.Add(value3);
				}
			}
			num3 -= num4;
		}
	}

	/// <summary>
	/// Maps a line width above 1 to an arc pen width. The excess over 1 is capped at 1 and scaled
	/// to e = excess * 100, giving 1 + e - 3 when e &lt; 5 and 1 + e - (round(e/2) + 1) otherwise.
	/// For example 1.5 gives 1 + 50 - 26 = 25, and 3 caps at 1 + 100 - 51 = 50.
	/// </summary>
	private static float GetLabelScale(double lineWidth)
	{
		double num = 1.0;
		double num2 = lineWidth - 1.0;
		if (num2 > 0.0)
		{
			if (num2 > 1.0)
			{
				num2 = 1.0;
			}
			double num3 = num2 * 100.0;
			int num4 = (int)(num3 / 2.0 + 0.5) + 1;
			num = ((!(num3 < 5.0)) ? (num + num3 - (double)num4) : (num + num3 - 3.0));
		}
		// A negative result becomes 0.5 and one between 0 and 1 becomes 1. For example 1.02 gives
		// e = 2, then 0, then 1.
		if (num < 0.0)
		{
			num = 0.5;
		}
		else if (num < 1.0)
		{
			num = 1.0;
		}
		return (float)num;
	}

	/// <summary>
	/// Each entry must be a label entry: int series index, int point index, double fraction,
	/// RectangleF and double, in that order. These values are passed unchanged to DrawLabel.
	/// </summary>
	internal static void DrawLabelEntries(Canvas canvas, ChartArea chartArea, System.Collections.ArrayList entries)
	{
		for (int i = 0; i < entries.Count; i++)
		{
			object[] obj = (object[])entries[i];
			int num = (int)obj[0];
			int num2 = (int)obj[1];
			double num3 = (double)obj[2];
			RectangleF rect = (RectangleF)obj[3];
			double num4 = (double)obj[4];
			chartArea.addj().aeyn(num).knl()
				.aqjd(num2);
			DrawLabel(canvas, chartArea, num, num2, num3, rect, num4);
		}
	}

	/// <summary>
	/// Draws all queued entries under one antialiased state, restored at the end.
	/// </summary>
	internal static void DrawQueuedPaths(Canvas canvas, ChartArea chartArea, System.Collections.ArrayList entries)
	{
		GraphicsState graphicsState = canvas.lpx();
		canvas.lpn(SmoothingMode.AntiAlias, true);
		for (int i = 0; i < entries.Count; i++)
		{
			object[] obj = (object[])entries[i];
			// A two-element entry holding a path and a line style is drawn with a pen that the
			// style builds for that path. Any other entry is read as a 7-element leader entry.
			if (obj[0] is GraphicsPath)
			{
				GraphicsPath graphicsPath = (GraphicsPath)obj[0];
				OutlinePen pen = ((ChartLineStyle)obj[1]).cblm(graphicsPath);
				canvas.lpn(pen, graphicsPath);
				continue;
			}
			DataLabel2 label = (DataLabel2)obj[0];
			RectangleF rect = (RectangleF)obj[1];
			System.Collections.ArrayList arrayList = (System.Collections.ArrayList)obj[2];
			ChartLineStyle lineStyle = (ChartLineStyle)obj[3];
			RectangleF rectangleF = (RectangleF)obj[4];
			PointF p = (PointF)obj[5];
			float num = (float)obj[6];
			DrawLeaderLine(canvas, label, rect, arrayList, lineStyle, rectangleF, p, num);
		}
		canvas.lpn(graphicsState);
	}

	/// <summary>
	/// Draws one leader line from the label box to the anchor. It tries routes in a fixed order for
	/// the anchor's region relative to the box and draws only when ChartGeometry.IsLinePathVisible
	/// accepts the route, using the pen it leaves at index 0 of the list.
	/// </summary>
	private static void DrawLeaderLine(Canvas canvas, DataLabel2 label, RectangleF plotBounds, System.Collections.ArrayList slicePaths, ChartLineStyle lineStyle, RectangleF labelBounds, PointF anchor, float leaderLength)
	{
		PointF pointF = new PointF(plotBounds.X + plotBounds.Width / 2f, plotBounds.Y + plotBounds.Height / 2f);
		System.Collections.ArrayList arrayList = default(System.Collections.ArrayList);
		System.Collections.ArrayList points = default(System.Collections.ArrayList);
		// The copy is pushed 1 pixel away from the plot center on each axis. The visibility test
		// gets this nudged point, while the drawn line ends at the anchor itself.
		PointF pointF2 = ExportHelper.ClonePoint(anchor);
		if ((double)anchor.X < (double)pointF.X)
		{
			pointF2.X -= 1f;
		}
		else
		{
			pointF2.X += 1f;
		}
		if ((double)anchor.Y < (double)pointF.Y)
		{
			pointF2.Y -= 1f;
		}
		else
		{
			pointF2.Y += 1f;
		}
		// Attachment points: left and right edges at one third of the height, and top and bottom
		// edges at one third of the width.
		PointF pointF3 = new PointF(labelBounds.Left, labelBounds.Top + labelBounds.Height / 3f);
		PointF pointF4 = new PointF(labelBounds.Left + labelBounds.Width / 3f, labelBounds.Top);
		PointF pointF5 = new PointF(labelBounds.Right, labelBounds.Top + labelBounds.Height / 3f);
		PointF pointF6 = new PointF(labelBounds.Left + labelBounds.Width / 3f, labelBounds.Bottom);
		// When this flag is false, the straight fallback routes and the vertical routes are pulled
		// in by InitialDepth.
		bool flag = label.atob().auwx().aedl();
		GraphicsPath graphicsPath = default(GraphicsPath);
		GraphicsPath graphicsPath2 = default(GraphicsPath);
		GraphicsPath graphicsPath3 = default(GraphicsPath);
		GraphicsPath graphicsPath4 = default(GraphicsPath);
		GraphicsPath graphicsPath5 = default(GraphicsPath);
		GraphicsPath graphicsPath6 = default(GraphicsPath);
		GraphicsPath graphicsPath7 = default(GraphicsPath);
		GraphicsPath graphicsPath8 = default(GraphicsPath);
		GraphicsPath graphicsPath9 = default(GraphicsPath);
		GraphicsPath graphicsPath10 = default(GraphicsPath);
		GraphicsPath graphicsPath11 = default(GraphicsPath);
		GraphicsPath graphicsPath12 = default(GraphicsPath);
		GraphicsPath graphicsPath13 = default(GraphicsPath);
		GraphicsPath graphicsPath14 = default(GraphicsPath);
		// Region 0, an anchor inside the box, matches no case and draws nothing.
		int num = GetRectRegion(anchor, labelBounds);
		PointF item = PointF.Empty;
		PointF empty = PointF.Empty;
		arrayList = new System.Collections.ArrayList();
		points = new System.Collections.ArrayList();
		switch (num)
		{
		// Anchor to the right: go out horizontally from the right edge, then to the anchor. The
		// elbow must not pass the anchor.
		case 1:
			item = new PointF(pointF5.X + leaderLength, pointF5.Y);
			points.Clear();
			points.Add(pointF5);
			points.Add(item);
			points.Add(pointF2);
			if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList) && (double)item.X <= (double)anchor.X)
			{
				graphicsPath = new GraphicsPath();
				graphicsPath.AddLine(pointF5, item);
				graphicsPath.AddLine(item, anchor);
				canvas.lpn((OutlinePen)arrayList[0], graphicsPath);
				graphicsPath.Dispose();
			}
			break;
		// Below-right: try the right-edge elbow first, then a vertical elbow down from the bottom
		// edge.
		case 2:
			item = new PointF(pointF5.X + leaderLength, pointF5.Y);
			points.Clear();
			points.Add(pointF5);
			points.Add(item);
			points.Add(pointF2);
			if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList) && (double)item.X <= (double)anchor.X)
			{
				graphicsPath2 = new GraphicsPath();
				graphicsPath2.AddLine(pointF5, item);
				graphicsPath2.AddLine(item, anchor);
				canvas.lpn((OutlinePen)arrayList[0], graphicsPath2);
				graphicsPath2.Dispose();
				break;
			}
			item = new PointF(pointF6.X, pointF6.Y + leaderLength);
			points.Clear();
			points.Add(pointF6);
			points.Add(item);
			points.Add(pointF2);
			if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList) && (double)item.Y <= (double)anchor.Y)
			{
				graphicsPath3 = new GraphicsPath();
				graphicsPath3.AddLine(pointF6, item);
				graphicsPath3.AddLine(item, anchor);
				canvas.lpn((OutlinePen)arrayList[0], graphicsPath3);
				graphicsPath3.Dispose();
			}
			else if (!flag && (double)pointF5.X - (double)InitialDepth <= (double)anchor.X)
			{
				empty = new PointF(pointF5.X - (float)InitialDepth, pointF4.Y + leaderLength);
				points.Clear();
				points.Add(pointF2);
				points.Add(empty);
				if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList))
				{
					graphicsPath4 = new GraphicsPath();
					graphicsPath4.AddLine(anchor, empty);
					canvas.lpn((OutlinePen)arrayList[0], graphicsPath4);
					graphicsPath4.Dispose();
				}
			}
			break;
		// Straight below: a vertical line from the anchor up to the bottom edge's height, stopping
		// InitialDepth short when the flag is false.
		case 3:
			empty = new PointF(pointF2.X, pointF6.Y);
			points.Clear();
			points.Add(pointF2);
			points.Add(empty);
			if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList))
			{
				graphicsPath5 = new GraphicsPath();
				empty = new PointF(anchor.X, pointF6.Y);
				if (!flag)
				{
					empty.Y -= InitialDepth;
				}
				graphicsPath5.AddLine(anchor, empty);
				canvas.lpn((OutlinePen)arrayList[0], graphicsPath5);
				graphicsPath5.Dispose();
			}
			break;
		// Below-left mirrors the below-right case using the left edge, with the elbow not allowed
		// to pass left of the anchor.
		case 4:
			item = new PointF(pointF3.X - leaderLength, pointF3.Y);
			points.Clear();
			points.Add(pointF3);
			points.Add(item);
			points.Add(pointF2);
			if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList) && (double)item.X >= (double)anchor.X)
			{
				graphicsPath6 = new GraphicsPath();
				graphicsPath6.AddLine(pointF3, item);
				graphicsPath6.AddLine(item, anchor);
				canvas.lpn((OutlinePen)arrayList[0], graphicsPath6);
				graphicsPath6.Dispose();
				break;
			}
			item = new PointF(pointF6.X, pointF6.Y + leaderLength);
			points.Clear();
			points.Add(pointF6);
			points.Add(item);
			points.Add(pointF2);
			if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList) && (double)item.Y <= (double)anchor.Y)
			{
				graphicsPath7 = new GraphicsPath();
				graphicsPath7.AddLine(pointF6, item);
				graphicsPath7.AddLine(item, anchor);
				canvas.lpn((OutlinePen)arrayList[0], graphicsPath7);
				graphicsPath7.Dispose();
			}
			else if (!flag && (double)pointF3.X + (double)InitialDepth >= (double)anchor.X)
			{
				empty = new PointF(pointF3.X + (float)InitialDepth, pointF4.Y + leaderLength);
				points.Clear();
				points.Add(pointF2);
				points.Add(empty);
				if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList))
				{
					graphicsPath8 = new GraphicsPath();
					graphicsPath8.AddLine(anchor, empty);
					canvas.lpn((OutlinePen)arrayList[0], graphicsPath8);
					graphicsPath8.Dispose();
				}
			}
			break;
		// Straight left: a single elbow from the left edge.
		case 5:
			item = new PointF(pointF3.X - leaderLength, pointF3.Y);
			points.Clear();
			points.Add(pointF3);
			points.Add(item);
			points.Add(pointF2);
			if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList) && (double)item.X >= (double)anchor.X)
			{
				graphicsPath9 = new GraphicsPath();
				graphicsPath9.AddLine(pointF3, item);
				graphicsPath9.AddLine(item, anchor);
				canvas.lpn((OutlinePen)arrayList[0], graphicsPath9);
				graphicsPath9.Dispose();
			}
			break;
		// Above-left: try the left-edge elbow, then a vertical elbow up from the top edge, then
		// the straight fallback.
		case 6:
			item = new PointF(pointF3.X - leaderLength, pointF3.Y);
			points.Clear();
			points.Add(pointF3);
			points.Add(item);
			points.Add(pointF2);
			if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList) && (double)item.X >= (double)anchor.X)
			{
				graphicsPath10 = new GraphicsPath();
				graphicsPath10.AddLine(pointF3, item);
				graphicsPath10.AddLine(item, anchor);
				canvas.lpn((OutlinePen)arrayList[0], graphicsPath10);
				graphicsPath10.Dispose();
				break;
			}
			item = new PointF(pointF4.X, pointF4.Y - leaderLength);
			points.Clear();
			points.Add(pointF4);
			points.Add(item);
			points.Add(pointF2);
			if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList) && (double)item.Y >= (double)anchor.Y)
			{
				graphicsPath11 = new GraphicsPath();
				graphicsPath11.AddLine(pointF4, item);
				graphicsPath11.AddLine(item, anchor);
				canvas.lpn((OutlinePen)arrayList[0], graphicsPath11);
				graphicsPath11.Dispose();
			}
			else if (!flag && (double)pointF3.X + (double)InitialDepth >= (double)anchor.X)
			{
				empty = new PointF(pointF3.X + (float)InitialDepth, pointF6.Y - leaderLength);
				points.Clear();
				points.Add(pointF2);
				points.Add(empty);
				if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList))
				{
					graphicsPath12 = new GraphicsPath();
					graphicsPath12.AddLine(anchor, empty);
					canvas.lpn((OutlinePen)arrayList[0], graphicsPath12);
					graphicsPath12.Dispose();
				}
			}
			break;
		// Straight above: a vertical line down to the top edge's height, stopping InitialDepth
		// short when the flag is false.
		case 7:
			empty = new PointF(pointF2.X, pointF4.Y);
			points.Clear();
			points.Add(pointF2);
			points.Add(empty);
			if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList))
			{
				graphicsPath13 = new GraphicsPath();
				empty = new PointF(anchor.X, pointF4.Y);
				if (!flag)
				{
					empty.Y += InitialDepth;
				}
				graphicsPath13.AddLine(anchor, empty);
				canvas.lpn((OutlinePen)arrayList[0], graphicsPath13);
				graphicsPath13.Dispose();
			}
			break;
		// Above-right: try the right-edge elbow, then the top-edge elbow, then the straight
		// fallback.
		case 8:
			item = new PointF(pointF5.X + leaderLength, pointF5.Y);
			points.Clear();
			points.Add(pointF5);
			points.Add(item);
			points.Add(pointF2);
			if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList) && (double)item.X <= (double)anchor.X)
			{
				graphicsPath14 = new GraphicsPath();
				graphicsPath14.AddLine(pointF5, item);
				graphicsPath14.AddLine(item, anchor);
				canvas.lpn((OutlinePen)arrayList[0], graphicsPath14);
				graphicsPath14.Dispose();
				break;
			}
			item = new PointF(pointF4.X, pointF4.Y - leaderLength);
			points.Clear();
			points.Add(pointF4);
			points.Add(item);
			points.Add(pointF2);
			if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList) && (double)item.Y >= (double)anchor.Y)
			{
				GraphicsPath graphicsPath15 = new GraphicsPath();
				graphicsPath15.AddLine(pointF4, item);
				graphicsPath15.AddLine(item, anchor);
				canvas.lpn((OutlinePen)arrayList[0], graphicsPath15);
				graphicsPath15.Dispose();
				break;
			}
			if (!flag && (double)pointF5.X - (double)InitialDepth <= (double)anchor.X)
			{
				empty = new PointF(pointF5.X - (float)InitialDepth, pointF6.Y - leaderLength);
				points.Clear();
				points.Add(pointF2);
				points.Add(empty);
				if (ChartGeometry.IsLinePathVisible(canvas, points, lineStyle, slicePaths, arrayList))
				{
					GraphicsPath graphicsPath16 = new GraphicsPath();
					graphicsPath16.AddLine(anchor, empty);
					canvas.lpn((OutlinePen)arrayList[0], graphicsPath16);
					graphicsPath16.Dispose();
				}
			}
			break;
		}
		// The pen left by the visibility test is disposed here, whichever route was drawn or when
		// none was.
		if (arrayList.Count > 0 && arrayList[0] != null)
		{
			((OutlinePen)arrayList[0]).Dispose();
		}
	}

	/// <summary>
	/// Returns 1 right, 2 right-below, 3 below, 4 left-below, 5 left, 6 left-above, 7 above, 8
	/// right-above, 0 inside, in screen coordinates where Y grows downward. A point exactly on an
	/// edge counts as within that edge's band, so (rect.Right, mid-height) gives 0.
	/// </summary>
	private static int GetRectRegion(PointF point, RectangleF rect)
	{
		int result = 0;
		if ((double)rect.Right < (double)point.X)
		{
			if ((double)rect.Bottom < (double)point.Y)
			{
				result = 2;
			}
			else if ((double)rect.Top > (double)point.Y)
			{
				result = 8;
			}
			else
			{
				result = 1;
			}
		}
		else if ((double)rect.Left > (double)point.X)
		{
			if ((double)rect.Bottom < (double)point.Y)
			{
				result = 4;
			}
			else if ((double)rect.Top > (double)point.Y)
			{
				result = 6;
			}
			else
			{
				result = 5;
			}
		}
		else if ((double)rect.Bottom < (double)point.Y)
		{
			result = 3;
		}
		else if ((double)rect.Top > (double)point.Y)
		{
			result = 7;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Angle is in degrees counterclockwise. Y is subtracted because screen Y grows downward, so
	/// center (100,100), angle 90, radius 10 gives (100, 90).
	/// </summary>
	private static PointF PolarToPoint(double centerX, double centerY, double angle, double radius)
	{
		double num = angle * (Math.PI * 2.0) / 360.0 % (Math.PI * 2.0);
		double num2 = radius * Math.Cos(num);
		double num3 = radius * Math.Sin(num);
		num2 = centerX + num2;
		num3 = centerY - num3;
		return new PointF((float)num2, (float)num3);
	}

	/// <summary>
	/// Shifts a slice outward by GetWidth percent of the radius along its mid-angle. The percentage
	/// is walked toward 0 in steps of 1 until the shifted slice's bounds fit inside (0, 0, cdem,
	/// cden). The final offset is applied as a translation through chartArea.rnj(), and the shifted
	/// center is returned.
	/// </summary>
	private static PointF PlaceLabelAtSlice(ShapeNode3 node, RectangleF pieBounds, double startAngle, double sweepAngle, double polarAngle)
	{
		ChartArea chartArea = node.GetHost();
		Rectangle rect = new Rectangle(0, 0, chartArea.cdem, chartArea.cden);
		float num = node.GetWidth();
		double num2 = pieBounds.X + pieBounds.Width / 2.0;
		double num3 = pieBounds.Y + pieBounds.Height / 2.0;
		double num4 = (double)pieBounds.Width / 2.0;
		double num5 = num4 * (double)num / 100.0;
		// Radius 80 and width 10 give an offset of 8. A mid-angle of 45 degrees puts the point at
		// (cx + 5.66, cy - 5.66).
		PointF pointF = PolarToPoint(num2, num3, polarAngle - sweepAngle / 2.0, num5);
		// The pie rectangle is re-centered on the shifted point before GetPieBounds measures the
		// wedge.
		RectangleF rectangleF = GetPieBounds(new RectangleF((float)((double)pointF.X - num4), (float)((double)pointF.Y - num4), pieBounds.Width, pieBounds.Height), startAngle, sweepAngle);
		if (num > 0f)
		{
			while (!ExportHelper.IsRectInside(rectangleF, rect) && num > 0f)
			{
				num -= 1f;
				num5 = num4 * (double)num / 100.0;
				pointF = PolarToPoint(num2, num3, polarAngle - sweepAngle / 2.0, num5);
				rectangleF = GetPieBounds(new RectangleF((float)((double)pointF.X - num4), (float)((double)pointF.Y - num4), pieBounds.Width, pieBounds.Height), startAngle, sweepAngle);
			}
		}
		// Negative percentages are raised toward 0 in the same way until the slice fits.
		while (!ExportHelper.IsRectInside(rectangleF, rect) && num < 0f)
		{
			num += 1f;
			num5 = num4 * (double)num / 100.0;
			pointF = PolarToPoint(num2, num3, polarAngle - sweepAngle / 2.0, num5);
			rectangleF = GetPieBounds(new RectangleF((float)((double)pointF.X - num4), (float)((double)pointF.Y - num4), pieBounds.Width, pieBounds.Height), startAngle, sweepAngle);
		}
		// The translation is the shift from the pie center, so callers save canvas state before
		// the call and restore it afterwards.
		Matrix matrix = new Matrix();
		float x = (float)((double)pointF.X - num2);
		float y = (float)((double)pointF.Y - num3);
		x = ExportHelper.PassThroughFloat(x);
		y = ExportHelper.PassThroughFloat(y);
		matrix.Translate(x, y);
		chartArea.rnj().lpn(matrix);
		matrix.Dispose();
		return pointF;
	}

	/// <summary>
	/// A simpler pass that builds each slice path, already shifted by GetWidth percent with no
	/// fitting against the chart area. The same path goes to both frames, and the same label and
	/// leader entries as LayoutPieSlices are queued.
	/// </summary>
	private static void DrawPieSlices(Canvas canvas, ChartArea chartArea, Rectangle bounds, Series series, System.Collections.ArrayList labelEntries, System.Collections.ArrayList leaderEntries)
	{
		chartArea.addj();
		int num = series.kpe();
		double num2 = 0.0;
		DataPointCollection points = series.knl();
		for (int i = 0; i < points.Count; i++)
		{
			num2 += Math.Abs(points[i].GetOpacity());
		}
		// A zero total returns without queuing anything, unlike the layout pass.
		if (num2 == 0.0)
		{
			return;
		}
		double num3 = (double)bounds.X + (double)bounds.Width / 2.0;
		double num4 = (double)bounds.Y + (double)bounds.Height / 2.0;
		GraphicsState graphicsState = canvas.lpx();
		canvas.lpn(SmoothingMode.AntiAlias, true);
		GraphicsPath graphicsPath = new GraphicsPath();
		System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
		double num5 = series.koa() - 90f;
		double num6 = 90f - series.koa();
		double num7 = (double)bounds.Width / 2.0 / (1f + series.kpu() / 100f);
		for (int j = 0; j < points.Count; j++)
		{
			points.aqjd(j).GetLineFormat();
			double num8 = AngleSweep(points[j].GetOpacity(), num2);
			// Mid-slice polar angle in radians, used to shift the slice's rectangle.
			double num9 = (num6 - num8 / 2.0) * (Math.PI * 2.0) / 360.0 % (Math.PI * 2.0);
			ShapeNode3 node = points.aqjd(j);
			double num10 = node.GetWidth() / 100f;
			double num11 = num7 * num10;
			double num12 = num11 * Math.Cos(num9);
			double num13 = num11 * Math.Sin(num9);
			double num14 = num3 + num12;
			double num15 = num4 - num13;
			// The shifted rectangle is truncated to integer pixels.
			Rectangle rect = new Rectangle((int)(num14 - num7), (int)(num15 - num7), (int)(2.0 * num7), (int)(2.0 * num7));
			// A zero sweep becomes 0.001 degrees so AddPie gets a non-degenerate wedge.
			if (num8 == 0.0)
			{
				num8 = 0.001;
			}
			GraphicsPath graphicsPath2 = new GraphicsPath();
			graphicsPath2.AddPie(rect, (float)num5, (float)num8);
			graphicsPath.AddPath(graphicsPath2, connect: false);
			arrayList.Add(graphicsPath2);
			node.GetFrame().asub(graphicsPath2);
			node.GetTextFrame().cbll(graphicsPath2);
			node.SetBounds(new RectangleF((float)num14, (float)num15, (float)num7, (float)num7));
			node.SetPosX((float)num5);
			node.SetPosY((float)(num5 + num8));
			num5 += num8;
			num6 -= num8;
		}
		canvas.lpn(graphicsState);
		num5 = 90f - series.koa();
		RectangleF rect2 = ImageTextHelper.GetPathBounds(graphicsPath);
		for (int k = 0; k < points.Count; k++)
		{
			ShapeNode3 node2 = points.aqjd(k);
			DataLabel2 label = node2.GetLineFormat();
			if (!IsRenderable(node2))
			{
				double num16 = ((num2 == 0.0) ? 0.0 : (node2.GetOpacity() / num2));
				double num17 = AngleSweep(points[k].GetOpacity(), num2);
				// The modulo is applied in degrees before converting to radians, and the result is
				// stored in atnt.
				double num18 = (num5 - num17 / 2.0) % 360.0 * (Math.PI * 2.0) / 360.0;
				label.atnt = num18;
				double num19 = node2.GetWidth() / 100f;
				double num20 = (1.0 + num19) * num7 * Math.Cos(num18);
				double num21 = (1.0 + num19) * num7 * Math.Sin(num18);
				double num22 = num3 + num20;
				double num23 = num4 - num21;
				RectangleF atnf = label.atnf;
				chartArea.adce(ref atnf);
				object[] value = new object[5]
				{
					num,
					k,
					num16,
					atnf,
					0.0
				};
				labelEntries.Add(value);
				label.atnq = new PointF((float)num22, (float)num23);
				label.atnw = new PointF((float)num22, (float)num23);
				// Elbow length for this label's leader entry, computed as in the layout pass.
				float num24 = (float)(num7 * (double)DistanceScale);
				if (series.koh() && !label.atnr.IsEmpty && !label.atns.IsEmpty)
				{
					object[] value2 = new object[7] { label, rect2, arrayList, series.koj(), atnf, label.atnq, num24 };
					leaderEntries.Add(value2);
				}
				num5 -= num17;
			}
		}
	}
}
