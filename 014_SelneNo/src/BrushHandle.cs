/*
 * Turns a brush into a pattern resource and writes the pattern's dictionary entries and matrix.
 * Create picks a path by brush type: texture and hatch brushes become tiled texture patterns,
 * while linear and path gradients are rasterized into a PNG, wrapped in an image texture brush
 * whose matrix maps the bitmap back to gradient coordinates, and registered through the primary
 * resource's AddPattern. Subclasses supply the kind value and the transform, and WriteTransform
 * combines that transform with the device matrix captured when the handle was built.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal abstract class BrushHandle : ImageDataWriter2
{
    /// <summary>
    /// Upper bound on a gradient's bounding area before it is shrunk for rasterization; for
    /// example, 262144 is the area of a 512 by 512 square.
    /// </summary>
    private const float MaxShadingArea = 262144f;

    protected PageFrame frame;
    protected PdfPainter converter;
    /// <summary>
    /// Device matrix captured at construction; WriteTransform appends it after the subclass
    /// transform.
    /// </summary>
    private readonly Transform2D baseTransform;
    protected abstract int GetKindName();

    protected abstract Transform2D GetTransform();

    internal BrushHandle(RenderContext3 Resources)
        : base(Resources)
    {
        this.frame = new PageFrame(Resources);
        this.converter = new PdfPainter(this.Context, this.frame, this);
        this.baseTransform = this.Context.GetAdapter().GetDevice().GetMatrix().Clone();
    }

    internal override void WriteContent(IndexTableWriter writer)
    {
        writer.Write(StringTable.GetString(1522540900), StringTable.GetString(1522553487));
        writer.Write(StringTable.GetString(1522552188), this.GetKindName());
    }

    internal static BrushHandle Create(BrushBase pattern, RenderContext3 resources, Transform2D transform)
    {  
        // xs and ys start at 1 and end up as the factors from gradient space to bitmap pixels;
        // each branch either returns or falls through to the NotSupportedException at the end.
        float xs = 1, ys = 1;
        switch (pattern.GetBrushType())
        {
            case Aspose.Drawing.DrBrushType.Texture:
                return new TiledTextureBrush(resources, (ImageTextureBrush)pattern);

            case Aspose.Drawing.DrBrushType.Hatch:
                return new TiledTextureBrush(resources, (HatchBrush2)pattern);

            case Aspose.Drawing.DrBrushType.LinearGradient:
                using (var lin = BrushConverter3.CreateBrush(pattern) as LinearGradientBrush)
                {
                    var r = lin.Rectangle;
                    var nr = r;
                    // Large gradients are scaled down uniformly so the bitmap area stays near the
                    // limit. Example: a 1024 by 1024 rectangle has area 1048576, so xs = ys =
                    // sqrt(262144 / 1048576) = 0.5 and nr becomes 512 by 512, with Floor and
                    // Ceiling keeping the scaled rectangle covering the original.
                    if (r.Width * r.Height > MaxShadingArea)
                    {
                        xs = ys = (float)Math.Sqrt(MaxShadingArea / r.Width / r.Height);
                        nr = new RectangleF(
                            (float)Math.Floor(nr.X * xs),
                            (float)Math.Floor(nr.Y * ys),
                            (float)Math.Ceiling(nr.Width * xs),
                            (float)Math.Ceiling(nr.Height * ys));
                    }
                    float x, y;
                    var lrec = NormalizeBounds(nr, 10, out x, out y);

                    // Folds in NormalizeBounds' factor for sides under one unit, so the final
                    // matrix undoes both the area shrink and the widening.
                    xs *= x;
                    ys *= y;

                    using (var bmp = new ImageWrapper((int)lrec.Width, (int)lrec.Height))
                    using (var g = new GraphicsContext(bmp))
                    using (var memory = new System.IO.MemoryStream())
                    {
                        // The gradient's own transform is saved and then cleared, so the bitmap is
                        // filled without it and the saved matrix is reapplied through the pattern
                        // instead.
                        var trans = MatrixConverter.FromMatrix(lin.Transform);

                        lin.Transform = new Matrix();
                        g.GetGraphics().FillRectangle(lin, 0, 0, bmp.GetWidth(), bmp.GetHeight());
                        bmp.Save(memory, ContentKind.png);

                        var bitmap = new ImageTextureBrush(memory.ToArray());
                        // Appended in this order: move to the bitmap rectangle's origin, divide by
                        // the scale factors (1 / 0.5 = 2 in the example above), then shift by the
                        // negated original origin.
                        trans.Translate(lrec.X, lrec.Y, MatrixOrder.Append);
                        trans.Scale(1 / xs, 1 / ys, MatrixOrder.Append);
                        trans.Translate(-r.X, -r.Y, MatrixOrder.Append);
                        bitmap.SetTransform(trans);
                        return resources.GetPrimaryResource().AddPattern(bitmap, null);
                    }
                }

            // Path gradients are filled over the path's normalized bounds; unlike the linear case,
            // the optional transform is applied to the rectangle and is also passed on to
            // AddPattern.
            case Aspose.Drawing.DrBrushType.PathGradient:
                var gp = (PathGradientBrush2)pattern;

                var path = new GraphicsPathBuilder2();
                gp.Path.Visit(path);
                var boundRect = path.GetPath().GetBounds();

                // Here xs and ys come straight from NormalizeBounds, so they stay 1 unless a side
                // is under one unit.
                var rect = NormalizeBounds(boundRect, 10, out xs, out ys);
                if (transform != null)
                {
                    rect = transform.TransformRectangle(rect);
                }
                using (var bitmap = new Bitmap((int)Math.Round(rect.Width), (int)Math.Round(rect.Height)))
                {
                    using (var g = Graphics.FromImage(bitmap))
                    {
                        using (var brush = (PathGradientBrush)BrushConverter3.CreateBrush(gp))
                        using (var memory = new System.IO.MemoryStream())
                        {
                            var shTrans = gp.GetTransform().Clone();
                            brush.Transform = new Matrix();
                            // Shifts drawing by the negated bounds origin, so a rectangle starting
                            // at that origin is drawn from pixel (0, 0).
                            g.TranslateTransform(-boundRect.X, -boundRect.Y);
                            g.FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
                            bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                            var shBitmap = new ImageTextureBrush(memory.ToArray());
                            shTrans.Translate(rect.X, rect.Y);
                            shTrans.Scale(xs, ys);
                            shBitmap.SetTransform(shTrans);
                            shBitmap.SetWrapMode(brush.WrapMode);
                            return resources.GetPrimaryResource().AddPattern(shBitmap, transform);
                        }
                    }
                }
        }

        throw new NotSupportedException(StringTable.GetString(1522552169));
    }

    /// <summary>
    /// Makes a rectangle usable as a bitmap size. Sides are made positive, NaN becomes 1, and a
    /// side under one unit is widened to len while x or y records the shrink. Example with len 10:
    /// width 0.5 gives x = 0.05 and width 10, while width 0 gives x = 0, which is then reset to 1
    /// so later divisions by x stay finite. NaN origin coordinates fall back to 0.
    /// </summary>
    private static System.Drawing.RectangleF NormalizeBounds(System.Drawing.RectangleF rect, int len, out float x, out float y)
    {
        float w = Math.Abs(rect.Width), h = Math.Abs(rect.Height);
        if (float.IsNaN(w))
            w = 1;
        if (float.IsNaN(h))
            h = 1;

        x = 1;
        y = 1;
        if (w < 1)
        {
            x = w / len;
            w = len;
        }
        if (h < 1)
        {
            y = h / len;
            h = len;
        }

        x = x == 0 ? 1 : x;
        y = y == 0 ? 1 : y;

        float posX = rect.X, posY = rect.Y;
        if (float.IsNaN(posX))
            posX = 0;
        if (float.IsNaN(posY))
            posY = 0;

        return new System.Drawing.RectangleF(posX, posY, w, h);
    }
    /// <summary>
    /// Writes the transformation matrix.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected void WriteTransform(IndexTableWriter writer)
    {
        Transform2D matrix;
        // Without a subclass transform, only a uniform pixel-to-point scale is written, and the
        // base transform is not applied in that branch.
        if (this.GetTransform() == null)
        {
            float scaleFactor = (float)UnitConverter2.PixelsToPoints(1d);
            matrix = new Transform2D(scaleFactor, 0, 0, scaleFactor, 0, 0);
        }
        else
        {
            // Multiply acts on the clone rather than on the object GetTransform returns, and
            // Append places the captured device matrix after it.
            matrix = GetTransform().Clone();
            matrix.Multiply(this.baseTransform, System.Drawing.Drawing2D.MatrixOrder.Append);
        }

        writer.Write(StringTable.GetString(1522555498), matrix);
    }

    internal override ResourceType GetFillType()
    {
        return ResourceType.Pattern;
    }
    private static double Distance(System.Drawing.PointF a, System.Drawing.PointF b)
    {
        double dx = a.X - b.X, dy = a.Y - b.Y;
        return Math.Sqrt(dx * dx + dy * dy);
    }
}
