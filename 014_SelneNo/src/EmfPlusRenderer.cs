/*
 * Turns EMF+ drawing calls into a tree of vector shape groups. Each Draw or Fill method builds a
 * shape, attaches a pen or brush taken from the object table (or a literal ARGB color), stamps it
 * with the current world transform and appends it to the current container. The graphics state,
 * the saved states and the current container are shared by every call, so EnsureRootContainer must
 * run before any drawing, and TakeRootContainer hands back the finished tree. Clip changes first
 * freeze the old clip onto the current group and then open a sibling group, so earlier shapes keep
 * the clip they were drawn under.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Wmf;

internal sealed class EmfPlusRenderer
{
    /// <summary>
    /// Replaced wholesale, never copied, by BeginContainer and EndContainer; every shape added
    /// reads its world transform from here at the moment it is added.
    /// </summary>
    private EmfPlusGraphicsState graphicsState;
    private EmfPlusHeader header;
    /// <summary>
    /// The group that new shapes are appended to. It is null until EnsureRootContainer runs and
    /// again after TakeRootContainer, and any drawing call in that window fails on the null
    /// reference.
    /// </summary>
    private ShapeGroup2 currentContainer;
    /// <summary>
    /// The root always holds the first current container, and PushScope adds further groups under
    /// the same parent, so they all end up as siblings beneath this root.
    /// </summary>
    private ShapeGroup2 rootContainer;
    /// <summary>
    /// Handed to TileProcessor when pixel bitmaps are decoded in DrawImage.
    /// </summary>
    private IProgressSource2 progressSource;
    private bool isPaused;

    private readonly EmfPlusObjectTable objectTable = new EmfPlusObjectTable();
    /// <summary>
    /// Keyed by the index a Begin/Save record supplies. Reusing an index overwrites the earlier
    /// entry, and ending an index that is not present throws KeyNotFoundException from the
    /// dictionary indexer.
    /// </summary>
    private readonly Dictionary<int, EmfPlusGraphicsState> savedStates = new Dictionary<int, EmfPlusGraphicsState>();

    /// <summary>
    /// Only its VectorRasterizationOptions are used, passed on when an embedded EMF is rasterized.
    /// </summary>
    private readonly VectorCanvasBase canvas;

    /// <summary>
    /// The parameter names do not match their use: the first becomes the canvas, the second the
    /// progress source. The state starts as a fresh EmfPlusGraphicsState with a null argument.
    /// </summary>
    public EmfPlusRenderer(VectorCanvasBase rasterizationOptions, IProgressSource2 memoryLimit)
    {
        this.canvas = rasterizationOptions;
        this.graphicsState = new EmfPlusGraphicsState(null);
        this.progressSource = memoryLimit;
    }

    /// <summary>
    /// EMF+ defines two standard string formats, which are used for drawing operations: GenericDefault and GenericTypographic. 
    /// You don’t have to create these standard string formats; they are maintained by the EMF+ implementation.
    /// https://msdn.microsoft.com/ru-ru/library/windows/desktop/cc230760.aspx
    /// </summary>
    private static EmfPlusStringFormat defaultStringFormat = new EmfPlusStringFormat();

    public EmfPlusObjectTable GetObjectTable()
    {
        return this.objectTable;
    }

    /// <summary>
    /// Gets the current graphics state.
    /// </summary>
    public EmfPlusGraphicsState GetCurrentGraphics()
    {
        return this.graphicsState;
    }

    /// <summary>
    /// Represents the EMF+ header of the loaded EMF+ Dual file.
    /// </summary>
    public EmfPlusHeader GetHeader()
    {
        return this.header;
    }

    /// <summary>
    /// The header may be set only once per renderer; a second call throws even if it passes the
    /// same object, and TakeRootContainer does not clear it.
    /// </summary>
    public void SetHeader(EmfPlusHeader header)
    {
        if (this.header != null)
            throw new ArgumentException("EmfPlus Header was defined before");

        this.header = header;
    }

    public bool GetIsPaused()
    {
        return this.isPaused;
    }

    public void SetIsPaused(bool value)
    {
        this.isPaused = value;
    }

    /// <summary>
    /// Begins a scope for drawing with clipping.
    /// </summary>
    public void EnsureRootContainer()
    {
        // Repeated calls are no-ops, so the current container is created only once per root.
        if (this.rootContainer != null)
            return;

        this.rootContainer = new ShapeGroup2();
        this.currentContainer = new ShapeGroup2();
        this.rootContainer.AddChild(this.currentContainer);
    }

    /// <summary>
    /// Returns back to the main scope.
    /// </summary>
    public ShapeGroup2 TakeRootContainer()
    {
        // After this, the renderer has no containers, so EnsureRootContainer must be called again
        // before any further drawing.
        var result = this.rootContainer;
        this.rootContainer = null;
        this.currentContainer = null;

        return result;
    }

    /// <summary>
    /// Saves the current state under the index and starts a fresh one whose transform maps the
    /// frame onto the bounding box. For example, a box (10,20,200,100) with frame (0,0,100,50)
    /// gives scale 2,2 and offset 10,20. A zero frame width or height makes the float division
    /// yield infinity or NaN.
    /// </summary>
    public void BeginContainer(EmfPlusUnitType pageUnit, RectangleF broundingBoxUnits, RectangleF frameUnits, int index)
    {
        this.savedStates[index] = this.graphicsState;
        this.graphicsState = new EmfPlusGraphicsState(null);

        var scaleX = broundingBoxUnits.Width / frameUnits.Width;
        var scaleY = broundingBoxUnits.Height / frameUnits.Height;
        var offsetX = broundingBoxUnits.X - frameUnits.X;
        var offsetY = broundingBoxUnits.Y - frameUnits.Y;
        this.graphicsState.AppendTransform(pageUnit, offsetX, offsetY, scaleX, scaleY);
    }

    /// <summary>
    /// Same save-and-replace as the overload above, but the fresh state gets no transform.
    /// </summary>
    public void BeginContainer(int index)
    {
        this.savedStates[index] = this.graphicsState;
        this.graphicsState = new EmfPlusGraphicsState(null);
    }

    public void EndContainer(int index)
    {
        // Puts back the exact state object saved under this index, discarding every transform and
        // clip change made since the matching Begin.
        this.graphicsState = this.savedStates[index];
        this.savedStates.Remove(index);
    }

    public void Save(int index)
    {
        // Save shares the container path, so it also leaves a fresh state in place rather than a
        // copy of the current one.
        this.BeginContainer(index);
    }

    public void Restore(int index)
    {
        this.EndContainer(index);
    }

    public void SetClipPath(EmfPlusCombineMode combineMode, EmfPlusPath path)
    {
        // Runs before the new clip is combined, so ApplyClip fixes the old clip onto the shapes
        // already drawn, and later shapes go into a new sibling group.
        this.PrepareClipScope();

        var p = EmfPlusPathConverter.ToGraphicsPath(path);
        // The path is passed the current world transform before combining, so the clip is held in
        // the same space as the transformed shapes.
        p.Draw(this.graphicsState.GetWorldTransform());

        // When this check is true, failures while combining are only logged at error level and the
        // old clip stays. Otherwise the exception propagates to the caller.
        if (RuntimePlatform.IsNeverEnabled())
        {
            try
            {
                ClipRegionOps.CombineClip(this.graphicsState, CombineModeMapper.ToCombineMode(combineMode), p);
            }
            catch (Exception ex)
            {
                TraceHub.TraceInfo(ex.Message, LogLevel.Error);
            }
        }
        else
            ClipRegionOps.CombineClip(this.graphicsState, CombineModeMapper.ToCombineMode(combineMode), p);
    }

    public void SetClipRegion(EmfPlusCombineMode combineMode, EmfPlusRegion path)
    {
        this.PrepareClipScope();

        // The region is converted with the world transform applied, matching the space used by
        // SetClipPath.
        var p = RegionConverter.ToRegion(path, this.graphicsState.GetWorldTransform());
        if (RuntimePlatform.IsNeverEnabled())
        {
            try
            {
                ClipRegionOps.CombineRegion(this.graphicsState, CombineModeMapper.ToCombineMode(combineMode), p);
            }
            catch (Exception ex)
            {
                TraceHub.TraceInfo(ex.Message, LogLevel.Error);
            }
        }
        else
            ClipRegionOps.CombineRegion(this.graphicsState, CombineModeMapper.ToCombineMode(combineMode), p);
    }

    public void SetClipRect(EmfPlusCombineMode combineMode, RectangleF rect)
    {
        this.PrepareClipScope();

        // The rectangle is mapped through the world transform with bono before combining, so all
        // three clip setters store clips in the same space.
        var rect_Transformed = this.graphicsState.GetWorldTransform().bono(rect);
        if (RuntimePlatform.IsNeverEnabled())
        {
            try
            {
                ClipRegionOps.CombineRectangle(this.graphicsState, CombineModeMapper.ToCombineMode(combineMode), rect_Transformed);
            }
            catch (Exception ex)
            {
                TraceHub.TraceInfo(ex.Message, LogLevel.Error);
            }
        }
        else
            ClipRegionOps.CombineRectangle(this.graphicsState, CombineModeMapper.ToCombineMode(combineMode), rect_Transformed);
    }

    public void OffsetClip(int dx, int dy)
    {
        // With no clip, the offset is ignored entirely and no new scope is opened.
        var clip = this.graphicsState.GetClip();
        if (clip != null)
        {
            this.PrepareClipScope();

            var transform = this.graphicsState.GetWorldTransform();
            // Only the diagonal scale terms are applied, so dx=5 with M11=2 moves the clip by 10,
            // while rotation, shear and translation parts of the transform do not affect the
            // offset.
            var offsetX = dx * transform.M11;
            var offsetY = dy * transform.M22;

            clip.Translate(offsetX, offsetY);

            this.graphicsState.SetClip(clip);
        }
    }

    /// <summary>
    /// Draws an arc from the specified parameters.
    /// </summary>
    public void DrawArc(float x, float y, RectangleF rect, int penIndex)
    {
        // The arc is built from the ellipse bounds plus the two angles, then stroked as an open
        // ClosedShape, since SetIsClosed is never called here.
        var arc = new ArcGeometry(rect, x, y);
        var arcPath = new ClosedShape();
        arcPath.AddSegments(arc);

        this.Stroke(arcPath, penIndex);
    }

    public void DrawBeziers(PointF[] points, int penIndex, bool closed)
    {
        var linesCurvesShape = new ClosedShape();
        linesCurvesShape.AddBezierSegments(points);
        linesCurvesShape.SetIsClosed(closed);

        this.Stroke(linesCurvesShape, penIndex);
    }

    public void DrawCurve(PointF[] points, float tension, int penIndex, bool closed)
    {
        // The point list azlf returns, with its second argument false, is stroked as Bezier
        // segments, so the open or closed choice comes only from the caller's flag.
        var allPoints = CurveGeometry.azlf(points, false, tension);
        this.DrawBeziers(allPoints, penIndex, closed);
    }

    /// <summary>
    /// Draws a closed cardinal spline.
    /// </summary>
    public void FillClosedCurve(PointF[] points, float tension, bool fillBrush, int brushIndex, bool fillModeWinding)
    {
        // Here azlf gets true, and the result is always closed. The fill mode is set on the
        // wrapping CompositeShape, because Fill for a composite does not wrap it again.
        var allPoints = CurveGeometry.azlf(points, true, tension);
        var linesCurveShape = new ClosedShape();
        linesCurveShape.AddBezierSegments(allPoints);
        linesCurveShape.SetIsClosed(true);
        var path = new CompositeShape();
        path.SetFillMode(fillModeWinding
            ? FillMode.Winding
            : FillMode.Alternate);
        path.AddChild(linesCurveShape);

        this.Fill(path, fillBrush, brushIndex);
    }

    /// <summary>
    /// Draws an ellipse from the specified parameters.
    /// </summary>
    public void DrawEllipse(RectangleF rect, int penIndex)
    {
        var ellipse = new ArcGeometry(rect);
        var linesCurveShape = new ClosedShape();
        linesCurveShape.AddSegments(ellipse);

        this.Stroke(linesCurveShape, penIndex);
    }

    /// <summary>
    /// Fills an ellipse from the specified parameters.
    /// </summary>
    public void FillEllipse(RectangleF rect, bool fillBrush, int brushIndex)
    {
        var ellipse = new ArcGeometry(rect);
        var linesCurveShape = new ClosedShape();
        linesCurveShape.AddSegments(ellipse);

        this.Fill(linesCurveShape, fillBrush, brushIndex);
    }

    /// <summary>
    /// Draws polygon from the specified parameters.
    /// </summary>
    public void DrawLines(PointF[] points, int penIndex, bool closed)
    {
        // FromPoints gets false, and closing is decided afterwards by the caller's flag.
        var linesCurveShape = ClosedShape.FromPoints(points, false);
        linesCurveShape.SetIsClosed(closed);

        this.Stroke(linesCurveShape, penIndex);
    }

    public void DrawPath(EmfPlusPath path, int penIndex)
    {
        // The converted path is stroked with the world transform current at this call.
        var historyPath = EmfPlusPathConverter.ToGraphicsPath(path);

        this.Stroke(historyPath, penIndex);
    }

    public void FillPath(EmfPlusPath path, bool fillBrush, int brushIndex)
    {
        var historyPath = EmfPlusPathConverter.ToGraphicsPath(path);

        this.Fill(historyPath, fillBrush, brushIndex);
    }

    public void FillPathWithPen(EmfPlusPath path, int penIndex)
    {
        // A null conversion result draws nothing. Otherwise the pen's brush becomes the fill and
        // no outline is drawn.
        var historyPath = EmfPlusPathConverter.ToGraphicsPath(path);
        if (historyPath != null)
        {
            var pen = EmfPlusPenConverter.ToPen(this.objectTable.GetPen(penIndex));

            this.AddShape(historyPath, null, pen.GetBrush());
        }
    }

    public void DrawPie(float x, float y, RectangleF rect, int penIndex)
    {
        var ellipsePath = this.CreatePie(rect, x, y);

        this.Stroke(ellipsePath, penIndex);
    }

    public void FillPie(float x, float y, RectangleF rect, bool fillBrush, int brushIndex)
    {
        var ellipsePath = this.CreatePie(rect, x, y);

        this.Fill(ellipsePath, fillBrush, brushIndex);
    }

    public void DrawRectangle(RectangleF rect, int penIndex)
    {
        // FromRectangle yields one closed rectangle stroked with the pen from the object table.
        var path = ClosedShape.FromRectangle(rect);

        this.Stroke(path, penIndex);
    }

    public void FillPolygon(PointF[] points, bool fillBrush, int brushIndex)
    {
        var path = ClosedShape.FromPoints(points, false);

        this.Fill(path, fillBrush, brushIndex);
    }

    public void FillRects(RectangleF[] rects, bool fillBrush, int brushIndex)
    {
        // All rectangles share one shape and one brush. An empty array still adds an empty shape
        // to the container.
        var path = new ClosedShape();
        foreach (var rect in rects)
            path.AddRectangle(rect);

        this.Fill(path, fillBrush, brushIndex);
    }

    /// <summary>
    /// Draws string from the specified parameters.
    /// </summary>
    public void DrawDriverString(string text, PointF[] points, FontSpec font, bool fillBrush, int brushIndex, TransformMatrix scaleMatrix)
    {
        // Only the first glyph position is used: the whole string is measured with akku and placed
        // as one text shape at points[0].
        var size = font.akku(text);
        // brushIndex is always treated as an ARGB color here; the fillBrush flag is not consulted.
        var engReport = new TextShape2(
            font,
            new ArgbColor(brushIndex),
            ArgbColor.Transparent,
            points[0],
            text,
            size,
            0f);

        // A one-element array lets GetTextTransform hand back the sign-adjusted origin, which is
        // then read back into Origin.
        var points1 = new[] { points[0] };
        engReport.RenderTransform = GetTextTransform(
            points1,
            size,
            engReport.Font,
            defaultStringFormat,
            this.graphicsState.GetWorldTransform());

        engReport.Origin = points1[0];

        this.currentContainer.AddChild(engReport);
    }

    public void DrawString(
        FontSpec font,
        int brushIndex,
        EmfPlusStringFormat stringFormat,
        SelneNo.RectangleF layoutRect,
        string stringText)
    {
        if (stringFormat == null)
            stringFormat = defaultStringFormat;

        // Size comes from the widest line and the line count. Alignment offsets are then computed
        // against the layout rectangle's size.
        var textSize = MeasureText(stringText, font);
        var visualRect = SelneNo.Extensions.RectangleExtensions.ToGdiRectangle(layoutRect);

        var rect = visualRect;
        var size = rect.Size;
        // The vertical value is a baseline offset that includes the font ascent. For example,
        // ascent 10, layout height 100 and text height 20 with center alignment give 10 + 40 = 50.
        var verticalScaleFactor = GetVerticalAlignmentOffset(textSize, size, font, stringFormat);
        var horizontalScaleFactor = GetHorizontalAlignmentOffset(textSize, size, stringFormat);

        var origin = layoutRect.Location;
        origin.Y += verticalScaleFactor;
        origin.X += horizontalScaleFactor;

        // A layout rectangle with zero width or height marks single-line text positioned by its
        // origin only.
        var multiline = layoutRect.Width > 0f && layoutRect.Height > 0f;
        var engReport = new TextShape2(
            font,
            new ArgbColor(brushIndex),
            ArgbColor.Transparent,
            GeometryConverter2.ToDrawing(origin),
            stringText,
            GeometryConverter2.ToDrawing(layoutRect.Size),
            stringFormat.Tracking - 1.0f)
        {
            Multiline = multiline,
            RenderTransform = this.graphicsState.GetWorldTransform().bonw()
        };

        this.currentContainer.AddChild(engReport);
    }

    public void DrawImage(
        EmfPlusImage image,
        EmfPlusImageAttributes imageAttributes,
        RectangleF sourceRect,
        RectangleF? destRectF,
        PointF[] destPoints,
        EmfPlusUnitType pageUnit)
    {
        RectangleF destinationRect;
        // With no destination rectangle, it is taken as the bounding box of the destination
        // points. For example, (10,10), (110,10) and (10,60) give (10,10,100,50).
        if (!destRectF.HasValue)
        {
            var minX = float.MaxValue;
            var minY = float.MaxValue;
            var maxX = float.MinValue;
            var maxY = float.MinValue;
            for (var i = 0; i < destPoints.Length; i++)
            {
                var destPoint = destPoints[i];

                minX = Math.Min(minX, destPoint.X);
                minY = Math.Min(minY, destPoint.Y);
                maxX = Math.Max(maxX, destPoint.X);
                maxY = Math.Max(maxY, destPoint.Y);
            }

            var w = maxX - minX;
            var h = maxY - minY;
            var origin = new PointF(minX, minY);
            destinationRect = new RectangleF(origin, new SizeF(w, h));
        }
        else
            destinationRect = destRectF.Value;

        // scaleX is used only by the rotated EMF branch below.
        var scaleX = destinationRect.Width / sourceRect.Width;
        var srchyp = Math.Sqrt((sourceRect.Width * sourceRect.Width) + (sourceRect.Height * sourceRect.Height));
        var dsthyp = Math.Sqrt((destinationRect.Width * destinationRect.Width) +
                               (destinationRect.Height * destinationRect.Height));
        // One uniform factor from the ratio of the diagonals is used for both axes. For example, a
        // 200x100 source drawn into 100x50 gives 223.6 and 111.8, so 0.5.
        var dstSrcDiagProportion = (float)(dsthyp / srchyp);

        switch (image.Type)
        {
            // Unknown image data adds nothing. An unknown bitmap or image type returns before any
            // shape is created.
            case EmfPlusImageDataType.ImageDataTypeUnknown:
                break;
            case EmfPlusImageDataType.ImageDataTypeBitmap:
            {
                byte[] data = null;
                var bitmap = (EmfPlusBitmap)image.ImageData;
                switch (bitmap.Type)
                {
                    case EmfPlusBitmapDataType.BitmapDataTypePixel:
                    {
                        using (var raster = new EmfPlusBitmapSource(bitmap, sourceRect))
                        {
                            // The pixel source is processed tile by tile over a region the size of
                            // sourceRect starting at 0,0, reporting to the progress source, then
                            // encoded into a byte array for the picture shape.
                            TileProcessor.Process(
                                new SelneNo.Rectangle(0, 0, (int)sourceRect.Width, (int)sourceRect.Height),
                                raster,
                                this.progressSource);

                            data = ImageConverter.ToMemoryStream(raster.GetRasterImage()).ToArray();
                        }
                    }

                        break;
                    case EmfPlusBitmapDataType.BitmapDataTypeCompressed:
                    {
                        // Compressed bitmap bytes are passed through undecoded.
                        data = ((EmfPlusCompressedImage)bitmap.BitmapData).CompressedImageData;
                    }

                        break;
                    default:
                        return;
                }

                // The picture sits at the origin with the source size. All placement comes from
                // the group transform built next: world transform, then bonq with the destination
                // corner, then bonp with the diagonal factor.
                var bitmapShape = new PictureShape(
                    PointF.Empty,
                    sourceRect.Size,
                    new MemoryStream(data));

                var maxtrixBitmap = this.graphicsState.GetWorldTransform();
                maxtrixBitmap.bonq(destinationRect.X, destinationRect.Y);
                maxtrixBitmap.bonp(dstSrcDiagProportion, dstSrcDiagProportion);

                var bitmapPath = new CompositeShape();
                bitmapPath.SetRenderTransform(maxtrixBitmap);
                bitmapPath.AddChild(bitmapShape);
                this.currentContainer.AddChild(bitmapPath);
                break;
            }
            case EmfPlusImageDataType.ImageDataTypeMetafile:
            {
                var metafile = (EmfPlusMetafile)image.ImageData;

                switch (metafile.Type)
                {
                    case EmfPlusMetafileDataType.MetafileDataTypeWmf:
                    case EmfPlusMetafileDataType.MetafileDataTypeWmfPlaceable:
                    {
                        var mfp = new CompositeShape();
                        // Read-only stream over the full byte array. The container is released in
                        // finally even if loading throws, possibly with a null holder if its
                        // constructor failed.
                        using (var stream = new MemoryStream(
                                   metafile.MetafileData,
                                   0,
                                   metafile.MetafileData.Length,
                                   writable: false))
                        {
                            SelneNo.StreamContainer holder = null;
                            try
                            {
                                holder = new SelneNo.StreamContainer(stream);
                                using (var wmfImage = (WmfImage)new WmfImageLoader2(stream).__nc1631c0bbf2beef213199b80())
                                {
                                    WmfRasterizer.RenderTo(mfp, wmfImage, holder, WmfRenderMode.WmfRecordsOnly);
                                }
                            }
                            finally
                            {
                                ImageStreamCache.GetInstance().ReleaseContainer(holder);
                            }
                        }

                        // Unlike the bitmap case, this starts from a new matrix and combines the
                        // world transform last through bonr.
                        var wmfMaxtrix = new TransformMatrix();
                        wmfMaxtrix.bonq(destinationRect.X, destinationRect.Y);
                        wmfMaxtrix.bonp(dstSrcDiagProportion, dstSrcDiagProportion);
                        wmfMaxtrix.bonr(this.graphicsState.GetWorldTransform());
                        mfp.SetRenderTransform(wmfMaxtrix);

                        this.currentContainer.AddChild(mfp);

                        break;
                    }

                    case EmfPlusMetafileDataType.MetafileDataTypeEmf:
                    case EmfPlusMetafileDataType.MetafileDataTypeEmfPlusOnly:
                    case EmfPlusMetafileDataType.MetafileDataTypeEmfPlusDual:
                    {
                        var path = new ShapeGroup2();
                        using (var stream = new MemoryStream(
                                   metafile.MetafileData,
                                   0,
                                   metafile.MetafileDataSize,
                                   writable: false))
                        {
                            SelneNo.StreamContainer holder = null;
                            try
                            {
                                holder = new SelneNo.StreamContainer(stream);
                                using (var emfImage = (EmfImage)new EmfRecordReader(holder, true).__nc1631c0bbf2beef213199b80())
                                {
                                    // cupl(true) is called before rasterizing, and the embedded
                                    // file's records are rendered into a separate ShapeGroup2.
                                    emfImage.cupl(true);

                                    EmfRasterizingHandler.Rasterize(
                                        path,
                                        emfImage,
                                        holder,
                                        metafile.Type,
                                        this.canvas.VectorRasterizationOptions);

                                    var matrix = EmfRasterizingHandler.CreateScaleMatrix(emfImage.Header.EmfHeader, emfImage.Width, emfImage.Height, GeometryConverter2.FromDrawing(sourceRect));

                                    // Copied into a System.Drawing matrix so Rotate, Translate and
                                    // Scale with Append order can be chained, then copied back
                                    // element by element.
                                    var scaledMatrix = new System.Drawing.Drawing2D.Matrix(
                                        matrix.M11,
                                        matrix.M12,
                                        matrix.M21,
                                        matrix.M22,
                                        matrix.M31,
                                        matrix.M32);

                                    // The branch is chosen by comparing the Y of the first two
                                    // destination points, so destPoints must have at least two
                                    // entries here even when a destination rectangle was given.
                                    if (destPoints[0].Y < destPoints[1].Y)
                                    {
                                        scaledMatrix.Rotate(90f, MatrixOrder.Append);
                                        scaledMatrix.Translate(emfImage.Height / scaleX, 0f, MatrixOrder.Append);
                                        scaledMatrix.Translate(destinationRect.X, destinationRect.Y, MatrixOrder.Append);
                                        scaledMatrix.Scale(dstSrcDiagProportion, dstSrcDiagProportion, MatrixOrder.Append);
                                    }
                                    else
                                    {
                                        scaledMatrix.Scale(dstSrcDiagProportion, dstSrcDiagProportion, MatrixOrder.Append);
                                        scaledMatrix.Translate(destinationRect.X, destinationRect.Y, MatrixOrder.Append);
                                    }

                                    var mfpTransfomre = new TransformMatrix(scaledMatrix.Elements[0], scaledMatrix.Elements[1],
                                        scaledMatrix.Elements[2], scaledMatrix.Elements[3],
                                        scaledMatrix.Elements[4], scaledMatrix.Elements[5]);

                                    mfpTransfomre.bonr(this.graphicsState.GetWorldTransform());
                                    path.SetRenderTransform(mfpTransfomre);
                                }
                            }
                            finally
                            {
                                ImageStreamCache.GetInstance().ReleaseContainer(holder);
                            }
                        }

                        // An embedded metafile that produced no shapes is not added, which avoids
                        // an empty group in the tree.
                        if (path.ChildCount() > 0)
                            this.currentContainer.AddChild(path);

                        break;
                    }

                    default:
                        break;
                }

                break;
            }
            default:
                return;
        }
    }

    private static TransformMatrix GetTextTransform(PointF[] points, SizeF textSize, FontSpec font, EmfPlusStringFormat stringFormat, TransformMatrix t)
    {
        // Horizontal
        // (0, 0) corner always at text left
        var horScaleFactor = -GetHorizontalOffset(textSize, stringFormat);
        // The prepend shifts the text left by the alignment width. For example, center alignment
        // on width 80 gives -40, with GetVerticalOffset as the Y shift.
        t.bonq(horScaleFactor, GetVerticalOffset(textSize, stringFormat), MatrixOrder.Prepend);

        var e = t.bonl();

        // Takes signs of elements 0, 3, 4 and 5 of the bonl result. Translation signs are kept
        // only on axes whose scale is negative. Otherwise they become 1.
        var signMatrix = new float[] { Math.Sign(e[0]), Math.Sign(e[3]), Math.Sign(e[4]), Math.Sign(e[5]) };

        signMatrix[2] = signMatrix[0] < 0 ? signMatrix[2] : 1.0f;
        signMatrix[3] = signMatrix[1] < 0 ? signMatrix[3] : 1.0f;

        // For example, e = (-2,0,0,3,-50,40) gives signs (-1,1,-1,1). Point (5,7) becomes (-5,7),
        // and the matrix becomes (2,0,0,3,50,40): the mirror moves from the matrix into the
        // origin.
        points[0] = new PointF(signMatrix[0] * points[0].X, signMatrix[1] * points[0].Y);

        t = new TransformMatrix(
            signMatrix[0] * e[0],
            e[1],
            e[2],
            signMatrix[1] * e[3],
            signMatrix[2] * e[4],
            signMatrix[3] * e[5]);

        return t;
    }

    private static float GetHorizontalOffset(SizeF textSize, EmfPlusStringFormat stringFormat)
    {
        switch (stringFormat.StringAlignment)
        {
            case EmfPlusStringAlignment.StringAlignmentNear:
                return 0.0f;

            case EmfPlusStringAlignment.StringAlignmentCenter:
                return textSize.Width / 2;

            case EmfPlusStringAlignment.StringAlignmentFar:
                return textSize.Width;

            default:
                return 0.0f;
        }
    }

    /// <summary>
    /// This keys on StringAlignment, the same field as the horizontal case, not LineAlign.
    /// </summary>
    private static float GetVerticalOffset(SizeF textSize, EmfPlusStringFormat stringFormat)
    {
        switch (stringFormat.StringAlignment)
        {
            case EmfPlusStringAlignment.StringAlignmentNear:
                return 0.0f;

            case EmfPlusStringAlignment.StringAlignmentCenter:
                return textSize.Height / 2;

            case EmfPlusStringAlignment.StringAlignmentFar:
                return textSize.Height;

            default:
                return 0.0f;
        }
    }

    /// <summary>
    /// Metaphile raw properties --> Image properties.
    /// </summary>
    private static float GetVerticalAlignmentOffset(
        SizeF textSize,
        SizeF layoutRect,
        FontSpec font,
        EmfPlusStringFormat stringFormat)
    {
        // Near returns only the ascent, so text hangs from the top of the layout box. Far pushes
        // it down by the box height minus the text height.
        switch (stringFormat.LineAlign)
        {
            case EmfPlusStringAlignment.StringAlignmentNear:
                return font.AscentPoints;

            case EmfPlusStringAlignment.StringAlignmentCenter:
                return font.AscentPoints + ((layoutRect.Height - textSize.Height) / 2);

            case EmfPlusStringAlignment.StringAlignmentFar:
                return font.AscentPoints + layoutRect.Height - textSize.Height;

            default:
                return font.AscentPoints;
        }
    }

    /// <summary>
    /// Metaphile raw properties --> Image properties.
    /// </summary>
    private static float GetHorizontalAlignmentOffset(
        SizeF textSize,
        SizeF layoutRect,
        EmfPlusStringFormat stringFormat)
    {
        ////horizontal
        switch (stringFormat.StringAlignment)
        {
            // For example, a layout width of 200, text width 80 and margins 4 and 6 give 4 for
            // near, (200-80-4-6)/2 = 55 for center and 200-80-6 = 114 for far.
            case EmfPlusStringAlignment.StringAlignmentNear:
                return stringFormat.LeadingMargin;

            case EmfPlusStringAlignment.StringAlignmentCenter:
                return (layoutRect.Width - textSize.Width - stringFormat.LeadingMargin -
                        stringFormat.TrailingMargin) / 2.0f;

            case EmfPlusStringAlignment.StringAlignmentFar:
                return layoutRect.Width - textSize.Width - stringFormat.TrailingMargin;

            default:
                return stringFormat.LeadingMargin;
        }
    }

    private static string[] SplitLines(string text)
    {
        // NUL characters are removed, then surrounding whitespace, then any newlines left at the
        // ends, so "Ab\ncdef\0" yields two lines. An empty string still yields one empty line.
        return text
            .Replace("\0", string.Empty)
            .Trim()
            .Trim('\n')
            .Split('\n');
    }

    private static SizeF MeasureText(string text, FontSpec font)
    {
        var strings = SplitLines(text);
        var maxLen = 0.0f;

        foreach (var s in strings)
        {
            var dxLen = font.akkt(s);
            if (dxLen > maxLen)
                maxLen = dxLen;
        }

        // Height is one cell height per line, and width is the widest line as measured by akkt.
        return new SizeF(maxLen, font.CellHeightPoints * strings.Length);
    }

    private void PrepareClipScope()
    {
        // The order matters: the current group takes its clip before a new scope replaces it as
        // the target.
        this.ApplyClip();
        this.PushScope();
    }

    /// <summary>
    /// Isolates access to the clipping region to prohibit drawing beyond the current clipping region.
    /// </summary>
    private void ApplyClip()
    {
        // A group that already holds a non-empty clip keeps it, so repeated clip changes never
        // overwrite the clip fixed on earlier shapes.
        if (this.currentContainer.Clip != null && this.currentContainer.Clip.ChildCount() != 0)
            return;

        if (this.graphicsState.HasNoClip() && this.graphicsState.HasNoClipPath())
            return;

        this.currentContainer.SetClip(this.graphicsState.GetClipPath());
    }

    /// <summary>
    /// Creates a subgraph that doesn't change parameters of the scope.
    /// </summary>
    private void PushScope()
    {
        var w = new ShapeGroup2();
        // The new group copies the current transform and is added to the current group's parent,
        // not nested inside it, so the parent must be a CompositeNode.
        w.SetRenderTransform(this.currentContainer.RenderTransform);
        ((CompositeNode)this.currentContainer.GetParent()).AddChild(w);
        this.currentContainer = w;
    }

    private BrushDescriptor CreateBrush(bool fillBrush, int brushIndex)
    {
        // When fillBrush is true, brushIndex itself is the ARGB color value. Otherwise it indexes
        // a brush object in the table.
        return fillBrush
            ? new SolidFill(new ArgbColor(brushIndex))
            : EmfPlusBrushConverter.ConvertBrush(this.objectTable.GetBrush(brushIndex));
    }

    /// <summary>
    /// Isolates target element by adding in the dependent graph as another component.
    /// </summary>
    private void Stroke(CompositeShape path, int penIndex)
    {
        this.AddShape(path, EmfPlusPenConverter.ToPen(this.objectTable.GetPen(penIndex)), null);
    }

    /// <summary>
    /// Isolates target PATH element by adding in the dependent graph as another component.
    /// </summary>
    private void Fill(CompositeShape path, bool fillBrush, int brushIndex)
    {
        this.AddShape(path, null, this.CreateBrush(fillBrush, brushIndex));
    }

    /// <summary>
    /// Isolates target element by adding in the dependent graph as another component.
    /// </summary>
    private void Stroke(ClosedShape path, int penIndex)
    {
        this.AddShape(path, EmfPlusPenConverter.ToPen(this.objectTable.GetPen(penIndex)), null);
    }

    /// <summary>
    /// Isolates target PATH element by adding in the dependent graph as another component.
    /// </summary>
    private void Fill(ClosedShape path, bool fillBrush, int brushIndex)
    {
        this.AddShape(path, null, this.CreateBrush(fillBrush, brushIndex));
    }

    private void AddShape(CompositeShape path, StrokeStyle pen, BrushDescriptor brush)
    {
        path.SetPen(pen);
        path.SetBrush(brush);
        // The world transform is captured when the shape is added, so later transform changes do
        // not move shapes already drawn.
        path.SetRenderTransform(this.graphicsState.GetWorldTransform());

        this.currentContainer.AddChild(path);
    }

    private void AddShape(ClosedShape path, StrokeStyle pen, BrushDescriptor brush)
    {
        // A ClosedShape is wrapped in a CompositeShape, because pen, brush and transform are set
        // on the composite.
        var wholePath = new CompositeShape();
        wholePath.AddChild(path);
        wholePath.SetPen(pen);
        wholePath.SetBrush(brush);
        wholePath.SetRenderTransform(this.graphicsState.GetWorldTransform());

        this.currentContainer.AddChild(wholePath);
    }

    private ClosedShape CreatePie(RectangleF rect, float x, float y)
    {
        var ellipsePath = new ClosedShape();
        ellipsePath.AddSegments(new ArcGeometry(rect, x, y));

        var ellipseCenter = new PointF(rect.X + (rect.Width / 2), rect.Y + (rect.Height / 2));
        // The pie's straight edge runs from the ellipse center to the start of the first arc
        // segment, which is assumed to be a BezierCurve2. If the arc produced no segments, (0,0)
        // is used instead.
        var start = ellipsePath.ChildCount() > 0
            ? ((BezierCurve2)ellipsePath[0]).Curve.StartPoint
            : PointF.Empty;

        ellipsePath.AddLine(ellipseCenter, start);
        // Closing the figure supplies the remaining edge between the arc and the center.
        ellipsePath.SetIsClosed(true);

        return ellipsePath;
    }
}
