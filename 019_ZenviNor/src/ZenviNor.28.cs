/// <summary>
/// Replays a binary record stream of Windows enhanced-metafile records onto a drawing device, and
/// the same file also traces 1-bit grids into outlines and adapts a parser base to a row table.
/// Build seeks to the context's start offset and reads an 8-byte header (type, size) per record.
/// ProcessRecord reads the body and forwards it to Device drawing calls, to the shared CanvasState
/// from GetState, or to AddCommand for created objects. Build then jumps to the record's declared
/// end, so a handler may read less than the full record without losing sync. OutlineTracer2 turns
/// each horizontal run of set bits into a five-vertex rectangle in a DrawingModel, and
/// WrappedCursor drives parser recovery and error text from an IObjectTable.
/// </summary>
internal sealed class CommandReplayer : ShapeRendererBase
{
    /// <summary>
    /// Net count of SaveDC minus RestoreDC records seen so far; it moves in step with the PushState
    /// and PopState calls in ProcessRecord.
    /// </summary>
    private int saveDepth;
    /// <summary>
    /// Created in Build over the context stream; every Read* handler below consumes from it, so
    /// they only work while Build's loop is running.
    /// </summary>
    private ExtendedBinaryReader reader;

    protected override void Build()
    {
        // The stream comes from the context and is read in place from the context's start offset
        // rather than from position zero.
        System.IO.Stream stream = GetContext().GetStream();
        stream.Position = (long)GetContext().GetStartOffset();
        reader = new ExtendedBinaryReader(stream);
        while (stream.Position < stream.Length)
        {
            // A record header needs 8 bytes, so a truncated tail ends replay instead of throwing
            // at end of stream.
            if (stream.Position + 8L > stream.Length)
            {
                break;
            }
            int recordEnd;
            int recordStart = (int)stream.Position;
            EmfRecordType type = (EmfRecordType)reader.ReadInt32();
            int size = reader.ReadInt32();
            // A size below the header length cannot be valid; with size 0, for example, recordEnd
            // would equal recordStart and the seek below would re-read the same record forever.
            if (size < 8)
            {
                break;
            }
            // ProcessRecord returns false only for None and Eof records, which ends the replay.
            if (!ProcessRecord(type))
            {
                break;
            }
            // Example: a record at offset 100 with size 24 has its body from 108 to 124; if the
            // handler reads 12 bytes it stops at 120, and the seek moves to 124. The same seek
            // also pulls the position back if a handler read past the record.
            recordEnd = recordStart + size;
            if (stream.Position != recordEnd)
            {
                stream.Position = (long)recordEnd;
            }
        }
    }

