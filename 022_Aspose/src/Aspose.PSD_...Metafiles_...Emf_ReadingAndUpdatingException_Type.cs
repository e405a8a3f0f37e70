/*
 * Replays EMF records from a stream as drawing calls. PlayRecords seeks to the offset from atxo()
 * and reads each record's 8-byte header of type and size; PlayRecord then dispatches on the type.
 * Handlers read the record's fields in order and either forward shapes, bitmaps, paths and text to
 * ktv or change state through apqt() and the inherited kuc to kuh methods. After each record the
 * stream moves to the record start plus its size, so a handler may stop reading early. Types
 * ending in 16 read 16-bit points, and the To variants draw from and update the current position.
 */
using System;
using System.Drawing;
using System.Text;

internal sealed class MetafileRecordPlayer : yy
{
    protected override void PlayRecords()
    {
        // The reader wraps this same stream, so this seek decides where the first header is read.
        base.apqs().atxn().Position = (long)base.apqs().atxo();
        this.reader = new PsdBinaryReader(base.apqs().atxn());
        while (base.apqs().atxn().Position < base.apqs().atxn().Length)
        {
            // Fewer than 8 remaining bytes cannot hold a header, so trailing bytes end playback.
            if (base.apqs().atxn().Position + 8L > base.apqs().atxn().Length)
            {
                break;
            }
            int num = (int)base.apqs().atxn().Position;
            cdm recordType = (cdm)this.reader.ReadInt32();
            // The size is counted from the record start and includes the header. A record at 100
            // with size 20 puts the next header at 120, however much the handler read.
            int num2 = this.reader.ReadInt32();
            // None and EmrEof make PlayRecord return false, which ends playback without the seek
            // below.
            if (!this.PlayRecord(recordType))
            {
                return;
            }
            int num3 = num + num2;
            // Realigns the stream after handlers that read fewer bytes than the record holds, such
            // as the unread source size of a StretchBlt record that has no bits.
            if (base.apqs().atxn().Position != (long)num3)
            {
                base.apqs().atxn().Position = (long)num3;
            }
        }
    }

