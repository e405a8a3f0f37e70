/*
 * Replaces a path's semi-transparent fill, or an image node, with a raster image made from what
 * the page renders beneath it. Each rasterize method walks up to the root page and renders it with
 * the inherited GraphicsRenderer. The overridden Enter and Leave methods stop drawing once the
 * target node is reached, and the method then crops, scales and encodes that bitmap. RasterizePath
 * writes the new ImageFill into node.Fill, while RasterizeImage returns a new RasterNode. All
 * three need the node's topmost ancestor to be a GarmenixPage.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Aspose.Rendering;

internal sealed class PathRasterizingVisitor : GraphicsRenderer
{
    /// <summary>
    /// Image node at which RasterizeImage stops rendering; EnterItem compares it by reference.
    /// </summary>
    private RasterNode m_rasterized;

    /// <summary>
    /// Path at which rendering stops; EnterPath compares it by reference.
    /// </summary>
    private GarmenixPath m_nodeToRasterize;

    /// <summary>
    /// Set once the target node is reached. While it is true, the overrides skip base rendering for
    /// every later node, so only content before the target is drawn.
    /// </summary>
    private bool m_replaced;

    /// <summary>
    /// True between EnterPath and LeavePath. This lets LeavePath still run for the path that set
    /// m_replaced.
    /// </summary>
    internal bool InsidePath;

    /// <summary>
    /// Every override below uses the same guard: it forwards to the base renderer only until
    /// m_replaced is set.
    /// </summary>
    public override void EnterBookmark(GarmenixBookmark node)
    {
        if (!m_replaced)
        {
            base.EnterBookmark(node);
        }
    }

    public override void LeaveCanvas(GarmenixCanvas node)
    {
        if (!m_replaced)
        {
            base.LeaveCanvas(node);
        }
    }

    public override void EnterCanvas(GarmenixCanvas node)
    {
        if (!m_replaced)
        {
            base.EnterCanvas(node);
        }
    }

    public override void EnterComboBox(GarmenixComboBox node)
    {
        if (!m_replaced)
        {
            base.EnterComboBox(node);
        }
    }

    public override void EnterCheckBox(GarmenixCheckBox node)
    {
        if (!m_replaced)
        {
            base.EnterCheckBox(node);
        }
    }

    public override void EnterTextField(GarmenixTextField node)
    {
        if (!m_replaced)
        {
            base.EnterTextField(node);
        }
    }

    public override void EnterGlyphs(GarmenixGlyphs node)
    {
        if (!m_replaced)
        {
            base.EnterGlyphs(node);
        }
    }

    public override void EnterOutlineItem(GarmenixOutlineItem node)
    {
        if (!m_replaced)
        {
            base.EnterOutlineItem(node);
        }
    }

    public override void LeavePage(GarmenixPage node)
    {
        if (!m_replaced)
        {
            base.LeavePage(node);
        }
    }

    public override void EnterPage(GarmenixPage node)
    {
        if (!m_replaced)
        {
            base.EnterPage(node);
        }
    }

    /// <summary>
    /// Runs even after the stop while a path is open, so the base's enter and leave calls stay
    /// paired for the target path; InsidePath is cleared each time it runs.
    /// </summary>
    public override void LeavePath(GarmenixPath node)
    {
        if (!m_replaced || InsidePath)
        {
            InsidePath = false;
            base.LeavePath(node);
        }
    }

    public override void LeavePathFigure(GarmenixPathFigure node)
    {
        if (!m_replaced)
        {
            base.LeavePathFigure(node);
        }
    }

    public override void EnterPathFigure(GarmenixPathFigure node)
    {
        if (!m_replaced)
        {
            base.EnterPathFigure(node);
        }
    }

    /// <summary>
    /// The target path is still passed to base.EnterPath, but its figures and segments are then
    /// skipped because the flag is already set.
    /// </summary>
    public override void EnterPath(GarmenixPath node)
    {
        if (!m_replaced)
        {
            if (node == m_nodeToRasterize)
            {
                m_replaced = true;
            }

            InsidePath = true;
            base.EnterPath(node);
        }
    }

    public override void EnterPolyLineSegment(GarmenixPolyLineSegment node)
    {
        if (!m_replaced)
        {
            base.EnterPolyLineSegment(node);
        }
    }

    public override void EnterBlock(BezierSegment2 node)
    {
        if (!m_replaced)
        {
            base.EnterBlock(node);
        }
    }

    /// <summary>
    /// Unlike EnterPath, the flag is set after the base call, so the target image is rendered and
    /// only later nodes are skipped.
    /// </summary>
    public override void EnterItem(RasterNode node)
    {
        if (!m_replaced)
        {
            base.EnterItem(node);
            if (node == m_rasterized)
            {
                m_replaced = true;
            }
        }
    }

    /// <summary>
    /// Does nothing for a null node, a missing or opaque fill, or a brush kind other than solid or
    /// texture.
    /// </summary>
    public void RasterizePath(GarmenixPath node)
    {
        if (node == null || node.Fill == null)
        {
            return;
        }

        if (!HasTransparency(node.Fill))
        {
            return;
        }

        if (node.Fill.GetBrushType() == BrushKind.Solid)
        {
            RasterizeSolidPath(node);
            return;
        }

        if (node.Fill.GetBrushType() == BrushKind.Texture)
        {
            RasterizeTexturePath(node);
        }
    }

    /// <summary>
    /// A solid brush counts as transparent when its alpha is below 255. A texture counts only when
    /// its bitmap has an alpha pixel format and its statistics report transparent pixels.
    /// </summary>
    private static bool HasTransparency(BrushBase fill)
    {
        switch (fill.GetBrushType())
        {
            case BrushKind.Solid:
                if (((SolidFillBrush)fill).GetBrush().GetAlpha() == 255)
                {
                    return false;
                }

                return true;
            case BrushKind.Texture:
                using (BitMatrix bitmap = new BitMatrix(((ImageFill)fill).GetImage()))
                {
                    if (!Image.IsAlphaPixelFormat(bitmap.GetBitmap().PixelFormat))
                    {
                        return false;
                    }

                    return bitmap.GetStatistics(false, false).HasTransparentPixels();
                }
            default:
                return false;
        }
    }

    private void RasterizeTexturePath(GarmenixPath node)
    {
        ImageFill fill = (ImageFill)node.Fill;
        // The checks are repeated on a BitMatrix built from the fill itself, so a texture that
        // HasTransparency found transparent can still return here.
        using (BitMatrix source = new BitMatrix(fill))
        {
            if (!Image.IsAlphaPixelFormat(source.GetBitmap().PixelFormat))
            {
                return;
            }

            if (!source.GetStatistics(false, false).HasTransparentPixels())
            {
                return;
            }

            // Rendering the page below then stops at this path, so pageBitmap holds only what was
            // drawn before it.
            m_nodeToRasterize = node;
            // The page is assumed to be the root; a root that is not an GarmenixPage makes page null
            // and throws on page.Width.
            GarmenixNode root = node;
            while (root.Parent != null)
            {
                root = root.Parent;
            }

            GarmenixPage page = root as GarmenixPage;
            using (Bitmap pageBitmap = new Bitmap(page.Width, page.Height))
            {
                using (Graphics pageGraphics = Graphics.FromImage(pageBitmap))
                {
                    RenderNode(page, pageGraphics);
                    pageGraphics.ResetTransform();
                    pageGraphics.PageUnit = GraphicsUnit.Point;
                    pageGraphics.PageScale = 1f;
                    // Both matrices are inverted so the page bitmap and the path can be brought
                    // from page space back into the fill's own space.
                    Matrix pathInverse = TransformSerializer.ToGdiMatrix(((CompositeNodeBase)node).GetTransform());
                    Matrix fillInverse = TransformSerializer.ToGdiMatrix(fill.GetTransform());
                    pathInverse.Invert();
                    fillInverse.Invert();
                    // The path and the brush get this 0.75 scale; the bounds below are multiplied
                    // by 4/3, its reciprocal, to undo it.
                    float scale = 0.75f;
                    PathGeometry geometry = new PathGeometry();
                    node.Accept(geometry);
                    GraphicsPath path = geometry.ToGraphicsPath();
                    path.Transform(fillInverse);
                    using (Matrix scaleMatrix = new Matrix(scale, 0f, 0f, scale, 0f, 0f))
                    {
                        path.Transform(scaleMatrix);
                    }
                    TextureBrush brush = (TextureBrush)BrushConverter.CreateBrush(node.Fill);
                    brush.MultiplyTransform(fillInverse);
                    brush.ScaleTransform(scale, scale);

                    // The bounds start at zero and are seeded from the first point only when the
                    // path has points.
                    float minX = 0f;
                    float minY = 0f;
                    float maxX = 0f;
                    float maxY = 0f;
                    PointF[] pathPoints = path.PathPoints;
                    if (path.PointCount > 0)
                    {
                        minX = pathPoints[0].X;
                        minY = pathPoints[0].Y;
                        maxX = minX;
                        maxY = minY;
                    }

                    for (int i = 0; i < path.PointCount; i++)
                    {
                        PointF point = pathPoints[i];
                        if (minX > point.X)
                        {
                            minX = point.X;
                        }

                        if (minY > point.Y)
                        {
                            minY = point.Y;
                        }

                        if (maxX < point.X)
                        {
                            maxX = point.X;
                        }

                        if (maxY < point.Y)
                        {
                            maxY = point.Y;
                        }
                    }

                    minX = minX * 4f / 3f;
                    maxX = maxX * 4f / 3f;
                    minY = minY * 4f / 3f;
                    maxY = maxY * 4f / 3f;

                    // scaleX and scaleY enlarge the target when the combined inverse scale would
                    // shrink it. With fillInverse 0.5 and pathInverse 1, the product 0.375 becomes
                    // 1/0.375, about 2.67; factors of 0, or of 1 or more, leave 1.
                    float scaleX = Math.Abs(fillInverse.Elements[0] * pathInverse.Elements[0] * 0.75f);
                    float scaleY = Math.Abs(fillInverse.Elements[3] * pathInverse.Elements[3] * 0.75f);
                    scaleX = scaleX != 0f && scaleX < 1f ? 1f / scaleX : 1f;
                    scaleY = scaleY != 0f && scaleY < 1f ? 1f / scaleY : 1f;

                    // Example: bounds of 0 to 30 after the 0.75 scale become 0 to 40, giving a
                    // width of (int)(40 * 2.67) = 106.
                    int width = (int)((maxX - minX) * scaleX);
                    int height = (int)((maxY - minY) * scaleY);
                    using (BitMatrix target = new BitMatrix(width, height))
                    {
                        using (Graphics graphics = Graphics.FromImage(target.GetBitmap()))
                        {
                            graphics.PageUnit = GraphicsUnit.Point;
                            graphics.PageScale = 1f;
                            graphics.TranslateTransform(-1f, 0f);
                            // The page bitmap is drawn through both inverse transforms, the 0.75
                            // scale and the enlargement, so the background under the path lines up
                            // with the enlarged target.
                            graphics.MultiplyTransform(fillInverse);
                            graphics.MultiplyTransform(pathInverse);
                            graphics.ScaleTransform(0.75f, 0.75f, MatrixOrder.Append);
                            graphics.ScaleTransform(scaleX, scaleY, MatrixOrder.Append);
                            graphics.DrawImage(pageBitmap, 0, 0);
                            graphics.ResetTransform();
                            // The path and the brush get the same enlargement, so the texture is
                            // painted over that background in the matching place.
                            using (Matrix enlargeMatrix = new Matrix(scaleX, 0f, 0f, scaleY, 0f, 0f))
                            {
                                path.Transform(enlargeMatrix);
                            }
                            brush.ScaleTransform(scaleX, scaleY, MatrixOrder.Append);
                            graphics.FillPath(brush, path);
                            using (MemoryStream stream = new MemoryStream())
                            {
                                // The result is saved in the same format as the source texture and
                                // wrapped in a new ImageFill that keeps the old image settings and
                                // viewport.
                                target.Save(stream, source.GetFormat());
                                ImageFill rasterizedFill = new ImageFill(StringUtil.ReadAllBytes(stream));
                                rasterizedFill.SetImageSettings(fill.GetImageSettings());
                                // Prepending 1/scaleX and 1/scaleY to the fill transform offsets
                                // the enlargement, so the larger bitmap maps back to the old
                                // texture's size.
                                fill.GetTransform().Scale(1f / scaleX, 1f / scaleY, MatrixOrder.Prepend);
                                rasterizedFill.SetTransform(fill.GetTransform());
                                rasterizedFill.SetViewport(fill.GetViewport());
                                node.Fill = rasterizedFill;
                            }
                        }
                    }

                    // These objects are not in using blocks and are released here once the new
                    // fill is set.
                    brush.Dispose();
                    path.Dispose();
                    fillInverse.Dispose();
                    pathInverse.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Produces an opaque JPEG of the path's bounding box. The path is drawn over the page content
    /// beneath it, with white where nothing was drawn.
    /// </summary>
    private void RasterizeSolidPath(GarmenixPath node)
    {
        RectangleF boundingBox = new BoundsCalculator().GetBounds(node);
        GarmenixNode root = node;
        while (root.Parent != null)
        {
            root = root.Parent;
        }

        GarmenixPage page = root as GarmenixPage;
        using (Bitmap bitmap = new Bitmap(page.Width, page.Height))
        {
            using (Graphics graphics3 = Graphics.FromImage(bitmap))
            {
                // The background is white because JPEG keeps no alpha.
                graphics3.FillRectangle(Brushes.White, new Rectangle(Point.Empty, bitmap.Size));
                // The first pass draws the page up to this path. Resetting the flag and the target
                // then lets the second pass render the path itself on top.
                m_nodeToRasterize = node;
                RenderNode(page, graphics3);
                m_replaced = false;
                m_nodeToRasterize = null;
                RenderNode(node, graphics3);
                Matrix matrix = new Matrix();
                // The bounding-box size is scaled by 4/3 and rounded up to whole numbers for the
                // crop bitmap.
                matrix.Scale(1.3333334f, 1.3333334f);
                PointF[] points = new PointF[1] { boundingBox.Size.ToPointF() };
                matrix.TransformPoints(points);
                int num = (int)Math.Ceiling((double)points[0].X);
                int num2 = (int)Math.Ceiling((double)points[0].Y);
                // num3 and num4 are the fraction, zero or negative, that rounding up added. A
                // width of 31 scales to 41.33 and rounds to 42, giving (41.33 - 42) / 41.33, about
                // -0.016.
                float num3 = (points[0].X - (float)num) / points[0].X;
                float num4 = (points[0].Y - (float)num2) / points[0].Y;
                using (Bitmap bitmap2 = new Bitmap(num, num2))
                {
                    using (Graphics graphics5 = Graphics.FromImage(bitmap2))
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            Matrix transform = graphics5.Transform;
                            PointF[] points2 = new PointF[1] { boundingBox.Location };
                            matrix.TransformPoints(points2);
                            // Shifting by the scaled bounding-box origin crops the page bitmap so
                            // the box's top-left corner lands at 0,0.
                            transform.Translate(0f - points2[0].X, 0f - points2[0].Y);
                            graphics5.Transform = transform;
                            transform.Dispose();
                            graphics5.DrawImage(bitmap, 0, 0);
                            ImageEncoderHelper.SaveJpeg(bitmap2, memoryStream, 100);
                            ImageFill imageFill = new ImageFill(memoryStream.ToArray());
                            imageFill.GetTransform().Translate(boundingBox.X, boundingBox.Y);
                            matrix.Dispose();
                            matrix = new Matrix();
                            // The fill is placed at the box's origin and scaled by 0.75 reduced by
                            // the rounding fraction, 0.75 * (1 - 0.016) ≈ 0.738 in the example, so
                            // the rounded-up bitmap maps back onto the box.
                            matrix.Scale(0.75f + 0.75f * num3, 0.75f + 0.75f * num4);
                            imageFill.GetTransform().Multiply(TransformSerializer.FromGdiMatrix(matrix));
                            matrix.Dispose();
                            node.Fill = imageFill;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Renders the page up to and including this image node, crops it at the node's bounds and
    /// resamples the crop to the image's own pixel size on white. It returns the result as a JPEG
    /// RasterNode with the original clip, size, colour profile, effects and mask; the given node is
    /// not replaced.
    /// </summary>
    public RasterNode RasterizeImage(RasterNode node)
    {
        m_rasterized = node;
        GarmenixNode root = node;
        while (root.Parent != null)
        {
            root = root.Parent;
        }

        GarmenixPage page = root as GarmenixPage;
        RectangleF imageBounds;
        // The encoded image is decoded only to read its pixel size, which becomes the output size.
        using (MemoryStream stream = new MemoryStream(node.ImageData()))
        {
            using (Image image = Image.FromStream(stream))
            {
                Size size = image.Size;
                float width = size.Width;
                size = image.Size;
                imageBounds = new RectangleF(0f, 0f, width, size.Height);
            }
        }

        RectangleF bounds = node.Bounds();
        using (Bitmap bitmap = new Bitmap(page.Width, page.Height))
        {
            using (Graphics graphics3 = Graphics.FromImage(bitmap))
            {
                RenderNode(page, graphics3);
                SizeF relatedSize = node.Size();
                // The crop canvas is at least as large as both the node and the page, converted by
                // UnitConverter2.ToPixels.
                int width2 = UnitConverter2.ToPixels((double)Math.Max(relatedSize.Width, page.ActualWidth));
                int height = UnitConverter2.ToPixels((double)Math.Max(node.Size().Height, page.ActualHeight));
                using (Bitmap bitmap2 = new Bitmap(width2, height))
                {
                    using (Graphics graphics4 = Graphics.FromImage(bitmap2))
                    {
                        graphics4.PageUnit = GraphicsUnit.Point;
                        graphics4.PageScale = 1f;
                        // Shifting by the bounds' origin and undoing graphics3's transform puts
                        // the node's top-left corner at 0,0 of bitmap2.
                        graphics4.TranslateTransform(0f - bounds.Location.X, 0f - bounds.Location.Y);
                        using (Matrix matrix = graphics3.Transform)
                        {
                            matrix.Invert();
                            graphics4.MultiplyTransform(matrix);
                        }
                        graphics4.DrawImage(bitmap, PointF.Empty);
                    }

                    using (Bitmap bitmap3 = new Bitmap((int)imageBounds.Width, (int)imageBounds.Height))
                    {
                        using (Graphics graphics2 = Graphics.FromImage(bitmap3))
                        {
                            graphics2.PageUnit = GraphicsUnit.Point;
                            graphics2.PageScale = 1f;
                            // Maps the bounds' device size at 96 onto the image's pixel size, so
                            // the crop fills bitmap3. For example, bounds 200 device pixels across
                            // drawn into a 400-pixel image scale by 2.
                            graphics2.ScaleTransform(imageBounds.Width / UnitConverter2.ToDeviceWidth((double)bounds.Width, 96d), imageBounds.Height / UnitConverter2.ToDeviceHeight((double)bounds.Height, 96d));
                            // The ground under the crop is white because JPEG keeps no alpha.
                            graphics2.Clear(Color.White);
                            graphics2.DrawImage(bitmap2, PointF.Empty);
                        }

                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            bitmap3.Save(memoryStream, ImageFormat.Jpeg);
                            memoryStream.Seek(0L, SeekOrigin.Begin);
                            RasterNode rasterNode = new RasterNode(node.GetClip(), node.Size(), memoryStream.ToArray(), node.ColorProfile(), node.Effects());
                            rasterNode.SetMask(node.Mask());
                            return rasterNode;
                        }
                    }
                }
            }
        }
    }
}
