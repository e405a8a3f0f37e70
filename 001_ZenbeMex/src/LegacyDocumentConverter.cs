/*
 * Converts a byte-coded legacy word-processing file into a Document through a DocumentBuilder.
 * Convert first reads a chain of index blocks to find a prefix area, a font name area and a font
 * table. It then parses the prefix with text output suppressed, so its codes only set state,
 * derives the Normal style font from that state, and parses the text area from
 * options.GetTextStart() to the end of the data. ParseRange splits the bytes into printable
 * characters, control codes and function codes. Characters are buffered in pendingText and written
 * as runs whose font ApplyFont rebuilds from the current state whenever a formatting code flushes
 * the buffer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Settings;

internal sealed class LegacyDocumentConverter
{
    /// <summary>
    /// Total byte lengths of the fixed-length functions 192 to 207, counting the code byte itself;
    /// code 195, for example, takes 3 bytes.
    /// </summary>
    private static readonly int[] FixedFunctionLengths = new int[] { 4, 9, 11, 3, 3, 5, 6, 7, 1, 1, 1, 1, 1, 1, 1, 1 };

    private readonly byte[] data;
    private readonly QuavaLioptions options;
    private readonly Document document;
    private DocumentBuilder builder;
    private int prefixOffset;
    private int prefixLength;
    private int fontNameOffset;
    private int fontNameLength;
    private int fontTableOffset;
    private int fontTableLength;
    private bool skipText;
    private string defaultFontName;
    private int fontIndex;
    /// <summary>
    /// A bit set of character attributes, indexed by the bit numbers that ApplyFont tests and that
    /// fixed functions 195 and 196 set or clear.
    /// </summary>
    private int attributes;
    private int localeId;
    private bool fontSizeSet;
    private bool privateFieldInserted;
    private readonly StringBuilder pendingText = new StringBuilder();
    private double defaultFontSize = 10d;
    private double fontSize = 10d;
    /// <summary>
    /// Paragraph justification code as mapped by ToAlignment; the initial 1 means justified.
    /// </summary>
    private int justification = 1;

    internal LegacyDocumentConverter(byte[] data, QuavaLioptions options, Document document)
    {
        this.data = data;
        this.options = options;
        this.document = document;
    }

    internal void Convert()
    {
        document.EnsureMinimum();
        builder = new DocumentBuilder(document);
        ReadIndexBlocks();
        ApplyDefaults();
        // With skipText set, the prefix codes still change the font, attribute, locale and page
        // size state, but AppendChar and EndParagraph drop all text and breaks.
        skipText = true;
        if (prefixOffset > 0)
        {
            ParseRange(prefixOffset, prefixOffset + prefixLength);
        }
        skipText = false;
        // An explicit size from a 209 function in the prefix wins. Otherwise the size comes from
        // the font table entry of the current font, or is 10 points.
        if (!fontSizeSet)
        {
            fontSize = GetFontSize(fontIndex, 10d);
        }
        defaultFontName = GetFontName(fontIndex) ?? StringTable2.Lookup(-2076889016);
        // These defaults let ApplyFont leave the name and size off any run that matches the Normal
        // style.
        defaultFontSize = fontSize;
        Style normal = document.Styles[StyleIdentifier.Normal];
        normal.Font.NameAscii = defaultFontName;
        normal.Font.NameOther = defaultFontName;
        normal.Font.NameBi = defaultFontName;
        normal.Font.Size = defaultFontSize;
        normal.Font.SizeBi = defaultFontSize;
        InitParagraphFormat();
        ParseRange(options.GetTextStart(), data.Length);
        // The final flush writes any text after the last paragraph end; the trailing ApplyFont
        // leaves the builder's font set from the final state.
        FlushText();
        ApplyFont();
    }

    private void ReadIndexBlocks()
    {
        HashSet<int> visited = new HashSet<int>();
        // Follows linked index blocks starting at offset 16. Each block must start with the marker
        // 65531 and its header must end at or before the text start; the entry count is at +2 and
        // the next block's offset is at +6. The visited set stops a chain that loops back on
        // itself, and an offset of 0 ends the chain.
        for (int offset = 16; offset > 0 && offset + 10 <= options.GetTextStart() && visited.Add(offset) && DocumentCompat.ReadUInt16At(data, offset) == 65531; offset = (int)DocumentCompat.ReadUInt32At(data, offset + 6))
        {
            int count = DocumentCompat.ReadUInt16At(data, offset + 2);
            // Entries are 10 bytes each and entry 0 is the block header itself, so a count of 3
            // gives entries at offset + 10 and offset + 20.
            for (int i = 1; i < count; i++)
            {
                int entry = offset + i * 10;
                if (entry + 10 > data.Length)
                {
                    break;
                }
                int type = DocumentCompat.ReadUInt16At(data, entry);
                int length = (int)DocumentCompat.ReadUInt32At(data, entry + 2);
                int position = (int)DocumentCompat.ReadUInt32At(data, entry + 6);
                // Only entries whose area lies inside the data are kept; a later entry of the same
                // type, even in a later block, overwrites an earlier one.
                if (position > 0 && length > 0 && position + length <= data.Length)
                {
                    switch (type)
                    {
                        case 3:
                            prefixOffset = position;
                            prefixLength = length;
                            break;
                        case 7:
                            fontNameOffset = position;
                            fontNameLength = length;
                            break;
                        case 15:
                            fontTableOffset = position;
                            fontTableLength = length;
                            break;
                    }
                }
            }
        }
    }

    private string GetFontName(int index)
    {
        // Font table entries are 86 bytes each, so font 2 starts at fontTableOffset + 172. An
        // entry that would run past the table, or a missing table or name area, gives null.
        int entry = fontTableOffset + index * 86;
        if (fontTableOffset == 0 || fontNameOffset == 0 || index < 0 || entry + 86 > fontTableOffset + fontTableLength)
        {
            return null;
        }
        // The word at +18 is an offset into the font name area, where the name is read as ASCII up
        // to a zero byte or the end of the area.
        int nameOffset = DocumentCompat.ReadUInt16At(data, entry + 18);
        if (nameOffset >= fontNameLength)
        {
            return null;
        }
        int start = fontNameOffset + nameOffset;
        int end = start;
        while (end < fontNameOffset + fontNameLength && data[end] != 0)
        {
            end++;
        }
        string name = Encoding.ASCII.GetString(data, start, end - start);
        if (name.EndsWith(StringTable2.Lookup(-2076662100), StringComparison.Ordinal))
        {
            // Removes the last four characters when the name ends with the looked-up suffix.
            name = name.Substring(0, name.Length - 4);
        }
        name = name.Trim();
        int space = name.LastIndexOf(' ');
        // The final word after the last space is dropped when the name ends with the looked-up
        // ending and every character of that word except its last three is a digit.
        if (space > 0 && name.EndsWith(StringTable2.Lookup(-2076662055), StringComparison.OrdinalIgnoreCase) && IsDigits(name, space + 1, name.Length - 3))
        {
            name = name.Substring(0, space).Trim();
        }
        if (name.Length <= 0)
        {
            return null;
        }
        return name;
    }

    private double GetFontSize(int index, double defaultSize)
    {
        int entry = fontTableOffset + index * 86;
        if (fontTableOffset == 0 || index < 0 || entry + 86 > fontTableOffset + fontTableLength)
        {
            return defaultSize;
        }
        // The size word at +8 is in tenths of a point, so 120 gives 12; zero falls back to the
        // given default.
        int size = DocumentCompat.ReadUInt16At(data, entry + 8);
        if (size <= 0)
        {
            return defaultSize;
        }
        return size / 10d;
    }

    private static bool IsDigits(string text, int start, int end)
    {
        // An empty range counts as not digits, so a final word of only three characters is never
        // stripped.
        if (start >= end)
        {
            return false;
        }
        for (int i = start; i < end; i++)
        {
            if (!char.IsDigit(text[i]))
            {
                return false;
            }
        }
        return true;
    }

    private void ParseRange(int start, int end)
    {
        int position = start;
        while (position < end)
        {
            // Bytes 32 to 126 are text, with 45 written as character code 30. Bytes 0 to 31 are
            // control codes, 127 to 191 single-byte functions, 192 to 207 fixed-length functions,
            // and 208 and above variable-length functions.
            int code = data[position];
            if (code >= 32 && code < 127)
            {
                AppendChar(code != 45 ? (char)code : (char)30);
                position++;
            }
            else if (code < 32)
            {
                HandleControlCode(code);
                position++;
            }
            else if (code < 192)
            {
                HandleSingleByteFunction(code);
                position++;
            }
            else if (code < 208)
            {
                int length = FixedFunctionLengths[code - 192];
                // A function that would run past end stops the parse of the whole range instead of
                // being read in part.
                if (position + length > end)
                {
                    break;
                }
                HandleFixedFunction(code, position + 1);
                position += length;
            }
            else
            {
                // Variable functions have a four-byte header made of the code, a sub-code and a
                // 16-bit length. The handler gets the bytes after the header with that length
                // minus 4, while parsing advances by 4 plus the length.
                if (position + 4 > end)
                {
                    break;
                }
                int subCode = data[position + 1];
                int length = DocumentCompat.ReadUInt16At(data, position + 2);
                if (position + 4 + length > end)
                {
                    break;
                }
                HandleVariableFunction(code, subCode, position + 4, length - 4);
                position += 4 + length;
            }
        }
    }

    private void HandleControlCode(int code)
    {
        switch (code)
        {
            case 9:
                AppendChar('\t');
                break;
            case 10:
                EndParagraph();
                break;
            // Codes 11 and 13 become spaces; any control code not listed is ignored.
            case 11:
            case 13:
                AppendChar(' ');
                break;
            case 12:
                if (!skipText)
                {
                    EndParagraph();
                    builder.InsertBreak(BreakType.PageBreak);
                }
                break;
        }
    }

    private void HandleSingleByteFunction(int code)
    {
        switch (code)
        {
            case 134:
                if (!skipText)
                {
                    builder.CurrentSection.PageSetup.VerticalAlignment = PageVerticalAlignment.Center;
                }
                break;
            case 140:
                EndParagraph();
                break;
            case 160:
                AppendChar('\u00A0');
                break;
            case 169:
            case 170:
                AppendChar('-');
                break;
        }
    }

    private void HandleFixedFunction(int code, int position)
    {
        switch (code)
        {
            case 192:
                // Function 192 maps its two operand bytes through CharacterMap, passing the second
                // byte first.
                AppendChar(CharacterMap.GetCharFromTable((int)data[position + 1], (int)data[position]));
                break;
            case 193:
                AppendChar('\t');
                break;
            case 195:
            case 196:
                // The operand byte is the attribute bit number; 195 sets the bit and 196 clears
                // it.
                SetAttribute((int)data[position], code == 195);
                break;
        }
    }

    private void HandleVariableFunction(int code, int subCode, int position, int length)
    {
        switch (code)
        {
            case 208:
                HandleLineGroup(subCode, position, length);
                break;
            case 209:
                // A font change needs at least 30 bytes. Byte 25 is the font table index and the
                // word at 28 is the size in fiftieths of a point, so 600 gives 12.
                if (subCode == 1 && length >= 30)
                {
                    FlushText();
                    fontIndex = data[position + 25];
                    fontSize = DocumentCompat.ReadUInt16At(data, position + 28) / 50d;
                    fontSizeSet = true;
                }
                break;
            case 211:
                if (subCode == 17 && length >= 4)
                {
                    FlushText();
                    // The two ASCII characters at +2 are turned into a locale id by
                    // DocumentCompat.
                    localeId = DocumentCompat.GetLanguageId(Encoding.ASCII.GetString(data, position + 2, 2));
                }
                break;
        }
    }

    private void HandleLineGroup(int subCode, int position, int length)
    {
        switch (subCode)
        {
            case 6:
                if (length >= 2)
                {
                    FlushText();
                    // The second byte is the justification code. Buffered text is flushed first,
                    // so it gets the character spacing that ApplyFont derives from the previous
                    // justification.
                    justification = data[position + 1];
                    ApplyAlignment();
                }
                break;
            case 11:
                if (length >= 99)
                {
                    PageSetup pageSetup = builder.CurrentSection.PageSetup;
                    // Page height and width are the two words at +95 and +97; this runs even while
                    // the prefix is parsed with text suppressed.
                    pageSetup.PageHeight = DocumentCompat.ToPoints(DocumentCompat.ReadUInt16At(data, position + 95));
                    pageSetup.PageWidth = DocumentCompat.ToPoints(DocumentCompat.ReadUInt16At(data, position + 95 + 2));
                }
                break;
        }
    }

    private void SetAttribute(int bit, bool on)
    {
        // Bits of 32 or more do not fit in the int and are ignored.
        if (bit >= 32)
        {
            return;
        }
        // Flushing before the change writes the buffered text with the attributes that were active
        // when it was read.
        FlushText();
        if (on)
        {
            attributes |= 1 << bit;
            return;
        }
        attributes &= ~(1 << bit);
    }

    private void AppendChar(char c)
    {
        if (!skipText)
        {
            pendingText.Append(c);
        }
    }

    private void FlushText()
    {
        if (pendingText.Length == 0)
        {
            return;
        }
        ApplyFont();
        builder.Write(pendingText.ToString());
        pendingText.Length = 0;
    }

    private void EndParagraph()
    {
        if (skipText)
        {
            return;
        }
        FlushText();
        ApplyFont();
        if (!privateFieldInserted && builder.CurrentParagraph.HasChildNodes)
        {
            // The first paragraph end on a paragraph that already has content gets a private field
            // holding the looked-up text, placed before the paragraph mark. This happens once per
            // conversion.
            builder.InsertNode(new FieldStart(document, builder.GetRunPr(), FieldType.FieldPrivate));
            builder.Write(StringTable2.Lookup(-2076662057));
            builder.InsertNode(new FieldEnd(document, builder.GetRunPr(), FieldType.FieldPrivate, false));
            privateFieldInserted = true;
        }
        builder.InsertParagraph();
    }

    private void ApplyFont()
    {
        Font font = builder.Font;
        // The font is rebuilt from scratch each time, and the name and size are set only where
        // they differ from the Normal style defaults.
        font.ClearFormatting();
        string name = GetFontName(fontIndex);
        if (name != null && name != defaultFontName)
        {
            font.NameAscii = name;
            font.NameOther = name;
            font.NameBi = name;
        }
        if (fontSize != defaultFontSize)
        {
            font.Size = fontSize;
            font.SizeBi = fontSize;
        }
        // Bit 12 is bold, 8 italic, 11 double and 14 single underline, 13 strike-through, 15 small
        // caps, 7 outline, 9 shadow, 5 superscript and 6 subscript. Double underline wins over
        // single, and superscript wins over subscript.
        if (HasAttribute(12))
        {
            font.Bold = font.BoldBi = true;
        }
        if (HasAttribute(8))
        {
            font.Italic = font.ItalicBi = true;
        }
        if (HasAttribute(11))
        {
            font.Underline = Underline.Double;
        }
        else if (HasAttribute(14))
        {
            font.Underline = Underline.Single;
        }
        if (HasAttribute(13))
        {
            font.StrikeThrough = true;
        }
        if (HasAttribute(15))
        {
            font.SmallCaps = true;
        }
        if (HasAttribute(7))
        {
            font.Outline = true;
        }
        if (HasAttribute(9))
        {
            font.Shadow = true;
        }
        if (HasAttribute(5))
        {
            font.Superscript = true;
        }
        else if (HasAttribute(6))
        {
            font.Subscript = true;
        }
        if (justification == 1)
        {
            // Justified text gets condensed spacing of a quarter of the font size, floored, in
            // twentieths: 12 points gives -Math.Floor(3) / 20 = -0.15.
            font.Spacing = -Math.Floor(fontSize / 4d) / 20d;
        }
        // Locales 0 and 1033 leave the run's locale unset.
        if (localeId != 0 && localeId != 1033)
        {
            font.LocaleId = localeId;
        }
    }

    private bool HasAttribute(int bit)
    {
        return (attributes & 1 << bit) != 0;
    }

    private void InitParagraphFormat()
    {
        ParagraphFormat format = builder.ParagraphFormat;
        format.SuppressAutoHyphens = true;
        format.LineSpacingRule = LineSpacingRule.AtLeast;
        format.LineSpacing = 12d;
        ApplyAlignment();
    }

    private void ApplyAlignment()
    {
        ParagraphAlignment alignment = ToAlignment(justification);
        if (alignment == ParagraphAlignment.Left)
        {
            // Left alignment is expressed by removing paragraph property 1020 from the current
            // paragraph instead of setting it.
            builder.CurrentParagraph.GetParaPr().Remove(1020);
            return;
        }
        builder.ParagraphFormat.Alignment = alignment;
    }

    private void ApplyDefaults()
    {
        Style normal = document.Styles[StyleIdentifier.Normal];
        normal.ParagraphFormat.WidowControl = false;
        normal.ParagraphFormat.AddSpaceBetweenFarEastAndAlpha = false;
        normal.ParagraphFormat.AddSpaceBetweenFarEastAndDigit = false;
        CompatibilityOptions compatibility = DocumentCompat.ApplyCompatibilityOptions(document);
        compatibility.SuppressTopSpacingWP = true;
        compatibility.NoColumnBalance = true;
        PageSetup pageSetup = document.FirstSection.PageSetup;
        pageSetup.PaperSize = PaperSize.Letter;
        pageSetup.TopMargin = DocumentCompat.ToPoints(1200);
        pageSetup.BottomMargin = DocumentCompat.ToPoints(1200);
        pageSetup.LeftMargin = DocumentCompat.ToPoints(1200);
        pageSetup.RightMargin = DocumentCompat.ToPoints(1200);
        pageSetup.HeaderDistance = pageSetup.TopMargin;
        pageSetup.FooterDistance = pageSetup.BottomMargin;
        pageSetup.TextColumns.Spacing = DocumentCompat.ToPoints(600);
    }

    private static ParagraphAlignment ToAlignment(int value)
    {
        // Any code other than 1, 2 or 3, including 0, maps to left.
        switch (value)
        {
            case 1:
                return ParagraphAlignment.Justify;
            case 2:
                return ParagraphAlignment.Center;
            case 3:
                return ParagraphAlignment.Right;
            default:
                return ParagraphAlignment.Left;
        }
    }
}
