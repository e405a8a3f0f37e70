/*
 * Builds and paints a block arrow inside a rectangle: a shaft whose thickness and length come from
 * two adjustment values in 1/100000 units, plus a triangular head. BuildShapePath produces the
 * GraphicsPath that Draw uses for both fill and outline. ApplyBounds repeats the same size rules
 * to report the shaft area of a right-pointing arrow. Draw works between a canvas save and
 * restore, temporarily adjusts a linear gradient's angle around the fill, then draws any link and
 * the content.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapePainter : ShapeBase3
{
	/// <summary>
	/// Shaft height is height*adj0/100000 and shaft length is width*(1-adj1/(100000*aspect)), where
	/// aspect is width/height but forced to 1 for tall boxes. Without two values, both use half.
	/// For 200x100: aspect is 2, shaft height 50, shaft length 200*(1-50000/200000)=150, leaving a
	/// 50-wide head.
	/// </summary>
	internal static GraphicsPath BuildShapePath(Shape2 shape, RectangleF bounds, bool forFill)
	{
		float shaftHeight = 1f;
		float shaftLength = 1f;
		PointF[] points = new PointF[7];
		GraphicsPath graphicsPath = new GraphicsPath();
		float aspect = bounds.Width / bounds.Height;
		if (shape.GetAdjustments() != null)
		{
			if (shape.GetAdjustments().Values.Count > 1)
			{
				shaftHeight = bounds.Height * Convert.ToSingle(shape.GetAdjustments().Values[0]) / 100000f;
				if (bounds.Width < bounds.Height)
				{
					aspect = 1f;
				}
				shaftLength = bounds.Width * (1f - Convert.ToSingle(shape.GetAdjustments().Values[1]) / (100000f * aspect));
			}
			else
			{
				shaftHeight = bounds.Height * 0.5f;
				if (bounds.Width < bounds.Height)
				{
					aspect = 1f;
				}
				shaftLength = bounds.Width * (1f - 50000f / (100000f * aspect));
			}
		}
		else
		{
			shaftHeight = bounds.Height * 0.5f;
			if (bounds.Width < bounds.Height)
			{
				aspect = 1f;
			}
			shaftLength = bounds.Width * (1f - 50000f / (100000f * aspect));
		}
		// A zero-thickness shaft with no head gives null for fill, which callers must check. The
		// outline is then an open center line plus a vertical bar at the right edge.
		if (shaftHeight <= 0f && shaftLength == bounds.Width)
		{
			if (forFill)
			{
				return null;
			}
			points[0] = new PointF(bounds.X, bounds.Height / 2f + bounds.Y);
			points[1] = new PointF(bounds.Width + bounds.X, bounds.Y);
			points[2] = new PointF(bounds.Width + bounds.X, bounds.Height / 2f + bounds.Y);
			points[3] = new PointF(bounds.Width + bounds.X, bounds.Height + bounds.Y);
			graphicsPath.AddLine(points[0], points[2]);
			graphicsPath.AddLine(points[1], points[3]);
			graphicsPath.AddLine(points[2], points[3]);
			return graphicsPath;
		}
		// Here the head takes the whole width (for example, adj1 of 100000 in a square box gives
		// length 0). The result is a triangle pointing left for nesting 3 or 4, and right
		// otherwise.
		if (shaftLength <= 0f)
		{
			bool pointsLeft = shape.nesting == 3 || shape.nesting == 4;
			points[0] = new PointF(pointsLeft ? bounds.Width + bounds.X : bounds.X, bounds.Y);
			points[1] = new PointF(pointsLeft ? bounds.X : bounds.Width + bounds.X, bounds.Height / 2f + bounds.Y);
			points[2] = new PointF(pointsLeft ? bounds.Width + bounds.X : bounds.X, bounds.Height + bounds.Y);
			graphicsPath.AddLine(points[0], points[1]);
			graphicsPath.AddLine(points[1], points[2]);
			graphicsPath.AddLine(points[2], points[0]);
			return graphicsPath;
		}
		// For 200x100 at the origin, nesting 1 or 2 gives
		// (0,25),(150,25),(150,0),(200,50),(150,100),(150,75),(0,75). Nesting 3 and 4 mirror this,
		// with the tip at the left middle.
		switch (shape.nesting)
		{
		case 1:
		case 2:
			points[0] = new PointF(bounds.X, (bounds.Height - shaftHeight) / 2f + bounds.Y);
			points[1] = new PointF(shaftLength + bounds.X, (bounds.Height - shaftHeight) / 2f + bounds.Y);
			points[2] = new PointF(shaftLength + bounds.X, bounds.Y);
			points[3] = new PointF(bounds.Width + bounds.X, bounds.Height / 2f + bounds.Y);
			points[4] = new PointF(shaftLength + bounds.X, bounds.Height + bounds.Y);
			points[5] = new PointF(shaftLength + bounds.X, bounds.Height - (bounds.Height - shaftHeight) / 2f + bounds.Y);
			points[6] = new PointF(bounds.X, bounds.Height - (bounds.Height - shaftHeight) / 2f + bounds.Y);
			break;
		case 3:
		case 4:
			points[0] = new PointF(bounds.X, bounds.Height / 2f + bounds.Y);
			points[1] = new PointF(bounds.Width - shaftLength + bounds.X, bounds.Y);
			points[2] = new PointF(bounds.Width - shaftLength + bounds.X, (bounds.Height - shaftHeight) / 2f + bounds.Y);
			points[3] = new PointF(bounds.Width + bounds.X, (bounds.Height - shaftHeight) / 2f + bounds.Y);
			points[4] = new PointF(bounds.Width + bounds.X, (bounds.Height - shaftHeight) / 2f + shaftHeight + bounds.Y);
			points[5] = new PointF(bounds.Width - shaftLength + bounds.X, bounds.Height - (bounds.Height - shaftHeight) / 2f + bounds.Y);
			points[6] = new PointF(bounds.Width - shaftLength + bounds.X, bounds.Height + bounds.Y);
			break;
		}
		graphicsPath.AddLine(points[0], points[1]);
		graphicsPath.AddLine(points[1], points[2]);
		graphicsPath.AddLine(points[2], points[3]);
		graphicsPath.AddLine(points[3], points[4]);
		graphicsPath.AddLine(points[4], points[5]);
		graphicsPath.AddLine(points[5], points[6]);
		graphicsPath.AddLine(points[6], points[0]);
		graphicsPath.CloseFigure();
		// Only the seven-point path reaches this transform; the line and triangle cases have
		// already returned.
		if (shape.shadowEffects != null && shape.shadowEffects.transform != null)
		{
			graphicsPath.Transform(shape.shadowEffects.transform);
		}
		return graphicsPath;
	}

	/// <summary>
	/// Recomputes the same shaft sizes on a box at originX, originY sized like the shape.
	/// Degenerate sizes give RectangleF.Empty, and only nesting 1 replaces the incoming bounds.
	/// </summary>
	internal override RectangleF ApplyBounds(RectangleF bounds)
	{
		RectangleF shapeBounds = shape.GetBounds();
		RectangleF area = new RectangleF(originX, originY, shapeBounds.Width, shapeBounds.Height);
		PointF[] points = new PointF[7];
		float shaftHeight = 1f;
		float shaftLength = 1f;
		float aspect = area.Width / area.Height;
		if (shape.GetAdjustments() != null)
		{
			if (shape.GetAdjustments().Values.Count > 1)
			{
				shaftHeight = area.Height * Convert.ToSingle(shape.GetAdjustments().Values[0]) / 100000f;
				if (area.Width < area.Height)
				{
					aspect = 1f;
				}
				shaftLength = area.Width * (1f - Convert.ToSingle(shape.GetAdjustments().Values[1]) / (100000f * aspect));
			}
			else
			{
				shaftHeight = area.Height * 0.5f;
				if (area.Width < area.Height)
				{
					aspect = 1f;
				}
				shaftLength = area.Width * (1f - 50000f / (100000f * aspect));
			}
		}
		else
		{
			shaftHeight = area.Height * 0.5f;
			if (area.Width < area.Height)
			{
				aspect = 1f;
			}
			shaftLength = area.Width * (1f - 50000f / (100000f * aspect));
		}
		if (shaftHeight <= 0f && shaftLength == area.Width)
		{
			return RectangleF.Empty;
		}
		if (shaftHeight <= 0f && shaftLength <= 0f)
		{
			return RectangleF.Empty;
		}
		if (shape.nesting == 1)
		{
			points[0] = new PointF(area.X, (area.Height - shaftHeight) / 2f + area.Y);
			points[1] = new PointF(shaftLength + area.X, (area.Height - shaftHeight) / 2f + area.Y);
			points[2] = new PointF(shaftLength + area.X, area.Y);
			points[3] = new PointF(area.Width + area.X, area.Height / 2f + area.Y);
			points[4] = new PointF(shaftLength + area.X, area.Height + area.Y);
			points[5] = new PointF(shaftLength + area.X, area.Height - (area.Height - shaftHeight) / 2f + area.Y);
			points[6] = new PointF(area.X, area.Height - (area.Height - shaftHeight) / 2f + area.Y);
			// The overhang is the horizontal distance from the head base to where the head's upper
			// edge crosses the shaft top, found by similar triangles. For 200x100 defaults:
			// 25*50/50=25, giving X 0, Y 25, width 175, height 50.
			float overhang = (points[1].Y - points[2].Y) * (points[3].X - points[1].X) / (points[3].Y - points[2].Y);
			bounds.X = points[0].X;
			bounds.Y = points[0].Y;
			bounds.Width = points[1].X - points[0].X + overhang;
			bounds.Height = points[6].Y - points[0].Y;
		}
		return bounds;
	}

	internal override void Draw()
	{
		RectangleF shapeBounds = shape.GetBounds();
		RectangleF area = new RectangleF(originX, originY, shapeBounds.Width, shapeBounds.Height);
		// The saved state is restored at the end, so the antialias setting does not outlast this
		// call.
		GraphicsState graphicsState = canvas.Save();
		canvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);
		if (!shape.GetHandler().IsNone())
		{
			GraphicsPath graphicsPath = BuildShapePath(shape, area, true);
			if (graphicsPath != null)
			{
				bool rotateGradient = false;
				if (!shape.GetHandler().IsNone() && shape.GetHandler().GetFormat().GetGradientType() == GradientType.Linear && !shape.GetHandler().GetFormat().GetGradient().RotateWithShape())
				{
					rotateGradient = true;
				}
				// The angle is read first so it can be put back. When a transform is applied and a
				// linear gradient does not rotate with the shape, the shape's angle is subtracted
				// for the fill only.
				float angle = shape.GetHandler().GetFormat().GetGradient().Angle();
				if (transformApplied && rotateGradient)
				{
					GradientFill2 gradient = shape.GetHandler().GetFormat().GetGradient();
					gradient.SetAngle(gradient.Angle() - shape.GetAngle());
				}
				Brush brush = BrushTransforms.CreateDefaultPathBrush(shape.GetHandler(), graphicsPath);
				canvas.FillPath(brush, graphicsPath);
				brush.Dispose();
				if (transformApplied && rotateGradient)
				{
					shape.GetHandler().GetFormat().GetGradient().SetAngle(angle);
				}
				graphicsPath.Dispose();
			}
		}
		if (!shape.GetOutline().IsNone())
		{
			// Never null, because only the fill request can return null.
			GraphicsPath graphicsPath2 = BuildShapePath(shape, area, false);
			OutlinePen pen = BrushTransforms.CreatePen(shape.GetOutline());
			canvas.DrawPath(pen, graphicsPath2);
			graphicsPath2.Dispose();
			pen.Dispose();
		}
		CellLink link = shape.model.GetLink();
		if (link != null && link.GetPath() != null && shape.swapAxes)
		{
			canvas.DrawLink(shape.GetBounds(), link.GetPath());
		}
		DrawContent();
		canvas.Restore(graphicsState);
	}

	/// <summary>
	/// With no children, no anchor and an end arrow other than Center, the bounds are kept, with
	/// negative sizes lifted to 0.001. Otherwise the box takes the given height around the same
	/// vertical center: Y 100, height 20 and target 30 give offset 5, so Y becomes 95, height 30,
	/// center still 110.
	/// </summary>
	internal override RectangleF CreateFixedHeightBounds(RectangleF bounds, int height)
	{
		if (shape.GetChildren().Count == 0 && shape.model.GetAnchorType() == AnchorType.None && shape.GetEndArrow() != AutoFitMode.Center)
		{
			if (bounds.Width < 0f)
			{
				bounds.Width = 0.001f;
			}
			if (bounds.Height < 0f)
			{
				bounds.Height = 0.001f;
			}
			return bounds;
		}
		float offset = ((float)height - bounds.Height) / 2f;
		bounds = new RectangleF(bounds.X, bounds.Y - offset, bounds.Width, height);
		return bounds;
	}

	/// <summary>
	/// Head length is half the shorter side, or the shorter side times adjustment item 1 used
	/// directly as a factor. For 200x100 at the origin the points are head base top (150,0), tail
	/// (0,50), head base bottom (150,100) and tip (200,50).
	/// </summary>
	internal static PointF[] GetConnectionPoints(RectangleF bounds, CopyableItem adjustments)
	{
		float left = bounds.Left;
		float top = bounds.Top;
		float right = bounds.Right;
		float bottom = bounds.Bottom;
		float middleY = top + bounds.Height / 2f;
		float width = bounds.Width;
		float height = bounds.Height;
		float headLength = Math.Min(width, height) * 0.5f;
		if (adjustments != null && adjustments.GetOrCreateItems().Count > 1)
		{
			headLength = Math.Min(width, height) * (float)adjustments.GetOrCreateItems()[1].GetValue();
		}
		return new PointF[4]
		{
			new PointF(right - headLength, top),
			new PointF(left, middleY),
			new PointF(right - headLength, bottom),
			new PointF(right, middleY)
		};
	}
}
