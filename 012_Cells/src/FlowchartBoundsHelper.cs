/*
 * Draws the shape at currentX and currentY, with width and height taken from ShapeSettings.bfmi(),
 * stroking each path that abvq returns with antialiasing on and then drawing the base content.
 * When abvq returns no paths, nothing is drawn, including the base content.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
#pragma warning disable CS0626

internal sealed partial class FlowchartBoundsHelper : ShapeBase3
{
	internal override void Draw()
	{
		float x = currentX;
		float y = currentY;
		RectangleF bounds = ShapeSettings.bfmi();
		float width = bounds.Width;
		bounds = ShapeSettings.bfmi();
		float height = bounds.Height;
		RectangleF dest = new RectangleF(x, y, width, height);
		GraphicsPath[] array = abvq(ShapeSettings, dest);
		int count = array.Length;
		if (count > 0)
		{
			// The GraphicsState taken here is handed back to lpn after the content has been drawn.
			GraphicsState graphicsState = GraphicsCanvas.lpx();
			GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(dest);
			BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), graphicsPath);
			OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.bfmk());
			for (int index = 0; index < count; index++)
			{
				// Each path is stroked only while bfmk().bcjx() is false. The check does not
				// depend on the index, so either every path is stroked or none is.
				if (!ShapeSettings.bfmk().bcjx())
				{
					GraphicsCanvas.lpn(pen, array[index]);
				}
			}
			base.DrawContent();
			GraphicsCanvas.lpn(graphicsState);
			graphicsPath.Dispose();
		}
	}
}
