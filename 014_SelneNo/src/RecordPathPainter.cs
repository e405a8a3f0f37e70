/// <summary>
/// Implements path and image operators over an operand stack. Each public method pops its operands
/// from the MarkedStack returned by GetTextStyles and acts on the GraphicsState from
/// GetCurrentBlock. Operands come off in reverse push order, so a point pushed as x then y is
/// popped y first. Relative operators add the popped offsets to the state's last point. Image
/// operators decode pixels into a bitmap, save it as a BMP stream and attach it to the state as a
/// canvas node carrying the current transform.
/// </summary>
internal sealed class RecordPathPainter : ElementBase2 {
    public RecordPathPainter() {
    }

    public void PushPointCoordinates() {
        // GetLastPoint is nullable, and .Value throws InvalidOperationException when there is no
        // last point; the same holds for every relative operator below. X is pushed before Y, the
        // order PopPoint expects.
        System.Nullable<System.Drawing.PointF> lastPoint = this.GetCurrentBlock().GetLastPoint();
        System.Drawing.PointF point = lastPoint.Value;
        this.GetTextStyles().Push((object)point.X);
        this.GetTextStyles().Push((object)point.Y);
    }

    public void SetCurrentPoint() {
        this.GetCurrentBlock().MoveTo(this.PopPoint());
    }

    public void AddPointToCurrent() {
        GraphicsState state = this.GetCurrentBlock();
        System.Drawing.PointF point = this.PopPoint();
        System.Nullable<System.Drawing.PointF> lastPoint = state.GetLastPoint();
        System.Drawing.PointF origin = lastPoint.Value;
        // Relative move: last point (10, 20) and popped offset (5, -3) move to (15, 17).
        point.X += origin.X;
        point.Y += origin.Y;
        state.MoveTo(point);
    }

    public void SetStartPoint() {
        this.GetCurrentBlock().AddLineTo(this.PopPoint());
    }

    public void AddPointToStart() {
        System.Drawing.PointF point = this.PopPoint();
        GraphicsState state = this.GetCurrentBlock();
        System.Nullable<System.Drawing.PointF> lastPoint = state.GetLastPoint();
        System.Drawing.PointF origin = lastPoint.Value;
        // Same offset rule as AddPointToCurrent, but a line is drawn to the result instead of
        // moving there.
        point.X += origin.X;
        point.Y += origin.Y;
        state.AddLineTo(point);
    }

    public void DrawEllipseArc() {
        // Operands are x, y, radius, start angle and end angle in push order, so the end angle
        // comes off first.
        double endAngle = this.GetTextStyles().PopDouble();
        double startAngle = this.GetTextStyles().PopDouble();
        System.Drawing.RectangleF bounds = this.PopCircleBounds();
        this.GetCurrentBlock().AddArc(bounds, startAngle, endAngle);
    }

    public void DrawArcNormalized() {
        double endAngle = this.GetTextStyles().PopDouble();
        double startAngle = this.GetTextStyles().PopDouble();
        System.Drawing.RectangleF bounds = this.PopCircleBounds();

        // Lowers the end angle by 360 until it is at most the start angle. Example: start 30 and
        // end 100 give end -260, so AddArc receives -260 and 290. With start 100 and end 30 the
        // loop does nothing and AddArc receives 30 and 70.
        for(; endAngle > startAngle; endAngle -= 360d) {
        }

        this.GetCurrentBlock().AddArc(bounds, endAngle, -(endAngle - startAngle));
    }

    public void DrawCurveFromPoints() {
        // The points are pushed as first control, second control, end point, so they pop in
        // reverse.
        System.Drawing.PointF endPoint = this.PopPoint();
        System.Drawing.PointF secondControl = this.PopPoint();
        System.Drawing.PointF firstControl = this.PopPoint();
        this.GetCurrentBlock().AddCurveTo(firstControl, secondControl, endPoint);
    }

    public void DrawCurveOffset() {
        // All three points are offset from the same last point, taken before the curve is added;
        // they are not chained one after another.
        System.Drawing.PointF origin = this.GetCurrentBlock().GetLastPoint().Value;
        System.Drawing.PointF endPoint = this.PopPoint();
        endPoint = Offset(endPoint, origin);
        System.Drawing.PointF secondControl = this.PopPoint();
        secondControl = Offset(secondControl, origin);
        System.Drawing.PointF firstControl = this.PopPoint();
        firstControl = Offset(firstControl, origin);
        this.GetCurrentBlock().AddCurveTo(firstControl, secondControl, endPoint);
    }