    private bool PlayRecord(cdm recordType)
    {
        // Record types with no case fall through to true and are skipped whole by the seek in
        // PlayRecords.
        switch (recordType)
        {
            case cdm.EmrBitBlt:
                this.ReadBitBlt();
                break;
            case cdm.EmrStretchBlt:
                this.ReadStretchBlt(true);
                break;
            case cdm.EmrStretchDiBits:
                this.ReadStretchDibits();
                break;
            case cdm.EmrExcludeClipRect:
                this.kuf(this.reader.ReadRectangleF());
                break;
            case cdm.EmrExtSelectClipRgn:
                this.ReadExtSelectClipRegion();
                break;
            case cdm.EmrIntersectClipRect:
                this.kuc(this.reader.ReadRectangleF());
                break;
            case cdm.EmrOffsetClipRgn:
                this.kuf(this.reader.ReadSizeF());
                break;
            case cdm.EmrSelectClipPath:
                this.ReadSelectClipPath();
                break;
            case cdm.EmrSetMetaRgn:
                this.ReadSetMetaRegion();
                break;
            case cdm.None:
                return false;
            case cdm.EmrEof:
                return false;
            case cdm.EmrArc:
                this.ReadArc(clw.None);
                break;
            case cdm.EmrArcTo:
                this.ReadArc(clw.UpdatePosition);
                break;
            case cdm.EmrChord:
                this.ReadChord();
                break;
            case cdm.EmrEllipse:
                this.ReadEllipse();
                break;
            case cdm.EmrExtTextOutA:
                this.ReadExtTextOutA();
                break;
            case cdm.EmrExtTextOutW:
                this.ReadExtTextOutW();
                break;
            case cdm.EmrFillPath:
                this.FillPath();
                break;
            case cdm.EmrFillRgn:
                this.ReadFillRegion();
                break;
            case cdm.EmrFrameRgn:
                this.ReadFrameRegion();
                break;
            case cdm.EmrLineTo:
                this.kug(this.reader.ReadPointF());
                break;
            case cdm.EmrPaintRgn:
                this.ReadPaintRegion();
                break;
            case cdm.EmrPie:
                this.ReadPie();
                break;
            case cdm.EmrPolyBezier:
                this.ReadPolyBezier(clw.None);
                break;
            case cdm.EmrPolyBezier16:
                this.ReadPolyBezier(clw.Compact);
                break;
            case cdm.EmrPolyBezierTo:
                this.ReadPolyBezier(clw.UpdatePosition);
                break;
            case cdm.EmrPolyBezierTo16:
                this.ReadPolyBezier(clw.Compact | clw.UpdatePosition);
                break;
            case cdm.EmrPolyDraw:
                this.ReadPolyDraw(clw.None);
                break;
            case cdm.EmrPolyDraw16:
                this.ReadPolyDraw(clw.Compact);
                break;
            case cdm.EmrPolygon:
                this.ReadPolygon(clw.None);
                break;
            case cdm.EmrPolygon16:
                this.ReadPolygon(clw.Compact);
                break;
            case cdm.EmrPolyline:
                this.ReadPolyline(clw.None);
                break;
            case cdm.EmrPolyline16:
                this.ReadPolyline(clw.Compact);
                break;
            case cdm.EmrPolylineTo:
                this.ReadPolyline(clw.UpdatePosition);
                break;
            case cdm.EmrPolylineTo16:
                this.ReadPolyline(clw.Compact | clw.UpdatePosition);
                break;
            case cdm.EmrPolyPolygon:
                this.ReadPolyPolygon(clw.None);
                break;
            case cdm.EmrPolyPolygon16:
                this.ReadPolyPolygon(clw.Compact);
                break;
            case cdm.EmrPolyPolyline:
                this.ReadPolyPolyline(clw.None);
                break;
            case cdm.EmrPolyPolyline16:
                this.ReadPolyPolyline(clw.Compact);
                break;
            case cdm.EmrPolyTextOutW:
                this.ReadPolyTextOutW();
                break;
            case cdm.EmrPolyTextOutA:
                this.ReadPolyTextOutA();
                break;
            case cdm.EmrRectangle:
                this.kud(this.reader.ReadRectangleF());
                break;
            case cdm.EmrRoundRect:
                this.ReadRoundRect();
                break;
            case cdm.EmrSetPixelV:
                this.ReadSetPixel();
                break;
            case cdm.EmrStrokeAndFillPath:
                this.StrokeAndFillPath();
                break;
            case cdm.EmrStrokePath:
                this.StrokePath();
                break;
            case cdm.EmrCreateBrushIndirect:
                this.ReadCreateBrushIndirect();
                break;
            case cdm.EmrCreateDibPatternBrushPt:
                this.ReadCreateDibPatternBrush();
                break;
            case cdm.EmrCreateMonoBrush:
                this.ReadCreateMonoBrush();
                break;
            case cdm.EmrCreatePalette:
                this.ReadCreatePalette();
                break;
            case cdm.EmrExtCreatePen:
                this.ReadExtCreatePen();
                break;
            case cdm.EmrExtCreateFontIndirectW:
                this.ReadCreateFont();
                break;
            case cdm.EmrCreatePen:
                this.ReadCreatePen();
                break;
            case cdm.EmrDeleteObject:
                this.kuf(this.reader.ReadInt32());
                break;
            case cdm.EmrSelectObject:
                this.kuc(this.reader.ReadInt32());
                break;
            case cdm.EmrBeginPath:
                this.BeginPath();
                break;
            case cdm.EmrCloseFigure:
                this.CloseFigure();
                break;
            case cdm.EmrEndPath:
                this.EndPath();
                break;
            case cdm.EmrInvertRgn:
                this.ReadInvertRegion();
                break;
            case cdm.EmrMoveToEx:
                this.kue(this.reader.ReadPointF());
                break;
            case cdm.EmrRestoreDc:
                // saveDepth counts nesting: RestoreDc lowers it before kue(), and SaveDc raises it
                // after kud().
                this.saveDepth--;
                this.kue();
                break;
            case cdm.EmrSaveDc:
                this.kud();
                this.saveDepth++;
                break;
            case cdm.EmrScaleViewportExtEx:
                // The record's ratios scale the viewport size taken from apqu(); the window case
                // below scales apqt().asll().Size instead.
                this.kue(this.ScaleExtent(base.apqu().Size));
                break;
            case cdm.EmrScaleWindowExtEx:
                this.kud(this.ScaleExtent(base.apqt().asll().Size));
                break;
            case cdm.EmrSetBkColor:
                this.kud(this.reader.ReadRgb());
                break;
            case cdm.EmrSetBkMode:
                this.kuc((aed)this.reader.ReadInt32());
                break;
            case cdm.EmrSetIcmMode:
                this.ReadIcmMode();
                break;
            case cdm.EmrSetMapMode:
                this.kuc((aet)this.reader.ReadInt32());
                break;
            case cdm.EmrSetPolyFillMode:
                this.ReadPolyFillMode();
                break;
            case cdm.EmrSetRop2:
                this.ReadRop2();
                break;
            case cdm.EmrSetStretchBltMode:
                this.ReadStretchBltMode();
                break;
            case cdm.EmrSetTextAlign:
                this.kuc((ak)this.reader.ReadInt32());
                break;
            case cdm.EmrSetTextColor:
                this.kue(this.reader.ReadRgb());
                break;
            case cdm.EmrSetViewportExtEx:
                this.kug(this.reader.ReadSizeF());
                break;
            case cdm.EmrSetViewportOrgEx:
                this.kud(this.reader.ReadPointF());
                break;
            case cdm.EmrSetWindowExtEx:
                this.kud(this.reader.ReadSizeF());
                break;
            case cdm.EmrSetWindowOrgEx:
                this.kuf(this.reader.ReadPointF());
                break;
            case cdm.EmrModifyWorldTransform:
                this.ReadModifyWorldTransform();
                break;
            case cdm.EmrSetWorldTransform:
                this.ReadSetWorldTransform();
                break;
        }
        return true;
    }

