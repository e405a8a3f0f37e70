/*
 * Replays a stream of metafile records into an IRecordTarget, either to measure bounds (GetBounds
 * with a MetafileBoundsCalculator) or to build a path shape (CreateShape with a DrawingSurface).
 * Play positions the options stream at its data end position, reads each record header and hands
 * control to DispatchRecord. DispatchRecord decodes the payload with the shared reader and either
 * updates the target's playback state, drawing context or object table, or calls a drawing method
 * on the target. The reader, header and target fields are only meaningful while Play runs, and
 * target is cleared in a finally block, so helpers that go through GetDrawingContext or
 * GetObjectTable work only during record dispatch. Object-creating records add entries to the
 * object table, and later records refer to those entries by index.
 */
using System;
using System.Drawing;
using System.IO;

internal class MetafilePlayer : MetafileProcessor
{
    /// <summary>
    /// Created anew on each Play over the options stream; each Read call advances it through the
    /// current record's payload.
    /// </summary>
    private ShapeBinaryReader reader;
    private IRecordTarget target;
    /// <summary>
    /// Parses each record header; after dispatch, SeekToRecordEnd moves the stream past the record
    /// no matter how much the handler read.
    /// </summary>
    private RecordHeader2 header;
    /// <summary>
    /// Set only by the first SetWindowExt record seen and never reset in Play, so later extents and
    /// later plays keep that first value; GetBounds prefers it over the measured bounds.
    /// </summary>
    private SizeF windowExtent = SizeF.Empty;

    public MetafilePlayer(MetafileReader metafileReader, LayoutContext2 layoutContext) : base(metafileReader, layoutContext)
    {
    }

    /// <summary>
    /// Gets the bounds of the graphics.
    /// </summary>
    public RectangleF GetBounds()
    {
        // A window extent, if one was seen during playback, wins over the calculator's bounds, and
        // its absolute size is used, so a flipped extent of (-200, 100) yields a 0, 0, 200, 100
        // rectangle.
        RectangleF graphicsSize;
        using (MetafileBoundsCalculator calculator = new MetafileBoundsCalculator(GetOptions(), false, GetContext()))
        {
            Play(calculator);
            if (!windowExtent.IsEmpty)
            {
                graphicsSize = new RectangleF(0, 0, Math.Abs(windowExtent.Width), Math.Abs(windowExtent.Height));
            }
            else
            {
                graphicsSize = calculator.GetBounds();
            }
        }
        return graphicsSize;
    }

    /// <summary>
    /// Replays into a DrawingSurface and takes its accumulated path before the surface is disposed.
    /// </summary>
    protected override CloneableNode CreateShape()
    {
        CloneableNode result;
        using (DrawingSurface surface = new DrawingSurface(GetOptions(), false, GetContext()))
        {
            Play(surface);
            result = surface.GetCurrentPath();
        }
        return result;
    }

    /// <summary>
    /// Plays the metafile records into the given target.
    /// </summary>
    private void Play(IRecordTarget recordTarget)
    {
        // The target must be set before any record is read, because every dispatch step, including
        // GetDrawingContext and GetObjectTable, goes through it.
        target = recordTarget;
        try
        {
            Stream baseStream = GetOptions().GetStream();
            // Records start at the options' data end position, not at the start of the stream.
            baseStream.Position = GetOptions().GetDataEndPosition();

            reader = new ShapeBinaryReader(baseStream);
            header = new RecordHeader2(reader);

            // The loop ends at end of stream, when the context is enabled and IsCached holds, on a
            // truncated header or payload, on a negative payload length, or when DispatchRecord
            // returns false.
            while (baseStream.Position < baseStream.Length)
            {
                // LogUnsupportedRasterOperation enables the context, so after an unsupported
                // raster operation playback stops here once IsCached also reports true.
                if (GetContext().GetEnabled() && IsCached())
                {
                    break;
                }
                // With fewer than 6 bytes left, playback stops instead of reading another header
                // past the end.
                if (baseStream.Position + 6 > baseStream.Length)
                {
                    break;
                }
                header.ReadHeader();
                if (baseStream.Position + header.GetPayloadLength() > baseStream.Length)
                {
                    break;
                }
                if (header.GetPayloadLength() < 0)
                {
                    break;
                }
                if (!DispatchRecord())
                {
                    break;
                }

                // Skips any payload bytes the handler did not consume, so the next header is read
                // at the right offset even for ignored or partly read records.
                header.SeekToRecordEnd();
            }
        }
        finally
        {
            // Cleared even when a handler throws, so the target is not held after playback.
            target = null;
        }
    }

