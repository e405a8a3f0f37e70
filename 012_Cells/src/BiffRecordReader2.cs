/*
 * Reads a binary workbook stream in two passes over one reader: the global records first, then the
 * sheet records after rewinding to offset 0. The overridden hooks decode single records into
 * workbook objects: number-format text with its next free index, fonts, cell formats with their
 * fill and border bits, and window positions. Each hook works on the recordData and recordLength
 * filled by ReadRecordData. The shared stringOptions array is set just before each ReadString
 * call. IO and invalid-data failures become a warning and a partial result instead of an
 * exception.
 */
using System.IO;
using System;

internal class BiffRecordReader2 : RecordReaderBase
{
    internal BiffRecordReader2(Workbook workbook, ControlProperties properties, int options) : base(workbook, properties, options)
    {
        BiffVersion = 0;
    }

    /// <summary>
    /// Reads one number-format record and pairs its text with the next free index, which is the
    /// current count of number formats. For example, with 30 formats already stored, the new text
    /// gets index 30.
    /// </summary>
    internal override CellResult BuildResult(EofTrackingReader reader)
    {
        this.ReadRecordData(reader, 3);
        CellResult result = new CellResult();
        ushort formatIndex = (ushort)Worksheets.GetNumberFormats().Count;
        // Option 0 is used only when the first data byte plus one equals the record length, as in
        // a 6-byte record starting with 5. Any other first byte selects option 2.
        if (recordData[0] + 1 != recordLength)
        {
            stringOptions[0] = 2;
        }
        else
        {
            stringOptions[0] = 0;
        }
        string formatText = ReadString(GetRecordBytes(), stringOptions);
        result.Add(formatText, formatIndex);
        return result;
    }

    /// <summary>
    /// A stream that cannot seek is first copied into a MemoryStream, because the second pass needs
    /// Seek to rewind to the start.
    /// </summary>
    internal override void ReadStream(Stream stream)
    {
        if (!stream.CanSeek)
        {
            MemoryStream memoryStream = new MemoryStream();
            StreamHelper.CopyStreamTo(stream, memoryStream);
            stream = memoryStream;
        }
        EofTrackingReader reader = new EofTrackingReader(stream);
        bool hasError = false;
        // The sheet list is cleared in every case. Default cell formats are set up only when not
        // appending.
        Worksheets.Clear();
        if (!IsAppending)
        {
            ((DefinedNameCollection2)Worksheets.GetCellFormats()).InitializeDefaults();
        }
        try
        {
            ReadGlobals(reader);
            // lastFormatIndex is taken between the passes, so it marks the last cell format left
            // in the collection by the global pass.
            lastFormatIndex = Worksheets.GetCellFormats().EntryCount() - 1;
            stream.Seek(0L, SeekOrigin.Begin);
            // When the global pass found no sheet, a default one is added so the sheet pass has a
            // target for its data.
            if (Worksheets.Count == 0)
            {
                Worksheets.AddDefault();
            }
            ReadSheets(reader);
        }
        catch (FormulaException ex)
        {
            // IO and invalid-data errors are reported through the workbook's warning callback, and
            // reading ends with what was already loaded. Every other kind is rethrown, and
            // FinishReading is then not reached.
            if (ex.GetKind() == ErrorKind.IO || ex.GetKind() == ErrorKind.InvalidData)
            {
                ErrorRecord warning = new ErrorRecord(ErrorKind2.Write, StringPool.Lookup(-187747682));
                Worksheets.GetWorkbook().GetSettings().GetWarningCallback().Warn(warning);
                hasError = true;
            }
            else
            {
                throw ex;
            }
        }
        this.FinishReading(hasError);
    }

    /// <summary>
    /// Decodes a font record: bytes 0-1 hold the height, byte 2 the style bits and bytes 4-5 the
    /// colour index, and the name is read with option 6.
    /// </summary>
    internal override void ReadHeader(FontSpec font, byte[] data)
    {
        ushort height = BitConverter.ToUInt16(data, 0);
        // A height of 0 keeps whatever height the font already had.
        if (height > 0)
        {
            font.Height = (uint)height;
        }
        font.SetFlag(BorderFlags3.Font);
        // Bit 0 of byte 2 chooses weight 700 or 400, bit 1 sets italic and bit 3 sets strikeout.
        // Bit 2 is not read here.
        int flag = (int)(data[2] & 1);
        if (flag == 1)
        {
            font.Weight = 700;
        }
        else
        {
            font.Weight = 400;
        }
        flag = (int)(data[2] & 2);
        font.SetItalic(flag != 0);
        flag = (int)(data[2] & 8);
        font.SetStrikeout(flag != 0);
        int colorIndex = (int)BitConverter.ToUInt16(data, 4);
        CellColor color = font.GetColor();
        // Colour indexes 0 to 63 are kept as indexed colours, and 64 and above become automatic.
        if (colorIndex >= 64 || colorIndex < 0)
        {
            color.SetAutomatic(true);
        }
        else
        {
            color.SetColor(ColorModel.Indexed, colorIndex);
        }
        font.SetColor(color);
        this.stringOptions[0] = 6;
        font.SetName(this.ReadString(data, this.stringOptions));
        string fontName = font.Name;
        // The name is compared with three pooled names. The first two force weight 700 and return,
        // the third sets italic, and any other name keeps the style bits as read.
        if (!(fontName == StringPool.Lookup(-187905667)) && !(fontName == StringPool.Lookup(-187905705)))
        {
            if (!(fontName == StringPool.Lookup(-187905755)))
            {
                return;
            }
        }
        else
        {
            font.Weight = 700;
            return;
        }
        font.SetItalic(true);
    }

