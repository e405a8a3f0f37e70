/*
 * Renders a shape from a custom geometry. CreateArrowPaths turns the shape's first two adjustment
 * values, or 50000 each by default, into a five-point path laid out in a given rectangle. Draw
 * strokes the resulting paths with the outline pen under antialiasing and then draws the shape's
 * content. Graphics state is saved before drawing and restored afterward, and every path built is
 * disposed. GetElementCenter overrides the base center calculation to account for rotation and
 * quarter turns.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PathPointHelper : ShapeBase3
{
    /// <summary>
    /// Returns the middle of the render bounds. For a quarter-turned shape, width and height swap
    /// roles: the x offset uses Height/2 and the y offset uses Width/2, with no scaling. Otherwise
    /// the y offset is multiplied by scale. At a non-zero angle, scale = (bounds height + 4 ×
    /// outline bckf) / margin-frame height, e.g. (100 + 4×2) / 108 = 1; at angle 0, scale is 1. A
    /// zero frame height gives an infinite or NaN scale.
    /// </summary>
    protected override System.Drawing.PointF GetElementCenter(Shape2 shape)
    {
        RectangleF frame = BrushTransforms.GetBoundsWithMargin(shape);
        float scale;
        if (shape.GetAngle() != 0)
        {
            RectangleF cornerFourFrame = shape.GetBounds();
            scale = (cornerFourFrame.Height + (ShapeSettings.GetOutline().bckf() * 4f)) / frame.Height;
        }
        else
        {
            scale = 1f;
        }
        if (shape.IsQuarterTurned())
        {
            RectangleF frame2 = shape.GetRenderBounds();
            float num = frame2.X;
            frame2 = shape.GetRenderBounds();
            float x = num + frame2.Height / 2f;
            RectangleF frame3 = shape.GetRenderBounds();
            float num2 = frame3.Y;
            frame3 = shape.GetRenderBounds();
            return new PointF(x, num2 + frame3.Width / 2f);
        }
        RectangleF frame4 = shape.GetRenderBounds();
        float num3 = frame4.X;
        frame4 = shape.GetRenderBounds();
        float x2 = num3 + frame4.Width / 2f;
        RectangleF frame5 = shape.GetRenderBounds();
        float num4 = frame5.Y;
        frame5 = shape.GetRenderBounds();
        return new PointF(x2, num4 + frame5.Height * scale / 2f);
    }

    internal static GraphicsPath[] CreateArrowPaths(Shape2 shape, RectangleF rectangleF)
    {
        long num = 0L;
        long num2 = 0L;
        // A missing adjustment list falls back to 50000 for both constants, the same as a list
        // with fewer than two values.
        if (shape.GetAdjustments() != null)
        {
            // The list is read at indexes 0 and 1 only when it holds at least two values.
            if (shape.GetAdjustments().avsr.Count > 1)
            {
                // Convert.ToInt64 throws on an entry it cannot convert; such an entry does not
                // fall back to the default.
                num = Convert.ToInt64(shape.GetAdjustments().avsr[0]);
                num2 = Convert.ToInt64(shape.GetAdjustments().avsr[1]);
            }
            else
            {
                num = 50000L;
                num2 = 50000L;
            }
        }
        else
        {
            num = 50000L;
            num2 = 50000L;
        }
        // The two constants are registered under pooled names together with four formulas, two
        // further entries and one path of five points. The two connection sites use the same
        // coordinate references as the path's first and last points.
        ShapeGeometry geometry = new ShapeGeometry(new ConstantEntry[]
        {
            new ConstantEntry(StringPool.Lookup(-187703640), num),
            new ConstantEntry(StringPool.Lookup(-187703674), num2)
        }, new Instruction[]
        {
            new Instruction(StringPool.Lookup(-187829939), ElementKind.MultiplyDivide, -27273042329602L, 27273042316901L, 100000L, false),
            new Instruction(StringPool.Lookup(-187858914), ElementKind.AddDivide, -27273042329612L, -27273042329610L, 2L, false),
            new Instruction(StringPool.Lookup(-187829921), ElementKind.MultiplyDivide, -27273042329603L, 27273042316902L, 100000L, false),
            new Instruction(StringPool.Lookup(-187829932), ElementKind.AddDivide, -27273042329609L, -27273042329614L, 2L, false)
        }, null, new SessionSnapshot[]
        {
            new SessionSnapshot(false, 27273042316901L, -2147483647L, 2147483647L, long.MaxValue, long.MaxValue, long.MaxValue, -27273042329612L, -27273042329615L),
            new SessionSnapshot(false, long.MaxValue, long.MaxValue, long.MaxValue, 27273042316902L, -2147483647L, 2147483647L, -27273042329613L, -27273042329614L)
        }, new PathSegmentData[]
        {
            new PathSegmentData(new PathPointType2[]
            {
                PathPointType2.MoveTo,
                PathPointType2.LineTo,
                PathPointType2.LineTo,
                PathPointType2.LineTo,
                PathPointType2.LineTo
            }, new long[]
            {
                -27273042329608L,
                -27273042329609L,
                -27273042329612L,
                -27273042329609L,
                -27273042329612L,
                -27273042329614L,
                -27273042329610L,
                -27273042329614L,
                -27273042329610L,
                -27273042329611L
            }, 0L, 0L, Alignment7.None, true, true)
        }, new ConnectionSite(-27273042329608L, -27273042329609L), new ConnectionSite(-27273042329610L, -27273042329611L));
        geometry.SetPresetKind(GeometryKind.Custom);
        // The paths take the given rectangle's position and size.
        return geometry.BuildPaths(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
    }

    internal override void Draw()
    {
        // The origin starts at the current drawing position. Unless axes are swapped or the shape
        // is hovered, it moves to the negated cached-bounds corner: cached X = 30 and Y = 10 give
        // an origin of (−30, −10). Width and height always come from GetBounds.
        float num = this.currentX;
        float num2 = this.currentY;
        RectangleF rectangleF = this.ShapeSettings.GetBounds();
        float width = rectangleF.Width;
        rectangleF = this.ShapeSettings.GetBounds();
        float height = rectangleF.Height;
        if (!this.ShapeSettings.swapAxes && !this.ShapeSettings.isHovered)
        {
            rectangleF = this.ShapeSettings.GetCachedBounds();
            num = -rectangleF.X;
            rectangleF = this.ShapeSettings.GetCachedBounds();
            num2 = -rectangleF.Y;
        }
        RectangleF rect = new RectangleF(num, num2, width, height);
        GraphicsPath[] array = PathPointHelper.CreateArrowPaths(this.ShapeSettings, rect);
        int num3 = array.Length;
        // With no paths, the state save, brush, pen and drawing are all skipped.
        if (num3 > 0)
        {
            // State is saved before antialiasing is turned on and restored after the content is
            // drawn, so the smoothing change does not reach later drawing.
            GraphicsState graphicsState = this.GraphicsCanvas.lpx();
            this.GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddRectangle(rect);
            Brush brush = BrushTransforms.CreateDefaultPathBrush(this.ShapeSettings.GetHandler(), graphicsPath);
            OutlinePen pen = BrushTransforms.CreatePen(this.ShapeSettings.GetOutline());
            // Each path is stroked with the outline pen unless the outline's bcjx() returns true;
            // the check is repeated for every path.
            for (int i = 0; i < num3; i++)
            {
                if (!this.ShapeSettings.GetOutline().bcjx())
                {
                    this.GraphicsCanvas.lpn(pen, array[i]);
                }
            }
            // The content is drawn after the outlines, while antialiasing is still on.
            base.DrawContent();
            this.GraphicsCanvas.lpn(graphicsState);
            brush.Dispose();
            graphicsPath.Dispose();
        }
        // Runs whether or not anything was drawn, so every built path is released.
        foreach (GraphicsPath path in array)
        {
            path.Dispose();
        }
    }
}
