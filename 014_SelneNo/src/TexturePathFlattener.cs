using System;
using Aspose.Drawing;
using Aspose.Rendering;

/// <summary>
/// Renderer that draws a page only up to a chosen path or image node, then skips every later
/// callback, so the bitmap holds just the content beneath that node. Each instance keeps this state
/// between calls: once suspended it stays suspended until the flag is cleared.
/// </summary>
internal sealed class TexturePathFlattener : GdiRenderer
{
    /// <summary>
    /// Image node after which rendering is suspended.
    /// </summary>
    private RasterImageNode stopImage;

    /// <summary>
    /// Path at which rendering is suspended.
    /// </summary>
    private GarmenixPath stopPath;

    /// <summary>
    /// Flag if rendering has been suspended.
    /// </summary>
    private bool suspended;

    /// <summary>
    /// Set when a path has begun, so that its end is still processed after rendering is suspended.
    /// </summary>
    internal bool pathStarted;

    public TexturePathFlattener()
    {
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixBookmark"/> is encountered.
    /// </summary>
    /// <param name="bookmark">The <see cref="T:Aspose.Rendering.GarmenixBookmark"/> object.</param>
    public override void VisitBookmark(GarmenixBookmark bookmark)
    {
        // While suspended, every visitor callback returns without drawing, so nothing after the
        // stop node reaches the bitmap.
        if (suspended)
            return;

        base.VisitBookmark(bookmark);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixCanvas"/> is encountered and after any deeper processing.
    /// </summary>
    /// <param name="canvas">The <see cref="T:Aspose.Rendering.GarmenixCanvas"/> object.</param>
    public override void EndCanvas(GarmenixCanvas canvas)
    {
        if (suspended)
            return;

        base.EndCanvas(canvas);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixCanvas"/> is encountered and before any deeper processing.
    /// </summary>
    /// <param name="canvas">The <see cref="T:Aspose.Rendering.GarmenixCanvas"/> object.</param>
    public override void BeginCanvas(GarmenixCanvas canvas)
    {
        if (suspended)
            return;

        base.BeginCanvas(canvas);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixComboBox"/> is encountered.
    /// </summary>
    /// <param name="comboBox">The <see cref="T:Aspose.Rendering.GarmenixComboBox"/> object.</param>
    public override void VisitComboBox(GarmenixComboBox comboBox)
    {
        if (suspended)
            return;

        base.VisitComboBox(comboBox);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixCheckBox"/> is encountered.
    /// </summary>
    /// <param name="checkBox">The <see cref="T:Aspose.Rendering.GarmenixCheckBox"/> object.</param>
    public override void VisitCheckBox(GarmenixCheckBox checkBox)
    {
        if (suspended)
            return;

        base.VisitCheckBox(checkBox);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixTextField"/> is encountered.
    /// </summary>
    /// <param name="textField">The <see cref="T:Aspose.Rendering.GarmenixTextField"/> object.</param>
    public override void VisitTextField(GarmenixTextField textField)
    {
        if (suspended)
            return;

        base.VisitTextField(textField);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixGlyphs"/> is encountered.
    /// </summary>
    /// <param name="glyphs">The <see cref="T:Aspose.Rendering.GarmenixGlyphs"/> object.</param>
    public override void DrawGlyphs(GarmenixGlyphs glyphs)
    {
        if (suspended)
            return;

        base.DrawGlyphs(glyphs);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixOutlineItem"/> is encountered.
    /// </summary>
    /// <param name="outlineItem">The <see cref="T:Aspose.Rendering.GarmenixOutlineItem"/> object.</param>
    public override void VisitOutlineItem(GarmenixOutlineItem outlineItem)
    {
        if (suspended)
            return;

        base.VisitOutlineItem(outlineItem);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixPage"/> is encountered and after any deeper processing.
    /// </summary>
    /// <param name="page">The <see cref="T:Aspose.Rendering.GarmenixPage"/> object.</param>
    public override void EndPage(GarmenixPage page)
    {
        if (suspended)
            return;

        base.EndPage(page);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixPage"/> is encountered and before any deeper processing.
    /// </summary>
    /// <param name="page">The <see cref="T:Aspose.Rendering.GarmenixPage"/> object.</param>
    public override void BeginPage(GarmenixPage page)
    {
        if (suspended)
            return;

        base.BeginPage(page);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixPath"/> is encountered and after any deeper processing.
    /// </summary>
    /// <param name="path">The <see cref="T:Aspose.Rendering.GarmenixPath"/> object.</param>
    public override void EndPath(GarmenixPath path)
    {
        // Skip unless rendering is active or the path was begun.
        if (suspended && !pathStarted)
            return;

        // A path that began before suspension must still reach the base EndPath; otherwise the
        // renderer's begin and end calls would be left unbalanced.
        pathStarted = false;

        base.EndPath(path);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixPathFigure"/> is encountered and after any deeper processing.
    /// </summary>
    /// <param name="pathFigure">The <see cref="T:Aspose.Rendering.GarmenixPathFigure"/> object.</param>
    public override void EndFigure(GarmenixPathFigure pathFigure)
    {
        if (suspended)
            return;

        base.EndFigure(pathFigure);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixPathFigure"/> is encountered and before any deeper processing.
    /// </summary>
    /// <param name="pathFigure">The <see cref="T:Aspose.Rendering.GarmenixPathFigure"/> object.</param>
    public override void BeginFigure(GarmenixPathFigure pathFigure)
    {
        if (suspended)
            return;

        base.BeginFigure(pathFigure);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixPath"/> is encountered and before any deeper processing.
    /// </summary>
    /// <param name="path">The <see cref="T:Aspose.Rendering.GarmenixPath"/> object.</param>
    public override void BeginPath(GarmenixPath path)
    {
        if (suspended)
            return;

        // The stop path itself is still begun and ended (pathStarted stays true), but its figures
        // and segments are skipped because suspended is already set.
        if (path == stopPath)
        {
            // Suspend rendering once the target path is reached.
            suspended = true;
        }

        pathStarted = true;
        base.BeginPath(path);
        return;
    }

    /// <summary>
    /// Called when <see cref="T:Aspose.Rendering.GarmenixPolyLineSegment"/> is encountered.
    /// </summary>
    /// <param name="polyLineSegment">The <see cref="T:Aspose.Rendering.GarmenixPolyLineSegment"/> object.</param>
    public override void DrawSegment(GarmenixPolyLineSegment polyLineSegment)
    {
        if (suspended)
            return;

        base.DrawSegment(polyLineSegment);
        return;
    }

    /// <summary>
    /// Called when a <see cref="BezierNode"/> is encountered.
    /// </summary>
    /// <param name="item">The <see cref="BezierNode"/> object.</param>
    public override void DrawItem(BezierNode item)
    {
        if (suspended)
            return;

        base.DrawItem(item);
        return;
    }

    /// <summary>
    /// Called when a <see cref="RasterImageNode"/> is encountered.
    /// </summary>
    /// <param name="image">The <see cref="RasterImageNode"/> object.</param>
    public override void DrawShape(RasterImageNode image)
    {
        if (suspended)
            return;

        // The stop image is drawn first and rendering suspends afterwards, so the image itself is
        // part of the rendered page.
        base.DrawShape(image);
        if (image == stopImage)
        {
            // Suspend rendering.
            suspended = true;
        }
        return;
    }

    /// <summary>
    /// Replaces a translucent fill of the path (a solid brush that is not
    /// fully opaque or a texture with an alpha channel) with a texture brush
    /// holding the pre-composited page content.
    /// </summary>
    /// <param name="path">
    /// The <see cref="T:Aspose.Rendering.GarmenixPath"/> to process.
    /// </param>
    public void ProcessPath(GarmenixPath path)
    {
        if (path == null)
            return;

        if (path.ayjg() == null)
            return;

        // Paths whose fill is fully opaque, or whose brush is neither solid nor texture, are left
        // unchanged.
        if (!HasTransparency(path.ayjg()))
        {
            return;
        }

        if (path.ayjg().GetBrushType() == DrBrushType.Solid)
        {
            // Bake the translucent solid fill into a texture.
            ApplySolidAlpha(path);
            return;
        }

        if (path.ayjg().GetBrushType() == DrBrushType.Texture)
        {
            // Bake the alpha texture into a new texture.
            ApplyTextureAlpha(path);
        }
    }

    /// <summary>
    /// A solid brush counts as transparent when its alpha byte is below 255. A texture counts only
    /// if its pixel format has an alpha channel and at least one pixel actually uses it; every
    /// other brush type returns false.
    /// </summary>
    private static bool HasTransparency(BrushBase brush)
    {
        switch (brush.GetBrushType())
        {
            case DrBrushType.Solid:
                {
                    return !(((SolidBrushHolder)brush).GetBrush().ckbt() == byte.MaxValue);
                }

            case DrBrushType.Texture:
                {
                    using (ImageWrapper bitmap = new ImageWrapper(((ImageTextureBrush)brush).GetImageData()))
                    {
                        return System.Drawing.Image.IsAlphaPixelFormat(bitmap.GetBitmap().PixelFormat) &&
                               bitmap.HasAlphaPixels();
                    }
                }

            default:
                return false;
        }
    }

    /// <summary>
    /// This method takes a path possessing a texture resource
    /// that has an alpha channel, composites the page content beneath it
    /// and assigns the result to the path as a new texture brush.
    /// </summary>
    /// <param name="path">
    /// The <see cref="T:Aspose.Rendering.GarmenixPath"/> to alter.
    /// </param>
    private void ApplyTextureAlpha(GarmenixPath path)
    {
        // The fill is assumed to be an ImageTextureBrush; ProcessPath only calls this for the
        // Texture brush type.
        ImageTextureBrush brush = (ImageTextureBrush)path.ayjg();
        using (ImageWrapper bitmap = new ImageWrapper(brush))
        {
            if (!System.Drawing.Image.IsAlphaPixelFormat(bitmap.GetBitmap().PixelFormat))
                return;

            if (!bitmap.HasAlphaPixels())
                return;

            // Render the page up to this path, then find the page that owns it.
            stopPath = path;
            GarmenixNode node = path;
            {
                while (node.dpsr() != null)
                {
                    node = node.dpsr();
                }
            }

            GarmenixPage page = node as GarmenixPage;

            using (System.Drawing.Bitmap imageFromDocument = new System.Drawing.Bitmap(page.dptj(), page.dptk()))
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(imageFromDocument))
            {
                // stopPath is set above, so this renders the page only up to the path, giving the
                // background to composite the texture over. The stop state is cleared afterwards.
                RenderNode(page, graphics);
                suspended = false;
                stopPath = null;
                graphics.ResetTransform();
                // The next steps work in points: 1 pt = 96/72 px, so 72 pt maps to 96 px at 96
                // DPI.
                graphics.PageUnit = System.Drawing.GraphicsUnit.Point;
                graphics.PageScale = 1.0f;

                Transform2D relativeToPathImage = brush.GetTransform();
                {
                    System.Drawing.Drawing2D.Matrix pathsImageToPageMatrix = MatrixConverter.ToMatrix(path.akwu());
                    System.Drawing.Drawing2D.Matrix relativeToPathToPageMatrix = MatrixConverter.ToMatrix(relativeToPathImage);

                    // Invert because we start with the point data on the page
                    // and we want to relocate it to the path image.
                    pathsImageToPageMatrix.Invert();
                    relativeToPathToPageMatrix.Invert();

                    // 0.75 is 72/96, the factor that converts pixels to points.
                    float scale = 0.75f;

                    // Get the path in the context of the path image in page units.
                    GraphicsPathBuilder2 pathBuilder = new GraphicsPathBuilder2();
                    path.Visit(pathBuilder);
                    System.Drawing.Drawing2D.GraphicsPath point_in_device = pathBuilder.GetPath();
                    // Move the path outline and the texture brush into the same space, so the
                    // bounds below describe the area the texture covers.
                    point_in_device.Transform(relativeToPathToPageMatrix);
                    point_in_device.Transform(new System.Drawing.Drawing2D.Matrix(scale, 0, 0, scale, 0, 0));

                    System.Drawing.TextureBrush textureBrush = (System.Drawing.TextureBrush)BrushConverter3.CreateBrush(path.ayjg());
                    textureBrush.MultiplyTransform(relativeToPathToPageMatrix);
                    textureBrush.ScaleTransform(scale, scale);

                    // Find the bounds of transformed path
                    float minX = 0, minY = 0, maxX = 0, maxY = 0;
                    // An empty path leaves all bounds at 0, which gives a zero-sized composite
                    // image.
                    if (point_in_device.PointCount > 0)
                    {
                        minX = point_in_device.PathPoints[0].X;
                        minY = point_in_device.PathPoints[0].Y;
                        maxX = minX;
                        maxY = minY;
                    }

                    for (int i = 0; i < point_in_device.PointCount; i++)
                    {
                        System.Drawing.PointF pt = point_in_device.PathPoints[i];
                        if (minX > pt.X)
                            minX = pt.X;
                        if (minY > pt.Y)
                            minY = pt.Y;
                        if (maxX < pt.X)
                            maxX = pt.X;
                        if (maxY < pt.Y)
                            maxY = pt.Y;
                    }

                    // Convert the bounds from points to pixels at 96 DPI.
                    minX = minX * 4 / 3;
                    maxX = maxX * 4 / 3;
                    minY = minY * 4 / 3;
                    maxY = maxY * 4 / 3;

                    // When the combined transform shrinks the image, its reciprocal is used to
                    // upscale and keep detail; a factor of 1 or more is clamped to 1, and a zero
                    // factor falls back to 1. Example: 0.25 gives 4, and 2 gives 1.
                    float x_scale = Math.Abs(relativeToPathToPageMatrix.Elements[0] *
                                             pathsImageToPageMatrix.Elements[0] * 0.75f);
                    float y_scale = Math.Abs(relativeToPathToPageMatrix.Elements[3] *
                                             pathsImageToPageMatrix.Elements[3] * 0.75f);

                    if (x_scale != 0)
                        x_scale = x_scale < 1f ? 1f / x_scale : 1f;
                    else
                        x_scale = 1f;

                    if (y_scale != 0)
                        y_scale = y_scale < 1f ? 1f / y_scale : 1f;
                    else
                        y_scale = 1f;

                    int width = (int)((maxX - minX) * x_scale);
                    int height = (int)((maxY - minY) * y_scale * 1);
                    using (ImageWrapper compositeImage = new ImageWrapper(width, height))
                    using (System.Drawing.Graphics compositeGraphics = System.Drawing.Graphics.FromImage(compositeImage.GetBitmap()))
                    {
                        compositeGraphics.PageUnit = System.Drawing.GraphicsUnit.Point;
                        compositeGraphics.PageScale = 1F;

                        // Draw the page background mapped into texture space at the same scale,
                        // then fill the path with the original texture on top of it.
                        compositeGraphics.TranslateTransform(-1, 0);

                        compositeGraphics.MultiplyTransform(relativeToPathToPageMatrix);
                        compositeGraphics.MultiplyTransform(pathsImageToPageMatrix);

                        compositeGraphics.ScaleTransform(0.75f, 0.75f,
                            System.Drawing.Drawing2D.MatrixOrder.Append);
                        compositeGraphics.ScaleTransform(x_scale, y_scale,
                            System.Drawing.Drawing2D.MatrixOrder.Append);

                        compositeGraphics.DrawImage(
                            imageFromDocument,
                            0,
                            0);

                        // The transform is reset so the upscaling is applied once, to the points
                        // and the brush directly, instead of being combined with the graphics
                        // transform.
                        compositeGraphics.ResetTransform();
                        point_in_device.Transform(
                            new System.Drawing.Drawing2D.Matrix(x_scale, 0, 0, y_scale, 0, 0));
                        textureBrush.ScaleTransform(x_scale, y_scale,
                            System.Drawing.Drawing2D.MatrixOrder.Append);
                        compositeGraphics.FillPath(textureBrush, point_in_device);

                        using (var ms = new System.IO.MemoryStream())
                        {
                            compositeImage.Save(ms, bitmap.GetFormat());
                            ImageTextureBrush newBrush = new ImageTextureBrush(GeneralUtils.ReadAllBytes(ms));
                            newBrush.SetMaxDimension(brush.GetMaxDimension());
                            // Undo the upscaling in the brush transform so the larger texture
                            // still covers the same page area. This changes the old brush's
                            // transform object before it is copied.
                            brush.GetTransform().Scale(1f / x_scale, 1 / y_scale,
                                System.Drawing.Drawing2D.MatrixOrder.Prepend);
                            newBrush.SetTransform(brush.GetTransform());
                            newBrush.SetWrapMode(brush.GetWrapMode());
                            path.ayjh(newBrush);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// This method takes a path possessing a global alpha value,
    /// renders the page with that path and assigns the cropped result
    /// to the path as a texture brush.
    /// </summary>
    /// <param name="path">The path to alter.</param>
    private void ApplySolidAlpha(GarmenixPath path)
    {
        BoundsCalculator boundsCalculator = new BoundsCalculator();
        System.Drawing.RectangleF drawBounds = boundsCalculator.GetBounds(path);
        // Find the page that owns the path.
        GarmenixNode node = path;
        {
            while (node.dpsr() != null)
            {
                node = node.dpsr();
            }
        }

        GarmenixPage page = node as GarmenixPage;

        // The page is filled white first, so areas where nothing is drawn come out white instead
        // of transparent in the JPEG.
        using (System.Drawing.Bitmap imageFromDocument = new System.Drawing.Bitmap(page.dptj(), page.dptk()))
        using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(imageFromDocument))
        {
            graphics.FillRectangle(
                System.Drawing.Brushes.White,
                new System.Drawing.Rectangle(
                    System.Drawing.Point.Empty,
                    imageFromDocument.Size));

            // Render the page up to the path, then reset the stop state and draw the path alone
            // over it, so the translucent fill is blended with the content beneath.
            stopPath = path;
            RenderNode(page, graphics);
            suspended = false;
            stopPath = null;
            RenderNode(path, graphics);

            System.Drawing.Drawing2D.Matrix scaleTransform = new System.Drawing.Drawing2D.Matrix();
            // The bounds are in points; 96/72 converts them to pixels. Example: 72 pt becomes 96
            // px.
            scaleTransform.Scale(96 / (float)72, 96 / (float)72);

            System.Drawing.PointF[] size = new System.Drawing.PointF[] { drawBounds.Size.ToPointF() };

            scaleTransform.TransformPoints(size);

            int width = (int)Math.Ceiling(size[0].X);
            int height = (int)Math.Ceiling(size[0].Y);
            // The fraction lost by rounding up, as zero or a negative number. Example: 10.5 px
            // rounds to 11, giving (10.5-11)/10.5 ≈ -0.048.
            float xScale = (size[0].X - width) / size[0].X;
            float yScale = (size[0].Y - height) / size[0].Y;

            using (System.Drawing.Bitmap croppedImage = new System.Drawing.Bitmap(width, height))
            using (System.Drawing.Graphics croppedGraphics = System.Drawing.Graphics.FromImage(croppedImage))
            {
                using (var ms = new System.IO.MemoryStream())
                {
                    System.Drawing.Drawing2D.Matrix currentTransform = croppedGraphics.Transform;
                    size = new System.Drawing.PointF[] { drawBounds.Location };
                    scaleTransform.TransformPoints(size);
                    // Shift the page so the top-left corner of the path bounds lands at pixel 0,0
                    // of the cropped bitmap.
                    currentTransform.Translate(-size[0].X, -size[0].Y);
                    croppedGraphics.Transform = currentTransform;
                    croppedGraphics.DrawImage(imageFromDocument, 0, 0);

                    TiffEncoderHelper.SaveJpeg(croppedImage, ms, 100);

                    // Create the new brush
                    ImageTextureBrush textureBrush = new ImageTextureBrush(ms.ToArray());
                    textureBrush.GetTransform().Translate(drawBounds.X, drawBounds.Y);

                    scaleTransform = new System.Drawing.Drawing2D.Matrix();
                    // Map pixels back to points (0.75) and correct for the rounded-up size, so the
                    // texture spans exactly the path bounds.
                    scaleTransform.Scale(0.75f + 0.75f * xScale, 0.75f + 0.75f * yScale);
                    textureBrush.GetTransform().Multiply(MatrixConverter.FromMatrix(scaleTransform));

                    path.ayjh(textureBrush);
                }
            }
        }
    }

    /// <summary>
    /// This method renders the page that holds the image node up to that node,
    /// crops the image's area and returns it as a new image node.
    /// </summary>
    /// <param name="image">The node to render.</param>
    /// <returns>A new <see cref="RasterImageNode"/> holding the rendered area.</returns>
    public RasterImageNode RenderElement(RasterImageNode image)
    {
        // Rendering stops right after this image node is drawn, until the page render ends.
        stopImage = image;
        System.Drawing.Graphics graphicsFromDocument;
        System.Drawing.Graphics graphicsFromImage;
        GarmenixPage page;
        GarmenixNode node = image;

        {
            while (node.dpsr() != null)
            {
                node = node.dpsr();
            }
        }

        page = node as GarmenixPage;

        System.Drawing.RectangleF imageLimits;

        // The source image's own pixel size becomes the size of the output bitmap.
        using (System.Drawing.Image loadedImage = System.Drawing.Image.FromStream(image.GetSource()))
            imageLimits = new System.Drawing.RectangleF(0, 0, loadedImage.Size.Width, loadedImage.Size.Height);

        System.Drawing.RectangleF drawingArea = image.GetBounds();

        using (System.Drawing.Bitmap imageFromDocument = new System.Drawing.Bitmap(page.dptj(), page.dptk()))
        using (graphicsFromDocument = System.Drawing.Graphics.FromImage(imageFromDocument))
        {
            RenderNode(page, graphicsFromDocument);
            suspended = false;
            stopImage = null;

            // Calculate the dimensions of the box
            // that we will use for cropping.
            System.Drawing.SizeF boundingBoxSize = image.GetExtent();
            // Each side of the crop box is the larger of the image extent and the page measure,
            // converted to pixels.
            int boundingBoxWidth = UnitConverter2.PointsToPixelsRounded(Math.Max(
                boundingBoxSize.Width, page.dptg()));
            boundingBoxSize = image.GetExtent();
            int boundingBoxHeight = UnitConverter2.PointsToPixelsRounded(Math.Max(
                boundingBoxSize.Height, page.dpth()));

            using (System.Drawing.Bitmap drawingBitmap =
                new System.Drawing.Bitmap(
                    boundingBoxWidth,
                    boundingBoxHeight))
            {
                using (graphicsFromImage =
                    System.Drawing.Graphics.FromImage(drawingBitmap))
                {
                    graphicsFromImage.PageUnit = System.Drawing.GraphicsUnit.Point;
                    graphicsFromImage.PageScale = 1.0f;
                    graphicsFromImage.TranslateTransform(
                        -drawingArea.Location.X,
                        -drawingArea.Location.Y);
                    // The document graphics transform is inverted so the rendered page maps back
                    // to point coordinates before the image's offset is applied.
                    System.Drawing.Drawing2D.Matrix invert = graphicsFromDocument.Transform;
                    invert.Invert();
                    graphicsFromImage.MultiplyTransform(invert);
                    graphicsFromImage.DrawImage(
                        imageFromDocument,
                        System.Drawing.PointF.Empty);
                }

                using (
                    System.Drawing.Bitmap canvas = new System.Drawing.Bitmap(
                        (int)imageLimits.Width,
                        (int)imageLimits.Height))
                {
                    using (graphicsFromImage = System.Drawing.Graphics.FromImage(canvas))
                    {
                        graphicsFromImage.PageUnit = System.Drawing.GraphicsUnit.Point;
                        graphicsFromImage.PageScale = 1.0f;
                        // Stretch the drawing area to the size of the source image.
                        graphicsFromImage.ScaleTransform(
                            imageLimits.Width / UnitConverter2.PointsToPixelsMinOne(drawingArea.Width, 96),
                            imageLimits.Height / UnitConverter2.PointsToPixelsRoundedAtDpi(drawingArea.Height, 96));

                        graphicsFromImage.Clear(System.Drawing.Color.White);
                        graphicsFromImage.DrawImage(
                            drawingBitmap,
                            System.Drawing.PointF.Empty);
                    }

                    // The stream is left open and is rewound because the new node reads it from
                    // the start.
                    System.IO.MemoryStream outputMemoryStream = new System.IO.MemoryStream();
                    canvas.Save(outputMemoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                    outputMemoryStream.Seek(0, System.IO.SeekOrigin.Begin);

                    RasterImageNode dr = new RasterImageNode(image.GetOrigin(), image.GetExtent(), outputMemoryStream, image.GetOptions(), image.GetFilter());
                    dr.SetProfile(image.GetProfile());

                    return dr;
                }
            }
        }
    }

}
