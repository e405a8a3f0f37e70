/// <summary>
/// Plays back a stream of drawing records. Play checks a size and signature prefix, then reads one
/// record header at a time and dispatches on its kind. The matching handler reads the payload
/// through DataReader() and passes the result to the canvas rasterizer or transform measurer, and
/// Play then skips to the record's end. Every helper is fetched from the shared RecordProcessor on
/// each call. Fill handlers other than FillRegion call licenseReader.ReadHeader() first and pass
/// that reader with int.MaxValue as the pen id; draw handlers pass a header pen id and null.
/// </summary>
internal sealed class MetafileRecordReader
{
    /// <summary>
    /// Shared by the fill and text handlers. Each one calls ReadHeader() on it before reading its
    /// own payload fields and then hands it to the builder, so it reflects the record being
    /// handled.
    /// </summary>
    private readonly LicenseReader licenseReader;

    /// <summary>
    /// Absolute stream offset where the record area ends. TryBegin sets it and clamps it to the
    /// stream length, and Play stops once Position reaches it.
    /// </summary>
    private int endPosition;

    [IndexAttribute]
    private readonly RecordProcessor processor;

    /// <summary>
    /// Base stream of DataReader(), captured in TryBegin. Play and HasData measure against it, so
    /// it stays null until a Play call passes the signature check.
    /// </summary>
    private System.IO.Stream stream;

    /// <summary>
    /// Used only for Object records.
    /// </summary>
    private readonly RecordChunkReader chunkReader;

    /// <summary>
    /// Cleared at the start of each Play that passes TryBegin and set only by a GetDC record. An
    /// EndOfFile record stops playback without setting it.
    /// </summary>
    private bool endReached;

    /// <summary>
    /// Copy of the isPlaying argument from the latest Play that passed TryBegin; only IsPlaying
    /// reads it.
    /// </summary>
    private bool playing;

    /// <summary>
    /// Both sub-readers receive the same processor that this reader uses for all its helper
    /// lookups.
    /// </summary>
    public MetafileRecordReader(RecordProcessor processor)
    {
        this.processor = processor;
        licenseReader = new LicenseReader(this.processor);
        chunkReader = new RecordChunkReader(this.processor);
    }

    public bool IsEndReached()
    {
        return endReached;
    }

    /// <summary>
    /// When stopWhenRequested is true, processor.GetContext().bigg() can interrupt the loop. Each
    /// pass needs 8 bytes left for a header and a data length of at least 8. After the handler,
    /// SeekToDataEnd moves past any payload it left unread, so handlers may stop early or read
    /// nothing. If TryBegin fails, endReached and playing keep their values from the previous call.
    /// </summary>
    public void Play(bool stopWhenRequested, bool isPlaying)
    {
        if (!TryBegin())
        {
            return;
        }
        endReached = false;
        playing = isPlaying;
        while (stream.Position < endPosition)
        {
            // & binds tighter than ||, so this reads (bigg() & stopWhenRequested) ||
            // too-few-bytes, and the non-short-circuit & still calls bigg(). Example: with Length
            // 100 and Position 93, 93 + 8 = 101 > 100, so the loop stops before a partial header.
            if (processor.GetContext().bigg() & stopWhenRequested || stream.Position + 8L > stream.Length)
            {
                break;
            }
            CommandSource().ReadHeader();
            // A data length under 8, or a false from ProcessRecord (only EndOfFile), ends playback
            // for the whole stream rather than skipping that record.
            if (CommandSource().GetDataLength() < 8 || !ProcessRecord())
            {
                break;
            }
            CommandSource().SeekToDataEnd();
        }
    }

    /// <summary>
    /// Reads two int32 fields: a size that must be at least 4, and a signature that must equal the
    /// fixed constant. The size counts the signature, so the end is the position after both fields
    /// plus size minus 4. Example: fields at offset 0 with size 100 give Position 8 and endPosition
    /// 104, clamped to Length if the stream is shorter.
    /// </summary>
    private bool TryBegin()
    {
        int size = DataReader().ReadInt32();
        if (size < 4)
        {
            return false;
        }
        int signature = DataReader().ReadInt32();
        if (726027589 != signature)
        {
            return false;
        }
        stream = DataReader().BaseStream;
        endPosition = (int)(stream.Position + size - 4L);
        if (endPosition > stream.Length)
        {
            endPosition = (int)stream.Length;
        }
        return true;
    }