    /// <summary>
    /// FillPath is applied to the current block directly, unlike FillPathWinding, which adds a
    /// cloned path with the mode set.
    /// </summary>
    public void SetWindingFillMode() {
        this.GetCurrentBlock().FillPath(System.Drawing.Drawing2D.FillMode.Winding);
    }

    /// <summary>
    /// The rectangle becomes a path, is mapped through the current transform and is filled with the
    /// winding rule; the current path is not involved.
    /// </summary>
    public void FillPathFromRect() {
        GraphicsState state = this.GetCurrentBlock();
        Aspose.Rendering.GarmenixPath path = Aspose.Rendering.GarmenixPath.FromRectangle(this.PopRectangle());
        path.Transform(state.Transform);
        state.FillPath(path, System.Drawing.Drawing2D.FillMode.Winding);
    }

    /// <summary>
    /// Accepts two operand forms. An array on top gives x, y, width, height, and a negative size is
    /// flipped with the origin moved to keep the same area: x 10 and width -4 become x 6 and width
    /// 4. A ByteText on top throws NotSupportedException. Otherwise four floats, pushed as x, y,
    /// width, height, are popped in reverse and left as they are.
    /// </summary>
    private System.Drawing.RectangleF PopRectangle() {
        MarkedStack stack = this.GetTextStyles();
        float width;
        float height;
        float x;
        float y;
        object top = stack.Peek();
        float poppedHeight;
        float poppedWidth;
        float poppedY;
        float poppedX;
        System.Drawing.RectangleF rectangle;
        if(top is ObjectArrayList) {
            ObjectArrayList values = (ObjectArrayList)stack.Pop();
            x = System.Convert.ToSingle(values[0]);
            y = System.Convert.ToSingle(values[1]);
            width = System.Convert.ToSingle(values[2]);
            height = System.Convert.ToSingle(values[3]);
            if(width < 0.0f) {
                x += width;
                width = -width;
            }

            if(height < 0.0f) {
                y += height;
                height = -height;
            }

            rectangle = new System.Drawing.RectangleF(x, y, width, height);
        } else {
            if(top is ByteText) {
                throw new System.NotSupportedException();
            } else {
                poppedHeight = stack.PopFloat();
                poppedWidth = stack.PopFloat();
                poppedY = stack.PopFloat();
                poppedX = stack.PopFloat();
                rectangle = new System.Drawing.RectangleF(poppedX, poppedY, poppedWidth, poppedHeight);
            }
        }

        return rectangle;
    }

    public void SetAlternateFillMode() {
        this.GetCurrentBlock().FillPath(System.Drawing.Drawing2D.FillMode.Alternate);
    }

    public void ClosePath() {
        this.GetCurrentBlock().ClosePath();
    }

    /// <summary>
    /// Pops a float. PushLineWidth pushes the same value back, so the pair round-trips.
    /// </summary>
    public void SetLineWidth() {
        this.GetCurrentBlock().StrokeStyle.LineWidth = this.GetTextStyles().PopFloat();
    }

    public void PushLineWidth() {
        this.GetTextStyles().Push((object)this.GetCurrentBlock().StrokeStyle.LineWidth);
    }

    public void BeginPath() {
        this.GetCurrentBlock().ResetPath();
    }

    public void EndPath() {
        this.GetCurrentBlock().ReleasePath();
    }

    public void ApplyImageOperation() {
        TextPathRenderer2 renderer = new TextPathRenderer2(this.Document);
        renderer.Process(this.Document);
    }

    public void NoOp() {
    }

    /// <summary>
    /// The decoder state is built from the stack plus the current block's text value. The brush and
    /// text variants pass ArgumentPacker and TreeNode4, which also reach
    /// RenderImage(DecoderState7).
    /// </summary>
    public void DrawShapeFromStack() {
        DecoderState7 state = DecoderState7.Create(this.GetTextStyles(), this.GetCurrentBlock().GetTextValue());
        this.RenderImage(state);
    }