    /// <summary>
    /// One 32-bit value is read, and shifts of 0, 8, 16 and 24 select the byte for each side.
    /// </summary>
    internal void ApplyBorders(CellFormat7 format, byte[] data, int offset)
    {
        // On a little-endian platform data[offset] is the top side, followed by left, bottom and
        // right. A first byte of 0x11 gives the top line style 1 and colour index 2.
        int value = BitConverter.ToInt32(data, offset);
        this.ApplyBorder(format, BorderSide.TopBorder, value, 0);
        this.ApplyBorder(format, BorderSide.LeftBorder, value, 8);
        this.ApplyBorder(format, BorderSide.BottomBorder, value, 16);
        this.ApplyBorder(format, BorderSide.RightBorder, value, 24);
    }

    /// <summary>
    /// The record is skipped without decoding any of its fields.
    /// </summary>
    internal override void Serialize(EofTrackingReader reader)
    {
        this.SkipRecord(reader);
    }

    /// <summary>
    /// A zero byte leaves the side untouched. Otherwise the low 3 bits are the line style and the
    /// upper 5 bits the colour index: byte 0x11 (17) gives style 1 and colour (16 &gt;&gt; 3) = 2.
    /// </summary>
    internal void ApplyBorder(CellFormat7 format, BorderSide side, int value, int shift)
    {
        int bits = (value >> shift) & 255;
        if (bits == 0)
        {
            return;
        }
        int lineStyle = bits & 7;
        int colorIndex = (bits & 248) >> 3;
        this.ApplyBorderLine(format, lineStyle, side);
        if (colorIndex < 0 || colorIndex >= 64)
        {
            format.GetBorders()[side].Color.SetColor(ColorModel.Automatic, colorIndex);
            return;
        }
        format.GetBorders()[side].Color.SetColor(ColorModel.Indexed, colorIndex);
    }

    /// <summary>
    /// Splits a 16-bit value into a 6-bit fill pattern (bits 0-5), a 5-bit pattern colour (bits
    /// 6-10) and a 5-bit background colour (bits 11-15). For example, 0x0841 gives pattern 1 with
    /// both colours set to 1. The masks also drop the sign extension of the signed read.
    /// </summary>
    internal void ApplyAlignment(CellFormat7 format, byte[] data, int offset)
    {
        int pattern = (int)BitConverter.ToInt16(data, offset) & 63;
        int foregroundIndex = ((int)BitConverter.ToInt16(data, offset) & 1984) >> 6;
        int backgroundIndex = ((int)BitConverter.ToInt16(data, offset) & 63488) >> 11;
        format.Pattern = (BorderStyle4)pattern;
        // A None pattern makes both colours automatic and sets no flags, so the colour bits are
        // ignored.
        if (format.Pattern == BorderStyle4.None)
        {
            format.PatternColor.SetAutomatic(true);
            format.BackgroundColor.SetAutomatic(true);
            return;
        }
        // Each colour sets its own flag only when it is stored as an indexed colour.
        format.SetFlag(BorderFlags3.Pattern);
        int colorIndex = foregroundIndex;
        if (colorIndex < 0 || colorIndex >= 64)
        {
            format.PatternColor.SetAutomatic(true);
        }
        else
        {
            format.PatternColor.SetColor(ColorModel.Indexed, colorIndex);
            format.SetFlag(BorderFlags3.PatternColor);
        }
        colorIndex = backgroundIndex;
        if (colorIndex < 0 || colorIndex >= 64)
        {
            format.BackgroundColor.SetAutomatic(true);
            return;
        }
        format.BackgroundColor.SetColor(ColorModel.Indexed, colorIndex);
        format.SetFlag(BorderFlags3.BackgroundColor);
    }

