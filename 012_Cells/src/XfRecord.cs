/*
 * Fills a fixed 32-byte record payload from the state of a cell, editor, panel or style. The
 * constructor writes a starting byte pattern, and ResetDefaults overwrites part of it. The Set,
 * Build and Apply methods then write alignment codes into bytes 0–1, a rotation byte at 30, four
 * int32 values into bytes 8–23, a color into bytes 4–7, a ushort into bytes 26–27 and flag bits
 * into bytes 24, 25, 28 and 29. SetFlagsFromCell calls SetCellFormat, which calls GetStyleInfo,
 * which calls CopyColor and SetFileFormatFlags, so the caller's bit edits land on top of bytes its
 * callees have reset. Several methods return five ints read back from the payload.
 */
using System;

internal sealed class XfRecord : PayloadRecord
{
  internal XfRecord()
  {
    // Kind and size are set before allocation because the array length is read back from GetSize,
    // giving exactly the 32 bytes that every fixed index up to 30 relies on.
    SetKind((short) 4133);
    SetSize((short) 32);
    this.payload = new byte[(int) this.GetSize()];
    this.payload[0] = (byte) 2;
    this.payload[1] = (byte) 2;
    this.payload[2] = (byte) 1;
    this.payload[8] = (byte) 214;
    this.payload[9] = byte.MaxValue;
    this.payload[10] = byte.MaxValue;
    this.payload[11] = byte.MaxValue;
    this.payload[12] = (byte) 186;
    this.payload[13] = byte.MaxValue;
    this.payload[14] = byte.MaxValue;
    this.payload[15] = byte.MaxValue;
    this.payload[24] = (byte) 177;
    this.payload[26] = (byte) 77;
    this.payload[28] = (byte) 80;
    this.payload[29] = (byte) 26;
  }

  /// <summary>
  /// Overwrites only bytes 8–17, 20–21, 24–25 and 28–29; bytes 0–7, 18–19, 22–23, 26–27 and 30–31
  /// keep whatever they held.
  /// </summary>
  internal void ResetDefaults()
  {
    this.payload[8] = (byte) 22;
    this.payload[9] = (byte) 6;
    this.payload[10] = (byte) 0;
    this.payload[11] = (byte) 0;
    this.payload[12] = (byte) 175;
    this.payload[13] = (byte) 1;
    this.payload[14] = (byte) 0;
    this.payload[15] = (byte) 0;
    this.payload[16] = (byte) 70;
    this.payload[17] = (byte) 3;
    this.payload[20] = (byte) 216;
    this.payload[21] = (byte) 1;
    this.payload[24] = (byte) 145;
    this.payload[25] = (byte) 64;
    this.payload[28] = (byte) 48;
    this.payload[29] = (byte) 178;
  }

  /// <summary>
  /// Fills the payload from the cell through SetFlagsFromCell, then reads back five values: a
  /// format code, the rotation byte, the horizontal and vertical alignment codes, and the high
  /// nibble of byte 29.
  /// </summary>
  internal int[] GetLayoutInfo(BoxEntity cell)
  {
    this.SetFlagsFromCell(cell);
    int[] numArray = new int[5];
    // 525 when byte 2 still equals 1, as the constructor leaves it, and 269 otherwise, for example
    // after SetFileFormatFlags has set it to 2.
    numArray[0] = !this.payload[2].Equals((byte) 1) ? 269 : 525;
    numArray[1] = (int) this.payload[30];
    numArray[2] = (int) this.payload[0];
    numArray[3] = (int) this.payload[1];
    // High nibble of byte 29: a value of 0x50 gives 5.
    numArray[4] = ((int) this.payload[29] & 240) >> 4;
    return numArray;
  }

