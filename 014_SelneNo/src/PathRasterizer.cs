/*
 * Rasterizes a vector shape into a PNG picture. The shape's primitives become a GDI+ path, which
 * is transformed by the given matrix and then filled and stroked onto a ShapeRenderer3 canvas
 * sized to the transformed bounds. The bitmap is saved into a PictureShape placed by the
 * renderer's bounds.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal static class PathRasterizer
{
    public static PictureShape RasterizePath(CompositeShape path, TransformMatrix matrix, IGraphicsCanvas options)
    {
        GraphicsPathBuilder primitiveConverter = new GraphicsPathBuilder();
        path.__nd0648ff5de115ffec6462e08(primitiveConverter);
        using GraphicsPath gsPh = primitiveConverter.GetPath();
        using Matrix mrx = new Matrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
        gsPh.Transform(mrx);
        // Bounds are taken after the transform, so the canvas covers the path in output
        // coordinates.
        RectangleF boundsRct = gsPh.GetBounds();

        using (ShapeRenderer3? pnlB = new ShapeRenderer3(options, null))
        {
            pnlB.Begin(path.GetOutline(), boundsRct, boundsRct, false);
            System.Drawing.Graphics grB = pnlB.GetGraphics();
            StrokeStyle? bsAtr = path.GetPen();
            BrushDescriptor? bsAtrColor = path.GetBrush();
            if (bsAtrColor is not null)
            {
                System.Drawing.Brush bsAtrBr = BrushConverter.alxr(bsAtrColor);
                using (bsAtrBr)
                {
                    // The fill is drawn first, so the stroke drawn next lies on top of the fill's
                    // edge.
                    grB.FillPath(bsAtrBr, gsPh);
                }
            }

            if (bsAtr is not null)
            {
                System.Drawing.Pen bsAtrP = PenFactory.bkkv(bsAtr, grB.Transform);
                // An OutOfMemoryException raised while drawing the stroke is swallowed. The fill
                // and the PNG output still go ahead, just without the stroke.
                try
                {
                    using (bsAtrP)
                    {
                        grB.DrawPath(bsAtrP, gsPh);
                    }
                }
                catch (System.OutOfMemoryException)
                {
                }
            }

            if (path.GetOutline() is not null)
            {
                pnlB.Render();
            }

            // This stream is not disposed here; it is handed to the returned PictureShape together
            // with the PNG bytes.
            MemoryStream resMem = new MemoryStream();

            pnlB.GetBitmap().Save(resMem, System.Drawing.Imaging.ImageFormat.Png);
            RectangleF trnsBnds = pnlB.GetBounds();
            // The position is the negated renderer bounds: bounds starting at (10, 20) give a
            // position of (-10, -20).
            return new PictureShape(new PointF(-trnsBnds.X, -trnsBnds.Y), new SizeF(trnsBnds.Width, trnsBnds.Height), resMem);
        }
    }
}
