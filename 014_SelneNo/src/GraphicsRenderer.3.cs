/// <summary>
/// Draws a Garmenix node tree onto a SelneNo Graphics target as a visitor. RenderNode binds the
/// target, scopes a font cache to the call, visits the tree and then disposes deferred images.
/// RenderNodeToSize and FitNodeScale wrap it in an offset and scale transform built in points.
/// Begin callbacks call PushState and end callbacks call PopState; these share a transform stack
/// and a clip stack, so pushes and pops must nest. Path callbacks feed a shared path builder that
/// EndPath fills and strokes. Drawing resources are disposed at once only outside a BeginUpdate
/// batch.
/// </summary>
internal sealed class GraphicsRenderer : RenderVisitor {
    /// <summary>
    /// Null until RenderNode assigns it; every drawing callback draws through it.
    /// </summary>
    private SelneNo.Graphics graphics;
    /// <summary>
    /// One static format shared by all renderers, used for both filled text and stroked text
    /// shapes.
    /// </summary>
    private static readonly SelneNo.StringFormat stringFormat;
    private FontFileCleaner fontFileCleaner;
    static GraphicsRenderer() {
        stringFormat = new SelneNo.StringFormat();
    }
    private readonly GraphicsPathBuilder pathBuilder = new GraphicsPathBuilder();
    /// <summary>
    /// Copies of graphics.Transform saved by PushState for providers with a line style and restored
    /// by PopState.
    /// </summary>
    private readonly System.Collections.Stack transformStack = new System.Collections.Stack();
    /// <summary>
    /// Deep clones of the clip in force before a fill-style provider narrowed it; nothing is pushed
    /// when the target had no clip.
    /// </summary>
    private readonly System.Collections.Stack clipStack = new System.Collections.Stack();
    /// <summary>
    /// Images drawn while a BeginUpdate batch is open; their disposal waits until the finally block
    /// in RenderNode.
    /// </summary>
    private System.Collections.Generic.List<SelneNo.Image> pendingImages = new System.Collections.Generic.List<SelneNo.Image>();
    public GraphicsRenderer() {
    }
    public void RenderNode(Aspose.Rendering.GarmenixNode node, SelneNo.Graphics target) {
        Log2.LogCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[]{node, target});
        if (node == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522539513));
        }
        if (target == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522539490));
        }
        // Forces page scale 1 for the visit. RenderNodeToSize and FitNodeScale put the caller's
        // value back, but a direct call leaves it at 1.
        target.PageScale = 1f;
        graphics = target;
        // PushState copies and multiplies this matrix, so a missing one is first replaced by a new
        // default matrix.
        if (graphics.Transform == null) {
            graphics.Transform = new SelneNo.Matrix();
        }
        FontFileCleaner cleaner;
        fontFileCleaner = cleaner = new FontFileCleaner();
        using (cleaner) {
            // The font cache is released here and again in finally, so the instance refreshed
            // below serves only this render.
            FontCache2.ReleaseInstance();
            try {
                FontCache2.GetInstance().Refresh(true);
                Log2.LogMessage(StringTable.GetString(1522539479), LogLevel.Debug);
                // When the node declines to render, nothing is drawn, but the finally block still
                // runs its cleanup.
                if (node.ShouldRender()) {
                    node.Visit(this);
                }
                return;
            } finally {
                // An open batch is ended and at once reopened, so it is closed before the deferred
                // images are disposed and the caller still finds it open.
                if (graphics.IsInBeginUpdateCall) {
                    graphics.EndUpdate();
                    graphics.BeginUpdate();
                }
                for (int index = 0; index < pendingImages.Count; index++) {
                    pendingImages[index].Dispose();
                }
                pendingImages.Clear();
                FontCache2.ReleaseInstance();
            }
        }
    }
    public SelneNo.SizeF RenderNodeToSize(Aspose.Rendering.GarmenixNode node, SelneNo.SizeF size, SelneNo.Graphics target, float offsetX, float offsetY, float scale) {
        if (node == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522539471));
        }
        if (target == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522539440));
        }
        if (scale <= 0f) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522539429));
        }
        if (target.Transform == null) {
            target.Transform = new SelneNo.Matrix();
        }
        // Scale is prepended after the offset, so node coordinates are scaled first, then offset,
        // then mapped by the target's existing matrix; e.g. scale 2 and an offset of (10,0) points
        // send node point (5,0) to (20,0) before that matrix.
        SelneNo.Matrix transform = CreateOffsetTransform(target, offsetX, offsetY);
        transform.Scale(scale, scale, SelneNo.MatrixOrder.Prepend);
        SelneNo.Matrix savedTransform = target.Transform;
        target.Transform = transform;
        // Saved because RenderNode resets page scale to 1; the finally restores it and the
        // transform even when rendering throws.
        float savedScale = target.PageScale;
        try {
            RenderNode(node, target);
        } finally {
            target.Transform = savedTransform;
            target.PageScale = savedScale;
        }
        // Converts size from points into the target's restored page units, then applies scale;
        // e.g. unit Point, page scale 2, size (100,50) and scale 3 give (150,75).
        SelneNo.PointF converted = FromPoints(size.ToPointF(), target);
        return new SelneNo.SizeF(converted.X * scale, converted.Y * scale);
    }
    public float FitNodeScale(Aspose.Rendering.GarmenixNode node, SelneNo.SizeF size, SelneNo.Graphics target, float offsetX, float offsetY, float width, float height) {
        Log2.LogCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[]{node, size, target, offsetX, offsetY, width, height});
        if (node == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522539438));
        }
        if (target == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522539411));
        }
        if (width <= 0f) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522539396));
        }
        if (height <= 0f) {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522539401));
        }
        SelneNo.Matrix transform;
        float scaleX, scaleY;
        // Page unit, page scale and transform are put back after RenderNode; the transform is
        // built before the unit switches to points, so it uses the caller's original unit.
        SelneNo.GraphicsUnit savedUnit = target.PageUnit;
        if (target.Transform == null) {
            target.Transform = new SelneNo.Matrix();
        }
        transform = CreateOffsetTransform(target, offsetX, offsetY);
        float savedScale = target.PageScale;
        SelneNo.Matrix savedTransform;
        // The available width and height arrive in the target's page units and are converted to
        // points so they can be divided by size.
        SelneNo.PointF targetSize = ToPoints(new SelneNo.PointF(width, height), target);
        target.PageUnit = SelneNo.GraphicsUnit.Point;
        // Each axis is scaled on its own, so the drawing fills the box even when aspect ratios
        // differ, while the smaller factor is returned; e.g. a 200x100 point box and size 400x100
        // give factors 0.5 and 1 and return 0.5.
        scaleX = targetSize.X / size.Width;
        scaleY = targetSize.Y / size.Height;
        float minScale = System.Math.Min(scaleX, scaleY);
        transform.Scale(scaleX, scaleY, SelneNo.MatrixOrder.Prepend);
        Log2.LogMessage(string.Format(StringTable.GetString(1522539122), transform), LogLevel.Debug);
        savedTransform = target.Transform;
        target.Transform = transform;
        RenderNode(node, target);
        target.Transform = savedTransform;
        target.PageScale = savedScale;
        target.PageUnit = savedUnit;
        return minScale;
    }
    public override void DrawGlyphs(Aspose.Rendering.GarmenixGlyphs glyphs) {
        Log2.LogCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[]{glyphs});
        // Fonts smaller than 0.1 are skipped before any state is pushed, so no PopState is owed.
        if (glyphs.GetFont().GetSize() < 0.1f) {
            Log2.LogMessage(StringTable.GetString(1522539093), LogLevel.Debug);
            return;
        }
        PushState(glyphs);
        SelneNo.Font font;
        float fontSize;
        SelneNo.Brush brush;
        SelneNo.GraphicsPath path;
        SelneNo.Figure figure;
        SelneNo.PointF origin = new SelneNo.PointF(glyphs.GetOriginX(), glyphs.GetOriginY());
        fontSize = glyphs.GetFont().GetSize();
        // Fill fonts are built in pixel units, so on POSIX platforms the point size is converted
        // to pixels first.
        if (PlatformFlags2.IsPosixPlatform()) {
            fontSize = (float)UnitConverter2.PointsToPixels(glyphs.GetFont().GetSize());
        }
        // Shifts the origin left by 0.168 of the font size, e.g. 3.36 for size 20.
        origin.X -= fontSize * 0.168f;
        // Fills only when the fill-text bit is set and the fill is not a solid brush equal to
        // ArgbColor.Color00000000.
        if ((glyphs.GetRenderingMode() & Aspose.Rendering.Garmenix.TextRenderingMode.FillText) == Aspose.Rendering.Garmenix.TextRenderingMode.FillText && glyphs.GetFill() != null) {
            if (glyphs.GetFill().GetBrushType() != BrushType.Solid || ((SolidBrushHolder)glyphs.GetFill()).GetBrush() != ArgbColor.Color00000000) {
                brush = BrushConverter2.ToImagingBrush(glyphs.GetFill());
                try {
                    font = new SelneNo.Font(glyphs.GetFont().GetFamilyName(), fontSize, GraphicsConversions.ToAspose(glyphs.GetFont().GetStyle()), SelneNo.GraphicsUnit.Pixel);
                    graphics.DrawString(glyphs.GetText(), font, brush, origin, stringFormat);
                    Log2.LogMessage(string.Format(StringTable.GetString(1522539057), new object[]{glyphs.GetText(), glyphs.GetFont().GetFamilyName(), font.Name, glyphs.GetFont().GetStyle(), font.Style, glyphs.GetFont().IsItalic(), font.Italic}), LogLevel.Debug);
                    if (!graphics.IsInBeginUpdateCall) {
                        font.Dispose();
                    }
                } finally {
                    if (!graphics.IsInBeginUpdateCall) {
                        brush.Dispose();
                    }
                }
            }
        }
        float minThickness = 0.0001f;
        // Strokes only when the stroke-text bit is set, when text, stroke and stroke brush exist,
        // when the brush is not a solid Color00000000 and when the thickness exceeds 0.0001.
        if ((glyphs.GetRenderingMode() & Aspose.Rendering.Garmenix.TextRenderingMode.StrokeText) == Aspose.Rendering.Garmenix.TextRenderingMode.StrokeText && glyphs.GetText() != null && glyphs.GetStroke() != null && glyphs.GetStroke().GetBrush() != null) {
            if (glyphs.GetStroke().GetBrush().GetBrushType() != BrushType.Solid || ((SolidBrushHolder)glyphs.GetStroke().GetBrush()).GetBrush() != ArgbColor.Color00000000) {
                if (glyphs.GetStrokeThickness() > minThickness) {
                    path = new SelneNo.GraphicsPath();
                    // Unlike the fill branch, this font uses the unconverted font size on every
                    // platform.
                    SelneNo.Font strokeFont = new SelneNo.Font(glyphs.GetFont().GetFamilyName(), glyphs.GetFont().GetSize(), GraphicsConversions.ToAspose(glyphs.GetFont().GetStyle()), SelneNo.GraphicsUnit.Pixel);
                    figure = new SelneNo.Figure();
                    SelneNo.Shapes.TextShape textShape;
                    SelneNo.Pen pen;
                    System.Drawing.SizeF measured = glyphs.GetFont().MeasureString(glyphs.GetText());
                    SelneNo.SizeF textSize = new SelneNo.SizeF(measured.Width, measured.Height);
                    textShape = new SelneNo.Shapes.TextShape(glyphs.GetText(), new SelneNo.RectangleF(origin, textSize), strokeFont, stringFormat);
                    figure.AddShape(textShape);
                    path.AddFigure(figure);
                    pen = DrawingTypeConverter.ToImagingPen(glyphs.GetStroke());
                    graphics.DrawPath(pen, path);
                    if (!graphics.IsInBeginUpdateCall) {
                        pen.Dispose();
                        strokeFont.Dispose();
                        path.Dispose();
                    }
                }
            }
        }
        PopState(glyphs);
    }
    public override void BeginCanvas(Aspose.Rendering.GarmenixCanvas canvas) {
        Log2.LogCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[]{canvas});
        PushState(canvas);
    }
    public override void EndCanvas(Aspose.Rendering.GarmenixCanvas canvas) {
        Log2.LogCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[]{canvas});
        PopState(canvas);
    }
    public override void BeginPath(Aspose.Rendering.GarmenixPath path) {
        Log2.LogCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[]{path});
        // State is pushed before the builder starts, and EndPath pops it only after drawing, so
        // the path's transform and clip apply to both fill and stroke.
        PushState(path);
        pathBuilder.BeginPath(path);
    }
    public override void EndPath(Aspose.Rendering.GarmenixPath path) {
        Log2.LogCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[]{path});
        pathBuilder.EndPath(path);
        if (path.GetFill() != null) {
            SelneNo.Brush brush = BrushConverter2.ToImagingBrush(path.GetFill());
            try {
                graphics.FillPath(brush, pathBuilder.GetPath());
            } finally {
                if (!graphics.IsInBeginUpdateCall) {
                    brush.Dispose();
                }
            }
        }
        if (path.GetStroke() != null) {
            SelneNo.Pen pen = DrawingTypeConverter.ToImagingPen(path.GetStroke());
            graphics.DrawPath(pen, pathBuilder.GetPath());
            if (!graphics.IsInBeginUpdateCall) {
                pen.Dispose();
            }
        }
        PopState(path);
    }
    public override void BeginFigure(Aspose.Rendering.GarmenixPathFigure figure) {
        Log2.LogCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[]{figure});
        pathBuilder.BeginFigure(figure);
    }
    public override void EndFigure(Aspose.Rendering.GarmenixPathFigure figure) {
        Log2.LogCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[]{figure});
        pathBuilder.EndFigure(figure);
    }
    public override void DrawSegment(Aspose.Rendering.GarmenixPolyLineSegment segment) {
        Log2.LogCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[]{segment});
        pathBuilder.DrawSegment(segment);
    }
    public override void DrawItem(BezierNode item) {
        Log2.LogCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[]{item});
        pathBuilder.DrawItem(item);
    }
    public override void DrawShape(RasterImageNode imageNode) {
        Log2.LogCall(StringTable.GetString(1522938271), LogLevel.Debug, new object[]{imageNode});
        // Any failure loading or drawing the image triggers one retry with a clone that has an
        // empty source; an exception from the retry propagates.
        try {
            DrawRasterImage(imageNode);
        } catch {
            DrawRasterImage(RasterImageNode.CloneWithEmptySource(imageNode));
        }
    }
    /// <summary>
    /// Keeps the linear part of the current matrix but converts its translation from page units to
    /// points, then prepends the offset, also in points; e.g. unit Point, page scale 2, translation
    /// (10,5) and offset (3,4) give translation (20,10) and a prepended offset (6,8), so with an
    /// identity linear part the total shift is (26,18).
    /// </summary>
    private static SelneNo.Matrix CreateOffsetTransform(SelneNo.Graphics target, float offsetX, float offsetY) {
        SelneNo.Matrix current = target.Transform;
        SelneNo.PointF translation = ToPoints(new SelneNo.PointF(current.M31, current.M32), target);
        float[] elements = current.Elements;
        SelneNo.Matrix result = new SelneNo.Matrix(elements[0], elements[1], elements[2], elements[3], translation.X, translation.Y);
        SelneNo.PointF offset = ToPoints(new SelneNo.PointF(offsetX, offsetY), target);
        result.Translate(offset.X, offset.Y, SelneNo.MatrixOrder.Prepend);
        return result;
    }
    private static SelneNo.PointF ToPoints(SelneNo.PointF point, SelneNo.Graphics target) {
        // Display units use 100 dpi when both axes are at least 300 dpi and the device dpi
        // otherwise. Document uses 300 dpi. World and Point are left as they are, and any other
        // unit throws.
        switch (target.PageUnit) {
        case SelneNo.GraphicsUnit.Inch:
            point.X = (float)UnitConverter2.InchesToPoints(point.X);
            point.Y = (float)UnitConverter2.InchesToPoints(point.Y);
            break;
        case SelneNo.GraphicsUnit.Millimeter:
            point.X = (float)UnitConverter2.MillimetersToPoints(point.X);
            point.Y = (float)UnitConverter2.MillimetersToPoints(point.Y);
            break;
        case SelneNo.GraphicsUnit.Pixel:
            point.X = (float)UnitConverter2.PixelsToPointsAtDpi(point.X, target.DpiX);
            point.Y = (float)UnitConverter2.PixelsToPointsAtDpi(point.Y, target.DpiY);
            break;
        case SelneNo.GraphicsUnit.Display:
            if (target.DpiX >= 300f && target.DpiY >= 300f) {
                point.X = (float)UnitConverter2.PixelsToPointsAtDpi(point.X, 100d);
                point.Y = (float)UnitConverter2.PixelsToPointsAtDpi(point.Y, 100d);
            } else {
                point.X = (float)UnitConverter2.PixelsToPointsAtDpi(point.X, target.DpiX);
                point.Y = (float)UnitConverter2.PixelsToPointsAtDpi(point.Y, target.DpiY);
            }
            break;
        case SelneNo.GraphicsUnit.Document:
            point.X = (float)UnitConverter2.PixelsToPointsAtDpi(point.X, 300d);
            point.Y = (float)UnitConverter2.PixelsToPointsAtDpi(point.Y, 300d);
            break;
        case SelneNo.GraphicsUnit.World:
        case SelneNo.GraphicsUnit.Point:
            break;
        default:
            throw new System.InvalidOperationException(StringTable.GetString(1523012540));
        }
        return new SelneNo.PointF(point.X * target.PageScale, point.Y * target.PageScale);
    }
    private static SelneNo.PointF FromPoints(SelneNo.PointF point, SelneNo.Graphics target) {
        SelneNo.PointF unit = ToPoints(new SelneNo.PointF(1f, 1f), target);
        return new SelneNo.PointF(point.X / unit.X, point.Y / unit.Y);
    }
    private void DrawRasterImage(RasterImageNode imageNode) {
        imageNode.GetSource().Position = 0L;
        System.IO.Stream stream = imageNode.GetSource();
        SelneNo.LoadOptions loadOptions = new SelneNo.LoadOptions();
        loadOptions.SetInternalMode(true);
        SelneNo.Image image = SelneNo.Image.Load(stream, loadOptions);
        try {
            SelneNo.RectangleF sourceRect;
            CropRegion crop = imageNode.GetOptions();
            SelneNo.ImageAttributes attributes = new SelneNo.ImageAttributes();
            // With a filter, its low and high colors are set as the color key range.
            if (imageNode.GetFilter() != null) {
                attributes.SetColorKey(DrawingTypeConverter.ToImagingColor(imageNode.GetFilter().GetLowColor()), DrawingTypeConverter.ToImagingColor(imageNode.GetFilter().GetHighColor()));
            }
            SelneNo.PointF[] destPoints;
            SelneNo.GraphicsUnit unit = SelneNo.GraphicsUnit.Pixel;
            sourceRect = (SelneNo.RectangleF)image.Bounds;
            SelneNo.RectangleF bounds = DrawingTypeConverter.ToImagingRectangleF(imageNode.GetBounds());
            SelneNo.Matrix transform = CreateAspectRatioTransform(image.Width, image.Height, bounds, imageNode.GetTag());
            // Upper-left, upper-right and lower-left corners of the bounds, the three-point form
            // that maps the source rectangle; the aspect transform then moves them.
            destPoints = new SelneNo.PointF[]{bounds.Location, new SelneNo.PointF(bounds.X + bounds.Width, bounds.Y), new SelneNo.PointF(bounds.X, bounds.Y + bounds.Height)};
            transform.TransformPoints(destPoints);
            if (!CropRegion.IsNullOrZero(crop)) {
                sourceRect = DrawingTypeConverter.ToImagingRectangleF(crop.CropRectangleF(SelneNo.Extensions.RectangleExtensions.ToGdiRectangle(sourceRect)));
            }
            graphics.DrawImage(image, destPoints, sourceRect, unit, attributes);
        } finally {
            // Inside a BeginUpdate batch the image is kept in pendingImages and disposed at the
            // end of RenderNode.
            if (!graphics.IsInBeginUpdateCall) {
                image.Dispose();
            } else {
                pendingImages.Add(image);
            }
        }
    }
    /// <summary>
    /// Fits the image into bounds without distortion by shrinking whichever bounds axis is too long
    /// for the image's ratio, working around the bounds origin, then aligns it by the tag. An empty
    /// tag returns identity, which stretches the image over the bounds.
    /// </summary>
    private static SelneNo.Matrix CreateAspectRatioTransform(float width, float height, SelneNo.RectangleF bounds, string alignment) {
        SelneNo.Matrix transform = new SelneNo.Matrix();
        float imageRatio = width / height;
        float boundsRatio = bounds.Width / bounds.Height;
        if (string.IsNullOrEmpty(alignment)) {
            return transform;
        }
        transform.Translate(-bounds.X, -bounds.Y, SelneNo.MatrixOrder.Append);
        // E.g. a 100x50 image (ratio 2) in a 400x100 box (ratio 4) scales width by 0.5 to 200;
        // centering tags shift it by 100, far-edge tags shift it by 200, and other tags keep it at
        // the left.
        if (imageRatio < boundsRatio) {
            float scaleX = imageRatio / boundsRatio;
            transform.Scale(scaleX, 1f, SelneNo.MatrixOrder.Append);
            // Three tag values select centering and three select the far edge; some values appear
            // in both axis lists, so one tag can place the image on either axis.
            if (alignment == StringTable.GetString(1522539183) || alignment == StringTable.GetString(1522539164) || alignment == StringTable.GetString(1522539149)) {
                transform.Translate((bounds.Width - imageRatio * bounds.Height) / 2f, 0f, SelneNo.MatrixOrder.Append);
            } else if (alignment == StringTable.GetString(1522537842) || alignment == StringTable.GetString(1522537827) || alignment == StringTable.GetString(1522537808)) {
                transform.Translate(bounds.Width - imageRatio * bounds.Height, 0f, SelneNo.MatrixOrder.Append);
            }
        } else {
            float scaleY = boundsRatio / imageRatio;
            transform.Scale(1f, scaleY, SelneNo.MatrixOrder.Append);
            if (alignment == StringTable.GetString(1522537793) || alignment == StringTable.GetString(1522539164) || alignment == StringTable.GetString(1522537827)) {
                transform.Translate(0f, (bounds.Height - bounds.Width / imageRatio) / 2f, SelneNo.MatrixOrder.Append);
            } else if (alignment == StringTable.GetString(1522537782) || alignment == StringTable.GetString(1522539149) || alignment == StringTable.GetString(1522537808)) {
                transform.Translate(0f, bounds.Height - bounds.Width / imageRatio, SelneNo.MatrixOrder.Append);
            }
        }
        transform.Translate(bounds.X, bounds.Y, SelneNo.MatrixOrder.Append);
        return transform;
    }
    private void PushState(IPathProvider provider) {
        // With a line style, the current transform is copied onto transformStack and the
        // provider's style matrix is prepended, so it acts on node coordinates before the existing
        // transform.
        if (PathValidator.HasLineStyle(provider)) {
            SelneNo.Matrix saved = new SelneNo.Matrix(graphics.Transform);
            transformStack.Push(saved);
            SelneNo.Matrix transform = DrawingTypeConverter.ToImagingMatrix(provider.GetStyle());
            graphics.MultiplyTransform(transform, SelneNo.MatrixOrder.Prepend);
        }
        if (PathValidator.HasFillStyle(provider)) {
            // Only an existing clip is saved, as a deep clone, since the Intersect below acts on
            // the current clip region.
            if (graphics.Clip != null) {
                clipStack.Push(graphics.Clip.DeepClone());
            }
            RegionClipper clipper = new RegionClipper();
            // The provider's path is visited to build the clip region, which becomes the clip when
            // none exists and is otherwise intersected with it.
            provider.GetPath().Visit(clipper);
            if (graphics.Clip == null) {
                graphics.Clip = clipper.GetRegion();
                return;
            }
            graphics.Clip.Intersect(clipper.GetRegion());
        }
    }
    private void PopState(IPathProvider provider) {
        // Undoes PushState in reverse order, clip before transform; with nothing saved, the clip
        // is removed.
        if (PathValidator.HasFillStyle(provider)) {
            if (clipStack.Count > 0) {
                graphics.Clip = (SelneNo.Region)clipStack.Pop();
            } else if (graphics.Clip != null) {
                graphics.Clip = null;
            }
        }
        if (PathValidator.HasLineStyle(provider)) {
            graphics.Transform = (SelneNo.Matrix)transformStack.Pop();
        }
    }
}
