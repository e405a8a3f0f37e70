/// <summary>
/// Translates a stream of drawing records into shapes: DispatchCommand picks a handler by command
/// code, the handler reads the record plus current state from the layout context and calls the
/// shared ShapeBuilder, and afterwards every command is handed to the ResourceCache, which the
/// builder also uses. State-setting codes have empty cases, so they do nothing here beyond that
/// tracking. Unsupported records, unsupported image blends and builder fallbacks raise pendingDraw,
/// which this class never clears and exposes through HasPendingDraw. Flush and TakeResult forward
/// to the builder.
/// </summary>
internal sealed class RenderCommandDispatcher {
    private bool pendingDraw;

    private readonly ShapeBuilder builder;

    private readonly ResourceCache resourceCache;

    /// <summary>
    /// The cache is created first because the builder is constructed around it, so both work from
    /// the same resource state.
    /// </summary>
    public RenderCommandDispatcher(RenderOptions options, IPainter2 painter) {
        resourceCache = new ResourceCache(options);
        builder = new ShapeBuilder(resourceCache, painter);
    }

    public GroupShape4 TakeResult() {
        return builder.PopGroup();
    }

    public void Flush() {
        builder.Finish();
    }

    public void DispatchCommand(DrawCommand command) {
        CommandCode code = command.GetCode();
        switch (code) {
        // Block-transfer images carry their record index through to the drawn shape.
        case CommandCode.BitBlt:
        case CommandCode.StretchBlt:
        case CommandCode.StretchDIBits: {
            DrawImage((ImageCommand)command.GetRecord(), command.GetRecordIndex());

            break; }
        // Alpha blends go straight to the builder with destination, source, blend function and
        // pixels, skipping the checks DrawImage makes.
        case CommandCode.AlphaBlend: {
            ClipCommand clip = (ClipCommand)command.GetRecord();
            builder.DrawImageInBounds(clip.GetDestination(), clip.GetSource(), clip.GetBlendFunction(), clip.GetImageData());

            break; }
        // Open point paths, handled by DrawPointPath, which strokes but does not fill.
        case CommandCode.PolyBezier:
        case CommandCode.Polyline:
        case CommandCode.PolyBezierTo:
        case CommandCode.PolylineTo:
        case CommandCode.AngleArc:
        case CommandCode.LineTo:
        case CommandCode.PolyBezier16:
        case CommandCode.Polyline16:
        case CommandCode.PolyBezierTo16:
        case CommandCode.PolylineTo16: {
            DrawPointPath((PointPathBase)command.GetRecord());

            break; }
        // Arcs take the context's current arc direction before the path is built, so the record
        // follows the direction set earlier in the stream.
        case CommandCode.Arc:
        case CommandCode.ArcTo: {
            TextCommand arc = (TextCommand)command.GetRecord();
            arc.SetArcDirection(GetContext().GetArcDirection());
            DrawPointPath(arc);

            break; }
        // Closed shapes whose stroke and fill choice comes from the record itself.
        case CommandCode.Polygon:
        case CommandCode.PolyPolyline:
        case CommandCode.PolyPolygon:
        case CommandCode.Ellipse:
        case CommandCode.Rectangle:
        case CommandCode.RoundRect:
        case CommandCode.Chord:
        case CommandCode.Pie:
        case CommandCode.Polygon16:
        case CommandCode.PolyPolyline16:
        case CommandCode.PolyPolygon16: {
            DrawShapeCommand((ShapeCommand)command.GetRecord());

            break; }
        case CommandCode.FrameRgn: {
            DrawFrame((HeaderRecord)command.GetRecord());

            break; }
        case CommandCode.PaintRgn: {
            PaintRegion((OutlineCommand)command.GetRecord());

            break; }
        case CommandCode.FillRgn: {
            FillRegion((TextRunCommand)command.GetRecord());

            break; }
        case CommandCode.InvertRgn: {
            InvertRegion((FillCommand)command.GetRecord());

            break; }
        // These three path cases read no record data; each only calls a builder method.
        case CommandCode.FillPath: {
            builder.ApplyStroke();

            break; }
        case CommandCode.StrokeAndFillPath: {
            builder.ApplyFillAndStroke();

            break; }
        case CommandCode.StrokePath: {
            builder.ApplyStrokeOnly();

            break; }
        case CommandCode.PolyDraw:
        case CommandCode.PolyDraw16: {
            DrawTile((TileCommand)command.GetRecord());

            break; }
        case CommandCode.SetPixelV: {
            DrawPoint((PointCommand)command.GetRecord());

            break; }
        case CommandCode.GradientFill: {
            DrawMarker((MarkerCommand)command.GetRecord());

            break; }
        case CommandCode.ExtTextOutA:
        case CommandCode.ExtTextOutW:
        case CommandCode.SmallTextOut: {
            DrawTextRecord((RecordReaderBase)command.GetRecord());

            break; }
        case CommandCode.PolyTextOutA:
        case CommandCode.PolyTextOutW: {
            DrawRepeatedText((RepeatCommand)command.GetRecord());

            break; }
        // Known but unsupported records are logged by name and mark the output as incomplete;
        // nothing is drawn.
        case CommandCode.ExtFloodFill:
        case CommandCode.MaskBlt:
        case CommandCode.PlgBlt:
        case CommandCode.SetDIBitsToDevice:
        case CommandCode.TransparentBlt: {
            ReportUnsupportedCommand(command.GetCode());
            SetPendingDraw(true);

            break; }
        // State-setting codes have empty cases so they do not fall to the default and get reported
        // as unknown; they still reach the tracking call below.
        case CommandCode.SetWindowExtEx:
            break;
        case CommandCode.SetWindowOrgEx:
            break;
        case CommandCode.SetViewportExtEx:
            break;
        case CommandCode.SetViewportOrgEx:
            break;
        case CommandCode.SetBrushOrgEx:
            break;
        case CommandCode.SetMapMode:
            break;
        case CommandCode.SetBkMode:
            break;
        case CommandCode.SetPolyFillMode:
            break;
        case CommandCode.SetRop2:
            break;
        case CommandCode.SetStretchBltMode:
            break;
        case CommandCode.SetTextAlign:
            break;
        case CommandCode.SetTextColor:
            break;
        case CommandCode.SetBkColor:
            break;
        case CommandCode.OffsetClipRgn:
            break;
        case CommandCode.MoveToEx:
            break;
        case CommandCode.SetMetaRgn:
            break;
        case CommandCode.ExcludeClipRect:
            break;
        case CommandCode.IntersectClipRect:
            break;
        case CommandCode.ScaleViewportExtEx:
            break;
        case CommandCode.ScaleWindowExtEx:
            break;
        case CommandCode.SaveDC:
            break;
        case CommandCode.RestoreDC:
            break;
        case CommandCode.SetWorldTransform:
            break;
        case CommandCode.ModifyWorldTransform:
            break;
        case CommandCode.SelectObject:
            break;
        case CommandCode.CreatePen:
            break;
        case CommandCode.CreateBrushIndirect:
            break;
        case CommandCode.DeleteObject:
            break;
        case CommandCode.SelectPalette:
            break;
        case CommandCode.CreatePalette:
            break;
        case CommandCode.SetPaletteEntries:
            break;
        case CommandCode.ResizePalette:
            break;
        case CommandCode.RealizePalette:
            break;
        case CommandCode.SetArcDirection:
            break;
        case CommandCode.SetMiterLimit:
            break;
        case CommandCode.BeginPath:
            break;
        case CommandCode.EndPath:
            break;
        case CommandCode.CloseFigure:
            break;
        case CommandCode.FlattenPath:
            break;
        case CommandCode.WidenPath:
            break;
        case CommandCode.SelectClipPath:
            break;
        case CommandCode.AbortPath:
            break;
        case CommandCode.GdiComment:
            break;
        case CommandCode.ExtSelectClipRgn:
            break;
        case CommandCode.ExtCreateFontIndirectW:
            break;
        case CommandCode.CreateMonoBrush:
            break;
        case CommandCode.CreateDibPatternBrushPt:
            break;
        case CommandCode.ExtCreatePen:
            break;
        case CommandCode.SetIcmMode:
            break;
        case CommandCode.CreateColorSpace:
            break;
        case CommandCode.SetColorSpace:
            break;
        case CommandCode.PixelFormat:
            break;
        case CommandCode.ForceUfiMapping:
            break;
        case CommandCode.SetLayout:
            break;
        case CommandCode.SetTextJustification:
            break;
        case CommandCode.ColorMatchToTargetW:
            break;
        case CommandCode.CreateColorSpaceW:
            break;
        // Codes with no case are logged by number but, unlike the unsupported ones, do not set
        // pendingDraw by themselves.
        default: {
            ReportUnknownCommand(command.GetCode());

            break; }
        }

        // Checked after every code, so a fallback raised inside any handler marks the output as
        // pending.
        if (builder.HasFallback()) {
            SetPendingDraw(true);
        }

        // Runs after the handler for every command, including ignored and unknown ones.
        resourceCache.Track(command);
    }

