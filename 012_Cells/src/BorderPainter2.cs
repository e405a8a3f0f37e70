/*
 * Draws a brace-like outline from arcs joined by two vertical lines at x + w/2, and fills it first
 * unless the fill reports arwz. Shape types 1 and 2 curl the ends out to x + w with the middle
 * point at x; types 3 and 4 mirror this. Shape adjustments set the arc height adj1 and the middle
 * position cornerSize. All drawing, including base.pdx, runs inside a saved graphics state that is
 * restored at the end.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Web;

internal sealed class BorderPainter2 : ShapeBase2
{
	internal override void PaintBorder()
	{
		float w;
		float h;
		float x = birf;
		float y = birg;
		float cornerSize;
		float adj1;
		GraphicsPath gp;
		GraphicsPath fillp;
		Brush fillb;
		int shptype;
		// rlu is read twice, once for the width and once for the height.
		RectangleF rct = RenderContext.rlu();
		w = rct.Width;
		rct = RenderContext.rlu();
		h = rct.Height;

		// The state is saved before anti-aliasing is switched on, so the restore at the end undoes
		// that change. The two calls must stay paired.
		var gs = Canvas3.lpx(); //  Save the current state

		Canvas3.lpn(SmoothingMode.AntiAlias, true);

		RectangleF rect = new RectangleF(birf, birg, w, h);
		fillb = CanvasPainter.CreateFillBrushForRect(RenderContext.rlv(), rect);
		OutlinePen mainPen = CanvasPainter.CreateOutlinePen(RenderContext.rlw());

		adj1 = 0;
		cornerSize = 0;

		// With two adjustments, the first sets adj1 and the second sets cornerSize. Each is scaled
		// as a fraction of 21600 of the height; for example, h = 100 with value 2160 gives 10.
		if (RenderContext.rkv.amgj.Count == 2)
		{
			adj1 = h * Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm()) / 21600;
			cornerSize = h * Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygm()) / 21600;
		}
		else if (RenderContext.rkv.amgj.Count == 1)
		{
			// With one adjustment, its aygn id decides which parameter it sets. The other
			// parameter keeps its default of h/10 or h/2.
			if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 0x147)
			{
				adj1 = h * Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm()) / 21600;
			}
			else
			{
				adj1 = h / 10;
			}
			if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 0x148)
			{
				cornerSize = h * Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm()) / 21600;
			}
			else
			{
				cornerSize = 3 * h / 6;
			}
		}
		else
		{
			// No adjustments, or more than two, fall back to the defaults. For example, h = 120
			// gives adj1 = 12 and cornerSize = 60.
			adj1 = h / 10;
			cornerSize = 3 * h / 6;
		}

		shptype = RenderContext.rki;

		// Shape types outside 1 to 4 draw nothing, but base.pdx and the state restore still run.
		switch (shptype)
		{
			case 1:
			case 2:
				if (!(RenderContext.rlv().arwz()))
				{
					gp = new GraphicsPath();

					// Each arc's bounding box is w wide and 2*adj1 tall, so each arc spans adj1
					// vertically. The path runs top arc, line down, two arcs meeting at
					// cornerSize, line down, bottom arc.
					gp.AddArc(x + w / 2, y, w, 2 * adj1, 270f, -90f);
					gp.AddLine(x + w / 2, y + adj1, x + w / 2, y + cornerSize - adj1);
					gp.AddArc(x - w / 2, y + cornerSize - 2 * adj1, w, 2 * adj1, 0f, 90f);
					gp.AddArc(x - w / 2, y + cornerSize, w, 2 * adj1, 270f, 90f);
					gp.AddLine(x + w / 2, y + cornerSize + adj1, x + w / 2, y + h - adj1);
					gp.AddArc(x + w / 2, y + h - 2 * adj1, w, 2 * adj1, 180f, -90f);
					gp.CloseFigure();

					// The path is disposed as soon as it has been filled.
					Canvas3.lpn(fillb, gp);
					gp.Dispose();
				}
				if (!(RenderContext.rlw().nzn()))
				{
					// The outline strokes the arcs and lines separately instead of the path, so
					// the closing segment that CloseFigure added to the fill is not drawn.
					Canvas3.lpn(mainPen, x + w / 2, y, w, 2 * adj1, 270f, -90f);
					Canvas3.lpn(mainPen, x - w / 2, y + cornerSize - 2 * adj1, w, 2 * adj1, 0f, 90f);
					Canvas3.lpn(mainPen, x - w / 2, y + cornerSize, w, 2 * adj1, 270f, 90f);
					Canvas3.lpn(mainPen, x + w / 2, y + h - 2 * adj1, w, 2 * adj1, 180f, -90f);
					//Inner line.
					Canvas3.lpo(mainPen, x + w / 2, y + adj1, x + w / 2, y + cornerSize - adj1);
					Canvas3.lpo(mainPen, x + w / 2, y + cornerSize + adj1, x + w / 2, y + h - adj1);
				}
				break;

			case 3:
			case 4:
				if (!(RenderContext.rlv().arwz()))
				{
					fillp = new GraphicsPath();
					fillp.AddArc(x - w / 2, y, w, 2 * adj1, 270f, 90f);
					fillp.AddLine(x + w / 2, y + adj1, x + w / 2, y + cornerSize - adj1);
					fillp.AddArc(x + w / 2, y + cornerSize - 2 * adj1, w, 2 * adj1, 180f, -90f);
					fillp.AddArc(x + w / 2, y + cornerSize, w, 2 * adj1, 270f, -90f);
					fillp.AddLine(x + w / 2, y + cornerSize + adj1, x + w / 2, y + h - adj1);
					fillp.AddArc(x - w / 2, y + h - 2 * adj1, w, 2 * adj1, 0f, 90f);
					fillp.CloseFigure();

					Canvas3.lpn(fillb, fillp);
					fillp.Dispose();
				}
				if (!(RenderContext.rlw().nzn()))
				{
					Canvas3.lpn(mainPen, x - w / 2, y, w, 2 * adj1, 270f, 90f);
					Canvas3.lpn(mainPen, x + w / 2, y + cornerSize - 2 * adj1, w, 2 * adj1, 180f, -90f);
					Canvas3.lpn(mainPen, x + w / 2, y + cornerSize, w, 2 * adj1, 270f, -90f);
					Canvas3.lpn(mainPen, x - w / 2, y + h - 2 * adj1, w, 2 * adj1, 0f, 90f);

					//Inner line.
					Canvas3.lpo(mainPen, x + w / 2, y + adj1, x + w / 2, y + cornerSize - adj1);
					Canvas3.lpo(mainPen, x + w / 2, y + cornerSize + adj1, x + w / 2, y + h - adj1);
				}
				break;
		}

		// base.pdx runs before the restore, so it still sees the anti-aliased state.
		base.pdx();

		Canvas3.lpn(gs); //  Restore to original
	}
}
