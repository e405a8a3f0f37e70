/*
 * Turns a stream of drawing records into shapes on a ShapeCanvas. CreateOutput builds the
 * NodeWalker and canvas, starts the session that was given this object as its record handler, and
 * returns the canvas result. HandleRecord sends each drawing record to a typed ProcessParameter
 * overload, lets state records pass without drawing, and logs unknown kinds. It then always hands
 * the record to the walker. Unsupported operations are logged, and some of those paths also set
 * the finished flag.
 */
using System.Drawing;

internal sealed class StamperShapeEnumerator : RecordRendererBase, IRecordHandler
{
    /// <summary>
    /// Null until CreateOutput runs. HandleRecord and every helper reach it through GetGlyphRun and
    /// GetObjects, so no record may be handled before then.
    /// </summary>
    private ShapeCanvas mCanvas;
    private readonly SessionPair mSession;
    private NodeWalker mWalker;
    private readonly RenderOptions mOptions;

    public StamperShapeEnumerator(RenderSource source, RenderOptions options, bool processAttachment)
        : base(source, processAttachment)
    {
        mOptions = options;
        // Built in the constructor with this object as the handler, while the walker and canvas
        // are only created later in CreateOutput.
        mSession = new SessionPair(source.GetReader(), this);
    }

    protected override GradientBrush CreateOutput()
    {
        // Both fields are assigned before mSession.Start because HandleRecord and its helpers
        // dereference mCanvas and mWalker.
        mWalker = new NodeWalker(GetSource());

        ShapeCanvas canvas = new ShapeCanvas(mWalker, mOptions);
        mCanvas = canvas;

        mSession.Start();

        return canvas.Finish();
    }

    bool IRecordHandler.HandleRecord()
    {
        MessageKind kind = GetRecord().GetKind();

        switch (kind)
        {
            //
            // state records - handled by the walker
            //
            case MessageKind.SaveDC:
            // State-only records draw nothing here; the walker call after the switch applies their
            // effect.
            case MessageKind.RealizePalette:
            case MessageKind.SetPalEntries:
            case MessageKind.CreatePalette:
            case MessageKind.SetBkMode:
            case MessageKind.SetMapMode:
            case MessageKind.SetRop2:
            case MessageKind.SetRelAbs:
            case MessageKind.SetPolyFillMode:
            case MessageKind.SetStretchBltMode:
            case MessageKind.SetTextCharExtra:
            case MessageKind.RestoreDC:
            case MessageKind.SelectClipRegion:
            case MessageKind.SelectObject:
            case MessageKind.SetTextAlign:
            case MessageKind.ResizePalette:
            case MessageKind.DibCreatePatternBrush:
            case MessageKind.SetLayout:
            case MessageKind.DeleteObject:
            case MessageKind.CreatePatternBrush:
            case MessageKind.SetBkColor:
            case MessageKind.SetTextColor:
            case MessageKind.SetTextJustification:
            case MessageKind.SetWindowOrg:
            case MessageKind.SetWindowExt:
            case MessageKind.SetViewportOrg:
            case MessageKind.SetViewportExt:
            case MessageKind.OffsetWindowOrg:
            case MessageKind.OffsetViewportOrg:
            case MessageKind.MoveTo:
            case MessageKind.OffsetClipRgn:
            case MessageKind.SetMapperFlags:
            case MessageKind.SelectPalette:
            case MessageKind.CreatePenIndirect:
            case MessageKind.CreateFontIndirect:
            case MessageKind.CreateBrushIndirect:
            case MessageKind.ScaleWindowExt:
            case MessageKind.ScaleViewportExt:
            case MessageKind.ExcludeClipRect:
            case MessageKind.IntersectClipRect:
            case MessageKind.AnimatePalette:
            case MessageKind.Escape:
            case MessageKind.CreateRegion:
            case MessageKind.SetDibToDev:
                break;

            // Region records look up a region object in the object table by the index the record
            // carries.
            case MessageKind.FillRegion:
                ProcessParameter((FillRegionRecord)GetRecord().GetBody());
                break;

            case MessageKind.InvertRegion:
                ProcessParameter((InvertRegionRecord)GetRecord().GetBody());
                break;

            case MessageKind.PaintRegion:
                ProcessParameter((PaintRegionRecord)GetRecord().GetBody());
                break;

            case MessageKind.LineTo:
                ProcessParameter((LineToRecord)GetRecord().GetBody());
                break;

            case MessageKind.Polygon:
            case MessageKind.Polyline:
            case MessageKind.Ellipse:
            case MessageKind.Rectangle:
            case MessageKind.PolyPolygon:
            case MessageKind.RoundRect:
            case MessageKind.Arc:
            case MessageKind.Pie:
            case MessageKind.Chord:
                ProcessParameter((ProviderBase)GetRecord().GetBody());
                break;

            case MessageKind.TextOut:
                ProcessParameter((TextOutRecord)GetRecord().GetBody());
                break;

            case MessageKind.ExtTextOut:
                ProcessParameter((ExtTextOutRecord)GetRecord().GetBody());
                break;

            case MessageKind.SetPixel:
                ProcessParameter((SetPixelRecord)GetRecord().GetBody());
                break;

            case MessageKind.FrameRegion:
                ProcessParameter((FrameRegionRecord)GetRecord().GetBody());
                break;

            case MessageKind.PatBlt:
                ProcessParameter((PatBltRecord)GetRecord().GetBody());
                break;

            case MessageKind.DibBitBlt:
            case MessageKind.DibStretchBlt:
            case MessageKind.StretchDib:
                ProcessParameter((SecretSource)GetRecord().GetBody());
                break;

            // Flood fills draw nothing; the MessageKind overload only writes a warning naming the
            // kind.
            case MessageKind.FloodFill:
            case MessageKind.ExtFloodFill:
                ProcessParameter(GetRecord().GetKind());
                break;

            default:
                // Unknown kinds are logged as their integer value and still reach the walker
                // below.
                LogUnhandled(GetRecord().GetKind());
                break;
        }

        // Runs after drawing for every record, so a drawing record is rendered with the state left
        // by earlier records. Only afterwards are its own state changes applied.
        mWalker.Walk(GetRecord());

        // A canvas that reports itself complete ends processing through the same finished flag
        // used by the unsupported-operation paths.
        if (mCanvas.IsComplete())
        {
            SetFinished(true);
        }

        // False only when IsDone and IsFailed both hold; in every other case the handler asks to
        // continue.
        return !IsDone() || !IsFailed();
    }

