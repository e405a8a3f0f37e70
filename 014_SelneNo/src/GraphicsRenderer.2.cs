/*
 * Draws a scene tree onto a SelneNo Graphics as an ElementVisitor. RenderContent is the entry
 * point: it resets page scale, loads a fresh font cache and hands the root this visitor. In its
 * finally block it disposes images queued during an update batch. MeasureContent and FitScale
 * build an offset and scale transform on top of the caller's, call RenderContent, and put the
 * caller's settings back. Shape geometry is gathered in PathBuilder2 from AddClip through
 * RemoveClip and then filled and stroked, while text and pictures are drawn directly. Drawing
 * objects are disposed at once unless the graphics is inside a BeginUpdate batch, and only images
 * are then queued for later disposal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;
using SelneNo.Extensions;

/// <summary>
/// Visitor that draws scene elements onto an SelneNo Graphics. Every PushRenderState must be
/// matched by a PopRenderState for the same element, or the saved transform and clip stacks drift.
/// </summary>
internal sealed class GraphicsRenderer : ElementVisitor
{
    /// <summary>
    /// Set by RenderContent and used by every drawing method, so the visit methods work only while
    /// a RenderContent call is running.
    /// </summary>
    private SelneNo.Graphics _graphics;

    /// <summary>
    /// One shared default format, used for both filled and outlined text.
    /// </summary>
    private static readonly SelneNo.StringFormat StringFormat;

    /// <summary>
    /// Replaced on each RenderContent call and disposed by its using block.
    /// </summary>
    private PrivateFontLoader _fontLoader;

    static GraphicsRenderer()
    {
        StringFormat = new SelneNo.StringFormat();
    }

    /// <summary>
    /// Collects the geometry reported between AddClip and RemoveClip. RemoveClip fills and strokes
    /// the path it returns.
    /// </summary>
    private readonly PathBuilder2 _pathBuilder = new PathBuilder2();

    /// <summary>
    /// Copies of Graphics.Transform pushed by PushRenderState, one per element with a non-identity
    /// transform, and popped by PopRenderState.
    /// </summary>
    private readonly Stack _savedTransforms = new Stack();

    /// <summary>
    /// Holds deep clones of earlier clip regions, not transforms. An entry is pushed only when a
    /// clip already existed.
    /// </summary>
    private readonly Stack _savedPageTransforms = new Stack();

    /// <summary>
    /// Images that could not be disposed while a BeginUpdate batch was open. RenderContent's
    /// finally block empties it.
    /// </summary>
    private List<SelneNo.Image> disposeQueue = new List<SelneNo.Image>();
    
    /// <summary>
    /// Renders the specified <paramref name="elements"/> using the given <paramref name="graphics"/>.
    /// </summary>
    /// <param name="elements">The elements to render.</param>
    /// <param name="graphics">The graphics utilized for rendering.</param>
    public void RenderContent(SceneNode elements, global::SelneNo.Graphics graphics)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { elements, graphics });

        if (elements == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312917582));
        }

        if (graphics == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312917573));
        }

        // Forces page scale to 1 for drawing. MeasureContent and FitScale save the caller's value
        // first and restore it afterwards.
        graphics.PageScale = 1.0f;
        
        _graphics = graphics;

        // PushRenderState copies the current transform, so a missing one is replaced by an
        // identity matrix.
        if (_graphics.Transform == null)
        {
            _graphics.Transform = new global::SelneNo.Matrix();
        }
        
        _fontLoader = new PrivateFontLoader();

        using (var savedObject = _fontLoader)
        {
            // The font cache is reset both before loading and in the finally block, so no cache
            // outlives this call even when drawing throws.
            FontCacheManager.ResetInstance();
            try
            {
                FontCacheManager.GetInstance().LoadFontCache(true);

                TraceHub.TraceInfo(StringDecoder.DecodeString(312917592), LogLevel.Debug);

                // A root that is not displayed is skipped entirely, and the finally block still
                // runs.
                if (elements.IsDisplayed())
                {
                    elements.__nd0648ff5de115ffec6462e08(this);
                }
            }
            finally
            {
                // Closing and reopening the caller's update batch ends it before the queued images
                // are disposed. It also leaves the graphics in update mode as it was found.
                if (_graphics.IsInBeginUpdateCall)
                {
                    _graphics.EndUpdate();
                    _graphics.BeginUpdate();
                }

                // cleanup
                foreach (var item in disposeQueue)
                {
                    item.Dispose();
                }
                disposeQueue.Clear();

                FontCacheManager.ResetInstance();
            }
        }
    }

    /// <summary>
    /// Renders the specified <paramref name="elements" /> into specified <paramref name="size"/>.
    /// Keeps the original aspect ratio of element's visual bounding box.
    /// Changes the initial graphics parameters during rendering, but restores them after the rendering operation.
    /// Doesn't clip the drawing area.
    /// </summary>
    /// <param name="elements">The elements to render.</param>
    /// <param name="size">The size.</param>
    /// <param name="graphics">The graphics utilized for rendering.</param>
    /// <param name="x">The horizontal distance between the leftmost point of visual bounding box of rendering element and the point at coordinates (0, 0).</param>
    /// <param name="y">The vertical distance between the topmost point of bounding box of rendering element and the point at coordinates (0, 0).</param>
    /// <param name="scale">The scale.</param>
    /// <returns>The scaled size.</returns>
    public SizeF MeasureContent(
        SceneNode elements,
        SizeF size,
        SelneNo.Graphics graphics,
        float x,
        float y,
        float scale)
    {
        if (elements == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312917600));
        }

        if (graphics == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312917623));
        }

        // Zero is rejected along with negative scales.
        if (scale <= 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312917514));
        }

        if (graphics.Transform == null)
        {
            graphics.Transform = new Matrix();
        }

        // Both the offset and the scale are prepended, so a content point is scaled first, then
        // offset, then mapped by the caller's transform. Example with Point units, page scale 1,
        // an identity transform, x = 10 and scale 2: (5, 0) becomes (10, 0), then (20, 0).
        var matrix = CreateOffsetMatrix(graphics, x, y);
        matrix.Scale(scale, scale, SelneNo.MatrixOrder.Prepend);

        // The caller's transform and page scale are restored in the finally block even if
        // rendering throws.
        var tmp = graphics.Transform;
        graphics.Transform = matrix;
        
        var origPageScale = graphics.PageScale;
        try
        {
            this.RenderContent(elements, graphics);
        }
        finally
        {
            graphics.Transform = tmp;
            graphics.PageScale = origPageScale;
        }

        // Runs after the page scale is restored, so size is converted with the caller's unit and
        // scale. Example in Point units at page scale 1: size (100, 50) with scale 2 returns (200,
        // 100).
        var visualSize = ConvertFromPageUnits(size.ToPointF(), graphics);
        return new SizeF(visualSize.X * scale, visualSize.Y * scale);
    }

    /// <summary>
    /// Renders the specified <paramref name="elements" /> into specified <paramref name="size"/>.
    /// Changes the initial graphics parameters during rendering, but restores them after the rendering operation.
    /// </summary>
    /// <param name="elements">The elements to render.</param>
    /// <param name="size">The size.</param>
    /// <param name="graphics">The graphics utilized for rendering.</param>
    /// <param name="x">The horizontal distance between the leftmost point of visual bounding box of rendering element and the point at coordinates (0, 0).</param>
    /// <param name="y">The vertical distance between the topmost point of bounding box of rendering element and the point at coordinates (0, 0).</param>
    /// <param name="width">The width to use for computation of horizontal scale factor.</param>
    /// <param name="height">The height to use for computation of vertical scale factor.</param>
    /// <returns>Computed image scale.</returns>
    public float FitScale(
        SceneNode elements,
        SizeF size,
        global::SelneNo.Graphics graphics,
        float x,
        float y,
        float width,
        float height)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug,
            new object[] { elements, size, graphics, x, y, width, height });

        if (elements == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312917505));
        }

        if (graphics == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312917524));
        }

        if (width <= 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312917547));
        }

        if (height <= 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312917566));
        }

        // The page unit is switched to Point below, so the caller's unit is kept for restoring.
        var originalUnit = graphics.PageUnit;

        if (graphics.Transform == null)
        {
            graphics.Transform = new Matrix();
        }

        var matrix = CreateOffsetMatrix(graphics, x, y);

        var origPageScale = graphics.PageScale;
        
        var wasObjectScale = ConvertToPageUnits(new PointF(width, height), graphics);
        // The offset, width and height are converted from the caller's page unit above; the
        // content is then drawn in points.
        graphics.PageUnit = GraphicsUnit.Point;
        // Each axis gets its own factor and the matrix scales by both, so content is stretched to
        // fill, but only the smaller factor is returned. Example: a converted target of (200, 100)
        // for a size of (100, 100) draws at 2 by 1 and returns 1. A zero size width or height
        // gives an infinite or NaN float factor rather than an exception.
        var objectScalex = wasObjectScale.X / size.Width;
        var objectScaley = wasObjectScale.Y / size.Height;

        var scale = Math.Min(objectScalex, objectScaley);

        matrix.Scale(objectScalex, objectScaley, MatrixOrder.Prepend);
        TraceHub.TraceInfo(string.Format(StringDecoder.DecodeString(312917557), matrix), LogLevel.Debug);
        
        var tmp = graphics.Transform;
        graphics.Transform = matrix;

        this.RenderContent(elements, graphics);

        // The caller's transform, page scale and page unit are put back after drawing.
        graphics.Transform = tmp;

        graphics.PageScale = origPageScale;
        graphics.PageUnit = originalUnit;

        return scale;
    }

    /// <summary>
    /// Renders text.
    /// </summary>
    /// <param name="element">The element defining the text to render.</param>
    public override void ApplyState(TextShape2 element)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { element });

        // Fonts below 0.1 point are not rendered.
        if (element.Font.SizePoints < .1f)
        {
            TraceHub.TraceInfo(StringDecoder.DecodeString(312820186), LogLevel.Debug);
            return;
        }

        // The state is pushed only after the size check, so the early return above leaves the
        // stacks untouched. The matching pop is at the end of the method.
        this.PushRenderState(element);

        var loc = new PointF(element.Left, element.Top);
        var fontSize = element.Font.SizePoints;
        if (RuntimePlatform.IsNeverEnabled())
        {
            fontSize = (float)MathHelper.aodo(element.Font.SizePoints);
        }

        // The origin is moved left by 0.168 times the font size, so a 10-point font moves it by
        // 1.68.
        loc.X -= (fontSize * 0.168f);

        // Draw filling with brush
        if ((element.TextRenderingMode & ShapeKind3.Fill) == ShapeKind3.Fill)
        {
            if (element.Brush != null)
            {
                // A brush of type 0 is treated as a SolidFill and skipped when its colour is
                // Transparent. Any other type is drawn.
                if (element.Brush.GetBrushType() != 0 || ((SolidFill) element.Brush).GetColor() != ArgbColor.Transparent)
                {
                    var brush = BrushConverter3.ToGdiBrush(element.Brush);

                    try
                    {
                        // The fill font uses the possibly adjusted fontSize with
                        // GraphicsUnit.Pixel, while the outline below uses Font.SizePoints
                        // unchanged.
                        var textFont = new global::SelneNo.Font(element.Font.FamilyName, fontSize,
                            GeometryConverter2.FromDrawing(element.Font.Style), GraphicsUnit.Pixel);
                        
                        _graphics.DrawString(element.Text, textFont, brush, loc, StringFormat);
                        
                        TraceHub.TraceInfo(string.Format(StringDecoder.DecodeString(312820214),
                            element.Text, element.Font.FamilyName, textFont.Name,
                            element.Font.Style, textFont.Style,
                            element.Font.IsItalic, textFont.Italic), LogLevel.Debug);

                        // Inside an update batch the font and brush are left undisposed.
                        if (!_graphics.IsInBeginUpdateCall)
                            textFont.Dispose();
                    }
                    finally
                    {
                        if (!_graphics.IsInBeginUpdateCall)
                            brush.Dispose();
                    }
                }
            }
        }

        // Draw filling with pen
        var minValidOutlineWidth = 0.0001f;
        // The outline needs non-null Text, a non-null outline brush that is not a transparent
        // solid fill, and a width above 0.0001.
        if ((element.TextRenderingMode & ShapeKind3.Stroke) == ShapeKind3.Stroke && element.Text != null)
        {
            // if outline is defined and outline brush is not "none"
            if (element.Outline != null && element.Outline.ahig() != null)
            {
                if (element.Outline.ahig().GetBrushType() != 0 || ((SolidFill)element.Outline.ahig()).GetColor() != ArgbColor.Transparent)
                {
                    if (element.OutlineWidth > minValidOutlineWidth)
                    {
                        var path = new GraphicsPath();

                        var font = new global::SelneNo.Font(element.Font.FamilyName, element.Font.SizePoints, GeometryConverter2.FromDrawing(element.Font.Style),
                            GraphicsUnit.Pixel);
                        
                        var figure = new SelneNo.Figure();
                        
                        // The text shape's layout box starts at the same shifted origin as the
                        // fill and is sized by element.Font.akku.
                        var tSize = element.Font.akku(element.Text);
                        var textSize = new global::SelneNo.SizeF(tSize.Width, tSize.Height);

                        var textShape = new global::SelneNo.Shapes.TextShape(
                            element.Text,
                            new global::SelneNo.RectangleF(loc, textSize),
                            font, StringFormat);

                        figure.AddShape(textShape);
                        
                        path.AddFigure(figure);

                        var pen = ImagingConverter.ToImagingPen(element.Outline);
                        _graphics.DrawPath(pen, path);
                        // The pen, font and path are disposed only outside an update batch.
                        if (!_graphics.IsInBeginUpdateCall)
                        {
                            pen.Dispose();
                            font.Dispose();
                            path.Dispose();
                        }
                    }
                }

            }
        }

        this.PopRenderState(element);
    }

    /// <summary>
    /// Renders element used as a layer.
    /// </summary>
    /// <param name="element">The element to render.</param>
    public override void AddPath(ShapeGroup2 element)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { element });
        // A layer only pushes its transform and clip, and RemovePath pops the same state for the
        // same element. Nothing is drawn for the layer itself.
        this.PushRenderState(element);
    }

    public override void RemovePath(ShapeGroup2 element)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { element });
        this.PopRenderState(element);
    }

    /// <summary>
    /// Begins rendering of a shape element.
    /// </summary>
    /// <param name="element">The element to render.</param>
    public override void AddClip(CompositeShape element)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { element });
        // State is pushed before the path is started, so the element's transform and clip are
        // active when RemoveClip draws.
        this.PushRenderState(element);
        _pathBuilder.AddClip(element);
    }

    /// <summary>
    /// Renders shape element.
    /// </summary>
    /// <param name="element">The element to render.</param>
    public override void RemoveClip(CompositeShape element)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { element });

        // The path is completed first. Fill is drawn before stroke, so the stroke lies on top.
        // State is popped only after both, so they still use the element's transform and clip.
        _pathBuilder.RemoveClip(element);

        /* Fill the inner area of the shape element, respecting the content style property values. */
        if (element.GetBrush() != null)
        {
            var brush = BrushConverter3.ToGdiBrush(element.GetBrush());
            try
            {
                _graphics.FillPath(brush, _pathBuilder.GetGraphicsPath());
            }
            finally
            {
                if (!_graphics.IsInBeginUpdateCall)
                    brush.Dispose();
            }
        }

        /* Stroke the outline of the shape element, respecting the content style property values. */
        if (element.GetPen() != null)
        {
            var pen = ImagingConverter.ToImagingPen(element.GetPen());
            _graphics.DrawPath(pen, _pathBuilder.GetGraphicsPath());
            if (!_graphics.IsInBeginUpdateCall)
                pen.Dispose();
        }

        this.PopRenderState(element);
    }

    public override void AddBrush(ClosedShape element)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { element });
        // Geometry calls only feed the path builder; they draw nothing and push no state.
        _pathBuilder.AddBrush(element);
    }

    public override void RemoveBrush(ClosedShape element)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { element });
        _pathBuilder.RemoveBrush(element);
    }

    public override void ApplyOperation(PolylineShape element)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { element });
        _pathBuilder.ApplyOperation(element);
    }

    public override void ApplyFilter(BezierCurve2 element)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { element });
        _pathBuilder.ApplyFilter(element);
    }

    public override void ApplyStyle(PictureShape element)
    {
        TraceHub.TraceFormat(StringDecoder.DecodeString(312700272), LogLevel.Debug, new object[] { element });

        try
        {
            // Any exception from the first attempt leads to one retry with a blank clone. An
            // exception from the retry propagates.
            DrawPicture(element);
        }
        catch
        {
            // We use fallback in case of exception
            DrawPicture(PictureShape.CloneBlank(element));
        }
    }

    private static Matrix CreateOffsetMatrix(SelneNo.Graphics graphics, float x, float y)
    {
        // Keeps the caller's rotation and scale and converts its translation to page units. It
        // then prepends the x, y offset, converted the same way. Example with Point units, page
        // scale 1 and an identity transform: x = 5, y = 7 gives a pure translation of (5, 7).
        var elementTransform = graphics.Transform;
        var transformedpoint =
            ConvertToPageUnits(new PointF(elementTransform.M31, elementTransform.M32), graphics);
        var elemts = elementTransform.Elements;
        var matrix = new Matrix(elemts[0], elemts[1], elemts[2], elemts[3], transformedpoint.X, transformedpoint.Y);

        var transformedOffset = ConvertToPageUnits(new PointF(x, y), graphics);
        matrix.Translate(transformedOffset.X, transformedOffset.Y, MatrixOrder.Prepend);
        return matrix;
    }
    
    private static PointF ConvertToPageUnits(PointF point, SelneNo.Graphics inGraphics)
    {
        // Point and World pass through, and Document uses 300. Display uses device DPI when either
        // axis is below 300 dpi and a fixed 100 otherwise. Any other unit throws. Every result is
        // then multiplied by PageScale, so in Point units at page scale 2, (3, 4) becomes (6, 8).
        switch (inGraphics.PageUnit)
        {
            case GraphicsUnit.Display:
                if (inGraphics.DpiX < 300f || inGraphics.DpiY < 300)
                {
                    point.X = (float) MathHelper.aodt(point.X, inGraphics.DpiX);
                    point.Y = (float) MathHelper.aodt(point.Y, inGraphics.DpiY);
                    break;
                }
                point.X = (float) MathHelper.aodt(point.X, 100.0);
                point.Y = (float) MathHelper.aodt(point.Y, 100.0);
                break;
            case GraphicsUnit.Point:
                break;
            case GraphicsUnit.Pixel:
                point.X = (float) MathHelper.aodt(point.X, inGraphics.DpiX);
                point.Y = (float) MathHelper.aodt(point.Y, inGraphics.DpiY);
                break;
            case GraphicsUnit.Inch:
                point.X = (float) MathHelper.aodx(point.X);
                point.Y = (float) MathHelper.aodx(point.Y);
                break;
            case GraphicsUnit.Document:
                point.X = (float) MathHelper.aodt(point.X, 300.0);
                point.Y = (float) MathHelper.aodt(point.Y, 300.0);
                break;
            case GraphicsUnit.Millimeter:
                point.X = (float) MathHelper.aodz(point.X);
                point.Y = (float) MathHelper.aodz(point.Y);
                break;
            case GraphicsUnit.World:
                break;
            default:
                throw new InvalidOperationException(StringDecoder.DecodeString(312610527));
        }

        return new PointF(point.X*inGraphics.PageScale, point.Y*inGraphics.PageScale);
    }

    private static PointF ConvertFromPageUnits(PointF point, SelneNo.Graphics inGraphics)
    {
        // Divides by the converted value of (1, 1), so in Point units at page scale 2, (10, 10)
        // becomes (5, 5).
        var num = ConvertToPageUnits(new PointF(1f, 1f), inGraphics);
        return new PointF(point.X/num.X, point.Y/num.Y);
    }

    private void DrawPicture(PictureShape element)
    {
        // The stream is rewound so it loads from the start even if it has been read before.
        element.Stream.Position = 0;

        var stream = element.Stream;
        var loadOptions = new LoadOptions();
        loadOptions.cwtn(true);

        var rasterImage = SelneNo.Image.Load(stream, loadOptions);
        try
        {
            var srcRect = element.Crop;

            var attributes = new ImageAttributes();

            if (element.ChromaKey != null)
            {
                attributes.SetColorKey(ImagingConverter.ToImagingColor(element.ChromaKey.LowColor),
                    ImagingConverter.ToImagingColor(element.ChromaKey.HighColor));
            }

            const GraphicsUnit graphicsUnit = GraphicsUnit.Pixel;
            // The source rectangle defaults to the whole image and is replaced by the cropped area
            // when a crop is set.
            RectangleF imageBounds = rasterImage.Bounds;
            var destRect = ImagingConverter.ToImagingRectangleF(element.Bounds);

            var matrix =
                CreateAspectRatioMatrix(rasterImage.Width, rasterImage.Height, destRect,
                    element.AspectRatio);

            // The three points are the destination's upper-left, upper-right and lower-left
            // corners. The aspect matrix then moves them so the image keeps its proportions inside
            // the destination.
            var destPoints = new[]
            {
                destRect.Location,
                new PointF(destRect.X + destRect.Width, destRect.Y),
                new PointF(destRect.X, destRect.Y + destRect.Height)
            };
            
            matrix.TransformPoints(destPoints);

            if (!CropSettings.IsNullOrEmpty(srcRect))
            {
                imageBounds = ImagingConverter.ToImagingRectangleF(
                    srcRect.ApplyToRectangleF(RectangleExtensions.ToGdiRectangle(imageBounds)));
            }

            _graphics.DrawImage(rasterImage, destPoints, imageBounds, graphicsUnit, attributes);
        }
        finally
        {
            // Images drawn inside an update batch are queued instead, and RenderContent disposes
            // them at its end.
            if (!_graphics.IsInBeginUpdateCall)
                rasterImage.Dispose();
            else
                disposeQueue.Add(rasterImage);
        }
    }

    /// <summary>
    /// Gets the transformation matrix.
    /// </summary>
    /// <param name="imageWidth">The width of image.</param>
    /// <param name="imageHeight">The height of image.</param>
    /// <param name="destRect">The destination rectangle.</param>
    /// <param name="preserveAspectRatio">The preserve aspect ratio.</param>
    /// <returns>The <see cref="Matrix"/> instance.</returns>
    private static Matrix CreateAspectRatioMatrix(
        float imageWidth,
        float imageHeight,
        RectangleF destRect,
        string preserveAspectRatio)
    {
        Matrix matrix = new Matrix();

        var imageAspect = imageWidth/imageHeight;
        var destAspect = destRect.Width/destRect.Height;

        // A null or empty value returns the identity, so the image is stretched to the
        // destination.
        if (string.IsNullOrEmpty(preserveAspectRatio))
            return matrix;

        // Otherwise the rectangle is moved to the origin and its relatively wider axis is shrunk
        // to match the image aspect. The leftover space is then split in half, taken whole or left
        // at the start, depending on which set of three values the string matches. Finally the
        // rectangle is moved back.
        matrix.Translate(-destRect.X, -destRect.Y, MatrixOrder.Append);

        if (imageAspect < destAspect)
        {
            var scaleX = imageAspect/destAspect;
            matrix.Scale(scaleX, 1f, MatrixOrder.Append);
            if (preserveAspectRatio == StringDecoder.DecodeString(312819968)
                || preserveAspectRatio == StringDecoder.DecodeString(312819987)
                || preserveAspectRatio == StringDecoder.DecodeString(312820002))
            {
                matrix.Translate(
                    (destRect.Width - imageAspect*destRect.Height)/2f,
                    0.0f, MatrixOrder.Append);
            }
            else if (preserveAspectRatio == StringDecoder.DecodeString(312820021)
                || preserveAspectRatio == StringDecoder.DecodeString(312819908)
                || preserveAspectRatio == StringDecoder.DecodeString(312819927))
            {
                matrix.Translate(destRect.Width - imageAspect*destRect.Height, 0.0f, MatrixOrder.Append);
            }
        }
        else
        {
            // Example: a 200 by 100 image (aspect 2) into a 100 by 100 box at the origin gives
            // scaleY 0.5. For the half-leftover set the shift is (100 - 100 / 2) / 2 = 25, so the
            // box becomes 100 by 50 placed at y 25.
            var scaleY = destAspect/imageAspect;
            matrix.Scale(1f, scaleY, MatrixOrder.Append);
            if (preserveAspectRatio == StringDecoder.DecodeString(312819942)
                || preserveAspectRatio == StringDecoder.DecodeString(312819987)
                || preserveAspectRatio == StringDecoder.DecodeString(312819908))
            {
                matrix.Translate(0.0f, (destRect.Height - destRect.Width/imageAspect)/2f, MatrixOrder.Append);
            }
            else if (preserveAspectRatio == StringDecoder.DecodeString(312819961)
                || preserveAspectRatio == StringDecoder.DecodeString(312820002)
                || preserveAspectRatio == StringDecoder.DecodeString(312819927))
            {
                matrix.Translate(0.0f, destRect.Height - destRect.Width/imageAspect, MatrixOrder.Append);
            }
        }

        matrix.Translate(destRect.X, destRect.Y, MatrixOrder.Append);
        return matrix;
    }

    private void PushRenderState(IClipState a)
    {
        // A copy of the current transform is saved before the element's transform is prepended, so
        // the element transform applies to its own coordinates first.
        if (RenderRequirements.HasNonIdentityTransform(a))
        {
            var matrix = new Matrix(_graphics.Transform);
            _savedTransforms.Push(matrix);

            var transform = ImagingConverter.ToImagingMatrix(a.RenderTransform);
            _graphics.MultiplyTransform(transform, MatrixOrder.Prepend);
        }

        if (RenderRequirements.HasClip(a))
        {
            // The old clip is saved only when one exists. The element's clip region is built by
            // handing a ClipRegionBuilder to its Clip, then either set or intersected with the
            // current clip.
            if (_graphics.Clip != null)
                _savedPageTransforms.Push(_graphics.Clip.DeepClone());

            var clipBuilder = new ClipRegionBuilder();
            a.Clip.__nd0648ff5de115ffec6462e08(clipBuilder);

            if (_graphics.Clip == null)
            {
                _graphics.Clip = clipBuilder.ClipRegion();
            }
            else
            {
                _graphics.Clip.Intersect(clipBuilder.ClipRegion());
            }
        }
    }

    private void PopRenderState(IClipState a)
    {
        IClipState element = a;

        // Undoes PushRenderState in reverse order, clip first then transform, using the same tests
        // as the push.
        if (RenderRequirements.HasClip(element))
        {
            // A saved clip is restored when the stack has one; otherwise the clip is cleared.
            if (_savedPageTransforms.Count > 0)
                _graphics.Clip = (SelneNo.Region) _savedPageTransforms.Pop();
            else if (_graphics.Clip != null)
                _graphics.Clip = null;
        }

        // The transform stack is popped under the same test that pushed to it.
        if (RenderRequirements.HasNonIdentityTransform(a))
            _graphics.Transform = (Matrix) _savedTransforms.Pop();
    }
}
