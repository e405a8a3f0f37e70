/*
 * Parses a run of EMF+ records and turns each into calls on an ImageFileGraphics target or into
 * objects kept in a shared table. ReadRecords walks records up to a byte limit, peeks at each
 * record's type and size, and hands off to an On* handler that reads the rest of the record. It
 * then seeks to the record's end, so a handler that reads too little or too much never shifts the
 * next record. Object records decode brushes, pens, paths, fonts, images and string formats into a
 * table owned by the ImageStream, keyed by an 8-bit id from the record flags; drawing records
 * later fetch them by that id, so an object must be defined before a record uses it. An object
 * split across several records is gathered in a buffer on the ImageStream and parsed through a
 * temporary reader once that buffer is complete.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Text;

internal sealed class EmfPlusRecordParser {
    /// <summary>
    /// Supplies the object table (bpcq), the buffer for continued objects (bpcr/bpcj) and the
    /// bounds used by Clear (bpcl).
    /// </summary>
    private ImageStream imageStream;

    /// <summary>
    /// Drawing target; every handler that renders something passes its decoded shapes, pens and
    /// brushes here.
    /// </summary>
    private ImageFileGraphics graphics;

    /// <summary>
    /// Current input. It is replaced only while OnObject parses a reassembled object, and restored
    /// afterwards.
    /// </summary>
    private BinaryGeometryReader reader;

    /// <summary>
    /// Reset to false before every record and set true only by OnGetDC, so it stays true only until
    /// the next record starts.
    /// </summary>
    private bool deviceContextActive;

    /// <summary>
    /// Set by OnEndOfFile. ReadRecords does not check it; it ends on its byte limit and callers
    /// read this flag through IsEndOfFile.
    /// </summary>
    private bool endOfFile;

    internal EmfPlusRecordParser(ImageStream imageStream, BinaryGeometryReader reader, ImageFileGraphics graphics) {
        this.imageStream = imageStream;
        this.reader = reader;
        this.graphics = graphics;
        this.deviceContextActive = false;
        this.endOfFile = false;
    }

    /// <summary>
    /// The table is fetched from imageStream on every call, so it lives with the stream and not
    /// with this parser. Hashtable returns null for an id that was never stored, so lookups of
    /// missing ids give null rather than throwing.
    /// </summary>
    internal Hashtable GetObjectTable()
    {
        return imageStream.bpcq();
    }

    /// <summary>
    /// Every read in this class goes through this accessor, so the swap in OnObject sends all Read*
    /// helpers to the buffered object bytes without changing their code.
    /// </summary>
    internal BinaryGeometryReader GetReader()
    {
        return reader;
    }

    internal bool IsDeviceContextActive()
    {
        return deviceContextActive;
    }

    internal bool IsEndOfFile()
    {
        return endOfFile;
    }

    /// <summary>
    /// Reads the outer size and a second 32-bit field, then loops over records until the stream
    /// reaches the computed end position.
    /// </summary>
    internal void ReadRecords() {
        uint a = this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        // End position = position after the two fields + size − 4. Example: starting at 100, the
        // two reads leave position 108, and with a = 200 the loop runs while position < 304.
        long b = this.GetReader().BaseStream.Position + (long)((ulong)a) - 4L;
        while (this.GetReader().BaseStream.Position < b) {
            // The record start is saved so the stream can be moved to start + record size after
            // the handler, whatever the handler consumed.
            long num = this.GetReader().BaseStream.Position;
            EmfPlusRecordType emfPlusRecordType = (EmfPlusRecordType)this.GetReader().ReadUInt16();
            this.GetReader().ReadUInt16();
            uint num2 = this.GetReader().ReadUInt32();
            // Type (2 bytes), flags (2) and size (4) were read to peek; moving back 6 bytes leaves
            // the stream at the flags, which is where every handler expects to begin.
            this.GetReader().BaseStream.Position = this.GetReader().BaseStream.Position - 6L;
            // Cleared before each record so the GetDC state covers only the record right after
            // OnGetDC.
            this.deviceContextActive = false;
            switch (emfPlusRecordType) {
                case EmfPlusRecordType.EmfPlusOffsetClip:
                    this.OnOffsetClip();
                    break;
                case EmfPlusRecordType.EmfPlusResetClip:
                    this.OnResetClip();
                    break;
                case EmfPlusRecordType.EmfPlusSetClipPath:
                    this.OnSetClipPath();
                    break;
                case EmfPlusRecordType.EmfPlusSetClipRect:
                    this.OnSetClipRect();
                    break;
                case EmfPlusRecordType.EmfPlusSetClipRegion:
                    this.OnSetClipRegion();
                    break;
                // Record types with no handler are only logged; their payload is skipped by the
                // seek that follows the switch.
                case EmfPlusRecordType.EmfPlusComment:
                    LogRecord(emfPlusRecordType.ToString());
                    break;
                case EmfPlusRecordType.EmfPlusEndOfFile:
                    this.OnEndOfFile();
                    break;
                case EmfPlusRecordType.EmfPlusGetDC:
                    this.OnGetDC();
                    break;
                case EmfPlusRecordType.EmfPlusHeader:
                    this.OnHeader();
                    break;
                case EmfPlusRecordType.EmfPlusClear:
                    this.OnClear();
                    break;
                case EmfPlusRecordType.EmfPlusDrawArc:
                    this.OnDrawArc();
                    break;
                case EmfPlusRecordType.EmfPlusDrawBeziers:
                    this.OnDrawBeziers();
                    break;
                case EmfPlusRecordType.EmfPlusDrawClosedCurve:
                    this.OnDrawClosedCurve();
                    break;
                case EmfPlusRecordType.EmfPlusDrawCurve:
                    this.OnDrawCurve();
                    break;
                case EmfPlusRecordType.EmfPlusDrawDriverstring:
                    this.OnDrawDriverString();
                    break;
                case EmfPlusRecordType.EmfPlusDrawEllipse:
                    this.OnDrawEllipse();
                    break;
                case EmfPlusRecordType.EmfPlusDrawImage:
                    this.OnDrawImage();
                    break;
                case EmfPlusRecordType.EmfPlusDrawImagePoints:
                    this.OnDrawImagePoints();
                    break;
                case EmfPlusRecordType.EmfPlusDrawLines:
                    this.OnDrawLines();
                    break;
                case EmfPlusRecordType.EmfPlusDrawPath:
                    this.OnDrawPath();
                    break;
                case EmfPlusRecordType.EmfPlusDrawPie:
                    this.OnDrawPie();
                    break;
                case EmfPlusRecordType.EmfPlusDrawRects:
                    this.OnDrawRects();
                    break;
                case EmfPlusRecordType.EmfPlusDrawstring:
                    this.OnDrawString();
                    break;
                case EmfPlusRecordType.EmfPlusFillClosedCurve:
                    this.OnFillClosedCurve();
                    break;
                case EmfPlusRecordType.EmfPlusFillEllipse:
                    this.OnFillEllipse();
                    break;
                case EmfPlusRecordType.EmfPlusFillPath:
                    this.OnFillPath();
                    break;
                case EmfPlusRecordType.EmfPlusFillPie:
                    this.OnFillPie();
                    break;
                case EmfPlusRecordType.EmfPlusFillPolygon:
                    this.OnFillPolygon();
                    break;
                case EmfPlusRecordType.EmfPlusFillRects:
                    this.OnFillRects();
                    break;
                case EmfPlusRecordType.EmfPlusFillRegion:
                    this.OnFillRegion();
                    break;
                case EmfPlusRecordType.EmfPlusObject:
                    this.OnObject();
                    break;
                case EmfPlusRecordType.EmfPlusSerializableObject:
                    this.OnSerializableObject();
                    break;
                case EmfPlusRecordType.EmfPlusBeginContainer:
                    LogRecord(emfPlusRecordType.ToString());
                    break;
                case EmfPlusRecordType.EmfPlusBeginContainerNoParams:
                    LogRecord(emfPlusRecordType.ToString());
                    break;
                case EmfPlusRecordType.EmfPlusEndContainer:
                    LogRecord(emfPlusRecordType.ToString());
                    break;
                case EmfPlusRecordType.EmfPlusRestore:
                    this.OnRestore();
                    break;
                case EmfPlusRecordType.EmfPlusSave:
                    this.OnSave();
                    break;
                case EmfPlusRecordType.EmfPlusSetTSGraphics:
                case EmfPlusRecordType.EmfPlusSetTSClip:
                    LogRecord(emfPlusRecordType.ToString());
                    break;
                case EmfPlusRecordType.EmfPlusMultiplyWorldTransform:
                    this.OnMultiplyWorldTransform();
                    break;
                case EmfPlusRecordType.EmfPlusResetWorldTransform:
                    this.OnResetWorldTransform();
                    break;
                case EmfPlusRecordType.EmfPlusRotateWorldTransform:
                    this.OnRotateWorldTransform();
                    break;
                case EmfPlusRecordType.EmfPlusScaleWorldTransform:
                    this.OnScaleWorldTransform();
                    break;
                case EmfPlusRecordType.EmfPlusSetPageTransform:
                    this.OnSetPageTransform();
                    break;
                case EmfPlusRecordType.EmfPlusSetWorldTransform:
                    this.OnSetWorldTransform();
                    break;
                case EmfPlusRecordType.EmfPlusTranslateWorldTransform:
                    this.OnTranslateWorldTransform();
                    break;
                case EmfPlusRecordType.EmfPlusMultiFormatStart:
                case EmfPlusRecordType.EmfPlusMultiFormatSection:
                case EmfPlusRecordType.EmfPlusMultiFormatEnd:
                case EmfPlusRecordType.EmfPlusStrokeFillPath:
                    LogRecord(emfPlusRecordType.ToString());
                    break;
                // Rendering-hint and compositing records need no reading here; the seek to the
                // record end skips their payload.
                case EmfPlusRecordType.EmfPlusSetRenderingOrigin:
                    break;
                case EmfPlusRecordType.EmfPlusSetAntiAliasMode:
                    break;
                case EmfPlusRecordType.EmfPlusSetTextRenderingHint:
                    break;
                case EmfPlusRecordType.EmfPlusSetTextContrast:
                    break;
                case EmfPlusRecordType.EmfPlusSetInterpolationMode:
                    break;
                case EmfPlusRecordType.EmfPlusSetPixelOffsetMode:
                    break;
                case EmfPlusRecordType.EmfPlusSetCompositingMode:
                    break;
                case EmfPlusRecordType.EmfPlusSetCompositingQuality:
                    break;
                // Unknown record types are logged by name, and parsing goes on with the next
                // record.
                default:
                    LogRecord(emfPlusRecordType.ToString());
                    break;
            }
            // The record size is counted from the type field, so start + size lands on the next
            // record's type. This seek keeps the loop aligned even when a handler reads only part
            // of its record.
            this.GetReader().BaseStream.Position = num + (long)((ulong)num2);
        }
    }

    /// <summary>
    /// Decodes a brush object; a is the object's byte size and shrinks as fields are consumed, so
    /// the texture path knows how many image bytes are left. A brush type outside the five handled
    /// cases returns null.
    /// </summary>
    private Brush ReadBrush(int a)
    {
        this.GetReader().ReadBytes(4);
        BrushType brushType = (BrushType)((int)this.GetReader().ReadUInt32());
        // The skipped 4 bytes and the 4-byte type are removed from the budget. Example: a brush
        // object of 100 bytes leaves 92 for the texture data.
        a -= 8;
        Brush result = null;
        switch (brushType) {
            case BrushType.Solid:
                result = new SolidBrush(this.GetReader().ReadColor());
                break;
            case BrushType.Hatch:
                {
                    HatchStyle hatchStyle = (HatchStyle)((int)this.GetReader().ReadUInt32());
                    Color forecol = this.GetReader().ReadColor();
                    Color backcol = this.GetReader().ReadColor();
                    result = new GradientCapableBrush(hatchStyle, forecol, backcol);
                    break;
                }
            // Only the texture case needs the remaining size, because its trailing image has no
            // separate length field.
            case BrushType.TextureFill:
                result = this.ReadTextureBrush(a);
                break;
            case BrushType.PathGradient:
                result = this.ReadPathGradientBrush();
                break;
            case BrushType.LinearGradient:
                result = this.ReadLinearGradientBrush();
                break;
        }
        return result;
    }

    /// <summary>
    /// Skips a 4-byte field and reads a type value: 1 selects the adjustable arrow layout and every
    /// other value selects the general custom-cap layout.
    /// </summary>
    private CustomLineCap ReadCustomLineCap()
    {
        this.GetReader().ReadBytes(4);
        int num = this.GetReader().ReadInt32();
        CustomLineCap result = null;
        if (num != 1) {
            result = this.ReadCustomLineCapData();
        } else {
            result = this.ReadAdjustableArrowCap();
        }
        return result;
    }

    /// <summary>
    /// Decodes a font object into a System.Drawing Font built from the stored size, unit, style and
    /// face name.
    /// </summary>
    private Font ReadFont()
    {
        this.GetReader().ReadBytes(4);
        float emSize = this.GetReader().ReadSingle();
        GraphicsUnit unit = (GraphicsUnit)((int)this.GetReader().ReadUInt32());
        FontStyle fontStyle = (FontStyle)this.GetReader().ReadInt32();
        this.GetReader().ReadUInt32();
        // The name length is counted in UTF-16 characters, so it is checked against 2 bytes per
        // character before 2 × length bytes are read. Example: a length of 5 reads 10 bytes.
        uint num = this.GetReader().ReadUInt32();
        // CheckedCount throws EndOfStreamException when the name would run past the stream,
        // instead of returning a short string.
        string name = Encoding.Unicode.GetString(this.GetReader().ReadBytes(2 * this.CheckedCount(num, 2)));

        return new Font(name, emSize, fontStyle, unit);
    }

    /// <summary>
    /// Decodes an image object into raw bytes (a metafile or an encoded bitmap) that draw handlers
    /// later pass on as byte[]. An image type that is neither of these gives null.
    /// </summary>
    private byte[] ReadImage(int a)
    {
        this.GetReader().ReadBytes(4);
        ImageKind2 imageType = (ImageKind2)((int)this.GetReader().ReadUInt32());
        // Removes the skipped field and the type field from the budget, so the metafile or bitmap
        // readers get only their own byte count.
        a -= 8;
        byte[] result = null;
        if (imageType == ImageKind2.Metafile) {
            result = this.ReadMetafile(a);
        } else if (imageType == ImageKind2.Bitmap) {
            result = this.ReadBitmap(a);
        }
        return result;
    }

    /// <summary>
    /// Consumes the fixed image-attributes fields in order and returns null, so the table entry for
    /// this id becomes null.
    /// </summary>
    private ImageAttributes ReadImageAttributes()
    {
        this.GetReader().ReadBytes(4);
        this.GetReader().ReadBytes(4);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadColor();
        this.GetReader().ReadInt32();
        this.GetReader().ReadBytes(4);
        ImageAttributes result = null;
        return result;
    }

    /// <summary>
    /// Decodes a path object: a point count, 16-bit path flags, the point array, then one type byte
    /// per point.
    /// </summary>
    private GraphicsPath ReadPath()
    {
        this.GetReader().ReadBytes(4);
        // Each point takes at least one byte, so a count larger than the bytes left throws before
        // any array is allocated.
        int num = this.CheckedCount(this.GetReader().ReadInt32(), 1);
        ushort num2 = this.GetReader().ReadUInt16();
        this.GetReader().ReadInt16();
        // Bit 11 (2048) is passed as the first argument to ReadPointFArray and also selects the
        // two-byte point-type reader below; bit 14 (16384) is passed as the second argument.
        bool compressedMode = (num2 & 2048) >> 11 > 0;
        bool flag = (num2 & 16384) >> 14 > 0;
        PointF[] points = this.GetReader().ReadPointFArray(compressedMode, flag, num);
        // Point types are read after all points because the stream stores them as a separate run,
        // one entry per point.
        byte[] array = new byte[num];
        for (int i = 0; i < num; i++) {
            if (compressedMode) {
                array[i] = (byte)this.ReadCompressedPathPointType();
            } else {
                array[i] = (byte)this.ReadPathPointType();
            }
        }
        return new GraphicsPath(points, array);
    }

    /// <summary>
    /// Decodes a pen object: fixed header fields and a flags word, then optional fields in a fixed
    /// order, each present only when its flag bit is set, and finally the pen's brush.
    /// </summary>
    private OutlinePen ReadPen(int a)
    {
        // The start position is kept so the bytes the pen data used can be taken off the object
        // size before the trailing brush is read.
        long position = this.GetReader().BaseStream.Position;
        this.GetReader().ReadBytes(4);
        this.GetReader().ReadBytes(4);
        PenDataFlags flags = (PenDataFlags)this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        float width = this.GetReader().ReadSingle();
        Matrix matrix = null;
        // The optional fields must be read in exactly this order; reading one that the flags did
        // not announce, or skipping one they did, would shift every later field and the brush.
        if ((flags & PenDataFlags.Transform) == PenDataFlags.Transform) {
            matrix = this.GetReader().ReadMatrix();
        }
        LineCap lineCap = LineCap.Flat;
        if ((flags & PenDataFlags.StartCap) == PenDataFlags.StartCap)
        {
            lineCap = (LineCap)this.GetReader().ReadInt32();
        }
        LineCap lineCap2 = LineCap.Flat;
        if ((flags & PenDataFlags.EndCap) == PenDataFlags.EndCap) {
            lineCap2 = (LineCap)this.GetReader().ReadInt32();
        }
        LineJoin lineJoin = LineJoin.Miter;
        if ((flags & PenDataFlags.Join) == PenDataFlags.Join) {
            lineJoin = (LineJoin)this.GetReader().ReadInt32();
        }
        // Defaults are kept only for local use; the later block passes a setting to the pen only
        // when its flag was set, so defaults never overwrite the pen's own values.
        float miterLimit = -1.0F;
        if ((flags & PenDataFlags.MiterLimit) == PenDataFlags.MiterLimit) {
            miterLimit = this.GetReader().ReadSingle();
        }
        var dashStyle = DashStyle.Solid;
        if ((flags & PenDataFlags.LineStyle) == PenDataFlags.LineStyle) {
            dashStyle = (DashStyle)this.GetReader().ReadInt32();
        }
        DashCap dashCap = DashCap.Flat;
        if ((flags & PenDataFlags.DashedLineCap) == PenDataFlags.DashedLineCap) {
            dashCap = (DashCap)this.GetReader().ReadInt32();
        }
        float dashOffset = 0.0F;
        if ((flags & PenDataFlags.DashedLineOffset) == PenDataFlags.DashedLineOffset) {
            dashOffset = this.GetReader().ReadSingle();
        }
        float[] array = null;
        if ((flags & PenDataFlags.DashedLine) == PenDataFlags.DashedLine) {
            // Dash lengths are 4-byte floats, so the count is checked against 4 bytes per entry
            // before the array is allocated.
            int num = this.CheckedCount(this.GetReader().ReadInt32(), 4);
            array = new float[num];
            for (int i = 0; i < num; i++) {
                array[i] = this.GetReader().ReadSingle();
            }
        }
        if ((flags & PenDataFlags.NonCenter) == PenDataFlags.NonCenter) {
            this.GetReader().ReadInt32();
        }
        float[] array2 = null;
        if ((flags & PenDataFlags.CompoundLine) == PenDataFlags.CompoundLine) {
            int num2 = this.CheckedCount(this.GetReader().ReadInt32(), 4);
            array2 = new float[num2];
            for (int j = 0; j < num2; j++) {
                array2[j] = this.GetReader().ReadSingle();
            }
        }
        CustomLineCap customStartCap = null;
        if ((flags & PenDataFlags.CustomStartCap) == PenDataFlags.CustomStartCap) {
            this.GetReader().ReadInt32();
            customStartCap = this.ReadCustomLineCap();
        }
        CustomLineCap customEndCap = null;
        if ((flags & PenDataFlags.CustomEndCap) == PenDataFlags.CustomEndCap) {
            this.GetReader().ReadInt32();
            customEndCap = this.ReadCustomLineCap();
        }
        // Remaining brush budget = object size − bytes consumed since the start. Example: with a =
        // 48 and 20 bytes used so far, ReadBrush receives 28.
        OutlinePen pen = new OutlinePen(this.ReadBrush(a - (int)(this.GetReader().BaseStream.Position - position)), width);
        // The same flag tests are repeated so that each decoded optional value is passed to the
        // pen only when the stream supplied it.
        if ((flags & PenDataFlags.Transform) == PenDataFlags.Transform) {
            pen.aupl(matrix);
        }
        if ((flags & PenDataFlags.StartCap) == PenDataFlags.StartCap) {
            pen.aupk(lineCap);
        }
        if ((flags & PenDataFlags.EndCap) == PenDataFlags.EndCap) {
            pen.aupl(lineCap2);
        }
        if ((flags & PenDataFlags.Join) == PenDataFlags.Join) {
            pen.aupl(lineJoin);
        }
        if ((flags & PenDataFlags.MiterLimit) == PenDataFlags.MiterLimit) {
            pen.aupk(miterLimit);
        }
        if ((flags & PenDataFlags.LineStyle) == PenDataFlags.LineStyle) {
            pen.aupl(dashStyle);
        }
        if ((flags & PenDataFlags.DashedLineCap) == PenDataFlags.DashedLineCap) {
            pen.aupl(dashCap);
        }
        if ((flags & PenDataFlags.DashedLineOffset) == PenDataFlags.DashedLineOffset) {
            pen.aupl(dashOffset);
        }
        if ((flags & PenDataFlags.DashedLine) == PenDataFlags.DashedLine) {
            pen.aupk(array);
        }
        if ((flags & PenDataFlags.CompoundLine) == PenDataFlags.CompoundLine) {
            pen.aupl(array2);
        }
        if ((flags & PenDataFlags.CustomStartCap) == PenDataFlags.CustomStartCap) {
            pen.aupk(customStartCap);
        }
        if ((flags & PenDataFlags.CustomEndCap) == PenDataFlags.CustomEndCap) {
            pen.aupl(customEndCap);
        }
        return pen;
    }

    /// <summary>
    /// Consumes the 4-byte field and the node count, logs, and returns null, so region records
    /// later find null in the table for this id.
    /// </summary>
    private Region ReadRegion()
    {
        this.GetReader().ReadBytes(4);
        this.GetReader().ReadInt32();
        LogRecord(StringPool.Lookup(-187852131));
        return null;
    }

    /// <summary>
    /// Decodes a string format: the format flags, a skipped 4-byte field, horizontal alignment,
    /// then line alignment. Trailing fields are left unread; the record-level seek skips them.
    /// </summary>
    private StringFormat ReadStringFormat()
    {
        this.GetReader().ReadBytes(4);
        uint formatFlags = this.GetReader().ReadUInt32();
        this.GetReader().ReadBytes(4);
        uint num2 = this.GetReader().ReadUInt32();
        uint num3 = this.GetReader().ReadUInt32();
        return new StringFormat((StringFormatFlags)formatFlags) {
            Alignment = (StringAlignment)num2,
            LineAlignment = (StringAlignment)num3
        };
    }

    /// <summary>
    /// Reads width, height, stride, pixel format and data type, then either decodes raw pixels to
    /// PNG bytes or returns the compressed payload unchanged. Any other data type returns null.
    /// </summary>
    private byte[] ReadBitmap(int a)
    {
        int width = this.GetReader().ReadInt32();
        int height = this.GetReader().ReadInt32();
        int stride = this.GetReader().ReadInt32();
        System.Drawing.Imaging.PixelFormat pixelFormat = (System.Drawing.Imaging.PixelFormat)((int)this.GetReader().ReadUInt32());
        BitmapDataType bitmapDataType = (BitmapDataType)((int)this.GetReader().ReadUInt32());
        // The five 4-byte header fields are taken off the budget, so a compressed bitmap's byte
        // count is exactly what remains of the object.
        a -= 20;
        byte[] result = null;
        if (bitmapDataType == BitmapDataType.Pixel) {
            LogRecord(StringPool.Lookup(-187851401));
            result = this.DecodePixels(width, height, stride, pixelFormat);
        } else if (bitmapDataType == BitmapDataType.Compressed) {
            // Compressed data is returned as stored, so later drawing code receives the original
            // encoded image bytes.
            result = this.GetReader().ReadBytes(a);
        }
        return result;
    }

    /// <summary>
    /// Converts bottom-up rows of raw pixels into a 32-bit ARGB Bitmap and returns it encoded as
    /// PNG bytes.
    /// </summary>
    private byte[] DecodePixels(int width, int height, int stride, System.Drawing.Imaging.PixelFormat pixelFormat)
    {
        // For indexed formats the palette is read so the pixel rows that follow start at the right
        // offset; its colors are not used in the conversion below.
        if ((pixelFormat & System.Drawing.Imaging.PixelFormat.Indexed) == System.Drawing.Imaging.PixelFormat.Indexed) {
            this.GetReader().ReadUInt32();
            int num = this.CheckedCount(this.GetReader().ReadInt32(), 4);
            Color[] array = new Color[num];
            for (int i = 0; i < num; i++) {
                array[i] = this.GetReader().ReadColor();
            }
        }
        // Bytes per row = bits per pixel (bits 8–15 of the PixelFormat value) × width / 8.
        // Example: Format24bppRgb stores 24 there, so a width of 10 gives 30 bytes.
        int num2 = this.CheckedCount((long)(((int)pixelFormat & 65280) >> 8) * width / 8, 1);
        // The stride includes row padding. With a stride of 32 and 30 data bytes per row, 2
        // padding bytes are skipped after each row.
        int num3 = stride - num2;
        byte[] array2 = new byte[this.CheckedCount((long)height * num2, 1)];
        // Rows are filled from the last slot back to the first, so the first row in the stream
        // becomes the bottom row and the buffer ends up top-down.
        for (int j = height - 1; j >= 0; j--) {
            this.GetReader().Read(array2, j * num2, num2);
            this.GetReader().BaseStream.Seek((long)num3, SeekOrigin.Current);
        }
        // The target is always 32bpp ARGB, whatever the source format, so SetPixel can take colors
        // from every supported layout.
        Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        byte[] result;
        try {
            int num4 = 0;
            switch (pixelFormat) {
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                    for (int j = 0; j < height; j++) {
                        for (int k = 0; k < width; k++) {
                            // The first byte of each pixel goes into the variable named red but is
                            // passed as the blue argument below, so the stored order is blue,
                            // green, red.
                            int red = (int)array2[num4++] & 255;
                            int green = (int)array2[num4++] & 255;
                            int blue = (int)array2[num4++] & 255;
                            bitmap.SetPixel(k, j, Color.FromArgb(blue, green, red));
                        }
                    }
                    break;
                case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                    for (int j = 0; j < height; j++) {
                        for (int k = 0; k < width; k++) {
                            int red2 = (int)array2[num4++] & 255;
                            int green2 = (int)array2[num4++] & 255;
                            int blue2 = (int)array2[num4++] & 255;
                            // The fourth byte of each 32bpp RGB pixel is skipped and not used as
                            // alpha, so these pixels come out opaque.
                            num4++;
                            bitmap.SetPixel(k, j, Color.FromArgb(blue2, green2, red2));
                        }
                    }
                    break;
                case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                    for (int j = 0; j < height; j++) {
                        for (int k = 0; k < width; k++) {
                            int red3 = (int)array2[num4++] & 255;
                            int green3 = (int)array2[num4++] & 255;
                            int blue3 = (int)array2[num4++] & 255;
                            int alpha = (int)array2[num4++] & 255;
                            bitmap.SetPixel(k, j, Color.FromArgb(alpha, blue3, green3, red3));
                        }
                    }
                    break;
                // For other formats only the format name is logged; the bitmap keeps its initial
                // pixels and is still encoded and returned.
                default:
                    LogRecord(StringPool.Lookup(-187851441) + pixelFormat.ToString());
                    break;
            }
            MemoryStream memoryStream = new MemoryStream();
            bitmap.Save(memoryStream, ImageFormat.Png);
            result = memoryStream.ToArray();
        } finally {
            // The Bitmap is disposed even if PNG encoding throws; the returned array is a separate
            // copy from MemoryStream.ToArray.
            bitmap.Dispose();
        }
        return result;
    }

    /// <summary>
    /// Reads a preset-color blend: a count, that many positions (through bbqn), then the same
    /// number of colors.
    /// </summary>
    private ColorBlend ReadColorBlend()
    {
        // Each entry takes a 4-byte position and a 4-byte color, hence at least 8 bytes per
        // counted entry.
        int num = this.CheckedCount(this.GetReader().ReadInt32(), 8);
        float[] array = this.GetReader().bbqn(num);
        Color[] array2 = new Color[num];
        for (int i = 0; i < num; i++) {
            array2[i] = this.GetReader().ReadColor();
        }
        ColorBlend colorBlend = new ColorBlend();
        colorBlend.Positions = array;
        colorBlend.Colors = array2;
        return colorBlend;
    }

    /// <summary>
    /// Reads a blend with one count shared by the position and factor arrays, 4 + 4 bytes per
    /// entry.
    /// </summary>
    private Blend ReadBlend()
    {
        int num = this.CheckedCount(this.GetReader().ReadInt32(), 8);
        float[] positions = this.GetReader().bbqn(num);
        float[] factors = this.GetReader().bbqn(num);
        Blend blend = new Blend();
        blend.Positions = positions;
        blend.Factors = factors;
        return blend;
    }

    /// <summary>
    /// Reads a size-prefixed path and then seeks to the end given by the prefix, so whatever
    /// ReadPath consumes, the next field starts at the declared offset.
    /// </summary>
    private GraphicsPath ReadBoundaryPath()
    {
        int num = this.GetReader().ReadInt32();
        long position = this.GetReader().BaseStream.Position;
        GraphicsPath result = this.ReadPath();
        this.GetReader().BaseStream.Position = position + (long)num;
        return result;
    }

    /// <summary>
    /// Builds a closed polygon from uncompressed points; each point is two 4-byte floats, so the
    /// count is checked against 8 bytes each.
    /// </summary>
    private GraphicsPath ReadBoundaryPoints()
    {
        int count = this.CheckedCount(this.GetReader().ReadInt32(), 8);
        PointF[] points = this.GetReader().ReadPointFArray(false, false, count);
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddLines(points);
        graphicsPath.CloseFigure();
        return graphicsPath;
    }

    /// <summary>
    /// Reads the arrow cap fields in stream order; two floats and two 8-byte blocks after the join
    /// are consumed so the stream ends past the whole cap record.
    /// </summary>
    private AdjustableArrowCap ReadAdjustableArrowCap()
    {
        float width = this.GetReader().ReadSingle();
        float height = this.GetReader().ReadSingle();
        float middleInset = this.GetReader().ReadSingle();
        bool filled = this.GetReader().ReadInt32() != 0;
        LineCap baseCap = (LineCap)this.GetReader().ReadUInt32();
        LineCap dashCap = (LineCap)this.GetReader().ReadInt32();
        LineJoin strokeJoin = (LineJoin)this.GetReader().ReadInt32();
        this.GetReader().ReadSingle();
        this.GetReader().ReadSingle();
        this.GetReader().ReadBytes(8);
        this.GetReader().ReadBytes(8);
        // AdjustableArrowCap takes width and height in its constructor; the other values are set
        // through its properties.
        AdjustableArrowCap adjustableArrowCap = new AdjustableArrowCap(width, height);
        adjustableArrowCap.Filled = filled;
        adjustableArrowCap.MiddleInset = middleInset;
        adjustableArrowCap.SetStrokeCaps(baseCap, dashCap);
        adjustableArrowCap.StrokeJoin = strokeJoin;
        return adjustableArrowCap;
    }

    /// <summary>
    /// Reads the general custom cap: a flags word whose bit 0 announces a fill path and bit 1 a
    /// stroke path, cap and join values, skipped fields, then the optional size-prefixed paths.
    /// </summary>
    private CustomLineCap ReadCustomLineCapData()
    {
        uint num = this.GetReader().ReadUInt32();
        uint num2 = this.GetReader().ReadUInt32();
        LineCap baseCap = (LineCap)num2;
        this.GetReader().ReadSingle();
        uint num3 = this.GetReader().ReadUInt32();
        LineCap startCap = (LineCap)num3;
        uint num4 = this.GetReader().ReadUInt32();
        LineCap endCap = (LineCap)num4;
        LineJoin strokeJoin = (LineJoin)this.GetReader().ReadUInt32();
        this.GetReader().ReadSingle();
        this.GetReader().ReadSingle();
        this.GetReader().ReadBytes(8);
        this.GetReader().ReadBytes(8);
        GraphicsPath fillData = null;
        // Each optional path has its own size prefix, and the stream is moved to that declared end
        // after ReadPath so the stroke path or later data stays aligned.
        if ((num & 1u) == 1u) {
            int num5 = this.GetReader().ReadInt32();
            long position = this.GetReader().BaseStream.Position;
            fillData = this.ReadPath();
            this.GetReader().BaseStream.Position = position + (long)num5;
        }
        GraphicsPath strokeData = null;
        if ((num & 2u) == 2u) {
            int num6 = this.GetReader().ReadInt32();
            long position2 = this.GetReader().BaseStream.Position;
            strokeData = this.ReadPath();
            this.GetReader().BaseStream.Position = position2 + (long)num6;
        }
        CustomLineCap customLineCap = new CustomCap(fillData, strokeData, baseCap);
        customLineCap.SetStrokeCaps(startCap, endCap);
        customLineCap.StrokeJoin = strokeJoin;
        return customLineCap;
    }

    /// <summary>
    /// Consumes a 4-byte count and returns the two focus-scale floats as a PointF.
    /// </summary>
    private PointF ReadFocusScales()
    {
        this.GetReader().ReadInt32();
        float x = this.GetReader().ReadSingle();
        float y = this.GetReader().ReadSingle();
        PointF result = new PointF(x, y);
        return result;
    }

    /// <summary>
    /// Reads a linear gradient: flags, wrap mode, a rectangle, start and end colors, two skipped
    /// 4-byte fields, then the optional transform, preset colors and two blend sections.
    /// </summary>
    private LinearGradientBrush ReadLinearGradientBrush()
    {
        int num = this.GetReader().ReadInt32();
        int wrap = this.GetReader().ReadInt32();
        WrapMode wrapMode = (WrapMode)wrap;
        RectangleF rectangleF = this.GetReader().ReadRectangleF();
        Color color = this.GetReader().ReadColor();
        Color color2 = this.GetReader().ReadColor();
        this.GetReader().ReadBytes(4);
        this.GetReader().ReadBytes(4);
        Matrix matrix = null;
        // Flag value 2 means a 6-float matrix follows; value 4 means preset colors follow; values
        // 8 and 16 each mean a blend follows, which is read only to advance the stream.
        if ((num & 2) > 0) {
            matrix = this.GetReader().ReadMatrix();
        }
        ColorBlend colorBlend = null;
        if ((num & 4) == 4) {
            colorBlend = this.ReadColorBlend();
        }
        if ((num & 8) == 8) {
            this.ReadBlend();
        }
        if ((num & 16) == 16) {
            this.ReadBlend();
        }
        // The gradient runs from the rectangle's top-left corner to its bottom-right corner.
        // Example: rect (10, 20, 100, 50) gives (10, 20) to (110, 70).
        LinearGradientBrush brush = new LinearGradientBrush(new PointF(rectangleF.X, rectangleF.Y), new PointF(rectangleF.Right, rectangleF.Bottom), color, color2);
        brush.WrapMode = wrapMode;
        if (matrix != null) {
            brush.Transform = matrix;
        }
        // When no preset blend is present, a two-stop blend made of the start and end colors at 0
        // and 1 is set; it matches the plain two-color gradient.
        brush.InterpolationColors = ((colorBlend == null) ? new ColorBlend {
            Colors = new Color[]
            {
                color,
                color2
            },
            Positions = new float[]
            {
                0f,
                1f
            }
        } : colorBlend);
        return brush;
    }

    /// <summary>
    /// Returns a metafile's bytes after skipping two 4-byte fields, removing two bytes from one
    /// specific layout.
    /// </summary>
    private byte[] ReadMetafile(int a)
    {
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        a -= 8;
        byte[] array = this.GetReader().ReadBytes(a);
        // When the data is at least 24 bytes long, starts with a fixed 4-byte signature and has
        // zero at offsets 22 and 23, those two bytes are cut out.
        if (array.Length >= 24 && array[0] == 215) {
            if (array[1] == 205 && array[2] == 198 && array[3] == 154 && array[22] == 0 && array[23] == 0) {
                MemoryStream memoryStream = new MemoryStream();
                memoryStream.Write(array, 0, 22);
                // Writes bytes 0–21, then everything from offset 24 on. Example: 100 input bytes
                // give 22 + 76 = 98 output bytes.
                memoryStream.Write(array, 24, array.Length - 22 - 2);
                memoryStream.Flush();
                array = memoryStream.ToArray();
            }
        }
        return array;
    }

    /// <summary>
    /// Reads a path gradient: flags, a skipped field, center color, a skipped center point,
    /// surround colors, then the boundary as a path or as points, followed by the optional sections
    /// the flags announce.
    /// </summary>
    private BlendSource ReadPathGradientBrush()
    {
        BrushDataFlags pathGradientData = (BrushDataFlags)this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        Color color = this.GetReader().ReadColor();
        this.GetReader().ReadPointF();
        // Each surround color is 4 bytes, so the count is checked against 4 bytes per entry.
        int num = this.CheckedCount(this.GetReader().ReadInt32(), 4);
        Color[] array = new Color[num];
        for (int i = 0; i < num; i++) {
            array[i] = this.GetReader().ReadColor();
        }
        GraphicsPath graphicsPath;
        // The Path flag chooses between a size-prefixed path object and a plain closed point list
        // for the boundary.
        if ((pathGradientData & BrushDataFlags.Path) == BrushDataFlags.Path) {
            graphicsPath = this.ReadBoundaryPath();
        } else {
            graphicsPath = this.ReadBoundaryPoints();
        }
        // The transform, horizontal blend factors and focus scales are read only so that later
        // fields line up; only the center color, surround colors and preset blend are passed to
        // the brush.
        if ((pathGradientData & BrushDataFlags.Transform) == BrushDataFlags.Transform) {
            this.GetReader().ReadMatrix();
        }
        ColorBlend colorBlend = null;
        if ((pathGradientData & BrushDataFlags.PresetColors) == BrushDataFlags.PresetColors) {
            colorBlend = this.ReadColorBlend();
        }
        if ((pathGradientData & BrushDataFlags.BlendFactorsH) == BrushDataFlags.BlendFactorsH) {
            this.ReadBlend();
        }
        if ((pathGradientData & BrushDataFlags.FocusScales) == BrushDataFlags.FocusScales) {
            this.ReadFocusScales();
        }
        // The brush is always built with TileFlipXY wrapping, whatever wrap value the stream held.
        BlendSource brush = new BlendSource(graphicsPath, GradientWrapMode.TileFlipXY);
        brush.akos(color);
        brush.akox(array);
        if (colorBlend != null) {
            brush.akou(colorBlend);
        }
        return brush;
    }

    /// <summary>
    /// Splits a point-type byte into a low nibble (the point kind) and a high nibble (flags). Kinds
    /// other than Line and Bezier map to Start.
    /// </summary>
    private PathPointType ReadPathPointType()
    {
        byte b = this.GetReader().ReadByte();
        int num = (int)((b & 240) >> 4);
        int num2 = (int)(b & 15);
        PathPointKind vertexType = (PathPointKind)num2;
        PathPointType pathPointType;
        if (vertexType != PathPointKind.Start) {
            if (vertexType != PathPointKind.Line) {
                if (vertexType != PathPointKind.Bezier) {
                    pathPointType = PathPointType.Start;
                } else {
                    pathPointType = PathPointType.Bezier;
                }
            } else {
                pathPointType = PathPointType.Line;
            }
        } else {
            pathPointType = PathPointType.Start;
        }
        // The 8 bit of the high nibble (0x80 in the byte) adds CloseSubpath. Example: byte 0x81
        // has high nibble 8, so the flag is OR-ed onto the kind that low nibble 1 maps to.
        if ((num & 8) == 8) {
            pathPointType |= PathPointType.CloseSubpath;
        }
        return pathPointType;
    }

    /// <summary>
    /// Consumes two bytes per point: one byte is skipped and the next is decoded by
    /// ReadPathPointType.
    /// </summary>
    private PathPointType ReadCompressedPathPointType()
    {
        LogRecord(StringPool.Lookup(-187851487));
        this.GetReader().ReadByte();
        return this.ReadPathPointType();
    }

    /// <summary>
    /// Reads a texture brush: flags, wrap mode, an optional transform, then an embedded image
    /// object filling the rest of the budget.
    /// </summary>
    private BrushSource ReadTextureBrush(int a)
    {
        uint num = this.GetReader().ReadUInt32();
        int num2 = this.GetReader().ReadInt32();
        WrapMode wrapMode = (WrapMode)num2;
        // Example trace: a 100-byte brush object leaves 92 here; removing flags and wrap leaves
        // 84, and a matrix leaves 60 for ReadImage.
        a -= 8;
        Matrix matrix = null;
        if ((num & 2u) == 2u) {
            matrix = this.GetReader().ReadMatrix();
            // The matrix is six 4-byte floats, so 24 bytes leave the budget.
            a -= 24;
        }
        Image image = null;
        // With 16 bytes or fewer left, no image is read and the brush gets a null image.
        if (a > 16) {
            image = Image.FromStream(new MemoryStream(this.ReadImage(a)));
        }

        var brush = new BrushSource(image, wrapMode);
        if (matrix != null) {
            brush.bnlw(matrix);
        }
        return brush;
    }

    /// <summary>
    /// Consumes the flags, size fields and the two offset floats, then only logs; the clip is not
    /// changed.
    /// </summary>
    private void OnOffsetClip()
    {
        this.GetReader().ReadUInt16();
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        this.GetReader().ReadSingle();
        this.GetReader().ReadSingle();
        LogRecord(StringPool.Lookup(-187851513));
    }

    /// <summary>
    /// A default-constructed System.Drawing Region is infinite, so replacing the clip with it
    /// removes all clipping.
    /// </summary>
    private void OnResetClip()
    {
        this.GetReader().ReadUInt16();
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        this.graphics.lpn(new Region(), CombineMode.Replace);
    }

    private void OnSetClipPath()
    {
        // The path id is in the low 8 bits of the record flags.
        int index = (int)(this.GetReader().ReadUInt16() & 255);
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        GraphicsPath path = (GraphicsPath)this.GetObjectTable()[index];
    }

    private void OnSetClipRect()
    {
        this.GetReader().ReadUInt16();
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        this.GetReader().ReadRectangleF();
    }

    private void OnSetClipRegion()
    {
        int index = (int)(this.GetReader().ReadUInt16() & 255);
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        if ((Region)this.GetObjectTable()[index] == null) {
            new Region();
        }
    }

    /// <summary>
    /// Consumes 12 bytes and sets endOfFile; ReadRecords keeps looping until its byte limit.
    /// </summary>
    private void OnEndOfFile()
    {
        this.GetReader().ReadBytes(12); //4+4+4
        this.endOfFile = true;
    }

    /// <summary>
    /// Consumes the header's fields in order; no value from them is stored.
    /// </summary>
    private void OnHeader()
    {
        this.GetReader().ReadUInt16();
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
    }

    /// <summary>
    /// Marks that a GetDC record was seen; ReadRecords clears the flag at the start of the next
    /// record.
    /// </summary>
    private void OnGetDC()
    {
        this.GetReader().ReadBytes(12);
        this.deviceContextActive = true;
    }

    /// <summary>
    /// Fills the image's bounds with the given color, converting the pixel bounds to
    /// 72-unit-per-inch coordinates.
    /// </summary>
    private void OnClear()
    {

        RectangleF pixelBounds = default(RectangleF);

        this.GetReader().ReadUInt16();
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        Color color = this.GetReader().ReadColor();
        try {
            pixelBounds = imageStream.bpcl().bhor();
            // X and width are scaled by 72 / bhon() and Y and height by 72 / bhoo(). Example: a
            // width of 960 with bhon() = 96 gives 720.
            RectangleF bound = new RectangleF(pixelBounds.X * 72f / imageStream.bpcl().bhon(), pixelBounds.Y * 72f / imageStream.bpcl().bhoo(), pixelBounds.Width * 72f / imageStream.bpcl().bhon(), pixelBounds.Height * 72f / imageStream.bpcl().bhoo());
            var newBrush = new SolidBrush(color);
            graphics.lpo(newBrush, bound);
        } catch (Exception e) {
            ErrorLogger.bxti(e);
        }
    }

    /// <summary>
    /// Bit 14 picks compressed or float rectangle encoding; the low 8 bits give the pen id used for
    /// the table lookup.
    /// </summary>
    private void OnDrawArc()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        int emfPlusRecord_PenIndex = (int)(flags & 255);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        float startAngle = this.GetReader().ReadSingle();
        float sweepAngle = this.GetReader().ReadSingle();
        RectangleF rect = this.GetReader().ReadRectangleFFlagged(emfPlusRecord_CompressedMode);
        OutlinePen pen = (OutlinePen)this.GetObjectTable()[emfPlusRecord_PenIndex];
        this.graphics.lpn(pen, rect, startAngle, sweepAngle);
    }

    /// <summary>
    /// Consumes the Bezier points and logs; nothing is drawn for this record type.
    /// </summary>
    private void OnDrawBeziers()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        bool emfPlusRecord_IsRelative = (flags & 2048) >> 11 > 0;
        int emfPlusRecord_PenIndex = (int)(flags & 255);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        uint count = this.GetReader().ReadUInt32();
        // The point count is checked against 2 bytes per point before the points are read.
        this.GetReader().ReadPointFArray(emfPlusRecord_IsRelative, emfPlusRecord_CompressedMode, this.CheckedCount(count, 2));
        OutlinePen pen = (OutlinePen)this.GetObjectTable()[emfPlusRecord_PenIndex];
        LogRecord(StringPool.Lookup(-187851489));
    }

    /// <summary>
    /// Consumes tension and points for a closed curve, then only logs.
    /// </summary>
    private void OnDrawClosedCurve()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        bool emfPlusRecord_IsRelative = (flags & 2048) >> 11 > 0;
        int emfPlusRecord_PenIndex = (int)(flags & 255);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        this.GetReader().ReadSingle();
        uint count = this.GetReader().ReadUInt32();
        this.GetReader().ReadPointFArray(emfPlusRecord_IsRelative, emfPlusRecord_CompressedMode, this.CheckedCount(count, 2));
        OutlinePen pen = (OutlinePen)this.GetObjectTable()[emfPlusRecord_PenIndex];
        LogRecord(StringPool.Lookup(-187851274));
    }

    /// <summary>
    /// Draws a cardinal curve over a range of segments: tension, first-point offset and segment
    /// count come before the points.
    /// </summary>
    private void OnDrawCurve()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        int emfPlusRecord_PenIndex = (int)(flags & 255);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        float emfPlusRecord_Tension = this.GetReader().ReadSingle();
        uint emfPlusRecord_Offset = this.GetReader().ReadUInt32();
        uint emfPlusRecord_NumSegments = this.GetReader().ReadUInt32();
        uint count = this.GetReader().ReadUInt32();
        // Relative encoding is never requested here (first argument false); only bit 14 changes
        // how points are read. Each point is checked as at least 4 bytes.
        PointF[] points = this.GetReader().ReadPointFArray(false, emfPlusRecord_CompressedMode, this.CheckedCount(count, 4));
        OutlinePen pen = (OutlinePen)this.GetObjectTable()[emfPlusRecord_PenIndex];
        this.graphics.lpn(pen, points, (int)emfPlusRecord_Offset, (int)emfPlusRecord_NumSegments, emfPlusRecord_Tension);
    }

    /// <summary>
    /// Draws glyph-positioned text: font from the flags' low 8 bits, a brush from a direct color or
    /// a table id, options, a matrix marker, the glyphs, one position per glyph, and an optional
    /// matrix.
    /// </summary>
    private void OnDrawDriverString()
    {
        ushort flags = this.GetReader().ReadUInt16();
        // When bit 15 is set, the next field is read as a color and wrapped in a new SolidBrush;
        // otherwise it is read as a table id.
        bool emfPlusRecord_ColorIsBrushIndex = (flags & 32768) >> 15 > 0;
        int emfPlusRecord_FontIndex = (int)(flags & 255);
        Font font = (Font)this.GetObjectTable()[emfPlusRecord_FontIndex];
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        Brush emfPlusRecord_Brush;
        if (emfPlusRecord_ColorIsBrushIndex) {
            emfPlusRecord_Brush = new SolidBrush(this.GetReader().ReadColor());
        } else {
            int emfPlusRecord_BrushIndex = this.GetReader().ReadInt32();
            emfPlusRecord_Brush = (Brush)this.GetObjectTable()[emfPlusRecord_BrushIndex];
        }
        TextRecordFlags emfPlusRecord_DriverStringOptions = (TextRecordFlags)this.GetReader().ReadUInt32();
        int emfPlusRecord_MatrixID = this.GetReader().ReadInt32();
        // Each glyph carries a 2-byte code and an 8-byte position, so the count is checked against
        // 10 bytes per glyph.
        int count = this.CheckedCount(this.GetReader().ReadInt32(), 10);
        string text;
        // With CmapLookup the glyph values are read directly as UTF-16 characters; otherwise each
        // is a glyph index that must be mapped through the font.
        if ((emfPlusRecord_DriverStringOptions & TextRecordFlags.CmapLookup) == TextRecordFlags.CmapLookup) {
            byte[] bytes = this.GetReader().ReadBytes(count * 2);
            text = Encoding.Unicode.GetString(bytes);
        } else {

            // The font face is looked up by the Font object's name and style, so the font must
            // have been defined before this record.
            TextMeasurer4 fontFace = FontCatalog2.awxp().txb(font.Name, font.Style, false);
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < count; i++) {
                int index = (int)this.GetReader().ReadInt16();
                // Each 16-bit index is passed through the face's glyph table, and the value
                // returned is cast to char.
                char value = (char)fontFace.Glyphs().bjgl(index).aqyb();
                stringBuilder.Append(value);
            }
            text = stringBuilder.ToString();
        }
        // Positions follow the glyph data as uncompressed float points, one per glyph.
        PointF[] points = this.GetReader().ReadPointFArray(false, false, count);
        Matrix matrix = null;
        // A transform matrix follows only when the marker field equals 1.
        if (emfPlusRecord_MatrixID == 1) {
            matrix = this.GetReader().ReadMatrix();
        }
        GraphicsState state = null;
        // A non-identity matrix is applied inside a saved graphics state, which is restored after
        // drawing so later records keep the previous transform.
        if (matrix != null && !matrix.IsIdentity) {
            state = this.graphics.lpx();
            this.graphics.lpn(matrix);
        }
        // With RealizedAdvance the whole string is drawn from the first position and the font
        // supplies the spacing; otherwise every character is drawn at its own position.
        if ((emfPlusRecord_DriverStringOptions & TextRecordFlags.RealizedAdvance) == TextRecordFlags.RealizedAdvance) {
            this.graphics.DrawText(text, font, emfPlusRecord_Brush, points[0], false);
        } else {
            for (int j = 0; j < count; j++) {
                string text2 = text[j].ToString();
                this.graphics.DrawText(text2, font, emfPlusRecord_Brush, points[j], false);
            }
        }
        if (matrix != null && !matrix.IsIdentity) {
            this.graphics.lpn(state);
        }
    }

    private void OnDrawEllipse()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        int emfPlusRecord_PenIndex = (int)(flags & 255);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        OutlinePen pen = (OutlinePen)this.GetObjectTable()[emfPlusRecord_PenIndex];
        RectangleF rect = this.GetReader().ReadRectangleFFlagged(emfPlusRecord_CompressedMode);
        this.graphics.lpn(pen, rect);
    }

    /// <summary>
    /// Draws a stored image into a destination rectangle, using a source rectangle and unit from
    /// the record.
    /// </summary>
    private void OnDrawImage()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        int emfPlusRecord_ImageIndex = (int)(flags & 255);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        // A 4-byte field is consumed before the source unit and not used.
        this.GetReader().ReadInt32();
        GraphicsUnit emfPlusRecord_SrcUnit = (GraphicsUnit)this.GetReader().ReadInt32();
        RectangleF emfPlusRecord_SrcRect = this.GetReader().ReadRectangleF();
        RectangleF destRect = this.GetReader().ReadRectangleFFlagged(emfPlusRecord_CompressedMode);

        // Image objects are stored as byte arrays by ReadImage, so the table entry is cast to
        // byte[].
        byte[] bytes = (byte[])this.GetObjectTable()[emfPlusRecord_ImageIndex];
        this.graphics.DrawImageBytes(bytes, destRect, emfPlusRecord_SrcRect, emfPlusRecord_SrcUnit);
    }

    /// <summary>
    /// Draws a stored image into the rectangle spanned by three destination points, with the source
    /// rectangle shifted for metafiles.
    /// </summary>
    private void OnDrawImagePoints()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        bool emfPlusRecord_IsRelative = (flags & 2048) >> 11 > 0;
        int emfPlusRecord_ImageIndex = (int)(flags & 255);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        GraphicsUnit emfPlusRecord_SrcUnit = (GraphicsUnit)this.GetReader().ReadInt32();
        RectangleF emfPlusRecord_SrcRect = this.GetReader().ReadRectangleF();
        uint count = this.GetReader().ReadUInt32();
        PointF[] dstpoints = this.GetReader().ReadPointFArray(emfPlusRecord_IsRelative, emfPlusRecord_CompressedMode, this.CheckedCount(count, 2));
        // Uses the first point as origin, width = p1.X − p0.X and height = p2.Y − p0.Y. Example:
        // (10,20), (110,20), (10,70) give (10, 20, 100, 50); any skew in the points is dropped.
        RectangleF rectDest = new RectangleF(dstpoints[0].X, dstpoints[0].Y, dstpoints[1].X - dstpoints[0].X, dstpoints[2].Y - dstpoints[0].Y);
        byte[] bytes = (byte[])this.GetObjectTable()[emfPlusRecord_ImageIndex];
        // Image.FromStream must accept the bytes, or it throws before drawing; the loaded image is
        // disposed right after the format check.
        Image image = Image.FromStream(new MemoryStream(bytes));
        try {
            // For EMF or WMF bytes, the source rectangle is moved by the metafile bounds' left and
            // top. Example: source X 150 with left 100 becomes 50.
            ImageFormatCode imageStyle = BiffStreamReader.adlt(bytes);
            if (imageStyle == ImageFormatCode.Emf || imageStyle == ImageFormatCode.Wmf) {
                ScaledRectangle bounds = BiffStreamReader.adlq(bytes);
                emfPlusRecord_SrcRect = new RectangleF(emfPlusRecord_SrcRect.X - bounds.GetLeft(), emfPlusRecord_SrcRect.Y - bounds.GetTop(), emfPlusRecord_SrcRect.Width, emfPlusRecord_SrcRect.Height);
            }
        } finally {
            if (image != null)
                image.Dispose();
        }
        // The drawing target receives the original bytes, not the temporary Image.
        this.graphics.DrawImageBytes(bytes, rectDest, emfPlusRecord_SrcRect, emfPlusRecord_SrcUnit);
    }

    /// <summary>
    /// Builds a polyline path from the points and closes it when bit 13 is set, then strokes it
    /// with the pen from the low 8 bits of the flags.
    /// </summary>
    private void OnDrawLines()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        bool emfPlusRecord_Closed = (flags & 8192) >> 13 > 0;
        bool emfPlusRecord_IsRelative = (flags & 2048) >> 11 > 0;
        int emfPlusRecord_PenIndex = (int)(flags & 255);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        uint count = this.GetReader().ReadUInt32();
        PointF[] points = this.GetReader().ReadPointFArray(emfPlusRecord_IsRelative, emfPlusRecord_CompressedMode, this.CheckedCount(count, 2));
        GraphicsPath graphicsPath = new GraphicsPath();
        graphicsPath.AddLines(points);
        if (emfPlusRecord_Closed) {
            graphicsPath.CloseFigure();
        }
        OutlinePen pen = (OutlinePen)this.GetObjectTable()[emfPlusRecord_PenIndex];
        this.graphics.lpn(pen, graphicsPath);
    }

    private void OnDrawPath()
    {
        // The path id comes from the flags' low 8 bits, while the pen id is read from a separate
        // 32-bit field below.
        int emfPlusRecord_PathIndex = (int)(this.GetReader().ReadUInt16() & 255);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        int emfPlusRecord_PenIndex = this.GetReader().ReadInt32();
        GraphicsPath objectData = (GraphicsPath)this.GetObjectTable()[emfPlusRecord_PathIndex];
        OutlinePen pen = (OutlinePen)this.GetObjectTable()[emfPlusRecord_PenIndex];
        this.graphics.lpn(pen, objectData);
    }

    private void OnDrawPie()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        int emfPlusRecord_PenIndex = (int)(flags & 255);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        float emfPlusRecord_StartAngle = this.GetReader().ReadSingle();
        float emfPlusRecord_SweepAngle = this.GetReader().ReadSingle();
        RectangleF rect = this.GetReader().ReadRectangleFFlagged(emfPlusRecord_CompressedMode);
        OutlinePen pen = (OutlinePen)this.GetObjectTable()[emfPlusRecord_PenIndex];
        this.graphics.lpo(pen, rect, emfPlusRecord_StartAngle, emfPlusRecord_SweepAngle);
    }

    /// <summary>
    /// Strokes several rectangles; compressed rectangles are four 16-bit values, so at least 8
    /// bytes are checked per rectangle.
    /// </summary>
    private void OnDrawRects()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        int emfPlusRecord_PenIndex = (int)(flags & 255);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        uint count = this.GetReader().ReadUInt32();
        RectangleF[] rects = this.GetReader().ReadRectangleFArray(emfPlusRecord_CompressedMode, this.CheckedCount(count, 8));
        OutlinePen pen = (OutlinePen)this.GetObjectTable()[emfPlusRecord_PenIndex];
        this.graphics.lpn(pen, rects);
    }

    /// <summary>
    /// Draws laid-out text: font from the flags, a brush from color or id, a string format id, a
    /// character count, a layout rectangle, then the UTF-16 text.
    /// </summary>
    private void OnDrawString()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_ColorIsBrushIndex = (flags & 32768) >> 15 > 0;
        int emfPlusRecord_FontIndex = (int)(flags & 255);
        Font font = (Font)this.GetObjectTable()[emfPlusRecord_FontIndex];
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        Brush emfPlusRecord_Brush;
        // Bit 15 set means the field holds a color and a fresh SolidBrush is made; otherwise the
        // field is a table id.
        if (emfPlusRecord_ColorIsBrushIndex) {
            emfPlusRecord_Brush = new SolidBrush(this.GetReader().ReadColor());
        } else {
            int emfPlusRecord_BrushIndex = this.GetReader().ReadInt32();
            emfPlusRecord_Brush = (Brush)this.GetObjectTable()[emfPlusRecord_BrushIndex];
        }
        int emfPlusRecord_FormatIndex = this.GetReader().ReadInt32();
        StringFormat emfPlusRecord_StringFormat = (StringFormat)this.GetObjectTable()[emfPlusRecord_FormatIndex];
        uint number = this.GetReader().ReadUInt32();
        RectangleF emfPlusRecord_LayoutRect = this.GetReader().ReadRectangleF();
        // The count is in UTF-16 characters, so 2 bytes each are checked and read.
        string text = Encoding.Unicode.GetString(this.GetReader().ReadBytes(2 * this.CheckedCount(number, 2)));
        this.graphics.lpn(text, font, emfPlusRecord_Brush, emfPlusRecord_LayoutRect, emfPlusRecord_StringFormat);
    }

    /// <summary>
    /// Consumes the brush field, tension and points of a filled closed curve, then only logs.
    /// </summary>
    private void OnFillClosedCurve()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_SolidColor = (flags & 32768) >> 15 > 0;
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        bool emfPlusRecord_IsRelative = (flags & 2048) >> 11 > 0;
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        if (emfPlusRecord_SolidColor) {
            new SolidBrush(this.GetReader().ReadColor());
        } else {
            int index = this.GetReader().ReadInt32();
            Brush brush = (Brush)this.GetObjectTable()[index];
        }
        this.GetReader().ReadSingle();
        uint count = this.GetReader().ReadUInt32();
        this.GetReader().ReadPointFArray(emfPlusRecord_IsRelative, emfPlusRecord_CompressedMode, this.CheckedCount(count, 2));
        LogRecord(StringPool.Lookup(-187851307));
    }

    /// <summary>
    /// Fills an ellipse using a direct-color or table brush; bit 14 selects the rectangle encoding.
    /// </summary>
    private void OnFillEllipse()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_SolidColor = (flags & 32768) >> 15 > 0;
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        Brush brush;
        if (emfPlusRecord_SolidColor) {
            brush = new SolidBrush(this.GetReader().ReadColor());
        } else {
            int index = this.GetReader().ReadInt32();
            brush = (Brush)this.GetObjectTable()[index];
        }
        RectangleF rect = this.GetReader().ReadRectangleFFlagged(emfPlusRecord_CompressedMode);
        this.graphics.lpn(brush, rect);
    }

    /// <summary>
    /// Fills a stored path: the path id comes from the flags' low 8 bits, and the brush from a
    /// color or a 32-bit id.
    /// </summary>
    private void OnFillPath()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_SolidColor = (flags & 32768) >> 15 > 0;
        int emfPlusRecord_PathIndex = (int)(flags & 255);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        Brush brush;
        if (emfPlusRecord_SolidColor) {
            brush = new SolidBrush(this.GetReader().ReadColor());
        } else {
            int index = this.GetReader().ReadInt32();
            brush = (Brush)this.GetObjectTable()[index];
        }
        GraphicsPath objectData = (GraphicsPath)this.GetObjectTable()[emfPlusRecord_PathIndex];
        this.graphics.lpn(brush, objectData);
    }

    private void OnFillPie()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_SolidColor = (flags & 32768) >> 15 > 0;
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        Brush brush;
        if (emfPlusRecord_SolidColor) {
            brush = new SolidBrush(this.GetReader().ReadColor());
        } else {
            int index = this.GetReader().ReadInt32();
            brush = (Brush)this.GetObjectTable()[index];
        }
        float startAngle = this.GetReader().ReadSingle();
        float sweepAngle = this.GetReader().ReadSingle();
        RectangleF r = this.GetReader().ReadRectangleFFlagged(emfPlusRecord_CompressedMode);
        // The pie is passed as separate coordinates and size instead of a RectangleF.
        this.graphics.lpn(brush, r.X, r.Y, r.Width, r.Height, startAngle, sweepAngle);
    }

    private void OnFillPolygon()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_SolidColor = (flags & 32768) >> 15 > 0;
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        bool emfPlusRecord_IsRelative = (flags & 2048) >> 11 > 0;
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        Brush brush;
        if (emfPlusRecord_SolidColor) {
            brush = new SolidBrush(this.GetReader().ReadColor());
        } else {
            int index = this.GetReader().ReadInt32();
            brush = (Brush)this.GetObjectTable()[index];
        }
        uint count = this.GetReader().ReadUInt32();
        PointF[] points = this.GetReader().ReadPointFArray(emfPlusRecord_IsRelative, emfPlusRecord_CompressedMode, this.CheckedCount(count, 2));
        // Points may be relative (bit 11) or compressed (bit 14), and each point is checked as at
        // least 2 bytes.
        this.graphics.lpo(brush, points);
    }

    private void OnFillRects()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_SolidColor = (flags & 32768) >> 15 > 0;
        bool emfPlusRecord_CompressedMode = (flags & 16384) >> 14 > 0;
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        Brush brush;
        if (emfPlusRecord_SolidColor) {
            brush = new SolidBrush(this.GetReader().ReadColor());
        } else {
            int index = this.GetReader().ReadInt32();
            brush = (Brush)this.GetObjectTable()[index];
        }
        uint count = this.GetReader().ReadUInt32();
        RectangleF[] rects = this.GetReader().ReadRectangleFArray(emfPlusRecord_CompressedMode, this.CheckedCount(count, 8));
        this.graphics.lpn(brush, rects);
    }

    /// <summary>
    /// Consumes the brush field, looks up the region id from the flags' low 8 bits, then only logs.
    /// </summary>
    private void OnFillRegion()
    {
        ushort flags = this.GetReader().ReadUInt16();
        bool emfPlusRecord_SolidColor = (flags & 32768) >> 15 > 0;
        int emfPlusRecord_RegionIndex = (int)(flags & 255);
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        if (emfPlusRecord_SolidColor) {
            new SolidBrush(this.GetReader().ReadColor());
        } else {
            int index = this.GetReader().ReadInt32();
            Brush brush = (Brush)this.GetObjectTable()[index];
        }
        Region region = (Region)this.GetObjectTable()[emfPlusRecord_RegionIndex];
        LogRecord(StringPool.Lookup(-187851352));
    }

    /// <summary>
    /// Decodes one object definition and stores it in the table, gathering continued objects across
    /// records first.
    /// </summary>
    private void OnObject()
    {
        ushort flags = this.GetReader().ReadUInt16();
        // Bit 15 marks a continued object, the low 8 bits hold the table id, and bits 8–14 hold
        // the object type.
        bool continued = flags >> 15 > 0;
        int id = (int)(flags & 255);
        int type = (int)(flags >> 8 & 127);
        ObjectType objectType = (ObjectType)type;
        this.GetReader().ReadUInt32();
        int dataSize;
        int objectSize;
        // A continued record carries the chunk size and the whole object's size; the chunk size
        // includes the 4-byte total-size field, hence the minus 4.
        if (continued) {
            dataSize = this.GetReader().ReadInt32();
            objectSize = this.GetReader().ReadInt32();
            dataSize -= 4;
            // The buffer is created once, with the full object size, on the first chunk and reused
            // by the following chunks.
            if (imageStream.bpcr() == null) {
                imageStream.bpcj(new ByteBuffer4(this.CheckedCount(objectSize, 1)));
            }
            // When ReadFrom returns false the object is not yet complete; nothing is stored and
            // the next chunk record continues filling the buffer.
            if (!imageStream.bpcr().ReadFrom(dataSize, this.GetReader())) {
                return;
            }
        } else {
            // A single-record object uses its data size as the budget for brush, image and pen
            // readers.
            dataSize = this.CheckedCount(this.GetReader().ReadInt32(), 1);
            objectSize = dataSize;
        }
        // The reader is saved before the swap so it can be restored after the buffered object is
        // parsed.
        BinaryGeometryReader previousReader = this.GetReader();
        // Once the buffer is full, a new reader over its bytes starts at offset 0, so the type
        // readers see the object as one contiguous block.
        if (imageStream.bpcr() != null && imageStream.bpcr().IsFull()) {
            MemoryStream buffer = new MemoryStream(imageStream.bpcr().GetBuffer());
            this.reader = new BinaryGeometryReader(buffer);
        }
        object obj = null;
        switch (objectType) {
            case ObjectType.Brush:
                obj = this.ReadBrush(objectSize);
                break;
            case ObjectType.CustomLineCap:
                obj = this.ReadCustomLineCap();
                break;
            case ObjectType.Font:
                obj = this.ReadFont();
                break;
            case ObjectType.Image:
                obj = this.ReadImage(objectSize);
                break;
            case ObjectType.ImageAttributes:
                obj = this.ReadImageAttributes();
                break;
            case ObjectType.Path:
                obj = this.ReadPath();
                break;
            case ObjectType.Pen:
                obj = this.ReadPen(objectSize);
                break;
            case ObjectType.Region:
                obj = this.ReadRegion();
                break;
            case ObjectType.StringFormat:
                obj = this.ReadStringFormat();
                break;
        }
        // Storing under an existing id replaces the earlier object; a type not handled above
        // stores null.
        this.GetObjectTable()[id] = obj;
        // The main reader is restored and the buffer cleared, so the next continued object starts
        // with a fresh buffer.
        if (imageStream.bpcr() != null && imageStream.bpcr().IsFull()) {
            this.reader = previousReader;
            imageStream.bpcj(null);
        }
    }

    /// <summary>
    /// Serializable objects are only logged; ReadRecords skips their payload.
    /// </summary>
    private void OnSerializableObject()
    {
        LogRecord(StringPool.Lookup(-187851392));
    }

    /// <summary>
    /// Consumes the state index field and passes a null GraphicsState to the drawing target.
    /// </summary>
    private void OnRestore()
    {
        this.GetReader().ReadUInt16();
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        this.graphics.lpn((GraphicsState)null);
    }

    /// <summary>
    /// Consumes the state index field and asks the drawing target to save its state; the returned
    /// value is not kept.
    /// </summary>
    private void OnSave()
    {
        this.GetReader().ReadUInt16();
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        this.graphics.lpx();
    }

    /// <summary>
    /// Combines a matrix with the world transform; bit 13 of the flags selects Append, otherwise
    /// Prepend.
    /// </summary>
    private void OnMultiplyWorldTransform()
    {
        MatrixOrder matrixOrder = ((this.GetReader().ReadUInt16() & 8192) >> 13 <= 0) ? MatrixOrder.Prepend : MatrixOrder.Append;
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        Matrix matrix = this.GetReader().ReadMatrix();
        this.graphics.lpn(matrix, matrixOrder);
    }

    /// <summary>
    /// Sets the world transform to a new identity Matrix through the same call that
    /// SetWorldTransform uses.
    /// </summary>
    private void OnResetWorldTransform()
    {
        this.GetReader().ReadUInt16();
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        Matrix matrix = new Matrix();
        this.graphics.lpo(matrix);
    }

    private void OnRotateWorldTransform()
    {
        MatrixOrder matrixOrder = ((this.GetReader().ReadUInt16() & 8192) >> 13 <= 0) ? MatrixOrder.Prepend : MatrixOrder.Append;
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        // The target is cast to RecordingGraphics for the rotation, so a different
        // ImageFileGraphics type throws InvalidCastException here.
        float angle = this.GetReader().ReadSingle();
        ((RecordingGraphics)this.graphics).lpn(angle, matrixOrder);
    }

    /// <summary>
    /// Scales the world transform by sx and sy, with bit 13 picking Append or Prepend order.
    /// </summary>
    private void OnScaleWorldTransform()
    {
        MatrixOrder matrixOrder = ((this.GetReader().ReadUInt16() & 8192) >> 13 <= 0) ? MatrixOrder.Prepend : MatrixOrder.Append;
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        float sx = this.GetReader().ReadSingle();
        float sy = this.GetReader().ReadSingle();
        this.graphics.lpn(sx, sy, matrixOrder);
    }

    /// <summary>
    /// Replaces the world transform with the six-float matrix from the record.
    /// </summary>
    private void OnSetWorldTransform()
    {
        this.GetReader().ReadUInt16();
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        Matrix matrix = this.GetReader().ReadMatrix();
        this.graphics.lpo(matrix);
    }

    /// <summary>
    /// Translates the world transform by dx and dy, with bit 13 picking Append or Prepend order.
    /// </summary>
    private void OnTranslateWorldTransform()
    {
        MatrixOrder matrixOrder = ((this.GetReader().ReadUInt16() & 8192) >> 13 <= 0) ? MatrixOrder.Prepend : MatrixOrder.Append;
        this.GetReader().ReadInt32();
        this.GetReader().ReadInt32();
        float dx = this.GetReader().ReadSingle();
        float dy = this.GetReader().ReadSingle();
        this.graphics.lpo(dx, dy, matrixOrder);
    }

    /// <summary>
    /// Sets the page unit from the flags' low 8 bits and the page scale from a float; this requires
    /// the target to be a RecordingGraphics.
    /// </summary>
    private void OnSetPageTransform()
    {
        GraphicsUnit unit = (GraphicsUnit)(this.GetReader().ReadUInt16() & 255);
        // World is replaced with Pixel before the unit is applied as a page unit.
        if (unit == GraphicsUnit.World) {
            unit = GraphicsUnit.Pixel;
        }
        this.GetReader().ReadUInt32();
        this.GetReader().ReadUInt32();
        float scale = this.GetReader().ReadSingle();
        ((RecordingGraphics)this.graphics).lpn(unit);
        this.graphics.lpo(scale);
    }

    /// <summary>
    /// Guards a count read from the stream before it sizes an array or a read: it must be
    /// non-negative and count × minimum bytes per element must fit in the bytes left.
    /// </summary>
    private int CheckedCount(long count, int minElementSize)
    {
        Stream stream = this.GetReader().BaseStream;
        // The product is computed in long, so large counts cannot overflow. Example: 10 elements
        // of at least 4 bytes with 30 bytes left gives 40 > 30 and throws EndOfStreamException.
        if (count < 0 || count * minElementSize > stream.Length - stream.Position) {
            throw new EndOfStreamException();
        }
        // The cast is safe because the count is at most the bytes remaining divided by the element
        // size.
        return (int)count;
    }

    /// <summary>
    /// Takes a diagnostic message; the body is empty, so calls have no effect on parsing.
    /// </summary>
    internal static void LogRecord(string a)
    {
    }
}
