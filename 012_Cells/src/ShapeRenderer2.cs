/*
 * Draws a vertical block arrow. BuildPath turns the shape's adjustments and nesting direction into
 * a seven-point closed outline, with the head above the shaft for nesting 2 and 3 and below it for
 * 1 and 4. Draw saves the canvas state, fills one path and strokes another built by BuildPath,
 * draws the content, then restores the state. ApplyBounds repeats the same geometry to derive an
 * inner rectangle, and the text and fixed-height methods adjust a rectangle they are given.
 * BuildPoints is a separate four-point helper.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShapeRenderer2 : ShapeBase3
{
	/// <summary>
	/// Adjustments are in units of 1/100000. The first scales the shaft width num from the width.
	/// The second sets the head height, divided by the height/width ratio when the rectangle is
	/// taller than it is wide, so the head follows the width. num2 is the shaft length up to the
	/// head base. Example: 100x200 with no adjustments gives num=50, ratio 2,
	/// num2=200*(1-0.25)=150, so the head fills the last 50 units.
	/// </summary>
	internal static GraphicsPath BuildPath(Shape2 shape, RectangleF rect, bool forSizeCalculation)
	{
		float num = 1f;
		float num2 = 1f;
		PointF[] array = new PointF[7];
		GraphicsPath graphicsPath = new GraphicsPath();
		if (shape.GetAdjustments() != null)
		{
			if (shape.GetAdjustments().avsr.Count == 2)
			{
				num = rect.Width * Convert.ToSingle(shape.GetAdjustments().avsr[0]) / 100000f;
				float num3 = ((rect.Height > rect.Width) ? (rect.Height / rect.Width) : 1f);
				num2 = rect.Height * (1f - Convert.ToSingle(shape.GetAdjustments().avsr[1]) / (100000f * num3));
			}
			else
			{
				num = rect.Width * 0.5f;
				float num4 = ((rect.Height > rect.Width) ? (rect.Height / rect.Width) : 1f);
				num2 = rect.Height * (1f - 50000f / (100000f * num4));
			}
		}
		else
		{
			num = rect.Width * 0.5f;
			float num5 = ((rect.Height > rect.Width) ? (rect.Height / rect.Width) : 1f);
			num2 = rect.Height * (1f - 50000f / (100000f * num5));
		}
		// With zero shaft width and zero head height, a size calculation gets null. Otherwise the
		// result is an open figure: the top edge split at its midpoint plus a centre line down to
		// the bottom, for stroking only.
		if (num <= 0f && num2 == rect.Height)
		{
			if (forSizeCalculation)
			{
				return null;
			}
			array[0] = new PointF(rect.X, rect.Y);
			array[1] = new PointF(rect.X + rect.Width / 2f, rect.Y);
			array[2] = new PointF(rect.Width + rect.X, rect.Y);
			array[3] = new PointF(rect.Width / 2f + rect.X, rect.Height + rect.Y);
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[1], array[3]);
			return graphicsPath;
		}
		// When the head would consume the whole height, the arrow collapses to a triangle pointing
		// the same way as the head below, with the apex at top or bottom centre.
		if (num2 <= 0f)
		{
			bool pointsDown = shape.nesting == 1 || shape.nesting == 4;
			array[0] = new PointF(rect.Width / 2f + rect.X, pointsDown ? rect.Height + rect.Y : rect.Y);
			array[1] = new PointF(rect.Width + rect.X, pointsDown ? rect.Y : rect.Height + rect.Y);
			array[2] = new PointF(rect.X, pointsDown ? rect.Y : rect.Height + rect.Y);
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[0]);
			return graphicsPath;
		}
		// Nesting 1 and 4 give the same points with the head at the bottom, and 2 and 3 the same
		// points with the head on top. The shaft is centred, with its edges (Width-num)/2 in from
		// each side.
		switch (shape.nesting)
		{
		case 2:
			array[0] = new PointF(rect.X, rect.Height - num2 + rect.Y);
			array[1] = new PointF(rect.Width / 2f + rect.X, rect.Y);
			array[2] = new PointF(rect.Width + rect.X, rect.Height - num2 + rect.Y);
			array[3] = new PointF((rect.Width - num) / 2f + num + rect.X, rect.Height - num2 + rect.Y);
			array[4] = new PointF((rect.Width - num) / 2f + num + rect.X, rect.Height + rect.Y);
			array[5] = new PointF((rect.Width - num) / 2f + rect.X, rect.Height + rect.Y);
			array[6] = new PointF((rect.Width - num) / 2f + rect.X, rect.Height - num2 + rect.Y);
			break;
		case 1:
			array[0] = new PointF((rect.Width - num) / 2f + rect.X, rect.Y);
			array[1] = new PointF((rect.Width - num) / 2f + num + rect.X, rect.Y);
			array[2] = new PointF((rect.Width - num) / 2f + num + rect.X, num2 + rect.Y);
			array[3] = new PointF(rect.Width + rect.X, num2 + rect.Y);
			array[4] = new PointF(rect.Width / 2f + rect.X, rect.Height + rect.Y);
			array[5] = new PointF(rect.X, num2 + rect.Y);
			array[6] = new PointF((rect.Width - num) / 2f + rect.X, num2 + rect.Y);
			break;
		case 4:
			array[0] = new PointF((rect.Width - num) / 2f + rect.X, rect.Y);
			array[1] = new PointF((rect.Width - num) / 2f + num + rect.X, rect.Y);
			array[2] = new PointF((rect.Width - num) / 2f + num + rect.X, num2 + rect.Y);
			array[3] = new PointF(rect.Width + rect.X, num2 + rect.Y);
			array[4] = new PointF(rect.Width / 2f + rect.X, rect.Height + rect.Y);
			array[5] = new PointF(rect.X, num2 + rect.Y);
			array[6] = new PointF((rect.Width - num) / 2f + rect.X, num2 + rect.Y);
			break;
		case 3:
			array[0] = new PointF(rect.X, rect.Height - num2 + rect.Y);
			array[1] = new PointF(rect.Width / 2f + rect.X, rect.Y);
			array[2] = new PointF(rect.Width + rect.X, rect.Height - num2 + rect.Y);
			array[3] = new PointF((rect.Width - num) / 2f + num + rect.X, rect.Height - num2 + rect.Y);
			array[4] = new PointF((rect.Width - num) / 2f + num + rect.X, rect.Height + rect.Y);
			array[5] = new PointF((rect.Width - num) / 2f + rect.X, rect.Height + rect.Y);
			array[6] = new PointF((rect.Width - num) / 2f + rect.X, rect.Height - num2 + rect.Y);
			break;
		}
		// The points are joined in order, and CloseFigure makes a single closed polygon for both
		// fill and stroke.
		graphicsPath.AddLine(array[0], array[1]);
		graphicsPath.AddLine(array[1], array[2]);
		graphicsPath.AddLine(array[2], array[3]);
		graphicsPath.AddLine(array[3], array[4]);
		graphicsPath.AddLine(array[4], array[5]);
		graphicsPath.AddLine(array[5], array[6]);
		graphicsPath.AddLine(array[6], array[0]);
		graphicsPath.CloseFigure();
		return graphicsPath;
	}

	/// <summary>
	/// Recomputes num and num2 as BuildPath does, from the stored size placed at originX/originY.
	/// The incoming bounds change only for nesting 1 and are otherwise returned as given.
	/// </summary>
	internal override RectangleF ApplyBounds(RectangleF bounds)
	{
		RectangleF result = this.ShapeSettings.GetBounds();
		RectangleF rect = new RectangleF(this.originX, this.originY, result.Width, result.Height);
		PointF[] array = new PointF[7];
		float num = 1f;
		float num2 = 1f;
		if (this.ShapeSettings.GetAdjustments() != null)
		{
			if (this.ShapeSettings.GetAdjustments().avsr.Count == 2)
			{
				num = rect.Width * Convert.ToSingle(this.ShapeSettings.GetAdjustments().avsr[0]) / 100000f;
				float num3;
				if (rect.Height > rect.Width)
				{
					num3 = rect.Height / rect.Width;
				}
				else
				{
					num3 = 1f;
				}
				num2 = rect.Height * (1f - Convert.ToSingle(this.ShapeSettings.GetAdjustments().avsr[1]) / (100000f * num3));
			}
			else
			{
				num = rect.Width * 0.5f;
				float num4;
				if (rect.Height > rect.Width)
				{
					num4 = rect.Height / rect.Width;
				}
				else
				{
					num4 = 1f;
				}
				num2 = rect.Height * (1f - 50000f / (100000f * num4));
			}
		}
		else
		{
			num = rect.Width * 0.5f;
			float num5;
			if (rect.Height > rect.Width)
			{
				num5 = rect.Height / rect.Width;
			}
			else
			{
				num5 = 1f;
			}
			num2 = rect.Height * (1f - 50000f / (100000f * num5));
		}
		if (num <= 0f && num2 == rect.Height)
		{
			return RectangleF.Empty;
		}
		// When both the shaft width and the shaft length are used up, no area is left, so an empty
		// rectangle is returned.
		if (num <= 0f && num2 <= 0f)
		{
			return RectangleF.Empty;
		}
		if (this.ShapeSettings.nesting == 1)
		{
			array[0] = new PointF((rect.Width - num) / 2f + rect.X, rect.Y);
			array[1] = new PointF((rect.Width - num) / 2f + num + rect.X, rect.Y);
			array[2] = new PointF((rect.Width - num) / 2f + num + rect.X, num2 + rect.Y);
			array[3] = new PointF(rect.Width + rect.X, num2 + rect.Y);
			array[4] = new PointF(rect.Width / 2f + rect.X, rect.Height + rect.Y);
			array[5] = new PointF(rect.X, num2 + rect.Y);
			array[6] = new PointF((rect.Width - num) / 2f + rect.X, num2 + rect.Y);
			// Extends the height past the head base to where the head's slanted left side crosses
			// the shaft's left edge. Example: 100x200 at origin 0,0 with default adjustments gives
			// 25*50/50=25, so the bounds become X 25, Y 0, width 50, height 150+25=175.
			num2 = (array[6].X - array[5].X) * (array[4].Y - array[6].Y) / (array[4].X - array[5].X);
			bounds.X = array[0].X;
			bounds.Y = array[0].Y;
			bounds.Width = array[1].X - array[0].X;
			bounds.Height = array[6].Y - array[0].Y + num2;
		}
		return bounds;
	}

	internal override void Draw()
	{
		RectangleF result = this.ShapeSettings.GetBounds();
		RectangleF rectangleF = new RectangleF(this.originX, this.originY, result.Width, result.Height);
		// State is saved before antialiasing is switched on and restored only after the content is
		// drawn, so the smoothing change stays inside this shape.
		GraphicsState state = this.GraphicsCanvas.lpx();
		this.GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
		if (!this.ShapeSettings.GetHandler().xgr())
		{
			// The fill path is built with forSizeCalculation true, so the zero-width, zero-head
			// shape gets no fill and only its outline is stroked below.
			GraphicsPath path = ShapeRenderer2.BuildPath(this.ShapeSettings, rectangleF, true);
			if (path != null)
			{
				bool flag = false;
				// flag marks a fill whose xgt().ahcm() equals ft.bbhi and whose ahcl() reports
				// that it does not rotate with the shape.
				if (!this.ShapeSettings.GetHandler().xgr() && this.ShapeSettings.GetHandler().xgt().ahcm() == ft.bbhi && !this.ShapeSettings.GetHandler().xgt().ahcl().RotateWithShape())
				{
					flag = true;
				}
				float num = this.ShapeSettings.GetHandler().xgt().ahcl().Angle();
				// When a transform is already applied and the gradient must not turn with the
				// shape, the shape's angle is taken off the gradient angle before the brush is
				// made. The angle saved in num is put back through the same accessor afterwards,
				// so the change does not outlast this brush.
				if (this.transformApplied & flag)
				{
					GradientFill2 fill = this.ShapeSettings.GetHandler().xgt().ahcl();
					fill.SetAngle(fill.Angle() - this.ShapeSettings.GetAngle());
				}
				Brush brush = BrushTransforms.CreateDefaultPathBrush(this.ShapeSettings.GetHandler(), path);
				this.GraphicsCanvas.lpn(brush, path);
				brush.Dispose();
				if (this.transformApplied & flag)
				{
					this.ShapeSettings.GetHandler().xgt().ahcl().SetAngle(num);
				}
				path.Dispose();
			}
		}
		if (!this.ShapeSettings.GetOutline().bcjx())
		{
			// Built with false, BuildPath never returns null, so the outline path is always usable
			// here.
			GraphicsPath outlinePath = ShapeRenderer2.BuildPath(this.ShapeSettings, rectangleF, false);
			OutlinePen pen = BrushTransforms.CreatePen(this.ShapeSettings.GetOutline());
			this.GraphicsCanvas.lpn(pen, outlinePath);
			outlinePath.Dispose();
			pen.Dispose();
		}
		this.DrawContent();
		this.GraphicsCanvas.lpn(state);
	}

	internal override RectangleF GetTextBounds(RectangleF bounds)
	{
		// Shrinks the rectangle by the layout's four insets, the first pair applied to X and Width
		// and the second to Y and Height. A negative size becomes 0.001, so a width of 10 with
		// insets of 6 and 6 gives 0.001, not -2. A size of exactly 0 is left as it is.
		bounds.X += (float)this.ShapeSettings.GetLayout().bxwj();
		bounds.Width -= (float)(this.ShapeSettings.GetLayout().bxwj() + this.ShapeSettings.GetLayout().bxwl());
		bounds.Y += (float)this.ShapeSettings.GetLayout().bxwk();
		bounds.Height -= (float)(this.ShapeSettings.GetLayout().bxwk() + this.ShapeSettings.GetLayout().bxwm());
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

	internal override RectangleF CreateFixedHeightBounds(RectangleF bounds, int height)
	{
		// With no children, a model matching alz.bawh and an end arrow other than
		// AutoFitMode.baju, the bounds are kept and only negative sizes are clamped.
		if (this.ShapeSettings.GetChildren().Count == 0 && this.ShapeSettings.model.aldr() == alz.bawh && this.ShapeSettings.GetEndArrow() != AutoFitMode.baju)
		{
			if (bounds.Width < 0f)
			{
				bounds.Width = 0.001f;
			}
			if (bounds.Height < 0f)
			{
				bounds.Height = 0.001f;
			}
		}
		else
		{
			// Otherwise the height is forced to the given value around the same centre. Example:
			// height 40 with a bounds height of 30 moves Y up by 5.
			float num = ((float)height - bounds.Height) / 2f;
			bounds = new RectangleF(bounds.X, bounds.Y - num, bounds.Width, height);
		}
		return bounds;
	}

	internal static PointF[] BuildPoints(RectangleF rect, CopyableItem adjustments)
	{
		float num = rect.X;
		float num2 = rect.Y;
		float num3 = rect.X + rect.Width;
		float num4 = rect.Y + rect.Height;
		float num5 = num + rect.Width / 2f;
		float num7 = rect.Width;
		float num8 = rect.Height;
		// The inset num9 defaults to half of the smaller side. Two adjustment items replace the
		// factor with the second item's argg(). Example: 100x60 gives num9=30 and the points
		// (X+50,Y), (X,Y+30), (X+50,Y+60), (X+100,Y+30).
		float num9 = Math.Min(num7, num8) * 0.5f;
		if (adjustments != null && adjustments.GetOrCreateItems().Count == 2)
		{
			num9 = Math.Min(num7, num8) * (float)adjustments.GetOrCreateItems()[1].argg();
		}
		PointF[] array = new PointF[4]
		{
			new PointF(num5, num2),
			new PointF(num, num4 - num9),
			new PointF(num5, num4),
			new PointF(num3, num4 - num9)
		};
		return array;
	}
}