    /// <summary>
    /// Maps each record type to its reader; the reader has already consumed the 8-byte header, so
    /// each handler starts at the record body. Types not listed fall through to return true and are
    /// skipped by Build's seek.
    /// </summary>
    private bool ProcessRecord(EmfRecordType type)
    {
        switch (type)
        {
            case EmfRecordType.BitBlt:
                ReadBitBlt();
                return true;
            case EmfRecordType.StretchBlt:
                ReadStretchBlt();
                return true;
            case EmfRecordType.StretchDIBits:
                ReadStretchDibits();
                return true;
            case EmfRecordType.ExcludeClipRect:
                // Several simple records are read inline: a rectangle, point or int is read and
                // passed straight to an inherited handler.
                ApplyRect(reader.ReadMatrix4());
                return true;
            case EmfRecordType.ExtSelectClipRgn:
                ReadExtSelectClipRegion();
                return true;
            case EmfRecordType.IntersectClipRect:
                ApplyClip(reader.ReadMatrix4());
                return true;
            case EmfRecordType.OffsetClipRgn:
                ApplyScaledPoint(reader.ReadPointF());
                return true;
            case EmfRecordType.SelectClipPath:
                ReadSelectClipPath();
                return true;
            case EmfRecordType.SetMetaRgn:
                ReadSetMetaRegion();
                return true;
            // These two are the only cases that stop the replay loop.
            case EmfRecordType.None:
            case EmfRecordType.Eof:
                return false;
            // Arc and ArcTo share one reader; the MovesCurrent flag makes ArcTo update the current
            // point afterwards.
            case EmfRecordType.Arc:
                ReadArc(PolyFlags.None);
                return true;
            case EmfRecordType.ArcTo:
                ReadArc(PolyFlags.MovesCurrent);
                return true;
            case EmfRecordType.Chord:
                ReadChord();
                return true;
            case EmfRecordType.Ellipse:
                ReadEllipse();
                return true;
            case EmfRecordType.ExtTextOutA:
                ReadExtTextOutA();
                return true;
            case EmfRecordType.ExtTextOutW:
                ReadExtTextOut();
                return true;
            case EmfRecordType.FillPath:
                ReadFillPath();
                return true;
            case EmfRecordType.FillRgn:
                ReadFillRegion();
                return true;
            case EmfRecordType.FrameRgn:
                ReadFrameRegion();
                return true;
            case EmfRecordType.LineTo:
                ApplyFinalStyle(reader.ReadPointI());
                return true;
            case EmfRecordType.PaintRgn:
                ReadPaintRegion();
                return true;
            case EmfRecordType.Pie:
                ReadPie();
                return true;
            // Compact selects 16-bit coordinates and MovesCurrent selects the variants that start
            // from and update the current point; the four Bezier cases cover every combination.
            case EmfRecordType.PolyBezier:
                ReadPolyBezier(PolyFlags.None);
                return true;
            case EmfRecordType.PolyBezier16:
                ReadPolyBezier(PolyFlags.Compact);
                return true;
            case EmfRecordType.PolyBezierTo:
                ReadPolyBezier(PolyFlags.MovesCurrent);
                return true;
            case EmfRecordType.PolyBezierTo16:
                ReadPolyBezier(PolyFlags.Compact | PolyFlags.MovesCurrent);
                return true;
            case EmfRecordType.PolyDraw:
                ReadPolyDraw(PolyFlags.None);
                return true;
            case EmfRecordType.PolyDraw16:
                ReadPolyDraw(PolyFlags.Compact);
                return true;
            case EmfRecordType.Polygon:
                ReadPolygon(PolyFlags.None);
                return true;
            case EmfRecordType.Polygon16:
                ReadPolygon(PolyFlags.Compact);
                return true;
            case EmfRecordType.Polyline:
                ReadPolyline(PolyFlags.None);
                return true;
            case EmfRecordType.Polyline16:
                ReadPolyline(PolyFlags.Compact);
                return true;
            case EmfRecordType.PolylineTo:
                ReadPolyline(PolyFlags.MovesCurrent);
                return true;
            case EmfRecordType.PolylineTo16:
                ReadPolyline(PolyFlags.Compact | PolyFlags.MovesCurrent);
                return true;
            case EmfRecordType.PolyPolygon:
                ReadPolyPolygon(PolyFlags.None);
                return true;
            case EmfRecordType.PolyPolygon16:
                ReadPolyPolygon(PolyFlags.Compact);
                return true;
            case EmfRecordType.PolyPolyline:
                ReadPolyPolyline(PolyFlags.None);
                return true;
            case EmfRecordType.PolyPolyline16:
                ReadPolyPolyline(PolyFlags.Compact);
                return true;
            case EmfRecordType.PolyTextOutW:
                ReadPolyTextOutW();
                return true;
            case EmfRecordType.PolyTextOutA:
                ReadPolyTextOut();
                return true;
            case EmfRecordType.Rectangle:
                ApplyBoundsFinal(reader.ReadMatrix4());
                return true;
            case EmfRecordType.RoundRect:
                ReadRoundRect();
                return true;
            case EmfRecordType.SetPixelV:
                ReadSetPixel();
                return true;
            case EmfRecordType.StrokeAndFillPath:
                ReadStrokeAndFillPath();
                return true;
            case EmfRecordType.StrokePath:
                ReadStrokePath();
                return true;
            case EmfRecordType.CreateBrushIndirect:
                ReadCreateBrushIndirect();
                return true;
            case EmfRecordType.CreateDibPatternBrushPt:
                ReadCreateDibPatternBrush();
                return true;
            case EmfRecordType.CreateMonoBrush:
                ReadCreateMonoBrush();
                return true;
            case EmfRecordType.CreatePalette:
                ReadCreatePalette();
                return true;
            case EmfRecordType.ExtCreatePen:
                ReadExtCreatePen();
                return true;
            case EmfRecordType.ExtCreateFontIndirectW:
                ReadCreateFont();
                return true;
            case EmfRecordType.CreatePen:
                ReadCreatePen();
                return true;
            case EmfRecordType.DeleteObject:
                // DeleteObject and SelectObject pass only the object index from the body to the
                // inherited handlers.
                AddIntCommand(reader.ReadInt32());
                return true;
            case EmfRecordType.SelectObject:
                SetOpacity(reader.ReadInt32());
                return true;
            case EmfRecordType.BeginPath:
                ReadBeginPath();
                return true;
            case EmfRecordType.CloseFigure:
                ReadCloseFigure();
                return true;
            case EmfRecordType.EndPath:
                ReadEndPath();
                return true;
            case EmfRecordType.InvertRgn:
                ReadInvertRegion();
                return true;
            case EmfRecordType.MoveToEx:
                FinishStyle(reader.ReadPointI());
                return true;
            // The argument stored in RestoreDC is not read, so each RestoreDC pops exactly one
            // saved state whatever its value.
            case EmfRecordType.RestoreDC:
                saveDepth--;
                PopState();
                return true;
            case EmfRecordType.SaveDC:
                PushState();
                saveDepth++;
                return true;
            // Viewport scaling starts from the current bounds size; window scaling below starts
            // from the state's bounds size, and both use the ratios read by ReadScale.
            case EmfRecordType.ScaleViewportExtEx:
                CommitOffset(ReadScale(GetBounds().GetSize()));
                return true;
            case EmfRecordType.ScaleWindowExtEx:
                ApplyTransform(ReadScale(GetState().GetBounds().GetSize()));
                return true;
            case EmfRecordType.SetBkColor:
                SetPenColor(reader.ReadRgbColor());
                return true;
            case EmfRecordType.SetBkMode:
                ApplyPath((BackgroundMode)reader.ReadInt32());
                return true;
            case EmfRecordType.SetIcmMode:
                ReadIcmMode();
                return true;
            case EmfRecordType.SetMapMode:
                ApplyTextFormat((MappingMode)reader.ReadInt32());
                return true;
            case EmfRecordType.SetPolyFillMode:
                ReadPolyFillMode();
                return true;
            case EmfRecordType.SetRop2:
                ReadRop2();
                return true;
            case EmfRecordType.SetStretchBltMode:
                ReadStretchBltMode();
                return true;
            case EmfRecordType.SetTextAlign:
                SetImage((TextAlignment)reader.ReadInt32());
                return true;
            case EmfRecordType.SetTextColor:
                SetFillColor(reader.ReadRgbColor());
                return true;
            case EmfRecordType.SetViewportExtEx:
                ApplyTranslation(reader.ReadPointF());
                return true;
            case EmfRecordType.SetViewportOrgEx:
                CommitStyle(reader.ReadPointI());
                return true;
            case EmfRecordType.SetWindowExtEx:
                ApplyTransform(reader.ReadPointF());
                return true;
            case EmfRecordType.SetWindowOrgEx:
                ApplyStyle(reader.ReadPointI());
                return true;
            case EmfRecordType.ModifyWorldTransform:
                ReadModifyWorldTransform();
                return true;
            case EmfRecordType.SetWorldTransform:
                ReadSetWorldTransform();
                return true;
        }
        // Record types without a case are treated as handled so replay continues past them.
        return true;
    }

