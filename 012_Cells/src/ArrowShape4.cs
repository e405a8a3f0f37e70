/*
 * Builds a shape whose constructor can mirror the canvas horizontally, and gives the three corners
 * of a left-pointing triangle inside a rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ArrowShape4 : ShapeBase3 {
    internal ArrowShape4(Canvas graphicsPath, float pathScale, float pathScaleY, Shape2 sz) : base(graphicsPath, pathScale, pathScaleY, sz) {
        switch(ShapeSettings.ShapeKind) {
        case 1:
            break;
        case 4: 
                RectangleF bounds = ShapeSettings.GetRenderBounds();
                // Maps x to bounds.Width minus x and keeps y, so with width 100 a point at x 10
                // lands at 90; the canvas state is saved before this is applied.
                Matrix matrix = new Matrix(-1.0f, 0.0f, 0.0f, 1.0f, bounds.Width, 0.0f);
                GraphicsCanvas.SaveState();
                GraphicsCanvas.Transform(matrix);
                break;
        }
    }

    internal static PointF[] GetArrowPoints(RectangleF rectangleF) {
        float num = rectangleF.X;
        float num2 = rectangleF.Y;
        float num3 = rectangleF.X + rectangleF.Width;
        float num4 = rectangleF.Y + rectangleF.Height;
        float num5 = num2 + (rectangleF.Height / 2.0f);
        // For a rectangle at (10,20) sized 30 by 40 the points are (40,20), (10,40) and (40,60).
        return new PointF[3] { new PointF(num3, num2), new PointF(num, num5), new PointF(num3, num4) };
    }
}
