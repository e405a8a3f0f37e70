/*
 * Turns recorded drawing calls (text, lines, curves, shapes, images and path operations) into
 * shape nodes and hands them to the session from GetSession(). Most geometry calls build a
 * PathBuilder and pass it to DrawOrAppendPath. While the viewport is building a path, that
 * geometry is added to the viewport's current path. Otherwise DrawPath takes a pen from the raster
 * operation and a brush from the render context, and EmitShape hands the shape to the session. The
 * Stroke/Fill/StrokeAndFill current-path calls and ApplyState later use that path, transform or
 * clip with it, then reset it. Flush completes the session.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

internal sealed class DrawingSurface : IRecordTarget
{
    public void Flush()
    {
        GetSession().Complete();
    }

    /// <summary>
    /// A zero pen width or height scale falls back to 1. When the alignment has
    /// UpdateCurrentPosition, the given start point is ignored: text is drawn at the context
    /// origin, and the origin moves forward by the text's advance.
    /// </summary>
    internal override void DrawText(PointF StartPoint, ShapedText Text, TextEncoding2 DrawMode, float PenWidth, float HeightScale, PathBuilder ClipPath)
    {
        if (FloatComparer.IsZero(PenWidth))
        {
            PenWidth = 1F;
        }
        if (FloatComparer.IsZero(HeightScale))
        {
            HeightScale = 1F;
        }
        DrawingContext2 Context = GetSession().GetRenderContext();
        if ((Context.GetTextAlign() & TextAlign2.UpdateCurrentPosition) != 0)
        {
            StartPoint = Context.GetOrigin();
            Context.SetOrigin(GeometryHelpers.AddSize(StartPoint, Text.Advance()));
        }
        TransformMatrix TextTransform = Context.BuildTransform(StartPoint, Text.Bounds(), DrawMode, PenWidth, HeightScale);
        // In path-building mode no node is drawn. Each run is reduced to the glyph outline of its
        // first code point, and those outlines are appended to the viewport path. Code points with
        // no glyph are skipped.
        if (Context.GetViewport().IsBuildingPath())
        {
            FontMapper Mapper = new FontMapper(Context.GetFontMetrics(), Text.Runs().GetLabel(), false, false, NullEventSink.Instance);
            foreach (StyledText Run in BuildTextRuns(Text.Runs(), DrawMode, PenWidth, HeightScale))
            {
                AnnotationShape Glyph = Mapper.GetEntryByCode(CodePoints.CodePointAt(Run.Text(), 0));
                if (Glyph != null)
                {
                    // The copy keeps one run's Format from building up in the shared text
                    // transform used by the later runs.
                    TransformMatrix GlyphTransform = TextTransform.Copy();
                    if (Run.Format() != null)
                    {
                        GlyphTransform.Multiply(Run.Format());
                    }
                    Glyph.ApplyTransform(GlyphTransform);
                    Context.GetViewport().AppendPath(Glyph.GetGeometry());
                }
            }
            return;
        }
        if (ClipPath != null)
        {
            // The clip path is moved into page space, which changes the passed PathBuilder in
            // place.
            ClipPath.Transform(Context.GetPageTransform().Matrix());
        }
        // The node tree is a clip node holding one text node that carries the text transform. The
        // background, the runs and then the decorations are added to the text node in that order.
        CloneableNode ClipNode = new CloneableNode();
        ClipNode.SetTarget(ClipPath);
        CloneableNode TextNode = new CloneableNode();
        TextNode.SetFormat(TextTransform);
        ClipNode.AddChild(TextNode);
        DrawTextBackground(TextNode, Text.Bounds());
        TextNode.AddChildren(BuildTextRuns(Text.Runs(), DrawMode, PenWidth, HeightScale));
        DrawTextDecorations(TextNode, Text.Advance());
        GetSession().Draw(ClipNode);
    }

    /// <summary>
    /// Lines run from x = 0 to the advance width, with a pen 0.05 em wide. Underline sits at y = 0
    /// and strikeout at y = -0.28 em. For example, an em height of 20 gives a pen width of 1 and a
    /// strikeout at y = -5.6.
    /// </summary>
    private void DrawTextDecorations(CloneableNode TextNode, SizeF Advance)
    {
        float EmHeight = GetSession().GetRenderContext().GetFontMetrics().GetEmHeight();
        if (GetSession().GetRenderContext().GetFontObject().IsUnderline())
        {
            AnnotationShape Underline = AnnotationShape.CreateFromLine(PointF.Empty, new PointF(Advance.Width, 0F));
            Underline.SetStyle(new Pen2(GetSession().GetRenderContext().GetStrokeBrush(), EmHeight * 0.05F));
            TextNode.AddChild(Underline);
        }
        if (GetSession().GetRenderContext().GetFontObject().IsStrikeout())
        {
            AnnotationShape Strikeout = AnnotationShape.CreateFromLine(new PointF(0F, EmHeight * -0.28F), new PointF(Advance.Width, EmHeight * -0.28F));
            Strikeout.SetStyle(new Pen2(GetSession().GetRenderContext().GetStrokeBrush(), EmHeight * 0.05F));
            TextNode.AddChild(Strikeout);
        }
    }

    private IEnumerable<StyledText> BuildTextRuns(ExportOptions3 Runs, TextEncoding2 DrawMode, float PenWidth, float HeightScale)
    {
        // A label that is empty or only whitespace yields no runs.
        if (!TextUtilities.HasText(Runs.GetLabel().Trim()))
        {
            return new List<StyledText>();
        }
        // The compact form, with one item per line, is used only when no transform is needed and
        // the options are both recursive and compact.
        if (!GetSession().GetRenderContext().NeedsTransform(DrawMode, PenWidth, HeightScale) && Runs.GetIsRecursive() && Runs.GetIsCompact())
        {
            return BuildCompactRuns(Runs);
        }
        StyledText CapturedObject;
        List<StyledText> List2 = new List<StyledText>();
        DrawingContext2 Context = GetSession().GetRenderContext();
        PointF Point = PointF.Empty;
        float Width;
        foreach (AnnotatedPage Line in Runs.GetItems())
        {
            // Each line moves the pen down by its Scale. X keeps going from the previous run.
            Point = new PointF(Point.X, Point.Y + Line.Scale());
            foreach (CodePointRun Run in Line.Annotations())
            {
                // The pen advances by each run's width. For example, runs 5 and 7 wide start at x
                // = 0 and x = 5, and the pen ends at x = 12.
                Width = Run.SumWeights(Line.Page().GetFont().GetId(), Line.Page().GetEmHeight());
                // The run array is attached only when the options are not compact.
                CapturedObject = new StyledText(Line.Page(), Context.GetStrokeBrush(), ArgbColor3.Empty, PointF.Empty, CodePointRun.ConcatText(new CodePointRun[] { Run }), new SizeF(Width, Line.Page().GetLineHeight()), 0F, false, Runs.GetIsCompact() ? null : new CodePointRun[] { Run });
                // Rotation comes from the run's first code. The translation is appended after it,
                // so the glyph is rotated about its own origin before it is placed.
                CapturedObject.SetFormat(Context.BuildRotationTransform(DrawMode, PenWidth, HeightScale, Run.GetCodes()[0]));
                CapturedObject.Format().Translate(Point.X, Point.Y, MatrixOrder.Append);
                List2.Add(CapturedObject);
                Point = new PointF(Point.X + Width, Point.Y);
            }
        }
        return List2;
    }

    private List<StyledText> BuildCompactRuns(ExportOptions3 Runs)
    {
        DrawingContext2 Context = GetSession().GetRenderContext();
        List<StyledText> List2 = new List<StyledText>();
        PointF Point = PointF.Empty;
        float Width;
        StyledText CapturedObject;
        foreach (AnnotatedPage Line in Runs.GetItems())
        {
            Point = new PointF(Point.X, Point.Y + Line.Scale());
            Width = Line.TotalMeasure();
            // Unlike the per-run path, the position goes into the StyledText's location rather
            // than into a format transform.
            CapturedObject = new StyledText(Line.Page(), Context.GetStrokeBrush(), ArgbColor3.Empty, Point, Line.JoinedLabels(), new SizeF(Width, Line.Page().GetLineHeight()), 0F, false, Runs.GetIsCompact() ? null : Line.Annotations());
            List2.Add(CapturedObject);
            Point = new PointF(Point.X + Width, Point.Y);
        }
        return List2;
    }

    private void DrawTextBackground(CloneableNode TextNode, SizeF Bounds)
    {
        // A fully transparent active brush means no background rectangle is drawn.
        if (GetSession().GetRenderContext().GetActiveBrush().Alpha() == 0)
        {
            return;
        }
        AnnotationShape Background = CreateBackgroundRectangle(PointF.Empty, Bounds);
        Background.SetFill(new TargetHolder(GetSession().GetRenderContext().GetActiveBrush()));
        TextNode.AddChild(Background);
    }

    private AnnotationShape CreateBackgroundRectangle(PointF Point, SizeF TextSize)
    {
        // The top edge is raised by the font ascent, so the box covers the glyphs above the
        // baseline.
        PointF Location = new PointF(Point.X, Point.Y - GetSession().GetRenderContext().GetFontMetrics().GetAscent());
        return AnnotationShape.CreateFromRectangle(new RectangleF(Location, TextSize));
    }

    internal override void DrawPointMarker(PointF Point, ArgbColor3 MarkerColor)
    {
        // The marker is a 0.02-unit square centred on the page-transformed point. For example,
        // (1,1) gives a square from 0.99 to 1.01 on each axis.
        PointF Location = GetSession().GetRenderContext().GetPageTransform().TransformPoint(Point);
        float MarkerSize = 0.02F;
        AnnotationShape Marker = AnnotationShape.CreateFromRectangle(new RectangleF(Location.X - MarkerSize / 2F, Location.Y - MarkerSize / 2F, MarkerSize, MarkerSize));
        Marker.SetFill(new TargetHolder(MarkerColor));
        GetSession().Draw(Marker);
    }

    internal override void DrawLineTo(PointF Point)
    {
        DrawingContext2 Context = GetSession().GetRenderContext();
        // In path mode a segment from the current origin to Point is added. Otherwise the line is
        // stroked with no fill. The origin is not moved here.
        if (Context.GetViewport().IsBuildingPath())
        {
            PointF[] Points = new PointF[2];
            Points[0] = Context.GetOrigin();
            Points[1] = Point;
            Context.GetViewport().AddLines(Points);
            return;
        }
        PathBuilder Line = PathBuilder.FromLine(Context.GetOrigin(), Point);
        DrawPath(Line, true, false);
    }

    internal override void DrawRectangle(RectangleF Bounds)
    {
        PathBuilder Path = PathBuilder.FromRectangle(Bounds);
        DrawOrAppendPath(Path, true, true);
    }

    internal override void FillRectangle(RectangleF Bounds)
    {
        PathBuilder Path = PathBuilder.FromRectangle(Bounds);
        // Fill only, and always emitted directly, even while a path is being built.
        DrawPath(Path, false, true);
    }

    internal override void DrawFilledRectangle(RectangleF Bounds)
    {
        PathBuilder Path = PathBuilder.FromRectangle(Bounds);
        // Fill only, and the fill is replaced by the context's active brush.
        DrawPath(Path, false, true, true);
    }

    internal override void DrawRegion(RegionRecord Region, Pen2 Stroke, Brush2 Fill)
    {
        PathBuilder Path = new PathBuilder();
        // Each region cell becomes one figure. The caller's pen and brush are used directly, with
        // no path-mode check.
        for (int i = 0; i < Region.GetCells().GetCount(); i++)
        {
            Path.Segments().Add(PathFigure.FromCell(Region.GetCells()[i]));
        }
        EmitShape(Path, Stroke, Fill);
    }

    internal override void DrawPolyline(PointF[] Points)
    {
        // Empty point arrays draw nothing. The same guard appears in the other point-array
        // methods.
        if (Points.Length == 0)
        {
            return;
        }
        PathBuilder Path = PathBuilder5.Create(Points, false);
        DrawOrAppendPath(Path, true, false);
    }

    internal override void DrawPolylineTo(PointF[] Points)
    {
        if (Points.Length == 0)
        {
            return;
        }
        // The current origin becomes the first point, so the figure continues from where drawing
        // left off.
        PointF[] AllPoints = PrependOrigin(Points);
        if (GetSession().GetRenderContext().GetViewport().IsBuildingPath())
        {
            GetSession().GetRenderContext().GetViewport().AddLines(AllPoints);
            return;
        }
        DrawPolyline(AllPoints);
    }

    internal override void DrawBezier(PointF[] Points)
    {
        if (Points.Length == 0)
        {
            return;
        }
        PathBuilder Path = PathBuilder5.Create(Points);
        DrawOrAppendPath(Path, true, false);
    }

    internal override void DrawBezierTo(PointF[] Points)
    {
        if (Points.Length == 0)
        {
            return;
        }
        PointF[] AllPoints = PrependOrigin(Points);
        if (GetSession().GetRenderContext().GetViewport().IsBuildingPath())
        {
            GetSession().GetRenderContext().GetViewport().AddBeziers(AllPoints);
            return;
        }
        DrawBezier(AllPoints);
    }

    /// <summary>
    /// For example, origin (1,1) with [(2,2),(3,3)] gives [(1,1),(2,2),(3,3)].
    /// </summary>
    private PointF[] PrependOrigin(PointF[] Points)
    {
        PointF[] AllPoints = new PointF[Points.Length + 1];
        AllPoints[0] = GetSession().GetRenderContext().GetOrigin();
        Points.CopyTo(AllPoints, 1);
        return AllPoints;
    }

    internal override void DrawPolyPolyline(PointF[][] Polylines)
    {
        if (Polylines.Length == 0)
        {
            return;
        }
        PathBuilder Path = PathBuilder5.Create(Polylines, false);
        DrawOrAppendPath(Path, true, false);
    }

    internal override void DrawPolygon(PointF[] Points)
    {
        if (Points.Length == 0)
        {
            return;
        }
        // true closes the figure. The polyline variants pass false for open figures.
        PathBuilder Path = PathBuilder5.Create(Points, true);
        DrawOrAppendPath(Path, true, true);
    }

    internal override void DrawPolyPolygon(PointF[][] Polygons)
    {
        if (Polygons.Length == 0)
        {
            return;
        }
        PathBuilder Path = PathBuilder5.Create(Polygons, true);
        DrawOrAppendPath(Path, true, true);
    }

    internal override void DrawArc(RectangleF Bounds, PointF Start, PointF End)
    {
        if (Bounds.IsEmpty)
        {
            return;
        }
        PathBuilder Path = PathBuilder5.Create(Bounds, Start, End, GetSession().GetRenderContext().GetPageDirection());
        DrawOrAppendPath(Path, true, false);
    }

    internal override void DrawArcTo(RectangleF Bounds, PointF Start, PointF End)
    {
        if (Bounds.IsEmpty)
        {
            return;
        }
        DrawingContext2 Context = GetSession().GetRenderContext();
        // The arc is computed only to find its start point. Path mode adds a connecting line from
        // the origin to that point and then the arc figure. Direct mode emits the line and the arc
        // as two separate shapes.
        EllipseArcBuilder Arc = ArcCalculator.CalculateArcWithMode(Bounds, Start, End, Context.GetPageDirection());
        if (Context.GetViewport().IsBuildingPath())
        {
            PathFigure Figure = new PathFigure();
            Figure.AddArc(Arc);
            Context.GetViewport().AddLines(new PointF[] { Context.GetOrigin(), Arc.ComputeStartPoint() });
            Context.GetViewport().AddFigure(Figure);
            return;
        }
        DrawLineTo(Arc.ComputeStartPoint());
        DrawArc(Bounds, Start, End);
    }

    internal override void DrawEllipse(RectangleF Bounds)
    {
        // Only the ellipse normalises its bounds before the empty check.
        Bounds = FloatComparer.Normalize(Bounds);
        if (Bounds.IsEmpty)
        {
            return;
        }
        PathBuilder Path = PathBuilder5.Create(Bounds);
        DrawOrAppendPath(Path, true, true);
    }

    internal override void DrawChord(RectangleF Bounds, PointF Start, PointF End)
    {
        if (Bounds.IsEmpty)
        {
            return;
        }
        PathBuilder Path = PathBuilder5.Create(Bounds, Start, End);
        DrawOrAppendPath(Path, true, true);
    }

    internal override void DrawPie(RectangleF Bounds, PointF Start, PointF End)
    {
        if (Bounds.IsEmpty)
        {
            return;
        }
        PathBuilder Path = PathBuilder5.CreatePie(Bounds, Start, End);
        DrawOrAppendPath(Path, true, true);
    }

    internal override void DrawRoundRectangle(RectangleF Bounds, SizeF Corner)
    {
        if (Bounds.IsEmpty)
        {
            return;
        }
        PathBuilder Path = PathBuilder5.Create(Bounds, Corner);
        DrawOrAppendPath(Path, true, true);
    }

    internal override void DrawImage(RectangleF Source, RectangleF Destination, byte[] ImageData)
    {
        DrawImage(Source, Destination, new TransformMatrix(), ImageData);
    }

    internal override void DrawBlendedImage(RectangleF Source, RectangleF Destination, byte[] ImageData, BlendMode2 Mode)
    {
        // An axis is flipped when the source and destination sizes differ in sign. For example, a
        // source width of 10 and a destination width of -10 set FlipX.
        bool FlipX = Math.Sign(Source.Width) != Math.Sign(Destination.Width);
        bool FlipY = Math.Sign(Source.Height) != Math.Sign(Destination.Height);
        Source = NormalizeRectangle(Source);
        Destination = NormalizeRectangle(Destination);
        Size BitmapSize = GetBitmapSize(Destination);
        using (BitmapCanvas SourceImage = CreateSourceBitmap(ImageData, Source, BitmapSize, Mode, FlipX, FlipY))
        {
            // Nothing is drawn when the source cannot be built. That happens for an unsupported
            // mode or unreadable data.
            if (SourceImage == null)
            {
                return;
            }
            using (BitmapCanvas Background = CaptureBackground(Destination, BitmapSize))
            {
                if (Background == null)
                {
                    return;
                }
                // Combine writes its result into Background, which is then PNG-encoded and placed
                // at the destination.
                MaskCombiner.Combine(SourceImage, Background, Mode);
                byte[] Data;
                using (MemoryStream Stream = new MemoryStream())
                {
                    Background.Save(Stream, ImageKind.Png);
                    Data = Stream.ToArray();
                }
                DrawingShape Picture = new DrawingShape(Destination.Location, Destination.Size, Data);
                GetSession().Begin(Picture);
            }
        }
    }

    /// <summary>
    /// A negative size is made positive by moving the origin. For example, X = 10 with Width = -4
    /// becomes X = 6 with Width = 4.
    /// </summary>
    private static RectangleF NormalizeRectangle(RectangleF Bounds)
    {
        float X = Bounds.X;
        float Width = Bounds.Width;
        if (Width < 0F)
        {
            X += Width;
            Width = -Width;
        }
        float Y = Bounds.Y;
        float Height = Bounds.Height;
        if (Height < 0F)
        {
            Y += Height;
            Height = -Height;
        }
        return new RectangleF(X, Y, Width, Height);
    }

    private BitmapCanvas CaptureBackground(RectangleF Destination, Size BitmapSize)
    {
        // The overlay layer is created on first use and reused by later blended images.
        if (GetSession().GetOverlayLayer() == null)
        {
            GetSession().CreateOverlay();
        }
        return GetSession().GetOverlayLayer().CaptureRegion(Destination, BitmapSize);
    }

    private static BitmapCanvas CreateSourceBitmap(byte[] ImageData, RectangleF Source, Size BitmapSize, BlendMode2 Mode, bool FlipX, bool FlipY)
    {
        if (!IsSupportedBlendMode(Mode))
        {
            return null;
        }
        try
        {
            using (BitmapCanvas SourceImage = new BitmapCanvas(ImageData))
            {
                // The caller owns and disposes the returned bitmap. The decoded source is disposed
                // here.
                BitmapCanvas Target = new BitmapCanvas(BitmapSize.Width, BitmapSize.Height, 72F, 72F);
                SourceImage.DrawTo(Source, Target, new RectangleF(PointF.Empty, BitmapSize), FlipX, FlipY);
                return Target;
            }
        }
        catch (ImageLoadException)
        {
            return null;
        }
    }

    private static bool IsSupportedBlendMode(BlendMode2 Mode)
    {
        switch (Mode)
        {
            case BlendMode2.SourceErase:
            case BlendMode2.SourceInvert:
            case BlendMode2.SourceAnd:
            case BlendMode2.MergePaint:
            case BlendMode2.SourcePaint:
                return true;
            default:
                return false;
        }
    }

    private static Size GetBitmapSize(RectangleF Bounds)
    {
        Size BitmapSize = Size.Round(Bounds.Size);
        // While either side is over 2500, each side above 50 is halved. For example, 6000×100
        // becomes 3000×50, then 1500×50.
        while (BitmapSize.Width > 2500 || BitmapSize.Height > 2500)
        {
            int Width = BitmapSize.Width > 50 ? BitmapSize.Width / 2 : BitmapSize.Width;
            int Height = BitmapSize.Height > 50 ? BitmapSize.Height / 2 : BitmapSize.Height;
            BitmapSize = new Size(Width, Height);
        }
        return BitmapSize;
    }

    internal override void DrawImage(RectangleF Source, RectangleF Destination, TransformMatrix Transform, byte[] ImageData)
    {
        RasterMetrics Metrics = ImageDecoder.GetMetrics(ImageData);
        // The picture is placed using the image's own metrics. The outer node clips to Source and
        // maps the Source rectangle onto Destination.
        DrawingShape Picture = new DrawingShape(new PointF(Metrics.GetLeft(), Metrics.GetTop()), Metrics.GetSize(), ImageData);
        CloneableNode ImageNode = new CloneableNode();
        ImageNode.AddChild(Picture);
        // The transform is cloned so the caller's matrix is not shared with the node.
        ImageNode.SetFormat(Transform.Clone());
        CloneableNode ClipNode = new CloneableNode();
        ClipNode.AddChild(ImageNode);
        ClipNode.SetTarget(PathBuilder.FromRectangle(Source));
        ClipNode.SetFormat(TransformMatrix.FromRectangles(Source, Destination));
        GetSession().Begin(ClipNode);
    }

    private void DrawOrAppendPath(PathBuilder Path, bool UseStroke, bool UseFill)
    {
        if (GetSession().GetRenderContext().GetViewport().IsBuildingPath())
        {
            GetSession().GetRenderContext().GetViewport().AddPath(Path);
            return;
        }
        DrawPath(Path, UseStroke, UseFill);
    }

    private void DrawPath(PathBuilder Path, bool UseStroke, bool UseFill)
    {
        DrawPath(Path, UseStroke, UseFill, false);
    }

    /// <summary>
    /// UseActiveBrush swaps the fill for the active brush only when a fill is requested.
    /// </summary>
    private void DrawPath(PathBuilder Path, bool UseStroke, bool UseFill, bool UseActiveBrush)
    {
        DrawingContext2 Context = GetSession().GetRenderContext();
        Pen2 Stroke = UseStroke ? CreateStrokePen() : null;
        Brush2 Fill = UseFill ? Context.GetDrawingToolOutput() : null;
        if (UseActiveBrush)
        {
            if (Fill != null)
            {
                Fill = new TargetHolder(Context.GetActiveBrush());
            }
        }
        EmitShape(Path, Stroke, Fill);
    }

    private Pen2 CreateStrokePen()
    {
        DrawingContext2 Context = GetSession().GetRenderContext();
        // The raster operation decides the pen. Nop returns null, so nothing is stroked. Black and
        // White use fixed colours at the default width. Any operation that is not handled logs a
        // warning and uses the normal pen.
        switch (Context.GetRotation())
        {
            case BlendMode.Black:
                return new Pen2(ArgbColor3.Black, Context.GetPenFactory().GetDefaultWidth());
            case BlendMode.XorPen:
                // The pen is cloned so marking it for XOR does not change the context's pen. With
                // no pen, a transparent one is used.
                Pen2 Result = Context.GetOrCreatePen() != null ? Context.GetOrCreatePen().Clone() : new Pen2(ArgbColor3.Transparent);
                Result.Attachment(AttachmentHandle.Xor);
                GetOwner().GetLogger().Log(LogLevel3.Warning, LogCategory.Rendering, "'{0}' binary raster operation is partly supported.", RecordNameFormatter.GetName(Context.GetRotation()));
                GetOwner().SetHasWarnings(true);
                return Result;
            case BlendMode.Nop:
                return null;
            case BlendMode.White:
                return new Pen2(ArgbColor3.White, Context.GetPenFactory().GetDefaultWidth());
            case BlendMode.CopyPen:
                return Context.GetOrCreatePen();
            default:
                GetOwner().GetLogger().Log(LogLevel3.Warning, LogCategory.Rendering, "'{0}' binary raster operation is not supported.", RecordNameFormatter.GetName(Context.GetRotation()));
                GetOwner().SetHasWarnings(true);
                return Context.GetOrCreatePen();
        }
    }

    private void EmitShape(PathBuilder Path, Pen2 Stroke, Brush2 Fill)
    {
        // A shape with neither pen nor brush would draw nothing, so none is emitted.
        if (Stroke == null && Fill == null)
        {
            return;
        }
        AnnotationShape Shape = new AnnotationShape(Path);
        Shape.GetGeometry().FillMode(FillModeConverter.ToGdiFillMode(GetSession().GetRenderContext().GetFillMode()));
        Shape.SetStyle(Stroke);
        Shape.SetFill(Fill);
        GetSession().Begin(Shape);
    }

    internal override void AddShape(CloneableNode Shape)
    {
        GetSession().Begin(Shape);
    }

    internal CloneableNode GetCurrentPath()
    {
        return GetSession().GetRootLayer().GetCurrentNode();
    }

    internal override void StrokeCurrentPath()
    {
        // Needs a current path and a drawing-tool brush. The open figure is closed, and the path
        // is emitted with that brush and no pen.
        Brush2 Fill = GetSession().GetRenderContext().GetDrawingToolOutput();
        if (GetSession().GetRenderContext().GetViewport().CurrentPath() == null || Fill == null)
        {
            return;
        }
        GetSession().GetRenderContext().GetViewport().CloseFigure();
        EmitCurrentPath(null, Fill);
    }

    internal override void FillCurrentPath()
    {
        // Needs a current path and a non-null pen. The path is emitted with that pen only, and the
        // figure is left open.
        Pen2 Stroke = CreateStrokePen();
        if (GetSession().GetRenderContext().GetViewport().CurrentPath() == null || Stroke == null)
        {
            return;
        }
        EmitCurrentPath(Stroke, null);
    }

    internal override void StrokeAndFillCurrentPath()
    {
        // Returns only when neither pen nor brush exists. Otherwise the figure is closed and
        // emitted with both.
        Brush2 Fill = GetSession().GetRenderContext().GetDrawingToolOutput();
        Pen2 Stroke = CreateStrokePen();
        if (GetSession().GetRenderContext().GetViewport().CurrentPath() == null || Fill == null && Stroke == null)
        {
            return;
        }
        GetSession().GetRenderContext().GetViewport().CloseFigure();
        EmitCurrentPath(Stroke, Fill);
    }

    private void EmitCurrentPath(Pen2 Stroke, Brush2 Fill)
    {
        DrawingContext2 Context = GetSession().GetRenderContext();
        // The current path is moved into page space in place, and is then reset so the next path
        // starts empty.
        Context.GetViewport().CurrentPath().Transform(Context.GetPageTransform().Matrix().Clone());
        AnnotationShape Shape = new AnnotationShape(Context.GetViewport().CurrentPath());
        Shape.GetGeometry().FillMode(FillModeConverter.ToGdiFillMode(Context.GetFillMode()));
        Shape.SetStyle(Stroke);
        Shape.SetFill(Fill);
        GetSession().Begin(Shape);
        Context.GetViewport().ResetPath();
    }

    /// <summary>
    /// With no current path the clip is left unchanged. Otherwise the closed path, with the context
    /// fill mode, is combined into the clip and then cleared.
    /// </summary>
    internal override void ApplyState(ClipOperation Operation)
    {
        DrawingContext2 Context = GetSession().GetRenderContext();
        if (Context.GetViewport().CurrentPath() == null)
        {
            return;
        }
        Context.GetViewport().CloseFigure();
        Context.GetViewport().CurrentPath().FillMode(FillModeConverter.ToGdiFillMode(Context.GetFillMode()));
        Context.ClipToPath(Context.GetViewport().CurrentPath(), Operation);
        Context.GetViewport().ResetPath();
    }
}
