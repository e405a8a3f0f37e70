/*
 * Lays out two kinds of circular chart and records where their data labels and leader lines go.
 * LayoutPieChart splits one series into a main pie and a secondary stacked bar beside it. Index 0
 * of the main pie holds an extra slice that stands for the whole secondary group.
 * CollectOverlapIndices builds one concentric ring of slices per series, separates crowded outside
 * labels on the outermost ring, and then collects the final label rectangles and leader paths.
 * Both methods save the canvas graphics state, turn on anti-aliasing while building geometry, and
 * restore the state afterwards. Each label entry is an object[5] holding series index, point
 * index, percent, rectangle and a value.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal partial struct PieChartRenderer2
{
	private static void LayoutPieChart(Canvas canvas, ChartArea chartArea, Rectangle bounds, Series series, ArrayList labelEntries, ArrayList leaderPaths)
	{
		// These three values set the horizontal layout: the pie diameter 2*pieRadius, then the
		// gap, then a bar barWidth wide. Any width left over is split into equal margins on both
		// sides. For example, width 400 with radius 100, gap 50 and bar 40 gives margin 110, so
		// centerX is X+155 and barX is Right-95.
		int pieRadius = chartArea.adem();
		int barWidth = chartArea.aden();
		int gap = chartArea.adep();
		ShapeNode3 mainNode = series.kmj();
		int margin = bounds.Width - (2 * pieRadius + gap + barWidth);
		int centerX = bounds.X + margin / 2 + pieRadius;
		int centerY = bounds.Y + bounds.Height / 2;
		int barX = bounds.Right - margin / 2 - barWidth;
		int barCenterY = centerY;
		// The result of addj is not kept here; addj is called again for every label measurement.
		chartArea.addj();
		int seriesIndex = series.kpe();
		DataPointCollection points = series.knl();
		int count = points.Count;
		DoubleList mainValues = new DoubleList(16);
		DoubleList secondaryValues = new DoubleList(16);
		ArrayList mainNodes = new ArrayList();
		ArrayList secondaryNodes = new ArrayList();
		double mainTotal = 0.0;
		double secondaryTotal = 0.0;
		double total = 0.0;
		// total is the sum of the absolute values of all points. It is the denominator for the
		// Percent split and for every label percent.
		for (int index = 0; index < count; index++)
		{
			total += Math.Abs(points[index].GetOpacity());
		}
		// Each mode decides which points move to the secondary bar. A moved point has IsSelected2
		// set on its node, and its absolute value goes into secondaryTotal. Every other point goes
		// into the main lists and mainTotal.
		if (series.kpv() == CollapseMode.Values)
		{
			for (int index2 = 0; index2 < count; index2++)
			{
				int custom;
				// The inner loop stops early on a match. With no match, custom ends equal to the
				// array length, and the test below uses that to keep the point in the main pie. A
				// null or empty kpx array keeps every point in the main pie.
				for (custom = 0; series.kpx() != null && custom < series.kpx().Length; custom++)
				{
					if (index2 == series.kpx()[custom])
					{
						points.aqjd(index2).IsSelected2 = true;
						secondaryNodes.Add(points[index2]);
						secondaryValues.Add(Math.Abs(points[index2].GetOpacity()));
						secondaryTotal += Math.Abs(points[index2].GetOpacity());
						break;
					}
				}
				if (series.kpx() == null || series.kpx().Length == 0 || custom == series.kpx().Length)
				{
					mainNodes.Add(points[index2]);
					mainValues.Add(Math.Abs(points[index2].GetOpacity()));
					mainTotal += Math.Abs(points[index2].GetOpacity());
				}
			}
		}
		else if (series.kpv() == CollapseMode.Percent)
		{
			for (int index3 = 0; index3 < count; index3++)
			{
				// The point's share of total, in percent, is compared with kpw. For example, total
				// 200 and value 10 give 5, so with kpw 10 the point moves to the bar.
				if (points[index3].GetOpacity() / total * 100.0 >= series.kpw())
				{
					mainNodes.Add(points[index3]);
					mainValues.Add(Math.Abs(points[index3].GetOpacity()));
					mainTotal += Math.Abs(points[index3].GetOpacity());
				}
				else
				{
					points.aqjd(index3).IsSelected2 = true;
					secondaryNodes.Add(points[index3]);
					secondaryValues.Add(Math.Abs(points[index3].GetOpacity()));
					secondaryTotal += Math.Abs(points[index3].GetOpacity());
				}
			}
		}
		else if (series.kpv() == CollapseMode.Value)
		{
			for (int index4 = 0; index4 < count; index4++)
			{
				// Here the value itself, not its share, is compared with kpw.
				if (points[index4].GetOpacity() >= series.kpw())
				{
					mainNodes.Add(points[index4]);
					mainValues.Add(Math.Abs(points[index4].GetOpacity()));
					mainTotal += Math.Abs(points[index4].GetOpacity());
				}
				else
				{
					points.aqjd(index4).IsSelected2 = true;
					secondaryNodes.Add(points[index4]);
					secondaryValues.Add(Math.Abs(points[index4].GetOpacity()));
					secondaryTotal += Math.Abs(points[index4].GetOpacity());
				}
			}
		}
		else
		{
			// These modes move the last secondaryCount points. IndexNo uses kpw truncated to an
			// int and capped at count. Any other mode uses a third of the points rounded up: 7
			// points give 3, so indices 4 to 6 go to the bar.
			int secondaryCount;
			if (series.kpv() == CollapseMode.IndexNo)
			{
				secondaryCount = (int)series.kpw();
				if (secondaryCount > count)
				{
					secondaryCount = count;
				}
			}
			else
			{
				secondaryCount = ExportHelper.CeilingToInt(count / 3f);
			}
			for (int index5 = 0; index5 < count; index5++)
			{
				if (index5 < count - secondaryCount)
				{
					mainNodes.Add(points[index5]);
					mainValues.Add(Math.Abs(points[index5].GetOpacity()));
					mainTotal += Math.Abs(points[index5].GetOpacity());
				}
				else
				{
					points.aqjd(index5).IsSelected2 = true;
					secondaryNodes.Add(points[index5]);
					secondaryValues.Add(Math.Abs(points[index5].GetOpacity()));
					secondaryTotal += Math.Abs(points[index5].GetOpacity());
				}
			}
		}
		// Index 0 of the main lists is reserved for the aggregate slice, held by mainNode. Its
		// value is 0 when nothing moved, so the slice passes skip it. Otherwise its value is
		// secondaryTotal, which is also added to mainTotal so that the pie angles cover every
		// point.
		if (secondaryValues.GetCount() == 0)
		{
			mainValues.Insert(0, 0.0);
			mainNodes.Insert(0, mainNode);
		}
		else
		{
			mainValues.Insert(0, secondaryTotal);
			mainTotal += secondaryTotal;
			mainNodes.Insert(0, mainNode);
		}
		// The state saved here is restored only after the slice, bar and connector geometry is all
		// built.
		GraphicsState state = canvas.lpx();
		canvas.lpn(SmoothingMode.AntiAlias, true);
		// The start angle centres the aggregate slice on the positive x axis, toward the bar. For
		// example, an aggregate of 30 out of 120 sweeps 90 degrees, so it starts at -45 and ends
		// at 45. When the aggregate is the only entry, the start is 0.
		double startAngle = ((mainTotal != 0.0) ? ((-Math.Abs(mainValues[0])) / mainTotal * 360.0 / 2.0) : 0.0);
		if (mainValues.GetCount() == 1)
		{
			startAngle = 0.0;
		}
		double sweep = 0.0;
		// The drawn radius is pieRadius divided by 1 + kpu/100. For example, radius 100 with kpu
		// 25 gives 80.
		double radius = pieRadius / (double)(1f + series.kpu() / 100f);
		RectangleF pieRect = new RectangleF((float)(centerX - radius), (float)(centerY - radius), (float)(2.0 * radius), (float)(2.0 * radius));
		// reverseAngle walks the same boundaries in the opposite direction and is passed to
		// PlaceLabelAtSlice together with startAngle.
		double reverseAngle = 0.0 - startAngle;
		for (int index6 = 0; index6 < mainValues.GetCount(); index6++)
		{
			// Zero-valued entries get no geometry and do not advance the angle.
			if (mainValues[index6] != 0.0)
			{
				if (index6 == 0 && mainNode != null)
				{
					// The aggregate slice takes the last colour of a palette of count+1 colours,
					// index count, which lies past the colours used by the points.
					Color color = chartArea.adeg().bskr().aeoh(chartArea.adde(), count + 1)[count];
					mainNode.GetFrame().asub(color);
					if (chartArea.adfl())
					{
						if (mainNode.GetFrame().asue() || mainNode.GetFrame().bcgv())
						{
							mainNode.GetFrame().bcgm(count);
							mainNode.GetTextFrame().aede(FillStyle4.One);
							mainNode.GetTextFrame().cbll(Color.Black);
						}
						else
						{
							mainNode.GetFrame().bcgm();
							mainNode.GetTextFrame().aede(FillStyle4.One);
							mainNode.GetTextFrame().cbll(Color.Black);
						}
					}
				}
				ShapeNode3 sliceNode = (ShapeNode3)mainNodes[index6];
				sweep = AngleSweep(mainValues[index6], mainTotal);
				// A zero sweep is raised to 0.001 degree so that AddPie still receives a nonzero
				// angle.
				if (sweep == 0.0)
				{
					sweep = 0.001;
				}
				PointF center = new PointF(centerX, centerY);
				GraphicsState explodeState = null;
				// For a slice whose GetWidth is positive, the state is saved, PlaceLabelAtSlice
				// supplies the slice centre used below, and the state is restored once the path is
				// built.
				if (sliceNode.GetWidth() > 0f)
				{
					explodeState = canvas.lpx();
					center = PlaceLabelAtSlice(sliceNode, pieRect, startAngle, (float)(sweep == 0.0 ? 0.01 : sweep), reverseAngle);
				}
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddPie(pieRect.X, pieRect.Y, pieRect.Width, pieRect.Height, (float)startAngle, (float)sweep);
				sliceNode.GetFrame().asub(graphicsPath);
				if (sliceNode.GetWidth() > 0f && explodeState != null)
				{
					canvas.lpn(explodeState);
				}
				// Bounds hold the slice centre and the half-size, that is the radius, not a corner
				// and a size. PosX and PosY hold the start and end angles in degrees.
				sliceNode.SetBounds(new RectangleF(center.X, center.Y, pieRect.Width / 2f, pieRect.Height / 2f));
				sliceNode.SetPosX((float)startAngle);
				sliceNode.SetPosY((float)(startAngle + sweep));
				startAngle += sweep;
				reverseAngle -= sweep;
			}
		}
		// The second pass must reset startAngle and reverseAngle because the first pass advanced
		// them. It walks the same angles and gives each slice a second path through GetTextFrame.
		startAngle = ((mainTotal != 0.0) ? ((-Math.Abs(mainValues[0])) / mainTotal * 360.0 / 2.0) : 0.0);
		if (mainValues.GetCount() == 1)
		{
			startAngle = 0.0;
		}
		reverseAngle = 0.0 - startAngle;
		for (int index7 = 0; index7 < mainValues.GetCount(); index7++)
		{
			if (mainValues[index7] != 0.0)
			{
				ShapeNode3 sliceNode2 = (ShapeNode3)mainNodes[index7];
				sweep = AngleSweep(mainValues[index7], mainTotal);
				if (sweep == 0.0)
				{
					sweep = 0.001;
				}
				GraphicsState explodeState2 = null;
				if (sliceNode2.GetWidth() > 0f)
				{
					explodeState2 = canvas.lpx();
					PlaceLabelAtSlice(sliceNode2, pieRect, startAngle, (float)(sweep == 0.0 ? 0.01 : sweep), reverseAngle);
				}
				GraphicsPath graphicsPath2 = new GraphicsPath();
				// A slice that fills the whole circle is added as an arc instead of a pie.
				if (sweep == 360.0)
				{
					graphicsPath2.AddArc(pieRect, (float)startAngle, (float)sweep);
				}
				else
				{
					graphicsPath2.AddPie(pieRect.X, pieRect.Y, pieRect.Width, pieRect.Height, (float)startAngle, (float)sweep);
				}
				sliceNode2.GetTextFrame().cbll(graphicsPath2);
				if (sliceNode2.GetWidth() > 0f)
				{
					canvas.lpn(explodeState2);
				}
				startAngle += sweep;
				reverseAngle -= sweep;
			}
		}
		// Bar segments stack downward from barCenterY - barWidth, and the bar is 2*barWidth tall
		// in total. Each segment's height is in proportion to its value: with barWidth 40, values
		// 10 and 30 get heights 20 and 60.
		double barY = barCenterY - barWidth;
		for (int index8 = 0; index8 < secondaryValues.GetCount(); index8++)
		{
			if (secondaryValues[index8] != 0.0)
			{
				ShapeNode3 barNode = (ShapeNode3)secondaryNodes[index8];
				double barHeight = Math.Abs(secondaryValues[index8]) / secondaryTotal * 2.0 * barWidth;
				RectangleF barRect = new RectangleF(barX, (float)barY, barWidth, (float)barHeight);
				barNode.GetFrame().asub(barRect);
				barNode.GetTextFrame().cbll(barRect);
				barNode.SetBounds(new RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height));
				barY += barHeight;
			}
		}
		// With no secondary points, a placeholder of full bar size is filled dark grey and
		// outlined with a 3-wide black pen. The brush and pen are disposed immediately after use.
		if (secondaryValues.GetCount() == 0)
		{
			RectangleF emptyRect = new RectangleF(barX, (float)barY, barWidth, 2f * barWidth);
			Brush brush = new SolidBrush(Color.FromArgb(64, 64, 64));
			canvas.lpo(brush, emptyRect.X, emptyRect.Y, emptyRect.Width, emptyRect.Height);
			brush.Dispose();
			OutlinePen pen = new OutlinePen(Color.FromArgb(0, 0, 0), 3f);
			canvas.lpr(pen, emptyRect.X, emptyRect.Y, emptyRect.Width, emptyRect.Height);
			pen.Dispose();
		}
		// When kop is true and there is a secondary group, two lines are passed to kor().cbll.
		// They run from the pie edge to the bar's top-left and bottom-left corners, mirrored about
		// the horizontal axis through the centre.
		if (series.kop() && mainTotal != 0.0 && secondaryValues.GetCount() > 0)
		{
			PointF barTop = new PointF(barX, barCenterY - barWidth);
			PointF barBottom = new PointF(barX, barCenterY + barWidth);
			// If the aggregate slice covers more than half the pie, its edge points are not used.
			// Both lines start at ± tangentAngle = acos(radius/distance) +
			// asin(barWidth/distance). distance is only horizontal here because barCenterY equals
			// centerY.
			if (Math.Abs(mainValues[0]) / mainTotal * 2.0 * Math.PI > Math.PI)
			{
				startAngle = ((mainTotal != 0.0) ? (Math.Abs(mainValues[0]) / mainTotal * Math.PI) : 0.0);
				if (mainValues.GetCount() == 1)
				{
					startAngle = 0.0;
				}
				double distance = Math.Sqrt(Math.Pow(barCenterY - centerY, 2.0) + Math.Pow(barX - centerX, 2.0));
				double tangentAngle = Math.Acos(radius / distance) + Math.Asin(barWidth / distance);
				PointF upperPoint = new PointF((float)(centerX + radius * Math.Cos(tangentAngle)), (float)(centerY - radius * Math.Sin(tangentAngle)));
				PointF lowerPoint = new PointF((float)(centerX + radius * Math.Cos(0.0 - tangentAngle)), (float)(centerY - radius * Math.Sin(0.0 - tangentAngle)));
				// Both start points shift right by radius*GetWidth/100. For example, radius 80 and
				// width 10 give a shift of 8.
				if (mainNode.GetWidth() > 0f)
				{
					float shift = (float)(radius * mainNode.GetWidth() / 100.0);
					upperPoint.X += shift;
					lowerPoint.X += shift;
				}
				series.kor().cbll(upperPoint, barTop);
				series.kor().cbll(lowerPoint, barBottom);
			}
			else
			{
				// Otherwise the lines start at the aggregate's two edges, at ± half its angle in
				// radians. y is subtracted because canvas y grows downward.
				double halfAngle = Math.Abs(mainValues[0]) / mainTotal * Math.PI;
				PointF upperPoint2 = new PointF((float)(centerX + radius * Math.Cos(halfAngle)), (float)(centerY - radius * Math.Sin(halfAngle)));
				PointF lowerPoint2 = new PointF((float)(centerX + radius * Math.Cos(0.0 - halfAngle)), (float)(centerY - radius * Math.Sin(0.0 - halfAngle)));
				if (mainNode.GetWidth() > 0f)
				{
					float shift2 = (float)(radius * mainNode.GetWidth() / 100.0);
					upperPoint2.X += shift2;
					lowerPoint2.X += shift2;
				}
				series.kor().cbll(upperPoint2, barTop);
				series.kor().cbll(lowerPoint2, barBottom);
			}
		}
		canvas.lpn(state);
		DataLabel2 label = series.kmn();
		SizeF labelSize = new SizeF(0f, 0f);
		double labelX = 0.0;
		double labelY = 0.0;
		// Label angles use maths orientation, counterclockwise. startAngle begins at half the
		// aggregate's angle, and each slice's middle is startAngle - sweep/2, walking clockwise.
		// For example, an aggregate of 90 degrees starts at 45, so its middle is 0.
		startAngle = ((mainTotal != 0.0) ? (Math.Abs(mainValues[0]) / mainTotal * 180.0) : 0.0);
		double boundaryAngle = 0.0 - startAngle;
		if (mainValues.GetCount() == 1)
		{
			startAngle = 0.0;
		}
		sweep = 0.0;
		float fontScale = chartArea.cden;
		for (int index9 = 0; index9 < mainValues.GetCount(); index9++)
		{
			// Index 0 is kept even when its value is zero, so the aggregate entry is always
			// considered. Other zero entries are skipped.
			if (mainValues[index9] == 0.0 && index9 != 0)
			{
				continue;
			}
			ShapeNode3 labelNode = (ShapeNode3)mainNodes[index9];
			// Nodes for which IsRenderable returns true get no label entry.
			if (IsRenderable(labelNode))
			{
				continue;
			}
			// The aggregate entry is recorded with point index -1.
			int pointIndex = labelNode.IndexInOwner();
			if (index9 == 0)
			{
				pointIndex = -1;
			}
			double explosion = 0.0;
			if (labelNode != null)
			{
				label = labelNode.GetLineFormat();
				explosion = labelNode.GetWidth() / 100f;
			}
			float labelRatio;
			// The label size ratio is 0.175 or 0.2 of cdem, depending on aedk.
			if (label.atob().auwx().aedk())
			{
				labelRatio = chartArea.cdem * 0.175f;
			}
			else
			{
				labelRatio = chartArea.cdem * 0.2f;
			}
			// percent divides by the total of all points, not by mainTotal. For example, total 200
			// and an aggregate of 50 give 0.25, the secondary group's share.
			double percent = ((total == 0.0) ? 0.0 : (mainValues[index9] / total));
			labelSize = MeasureLabel(canvas, chartArea.addj(), seriesIndex, pointIndex, percent, labelRatio, fontScale, mainValues[0]);
			sweep = ((mainTotal != 0.0) ? (mainValues[index9] / mainTotal * 360.0) : 0.0);
			// The explosion offset is pieRadius times GetWidth/100, added to each placement
			// distance along the middle angle.
			double offset = pieRadius * explosion;
			double midAngle = (startAngle - sweep / 2.0) % 360.0;
			double radians = midAngle * Math.PI / 180.0;
			bool placed = false;
			LabelPosition position = label.ajdi();
			labelX = 0.0;
			labelY = 0.0;
			// The loop repeats only when the best-fit search finds no free point and switches to
			// OutsideEnd. OutsideEnd always sets placed, so there are at most two iterations.
			while (!placed)
			{
				switch (position)
				{
				case LabelPosition.Center:
				{
					double centerDistance = offset + radius * 0.5;
					labelX = centerDistance * Math.Cos(radians);
					labelY = centerDistance * Math.Sin(radians);
					labelX -= labelSize.Width / 2f;
					// Height is added, not subtracted, because labelY is flipped when it is
					// converted to canvas coordinates below.
					labelY += labelSize.Height / 2f;
					placed = true;
					break;
				}
				case LabelPosition.InsideEnd:
				{
					double insideDistance = offset + radius * (1f - LabelInset);
					labelX = insideDistance * Math.Cos(radians);
					labelY = insideDistance * Math.Sin(radians);
					OffsetLabelByOctant(ref labelX, ref labelY, midAngle, labelSize);
					placed = true;
					break;
				}
				case LabelPosition.OutsideEnd:
				case LabelPosition.DataCallout:
				{
					double outsideDistance = offset + radius * (1f + LabelInset);
					labelX = outsideDistance * Math.Cos(radians);
					labelY = outsideDistance * Math.Sin(radians);
					OffsetLabelByQuadrant(ref labelX, ref labelY, midAngle, labelSize);
					placed = true;
					break;
				}
				default:
				{
					double bestFitDistance = offset + radius * (1f - LabelInset);
					labelX = bestFitDistance * Math.Cos(radians);
					labelY = bestFitDistance * Math.Sin(radians);
					OffsetLabelByOctant(ref labelX, ref labelY, midAngle, labelSize);
					RectangleF candidate = new RectangleF((float)labelX, (float)labelY, labelSize.Width, labelSize.Height);
					// If LabelOverlaps returns true, the inside position is kept. Otherwise
					// FindFreeLabelPosition is tried, and an empty point means it fell back to
					// OutsideEnd.
					if (LabelOverlaps(canvas, (float)boundaryAngle, (float)startAngle, (float)sweep, pieRadius, (float)offset, candidate, label))
					{
						placed = true;
						break;
					}
					PointF freePoint = FindFreeLabelPosition(canvas, (float)boundaryAngle, (float)startAngle, (float)sweep, pieRadius, (float)offset, labelSize, label);
					if (freePoint.IsEmpty)
					{
						placed = false;
						position = LabelPosition.OutsideEnd;
					}
					else
					{
						labelX = freePoint.X;
						labelY = freePoint.Y;
						placed = true;
					}
					break;
				}
				}
			}
			// Offsets were computed relative to the centre with y pointing up. Here they become
			// canvas coordinates by adding x and subtracting y.
			labelX = centerX + labelX;
			labelY = centerY - labelY;
			// The anchor stored in atnw lies along the middle angle at radius*(1+LabelOffset) plus
			// the explosion offset.
			double anchorX = (offset + radius * (1f + LabelOffset)) * Math.Cos(radians);
			double anchorY = (offset + radius * (1f + LabelOffset)) * Math.Sin(radians);
			anchorX = centerX + anchorX;
			anchorY = centerY - anchorY;
			label.atnw = new PointF((float)anchorX, (float)anchorY);
			// For DataCallout, the computed rectangle is given to atob, akvv is called, and the
			// position bebl then reports replaces the computed one.
			if (label.ajdi() == LabelPosition.DataCallout)
			{
				label.atob().auwq = new Rectangle(ExportHelper.CeilingToInt(labelX), ExportHelper.CeilingToInt(labelY), ExportHelper.CeilingToInt(labelSize.Width), ExportHelper.CeilingToInt(labelSize.Height));
				label.atob().akvv();
				labelX = label.atob().bebl.X;
				labelY = label.atob().bebl.Y;
			}
			RectangleF labelRect = new RectangleF((float)labelX, (float)labelY, labelSize.Width, labelSize.Height);
			labelEntries.Add(new object[5] { seriesIndex, pointIndex, percent, labelRect, mainValues[0] });
			// The angles advance for the next slice. boundaryAngle moves opposite to startAngle.
			startAngle -= sweep;
			boundaryAngle += sweep;
		}
		// Bar labels repeat the bar's stacking walk, so labelY is each segment's top before barY
		// advances.
		barY = barCenterY - barWidth;
		fontScale = chartArea.cden;
		label = series.kmn();
		for (int index10 = 0; index10 < secondaryValues.GetCount(); index10++)
		{
			if (secondaryValues[index10] != 0.0)
			{
				ShapeNode3 barLabelNode = (ShapeNode3)secondaryNodes[index10];
				if (!IsRenderable(barLabelNode))
				{
					int barPointIndex = barLabelNode.IndexInOwner();
					if (barLabelNode != null)
					{
						label = barLabelNode.GetLineFormat();
					}
					float barLabelRatio;
					if (label.atob().auwx().aedk())
					{
						barLabelRatio = chartArea.cdem * 0.175f;
					}
					else
					{
						barLabelRatio = chartArea.cdem * 0.2f;
					}
					double barHeight = Math.Abs(secondaryValues[index10]) / secondaryTotal * 2.0 * barWidth;
					labelX = barX;
					labelY = barY;
					barY += barHeight;
					double barPercent = ((total == 0.0) ? 0.0 : (secondaryValues[index10] / total));
					labelSize = MeasureLabel(canvas, chartArea.addj(), seriesIndex, barPointIndex, barPercent, barLabelRatio, fontScale, mainValues[0]);
					// Center centres the label in its segment. InsideEnd centres it horizontally
					// at the segment top. Any other position places it 1 pixel right of the bar,
					// centred vertically. atnw is set to the left of the bar or the right of it.
					switch (label.ajdi())
					{
					case LabelPosition.Center:
						label.atnw = new PointF((float)(labelX - barWidth * LabelOffset), (float)(labelY + (barHeight - labelSize.Height) / 2.0));
						labelX += (barWidth - labelSize.Width) / 2f;
						labelY += (barHeight - labelSize.Height) / 2.0;
						break;
					case LabelPosition.InsideEnd:
						label.atnw = new PointF((float)(labelX - barWidth * LabelOffset), (float)(labelY + (barHeight - labelSize.Height) / 2.0));
						labelX += (barWidth - labelSize.Width) / 2f;
						break;
					default:
						label.atnw = new PointF((float)(labelX + barWidth * (1f + LabelOffset)), (float)(labelY + (barHeight - labelSize.Height) / 2.0));
						labelX = labelX + barWidth + 1.0;
						labelY += (barHeight - labelSize.Height) / 2.0;
						break;
					}
					if (label.ajdi() == LabelPosition.DataCallout)
					{
						label.atob().auwq = new Rectangle(ExportHelper.CeilingToInt(labelX), ExportHelper.CeilingToInt(labelY), ExportHelper.CeilingToInt(labelSize.Width), ExportHelper.CeilingToInt(labelSize.Height));
						label.atob().akvv();
						labelX = label.atob().bebl.X;
						labelY = label.atob().bebl.Y;
					}
					RectangleF barLabelRect = new RectangleF((float)labelX, (float)labelY, labelSize.Width, labelSize.Height);
					// The last element is the aggregate value mainValues[0] for every entry, from
					// both the pie and the bar.
					labelEntries.Add(new object[5] { seriesIndex, barPointIndex, barPercent, barLabelRect, mainValues[0] });
				}
			}
		}
	}

	private static void CollectOverlapIndices(Canvas canvas, ChartArea chartArea, Rectangle bounds, IList seriesList, ArrayList labelEntries, ArrayList leaderPaths)
	{
		// The first series alone supplies the start angle koa and the hole percent koc for every
		// ring.
		Series firstSeries = (Series)seriesList[0];
		int firstSliceAngle = firstSeries.koa();
		int holeSize = firstSeries.koc();
		// For example, width 200, koc 50 and two series give outer radius 100, hole radius 50 and
		// a ring width of 25.
		double outerRadius = bounds.Width / 2.0;
		double holeRadius = outerRadius * holeSize / 100.0;
		double ringWidth = (outerRadius - holeRadius) / seriesList.Count;
		double centerX = bounds.X + bounds.Width / 2.0;
		double centerY = bounds.Y + bounds.Height / 2.0;
		// ringRect starts as the hole's bounding square, the bounds inset by
		// outerRadius-holeRadius on each side. It grows by ringWidth on every side after each
		// series.
		RectangleF ringRect = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		ringRect.X += (float)(outerRadius - holeRadius);
		ringRect.Y += (float)(outerRadius - holeRadius);
		ringRect.Width -= 2f * (float)(outerRadius - holeRadius);
		ringRect.Height -= 2f * (float)(outerRadius - holeRadius);
		double innerRadius = holeRadius;
		ArrayList nodes = new ArrayList();
		ArrayList paths = new ArrayList();
		GraphicsState state = canvas.lpx();
		canvas.lpn(SmoothingMode.AntiAlias, true);
		for (int i = 0; i < seriesList.Count; i++)
		{
			Series ringSeries = (Series)seriesList[i];
			ringSeries.kpe();
			double ringTotal = 0.0;
			DataPointCollection points = ringSeries.knl();
			for (int j = 0; j < points.Count; j++)
			{
				ringTotal += Math.Abs(points[j].GetOpacity());
			}
			// Angles are GDI+ degrees, clockwise from +x, so koa 0 starts the first slice at the
			// top.
			double angle = firstSliceAngle - 90f;
			for (int k = 0; k < points.Count; k++)
			{
				ShapeNode3 node = points.aqjd(k);
				double sweep = AngleSweep(points[k].GetOpacity(), ringTotal);
				if (sweep == 0.0)
				{
					sweep = 0.001;
				}
				// Only slices on the outermost ring are exploded. The centre moves along the
				// slice's middle direction by outerRadius*GetWidth/100, and ringRect is recentred
				// there around innerRadius.
				if (i == seriesList.Count - 1)
				{
					// 360 - angle turns the clockwise GDI+ angle into the counterclockwise angle
					// that Cos and Sin expect.
					double midRadians = (360.0 - angle - sweep / 2.0) * Math.PI / 180.0;
					double explosion = outerRadius * node.GetWidth() / 100.0;
					double shiftX = explosion * Math.Cos(midRadians);
					double shiftY = explosion * Math.Sin(midRadians);
					centerX = bounds.X + bounds.Width / 2.0 + shiftX;
					centerY = bounds.Y + bounds.Height / 2.0 - shiftY;
					ringRect.X = (float)(centerX - innerRadius);
					ringRect.Y = (float)(centerY - innerRadius);
					ringRect.Width = (float)(2.0 * innerRadius);
					ringRect.Height = (float)(2.0 * innerRadius);
				}
				// Each path is built as inner arc forward, a line out along the end edge, outer
				// arc backward, a line in along the start edge, then closed. The inner arc is left
				// out when the hole has no size.
				GraphicsPath graphicsPath = new GraphicsPath();
				RectangleF innerRect = ExportHelper.CopyRectangleF(ringRect);
				if (innerRect.Width > 0f && innerRect.Height > 0f)
				{
					graphicsPath.AddArc(innerRect, (float)angle, (float)sweep);
				}
				double edgeRadians = (360.0 - angle - sweep) * Math.PI / 180.0;
				PointF innerEnd = new PointF((float)(centerX + innerRadius * Math.Cos(edgeRadians)), (float)(centerY - innerRadius * Math.Sin(edgeRadians)));
				PointF outerEnd = new PointF((float)(centerX + (innerRadius + ringWidth) * Math.Cos(edgeRadians)), (float)(centerY - (innerRadius + ringWidth) * Math.Sin(edgeRadians)));
				graphicsPath.AddLine(innerEnd, outerEnd);
				RectangleF outerRect = ExportHelper.CopyRectangleF(ringRect);
				outerRect.X -= (float)ringWidth;
				outerRect.Y -= (float)ringWidth;
				outerRect.Width += 2f * (float)ringWidth;
				outerRect.Height += 2f * (float)ringWidth;
				graphicsPath.AddArc(outerRect, (float)(angle + sweep), 0f - (float)sweep);
				edgeRadians = (360.0 - angle) * Math.PI / 180.0;
				PointF innerStart = new PointF((float)(centerX + innerRadius * Math.Cos(edgeRadians)), (float)(centerY - innerRadius * Math.Sin(edgeRadians)));
				PointF outerStart = new PointF((float)(centerX + (innerRadius + ringWidth) * Math.Cos(edgeRadians)), (float)(centerY - (innerRadius + ringWidth) * Math.Sin(edgeRadians)));
				graphicsPath.AddLine(outerStart, innerStart);
				graphicsPath.CloseFigure();
				// Zero-value points get no frame path, but they are still collected and get bounds
				// and angles.
				if (points[k].GetOpacity() != 0.0)
				{
					node.GetFrame().asub(graphicsPath);
				}
				nodes.Add(node);
				paths.Add(graphicsPath);
				// Bounds hold the outer centre and outer radius. Rotation holds the inner radius,
				// and PosX and PosY the start and end angles.
				node.SetBounds(new RectangleF(outerRect.X + outerRect.Width / 2f, outerRect.Y + outerRect.Height / 2f, outerRect.Width / 2f, outerRect.Height / 2f));
				node.SetRotation(innerRect.Width / 2f);
				node.SetPosX((float)angle);
				node.SetPosY((float)(angle + sweep));
				angle += sweep;
			}
			innerRadius += ringWidth;
			ringRect.X -= (float)ringWidth;
			ringRect.Y -= (float)ringWidth;
			ringRect.Width += 2f * (float)ringWidth;
			ringRect.Height += 2f * (float)ringWidth;
		}
		// Once all rings are built, every path is also assigned through GetTextFrame.
		for (int l = 0; l < nodes.Count; l++)
		{
			ShapeNode3 pathNode = (ShapeNode3)nodes[l];
			GraphicsPath nodePath = (GraphicsPath)paths[l];
			pathNode.GetTextFrame().cbll(nodePath);
		}
		canvas.lpn(state);
		// LayoutPieSlices receives the paths of every ring, in ring order.
		LayoutPieSlices(canvas, chartArea, bounds, seriesList, paths);
		Series outerSeries = (Series)seriesList[seriesList.Count - 1];
		// Collision handling runs only when more than two labels on the outer ring use OutsideEnd.
		// Counting stops at three.
		int outsideCount = 0;
		for (int m = 0; m < outerSeries.knl().Count; m++)
		{
			if (outerSeries.knl().aqjd(m).CreateShapeRenderer().ajdi() == LabelPosition.OutsideEnd && ++outsideCount > 2)
			{
				break;
			}
		}
		if (outsideCount > 2)
		{
			ArrayList groups = FindCollisions(outerSeries, bounds, LabelPosition.OutsideEnd);
			// The groups are walked backward so that RemoveAt does not shift indices not yet
			// visited. Inside a group, when both neighbours have atof false and their atnt angles
			// differ by more than 2 degrees, the first is dropped. n-- then rechecks the same
			// position.
			for (int groupIndex = groups.Count - 1; groupIndex >= 0; groupIndex--)
			{
				IntList group = (IntList)groups[groupIndex];
				for (int n = 0; n < group.GetCount() - 1; n++)
				{
					DataLabel2 current = outerSeries.knl().aqjd(group[n]).GetLineFormat();
					DataLabel2 next = outerSeries.knl().aqjd(group[n + 1]).GetLineFormat();
					if (!current.atof() && !next.atof())
					{
						double currentAngle = AngleConversion.ToDegrees(current.atnt);
						double nextAngle = AngleConversion.ToDegrees(next.atnt);
						if (Math.Abs(currentAngle - nextAngle) > 2.0)
						{
							group.RemoveAt(n--);
						}
					}
				}
				if (group.GetCount() < 2)
				{
					groups.RemoveAt(groupIndex);
				}
			}
			// Up to ten passes. Each pass copies the current groups, calls ResetLabelLayout,
			// recomputes groups with FindCollisionsAll, and calls FitLeaderLine for every index
			// from the copied groups. It stops early when the moved count equals the number of
			// indices still in groups.
			for (int pass = 0; pass < 10 && groups.Count > 0; pass++)
			{
				ArrayList previousGroups = new ArrayList();
				for (int p = 0; p < groups.Count; p++)
				{
					IntList source = (IntList)groups[p];
					IntList copy = new IntList();
					for (int q = 0; q < source.GetCount(); q++)
					{
						copy.Add(source[q]);
					}
					previousGroups.Add(copy);
				}
				IntList moved = new IntList();
				ResetLabelLayout(outerSeries, groups, bounds, bounds, moved);
				groups = FindCollisionsAll(outerSeries, bounds);
				for (int r = 0; r < previousGroups.Count; r++)
				{
					IntList previous = (IntList)previousGroups[r];
					for (int s = 0; s < previous.GetCount(); s++)
					{
						FitLeaderLine(outerSeries, previous[s], outerRadius);
					}
				}
				int remainingCount = 0;
				foreach (IntList item in groups)
				{
					remainingCount += item.GetCount();
				}
				if (moved.GetCount() == remainingCount)
				{
					break;
				}
			}
		}
		// The final pass adds one entry for each label whose node is not IsRenderable and whose
		// atoc is true. Its percent uses that series's absolute total, its rectangle is adjusted
		// by adce, and its last element is 0.0.
		for (int seriesPos = 0; seriesPos < seriesList.Count; seriesPos++)
		{
			Series labelSeries = (Series)seriesList[seriesPos];
			int seriesIndex = labelSeries.kpe();
			DataPointCollection labelPoints = labelSeries.knl();
			double seriesTotal = 0.0;
			for (int t = 0; t < labelPoints.Count; t++)
			{
				seriesTotal += Math.Abs(labelPoints[t].GetOpacity());
			}
			for (int pointPos = 0; pointPos < labelPoints.Count; pointPos++)
			{
				ShapeNode3 labelNode = labelPoints.aqjd(pointPos);
				DataLabel2 label = labelNode.GetLineFormat();
				if (IsRenderable(labelNode) || !label.atoc())
				{
					continue;
				}
				double percent = ((seriesTotal == 0.0) ? 0.0 : (labelNode.GetOpacity() / seriesTotal));
				RectangleF labelRect = label.atnf;
				PointF anchor = label.atnq;
				chartArea.adce(ref labelRect);
				labelEntries.Add(new object[5] { seriesIndex, pointPos, percent, labelRect, 0.0 });
				// A leader path is two segments, from atnq through atnr to atns. It is stored with
				// koj in the second slot, and the other three slots stay null.
				if (labelSeries.koh() && !label.atns.IsEmpty && !label.atnr.IsEmpty)
				{
					GraphicsPath leaderPath = new GraphicsPath();
					leaderPath.AddLine(anchor, label.atnr);
					leaderPath.AddLine(label.atnr, label.atns);
					object[] leaderEntry = new object[5];
					leaderEntry[0] = leaderPath;
					leaderEntry[1] = labelSeries.koj();
					leaderPaths.Add(leaderEntry);
				}
			}
		}
	}
}