    /// <summary>
    /// Reads the fixed StretchDIBits fields in order: bounds (discarded), destination origin,
    /// source rectangle, several skipped ints, bitmap header size, bits size, and destination size
    /// last. The bitmap bytes are then read from the current position, not from the offsets stored
    /// in the record.
    /// </summary>
    private void ReadStretchDibits()
    {
        reader.ReadMatrix4();
        int bitsSize;
        int destX = reader.ReadInt32();
        int destY = reader.ReadInt32();
        int srcX = reader.ReadInt32();
        int srcY = reader.ReadInt32();
        int srcWidth = reader.ReadInt32();
        int srcHeight = reader.ReadInt32();
        reader.ReadInt32();
        int headerSize = reader.ReadInt32();
        reader.ReadInt32();
        bitsSize = reader.ReadInt32();
        reader.ReadInt32();
        reader.ReadInt32();
        int destWidth = reader.ReadInt32();
        int destHeight = reader.ReadInt32();
        // The destination size is read after the source fields, so the rectangle can only be built
        // once all fixed fields are consumed.
        FloatRect destination = new FloatRect((float)destX, (float)destY, (float)destWidth, (float)destHeight);
        // A record with no pixel data only fills the destination rectangle.
        if (bitsSize == 0)
        {
            Device.FillRectangle(destination);
            return;
        }
        byte[] bits = ImageFormatDetector.ReadBitmapBytesWithPalette(reader, headerSize, bitsSize);
        FloatRect source = new FloatRect((float)srcX, (float)srcY, (float)srcWidth, (float)srcHeight);
        Device.DrawImage(source, destination, bits);
    }

    /// <summary>
    /// StretchBlt differs from BitBlt only by carrying an explicit source width and height.
    /// </summary>
    private void ReadStretchBlt()
    {
        ReadBlt(true);
    }

    /// <summary>
    /// Shared reader for BitBlt and StretchBlt. It reads destination, raster operation, source
    /// origin, a transform, a background colour and the bitmap header and bits sizes. It then
    /// either handles a record with no pixel data or reads the source size and bitmap bytes and
    /// draws them.
    /// </summary>
    private void ReadBlt(bool hasSourceSize)
    {
        reader.ReadMatrix4();
        ImageFormat2 rasterOperation;
        int bitsSize;
        int destX = reader.ReadInt32();
        int destY = reader.ReadInt32();
        int destWidth = reader.ReadInt32();
        int destHeight = reader.ReadInt32();
        rasterOperation = (ImageFormat2)reader.ReadInt32();
        int srcX = reader.ReadInt32();
        int srcY = reader.ReadInt32();
        Transform2 transform = reader.ReadBoundingBox3D();
        ArgbColor3 backColor = reader.ReadRgbColor();
        reader.ReadInt32();
        reader.ReadInt32();
        int headerSize = reader.ReadInt32();
        reader.ReadInt32();
        bitsSize = reader.ReadInt32();
        FloatRect destination = new FloatRect((float)destX, (float)destY, (float)destWidth, (float)destHeight);
        // Without pixel data, PatInvert only sets Initialized and draws nothing, SrcCopy and
        // PatCopy fill the destination, and every other raster operation is ignored.
        if (bitsSize == 0)
        {
            switch (rasterOperation)
            {
                case ImageFormat2.PatInvert:
                    Initialized = true;
                    return;
                case ImageFormat2.SrcCopy:
                case ImageFormat2.PatCopy:
                    break;
                default:
                    return;
            }
            Device.FillRectangle(destination);
            return;
        }
        // The explicit source size is read only when bitmap data exists; in the no-data path these
        // bytes are left for Build's seek. Example: a BitBlt with a 10x20 destination gets a 10x20
        // source.
        int srcWidth = hasSourceSize ? reader.ReadInt32() : destWidth;
        int srcHeight = hasSourceSize ? reader.ReadInt32() : destHeight;
        byte[] bits = ImageFormatDetector.ReadBitmapBytesWithPalette(reader, headerSize, bitsSize);
        FloatRect source = new FloatRect((float)srcX, (float)srcY, (float)srcWidth, (float)srcHeight);
        // DrawBitmap receives the raster operation and background colour along with the transform
        // so the device can combine source and destination itself.
        Device.DrawBitmap(source, destination, transform, backColor, rasterOperation, bits);
    }

    private void ReadBitBlt()
    {
        ReadBlt(false);
    }

    private void ReadStretchBltMode()
    {
        GetState().SetRenderQuality((StretchMode)reader.ReadInt32());
    }

    /// <summary>
    /// The transform is combined into the state according to the mode, and only then is the device
    /// told to refresh, so it picks up the updated matrix.
    /// </summary>
    private void ReadModifyWorldTransform()
    {
        Transform2 transform = reader.ReadBoundingBox3D();
        TransformMode mode = (TransformMode)reader.ReadInt32();
        GetState().ApplyTransform(transform, mode);
        Device.UpdateTransform();
    }

