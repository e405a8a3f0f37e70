/// <summary>
/// Draws, in the box at currentX and currentY sized by bfma and bfmb, two narrow bars followed by a
/// seven-point arrow whose shaft and head follow two adjustment ratios. The parts are filled unless
/// bfmj().xgr() is true and outlined unless bfmk().bcjx() is true. The paths, brush and pen are
/// then disposed before DrawContent runs.
/// </summary>
internal sealed class RibbonRenderer : ShapeBase3
{
	internal override void Draw()
	{
		float num = currentX;
		float num2 = currentY;
		float num3 = ShapeSettings.bfma();
		float num4 = ShapeSettings.bfmb();
		float num5 = 0f;
		float num6 = 0f;
		float num7 = System.Math.Min(num3, num4);
		System.Drawing.RectangleF rect = new System.Drawing.RectangleF(num, num2, num3, num4);
		System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
		graphicsPath.AddRectangle(rect);
		System.Drawing.Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), graphicsPath);
		OutlinePen fillEntry = BrushTransforms.CreatePen(ShapeSettings.bfmk());
		// With no adjustment list, or fewer than two values in it, both ratios default to one
		// half, the same as values of 50000. A single value is therefore ignored.
		if (ShapeSettings.bfno() != null)
		{
			if (ShapeSettings.bfno().avsr.Count > 1)
			{
				num5 = num4 / 2f * (System.Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000f);
				num6 = num7 * System.Convert.ToSingle(ShapeSettings.bfno().avsr[1]) / 100000f;
			}
			else
			{
				num5 = num4 / 2f * 0.5f;
				num6 = num7 * 0.5f;
			}
		}
		else
		{
			num5 = num4 / 2f * 0.5f;
			num6 = num7 * 0.5f;
		}
		// For a 200 by 100 box with both values at 50000, the smaller side is 100, num5 is 25 and
		// num6 is 50. The head then starts at x+150, the shaft spans y+25 to y+75, and num10 is
		// 50.
		float num8 = num3 - num6;
		float num9 = num4 / 2f - num5;
		float num10 = num4 - 2f * num9;
		// A first ratio of zero or less makes num10 zero or negative, so it is forced to 1 to keep
		// the bars at a positive height.
		if (num10 <= 0f)
		{
			num10 = 1f;
		}
		float num11 = 0.03333f * num7;
		float num12 = 0.06065f * num7;
		System.Drawing.RectangleF[] array = new System.Drawing.RectangleF[2];
		array[0] = new System.Drawing.RectangleF(num, num2 + num9, num11, num10);
		array[1] = new System.Drawing.RectangleF(num + 0.06444f * num7, num2 + num9, num12, num10);
		System.Drawing.PointF[] points = new System.Drawing.PointF[7];
		System.Drawing.Drawing2D.GraphicsPath graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath();
		points[0] = new System.Drawing.PointF(num + 0.15777f * num7, num2 + num9);
		points[1] = new System.Drawing.PointF(num + num8, num2 + num9);
		points[2] = new System.Drawing.PointF(num + num8, num2);
		points[3] = new System.Drawing.PointF(num + num3, num2 + num4 / 2f);
		points[4] = new System.Drawing.PointF(num + num8, num2 + num4);
		points[5] = new System.Drawing.PointF(num + num8, num2 + num4 - num9);
		points[6] = new System.Drawing.PointF(num + 0.15777f * num7, num2 + num4 - num9);
		graphicsPath2.AddPolygon(points);
		if (!ShapeSettings.bfmj().xgr())
		{
			GraphicsCanvas.lpo(brush, array[0]);
			GraphicsCanvas.lpo(brush, array[1]);
			GraphicsCanvas.lpn(brush, graphicsPath2);
		}
		if (!ShapeSettings.bfmk().bcjx())
		{
			GraphicsCanvas.lpn(fillEntry, array);
			GraphicsCanvas.lpn(fillEntry, graphicsPath2);
		}
		graphicsPath.Dispose();
		graphicsPath2.Dispose();
		if (brush != null)
		{
			brush.Dispose();
		}
		fillEntry.Dispose();
		base.DrawContent();
	}
}
