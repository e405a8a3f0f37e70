/*
 * Renders one shape onto a Canvas in two phases. The constructor picks a flip and/or rotation
 * matrix from the shape's kind, flags and angle, and hands it to the canvas before anything is
 * drawn. Draw then paints, in order, an outer shadow, an extra border, the fill (optionally with
 * an inner shadow), the outline stroke and finally the text, saving and restoring canvas state
 * around each step. Every drawing step asks the virtual CreatePath for its geometry, and the base
 * version returns an empty path. The transformApplied flag set by the matrix builders is read
 * later by DrawBackground, and the path stored with SetOutlinePath by the fill and stroke steps is
 * read back by DrawImageFill.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

internal class ShapeBase3 : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Canvas canvas;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool disposed;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected float originX;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected float originY;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Shape2 shape;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected float angleOffset;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected float currentX;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected float currentY;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool transformApplied;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool flipApplied;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool isFilling;

    /// <summary>
    /// Starts from an identity matrix; each branch below may replace it, and whatever is left is
    /// applied to the canvas at the end.
    /// </summary>
    internal ShapeBase3(Canvas canvas, float x, float y, Shape2 shape)
    {
        angleOffset = 0f;
        this.canvas = canvas;
        this.shape = shape;
        originX = x;
        originY = y;
        currentX = originX;
        currentY = originY;
        Matrix matrix = new Matrix();
        ShapeKind2 kind = shape.GetStyle();
        switch (kind)
        {
            case ShapeKind2.NotPrimitive:
            case ShapeKind2.Arc:
                // Arcs and non-primitive shapes get a transform only when flipped or rotated;
                // otherwise the identity matrix stays.
                if (shape.GetIsFlippedV() || shape.GetIsFlippedH() || shape.GetAngle() != 0)
                {
                    matrix = CreateFlipRotateMatrix(shape);
                }
                break;
            case ShapeKind2.StraightConnector1:
            case ShapeKind2.RoundRectangle:
            case ShapeKind2.Arrow:
            case ShapeKind2.Line:
            case ShapeKind2.LeftArrow:
            case ShapeKind2.DownArrow:
            case ShapeKind2.UpArrow:
            case ShapeKind2.LeftBrace:
            case ShapeKind2.Custom:
                // Only StraightConnector1 with swapAxes gets the flip-and-rotate matrix; every
                // other kind in this group, and StraightConnector1 without swapAxes, is only
                // rotated, and its flip flags are ignored.
                if (kind == ShapeKind2.StraightConnector1 && shape.swapAxes)
                {
                    if (shape.GetIsFlippedV() || shape.GetIsFlippedH() || shape.GetAngle() != 0)
                    {
                        matrix = CreateFlipRotateMatrix(shape);
                    }
                }
                else if (shape.GetAngle() != 0)
                {
                    // The rotation center comes from the box at the origin; when either side is
                    // zero the render bounds are used instead, so a zero-width line still has a
                    // meaningful center.
                    RectangleF bounds = new RectangleF(originX, originY, shape.GetBounds().Width, shape.GetBounds().Height);
                    if (shape.GetBounds().Height == 0f || shape.GetBounds().Width == 0f)
                    {
                        bounds = shape.GetRenderBounds();
                    }
                    PointF center = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height / 2f);
                    // Translate, rotate, translate back rotates about the center: with center
                    // (50,30) and angle 90 the point (60,30) becomes offset (10,0), rotates to
                    // (0,10) and lands at (50,40).
                    matrix.Translate(ExportHelper.PassThroughFloat(center.X), ExportHelper.PassThroughFloat(center.Y));
                    matrix.Rotate(shape.GetAngle());
                    matrix.Translate(-ExportHelper.PassThroughFloat(center.X), -ExportHelper.PassThroughFloat(center.Y));
                    transformApplied = true;
                }
                break;
            case ShapeKind2.Rectangle:
            case ShapeKind2.Ellipse:
            case ShapeKind2.WedgeRectCallout:
            case ShapeKind2.CircularArrow:
                // Rectangle with swapAxes uses CreateFlipRotateMatrix; every other kind here
                // builds the same flip-then-rotate matrix inline, centered on left/top plus half
                // width/height, without any quarter-turn handling.
                if (kind == ShapeKind2.Rectangle && shape.swapAxes)
                {
                    matrix = CreateFlipRotateMatrix(shape);
                }
                else
                {
                    float centerX = shape.GetLeft() + shape.GetWidth() / 2f;
                    float centerY = shape.GetTop() + shape.GetHeight() / 2f;
                    // A scale of -1 plus a shift of twice the center mirrors about that center:
                    // with centerX 100 and GetIsFlippedV true, x becomes 200 - x, so 80 maps to
                    // 120; GetIsFlippedH mirrors y about centerY the same way.
                    matrix = new Matrix(shape.GetIsFlippedV() ? -1 : 1, 0f, 0f, shape.GetIsFlippedH() ? -1 : 1,
                        shape.GetIsFlippedV() ? ExportHelper.PassThroughFloat(centerX * 2f) : 0f,
                        shape.GetIsFlippedH() ? ExportHelper.PassThroughFloat(centerY * 2f) : 0f);
                    flipApplied = true;
                    // RotateAt prepends, so points are rotated before being mirrored; with exactly
                    // one flip the angle is negated, which makes the result equal to mirroring
                    // first and then turning by the shape's own angle.
                    matrix.RotateAt(shape.GetIsFlippedV() ^ shape.GetIsFlippedH() ? -shape.GetAngle() : shape.GetAngle(),
                        new PointF(ExportHelper.PassThroughFloat(centerX), ExportHelper.PassThroughFloat(centerY)));
                    transformApplied = true;
                }
                break;
            case ShapeKind2.Ribbon:
            case ShapeKind2.Ribbon2:
                if (shape.GetIsFlippedH())
                {
                    // The extra 180 degrees is written back onto the shape, so later reads of
                    // GetAngle, including TryAdjustAngle and the text code, see the changed value.
                    shape.SetAngle(shape.GetAngle() + 180);
                    matrix = CreateRotationMatrix(shape.GetAngle());
                }
                else if (shape.GetAngle() > 0)
                {
                    matrix = CreateRotationMatrix(shape.GetAngle());
                }
                break;
            case ShapeKind2.Cube:
            case ShapeKind2.CurvedConnector2:
            case ShapeKind2.CurvedConnector4:
            case ShapeKind2.CurvedConnector5:
            case ShapeKind2.Callout1:
            case ShapeKind2.BorderCallout1:
            case ShapeKind2.Moon:
            case ShapeKind2.TextBox:
                // With swapAxes the center is never swapped and no extra shift is added; otherwise
                // CreateFlipMatrix also handles quarter turns.
                if (shape.swapAxes)
                {
                    matrix = CreateFlipRotateMatrix(shape);
                }
                else
                {
                    matrix = CreateFlipMatrix(shape);
                }
                break;
            case ShapeKind2.BentConnector2:
            case ShapeKind2.BentConnector3:
            case ShapeKind2.BentConnector4:
            case ShapeKind2.BentConnector5:
            case ShapeKind2.CurvedConnector3:
                if (shape.swapAxes)
                {
                    matrix = CreateFlipRotateMatrix(shape);
                }
                else
                {
                    // CreateTextMatrix centers on the render bounds and then shifts by the offset
                    // from ComputeRotatedSize.
                    matrix = CreateTextMatrix(shape);
                }
                break;
            case ShapeKind2.CurvedUpArrow:
            case ShapeKind2.CurvedDownArrow:
                matrix = CreateFlipMatrix(shape);
                break;
            case ShapeKind2.IsoscelesTriangle:
                // Triangles always go through CreateRotationMatrix, even at angle 0, and their
                // flip flags are ignored.
                matrix = CreateRotationMatrix(shape.GetAngle());
                break;
            default:
                // Other kinds rotate only for a positive angle: about left/top plus half size when
                // neither swapAxes nor isHovered is set, otherwise about the center of the box at
                // the origin.
                if (shape.GetAngle() > 0)
                {
                    if (!shape.swapAxes && !shape.isHovered)
                    {
                        matrix = CreateCenterRotationMatrix(shape);
                    }
                    else
                    {
                        matrix = CreateRotationMatrix(shape.GetAngle());
                    }
                }
                break;
        }

        // Applied before any drawing; Draw saves and restores canvas state around its own work but
        // starts from this transform.
        this.canvas.ApplyTransform(matrix);
    }

    /// <summary>
    /// Rotates about the shape's center; when IsQuarterTurned and IsCancelled are both true, the
    /// center's coordinates are taken with top and left exchanged.
    /// </summary>
    private Matrix CreateCenterRotationMatrix(Shape2 element)
    {
        Matrix matrix = new Matrix();
        float x, y;
        if (element.IsQuarterTurned())
        {
            if (element.IsCancelled())
            {
                x = element.GetTop() + element.GetHeight() / 2f;
                y = element.GetLeft() + element.GetWidth() / 2f;
            }
            else
            {
                x = element.GetLeft() + element.GetWidth() / 2f;
                y = element.GetTop() + element.GetHeight() / 2f;
            }
        }
        else
        {
            x = element.GetLeft() + element.GetWidth() / 2f;
            y = element.GetTop() + element.GetHeight() / 2f;
        }
        // In the swapped case the translation below is prepended, so points are shifted before
        // rotating: a 100 by 40 shape is moved by (-30, 30), half the difference of its sides.
        matrix.RotateAt(element.GetAngle(), new PointF(ExportHelper.PassThroughFloat(x), ExportHelper.PassThroughFloat(y)));
        if (element.IsQuarterTurned() && element.IsCancelled())
        {
            matrix.Translate(ExportHelper.PassThroughFloat(element.GetHeight() / 2f - element.GetWidth() / 2f),
                ExportHelper.PassThroughFloat(element.GetWidth() / 2f - element.GetHeight() / 2f));
        }
        transformApplied = true;
        return matrix;
    }

    /// <summary>
    /// Base geometry is empty; all of shadow, border, fill and stroke take their outline from this
    /// method.
    /// </summary>
    internal virtual GraphicsPath CreatePath(RectangleF rect)
    {
        return new GraphicsPath();
    }

    /// <summary>
    /// Gets the center of the shape's render bounds, with width and height swapped for quarter turns.
    /// </summary>
    protected virtual PointF GetElementCenter(Shape2 element)
    {
        RectangleF bounds;
        float x, y;
        // For a quarter turn the half-sides are exchanged: render bounds (10,20,100,40) give
        // (30,70) instead of (60,40).
        if (element.IsQuarterTurned())
        {
            bounds = element.GetRenderBounds();
            x = bounds.X + bounds.Height / 2f;
            y = bounds.Y + bounds.Width / 2f;
        }
        else
        {
            bounds = element.GetRenderBounds();
            x = bounds.X + bounds.Width / 2f;
            y = bounds.Y + bounds.Height / 2f;
        }
        return new PointF(x, y);
    }

    /// <summary>
    /// Strokes the shape's outline: the path is stored on the shape first so DrawImageFill can read
    /// it back, and the pen comes from the shape's outline settings.
    /// </summary>
    internal virtual void DrawFillPath(Canvas target, float x, float y, float w, float h)
    {
        RectangleF rect = new RectangleF(x, y, w, h);
        GraphicsPath path = CreatePath(rect);
        shape.SetOutlinePath(path);
        GraphicsState originalState = target.Save();
        OutlinePen pen = BrushTransforms.CreatePen(shape.GetOutline());
        // Strokes of weight 2 or more get high-quality smoothing; the restored state keeps that
        // setting from leaking into later steps.
        if (shape.GetOutline().GetWeight() >= 2f)
        {
            target.SetSmoothingMode(SmoothingMode.HighQuality, true);
        }
        target.DrawPath(pen, path);
        target.Restore(originalState);
    }

    /// <summary>
    /// Fills the shape's interior. A null path from CreatePath ends the call with isFilling reset
    /// and nothing drawn.
    /// </summary>
    internal virtual void DrawBackground(Canvas target, float x, float y, float w, float h)
    {
        RectangleF rect = new RectangleF(x, y, w, h);
        isFilling = true;
        GraphicsPath path = CreatePath(rect);
        if (path == null)
        {
            isFilling = false;
            return;
        }
        GraphicsState originalState = target.Save();
        target.SetSmoothingMode(SmoothingMode.AntiAlias, true);
        // Saved before TryAdjustAngle changes it. Example: gradient 90 and shape angle 30 give 60
        // during the fill, and the canvas rotation of 30 brings the drawn gradient back to 90.
        float gradientAngle = shape.GetHandler().GetFillFormat().GetGradient().Angle();
        bool angleAdjusted = TryAdjustAngle(shape);
        // Stored before filling because DrawImageFill reads the path back with GetOutlinePath.
        shape.SetOutlinePath(path);
        // Without an inner shadow the path is filled directly; with one, DrawImageFill composes
        // the fill and shadow in bitmaps.
        if (shape.model.GetEffects().GetInnerShadow() == null)
        {
            Brush brush = BrushTransforms.CreateDefaultPathBrush(shape.GetHandler(), path);
            target.FillPath(brush, path);
        }
        else
        {
            DrawImageFill(target, x, y, w, h);
        }
        // The original angle is written back only when a rotation matrix was built; otherwise the
        // subtracted angle stays on the gradient.
        if (transformApplied && angleAdjusted)
        {
            shape.GetHandler().GetFillFormat().GetGradient().SetAngle(gradientAngle);
        }
        target.Restore(originalState);
        isFilling = false;
    }

    /// <summary>
    /// Adjusts only a visible fill whose fill type has the numeric value 0 and whose gradient does
    /// not rotate with the shape; it subtracts the shape angle from the gradient angle and reports
    /// whether it did.
    /// </summary>
    protected bool TryAdjustAngle(Shape2 element)
    {
        bool adjusted = false;
        if (!element.GetHandler().IsNoFill())
        {
            if ((int)element.GetHandler().GetFillFormat().GetFillType() == 0 && !element.GetHandler().GetFillFormat().GetGradient().RotateWithShape())
            {
                adjusted = true;
            }
        }
        if (adjusted)
        {
            GradientFill2 gradient = element.GetHandler().GetFillFormat().GetGradient();
            gradient.SetAngle(gradient.Angle() - element.GetAngle());
        }
        return adjusted;
    }

    /// <summary>
    /// Builds a stadium: two half-circles whose diameter is the shorter side, joined by the
    /// straight lines GraphicsPath adds between consecutive arcs of one figure; a square rect
    /// becomes a circle.
    /// </summary>
    internal GraphicsPath CreateRoundedPath(RectangleF rect)
    {
        GraphicsPath path = new GraphicsPath();
        try
        {
            if (rect.Width > rect.Height)
            {
                float diameter = rect.Height;
                RectangleF arc = new RectangleF(rect.Location, new SizeF(diameter, diameter));
                // GDI+ angles run clockwise from the x axis, so 90 to 270 is the left half and 270
                // to 90 the right: rect (0,0,100,40) gets arcs in (0,0,40,40) and (60,0,40,40).
                path.AddArc(arc, 90f, 180f);
                arc.X = rect.Right - diameter;
                path.AddArc(arc, 270f, 180f);
            }
            else if (rect.Width < rect.Height)
            {
                float diameter = rect.Width;
                RectangleF arc = new RectangleF(rect.Location, new SizeF(diameter, diameter));
                // Tall case: the top half-circle runs 180 to 360, the bottom one 0 to 180, for
                // example arcs in (0,0,40,40) and (0,60,40,40) for a 40 by 100 rect.
                path.AddArc(arc, 180f, 180f);
                arc.Y = rect.Bottom - diameter;
                path.AddArc(arc, 0f, 180f);
            }
            else
            {
                path.AddEllipse(rect);
            }
        }
        catch
        {
            // Any exception while adding arcs falls back to an ellipse over the same rect.
            path.AddEllipse(rect);
        }
        finally
        {
            // Runs on both paths so the figure is always closed back to its start.
            path.CloseFigure();
        }
        return path;
    }

    /// <summary>
    /// Paints the layers from back to front, so each later layer covers the earlier ones: shadow,
    /// border, fill, stroke, then text.
    /// </summary>
    internal virtual void Draw()
    {
        GraphicsState originalState = canvas.Save();
        canvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);
        // Both flags reach DrawShadow, which skips the shadow when neither fill nor stroke will be
        // drawn.
        bool isFill = !shape.GetHandler().IsNoFill();
        bool isOutline = !shape.GetOutline().IsHidden();
        ShapeElement line = shape.model.GetLine();
        if (line != null && line.LeftMargin() > 0d)
        {
            // The border width is converted from points to pixels: at 96 DPI a value of 3 gives 4
            // pixels, so the shadow box starts 2 pixels up and left and is 4 pixels larger on each
            // axis.
            float weight = (float)(UnitConverter3.GetScreenDpi() * line.LeftMargin() / 72d);
            DrawShadow(canvas, originX - weight / 2f, originY - weight / 2f,
                shape.GetBounds().Width + weight, shape.GetBounds().Height + weight, isFill, isOutline);
            DrawOutline(canvas, originX, originY, shape.GetBounds().Width, shape.GetBounds().Height);
        }
        else
        {
            DrawShadow(canvas, originX, originY, shape.GetBounds().Width, shape.GetBounds().Height, isFill, isOutline);
            DrawOutline(canvas, originX, originY, shape.GetBounds().Width, shape.GetBounds().Height);
        }
        if (!shape.GetHandler().IsNoFill())
        {
            DrawBackground(canvas, originX, originY, shape.GetBounds().Width, shape.GetBounds().Height);
        }
        if (!shape.GetOutline().IsHidden())
        {
            DrawFillPath(canvas, originX, originY, shape.GetBounds().Width, shape.GetBounds().Height);
        }
        // Text comes last so it sits above fill and stroke.
        DrawContent();
        canvas.Restore(originalState);
    }

    /// <summary>
    /// Paints the fill with an inner shadow: the fill is drawn into a bitmap, a band between the
    /// shape and a shifted copy of itself is painted in the shadow color, the bitmap is optionally
    /// blurred, then cut back to the shape and drawn at (x, y).
    /// </summary>
    protected virtual void DrawImageFill(Canvas target, float x, float y, float w, float h)
    {
        IntegerDoubleValue innerShadow = shape.model.GetEffects().GetInnerShadow();
        GraphicsPath path = shape.GetOutlinePath();
        Brush brush = BrushTransforms.CreateDefaultPathBrush(shape.GetHandler(), path);
        // With no inner shadow, or with swapAxes, it falls back to a plain fill of the stored
        // path.
        if (innerShadow == null || shape.swapAxes)
        {
            target.FillPath(brush, path);
            return;
        }
        // Sizes are truncated to int, and a width or height below 1 makes the Bitmap constructor
        // throw.
        Bitmap textureBmp = new Bitmap((int)w, (int)h);
        using (Graphics textureBmpGraphics = Graphics.FromImage(textureBmp))
        {
            textureBmpGraphics.SmoothingMode = SmoothingMode.HighQuality;
            object provider = brush;
            // A BrushProvider is unwrapped to its base brush before filling on the raw Graphics.
            if (provider is BrushProvider)
            {
                brush = ((BrushProvider)provider).GetBaseBrush();
            }
            textureBmpGraphics.FillPath(brush, path);
        }

        RectangleF rect = new RectangleF(x, y, textureBmp.Width, textureBmp.Height);
        // The shift grows the distance by the square root of 2 and subtracts the shape rotation
        // from the direction; with positive s1 and s2 the copy moves up and left, so the band kept
        // by Exclude lies along the right and bottom edges.
        double len = innerShadow.GetDistance() * Math.Sqrt(2d);
        double angle = innerShadow.GetDirection() - shape.model.GetRotation();
        float s1 = (float)(len * Math.Cos(AngleMath2.ToRadians(angle)));
        float s2 = (float)(len * Math.Sin(AngleMath2.ToRadians(angle)));

        GraphicsPath path2 = (GraphicsPath)path.Clone();
        Matrix mm = new Matrix();
        mm.Translate(-s1, -s2);
        path2.Transform(mm);
        Region enbounds1 = new Region(path);
        enbounds1.Exclude(path2);

        Color co = innerShadow.GetColor().ToColor();
        using (Graphics textureLayerGraphics = Graphics.FromImage(textureBmp))
        {
            textureLayerGraphics.SmoothingMode = SmoothingMode.HighQuality;
            textureLayerGraphics.FillRegion(new SolidBrush(co), enbounds1);
        }
        // The blur radius is the effect value truncated to int; the old bitmap is disposed only
        // when the filter returned a new one.
        if (innerShadow.ValueAsDouble() > 0d)
        {
            GaussianBlurFilter blurFilter = new GaussianBlurFilter(textureBmp);
            Bitmap blurredBmp = blurFilter.Blur((int)innerShadow.ValueAsDouble());
            if (!ReferenceEquals(blurredBmp, textureBmp))
            {
                textureBmp.Dispose();
            }
            textureBmp = blurredBmp;
        }
        // create texture bitmap
        Bitmap bfinal = new Bitmap(textureBmp.Width, textureBmp.Height);
        // Filling the shape's region with a texture of the blurred bitmap trims whatever the blur
        // spread outside the outline.
        using (Graphics gpGraphics = Graphics.FromImage(bfinal))
        {
            gpGraphics.SmoothingMode = SmoothingMode.HighQuality;
            gpGraphics.FillRegion(new TextureBrush(textureBmp), new Region(path));
        }
        // Source and destination have the same pixel size, so the bitmap is drawn unscaled with
        // its top-left at (x, y).
        target.DrawImage(bfinal, rect, new RectangleF(0f, 0f, textureBmp.Width, textureBmp.Height), GraphicsUnit.Pixel);
        bfinal.Dispose();
        textureBmp.Dispose();
    }

    /// <summary>
    /// Draws an outer shadow. It returns early when neither fill nor stroke is shown, when there is
    /// no shadow effect, or when either side is zero.
    /// </summary>
    protected virtual void DrawShadow(Canvas target, float x, float y, float w, float h, bool isFill, bool isedgeStyle)
    {
        if (!isFill && !isedgeStyle)
        {
            return;
        }
        Geometry shadow = shape.model.GetEffects().GetOuterShadow();
        if (shadow == null)
        {
            return;
        }
        if (w == 0f || h == 0f)
        {
            return;
        }
        GraphicsState originalGraphicsState = target.Save();
        GraphicsPath path = CreatePath(new RectangleF(x, y, w, h));
        // Distance and blur are converted from points to pixels and the blur is divided by 3: at
        // 96 DPI a distance of 3 gives 4 pixels, and a blur value of 9 gives 4.
        double shadowDistance = UnitConverter3.GetScreenDpi() * shadow.GetDistance() / 72d;
        float blurDistance = (float)shadow.ValueAsDouble() * UnitConverter3.GetScreenDpi() / 72f / 3f;
        // A shadow that rotates with the shape uses its direction minus the shape rotation;
        // otherwise the raw direction is used.
        double rad = shadow.GetDirection() - shape.model.GetRotation();
        if (!shadow.IsRotatedWithShape())
        {
            rad = shadow.GetDirection();
        }
        // Get the radian angle between shadow and the positive orientation of x axle
        float shadowShiftX = (float)(shadowDistance * Math.Cos(AngleMath2.ToRadians(rad)));
        float shadowShiftY = (float)(shadowDistance * Math.Sin(AngleMath2.ToRadians(rad)));
        // A shadow that does not rotate with the shape is built in device space: the path points
        // are passed through the current canvas transform, so the offset acts on the page axes
        // rather than the rotated shape.
        if (!shadow.IsRotatedWithShape())
        {
            GraphicsState shadowGraphicsState = target.Save();
            PointF[] points = path.PathPoints;
            byte[] types = path.PathTypes;
            // translate the shadow shape to the location of the shadow
            target.GetTransform().TransformPoints(points);
            path = new GraphicsPath(points, types);
            Region shadowShape = new Region(path);
            for (int i = 0; i < points.Length; i++)
            {
                points[i].X += shadowShiftX;
                points[i].Y += shadowShiftY;
            }
            GraphicsPath shadowPath = new GraphicsPath(points, types);
            // make shadowShape just to keep its part outside from the object
            shadowShape.Complement(shadowPath);

            RectangleF bounds = path.GetBounds();

            // get the width and height of the bitmap
            int mode = ImageFactory.ModeFixed;
            // The bitmap is 1.5 times the device bounds, with width truncated before the multiply:
            // bounds (200,100,81.7,40) give 121 by 60, and the shift of (-180,-90) places the
            // shape about 20 pixels in from the left and 10 from the top.
            Rectangle area = new Rectangle(0, 0, (int)bounds.Width * 3 / 2, (int)bounds.Height * 3 / 2);
            Canvas bitmap = ImageFactory.CreateImage(mode, area.Width, area.Height, ImageFormat.Png, target.GetOptions(), null, null, new FontFallbackResolver());

            // draw all in the bitmap
            Color transparent = Color.Empty;
            bitmap.SetSmoothingMode(SmoothingMode.AntiAlias, true);
            // Color.Empty has all ARGB channels zero, so this clears the bitmap to transparent.
            bitmap.FillRectangle(new SolidBrush(transparent), area);

            float shiftX = -bounds.X + bounds.Width / 4f;
            float shiftY = -bounds.Y + bounds.Height / 4f;
            bitmap.TranslateTransform(shiftX, shiftY);
            // Outside-only shadows fill just the part of the shadow that lies outside the shape
            // and ignore the stroke flag; otherwise the whole shifted path is filled and, when
            // stroked, its edge is drawn in the shadow color at the outline pen's width.
            if (shadow.IsOutsideOnly())
            {
                if (isFill)
                    bitmap.FillRegion(new SolidBrush(shadow.GetColor().ToColor()), shadowShape);
            }
            else
            {
                if (isFill)
                    bitmap.FillPath(new SolidBrush(shadow.GetColor().ToColor()), shadowPath);
                // draw the boundaries of the shadow
                if (isedgeStyle)
                {
                    OutlinePen pen = BrushTransforms.CreatePen(shape.GetOutline());
                    bitmap.DrawPath(new OutlinePen(shadow.GetColor().ToColor(), pen.GetWidth()), shadowPath);
                }
            }
            Bitmap image = bitmap.ToBitmap();

            // blur the image
            if (blurDistance > 0f)
            {
                GaussianBlurFilter blurFilter = new GaussianBlurFilter(image);
                // Adding 0.5 before truncation rounds the radius: 4.4 becomes 4 and 4.6 becomes 5.
                image = blurFilter.Blur((int)(blurDistance + 0.5));
            }

            // The points are already in device space, so the transform is reset; drawing at
            // (-shiftX, -shiftY) undoes the bitmap shift, so bitmap x 20 lands back at 200.
            target.SetTransform(new Matrix());
            target.DrawImage(image, new RectangleF(-shiftX, -shiftY, image.Width, image.Height),
                new RectangleF(0f, 0f, image.Width, image.Height), GraphicsUnit.Pixel);
            // Restores the transform the reset above replaced; the outer state is restored at the
            // end of the method.
            target.Restore(shadowGraphicsState);
        }
        else
        {
            // translate the top-left corner by a shadow amount
            x += shadowShiftX;
            y += shadowShiftY;
            // A blurred shadow is drawn into a bitmap twice the shape's size with the shape a
            // third of the way in, using integer division: w 90 and h 60 give 180 by 120 and an
            // inset of (60,40), which is subtracted again when the image is placed. Only the fill
            // is drawn in this branch.
            if (blurDistance > 0f)
            {
                Rectangle area = new Rectangle(0, 0, (int)w * 2, (int)h * 2);
                Canvas bitmap = ImageFactory.CreateImage(ImageFactory.ModeFixed, area.Width, area.Height, ImageFormat.Png, target.GetOptions(), null, null, new FontFallbackResolver());
                Color transparent = Color.Empty;
                bitmap.FillRectangle(new SolidBrush(transparent), area);

                RectangleF standardRect = new RectangleF(area.Width / 3, area.Height / 3, w, h);

                GraphicsPath shadowPath = CreatePath(standardRect);
                if (isFill)
                {
                    bitmap.FillPath(new SolidBrush(shadow.GetColor().ToColor()), shadowPath);
                }
                // blur the bitmap
                Bitmap image = bitmap.ToBitmap();
                GaussianBlurFilter blurFilter = new GaussianBlurFilter(image);
                image = blurFilter.Blur((int)(blurDistance + 0.5));

                target.DrawImage(image, new RectangleF(x - standardRect.X, y - standardRect.Y, image.Width, image.Height),
                    new RectangleF(0f, 0f, image.Width, image.Height), GraphicsUnit.Pixel);
            }
            else if (isFill)
                target.FillPath(new SolidBrush(shadow.GetColor().ToColor()), CreatePath(new RectangleF(x, y, w, h)));
        }
        // restore originalGraphicsState
        target.Restore(originalGraphicsState);
    }

    /// <summary>
    /// Draw shape's boundaries.
    /// </summary>
    /// <param name="x">x of rectangle bounding box of the shape.</param>
    /// <param name="y">y of rectangle bounding box of the shape.</param>
    /// <param name="w">width of rectangle bounding box of the shape.</param>
    /// <param name="h">height of rectangle bounding box of the shape.</param>
    protected virtual void DrawOutline(Canvas target, float x, float y, float w, float h)
    {
        ShapeElement border = shape.model.GetLine();
        // Without a line element there is no extra border.
        if (border == null)
        {
            return;
        }
        GraphicsState originalGraphicsState = target.Save();
        if (border.LeftMargin() > 0d)
        {
            // The border lies outside the outline: with outline weight 2 and a 4-pixel border, the
            // rect is inflated by 3, so the border stroke covers 1 to 5 pixels outside the edge
            // and touches the outline stroke, which reaches 1 pixel out.
            float width = (float)(UnitConverter3.GetScreenDpi() * border.LeftMargin() / 72d);
            float inflateWidth = (shape.GetOutline().GetWeight() + width) / 2f;
            OutlinePen pen = new OutlinePen(border.FillPaint().ToColor(), width);
            RectangleF r = new RectangleF(x, y, w, h);
            r.Inflate(inflateWidth, inflateWidth);
            GraphicsPath path = CreatePath(r);
            target.DrawPath(pen, path);
        }

        target.Restore(originalGraphicsState);
    }

    /// <summary>
    /// Uses the hit bounds only when both sides are positive: their size is kept and their location
    /// is replaced by the one from CanvasPainter.RotateRectAround, given the shape bounds, the
    /// GetDashLength value and the hit bounds. Otherwise the ref argument is left untouched and
    /// false is returned.
    /// </summary>
    protected bool TryGetBounds(ref RectangleF shapeBounds)
    {
        RectangleF r = shape.GetHitBounds();
        if (r.Width > 0f && shape.GetHitBounds().Height > 0f)
        {
            shapeBounds = shape.GetHitBounds();
            r = CanvasPainter.RotateRectAround(shape.GetBounds(), (float)shape.GetDashLength(), shape.GetHitBounds());
            shapeBounds.Location = r.Location;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Falls back to the incoming bounds when TryGetBounds declines.
    /// </summary>
    internal virtual RectangleF ApplyBounds(RectangleF bounds)
    {
        TryGetBounds(ref bounds);
        return bounds;
    }

    /// <summary>
    /// Measures only the first character, or a string from StringPool when there is no text, to
    /// decide whether the horizontal insets leave enough room.
    /// </summary>
    internal virtual RectangleF GetTextBounds(RectangleF bounds)
    {
        string sampleText = string.Empty;
        if (shape.GetText() == null || string.Empty == shape.GetText())
        {
            sampleText = StringPool.Lookup(-187874514);
        }
        else
        {
            char c = shape.GetText()[0];
            sampleText = c.ToString();
        }
        SizeF size = ExportHelper.MeasureTextSize(canvas, shape.IsPaused(), sampleText, shape.GetFont());

        // A character wider than the space between the insets gets a box of its own width,
        // centered: X 0, width 20, insets 5 and 5 and a 14-wide glyph give X 3 and width 14; an
        // 8-wide glyph gives X 5 and width 10.
        if (size.Width > bounds.Width - shape.GetLayout().GetLeftInset() - shape.GetLayout().GetRightInset())
        {
            bounds.X = bounds.X + bounds.Width / 2f - size.Width / 2f;
            bounds.Width = size.Width;
        }
        else
        {
            bounds.X += (float)shape.GetLayout().GetLeftInset();
            bounds.Width -= (float)(shape.GetLayout().GetLeftInset() + shape.GetLayout().GetRightInset());
        }
        // Top and bottom insets are always applied, whatever happened horizontally.
        bounds.Y += (float)shape.GetLayout().GetTopInset();
        bounds.Height -= (float)(shape.GetLayout().GetTopInset() + shape.GetLayout().GetBottomInset());
        return bounds;
    }

    internal virtual void DrawContent()
    {
        DrawText(shape.GetBounds());
    }

    internal virtual void DrawText(RectangleF shapeBounds)
    {
        // Text equal to the StringPool entry draws nothing, and neither does an engine whose
        // format state and writer both have no fill.
        if (string.Equals(shape.GetText(), StringPool.Lookup(-187721542)))
            return;
        if (shape.engine != null &&
            shape.engine.GetFormatState().fillKind == FillKind2.None &&
            shape.engine.GetWriter().GetFillKind() == FillKind2.None)
            return;
        Initialize();
        // Bounds are adjusted by ApplyBounds first, and an empty or negative result stops drawing.
        shapeBounds = ApplyBounds(shapeBounds);
        if (shapeBounds.Height <= 0f || shapeBounds.Width <= 0f)
            return;
        // Connector-like shapes stretch their text to fill the view rect; the measured height
        // loses the font's descent, for example 20 times 434/2048, about 4.24 pixels.
        if (shape.IsConnectorLike())
        {
            GraphicsState oldState = canvas.Save();
            canvas.SetTextRenderingHint(TextRenderingHint.AntiAlias, false);
            Font font = shape.GetFont();
            SizeF size = canvas.MeasureString(shape.GetText(), font, int.MaxValue, new StringFormat(StringFormat.GenericTypographic));
            float fontLeading = (float)font.Height * font.FontFamily.GetCellDescent(font.Style) / font.FontFamily.GetEmHeight(font.Style);

            size.Height -= fontLeading;
            RectangleF viewRect = new RectangleF(shapeBounds.X, shapeBounds.Y, shapeBounds.Width, shapeBounds.Height);

            if (shape.textEffect != null &&
                (shape.textEffect.GetKind() == ShapeKind2.TextSlantUp || shape.textEffect.GetKind() == ShapeKind2.TextSlantDown))
            {
                // The slant rate is the first adjustment, or 0.5. For SlantUp with H 40, W 100 and
                // rate 0.5: the angle is atan(0.2), about 11.3 degrees, Y moves down 20, width
                // becomes about 101.98 and height about 19.61.
                float rate = (float)(shape.textEffect.GetAdjustments().Count > 0 ? shape.textEffect.GetAdjustments()[0].GetValue() : 0.5);

                double angle = 0d;
                if (shape.textEffect.GetKind() == ShapeKind2.TextSlantUp)
                {
                    angle = Math.Atan(shapeBounds.Height * rate / shapeBounds.Width);
                    viewRect.Y = shapeBounds.Y + shapeBounds.Height * rate;
                    viewRect.Width = (float)(shapeBounds.Width / Math.Cos(angle));
                    viewRect.Height = (float)(shapeBounds.Height * (1f - rate) * Math.Cos(angle));
                }
                else if (shape.textEffect.GetKind() == ShapeKind2.TextSlantDown)
                {
                    angle = -Math.Atan(shapeBounds.Height * (1f - rate) / shapeBounds.Width);
                    viewRect.Y = shapeBounds.Y;
                    viewRect.Width = (float)(shapeBounds.Width / Math.Cos(-angle));
                    viewRect.Height = (float)(shapeBounds.Height * rate * Math.Cos(-angle));
                }
                // The matrix maps x to x times cos plus X and lowers y by sin times x, so a
                // baseline 101.98 long ends 100 to the right and 20 higher, exactly the rise given
                // by rate times height.
                Matrix m = new Matrix((float)Math.Cos(angle), (float)(-Math.Sin(angle)), 0f, (float)(1d / Math.Cos(angle)), viewRect.X, viewRect.Y);
                canvas.ApplyTransform(m);
            }
            else
            {
                canvas.TranslateTransform(viewRect.X, viewRect.Y);
            }
            // Scaling makes the measured text fill the view rect, leaving 2 pixels horizontally
            // when the rect is wider than 2: a 50-wide string in a 102-wide rect gets a ratio of
            // 2.
            float ratioX = 1f;
            if (size.Width > 0f && viewRect.Width > 2f)
            {
                ratioX = (viewRect.Width - 2f) / size.Width;
            }

            float ratioY = 1f;
            if (size.Height > 0f)
            {
                ratioY = viewRect.Height / size.Height;
            }
            canvas.ScaleTransform(ratioX, ratioY);
            // After scaling, the rect is divided back into unscaled units and moved up by 0.7 of
            // the descent.
            viewRect.X = 0f;
            viewRect.Y = -0.7f * fontLeading;
            viewRect.Width /= ratioX;
            viewRect.Height /= ratioY;
            // Divides outline weights by the larger ratio so the scale does not thicken strokes;
            // the divided weights remain on those writers after this call.
            SetZoomRate(Math.Max(ratioX, ratioY));
            BrushTransforms.DrawText(canvas, shape, viewRect, shape.GetText(), shape.GetAlignment(), font,
                shape.GetTextColor(), shape.GetStartArrow(), shape.GetEndArrow(), shape.GetFill());
            canvas.Restore(oldState);
            return;
        }

        // For a locked shape the bounds are taken through the current transform and the transform
        // is reset, so text is laid out upright in the axis-aligned box: a 100 by 40 box turned 90
        // degrees becomes 40 by 100.
        if (shape.GetLocked())
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(shapeBounds);

            PointF[] points = path.PathPoints;

            canvas.GetTransform().TransformPoints(points);
            path = new GraphicsPath(points, path.PathTypes);
            shapeBounds = path.GetBounds();
            canvas.ResetTransform();
        }
        ShapeKind2 warpKind = shape.model.GetTextSettings().warp.GetKind();

        // Fade warps skip the inset logic; with swapAxes they only move the box back up and left
        // by the left and top insets.
        if (warpKind == ShapeKind2.TextFadeUp || warpKind == ShapeKind2.TextFadeDown ||
            warpKind == ShapeKind2.TextFadeLeft || warpKind == ShapeKind2.TextFadeRight)
        {
            if (shape.swapAxes)
            {
                shapeBounds.X -= (float)shape.GetLayout().GetLeftInset();
                shapeBounds.Y -= (float)shape.GetLayout().GetTopInset();
            }
        }
        else
        {
            RectangleF oldshapeBounds = new RectangleF(shapeBounds.Location, shapeBounds.Size);
            shapeBounds = GetTextBounds(shapeBounds);
            // Finds the tallest font among the shape and its children; an element that is not a
            // ChildShape throws on the cast.
            int height = shape.GetFont().Height;
            for (int i = 0; i < shape.GetChildren().Count; i++)
            {
                int height2 = ((ChildShape)shape.GetChildren()[i]).GetFont().Height;
                if (height < height2)
                    height = height2;
            }
            // A box shorter than the tallest font is grown around its center when GetDashLength
            // truncates to 0; it is clipped to the old box only when IsPaused is set, the vertical
            // anchor is Top, the horizontal anchor's value is 0 and the box actually grew.
            if (shapeBounds.Height < height && (int)shape.GetDashLength() == 0)
            {
                shapeBounds = CreateFixedHeightBounds(shapeBounds, height);
                if (shape.IsPaused() &&
                    shape.model.GetVerticalAnchor() == AnchorMode.Top &&
                    (int)shape.model.GetHorizontalAnchor() == 0 &&
                    shapeBounds.Height > oldshapeBounds.Height)
                {
                    canvas.SetClip(new Region(oldshapeBounds));
                }
            }
            // Unrotated vertical text narrower than the font height is widened evenly: width 10
            // and height 24 give an offset of 7 and a 24-wide box.
            if (shape.GetAngle() == 0 && IsVerticalText() && shapeBounds.Width < height)
            {
                float offset = (height - shapeBounds.Width) / 2f;
                shapeBounds = new RectangleF(shapeBounds.X - offset, shapeBounds.Y, height, shapeBounds.Height);
            }
        }
        // Each layer level moves the text 48 units right without changing its width; level 2
        // shifts by 96.
        if (shape.layer != 0)
        {
            shapeBounds.X += shape.layer * 48;
        }

        // Measures in a 10000 by 10000 box and adopts the result only if it is wider than the
        // current box and taller than 1.5 font heights, for example more than 30 for a 20-pixel
        // font.
        if (NeedsExpandedBounds())
        {
            RectangleF measureRect = ExportHelper.CopyRectangleF(shapeBounds);
            measureRect.Width = 10000f;
            measureRect.Height = 10000f;
            SizeF size = BrushTransforms.MeasureText(canvas, shape, measureRect, shape.GetText(), shape.GetAlignment(), shape.GetFont(),
                shape.GetTextColor(), shape.GetStartArrow(), shape.GetEndArrow(), shape.GetFill());
            if (size.Width > shapeBounds.Width && size.Height > shape.GetFont().Height * 3f / 2f)
            {
                shapeBounds.Width = size.Width;
                shapeBounds.Height = size.Height;
            }
        }
        BrushTransforms.DrawText(canvas, shape, shapeBounds, shape.GetText(), shape.GetAlignment(), shape.GetFont(),
            shape.GetTextColor(), shape.GetStartArrow(), shape.GetEndArrow(), shape.GetFill());
    }

    /// <summary>
    /// Keeps the vertical center: Y 100, height 10 and font height 24 give a half-difference of 7,
    /// so the box becomes Y 93 with height 24.
    /// </summary>
    [Toggle(true)]
    internal virtual RectangleF CreateFixedHeightBounds(RectangleF bounds, int fontHeight)
    {
        float textHeightCenter = (fontHeight - bounds.Height) / 2f;
        bounds = new RectangleF(bounds.X, bounds.Y - textHeightCenter, bounds.Width, fontHeight);
        return bounds;
    }

    /// <summary>
    /// True only for inactive, bottom-anchored shapes with an active engine item, a GetDashLength
    /// of 0, an alignment that is none of Stacked, Upward or Downward, and text of at least two
    /// characters.
    /// </summary>
    private bool NeedsExpandedBounds()
    {
        if (shape.isActive)
            return false;
        if (shape.model.GetVerticalAnchor() != AnchorMode.Bottom)
            return false;
        if (!BrushTransforms.IsActiveItem(shape.engine))
            return false;
        if (shape.GetDashLength() != 0d)
            return false;
        if (shape.GetAlignment() == TextRotation.Stacked)
            return false;
        if (shape.GetAlignment() == TextRotation.Upward)
            return false;
        if (shape.GetAlignment() == TextRotation.Downward)
            return false;
        if (shape.GetText() == null || shape.GetText().Length <= 1)
            return false;
        return true;
    }

    /// <summary>
    /// Ignores a null writer and leaves a hidden outline untouched; otherwise the weight is divided
    /// by the scale.
    /// </summary>
    private static void ScaleOutlineWeight(ShapeWriter writer, float scale)
    {
        if (writer == null)
        {
            return;
        }
        ArrowSpec outline = writer.GetWriter();
        if (!outline.IsHidden())
        {
            outline.SetWeight(outline.GetWeight() / scale);
        }
    }

    /// <summary>
    /// Applies the same division to the shape's engine and to each child that has a writer.
    /// </summary>
    private void SetZoomRate(float scale)
    {
        ScaleOutlineWeight(shape.engine, scale);
        if (shape.GetChildren() != null)
        {
            foreach (ChildShape child in shape.GetChildren())
            {
                if (child.writer == null)
                {
                    continue;
                }
                ScaleOutlineWeight(child.writer, scale);
            }
        }
    }

    /// <summary>
    /// Combines the alignment's angle with GetDashLength and reports vertical for 90 or 270: Upward
    /// with 0 gives |-90| = 90, true; Upward with 90 gives 180, false; a horizontal alignment with
    /// 270 gives 270, true.
    /// </summary>
    private bool IsVerticalText()
    {
        if (shape.GetAlignment() == TextRotation.Stacked)
        {
            return false;
        }
        int angle;
        TextRotation rotation = shape.GetAlignment();
        if (rotation == TextRotation.Upward)
        {
            angle = -90;
        }
        else if (rotation == TextRotation.Downward)
        {
            angle = 90;
        }
        else
        {
            angle = 0;
        }
        angle -= (int)shape.GetDashLength();
        angle = Math.Abs(angle) % 360;
        if (angle == 90 || angle == 270)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rotates about the center of the box at the origin with the shape's bounds size, using the
    /// same translate, rotate, translate-back pattern as the constructor.
    /// </summary>
    private Matrix CreateRotationMatrix(int rotation)
    {
        Matrix m = new Matrix();
        RectangleF r = new RectangleF(originX, originY, shape.GetBounds().Width, shape.GetBounds().Height);
        PointF rot = new PointF(r.X + r.Width / 2f, r.Y + r.Height / 2f);
        m.Translate(ExportHelper.PassThroughFloat(rot.X), ExportHelper.PassThroughFloat(rot.Y));
        m.Rotate(rotation);
        m.Translate(-ExportHelper.PassThroughFloat(rot.X), -ExportHelper.PassThroughFloat(rot.Y));
        transformApplied = true;
        return m;
    }

    /// <summary>
    /// Flip then rotate about the center, exchanging the half-sides when IsQuarterTurned; a
    /// quarter-turned shape also gets an extra prepended shift.
    /// </summary>
    internal Matrix CreateFlipMatrix(Shape2 element)
    {
        float x, y;
        if (element.IsQuarterTurned())
        {
            x = element.GetTop() + element.GetHeight() / 2f;
            y = element.GetLeft() + element.GetWidth() / 2f;
        }
        else
        {
            x = element.GetLeft() + element.GetWidth() / 2f;
            y = element.GetTop() + element.GetHeight() / 2f;
        }
        Matrix m = new Matrix(element.GetIsFlippedV() ? -1 : 1, 0f, 0f, element.GetIsFlippedH() ? -1 : 1,
            element.GetIsFlippedV() ? ExportHelper.PassThroughFloat(x * 2f) : 0f,
            element.GetIsFlippedH() ? ExportHelper.PassThroughFloat(y * 2f) : 0f);
        flipApplied = true;
        m.RotateAt(element.GetIsFlippedV() ^ element.GetIsFlippedH() ? -element.GetAngle() : element.GetAngle(),
            new PointF(ExportHelper.PassThroughFloat(x), ExportHelper.PassThroughFloat(y)));
        transformApplied = true;
        // Without isHovered or swapAxes the shift is always (h/2 - w/2, w/2 - h/2), which is (-30,
        // 30) for a 100 by 40 shape; with either flag, only an unflipped shape at exactly 270
        // degrees is shifted, with left plus half width as its y.
        if (element.IsQuarterTurned())
        {
            if (element.isHovered || element.swapAxes)
            {
                if (element.GetAngle() == 270 && !element.GetIsFlippedH() && !element.GetIsFlippedV())
                {
                    m.Translate(ExportHelper.PassThroughFloat(element.GetHeight() / 2f - element.GetWidth() / 2f),
                        ExportHelper.PassThroughFloat(element.GetLeft() + element.GetWidth() / 2f));
                }
            }
            else
            {
                m.Translate(ExportHelper.PassThroughFloat(element.GetHeight() / 2f - element.GetWidth() / 2f),
                    ExportHelper.PassThroughFloat(element.GetWidth() / 2f - element.GetHeight() / 2f));
            }
        }
        return m;
    }

    /// <summary>
    /// Like CreateFlipMatrix, but the center swap for IsQuarterTurned happens only without
    /// swapAxes, and no extra shift is ever added.
    /// </summary>
    internal Matrix CreateFlipRotateMatrix(Shape2 element)
    {
        float x, y;
        if (!element.swapAxes)
        {
            if (element.IsQuarterTurned())
            {
                x = element.GetTop() + element.GetHeight() / 2f;
                y = element.GetLeft() + element.GetWidth() / 2f;
            }
            else
            {
                x = element.GetLeft() + element.GetWidth() / 2f;
                y = element.GetTop() + element.GetHeight() / 2f;
            }
        }
        else
        {
            x = element.GetLeft() + element.GetWidth() / 2f;
            y = element.GetTop() + element.GetHeight() / 2f;
        }
        Matrix m = new Matrix(element.GetIsFlippedV() ? -1 : 1, 0f, 0f, element.GetIsFlippedH() ? -1 : 1,
            element.GetIsFlippedV() ? ExportHelper.PassThroughFloat(x * 2f) : 0f,
            element.GetIsFlippedH() ? ExportHelper.PassThroughFloat(y * 2f) : 0f);
        flipApplied = true;
        m.RotateAt(element.GetIsFlippedV() ^ element.GetIsFlippedH() ? -element.GetAngle() : element.GetAngle(),
            new PointF(ExportHelper.PassThroughFloat(x), ExportHelper.PassThroughFloat(y)));
        transformApplied = true;
        return m;
    }

    /// <summary>
    /// Centers on the render bounds through GetElementCenter, flips and rotates, then shifts by the
    /// offset from ComputeRotatedSize, passing height and width exchanged when IsQuarterTurned.
    /// </summary>
    internal Matrix CreateTextMatrix(Shape2 element)
    {
        PointF center = GetElementCenter(element);
        float x = center.X;
        float y = center.Y;
        Matrix m = new Matrix(element.GetIsFlippedV() ? -1 : 1, 0f, 0f, element.GetIsFlippedH() ? -1 : 1,
            element.GetIsFlippedV() ? ExportHelper.PassThroughFloat(x * 2f) : 0f,
            element.GetIsFlippedH() ? ExportHelper.PassThroughFloat(y * 2f) : 0f);
        flipApplied = true;
        m.RotateAt(element.GetIsFlippedV() ^ element.GetIsFlippedH() ? -element.GetAngle() : element.GetAngle(),
            new PointF(ExportHelper.PassThroughFloat(x), ExportHelper.PassThroughFloat(y)));
        transformApplied = true;
        SizeF offset;
        RectangleF bounds;
        if (element.IsQuarterTurned())
        {
            bounds = element.GetRenderBounds();
            offset = ComputeRotatedSize(element.GetAngle(), bounds.Height, bounds.Width, element.GetIsFlippedV(), element.GetIsFlippedH());
        }
        else
        {
            bounds = element.GetRenderBounds();
            offset = ComputeRotatedSize(element.GetAngle(), bounds.Width, bounds.Height, element.GetIsFlippedV(), element.GetIsFlippedH());
        }
        m.Translate(offset.Width, offset.Height);
        return m;
    }

    /// <summary>
    /// Computes the box around a rotated w by h rectangle, takes half its growth on each axis, and
    /// turns that vector by minus the angle; flips negate the components. At 90 degrees with 100 by
    /// 40: the box is about 40 by 100, dx is -30, dy is 30, and the result is about (30, 30). At 0
    /// degrees it is (0, 0).
    /// </summary>
    internal SizeF ComputeRotatedSize(int angle, float width, float height, bool flipX, bool flipY)
    {
        SizeF result = default(SizeF);
        double radians = angle / 180d * Math.PI;
        result.Width = (float)(Math.Abs(Math.Cos(radians)) * width + Math.Abs(Math.Sin(radians)) * height);
        result.Height = (float)(Math.Abs(Math.Sin(radians)) * width + Math.Abs(Math.Cos(radians)) * height);
        float dx = (result.Width - width) / 2f;
        float dy = (result.Height - height) / 2f;
        double signX = 1d;
        double signY = 1d;
        if (flipX)
        {
            signX = -1d;
        }
        if (flipY)
        {
            signY = -1d;
        }
        double offsetX = signX * (dx * Math.Cos(radians) + dy * Math.Sin(radians));
        double offsetY = signY * (-dx * Math.Sin(radians) + dy * Math.Cos(radians));
        result.Width = (float)offsetX;
        result.Height = (float)offsetY;
        return result;
    }

    internal void Initialize()
    {
    }

    /// <summary>
    /// Follows the usual dispose pattern, calling ReleaseResources with true and suppressing
    /// finalization.
    /// </summary>
    public void Dispose()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The flag is set only on the first call; overrides can release their own resources here.
    /// </summary>
    protected virtual void ReleaseResources(bool disposing)
    {
        if (!disposed)
        {
            disposed = true;
        }
    }
}
