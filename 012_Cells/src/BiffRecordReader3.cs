/*
 * Reads one sheet's pivot view out of a BIFF record stream and fills a new SheetGraphic that is
 * appended to the sheet's pivot views. ReadSheet first reads the view record in ReadView, which
 * links the view to a workbook entry and stores the field and line counts that later records
 * depend on. It then reads record types one by one and hands each known type to its reader. It
 * stops at the first unknown type and steps the stream back so the caller can read that type
 * again. All readers share the current record type, record body and offset state held in this
 * instance, so calls must follow stream order. When the view's source entry is detached, the
 * remaining records are stored as raw byte arrays instead of being parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

#nullable disable

internal sealed class BiffRecordReader3
{
  /// <summary>
  /// Supplies the record loading, string decoding and shared Offsets array that every reader here
  /// uses; Offsets[0] is set before each string read and advanced by it.
  /// </summary>
  [Tracked]
  private BiffRecordReader reader;
  /// <summary>
  /// Two-byte scratch buffer reused by every ReadUInt16 call that reads a record type.
  /// </summary>
  private byte[] typeBuffer;
  [Tracked]
  private EofTrackingReader stream;
  /// <summary>
  /// Type of the record most recently read from the stream; ReadRecordBody passes it on and
  /// ReadRawRecords writes it back into the first stored record.
  /// </summary>
  private ushort recordType;
  /// <summary>
  /// Body of the current record, replaced by every ReadRecord or ReadRecordBody call; readers must
  /// take what they need before reading the next record.
  /// </summary>
  private byte[] data;
  private ushort dataEnd;
  /// <summary>
  /// Pivot view being built; every reader writes into it.
  /// </summary>
  private SheetGraphic view;
  [Tracked]
  private Workbook3 workbook;
  [Tracked]
  private Worksheet3 worksheet;
  /// <summary>
  /// Combined data field, created in ReadView only when there is more than one data field; axis
  /// records place it wherever they hold a negative index, and ReadDataField adds one item to it
  /// per data field.
  /// </summary>
  private ColumnInfo5 dataField;
  /// <summary>
  /// Line and field counts come from the view record in ReadView and tell ReadLineItems and
  /// ReadAxisFields how much each later record holds.
  /// </summary>
  private int firstLineCount;
  private int secondLineCount;
  private int firstAxisFieldCount;
  private int secondAxisFieldCount;
  private int pageFieldCount;
  private int dataFieldCount;
  /// <summary>
  /// Text assembly state: ReadTextHeader sets the part count and creates the builder, ReadTextKind
  /// sets the kind, and ReadTextPart appends parts until the count reaches zero. Starting at -1
  /// means no header has been read yet.
  /// </summary>
  private StringBuilder pendingText;
  private int textKind;
  private int remainingParts = -1;

  internal BiffRecordReader3() => this.typeBuffer = new byte[2];

  /// <summary>
  /// The caller must have consumed the view record's type already, because ReadView starts by
  /// loading its body.
  /// </summary>
  internal void ReadSheet(Workbook3 book, Worksheet3 sheet, BiffRecordReader recordReader, EofTrackingReader input)
  {
    this.worksheet = sheet;
    this.workbook = book;
    this.stream = input;
    this.reader = recordReader;
    this.view = new SheetGraphic(sheet.GetPivotViews());
    this.view.IsImported = true;
    sheet.GetPivotViews().Add(this.view);
    // ReadView returns false when the source entry was read as detached; the view record is then
    // kept as type 176 and everything up to the next stop type is stored unparsed.
    if (!this.ReadView())
    {
      this.recordType = (ushort) 176;
      this.ReadRawRecords();
    }
    else
    {
      // These flags tell the first and second record of types 181 and 180 apart; the first of each
      // fills one axis and any later one fills the other.
      bool flag1 = true;
      bool flag2 = true;
      while (true)
      {
        this.recordType = input.ReadUInt16(this.typeBuffer);
        switch (this.recordType)
        {
          case 177:
            this.ReadField();
            continue;
          case 180:
            this.ReadAxisFields(flag2);
            flag2 = false;
            continue;
          case 181:
            this.ReadLineItems(flag1);
            flag1 = false;
            continue;
          case 182:
            this.ReadPageFields();
            continue;
          case 197:
            this.ReadDataField();
            continue;
          case 241:
            this.ReadSection();
            continue;
          case 2050:
            this.ReadProperties();
            continue;
          case 2051:
            this.ReadTextKind();
            continue;
          case 2052:
            this.ReadTextPart();
            continue;
          case 2058:
            this.ReadTextHeader();
            continue;
          case 2064:
            this.ReadAppearance();
            continue;
          case 2148:
            this.ReadExtendedRecord();
            continue;
          default:
            // Steps back over the two type bytes just read so the caller finds the unknown record
            // intact.
            input.SeekRelative(-2);
            return;
        }
      }
    }
  }

  private void ReadTextHeader()
  {
    this.ReadRecordBody();
    this.view.TextRecords.Add((object) this.data);
    // The signed 16-bit value at offset 10 is the number of text parts still to come; zero or less
    // means no text is assembled.
    this.remainingParts = (int) BitConverter.ToInt16(this.data, 10);
    this.pendingText = this.remainingParts <= 0 ? (StringBuilder) null : new StringBuilder();
  }

  private void ReadTextKind()
  {
    this.ReadRecordBody();
    this.view.TextRecords.Add((object) this.data);
    // Only kinds 1 and 5 let ReadTextPart copy the finished text into a drawing.
    this.textKind = (int) BitConverter.ToInt16(this.data, 8);
  }

  private void ReadTextPart()
  {
    this.ReadRecordBody();
    this.view.TextRecords.Add((object) this.data);
    // Every text part is decoded, but it is only appended while a header has opened a builder.
    string str = this.ReadContinuedString(this.data);
    if (this.pendingText != null)
    {
      this.pendingText.Append(str);
      --this.remainingParts;
    }
    // Continues only once the last expected part has arrived, a builder exists and the view's
    // source target is external.
    if (this.remainingParts != 0 || this.pendingText == null || this.view.Source.Target.GetKind() != BuiltinKind.External)
      return;
    int id = ((LinkedNameTarget) (object) this.view.Source.Target).Id;
    DrawingCollection drawings = this.reader.Workbook.GetDrawingLayer().GetDrawings();
    int count = drawings.Count;
    // Looks for the drawing whose id equals the linked target's id; only the first match that is a
    // PropertyRecord receives the text and the target's reference, and if none matches nothing is
    // set.
    for (int index = 0; index < count; ++index)
    {
      BaseItem item = drawings[index];
      if (item.GetId() == id && (object) item is PropertyRecord record && (this.textKind == 1 || this.textKind == 5))
      {
        record.SetText(this.pendingText.ToString());
        record.SetReference(((LinkedNameTarget) (object) this.view.Source.Target).Reference);
        return;
      }
    }
  }

  /// <summary>
  /// Joins a string stored in several runs: the signed 16-bit value at offset 8 is the total
  /// character count, and runs are read from position 8 onward until that many characters have been
  /// taken. For example, a count of 10 read as runs of 6 and 4 characters gives one 10-character
  /// string.
  /// </summary>
  private string ReadContinuedString(byte[] bytes)
  {
    // Single-element array so StringCodec.ReadString can move the read position forward between
    // runs.
    int[] numArray = new int[1]{ 8 };
    int length = (int) BitConverter.ToInt16(bytes, numArray[0]);
    StringBuilder stringBuilder = new StringBuilder();
    while (length > 0)
    {
      string s = StringCodec.ReadString(bytes, numArray);
      length -= s.Length;
      stringBuilder.Append(s);
    }
    return stringBuilder.ToString();
  }

  /// <summary>
  /// Reads one format block, which starts at record type 251: an optional 240 state record, up to
  /// its command count of 242 records each with an optional 245 value list, and an optional 244
  /// format record. Only when the 244 record is present is the header added to view.Formats. Each
  /// missing optional record ends the block with the stream stepped back by two.
  /// </summary>
  private void ReadFormatBlock()
  {
    this.ReadRecord(4);
    IHeaderSource header = new IHeaderSource(this.view.Formats);
    // The level is the low four bits of the first byte.
    header.Level = (byte) (this.data[0] & 15);
    this.recordType = this.stream.ReadUInt16(this.typeBuffer);
    if ((int) this.recordType != 240)
    {
      this.stream.SeekRelative(-2);
    }
    else
    {
      this.ReadRecord(8);
      DrawState state = header.CreateState();
      state.Kind = this.data[0];
      state.Opacity = this.data[1];
      state.Flags = BitConverter.ToUInt16(this.data, 2);
      int commandCount = (int) BitConverter.ToUInt16(this.data, 6);
      // The four extra bytes are read only for a frozen state whose record is exactly 12 bytes
      // long.
      if (state.IsFrozen() && this.data.Length == 12)
      {
        state.Weight = this.data[8];
        state.Spacing = this.data[9];
        state.Offset = this.data[10];
        state.Thickness = this.data[11];
      }
      for (int index = 0; index < commandCount; ++index)
      {
        this.recordType = this.stream.ReadUInt16(this.typeBuffer);
        if ((int) this.recordType != 242)
        {
          this.stream.SeekRelative(-2);
          return;
        }
        this.ReadRecord(8);
        CellValue4 value = new CellValue4();
        state.Commands.Add(value);
        value.Row = BitConverter.ToUInt16(this.data, 0);
        value.Column = BitConverter.ToUInt16(this.data, 2);
        value.SetKind(BitConverter.ToUInt16(this.data, 4));
        // A command's values follow in a separate 245 record as 16-bit unsigned values, stopping
        // at the declared count or at the end of the record, whichever comes first.
        int valueCount = (int) BitConverter.ToUInt16(this.data, 6);
        if (valueCount > 0)
        {
          this.recordType = this.stream.ReadUInt16(this.typeBuffer);
          if ((int) this.recordType != 245)
          {
            this.stream.SeekRelative(-2);
            return;
          }
          this.ReadRecord(0);
          int index1 = 0;
          int index2 = 0;
          for (; index2 < valueCount && index1 < this.data.Length; ++index2)
          {
            value.Values.Add((object) (int) BitConverter.ToUInt16(this.data, index1));
            index1 += 2;
          }
        }
      }
      this.recordType = this.stream.ReadUInt16(this.typeBuffer);
      if ((int) this.recordType != 244)
      {
        this.stream.SeekRelative(-2);
      }
      else
      {
        this.ReadRecord(0);
        int offset = 0;
        CellFormat7 format = new CellFormat7(this.workbook);
        if (this.data != null)
        {
          // The data null check means a 244 record without a body still adds the header, but with
          // no format set.
          offset = this.ReadFormat(this.data, offset, format);
          header.SetFormat(format);
        }
        this.view.Formats.Add(header);
      }
    }
  }

  /// <summary>
  /// Decodes a conditional format block starting at offset and returns the offset just past what it
  /// read. A 32-bit mask at the start says which optional sections follow, in this fixed order:
  /// number format, font (118 bytes), alignment (8), border (8), pattern (4), protection (2).
  /// Inside each section, the low mask bits work the other way round: a set bit means that
  /// attribute is left unchanged. A mask of zero returns right after the 6-byte header.
  /// </summary>
  private int ReadFormat(byte[] bytes, int offset, CellFormat7 format)
  {
    uint flags = BitConverter.ToUInt32(bytes, offset);
    offset += 4;
    ushort options = BitConverter.ToUInt16(bytes, offset);
    // The lowest bit of the options word says whether the number-format section holds a custom
    // name string or a built-in style index.
    bool hasCustomName = ((int) bytes[offset] & 1) != 0;
    offset += 2;
    if (flags == 0U)
      return offset;
    if ((flags & 33554432U) != 0U)
    {
      if (!hasCustomName)
      {
        // The built-in index is taken from the second byte of the section; the first workbook cell
        // result with that index gives a name, unless its name is null or empty.
        int styleIndex = (int) bytes[offset + 1];
        for (int index = 0; index < this.workbook.GetCellResults().Count; ++index)
        {
          CellResult result = (CellResult) this.workbook.GetCellResults()[index];
          if (result.GetIndex() == styleIndex)
          {
            if (result.GetName() != null && result.GetName() != string.Empty)
              format.SetName(result.GetName());
            break;
          }
        }
        format.SetStyleIndex(styleIndex);
        if (format.GetStyleKind() == 14)
          format.SetName(StringPool.Lookup(-187824832));
        offset += 2;
      }
      else
      {
        // The custom-name form reads from this.data, so it matches bytes only when the caller
        // passes this.data, as ReadFormatBlock does.
        short nameFlag = BitConverter.ToInt16(this.data, offset);
        offset += 2;
        if (nameFlag > 0)
        {
          int length = (int) BitConverter.ToInt16(this.data, offset);
          offset += 2;
          if (length > 0)
            format.SetName(this.ReadFlaggedString(ref offset, length));
        }
      }
    }
    if ((flags & 67108864U) != 0U)
    {
      // The font section begins with a one-byte name length followed by a flagged string; all
      // other font fields sit at fixed offsets from the start of the section, so the name length
      // does not move them.
      int nameLength = (int) bytes[offset];
      if (nameLength > 0)
      {
        int nameOffset = offset + 1;
        format.GetFont().SetName(this.ReadFlaggedString(ref nameOffset, nameLength));
      }
      // Each of these words or bits gates one attribute: zero at +92 gates the escapement at +74,
      // zero at +96 gates the byte at +76, zero at +100 gates the weight at +72, and clear bits 2
      // and 128 of byte +88 gate italic and strikeout.
      bool flag1 = BitConverter.ToInt32(bytes, offset + 92) == 0;
      bool flag2 = BitConverter.ToInt32(bytes, offset + 96) == 0;
      bool flag3 = BitConverter.ToInt32(bytes, offset + 100) == 0;
      bool flag4 = ((int) bytes[offset + 88] & 2) == 0;
      bool flag5 = ((int) bytes[offset + 88] & 128) == 0;
      // The height is in twentieths of a point and -1 means unset; for example, 240 gives size 12.
      int height = BitConverter.ToInt32(bytes, offset + 64);
      if (height != -1)
        format.GetFont().SetSize((int) (short) (height / 20));
      if (flag4)
        format.GetFont().SetItalic(((int) bytes[offset + 68] & 2) != 0);
      if (flag3)
        format.GetFont().SetWeight((int) BitConverter.ToUInt16(bytes, offset + 72));
      if (flag5)
        format.GetFont().SetStrikeout(((int) bytes[offset + 68] & 128) != 0);
      if (flag1)
      {
        // Only values 1 and 2 set superscript or subscript; any other value changes nothing.
        switch (BitConverter.ToInt16(bytes, offset + 74))
        {
          case 1:
            format.GetFont().SetSuperscript(true);
            break;
          case 2:
            format.GetFont().SetSubscript(true);
            break;
        }
      }
      if (flag2)
      {
        switch (bytes[offset + 76])
        {
          case 0:
            format.GetFont().SetTextAlignment(TextAlignment.VerticalTop);
            break;
          case 1:
            format.GetFont().SetTextAlignment(TextAlignment.VerticalCenter);
            break;
          case 2:
            format.GetFont().SetTextAlignment(TextAlignment.VerticalBottom);
            break;
          case 33:
            format.GetFont().SetTextAlignment(TextAlignment.VerticalJustify);
            break;
          case 34:
            format.GetFont().SetTextAlignment(TextAlignment.VerticalDistributed);
            break;
        }
      }
      // A color index of -1 leaves the font color unchanged; any other value is looked up in the
      // workbook palette.
      int colorIndex = BitConverter.ToInt32(bytes, offset + 80);
      if (colorIndex != -1)
        format.GetFont().SetColor(this.workbook.GetPalette().GetColor(colorIndex));
      offset += 118;
    }
    if ((flags & 134217728U) != 0U)
    {
      if ((flags & 1U) == 0U)
        format.SetHorizontalAlignment(ColorConverter.ToAlignment((int) bytes[offset] & 7, false));
      if ((flags & 2U) == 0U)
        format.SetVerticalAlignment(ColorConverter.ToAlignment(((int) bytes[offset] & 112) >> 4, true));
      if ((flags & 4U) == 0U)
        format.SetWrapText(((int) bytes[offset] & 8) != 0);
      if ((flags & 8U) == 0U)
        format.SetRotation((int) bytes[offset + 1]);
      if ((flags & 32U) == 0U)
      {
        // An indent byte of 255 at +4 makes the low nibble of +2 the indent instead.
        int level = (int) bytes[offset + 2] & 15;
        int indent = (int) bytes[offset + 4];
        if (indent != (int) byte.MaxValue)
          format.SetIndent(indent);
        else
          format.SetIndent(level);
      }
      if ((flags & 64U) == 0U)
        format.SetShrinkToFit(((int) bytes[offset + 2] & 16) != 0);
      if ((flags & 2147483648U) == 0U)
      {
        // Bits 6 and 7 of byte +2 give the text direction; the value 3 leaves it unchanged.
        switch (((int) bytes[offset + 2] & 192) >> 6)
        {
          case 0:
            format.SetTextDirection(TextDirection2.Context);
            break;
          case 1:
            format.SetTextDirection(TextDirection2.LeftToRight);
            break;
          case 2:
            format.SetTextDirection(TextDirection2.RightToLeft);
            break;
        }
      }
      offset += 8;
    }
    if ((flags & 268435456U) != 0U)
    {
      if (((int) options & 4) != 0)
        format.GetBorders().IsCustom = true;
      // The 16-bit styles word holds one 4-bit line style per side: left, right, top and bottom,
      // from the low nibble up. Color indexes are 7 bits each; for example, a first color word of
      // 0x0102 gives left index 2 and right index 2.
      ushort styles = BitConverter.ToUInt16(bytes, offset);
      uint colors = (uint) BitConverter.ToUInt16(bytes, offset + 2);
      if ((flags & 1024U) == 0U)
      {
        format.GetBorders()[BorderSide.LeftBorder].SetLineStyle((BorderStyle2) ((int) styles & 15));
        int colorIndex = (int) colors & 127;
        format.GetBorders()[BorderSide.LeftBorder].SetColor(this.workbook.GetPalette().GetColor(colorIndex));
      }
      if ((flags & 2048U) == 0U)
      {
        format.GetBorders()[BorderSide.RightBorder].SetLineStyle((BorderStyle2) (((int) styles & 240) >> 4));
        int colorIndex = ((int) colors & 16256) >> 7;
        format.GetBorders()[BorderSide.RightBorder].SetColor(this.workbook.GetPalette().GetColor(colorIndex));
      }
      // Bits 14 and 15 of the first color word turn on the diagonal down and up borders; they are
      // taken before colors is overwritten by the 32-bit word at +4.
      bool hasDiagonalDown = (colors & 16384U) != 0U;
      bool hasDiagonalUp = (colors & 32768U) != 0U;
      colors = (uint) BitConverter.ToInt32(bytes, offset + 4);
      if ((flags & 4096U) == 0U)
      {
        format.GetBorders()[BorderSide.TopBorder].SetLineStyle((BorderStyle2) (((int) styles & 3840) >> 8));
        int colorIndex = (int) colors & 127;
        format.GetBorders()[BorderSide.TopBorder].SetColor(this.workbook.GetPalette().GetColor(colorIndex));
      }
      if ((flags & 8192U) == 0U)
      {
        format.GetBorders()[BorderSide.BottomBorder].SetLineStyle((BorderStyle2) (((int) styles & 61440) >> 12));
        int colorIndex = ((int) colors & 16256) >> 7;
        format.GetBorders()[BorderSide.BottomBorder].SetColor(this.workbook.GetPalette().GetColor(colorIndex));
      }
      if ((flags & 16384U) == 0U & hasDiagonalDown)
      {
        // Both diagonals share one style (bits 21 to 24) and one color (bits 14 to 20) from the
        // second color word.
        format.GetBorders()[BorderSide.DiagonalDown].SetLineStyle((BorderStyle2) (int) ((colors & 31457280U) >> 21));
        int colorIndex = ((int) colors & 2080768) >> 14;
        format.GetBorders()[BorderSide.DiagonalDown].SetColor(this.workbook.GetPalette().GetColor(colorIndex));
      }
      if ((flags & 32768U) == 0U & hasDiagonalUp)
      {
        format.GetBorders()[BorderSide.DiagonalUp].SetLineStyle((BorderStyle2) (int) ((colors & 31457280U) >> 21));
        int colorIndex = ((int) colors & 2080768) >> 14;
        format.GetBorders()[BorderSide.DiagonalUp].SetColor(this.workbook.GetPalette().GetColor(colorIndex));
      }
      offset += 8;
    }
    if ((flags & 536870912U) != 0U)
    {
      if ((flags & 65536U) == 0U)
        format.SetPattern((BorderStyle4) ((int) bytes[offset + 1] >> 2));
      if ((flags & 131072U) == 0U)
      {
        int colorIndex = (int) bytes[offset + 2] & 127;
        format.SetForegroundColor(this.workbook.GetPalette().GetColor(colorIndex));
      }
      if ((flags & 262144U) == 0U)
      {
        int colorIndex = ((int) BitConverter.ToUInt16(bytes, offset + 2) & 16256) >> 7;
        format.SetBackgroundColor(this.workbook.GetPalette().GetColor(colorIndex));
      }
      offset += 4;
    }
    if ((flags & 1073741824U) != 0U)
    {
      if ((flags & 256U) == 0U)
        format.SetLocked(((int) bytes[offset] & 1) != 0);
      if ((flags & 512U) == 0U)
        format.SetHidden(((int) bytes[offset] & 2) != 0);
      offset += 2;
    }
    // More than eight bytes left means a trailing list of format entries follows: six bytes are
    // skipped, then a 16-bit count is read and the entries are parsed by the shared reader and
    // applied with its source and target names.
    if (offset + 8 < bytes.Length)
    {
      offset += 6;
      ushort entryCount = BitConverter.ToUInt16(bytes, offset);
      offset += 2;
      FormatChangeList changes = new FormatChangeList();
      offset = this.reader.ReadFormatEntries(changes, bytes, offset, (int) entryCount);
      changes.ApplyChanges(format, this.reader.GetSourceName(), this.reader.GetTargetName());
    }
    return offset;
  }

  /// <summary>
  /// The record body is stored in view.ExtendedRecords without its first four bytes, and then
  /// decoded according to the sub-kind in bytes 4 and 5. Kinds not handled here are only stored.
  /// </summary>
  private void ReadExtendedRecord()
  {
    this.ReadRecord(4);
    byte[] numArray = new byte[this.data.Length - 4];
    Array.Copy((Array) this.data, 4, (Array) numArray, 0, numArray.Length);
    this.view.ExtendedRecords.Add(numArray);
    if (this.data[4] == (byte) 0)
    {
      if (this.data[5] == (byte) 30)
      {
        // The style name's character count is at offset 14 and its UTF-16 text at 16; a count of
        // zero or less leaves the style name unset.
        int index = 14;
        int length = (int) BitConverter.ToInt16(this.data, index);
        if (length <= 0)
          return;
        index += 2;
        this.view.SetStyleName(this.ReadUnicodeString(ref index, length));
      }
      else if (this.data[5] == (byte) 2)
      {
        // Bit 4 of byte 7 set hides the headers; clear shows them.
        if (((int) this.data[7] & 4) != 0)
          this.view.SetShowHeaders(false);
        else
          this.view.SetShowHeaders(true);
      }
    }
    else if (this.data[4] == (byte) 23)
    {
      if (this.data[5] != (byte) 0)
        return;
      // The field is found by its name, which starts at offset 14 with its length at 12; the 2148
      // record that must follow right away carries that field's layout bits and is consumed here
      // rather than by ReadSheet.
      ColumnInfo5 field = (ColumnInfo5) null;
      int index = 12;
      int length = (int) BitConverter.ToInt16(this.data, index);
      if (length > 0)
      {
        this.reader.Offsets[0] = index + 2;
        string s = this.reader.ReadString(this.data, this.reader.Offsets, length);
        field = this.view.AllFields().FindByName(s);
      }
      this.recordType = this.stream.ReadUInt16(this.typeBuffer);
      if ((int) this.recordType != 2148)
      {
        this.stream.SeekRelative(-2);
      }
      else
      {
        this.ReadRecord(4);
        numArray = new byte[this.data.Length - 4];
        Array.Copy((Array) this.data, 4, (Array) numArray, 0, numArray.Length);
        this.view.ExtendedRecords.Add(numArray);
        if (this.data[5] == (byte) 25 && field != null)
        {
          // In byte 6, bit 32 turns subtotals at the top off and bit 8 turns compact form on.
          if (((int) this.data[6] & 32) != 0)
            field.SetSubtotalsAtTop(false);
          else
            field.SetSubtotalsAtTop(true);
          if (((int) this.data[6] & 8) != 0)
            field.SetCompact(true);
          else
            field.SetCompact(false);
        }
      }
    }
    else if (this.data[4] == (byte) 29)
    {
      if (this.data[5] == (byte) 56)
      {
        // The active item set here is the one a later 60 sub-record gives a width to; without one,
        // the width is ignored.
        int fieldIndex = BitConverter.ToInt32(this.data, 6);
        this.view.ActiveItem = this.view.AllFields()[fieldIndex];
      }
      else if (this.data[5] == (byte) 60)
      {
        // The width is stored as a double at offset 26 and cut to an int.
        double width = BitConverter.ToDouble(this.data, 26);
        if (this.view.ActiveItem != null)
          this.view.ActiveItem.Width = (int) width;
      }
    }
  }

  private void ReadProperties()
  {
    this.ReadRecord(16);
    this.view.Properties = new Properties()
    {
      Header = new byte[14]
    };
    // Keeps the 14 bytes after the first two unchanged, then reads the name from offset 16; the
    // version is read wherever the name read left Offsets[0].
    Array.Copy((Array) this.data, 2, (Array) this.view.Properties.Header, 0, 14);
    this.reader.Offsets[0] = 16;
    this.view.Properties.Name = this.reader.ReadString(this.data, this.reader.Offsets);
    this.view.Properties.Version = BitConverter.ToUInt16(this.data, this.reader.Offsets[0]);
  }

  private void ReadAppearance()
  {
    this.ReadRecord(16);
    Appearance appearance = this.view.Appearance;
    appearance.Style = BitConverter.ToInt32(this.data, 8);
    appearance.SetOptions(Conversions.ToOptions(BitConverter.ToUInt16(this.data, 12)));
    // A name length of zero or less leaves the appearance name unset.
    int length = (int) BitConverter.ToInt16(this.data, 14);
    if (length <= 0)
      return;
    this.reader.Offsets[0] = 16;
    appearance.Name = this.reader.ReadString(this.data, this.reader.Offsets, length);
  }

  /// <summary>
  /// Reads the line items for one axis. Each line is 4 + fieldCount signed 16-bit values; for
  /// example, with 3 fields a line is 7 values or 14 bytes. The first record fills view.Columns
  /// using the first counts and the second fills view.Rows using the second counts. A line that
  /// runs past the end of the record continues in a following record of type 60.
  /// </summary>
  private void ReadLineItems(bool isFirst)
  {
    this.ReadRecord(0);
    int lineCount = !isFirst ? this.secondLineCount : this.firstLineCount;
    List<DataRow2> rows;
    int fieldCount;
    if (isFirst)
    {
      rows = new List<DataRow2>(lineCount);
      this.view.Columns = rows;
      fieldCount = this.firstAxisFieldCount;
    }
    else
    {
      rows = new List<DataRow2>(lineCount);
      this.view.Rows = rows;
      fieldCount = this.secondAxisFieldCount;
    }
    int offset = 0;
    int length = 4 + fieldCount;
    int[] values;
    for (int index1 = 0; index1 < lineCount; ++index1)
    {
      // When the line does not fit, the values left in this record are copied first and the rest
      // are taken from the start of the 60 record. If no 60 record follows, the method returns
      // without adding that partial line.
      if (offset + length * 2 > this.data.Length)
      {
        values = new int[length];
        int index2 = 0;
        for (; offset < this.data.Length; offset += 2)
          values[index2++] = (int) BitConverter.ToInt16(this.data, offset);
        this.recordType = this.stream.ReadUInt16(this.typeBuffer);
        if ((int) this.recordType != 60)
        {
          this.stream.SeekRelative(-2);
          return;
        }
        this.ReadRecord(0);
        offset = 0;
        while (index2 < length)
        {
          values[index2] = (int) BitConverter.ToInt16(this.data, offset);
          offset += 2;
          ++index2;
        }
        rows.Add(new DataRow2(values, false, null));
        // When the continuation record has been used up exactly, it peeks at the next type and
        // goes on to the next line only if another 60 record follows.
        if (offset == this.data.Length)
        {
          int nextType = (int) this.stream.ReadUInt16(this.typeBuffer);
          this.stream.SeekRelative(-2);
          if (nextType != 60)
            return;
          continue;
        }
      }
      values = new int[length];
      for (int index3 = 0; index3 < values.Length; ++index3)
      {
        values[index3] = (int) BitConverter.ToInt16(this.data, offset);
        offset += 2;
      }
      rows.Add(new DataRow2(values, false, null));
    }
  }

  /// <summary>
  /// Keeps unparsed records for a detached view. The first entry rebuilds the view record with its
  /// 2-byte type and 2-byte length placed in front of the body. Each later record body is stored
  /// until type 10, 176 or 574 appears, which is stepped back over and left for the caller.
  /// </summary>
  private void ReadRawRecords()
  {
    byte[] numArray1 = new byte[this.data.Length + 4];
    byte[] bytes1 = BitConverter.GetBytes(this.recordType);
    byte[] bytes2 = BitConverter.GetBytes((short) this.data.Length);
    Array.Copy((Array) bytes1, 0, (Array) numArray1, 0, 2);
    Array.Copy((Array) bytes2, 0, (Array) numArray1, 2, 2);
    Array.Copy((Array) this.data, 0, (Array) numArray1, 4, this.data.Length);
    ArrayList arrayList = new ArrayList();
    arrayList.Add((object) numArray1);
    this.view.RawRecords = arrayList;
    while (true)
    {
      this.recordType = this.stream.ReadUInt16(this.typeBuffer);
      switch (this.recordType)
      {
        case 10:
        case 176:
        case 574:
          this.stream.SeekRelative(-2);
          return;
        default:
          this.ReadRecordBody();
          arrayList.Add((object) this.data);
          continue;
      }
    }
  }

  /// <summary>
  /// Parses the 44-byte fixed part of the view record, then its name and data caption strings.
  /// Returns false only when the source entry's kind is not sheet, consolidation or external; that
  /// entry is read as detached and its cached stream is removed from the archive.
  /// </summary>
  private bool ReadView()
  {
    this.ReadRecord(44);
    bool flag = false;
    // The source entry index is at offset 14; if the workbook has no entries, no source is read
    // and the view has no Source.
    int entryIndex = (int) BitConverter.ToUInt16(this.data, 14);
    if (this.workbook.GetEntries().Count > 0)
    {
      EntryBase entry = this.workbook.GetEntries()[entryIndex];
      switch (entry.CreateNode())
      {
        case BuiltinKind.Sheet:
        case BuiltinKind.Consolidation:
          new PivotSourceReader().Read(entry, this.worksheet, this.reader);
          this.view.Source = entry;
          break;
        case BuiltinKind.External:
          new PivotSourceReader().Read(entry, this.worksheet, this.reader);
          this.view.Source = entry;
          // Only views with an external source get a TextRecords list, which the text readers add
          // to.
          if (this.view.TextRecords == null)
            this.view.TextRecords = new ArrayList();
          break;
        default:
          new PivotSourceReader().ReadDetached(entry, this.worksheet, this.reader);
          this.RemoveCachedStream(entry);
          flag = true;
          break;
      }
    }
    this.reader.SetDataEnd(this.dataEnd);
    this.view.RowsVisible = true;
    this.view.ColumnsVisible = true;
    this.view.ShowRowTotals = false;
    this.view.ShowColumnTotals = false;
    this.view.Left = BitConverter.ToUInt16(this.data, 0);
    this.view.Right = BitConverter.ToUInt16(this.data, 2);
    this.view.Top = this.data[4];
    this.view.Bottom = this.data[6];
    this.view.DataTop = BitConverter.ToUInt16(this.data, 8);
    this.view.DataLeft = BitConverter.ToUInt16(this.data, 10);
    this.view.HeaderOffset = this.data[12];
    // These counts, at offsets 24 to 34, are kept for ReadAxisFields, ReadLineItems and the data
    // field setup below.
    this.firstAxisFieldCount = (int) BitConverter.ToUInt16(this.data, 24);
    this.secondAxisFieldCount = (int) BitConverter.ToUInt16(this.data, 26);
    this.pageFieldCount = (int) BitConverter.ToUInt16(this.data, 28);
    this.dataFieldCount = (int) BitConverter.ToUInt16(this.data, 30);
    this.firstLineCount = (int) BitConverter.ToUInt16(this.data, 32);
    this.secondLineCount = (int) BitConverter.ToUInt16(this.data, 34);
    this.view.Fields.Scale = BitConverter.ToUInt16(this.data, 36);
    this.view.Fields.FormatIndex = BitConverter.ToInt16(this.data, 38);
    ushort nameLength = BitConverter.ToUInt16(this.data, 40);
    ushort captionLength = BitConverter.ToUInt16(this.data, 42);
    this.reader.Offsets[0] = 44;
    this.view.Fields.Name = this.reader.ReadString(this.data, this.reader.Offsets, (int) nameLength);
    this.view.Fields.DataCaption = this.reader.ReadString(this.data, this.reader.Offsets, (int) captionLength);
    // With more than one data field, a combined data field with index -2 that points to itself as
    // its base is created and selected; with one or none, dataField stays null.
    if (this.dataFieldCount > 1)
    {
      this.dataField = new ColumnInfo5();
      this.dataField.Index = -2;
      this.dataField.Owner = this.view;
      this.dataField.Store = this.view.AllFields();
      this.dataField.BaseField = this.dataField;
      this.view.SelectedField = this.dataField;
    }
    return !flag;
  }

  /// <summary>
  /// Removes the archive stream named after the entry's start index from the first of two pooled
  /// folder names that exists; nothing happens if neither folder or the stream is there.
  /// </summary>
  private void RemoveCachedStream(EntryBase entry)
  {
    Archive archive = this.reader.Archive;
    ResourceFolder folder = archive.GetRootFolder().GetFolder(StringPool.Lookup(-188250549));
    if (folder == null)
      folder = archive.GetRootFolder().GetFolder(StringPool.Lookup(-188250534));
    if (folder == null)
      return;
    string name = StringConverter.FormatIntSpecE(entry.StartIndex);
    if (folder.GetStream(name) == null)
      return;
    folder.Remove((object) name);
  }

  [Toggle(true)]
  private string ReadFlaggedString(ref int offset, int length)
  {
    string str = (string) null;
    if (this.data[offset] == (byte) 0)
    {
      str = Encoding.ASCII.GetString(this.data, offset + 1, length);
      offset = offset + (length + 1);
    }
    else
    {
      str = Encoding.Unicode.GetString(this.data, offset + 1, length * 2);
      offset = offset + (length * 2 + 1);
    }
    return str;
  }

  [Toggle(true)]
  private string ReadUnicodeString(ref int offset, int length)
  {
    // Same as ReadFlaggedString without a flag byte: always UTF-16, advancing offset by twice the
    // length.
    string str = Encoding.Unicode.GetString(this.data, offset, length * 2);
    offset = offset + length * 2;
    return str;
  }

  private void ReadSection()
  {
    // The fixed 24-byte part holds six string lengths; -1 means that string is absent, and the
    // present strings follow in order from offset 24.
    this.ReadRecord(24);
    SectionHeader2 section = this.view.Flags;
    section.Kind = BitConverter.ToInt16(this.data, 0);
    short int16_1 = BitConverter.ToInt16(this.data, 2);
    short int16_2 = BitConverter.ToInt16(this.data, 4);
    short int16_3 = BitConverter.ToInt16(this.data, 6);
    section.Revision = BitConverter.ToInt16(this.data, 8);
    section.Options = BitConverter.ToUInt16(this.data, 14);
    section.Flags = BitConverter.ToUInt16(this.data, 16);
    short int16_4 = BitConverter.ToInt16(this.data, 18);
    short int16_5 = BitConverter.ToInt16(this.data, 20);
    short int16_6 = BitConverter.ToInt16(this.data, 22);
    this.reader.Offsets[0] = 24;
    if (int16_1 != (short) -1)
      section.Title = this.reader.ReadString(this.data, this.reader.Offsets, (int) int16_1);
    if (int16_2 != (short) -1)
      section.Author = this.reader.ReadString(this.data, this.reader.Offsets, (int) int16_2);
    if (int16_3 != (short) -1)
      section.Description = this.reader.ReadString(this.data, this.reader.Offsets, (int) int16_3);
    if (int16_4 != (short) -1)
      section.Comment = this.reader.ReadString(this.data, this.reader.Offsets, (int) int16_4);
    if (int16_5 != (short) -1)
      section.Keywords = this.reader.ReadString(this.data, this.reader.Offsets, (int) int16_5);
    if (int16_6 != (short) -1)
      section.Checksum = this.reader.ReadString(this.data, this.reader.Offsets, (int) int16_6);
    // Kind and Revision adding up to zero means no blocks follow this record.
    if ((int) section.Kind + (int) section.Revision == 0)
      return;
    ArrayList arrayList = new ArrayList();
    section.Blocks = arrayList;
    while (true)
    {
      // Gathers the following records into Blocks: 251 starts a parsed format block, the stop
      // types are stepped back over for ReadSheet, and every other body is stored raw.
      this.recordType = this.stream.ReadUInt16(this.typeBuffer);
      switch (this.recordType)
      {
        case 10:
        case 176:
        case 574:
        case 2050:
          this.stream.SeekRelative(-2);
          return;
        case 251:
          this.ReadFormatBlock();
          continue;
        default:
          this.ReadRecordBody();
          arrayList.Add((object) this.data);
          continue;
      }
    }
  }

  private void ReadAxisFields(bool isFirst)
  {
    this.ReadRecord(0);
    // The first axis record fills row fields, unless the first axis field count is zero, in which
    // case it fills column fields; any later one fills column fields.
    CacheItemStore store = !isFirst ? this.view.ColumnFields() : (this.firstAxisFieldCount != 0 ? this.view.RowFields() : this.view.ColumnFields());
    for (int index = 0; index < this.data.Length; index += 2)
    {
      int fieldIndex = (int) BitConverter.ToInt16(this.data, index);
      // A negative index stands for the combined data field, which also takes this store's axis;
      // it is only non-null when ReadView found more than one data field.
      if (fieldIndex < 0)
      {
        store.Add(this.dataField);
        this.dataField.Axis = store.Axis;
      }
      else
      {
        ColumnInfo5 field = this.view.AllFields()[fieldIndex];
        store.Add(field);
      }
    }
  }

  private void ReadPageFields()
  {
    this.ReadRecord(0);
    int index = 0;
    while (index < this.data.Length)
    {
      // Each 6-byte entry holds a field index, the selected item index and an object id that is
      // registered with the sheet's layout info.
      ColumnInfo5 field = this.view.AllFields()[(int) BitConverter.ToUInt16(this.data, index)];
      this.view.PageFields().Add(field);
      field.PageInfo = new PageFieldInfo(field);
      field.PageInfo.SelectedIndex = BitConverter.ToInt16(this.data, index + 2);
      int objectId = (int) BitConverter.ToUInt16(this.data, index + 4);
      this.worksheet.GetLayoutInfo().Register(objectId);
      index += 6;
    }
  }

  private void ReadDataField()
  {
    this.ReadRecord(0);
    CacheItemStore store = this.view.DataFields();
    // Each data field is appended with its index equal to the store count before the add, so
    // indexes run 0, 1, 2 in record order.
    ColumnInfo5 field = new ColumnInfo5();
    field.Store = store;
    field.Index = store.GetCount();
    store.Add(field);
    int baseIndex = (int) BitConverter.ToUInt16(this.data, 0);
    field.BaseField = this.view.AllFields()[baseIndex];
    DefinedNameEntry entry = new DefinedNameEntry();
    field.DataInfo = entry;
    entry.Source = field;
    // Values 0 to 10 of byte 2 choose a ColumnInfo scope; any other value leaves the entry's
    // default.
    switch (this.data[2])
    {
      case 0:
        entry.ScopeValue = ColumnInfo.Unchanged;
        break;
      case 1:
        entry.ScopeValue = ColumnInfo.InsertOrDeleteRows;
        break;
      case 2:
        entry.ScopeValue = ColumnInfo.InsertOrDeleteColumns;
        break;
      case 3:
        entry.ScopeValue = ColumnInfo.Formatting;
        break;
      case 4:
        entry.ScopeValue = ColumnInfo.Rename;
        break;
      case 5:
        entry.ScopeValue = ColumnInfo.Move;
        break;
      case 6:
        entry.ScopeValue = ColumnInfo.Swap;
        break;
      case 7:
        entry.ScopeValue = ColumnInfo.Styles;
        break;
      case 8:
        entry.ScopeValue = ColumnInfo.CellValues;
        break;
      case 9:
        entry.ScopeValue = ColumnInfo.TabColors;
        break;
      case 10:
        entry.ScopeValue = ColumnInfo.MergeCells;
        break;
    }
    entry.Bounds = (Range) this.data[4];
    entry.FirstIndex = BitConverter.ToInt16(this.data, 6);
    entry.LastIndex = BitConverter.ToInt16(this.data, 8);
    entry.Flags = BitConverter.ToInt16(this.data, 10);
    // The flags word also serves as the workbook number format index for the saved name.
    entry.SavedName = this.workbook.GetNumberFormat((int) entry.Flags);
    ushort nameLength = BitConverter.ToUInt16(this.data, 12);
    // A name length of 0xFFFF means no base name.
    if (nameLength != ushort.MaxValue)
    {
      this.reader.Offsets[0] = 14;
      entry.BaseName = this.reader.ReadString(this.data, this.reader.Offsets, (int) nameLength);
    }
    // With a combined data field, each data field also gets an item in it that points back to the
    // field.
    if (this.dataField == null)
      return;
    NavigationItem item = new NavigationItem(this.dataField.Items);
    this.dataField.Items.Add(item);
    item.SetItemIndex(field.Index);
    item.Source = field;
  }

  /// <summary>
  /// Reads one pivot field and the item records that follow it. The field is linked to the source
  /// child at the same position; if there is no such child, the shared reader is marked as
  /// mismatched and the field has no CacheField. Up to the declared item count of 178 records are
  /// read, then an optional 256 extension record.
  /// </summary>
  private void ReadField()
  {
    ColumnInfo5 field = new ColumnInfo5(this.view.AllFields());
    field.IsCacheField = true;
    field.Owner = this.view;
    field.Index = this.view.AllFields().GetCount();
    if (this.view.Source == null || this.view.Source.Children == null || field.Index >= this.view.Source.Children.Count)
      this.reader.HasMismatch = true;
    else
      field.CacheField = (PivotField) this.view.Source.Children[this.view.AllFields().GetCount()];
    this.view.AllFields().Add(field);
    this.ReadRecord(4);
    field.SetDataAxis(((int) this.data[0] & 8) != 0);
    // Only the lowest set bit of the low nibble decides the axis; with none set, Axis keeps its
    // default.
    int axis = (int) this.data[0] & 15;
    if ((axis & 1) != 0)
      field.Axis = LayoutMode.Top;
    else if ((axis & 2) != 0)
      field.Axis = LayoutMode.Left;
    else if ((axis & 4) != 0)
      field.Axis = LayoutMode.Right;
    else if ((axis & 8) != 0)
      field.Axis = LayoutMode.Bottom;
    field.Header.Subtotals = BitConverter.ToUInt16(this.data, 4);
    int itemCount = (int) BitConverter.ToUInt16(this.data, 6);
    ushort nameLength = BitConverter.ToUInt16(this.data, 8);
    if (nameLength != ushort.MaxValue)
    {
      this.reader.Offsets[0] = 10;
      field.Header.Name = this.reader.ReadString(this.data, this.reader.Offsets, (int) nameLength);
    }
    int closedCount = 0;
    for (int index = 0; index < itemCount; ++index)
    {
      this.recordType = this.stream.ReadUInt16(this.typeBuffer);
      if ((int) this.recordType == 178)
      {
        this.ReadRecord(4);
        // Item records whose first byte is not zero are consumed but do not add an item.
        if (this.data[0] == (byte) 0)
        {
          NavigationItem item = new NavigationItem(field.GetItems());
          field.GetItems().Add(item);
          item.StateFlags = BitConverter.ToUInt16(this.data, 2);
          item.SetItemIndex((int) BitConverter.ToUInt16(this.data, 4));
          // Disabled and checked items mark the matching cache point as unused or selected, only
          // when a cache field is linked.
          if (!item.IsOpen())
            ++closedCount;
          if (item.IsDisabled() && field.CacheField != null)
            field.CacheField.Points[item.GetItemIndex()].IsUnused = true;
          if (item.IsChecked() && field.CacheField != null)
            field.CacheField.Points[item.GetItemIndex()].IsSelected = true;
          nameLength = BitConverter.ToUInt16(this.data, 6);
          if (nameLength != ushort.MaxValue)
          {
            this.reader.Offsets[0] = 8;
            item.CachedName = this.reader.ReadString(this.data, this.reader.Offsets, (int) nameLength);
          }
        }
      }
      else
      {
        this.stream.SeekRelative(-2);
        break;
      }
    }
    // The field counts as partially visible when more than one but not all of its declared items
    // are closed.
    if (closedCount > 1 && closedCount < itemCount)
      field.SetPartiallyVisible(true);
    this.recordType = this.stream.ReadUInt16(this.typeBuffer);
    if ((int) this.recordType != 256)
    {
      this.stream.SeekRelative(-2);
    }
    else
    {
      this.ReadRecord(12);
      FieldExtension extension = field.Extension;
      extension.Options = BitConverter.ToUInt16(this.data, 0);
      extension.SortOrder = this.data[2];
      extension.AutoShowCount = this.data[3];
      extension.SortFieldIndex = BitConverter.ToInt16(this.data, 4);
      extension.AutoShowFieldIndex = BitConverter.ToInt16(this.data, 6);
      extension.FormatId = BitConverter.ToInt16(this.data, 8);
      extension.FormatName = this.workbook.GetNumberFormat((int) extension.FormatId);
      // The subtotal name is optional: a record of 10 bytes or less, or a length of -1 at offset
      // 10, leaves it unset.
      if (this.data.Length <= 10)
        return;
      short subtotalLength = BitConverter.ToInt16(this.data, 10);
      if ((int) subtotalLength == -1)
        return;
      // When it fits and byte 20 is zero, the name is stored one byte per character and each byte
      // is widened into the low byte of a UTF-16 character.
      if ((int) subtotalLength + 21 <= this.data.Length && this.data[20] == (byte) 0)
      {
        byte[] numArray = new byte[2 * (int) subtotalLength];
        for (int index = 0; index < (int) subtotalLength; ++index)
          numArray[2 * index] = this.data[index + 21];
        extension.SubtotalName = Encoding.Unicode.GetString(numArray, 0, numArray.Length);
        // A leading '?' is replaced by the field name; for example, field "Region" with "? Total"
        // gives "Region Total".
        if (extension.SubtotalName[0] != '?')
          return;
        extension.SubtotalName = field.Header.Name + extension.SubtotalName.Substring(1);
      }
      else
        extension.SubtotalName = Encoding.Unicode.GetString(this.data, 21, (int) subtotalLength * 2);
    }
  }

  /// <summary>
  /// Returns the name of the first workbook cell result whose index matches, or null for index 0 or
  /// no match.
  /// </summary>
  private string GetResultName(int index)
  {
    if (index == 0)
      return (string) null;
    foreach (CellResult result in this.workbook.GetCellResults())
    {
      if (result.GetIndex() == index)
        return result.GetName();
    }
    return (string) null;
  }

  /// <summary>
  /// Loads the body of the record whose type was just read, then refreshes data and dataEnd;
  /// ReadView hands dataEnd back to the shared reader.
  /// </summary>
  private void ReadRecord(int minLength)
  {
    this.reader.LoadRecord(this.stream, 0);
    this.data = this.reader.GetData();
    this.dataEnd = this.reader.GetDataEnd();
  }

  /// <summary>
  /// Loads a body by the stored record type, for records kept as raw bytes; unlike ReadRecord it
  /// does not update dataEnd.
  /// </summary>
  private void ReadRecordBody()
  {
    this.reader.LoadRecordBody(this.stream, (int) this.recordType);
    this.data = this.reader.GetData();
  }
}
