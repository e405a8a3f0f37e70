/*
 * Draws a Garmenix node tree onto an imaging Graphics by acting as its visitor. RenderNode
 * switches to pixel units, batches drawing between BeginUpdate and EndUpdate, refreshes the font
 * cache and visits the node. The Begin/End and Draw callbacks then push and pop transform and clip
 * state per node, build paths through GraphicsPathBuilder, and fill, stroke, write text or place
 * raster images. Brushes, pens, fonts and images created along the way are collected and disposed
 * only after EndUpdate has run. MeasureScaledNode and GetFitScale wrap RenderNode with a temporary
 * offset-and-scale transform, and BlendImageRegion merges pixels with raster operations for masked
 * fills and or/and/xor images.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.Extensions;
using SelneNo.Sources;
using Aspose.Rendering;
using Aspose.Rendering.Garmenix;
using Matrix = SelneNo.Matrix;

internal sealed class ImagingCanvasRenderer : RenderVisitor
{
    /// <summary>
    /// One shared default StringFormat is used for every DrawString call and every text outline
    /// shape.
    /// </summary>
    private static readonly StringFormat stringFormat;

    private readonly Graphics graphics;

    /// <summary>
    /// Saved transforms, pushed only when PathValidator.HasLineStyle is true for a node. PopState
    /// pops under the same check, so both calls must get the same answer for the node.
    /// </summary>
    private readonly Stack<Matrix> transformStack;

    /// <summary>
    /// Deep copies of earlier clips, pushed only when a clip existed. An empty stack at pop time
    /// therefore means the clip was null and is restored to null.
    /// </summary>
    private readonly Stack<Region> clipStack;

    private readonly GraphicsPathBuilder pathBuilder;

    /// <summary>
    /// Everything created for drawing is kept here until RenderNode's finally, after EndUpdate.
    /// </summary>
    private readonly List<IDisposable> disposables;

    static ImagingCanvasRenderer()
    {
        stringFormat = new StringFormat();
    }

    public ImagingCanvasRenderer(Graphics graphics)
    {
        if (graphics == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523011738));
        }
        this.graphics = graphics;
        // A non-null transform is required because later code copies it and reads its elements.
        if (this.graphics.Transform == null)
        {
            this.graphics.Transform = new Matrix();
        }
        transformStack = new Stack<Matrix>();
        clipStack = new Stack<Region>();
        pathBuilder = new GraphicsPathBuilder();
        disposables = new List<IDisposable>();
    }

    public void RenderNode(GarmenixNode node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523012444));
        }
        // The caller's unit and scale are saved, drawing happens in pixels at scale 1, and both
        // are restored in the outer finally.
        GraphicsUnit pageUnit = graphics.PageUnit;
        float pageScale = graphics.PageScale;
        graphics.PageUnit = GraphicsUnit.Pixel;
        graphics.PageScale = 1f;
        graphics.BeginUpdate();
        try
        {
        using (FontFileCleaner fontCleaner = new FontFileCleaner())
        {
            // Any cached font instance is dropped before it is fetched and refreshed, and dropped
            // again in the inner finally.
            FontCache2.ReleaseInstance();
            try
            {
                FontCache2.GetInstance().Refresh(true);
                // The node is visited only when dpsn() returns true. Otherwise nothing is drawn,
                // but all cleanup still runs.
                if (node.dpsn())
                {
                    node.Visit(this);
                }
            }
            finally
            {
                // Batched drawing is flushed with EndUpdate before the font cache is released. A
                // new update is then opened so the outer finally's EndUpdate still has a matching
                // BeginUpdate.
                if (graphics.IsInBeginUpdateCall)
                {
                    graphics.EndUpdate();
                    graphics.BeginUpdate();
                }
                FontCache2.ReleaseInstance();
            }
        }
        }
        finally
        {
            graphics.EndUpdate();
            // Disposal happens after EndUpdate, and the list is cleared so a later render starts
            // empty.
            foreach (IDisposable item in disposables)
            {
                item.Dispose();
            }
            disposables.Clear();
            graphics.PageScale = pageScale;
            graphics.PageUnit = pageUnit;
        }
    }

    public SizeF MeasureScaledNode(GarmenixNode node, SizeF size, float offsetX, float offsetY, float scale)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523012444));
        }
        if (scale <= 0f)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1523012402));
        }
        // Points are scaled first and then moved by the offset, because the scale is prepended
        // after the translation. So offsetX and offsetY are not scaled.
        Matrix matrix = CreateTranslatedMatrix(graphics, offsetX, offsetY);
        matrix.Scale(scale, scale, MatrixOrder.Prepend);
        Matrix transform = graphics.Transform;
        graphics.Transform = matrix;
        // Restored also when RenderNode throws, so the scaled transform never stays on the
        // Graphics.
        try
        {
            RenderNode(node);
        }
        finally
        {
            graphics.Transform = transform;
        }
        // This runs after RenderNode has restored the caller's PageUnit, so the size is converted
        // for that unit. With PageUnit Point and PageScale 1 the divisor is (1,1): size 100×50 at
        // scale 2 returns 200×100.
        PointF pageSize = ConvertFromPixels(size.ToPointF(), graphics);
        return new SizeF(pageSize.X * scale, pageSize.Y * scale);
    }

    public float GetFitScale(GarmenixNode node, SizeF size, float offsetX, float offsetY, float width, float height)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523012444));
        }
        if (width <= 0f)
        {
            throw new ArgumentOutOfRangeException(string.Format(StringTable.GetString(1523012379), width));
        }
        if (height <= 0f)
        {
            throw new ArgumentOutOfRangeException(string.Format(StringTable.GetString(1523012590), height));
        }
        Matrix matrix = CreateTranslatedMatrix(graphics, offsetX, offsetY);
        // The smaller ratio makes the node fit both ways. A 400×100 size into 200×100 gives ratios
        // 0.5 and 1, so the scale is 0.5. A zero size dimension gives an infinite ratio, and Min
        // picks the other one.
        float scaleX = width / size.Width;
        float scaleY = height / size.Height;
        float scale = Math.Min(scaleX, scaleY);
        matrix.Scale(scale, scale, MatrixOrder.Prepend);
        Matrix transform = graphics.Transform;
        graphics.Transform = matrix;
        RenderNode(node);
        graphics.Transform = transform;
        return scale;
    }

    /// <summary>
    /// Merges image into the target canvas one row at a time. Fully transparent source pixels
    /// (value 0) never change the target. Source rows and columns start at the clipped offset, so
    /// when the bounds stick out above or left of the canvas only the visible part is drawn.
    /// </summary>
    public void BlendImageRegion(Image image, Rectangle bounds, RasterOperation operation)
    {
        RasterImage target = (RasterImage)graphics.Image;
        RasterImage source = (RasterImage)image;
        if (target == null)
        {
            return;
        }
        // Negative sizes are flipped into a positive box: X=10 with Width=-4 becomes X=6, Width=4.
        if (bounds.Width < 0)
        {
            bounds.X += bounds.Width;
            bounds.Width = -bounds.Width;
        }
        if (bounds.Height < 0)
        {
            bounds.Y += bounds.Height;
            bounds.Height = -bounds.Height;
        }
        // A box wholly outside the canvas draws nothing.
        if (bounds.X > target.Width || bounds.Y > target.Height)
        {
            return;
        }
        if (bounds.Right < 0 || bounds.Bottom < 0)
        {
            return;
        }
        // Source pixel coordinates must match offsets inside bounds, so the image is resized in
        // place to the box size. source and image are the same object.
        if (image.Width != bounds.Width || image.Height != bounds.Height)
        {
            image.Resize(bounds.Width, bounds.Height, ResizeType.HighQualityResample);
        }
        Rectangle region = Rectangle.Intersect(target.Bounds, bounds);
        int bottom = region.Bottom;
        int width = region.Width;
        int targetRow = region.Y;
        // Example: bounds.Y = -3 clips to region.Y = 0, so reading starts at source row 3.
        int sourceRow = region.Y - bounds.Y;
        while (targetRow < bottom)
        {
            Rectangle sourceLine = new Rectangle(region.X - bounds.X, sourceRow, width, 1);
            Rectangle targetLine = new Rectangle(region.X, targetRow, width, 1);
            int[] sourcePixels = source.LoadArgb32Pixels(sourceLine);
            int[] targetPixels = target.LoadArgb32Pixels(targetLine);
            for (int i = 0; i < width; i++)
            {
                int value = sourcePixels[i];
                int value2 = targetPixels[i];
                if (value != 0)
                {
                    switch (operation)
                    {
                        case RasterOperation.and:
                            value2 &= value;
                            break;
                        case RasterOperation.xor:
                            value2 ^= value;
                            break;
                        // Besides the and and xor cases, or ORs the pixel in; any other operation
                        // copies the source pixel over the target.
                        default:
                            if (operation == RasterOperation.or)
                            {
                                value2 |= value;
                            }
                            else
                            {
                                value2 = value;
                            }
                            break;
                    }
                    targetPixels[i] = value2;
                }
            }
            // Each row is written back before the next row is loaded.
            target.SaveArgb32Pixels(targetLine, targetPixels);
            targetRow++;
            sourceRow++;
        }
    }

    public override void DrawGlyphs(GarmenixGlyphs glyphs)
    {
        // Text whose dpqv().akei() is below 0.1 is skipped before PushState, so no PopState is
        // owed.
        if (glyphs.dpqv().akei() < 0.1f)
        {
            return;
        }
        PushState(glyphs);
        PointF location = new PointF(glyphs.dpro(), glyphs.dprm());
        // Moves x left by 0.168 × akei(); for a value of 20 that is 3.36 pixels.
        location.X -= glyphs.dpqv().akei() * 0.168f;
        // Fill needs the fill bit and a non-null brush holder. A holder of type 0 is also read as
        // a SolidBrushHolder and skipped when its color is fully transparent.
        if ((glyphs.dpqt() & TextRenderingMode.FillText) == TextRenderingMode.FillText && glyphs.dpqx() != null && (glyphs.dpqx().GetBrushType() != 0 || ((SolidBrushHolder)glyphs.dpqx()).GetBrush() != ArgbColor.Color00000000))
        {
            Brush brush = CreateBrush(glyphs.dpqx());
            Font font = new Font(glyphs.dpqv().akeh(), glyphs.dpqv().akei(), GraphicsConversions.ToAspose(glyphs.dpqv().akec()), GraphicsUnit.Pixel);
            graphics.DrawString(glyphs.qni(), font, brush, location, stringFormat);
            disposables.Add(brush);
            disposables.Add(font);
        }
        // Stroking also needs non-null text, a pen holder with a visible brush, and dprc() above
        // 0.0001.
        if ((glyphs.dpqt() & TextRenderingMode.StrokeText) == TextRenderingMode.StrokeText && glyphs.qni() != null && glyphs.dpra() != null && glyphs.dpra().btlr() != null && (glyphs.dpra().btlr().GetBrushType() != 0 || ((SolidBrushHolder)glyphs.dpra().btlr()).GetBrush() != ArgbColor.Color00000000) && glyphs.dprc() > 0.0001f)
        {
            // The text is turned into a path by placing a TextShape in a box of the measured text
            // size at the same shifted location. That path is then stroked.
            GraphicsPath graphicsPath = new GraphicsPath();
            Font font2 = new Font(glyphs.dpqv().akeh(), glyphs.dpqv().akei(), GraphicsConversions.ToAspose(glyphs.dpqv().akec()), GraphicsUnit.Pixel);
            Figure figure = new Figure();
            System.Drawing.SizeF sizeF = glyphs.dpqv().akev(glyphs.qni());
            SizeF szText = new SizeF(sizeF.Width, sizeF.Height);
            SelneNo.Shapes.TextShape shape = new SelneNo.Shapes.TextShape(glyphs.qni(), new RectangleF(location, szText), font2, stringFormat);
            figure.AddShape(shape);
            graphicsPath.AddFigure(figure);
            Pen pen = DrawingTypeConverter.ToImagingPen(glyphs.dpra());
            graphics.DrawPath(pen, graphicsPath);
            disposables.Add(pen);
            disposables.Add(font2);
            disposables.Add(graphicsPath);
        }
        PopState(glyphs);
    }

    public override void BeginCanvas(GarmenixCanvas canvas)
    {
        PushState(canvas);
    }

    public override void EndCanvas(GarmenixCanvas canvas)
    {
        PopState(canvas);
    }

    public override void BeginPath(GarmenixPath path)
    {
        PushState(path);
        pathBuilder.BeginPath(path);
    }

    public override void EndPath(GarmenixPath path)
    {
        pathBuilder.EndPath(path);
        if (path.ayjg() != null)
        {
            Brush brush = CreateBrush(path.ayjg());
            // Fill mode 9 goes through a mask instead of filling the canvas directly.
            if (path.dptt() == 9)
            {
                FillPathMasked(brush, pathBuilder.GetPath(), path.dptt());
            }
            else
            {
                graphics.FillPath(brush, pathBuilder.GetPath());
            }
            disposables.Add(brush);
        }
        if (path.ayje() != null)
        {
            Pen pen = DrawingTypeConverter.ToImagingPen(path.ayje());
            graphics.DrawPath(pen, pathBuilder.GetPath());
            disposables.Add(pen);
        }
        PopState(path);
    }

    private void FillPathMasked(Brush brush, GraphicsPath path, int fillMode)
    {
        if (fillMode == 9)
        {
            // The path is painted onto a blank, fully transparent image with the canvas's size,
            // options and transform, then ANDed into the canvas. Pixels outside the path stay 0
            // and are skipped by BlendImageRegion, so only pixels under the path change. The
            // temporary stream and image are disposed when the using blocks end.
            ImageOptionsBase originalOptions = graphics.Image.GetOriginalOptions();
            using (TempFileStream stream = new TempFileStream())
            {
                originalOptions.Source = new StreamSource(stream);
                using (Image image = Image.Create(originalOptions, graphics.Image.Width, graphics.Image.Height))
                {
                    Graphics maskGraphics = new Graphics(image);
                    maskGraphics.Transform = graphics.Transform;
                    maskGraphics.Clear(Color.FromArgb(0, 0, 0, 0));
                    maskGraphics.FillPath(brush, path);
                    BlendImageRegion(image, new Rectangle(0, 0, image.Width, image.Height), RasterOperation.and);
                }
            }
        }
    }

    /// <summary>
    /// Only two corners are mapped, so under rotation this is the box between the mapped corners,
    /// not a bounding box. A flip gives a negative size, which BlendImageRegion normalizes.
    /// </summary>
    private Rectangle TransformRectangle(RectangleF rectangle)
    {
        PointF[] points = new PointF[2]
        {
            rectangle.Location,
            new PointF(rectangle.Right, rectangle.Bottom)
        };
        graphics.Transform.TransformPoints(points);
        float x = points[0].X;
        float y = points[0].Y;
        float x2 = points[1].X;
        float y2 = points[1].Y;
        return Rectangle.Round(new RectangleF(x, y, x2 - x, y2 - y));
    }

    public override void BeginFigure(GarmenixPathFigure figure)
    {
        pathBuilder.BeginFigure(figure);
    }

    public override void EndFigure(GarmenixPathFigure figure)
    {
        pathBuilder.EndFigure(figure);
    }

    public override void DrawSegment(GarmenixPolyLineSegment segment)
    {
        pathBuilder.DrawSegment(segment);
    }

    public override void DrawItem(BezierNode item)
    {
        pathBuilder.DrawItem(item);
    }

    public override void DrawShape(RasterImageNode node)
    {
        // If drawing throws for any reason, it is retried once with a clone whose source is empty;
        // an exception from that retry propagates.
        try
        {
            DrawRasterImage(node);
        }
        catch
        {
            DrawRasterImage(RasterImageNode.CloneWithEmptySource(node));
        }
    }

    /// <summary>
    /// Keeps the current linear part and converts the current translation (M31, M32) with
    /// ConvertToPixels. The converted offset is then prepended so it applies before that transform.
    /// </summary>
    private static Matrix CreateTranslatedMatrix(Graphics graphics, float offsetX, float offsetY)
    {
        Matrix transform = graphics.Transform;
        PointF origin = ConvertToPixels(new PointF(transform.M31, transform.M32), graphics);
        float[] elements = transform.Elements;
        Matrix matrix = new Matrix(elements[0], elements[1], elements[2], elements[3], origin.X, origin.Y);
        PointF offset = ConvertToPixels(new PointF(offsetX, offsetY), graphics);
        matrix.Translate(offset.X, offset.Y, MatrixOrder.Prepend);
        return matrix;
    }

    /// <summary>
    /// Converts each axis from the current PageUnit through UnitConverter2 and then multiplies by
    /// PageScale. World and Point pass through unchanged, so with PageScale 2 the point (3,4)
    /// becomes (6,8). Display uses 100 dpi when both DPI values are at least 300, Document uses 300
    /// dpi, and unknown units throw.
    /// </summary>
    internal static PointF ConvertToPixels(PointF point, Graphics graphics)
    {
        switch (graphics.PageUnit)
        {
            case GraphicsUnit.Inch:
                point.X = (float)UnitConverter2.InchesToPoints(point.X);
                point.Y = (float)UnitConverter2.InchesToPoints(point.Y);
                break;
            case GraphicsUnit.Millimeter:
                point.X = (float)UnitConverter2.MillimetersToPoints(point.X);
                point.Y = (float)UnitConverter2.MillimetersToPoints(point.Y);
                break;
            case GraphicsUnit.Pixel:
                point.X = (float)UnitConverter2.PixelsToPointsAtDpi(point.X, graphics.DpiX);
                point.Y = (float)UnitConverter2.PixelsToPointsAtDpi(point.Y, graphics.DpiY);
                break;
            case GraphicsUnit.Display:
                if (graphics.DpiX >= 300f && graphics.DpiY >= 300f)
                {
                    point.X = (float)UnitConverter2.PixelsToPointsAtDpi(point.X, 100d);
                    point.Y = (float)UnitConverter2.PixelsToPointsAtDpi(point.Y, 100d);
                }
                else
                {
                    point.X = (float)UnitConverter2.PixelsToPointsAtDpi(point.X, graphics.DpiX);
                    point.Y = (float)UnitConverter2.PixelsToPointsAtDpi(point.Y, graphics.DpiY);
                }
                break;
            case GraphicsUnit.Document:
                point.X = (float)UnitConverter2.PixelsToPointsAtDpi(point.X, 300d);
                point.Y = (float)UnitConverter2.PixelsToPointsAtDpi(point.Y, 300d);
                break;
            case GraphicsUnit.World:
            case GraphicsUnit.Point:
                break;
            default:
                throw new InvalidOperationException(StringTable.GetString(1523012540));
        }
        return new PointF(point.X * graphics.PageScale, point.Y * graphics.PageScale);
    }

    private static PointF ConvertFromPixels(PointF point, Graphics graphics)
    {
        // The conversion is a per-axis scale factor, so dividing by the image of (1,1) inverts it.
        PointF unit = ConvertToPixels(new PointF(1f, 1f), graphics);
        return new PointF(point.X / unit.X, point.Y / unit.Y);
    }

    /// <summary>
    /// The node's matrix is prepended so it applies before the transform already in place. The old
    /// clip is deep-copied first because Intersect below changes the current Clip object itself.
    /// </summary>
    private void PushState(IPathProvider provider)
    {
        if (PathValidator.HasLineStyle(provider))
        {
            Matrix value = new Matrix(graphics.Transform);
            transformStack.Push(value);
            Matrix matrix = DrawingTypeConverter.ToImagingMatrix(provider.GetStyle());
            graphics.MultiplyTransform(matrix, MatrixOrder.Prepend);
        }
        if (PathValidator.HasFillStyle(provider))
        {
            if (graphics.Clip != null)
            {
                clipStack.Push(graphics.Clip.DeepClone());
            }
            RegionClipper clipper = new RegionClipper();
            provider.GetPath().Visit(clipper);
            if (graphics.Clip == null)
            {
                graphics.Clip = clipper.GetRegion();
            }
            else
            {
                graphics.Clip.Intersect(clipper.GetRegion());
            }
        }
    }

    /// <summary>
    /// Undoes PushState in reverse order: clip first, then transform.
    /// </summary>
    private void PopState(IPathProvider provider)
    {
        if (PathValidator.HasFillStyle(provider))
        {
            if (clipStack.Count > 0)
            {
                graphics.Clip = clipStack.Pop();
            }
            else
            {
                graphics.Clip = null;
            }
        }
        if (PathValidator.HasLineStyle(provider))
        {
            graphics.Transform = transformStack.Pop();
        }
    }

    private void DrawRasterImage(RasterImageNode node)
    {
        // Rewinds the source so a stream that was already read is decoded from its start.
        // DisposeStream hands the stream to the loaded image.
        node.GetSource().Position = 0L;
        LoadOptions loadOptions = new LoadOptions();
        loadOptions.doso(true);
        loadOptions.DisposeStream = true;
        Image image = Image.Load(node.GetSource(), loadOptions);
        try
        {
        image.doci(graphics.Image.dobu().bybt(0));
        CropRegion crop = node.GetOptions();
        ImageAttributes imageAttributes = new ImageAttributes();
        if (node.GetFilter() != null)
        {
            // The filter's two colors become the low and high ends of the color key.
            imageAttributes.SetColorKey(DrawingTypeConverter.ToImagingColor(node.GetFilter().aelq()), DrawingTypeConverter.ToImagingColor(node.GetFilter().aelr()));
        }
        GraphicsUnit srcUnit = GraphicsUnit.Pixel;
        RectangleF srcRect = (RectangleF)image.Bounds;
        RectangleF dest = DrawingTypeConverter.ToImagingRectangleF(node.GetBounds());
        // Upper-left, upper-right and lower-left corners; DrawImage takes these three points and
        // infers the fourth corner.
        PointF[] array = new PointF[3]
        {
            dest.Location,
            new PointF(dest.X + dest.Width, dest.Y),
            new PointF(dest.X, dest.Y + dest.Height)
        };
        // A crop replaces the whole-image source rectangle.
        if (!CropRegion.IsNullOrZero(crop))
        {
            srcRect = DrawingTypeConverter.ToImagingRectangleF(crop.CropRectangleF(srcRect.ToGdiRectangle()));
        }
        // The or, and and xor flags blend onto the device-space box and free the image at once.
        // This path uses neither the crop nor the color key. Other flags draw normally and keep
        // the image alive until RenderNode disposes it.
        if (node.GetFlags() == RasterOperation.or || node.GetFlags() == RasterOperation.and || node.GetFlags() == RasterOperation.xor)
        {
            BlendImageRegion(image, Rectangle.Round(TransformRectangle(dest)), node.GetFlags());
            image.Dispose();
        }
        else
        {
            graphics.DrawImage(image, array, srcRect, srcUnit, imageAttributes);
            disposables.Add(image);
        }
        }
        catch
        {
            // The image is disposed here only on failure; on success it was either disposed or
            // handed to the disposables list.
            image.Dispose();
            throw;
        }
    }

    private Brush CreateBrush(BrushBase brushBase)
    {
        Brush obj = BrushConverter2.ToImagingBrush(brushBase);
        // For wrapped brushes the converted brush is treated as a TransformBrush and given the
        // wrapper's transform.
        if (brushBase is WrappedBrushBase)
        {
            ((SelneNo.Brushes.TransformBrush)obj).Transform = DrawingTypeConverter.ToImagingMatrix(((WrappedBrushBase)brushBase).GetTransform());
        }
        return obj;
    }
}
