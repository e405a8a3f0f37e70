/*
 * Converts geometry, font-style and drawing-option values between the Aspose.PSD types and
 * System.Drawing, in both directions. It also adapts strokes, brushes and regions for drawing
 * under an AffineMatrix2. Most methods copy fields one to one, the enum converters cast numeric
 * values, and the font-style converters map flag by flag. The stroke and brush helpers change the
 * objects they receive in place.
 */
using Aspose.Rendering;

internal static class GdiConversions
{
    #region Methods

    /// <summary>
    /// Built from the four edges rather than from width and height, so the result has the same
    /// right and bottom as the source.
    /// </summary>
    public static System.Drawing.Rectangle ToDrawingRectangle(Aspose.PSD.Rectangle rectangle)
    {
        return System.Drawing.Rectangle.FromLTRB(rectangle.X, rectangle.Y, rectangle.Right, rectangle.Bottom);
    }

    public static System.Drawing.RectangleF ToDrawingRectangleF(Aspose.PSD.RectangleF rectangle)
    {
        return System.Drawing.RectangleF.FromLTRB(rectangle.X, rectangle.Y, rectangle.Right, rectangle.Bottom);
    }

    /// <summary>
    /// A null array throws when Length is read, and an empty array gives an empty result; the other
    /// array converters behave the same way.
    /// </summary>
    public static System.Drawing.RectangleF[] ToDrawingRectangleFArray(Aspose.PSD.RectangleF[] rectangles)
    {
        System.Drawing.RectangleF[] result = new System.Drawing.RectangleF[rectangles.Length];
        for (System.Int32 index = 0; index < rectangles.Length; index++)
        {
            result[index] = System.Drawing.RectangleF.FromLTRB(rectangles[index].X, rectangles[index].Y, rectangles[index].Right, rectangles[index].Bottom);
        }

        return result;
    }

    public static System.Drawing.Point ToDrawingPoint(Aspose.PSD.Point point)
    {
        return new System.Drawing.Point(point.X, point.Y);
    }

    public static System.Drawing.PointF ToDrawingPointF(Aspose.PSD.PointF point)
    {
        return new System.Drawing.PointF(point.X, point.Y);
    }

    public static System.Drawing.PointF[] ToDrawingPointFArray(Aspose.PSD.PointF[] points)
    {
        System.Drawing.PointF[] result = new System.Drawing.PointF[points.Length];
        for (System.Int32 index = 0; index < points.Length; index++)
        {
            result[index] = new System.Drawing.PointF(points[index].X, points[index].Y);
        }

        return result;
    }

    public static System.Drawing.Size ToDrawingSize(Aspose.PSD.Size size)
    {
        return new System.Drawing.Size(size.Width, size.Height);
    }

    public static System.Drawing.SizeF ToDrawingSizeF(Aspose.PSD.SizeF size)
    {
        return new System.Drawing.SizeF(size.Width, size.Height);
    }

    /// <summary>
    /// Each flag that is present is mapped, so single values and combined flag values alike keep
    /// their styles.
    /// </summary>
    public static System.Drawing.FontStyle ToDrawingFontStyle(Aspose.PSD.FontStyle style)
    {
        System.Drawing.FontStyle result = System.Drawing.FontStyle.Regular;
        if ((style & Aspose.PSD.FontStyle.Bold) == Aspose.PSD.FontStyle.Bold)
        {
            result |= System.Drawing.FontStyle.Bold;
        }

        if ((style & Aspose.PSD.FontStyle.Italic) == Aspose.PSD.FontStyle.Italic)
        {
            result |= System.Drawing.FontStyle.Italic;
        }

        if ((style & Aspose.PSD.FontStyle.Underline) == Aspose.PSD.FontStyle.Underline)
        {
            result |= System.Drawing.FontStyle.Underline;
        }

        if ((style & Aspose.PSD.FontStyle.Strikeout) == Aspose.PSD.FontStyle.Strikeout)
        {
            result |= System.Drawing.FontStyle.Strikeout;
        }

        return result;
    }

    /// <summary>
    /// Plain numeric cast, so the result is right only while both enums share numeric values, and a
    /// value with no counterpart passes through without error. The two casts below work the same
    /// way.
    /// </summary>
    public static System.Drawing.Drawing2D.DashStyle ToDrawingDashStyle(Aspose.PSD.DashStyle style)
    {
        return (System.Drawing.Drawing2D.DashStyle)style;
    }

    public static System.Drawing.Drawing2D.MatrixOrder ToDrawingMatrixOrder(Aspose.PSD.MatrixOrder order)
    {
        return (System.Drawing.Drawing2D.MatrixOrder)order;
    }

    public static System.Drawing.Drawing2D.WrapMode ToDrawingWrapMode(Aspose.PSD.WrapMode mode)
    {
        return (System.Drawing.Drawing2D.WrapMode)mode;
    }

    public static Aspose.PSD.PointF FromDrawingPointF(System.Drawing.PointF point)
    {
        return new Aspose.PSD.PointF(point.X, point.Y);
    }

