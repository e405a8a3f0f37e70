/*
 * Turns one document paragraph into Markdown text. Characters are gathered into a line buffer, and
 * the finished lines are then written with block syntax into the context's current output buffer.
 * The constructor links this writer to the previous paragraph's writer, classifies the style chain
 * in Initialize, and may start the buffer with a line break; callers then feed content through
 * WriteRun, WriteInline and WriteText and finish with Write. Write completes the prefix (quote
 * markers, list labels with parent-level indentation, heading or code markers) and emits each line
 * after it, handling fences, setext underlines, escaping and empty paragraphs as the save options
 * direct. List nesting, quote depth and footnote boundaries are decided by comparing against the
 * chain of previous writers.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Notes;
using ZenbeMex.Saving;

using Math = System.Math;

//http://spec.commonmark.org/0.27/
///<summary>
///Represetns a separate paragraph in a document in markdown format.
///</summary>
internal sealed class MarkdownParagraphWriter
{
    private readonly Paragraph paragraph;

    [ZenbeMex.XAttr.KeyField]
    private readonly ExportContext3 context;
    /// <summary>
    /// Writer of the preceding paragraph, taken from the context at construction; FindWriter walks
    /// the chain of these links, and IsFootnoteStart and NeedsLeadingBreak compare against it.
    /// </summary>
    private readonly MarkdownParagraphWriter previous;

    /// <summary>
    /// Text gathered by WriteText, one StringBuilder per output line; a vertical tab character
    /// moves on to the next entry.
    /// </summary>
    private readonly LineBuffer lines = new LineBuffer();
    private string label;

    /// <summary>
    /// Most-derived style in the chain classified as an ATX heading; null means the paragraph is
    /// not a heading.
    /// </summary>
    private Style headingStyle;
    private Style fencedCodeStyle;

    /// <summary>
    /// Cached by GetCodeLanguage; null until it is first computed.
    /// </summary>
    private string codeLanguage;
    /// <summary>
    /// Offset in prefix where list text begins, or -1 until Initialize or AppendListLabel sets it;
    /// WriteLinePrefix cuts blank lines at this offset, and later writers insert parent levels
    /// there.
    /// </summary>
    private int listPrefixStart = -1;
    /// <summary>
    /// Starts at -1 for no quote; each quote style adds one, and a paragraph quote depth d
    /// overrides it with d - 1.
    /// </summary>
    private int quoteLevel = -1;
    /// <summary>
    /// Text written before every output line. Initialize and WritePrefix build it, and it is
    /// changed again while lines are written.
    /// </summary>
    private readonly System.Text.StringBuilder prefix = new System.Text.StringBuilder();
    private bool isIndentedCode;
    private bool isSetextHeading;

    /// <summary>
    /// Offset of this paragraph's own list label inside prefix, used to blank the label after the
    /// first text line.
    /// </summary>
    private int labelPosition;
    /// <summary>
    /// Footnote that was current when this writer was built; null outside footnotes.
    /// </summary>
    private Footnote footnote;
    /// <summary>
    /// Start number of the list level; stays 0 until a list style or the paragraph's own list level
    /// supplies one.
    /// </summary>
    private int listStartAt;

    /// <summary>
    /// Non-empty labels from the list styles in the chain, most-derived first.
    /// </summary>
    private System.Collections.Generic.List<string> styleLabels;

    /// <summary>
    /// Label text per list level, indexed by level number; filled by FillLevelTexts and read by the
    /// writers that follow.
    /// </summary>
    private string[] levelTexts;
    /// <summary>
    /// Cached by GetListLevelNumber; stays -1 while no list item ancestor is found.
    /// </summary>
    private int listLevelNumber = -1;

    private MarkdownParser parser;
    private readonly ExportPipeline pipeline;

    internal MarkdownParagraphWriter(Paragraph paragraph, ExportContext3 context)
    {
        this.paragraph = paragraph;
        this.context = context;

        this.previous = this.context.GetPreviousWriter();
        this.pipeline = new ExportPipeline(lines, this.context, this.GetDocument().WarningCallback);

        // Initialize must run before NeedsLeadingBreak, because those checks read the heading
        // style, quote level, code flags and footnote that Initialize sets.
        this.Initialize();
        if (NeedsLeadingBreak())
        {
            this.WriteText(ControlChar.LineBreak, true);
        }
    }

    internal void Write()
    {
        // Empty paragraphs without code or a footnote get the empty-paragraph handling. In None
        // mode nothing more is written; in other modes they fall through and still get prefix,
        // lines and break.
        if (paragraph.IsEmptyParagraph() && !IsCode() && !HasFootnote())
        {
            this.WriteEmptyParagraph();
            if (this.context.GetSaveOptions().EmptyParagraphExportMode == MarkdownEmptyParagraphExportMode.None)
            {
                return;
            }
        }

        if (lines.GetBufferCount() == 0)
        {
            GetCurrentLine();
        }

        // The prefix has to be complete at this point, because both the fence opening and
        // WriteLines emit it.
        this.WritePrefix();

        if (IsFencedCode())
        {
            this.WriteFenceOpening();
        }

        this.WriteLines();

        if (IsFencedCode())
        {
            this.WriteFenceClosing();
        }

        if (isSetextHeading)
        {
            this.WriteSetextUnderline();
        }

        // Cell content and footnote lines are joined without a closing paragraph break.
        if (!IsInCell() && !HasFootnote())
        {
            GetOutput().Append(GetParagraphBreak());
        }
    }

    internal void WriteRun(Run run)
    {
        WriteInline(run);
        if (run != null)
        {
            string text = TextExporterBase.GetRunText(run);
            // At the start of a footnote, a note-reference run whose text equals the footnote's
            // reference mark is dropped, so the mark is not written twice; its inline formatting
            // has already been exported.
            if (this.IsFootnoteStart() && run.IsNoteReference())
            {
                Footnote current = this.context.GetNoteTracker().GetCurrentFootnote();
                if (text == current.ReferenceMark)
                {
                    return;
                }
            }

            WriteText(text, true);
        }
    }

    internal void WriteInline(IParagraphHost node)
    {
        // Code paragraphs skip inline export, so their text stays literal.
        if (!IsIndentedCode() && !IsFencedCode())
        {
            pipeline.Export(node);
        }
    }

    internal void WriteText(string text, bool escape)
    {
        if (!StringHelper.HasText(text))
        {
            return;
        }

        // A leading backtick inside a list is preceded by a space.
        if (text[0] == '`' && pipeline.IsInList())
        {
            this.GetCurrentLine().Append(' ');
        }

        foreach (char c in text)
        {
            switch (c)
            {
                // A vertical tab starts a new buffered line.
                case '\x000B':
                    lines.Advance();
                    continue;
                // A form feed is dropped unless ForcePageBreaks is set, in which case it is
                // written as a page break.
                case '\x000C':
                    if (!this.context.GetSaveOptions().ForcePageBreaks)
                    {
                        continue;
                    }

                    this.GetCurrentLine().Append(ControlChar.PageBreak);

                    continue;
                case '.':
                    if (escape)
                    {
                        // A period is backslash-escaped when the current line joined with a table
                        // string would parse as an ordered list item and the paragraph is not
                        // itself a list item.
                        if (this.ParseBlockKind(this.GetCurrentLine()?.ToString() + StringTable.GetString(1247084107)) == BlockKind2.OrderedListItem)
                        {
                            if (!this.paragraph.IsListItem)
                            {
                                this.GetCurrentLine().Append('\\');
                            }
                        }
                    }

                    pipeline.FinishHandlers();
                    this.GetCurrentLine().Append('.');

                    continue;
            }

            // Only non-whitespace characters trigger the handler flush and escaping; whitespace
            // goes straight to the encoder.
            if (!char.IsWhiteSpace(c))
            {
                // When non-whitespace follows a line that holds only whitespace, that whitespace
                // is wrapped in backticks; in a footnote, a single whitespace character is left as
                // it is.
                if (this.GetCurrentLine().Length > 0 && StringHelper.IsWhiteSpace(this.GetCurrentLine()))
                {
                    if (!this.HasFootnote() || this.GetCurrentLine().Length > 1)
                    {
                        WrapInBackticks();
                    }
                }

                pipeline.FinishHandlers();
                if (escape)
                {
                    // Characters that BlockClassifier marks are escaped, except in code, in an
                    // open list, or while the context suppresses escaping.
                    if (!(IsCode() || pipeline.HasOpenList()) && !context.IsEscapingSuppressed() && BlockClassifier.NeedsEscape(c))
                    {
                        this.GetCurrentLine().Append('\\');
                    }
                }
            }

            GetCurrentLine().Append(CharEscaper.Encode(c));
        }
    }

    /// <summary>
    /// Returns the node itself if it is a list-item paragraph. Otherwise it walks back through
    /// preceding siblings whose indent stays within 10% of the node's and returns the first list
    /// item it reaches. A node or sibling without an indent (-1), or a sibling outside that band,
    /// ends the search with null.
    /// </summary>
    internal static Paragraph FindListItemAncestor(Node node)
    {
        if (node.NodeType == NodeType.Paragraph && ((Paragraph)node).IsListItem)
        {
            return (Paragraph)node;
        }

        int indent = BlockClassifier.GetIndent(node);
        if (indent == -1)
        {
            return null;
        }

        for (Node sibling = node.PreviousSibling; sibling != null; sibling = sibling.PreviousSibling)
        {
            int siblingIndent = BlockClassifier.GetIndent(sibling);
            if (siblingIndent == -1)
            {
                return null;
            }

            // Example: indent 36 against a sibling at 40 gives |100 - 90| = 10 and is still
            // accepted; 30 against 40 gives 25 and stops the search.
            if (Math.Abs(100d - (double)indent / siblingIndent * 100d) > 10d)
            {
                return null;
            }

            if (sibling.NodeType == NodeType.Paragraph && ((Paragraph)sibling).IsListItem)
            {
                return (Paragraph)sibling;
            }
        }

        return null;
    }

    /// <summary>
    /// Checks this writer first, then the previous chain; returns null for a null target or for a
    /// paragraph that has no writer in the chain.
    /// </summary>
    internal MarkdownParagraphWriter FindWriter(Paragraph target)
    {
        if (target == null)
        {
            return null;
        }

        if (this.paragraph == target)
        {
            return this;
        }

        for (MarkdownParagraphWriter writer = this.previous; writer != null; writer = writer.previous)
        {
            if (writer.paragraph == target)
            {
                return writer;
            }
        }

        return null;
    }

    internal bool IsBlank()
    {
        return this.paragraph.IsEmptyParagraph();
    }

    private void Initialize()
    {
        // Walks from the paragraph's own style to its bases, so derived styles are seen first,
        // collecting prefix parts and block flags on the way.
        for (Style style = this.paragraph.GetParagraphStyle(); style != null; style = style.GetBaseStyle())
        {
            BlockKind2 kind = BlockClassifier.Classify(style);

            switch (kind)
            {
                case BlockKind2.BulletListItem:
                case BlockKind2.OrderedListItem:
                    // In PlainText list mode, list styles add nothing.
                    if (this.context.GetSaveOptions().ListExportMode == MarkdownListExportMode.PlainText)
                    {
                        continue;
                    }

                    // Only the first labelled list style marks where list text starts in the
                    // prefix.
                    if (this.GetStyleListLabels().Count == 0)
                    {
                        this.listPrefixStart = this.prefix.Length;
                    }

                    string styleLabel = BuildListLabel(style.GetListAttributes());
                    this.prefix.Append(styleLabel);
                    if (styleLabel.Length > 0)
                    {
                        this.GetStyleListLabels().Add(styleLabel);
                    }

                    // Only the first list style that has a list supplies the start number; its
                    // level index comes from GetRevisionId(1110).
                    if (this.listStartAt != 0)
                    {
                        continue;
                    }

                    List list = style.GetList();
                    if (list == null)
                    {
                        continue;
                    }

                    int levelNumber = (int)((IRevisionAccessor2)style).GetRevisionId(1110);
                    ListLevel level = list.ListLevels[levelNumber];
                    this.listStartAt = level.StartAt;

                    continue;
                case BlockKind2.Quote:
                    // Each quote style adds '>', and only the outermost one adds the space: a
                    // quote style based on another quote style yields '>> '.
                    this.prefix.Append('>');
                    if (BlockClassifier.Classify(style.GetBaseStyle()) != BlockKind2.Quote)
                    {
                        this.prefix.Append(' ');
                    }

                    this.quoteLevel++;

                    continue;
                case BlockKind2.AtxHeading:
                    // The most-derived heading style wins.
                    if (this.headingStyle != null)
                    {
                        continue;
                    }

                    this.headingStyle = style;

                    continue;
                case BlockKind2.FencedCode:
                    this.fencedCodeStyle = style;

                    continue;
                case BlockKind2.IndentedCode:
                    this.isIndentedCode = true;

                    continue;
                case BlockKind2.SetextHeading:
                    this.isSetextHeading = true;
                    continue;
                default:
                    continue;
            }
        }

        // A paragraph quote depth replaces the level taken from styles: depth 2 prepends '>> ' and
        // sets quoteLevel to 1.
        if (this.paragraph.GetQuoteDepth() > 0)
        {
            this.quoteLevel = this.paragraph.GetQuoteDepth() - 1;
            System.Text.StringBuilder quotePrefix = new System.Text.StringBuilder(new string('>', this.paragraph.GetQuoteDepth()));
            quotePrefix.Append(' ');

            this.prefix.Insert(0, quotePrefix.ToString());
        }

        // In MarkdownSyntax mode, the start number falls back to the paragraph's own list level,
        // and level texts are filled so following writers can copy them.
        if (this.context.GetSaveOptions().ListExportMode == MarkdownListExportMode.MarkdownSyntax)
        {
            if (this.listStartAt == 0)
            {
                ListLevel startLevel = this.paragraph.GetListLevel(false);
                if (startLevel != null)
                {
                    this.listStartAt = startLevel.StartAt;
                }
            }

            this.FillLevelTexts();
        }

        // Read once here; IsFootnoteStart compares it with the previous writer's footnote.
        this.footnote = this.context.GetNoteTracker().GetCurrentFootnote();
    }

    private void WriteLines()
    {
        for (int index = 0; index < this.lines.GetBufferCount(); index++)
        {
            System.Text.StringBuilder line = this.lines[index];
            this.WriteLinePrefix(line);
            // Continuation lines that need it get four spaces; in a footnote, a paragraph break
            // comes before them.
            if (this.NeedsContinuationIndent(line, index))
            {
                if (this.HasFootnote())
                {
                    this.GetOutput().Append(GetParagraphBreak());
                }

                this.GetOutput().Append(' ', 4);
            }

            // Only lines with no prefix are checked for a leading block marker, and that check
            // trims the line in place before it is written.
            if (this.prefix.Length == 0 && line.Length > 0)
            {
                this.EscapeLineStart(line);
            }

            // Line-break placeholders inside a line are expanded into the paragraph break.
            GetOutput().Append(line.Replace(BlockClassifier.LineBreakPlaceholder, GetParagraphBreak()));

            if (this.IsHeading())
            {
                if (this.IsInCell())
                {
                    this.WriteHeadingSpan(false);
                }
                else if (!this.isSetextHeading)
                {
                    this.AppendClosingHashes();
                }
            }

            // Between lines, never after the last: cells get a table string. Elsewhere, non-code,
            // non-footnote lines get one of two table strings, chosen by line-break style 0 or a
            // whitespace-only line; an empty first line gets neither. The paragraph break follows.
            if (index < lines.GetBufferCount() - 1)
            {
                if (this.paragraph.IsInCell)
                {
                    this.GetOutput().Append(StringTable.GetString(1247792357));
                }
                else
                {
                    if (!this.IsCode() && !this.HasFootnote())
                    {
                        if (line.Length > 0 || index > 0)
                        {
                            this.GetOutput().Append(this.context.GetSaveOptions().GetLineBreakStyle() == 0 || StringHelper.IsWhiteSpace(line) ? StringTable.GetString(1247031650) : StringTable.GetString(1247106617));
                        }
                    }

                    this.GetOutput().Append(GetParagraphBreak());
                }
            }

            // After the first text line of a list item, every label character except the last
            // becomes a space. A label '1. ' becomes three spaces, so later lines and a setext
            // underline line up with the text.
            if (this.HasListLabel() && index == this.GetFirstTextLineIndex())
            {
                for (int i = 0; i < this.GetLabel().Length - 1; i++)
                {
                    this.prefix[this.labelPosition + i] = ' ';
                }
            }
        }
    }

    private MarkdownParagraphWriter GetPreviousListWriter()
    {
        // Returns the writer of the list item that the previous sibling belongs to, or null when
        // there is no sibling, no such item, or no writer for it in the chain.
        Node previousNode = this.paragraph.PreviousSibling;
        if (previousNode == null)
        {
            return null;
        }

        Paragraph listItem = FindListItemAncestor(previousNode);
        return FindWriter(listItem);
    }

    private void WritePrefix()
    {
        // Level texts are refreshed, indentation for missing parent levels is inserted at the
        // previous list writer's list start, and then this paragraph's label is appended; the
        // block marker always comes last.
        if (this.IsInListContext() && this.context.GetSaveOptions().ListExportMode == MarkdownListExportMode.MarkdownSyntax)
        {
            this.FillLevelTexts();

            MarkdownParagraphWriter previousWriter = GetPreviousListWriter();
            if (previousWriter != null)
            {
                this.InsertParentLevels(previousWriter.GetListPrefixStart());
            }

            this.AppendListLabel();
        }

        this.AppendBlockMarker();
    }

    private void FillLevelTexts()
    {
        // Example: level 2 with its own label and no style labels gives 2 missing levels. Slots 0
        // and 1 copy the previous list writer's texts as spaces of equal width (null becomes
        // empty), and slot 2 gets the label.
        int missing = GetMissingLevelCount();
        MarkdownParagraphWriter previousWriter = GetPreviousListWriter();
        if (previousWriter != null)
        {
            for (int i = 0; i < missing; i++)
            {
                this.LevelTexts()[i] = previousWriter.LevelTexts()[i] == null ? string.Empty : new string(' ', previousWriter.LevelTexts()[i].Length);
            }
        }

        for (int i = 0; i < this.GetStyleListLabels().Count; i++)
        {
            this.LevelTexts()[missing + i] = this.GetStyleListLabels()[i];
        }

        if (this.HasListLabel())
        {
            this.LevelTexts()[this.GetListLevelNumber()] = GetLabel();
        }
    }

    private void WriteLinePrefix(System.Text.StringBuilder line)
    {
        // A whitespace-only line gets the prefix without list labels and without trailing spaces,
        // so no list marker appears on a blank line.
        if (StringHelper.IsWhiteSpace(line))
        {
            string text;
            if (this.GetStyleListLabels().Count > 0)
            {
                text = this.prefix.ToString(0, this.GetListPrefixStart());
            }
            else if (this.HasListLabel())
            {
                text = this.prefix.ToString(0, this.prefix.Length - this.GetLabel().Length);
            }
            else
            {
                text = prefix.ToString();
            }

            GetOutput().Append(text.TrimEnd());
        }
        else
        {
            GetOutput().Append(this.prefix);
        }
    }

    private void WriteFenceOpening()
    {
        // Cells get no fence lines; otherwise the fence table string follows the prefix, then a
        // space and the language when the style names one.
        if (this.IsInCell())
        {
            return;
        }

        this.GetOutput().Append(this.prefix);
        GetOutput().Append(StringTable.GetString(1247792338));

        if (GetCodeLanguage().Length > 0)
        {
            GetOutput().Append(' ');
        }

        GetOutput().Append(GetCodeLanguage());
        GetOutput().Append(GetParagraphBreak());
    }

    private void WriteFenceClosing()
    {
        if (IsInCell())
        {
            return;
        }

        GetOutput().Append(GetParagraphBreak());
        GetOutput().Append(this.prefix);
        GetOutput().Append(StringTable.GetString(1247792338));
    }

    private void WriteSetextUnderline()
    {
        if (this.IsInCell())
        {
            return;
        }

        this.GetOutput().Append(this.GetParagraphBreak());
        if (this.HasListLabel())
        {
            for (int i = 0; i < this.GetLabel().Length - 1; i++)
            {
                this.prefix[this.labelPosition + i] = ' ';
            }
        }

        this.GetOutput().Append(this.prefix);
        // The underline character is repeated to the length of the longest buffered line.
        this.GetOutput().Append(BlockClassifier.GetSetextUnderlineChar(this.GetSetextLevel()), lines.GetMaxLength());
    }

    private void WriteHeadingSpan(bool open)
    {
        // In a cell, a heading is written as an opening or closing table format filled with the
        // level instead of Markdown markers.
        GetOutput().Append(string.Format(open ? StringTable.GetString(1247792314) : StringTable.GetString(1247792328), GetHeadingLevel()));
    }

    private void AppendAtxMarker()
    {
        this.prefix.Append('#', this.GetHeadingLevel());
        this.prefix.Append(' ');
    }

    private void AppendCodeIndent()
    {
        prefix.Append(' ', 4);
    }

    private void AppendBlockMarker()
    {
        if (IsIndentedCode())
        {
            AppendCodeIndent();
        }
        else if (IsHeading())
        {
            if (this.IsInCell())
            {
                this.WriteHeadingSpan(true);
            }
            else
            {
                // A heading with more than one real line switches to setext form, because an ATX
                // marker covers only one line.
                if (this.HasMultipleLines())
                {
                    isSetextHeading = true;
                }

                if (!isSetextHeading)
                {
                    AppendAtxMarker();
                }
            }
        }
    }

    private string BuildListLabel(ParagraphFormat3 format)
    {
        return BuildListLabel(format.GetListId(), format.GetListLevelNumber());
    }

    private string BuildListLabel(int listId, int levelNumber)
    {
        // A list id of 0 means no list.
        if (listId == 0 || this.context.GetSaveOptions().ListExportMode == MarkdownListExportMode.PlainText)
        {
            return string.Empty;
        }

        List list = this.GetDocument().Lists.GetListById(listId);

        // Bullet lists are detected from level 0 of the definition and always use level 0's
        // format; ordered lists use the requested level.
        bool isBullet = list.GetDefinition().GetLevels()[0].NumberStyle == NumberStyle.Bullet;
        // An ordered list inside a table cell is reported to the context and rendered from the
        // paragraph's own label string through a table format.
        if (this.IsInCell() && !isBullet)
        {
            this.context.ReportListInCell();
            return string.Format(StringTable.GetString(1247209682), paragraph.ListLabel.LabelString);
        }

        ListLevel level = isBullet ? list.GetDefinition().GetLevels().GetLevel(0) : list.GetDefinition().GetLevels().GetLevel(levelNumber);
        if (level.NumberFormat.Length <= 0)
        {
            return string.Empty;
        }

        // The last character of the number format picks the marker kind, and ordered labels show
        // the level's StartAt number.
        char marker = level.NumberFormat[level.NumberFormat.Length - 1];
        ListMarkerKind markerKind = isBullet ? BlockClassifier.GetBulletMarkerKind(marker) : BlockClassifier.GetOrderedMarkerKind(marker);
        string number = isBullet ? string.Empty : FormatHelper.FormatIntCurrent(level.StartAt);
        return string.Format(StringTable.GetString(1247792309), number, BlockClassifier.GetMarkerText(markerKind));
    }

    private bool NeedsContinuationIndent(System.Text.StringBuilder line, int index)
    {
        // In a footnote, every line gets the indent except the first line of the footnote's first
        // paragraph.
        if (this.HasFootnote())
        {
            if (index != 0 || !this.IsFootnoteStart())
            {
                return true;
            }
        }

        if (index <= this.GetFirstTextLineIndex())
        {
            return false;
        }

        if (!IsListItem())
        {
            return false;
        }

        // Only list-item lines after the first text line are indented, and only when they start
        // with a bullet marker or with '1' followed by an ordered delimiter; a line starting with
        // any other number returns false.
        if (BlockClassifier.StartsWithOrderedMarker(line))
        {
            if (line[0] != '1' || !BlockClassifier.IsOrderedDelimiter(line[1]))
            {
                return false;
            }
        }
        else if (!BlockClassifier.StartsWithBulletMarker(line))
        {
            return false;
        }

        return true;
    }

    private void AppendListLabel()
    {
        this.labelPosition = prefix.Length;
        this.prefix.Append(GetLabel());

        // A start that Initialize set from list styles is kept; otherwise list text starts at this
        // label.
        if (this.listPrefixStart == -1)
        {
            this.listPrefixStart = this.labelPosition;
        }
    }

    private void InsertParentLevels(int start)
    {
        int missing = GetMissingLevelCount();

        if (missing < 1)
        {
            return;
        }

        // The list start moves to the previous list writer's position. Each inserted level text,
        // or a table string inside a cell, shifts labelPosition, so later label blanking still
        // hits the label.
        this.listPrefixStart = start;

        for (int i = 0; i < missing; i++)
        {
            string levelText = this.IsInCell() ? StringTable.GetString(1247792295) : this.LevelTexts()[i];
            prefix.Insert(listPrefixStart, levelText);
            this.labelPosition += levelText.Length;
        }
    }

    private int GetMissingLevelCount()
    {
        int count = GetStyleListLabels().Count;
        if (this.HasListLabel())
        {
            count++;
        }

        // Counts parent levels that have no label here: level 2 with one style label and its own
        // label gives 3 - 2 = 1; negative results are clamped to 0.
        int missing = GetListLevelNumber() + 1 - count;
        return Math.Max(0, missing);
    }

    private void AppendClosingHashes()
    {
        // When the first text line already ends with the closing text built from heading-level
        // hashes, that text is written again, so the original stays content instead of being read
        // as the closing sequence.
        string closing = string.Format(StringTable.GetString(1247236964), new string('#', this.GetHeadingLevel()));
        if (StringHelper.EndsWith(this.lines[this.GetFirstTextLineIndex()], closing))
        {
            this.GetOutput().Append(closing);
        }
    }

    private void EscapeLineStart(System.Text.StringBuilder line)
    {
        if (this.IsFencedCode() || this.IsPlainHorizontalRule() || IsInCell())
        {
            return;
        }

        StringHelper.Trim(line);
        if (line.Length == 0)
        {
            return;
        }

        // A trimmed line that the parser classifies as anything other than a paragraph gets a
        // leading backslash, so its text is not read as block syntax.
        if (this.ParseBlockKind(line.ToString()) != BlockKind2.Paragraph)
        {
            this.GetOutput().Append('\\');
        }
    }

    private void WrapInBackticks()
    {
        // Code is left as it is; otherwise the current line's content is enclosed in backticks.
        if (this.IsFencedCode() || this.IsIndentedCode())
        {
            return;
        }

        this.GetCurrentLine().Insert(0, '`');
        this.GetCurrentLine().Append('`');
    }

    private BlockKind2 ParseBlockKind(string text)
    {
        return GetParser().Parse(text, 0).GetBlockKind();
    }

    private void WriteEmptyParagraph()
    {
        // In None mode, only the last empty paragraph of a run writes a break, and only when a
        // plain paragraph follows.
        if (this.context.GetSaveOptions().EmptyParagraphExportMode == MarkdownEmptyParagraphExportMode.None)
        {
            if (this.IsLastEmptyParagraph() && this.IsNextPlainParagraph())
            {
                this.GetOutput().Append(this.GetParagraphBreak());
            }

            return;
        }

        if (this.context.GetSaveOptions().EmptyParagraphExportMode == MarkdownEmptyParagraphExportMode.MarkdownHardLineBreak)
        {
            // Inside a cell, a non-breaking space stands in for the line break.
            if (this.IsInCell())
            {
                this.GetOutput().Append('\xa0');
                return;
            }

            // The last empty paragraph before anything other than a plain paragraph uses one table
            // string, and the rest use another. The first of a run that uses the second string
            // writes it twice, around a paragraph break.
            string lineBreak = this.IsLastEmptyParagraph() && !this.IsNextPlainParagraph() ? StringTable.GetString(1247792357) : StringTable.GetString(1247031650);
            this.GetOutput().Append(lineBreak);

            if (IsFirstEmptyParagraph() && lineBreak != StringTable.GetString(1247792357))
            {
                this.GetOutput().Append(GetParagraphBreak());
                this.GetOutput().Append(lineBreak);
            }
        }
    }

    private bool IsFirstEmptyParagraph()
    {
        if (!this.paragraph.IsEmptyParagraph())
        {
            return false;
        }

        // A previous sibling that is not a Paragraph counts as a boundary, so the result is true.
        Paragraph previousParagraph = this.paragraph.PreviousSibling as Paragraph;
        if (previousParagraph == null)
        {
            return true;
        }

        return !previousParagraph.IsEmptyParagraph();
    }

    private bool IsLastEmptyParagraph()
    {
        if (!this.paragraph.IsEmptyParagraph())
        {
            return false;
        }

        Paragraph nextParagraph = this.paragraph.NextSibling as Paragraph;
        if (nextParagraph == null)
        {
            return true;
        }

        return !nextParagraph.IsEmptyParagraph();
    }

    private bool IsNextPlainParagraph()
    {
        // True only when the next sibling is a non-list paragraph whose style classifies as
        // Paragraph or InlineCode.
        Paragraph nextParagraph = this.paragraph.NextSibling as Paragraph;
        if (nextParagraph == null)
        {
            return false;
        }

        if (nextParagraph.IsListItem)
        {
            return false;
        }

        BlockKind2 kind = BlockClassifier.Classify(nextParagraph.GetParagraphStyle());

        return kind == BlockKind2.Paragraph || kind == BlockKind2.InlineCode;
    }

    internal bool HasEmphasizedRun()
    {
        foreach (Run run in this.paragraph.Runs)
        {
            // Runs from a document whose version kind is 0 are skipped; any other run with
            // attribute 60, 70 or 80 makes the result true.
            if (run.GetDocumentInternal().GetVersionKind() != 0)
            {
                if (RunFormatChecker.HasAttr(run, 60) || RunFormatChecker.HasAttr(run, 70) || RunFormatChecker.HasAttr(run, 80))
                {
                    return true;
                }
            }
        }

        return false;
    }

    internal string[] LevelTexts()
    {
        // Created lazily with nine slots, one per list level number.
        if (this.levelTexts == null)
        {
            this.levelTexts = new string[9];
        }

        return this.levelTexts;
    }

    private DocumentBase GetDocument()
    {
        return this.context.GetDocument();
    }

    private System.Text.StringBuilder GetOutput()
    {
        return this.context.GetCurrentBuffer();
    }

    private string GetParagraphBreak()
    {
        return this.context.GetSaveOptions().ParagraphBreak;
    }

    private System.Text.StringBuilder GetCurrentLine()
    {
        return this.lines.GetCurrentBuffer();
    }

    private bool IsPlainHorizontalRule()
    {
        // True only when the first child is a shape whose horizontal rule format reports NoShade.
        if (this.paragraph == null)
        {
            return false;
        }

        if (this.paragraph.FirstChild == null || this.paragraph.FirstChild.NodeType != NodeType.Shape)
        {
            return false;
        }

        HorizontalRuleFormat format = ((ZenbeMex.Drawing.Shape)this.paragraph.FirstChild).GetHorizontalRuleFormat();
        if (format == null)
        {
            return false;
        }

        return format.NoShade();
    }

    private bool IsListItem()
    {
        return paragraph.IsListItem;
    }

    private bool IsInListContext()
    {
        // Also true for a paragraph that follows a list item, so such paragraphs go through the
        // list prefix steps in WritePrefix.
        return IsListItem() || this.FollowsListItem();
    }

    private bool IsArabicList()
    {
        int listId = this.paragraph.GetListAttributes().GetListId();
        return this.GetDocument().Lists.GetListById(listId).GetDefinition().GetLevels()[0].NumberStyle == NumberStyle.Arabic;
    }

    private bool HasListLabel()
    {
        return this.GetLabel().Length > 0 && !StringHelper.IsBlank(GetLabel());
    }

    private bool IsHeading()
    {
        return this.GetHeadingLevel() > 0;
    }

    private bool IsFencedCode()
    {
        return this.fencedCodeStyle != null;
    }

    private bool IsIndentedCode()
    {
        return this.isIndentedCode;
    }

    private bool IsCode()
    {
        return this.IsFencedCode() || IsIndentedCode();
    }

    private bool IsInCell()
    {
        return this.paragraph.IsInCell;
    }

    private bool HasFootnote()
    {
        return this.footnote != null;
    }

    private bool IsFootnoteStart()
    {
        // True for the first writer of a footnote: there is no previous writer, or the previous
        // writer has a different footnote.
        return this.HasFootnote() && (this.previous == null || this.footnote != this.previous.footnote);
    }

    private int GetQuoteLevel()
    {
        return this.quoteLevel;
    }

    private int GetListPrefixStart()
    {
        return this.listPrefixStart;
    }

    ///<summary>Number of empty items behind the index of the next non-empty item.</summary>
    private int GetFirstLevelIndex()
    {
        for (int i = 0; i < this.LevelTexts().Length; i++)
        {
            if (!StringHelper.IsBlank(this.LevelTexts()[i]))
            {
                return i;
            }
        }

        return -1;
    }

    private string GetCodeLanguage()
    {
        if (!this.IsFencedCode())
        {
            return string.Empty;
        }

        if (codeLanguage == null)
        {
            // Takes the style name from index 10 on, skipping a '.' at that index: a 13-character
            // name with '.' at index 10 yields its last two characters. Names shorter than 10
            // characters make Substring throw.
            string name = fencedCodeStyle.Name;
            int start = 10;
            if (start < name.Length && name[start] == '.')
            {
                start++;
            }

            codeLanguage = name.Substring(start, name.Length - start);
        }

        return codeLanguage;
    }

    private string GetLabel()
    {
        // Computed once. The paragraph's own attribute 1120 takes priority; otherwise the
        // most-derived style that has it supplies the list id, and a style with id 0 or a name
        // starting with a table prefix forces an empty label. Whitespace-only labels become empty,
        // so HasListLabel treats them as absent.
        if (this.label == null)
        {
            if (this.paragraph.GetListAttributes().HasAttr(1120))
            {
                this.label = this.BuildListLabel(this.paragraph.GetListAttributes());
            }
            else
            {
                int listId = 0;
                for (Style style = this.paragraph.GetParagraphStyle(); style != null; style = style.GetBaseStyle())
                {
                    if (style.GetListAttributes().HasAttr(1120))
                    {
                        int styleListId = style.GetListAttributes().GetListId();
                        if (listId == 0)
                        {
                            listId = styleListId;
                        }

                        if (styleListId == 0 || style.Name.StartsWith(StringTable.GetString(1247224653), StringComparison.Ordinal))
                        {
                            this.label = string.Empty;
                            break;
                        }
                    }
                }

                if (this.label == null)
                {
                    this.label = this.BuildListLabel(listId, this.GetListLevelNumber());
                }
            }

            if (this.label.Length > 0 && StringHelper.IsBlank(this.label))
            {
                this.label = string.Empty;
            }
        }

        return this.label;
    }

    ///<summary>Returns current paragraph heading number.</summary>
    private int GetHeadingLevel()
    {
        if (this.headingStyle == null)
        {
            return 0;
        }

        // The numeric value of the heading style's StyleIdentifier is used directly as the level.
        return (int)this.headingStyle.StyleIdentifier;
    }

    ///<summary>Closing heading number for setext type headings.</summary>
    private int GetSetextLevel()
    {
        if (!this.isSetextHeading)
        {
            return 0;
        }

        // Level 0 gives 1, and level 3 or higher gives 2.
        return Math.Min(Math.Max(this.GetHeadingLevel(), 1), 2);
    }

    private MarkdownParser GetParser()
    {
        if (this.parser == null)
        {
            this.parser = new MarkdownParser();
        }

        return this.parser;
    }

    private List<string> GetStyleListLabels()
    {
        if (this.styleLabels == null)
        {
            this.styleLabels = new List<string>();
        }

        return this.styleLabels;
    }

    private int GetListLevelNumber()
    {
        // While no list item ancestor exists, the value stays -1 and the search repeats on each
        // call; attribute 1110 is read from the original revisions view.
        if (this.listLevelNumber == -1)
        {
            Paragraph listItem = FindListItemAncestor(this.paragraph);
            if (listItem != null)
            {
                this.listLevelNumber = (int)listItem.FetchAttr(1110, RevisionsView.Original);
            }
        }

        return this.listLevelNumber;
    }

    private int GetFirstTextLineIndex()
    {
        // Returns -1 for no lines and 0 for one line; with more lines, a whitespace-only first
        // line is skipped and 1 is returned.
        if (this.lines.GetBufferCount() <= 1)
        {
            return this.lines.GetBufferCount() - 1;
        }

        return StringHelper.IsWhiteSpace(this.lines[0]) ? 1 : 0;
    }

    private bool HasMultipleLines()
    {
        // Two lines whose first line is whitespace-only count as a single line.
        return this.lines.GetBufferCount() > 2 || (this.lines.GetBufferCount() == 2 && !StringHelper.IsWhiteSpace(this.lines[0]));
    }

    private bool NeedsLeadingBreak()
    {
        // No break is needed for the first writer, footnotes, cells, a blank paragraph on either
        // side, headings, a deeper quote, fenced code, or after a plain rule or indented code.
        if (this.previous == null)
        {
            return false;
        }

        if (this.HasFootnote())
        {
            return false;
        }

        if (this.IsInCell())
        {
            return false;
        }

        if (this.IsBlank())
        {
            return false;
        }

        if (this.previous.IsBlank())
        {
            return false;
        }

        if (this.IsHeading() || this.previous.IsHeading())
        {
            return false;
        }

        if (this.GetQuoteLevel() > this.previous.GetQuoteLevel())
        {
            return false;
        }

        if (this.previous.IsPlainHorizontalRule())
        {
            return false;
        }

        if (this.IsFencedCode())
        {
            return false;
        }

        if (this.previous.IsIndentedCode())
        {
            return false;
        }

        // Between list items: an Arabic item whose first filled level is deeper than the previous
        // Arabic item's, with a start other than 1, needs the break; otherwise a labelled item, or
        // one with no missing levels, does not.
        if (this.previous.IsListItem())
        {
            if (this.IsPlainHorizontalRule())
            {
                return false;
            }

            if (this.IsListItem())
            {
                if (this.IsArabicList())
                {
                    if (this.previous.IsArabicList())
                    {
                        if (this.GetFirstLevelIndex() > this.previous.GetFirstLevelIndex())
                        {
                            if (this.listStartAt != 1)
                            {
                                return true;
                            }
                        }
                    }
                }

                if (this.HasListLabel() || this.GetMissingLevelCount() == 0)
                {
                    return false;
                }
            }
        }

        return true;
    }

    private bool FollowsListItem()
    {
        return this.paragraph.PreviousSibling != null && FindListItemAncestor(this.paragraph.PreviousSibling) != null;
    }
}