    /// <summary>
    /// Logs the readable command name as a Metafile warning.
    /// </summary>
    private void ReportUnsupportedCommand(CommandCode code) {
        string name = CommandNames.GetName(code);
        builder.GetLogger().GetWarningCallback().Warn(LogLevel.Warning, DiagnosticCode.Metafile, "The {0} exception has been thrown and resulted in incomplete layout.", name);
    }

    /// <summary>
    /// Unknown codes have no name, so the numeric value is logged instead.
    /// </summary>
    private void ReportUnknownCommand(CommandCode code) {
        builder.GetLogger().GetWarningCallback().Warn(LogLevel.Warning, DiagnosticCode.Metafile, "The exception type {0} is unknown and resulted in incomplete layout.", (int)code);
    }

    /// <summary>
    /// Tries three routes in order: records whose blend mode needs no source bitmap are drawn
    /// without one; if the painter rejects the mode, a warning is logged and a fallback drawing is
    /// used; otherwise the bitmap becomes a shape tagged with its record index.
    /// </summary>
    private void DrawImage(ImageCommand image, int index) {
        if (ImageDrawHelper.RequiresNoSource(image.Region())) {
            ImageDrawHelper.DrawWithoutSource((ILayoutBounds)image, builder, image.GetRasterOperation());

            return;
        }

        if (!builder.GetRenderContext().GetPainter().Toggle(image.Region(), image.IsEmpty())) {
            ReportUnsupportedBlend(image.Region());
            ImageDrawHelper.DrawFallback(image, builder, image.GetRasterOperation());

            return;
        }

        builder.DrawShape(new BitmapRegion(image), index);
    }

