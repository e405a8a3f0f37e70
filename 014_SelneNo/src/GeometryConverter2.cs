/*
 * Converts geometry, font styles and drawing enums between the library's types and their
 * System.Drawing counterparts in both directions, and scales strokes and brush transforms by a
 * matrix. Rectangles going to System.Drawing are rebuilt from left, top, right and bottom, while
 * those coming back are rebuilt from position and size. Enum conversions to System.Drawing are
 * plain casts and depend on matching numeric values, whereas FontStyle coming back is rebuilt flag
 * by flag. Regions are read through RegionReader2 one way; the other way, the shape decomposes
 * into a ClipRegionTracker.
 */
using SelneNo;

internal static class GeometryConverter2
{
    public static System.Drawing.Rectangle ToDrawing(Rectangle rect)
    {
        return System.Drawing.Rectangle.FromLTRB(rect.X, rect.Y, rect.Right, rect.Bottom);
    }

    public static System.Drawing.RectangleF ToDrawing(RectangleF rect)
    {
        return System.Drawing.RectangleF.FromLTRB(rect.X, rect.Y, rect.Right, rect.Bottom);
    }

    public static System.Drawing.RectangleF[] ToDrawing(RectangleF[] rects)
    {
        // The output has one converted rectangle per input, in the same order.
        System.Drawing.RectangleF[] sdRects = new System.Drawing.RectangleF[rects.Length];
        for (int i = 0; i < rects.Length; i++)
        {
            sdRects[i] = System.Drawing.RectangleF.FromLTRB(rects[i].X, rects[i].Y, rects[i].Right, rects[i].Bottom);
        }

        return sdRects;
    }

    public static System.Drawing.Point ToDrawing(Point point)
    {
        return new System.Drawing.Point(point.X, point.Y);
    }

    public static System.Drawing.PointF ToDrawing(PointF point)
    {
        return new System.Drawing.PointF(point.X, point.Y);
    }

    public static System.Drawing.PointF[] ToDrawing(PointF[] points)
    {
        System.Drawing.PointF[] sdPoints = new System.Drawing.PointF[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            sdPoints[i] = new System.Drawing.PointF(points[i].X, points[i].Y);
        }

        return sdPoints;
    }

    public static System.Drawing.Size ToDrawing(Size size)
    {
        return new System.Drawing.Size(size.Width, size.Height);
    }

    public static System.Drawing.SizeF ToDrawing(SizeF size)
    {
        return new System.Drawing.SizeF(size.Width, size.Height);
    }

    public static System.Drawing.FontStyle ToDrawing(FontStyle fontStyle)
    {
        // This is a bare cast, so each style must have the same numeric value in both enums.
        return (System.Drawing.FontStyle)fontStyle;
    }

    public static System.Drawing.Drawing2D.DashStyle ToDrawing(DashStyle dashStyle)
    {
        return (System.Drawing.Drawing2D.DashStyle)dashStyle;
    }

    public static System.Drawing.Drawing2D.MatrixOrder ToDrawing(MatrixOrder matrixOrder)
    {
        return (System.Drawing.Drawing2D.MatrixOrder)matrixOrder;
    }

    public static System.Drawing.Drawing2D.WrapMode ToDrawing(WrapMode wrapMode)
    {
        return (System.Drawing.Drawing2D.WrapMode)wrapMode;
    }

    public static System.Drawing.Drawing2D.Matrix ToDrawingMatrix(TransformMatrix matrix)
    {
        if (matrix == null)
        {
            // A null matrix yields a new identity Matrix, so callers get a usable object instead
            // of null.
            return new System.Drawing.Drawing2D.Matrix();
        }
        else
        {
            // A zero scale factor becomes 1 when its row has no skew either, so the matrix cannot
            // collapse geometry. An all-zero matrix becomes the identity.
            float m11 = matrix.M11 == 0 && matrix.M12 == 0 ? 1 : matrix.M11;
            float m12 = matrix.M12;
            float m21 = matrix.M21;
            // Example: M21 0 and M22 0 give m22 1, while M21 0.5 and M22 0 keep m22 at 0.
            float m22 = matrix.M22 == 0 && matrix.M21 == 0 ? 1 : matrix.M22;
            float m31 = matrix.M31;
            float m32 = matrix.M32;
            // System.Drawing takes the four linear terms first, then m31 and m32 as the x and y
            // offsets.
            System.Drawing.Drawing2D.Matrix matr = new System.Drawing.Drawing2D.Matrix(m11, m12, m21, m22, m31, m32);
            return matr;
        }
    }

