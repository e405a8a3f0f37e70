/*
 * Builds the outline of a five-point arrow shape and draws its label inside it. CreateShapePath
 * takes the head length from the first shape adjustment and picks a right- or left-pointing
 * outline from rki. DrawLabel moves or narrows the label rectangle using line, autofit and
 * rotation settings, then hands it to CanvasPainter.
 */
using System;
using System.Linq;
using Aspose.Cells.GridDesktop;
using System.Drawing;
using System.Drawing.Drawing2D;

#region ArrowShape3

internal sealed class ArrowShape3 : ShapeBase2
{
	internal override GraphicsPath CreateShapePath(RectangleF rectangle)
	{
		PointF[] array;
		float x = rectangle.X;
		float y = rectangle.Y;
		float width = rectangle.Width;
		float height = rectangle.Height;
		float num = 0f;
		// The adjustment divided by 21600 is the shaft's share of the width, and num is the head
		// length that remains. Example: width 100 and adjustment 16200 give 100 - 75 = 25. With no
		// adjustment, the default fraction gives about 26.4.
		if (this.birh.rkv.amgj.Count > 0)
		{
			num = width - width * (Convert.ToSingle(((ShapeAdjustment)this.birh.rkv.amgj[0]).aygm()) / 21600f);
		}
		else
		{
			num = width - width * 0.73583335f;
		}
		GraphicsPath path = new GraphicsPath();
		array = new PointF[5];
		// An rki value other than 1 to 4 returns an empty path. Cases 3 and 4 mirror cases 1 and 2
		// so the tip sits on the left edge, and the last line back to the first point closes that
		// outline.
		switch (this.birh.rki)
		{
			case 1:
			case 2:
				array[0] = new PointF(x, y);
				array[1] = new PointF(x + width - num, y);
				array[2] = new PointF(x + width, y + height / 2f);
				array[3] = new PointF(x + width - num, y + height);
				array[4] = new PointF(x, y + height);
				path.AddPolygon(array);
				break;
			case 3:
			case 4:
				array[0] = new PointF(x + width, y);
				array[1] = new PointF(x + num, y);
				array[2] = new PointF(x, y + height / 2f);
				array[3] = new PointF(x + num, y + height);
				array[4] = new PointF(x + width, y + height);
				path.AddLine(array[0], array[1]);
				path.AddLine(array[1], array[2]);
				path.AddLine(array[2], array[3]);
				path.AddLine(array[3], array[4]);
				path.AddLine(array[4], array[0]);
				break;
		}
		return path;
	}

	internal override void DrawLabel()
	{
		this.bird.lpw();
		RectangleF rectangleF = this.birh.rlu();
		if (!this.birh.rlw().nzn())
		{
			// When nzn() is false, the rectangle shrinks on every side by half of nzt().
			rectangleF.Inflate(-(this.birh.rlw().nzt() / 2f), -(this.birh.rlw().nzt() / 2f));
		}
		float b = 0f;
		float height = CanvasPainter.DivideByFour(this.birh.rlx().Size);
		// For cmu/cmv the rectangle moves right by a quarter of the rlx() size, and for cmy/cmx it
		// loses that much width. In each case this happens only when the matching rll() value is
		// zero.
		if (this.birh.rlz() == AutoFitMode.cmu || this.birh.rlz() == AutoFitMode.cmv)
		{
			if (this.birh.rll().boag() == 0)
			{
				rectangleF.X += height;
			}
			rectangleF.X += b;
		}
		else if (this.birh.rlz() == AutoFitMode.cmy || this.birh.rlz() == AutoFitMode.cmx)
		{
			if (this.birh.rll().boai() == 0)
			{
				rectangleF.Width -= height;
			}
			rectangleF.Width -= b;
		}
		// A rotation of 270 moves the rectangle down by a fixed 11 units.
		if (this.birh.rls() == 270)
		{
			rectangleF.Y += 11f;
		}
		// Text equal to this pooled string is not drawn at all.
		if (this.birh.rmj().Equals(StringPool.Lookup(-187721542)))
		{
			return;
		}
		CanvasPainter.DrawLabel(this.bird, this.birh, rectangleF, this.birh.rmj(), this.birh.rmc(), this.birh.rlx(), this.birh.rly(), this.birh.rlz(), this.birh.rma());
	}
}

#endregion
