/*
 * Plays a stream of binary drawing records into the canvas, object table and element factory
 * reached through a shared FontContext. Play checks a size-and-signature header, limits playback
 * to that size, then loops over records: cqpe is called before each one, ProcessRecord dispatches
 * on its type to a handler that reads the fields in record order from the data reader and hands
 * the factory's shape to the canvas, and cqpf is called after. Fill handlers share one
 * GraphicsPath, calling bjii on it first, while shape draw handlers pass no path.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
internal sealed class MetafileRecordReader
{
    /// <summary>
    /// Shared by every fill handler and by DrawString and DrawDriverString, which each call bjii on
    /// it before use; one instance serves the whole playback.
    /// </summary>
    private readonly GraphicsPath _path;
    /// <summary>
    /// Absolute stream offset where playback stops, from the header's declared size, clamped to the
    /// stream length.
    /// </summary>
    private int _endPosition;
    private Stream _stream;
    private readonly ChunkedRecordReader _objectReader;
    /// <summary>
    /// Set by a GetDC record; Play clears it only after a valid header, so a rejected header leaves
    /// the earlier value.
    /// </summary>
    private bool _isComplete;
    /// <summary>
    /// Can't be null.
    /// </summary>
    [ZenbeMex.XAttr.xzi]
    private readonly FontContext _context;
    public MetafileRecordReader(FontContext context)
    {
        _context = context;
        _path = new GraphicsPath(_context);
        _objectReader = new ChunkedRecordReader(_context);
    }
    public bool IsComplete()
    {
        return _isComplete;
    }
    /// <summary>
    /// With canStop true the loop ends once the context's ecmp reports true. It also ends at
    /// _endPosition, when fewer than 8 bytes remain, when cqpk gives under 8, or when ProcessRecord
    /// returns false on an end-of-file record.
    /// </summary>
    public void Play(bool canStop)
    {
        if (!ReadHeader())
            return;
        _isComplete = false;
        while (_stream.Position < _endPosition)
        {
            if (_context.ecmp() && canStop || _stream.Position + 8L > _stream.Length)
                break;
            // cqpe runs before each record and cqpf after a handled one; a record that breaks the
            // loop never reaches cqpf.
            BitReader().cqpe();
            if (BitReader().cqpk() < 8 || !ProcessRecord())
                break;
            BitReader().cqpf();
        }
    }
    /// <summary>
    /// The first Int32 counts the bytes after itself, signature included, so the end is the
    /// position after both reads plus d minus 4: starting at 0 with d = 100, the stream is at 8 and
    /// playback ends at 104, or at the stream length if shorter. A size under 4 or another
    /// signature returns false and Play draws nothing.
    /// </summary>
    bool ReadHeader()
    {
        int d;
        d = DataReader().ReadInt32();
        if (d < 4)
            return false;
        int Signature = DataReader().ReadInt32();
        if (0x2b464d45 != Signature)
            return false;
        _stream = DataReader().BaseStream;
        _endPosition = (int)(_stream.Position + d - 4);
        if (_endPosition > _stream.Length)
            _endPosition = (int)_stream.Length;
        return true;
    }
    /// <summary>
    /// Only EndOfFile returns false; every other type, including unknown ones reported through the
    /// context's ecmh and the listed ones ignored below, returns true so playback goes on.
    /// </summary>
    bool ProcessRecord()
    {
        switch (BitReader().cqpi())
        {
            case RecordType3.Header: ReadHeaderRecord(); break;
            case RecordType3.EndOfFile: return false;
            // Marks playback complete without stopping the loop.
            case RecordType3.GetDC: _isComplete = true; break;

            case RecordType3.SetWorldTransform: SetWorldTransform(); break;
            case RecordType3.ResetWorldTransform: Canvas().egnj().eylx((AffineMatrix)null, MatrixOrderKind.Reset); break;
            case RecordType3.MultiplyWorldTransform: MultiplyWorldTransform(); break;
            case RecordType3.TranslateWorldTransform: TranslateWorldTransform(); break;
            case RecordType3.ScaleWorldTransform: ScaleWorldTransform(); break;
            case RecordType3.RotateWorldTransform: RotateWorldTransform(); break;
            case RecordType3.SetPageTransform: SetPageTransform(); break;

            case RecordType3.Clear: Clear(); break;
            case RecordType3.FillRects: FillRects(); break;
            case RecordType3.DrawRects: DrawRects(); break;
            case RecordType3.FillPolygon: FillPolygon(); break;
            case RecordType3.DrawLines: DrawLines(); break;
            case RecordType3.FillPath: FillPath(); break;
            case RecordType3.DrawPath: DrawPath(); break;
            case RecordType3.FillEllipse: FillEllipse(); break;
            case RecordType3.DrawEllipse: DrawEllipse(); break;
            case RecordType3.FillPie: FillPie(); break;
            case RecordType3.DrawPie: DrawPie(); break;
            case RecordType3.DrawArc: DrawArc(); break;

            case RecordType3.DrawBeziers: DrawBeziers(); break;
            case RecordType3.DrawCurve: DrawCurve(); break;
            case RecordType3.FillClosedCurve: FillClosedCurve(); break;
            case RecordType3.DrawClosedCurve: DrawClosedCurve(); break;

            case RecordType3.DrawString: DrawString(); break;
            case RecordType3.DrawDriverString: DrawDriverString(); break;
            case RecordType3.DrawImage: DrawImage(); break;
            case RecordType3.DrawImagePoints: DrawImagePoints(); break;
            case RecordType3.FillRegion: FillRegion(); break;
            case RecordType3.Object: _objectReader.ProcessChunk(); break;

            case RecordType3.ResetClip: Canvas().egni(); break;
            case RecordType3.SetClipRect: SetClipRect(); break;
            case RecordType3.SetClipPath: SetClipPath(); break;
            case RecordType3.SetClipRegion: SetClipRegion(); break;
            case RecordType3.OffsetClip: OffsetClip(); break;

            case RecordType3.Save: Save(); break;
            case RecordType3.Restore: Restore(); break;
            case RecordType3.BeginContainer: BeginContainer(); break;
            case RecordType3.BeginContainerNoParams: BeginContainerNoParams(); break;
            case RecordType3.EndContainer: EndContainer(); break;

            // Accepted and ignored; no payload is read here.
            case RecordType3.Comment: break;
            case RecordType3.MultiFormatStart: break;
            case RecordType3.MultiFormatSection: break;
            case RecordType3.MultiFormatEnd: break;
            case RecordType3.SetRenderingOrigin: break;
            case RecordType3.SetAntiAliasMode: break;
            case RecordType3.SetTextRenderingHint: break;
            case RecordType3.SetTextContrast: break;
            case RecordType3.SetInterpolationMode: break;
            case RecordType3.SetPixelOffsetMode: break;
            case RecordType3.SetCompositingMode: break;
            case RecordType3.SetCompositingQuality: break;
            case RecordType3.SerializableObject: break;
            case RecordType3.SetTSGraphics: break;
            case RecordType3.SetTSClip: break;

            default:
                _context.ecmh(BitReader().cqpi());
                break;
        }
        return true;
    }

    /// <summary>
    /// Skips two Int32 values, then passes the next two UInt32 values as doubles to cife and ciff
    /// on the context's ecmo.
    /// </summary>
    void ReadHeaderRecord()
    {
        DataReader().ReadInt32();
        DataReader().ReadInt32();
        _context.ecmo().cife((double)DataReader().ReadUInt32());
        _context.ecmo().ciff((double)DataReader().ReadUInt32());
    }
    void EndContainer()
    {
        int i = DataReader().ReadInt32();
        Canvas().egnl(i);
    }
    void BeginContainerNoParams()
    {
        int i = DataReader().ReadInt32();
        Canvas().egnk(i);
    }
    /// <summary>
    /// Reads two rectangles and an index, then passes them as index, second rectangle, first
    /// rectangle.
    /// </summary>
    void BeginContainer()
    {
        RectangleF r = DataReader().clyi();
        RectangleF rect = DataReader().clyi();
        int index = DataReader().ReadInt32();
        Canvas().egni(index, rect, r);
    }
    void Restore()
    {
        int i = DataReader().ReadInt32();
        Canvas().egnj(i);
    }
    void Save()
    {
        int i = DataReader().ReadInt32();
        Canvas().egni(i);
    }
    void OffsetClip()
    {
        float x = DataReader().ReadSingle();
        float y = DataReader().ReadSingle();
        SizeF sz = new SizeF(x, y);
        Canvas().egni(sz);
    }
    /// <summary>
    /// Reads nothing from the data reader: flags come from cqpg via dgiy(8, 15) and the combine
    /// mode via dgiy(4, 7). SetClipPath decodes the same way and differs only in the canvas
    /// overload.
    /// </summary>
    void SetClipRegion()
    {
        int flags = BitReader().cqpg().dgiy(8, 15);
        CombineMode combineMode = (CombineMode)BitReader().cqpg().dgiy(4, 7);
        Canvas().egnj(flags, combineMode);
    }
    void SetClipPath()
    {
        int flags = BitReader().cqpg().dgiy(8, 15);
        CombineMode combineMode = (CombineMode)BitReader().cqpg().dgiy(4, 7);
        Canvas().egni(flags, combineMode);
    }
    /// <summary>
    /// Unlike the region and path cases, the rectangle comes from the data reader; only the combine
    /// mode is taken from cqpg.
    /// </summary>
    void SetClipRect()
    {
        RectangleF rect = DataReader().clyi();
        CombineMode combineMode = (CombineMode)BitReader().cqpg().dgiy(4, 7);
        Canvas().egni(rect, combineMode);
    }
    /// <summary>
    /// The object index comes from dgiy; when the table has no object the record is skipped before
    /// any payload is read. After that an Int32 is discarded, then a unit, a rectangle via clyi and
    /// a second via ReadRect, whose size depends on dgjb.
    /// </summary>
    void DrawImage()
    {
        LazyValueBase brush = GetObject(BitReader().cqpg().dgiy());
        if (null == brush)
            return;
        DataReader().ReadInt32();
        FontScaleMode em = DataReader().epba();
        RectangleF dest = DataReader().clyi();
        RectangleF rect = ReadRect();
        GroupShape4 image = ElementFactory().dvtw(brush, dest, em, rect);
        Canvas().egnk().ccnc((LayoutNode2)image);
    }
    /// <summary>
    /// Same prefix as DrawImage, then a count and that many points read with the dgja and dgjb
    /// formats, passed to dvtw in place of the second rectangle.
    /// </summary>
    void DrawImagePoints()
    {
        LazyValueBase brush = GetObject(BitReader().cqpg().dgiy());
        if (null == brush)
            return;
        DataReader().ReadInt32();
        FontScaleMode em = DataReader().epba();

        RectangleF dest = DataReader().clyi();

        int cbData = DataReader().ReadInt32();

        PointF[] rect = PointReader().ReadPoints(cbData, BitReader().cqpg().dgja(), BitReader().cqpg().dgjb());
        GroupShape4 image = ElementFactory().dvtw(brush, dest, em, rect);
        Canvas().egnk().ccnc((LayoutNode2)image);
    }
    /// <summary>
    /// Only the flags reach the factory, with the shared path after bjii; no region payload is read
    /// here.
    /// </summary>
    void FillRegion()
    {
        int flags = BitReader().cqpg().dgiy(8, 15);
        _path.bjii();
        Canvas().egnk().ccnc((LayoutNode2)ElementFactory().dvtw(flags, _path));
    }

    /// <summary>
    /// Callers treat a null result as a missing object and skip the record.
    /// </summary>
    LazyValueBase GetObject(int index)
    {
        return Objects().eszm(index);
    }
    /// <summary>
    /// Each read advances the data reader, so the order matters: an Int32, the character count, a
    /// rectangle, then nChars characters via clyf.
    /// </summary>
    void DrawString()
    {
        _path.bjii();

        int xform = DataReader().ReadInt32();
        int nChars = DataReader().ReadInt32();
        RectangleF rectangleF = DataReader().clyi();
        string text = DataReader().clyf(nChars);
        int EmrTextFlags = BitReader().cqpg().dgiy();
        GroupShape4 image = ElementFactory().dvtw(text, rectangleF, xform, _path, EmrTextFlags);
        Canvas().egnk().ccnc((LayoutNode2)image);
    }

    /// <summary>
    /// Skipped when the object table has no font for the dgiy index. With CmapLookup set the
    /// payload holds size characters; otherwise it holds size glyph indices mapped back to
    /// characters through the font. Either way size points follow, then a matrix only if the second
    /// Int32 was positive, else a new AffineMatrix.
    /// </summary>
    void DrawDriverString()
    {
        FontSelection font = Objects().eszk(BitReader().cqpg().dgiy());
        if (null == font)
            return;
        FontRun rendererService = font.GetFont(_context);
        _path.bjii();

        var bits = (TextFlags)DataReader().ReadInt32();
        bool hasGlyphDx = DataReader().ReadInt32() > 0;

        int size = DataReader().ReadInt32();

        string text;
        if ((bits & TextFlags.CmapLookup) != 0)
        {
            text = DataReader().clyf(size);
        }
        else
        {
            var glyphIndices = DataReader().clyd(size);
            text = ConvertGlyphIndicesToString(rendererService, glyphIndices);
        }

        System.Drawing.PointF[] charBoundingBoxes = DataReader().clyh(size);
        AffineMatrix transform = hasGlyphDx ? DataReader().clyp() : new AffineMatrix();
        var image = ElementFactory3.dvtw(text, rendererService, charBoundingBoxes, _path, bits, transform);
        Canvas().egnk().ccnc((LayoutNode2)image);
    }

    /// <summary>
    /// Each index goes through the font's clav table via agvg and cuix, and CharAppender.bnck
    /// appends the result to sb; an empty array gives an empty string.
    /// </summary>
    private static string ConvertGlyphIndicesToString(FontRun rendererService, int[] glyphIndices)
    {
        StringBuilder sb = new StringBuilder();
        foreach (int tmp in glyphIndices)
        {
            CharAppender.bnck(sb, rendererService.GetFont().clav().agvg(tmp).cuix());
        }

        return sb.ToString();
    }

    void DrawBeziers()
    {
        int mode = BitReader().cqpg().dgiy();
        int Count = DataReader().ReadInt32();
        PointF[] points = PointReader().ReadPoints(Count, BitReader().cqpg().dgja(), BitReader().cqpg().dgjb());
        LayoutNode2 image = ElementFactory().dvtw(points, mode, (GraphicsPath)null);
        Canvas().egnk().ccnc(image);
    }
    void DrawArc()
    {
        int mode = BitReader().cqpg().dgiy();
        float lLeft = DataReader().ReadSingle();
        float lRight = DataReader().ReadSingle();
        RectangleF dest = ReadRect();
        LayoutNode2 image = ElementFactory().dvtw(dest, lLeft, lRight, mode, (GraphicsPath)null);
        Canvas().egnk().ccnc(image);
    }

    /// <summary>
    /// The current record's dgjb picks the 8-byte Int16 form or the clyi form.
    /// </summary>
    RectangleF ReadRect()
    {
        return ReadRect(BitReader().cqpg().dgjb());
    }
    /// <summary>
    /// Rejects a record whose range runs past its points before reading them: with startAngle 2,
    /// swipeAngle 3 and 5 points, 2 + 3 + 1 = 6 &gt; 5 so nothing is drawn, while 6 points pass.
    /// Points here are read with false in place of dgja.
    /// </summary>
    void DrawCurve()
    {
        int mode = BitReader().cqpg().dgiy();
        float lTeeth = DataReader().ReadSingle();
        int startAngle = DataReader().ReadInt32();
        int swipeAngle = DataReader().ReadInt32();
        int pointCount = DataReader().ReadInt32();
        if ((startAngle + swipeAngle + 1) > pointCount)
            return;
        PointF[] points = PointReader().ReadPoints(pointCount, false, BitReader().cqpg().dgjb());
        LayoutNode2 image = ElementFactory().dvtw(points, startAngle, swipeAngle, lTeeth, mode);
        Canvas().egnk().ccnc(image);
    }
    void DrawClosedCurve()
    {
        int mode = BitReader().cqpg().dgiy();
        float lTeeth = DataReader().ReadSingle();
        int pointCount = DataReader().ReadInt32();
        PointF[] points = PointReader().ReadPoints(pointCount, BitReader().cqpg().dgja(), BitReader().cqpg().dgjb());
        LayoutNode2 image = ElementFactory().dvtw(points, lTeeth, mode, (GraphicsPath)null);
        Canvas().egnk().ccnc(image);
    }

    /// <summary>
    /// dgiy(2) true gives Winding, false Alternate; the mode is set with cmcr on the result's path,
    /// and only when the factory returns a DrawingShape.
    /// </summary>
    void FillClosedCurve()
    {
        System.Drawing.Drawing2D.FillMode lWind = BitReader().cqpg().dgiy(2) ?
            System.Drawing.Drawing2D.FillMode.Winding : System.Drawing.Drawing2D.FillMode.Alternate;
        _path.bjii();
        float lTeeth = DataReader().ReadSingle();
        int pointCount = DataReader().ReadInt32();
        PointF[] points = PointReader().ReadPoints(pointCount, BitReader().cqpg().dgja(), BitReader().cqpg().dgjb());
        LayoutNode2 image = ElementFactory().dvtw(points, lTeeth, int.MaxValue, _path);
        if (image is DrawingShape)
            ((DrawingShape)image).GetPath().cmcr(lWind);
        Canvas().egnk().ccnc(image);
    }

    /// <summary>
    /// FillPie and DrawPie use dvtx, not dvtw; the two floats precede the rectangle in the record,
    /// and the fill passes int.MaxValue where DrawPie passes the dgiy mode.
    /// </summary>
    void FillPie()
    {
        _path.bjii();
        float x_ = DataReader().ReadSingle();
        float y_ = DataReader().ReadSingle();
        RectangleF lRoundRect = ReadRect();
        LayoutNode2 image = ElementFactory().dvtx(lRoundRect, x_, y_, int.MaxValue, _path);
        Canvas().egnk().ccnc(image);
    }

    void DrawPie()
    {
        int mode = BitReader().cqpg().dgiy();
        float lAngle = DataReader().ReadSingle();
        float lAngle2 = DataReader().ReadSingle();
        RectangleF lRoundRect = ReadRect();
        LayoutNode2 image = ElementFactory().dvtx(lRoundRect, lAngle, lAngle2, mode, null);
        Canvas().egnk().ccnc(image);
    }


    void DrawEllipse()
    {
        int mode = BitReader().cqpg().dgiy();
        RectangleF lRoundRect = ReadRect();
        LayoutNode2 image = ElementFactory().dvtw(lRoundRect, mode, (GraphicsPath)null);
        Canvas().egnk().ccnc(image);
    }

    void FillEllipse()
    {
        _path.bjii();
        RectangleF lRoundRect = ReadRect();
        LayoutNode2 image = ElementFactory().dvtw(lRoundRect, int.MaxValue, _path);
        Canvas().egnk().ccnc(image);
    }
    void DrawPath()
    {
        int lIndexArc = DataReader().ReadInt32();
        int mode = BitReader().cqpg().dgiy();
        LayoutNode2 image = ElementFactory().dvtw(mode, lIndexArc, (GraphicsPath)null);
        Canvas().egnk().ccnc(image);
    }
    /// <summary>
    /// Puts int.MaxValue where DrawPath puts the Int32 from its payload, and reads no payload
    /// itself.
    /// </summary>
    void FillPath()
    {
        _path.bjii();
        int mode = BitReader().cqpg().dgiy();
        LayoutNode2 image = ElementFactory().dvtw(mode, int.MaxValue, _path);
        Canvas().egnk().ccnc(image);
    }

    /// <summary>
    /// The closed flag is dgiy(2), the same test FillClosedCurve uses for its fill mode;
    /// FillPolygon always passes true there.
    /// </summary>
    void DrawLines()
    {
        int mode = BitReader().cqpg().dgiy();
        int pointCount = DataReader().ReadInt32();
        PointF[] points = PointReader().ReadPoints(pointCount, BitReader().cqpg().dgja(), BitReader().cqpg().dgjb());
        bool lClose = BitReader().cqpg().dgiy(2);
        LayoutNode2 image = ElementFactory().dvtw(points, lClose, mode, (GraphicsPath)null);
        Canvas().egnk().ccnc(image);
    }
    void FillPolygon()
    {
        _path.bjii();
        int pointCount = DataReader().ReadInt32();
        PointF[] points = PointReader().ReadPoints(pointCount, BitReader().cqpg().dgja(), BitReader().cqpg().dgjb());
        LayoutNode2 image = ElementFactory().dvtw(points, true, int.MaxValue, _path);
        Canvas().egnk().ccnc(image);
    }
    void FillRects()
    {
        _path.bjii();
        int lCount = DataReader().ReadInt32();
        RectangleF[] rectangles = ReadRects(lCount);
        LayoutNode2 image = ElementFactory().dvtw(rectangles, int.MaxValue, _path);
        Canvas().egnk().ccnc(image);
    }
    void DrawRects()
    {
        int mode = BitReader().cqpg().dgiy();
        int lCount = DataReader().ReadInt32();
        RectangleF[] rectangles = ReadRects(lCount);
        LayoutNode2 image = ElementFactory().dvtw(rectangles, mode, (GraphicsPath)null);
        Canvas().egnk().ccnc(image);
    }

    /// <summary>
    /// Guards the allocation: a negative count, or one above the remaining bytes divided by the
    /// rectangle size (8 for Int16, 16 otherwise), returns an empty array and reads nothing. With
    /// 40 bytes left in the short form, 5 rectangles pass and 6 give an empty array.
    /// </summary>
    RectangleF[] ReadRects(int lCount)
    {
        long remaining = _stream.Length - _stream.Position;
        int rectSize = BitReader().cqpg().dgjb() ? 8 : 16;
        if (lCount < 0 || lCount > remaining / rectSize)
            return new RectangleF[0];
        RectangleF[] rectangles = new RectangleF[lCount];
        for (int r = 0; r < lCount; r++)
        {
            rectangles[r] = ReadRect(BitReader().cqpg().dgjb());
        }
        return rectangles;
    }
    /// <summary>
    /// The short form takes 8 bytes as four Int16 values; the other reads through clyi.
    /// </summary>
    RectangleF ReadRect(bool short_format)
    {
        if (short_format)
        {
            short nLeft = DataReader().ReadInt16();
            short nTop = DataReader().ReadInt16();
            short nRight = DataReader().ReadInt16();
            short nBottom = DataReader().ReadInt16();
            return new RectangleF(nLeft, nTop, nRight, nBottom);
        }
        return DataReader().clyi();
    }
    void Clear()
    {
        ColorValue lRectL = DataReader().clyk();
        Canvas().egnk().ctrs(lRectL);
    }

    /// <summary>
    /// The unit comes from the flags through dgjc and BinaryRecordReader.epba; only the float is
    /// read from the payload.
    /// </summary>
    void SetPageTransform()
    {
        FontScaleMode unit = BinaryRecordReader.epba(BitReader().cqpg().dgjc());
        float lLimit = DataReader().ReadSingle();
        Canvas().egnj().eylx(unit, (double)lLimit);
    }
    /// <summary>
    /// Rotate, Scale and Translate each build a new AffineMatrix holding one operation, then pass
    /// it to eylx with the order from ReadMatrixOrder, so the record sets how it combines with the
    /// canvas transform; the Prepend here only applies to the fresh matrix.
    /// </summary>
    void RotateWorldTransform()
    {
        MatrixOrderKind combineMode = ReadMatrixOrder();
        float angle = DataReader().ReadSingle();
        AffineMatrix matrix = new AffineMatrix();
        matrix.Rotate(angle, MatrixOrder.Prepend);
        Canvas().egnj().eylx(matrix, combineMode);
    }
    void ScaleWorldTransform()
    {
        MatrixOrderKind combineMode = ReadMatrixOrder();
        float sx = DataReader().ReadSingle();
        float sy = DataReader().ReadSingle();
        AffineMatrix matrix = new AffineMatrix();
        matrix.Scale(sx, sy, MatrixOrder.Prepend);
        Canvas().egnj().eylx(matrix, combineMode);
    }
    
    /// <summary>
    /// Replaces the transform outright; MultiplyWorldTransform instead combines with the record's
    /// order, read after the matrix.
    /// </summary>
    void SetWorldTransform()
    {
        AffineMatrix matrix = ReadMatrix();
        Canvas().egnj().eylx(matrix, MatrixOrderKind.Replace);
    }

    void TranslateWorldTransform()
    {
        MatrixOrderKind combineMode = ReadMatrixOrder();
        float dx = DataReader().ReadSingle();
        float dy = DataReader().ReadSingle();
        AffineMatrix matrix = new AffineMatrix();
        matrix.Translate(dx, dy, MatrixOrder.Prepend);
        Canvas().egnj().eylx(matrix, combineMode);
    }
    void MultiplyWorldTransform()
    {
        AffineMatrix matrix = ReadMatrix();
        MatrixOrderKind combineMode = ReadMatrixOrder();
        Canvas().egnj().eylx(matrix, combineMode);
    }

    /// <summary>
    /// dgiy(2) true means Append, false Prepend.
    /// </summary>
    MatrixOrderKind ReadMatrixOrder()
    {
        if (BitReader().cqpg().dgiy(2))
            return MatrixOrderKind.Append;
        else
            return MatrixOrderKind.Prepend;
    }
    AffineMatrix ReadMatrix()
    {
        return DataReader().clyp();
    }
    /// <summary>
    /// These accessors fetch from the context on each call rather than caching, so handlers see
    /// whatever the context holds at that moment.
    /// </summary>
    public BitStreamReader BitReader()
    {
        return _context.ecmk();
    }
    public BinaryRecordReader DataReader()
    {
        return _context.ecml();
    }
    protected PathDataReader PointReader()
    {
        return _context.ecmn();
    }
    RenderCanvas Canvas()
    {
        return _context.ecmj();
    }
    ElementFactory3 ElementFactory()
    {
        return _context.ecmg();
    }
    ObjectTable Objects()
    {
        return _context.ecmm();
    }
}