    /// <summary>
    /// Replaces the state's base transform outright; as with ModifyWorldTransform, the device
    /// refresh must follow the state change.
    /// </summary>
    private void ReadSetWorldTransform()
    {
        Transform2 transform = reader.ReadBoundingBox3D();
        GetState().SetBaseTransform(transform);
        Device.UpdateTransform();
    }

    /// <summary>
    /// Path records carry no body data that is used; each one maps directly to the device's path
    /// operation.
    /// </summary>
    private void ReadBeginPath()
    {
        Device.BeginPath();
    }

    private void ReadEndPath()
    {
        Device.EndPath();
    }

    private void ReadCloseFigure()
    {
        Device.CloseFigure();
    }

    private void ReadFillPath()
    {
        Device.FillPath();
    }

    private void ReadStrokePath()
    {
        Device.StrokePath();
    }

    private void ReadStrokeAndFillPath()
    {
        Device.StrokeAndFillPath();
    }

    /// <summary>
    /// The ICM mode value is stored on the state through SetStrokeStyle.
    /// </summary>
    private void ReadIcmMode()
    {
        GetState().SetStrokeStyle((IcmMode)reader.ReadInt32());
    }

    /// <summary>
    /// Skips the bounds and one int, then takes a brush index and fills the region with no pen,
    /// using the layout the state holds at that index.
    /// </summary>
    private void ReadFillRegion()
    {
        reader.ReadMatrix4();
        reader.ReadInt32();
        int brushIndex = reader.ReadInt32();
        ReaderState2 region = ReadRegionData();
        Device.DrawRegion(region, null, GetState().GetRunLayoutAt(brushIndex));
    }

    /// <summary>
    /// The brush index gives the frame's fill layout and the next int becomes the pen width; the
    /// int after it is read and dropped before the region data.
    /// </summary>
    private void ReadFrameRegion()
    {
        reader.ReadMatrix4();
        reader.ReadInt32();
        int brushIndex = reader.ReadInt32();
        int width = reader.ReadInt32();
        reader.ReadInt32();
        PenSettings pen = new PenSettings(GetState().GetRunLayoutAt(brushIndex), (float)width);
        ReaderState2 region = ReadRegionData();
        Device.DrawRegion(region, pen, null);
    }

    /// <summary>
    /// Inversion is drawn as a black outline with no fill.
    /// </summary>
    private void ReadInvertRegion()
    {
        reader.ReadMatrix4();
        reader.ReadInt32();
        ReaderState2 region = ReadRegionData();
        Device.DrawRegion(region, new PenSettings(ArgbColor3.Black), null);
    }

    /// <summary>
    /// Unlike FillRgn, PaintRgn uses the state's current layout rather than one picked by index.
    /// </summary>
    private void ReadPaintRegion()
    {
        reader.ReadMatrix4();
        reader.ReadInt32();
        ReaderState2 region = ReadRegionData();
        Device.DrawRegion(region, null, GetState().GetRunLayout());
    }

    /// <summary>
    /// Region data is parsed at the current reader position into a fresh ReaderState2.
    /// </summary>
    private ReaderState2 ReadRegionData()
    {
        ReaderState2 region = new ReaderState2();
        region.ReadRegions(reader);
        return region;
    }

    /// <summary>
    /// Any pending clip on the device is flushed first so the change applies to the current clip.
    /// For combining modes the new region is merged into the state's clip geometry and disposed
    /// afterwards; for Copy it replaces the clip, and a zero size clears it.
    /// </summary>
    private void ReadExtSelectClipRegion()
    {
        Device.FlushClip();
        int size = reader.ReadInt32();
        RegionMode mode = (RegionMode)reader.ReadInt32();
        if (mode != RegionMode.Copy)
        {
            // The using block releases the parsed region after it is merged; a mode without a case
            // still parses and disposes it without changing the clip.
            using (StoreHandle region = BinaryRecordReader5.ReadRecords(reader))
            {
                switch (mode)
                {
                    case RegionMode.And:
                        GetState().GetClipGeometry().Add(region);
                        return;
                    case RegionMode.Or:
                        GetState().GetClipGeometry().Remove(region);
                        return;
                    case RegionMode.Xor:
                        GetState().GetClipGeometry().Insert(region);
                        return;
                    case RegionMode.Diff:
                        GetState().GetClipGeometry().Attach(region);
                        return;
                    default:
                        return;
                }
            }
        }
        // A Copy with size 0 carries no region, so the clip is cleared instead of parsed.
        if (size == 0)
        {
            GetState().SetClipGeometry(null);
            return;
        }
        // In the Copy path the parsed region is stored in the state rather than disposed here.
        GetState().SetClipGeometry(BinaryRecordReader5.ReadRecords(reader));
    }

    private void ReadSelectClipPath()
    {
        RegionMode mode = (RegionMode)reader.ReadInt32();
        Device.SelectClipPath(mode);
    }

    /// <summary>
    /// Setting the meta region only clears the state's clip geometry here.
    /// </summary>
    private void ReadSetMetaRegion()
    {
        GetState().SetClipGeometry(null);
    }

    /// <summary>
    /// The fill mode is stored first and then read back from the state for the device, so state and
    /// device agree on the stored value.
    /// </summary>
    private void ReadPolyFillMode()
    {
        CanvasState state = GetState();
        state.SetAlignment((PolyFillMode)reader.ReadInt32());
        Device.SetFillMode(GetState().GetAlignment());
    }

    /// <summary>
    /// The ROP2 value is read as unsigned and stored as the state's edit mode.
    /// </summary>
    private void ReadRop2()
    {
        GetState().SetEditMode((MixMode)reader.ReadUInt32());
    }