    /// <summary>
    /// Unlike the command reports, this one also marks the output as pending.
    /// </summary>
    private void ReportUnsupportedBlend(BlendMode mode) {
        builder.GetLogger().GetWarningCallback().Warn(LogLevel.Warning, DiagnosticCode.Metafile, "The {0} exception was thrown. Its effect has been omitted.", CommandNames.GetName(mode));
        SetPendingDraw(true);
    }

    /// <summary>
    /// Fill only, with the brush the record selects by index; no outline.
    /// </summary>
    private void FillRegion(TextRunCommand fill) {
        builder.DrawPath(fill.GetRegion(), null, GetContext().GetBrush(fill.GetBrushIndex()));
    }

    /// <summary>
    /// Outline only: the brush index comes from the record's count field and the stroke width from
    /// its size.
    /// </summary>
    private void DrawFrame(HeaderRecord frame) {
        StrokeStyle stroke = new StrokeStyle(GetContext().GetBrush(frame.GetCount()), (float)frame.GetSize());
        builder.DrawPath(frame.GetHeader(), stroke, null);
    }

    /// <summary>
    /// Drawn as a black outline with no fill.
    /// </summary>
    private void InvertRegion(FillCommand invert) {
        builder.DrawPath(invert.GetRegion(), new StrokeStyle(ColorValue.Black), null);
    }

    /// <summary>
    /// Filled with the context's currently selected brush, with no outline.
    /// </summary>
    private void PaintRegion(OutlineCommand paint) {
        builder.DrawPath(paint.GetRegion(), null, GetContext().GetCurrentBrush());
    }

