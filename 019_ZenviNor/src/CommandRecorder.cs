/*
 * Records drawing operations against a raster image, either queuing them while a recording session
 * is open or rendering each one at once. Every public drawing, transform and clip call builds a
 * command object, fills in its shape data and hands it to AddCommand, which stamps the current
 * brush, interpolation, text-hint, smoothing and unit settings onto it. Between BeginRecording and
 * EndRecording, commands go to a sink held in memory or in a temporary file, chosen by the
 * target's memory strategy. Flush renders each queued batch into the target tile by tile. Outside
 * a session each command is rendered alone, immediately.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;

#pragma warning disable 1591

/// <summary>
/// Wraps one target image for its lifetime. The settings held in the fields below are applied to
/// commands only as they are added, so changing a setting affects later commands and never ones
/// already queued.
/// </summary>
internal sealed class CommandRecorder
{
    /// <summary>
    /// Serialises BeginRecording, EndRecording and queued appends, so a session cannot be closed
    /// while another thread is adding to its sink.
    /// </summary>
    private readonly SpinReaderWriterLock syncLock = new SpinReaderWriterLock();

    private readonly CadRasterImage2 target;

    /// <summary>
    /// True only between BeginRecording and EndRecording. AddCommand reads it once without the lock
    /// as a fast path, then again under the lock before it touches commandSink.
    /// </summary>
    private bool recording;

    /// <summary>
    /// Non-null exactly while recording is true. BeginRecording creates it, and EndRecording
    /// disposes and clears it.
    /// </summary>
    private CommandRecorder.ICommandSink commandSink;

    /// <summary>
    /// Starts null, so the transform methods keep this mirror in step only after SetWorldTransform
    /// has given it a matrix. The transform commands are recorded either way.
    /// </summary>
    private AffineMatrix7 worldTransform;

    /// <summary>
    /// Read each time a command is added and set as that command's compositing setting.
    /// </summary>
    private FillBrush brush;

    private InterpolationMode interpolationMode;

    private SmoothingMode smoothingMode;

    private TextRenderingHint textRenderingHint;

    private ShapeBuilder clip;

    /// <summary>
    /// The constructor overrides this initializer, so a new recorder starts with Display units. The
    /// value is stamped on every command as its pixel-offset setting.
    /// </summary>
    private GraphicsUnit units = GraphicsUnit.Point;

    private float scale = 1f;

    /// <summary>
    /// One view state instance is shared by every renderer this recorder creates, for both
    /// immediate and batched rendering.
    /// </summary>
    private ViewState viewState = new ViewState();

    public CommandRecorder(CadRasterImage2 context)
    {
        // A null context is rejected up front because every later path dereferences target.
        if (context == null)
        {
            throw new ArgumentNullException("context");
        }
        target = context;
        units = GraphicsUnit.Display;
    }

    /// <summary>
    /// Opens a fresh device context for the query and disposes it before returning, so nothing is
    /// cached between calls.
    /// </summary>
    public float MeasureFontHeight()
    {
        float result = 0f;
        using (DeviceContext3 context = DeviceContext3.Create())
        {
            result = context.GetFontHeight();
        }

        return result;
    }

    /// <summary>
    /// Uses the same short-lived device context pattern as MeasureFontHeight and returns the
    /// spacing instead of the height.
    /// </summary>
    public float MeasureFontSpacing()
    {
        float result = 0f;
        using (DeviceContext3 context = DeviceContext3.Create())
        {
            result = context.GetFontSpacing();
        }

        return result;
    }

    public GraphicsUnit GetUnits()
    {
        return units;
    }

    public void SetUnits(GraphicsUnit value)
    {
        units = value;
    }

    public float GetScale()
    {
        return scale;
    }

    public void SetScale(float value)
    {
        scale = value;
    }

    public ShapeBuilder GetClip()
    {
        return clip;
    }

    /// <summary>
    /// Records the change before updating the field, so the command stream holds the clip ahead of
    /// any content the region later reports. The recorded outline is a clone, so later edits to
    /// region do not alter the queued command. Passing null records a command with a null outline
    /// and skips the callback registration.
    /// </summary>
    public void SetClip(ShapeBuilder region)
    {
        PatternFill2 modelAction;
        modelAction = new PatternFill2();
        modelAction.SetOutline(region == null ? null : region.Clone());
        AddCommand(modelAction);
        clip = region;
        if (clip != null)
        {
            // The region itself gets this callback, not the clone. Each non-null content it
            // reports becomes a separate fill-style command routed through AddCommand, so it is
            // queued or rendered under the same rules as any drawing call.
            clip.SetShapeOwner(new Visitor(delegate(ContentBase content)
            {
                if (content != null)
                {
                    PatternFill2 fillAction;
                    fillAction = new PatternFill2();
                    fillAction.SetFillStyle(content);
                    AddCommand(fillAction);
                }
            }));
        }
    }

    public AffineMatrix7 GetWorldTransform()
    {
        return worldTransform;
    }

    /// <summary>
    /// The command receives a copy of matrix made with the copy constructor, but the field keeps
    /// the caller's own instance. Later Translate, Scale, Rotate, Multiply and Reset calls
    /// therefore change that caller-owned object. Replace marks the recorded matrix as superseding
    /// the current transform rather than combining with it.
    /// </summary>
    public void SetWorldTransform(AffineMatrix7 matrix)
    {
        PrependPipelineStep modelAction;
        modelAction = new PrependPipelineStep();
        modelAction.SetSource((matrix != null) ? new AffineMatrix7(matrix) : null);
        modelAction.SetFilter(BlendMode5.Replace);
        AddCommand(modelAction);
        worldTransform = matrix;
    }

    public bool IsRecording()
    {
        return recording;
    }

    public CadRasterImage2 GetTarget()
    {
        return target;
    }

    public FillBrush GetBrush()
    {
        return brush;
    }

    public void SetBrush(FillBrush value)
    {
        brush = value;
    }

    public InterpolationMode GetInterpolationMode()
    {
        return interpolationMode;
    }

    public void SetInterpolationMode(InterpolationMode value)
    {
        interpolationMode = value;
    }

    public SmoothingMode GetSmoothingMode()
    {
        return smoothingMode;
    }

    public void SetSmoothingMode(SmoothingMode value)
    {
        smoothingMode = value;
    }

    public TextRenderingHint GetTextRenderingHint()
    {
        return textRenderingHint;
    }

    public void SetTextRenderingHint(TextRenderingHint value)
    {
        textRenderingHint = value;
    }

    public void ResetTransform()
    {
        // The mirror is reset in place only when one exists; the command is recorded regardless.
        if (worldTransform != null)
        {
            worldTransform.Reset();
        }
        PrependPipelineStep modelAction;
        modelAction = new PrependPipelineStep();
        // The command stream represents the reset as a freshly constructed matrix paired with
        // Replace.
        modelAction.SetSource(new AffineMatrix7());
        modelAction.SetFilter(BlendMode5.Replace);
        AddCommand(modelAction);
    }

    /// <summary>
    /// Combines matrix into the mirror and records matrix itself with Multiply. Unlike
    /// SetWorldTransform, the recorded command holds the caller's instance rather than a copy.
    /// </summary>
    public void MultiplyTransform(AffineMatrix7 matrix)
    {
        if (worldTransform != null)
        {
            worldTransform.Multiply(matrix);
        }
        PrependPipelineStep modelAction;
        modelAction = new PrependPipelineStep();
        modelAction.SetSource(matrix);
        modelAction.SetFilter(BlendMode5.Multiply);
        AddCommand(modelAction);
    }

    public void MultiplyTransform(AffineMatrix7 matrix, InsertMode order)
    {
        if (worldTransform != null)
        {
            worldTransform.Multiply(matrix, order);
        }
        PrependPipelineStep modelAction;
        modelAction = new PrependPipelineStep();
        modelAction.SetSource(matrix);
        modelAction.SetFilter(BlendMode5.Multiply);
        // The order is applied both to the local mirror and to the recorded command, so the two
        // combine the step on the same side.
        modelAction.SetOrder(order);
        AddCommand(modelAction);
    }

    /// <summary>
    /// Two matrices are involved. The mirror accumulates the translation, while the command carries
    /// a new matrix holding only this step. For TranslateTransform(10, 5), the mirror is translated
    /// by 10 and 5, and the queued command is a separate translation by 10 and 5 marked Multiply.
    /// The stream therefore records deltas, not the accumulated result.
    /// </summary>
    public void TranslateTransform(float dx, float dy)
    {
        if (worldTransform != null)
        {
            worldTransform.Translate(dx, dy);
        }
        AffineMatrix7 matrix;
        matrix = new AffineMatrix7();
        matrix.Translate(dx, dy);
        PrependPipelineStep modelAction;
        modelAction = new PrependPipelineStep();
        modelAction.SetSource(matrix);
        modelAction.SetFilter(BlendMode5.Multiply);
        AddCommand(modelAction);
    }

    public void TranslateTransform(float dx, float dy, InsertMode order)
    {
        if (worldTransform != null)
        {
            worldTransform.Translate(dx, dy, order);
        }
        AffineMatrix7 matrix;
        matrix = new AffineMatrix7();
        matrix.Translate(dx, dy);
        PrependPipelineStep modelAction;
        modelAction = new PrependPipelineStep();
        modelAction.SetSource(matrix);
        modelAction.SetFilter(BlendMode5.Multiply);
        modelAction.SetOrder(order);
        AddCommand(modelAction);
    }

    /// <summary>
    /// Builds a one-step scale matrix for the command, exactly as TranslateTransform does for
    /// translation. sx and sy pass through unchanged, so zero or negative factors are not filtered
    /// here.
    /// </summary>
    public void ScaleTransform(float sx, float sy)
    {
        if (worldTransform != null)
        {
            worldTransform.Scale(sx, sy);
        }
        AffineMatrix7 matrix;
        matrix = new AffineMatrix7();
        matrix.Scale(sx, sy);
        PrependPipelineStep modelAction;
        modelAction = new PrependPipelineStep();
        modelAction.SetSource(matrix);
        modelAction.SetFilter(BlendMode5.Multiply);
        AddCommand(modelAction);
    }

    public void ScaleTransform(float sx, float sy, InsertMode order)
    {
        if (worldTransform != null)
        {
            worldTransform.Scale(sx, sy, order);
        }
        AffineMatrix7 matrix;
        matrix = new AffineMatrix7();
        matrix.Scale(sx, sy);
        PrependPipelineStep modelAction;
        modelAction = new PrependPipelineStep();
        modelAction.SetSource(matrix);
        modelAction.SetFilter(BlendMode5.Multiply);
        modelAction.SetOrder(order);
        AddCommand(modelAction);
    }

    /// <summary>
    /// Follows the same delta pattern: the mirror rotates by angle, and the command carries a new
    /// matrix holding only this rotation.
    /// </summary>
    public void RotateTransform(float angle)
    {
        if (worldTransform != null)
        {
            worldTransform.Rotate(angle);
        }
        AffineMatrix7 matrix;
        matrix = new AffineMatrix7();
        matrix.Rotate(angle);
        PrependPipelineStep modelAction;
        modelAction = new PrependPipelineStep();
        modelAction.SetSource(matrix);
        modelAction.SetFilter(BlendMode5.Multiply);
        AddCommand(modelAction);
    }

    /// <summary>
    /// The order reaches both the mirror's Rotate call and the recorded command, just as in the
    /// other ordered overloads.
    /// </summary>
    public void RotateTransform(float angle, InsertMode order)
    {
        if (worldTransform != null)
        {
            worldTransform.Rotate(angle, order);
        }
        AffineMatrix7 matrix;
        matrix = new AffineMatrix7();
        matrix.Rotate(angle);
        PrependPipelineStep modelAction;
        modelAction = new PrependPipelineStep();
        modelAction.SetSource(matrix);
        modelAction.SetFilter(BlendMode5.Multiply);
        modelAction.SetOrder(order);
        AddCommand(modelAction);
    }

    /// <summary>
    /// Starts a session. A session already open is ended first, which flushes anything it queued
    /// and disposes its sink, so the previous session's commands never mix into the new sink.
    /// </summary>
    public void BeginRecording()
    {
        syncLock.EnterWriteLock();
        try
        {
            if (IsRecording())
            {
                EndRecording();
            }
            // If constructing the sink throws, for example when the file cannot be created, the
            // lock is still released by the finally block and recording stays off.
            commandSink = ((GetTarget().GetMemoryStrategy().IsFileBased() ? ((CommandRecorder.ICommandSink)new CommandRecorder.FileCommandSink(this)) : ((CommandRecorder.ICommandSink)new CommandRecorder.MemoryCommandSink(this))));
            // The flag is raised only after the sink exists, so AddCommand never sees recording
            // true with a null sink.
            recording = true;
        }
        finally
        {
            syncLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Calling this with no open session does nothing. The flag is cleared before flushing, so a
    /// thread that reached AddCommand's fast path re-checks under the lock, sees false and renders
    /// its command immediately instead of appending to the closing sink.
    /// </summary>
    public void EndRecording()
    {
        syncLock.EnterWriteLock();
        try
        {
            if (!IsRecording())
            {
                return;
            }
            recording = false;
            try
            {
                // An empty queue skips Flush entirely, so ending a session with nothing recorded
                // neither renders nor releases the memory strategy.
                if (commandSink.GetCommands().Count > 0)
                {
                    Flush();
                }
            }
            finally
            {
                // Disposal runs even when Flush throws, so a file sink's temporary file is removed
                // and the field is cleared on every exit path.
                commandSink.Dispose();
                commandSink = null;
            }
        }
        finally
        {
            syncLock.ExitWriteLock();
        }
    }

    /// <summary>
    /// Records a StyleApplier3 carrying color. Like every other call, it is queued or rendered
    /// immediately depending on whether a session is open.
    /// </summary>
    public void Clear2(Color color)
    {
        StyleApplier3 modelAction;
        modelAction = new StyleApplier3();
        modelAction.SetColor(color);
        AddCommand(modelAction);
    }

    /// <summary>
    /// Integer points widen to float and reuse the float overload, so every DrawLine variant ends
    /// in the same pen check and PointPairShape command.
    /// </summary>
    public void DrawLine(StrokeStyle3 pen, Point start, Point end)
    {
        DrawLine(pen, (PointF)start, (PointF)end);
    }

    public void DrawLine(StrokeStyle3 pen, PointF start, PointF end)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        PointPairShape modelAction;
        modelAction = new PointPairShape();
        modelAction.SetStartPoint(start);
        modelAction.SetEndPoint(end);
        modelAction.SetResource(pen);
        AddCommand(modelAction);
    }

    public void DrawLine(StrokeStyle3 pen, int x1, int y1, int x2, int y2)
    {
        DrawLine(pen, new Point(x1, y1), new Point(x2, y2));
    }

    public void DrawLine(StrokeStyle3 pen, float x1, float y1, float x2, float y2)
    {
        DrawLine(pen, new PointF(x1, y1), new PointF(x2, y2));
    }

    /// <summary>
    /// Turns a polyline into separate line commands, one per consecutive pair: four points give
    /// three commands, covering 0-1, 1-2 and 2-3. Fewer than two points is rejected before anything
    /// is recorded, so a failed call never leaves a partial polyline.
    /// </summary>
    public void DrawLines(StrokeStyle3 pen, Point[] points)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        if (points == null)
        {
            throw new ArgumentNullException("points");
        }
        if (points.Length < 2)
        {
            throw new ArgumentException("LinesPointsCountMustBeAtLeastTwo");
        }
        for (int i = 1; i < points.Length; i++)
        {
            Point point = points[i - 1];
            Point point2 = points[i];
            DrawLine(pen, point, point2);
        }
    }

    /// <summary>
    /// The float version applies the same two-point minimum and pairwise expansion as the integer
    /// version.
    /// </summary>
    public void DrawLines(StrokeStyle3 pen, PointF[] points)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        if (points == null)
        {
            throw new ArgumentNullException("points");
        }
        if (points.Length < 2)
        {
            throw new ArgumentException("LinesPointsCountMustBeAtLeastTwo");
        }
        for (int i = 1; i < points.Length; i++)
        {
            PointF pointF = points[i - 1];
            PointF pointF2 = points[i];
            DrawLine(pen, pointF, pointF2);
        }
    }

    /// <summary>
    /// The integer rectangle widens to RectangleF, so all rectangle outlines funnel into the
    /// RectangleF overload and its brush check.
    /// </summary>
    public void DrawRectangle(ScalarBase brush, Rectangle rect)
    {
        DrawRectangle(brush, (RectangleF)rect);
    }

    public void DrawRectangle(ScalarBase brush, RectangleF rect)
    {
        if (brush == null)
        {
            throw new ArgumentNullException("brush");
        }
        BoundedLayer modelAction;
        modelAction = new BoundedLayer();
        modelAction.SetBrush(brush);
        modelAction.SetBounds(rect);
        AddCommand(modelAction);
    }

    public void DrawRectangle(ScalarBase brush, float x, float y, float width, float height)
    {
        DrawRectangle(brush, new RectangleF(x, y, width, height));
    }

    public void DrawRectangle(ScalarBase brush, int x, int y, int width, int height)
    {
        DrawRectangle(brush, new RectangleF(x, y, width, height));
    }

    /// <summary>
    /// Each rectangle becomes its own command, in array order. An empty array records nothing and
    /// is not an error.
    /// </summary>
    public void DrawRectangles(ScalarBase brush, Rectangle[] rectangles)
    {
        if (brush == null)
        {
            throw new ArgumentNullException("brush");
        }
        if (rectangles == null)
        {
            throw new ArgumentNullException("rectangles");
        }
        Rectangle[] array;
        array = rectangles;
        foreach (Rectangle rectangle in array)
        {
            DrawRectangle(brush, rectangle);
        }
    }

    public void DrawRectangles(ScalarBase brush, RectangleF[] rectangles)
    {
        if (brush == null)
        {
            throw new ArgumentNullException("brush");
        }
        if (rectangles == null)
        {
            throw new ArgumentNullException("rectangles");
        }
        RectangleF[] array;
        array = rectangles;
        foreach (RectangleF rectangleF in array)
        {
            DrawRectangle(brush, rectangleF);
        }
    }

    /// <summary>
    /// Records the bounds and pen in one BoundsRegion command. The rectangle is not normalised, so
    /// a negative width or height passes through as given.
    /// </summary>
    public void FillRectangle(StrokeStyle3 pen, RectangleF rect)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        BoundsRegion modelAction;
        modelAction = new BoundsRegion();
        modelAction.SetBounds(rect);
        modelAction.SetResource(pen);
        AddCommand(modelAction);
    }

    public void FillRectangle(StrokeStyle3 pen, Rectangle rect)
    {
        FillRectangle(pen, (RectangleF)rect);
    }

    public void FillRectangle(StrokeStyle3 pen, float x, float y, float width, float height)
    {
        FillRectangle(pen, new RectangleF(x, y, width, height));
    }

    public void FillRectangle(StrokeStyle3 pen, int x, int y, int width, int height)
    {
        FillRectangle(pen, new RectangleF(x, y, width, height));
    }

    /// <summary>
    /// Both arguments are validated before the loop, then one command is recorded per rectangle. An
    /// empty array is accepted and records nothing.
    /// </summary>
    public void FillRectangles(StrokeStyle3 pen, RectangleF[] rects)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        if (rects == null)
        {
            throw new ArgumentNullException("rectsF");
        }
        for (int i = 0; i < rects.Length; i++)
        {
            FillRectangle(pen, rects[i]);
        }
    }

    public void FillRectangles(StrokeStyle3 pen, Rectangle[] rects)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        if (rects == null)
        {
            throw new ArgumentNullException("rects");
        }
        for (int i = 0; i < rects.Length; i++)
        {
            FillRectangle(pen, rects[i]);
        }
    }

    /// <summary>
    /// Records the ellipse's bounding rectangle and pen. The integer and separate-coordinate
    /// overloads below all convert to this RectangleF form.
    /// </summary>
    public void FillEllipse(StrokeStyle3 pen, RectangleF rect)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        BoundsStyleApplier modelAction;
        modelAction = new BoundsStyleApplier();
        modelAction.SetResource(pen);
        modelAction.SetBounds(rect);
        AddCommand(modelAction);
    }

    public void FillEllipse(StrokeStyle3 pen, float x, float y, float width, float height)
    {
        FillEllipse(pen, new RectangleF(x, y, width, height));
    }

    public void FillEllipse(StrokeStyle3 pen, Rectangle rect)
    {
        FillEllipse(pen, (RectangleF)rect);
    }

    public void FillEllipse(StrokeStyle3 pen, int x, int y, int width, int height)
    {
        FillEllipse(pen, new RectangleF(x, y, width, height));
    }

    /// <summary>
    /// Only null checks are applied; this method does not validate the point count.
    /// </summary>
    public void FillPolygon(StrokeStyle3 pen, PointF[] points)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        if (points == null)
        {
            throw new ArgumentNullException("points");
        }
        PolylineGraphic modelAction;
        modelAction = new PolylineGraphic();
        modelAction.SetResource(pen);
        modelAction.SetPoints(points);
        AddCommand(modelAction);
    }

    /// <summary>
    /// Conversion goes through PointExtensions.ToPointFArray, so a null Point array reaches that
    /// helper before the PointF overload's null check can run.
    /// </summary>
    public void FillPolygon(StrokeStyle3 pen, Point[] points)
    {
        FillPolygon(pen, PointExtensions.ToPointFArray(points));
    }

    /// <summary>
    /// The destination rectangle is placed at point with the size image.GetSize reports. This and
    /// the other rectangle overloads end in the five-argument DrawImage, which records an
    /// ImageRenderer.
    /// </summary>
    public void DrawImage(CadRasterImage2 image, PointF point)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        DrawImage(image, new RectangleF(point, (SizeF)image.GetSize()));
    }

    public void DrawImage(CadRasterImage2 image, float x, float y)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        DrawImage(image, new RectangleF(new PointF(x, y), (SizeF)image.GetSize()));
    }

    /// <summary>
    /// Sets the unit to Pixel and the recorder argument to null.
    /// </summary>
    public void DrawImage(CadRasterImage2 image, RectangleF rect)
    {
        DrawImage(image, rect, GraphicsUnit.Pixel, null);
    }

    public void DrawImage(CadRasterImage2 image, Rectangle rect, GraphicsUnit unit)
    {
        DrawImage(image, rect, unit, null);
    }

    /// <summary>
    /// Forwards to the five-argument core with a rectangle built from the image, (0, 0, DpiX,
    /// DpiY), in the first rectangle position and rect in the second. For an image reporting 96 by
    /// 96, that rectangle is 0, 0, 96, 96.
    /// </summary>
    public void DrawImage(CadRasterImage2 image, RectangleF rect, GraphicsUnit unit)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        DrawImage(image, new RectangleF(0f, 0f, (float)image.GetDpiX(), (float)image.GetDpiY()), rect, unit, null);
    }

    public void DrawImage(CadRasterImage2 image, Rectangle rect, GraphicsUnit unit, GraphicsRecorder recorder)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        DrawImage(image, new RectangleF(0f, 0f, (float)image.GetDpiX(), (float)image.GetDpiY()), (RectangleF)rect, unit, recorder);
    }

    public void DrawImage(CadRasterImage2 image, RectangleF rect, GraphicsUnit unit, GraphicsRecorder recorder)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        DrawImage(image, new RectangleF(0f, 0f, (float)image.GetDpiX(), (float)image.GetDpiY()), rect, unit, recorder);
    }

    public void DrawImage(CadRasterImage2 image, Rectangle destRect, Rectangle srcRect, GraphicsUnit unit)
    {
        DrawImage(image, destRect, srcRect, unit, null);
    }

    public void DrawImage(CadRasterImage2 image, RectangleF destRect, RectangleF srcRect, GraphicsUnit unit)
    {
        DrawImage(image, destRect, srcRect, unit, null);
    }

    public void DrawImage(CadRasterImage2 image, Rectangle destRect, Rectangle srcRect, GraphicsUnit unit, GraphicsRecorder recorder)
    {
        DrawImage(image, (RectangleF)destRect, (RectangleF)srcRect, unit, recorder);
    }

    /// <summary>
    /// Core of the rectangle-based overloads. It records one ImageRenderer command holding the
    /// image, both rectangles, the unit and the recorder, which may be null. Neither rectangle is
    /// validated, so empty or inverted rectangles are recorded as given.
    /// </summary>
    public void DrawImage(CadRasterImage2 image, RectangleF destRect, RectangleF srcRect, GraphicsUnit unit, GraphicsRecorder recorder)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        ImageRenderer modelAction;
        modelAction = new ImageRenderer();
        modelAction.SetRenderTarget(image);
        modelAction.SetSourceBounds(srcRect);
        modelAction.SetTargetBounds(destRect);
        modelAction.SetAttributes(unit);
        modelAction.SetClipPath(recorder);
        AddCommand(modelAction);
    }

    /// <summary>
    /// The image's full bounds become the source rectangle, with Pixel units and no recorder.
    /// </summary>
    public void DrawImage(CadRasterImage2 image, Point[] destPoints)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        DrawImage(image, destPoints, image.GetBounds(), GraphicsUnit.Pixel, null);
    }

    public void DrawImage(CadRasterImage2 image, Point[] destPoints, Rectangle srcRect)
    {
        DrawImage(image, destPoints, srcRect, GraphicsUnit.Pixel, null);
    }

    public void DrawImage(CadRasterImage2 image, Point[] destPoints, Rectangle srcRect, GraphicsUnit unit)
    {
        DrawImage(image, destPoints, srcRect, unit, null);
    }

    /// <summary>
    /// Exactly three destination points are required. The count is checked before conversion to
    /// PointF, so a wrong count fails with ArgumentOutOfRangeException before any array is
    /// allocated.
    /// </summary>
    public void DrawImage(CadRasterImage2 image, Point[] destPoints, Rectangle srcRect, GraphicsUnit unit, GraphicsRecorder recorder)
    {
        if (destPoints == null)
        {
            throw new ArgumentNullException("destPoints");
        }
        if (destPoints.Length != 3)
        {
            throw new ArgumentOutOfRangeException("destPoints", "NumberOfDestPoints");
        }
        PointF[] pointsF = PointExtensions.ToPointFArray(destPoints);
        DrawImage(image, pointsF, (RectangleF)srcRect, unit, recorder);
    }

    /// <summary>
    /// Uses (0, 0, DpiX, DpiY) as the source rectangle in Pixel units, the same default the
    /// rectangle overloads use.
    /// </summary>
    public void DrawImage(CadRasterImage2 image, PointF[] destPoints)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        RectangleF pixel;
        pixel = new RectangleF(0f, 0f, (float)image.GetDpiX(), (float)image.GetDpiY());
        DrawImage(image, destPoints, pixel, GraphicsUnit.Pixel, null);
    }

    public void DrawImage(CadRasterImage2 image, PointF[] destPoints, RectangleF srcRect)
    {
        DrawImage(image, destPoints, srcRect, GraphicsUnit.Pixel, null);
    }

    public void DrawImage(CadRasterImage2 image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit unit)
    {
        DrawImage(image, destPoints, srcRect, unit, null);
    }

    /// <summary>
    /// Core of the point-based overloads. Besides the unit argument, the command receives the
    /// recorder's current units field as its pixel offset. AddCommand later stamps units on it
    /// again, so both settings carry the same value at recording time.
    /// </summary>
    public void DrawImage(CadRasterImage2 image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit unit, GraphicsRecorder recorder)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        if (destPoints == null)
        {
            throw new ArgumentNullException("destPoints");
        }
        if (destPoints.Length != 3)
        {
            throw new ArgumentOutOfRangeException("destPoints", "NumberOfDestPoints");
        }
        PathDrawCommand modelAction;
        modelAction = new PathDrawCommand();
        modelAction.SetTextStyle(image);
        modelAction.SetPoints(destPoints);
        modelAction.SetBounds(srcRect);
        modelAction.SetPixelOffset(units);
        modelAction.SetLineStyle(unit);
        modelAction.SetTransform(recorder);
        AddCommand(modelAction);
    }

    public void DrawImage(CadRasterImage2 image, float x, float y, float width, float height)
    {
        DrawImage(image, new RectangleF(x, y, width, height));
    }

    public void DrawImage(CadRasterImage2 image, Point point)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        DrawImage(image, new RectangleF((PointF)point, (SizeF)image.GetSize()));
    }

    /// <summary>
    /// In this overload, the destination rectangle's size comes from DpiX and DpiY rather than from
    /// GetSize.
    /// </summary>
    public void DrawImage(CadRasterImage2 image, int x, int y)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        DrawImage(image, new RectangleF(x, y, (float)image.GetDpiX(), (float)image.GetDpiY()));
    }

    public void DrawImage(CadRasterImage2 image, Rectangle rect)
    {
        DrawImage(image, (RectangleF)rect);
    }

    public void DrawImage(CadRasterImage2 image, int x, int y, int width, int height)
    {
        DrawImage(image, new RectangleF(x, y, width, height));
    }

    public void DrawImageRectangle(CadRasterImage2 image, Point point)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        DrawImageRectangle(image, new Rectangle(point, image.GetSize()));
    }

    public void DrawImageRectangle(CadRasterImage2 image, int x, int y)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        DrawImageRectangle(image, new Rectangle(x, y, image.GetDpiX(), image.GetDpiY()));
    }

    /// <summary>
    /// Records a RasterPreviewRenderer with only the image and a source rectangle. Unlike
    /// DrawImage, it attaches no destination, unit or recorder.
    /// </summary>
    public void DrawImageRectangle(CadRasterImage2 image, Rectangle rect)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        RasterPreviewRenderer modelAction;
        modelAction = new RasterPreviewRenderer();
        modelAction.SetRenderTarget(image);
        modelAction.SetSourceBounds(rect);
        AddCommand(modelAction);
    }

    public void DrawImageRectangle(CadRasterImage2 image, int x, int y, int width, int height)
    {
        DrawImageRectangle(image, new Rectangle(x, y, width, height));
    }

    /// <summary>
    /// Has the same shape as DrawImageRectangle but records a Renderer2 command, with the rectangle
    /// stored as its source bounds.
    /// </summary>
    public void DrawImageCropped(CadRasterImage2 image, Rectangle rect)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        Renderer2 modelAction;
        modelAction = new Renderer2();
        modelAction.SetRenderTarget(image);
        modelAction.SetSourceBounds(rect);
        AddCommand(modelAction);
    }

    public void FillPie(StrokeStyle3 pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        FillPie(pen, new RectangleF(x, y, width, height), startAngle, sweepAngle);
    }

    /// <summary>
    /// Records a BoundedShape whose spacing setters carry the start and sweep angles. The integer
    /// overload widens both angles to float before reaching this method.
    /// </summary>
    public void FillPie(StrokeStyle3 pen, RectangleF rect, float startAngle, float sweepAngle)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        BoundedShape modelAction;
        modelAction = new BoundedShape();
        modelAction.SetResource(pen);
        modelAction.SetBounds(rect);
        modelAction.SetHorizontalSpacing(startAngle);
        modelAction.SetVerticalSpacing(sweepAngle);
        AddCommand(modelAction);
    }

    public void FillPie(StrokeStyle3 pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
    {
        FillPie(pen, new RectangleF(x, y, width, height), startAngle, sweepAngle);
    }

    public void FillPie(StrokeStyle3 pen, Rectangle rect, float startAngle, float sweepAngle)
    {
        FillPie(pen, (RectangleF)rect, startAngle, sweepAngle);
    }

    /// <summary>
    /// An arc is recorded as a RectangleShape2 whose X and Y offsets carry the start and sweep
    /// angles. All four DrawArc overloads end here.
    /// </summary>
    public void DrawArc(StrokeStyle3 pen, RectangleF rect, float startAngle, float sweepAngle)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        RectangleShape2 modelAction;
        modelAction = new RectangleShape2();
        modelAction.SetResource(pen);
        modelAction.SetBounds(rect);
        modelAction.SetOffsetX(startAngle);
        modelAction.SetOffsetY(sweepAngle);
        AddCommand(modelAction);
    }

    public void DrawArc(StrokeStyle3 pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        DrawArc(pen, new RectangleF(x, y, width, height), startAngle, sweepAngle);
    }

    public void DrawArc(StrokeStyle3 pen, Rectangle rect, float startAngle, float sweepAngle)
    {
        DrawArc(pen, (RectangleF)rect, startAngle, sweepAngle);
    }

    public void DrawArc(StrokeStyle3 pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
    {
        DrawArc(pen, new RectangleF(x, y, width, height), startAngle, sweepAngle);
    }

    /// <summary>
    /// Overloads that omit the tension supply 0.5, here and likewise for FillClosedCurve and
    /// DrawClosedCurve.
    /// </summary>
    public void DrawCurve(StrokeStyle3 pen, PointF[] points)
    {
        DrawCurve(pen, points, 0.5f);
    }

    /// <summary>
    /// ArrayHelper.CheckNotNull guards points. The point count and tension are passed through
    /// without checks.
    /// </summary>
    public void DrawCurve(StrokeStyle3 pen, PointF[] points, float tension)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        ArrayHelper.CheckNotNull(points, "points");
        CurveCommand modelAction;
        modelAction = new CurveCommand();
        modelAction.SetResource(pen);
        modelAction.SetPoints(points);
        modelAction.SetTension(tension);
        AddCommand(modelAction);
    }

    public void DrawCurve(StrokeStyle3 pen, PointF[] points, int offset, int count)
    {
        DrawCurve(pen, points, offset, count, 0.5f);
    }

    /// <summary>
    /// Offset and count are validated against the array, then the slice is copied into a new array,
    /// which the tension overload records. For offset 2 and count 3 on a six-point array, points 2,
    /// 3 and 4 become a three-element array.
    /// </summary>
    public void DrawCurve(StrokeStyle3 pen, PointF[] points, int offset, int count, float tension)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        ArrayHelper.CheckRange(points, offset, count, "points", "pointsOffset", "pointsCount");
        PointF[] array;
        array = new PointF[count];
        Array.Copy(points, offset, array, 0, count);
        DrawCurve(pen, array, tension);
    }

    public void DrawCurve(StrokeStyle3 pen, Point[] points)
    {
        DrawCurve(pen, PointExtensions.ToPointFArray(points));
    }

    public void DrawCurve(StrokeStyle3 pen, Point[] points, float tension)
    {
        DrawCurve(pen, PointExtensions.ToPointFArray(points), tension);
    }

    /// <summary>
    /// The whole array is converted to PointF first, and the offset and count are applied to the
    /// converted copy.
    /// </summary>
    public void DrawCurve(StrokeStyle3 pen, Point[] points, int offset, int count, float tension)
    {
        DrawCurve(pen, PointExtensions.ToPointFArray(points), offset, count, tension);
    }

    public void FillClosedCurve(StrokeStyle3 pen, PointF[] points)
    {
        FillClosedCurve(pen, points, 0.5f);
    }

    /// <summary>
    /// Records a DrawingEmitter carrying the pen, points and tension. Unlike DrawCurve, there is no
    /// offset-and-count form.
    /// </summary>
    public void FillClosedCurve(StrokeStyle3 pen, PointF[] points, float tension)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        ArrayHelper.CheckNotNull(points, "points");
        DrawingEmitter modelAction;
        modelAction = new DrawingEmitter();
        modelAction.SetResource(pen);
        modelAction.SetPoints(points);
        modelAction.SetTension(tension);
        AddCommand(modelAction);
    }

    public void FillClosedCurve(StrokeStyle3 pen, Point[] points)
    {
        FillClosedCurve(pen, PointExtensions.ToPointFArray(points));
    }

    public void FillClosedCurve(StrokeStyle3 pen, Point[] points, float tension)
    {
        FillClosedCurve(pen, PointExtensions.ToPointFArray(points), tension);
    }

    public void DrawBezier(StrokeStyle3 pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
    {
        DrawBezier(pen, new PointF(x1, y1), new PointF(x2, y2), new PointF(x3, y3), new PointF(x4, y4));
    }

    /// <summary>
    /// pt1 through pt4 are assigned to the QuadPrimitive corners in the order first, third, fourth,
    /// second. Any edit here must keep that exact mapping.
    /// </summary>
    public void DrawBezier(StrokeStyle3 pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        QuadPrimitive modelAction;
        modelAction = new QuadPrimitive();
        modelAction.SetResource(pen);
        modelAction.SetFirstCorner(pt1);
        modelAction.SetThirdCorner(pt2);
        modelAction.SetFourthCorner(pt3);
        modelAction.SetSecondCorner(pt4);
        AddCommand(modelAction);
    }

    public void DrawBezier(StrokeStyle3 pen, Point pt1, Point pt2, Point pt3, Point pt4)
    {
        DrawBezier(pen, (PointF)pt1, (PointF)pt2, (PointF)pt3, (PointF)pt4);
    }

    /// <summary>
    /// A chain of cubic segments shares endpoints, so the length must be 4 plus a multiple of 3.
    /// Seven points pass, since (7 - 1) % 3 == 0, and produce two commands, from points 0-3 and
    /// 3-6. Five points fail the second check. Both checks run before any segment is recorded.
    /// </summary>
    public void DrawBeziers(StrokeStyle3 pen, Point[] points)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        if (points == null)
        {
            throw new ArgumentNullException("points");
        }
        if (points.Length < 4)
        {
            throw new ArgumentOutOfRangeException("points", "LinesPointsCountMustBeAtLeastFour");
        }
        if ((points.Length - 1) % 3 != 0)
        {
            throw new ArgumentOutOfRangeException("points", "PointsCountMustBeAtLeastFourPlusMultipleOfThree");
        }
        // i advances by three, so the last point of one segment is the first point of the next.
        for (int i = 0; i + 3 < points.Length; i += 3)
        {
            DrawBezier(pen, points[i], points[i + 1], points[i + 2], points[i + 3]);
        }
    }

    /// <summary>
    /// The float version enforces the same length rules and the same shared-endpoint stepping.
    /// </summary>
    public void DrawBeziers(StrokeStyle3 pen, PointF[] points)
    {
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        if (points == null)
        {
            throw new ArgumentNullException("points");
        }
        if (points.Length < 4)
        {
            throw new ArgumentOutOfRangeException("points", "LinesPointsCountMustBeAtLeastFour");
        }
        if ((points.Length - 1) % 3 != 0)
        {
            throw new ArgumentOutOfRangeException("points", "PointsCountMustBeAtLeastFourPlusMultipleOfThree");
        }
        for (int i = 0; i + 3 < points.Length; i += 3)
        {
            DrawBezier(pen, points[i], points[i + 1], points[i + 2], points[i + 3]);
        }
    }

    /// <summary>
    /// A point position becomes a RectangleF of zero width and height at that point. Every
    /// DrawString overload reaches DrawStringCore without the metrics flag, with a null format when
    /// none is given.
    /// </summary>
    public void DrawString(string text, FontSpec font, ScalarBase brush, float x, float y)
    {
        DrawString(text, font, brush, new RectangleF(x, y, 0f, 0f), null);
    }

    public void DrawString(string text, FontSpec font, ScalarBase brush, PointF point)
    {
        DrawString(text, font, brush, new RectangleF(point, SizeF.Empty), null);
    }

    public void DrawString(string text, FontSpec font, ScalarBase brush, float x, float y, TextFormat3 format)
    {
        DrawString(text, font, brush, new RectangleF(x, y, 0f, 0f), format);
    }

    public void DrawString(string text, FontSpec font, ScalarBase brush, PointF point, TextFormat3 format)
    {
        DrawString(text, font, brush, new RectangleF(point, SizeF.Empty), format);
    }

    public void DrawString(string text, FontSpec font, ScalarBase brush, RectangleF layoutRect)
    {
        DrawString(text, font, brush, layoutRect, null);
    }

    public void DrawString(string text, FontSpec font, ScalarBase brush, RectangleF layoutRect, TextFormat3 format)
    {
        DrawStringCore(text, font, brush, layoutRect, format, false);
    }

    /// <summary>
    /// Records a BoundedElement with the brush and bounds. The integer and separate-coordinate
    /// overloads funnel here.
    /// </summary>
    public void DrawEllipse(ScalarBase brush, RectangleF rect)
    {
        if (brush == null)
        {
            throw new ArgumentNullException("brush");
        }
        BoundedElement modelAction;
        modelAction = new BoundedElement();
        modelAction.SetBrush(brush);
        modelAction.SetBounds(rect);
        AddCommand(modelAction);
    }

    public void DrawEllipse(ScalarBase brush, float x, float y, float width, float height)
    {
        DrawEllipse(brush, new RectangleF(x, y, width, height));
    }

    public void DrawEllipse(ScalarBase brush, Rectangle rect)
    {
        DrawEllipse(brush, (RectangleF)rect);
    }

    public void DrawEllipse(ScalarBase brush, int x, int y, int width, int height)
    {
        DrawEllipse(brush, new RectangleF(x, y, width, height));
    }

    public void DrawPie(ScalarBase brush, Rectangle rect, float startAngle, float sweepAngle)
    {
        DrawPie(brush, (RectangleF)rect, startAngle, sweepAngle);
    }

    /// <summary>
    /// Records a BoundedDrawable whose X and Y scale setters carry the start and sweep angles. The
    /// integer overload widens the angles to float.
    /// </summary>
    public void DrawPie(ScalarBase brush, RectangleF rect, float startAngle, float sweepAngle)
    {
        if (brush == null)
        {
            throw new ArgumentNullException("brush");
        }
        BoundedDrawable modelAction;
        modelAction = new BoundedDrawable();
        modelAction.SetBrush(brush);
        modelAction.SetBounds(rect);
        modelAction.SetScaleX(startAngle);
        modelAction.SetScaleY(sweepAngle);
        AddCommand(modelAction);
    }

    public void DrawPie(ScalarBase brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        DrawPie(brush, new RectangleF(x, y, width, height), startAngle, sweepAngle);
    }

    public void DrawPie(ScalarBase brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
    {
        DrawPie(brush, new RectangleF(x, y, width, height), startAngle, sweepAngle);
    }

    /// <summary>
    /// Alternate is the default fill mode for both polygon and closed-curve outlines when none is
    /// passed.
    /// </summary>
    public void DrawPolygon(ScalarBase brush, PointF[] points)
    {
        DrawPolygon(brush, points, FlagKind3.Alternate);
    }

    /// <summary>
    /// SetBrush is an overloaded method called twice, once with the brush and once with the fill
    /// mode, so both end up on the CadPointsWriter.
    /// </summary>
    public void DrawPolygon(ScalarBase brush, PointF[] points, FlagKind3 fillMode)
    {
        if (brush == null)
        {
            throw new ArgumentNullException("brush");
        }
        if (points == null)
        {
            throw new ArgumentNullException("points");
        }
        CadPointsWriter modelAction;
        modelAction = new CadPointsWriter();
        modelAction.SetBrush(brush);
        modelAction.SetPoints(points);
        modelAction.SetBrush(fillMode);
        AddCommand(modelAction);
    }

    public void DrawPolygon(ScalarBase brush, Point[] points)
    {
        DrawPolygon(brush, points, FlagKind3.Alternate);
    }

    /// <summary>
    /// Null is checked here because the conversion loop reads points before the PointF overload
    /// runs. The brush check is left to that overload, so a null brush fails only after conversion.
    /// </summary>
    public void DrawPolygon(ScalarBase brush, Point[] points, FlagKind3 fillMode)
    {
        if (points == null)
        {
            throw new ArgumentNullException("points");
        }
        PointF[] array;
        array = new PointF[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            array[i] = (PointF)points[i];
        }
        DrawPolygon(brush, array, fillMode);
    }

    public void DrawClosedCurve(ScalarBase brush, PointF[] points)
    {
        DrawClosedCurve(brush, points, FlagKind3.Alternate, 0.5f);
    }

    public void DrawClosedCurve(ScalarBase brush, PointF[] points, FlagKind3 fillMode)
    {
        DrawClosedCurve(brush, points, fillMode, 0.5f);
    }

    /// <summary>
    /// The tension is stored through SetWidth on the StrokedPath command, alongside the brush and
    /// fill mode set by the two SetBrush overloads.
    /// </summary>
    public void DrawClosedCurve(ScalarBase brush, PointF[] points, FlagKind3 fillMode, float tension)
    {
        if (brush == null)
        {
            throw new ArgumentNullException("brush");
        }
        if (points == null)
        {
            throw new ArgumentNullException("points");
        }
        StrokedPath modelAction;
        modelAction = new StrokedPath();
        modelAction.SetBrush(brush);
        modelAction.SetBrush(fillMode);
        modelAction.SetPoints(points);
        modelAction.SetWidth(tension);
        AddCommand(modelAction);
    }

    public void DrawClosedCurve(ScalarBase brush, Point[] points)
    {
        DrawClosedCurve(brush, points, FlagKind3.Alternate, 0.5f);
    }

    public void DrawClosedCurve(ScalarBase brush, Point[] points, FlagKind3 fillMode)
    {
        DrawClosedCurve(brush, points, fillMode, 0.5f);
    }

    /// <summary>
    /// Uses the same manual widening as the Point polygon overload; the PointF overload then
    /// performs the brush check.
    /// </summary>
    public void DrawClosedCurve(ScalarBase brush, Point[] points, FlagKind3 fillMode, float tension)
    {
        if (points == null)
        {
            throw new ArgumentNullException("points");
        }
        PointF[] array;
        array = new PointF[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            array[i] = (PointF)points[i];
        }
        DrawClosedCurve(brush, array, fillMode, tension);
    }

    /// <summary>
    /// path is checked before pen, so when both are null the first exception concerns path. The
    /// pair is recorded as one SourceWriter command.
    /// </summary>
    public void FillPath(StrokeStyle3 pen, GraphicGroup path)
    {
        if (path == null)
        {
            throw new ArgumentNullException("bitmap");
        }
        if (pen == null)
        {
            throw new ArgumentNullException("pen");
        }
        SourceWriter modelAction;
        modelAction = new SourceWriter();
        modelAction.SetSource(path);
        modelAction.SetResource(pen);
        AddCommand(modelAction);
    }

    /// <summary>
    /// Records a ResourceDrawNode that holds the path as its resource. path is checked before
    /// brush.
    /// </summary>
    public void DrawPath(ScalarBase brush, GraphicGroup path)
    {
        if (path == null)
        {
            throw new ArgumentNullException("bitmap");
        }
        if (brush == null)
        {
            throw new ArgumentNullException("brush");
        }
        ResourceDrawNode modelAction;
        modelAction = new ResourceDrawNode();
        modelAction.SetResource(path);
        modelAction.SetBrush(brush);
        AddCommand(modelAction);
    }

    /// <summary>
    /// region is checked before brush and recorded as the content of an ImageRenderer4. Unlike
    /// SetClip, the region is not cloned.
    /// </summary>
    public void DrawRegion(ScalarBase brush, ShapeBuilder region)
    {
        if (region == null)
        {
            throw new ArgumentNullException("image");
        }
        if (brush == null)
        {
            throw new ArgumentNullException("brush");
        }
        ImageRenderer4 modelAction;
        modelAction = new ImageRenderer4();
        modelAction.SetBrush(brush);
        modelAction.SetContent(region);
        AddCommand(modelAction);
    }

    /// <summary>
    /// Returns the tight box around the glyph outline rather than the advance box. Text that is
    /// empty or only whitespace has no outline, so it falls back to MeasureStringSize placed at the
    /// origin. text must be non-null because Trim is called on it.
    /// </summary>
    internal static RectangleF MeasureStringBounds(FontSpec font, string text, ValueFactory2 factory)
    {
        if (string.IsNullOrEmpty(text.Trim()))
        {
            return new RectangleF(PointF.Empty, MeasureStringSize(font, text));
        }
        TextFont textFont;
        // The resolved font and the path are each disposed in their own finally block, so the font
        // is released even if building the path throws.
        textFont = FontCache3.ResolveFont(font, factory);
        try
        {
            PathBuilder5 path;
            path = new PathBuilder5();
            try
            {
                RenderState3 flags;
                flags = new RenderState3(RenderState3.GetReadOnlyDefault());
                // FitBlackBox and MeasureTrailingSpaces are OR-ed onto a copy of the read-only
                // default flags, leaving the default itself unchanged.
                flags.SetHandle(flags.GetHandle() | TextFlags.FitBlackBox | TextFlags.MeasureTrailingSpaces);
                path.AddString(text, textFont.GetFamily(), (int)textFont.GetStyle(), textFont.GetSize(), IntRectangle.Empty, flags);
                // Element 0 seeds all four extremes, so AddString must have produced at least one
                // point. The loop then widens the box: for points (2, 3), (8, 1) and (5, 9), it
                // ends with left 2, top 1, right 8 and bottom 9, and returns RectangleF(2, 1, 6,
                // 8).
                float left = path.GetPoints()[0].GetX();
                float top = path.GetPoints()[0].GetY();
                float right = path.GetPoints()[0].GetX();
                float bottom = path.GetPoints()[0].GetY();
                Offset2D[] array = path.GetPoints();
                for (int i = 0; i < array.Length; i++)
                {
                    Offset2D point = array[i];
                    left = ((point.GetX() < left) ? point.GetX() : left);
                    top = ((point.GetY() < top) ? point.GetY() : top);
                    right = ((point.GetX() > right) ? point.GetX() : right);
                    bottom = ((point.GetY() > bottom) ? point.GetY() : bottom);
                }
                return new RectangleF(left, top, right - left, bottom - top);
            }
            finally
            {
                ((IDisposable)path)?.Dispose();
            }
        }
        finally
        {
            ((IDisposable)textFont)?.Dispose();
        }
    }

    /// <summary>
    /// Resolves the font through the target's cache and measures with a short-lived device context.
    /// format is converted to text flags, and layoutArea is passed as the available size; a zero
    /// area is forwarded as is.
    /// </summary>
    public SizeF MeasureStringSize(string text, FontSpec font, SizeF layoutArea, TextFormat3 format)
    {
        SizeF result = SizeF.Empty;
        using (TextFont textFont = FontCache3.ResolveFont(font, new ValueFactory2(target.GetCache)))
        {
            DeviceContext3 context = DeviceContext3.Create();
            try
            {
                RenderState3 flags = DocumentConverter.Convert(format);
                FloatPoint available = new FloatPoint(layoutArea.Width, layoutArea.Height);
                FloatPoint size = context.MeasureString(text, textFont, available, flags);
                result = new SizeF(size.GetX(), size.GetY());
            }
            finally
            {
                ((IDisposable)context)?.Dispose();
            }
        }

        return result;
    }

    /// <summary>
    /// Static measure used for the whitespace fallback: it uses pixel units, no layout limit and
    /// counted trailing spaces, so a string of spaces still gets a width.
    /// </summary>
    internal static SizeF MeasureStringSize(FontSpec font, string text)
    {
        SizeF result;
        using (TextFont textFont = ImageHelpers.ToRasterImage(font, UnitKind.Pixel))
        {
            DeviceContext3 context = DeviceContext3.Create(UnitKind.Pixel, HintMode.Document, Image2.Unknown);
            try
            {
                RenderState3 flags = new RenderState3(RenderState3.GetReadOnlyDefault());
                flags.SetHandle(flags.GetHandle() | TextFlags.MeasureTrailingSpaces);
                FloatPoint size = context.MeasureString(text, textFont, FloatPoint.Empty, flags);
                result = new SizeF(size.GetX(), size.GetY());
                // Italic widens the width by 1.3 and bold by 1.05, applied one after the other, so
                // a 100-unit bold italic string becomes 100 × 1.3 × 1.05 = 136.5. Height is never
                // adjusted.
                if (font.IsItalic())
                {
                    result.Width *= 1.3f;
                }
                if (font.IsBold())
                {
                    result.Width *= 1.05f;
                }

                return result;
            }
            finally
            {
                ((IDisposable)context)?.Dispose();
            }
        }
    }

    /// <summary>
    /// Internal counterparts of DrawString that set the metrics flag, so DrawStringCore records a
    /// PageRenderer3 instead of a plain AlignedText.
    /// </summary>
    internal void DrawStringWithMetrics(string text, FontSpec font, ScalarBase brush, float x, float y)
    {
        DrawStringWithMetrics(text, font, brush, new RectangleF(x, y, 0f, 0f), null);
    }

    internal void DrawStringWithMetrics(string text, FontSpec font, ScalarBase brush, RectangleF layoutRect, TextFormat3 format)
    {
        DrawStringCore(text, font, brush, layoutRect, format, true);
    }

    /// <summary>
    /// Entry point for a command built elsewhere. It takes the same queue-or-render path as the
    /// built-in drawing calls and gets the current settings stamped on it.
    /// </summary>
    internal void Record(IGraphicsSettings drawing)
    {
        if (drawing == null)
        {
            throw new ArgumentNullException("drawing");
        }
        AddCommand(drawing);
    }

    /// <summary>
    /// The unlocked read skips the lock when no session is open. Under the lock the flag is checked
    /// again, because EndRecording may have closed the session and disposed the sink between the
    /// two reads. In that case queued stays false, and the command is rendered immediately instead
    /// of being lost.
    /// </summary>
    private void AddCommand(IGraphicsSettings command)
    {
        bool queued = false;
        if (recording)
        {
            syncLock.EnterWriteLock();
            try
            {
                if (recording)
                {
                    // Settings are stamped at queue time, so later SetBrush or SetSmoothingMode
                    // calls do not affect commands already in the sink.
                    command.SetCompositing(brush);
                    command.SetInterpolationMode(interpolationMode);
                    command.SetTextRenderingHint(textRenderingHint);
                    command.SetSmoothingMode(smoothingMode);
                    command.SetPixelOffset(units);
                    // With the memory sink, this Append can itself flush a full batch while the
                    // write lock is still held.
                    commandSink.Append(command);
                    target.SetCacheEnabled(true);
                    queued = true;
                }
            }
            finally
            {
                syncLock.ExitWriteLock();
            }
        }
        // Immediate rendering happens outside the lock, so it does not hold up session start or
        // end.
        if (!queued)
        {
            RenderImmediately(command);
        }
    }

    /// <summary>
    /// Applies the same settings as AddCommand, then renders this single command across the
    /// target's full bounds. The renderer is built on the target's root image converted with as, so
    /// a root that is not a RasterCanvas is passed as null.
    /// </summary>
    private void RenderImmediately(IGraphicsSettings command)
    {
        command.SetCompositing(brush);
        command.SetInterpolationMode(interpolationMode);
        command.SetTextRenderingHint(textRenderingHint);
        command.SetSmoothingMode(smoothingMode);
        command.SetPixelOffset(units);
        ShapeRenderer8 renderer;
        renderer = new ShapeRenderer8(GetTarget().GetRootImage() as RasterCanvas, new IGraphicsSettings[1] { command }, viewState);
        TileWriter2.WriteTiles(GetTarget().GetBounds(), renderer, GetTarget());
        target.SetCacheEnabled(true);
    }

    /// <summary>
    /// Renders the whole queued batch in one pass over the target bounds. The finally block clears
    /// the queue and releases the memory strategy even if rendering throws, so a failed batch is
    /// dropped rather than retried on the next flush.
    /// </summary>
    private void Flush()
    {
        try
        {
            ShapeRenderer8 renderer;
            // Batches render onto target cast directly to RasterCanvas, and that cast throws
            // InvalidCastException if target is not one.
            renderer = new ShapeRenderer8((RasterCanvas)(object)target, commandSink.GetCommands(), viewState);
            Rectangle bounds;
            bounds = target.GetBounds();
            TileWriter2.WriteTiles(bounds, renderer, GetTarget());
        }
        finally
        {
            commandSink.GetCommands().Clear();
            GetTarget().GetMemoryStrategy().Release();
        }
    }

    /// <summary>
    /// text, font and brush are required, while format may be null and is passed through as the
    /// alignment. The metrics flag only picks the command type, PageRenderer3 when true and
    /// AlignedText otherwise; the same five properties are set on either.
    /// </summary>
    private void DrawStringCore(string text, FontSpec font, ScalarBase brush, RectangleF layoutRect, TextFormat3 format, bool withMetrics)
    {
        if (text == null)
        {
            throw new ArgumentNullException("s");
        }
        if (font == null)
        {
            throw new ArgumentNullException("font");
        }
        if (brush == null)
        {
            throw new ArgumentNullException("brush");
        }
        AlignedText alignedText;
        alignedText = null;
        if (withMetrics)
        {
            alignedText = new PageRenderer3();
        }
        else
        {
            alignedText = new AlignedText();
        }
        alignedText.SetBrush(brush);
        alignedText.SetBounds(layoutRect);
        alignedText.SetAlignment(format);
        alignedText.SetFont(font);
        alignedText.SetText(text);
        AddCommand(alignedText);
    }

    /// <summary>
    /// Holds queued commands in a list sized for one batch of 1024. Append flushes through the
    /// owner when the list is full, so the 1025th command triggers rendering and clearing of the
    /// first 1024 and then becomes the first entry of the next batch.
    /// </summary>
    private sealed class MemoryCommandSink : CommandRecorder.ICommandSink, IDisposable
    {
        private readonly CommandRecorder owner;

        private readonly ICollection<IGraphicsSettings> commands = new List<IGraphicsSettings>(1024);

        public MemoryCommandSink(CommandRecorder owner)
        {
            this.owner = owner;
        }

        public ICollection<IGraphicsSettings> GetCommands()
        {
            return commands;
        }

        public void Append(IGraphicsSettings command)
        {
            if (commands.Count >= 1024)
            {
                owner.Flush();
            }
            commands.Add(command);
        }

        /// <summary>
        /// There is nothing to release here; EndRecording flushes any remaining commands before
        /// calling this.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Keeps the queue in a temporary file instead of memory. Path.GetRandomFileName returns only a
    /// file name, so File.Create places the file relative to the process's current directory. There
    /// is no size threshold, so commands accumulate until EndRecording flushes them.
    /// </summary>
    private sealed class FileCommandSink : DisposableObject, CommandRecorder.ICommandSink, IDisposable
    {
        private readonly string fileName;

        private readonly FileStream stream;

        private readonly ICollection<IGraphicsSettings> commands;

        public FileCommandSink(CommandRecorder owner)
        {
            fileName = Path.GetRandomFileName();
            stream = File.Create(fileName);
            // The list starts empty and writes through a BinaryWriter wrapped around the newly
            // created stream.
            commands = BinaryStreamList<IGraphicsSettings>.Create(new IGraphicsSettings[0], new BinaryWriter(stream));
        }

        public ICollection<IGraphicsSettings> GetCommands()
        {
            return commands;
        }

        public void Append(IGraphicsSettings command)
        {
            commands.Add(command);
        }

        /// <summary>
        /// Errors while closing the stream or deleting the file are swallowed, so disposal always
        /// reaches the base class cleanup.
        /// </summary>
        protected override void ReleaseUnmanagedResources()
        {
            try
            {
                stream.Dispose();
                File.Delete(fileName);
            }
            catch
            {
            }
            base.ReleaseUnmanagedResources();
        }
    }

    /// <summary>
    /// Contract between the recorder and its two storage choices. GetCommands returns the live
    /// collection that Flush renders and then clears, and Append adds one command, possibly
    /// flushing first.
    /// </summary>
    private interface ICommandSink : IDisposable
    {
        ICollection<IGraphicsSettings> GetCommands();

        void Append(IGraphicsSettings command);
    }
}