    /// <summary>
    /// Reads four ints as x numerator, x denominator, y numerator, y denominator and scales the
    /// given size. Example: size (200, 100) with values 3, 2, 1, 4 gives (200 * 3 / 2, 100 * 1 / 4)
    /// = (300, 25).
    /// </summary>
    private FloatPoint ReadScale(FloatPoint size)
    {
        int firstValue = reader.ReadInt32();
        int secondValue = reader.ReadInt32();
        int thirdValue = reader.ReadInt32();
        int fourthValue = reader.ReadInt32();
        // A zero denominator would make the scale meaningless, so it raises an exception instead
        // of returning a value.
        if (secondValue == 0 || fourthValue == 0)
        {
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-922785338));
        }
        return new FloatPoint(size.GetX() * firstValue / secondValue, size.GetY() * thirdValue / fourthValue);
    }

    private void ReadExtTextOutA()
    {
        ReadExtTextOut();
    }

    /// <summary>
    /// Reads one text entry: reference point, character count, a skipped int, options, a skipped
    /// rectangle and int, then the characters. A zero count returns right after the count field.
    /// </summary>
    private void ReadEmrText()
    {
        Offset2D reference = reader.ReadPointI();
        int charCount = reader.ReadInt32();
        if (charCount == 0)
        {
            return;
        }
        reader.ReadInt32();
        int options = reader.ReadInt32();
        reader.ReadMatrix4();
        reader.ReadInt32();
        int[] glyphs;
        string text;
        // When bit 16 of the options is set the characters are glyph indices, read as 16-bit
        // values and mapped through the current font; otherwise they are read as a string of
        // charCount characters.
        if ((options & 16) != 0)
        {
            glyphs = reader.ReadInt16Array(charCount);
            text = DecodeGlyphs(glyphs);
        }
        else
        {
            text = reader.ReadUnicodeString(charCount);
        }
        Device.DrawText(reference, text);
    }

    /// <summary>
    /// Translates glyph indices to characters through the selected font's character set. If the
    /// state has no font metrics, font or character set, the text becomes empty rather than
    /// failing. Example: indices [5, 7] produce a two-character string.
    /// </summary>
    private string DecodeGlyphs(int[] glyphs)
    {
        if (GetState().GetFontMetrics() == null || GetState().GetFontMetrics().GetFont() == null || GetState().GetFontMetrics().GetFont().GetCharacterSet() == null)
        {
            return string.Empty;
        }
        CharacterSet characterSet = GetState().GetFontMetrics().GetFont().GetCharacterSet();
        System.Text.StringBuilder builder = new System.Text.StringBuilder(glyphs.Length);
        foreach (int glyph in glyphs)
        {
            builder.Append(characterSet.GetGlyph(glyph).GetCharacter());
        }
        return builder.ToString();
    }

    /// <summary>
    /// Skips the bounds, an int and two floats that precede the text entry.
    /// </summary>
    private void ReadExtTextOut()
    {
        reader.ReadMatrix4();
        reader.ReadInt32();
        reader.ReadSingle();
        reader.ReadSingle();
        ReadEmrText();
    }

    private void ReadPolyTextOutW()
    {
        ReadPolyTextOut();
    }

    /// <summary>
    /// Same header as ExtTextOut, followed by a count of text entries that are drawn one after
    /// another.
    /// </summary>
    private void ReadPolyTextOut()
    {
        reader.ReadMatrix4();
        reader.ReadInt32();
        reader.ReadSingle();
        reader.ReadSingle();
        int count = reader.ReadInt32();
        int index = 0;
        while (index < count)
        {
            ReadEmrText();
            index++;
        }
    }

    private void ReadRoundRect()
    {
        FloatRect bounds = reader.ReadMatrix4();
        FloatPoint corner = reader.ReadPointF();
        Device.DrawRoundRect(bounds, corner);
    }

    private void ReadSetPixel()
    {
        Offset2D point = reader.ReadPointI();
        ArgbColor3 color = reader.ReadRgbColor();
        Device.SetPixel(point, color);
    }

    /// <summary>
    /// Builds a copy one element longer with the current point first. Example: 3 points become 4,
    /// starting at the current point.
    /// </summary>
    private Offset2D[] PrependCurrentPoint(Offset2D[] points)
    {
        Offset2D[] result = new Offset2D[points.Length + 1];
        result[0] = GetPaint();
        points.CopyTo(result, 1);
        return result;
    }

    /// <summary>
    /// The To variants start at the current point and leave it on the last drawn vertex; the plain
    /// variants neither read nor change it.
    /// </summary>
    private void ReadPolyline(PolyFlags flags)
    {
        reader.ReadMatrix4();
        Offset2D[] points;
        if (IsCompact(flags))
        {
            points = reader.ReadShortPointArray();
        }
        else
        {
            points = reader.ReadPointArray();
        }
        // An empty point list draws nothing and leaves the current point unchanged.
        if (points.Length < 1)
        {
            return;
        }
        if (MovesCurrentPoint(flags))
        {
            points = PrependCurrentPoint(points);
            Device.DrawPolyline(points);
            SetPaint(points[points.Length - 1]);
            return;
        }
        Device.DrawPolyline(points);
    }

    /// <summary>
    /// For PolyBezierTo the prepended current point is the first curve's start. Example: 3 stored
    /// points plus the current point make the 4 points of one cubic curve.
    /// </summary>
    private void ReadPolyBezier(PolyFlags flags)
    {
        reader.ReadMatrix4();
        Offset2D[] points;
        if (IsCompact(flags))
        {
            points = reader.ReadShortPointArray();
        }
        else
        {
            points = reader.ReadPointArray();
        }
        if (points.Length < 1)
        {
            return;
        }
        if (MovesCurrentPoint(flags))
        {
            points = PrependCurrentPoint(points);
            Device.DrawBeziers(points);
            SetPaint(points[points.Length - 1]);
            return;
        }
        Device.DrawBeziers(points);
    }

    private void ReadPolyPolyline(PolyFlags flags)
    {
        reader.ReadMatrix4();
        // Compact records hold 16-bit coordinates; the choice affects only how the point arrays
        // are decoded.
        Offset2D[][] lines = IsCompact(flags) ? reader.ReadShortPointArrays() : reader.ReadPointArrays();
        Device.DrawPolyPolyline(lines);
    }

    private void ReadPolygon(PolyFlags flags)
    {
        reader.ReadMatrix4();
        Offset2D[] points = IsCompact(flags) ? reader.ReadShortPointArray() : reader.ReadPointArray();
        Device.DrawPolygon(points);
    }

    private void ReadPolyPolygon(PolyFlags flags)
    {
        reader.ReadMatrix4();
        if (IsCompact(flags))
        {
            Device.DrawPolyPolygon(reader.ReadShortPointArrays());
            return;
        }
        Device.DrawPolyPolygon(reader.ReadPointArrays());
    }

    /// <summary>
    /// Walks the point and type arrays together; each pass handles an optional move, an optional
    /// line and an optional Bezier in that order. A CloseFigure flag on a line point or on the last
    /// Bezier point ends the whole record.
    /// </summary>
    private void ReadPolyDraw(PolyFlags flags)
    {
        reader.ReadMatrix4();
        int index;
        Offset2D[] points;
        ByteEnum[] types;
        Offset2D[] curve;
        int count = reader.ReadInt32();
        if (IsCompact(flags))
        {
            points = reader.ReadShortPointArray(count);
        }
        else
        {
            points = reader.ReadPointArray(count);
        }
        types = reader.ReadByteEnumArray(count);
        index = 0;
        // Every check tests index against count first, so a record with count 0 makes one pass and
        // stops without touching the arrays.
        do
        {
            int iterationStart = index;
            if (index < count && (types[index] & ByteEnum.MoveTo) == ByteEnum.MoveTo)
            {
                // A move only updates the current point; nothing is drawn.
                SetPaint(points[index]);
                index++;
            }
            if (index < count && (types[index] & ByteEnum.LineTo) == ByteEnum.LineTo)
            {
                Device.LineTo(points[index]);
                SetPaint(points[index]);
                if ((types[index] & ByteEnum.CloseFigure) == ByteEnum.CloseFigure)
                {
                    break;
                }
                index++;
            }
            if (index < count && (types[index] & ByteEnum.BezierTo) == ByteEnum.BezierTo)
            {
                // A Bezier needs three points from the array; if fewer remain, the rest of the
                // record is dropped.
                if (index + 2 >= count)
                {
                    break;
                }
                // The curve starts at the current point. Example: at index 4 the curve is current,
                // p4, p5, p6; index ends on 6, becomes the new current point, then moves to 7.
                curve = new Offset2D[4];
                curve[0] = GetPaint();
                curve[1] = points[index];
                curve[2] = points[index = index + 1];
                curve[3] = points[index = index + 1];
                Device.DrawBeziers(curve);
                SetPaint(points[index]);
                if ((types[index] & ByteEnum.CloseFigure) == ByteEnum.CloseFigure)
                {
                    break;
                }
                index++;
            }
            // If no flag matched at this index, it is skipped here so the loop always advances.
            if (index == iterationStart)
            {
                index++;
            }
        }
        while (index < count);
    }

    /// <summary>
    /// The arc is drawn from the bounding rectangle and two radial points; only ArcTo moves the
    /// current point, to the end radial point.
    /// </summary>
    private void ReadArc(PolyFlags flags)
    {
        FloatRect bounds = reader.ReadMatrix4();
        Offset2D start = reader.ReadPointI();
        Offset2D end = reader.ReadPointI();
        Device.DrawArc(bounds, start, end);
        if ((flags & PolyFlags.MovesCurrent) == PolyFlags.MovesCurrent)
        {
            SetPaint(end);
        }
    }

    private void ReadEllipse()
    {
        FloatRect bounds = reader.ReadMatrix4();
        // Negative extents are made positive while the origin is kept. Example: x 10 with width
        // -40 becomes x 10 with width 40.
        bounds = new FloatRect(bounds.GetX(), bounds.GetY(), System.Math.Abs(bounds.GetWidth()), System.Math.Abs(bounds.GetHeight()));
        Device.DrawEllipse(bounds);
    }

    private void ReadChord()
    {
        FloatRect bounds = reader.ReadMatrix4();
        Offset2D start = reader.ReadPointI();
        Offset2D end = reader.ReadPointI();
        Device.DrawChord(bounds, start, end);
    }

    private void ReadPie()
    {
        FloatRect bounds = reader.ReadMatrix4();
        Offset2D start = reader.ReadPointI();
        Offset2D end = reader.ReadPointI();
        Device.DrawPie(bounds, start, end);
    }

    /// <summary>
    /// Each create record parses its object from the body and hands it to AddCommand; the reader
    /// method chosen depends on the record type.
    /// </summary>
    private void ReadCreateBrushIndirect()
    {
        TileRecord brush = new TileRecord();
        brush.ReadExtended(reader);
        AddCommand(brush);
    }

    private void ReadCreateDibPatternBrush()
    {
        TileRecord brush = new TileRecord();
        brush.ReadBlock(reader);
        AddCommand(brush);
    }

    /// <summary>
    /// Monochrome brushes use the same layout as DIB pattern brushes, so the same reader is reused.
    /// </summary>
    private void ReadCreateMonoBrush()
    {
        ReadCreateDibPatternBrush();
    }

    private void ReadCreateFont()
    {
        TextStyle2 font = new TextStyle2();
        font.ReadModernFormat(reader);
        AddCommand(font);
    }

    private void ReadCreatePen()
    {
        PenDescriptor pen = new PenDescriptor();
        pen.ReadVersionTwo(reader);
        AddCommand(pen);
    }

    private void ReadExtCreatePen()
    {
        PenDescriptor pen = new PenDescriptor();
        pen.ReadExtended(reader);
        AddCommand(pen);
    }

    private void ReadCreatePalette()
    {
        SymbolTable2 palette = new SymbolTable2();
        palette.Read(reader);
        AddCommand(palette);
    }

    /// <summary>
    /// Both helpers test one PolyFlags bit, so Compact and MovesCurrent can be combined freely.
    /// </summary>
    private static bool IsCompact(PolyFlags flags)
    {
        return (flags & PolyFlags.Compact) == PolyFlags.Compact;
    }

    private static bool MovesCurrentPoint(PolyFlags flags)
    {
        return (flags & PolyFlags.MovesCurrent) == PolyFlags.MovesCurrent;
    }
}

