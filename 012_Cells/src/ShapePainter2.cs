/*
 * Paints a rectangular shape with text. Draw first paints shadow, border, fill and outline, then
 * works out whether to mirror the text horizontally by XOR-ing the shape's flip flags with those
 * of every enclosing frame. GetTextBounds shrinks a rectangle by padding and auto-fit rules around
 * one measured character. CreatePath and GetDiamondPoints supply rectangle and diamond geometry.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security;

internal sealed class ShapePainter2 : ShapeBase3
{
	private void DrawBackground(Canvas canvas, Shape2 shape)
	{
		RectangleF en;
		ShapeElement element;
		OutlinePen pen;
		float inflate;

		// Fill is skipped when xgr() is true, and the stroke pass is skipped when bcjx() is true.
		bool hasFill = !shape.GetHandler().xgr();
		bool hasOutline = !shape.GetOutline().bcjx();
		element = shape.model.akzd();
		if (element != null)
		{
			// The margin is scaled by msv() / 72 and enlarges the shadow around the shape's
			// center: a margin of 9 with msv() of 96 adds 12 and moves the origin back by 6.
			if (element.LeftMargin() > 0)
			{
				inflate = (float)(UnitConverter3.msv() * element.LeftMargin() / 72d);

				DrawShadow( canvas, originX - inflate / 2, originY - inflate / 2, shape.GetWidth() + inflate, shape.GetHeight() + inflate, hasFill, hasOutline );

				DrawOutline( canvas, originX, originY, shape.GetWidth(), shape.GetHeight() );
			}
			else
			{
				DrawShadow(canvas, originX, originY, shape.GetWidth(), shape.GetHeight(), hasFill, hasOutline);
				DrawOutline(canvas, originX, originY, shape.GetWidth(), shape.GetHeight());
			}
		}
		else
		{
			DrawShadow(canvas, originX, originY, shape.GetWidth(), shape.GetHeight(), hasFill, hasOutline);
			DrawOutline(canvas, originX, originY, shape.GetWidth(), shape.GetHeight());
		}

		if (hasFill)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddRectangle(shape.GetBounds());

				using (Brush brush = BrushTransforms.CreateDefaultPathBrush( shape.GetHandler(), path))
				{
					canvas.lpo(brush, shape.GetBounds());
				}
			}
		}

		if (hasOutline)
		{
			// The two saved values are zeroed while the pen is created and used, then written back
			// afterwards.
			ArrowHeadType startArrow = shape.GetOutline().bckg();
			ArrowHeadType endArrow = shape.GetOutline().bckj();
			
			shape.GetOutline().bcjx(0);
			shape.GetOutline().bcjy(0);

			pen = BrushTransforms.CreatePen(shape.GetOutline());

			// Outlines of width 1 or less on shapes that are neither axis-swapped nor hovered can
			// get extra dim-gray lines along the top and left edges, inset by the outline width,
			// when needsRedraw is set.
			if (shape.GetOutline().bckf() <= 1 && !shape.swapAxes && !shape.isHovered)
			{
				canvas.lpr(pen, shape.GetLeft(), shape.GetTop(), shape.GetWidth(), shape.GetHeight());
				if (shape.needsRedraw)
				{
					pen = new OutlinePen(Color.FromArgb(255,105,105,105));
					en = shape.GetRenderBounds();

					canvas.lpo(pen, 
						en.X + shape.GetOutline().bckf(), 
						en.Y + shape.GetOutline().bckf(), 
						en.X + shape.GetWidth() - shape.GetOutline().bckf(), 
						en.Y + shape.GetOutline().bckf());

					canvas.lpo(pen,
						en.X + shape.GetOutline().bckf(),
						en.Y + shape.GetOutline().bckf(),
						en.X + shape.GetOutline().bckf(),
						en.Y + shape.GetHeight() - shape.GetOutline().bckf());
				}
			}
			else
			{
				canvas.lpr(pen, shape.GetLeft(), shape.GetTop(), shape.GetWidth(), shape.GetHeight());
			}

			shape.GetOutline().bcjx(startArrow);
			shape.GetOutline().bcjy(endArrow);
		}
	}

	internal override void Draw()
	{
		RectangleF inz = default(RectangleF);

		this.DrawBackground(this.bsse, this.bssi);
		
		bool flippedV = false;
		bool flippedH = false;
		GraphicsState graphicsState = null;

		Frame2 frame = null;
		// With no fill and isEnabled set, the state is saved and text antialiasing is turned on.
		if ( bssi.GetHandler().xgr() )
		{
			if ( bssi.isEnabled )
			{
				graphicsState = this.bsse.lpx();
				bsse.lpn( TextRenderingHint.AntiAlias, false);
			}
		}

		RectangleF bounds = bssi.GetBounds();

		inz = bounds;
		RectangleF textRect = new RectangleF(inz.Location, inz.Size);

		// Single-character text is placed by GetRenderBounds instead of GetBounds.
		if ( bssi.GetText().Length == 1 )
		{
			inz = bssi.GetRenderBounds();
			textRect = new RectangleF(inz.Location, inz.Size);
		}

		flippedV = this.bssi.GetIsFlippedV();
		flippedH = this.bssi.GetIsFlippedH();
		
		// Except on the first pass, each enclosing Frame2 toggles the flags, so two flipping
		// frames cancel out.
		if ( ! bssi.isFirstPass )
		{
			frame = bssi.model.akzq() as Frame2;
			
			while ( frame != null )
			{
				flippedV = flippedV ^ frame.alcw();
				flippedH = flippedH ^ frame.alcx();
				frame = frame.akzq() as Frame2;
			}
		}
 
		float centerX = textRect.X + textRect.Width / 2;

		// Codes 2 and 4 mirror about centerX: the matrix maps x to 2 * centerX - x, so a point 10
		// left of center lands 10 right of it.
		int corner = BrushTransforms.GetCombinationCode(flippedV, flippedH);
		if (corner == 2 || corner == 4)
		{
			// A state saved earlier is reused, so one restore undoes both changes.
			if (graphicsState == null)
			{
				graphicsState = this.bsse.lpx();
			}
			this.bsse.lpn( new Matrix( -1, 0, 0, 1, centerX * 2, 0));
		}
		
		this.DrawText(textRect);
		
		// The graphics state is restored whenever it was saved, so save and
		// restore stay paired.
		if ( graphicsState != null )
		{
			bsse.lpn(graphicsState);
		}
	}
	
	/// <summary>
	/// The caller owns the returned path and disposes it.
	/// </summary>
	internal override GraphicsPath CreatePath(RectangleF inz)
	{
		GraphicsPath path = new GraphicsPath();

		path.AddRectangle(inz);

		return path;
	}

	internal override RectangleF GetTextBounds(RectangleF bit)
	{
		//Sort rect by text area
		string text = string.Empty;

		// Only one character is measured: the first one that differs from the pooled string. Empty
		// text, or text with no such character, falls back to a pooled default.
		if ( bssi.GetText() == null || string.Empty == bssi.GetText() )
		{
			text = StringPool.Lookup(-187874514);
		}
		else
		{
			bool found = false;
			for ( int c = 0, count = bssi.GetText().Length; c < count; c ++ )
			{
				char chara = bssi.GetText()[c];
				text = chara.ToString();
				if ( text != StringPool.Lookup(-187721542))
				{
					found = true;
					break;
				}
			}
			if ( !found )
			{
				text = StringPool.Lookup(-187874514);
			}
		}

		//Measure string size
		SizeF textSize = ExportHelper.MeasureTextSize( bsse, bssi.IsPaused(), text, bssi.GetFont());

		//Horizontal Part
		double hwidth = bit.Width - bssi.GetLayout().bxwj() - bssi.GetLayout().bxwl();
		// hwidth is the width minus the bxwj() and bxwl() padding. In mode 1, wider text is
		// centered at its own width: width 100 with text 120 moves X by -10 and sets the width to
		// 120.
		if ( (AutoFitMode)1 == bssi.GetStartArrow() )
		{
			if ( textSize.Width > hwidth )
			{
				bit.X = bit.X + bit.Width /2 - textSize.Width/2;
				bit.Width = textSize.Width;
			}
			else
			{
				bit.X += (float)bssi.GetLayout().bxwj();
				bit.Width -= (float)(bssi.GetLayout().bxwj() + bssi.GetLayout().bxwl());
			}
		}
		else
		{
			// Text that is too wide goes after the left padding if it fits there, and is otherwise
			// right-aligned if it is narrower than the rectangle. When it is wider still, the
			// rectangle is unchanged.
			if ( textSize.Width > hwidth )
			{
				if (bit.Width - bssi.GetLayout().bxwj() > textSize.Width)
				{
					bit.X += (float)bssi.GetLayout().bxwj();
					bit.Width = textSize.Width;
				}
				else if (bit.Width > textSize.Width)
				{
					bit.X += bit.Width - textSize.Width;
					bit.Width = textSize.Width;
				}
			}
			else
			{
				bit.X += (float)bssi.GetLayout().bxwj();
				bit.Width -= (float)(bssi.GetLayout().bxwj() + bssi.GetLayout().bxwl());
			}
		}

		//Vertical Part
		if ( bssi.GetFont().Height > bit.Height - bssi.GetLayout().bxwk() - bssi.GetLayout().bxwm())
		{
			// This branch runs when the font height exceeds the padded height. Mode 9 removes only
			// the top padding, mode 0 shortens the height but keeps Y, and other modes apply both
			// paddings.
			if ( (AutoFitMode)9 == bssi.GetEndArrow() )
			{
				bit.Y += (float)bssi.GetLayout().bxwk();
				bit.Height = bit.Height - (float)bssi.GetLayout().bxwk();
			}
			else if ( (int)bssi.GetEndArrow() == 0 )
			{
				bit.Height = bit.Height - (float)bssi.GetLayout().bxwk();
			}
			else
			{
				bit.Y += (float)bssi.GetLayout().bxwk();
				bit.Height = bit.Height - (float)(bssi.GetLayout().bxwk() + bssi.GetLayout().bxwm());
			}
		}
		else
		{
			bit.Y += (float)bssi.GetLayout().bxwk();
			bit.Height = bit.Height - (float)(bssi.GetLayout().bxwk() + bssi.GetLayout().bxwm());
		}
		return bit;
	}

	/// <summary>
	/// Returns the top, left, bottom and right edge midpoints in that order: a 10 by 20 rectangle
	/// at the origin gives (5,0), (0,10), (5,20), (10,10).
	/// </summary>
	internal static PointF[] GetDiamondPoints(RectangleF inz)
	{
		float left = inz.X;
		float top = inz.Y;

		float centerX, centerY;
		
		float right = inz.X + inz.Width;
		float bottom = inz.Y + inz.Height;

		centerX = left + inz.Width / 2;
		centerY = top + inz.Height / 2;

		PointF topPoint = new PointF(centerX, top);
		PointF leftPoint = new PointF(left, centerY);
		PointF bottomPoint = new PointF(centerX, bottom);
		PointF rightPoint = new PointF(right, centerY);

		PointF[] points = new PointF[] { topPoint, leftPoint, bottomPoint, rightPoint};
		return points;
	}
}
