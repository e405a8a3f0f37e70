/*
 * Strokes the paths that bhiv builds for a bfmi()-sized rectangle at a chosen origin, with
 * antialiasing and a pen from bfmk(). It then runs DrawContent, passes the value from lpx back to
 * lpn, and disposes the pen and every path.
 */
using System.Drawing;
using System.Drawing.Drawing2D;


internal sealed partial class CurvedPathBuilder : ShapeBase3
{
    internal override void Draw()
    {
        float offsetX = 0;
        float offsetY = 0;
        // The origin is currentX/currentY when either bfkc or bfkf is set; the negated bflr()
        // point is used only when both are false.
        if (!ShapeSettings.bfkc)
        {
            if (!ShapeSettings.bfkf)
            {
                offsetX = -ShapeSettings.bflr().X;
                offsetY = -ShapeSettings.bflr().Y;
            }
            else
            {
                offsetX = currentX;
                offsetY = currentY;
            }
        }
        else
        {
            offsetX = currentX;
            offsetY = currentY;
        }
        var bounds = new RectangleF(offsetX, offsetY, ShapeSettings.bfmi().Width, ShapeSettings.bfmi().Height);
        var paths = bhiv(ShapeSettings, bounds);
        var length = paths.Length;
        // With no paths the method returns before touching the canvas, so DrawContent is skipped
        // as well.
        if (length <= 0)
        {
            return;
        }
        var state = GraphicsCanvas.lpx();
        GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
        var pen = BrushTransforms.CreatePen(ShapeSettings.bfmk());
        for (var i = 0; i < length; i++)
        {
            if (!ShapeSettings.bfmk().bcjx())
            {
                GraphicsCanvas.lpn(pen, paths[i]);
            }
        }
        base.DrawContent();
        GraphicsCanvas.lpn(state);
        pen.Dispose();
        for (var i = 0; i < length; i++)
        {
            paths[i].Dispose();
        }
    }
}
