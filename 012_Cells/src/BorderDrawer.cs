/*
 * Strokes every outline path from aqtl() with a pen built from ShapeSettings.bfmk(), then draws
 * the base content. The strokes and the content are drawn with anti-aliasing inside a saved
 * graphics state that is restored afterwards. A brush is also built over a rectangle whose origin
 * and size come from ShapeSettings. An empty path array returns before any state is saved.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BorderDrawer : ShapeBase3
{
	internal override void Draw()
	{
		GraphicsPath[] array = aqtl();
		int num = array.Length;
		if (num <= 0)
		{
			return;
		}
		GraphicsState gstate = GraphicsCanvas.lpx();
		GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
		float num2 = 0f;
		float num3 = 0f;

		// When bfkc is false the rectangle starts at the negated bflr() offset, so an offset of
		// (10, 4) puts it at (-10, -4); otherwise it starts at currentX and currentY.
		if (!ShapeSettings.bfkc)
		{
			num2 = 0f - ShapeSettings.bflr().X;
			num3 = 0f - ShapeSettings.bflr().Y;
		}
		else
		{
			num2 = currentX;
			num3 = currentY;
		}
		RectangleF rectF = new RectangleF(num2, num3, ShapeSettings.bfmi().Width, ShapeSettings.bfmi().Height);
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddRectangle(rectF);
		Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), graphicsPath);
		OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.bfmk());
		for (int i = 0; i < num; i++)
		{
			// The pen is applied only while bfmk().bcjx() is false; when it is true no path is
			// stroked, but DrawContent still runs.
			if (!ShapeSettings.bfmk().bcjx())
			{
				GraphicsCanvas.lpn(pen, array[i]);
			}
		}
		base.DrawContent();
		GraphicsCanvas.lpn(gstate);
		brush.Dispose();
		graphicsPath.Dispose();
	}
}