    /// <summary>
    /// Returns false only for EndOfFile. Listed kinds with no handler return true without reading,
    /// leaving their payload to SeekToDataEnd. StrokeFillPath and any unlisted kind are passed to
    /// ReportUnknownRecordType, and playback still continues.
    /// </summary>
    private bool ProcessRecord()
    {
        switch (CommandSource().GetRecordKind())
        {
            default:
                break;
            case EmfRecordType.Header:
                ProcessHeader();
                return true;
            case EmfRecordType.EndOfFile:
                return false;
            // GetDC sets the end flag but does not stop the loop, so later records are still
            // played.
            case EmfRecordType.GetDC:
                endReached = true;
                return true;
            case EmfRecordType.SetWorldTransform:
                ProcessSetWorldTransform();
                return true;
            case EmfRecordType.ResetWorldTransform:
                // A null matrix with BlendValue.Reset goes through the same bdqq overload that the
                // other world-transform records use.
                Canvas().GetMeasurer().bdqq(null, BlendValue.Reset);
                return true;
            case EmfRecordType.MultiplyWorldTransform:
                ProcessMultiplyWorldTransform();
                return true;
            case EmfRecordType.TranslateWorldTransform:
                ProcessTranslateWorldTransform();
                return true;
            case EmfRecordType.ScaleWorldTransform:
                ProcessScaleWorldTransform();
                return true;
            case EmfRecordType.RotateWorldTransform:
                ProcessRotateWorldTransform();
                return true;
            case EmfRecordType.SetPageTransform:
                ProcessSetPageTransform();
                return true;
            case EmfRecordType.Clear:
                ProcessClear();
                return true;
            case EmfRecordType.FillRects:
                ProcessFillRects();
                return true;
            case EmfRecordType.DrawRects:
                ProcessDrawRects();
                return true;
            case EmfRecordType.FillPolygon:
                ProcessFillPolygon();
                return true;
            case EmfRecordType.DrawLines:
                ProcessDrawLines();
                return true;
            case EmfRecordType.FillPath:
                ProcessFillPath();
                return true;
            case EmfRecordType.DrawPath:
                ProcessDrawPath();
                return true;
            case EmfRecordType.FillEllipse:
                ProcessFillEllipse();
                return true;
            case EmfRecordType.DrawEllipse:
                ProcessDrawEllipse();
                return true;
            case EmfRecordType.FillPie:
                ProcessFillPie();
                return true;
            case EmfRecordType.DrawPie:
                ProcessDrawPie();
                return true;
            case EmfRecordType.DrawArc:
                ProcessDrawArc();
                return true;
            case EmfRecordType.DrawBeziers:
                ProcessDrawBeziers();
                return true;
            case EmfRecordType.DrawCurve:
                ProcessDrawCurve();
                return true;
            case EmfRecordType.FillClosedCurve:
                ProcessFillClosedCurve();
                return true;
            case EmfRecordType.DrawClosedCurve:
                ProcessDrawClosedCurve();
                return true;
            case EmfRecordType.DrawString:
                ProcessDrawString();
                return true;
            case EmfRecordType.DrawDriverString:
                ProcessDrawDriverString();
                return true;
            case EmfRecordType.DrawImage:
                ProcessDrawImage();
                return true;
            case EmfRecordType.DrawImagePoints:
                ProcessDrawImagePoints();
                return true;
            case EmfRecordType.FillRegion:
                ProcessFillRegion();
                return true;
            case EmfRecordType.Object:
                chunkReader.ReadChunk();
                return true;
            case EmfRecordType.ResetClip:
                Canvas().ResetClip();
                return true;
            case EmfRecordType.SetClipRect:
                ProcessSetClipRect();
                return true;
            case EmfRecordType.SetClipPath:
                ProcessSetClipPath();
                return true;
            case EmfRecordType.SetClipRegion:
                ProcessSetClipRegion();
                return true;
            case EmfRecordType.OffsetClip:
                ProcessOffsetClip();
                return true;
            case EmfRecordType.Save:
                ProcessSave();
                return true;
            case EmfRecordType.Restore:
                ProcessRestore();
                return true;
            case EmfRecordType.BeginContainer:
                ProcessBeginContainer();
                return true;
            case EmfRecordType.BeginContainerNoParams:
                ProcessBeginContainerNoParams();
                return true;
            case EmfRecordType.EndContainer:
                ProcessEndContainer();
                return true;
            // Grouped with default rather than with the no-op list below, so it is reported as
            // unknown.
            case EmfRecordType.StrokeFillPath:
                break;
            case EmfRecordType.Comment:
            case EmfRecordType.MultiFormatStart:
            case EmfRecordType.MultiFormatSection:
            case EmfRecordType.MultiFormatEnd:
            case EmfRecordType.SetRenderingOrigin:
            case EmfRecordType.SetAntiAliasMode:
            case EmfRecordType.SetTextRenderingHint:
            case EmfRecordType.SetTextContrast:
            case EmfRecordType.SetInterpolationMode:
            case EmfRecordType.SetPixelOffsetMode:
            case EmfRecordType.SetCompositingMode:
            case EmfRecordType.SetCompositingQuality:
            case EmfRecordType.SerializableObject:
            case EmfRecordType.SetTSGraphics:
            case EmfRecordType.SetTSClip:
                return true;
        }
        processor.ReportUnknownRecordType(CommandSource().GetRecordKind());
        return true;
    }