    public static Aspose.PSD.Point FromDrawingPoint(System.Drawing.Point point)
    {
        return new Aspose.PSD.Point(point.X, point.Y);
    }

    /// <summary>
    /// Uses width and height here, while the conversion in the other direction uses the edges; both
    /// keep the same rectangle.
    /// </summary>
    public static Aspose.PSD.RectangleF FromDrawingRectangleF(System.Drawing.RectangleF rectangle)
    {
        return new Aspose.PSD.RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
    }

    public static Aspose.PSD.PointF[] FromDrawingPointFArray(System.Drawing.PointF[] points)
    {
        Aspose.PSD.PointF[] result = new Aspose.PSD.PointF[points.Length];
        for (System.Int32 index = 0; index < points.Length; index++)
        {
            result[index] = new Aspose.PSD.PointF(points[index].X, points[index].Y);
        }

        return result;
    }

    public static Aspose.PSD.SizeF FromDrawingSizeF(System.Drawing.SizeF size)
    {
        return new Aspose.PSD.SizeF(size.Width, size.Height);
    }

    public static Aspose.PSD.Size FromDrawingSize(System.Drawing.Size size)
    {
        return new Aspose.PSD.Size(size.Width, size.Height);
    }

    public static GarmenixPath FromDrawingRegion(System.Drawing.Region region)
    {
        GarmenixPath path = RegionConverter.ToPath(region);
        return path;
    }

    /// <summary>
    /// Mirrors ToDrawingFontStyle: starting from Regular, each of the four flags set in style is
    /// added to the result.
    /// </summary>
    public static Aspose.PSD.FontStyle FromDrawingFontStyle(System.Drawing.FontStyle style)
    {
        Aspose.PSD.FontStyle result = Aspose.PSD.FontStyle.Regular;
        if ((style & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
        {
            result |= Aspose.PSD.FontStyle.Bold;
        }

        if ((style & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
        {
            result |= Aspose.PSD.FontStyle.Italic;
        }

        if ((style & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline)
        {
            result |= Aspose.PSD.FontStyle.Underline;
        }

        if ((style & System.Drawing.FontStyle.Strikeout) == System.Drawing.FontStyle.Strikeout)
        {
            result |= Aspose.PSD.FontStyle.Strikeout;
        }

        return result;
    }

    /// <summary>
    /// Changes stroke in place. The width is multiplied by the matrix scale factor, so width 2
    /// under factor 1.5 becomes 3, and a brush, when present, gets the same matrix through
    /// ApplyTransform.
    /// </summary>
    public static void ScaleStrokeWidth(StrokeStyle stroke, AffineMatrix2 matrix)
    {
        stroke.Width = stroke.Width * matrix.GetScaleFactor();
        if (stroke.Brush != null)
        {
            ApplyTransform(stroke.Brush, matrix);
        }
    }

    /// <summary>
    /// Only texture brushes are affected, and any other brush is returned unchanged. An existing
    /// non-identity transform is multiplied by matrix, while a missing or identity transform is
    /// replaced by matrix itself.
    /// </summary>
    public static void ApplyTransform(BrushBase brush, AffineMatrix2 matrix)
    {
        TextureBrushBase texture = brush as TextureBrushBase;
        if (texture != null)
        {
            if (texture.Brush != null && !texture.Brush.IsIdentity())
            {
                texture.Brush.Multiply(matrix);
            }
            else
            {
                texture.Brush = matrix;
            }
        }
    }

    /// <summary>
    /// Only the top-left and bottom-right corners are mapped, and the result spans them as left-top
    /// and right-bottom. Example: X 1, Y 1, width 3, height 4 gives corners (1,1) and (4,5). Under
    /// a scale of 2 these become (2,2) and (8,10), a rectangle at (2,2) of size 6 by 8.
    /// </summary>
    public static System.Drawing.RectangleF TransformRectangle(System.Drawing.Rectangle rectangle, AffineMatrix2 matrix)
    {
        System.Drawing.PointF[] corners = new System.Drawing.PointF[] { new System.Drawing.PointF(rectangle.X, rectangle.Y), new System.Drawing.PointF(rectangle.Right, rectangle.Bottom) };
        matrix.TransformPoints(corners);
        System.Drawing.RectangleF result = System.Drawing.RectangleF.FromLTRB(corners[0].X, corners[0].Y, corners[1].X, corners[1].Y);
        return result;
    }

    /// <summary>
    /// Returns null for a null path or for one with no children. Otherwise a ClipPathBuilder visits
    /// the path and its clip region is returned. The path is cast to GarmenixCompositeNode in order
    /// to count its children.
    /// </summary>
    public static System.Drawing.Region ToDrawingRegion(GarmenixPath path)
    {
        if (path != null && ((GarmenixCompositeNode)path).GetChildCount() > 0)
        {
            ClipPathBuilder builder = new ClipPathBuilder();
            path.Accept(builder);
            return builder.GetClipRegion();
        }

        return null;
    }

    #endregion
}
