/*
 * Converts a byte-coded text stream into document nodes through a DocumentBuilder. ProcessRange
 * walks the bytes and sorts them by value: below 128 are characters, 128–207 are one-byte codes,
 * 208–239 start length-prefixed records parsed by RecordHeader2, and 240 and above are fixed
 * codes. Each path updates shared fields such as pending text, the field and TOC buffers, tab and
 * indent positions and the current table. Characters collect in pendingText and reach the builder
 * only through FlushText, so formatting changes flush first to keep the old formatting on earlier
 * text. FinishDocument must follow the last ProcessRange call to close an open table and write
 * what remains.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Tables;

internal sealed partial class RtfDocumentWriter3
{
    /// <summary>
    /// Records a tab met in the current line: its position in source units, its alignment, and the
    /// position of the tab before it in the same line (-1 if none), so AddTabStop can clear stops
    /// lying between the two.
    /// </summary>
    private sealed class TabStopEntry
    {
        internal readonly int Position;
        internal readonly TabAlignment Alignment;
        internal readonly int PreviousPosition;
        internal TabStopEntry(int position, TabAlignment alignment, int previousPosition)
        {
            this.Position = position;
            this.Alignment = alignment;
            this.PreviousPosition = previousPosition;
        }
    }

    /// <summary>
    /// One stop from a tab settings record; when IsRelative is set, ApplyTabStops adds Position to
    /// the current left position instead of using it as an absolute position.
    /// </summary>
    private sealed class TabStopSpec
    {
        internal readonly int Position;
        internal readonly TabAlignment Alignment;
        internal readonly bool IsRelative;
        internal TabStopSpec(int position, TabAlignment alignment, bool isRelative)
        {
            this.Position = position;
            this.Alignment = alignment;
            this.IsRelative = isRelative;
        }
    }

    private readonly RtfReader reader;
    /// <summary>
    /// Raw byte stream taken once from the reader; every record offset, code position and style
    /// segment bound indexes into this array.
    /// </summary>
    private readonly byte[] data;
    private readonly DocumentBuilder builder;
    /// <summary>
    /// When false, section and page-layout records are ignored or reduced to paragraph breaks, and
    /// the reader is never told that content exists.
    /// </summary>
    private readonly bool processPageLayout;
    /// <summary>
    /// Characters waiting to be written; consecutive characters with the same formatting become a
    /// single Write call when FlushText runs.
    /// </summary>
    private readonly StringBuilder pendingText;
    /// <summary>
    /// Centre and right tabs met in the current line; cleared by ResetLineState and turned into tab
    /// stops by ApplyParagraphLayout through AddTabStop.
    /// </summary>
    private readonly List<TabStopEntry> alignedTabs = new List<TabStopEntry>();
    /// <summary>
    /// Left tabs produced by indent changes after text began; they carry the previous tab position
    /// so AddTabStop can clear the span between them.
    /// </summary>
    private readonly List<TabStopEntry> indentTabs = new List<TabStopEntry>();
    /// <summary>
    /// Geometry from a format record, held until the first row record moves it to currentTable; a
    /// non-null currentTable means cells are open.
    /// </summary>
    private TableGeometry pendingTable;
    private TableGeometry currentTable;
    /// <summary>
    /// Spacing in twips read from the row record, defaulting to 120 above and 58 below; a positive
    /// top value adds a spacer paragraph in each new cell, a positive bottom value becomes
    /// SpaceAfter on the cell's last paragraph.
    /// </summary>
    private int cellTopSpacing;
    private int cellBottomSpacing;
    /// <summary>
    /// The paragraph's value under key 1020 as it stood before the table began, restored by
    /// EndTable after the table closes.
    /// </summary>
    private object savedParagraphValue;
    /// <summary>
    /// Nesting count of hidden spans opened and closed by 0xF1 codes; while it is above zero,
    /// ProcessRange skips everything except further 0xF1 codes.
    /// </summary>
    private int hiddenDepth;
    /// <summary>
    /// Non-null while a field is open; characters go here instead of pendingText and become the
    /// field result in EndField.
    /// </summary>
    private StringBuilder fieldResult;
    /// <summary>
    /// Non-null between the start and end TOC entry records; characters are copied here in addition
    /// to their normal destination.
    /// </summary>
    private StringBuilder tocEntryText;
    private int tocEntryLevel;
    /// <summary>
    /// Built when a TOC entry closes and inserted as a code-only field right after the next
    /// paragraph break, then reset to null.
    /// </summary>
    private string tocEntryCode;
    /// <summary>
    /// Format for the next date field; ReadDateFormat replaces it and falls back to this same
    /// initial value when a record yields no characters.
    /// </summary>
    private string dateFormat = StringTable2.Lookup(-2076682202);
    /// <summary>
    /// Heading style applied to the current paragraph; RemoveStyleDuplicates uses it to drop
    /// settings that repeat the style, and EndParagraph clears it.
    /// </summary>
    private Style headingStyle;
    private bool inHyperlink;
    /// <summary>
    /// Set by display records only while inside a hyperlink; it blocks format records and attribute
    /// codes so they do not alter the hyperlink's run formatting.
    /// </summary>
    private bool suppressFormatting;
    /// <summary>
    /// Marks that a paragraph-anchored box set exact line spacing, so ResetParagraphFormat removes
    /// that spacing once and no more.
    /// </summary>
    private bool exactLineSpacingSet;
    /// <summary>
    /// Font size is baseFontSize times fontSizeScale; keeping them apart lets a size attribute
    /// scale the size set by a font record and later return to it.
    /// </summary>
    private double baseFontSize;
    private double fontSizeScale = 1d;
    /// <summary>
    /// tabStops holds the active tab settings; pendingTabStops holds settings read after text began
    /// in the paragraph and takes over at the next paragraph break.
    /// </summary>
    private List<TabStopSpec> tabStops;
    private List<TabStopSpec> pendingTabStops;
    /// <summary>
    /// When set, FlushText and EndParagraph wrap their writes in a revision tracking session.
    /// </summary>
    private bool trackRevisions;
    /// <summary>
    /// Single and double underline are tracked apart so ApplyUnderline can let double win and
    /// restore single when double ends.
    /// </summary>
    private bool underline;
    private bool doubleUnderline;
    /// <summary>
    /// keepWithNextActive follows the start and end records; keepTogether latches it per paragraph,
    /// so the paragraph where the span ends still keeps together.
    /// </summary>
    private bool keepWithNextActive;
    private bool keepTogether;
    /// <summary>
    /// True once a character reaches pendingText in the current line; it decides whether tab
    /// records set the first-line and left indents or act as tab characters.
    /// </summary>
    private bool hasText;
    /// <summary>
    /// Positions in source units, -1 meaning unset; ResetLineState clears them at every paragraph
    /// start.
    /// </summary>
    private int firstLinePosition;
    /// <summary>
    /// Offsets from line records; unlike the position fields above, ResetLineState leaves them as
    /// they are, so they carry into later paragraphs.
    /// </summary>
    private int firstLineOffset;
    private int leftMarginAdjust;
    private int rightMarginAdjust;
    private int leftIndentPosition;
    private int lastTabPosition;
    /// <summary>
    /// Scale factors indexed by attribute codes 0 to 4; SetAttribute and DefineHeadingStyle both
    /// read this table.
    /// </summary>
    private static readonly double[] SizeFactors = new double[] { 2d, 1.5d, 1.2d, 0.8d, 0.6d };

    /// <summary>
    /// Takes the builder's current font size as the base size before any font record changes it.
    /// </summary>
    internal RtfDocumentWriter3(RtfReader reader, DocumentBuilder builder, bool processPageLayout)
    {
        this.reader = reader;
        this.data = reader.GetData();
        this.builder = builder;
        this.processPageLayout = processPageLayout;
        this.pendingText = new StringBuilder();
        this.baseFontSize = builder.Font.Size;
        // Puts the line positions into their unset -1 state so the first paragraph starts from the
        // margins.
        ResetLineState();
    }

    /// <summary>
    /// Decodes the half-open range from start to end; all state lives in fields, so successive
    /// ranges can be fed through repeated calls.
    /// </summary>
    internal void ProcessRange(int start, int end)
    {
        int x = start;
        while (x < end)
        {
            int y = this.data[x];
            // Inside a hidden span every item except an 0xF1 code is stepped over by length alone,
            // so only 0xF1 can open or close spans there.
            if (this.hiddenDepth > 0 && y != 0xF1)
            {
                x = SkipHidden(x, end);
                continue;
            }
            // Bytes 1 to 31 map to accented characters; a zero byte is consumed and produces
            // nothing.
            if (y < 32)
            {
                if (y != 0)
                {
                    this.AppendChar(CharacterMap.GetAccentedChar(y));
                }
                x++;
                continue;
            }
            if (y < 128)
            {
                int em;
                // Printable ASCII passes through unchanged, except byte 45, which is written as
                // control character 30.
                if (y != 45)
                {
                    em = (ushort)y;
                }
                else
                {
                    em = 30;
                }
                this.AppendChar((char)em);
                x++;
                continue;
            }
            if (y < 208)
            {
                this.HandleSingleByteCode(y);
                x++;
                continue;
            }
            // A record's length is added even when parsing returns null, so an unrecognised record
            // is skipped whole rather than byte by byte.
            if (y < 240)
            {
                int length;
                RecordHeader2 record = RecordHeader2.Parse(this.data, x, end, out length);
                if (record != null)
                {
                    this.HandleRecord(record);
                }
                x = x + length;
                continue;
            }
            // HandleFixedCode returns the next position itself because fixed codes vary in length.
            x = HandleFixedCode(x, end);
        }
    }

    /// <summary>
    /// The table is closed before the final flush because EndTable writes the last cell's text
    /// itself; the last paragraph then gets its layout without a new paragraph being inserted.
    /// </summary>
    internal void FinishDocument()
    {
        if (this.currentTable != null)
        {
            EndTable();
        }
        FlushText();
        ApplyParagraphLayout();
        RemoveStyleDuplicates();
    }

    /// <summary>
    /// Empty means no characters gathered in this line and no nodes already written into the
    /// builder's current paragraph.
    /// </summary>
    internal bool IsParagraphEmpty()
    {
        return !this.hasText && !this.builder.CurrentParagraph.HasChildNodes;
    }

    /// <summary>
    /// Codes 128 and 207 give a space, 129 a no-break space, 130 and 131 control character 31, 132
    /// a hyphen and 204 a paragraph break; other codes in 128–207 are dropped.
    /// </summary>
    private void HandleSingleByteCode(int code)
    {
        switch (code)
        {
            case 128:
                this.AppendChar(' ');
                return;
            case 129:
                this.AppendChar('\u00A0');
                return;
            case 130:
            case 131:
                this.AppendChar('\u001F');
                return;
            case 132:
                this.AppendChar('-');
                return;
            case 204:
                this.EndParagraph(false);
                return;
            case 207:
                this.AppendChar(' ');
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Dispatches on the marker byte; markers 210, 214 and 216 go straight to the reader only when
    /// page layout is processed, and unknown markers are ignored.
    /// </summary>
    private void HandleRecord(RecordHeader2 record)
    {
        switch (record.Marker)
        {
            case 208:
                HandleBreakRecord(record);
                break;
            case 209:
                HandlePageRecord(record);
                break;
            case 211:
                HandleLineRecord(record);
                break;
            case 212:
                this.HandleFormatRecord(record);
                break;
            case 224:
                HandleTabRecord(record);
                break;
            case 210:
            case 214:
            case 216:
                if (this.processPageLayout)
                {
                    this.reader.ApplyPageRecord(record);
                }
                break;
            case 218:
                HandleFieldRecord(record);
                break;
            case 221:
                this.HandleDisplayRecord(record);
                break;
            case 223:
                HandleBoxRecord(record);
                break;
            default:
                break;
        }
    }

    private void HandleBreakRecord(RecordHeader2 record)
    {
        switch (record.Version)
        {
            case 1:
            case 2:
                this.AppendChar(' ');
                break;
            // With page layout on, the section is split at the start of the current paragraph,
            // after the space has been added.
            case 3:
                this.AppendChar(' ');
                if (this.processPageLayout)
                {
                    SplitSectionAtParagraph();
                }
                break;
            case 4:
            case 5:
                this.EndParagraph(false);
                break;
            // The paragraph format is kept only when a new section follows, and StartSection then
            // resets it in any case.
            case 6:
                this.EndParagraph(this.processPageLayout);
                if (this.processPageLayout)
                {
                    StartSection(false);
                }
                break;
            case 7:
            case 8:
                this.EndParagraph(false);
                this.builder.InsertBreak(BreakType.ColumnBreak);
                break;
            case 23:
                this.EndParagraph(false);
                break;
            // An empty paragraph is not ended before a continuous section starts, so no blank
            // paragraph appears before the break.
            case 9:
                if (!this.processPageLayout)
                {
                    this.EndParagraph(false);
                }
                else
                {
                    if (!IsParagraphEmpty())
                    {
                        this.EndParagraph(true);
                    }
                    StartSection(true);
                }
                break;
            // Inside a table this moves to the next cell; outside it acts as a plain paragraph
            // break.
            case 10:
                if (this.currentTable != null)
                {
                    NextCell(record);
                }
                else
                {
                    this.EndParagraph(false);
                }
                break;
            default:
                // Versions 11–16 start a row, opening the table if none is open; versions 17–19
                // close the table.
                if (record.Version >= 11 && record.Version <= 16)
                {
                    StartTableRow(record);
                    break;
                }
                if (record.Version >= 17 && record.Version <= 19)
                {
                    EndTable();
                }
                break;
        }
    }

    /// <summary>
    /// Version 6 sets widow control from its first byte, nonzero meaning on, even when page layout
    /// is off; other versions reach the reader only with page layout on.
    /// </summary>
    private void HandlePageRecord(RecordHeader2 record)
    {
        if (record.Version == 6)
        {
            if (record.HasBytes(1))
            {
                this.builder.ParagraphFormat.WidowControl = record.ReadByte(0) != 0;
            }
        }
        else
        {
            if (this.processPageLayout)
            {
                this.reader.ApplyPageRecord(record);
            }
        }
    }

    private void HandleLineRecord(RecordHeader2 record)
    {
        switch (record.Version)
        {
            case 1:
                if (!record.HasBytes(4))
                {
                    break;
                }
                // The value is 16.16 fixed point in lines: 0x00018000 reads as 98304 / 65536 = 1.5
                // lines.
                SetLineSpacing(DocumentCompat.ReadUInt32At(this.data, record.DataStart) / 65536d);
                break;
            case 4:
                ReadTabSettings(record);
                break;
            case 5:
                if (!record.HasBytes(1))
                {
                    break;
                }
                SetAlignment(record.ReadByte(0));
                break;
            case 11:
                if (!record.HasBytes(2))
                {
                    break;
                }
                // The cast to short makes the offset signed, so 0xFFF6 becomes -10 and places the
                // first line left of the margin.
                this.firstLineOffset = (short)record.ReadShort(0);
                break;
            case 12:
                if (!record.HasBytes(2))
                {
                    break;
                }
                this.leftMarginAdjust = (short)record.ReadShort(0);
                break;
            case 13:
                if (!record.HasBytes(2))
                {
                    break;
                }
                this.rightMarginAdjust = (short)record.ReadShort(0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Byte 0 is 1 for relative positions, bytes 1–2 hold an offset subtracted from relative
    /// positions, byte 3 holds the entry count, then 3-byte entries of a type byte and a position
    /// follow.
    /// </summary>
    private void ReadTabSettings(RecordHeader2 record)
    {
        if (!record.HasBytes(4))
        {
            return;
        }
        bool relative = record.ReadByte(0) == 1;
        int offset = record.ReadShort(1);
        int count = record.ReadByte(3);
        List<TabStopSpec> list = new List<TabStopSpec>();
        int x = 4;
        int y = 0;
        TabAlignment alignment = TabAlignment.Left;
        // The loop stops after count entries or at the first entry that does not fit in the data.
        for (int index = 0; index < count && record.HasBytes(x + 3); index++)
        {
            int type = record.ReadByte(x);
            int position = record.ReadShort(x + 1);
            x += 3;
            // A type with bit 0x80 set repeats: its low seven bits give how many stops to add,
            // each one step further than the last with the last alignment. A stop at 720 followed
            // by a repeat of 3 with step 720 adds 1440, 2160 and 2880; a repeat before any plain
            // stop adds nothing.
            if ((type & 0x80) != 0)
            {
                for (int repeat = 0; repeat < (type & ~0x80) && list.Count > 0; repeat++)
                {
                    y += position;
                    list.Add(new TabStopSpec(relative ? (y - offset) : y, alignment, relative));
                }
            }
            else
            {
                // A plain entry resets the running position so later repeat entries step from it.
                y = position;
                alignment = ToTabAlignment(type);
                list.Add(new TabStopSpec(relative ? (position - offset) : position, alignment, relative));
            }
        }
        // Once the paragraph has text, the new settings wait for the next paragraph so text
        // already written keeps its tabs.
        if (this.hasText)
        {
            this.pendingTabStops = list;
        }
        else
        {
            this.tabStops = list;
            ApplyTabStops();
        }
    }

    private void HandleFormatRecord(RecordHeader2 record)
    {
        if (this.suppressFormatting)
        {
            return;
        }
        switch (record.Version)
        {
            // Version 5 with a zero first byte inserts an advance field whose code holds the
            // signed value from bytes 1–2 converted to points and truncated to an integer.
            case 5:
                if (!record.HasBytes(3) || record.ReadByte(0) != 0)
                {
                    break;
                }
                InsertCodeOnlyField(FieldType.FieldAdvance, string.Format(StringTable2.Lookup(-2076682117), (int)DocumentCompat.ToPoints(record.ReadShort(1))));
                break;
            // The stored level is zero-based, so a level byte of 0 gives entry level 1; a missing
            // byte also gives level 1.
            case 10:
                this.tocEntryText = new StringBuilder();
                this.tocEntryLevel = record.ReadOrDefault(0, 0) + 1;
                break;
            // Closing builds the entry code from level and collected text; an end with no open
            // entry is ignored.
            case 11:
                if (this.tocEntryText == null)
                {
                    break;
                }
                this.tocEntryCode = string.Format(StringTable2.Lookup(-2076682129), this.tocEntryLevel, this.tocEntryText);
                this.tocEntryText = null;
                break;
            case 26:
            case 27:
                // Flushing first makes the previous font apply to the text already gathered.
                FlushText();
                AssemblyDisplayName font = reader.GetResources().GetFont(record.FirstId);
                if (font != null)
                {
                    SetFontName(font.GetName());
                }
                if (record.HasBytes(2) && record.ReadShort(0) > 0)
                {
                    // The converted size is rounded to the nearest half point: 11.3 doubles to
                    // 22.6, rounds to 23 and halves to 11.5; 11.25 doubles to 22.5, which rounds
                    // away from zero to 23.
                    this.baseFontSize = Math.Round(DocumentCompat.ToPointsFromFiftieths(record.ReadShort(0)) * 2d, MidpointRounding.AwayFromZero) / 2d;
                    ApplyFontSize();
                }
                break;
            case 38:
                // Version 38 starts a keep-with-next span and marks the current paragraph
                // keep-together; version 39 ends the span but leaves keepTogether set for this
                // paragraph.
                this.keepWithNextActive = true;
                this.keepTogether = true;
                break;
            case 39:
                this.keepWithNextActive = false;
                break;
            case 42:
                // Each of the three geometry values is zero when the record is too short to hold
                // it.
                this.pendingTable = new TableGeometry(record.ReadOrDefault(1, 0), !record.HasBytes(4) ? 0 : record.ReadShort(2), record.ReadOrDefault(8, 0));
                break;
            case 44:
                // Adds a column to the pending geometry; ignored when no table is pending or the
                // record is shorter than 7 bytes.
                if (this.pendingTable == null || !record.HasBytes(7))
                {
                    break;
                }
                this.pendingTable.SetColumn(record.ReadShort(1), record.ReadShort(3), record.ReadShort(5));
                break;
            case 32:
                // Version 32 opens a field that collects following characters; version 33 closes
                // it as a date field using the current date format.
                StartField();
                break;
            case 33:
                EndField(StringTable2.Lookup(-2076682165) + this.dateFormat + StringTable2.Lookup(-2076873935));
                break;
            case 34:
                this.dateFormat = ReadDateFormat(record);
                break;
            case 28:
                if (!record.HasBytes(2))
                {
                    break;
                }
                FlushText();
                // The two bytes form a two-letter code looked up as a language id; id 0x409 clears
                // font key 380 instead of setting a locale, and 0 leaves the locale unchanged.
                int languageId = DocumentCompat.GetLanguageId("" + (char)record.ReadByte(0) + (char)record.ReadByte(1));
                if (languageId == 0x409)
                {
                    ClearFontAttribute(380);
                }
                else
                {
                    if (languageId != 0)
                    {
                        this.builder.Font.LocaleId = languageId;
                    }
                }
                break;
            case 24:
                if (!record.HasBytes(3))
                {
                    break;
                }
                FlushText();
                // The three bytes are used as red, green and blue in that order.
                this.builder.Font.Color = Color.FromArgb(record.ReadByte(0), record.ReadByte(1), record.ReadByte(2));
                break;
            case 52:
                FlushText();
                // Versions 52 and 55 open and close a hyperlink: the character style is applied
                // and inHyperlink set, then font key 50 is cleared and the flag reset.
                this.builder.Font.Style = GetHyperlinkStyle();
                this.inHyperlink = true;
                break;
            case 55:
                FlushText();
                ClearFontAttribute(50);
                this.inHyperlink = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Version 4 applies a heading style; versions 0 and 2 suppress formatting only inside a
    /// hyperlink, and versions 1 and 3 lift suppression.
    /// </summary>
    private void HandleDisplayRecord(RecordHeader2 record)
    {
        switch (record.Version)
        {
            case 4:
                ApplyHeadingStyle(record.FirstId);
                break;
            case 0:
            case 2:
                this.suppressFormatting = this.inHyperlink;
                break;
            case 1:
            case 3:
                this.suppressFormatting = false;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Versions 4 and 5 open and close a field with a fixed code string; its result is whatever
    /// characters were collected in between.
    /// </summary>
    private void HandleFieldRecord(RecordHeader2 record)
    {
        switch (record.Version)
        {
            case 4:
                StartField();
                break;
            case 5:
                EndField(StringTable2.Lookup(-2076809559));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Version 1 inserts a picture; version 3 with at least 40 data bytes inserts an unstroked
    /// shaded rectangle behind the text; other versions are ignored.
    /// </summary>
    private void HandleBoxRecord(RecordHeader2 record)
    {
        if (record.Version == 1)
        {
            InsertPicture(record);
        }
        else
        {
            if (record.Version != 3 || !record.HasBytes(40))
            {
                return;
            }
            FlushText();
            int height = record.ReadShort(24);
            Shape box = new Shape(this.builder.Document, ShapeType.Rectangle);
            box.Width = DocumentCompat.ToPoints(record.ReadShort(26));
            box.Height = DocumentCompat.ToPoints(height);
            box.WrapType = WrapType.None;
            box.BehindText = true;
            box.Stroked = false;
            // Byte 38 is a darkness percentage turned into a grey level: 25 gives 255 - 6375 / 100
            // = 255 - 63 = 192.
            int shade = 255 - record.ReadByte(38) * 255 / 100;
            box.FillColor = Color.FromArgb(shade, shade, shade);
            // Byte 17 equal to 9 centres the box in the column; otherwise it sits at an absolute
            // left offset on the page.
            if (record.ReadByte(17) == 9)
            {
                box.RelativeHorizontalPosition = RelativeHorizontalPosition.Column;
                box.HorizontalAlignment = HorizontalAlignment.Center;
            }
            else
            {
                box.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
                box.Left = DocumentCompat.ToPoints(record.ReadShort(18));
            }
            // Byte 21 equal to 2 anchors the box at the top of the paragraph and sets exact line
            // spacing to the box height; exactLineSpacingSet lets ResetParagraphFormat remove that
            // spacing later.
            if (record.ReadByte(21) == 2)
            {
                box.RelativeVerticalPosition = RelativeVerticalPosition.Paragraph;
                box.Top = 0d;
                this.builder.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
                this.builder.ParagraphFormat.LineSpacing = DocumentCompat.ToPoints(height);
                this.exactLineSpacingSet = true;
            }
            else
            {
                box.RelativeVerticalPosition = RelativeVerticalPosition.Page;
                box.Top = DocumentCompat.ToPoints(record.ReadShort(22));
            }
            this.builder.InsertNode(box);
        }
    }

    /// <summary>
    /// Uses the first record id that yields picture data and parses a metafile header from it; only
    /// the header's width and height come from that data, while the image content comes from
    /// MetafileHeader.GetTemplate.
    /// </summary>
    private void InsertPicture(RecordHeader2 record)
    {
        MetafileHeader header = null;
        foreach (int id in record.Ids)
        {
            byte[] bytes = reader.GetResources().GetPictureData(this.data, id);
            if (bytes != null)
            {
                header = MetafileHeader.Parse(bytes);
                break;
            }
        }
        if (header == null)
        {
            return;
        }
        Shape image = new Shape(this.builder.Document, ShapeType.Image);
        image.WrapType = WrapType.Inline;
        image.ImageData.ImageBytes = MetafileHeader.GetTemplate();
        // The aspect ratio is unlocked while width and height are set separately and locked again
        // afterwards.
        image.AspectRatioLocked = false;
        image.Width = header.WidthPoints();
        image.Height = header.HeightPoints();
        image.AspectRatioLocked = true;
        Paragraph pictureParagraph = new Paragraph(this.builder.Document);
        pictureParagraph.AppendChild(image);
        Paragraph current = this.builder.CurrentParagraph;
        // The picture paragraph goes before the current one, so the builder's position and pending
        // text stay where they were.
        current.ParentNode.InsertBefore(pictureParagraph, current);
    }

    /// <summary>
    /// Reads 16-bit units from data offset 2 until a zero unit or the end of data; three codes
    /// become format tokens, values below 0xF000 are literal characters and the rest are dropped.
    /// With nothing collected it returns the initial default format.
    /// </summary>
    private static string ReadDateFormat(RecordHeader2 record)
    {
        StringBuilder sb = new StringBuilder();
        for (int x = 2; record.HasBytes(x + 2); x += 2)
        {
            int y = record.ReadShort(x);
            if (y == 0)
            {
                break;
            }
            switch (y)
            {
                case 64004:
                    sb.Append('d');
                    break;
                case 64008:
                    sb.Append(StringTable2.Lookup(-2076956640));
                    break;
                case 64016:
                    sb.Append(StringTable2.Lookup(-2076956667));
                    break;
                default:
                    if (y < 0xF000)
                    {
                        sb.Append((char)y);
                    }
                    break;
            }
        }
        if (sb.Length > 0)
        {
            return sb.ToString();
        }
        return StringTable2.Lookup(-2076682202);
    }

    private void StartField()
    {
        // Flushing first keeps the preceding text out of the field result.
        FlushText();
        this.fieldResult = new StringBuilder();
    }

    /// <summary>
    /// An end with no open field does nothing; otherwise the field is inserted with the collected
    /// result and closed.
    /// </summary>
    private void EndField(string code)
    {
        if (this.fieldResult == null)
        {
            return;
        }
        this.builder.InsertField(code, this.fieldResult.ToString());
        this.fieldResult = null;
    }

    /// <summary>
    /// The style data's version selects the heading level, 1 giving Heading1 and 2 giving Heading2;
    /// missing data or version 0 leaves the paragraph unchanged. The style is redefined from the
    /// data each time it is applied.
    /// </summary>
    private void ApplyHeadingStyle(int id)
    {
        SegmentTable styleData = reader.GetResources().GetStyle(this.data, id);
        if (styleData == null || styleData.GetVersion() == 0)
        {
            return;
        }
        FlushText();
        Style style = this.builder.Document.Styles[StyleIdentifier.Heading1 + styleData.GetVersion() - 1];
        this.DefineHeadingStyle(style, styleData);
        this.builder.ParagraphFormat.Style = style;
        this.headingStyle = style;
    }

    /// <summary>
    /// Rebuilds the style on top of Normal: segment 0 holds on-attribute codes, segment 1 holds tab
    /// records.
    /// </summary>
    private void DefineHeadingStyle(Style style, SegmentTable styleData)
    {
        Style normal = this.builder.Document.Styles[StyleIdentifier.Normal];
        style.ParagraphFormat.ClearFormatting();
        style.Font.ClearFormatting();
        style.BaseStyleName = normal.Name;
        style.NextParagraphStyleName = normal.Name;
        style.ParagraphFormat.OutlineLevel = OutlineLevel.Level1 + (styleData.GetVersion() - 1);
        double factor = 1d;
        // Looks for the three-byte pattern 0xF2, attribute, 0xF2; after a match the index jumps
        // past it.
        for (int x = styleData.GetStart(0), end = styleData.GetEnd(0); x + 3 <= end; x++)
        {
            if (this.data[x] != 0xF2 || this.data[x + 2] != 0xF2)
            {
                continue;
            }
            int attribute = this.data[x + 1];
            // Attributes 0–4 choose a size factor, the last one found winning; 12, 8 and 14 set
            // bold, italic and underline.
            if (attribute < SizeFactors.Length)
            {
                factor = SizeFactors[attribute];
            }
            else if (attribute == 12)
            {
                style.Font.Bold = style.Font.BoldBi = true;
            }
            else if (attribute == 8)
            {
                style.Font.Italic = style.Font.ItalicBi = true;
            }
            else if (attribute == 14)
            {
                style.Font.Underline = Underline.Single;
            }
            x = x + 2;
        }
        if (factor != 1d)
        {
            // The size is Normal's size times the factor, floored to a half point: Normal at 11
            // with factor 1.5 gives floor(33.001) / 2 = 16.5, the 0.001 keeping values just under
            // a half step from dropping a step.
            style.Font.Size = style.Font.SizeBi = Math.Floor(normal.Font.Size * factor * 2d + 0.001d) / 2d;
        }
        int position = styleData.GetStart(1);
        int limit = styleData.GetEnd(1);
        while (position < limit)
        {
            // Only bytes 208–239 start records; everything else in the segment is stepped over one
            // byte at a time.
            if (this.data[position] < 208 || this.data[position] >= 240)
            {
                position++;
                continue;
            }
            int length;
            RecordHeader2 record = RecordHeader2.Parse(this.data, position, limit, out length);
            position += length;
            if (record != null && record.Marker == 224 && record.HasBytes(2))
            {
                // High nibbles 0x40 and 0x80 give centre and right stops, positioned by the last
                // two data bytes measured from the base left margin.
                int type = record.Version & 0xF0;
                if (type == 0x40 || type == 0x80)
                {
                    int tabPosition = record.ReadShort(record.DataLimit - record.DataStart - 2);
                    style.ParagraphFormat.TabStops.Add(new TabStop(DocumentCompat.ToPoints(tabPosition - this.reader.GetBaseLeftMargin()), type == 0x80 ? TabAlignment.Right : TabAlignment.Center, TabLeader.None));
                }
            }
        }
    }

    /// <summary>
    /// Drops formatting on the current paragraph that only repeats the heading style: equal direct
    /// run values on inline children and the paragraph mark, and tab stops matching a style stop in
    /// position and alignment.
    /// </summary>
    private void RemoveStyleDuplicates()
    {
        if (this.headingStyle == null)
        {
            return;
        }
        Paragraph paragraph = this.builder.CurrentParagraph;
        foreach (Node node in paragraph.GetChildNodes(NodeType.Any, false))
        {
            if (node is Inline)
            {
                RemoveInheritedValues(((Inline)node).GetRunProperties(), this.headingStyle.GetRunProperties());
            }
        }
        RemoveInheritedValues(paragraph.GetBreakRunProperties(), this.headingStyle.GetRunProperties());
        TabStopCollection paragraphTabs = this.builder.ParagraphFormat.TabStops;
        TabStopCollection styleTabs = this.headingStyle.ParagraphFormat.TabStops;
        for (int x = 0; x < styleTabs.Count; x++)
        {
            TabStop styleTab = styleTabs[x];
            int index = paragraphTabs.GetIndexByPosition(styleTab.Position);
            if (index >= 0 && paragraphTabs[index].Alignment == styleTab.Alignment)
            {
                paragraphTabs.RemoveByIndex(index);
            }
        }
    }

    /// <summary>
    /// Removes each key of inherited that target holds with an equal value; keys whose values
    /// differ stay on the target.
    /// </summary>
    private static void RemoveInheritedValues(FontProperties target, FontProperties inherited)
    {
        int count = inherited.GetCount();
        for (int x = 0; x < count; x++)
        {
            int key = inherited.GetKey(x);
            if (target.Contains(key) && object.Equals(target[key], inherited.GetValue(x)))
            {
                target.Remove(key);
            }
        }
    }

    /// <summary>
    /// Runs after a paragraph break, so the entry field lands at the start of the paragraph after
    /// the one where the entry closed.
    /// </summary>
    private void InsertTocEntry()
    {
        InsertCodeOnlyField(FieldType.FieldTOCEntry, this.tocEntryCode);
        this.tocEntryCode = null;
    }

    /// <summary>
    /// Writes a field start, the code text and a field end with no separator, giving a field with
    /// code and no result; both markers take the builder's current run properties.
    /// </summary>
    private void InsertCodeOnlyField(FieldType fieldType, string code)
    {
        FlushText();
        Document document = this.builder.Document;
        this.builder.InsertNode(new FieldStart(document, this.builder.GetRunProperties(), fieldType));
        this.builder.Write(code);
        this.builder.InsertNode(new FieldEnd(document, this.builder.GetRunProperties(), fieldType, false));
    }

    /// <summary>
    /// Reuses the named character style if it exists and otherwise creates it as blue with single
    /// underline, so all hyperlinks share one style.
    /// </summary>
    private Style GetHyperlinkStyle()
    {
        Style style = this.builder.Document.Styles[StringTable2.Lookup(-2076682093)];
        if (style == null)
        {
            style = this.builder.Document.Styles.Add(StyleType.Character, StringTable2.Lookup(-2076682093));
            style.Font.Color = Color.Blue;
            style.Font.Underline = Underline.Single;
        }
        return style;
    }

    /// <summary>
    /// Left alignment removes key 1020 from the paragraph instead of setting a value; other values
    /// are set directly.
    /// </summary>
    private void SetAlignment(int value)
    {
        ParagraphAlignment alignment = ToParagraphAlignment(value);
        if (alignment == ParagraphAlignment.Left)
        {
            this.builder.CurrentParagraph.GetParagraphProperties().Remove(1020);
        }
        else
        {
            this.builder.ParagraphFormat.Alignment = alignment;
        }
    }

    /// <summary>
    /// Exactly 1 line removes key 1650; other values become a multiple of 12 points, so 1.5 lines
    /// give 18.
    /// </summary>
    private void SetLineSpacing(double lines)
    {
        ParagraphFormat format = this.builder.ParagraphFormat;
        if (lines == 1d)
        {
            this.builder.CurrentParagraph.GetParagraphProperties().Remove(1650);
        }
        else
        {
            format.LineSpacingRule = LineSpacingRule.Multiple;
            format.LineSpacing = lines * 12d;
        }
    }

    /// <summary>
    /// The first row record opens a table from the pending geometry or an empty one, bounded by the
    /// left margin and the width between margins; each later row record ends the previous row.
    /// </summary>
    private void StartTableRow(RecordHeader2 record)
    {
        if (this.currentTable == null)
        {
            this.currentTable = this.pendingTable ?? new TableGeometry(0, 0, 0);
            this.pendingTable = null;
            this.currentTable.SetBounds(this.reader.GetLeftMargin(), this.reader.GetPageWidth() - this.reader.GetLeftMargin() - this.reader.GetRightMargin());
            // A non-empty paragraph is ended so the table does not start inside it.
            if (!IsParagraphEmpty())
            {
                this.EndParagraph(false);
            }
            FlushText();
            if (this.processPageLayout)
            {
                this.reader.SetHasContent(true);
            }
            this.savedParagraphValue = this.builder.CurrentParagraph.GetParagraphProperties()[1020];
            this.builder.StartTable();
        }
        else
        {
            this.FinishCellParagraph();
            this.builder.EndRow();
        }
        // Optional blocks are found by marker: 128 with 3 bytes of flags and height, 130 and 131
        // with 2 bytes each for top and bottom spacing; missing spacing blocks give 120 and 58
        // twips.
        int index = record.FindMarker(128, 3);
        int flags = index >= 0 ? record.ReadByte(index) : 0;
        int height = index >= 0 ? record.ReadShort(index + 1) : 0;
        index = record.FindMarker(130, 2);
        this.cellTopSpacing = index >= 0 ? DocumentCompat.ToTwips(record.ReadShort(index)) : 120;
        index = record.FindMarker(131, 2);
        this.cellBottomSpacing = index >= 0 ? DocumentCompat.ToTwips(record.ReadShort(index)) : 58;
        this.currentTable.StartRow();
        InsertCell(record);
        RowFormat rowFormat = this.builder.RowFormat;
        // Flag bit 2 gives the row a set height, and bit 16 makes it exact rather than a minimum;
        // without bit 2 the height is automatic.
        if ((flags & 2) != 0)
        {
            rowFormat.HeightRule = (flags & 16) == 0 ? HeightRule.AtLeast : HeightRule.Exactly;
            rowFormat.Height = DocumentCompat.ToPointsViaTwips(height);
        }
        else
        {
            rowFormat.HeightRule = HeightRule.Auto;
        }
    }

    private void NextCell(RecordHeader2 record)
    {
        this.FinishCellParagraph();
        this.InsertCell(record);
    }

    /// <summary>
    /// Finishes the last cell and row, then sets alignment, padding and indent from the geometry
    /// and removes all borders.
    /// </summary>
    private void EndTable()
    {
        this.FinishCellParagraph();
        this.builder.EndRow();
        Table table = this.builder.EndTable();
        table.Alignment = this.currentTable.GetAlignment();
        table.AllowAutoFit = false;
        table.PreferredWidth = PreferredWidth.Auto;
        // Padding comes from the gutter: a gutter of 100 gives floor(120) / 20 = 6 points on each
        // side.
        table.LeftPadding = Math.Floor(this.currentTable.GetGutter() * 1.2d) / 20d;
        table.RightPadding = table.LeftPadding;
        if (this.currentTable.HasIndent())
        {
            // The indent is the table's left edge relative to the base margin, plus the left
            // padding.
            table.LeftIndent = DocumentCompat.ToTwips(this.currentTable.GetLeft() - this.reader.GetBaseLeftMargin()) / 20d + table.LeftPadding;
        }
        table.ClearBorders();
        // currentTable is cleared before the resets, so GetOrigin and GetLeftPosition return
        // page-based positions to them again.
        this.currentTable = null;
        ResetParagraphFormat();
        ResetLineState();
        if (this.savedParagraphValue != null)
        {
            this.builder.CurrentParagraph.GetParagraphProperties()[1020] = this.savedParagraphValue;
        }
        else
        {
            this.builder.CurrentParagraph.GetParagraphProperties().Remove(1020);
        }
    }

    /// <summary>
    /// Marker 133 gives column and row spans in the low seven bits of two bytes, else 1 by 1; the
    /// geometry returns the merge state for the new cell.
    /// </summary>
    private void InsertCell(RecordHeader2 record)
    {
        int index = record.FindMarker(133, 2);
        CellMerge merge = index >= 0 ? this.currentTable.NextCell(record.ReadByte(index) & 127, record.ReadByte(index + 1) & 127) : this.currentTable.NextCell(1, 1);
        this.builder.InsertCell();
        CellFormat cellFormat = this.builder.CellFormat;
        cellFormat.Width = DocumentCompat.ToPointsViaTwips(this.currentTable.GetCellWidth());
        cellFormat.Borders.LineStyle = LineStyle.None;
        cellFormat.VerticalMerge = merge;
        index = record.FindMarker(132, 7);
        // The low two bits of marker 132's third byte pick vertical alignment: 1 centre, 2 bottom,
        // anything else top.
        cellFormat.VerticalAlignment = (index >= 0 ? (record.ReadByte(index + 2) & 3) : 0) switch { 2 => CellVerticalAlignment.Bottom, 1 => CellVerticalAlignment.Center, _ => CellVerticalAlignment.Top };
        this.ResetParagraphFormat();
        ResetLineState();
        this.builder.CurrentParagraph.GetParagraphProperties().Remove(1020);
        // When bit 2 of marker 132's first byte is set, the low three bits of its second byte give
        // the paragraph alignment.
        if (index >= 0 && (record.ReadByte(index) & 2) != 0)
        {
            SetAlignment(record.ReadByte(index + 1) & 7);
        }
        // A cell continuing a vertical merge gets no spacer; other cells get an empty exact-height
        // paragraph of cellTopSpacing twips before their text, so 120 twips give 6 points.
        if (this.cellTopSpacing > 0 && merge != CellMerge.Previous)
        {
            this.builder.InsertParagraph();
            Paragraph spacer = (Paragraph)this.builder.CurrentParagraph.PreviousSibling;
            spacer.GetParagraphProperties().Clear();
            spacer.ParagraphFormat.LineSpacingRule = LineSpacingRule.Exactly;
            spacer.ParagraphFormat.LineSpacing = this.cellTopSpacing / 20d;
        }
    }

    /// <summary>
    /// Bottom spacing becomes SpaceAfter on the cell's last paragraph: 58 twips give 2.9 points.
    /// </summary>
    private void FinishCellParagraph()
    {
        this.FlushText();
        this.ApplyParagraphLayout();
        if (this.cellBottomSpacing > 0)
        {
            this.builder.ParagraphFormat.SpaceAfter = this.cellBottomSpacing / 20d;
        }
    }

    /// <summary>
    /// Flag bit 64 makes the record ignored. The high nibble of Version gives the tab kind, and the
    /// position comes from the first two data bytes, or -1 when they are missing.
    /// </summary>
    private void HandleTabRecord(RecordHeader2 record)
    {
        if ((record.Flags & 64) != 0)
        {
            return;
        }
        int type = record.Version & 0xF0;
        int position = record.HasBytes(2) ? record.ReadShort(0) : -1;
        // Kinds 64 and 128 are centre and right tabs; their position comes from the last two data
        // bytes instead, and they are recorded with the previous tab position for AddTabStop.
        if (type == 64 || type == 128)
        {
            if (record.DataLimit - record.DataStart >= 2)
            {
                position = record.ReadShort(record.DataLimit - record.DataStart - 2);
            }
            if (position != -1)
            {
                TabAlignment alignment = type == 128 ? TabAlignment.Right : TabAlignment.Center;
                this.alignedTabs.Add(new TabStopEntry(position, alignment, this.lastTabPosition));
                this.lastTabPosition = position;
            }
            // Under an active underline, a centre tab is written as its own run with underline
            // cleared, and the underline is restored afterwards.
            if (type == 64)
            {
                if (this.underline || this.doubleUnderline)
                {
                    FlushText();
                    ClearFontAttribute(140);
                    AppendTab();
                    FlushText();
                    this.ApplyUnderline();
                    return;
                }
            }
            AppendTab();
            return;
        }
        // Before any text, a tab record only sets the first-line position, and kinds 48 and 112
        // also the left indent, so leading tabs become indents rather than tab characters.
        if (!this.hasText && position != -1)
        {
            if (type == 48 || type == 112)
            {
                this.leftIndentPosition = position;
            }
            this.firstLinePosition = position;
            return;
        }
        // After text, kinds 48 and 112 move the left indent and record a left tab running from the
        // previous tab, or the first-line position, to this one.
        if (type == 48 || type == 112)
        {
            if (position != -1)
            {
                this.leftIndentPosition = position;
                int previous = this.lastTabPosition != -1 ? this.lastTabPosition : GetFirstLinePosition();
                this.indentTabs.Add(new TabStopEntry(position, TabAlignment.Left, previous));
            }
        }
        if (position != -1)
        {
            this.lastTabPosition = position;
        }
        AppendTab();
    }

    /// <summary>
    /// Handles codes from 240 up and returns the position after the code; a code whose expected
    /// length does not fit before end is skipped without effect.
    /// </summary>
    private int HandleFixedCode(int position, int end)
    {
        int code = this.data[position];
        int length = GetFixedCodeLength(position, end);
        switch (code)
        {
            case 0xF0:
                if (length == 4)
                {
                    // 0xF0 carries an extended character in two bytes, passed to
                    // InsertExtendedCharacter in reverse order.
                    this.InsertExtendedCharacter(this.data[position + 2], this.data[position + 1]);
                }
                break;
            case 0xF1:
                // A second byte of 0 opens a hidden span and 1 closes one; closing never takes the
                // depth below zero.
                if (length == 5)
                {
                    if (this.data[position + 1] == 0)
                    {
                        this.hiddenDepth++;
                    }
                    else if (this.data[position + 1] == 1 && this.hiddenDepth > 0)
                    {
                        this.hiddenDepth--;
                    }
                }
                break;
            case 0xF2:
            case 0xF3:
                // 0xF2 turns the attribute on and 0xF3 off; the flush makes the change start
                // exactly here.
                if (length == 3)
                {
                    if (!this.suppressFormatting)
                    {
                        FlushText();
                        this.SetAttribute(this.data[position + 1], code == 0xF2);
                    }
                }
                break;
            default:
                break;
        }
        return position + length;
    }

    /// <summary>
    /// Steps over one item without acting on it: single bytes below 208, fixed codes by their
    /// length and records by the 16-bit length at offset 2. A record length under 4 or past end
    /// ends the scan at end, since the next item's position cannot be known.
    /// </summary>
    private int SkipHidden(int position, int end)
    {
        int code = this.data[position];
        if (code < 208)
        {
            return position + 1;
        }
        if (code >= 240)
        {
            return position + GetFixedCodeLength(position, end);
        }
        int length = position + 4 <= end ? DocumentCompat.ReadUInt16At(this.data, position + 2) : 0;
        if (length < 4 || position + length > end)
        {
            return end;
        }
        return position + length;
    }

    /// <summary>
    /// 0xF0 to 0xF3 have lengths 4, 5, 3 and 3. Any other code ends at the next equal byte within
    /// 32 bytes: 0xF5 at 10 with the next 0xF5 at 14 gives length 5; with no match it is one byte.
    /// Lengths past end are clipped.
    /// </summary>
    private int GetFixedCodeLength(int position, int end)
    {
        int code = this.data[position];
        int length;
        switch (code)
        {
            case 0xF0:
                length = 4;
                break;
            case 0xF1:
                length = 5;
                break;
            case 0xF2:
            case 0xF3:
                length = 3;
                break;
            default:
                length = 1;
                for (int x = position + 1; x < end && x - position < 32; x++)
                {
                    if (this.data[x] == code)
                    {
                        length = x - position + 1;
                        break;
                    }
                }
                break;
        }
        if (position + length > end)
        {
            return end - position;
        }
        return length;
    }

    private void SetAttribute(int attribute, bool on)
    {
        ZenbeMex.Font font = this.builder.Font;
        switch (attribute)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
                // Turning a size attribute off restores scale 1, not any earlier scale.
                this.fontSizeScale = on ? SizeFactors[attribute] : 1d;
                this.ApplyFontSize();
                break;
            case 5:
            case 6:
                if (on)
                {
                    FontEmphasis emphasis;
                    if (attribute == 5)
                    {
                        emphasis = FontEmphasis.Superscript;
                    }
                    else
                    {
                        emphasis = FontEmphasis.Subscript;
                    }
                    font.SetEmphasis(emphasis);
                }
                else
                {
                    // Turning attributes off removes their property keys rather than setting
                    // false, so the value falls back to what the paragraph inherits.
                    this.ClearFontAttribute(210);
                }
                break;
            case 7:
                if (on)
                {
                    font.Outline = true;
                }
                else
                {
                    this.ClearFontAttribute(90);
                }
                break;
            case 8:
                if (on)
                {
                    font.Italic = true;
                    font.ItalicBi = true;
                }
                else
                {
                    this.ClearFontAttribute(70);
                    this.ClearFontAttribute(260);
                }
                break;
            case 9:
                if (on)
                {
                    font.Shadow = true;
                }
                else
                {
                    this.ClearFontAttribute(100);
                }
                break;
            case 10:
                // Only records whether later flushed text and paragraph breaks are written as
                // tracked revisions.
                this.trackRevisions = on;
                break;
            case 11:
                this.doubleUnderline = on;
                this.ApplyUnderline();
                break;
            case 14:
                this.underline = on;
                this.ApplyUnderline();
                break;
            case 12:
                if (on)
                {
                    font.Bold = true;
                    font.BoldBi = true;
                }
                else
                {
                    this.ClearFontAttribute(60);
                    this.ClearFontAttribute(250);
                }
                break;
            case 13:
                if (on)
                {
                    font.StrikeThrough = true;
                }
                else
                {
                    this.ClearFontAttribute(80);
                }
                break;
            case 15:
                if (on)
                {
                    font.SmallCaps = true;
                }
                else
                {
                    this.ClearFontAttribute(110);
                }
                break;
            default:
                break;
        }
    }

    private void ApplyUnderline()
    {
        if (this.doubleUnderline)
        {
            this.builder.Font.Underline = Underline.Double;
        }
        else if (this.underline)
        {
            this.builder.Font.Underline = Underline.Single;
        }
        else
        {
            this.ClearFontAttribute(140);
        }
    }

    /// <summary>
    /// Removes a run property key from the builder's current formatting, and also from the
    /// paragraph mark's run properties when the builder sits at paragraph end, so the mark matches
    /// the text.
    /// </summary>
    private void ClearFontAttribute(int key)
    {
        ((IPropertyStore)this.builder).RemoveValue(key);
        if (this.builder.IsAtEndOfParagraph)
        {
            this.builder.CurrentParagraph.GetBreakRunProperties().Remove(key);
        }
    }

    /// <summary>
    /// A name equal to Normal's font name removes the four font name keys instead of setting the
    /// name.
    /// </summary>
    private void SetFontName(string name)
    {
        if (name == this.builder.Document.Styles[StyleIdentifier.Normal].Font.Name)
        {
            this.ClearFontAttribute(230);
            this.ClearFontAttribute(235);
            this.ClearFontAttribute(240);
            this.ClearFontAttribute(270);
        }
        else
        {
            this.builder.Font.Name = name;
        }
    }

    /// <summary>
    /// Size is floored to a half point: base 12 with factor 0.8 gives floor(19.201) / 2 = 9.5. A
    /// size equal to Normal's removes keys 190 and 350 instead of setting a value.
    /// </summary>
    private void ApplyFontSize()
    {
        double size = Math.Floor(this.baseFontSize * this.fontSizeScale * 2d + 0.001d) / 2d;
        if (size == this.builder.Document.Styles[StyleIdentifier.Normal].Font.Size)
        {
            this.ClearFontAttribute(190);
            this.ClearFontAttribute(350);
        }
        else
        {
            this.builder.Font.Size = size;
            this.builder.Font.SizeBi = size;
        }
    }

    /// <summary>
    /// A character goes to the TOC entry buffer when one is open, and then to either the field
    /// result or the pending text; only pending text counts as paragraph text and marks the
    /// document as having content.
    /// </summary>
    private void AppendChar(char value)
    {
        if (this.tocEntryText != null)
        {
            this.tocEntryText.Append(value);
        }
        if (this.fieldResult != null)
        {
            this.fieldResult.Append(value);
        }
        else
        {
            this.pendingText.Append(value);
            this.hasText = true;
            if (this.processPageLayout)
            {
                this.reader.SetHasContent(true);
            }
        }
    }

    private void AppendTab()
    {
        this.AppendChar('\t');
    }

    /// <summary>
    /// Writes pending characters as one run and empties the buffer; with tracking on, the write
    /// sits inside a revision session with a fixed author string and DateTime.MinValue.
    /// </summary>
    private void FlushText()
    {
        if (this.pendingText.Length == 0)
        {
            return;
        }
        if (this.trackRevisions)
        {
            this.builder.Document.StartTrackRevisions(StringTable2.Lookup(-2076937634), DateTime.MinValue);
        }
        this.builder.Write(this.pendingText.ToString());
        if (this.trackRevisions)
        {
            this.builder.Document.StopTrackRevisions();
        }
        this.pendingText.Length = 0;
    }

    /// <summary>
    /// Layout and style cleanup run before InsertParagraph because they act on the paragraph that
    /// the break closes; afterwards the new paragraph gets heading removal, any TOC entry, pending
    /// tab settings and, unless keepFormat, a format reset.
    /// </summary>
    private void EndParagraph(bool keepFormat)
    {
        FlushText();
        ApplyParagraphLayout();
        RemoveStyleDuplicates();
        if (this.trackRevisions)
        {
            this.builder.Document.StartTrackRevisions(StringTable2.Lookup(-2076937634), DateTime.MinValue);
        }
        this.builder.InsertParagraph();
        if (this.trackRevisions)
        {
            this.builder.Document.StopTrackRevisions();
        }
        if (this.headingStyle != null)
        {
            // Removing key 1000 drops the heading style carried over into the new paragraph.
            this.builder.CurrentParagraph.GetParagraphProperties().Remove(1000);
            this.headingStyle = null;
        }
        if (this.tocEntryCode != null)
        {
            InsertTocEntry();
        }
        if (this.pendingTabStops != null)
        {
            this.tabStops = this.pendingTabStops;
            this.pendingTabStops = null;
            ApplyTabStops();
        }
        if (!keepFormat)
        {
            ResetParagraphFormat();
        }
        ResetLineState();
    }

    private void StartSection(bool continuous)
    {
        FlushText();
        this.reader.InsertSectionBreak(this.builder, continuous);
        ResetParagraphFormat();
        ResetLineState();
    }

    /// <summary>
    /// Inserts a section break at the start of the current paragraph, so its content moves to the
    /// new section, then restores the run formatting and copies the current left and right indents
    /// onto the last paragraph of the previous section.
    /// </summary>
    private void SplitSectionAtParagraph()
    {
        FlushText();
        var runProperties = this.builder.GetRunProperties();
        Paragraph paragraph = this.builder.CurrentParagraph;
        if (paragraph.HasChildNodes)
        {
            this.builder.MoveTo(paragraph.FirstChild);
        }
        this.reader.InsertSectionBreak(this.builder, false);
        this.builder.MoveTo(this.builder.CurrentParagraph);
        this.builder.SetRunProperties(runProperties, false);
        Paragraph previous = ((Section)this.builder.CurrentSection.PreviousSibling).Body.LastParagraph;
        int leftIndent = this.GetLeftPosition() - this.GetOrigin();
        if (leftIndent != 0)
        {
            previous.ParagraphFormat.LeftIndent = DocumentCompat.ToPoints(leftIndent);
        }
        if (GetRightIndent() != 0)
        {
            previous.ParagraphFormat.RightIndent = DocumentCompat.ToPoints(GetRightIndent());
        }
    }

    /// <summary>
    /// Turns positions gathered during the line into indents and tab stops on the current
    /// paragraph, all measured from GetOrigin.
    /// </summary>
    private void ApplyParagraphLayout()
    {
        ParagraphFormat format = this.builder.ParagraphFormat;
        if (this.tabStops != null)
        {
            ApplyTabStops();
        }
        int firstLine = this.GetFirstLinePosition();
        // Leading tabs give first-line and left positions; otherwise left is the margin plus
        // leftMarginAdjust, and the first line adds firstLineOffset.
        int left = this.leftIndentPosition != -1 ? this.leftIndentPosition : this.GetLeftPosition();
        if (left != this.GetOrigin())
        {
            format.LeftIndent = this.ToIndent(left);
        }
        if (firstLine != left)
        {
            format.FirstLineIndent = DocumentCompat.ToPointsViaTwips(firstLine - left);
        }
        // Without tab settings, outside tables and when the left position is not a multiple of 600
        // from the origin, default stops every 600 units are added from 1200 before the left
        // position up to the text width: origin 1000 and left 1300 give stops at 100, 700, 1300
        // and on.
        if (this.tabStops == null && this.currentTable == null && (this.GetLeftPosition() - this.GetOrigin()) % 600 != 0)
        {
            for (int position = this.GetLeftPosition() - 1200; position - this.GetOrigin() <= this.reader.GetTextWidth(); position += 600)
            {
                format.TabStops.Add(new TabStop(this.ToIndent(position), TabAlignment.Left, TabLeader.None));
            }
        }
        if (GetRightIndent() != 0)
        {
            format.RightIndent = DocumentCompat.ToPoints(GetRightIndent());
        }
        if (this.keepTogether)
        {
            format.KeepTogether = true;
            if (this.keepWithNextActive)
            {
                format.KeepWithNext = true;
            }
        }
        // Centre and right tabs replace stops up to their position; indent tabs are added only
        // with explicit tab settings, otherwise one stop at the negated origin is added when the
        // paragraph has none.
        foreach (TabStopEntry entry in this.alignedTabs)
        {
            this.AddTabStop(format.TabStops, entry);
        }
        foreach (TabStopEntry entry in this.indentTabs)
        {
            if (this.tabStops != null)
            {
                this.AddTabStop(format.TabStops, entry);
            }
            else if (format.TabStops.Count == 0)
            {
                format.TabStops.Add(new TabStop(DocumentCompat.ToPoints(-this.GetOrigin()), TabAlignment.Left, TabLeader.None));
            }
        }
    }

    /// <summary>
    /// Removes stops at or before the new position, or only those after the previous tab when one
    /// is known. In points, previous 36 and new 108 remove stops at 50 and 108 but keep 25, then
    /// the new stop is added.
    /// </summary>
    private void AddTabStop(TabStopCollection tabs, TabStopEntry entry)
    {
        bool hasPrevious = entry.PreviousPosition != -1;
        double previous = this.ToIndent(entry.PreviousPosition);
        double position = this.ToIndent(entry.Position);
        for (int x = tabs.Count - 1; x >= 0; x--)
        {
            double existing = tabs[x].Position;
            if (existing <= position)
            {
                if (!hasPrevious || existing > previous)
                {
                    tabs.RemoveByIndex(x);
                }
            }
        }
        tabs.Add(new TabStop(position, entry.Alignment, TabLeader.None));
    }

    /// <summary>
    /// Removes six paragraph keys, and key 1650 only when a box set exact spacing, then reapplies
    /// the active tab settings or removes key 1140 when there are none.
    /// </summary>
    private void ResetParagraphFormat()
    {
        ParagraphFormatData2 properties = this.builder.CurrentParagraph.GetParagraphProperties();
        properties.Remove(1160);
        properties.Remove(1170);
        properties.Remove(1040);
        properties.Remove(1050);
        properties.Remove(1150);
        properties.Remove(1220);
        if (this.exactLineSpacingSet)
        {
            properties.Remove(1650);
            this.exactLineSpacingSet = false;
        }
        ApplyTabStops();
    }

    private void ResetLineState()
    {
        this.hasText = false;
        this.firstLinePosition = -1;
        this.leftIndentPosition = -1;
        this.lastTabPosition = -1;
        this.alignedTabs.Clear();
        this.indentTabs.Clear();
        // keepTogether restarts from keepWithNextActive, so each paragraph inside an open span
        // keeps together.
        this.keepTogether = this.keepWithNextActive;
    }

    /// <summary>
    /// The zero point for indents is the base left margin outside tables and the current cell's
    /// left edge inside one.
    /// </summary>
    private int GetOrigin()
    {
        if (this.currentTable == null)
        {
            return this.reader.GetBaseLeftMargin();
        }
        return this.currentTable.GetCellLeft();
    }

    private int GetLeftPosition()
    {
        if (this.currentTable == null)
        {
            return this.reader.GetLeftMargin() + this.leftMarginAdjust;
        }
        return this.currentTable.GetCellLeft();
    }

    /// <summary>
    /// Outside tables this is the right margin's excess over the base margin plus the line
    /// adjustment; inside tables it is always 0.
    /// </summary>
    private int GetRightIndent()
    {
        if (this.currentTable == null)
        {
            return this.reader.GetRightMargin() - this.reader.GetBaseRightMargin() + this.rightMarginAdjust;
        }
        return 0;
    }

    private int GetFirstLinePosition()
    {
        if (this.firstLinePosition == -1)
        {
            return this.GetLeftPosition() + this.firstLineOffset;
        }
        return this.firstLinePosition;
    }

    /// <summary>
    /// Replaces the paragraph's stops with the active settings, resolving relative ones against the
    /// left position and dropping any before the origin or beyond the text width.
    /// </summary>
    private void ApplyTabStops()
    {
        if (this.tabStops == null)
        {
            this.builder.CurrentParagraph.GetParagraphProperties().Remove(1140);
            return;
        }
        TabStopCollection tabs = this.builder.ParagraphFormat.TabStops;
        tabs.Clear();
        foreach (TabStopSpec spec in this.tabStops)
        {
            int position = spec.IsRelative ? this.GetLeftPosition() + spec.Position : spec.Position;
            if (position >= this.GetOrigin() && position - this.GetOrigin() <= this.reader.GetTextWidth())
            {
                tabs.Add(new TabStop(this.ToIndent(position), spec.Alignment, TabLeader.None));
            }
        }
    }

    /// <summary>
    /// Converts a position to points relative to the origin through twips, 20 per point; positions
    /// left of the origin give negative values.
    /// </summary>
    private double ToIndent(int position)
    {
        return DocumentCompat.ToTwips(position - this.GetOrigin()) / 20d;
    }

    /// <summary>
    /// Values 1 and 4 both give justify, 2 centre and 3 right; any other value, including 0, gives
    /// left.
    /// </summary>
    private static ParagraphAlignment ToParagraphAlignment(int value)
    {
        switch (value)
        {
            case 1:
            case 4:
                return ParagraphAlignment.Justify;
            case 2:
                return ParagraphAlignment.Center;
            case 3:
                return ParagraphAlignment.Right;
            default:
                return ParagraphAlignment.Left;
        }
    }

    /// <summary>
    /// Only the low nibble counts: 1 centre, 2 right, 3 decimal, anything else left.
    /// </summary>
    private static TabAlignment ToTabAlignment(int value)
    {
        switch (value & 0xF)
        {
            case 1:
                return TabAlignment.Center;
            case 2:
                return TabAlignment.Right;
            case 3:
                return TabAlignment.Decimal;
            default:
                return TabAlignment.Left;
        }
    }
}