    /// <summary>
    /// Fields are read in the fixed StretchDIBits order, and every skipped read keeps the later
    /// fields aligned. num and num2 are the destination position, and num3, num4, srcWidth and
    /// srcHeight are the source rectangle. num5 and num6 are passed to ReadBitmapWithPalette. width
    /// and height, read last, give the destination size.
    /// </summary>
    private void ReadStretchDibits()
    {
        this.reader.ReadRectangleF();
        int num = this.reader.ReadInt32();
        int num2 = this.reader.ReadInt32();
        int num3 = this.reader.ReadInt32();
        int num4 = this.reader.ReadInt32();
        int srcWidth = this.reader.ReadInt32();
        int srcHeight = this.reader.ReadInt32();
        this.reader.ReadInt32();
        int num5 = this.reader.ReadInt32();
        this.reader.ReadInt32();
        int num6 = this.reader.ReadInt32();
        this.reader.ReadInt32();
        this.reader.ReadInt32();
        int width = this.reader.ReadInt32();
        int height = this.reader.ReadInt32();
        RectangleF rectangleF = new RectangleF((float)num, (float)num2, (float)width, (float)height);
        // With a zero num6 no bitmap is read, and only the destination rectangle is passed to oge.
        if (num6 == 0)
        {
            this.ktv.oge(rectangleF);
            return;
        }
        byte[] bmp = ImageFileHelper.ReadBitmapWithPalette(this.reader, num5, num6);
        RectangleF srcRect = new RectangleF((float)num3, (float)num4, (float)srcWidth, (float)srcHeight);
        this.ktv.ogc(srcRect, rectangleF, bmp);
    }

