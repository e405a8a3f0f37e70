/*
 * Draws a full ellipse in the right third of the bounds and a body that runs to a left
 * half-ellipse, places text between them, and computes five reference points. Fill and outline are
 * each skipped when their settings are none. The graphics state is saved before drawing and
 * restored after the content is drawn.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class DoubleBracketShape : ShapeBase3
{
	internal override void Draw()
	{
		float num = base.currentX;
		float num2 = base.currentY;
		float width = base.ShapeSettings.GetBounds().Width;
		float height = base.ShapeSettings.GetBounds().Height;
		System.Drawing.RectangleF rectangleF = new System.Drawing.RectangleF(num, num2, width, height);
		GraphicsState gState = base.GraphicsCanvas.Save();
		base.GraphicsCanvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddRectangle(rectangleF);
		System.Drawing.Brush brush = BrushTransforms.CreateDefaultPathBrush(base.ShapeSettings.GetFill(), graphicsPath);
		OutlinePen pen = BrushTransforms.CreatePen(base.ShapeSettings.GetLine());
		if (!base.ShapeSettings.GetFill().IsNone())
		{
			// Both ellipses are a third of the width wide. For width 60 the right one spans x+40
			// to x+60 and the left one x to x+20, so their centres at x+50 and x+10 are the ends
			// of the horizontal edges.
			base.GraphicsCanvas.FillEllipse(brush, num + 2f * width / 3f, num2, width / 3f, height);
			using (GraphicsPath outline = new GraphicsPath())
			{
				// A 180-degree sweep starting at 90 degrees runs from the bottom through the left
				// side to the top, tracing the left half of the ellipse.
				outline.AddArc(num + 2f * width / 3f, num2, width / 3f, height, 90f, 180f);
				outline.AddLine(num + 5f * width / 6f, num2 + height, num + width / 6f, num2 + height);
				outline.AddArc(num, num2, width / 3f, height, 90f, 180f);
				outline.AddLine(num + width / 6f, num2, num + 5f * width / 6f, num2);
				outline.CloseFigure();
				base.GraphicsCanvas.FillPath(brush, outline);
			}
		}
		if (!base.ShapeSettings.GetLine().IsNone())
		{
			base.GraphicsCanvas.DrawEllipse(pen, num + 2f * width / 3f, num2, width / 3f, height);
			base.GraphicsCanvas.DrawArc(pen, num + 2f * width / 3f, num2, width / 3f, height, 90f, 180f);
			base.GraphicsCanvas.DrawLine(pen, num + 5f * width / 6f, num2 + height, num + width / 6f, num2 + height);
			base.GraphicsCanvas.DrawArc(pen, num, num2, width / 3f, height, 90f, 180f);
			base.GraphicsCanvas.DrawLine(pen, num + width / 6f, num2, num + 5f * width / 6f, num2);
		}
		base.DrawContent();
		// Restoring only after DrawContent keeps anti-aliasing in effect for the text too.
		base.GraphicsCanvas.Restore(gState);
		graphicsPath.Dispose();
		if (brush != null)
		{
			brush.Dispose();
		}
		pen.Dispose();
	}

	internal override void DrawText(System.Drawing.RectangleF bounds)
	{
		bounds = this.GetTextBounds(bounds);
		base.DrawText(bounds);
	}

	private System.Drawing.RectangleF GetTextBounds(System.Drawing.RectangleF bounds)
	{
		// For width 60 the text box starts 10 in and is 30 wide, so it ends at x+40, where the
		// right ellipse begins.
		float num = bounds.X + bounds.Width / 6f;
		float y = bounds.Y;
		return new System.Drawing.RectangleF(num, y, bounds.Width / 2f, bounds.Height);
	}

	internal static System.Drawing.PointF[] ComputePoints(System.Drawing.RectangleF bounds, CopyableItem item)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float num = bounds.X + bounds.Width;
		float x2 = bounds.X + bounds.Width / 2f;
		float num2 = bounds.Y + bounds.Height / 2f;
		float num3 = bounds.Y + bounds.Height;
		float width = bounds.Width;
		float height = bounds.Height;
		// The fourth point sits num4 left of the right edge. By default that is a third of the
		// width; otherwise it is the first item's value times the smaller side, so 0.5 on a 60 by
		// 30 box gives 15.
		float num4 = width / 3f;
		if (item != null && item.GetOrCreateItems().Count > 0)
		{
			num4 = (float)(Math.Min(width, height) * item.GetOrCreateItems()[0].GetValue());
		}
		return new System.Drawing.PointF[]
		{
			new System.Drawing.PointF(x2, y),
			new System.Drawing.PointF(x, num2),
			new System.Drawing.PointF(x2, num3),
			new System.Drawing.PointF(num - num4, num2),
			new System.Drawing.PointF(num, num2)
		};
	}
}
