/*
 * Draws an offset, blurred shadow behind text and a double underline, and computes the bounding
 * boxes of line shapes including their arrowheads. The shadow is drawn on a separate canvas, made
 * transparent and blurred, then copied onto the target canvas at an offset. Both bounds methods
 * work the same way. They start a point list with two opposite corners of the line's box, chosen
 * by nesting. They add points around each arrowhead from ComputeTangentPoints and the head sizes,
 * and BoundsOfPoints then returns the box around all the points. Small rounding, unit and
 * alignment helpers sit alongside them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections;
using System;

internal partial struct BrushTransforms
{
	/// <summary>
	/// Draws a shadow only when brushInfo is non-null and its render mode is Outer. fullScale uses
	/// the full shadow distance and divides the blur by 3. Otherwise the distance is halved and the
	/// blur is divided by 5.
	/// </summary>
	internal static void DrawRotatedLabel(Canvas canvas, string text, Font font, RectangleF bounds, StringFormat format, TextBrushInfo brushInfo, bool fullScale)
	{
		if (brushInfo == null)
		{
			return;
		}
		RenderMode renderMode = brushInfo.GetRenderMode();
		if (renderMode != RenderMode.Outer)
		{
			return;
		}
		Geometry shadowStyle = brushInfo.GetGeometry();
		shadowStyle.Update();
		double spacing;
		double angle;
		float dx;
		float dy;
		int distance;
		if (fullScale)
		{
			// Points become pixels through dpi/72, and degrees become radians. At 96 dpi, a 3 pt
			// distance gives 4 px, and at 45° dx = cos·4 + 0.5 ≈ 3.33. The float cast keeps the
			// fraction, so the offsets are not whole pixels.
			spacing = UnitConverter3.GetDpi() * shadowStyle.GetDistance() / 72.0;
			angle = 3.1415926535897931 * shadowStyle.GetAngle() / 180.0;
			// In full-scale mode, a shadow scale other than 1.0 means no shadow is drawn at all.
			if (shadowStyle.GetScale() != 1.0)
			{
				return;
			}
			dx = (float)(Math.Cos(angle) * spacing + 0.5);
			dy = (float)(Math.Sin(angle) * spacing + 0.5);
			// The blur radius is rounded by adding 0.5 and truncating: at 96 dpi a 6 pt blur gives
			// 2.67 + 0.5, which becomes 3.
			distance = (int)(UnitConverter3.GetDpi() * shadowStyle.GetBlur() / 72.0 / 3.0 + 0.5);
		}
		else
		{
			// The same inputs give half the spacing here: 96 dpi and 3 pt give 2 px. A 6 pt blur
			// divided by 5 gives 1.6 + 0.5, which becomes 2.
			spacing = UnitConverter3.GetDpi() * shadowStyle.GetDistance() / 72.0 / 2.0;
			angle = 3.1415926535897931 * shadowStyle.GetAngle() / 180.0;
			_ = shadowStyle.GetScale();
			dx = (float)(Math.Cos(angle) * spacing + 0.5);
			dy = (float)(Math.Sin(angle) * spacing + 0.5);
			distance = (int)(UnitConverter3.GetDpi() * shadowStyle.GetBlur() / 72.0 / 5.0 + 0.5);
		}
		SolidBrush brush = new SolidBrush(shadowStyle.GetColor().ToColor());
		int width = 0;
		int height = 0;
		// With an unbounded layout, the off-screen canvas is twice the measured text size so the
		// text fits. Otherwise the bounds are truncated to whole pixels.
		if (bounds.Width == float.PositiveInfinity || bounds.Height == float.PositiveInfinity)
		{
			SizeF textSize = canvas.MeasureString(text, font);
			width = (int)(textSize.Width * 2f);
			height = (int)(textSize.Height * 2f);
		}
		else
		{
			width = (int)bounds.Width;
			height = (int)bounds.Height;
		}
		// A width or height that truncates to zero (bounds smaller than 1) skips the drawing, but
		// the shadow brush is still disposed.
		if (width != 0 && height != 0)
		{
			// The canvas is filled with white so that MakeTransparent on that colour later leaves
			// only the drawn text opaque before the blur. Any white in the shadow colour itself
			// also becomes transparent.
			Canvas graphics = ImageFactory.CreateImage(ImageFactory.ModeFixed, width, height, ImageFormat.Png, canvas.GetRenderSettings(), null, null, new FontFallbackResolver());
			Color blue = Color.White;
			using (SolidBrush fill = new SolidBrush(blue))
			{
				graphics.FillRectangle(fill, 0, 0, width, height);
			}
			graphics.DrawString(text, font, brush, new RectangleF(0f, 0f, width, height), format);
			Bitmap bitmap = graphics.ToBitmap();
			bitmap.MakeTransparent(blue);
			GaussianBlurFilter gaussianBlur = new GaussianBlurFilter(bitmap);
			bitmap = gaussianBlur.Blur(distance);
			// The destination starts at the bounds origin plus the offset. Both rectangles are
			// shrunk by dx and dy so they are the same size and the blurred pixels copy at 1:1.
			canvas.DrawImage(bitmap, new RectangleF(bounds.X + dx, bounds.Y + dy, bitmap.Width - dx, bitmap.Height - dy), new RectangleF(0f, 0f, bitmap.Width - dx, bitmap.Height - dy), GraphicsUnit.Pixel);
			bitmap.Dispose();
		}
		brush.Dispose();
	}

	/// <summary>
	/// Draws two lines under the text, each as long as the measured text width. The thickness is
	/// 1/20 of the text height, the first line sits 55% of the height below the top, and the second
	/// sits two thicknesses lower. Example: height 20 gives thickness 1 and lines at Y+11 and Y+13.
	/// </summary>
	internal static void DrawUnderline(Canvas canvas, string text, Font font, Brush brush, RectangleF bounds, StringFormat format)
	{
		SizeF textSize = ExportHelper.MeasureTextSize(canvas, false, text, font);
		float thickness = textSize.Height / 20f;
		float x = bounds.X;
		float y = bounds.Y + textSize.Height * 0.55f;
		// With a null format the lines start at the top-left of the bounds. Center and Far
		// alignment shift x and y by the free space so the lines follow the text. Example: bounds
		// 100 wide with text 60 wide and centred gives x += 20.
		if (format != null)
		{
			if (format.Alignment == StringAlignment.Center)
			{
				x += (bounds.Width - textSize.Width) / 2f;
			}
			else if (format.Alignment == StringAlignment.Far)
			{
				x += bounds.Width - textSize.Width;
			}
			if (format.LineAlignment == StringAlignment.Center)
			{
				y += (bounds.Height - textSize.Height) / 2f;
			}
			else if (format.LineAlignment == StringAlignment.Far)
			{
				y += bounds.Height - textSize.Height;
			}
		}
		canvas.DrawLine(new OutlinePen(brush, thickness), x, y, x + textSize.Width, y);
		canvas.DrawLine(new OutlinePen(brush, thickness), x, y + 2f * thickness, x + textSize.Width, y + 2f * thickness);
	}

	/// <summary>
	/// Returns true for a null item. It also returns true when the format state is default or
	/// Automatic and the writer is empty; anything else gives false.
	/// </summary>
	internal static bool IsActiveItem(ShapeWriter item)
	{
		if (item == null)
		{
			return true;
		}

		if ((item.GetFormatState().IsDefault() || item.GetFormatState().Kind == FillKind2.Automatic) && item.GetWriter().IsEmpty())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Converts points to pixels at the current dpi: at 96 dpi, 12 pt gives 16 px.
	/// </summary>
	private static double PointsToPixels(Shape2 shape, double points)
	{
		return points * (UnitConverter3.GetDpi() / 72.0);
	}

	/// <summary>
	/// Center maps to Center, Left and Top to Near, and Bottom and Right to Far. Any other mode
	/// also falls back to Near.
	/// </summary>
	public static StringAlignment ToStringAlignment(AutoFitMode mode)
	{
		if (mode == AutoFitMode.Center)
		{
			return StringAlignment.Center;
		}
		if (mode == AutoFitMode.Left || mode == AutoFitMode.Top)
		{
			return StringAlignment.Near;
		}
		if (mode == AutoFitMode.Bottom || mode == AutoFitMode.Right)
		{
			return StringAlignment.Far;
		}
		return StringAlignment.Near;
	}

	internal static int CeilToInt(double value)
	{
		return (int)Math.Ceiling(value);
	}

	internal static int FloorToInt(double value)
	{
		return (int)Math.Floor(value);
	}

	/// <summary>
	/// Rounds half up only for non-negative values, because the cast truncates toward zero. So 2.5
	/// gives 3, but -2.7 becomes -2.2 and then -2.
	/// </summary>
	internal static int RoundToInt(double value)
	{
		return (int)(value + 0.5);
	}

	/// <summary>
	/// The scale is a quarter of the font Size: 12 gives 3.
	/// </summary>
	internal static float GetFontScale(Font font)
	{
		return (float)((double)font.Size / 4.0);
	}

	/// <summary>
	/// Seeds two opposite corners of the shape's box: nesting 1 or 4 uses top-left and
	/// bottom-right, and other values use bottom-left and top-right. Arrowhead points for the begin
	/// and end are then added, the points may be rotated, and the box around them is returned. An
	/// empty outline yields just the corner box, possibly rotated.
	/// </summary>
	internal static RectangleF GetShapeBounds(Shape2 shape)
	{
		RectangleF layout = default(RectangleF);
		ArrowSpec outline = shape.GetOutline();
		ArrayList points = new ArrayList();
		if (shape.nesting == 1 || shape.nesting == 4)
		{
			points.Add(new PointF(shape.GetLeft(), shape.GetTop()));
			points.Add(new PointF(shape.GetBounds().Right, shape.GetBounds().Bottom));
		}
		else
		{
			points.Add(new PointF(shape.GetLeft(), shape.GetBounds().Bottom));
			points.Add(new PointF(shape.GetBounds().Right, shape.GetTop()));
		}
		if (!outline.IsEmpty())
		{
			float weight = (float)outline.GetWeight();
			float beginWidth = 0f;
			float beginLength = 0f;
			if (outline.GetBeginType() != ArrowHeadType.None)
			{
				SizeF beginSize = GetArrowSize(outline.GetBeginType(), outline.GetBeginWidth(), outline.GetBeginLength(), outline);
				// Lines thinner than weight 2 with Oval, Diamond, Triangle or Stealth heads double
				// the head size instead of scaling it by the weight. Example: a 3×3 head at weight
				// 1 becomes 6×6, and at weight 4 it becomes 12×12 through the other branch.
				if (weight < 2f && (outline.GetBeginType() == ArrowHeadType.Oval || outline.GetBeginType() == ArrowHeadType.Diamond || outline.GetBeginType() == ArrowHeadType.Triangle || outline.GetBeginType() == ArrowHeadType.Stealth))
				{
					beginWidth = beginSize.Width * 2f;
					beginLength = beginSize.Height * 2f;
				}
				else
				{
					beginWidth = beginSize.Width * weight;
					beginLength = beginSize.Height * weight;
				}
			}
			// These offsets stay zero, so the begin tip sits exactly on a corner. Nesting 1 or 2
			// puts it on the left edge and others on the right; 1 or 4 puts it on the top and
			// others on the bottom.
			double offsetX = 0.0;
			double offsetY = 0.0;
			double tipX;
			if (shape.nesting == 1 || shape.nesting == 2)
			{
				tipX = shape.GetLeft() + offsetX;
			}
			else
			{
				layout = shape.GetBounds();
				tipX = layout.Right - offsetX;
			}
			double tipY;
			if (shape.nesting == 1 || shape.nesting == 4)
			{
				tipY = shape.GetTop() + offsetY;
			}
			else
			{
				layout = shape.GetBounds();
				tipY = layout.Bottom - offsetY;
			}
			double startX;
			double startY;
			double endX;
			double endY;
			// Picks the begin segment from one corner toward the opposite corner. An unknown
			// nesting value behaves like 1.
			switch (shape.nesting)
			{
			case 1:
				layout = shape.GetBounds();
				startX = layout.X;
				startY = layout.Y;
				endX = layout.Right;
				endY = layout.Bottom;
				break;
			case 2:
				layout = shape.GetBounds();
				startX = layout.X;
				startY = layout.Bottom;
				endX = layout.Right;
				endY = layout.Y;
				break;
			case 3:
				layout = shape.GetBounds();
				startX = layout.Right;
				startY = layout.Bottom;
				endX = layout.X;
				endY = layout.Y;
				break;
			case 4:
				layout = shape.GetBounds();
				startX = layout.Right;
				startY = layout.Y;
				endX = layout.X;
				endY = layout.Bottom;
				break;
			default:
				layout = shape.GetBounds();
				startX = layout.X;
				startY = layout.Y;
				endX = layout.Right;
				endY = layout.Bottom;
				break;
			}
			// With a custom end cap, the begin head lies horizontally at the top-left. The far end
			// of its segment is beginLength to the right.
			if (UsesCustomEndCap(shape))
			{
				startX = shape.GetLeft();
				startY = shape.GetTop();
				tipX = shape.GetLeft();
				tipY = shape.GetTop();
				endX = shape.GetLeft() + beginLength;
				endY = shape.GetTop();
			}
			double beginHeadWidth = beginWidth;
			PointF[] beginPoints;
			// With no begin head, the tangent points use the line weight as width and zero length,
			// covering the line's thickness at the start point.
			if (outline.GetBeginType() == ArrowHeadType.None)
			{
				beginPoints = ComputeTangentPoints(startX, startY, startX, startY, weight, endX, endY, 0.0);
			}
			else
			{
				beginPoints = ComputeTangentPoints(startX, startY, tipX, tipY, beginHeadWidth, endX, endY, beginLength);
			}
			points.AddRange(beginPoints);
			// Diamond and oval heads spread across the tip, so two points half the head width to
			// the left and right of it are added.
			if (outline.GetBeginType() == ArrowHeadType.Diamond || outline.GetBeginType() == ArrowHeadType.Oval)
			{
				points.Add(new PointF((float)(tipX - beginHeadWidth / 2.0), (float)tipY));
				points.Add(new PointF((float)(tipX + beginHeadWidth / 2.0), (float)tipY));
			}
			float endWidth = 0f;
			float endLength = 0f;
			if (outline.GetEndType() != ArrowHeadType.None)
			{
				SizeF endSize = GetArrowSize(outline.GetEndType(), outline.GetEndWidth(), outline.GetEndLength(), outline);
				if (weight < 2f && (outline.GetEndType() == ArrowHeadType.Oval || outline.GetEndType() == ArrowHeadType.Diamond || outline.GetEndType() == ArrowHeadType.Triangle || outline.GetEndType() == ArrowHeadType.Stealth))
				{
					endWidth = endSize.Width * 2f;
					endLength = endSize.Height * 2f;
				}
				else
				{
					endWidth = endSize.Width * weight;
					endLength = endSize.Height * weight;
				}
			}
			double endOffsetX = 0.0;
			double endOffsetY = 0.0;
			// The end tip mirrors the begin. Nesting 3 or 4 puts it on the left and others on the
			// right; 3 or 2 puts it on the top and others on the bottom.
			if (shape.nesting == 3 || shape.nesting == 4)
			{
				tipX = shape.GetLeft() + endOffsetX;
			}
			else
			{
				layout = shape.GetBounds();
				tipX = layout.Right - endOffsetX;
			}
			if (shape.nesting == 3 || shape.nesting == 2)
			{
				tipY = shape.GetTop() + endOffsetY;
			}
			else
			{
				layout = shape.GetBounds();
				tipY = layout.Bottom - endOffsetY;
			}
			// The direction is reversed here: the segment runs from the far corner back toward the
			// begin corner.
			switch (shape.nesting)
			{
			case 3:
				startX = shape.GetLeft();
				startY = shape.GetTop();
				layout = shape.GetBounds();
				endX = layout.Right;
				endY = layout.Bottom;
				break;
			case 4:
				startX = shape.GetLeft();
				layout = shape.GetBounds();
				startY = layout.Bottom;
				endX = layout.Right;
				endY = shape.GetTop();
				break;
			case 1:
				layout = shape.GetBounds();
				startX = layout.Right;
				startY = layout.Bottom;
				endX = shape.GetLeft();
				endY = shape.GetTop();
				break;
			case 2:
				layout = shape.GetBounds();
				startX = layout.Right;
				startY = shape.GetTop();
				endX = shape.GetLeft();
				endY = layout.Bottom;
				break;
			default:
				startX = shape.GetLeft();
				startY = shape.GetTop();
				layout = shape.GetBounds();
				endX = layout.Right;
				endY = layout.Bottom;
				break;
			}
			// The first adjustment value decides the end head's placement, and it is 0 when there
			// are no adjustments. A value from 99800 to 100200 inclusive makes the head point down
			// the right edge. Any other value lays it along the bottom edge; both end at
			// bottom-right.
			if (UsesCustomEndCap(shape))
			{
				long adjustment = 0L;
				if (shape.GetAdjustments() != null)
				{
					adjustment = Convert.ToInt64(shape.GetAdjustments().Values[0]);
				}
				if (99800 <= adjustment && adjustment <= 100200)
				{
					layout = shape.GetBounds();
					startX = layout.Right;
					startY = shape.GetTop();
					tipX = layout.Right;
					tipY = layout.Bottom - endLength;
					endX = layout.Right;
					endY = layout.Bottom;
				}
				else
				{
					startX = shape.GetLeft();
					layout = shape.GetBounds();
					startY = layout.Bottom;
					tipX = layout.Right - endLength;
					tipY = layout.Bottom;
					endX = layout.Right;
					endY = layout.Bottom;
				}
			}
			double endHeadWidth = endWidth;
			// Diamond and oval end heads get zero length for the tangent calculation. Their extent
			// comes from the two width points added below.
			if (outline.GetEndType() == ArrowHeadType.Diamond || outline.GetEndType() == ArrowHeadType.Oval)
			{
				endLength = 0f;
			}
			PointF[] endPoints = ComputeTangentPoints(startX, startY, tipX, tipY, endHeadWidth, endX, endY, endLength);
			// With no end head, the head-based points are replaced by weight-wide points at the
			// start.
			if (outline.GetEndType() == ArrowHeadType.None)
			{
				endPoints = ComputeTangentPoints(startX, startY, startX, startY, weight, endX, endY, 0.0);
			}
			points.AddRange(endPoints);
			if (outline.GetEndType() == ArrowHeadType.Diamond || outline.GetEndType() == ArrowHeadType.Oval)
			{
				points.Add(new PointF((float)(tipX - endHeadWidth / 2.0), (float)tipY));
				points.Add(new PointF((float)(tipX + endHeadWidth / 2.0), (float)tipY));
			}
		}
		PointF[] corners = ToPointArray(points);
		// Rotates by the shape's angle in degrees about the centre of its bounds. This is skipped
		// when swapAxes is set, when the angle is 0, or when a custom end cap is used.
		if (!shape.swapAxes && shape.GetAngle() != 0 && !UsesCustomEndCap(shape))
		{
			Matrix matrix = new Matrix();
			layout = shape.GetBounds();
			PointF center = new PointF(layout.X + layout.Width / 2f, layout.Y + layout.Height / 2f);
			matrix.RotateAt((float)shape.GetAngle(), center);
			matrix.TransformPoints(corners);
			matrix.Dispose();
		}
		return BoundsOfPoints(corners);
	}

	/// <summary>
	/// Works like GetShapeBounds but on the given bounds, takes head sizes from GetArrowHeadSize,
	/// and never rotates. Stealth and Open tips are pulled back along the diagonal. Diamond, oval
	/// and triangle heads add points beyond the corners.
	/// </summary>
	internal static RectangleF GetLineEndBounds(Shape2 shape, RectangleF bounds)
	{
		ArrowSpec outline = shape.GetOutline();
		ArrayList points = new ArrayList();
		if (shape.nesting == 1 || shape.nesting == 4)
		{
			points.Add(new PointF(bounds.X, bounds.Y));
			points.Add(new PointF(bounds.Right, bounds.Bottom));
		}
		else
		{
			points.Add(new PointF(bounds.X, bounds.Bottom));
			points.Add(new PointF(bounds.Right, bounds.Y));
		}
		if (!outline.IsEmpty())
		{
			float weight = (float)outline.GetWeight();
			SizeF headSize = GetArrowHeadSize(outline, true);
			float beginWidth = headSize.Width;
			float beginLength = headSize.Height;
			double diagonal = Math.Sqrt(Math.Pow(bounds.Width, 2.0) + Math.Pow(bounds.Height, 2.0));
			double offsetX = 0.0;
			double offsetY = 0.0;
			ArrowHeadType headType = outline.GetBeginType();
			// Stealth and Open tips move inward along the diagonal by the head length, split in
			// proportion to the box sides. Example: a 30×40 box (diagonal 50) with length 10 gives
			// offsets 6 and 8.
			if (headType == ArrowHeadType.Stealth || headType == ArrowHeadType.Open)
			{
				offsetX = bounds.Width * beginLength / diagonal;
				offsetY = bounds.Height * beginLength / diagonal;
			}
			double tipX;
			if (shape.nesting == 1 || shape.nesting == 2)
			{
				tipX = bounds.X + offsetX;
			}
			else
			{
				tipX = bounds.Right - offsetX;
			}
			double tipY;
			if (shape.nesting == 1 || shape.nesting == 4)
			{
				tipY = bounds.Y + offsetY;
			}
			else
			{
				tipY = bounds.Bottom - offsetY;
			}
			double startX;
			double startY;
			double endX;
			double endY;
			switch (shape.nesting)
			{
			case 1:
				startX = bounds.X;
				startY = bounds.Y;
				endX = bounds.Right;
				endY = bounds.Bottom;
				break;
			case 2:
				startX = bounds.X;
				startY = bounds.Bottom;
				endX = bounds.Right;
				endY = bounds.Y;
				break;
			case 3:
				startX = bounds.Right;
				startY = bounds.Bottom;
				endX = bounds.X;
				endY = bounds.Y;
				break;
			case 4:
				startX = bounds.Right;
				startY = bounds.Y;
				endX = bounds.X;
				endY = bounds.Bottom;
				break;
			default:
				startX = bounds.X;
				startY = bounds.Y;
				endX = bounds.Right;
				endY = bounds.Bottom;
				break;
			}
			// With a custom end cap, the begin head lies along the top edge, with its tip
			// beginLength right of the top-left corner.
			if (UsesCustomEndCap(shape))
			{
				startX = bounds.X;
				startY = bounds.Y;
				tipX = bounds.X + beginLength;
				tipY = bounds.Y;
				endX = bounds.Right;
				endY = bounds.Y;
			}
			double beginHeadWidth = beginWidth;
			PointF[] beginPoints;
			if (outline.GetBeginType() == ArrowHeadType.None)
			{
				beginPoints = ComputeTangentPoints(startX, startY, startX, startY, weight, endX, endY, 0.0);
			}
			else
			{
				beginPoints = ComputeTangentPoints(startX, startY, tipX, tipY, beginHeadWidth, endX, endY, beginLength);
			}
			points.AddRange(beginPoints);
			// Diamond and oval begin heads add one point half a head length beyond the corner,
			// outward along the diagonal. Example: a 30×40 box with length 10 puts it 3 and 4
			// units outside.
			if (outline.GetBeginType() == ArrowHeadType.Diamond)
			{
				double halfLength = beginLength / 2f;
				offsetX = bounds.Width * halfLength / diagonal;
				offsetY = bounds.Height * halfLength / diagonal;
				double cornerX;
				if (shape.nesting == 1 || shape.nesting == 2)
				{
					cornerX = bounds.X - offsetX;
				}
				else
				{
					cornerX = bounds.Right + offsetX;
				}
				double cornerY;
				if (shape.nesting == 1 || shape.nesting == 4)
				{
					cornerY = bounds.Y - offsetY;
				}
				else
				{
					cornerY = bounds.Bottom + offsetY;
				}
				points.Add(new PointF((float)cornerX, (float)cornerY));
			}
			else if (outline.GetBeginType() == ArrowHeadType.Oval)
			{
				double halfLength = beginLength / 2f;
				offsetX = bounds.Width * halfLength / diagonal;
				offsetY = bounds.Height * halfLength / diagonal;
				double cornerX;
				if (shape.nesting == 1 || shape.nesting == 2)
				{
					cornerX = bounds.X - offsetX;
				}
				else
				{
					cornerX = bounds.Right + offsetX;
				}
				double cornerY;
				if (shape.nesting == 1 || shape.nesting == 4)
				{
					cornerY = bounds.Y - offsetY;
				}
				else
				{
					cornerY = bounds.Bottom + offsetY;
				}
				points.Add(new PointF((float)cornerX, (float)cornerY));
			}
			// The end side repeats the calculation with end sizes. The diagonal is recomputed from
			// the same bounds, so it keeps the earlier value.
			headSize = GetArrowHeadSize(outline, false);
			float endWidth = headSize.Width;
			float endLength = headSize.Height;
			diagonal = Math.Sqrt(Math.Pow(bounds.Width, 2.0) + Math.Pow(bounds.Height, 2.0));
			offsetX = 0.0;
			offsetY = 0.0;
			headType = outline.GetEndType();
			if (headType == ArrowHeadType.Stealth || headType == ArrowHeadType.Open)
			{
				offsetX = bounds.Width * endLength / diagonal;
				offsetY = bounds.Height * endLength / diagonal;
			}
			if (shape.nesting == 3 || shape.nesting == 4)
			{
				tipX = bounds.X + offsetX;
			}
			else
			{
				tipX = bounds.Right - offsetX;
			}
			if (shape.nesting == 3 || shape.nesting == 2)
			{
				tipY = bounds.Y + offsetY;
			}
			else
			{
				tipY = bounds.Bottom - offsetY;
			}
			// This segment runs opposite to the begin one, from the far corner back toward the
			// begin corner.
			switch (shape.nesting)
			{
			case 3:
				startX = bounds.X;
				startY = bounds.Y;
				endX = bounds.Right;
				endY = bounds.Bottom;
				break;
			case 4:
				startX = bounds.X;
				startY = bounds.Bottom;
				endX = bounds.Right;
				endY = bounds.Y;
				break;
			case 1:
				startX = bounds.Right;
				startY = bounds.Bottom;
				endX = bounds.X;
				endY = bounds.Y;
				break;
			case 2:
				startX = bounds.Right;
				startY = bounds.Y;
				endY = bounds.Bottom;
				endX = bounds.X;
				break;
			default:
				startX = bounds.X;
				startY = bounds.Y;
				endX = bounds.Right;
				endY = bounds.Bottom;
				break;
			}
			// Uses the same rule as in GetShapeBounds. The first adjustment value from 99800 to
			// 100200 sends the end head down the right edge; any other value lays it along the
			// bottom edge.
			if (UsesCustomEndCap(shape))
			{
				long adjustment = 0L;
				if (shape.GetAdjustments() != null)
				{
					adjustment = Convert.ToInt64(shape.GetAdjustments().Values[0]);
				}
				if (99800 <= adjustment && adjustment <= 100200)
				{
					startX = bounds.Right;
					startY = bounds.Y;
					tipX = bounds.Right;
					tipY = bounds.Bottom - endLength;
					endX = bounds.Right;
					endY = bounds.Bottom;
				}
				else
				{
					startX = bounds.X;
					startY = bounds.Bottom;
					tipX = bounds.Right - endLength;
					tipY = bounds.Bottom;
					endX = bounds.Right;
					endY = bounds.Bottom;
				}
			}
			double endHeadWidth = endWidth;
			PointF[] endPoints;
			if (outline.GetEndType() == ArrowHeadType.None)
			{
				endPoints = ComputeTangentPoints(startX, startY, startX, startY, weight, endX, endY, 0.0);
			}
			else
			{
				endPoints = ComputeTangentPoints(startX, startY, tipX, tipY, endHeadWidth, endX, endY, endLength);
			}
			points.AddRange(endPoints);
			if (outline.GetEndType() == ArrowHeadType.Diamond)
			{
				double halfLength = endLength / 2f;
				offsetX = bounds.Width * halfLength / diagonal;
				offsetY = bounds.Height * halfLength / diagonal;
				double cornerX;
				if (shape.nesting == 3 || shape.nesting == 4)
				{
					cornerX = bounds.X - offsetX;
				}
				else
				{
					cornerX = bounds.Right + offsetX;
				}
				double cornerY;
				if (shape.nesting == 3 || shape.nesting == 2)
				{
					cornerY = bounds.Y - offsetY;
				}
				else
				{
					cornerY = bounds.Bottom + offsetY;
				}
				points.Add(new PointF((float)cornerX, (float)cornerY));
			}
			else if (outline.GetEndType() == ArrowHeadType.Oval)
			{
				double halfLength = endLength / 2f;
				offsetX = bounds.Width * halfLength / diagonal;
				offsetY = bounds.Height * halfLength / diagonal;
				double cornerX;
				if (shape.nesting == 3 || shape.nesting == 4)
				{
					cornerX = bounds.X - offsetX;
				}
				else
				{
					cornerX = bounds.Right + offsetX;
				}
				double cornerY;
				if (shape.nesting == 3 || shape.nesting == 2)
				{
					cornerY = bounds.Y - offsetY;
				}
				else
				{
					cornerY = bounds.Bottom + offsetY;
				}
				points.Add(new PointF((float)cornerX, (float)cornerY));
				// Oval end heads add four more points around the start point: half the length to
				// the left and right, and half the width above and below.
				points.Add(new PointF((float)(startX - endLength / 2f), (float)startY));
				points.Add(new PointF((float)(startX + endLength / 2f), (float)startY));
				points.Add(new PointF((float)startX, (float)(startY - endWidth / 2f)));
				points.Add(new PointF((float)startX, (float)(startY + endWidth / 2f)));
			}
			else if (outline.GetEndType() == ArrowHeadType.Triangle)
			{
				double halfLength = endLength / 2f;
				offsetX = bounds.Width * halfLength / diagonal;
				offsetY = bounds.Height * halfLength / diagonal;
				double cornerX;
				if (shape.nesting == 3 || shape.nesting == 4)
				{
					cornerX = bounds.X - offsetX;
				}
				else
				{
					cornerX = bounds.Right + offsetX;
				}
				double cornerY;
				if (shape.nesting == 3 || shape.nesting == 2)
				{
					cornerY = bounds.Y - offsetY;
				}
				else
				{
					cornerY = bounds.Bottom + offsetY;
				}
				points.Add(new PointF((float)cornerX, (float)cornerY));
				points.Add(new PointF((float)(startX - endLength / 2f), (float)startY));
				points.Add(new PointF((float)(startX + endLength / 2f), (float)startY));
				points.Add(new PointF((float)startX, (float)(startY - endWidth / 2f)));
				points.Add(new PointF((float)startX, (float)(startY + endWidth / 2f)));
			}
		}
		// The box around all points is moved 2 units right and down, while its width and height
		// are unchanged.
		RectangleF rectangleF = BoundsOfPoints(ToPointArray(points));
		rectangleF.X += 2f;
		rectangleF.Y += 2f;
		return rectangleF;
	}

	/// <summary>
	/// Returns the arrowhead width and length for the begin or end side. A head other than None
	/// with weight 1 or less uses ComputeArrowSizes. Otherwise the sizes are multiples of the
	/// weight: length Short 3, Medium 4, Long 6; width Narrow 2.5, Medium 4, Wide 6. Any other kind
	/// leaves that size 0, and a None head with weight above 1 still gets these multiples.
	/// </summary>
	internal static SizeF GetArrowHeadSize(ArrowSpec arrow, bool isBegin)
	{
		ArrowHeadType headType;
		ArrowSize widthKind;
		ArrowLength lengthKind;
		if (isBegin)
		{
			headType = arrow.GetBeginType();
			widthKind = arrow.GetBeginWidth();
			lengthKind = arrow.GetBeginLength();
		}
		else
		{
			headType = arrow.GetEndType();
			widthKind = arrow.GetEndWidth();
			lengthKind = arrow.GetEndLength();
		}
		float weight = (float)arrow.GetWeight();
		float width = 0f;
		float length = 0f;
		if (headType != ArrowHeadType.None && weight <= 1f)
		{
			ComputeArrowSizes(headType, widthKind, lengthKind, arrow, ref width, ref length);
		}
		else
		{
			switch (lengthKind)
			{
			case ArrowLength.Medium:
				length = 4f * weight;
				break;
			case ArrowLength.Short:
				length = 3f * weight;
				break;
			case ArrowLength.Long:
				length = 6f * weight;
				break;
			}
			switch (widthKind)
			{
			case ArrowSize.Medium:
				width = 4f * weight;
				break;
			case ArrowSize.Narrow:
				width = 2.5f * weight;
				break;
			case ArrowSize.Wide:
				width = 6f * weight;
				break;
			}
			// Open heads grow by 2×weight in both directions. Example: weight 3 with Long and Wide
			// gives 18×18, which becomes 24×24.
			if (headType == ArrowHeadType.Open)
			{
				width += 2f * weight;
				length += 2f * weight;
			}
		}
		return new SizeF(width, length);
	}
}
