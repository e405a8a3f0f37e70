/*
 * Decodes a PICT picture from a byte array, stream or file and replays its drawing opcodes onto a
 * PictBuilder, returning the builder's result together with its bounds. ReadPicture reads the
 * header words and the frame rectangle, checks the version word, and then hands the reader to
 * DecodeOpcodes. DecodeOpcodes loops over 16-bit opcodes until 0xFF and pads the stream to an even
 * position after each one. Opcodes that draw or change state call the builder through small
 * readers for points, rectangles, regions, polygons, colours, strings and pixel maps. Other
 * opcodes are logged, skipped by a fixed size or a length prefix, or ignored, so the stream stays
 * in step. Packed pixel rows are expanded by UnpackBits, and the single builder field is the only
 * state shared between calls.
 */
using System;
using System.IO;
using System.Drawing;

internal sealed class PictDecoder
{
    /// <summary>
    /// One builder receives every decoded drawing call and is reused by each decode on this
    /// instance. ReadPicture calls Begin on it first, and concurrent decodes on one instance would
    /// share its state.
    /// </summary>
    private readonly PictBuilder builder;

    /// <summary>
    /// Creates a decoder that draws through a new PICT builder.
    /// </summary>
    /// <param name="fontFactory"></param>
    public PictDecoder(IStyledFontFactory fontFactory)
    {
        // The font factory is only passed through to the builder; the decoder itself never uses
        // it.
        builder = new PictBuilder(fontFactory);
    }

    #region Public methods
    /// <summary>
    /// Decodes the specified PICT buffer and returns a object holding the result.
    /// </summary>
    /// <param name="pictBuffer"></param>
    /// <returns></returns>
    public ElementBounds ReadFromBytes(byte[] pictBuffer)
    {
        // The memory stream starts at position 0, so the even-alignment check in DecodeOpcodes
        // counts from the first byte of the buffer.
        using (MemoryStream pictStream = new MemoryStream(pictBuffer))
        {
            return ReadFromStream(pictStream);
        }
    }

    /// <summary>
    /// Decodes the specified PICT stream and returns a object holding the result.
    /// </summary>
    /// <param name="pictStream"></param>
    /// <returns></returns>
    public ElementBounds ReadFromStream(Stream pictStream)
    {
        // The reader is not disposed here, and decoding starts at the stream's current position.
        // The padding in DecodeOpcodes tests the absolute position, so the picture should start at
        // an even offset.
        return ReadPicture(new EndianBinaryReader(pictStream));
    }