    /// <summary>
    /// Skips two int32 fields, then passes the next two uint32 values, in stream order, to the
    /// store's sgh and sgi.
    /// </summary>
    private void ProcessHeader()
    {
        DataReader().ReadInt32();
        DataReader().ReadInt32();
        processor.GetStore().sgh(DataReader().ReadUInt32());
        processor.GetStore().sgi(DataReader().ReadUInt32());
    }

    /// <summary>
    /// EndContainer, BeginContainerNoParams, Restore and Save each read one int32 id and pass it to
    /// one canvas method: Scale, Rotate, TranslateY and TranslateX respectively.
    /// </summary>
    private void ProcessEndContainer()
    {
        int id = DataReader().ReadInt32();
        Canvas().Scale(id);
    }

    private void ProcessBeginContainerNoParams()
    {
        int id = DataReader().ReadInt32();
        Canvas().Rotate(id);
    }

    /// <summary>
    /// The payload order is destination, source, then id, but TransformRegion takes them as id,
    /// source, destination.
    /// </summary>
    private void ProcessBeginContainer()
    {
        System.Drawing.RectangleF destination = DataReader().ReadRectangleSingle();
        System.Drawing.RectangleF source = DataReader().ReadRectangleSingle();
        int id = DataReader().ReadInt32();
        Canvas().TransformRegion(id, source, destination);
    }

    private void ProcessRestore()
    {
        int id = DataReader().ReadInt32();
        Canvas().TranslateY(id);
    }

    private void ProcessSave()
    {
        int id = DataReader().ReadInt32();
        Canvas().TranslateX(id);
    }

    /// <summary>
    /// The two floats are packed into a SizeF and applied through TransformSize.
    /// </summary>
    private void ProcessOffsetClip()
    {
        float dx = DataReader().ReadSingle();
        float dy = DataReader().ReadSingle();
        System.Drawing.SizeF offset = new System.Drawing.SizeF(dx, dy);
        Canvas().TransformSize(offset);
    }

    /// <summary>
    /// Reads no payload: both the object id and the combine mode come from GetExtensions(). The
    /// CombineMode cast does no range check, so any value from bwuz(4, 7) passes through as it is.
    /// </summary>
    private void ProcessSetClipRegion()
    {
        int objectId = CommandSource().GetExtensions().bwuz(8, 15);
        System.Drawing.Drawing2D.CombineMode mode = (System.Drawing.Drawing2D.CombineMode)CommandSource().GetExtensions().bwuz(4, 7);
        Canvas().ClipToElement(objectId, mode);
    }

    /// <summary>
    /// Uses the same header-only decoding as ProcessSetClipRegion, but passes the id to ClipToPath.
    /// </summary>
    private void ProcessSetClipPath()
    {
        int objectId = CommandSource().GetExtensions().bwuz(8, 15);
        System.Drawing.Drawing2D.CombineMode mode = (System.Drawing.Drawing2D.CombineMode)CommandSource().GetExtensions().bwuz(4, 7);
        Canvas().ClipToPath(objectId, mode);
    }