    /// <summary>
    /// hasSourceSize separates StretchBlt, whose record carries the source width and height after
    /// the bitmap fields, from BitBlt, whose source size is taken to equal the destination size.
    /// </summary>
    private void ReadStretchBlt(bool hasSourceSize)
    {
        this.reader.ReadRectangleF();
        int num = this.reader.ReadInt32();
        int num2 = this.reader.ReadInt32();
        int num3 = this.reader.ReadInt32();
        int num4 = this.reader.ReadInt32();
        BlendMode2 rasterOperation = (BlendMode2)this.reader.ReadInt32();
        int num5 = this.reader.ReadInt32();
        int num6 = this.reader.ReadInt32();
        AffineMatrix2 transform = this.reader.ReadAffineMatrix();
        RgbColor backColor = this.reader.ReadRgb();
        this.reader.ReadInt32();
        this.reader.ReadInt32();
        int dibHeaderInfo = this.reader.ReadInt32();
        this.reader.ReadInt32();
        int num7 = this.reader.ReadInt32();
        RectangleF destRect = new RectangleF((float)num, (float)num2, (float)num3, (float)num4);
        // Without bits, SourceCopy and PatternCopy pass the destination rectangle to oge,
        // PatternInvert only sets kub, and every other raster operation is ignored.
        if (num7 == 0)
        {
            switch (rasterOperation)
            {
                case BlendMode2.SourceCopy:
                case BlendMode2.PatternCopy:
                    this.ktv.oge(destRect);
                    return;
                case BlendMode2.PatternInvert:
                    this.kub = true;
                    return;
                default:
                    return;
            }
        }
        else
        {
            // For BitBlt, a 40 by 30 destination reads no extra fields and builds a 40 by 30
            // source rectangle at the source x and y.
            int width = hasSourceSize ? this.reader.ReadInt32() : num3;
            int height = hasSourceSize ? this.reader.ReadInt32() : num4;
            byte[] dibBits = ImageFileHelper.ReadBitmapWithPalette(this.reader, dibHeaderInfo, num7);
            RectangleF srcRect = new RectangleF((float)num5, (float)num6, (float)width, (float)height);
            this.ktv.ogc(srcRect, destRect, transform, backColor, rasterOperation, dibBits);
            return;
        }
    }

    private void ReadBitBlt()
    {
        this.ReadStretchBlt(false);
    }

    private void ReadStretchBltMode()
    {
        base.apqt().zaq((eog)this.reader.ReadInt32());
    }

    private void ReadModifyWorldTransform()
    {
        AffineMatrix2 matrix = this.reader.ReadAffineMatrix();
        cek mode = (cek)this.reader.ReadInt32();
        base.apqt().zaq(matrix, mode);
        // ogd() is called only after apqt() holds the new matrix.
        this.ktv.ogd();
    }

    private void ReadSetWorldTransform()
    {
        base.apqt().zaq(this.reader.ReadAffineMatrix());
        this.ktv.ogd();
    }

    private void BeginPath()
    {
        this.ktv.ogf();
    }

    private void EndPath()
    {
        this.ktv.ogh();
    }

    private void CloseFigure()
    {
        this.ktv.ogi();
    }

    private void FillPath()
    {
        this.ktv.ogj();
    }

    private void StrokePath()
    {
        this.ktv.ogk();
    }

    private void StrokeAndFillPath()
    {
        this.ktv.ogl();
    }

    private void ReadIcmMode()
    {
        base.apqt().zaq((dnl)this.reader.ReadInt32());
    }

    private void ReadFillRegion()
    {
        // The bounds and the following field are skipped; the region data is read by
        // RectangleRegionReader straight after the brush index.
        this.reader.ReadRectangleF();
        this.reader.ReadInt32();
        int brushIndex = this.reader.ReadInt32();
        RectangleRegionReader region = this.ReadRegionData();
        this.ktv.ogc(region, null, base.apqt().aslc(brushIndex));
    }

