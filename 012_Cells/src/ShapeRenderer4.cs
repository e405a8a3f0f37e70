/*
 * Draws a data label's background shape onto a Canvas with GDI+ paths. Render reads the label's
 * shape type and does one of two things: it asks one of the Create*Path builders for a path, then
 * fills that path with the style's fill brush and strokes it with the border pen, or it calls one
 * of the Draw*Callout methods, which fill and stroke a box and leader lines themselves. Every
 * builder and callout method starts from a copy of the stored label bounds. Each reads the label's
 * adjustment values only when their count equals BoxEntity.GetAdjustmentCount for the shape type,
 * and uses built-in defaults otherwise. All drawing happens between a canvas state save and
 * restore, with antialiasing switched on.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Holds one canvas, one label and one bounds rectangle, given at construction. Each call to Render
/// redraws the label's shape from them.
/// </summary>
internal sealed class ShapeRenderer4
{
	/// <summary>
	/// The rectangle is the label's box in canvas coordinates. Arrow and wedge shapes may draw
	/// outside it, and round and ellipse shapes start from an enlarged copy of it.
	/// </summary>
	internal ShapeRenderer4(Canvas canvas, DataLabel2 label, RectangleF rectangleF)
	{
		this.canvas = canvas;
		this.label = label;
		this.labelBounds = rectangleF;
	}

	/// <summary>
	/// Shape types that match neither switch draw nothing, but the canvas state is still saved and
	/// restored. Path shapes and callout shapes are handled by separate switches, so a type takes
	/// at most one of the two routes.
	/// </summary>
	internal void Render()
	{
		// Stays null for every shape type that is not listed in the first switch. It also stays
		// null when CreateWedgeEllipsePath gets no path back from its geometry.
		GraphicsPath graphicsPath = null;
		LabelFormat shapeType = this.label.GetShapeType();
		switch (shapeType)
		{
		case LabelFormat.RoundRectangle:
			graphicsPath = this.CreateRoundRectanglePath();
			break;
		case LabelFormat.Ellipse:
			graphicsPath = this.CreateEllipsePath();
			break;
		case LabelFormat.RightArrowCallout:
			graphicsPath = this.CreateRightArrowPath();
			break;
		case LabelFormat.DownArrowCallout:
			graphicsPath = this.CreateDownArrowPath();
			break;
		case LabelFormat.LeftArrowCallout:
			graphicsPath = this.CreateLeftArrowPath();
			break;
		case LabelFormat.UpArrowCallout:
			graphicsPath = this.CreateUpArrowPath();
			break;
		case LabelFormat.WedgeRectangleCallout:
			graphicsPath = this.CreateWedgeRectanglePath();
			break;
		case LabelFormat.WedgeRoundRectangleCallout:
			graphicsPath = this.CreateWedgeRoundRectanglePath();
			break;
		case LabelFormat.WedgeEllipseCallout:
			graphicsPath = this.CreateWedgeEllipsePath();
			break;
		}
		// The state is saved before smoothing is changed, so RestoreState at the end puts back the
		// caller's smoothing mode. The callout methods below also draw inside this saved,
		// antialiased state.
		GraphicsState gstate = this.canvas.SaveState();
		this.canvas.SetSmoothingMode(SmoothingMode.AntiAlias);
		// The brush and the pen are both created from the finished path. That lets the fill and
		// border objects size themselves to the shape, arrow tip or wedge included. The path is
		// disposed once it has been stroked.
		if (graphicsPath != null)
		{
			Brush brush = this.label.GetStyle().GetFill().CreateBrush(graphicsPath);
			this.canvas.FillPath(brush, graphicsPath);
			OutlinePen pen = this.label.GetStyle().GetBorder().CreatePen(graphicsPath);
			this.canvas.DrawPath(pen, graphicsPath);
			graphicsPath.Dispose();
		}
		// The shape type is read a second time to pick a callout drawer. These methods build, fill
		// and stroke their own paths, so they take no part in the graphicsPath handling above.
		shapeType = this.label.GetShapeType();
		switch (shapeType)
		{
		case LabelFormat.BorderCallout1:
			this.DrawBorderCallout1();
			break;
		case LabelFormat.BorderCallout2:
			this.DrawBorderCallout2();
			break;
		case LabelFormat.AccentCallout1:
			this.DrawAccentCallout1();
			break;
		case LabelFormat.AccentCallout2:
			this.DrawAccentCallout2();
			break;
		}
		this.canvas.RestoreState(gstate);
	}

	/// <summary>
	/// Builds a rounded rectangle on the enlarged bounds from InflateToEllipseBounds, not on the
	/// label box itself. The corner radius is a fraction of the shorter side: adjustment [0] when
	/// the adjustments are complete, 0.2 otherwise. Example: a 100x50 box becomes 141.42x70.71, so
	/// the default radius is 70.71*0.2 = 14.14 and each corner arc is drawn in a 28.28 square.
	/// </summary>
	private GraphicsPath CreateRoundRectanglePath()
	{
		RectangleF rectangleF = ExportHelper.CopyRectangleF(this.labelBounds);
		rectangleF = this.InflateToEllipseBounds(rectangleF);
		GraphicsPath graphicsPath = new GraphicsPath();
		float radius;
		// A partial adjustment list is ignored as a whole and the default fraction is used
		// instead, so index 0 is read only when the full set exists.
		if (this.label.GetAdjustments().Count == BoxEntity.GetAdjustmentCount(this.label.GetShapeType()))
		{
			radius = Math.Min(rectangleF.Width, rectangleF.Height) * Convert.ToSingle(this.label.GetAdjustments()[0].GetValue());
		}
		else
		{
			radius = Math.Min(rectangleF.Width, rectangleF.Height) * 0.2f;
		}
		// A zero or negative fraction gives a square-cornered rectangle, because no arc can be
		// built from a non-positive diameter.
		if (radius <= 0f)
		{
			graphicsPath.AddRectangle(rectangleF);
		}
		else
		{
			// The four quarter arcs run clockwise: top-left from 180 degrees, then top-right,
			// bottom-right and bottom-left. GraphicsPath joins the end of each arc to the start of
			// the next with a straight edge, and CloseFigure adds the last edge.
			float diameter = radius * 2f;
			SizeF size = new SizeF(diameter, diameter);
			RectangleF rect = new RectangleF(rectangleF.Location, size);
			graphicsPath.AddArc(rect, 180f, 90f);
			rect.X = rectangleF.Right - diameter;
			graphicsPath.AddArc(rect, 270f, 90f);
			rect.Y = rectangleF.Bottom - diameter;
			graphicsPath.AddArc(rect, 0f, 90f);
			rect.X = rectangleF.Left;
			graphicsPath.AddArc(rect, 90f, 90f);
		}
		graphicsPath.CloseFigure();
		return graphicsPath;
	}

	/// <summary>
	/// The ellipse is drawn on the enlarged bounds, so it passes through the four corners of the
	/// label box instead of fitting inside it.
	/// </summary>
	private GraphicsPath CreateEllipsePath()
	{
		RectangleF rect = ExportHelper.CopyRectangleF(this.labelBounds);
		rect = this.InflateToEllipseBounds(rect);
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddEllipse(rect);
		return graphicsPath;
	}

	/// <summary>
	/// The label box is the arrow's body, and the head sticks out past its right edge. Adjustment
	/// [3] is the body's share of the full length, so totalLength = width / [3]. Stem thickness,
	/// head half-height and head length are fractions of min(totalLength, height), taken from
	/// adjustments [0], [1] and [2].
	/// </summary>
	private GraphicsPath CreateRightArrowPath()
	{
		RectangleF rectangleF = ExportHelper.CopyRectangleF(this.labelBounds);
		float left = rectangleF.X;
		float top = rectangleF.Y;
		float totalLength = 0f;
		float height = rectangleF.Height;
		float stemSize = 0f;
		float headSize = 0f;
		float headLength = 0f;
		float bodyLength = 0f;
		float bodyWidth = rectangleF.Width;
		float headStart = 0f;
		float headInset = 0f;
		float stemInset = 0f;
		if (this.label.GetAdjustments().Count == BoxEntity.GetAdjustmentCount(this.label.GetShapeType()))
		{
			// Adjustment [3] is used as a divisor here, so a zero value yields an infinite
			// totalLength. Multiplying by it again on the last line of this block gives back the
			// box width.
			totalLength = bodyWidth / Convert.ToSingle(this.label.GetAdjustments()[3].GetValue());
			float baseSize = Math.Min(totalLength, height);
			stemSize = baseSize * Convert.ToSingle(this.label.GetAdjustments()[0].GetValue());
			headSize = baseSize * Convert.ToSingle(this.label.GetAdjustments()[1].GetValue());
			headLength = baseSize * Convert.ToSingle(this.label.GetAdjustments()[2].GetValue());
			bodyLength = totalLength * Convert.ToSingle(this.label.GetAdjustments()[3].GetValue());
		}
		else
		{
			// Defaults: the body takes 0.64616 of the full length, and the other three sizes are
			// each 0.25 of the base. Example with width 100 and height 40: totalLength is 154.76,
			// base is 40, stem, head and headLength are each 10, and bodyLength is 100 again.
			totalLength = bodyWidth / 0.64616f;
			float baseSize = Math.Min(totalLength, height);
			stemSize = baseSize * 0.25f;
			headSize = baseSize * 0.25f;
			headLength = baseSize * 0.25f;
			bodyLength = totalLength * 0.64616f;
		}
		// From here on, bodyWidth is the length recomputed from the adjustment ratio instead of
		// the raw rectangle width. The two agree apart from float rounding.
		bodyWidth = bodyLength;
		headStart = totalLength - headLength;
		// The insets are measured from the top edge. Using the example (height 40, head 10, stem
		// 10), headInset is 10 and stemInset is 15. The stem then runs from y 15 to 25 and the
		// head base from y 10 to 30.
		headInset = height / 2f - headSize;
		stemInset = height / 2f - stemSize / 2f;
		GraphicsPath graphicsPath = new GraphicsPath();
		// The polygon is traced clockwise from the top-left corner. It goes along the body top,
		// down to the stem, out to the head base, to the tip at mid-height (154.76, 20) in the
		// example, and back along the mirrored lower side to the bottom-left corner.
		PointF[] points = new PointF[11];
		points[0] = new PointF(left, top);
		points[1] = new PointF(left + bodyWidth, top);
		points[2] = new PointF(left + bodyWidth, top + stemInset);
		points[3] = new PointF(left + headStart, top + stemInset);
		points[4] = new PointF(left + headStart, top + headInset);
		points[5] = new PointF(left + totalLength, top + height / 2f);
		points[6] = new PointF(left + headStart, top + height - headInset);
		points[7] = new PointF(left + headStart, top + height - stemInset);
		points[8] = new PointF(left + bodyWidth, top + height - stemInset);
		points[9] = new PointF(left + bodyWidth, top + height);
		points[10] = new PointF(left, top + height);
		graphicsPath.AddPolygon(points);
		return graphicsPath;
	}

	/// <summary>
	/// Vertical form of the right arrow. The label box is the body and the head hangs below it. The
	/// body ratio is 0.66019 by default. Example with width 40 and height 100: totalLength is
	/// 151.47, each size is 10, headStart is 141.47, and the tip is at (20, 151.47) relative to the
	/// box.
	/// </summary>
	private GraphicsPath CreateDownArrowPath()
	{
		RectangleF rectangleF = ExportHelper.CopyRectangleF(this.labelBounds);
		float left = rectangleF.X;
		float top = rectangleF.Y;
		float width = rectangleF.Width;
		float totalLength = 0f;
		float stemSize = 0f;
		float headSize = 0f;
		float headLength = 0f;
		float bodyLength = 0f;
		float headInset = 0f;
		float stemInset = 0f;
		float bodyHeight = rectangleF.Height;
		float headStart = 0f;
		if (this.label.GetAdjustments().Count == BoxEntity.GetAdjustmentCount(this.label.GetShapeType()))
		{
			// Adjustment [3] divides the body height, as in the horizontal arrows, so it must be
			// nonzero for a finite tip position.
			totalLength = bodyHeight / Convert.ToSingle(this.label.GetAdjustments()[3].GetValue());
			float baseSize = Math.Min(width, totalLength);
			stemSize = baseSize * Convert.ToSingle(this.label.GetAdjustments()[0].GetValue());
			headSize = baseSize * Convert.ToSingle(this.label.GetAdjustments()[1].GetValue());
			headLength = baseSize * Convert.ToSingle(this.label.GetAdjustments()[2].GetValue());
			bodyLength = totalLength * Convert.ToSingle(this.label.GetAdjustments()[3].GetValue());
		}
		else
		{
			totalLength = bodyHeight / 0.66019f;
			float baseSize = Math.Min(width, totalLength);
			stemSize = baseSize * 0.25f;
			headSize = baseSize * 0.25f;
			headLength = baseSize * 0.25f;
			bodyLength = totalLength * 0.66019f;
		}
		bodyHeight = bodyLength;
		headStart = totalLength - headLength;
		// The insets are measured from the left edge, so the stem spans x stemInset to width -
		// stemInset and the head base spans headInset to width - headInset.
		headInset = width / 2f - headSize;
		stemInset = width / 2f - stemSize / 2f;
		// The points are traced counter-clockwise from the top-left corner: down the left side, in
		// to the stem, down to the head, to the tip, and back up the right side.
		PointF[] points = new PointF[11];
		GraphicsPath graphicsPath = new GraphicsPath();
		points[0] = new PointF(left, top);
		points[1] = new PointF(left, top + bodyHeight);
		points[2] = new PointF(left + stemInset, top + bodyHeight);
		points[3] = new PointF(left + stemInset, top + headStart);
		points[4] = new PointF(left + headInset, top + headStart);
		points[5] = new PointF(left + width / 2f, top + totalLength);
		points[6] = new PointF(left + width - headInset, top + headStart);
		points[7] = new PointF(left + width - stemInset, top + headStart);
		points[8] = new PointF(left + width - stemInset, top + bodyHeight);
		points[9] = new PointF(left + width, top + bodyHeight);
		points[10] = new PointF(left + width, top);
		graphicsPath.AddPolygon(points);
		return graphicsPath;
	}

	/// <summary>
	/// Mirror of the right arrow. The box stays the body and the head sticks out past the left
	/// edge, so the origin has to move left by the head's share of the length.
	/// </summary>
	private GraphicsPath CreateLeftArrowPath()
	{
		RectangleF rectangleF = ExportHelper.CopyRectangleF(this.labelBounds);
		float left = rectangleF.X;
		float top = rectangleF.Y;
		float totalLength = 0f;
		float height = rectangleF.Height;
		float stemSize = 0f;
		float headSize = 0f;
		float headLength = 0f;
		float bodyLength = 0f;
		float bodyWidth = rectangleF.Width;
		float headInset = 0f;
		float stemInset = 0f;
		if (this.label.GetAdjustments().Count == BoxEntity.GetAdjustmentCount(this.label.GetShapeType()))
		{
			totalLength = bodyWidth / Convert.ToSingle(this.label.GetAdjustments()[3].GetValue());
			float baseSize = Math.Min(totalLength, height);
			stemSize = baseSize * Convert.ToSingle(this.label.GetAdjustments()[0].GetValue());
			headSize = baseSize * Convert.ToSingle(this.label.GetAdjustments()[1].GetValue());
			headLength = baseSize * Convert.ToSingle(this.label.GetAdjustments()[2].GetValue());
			bodyLength = totalLength * Convert.ToSingle(this.label.GetAdjustments()[3].GetValue());
		}
		else
		{
			totalLength = bodyWidth / 0.64616f;
			float baseSize = Math.Min(totalLength, height);
			stemSize = baseSize * 0.25f;
			headSize = baseSize * 0.25f;
			headLength = baseSize * 0.25f;
			bodyLength = totalLength * 0.64616f;
		}
		// This must run while bodyWidth still holds the rectangle width, before the next line
		// overwrites it. Example with width 100: left moves from 0 to -54.76, so the body starts
		// at -54.76 + 154.76 - 100 = 0, which is the original box, and the tip lands at x =
		// -54.76.
		left -= totalLength - bodyWidth;
		bodyWidth = bodyLength;
		headInset = height / 2f - headSize;
		stemInset = height / 2f - stemSize / 2f;
		GraphicsPath graphicsPath = new GraphicsPath();
		PointF[] points = new PointF[11];
		// The points run clockwise from the body's top-left corner. The head base sits at left +
		// headLength, which is 10 past the tip in the example.
		points[0] = new PointF(left + totalLength - bodyWidth, top);
		points[1] = new PointF(left + totalLength, top);
		points[2] = new PointF(left + totalLength, top + height);
		points[3] = new PointF(left + totalLength - bodyWidth, top + height);
		points[4] = new PointF(left + totalLength - bodyWidth, top + height - stemInset);
		points[5] = new PointF(left + headLength, top + height - stemInset);
		points[6] = new PointF(left + headLength, top + height - headInset);
		points[7] = new PointF(left, top + height / 2f);
		points[8] = new PointF(left + headLength, top + headInset);
		points[9] = new PointF(left + headLength, top + stemInset);
		points[10] = new PointF(left + totalLength - bodyWidth, top + stemInset);
		graphicsPath.AddPolygon(points);
		return graphicsPath;
	}

	/// <summary>
	/// Upward counterpart of the down arrow. The box is the body and the head rises above the top
	/// edge, using the same 0.66019 default ratio.
	/// </summary>
	private GraphicsPath CreateUpArrowPath()
	{
		RectangleF rectangleF = ExportHelper.CopyRectangleF(this.labelBounds);
		float left = rectangleF.X;
		float top = rectangleF.Y;
		float width = rectangleF.Width;
		float totalLength = 0f;
		float stemSize = 0f;
		float headSize = 0f;
		float headLength = 0f;
		float bodyLength = 0f;
		float headInset = 0f;
		float stemInset = 0f;
		float bodyHeight = rectangleF.Height;
		if (this.label.GetAdjustments().Count == BoxEntity.GetAdjustmentCount(this.label.GetShapeType()))
		{
			totalLength = bodyHeight / Convert.ToSingle(this.label.GetAdjustments()[3].GetValue());
			float baseSize = Math.Min(width, totalLength);
			stemSize = baseSize * Convert.ToSingle(this.label.GetAdjustments()[0].GetValue());
			headSize = baseSize * Convert.ToSingle(this.label.GetAdjustments()[1].GetValue());
			headLength = baseSize * Convert.ToSingle(this.label.GetAdjustments()[2].GetValue());
			bodyLength = totalLength * Convert.ToSingle(this.label.GetAdjustments()[3].GetValue());
		}
		else
		{
			totalLength = bodyHeight / 0.66019f;
			float baseSize = Math.Min(width, totalLength);
			stemSize = baseSize * 0.25f;
			headSize = baseSize * 0.25f;
			headLength = baseSize * 0.25f;
			bodyLength = totalLength * 0.66019f;
		}
		// This is the same origin shift as in the left arrow, applied to top. It has to use
		// bodyHeight before that variable is replaced by bodyLength, so that top + totalLength -
		// bodyHeight lands on the original box top.
		top -= totalLength - bodyHeight;
		bodyHeight = bodyLength;
		headInset = width / 2f - headSize;
		stemInset = width / 2f - stemSize / 2f;
		PointF[] points = new PointF[11];
		GraphicsPath graphicsPath = new GraphicsPath();
		points[0] = new PointF(left, top + totalLength - bodyHeight);
		points[1] = new PointF(left + stemInset, top + totalLength - bodyHeight);
		points[2] = new PointF(left + stemInset, top + headLength);
		points[3] = new PointF(left + headInset, top + headLength);
		points[4] = new PointF(left + width / 2f, top);
		points[5] = new PointF(left + width - headInset, top + headLength);
		points[6] = new PointF(left + width - stemInset, top + headLength);
		points[7] = new PointF(left + width - stemInset, top + totalLength - bodyHeight);
		points[8] = new PointF(left + width, top + totalLength - bodyHeight);
		points[9] = new PointF(left + width, top + totalLength);
		points[10] = new PointF(left, top + totalLength);
		graphicsPath.AddPolygon(points);
		return graphicsPath;
	}

	/// <summary>
	/// Draws a rectangle with a triangular pointer whose tip is set by signed offsets from the box
	/// centre, given as fractions of width and height. extentX and extentY are the distances from
	/// the box edge facing away from the tip to the tip. If the tip falls inside the box, a plain
	/// rectangle is drawn. Otherwise the tip's direction picks which edge the pointer leaves from,
	/// with its base at 0.58 and 0.83 or at 0.17 and 0.42 of that edge.
	/// </summary>
	private GraphicsPath CreateWedgeRectanglePath()
	{
		RectangleF rectangleF = ExportHelper.CopyRectangleF(this.labelBounds);
		GraphicsPath graphicsPath = new GraphicsPath();
		float extentX = 0f;
		float extentY = 0f;
		float offsetX = 0f;
		float offsetY = 0f;
		PointF[] points = new PointF[7];
		PointF center = PointF.Empty;
		center.X = rectangleF.X + rectangleF.Width / 2f;
		center.Y = rectangleF.Y + rectangleF.Height / 2f;
		PointF arrowPoint = this.label.ArrowPoint;
		// In this branch adjustments [0] and [1] are the offsets, and the arrow point is
		// recomputed from them. When the tip lies left of or above the box, the rectangle origin
		// moves to the tip. The width and height stay the same, so the later branches shift the
		// box back by extent minus size.
		if (this.label.GetAdjustments().Count == BoxEntity.GetAdjustmentCount(this.label.GetShapeType()))
		{
			offsetX = Convert.ToSingle(this.label.GetAdjustments()[0].GetValue());
			offsetY = Convert.ToSingle(this.label.GetAdjustments()[1].GetValue());
			extentX = rectangleF.Width / 2f + rectangleF.Width * Math.Abs(offsetX);
			extentY = rectangleF.Height / 2f + rectangleF.Height * Math.Abs(offsetY);
			arrowPoint.X = center.X + rectangleF.Width * offsetX;
			arrowPoint.Y = center.Y + rectangleF.Height * offsetY;
			if (arrowPoint.X < rectangleF.X)
			{
				rectangleF.X = arrowPoint.X;
			}
			if (arrowPoint.Y < rectangleF.Y)
			{
				rectangleF.Y = arrowPoint.Y;
			}
		}
		else
		{
			// Default tip: 1.6 box heights straight below the centre. Example for a 100x50 box:
			// extentX is 50 and extentY is 25 + 80 = 105.
			offsetX = 0f;
			offsetY = 1.6f;
			extentX = rectangleF.Width / 2f + rectangleF.Width * Math.Abs(offsetX);
			extentY = rectangleF.Height / 2f + rectangleF.Height * Math.Abs(offsetY);
			// A set arrow point replaces the default. Its distance from the centre gives the
			// extents, and its side of the centre gives the sign of each offset. When no arrow
			// point is set, the origin is never moved, because the default tip lies below the box.
			if (!arrowPoint.IsEmpty)
			{
				extentX = rectangleF.Width / 2f + Math.Abs(arrowPoint.X - center.X);
				extentY = rectangleF.Height / 2f + Math.Abs(arrowPoint.Y - center.Y);
				offsetX = (extentX - rectangleF.Width / 2f) / rectangleF.Width;
				if (arrowPoint.X < center.X)
				{
					offsetX = -offsetX;
				}
				offsetY = (extentY - rectangleF.Height / 2f) / rectangleF.Height;
				if (arrowPoint.Y < center.Y)
				{
					offsetY = -offsetY;
				}
				if (arrowPoint.X < rectangleF.X)
				{
					rectangleF.X = arrowPoint.X;
				}
				if (arrowPoint.Y < rectangleF.Y)
				{
					rectangleF.Y = arrowPoint.Y;
				}
			}
		}
		// Both extents must fit for the tip to be inside the box. One axis alone is not enough.
		// For example, offsets of 0.3 and 0.4 give extents 0.8w and 0.9h, so only the rectangle is
		// drawn.
		if (extentX <= rectangleF.Width && extentY <= rectangleF.Height)
		{
			graphicsPath.AddRectangle(rectangleF);
			return graphicsPath;
		}
		float left = rectangleF.X;
		float top = rectangleF.Y;
		float width = rectangleF.Width;
		float height = rectangleF.Height;
		// This is the angle between the box's vertical axis and its diagonal, in degrees. For
		// 100x50 it is atan(2) = 63.43. The sector limits below are built from it, and 90 -
		// diagonalAngle = 26.57 is the diagonal's angle from the horizontal.
		float diagonalAngle = (float)(Math.Atan((double)(width / height)) * 180.0 / 3.141592653589793);
		float tipAngle = 0f;
		// The tip direction is measured clockwise from the positive x axis, because y grows
		// downward. The offset signs choose the quadrant and atan(extentY / extentX) gives the
		// angle within it. A zero offset on an axis falls into the later quadrant branches.
		if (offsetX > 0f && offsetY > 0f)
		{
			tipAngle = (float)(Math.Atan((double)(extentY / extentX)) * 180.0 / 3.141592653589793);
		}
		else if (offsetX <= 0f && offsetY > 0f)
		{
			tipAngle = 180f - (float)(Math.Atan((double)(extentY / extentX)) * 180.0 / 3.141592653589793);
		}
		else if (offsetX < 0f && offsetY <= 0f)
		{
			tipAngle = 180f + (float)(Math.Atan((double)(extentY / extentX)) * 180.0 / 3.141592653589793);
		}
		else
		{
			tipAngle = 360f - (float)(Math.Atan((double)(extentY / extentX)) * 180.0 / 3.141592653589793);
		}
		// The sectors are tested in order and share their boundary angles, so an angle exactly on
		// a boundary takes the first sector that matches. Example: offsets 0.8 and 0.2 on a 100x50
		// box give extents 130 and 35 and an angle of 15.07. That is within 26.57, so the pointer
		// leaves the right edge between y = 29 and 41.5.
		if (tipAngle >= 0f && tipAngle <= 90f - diagonalAngle)
		{
			points[0] = new PointF(left + extentX, top + extentY);
			points[1] = new PointF(left + width, top + height * 0.83f);
			points[2] = new PointF(left + width, top + height);
			points[3] = new PointF(left, top + height);
			points[4] = new PointF(left, top);
			points[5] = new PointF(left + width, top);
			points[6] = new PointF(left + width, top + height * 0.58f);
		}
		else if (tipAngle >= 90f - diagonalAngle && tipAngle <= 90f)
		{
			points[0] = new PointF(left + extentX, top + extentY);
			points[1] = new PointF(left + width * 0.58f, top + height);
			points[2] = new PointF(left, top + height);
			points[3] = new PointF(left, top);
			points[4] = new PointF(left + width, top);
			points[5] = new PointF(left + width, top + height);
			points[6] = new PointF(left + width * 0.83f, top + height);
		}
		else if (tipAngle > 90f && tipAngle <= 90f + diagonalAngle)
		{
			// Default example: 180 - atan(105/50) = 115.46, which is inside (90, 153.43]. Since
			// extentX (50) is not greater than the width, the else branch puts the tip at (left +
			// 50, top + 105), below the centre, with the base on the bottom edge at x = 17 and 42.
			if (extentX > width)
			{
				// When the tip lies left of the box, left is the tip's x. Adding shiftX = extentX
				// - width puts the box back at its original x, and the box spans shiftX to
				// extentX.
				float shiftX = extentX - width;
				points[0] = new PointF(left, extentY + top);
				points[1] = new PointF(shiftX + 0.17f * width + left, height + top);
				points[2] = new PointF(shiftX + left, height + top);
				points[3] = new PointF(shiftX + left, top);
				points[4] = new PointF(extentX + left, top);
				points[5] = new PointF(extentX + left, height + top);
				points[6] = new PointF(shiftX + 0.42f * width + left, height + top);
			}
			else
			{
				points[0] = new PointF(left + width - extentX, extentY + top);
				points[1] = new PointF(0.17f * width + left, height + top);
				points[2] = new PointF(left, height + top);
				points[3] = new PointF(left, top);
				points[4] = new PointF(width + left, top);
				points[5] = new PointF(width + left, height + top);
				points[6] = new PointF(0.42f * width + left, height + top);
			}
		}
		else if (tipAngle >= 90f + diagonalAngle && tipAngle <= 180f)
		{
			// The pointer leaves the left edge. Example: offsets -0.8 and 0.2 on a box at (0,0)
			// give a tip at (-30, 35) and shiftX = 30, so the box is drawn from x 0 to 100 again.
			float shiftX = extentX - width;
			points[0] = new PointF(left, extentY + top);
			points[1] = new PointF(shiftX + left, height * 0.58f + top);
			points[2] = new PointF(shiftX + left, top);
			points[3] = new PointF(extentX + left, top);
			points[4] = new PointF(extentX + left, top + height);
			points[5] = new PointF(shiftX + left, height + top);
			points[6] = new PointF(shiftX + left, height * 0.83f + top);
		}
		else if (tipAngle > 180f && tipAngle <= 180f + (90f - diagonalAngle))
		{
			// Up-left sector. When extentY exceeds the height, the origin was also moved up to the
			// tip, so shiftY restores the box top in the same way that shiftX restores its left.
			if (extentY > height)
			{
				float shiftX = extentX - width;
				float shiftY = extentY - height;
				points[0] = new PointF(left, top);
				points[1] = new PointF(shiftX + left, height * 0.17f + shiftY + top);
				points[2] = new PointF(shiftX + left, shiftY + top);
				points[3] = new PointF(extentX + left, shiftY + top);
				points[4] = new PointF(extentX + left, top + extentY);
				points[5] = new PointF(shiftX + left, extentY + top);
				points[6] = new PointF(shiftX + left, height * 0.42f + shiftY + top);
			}
			else
			{
				float shiftX = extentX - width;
				points[0] = new PointF(left, height - extentY + top);
				points[1] = new PointF(shiftX + left, height * 0.17f + top);
				points[2] = new PointF(shiftX + left, top);
				points[3] = new PointF(extentX + left, top);
				points[4] = new PointF(extentX + left, top + height);
				points[5] = new PointF(shiftX + left, height + top);
				points[6] = new PointF(shiftX + left, height * 0.42f + top);
			}
		}
		else if (tipAngle >= 180f + (90f - diagonalAngle) && tipAngle <= 270f)
		{
			if (extentX > width)
			{
				float shiftX = extentX - width;
				float shiftY = extentY - height;
				points[0] = new PointF(left, top);
				points[1] = new PointF(shiftX + 0.42f * width + left, shiftY + top);
				points[2] = new PointF(extentX + left, shiftY + top);
				points[3] = new PointF(extentX + left, extentY + top);
				points[4] = new PointF(shiftX + left, top + extentY);
				points[5] = new PointF(shiftX + left, shiftY + top);
				points[6] = new PointF(shiftX + 0.17f * width + left, shiftY + top);
			}
			else
			{
				float shiftY = extentY - height;
				points[0] = new PointF(left + width - extentX, top);
				points[1] = new PointF(0.42f * width + left, shiftY + top);
				points[2] = new PointF(width + left, shiftY + top);
				points[3] = new PointF(width + left, extentY + top);
				points[4] = new PointF(left, top + extentY);
				points[5] = new PointF(left, shiftY + top);
				points[6] = new PointF(width * 0.17f + left, shiftY + top);
			}
		}
		else if (tipAngle > 270f && tipAngle <= 270f + diagonalAngle)
		{
			float shiftY = extentY - height;
			points[0] = new PointF(left + extentX, top);
			points[1] = new PointF(0.83f * width + left, shiftY + top);
			points[2] = new PointF(width + left, shiftY + top);
			points[3] = new PointF(width + left, extentY + top);
			points[4] = new PointF(left, top + extentY);
			points[5] = new PointF(left, shiftY + top);
			points[6] = new PointF(0.58f * width + left, shiftY + top);
		}
		else if (tipAngle >= 270f + diagonalAngle && tipAngle <= 360f)
		{
			if (extentY > height)
			{
				float shiftY = extentY - height;
				points[0] = new PointF(left + extentX, top);
				points[1] = new PointF(width + left, 0.42f * height + shiftY + top);
				points[2] = new PointF(width + left, extentY + top);
				points[3] = new PointF(left, extentY + top);
				points[4] = new PointF(left, top + shiftY);
				points[5] = new PointF(width + left, shiftY + top);
				points[6] = new PointF(width + left, shiftY + height * 0.17f + top);
			}
			else
			{
				points[0] = new PointF(left + extentX, top + height - extentY);
				points[1] = new PointF(width + left, 0.42f * height + top);
				points[2] = new PointF(width + left, height + top);
				points[3] = new PointF(left, height + top);
				points[4] = new PointF(left, top);
				points[5] = new PointF(width + left, top);
				points[6] = new PointF(width + left, height * 0.17f + top);
			}
		}
		// AddPolygon already closes the figure, so CloseFigure does not add an extra edge here.
		graphicsPath.AddPolygon(points);
		graphicsPath.CloseFigure();
		return graphicsPath;
	}

	/// <summary>
	/// Rounded form of the wedge rectangle. It starts from the enlarged ellipse bounds and uses
	/// corners of diameter 0.3 times the shorter side. The offset, extent and sector logic is the
	/// same as in CreateWedgeRectanglePath. Here points [0], [1] and [2] are the pointer's first
	/// base point, its tip and its second base point, in the order the outline passes them.
	/// </summary>
	private GraphicsPath CreateWedgeRoundRectanglePath()
	{
		RectangleF rectangleF = ExportHelper.CopyRectangleF(this.labelBounds);
		// The centre is taken after the enlargement, which keeps the centre of the label box. The
		// offsets and extents are therefore fractions of the larger width and height.
		rectangleF = this.InflateToEllipseBounds(rectangleF);
		GraphicsPath graphicsPath = new GraphicsPath();
		float extentX = 0f;
		float extentY = 0f;
		float offsetX = 0f;
		float offsetY = 0f;
		PointF[] points = new PointF[7];
		PointF center = PointF.Empty;
		center.X = rectangleF.X + rectangleF.Width / 2f;
		center.Y = rectangleF.Y + rectangleF.Height / 2f;
		PointF arrowPoint = this.label.ArrowPoint;
		if (this.label.GetAdjustments().Count == BoxEntity.GetAdjustmentCount(this.label.GetShapeType()))
		{
			offsetX = Convert.ToSingle(this.label.GetAdjustments()[0].GetValue());
			offsetY = Convert.ToSingle(this.label.GetAdjustments()[1].GetValue());
			extentX = rectangleF.Width / 2f + rectangleF.Width * Math.Abs(offsetX);
			extentY = rectangleF.Height / 2f + rectangleF.Height * Math.Abs(offsetY);
			arrowPoint.X = center.X + rectangleF.Width * offsetX;
			arrowPoint.Y = center.Y + rectangleF.Height * offsetY;
			if (arrowPoint.X < rectangleF.X)
			{
				rectangleF.X = arrowPoint.X;
			}
			if (arrowPoint.Y < rectangleF.Y)
			{
				rectangleF.Y = arrowPoint.Y;
			}
		}
		else
		{
			offsetX = 0f;
			offsetY = 1.6f;
			extentX = rectangleF.Width / 2f + rectangleF.Width * Math.Abs(offsetX);
			extentY = rectangleF.Height / 2f + rectangleF.Height * Math.Abs(offsetY);
			if (!arrowPoint.IsEmpty)
			{
				extentX = rectangleF.Width / 2f + Math.Abs(arrowPoint.X - center.X);
				extentY = rectangleF.Height / 2f + Math.Abs(arrowPoint.Y - center.Y);
				offsetX = (extentX - rectangleF.Width / 2f) / rectangleF.Width;
				if (arrowPoint.X < center.X)
				{
					offsetX = -offsetX;
				}
				offsetY = (extentY - rectangleF.Height / 2f) / rectangleF.Height;
				if (arrowPoint.Y < center.Y)
				{
					offsetY = -offsetY;
				}
				if (arrowPoint.X < rectangleF.X)
				{
					rectangleF.X = arrowPoint.X;
				}
				if (arrowPoint.Y < rectangleF.Y)
				{
					rectangleF.Y = arrowPoint.Y;
				}
			}
		}
		// With the tip inside, the shape is a plain rounded rectangle with a fixed 0.15 radius
		// fraction. The adjustments only set the tip here, not the corner size. Example: an
		// enlarged 141.42x70.71 box gets a corner diameter of 21.21.
		if (extentX <= rectangleF.Width && extentY <= rectangleF.Height)
		{
			float cornerDiameter = 2f * Math.Min(rectangleF.Width, rectangleF.Height) * 0.15f;
			if (cornerDiameter <= 0f)
			{
				graphicsPath.AddRectangle(rectangleF);
				return graphicsPath;
			}
			RectangleF cornerRect = new RectangleF(rectangleF.Location, new SizeF(cornerDiameter, cornerDiameter));
			graphicsPath.AddArc(cornerRect, 180f, 90f);
			cornerRect.X = rectangleF.Right - cornerDiameter;
			graphicsPath.AddArc(cornerRect, 270f, 90f);
			cornerRect.Y = rectangleF.Bottom - cornerDiameter;
			graphicsPath.AddArc(cornerRect, 0f, 90f);
			cornerRect.X = rectangleF.Left;
			graphicsPath.AddArc(cornerRect, 90f, 90f);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
		float left = rectangleF.X;
		float top = rectangleF.Y;
		float width = rectangleF.Width;
		float height = rectangleF.Height;
		float diagonalAngle = (float)(Math.Atan((double)(width / height)) * 180.0 / 3.141592653589793);
		float tipAngle = 0f;
		if (offsetX > 0f && offsetY > 0f)
		{
			tipAngle = (float)(Math.Atan((double)(extentY / extentX)) * 180.0 / 3.141592653589793);
		}
		else if (offsetX <= 0f && offsetY > 0f)
		{
			tipAngle = 180f - (float)(Math.Atan((double)(extentY / extentX)) * 180.0 / 3.141592653589793);
		}
		else if (offsetX < 0f && offsetY <= 0f)
		{
			tipAngle = 180f + (float)(Math.Atan((double)(extentY / extentX)) * 180.0 / 3.141592653589793);
		}
		else
		{
			tipAngle = 360f - (float)(Math.Atan((double)(extentY / extentX)) * 180.0 / 3.141592653589793);
		}
		// The same corner diameter as the inside case, computed from the size after the origin
		// move, which leaves width and height unchanged.
		float diameter = 2f * Math.Min(width, height) * 0.15f;
		SizeF cornerSize = new SizeF(diameter, diameter);
		// The arcs are added clockwise from the top-left. The two pointer lines are inserted
		// between the arcs that bound the edge the pointer leaves from. Here that is after the
		// top-right arc, going down the right edge from 0.58 to 0.83 of the height, before the
		// bottom-right arc. GraphicsPath joins each segment to the next with a straight edge.
		if (tipAngle >= 0f && tipAngle <= 90f - diagonalAngle)
		{
			RectangleF corner = new RectangleF(rectangleF.Location, cornerSize);
			points[0] = new PointF(left + width, top + height * 0.58f);
			points[1] = new PointF(left + extentX, top + extentY);
			points[2] = new PointF(left + width, top + height * 0.83f);
			graphicsPath.AddArc(corner, 180f, 90f);
			corner.X = rectangleF.Right - diameter;
			graphicsPath.AddArc(corner, 270f, 90f);
			graphicsPath.AddLine(points[0], points[1]);
			graphicsPath.AddLine(points[1], points[2]);
			corner.Y = rectangleF.Bottom - diameter;
			graphicsPath.AddArc(corner, 0f, 90f);
			corner.X = rectangleF.Left;
			graphicsPath.AddArc(corner, 90f, 90f);
		}
		else if (tipAngle >= 90f - diagonalAngle && tipAngle <= 90f)
		{
			RectangleF corner = new RectangleF(rectangleF.Location, cornerSize);
			points[0] = new PointF(left + width * 0.83f, top + height);
			points[1] = new PointF(left + extentX, top + extentY);
			points[2] = new PointF(left + width * 0.58f, top + height);
			graphicsPath.AddArc(corner, 180f, 90f);
			corner.X = rectangleF.Right - diameter;
			graphicsPath.AddArc(corner, 270f, 90f);
			corner.Y = rectangleF.Bottom - diameter;
			graphicsPath.AddArc(corner, 0f, 90f);
			graphicsPath.AddLine(points[0], points[1]);
			graphicsPath.AddLine(points[1], points[2]);
			corner.X = rectangleF.Left;
			graphicsPath.AddArc(corner, 90f, 90f);
		}
		else if (tipAngle > 90f && tipAngle <= 90f + diagonalAngle)
		{
			// The box is shifted right by shiftX so it returns to its original x. The pointer
			// lines are placed between the bottom-right and bottom-left arcs, and run leftward
			// along the bottom from 0.42 to 0.17 of the width.
			if (extentX > width)
			{
				float shiftX = extentX - width;
				RectangleF corner = new RectangleF(rectangleF.Location, cornerSize);
				points[0] = new PointF(shiftX + 0.42f * width + left, height + top);
				points[1] = new PointF(left, extentY + top);
				points[2] = new PointF(shiftX + 0.17f * width + left, height + top);
				corner.X += shiftX;
				graphicsPath.AddArc(corner, 180f, 90f);
				corner.X = rectangleF.Right - diameter + shiftX;
				graphicsPath.AddArc(corner, 270f, 90f);
				corner.Y = rectangleF.Bottom - diameter;
				graphicsPath.AddArc(corner, 0f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				corner.X = rectangleF.Left + shiftX;
				graphicsPath.AddArc(corner, 90f, 90f);
			}
			else
			{
				RectangleF corner = new RectangleF(rectangleF.Location, cornerSize);
				points[0] = new PointF(0.42f * width + left, height + top);
				points[1] = new PointF(left + width - extentX, extentY + top);
				points[2] = new PointF(0.17f * width + left, height + top);
				graphicsPath.AddArc(corner, 180f, 90f);
				corner.X = rectangleF.Right - diameter;
				graphicsPath.AddArc(corner, 270f, 90f);
				corner.Y = rectangleF.Bottom - diameter;
				graphicsPath.AddArc(corner, 0f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				corner.X = rectangleF.Left;
				graphicsPath.AddArc(corner, 90f, 90f);
			}
		}
		else if (tipAngle >= 90f + diagonalAngle && tipAngle <= 180f)
		{
			// The pointer leaves the left edge. Its lines come after the bottom-left arc, going up
			// from 0.83 to 0.58 of the height, and CloseFigure then joins back to the top-left
			// arc.
			RectangleF corner = new RectangleF(rectangleF.Location, cornerSize);
			float shiftX = extentX - width;
			points[0] = new PointF(shiftX + left, height * 0.83f + top);
			points[1] = new PointF(left, extentY + top);
			points[2] = new PointF(shiftX + left, height * 0.58f + top);
			corner.X += shiftX;
			graphicsPath.AddArc(corner, 180f, 90f);
			corner.X = rectangleF.Right - diameter + shiftX;
			graphicsPath.AddArc(corner, 270f, 90f);
			corner.Y = rectangleF.Bottom - diameter;
			graphicsPath.AddArc(corner, 0f, 90f);
			corner.X = rectangleF.Left + shiftX;
			graphicsPath.AddArc(corner, 90f, 90f);
			graphicsPath.AddLine(points[0], points[1]);
			graphicsPath.AddLine(points[1], points[2]);
		}
		else if (tipAngle > 180f && tipAngle <= 180f + (90f - diagonalAngle))
		{
			// When the tip is above the box as well as to its left, both corner rectangles are
			// shifted by shiftX and shiftY. The tip points[1] is then the moved origin itself.
			if (extentY > height)
			{
				RectangleF corner = new RectangleF(rectangleF.Location, cornerSize);
				float shiftX = extentX - width;
				float shiftY = extentY - height;
				points[0] = new PointF(shiftX + left, height * 0.42f + shiftY + top);
				points[1] = new PointF(left, top);
				points[2] = new PointF(shiftX + left, height * 0.17f + shiftY + top);
				corner.X += shiftX;
				corner.Y += shiftY;
				graphicsPath.AddArc(corner, 180f, 90f);
				corner.X = rectangleF.Right - diameter + shiftX;
				graphicsPath.AddArc(corner, 270f, 90f);
				corner.Y = rectangleF.Bottom - diameter + shiftY;
				graphicsPath.AddArc(corner, 0f, 90f);
				corner.X = rectangleF.Left + shiftX;
				graphicsPath.AddArc(corner, 90f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
			}
			else
			{
				RectangleF corner = new RectangleF(rectangleF.Location, cornerSize);
				float shiftX = extentX - width;
				points[0] = new PointF(shiftX + left, height * 0.42f + top);
				points[1] = new PointF(left, height - extentY + top);
				points[2] = new PointF(shiftX + left, height * 0.17f + top);
				corner.X += shiftX;
				graphicsPath.AddArc(corner, 180f, 90f);
				corner.X = rectangleF.Right - diameter + shiftX;
				graphicsPath.AddArc(corner, 270f, 90f);
				corner.Y = rectangleF.Bottom - diameter;
				graphicsPath.AddArc(corner, 0f, 90f);
				corner.X = rectangleF.Left + shiftX;
				graphicsPath.AddArc(corner, 90f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
			}
		}
		else if (tipAngle >= 180f + (90f - diagonalAngle) && tipAngle <= 270f)
		{
			// The pointer leaves the top edge. Its lines go right between the top-left and
			// top-right arcs, from 0.17 to 0.42 of the width. In the else branch only shiftY is
			// applied, because the tip is not left of the box.
			if (extentX > width)
			{
				RectangleF corner = new RectangleF(rectangleF.Location, cornerSize);
				float shiftX = extentX - width;
				float shiftY = extentY - height;
				points[0] = new PointF(shiftX + 0.17f * width + left, shiftY + top);
				points[1] = new PointF(left, top);
				points[2] = new PointF(shiftX + 0.42f * width + left, shiftY + top);
				corner.X += shiftX;
				corner.Y += shiftY;
				graphicsPath.AddArc(corner, 180f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				corner.X = rectangleF.Right - diameter + shiftX;
				graphicsPath.AddArc(corner, 270f, 90f);
				corner.Y = rectangleF.Bottom - diameter + shiftY;
				graphicsPath.AddArc(corner, 0f, 90f);
				corner.X = rectangleF.Left + shiftX;
				graphicsPath.AddArc(corner, 90f, 90f);
			}
			else
			{
				RectangleF corner = new RectangleF(rectangleF.Location, cornerSize);
				float shiftY = extentY - height;
				points[0] = new PointF(width * 0.17f + left, shiftY + top);
				points[1] = new PointF(left + width - extentX, top);
				points[2] = new PointF(0.42f * width + left, shiftY + top);
				corner.Y += shiftY;
				graphicsPath.AddArc(corner, 180f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				corner.X = rectangleF.Right - diameter;
				graphicsPath.AddArc(corner, 270f, 90f);
				corner.Y = rectangleF.Bottom - diameter + shiftY;
				graphicsPath.AddArc(corner, 0f, 90f);
				corner.X = rectangleF.Left;
				graphicsPath.AddArc(corner, 90f, 90f);
			}
		}
		else if (tipAngle > 270f && tipAngle <= 270f + diagonalAngle)
		{
			RectangleF corner = new RectangleF(rectangleF.Location, cornerSize);
			float shiftY = extentY - height;
			points[0] = new PointF(0.58f * width + left, shiftY + top);
			points[1] = new PointF(left + extentX, top);
			points[2] = new PointF(0.83f * width + left, shiftY + top);
			corner.Y += shiftY;
			graphicsPath.AddArc(corner, 180f, 90f);
			graphicsPath.AddLine(points[0], points[1]);
			graphicsPath.AddLine(points[1], points[2]);
			corner.X = rectangleF.Right - diameter;
			graphicsPath.AddArc(corner, 270f, 90f);
			corner.Y = rectangleF.Bottom - diameter + shiftY;
			graphicsPath.AddArc(corner, 0f, 90f);
			corner.X = rectangleF.Left;
			graphicsPath.AddArc(corner, 90f, 90f);
		}
		else if (tipAngle >= 270f + diagonalAngle && tipAngle <= 360f)
		{
			// The pointer leaves the right edge towards the upper right. Its lines sit between the
			// top-right and bottom-right arcs, and shiftY moves the box down when the origin was
			// pulled up to the tip.
			if (extentY > height)
			{
				RectangleF corner = new RectangleF(rectangleF.Location, cornerSize);
				float shiftY = extentY - height;
				points[0] = new PointF(width + left, shiftY + height * 0.17f + top);
				points[1] = new PointF(left + extentX, top);
				points[2] = new PointF(width + left, 0.42f * height + shiftY + top);
				corner.Y += shiftY;
				graphicsPath.AddArc(corner, 180f, 90f);
				corner.X = rectangleF.Right - diameter;
				graphicsPath.AddArc(corner, 270f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				corner.Y = rectangleF.Bottom - diameter + shiftY;
				graphicsPath.AddArc(corner, 0f, 90f);
				corner.X = rectangleF.Left;
				graphicsPath.AddArc(corner, 90f, 90f);
			}
			else
			{
				RectangleF corner = new RectangleF(rectangleF.Location, cornerSize);
				points[0] = new PointF(width + left, height * 0.17f + top);
				points[1] = new PointF(left + extentX, top + height - extentY);
				points[2] = new PointF(width + left, 0.42f * height + top);
				graphicsPath.AddArc(corner, 180f, 90f);
				corner.X = rectangleF.Right - diameter;
				graphicsPath.AddArc(corner, 270f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				corner.Y = rectangleF.Bottom - diameter;
				graphicsPath.AddArc(corner, 0f, 90f);
				corner.X = rectangleF.Left;
				graphicsPath.AddArc(corner, 90f, 90f);
			}
		}
		graphicsPath.CloseFigure();
		return graphicsPath;
	}

	/// <summary>
	/// Draws an ellipse with a pointer on the enlarged bounds. If the tip falls inside those
	/// bounds, the result is a plain ellipse. Otherwise the outline comes from a ShapeGeometry
	/// evaluated over the enlarged rectangle. Unlike the rectangle wedges, the origin is never
	/// moved to the tip here.
	/// </summary>
	private GraphicsPath CreateWedgeEllipsePath()
	{
		RectangleF rectangleF = ExportHelper.CopyRectangleF(this.labelBounds);
		rectangleF = this.InflateToEllipseBounds(rectangleF);
		long adjustX = 0L;
		long adjustY = 0L;
		float offsetX = 0f;
		float offsetY = 0f;
		float extentX = 0f;
		float extentY = 0f;
		PointF center = PointF.Empty;
		center.X = rectangleF.X + rectangleF.Width / 2f;
		center.Y = rectangleF.Y + rectangleF.Height / 2f;
		PointF arrowPoint = this.label.ArrowPoint;
		if (this.label.GetAdjustments().Count == BoxEntity.GetAdjustmentCount(this.label.GetShapeType()))
		{
			offsetX = Convert.ToSingle(this.label.GetAdjustments()[0].GetValue());
			offsetY = Convert.ToSingle(this.label.GetAdjustments()[1].GetValue());
			extentX = rectangleF.Width / 2f + rectangleF.Width * Math.Abs(offsetX);
			extentY = rectangleF.Height / 2f + rectangleF.Height * Math.Abs(offsetY);
		}
		else
		{
			// Defaults: offsets of -20833 and 62500 in units of 1/100000, which are -0.20833 and
			// 0.625. That gives extentX = 0.70833w, which fits, and extentY = 1.125h, which does
			// not, so the default shape has a pointer.
			adjustX = -20833L;
			adjustY = 62500L;
			offsetX = Convert.ToSingle(adjustX / 100000f);
			offsetY = Convert.ToSingle(adjustY / 100000f);
			extentX = rectangleF.Width / 2f + rectangleF.Width * Math.Abs(offsetX);
			extentY = rectangleF.Height / 2f + rectangleF.Height * Math.Abs(offsetY);
			if (!arrowPoint.IsEmpty)
			{
				extentX = rectangleF.Width / 2f + Math.Abs(arrowPoint.X - center.X);
				extentY = rectangleF.Height / 2f + Math.Abs(arrowPoint.Y - center.Y);
				offsetX = (extentX - rectangleF.Width / 2f) / rectangleF.Width;
				if (arrowPoint.X < center.X)
				{
					offsetX = -offsetX;
				}
				offsetY = (extentY - rectangleF.Height / 2f) / rectangleF.Height;
				if (arrowPoint.Y < center.Y)
				{
					offsetY = -offsetY;
				}
			}
		}
		// The final offsets are turned back into integers in 1/100000 units. Convert.ToInt64
		// rounds to the nearest value, so an offset of 0.3 becomes 30000 and the default -0.20833
		// comes back as about -20833.
		adjustX = Convert.ToInt64(offsetX * 100000f);
		adjustY = Convert.ToInt64(offsetY * 100000f);
		// This uses the same inside test as the rectangle wedges. When it passes, the ellipse
		// fills the enlarged rectangle, just as CreateEllipsePath does.
		if (extentX <= rectangleF.Width && extentY <= rectangleF.Height)
		{
			GraphicsPath ellipsePath = new GraphicsPath();
			ellipsePath.AddEllipse(new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height));
			return ellipsePath;
		}
		// The two scaled offsets are the geometry's two constant entries. The instruction,
		// connector, snapshot and segment tables are passed in as they stand, and the path is
		// built from them.
		ShapeGeometry geometry = new ShapeGeometry(new ConstantEntry[]
		{
			new ConstantEntry(StringPool.Lookup(-187703640), adjustX),
			new ConstantEntry(StringPool.Lookup(-187703674), adjustY)
		}, new Instruction[]
		{
			new Instruction(StringPool.Lookup(-188068087), ElementKind.MultiplyDivide, -27273042329602L, 27273042316901L, 100000L, false),
			new Instruction(StringPool.Lookup(-188068067), ElementKind.MultiplyDivide, -27273042329603L, 27273042316902L, 100000L, false),
			new Instruction(StringPool.Lookup(-188067871), ElementKind.AddSubtract, -27273042329606L, -27273042329612L, 0L, false),
			new Instruction(StringPool.Lookup(-188067862), ElementKind.AddSubtract, -27273042329607L, -27273042329613L, 0L, false),
			new Instruction(StringPool.Lookup(-188071863), ElementKind.MultiplyDivide, -27273042329612L, -27273042329603L, 1L, false),
			new Instruction(StringPool.Lookup(-188071853), ElementKind.MultiplyDivide, -27273042329613L, -27273042329602L, 1L, false),
			new Instruction(StringPool.Lookup(-188068162), ElementKind.ArcTan, -27273042329616L, -27273042329617L, 0L, false),
			new Instruction(StringPool.Lookup(-187996187), ElementKind.AddSubtract, -27273042329618L, 660000L, 0L, false),
			new Instruction(StringPool.Lookup(-188058040), ElementKind.AddSubtract, -27273042329618L, 0L, 660000L, false),
			new Instruction(StringPool.Lookup(-188071899), ElementKind.Cosine, -27273042329640L, -27273042329619L, 0L, false),
			new Instruction(StringPool.Lookup(-188071889), ElementKind.Sine, -27273042329641L, -27273042329619L, 0L, false),
			new Instruction(StringPool.Lookup(-187829939), ElementKind.AddSubtract, -27273042329606L, -27273042329621L, 0L, false),
			new Instruction(StringPool.Lookup(-187829932), ElementKind.AddSubtract, -27273042329607L, -27273042329622L, 0L, false),
			new Instruction(StringPool.Lookup(-188071887), ElementKind.Cosine, -27273042329640L, -27273042329620L, 0L, false),
			new Instruction(StringPool.Lookup(-188071877), ElementKind.Sine, -27273042329641L, -27273042329620L, 0L, false),
			new Instruction(StringPool.Lookup(-187858914), ElementKind.AddSubtract, -27273042329606L, -27273042329625L, 0L, false),
			new Instruction(StringPool.Lookup(-187829921), ElementKind.AddSubtract, -27273042329607L, -27273042329626L, 0L, false),
			new Instruction(StringPool.Lookup(-188071923), ElementKind.ArcTan, -27273042329621L, -27273042329622L, 0L, false),
			new Instruction(StringPool.Lookup(-188071920), ElementKind.ArcTan, -27273042329625L, -27273042329626L, 0L, false),
			new Instruction(StringPool.Lookup(-188071705), ElementKind.AddSubtract, -27273042329630L, 0L, -27273042329629L, false),
			new Instruction(StringPool.Lookup(-188071702), ElementKind.AddSubtract, -27273042329631L, 21600000L, 0L, false),
			new Instruction(StringPool.Lookup(-187996183), ElementKind.IfElse, -27273042329631L, -27273042329631L, -27273042329632L, false),
			new Instruction(StringPool.Lookup(-188012126), ElementKind.Cosine, -27273042329640L, 2700000L, 0L, false),
			new Instruction(StringPool.Lookup(-188067974), ElementKind.Sine, -27273042329641L, 2700000L, 0L, false),
			new Instruction(StringPool.Lookup(-188068020), ElementKind.AddSubtract, -27273042329606L, 0L, -27273042329634L, false),
			new Instruction(StringPool.Lookup(-188068009), ElementKind.AddSubtract, -27273042329606L, -27273042329634L, 0L, false),
			new Instruction(StringPool.Lookup(-187821722), ElementKind.AddSubtract, -27273042329607L, 0L, -27273042329635L, false),
			new Instruction(StringPool.Lookup(-188068002), ElementKind.AddSubtract, -27273042329607L, -27273042329635L, 0L, false),
			new Instruction(StringPool.Lookup(-188068063), ElementKind.MultiplyDivide, -27273042329602L, 1L, 2L, true),
			new Instruction(StringPool.Lookup(-188068053), ElementKind.MultiplyDivide, -27273042329603L, 1L, 2L, true),
			new Instruction(StringPool.Lookup(-188068221), ElementKind.MultiplyDivide, -27273042329601L, 3L, 4L, true),
			new Instruction(StringPool.Lookup(-188068089), ElementKind.MultiplyDivide, -27273042329601L, 1L, 4L, true)
		}, new Connector[]
		{
			new Connector(-27273042329606L, -27273042329609L, -27273042329642L),
			new Connector(-27273042329636L, -27273042329638L, -27273042329642L),
			new Connector(-27273042329636L, -27273042329639L, -27273042329643L),
			new Connector(-27273042329606L, -27273042329611L, -27273042329643L),
			new Connector(-27273042329637L, -27273042329639L, -27273042329643L),
			new Connector(-27273042329610L, -27273042329607L, 0L),
			new Connector(-27273042329637L, -27273042329638L, -27273042329642L),
			new Connector(-27273042329614L, -27273042329615L, -27273042329618L)
		}, new SessionSnapshot[]
		{
			new SessionSnapshot(false, 27273042316901L, -2147483647L, 2147483647L, 27273042316902L, -2147483647L, 2147483647L, -27273042329614L, -27273042329615L)
		}, new PathSegmentData[]
		{
			new PathSegmentData(new PathPointType2[]
			{
				PathPointType2.MoveTo,
				PathPointType2.LineTo,
				PathPointType2.ArcTo,
				PathPointType2.Close
			}, new long[]
			{
				-27273042329614L,
				-27273042329615L,
				-27273042329623L,
				-27273042329624L,
				-27273042329640L,
				-27273042329641L,
				-27273042329629L,
				-27273042329633L
			}, 0L, 0L, Alignment7.Normal, true, true)
		}, new ConnectionSite(-27273042329636L, -27273042329638L), new ConnectionSite(-27273042329637L, -27273042329639L));
		geometry.SetPresetKind(GeometryKind.Custom);
		// The geometry is evaluated with the enlarged rectangle's position and size, so its output
		// is already in canvas coordinates.
		GraphicsPath[] paths = geometry.BuildPaths(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
		// Only the first path is used. An empty result gives null, which Render treats as nothing
		// to fill or stroke.
		if (paths.Length > 0)
		{
			return paths[0];
		}
		return null;
	}

	/// <summary>
	/// Scales a rectangle by the square root of 2 about its centre. The ellipse inscribed in the
	/// result then passes exactly through the original corners, since (1/sqrt2)^2 + (1/sqrt2)^2 =
	/// 1. Example: (0, 0, 100, 50) becomes (-20.71, -10.36, 141.42, 70.71).
	/// </summary>
	private RectangleF InflateToEllipseBounds(RectangleF rect)
	{
		float halfWidth = rect.Width / 2f;
		float halfHeight = rect.Height / 2f;
		float radiusX = (float)Math.Sqrt(2.0) * halfWidth;
		// This works out to sqrt(2) times halfHeight. A zero width makes this a 0/0 division in
		// float arithmetic, so radiusY comes out NaN.
		float radiusY = radiusX * halfHeight / halfWidth;
		PointF center = PointF.Empty;
		center.X = rect.X + rect.Width / 2f;
		center.Y = rect.Y + rect.Height / 2f;
		return new RectangleF(center.X - radiusX, center.Y - radiusY, 2f * radiusX, 2f * radiusY);
	}

	/// <summary>
	/// Fills the box, then strokes its outline and a single leader line from a start point to a
	/// tip, both placed relative to the box corner. The adjustments give [0] startY and [2] tipY as
	/// fractions of the height, and [1] startX and [3] tipX as fractions of the width. Fill and
	/// stroke use one path, so the border pen outlines the box and draws the leader.
	/// </summary>
	private void DrawBorderCallout1()
	{
		RectangleF rectangleF = ExportHelper.CopyRectangleF(this.labelBounds);
		float left = rectangleF.X;
		float top = rectangleF.Y;
		float width = rectangleF.Width;
		float height = rectangleF.Height;
		float startY = 0f;
		float startX = 0f;
		float tipY = 0f;
		float tipX = 0f;
		PointF arrowPoint = this.label.ArrowPoint;
		// left and top are pulled out to the leftmost and topmost of the box corner and the two
		// line ends. Later, shiftX and shiftY cancel this pull exactly, so in this branch the box
		// stays at its original place while the leader reaches outside it.
		if (this.label.GetAdjustments().Count == BoxEntity.GetAdjustmentCount(this.label.GetShapeType()))
		{
			startY = Convert.ToSingle(this.label.GetAdjustments()[0].GetValue()) * height;
			startX = Convert.ToSingle(this.label.GetAdjustments()[1].GetValue()) * width;
			tipY = Convert.ToSingle(this.label.GetAdjustments()[2].GetValue()) * height;
			tipX = Convert.ToSingle(this.label.GetAdjustments()[3].GetValue()) * width;
			if (rectangleF.X + startX < left)
			{
				left = rectangleF.X + startX;
			}
			if (rectangleF.X + tipX < left)
			{
				left = rectangleF.X + tipX;
			}
			if (rectangleF.Y + startY < top)
			{
				top = rectangleF.Y + startY;
			}
			if (rectangleF.Y + tipY < top)
			{
				top = rectangleF.Y + tipY;
			}
		}
		else
		{
			// Defaults for a 100x40 box at (10,20): start (-8.33, 7.5) and tip (-38.33, 45),
			// relative to the corner. With no arrow point, left and top are not pulled. The whole
			// drawing moves right by 38.33: the box is drawn at x 48.33 and the leader runs from
			// (40, 27.5) to (10, 65).
			startY = 0.1875f * height;
			startX = -0.08333f * width;
			tipY = 1.125f * height;
			tipX = -0.38333f * width;
			// The arrow point sets the tip, relative to the box corner. The start keeps its
			// default, and the same pull as in the adjustment branch keeps the box where it was.
			if (!arrowPoint.IsEmpty)
			{
				tipY = arrowPoint.Y - rectangleF.Y;
				tipX = arrowPoint.X - rectangleF.X;
				if (rectangleF.X + startX < left)
				{
					left = rectangleF.X + startX;
				}
				if (rectangleF.X + tipX < left)
				{
					left = rectangleF.X + tipX;
				}
				if (rectangleF.Y + startY < top)
				{
					top = rectangleF.Y + startY;
				}
				if (rectangleF.Y + tipY < top)
				{
					top = rectangleF.Y + tipY;
				}
			}
		}
		// The shifts equal the most negative line offset on each axis, or zero when the offset is
		// not negative. Adding them to the pulled left and top gives back the box origin in the
		// pulled cases.
		float minX = (startX > tipX) ? tipX : startX;
		float minY = (startY > tipY) ? tipY : startY;
		float shiftX = 0f;
		float shiftY = 0f;
		if (minX < 0f)
		{
			shiftX = -minX;
		}
		if (minY < 0f)
		{
			shiftY = -minY;
		}
		GraphicsPath graphicsPath = new GraphicsPath();
		RectangleF rect = new RectangleF(left + shiftX, top + shiftY, width, height);
		graphicsPath.AddRectangle(rect);
		// The brush is created and the fill done before the leader is added, so the fill covers
		// only the box figure.
		Brush brush = this.label.GetStyle().GetFill().CreateBrush(graphicsPath);
		this.canvas.FillPath(brush, graphicsPath);
		// StartFigure keeps the leader as a separate open figure. Without it, the line would be
		// joined to the rectangle's outline.
		graphicsPath.StartFigure();
		graphicsPath.AddLine(left + startX + shiftX, top + startY + shiftY, left + tipX + shiftX, top + tipY + shiftY);
		OutlinePen pen = this.label.GetStyle().GetBorder().CreatePen(graphicsPath);
		this.canvas.DrawPath(pen, graphicsPath);
		graphicsPath.Dispose();
	}

	/// <summary>
	/// Two-segment form of BorderCallout1. The leader runs from the start point to a bend and then
	/// to the tip. Adjustments are read in y, x pairs: [0] and [1] are the start, [2] and [3] the
	/// bend, [4] and [5] the tip. The box is filled, and then the box and leader are stroked with
	/// the border pen on one path.
	/// </summary>
	private void DrawBorderCallout2()
	{
		RectangleF rectangleF = ExportHelper.CopyRectangleF(this.labelBounds);
		float left = rectangleF.X;
		float top = rectangleF.Y;
		float width = rectangleF.Width;
		float height = rectangleF.Height;
		float tipX = 0f;
		float tipY = 0f;
		float startX = 0f;
		float startY = 0f;
		float bendX = 0f;
		float bendY = 0f;
		PointF arrowPoint = this.label.ArrowPoint;
		if (this.label.GetAdjustments().Count == BoxEntity.GetAdjustmentCount(this.label.GetShapeType()))
		{
			tipX = Convert.ToSingle(this.label.GetAdjustments()[5].GetValue()) * width;
			tipY = Convert.ToSingle(this.label.GetAdjustments()[4].GetValue()) * height;
			startX = Convert.ToSingle(this.label.GetAdjustments()[1].GetValue()) * width;
			startY = Convert.ToSingle(this.label.GetAdjustments()[0].GetValue()) * height;
			bendX = Convert.ToSingle(this.label.GetAdjustments()[3].GetValue()) * width;
			bendY = Convert.ToSingle(this.label.GetAdjustments()[2].GetValue()) * height;
			if (rectangleF.X + tipX < left)
			{
				left = rectangleF.X + tipX;
			}
			if (rectangleF.X + startX < left)
			{
				left = rectangleF.X + startX;
			}
			if (rectangleF.X + bendX < left)
			{
				left = rectangleF.X + bendX;
			}
			if (rectangleF.Y + tipY < top)
			{
				top = rectangleF.Y + tipY;
			}
			if (rectangleF.Y + startY < top)
			{
				top = rectangleF.Y + startY;
			}
			if (rectangleF.Y + bendY < top)
			{
				top = rectangleF.Y + bendY;
			}
		}
		else
		{
			// Default points for width 100 and height 40: tip (-46.67, 45), start (-8.33, 7.5) and
			// bend (-16.67, 7.5). The start-to-bend segment is therefore horizontal. A set arrow
			// point replaces only the tip.
			tipX = -0.46667f * width;
			tipY = 1.125f * height;
			startX = -0.08333f * width;
			startY = 0.1875f * height;
			bendX = -0.16667f * width;
			bendY = 0.1875f * height;
			if (!arrowPoint.IsEmpty)
			{
				tipY = arrowPoint.Y - rectangleF.Y;
				tipX = arrowPoint.X - rectangleF.X;
				if (rectangleF.X + tipX < left)
				{
					left = rectangleF.X + tipX;
				}
				if (rectangleF.X + startX < left)
				{
					left = rectangleF.X + startX;
				}
				if (rectangleF.X + bendX < left)
				{
					left = rectangleF.X + bendX;
				}
				if (rectangleF.Y + tipY < top)
				{
					top = rectangleF.Y + tipY;
				}
				if (rectangleF.Y + startY < top)
				{
					top = rectangleF.Y + startY;
				}
				if (rectangleF.Y + bendY < top)
				{
					top = rectangleF.Y + bendY;
				}
			}
		}
		// These nested conditionals take the minimum of bend, tip and start on each axis. Example
		// with the defaults above: minX = -46.67, so with no arrow point the drawing moves right
		// by 46.67.
		float minX = (bendX > ((tipX > startX) ? startX : tipX)) ? ((tipX > startX) ? startX : tipX) : bendX;
		float minY = (bendY > ((tipY > startY) ? startY : tipY)) ? ((tipY > startY) ? startY : tipY) : bendY;
		float shiftX = 0f;
		float shiftY = 0f;
		if (minX < 0f)
		{
			shiftX = -minX;
		}
		if (minY < 0f)
		{
			shiftY = -minY;
		}
		GraphicsPath graphicsPath = new GraphicsPath();
		RectangleF rect = new RectangleF(left + shiftX, top + shiftY, width, height);
		graphicsPath.AddRectangle(rect);
		Brush brush = this.label.GetStyle().GetFill().CreateBrush(graphicsPath);
		this.canvas.FillPath(brush, graphicsPath);
		graphicsPath.StartFigure();
		// The two segments share the bend point, so they form one open polyline inside the leader
		// figure.
		graphicsPath.AddLine(left + startX + shiftX, top + startY + shiftY, left + bendX + shiftX, top + bendY + shiftY);
		graphicsPath.AddLine(left + bendX + shiftX, top + bendY + shiftY, left + tipX + shiftX, top + tipY + shiftY);
		OutlinePen pen = this.label.GetStyle().GetBorder().CreatePen(graphicsPath);
		this.canvas.DrawPath(pen, graphicsPath);
		graphicsPath.Dispose();
	}

	/// <summary>
	/// Fills the box but does not stroke its outline. The border pen draws only the leader, start
	/// to tip, and a vertical accent bar at the start point's x, spanning the box height. Example
	/// defaults: the bar lies 8.33 left of a 100-wide box, and the leader goes from there down to
	/// the tip.
	/// </summary>
	private void DrawAccentCallout1()
	{
		RectangleF rectangleF = ExportHelper.CopyRectangleF(this.labelBounds);
		float left = rectangleF.X;
		float top = rectangleF.Y;
		float width = rectangleF.Width;
		float height = rectangleF.Height;
		float startX = 0f;
		float tipX = 0f;
		float startY = 0f;
		float tipY = 0f;
		PointF arrowPoint = this.label.ArrowPoint;
		if (this.label.GetAdjustments().Count == BoxEntity.GetAdjustmentCount(this.label.GetShapeType()))
		{
			startX = Convert.ToSingle(this.label.GetAdjustments()[1].GetValue()) * width;
			startY = Convert.ToSingle(this.label.GetAdjustments()[0].GetValue()) * height;
			tipX = Convert.ToSingle(this.label.GetAdjustments()[3].GetValue()) * width;
			tipY = Convert.ToSingle(this.label.GetAdjustments()[2].GetValue()) * height;
			// In this branch the start point comes from adjustments [0]
			// and [1]. The tip comes from [2] and [3].
			if (rectangleF.X + startX < left)
			{
				left = rectangleF.X + startX;
			}
			if (rectangleF.X + tipX < left)
			{
				left = rectangleF.X + tipX;
			}
			if (rectangleF.Y + startY < top)
			{
				top = rectangleF.Y + startY;
			}
			if (rectangleF.Y + tipY < top)
			{
				top = rectangleF.Y + tipY;
			}
		}
		else
		{
			// The same defaults as BorderCallout1. Without an arrow point, left and top stay put,
			// and the whole drawing moves right by the most negative x offset.
			startX = -0.08333f * width;
			startY = 0.1875f * height;
			tipX = -0.38333f * width;
			tipY = 1.125f * height;
			if (!arrowPoint.IsEmpty)
			{
				tipY = arrowPoint.Y - rectangleF.Y;
				tipX = arrowPoint.X - rectangleF.X;
				if (rectangleF.X + startX < left)
				{
					left = rectangleF.X + startX;
				}
				if (rectangleF.X + tipX < left)
				{
					left = rectangleF.X + tipX;
				}
				if (rectangleF.Y + startY < top)
				{
					top = rectangleF.Y + startY;
				}
				if (rectangleF.Y + tipY < top)
				{
					top = rectangleF.Y + tipY;
				}
			}
		}
		float minX = (startX > tipX) ? tipX : startX;
		float minY = (startY > tipY) ? tipY : startY;
		float shiftX = 0f;
		float shiftY = 0f;
		if (minX < 0f)
		{
			shiftX = -minX;
		}
		if (minY < 0f)
		{
			shiftY = -minY;
		}
		GraphicsPath graphicsPath = new GraphicsPath();
		RectangleF rect = new RectangleF(left + shiftX, top + shiftY, width, height);
		graphicsPath.AddRectangle(rect);
		Brush brush = this.label.GetStyle().GetFill().CreateBrush(graphicsPath);
		this.canvas.FillPath(brush, graphicsPath);
		// The fill path is disposed before the stroke path is built. The box outline is never
		// passed to the pen.
		graphicsPath.Dispose();
		GraphicsPath graphicsPath2 = new GraphicsPath();
		graphicsPath2.StartFigure();
		graphicsPath2.AddLine(left + startX + shiftX, top + startY + shiftY, left + tipX + shiftX, top + tipY + shiftY);
		graphicsPath2.StartFigure();
		// The bar runs from the box top to the box bottom after shifting, at the leader's start x.
		// It is a separate figure, so it is not joined to the leader.
		graphicsPath2.AddLine(left + startX + shiftX, top + shiftY, left + startX + shiftX, top + height + shiftY);
		OutlinePen pen = this.label.GetStyle().GetBorder().CreatePen(graphicsPath2);
		this.canvas.DrawPath(pen, graphicsPath2);
		graphicsPath2.Dispose();
	}

	/// <summary>
	/// Two-segment form of AccentCallout1. It fills the box, then strokes only a leader from the
	/// tip through the bend to the start, plus the vertical accent bar at the start's x. The
	/// adjustment indices and defaults are the same as in DrawBorderCallout2.
	/// </summary>
	private void DrawAccentCallout2()
	{
		RectangleF rectangleF = ExportHelper.CopyRectangleF(this.labelBounds);
		float left = rectangleF.X;
		float top = rectangleF.Y;
		float width = rectangleF.Width;
		float height = rectangleF.Height;
		float tipX = 0f;
		float tipY = 0f;
		float startX = 0f;
		float startY = 0f;
		float bendX = 0f;
		float bendY = 0f;
		PointF arrowPoint = this.label.ArrowPoint;
		if (this.label.GetAdjustments().Count == BoxEntity.GetAdjustmentCount(this.label.GetShapeType()))
		{
			tipX = Convert.ToSingle(this.label.GetAdjustments()[5].GetValue()) * width;
			tipY = Convert.ToSingle(this.label.GetAdjustments()[4].GetValue()) * height;
			startX = Convert.ToSingle(this.label.GetAdjustments()[1].GetValue()) * width;
			startY = Convert.ToSingle(this.label.GetAdjustments()[0].GetValue()) * height;
			bendX = Convert.ToSingle(this.label.GetAdjustments()[3].GetValue()) * width;
			bendY = Convert.ToSingle(this.label.GetAdjustments()[2].GetValue()) * height;
			if (rectangleF.X + tipX < left)
			{
				left = rectangleF.X + tipX;
			}
			if (rectangleF.X + startX < left)
			{
				left = rectangleF.X + startX;
			}
			if (rectangleF.X + bendX < left)
			{
				left = rectangleF.X + bendX;
			}
			if (rectangleF.Y + tipY < top)
			{
				top = rectangleF.Y + tipY;
			}
			if (rectangleF.Y + startY < top)
			{
				top = rectangleF.Y + startY;
			}
			if (rectangleF.Y + bendY < top)
			{
				top = rectangleF.Y + bendY;
			}
		}
		else
		{
			tipX = -0.46667f * width;
			tipY = 1.125f * height;
			startX = -0.08333f * width;
			startY = 0.1875f * height;
			bendX = -0.16667f * width;
			bendY = 0.1875f * height;
			if (!arrowPoint.IsEmpty)
			{
				tipY = arrowPoint.Y - rectangleF.Y;
				tipX = arrowPoint.X - rectangleF.X;
				if (rectangleF.X + tipX < left)
				{
					left = rectangleF.X + tipX;
				}
				if (rectangleF.X + startX < left)
				{
					left = rectangleF.X + startX;
				}
				if (rectangleF.X + bendX < left)
				{
					left = rectangleF.X + bendX;
				}
				if (rectangleF.Y + tipY < top)
				{
					top = rectangleF.Y + tipY;
				}
				if (rectangleF.Y + startY < top)
				{
					top = rectangleF.Y + startY;
				}
				if (rectangleF.Y + bendY < top)
				{
					top = rectangleF.Y + bendY;
				}
			}
		}
		float minX = (bendX > ((tipX > startX) ? startX : tipX)) ? ((tipX > startX) ? startX : tipX) : bendX;
		float minY = (bendY > ((tipY > startY) ? startY : tipY)) ? ((tipY > startY) ? startY : tipY) : bendY;
		float shiftX = 0f;
		float shiftY = 0f;
		if (minX < 0f)
		{
			shiftX = -minX;
		}
		if (minY < 0f)
		{
			shiftY = -minY;
		}
		GraphicsPath graphicsPath = new GraphicsPath();
		RectangleF rect = new RectangleF(left + shiftX, top + shiftY, width, height);
		graphicsPath.AddRectangle(rect);
		Brush brush = this.label.GetStyle().GetFill().CreateBrush(graphicsPath);
		this.canvas.FillPath(brush, graphicsPath);
		graphicsPath.Dispose();
		GraphicsPath graphicsPath2 = new GraphicsPath();
		graphicsPath2.StartFigure();
		// The leader is traced from tip to start here, the reverse of DrawBorderCallout2. The
		// start point ends the polyline where the accent bar begins.
		graphicsPath2.AddLine(left + tipX + shiftX, top + tipY + shiftY, left + bendX + shiftX, top + bendY + shiftY);
		graphicsPath2.AddLine(left + bendX + shiftX, top + bendY + shiftY, left + startX + shiftX, top + startY + shiftY);
		graphicsPath2.StartFigure();
		// The bar again spans the full height of the shifted box. It is a new figure, so it does
		// not connect to the start point's y.
		graphicsPath2.AddLine(left + startX + shiftX, top + shiftY, left + startX + shiftX, top + shiftY + height);
		OutlinePen pen = this.label.GetStyle().GetBorder().CreatePen(graphicsPath2);
		this.canvas.DrawPath(pen, graphicsPath2);
		graphicsPath2.Dispose();
	}

	/// <summary>
	/// The drawing target: its state is saved and restored around each Render, and it performs
	/// every fill and stroke.
	/// </summary>
	private Canvas canvas;

	/// <summary>
	/// Supplies the shape type, the adjustment list, the fill and border style, and the optional
	/// ArrowPoint. An empty ArrowPoint means no tip has been set.
	/// </summary>
	private DataLabel2 label;

	/// <summary>
	/// This is set only in the constructor. Each builder takes a copy through
	/// ExportHelper.CopyRectangleF and moves or enlarges that local value.
	/// </summary>
	private RectangleF labelBounds;
}
