/*
 * Turns EMF+ drawing calls into a tree of vector nodes. Each Add, Draw or DrawString method builds
 * a path, glyph or image node, gives it the current State's combined transform and appends it to
 * Canvas; pens and brushes come from TableObjects by index. State carries transform and clip, and
 * PushState/PopState swap it through SavedTransformings by index. BeginCanvasCapture must run
 * before any drawing or clip call, because Canvas is null until then; EndCanvasCapture hands back
 * the root. Each clip combine closes the current canvas and continues drawing in a fresh sibling
 * canvas.
 */
using Aspose.Rendering;
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class EmfPlusRenderer
{
    /// <summary>
    /// Only its RasterizationOptions are read, when a nested EMF image is rendered.
    /// </summary>
    private readonly VectorCanvasBase CanvasBase;

    /// <summary>
    /// Pens and brushes looked up by the save_ind values that the drawing methods receive.
    /// </summary>
    private readonly EmfPlusObjectTable TableObjects = new EmfPlusObjectTable();
    /// <summary>
    /// States set aside by PushState, keyed by the caller's index. Pushing the same index twice
    /// keeps only the later state, and popping an index that was never saved throws from the
    /// dictionary indexer.
    /// </summary>
    private readonly Dictionary<int, GraphicsState2> SavedTransformings = new Dictionary<int, GraphicsState2>();

    /// <summary>
    /// Current transform and clip. Each new node reads its combined transform from here at the
    /// moment it is added.
    /// </summary>
    private GraphicsState2 State;

    private SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusHeader EmfPlusHeader;

    /// <summary>
    /// Canvas that receives new nodes. PrepareGraphics replaces it on each clip combine, and it is
    /// null outside a capture.
    /// </summary>
    private GarmenixCanvas Canvas;

    /// <summary>
    /// Root of the current capture; Canvas and every canvas split off from it sit directly beneath
    /// it.
    /// </summary>
    private GarmenixCanvas CanvasPath;

    /// <summary>
    /// Handed to the tiler when pixel bitmaps are converted.
    /// </summary>
    private IProgressSource Progress;

    public EmfPlusRenderer(VectorCanvasBase canvasBase, IProgressSource progress)
    {
        CanvasBase = canvasBase;
        State = new GraphicsState2(null);
        Progress = progress;
    }

    /// <summary>
    /// Shared default used when DrawString receives no format, and for DrawDriverString's alignment
    /// shifts.
    /// </summary>
    private static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormat StdStringFormat =
        new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormat();

    #region OBJECTS
    public EmfPlusObjectTable GetObjectTable()
    {
        return TableObjects;
    }

    #endregion

    #region STATE
    public GraphicsState2 GetCurrentState()
    {
        return State;
    }

    #endregion

    #region HEADER
    public SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusHeader GetHeader()
    {
        return EmfPlusHeader;
    }

    public void SetHeader(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusHeader Header)
    {
        // The header may be stored only once, and a second call after a non-null header throws.
        // Storing null leaves the slot open for a later call.
        if (EmfPlusHeader != null)
        {
            throw new ArgumentException(StringTable.GetString(1522681549));
        }

        EmfPlusHeader = Header;
    }

    #endregion

    #region RECORDING

    private bool Recording;

    public bool GetRecording()
    {
        return Recording;
    }

    public void SetRecording(bool recording)
    {
        this.Recording = recording;
    }

    #endregion


    public void BeginCanvasCapture()
    {
        // A second Begin while a capture is open keeps the existing tree. Canvas is created as a
        // child of CanvasPath so that PrepareGraphics always finds a composite parent to attach
        // sibling canvases to.
        if (CanvasPath == null)
        {
            CanvasPath = new GarmenixCanvas();
            this.Canvas = new GarmenixCanvas();
            CanvasPath.AddChild(this.Canvas);
        }
    }

    public GarmenixCanvas EndCanvasCapture()
    {
        // Returns the root, or null if no capture was begun, and clears both fields. Drawing calls
        // after this need a new BeginCanvasCapture.
        GarmenixCanvas node = CanvasPath;
        this.CanvasPath = null;
        this.Canvas = null;
        return node;
    }

    public void PushStateWithRect(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType unit, RectangleF dstrect, RectangleF translatedSrcrect, int ind)
    {
        // The new state starts empty rather than from the saved one, then maps the source
        // rectangle onto the destination. For example, dst 200x100 at (10,20) over src 100x50 at
        // (0,0) gives scales 2 and 2 with offsets 10 and 20.
        SavedTransformings[ind] = State;

        State = new GraphicsState2(null);

        float a = dstrect.Width / translatedSrcrect.Width;
        float d = dstrect.Height / translatedSrcrect.Height;
        float dx = dstrect.X - translatedSrcrect.X;
        float dy = dstrect.Y - translatedSrcrect.Y;

        State.ApplyScaledTransform(unit, dx, dy, a, d);
    }

    public void PushState(int ind)
    {
        // The replacement is a new GraphicsState2(null), not a copy, so nothing from the saved
        // state carries over.
        SavedTransformings[ind] = State;

        State = new GraphicsState2(null);
    }

    public void PopState(int ind)
    {
        // Restores the state saved under ind and removes the key, so each push can be popped once.
        State = SavedTransformings[ind];

        SavedTransformings.Remove(ind);
    }

    /// <summary>
    /// Saving and restoring share the same keyed store as PushState and PopState.
    /// </summary>
    public void SaveState(int ind)
    {
        PushState(ind);
    }
    public void RestoreState(int ind)
    {
        PopState(ind);
    }

    public void CombineClipPath(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusCombineMode mode, SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPath path)
    {
        // Closes the current canvas with the clip in force so far before the clip changes. The
        // path is then mapped through the combined transform so that it lives in the same space as
        // the drawn nodes.
        PrepareCombining();

        Aspose.Rendering.GarmenixPath resultPath = EmfPlusPathConverter.ConvertPath(path);

        resultPath.ApplyTransform(State.GetCombinedTransform());

        // On POSIX platforms a failure while combining is only logged as a warning and rendering
        // goes on; elsewhere the exception reaches the caller. The region and rectangle variants
        // below follow the same rule.
        if (PlatformFlags2.IsPosixPlatform())
        {
            try
            {
                RegionCombiner.CombinePath(State, EmfPlusCombineModeConverter.ToCombineMode(mode), resultPath);
            }
            catch (Exception ex)
            {
                Log2.Write(ex.Message, LogLevel.Warning);
            }
        }
        else
            RegionCombiner.CombinePath(State, EmfPlusCombineModeConverter.ToCombineMode(mode), resultPath);
    }

    public void CombineClipRegion(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusCombineMode mode, SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegion region)
    {
        PrepareCombining();

        // Here the region converter applies the combined transform itself.
        Region res = RegionConverter2.ConvertRegion(region, State.GetCombinedTransform());

        if (PlatformFlags2.IsPosixPlatform())
        {
            try
            {
                RegionCombiner.CombineRegion(State, EmfPlusCombineModeConverter.ToCombineMode(mode), res);
            }
            catch (Exception ex)
            {
                Log2.Write(ex.Message, LogLevel.Warning);
            }
        }
        else
            RegionCombiner.CombineRegion(State, EmfPlusCombineModeConverter.ToCombineMode(mode), res);
    }

    public void CombineClipRect(SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusCombineMode mode, RectangleF rect)
    {
        PrepareCombining();

        // Only the rectangle's corners pass through TransformRectangle before the combine.
        RectangleF fixedRect = State.GetCombinedTransform().TransformRectangle(rect);

        if (PlatformFlags2.IsPosixPlatform())
        {
            try
            {
                RegionCombiner.CombineRectangle(State, EmfPlusCombineModeConverter.ToCombineMode(mode), fixedRect);
            }
            catch (Exception ex)
            {
                Log2.Write(ex.Message, LogLevel.Warning);
            }
        }
        else
            RegionCombiner.CombineRectangle(State, EmfPlusCombineModeConverter.ToCombineMode(mode), fixedRect);
    }

    public void TranslateClip(int x, int y)
    {
        Region clip = State.GetClipRegion();

        if (clip != null)
        {
            PrepareCombining();

            Transform2D m = State.GetCombinedTransform();

            // Nothing happens without a clip region. The offset is scaled by ScaleX and ScaleY
            // only, ignoring shear and offset: x=5 and y=3 with scales 2 and -1 move the clip by
            // (10, -3).
            float rx = x * m.ScaleX, ry = y * m.ScaleY;

            clip.Translate(rx, ry);

            State.SetClipRegion(clip);
        }
    }

    #region FILLING

    public void AddArcFigure(float startAngle, float sweepAngle, RectangleF rect, int save_ind)
    {
        // The arc is outlined with the pen at save_ind.
        EllipticalArc arc = new EllipticalArc(rect, startAngle, sweepAngle);

        GarmenixPathFigure figure = new GarmenixPathFigure();

        figure.AddGeometry(arc);

        AddPath(figure, save_ind);
    }

    public void AddPolygonPath(PointF[] points, int save_ind, bool IsClosed)
    {
        GarmenixPathFigure figure = new GarmenixPathFigure();

        // Points are added as Bezier control points, not straight segments. AddCurvePath relies on
        // this when it passes converted spline segments.
        figure.AddBeziers(points);
        figure.SetClosed(IsClosed);

        AddPath(figure, save_ind);
    }

    public void AddCurvePath(PointF[] points, float dx, int save_ind, bool IsClosed)
    {
        // The open spline (false) is converted to Bezier segments, with dx passed through to the
        // converter, and then outlined like a Bezier polygon.
        PointF[] translatedPoints = BezierSplineConverter.ToBezierSegments(points, false, dx);

        AddPolygonPath(translatedPoints, save_ind, IsClosed);
    }

    public void AddClosedCurvePath(PointF[] points, float dx, bool draw, int save_ind, bool IsWinding)
    {
        // In the closed variant, segments are converted with the closing flag set, wrapped in a
        // path with the requested fill mode, and filled. draw selects a solid colour from save_ind
        // instead of a table brush.
        PointF[] translatedPoints = BezierSplineConverter.ToBezierSegments(points, true, dx);

        GarmenixPathFigure figure = new GarmenixPathFigure();

        figure.AddBeziers(translatedPoints);
        figure.SetClosed(true);

        GarmenixPath path = new GarmenixPath();

        path.SetFillMode(IsWinding ? System.Drawing.Drawing2D.FillMode.Winding : System.Drawing.Drawing2D.FillMode.Alternate);

        path.AddChild(figure);

        AddPath(path, draw, save_ind);
    }

    public void AddRectanglePath(RectangleF rect, int save_ind)
    {
        // Outlines the geometry that EllipticalArc builds from rect, using the pen at save_ind.
        // AddRectangleOutlinePath fills the same geometry with a brush instead.
        EllipticalArc geometry = new EllipticalArc(rect);

        GarmenixPathFigure figure = new GarmenixPathFigure();

        figure.AddGeometry(geometry);

        AddPath(figure, save_ind);
    }

    public void AddRectangleOutlinePath(RectangleF rect, bool draw, int save_ind)
    {
        EllipticalArc geometry = new EllipticalArc(rect);

        GarmenixPathFigure figure = new GarmenixPathFigure();

        figure.AddGeometry(geometry);

        AddPath(figure, draw, save_ind);
    }

    public void AddPolylinePath(PointF[] points, int save_ind, bool IsClosed)
    {
        GarmenixPathFigure figure = GarmenixPathFigure.CreateFromPoints(points, false);
        figure.SetClosed(IsClosed);

        AddPath(figure, save_ind);
    }

    public void AddPathObject(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPath path, int save_ind)
    {
        GarmenixPath resultPath = EmfPlusPathConverter.ConvertPath(path);

        AddPath(resultPath, save_ind);
    }

    public void DrawPathObjectWithMode(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPath path, bool draw, int save_ind)
    {
        GarmenixPath resultPath = EmfPlusPathConverter.ConvertPath(path);

        AddPath(resultPath, draw, save_ind);
    }
    public void DrawPathWithPen(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusPath path, int save_ind)
    {
        GarmenixPath resultPath = EmfPlusPathConverter.ConvertPath(path);

        // A null conversion draws nothing. Otherwise the pen's brush fills the path and no stroke
        // is set.
        if (resultPath != null)
        {
            PenStyle2 pen = EmfPenFactory.CreatePen(TableObjects.GetPen(save_ind));
            AddPath(resultPath, null, pen.GetBrush());
        }
    }

    public void AddPieFigure(float x, float y, RectangleF rect, int save_ind)
    {
        // x and y reach CreatePieFigure as the start angle and sweep angle.
        GarmenixPathFigure figure = CreatePieFigure(rect, x, y);

        AddPath(figure, save_ind);
    }

    public void AddPieFigureWithMode(float x, float y, RectangleF rect, bool draw, int save_ind)
    {
        GarmenixPathFigure figure = CreatePieFigure(rect, x, y);

        AddPath(figure, draw, save_ind);
    }

    public void AddEllipseFigure(RectangleF rect, int save_ind)
    {
        GarmenixPathFigure figure = GarmenixPathFigure.CreateFromRectangle(rect);

        AddPath(figure, save_ind);
    }

    public void AddPolygonFigure(PointF[] points, bool draw, int save_ind)
    {
        GarmenixPathFigure figure = GarmenixPathFigure.CreateFromPoints(points, false);

        AddPath(figure, draw, save_ind);
    }

    public void AddRectanglesFigure(RectangleF[] rects, bool Draw, int save_ind)
    {
        // All rectangles go into one figure and are filled with one brush. An empty array still
        // adds an empty path node.
        GarmenixPathFigure figure = new GarmenixPathFigure();

        foreach (RectangleF rect in rects)
        {
            figure.AddRectangle(rect);
        }

        AddPath(figure, Draw, save_ind);
    }

    public void DrawDriverString(string s, PointF[] pointArray, TextFont font, bool stdSet, int ObjInd, Transform2D T)
    {
        // The size comes from one measurement of the whole string, and ObjInd is used directly as
        // the ARGB fill colour.
        SizeF strSize = font.MeasureString(s);
        //translate to point start
        GarmenixGlyphs node = new GarmenixGlyphs(font, new ArgbColor(ObjInd), ArgbColor.Color00000000, pointArray[0], s, strSize, 0);
        //create translate matrix
        PointF[] copy = new PointF[] { pointArray[0] };
        node.SetTransform(Transform(copy, strSize, node.GetFont(), StdStringFormat, State.GetCombinedTransform()));
        //set node start
        node.SetEmStartPoint(copy[0]);

        this.Canvas.AddChild(node);
    }

    public void DrawString(TextFont font, int ObjInd, SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormat stringFormat, SelneNo.RectangleF imageRect, string text)
    {
        if (stringFormat == null)
        {
            stringFormat = StdStringFormat;
        }

        // Multiline text is measured by its widest line and its line count, then shifted inside
        // imageRect by the alignment helpers. A 100-wide box with 60-wide centred text and no
        // margins moves the start 20 to the right.
        SizeF textSize = MeasureString(text, font);
        GarmenixGlyphs node;
        SizeF allowedSize = SelneNo.Extensions.RectangleExtensions.ToGdiRectangle(imageRect).Size;
        float yShift = StringHeightShift(textSize, allowedSize, font, stringFormat);
        float xShift = StringLeadingShift(textSize, allowedSize, stringFormat);
        SelneNo.PointF loc = imageRect.Location;
        loc.Y += yShift;
        loc.X += xShift;
        // A zero or negative width or height marks the layout box as unset for the glyph node.
        bool isFormatSizeSet = imageRect.Width > 0 && imageRect.Height > 0;

        node = new GarmenixGlyphs(font, new ArgbColor(ObjInd), ArgbColor.Color00000000, GraphicsConversions.ToDrawing(loc), text, GraphicsConversions.ToDrawing(imageRect.Size), stringFormat.Tracking - 1);

        node.SetIsSet(isFormatSizeSet);

        node.SetTransform(State.GetCombinedTransform().Clone());

        Canvas.AddChild(node);
    }

    public void DrawEmfPlusImage(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusImage image, SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusImageAttributes imageAttributes, RectangleF srcrect, RectangleF? dstrect, PointF[] pointArray, SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusUnitType srcUnit)
    {
        RectangleF dstR;

        // Without a destination rectangle, the bounding box of the points is used. For example,
        // (10,5), (50,5) and (10,25) give x 10, y 5, width 40 and height 20.
        if (dstrect == null)//dstrect not defined - get rect from points
        {
            float minx = float.MaxValue, miny = float.MaxValue, maxx = float.MinValue, maxy = float.MinValue;

            for (int i = 0; i < (pointArray.Length); i++)
            {
                PointF p = pointArray[i];

                minx = Math.Min(minx, p.X);
                miny = Math.Min(miny, p.Y);
                maxx = Math.Max(maxx, p.X);
                maxy = Math.Max(maxy, p.Y);
            }

            float width = maxx - minx, height = maxy - miny;

            PointF p1 = new PointF(minx, miny);

            dstR = new RectangleF(p1, new SizeF(width, height));
        }
        else
            dstR = dstrect.Value;


        // a is the width ratio and is read only by the rotated EMF branch.
        float a = dstR.Width / srcrect.Width;

        double lenThis = Math.Sqrt(srcrect.Width * srcrect.Width + srcrect.Height * srcrect.Height);

        // k compares diagonals, so one uniform scale serves both axes. Src 3x4 (diagonal 5) into
        // dst 6x8 (diagonal 10) gives k = 2.
        float k = (float)(Math.Sqrt(dstR.Width * dstR.Width + dstR.Height * dstR.Height) / lenThis);//scale lens k = ref_len / srcrect_len
        SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusImageDataType type = image.Type;

        switch (type)
        {

            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusImageDataType.ImageDataTypeBitmap:
                {
                    byte[] ByteDataImg = null;

                    SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmap EMFBitmap = (SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBitmap)image.ImageData;
                    switch (EMFBitmap.Type)
                    {
                        case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBitmapDataType.BitmapDataTypePixel:
                            {
                                // Pixel bitmaps are converted over the source rectangle tile by
                                // tile, with progress reporting, then encoded to bytes for the
                                // image node.
                                using (EmfPlusBitmapConverter bitmap = new EmfPlusBitmapConverter(EMFBitmap, srcrect))
                                {
                                    SelneNo.Rectangle r = new SelneNo.Rectangle(0, 0, (int)srcrect.Width, (int)srcrect.Height);

                                    RectangleTiler.ProcessRegion(r, (IPixelSource)bitmap, Progress);

                                    ByteDataImg = ImageExport.ToMemoryStream(bitmap.GetRasterImage()).ToArray();
                                }

                                break;
                            }
                        case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusBitmapDataType.BitmapDataTypeCompressed:
                            SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCompressedImage compressedImage = (SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCompressedImage)EMFBitmap.BitmapData;

                            // Compressed bitmaps keep their stored bytes unchanged.
                            ByteDataImg = compressedImage.CompressedImageData;

                            break;
                        // Any other bitmap type draws nothing.
                        default:
                            return;
                    }

                    // The node sits at the origin with the source size. The combined transform,
                    // with translation to the destination and scale k added, places it.
                    RasterImageNode node = new RasterImageNode(PointF.Empty, srcrect.Size, new System.IO.MemoryStream(ByteDataImg));

                    Transform2D Matr = State.GetCombinedTransform();

                    Matr.Translate(dstR.X, dstR.Y);
                    Matr.Scale(k, k);

                    GarmenixPath path = new GarmenixPath();

                    path.SetTransform(Matr);

                    path.AddChild(node);

                    Canvas.AddChild(path);
                    break;
                }
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusImageDataType.ImageDataTypeMetafile:
                SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusMetafile EMFMetafile = (SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusMetafile)image.ImageData;

                switch (EMFMetafile.Type)
                {
                    case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusMetafileDataType.MetafileDataTypeWmf:
                    case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusMetafileDataType.MetafileDataTypeWmfPlaceable:
                        {
                            GarmenixPath path = new GarmenixPath();

                            // WMF data is rendered as records only into a plain path. The stream
                            // container is released in finally even if loading throws.
                            using (System.IO.Stream stream = new System.IO.MemoryStream(EMFMetafile.MetafileData, 0, EMFMetafile.MetafileData.Length, false, false))
                            {
                                SelneNo.StreamContainer sc = null;
                                try
                                {
                                    sc = new SelneNo.StreamContainer(stream);
                                    using (SelneNo.FileFormats.Wmf.WmfImage wmf = (SelneNo.FileFormats.Wmf.WmfImage)new WmfLoader(stream).Load())
                                        WmfRasterizer.RenderInto(path, wmf, sc, SelneNo.FileFormats.Wmf.WmfRenderMode.WmfRecordsOnly);
                                }
                                finally
                                {
                                    ((ImageStreamCache)ImageStreamCache.GetInstance()).ReleaseContainer(sc);
                                }
                            }

                            // Placement for WMF starts from a new matrix with translate and scale,
                            // then is multiplied by the state's combined transform.
                            Transform2D M = new Transform2D();

                            M.Translate(dstR.X, dstR.Y);
                            M.Scale(k, k);

                            M.Multiply(State.GetCombinedTransform());

                            path.SetTransform(M);
                            Canvas.AddChild(path);
                            break;
                        }
                    case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusMetafileDataType.MetafileDataTypeEmf:
                    case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusMetafileDataType.MetafileDataTypeEmfPlusOnly:
                    case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusMetafileDataType.MetafileDataTypeEmfPlusDual:
                        {
                            GarmenixCanvas path1 = new GarmenixCanvas();

                            // The length comes from MetafileDataSize rather than from the array
                            // length.
                            using (System.IO.Stream stream = new System.IO.MemoryStream(EMFMetafile.MetafileData, 0, EMFMetafile.MetafileDataSize, false, false))
                            {
                                SelneNo.StreamContainer sc = null;
                                try
                                {
                                    sc = new SelneNo.StreamContainer(stream);
                                    using (SelneNo.FileFormats.Emf.EmfImage emf = (SelneNo.FileFormats.Emf.EmfImage)new EmfLoader(sc, true).Load())
                                    {
                                        emf.DisableLazyLoading(true);


                                        EmfRasterizer.RenderInto(path1, emf, sc, EMFMetafile.Type, CanvasBase.RasterizationOptions);

                                        // The matrix that fits the EMF into srcrect is copied into
                                        // a System.Drawing matrix so that Append-order Rotate,
                                        // Translate and Scale can be chained. It is then copied
                                        // back element by element.
                                        Transform2D Matrix = EmfRasterizer.CreateScaleMatrix(emf.Header.EmfHeader, emf.Width, emf.Height, GraphicsConversions.ToAspose(srcrect));
                                        System.Drawing.Drawing2D.Matrix EmfMatrix = new System.Drawing.Drawing2D.Matrix(Matrix.ScaleX, Matrix.ShearY, Matrix.ShearX, Matrix.ScaleY, Matrix.OffsetX, Matrix.OffsetY);

                                        // pointArray must hold at least two points here, even when
                                        // dstrect is given. When the first point's Y is smaller
                                        // than the second's, the picture is turned 90 degrees and
                                        // shifted by emf.Height / a before placement; otherwise it
                                        // is only scaled by k and moved to the destination.
                                        if (pointArray[0].Y < pointArray[1].Y)
                                        {
                                            EmfMatrix.Rotate(90, System.Drawing.Drawing2D.MatrixOrder.Append);
                                            EmfMatrix.Translate(emf.Height / a, 0, System.Drawing.Drawing2D.MatrixOrder.Append);
                                            EmfMatrix.Translate(dstR.X, dstR.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
                                            EmfMatrix.Scale(k, k, System.Drawing.Drawing2D.MatrixOrder.Append);
                                        }
                                        else
                                        {
                                            EmfMatrix.Scale(k, k, System.Drawing.Drawing2D.MatrixOrder.Append);
                                            EmfMatrix.Translate(dstR.X, dstR.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
                                        }

                                        Matrix = new Transform2D(EmfMatrix.Elements[0], EmfMatrix.Elements[1], EmfMatrix.Elements[2], EmfMatrix.Elements[3], EmfMatrix.Elements[4], EmfMatrix.Elements[5]);

                                        Matrix.Multiply(State.GetCombinedTransform());

                                        path1.SetTransform(Matrix);
                                    }
                                }
                                finally
                                {
                                    ((ImageStreamCache)ImageStreamCache.GetInstance()).ReleaseContainer(sc);
                                }
                            }

                            // An EMF that rendered no nodes adds nothing to the canvas.
                            if (path1.ChildCount() > 0)
                            {
                                Canvas.AddChild(path1);
                            }

                            break;
                        }
                }
                break;
            // Unknown images return early; other unlisted types leave the switch without drawing.
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusImageDataType.ImageDataTypeUnknown:
                return;
        }
    }

    #endregion

    #region STRING_METHODS
    /// <summary>
    /// Prepends the alignment shift (x by -BoundXShift, y by +BoundYShift), then removes mirroring
    /// axis by axis. Where element 0 or 3 is negative, it and its offset (element 4 or 5) become
    /// positive and the start coordinate is negated: element 0 = -2, element 4 = -30 and start x 5
    /// give 2, 30 and -5. A positive scale leaves both unchanged, and a zero scale zeroes the start
    /// coordinate.
    /// </summary>
    private static Transform2D Transform(PointF[] point_loc, SizeF strSize,
        TextFont font, SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormat format, Transform2D matrix)
    {
        matrix.Translate(-BoundXShift(strSize, format), BoundYShift(strSize, format), System.Drawing.Drawing2D.MatrixOrder.Prepend);
        float[] param_m = matrix.ToArray();

        //back text in the space if shift
        float[] direct = new float[] { (float)Math.Sign(param_m[0]), (float)Math.Sign(param_m[3]), (float)Math.Sign(param_m[4]), (float)Math.Sign(param_m[5]) };

        direct[2] = direct[0] < 0 ? direct[2] : (float)(1.0);
        direct[3] = direct[1] < 0 ? direct[3] : (float)(1.0);

        //start point
        point_loc[0] = new PointF(direct[0] * point_loc[0].X, direct[1] * point_loc[0].Y);

        matrix = new Transform2D(direct[0] * param_m[0], param_m[1],
            param_m[2], direct[1] * param_m[3], direct[2] * param_m[4], direct[3] * param_m[5]);

        return matrix;
    }

    /// <summary>
    /// Near alignment needs no shift; centre moves by half the text width and far by the full
    /// width.
    /// </summary>
    private static float BoundXShift(SizeF textSize, SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormat f)
    {
        switch (f.StringAlignment)
        {
            default: return 0;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusStringAlignment.StringAlignmentCenter: return textSize.Width / 2;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusStringAlignment.StringAlignmentFar: return textSize.Width;
        }
    }

    /// <summary>
    /// Also driven by StringAlignment, applying the same half-or-full rule to the height.
    /// </summary>
    private static float BoundYShift(SizeF textSize, SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormat f)
    {
        switch (f.StringAlignment)
        {
            default: return 0;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusStringAlignment.StringAlignmentCenter: return textSize.Height / 2;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusStringAlignment.StringAlignmentFar: return textSize.Height;
        }
    }

    /// <summary>
    /// Take allowed width 100, text 60 and margins 4 and 6. Centre gives (100-60-4-6)/2 = 15, far
    /// gives 100-60-6 = 34, and any other alignment gives the leading margin 4.
    /// </summary>
    private static float StringLeadingShift(SizeF textSize, SizeF allowedSize, SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormat f)
    {
        switch (f.StringAlignment)
        {
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusStringAlignment.StringAlignmentCenter: return (allowedSize.Width - textSize.Width - f.LeadingMargin - f.TrailingMargin) / 2;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusStringAlignment.StringAlignmentFar: return allowedSize.Width - textSize.Width - f.TrailingMargin;
            default: return f.LeadingMargin;
        }
    }

    /// <summary>
    /// Every case includes the font descent. Driven by LineAlign, centre adds half the free height
    /// and far adds all of it.
    /// </summary>
    private static float StringHeightShift(SizeF textSize, SizeF allowedSize, TextFont font, SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusStringFormat f)
    {
        switch (f.LineAlign)
        {
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusStringAlignment.StringAlignmentCenter: return font.MeasureDescent() + (allowedSize.Height - textSize.Height) / 2;
            case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusStringAlignment.StringAlignmentFar: return font.MeasureDescent() + allowedSize.Height - textSize.Height;
            default: return (font.MeasureDescent());
        }
    }

    private static string[] GetMultiline(string text)
    {
        // Removes each occurrence of a table string, trims the ends and splits on '\n'; empty text
        // yields one empty line.
        return text.Replace(StringTable.GetString(1522931345), string.Empty).Trim().Trim('\n').Split('\n');
    }

    /// <summary>
    /// Three lines whose widest measures 80 give a size of 80 by three times the font's line
    /// height.
    /// </summary>
    private static SizeF MeasureString(string text, TextFont font)
    {
        string[] multiline = GetMultiline(text);
        float maxWidth = 0;

        foreach (string line in multiline)
        {
            float currentWidth = font.MeasureLine(line);

            if (currentWidth > maxWidth) maxWidth = currentWidth;
        }

        return new SizeF(maxWidth, font.MeasureHeight() * multiline.Length);
    }

    #endregion

    #region PANEL OFFSET
    /// <summary>
    /// The order matters: the clip must go onto the canvas that already holds earlier nodes before
    /// PrepareGraphics replaces it.
    /// </summary>
    private void PrepareCombining()
    {
        PrepareTransformation();

        PrepareGraphics();
    }

    private void PrepareTransformation()
    {
        // A canvas whose clip already has children keeps it. Otherwise the state's clip path is
        // copied in when the state has no clip region or does have a clip path.
        if (Canvas.GetClip() != null && Canvas.GetClip().ChildCount() != 0)
        {
            return;
        }

        if (!State.HasClipRegion() || !State.HasNoClipPath())
            Canvas.SetClip(State.GetClipPath());
    }

    private void PrepareGraphics()
    {
        // The new canvas copies the current transform and joins the same parent as a sibling, so
        // later nodes land after everything drawn so far.
        GarmenixCanvas newC = new GarmenixCanvas();

        newC.SetTransform(this.Canvas.GetTransform());

        ((GarmenixCompositeNode)this.Canvas.GetParent()).AddChild(newC);

        this.Canvas = newC;
    }
    #endregion


    #region METHODS
    private BrushBase CreateBrush(bool isSolidColor, int save_ind)
    {
        // When the flag is set, save_ind is the ARGB colour itself; otherwise it indexes the brush
        // table.
        if (isSolidColor)
        {
            return new SolidBrushHolder(new ArgbColor(save_ind));
        }

        return EmfPlusBrushFactory.CreateBrush(TableObjects.GetBrush(save_ind));
    }

    /// <summary>
    /// Overloads taking only save_ind stroke with the table pen, while those taking a flag fill
    /// with CreateBrush. All of them end in the pen-and-brush overloads below.
    /// </summary>
    private void AddPath(GarmenixPath path, int save_ind)
    {
        AddPath(path, EmfPenFactory.CreatePen(TableObjects.GetPen(save_ind)), null);
    }

    private void AddPath(GarmenixPath path, bool draw, int save_ind)
    {
        AddPath(path, null, CreateBrush(draw, save_ind));
    }

    private void AddPath(GarmenixPathFigure figure, int save_ind)
    {
        AddPath(figure, EmfPenFactory.CreatePen(TableObjects.GetPen(save_ind)), null);
    }

    private void AddPath(GarmenixPathFigure figure, bool draw, int save_ind)
    {
        AddPath(figure, null, CreateBrush(draw, save_ind));
    }

    private void AddPath(GarmenixPath path, PenStyle2 pen, BrushBase brush)
    {
        path.SetPen(pen);
        path.SetBrush(brush);
        path.SetTransform(State.GetCombinedTransform());
        Canvas.AddChild(path);
    }

    /// <summary>
    /// Wraps a lone figure in a new path before applying the same three settings.
    /// </summary>
    private void AddPath(GarmenixPathFigure figure, PenStyle2 pen, BrushBase brush)
    {
        GarmenixPath path = new GarmenixPath();
        path.AddChild(figure);
        path.SetPen(pen);
        path.SetBrush(brush);
        path.SetTransform(State.GetCombinedTransform());
        Canvas.AddChild(path);
    }

    /// <summary>
    /// Builds a wedge from the arc, a segment from the centre to the arc's start, and a final
    /// close. The start comes from the first child, which is cast to BezierNode; an empty figure
    /// uses PointF.Empty.
    /// </summary>
    private GarmenixPathFigure CreatePieFigure(RectangleF rect, float startAngle, float sweepAngle)
    {
        GarmenixPathFigure figure = new GarmenixPathFigure();

        float centerX = rect.X + rect.Width / 2;
        float centerY = rect.Y + rect.Height / 2;

        figure.AddGeometry(new EllipticalArc(rect, startAngle, sweepAngle));

        PointF start = figure.ChildCount() > 0 ? ((BezierNode)figure[0]).GetCurve().GetStartPoint() : PointF.Empty;

        figure.AddLine(new PointF(centerX, centerY), start);
        figure.SetClosed(true);

        return figure;
    }

    #endregion
}
