/*
 * Renders a shape built from nine reference points: eight around the ellipse inscribed in its
 * bounds and a ninth offset from the centre by two adjustment values. The constructor applies a
 * flip matrix to GraphicsCanvas, chosen by ShapeSettings.ShapeKind. Draw takes one of two routes.
 * When adjustments exist and keep the offset point inside the box, it fills and outlines the plain
 * bounding rectangle. Otherwise it builds a custom ShapeGeometry from fixed tables and paints its
 * paths inside a saved and restored graphics state. ComputeStarPoints is static and uses none of
 * the instance state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
internal sealed class SparkleShape : ShapeBase3
{
    /// <summary>
    /// Each flip is built from the render bounds, so the flipped image maps back onto the same box.
    /// Kind 1 and any unlisted kind leave the canvas untouched, and lpw is called before
    /// lpn(matrix) in every flipping case.
    /// </summary>
    internal SparkleShape(Canvas canvas, float x, float y, Shape2 shape) : base(canvas, x, y, shape) 
    {
        switch (ShapeSettings.ShapeKind)
        {
            case 2:
            {
                // Kind 2 maps y to height - y, a vertical flip: with height 50, y 10 becomes 40.
                float m11 = 1f;
                float m12 = 0f;
                float m21 = 0f;
                float m22 = -1f;
                float offsetY = 0f;
                RectangleF bounds = ShapeSettings.GetRenderBounds();
                RectangleF rectangleF = bounds;
                Matrix matrix = new Matrix(m11, m12, m21, m22, offsetY, rectangleF.Height);
                GraphicsCanvas.lpw();
                GraphicsCanvas.lpn(matrix);
                return;
            }
            case 3:
            {
                // Kind 3 negates both axes and shifts by width and height, so x becomes width - x
                // and y becomes height - y, a half turn about the box centre.
                float m11 = -1f;
                float m12 = 0f;
                float m21 = 0f;
                float m22 = -1f;
                float offsetX = ShapeSettings.GetRenderBounds().Width;
                RectangleF bounds = ShapeSettings.GetRenderBounds();
                Matrix matrix=new Matrix(m11,m12,m21,m22,offsetX,bounds.Height);
                GraphicsCanvas.lpw();
                GraphicsCanvas.lpn(matrix);
                return;
            }
            case 4:
            {
                // Kind 4 maps x to width - x, a horizontal flip, and leaves y unchanged.
                float m11 = -1f;
                float m12 = 0f;
                float m21 = 0f;
                float m22 = 1f;
                float offsetX = ShapeSettings.GetRenderBounds().Width;
                Matrix matrix=new Matrix(m11,m12,m21,m22,offsetX,0f);
                GraphicsCanvas.lpw();
                GraphicsCanvas.lpn(matrix);
                break;
            }
            case 1:
            {
                break;
            }
            default:
            {
                return;
            }
        }
    }
    /// <summary>
    /// Adjustment values are in 1/100000 of the size. The defaults -20833 and 62500 apply when the
    /// adjustment object is missing or holds fewer than two entries.
    /// </summary>
    internal override void Draw ()
    {
        long adjustX = 0L;
        long adjustY = 0L;
        if (ShapeSettings.GetAdjustments() != null)
        {
            if (ShapeSettings.GetAdjustments().avsr.Count > 1)
            {
                // Convert.ToInt64 throws if an entry cannot be converted to a number.
                adjustX = Convert.ToInt64(ShapeSettings.GetAdjustments().avsr [0]);
                adjustY = Convert.ToInt64(ShapeSettings.GetAdjustments().avsr [1]);
            }
            else
            {
                adjustX = -20833;
                adjustY = 62500;
            }
            // Reaching the rectangle branch requires both absolute adjustments to be at most
            // 50000, so that the offset point stays within the box. With the defaults and a 100 by
            // 80 shape, width is 50 + 20.83 = 70.83, which passes, but height is 40 + 50 = 90 >
            // 80, so the geometry route below runs.
            float width = ShapeSettings.GetWidth() / 2f + ShapeSettings.GetWidth() * Math.Abs(adjustX / 100000f);
            float height = ShapeSettings.GetHeight() / 2f + ShapeSettings.GetHeight() * Math.Abs(adjustY / 100000f);
            if (width <= ShapeSettings.GetWidth() && height <= ShapeSettings.GetHeight())
            {
                // Fill is skipped when the handler's xgr reports true, and the outline is skipped
                // when bcjx reports true.
                if (!ShapeSettings.GetHandler().xgr ())
                {
                    GraphicsPath rectanglePath = new GraphicsPath();
                    rectanglePath.AddRectangle(new RectangleF(ShapeSettings.GetLeft(), ShapeSettings.GetTop(), ShapeSettings.GetWidth(), ShapeSettings.GetHeight()));
                    Brush fillBrush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetHandler(), rectanglePath);
                    // In this branch the rectangle is painted from the settings' left and top, not
                    // from currentX and currentY, and no graphics state is saved or changed.
                    GraphicsCanvas.lpn(fillBrush, ShapeSettings.GetLeft(), ShapeSettings.GetTop(), ShapeSettings.GetWidth(), ShapeSettings.GetHeight());
                }

                if (!ShapeSettings.GetOutline().bcjx())
                {
                    OutlinePen outlinePen = BrushTransforms.CreatePen(ShapeSettings.GetOutline());
                    GraphicsCanvas.lpn(outlinePen, ShapeSettings.GetLeft(), ShapeSettings.GetTop(), ShapeSettings.GetWidth(), ShapeSettings.GetHeight());
                }

                DrawContent();
                return;
            }
        }
        else
        {
            adjustX = -20833;
            adjustY = 62500;
        }

        // The two adjustments enter the geometry as named constants, next to fixed formula,
        // connector, handle and path tables that are passed to ShapeGeometry unchanged. The long
        // operand values in those tables are interpreted by ShapeGeometry.
        ShapeGeometry geometry = new ShapeGeometry(new ConstantEntry[] { new ConstantEntry(StringPool.Lookup(-187703640), adjustX), new ConstantEntry(StringPool.Lookup(-187703674), adjustY) }, new Instruction[] {
new Instruction(StringPool.Lookup(-188068087), (ElementKind)(0), -27273042329602L, 27273042316901L, 100000L, false),
new Instruction(StringPool.Lookup(-188068067), (ElementKind)(0), -27273042329603L, 27273042316902L, 100000L, false),
new Instruction(StringPool.Lookup(-188067871), (ElementKind)(1), -27273042329606L, -27273042329612L, 0L, false),
new Instruction(StringPool.Lookup(-188067862), (ElementKind)(1), -27273042329607L, -27273042329613L, 0L, false),
new Instruction(StringPool.Lookup(-188071863), (ElementKind)(0), -27273042329612L, -27273042329603L, 1L, false),
new Instruction(StringPool.Lookup(-188071853), (ElementKind)(0), -27273042329613L, -27273042329602L, 1L, false),
new Instruction(StringPool.Lookup(-188068162), (ElementKind)(5), -27273042329616L, -27273042329617L, 0L, false),
new Instruction(StringPool.Lookup(-187996187), (ElementKind)(1), -27273042329618L, 660000L, 0L, false),
new Instruction(StringPool.Lookup(-188058040), (ElementKind)(1), -27273042329618L, 0L, 660000L, false),
new Instruction(StringPool.Lookup(-188071899), (ElementKind)(7), -27273042329640L, -27273042329619L, 0L, false),
new Instruction(StringPool.Lookup(-188071889), (ElementKind)(13), -27273042329641L, -27273042329619L, 0L, false),
new Instruction(StringPool.Lookup(-187829939), (ElementKind)(1), -27273042329606L, -27273042329621L, 0L, false),
new Instruction(StringPool.Lookup(-187829932), (ElementKind)(1), -27273042329607L, -27273042329622L, 0L, false),
new Instruction(StringPool.Lookup(-188071887), (ElementKind)(7), -27273042329640L, -27273042329620L, 0L, false),
new Instruction(StringPool.Lookup(-188071877), (ElementKind)(13), -27273042329641L, -27273042329620L, 0L, false),
new Instruction(StringPool.Lookup(-187858914), (ElementKind)(1), -27273042329606L, -27273042329625L, 0L, false),
new Instruction(StringPool.Lookup(-187829921), (ElementKind)(1), -27273042329607L, -27273042329626L, 0L, false),
new Instruction(StringPool.Lookup(-188071923), (ElementKind)(5), -27273042329621L, -27273042329622L, 0L, false),
new Instruction(StringPool.Lookup(-188071920), (ElementKind)(5), -27273042329625L, -27273042329626L, 0L, false),
new Instruction(StringPool.Lookup(-188071705), (ElementKind)(1), -27273042329630L, 0L, -27273042329629L, false),
new Instruction(StringPool.Lookup(-188071702), (ElementKind)(1), -27273042329631L, 21600000L, 0L, false),
new Instruction(StringPool.Lookup(-187996183), (ElementKind)(3), -27273042329631L, -27273042329631L, -27273042329632L, false),
new Instruction(StringPool.Lookup(-188012126), (ElementKind)(7), -27273042329640L, 2700000L, 0L, false),
new Instruction(StringPool.Lookup(-188067974), (ElementKind)(13), -27273042329641L, 2700000L, 0L, false),
new Instruction(StringPool.Lookup(-188068020), (ElementKind)(1), -27273042329606L, 0L, -27273042329634L, false),
new Instruction(StringPool.Lookup(-188068009), (ElementKind)(1), -27273042329606L, -27273042329634L, 0L, false),
new Instruction(StringPool.Lookup(-187821722), (ElementKind)(1), -27273042329607L, 0L, -27273042329635L, false),
new Instruction(StringPool.Lookup(-188068002), (ElementKind)(1), -27273042329607L, -27273042329635L, 0L, false),
new Instruction(StringPool.Lookup(-188068063), (ElementKind)(0), -27273042329602L, 1L, 2L, true),
new Instruction(StringPool.Lookup(-188068053), (ElementKind)(0), -27273042329603L, 1L, 2L, true),
new Instruction(StringPool.Lookup(-188068221), (ElementKind)(0), -27273042329601L, 3L, 4L, true),
new Instruction(StringPool.Lookup(-188068089), (ElementKind)(0), -27273042329601L, 1L, 4L, true)}, new Connector[] {
new Connector(-27273042329606L, -27273042329609L, -27273042329642L),
new Connector(-27273042329636L, -27273042329638L, -27273042329642L),
new Connector(-27273042329636L, -27273042329639L, -27273042329643L),
new Connector(-27273042329606L, -27273042329611L, -27273042329643L),
new Connector(-27273042329637L, -27273042329639L, -27273042329643L),
new Connector(-27273042329610L, -27273042329607L, 0L),
new Connector(-27273042329637L, -27273042329638L, -27273042329642L),
new Connector(-27273042329614L, -27273042329615L, -27273042329618L)}, new SessionSnapshot[] { new SessionSnapshot(false, 27273042316901L, -2147483647L, 2147483647L, 27273042316902L, -2147483647L, 2147483647L, -27273042329614L, -27273042329615L)}, new PathSegmentData[] { new PathSegmentData(new PathPointType2[] { (PathPointType2)(1), (PathPointType2)(2), (PathPointType2)(3), (PathPointType2)(0)}, new long[] { -27273042329614L, -27273042329615L, -27273042329623L, -27273042329624L, -27273042329640L, -27273042329641L, -27273042329629L, -27273042329633L}, 0L, 0L, (Alignment7)(1), true, true)}, new ConnectionSite(-27273042329636L, -27273042329638L), new ConnectionSite(-27273042329637L, -27273042329639L));

        geometry.SetPresetKind(GeometryKind.Custom);
        // Position comes from currentX and currentY while size comes from the settings' bounds, so
        // the paths are laid out at the current drawing point.
        float left = currentX;
        float top = currentY;
        RectangleF shapeBounds = ShapeSettings.GetBounds();
        float boundsWidth = shapeBounds.Width;
        shapeBounds = ShapeSettings.GetBounds();
        float boundsHeight = shapeBounds.Height;
        RectangleF drawBounds = new RectangleF(left, top, boundsWidth, boundsHeight);
        // The state returned by lpx is restored on both exits below, so the antialiasing switch
        // does not carry over into later drawing.
        GraphicsState savedState = GraphicsCanvas.lpx();
        GraphicsCanvas.lpn(SmoothingMode.AntiAlias, true);
        // One pen serves every path. Brushes are made per path because CreateDefaultPathBrush
        // takes the path, and each brush is disposed right after its fill.
        OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.GetOutline());
        GraphicsPath[] paths = geometry.BuildPaths(drawBounds.X, drawBounds.Y, drawBounds.Width, drawBounds.Height);
        int pathCount = paths.Length;
        // If no paths are built, this returns early. It skips DrawContent but restores the saved
        // state first.
        if (pathCount == 0)
        {
            GraphicsCanvas.lpn(savedState);
            return;
        }

        for (int index = 0; index < pathCount; index++)
        {
            // Within each path the fill comes before the outline, so the stroke stays visible on
            // top of its own fill.
            if (!ShapeSettings.GetHandler().xgr())
            {
                Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetHandler(), paths [index]);
                GraphicsCanvas.lpn(brush, paths [index]);
                brush.Dispose();
            }

            if (!ShapeSettings.GetOutline().bcjx())
            {
                GraphicsCanvas.lpn(pen, paths [index]);
            }
        }

        // DrawContent runs before the state is restored, so it draws with antialiasing still on.
        DrawContent();
        GraphicsCanvas.lpn(savedState);
    }
    /// <summary>
    /// Replaces the given bounds with whatever ItemPainter2.ShrinkToEllipse returns. The argument
    /// is used for nothing else.
    /// </summary>
    internal override RectangleF ApplyBounds(RectangleF bounds)
    {
        bounds = ItemPainter2.ShrinkToEllipse(bounds);
        return bounds;
    }
    /// <summary>
    /// Returns nine points. Indexes 0 to 7 go top, upper-left, left, lower-left, bottom,
    /// lower-right, right and upper-right around the ellipse inscribed in the bounds, and index 8
    /// is the centre moved by dx and dy. Null adjustments, or fewer than two items, keep the
    /// defaults of -0.20833 of the width and 0.625 of the height.
    /// </summary>
    internal static PointF[] ComputeStarPoints(RectangleF bounds, CopyableItem adjustments)
    {
        float width = bounds.Width;
        float height = bounds.Height;
        float x = bounds.X;
        float y = bounds.Y;
        float centerX;
        float centerY;
        float dx;
        float dy;
        float rx = bounds.X + width;
        float by = bounds.Y + height;
        centerX = x + width / 2f;
        centerY = y + height / 2f;
        dx = width * -0.20833f;
        dy = height * 0.625f;
        if (adjustments != null)
        {
            if (adjustments.GetOrCreateItems().Count > 1)
            {
                // Unlike Draw, the values from argg are used directly as fractions of width and
                // height, with no division by 100000.
                dx = width * (float)adjustments.GetOrCreateItems()[0].argg ();
                // As in Draw, the list is read only when it holds both values.
                dy = height * (float)adjustments.GetOrCreateItems()[1].argg ();
            }
        }

        PointF[] points = new PointF[9];
        // This is about 0.14645, which places a point at 45 degrees on the inscribed ellipse: the
        // centre minus the radius times cos 45 gives x + width * (0.5 - sqrt(2)/4).
        float inset = (float)(0.5 - Math.Sqrt(2d) / 4d);
        points[0] = new PointF(centerX, y);
        points[1] = new PointF(x + width * inset, y + height * inset);
        points[2] = new PointF(x, centerY);
        // Points 3, 5 and 7 reuse coordinates of earlier points, so the four diagonal points
        // mirror each other about the centre.
        points[3] = new PointF(points[1].X, y + height * (1f - inset));
        points[4] = new PointF(centerX, by);
        points[5] = new PointF(x + width * (1f - inset), points[3].Y);
        points[6] = new PointF(rx, centerY);
        points[7] = new PointF(points[5].X, points[1].Y);
        // For bounds (0, 0, 100, 80) with the defaults, the centre is (50, 40) and this point is
        // (50 - 20.83, 40 + 50) = (29.17, 90), below the box.
        points[8] = new PointF(centerX + dx, centerY + dy);
        return points;
    }
}