  /// <summary>
  /// Sets the flag bits in bytes 24 and 25 and the low nibble of byte 28 from the cell. Alignment,
  /// text, style, range, rotation and fill are written first through SetCellFormat. The bit edits
  /// after that call depend on which type cell.qdi() returns.
  /// </summary>
  internal void SetFlagsFromCell(BoxEntity cell)
  {
    this.payload[28] |= (byte) 128 /*0x80*/;
    this.payload[29] |= (byte) 58;
    this.SetCellFormat(cell);
    object obj = cell.qdi();
    // A ChartObject overwrites byte 25 with 0x40, takes its label position from the cell itself,
    // and skips every other flag below.
    if (obj is ChartObject)
    {
      this.payload[25] = (byte) 64 /*0x40*/;
      this.ApplyLabelPosition(cell);
      return;
    }
    if (obj is ElementSpec)
      this.payload[24] |= (byte) 16 /*0x10*/;
    // Keeps only the low three bits of byte 25 so that the flags below start from a known state;
    // 0x5F becomes 0x07.
    this.payload[25] &= (byte) 7;
    if (cell.qco())
      this.payload[25] |= (byte) 16 /*0x10*/;
    if (cell.qcm())
      this.payload[24] |= (byte) 4;
    // The result of CheckHelper.tfm on cell.kft().bwqk() decides whether qcr or qcq sets bit 0x40.
    if (CheckHelper.tfm(cell.kft().bwqk()))
    {
      if (cell.qcr())
        this.payload[25] |= (byte) 64 /*0x40*/;
    }
    else if (cell.qcq())
      this.payload[25] |= (byte) 64 /*0x40*/;
    if (cell.qcp())
      this.payload[25] |= (byte) 32 /*0x20*/;
    if (cell.qco() && cell.qcq())
      this.payload[25] |= (byte) 8;
    // When qdl is true, masks remove flags set above; which mask applies depends on qco first,
    // then qcp, then qcm.
    if (cell.qdl())
    {
      if (cell.qco())
      {
        // 19 (0x13) keeps only bits 0x10, 0x02 and 0x01 of byte 25, and 251 clears the 0x04 bit
        // that qcm may have set in byte 24.
        this.payload[25] &= (byte) 19;
        this.payload[24] &= (byte) 251;
      }
      else if (cell.qcp())
      {
        if (cell.qcm())
          this.payload[25] &= (byte) 15;
        else
          this.payload[25] &= cell.qcq() ? (byte) 79 : (byte) 47;
      }
      else if (cell.qcm())
        this.payload[25] &= (byte) 15;
    }
    if (cell.qcs())
      this.payload[24] |= (byte) 2;
    // Only an ArrayFormula supplies a linked cell, read through aopc().avtt.
    BoxEntity linked = (BoxEntity) null;
    if (obj is ArrayFormula)
      linked = ((ArrayFormula) obj).aopc().avtt;
    // The label position comes from the cell when its qce is false; otherwise it comes from the
    // linked cell, only if that cell exists and its own qce is false, and is skipped in every
    // other case.
    if (!cell.qce)
    {
      this.ApplyLabelPosition(cell);
    }
    else
    {
      if (linked == null || linked.qce)
        return;
      this.ApplyLabelPosition(linked);
    }
  }

  /// <summary>
  /// ORs a code from 1 to 10 into the low nibble of byte 28, chosen by qdq; any other value leaves
  /// the byte unchanged. Because this is an OR, existing low bits mix in: 0x30 with Center gives
  /// 0x33.
  /// </summary>
  private void ApplyLabelPosition(BoxEntity cell)
  {
    switch (cell.qdq())
    {
      case BorderType2.InsideBase:
        this.payload[28] |= (byte) 4;
        break;
      case BorderType2.InsideEnd:
        this.payload[28] |= (byte) 2;
        break;
      case BorderType2.OutsideEnd:
        this.payload[28] |= (byte) 1;
        break;
      case BorderType2.Center:
        this.payload[28] |= (byte) 3;
        break;
      case BorderType2.Above:
        this.payload[28] |= (byte) 5;
        break;
      case BorderType2.Below:
        this.payload[28] |= (byte) 6;
        break;
      case BorderType2.Left:
        this.payload[28] |= (byte) 7;
        break;
      case BorderType2.Right:
        this.payload[28] |= (byte) 8;
        break;
      case BorderType2.BestFit:
        this.payload[28] |= (byte) 9;
        break;
      case BorderType2.Moved:
        this.payload[28] |= (byte) 10;
        break;
    }
  }