    /// <summary>
    /// The rectangle is always read as four singles, without the bwvc() form choice that
    /// ReadRectangle() applies elsewhere.
    /// </summary>
    private void ProcessSetClipRect()
    {
        System.Drawing.RectangleF rectangle = DataReader().ReadRectangleSingle();
        System.Drawing.Drawing2D.CombineMode mode = (System.Drawing.Drawing2D.CombineMode)CommandSource().GetExtensions().bwuz(4, 7);
        Canvas().ClipToRectangle(rectangle, mode);
    }

    /// <summary>
    /// A missing image returns before any payload is read, and Play then skips the record.
    /// Otherwise one int32 is skipped, then come the attributes, a float source rectangle, and a
    /// destination whose form follows bwvc().
    /// </summary>
    private void ProcessDrawImage()
    {
        DataModelBase image = GetImage(CommandSource().GetExtensions().bwuz());
        if (image == null)
        {
            return;
        }
        DataReader().ReadInt32();
        ArgbColor2 attributes = DataReader().ReadEnumValue();
        System.Drawing.RectangleF source = DataReader().ReadRectangleSingle();
        System.Drawing.RectangleF destination = ReadRectangle();
        CloneableNode node = RecordBuilder().BuildFillRecord(image, source, attributes, destination);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73((DrawingElement2)node);
    }

    /// <summary>
    /// Works like ProcessDrawImage, but the destination is a point list. HasData(count, 1) only
    /// requires count bytes to remain, which rejects negative or plainly oversized counts before
    /// ReadPointsByMode runs.
    /// </summary>
    private void ProcessDrawImagePoints()
    {
        DataModelBase image = GetImage(CommandSource().GetExtensions().bwuz());
        if (image == null)
        {
            return;
        }
        DataReader().ReadInt32();
        ArgbColor2 attributes = DataReader().ReadEnumValue();
        System.Drawing.RectangleF source = DataReader().ReadRectangleSingle();
        int count = DataReader().ReadInt32();
        if (!HasData(count, 1))
        {
            return;
        }
        System.Drawing.PointF[] points = PointReader().ReadPointsByMode(count, CommandSource().GetExtensions().bwvb(), CommandSource().GetExtensions().bwvc());
        CloneableNode node = RecordBuilder().BuildFillPolygonRecord(image, source, attributes, points);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73((DrawingElement2)node);
    }

    /// <summary>
    /// The region id comes from the header. ReadHeader() runs first so that ResolvePath gets the
    /// reader after its header is read.
    /// </summary>
    private void ProcessFillRegion()
    {
        int objectId = CommandSource().GetExtensions().bwuz(8, 15);
        licenseReader.ReadHeader();
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73((DrawingElement2)RecordBuilder().ResolvePath(objectId, licenseReader));
    }

    /// <summary>
    /// Looks up an image in the style cache by an index from the header; callers treat null as
    /// nothing to draw.
    /// </summary>
    private DataModelBase GetImage(int index)
    {
        return Styles().GetIrg(index);
    }

    /// <summary>
    /// Reads in stream order: the licenseReader header, format id, character count and layout
    /// rectangle. HasData(length, 2) allows two bytes per character, so length 10 needs 20 bytes
    /// left. The font id comes from the header, not the payload.
    /// </summary>
    private void ProcessDrawString()
    {
        licenseReader.ReadHeader();
        int formatId = DataReader().ReadInt32();
        int length = DataReader().ReadInt32();
        System.Drawing.RectangleF layout = DataReader().ReadRectangleSingle();
        if (!HasData(length, 2))
        {
            return;
        }
        string text = DataReader().ReadUnicodeString(length);
        int fontId = CommandSource().GetExtensions().bwuz();
        CloneableNode node = RecordBuilder().BuildTextRecord(text, layout, formatId, licenseReader, fontId);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73((DrawingElement2)node);
    }

