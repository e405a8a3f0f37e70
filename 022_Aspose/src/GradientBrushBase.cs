/*
 * Turns brushes into pattern resources for the output. CreateBrush keeps texture and hatch brushes
 * as PatternResource objects and throws NotSupportedException for other unknown kinds. Linear and
 * path gradients are drawn into PNG bitmaps, and their image fills are registered through the
 * context header's GetOrCreatePattern with a transform that places the bitmap back over the
 * original bounds. Each instance builds its own resource registry and stroke renderer and takes
 * the page transform at construction, which WriteTransform later combines with the pattern matrix.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// Base of the pattern resources that fill areas with brushes.
/// </summary>
internal abstract partial class GradientBrushBase : ContentBlock
{
    /// <summary>
    /// Upper limit on pixels in a rasterized linear gradient, 512 x 512.
    /// </summary>
    private const float MaxPatternArea = 262144f;

    protected PageResourceRegistry fillSource;
    protected StrokeRenderer brushStyle;
    private readonly AffineMatrix2 pageTransform;

    internal GradientBrushBase(RenderContext3 context) : base(context)
    {
        fillSource = new PageResourceRegistry(context);
        brushStyle = new StrokeRenderer(Context, fillSource, this);
        pageTransform = Context.GetFillHelper().GetPage().GetTransform().Clone();
    }

    internal override ResourceKind FillType
    {
        get { return ResourceKind.Pattern; }
    }

    internal override void WriteProperties(ImageResourceWriter writer)
    {
        writer.WriteNamedValue(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109711016));
        writer.WriteNamedMatrix(StringTable.DecodeString(2109711067), GetPatternMatrix());
    }

    internal static GradientBrushBase CreateBrush(BrushBase brush, RenderContext3 context, AffineMatrix2 transform)
    {
        switch (brush.GetBrushType())
        {
            case BrushKind.Texture:
                return new PatternResource(context, (ImageFill)brush);
            case BrushKind.Hatch:
                return new PatternResource(context, (HatchBrushData)brush);
            case BrushKind.LinearGradient:
                return CreateLinearGradientPattern((GradientBrush)brush, context);
            case BrushKind.PathGradient:
                return CreatePathGradientPattern((PathGradientBrush2)brush, context, transform);
            default:
                throw new NotSupportedException(StringTable.DecodeString(2109711054));
        }
    }

    protected void WriteTransform(ImageResourceWriter writer)
    {
        AffineMatrix2 matrix;
        if (GetPatternMatrix() == null)
        {
            // Without a pattern matrix, the pattern is only scaled by the size of one pixel in
            // points.
            float scale = (float)UnitConverter2.PixelsToPoints(1d);
            matrix = new AffineMatrix2(scale, 0f, 0f, scale, 0f, 0f);
        }
        else
        {
            matrix = GetPatternMatrix().Clone();
            // Appending applies the pattern matrix first and then the page transform.
            matrix.Multiply(pageTransform, MatrixOrder.Append);
        }

        writer.WriteNamedMatrix(StringTable.DecodeString(2109713359), matrix);
    }

    private static GradientBrushBase CreateLinearGradientPattern(GradientBrush gradient, RenderContext3 context)
    {
        RectangleF bounds = gradient.Bounds;
        AffineMatrix2 originalTransform = gradient.Transform;
        RectangleF area;
        float scaleX;
        float scaleY;
        // Large gradients are shrunk uniformly to fit MaxPatternArea: bounds of 2048 x 1024 give a
        // scale of sqrt(262144 / 2097152) ≈ 0.354 and an area of 725 x 363 after rounding outward.
        if (bounds.Width * bounds.Height > MaxPatternArea)
        {
            scaleX = scaleY = (float)Math.Sqrt(MaxPatternArea / bounds.Width / bounds.Height);
            area = new RectangleF(
                (float)Math.Floor(bounds.X * scaleX),
                (float)Math.Floor(bounds.Y * scaleY),
                (float)Math.Ceiling(bounds.Width * scaleX),
                (float)Math.Ceiling(bounds.Height * scaleY));
        }
        else
        {
            area = new RectangleF(
                (float)Math.Floor(bounds.X),
                (float)Math.Floor(bounds.Y),
                (float)Math.Ceiling(bounds.Width),
                (float)Math.Ceiling(bounds.Height));
            scaleX = scaleY = 1f;
            double angle = gradient.Angle;
            // For angles that are not multiples of 90, the probe brush is built at angle 0, and
            // the original angle is restored afterwards.
            if (gradient.Angle % 90d != 0d)
            {
                gradient.Angle = 0d;
            }

            using (LinearGradientBrush probe = (LinearGradientBrush)BrushConverter.CreateBrush(gradient))
            {
                PointF[] points = new PointF[]
                {
                    new PointF(area.Left, area.Top),
                    new PointF(area.Right, area.Top)
                };
                double width = GetDistance(points[0], points[1]);
                probe.Transform.TransformPoints(points);
                double transformedWidth = GetDistance(points[0], points[1]);
                // If the brush transform stretches the top edge, the bitmap is widened to the
                // transformed width. scaleX then drops below 1, so the final transform squeezes it
                // back to the bounds' width.
                if (width < transformedWidth)
                {
                    area = new RectangleF(
                        (float)Math.Floor(bounds.X),
                        (float)Math.Floor(bounds.Y),
                        (float)Math.Ceiling(transformedWidth),
                        (float)Math.Ceiling(bounds.Height));
                    scaleX = bounds.Width / area.Width;
                }
            }

            gradient.Angle = angle;
        }

        // The gradient's bounds are set to the bitmap area only while the brush is built; bounds
        // and transform are put back before returning.
        gradient.Bounds = area;
        using (BitMatrix bitmap = new BitMatrix((int)area.Width, (int)area.Height))
        using (BitMatrixGraphics canvas = new BitMatrixGraphics(bitmap))
        using (LinearGradientBrush gdiBrush = (LinearGradientBrush)BrushConverter.CreateBrush(gradient))
        using (MemoryStream stream = new MemoryStream())
        {
            AffineMatrix2 patternTransform = TransformSerializer.FromGdiMatrix(gdiBrush.Transform);
            // The brush transform is moved into the texture transform and reset to identity, so
            // the bitmap holds the untransformed gradient.
            gdiBrush.Transform = new Matrix();
            canvas.Graphics.FillRectangle(gdiBrush, 0, 0, bitmap.Width, bitmap.Height);
            bitmap.Save(stream, CompressionKind.Png);
            ImageFill texture = new ImageFill(stream.ToArray());
            // Appended in order: move to the area's origin, undo the downscale, then shift by
            // minus the bounds' origin.
            patternTransform.Translate(area.X, area.Y, MatrixOrder.Append);
            patternTransform.Scale(1f / scaleX, 1f / scaleY, MatrixOrder.Append);
            patternTransform.Translate(-bounds.X, -bounds.Y, MatrixOrder.Append);
            texture.Transform = patternTransform;
            gradient.Transform = originalTransform;
            gradient.Bounds = bounds;
            return context.GetHeader().GetOrCreatePattern(texture, null);
        }
    }

    private static GradientBrushBase CreatePathGradientPattern(PathGradientBrush2 gradient, RenderContext3 context, AffineMatrix2 transform)
    {
        PathGeometry geometry = new PathGeometry();
        gradient.Path.Accept(geometry);
        RectangleF bounds = geometry.GetPath().GetBounds();
        // A transform is kept only when it enlarges both axes, with the absolute values of M11 and
        // M22 above 1. In that case the path and center are changed on the gradient itself, and
        // the texture is later mapped back by the inverse. Any other transform is dropped and null
        // is passed on.
        if (transform != null)
        {
            if (Math.Abs(transform.M11) > 1f && Math.Abs(transform.M22) > 1f)
            {
                gradient.Path.Transform(transform);
                gradient.CenterPoint = transform.TransformPoint(gradient.CenterPoint);
            }
            else
            {
                transform = null;
            }
        }

        // The bitmap size is the path bounds measured before any transform, rounded to whole
        // pixels; bounds that round to zero make the Bitmap constructor throw.
        using (Bitmap bitmap = new Bitmap((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height)))
        using (Graphics graphics = Graphics.FromImage(bitmap))
        using (PathGradientBrush gdiBrush = (PathGradientBrush)BrushConverter.CreateBrush(gradient))
        using (MemoryStream stream = new MemoryStream())
        {
            AffineMatrix2 patternTransform = gradient.Transform.Clone();
            gdiBrush.Transform = new Matrix();
            // Translating by minus the bounds' origin puts the top-left of the bounds at pixel (0,
            // 0).
            graphics.TranslateTransform(-bounds.X, -bounds.Y);
            graphics.FillRectangle(gdiBrush, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            bitmap.Save(stream, ImageFormat.Png);
            ImageFill texture = new ImageFill(stream.ToArray());
            patternTransform.Translate(bounds.X, bounds.Y);
            texture.Transform = patternTransform;
            // The wrap mode is copied from the GDI+ brush so tiling matches it.
            texture.WrapMode = gdiBrush.WrapMode;
            if (transform != null)
            {
                Matrix inverse = TransformSerializer.ToGdiMatrix(transform);
                inverse.Invert();
                texture.Transform.Multiply(TransformSerializer.FromGdiMatrix(inverse), MatrixOrder.Append);
            }

            return context.GetHeader().GetOrCreatePattern(texture, transform);
        }
    }

    /// <summary>
    /// Euclidean distance, e.g. (0, 0) to (3, 4) is 5.
    /// </summary>
    private static double GetDistance(PointF first, PointF second)
    {
        double dx = first.X - second.X;
        double dy = first.Y - second.Y;
        double distance = Math.Sqrt(dx * dx + dy * dy);
        return distance;
    }
}
