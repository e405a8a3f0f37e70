/*
 * Walks a stream of drawing records and turns each one into shapes, then returns the last shape
 * group the drawer holds. BuildResult creates a fresh emitter and drawer, then runs the parser,
 * which is given this object as its IEnabled handler. ProcessNext switches on the current node's
 * opcode: it sends drawing records to a Draw overload, lets state and object records through with
 * no drawing, and logs records it cannot handle. Every node is then passed to the emitter. The
 * measurer, indexed source and render context are all reached through the drawer, so the drawer
 * must exist before parsing starts.
 */
using System.Drawing;

internal sealed class RecordRenderer : FieldReaderBase, IEnabled
{
    /// <summary>
    /// Created in BuildResult, not in the constructor, so the Draw helpers, GetMeasurer and
    /// GetIndexedSource only work while Parse is running.
    /// </summary>
    private ShapeDrawer drawer;
    private readonly OpcodeParser parser;
    private NodeEmitter emitter;
    private readonly IDocumentWriter writer;

    public RecordRenderer(LayoutContext4 d, IDocumentWriter e, bool x) : base(d, x)
    {
        writer = e;
        // CurrentNode reads back the node this parser is currently on, so each Draw call works on
        // the record the parser has just reached.
        parser = new OpcodeParser(d.Document(), this);
    }

    protected override ShapeGroup BuildResult()
    {
        // Order matters here: the emitter must exist before the drawer that wraps it, and both
        // must exist before Parse, because ProcessNext uses them for every record.
        emitter = new NodeEmitter(GetLayoutContext());
        ShapeDrawer d = new ShapeDrawer(emitter, writer);
        drawer = d;
        parser.Parse();
        // The result is whatever shape the drawer holds last once parsing has finished.
        return d.TakeLastShape();
    }

    bool IEnabled.ProcessNext()
    {
        // Records in this first group produce no drawing here, but they still reach the emitter
        // after the switch.
        switch (CurrentNode().GetOpcode())
        {
            case LanguageCode.SaveDC:
            case LanguageCode.RealizePalette:
            case LanguageCode.SetPalEntries:
            case LanguageCode.CreatePalette:
            case LanguageCode.SetBkMode:
            case LanguageCode.SetMapMode:
            case LanguageCode.SetRop2:
            case LanguageCode.SetRelAbs:
            case LanguageCode.SetPolyFillMode:
            case LanguageCode.SetStretchBltMode:
            case LanguageCode.SetTextCharExtra:
            case LanguageCode.RestoreDC:
            case LanguageCode.SelectClipRegion:
            case LanguageCode.SelectObject:
            case LanguageCode.SetTextAlign:
            case LanguageCode.ResizePalette:
            case LanguageCode.DibCreatePatternBrush:
            case LanguageCode.SetLayout:
            case LanguageCode.DeleteObject:
            case LanguageCode.CreatePatternBrush:
            case LanguageCode.SetBkColor:
            case LanguageCode.SetTextColor:
            case LanguageCode.SetTextJustification:
            case LanguageCode.SetWindowOrg:
            case LanguageCode.SetWindowExt:
            case LanguageCode.SetViewportOrg:
            case LanguageCode.SetViewportExt:
            case LanguageCode.OffsetWindowOrg:
            case LanguageCode.OffsetViewportOrg:
            case LanguageCode.MoveTo:
            case LanguageCode.OffsetClipRgn:
            case LanguageCode.SetMapperFlags:
            case LanguageCode.SelectPalette:
            case LanguageCode.CreatePenIndirect:
            case LanguageCode.CreateFontIndirect:
            case LanguageCode.CreateBrushIndirect:
            case LanguageCode.ScaleWindowExt:
            case LanguageCode.ScaleViewportExt:
            case LanguageCode.ExcludeClipRect:
            case LanguageCode.IntersectClipRect:
            case LanguageCode.AnimatePalette:
            case LanguageCode.Escape:
            case LanguageCode.CreateRegion:
            case LanguageCode.SetDibToDev:
                {
                    break;
                }
            case LanguageCode.TextOut:
                {
                    Draw((BinaryPayloadRecord)(object)CurrentNode().GetRecord());
                    break;
                }
            case LanguageCode.ExtTextOut:
                {
                    Draw((TextRunRecord)(object)CurrentNode().GetRecord());
                    break;
                }
            case LanguageCode.SetPixel:
                {
                    Draw((ShapePointPair)(object)CurrentNode().GetRecord());
                    break;
                }
            case LanguageCode.FrameRegion:
                {
                    Draw((GridCellRecord)(object)CurrentNode().GetRecord());
                    break;
                }
            case LanguageCode.PatBlt:
                {
                    Draw((PatBltRecord)(object)CurrentNode().GetRecord());
                    break;
                }
            case LanguageCode.FillRegion:
                {
                    Draw((DimensionRecord)(object)CurrentNode().GetRecord());
                    break;
                }
            case LanguageCode.InvertRegion:
                {
                    Draw((ShortFieldRecord)(object)CurrentNode().GetRecord());
                    break;
                }
            case LanguageCode.PaintRegion:
                {
                    Draw((PaintRegionRecord)(object)CurrentNode().GetRecord());
                    break;
                }
            case LanguageCode.LineTo:
                {
                    Draw((LineToRecord)(object)CurrentNode().GetRecord());
                    break;
                }
            case LanguageCode.DibBitBlt:
            case LanguageCode.DibStretchBlt:
            case LanguageCode.StretchDib:
                {
                    Draw((RecordReader3)(object)CurrentNode().GetRecord());
                    break;
                }
            // Flood fills are logged by opcode name and unknown opcodes by numeric value; neither
            // of these paths sets the failed flag.
            case LanguageCode.FloodFill:
            case LanguageCode.ExtFloodFill:
                {
                    ReportUnsupported(CurrentNode().GetOpcode());
                    break;
                }
            case LanguageCode.Polygon:
            case LanguageCode.Polyline:
            case LanguageCode.Ellipse:
            case LanguageCode.Rectangle:
            case LanguageCode.PolyPolygon:
            case LanguageCode.RoundRect:
            case LanguageCode.Arc:
            case LanguageCode.Pie:
            case LanguageCode.Chord:
                {
                    Draw((ResolvableBase)(object)CurrentNode().GetRecord());
                    break;
                }
            default:
                {
                    ReportUnknown(CurrentNode().GetOpcode());
                    break;
                }
        }
        emitter.EmitNode(CurrentNode());
        // A drawer error marks the whole render failed; the unsupported-option reporters below can
        // also set this flag.
        if (drawer.IsErrored())
        {
            SetFailed(true);
        }
        // Returns false only when a failure has been recorded and StopOnFailure is true. Otherwise
        // it returns true, even after failures.
        return !HasFailed() || !StopOnFailure();
    }

