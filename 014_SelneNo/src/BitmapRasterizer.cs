/*
 * Renders a page into GDI+ bitmaps, stopping partway, and uses the result to replace a shape's
 * semi-transparent color or texture fill with an opaque or alpha-carrying bitmap fill, or to turn
 * a picture into a JPEG of what the page shows in its area. Each operation walks from the element
 * up to its root, which must be a PaperSettings, and sets stopShape or stopPicture. It then
 * renders the root into a page-sized bitmap. The overrides below check the shared skipping flag,
 * which turns on at the stop element so later elements are not drawn. After RenderPage returns,
 * the caller must clear skipping and the stop field, or later renders on this instance draw
 * nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

#nullable enable

/// <summary>
/// Page renderer that can stop at a given element and rasterizes semi-transparent fills into bitmap fills.
/// </summary>
internal sealed class BitmapRasterizer : PageRenderer2
{
    #region  Private Members - Sequential rendering support

    /// <summary>
    /// Picture after which rendering stops. When null, render as usual.
    /// </summary>
    private PictureShape? stopPicture;

    #endregion

    #region  Private Members - Shape Wrapper

    /// <summary>
    /// Set by every AddClip that runs, and cleared by every RemoveClip that runs. While skipping,
    /// it lets exactly one RemoveClip through, so the clip opened for the stop shape is closed
    /// again.
    /// </summary>
    internal bool skipNextElement = false;

    /// <summary>
    /// Shape at which rendering stops. Its clip is still opened and closed, but nothing inside it is drawn.
    /// </summary>
    private CompositeShape? stopShape;

    #endregion


    #region  Private Members - Skipping

    /// <summary>
    /// When set, the remaining elements are skipped.
    /// </summary>
    private bool skipping = false;

    #endregion

    // shape renderer events
    public override void VisitBnf(OutlineAnchor a) { if (skipping) { return; } base.VisitBnf(a); }
    /// <summary>
    /// Each of these overrides draws nothing once skipping is on. Otherwise it defers to the base
    /// renderer unchanged.
    /// </summary>
    public override void RemovePath(ShapeGroup2 a) { if (skipping) { return; } base.RemovePath(a); }
    public override void AddPath(ShapeGroup2 a) { if (skipping) { return; } base.AddPath(a); }
    public override void VisitAnt(DropDownField a) { if (skipping) { return; } base.VisitAnt(a); }
    public override void __ne73242e30c3fff4d3cabf530(LabeledShape a) { if (skipping) { return; } base.__ne73242e30c3fff4d3cabf530(a); }
    public override void VisitCag(TextField a) { if (skipping) { return; } base.VisitCag(a); }
    public override void ApplyState(TextShape2 a) { if (skipping) { return; } base.ApplyState(a); }
    public override void __ncaf576cd9a22197037ff41aa(HeadingElement a) { if (skipping) { return; } base.__ncaf576cd9a22197037ff41aa(a); }
    public override void __n86e6bb56317fb452c2faac11(PaperSettings a) { if (skipping) { return; } base.__n86e6bb56317fb452c2faac11(a); }
    public override void __n4640b6e18babab10e596e3f1(PaperSettings a) { if (skipping) { return; } base.__n4640b6e18babab10e596e3f1(a); }

    #region  Group and shape handling

    public override void RemoveClip(CompositeShape a)
    {
        // While skipping, only the clip that was opened last is still closed
        if (skipping && !skipNextElement)
        {
            return;
        }
        skipNextElement = false;
        base.RemoveClip(a);
    }

    public override void RemoveBrush(ClosedShape a) { if (skipping) { return; } base.RemoveBrush(a); }
    public override void AddBrush(ClosedShape a) { if (skipping) { return; } base.AddBrush(a); }

    public override void AddClip(CompositeShape a)
    {
        // Reaching the stop shape starts skipping; its own clip is still opened.
        if (skipping) { return; }
        // The stop shape's own clip is still opened below, so the base renderer's clip state stays
        // balanced with the RemoveClip that is let through.
        if (ReferenceEquals(a, stopShape)) { skipping = true; }
        skipNextElement = true;
        base.AddClip(a);
    }

    #endregion

    public override void ApplyOperation(PolylineShape a) { if (skipping) { return; } base.ApplyOperation(a); }
    public override void ApplyFilter(BezierCurve2 a) { if (skipping) { return; } base.ApplyFilter(a); }

    public override void ApplyStyle(PictureShape a)
    {
        // Rendering stops after the stop picture has been drawn
        if (skipping) { return; }
        base.ApplyStyle(a);
        // Skipping starts after the base call, so the stop picture itself is still drawn and only
        // later elements are omitted.
        if (ReferenceEquals(a, stopPicture)) { skipping = true; }
    }

    #region  Private Methods

    /// <summary>
    /// Replaces a semi-transparent fill of the shape with a bitmap fill that holds the blended page content.
    /// </summary>
    /// <param name="a">A shape to rasterize.</param>
    public void RasterizeElement(CompositeShape? a)
    {
        // Returns without change when there is no shape, no brush, or a fully opaque fill. Brush
        // types other than color and texture are also left as they are.
        if (a is null)
        {
            return;
        }

        if (a.GetBrush() is null)
        {
            return;
        }

        if (!HasTransparency(a.GetBrush()))
        {
            return;
        }

        if (a.GetBrush().GetBrushType() == FillType.Color)
        {
            RasterizeColor(a);
        }
        else if (a.GetBrush().GetBrushType() == FillType.Texture)
        {
            RasterizeTexture(a);
        }
    }

    private static bool HasTransparency(BrushDescriptor a)
    {
        switch (a.GetBrushType())
        {
            case FillType.Color:
                // A solid color whose bbmw value is exactly 255 counts as having no transparency;
                // any other value does.
                if (((SolidFill)a).GetColor().bbmw() == 255)
                {
                    return false;
                }

                return true;
            case FillType.Texture:
            {
                // The texture counts as transparent only if its decoded bitmap has an alpha pixel
                // format and HasAlpha reports alpha.
                using (BitmapWrapper tmp = new BitmapWrapper(((TextureBrushModel)a).GetImageBytes()))
                {
                    return Image.IsAlphaPixelFormat(tmp.GetBitmap().PixelFormat) && tmp.HasAlpha();
                }
            }
            default:
                break;
        }

        return false;
    }

    private void RasterizeTexture(CompositeShape a)
    {
        SceneNode shape;
        PaperSettings? drawing;
        TextureBrushModel brush = (TextureBrushModel)a.GetBrush();
        using (BitmapWrapper tmp = new BitmapWrapper(brush))
        {
            if (!Image.IsAlphaPixelFormat(tmp.GetBitmap().PixelFormat))
            {
                return;
            }

            if (!tmp.HasAlpha())
            {
                return;
            }

            // Rendering stops at this shape, so the bitmap holds only the page content drawn
            // before it, over a transparent background.
            stopShape = a;
            shape = a;
            while (shape.GetParent() != null)
            {
                shape = shape.GetParent();
            }
            drawing = shape as PaperSettings;

            using Bitmap tmp_image = new Bitmap(drawing!.GetPixelWidth(), drawing.GetPixelHeight());
            using var tmp_graph = Graphics.FromImage(tmp_image);
            RenderPage(drawing, tmp_graph);
            // Both resets must follow RenderPage before anything else renders with this instance.
            skipping = false;
            stopShape = null;
            tmp_graph.ResetTransform();
            tmp_graph.PageUnit = GraphicsUnit.Pixel;
            tmp_graph.PageScale = 1;
            var shapeRenderTransform = brush.GetTransform();
            using Matrix renderTransform = MatrixFactory2.biox(a.RenderTransform);
            using Matrix renderTransformInverted = MatrixFactory2.biox(shapeRenderTransform);
            // After these two calls, renderTransform holds the inverse of the shape's render
            // transform and renderTransformInverted holds the inverse of the brush transform.
            renderTransform.Invert();
            renderTransformInverted.Invert();
            const float unitConvFactor = 3 / 4.0f;

            var pathBuilder = new GraphicsPathBuilder();
            // The shape's outline is built as a path, then mapped by the inverse brush transform
            // and scaled by 3/4, the same mapping later applied to the texture brush.
            a.__nd0648ff5de115ffec6462e08(pathBuilder);
            using GraphicsPath sh = pathBuilder.GetPath();
            sh.Transform(renderTransformInverted);
            sh.Transform(new Matrix(unitConvFactor, 0, 0, unitConvFactor, 0, 0));

            using TextureBrush br = (TextureBrush)BrushConverter.alxr(a.GetBrush());
            br.MultiplyTransform(renderTransformInverted);
            br.ScaleTransform(unitConvFactor, unitConvFactor);

            float minX = 0, minY = 0,
                maxX = 0, maxY = 0;
            // With an empty path, the box stays all zero, which gives a zero-sized mask.
            if (sh.PointCount > 0)
            {
                minX = sh.PathPoints[0].X;
                minY = sh.PathPoints[0].Y;
                maxX = minX;
                maxY = minY;
            }

            for (int i = 0; i < sh.PointCount; ++i)
            {
                PointF p = sh.PathPoints[i];
                if (minX > p.X) minX = p.X;
                if (minY > p.Y) minY = p.Y;
                if (maxX < p.X) maxX = p.X;
                if (maxY < p.Y) maxY = p.Y;
            }

            // Multiplying by 4/3 undoes the 3/4 scaling of the path, so the box is measured in the
            // same units as the page bitmap.
            minX = minX * 4 / 3;
            maxX = maxX * 4 / 3;
            minY = minY * 4 / 3;
            maxY = maxY * 4 / 3;

            // Multiplies the x scales of both inverse transforms by 3/4 and turns the result into
            // an upsampling factor of at least 1. For example, with a brush scale of 2 and a shape
            // scale of 1, this gives 0.5 × 1 × 0.75 = 0.375, so factorX becomes 1/0.375 ≈ 2.67. A
            // product of 0 or of 1 or more gives 1.
            float factorX = Math.Abs(renderTransformInverted.Elements[0] * renderTransform.Elements[0] * 3 / 4);
            float factorY = Math.Abs(renderTransformInverted.Elements[3] * renderTransform.Elements[3] * 3 / 4);

            if (factorX != 0)
            {
                if (factorX < 1) factorX = 1 / factorX;
                else factorX = 1;
            }
            else
            {
                factorX = 1;
            }

            if (factorY != 0)
            {
                if (factorY < 1) factorY = 1 / factorY;
                else factorY = 1;
            }
            else
            {
                factorY = 1;
            }

            // The mask is the path's bounding box enlarged by the upsampling factors, so a 30×20
            // box with factors 2.67 and 1 becomes 80×20 pixels.
            int maskWidth = (int)((maxX - minX) * factorX);
            int maskHeight = (int)((maxY - minY) * factorY * 1);

            using (BitmapWrapper tmp_mask = new BitmapWrapper(maskWidth, maskHeight))
            using (Graphics tmp_msk = Graphics.FromImage(tmp_mask.GetBitmap()))
            {
                tmp_msk.PageUnit = GraphicsUnit.Pixel;
                tmp_msk.PageScale = 1;
                // The page bitmap is drawn first, with the inverse transforms, the 3/4 scale and
                // the upsampling factors, so the texture painted next lands on the captured
                // background.
                tmp_msk.TranslateTransform(-1, 0);
                tmp_msk.MultiplyTransform(renderTransformInverted);
                tmp_msk.MultiplyTransform(renderTransform);
                tmp_msk.ScaleTransform(3 / 4f, 3 / 4f, MatrixOrder.Append);
                tmp_msk.ScaleTransform(factorX, factorY, MatrixOrder.Append);
                tmp_msk.DrawImage(tmp_image, 0, 0);

                tmp_msk.ResetTransform();
                // The path and brush get the same upsampling factors as the background, keeping
                // the texture aligned with it inside the enlarged mask.
                sh.Transform(new Matrix(factorX, 0, 0, factorY, 0, 0));
                br.ScaleTransform(factorX, factorY, MatrixOrder.Append);
                tmp_msk.FillPath(br, sh);

                using MemoryStream memoryStream = new MemoryStream();
                // The mask is saved in the original texture's file format and becomes the bytes of
                // the new texture brush.
                tmp_mask.Save5(memoryStream, tmp.GetFileFormat());

                var overlay = new TextureBrushModel(DataHelper.buvf(memoryStream));
                overlay.SetOpacity(brush.GetOpacity());
                // The factors are applied inversely through bonp, prepended, to the transform from
                // brush.GetTransform(). This offsets the enlarged mask, and the transform from a
                // second GetTransform call is given to the overlay.
                brush.GetTransform().bonp(1f / factorX, 1f / factorY, MatrixOrder.Prepend);
                overlay.SetTransform(brush.GetTransform());
                overlay.SetWrapMode(brush.GetWrapMode());
                a.SetBrush(overlay);
            }
        }
    }

    private void RasterizeColor(CompositeShape a)
    {
        SceneNode shape;
        PaperSettings? drawing;
        var fi = new BoundsCalculator();
        // The bounds are measured before any rendering. They later set both the mask size and the
        // offset of the new brush.
        RectangleF bounds = fi.MeasureBounds(a);

        shape = a;
        while (shape.GetParent() != null)
        {
            shape = shape.GetParent();
        }
        drawing = shape as PaperSettings;

        using Bitmap tmp_image = new Bitmap(drawing!.GetPixelWidth(), drawing.GetPixelHeight());
        using Graphics g = Graphics.FromImage(tmp_image);
        // The white fill gives an opaque background, because the result is saved as JPEG, which
        // keeps no alpha.
        g.FillRectangle(Brushes.White, new Rectangle(Point.Empty, tmp_image.Size));
        stopShape = a;
        RenderPage(drawing, g);
        skipping = false;
        stopShape = null;
        // The page is first drawn up to this shape. With skipping cleared, the shape is then drawn
        // on top, so its semi-transparent fill blends over the page content below it.
        RenderPage(a, g);

        Matrix scaling = new Matrix();
        // A factor of 4/3 maps the bounds into bitmap pixels; the 0.75 scaling below reverses it
        // for the brush.
        scaling.Scale(4 / 3f, 4 / 3f);

        PointF[] points = [bounds.Size.ToPointF()];
        scaling.TransformPoints(points);
        var maskWidth = (int)Math.Ceiling(points[0].X);
        var maskHeight = (int)Math.Ceiling(points[0].Y);
        // This margin is zero or negative and corrects for rounding up. For a width of 100,
        // points[0].X is 133.33, maskWidth is 134 and the margin is about -0.005. The brush scale
        // then becomes about 0.74625, and 134 × 0.74625 ≈ 100.
        var extraSizeMarginX = (points[0].X - maskWidth) / points[0].X;
        var extraSizeMarginY = (points[0].Y - maskHeight) / points[0].Y;

        using Bitmap tmp_mask = new Bitmap(maskWidth, maskHeight);
        using Graphics tmp_msk = Graphics.FromImage(tmp_mask);
        using MemoryStream memoryStream = new MemoryStream();

        var tmp_msk_transform = tmp_msk.Transform;
        points = [bounds.Location];
        scaling.TransformPoints(points);
        // Shifting by the scaled bounds origin places the shape's area at the mask's top-left
        // corner.
        tmp_msk_transform.Translate(-points[0].X, -points[0].Y);

        tmp_msk.Transform = tmp_msk_transform;
        tmp_msk.DrawImage(tmp_image, 0, 0);

        // CompressionMap.SaveJpeg is passed 100 along with the mask and the stream.
        CompressionMap.SaveJpeg(tmp_mask, memoryStream, 100);

        TextureBrushModel fi_n = new TextureBrushModel(memoryStream.ToArray());
        // The bounds origin goes to bonq, and the shrink scaling goes to bonr, on the new brush's
        // transform.
        fi_n.GetTransform().bonq(bounds.X, bounds.Y);

        scaling = new Matrix();
        scaling.Scale(0.75f + 0.75f * extraSizeMarginX, 0.75f + 0.75f * extraSizeMarginY);
        fi_n.GetTransform().bonr(MatrixFactory2.bipa(scaling));
        a.SetBrush(fi_n);
    }

    # endregion

    #region Public methods

    /// <summary>
    /// Renders the page up to the given picture and returns that picture as a JPEG picture.
    /// </summary>
    /// <param name="a">A picture to convert.</param>
    public PictureShape ConvertToJpeg(PictureShape a)
    {
        // ApplyStyle starts skipping after drawing this picture, so the page bitmap shows the
        // picture and everything drawn before it.
        stopPicture = a;
        SceneNode node = a;
        while (node.GetParent() != null)
        {
            node = node.GetParent();
        }
        PaperSettings? shape = node as PaperSettings;
        RectangleF bounds;
        // The picture's own stream is decoded only to learn its pixel size, which becomes the size
        // of the JPEG.
        using (var original = Image.FromStream(a.Stream))
        {
            bounds = new RectangleF(0f, 0f, original.Size.Width, original.Size.Height);
        }

        {
            RectangleF Bounds = a.Bounds;
            using (var bitmap = new Bitmap(shape!.GetPixelWidth(), shape.GetPixelHeight()))
            {
                using (Graphics g0 = Graphics.FromImage(bitmap))
                {
                    RenderPage(shape, g0);
                    skipping = false;
                    stopPicture = null;
                    // The intermediate bitmap uses the larger of the picture size and page size,
                    // each passed through aodp.
                    var width = MathHelper.aodp((double)Math.Max(a.Size.Width, shape.GetWidth()));
                    var height = MathHelper.aodp((double)Math.Max(a.Size.Height, shape.GetHeight()));
                    using (var bitmap2 = new Bitmap(width, height))
                    {
                        using (var g = Graphics.FromImage(bitmap2))
                        {
                            g.PageUnit = GraphicsUnit.Pixel;
                            g.PageScale = 1f;
                            // Moving by the picture's location and by the inverse of the transform
                            // left on g0 after rendering puts the picture's area at the origin of
                            // bitmap2.
                            g.TranslateTransform(-Bounds.Location.X, -Bounds.Location.Y);
                            var transform = g0.Transform;
                            transform.Invert();
                            g.MultiplyTransform(transform);
                            g.DrawImage(bitmap, PointF.Empty);
                        }

                        using (var target = new Bitmap((int)bounds.Width, (int)bounds.Height))
                        {
                            using (var graphics = Graphics.FromImage(target))
                            {
                                graphics.PageUnit = GraphicsUnit.Pixel;
                                graphics.PageScale = 1f;
                                // Scales from the picture bounds, converted by aodq and aodp with
                                // 96, to the original image's pixel size, so the JPEG keeps the
                                // source resolution.
                                graphics.ScaleTransform(bounds.Width / MathHelper.aodq(Bounds.Width, 96.0), bounds.Height / MathHelper.aodp(Bounds.Height, 96.0));

                                // The white background fills any transparent pixels, since the
                                // JPEG saved below has no alpha.
                                graphics.Clear(Color.White);
                                graphics.DrawImage(bitmap2, PointF.Empty);
                            }

                            var stream = new MemoryStream();

                            target.Save(stream, ImageFormat.Jpeg);
                            // The stream is rewound so the new picture reads from its start. It is
                            // not disposed here; the new picture is built on it.
                            stream.Seek(0L, SeekOrigin.Begin);

                            // The new picture keeps the origin, size, crop, chroma key and
                            // hyperlink of the source, and only its image data changes.
                            var n = new PictureShape(a.Origin, a.Size, stream, a.Crop, a.ChromaKey)
                            {
                                Hyperlink = a.Hyperlink
                            };
                            return n;
                        }
                    }
                }
            }
        }
    }

    #endregion

}
