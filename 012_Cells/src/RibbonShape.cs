/*
 * Builds a closed, wavy ribbon outline as a GraphicsPath: two wavy horizontal edges of two cubic
 * Beziers each, closed into one figure. The box comes from the Shape values rlq, rlr, rlo and rlp.
 * Up to two adjustment values on a 21600-unit grid set how high the waves are and how far the top
 * and bottom edges are shifted sideways against each other. Comparing rmu with rmt decides which
 * way each edge is drawn.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class RibbonShape : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float x = Shape.rlq();
		float y = Shape.rlr();
		float width = Shape.rlo();
		float height = Shape.rlp();
		return BuildRibbonPath(x, y, width, height);
	}

	public GraphicsPath BuildRibbonPath(float x, float y, float width, float height)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		float num = 0f;
		float num2 = 0f;
		// num is the wave amplitude as a fraction of height, and num2 is the offset from the
		// centre value 10800 as a fraction of width. With one adjustment, aygn() returning 327
		// makes it the amplitude; any other value makes it the offset, paired with the default
		// amplitude 2880. With no adjustments or more than two, both defaults apply.
		switch (Shape.rkv.amgj.Count)
		{
		case 1:
			if (((ShapeAdjustment)Shape.rkv.amgj[0]).aygn() == 327)
			{
				num = System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm()) * height / 21600f;
				num2 = 0f * width / 21600f;
			}
			else
			{
				num = 2880f * height / 21600f;
				num2 = (System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm()) - 10800f) * width / 21600f;
			}
			break;
		case 2:
			num = System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm()) * height / 21600f;
			// Example: width 216 and a value of 12960 give num2 = (12960 - 10800) * 216 / 21600 =
			// 21.6.
			num2 = (System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[1]).aygm()) - 10800f) * width / 21600f;
			break;
		default:
			num = 2880f * height / 21600f;
			num2 = 0f * width / 21600f;
			break;
		}
		// num3 is the length of each wavy edge, and shift is where the other edge starts from x.
		// With width 216 and num2 = 21.6, num3 = 172.8 and shift = 43.2, so one edge spans x to
		// x+172.8 and the other spans x+43.2 to x+216.
		float num3 = width - 2f * System.Math.Abs(num2);
		float shift = 2f * System.Math.Abs(num2);
		if (Shape.rmu() == Shape.rmt())
		{
			// A positive offset puts the top edge at the left and the bottom edge at the right. A
			// negative offset swaps them, and both cases use the absolute value.
			if (num2 >= 0f)
			{
				// Control points at y - 2num and y + 4num around the baseline y + num make each
				// half-edge swing up and then down. The bottom edge uses mirrored offsets, so both
				// edges ripple in step.
				graphicsPath.AddBezier(x, y + num, x + num3 / 4f, y - 2f * num, x + num3 / 4f, y + 4f * num, x + num3 / 2f, y + num);
				graphicsPath.AddBezier(x + num3 / 2f, y + num, x + num3 / 2f + num3 / 4f, y - 2f * num, x + num3 / 2f + num3 / 4f, y + 4f * num, x + num3, y + num);
				// The bottom edge runs in the opposite direction to the top edge, so the path goes
				// round the outline. AddBezier joins each curve to the end of the previous one
				// with a straight line, which draws the side.
				graphicsPath.AddBezier(x + width, y + height - num, x + shift + 3f * num3 / 4f, y + height + 2f * num, x + shift + 3f * num3 / 4f, y + height - 4f * num, x + shift + num3 / 2f, y + height - num);
				graphicsPath.AddBezier(x + shift + num3 / 2f, y + height - num, x + shift + num3 / 4f, y + height + 2f * num, x + shift + num3 / 4f, y + height - 4f * num, x + shift, y + height - num);
			}
			else
			{
				graphicsPath.AddBezier(x + shift, y + num, x + shift + num3 / 4f, y - 2f * num, x + shift + num3 / 4f, y + 4f * num, x + shift + num3 / 2f, y + num);
				graphicsPath.AddBezier(x + shift + num3 / 2f, y + num, x + shift + num3 / 2f + num3 / 4f, y - 2f * num, x + shift + num3 / 2f + num3 / 4f, y + 4f * num, x + width, y + num);
				graphicsPath.AddBezier(x + num3, y + height - num, x + 3f * num3 / 4f, y + height + 2f * num, x + 3f * num3 / 4f, y + height - 4f * num, x + num3 / 2f, y + height - num);
				graphicsPath.AddBezier(x + num3 / 2f, y + height - num, x + num3 / 4f, y + height + 2f * num, x + num3 / 4f, y + height - 4f * num, x, y + height - num);
			}
		}
		else if (num2 >= 0f)
		{
			graphicsPath.AddBezier(x + width, y + num, x + shift + 3f * num3 / 4f, y - 2f * num, x + shift + 3f * num3 / 4f, y + 4f * num, x + shift + num3 / 2f, y + num);
			graphicsPath.AddBezier(x + shift + num3 / 2f, y + num, x + shift + num3 / 4f, y - 2f * num, x + shift + num3 / 4f, y + 4f * num, x + shift, y + num);
			graphicsPath.AddBezier(x, y + height - num, x + num3 / 4f, y + height + 2f * num, x + num3 / 4f, y + height - 4f * num, x + num3 / 2f, y + height - num);
			graphicsPath.AddBezier(x + num3 / 2f, y + height - num, x + 3f * num3 / 4f, y + height + 2f * num, x + 3f * num3 / 4f, y + height - 4f * num, x + num3, y + height - num);
		}
		else
		{
			graphicsPath.AddBezier(x + num3, y + num, x + 3f * num3 / 4f, y - 2f * num, x + 3f * num3 / 4f, y + 4f * num, x + num3 / 2f, y + num);
			graphicsPath.AddBezier(x + num3 / 2f, y + num, x + num3 / 4f, y - 2f * num, x + num3 / 4f, y + 4f * num, x, y + num);
			graphicsPath.AddBezier(x + shift, y + height - num, x + shift + num3 / 4f, y + height + 2f * num, x + shift + num3 / 4f, y + height - 4f * num, x + shift + num3 / 2f, y + height - num);
			graphicsPath.AddBezier(x + shift + num3 / 2f, y + height - num, x + shift + 3f * num3 / 4f, y + height + 2f * num, x + shift + 3f * num3 / 4f, y + height - 4f * num, x + width, y + height - num);
		}
		graphicsPath.CloseFigure();
		return graphicsPath;
	}
}