    /// <summary>
    /// Decodes the fixed cell-format fields and returns the font index given back by ApplyFont.
    /// Byte 0 is the font and byte 1 the number format. Byte 2 holds protection and parent bits,
    /// byte 3 more parent bits and byte 4 alignment. Byte 5 holds cell options, bytes 6-7 the fill
    /// and bytes 8-11 the borders.
    /// </summary>
    internal override int ReadFormatFlags(CellFormat7 format, byte[] data)
    {
        int fontIndex = (int)data[0];
        fontIndex = this.ApplyFont(format, fontIndex);
        ushort numberFormat = (ushort)data[1];
        this.ApplyNumberFormat(format, (int)numberFormat);
        format.SetLocked((data[2] & 1) != 0);
        format.SetHidden((data[2] & 2) != 0);
        // The quote prefix is only ever switched on here, never cleared.
        if ((data[2] & 8) != 0)
        {
            format.SetQuotePrefix(true);
        }
        // A set bit 2 means a style format, and a clear bit means a cell format.
        format.SetIsCellFormat((data[2] & 4) == 0);
        int bits = 0;
        // Style formats get parent 4095. Cell formats combine the high nibble of byte 2 with byte
        // 3 shifted left by 4, so bytes 0x20 and 0x01 give 2 + 16 = 18. The all-ones case, nibble
        // 15 with byte 3 of 255, would give 4095 and is mapped to parent 0 instead.
        if (!format.IsCellFormat())
        {
            format.ParentIndex = 4095;
        }
        else if (data[3] == 255)
        {
            bits = (int)(data[2] & 240);
            if (bits == 240)
            {
                format.ParentIndex = 0;
            }
            else
            {
                format.ParentIndex = (int)((data[2] & 240) >> 4) + ((int)data[3] << 4);
            }
        }
        else
        {
            format.ParentIndex = (int)((data[2] & 240) >> 4) + ((int)data[3] << 4);
        }
        bits = (int)(data[4] & 7);
        // hasAlignment and AlignmentBits are rebuilt for each record. Horizontal alignment goes in
        // the low 3 bits, and vertical alignment moves from bits 4-5 of byte 4 to bits 3-4.
        // hasAlignment becomes true when wrapping is on or either alignment differs from General
        // or Bottom.
        this.hasAlignment = false;
        format.AlignmentBits = 0;
        format.AlignmentBits |= (byte)bits;
        if (format.GetHorizontalAlignment() != Alignment8.General)
        {
            format.SetFlag(BorderFlags3.HorizontalAlignment);
            this.hasAlignment = true;
        }
        bits = (int)(data[4] & 8);
        if (bits == 0)
        {
            format.SetWrapText(false);
        }
        else
        {
            format.SetWrapText(true);
            this.hasAlignment = true;
        }
        bits = (int)((data[4] & 48) >> 4);
        format.AlignmentBits |= (byte)(bits << 3);
        if (format.GetVerticalAlignment() != Alignment8.Bottom)
        {
            format.SetFlag(BorderFlags3.VerticalAlignment);
            this.hasAlignment = true;
        }
        // Bits 6-7 of byte 4 with values 1 to 3 give rotation 255, 90 or -90. A value of 0 leaves
        // the rotation as it was.
        switch ((data[4] & 192) >> 6)
        {
            case 1:
                format.SetRotation(byte.MaxValue);
                break;
            case 2:
                format.SetRotation(90);
                break;
            case 3:
                format.SetRotation(-90);
                break;
        }
        // The fill at offset 6, the borders at offset 8 and the cell options from byte 5 are
        // applied after the alignment.
        this.ApplyAlignment(format, data, 6);
        this.ApplyBorders(format, data, 8);
        this.ApplyCellOptions(format, data, 5);
        return fontIndex;
    }

    /// <summary>
    /// Window records are decoded only when recordFlags has HasWindowInfo, and are skipped
    /// otherwise. The first one fills the existing Windows[0], and each later one adds a new
    /// window; windowRead tells the two cases apart.
    /// </summary>
    internal override void WriteExtendedRecord(EofTrackingReader reader)
    {
        if ((this.recordFlags & RecordFlags.HasWindowInfo) == 0)
        {
            this.SkipRecord(reader);
            return;
        }
        ExtendedRecord2 window;
        if (this.windowRead)
        {
            window = new ExtendedRecord2();
            this.Worksheets.GetWorkbook().GetSettings().Windows.Add(window);
        }
        else
        {
            window = this.Worksheets.GetWorkbook().GetSettings().Windows[0];
            this.windowRead = true;
        }
        // Bytes 0-7 hold left, top, width and height as 16-bit values. Bit 0 of byte 8 hides the
        // window, and a clear bit leaves Visibility unchanged.
        this.ReadRecordData(reader, 9);
        window.Left = BitConverter.ToUInt16(this.recordData, 0);
        window.Top = BitConverter.ToUInt16(this.recordData, 2);
        window.Width = BitConverter.ToUInt16(this.recordData, 4);
        window.Height = BitConverter.ToUInt16(this.recordData, 6);
        if ((this.recordData[8] & 1) != 0)
        {
            window.Visibility = FillStyle2.Hidden;
        }
    }

    /// <summary>
    /// Copies three bytes of headerBytes from writePosition, writes the value 2, then moves
    /// writePosition forward by 11 for the next call.
    /// </summary>
    internal override void WriteTrailer(ByteBuffer5 output, ByteBuffer5 source)
    {
        output.Write(this.headerBytes, this.writePosition, 3);
        output.Write(2);
        this.writePosition += 11;
    }
}
