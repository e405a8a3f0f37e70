/*
 * Draws a closed wavy band from two Bézier curves, using the rectangle from RenderContext and its
 * shape adjustments. Each adjustment is scaled by 1/21600. One gives the wave amplitude as a share
 * of height; the other gives a horizontal shift as a share of width, taken from 10800 so that
 * 10800 means no shift.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class WavyBorderShape : ShapeBase2
{
	internal override GraphicsPath GetPath(RectangleF bounds)
	{
		float left = RenderContext.rlq();
		float top = RenderContext.rlr();
		float width = RenderContext.rlo();
		float height = RenderContext.rlp();
		return this.BuildPath(left, top, width, height);
	}

	private GraphicsPath BuildPath(float left, float top, float width, float height)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		checked
		{
			float amplitude;
			float shift;
			int adjustmentCount = RenderContext.rkv.amgj.Count;
			if (adjustmentCount == 2)
			{
				amplitude = Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm()) * height / 21600f;
				shift = (Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[1]).aygm()) - 10800f) * width / 21600f;
			}
			else if (adjustmentCount == 1)
			{
				// With one adjustment, aygn() decides whether it is the amplitude or the shift,
				// and the other takes its default.
				if (((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygn() == 327)
				{
					amplitude = Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm()) * height / 21600f;
					shift = 0f * width / 21600f;
				}
				else
				{
					// The default amplitude is 2880/21600 of height, for example 13.33 for a
					// height of 100.
					amplitude = 2880f * height / 21600f;
					shift = (Convert.ToSingle(((ShapeAdjustment)RenderContext.rkv.amgj[0]).aygm()) - 10800f) * width / 21600f;
				}
			}
			else
			{
				amplitude = 2880f * height / 21600f;
				shift = 0f * width / 21600f;
			}
			// The wave spans the width less twice the shift. For example, width 216 with a shift
			// adjustment of 12960 gives shift 21.6 and waveWidth 172.8.
			float waveWidth = width - 2f * Math.Abs(shift);
			// When rmu() differs from rmt(), the path is returned empty.
			if (RenderContext.rmu() == RenderContext.rmt())
			{
				// A non-negative shift puts the top wave flush left and the bottom wave flush
				// right, each 2|shift| short; a negative shift swaps the sides.
				if ((double)shift >= 0.0)
				{
					graphicsPath.AddBezier(left, top + amplitude, left + waveWidth / 2f, top - 2f * amplitude, left + waveWidth / 2f, top + 4f * amplitude, left + waveWidth, top + amplitude);
					graphicsPath.AddBezier(left + width, top + height - amplitude, left + 2f * Math.Abs(shift) + waveWidth / 2f, top + height + 2f * amplitude, left + 2f * Math.Abs(shift) + waveWidth / 2f, top + height - 4f * amplitude, left + 2f * Math.Abs(shift), top + height - amplitude);
					graphicsPath.CloseFigure();
				}
				else
				{
					graphicsPath.AddBezier(left + 2f * Math.Abs(shift), top + amplitude, left + 2f * Math.Abs(shift) + waveWidth / 2f, top - 2f * amplitude, left + 2f * Math.Abs(shift) + waveWidth / 2f, top + 4f * amplitude, left + width, top + amplitude);
					graphicsPath.AddBezier(left + waveWidth, top + height - amplitude, left + waveWidth / 2f, top + height + 2f * amplitude, left + waveWidth / 2f, top + height - 4f * amplitude, left, top + height - amplitude);
					graphicsPath.CloseFigure();
				}
			}
			return graphicsPath;
		}
	}
}