    /// <summary>
    /// Returns false only for Eof, which stops Play; every other record returns true, and unknown
    /// types are only logged. Because the method is protected virtual, a subclass can handle extra
    /// record types, reading payloads through GetRecordReader and GetRecordParser.
    /// </summary>
    protected virtual bool DispatchRecord()
    {
        ContainerKind recordType = header.GetRecordType();
        switch (recordType)
        {
            case ContainerKind.Eof:
                return false;
            case ContainerKind.SaveDC:
                target.GetPlaybackState().SaveState();
                break;
            case ContainerKind.RestoreDC:
                target.GetPlaybackState().RestoreState();
                break;
            case ContainerKind.SetMapMode:
                GetDrawingContext().GetPageTransform().ApplyWindow((ImageFilter)reader.ReadInt16());
                break;
            case ContainerKind.SetWindowOrg:
                GetDrawingContext().GetPageTransform().ApplyWindow(reader.ReadPointF());
                break;
            case ContainerKind.SetWindowExt:
                // Every SetWindowExt updates the page transform, but only the first one is
                // remembered for GetBounds.
                SizeF size = reader.ReadSizeF();
                GetDrawingContext().GetPageTransform().ApplyWindow(size);
                if (windowExtent.IsEmpty)
                {
                    windowExtent = size;
                }
                break;
            case ContainerKind.OffsetWindowOrg:
                GetDrawingContext().GetPageTransform().OffsetWindowOrigin(reader.ReadSizeF());
                break;
            case ContainerKind.SetViewportOrg:
                GetDrawingContext().GetPageTransform().ApplyViewport(reader.ReadPointF());
                break;
            case ContainerKind.SetViewportExt:
                GetDrawingContext().GetPageTransform().ApplyViewport(reader.ReadSizeF());
                break;
            case ContainerKind.OffsetViewportOrg:
                GetDrawingContext().GetPageTransform().OffsetViewportOrigin(reader.ReadSizeF());
                break;
            case ContainerKind.ScaleWindowExt:
                GetDrawingContext().GetPageTransform().ApplyWindow(reader.ReadShortQuad());
                break;
            case ContainerKind.ScaleViewportExt:
                GetDrawingContext().GetPageTransform().ApplyViewport(reader.ReadShortQuad());
                break;
            case ContainerKind.CreatePenIndirect:
                ReadCreatePenIndirect();
                break;
            case ContainerKind.CreateBrushIndirect:
                ReadCreateBrushIndirect();
                break;
            case ContainerKind.CreateFontIndirect:
                ReadCreateFontIndirect();
                break;
            case ContainerKind.CreatePatternBrush:
                ReadCreatePatternBrush();
                break;
            case ContainerKind.DibCreatePatternBrush:
                ReadDibCreatePatternBrush();
                break;
            case ContainerKind.CreatePalette:
                ReadCreatePalette();
                break;
            case ContainerKind.CreateRegion:
                ReadCreateRegion();
                break;
            case ContainerKind.SelectObject:
                // Objects are addressed by a 16-bit index into the playback state's object table.
                int objectIndex = reader.ReadUInt16();
                GetDrawingContext().SelectGdiObject(objectIndex);
                break;
            case ContainerKind.DeleteObject:
                int deletedIndex = reader.ReadUInt16();
                GetObjectTable().DeleteObject(deletedIndex);
                break;
            case ContainerKind.SetBkColor:
                // The background color goes to SetFillBrush, while SetTextColor below goes to
                // SetStrokeBrush.
                ArgbColor3 backgroundColor = reader.ReadByteTuple();
                GetDrawingContext().SetFillBrush(backgroundColor);
                break;
            case ContainerKind.SetBkMode:
                GetDrawingContext().SetScaleMode((SamplingMode)reader.ReadInt16());
                break;
            case ContainerKind.SetTextColor:
                GetDrawingContext().SetStrokeBrush(reader.ReadByteTuple());
                break;
            case ContainerKind.SetTextAlign:
                GetDrawingContext().SetTextAlign((TextAlign2)reader.ReadUInt16());
                break;
            case ContainerKind.SetTextCharExtra:
                ReadSetTextCharExtra();
                break;
            case ContainerKind.SetPolyFillMode:
                ReadSetPolyFillMode();
                break;
            case ContainerKind.SetRop2:
                ReadSetRop2();
                break;
            case ContainerKind.MoveTo:
                ReadMoveTo();
                break;
            case ContainerKind.LineTo:
                ReadLineTo();
                break;
            case ContainerKind.Polygon:
                ReadPolygon();
                break;
            case ContainerKind.Polyline:
                ReadPolyline();
                break;
            case ContainerKind.PolyPolygon:
                ReadPolyPolygon();
                break;
            case ContainerKind.Rectangle:
                target.DrawRectangle(reader.ReadRectangleReversed());
                break;
            case ContainerKind.RoundRect:
                ReadRoundRect();
                break;
            case ContainerKind.Ellipse:
                ReadEllipse();
                break;
            case ContainerKind.Arc:
                ReadArc();
                break;
            case ContainerKind.Pie:
                ReadPie();
                break;
            case ContainerKind.Chord:
                ReadChord();
                break;
            case ContainerKind.SetPixel:
                ReadSetPixel();
                break;
            case ContainerKind.TextOut:
                ReadTextOut();
                break;
            case ContainerKind.ExtTextOut:
                ReadExtTextOut();
                break;
            case ContainerKind.StretchDib:
                ReadStretchDib(header.GetPayloadLength());
                break;
            case ContainerKind.DibStretchBlt:
                ReadDibStretchBlt(header.GetPayloadLength());
                break;
            case ContainerKind.DibBitBlt:
                ReadDibBitBlt(header.GetPayloadLength());
                break;
            case ContainerKind.PatBlt:
                ReadPatBlt();
                break;
            case ContainerKind.FillRegion:
                ReadFillRegion();
                break;
            case ContainerKind.FrameRegion:
                ReadFrameRegion();
                break;
            case ContainerKind.InvertRegion:
                ReadInvertRegion();
                break;
            case ContainerKind.PaintRegion:
                ReadPaintRegion();
                break;
            case ContainerKind.SelectClipRegion:
                ReadSelectClipRegion();
                break;
            case ContainerKind.IntersectClipRect:
                target.GetPlaybackState().GetDrawingContext().ClipToRectangle(reader.ReadRectangleReversed());
                break;
            case ContainerKind.ExcludeClipRect:
                target.GetPlaybackState().GetDrawingContext().ExcludeRectangle(reader.ReadRectangleReversed());
                break;
            case ContainerKind.OffsetClipRgn:
                target.GetPlaybackState().GetDrawingContext().SetClipExtent(reader.ReadSizeF());
                break;
            // Flood fills are recognized, but they are only logged by name.
            case ContainerKind.FloodFill:
            case ContainerKind.ExtFloodFill:
                LogUnsupportedRecord(header.GetRecordType());
                break;
            // These record types have no effect; Play still skips their payload afterwards.
            case ContainerKind.RealizePalette:
            case ContainerKind.SetPaletteEntries:
            case ContainerKind.SetRelAbs:
            case ContainerKind.SetStretchBltMode:
            case ContainerKind.ResizePalette:
            case ContainerKind.SetLayout:
            case ContainerKind.SetTextJustification:
            case ContainerKind.SetMapperFlags:
            case ContainerKind.SelectPalette:
            case ContainerKind.AnimatePalette:
            case ContainerKind.Escape:
            case ContainerKind.SetDibToDev:
                break;
            // Unknown types are logged by their numeric value rather than by name.
            default:
                LogUnknownRecord(recordType);
                break;
        }

        return true;
    }

