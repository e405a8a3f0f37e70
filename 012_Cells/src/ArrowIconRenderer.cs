/*
 * Draws a two-arrow icon in the shape bounds: a left-pointing arrow across the top and a
 * right-pointing one across the bottom, joined at the horizontal centre by a curled fold. The
 * outline is one GraphicsPath filled with the settings brush, and the curl is a second path filled
 * with that brush's pixels darkened to 85%. Unless ShapeSettings.bfmk().bcjx() is true, both paths
 * and a crease line are then stroked, and the state taken from lpx at the start is handed back
 * before the paths and brush are disposed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ArrowIconRenderer : ShapeBase3
{
    internal override void Draw()
    {
        float x = this.originX;
        float y = this.originY;
        RectangleF bounds = ShapeSettings.bfmi();
        float width = bounds.Width;
        RectangleF rectangleF1 = ShapeSettings.bfmi();
        float height = rectangleF1.Height;
        // num3 is the centre x, num4 the height of each arrowhead (84% of the box), num5 a fifth
        // of num4 that sets the shaft inset, num6 the head length and num7 the curl width; a 100 x
        // 100 box gives 84, 16.8, 50.4 and 6.
        float num3 = x + width / 2f;
        float num4 = 0.84f * height;
        float num5 = 0.2f * num4;
        float num6 = 0.6f * num4;
        float num7 = 0.06f * width;
        // In that example the left tip is at (x, y+42) and the right tip, point9, is at y+58; the
        // top shaft spans y+16.8 to y+67.2 and the bottom shaft y+33.6 to y+83.2.
        PointF point1 = new PointF(x, y + num4 / 2f);
        PointF point2 = new PointF(x + num6, y);
        PointF point3 = new PointF(x + num6, y + num5);
        PointF point4 = new PointF(num3, y + num5);
        PointF point5 = new PointF(num3 + num7 / 2f, y + 1.25f * num5);
        PointF point6 = new PointF(num3 + num7 / 2f, y + 2f * num5);
        PointF point7 = new PointF(x + width - num6, y + 2f * num5);
        PointF point8 = new PointF(x + width - num6, y + height - num4);
        PointF point9 = new PointF(x + width, y + height - num4 / 2f);
        PointF point10 = new PointF(x + width - num6, y + height);
        PointF point11 = new PointF(x + width - num6, y + height - num5);
        PointF point12 = new PointF(num3, y + height - num5);
        PointF point13 = new PointF(num3 - num7 / 2f, y + height - 1.5f * num5);
        PointF point14 = new PointF(num3 - num7 / 2f, y + num4 - num5);
        PointF point15 = new PointF(x + num6, y + num4 - num5);
        PointF point16 = new PointF(x + num6, y + num4);
        // rect1 and rect3 give the quarter arcs that round the shaft edges into the fold at the
        // centre; rect2 sits directly below rect1 and carries the curl's half-turn.
        RectangleF rect1 = new RectangleF(num3 - num7 / 2f, y + num5, num7, num5 / 2f);
        RectangleF rect2 = new RectangleF(num3 - num7 / 2f, y + num5 + num5 / 2f, num7, num5 / 2f);
        RectangleF rect3 = new RectangleF(num3 - num7 / 2f, y + height - 1.5f * num5, num7, num5 / 2f);
        GraphicsState state = GraphicsCanvas.lpx();
        GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
        GraphicsPath path1 = new GraphicsPath();
        PointF[] points1 = new PointF[4]
        {
            point1,
            point2,
            point3,
            point4
        };
        path1.AddLines(points1);
        path1.AddArc(rect1, -90f, 90f);
        PointF[] points2 = new PointF[8]
        {
            point5,
            point6,
            point7,
            point8,
            point9,
            point10,
            point11,
            point12
        };
        path1.AddLines(points2);
        path1.AddArc(rect3, 90f, 90f);
        PointF[] points3 = new PointF[4]
        {
            point13,
            point14,
            point15,
            point16
        };
        path1.AddLines(points3);
        path1.CloseFigure();
        Brush brush1 = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.bfmj(), path1);
        GraphicsCanvas.lpn(brush1, path1);
        // path2 is the underside of the curl: the lower quarter of rect1, a half-turn back around
        // rect2, then a line out to point6.
        GraphicsPath path2 = new GraphicsPath();
        path2.AddArc(rect1, 0.0f, 90f);
        path2.AddArc(rect2, -90f, -180f);
        path2.AddLine(num3, point6.Y, point6.X, point6.Y);
        path2.CloseFigure();
        RectangleF rectangleF2 = ImageTextHelper.GetPathBounds(path1);
        RectangleF rectangleF3 = ImageTextHelper.GetPathBounds(path2);
        // bitmap1 starts at pixel (0, 0), so its pixel coordinates match canvas coordinates and
        // the area under path2 can be read at path2's own bounds; it is filled with brush1, or
        // with akoz()'s brush when brush1 is a BrushProvider.
        Bitmap bitmap1 = new Bitmap((int) ((double) rectangleF2.Right + 0.5), (int) ((double) rectangleF2.Bottom + 0.5));
        try
        {
            Bitmap bitmap2 = new Bitmap((int) ((double) rectangleF3.Width + 0.5), (int) ((double) rectangleF3.Height + 0.5));
            try
            {
                Graphics graphics = Graphics.FromImage((Image) bitmap1);
                try
                {
                    if (brush1 is BrushProvider)
                    {
                        graphics.FillRectangle(((BrushProvider) brush1).akoz(), rectangleF2);
                    }
                    else
                    {
                        graphics.FillRectangle(brush1, rectangleF2);
                    }
                }
                finally
                {
                    if (graphics != null)
                    {
                        ((IDisposable) graphics).Dispose();
                    }
                }
                // Copies the pixels under path2's bounds into bitmap2 with red, green and blue
                // scaled by 0.85 and alpha kept, so (200, 100, 0) becomes (170, 85, 0).
                int num8 = (int) ((double) rectangleF3.X + 0.5);
                int num9 = (int) ((double) rectangleF3.Y + 0.5);
                for (int x1 = num8; x1 < num8 + bitmap2.Width; ++x1)
                {
                    for (int y1 = num9; y1 < num9 + bitmap2.Height; ++y1)
                    {
                        Color pixel = bitmap1.GetPixel(x1, y1);
                        bitmap2.SetPixel(x1 - num8, y1 - num9, Color.FromArgb((int) pixel.A, (int) ((double) pixel.R * 0.85), (int) ((double) pixel.G * 0.85), (int) ((double) pixel.B * 0.85)));
                    }
                }
                Brush brush2 = new TextureBrush((Image) bitmap2);
                GraphicsCanvas.lpn(brush2, path2);
                brush2.Dispose();
            }
            finally
            {
                ((IDisposable) bitmap2).Dispose();
            }
        }
        finally
        {
            ((IDisposable) bitmap1).Dispose();
        }
        // Stroking after both fills keeps the outline on top; the extra line is the crease at
        // point14.X, running from 1.75 num5 below y down to point14.
        if (!ShapeSettings.bfmk().bcjx())
        {
            OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.bfmk());
            GraphicsCanvas.lpn(pen, path1);
            GraphicsCanvas.lpn(pen, path2);
            GraphicsCanvas.lpo(pen, point14.X, point6.Y - num5 / 4f, point14.X, point14.Y);
        }
        GraphicsCanvas.lpn(state);
        path1.Dispose();
        path2.Dispose();
        brush1.Dispose();
    }
}