    public static PointF FromDrawing(System.Drawing.PointF point)
    {
        return new PointF(point.X, point.Y);
    }

    public static Point FromDrawing(System.Drawing.Point p)
    {
        return new Point(p.X, p.Y);
    }

    public static RectangleF FromDrawing(System.Drawing.RectangleF rect)
    {
        return new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
    }

    public static Rectangle FromDrawing(System.Drawing.Rectangle rect)
    {
        return new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
    }

    public static PointF[] FromDrawing(System.Drawing.PointF[] points)
    {
        PointF[] pts = new PointF[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            pts[i] = new PointF(points[i].X, points[i].Y);
        }

        return pts;
    }

    public static SizeF FromDrawing(System.Drawing.SizeF sz)
    {
        return new SizeF(sz.Width, sz.Height);
    }

    public static Size FromDrawing(System.Drawing.Size sz)
    {
        return new Size(sz.Width, sz.Height);
    }

    public static CompositeShape FromDrawing(System.Drawing.Region region)
    {
        CompositeShape clip = RegionReader2.ToRegionBuilder(region);
        return clip;
    }

    public static FontStyle FromDrawing(System.Drawing.FontStyle fontStyle)
    {
        // Only the four listed flags are carried over, each tested separately; Bold with Underline
        // in yields exactly Bold and Underline out.
        FontStyle result = FontStyle.Regular;
        if ((fontStyle & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
        {
            result |= FontStyle.Bold;
        }

        if ((fontStyle & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
        {
            result |= FontStyle.Italic;
        }

        if ((fontStyle & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline)
        {
            result |= FontStyle.Underline;
        }

        if ((fontStyle & System.Drawing.FontStyle.Strikeout) == System.Drawing.FontStyle.Strikeout)
        {
            result |= FontStyle.Strikeout;
        }

        return result;
    }

    public static void ScaleStroke(StrokeStyle stroke, TransformMatrix matrix)
    {
        // Width scales by M11 alone; width 2 with M11 3 becomes 6, whatever M22 or the skew terms
        // hold.
        stroke.SetWidth(stroke.GetWidth() * matrix.M11);
        if (stroke.GetBrush() != null)
        {
            ApplyTransform(stroke.GetBrush(), matrix);
        }
    }

    public static void ApplyTransform(BrushDescriptor brush, TransformMatrix matrix)
    {
        // Brushes that are not a TransformableBrush are left unchanged.
        TransformableBrush gb = brush as TransformableBrush;
        if (gb != null)
        {
            // A non-identity transform is multiplied by the matrix in place; a missing or identity
            // transform is replaced by the given matrix.
            if (gb.GetTransform() != null && !gb.GetTransform().IsIdentity())
            {
                gb.GetTransform().Multiply(matrix);
            }
            else
            {
                gb.SetTransform(matrix);
            }
        }
    }

    public static System.Drawing.RectangleF TransformRectangle(System.Drawing.Rectangle rect, TransformMatrix transform)
    {
        // Only two opposite corners are mapped and rebuilt with FromLTRB; rect (0,0,10,5) scaled
        // by 2 gives corners (0,0) and (20,10).
        System.Drawing.PointF[] points = new System.Drawing.PointF[2]
        {
        new System.Drawing.PointF(rect.X, rect.Y),
        new System.Drawing.PointF(rect.Right, rect.Bottom)
        };

        transform.TransformPoints(points);
        System.Drawing.RectangleF r = System.Drawing.RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y);
        return r;
    }

    public static System.Drawing.Region ToRegion(CompositeShape region)
    {
        // Null or childless shapes return null, not an empty region, so callers must handle null.
        if (region != null && region.ChildCount() > 0)
        {
            // The tracker builds the clip region as the shape decomposes into it.
            ClipRegionTracker nops = new ClipRegionTracker();
            region.Decompose(nops);
            return nops.GetClipRegion();
        }

        return null;
    }
}
