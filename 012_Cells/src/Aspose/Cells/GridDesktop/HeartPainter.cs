/*
 * Draws a heart preset shape at the current position, sized from the shape settings, and narrows
 * the bounds handed to the base class. Draw saves the canvas state and turns on anti-aliasing,
 * then builds the heart paths. It fills each path unless bfmj().xgr() is true and strokes it
 * unless bfmk().bcjx() is true, then draws the base content and restores the state. GetArrowPoints
 * gives a vertical segment through the centre.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Aspose.Cells.GridDesktop
{
	sealed class HeartPainter : ShapeBase3
	{
		internal override void Draw()
		{
			ShapeGeometry geometry = new ShapeGeometry();
			geometry.SetPresetKind(GeometryKind.Heart);
			float left = currentX;
			float top = currentY;
			RectangleF bounds = ShapeSettings.bfmi();
			float width = bounds.Width;
			bounds = ShapeSettings.bfmi();
			float height = bounds.Height;
			RectangleF area = new RectangleF(left, top, width, height);
			GraphicsState state = GraphicsCanvas.lpx();
			GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
			OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.bfmk());
			GraphicsPath[] paths = geometry.BuildPaths(area.X, area.Y, area.Width, area.Height);
			int count = paths.Length;
			// The saved graphics state is restored before this early return as well as at the end.
			if (count == 0)
			{
				GraphicsCanvas.lpn(state);
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (!ShapeSettings.bfmj().xgr())
				{
					// A brush is built for each path from that path and is disposed right after
					// the fill.
					Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), paths[i]);
					GraphicsCanvas.lpn(brush, paths[i]);
					brush.Dispose();
				}
				if (!ShapeSettings.bfmk().bcjx())
				{
					GraphicsCanvas.lpn(pen, paths[i]);
				}
			}
			base.DrawContent();
			GraphicsCanvas.lpn(state);
		}
		internal override RectangleF ApplyBounds(RectangleF bounds)
		{
			// Insets 20% of the width on each side and 25% of the height at the top and bottom. A
			// 100×80 box at (0,0) becomes a 60×40 box at (20,20) before the base class sees it.
			float dx = bounds.Width * 0.2f;
			float dy = bounds.Height * 0.25f;
			bounds.X += dx;
			bounds.Y += dy;
			bounds.Width -= 2f * dx;
			bounds.Height -= 2f * dy;
			return base.ApplyBounds(bounds);
		}
		internal static PointF[] GetArrowPoints(RectangleF bounds)
		{
			float top = bounds.Y;
			float bottom = bounds.Y + bounds.Height;
			float centerX = bounds.X + bounds.Width / 2f;
			// Runs at the horizontal centre from a quarter of the height below the top down to the
			// bottom. For (0,0,100,80) that is (50,20) to (50,80).
			return new PointF[] {new PointF(centerX, top + 0.25f * bounds.Height), new PointF(centerX, bottom)};
		}
	}
}
