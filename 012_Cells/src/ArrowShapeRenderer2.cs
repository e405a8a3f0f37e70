/*
 * Draws a beveled box shape onto a canvas. RenderBorders works out a bevel depth from the shape
 * height and picks a face layout from Shape.Direction (1 to 4). It fills three quadrilateral
 * faces, strokes their outlines, and then calls RenderContent to lay out and draw the text.
 * RenderContent reads the bevelDepth field that RenderBorders has just set, so it depends on that
 * call coming first. The canvas state is saved before drawing and restored at the end, so the
 * anti-alias mode and the transform reset made for the text do not carry over to later drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

internal sealed class ArrowShapeRenderer2 : ShapeBase2
{
	/// <summary>
	/// Bevel depth in canvas units. Each RenderBorders call writes it first, and RenderContent
	/// reads it to narrow the text box and push it down.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private float bevelDepth;

	/// <summary>
	/// Fill and outline are handled separately, so a shape with no fill still gets its outline and
	/// the reverse. Each pass rebuilds the same seven corner points from bevelDepth and the bounds
	/// width and height, placed at StartX, StartY.
	/// </summary>
	internal override void RenderBorders()
	{
		// The position comes from StartX/StartY but the size comes from the shape bounds, so every
		// point below is an offset from that origin.
		RectangleF rectangleF = new RectangleF((float)StartX, (float)StartY, Shape.GetBounds().Width, Shape.GetBounds().Height);
		// Saved so that the Restore at the end undoes both the anti-alias mode set next and the
		// transform reset done in RenderContent.
		GraphicsState graphicsState = this.Canvas.Save();
		this.Canvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);
		// Created up front, but only the outline pass below uses it.
		OutlinePen pen = CanvasPainter.CreateOutlinePen(this.Shape.GetLine());

		// Seven corners are enough for three faces that share edges; each direction fills the
		// array with its own layout.
		PointF[] array = new PointF[7];

		// The first adjustment scales the height: with height 100 and adjustment 5400, depth is
		// 100 * 5400 / 21600 = 25.
		if (this.Shape.GeometryInfo.Adjustments.Count > 0)
		{
			this.bevelDepth = rectangleF.Height * Convert.ToSingle(((ShapeAdjustment)this.Shape.GeometryInfo.Adjustments[0]).GetValue()) / 21600f;
		}
		else
		{
			// With no adjustments the depth defaults to 24% of the height, for example 24 for a
			// height of 100.
			this.bevelDepth = rectangleF.Height * 0.24f;
		}
		if (!this.Shape.GetFill().IsNone())
		{
			// A zero depth leaves no faces to draw, so a single rectangle is filled with white.
			if (this.bevelDepth == 0f)
			{
				this.Canvas.FillRectangle(Brushes.White, rectangleF);
			}
			else
			{
				// Each case fills the front face with CreateFillBrush. The two side faces use
				// CreateFillBrushAt, one with arguments 1f, 20f and the other with 0.8f, 0f. A
				// Direction outside 1 to 4 fills nothing.
				switch (this.Shape.Direction)
				{
				// Depth toward the top right: points 0-1-2-3 form the top face, 0-3-5-6 the front
				// and 3-2-4-5 the right side. With W=200, H=100 and d=25, the front spans x 0 to
				// 175 and y 25 to 100.
				case 1:
				{
					array[0] = new PointF((float)this.StartX, this.bevelDepth + (float)this.StartY);
					array[1] = new PointF(this.bevelDepth + (float)this.StartX, (float)this.StartY);
					array[2] = new PointF(rectangleF.Width + (float)this.StartX, (float)this.StartY);
					array[3] = new PointF(rectangleF.Width - this.bevelDepth + (float)this.StartX, this.bevelDepth + (float)this.StartY);
					array[4] = new PointF(rectangleF.Width + (float)this.StartX, rectangleF.Height - this.bevelDepth + (float)this.StartY);
					array[5] = new PointF(rectangleF.Width - this.bevelDepth + (float)this.StartX, rectangleF.Height + (float)this.StartY);
					array[6] = new PointF((float)this.StartX, rectangleF.Height + (float)this.StartY);

					GraphicsPath graphicsPath = new GraphicsPath();
					graphicsPath.AddLine(array[0], array[1]);
					graphicsPath.AddLine(array[1], array[2]);
					graphicsPath.AddLine(array[2], array[3]);
					graphicsPath.AddLine(array[3], array[0]);
					graphicsPath.CloseFigure();
					Brush brush2 = CanvasPainter.CreateFillBrushAt(this.Shape.GetFill(), graphicsPath, 1f, 20f);
					this.Canvas.FillPath(brush2, graphicsPath);
					// Each brush and path is disposed straight after its FillPath, so nothing is
					// held from one face to the next.
					brush2.Dispose();
					graphicsPath.Dispose();
					// The front face is filled after the top face, so the front brush paints over
					// their shared edge 0-3.
					GraphicsPath graphicsPath2 = new GraphicsPath();
					graphicsPath2.AddLine(array[0], array[3]);
					graphicsPath2.AddLine(array[3], array[5]);
					graphicsPath2.AddLine(array[5], array[6]);
					graphicsPath2.AddLine(array[6], array[0]);
					graphicsPath2.CloseFigure();
					Brush brush3 = CanvasPainter.CreateFillBrush(this.Shape.GetFill(), graphicsPath2);
					this.Canvas.FillPath(brush3, graphicsPath2);
					brush3.Dispose();
					graphicsPath2.Dispose();
					// The right side sits between the top face's edge 3-2 and the front face's
					// edge 3-5.
					GraphicsPath graphicsPath3 = new GraphicsPath();
					graphicsPath3.AddLine(array[3], array[2]);
					graphicsPath3.AddLine(array[2], array[4]);
					graphicsPath3.AddLine(array[4], array[5]);
					graphicsPath3.AddLine(array[5], array[3]);
					graphicsPath3.CloseFigure();
					Brush brush4 = CanvasPainter.CreateFillBrushAt(this.Shape.GetFill(), graphicsPath3, 0.8f, 0f);
					this.Canvas.FillPath(brush4, graphicsPath3);
					brush4.Dispose();
					graphicsPath3.Dispose();
					break;
				}
				// Depth toward the bottom right: 0-1-2-3 is the front face, 3-2-4-5 the right side
				// and 0-3-5-6 the bottom face.
				case 2:
				{
					array[0] = new PointF((float)this.StartX, rectangleF.Height - this.bevelDepth + (float)this.StartY);
					array[1] = new PointF((float)this.StartX, (float)this.StartY);
					array[2] = new PointF(rectangleF.Width - this.bevelDepth + (float)this.StartX, (float)this.StartY);
					array[3] = new PointF(rectangleF.Width - this.bevelDepth + (float)this.StartX, rectangleF.Height - this.bevelDepth + (float)this.StartY);
					array[4] = new PointF(rectangleF.Width + (float)this.StartX, this.bevelDepth + (float)this.StartY);
					array[5] = new PointF(rectangleF.Width + (float)this.StartX, rectangleF.Height + (float)this.StartY);
					array[6] = new PointF(this.bevelDepth + (float)this.StartX, rectangleF.Height + (float)this.StartY);

					GraphicsPath graphicsPath4 = new GraphicsPath();
					graphicsPath4.AddLine(array[0], array[1]);
					graphicsPath4.AddLine(array[1], array[2]);
					graphicsPath4.AddLine(array[2], array[3]);
					graphicsPath4.AddLine(array[3], array[0]);
					graphicsPath4.CloseFigure();
					Brush brush5 = CanvasPainter.CreateFillBrush(this.Shape.GetFill(), graphicsPath4);
					this.Canvas.FillPath(brush5, graphicsPath4);
					brush5.Dispose();
					graphicsPath4.Dispose();
					GraphicsPath graphicsPath5 = new GraphicsPath();
					graphicsPath5.AddLine(array[3], array[2]);
					graphicsPath5.AddLine(array[2], array[4]);
					graphicsPath5.AddLine(array[4], array[5]);
					graphicsPath5.AddLine(array[5], array[3]);
					graphicsPath5.CloseFigure();
					Brush brush6 = CanvasPainter.CreateFillBrushAt(this.Shape.GetFill(), graphicsPath5, 0.8f, 0f);
					this.Canvas.FillPath(brush6, graphicsPath5);
					brush6.Dispose();
					graphicsPath5.Dispose();
					GraphicsPath graphicsPath6 = new GraphicsPath();
					graphicsPath6.AddLine(array[0], array[3]);
					graphicsPath6.AddLine(array[3], array[5]);
					graphicsPath6.AddLine(array[5], array[6]);
					graphicsPath6.AddLine(array[6], array[0]);
					graphicsPath6.CloseFigure();
					Brush brush7 = CanvasPainter.CreateFillBrushAt(this.Shape.GetFill(), graphicsPath6, 1f, 20f);
					this.Canvas.FillPath(brush7, graphicsPath6);
					brush7.Dispose();
					graphicsPath6.Dispose();
					break;
				}
				// Depth toward the bottom left: 1-2-3-4 is the front face, 1-4-5-0 the left side
				// and 4-5-6-3 the bottom face.
				case 3:
				{
					array[0] = new PointF((float)this.StartX, this.bevelDepth + (float)this.StartY);
					array[1] = new PointF(this.bevelDepth + (float)this.StartX, (float)this.StartY);
					array[2] = new PointF(rectangleF.Width + (float)this.StartX, (float)this.StartY);
					array[3] = new PointF(rectangleF.Width + (float)this.StartX, rectangleF.Height - this.bevelDepth + (float)this.StartY);
					array[4] = new PointF(this.bevelDepth + (float)this.StartX, rectangleF.Height - this.bevelDepth + (float)this.StartY);
					array[5] = new PointF((float)this.StartX, rectangleF.Height + (float)this.StartY);
					array[6] = new PointF(rectangleF.Width - this.bevelDepth + (float)this.StartX, rectangleF.Height + (float)this.StartY);

					GraphicsPath graphicsPath7 = new GraphicsPath();
					graphicsPath7.AddLine(array[1], array[2]);
					graphicsPath7.AddLine(array[2], array[3]);
					graphicsPath7.AddLine(array[3], array[4]);
					graphicsPath7.AddLine(array[4], array[1]);
					graphicsPath7.CloseFigure();
					Brush brush8 = CanvasPainter.CreateFillBrush(this.Shape.GetFill(), graphicsPath7);
					this.Canvas.FillPath(brush8, graphicsPath7);
					brush8.Dispose();
					graphicsPath7.Dispose();
					GraphicsPath graphicsPath8 = new GraphicsPath();
					graphicsPath8.AddLine(array[1], array[4]);
					graphicsPath8.AddLine(array[4], array[5]);
					graphicsPath8.AddLine(array[5], array[0]);
					graphicsPath8.AddLine(array[0], array[1]);
					graphicsPath8.CloseFigure();
					Brush brush9 = CanvasPainter.CreateFillBrushAt(this.Shape.GetFill(), graphicsPath8, 0.8f, 0f);
					this.Canvas.FillPath(brush9, graphicsPath8);
					brush9.Dispose();
					graphicsPath8.Dispose();
					GraphicsPath graphicsPath9 = new GraphicsPath();
					graphicsPath9.AddLine(array[4], array[5]);
					graphicsPath9.AddLine(array[5], array[6]);
					graphicsPath9.AddLine(array[6], array[3]);
					graphicsPath9.AddLine(array[3], array[4]);
					graphicsPath9.CloseFigure();
					Brush brush10 = CanvasPainter.CreateFillBrushAt(this.Shape.GetFill(), graphicsPath9, 1f, 20f);
					this.Canvas.FillPath(brush10, graphicsPath9);
					brush10.Dispose();
					graphicsPath9.Dispose();
					break;
				}
				// Depth toward the top left: 0-1-2-3 is the top face, 3-0-6-5 the left side and
				// 3-2-4-5 the front face, which in this case is filled last.
				case 4:
				{
					array[0] = new PointF((float)this.StartX, (float)this.StartY);
					array[1] = new PointF(rectangleF.Width - this.bevelDepth + (float)this.StartX, (float)this.StartY);
					array[2] = new PointF(rectangleF.Width + (float)this.StartX, this.bevelDepth + (float)this.StartY);
					array[3] = new PointF(this.bevelDepth + (float)this.StartX, this.bevelDepth + (float)this.StartY);
					array[4] = new PointF(rectangleF.Width + (float)this.StartX, rectangleF.Height + (float)this.StartY);
					array[5] = new PointF(this.bevelDepth + (float)this.StartX, rectangleF.Height + (float)this.StartY);
					array[6] = new PointF((float)this.StartX, rectangleF.Height - this.bevelDepth + (float)this.StartY);

					GraphicsPath graphicsPath10 = new GraphicsPath();
					graphicsPath10.AddLine(array[0], array[1]);
					graphicsPath10.AddLine(array[1], array[2]);
					graphicsPath10.AddLine(array[2], array[3]);
					graphicsPath10.AddLine(array[3], array[0]);
					graphicsPath10.CloseFigure();
					Brush brush11 = CanvasPainter.CreateFillBrushAt(this.Shape.GetFill(), graphicsPath10, 1f, 20f);
					this.Canvas.FillPath(brush11, graphicsPath10);
					brush11.Dispose();
					graphicsPath10.Dispose();
					GraphicsPath graphicsPath11 = new GraphicsPath();
					graphicsPath11.AddLine(array[3], array[0]);
					graphicsPath11.AddLine(array[0], array[6]);
					graphicsPath11.AddLine(array[6], array[5]);
					graphicsPath11.AddLine(array[5], array[3]);
					graphicsPath11.CloseFigure();
					Brush brush12 = CanvasPainter.CreateFillBrushAt(this.Shape.GetFill(), graphicsPath11, 0.8f, 0f);
					this.Canvas.FillPath(brush12, graphicsPath11);
					brush12.Dispose();
					graphicsPath11.Dispose();
					GraphicsPath graphicsPath12 = new GraphicsPath();
					graphicsPath12.AddLine(array[3], array[2]);
					graphicsPath12.AddLine(array[2], array[4]);
					graphicsPath12.AddLine(array[4], array[5]);
					graphicsPath12.AddLine(array[5], array[3]);
					graphicsPath12.CloseFigure();
					Brush brush13 = CanvasPainter.CreateFillBrush(this.Shape.GetFill(), graphicsPath12);
					this.Canvas.FillPath(brush13, graphicsPath12);
					brush13.Dispose();
					graphicsPath12.Dispose();
					break;
				}
				}
			}
		}
		// The outline uses the pen built from the shape's line and is drawn after all fills, so it
		// sits on top of the face colors.
		if (!this.Shape.GetLine().IsNone())
		{
			if (this.bevelDepth == 0f)
			{
				// This rectangle truncates its coordinates and size to whole units, unlike the
				// float points used for the faces.
				this.Canvas.DrawRectangle(pen, (int)this.StartX, (int)this.StartY, (int)rectangleF.Width, (int)rectangleF.Height);
			}
			else
			{
				// Each case recomputes the same corner points as the fill pass, appends all three
				// face outlines to one path and strokes it with a single DrawPath call. Other
				// Direction values draw no outline.
				switch (this.Shape.Direction)
				{
				case 1:
				{
					GraphicsPath graphicsPath13 = new GraphicsPath();
					array[0] = new PointF((float)this.StartX, this.bevelDepth + (float)this.StartY);
					array[1] = new PointF(this.bevelDepth + (float)this.StartX, (float)this.StartY);
					array[2] = new PointF(rectangleF.Width + (float)this.StartX, (float)this.StartY);
					array[3] = new PointF(rectangleF.Width - this.bevelDepth + (float)this.StartX, this.bevelDepth + (float)this.StartY);
					array[4] = new PointF(rectangleF.Width + (float)this.StartX, rectangleF.Height - this.bevelDepth + (float)this.StartY);
					array[5] = new PointF(rectangleF.Width - this.bevelDepth + (float)this.StartX, rectangleF.Height + (float)this.StartY);
					array[6] = new PointF((float)this.StartX, rectangleF.Height + (float)this.StartY);
					graphicsPath13.AddLine(array[0], array[1]);
					graphicsPath13.AddLine(array[1], array[2]);
					graphicsPath13.AddLine(array[2], array[3]);
					graphicsPath13.AddLine(array[3], array[0]);
					graphicsPath13.AddLine(array[0], array[3]);
					graphicsPath13.AddLine(array[3], array[5]);
					graphicsPath13.AddLine(array[5], array[6]);
					graphicsPath13.AddLine(array[6], array[0]);
					graphicsPath13.AddLine(array[3], array[2]);
					graphicsPath13.AddLine(array[2], array[4]);
					graphicsPath13.AddLine(array[4], array[5]);
					graphicsPath13.AddLine(array[5], array[3]);
					graphicsPath13.CloseFigure();
					this.Canvas.DrawPath(pen, graphicsPath13);
					graphicsPath13.Dispose();
					break;
				}
				case 2:
				{
					GraphicsPath graphicsPath14 = new GraphicsPath();
					array[0] = new PointF((float)this.StartX, rectangleF.Height - this.bevelDepth + (float)this.StartY);
					array[1] = new PointF((float)this.StartX, (float)this.StartY);
					array[2] = new PointF(rectangleF.Width - this.bevelDepth + (float)this.StartX, (float)this.StartY);
					array[3] = new PointF(rectangleF.Width - this.bevelDepth + (float)this.StartX, rectangleF.Height - this.bevelDepth + (float)this.StartY);
					array[4] = new PointF(rectangleF.Width + (float)this.StartX, this.bevelDepth + (float)this.StartY);
					array[5] = new PointF(rectangleF.Width + (float)this.StartX, rectangleF.Height + (float)this.StartY);
					array[6] = new PointF(this.bevelDepth + (float)this.StartX, rectangleF.Height + (float)this.StartY);
					graphicsPath14.AddLine(array[0], array[1]);
					graphicsPath14.AddLine(array[1], array[2]);
					graphicsPath14.AddLine(array[2], array[3]);
					graphicsPath14.AddLine(array[3], array[0]);
					graphicsPath14.AddLine(array[3], array[2]);
					graphicsPath14.AddLine(array[2], array[4]);
					graphicsPath14.AddLine(array[4], array[5]);
					graphicsPath14.AddLine(array[5], array[3]);
					graphicsPath14.AddLine(array[0], array[3]);
					graphicsPath14.AddLine(array[3], array[5]);
					graphicsPath14.AddLine(array[5], array[6]);
					graphicsPath14.AddLine(array[6], array[0]);
					graphicsPath14.CloseFigure();
					this.Canvas.DrawPath(pen, graphicsPath14);
					graphicsPath14.Dispose();
					break;
				}
				case 3:
				{
					GraphicsPath graphicsPath15 = new GraphicsPath();
					array[0] = new PointF((float)this.StartX, this.bevelDepth + (float)this.StartY);
					array[1] = new PointF(this.bevelDepth + (float)this.StartX, (float)this.StartY);
					array[2] = new PointF(rectangleF.Width + (float)this.StartX, (float)this.StartY);
					array[3] = new PointF(rectangleF.Width + (float)this.StartX, rectangleF.Height - this.bevelDepth + (float)this.StartY);
					array[4] = new PointF(this.bevelDepth + (float)this.StartX, rectangleF.Height - this.bevelDepth + (float)this.StartY);
					array[5] = new PointF((float)this.StartX, rectangleF.Height + (float)this.StartY);
					array[6] = new PointF(rectangleF.Width - this.bevelDepth + (float)this.StartX, rectangleF.Height + (float)this.StartY);
					graphicsPath15.AddLine(array[1], array[2]);
					graphicsPath15.AddLine(array[2], array[3]);
					graphicsPath15.AddLine(array[3], array[4]);
					graphicsPath15.AddLine(array[4], array[1]);
					graphicsPath15.AddLine(array[1], array[4]);
					graphicsPath15.AddLine(array[4], array[5]);
					graphicsPath15.AddLine(array[5], array[0]);
					graphicsPath15.AddLine(array[0], array[1]);
					graphicsPath15.AddLine(array[4], array[5]);
					graphicsPath15.AddLine(array[5], array[6]);
					graphicsPath15.AddLine(array[6], array[3]);
					graphicsPath15.AddLine(array[3], array[4]);
					graphicsPath15.CloseFigure();
					this.Canvas.DrawPath(pen, graphicsPath15);
					graphicsPath15.Dispose();
					break;
				}
				case 4:
				{
					GraphicsPath graphicsPath16 = new GraphicsPath();
					array[0] = new PointF((float)this.StartX, (float)this.StartY);
					array[1] = new PointF(rectangleF.Width - this.bevelDepth + (float)this.StartX, (float)this.StartY);
					array[2] = new PointF(rectangleF.Width + (float)this.StartX, this.bevelDepth + (float)this.StartY);
					array[3] = new PointF(this.bevelDepth + (float)this.StartX, this.bevelDepth + (float)this.StartY);
					array[4] = new PointF(rectangleF.Width + (float)this.StartX, rectangleF.Height + (float)this.StartY);
					array[5] = new PointF(this.bevelDepth + (float)this.StartX, rectangleF.Height + (float)this.StartY);
					array[6] = new PointF((float)this.StartX, rectangleF.Height - this.bevelDepth + (float)this.StartY);
					graphicsPath16.AddLine(array[0], array[1]);
					graphicsPath16.AddLine(array[1], array[2]);
					graphicsPath16.AddLine(array[2], array[3]);
					graphicsPath16.AddLine(array[3], array[0]);
					graphicsPath16.AddLine(array[3], array[0]);
					graphicsPath16.AddLine(array[0], array[6]);
					graphicsPath16.AddLine(array[6], array[5]);
					graphicsPath16.AddLine(array[5], array[3]);
					graphicsPath16.AddLine(array[3], array[2]);
					graphicsPath16.AddLine(array[2], array[4]);
					graphicsPath16.AddLine(array[4], array[5]);
					graphicsPath16.AddLine(array[5], array[3]);
					graphicsPath16.CloseFigure();
					this.Canvas.DrawPath(pen, graphicsPath16);
					graphicsPath16.Dispose();
					break;
				}
				}
			}
		}
		// The text is drawn inside the saved state, so the Restore below also undoes the
		// ResetTransform done there.
		this.RenderContent();
		this.Canvas.Restore(graphicsState);
	}

	/// <summary>
	/// Builds the text box from the shape bounds rather than StartX/StartY. It shrinks the box by
	/// the bevel and the line width, shifts it by the margins, and passes it to
	/// CanvasPainter.DrawLabel.
	/// </summary>
	internal override void RenderContent()
	{
		// Clears any transform so the bounds act as absolute canvas coordinates.
		this.Canvas.ResetTransform();
		RectangleF rectangleF = this.Shape.GetBounds();
		// The depth is taken off the width here and added to Y below, keeping the text out of the
		// bevel strip. With bounds 200 x 100 and depth 25, the box starts 175 wide.
		rectangleF.Width -= this.bevelDepth;
		if (!this.Shape.GetLine().IsNone())
		{
			// Half the line width is removed on every side so the text stays clear of the stroke;
			// a 2-unit line shrinks both width and height by 2.
			rectangleF.Inflate(-(this.Shape.GetLine().GetWidth() / 2f), -(this.Shape.GetLine().GetWidth() / 2f));
		}
		// Fallback indent worked out from the font size, used only on the side whose margin is
		// zero.
		float indent = CanvasPainter.DivideByFour(this.Shape.GetFont().Size);
		// Left or Top alignment indents the left edge, and Bottom or Right alignment trims the
		// right edge; any other alignment gets no indent.
		if (this.Shape.GetTextAlignment() == AutoFitMode.Left || this.Shape.GetTextAlignment() == AutoFitMode.Top)
		{
			// The cast truncates, so a left margin below 1 counts as zero and still triggers the
			// indent.
			if ((int)this.Shape.GetMargins().GetLeft() == 0)
			{
				rectangleF.X += indent;
			}
		}
		else if (this.Shape.GetTextAlignment() == AutoFitMode.Bottom || this.Shape.GetTextAlignment() == AutoFitMode.Right)
		{
			if ((int)this.Shape.GetMargins().GetRight() == 0)
			{
				rectangleF.Width -= indent;
			}
		}
		// A left margin of 1 or more is added here in place of the indent, since the indent was
		// skipped for it above.
		rectangleF.X += (float)this.Shape.GetMargins().GetLeft();
		// The top margin and the bevel depth both move the box down; for example, margin 3 and
		// depth 25 shift Y by 28.
		rectangleF.Y += (float)this.Shape.GetMargins().GetTop() + this.bevelDepth;
		int height = this.Shape.GetFont().Height;
		// A box shorter than one line of text is grown to the font height around its old middle.
		// For height 10 and font height 16, num is 3, so Y moves up 3 and the height becomes 16.
		if (rectangleF.Height < (float)height)
		{
			float num = ((float)height - rectangleF.Height) / 2f;
			rectangleF = new RectangleF(rectangleF.X, rectangleF.Y - num, rectangleF.Width, (float)height);
		}
		// Text equal to the string from StringPool.Lookup is skipped without drawing, although the
		// layout above has already run.
		if (this.Shape.GetText().Equals(StringPool.Lookup(-187721542)))
		{
			return;
		}
		CanvasPainter.DrawLabel(this.Canvas, this.Shape, rectangleF, this.Shape.GetText(), this.Shape.GetTextDirection(), this.Shape.GetFont(), this.Shape.GetTextColor(), this.Shape.GetTextAlignment(), this.Shape.GetVerticalAlignment());
	}
}
