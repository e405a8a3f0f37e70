/*
 * Splits one series into a primary pie and a secondary pie placed side by side, with the first
 * primary slice standing for the sum of all secondary points. DrawPieSeries chooses the split by
 * the series' CollapseMode and builds fill and outline paths for each slice of both pies in
 * separate passes. It can then add two connector lines from the primary pie to the secondary pie,
 * and finally computes a label rectangle for each slice and appends it to labelEntries. Slice
 * paths use GDI+ angles, which run clockwise from the positive x axis, while the label pass runs
 * counter-clockwise with Y flipped; both put the grouped slice centered on the side facing the
 * secondary pie. FindSliceIndex maps a connector angle back to the secondary slice it meets.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Security;
using System.Web;

internal partial struct PieChartRenderer2
{
	/// <summary>
	/// Appends one label entry per labelled slice to labelEntries, laid out as {series index, point
	/// index, share of grand total, label rectangle, grouped slice value}.
	/// </summary>
	private static void DrawPieSeries(Canvas canvas, ChartArea chartArea, Rectangle bounds, Series series, ArrayList labelEntries, ArrayList pathEntries)
	{
		int primaryRadius = chartArea.adem();
		int secondaryRadius = chartArea.aden();
		int gap = chartArea.adep();
		ShapeNode3 otherNode = series.kmj();
		// This is the horizontal slack left after both diameters and the gap, and half of it goes
		// on each side so the pair is centered. Example: width 500, radii 100 and 60 and gap 40
		// give spare 140, a primary center at X + 170 and a secondary center at Right - 130.
		int spare = bounds.Width - (2 * primaryRadius + gap + 2 * secondaryRadius);
		int primaryCenterX = bounds.X + spare / 2 + primaryRadius;
		int primaryCenterY = bounds.Y + bounds.Height / 2;
		int secondaryCenterX = bounds.Right - spare / 2 - secondaryRadius;
		int secondaryCenterY = primaryCenterY;
		chartArea.addj();
		int seriesIndex = series.kpe();
		DataPointCollection points = series.knl();
		int count = points.Count;
		ArrayList primaryValues = new ArrayList();
		ArrayList secondaryValues = new ArrayList();
		ArrayList primaryNodes = new ArrayList();
		ArrayList secondaryNodes = new ArrayList();
		double primaryTotal = 0.0;
		double secondaryTotal = 0.0;
		double grandTotal = 0.0;
		// Sums the absolute values of all points before any split; the sum is the denominator for
		// TopPercent and for the label fractions.
		for (int k = 0; k < count; k++)
		{
			grandTotal += Math.Abs(points[k].GetOpacity());
		}
		// Each mode puts each point into exactly one of the two lists, in point order, and sets
		// IsSelected2 on the aqjd entry of every secondary point.
		if (series.kpv() == CollapseMode.ByKey)
		{
			// Indices listed in kpx() go to the secondary pie; when kpx() is null or empty, every
			// point stays primary. Because of the break, a duplicate index still adds its point
			// only once.
			for (int i = 0; i < count; i++)
			{
				int j = 0;
				for (; series.kpx() != null && j < series.kpx().Length; j++)
				{
					if (i == series.kpx()[j])
					{
						points.aqjd(i).IsSelected2 = true;
						secondaryNodes.Add(points[i]);
						secondaryValues.Add(Math.Abs(points[i].GetOpacity()));
						secondaryTotal += Math.Abs(points[i].GetOpacity());
						break;
					}
				}
				// j reaches kpx().Length only when the inner loop found no match.
				if (series.kpx() == null || series.kpx().Length == 0 || j == series.kpx().Length)
				{
					primaryNodes.Add(points[i]);
					primaryValues.Add(Math.Abs(points[i].GetOpacity()));
					primaryTotal += Math.Abs(points[i].GetOpacity());
				}
			}
		}
		else if (series.kpv() == CollapseMode.TopPercent)
		{
			for (int i = 0; i < count; i++)
			{
				// The signed value is compared against the absolute grand total, so a negative
				// point goes secondary whenever kpw() is zero or more. A zero grand total gives
				// NaN, which fails the test and sends the point secondary.
				if (points[i].GetOpacity() / grandTotal * 100.0 >= (double)series.kpw())
				{
					primaryNodes.Add(points[i]);
					primaryValues.Add(Math.Abs(points[i].GetOpacity()));
					primaryTotal += Math.Abs(points[i].GetOpacity());
					continue;
				}
				points.aqjd(i).IsSelected2 = true;
				secondaryNodes.Add(points[i]);
				secondaryValues.Add(Math.Abs(points[i].GetOpacity()));
				secondaryTotal += Math.Abs(points[i].GetOpacity());
			}
		}
		else if (series.kpv() == CollapseMode.TopValue)
		{
			for (int i = 0; i < count; i++)
			{
				// The raw signed value is compared with kpw(); points at or above it stay in the
				// primary pie.
				if (points[i].GetOpacity() >= (double)series.kpw())
				{
					primaryNodes.Add(points[i]);
					primaryValues.Add(Math.Abs(points[i].GetOpacity()));
					primaryTotal += Math.Abs(points[i].GetOpacity());
					continue;
				}
				points.aqjd(i).IsSelected2 = true;
				secondaryNodes.Add(points[i]);
				secondaryValues.Add(Math.Abs(points[i].GetOpacity()));
				secondaryTotal += Math.Abs(points[i].GetOpacity());
			}
		}
		else
		{
			// The remaining modes move the last secondaryCount points, chosen by position and not
			// by value, to the secondary pie.
			int secondaryCount;
			if (series.kpv() == CollapseMode.Bottom)
			{
				// kpw() is used as a count and clamped to the number of points; a negative count
				// leaves every point primary.
				secondaryCount = (int)series.kpw();
				if (secondaryCount > count)
				{
					secondaryCount = count;
				}
			}
			else
			{
				// Other modes use a third of the points, computed by float division and passed to
				// CeilingToInt.
				secondaryCount = ExportHelper.CeilingToInt((double)(count / 3f));
			}
			for (int i = 0; i < count; i++)
			{
				if (i < count - secondaryCount)
				{
					primaryNodes.Add(points[i]);
					primaryValues.Add(Math.Abs(points[i].GetOpacity()));
					primaryTotal += Math.Abs(points[i].GetOpacity());
					continue;
				}
				points.aqjd(i).IsSelected2 = true;
				secondaryNodes.Add(points[i]);
				secondaryValues.Add(Math.Abs(points[i].GetOpacity()));
				secondaryTotal += Math.Abs(points[i].GetOpacity());
			}
		}
		// Index 0 of the primary lists is always otherNode, valued at the secondary total, or at
		// 0.0 when nothing was split off, in which case the drawing loops skip it. primaryTotal
		// gains the secondary total so that the grouped slice gets its share of the primary
		// circle.
		if (secondaryValues.Count == 0)
		{
			primaryValues.Insert(0, 0.0);
			primaryNodes.Insert(0, otherNode);
		}
		else
		{
			primaryValues.Insert(0, secondaryTotal);
			primaryTotal += secondaryTotal;
			primaryNodes.Insert(0, otherNode);
		}
		// Anti-aliasing stays on for every slice path and connector line until this state is
		// restored.
		GraphicsState savedState = canvas.lpx();
		canvas.lpn(SmoothingMode.AntiAlias, true);
		// Starting at minus half the grouped slice's sweep centers that slice on 0°, the side
		// facing the secondary pie. Example: values 30, 50 and 20 (total 100) give a 108° grouped
		// slice running from -54° to 54°.
		double startAngle = ((primaryTotal != 0.0) ? (-Math.Abs((double)primaryValues[0]) / primaryTotal * 360.0 / 2.0) : 0.0);
		if (primaryValues.Count == 1)
		{
			startAngle = 0.0;
		}
		double sweep = 0.0;
		// The allotted radius is divided by 1 + kpu()/100, so radius 100 with kpu() 25 gives a pie
		// radius of 80.
		double primaryPieRadius = (double)primaryRadius / (double)(1f + series.kpu() / 100f);
		RectangleF primaryRect = new RectangleF((float)((double)primaryCenterX - primaryPieRadius), (float)((double)primaryCenterY - primaryPieRadius), (float)(2.0 * primaryPieRadius), (float)(2.0 * primaryPieRadius));
		// reverseAngle mirrors startAngle and falls as startAngle rises; both are passed to
		// PlaceLabelAtSlice.
		double reverseAngle = 0.0 - startAngle;
		// Fill pass: builds a pie path for each non-zero slice, hands it to the node's frame, and
		// records the slice's bounds and its start and end angles on the node.
		for (int i = 0; i < primaryValues.Count; i++)
		{
			// Zero-valued slices get no path and do not advance the angle.
			if ((double)primaryValues[i] == 0.0)
			{
				continue;
			}
			if (i == 0 && otherNode != null)
			{
				// The grouped slice takes the entry at index count from the count + 1 colors
				// returned by aeoh.
				Color otherColor = chartArea.adeg().bskr().aeoh(chartArea.adde(), count + 1)[count];
				otherNode.GetFrame().asub(otherColor);
				if (chartArea.adfl())
				{
					if (otherNode.GetFrame().asue() || otherNode.GetFrame().bcgv())
					{
						otherNode.GetFrame().bcgm(count);
						otherNode.GetTextFrame().aede(FillStyle4.Solid);
						otherNode.GetTextFrame().cbll(Color.Black);
					}
					else
					{
						otherNode.GetFrame().bcgm();
						otherNode.GetTextFrame().aede(FillStyle4.Solid);
						otherNode.GetTextFrame().cbll(Color.Black);
					}
				}
			}
			ShapeNode3 node = (ShapeNode3)primaryNodes[i];
			sweep = AngleSweep((double)primaryValues[i], primaryTotal);
			// A non-zero value whose AngleSweep result is 0 still gets a minimal 0.001° sweep.
			if (sweep == 0.0)
			{
				sweep = 0.001;
			}
			PointF origin = new PointF((float)primaryCenterX, (float)primaryCenterY);
			GraphicsState sliceState = null;
			// The canvas state is captured before PlaceLabelAtSlice and handed back to lpn once
			// the path is set, which confines that call's canvas changes to this slice; the point
			// it returns becomes the bounds origin.
			if (node.GetWidth() > 0f)
			{
				sliceState = canvas.lpx();
				origin = PlaceLabelAtSlice(node, primaryRect, startAngle, (float)((sweep == 0.0) ? 0.01 : sweep), reverseAngle);
			}
			GraphicsPath fillPath = new GraphicsPath();
			fillPath.AddPie(primaryRect.X, primaryRect.Y, primaryRect.Width, primaryRect.Height, (float)startAngle, (float)sweep);
			node.GetFrame().asub(fillPath);
			if (node.GetWidth() > 0f)
			{
				canvas.lpn(sliceState);
			}
			// The bounds start at the slice origin, which is the pie center unless moved, and are
			// as large as the radius; PosX and PosY hold the start and end angles in degrees.
			node.SetBounds(new RectangleF(origin.X, origin.Y, primaryRect.Width / 2f, primaryRect.Height / 2f));
			node.SetPosX((float)startAngle);
			node.SetPosY((float)(startAngle + sweep));
			startAngle += sweep;
			reverseAngle -= sweep;
		}
		// Outline pass: the angle walk is reset and repeated exactly, so each outline matches its
		// fill path.
		startAngle = ((primaryTotal != 0.0) ? (-Math.Abs((double)primaryValues[0]) / primaryTotal * 360.0 / 2.0) : 0.0);
		if (primaryValues.Count == 1)
		{
			startAngle = 0.0;
		}
		reverseAngle = 0.0 - startAngle;
		for (int i = 0; i < primaryValues.Count; i++)
		{
			if ((double)primaryValues[i] == 0.0)
			{
				continue;
			}
			ShapeNode3 node = (ShapeNode3)primaryNodes[i];
			sweep = AngleSweep((double)primaryValues[i], primaryTotal);
			if (sweep == 0.0)
			{
				sweep = 0.001;
			}
			GraphicsState sliceState = null;
			if (node.GetWidth() > 0f)
			{
				sliceState = canvas.lpx();
				PlaceLabelAtSlice(node, primaryRect, startAngle, (float)((sweep == 0.0) ? 0.01 : sweep), reverseAngle);
			}
			GraphicsPath outlinePath = new GraphicsPath();
			// A full 360° slice uses an arc, because a 360° pie path would include a radius line
			// from the center.
			if (sweep == 360.0)
			{
				outlinePath.AddArc(primaryRect, (float)startAngle, (float)sweep);
			}
			else
			{
				outlinePath.AddPie(primaryRect.X, primaryRect.Y, primaryRect.Width, primaryRect.Height, (float)startAngle, (float)sweep);
			}
			node.GetTextFrame().cbll(outlinePath);
			if (node.GetWidth() > 0f)
			{
				canvas.lpn(sliceState);
			}
			startAngle += sweep;
			reverseAngle -= sweep;
		}
		// The secondary pie starts at plus half the grouped sweep (54° for a 108° grouped slice),
		// and its slices share the full 360° in proportion to secondaryTotal.
		startAngle = ((primaryTotal != 0.0) ? (Math.Abs((double)primaryValues[0]) / primaryTotal * 360.0 / 2.0) : 0.0);
		if (primaryValues.Count == 1)
		{
			startAngle = 0.0;
		}
		double secondaryPieRadius = (double)secondaryRadius / (double)(1f + series.kpu() / 100f);
		RectangleF secondaryRect = new RectangleF((float)((double)secondaryCenterX - secondaryPieRadius), (float)((double)secondaryCenterY - secondaryPieRadius), (float)(2.0 * secondaryPieRadius), (float)(2.0 * secondaryPieRadius));
		reverseAngle = 0.0 - startAngle;
		for (int i = 0; i < secondaryValues.Count; i++)
		{
			if ((double)secondaryValues[i] == 0.0)
			{
				continue;
			}
			ShapeNode3 node = (ShapeNode3)secondaryNodes[i];
			sweep = AngleSweep((double)secondaryValues[i], secondaryTotal);
			if (sweep == 0.0)
			{
				sweep = 0.001;
			}
			PointF origin = new PointF((float)secondaryCenterX, (float)secondaryCenterY);
			GraphicsState sliceState = null;
			if (node.GetWidth() > 0f)
			{
				sliceState = canvas.lpx();
				origin = PlaceLabelAtSlice(node, secondaryRect, startAngle, (float)((sweep == 0.0) ? 0.01 : sweep), reverseAngle);
			}
			GraphicsPath fillPath = new GraphicsPath();
			fillPath.AddPie(secondaryRect.X, secondaryRect.Y, secondaryRect.Width, secondaryRect.Height, (float)startAngle, (float)sweep);
			node.GetFrame().asub(fillPath);
			if (node.GetWidth() > 0f)
			{
				canvas.lpn(sliceState);
			}
			node.SetBounds(new RectangleF(origin.X, origin.Y, secondaryRect.Width / 2f, secondaryRect.Height / 2f));
			node.SetPosX((float)startAngle);
			node.SetPosY((float)(startAngle + sweep));
			startAngle += sweep;
			reverseAngle -= sweep;
		}
		startAngle = ((primaryTotal != 0.0) ? (Math.Abs((double)primaryValues[0]) / primaryTotal * 360.0 / 2.0) : 0.0);
		if (primaryValues.Count == 1)
		{
			startAngle = 0.0;
		}
		reverseAngle = 0.0 - startAngle;
		// These arrays keep each secondary slice's start and sweep for FindSliceIndex; zero-valued
		// slices keep 0 and 0.
		double[] secondaryStarts = new double[secondaryValues.Count];
		double[] secondarySweeps = new double[secondaryValues.Count];
		for (int i = 0; i < secondaryValues.Count; i++)
		{
			if ((double)secondaryValues[i] == 0.0)
			{
				continue;
			}
			ShapeNode3 node = (ShapeNode3)secondaryNodes[i];
			sweep = AngleSweep((double)secondaryValues[i], secondaryTotal);
			if (sweep == 0.0)
			{
				sweep = 0.001;
			}
			GraphicsState sliceState = null;
			if (node.GetWidth() > 0f)
			{
				sliceState = canvas.lpx();
				PlaceLabelAtSlice(node, secondaryRect, startAngle, (float)((sweep == 0.0) ? 0.01 : sweep), reverseAngle);
			}
			GraphicsPath outlinePath = new GraphicsPath();
			if (sweep == 360.0)
			{
				outlinePath.AddArc(secondaryRect, (float)startAngle, (float)sweep);
			}
			else
			{
				outlinePath.AddPie(secondaryRect.X, secondaryRect.Y, secondaryRect.Width, secondaryRect.Height, (float)startAngle, (float)sweep);
			}
			node.GetTextFrame().cbll(outlinePath);
			if (node.GetWidth() > 0f)
			{
				canvas.lpn(sliceState);
			}
			secondaryStarts[i] = startAngle;
			secondarySweeps[i] = sweep;
			startAngle += sweep;
			reverseAngle -= sweep;
		}
		// When the secondary pie is empty, its rectangle is still painted, dark gray with a black
		// 3-wide pen.
		if (secondaryValues.Count == 0)
		{
			Brush brush = new SolidBrush(Color.FromArgb(64, 64, 64));
			canvas.lpn(brush, secondaryRect.X, secondaryRect.Y, secondaryRect.Width, secondaryRect.Height);
			brush.Dispose();
			OutlinePen pen = new OutlinePen(Color.FromArgb(0, 0, 0), 3f);
			canvas.lpn(pen, secondaryRect.X, secondaryRect.Y, secondaryRect.Width, secondaryRect.Height);
			pen.Dispose();
		}
		// Connector lines need kop() set, a non-zero primary total and at least one secondary
		// slice.
		if (series.kop() && primaryTotal != 0.0 && secondaryValues.Count > 0)
		{
			// When the grouped slice spans more than 180°, the lines are the outer common tangents
			// of the two circles rather than lines from the slice edges.
			if (Math.Abs((double)primaryValues[0]) / primaryTotal * 360.0 > 180.0)
			{
				// For an outer tangent, the cosine of the angle between the contact radius and the
				// line of centers is (R1 - R2) / d, and d is the X difference because both centers
				// share a Y. Example: radii 80 and 48 with d 170 give acos(32/170), about 79°.
				double tangent = Math.Acos((primaryPieRadius - secondaryPieRadius) / (double)(secondaryCenterX - primaryCenterX));
				PointF upperStart = new PointF((float)((double)primaryCenterX + primaryPieRadius * Math.Cos(tangent)), (float)((double)primaryCenterY - primaryPieRadius * Math.Sin(tangent)));
				PointF upperEnd = new PointF((float)((double)secondaryCenterX + secondaryPieRadius * Math.Cos(tangent)), (float)((double)secondaryCenterY - secondaryPieRadius * Math.Sin(tangent)));
				// Y is flipped here, so the +tangent points are the upper ones and the -tangent
				// points the lower ones.
				PointF lowerStart = new PointF((float)((double)primaryCenterX + primaryPieRadius * Math.Cos(0.0 - tangent)), (float)((double)primaryCenterY - primaryPieRadius * Math.Sin(0.0 - tangent)));
				PointF lowerEnd = new PointF((float)((double)secondaryCenterX + secondaryPieRadius * Math.Cos(0.0 - tangent)), (float)((double)secondaryCenterY - secondaryPieRadius * Math.Sin(0.0 - tangent)));
				// A positive GetWidth on the grouped slice moves both start points right by that
				// percentage of the primary radius.
				if (otherNode.GetWidth() > 0f)
				{
					float shift = (float)(primaryPieRadius * (double)otherNode.GetWidth() / 100.0);
					upperStart.X += shift;
					lowerStart.X += shift;
				}
				// In GDI+ degrees, +tangent lies below the axis, so the slice found there adjusts
				// the lower end point.
				int sliceIndex = FindSliceIndex(secondaryStarts, secondarySweeps, tangent * 180.0 / Math.PI);
				// The secondary nodes are stored in slice order, so sliceIndex picks the matching
				// node in secondaryNodes whichever mode chose the secondary points.
				ShapeNode3 edgeNode = (ShapeNode3)secondaryNodes[sliceIndex];
				if (edgeNode.GetWidth() > 0f)
				{
					float shift = (float)(secondaryPieRadius * (double)edgeNode.GetWidth() / 100.0);
					// Converts the slice's clockwise mid angle to a counter-clockwise radian
					// angle, so the end point moves outward along the slice's bisector by its
					// GetWidth percentage of the secondary radius.
					double direction = (360.0 - secondaryStarts[sliceIndex] - secondarySweeps[sliceIndex] / 2.0) * Math.PI / 180.0 % (Math.PI * 2.0);
					lowerEnd.X += (float)((double)shift * Math.Cos(direction));
					lowerEnd.Y -= (float)((double)shift * Math.Sin(direction));
				}
				sliceIndex = FindSliceIndex(secondaryStarts, secondarySweeps, 360.0 - tangent * 180.0 / Math.PI);
				edgeNode = (ShapeNode3)secondaryNodes[sliceIndex];
				if (edgeNode.GetWidth() > 0f)
				{
					float shift = (float)(secondaryPieRadius * (double)edgeNode.GetWidth() / 100.0);
					double direction = (360.0 - secondaryStarts[sliceIndex] - secondarySweeps[sliceIndex] / 2.0) * Math.PI / 180.0 % (Math.PI * 2.0);
					upperEnd.X += (float)((double)shift * Math.Cos(direction));
					upperEnd.Y -= (float)((double)shift * Math.Sin(direction));
				}
				series.kor().cbll(upperStart, upperEnd);
				series.kor().cbll(lowerStart, lowerEnd);
			}
			else
			{
				// Otherwise the lines start at the grouped slice's two edge points; halfAngle is
				// half its sweep in radians (share × 2π / 2).
				double halfAngle = ((primaryTotal != 0.0) ? (Math.Abs((double)primaryValues[0]) / primaryTotal * Math.PI) : 0.0);
				if (primaryValues.Count == 1)
				{
					halfAngle = 0.0;
				}
				double edgeX = (double)primaryCenterX + primaryPieRadius * Math.Cos(halfAngle);
				double edgeY = (double)primaryCenterY - primaryPieRadius * Math.Sin(halfAngle);
				double distance = Math.Sqrt(Math.Pow(edgeY - (double)secondaryCenterY, 2.0) + Math.Pow(edgeX - (double)secondaryCenterX, 2.0));
				// The first term is the direction from the edge point to the secondary center, and
				// acos(R2 / distance) adds the angle between that line and the radius to the
				// tangent point. upperEnd sits at π minus this angle and lowerEnd at π plus it.
				double tangent = Math.Acos(((double)secondaryCenterX - edgeX) / distance) + Math.Acos(secondaryPieRadius / distance);
				PointF upperStart = new PointF((float)edgeX, (float)edgeY);
				PointF upperEnd = new PointF((float)((double)secondaryCenterX + secondaryPieRadius * Math.Cos(Math.PI - tangent)), (float)((double)secondaryCenterY - secondaryPieRadius * Math.Sin(Math.PI - tangent)));
				// The lower line mirrors the upper one across the shared center line.
				PointF lowerStart = new PointF((float)((double)primaryCenterX + primaryPieRadius * Math.Cos(0.0 - halfAngle)), (float)((double)primaryCenterY - primaryPieRadius * Math.Sin(0.0 - halfAngle)));
				PointF lowerEnd = new PointF((float)((double)secondaryCenterX + secondaryPieRadius * Math.Cos(tangent + Math.PI)), (float)((double)secondaryCenterY - secondaryPieRadius * Math.Sin(tangent + Math.PI)));
				if (otherNode.GetWidth() > 0f)
				{
					float shift = (float)(primaryPieRadius * (double)otherNode.GetWidth() / 100.0);
					upperStart.X += shift;
					lowerStart.X += shift;
				}
				int sliceIndex = FindSliceIndex(secondaryStarts, secondarySweeps, tangent * 180.0 / Math.PI);
				ShapeNode3 edgeNode = (ShapeNode3)secondaryNodes[sliceIndex];
				if (edgeNode.GetWidth() > 0f)
				{
					float shift = (float)(secondaryPieRadius * (double)edgeNode.GetWidth() / 100.0);
					double direction = (360.0 - secondaryStarts[sliceIndex] - secondarySweeps[sliceIndex] / 2.0) * Math.PI / 180.0 % (Math.PI * 2.0);
					lowerEnd.X += (float)((double)shift * Math.Cos(direction));
					lowerEnd.Y -= (float)((double)shift * Math.Sin(direction));
				}
				sliceIndex = FindSliceIndex(secondaryStarts, secondarySweeps, 360.0 - tangent * 180.0 / Math.PI);
				edgeNode = (ShapeNode3)secondaryNodes[sliceIndex];
				if (edgeNode.GetWidth() > 0f)
				{
					float shift = (float)(secondaryPieRadius * (double)edgeNode.GetWidth() / 100.0);
					double direction = (360.0 - secondaryStarts[sliceIndex] - secondarySweeps[sliceIndex] / 2.0) * Math.PI / 180.0 % (Math.PI * 2.0);
					upperEnd.X += (float)((double)shift * Math.Cos(direction));
					upperEnd.Y -= (float)((double)shift * Math.Sin(direction));
				}
				series.kor().cbll(upperStart, upperEnd);
				series.kor().cbll(lowerStart, lowerEnd);
			}
		}
		// Restores the state captured before the slices were drawn.
		canvas.lpn(savedState);
		DataLabel2 label = series.kmn();
		// The label pass works in counter-clockwise degrees with Y up, so the grouped slice starts
		// at plus half its sweep and slices advance by subtracting their sweep, which puts its
		// midpoint at 0° again.
		startAngle = ((primaryTotal != 0.0) ? (Math.Abs((double)primaryValues[0]) / primaryTotal * 180.0) : 0.0);
		double labelStartAngle = -startAngle;
		if (primaryValues.Count == 1)
		{
			startAngle = 0.0;
		}
		sweep = 0.0;
		float baseSize = chartArea.cden;
		// i runs over the primary slices first and then the secondary ones.
		for (int i = 0; i < primaryValues.Count + secondaryValues.Count; i++)
		{
			ShapeNode3 node = null;
			if (i < primaryValues.Count)
			{
				node = (ShapeNode3)primaryNodes[i];
			}
			else
			{
				node = (ShapeNode3)secondaryNodes[i - primaryValues.Count];
			}
			// Nodes for which IsRenderable returns true get no label entry.
			if (IsRenderable(node))
			{
				continue;
			}
			int pointIndex = node.IndexInOwner();
			// The grouped slice is reported with point index -1.
			if (i == 0)
			{
				pointIndex = -1;
			}
			double explosion = 0.0;
			if (node != null)
			{
				label = node.GetLineFormat();
				explosion = node.GetWidth() / 100f;
			}
			float widthLimit;
			// The width limit is 17.5% of cdem when aedk() holds, and 20% otherwise.
			if (label.atob().auwx().aedk())
			{
				widthLimit = chartArea.cdem * 0.175f;
			}
			else
			{
				widthLimit = chartArea.cdem * 0.2f;
			}
			double labelX = 0.0;
			double labelY = 0.0;
			double explosionOffset = 0.0;
			double fraction;
			double radius;
			if (i < primaryValues.Count)
			{
				// fraction is taken against the grand total of all points, so secondary slices and
				// the grouped slice report their share of the whole series.
				fraction = ((grandTotal != 0.0) ? ((double)primaryValues[i] / grandTotal) : 0.0);
				sweep = ((primaryTotal != 0.0) ? ((double)primaryValues[i] / primaryTotal * 360.0) : 0.0);
				radius = primaryPieRadius;
				explosionOffset = primaryPieRadius * explosion;
			}
			else
			{
				fraction = ((grandTotal != 0.0) ? ((double)secondaryValues[i - primaryValues.Count] / grandTotal) : 0.0);
				// At the first secondary slice, the angle is reset to minus half the grouped
				// sweep, the counter-clockwise form of the +half start used when drawing the
				// secondary pie.
				if (i == primaryValues.Count)
				{
					startAngle = ((primaryTotal != 0.0) ? (-Math.Abs((double)primaryValues[0]) / primaryTotal * 180.0) : 0.0);
					labelStartAngle = 0.0 - startAngle;
					if (primaryValues.Count == 1)
					{
						startAngle = 0.0;
					}
				}
				sweep = ((secondaryTotal != 0.0) ? ((double)secondaryValues[i - primaryValues.Count] / secondaryTotal * 360.0) : 0.0);
				radius = secondaryPieRadius;
				explosionOffset = secondaryPieRadius * explosion;
			}
			SizeF labelSize = MeasureLabel(canvas, chartArea.addj(), seriesIndex, pointIndex, fraction, widthLimit, baseSize, (double)primaryValues[0]);
			// Zero-sweep slices get no entry, except the grouped slice, which gets one even when
			// its value is 0.
			if (sweep == 0.0 && i != 0)
			{
				continue;
			}
			// Example: a 108° grouped slice starting at 54 has its midpoint at 0°, and a following
			// 180° slice starting at -54 has its midpoint at -144°.
			double midAngle = (startAngle - sweep / 2.0) % 360.0;
			double midRadians = midAngle * Math.PI / 180.0;
			// The anchor lies LabelOffset beyond the rim, plus any explosion offset, and is moved
			// to canvas coordinates by adding it to the center and subtracting Y.
			double anchorX = (explosionOffset + radius * (1f + LabelOffset)) * Math.Cos(midRadians);
			double anchorY = (explosionOffset + radius * (1f + LabelOffset)) * Math.Sin(midRadians);
			if (i < primaryValues.Count)
			{
				anchorX = (double)primaryCenterX + anchorX;
				anchorY = (double)primaryCenterY - anchorY;
			}
			else
			{
				anchorX = (double)secondaryCenterX + anchorX;
				anchorY = (double)secondaryCenterY - anchorY;
			}
			label.atnw = new PointF((float)anchorX, (float)anchorY);
			bool placed = false;
			LabelPosition position = label.ajdi();
			// Only the default case can fall back to Outside, which always places, so this loop
			// runs at most twice.
			while (!placed)
			{
				switch (position)
				{
				case LabelPosition.Center:
				{
					double distance = explosionOffset + radius * 0.5;
					labelX = distance * Math.Cos(midRadians);
					labelY = distance * Math.Sin(midRadians);
					// Y still points up here, so adding half the height makes the rectangle
					// centered once Y is flipped.
					labelX -= labelSize.Width / 2f;
					labelY += labelSize.Height / 2f;
					placed = true;
					break;
				}
				case LabelPosition.Inside:
				{
					double distance = explosionOffset + radius * (double)(1f - LabelInset);
					labelX = distance * Math.Cos(midRadians);
					labelY = distance * Math.Sin(midRadians);
					OffsetLabelByOctant(ref labelX, ref labelY, midAngle, labelSize);
					placed = true;
					break;
				}
				case LabelPosition.Outside:
				case LabelPosition.BestFit:
				{
					double distance = explosionOffset + radius * (double)(1f + LabelInset);
					labelX = distance * Math.Cos(midRadians);
					labelY = distance * Math.Sin(midRadians);
					OffsetLabelByQuadrant(ref labelX, ref labelY, midAngle, labelSize);
					placed = true;
					break;
				}
				default:
				{
					double distance = explosionOffset + radius * (double)(1f - LabelInset);
					labelX = distance * Math.Cos(midRadians);
					labelY = distance * Math.Sin(midRadians);
					OffsetLabelByOctant(ref labelX, ref labelY, midAngle, labelSize);
					RectangleF candidate = new RectangleF((float)labelX, (float)labelY, labelSize.Width, labelSize.Height);
					// The inside position is kept when LabelOverlaps returns true; otherwise
					// FindFreeLabelPosition is asked for another position.
					if (LabelOverlaps(canvas, (float)labelStartAngle, (float)startAngle, (float)sweep, (float)radius, (float)explosionOffset, candidate, label))
					{
						placed = true;
					}
					else
					{
						PointF freePosition = FindFreeLabelPosition(canvas, (float)labelStartAngle, (float)startAngle, (float)sweep, (float)radius, (float)explosionOffset, labelSize, label);
						// PointF.IsEmpty is true for (0, 0), and this case is read as finding no
						// free position, which switches to Outside.
						if (freePosition.IsEmpty)
						{
							placed = false;
							position = LabelPosition.Outside;
						}
						else
						{
							labelX = freePosition.X;
							labelY = freePosition.Y;
							placed = true;
						}
					}
					break;
				}
				}
			}
			// Converts the center-relative, Y-up offsets to canvas coordinates.
			if (i < primaryValues.Count)
			{
				labelX = (double)primaryCenterX + labelX;
				labelY = (double)primaryCenterY - labelY;
			}
			else
			{
				labelX = (double)secondaryCenterX + labelX;
				labelY = (double)secondaryCenterY - labelY;
			}
			// For BestFit, the rounded-up rectangle is given to atob(), akvv() runs, and its bebl
			// point replaces the label position.
			if (label.ajdi() == LabelPosition.BestFit)
			{
				label.atob().auwq = new Rectangle(ExportHelper.CeilingToInt(labelX), ExportHelper.CeilingToInt(labelY), ExportHelper.CeilingToInt((double)labelSize.Width), ExportHelper.CeilingToInt((double)labelSize.Height));
				label.atob().akvv();
				labelX = label.atob().bebl.X;
				labelY = label.atob().bebl.Y;
			}
			RectangleF labelRect = new RectangleF((float)labelX, (float)labelY, labelSize.Width, labelSize.Height);
			labelEntries.Add(new object[5] { seriesIndex, pointIndex, fraction, labelRect, primaryValues[0] });
			// Advances clockwise for startAngle and the opposite way for labelStartAngle.
			startAngle -= sweep;
			labelStartAngle += sweep;
		}
	}

	/// <summary>
	/// Returns the index of the slice whose range (start, start + sweep] contains angle, trying
	/// both angle and angle + 360 to catch slices that run past 360°, and returns 0 if neither try
	/// matches.
	/// </summary>
	private static int FindSliceIndex(double[] starts, double[] sweeps, double angle)
	{
		for (int i = 0; i < starts.Length; i++)
		{
			// % binds tighter than +, so the start is added unreduced to the sweep modulo 360.
			// Example: starts 54 and 200 with sweeps 146 and 214 give ranges (54, 200] and (200,
			// 414]; angle 30 misses both, and 390 on the second try falls in slice 1.
			if (angle > starts[i] % 360.0 && angle <= starts[i] + sweeps[i] % 360.0)
			{
				return i;
			}
		}
		angle += 360.0;
		for (int i = 0; i < starts.Length; i++)
		{
			if (angle > starts[i] % 360.0 && angle <= starts[i] + sweeps[i] % 360.0)
			{
				return i;
			}
		}
		return 0;
	}
}