    /// <summary>
    /// Nothing is drawn when the font height is zero, the clip region is empty or the text is
    /// empty. Otherwise the run is shaped with the context's colour, font and alignment, placed at
    /// the current position when the context updates it or else at the record's reference point,
    /// and added as a group.
    /// </summary>
    private void DrawText(Glyph2 mode, float scaleX, float scaleY, RecordCodec text) {
        if (MathUtil.IsZero(GetContext().Font.GetHeight()) || GetContext().GetClipRegion().IsEmpty() || text.IsEmpty()) {
            return;
        }

        Brush4 clip = ApplyTextOptions(text.GetOptions(), text.GetRectangle());
        ShapedRun run = text.Shape(GetContext().GetTextColor(), GetContext().Font, GetContext().GetTextAlign(), builder.GetLogger().GetFontSettings(), builder.GetLogger().GetLayoutOptions().GetCulture());
        System.Drawing.PointF origin = GetContext().UpdatesCurrentPosition() ? GetContext().GetCurrentPosition() : text.GetReference();
        TextPortionLayout layout = new TextPortionLayout(GetContext(), run, origin, mode, scaleX, scaleY, text.GetSpacing() != null, clip);
        builder.AddGroupPath(layout.BuildResult(), layout.GetCorners());
    }

    /// <summary>
    /// Opaque draws the background rectangle now, before the text is added, so it sits beneath it;
    /// Clipped returns a rectangle clip for the text. The flags are independent, and with neither
    /// set the clip is null.
    /// </summary>
    private Brush4 ApplyTextOptions(ClipMode options, System.Drawing.RectangleF rectangle) {
        if ((options & ClipMode.Opaque) != 0) {
            builder.DrawFilledRectangle(rectangle);
        }

        Brush4 clip = null;
        if ((options & ClipMode.Clipped) != 0) {
            clip = Brush4.CreateRectangle(rectangle);
        }

        return clip;
    }

    private void DrawTextRecord(RecordReaderBase record) {
        DrawText(record.GetGraphicsMode(), record.GetScaleX(), record.GetScaleY(), record.GetText());
    }

    /// <summary>
    /// Every string in the record shares its graphics mode and scale factors.
    /// </summary>
    private void DrawRepeatedText(RepeatCommand repeat) {
        foreach (RecordCodec text in repeat.GetTexts()) {
            DrawText(repeat.GetGraphicsMode(), repeat.GetScaleX(), repeat.GetScaleY(), text);
        }
    }

    private void DrawPoint(PointCommand point) {
        builder.DrawPointMarker(point.GetPoint(), point.GetColor());
    }

    /// <summary>
    /// Skipped when the clip region or the record is empty; figures start from the current position
    /// and are stroked, not filled.
    /// </summary>
    private void DrawTile(TileCommand tile) {
        if (GetContext().GetClipRegion().IsEmpty() || tile.IsEmpty()) {
            return;
        }

        foreach (PathFigure figure in tile.GetFigures(GetContext().GetCurrentPosition())) {
            builder.DrawSegment(figure, true, false);
        }
    }

    /// <summary>
    /// Skipped when the clip region is empty or when the record reports IsClosed; the path starts
    /// from the current position and is only stroked.
    /// </summary>
    private void DrawPointPath(PointPathBase path) {
        if (GetContext().GetClipRegion().IsEmpty() || path.IsClosed()) {
            return;
        }

        builder.DrawGeometry(path.GetPath(GetContext().GetCurrentPosition()), true, false);
    }

    /// <summary>
    /// Empty clip regions and empty shapes draw nothing.
    /// </summary>
    private void DrawShapeCommand(ShapeCommand shape) {
        if (GetContext().GetClipRegion().IsEmpty()) {
            return;
        }

        if (shape.IsEmpty()) {
            return;
        }

        builder.DrawGeometry(shape.GetGeometry(), shape.ShouldStroke(), shape.ShouldFill());
    }

    /// <summary>
    /// Gradient fills add the record's prebuilt shape as a group.
    /// </summary>
    private void DrawMarker(MarkerCommand marker) {
        builder.AddGroup(marker.GetShape());
    }

    public bool HasPendingDraw() {
        return pendingDraw;
    }

    private void SetPendingDraw(bool value) {
        pendingDraw = value;
    }

    /// <summary>
    /// Read from the builder on each call rather than cached, so handlers see the context as it
    /// stands at that moment.
    /// </summary>
    private LayoutContext6 GetContext() {
        return builder.GetRenderContext().GetLayoutContext();
    }
}