    private void LogUnsupportedRecord(ContainerKind recordType)
    {
        string recordName = RecordNameFormatter.GetName(recordType);
        GetLogger().Log(LogLevel3.Warning, LogCategory.Rendering, "'{0}' record is not supported.", recordName);
    }

    private void LogUnknownRecord(ContainerKind recordType)
    {
        GetLogger().Log(LogLevel3.Warning, LogCategory.Rendering, "Record with '{0}' type is not supported.", (int)recordType);
    }

    /// <summary>
    /// Loads the move to record.
    /// </summary>
    private void ReadMoveTo()
    {
        GetDrawingContext().SetOrigin(reader.ReadPointF());
    }

    /// <summary>
    /// Loads the line to record.
    /// </summary>
    private void ReadLineTo()
    {
        // The point both ends the drawn line and becomes the new origin, so successive LineTo
        // records chain from each other.
        PointF point = reader.ReadPointF();
        target.DrawLineTo(point);
        GetDrawingContext().SetOrigin(point);
    }

    /// <summary>
    /// Loads the fill region record.
    /// </summary>
    private void ReadFillRegion()
    {
        // When the slot is empty or holds something other than a region, the record does nothing;
        // otherwise the brush index selects the fill through GetRenderOutput.
        int regionIndex = reader.ReadUInt16();
        int brushIndex = reader.ReadUInt16();
        RegionRecord region = GetObjectTable()[regionIndex] as RegionRecord;
        if (region == null)
        {
            return;
        }
        target.DrawRegion(region, null, GetDrawingContext().GetRenderOutput(brushIndex));
    }

