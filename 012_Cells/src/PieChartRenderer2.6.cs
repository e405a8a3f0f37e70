/*
 * Works out where pie-slice data labels sit and how their leader lines attach. Two offset routines
 * move a label's corner by its angle in degrees. ComputeLabelBounds places a box on an inset,
 * exploded radius, LabelOverlaps tests that box against the slice wedge with GDI+ regions, and
 * FindFreeLabelPosition steps the angle half a degree at a time using both. The other static
 * methods read and write DataLabel2 state reached through the series' shape nodes (Bounds,
 * LeaderAnchor, LeaderBendPoint); an empty bend point marks a label whose leader is still unset.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal partial struct PieChartRenderer2
{
	private static void OffsetLabelByQuadrant(ref double x, ref double y, double angle, SizeF size)
	{
		double margin = 17.5;
		double span = 2.0 * margin;
		// Near -90 or -270 the horizontal shift ramps linearly over a 35-degree span. At angle -90
		// it gives (-90+17.5+90)*w/35 = w/2, centring the box. From -107.5 down to -252.5 the full
		// width is taken off.
		if (angle <= -90.0 + margin && angle >= -90.0 - margin)
		{
			x -= (-90.0 + margin - angle) * (double)size.Width / span;
		}
		else if (angle <= -90.0 - margin && angle >= -270.0 + margin)
		{
			x -= (double)size.Width;
		}
		else if (angle <= -270.0 + margin && angle >= -270.0 - margin)
		{
			x -= (angle - (-270.0 - margin)) * (double)size.Width / span;
		}
		else if (angle >= 90.0 - margin && angle <= 90.0)
		{
			x -= (angle - (90.0 - margin)) * (double)size.Width / span;
		}
		// Vertical ramps span 90 degrees. At -135 the shift is 0 and at -225 it is the full
		// height.
		if (angle <= -135.0 && angle >= -225.0)
		{
			y += (-135.0 - angle) * (double)size.Height / 90.0;
			// A one-degree band between -201 and -200, for labels wider than 150, adds 0.65 of the
			// height on top of the ramp.
			if (angle < -200.0 && angle > -201.0 && (double)size.Width > 150.0)
			{
				y += (double)size.Height * 0.65f;
			}
		}
		else if ((angle <= -225.0 && angle >= -315.0) || (angle <= 90.0 && angle >= 45.0))
		{
			y += (double)size.Height;
		}
		else if (angle < -315.0 && angle >= -360.0)
		{
			// At -315 this gives (90)*h/90 = h, and at -360 it gives 45*h/90 = h/2. That matches
			// what the next branch gives at angle 0.
			y += (angle - -405.0) * (double)size.Height / 90.0;
		}
		else if (angle <= 45.0 && angle >= -45.0)
		{
			y += (angle - -45.0) * (double)size.Height / 90.0;
		}
	}

	/// <summary>
	/// Same approach with 45-degree ramps centred on -90, -270 and 90. At -90, (-90+112.5)*w/45 =
	/// w/2. The 67.5..90 ramp starts at w and reaches w/2 at 90.
	/// </summary>
	private static void OffsetLabelByOctant(ref double x, ref double y, double angle, SizeF size)
	{
		if (angle >= -112.5 && angle <= -67.5)
		{
			x -= (angle - -112.5) * (double)size.Width / 45.0;
		}
		else if (angle >= -292.5 && angle <= -247.5)
		{
			x -= (-247.5 - angle) * (double)size.Width / 45.0;
		}
		else if (angle > 67.5 && angle <= 90.0)
		{
			x -= (112.5 - angle) * (double)size.Width / 45.0;
		}
		else if ((angle >= -67.5 && angle <= 67.5) || angle <= -292.5)
		{
			x -= (double)size.Width;
		}
		// At 0 degrees, (22.5-0)*h/45 = h/2. The ramp below -337.5 reaches the same h/2 at -360.
		if (angle <= 22.5 && angle >= -22.5)
		{
			y += (22.5 - angle) * (double)size.Height / 45.0;
		}
		else if (angle <= -337.5)
		{
			y += (-337.5 - angle) * (double)size.Height / 45.0;
		}
		else if (angle >= -202.5 && angle <= -157.5)
		{
			y += (angle - -202.5) * (double)size.Height / 45.0;
		}
		else if (angle >= -157.5 && angle <= -22.5)
		{
			y += (double)size.Height;
		}
	}

	/// <summary>
	/// Returns true when part of the label box lies outside the slice wedge, as reported by the
	/// canvas graphics.
	/// </summary>
	private static bool LabelOverlaps(Canvas canvas, float pieStartAngle, float sliceEndAngle, float sweepAngle, float radius, float explodeDistance, RectangleF labelBounds, DataLabel2 label)
	{
		ChartArea chartArea = label.GetParent().GetChartArea();
		// In low-memory mode, chart areas above 2,000,000 pixels skip the region test and report
		// an overlap.
		if (DiagnosticsHelper.IsLowMemoryMode() && chartArea.PixelWidth * chartArea.PixelHeight > 2000000)
		{
			return true;
		}
		GraphicsPath outerPath = new GraphicsPath();
		// Starts at (-W/2,-H/2) and is 3W/2 by 3H/2, using integer division. XOR with the wedge
		// leaves the area around the slice.
		RectangleF outerRect = new RectangleF((float)(-chartArea.PixelWidth / 2), (float)(-chartArea.PixelHeight / 2), (float)(chartArea.PixelWidth * 3 / 2), (float)(chartArea.PixelHeight * 3 / 2));
		outerPath.AddRectangle(outerRect);
		GraphicsPath piePath = new GraphicsPath();
		// Slice mid-angle in radians. The wedge centre moves explodeDistance along it, the same
		// offset ComputeLabelBounds adds to the label.
		double midAngle = (double)(sliceEndAngle - sweepAngle / 2f) * 3.141592653589793 / 180.0 % 6.2831853071795862;
		double centerX = (double)explodeDistance * Math.Cos(midAngle);
		double centerY = (double)explodeDistance * Math.Sin(midAngle);
		// Y is built as centerY + radius and then negated in AddPie. The label rectangle below
		// gets the same negation, so both shapes share one frame.
		RectangleF pieRect = new RectangleF((float)centerX - radius, (float)centerY + radius, 2f * radius, 2f * radius);
		piePath.AddPie(pieRect.X, 0f - pieRect.Y, pieRect.Width, pieRect.Height, pieStartAngle, sweepAngle);
		Region region = new Region(outerPath);
		region.Xor(piePath);
		outerPath.Dispose();
		piePath.Dispose();
		// With no drawn border, the box is shrunk before testing. Pie-of-pie labels use their own
		// paddings plus one pixel per side instead of InitialDepth.
		if (label.GetParent().GetBorder().GetLineStyle() == 0 || label.GetParent().GetBorder().GetColor().IsEmpty)
		{
			if (!(label.GetParent().GetShape() is ShapeNode3 shapeNode) || shapeNode.GetOwner().GetChartGroup().GetChartType() != ChartType2.PIE_OF_PIE)
			{
				labelBounds.Inflate(-InitialDepth - 1, -InitialDepth - 1);
			}
			else
			{
				labelBounds.X += label.GetPaddingLeft() + 1f;
				labelBounds.Y += label.GetPaddingTop() + 1f;
				labelBounds.Width -= label.GetPaddingLeft() + label.GetPaddingRight() + 2f;
				labelBounds.Height -= label.GetPaddingTop() + label.GetPaddingBottom() + 2f;
			}
		}
		RectangleF rectangle = new RectangleF(labelBounds.X, 0f - labelBounds.Y, labelBounds.Width, labelBounds.Height);
		region.Intersect(rectangle);
		// Any area left after intersecting with the out-of-slice region means the box crosses the
		// slice edge.
		if (canvas.GetGraphics().HasVisibleArea(region))
		{
			region.Dispose();
			region = null;
			return true;
		}
		region.Dispose();
		region = null;
		return false;
	}

	/// <summary>
	/// Returns PointF.Empty when no tested angle overlapped in either direction.
	/// </summary>
	private static PointF FindFreeLabelPosition(Canvas canvas, float pieStartAngle, float sliceEndAngle, float sweepAngle, float radius, float explodeDistance, SizeF labelSize, DataLabel2 label)
	{
		float midAngle = sliceEndAngle - sweepAngle / 2f;
		float travelled = 0f;
		float blockedSpan = 0f;
		float step = -0.5f;
		bool foundOverlap = false;
		// Mid-angles in (-90,0) or [-270,-180) walk toward the slice start (sliceEnd - sweep)
		// first, then toward sliceEnd. All other mid-angles use the reverse order.
		if ((midAngle > -90f && midAngle < 0f) || (midAngle >= -270f && midAngle < -180f))
		{
			foundOverlap = false;
			float angle = midAngle;
			RectangleF bounds;
			while (angle > sliceEndAngle - sweepAngle)
			{
				angle += step;
				bounds = ComputeLabelBounds(radius, angle, labelSize, sliceEndAngle, sweepAngle, explodeDistance);
				travelled += step;
				if (LabelOverlaps(canvas, pieStartAngle, sliceEndAngle, sweepAngle, radius, explodeDistance, bounds, label))
				{
					blockedSpan += step;
					if (!foundOverlap)
					{
						foundOverlap = true;
					}
					continue;
				}
				// Free steps before the first overlap are passed over; the first free step after
				// an overlap ends the search. The result angle is midAngle + travelled -
				// blockedSpan/2. For example, midAngle -45 with overlaps at -45.5, -46 and -46.5
				// and a free box at -47 gives -45 - 2 + 0.75 = -46.25.
				if (foundOverlap)
				{
					bounds = ComputeLabelBounds(radius, midAngle + travelled - blockedSpan / 2f, labelSize, sliceEndAngle, sweepAngle, explodeDistance);
					return bounds.Location;
				}
			}
			// Reaching the slice start after an overlap uses the same formula with the final
			// totals.
			if (foundOverlap)
			{
				bounds = ComputeLabelBounds(radius, midAngle + travelled - blockedSpan / 2f, labelSize, sliceEndAngle, sweepAngle, explodeDistance);
				return bounds.Location;
			}
			// The counters are cleared so the second direction measures from midAngle again.
			foundOverlap = false;
			angle = midAngle;
			travelled = 0f;
			blockedSpan = 0f;
			while (angle < sliceEndAngle)
			{
				// Subtracting the negative step moves the angle up toward sliceEnd, so travelled
				// and blockedSpan grow positive.
				angle -= step;
				bounds = ComputeLabelBounds(radius, angle, labelSize, sliceEndAngle, sweepAngle, explodeDistance);
				travelled -= step;
				if (LabelOverlaps(canvas, pieStartAngle, sliceEndAngle, sweepAngle, radius, explodeDistance, bounds, label))
				{
					blockedSpan -= step;
					if (!foundOverlap)
					{
						foundOverlap = true;
					}
				}
				else
				{
					if (!foundOverlap)
					{
						continue;
					}
					bounds = ComputeLabelBounds(radius, midAngle + travelled - blockedSpan / 2f, labelSize, sliceEndAngle, sweepAngle, explodeDistance);
					return bounds.Location;
				}
			}
			if (foundOverlap)
			{
				bounds = ComputeLabelBounds(radius, midAngle + travelled - blockedSpan / 2f, labelSize, sliceEndAngle, sweepAngle, explodeDistance);
				return bounds.Location;
			}
		}
		else
		{
			foundOverlap = false;
			float angle = midAngle;
			RectangleF bounds;
			while (angle < sliceEndAngle)
			{
				angle -= step;
				bounds = ComputeLabelBounds(radius, angle, labelSize, sliceEndAngle, sweepAngle, explodeDistance);
				travelled -= step;
				if (LabelOverlaps(canvas, pieStartAngle, sliceEndAngle, sweepAngle, radius, explodeDistance, bounds, label))
				{
					blockedSpan -= step;
					if (!foundOverlap)
					{
						foundOverlap = true;
					}
					continue;
				}
				if (foundOverlap)
				{
					bounds = ComputeLabelBounds(radius, midAngle + travelled - blockedSpan / 2f, labelSize, sliceEndAngle, sweepAngle, explodeDistance);
					return bounds.Location;
				}
			}
			if (foundOverlap)
			{
				bounds = ComputeLabelBounds(radius, midAngle + travelled - blockedSpan / 2f, labelSize, sliceEndAngle, sweepAngle, explodeDistance);
				return bounds.Location;
			}
			foundOverlap = false;
			angle = midAngle;
			travelled = 0f;
			blockedSpan = 0f;
			while (angle > sliceEndAngle - sweepAngle)
			{
				angle += step;
				bounds = ComputeLabelBounds(radius, angle, labelSize, sliceEndAngle, sweepAngle, explodeDistance);
				travelled += step;
				if (LabelOverlaps(canvas, pieStartAngle, sliceEndAngle, sweepAngle, radius, explodeDistance, bounds, label))
				{
					blockedSpan += step;
					if (!foundOverlap)
					{
						foundOverlap = true;
					}
				}
				else
				{
					if (!foundOverlap)
					{
						continue;
					}
					bounds = ComputeLabelBounds(radius, midAngle + travelled - blockedSpan / 2f, labelSize, sliceEndAngle, sweepAngle, explodeDistance);
					return bounds.Location;
				}
			}
			if (foundOverlap)
			{
				return ComputeLabelBounds(radius, midAngle + travelled - blockedSpan / 2f, labelSize, sliceEndAngle, sweepAngle, explodeDistance).Location;
			}
		}
		// Only reached when neither walk ever hit an overlap.
		return PointF.Empty;
	}

	private static RectangleF ComputeLabelBounds(double radius, double angle, SizeF labelSize, float sliceEndAngle, float sweepAngle, float explodeDistance)
	{
		// The % operator keeps the sign, so -400 becomes -40.
		angle %= 360.0;
		double radians = angle * 3.141592653589793 / 180.0;
		// The radius is reduced by the LabelInset fraction before the corner is placed on the
		// circle.
		radius -= radius * (double)LabelInset;
		double x = radius * Math.Cos(radians);
		double y = radius * Math.Sin(radians);
		// On the right half, the box is moved left by its width so its right edge sits on the
		// point. For angles in (-180,0), Y grows by the height.
		if ((angle < 90.0 && angle > -90.0) || angle < -270.0)
		{
			x -= (double)labelSize.Width;
		}
		if (angle > -180.0 && angle < 0.0)
		{
			y += (double)labelSize.Height;
		}
		// Uses the slice mid-angle, not the label angle, so every label of a slice shifts by the
		// same explode vector as its wedge.
		radians = (double)(sliceEndAngle - sweepAngle / 2f) * 3.141592653589793 / 180.0 % 6.2831853071795862;
		double offsetX = (double)explodeDistance * Math.Cos(radians);
		double offsetY = (double)explodeDistance * Math.Sin(radians);
		x += offsetX;
		y += offsetY;
		return new RectangleF((float)x, (float)y, labelSize.Width, labelSize.Height);
	}

	/// <summary>
	/// Only points whose renderer reports LabelPosition.POINTS are marked. A label that already has
	/// a bend point keeps it.
	/// </summary>
	internal static void InitializeLeaderPoints(Series series, double baseLength)
	{
		ArrayList pointIndices = new ArrayList();
		if (!series.ShowLeaderLines())
		{
			return;
		}
		double leaderLength = baseLength * (double)DistanceScale;
		for (int i = 0; i < series.GetPoints().Count; i++)
		{
			if (series.GetPoints()[i].CreateShapeRenderer().GetLabelPosition() != LabelPosition.POINTS)
			{
				continue;
			}
			pointIndices.Add(i);
			DataLabel2 label = series.GetPoints().GetShapeNode(i).GetLineFormat();
			label.HasLeaderLine = true;
			if (label.LeaderBendPoint.IsEmpty)
			{
				// Right-side labels anchor at the middle of their left edge, with the bend
				// leaderLength further left. Left-side labels mirror this from the right edge.
				if (!label.IsLeftSide())
				{
					label.LeaderAnchor = new PointF(label.Bounds.X, label.Bounds.Y + label.Bounds.Height / 2f);
					label.LeaderBendPoint = new PointF(label.Bounds.X - (float)leaderLength, label.LeaderAnchor.Y);
				}
				else
				{
					label.LeaderAnchor = new PointF(label.Bounds.Right, label.Bounds.Top + label.Bounds.Height / 2f);
					label.LeaderBendPoint = new PointF(label.Bounds.Right + (float)leaderLength, label.LeaderAnchor.Y);
				}
			}
		}
	}

	/// <summary>
	/// Moves each grouped label without a bend point out from its SlicePoint, then sets its anchor
	/// and bend from the new Bounds.
	/// </summary>
	internal static void PlaceLabelEnds(Series series, double baseLength, ArrayList groups)
	{
		double leaderLength = baseLength * (double)DistanceScale;
		double offsetLength = leaderLength;
		for (int i = 0; i < groups.Count; i++)
		{
			IntList group = (IntList)groups[i];
			for (int j = 0; j < group.GetCount(); j++)
			{
				DataLabel2 label = series.GetPoints().GetShapeNode(group[j]).GetLineFormat();
				label.HasLeaderLine = true;
				if (!label.LeaderBendPoint.IsEmpty)
				{
					continue;
				}
				if (!label.IsLeftSide())
				{
					// Label.Angle is in radians here. A right-side label at exactly -270 degrees
					// keeps its current X.
					if (!DoubleComparer.AreEqual(label.Angle * 180.0 / 3.141592653589793, -270.0))
					{
						// Example: leaderLength 10 and angle 0 give X = SlicePoint.X + 10 + 10.
						// The anchor is then at SlicePoint.X + 20 and the bend at SlicePoint.X +
						// 10.
						label.Bounds.X = (float)((double)label.SlicePoint.X + leaderLength + offsetLength * Math.Abs(Math.Cos(label.Angle)));
					}
				}
				else
				{
					label.Bounds.X = (float)((double)label.SlicePoint.X - (double)label.Bounds.Width - leaderLength - offsetLength * Math.Abs(Math.Cos(label.Angle)));
				}
				// Lower-half labels add the vertical offset and upper-half ones subtract it. Half
				// the height is removed in both cases so the box's middle lines up with the offset
				// point.
				if (label.IsLowerHalf())
				{
					label.Bounds.Y = (float)((double)label.SlicePoint.Y + offsetLength * Math.Abs(Math.Sin(label.Angle)) - (double)(label.Bounds.Height / 2f));
				}
				else
				{
					label.Bounds.Y = (float)((double)label.SlicePoint.Y - offsetLength * Math.Abs(Math.Sin(label.Angle)) - (double)(label.Bounds.Height / 2f));
				}
				if (!label.IsLeftSide())
				{
					label.LeaderAnchor = new PointF(label.Bounds.X, label.Bounds.Y + label.Bounds.Height / 2f);
					label.LeaderBendPoint = new PointF(label.Bounds.X - (float)leaderLength, label.LeaderAnchor.Y);
				}
				else
				{
					label.LeaderAnchor = new PointF(label.Bounds.Right, label.Bounds.Top + label.Bounds.Height / 2f);
					label.LeaderBendPoint = new PointF(label.Bounds.Right + (float)leaderLength, label.LeaderAnchor.Y);
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds anchor and bend from the current Bounds for each grouped label not listed in
	/// excluded. Existing bend points are overwritten, and excluded is scanned linearly for every
	/// label.
	/// </summary>
	internal static void ShiftLabelsExcept(Series series, double baseLength, ArrayList groups, IntList excluded)
	{
		double leaderLength = baseLength * (double)DistanceScale;
		for (int i = 0; i < groups.Count; i++)
		{
			IntList group = (IntList)groups[i];
			for (int j = 0; j < group.GetCount(); j++)
			{
				bool isExcluded = false;
				for (int k = 0; k < excluded.GetCount(); k++)
				{
					if (group[j] == excluded[k])
					{
						isExcluded = true;
						break;
					}
				}
				if (!isExcluded)
				{
					DataLabel2 label = series.GetPoints().GetShapeNode(group[j]).GetLineFormat();
					if (!label.IsLeftSide())
					{
						label.LeaderAnchor = new PointF(label.Bounds.X, label.Bounds.Y + label.Bounds.Height / 2f);
						label.LeaderBendPoint = new PointF(label.Bounds.X - (float)leaderLength, label.LeaderAnchor.Y);
					}
					else
					{
						label.LeaderAnchor = new PointF(label.Bounds.Right, label.Bounds.Top + label.Bounds.Height / 2f);
						label.LeaderBendPoint = new PointF(label.Bounds.Right + (float)leaderLength, label.LeaderAnchor.Y);
					}
				}
			}
		}
	}

	/// <summary>
	/// ArrangeAroundPivot runs for every group before any reset, so resetIndices is read only after
	/// all groups are processed.
	/// </summary>
	internal static void ResetLabelLayout(Series series, ArrayList groups, Rectangle plotBounds, Rectangle pieBounds, IntList resetIndices)
	{
		for (int i = 0; i < groups.Count; i++)
		{
			IntList group = (IntList)groups[i];
			ArrangeAroundPivot(series, group, plotBounds, pieBounds, resetIndices);
		}
		// Listed labels return to InitialBounds with empty anchor and bend. The IsEmpty checks in
		// InitializeLeaderPoints and PlaceLabelEnds then treat them as not yet placed.
		for (int j = 0; j < resetIndices.GetCount(); j++)
		{
			DataLabel2 label = series.GetPoints().GetShapeNode(resetIndices[j]).GetLineFormat();
			label.Bounds = label.InitialBounds;
			label.LeaderAnchor = PointF.Empty;
			label.LeaderBendPoint = PointF.Empty;
		}
	}
}