/// <summary>
/// Converts a packed 1-bit grid into rectangles: each horizontal run of set bits in a row becomes a
/// closed five-vertex outline added to the model's shapes. Coordinates are offset by the grid's
/// step values and multiplied by scale.
/// </summary>
internal sealed class OutlineTracer2
{
    /// <summary>
    /// Receives every vertex produced by AddSpan; vertices are appended to its shapes' entity list.
    /// </summary>
    private DrawingModel model;
    /// <summary>
    /// Size of one grid cell in output units.
    /// </summary>
    private double scale;

    public OutlineTracer2(DrawingModel model, double scale)
    {
        this.model = model;
        this.scale = scale;
    }

    /// <summary>
    /// Scans row by row with bits packed most-significant first. Example: with MaxX 10, row 1
    /// column 3 is bit 13, which is byte 1, offset 5, tested with mask 1 &lt;&lt; 2.
    /// </summary>
    public void TraceOutline(ResourceCatalog.GridRecord grid)
    {
        RunSpan span = RunSpan.Empty;
        for (int row = 0; row < grid.GetMaxY(); row++)
        {
            for (int column = 0; column < grid.GetMaxX(); column++)
            {
                int bitIndex = row * grid.GetMaxX() + column;
                // The division is done in double and truncated; for the non-negative indices here
                // this equals integer division by 8.
                int byteIndex = (int)(bitIndex / 8d);
                int bitOffset = bitIndex - byteIndex * 8;
                if ((grid.GetData()[byteIndex] & 1 << 7 - bitOffset) != 0)
                {
                    if (span.IsEmpty())
                    {
                        span = new RunSpan(column, row);
                    }
                    else
                    {
                        // endColumn is inclusive, so a run of three set bits from column 4 ends at
                        // column 6.
                        span.endColumn = span.endColumn + 1;
                    }
                }
                else if (!span.IsEmpty())
                {
                    AddSpan(grid, span);
                    span = RunSpan.Empty;
                }
            }
            // A run still open at the end of a row is emitted here, so runs never continue into
            // the next row.
            if (!span.IsEmpty())
            {
                AddSpan(grid, span);
                span = RunSpan.Empty;
            }
        }
    }