    private void ReadFrameRegion()
    {
        int regionIndex = reader.ReadUInt16();
        int brushIndex = reader.ReadUInt16();
        // Of the two 16-bit size values, only the second is used as the pen width; the first is
        // read and discarded.
        reader.ReadInt16();
        int width = reader.ReadInt16();
        // The pen is built before the region lookup, so the whole payload is read even when the
        // region is missing.
        Pen2 pen = new Pen2(GetDrawingContext().GetRenderOutput(brushIndex), width);
        RegionRecord region = GetObjectTable()[regionIndex] as RegionRecord;
        if (region == null)
        {
            return;
        }
        target.DrawRegion(region, pen, null);
    }

    private void ReadInvertRegion()
    {
        int regionIndex = reader.ReadUInt16();
        RegionRecord region = GetObjectTable()[regionIndex] as RegionRecord;
        if (region == null)
        {
            return;
        }
        // Inversion is drawn as a black outline with no fill.
        target.DrawRegion(region, new Pen2(ArgbColor3.Black), null);
    }

    private void ReadPaintRegion()
    {
        int regionIndex = reader.ReadUInt16();
        RegionRecord region = GetObjectTable()[regionIndex] as RegionRecord;
        if (region == null)
        {
            return;
        }
        // The fill is the current drawing tool output rather than a brush chosen by index.
        target.DrawRegion(region, null, GetDrawingContext().GetDrawingToolOutput());
    }

    private void ReadCreatePalette()
    {
        // A palette record puts an empty RenderOptions5 into the object table; none of the palette
        // payload is read.
        RenderOptions5 palette = new RenderOptions5();
        GetObjectTable().AddObject(palette);
    }

    private void ReadCreateRegion()
    {
        RegionRecord region = new RegionRecord();
        region.ReadBinary(reader);
        GetObjectTable().AddObject(region);
    }

    private void ReadCreatePenIndirect()
    {
        RenderOptions5 pen = new RenderOptions5();
        pen.ReadFrom(reader);
        GetObjectTable().AddObject(pen);
    }

    private void ReadCreateBrushIndirect()
    {
        PriorityItemBase brush = RecordReader.ReadRecord(reader);
        GetObjectTable().AddObject(brush);
    }

    private void ReadCreateFontIndirect()
    {
        FontRecord font = new FontRecord(false);
        font.ReadFromBinary(reader);
        GetObjectTable().AddObject(font);
    }

    private void ReadCreatePatternBrush()
    {
        PriorityItemBase brush = RecordReader.ReadRemainder(reader);
        GetObjectTable().AddObject(brush);
    }

    private void ReadDibCreatePatternBrush()
    {
        // The pattern brush is read with the record's payload length as its size.
        PriorityItemBase brush = RecordReader.ReadSizedRecord(reader, header.GetPayloadLength());
        GetObjectTable().AddObject(brush);
    }

    /// <summary>
    /// Loads the polyfill mode.
    /// </summary>
    private void ReadSetPolyFillMode()
    {
        GetDrawingContext().SetFillMode((PathFillMode)reader.ReadUInt16());
    }

