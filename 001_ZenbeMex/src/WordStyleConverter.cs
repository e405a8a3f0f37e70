/*
 * Maps stored character and paragraph formatting records onto Font and ParagraphFormat properties.
 * Raw values are divided by 10 (or 5) and then by 20 to give points, and colors are unpacked from
 * integers with red in the low byte. ApplyCharacterFormat resolves font names through the
 * ElementLists passed at construction, then sets weight, slant, color, spacing, scaling, size,
 * underline and script position. ApplyParagraphSpacing sets spacing, indents and alignment. In
 * both, applyAll makes zero or default record values be written too, so properties are reset
 * rather than left as they were.
 */
using System;
using ZenbeMex;
using Color = System.Drawing.Color;

internal sealed class WordStyleConverter
{
  private readonly ElementLists lists;

  internal WordStyleConverter(ElementLists lists) => this.lists = lists;

  /// <summary>
  /// Integer division truncates toward zero, so 12 gives 2 and -12 gives -2.
  /// </summary>
  internal static int LongToFifths(long value) => (int) (value / 5L);

  internal static int LongToTenths(long value) => (int) (value / 10L);

  /// <summary>
  /// For example, 1000 becomes 200 and then 10.0.
  /// </summary>
  internal static double LongTwipsToPoints(long value) => (double) WordStyleConverter.LongToFifths(value) / 20.0;

  /// <summary>
  /// For example, 240 twips give 12.0 points.
  /// </summary>
  internal static double TwipsToPoints(int twips) => (double) twips / 20.0;

  /// <summary>
  /// Bits 0-7 are red, 8-15 green and 16-23 blue; bits 24-31 are ignored and the result is opaque,
  /// so 0x0000FF is pure red.
  /// </summary>
  internal static Color ColorFromBgr(uint value)
  {
    return Color.FromArgb((int) value & (int) byte.MaxValue, (int) (value >> 8) & (int) byte.MaxValue, (int) (value >> 16 /*0x10*/) & (int) byte.MaxValue);
  }

  /// <summary>
  /// Without applyAll, a property is written only when the descriptor sets it; with applyAll,
  /// false, zero and default values are written as well.
  /// </summary>
  internal void ApplyCharacterFormat(Font font, FontDescriptor3 descriptor, bool applyAll, bool resolveFarEast)
  {
    this.ApplyFontNames(font, descriptor, resolveFarEast);
    if (descriptor.IsBold() || applyAll)
    {
      font.Bold = descriptor.IsBold();
      font.BoldBi = descriptor.IsBold();
    }
    if (descriptor.IsItalic() || applyAll)
    {
      font.Italic = descriptor.IsItalic();
      font.ItalicBi = descriptor.IsItalic();
    }
    if (descriptor.IsStrikeThrough() || applyAll)
      font.StrikeThrough = descriptor.IsStrikeThrough();
    // Only the low 24 bits are tested, so a value with only its top byte set counts as no color.
    if (((long) descriptor.ForeColor & 16777215L /*0xFFFFFF*/) != 0L || applyAll)
      font.Color = WordStyleConverter.ColorFromBgr(descriptor.ForeColor);
    int index = 0;
    int sizePercent;
    // Only entry 0 of each scale array is read; a size scale outside 10..250 counts as 100
    // percent.
    if (descriptor.SizeScales[index] < 10 || descriptor.SizeScales[index] > (ushort) 250)
      sizePercent = 100;
    else
      sizePercent = (int) descriptor.SizeScales[index];
    // For example, Height 2400 at scale 50 gives 1200.
    int height = descriptor.Height * sizePercent / 100;
    if (descriptor.Spacings[index] != (ushort) 0 || applyAll)
      font.Spacing = WordStyleConverter.TwipsToPoints(height * (int) descriptor.Spacings[index] / 1000);
    // A width scale of 0 means 100; any other value is clamped to 1..600.
    int scaling = descriptor.WidthScales[index] == (ushort) 0 ? 100 : Math.Max(1, Math.Min(600, (int) descriptor.WidthScales[index]));
    if (scaling != 100 || applyAll)
      font.Scaling = scaling;
    if (height > 0)
    {
      // Height / 50 is rounded, kept at least 1, then halved: 2400 gives 48 and so 24.0, and 20
      // gives 0.4, which becomes 1 and so 0.5.
      double size = (double) Math.Max(1, (int) Math.Round((double) height / 50.0)) / 2.0;
      font.Size = size;
      font.SizeBi = size;
    }
    // Any nonzero underline kind becomes a single underline.
    if (descriptor.GetUnderline() != 0)
    {
      font.Underline = Underline.Single;
      font.UnderlineColor = WordStyleConverter.ColorFromBgr(descriptor.UnderlineColor);
    }
    else if (applyAll)
      font.Underline = Underline.None;
    // Superscript takes precedence over subscript.
    if (descriptor.IsSuperscript())
    {
      font.Superscript = true;
    }
    else
    {
      // When neither flag is set, only applyAll writes anything, and it clears Superscript alone.
      if (!descriptor.IsSubscript())
      {
        if (!applyAll)
          return;
        font.Superscript = false;
        return;
      }
      font.Subscript = true;
    }
  }