    public void DrawBrushFromStack() {
        ArgumentPacker arguments = new ArgumentPacker(this.GetTextStyles());
        this.RenderImage(arguments);
    }

    private void RenderImage(DecoderState7 state) {
        PixelDecoder decoder = LayoutBuilder.BuildLayout(this.Document, state);
        this.RenderImage(decoder, state);
    }

    public void DrawTextShape() {
        TreeNode4 node = new TreeNode4(this.GetTextStyles());
        this.RenderImage(node);
    }

    /// <summary>
    /// Each Run operator builds a helper over Document and calls Reset on it; all of its effect
    /// lies in that helper.
    /// </summary>
    public void RunBizOperation() {
        TextHeightAdjuster operation = new TextHeightAdjuster(this.Document);
        operation.Reset();
    }

    public void RunMdhOperation() {
        MdhOperation operation = new MdhOperation(this.Document);
        operation.Reset();
    }

    public void RunXyOperation() {
        OverlaySizeCalculator operation = new OverlaySizeCalculator(this.Document);
        operation.Reset();
    }

    public void RunMsnOperation() {
        MsnOperation operation = new MsnOperation(this.Document);
        operation.Reset();
    }

    public void RunHiwOperation() {
        TextLineMetricsProvider operation = new TextLineMetricsProvider(this.Document);
        operation.Reset();
    }

    public void RunFxaOperation() {
        ScaledSizeCalculator operation = new ScaledSizeCalculator(this.Document);
        operation.Reset();
    }

    public void RunIlnOperation() {
        ScaledTextSizeProvider operation = new ScaledTextSizeProvider(this.Document);
        operation.Reset();
    }

    /// <summary>
    /// Stores a clone of CurrentPath rather than the path object itself.
    /// </summary>
    public void ClipToPath() {
        this.GetCurrentBlock().SetPath(this.GetCurrentBlock().CurrentPath.Clone());
    }

    public void ResetPathState() {
        this.GetCurrentBlock().BeginPath();
    }

    public void FillPathWinding() {
        this.FillCurrentPath(System.Drawing.Drawing2D.FillMode.Winding);
    }

    /// <summary>
    /// Clip bounds arrive as four corner values and are stored as an origin and a size.
    /// </summary>
    public void SetRectangleClip() {
        this.GetCurrentBlock().SetClipBounds(this.PopRectangleCorners());
    }

    public void PushRectangleBounds() {
        this.PushRectangleCorners(this.GetCurrentBlock().GetClipBounds());
    }

    /// <summary>
    /// Drops four operands of any type without inspecting them.
    /// </summary>
    public void PopFourValues() {
        this.GetTextStyles().Pop();
        this.GetTextStyles().Pop();
        this.GetTextStyles().Pop();
        this.GetTextStyles().Pop();
    }

    public void FillPathAlternate() {
        this.FillCurrentPath(System.Drawing.Drawing2D.FillMode.Alternate);
    }

    /// <summary>
    /// The rectangle path becomes CurrentPath and is transformed in place. CurrentPath therefore
    /// holds the transformed shape when it is added, and ResetPath runs last.
    /// </summary>
    public void CreatePathFromRect() {
        GraphicsState state = this.GetCurrentBlock();
        Aspose.Rendering.GarmenixPath created;
        System.Drawing.RectangleF bounds = this.PopRectangle();
        state.CurrentPath = created = Aspose.Rendering.GarmenixPath.FromRectangle(bounds);
        Aspose.Rendering.GarmenixPath path = created;
        path.Transform(state.Transform);
        state.AddPath(path);
        state.ResetPath();
    }

    /// <summary>
    /// Pops y first, then x.
    /// </summary>
    private System.Drawing.PointF PopPoint() {
        float y = this.GetTextStyles().PopFloat();
        return new System.Drawing.PointF(this.GetTextStyles().PopFloat(), y);
    }

    /// <summary>
    /// Operands x, y and radius pop in reverse and form the square around the circle: centre (50,
    /// 40) and radius 10 give (40, 30, 20, 20).
    /// </summary>
    private System.Drawing.RectangleF PopCircleBounds() {
        float radius = this.GetTextStyles().PopFloat();
        float centerY = this.GetTextStyles().PopFloat();
        return new System.Drawing.RectangleF(this.GetTextStyles().PopFloat() - radius, centerY - radius, radius * 2f, radius * 2f);
    }