    private void ReadSetRop2()
    {
        GetDrawingContext().SetRotation((BlendMode)reader.ReadUInt16());
    }

    private void ReadSetTextCharExtra()
    {
        int charExtra = reader.ReadInt16();
        GetDrawingContext().SetCharSpacing(charExtra);
    }

    private void ReadTextOut()
    {
        // The string is decoded from textLength units using the current font's character set; an
        // odd length is followed by one padding byte, so a length of 5 skips one byte before the
        // point is read.
        int textLength = reader.ReadUInt16();
        string text = reader.ReadEncodedString(textLength, GetDrawingContext().GetFontObject().GetCharSet());
        if (FloatComparer.IsOdd(textLength))
        {
            reader.BaseStream.Position += 1;
        }
        PointF location = reader.ReadPointF();
        ShapedText shapedText = ShapedText.CreateFromText(text, false, null, target.GetPlaybackState());
        DrawText(location, shapedText, null);
    }

    private void DrawText(PointF location, ShapedText text, PathBuilder clip)
    {
        // Scale factors come from the page transform. For non-placeable metafiles, or fonts with a
        // nonzero escapement, they are reduced to their sign, so 2.5 and -0.5 become 1 and -1 and
        // only flips are kept.
        float coef = GetDrawingContext().GetPageTransform().GetScaleFactors().GetScaleX();
        float coefy = GetDrawingContext().GetPageTransform().GetScaleFactors().GetScaleY();

        if (!GetOptions().IsPlaceable() || GetDrawingContext().GetFontObject().GetEscapement() != 0)
        {
            coef = Math.Sign(coef);
            coefy = Math.Sign(coefy);
        }

        target.DrawText(location, text, TextEncoding2.Ansi, coef, coefy, clip);
    }

    private void ReadExtTextOut()
    {
        // The payload is read in this order: location, length, options, an optional rectangle,
        // text or glyphs, padding, then optional offsets.
        PointF location = reader.ReadPointF();
        int textLength = reader.ReadUInt16();
        ExtTextOutOptions options = (ExtTextOutOptions)reader.ReadInt16();
        bool opaque = (options & ExtTextOutOptions.Opaque) != 0;
        bool clipped = (options & ExtTextOutOptions.Clipped) != 0;
        bool rightToLeft = (options & ExtTextOutOptions.RtlReading) != 0;
        bool glyphIndex = (options & ExtTextOutOptions.GlyphIndex) != 0;

        RectangleF clipRect = RectangleF.Empty;
        // The rectangle is present when either Opaque or Clipped is set; Opaque fills it first,
        // and Clipped turns it into the clip path passed to DrawText.
        if (opaque | clipped)
        {
            clipRect = reader.ReadRectangleLtrb();
        }
        if (opaque)
        {
            target.DrawFilledRectangle(clipRect);
        }

        PathBuilder clip = null;
        if (clipped)
        {
            clip = PathBuilder.FromRectangle(clipRect);
        }

        string text = null;
        int[] glyphs = null;
        if (glyphIndex)
        {
            // With GlyphIndex set, the payload holds 16-bit glyph ids instead of encoded text, and
            // text stays null.
            glyphs = reader.ReadInt16Values(textLength);
        }
        else
        {
            text = reader.ReadEncodedString(textLength, GetDrawingContext().GetFontObject().GetCharSet());
        }

        // An odd count is padded by one byte, which is skipped before the offset array.
        if (FloatComparer.IsOdd(textLength))
        {
            reader.ReadByte();
        }

        PointFList offsets = ReadCharacterOffsets(textLength, text, options);
        ShapedText shapedText = glyphIndex
            ? ShapedText.Build(glyphs, offsets, target.GetPlaybackState())
            : ShapedText.CreateFromText(text, rightToLeft, offsets, target.GetPlaybackState());
        DrawText(location, shapedText, clip);
    }