  /// <summary>
  /// Returns without writing when the font is null, when ColorHelper.alkd accepts its color, or
  /// when tig gives a negative index.
  /// </summary>
  internal void CopyColor(FontSpec font)
  {
    if (font == null || ColorHelper.alkd(font.tjj()))
      return;
    bool internalColor;
    int num = font.tig(false, out internalColor);
    if (num < 0)
      return;
    int index1;
    int index2;
    // Indexes 32767 and 32759 leave bytes 4–7, 26–27 and bit 0 of byte 24 as they were.
    if (num != (int) short.MaxValue && num != 32759)
    {
      this.payload[24] &= (byte) 254;
      index1 = 4;
      index2 = 0;
      // Packs the color as B<<16 + G<<8 + R; with R=0x10, G=0x20 and B=0x30 that is 0x302010,
      // written through BitConverter as four bytes at offset 4.
      Array.Copy((Array) BitConverter.GetBytes((font.tjj().B << 16 /*0x10*/) + (font.tjj().G << 8) + font.tjj().R), index2, (Array) this.payload, index1, 4);
      int index3 = 26;
      int index4 = 0;
      // The index is cast to ushort and takes bytes 26–27; only its low 16 bits survive.
      Array.Copy((Array) BitConverter.GetBytes((ushort) num), index4, (Array) this.payload, index3, 2);
    }
  }

  /// <summary>
  /// Writes alignment, empty-text flags, style data, the cell's range, rotation and fill into the
  /// payload.
  /// </summary>
  internal void SetCellFormat(BoxEntity cell)
  {
    // Byte 24 restarts at 145 (0x91) so bits from earlier calls do not carry over; clearing 0x10
    // later gives 129.
    this.payload[24] = (byte) 145;
    // Codes are 1 Left, 2 Center, 3 Right, 4 Justify and 7 Distributed; any other value keeps the
    // previous byte.
    switch (cell.GetHorizontalAlign())
    {
      case Alignment8.Left:
        this.payload[0] = (byte) 1;
        break;
      case Alignment8.Right:
        this.payload[0] = (byte) 3;
        break;
      case Alignment8.Center:
        this.payload[0] = (byte) 2;
        break;
      case Alignment8.Justify:
        this.payload[0] = (byte) 4;
        break;
      case Alignment8.Distributed:
        this.payload[0] = (byte) 7;
        break;
    }
    switch (cell.GetVerticalAlign())
    {
      case Alignment8.Top:
        this.payload[1] = (byte) 1;
        break;
      case Alignment8.Bottom:
        this.payload[1] = (byte) 3;
        break;
      case Alignment8.Center:
        this.payload[1] = (byte) 2;
        break;
      case Alignment8.Justify:
        this.payload[1] = (byte) 4;
        break;
      case Alignment8.Distributed:
        this.payload[1] = (byte) 7;
        break;
    }
    // For empty text, a null cell sets 0x40 and a default one sets 0x10; non-empty text clears
    // 0x10.
    if (cell.GetRawText() == null || cell.GetRawText() == string.Empty)
    {
      if (cell.IsNull())
        this.payload[24] |= (byte) 64 /*0x40*/;
      else if (cell.IsDefault())
        this.payload[24] |= (byte) 16 /*0x10*/;
    }
    else
      this.payload[24] &= (byte) 239;
    // GetStyleInfo may clear bits 0x80 and 0x01 of byte 24 and set byte 2, so it must run after
    // byte 24 has been reset.
    this.GetStyleInfo((CellStyle2) cell);
    CellBorders borders = cell.khh();
    // Without borders, bytes 8–23 keep their earlier content.
    if (borders != null)
    {
      int index1 = 8;
      int index2 = 0;
      Array.Copy((Array) BitConverter.GetBytes(borders.StartRow), index2, (Array) this.payload, index1, 4);
      int index3 = 12;
      int index4 = 0;
      Array.Copy((Array) BitConverter.GetBytes(borders.StartColumn), index4, (Array) this.payload, index3, 4);
      int index5 = 16 /*0x10*/;
      int index6 = 0;
      Array.Copy((Array) BitConverter.GetBytes(borders.EndRow), index6, (Array) this.payload, index5, 4);
      int index7 = 20;
      int index8 = 0;
      Array.Copy((Array) BitConverter.GetBytes(borders.EndColumn), index8, (Array) this.payload, index7, 4);
    }
    // Vertical text stores 255 and a non-negative rotation is stored as is. A negative rotation r
    // is stored as 90 − r, so −30 becomes 120, and the byte cast wraps anything above 255.
    if (cell.IsVerticalText())
      this.payload[30] = byte.MaxValue;
    else if (cell.GetRotation() >= 0)
      this.payload[30] = (byte) cell.GetRotation();
    else
      this.payload[30] = (byte) (90 - cell.GetRotation());
    // Bytes 28 and 29 are cleared so that only the fill bits, and later label and flag bits,
    // remain.
    this.payload[28] = (byte) 0;
    this.payload[29] = (byte) 0;
    switch (cell.GetFill())
    {
      case TextDirection2.LeftToRight:
        this.payload[29] |= (byte) 64 /*0x40*/;
        break;
      case TextDirection2.RightToLeft:
        this.payload[29] |= (byte) 128 /*0x80*/;
        break;
    }
  }

