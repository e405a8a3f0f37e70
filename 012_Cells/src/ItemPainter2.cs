/*
 * Static routines that paint Shape2 objects onto a Canvas: framed and aligned text boxes, tab
 * frames, raised button frames, check boxes, radio buttons, list boxes, drop-downs, spin buttons,
 * scroll bars, straight lines with an optional blurred shadow, and pictures with cropping and
 * colour adjustments. Most entry points read geometry and styling from the shape, build GDI+ pens,
 * brushes and paths, and pass them to the Canvas. Many later ones only construct a dedicated
 * renderer with the canvas, the shape's left and top and the shape, then call its Draw. Several
 * routines wrap their work in a saved canvas state that they restore, and several clear the
 * outline's arrow settings while a pen is built and hand the saved values back afterwards.
 * CreateTransform and GetShapeTransform build flip-and-rotate matrices about a rectangle centre,
 * and GetShapeVertices uses the latter to place per-kind outline points; diagonal line drawing
 * writes its final end points back onto the shape.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;

internal partial struct ItemPainter2
{
	/// <summary>
	/// Fills and outlines the box through DrawBackgroundAndBorder, then derives the text rectangle
	/// from the bounds: pull in by half the outline width, apply the font-based indent, add the
	/// layout offsets, and finally grow the rectangle to the font height if it is too short. The
	/// result goes to BrushTransforms.DrawText with the shape's own alignment, font, colour, modes
	/// and fill.
	/// </summary>
	internal static void DrawFramedItem(Canvas canvas, Shape2 shape)
	{
		ItemPainter2.DrawBackgroundAndBorder(canvas, shape);
		RectangleF rect = shape.GetBounds();
		// With a visible outline (bcjx() false) the text area shrinks by half of bckf() on every
		// side: a bckf() of 4 turns a 100 by 30 box into 96 by 26, starting 2 further right and 2
		// further down.
		if (!shape.GetOutline().bcjx())
		{
			rect.Inflate(-(shape.GetOutline().bckf() / 2f), -(shape.GetOutline().bckf() / 2f));
		}
		// GetFontScale gives an indent that is applied according to the start mode: 7 or 9 shift
		// the rectangle right by it (its right edge moves too, since the width is kept), 0 or 8
		// shorten the width instead, and any other value leaves the rectangle alone.
		float indent = BrushTransforms.GetFontScale(shape.GetFont());
		if (shape.GetStartArrow() == (AutoFitMode)7 || shape.GetStartArrow() == (AutoFitMode)9)
		{
			rect.X += indent;
		}
		else if ((int)shape.GetStartArrow() == 0 || shape.GetStartArrow() == (AutoFitMode)8)
		{
			rect.Width -= indent;
		}
		// The bxwj and bxwk offsets from the layout move the rectangle without resizing it; they
		// are added after the indent, so both adjustments stack.
		rect.X += (float)shape.GetLayout().bxwj();
		rect.Y += (float)shape.GetLayout().bxwk();
		// When the font's line height exceeds the rectangle, the rectangle is made exactly that
		// tall and moved up by half the excess, so it stays centred on the same line: font height
		// 20 and rectangle height 12 give an offset of 4, so Y becomes Y - 4 and the height 20.
		// Shorter fonts leave the rectangle unchanged.
		int height = shape.GetFont().Height;
		if ((float)height > rect.Height)
		{
			float offset = ((float)height - rect.Height) / 2f;
			rect = new RectangleF(rect.X, rect.Y - offset, rect.Width, (float)height);
		}
		BrushTransforms.DrawText(canvas, shape, rect, shape.GetText(), shape.GetAlignment(), shape.GetFont(), shape.GetTextColor(), shape.GetStartArrow(), shape.GetEndArrow(), shape.GetFill());
	}

	/// <summary>
	/// Draws the shape's line along one edge or one diagonal of its box, pulling either end in by
	/// an inset that only arrow type 5 produces. Zero width gives a vertical line on the left side,
	/// zero height a horizontal line along the top, anything else a diagonal whose direction comes
	/// from nesting. Diagonals other than the style-32 swapped case go through DrawArrowHead, which
	/// can add a shadow, and every diagonal records its final end points on the shape.
	/// </summary>
	private static void DrawConnectorLine(Canvas canvas, Shape2 shape)
	{
		// The canvas state is saved before anti-aliasing is switched on through lpn and is
		// restored as the last step, so the smoothing change does not reach later drawing, even
		// when the outline is hidden and nothing else happens.
		GraphicsState graphicsState = canvas.lpx();
		canvas.lpn(SmoothingMode.AntiAlias, true);
		// With bcjx() true no line is drawn at all; only the state restore at the end runs.
		if (!shape.GetOutline().bcjx())
		{
			OutlinePen pen = BrushTransforms.CreatePen(shape.GetOutline());
			float lineWidth = shape.GetOutline().bckf();
			double startInset = 0.0;
			// The start inset is nonzero only for start type 5 from bckg(), where it is about 0.6
			// of the line width: a width of 4 gives 2.4. Types 1 to 4 and every other value leave
			// it at 0. The end inset below follows the same rule using bckj().
			ArrowHeadType arrowType = shape.GetOutline().bckg();
			switch (arrowType)
			{
			default:
				if (arrowType == (ArrowHeadType)5)
				{
					startInset = (double)lineWidth * 0.6000000238418579;
					break;
				}
				break;
			case (ArrowHeadType)1:
			case (ArrowHeadType)2:
				startInset = 0.0;
				break;
			case (ArrowHeadType)4:
				startInset = 0.0;
				break;
			case (ArrowHeadType)3:
				startInset = 0.0;
				break;
			}
			double endInset = 0.0;
			arrowType = shape.GetOutline().bckj();
			switch (arrowType)
			{
			default:
				if (arrowType == (ArrowHeadType)5)
				{
					endInset = (double)lineWidth * 0.6000000238418579;
					break;
				}
				break;
			case (ArrowHeadType)1:
			case (ArrowHeadType)2:
				endInset = 0.0;
				break;
			case (ArrowHeadType)4:
				endInset = 0.0;
				break;
			case (ArrowHeadType)3:
				endInset = 0.0;
				break;
			}
			// A zero-width box becomes a vertical line on the left edge from the top to the bounds
			// bottom. nesting 1 or 4 runs it top to bottom, moving the top down by the start inset
			// and the bottom up by the end inset; other values run it bottom to top, so the bottom
			// takes the start inset instead. The point passed first to lpn is the start of the
			// run.
			if (shape.GetWidth() == 0f)
			{
				PointF pointF = new PointF(shape.GetLeft(), shape.GetTop());
				PointF pt = new PointF(shape.GetLeft(), shape.GetBounds().Bottom);
				if (shape.nesting == 1 || shape.nesting == 4)
				{
					pointF.Y += (float)startInset;
					pt.Y -= (float)endInset;
					canvas.lpn(pen, pointF, pt);
				}
				else
				{
					pt.Y -= (float)startInset;
					pointF.Y += (float)endInset;
					// For style 32 with swapAxes set, the points are passed top first even in this
					// branch, so the only difference from the nesting 1 or 4 case is where the
					// insets go: the start inset comes off the bottom and the end inset off the
					// top.
					if ((ShapeKind2)32 == shape.GetStyle() && shape.swapAxes)
					{
						canvas.lpn(pen, pointF, pt);
					}
					else
					{
						canvas.lpn(pen, pt, pointF);
					}
				}
			}
			else if (shape.GetHeight() == 0f)
			{
				// A zero-height box becomes a horizontal line along the top from the left to the
				// right edge; nesting 1 or 2 runs it left to right, other values right to left,
				// with the same inset and style-32 handling as the vertical case.
				PointF pointF = new PointF(shape.GetLeft(), shape.GetTop());
				PointF pt = new PointF(shape.GetLeft() + shape.GetWidth(), shape.GetTop());
				if (shape.nesting == 1 || shape.nesting == 2)
				{
					pointF.X += (float)startInset;
					pt.X -= (float)endInset;
					canvas.lpn(pen, pointF, pt);
				}
				else
				{
					pt.X -= (float)startInset;
					pointF.X += (float)endInset;
					if ((ShapeKind2)32 == shape.GetStyle() && shape.swapAxes)
					{
						canvas.lpn(pen, pointF, pt);
					}
					else
					{
						canvas.lpn(pen, pt, pointF);
					}
				}
			}
			else
			{
				// For a true diagonal each inset is split along the box diagonal in proportion to
				// width and height. With width 30, height 40 and a start inset of 2.4 the diagonal
				// length is 50, so the start point moves 1.44 horizontally and 1.92 vertically
				// toward the other end.
				double length = Math.Sqrt(Math.Pow((double)shape.GetWidth(), 2.0) + Math.Pow((double)shape.GetHeight(), 2.0));
				double startDx = (double)shape.GetWidth() * startInset / length;
				double startDy = (double)shape.GetHeight() * startInset / length;
				double endDx = (double)shape.GetWidth() * endInset / length;
				double endDy = (double)shape.GetHeight() * endInset / length;
				// The four corners of the box; each branch below picks an opposite pair and moves
				// both ends inward along the diagonal, with signs matched to the direction of
				// travel.
				PointF topLeft = new PointF(shape.GetLeft(), shape.GetTop());
				PointF bottomLeft = new PointF(shape.GetLeft(), shape.GetTop() + shape.GetHeight());
				PointF bottomRight = new PointF(shape.GetLeft() + shape.GetWidth(), shape.GetTop() + shape.GetHeight());
				PointF topRight = new PointF(shape.GetLeft() + shape.GetWidth(), shape.GetTop());
				// Style 32 with swapAxes draws top-left to bottom-right directly through lpn, so
				// this line gets no shadow from DrawArrowHead, unlike the nesting branches.
				if ((ShapeKind2)32 == shape.GetStyle() && shape.swapAxes)
				{
					topLeft.X += (float)startDx;
					topLeft.Y += (float)startDy;
					bottomRight.X -= (float)endDx;
					bottomRight.Y -= (float)endDy;
					canvas.lpn(pen, topLeft, bottomRight);
					// startPoint and endPoint hold the ends as drawn, after the insets, not the
					// raw corners.
					shape.startPoint = topLeft;
					shape.endPoint = bottomRight;
				}
				else if (shape.nesting == 1)
				{
					// nesting 1 runs top-left to bottom-right: the start moves right and down, the
					// end left and up.
					topLeft.X += (float)startDx;
					topLeft.Y += (float)startDy;
					bottomRight.X -= (float)endDx;
					bottomRight.Y -= (float)endDy;
					ItemPainter2.DrawArrowHead(canvas, pen, topLeft, bottomRight, shape);
					shape.startPoint = topLeft;
					shape.endPoint = bottomRight;
				}
				else if (shape.nesting == 2)
				{
					// nesting 2 runs bottom-left to top-right, so the vertical shifts are
					// reversed: the start moves up and the end moves down.
					bottomLeft.X += (float)startDx;
					bottomLeft.Y -= (float)startDy;
					topRight.X -= (float)endDx;
					topRight.Y += (float)endDy;
					ItemPainter2.DrawArrowHead(canvas, pen, bottomLeft, topRight, shape);
					shape.startPoint = bottomLeft;
					shape.endPoint = topRight;
				}
				else if (shape.nesting == 3)
				{
					// nesting 3 runs bottom-right to top-left, the nesting 1 diagonal travelled
					// the other way.
					bottomRight.X -= (float)startDx;
					bottomRight.Y -= (float)startDy;
					topLeft.X += (float)endDx;
					topLeft.Y += (float)endDy;
					ItemPainter2.DrawArrowHead(canvas, pen, bottomRight, topLeft, shape);
					shape.startPoint = bottomRight;
					shape.endPoint = topLeft;
				}
				else
				{
					// Any other nesting value runs top-right to bottom-left.
					topRight.X -= (float)startDx;
					topRight.Y += (float)startDy;
					bottomLeft.X += (float)endDx;
					bottomLeft.Y -= (float)endDy;
					ItemPainter2.DrawArrowHead(canvas, pen, topRight, bottomLeft, shape);
					shape.startPoint = topRight;
					shape.endPoint = bottomLeft;
				}
			}
		}
		canvas.lpn(graphicsState);
	}

	/// <summary>
	/// Draws a straight line from start to end with the given pen. First, when the model's effect
	/// format supplies a shadow geometry whose afun() is false, it renders an offset, optionally
	/// blurred copy of the line into a separate bitmap with margins and paints that bitmap back
	/// under an identity transform. The canvas state is saved and restored around the shadow work,
	/// so the final line uses the caller's transform.
	/// </summary>
	internal static void DrawArrowHead(Canvas canvas, OutlinePen pen, PointF start, PointF end, Shape2 shape)
	{
		Geometry shadow = shape.model.GetEffectFormat().mcq();
		if (shadow != null)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddLine(start, end);
			RectangleF bounds = graphicsPath.GetBounds();
			SizeF startCapSize = BrushTransforms.GetCapSize(pen.aupq());
			SizeF endCapSize = BrushTransforms.GetCapSize(pen.aupp());
			float width = ((startCapSize.Width > endCapSize.Width) ? startCapSize.Width : endCapSize.Width);
			float height = ((startCapSize.Height > endCapSize.Height) ? startCapSize.Height : endCapSize.Height);
			width = ((width > bounds.Width) ? width : 0f);
			height = ((height > bounds.Height) ? height : 0f);
			width = ((width == 0f) ? shape.GetOutline().bckf() : width);
			height = ((height == 0f) ? shape.GetOutline().bckf() : height);
			bounds.Inflate(width / 2f, height / 2f);
			PointF[] linePoints = new PointF[]
			{
				start,
				end
			};
			// Corners of the padded bounds, mapped later with the same matrix as the line points
			// so the bitmap covers the padded line after transformation.
			PointF[] corners = new PointF[]
			{
				new PointF(bounds.Left, bounds.Top),
				new PointF(bounds.Right, bounds.Top),
				new PointF(bounds.Right, bounds.Bottom),
				new PointF(bounds.Left, bounds.Bottom)
			};
			// Shadow distance and blur radius are both scaled by UnitConverter3.msv() over 72, and
			// the blur by a further third: for example, msv() at 96, uoo() at 6 and uop() at 9
			// give a distance of 8 and a blur radius of 4.
			double distance = UnitConverter3.msv() * shadow.uoo() / 72.0;
			float blurRadius = (float)shadow.uop() * UnitConverter3.msv() / 72f / 3f;
			// The direction comes from uon(); the model rotation is subtracted only when afun() is
			// true, otherwise uon() is used as it stands.
			double angle = shadow.uon() - shape.model.GetRotation();
			if (!shadow.afun())
			{
				angle = shadow.uon();
			}
			// The angle passes through AngleMath2.bunz before Cos and Sin, giving the x and y
			// parts of the offset: with a distance of 8 and bunz returning 0, the offset is (8,
			// 0).
			float offsetX = (float)(distance * Math.Cos(AngleMath2.bunz(angle)));
			float offsetY = (float)(distance * Math.Sin(AngleMath2.bunz(angle)));
			// The shadow bitmap is built only when afun() is false; with afun() true the method
			// goes straight to the plain line.
			if (!shadow.afun())
			{
				GraphicsState graphicsState = canvas.lpx();
				// Both line points are mapped through the matrix from lqj() and then offset, so
				// the shadow is laid out in the coordinates that apply once the canvas transform
				// is reset to identity below.
				canvas.lqj().TransformPoints(linePoints);
				PointF[] shadowPoints = new PointF[linePoints.Length];
				for (int i = 0; i < linePoints.Length; i++)
				{
					shadowPoints[i] = new PointF(linePoints[i].X + offsetX, linePoints[i].Y + offsetY);
				}
				// The padded corners go through the same matrix, and the bounds of the resulting
				// polygon size the bitmap; a rotation can make these bounds larger than the
				// unrotated box.
				canvas.lqj().TransformPoints(corners);
				GraphicsPath cornerPath = new GraphicsPath();
				cornerPath.AddPolygon(corners);
				RectangleF shadowBounds = cornerPath.GetBounds();
				// The bitmap is one and a half times the mapped bounds so the blur has room:
				// bounds of 40 by 20 give a 60 by 30 image. The int cast truncates, so 41 by 21
				// yields 61 by 31.
				Rectangle imageRect = new Rectangle(0, 0, (int)(shadowBounds.Width * 3f / 2f), (int)(shadowBounds.Height * 3f / 2f));
				Canvas shadowCanvas = ImageFactory.CreateImage(ImageFactory.ModeFixed, imageRect.Width, imageRect.Height, ImageFormat.Png, canvas.lpn(), null, null, (RenderContext4)new FontFallbackResolver());
				Color empty = Color.Empty;
				shadowCanvas.lpn(SmoothingMode.AntiAlias, true);
				// The whole bitmap is first filled with Color.Empty, whose components are all
				// zero, so everything outside the shadow line stays transparent.
				shadowCanvas.lpo(new SolidBrush(empty), imageRect);
				// The shift moves the mapped bounds to leave a quarter-size margin inside the
				// bitmap: bounds starting at x 100 with width 40 give shiftX of -100 + 10 = -90,
				// so x 100 lands at pixel 10, leaving 10 pixels on each side of the 60-wide image.
				float shiftX = -shadowBounds.X + shadowBounds.Width / 4f;
				float shiftY = -shadowBounds.Y + shadowBounds.Height / 4f;
				shadowCanvas.lpt(shiftX, shiftY);
				// The shadow pen takes its colour from uol().bvpw() and its width from the
				// original pen's auqb(), and gets clones of the original's aupq() and aupp() caps,
				// so the shadow ends match the line without sharing cap objects with the original
				// pen.
				OutlinePen shadowPen = new OutlinePen(shadow.uol().bvpw(), pen.auqb());
				if (pen.aupq() != null)
				{
					shadowPen.aupk(pen.aupq().Clone() as CustomLineCap);
				}
				if (pen.aupp() != null)
				{
					shadowPen.aupl(pen.aupp().Clone() as CustomLineCap);
				}
				shadowCanvas.lpn(shadowPen, shadowPoints[0], shadowPoints[1]);
				Bitmap shadowImage = shadowCanvas.lps();
				Bitmap unblurredImage = shadowImage;
				// Blurring runs only for a positive radius; adding 0.5 before the int cast rounds
				// to the nearest pixel count, so 2.6 becomes 3. The blur returns a new bitmap, and
				// the unblurred one is kept so both can be disposed.
				if (blurRadius > 0f)
				{
					GaussianBlurFilter blurFilter = new GaussianBlurFilter(shadowImage);
					shadowImage = blurFilter.Blur((int)(blurRadius + 0.5));
				}
				// lpo with a new Matrix gives the canvas an identity transform, matching the
				// pre-mapped points. Drawing the bitmap at the negated shift undoes the shift
				// applied inside it: with shiftX -90 the bitmap goes at x 90, so its pixel 10
				// lands back at x 100, plus the shadow offset already added to the points.
				canvas.lpo(new Matrix());
				canvas.lpn((Image)shadowImage, new RectangleF(-shiftX, -shiftY, (float)shadowImage.Width, (float)shadowImage.Height), new RectangleF(0f, 0f, (float)shadowImage.Width, (float)shadowImage.Height), GraphicsUnit.Pixel);
				// Both bitmaps and the temporary canvas are released here; the reference check
				// keeps the same bitmap from being disposed twice when no blur ran.
				shadowImage.Dispose();
				if (unblurredImage != shadowImage)
				{
					unblurredImage.Dispose();
				}
				shadowCanvas.Dispose();
				// Restoring the saved state undoes the identity transform, so the line drawn next
				// uses the caller's transform again.
				canvas.lpn(graphicsState);
			}
		}
		// The line itself is drawn last, on top of any shadow, whether or not a shadow geometry
		// exists.
		canvas.lpn(pen, start, end);
	}

	/// <summary>
	/// Rotates the canvas about the centre of a box placed at the shape's left and top with the
	/// bounds' size: shift to the centre, rotate by GetAngle, shift back. A box at (10, 20) of 100
	/// by 40 pivots on (60, 40). No state is saved here, so undoing the rotation is up to the
	/// caller.
	/// </summary>
	private static void ApplyRotation(Canvas canvas, Shape2 shape)
	{
		RectangleF bounds = shape.GetBounds();
		RectangleF rect = new RectangleF((float)shape.GetLeft(), (float)shape.GetTop(), bounds.Width, bounds.Height);
		PointF center = new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
		canvas.lpt(center.X, center.Y);
		canvas.lpn((float)shape.GetAngle());
		canvas.lpt(-center.X, -center.Y);
	}

	/// <summary>
	/// Draws the shape's line with the same inset and direction rules as DrawConnectorLine but more
	/// directly: no state save or anti-aliasing, no style-32 case, and every branch draws through
	/// lpn instead of DrawArrowHead, so no shadow is produced. Each branch returns right after
	/// drawing, and only the diagonal branches record startPoint and endPoint.
	/// </summary>
	internal static void DrawEndMarkers(Canvas canvas, Shape2 shape)
	{
		if (!shape.GetOutline().bcjx())
		{
			OutlinePen pen = BrushTransforms.CreatePen(shape.GetOutline());
			float lineWidth = shape.GetOutline().bckf();
			double startInset = 0.0;
			ArrowHeadType arrowType = shape.GetOutline().bckg();
			switch (arrowType)
			{
			default:
				if (arrowType == (ArrowHeadType)5)
				{
					startInset = (double)lineWidth * 0.6000000238418579;
					break;
				}
				break;
			case (ArrowHeadType)1:
			case (ArrowHeadType)2:
				startInset = 0.0;
				break;
			case (ArrowHeadType)4:
				startInset = 0.0;
				break;
			case (ArrowHeadType)3:
				startInset = 0.0;
				break;
			}
			double endInset = 0.0;
			arrowType = shape.GetOutline().bckj();
			switch (arrowType)
			{
			default:
				if (arrowType == (ArrowHeadType)5)
				{
					endInset = (double)lineWidth * 0.6000000238418579;
					break;
				}
				break;
			case (ArrowHeadType)1:
			case (ArrowHeadType)2:
				endInset = 0.0;
				break;
			case (ArrowHeadType)4:
				endInset = 0.0;
				break;
			case (ArrowHeadType)3:
				endInset = 0.0;
				break;
			}
			// Zero-width box: a vertical line, top to bottom for nesting 1 or 4 and bottom to top
			// otherwise, with the start inset applied at whichever end comes first.
			if (shape.GetWidth() == 0f)
			{
				PointF pointF = new PointF(shape.GetLeft(), shape.GetTop());
				PointF pt = new PointF(shape.GetLeft(), shape.GetBounds().Bottom);
				if (shape.nesting == 1 || shape.nesting == 4)
				{
					pointF.Y += (float)startInset;
					pt.Y -= (float)endInset;
					canvas.lpn(pen, pointF, pt);
					return;
				}
				pt.Y -= (float)startInset;
				pointF.Y += (float)endInset;
				canvas.lpn(pen, pt, pointF);
				return;
			}
			else if (shape.GetHeight() == 0f)
			{
				// Zero-height box: a horizontal line, left to right for nesting 1 or 2 and right
				// to left otherwise.
				PointF pointF = new PointF(shape.GetLeft(), shape.GetTop());
				PointF pt = new PointF(shape.GetLeft() + shape.GetWidth(), shape.GetTop());
				if (shape.nesting == 1 || shape.nesting == 2)
				{
					pointF.X += (float)startInset;
					pt.X -= (float)endInset;
					canvas.lpn(pen, pointF, pt);
					return;
				}
				pt.X -= (float)startInset;
				pointF.X += (float)endInset;
				canvas.lpn(pen, pt, pointF);
				return;
			}
			else
			{
				// Diagonal case with the same projection of the insets as DrawConnectorLine: width
				// 30, height 40 and an end inset of 2.4 pull the end point back by 1.44 and 1.92.
				double length = Math.Sqrt(Math.Pow((double)shape.GetWidth(), 2.0) + Math.Pow((double)shape.GetHeight(), 2.0));
				double startDx = (double)shape.GetWidth() * startInset / length;
				double startDy = (double)shape.GetHeight() * startInset / length;
				double endDx = (double)shape.GetWidth() * endInset / length;
				double endDy = (double)shape.GetHeight() * endInset / length;
				PointF topLeft = new PointF(shape.GetLeft(), shape.GetTop());
				PointF bottomLeft = new PointF(shape.GetLeft(), shape.GetTop() + shape.GetHeight());
				PointF bottomRight = new PointF(shape.GetLeft() + shape.GetWidth(), shape.GetTop() + shape.GetHeight());
				PointF topRight = new PointF(shape.GetLeft() + shape.GetWidth(), shape.GetTop());
				if (shape.nesting == 1)
				{
					topLeft.X += (float)startDx;
					topLeft.Y += (float)startDy;
					bottomRight.X -= (float)endDx;
					bottomRight.Y -= (float)endDy;
					canvas.lpn(pen, topLeft, bottomRight);
					shape.startPoint = topLeft;
					shape.endPoint = bottomRight;
					return;
				}
				else if (shape.nesting == 2)
				{
					bottomLeft.X += (float)startDx;
					bottomLeft.Y -= (float)startDy;
					topRight.X -= (float)endDx;
					topRight.Y += (float)endDy;
					canvas.lpn(pen, bottomLeft, topRight);
					shape.startPoint = bottomLeft;
					shape.endPoint = topRight;
					return;
				}
				else if (shape.nesting == 3)
				{
					bottomRight.X -= (float)startDx;
					bottomRight.Y -= (float)startDy;
					topLeft.X += (float)endDx;
					topLeft.Y += (float)endDy;
					canvas.lpn(pen, bottomRight, topLeft);
					shape.startPoint = bottomRight;
					shape.endPoint = topLeft;
					return;
				}
				else
				{
					topRight.X -= (float)startDx;
					topRight.Y += (float)startDy;
					bottomLeft.X += (float)endDx;
					bottomLeft.Y -= (float)endDy;
					canvas.lpn(pen, topRight, bottomLeft);
					shape.startPoint = topRight;
					shape.endPoint = bottomLeft;
				}
			}
		}
	}

	/// <summary>
	/// Same background, border and text placement as DrawFramedItem, except that the rectangle is
	/// grown to the font height before the indent and layout offsets are applied rather than after.
	/// </summary>
	internal static void DrawAlignedItem(Canvas canvas, Shape2 shape)
	{
		ItemPainter2.DrawBackgroundAndBorder(canvas, shape);
		RectangleF rect = shape.GetBounds();
		if (!shape.GetOutline().bcjx())
		{
			rect.Inflate(-(shape.GetOutline().bckf() / 2f), -(shape.GetOutline().bckf() / 2f));
		}
		int height = shape.GetFont().Height;
		if ((float)height > rect.Height)
		{
			float offset = ((float)height - rect.Height) / 2f;
			rect = new RectangleF(rect.X, rect.Y - offset, rect.Width, (float)height);
		}
		float indent = BrushTransforms.GetFontScale(shape.GetFont());
		if (shape.GetStartArrow() == (AutoFitMode)7 || shape.GetStartArrow() == (AutoFitMode)9)
		{
			rect.X += indent;
		}
		else if ((int)shape.GetStartArrow() == 0 || shape.GetStartArrow() == (AutoFitMode)8)
		{
			rect.Width -= indent;
		}
		rect.X += (float)shape.GetLayout().bxwj();
		rect.Y += (float)shape.GetLayout().bxwk();
		BrushTransforms.DrawText(canvas, shape, rect, shape.GetText(), shape.GetAlignment(), shape.GetFont(), shape.GetTextColor(), shape.GetStartArrow(), shape.GetEndArrow(), shape.GetFill());
	}

	/// <summary>
	/// Draws the node shape with the outline's arrow settings cleared: bckg() and bckj() are read
	/// and kept, bcjx(0) and bcjy(0) are called, DrawNodeShape runs, and the kept values are passed
	/// back to bcjx and bcjy afterwards.
	/// </summary>
	internal static void DrawWithoutBorder(Canvas canvas, Shape2 shape)
	{
		ArrowHeadType startArrow = shape.GetOutline().bckg();
		ArrowHeadType endArrow = shape.GetOutline().bckj();
		shape.GetOutline().bcjx(0);
		shape.GetOutline().bcjy(0);
		ItemPainter2.DrawNodeShape(canvas, shape);
		shape.GetOutline().bcjx(startArrow);
		shape.GetOutline().bcjy(endArrow);
	}

	/// <summary>
	/// Skips drawing when GetWrapFlag is set or the bounds have zero width or height; otherwise an
	/// EllipseShape built at the shape's left and top draws the shape.
	/// </summary>
	internal static void DrawNodeShape(Canvas canvas, Shape2 shape)
	{
		if (shape.model.GetWrapFlag() || (double)shape.GetBounds().Width == 0.0 || (double)shape.GetBounds().Height == 0.0)
		{
			return;
		}
		new EllipseShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	/// <summary>
	/// Same skip rule as DrawNodeShape, then a RowPainter draws the shape.
	/// </summary>
	internal static void DrawTerminalItem(Canvas canvas, Shape2 shape)
	{
		if (shape.model.GetWrapFlag() || (double)shape.GetBounds().Width == 0.0 || (double)shape.GetBounds().Height == 0.0)
		{
			return;
		}
		new RowPainter(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	/// <summary>
	/// Same skip rule again, then drawing passes to fsd.
	/// </summary>
	internal static void DrawPanelItem(Canvas canvas, Shape2 shape)
	{
		if (shape.model.GetWrapFlag() || (double)shape.GetBounds().Width == 0.0 || (double)shape.GetBounds().Height == 0.0)
		{
			return;
		}
		new fsd(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	/// <summary>
	/// Draws only the text, after growing the bounds to the font height as in DrawFramedItem, using
	/// fixed alignment 2, black, and modes 7 and 9 in place of the shape's own settings; no fill or
	/// outline is drawn.
	/// </summary>
	internal static void DrawSeparatorItem(Canvas canvas, Shape2 shape)
	{
		RectangleF rectangleF = shape.GetBounds();
		int height = shape.GetFont().Height;
		if ((float)height > rectangleF.Height)
		{
			float offset = ((float)height - rectangleF.Height) / 2f;
			rectangleF = new RectangleF(rectangleF.X, rectangleF.Y - offset, rectangleF.Width, (float)height);
		}
		BrushTransforms.DrawText(canvas, shape, rectangleF, shape.GetText(), (TextRotation)2, shape.GetFont(), Color.Black, (AutoFitMode)7, (AutoFitMode)9, shape.GetFill());
	}

	/// <summary>
	/// Draws a frame whose top edge is broken for a caption: an 8-unit stub at the top left, the
	/// left, bottom and right sides, and a top-right stub, with the caption straddling the top edge
	/// in the gap. The frame uses a fixed black pen, and the bottom line sits one unit above the
	/// box bottom.
	/// </summary>
	internal static void DrawTabItem(Canvas canvas, Shape2 shape)
	{
		float leftGap = 8f;
		float rightGap = 8f;
		OutlinePen pen = new OutlinePen(Color.Black);
		SizeF textSize = canvas.lpn(shape.GetText(), shape.GetFont());
		RectangleF rectangleF = new RectangleF((float)shape.GetLeft(), (float)shape.GetTop(), (float)shape.GetWidth(), (float)shape.GetHeight());
		// When the caption fits with both gaps, rightGap is stretched so the gap is exactly the
		// caption width: width 100 with text 40 wide gives rightGap 52, so the right stub ends at
		// X + 48, where the text ends. Otherwise rightGap stays 8 and the gap runs from X + 8 to
		// Right - 8 whatever the text width.
		if (textSize.Width + leftGap + rightGap <= (float)shape.GetWidth())
		{
			rightGap = (float)shape.GetWidth() - leftGap - textSize.Width;
		}
		GraphicsPath graphicsPath = new GraphicsPath();
		// Each AddLine is joined to the end of the previous one in the same figure, so the pen
		// also travels back along the top stub from X + 8 to X before going down the left side.
		graphicsPath.AddLine(rectangleF.X, rectangleF.Y, rectangleF.X + leftGap, rectangleF.Y);
		graphicsPath.AddLine(rectangleF.X, rectangleF.Y, rectangleF.X, rectangleF.Bottom - 1f);
		graphicsPath.AddLine(rectangleF.X, rectangleF.Bottom - 1f, rectangleF.Right, rectangleF.Bottom - 1f);
		graphicsPath.AddLine(rectangleF.Right, rectangleF.Bottom - 1f, rectangleF.Right, rectangleF.Y);
		graphicsPath.AddLine(rectangleF.Right, rectangleF.Y, rectangleF.Right - rightGap, rectangleF.Y);
		canvas.lpn(pen, graphicsPath);
		// The caption rectangle starts after the left stub and is centred vertically on the top
		// edge, so half of the text sits above the frame line.
		RectangleF textRect = new RectangleF(rectangleF.X + leftGap, rectangleF.Y - textSize.Height / 2f, textSize.Width, textSize.Height);
		BrushTransforms.DrawText(canvas, shape, textRect, shape.GetText(), shape.GetAlignment(), shape.GetFont(), shape.GetTextColor(), shape.GetStartArrow(), shape.GetEndArrow(), shape.GetFill());
	}

	/// <summary>
	/// Draws a raised button: a face fill in the control colour, a one-unit inner shadow line along
	/// the bottom and right, a white highlight along the top and left, a black outer line along the
	/// bottom and right, then the caption across the full bounds.
	/// </summary>
	internal static void DrawButtonFrame(Canvas canvas, Shape2 shape)
	{
		Color faceColor = ColorPalette.ControlColor;
		Color shadowColor = ColorPalette.ControlDarkColor;
		Color highlightColor = Color.White;
		Color darkColor = Color.Black;
		RectangleF rectangleF = shape.GetBounds();
		canvas.lpo(new SolidBrush(faceColor), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
		GraphicsPath graphicsPath = new GraphicsPath();
		// The inner shadow lies one unit inside the bottom and right edges, so the black lines
		// drawn afterwards sit on the edges themselves without covering it.
		graphicsPath.AddLine(rectangleF.X + 1f, rectangleF.Bottom - 1f, rectangleF.Right - 1f, rectangleF.Bottom - 1f);
		graphicsPath.AddLine(rectangleF.Right - 1f, rectangleF.Y + 1f, rectangleF.Right - 1f, rectangleF.Bottom - 1f);
		canvas.lpn(new OutlinePen(shadowColor), graphicsPath);
		GraphicsPath graphicsPath2 = new GraphicsPath();
		graphicsPath2.AddLine(rectangleF.X, rectangleF.Y, rectangleF.Right, rectangleF.Y);
		graphicsPath2.AddLine(rectangleF.X, rectangleF.Y, rectangleF.X, rectangleF.Bottom);
		canvas.lpn(new OutlinePen(highlightColor), graphicsPath2);
		GraphicsPath graphicsPath3 = new GraphicsPath();
		graphicsPath3.AddLine(rectangleF.X, rectangleF.Bottom, rectangleF.Right, rectangleF.Bottom);
		graphicsPath3.AddLine(rectangleF.Right, rectangleF.Y, rectangleF.Right, rectangleF.Bottom);
		canvas.lpn(new OutlinePen(darkColor), graphicsPath3);
		// The caption is drawn between a state save and restore, with lpo given the bounds first,
		// so whatever lpo changes applies only to this text.
		GraphicsState graphicsState = canvas.lpx();
		canvas.lpo(shape.GetBounds());
		BrushTransforms.DrawText(canvas, shape, shape.GetBounds(), shape.GetText(), shape.GetAlignment(), shape.GetFont(), shape.GetTextColor(), shape.GetStartArrow(), shape.GetEndArrow(), shape.GetFill());
		canvas.lpn(graphicsState);
	}

	/// <summary>
	/// Paints the item's fill and optional outline, then a check box or radio button when the
	/// item's kind calls for one, and finally the caption to the right of the 10-unit box area,
	/// vertically centred. The box position is fixed at 5 units from the left, and the caption
	/// position is computed from it whether or not a box was drawn.
	/// </summary>
	internal static void DrawLabelItem(Canvas canvas, Shape2 shape)
	{
		RectangleF rectF = new RectangleF((float)shape.GetLeft(), (float)shape.GetTop(), (float)shape.GetWidth(), (float)shape.GetHeight());
		GraphicsState state = null;
		bool restoreState = false;
		// xgr() false means there is a fill; the brush from CreateBrush is sized to the item
		// rectangle.
		if (!shape.GetHandler().xgr())
		{
			Brush brush = BrushTransforms.CreateBrush(shape.GetHandler(), rectF);
			canvas.lpo(brush, rectF);
		}
		// With no fill and a model that is not attached, the state is saved and anti-aliased text
		// rendering is selected; restoreState makes the final restore happen only when this save
		// took place.
		if (shape.GetHandler().xgr() && !shape.model.IsAttached())
		{
			state = canvas.lpx();
			restoreState = true;
			canvas.lpn(TextRenderingHint.AntiAlias, false);
		}
		// The outline rectangle grows outward by half of bckf(), with the arrow settings cleared
		// while the pen is built and the saved values handed back afterwards: width 2 on a 50 by
		// 20 item gives a rectangle one unit larger on every side, 52 by 22.
		if (!shape.GetOutline().bcjx())
		{
			ArrowHeadType startArrow = shape.GetOutline().bckg();
			ArrowHeadType endArrow = shape.GetOutline().bckj();
			shape.GetOutline().bcjx(0);
			shape.GetOutline().bcjy(0);
			OutlinePen pen = BrushTransforms.CreatePen(shape.GetOutline());
			RectangleF rectangleF = new RectangleF(rectF.X, rectF.Y, rectF.Width, rectF.Height);
			rectangleF.Inflate(shape.GetOutline().bckf() / 2f, shape.GetOutline().bckf() / 2f);
			canvas.lpr(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
			shape.GetOutline().bcjx(startArrow);
			shape.GetOutline().bcjy(endArrow);
		}
		// With a model, the chart source's nra() chooses the marker, 2 for a check box and 6 for a
		// radio button; without a model, GetKind 11 or 12 chooses. Any other value draws no
		// marker.
		if (shape.HasModel())
		{
			if (shape.model.GetChartSource().nra() == (ValueKind7)2)
			{
				ItemPainter2.DrawCheckBox(canvas, shape, rectF);
			}
			else if (shape.model.GetChartSource().nra() == (ValueKind7)6)
			{
				ItemPainter2.DrawRadioButton(canvas, shape, rectF);
			}
		}
		else if (shape.GetKind() == (ShapeKind6)11)
		{
			ItemPainter2.DrawCheckBox(canvas, shape, rectF);
		}
		else if (shape.GetKind() == (ShapeKind6)12)
		{
			ItemPainter2.DrawRadioButton(canvas, shape, rectF);
		}
		if (!string.IsNullOrEmpty(shape.GetText()))
		{
			// Caption layout: the 10-unit box sits at X + 5, centred vertically, and the caption
			// is measured with GenericTypographic inside a limit area before being placed after
			// the box.
			float boxSize = 10f;
			RectangleF boxRect = new RectangleF(rectF.X + 5f, rectF.Y + (rectF.Height - boxSize) / 2f, boxSize, boxSize);
			StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
			float maxWidth = shape.GetWidth() + 1f;
			string sample = StringPool.Lookup(-187829861);
			// The first character of the caption is measured to give the limit area a floor, so a
			// very narrow or short item still leaves room for at least one character.
			if (shape.GetText().Length > 0)
			{
				sample = shape.GetText().Substring(0, 1);
			}
			SizeF sampleSize = canvas.lpn(sample, shape.GetFont());
			if (maxWidth < sampleSize.Width)
			{
				maxWidth = sampleSize.Width;
			}
			// The limit width is the item width plus 1 and the limit height the item height minus
			// 10, each raised to the sample character's size when smaller: an item 30 high with a
			// 14-high character gives a limit height of 20.
			float maxHeight = shape.GetHeight() - 10f;
			if (maxHeight <= sampleSize.Height)
			{
				maxHeight = sampleSize.Height;
			}
			SizeF layoutSize = new SizeF(maxWidth, maxHeight);
			SizeF textSize = canvas.lpn(shape.GetText(), shape.GetFont(), layoutSize, stringFormat);
			int lineSpacing = ExportHelper.ComputeLineSpacing(canvas, shape.GetFont());
			// The caption begins after the box plus ComputeLineSpacing and is centred on the
			// item's height: at X 0 with spacing 3 the text starts at 18, and a 14-high text on a
			// 30-high item starts 8 below the top. Half a unit is then added to the height.
			RectangleF textRect = new RectangleF(boxRect.Right + (float)lineSpacing, rectF.Y + (rectF.Height - textSize.Height) / 2f, textSize.Width, textSize.Height);
			textRect.Height += 0.5f;
			BrushTransforms.DrawText(canvas, shape, textRect, shape.GetText(), shape.GetAlignment(), shape.GetFont(), shape.GetTextColor(), shape.GetStartArrow(), shape.GetEndArrow(), shape.GetFill());
		}
		if (restoreState)
		{
			canvas.lpn(state);
		}
	}

	/// <summary>
	/// Draws a 10 by 10 white box 5 units from the left of the area, centred vertically, adds a
	/// marker for the shape's state and outlines it in black. GetHandles 1 draws a two-segment
	/// tick, 2 fills the box with a 50 percent black-and-white hatch, and any other value leaves it
	/// empty. The canvas state is saved first and restored at the end.
	/// </summary>
	private static void DrawCheckBox(Canvas canvas, Shape2 shape, RectangleF area)
	{
		GraphicsState graphicsState = canvas.lpx();
		RectangleF rect = new RectangleF(area.X, area.Y, area.Width, area.Height);
		// Zero or negative sizes become 0.01 before the area is handed to lpo, so lpo always gets
		// a positive size; the box itself is still placed from the unclamped area.
		if ((double)rect.Width <= 0.0)
		{
			rect.Width = 0.01f;
		}
		if ((double)rect.Height <= 0.0)
		{
			rect.Height = 0.01f;
		}
		canvas.lpo(rect);
		float boxSize = 10f;
		RectangleF boxRect = new RectangleF(area.X + 5f, area.Y + (area.Height - boxSize) / 2f, boxSize, boxSize);
		Brush brush = new SolidBrush(Color.White);
		canvas.lpo(brush, boxRect.X, boxRect.Y, boxRect.Width, boxRect.Height);
		if (shape.GetHandles() == (CheckState2)1)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			// The tick runs from (3, 6) to (5, 8) to (7, 4) relative to the box corner, inside the
			// 10-unit square.
			graphicsPath.AddLine(boxRect.X + 3f, boxRect.Y + 6f, boxRect.X + 5f, boxRect.Y + 8f);
			graphicsPath.AddLine(boxRect.X + 5f, boxRect.Y + 8f, boxRect.X + 7f, boxRect.Y + 4f);
			canvas.lpn(new OutlinePen(Color.Black), graphicsPath);
		}
		else if (shape.GetHandles() == (CheckState2)2)
		{
			Brush hatchBrush = new GradientCapableBrush(HatchStyle.Percent50, Color.Black, Color.White);
			canvas.lpo(hatchBrush, boxRect.X, boxRect.Y, boxRect.Width, boxRect.Height);
		}
		canvas.lpr(new OutlinePen(Color.Black), boxRect.X, boxRect.Y, boxRect.Width, boxRect.Height);
		canvas.lpn(graphicsState);
	}

	/// <summary>
	/// Draws a 10-unit circle where a check box would go, with a black outline, a white interior
	/// inset by 1 and a solid black centre dot when GetHandles is 1. The area size is clamped as in
	/// DrawCheckBox, and the canvas state is saved and restored.
	/// </summary>
	private static void DrawRadioButton(Canvas canvas, Shape2 shape, RectangleF area)
	{
		GraphicsState graphicsState = canvas.lpx();
		RectangleF rect = new RectangleF(area.X, area.Y, area.Width, area.Height);
		if ((double)rect.Width <= 0.0)
		{
			rect.Width = 0.01f;
		}
		if ((double)rect.Height <= 0.0)
		{
			rect.Height = 0.01f;
		}
		canvas.lpo(rect);
		float circleSize = 10f;
		RectangleF rectF = new RectangleF(area.X + 5f, area.Y + (area.Height - circleSize) / 2f, circleSize, circleSize);
		canvas.lpo(new OutlinePen(Color.Black), rectF.X, rectF.Y, rectF.Width, rectF.Height, 0f, 360f);
		Brush brush = new SolidBrush(Color.White);
		// The white interior call gets a start of -90 and a sweep of 450, more than a full turn;
		// the inset of 1 keeps the white inside the black outline.
		canvas.lpn(brush, rectF.X + 1f, rectF.Y + 1f, rectF.Width - 2f, rectF.Height - 2f, -90f, 450f);
		if (shape.GetHandles() == (CheckState2)1)
		{
			// The dot is half the circle's size and offset by 2.5 on each axis, which centres it:
			// a 5-unit dot at 2.5 inside a 10-unit circle leaves 2.5 on every side.
			canvas.lpn(new SolidBrush(Color.Black), rectF.X + 2.5f, rectF.Y + 2.5f, circleSize / 2f, circleSize / 2f, 0f, 360f);
		}
		canvas.lpn(graphicsState);
	}

	/// <summary>
	/// Draws a list box: a white list area with a black line on its top, left and bottom, visible
	/// items starting at index GetPriority, a highlight behind each selected index, and a 14-unit
	/// scroll bar on the right with two end buttons and, when not all items fit, a thumb. Items
	/// come from GetInputs and selected indices from GetOutputs.
	/// </summary>
	internal static void DrawListItems(Canvas canvas, Shape2 shape)
	{
		RectangleF rectF = shape.GetBounds();
		float scrollBarWidth = 14f;
		RectangleF rect = new RectangleF(rectF.X, rectF.Y, rectF.Width - scrollBarWidth, rectF.Height);
		canvas.lpo(new SolidBrush(Color.White), rect.X, rect.Y, rect.Width, rect.Height);
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddLine(rect.X, rect.Y, rect.Right, rect.Y);
		graphicsPath.AddLine(rect.X, rect.Y, rect.X, rect.Bottom);
		graphicsPath.AddLine(rect.X, rect.Bottom, rect.Right, rect.Bottom);
		canvas.lpn(new OutlinePen(Color.Black), graphicsPath);
		// Every row uses the same height, taken from measuring the pooled sample string in the
		// shape's font.
		SizeF sizeF = canvas.lpn(StringPool.Lookup(-187829861), shape.GetFont());
		float itemHeight = sizeF.Height;
		float itemTop = rectF.Y + 1f;
		int itemIndex = shape.GetPriority();
		// Rows are added while items remain and the next row's top is above the bottom less 1; a
		// null list draws no rows. The last row can therefore reach past the bottom of the box.
		while (shape.GetInputs() != null && itemIndex < shape.GetInputs().Count && itemTop < rectF.Bottom - 1f)
		{
			string text = Convert.ToString(shape.GetInputs()[itemIndex]);
			RectangleF itemRect = new RectangleF(rectF.X + 1f, itemTop, rect.Width - 2f, itemHeight);
			// Each entry of GetOutputs is converted with Convert.ToInt16 and compared with the row
			// index; a match fills the row in a fixed blue before its text is drawn. A duplicate
			// entry just fills the same row again.
			if (shape.GetOutputs() != null)
			{
				foreach (object obj in shape.GetOutputs())
				{
					if (Convert.ToInt16(obj) == itemIndex)
					{
						canvas.lpo(new SolidBrush(Color.FromArgb(51, 153, 255)), itemRect.X, itemRect.Y, itemRect.Width, itemRect.Height);
					}
				}
			}
			BrushTransforms.DrawText(canvas, shape, itemRect, text, shape.GetAlignment(), shape.GetFont(), shape.GetTextColor(), shape.GetStartArrow(), shape.GetEndArrow(), shape.GetFill());
			itemTop += itemHeight;
			itemIndex++;
		}
		// lastVisible is the index of the last row drawn, or GetPriority - 1 when no row was
		// drawn.
		int lastVisible = itemIndex - 1;
		RectangleF rectangleF = new RectangleF(rect.Right + 1f, rect.Y, scrollBarWidth, rectF.Height);
		canvas.lpo(new SolidBrush(Color.FromArgb(212, 208, 200)), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height + 1f);
		// The top button is drawn inline with the same edges as DrawRaisedButton except that the
		// black line does not continue below its bottom; the bottom button uses DrawRaisedButton.
		// Each gets a 2 by 2 black dot.
		RectangleF rectF2 = new RectangleF(rectangleF.X, rectangleF.Y, scrollBarWidth, 11f);
		canvas.lpo(new SolidBrush(ColorPalette.ControlColor), rectF2.X, rectF2.Y, rectF2.Width, rectF2.Height);
		canvas.lpo(new OutlinePen(Color.White), rectF2.X + 1f, rectF2.Y + 1f, rectF2.X + 1f, rectF2.Bottom - 1f);
		canvas.lpo(new OutlinePen(ColorPalette.ControlDarkColor), rectF2.X + 1f, rectF2.Bottom, rectF2.Right - 2f, rectF2.Bottom);
		canvas.lpo(new OutlinePen(ColorPalette.ControlDarkColor), rectF2.Right - 1f, rectF2.Y + 1f, rectF2.Right - 1f, rectF2.Bottom - 1f);
		GraphicsPath graphicsPath2 = new GraphicsPath();
		graphicsPath2.AddLine(rectF2.Right, rectF2.Y, rectF2.Right, rectF2.Bottom);
		graphicsPath2.AddLine(rectF2.Right - 1f, rectF2.Bottom, rectF2.Right, rectF2.Bottom);
		canvas.lpn(new OutlinePen(Color.Black), graphicsPath2);
		canvas.lpo(new SolidBrush(Color.Black), rectF2.X + 5f, rectF2.Y + 5f, 2f, 2f);
		RectangleF rectF3 = new RectangleF(rectangleF.X, rectangleF.Bottom - 11f, scrollBarWidth, 11f);
		ItemPainter2.DrawRaisedButton(canvas, rectF3);
		canvas.lpo(new SolidBrush(Color.Black), rectF3.X + 5f, rectF3.Y + 5f, 2f, 2f);
		// The thumb appears when the visible rows, counted from GetPriority, are fewer than the
		// item count. Its length is the visible share of the track (height minus both 11-unit
		// buttons) and its offset is (GetPriority + 1) over the count: 20 items, priority 4, rows
		// 4 to 8 visible and a 122-unit box give a 100-unit track, a 25-unit thumb and an offset
		// of 25 below the top button.
		if (shape.GetInputs() != null && lastVisible - shape.GetPriority() < shape.GetInputs().Count - 1)
		{
			float thumbHeight = (float)(lastVisible - shape.GetPriority() + 1) / (float)shape.GetInputs().Count * (rectF.Height - rectF2.Height - rectF3.Height);
			float thumbOffset = (float)(shape.GetPriority() + 1) / (float)shape.GetInputs().Count * (rectF.Height - rectF2.Height - rectF3.Height);
			RectangleF rectF4 = new RectangleF(rectangleF.X, rectangleF.Y + rectF2.Height + thumbOffset, scrollBarWidth, thumbHeight);
			ItemPainter2.DrawRaisedButton(canvas, rectF4);
		}
	}

	/// <summary>
	/// Draws a drop-down box: a white field, a square button at the right drawn by casx with a
	/// black triangle pointing down, the tooltip text when the field is wider than tall, and
	/// finally a grey border over everything.
	/// </summary>
	internal static void DrawDropDownButton(Canvas canvas, Shape2 shape)
	{
		RectangleF rectangleF = shape.GetBounds();
		canvas.lpo(new SolidBrush(Color.White), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
		// The button side is the smaller of width and height, so a 100 by 20 box gets a 20 by 20
		// button at its right end.
		float buttonSize = 0f;
		if (rectangleF.Width > rectangleF.Height)
		{
			buttonSize = rectangleF.Height;
		}
		else
		{
			buttonSize = rectangleF.Width;
		}
		RectangleF rectangleF2 = new RectangleF(rectangleF.Right - buttonSize, rectangleF.Y, buttonSize, rectangleF.Height);
		ItemPainter2.casx(canvas, rectangleF2);
		// The triangle is half the button's shorter side wide and half that high, with its apex
		// 0.4 of its height below the middle: a 20-unit button gives width 10 and height 5, the
		// apex 2 below centre and the base 3 above it, spanning 5 either side.
		float arrowWidth = rectangleF2.Width / 2f;
		if (rectangleF2.Height < rectangleF2.Width)
		{
			arrowWidth = rectangleF2.Height / 2f;
		}
		float arrowHeight = arrowWidth / 2f;
		PointF point = new PointF(rectangleF2.X + rectangleF2.Width / 2f, rectangleF2.Y + rectangleF2.Height / 2f + arrowHeight * 0.4f);
		PointF pointF = new PointF(point.X - arrowWidth / 2f, point.Y - arrowHeight);
		PointF pointF2 = new PointF(point.X + arrowWidth / 2f, pointF.Y);
		canvas.lpo(new SolidBrush(Color.Black), new PointF[]
		{
			point,
			pointF,
			pointF2
		});
		// Text is drawn only when the field is wider than tall and GetTooltip is non-empty; it
		// starts 5 units in from the left, uses modes 7 and 1, and its rectangle still covers the
		// button.
		if (rectangleF.Width > rectangleF.Height && !string.IsNullOrEmpty(shape.GetTooltip()))
		{
			RectangleF r = new RectangleF((float)shape.GetLeft(), (float)shape.GetTop(), (float)shape.GetWidth(), (float)shape.GetHeight());
			r.X += 5f;
			BrushTransforms.DrawText(canvas, shape, r, shape.GetTooltip(), shape.GetAlignment(), shape.GetFont(), shape.GetTextColor(), (AutoFitMode)7, (AutoFitMode)1, shape.GetFill());
		}
		canvas.lpr(new OutlinePen(Color.FromArgb(130, 135, 144)), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
	}

	/// <summary>
	/// Draws a text box moved by a translation chosen from four comparisons, a 3-unit-wide line
	/// along just outside its right and bottom edges, then, back in the untranslated frame, a
	/// 1-unit line with an arrow cap joining the box to a point near (GetScaleX, GetScaleY). The
	/// same comparisons choose the translation and the arrow end points, so both must stay in step.
	/// </summary>
	internal static void DrawCalloutArrow(Canvas canvas, Shape2 shape)
	{
		RectangleF rectangleF = default(RectangleF);
		GraphicsState graphicsState = canvas.lpx();
		// The cases compare GetOrder with GetRowIndex and GetDepth + 1 with GetColumnIndex: order
		// greater with depth + 1 not greater shifts by (GetScaleX, 0); order not greater with
		// depth + 1 greater shifts by (0, GetScaleY); both greater shifts by nothing; neither
		// greater shifts by both scale values.
		if (shape.GetOrder() > shape.GetRowIndex() && shape.GetDepth() + 1 <= shape.GetColumnIndex())
		{
			canvas.lpt((float)shape.GetScaleX(), 0f);
		}
		else if (shape.GetDepth() + 1 > shape.GetColumnIndex() && shape.GetOrder() <= shape.GetRowIndex())
		{
			canvas.lpt(0f, (float)shape.GetScaleY());
		}
		else if (shape.GetDepth() + 1 > shape.GetColumnIndex() && shape.GetOrder() > shape.GetRowIndex())
		{
			canvas.lpt(0f, 0f);
		}
		else
		{
			canvas.lpt((float)shape.GetScaleX(), (float)shape.GetScaleY());
		}
		ItemPainter2.DrawBackgroundAndBorder(canvas, shape);
		RectangleF rect = shape.GetBounds();
		// The text area is the bounds pulled in by 3 horizontally and 1 vertically, with fixed
		// alignment 2 and modes 7 and 9 while keeping the shape's font and colours.
		rect.Inflate(-3f, -1f);
		BrushTransforms.DrawText(canvas, shape, rect, shape.GetText(), (TextRotation)2, shape.GetFont(), shape.GetTextColor(), (AutoFitMode)7, (AutoFitMode)9, shape.GetFill());
		RectangleF rectangleF2 = shape.GetBounds();
		PointF point = new PointF(rectangleF2.X, rectangleF2.Y);
		// The two thick lines sit just outside the right and bottom edges, starting 3 units in
		// from the top-right and bottom-left corners.
		PointF pointF = new PointF(rectangleF2.Right + 1f, rectangleF2.Y + 3f);
		PointF pointF2 = new PointF(rectangleF2.Right + 1f, rectangleF2.Bottom + 2f);
		PointF point2 = new PointF(rectangleF2.X + 3f, rectangleF2.Bottom + 1f);
		OutlinePen pen = BrushTransforms.CreatePen(shape.GetOutline());
		pen.aupm(3f);
		canvas.lpn(pen, pointF, pointF2);
		pointF2 = new PointF(rectangleF2.Right + 3f, rectangleF2.Bottom + 1f);
		canvas.lpn(pen, point2, pointF2);
		// Restoring the state here removes the translation, so the arrow below is placed in the
		// untranslated frame.
		canvas.lpn(graphicsState);
		// The same pen is reused at width 1, with a 3 by 3 AdjustableArrowCap passed to aupk.
		pen.aupm(1f);
		AdjustableArrowCap capOption = new AdjustableArrowCap(3f, 3f);
		pen.aupk(capOption);
		// Defaults for the fourth case, where neither comparison holds: the line runs from the
		// bounds' top-left corner to (GetScaleX, GetScaleY).
		PointF point3 = new PointF((float)shape.GetScaleX(), (float)shape.GetScaleY());
		// First case: the line starts on the left at 5 above the bottom of GetRenderBounds, or at
		// height GetScaleY when that is below the bounds height, and ends at (GetScaleX, 0).
		if (shape.GetOrder() > shape.GetRowIndex() && shape.GetDepth() + 1 <= shape.GetColumnIndex())
		{
			rectangleF = shape.GetRenderBounds();
			point = new PointF(0f, rectangleF.Height - 5f);
			point3 = new PointF((float)shape.GetScaleX(), 0f);
			rectangleF = shape.GetBounds();
			if ((float)shape.GetScaleY() < rectangleF.Height)
			{
				point = new PointF(0f, (float)shape.GetScaleY());
			}
		}
		else if (shape.GetDepth() + 1 > shape.GetColumnIndex() && shape.GetOrder() <= shape.GetRowIndex())
		{
			// Second case: the line starts at the top, 5 left of the render bounds' right, or at x
			// GetScaleX when that is inside the bounds width, and ends at (bounds width,
			// GetScaleY).
			rectangleF = shape.GetRenderBounds();
			point = new PointF(rectangleF.Width - 5f, 0f);
			rectangleF = shape.GetBounds();
			point3 = new PointF(rectangleF.Width, (float)shape.GetScaleY());
			rectangleF = shape.GetBounds();
			if ((float)shape.GetScaleX() < rectangleF.Width)
			{
				point = new PointF((float)shape.GetScaleX(), 0f);
			}
		}
		else if (shape.GetDepth() + 1 > shape.GetColumnIndex() && shape.GetOrder() > shape.GetRowIndex())
		{
			// Third case splits again on whether the scale point lies beyond the bounds' height
			// and width; when it lies within both, the defaults from above are kept.
			rectangleF = shape.GetBounds();
			float scaleY = (float)shape.GetScaleY();
			float scaleX = (float)shape.GetScaleX();
			if (scaleY > rectangleF.Height && scaleX > rectangleF.Width)
			{
				point = new PointF(shape.GetRenderBounds().Width - 5f, scaleY);
				point3 = new PointF(rectangleF.Width, rectangleF.Height);
			}
			else if (scaleY <= rectangleF.Height && scaleX > rectangleF.Width)
			{
				point = new PointF(shape.GetRenderBounds().Width - 5f, scaleY);
				point3 = new PointF(rectangleF.Width, 0f);
			}
			else if (scaleY > rectangleF.Height && scaleX <= rectangleF.Width)
			{
				point = new PointF(scaleX, shape.GetRenderBounds().Height - 5f);
				point3 = new PointF(shape.GetRenderBounds().Width - 5f, rectangleF.Height);
			}
		}
		canvas.lpn(pen, point, point3);
	}

	/// <summary>
	/// Draws a picture shape: sets up a flip-and-rotate transform, fills the background, decodes
	/// the image from the source stream and draws it cropped, adjusted or whole, then outlines the
	/// rectangle. For a quarter-turned, swapped picture in an unrotated frame that matches its
	/// drawing context, the rectangle is rebuilt from the frame's size and the offsets along the
	/// reference chain instead of the shape's own box.
	/// </summary>
	internal static void DrawRotatedPicture(Canvas canvas, Shape2 shape)
	{
		Matrix matrix = new Matrix();
		RectangleF rectangleF = new RectangleF((float)shape.GetLeft(), (float)shape.GetTop(), (float)shape.GetWidth(), (float)shape.GetHeight());
		bool useGroupBounds = false;
		if (shape.swapAxes && shape.IsQuarterTurned())
		{
			Frame2 frame = (Frame2)shape.model.GetTagValue();
			if (frame.GetRotation() == 0.0)
			{
				double frameWidth = frame.axsx().zey;
				double frameHeight = frame.axsx().zfa;
				double contextHeight = shape.model.GetDrawingContext().agaj().aysl();
				double contextWidth = shape.model.GetDrawingContext().agaj().aysi();
				if (frameWidth == contextWidth && frameHeight == contextHeight)
				{
					// halfDifference is half the gap between the frame's GetWidthPixels and albv;
					// the start corner is moved by it, one axis each way, with the signs flipped
					// when GetWidthPixels is the larger. With 120 and 80 the difference is 20,
					// giving left 20 and top -20.
					float halfDifference = Math.Abs(frame.GetWidthPixels() - frame.albv()) / 2;
					float left = -halfDifference;
					float top = halfDifference;
					if (frame.GetWidthPixels() > frame.albv())
					{
						left = halfDifference;
						top = -halfDifference;
					}
					CellData child;
					// Follows the chain through GetTagValue while IsReferenceShape holds, adding
					// akxz(true) and akxz(false) times the child's size; for a child with
					// IsVerticalRotation the two dimensions are used the other way round.
					for (CellData current = (CellData)shape.model.GetTagValue(); current.IsReferenceShape(); current = child)
					{
						child = (CellData)current.GetTagValue();
						if (child.IsVerticalRotation())
						{
							left += (float)current.akxz(true) * child.albv();
							top += (float)current.akxz(false) * child.GetWidthPixels();
						}
						else
						{
							left += (float)current.akxz(true) * child.GetWidthPixels();
							top += (float)current.akxz(false) * child.albv();
						}
					}
					// The rebuilt rectangle takes albv as its width and GetWidthPixels as its
					// height, the frame's dimensions swapped for the quarter turn.
					rectangleF = new RectangleF(left, top, (float)frame.albv(), (float)frame.GetWidthPixels());
					useGroupBounds = true;
				}
			}
		}
		if (useGroupBounds)
		{
			float centerX = rectangleF.X + rectangleF.Width / 2f;
			float centerY = rectangleF.Y + rectangleF.Height / 2f;
			// Same flip and rotation as CreateTransform, about the rebuilt rectangle's centre, but
			// without its extra quarter-turn shift.
			matrix = new Matrix(shape.GetIsFlippedV() ? -1f : 1f, 0f, 0f, shape.GetIsFlippedH() ? -1f : 1f, shape.GetIsFlippedV() ? (ExportHelper.PassThroughFloat(centerX) * 2f) : 0f, shape.GetIsFlippedH() ? (ExportHelper.PassThroughFloat(centerY) * 2f) : 0f);
			matrix.RotateAt((float)((shape.GetIsFlippedV() ^ shape.GetIsFlippedH()) ? -shape.GetAngle() : shape.GetAngle()), new PointF(ExportHelper.PassThroughFloat(centerX), ExportHelper.PassThroughFloat(centerY)));
		}
		else
		{
			matrix = ItemPainter2.CreateTransform(shape, false);
		}
		// The chosen matrix goes to the canvas before the fill, so both the fill and the image are
		// drawn through it.
		canvas.lpn(matrix);
		if (!shape.GetHandler().xgr())
		{
			Brush brush = BrushTransforms.CreateBrush(shape.GetHandler(), rectangleF);
			canvas.lpo(brush, rectangleF);
		}
		// A ProxyModel supplies its image source through cbkg(); any other model is cast to
		// AnnotationField itself.
		AnnotationField source = ((object)shape.model is ProxyModel) ? ((ProxyModel)(object)shape.model).cbkg() : (AnnotationField)(object)shape.model;
		Image image = null;
		Stream stream = ExportHelper.OpenSourceStream(source);
		// With no stream or an empty one the method returns at once, before the outline is drawn.
		if (stream == null || stream.Length == 0L)
		{
			return;
		}
		// The detected format decides two things: whether the transparent colour is replaced in a
		// new stream, which is rewound so decoding starts at its beginning, and whether format 66
		// is decoded through ee's ksb instead of Image.FromStream.
		ImageFormatCode format = BiffStreamReader.adlq(stream);
		if (PageRenderer3.IsImageSupported((CellData)(object)source, format))
		{
			stream = PageRenderer3.ReplaceTransparentColor((CellData)(object)source, stream);
			stream.Position = 0L;
		}
		// Decoding failures are swallowed and leave image null, so the picture is skipped while
		// the outline below is still drawn.
		try
		{
			if (format == (ImageFormatCode)66)
			{
				image = new ee().ksb(stream);
			}
			else
			{
				image = Image.FromStream(stream);
			}
		}
		catch
		{
		}
		if (image != null && rectangleF.Width != 0f && rectangleF.Height != 0f)
		{
			// Crop fractions: ReadRawC and ReadRawD trim left and right, ReadRawA and ReadRawB top
			// and bottom, as fractions of the image size. Only their sum decides whether to crop,
			// so 0.1 and -0.1 together count as no crop.
			double cropLeft = shape.model.GetShadowFormat().ReadRawC();
			double cropRight = shape.model.GetShadowFormat().ReadRawD();
			double cropTop = shape.model.GetShadowFormat().ReadRawA();
			double cropBottom = shape.model.GetShadowFormat().ReadRawB();
			if (cropLeft + cropRight + cropTop + cropBottom != 0.0)
			{
				// A 200 by 100 image with left 0.1, right 0.2 and no vertical crop gives a source
				// at x 20, 140 wide; the 0.5 padding turns that into x 19.5, width 141, y -0.5,
				// height 101, stretched into the target rectangle.
				float srcX = (float)(image.Size.Width * cropLeft);
				float srcY = (float)(image.Size.Height * cropTop);
				float srcWidth = (float)(image.Size.Width * (1.0 - cropLeft - cropRight));
				float srcHeight = (float)(image.Size.Height * (1.0 - cropTop - cropBottom));
				float padding = 0.5f;
				RectangleF srcRect = new RectangleF(srcX - padding, srcY - padding, srcWidth + 2f * padding, srcHeight + 2f * padding);
				canvas.lpn(image, rectangleF, srcRect, GraphicsUnit.Pixel);
			}
			else
			{
				// Uncropped images get brightness from GetOffsetPercent and then contrast from
				// GetGain, each only when nonzero, each returning a replacement image sized to the
				// shape's width and height.
				if (shape.model.GetShadowFormat().GetOffsetPercent() != 0.0)
				{
					image = ExportHelper.ApplyBrightness(image, (int)shape.GetWidth(), (int)shape.GetHeight(), shape.model.GetShadowFormat().GetOffsetPercent());
				}
				if (shape.model.GetShadowFormat().GetGain() != 0.0)
				{
					image = ExportHelper.ApplyContrast(image, (int)shape.GetWidth(), (int)shape.GetHeight(), shape.model.GetShadowFormat().GetGain());
				}
				if (image.Size.Width != 0 && image.Size.Height != 0)
				{
					// With btqx set, the whole image is drawn into the target rectangle with a
					// one-pixel pad around the source; otherwise it is drawn at the shape's own
					// left, top, width and height, not the rebuilt rectangle.
					if (source.btqx)
					{
						float padding = 1f;
						RectangleF srcRect = new RectangleF(-padding, -padding, (float)image.Size.Width + 2f * padding, (float)image.Size.Height + 2f * padding);
						canvas.lpn(image, rectangleF, srcRect, GraphicsUnit.Pixel);
					}
					else
					{
						canvas.lpn(image, shape.GetLeft(), shape.GetTop(), shape.GetWidth(), shape.GetHeight());
					}
				}
			}
		}
		if (image != null)
		{
			image.Dispose();
		}
		// The outline goes around the target rectangle, grown outward by half of bckf(), with the
		// arrow settings cleared during pen creation and handed back afterwards, as in
		// DrawLabelItem.
		if (!shape.GetOutline().bcjx())
		{
			ArrowHeadType startArrow = shape.GetOutline().bckg();
			ArrowHeadType endArrow = shape.GetOutline().bckj();
			shape.GetOutline().bcjx(0);
			shape.GetOutline().bcjy(0);
			OutlinePen pen = BrushTransforms.CreatePen(shape.GetOutline());
			rectangleF.Inflate(shape.GetOutline().bckf() / 2f, shape.GetOutline().bckf() / 2f);
			canvas.lpr(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
			shape.GetOutline().bcjx(startArrow);
			shape.GetOutline().bcjy(endArrow);
		}
	}

	/// <summary>
	/// Paints a vertical scroll bar from fixed greys: a light fill, graded rows along the bottom
	/// and columns along the left and right edges, two pixel tables near the top and bottom ends,
	/// and a thumb whose centre is set from GetPaddingLeft within GetPaddingTop to GetPaddingRight.
	/// Every table entry becomes a one-pixel line in an equal-component grey, so the tables are
	/// drawn at a fixed size whatever the bar's size.
	/// </summary>
	internal static void DrawScrollBarBackground(Canvas canvas, Shape2 shape)
	{
		RectangleF rectangleF = shape.GetBounds();
		canvas.lpo(new SolidBrush(Color.FromArgb(240, 240, 240)), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
		// Six rows are drawn upward from one unit above the bottom, each one unit higher than the
		// last.
		float y = rectangleF.Bottom - 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(234, 234, 234)), rectangleF.Left, y, rectangleF.Right, y);
		y -= 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(244, 244, 244)), rectangleF.Left, y, rectangleF.Right, y);
		y -= 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(244, 244, 244)), rectangleF.Left, y, rectangleF.Right, y);
		y -= 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(243, 243, 243)), rectangleF.Left, y, rectangleF.Right, y);
		y -= 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(242, 242, 242)), rectangleF.Left, y, rectangleF.Right, y);
		y -= 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(241, 241, 241)), rectangleF.Left, y, rectangleF.Right, y);
		// Six columns go inward from the left edge, and three inward from one unit left of the
		// right edge.
		float x = rectangleF.Left;
		canvas.lpo(new OutlinePen(Color.FromArgb(248, 248, 248)), x, rectangleF.Top, x, rectangleF.Bottom);
		x += 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(227, 227, 227)), x, rectangleF.Top, x, rectangleF.Bottom);
		x += 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(227, 227, 227)), x, rectangleF.Top, x, rectangleF.Bottom);
		x += 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(231, 231, 231)), x, rectangleF.Top, x, rectangleF.Bottom);
		x += 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(237, 237, 237)), x, rectangleF.Top, x, rectangleF.Bottom);
		x += 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(239, 239, 239)), x, rectangleF.Top, x, rectangleF.Bottom);
		x = rectangleF.Right - 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(234, 234, 234)), x, rectangleF.Top, x, rectangleF.Bottom);
		x -= 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(242, 242, 242)), x, rectangleF.Top, x, rectangleF.Bottom);
		x -= 1f;
		canvas.lpo(new OutlinePen(Color.FromArgb(241, 241, 241)), x, rectangleF.Top, x, rectangleF.Bottom);
		int[,] upArrowPixels = new int[,]
		{
			{ 245, 246, 243, 241, 236, 246, 238, 249, 243, 242, 241, 240, 240, 240, 240 },
			{ 237, 235, 232, 237, 242, 245, 247, 244, 244, 244, 242, 242, 241, 240, 240 },
			{ 240, 245, 242, 239, 250, 243, 243, 34, 246, 244, 243, 241, 240, 240, 240 },
			{ 244, 231, 242, 247, 245, 249, 32, 36, 66, 249, 242, 242, 242, 241, 240 },
			{ 239, 247, 245, 248, 236, 33, 42, 89, 88, 78, 254, 243, 248, 240, 234 },
			{ 241, 247, 243, 246, 31, 55, 86, 117, 116, 93, 78, 240, 244, 246, 244 },
			{ 238, 243, 247, 45, 78, 125, 153, 154, 155, 148, 126, 113, 252, 237, 247 },
			{ 243, 247, 104, 138, 176, 191, 186, 191, 191, 196, 195, 193, 167, 246, 246 },
			{ 241, 249, 242, 249, 241, 251, 247, 244, 239, 246, 247, 239, 239, 243, 247 },
			{ 242, 245, 249, 243, 243, 241, 244, 247, 247, 250, 248, 240, 250, 249, 234 }
		};
		// The first table is centred horizontally and its vertical centre is placed half the bar
		// width below the top, treating the end area as square. Integer halves are used: 15
		// columns and 10 rows give offsets of 7 and 5.
		int rows = ArrayHelper.GetDimensionLength(upArrowPixels, 0);
		int columns = ArrayHelper.GetDimensionLength(upArrowPixels, 1);
		float startX = rectangleF.X + rectangleF.Width / 2f - (float)(columns / 2);
		y = rectangleF.Y + rectangleF.Width / 2f - (float)(rows / 2);
		// Each entry is drawn as a line from x to x + 1 on the current row in a grey whose three
		// components all equal the entry.
		for (int i = 0; i < rows; i++)
		{
			float px = startX;
			for (int j = 0; j < columns; j++)
			{
				int gray = upArrowPixels[i, j];
				canvas.lpo(new OutlinePen(Color.FromArgb(gray, gray, gray)), px, y, px + 1f, y);
				px += 1f;
			}
			y += 1f;
		}
		int[,] downArrowPixels = new int[,]
		{
			{ 242, 248, 241, 245, 249, 242, 243, 246, 245, 241, 251, 238, 244, 245 },
			{ 244, 245, 243, 240, 245, 244, 249, 247, 241, 248, 243, 247, 249, 245 },
			{ 246, 55, 45, 31, 29, 35, 28, 26, 37, 41, 84, 122, 244, 233 },
			{ 244, 247, 100, 104, 88, 84, 91, 85, 108, 156, 180, 238, 245, 251 },
			{ 244, 245, 249, 124, 130, 132, 121, 155, 183, 204, 246, 247, 245, 239 },
			{ 241, 241, 246, 243, 133, 139, 154, 178, 198, 241, 245, 245, 241, 243 },
			{ 240, 241, 246, 242, 247, 132, 185, 205, 254, 244, 253, 238, 237, 239 },
			{ 240, 239, 245, 244, 242, 251, 189, 244, 241, 246, 236, 238, 247, 241 },
			{ 240, 239, 240, 241, 244, 245, 246, 245, 244, 240, 240, 240, 240, 240 }
		};
		rows = ArrayHelper.GetDimensionLength(downArrowPixels, 0);
		columns = ArrayHelper.GetDimensionLength(downArrowPixels, 1);
		startX = rectangleF.X + rectangleF.Width / 2f - (float)(columns / 2);
		// The second table is centred the same way, measured half the bar width up from the
		// bottom.
		y = rectangleF.Bottom - rectangleF.Width / 2f - (float)(rows / 2);
		for (int k = 0; k < rows; k++)
		{
			float px = startX;
			for (int l = 0; l < columns; l++)
			{
				int gray = downArrowPixels[k, l];
				canvas.lpo(new OutlinePen(Color.FromArgb(gray, gray, gray)), px, y, px + 1f, y);
				px += 1f;
			}
			y += 1f;
		}
		// Shades for the thumb: thumbRowShades gives the seven rows from 3 above the centre to 3
		// below, and cornerShades the four corner dots.
		int[] thumbRowShades = new int[]
		{
			154,
			227,
			221,
			215,
			211,
			221,
			150
		};
		int rightEdgeShade = 150;
		int innerRightShade = 207;
		int leftEdgeShade = 151;
		int[] cornerShades = new int[]
		{
			203,
			206,
			199,
			187
		};
		int[,] gripPixels = new int[,]
		{
			{ 246, 246, 246, 242, 241, 239 },
			{ 245, 245, 243, 240, 238, 236 },
			{ 245, 243, 240, 236, 234, 232 },
			{ 244, 241, 236, 233, 231, 230 },
			{ 228, 241, 239, 236, 235, 234 }
		};
		// The thumb centre moves between the two square end buttons in proportion to
		// GetPaddingLeft - GetPaddingTop within the range GetPaddingRight - GetPaddingTop. Example: width 17,
		// height 200, minimum 0, position 5 and range 10 give a centre of Y + 17 + 83.
		float thumbCenter = rectangleF.Y + rectangleF.Width + (shape.GetPaddingRight() == shape.GetPaddingTop() ? 0f : (rectangleF.Height - 2f * rectangleF.Width) * (float)(shape.GetPaddingLeft() - shape.GetPaddingTop()) / (float)(shape.GetPaddingRight() - shape.GetPaddingTop()));
		// The grip table starts 2 units in from the left and covers the five rows from 2 above to
		// 2 below the thumb centre.
		rows = ArrayHelper.GetDimensionLength(gripPixels, 0);
		columns = ArrayHelper.GetDimensionLength(gripPixels, 1);
		startX = rectangleF.X + 2f;
		y = thumbCenter - 2f;
		for (int m = 0; m < rows; m++)
		{
			float px = startX;
			for (int n = 0; n < columns; n++)
			{
				int gray = gripPixels[m, n];
				canvas.lpo(new OutlinePen(Color.FromArgb(gray, gray, gray)), px, y, px + 1f, y);
				px += 1f;
			}
			y += 1f;
		}
		canvas.lpo(new OutlinePen(Color.FromArgb(cornerShades[0], cornerShades[0], cornerShades[0])), rectangleF.X + 1f, thumbCenter - 3f, rectangleF.X + 2f, thumbCenter - 3f);
		canvas.lpo(new OutlinePen(Color.FromArgb(cornerShades[1], cornerShades[1], cornerShades[1])), rectangleF.Right - 3f, thumbCenter - 3f, rectangleF.Right - 2f, thumbCenter - 3f);
		canvas.lpo(new OutlinePen(Color.FromArgb(cornerShades[2], cornerShades[2], cornerShades[2])), rectangleF.X + 1f, thumbCenter + 3f, rectangleF.X + 2f, thumbCenter + 3f);
		canvas.lpo(new OutlinePen(Color.FromArgb(cornerShades[3], cornerShades[3], cornerShades[3])), rectangleF.Right - 3f, thumbCenter + 3f, rectangleF.Right - 2f, thumbCenter + 3f);
		startX = rectangleF.X + 2f + (float)ArrayHelper.GetDimensionLength(gripPixels, 1);
		y = thumbCenter - 2f;
		for (int row = 1; row < thumbRowShades.Length - 1; row++)
		{
			canvas.lpo(new OutlinePen(Color.FromArgb(thumbRowShades[row], thumbRowShades[row], thumbRowShades[row])), startX, y, rectangleF.Right - 3f, y);
			y += 1f;
		}
		startX = rectangleF.X + 2f;
		y = thumbCenter - 3f;
		canvas.lpo(new OutlinePen(Color.FromArgb(thumbRowShades[0], thumbRowShades[0], thumbRowShades[0])), startX, y, rectangleF.Right - 3f, y);
		startX = rectangleF.X + 2f;
		y = thumbCenter + 3f;
		canvas.lpo(new OutlinePen(Color.FromArgb(thumbRowShades[6], thumbRowShades[6], thumbRowShades[6])), startX, y, rectangleF.Right - 3f, y);
		// Vertical edge lines close the thumb's sides over its five central rows.
		canvas.lpo(new OutlinePen(Color.FromArgb(leftEdgeShade, leftEdgeShade, leftEdgeShade)), rectangleF.X + 1f, thumbCenter - 2f, rectangleF.X + 1f, thumbCenter + 2f);
		canvas.lpo(new OutlinePen(Color.FromArgb(rightEdgeShade, rightEdgeShade, rightEdgeShade)), rectangleF.Right - 2f, thumbCenter - 2f, rectangleF.Right - 2f, thumbCenter + 2f);
		canvas.lpo(new OutlinePen(Color.FromArgb(innerRightShade, innerRightShade, innerRightShade)), rectangleF.Right - 3f, thumbCenter - 2f, rectangleF.Right - 3f, thumbCenter + 2f);
	}

	/// <summary>
	/// Splits the bounds into equal top and bottom halves, draws each with casx, and puts a black
	/// triangle in each, pointing up in the top half and down in the bottom. The triangle size
	/// comes from the top half and is reused for the bottom half, which has the same size.
	/// </summary>
	internal static void DrawSpinButtons(Canvas canvas, Shape2 shape)
	{
		RectangleF rectangleF = shape.GetBounds();
		canvas.lpo(new SolidBrush(Color.White), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
		RectangleF rect = new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height / 2f);
		ItemPainter2.casx(canvas, rect);
		// Width is half the half-button's shorter side and height half the width: a 16 by 40 box
		// gives halves of 16 by 20, a width of 8 and a height of 4, with the top apex 1.6 above
		// the half's centre and the base 2.4 below it.
		float arrowWidth = rect.Width / 2f;
		if (rect.Height < rect.Width)
		{
			arrowWidth = rect.Height / 2f;
		}
		float arrowHeight = arrowWidth / 2f;
		PointF point = new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f - arrowHeight * 0.4f);
		PointF pointF = new PointF(point.X - arrowWidth / 2f, point.Y + arrowHeight);
		PointF pointF2 = new PointF(point.X + arrowWidth / 2f, pointF.Y);
		canvas.lpo(new SolidBrush(Color.Black), new PointF[]
		{
			point,
			pointF,
			pointF2
		});
		RectangleF rect2 = new RectangleF(rectangleF.X, rectangleF.Y + rectangleF.Height / 2f, rectangleF.Width, rectangleF.Height / 2f);
		ItemPainter2.casx(canvas, rect2);
		// The bottom triangle mirrors the top one: apex 0.4 of the height below the centre, base
		// above it.
		point = new PointF(rect2.X + rect2.Width / 2f, rect2.Y + rect2.Height / 2f + arrowHeight * 0.4f);
		pointF = new PointF(point.X - arrowWidth / 2f, point.Y - arrowHeight);
		pointF2 = new PointF(point.X + arrowWidth / 2f, pointF.Y);
		canvas.lpo(new SolidBrush(Color.Black), new PointF[]
		{
			point,
			pointF,
			pointF2
		});
	}

	/// <summary>
	/// Builds the flip-and-rotate matrix for a shape's box: a mirror about the box centre on each
	/// axis whose flip flag is set, then a rotation by GetAngle about the same centre, reversed
	/// when exactly one flip is on, plus an extra shift for quarter-turned, cancelled shapes that
	/// are neither hovered nor swapped.
	/// </summary>
	internal static Matrix CreateTransform(Shape2 shape, bool useFrameSize)
	{
		RectangleF rectangleF = new RectangleF((float)shape.GetLeft(), (float)shape.GetTop(), (float)shape.GetWidth(), (float)shape.GetHeight());
		float centerX;
		float centerY;
		if (shape.IsQuarterTurned())
		{
			// For a quarter-turned, cancelled shape whose tag is a Frame2, useFrameSize swaps
			// width and height in the centre: a box at (0, 0) of 100 by 40 gets centre (20, 50)
			// instead of (50, 20). Every other case uses the plain centre.
			if (shape.IsCancelled())
			{
				centerX = rectangleF.X + rectangleF.Width / 2f;
				centerY = rectangleF.Y + rectangleF.Height / 2f;
				if (useFrameSize && shape.model.GetTagValue() is Frame2)
				{
					centerX = rectangleF.X + rectangleF.Height / 2f;
					centerY = rectangleF.Y + rectangleF.Width / 2f;
				}
			}
			else
			{
				centerX = rectangleF.X + rectangleF.Width / 2f;
				centerY = rectangleF.Y + rectangleF.Height / 2f;
			}
		}
		else
		{
			centerX = rectangleF.X + rectangleF.Width / 2f;
			centerY = rectangleF.Y + rectangleF.Height / 2f;
		}
		// Scaling by -1 and translating by twice the centre mirrors about the centre line: with
		// GetIsFlippedV set and centre x 50, x 10 maps to -10 + 100 = 90. Here GetIsFlippedV
		// governs the x axis and GetIsFlippedH the y axis.
		Matrix matrix = new Matrix(shape.GetIsFlippedV() ? -1f : 1f, 0f, 0f, shape.GetIsFlippedH() ? -1f : 1f, shape.GetIsFlippedV() ? (ExportHelper.PassThroughFloat(centerX) * 2f) : 0f, shape.GetIsFlippedH() ? (ExportHelper.PassThroughFloat(centerY) * 2f) : 0f);
		// A single mirror reverses the sense of rotation, so the angle is negated when exactly one
		// flip is set; with both or neither it is used as it stands.
		matrix.RotateAt((float)((shape.GetIsFlippedV() ^ shape.GetIsFlippedH()) ? -shape.GetAngle() : shape.GetAngle()), new PointF(ExportHelper.PassThroughFloat(centerX), ExportHelper.PassThroughFloat(centerY)));
		// The appended shift is half the height minus half the width on x and the reverse on y:
		// width 100 and height 40 give (-30, 30).
		if (shape.IsQuarterTurned() && !shape.isHovered && !shape.swapAxes && shape.IsCancelled())
		{
			matrix.Translate(ExportHelper.PassThroughFloat(rectangleF.Height / 2f - rectangleF.Width / 2f), ExportHelper.PassThroughFloat(rectangleF.Width / 2f - rectangleF.Height / 2f), MatrixOrder.Append);
		}
		return matrix;
	}

	/// <summary>
	/// Draws an embedded object's preview picture: the fill, the bytes from GetLinkImage decoded
	/// and drawn cropped or whole after grey-scale, brightness and contrast adjustments, and the
	/// outline grown outward by half the line width.
	/// </summary>
	internal static void DrawPictureField(Canvas canvas, Shape2 shape)
	{
		RectangleF rectF = new RectangleF((float)shape.GetLeft(), (float)shape.GetTop(), (float)shape.GetWidth(), (float)shape.GetHeight());
		if (!shape.GetHandler().xgr())
		{
			Brush brush = BrushTransforms.CreateBrush(shape.GetHandler(), rectF);
			canvas.lpo(brush, rectF);
		}
		EmbeddedOleObject oleObject = (EmbeddedOleObject)(object)shape.model;
		byte[] imageData = oleObject.GetLinkImage();
		Image image = null;
		// No picture is drawn when there are no bytes or the preview format is 69; bytes in a
		// format for which adls returns true are converted by adlr first. An empty stream is
		// skipped, but the outline still follows.
		if (imageData != null && oleObject.GetPreviewSize() != (ImageFormatCode)69)
		{
			if (BiffStreamReader.adls(oleObject.GetPreviewSize()))
			{
				imageData = BiffStreamReader.adlr(imageData, oleObject.GetPreviewSize());
			}
			MemoryStream memoryStream = new MemoryStream(imageData);
			if (memoryStream.Length != 0L)
			{
				image = Image.FromStream(memoryStream);
				if (image != null && rectF.Width != 0f && rectF.Height != 0f)
				{
					double cropLeft = shape.model.GetShadowFormat().ReadRawC();
					double cropRight = shape.model.GetShadowFormat().ReadRawD();
					double cropTop = shape.model.GetShadowFormat().ReadRawA();
					double cropBottom = shape.model.GetShadowFormat().ReadRawB();
					// Adjustments run before the crop rectangle is worked out, so the crop is
					// measured on the adjusted image's size.
					ItemPainter2.ApplyImageAdjustments(ref image, shape.model.GetShadowFormat());
					if (cropLeft + cropRight + cropTop + cropBottom != 0.0)
					{
						float srcX = (float)(image.Size.Width * cropLeft);
						float srcY = (float)(image.Size.Height * cropTop);
						float srcWidth = (float)(image.Size.Width * (1.0 - cropLeft - cropRight));
						float srcHeight = (float)(image.Size.Height * (1.0 - cropTop - cropBottom));
						float padding = 0.5f;
						RectangleF rectangleF = new RectangleF(srcX - padding, srcY - padding, srcWidth + 2f * padding, srcHeight + 2f * padding);
						canvas.lpn(image, rectF, rectangleF, GraphicsUnit.Pixel);
					}
					else if (image.Size.Width != 0 && image.Size.Height != 0)
					{
						canvas.lpn(image, shape.GetLeft(), shape.GetTop(), shape.GetWidth(), shape.GetHeight());
					}
				}
				if (image != null)
				{
					image.Dispose();
				}
			}
			// The stream is closed only after any decoded image has been disposed, so it stays
			// open for as long as that image may read from it.
			memoryStream.Close();
		}
		if (!shape.GetOutline().bcjx())
		{
			ArrowHeadType startArrow = shape.GetOutline().bckg();
			ArrowHeadType endArrow = shape.GetOutline().bckj();
			shape.GetOutline().bcjx(0);
			shape.GetOutline().bcjy(0);
			OutlinePen pen = BrushTransforms.CreatePen(shape.GetOutline());
			rectF.Inflate(shape.GetOutline().bckf() / 2f, shape.GetOutline().bckf() / 2f);
			canvas.lpr(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height);
			shape.GetOutline().bcjx(startArrow);
			shape.GetOutline().bcjy(endArrow);
		}
	}

	/// <summary>
	/// Replaces the caller's image with adjusted copies in a fixed order: grey-scale when
	/// GetFlagOne or GetFlagTwo is set, then brightness from GetOffsetPercent, then contrast from
	/// GetGain, each skipped at zero. A zero-size image is left untouched. The ref parameter
	/// carries each replacement back to the caller.
	/// </summary>
	private static void ApplyImageAdjustments(ref Image image, ProfileState adjustments)
	{
		if (image.Width != 0 && image.Height != 0)
		{
			if (adjustments.GetFlagOne() || adjustments.GetFlagTwo())
			{
				image = ExportHelper.ToGrayscale(image, image.Width, image.Height);
			}
			if (adjustments.GetOffsetPercent() != 0.0)
			{
				image = ExportHelper.ApplyBrightness(image, image.Width, image.Height, adjustments.GetOffsetPercent());
			}
			if (adjustments.GetGain() != 0.0)
			{
				image = ExportHelper.ApplyContrast(image, image.Width, image.Height, adjustments.GetGain());
			}
		}
	}

	/// <summary>
	/// Returns the rectangle whose corners lie on the ellipse inscribed in rect. With slope = ry /
	/// rx both formulas simplify: insetX becomes rx / √2 and insetY ry / √2. A 100 by 60 rectangle
	/// gives insets of 35.36 and 21.21, so it shrinks by 14.64 and 8.79 per side to about 70.7 by
	/// 42.4 around the same centre.
	/// </summary>
	internal static RectangleF ShrinkToEllipse(RectangleF rect)
	{
		double radiusX = (double)rect.Width / 2.0;
		double radiusY = (double)rect.Height / 2.0;
		double slope = radiusY / radiusX;
		double insetX = Math.Sqrt(1.0 / (1.0 / (radiusX * radiusX) + slope * slope / (radiusY * radiusY)));
		double insetY = Math.Sqrt(1.0 / (1.0 / (radiusX * radiusX * slope * slope) + 1.0 / (radiusY * radiusY)));
		float dx = (float)(radiusX - insetX);
		float dy = (float)(radiusY - insetY);
		RectangleF result = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
		result.Inflate(-dx, -dy);
		return result;
	}

	/// <summary>
	/// Combines squares inscribed in two circles anchored at rect's top-left corner, one with half
	/// the short side as radius and one with half the long side, taking the long dimension from the
	/// large square and the short one from the small. For 100 by 40 this gives a rectangle at (X +
	/// 14.64, Y + 5.86) of 70.71 by 28.28. Equal sides take the second branch.
	/// </summary>
	private static RectangleF GetInscribedRectangle(RectangleF rect)
	{
		float smallRadius = 0f;
		float largeRadius = 0f;
		bool isWide = true;
		if (rect.Width > rect.Height)
		{
			isWide = true;
			smallRadius = rect.Height / 2f;
			largeRadius = rect.Width / 2f;
		}
		else
		{
			isWide = false;
			smallRadius = rect.Width / 2f;
			largeRadius = rect.Height / 2f;
		}
		RectangleF smallSquare = ItemPainter2.GetInscribedSquare(smallRadius, rect.Location);
		RectangleF largeSquare = ItemPainter2.GetInscribedSquare(largeRadius, rect.Location);
		PointF location;
		SizeF size;
		if (isWide)
		{
			location = new PointF(largeSquare.Left, smallSquare.Top);
			size = new SizeF(largeSquare.Width, smallSquare.Height);
		}
		else
		{
			location = new PointF(smallSquare.Left, largeSquare.Top);
			size = new SizeF(smallSquare.Width, largeSquare.Height);
		}
		return new RectangleF(location, size);
	}

	/// <summary>
	/// Returns the square inscribed in the circle of the given radius whose bounding box starts at
	/// origin; its side is 2r cos 45°, which is r√2. A radius of 20 gives a side of 28.28 starting
	/// 5.86 in from the origin on both axes.
	/// </summary>
	private static RectangleF GetInscribedSquare(float radius, PointF origin)
	{
		float x = origin.X + radius;
		float y = origin.Y + radius;
		double angle = 0.7853981633974483;
		float left = (float)((double)x - (double)radius * Math.Cos(angle));
		float top = (float)((double)y - (double)radius * Math.Sin(angle));
		float side = (float)(2.0 * (double)radius * Math.Cos(angle));
		return new RectangleF(left, top, side, side);
	}

	/// <summary>
	/// Fills the bounds with the handler's path brush when xgr() is false, then draws the outline
	/// rectangle when bcjx() is false, clearing the outline's arrow settings while CreatePen runs
	/// and handing the saved values back afterwards.
	/// </summary>
	private static void DrawBackgroundAndBorder(Canvas canvas, Shape2 shape)
	{
		if (!shape.GetHandler().xgr())
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(shape.GetBounds());
			Brush brush = BrushTransforms.CreateDefaultPathBrush(shape.GetHandler(), graphicsPath);
			canvas.lpo(brush, shape.GetBounds());
		}
		if (!shape.GetOutline().bcjx())
		{
			ArrowHeadType startArrow = shape.GetOutline().bckg();
			ArrowHeadType endArrow = shape.GetOutline().bckj();
			shape.GetOutline().bcjx(0);
			shape.GetOutline().bcjy(0);
			OutlinePen pen = BrushTransforms.CreatePen(shape.GetOutline());
			// Outlines of width 1 or less start at the render bounds' corner, thicker ones at the
			// shape's left and top; both use the shape's width and height, so only the corner
			// differs.
			if ((double)shape.GetOutline().bckf() <= 1.0)
			{
				canvas.lpr(pen, shape.GetRenderBounds().X, shape.GetRenderBounds().Y, shape.GetWidth(), shape.GetHeight());
			}
			else
			{
				canvas.lpr(pen, shape.GetLeft(), shape.GetTop(), shape.GetWidth(), shape.GetHeight());
			}
			shape.GetOutline().bcjx(startArrow);
			shape.GetOutline().bcjy(endArrow);
		}
	}

	/// <summary>
	/// Draws a raised button face in rect: control-colour fill, a white inner line on the left,
	/// dark inner lines on the bottom and right, and a black line down the right edge and one unit
	/// below the bottom, so the button covers one unit more than rect's height.
	/// </summary>
	private static void DrawRaisedButton(Canvas canvas, RectangleF rect)
	{
		canvas.lpo(new SolidBrush(ColorPalette.ControlColor), rect.X, rect.Y, rect.Width, rect.Height);
		canvas.lpo(new OutlinePen(Color.White), rect.X + 1f, rect.Y + 1f, rect.X + 1f, rect.Bottom - 1f);
		canvas.lpo(new OutlinePen(ColorPalette.ControlDarkColor), rect.X + 1f, rect.Bottom, rect.Right - 2f, rect.Bottom);
		canvas.lpo(new OutlinePen(ColorPalette.ControlDarkColor), rect.Right - 1f, rect.Y + 1f, rect.Right - 1f, rect.Bottom - 1f);
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddLine(rect.Right, rect.Y, rect.Right, rect.Bottom);
		graphicsPath.AddLine(rect.Right - 1f, rect.Bottom, rect.Right, rect.Bottom);
		graphicsPath.AddLine(rect.Right - 1f, rect.Bottom, rect.Right - 1f, rect.Bottom + 1f);
		graphicsPath.AddLine(rect.X, rect.Bottom + 1f, rect.Right - 1f, rect.Bottom + 1f);
		canvas.lpn(new OutlinePen(Color.Black), graphicsPath);
	}

	/// <summary>
	/// The wrappers from here down mostly follow one pattern: construct a renderer with the canvas,
	/// the shape's left and top, and the shape, then call its Draw. A new shape kind is wired in
	/// the same way.
	/// </summary>
	internal static void DrawPresetShape01(Canvas canvas, Shape2 shape)
	{
		new lr(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawShapeRenderer5(Canvas canvas, Shape2 shape)
	{
		new ShapeRenderer5(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawShapePainter2(Canvas canvas, Shape2 shape)
	{
		new ShapePainter2(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape02(Canvas canvas, Shape2 shape)
	{
		new bra(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawRoundedBoxRenderer(Canvas canvas, Shape2 shape)
	{
		new RoundedBoxRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape03(Canvas canvas, Shape2 shape)
	{
		new gmc(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawArrowShapeFactory(Canvas canvas, Shape2 shape)
	{
		new ArrowShapeFactory(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape04(Canvas canvas, Shape2 shape)
	{
		new jmo(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShapeGeometry2(Canvas canvas, Shape2 shape)
	{
		new PresetShapeGeometry2(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawCornerShape(Canvas canvas, Shape2 shape)
	{
		new CornerShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape05(Canvas canvas, Shape2 shape)
	{
		new azd(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape06(Canvas canvas, Shape2 shape)
	{
		new ben(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape07(Canvas canvas, Shape2 shape)
	{
		new dqx(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawRoundedRectangleGeometry(Canvas canvas, Shape2 shape)
	{
		new RoundedRectangleGeometry(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape08(Canvas canvas, Shape2 shape)
	{
		new om(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape09(Canvas canvas, Shape2 shape)
	{
		new hwx(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape10(Canvas canvas, Shape2 shape)
	{
		new jqr(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape11(Canvas canvas, Shape2 shape)
	{
		new ckr(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawRoundedShape(Canvas canvas, Shape2 shape)
	{
		new RoundedShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape12(Canvas canvas, Shape2 shape)
	{
		new hz(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	/// <summary>
	/// Only BorderPainter's constructor runs here; the visible line comes from DrawConnectorLine,
	/// which handles its own state save, insets, direction and shadow.
	/// </summary>
	internal static void DrawBorderPainter(Canvas canvas, Shape2 shape)
	{
		new BorderPainter(canvas, shape.GetLeft(), shape.GetTop(), shape);
		ItemPainter2.DrawConnectorLine(canvas, shape);
	}

	internal static void DrawPresetShape13(Canvas canvas, Shape2 shape)
	{
		new cul(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawSparkleShape(Canvas canvas, Shape2 shape)
	{
		new SparkleShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawShapePainter(Canvas canvas, Shape2 shape)
	{
		new ShapePainter(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShapeRenderer(Canvas canvas, Shape2 shape)
	{
		new PresetShapeRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShapeGeometry(Canvas canvas, Shape2 shape)
	{
		new PresetShapeGeometry(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawShapeRenderer2(Canvas canvas, Shape2 shape)
	{
		new ShapeRenderer2(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape14(Canvas canvas, Shape2 shape)
	{
		new deh(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape15(Canvas canvas, Shape2 shape)
	{
		new uc(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawBevelShape(Canvas canvas, Shape2 shape)
	{
		new BevelShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawRoundedRectShape(Canvas canvas, Shape2 shape)
	{
		new RoundedRectShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape16(Canvas canvas, Shape2 shape)
	{
		new fmb(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawCrossShape(Canvas canvas, Shape2 shape)
	{
		new CrossShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape17(Canvas canvas, Shape2 shape)
	{
		new coj(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape18(Canvas canvas, Shape2 shape)
	{
		new gzc(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape19(Canvas canvas, Shape2 shape)
	{
		new jjq(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape20(Canvas canvas, Shape2 shape)
	{
		new jaq(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape21(Canvas canvas, Shape2 shape)
	{
		new eba(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape22(Canvas canvas, Shape2 shape)
	{
		new dlo(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape23(Canvas canvas, Shape2 shape)
	{
		new gog(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape24(Canvas canvas, Shape2 shape)
	{
		new ill(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape25(Canvas canvas, Shape2 shape)
	{
		new dmv(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPathRenderer(Canvas canvas, Shape2 shape)
	{
		new PathRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawCurvedPathBuilder(Canvas canvas, Shape2 shape)
	{
		new CurvedPathBuilder(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPathPointHelper(Canvas canvas, Shape2 shape)
	{
		new PathPointHelper(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawSplinePathBuilder(Canvas canvas, Shape2 shape)
	{
		new SplinePathBuilder(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawBorderRenderer(Canvas canvas, Shape2 shape)
	{
		new BorderRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape26(Canvas canvas, Shape2 shape)
	{
		new djx(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape27(Canvas canvas, Shape2 shape)
	{
		new ayo(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape28(Canvas canvas, Shape2 shape)
	{
		new cne(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape29(Canvas canvas, Shape2 shape)
	{
		new edn(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape30(Canvas canvas, Shape2 shape)
	{
		new frg(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawIconPainter(Canvas canvas, Shape2 shape)
	{
		new IconPainter(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawBracketRenderer(Canvas canvas, Shape2 shape)
	{
		new BracketRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape31(Canvas canvas, Shape2 shape)
	{
		new etb(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawHeptagonPathShape(Canvas canvas, Shape2 shape)
	{
		new HeptagonPathShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape32(Canvas canvas, Shape2 shape)
	{
		new frr(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape33(Canvas canvas, Shape2 shape)
	{
		new hfy(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape34(Canvas canvas, Shape2 shape)
	{
		new eqf(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawArcShape2(Canvas canvas, Shape2 shape)
	{
		new ArcShape2(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawOctagonShape(Canvas canvas, Shape2 shape)
	{
		new OctagonShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawHeartPainter(Canvas canvas, Shape2 shape)
	{
		new HeartPainter(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape35(Canvas canvas, Shape2 shape)
	{
		new ckx(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawRoundedFrameRenderer(Canvas canvas, Shape2 shape)
	{
		new RoundedFrameRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawRingGeometry(Canvas canvas, Shape2 shape)
	{
		new RingGeometry(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawArcGeometry(Canvas canvas, Shape2 shape)
	{
		new ArcGeometry(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape36(Canvas canvas, Shape2 shape)
	{
		new arz(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawRectangleShape(Canvas canvas, Shape2 shape)
	{
		new RectangleShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape37(Canvas canvas, Shape2 shape)
	{
		new bvv(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawShadowBoxPainter(Canvas canvas, Shape2 shape)
	{
		new ShadowBoxPainter(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape38(Canvas canvas, Shape2 shape)
	{
		new eiz(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawCutCornerShape(Canvas canvas, Shape2 shape)
	{
		new CutCornerShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawTrapezoidShape(Canvas canvas, Shape2 shape)
	{
		new TrapezoidShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape39(Canvas canvas, Shape2 shape)
	{
		new gnv(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawCutCornerShape2(Canvas canvas, Shape2 shape)
	{
		new CutCornerShape2(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawCylinderShape(Canvas canvas, Shape2 shape)
	{
		new CylinderShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape40(Canvas canvas, Shape2 shape)
	{
		new cic(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawRoundedRectangleShape(Canvas canvas, Shape2 shape)
	{
		new RoundedRectangleShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawDiamondShape(Canvas canvas, Shape2 shape)
	{
		new DiamondShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape41(Canvas canvas, Shape2 shape)
	{
		new gxl(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawArrowShape2(Canvas canvas, Shape2 shape)
	{
		new ArrowShape2(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape42(Canvas canvas, Shape2 shape)
	{
		new cwh(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawArcShape(Canvas canvas, Shape2 shape)
	{
		new ArcShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawCylinderGlyph(Canvas canvas, Shape2 shape)
	{
		new CylinderGlyph(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawDoubleBracketShape(Canvas canvas, Shape2 shape)
	{
		new DoubleBracketShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawHexTagShape(Canvas canvas, Shape2 shape)
	{
		new HexTagShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape43(Canvas canvas, Shape2 shape)
	{
		new fl(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape44(Canvas canvas, Shape2 shape)
	{
		new hri(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape45(Canvas canvas, Shape2 shape)
	{
		new ijr(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape46(Canvas canvas, Shape2 shape)
	{
		new jlv(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape47(Canvas canvas, Shape2 shape)
	{
		new bcq(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawArrowShapeGeometry3(Canvas canvas, Shape2 shape)
	{
		new ArrowShapeGeometry3(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawCalloutGeometry(Canvas canvas, Shape2 shape)
	{
		new CalloutGeometry(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawCornerShapePath(Canvas canvas, Shape2 shape)
	{
		new CornerShapePath(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawArrowGeometry(Canvas canvas, Shape2 shape)
	{
		new ArrowGeometry(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape48(Canvas canvas, Shape2 shape)
	{
		new ps(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape49(Canvas canvas, Shape2 shape)
	{
		new bce(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape50(Canvas canvas, Shape2 shape)
	{
		new fzr(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawArrowShape(Canvas canvas, Shape2 shape)
	{
		new ArrowShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape51(Canvas canvas, Shape2 shape)
	{
		new ddd(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape52(Canvas canvas, Shape2 shape)
	{
		new jdn(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape53(Canvas canvas, Shape2 shape)
	{
		new gae(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawShapeTextInset(Canvas canvas, Shape2 shape)
	{
		new ShapeTextInset(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape54(Canvas canvas, Shape2 shape)
	{
		new aib(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawFourPointStarShape(Canvas canvas, Shape2 shape)
	{
		new FourPointStarShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape55(Canvas canvas, Shape2 shape)
	{
		new bwy(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape56(Canvas canvas, Shape2 shape)
	{
		new igo(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawHeptagonShapeFactory(Canvas canvas, Shape2 shape)
	{
		new HeptagonShapeFactory(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape57(Canvas canvas, Shape2 shape)
	{
		new gru(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape58(Canvas canvas, Shape2 shape)
	{
		new ez(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape59(Canvas canvas, Shape2 shape)
	{
		new flo(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape60(Canvas canvas, Shape2 shape)
	{
		new dya(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape61(Canvas canvas, Shape2 shape)
	{
		new gyp(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawScallopedShape(Canvas canvas, Shape2 shape)
	{
		new ScallopedShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawCalloutShape2(Canvas canvas, Shape2 shape)
	{
		new CalloutShape2(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape62(Canvas canvas, Shape2 shape)
	{
		new gbk(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape63(Canvas canvas, Shape2 shape)
	{
		new agj(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawChamferShape(Canvas canvas, Shape2 shape)
	{
		new ChamferShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape64(Canvas canvas, Shape2 shape)
	{
		new hzs(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape65(Canvas canvas, Shape2 shape)
	{
		new jtm(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape66(Canvas canvas, Shape2 shape)
	{
		new qx(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawArrowShapeGeometry(Canvas canvas, Shape2 shape)
	{
		new ArrowShapeGeometry(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape67(Canvas canvas, Shape2 shape)
	{
		new zg(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape68(Canvas canvas, Shape2 shape)
	{
		new fer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawRibbonRenderer(Canvas canvas, Shape2 shape)
	{
		new RibbonRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape69(Canvas canvas, Shape2 shape)
	{
		new grh(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawCalloutShape(Canvas canvas, Shape2 shape)
	{
		new CalloutShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape70(Canvas canvas, Shape2 shape)
	{
		new doy(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawFramedShapeRenderer(Canvas canvas, Shape2 shape)
	{
		new FramedShapeRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape71(Canvas canvas, Shape2 shape)
	{
		new fee(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawGradientBarRenderer(Canvas canvas, Shape2 shape)
	{
		new GradientBarRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawBoxPlotRenderer(Canvas canvas, Shape2 shape)
	{
		new BoxPlotRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawReflectionEffect(Canvas canvas, Shape2 shape)
	{
		new ReflectionEffect(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawBevelBorderRenderer(Canvas canvas, Shape2 shape)
	{
		new BevelBorderRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape72(Canvas canvas, Shape2 shape)
	{
		new bwa(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape73(Canvas canvas, Shape2 shape)
	{
		new dlh(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPolygonShape(Canvas canvas, Shape2 shape)
	{
		new PolygonShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawSymbolShape(Canvas canvas, Shape2 shape)
	{
		new SymbolShape(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape74(Canvas canvas, Shape2 shape)
	{
		new bjc(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape75(Canvas canvas, Shape2 shape)
	{
		new can(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape76(Canvas canvas, Shape2 shape)
	{
		new czd(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape77(Canvas canvas, Shape2 shape)
	{
		new hon(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape78(Canvas canvas, Shape2 shape)
	{
		new jhu(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape79(Canvas canvas, Shape2 shape)
	{
		new jty(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawFlowchartBoundsHelper(Canvas canvas, Shape2 shape)
	{
		new FlowchartBoundsHelper(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawShapeBoundsHelper(Canvas canvas, Shape2 shape)
	{
		new ShapeBoundsHelper(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape80(Canvas canvas, Shape2 shape)
	{
		new jbe(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape81(Canvas canvas, Shape2 shape)
	{
		new jpw(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawArcPathRenderer(Canvas canvas, Shape2 shape)
	{
		new ArcPathRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	/// <summary>
	/// Uses the same renderer type, aib, as DrawPresetShape54.
	/// </summary>
	internal static void DrawPresetShape82(Canvas canvas, Shape2 shape)
	{
		new aib(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawArrowShape4(Canvas canvas, Shape2 shape)
	{
		new ArrowShape4(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawArrowTransform(Canvas canvas, Shape2 shape)
	{
		new ArrowTransform(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawArcShapeRenderer(Canvas canvas, Shape2 shape)
	{
		new ArcShapeRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawAstroLayer(Canvas canvas, Shape2 shape)
	{
		new AstroLayer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawShadowRenderer(Canvas canvas, Shape2 shape)
	{
		new ShadowRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawPresetShape83(Canvas canvas, Shape2 shape)
	{
		new ru(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawTextBoundsHelper(Canvas canvas, Shape2 shape)
	{
		new TextBoundsHelper(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	/// <summary>
	/// Draws a vertical scroll bar from three 17-unit buttons over a light fill: an up button with
	/// an arrow, a thumb positioned by GetPaddingLeft within GetPaddingTop to GetPaddingRight, and
	/// a down button with the arrow turned 180 degrees.
	/// </summary>
	internal static void DrawScrollTrack(Canvas canvas, Shape2 shape)
	{
		RectangleF rectangleF = shape.GetBounds();
		canvas.lpo(new SolidBrush(Color.FromArgb(240, 240, 240)), rectangleF);
		float range = shape.GetPaddingRight() - shape.GetPaddingTop();
		float position = shape.GetPaddingLeft() - shape.GetPaddingTop();
		float buttonSize = 17f;
		float arrowWidth = 9f;
		float arrowHeight = 5f;
		RectangleF upButton = new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, buttonSize);
		ItemPainter2.DrawButtonFace(canvas, upButton, false);
		ItemPainter2.DrawArrowGlyph(canvas, upButton, arrowWidth, arrowHeight, 0f);
		// The thumb travels over the height minus three button heights, so at the maximum its
		// bottom meets the down button. Height 200, range 10 and position 5 give Y + 17 + 149 ×
		// 0.5 = Y + 91.5; a zero range puts it right below the up button.
		float thumbTop = rectangleF.Y + buttonSize + (range == 0f ? 0f : (rectangleF.Height - 3f * buttonSize) * position / range);
		RectangleF thumb = new RectangleF(rectangleF.X, thumbTop, rectangleF.Width, buttonSize);
		ItemPainter2.DrawButtonFace(canvas, thumb, false);
		RectangleF downButton = new RectangleF(rectangleF.X, rectangleF.Bottom - buttonSize, rectangleF.Width, buttonSize);
		ItemPainter2.DrawButtonFace(canvas, downButton, false);
		ItemPainter2.DrawArrowGlyph(canvas, downButton, arrowWidth, arrowHeight, 180f);
	}

	/// <summary>
	/// Fills rect in light grey and draws two half-unit bevel lines per side from four greys;
	/// pressed puts the dark greys on the top and left, otherwise they go on the bottom and right.
	/// Every call in this file passes false.
	/// </summary>
	private static void DrawButtonFace(Canvas canvas, RectangleF rect, bool pressed)
	{
		float lineWidth = 0.5f;
		Color color = Color.FromArgb(105, 105, 105);
		Color color2 = Color.FromArgb(160, 160, 160);
		Color color3 = Color.FromArgb(227, 227, 227);
		Color color4 = Color.FromArgb(255, 255, 255);
		Brush brush = new SolidBrush(Color.FromArgb(240, 240, 240));
		canvas.lpo(brush, rect);
		if (pressed)
		{
			float y = rect.Top + rect.Height;
			canvas.lpo(new OutlinePen(color3, lineWidth), rect.Left + lineWidth, y, rect.Right - lineWidth, y);
			canvas.lpo(new OutlinePen(color, lineWidth), rect.Left, rect.Top, rect.Left, y);
			canvas.lpo(new OutlinePen(color2, lineWidth), rect.Left + lineWidth, rect.Top, rect.Left + lineWidth, y - lineWidth);
			canvas.lpo(new OutlinePen(color, lineWidth), rect.Left, rect.Top, rect.Right - lineWidth, rect.Top);
			canvas.lpo(new OutlinePen(color2, lineWidth), rect.Left + lineWidth, rect.Top + lineWidth, rect.Right - lineWidth, rect.Top + lineWidth);
			canvas.lpo(new OutlinePen(color3, lineWidth), rect.Right - lineWidth, rect.Top + lineWidth, rect.Right - lineWidth, rect.Y + rect.Height);
			return;
		}
		float y2 = rect.Top + rect.Height;
		canvas.lpo(new OutlinePen(color, lineWidth), rect.Left, y2, rect.Right - lineWidth, y2);
		canvas.lpo(new OutlinePen(color2, lineWidth), rect.Left + lineWidth, y2 - lineWidth, rect.Right - 2f * lineWidth, y2 - lineWidth);
		canvas.lpo(new OutlinePen(color3, lineWidth), rect.Left, rect.Top, rect.Left, y2 - lineWidth);
		canvas.lpo(new OutlinePen(color4, lineWidth), rect.Left + lineWidth, rect.Top, rect.Left + lineWidth, y2 - 2f * lineWidth);
		canvas.lpo(new OutlinePen(color3, lineWidth), rect.Left, rect.Top, rect.Right - lineWidth, rect.Top);
		canvas.lpo(new OutlinePen(color4, lineWidth), rect.Left + lineWidth, rect.Top + lineWidth, rect.Right - 2f * lineWidth, rect.Top + lineWidth);
		canvas.lpo(new OutlinePen(color, lineWidth), rect.Right - lineWidth, rect.Top, rect.Right - lineWidth, rect.Y + rect.Height);
		canvas.lpo(new OutlinePen(color2, lineWidth), rect.Right - 2f * lineWidth, rect.Top + lineWidth, rect.Right - 2f * lineWidth, rect.Y + rect.Height - lineWidth);
	}

	/// <summary>
	/// Builds a filled triangle with its apex centred at the top and its base arrowHeight lower,
	/// the pair vertically centred in rect, and draws it under a rotation about rect's centre
	/// inside a saved state. With rect 17 high and height 5 the apex is 6 down and the base 11
	/// down; rotation 180 turns it upside down in place.
	/// </summary>
	private static void DrawArrowGlyph(Canvas canvas, RectangleF rect, float arrowWidth, float arrowHeight, float rotation)
	{
		PointF point = default(PointF);
		point.X = rect.X + rect.Width / 2f;
		point.Y = rect.Y + (rect.Height - arrowHeight) / 2f;
		PointF pointF = default(PointF);
		pointF.X = point.X - arrowWidth / 2f;
		pointF.Y = point.Y + arrowHeight;
		PointF pointF2 = default(PointF);
		pointF2.X = point.X + arrowWidth / 2f;
		pointF2.Y = point.Y + arrowHeight;
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.StartFigure();
		graphicsPath.AddLine(point, pointF);
		graphicsPath.AddLine(pointF, pointF2);
		graphicsPath.CloseFigure();
		PointF center = new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
		GraphicsState graphicsState = canvas.lpx();
		Matrix matrix = new Matrix();
		matrix.RotateAt(rotation, center);
		canvas.lpn(matrix);
		canvas.lpn(Brushes.Black, graphicsPath);
		canvas.lpn(graphicsState);
	}

	/// <summary>
	/// The object initializer sets ScallopCount to 6 before Draw runs; DrawScallopShape9 differs
	/// only in passing 9.
	/// </summary>
	internal static void DrawScallopShape6(Canvas canvas, Shape2 shape)
	{
		new ScallopShape(canvas, shape.GetLeft(), shape.GetTop(), shape)
		{
			ScallopCount = 6
		}.Draw();
	}

	internal static void DrawScallopShape9(Canvas canvas, Shape2 shape)
	{
		new ScallopShape(canvas, shape.GetLeft(), shape.GetTop(), shape)
		{
			ScallopCount = 9
		}.Draw();
	}

	internal static void DrawPresetShape84(Canvas canvas, Shape2 shape)
	{
		new etn(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	internal static void DrawShapeRenderer(Canvas canvas, Shape2 shape)
	{
		new ShapeRenderer(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	/// <summary>
	/// Returns the placed outline points of a cell shape: a switch on GetShapeType picks a point
	/// builder, given the rectangle from albz, alcc, GetWidthPixels and albv and, for many kinds,
	/// EnsureGeometry; the points are then mapped through GetShapeTransform. A kind not listed
	/// returns an empty array, which is not transformed.
	/// </summary>
	internal static PointF[] GetShapeVertices(CellData shape)
	{
		PointF[] points = new PointF[0];
		RectangleF rect = new RectangleF((float)shape.albz(), (float)shape.alcc(), (float)shape.GetWidthPixels(), (float)shape.albv());
		// Several kinds share one builder, as the grouped case labels show; a kind can sit in only
		// one group, since C# rejects duplicate case labels.
		switch (shape.GetShapeType())
		{
		case (ShapeKind2)1:
		case (ShapeKind2)2:
		case (ShapeKind2)4:
		case (ShapeKind2)21:
		case (ShapeKind2)60:
		case (ShapeKind2)65:
		case (ShapeKind2)75:
		case (ShapeKind2)76:
		case (ShapeKind2)81:
		case (ShapeKind2)83:
		case (ShapeKind2)92:
		case (ShapeKind2)109:
		case (ShapeKind2)110:
		case (ShapeKind2)112:
		case (ShapeKind2)113:
		case (ShapeKind2)126:
		case (ShapeKind2)131:
		case (ShapeKind2)134:
		case (ShapeKind2)135:
		case (ShapeKind2)176:
		case (ShapeKind2)183:
		case (ShapeKind2)185:
		case (ShapeKind2)186:
		case (ShapeKind2)187:
		case (ShapeKind2)202:
		case (ShapeKind2)2056:
		case (ShapeKind2)2106:
			points = ShapePainter2.GetDiamondPoints(rect);
			break;
		case (ShapeKind2)11:
		case (ShapeKind2)41:
		case (ShapeKind2)42:
		case (ShapeKind2)43:
		case (ShapeKind2)44:
		case (ShapeKind2)45:
		case (ShapeKind2)46:
		case (ShapeKind2)47:
		case (ShapeKind2)48:
		case (ShapeKind2)49:
		case (ShapeKind2)178:
		case (ShapeKind2)179:
		case (ShapeKind2)180:
		case (ShapeKind2)2057:
		case (ShapeKind2)2058:
		case (ShapeKind2)2059:
		case (ShapeKind2)2060:
		case (ShapeKind2)2061:
		case (ShapeKind2)2062:
		case (ShapeKind2)2064:
		case (ShapeKind2)2070:
			points = gmc.bgfn(rect);
			break;
		case (ShapeKind2)3:
		case (ShapeKind2)23:
		case (ShapeKind2)57:
		case (ShapeKind2)96:
		case (ShapeKind2)123:
		case (ShapeKind2)124:
			points = EllipseShape.GetOctagonVertices(rect);
			break;
		case (ShapeKind2)5:
		case (ShapeKind2)138:
			points = ArrowShapeFactory.GetArrowPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)6:
			points = jmo.bxzw(rect);
			break;
		case (ShapeKind2)7:
		case (ShapeKind2)111:
			points = PresetShapeGeometry2.BuildHexagonPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)8:
			points = CornerShape.ComputeCornerPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)56:
			points = ben.yqp(rect);
			break;
		case (ShapeKind2)9:
			points = dqx.apfb(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)10:
			points = RoundedRectangleGeometry.ComputeVertices(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)22:
			points = RoundedRectShape.CreateArrowPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)16:
			points = BevelShape.ComputeBevelPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)84:
			points = RoundedFrameRenderer.BuildArrowPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)95:
			points = ArcGeometry.GetArcPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)74:
			points = HeartPainter.GetArrowPoints(rect);
			break;
		case (ShapeKind2)73:
			points = ckx.afym(rect);
			break;
		case (ShapeKind2)184:
			points = ShapeTextInset.GetAnchorPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)19:
			points = gog.bgri(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)85:
		case (ShapeKind2)87:
			points = ArrowShape4.GetArrowPoints(rect);
			break;
		case (ShapeKind2)86:
		case (ShapeKind2)88:
			points = ArrowTransform.GetArrowPoints(rect);
			break;
		case (ShapeKind2)13:
		case (ShapeKind2)93:
			points = ShapePainter.GetConnectionPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)66:
			points = PresetShapeRenderer.BuildPointerPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)68:
			points = PresetShapeGeometry.GetCalloutPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)67:
			points = ShapeRenderer2.BuildPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)69:
			points = deh.alth(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)70:
			points = uc.pfp(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)182:
			points = ArrowShapeGeometry3.bojm(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)91:
			points = CalloutGeometry.ComputeTailPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)101:
			points = CornerShapePath.ComputeVertices(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)89:
			points = ArrowGeometry.GetFramePoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)90:
			points = ps.nwc(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)102:
			points = bce.xxd(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)103:
			points = ArcPathRenderer.ComputeBubblePoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)104:
			points = jbe.bvbs(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)94:
		case (ShapeKind2)105:
			points = jpw.byrf(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)15:
			points = ArrowShape.GetDiamondPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)55:
			points = ddd.alki(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)78:
			points = jdn.bvpg(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)80:
			points = gae.bdjs(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)77:
			points = qx.okg(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)79:
			points = ArrowShapeGeometry.CreateDiamondPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)99:
			points = ArcShapeRenderer.ComputeArcPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)114:
			points = gbk.bdnv(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)122:
			points = CylinderShape.GetDiamondPoints(rect);
			break;
		case (ShapeKind2)125:
			points = RoundedRectangleShape.CreateEdgePoints(rect);
			break;
		case (ShapeKind2)127:
		case (ShapeKind2)128:
			points = gxl.bhxu(rect);
			break;
		case (ShapeKind2)130:
			points = ArrowShape2.GetArrowPoints(rect);
			break;
		case (ShapeKind2)132:
			points = CylinderGlyph.ComputeArrowPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)133:
			points = DoubleBracketShape.ComputePoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)71:
			points = fl.kyt(rect);
			break;
		case (ShapeKind2)72:
			points = hri.bnly(rect);
			break;
		case (ShapeKind2)12:
			points = bwy.adny(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)58:
			points = gru.bhlp(rect);
			break;
		case (ShapeKind2)59:
			points = dya.aqbo(rect);
			break;
		case (ShapeKind2)54:
		case (ShapeKind2)108:
			points = czd.ajwm(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)53:
		case (ShapeKind2)107:
			points = hon.ComputeArrowPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)97:
			points = bjc.zsa(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)98:
			points = can.aela(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)64:
			points = jhu.bwjm(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)188:
			points = jty.cacy(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)61:
		case (ShapeKind2)62:
			points = cul.aiei(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)63:
			points = SparkleShape.ComputeStarPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)106:
			points = SymbolShape.BuildVertices(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)2049:
			points = HeptagonPathShape.GetHeptagonPoints(rect);
			break;
		case (ShapeKind2)2050:
			points = frr.bbel(rect);
			break;
		case (ShapeKind2)2051:
			points = hfy.bkdz(rect);
			break;
		case (ShapeKind2)2069:
			points = ArcShape2.ComputeArcEndpoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)2063:
			points = OctagonShape.GetOctagonPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)2066:
			points = dmv.aodo(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)2067:
			points = ill.bsgy(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)2068:
			points = coj.agpw(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)2071:
			points = ayo.wuy(rect);
			break;
		case (ShapeKind2)2072:
			points = cne.agkx(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)2073:
			points = edn.arky(rect);
			break;
		case (ShapeKind2)2074:
		case (ShapeKind2)2075:
			points = IconPainter.CreateDiamondPoints(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)2076:
			points = jtm.caas(rect, shape.EnsureGeometry());
			break;
		case (ShapeKind2)2052:
			points = igo.bqxs(rect);
			break;
		case (ShapeKind2)2053:
			points = HeptagonShapeFactory.GetHeptagonPoints(rect);
			break;
		case (ShapeKind2)2054:
			points = ez.kwc(rect);
			break;
		case (ShapeKind2)2055:
			points = flo.azjk(rect);
			break;
		}
		if (points.Length != 0)
		{
			Matrix matrix = ItemPainter2.GetShapeTransform(shape, rect);
			matrix.TransformPoints(points);
		}
		return points;
	}

	/// <summary>
	/// Mirror and rotation about rect's centre for a cell shape: alcw mirrors x and alcx mirrors y,
	/// and the rotation from GetRotation is negated when exactly one of them is set. Unlike
	/// CreateTransform there is no quarter-turn shift. With alcw set and centre x 40, x 10 maps to
	/// 70.
	/// </summary>
	private static Matrix GetShapeTransform(CellData shape, RectangleF rect)
	{
		float centerX = rect.X + rect.Width / 2f;
		float centerY = rect.Y + rect.Height / 2f;
		Matrix matrix = new Matrix(shape.alcw() ? -1f : 1f, 0f, 0f, shape.alcx() ? -1f : 1f, shape.alcw() ? ExportHelper.PassThroughFloat(centerX * 2f) : 0f, shape.alcx() ? ExportHelper.PassThroughFloat(centerY * 2f) : 0f);
		matrix.RotateAt((shape.alcw() ^ shape.alcx()) ? (-(float)shape.GetRotation()) : ((float)shape.GetRotation()), new PointF(centerX, centerY));
		return matrix;
	}

	internal static void DrawPresetShape85(Canvas canvas, Shape2 shape)
	{
		new bky(canvas, shape.GetLeft(), shape.GetTop(), shape).Draw();
	}

	/// <summary>
	/// Draws a panel with a title strip: a background fill, the outline rectangle, a header strip
	/// at most 17 units tall shifted one unit up and left, and the caption inside the strip. The
	/// skip rule of DrawNodeShape applies, and the canvas state is saved first and restored last.
	/// </summary>
	internal static void DrawHeaderBar(Canvas canvas, Shape2 shape)
	{
		if (shape.model.GetWrapFlag() || shape.GetBounds().Width == 0f || shape.GetBounds().Height == 0f)
		{
			return;
		}
		GraphicsState graphicsState = canvas.lpx();
		Color backColor = Color.FromArgb(240, 240, 240);
		Color headerColor = Color.FromArgb(191, 205, 219);
		// The background stays light grey when xgp is 1 or the handler has no fill; otherwise the
		// handler's xgs() colour is used.
		if (shape.GetHandler().xgp != (FillKind2)1)
		{
			if (!shape.GetHandler().xgr())
			{
				backColor = shape.GetHandler().xgs();
			}
		}
		RectangleF rectangleF = shape.GetBounds();
		canvas.lpo(new SolidBrush(backColor), rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
		// The border is drawn with the outline's pen whatever bcjx() returns.
		OutlinePen pen = BrushTransforms.CreatePen(shape.GetOutline());
		canvas.lpr(pen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
		// A bar shorter than 17 gets a header as tall as the bar itself.
		float headerHeight = 17f;
		if (rectangleF.Height < headerHeight)
		{
			headerHeight = rectangleF.Height;
		}
		RectangleF rectF = new RectangleF(rectangleF.X - 1f, rectangleF.Y - 1f, rectangleF.Width, headerHeight);
		canvas.lpo(new SolidBrush(headerColor), rectF.X, rectF.Y, rectF.Width, rectF.Height);
		// The strip rectangle is passed to lpo between the save and the restore, so its effect is
		// limited to the caption drawing.
		canvas.lpo(rectF);
		BrushTransforms.DrawText(canvas, shape, rectF, shape.GetText(), shape.GetAlignment(), shape.GetFont(), shape.GetTextColor(), shape.GetStartArrow(), shape.GetEndArrow(), shape.GetFill());
		canvas.lpn(graphicsState);
	}
}