    private void ReadFrameRegion()
    {
        this.reader.ReadRectangleF();
        this.reader.ReadInt32();
        int brushIndex = this.reader.ReadInt32();
        int num = this.reader.ReadInt32();
        this.reader.ReadInt32();
        // The value read after the brush index becomes the stroke width, and the value after that
        // is skipped.
        StrokeStyle stroke = new StrokeStyle(base.apqt().aslc(brushIndex), (float)num);
        RectangleRegionReader region = this.ReadRegionData();
        this.ktv.ogc(region, stroke, null);
    }

    private void ReadInvertRegion()
    {
        this.reader.ReadRectangleF();
        this.reader.ReadInt32();
        RectangleRegionReader region = this.ReadRegionData();
        // Inversion is passed as a stroke in RgbColor.ahap, with no fill.
        this.ktv.ogc(region, new StrokeStyle(RgbColor.ahap), null);
    }

    private void ReadPaintRegion()
    {
        this.reader.ReadRectangleF();
        this.reader.ReadInt32();
        RectangleRegionReader region = this.ReadRegionData();
        // Painting fills with apqt().aslh() rather than with a brush index from the record.
        this.ktv.ogc(region, null, base.apqt().aslh());
    }

    private RectangleRegionReader ReadRegionData()
    {
        RectangleRegionReader result = new RectangleRegionReader();
        result.ReadRegionsFrom(this.reader);
        return result;
    }

    private void ReadExtSelectClipRegion()
    {
        // oge() is called first, whatever the mode.
        this.ktv.oge();
        int num = this.reader.ReadInt32();
        aez mode = (aez)this.reader.ReadInt32();
        // Every mode other than Copy reads a region and combines it into the clip from
        // apqt().asma(). The finally block disposes the read region even if combining throws.
        if (mode != aez.Copy)
        {
            Region region = RegionConverter.ReadRegion(this.reader);
            try
            {
                aez combineMode = mode;
                if (combineMode != aez.Xor)
                {
                    switch (combineMode)
                    {
                        case aez.And:
                            base.apqt().asma().Intersect(region);
                            break;
                        case aez.AndComplement:
                            base.apqt().asma().Complement(region);
                            break;
                        case aez.Or:
                            base.apqt().asma().Union(region);
                            break;
                        case aez.Copy:
                            base.apqt().zaq(region);
                            break;
                    }
                }
                else
                {
                    base.apqt().asma().Xor(region);
                }
            }
            finally
            {
                if (region != null)
                {
                    region.Dispose();
                }
            }
            return;
        }
        // Copy with a data size of 0 clears the clip. Otherwise the newly read region is handed to
        // zaq and is not disposed here.
        if (num == 0)
        {
            base.apqt().zaq((Region)null);
            return;
        }
        base.apqt().zaq(RegionConverter.ReadRegion(this.reader));
    }

    private void ReadSelectClipPath()
    {
        aez mode = (aez)this.reader.ReadInt32();
        this.ktv.ogc(mode);
    }

    private void ReadSetMetaRegion()
    {
        base.apqt().zaq((Region)null);
    }

    private void ReadPolyFillMode()
    {
        base.apqt().zaq((elg)this.reader.ReadInt32());
        // The mode is stored first and then read back through aslq(), so ktv receives the value
        // that apqt() now holds.
        this.ktv.ogc(base.apqt().aslq());
    }

    private void ReadRop2()
    {
        // The ROP2 value is read unsigned, unlike the other enumerated fields.
        base.apqt().zaq((emh)this.reader.ReadUInt32());
    }