  /// <summary>
  /// Same encoding as SetCellFormat, but for an editor. Missing borders are replaced by the
  /// editor's own four range values, and it returns the GetLayoutInfo-style array.
  /// </summary>
  internal int[] BuildFromCell(TextEditor editor)
  {
    this.payload[24] = (byte) 145;
    CellBorders borders = editor.khh();
    if (borders == null)
    {
      // bwou(false, false) on editor.kft() is called before MinimumValue, MaximumValue, khc and
      // kha are read into the four slots that borders would fill.
      editor.kft().bwou(false, false);
      int index1 = 8;
      int index2 = 0;
      Array.Copy((Array) BitConverter.GetBytes(editor.MinimumValue()), index2, (Array) this.payload, index1, 4);
      int index3 = 12;
      int index4 = 0;
      Array.Copy((Array) BitConverter.GetBytes(editor.MaximumValue()), index4, (Array) this.payload, index3, 4);
      int index5 = 16 /*0x10*/;
      int index6 = 0;
      Array.Copy((Array) BitConverter.GetBytes(editor.khc()), index6, (Array) this.payload, index5, 4);
      int index7 = 20;
      int index8 = 0;
      Array.Copy((Array) BitConverter.GetBytes(editor.kha()), index8, (Array) this.payload, index7, 4);
    }
    else
    {
      int index9 = 8;
      int index10 = 0;
      Array.Copy((Array) BitConverter.GetBytes(borders.StartRow), index10, (Array) this.payload, index9, 4);
      int index11 = 12;
      int index12 = 0;
      Array.Copy((Array) BitConverter.GetBytes(borders.StartColumn), index12, (Array) this.payload, index11, 4);
      int index13 = 16 /*0x10*/;
      int index14 = 0;
      Array.Copy((Array) BitConverter.GetBytes(borders.EndRow), index14, (Array) this.payload, index13, 4);
      int index15 = 20;
      int index16 = 0;
      Array.Copy((Array) BitConverter.GetBytes(borders.EndColumn), index16, (Array) this.payload, index15, 4);
    }
    switch (editor.GetHorizontalAlign())
    {
      case Alignment8.Left:
        this.payload[0] = (byte) 1;
        break;
      case Alignment8.Right:
        this.payload[0] = (byte) 3;
        break;
      case Alignment8.Center:
        this.payload[0] = (byte) 2;
        break;
      case Alignment8.Justify:
        this.payload[0] = (byte) 4;
        break;
      case Alignment8.Distributed:
        this.payload[0] = (byte) 7;
        break;
    }
    switch (editor.GetVerticalAlign())
    {
      case Alignment8.Top:
        this.payload[1] = (byte) 1;
        break;
      case Alignment8.Center:
        this.payload[1] = (byte) 2;
        break;
      case Alignment8.Bottom:
        this.payload[1] = (byte) 3;
        break;
      case Alignment8.Justify:
        this.payload[1] = (byte) 4;
        break;
      case Alignment8.Distributed:
        this.payload[1] = (byte) 7;
        break;
    }
    // Runs before the text flags, which only touch bits 0x40 and 0x10 of byte 24.
    this.GetStyleInfo((CellStyle2) editor);
    // Unlike SetCellFormat, empty text that is neither null nor default also clears 0x10.
    if (string.IsNullOrEmpty(editor.text))
    {
      if (editor.IsNull())
        this.payload[24] |= (byte) 64 /*0x40*/;
      else if (editor.IsDefault())
        this.payload[24] |= (byte) 16 /*0x10*/;
      else
        this.payload[24] &= (byte) 239;
    }
    else
      this.payload[24] &= (byte) 239;
    if (editor.IsVerticalText())
      this.payload[30] = byte.MaxValue;
    else if (editor.GetRotation() >= 0)
      this.payload[30] = (byte) editor.GetRotation();
    else
      this.payload[30] = (byte) (90 - editor.GetRotation());
    // Starts at 48 (0x30) and becomes 58 (0x3A) unless both kgo and kgs return true.
    this.payload[28] = (byte) 48;
    if (!editor.kgo() || !editor.kgs())
      this.payload[28] |= (byte) 10;
    // Starts at 0x10; with LeftToRight it becomes 0x50, so the last returned element is 5.
    this.payload[29] = (byte) 16 /*0x10*/;
    switch (editor.GetFill())
    {
      case TextDirection2.LeftToRight:
        this.payload[29] |= (byte) 64 /*0x40*/;
        break;
      case TextDirection2.RightToLeft:
        this.payload[29] |= (byte) 128 /*0x80*/;
        break;
    }
    return new int[5]
    {
      this.payload[2].Equals((byte) 1) ? 525 : 269,
      (int) this.payload[30],
      (int) this.payload[0],
      (int) this.payload[1],
      ((int) this.payload[29] & 240) >> 4
    };
  }