    /// <summary>
    /// Emits one rectangle per run. The right edge adds one cell because endColumn is inclusive,
    /// and rows grow downward while y grows upward. Example: StepX 2, StepY 5, scale 0.5, columns 3
    /// to 4 of row 1 give left 2.5, right 3, bottom 2, and vertices (2.5,2), (2.5,2.5), (3.5,2.5),
    /// (3.5,2), (2.5,2).
    /// </summary>
    private void AddSpan(ResourceCatalog.GridRecord grid, RunSpan span)
    {
        double left = (span.startColumn + grid.GetStepX()) * scale;
        double right = (span.endColumn + grid.GetStepX()) * scale;
        // This simplifies to (StepY - row) * scale; MaxY cancels out.
        double bottom = (grid.GetMaxY() - span.row - (grid.GetMaxY() - grid.GetStepY())) * scale;
        // The first and last vertices use different entity types from the three middle ones, and
        // the last repeats the first position to close the outline.
        model.GetShapes().GetEntities().Add(new CoordinatePoint(left, bottom));
        model.GetShapes().GetEntities().Add(new Point2D2(left, bottom + scale));
        model.GetShapes().GetEntities().Add(new Point2D2(right + scale, bottom + scale));
        model.GetShapes().GetEntities().Add(new Point2D2(right + scale, bottom));
        model.GetShapes().GetEntities().Add(new Point2D5(left, bottom));
    }

    /// <summary>
    /// One horizontal run of set bits in a single row; startColumn and endColumn are both
    /// inclusive.
    /// </summary>
    private struct RunSpan
    {
        public int startColumn;
        public int endColumn;
        public int row;

        public RunSpan(int column, int row)
        {
            startColumn = column;
            endColumn = startColumn;
            this.row = row;
        }

        /// <summary>
        /// The sentinel uses -1 for column and row, values no scanned cell can take.
        /// </summary>
        public static RunSpan Empty = new RunSpan(-1, -1);