    private void ReportUnsupported(LanguageCode d)
    {
        string e = EnumLabels.GetLanguageName(d);
        GetLog().Write(LogLevel.Warning, LogCategory.Rendering, StringTable2.Lookup(-2076961510), e);
    }

    private void ReportUnknown(LanguageCode d)
    {
        GetLog().Write(LogLevel.Warning, LogCategory.Rendering, StringTable2.Lookup(-2076961475), (int)d);
    }

    /// <summary>
    /// A record already marked set is skipped. On a special canvas kind, or when the writer rejects
    /// the canvas options, the geometry is added with no layer. Only when ConfigureOptions succeeds
    /// is it added to the layer keyed by the current node index.
    /// </summary>
    private void Draw(ResolvableBase d)
    {
        if (d.IsSet())
        {
            return;
        }

        if (DrawCommandDispatcher.IsSpecialKind(GetMeasurer().GetCanvas()))
        {
            drawer.AddGeometry(d.GetFlags(), d.IsCleared(), d.IsDirty());
            return;
        }

        // A rejection logs the canvas kind and sets the failed flag, yet the geometry is still
        // drawn without a layer.
        if (!writer.ConfigureOptions(GetMeasurer().GetCanvas()))
        {
            ReportUnsupported(GetMeasurer().GetCanvas());
            drawer.AddGeometry(d.GetFlags(), d.IsCleared(), d.IsDirty());
            return;
        }

        drawer.AddGeometryToLayer(d.GetFlags(), d.IsCleared(), d.IsDirty(), CurrentNode().GetIndex());
    }

    private void Draw(LineToRecord d)
    {
        // The segment runs from the measurer's current origin to the record's point.
        drawer.AddGeometry(PathData.FromLine(GetMeasurer().GetOrigin(), d.GetPoint()), true, false);
    }

    /// <summary>
    /// The second value selects the region from the indexed source. The first value selects the
    /// shape passed as the fill argument, and no stroke is given.
    /// </summary>
    private void Draw(DimensionRecord d)
    {
        ContentMap e = (ContentMap)GetIndexedSource().GetAt(d.GetSecondValue());
        drawer.AddMapFeatures(e, null, GetMeasurer().GetShapeAt(d.GetFirstValue()));
    }

    /// <summary>
    /// The region comes from Column. The stroke argument is built from the shape at Row, with Span
    /// converted to float.
    /// </summary>
    private void Draw(GridCellRecord d)
    {
        NodeWriter2 e = new NodeWriter2(GetMeasurer().GetShapeAt(d.Row()), (float)d.Span());
        ContentMap x = (ContentMap)GetIndexedSource().GetAt(d.Column());
        drawer.AddMapFeatures(x, e, null);
    }

    /// <summary>
    /// The region gets a stroke in the default color and no fill.
    /// </summary>
    private void Draw(ShortFieldRecord d)
    {
        ContentMap e = (ContentMap)GetIndexedSource().GetAt(d.GetRecordValue());
        drawer.AddMapFeatures(e, new NodeWriter2(ColorValue2.Default), null);
    }