    /// <summary>
    /// Decodes the specified PICT file and returns a object holding the result.
    /// </summary>
    /// <param name="pictFile"></param>
    /// <returns></returns>
    public ElementBounds ReadFromFile(string pictFile)
    {
        // The file is opened read-only and closed once ReadFromStream returns. Seeking to 512
        // keeps the start position even, which the per-opcode padding relies on.
        using (FileStream fs = File.Open(pictFile, FileMode.Open, FileAccess.Read))
        {
            //Move 512 bytes in MAC PICT
            fs.Position = 512;
            return ReadFromStream(fs);
        }
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Decodes the specified PICT reader and returns a object holding the result.
    /// </summary>
    /// <param name="pictReader"></param>
    /// <returns></returns>
    public ElementBounds ReadPicture(EndianBinaryReader pictReader)
    {
        // Begin comes before every other builder call for this picture, including on the two early
        // error returns.
        builder.Begin();
        ElementBounds result;

        // The first 16-bit word is read and discarded; only the frame and the words after it are
        // used.
        pictReader.ReadUInt16();

        // The frame is read as top, left, bottom, right by ReadRect and is set before any opcode
        // draws.
        builder.SetFrame(ReadRect(pictReader));

        // This word selects the path. 0x1101 stops decoding, and 0x0011 must be followed by 767.
        // Any other value is consumed, and the next word is read as the first opcode.
        int VersionOp = pictReader.ReadUInt16();
        if (VersionOp == 0x1101)
        {
            // The result holds whatever the builder has so far, with empty bounds; the opcode loop
            // and End are not run on this path.
            builder.Log(LogLevel.Error, StringTable2.Lookup(-2076915984));
            return new ElementBounds(builder.GetResult(), RectangleF.Empty);
        }

        // Thanks to && short-circuiting, the second word is read only when the first is 0x0011.
        // For example, 0x0011 followed by 0x02FF (767) passes, while 0x0011 followed by 0x0001
        // fails.
        if (VersionOp == 0x0011 && pictReader.ReadUInt16() != 767)
        {
            builder.Log(LogLevel.Error, StringTable2.Lookup(-2076903146));
            return new ElementBounds(builder.GetResult(), RectangleF.Empty);
        }

        // Any exception thrown while decoding opcodes is logged with its message and not rethrown.
        // A damaged picture therefore still yields what the builder received before the failure.
        try
        {
            DecodeOpcodes(pictReader);
        }
        catch (Exception ex)
        {
            builder.Log(LogLevel.Error, string.Format(StringTable2.Lookup(-2076903135), ex.Message));
        }

        // End runs on both the normal path and the caught-exception path, before the result and
        // the bounds are read.
        builder.End();

        // Unlike the early returns, the bounds here come from the builder rather than
        // RectangleF.Empty.
        result = new ElementBounds(builder.GetResult(), builder.GetBounds());

        return result;
    }

    /// <summary>
    /// Each opcode's operands must be consumed exactly, because a skip of the wrong size shifts
    /// every later opcode. After the switch, a single byte is read whenever the stream position is
    /// odd. An opcode that has no case and falls outside the ranges in default consumes no
    /// operands.
    /// </summary>
    private void DecodeOpcodes(EndianBinaryReader pictReader)
    {
        // 0xFF is tested before the switch, so it never reaches a case and nothing after it is
        // read.
        for (int opcode = pictReader.ReadUInt16(); opcode != 0xFF; opcode = pictReader.ReadUInt16())
        {
            switch (opcode)
            {
                // 0x00 has no operands and does nothing.
                case 0x00:
                    {
                        break;
                    }
                case 0x01:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076903039));
                        // The clip is only the region's bounding rectangle; ReadRegion reads past
                        // the rest of the region data.
                        builder.SetClip(ReadRegion(pictReader));
                        break;
                    }
                case 0x02:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902920));
                        // The pattern is read only to keep the stream in step, and its eight bytes
                        // are discarded.
                        ReadPattern(pictReader);
                        break;
                    }
                case 0x03:
                    {
                        builder.SetFontId((int)pictReader.ReadUInt16());
                        break;
                    }
                case 0x04:
                    {
                        // ReadFontStyle maps face values 1 to 3 to bold or italic combinations;
                        // every other value gives Regular.
                        builder.SetFontStyle(ReadFontStyle(pictReader));
                        break;
                    }
                case 0x05:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076903405));
                        // The two operand bytes are read and dropped after logging; 0x06 below
                        // drops four.
                        pictReader.ReadUInt16();
                        break;
                    }
                case 0x06:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076903371));
                        pictReader.ReadInt32();
                        break;
                    }
                case 0x07:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076903346));
                        // Only the horizontal pen size becomes the pen width. ReadPoint reads the
                        // vertical word first, so X comes from the second word.
                        PointF penSize = ReadPoint(pictReader);
                        builder.SetPenWidth(penSize.X);
                        break;
                    }
                case 0x08:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076903240));
                        pictReader.ReadUInt16();
                        break;
                    }
                case 0x09:
                    {
                        builder.SetPenPattern(ReadPattern(pictReader));
                        break;
                    }
                case 0x0A:
                    {
                        builder.SetFillPattern(ReadPattern(pictReader));
                        break;
                    }
                case 0x0B:
                    {
                        // Read with ReadPoint, so the second word becomes X and the first becomes
                        // Y.
                        builder.SetOvalSize(ReadPoint(pictReader));
                        break;
                    }
                case 0x0C:
                    {
                        // Unlike ReadPoint, this reads the horizontal value first and the vertical
                        // value second.
                        int x = pictReader.ReadInt16();
                        int y = pictReader.ReadInt16();
                        builder.SetOrigin(new PointF(x, y));
                        break;
                    }
                case 0x0D:
                    {
                        // The unsigned 16-bit operand is passed unchanged as the font size.
                        builder.SetFontSize(pictReader.ReadUInt16());
                        break;
                    }
                case 0x0E:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076903214));
                        pictReader.ReadUInt32();
                        break;
                    }
                case 0x0F:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076903189));
                        pictReader.ReadUInt32();
                        break;
                    }
                case 0x10:
                    {
                        // The text ratio is the first point divided by the second, axis by axis.
                        // For example, (X 3, Y 2) over (X 1, Y 2) gives (3, 1). Float division
                        // makes a zero denominator produce infinity or NaN instead of throwing.
                        PointF size = ReadPoint(pictReader);
                        PointF origin = ReadPoint(pictReader);
                        builder.SetTextRatio(new PointF(size.X / (float)origin.X, size.Y / (float)origin.Y));
                        break;
                    }
                case 0x11:
                    {
                        // Only one byte is read here, and the padding after the switch then
                        // restores even alignment.
                        pictReader.ReadUInt8();
                        break;
                    }
                case 0x12:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902644));
                        // The pattern is fully parsed only to advance the stream; the returned
                        // Region2 is discarded, here and in 0x13 and 0x14.
                        ReadPixPattern(pictReader);
                        break;
                    }
                case 0x13:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902620));
                        ReadPixPattern(pictReader);
                        break;
                    }
                case 0x14:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902532));
                        ReadPixPattern(pictReader);
                        break;
                    }
                case 0x15:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902518));
                        pictReader.ReadUInt16();
                        break;
                    }
                case 0x16:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902496));
                        pictReader.ReadUInt16();
                        break;
                    }
                // 0x17 to 0x19 have no operands.
                case 0x17:
                case 0x18:
                case 0x19:
                    {
                        break;
                    }
                case 0x1A:
                    {
                        // ReadRgbColor scales each 16-bit channel down to a byte before the colour
                        // reaches the builder.
                        builder.SetForeColor(ReadRgbColor(pictReader));
                        break;
                    }
                case 0x1B:
                    {
                        builder.SetBackColor(ReadRgbColor(pictReader));
                        break;
                    }
                case 0x1C:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902407));
                        break;
                    }
                case 0x1D:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902889));
                        // The colour is read only to advance past its six bytes.
                        ReadRgbColor(pictReader);
                        break;
                    }
                case 0x1E:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902868));
                        break;
                    }
                case 0x1F:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902789));
                        ReadRgbColor(pictReader);
                        break;
                    }
                case 0x20:
                    {
                        PointF pointF = ReadPoint(pictReader);
                        PointF pointF2 = ReadPoint(pictReader);
                        // This draws a line from the first point to the second; each point is read
                        // vertical word first.
                        builder.DrawLine(pointF, pointF2);
                        break;
                    }
                case 0x21:
                    {
                        // Only the end point is read; the line is drawn from wherever the
                        // builder's pen is.
                        builder.DrawLineTo(ReadPoint(pictReader));
                        break;
                    }
                case 0x22:
                    {
                        PointF orginPoint = ReadPoint(pictReader);
                        // Two signed bytes follow the point and are passed to the builder
                        // unchanged.
                        sbyte start = pictReader.ReadInt8();
                        sbyte angle = pictReader.ReadInt8();
                        builder.DrawShortLine(orginPoint, start, angle);
                        break;
                    }
                case 0x23:
                    {
                        sbyte firstByte = pictReader.ReadInt8();
                        sbyte secondByte = pictReader.ReadInt8();
                        // No point precedes these two signed bytes; both go to the builder
                        // unchanged.
                        builder.DrawShortLineTo(firstByte, secondByte);
                        break;
                    }
                // These opcodes have a 16-bit length prefix; SkipShortData reads past it and that
                // many bytes.
                case 0x24:
                case 0x25:
                case 0x26:
                case 0x27:
                    {
                        SkipShortData(pictReader);
                        break;
                    }
                case 0x28:
                    {
                        PointF pointF = ReadPoint(pictReader);
                        // A Pascal string is one length byte followed by that many characters.
                        string text = ReadPascalString(pictReader);
                        builder.DrawText(pointF, text);
                        break;
                    }
                case 0x29:
                    {
                        PointF curPoint = builder.GetPenPosition();
                        // The unsigned byte offset is added to the current pen X. For example, a
                        // pen at (100, 40) with offset 12 draws at (112, 40).
                        PointF newpoint = new PointF(curPoint.X + (float)pictReader.ReadUInt8(), curPoint.Y);

                        string text = ReadPascalString(pictReader);
                        builder.DrawText(newpoint, text);
                        break;
                    }
                case 0x2A:
                    {
                        PointF curPoint = builder.GetPenPosition();
                        // Same as 0x29, but the byte offset is added to the pen Y instead.
                        PointF pointF = new PointF(curPoint.X, curPoint.Y + (float)pictReader.ReadUInt8());

                        string text = ReadPascalString(pictReader);
                        builder.DrawText(pointF, text);
                        break;
                    }
                case 0x2B:
                    {
                        PointF curPoint = builder.GetPenPosition();
                        // C# evaluates arguments left to right, so the first byte read is the X
                        // offset and the second is the Y offset.
                        PointF pointF = new PointF(curPoint.X + (float)pictReader.ReadUInt8(), curPoint.Y + (float)pictReader.ReadUInt8());
                        string text = ReadPascalString(pictReader);
                        builder.DrawText(pointF, text);
                        break;
                    }
                case 0x2C:
                    {
                        // Reads the whole font-name record, including its trailing bytes, then
                        // sets the name on the builder.
                        ReadFontName(pictReader, builder);
                        break;
                    }
                case 0x2D:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902756));
                        // Ten operand bytes are skipped after logging.
                        pictReader.ReadBytes(10);
                        break;
                    }
                case 0x2E:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902743));
                        SkipShortData(pictReader);
                        break;
                    }
                case 0x2F:
                    {
                        SkipShortData(pictReader);
                        break;
                    }
                case 0x30:
                    {
                        // 0x30 to 0x34 read a rectangle and draw it with the frame, paint, erase,
                        // invert and fill modes, in that order. The same five-mode layout repeats
                        // for round rectangles, ovals, arcs, polygons and regions.
                        builder.DrawRect(ReadRect(pictReader), PaintMode.Frame);
                        break;
                    }
                case 0x31:
                    {
                        builder.DrawRect(ReadRect(pictReader), PaintMode.Paint);
                        break;
                    }
                case 0x32:
                    {
                        builder.DrawRect(ReadRect(pictReader), PaintMode.Erase);
                        break;
                    }
                case 0x33:
                    {
                        builder.DrawRect(ReadRect(pictReader), PaintMode.Invert);
                        break;
                    }
                case 0x34:
                    {
                        builder.DrawRect(ReadRect(pictReader), PaintMode.Fill);
                        break;
                    }
                // Eight bytes, the size of one rectangle, are skipped for each of these three
                // opcodes; 0x45 to 0x47 and 0x55 to 0x57 do the same.
                case 0x35:
                case 0x36:
                case 0x37:
                    {
                        pictReader.ReadBytes(8);
                        break;
                    }
                case 0x38:
                    {
                        // 0x38 to 0x3C carry no rectangle and read no bytes; RectangleF.Empty is
                        // passed in place of one. The 0x48 and 0x58 groups do the same for round
                        // rectangles and ovals.
                        builder.DrawRect(RectangleF.Empty, PaintMode.Frame);
                        break;
                    }
                case 0x39:
                    {
                        builder.DrawRect(RectangleF.Empty, PaintMode.Paint);
                        break;
                    }
                case 0x3A:
                    {
                        builder.DrawRect(RectangleF.Empty, PaintMode.Erase);
                        break;
                    }
                case 0x3B:
                    {
                        builder.DrawRect(RectangleF.Empty, PaintMode.Invert);
                        break;
                    }
                case 0x3C:
                    {
                        builder.DrawRect(RectangleF.Empty, PaintMode.Fill);
                        break;
                    }
                case 0x40:
                    {
                        builder.DrawRoundRect(ReadRect(pictReader), PaintMode.Frame);
                        break;
                    }
                case 0x41:
                    {
                        builder.DrawRoundRect(ReadRect(pictReader), PaintMode.Paint);
                        break;
                    }
                case 0x42:
                    {
                        builder.DrawRoundRect(ReadRect(pictReader), PaintMode.Erase);
                        break;
                    }
                case 0x43:
                    {
                        builder.DrawRoundRect(ReadRect(pictReader), PaintMode.Invert);
                        break;
                    }
                case 0x44:
                    {
                        builder.DrawRoundRect(ReadRect(pictReader), PaintMode.Fill);
                        break;
                    }
                case 0x45:
                case 0x46:
                case 0x47:
                    {
                        pictReader.ReadBytes(8);
                        break;
                    }
                case 0x48:
                    {
                        builder.DrawRoundRect(RectangleF.Empty, PaintMode.Frame);
                        break;
                    }
                case 0x49:
                    {
                        builder.DrawRoundRect(RectangleF.Empty, PaintMode.Paint);
                        break;
                    }
                case 0x4A:
                    {
                        builder.DrawRoundRect(RectangleF.Empty, PaintMode.Erase);
                        break;
                    }
                case 0x4B:
                    {
                        builder.DrawRoundRect(RectangleF.Empty, PaintMode.Invert);
                        break;
                    }
                case 0x4C:
                    {
                        builder.DrawRoundRect(RectangleF.Empty, PaintMode.Fill);
                        break;
                    }
                case 0x50:
                    {
                        builder.DrawOval(ReadRect(pictReader), PaintMode.Frame);
                        break;
                    }
                case 0x51:
                    {
                        builder.DrawOval(ReadRect(pictReader), PaintMode.Paint);
                        break;
                    }
                case 0x52:
                    {
                        builder.DrawOval(ReadRect(pictReader), PaintMode.Erase);
                        break;
                    }
                case 0x53:
                    {
                        builder.DrawOval(ReadRect(pictReader), PaintMode.Invert);
                        break;
                    }
                case 0x54:
                    {
                        builder.DrawOval(ReadRect(pictReader), PaintMode.Fill);
                        break;
                    }
                case 0x55:
                case 0x56:
                case 0x57:
                    {
                        pictReader.ReadBytes(8);
                        break;
                    }
                case 0x58:
                    {
                        builder.DrawOval(RectangleF.Empty, PaintMode.Frame);
                        break;
                    }
                case 0x59:
                    {
                        builder.DrawOval(RectangleF.Empty, PaintMode.Paint);
                        break;
                    }
                case 0x5A:
                    {
                        builder.DrawOval(RectangleF.Empty, PaintMode.Erase);
                        break;
                    }
                case 0x5B:
                    {
                        builder.DrawOval(RectangleF.Empty, PaintMode.Invert);
                        break;
                    }
                case 0x5C:
                    {
                        builder.DrawOval(RectangleF.Empty, PaintMode.Fill);
                        break;
                    }
                // DecodeArc reads a rectangle and two signed 16-bit values for each of the five
                // arc modes.
                case 0x60:
                    {
                        DecodeArc(pictReader, PaintMode.Frame);
                        break;
                    }
                case 0x61:
                    {
                        DecodeArc(pictReader, PaintMode.Paint);
                        break;
                    }
                case 0x62:
                    {
                        DecodeArc(pictReader, PaintMode.Erase);
                        break;
                    }
                case 0x63:
                    {
                        DecodeArc(pictReader, PaintMode.Invert);
                        break;
                    }
                case 0x64:
                    {
                        DecodeArc(pictReader, PaintMode.Fill);
                        break;
                    }
                // Twelve bytes are skipped, matching DecodeArc's layout of an 8-byte rectangle
                // plus two 16-bit values.
                case 0x65:
                case 0x66:
                case 0x67:
                    {
                        pictReader.ReadBytes(12);
                        break;
                    }
                // The 0x68 to 0x6C forms carry only the two 16-bit values; DecodeSameArc passes
                // RectangleF.Empty as the rectangle.
                case 0x68:
                    {
                        DecodeSameArc(pictReader, PaintMode.Frame);
                        break;
                    }
                case 0x69:
                    {
                        DecodeSameArc(pictReader, PaintMode.Paint);
                        break;
                    }
                case 0x6A:
                    {
                        DecodeSameArc(pictReader, PaintMode.Erase);
                        break;
                    }
                case 0x6B:
                    {
                        DecodeSameArc(pictReader, PaintMode.Invert);
                        break;
                    }
                case 0x6C:
                    {
                        DecodeSameArc(pictReader, PaintMode.Fill);
                        break;
                    }
                // Four bytes are skipped, matching the two 16-bit values of the 0x68 to 0x6C
                // forms.
                case 0x6D:
                case 0x6E:
                case 0x6F:
                    {
                        pictReader.ReadBytes(4);
                        break;
                    }
                case 0x70:
                    {
                        builder.DrawPolygon(ReadPolygon(pictReader), PaintMode.Frame);
                        break;
                    }
                case 0x71:
                    {
                        builder.DrawPolygon(ReadPolygon(pictReader), PaintMode.Paint);
                        break;
                    }
                case 0x72:
                    {
                        builder.DrawPolygon(ReadPolygon(pictReader), PaintMode.Erase);
                        break;
                    }
                case 0x73:
                    {
                        builder.DrawPolygon(ReadPolygon(pictReader), PaintMode.Invert);
                        break;
                    }
                case 0x74:
                    {
                        builder.DrawPolygon(ReadPolygon(pictReader), PaintMode.Fill);
                        break;
                    }
                // The polygon is parsed only to skip it; its size word decides how many bytes are
                // read.
                case 0x75:
                case 0x76:
                case 0x77:
                    {
                        ReadPolygon(pictReader);
                        break;
                    }
                // 0x78 to 0x7C are logged only and consume no operands.
                case 0x78:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902713));
                        break;
                    }
                case 0x79:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902126));
                        break;
                    }
                case 0x7A:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902099));
                        break;
                    }
                case 0x7B:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902024));
                        break;
                    }
                case 0x7C:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902006));
                        break;
                    }
                case 0x80:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076901978));
                        // Region opcodes draw only the region's bounding rectangle through
                        // DrawRect; ReadRegion skips the region's remaining bytes.
                        builder.DrawRect(ReadRegion(pictReader), PaintMode.Frame);
                        break;
                    }
                case 0x81:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076901978));
                        builder.DrawRect(ReadRegion(pictReader), PaintMode.Paint);
                        break;
                    }
                case 0x82:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076901978));
                        builder.DrawRect(ReadRegion(pictReader), PaintMode.Erase);
                        break;
                    }
                case 0x83:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076901978));
                        builder.DrawRect(ReadRegion(pictReader), PaintMode.Invert);
                        break;
                    }
                case 0x84:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076901978));
                        builder.DrawRect(ReadRegion(pictReader), PaintMode.Fill);
                        break;
                    }
                // The region is skipped through its size word without drawing anything.
                case 0x85:
                case 0x86:
                case 0x87:
                    {
                        SkipRegion(pictReader);
                        break;
                    }
                // 0x88 to 0x8C are logged only and read no operands.
                case 0x88:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076901889));
                        break;
                    }
                case 0x89:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902389));
                        break;
                    }
                case 0x8A:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902361));
                        break;
                    }
                case 0x8B:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902285));
                        break;
                    }
                case 0x8C:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902258));
                        break;
                    }
                // 0x90 and 0x98 are decoded the same way, through ReadBitsRect; 0x91 and 0x99 both
                // use ReadBitsRegion.
                case 0x90:
                    {
                        builder.DrawPixels(ReadBitsRect(pictReader));
                        break;
                    }
                case 0x91:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902181));
                        // The region variant reads a mask region after the mode and before the
                        // pixel data.
                        builder.DrawPixels(ReadBitsRegion(pictReader));
                        break;
                    }
                case 0x92:
                case 0x93:
                case 0x94:
                case 0x95:
                case 0x96:
                case 0x97:
                    {
                        SkipShortData(pictReader);
                        break;
                    }
                case 0x98:
                    {
                        builder.DrawPixels(ReadBitsRect(pictReader));
                        break;
                    }
                case 0x99:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902181));
                        builder.DrawPixels(ReadBitsRegion(pictReader));
                        break;
                    }
                case 0x9A:
                    {
                        // For direct pixel data, the pixel map starts with an extra 32-bit word
                        // and no colour table follows.
                        builder.DrawPixels(ReadDirectBitsRect(pictReader));
                        break;
                    }
                case 0x9B:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076902181));
                        builder.DrawPixels(ReadDirectBitsRegion(pictReader));
                        break;
                    }
                case 0x9C:
                case 0x9D:
                case 0x9E:
                case 0x9F:
                    {
                        SkipShortData(pictReader);
                        break;
                    }
                case 0xA0:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076901601));
                        pictReader.ReadUInt16();
                        break;
                    }
                case 0xA1:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076901589));
                        // A 16-bit kind word is read and dropped; the next word gives the length
                        // of the data that follows.
                        pictReader.ReadUInt16();
                        int annotationSize = pictReader.ReadUInt16();
                        pictReader.ReadBytes(annotationSize);
                        break;
                    }
                case 0xA2:
                case 0xAF:
                    {
                        SkipShortData(pictReader);
                        break;
                    }
                // These opcodes carry a 32-bit length prefix; SkipLongData reads it and then that
                // many bytes.
                case 0xD0:
                case 0xFE:
                    {
                        SkipLongData(pictReader);
                        break;
                    }
                // Each of these has exactly two operand bytes.
                case 0x100:
                case 0x1FF:
                    {
                        pictReader.ReadUInt16();
                        break;
                    }
                // Four operand bytes.
                case 0x200:
                    {
                        pictReader.ReadUInt32();
                        break;
                    }
                case 0x2FF:
                    {
                        pictReader.ReadUInt16();
                        break;
                    }
                // 22 operand bytes.
                case 0xBFF:
                    {
                        pictReader.ReadBytes(22);
                        break;
                    }
                // 24 operand bytes each.
                case 0xC00:
                case 0xC01:
                    {
                        pictReader.ReadBytes(24);
                        break;
                    }
                // 254 operand bytes each.
                case 0x7F00:
                case 0x7FFF:
                    {
                        pictReader.ReadBytes(254);
                        break;
                    }
                case 0x8100:
                    {
                        SkipLongData(pictReader);
                        break;
                    }
                case 0x8200:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076901568));
                        SkipLongData(pictReader);
                        break;
                    }
                case 0x8201:
                    {
                        builder.Log(LogLevel.Info, StringTable2.Lookup(-2076901483));
                        SkipLongData(pictReader);
                        break;
                    }
                case 0xFFFF:
                    {
                        SkipLongData(pictReader);
                        break;
                    }
                default:
                    {
                        // 0xA3 to 0xAE have a 16-bit length, 0xD1 to 0xFD a 32-bit length, and
                        // 0x101 to 0x1FE two fixed bytes. Any other unlisted opcode, for example
                        // 0x3D, consumes nothing, and the next word is read as an opcode.
                        if (opcode >= 0xA3 && opcode <= 0xAE)
                            SkipShortData(pictReader);
                        else if (opcode >= 0xD1 && opcode <= 0xFD)
                            SkipLongData(pictReader);
                        else if (opcode >= 0x101 && opcode <= 0x1FE)
                            pictReader.ReadUInt16();
                        break;
                    }
            }
            //even alignment
            if (pictReader.BaseStream.Position % 2 != 0)
                pictReader.ReadUInt8();
        }
    }
    #endregion
    #region Combined opcode decoders
    /// <summary>
    /// Reads the 8-byte bounding rectangle and then two signed 16-bit values, which are passed to
    /// DrawArc in the order read along with the mode.
    /// </summary>
    private void DecodeArc(EndianBinaryReader pictReader, PaintMode qc)
    {
        RectangleF region = ReadRect(pictReader);

        short ci = pictReader.ReadInt16();
        short cf = pictReader.ReadInt16();
        builder.DrawArc(region, ci, cf, qc);
    }

    /// <summary>
    /// Same as DecodeArc but without the rectangle: only four bytes are read, and RectangleF.Empty
    /// is passed in the rectangle's place.
    /// </summary>
    private void DecodeSameArc(EndianBinaryReader pictReader, PaintMode qc)
    {
        short ci = pictReader.ReadInt16();
        short cf = pictReader.ReadInt16();
        builder.DrawArc(RectangleF.Empty, ci, cf, qc);
    }
    #endregion

    #region Atom decoders

    /// <summary>
    /// Points are stored vertical first, so the first word becomes Y and the second becomes X. Each
    /// is a signed 16-bit value in the range -32768 to 32767.
    /// </summary>
    private static PointF ReadPoint(EndianBinaryReader pictReader)
    {
        int y = pictReader.ReadInt16();
        int x = pictReader.ReadInt16();
        return new PointF(x, y);
    }

    /// <summary>
    /// Reads past an 8-byte rectangle without building it.
    /// </summary>
    private static void SkipRect(EndianBinaryReader pictReader)
    {
        pictReader.ReadInt16();
        pictReader.ReadInt16();
        pictReader.ReadInt16();
        pictReader.ReadInt16();
    }

    /// <summary>
    /// The words come in the order top, left, bottom, right. For example, 10, 20, 110, 220 gives X
    /// 20, Y 10, width 200 and height 100.
    /// </summary>
    private static RectangleF ReadRect(EndianBinaryReader pictReader)
    {
        float top = pictReader.ReadInt16();
        float left = pictReader.ReadInt16();
        float bottom = pictReader.ReadInt16();
        float right = pictReader.ReadInt16();
        return RectangleF.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// The size counts its own two bytes plus the eight-byte bounding box, so size - 10 bytes of
    /// region data remain. A plain rectangular region of size 10 therefore skips nothing more.
    /// </summary>
    private static void SkipRegion(EndianBinaryReader reader)
    {
        int size = reader.ReadUInt16();
        SkipRect(reader);
        reader.ReadBytes(size - 10);
    }

    /// <summary>
    /// Same layout as SkipRegion, except that the bounding box is returned and the rest of the
    /// region is discarded.
    /// </summary>
    private static RectangleF ReadRegion(EndianBinaryReader reader)
    {
        int size = reader.ReadUInt16();
        RectangleF rectangleF = ReadRect(reader);
        reader.ReadBytes(size - 10);
        return rectangleF;
    }

    /// <summary>
    /// The size word covers itself, the eight-byte bounding box and four bytes per point. For
    /// example, size 22 gives (22 - 10) / 4 = 3 points. The bounding box is skipped, and each point
    /// is read with ReadPoint.
    /// </summary>
    private static PointF[] ReadPolygon(EndianBinaryReader reader)
    {
        ushort size = reader.ReadUInt16();
        SkipRect(reader);
        int pointCount = (size - 10) / 4;
        PointF[] points = new PointF[pointCount];
        for (int j = 0; j < pointCount; j++)
        {
            points[j] = ReadPoint(reader);
        }
        return points;
    }

    /// <summary>
    /// The eight pattern bytes are returned raw.
    /// </summary>
    private static byte[] ReadPattern(EndianBinaryReader reader)
    {
        return reader.ReadBytes(8);
    }

    /// <summary>
    /// Channels are read in the order red, green, blue, six bytes in all. Each 16-bit value is
    /// scaled to the range 0 to 255 and truncated: 65535 gives 255, 32768 gives 127 (127.50
    /// truncated) and 0 gives 0.
    /// </summary>
    private static ColorValue2 ReadRgbColor(EndianBinaryReader reader)
    {
        byte red = (byte)((double)(int)reader.ReadUInt16() / 65535.0 * 255.0);
        byte green = (byte)((double)(int)reader.ReadUInt16() / 65535.0 * 255.0);
        byte blue = (byte)((double)(int)reader.ReadUInt16() / 65535.0 * 255.0);
        return new ColorValue2(red, green, blue);
    }

    /// <summary>
    /// One unsigned length byte (0 to 255) comes first, then that many characters. How bytes become
    /// characters is decided by EndianBinaryReader.ReadChars.
    /// </summary>
    private static string ReadPascalString(EndianBinaryReader reader)
    {
        int count = reader.ReadUInt8();
        char[] value = reader.ReadChars(count);
        return new string(value);
    }

    /// <summary>
    /// The size word counts the mode word (2 bytes), the length byte (1) and the name, so size -
    /// nameLength - 3 trailing bytes are skipped. For example, size 12 with a 7-character name
    /// skips 2. The mode word is passed to SetFontName together with the name.
    /// </summary>
    private static void ReadFontName(EndianBinaryReader reader, PictBuilder pictBuilder)
    {
        int size = reader.ReadUInt16();
        int mode = reader.ReadUInt16();
        int nameLength = reader.ReadUInt8();
        char[] value = reader.ReadChars(nameLength);
        string text = new string(value);
        reader.ReadBytes(size - nameLength - 3);
        pictBuilder.SetFontName(mode, text);
    }

    /// <summary>
    /// Only face values 0 to 3 are recognised. Any other value returns Regular, including values
    /// with further bits set, so 5 gives Regular.
    /// </summary>
    private static FontStyle ReadFontStyle(EndianBinaryReader reader)
    {
        int face = reader.ReadUInt8();
        switch (face)
        {
            case 0:
                return FontStyle.Regular;
            case 1:
                return FontStyle.Bold;
            case 2:
                return FontStyle.Italic;
            case 3:
                return (FontStyle.Italic | FontStyle.Bold);
            default:
                return FontStyle.Regular;
        }
    }

    /// <summary>
    /// Fields are read in stream order. When recordSize is true, a leading 32-bit word is read and
    /// dropped, making the record 50 bytes instead of 46.
    /// </summary>
    private static LayoutMetrics2 ReadPixMap(EndianBinaryReader reader, bool recordSize)
    {
        if (recordSize)
        {
            int baseAddress = reader.ReadInt32();
        }
        LayoutMetrics2 pictPixMap = new LayoutMetrics2();
        // ReadPixelData depends on this 16-bit word. Its low 14 bits are the row length, and its
        // top bit selects how the packing type is chosen.
        pictPixMap.SetFirstIndex((int)reader.ReadUInt16());
        pictPixMap.SetBounds(ReadRect(reader));
        pictPixMap.SetWidth((int)reader.ReadUInt16());
        // The values stored by SetHeight, SetColumn and SetOffset also steer ReadPixelData.
        // Height() and Column() choose the packing type, and Offset() becomes UnpackBits' pe for
        // type 4.
        pictPixMap.SetHeight((int)reader.ReadUInt16());
        pictPixMap.SetDepth(reader.ReadInt32());
        // Both resolutions are 32-bit fixed-point values converted by UnitConverter.FromFixed.
        pictPixMap.SetHorizontalResolution(UnitConverter.FromFixed(reader.ReadInt32()));
        pictPixMap.SetVerticalResolution(UnitConverter.FromFixed(reader.ReadInt32()));
        pictPixMap.SetRow((int)reader.ReadUInt16());
        pictPixMap.SetColumn((int)reader.ReadUInt16());
        pictPixMap.SetOffset((int)reader.ReadUInt16());
        pictPixMap.SetLength((int)reader.ReadUInt16());
        pictPixMap.SetStride(reader.ReadInt32());
        pictPixMap.SetCount(reader.ReadInt32());
        // A trailing 32-bit word is read and discarded.
        reader.ReadInt32();
        return pictPixMap;
    }

    /// <summary>
    /// After the seed and flags, lastEntry is the highest entry number, so the loop reads lastEntry
    /// + 1 entries; for example, 1 gives 2. Each entry is a 16-bit index followed by six colour
    /// bytes, stored at that index of the slot array. A repeated index overwrites the earlier
    /// colour.
    /// </summary>
    private static SlotBank ReadColorTable(EndianBinaryReader reader)
    {
        int seed = reader.ReadInt32();
        int flags = reader.ReadUInt16();
        SlotBank result = new SlotBank(seed, flags);
        int lastEntry = reader.ReadUInt16();
        for (int j = 0; j <= lastEntry; j++)
        {
            int index = reader.ReadUInt16();

            ColorValue2 color = ReadRgbColor(reader);
            result.GetSlots()[index] = color;
        }
        return result;
    }

    /// <summary>
    /// Picks a packing type and reads one row per unit of bounds height. Type 1 reads raw rows,
    /// type 2 reads three quarters of that size, and types 3 to 5 unpack each row with UnpackBits.
    /// Any other type reads past the rows without storing them. Finally, a pad byte is read if an
    /// odd number of bytes was consumed.
    /// </summary>
    private static BitmapData3 ReadPixelData(EndianBinaryReader reader, LayoutMetrics2 pm, SlotBank c)
    {
        int step;
        byte rgbScanLine;
        BitmapData3 data = new BitmapData3(pm, c);
        // The mask 16383 keeps the low 14 bits, which give the bytes per row. For example, 0x8050
        // gives 80, with the top bit set.
        int length = pm.FirstIndex() & 16383;
        int packType;
        // When the top bit (32768) is clear, type 5 is chosen. When it is set, the type comes from
        // Height(), and a zero there picks 3 if Column() is 16 and 4 otherwise.
        if ((pm.FirstIndex() & 32768) == 0)
        {
            packType = 5;
        }
        else
        {
            packType = pm.Height();
            if (packType == 0)
            {
                packType = ((pm.Column() == 16) ? 3 : 4);
            }
        }
        // Rows shorter than 8 bytes are read raw whatever type was chosen above.
        if (length < 8)
        {
            packType = 1;
        }
        long position = reader.BaseStream.Position;
        // The bounds height is truncated to an int, and a height of zero reads no rows.
        int rowCount = (int)pm.Bounds().Height;
        switch (packType)
        {
            case 1:
                {
                    // Raw rows are length bytes each. For example, 4 bytes by 10 rows reads 40
                    // bytes.
                    data.SetPixels(reader.ReadBytes(length * rowCount));
                    break;
                }
            case 2:
                {
                    // Reads three quarters of the full size, with integer division rounding down.
                    // For example, length 8 and 10 rows reads 60 bytes.
                    data.SetPixels(reader.ReadBytes(length * rowCount * 3 / 4));
                    break;
                }
            case 3:
            case 4:
            case 5:
                {
                    // step and rgbScanLine are handed to UnpackBits as its pe and step. Type 5
                    // unpacks 2-byte units when Column() is 16 and single bytes otherwise. Type 3
                    // uses 2-byte units, and type 4 uses single bytes with Offset() as pe.
                    if (packType == 5)
                    {
                        step = 1;
                        rgbScanLine = ((pm.Column() != 16) ? ((byte)1) : ((byte)2));
                    }
                    else if (packType == 3)
                    {
                        step = 1;
                        rgbScanLine = 2;
                    }
                    else
                    {
                        step = pm.Offset();
                        rgbScanLine = 1;
                    }
                    using (MemoryStream rgbStream = new MemoryStream())
                    {
                        for (int i = 0; i < rowCount; i++)
                        {
                            // Each packed row has a byte-count prefix: two bytes when the row
                            // length exceeds 250, one byte otherwise. For example, length 300 uses
                            // a 16-bit count.
                            int rowLength = (length > 250) ? ((int)reader.ReadUInt16()) : reader.ReadUInt8();
                            byte[] row = UnpackBits(reader.ReadBytes(rowLength), step, rgbScanLine);
                            rgbStream.Write(row, 0, row.Length);
                        }
                        if (rowCount > 0)
                        {
                            data.SetPixels(rgbStream.ToArray());
                        }
                    }
                    break;
                }
            default:
                {
                    // Unknown types still consume each row's count prefix and packed bytes, so the
                    // stream stays aligned, but no pixels are stored.
                    for (int j = 0; j < rowCount; j++)
                    {
                        int rowLength = (length > 250) ? ((int)reader.ReadUInt16()) : reader.ReadUInt8();
                        reader.ReadBytes(rowLength);
                    }
                    break;
                }
        }
        // Padding counts only the bytes read since pixel data began. For example, 41 bytes read
        // adds one pad byte.
        if ((reader.BaseStream.Position - position) % 2 > 0)
        {
            reader.ReadUInt8();
        }
        return data;
    }

    /// <summary>
    /// The first 16-bit word goes to the Region2 constructor, and the 8-byte pattern always
    /// follows. IsPixelPattern then decides whether a pixel map, colour table and pixel data come
    /// next, or a single RGB colour.
    /// </summary>
    private static Region2 ReadPixPattern(EndianBinaryReader reader)
    {
        Region2 region = new Region2(reader.ReadUInt16());
        region.SetPattern(ReadPattern(reader));
        if (region.IsPixelPattern())
        {
            region.SetPixMap(ReadPixMap(reader, true));
            region.SetColorTable(ReadColorTable(reader));
            region.SetPixelData(ReadPixelData(reader, region.GetPixMap(), region.GetColorTable()));
        }
        else
        {
            region.SetColor(ReadRgbColor(reader));
        }
        return region;
    }

    /// <summary>
    /// The reads happen in this order: a pixel map without the leading word, a colour table, the
    /// source and destination rectangles, a 16-bit mode, and then pixel data decoded with the map
    /// and table just read.
    /// </summary>
    private static OwnerHolder ReadBitsRect(EndianBinaryReader reader)
    {
        OwnerHolder result = new OwnerHolder();
        result.SetPixMap(ReadPixMap(reader, false));
        result.SetOwner(ReadColorTable(reader));
        result.SetSourceRect(ReadRect(reader));
        result.SetDestRect(ReadRect(reader));
        result.SetMode((int)reader.ReadUInt16());
        result.SetPixelData(ReadPixelData(reader, result.GetPixMap(), result.GetOwner()));
        return result;
    }

    /// <summary>
    /// Same as ReadBitsRect, except that a mask region is read after the mode; only the region's
    /// bounding rectangle is kept.
    /// </summary>
    private static BitsRectRegion ReadBitsRegion(EndianBinaryReader reader)
    {
        BitsRectRegion result = new BitsRectRegion();
        result.SetPixMap(ReadPixMap(reader, false));
        result.SetOwner(ReadColorTable(reader));
        result.SetSourceRect(ReadRect(reader));
        result.SetDestRect(ReadRect(reader));
        result.SetMode((int)reader.ReadUInt16());
        result.SetMaskRegion(ReadRegion(reader));
        result.SetPixelData(ReadPixelData(reader, result.GetPixMap(), result.GetOwner()));
        return result;
    }

    /// <summary>
    /// The pixel map has its leading 32-bit word, no colour table is present, and ReadPixelData
    /// receives null in its place.
    /// </summary>
    private static PixelsRect ReadDirectBitsRect(EndianBinaryReader reader)
    {
        PixelsRect result = new PixelsRect();
        result.SetPixMap(ReadPixMap(reader, true));
        result.SetSourceRect(ReadRect(reader));
        result.SetDestRect(ReadRect(reader));
        result.SetMode((int)reader.ReadUInt16());
        result.SetPixelData(ReadPixelData(reader, result.GetPixMap(), null));
        return result;
    }

    /// <summary>
    /// Same as ReadDirectBitsRect, plus a region read after the mode; only its bounding rectangle
    /// is stored, through SetBounds.
    /// </summary>
    private static ShapeBounds ReadDirectBitsRegion(EndianBinaryReader reader)
    {
        ShapeBounds result = new ShapeBounds();
        result.SetPixMap(ReadPixMap(reader, true));
        result.SetSourceRect(ReadRect(reader));
        result.SetDestRect(ReadRect(reader));
        result.SetMode((int)reader.ReadUInt16());
        result.SetBounds(ReadRegion(reader));
        result.SetPixelData(ReadPixelData(reader, result.GetPixMap(), null));
        return result;
    }

    /// <summary>
    /// A 16-bit length (0 to 65535) is followed by that many bytes, which are discarded.
    /// </summary>
    private static void SkipShortData(EndianBinaryReader reader)
    {
        int size = reader.ReadUInt16();
        reader.ReadBytes(size);
    }

    /// <summary>
    /// A 32-bit length is followed by that many bytes, which are discarded; the length is cast to
    /// int before reading.
    /// </summary>
    private static void SkipLongData(EndianBinaryReader reader)
    {
        int size = (int)reader.ReadUInt32();
        reader.ReadBytes(size);
    }
    #endregion

    #region Unpacking
    #region Run-length decoding
    /// <summary>
    /// Expands run-length data in te. A flag byte below 128 is followed by flag + 1 literal units,
    /// and a flag of 128 or more by one unit repeated 257 - flag times. A unit is step bytes, and
    /// callers pass 1 or 2. Decoding stops once position reaches the last byte of te.
    /// </summary>
    private static byte[] UnpackBits(byte[] te, int pe, int step)
    {
        int position = 0;
        int written = 0;
        // The output starts at four times the input size plus 300 bytes and grows by 1024 whenever
        // fewer than 300 bytes of headroom remain. That margin covers the largest single run, 129
        // two-byte units or 258 bytes.
        int capacity = te.Length * 4 + 300;
        byte[] array = new byte[capacity];
        while (true)
        {
            byte b = te[position];
            if (b < 128)
            {
                // Literal run: for example, flag 2 with step 1 copies the next 3 bytes and
                // advances position by 4. With step 2, it copies 6 bytes and advances by 7.
                for (int i = 0; i < (int)(b + 1) * step; i += step)
                {
                    array[written++] = te[position + i + 1];
                    if (step == 2)
                    {
                        array[written++] = te[position + i + 2];
                    }
                }
                position += (int)(b + 1) * step + 1;
            }
            else
            {
                // Repeat run: for example, flag 0xFE (254) repeats the next unit 3 times and
                // advances by 1 + step, while 0x80 repeats it 129 times.
                for (int j = 0; j < 257 - (int)b; j++)
                {
                    array[written++] = te[position + 1];
                    if (step == 2)
                    {
                        array[written++] = te[position + 2];
                    }
                }
                position += 1 + step;
            }
            if (written + 300 > capacity)
            {
                capacity += 1024;
                array = Resize(array, capacity);
            }
            // For example, a 3-byte input holding flag 1 and two literals reaches position 3,
            // which is at least te.Length - 1, so decoding stops.
            if (position >= te.Length - 1)
            {
                break;
            }
        }
        // Trims the buffer to the bytes actually written.
        if (capacity != written)
        {
            array = Resize(array, written);
        }

        var destArray = array;
        // For pe of 3 or more, the output is treated as planes of total / pe bytes and interleaved
        // into 4-byte pixels: a zero byte, then one byte each from the first three planes. For
        // example, pe 3 and bytes a0 to a5 give 0 a0 a2 a4 0 a1 a3 a5.
        if (pe >= 3)
        {
            int total = written;
            capacity = total * 4 / pe;
            written = 0;
            destArray = new byte[capacity];
            for (int k = 0; k < total / pe; k++)
            {
                destArray[written + k * 4] = 0;
                destArray[written + k * 4 + 1] = array[k];
                destArray[written + k * 4 + 2] = array[k + total / pe];
                destArray[written + k * 4 + 3] = array[k + 2 * total / pe];
            }
        }
        return destArray;
    }

    /// <summary>
    /// Returns a new array of size bytes holding the first min(size, length) bytes of the input;
    /// any extra space is zero-filled.
    /// </summary>
    private static byte[] Resize(byte[] bytes, int size)
    {
        byte[] array = new byte[size];
        Array.Copy(bytes, 0, array, 0, Math.Min(size, bytes.Length));
        return array;
    }
    #endregion
    #endregion
}
