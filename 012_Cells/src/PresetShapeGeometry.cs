/*
 * Draws a shape made of a triangular head and a rectangular stem, with the apex at the top for
 * nesting 1 and 4 and at the bottom for 2 and 3. BuildPaths derives the outline and a text
 * rectangle from the bounds and adjustment values. CreatePath keeps the outline and stores the
 * text rectangle's bounds in textBounds for DrawContent. Draw fills and strokes inside a saved
 * graphics state, then draws the text, turned a half turn for nesting 2 and 3.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PresetShapeGeometry : ShapeBase3
{
	internal PresetShapeGeometry(Canvas canvas, float x, float y, Shape2 shape) : base(canvas, x, y, shape)
	{
		// Text uses the whole shape rectangle until CreatePath runs; if the shape has neither fill
		// nor outline, Draw never replaces it.
		textBounds = new RectangleF(x, y, shape.GetBounds().Width, shape.GetBounds().Height);
	}

	internal override GraphicsPath CreatePath(RectangleF a)
	{
		GraphicsPath[] paths = BuildPaths(ShapeSettings, a, false);
		textBounds = paths[1].GetBounds();
		paths[1].Dispose();
		return paths[0];
	}

	/// <summary>
	/// Returns {outline, text area}, or null only when e is true and the shape collapses to lines.
	/// stemWidth is the first adjustment per 100000 of the width; headHeight is the stem's length,
	/// from the height less the second adjustment (default 50000) divided by the height-to-width
	/// ratio of tall boxes. Example: 100 by 200 with no adjustments gives stemWidth 50, ratio 2,
	/// headHeight 200 * (1 - 50000 / 200000) = 150, leaving 50 for the head.
	/// </summary>
	internal static GraphicsPath[] BuildPaths(Shape2 a, RectangleF b, bool e)
	{
		float stemWidth = 1f;
		float headHeight = 1f;
		PointF[] points = new PointF[7];
		GraphicsPath outline = new GraphicsPath();
		GraphicsPath textArea = new GraphicsPath();
		float ratio = b.Height > b.Width ? b.Height / b.Width : 1f;
		if (a.GetAdjustments() != null && a.GetAdjustments().Values.Count > 0)
		{
			stemWidth = b.Width * Convert.ToSingle(a.GetAdjustments().Values[0]) / 100000f;
			headHeight = b.Height * (1f - (a.GetAdjustments().Values.Count > 1 ? Convert.ToSingle(a.GetAdjustments().Values[1]) : 50000f) / (100000f * ratio));
		}
		else
		{
			stemWidth = b.Width * 0.5f;
			headHeight = b.Height * (1f - 50000f / (100000f * ratio));
		}
		// With no stem width and no stem length the outline is open lines: the top edge and a
		// centre line down from it, with an empty text path.
		if (stemWidth <= 0f && headHeight == b.Height)
		{
			if (e)
			{
				return null;
			}
			points[0] = new PointF(b.X, b.Y);
			points[1] = new PointF(b.X + b.Width / 2f, b.Y);
			points[2] = new PointF(b.X + b.Width, b.Y);
			points[3] = new PointF(b.X + b.Width / 2f, b.Height + b.Y);
			outline.AddLine(points[0], points[1]);
			outline.AddLine(points[1], points[2]);
			outline.AddLine(points[1], points[3]);
		}
		else if (headHeight <= 0f)
		{
			// A non-positive stem length leaves only the head, so the outline is one triangle.
			bool pointsDown = a.nesting == 2 || a.nesting == 3;
			points[0] = new PointF(b.X + b.Width / 2f, pointsDown ? b.Height + b.Y : b.Y);
			points[1] = new PointF(b.X + b.Width, pointsDown ? b.Y : b.Height + b.Y);
			points[2] = new PointF(b.X, pointsDown ? b.Y : b.Height + b.Y);
			outline.AddLine(points[0], points[1]);
			outline.AddLine(points[1], points[2]);
			outline.AddLine(points[2], points[0]);
		}
		else
		{
			switch (a.nesting)
			{
			case 1:
			case 4:
			{
				points[0] = new PointF(b.X, b.Height - headHeight + b.Y);
				points[1] = new PointF(b.X + b.Width / 2f, b.Y);
				points[2] = new PointF(b.X + b.Width, b.Height - headHeight + b.Y);
				points[3] = new PointF(b.X + (b.Width - stemWidth) / 2f + stemWidth, b.Height - headHeight + b.Y);
				points[4] = new PointF(b.X + (b.Width - stemWidth) / 2f + stemWidth, b.Height + b.Y);
				points[5] = new PointF(b.X + (b.Width - stemWidth) / 2f, b.Height + b.Y);
				points[6] = new PointF(b.X + (b.Width - stemWidth) / 2f, b.Height - headHeight + b.Y);
				PointF corner;
				PointF[] headEdge = new PointF[] { points[0], points[1] };
				PointF[] stemEdge = new PointF[] { points[5], points[6] };
				// The text rectangle runs from where the stem's side meets the head's slanted
				// edge, when TryIntersect reports a point, to the stem's far bottom corner.
				if (!BrushTransforms.TryIntersect(headEdge, stemEdge, out corner))
				{
					corner = points[6];
				}
				textArea.AddRectangle(new RectangleF(corner, new SizeF(points[4].X - corner.X, points[4].Y - corner.Y)));
				break;
			}
			case 2:
			case 3:
			{
				points[0] = new PointF(b.X + (b.Width - stemWidth) / 2f, b.Y);
				points[1] = new PointF(b.X + (b.Width - stemWidth) / 2f + stemWidth, b.Y);
				points[2] = new PointF(b.X + (b.Width - stemWidth) / 2f + stemWidth, headHeight + b.Y);
				points[3] = new PointF(b.X + b.Width, headHeight + b.Y);
				points[4] = new PointF(b.X + b.Width / 2f, b.Height + b.Y);
				points[5] = new PointF(b.X, headHeight + b.Y);
				points[6] = new PointF(b.X + (b.Width - stemWidth) / 2f, headHeight + b.Y);
				PointF corner;
				PointF[] stemEdge = new PointF[] { points[1], points[2] };
				PointF[] headEdge = new PointF[] { points[3], points[4] };
				if (!BrushTransforms.TryIntersect(stemEdge, headEdge, out corner))
				{
					corner = points[2];
				}
				textArea.AddRectangle(new RectangleF(points[0], new SizeF(corner.X - points[0].X, corner.Y - points[0].Y)));
				break;
			}
			}
			outline.AddLine(points[0], points[1]);
			outline.AddLine(points[1], points[2]);
			outline.AddLine(points[2], points[3]);
			outline.AddLine(points[3], points[4]);
			outline.AddLine(points[4], points[5]);
			outline.AddLine(points[5], points[6]);
			outline.AddLine(points[6], points[0]);
			outline.CloseFigure();
		}
		return new GraphicsPath[] { outline, textArea };
	}

	internal override void DrawContent()
	{
		int kind = ShapeSettings.nesting;
		if (kind == 2 || kind == 3)
		{
			float centerX = textBounds.X + textBounds.Width / 2f;
			float centerY = textBounds.Y + textBounds.Height / 2f;
			// This matrix maps (x, y) to (2cx - x, 2cy - y), a half turn about the text centre:
			// centre (50, 100) sends (40, 90) to (60, 110).
			Matrix flip = new Matrix(-1f, 0f, 0f, -1f, centerX * 2f, centerY * 2f);
			GraphicsCanvas.MultiplyTransform(flip);
		}
		base.DrawText(textBounds);
	}

	internal override RectangleF ApplyBounds(RectangleF a)
	{
		return a;
	}

	internal override void Draw()
	{
		RectangleF bounds = new RectangleF(originX, originY, ShapeSettings.GetBounds().Width, ShapeSettings.GetBounds().Height);
		GraphicsState state = GraphicsCanvas.Save();
		GraphicsCanvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);
		// The gradient angle changes only for this fill: by the shape's angle when a transform is
		// applied and a fill of type 0 does not rotate with the shape, and by 180 for nesting 2
		// and 3; the saved angle is restored afterwards.
		if (!ShapeSettings.GetHandler().IsNoFill())
		{
			GraphicsPath path = CreatePath(bounds);
			if (path != null)
			{
				bool rotateFill = false;
				if (!ShapeSettings.GetHandler().IsNoFill() && ShapeSettings.GetHandler().GetFillFormat().GetFillType() == 0 && !ShapeSettings.GetHandler().GetFillFormat().GetGradient().RotateWithShape())
				{
					rotateFill = true;
				}
				float angle = ShapeSettings.GetHandler().GetFillFormat().GetGradient().Angle();
				if (transformApplied & rotateFill)
				{
					GradientFill2 gradient = ShapeSettings.GetHandler().GetFillFormat().GetGradient();
					gradient.SetAngle(gradient.Angle() - ShapeSettings.GetAngle());
				}
				if (ShapeSettings.nesting == 2 || ShapeSettings.nesting == 3)
				{
					GradientFill2 gradient = ShapeSettings.GetHandler().GetFillFormat().GetGradient();
					gradient.SetAngle(gradient.Angle() - 180f);
				}
				Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetHandler(), path);
				GraphicsCanvas.FillPath(brush, path);
				brush.Dispose();
				if ((transformApplied & rotateFill) || ShapeSettings.nesting == 2 || ShapeSettings.nesting == 3)
				{
					ShapeSettings.GetHandler().GetFillFormat().GetGradient().SetAngle(angle);
				}
				path.Dispose();
			}
		}
		if (!ShapeSettings.GetOutline().IsNone())
		{
			GraphicsPath outlinePath = CreatePath(bounds);
			OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.GetOutline());
			GraphicsCanvas.DrawPath(pen, outlinePath);
			outlinePath.Dispose();
			pen.Dispose();
		}
		GraphicsCanvas.Restore(state);
		DrawContent();
	}

	/// <summary>
	/// Returns top centre, left, bottom centre and right points, the side points set down by
	/// min(width, height) times the second item's value, or half of it by default; 100 by 60 at the
	/// origin gives (50, 0), (0, 30), (50, 60), (100, 30).
	/// </summary>
	internal static PointF[] GetCalloutPoints(RectangleF a, CopyableItem b)
	{
		float left = a.X;
		float top = a.Y;
		float right = a.X + a.Width;
		float bottom = a.Y + a.Height;
		float centerX = left + a.Width / 2f;
		float width = a.Width;
		float height = a.Height;
		float offset = Math.Min(width, height) * 0.5f;
		if (b != null && b.GetOrCreateItems().Count > 1)
		{
			offset = Math.Min(width, height) * (float)b.GetOrCreateItems()[1].GetValue();
		}
		return new PointF[]
		{
			new PointF(centerX, top),
			new PointF(left, top + offset),
			new PointF(centerX, bottom),
			new PointF(right, top + offset)
		};
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RectangleF textBounds;
}