  /// <summary>
  /// Encodes a panel like BuildFromCell but writes no range bytes and returns nothing; the text
  /// flags depend on source.akep().
  /// </summary>
  internal void ApplyColumnFormat(DocumentSource source, EditorPanel panel)
  {
    this.payload[24] = (byte) 145;
    switch (panel.GetHorizontalAlign())
    {
      case Alignment8.Left:
        this.payload[0] = (byte) 1;
        break;
      case Alignment8.Right:
        this.payload[0] = (byte) 3;
        break;
      case Alignment8.Center:
        this.payload[0] = (byte) 2;
        break;
      case Alignment8.Justify:
        this.payload[0] = (byte) 4;
        break;
      case Alignment8.Distributed:
        this.payload[0] = (byte) 7;
        break;
    }
    switch (panel.GetVerticalAlign())
    {
      case Alignment8.Top:
        this.payload[1] = (byte) 1;
        break;
      case Alignment8.Bottom:
        this.payload[1] = (byte) 3;
        break;
      case Alignment8.Center:
        this.payload[1] = (byte) 2;
        break;
      case Alignment8.Justify:
        this.payload[1] = (byte) 4;
        break;
      case Alignment8.Distributed:
        this.payload[1] = (byte) 7;
        break;
    }
    // When akep is true, non-empty panel text clears 0x10 and empty text leaves byte 24 alone;
    // when it is false, 0x40 is set whatever the text is.
    if (source.akep())
    {
      if (!string.IsNullOrEmpty(panel.ResolveText()))
        this.payload[24] &= (byte) 239;
    }
    else
      this.payload[24] |= (byte) 64 /*0x40*/;
    this.GetStyleInfo((CellStyle2) panel);
    if (panel.IsVerticalText())
      this.payload[30] = byte.MaxValue;
    else if (panel.GetRotation() >= 0)
      this.payload[30] = (byte) panel.GetRotation();
    else
      this.payload[30] = (byte) (90 - panel.GetRotation());
    this.payload[28] = (byte) 48;
    if (!panel.kgo() || !panel.kgs())
      this.payload[28] |= (byte) 10;
    this.payload[29] = (byte) 16 /*0x10*/;
    switch (panel.GetFill())
    {
      case TextDirection2.LeftToRight:
        this.payload[29] |= (byte) 64 /*0x40*/;
        break;
      case TextDirection2.RightToLeft:
        this.payload[29] |= (byte) 128 /*0x80*/;
        break;
    }
  }