    private void ProcessParameter(MessageKind kind)
    {
        string description = ValueDescriptions.DescribeMessage(kind);
        GetLog().Write(LogLevel2.Warning, LogCategory.Rendering, StringTable.Get(1247098430), description);
    }

    private void LogUnhandled(MessageKind kind)
    {
        GetLog().Write(LogLevel2.Warning, LogCategory.Rendering, StringTable.Get(1247098385), (int)kind);
    }

    #region Process parameter

    /// <summary>
    /// Shared path for polygon, polyline, ellipse, rectangle, round-rect, arc, pie and chord
    /// bodies. It returns without drawing when IsEnabled is true. Otherwise it picks one of three
    /// draws, and only the last one passes the record payload.
    /// </summary>
    private void ProcessParameter(ProviderBase parameter)
    {
        if (parameter.IsEnabled())
        {
            return;
        }

        // A framed rotation value draws the shape directly, without the payload and without
        // checking options.
        if (ShapeDrawing.IsFramedKind(GetGlyphRun().GetRotation()))
        {
            mCanvas.Draw(parameter.CreateContext(), parameter.IsValid(), parameter.IsReady());
            return;
        }

        if (!mOptions.IsSupported(GetGlyphRun().GetRotation()))
        {
            // The unsupported value is logged, but the shape is still drawn, only without the
            // payload.
            ProcessParameter(GetGlyphRun().GetRotation());
            mCanvas.Draw(parameter.CreateContext(), parameter.IsValid(), parameter.IsReady());
            return;
        }

        mCanvas.Draw(parameter.CreateContext(), parameter.IsValid(), parameter.IsReady(), GetRecord().GetPayload());
    }

    private void ProcessParameter(LineToRecord parameter)
    {
        // The segment runs from the origin held in the current glyph run state to the record's
        // point.
        mCanvas.Draw(PathGroup.Create(GetGlyphRun().GetOrigin(), parameter.GetPoint()), true, false);
    }

    private void ProcessParameter(FillRegionRecord parameter)
    {
        // The cast assumes the table entry at this index is a ClipRegion; another type throws
        // InvalidCastException.
        ClipRegion region = (ClipRegion)GetObjects().Get(parameter.GetRegionIndex());
        // Fill only: null stroke, with the brush taken from the glyph run at the record's brush
        // index.
        mCanvas.Draw(region, null, GetGlyphRun().GetGlyphAt(parameter.GetBrushIndex()));
    }

    private void ProcessParameter(FrameRegionRecord parameter)
    {
        // The frame width is cast to float, and the stroke brush comes from the glyph run at the
        // record's brush index.
        StrokeStyle stroke = new StrokeStyle(GetGlyphRun().GetGlyphAt(parameter.GetBrushIndex()), (float)parameter.GetWidth());
        ClipRegion region = (ClipRegion)GetObjects().Get(parameter.GetRegionIndex());
        mCanvas.Draw(region, stroke, null);
    }

    private void ProcessParameter(InvertRegionRecord parameter)
    {
        ClipRegion region = (ClipRegion)GetObjects().Get(parameter.GetRegionIndex());
        // Inversion is drawn as a black outline with no fill.
        mCanvas.Draw(region, new StrokeStyle(ColorValue.Black), null);
    }

    private void ProcessParameter(PaintRegionRecord parameter)
    {
        ClipRegion region = (ClipRegion)GetObjects().Get(parameter.GetRegionIndex());
        // Unlike FillRegion, the fill comes from the current glyph run fill, not from a brush
        // index in the record.
        mCanvas.Draw(region, null, GetGlyphRun().GetFill());
    }