    private PointFList ReadCharacterOffsets(int textLength, string text, ExtTextOutOptions options)
    {
        // Each offset entry is 2 bytes, or 4 when Pdy adds a dy, so 5 characters need 10 or 20
        // bytes; if less than that remains in the record, null is returned.
        int requiredBytes = (options & ExtTextOutOptions.Pdy) != 0 ? 4 * textLength : 2 * textLength;
        if (header.GetRemainingBytes() < requiredBytes)
        {
            return null;
        }

        PointFList offsets = new PointFList(textLength);
        // When no text was decoded (the glyph case), one entry is read per glyph.
        if (text == null)
        {
            for (int i = 0; i < textLength; i++)
            {
                offsets.Add(ReadOffset(options, 1));
            }
            return offsets;
        }
        foreach (int codePoint in new CodePointEnumerator(text))
        {
            // For text, a code point that encodes to several bytes in the font's character set
            // owns that many entries, and their values are summed; a 2-byte character consumes two
            // dx values and yields their sum.
            int count = (options & ExtTextOutOptions.GlyphIndex) != 0
                ? 1
                : GetDrawingContext().GetFontObject().GetCharSet().GetByteCount(codePoint);
            offsets.Add(ReadOffset(options, count));
        }
        return offsets;
    }

    private PointF ReadOffset(ExtTextOutOptions options, int count)
    {
        int dx = 0;
        int dy = 0;
        for (int i = 0; i < count; i++)
        {
            dx += reader.ReadInt16();
            // Each dy value is negated as it is read; without Pdy, dy stays 0.
            dy += (options & ExtTextOutOptions.Pdy) != 0 ? -reader.ReadInt16() : 0;
        }
        return new PointF(dx, dy);
    }

    private void ReadSetPixel()
    {
        ArgbColor3 color = reader.ReadByteTuple();
        PointF point = reader.ReadPointF();
        target.DrawPointMarker(point, color);
    }

    private void ReadPolyline()
    {
        target.DrawPolyline(reader.ReadCountedPointFArray());
    }

    private void ReadPolygon()
    {
        target.DrawPolygon(reader.ReadCountedPointFArray());
    }

    private void ReadPolyPolygon()
    {
        target.DrawPolyPolygon(reader.ReadPointFArrays());
    }

    private void ReadArc()
    {
        // The end point is stored before the start point, and the rectangle comes after both.
        PointF end = reader.ReadPointF();
        PointF start = reader.ReadPointF();
        RectangleF rectangle = reader.ReadRectangleReversed();
        target.DrawArc(rectangle, start, end);
    }

    /// <summary>
    /// Loads the ellipse record.
    /// </summary>
    private void ReadEllipse()
    {
        target.DrawEllipse(reader.ReadRectangleReversed());
    }

    private void ReadPie()
    {
        PointF end = reader.ReadPointF();
        PointF start = reader.ReadPointF();
        RectangleF rectangle = reader.ReadRectangleReversed();
        // Pie normalizes its bounding rectangle before drawing, whereas Arc and Chord pass the
        // rectangle as read.
        rectangle = FloatComparer.Normalize(rectangle);
        target.DrawPie(rectangle, start, end);
    }

    private void ReadChord()
    {
        PointF end = reader.ReadPointF();
        PointF start = reader.ReadPointF();
        RectangleF rectangle = reader.ReadRectangleReversed();
        target.DrawChord(rectangle, start, end);
    }

    /// <summary>
    /// Loads the meta file roundrectangle.
    /// </summary>
    private void ReadRoundRect()
    {
        // The corner size comes before the rectangle in the payload.
        SizeF size = reader.ReadSizeF();
        RectangleF rectangle = reader.ReadRectangleReversed();
        target.DrawRoundRectangle(rectangle, size);
    }

    private void ReadStretchDib(int recordSize)
    {
        // Bytes read are counted so that the rest of the payload becomes the bitmap size: the
        // 4-byte raster operation plus a skipped 2-byte value make 6, and two 8-byte rectangles
        // make 16, so a 100-byte payload leaves 78 bitmap bytes.
        int consumed = 0;
        BlendMode2 rasterOperation = (BlendMode2)reader.ReadInt32();
        reader.ReadUInt16();
        consumed += 6;
        RectangleF sourceRect = reader.ReadRectangleXywh();
        RectangleF destRect = reader.ReadRectangleXywh();
        consumed += 16;
        DrawBitmap(rasterOperation, sourceRect, destRect, true, recordSize - consumed, false);
    }

