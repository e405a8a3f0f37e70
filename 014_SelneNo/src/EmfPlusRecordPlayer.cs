/// <summary>
/// Plays back a stream of size-prefixed drawing records: Render reads each header, and
/// DispatchRecord reads that record's parameters with the shared reader and forwards them to the
/// base renderer's state, command list or DrawSurface. Object-creating records append to the
/// command list, and region records are later found in it by position, so creation order fixes the
/// indices later records use. After each handler, Render seeks to the record's end, so a handler
/// may read less than the whole record. Playback stops at Eof, at a size below three words, or at
/// the stream's end.
/// </summary>
internal class EmfPlusRecordPlayer : VectorRenderer3
{
    /// <summary>
    /// Created in Render and shared by every handler; it is null until Render runs, so GetReader
    /// returns null before then.
    /// </summary>
    private ImageBinaryReader reader;
    protected override void Render()
    {
        // Playback starts at the position reported by the context, not at the start of the stream.
        System.IO.Stream stream = GetContext().bknn();
        stream.Position = (long)GetContext().bkno();
        reader = new ImageBinaryReader(stream);
        while (stream.Position < stream.Length)
        {
            // The record size counts 16-bit words and includes the six header bytes taken by this
            // size and the type.
            int sizeInWords = reader.ReadInt32();
            int dataSize, nextPosition;
            jgx recordType = (jgx)reader.ReadUInt16();
            int dataStart = (int)stream.Position;
            // Payload length in bytes after the header; for example, a size of 5 words is 10
            // bytes, which leaves 4 bytes of parameters.
            dataSize = sizeInWords * 2 - 6;
            // Three words is just the header, so anything smaller can't hold a record; without
            // this stop the payload would be negative and the seek below could move backwards and
            // replay records.
            if (sizeInWords < 3)
            {
                break;
            }
            if (!DispatchRecord(recordType, dataSize))
            {
                break;
            }
            // Realigns to the record's end whatever the handler consumed, so skipped fields,
            // unhandled types and short reads don't desynchronise the next header.
            nextPosition = dataStart + dataSize;
            if (stream.Position != nextPosition)
            {
                stream.Position = nextPosition;
            }
        }
    }
    /// <summary>
    /// Returns false only for Eof, which ends playback. Every other type, including unlisted ones,
    /// returns true, and Render skips its remaining payload. Because this method is virtual, a
    /// subclass can handle more types and fall back to this one.
    /// </summary>
    protected virtual bool DispatchRecord(jgx recordType, int dataSize)
    {
        switch (recordType)
        {
            case jgx.Eof:
                return false;
            case jgx.SaveDc:
                SaveState();
                break;
            case jgx.RestoreDc:
                RestoreState();
                break;
            case jgx.SetMapMode:
                ApplyTransform((TextAlignment)reader.ReadInt16());
                break;
            case jgx.SetWindowOrg:
                SetOffset(reader.ReadPointF());
                break;
            case jgx.SetWindowExt:
                SetScale(reader.ReadSizeF());
                break;
            case jgx.OffsetWindowOrg:
                OffsetWindowOrigin();
                break;
            case jgx.ScaleWindowExt:
                SetScale(ReadScaledSize(GetState().adgy().Size));
                break;
            case jgx.SetViewportOrg:
                SetLocation(reader.ReadPointF());
                break;
            case jgx.SetViewportExt:
                ApplySize(reader.ReadSizeF());
                break;
            case jgx.OffsetViewportOrg:
                OffsetViewportOrigin();
                break;
            case jgx.ScaleViewportExt:
                SetSize(ReadScaledSize(GetBounds().Size));
                break;
            case jgx.CreatePenIndirect:
                CreatePen();
                break;
            case jgx.CreateBrushIndirect:
                CreateBrush();
                break;
            case jgx.CreateFontIndirect:
                CreateFont();
                break;
            case jgx.CreatePatternBrush:
                CreatePatternBrush();
                break;
            case jgx.DibCreatePatternBrush:
                CreateDibPatternBrush();
                break;
            case jgx.CreatePalette:
                AddEmptyObject();
                break;
            case jgx.SelectObject:
                SetOpacity(reader.ReadUInt16());
                break;
            case jgx.DeleteObject:
                AddIntCommand(reader.ReadUInt16());
                break;
            case jgx.SetBkColor:
                SetColor(reader.ReadRgb());
                break;
            case jgx.SetBkMode:
                SetFont((MapMode)reader.ReadInt16());
                break;
            case jgx.SetTextColor:
                SetFillColor(reader.ReadRgb());
                break;
            case jgx.SetTextAlign:
                SetRenderHint((PolyFillMode)reader.ReadUInt16());
                break;
            case jgx.SetTextCharExtra:
                ReadTextCharacterExtra();
                break;
            case jgx.TextOut:
                DrawTextOut();
                break;
            case jgx.SetPolyFillMode:
                ReadPolyFillMode();
                break;
            case jgx.SetPixel:
                DrawPixel();
                break;
            case jgx.MoveTo:
                MoveTo(reader.ReadPointF());
                break;
            case jgx.LineTo:
                LineTo(reader.ReadPointF());
                break;
            case jgx.Rectangle:
                ClipRectangle(reader.ReadRectangleReversed());
                break;
            case jgx.Polyline:
                DrawPolyline();
                break;
            case jgx.Polygon:
                DrawPolygon();
                break;
            case jgx.PolyPolygon:
                DrawPolyPolygon();
                break;
            case jgx.Ellipse:
                DrawEllipse();
                break;
            case jgx.RoundRect:
                DrawRoundRect();
                break;
            case jgx.IntersectClipRect:
                DrawRectangle(reader.ReadRectangleReversed());
                break;
            case jgx.ExcludeClipRect:
                FillRectangle(reader.ReadRectangleReversed());
                break;
            case jgx.OffsetClipRgn:
                Translate2(reader.ReadSizeF());
                break;
            case jgx.FillRegion:
                FillRegion();
                break;
            case jgx.FrameRegion:
                FrameRegion();
                break;
            case jgx.InvertRegion:
                InvertRegion();
                break;
            case jgx.PaintRegion:
                PaintRegion();
                break;
            case jgx.SetRop2:
                ReadBinaryRasterOperation();
                break;
            case jgx.PatBlt:
                PatBlt();
                break;
            case jgx.SelectClipRegion:
                SelectClipRegion();
                break;
            case jgx.CreateRegion:
                CreateRegion();
                break;
            case jgx.ExtTextOut:
                DrawExtTextOut();
                break;
            case jgx.Arc:
                DrawArc();
                break;
            case jgx.Pie:
                DrawPie();
                break;
            case jgx.Chord:
                DrawChord();
                break;
            case jgx.StretchDib:
                StretchDib(dataSize);
                break;
            case jgx.DibStretchBlt:
                DibStretchBlt(dataSize);
                break;
            case jgx.DibBitBlt:
                DibBitBlt(dataSize);
                break;
            case jgx.Escape:
                SkipEscape();
                break;
            // Unlisted record types read nothing here.
            default:
                break;
        }
        return true;
    }
    /// <summary>
    /// Reads the region index and then the brush index; the state resolves the brush through adgu,
    /// and a missing region draws nothing.
    /// </summary>
    private void FillRegion()
    {
        int regionIndex = reader.ReadUInt16();
        int brushIndex = reader.ReadUInt16();
        RegionRecord region = GetRegionRecord(regionIndex);
        if (region == null)
        {
            return;
        }
        DrawSurface.adyi(region, null, GetState().adgu(brushIndex));
    }
    private void FrameRegion()
    {
        int regionIndex = reader.ReadUInt16();
        int brushIndex = reader.ReadUInt16();
        // The 16-bit value ahead of the width is read and discarded; the width passed to the pen
        // is the value after it.
        reader.ReadInt16();
        int width = reader.ReadInt16();
        RegionRecord region = GetRegionRecord(regionIndex);
        if (region == null)
        {
            return;
        }
        PenStyle2 pen = new PenStyle2(GetState().adgu(brushIndex), (float)width);
        DrawSurface.adyi(region, pen, null);
    }
    private void InvertRegion()
    {
        int regionIndex = reader.ReadUInt16();
        RegionRecord region = GetRegionRecord(regionIndex);
        if (region == null)
        {
            return;
        }
        // Outlines the region with a pen of ArgbColor.ColorFF000000 and no fill.
        DrawSurface.adyi(region, new PenStyle2(ArgbColor.ColorFF000000), null);
    }
    private void PaintRegion()
    {
        int regionIndex = reader.ReadUInt16();
        RegionRecord region = GetRegionRecord(regionIndex);
        if (region == null)
        {
            return;
        }
        DrawSurface.adyi(region, null, GetState().adgt());
    }
    /// <summary>
    /// Looks up by position in the command list, so indices count every object added, placeholders
    /// included. A negative or too-large index, a command store that isn't a list, or an entry of
    /// another type all give null.
    /// </summary>
    private RegionRecord GetRegionRecord(int index)
    {
        System.Collections.IList commands = (object)GetCommands() as System.Collections.IList;
        if (commands == null || index < 0 || index >= commands.Count)
        {
            return null;
        }
        return commands[index] as RegionRecord;
    }
    /// <summary>
    /// Shifts the window origin by the offset in the record, then calls adii on the state; for
    /// example, origin (100, 50) plus offset (10, -5) becomes (110, 45).
    /// </summary>
    private void OffsetWindowOrigin()
    {
        System.Drawing.RectangleF window = GetState().adgy();
        System.Drawing.PointF origin = window.Location;
        System.Drawing.PointF offset = reader.ReadPointF();
        GetState().adgj(new System.Drawing.PointF(origin.X + offset.X, origin.Y + offset.Y));
        GetState().adii();
    }
    /// <summary>
    /// Same arithmetic as the window version, but it starts from GetBounds and stores the result
    /// through SetCurrentLocation.
    /// </summary>
    private void OffsetViewportOrigin()
    {
        System.Drawing.RectangleF viewport = GetBounds();
        System.Drawing.PointF origin = viewport.Location;
        System.Drawing.PointF offset = reader.ReadPointF();
        SetCurrentLocation(new System.Drawing.PointF(origin.X + offset.X, origin.Y + offset.Y));
        GetState().adii();
    }
    /// <summary>
    /// Reads four 16-bit values in y-then-x, denominator-then-numerator order and scales each axis
    /// by numerator over denominator; for example, width 200 with 3 over 2 becomes 300. A zero
    /// denominator on either axis throws rather than producing infinity.
    /// </summary>
    private System.Drawing.SizeF ReadScaledSize(System.Drawing.SizeF size)
    {
        int yDenominator = reader.ReadInt16();
        int yNumerator = reader.ReadInt16();
        int xDenominator = reader.ReadInt16();
        int xNumerator = reader.ReadInt16();
        if (yDenominator == 0 || xDenominator == 0)
        {
            throw new System.InvalidOperationException(StringTable.GetString(1522542322));
        }
        return new System.Drawing.SizeF(size.Width * xNumerator / xDenominator, size.Height * yNumerator / yDenominator);
    }
    /// <summary>
    /// Adds a placeholder so this record still takes a slot in the command list, keeping later
    /// positional lookups in step.
    /// </summary>
    private void AddEmptyObject()
    {
        PenStyle3 placeholder = new PenStyle3();
        AddCommand(placeholder);
    }
    private void CreateRegion()
    {
        RegionRecord region = new RegionRecord();
        region.ReadRectangles16(reader);
        AddCommand(region);
    }
    private void CreatePen()
    {
        PenStyle3 pen = new PenStyle3();
        pen.ReadLegacyPen(reader);
        AddCommand(pen);
    }
    private void CreateBrush()
    {
        BrushRecord brush = new BrushRecord();
        brush.ReadBrushHeader(reader);
        AddCommand(brush);
    }
    private void CreateFont()
    {
        FontDescriptor font = new FontDescriptor();
        font.ReadFromBinary(reader);
        AddCommand(font);
    }
    private void CreatePatternBrush()
    {
        BrushRecord brush = new BrushRecord();
        brush.ReadTexture(reader);
        AddCommand(brush);
    }
    private void CreateDibPatternBrush()
    {
        // A 32-bit value ahead of the texture is read and dropped.
        reader.ReadInt32();
        BrushRecord brush = new BrushRecord();
        brush.ReadRemainingTexture(reader);
        AddCommand(brush);
    }
    private void ReadPolyFillMode()
    {
        GetState().adhk((FillRuleMode)reader.ReadUInt16());
    }
    private void ReadBinaryRasterOperation()
    {
        GetState().adho((hgq)reader.ReadUInt16());
    }
    private void ReadTextCharacterExtra()
    {
        int extra = reader.ReadInt16();
        GetState().adhs(extra);
    }
    /// <summary>
    /// The text comes before the position and is padded to an even byte offset, so an odd position
    /// after decoding is advanced by one; for example, five bytes read from an even position leave
    /// it odd, and one pad byte is skipped.
    /// </summary>
    private void DrawTextOut()
    {
        int length = reader.ReadUInt16();
        string text = DecodeText(length);
        if (GeneralUtils.IsOdd(reader.BaseStream.Position))
        {
            reader.BaseStream.Position += 1L;
        }
        System.Drawing.PointF location = reader.ReadPointF();
        DrawSurface.adyt(location, text);
    }
    /// <summary>
    /// Nonzero options mean a rectangle follows. When there is text, it is drawn at the location
    /// and the rectangle goes unused. Only an empty string with option bit 2 set passes the
    /// rectangle to adyu, and otherwise nothing is drawn.
    /// </summary>
    private void DrawExtTextOut()
    {
        System.Drawing.PointF location = reader.ReadPointF();
        int length = reader.ReadUInt16();
        int options = reader.ReadInt16();
        System.Drawing.RectangleF clip = System.Drawing.RectangleF.Empty;
        if (options != 0)
        {
            clip = reader.ReadRectangleLtrb();
        }
        if (length != 0)
        {
            string text = DecodeText(length);
            DrawSurface.adyt(location, text);
            return;
        }
        if ((options & 2) != 0)
        {
            DrawSurface.adyu(clip);
        }
    }
    /// <summary>
    /// A charset value of 2, or a face name for which PuaCharCodec asks for fallback, maps each
    /// byte to a character shifted by AddPuaOffset; any other font decodes the bytes with the
    /// font's own encoding.
    /// </summary>
    private string DecodeText(int length)
    {
        byte[] bytes = reader.ReadBytes(length);
        if (GetState().adgw().GetCharset() == 2 || PuaCharCodec.ShouldUseFallback(GetState().adgw().GetFaceName()))
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (byte value in bytes)
            {
                char character = (char)(value & 255);
                builder.Append(PuaCharCodec.AddPuaOffset(character));
            }
            return builder.ToString();
        }
        return GetState().adgw().GetEncoding().GetString(bytes);
    }
    private void DrawPixel()
    {
        ArgbColor color = reader.ReadRgb();
        System.Drawing.PointF location = reader.ReadPointF();
        DrawSurface.adyr(location, color);
    }
    private void DrawPolyline()
    {
        DrawSurface.adym(reader.ReadCountedPoints());
    }
    private void DrawPolygon()
    {
        DrawSurface.adyl(reader.ReadCountedPoints());
    }
    private void DrawPolyPolygon()
    {
        DrawSurface.adyn(reader.ReadPointGroups());
    }
    /// <summary>
    /// The record stores the end point before the start point and the bounds last, so they are read
    /// in that order.
    /// </summary>
    private void DrawArc()
    {
        System.Drawing.PointF endPoint = reader.ReadPointF();
        System.Drawing.PointF startPoint = reader.ReadPointF();
        System.Drawing.RectangleF bounds = reader.ReadRectangleReversed();
        DrawSurface.adyd(bounds, endPoint, startPoint);
    }
    private void DrawEllipse()
    {
        DrawSurface.adyf(reader.ReadRectangleReversed());
    }
    private void DrawPie()
    {
        System.Drawing.PointF endPoint = reader.ReadPointF();
        System.Drawing.PointF startPoint = reader.ReadPointF();
        System.Drawing.RectangleF bounds = reader.ReadRectangleReversed();
        DrawSurface.adyj(bounds, startPoint, endPoint);
    }
    private void DrawChord()
    {
        System.Drawing.PointF endPoint = reader.ReadPointF();
        System.Drawing.PointF startPoint = reader.ReadPointF();
        System.Drawing.RectangleF bounds = reader.ReadRectangleReversed();
        DrawSurface.adye(bounds, startPoint, endPoint);
    }
    private void DrawRoundRect()
    {
        System.Drawing.SizeF corner = reader.ReadSizeF();
        System.Drawing.RectangleF bounds = reader.ReadRectangleReversed();
        DrawSurface.adyq(bounds, corner);
    }
    /// <summary>
    /// Three 16-bit fields are skipped before the rectangles, and the 22 subtracted leaves the byte
    /// count passed on as the bitmap size; for example, a 122-byte payload gives a 100-byte bitmap.
    /// </summary>
    private void StretchDib(int dataSize)
    {
        reader.ReadUInt16();
        reader.ReadUInt16();
        reader.ReadUInt16();
        ReadBitmapBlock(dataSize - 22);
    }
    private void DibStretchBlt(int dataSize)
    {
        reader.ReadUInt16();
        reader.ReadUInt16();
        ReadBitmapBlock(dataSize - 20);
    }
    private void ReadBitmapBlock(int bitmapSize)
    {
        System.Drawing.RectangleF source = reader.ReadRectangle();
        System.Drawing.RectangleF destination = reader.ReadRectangle();
        DrawBitmap(bitmapSize, source, destination);
    }
    /// <summary>
    /// A bitmap size of zero or less reads and draws nothing; otherwise WrapDibAsBitmap takes the
    /// bitmap bytes from the shared reader.
    /// </summary>
    private void DrawBitmap(int bitmapSize, System.Drawing.RectangleF source, System.Drawing.RectangleF destination)
    {
        if (bitmapSize > 0)
        {
            byte[] bitmap = ImageFormatDetector.WrapDibAsBitmap(reader, bitmapSize);
            DrawSurface.adys(source, destination, bitmap);
        }
    }
    /// <summary>
    /// Two layouts share this record type, told apart by HasBitmapData. With a bitmap, the source
    /// rectangle takes its origin from the record and its size from the destination. Without one,
    /// only a PatCopy operation paints the bounds.
    /// </summary>
    private void DibBitBlt(int dataSize)
    {
        RasterOperation operation;
        float sourceY, sourceX;
        System.Drawing.RectangleF destination, bounds;
        if (HasBitmapData(dataSize, jgx.DibBitBlt))
        {
            reader.ReadInt32();
            // The y coordinate is stored before the x coordinate.
            sourceY = reader.ReadUInt16();
            sourceX = reader.ReadUInt16();
            destination = reader.ReadRectangle();
            System.Drawing.RectangleF source = new System.Drawing.RectangleF(sourceX, sourceY, destination.Width, destination.Height);
            DrawBitmap(dataSize - 16, source, destination);
            return;
        }
        operation = (RasterOperation)reader.ReadInt32();
        reader.ReadUInt16();
        reader.ReadUInt16();
        reader.ReadUInt16();
        bounds = reader.ReadRectangle();
        if (operation == RasterOperation.PatCopy)
        {
            DrawSurface.adyh(bounds);
        }
    }
    /// <summary>
    /// Only the first two 16-bit fields are read; Render's realignment passes over the rest of the
    /// escape payload.
    /// </summary>
    private void SkipEscape()
    {
        reader.ReadInt16();
        reader.ReadUInt16();
    }
    /// <summary>
    /// Paints the bounds whatever the 32-bit operation value is; that value is read and dropped.
    /// </summary>
    private void PatBlt()
    {
        reader.ReadInt32();
        System.Drawing.RectangleF bounds = reader.ReadRectangle();
        DrawSurface.adyh(bounds);
    }
    /// <summary>
    /// A missing region resets the clip to the whole bounds. Otherwise the clip becomes the union
    /// of the region's rectangles: it is replaced with the first and widened with each of the
    /// others. A region with no rectangles leaves the clip as it was.
    /// </summary>
    private void SelectClipRegion()
    {
        int regionIndex = reader.ReadUInt16();
        RegionRecord region = GetRegionRecord(regionIndex);
        if (region == null)
        {
            GetState().adip(new System.Drawing.Region(GetBounds()));
            return;
        }
        System.Collections.Generic.List<System.Drawing.RectangleF> rectangles = region.GetRectangles();
        if (rectangles.Count > 0)
        {
            GetState().adip(new System.Drawing.Region(rectangles[0]));
            for (int i = 1; i < rectangles.Count; i++)
            {
                GetState().adio().Union(rectangles[i]);
            }
        }
    }
    /// <summary>
    /// Lets subclasses that add record types read their parameters from the same stream position.
    /// </summary>
    protected ImageBinaryReader GetReader()
    {
        return reader;
    }
    /// <summary>
    /// (dataSize + 6) / 2 is the record's full size in words. The record counts as carrying a
    /// bitmap unless that equals three plus the high byte of the type value; for example, if the
    /// high byte were 8, a 16-byte payload gives 22 / 2 = 11 = 8 + 3, meaning no bitmap.
    /// </summary>
    private static bool HasBitmapData(int dataSize, jgx recordType)
    {
        return !((dataSize + 6) / 2 == ((int)recordType >> 8) + 3);
    }
}
