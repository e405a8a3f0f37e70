/*
 * Draws a scene tree onto a Graphics target by acting as a visitor. RenderVisual switches the page
 * to pixel units, wraps the walk in BeginUpdate/EndUpdate with a freshly loaded font cache, and
 * the callbacks draw text, paths and pictures as they are reached. Nested elements push their
 * transform and clip onto two stacks on entry and pop them on exit, so every push must be matched
 * by its pop in reverse order. Path geometry builds up in one shared path builder and is filled or
 * stroked when a composite shape closes. Brushes, pens, fonts and images created while drawing are
 * disposed only after the final EndUpdate.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.Brushes;
using SelneNo.Extensions;

using Point = SelneNo.Point;
using Rectangle = SelneNo.Rectangle;
using Region = SelneNo.Region;
using SizeF = SelneNo.SizeF;
using StringFormat = SelneNo.StringFormat;
using RectangleF = SelneNo.RectangleF;
using CoreShapes = SelneNo.Shapes;
using GraphicsPath = SelneNo.GraphicsPath;
using Figure = SelneNo.Figure;

internal sealed class GraphicsRenderer : ElementVisitor
{
    /// <summary>
    /// Shared by every DrawString call and every text outline. It is created once in the static
    /// constructor.
    /// </summary>
    static readonly StringFormat DefaultStringFormat;

    readonly Graphics graphics;
    readonly Stack<Matrix> transformStack;
    readonly Stack<Region> clipStack;
    readonly PathBuilder2 pathBuilder;
    /// <summary>
    /// Collects the objects created while drawing. RenderVisual's outer finally disposes and clears
    /// them, so one list serves a whole render.
    /// </summary>
    readonly List<IDisposable> pendingDisposables;

    static GraphicsRenderer()
    {
        DefaultStringFormat = new StringFormat();
    }

    public GraphicsRenderer(Graphics graphics)
    {
        if (graphics == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312610809));

        this.graphics = graphics;

        // Makes sure a Transform exists, so later code can read, copy and multiply
        // graphics.Transform directly.
        if (this.graphics.Transform == null)
            this.graphics.Transform = new Matrix();
        transformStack = new Stack<Matrix>();
        clipStack = new Stack<Region>();
        pathBuilder = new PathBuilder2();
        pendingDisposables = new List<IDisposable>();
    }

    public void RenderVisual(SceneNode visual)
    {
        if (visual == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312610751));

        // The caller's page unit and scale are saved here and restored in the outer finally, even
        // if drawing throws. The walk itself runs in pixels at scale 1.
        var pageUnit = graphics.PageUnit;
        var pageScale = graphics.PageScale;
        graphics.PageUnit = GraphicsUnit.Pixel;
        graphics.PageScale = 1;

        graphics.BeginUpdate();
        try
        {
        // The font cache is reset before loading and reset again afterwards, so each render starts
        // from a cache loaded by itself.
        using (new PrivateFontLoader())
        {
            FontCacheManager.ResetInstance();
            try
            {
                FontCacheManager.GetInstance().LoadFontCache(true);
                // The visual receives this visitor only when IsDisplayed is true. A hidden root
                // still goes through the update bracket and the cleanup.
                if (visual.IsDisplayed())
                    visual.__nd0648ff5de115ffec6462e08(this);
            }
            finally
            {
                // If an update is still open, EndUpdate flushes the drawn content and a new update
                // is opened at once, so the EndUpdate in the outer finally stays balanced.
                if (graphics.IsInBeginUpdateCall)
                {
                    graphics.EndUpdate();
                    graphics.BeginUpdate();
                }
                FontCacheManager.ResetInstance();
            }
        }
        }
        finally
        {
            graphics.EndUpdate();

            // Runs after EndUpdate, so each brush, pen, font and image outlives the update it was
            // drawn in.
            foreach (var disposable in pendingDisposables)
                disposable.Dispose();
            pendingDisposables.Clear();

            graphics.PageScale = pageScale;
            graphics.PageUnit = pageUnit;
        }
    }

    /// <summary>
    /// Draws the visual at page offset (x, y), scaled by scale, and restores the caller's transform
    /// even on failure. It returns size converted from device units to page units and then
    /// multiplied by scale. Example: with PageUnit Point and PageScale 1, one unit converts to 1,
    /// so a size of 100×50 at scale 2 returns 200×100.
    /// </summary>
    public SizeF RenderScaledSize(SceneNode visual, SizeF size, float x, float y, float scale)
    {
        if (visual == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312610751));

        if (scale <= 0)
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312610625));

        // The prepended scale acts on the visual's coordinates before the device-space offset for
        // (x, y) and the current transform are applied.
        var transform = CreateOffsetTransform(graphics, x, y);
        transform.Scale(scale, scale, MatrixOrder.Prepend);
        var previousTransform = graphics.Transform;
        graphics.Transform = transform;

        try
        {
            RenderVisual(visual);
        }
        finally
        {
            graphics.Transform = previousTransform;
        }
        var pageSize = ConvertFromDevicePoint(size.ToPointF(), graphics);
        return new SizeF(pageSize.X * scale, pageSize.Y * scale);
    }

    /// <summary>
    /// Picks the largest uniform scale at which size fits inside width×height, draws the visual at
    /// (x, y) with that scale and returns it. Example: size 200×100 into 100×100 gives min(0.5,
    /// 1.0) = 0.5.
    /// </summary>
    public float ComputeFitScale(SceneNode visual, SizeF size, float x, float y, float width, float height)
    {
        if (visual == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312610751));

        if (width <= 0)
            throw new ArgumentOutOfRangeException(string.Format(StringDecoder.DecodeString(312610680), width));

        if (height <= 0)
            throw new ArgumentOutOfRangeException(string.Format(StringDecoder.DecodeString(312610605), height));

        var transform = CreateOffsetTransform(graphics, x, y);

        var scale = width / size.Width;
        var heightScale = height / size.Height;
        scale = System.Math.Min(scale, heightScale);

        transform.Scale(scale, scale, MatrixOrder.Prepend);
        var previousTransform = graphics.Transform;
        graphics.Transform = transform;

        RenderVisual(visual);

        graphics.Transform = previousTransform;

        return scale;
    }

    /// <summary>
    /// Combines image with the target raster row by row, within the part of destination that
    /// overlaps the target. It returns without drawing when the Graphics has no image.
    /// </summary>
    public void BlendImage(Image image, Rectangle destination, RasterOperation operation)
    {
        var target = (RasterImage)graphics.Image;
        var source = (RasterImage)image;

        if (target == null)
            return;

        // A negative width or height is made positive by moving the origin to the opposite edge;
        // for example, X 50 with Width -20 becomes X 30 with Width 20.
        if (destination.Width < 0)
        {
            destination.X += destination.Width;
            destination.Width = -destination.Width;
        }
        if (destination.Height < 0)
        {
            destination.Y += destination.Height;
            destination.Height = -destination.Height;
        }

        // A destination that lies wholly outside the target is skipped before any resizing.
        if (destination.X > target.Width || destination.Y > target.Height)
            return;

        if (destination.Right < 0 || destination.Bottom < 0)
            return;

        // The passed image itself is resized to the destination size, so source pixels map one to
        // one onto destination pixels.
        if (image.Width != destination.Width || image.Height != destination.Height)
            image.Resize(destination.Width, destination.Height, ResizeType.HighQualityResample);

        // Only the intersection is processed. Source rows and columns are offset by area minus
        // destination, so clipped parts of the source are skipped. Example: destination X -10
        // gives area X 0, so source column 10 lands on target column 0.
        var area = Rectangle.Intersect(target.Bounds, destination);

        var bottom = area.Bottom;
        var width = area.Width;

        var targetRow = area.Y;

        for (var sourceRow = area.Y - destination.Y; targetRow < bottom; ++sourceRow, ++targetRow)
        {
            var sourceLine = new Rectangle(area.X - destination.X, sourceRow, width, 1);

            var targetLine = new Rectangle(area.X, targetRow, width, 1);
            var sourcePixels = source.LoadArgb32Pixels(sourceLine);
            var targetPixels = target.LoadArgb32Pixels(targetLine);
            for (var column = 0; column < width; ++column)
            {
                var sourcePixel = sourcePixels[column];
                var targetPixel = targetPixels[column];
                // A source pixel whose whole ARGB value is zero leaves the target unchanged under
                // every operation.
                if (sourcePixel == 0)
                    continue;
                switch (operation)
                {
                    case RasterOperation.SRCAND:
                        targetPixel = sourcePixel & targetPixel;
                        break;

                    case RasterOperation.SRCINVERT:
                        targetPixel = sourcePixel ^ targetPixel;
                        break;

                    case RasterOperation.SRCPAINT:
                        targetPixel = sourcePixel | targetPixel;
                        break;

                    // Any other operation copies the source pixel over the target pixel.
                    default:
                        targetPixel = sourcePixel;
                        break;
                }
                targetPixels[column] = targetPixel;
            }

            // Each row is written back as soon as it has been combined.
            target.SaveArgb32Pixels(targetLine, targetPixels);
        }
    }

    /// <summary>
    /// Draws a text run under its own transform and clip. The fill is drawn with DrawString when
    /// the rendering mode includes Fill, and the outline is drawn as a text path with a pen when
    /// the mode includes Stroke.
    /// </summary>
    public override void ApplyState(TextShape2 text)
    {
        // Text under 0.1 points returns before PushState, so no matching PopState is needed.
        if (text.Font.SizePoints < 0.1f)
            return;

        var location = new PointF(text.Left, text.Top);
        // Shifts the start left by 0.168 of the font size; for example, a 10-point font moves 1.68
        // units left.
        location.X -= text.Font.SizePoints * 0.168f;
        PushState(text);

        if ((text.TextRenderingMode & ShapeKind3.Fill) == ShapeKind3.Fill)
        {
            if (text.Brush != null)
            {
                // The fill is skipped only when the brush type is 0 and the brush, cast to
                // SolidFill, is transparent.
                if (text.Brush.GetBrushType() != 0 || ((SolidFill)text.Brush).GetColor() != ArgbColor.Transparent)
                {
                    var brush = CreateBrush(text.Brush);
                    var drawingFont = new Font(text.Font.FamilyName, text.Font.SizePoints, GeometryConverter2.FromDrawing(text.Font.Style), GraphicsUnit.Pixel);
                    graphics.DrawString(text.Text, drawingFont, brush, location, DefaultStringFormat);
                    pendingDisposables.Add(brush);
                    pendingDisposables.Add(drawingFont);
                }
            }
        }

        // An outline at or below this width is not drawn.
        var minOutlineWidth = 0.0001f;

        if ((text.TextRenderingMode & ShapeKind3.Stroke) == ShapeKind3.Stroke)
        {
            if (text.Text != null && text.Outline != null && text.Outline.ahig() != null)
            {
                if (text.Outline.ahig().GetBrushType() != 0 || ((SolidFill)text.Outline.ahig()).GetColor() != ArgbColor.Transparent)
                {
                    if (text.OutlineWidth > minOutlineWidth)
                    {
                        var path = new GraphicsPath();
                        var font = new Font(text.Font.FamilyName, text.Font.SizePoints, GeometryConverter2.FromDrawing(text.Font.Style), GraphicsUnit.Pixel);
                        var figure = new Figure();
                        CoreShapes.TextShape textShape;
                        {
                            // The layout box of the outline's text shape is the size that akku
                            // returns for the text, placed at the shifted location.
                            var textSize = text.Font.akku(text.Text);
                            SizeF size = new SizeF(textSize.Width, textSize.Height);
                            textShape = new CoreShapes.TextShape(text.Text, new RectangleF(location, size), font, DefaultStringFormat);
                        }

                        figure.AddShape(textShape);
                        path.AddFigure(figure);
                        var pen = ImagingConverter.ToImagingPen(text.Outline);
                        graphics.DrawPath(pen, path);
                        pendingDisposables.Add(pen);
                        pendingDisposables.Add(font);
                        pendingDisposables.Add(path);
                    }
                }
            }
        }

        // Paired with the PushState above, so the transform and clip end as they were before the
        // text.
        PopState(text);
    }

    /// <summary>
    /// Groups draw nothing themselves. They only set the transform and clip for their children, and
    /// RemovePath undoes that.
    /// </summary>
    public override void AddPath(ShapeGroup2 group)
    {
        PushState(group);
    }

    public override void RemovePath(ShapeGroup2 group)
    {
        PopState(group);
    }

    /// <summary>
    /// Applies the shape's transform and clip, then starts collecting its geometry in pathBuilder.
    /// RemoveClip later fills and strokes the result.
    /// </summary>
    public override void AddClip(CompositeShape shape)
    {
        PushState(shape);

        pathBuilder.AddClip(shape);
    }

    /// <summary>
    /// The builder is closed before the fill and the stroke, and the state is popped last, so both
    /// use the shape's own transform and clip.
    /// </summary>
    public override void RemoveClip(CompositeShape shape)
    {
        pathBuilder.RemoveClip(shape);

        if (shape.GetBrush() != null)
        {
            var brush = CreateBrush(shape.GetBrush());
            // Group level 9 fills through an offscreen mask combined with SRCAND. Any other level
            // fills directly.
            if (shape.GetGroupLevel() == 9)
                FillPathMasked(brush, pathBuilder.GetGraphicsPath(), shape.GetGroupLevel());
            else
                graphics.FillPath(brush, pathBuilder.GetGraphicsPath());
            pendingDisposables.Add(brush);
        }

        if (shape.GetPen() != null)
        {
            var pen = ImagingConverter.ToImagingPen(shape.GetPen());
            graphics.DrawPath(pen, pathBuilder.GetGraphicsPath());
            pendingDisposables.Add(pen);
        }

        PopState(shape);
    }

    /// <summary>
    /// Fills path with brush into a new transparent image the size of the target, using the same
    /// transform, then ANDs that image into the target through BlendImage. For levels other than 9
    /// it does nothing.
    /// </summary>
    void FillPathMasked(Brush brush, GraphicsPath path, int groupLevel)
    {
        if (groupLevel == 9)
        {
            var options = graphics.Image.GetOriginalOptions();

            using (var tempStream = new TempFileStream())
            {
                // The mask image is backed by a temporary stream, and both are disposed when the
                // using blocks end.
                options.Source = new SelneNo.Sources.StreamSource(tempStream);
                var created = Image.Create(options, graphics.Image.Width, graphics.Image.Height);
                using (var mask = created)
                {
                    var maskGraphics = new Graphics(mask);
                    maskGraphics.Transform = graphics.Transform;
                    // The mask is cleared to all-zero pixels, which BlendImage skips, so only
                    // pixels covered by the fill change the target.
                    maskGraphics.Clear(Color.FromArgb(0, 0, 0, 0));
                    maskGraphics.FillPath(brush, path);
                    BlendImage(mask, new Rectangle(0, 0, mask.Width, mask.Height), RasterOperation.SRCAND);
                }
            }
        }
    }

    /// <summary>
    /// Maps the top-left and bottom-right corners through the current transform and rounds the box
    /// between them. A flipping transform gives a negative width or height, which BlendImage makes
    /// positive.
    /// </summary>
    Rectangle TransformToDeviceRectangle(RectangleF rectangle)
    {
        PointF[] points = { rectangle.Location, new PointF(rectangle.Right, rectangle.Bottom) };

        float left, top;
        float right, bottom;
        {
            var transform = graphics.Transform;
            transform.TransformPoints(points);
            left = (float)points[0].X;
            top = (float)points[0].Y;
            right = (float)points[1].X;
            bottom = (float)points[1].Y;
        }

        return Rectangle.Round(new RectangleF(left, top, right - left, bottom - top));
    }

    /// <summary>
    /// This and the next three callbacks only pass geometry to the shared path builder. Nothing is
    /// drawn until RemoveClip.
    /// </summary>
    public override void AddBrush(ClosedShape shape)
    {
        pathBuilder.AddBrush(shape);
    }

    public override void RemoveBrush(ClosedShape shape)
    {
        pathBuilder.RemoveBrush(shape);
    }

    public override void ApplyOperation(PolylineShape shape)
    {
        pathBuilder.ApplyOperation(shape);
    }

    public override void ApplyFilter(BezierCurve2 curve)
    {
        pathBuilder.ApplyFilter(curve);
    }

    /// <summary>
    /// If drawing throws, the blank clone from PictureShape.CloneBlank is drawn instead. An
    /// exception from that second attempt is passed on to the caller.
    /// </summary>
    public override void ApplyStyle(PictureShape picture)
    {
        try
        {
            DrawPicture(picture);
        }
        catch
        {
            DrawPicture(PictureShape.CloneBlank(picture));
        }
    }

    /// <summary>
    /// Builds a matrix from the target's linear part and its translation converted to device units.
    /// A translation by (x, y), also converted, is prepended.
    /// </summary>
    static Matrix CreateOffsetTransform(Graphics target, float x, float y)
    {
        var transform = target.Transform;

        var offset = ConvertToDevicePoint(new PointF(transform.M31, transform.M32), target);
        var elements = transform.Elements;
        var result = new Matrix(elements[0], elements[1], elements[2], elements[3], offset.X, offset.Y);
        var origin = ConvertToDevicePoint(new PointF(x, y), target);

        result.Translate(origin.X, origin.Y, MatrixOrder.Prepend);
        return result;
    }

    /// <summary>
    /// Converts by page unit through the MathHelper helpers, and every supported unit then falls
    /// through to World, which multiplies by PageScale. World and Point skip the first conversion.
    /// Display uses 100 DPI when both DPIs are at least 300, and the target's DPI otherwise.
    /// Document uses 300, and any other unit throws.
    /// </summary>
    internal static PointF ConvertToDevicePoint(PointF point, Graphics target)
    {
        switch (target.PageUnit)
        {
            case GraphicsUnit.Inch:
                point.X = (float)MathHelper.aodx(point.X);
                point.Y = (float)MathHelper.aodx(point.Y);
                goto case GraphicsUnit.World;

            case GraphicsUnit.Millimeter:
                point.X = (float)MathHelper.aodz(point.X);
                point.Y = (float)MathHelper.aodz(point.Y);
                goto case GraphicsUnit.World;

            case GraphicsUnit.Pixel:
                point.X = (float)MathHelper.aodt(point.X, target.DpiX);
                point.Y = (float)MathHelper.aodt(point.Y, target.DpiY);
                goto case GraphicsUnit.World;

            case GraphicsUnit.Display:
                if (target.DpiX >= 300 && target.DpiY >= 300)
                {
                    point.X = (float)MathHelper.aodt(point.X, 100);
                    point.Y = (float)MathHelper.aodt(point.Y, 100);
                }
                else
                {
                    point.X = (float)MathHelper.aodt(point.X, target.DpiX);
                    point.Y = (float)MathHelper.aodt(point.Y, target.DpiY);
                }
                goto case GraphicsUnit.World;

            case GraphicsUnit.Document:
                point.X = (float)MathHelper.aodt(point.X, 300);
                point.Y = (float)MathHelper.aodt(point.Y, 300);
                goto case GraphicsUnit.World;

            case GraphicsUnit.World:
            case GraphicsUnit.Point:
                return new PointF(point.X * target.PageScale, point.Y * target.PageScale);

            default:
                throw new InvalidOperationException(StringDecoder.DecodeString(312610527));
        }
    }

    /// <summary>
    /// Divides by the device size of one page unit. Example: if (1,1) converts to (2,2), the point
    /// (100,50) becomes (50,25).
    /// </summary>
    static PointF ConvertFromDevicePoint(PointF point, Graphics target)
    {
        var unit = ConvertToDevicePoint(new PointF(1, 1), target);
        return new PointF(point.X / unit.X, point.Y / unit.Y);
    }

    /// <summary>
    /// If the state has a transform, saves a copy of the current one and prepends the state's
    /// matrix. If it has a clip, saves a deep copy of any existing clip and intersects it with the
    /// state's clip region, so nested clips can only narrow.
    /// </summary>
    void PushState(IClipState state)
    {
        if (RenderRequirements.HasNonIdentityTransform(state))
        {
            var savedTransform = new Matrix(graphics.Transform);
            transformStack.Push(savedTransform);
            var transform = ImagingConverter.ToImagingMatrix(state.RenderTransform);
            graphics.MultiplyTransform(transform, MatrixOrder.Prepend);
        }

        if (RenderRequirements.HasClip(state))
        {
            // Nothing is pushed when there is no clip yet. PopState's empty-stack branch then
            // restores null.
            if (graphics.Clip != null)
            {
                var savedClip = graphics.Clip.DeepClone();
                clipStack.Push(savedClip);
            }

            var clipBuilder = new ClipRegionBuilder();

            state.Clip.__nd0648ff5de115ffec6462e08(clipBuilder);

            if (graphics.Clip == null)
                graphics.Clip = clipBuilder.ClipRegion();
            else
                graphics.Clip.Intersect(clipBuilder.ClipRegion());
        }
    }

    /// <summary>
    /// Undoes PushState in reverse order, clip first and then transform. It uses the same checks,
    /// so pushes and pops stay paired.
    /// </summary>
    void PopState(IClipState state)
    {
        if (RenderRequirements.HasClip(state))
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

        if (RenderRequirements.HasNonIdentityTransform(state))
        {
            graphics.Transform = transformStack.Pop();
        }
    }

    /// <summary>
    /// Loads the picture stream into an image on the target's selected frame. It then either blends
    /// the image raster-wise for SRCPAINT, SRCAND and SRCINVERT, or draws it into the parallelogram
    /// set by picture.Bounds with crop and chroma key applied.
    /// </summary>
    void DrawPicture(PictureShape picture)
    {
        // Rewinds the stream so the load always starts at its beginning, whatever earlier reads
        // did.
        picture.Stream.Position = 0;
        var image = Image.Load(
            picture.Stream,
            new LoadOptions
            {
                TransactionOptions =
                {
                    Enabled = true
                },
                DisposeStream = true
            });
        // Queued for disposal at the end of the render, unless the blend branch below disposes it
        // first.
        pendingDisposables.Add(image);
        image.SelectActiveFrame(graphics.Image.SelectedFrame[0]);

        RectangleF sourceRectangle;
        var crop = picture.Crop;
        var attributes = new ImageAttributes();

        if (picture.ChromaKey != null)
        {
            attributes.SetColorKey(ImagingConverter.ToImagingColor(picture.ChromaKey.LowColor), ImagingConverter.ToImagingColor(picture.ChromaKey.HighColor));
        }

        var unit = GraphicsUnit.Pixel;
        {
            var bounds = image.Bounds;
            sourceRectangle = (RectangleF)bounds;
            var destinationCoordinates = ImagingConverter.ToImagingRectangleF(picture.Bounds);

            // The three points are the top-left, top-right and bottom-left corners, which is how
            // DrawImage takes a parallelogram destination.
            var destinationPoints = new[]
                {
                    destinationCoordinates.Location,
                    new PointF(destinationCoordinates.X + destinationCoordinates.Width,
                               destinationCoordinates.Y),
                    new PointF(destinationCoordinates.X, destinationCoordinates.Y + destinationCoordinates.Height)
                };

            // Crop narrows only the source rectangle. The destination stays picture.Bounds, so the
            // cropped part is stretched to fill it.
            if (!CropSettings.IsNullOrEmpty(crop))
            {
                sourceRectangle = ImagingConverter.ToImagingRectangleF(crop.ApplyToRectangleF(sourceRectangle.ToGdiRectangle()));
            }

            // These operations bypass DrawImage, so crop and chroma key are not applied. The image
            // is blended at its device-space rectangle instead.
            if (picture.TernaryRasterOperation == RasterOperation.SRCPAINT
                || picture.TernaryRasterOperation == RasterOperation.SRCAND
                || picture.TernaryRasterOperation == RasterOperation.SRCINVERT)
            {
                BlendImage(image, Rectangle.Round((RectangleF)TransformToDeviceRectangle(destinationCoordinates)), picture.TernaryRasterOperation);
                // Removed from the pending list before disposal, so it is not disposed again at
                // the end of the render.
                pendingDisposables.Remove(image);
                image.Dispose();
                return;
            }
            else
            {
                graphics.DrawImage(image, destinationPoints, sourceRectangle, unit, attributes);
            }
        }
    }

    /// <summary>
    /// Converts the descriptor to a drawing brush. For a TransformableBrush it copies the
    /// descriptor's transform onto the result, which it casts to TransformBrush.
    /// </summary>
    Brush CreateBrush(BrushDescriptor descriptor)
    {
        var brush = BrushConverter3.ToGdiBrush(descriptor);

        if (descriptor is TransformableBrush)
        {
            ((TransformBrush)brush).Transform = ImagingConverter.ToImagingMatrix(((TransformableBrush)descriptor).GetTransform());
        }

        return brush;
    }
}