        /// <summary>
        /// Only startColumn and row are compared; endColumn is ignored when checking for the
        /// sentinel.
        /// </summary>
        public bool IsEmpty()
        {
            if (startColumn != Empty.startColumn)
            {
                return false;
            }
            return row == Empty.row;
        }
    }
}

/// <summary>
/// Runs the inherited parser over an IObjectTable: lookahead, recovery and error reporting all read
/// rows from that table. Recovery skips rows by kind, tracking nesting, until it reaches the
/// sentinel or a closing kind at depth zero.
/// </summary>
internal sealed class WrappedCursor : MemoParserBase
{
    /// <summary>
    /// The table is both the parser's input, returned by GetInput, and the source of every
    /// lookahead row used below.
    /// </summary>
    protected internal IObjectTable objectTable;

    public WrappedCursor(IObjectTable table)
    {
        SetTable(table);
    }

    public WrappedCursor(IObjectTable table, ReaderState readerState)
        : base(readerState)
    {
        SetTable(table);
    }

    private void SetTable(IObjectTable table)
    {
        objectTable = table;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetSourceName()
    {
        return objectTable.GetLabel();
    }

    /// <summary>
    /// The counter is cast to IObjectTable, so any other ICounterState raises an
    /// InvalidCastException; the result is the row at lookahead 1.
    /// </summary>
    protected override object GetEmptyResult(ICounterState counter)
    {
        return ((IObjectTable)counter).GetRow(1);
    }

    /// <summary>
    /// The message places the failing rule's name between two resource strings, and the result
    /// wraps a ReferenceEntry holding the rule index.
    /// </summary>
    protected override object CreateResult(ICounterState counter, ReferenceResolutionException error, int ruleIndex, BitSet2 follow)
    {
        string message = ResourceStrings2.GetString(-923329092) + GetRuleNames()[ruleIndex] + ResourceStrings2.GetString(-923330420);
        return new ChainLink(new ReferenceEntry(ruleIndex, message));
    }

    /// <summary>
    /// The table is moved back to position 0 after the base reset, but only when one has been set.
    /// </summary>
    public override void ResetState()
    {
        base.ResetState();
        if (objectTable != null)
        {
            objectTable.Seek(0);
        }
    }

    /// <summary>
    /// Clears the end-of-stream and closed flags, then skips rows. A row at depth 0 is skipped on
    /// its own. Otherwise rows are skipped until the sentinel kind or a kind-3 row that brings
    /// nesting back to 0, and the final Reset moves past that row.
    /// </summary>
    public override void Recover(ICounterState counter)
    {
        state.isEndOfStream = false;
        state.isClosed = false;
        object row = objectTable.GetRow(1);
        if (objectTable.GetRows().GetDepth(row) == 0)
        {
            objectTable.Reset();
            return;
        }
        int nesting = 0;
        int kind = objectTable.GetRows().GetLength(row);
        // GetRow(1) is re-read after each Reset, so the loop relies on Reset exposing the next
        // row. Example: following kinds 2, 2, 3, 3 take nesting to 1, 2, 1, 0, and the loop stops
        // at the second 3.
        while (kind != ParseSentinels.NoneValue && (kind != 3 || nesting != 0))
        {
            objectTable.Reset();
            row = objectTable.GetRow(1);
            kind = objectTable.GetRows().GetLength(row);
            if (kind == 2)
            {
                nesting++;
            }
            else if (kind == 3)
            {
                nesting--;
            }
        }
        objectTable.Reset();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ICounterState GetInput()
    {
        return objectTable;
    }

    /// <summary>
    /// Failures carry the rule index and the input table so handlers can inspect where parsing
    /// stopped.
    /// </summary>
    protected internal override void ThrowFailure(ICounterState counter, int ruleIndex, BitSet2 follow)
    {
        throw new ParseFailureException(ruleIndex, (IObjectTable)counter);
    }

    /// <summary>
    /// Joins seven pieces: source name, resource-string separators, an extra string only when the
    /// error is resolved, and the error's start and end indices as text.
    /// </summary>
    public override string FormatPosition(ReferenceResolutionException error)
    {
        string[] parts = new string[7];
        parts[0] = GetSourceName2();
        parts[1] = ResourceStrings2.GetString(-923332415);
        parts[2] = error.isResolved ? ResourceStrings2.GetString(-923332386) : string.Empty;
        parts[3] = ResourceStrings2.GetString(-923330396);
        parts[4] = error.GetStartIndex().ToString();
        parts[5] = ResourceStrings2.GetString(-923330392);
        parts[6] = error.GetEndIndex().ToString();
        return string.Concat(parts);
    }

    /// <summary>
    /// The entry is first taken from the row kind at the error's key; if that yields nothing, one
    /// is built from the row's length and name before the base formatting runs.
    /// </summary>
    public override string DescribeError(ReferenceResolutionException error, string[] names)
    {
        IDynamicAccessor rows = ((IObjectTable)error.GetSource()).GetRows();
        error.SetEntry(rows.GetKind(error.GetKey()));
        if (error.GetEntry() == null)
        {
            error.SetEntry(new ReferenceEntry(rows.GetLength(error.GetKey()), rows.GetName(error.GetKey())));
        }
        return base.DescribeError(error, names);
    }

    /// <summary>
    /// Both methods pass the name and index together with the current lookahead row to the matching
    /// base notification.
    /// </summary>
    public void PushItem(string name, int index)
    {
        base.OnNamedValueSet(name, index, objectTable.GetRow(1));
    }

    public void InsertItem(string name, int index)
    {
        base.OnNamedValueChanged(name, index, objectTable.GetRow(1));
    }
}