    /// <summary>
    /// Resolves the font from the header index first, and returns without reading the payload if
    /// there is none. The glyph count is checked at 10 bytes per glyph: 2 for the code plus 8 for
    /// its two-single position, so 5 glyphs need 50 bytes. With CmapLookup the codes are read as
    /// characters; otherwise they are int16 glyph ids mapped through the font.
    /// </summary>
    private void ProcessDrawDriverString()
    {
        int glyphCount;
        FontSpec fontSpec;
        SizedFont font;
        DrawFlags2 options;
        string text;
        int fontIndex = CommandSource().GetExtensions().bwuz();
        fontSpec = Styles().GetQja(fontIndex);
        if (fontSpec == null)
        {
            return;
        }
        font = fontSpec.GetFont(processor);
        licenseReader.ReadHeader();
        options = (DrawFlags2)DataReader().ReadInt32();
        // Any positive int32 means a matrix follows the positions; zero or a negative value uses a
        // new TransformMatrix instead.
        bool hasMatrix = DataReader().ReadInt32() > 0;
        glyphCount = DataReader().ReadInt32();
        if (!HasData(glyphCount, 10))
        {
            return;
        }
        if ((options & DrawFlags2.CmapLookup) != 0)
        {
            text = DataReader().ReadUnicodeString(glyphCount);
        }
        else
        {
            int[] glyphs = DataReader().ReadInt16Array(glyphCount);
            text = GlyphsToString(font, glyphs);
        }
        System.Drawing.PointF[] positions = DataReader().ReadPointSingleArray(glyphCount);
        TransformMatrix matrix = hasMatrix ? DataReader().ReadMatrix() : new TransformMatrix();
        // Builds through the static EmfPlusRecordBuilder method rather than the RecordBuilder()
        // instance that the other handlers use.
        CloneableNode node = EmfPlusRecordBuilder.BuildStringRecord(text, font, positions, licenseReader, options, matrix);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73((DrawingElement2)node);
    }