    /// <summary>
    /// The region is filled with the measurer's current brush and gets no stroke.
    /// </summary>
    private void Draw(PaintRegionRecord d)
    {
        ContentMap e = (ContentMap)GetIndexedSource().GetAt(d.GetRegionIndex());
        drawer.AddMapFeatures(e, null, GetMeasurer().GetBrush());
    }

    /// <summary>
    /// Plain text output has no clip path, and its last flag is always false.
    /// </summary>
    private void Draw(BinaryPayloadRecord d)
    {
        DrawText(d.GetPosition(), d.Shape(GetMeasurer().Font, GetMeasurer().GetPen().Resolve(GetMeasurer().Font), (float)GetMeasurer().GetCount(), GetLayoutContext().Metrics(), GetLayoutContext().Source().GetFontProvider()), null, false);
    }

    private void Draw(TextRunRecord d)
    {
        // For an opaque run, the styled rectangle is placed before the text is added.
        if (d.IsOpaque())
        {
            drawer.PlaceStyledRectangle(d.GetRectangle());
        }

        PathData e = null;
        if (d.IsClipped())
        {
            e = PathData.FromRectangle(d.GetRectangle());
        }

        // A clip path is passed only for clipped runs. The last flag is true whenever the record
        // carries spacing data.
        DrawText(d.GetPosition(), d.Shape(GetMeasurer().Font, GetMeasurer().GetPen().Resolve(GetMeasurer().Font), (float)GetMeasurer().GetCount(), GetLayoutContext().Metrics(), GetLayoutContext().Source().GetFontProvider()), e, d.GetSpacing() != null);
    }

    private void DrawText(System.Drawing.PointF d, ShapedLine e, PathData x, bool y)
    {
        // Text whose font size is zero draws nothing.
        if (MathUtil.IsZero(e.GetFont().GetSize()))
        {
            return;
        }

        PointF f = d;
        // When the measurer reports empty, the text is placed at the measurer's origin instead of
        // the record's own position.
        if (GetMeasurer().IsEmpty())
        {
            f = GetMeasurer().GetOrigin();
        }
        TextShape shape = TextShape.Create(drawer.GetContext().GetTarget(), e, f, y, x);
        drawer.AddPolylineShape(shape.GetShape(), shape.GetPoints());
    }

    private void Draw(ShapePointPair d)
    {
        drawer.DrawPointMarker(d.GetPosition(), d.GetOffset());
    }

    /// <summary>
    /// Clip raster operations go straight to the dispatcher. Operations the writer rejects are
    /// logged, set the failed flag and are painted through PaintShapeSafe. All other operations
    /// become a bitmap feature at the current node index.
    /// </summary>
    private void Draw(RecordReader3 d)
    {
        if (DrawCommandDispatcher.IsClipCommand(d.GetRasterOperation()))
        {
            DrawCommandDispatcher.PaintShape(d, drawer, d.GetImageData(GetMeasurer().GetClip(), GetMeasurer().GetPath()));
            return;
        }

        if (!writer.ConfigureFormat(d.GetRasterOperation(), d.HasBitmap()))
        {
            ReportUnsupported(d.GetRasterOperation());
            DrawCommandDispatcher.PaintShapeSafe(d, drawer, d.GetImageData(GetMeasurer().GetClip(), GetMeasurer().GetPath()));
            return;
        }

        drawer.ApplyFeatureAt(new BitmapRecordImage(d, GetMeasurer().GetClip(), GetMeasurer().GetPath()), CurrentNode().GetIndex());
    }

    /// <summary>
    /// Unlike the LanguageCode overload, this overload and the GeometryKind one below also set the
    /// failed flag, so ProcessNext can stop when StopOnFailure is on.
    /// </summary>
    private void ReportUnsupported(ColorCode d)
    {
        GetLog().Write(LogLevel.Warning, LogCategory.Rendering, StringTable2.Lookup(-2076961458), EnumLabels.GetColorName(d));
        SetFailed(true);
    }

    private void ReportUnsupported(GeometryKind d)
    {
        GetLog().Write(LogLevel.Warning, LogCategory.Rendering, StringTable2.Lookup(-2076960967), EnumLabels.GetHighlightName(d));
        SetFailed(true);
    }

    private void Draw(PatBltRecord d)
    {
        // A Destination raster operation draws nothing. Every other operation, PatCopy included,
        // places a rectangle over the record's bounds.
        if (d.GetRasterOperation().Equals(ColorCode.Destination) == false)
        {
            if (d.GetRasterOperation().Equals(ColorCode.PatCopy))
            {
                drawer.PlaceRectangle(d.GetBounds());
                return;
            }
            drawer.PlaceRectangle(d.GetBounds());
        }
    }

    /// <summary>
    /// These helpers read through the drawer's context, so they fail if they are called before
    /// BuildResult has assigned the drawer.
    /// </summary>
    private ITextMeasurer GetMeasurer()
    {
        return drawer.GetContext().GetMeasurer();
    }

    private IIndexedSource GetIndexedSource()
    {
        return drawer.GetContext().GetIndexedSource();
    }

    private OpcodeNode CurrentNode()
    {
        return parser.GetCurrent();
    }
}