    private void ReadDibStretchBlt(int recordSize)
    {
        int consumed = 0;
        // HasBitmap decides from the record size whether a bitmap follows; without one, an extra
        // 16-bit value is skipped before the destination rectangle. A 100-byte payload with a
        // bitmap leaves 80 bitmap bytes.
        bool hasBitmap = HasBitmap(recordSize, ContainerKind.DibStretchBlt);
        BlendMode2 rasterOperation = (BlendMode2)reader.ReadInt32();
        RectangleF sourceRect = reader.ReadRectangleXywh();
        consumed += 12;
        if (!hasBitmap)
        {
            reader.ReadInt16();
            consumed += 2;
        }
        RectangleF destRect = reader.ReadRectangleXywh();
        consumed += 8;
        DrawBitmap(rasterOperation, sourceRect, destRect, hasBitmap, recordSize - consumed, true);
    }

    private void ReadDibBitBlt(int recordSize)
    {
        int consumed = 0;
        bool hasBitmap = HasBitmap(recordSize, ContainerKind.DibBitBlt);
        BlendMode2 rasterOperation = (BlendMode2)reader.ReadInt32();
        // The source y is stored before x; the source rectangle takes its width and height from
        // the destination rectangle.
        float ySrc = reader.ReadUInt16();
        float xSrc = reader.ReadUInt16();
        consumed += 8;
        if (!hasBitmap)
        {
            reader.ReadInt16();
            consumed += 2;
        }
        RectangleF destRect = reader.ReadRectangleXywh();
        consumed += 8;
        RectangleF sourceRect = new RectangleF(xSrc, ySrc, destRect.Width, destRect.Height);
        DrawBitmap(rasterOperation, sourceRect, destRect, hasBitmap, recordSize - consumed, false);
    }

    /// <summary>
    /// The raster operation selects the handling. SrcCopy draws the bitmap. The source-combining
    /// modes pass the operation to DrawImage only when IsRecursive; otherwise the bitmap is drawn
    /// plainly and the operation is logged. Pattern modes fill the destination, Dest does nothing,
    /// and any other mode is logged. Each log also enables the context, which can stop Play.
    /// </summary>
    private void DrawBitmap(BlendMode2 rasterOperation, RectangleF sourceRect, RectangleF destRect, bool hasBitmap, int bitmapSize, bool monochromePalette)
    {
        byte[] bitmap;
        switch (rasterOperation)
        {
            case BlendMode2.SrcCopy:
                if (hasBitmap)
                {
                    bitmap = ReadBitmap(bitmapSize, monochromePalette);
                    if (bitmap != null)
                    {
                        target.DrawImage(sourceRect, destRect, bitmap);
                    }
                    // A null result from ReadBitmap means there are no pixel bytes, and the image
                    // is skipped without logging.
                    return;
                }
                LogUnsupportedRasterOperation(rasterOperation);
                return;
            case BlendMode2.SrcErase:
            case BlendMode2.SrcInvert:
            case BlendMode2.SrcAnd:
            case BlendMode2.MergePaint:
            case BlendMode2.SrcPaint:
                if (IsRecursive())
                {
                    if (hasBitmap)
                    {
                        bitmap = ReadBitmap(bitmapSize, monochromePalette);
                        if (bitmap != null)
                        {
                            target.DrawImage(sourceRect, destRect, bitmap, rasterOperation);
                        }
                        return;
                    }
                    LogUnsupportedRasterOperation(rasterOperation);
                    return;
                }
                bitmap = ReadBitmap(bitmapSize, monochromePalette);
                if (bitmap != null)
                {
                    target.DrawImage(sourceRect, destRect, bitmap);
                }
                LogUnsupportedRasterOperation(rasterOperation);
                return;
            case BlendMode2.PatInvert:
            case BlendMode2.PatAnd:
                target.FillRectangle(destRect);
                LogUnsupportedRasterOperation(rasterOperation);
                return;
            case BlendMode2.PatCopy:
                target.FillRectangle(destRect);
                return;
            case BlendMode2.Dest:
                return;
            default:
                LogUnsupportedRasterOperation(rasterOperation);
                return;
        }
    }

