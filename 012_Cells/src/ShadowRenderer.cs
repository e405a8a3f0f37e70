/*
 * Draws a shape's fill, outline and text on a GraphicsCanvas, after the constructor may mirror the
 * canvas according to shape kind. Draw gets a GraphicsState from lpx and hands it back to lpn once
 * the fills, strokes and text are done.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ShadowRenderer : ShapeBase3
{
	internal ShadowRenderer(Canvas canvas, float x, float y, Shape2 shape)
		: base(canvas, x, y, shape)
	{
		// Only kinds 2, 3 and 4 get a matrix, each mapping into the render bounds: 2 maps y to
		// H−y, 3 maps x to W−x and y to H−y, and 4 maps x to W−x. With H = 100, y = 20 becomes 80;
		// other kinds draw unmirrored.
		switch (ShapeSettings.ShapeKind)
		{
		case 2:
			GraphicsCanvas.lpw();
			GraphicsCanvas.lpn(new Matrix(1f, 0f, 0f, -1f, 0f, ShapeSettings.GetRenderBounds().Height));
			break;
		case 3:
			GraphicsCanvas.lpw();
			GraphicsCanvas.lpn(new Matrix(-1f, 0f, 0f, -1f, ShapeSettings.GetRenderBounds().Width, ShapeSettings.GetRenderBounds().Height));
			break;
		case 4:
			GraphicsCanvas.lpw();
			GraphicsCanvas.lpn(new Matrix(-1f, 0f, 0f, 1f, ShapeSettings.GetRenderBounds().Width, 0f));
			break;
		}
	}

	internal override void Draw()
	{
		GraphicsPath path = new GraphicsPath();
		path.AddRectangle(ShapeSettings.GetBounds());
		Brush color = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetHandler(), path);
		Brush edgeBrush = BrushTransforms.CreateFallbackBrush(ShapeSettings.GetHandler(), path);
		GraphicsState gState = GraphicsCanvas.lpx();
		GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
		OutlinePen drawingPen = BrushTransforms.CreatePen(ShapeSettings.GetOutline());
		RectangleF baseRect = ShapeSettings.GetBounds();
		if (!ShapeSettings.GetHandler().xgr())
		{
			GraphicsPath[] array = BrushTransforms.BuildArrowPaths(ShapeSettings, true);
			for (int i = 1; i < 4; i++)
			{
				GraphicsCanvas.lpn(color, array[i]);
			}
			GraphicsCanvas.lpn(edgeBrush, array[4]);
			GraphicsCanvas.lpn(edgeBrush, array[5]);
			baseRect = array[0].GetBounds();
			foreach (GraphicsPath p in array) p?.Dispose();
		}
		// If both stages run, the text rectangle comes from the outline paths' first entry. If
		// neither runs, the shape bounds are kept.
		if (!ShapeSettings.GetOutline().bcjx())
		{
			GraphicsPath[] array2 = BrushTransforms.BuildArrowPaths(ShapeSettings, false);
			for (int j = 1; j < array2.Length; j++)
			{
				GraphicsCanvas.lpn(drawingPen, array2[j]);
			}
			baseRect = array2[0].GetBounds();
			foreach (GraphicsPath p in array2) p?.Dispose();
		}
		DrawText(baseRect);
		GraphicsCanvas.lpn(gState);
		drawingPen?.Dispose();
		edgeBrush.Dispose();
		color.Dispose();
		path.Dispose();
	}
}