    private void ProcessParameter(TextOutRecord parameter)
    {
        // Plain text gets no clip and no spacing. The layout uses the glyph run mapping, the font
        // resolved through it, the index as a float, the source scale and the font settings.
        ProcessParameter(parameter.GetOrigin(), parameter.BuildLayout(GetGlyphRun().Mapping, GetGlyphRun().GetFontInfo().Resolve(GetGlyphRun().Mapping), (float)GetGlyphRun().GetIndex(), GetSource().GetScale(), GetSource().GetSettings().GetFontSettings()), null, false);
    }

    private void ProcessParameter(ExtTextOutRecord parameter)
    {
        if (parameter.IsOpaque())
        {
            // The background is filled first so the text figure drawn later sits on top of it.
            mCanvas.FillBackground(parameter.GetRectangle());
        }

        PathGroup clip = null;
        if (parameter.IsClipped())
        {
            // The same rectangle becomes the clip path only when the record asks for clipping;
            // otherwise clip stays null.
            clip = PathGroup.Create(parameter.GetRectangle());
        }

        // hasSpacing is true whenever the record carries a spacing value.
        ProcessParameter(parameter.GetOrigin(), parameter.BuildLayout(GetGlyphRun().Mapping, GetGlyphRun().GetFontInfo().Resolve(GetGlyphRun().Mapping), (float)GetGlyphRun().GetIndex(), GetSource().GetScale(), GetSource().GetSettings().GetFontSettings()), clip, parameter.GetSpacing() != null);
    }

    private void ProcessParameter(PointF origin, TextLayout layout, PathGroup clip, bool hasSpacing)
    {
        // A layout whose bounds are zero width produces no figure and is skipped.
        if (MathUtil.IsZero(layout.GetBounds().GetWidth()))
        {
            return;
        }

        PointF position = origin;
        if (GetGlyphRun().IsVisible())
        {
            // When the glyph run is visible, its state origin replaces the origin stored in the
            // record.
            position = GetGlyphRun().GetOrigin();
        }

        // The figure is built from the canvas text state, so text state set by earlier records
        // shapes the result.
        TextFigure figure = TextFigure.Create(mCanvas.GetState().GetTextState(), layout, position, hasSpacing, clip);
        mCanvas.Draw(figure.GetFigure(), figure.GetBrush());
    }

    private void ProcessParameter(SetPixelRecord parameter)
    {
        mCanvas.Draw(parameter.GetPoint(), parameter.GetColor());
    }

    private void ProcessParameter(SecretSource parameter)
    {
        // Bitmap records take one of three routes by raster operation: a filled shape, a logged
        // stroked fallback, or the full bitmap with the payload.
        if (ShapeDrawing.IsDrawableKind(parameter.GetRasterOperation()))
        {
            // Bitmap data is produced using the glyph run's back color and color.
            ShapeDrawing.DrawFilled(parameter, mCanvas, parameter.GetBitmapData(GetGlyphRun().GetBackColor(), GetGlyphRun().GetColor()));
            return;
        }

        if (!mOptions.IsSupported(parameter.GetRasterOperation(), parameter.GetSourceFormat()))
        {
            ProcessParameter(parameter.GetRasterOperation());
            ShapeDrawing.DrawStroked(parameter, mCanvas, parameter.GetBitmapData(GetGlyphRun().GetBackColor(), GetGlyphRun().GetColor()));
            return;
        }

        // Supported operations draw the combined bitmap with both colors and the record payload.
        mCanvas.Draw(new CombinedSecret(parameter, GetGlyphRun().GetBackColor(), GetGlyphRun().GetColor()), GetRecord().GetPayload());
    }

    private void ProcessParameter(FlagSet operation)
    {
        // Also sets the finished flag, so one unsupported operation ends processing.
        GetLog().Write(LogLevel2.Warning, LogCategory.Rendering, StringTable.Get(1247098338), ValueDescriptions.DescribeFlags(operation));
        SetFinished(true);
    }

    private void ProcessParameter(FontInfo2 mode)
    {
        // As with the FlagSet overload, this logs a warning and sets the finished flag.
        GetLog().Write(LogLevel2.Warning, LogCategory.Rendering, StringTable.Get(1247097885), ValueDescriptions.DescribeVersion(mode));
        SetFinished(true);
    }

    private void ProcessParameter(PatBltRecord parameter)
    {
        FlagSet operation = parameter.GetRasterOperation();
        // DstCopy draws nothing. PatCopy and every other operation both lead to a rectangle draw.
        if (operation != FlagSet.DstCopy)
        {
            if (operation == FlagSet.PatCopy)
            {
                mCanvas.Draw(parameter.GetRectangle());
                return;
            }

            mCanvas.Draw(parameter.GetRectangle());
        }
    }

    /// <summary>
    /// Reads through the canvas state, so it works only after CreateOutput has assigned mCanvas.
    /// </summary>
    private IGlyphRun GetGlyphRun()
    {
        return mCanvas.GetState().GetGlyphRun();
    }

    private ObjectTable GetObjects()
    {
        return mCanvas.GetState().GetObjects();
    }

    private RecordHeader5 GetRecord()
    {
        // The current record is whatever the session's transport holds when the handler is called.
        return mSession.GetTransport();
    }

    #endregion

}