    private byte[] ReadBitmap(int bitmapSize, bool monochromePalette)
    {
        // The start position is saved so that the general path can rewind and let ImageDecoder
        // read the DIB header itself.
        long startPosition = reader.BaseStream.Position;
        BlockHeader dibHeader = DibHeader.Read(reader);
        // If nothing remains after subtracting the header and color table sizes from the bitmap
        // size, there is no pixel data and null is returned.
        if (bitmapSize - dibHeader.ComputeSize() - dibHeader.GetColorTableSize() <= 0)
        {
            return null;
        }
        // For a 1-bit DIB with an 8-byte color table in a monochrome-palette record, the two
        // stored colors are read, and the palette passed to the decoder comes from GetPalettePair
        // using the drawing context's colors.
        if (monochromePalette && dibHeader.GetBitCount() == 1 && dibHeader.GetColorTableSize() == 8)
        {
            ArgbColor3 first = reader.ReadByteTuple();
            ArgbColor3 second = reader.ReadByteTuple();
            return ImageDecoder.Decode((DibHeader)dibHeader, GetPalettePair(first, second), reader, bitmapSize - dibHeader.ComputeSize() - dibHeader.GetColorTableSize());
        }
        reader.BaseStream.Position = startPosition;
        return ImageDecoder.Decode(reader, bitmapSize);
    }

    internal ArgbColor3[] GetPalettePair(ArgbColor3 first, ArgbColor3 second)
    {
        // The pair always consists of the stroke brush and the active brush; CompareAxes only
        // decides their order, with the stroke brush first when it returns true.
        if (RecordReader.CompareAxes(first, second))
        {
            return new ArgbColor3[] { GetDrawingContext().GetStrokeBrush(), GetDrawingContext().GetActiveBrush() };
        }
        ArgbColor3[] palette = new ArgbColor3[2];
        palette[0] = GetDrawingContext().GetActiveBrush();
        palette[1] = GetDrawingContext().GetStrokeBrush();
        return palette;
    }

    private void LogUnsupportedRasterOperation(BlendMode2 rasterOperation)
    {
        GetLogger().Log(LogLevel3.Warning, LogCategory.Rendering, "{0} raster operation is not supported.", RecordNameFormatter.GetName(rasterOperation));
        // Enabling the context lets Play stop at the next record once IsCached also reports true.
        GetContext().SetEnabled(true);
    }

    private void ReadPatBlt()
    {
        BlendMode2 rasterOperation = (BlendMode2)reader.ReadInt32();
        RectangleF rectangle = reader.ReadRectangleXywh();
        // Dest leaves the destination unchanged, so only other operations fill the rectangle.
        if (rasterOperation != BlendMode2.Dest)
        {
            target.FillRectangle(rectangle);
        }
    }

    private void ReadSelectClipRegion()
    {
        int regionIndex = reader.ReadUInt16();
        object regionObject = GetObjectTable()[regionIndex];
        if (!(regionObject is RegionRecord))
        {
            return;
        }
        RegionRecord region = (RegionRecord)regionObject;
        // The region's cells are unioned starting from an empty region, and the result replaces
        // the current clip through ClipToShape with Copy; a slot holding no region leaves the clip
        // as it is.
        Region2 clipRegion = Region2.CreateEmpty();
        for (int i = 0; i < region.GetCells().GetCount(); i++)
        {
            clipRegion = clipRegion.Union(region.GetCells()[i]);
        }
        target.GetPlaybackState().GetDrawingContext().ClipToShape(clipRegion, ClipOperation.Copy);
    }

    /// <summary>
    /// Lets subclasses that override DispatchRecord read payloads; it holds the reader from the
    /// most recent Play.
    /// </summary>
    protected ShapeBinaryReader GetRecordReader()
    {
        return reader;
    }

    private static bool HasBitmap(int recordSize, ContainerKind recordType)
    {
        // Compares half of the payload length plus 6 with the record type's high byte plus 3, and
        // reports a bitmap only when they differ. For a 16-byte payload the left side is (16 + 6)
        // / 2 = 11, so a type whose high byte is 8 gives false.
        return (recordSize + 6) / 2 != ((int)recordType >> 8) + 3;
    }

    private DrawingContext2 GetDrawingContext()
    {
        // Goes through target, so it works only while Play is running.
        return target.GetPlaybackState().GetDrawingContext();
    }

    private WmfObjectTable GetObjectTable()
    {
        return target.GetPlaybackState().GetObjectTable();
    }

    protected RecordHeader2 GetRecordParser()
    {
        return header;
    }
}