    /// <summary>
    /// Reads the x numerator, x denominator, y numerator and y denominator, and throws if either
    /// denominator is zero. Example: an extent of 100 by 50 with ratios 3/2 and 1/4 becomes 150 by
    /// 12.5.
    /// </summary>
    private SizeF ScaleExtent(SizeF extent)
    {
        int num = this.reader.ReadInt32();
        int num2 = this.reader.ReadInt32();
        int num3 = this.reader.ReadInt32();
        int num4 = this.reader.ReadInt32();
        if (num2 == 0 || num4 == 0)
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109726365));
        }
        return new SizeF(extent.Width * (float)num / (float)num2, extent.Height * (float)num3 / (float)num4);
    }

    /// <summary>
    /// ExtTextOutA records are read with the ExtTextOutW layout.
    /// </summary>
    private void ReadExtTextOutA()
    {
        this.ReadExtTextOutW();
    }

    /// <summary>
    /// Reads one text block. A character count of 0 returns before any further field is read.
    /// </summary>
    private void ReadTextRecord()
    {
        PointF reference = this.reader.ReadPointF();
        int num = this.reader.ReadInt32();
        if (num == 0)
        {
            return;
        }
        this.reader.ReadInt32();
        int styleFlags = this.reader.ReadInt32();
        this.reader.ReadRectangleF();
        this.reader.ReadInt32();
        // Option bit 16, the EMF glyph-index flag, means the text is num 16-bit glyph indices
        // mapped through the current font. Otherwise it is a Unicode string of num characters read
        // right after the skipped fields.
        string str = ((styleFlags & 16) != 0) ? this.MapGlyphIndices(this.reader.ReadInt16Array(num)) : this.reader.ReadUnicodeString(num);
        this.ktv.ogc(reference, str);
    }

    /// <summary>
    /// Returns an empty string when the current font, its allf() or its character map is missing.
    /// Otherwise each index appends the result of tug(index).kxj() to the string.
    /// </summary>
    private string MapGlyphIndices(int[] glyphIndices)
    {
        if (base.apqt().aslk() == null || base.apqt().aslk().allf() == null || base.apqt().aslk().allf().asso() == null)
        {
            return string.Empty;
        }
        CharMap charMap = base.apqt().aslk().allf().asso();
        StringBuilder stringBuilder = new StringBuilder(glyphIndices.Length);
        foreach (int index in glyphIndices)
        {
            stringBuilder.Append(charMap.tug(index).kxj());
        }
        return stringBuilder.ToString();
    }

    private void ReadExtTextOutW()
    {
        // Skips the bounds, the graphics mode and the two scale factors that precede the text
        // block.
        this.reader.ReadRectangleF();
        this.reader.ReadInt32();
        this.reader.ReadSingle();
        this.reader.ReadSingle();
        this.ReadTextRecord();
    }

    /// <summary>
    /// PolyTextOutW records are read with the PolyTextOutA layout.
    /// </summary>
    private void ReadPolyTextOutW()
    {
        this.ReadPolyTextOutA();
    }

    private void ReadPolyTextOutA()
    {
        this.reader.ReadRectangleF();
        this.reader.ReadInt32();
        this.reader.ReadSingle();
        this.reader.ReadSingle();
        // The record's string count sets how many text blocks are read back to back.
        int num = this.reader.ReadInt32();
        for (int i = 0; i < num; i++)
        {
            this.ReadTextRecord();
        }
    }

    private void ReadRoundRect()
    {
        RectangleF rect = this.reader.ReadRectangleF();
        SizeF extent = this.reader.ReadSizeF();
        this.ktv.ogc(rect, extent);
    }

    private void ReadSetPixel()
    {
        PointF point = this.reader.ReadPointF();
        RgbColor color = this.reader.ReadRgb();
        this.ktv.ogc(point, color);
    }

    /// <summary>
    /// Example: points [p1, p2] with current position c become [c, p1, p2], so the first segment
    /// starts at the current position.
    /// </summary>
    private PointF[] PrependCurrentPosition(PointF[] points)
    {
        PointF[] array = new PointF[points.Length + 1];
        array[0] = base.apqv();
        points.CopyTo(array, 1);
        return array;
    }

    private void ReadPolyline(clw flags)
    {
        this.reader.ReadRectangleF();
        PointF[] array = (IsCompact(flags) ? this.reader.ReadPoint16Array() : this.reader.ReadPointFArray());
        // An empty point list draws nothing and leaves the current position unchanged.
        if (array.Length < 1)
        {
            return;
        }
        if (UpdatesPosition(flags))
        {
            array = this.PrependCurrentPosition(array);
            this.ktv.ogg(array);
            // After a To variant, the current position moves to the last drawn point.
            this.kuh(array[array.Length - 1]);
            return;
        }
        this.ktv.ogg(array);
    }

    private void ReadPolyBezier(clw flags)
    {
        this.reader.ReadRectangleF();
        PointF[] array = (IsCompact(flags) ? this.reader.ReadPoint16Array() : this.reader.ReadPointFArray());
        if (array.Length < 1)
        {
            return;
        }
        if (UpdatesPosition(flags))
        {
            array = this.PrependCurrentPosition(array);
            this.ktv.ogc(array);
            this.kuh(array[array.Length - 1]);
            return;
        }
        this.ktv.ogc(array);
    }

    private void ReadPolyPolyline(clw flags)
    {
        this.reader.ReadRectangleF();
        PointF[][] array = (IsCompact(flags) ? this.reader.ReadPoint16JaggedArray() : this.reader.ReadPointFJaggedArray());
        this.ktv.ogb(array);
    }

    private void ReadPolygon(clw flags)
    {
        this.reader.ReadRectangleF();
        PointF[] points = (IsCompact(flags) ? this.reader.ReadPoint16Array() : this.reader.ReadPointFArray());
        this.ktv.ogb(points);
    }

    private void ReadPolyPolygon(clw flags)
    {
        this.reader.ReadRectangleF();
        // Compact records read 16-bit coordinates into the same PointF form as the full-size
        // readers.
        if (IsCompact(flags))
        {
            this.ktv.ogc(this.reader.ReadPoint16JaggedArray());
            return;
        }
        this.ktv.ogc(this.reader.ReadPointFJaggedArray());
    }

    private void ReadPolyDraw(clw flags)
    {
        this.reader.ReadRectangleF();
        int count = this.reader.ReadInt32();
        // Rejects negative counts and counts larger than the bytes left in the stream before any
        // array is read.
        long remaining = base.apqs().atxn().Length - base.apqs().atxn().Position;
        if (count < 0 || (long)count > remaining)
        {
            return;
        }
        PointF[] array;
        if (IsCompact(flags))
        {
            array = this.reader.ReadPoint16Array(count);
        }
        else
        {
            array = this.reader.ReadPointFArray(count);
        }
        // One point type per point follows the full point list.
        ValueKind[] kinds = this.reader.ReadValueKindArray(count);
        int num = 0;
        while (num < count)
        {
            int start = num;
            // Each pass handles at most one MoveTo, one LineTo and one BezierTo at the current
            // index. A LineTo flagged CloseFigure ends the whole loop.
            if ((kinds[num] & ValueKind.MoveTo) == ValueKind.MoveTo)
            {
                this.kuh(array[num]);
                num++;
            }
            if (num < count && (kinds[num] & ValueKind.LineTo) == ValueKind.LineTo)
            {
                this.ktv.ogc(array[num]);
                this.kuh(array[num]);
                if ((kinds[num] & ValueKind.CloseFigure) == ValueKind.CloseFigure)
                {
                    break;
                }
                num++;
            }
            if (num < count && (kinds[num] & ValueKind.BezierTo) == ValueKind.BezierTo)
            {
                // A Bezier needs three more points. With count 5, a BezierTo at index 1 uses
                // points 2 to 4, while one at index 2 stops the loop.
                if (num + 3 >= count)
                {
                    break;
                }
                PointF[] bezier = new PointF[4];
                // The current position is the start point, the next three points supply the rest
                // of the curve, and num is left on the last of them.
                bezier[0] = base.apqv();
                bezier[1] = array[++num];
                bezier[2] = array[++num];
                bezier[3] = array[++num];
                this.ktv.ogc(bezier);
                this.kuh(array[num]);
                if ((kinds[num] & ValueKind.CloseFigure) == ValueKind.CloseFigure)
                {
                    break;
                }
            }
            // If no branch moved the index, it still advances by one, so the loop always
            // progresses.
            if (num == start)
            {
                num++;
            }
        }
    }

    private void ReadArc(clw flags)
    {
        RectangleF rectangle = this.reader.ReadRectangleF();
        PointF sweepStartPoint = this.reader.ReadPointF();
        PointF sweepEndPoint = this.reader.ReadPointF();
        this.ktv.ogc(rectangle, sweepStartPoint, sweepEndPoint);
        // ArcTo moves the current position to the sweep end point; Arc leaves it where it was.
        if ((flags & clw.UpdatePosition) == clw.UpdatePosition)
        {
            this.kuh(sweepEndPoint);
        }
    }

    private void ReadEllipse()
    {
        RectangleF rect = this.reader.ReadRectangleF();
        // Negative sizes become positive while X and Y stay put: width -20 at X 10 keeps X 10 and
        // becomes width 20.
        rect = new RectangleF(rect.X, rect.Y, Math.Abs(rect.Width), Math.Abs(rect.Height));
        this.ktv.ogg(rect);
    }

    private void ReadChord()
    {
        RectangleF rect = this.reader.ReadRectangleF();
        PointF center = this.reader.ReadPointF();
        PointF reference = this.reader.ReadPointF();
        this.ktv.ogb(rect, center, reference);
    }

    private void ReadPie()
    {
        RectangleF rect = this.reader.ReadRectangleF();
        PointF center = this.reader.ReadPointF();
        PointF reference = this.reader.ReadPointF();
        this.ktv.ogg(rect, center, reference);
    }

    private void ReadCreateBrushIndirect()
    {
        FillDescriptor fill = new FillDescriptor();
        fill.ReadFillRecord(this.reader);
        this.kuc(fill);
    }

    private void ReadCreateDibPatternBrush()
    {
        FillDescriptor fill = new FillDescriptor();
        fill.ReadImageRecord(this.reader);
        this.kuc(fill);
    }

    private void ReadCreateMonoBrush()
    {
        // Monochrome brushes use the same image-record reader as DIB pattern brushes.
        this.ReadCreateDibPatternBrush();
    }

    private void ReadCreateFont()
    {
        FontDescriptor font = new FontDescriptor();
        font.ReadFrom(this.reader);
        this.kuc(font);
    }

    private void ReadCreatePen()
    {
        ChannelData3 pen = new ChannelData3();
        pen.ahpr(this.reader);
        this.kuc(pen);
    }

    private void ReadExtCreatePen()
    {
        ChannelData3 pen = new ChannelData3();
        pen.ahps(this.reader);
        this.kuc(pen);
    }

    private void ReadCreatePalette()
    {
        ChannelInfoSection palette = new ChannelInfoSection();
        palette.Read(this.reader);
        this.kuc(palette);
    }

    /// <summary>
    /// Compact selects the 16-bit point readers; UpdatesPosition selects the To behaviour of
    /// prepending and moving the current position.
    /// </summary>
    private static bool IsCompact(clw flags)
    {
        return (flags & clw.Compact) == clw.Compact;
    }

    private static bool UpdatesPosition(clw flags)
    {
        return (flags & clw.UpdatePosition) == clw.UpdatePosition;
    }

    /// <summary>
    /// Raised by SaveDc and lowered by RestoreDc, with no check against going below zero.
    /// </summary>
    private int saveDepth;

    /// <summary>
    /// Created in PlayRecords; every handler reads through it, so the handlers only work during
    /// playback.
    /// </summary>
    private PsdBinaryReader reader;
}