  /// <summary>
  /// Copies the font color and applies the file-format flags, then returns five values like
  /// GetLayoutInfo.
  /// </summary>
  internal int[] GetStyleInfo(CellStyle2 style)
  {
    this.CopyColor(style.kgg());
    this.SetFileFormatFlags(style.kgm());
    int[] numArray = new int[5];
    numArray[0] = !this.payload[2].Equals((byte) 1) ? 269 : 525;
    numArray[1] = (int) this.payload[30];
    numArray[2] = (int) this.payload[0];
    numArray[3] = (int) this.payload[1];
    // The mask here is 0xC0, so a byte 29 of 0x50 gives 4, where GetLayoutInfo gives 5.
    numArray[4] = ((int) this.payload[29] & 192 /*0xC0*/) >> 4;
    return numArray;
  }

  /// <summary>
  /// Writes the range bytes first, from the borders or from the style's own four values, then
  /// applies GetStyleInfo.
  /// </summary>
  internal int[] GetStyleInfoWithBorders(CellStyle2 style)
  {
    CellBorders borders = style.khh();
    if (borders == null)
    {
      style.kft().bwou(false, false);
      int index1 = 8;
      int index2 = 0;
      Array.Copy((Array) BitConverter.GetBytes(style.MinimumValue()), index2, (Array) this.payload, index1, 4);
      int index3 = 12;
      int index4 = 0;
      Array.Copy((Array) BitConverter.GetBytes(style.MaximumValue()), index4, (Array) this.payload, index3, 4);
      int index5 = 16 /*0x10*/;
      int index6 = 0;
      Array.Copy((Array) BitConverter.GetBytes(style.khc()), index6, (Array) this.payload, index5, 4);
      int index7 = 20;
      int index8 = 0;
      Array.Copy((Array) BitConverter.GetBytes(style.kha()), index8, (Array) this.payload, index7, 4);
    }
    else
    {
      int index9 = 8;
      int index10 = 0;
      Array.Copy((Array) BitConverter.GetBytes(borders.StartRow), index10, (Array) this.payload, index9, 4);
      int index11 = 12;
      int index12 = 0;
      Array.Copy((Array) BitConverter.GetBytes(borders.StartColumn), index12, (Array) this.payload, index11, 4);
      int index13 = 16 /*0x10*/;
      int index14 = 0;
      Array.Copy((Array) BitConverter.GetBytes(borders.EndRow), index14, (Array) this.payload, index13, 4);
      int index15 = 20;
      int index16 = 0;
      Array.Copy((Array) BitConverter.GetBytes(borders.EndColumn), index16, (Array) this.payload, index15, 4);
    }
    // GetStyleInfo's own array is discarded, and the same five values are rebuilt after it.
    this.GetStyleInfo(style);
    int[] numArray = new int[5];
    numArray[0] = !this.payload[2].Equals((byte) 1) ? 269 : 525;
    numArray[1] = (int) this.payload[30];
    numArray[2] = (int) this.payload[0];
    numArray[3] = (int) this.payload[1];
    numArray[4] = ((int) this.payload[29] & 192 /*0xC0*/) >> 4;
    return numArray;
  }

  /// <summary>
  /// Transparent clears bit 0x80 of byte 24 and sets byte 2 to 2, which turns later format codes
  /// into 269. Opaque only clears that bit, and any other mode changes nothing.
  /// </summary>
  internal void SetFileFormatFlags(FileFormat2 mode)
  {
    if (mode == FileFormat2.Transparent)
    {
      this.payload[24] &= (byte) 127;
      this.payload[2] = (byte) 2;
    }
    else if (mode == FileFormat2.Opaque)
      this.payload[24] &= (byte) 127;
  }
}