    /// <summary>
    /// Pops bottom, right, top and left, then converts them to an origin and a size: corners 10,
    /// 20, 110, 70 give (10, 20, 100, 50). Nothing checks that right exceeds left, so the width can
    /// be negative.
    /// </summary>
    private System.Drawing.RectangleF PopRectangleCorners() {
        float bottom = this.GetTextStyles().PopFloat();
        float right = this.GetTextStyles().PopFloat();
        float top = this.GetTextStyles().PopFloat();
        float left = this.GetTextStyles().PopFloat();
        float width = right - left;
        float height = bottom - top;
        return new System.Drawing.RectangleF(left, top, width, height);
    }

    /// <summary>
    /// Pushes left, top, right, bottom, the order PopRectangleCorners reads, so the two round-trip.
    /// </summary>
    private void PushRectangleCorners(System.Drawing.RectangleF bounds) {
        float right = bounds.X + bounds.Width;
        float bottom = bounds.Y + bounds.Height;
        this.GetTextStyles().Push((object)bounds.X);
        this.GetTextStyles().Push((object)bounds.Y);
        this.GetTextStyles().Push((object)right);
        this.GetTextStyles().Push((object)bottom);
    }

    private void RenderImage(PixelDecoder decoder, DecoderState7 state) {
        Aspose.Rendering.GarmenixCanvas canvas;
        RasterImageNode imageNode;
        Transform2D transform;
        Transform2D inverse;
        System.IO.Stream imageStream;
        System.Drawing.RectangleF bounds;
        System.Drawing.SizeF size;
        // The bitmap is disposed once its size is recorded and its BMP stream is made.
        using(System.Drawing.Bitmap bitmap = BitmapConverter.CreateBitmap(decoder)) {
            size = (System.Drawing.SizeF)bitmap.Size;
            imageStream = BitmapConverter.SaveToBmpStream(bitmap);
        }

        GraphicsState graphicsState = this.GetCurrentBlock();
        Aspose.Rendering.GarmenixCanvas created;
        {
            {
                {
                    // The canvas gets a clone of the current transform, and the image node spans
                    // the unit square at the origin, so the transform alone places and scales the
                    // image.
                    transform = graphicsState.Transform.Clone();
                    created = new Aspose.Rendering.GarmenixCanvas();
                    created.SetTransform(transform);
                    canvas = created;
                    imageNode = new RasterImageNode(System.Drawing.PointF.Empty, new System.Drawing.SizeF(1f, 1f), imageStream);
                    {
                        {
                            // For a TreeNode4 the canvas transform is cleared and the placement is
                            // computed here. The inverse of the state's palette gives the offset,
                            // the bitmap size gives the extent, and the current transform maps
                            // that rectangle. Example: offset (5, 7) with a 100 by 50 bitmap maps
                            // rectangle (5, 7, 100, 50).
                            if(state is TreeNode4) {
                                canvas.SetTransform((Transform2D)null);
                                inverse = state.GetPalette().Inverse();
                                bounds = new System.Drawing.RectangleF(inverse.OffsetX, inverse.OffsetY, size.Width, size.Height);
                                bounds = transform.TransformRectangle(bounds);
                                imageNode.SetOrigin(bounds.Location);
                                imageNode.SetExtent(bounds.Size);
                                canvas.Add(imageNode);
                            } else {
                                canvas.Add(imageNode);
                            }

                            graphicsState.AppendNode(canvas);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills a clone of the stored path, installed as CurrentPath, so the fill mode is set on the
    /// copy rather than on the path GetPath returned.
    /// </summary>
    private void FillCurrentPath(System.Drawing.Drawing2D.FillMode fillMode) {
        GraphicsState state = this.GetCurrentBlock();
        GraphicsState target = state;
        Aspose.Rendering.GarmenixPath cloned;
        target.CurrentPath = cloned = target.GetPath().Clone();
        Aspose.Rendering.GarmenixPath path = cloned;
        path.SetFillMode(fillMode);
        state.AddPath(path);
    }

    private static System.Drawing.PointF Offset(System.Drawing.PointF point, System.Drawing.PointF origin) {
        point.X += origin.X;
        point.Y += origin.Y;
        return point;
    }
}