    /// <summary>
    /// Appends one FromCodePoint result per glyph id, found through the font file's
    /// aymc().azhb(glyph).bivd() chain. An empty array gives an empty string.
    /// </summary>
    private static string GlyphsToString(SizedFont font, int[] glyphs)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        foreach (int glyph in glyphs)
        {
            builder.Append(CodePoints.FromCodePoint(font.GetFontFile().aymc().azhb(glyph).bivd()));
        }
        return builder.ToString();
    }

    /// <summary>
    /// The pen id comes from the header and the point count from the payload. The points are read
    /// in the form that bwvb() and bwvc() select.
    /// </summary>
    private void ProcessDrawBeziers()
    {
        int penId = CommandSource().GetExtensions().bwuz();
        int count = DataReader().ReadInt32();
        if (!HasData(count, 1))
        {
            return;
        }
        System.Drawing.PointF[] points = PointReader().ReadPointsByMode(count, CommandSource().GetExtensions().bwvb(), CommandSource().GetExtensions().bwvc());
        DrawingElement2 element = RecordBuilder().AddPointsRecord(points, penId, null);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    /// <summary>
    /// Reads the start and sweep angles before the bounds. Unlike ProcessDrawPie, it builds through
    /// AddRectangleRecord.
    /// </summary>
    private void ProcessDrawArc()
    {
        int penId = CommandSource().GetExtensions().bwuz();
        float startAngle = DataReader().ReadSingle();
        float sweepAngle = DataReader().ReadSingle();
        System.Drawing.RectangleF bounds = ReadRectangle();
        DrawingElement2 element = RecordBuilder().AddRectangleRecord(bounds, startAngle, sweepAngle, penId, null);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    /// <summary>
    /// Picks compressed or single-precision layout from the current header's bwvc() flag.
    /// </summary>
    private System.Drawing.RectangleF ReadRectangle()
    {
        return ReadRectangle(CommandSource().GetExtensions().bwvc());
    }

    /// <summary>
    /// Rejects a negative offset or segment count and any range past the points. offset + segments
    /// + 1 must not exceed count, summed as long so it cannot wrap. Example: count 5, offset 1,
    /// segments 3 gives 5 and is accepted; segments 4 gives 6 and is rejected.
    /// </summary>
    private void ProcessDrawCurve()
    {
        int offset;
        int segments;
        int count;
        int penId = CommandSource().GetExtensions().bwuz();
        float tension = DataReader().ReadSingle();
        offset = DataReader().ReadInt32();
        segments = DataReader().ReadInt32();
        count = DataReader().ReadInt32();
        if (offset < 0 || segments < 0 || !HasData(count, 1) || (long)offset + segments + 1 > count)
        {
            return;
        }
        // Passes false where the other point reads pass bwvb(), so this record ignores that header
        // flag.
        System.Drawing.PointF[] points = PointReader().ReadPointsByMode(count, false, CommandSource().GetExtensions().bwvc());
        DrawingElement2 element = RecordBuilder().AddPolygonRecord(points, offset, segments, tension, penId);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    private void ProcessDrawClosedCurve()
    {
        int penId = CommandSource().GetExtensions().bwuz();
        float tension = DataReader().ReadSingle();
        int count = DataReader().ReadInt32();
        if (!HasData(count, 1))
        {
            return;
        }
        System.Drawing.PointF[] points = PointReader().ReadPointsByMode(count, CommandSource().GetExtensions().bwvb(), CommandSource().GetExtensions().bwvc());
        DrawingElement2 element = RecordBuilder().AddCurveRecord(points, tension, penId, null);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    /// <summary>
    /// The fill mode comes from bwuz(2): true gives Winding, false gives Alternate. It is applied
    /// only when the builder returns an AnnotationShape; any other element keeps its own fill mode.
    /// </summary>
    private void ProcessFillClosedCurve()
    {
        DrawingElement2 element;
        AnnotationShape shape;
        System.Drawing.Drawing2D.FillMode fillMode = CommandSource().GetExtensions().bwuz(2) ? System.Drawing.Drawing2D.FillMode.Winding : System.Drawing.Drawing2D.FillMode.Alternate;
        licenseReader.ReadHeader();
        float tension = DataReader().ReadSingle();
        int count = DataReader().ReadInt32();
        if (!HasData(count, 1))
        {
            return;
        }
        System.Drawing.PointF[] points = PointReader().ReadPointsByMode(count, CommandSource().GetExtensions().bwvb(), CommandSource().GetExtensions().bwvc());
        element = RecordBuilder().AddCurveRecord(points, tension, int.MaxValue, licenseReader);
        shape = (object)element as AnnotationShape;
        if (shape != null)
        {
            shape.GetGeometry().ygj(fillMode);
        }
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    /// <summary>
    /// Same reads as ProcessDrawPie, but preceded by licenseReader.ReadHeader() and built with
    /// int.MaxValue in place of a pen id.
    /// </summary>
    private void ProcessFillPie()
    {
        licenseReader.ReadHeader();
        float startAngle = DataReader().ReadSingle();
        float sweepAngle = DataReader().ReadSingle();
        System.Drawing.RectangleF bounds = ReadRectangle();
        DrawingElement2 element = RecordBuilder().AddTransformedRectangleRecord(bounds, startAngle, sweepAngle, int.MaxValue, licenseReader);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    private void ProcessDrawPie()
    {
        int penId = CommandSource().GetExtensions().bwuz();
        float startAngle = DataReader().ReadSingle();
        float sweepAngle = DataReader().ReadSingle();
        System.Drawing.RectangleF bounds = ReadRectangle();
        DrawingElement2 element = RecordBuilder().AddTransformedRectangleRecord(bounds, startAngle, sweepAngle, penId, null);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    private void ProcessDrawEllipse()
    {
        int penId = CommandSource().GetExtensions().bwuz();
        System.Drawing.RectangleF bounds = ReadRectangle();
        DrawingElement2 element = RecordBuilder().AddRectangleFillRecord(bounds, penId, null);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    /// <summary>
    /// Fill form of ProcessDrawEllipse: reads the licenseReader header first, then uses
    /// int.MaxValue and licenseReader in place of the pen id and null.
    /// </summary>
    private void ProcessFillEllipse()
    {
        licenseReader.ReadHeader();
        System.Drawing.RectangleF bounds = ReadRectangle();
        DrawingElement2 element = RecordBuilder().AddRectangleFillRecord(bounds, int.MaxValue, licenseReader);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    /// <summary>
    /// Unlike the other draw handlers, the pen id is read from the payload and the path id comes
    /// from the header.
    /// </summary>
    private void ProcessDrawPath()
    {
        int penId = DataReader().ReadInt32();
        int pathId = CommandSource().GetExtensions().bwuz();
        DrawingElement2 element = RecordBuilder().AddPathRecord(pathId, penId, null);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    /// <summary>
    /// Reads nothing past what licenseReader.ReadHeader() consumes; the path id comes from the
    /// header extensions.
    /// </summary>
    private void ProcessFillPath()
    {
        licenseReader.ReadHeader();
        int pathId = CommandSource().GetExtensions().bwuz();
        DrawingElement2 element = RecordBuilder().AddPathRecord(pathId, int.MaxValue, licenseReader);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    /// <summary>
    /// The closed flag is the same bwuz(2) test that picks fill mode and matrix order elsewhere. It
    /// is read after the points but does not depend on them.
    /// </summary>
    private void ProcessDrawLines()
    {
        int penId = CommandSource().GetExtensions().bwuz();
        int count = DataReader().ReadInt32();
        if (!HasData(count, 1))
        {
            return;
        }
        System.Drawing.PointF[] points = PointReader().ReadPointsByMode(count, CommandSource().GetExtensions().bwvb(), CommandSource().GetExtensions().bwvc());
        bool closed = CommandSource().GetExtensions().bwuz(2);
        DrawingElement2 element = RecordBuilder().AddBoolCurveRecord(points, closed, penId, null);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    /// <summary>
    /// Always passes true for closed, unlike ProcessDrawLines, which takes it from the header.
    /// </summary>
    private void ProcessFillPolygon()
    {
        licenseReader.ReadHeader();
        int count = DataReader().ReadInt32();
        if (!HasData(count, 1))
        {
            return;
        }
        System.Drawing.PointF[] points = PointReader().ReadPointsByMode(count, CommandSource().GetExtensions().bwvb(), CommandSource().GetExtensions().bwvc());
        DrawingElement2 element = RecordBuilder().AddBoolCurveRecord(points, true, int.MaxValue, licenseReader);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    /// <summary>
    /// The item size follows the rectangle form: 8 bytes for four int16 values, or 16 for four
    /// singles. So 3 compressed rectangles need 24 bytes left.
    /// </summary>
    private void ProcessFillRects()
    {
        licenseReader.ReadHeader();
        int count = DataReader().ReadInt32();
        if (!HasData(count, CommandSource().GetExtensions().bwvc() ? 8 : 16))
        {
            return;
        }
        System.Drawing.RectangleF[] rectangles = ReadRectangles(count);
        DrawingElement2 element = RecordBuilder().AddRectanglesRecord(rectangles, int.MaxValue, licenseReader);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    /// <summary>
    /// Same size check and reads as ProcessFillRects, but with a header pen id and no
    /// licenseReader.
    /// </summary>
    private void ProcessDrawRects()
    {
        int penId = CommandSource().GetExtensions().bwuz();
        int count = DataReader().ReadInt32();
        if (!HasData(count, CommandSource().GetExtensions().bwvc() ? 8 : 16))
        {
            return;
        }
        System.Drawing.RectangleF[] rectangles = ReadRectangles(count);
        DrawingElement2 element = RecordBuilder().AddRectanglesRecord(rectangles, penId, null);
        Canvas().GetRasterizer().__ncfc9d0f8ba7aa5f92c742c73(element);
    }

    /// <summary>
    /// True when count is non-negative and count × itemSize fits in the bytes left in the whole
    /// stream, not just in this record. The product is a long, so 200,000,000 × 16 = 3,200,000,000
    /// is compared correctly instead of wrapping to a negative int.
    /// </summary>
    private bool HasData(int count, int itemSize)
    {
        return count >= 0 && (long)count * itemSize <= stream.Length - stream.Position;
    }

    /// <summary>
    /// count must already be validated, because it sizes the array. Each element re-queries bwvc()
    /// for its form.
    /// </summary>
    private System.Drawing.RectangleF[] ReadRectangles(int count)
    {
        System.Drawing.RectangleF[] rectangles = new System.Drawing.RectangleF[count];
        for (int i = 0; i < count; i++)
        {
            rectangles[i] = ReadRectangle(CommandSource().GetExtensions().bwvc());
        }
        return rectangles;
    }

    /// <summary>
    /// The compressed form is four int16 values widened to float, so -5, 10, 20, 30 become
    /// RectangleF(-5, 10, 20, 30); otherwise it reads four singles.
    /// </summary>
    private System.Drawing.RectangleF ReadRectangle(bool compressed)
    {
        if (compressed)
        {
            short x = DataReader().ReadInt16();
            short y = DataReader().ReadInt16();
            short width = DataReader().ReadInt16();
            short height = DataReader().ReadInt16();
            return new System.Drawing.RectangleF(x, y, width, height);
        }
        return DataReader().ReadRectangleSingle();
    }

    /// <summary>
    /// Reads a color stored in reversed byte order and passes it to the rasterizer's azgf.
    /// </summary>
    private void ProcessClear()
    {
        ArgbColor3 color = DataReader().ReadColorBytesReversed();
        Canvas().GetRasterizer().azgf(color);
    }

    /// <summary>
    /// The unit comes from the header via bwvd() and EnumValueReader.ToEnumValue; only the scale is
    /// read from the payload.
    /// </summary>
    private void ProcessSetPageTransform()
    {
        ArgbColor2 unit = EnumValueReader.ToEnumValue(CommandSource().GetExtensions().bwvd());
        float scale = DataReader().ReadSingle();
        Canvas().GetMeasurer().bdqq(unit, scale);
    }

    /// <summary>
    /// The order comes from the header, so calling GetMatrixOrder before the payload read does not
    /// shift the stream.
    /// </summary>
    private void ProcessRotateWorldTransform()
    {
        BlendValue order = GetMatrixOrder();
        float angle = DataReader().ReadSingle();
        TransformMatrix matrix = new TransformMatrix();
        matrix.aqce(angle);
        Canvas().GetMeasurer().bdqq(matrix, order);
    }

    private void ProcessScaleWorldTransform()
    {
        BlendValue order = GetMatrixOrder();
        float scaleX = DataReader().ReadSingle();
        float scaleY = DataReader().ReadSingle();
        TransformMatrix matrix = new TransformMatrix();
        matrix.aqby(scaleX, scaleY);
        Canvas().GetMeasurer().bdqq(matrix, order);
    }

    private void ProcessSetWorldTransform()
    {
        TransformMatrix matrix = ReadMatrix();
        Canvas().GetMeasurer().bdqq(matrix, BlendValue.Replace);
    }

    private void ProcessTranslateWorldTransform()
    {
        BlendValue order = GetMatrixOrder();
        float dx = DataReader().ReadSingle();
        float dy = DataReader().ReadSingle();
        TransformMatrix matrix = new TransformMatrix();
        matrix.aqce(dx, dy);
        Canvas().GetMeasurer().bdqq(matrix, order);
    }

    /// <summary>
    /// The matrix comes from the payload and its order from the header, as with the other relative
    /// transforms.
    /// </summary>
    private void ProcessMultiplyWorldTransform()
    {
        TransformMatrix matrix = ReadMatrix();
        BlendValue order = GetMatrixOrder();
        Canvas().GetMeasurer().bdqq(matrix, order);
    }

    /// <summary>
    /// bwuz(2) false gives Prepend and true gives Append. The rotate, scale, translate and multiply
    /// records use it, while SetWorldTransform always replaces.
    /// </summary>
    private BlendValue GetMatrixOrder()
    {
        if (!CommandSource().GetExtensions().bwuz(2))
        {
            return BlendValue.Prepend;
        }
        return BlendValue.Append;
    }

    private TransformMatrix ReadMatrix()
    {
        return DataReader().ReadMatrix();
    }

    /// <summary>
    /// Fetched from the processor on every call, never cached here.
    /// </summary>
    public RecordHeader CommandSource()
    {
        return processor.GetAdapter();
    }

    /// <summary>
    /// Source of every payload read in this class; TryBegin captures its BaseStream as stream.
    /// </summary>
    public EnumValueReader DataReader()
    {
        return processor.GetProvider();
    }

    protected PathReader PointReader()
    {
        return processor.GetFactory();
    }

    private PageCanvas Canvas()
    {
        return processor.GetCollector();
    }

    private EmfPlusRecordBuilder RecordBuilder()
    {
        return processor.GetLexer();
    }

    private StyleCache Styles()
    {
        return processor.GetHandler();
    }

    internal bool IsPlaying()
    {
        return playing;
    }
}
