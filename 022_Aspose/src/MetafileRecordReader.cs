/*
 * Reads a stream of Windows metafile records one at a time and turns each one into calls on the
 * base class: state changes, object-table entries, or drawing calls on ktv. ReadRecords owns the
 * loop and the reader. It reads each record header, checks that the record fits in the stream, and
 * hands the type and data length to ProcessRecord, which dispatches to a small reader method for
 * that record. After each record the loop seeks to the record's end, so handlers may read less
 * than the whole record and unknown types are skipped. Created pens, brushes, fonts, regions and
 * palettes go into an object table, and later records refer to them by index through apqw() and
 * apqt().
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

internal class MetafileRecordReader : yy
{
    /// <summary>
    /// Created in ReadRecords and shared by every handler. It is null until ReadRecords has run.
    /// </summary>
    private BigEndianReader reader;

    public MetafileRecordReader()
    {
    }

    protected override void ReadRecords()
    {
        Stream stream = this.apqs().atxn();
        // Reading starts at the offset supplied by apqs(), not at the start of the stream.
        stream.Position = this.apqs().atxo();
        this.reader = new BigEndianReader(stream);
        while (stream.Position < stream.Length)
        {
            int dataSize;
            int nextPosition;
            int sizeInWords = this.reader.ReadInt32();
            adu recordType = (adu)this.reader.ReadUInt16();
            int dataStart = (int)stream.Position;
            // The size field counts 16-bit words for the whole record, including the 6-byte header
            // just read. For example, a size of 5 gives 10 bytes, which leaves 4 bytes of data.
            long recordDataSize = (long)sizeInWords * 2 - 6;
            // A negative size, or data that would run past the end of the stream, ends reading
            // quietly with no exception.
            if (recordDataSize < 0 || recordDataSize > stream.Length - dataStart)
            {
                return;
            }

            dataSize = (int)recordDataSize;
            if (!this.ProcessRecord(recordType, dataSize))
            {
                return;
            }

            nextPosition = dataStart + dataSize;
            // Handlers often read only part of a record, and some read nothing. Seeking to
            // dataStart + dataSize keeps the next header aligned whatever the handler did.
            if (stream.Position != nextPosition)
            {
                stream.Position = nextPosition;
            }
        }
    }

    /// <summary>
    /// Returns false only for EndOfFile, which stops the loop in ReadRecords. Types with no case
    /// are ignored, and the caller's seek skips their data. The method is virtual, and GetReader
    /// gives overrides access to the same reader.
    /// </summary>
    protected virtual bool ProcessRecord(adu recordType, int dataSize)
    {
        switch (recordType)
        {
            case adu.EndOfFile:
                return false;
            case adu.SaveDc:
                this.kud();
                break;
            case adu.RestoreDc:
                this.kue();
                break;
            case adu.SetMapMode:
                this.kuc((aet)this.reader.ReadInt16());
                break;
            case adu.SetWindowOrigin:
                this.kuf(this.reader.ReadPointF());
                break;
            case adu.SetWindowExtent:
                this.kud(this.reader.ReadSizeF());
                break;
            case adu.OffsetWindowOrigin:
                this.OffsetWindowOrigin();
                break;
            case adu.ScaleWindowExtent:
                // The current window extent is scaled by the ratios read from the record. The
                // result is passed on as the new extent.
                this.kud(this.ScaleExtent(this.apqt().asll().Size));
                break;
            case adu.SetViewportOrigin:
                this.kud(this.reader.ReadPointF());
                break;
            case adu.SetViewportExtent:
                this.kug(this.reader.ReadSizeF());
                break;
            case adu.OffsetViewportOrigin:
                this.OffsetViewportOrigin();
                break;
            case adu.ScaleViewportExtent:
                this.kue(this.ScaleExtent(this.apqu().Size));
                break;
            case adu.CreatePenIndirect:
                this.CreatePen();
                break;
            case adu.CreateBrushIndirect:
                this.CreateBrush();
                break;
            case adu.CreateFontIndirect:
                this.CreateFont();
                break;
            case adu.CreatePatternBrush:
                this.CreatePatternBrush();
                break;
            case adu.DibCreatePatternBrush:
                this.CreateDibPatternBrush();
                break;
            case adu.CreatePalette:
                this.CreatePalette();
                break;
            case adu.SelectObject:
                this.kuc((int)this.reader.ReadUInt16());
                break;
            case adu.DeleteObject:
                this.kuf((int)this.reader.ReadUInt16());
                break;
            case adu.SetBkColor:
                this.kud(this.reader.ReadColor());
                break;
            case adu.SetBkMode:
                this.kuc((aed)this.reader.ReadInt16());
                break;
            case adu.SetTextColor:
                this.kue(this.reader.ReadColor());
                break;
            case adu.SetTextAlign:
                this.kuc((ak)this.reader.ReadUInt16());
                break;
            case adu.SetTextCharExtra:
                this.SetTextCharExtra();
                break;
            case adu.TextOut:
                this.TextOut();
                break;
            case adu.SetPolyFillMode:
                this.SetPolyFillMode();
                break;
            case adu.SetPixel:
                this.SetPixel();
                break;
            case adu.MoveTo:
                this.kue(this.reader.ReadPointF());
                break;
            case adu.LineTo:
                this.kug(this.reader.ReadPointF());
                break;
            case adu.Rectangle:
                this.kud(this.reader.ReadRectangleReversed());
                break;
            case adu.Polyline:
                this.Polyline();
                break;
            case adu.Polygon:
                this.Polygon();
                break;
            case adu.PolyPolygon:
                this.PolyPolygon();
                break;
            case adu.Ellipse:
                this.Ellipse();
                break;
            case adu.RoundRect:
                this.RoundRect();
                break;
            case adu.IntersectClipRect:
                this.kuc(this.reader.ReadRectangleReversed());
                break;
            case adu.ExcludeClipRect:
                this.kuf(this.reader.ReadRectangleReversed());
                break;
            case adu.OffsetClipRegion:
                this.kuf(this.reader.ReadSizeF());
                break;
            case adu.Escape:
                this.Escape();
                break;
            case adu.FillRegion:
                this.FillRegion();
                break;
            case adu.FrameRegion:
                this.FrameRegion();
                break;
            case adu.InvertRegion:
                this.InvertRegion();
                break;
            case adu.PaintRegion:
                this.PaintRegion();
                break;
            case adu.SetRop2:
                this.SetRop2();
                break;
            case adu.PatBlt:
                this.PatBlt();
                break;
            case adu.SelectClipRegion:
                this.SelectClipRegion();
                break;
            case adu.CreateRegion:
                this.CreateRegion();
                break;
            case adu.ExtTextOut:
                this.ExtTextOut();
                break;
            case adu.Arc:
                this.Arc();
                break;
            case adu.Pie:
                this.Pie();
                break;
            case adu.Chord:
                this.Chord();
                break;
            case adu.StretchDib:
                this.StretchDib(dataSize);
                break;
            case adu.DibStretchBlt:
                this.DibStretchBlt(dataSize);
                break;
            case adu.DibBitBlt:
                this.DibBitBlt(dataSize);
                break;
        }

        return true;
    }

    private void FillRegion()
    {
        int regionIndex = this.reader.ReadUInt16();
        int brushIndex = this.reader.ReadUInt16();
        // The index selects an entry in the object table. The explicit cast throws
        // InvalidCastException if that entry is not a RectangleRegionReader.
        RectangleRegionReader region = (RectangleRegionReader)this.apqw()[regionIndex];
        this.ktv.ogc(region, null, this.apqt().aslc(brushIndex));
    }

    private void FrameRegion()
    {
        int regionIndex = this.reader.ReadUInt16();
        int brushIndex = this.reader.ReadUInt16();
        // The first 16-bit value after the brush index is read and discarded. Only the second is
        // used, as the pen width.
        this.reader.ReadInt16();
        int width = this.reader.ReadInt16();
        StrokeStyle pen = new StrokeStyle(this.apqt().aslc(brushIndex), width);
        RectangleRegionReader region = (RectangleRegionReader)this.apqw()[regionIndex];
        this.ktv.ogc(region, pen, null);
    }

    private void InvertRegion()
    {
        int regionIndex = this.reader.ReadUInt16();
        RectangleRegionReader region = (RectangleRegionReader)this.apqw()[regionIndex];
        // The region is outlined with a new RgbColor.ahap pen and no fill brush.
        this.ktv.ogc(region, new StrokeStyle(RgbColor.ahap), null);
    }

    private void PaintRegion()
    {
        int regionIndex = this.reader.ReadUInt16();
        RectangleRegionReader region = (RectangleRegionReader)this.apqw()[regionIndex];
        this.ktv.ogc(region, null, this.apqt().aslh());
    }

    private void OffsetWindowOrigin()
    {
        var windowBounds = this.apqt().asll();
        var origin = windowBounds.Location;
        var offset = reader.ReadPointF();
        // The offset is added to the current window origin. For example, origin (10, 20) with
        // offset (5, -3) gives (15, 17).
        this.apqt().zaq(new PointF(origin.X + offset.X, origin.Y + offset.Y));
        this.apqt().asmf();
    }

    private void OffsetViewportOrigin()
    {
        var viewportBounds = this.apqu();
        var origin = viewportBounds.Location;
        var offset = reader.ReadPointF();
        this.kuc(new PointF(origin.X + offset.X, origin.Y + offset.Y));
        this.apqt().asmf();
    }

    private SizeF ScaleExtent(SizeF extent)
    {
        // The four values come in the order y denominator, y numerator, x denominator, x
        // numerator, and that order must be kept.
        int yDenominator = this.reader.ReadInt16();
        int yNumerator = this.reader.ReadInt16();
        int xDenominator = this.reader.ReadInt16();
        int xNumerator = this.reader.ReadInt16();
        // A zero denominator throws InvalidOperationException rather than producing an infinite
        // extent.
        if (yDenominator == 0 || xDenominator == 0)
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109726365));
        }
        else
        {
            // For example, width 100 with x ratio 3/2 gives 150. The cast makes the division
            // happen in floating point, so no fraction is lost.
            return new SizeF((float)extent.Width * xNumerator / xDenominator, (float)extent.Height * yNumerator / yDenominator);
        }
    }

    private void CreatePalette()
    {
        // No palette data is read here, and the loop in ReadRecords seeks past the record's bytes.
        ChannelData3 palette = new ChannelData3();
        this.kuc(palette);
    }

    private void CreateRegion()
    {
        RectangleRegionReader region = new RectangleRegionReader();
        region.ReadRegions(reader);
        this.kuc(region);
    }

    private void CreatePen()
    {
        ChannelData3 pen = new ChannelData3();
        pen.ahpr(reader);
        this.kuc(pen);
    }

    private void CreateBrush()
    {
        FillDescriptor brush = new FillDescriptor();
        brush.ReadLegacyFill(reader);
        this.kuc(brush);
    }

    private void CreateFont()
    {
        FontDescriptor font = new FontDescriptor();
        font.ReadFrom(reader);
        this.kuc(font);
    }

    private void CreatePatternBrush()
    {
        FillDescriptor brush = new FillDescriptor();
        brush.ReadImageFill(reader);
        this.kuc(brush);
    }

    private void CreateDibPatternBrush()
    {
        // A leading 32-bit value is read and discarded before the image fill.
        this.reader.ReadInt32();
        FillDescriptor brush = new FillDescriptor();
        brush.ReadLargeImageFill(reader);
        this.kuc(brush);
    }

    private void SetPolyFillMode()
    {
        this.apqt().zaq((elg)(int)this.reader.ReadUInt16());
    }

    private void SetRop2()
    {
        this.apqt().zaq((emh)(int)this.reader.ReadUInt16());
    }

    private void SetTextCharExtra()
    {
        int extra = this.reader.ReadInt16();
        this.apqt().zar(extra);
    }

    private void TextOut()
    {
        int length = this.reader.ReadUInt16();
        string text = this.ReadText(length);
        // One byte is skipped when aiae accepts the current stream position, before the point is
        // read.
        if (StringUtil.aiae(this.reader.BaseStream.Position))
        {
            this.reader.BaseStream.Position += 1;
        }

        PointF position = this.reader.ReadPointF();
        this.ktv.ogb(position, text);
    }

    private void ExtTextOut()
    {
        PointF position = this.reader.ReadPointF();
        int length = this.reader.ReadUInt16();
        int options = this.reader.ReadInt16();
        RectangleF clipRectangle = RectangleF.Empty;
        // A clipping rectangle is present only when the options field is nonzero.
        if (options != 0)
        {
            clipRectangle = this.reader.ReadRectangle();
        }

        // When there is text, only the text is drawn. With no text and bit 0x2 set, the rectangle
        // goes to ogf instead. Bit 0x2 implies a nonzero options field, so that rectangle was
        // always read above.
        if (length != 0)
        {
            string text = this.ReadText(length);
            this.ktv.ogb(position, text);
        }
        else if ((options & 0x2) != 0)
        {
            this.ktv.ogf(clipRectangle);
        }
    }

    private string ReadText(int length)
    {
        byte[] bytes = this.reader.ReadBytes(length);
        // If the font's charset is 2 or its face name needs it, each byte is mapped one by one
        // through TextEncodingHelper.EncodeChar. Otherwise the whole array is decoded with the
        // font's own Encoding.
        if (this.apqt().aslj().GetCharset() == 2 || TextEncodingHelper.NeedsEncoding(this.apqt().aslj().GetFaceName()))
        {
            StringBuilder builder = new StringBuilder();
            foreach (byte value in bytes)
            {
                char character = (char)(value & 0xff);
                builder.Append(TextEncodingHelper.EncodeChar(character));
            }
            return builder.ToString();
        }
        else
        {
            Encoding encoding = this.apqt().aslj().GetEncoding();
            return encoding.GetString(bytes);
        }
    }

    private void SetPixel()
    {
        RgbColor color = this.reader.ReadColor();
        PointF position = this.reader.ReadPointF();
        this.ktv.ogc(position, color);
    }

    private void Polyline()
    {
        this.ktv.ogg(this.reader.ReadCountedPoints());
    }

    private void Polygon()
    {
        this.ktv.ogb(this.reader.ReadCountedPoints());
    }

    private void PolyPolygon()
    {
        this.ktv.ogc(this.reader.ReadPointArrays());
    }

    private void Arc()
    {
        // The end point comes before the start point in the record. Arc passes them on as (end,
        // start), while Pie and Chord pass (start, end).
        PointF end = this.reader.ReadPointF();
        PointF start = this.reader.ReadPointF();
        RectangleF rectangle = this.reader.ReadRectangleReversed();
        this.ktv.ogc(rectangle, end, start);
    }

    private void Ellipse()
    {
        this.ktv.ogg(this.reader.ReadRectangleReversed());
    }

    private void Pie()
    {
        PointF end = this.reader.ReadPointF();
        PointF start = this.reader.ReadPointF();
        RectangleF rectangle = this.reader.ReadRectangleReversed();
        this.ktv.ogg(rectangle, start, end);
    }

    private void Chord()
    {
        PointF end = this.reader.ReadPointF();
        PointF start = this.reader.ReadPointF();
        RectangleF rectangle = this.reader.ReadRectangleReversed();
        this.ktv.ogb(rectangle, start, end);
    }

    private void RoundRect()
    {
        SizeF corner = this.reader.ReadSizeF();
        RectangleF rectangle = this.reader.ReadRectangleReversed();
        this.ktv.ogc(rectangle, corner);
    }

    private void StretchDib(int dataSize)
    {
        this.reader.ReadUInt16();
        this.reader.ReadUInt16();
        this.reader.ReadUInt16();
        // The 22 bytes of fixed fields are subtracted, and the rest is the bitmap. For example, a
        // dataSize of 122 leaves 100 bitmap bytes.
        this.ReadBitmapRecord(dataSize - 22);
    }

    private void DibStretchBlt(int dataSize)
    {
        this.reader.ReadUInt16();
        this.reader.ReadUInt16();
        // This record has 20 bytes of fixed fields before the bitmap, two fewer than StretchDib.
        this.ReadBitmapRecord(dataSize - 20);
    }

    private void ReadBitmapRecord(int bitmapSize)
    {
        RectangleF source = this.reader.ReadRectangleSwapped();
        RectangleF destination = this.reader.ReadRectangleSwapped();
        this.DrawBitmap(bitmapSize, source, destination);
    }

    private void DrawBitmap(int bitmapSize, RectangleF source, RectangleF destination)
    {
        // A size of zero or less draws nothing, and the read loop skips whatever bytes remain.
        if (bitmapSize > 0)
        {
            byte[] bitmap = ImageFileHelper.ReadBitmapWithHeader(this.reader, bitmapSize);
            this.ktv.ogc(source, destination, bitmap);
        }
    }

    private void DibBitBlt(int dataSize)
    {
        float top;
        float left;
        RectangleF source;
        BlendMode2 rasterOperation;
        RectangleF destination;
        // When the record carries a bitmap, the 16 fixed bytes are subtracted from dataSize. The
        // target rectangle is built from the read top and left corner with the source's size, and
        // it is passed as DrawBitmap's first rectangle.
        if (HasBitmap(dataSize, adu.DibBitBlt))
        {
            this.reader.ReadInt32();
            top = this.reader.ReadUInt16();
            left = this.reader.ReadUInt16();
            source = this.reader.ReadRectangleSwapped();
            RectangleF target = new RectangleF(left, top, source.Width, source.Height);
            this.DrawBitmap(dataSize - 16, target, source);
        }
        else
        {
            rasterOperation = (BlendMode2)this.reader.ReadInt32();
            this.reader.ReadUInt16();
            this.reader.ReadUInt16();
            this.reader.ReadUInt16();
            destination = this.reader.ReadRectangleSwapped();
            // Without a bitmap, only PatternCopy draws anything, by filling the destination
            // through oge. Every other raster operation is read and ignored.
            switch (rasterOperation)
            {
                case BlendMode2.PatternCopy:
                    this.ktv.oge(destination);
                    break;
            }
        }
    }

    private void Escape()
    {
        // Only the first two fields are read. The rest of the escape data is skipped by the read
        // loop.
        this.reader.ReadInt16();
        this.reader.ReadUInt16();
    }

    private void PatBlt()
    {
        this.reader.ReadInt32();
        RectangleF destination = this.reader.ReadRectangleSwapped();
        this.ktv.oge(destination);
    }

    private void SelectClipRegion()
    {
        int regionIndex = this.reader.ReadUInt16();
        object regionObject = this.apqw()[regionIndex];
        RectangleRegionReader region = regionObject as RectangleRegionReader;
        // A table entry that is not a region, including null, resets the clip to a region built
        // from apqu().
        if (region == null)
        {
            this.apqt().zaq(new Region(this.apqu()));
        }
        else
        {
            var rectangles = region.GetRectangles();
            // The clip becomes the union of all the region's rectangles, with the first one
            // seeding a new Region. An empty rectangle list leaves the clip unchanged.
            if (rectangles.Count > 0)
            {
                this.apqt().zaq(new Region(rectangles[0]));
                for (int index = 1; index < rectangles.Count; index++)
                {
                    this.apqt().asma().Union(rectangles[index]);
                }
            }
        }
    }

    protected BigEndianReader GetReader()
    {
        return this.reader;
    }

    /// <summary>
    /// Compares the record's length in words, (dataSize + 6) / 2, with the record type's high byte
    /// plus 3. A mismatch means the record carries a bitmap. For example, a dataSize of 16 gives 11
    /// words, so there is no bitmap exactly when the high byte is 8.
    /// </summary>
    private static bool HasBitmap(int dataSize, adu recordType)
    {
        return ((dataSize + 6) / 2) != (((int)recordType >> 8) + 3);
    }
}
