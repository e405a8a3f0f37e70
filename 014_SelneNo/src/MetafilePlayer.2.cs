/*
 * Plays back a stream of EMF records onto a drawing surface. Render places the context stream at
 * its start position, reads each record's type and size header, and dispatches the record through
 * ProcessRecord. It then seeks to the record start plus the size, so a handler that reads fewer or
 * more bytes still leaves the stream on the next record. Handlers pull their payload from one
 * shared reader. Each either updates the graphics state (transforms, clip, modes, current point,
 * saved states), draws through DrawSurface, or passes parsed brushes, pens, fonts and palettes to
 * AddCommand.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

/// <summary>
/// Reads and plays back EMF records
/// </summary>
internal sealed class MetafilePlayer : VectorRenderer3
{
    #region Fields

    /// <summary>
    /// Depth of SaveDC records not yet matched by RestoreDC.
    /// </summary>
    int _nestedStateLevel;

    /// <summary>
    /// Reader over the context stream, created fresh by each Render call. Every handler reads its
    /// payload from it, so handlers only work while Render is running.
    /// </summary>
    private GraphicsBinaryReader _emfPlusReader;

    #endregion

    #region .ctor

    public MetafilePlayer()
    {
    }

    #endregion

    /// <summary>
    /// Reads records until the stream ends, a header cannot fit, a size is impossible, or
    /// ProcessRecord reports an end record.
    /// </summary>
    protected override void Render()
    {
        Stream stream = GetContext().GetStream();
        // Playback starts at the context's start position, not at zero, so bytes before it are
        // never read.
        stream.Position = GetContext().GetStartPosition();
        _emfPlusReader = new GraphicsBinaryReader(stream);
        while (stream.Position < stream.Length)
        {
            // An 8-byte header (type, then size) must fit; with fewer bytes left the loop stops
            // rather than reading past the end.
            if (stream.Position + 8 > stream.Length)
            {
                // The last record was read
                break;
            }

            // Kept so the next record's position is computed from where this header began,
            // whatever the handler reads.
            long requestedRecordPosition = stream.Position;

            var emfPlusRecordType = (RecordType) _emfPlusReader.ReadInt32();
            int emfPlusRecordSize = _emfPlusReader.ReadInt32();
            // A size below 8 would not cover the header. The seek below would then move backwards
            // or stay put and loop on the same bytes, so playback stops.
            if (emfPlusRecordSize < 8)
            {
                // A record cannot be shorter than its own header
                break;
            }

            // False only for None and Eof records; every other type returns true, including
            // unhandled ones.
            if (!ProcessRecord(emfPlusRecordType))
            {
                break;
            }

            // Example: a record at 100 with size 36 whose handler read 20 payload bytes leaves the
            // stream at 128, and it is moved to 136, the next header. Unread trailing data and
            // reads that go too far are both realigned here.
            long readerPosAfterProcess = requestedRecordPosition + emfPlusRecordSize;
            if (stream.Position != readerPosAfterProcess)
            {
                stream.Position = readerPosAfterProcess;
            }
        }
    }

    /// <summary>
    /// The header has already been consumed, so each handler starts at the first payload byte.
    /// Simple records read their one value inline and pass it straight to a base-class setter or to
    /// DrawSurface.
    /// </summary>
    private bool ProcessRecord(RecordType emfPlusRecordType)
    {
        switch (emfPlusRecordType)
        {
            case RecordType.BitBlt:                 ProcessBitBlt(); break;
            case RecordType.StretchBlt:             ProcessStretchBlt(true); break;
            case RecordType.StretchDIBits:          ProcessStretchDIBits(); break;
            case RecordType.ExcludeClipRect:        FillRectangle(_emfPlusReader.ReadRectangleF()); break;
            case RecordType.ExtSelectClipRgn:       ProcessExtSelectClipRgn(); break;
            case RecordType.IntersectClipRect:      DrawRectangle(_emfPlusReader.ReadRectangleF()); break;
            case RecordType.OffsetClipRgn:          Translate2(_emfPlusReader.ReadSizeF()); break;
            case RecordType.SelectClipPath:         ProcessSelectClipPath(); break;
            case RecordType.SetMetaRgn:             ProcessSetMetaRgn(); break;

            // None and Eof end playback; Render stops without reading further.
            case RecordType.None:
            case RecordType.Eof:
                return false;

            // The DrawFlags passed here choose the point reader (Compact selects the
            // ReadPointF16Array readers) and whether drawing starts from, and updates, the current
            // point.
            case RecordType.Arc:                    ProcessArc(DrawFlags.None); break;
            case RecordType.ArcTo:                  ProcessArc(DrawFlags.FromCurrentPoint); break;
            case RecordType.Chord:                  ProcessChord(); break;
            case RecordType.Ellipse:                ProcessEllipse(); break;
            case RecordType.ExtTextOutA:            ProcessExtTextOutA(); break;
            case RecordType.ExtTextOutW:            ProcessExtTextOutW(); break;
            case RecordType.FillPath:               ProcessFillPath(); break;
            case RecordType.FillRgn:                ProcessFillRgn(); break;
            case RecordType.FrameRgn:               ProcessFrameRgn(); break;
            case RecordType.LineTo:                 LineTo(_emfPlusReader.ReadPointF()); break;
            case RecordType.PaintRgn:               ProcessPaintRgn(); break;
            case RecordType.Pie:                    ProcessPie(); break;
            case RecordType.PolyBezier:             ProcessPolyBezier(DrawFlags.None); break;
            case RecordType.PolyBezier16:           ProcessPolyBezier(DrawFlags.Compact); break;
            case RecordType.PolyBezierTo:           ProcessPolyBezier(DrawFlags.FromCurrentPoint); break;
            case RecordType.PolyBezierTo16:         ProcessPolyBezier(DrawFlags.Compact | DrawFlags.FromCurrentPoint); break;
            case RecordType.PolyDraw:               ProcessPolyDraw(DrawFlags.None); break;
            case RecordType.PolyDraw16:             ProcessPolyDraw(DrawFlags.Compact); break;
            case RecordType.Polygon:                ProcessPolygon(DrawFlags.None); break;
            case RecordType.Polygon16:              ProcessPolygon(DrawFlags.Compact); break;
            case RecordType.Polyline:               ProcessPolyline(DrawFlags.None); break;
            case RecordType.Polyline16:             ProcessPolyline(DrawFlags.Compact); break;
            case RecordType.PolylineTo:             ProcessPolyline(DrawFlags.FromCurrentPoint); break;
            case RecordType.PolylineTo16:           ProcessPolyline(DrawFlags.Compact | DrawFlags.FromCurrentPoint); break;
            case RecordType.PolyPolygon:            ProcessPolyPolygon(DrawFlags.None); break;
            case RecordType.PolyPolygon16:          ProcessPolyPolygon(DrawFlags.Compact); break;
            case RecordType.PolyPolyline:           ProcessPolyPolyline(DrawFlags.None); break;
            case RecordType.PolyPolyline16:         ProcessPolyPolyline(DrawFlags.Compact); break;
            case RecordType.PolyTextOutW:           ProcessPolyTextOutW(); break;
            case RecordType.PolyTextOutA:           ProcessPolyTextOutA(); break;
            case RecordType.Rectangle:              ClipRectangle(_emfPlusReader.ReadRectangleF()); break;
            case RecordType.RoundRect:              ProcessRoundRect(); break;
            case RecordType.SetPixelV:              ProcessSetPixelV(); break;
            case RecordType.StrokeAndFillPath:      ProcessStrokeAndFillPath(); break;
            case RecordType.StrokePath:             ProcessStrokePath(); break;

            // Object-creating records parse an object from the payload and hand it to AddCommand.
            // DeleteObject and SelectObject read only an int index and pass it on.
            case RecordType.CreateBrushIndirect:    ProcessCreateBrushIndirect(); break;
            case RecordType.CreateDibPatternBrushPt: ProcessCreateDibPatternBrush(); break;
            case RecordType.CreateMonoBrush:        ProcessCreateMonoBrush(); break;
            case RecordType.CreatePalette:          ProcessCreatePalette(); break;
            case RecordType.ExtCreatePen:           ProcessExtCreatePen(); break;
            case RecordType.ExtCreateFontIndirectW: ProcessExtCreateFont(); break;
            case RecordType.CreatePen:              ProcessCreatePen(); break;
            case RecordType.DeleteObject:           AddIntCommand(_emfPlusReader.ReadInt32()); break;
            case RecordType.SelectObject:           SetOpacity(_emfPlusReader.ReadInt32()); break;

            case RecordType.BeginPath:              ProcessBeginPath(); break;
            case RecordType.CloseFigure:            ProcessCloseFigure(); break;
            case RecordType.EndPath:                ProcessEndPath(); break;
            case RecordType.InvertRgn:              ProcessInvertRgn(); break;
            case RecordType.MoveToEx:               MoveTo(_emfPlusReader.ReadPointF()); break;

            // RestoreDC decrements the nesting count before restoring, and SaveDC increments it
            // after saving.
            case RecordType.RestoreDC:
                this._nestedStateLevel--;
                RestoreState();
                break;
            case RecordType.SaveDC:
                SaveState();
                this._nestedStateLevel++;
                break;

            // Both scale records multiply an existing extent by two fractions. The viewport record
            // scales the current bounds and the window record scales the state's window bounds.
            case RecordType.ScaleViewportExtEx:     SetSize(ReadScaledExtent(GetBounds().Size)); break;
            case RecordType.ScaleWindowExtEx:       SetScale(ReadScaledExtent(GetState().GetWindowBounds().Size)); break;
            case RecordType.SetBkColor:             SetColor(_emfPlusReader.ReadColor()); break;
            case RecordType.SetBkMode:              SetFont((MapMode)_emfPlusReader.ReadInt32()); break;
            case RecordType.SetIcmMode:             ProcessSetIcmMode(); break;
            case RecordType.SetMapMode:             ApplyTransform((TextAlignment)_emfPlusReader.ReadInt32()); break;
            case RecordType.SetPolyFillMode:        ProcessSetPolyFillMode(); break;
            case RecordType.SetROP2:                ProcessSetRop2(); break;
            case RecordType.SetStretchBltMode:      ProcessSetStretchBltMode(); break;
            case RecordType.SetTextAlign:           SetRenderHint((PolyFillMode)_emfPlusReader.ReadInt32()); break;
            case RecordType.SetTextColor:           SetFillColor(_emfPlusReader.ReadColor()); break;
            case RecordType.SetViewportExtEx:       ApplySize(_emfPlusReader.ReadSizeF()); break;
            case RecordType.SetViewportOrgEx:       SetLocation(_emfPlusReader.ReadPointF()); break;
            case RecordType.SetWindowExtEx:         SetScale(_emfPlusReader.ReadSizeF()); break;
            case RecordType.SetWindowOrgEx:         SetOffset(_emfPlusReader.ReadPointF()); break;
            case RecordType.ModifyWorldTransform:   ProcessModifyWorldTransform(); break;
            case RecordType.SetWorldTransform:      ProcessSetWorldTransform(); break;

            // Unimplemented Records
            default:
                // Unlisted record types are ignored; Render still skips their payload by the
                // declared size.
                break;
        }

        return true;
    }

    #region private methods

    /// <summary>
    /// Reads the fixed fields in their stored order and discards the unnamed ones, because each
    /// read advances the shared reader and the bitmap data follows these fields. The destination
    /// size is read last, although the destination position comes first.
    /// </summary>
    private void ProcessStretchDIBits()
    {
        _emfPlusReader.ReadRectangleF();
        int xDest = _emfPlusReader.ReadInt32();
        int yDest = _emfPlusReader.ReadInt32();
        int xSrc = _emfPlusReader.ReadInt32();
        int ySrc = _emfPlusReader.ReadInt32();
        int cxSrc = _emfPlusReader.ReadInt32();
        int cySrc = _emfPlusReader.ReadInt32();
        _emfPlusReader.ReadInt32();
        int bmiSize = _emfPlusReader.ReadInt32();
        _emfPlusReader.ReadInt32();
        int bitsSize = _emfPlusReader.ReadInt32();
        _emfPlusReader.ReadInt32();
        _emfPlusReader.ReadInt32();
        int cxDest = _emfPlusReader.ReadInt32();
        int cyDest = _emfPlusReader.ReadInt32();

        RectangleF destination = new RectangleF(xDest, yDest, cxDest, cyDest);
        // With no bitmap bytes, only the destination rectangle is painted.
        if (bitsSize == 0)
        {
            DrawSurface.PaintRectangle(destination);
            return;
        }

        // The bitmap info and bits are read from the current reader position using their declared
        // sizes.
        byte[] bitmap = ImageFormatDetector.WrapDibWithExtraData(_emfPlusReader, bmiSize, bitsSize);
        RectangleF source = new RectangleF(xSrc, ySrc, cxSrc, cySrc);
        DrawSurface.DrawBitmap(source, destination, bitmap);
    }

    /// <summary>
    /// Shared by StretchBlt and BitBlt. hasSourceSize is true only for StretchBlt, whose source
    /// size fields are read after the bitmap size fields.
    /// </summary>
    private void ProcessStretchBlt(bool hasSourceSize)
    {
        _emfPlusReader.ReadRectangleF();
        int xDest = _emfPlusReader.ReadInt32();
        int yDest = _emfPlusReader.ReadInt32();
        int cxDest = _emfPlusReader.ReadInt32();
        int cyDest = _emfPlusReader.ReadInt32();
        RasterOperation rasterOperation = (RasterOperation)_emfPlusReader.ReadInt32();
        int xSrc = _emfPlusReader.ReadInt32();
        int ySrc = _emfPlusReader.ReadInt32();
        Transform2D transform = _emfPlusReader.ReadMatrix();
        ArgbColor backgroundColor = _emfPlusReader.ReadColor();
        _emfPlusReader.ReadInt32();
        _emfPlusReader.ReadInt32();
        int bmiSize = _emfPlusReader.ReadInt32();
        _emfPlusReader.ReadInt32();
        int bitsSize = _emfPlusReader.ReadInt32();

        RectangleF destination = new RectangleF(xDest, yDest, cxDest, cyDest);
        // A record without bitmap bytes is a pure raster operation: PatInvert only sets
        // isRasterized, SrcCopy and PatCopy paint the destination, and any other operation draws
        // nothing. The early return leaves the rest of the payload to Render's seek.
        if (bitsSize == 0)
        {
            if (rasterOperation == RasterOperation.PatInvert)
            {
                isRasterized = true;
            }
            else if (rasterOperation == RasterOperation.SrcCopy || rasterOperation == RasterOperation.PatCopy)
            {
                DrawSurface.PaintRectangle(destination);
            }

            return;
        }

        // For BitBlt the source takes the destination's size; for example, a 40x30 destination
        // gives a 40x30 source starting at xSrc, ySrc.
        int cxSrc = hasSourceSize ? _emfPlusReader.ReadInt32() : cxDest;
        int cySrc = hasSourceSize ? _emfPlusReader.ReadInt32() : cyDest;
        byte[] bitmap = ImageFormatDetector.WrapDibWithExtraData(_emfPlusReader, bmiSize, bitsSize);
        RectangleF source = new RectangleF(xSrc, ySrc, cxSrc, cySrc);
        DrawSurface.StretchBitmap(source, destination, transform, backgroundColor, rasterOperation, bitmap);
    }

    private void ProcessBitBlt()
    {
        ProcessStretchBlt(false);
    }

    private void ProcessSetStretchBltMode()
    {
        GetState().SetStretchMode((StretchMode)_emfPlusReader.ReadInt32());
    }

    /// <summary>
    /// Combines the read matrix with the current transform according to the mode. UpdateTransform
    /// must follow so the surface draws with the changed transform.
    /// </summary>
    private void ProcessModifyWorldTransform()
    {
        Transform2D transform = _emfPlusReader.ReadMatrix();
        TransformMode mode = (TransformMode)_emfPlusReader.ReadInt32();
        GetState().ModifyTransform(transform, mode);
        DrawSurface.UpdateTransform();
    }

    /// <summary>
    /// Replaces the transform outright, then pushes it to the surface as ModifyWorldTransform does.
    /// </summary>
    private void ProcessSetWorldTransform()
    {
        Transform2D transform = _emfPlusReader.ReadMatrix();
        GetState().SetTransform(transform);
        DrawSurface.UpdateTransform();
    }

    /// <summary>
    /// Path records carry no payload here and forward directly to the surface.
    /// </summary>
    private void ProcessBeginPath()
    {
        DrawSurface.BeginPath();
    }

    private void ProcessEndPath()
    {
        DrawSurface.EndPath();
    }

    private void ProcessCloseFigure()
    {
        DrawSurface.CloseFigure();
    }

    private void ProcessFillPath()
    {
        DrawSurface.FillPath();
    }

    private void ProcessStrokePath()
    {
        DrawSurface.StrokePath();
    }

    private void ProcessStrokeAndFillPath()
    {
        DrawSurface.StrokeAndFillPath();
    }

    private void ProcessSetIcmMode()
    {
        GetState().SetIcmMode((IcmMode)_emfPlusReader.ReadInt32());
    }

    /// <summary>
    /// Fills with the object stored under the brush index read from the record, and uses no pen.
    /// </summary>
    private void ProcessFillRgn()
    {
        _emfPlusReader.ReadRectangleF();
        _emfPlusReader.ReadInt32();
        int brushIndex = _emfPlusReader.ReadInt32();
        RegionRecord region = ReadRegionRecord();
        DrawSurface.DrawRegion(region, null, GetState().GetObject(brushIndex));
    }

    /// <summary>
    /// Outlines the region with a pen made from the indexed object and the first width value; the
    /// int that follows is read and discarded.
    /// </summary>
    private void ProcessFrameRgn()
    {
        _emfPlusReader.ReadRectangleF();
        _emfPlusReader.ReadInt32();
        int brushIndex = _emfPlusReader.ReadInt32();
        int width = _emfPlusReader.ReadInt32();
        _emfPlusReader.ReadInt32();
        PenStyle2 pen = new PenStyle2(GetState().GetObject(brushIndex), width);
        RegionRecord region = ReadRegionRecord();
        DrawSurface.DrawRegion(region, pen, null);
    }

    /// <summary>
    /// The inverted region is drawn as an outline with a pen made from ArgbColor.ColorFF000000 and
    /// no fill brush.
    /// </summary>
    private void ProcessInvertRgn()
    {
        _emfPlusReader.ReadRectangleF();
        _emfPlusReader.ReadInt32();
        RegionRecord region = ReadRegionRecord();
        DrawSurface.DrawRegion(region, new PenStyle2(ArgbColor.ColorFF000000), null);
    }

    /// <summary>
    /// Unlike FillRgn, PaintRgn takes no brush index and fills with the brush currently selected in
    /// the state.
    /// </summary>
    private void ProcessPaintRgn()
    {
        _emfPlusReader.ReadRectangleF();
        _emfPlusReader.ReadInt32();
        RegionRecord region = ReadRegionRecord();
        DrawSurface.DrawRegion(region, null, GetState().GetSelectedBrush());
    }

    /// <summary>
    /// Reads the region's rectangle list from the current reader position, so callers must first
    /// read the fields that precede it.
    /// </summary>
    private RegionRecord ReadRegionRecord()
    {
        RegionRecord region = new RegionRecord();
        region.ReadRectangles32(_emfPlusReader);
        return region;
    }

    /// <summary>
    /// PrepareClip runs before any change to the clip. Copy mode replaces the clip: a data size of
    /// 0 clears it to null, otherwise a newly read region becomes the clip. And, Diff, Or and Xor
    /// read a region, combine it into the existing clip with Intersect, Complement, Union or Xor,
    /// and dispose it when the using block ends. Any other non-Copy mode reads and disposes the
    /// region without changing the clip.
    /// </summary>
    private void ProcessExtSelectClipRgn()
    {
        DrawSurface.PrepareClip();
        int regionDataSize = _emfPlusReader.ReadInt32();
        RegionMode mode = (RegionMode)_emfPlusReader.ReadInt32();
        if (mode != RegionMode.Copy)
        {
            using (Region region = RegionSerializer.ReadRegion(_emfPlusReader))
            {
                switch (mode)
                {
                    case RegionMode.And:
                        GetState().GetClip().Intersect(region);
                        return;
                    case RegionMode.Diff:
                        GetState().GetClip().Complement(region);
                        return;
                    case RegionMode.Or:
                        GetState().GetClip().Union(region);
                        return;
                    case RegionMode.Xor:
                        GetState().GetClip().Xor(region);
                        return;
                    default:
                        return;
                }
            }
        }

        if (regionDataSize == 0)
        {
            GetState().SetClip(null);
            return;
        }

        GetState().SetClip(RegionSerializer.ReadRegion(_emfPlusReader));
    }

    private void ProcessSelectClipPath()
    {
        RegionMode mode = (RegionMode)_emfPlusReader.ReadInt32();
        DrawSurface.SelectClipPath(mode);
    }

    /// <summary>
    /// SetMetaRgn resets the current clip to null and reads no payload.
    /// </summary>
    private void ProcessSetMetaRgn()
    {
        GetState().SetClip(null);
    }

    /// <summary>
    /// The rule is stored in the state first and then read back for the surface, so both use the
    /// same value.
    /// </summary>
    private void ProcessSetPolyFillMode()
    {
        GetState().SetFillRule((FillRuleMode)_emfPlusReader.ReadInt32());
        DrawSurface.SetFillMode(GetState().GetFillRule());
    }

    private void ProcessSetRop2()
    {
        GetState().SetRop2((Rop2Mode)_emfPlusReader.ReadUInt32());
    }

    /// <summary>
    /// Reads x and y as numerator/denominator pairs and scales the given extent; a zero denominator
    /// throws. Example: extent 200x100 with x 3/2 and y 1/4 gives 300x25.
    /// </summary>
    private SizeF ReadScaledExtent(SizeF extent)
    {
        int xNumerator = _emfPlusReader.ReadInt32();
        int xDenominator = _emfPlusReader.ReadInt32();
        int yNumerator = _emfPlusReader.ReadInt32();
        int yDenominator = _emfPlusReader.ReadInt32();
        if (xDenominator == 0 || yDenominator == 0)
        {
            throw new InvalidOperationException(StringTable.GetString(1522542322));
        }

        return new SizeF(extent.Width * xNumerator / xDenominator, extent.Height * yNumerator / yDenominator);
    }

    /// <summary>
    /// ExtTextOutA is parsed exactly like ExtTextOutW.
    /// </summary>
    private void ProcessExtTextOutA()
    {
        ProcessExtTextOutW();
    }

    /// <summary>
    /// Reads one text entry: the reference point, the character count, an options word, and then
    /// either glyph indices or characters. A zero count returns right after the count and leaves
    /// the rest of the entry unread.
    /// </summary>
    private void ProcessText()
    {
        PointF reference = _emfPlusReader.ReadPointF();
        int charCount = _emfPlusReader.ReadInt32();
        if (charCount == 0)
        {
            return;
        }

        _emfPlusReader.ReadInt32();
        int options = _emfPlusReader.ReadInt32();
        _emfPlusReader.ReadRectangleF();
        _emfPlusReader.ReadInt32();

        string text;
        // When bit value 16 is set in options, the values are glyph indices and are mapped back to
        // characters through the current font. Otherwise they are read as a Unicode string of
        // charCount characters.
        if ((options & 16) != 0)
        {
            int[] glyphIndices = _emfPlusReader.ReadInt16Array(charCount);
            text = MapGlyphIndices(glyphIndices);
        }
        else
        {
            text = _emfPlusReader.ReadUnicodeString(charCount);
        }

        DrawSurface.DrawText(reference, text);
    }

    /// <summary>
    /// Returns an empty string when there is no current font, font info or character map, so the
    /// text draws as nothing. Otherwise each index is looked up with FindByCode and its character
    /// is appended in order.
    /// </summary>
    private string MapGlyphIndices(int[] glyphIndices)
    {
        if (GetState().GetFont() == null
            || GetState().GetFont().GetFontInfo() == null
            || GetState().GetFont().GetFontInfo().GetCharacterMap() == null)
        {
            return string.Empty;
        }

        CharacterMap2 characterMap = GetState().GetFont().GetFontInfo().GetCharacterMap();
        StringBuilder builder = new StringBuilder(glyphIndices.Length);
        foreach (int glyphIndex in glyphIndices)
        {
            builder.Append(characterMap.FindByCode(glyphIndex).GetCharacter());
        }

        return builder.ToString();
    }

    /// <summary>
    /// Reads and discards the bounds, an int and two floats that come before the text entry.
    /// </summary>
    private void ProcessExtTextOutW()
    {
        _emfPlusReader.ReadRectangleF();
        _emfPlusReader.ReadInt32();
        _emfPlusReader.ReadSingle();
        _emfPlusReader.ReadSingle();
        ProcessText();
    }

    private void ProcessPolyTextOutW()
    {
        ProcessPolyTextOutA();
    }

    /// <summary>
    /// Reads the same leading fields as ExtTextOutW, then reads count text entries back to back,
    /// each through ProcessText. PolyTextOutW uses this same path.
    /// </summary>
    private void ProcessPolyTextOutA()
    {
        _emfPlusReader.ReadRectangleF();
        _emfPlusReader.ReadInt32();
        _emfPlusReader.ReadSingle();
        _emfPlusReader.ReadSingle();
        int count = _emfPlusReader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            ProcessText();
        }
    }

    private void ProcessRoundRect()
    {
        RectangleF rect = _emfPlusReader.ReadRectangleF();
        SizeF corner = _emfPlusReader.ReadSizeF();
        DrawSurface.DrawRoundRect(rect, corner);
    }

    private void ProcessSetPixelV()
    {
        PointF point = _emfPlusReader.ReadPointF();
        ArgbColor color = _emfPlusReader.ReadColor();
        DrawSurface.SetPixel(point, color);
    }

    /// <summary>
    /// Builds a new array one element longer, with the current point first. Example: current point
    /// (5,5) and points (10,0),(20,0) give (5,5),(10,0),(20,0).
    /// </summary>
    private PointF[] PrependCurrentPoint(PointF[] points)
    {
        PointF[] result = new PointF[points.Length + 1];
        result[0] = GetPoint();
        points.CopyTo(result, 1);
        return result;
    }

    /// <summary>
    /// Polyline and PolylineTo share this path; only the FromCurrentPoint form starts at, and
    /// updates, the current point.
    /// </summary>
    private void ProcessPolyline(DrawFlags flags)
    {
        _emfPlusReader.ReadRectangleF();
        PointF[] points;
        if (IsCompact(flags))
        {
            points = _emfPlusReader.ReadPointF16Array();
        }
        else
        {
            points = _emfPlusReader.ReadPointFArray();
        }

        // An empty point list draws nothing and leaves the current point unchanged.
        if (points.Length < 1)
        {
            return;
        }

        if (IsFromCurrentPoint(flags))
        {
            points = PrependCurrentPoint(points);
            DrawSurface.DrawLines(points);
            // The last drawn point becomes the current point, so a following To record continues
            // from it.
            SetPoint(points[points.Length - 1]);
            return;
        }

        DrawSurface.DrawLines(points);
    }

    /// <summary>
    /// Same structure as ProcessPolyline, but the points go to DrawBeziers.
    /// </summary>
    private void ProcessPolyBezier(DrawFlags flags)
    {
        _emfPlusReader.ReadRectangleF();
        PointF[] points;
        if (IsCompact(flags))
        {
            points = _emfPlusReader.ReadPointF16Array();
        }
        else
        {
            points = _emfPlusReader.ReadPointFArray();
        }

        if (points.Length < 1)
        {
            return;
        }

        if (IsFromCurrentPoint(flags))
        {
            points = PrependCurrentPoint(points);
            DrawSurface.DrawBeziers(points);
            SetPoint(points[points.Length - 1]);
            return;
        }

        DrawSurface.DrawBeziers(points);
    }

    /// <summary>
    /// Reads grouped point arrays and draws them all in one call; the current point is neither used
    /// nor changed.
    /// </summary>
    private void ProcessPolyPolyline(DrawFlags flags)
    {
        _emfPlusReader.ReadRectangleF();
        PointF[][] polylines = IsCompact(flags) ? _emfPlusReader.ReadPointF16ArrayGroups() : _emfPlusReader.ReadPointFArrayGroups();
        DrawSurface.DrawPolyLines(polylines);
    }

    /// <summary>
    /// Polygons are drawn from the points as read and never use the current point.
    /// </summary>
    private void ProcessPolygon(DrawFlags flags)
    {
        _emfPlusReader.ReadRectangleF();
        PointF[] points = IsCompact(flags) ? _emfPlusReader.ReadPointF16Array() : _emfPlusReader.ReadPointFArray();
        DrawSurface.DrawPolygon(points);
    }

    private void ProcessPolyPolygon(DrawFlags flags)
    {
        _emfPlusReader.ReadRectangleF();
        if (IsCompact(flags))
        {
            DrawSurface.DrawPolyPolygon(_emfPlusReader.ReadPointF16ArrayGroups());
            return;
        }

        DrawSurface.DrawPolyPolygon(_emfPlusReader.ReadPointFArrayGroups());
    }

    /// <summary>
    /// Replays points that each carry a point type. count is rejected when it is negative or larger
    /// than the bytes left, which bounds the arrays before they are read; a rejected record draws
    /// nothing.
    /// </summary>
    private void ProcessPolyDraw(DrawFlags flags)
    {
        _emfPlusReader.ReadRectangleF();
        int index;
        PointF[] points;
        PathPointType2[] types;
        PointF[] bezier;
        int count = _emfPlusReader.ReadInt32();
        Stream stream = GetContext().GetStream();
        if (count < 0 || count > stream.Length - stream.Position)
        {
            return;
        }

        if (IsCompact(flags))
        {
            points = _emfPlusReader.ReadPointF16Array(count);
        }
        else
        {
            points = _emfPlusReader.ReadPointFArray(count);
        }

        types = _emfPlusReader.ReadPathPointTypes(count);
        index = 0;
        while (index < count)
        {
            // Masking with PathPointType2.MoveTo selects the bits compared below; the CloseFigure
            // bit is tested separately on the unmasked type.
            PathPointType2 pointType = types[index] & PathPointType2.MoveTo;
            if (pointType == PathPointType2.MoveTo)
            {
                SetPoint(points[index]);
            }
            else if (pointType == PathPointType2.LineTo)
            {
                DrawSurface.DrawLineTo(points[index]);
                SetPoint(points[index]);
                // A CloseFigure bit on a line point ends the whole record, not just the figure.
                if ((types[index] & PathPointType2.CloseFigure) == PathPointType2.CloseFigure)
                {
                    break;
                }
            }
            else if (pointType == PathPointType2.BezierTo && index + 2 < count)
            {
                // A BezierTo needs two more points after this one; with fewer left, the point is
                // skipped. The curve runs from the current point through three points; index moves
                // to the third and the loop's increment steps past it. Example: types MoveTo,
                // BezierTo, BezierTo, BezierTo with count 4 draw one curve from point 0 through
                // points 1 to 3.
                bezier = new PointF[4];
                bezier[0] = GetPoint();
                bezier[1] = points[index];
                bezier[2] = points[index + 1];
                bezier[3] = points[index + 2];
                index += 2;
                DrawSurface.DrawBeziers(bezier);
                SetPoint(points[index]);
                if ((types[index] & PathPointType2.CloseFigure) == PathPointType2.CloseFigure)
                {
                    break;
                }
            }

            index++;
        }
    }

    /// <summary>
    /// Arc and ArcTo draw the same arc; only ArcTo moves the current point, to the end point read
    /// from the record.
    /// </summary>
    private void ProcessArc(DrawFlags flags)
    {
        RectangleF rect = _emfPlusReader.ReadRectangleF();
        PointF start = _emfPlusReader.ReadPointF();
        PointF end = _emfPlusReader.ReadPointF();
        DrawSurface.DrawArc(rect, start, end);
        if (IsFromCurrentPoint(flags))
        {
            SetPoint(end);
        }
    }

    private void ProcessEllipse()
    {
        RectangleF rect = _emfPlusReader.ReadRectangleF();
        // A negative width or height is made positive while X and Y stay as read; for example,
        // width -20 becomes 20 from the same corner.
        rect = new RectangleF(rect.X, rect.Y, Math.Abs(rect.Width), Math.Abs(rect.Height));
        DrawSurface.DrawEllipse(rect);
    }

    private void ProcessChord()
    {
        RectangleF rect = _emfPlusReader.ReadRectangleF();
        PointF start = _emfPlusReader.ReadPointF();
        PointF end = _emfPlusReader.ReadPointF();
        DrawSurface.DrawChord(rect, start, end);
    }

    private void ProcessPie()
    {
        RectangleF rect = _emfPlusReader.ReadRectangleF();
        PointF start = _emfPlusReader.ReadPointF();
        PointF end = _emfPlusReader.ReadPointF();
        DrawSurface.DrawPie(rect, start, end);
    }

    /// <summary>
    /// Each Create handler parses one object from the payload and hands it to AddCommand.
    /// </summary>
    private void ProcessCreateBrushIndirect()
    {
        BrushRecord brush = new BrushRecord();
        brush.ReadFillRecord(_emfPlusReader);
        AddCommand(brush);
    }

    private void ProcessCreateDibPatternBrush()
    {
        BrushRecord brush = new BrushRecord();
        brush.ReadDibTexture(_emfPlusReader);
        AddCommand(brush);
    }

    private void ProcessCreateMonoBrush()
    {
        // CreateMonoBrush is parsed with the same DIB texture reader.
        ProcessCreateDibPatternBrush();
    }

    private void ProcessExtCreateFont()
    {
        FontDescriptor font = new FontDescriptor();
        font.ReadFromExtended(_emfPlusReader);
        AddCommand(font);
    }

    /// <summary>
    /// CreatePen and ExtCreatePen differ only in which PenStyle3 reader parses the payload.
    /// </summary>
    private void ProcessCreatePen()
    {
        PenStyle3 pen = new PenStyle3();
        pen.ReadPenEx(_emfPlusReader);
        AddCommand(pen);
    }

    private void ProcessExtCreatePen()
    {
        PenStyle3 pen = new PenStyle3();
        pen.ReadPenFull(_emfPlusReader);
        AddCommand(pen);
    }

    private void ProcessCreatePalette()
    {
        OffsetTable palette = new OffsetTable();
        palette.Read(_emfPlusReader);
        AddCommand(palette);
    }

    /// <summary>
    /// Bit tests on DrawFlags; one value can carry both flags, as PolylineTo16 does.
    /// </summary>
    private static bool IsCompact(DrawFlags flags)
    {
        return (flags & DrawFlags.Compact) == DrawFlags.Compact;
    }

    private static bool IsFromCurrentPoint(DrawFlags flags)
    {
        return (flags & DrawFlags.FromCurrentPoint) == DrawFlags.FromCurrentPoint;
    }

    #endregion
}