  private void ApplyFontNames(Font font, FontDescriptor3 descriptor, bool resolveFarEast)
  {
    // Slot 1 of FontIds is looked up in font table 1 as the ASCII font, and slot 0 in table 0 as
    // the far-east font.
    FlaggedRecord asciiRecord = this.lists.GetFontRecord(1, (int) descriptor.FontIds[1]);
    FlaggedRecord farEastRecord = this.lists.GetFontRecord(0, (int) descriptor.FontIds[0]);
    string asciiName = asciiRecord != null ? asciiRecord.Name : (string) null;
    string farEastName = farEastRecord != null ? farEastRecord.Name : (string) null;
    if (farEastRecord != null && farEastRecord.IsFlagged())
      farEastName = WordStyleConverter.ResolveFarEastName(farEastRecord, asciiName, resolveFarEast);
    // With no usable name at all, the font is left untouched, NameOther included.
    if (!StringHelper.IsValid(asciiName) && !StringHelper.IsValid(farEastName))
      return;
    if (StringHelper.IsValid(asciiName))
      font.NameAscii = asciiName;
    // NameOther always gets the same table string whenever either name is usable.
    font.NameOther = StringTable2.Lookup(-2077219026);
    // NameBi follows the far-east name when it is valid, otherwise the ASCII name.
    if (StringHelper.IsValid(farEastName))
    {
      font.NameFarEast = farEastName;
      font.NameBi = farEastName;
    }
    else
      font.NameBi = asciiName;
  }

  /// <summary>
  /// Candidates are tried in order: the ASCII name when resolution is off, a rewritten prefixed
  /// name, AltName, the ASCII name, then the record name.
  /// </summary>
  private static string ResolveFarEastName(FlaggedRecord record, string asciiName, bool resolveFarEast)
  {
    if (!resolveFarEast && StringHelper.IsValid(asciiName))
      return asciiName;
    // A name longer than two characters with the matching prefix keeps everything after its first
    // two characters behind a different prefix.
    if (record.Name.StartsWith(StringTable2.Lookup(-2076261434), StringComparison.Ordinal) && record.Name.Length > 2)
      return StringTable2.Lookup(-2076927603) + record.Name.Substring(2);
    if (StringHelper.IsValid(record.AltName))
      return record.AltName;
    return !StringHelper.IsValid(asciiName) ? record.Name : asciiName;
  }

  internal static void ApplyParagraphSpacing(ParagraphFormat format, FrameRecord2 record, bool applyAll)
  {
    if (record.SpaceBefore != 0 || applyAll)
      format.SpaceBefore = WordStyleConverter.TwipsToPoints(WordStyleConverter.LongToTenths((long) record.SpaceBefore));
    if (record.SpaceAfter != (ushort) 0 || applyAll)
      format.SpaceAfter = WordStyleConverter.TwipsToPoints(WordStyleConverter.LongToTenths((long) record.SpaceAfter));
    WordStyleConverter.ApplyLineSpacing(format, record, applyAll);
    int leftIndent = WordStyleConverter.LongToTenths((long) record.LeftIndent);
    int rightIndent = WordStyleConverter.LongToTenths((long) record.RightIndent);
    int firstIndent = WordStyleConverter.LongToTenths((long) record.FirstIndent);
    if (leftIndent != 0 || firstIndent != 0 || applyAll)
    {
      // A negative first-line indent is a hanging indent, so it widens the left indent: left 720
      // and first -360 give a left indent of 54 points and a first-line indent of -18 points.
      format.LeftIndent = WordStyleConverter.TwipsToPoints(firstIndent < 0 ? leftIndent - firstIndent : leftIndent);
      format.FirstLineIndent = WordStyleConverter.TwipsToPoints(firstIndent);
    }
    if (rightIndent != 0 || applyAll)
      format.RightIndent = WordStyleConverter.TwipsToPoints(rightIndent);
    // Alignment is written every time, whether or not applyAll is set.
    format.Alignment = WordStyleConverter.ToParagraphAlignment(record.GetAlignment());
  }

  private static void ApplyLineSpacing(ParagraphFormat format, FrameRecord2 record, bool applyAll)
  {
    // A spacing that is not positive, or a type other than 0, 1 or 3, falls through to the
    // applyAll default.
    if (record.LineSpacing > (short) 0)
    {
      int spacingType = (int) record.LineSpacingType;
      switch (spacingType)
      {
        case 0:
          // The spacing is scaled by 2.4 and by 0.65, with a floor of 240: 200 gives 312 twips,
          // which is 15.6 points, while 100 gives 156, which rises to 240.
          int multiple = (int) ((double) record.LineSpacing * 240.0 / 100.0 * 0.65);
          format.LineSpacingRule = LineSpacingRule.Multiple;
          format.LineSpacing = WordStyleConverter.TwipsToPoints(Math.Max(240, multiple));
          return;
        case 1:
          format.LineSpacingRule = LineSpacingRule.Exactly;
          // Exact and minimum spacing divide by 10 first: 2400 becomes 240 twips, which is 12.0
          // points.
          format.LineSpacing = WordStyleConverter.TwipsToPoints(WordStyleConverter.LongToTenths((long) record.LineSpacing));
          return;
        case 3:
          format.LineSpacingRule = LineSpacingRule.AtLeast;
          format.LineSpacing = WordStyleConverter.TwipsToPoints(WordStyleConverter.LongToTenths((long) record.LineSpacing));
          return;
      }
    }
    if (!applyAll)
      return;
    // The default is single spacing: 240 twips, which is 12 points.
    format.LineSpacingRule = LineSpacingRule.Multiple;
    format.LineSpacing = WordStyleConverter.TwipsToPoints(240);
  }

  /// <summary>
  /// Codes 1-3 map to Left, Right and Center and codes 4-5 to Distributed; 0 and any other value
  /// give Justify.
  /// </summary>
  internal static ParagraphAlignment ToParagraphAlignment(int alignment)
  {
    switch (alignment)
    {
      case 1:
        return ParagraphAlignment.Left;
      case 2:
        return ParagraphAlignment.Right;
      case 3:
        return ParagraphAlignment.Center;
      case 4:
      case 5:
        return ParagraphAlignment.Distributed;
      default:
        return ParagraphAlignment.Justify;
    }
  }
}
