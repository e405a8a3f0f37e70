/*
 * Turns one Paragraph into Markdown text appended to the context's output StringBuilder. The
 * constructor links to the previous writer and turns the paragraph's style chain into a line
 * prefix of quote and list markers plus heading and code flags. WriteRun and WriteText collect
 * escaped characters into a buffer of line pieces. WriteParagraph, called after them, completes
 * list indentation, writes each piece after the prefix with code fences or heading marks, and ends
 * with a paragraph break. Through the chain of previous writers, list paragraphs reuse the labels
 * and indent offsets of earlier items.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using ZenbeMex.Notes;
using ZenbeMex.Saving;
using ZenbeMex.XAttr;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A wrapper around a Paragraph node that adds Markdown-related functionality.
/// </summary>
internal sealed class MarkdownParagraphWriter
{
    private readonly Paragraph paragraph;
    /// <summary>
    /// Gives the options through dkur(), the output builder through digc() and the document through
    /// digb(); every write in this class goes to that shared output.
    /// </summary>
    [LinkAttribute]
    private readonly ExportContext2 context;
    /// <summary>
    /// The writer context.dkus() returned at construction. FindState walks this chain, and
    /// NeedsLineBreakBefore and IsFootnoteStart compare against it.
    /// </summary>
    private readonly MarkdownParagraphWriter previous;
    /// <summary>
    /// Null means GetListLabel has not run yet; an empty string means the paragraph has no label.
    /// </summary>
    private string listLabel;
    private Style headingStyle;
    private Style codeStyle;
    private string codeLanguage;
    private bool isIndentedCode;
    private bool isSetextHeading;
    /// <summary>
    /// Offset of this paragraph's own list label inside prefix. AppendListLabelPrefix sets it and
    /// InsertIndent shifts it past inserted indents. The label characters are blanked from it after
    /// the heading line.
    /// </summary>
    private int headingLabelStart;
    private Footnote footnote;
    /// <summary>
    /// Zero means no start number has been found yet; the first list style that supplies one wins.
    /// </summary>
    private int listStartAt;
    private List<string> listDelimiters;
    /// <summary>
    /// One slot per list level, nine in all, holding each level's label or spaces of the same
    /// width.
    /// </summary>
    private string[] listLabels;
    private BlockParserRegistry blockParser;
    private readonly LineWriter lineWriter;
    /// <summary>
    /// Text pieces of the paragraph; WriteText starts a new piece on each line break character
    /// instead of writing it.
    /// </summary>
    private readonly LineBuffer lines = new LineBuffer();
    /// <summary>
    /// Offset in prefix where list indentation text begins; -1 until a delimiter or label sets it.
    /// </summary>
    private int indentTextStart = -1;
    /// <summary>
    /// -1 means no quote; each quote style in the chain raises it by one.
    /// </summary>
    private int quoteLevel = -1;
    /// <summary>
    /// Text written in front of each output piece; it grows in InitializeFromStyles and
    /// WriteIndent.
    /// </summary>
    private readonly StringBuilder prefix = new StringBuilder();
    /// <summary>
    /// -1 is both the unset value and the result when no list paragraph is found, so GetListLevel
    /// retries on each call in that case.
    /// </summary>
    private int listLevel = -1;

    internal MarkdownParagraphWriter(Paragraph node, ExportContext2 exporter)
    {
        paragraph = node;
        context = exporter;
        previous = context.dkus();
        // The line writer shares the lines buffer, so inline formatting it records lands in the
        // same pieces as WriteText output.
        lineWriter = new LineWriter(lines, context, GetDocument().WarningCallback);

        // Must run before NeedsLineBreakBefore, which reads the heading, code, quote and footnote
        // state set here.
        InitializeFromStyles();

        // The break is added to lines before any run text, so it comes ahead of the paragraph
        // content.
        if (NeedsLineBreakBefore())
            WriteText(ControlChar.LineBreak, true);
    }

    /// <summary>
    /// Appends the formatting required to render the current node into Markdown to the output.
    /// </summary>
    internal void WriteParagraph()
    {
        // Empty non-code paragraphs outside footnotes are written by WriteEmptyParagraph; in mode
        // None nothing else follows, while other modes go on to write the prefix as well.
        if (paragraph.fhgd() && !IsCode() && !IsInFootnote())
        {
            WriteEmptyParagraph();

            if (context.dkur().EmptyParagraphExportMode == MarkdownEmptyParagraphExportMode.None)
                return;
        }

        // GetCurrentLine is called only for its effect on an empty buffer, so WritePieces has a
        // piece to write.
        if (lines.aczt() == 0)
            GetCurrentLine();

        // The prefix must be complete before any piece is written.
        WriteIndent();

        if (IsFencedCode())
            WriteCodeBlockStart();

        WritePieces();

        if (IsFencedCode())
            WriteCodeBlockEnd();

        if (isSetextHeading)
            WriteSetextUnderline();

        // Cells and footnotes get no closing paragraph break.
        if (!IsInCell() && !IsInFootnote())
            GetOutput().Append(GetParagraphBreak());
    }

    /// <summary>
    /// Appends a string representation of this run in Markdown format.
    /// </summary>
    internal void WriteRun(Run run)
    {
        WriteInline(run);
        if (run != null)
        {
            string s = MathVisitorBase.digb(run);
            // At the start of a footnote, a run whose text equals the footnote's ReferenceMark is
            // dropped, after its inline formatting has already gone to the line writer.
            if (IsFootnoteStart() && run.fgzj())
            {
                Footnote fn = context.dkut().cxxf();
                if (s == fn.ReferenceMark)
                    return;
            }
            WriteText(s, true);
        }
    }

    internal void WriteInline(IParagraphSource data)
    {
        // Code blocks take no inline formatting, only raw text.
        if (!IsIndentedCode() && !IsFencedCode())
        {
            lineWriter.dohd(data);
        }
    }

    /// <summary>
    /// Appends the specified string into the current Markdown paragraph piece.
    /// </summary>
    internal void WriteText(string s, bool checkEscape)
    {
        if (!StringHelper.IsValid(s))
            return;

        // When the text starts with a backtick and lineWriter.dohj() holds, a space is written
        // first.
        if (s[0] == '`' && lineWriter.dohj())
            GetCurrentLine().Append(' ');

        foreach (char c in s)
        {
            switch (c)
            {
                case ControlChar.LineBreakChar:
                    // A line break starts a new piece; the character itself is not written.
                    lines.aczu();
                    continue;
                case ControlChar.PageBreakChar:
                    // Page breaks are dropped unless ForcePageBreaks is set.
                    if (!context.dkur().ForcePageBreaks)
                        continue;

                    GetCurrentLine().Append(ControlChar.PageBreak);
                    continue;
                case '.':
                    // The current line, with a looked-up string appended, is run through the block
                    // parser. If it would read as an ordered list item while the paragraph is not
                    // one, a backslash goes before the dot.
                    if (checkEscape)
                    {
                        string data = GetCurrentLine()?.ToString() + StringTable2.Lookup(-2076844885);
                        if (ClassifyBlock(data) == BlockType.OrderedListItem && !paragraph.IsListItem)
                            GetCurrentLine().Append('\\');
                    }
                    lineWriter.dohd();
                    GetCurrentLine().Append('.');
                    continue;
            }

            if (!char.IsWhiteSpace(c))
            {
                // A non-empty line for which StringHelper.brpr holds is wrapped in backticks
                // before more text is added. In a footnote, a line of a single character is left
                // unwrapped.
                if (GetCurrentLine().Length > 0 && StringHelper.brpr(GetCurrentLine()))
                {
                    if (!IsInFootnote() || GetCurrentLine().Length > 1)
                        WrapInlineCode();
                }
                lineWriter.dohd();
                if (checkEscape)
                {
                    // Emphasis delimiters get a backslash unless in code, unless lineWriter.dohk()
                    // holds, or unless context.dkuv() holds.
                    if (!(IsCode() || lineWriter.dohk()) && !context.dkuv() && MarkdownHelpers.IsEmphasisDelimiter(c))
                        GetCurrentLine().Append('\\');
                }
            }
            // Every character that reaches this point is passed through DecodePrivateUseChar
            // before being appended.
            GetCurrentLine().Append(FontUtilities.DecodePrivateUseChar(c));
        }
    }

    /// <summary>
    /// Gets the first element in a sequence of adjacent list item nodes with the same indentation as the given node.
    /// </summary>
    internal static Paragraph FindListParagraph(Node node)
    {
        if (node.NodeType == NodeType.Paragraph && ((Paragraph) node).IsListItem)
            return (Paragraph) node;

        // A node at level -1 has no list context at all.
        int indent = MarkdownHelpers.GetNodeLevel(node);
        if (indent == -1)
            return null;

        // Stepping through previous nodes either returns a valid list item node, null or a node with different indentation.
        for (Node prevNode = node.PreviousSibling; prevNode != null; prevNode = prevNode.PreviousSibling)
        {
            int currentIndent = MarkdownHelpers.GetNodeLevel(prevNode);

            if (currentIndent == -1)
                return null;

            // Levels within 10 percent count as the same indent. For a node at 36, a sibling at 40
            // gives 90 percent and the walk goes on, while one at 30 gives 120 percent and the
            // walk stops. A sibling at 0 also stops it unless the start is at 0 too, where NaN
            // fails the test.
            if (Math.Abs(100d - (double) indent / (double) currentIndent * 100d) > 10d)
                return null;

            if (prevNode.NodeType == NodeType.Paragraph && ((Paragraph) prevNode).IsListItem)
                return (Paragraph) prevNode;
        }

        return null;
    }

    /// <summary>
    /// Looks at this writer and then at each earlier writer in the previous chain; null when para
    /// is null or has no writer there.
    /// </summary>
    internal MarkdownParagraphWriter FindState(Paragraph para)
    {
        if (para == null)
        {
            return null;
        }

        if (paragraph == para)
        {
            return this;
        }

        for (MarkdownParagraphWriter state = previous; state != null; state = state.previous)
        {
            if (state.paragraph == para)
            {
                return state;
            }
        }

        return null;
    }

    internal bool IsEmptyBlock()
    {
        return paragraph.fhgd();
    }

    private void InitializeFromStyles()
    {
        // Walks from the paragraph's style through each fioe() step, so settings found closer to
        // the paragraph are met first.
        for (Style style = paragraph.fhey(); style != null; style = style.fioe())
        {
            BlockType kind = MarkdownHelpers.ClassifyStyle(style);
            switch (kind)
            {
                case BlockType.BulletListItem:
                case BlockType.OrderedListItem:
                    // Plain text list mode adds no list delimiters to the prefix.
                    if (context.dkur().ListExportMode == MarkdownListExportMode.PlainText)
                        break;

                    // Setting the beginning of the indent text block.
                    if (GetListDelimiters().Count == 0)
                        indentTextStart = prefix.Length;

                    string listItemStartDelimiter = GetListDelimiter(style.finy());
                    prefix.Append(listItemStartDelimiter);

                    // Empty delimiters go into the prefix but not into the delimiter list, so they
                    // do not count in GetMissingIndentCount.
                    if (listItemStartDelimiter.Length > 0)
                        GetListDelimiters().Add(listItemStartDelimiter);

                    if (listStartAt != 0)
                        break;

                    List list = style.fioq();

                    if (list == null)
                        break;

                    // The level number comes from key 1110, the same key GetListLevel reads from
                    // the list paragraph.
                    int ilvl = (int)((ILegacyCollection)style).GetLength(1110);
                    ListLevel lstLevel = list.ListLevels[ilvl];
                    listStartAt = lstLevel.StartAt;
                    break;
                case BlockType.Quote:
                    prefix.Append('>');
                    // A space follows only the last of a run of quote styles, so two nested quote
                    // styles give ">> " and raise quoteLevel from -1 to 1.
                    if (MarkdownHelpers.ClassifyStyle(style.fioe()) != BlockType.Quote)
                        prefix.Append(' ');

                    quoteLevel++;
                    break;
                case BlockType.AtxHeading:
                    // Only the first heading style in the chain counts.
                    if (headingStyle != null)
                        break;
                    headingStyle = style;
                    break;
                case BlockType.FencedCode:
                    codeStyle = style;
                    break;
                case BlockType.IndentedCode:
                    isIndentedCode = true;
                    break;
                case BlockType.SetextHeading:
                    isSetextHeading = true;
                    break;
            }
        }

        // A positive fhgh() overrides quoteLevel and puts that many '>' plus a space at the front
        // of the prefix; a value of 2 gives ">> " and quoteLevel 1.
        if (paragraph.fhgh() > 0)
        {
            quoteLevel = paragraph.fhgh() - 1;
            StringBuilder quoteBuilder = new StringBuilder(new string('>', paragraph.fhgh()));
            quoteBuilder.Append(' ');

            prefix.Insert(0, quoteBuilder.ToString());
        }

        if (context.dkur().ListExportMode == MarkdownListExportMode.MarkdownSyntax)
        {
            if (listStartAt == 0)
            {
                // Falls back to the paragraph's own list level when no style supplied a start
                // number.
                ListLevel level = paragraph.fheq(false);
                if (level != null)
                    listStartAt = level.StartAt;
            }

            UpdateListLabels();
        }

        // A non-null value puts this writer in footnote mode for every later check.
        footnote = context.dkut().cxxf();
    }

    private void WritePieces()
    {
        for (int i = 0; i < lines.aczt(); i++)
        {
            StringBuilder currentPiece = lines[i];

            AppendLinePrefix(currentPiece);

            // Four spaces go before a piece that needs an indented break, and in a footnote a
            // paragraph break comes before them.
            if (NeedsIndentedBreak(currentPiece, i))
            {
                if (IsInFootnote())
                    GetOutput().Append(GetParagraphBreak());

                GetOutput().Append(' ', 4);
            }

            // Block-start escaping is applied only when there is no prefix to shield the piece.
            if (prefix.Length == 0 && currentPiece.Length > 0)
                EscapeQuoteStart(currentPiece);

            // Placeholder characters in the piece become paragraph breaks only at output time.
            GetOutput().Append(currentPiece.Replace(MarkdownHelpers.placeholderChar, GetParagraphBreak()));

            if (IsHeading())
            {
                if (IsInCell())
                    WriteHeadingTag(false);
                else if (!isSetextHeading)
                    AppendAtxClosingSequence();
            }

            if (i < lines.aczt() - 1)
            {
                // Inside a cell, pieces are joined by a looked-up string instead of a paragraph
                // break.
                if (paragraph.IsInCell)
                    GetOutput().Append(StringTable2.Lookup(-2076251698));
                else
                {
                    if (!IsCode() && !IsInFootnote())
                    {
                        if (currentPiece.Length > 0 || i > 0)
                        {
                            // Outside code and footnotes, one of two looked-up strings ends the
                            // line before the break. The first is used when fhwy() is 0 or brpr
                            // holds for the piece, the second otherwise. A leading empty piece
                            // gets neither.
                            GetOutput().Append((int) context.dkur().fhwy() == 0 || StringHelper.brpr(currentPiece)
                                ? StringTable2.Lookup(-2076896382)
                                : StringTable2.Lookup(-2076937265));
                        }
                    }

                    GetOutput().Append(GetParagraphBreak());
                }
            }

            // After the heading line, all but the last label character in prefix become spaces. A
            // three-character label keeps only its last character, so later lines line up under
            // the label without repeating it.
            if (HasListLabel() && i == GetHeadingLineIndex())
            {
                for (int j = 0; j < GetListLabel().Length - 1; j++)
                {
                    prefix[headingLabelStart + j] = ' ';
                }
            }
        }
    }

    private MarkdownParagraphWriter FindPreviousState()
    {
        // The writer of the nearest earlier list paragraph at the same indent supplies the
        // indentation to copy.
        Node prevNode = paragraph.PreviousSibling;
        if (prevNode == null)
        {
            return null;
        }

        Paragraph listParagraph = FindListParagraph(prevNode);
        return FindState(listParagraph);
    }

    private void WriteIndent()
    {
        // List indentation is built here rather than in the constructor because it depends on
        // earlier writers' labels.
        if (IsListContext() && context.dkur().ListExportMode == MarkdownListExportMode.MarkdownSyntax)
        {
            UpdateListLabels();

            MarkdownParagraphWriter previousState = FindPreviousState();
            if (previousState != null)
            {
                // The indent is inserted at the offset where the earlier item's list text began,
                // so both share the same leading columns.
                InsertIndent(previousState.GetIndentTextStart());
            }

            AppendListLabelPrefix();
        }

        // Code and heading prefixes come after list labels, so a heading in a list item reads
        // label first, then '#'.
        AppendBlockPrefix();
    }

    private void UpdateListLabels()
    {
        // The previous writer's labels at the missing levels are copied as spaces of the same
        // width. The delimiters fill the slots from there on, and the paragraph's own label fills
        // its level's slot. For example, with two missing levels and previous labels of widths 3
        // and 2, slots 0 and 1 become 3 and 2 spaces.
        int count = GetMissingIndentCount();

        MarkdownParagraphWriter previousState = FindPreviousState();
        if (previousState != null)
        {
            for (int i = 0; i < count; i++)
            {
                GetListLabels()[i] = previousState.GetListLabels()[i] == null
                    ? string.Empty
                    : new string(' ', previousState.GetListLabels()[i].Length);
            }
        }

        for (int i = count; i < GetListDelimiters().Count; i++)
        {
            GetListLabels()[i] = GetListDelimiters()[i];
        }

        if (HasListLabel())
        {
            GetListLabels()[GetListLevel()] = GetListLabel();
        }
    }

    private void AppendLinePrefix(StringBuilder line)
    {
        // When StringHelper.brpr holds for the line, only part of the prefix is written, with
        // trailing whitespace trimmed. The part ends at indentTextStart when delimiters exist, or
        // before the own label when one exists.
        if (StringHelper.brpr(line))
        {
            string output;
            if (GetListDelimiters().Count > 0)
                output = prefix.ToString(0, GetIndentTextStart());
            else if (HasListLabel())
                output = prefix.ToString(0, prefix.Length - GetListLabel().Length);
            else
                output = prefix.ToString();

            GetOutput().Append(output.TrimEnd());
            return;
        }

        GetOutput().Append(prefix);
    }

    private void WriteCodeBlockStart()
    {
        if (IsInCell())
            return;

        GetOutput().Append(prefix);
        GetOutput().Append(StringTable2.Lookup(-2076251653));

        // The language follows the fence after one space and is omitted when empty.
        if (GetCodeLanguage().Length > 0)
            GetOutput().Append(' ');

        GetOutput().Append(GetCodeLanguage());
        GetOutput().Append(GetParagraphBreak());
    }

    private void WriteCodeBlockEnd()
    {
        if (IsInCell())
            return;

        GetOutput().Append(GetParagraphBreak());
        GetOutput().Append(prefix);
        GetOutput().Append(StringTable2.Lookup(-2076251653));
    }

    private void WriteSetextUnderline()
    {
        if (IsInCell())
            return;

        GetOutput().Append(GetParagraphBreak());

        if (HasListLabel())
        {
            for (int i = 0; i < GetListLabel().Length - 1; i++)
            {
                prefix[headingLabelStart + i] = ' ';
            }
        }

        GetOutput().Append(prefix);
        // The underline has the length lines.aczv() gives and uses the character for level 1 or 2.
        GetOutput().Append(MarkdownHelpers.SetextUnderlineChar(GetSetextLevel()), lines.aczv());
    }

    private void WriteHeadingTag(bool opening)
    {
        GetOutput().Append(string.Format(opening ? StringTable2.Lookup(-2076251677) : StringTable2.Lookup(-2076251663), GetHeadingLevel()));
    }

    private void AppendAtxPrefix()
    {
        prefix.Append('#', GetHeadingLevel());
        prefix.Append(' ');
    }

    private void AppendIndentedCodePrefix()
    {
        prefix.Append(' ', 4);
    }

    private void AppendBlockPrefix()
    {
        // Indented code gets only four spaces and never heading marks.
        if (IsIndentedCode())
        {
            AppendIndentedCodePrefix();
            return;
        }

        if (IsHeading())
        {
            // Headings in cells use a formatted tag instead of '#' marks.
            if (IsInCell())
            {
                WriteHeadingTag(true);
                return;
            }

            // A heading spanning more than one line is switched to setext form, which then also
            // triggers the underline in WriteParagraph.
            if (HasMultipleLines())
            {
                isSetextHeading = true;
            }

            if (!isSetextHeading)
                AppendAtxPrefix();
        }
    }

    private string GetListDelimiter(ParagraphFormatData2 format)
    {
        return GetListDelimiter(format.GetListId(), format.GetListLevelNumber());
    }

    private string GetListDelimiter(int listId, int ilvl)
    {
        // List id 0 or plain text mode gives no delimiter.
        if (listId == 0 || context.dkur().ListExportMode == MarkdownListExportMode.PlainText)
            return string.Empty;

        List list = GetDocument().Lists.fgdm(listId);
        // A list counts as bulleted when its first level uses bullets, and bulleted lists then
        // always take their delimiter from level 0.
        bool isBullet = list.fgcx().crzr()[0].NumberStyle == NumberStyle.Bullet;

        // Numbered items in a cell take the paragraph's computed label text after context.dkup()
        // is called.
        if (IsInCell() && !isBullet)
        {
            context.dkup();
            return string.Format(StringTable2.Lookup(-2076718978), paragraph.ListLabel.LabelString);
        }

        ListLevel listLevel = isBullet ? list.fgcx().crzr().fghj(0) : list.fgcx().crzr().fghj(ilvl);
        if (listLevel.NumberFormat.Length <= 0)
            return string.Empty;

        // The last character of the number format decides the marker type. The number written is
        // the level's StartAt, so each item at that level gets the same number.
        char lastChar = listLevel.NumberFormat[listLevel.NumberFormat.Length - 1];
        BulletKind delimiterType = isBullet ? MarkdownHelpers.ClassifyEmphasisMarker(lastChar) : MarkdownHelpers.ClassifyListMarker(lastChar);
        string numberString = isBullet ? string.Empty : NumberFormatter3.dxgn(listLevel.StartAt);

        return string.Format(StringTable2.Lookup(-2076252130), numberString, MarkdownHelpers.DelimiterToChar(delimiterType));
    }

    private bool NeedsIndentedBreak(StringBuilder paragraphPiece, int currentPieceIndex)
    {
        // In a footnote, every piece except the first piece of the footnote's opening paragraph
        // gets the indented break.
        if (IsInFootnote())
        {
            if (currentPieceIndex != 0 || !IsFootnoteStart())
                return true;
        }

        // Outside footnotes, only pieces after the heading line of a list item qualify.
        if (currentPieceIndex <= GetHeadingLineIndex())
            return false;

        if (!IsListItem())
            return false;

        // An ordered-list-like start qualifies only when it is '1' followed by ordered
        // punctuation. A piece starting "2." gets no break, while "1." or a bullet start does.
        if (MarkdownHelpers.IsOrderedListStart(paragraphPiece))
        {
            if (paragraphPiece[0] != '1' || !MarkdownHelpers.IsOrderedListPunctuation(paragraphPiece[1]))
                return false;
        }
        else if (!MarkdownHelpers.IsBulletListStart(paragraphPiece))
            return false;

        return true;
    }

    private void AppendListLabelPrefix()
    {
        headingLabelStart = prefix.Length;
        prefix.Append(GetListLabel());

        // When no delimiter set it earlier, the indent text starts at the label.
        if (indentTextStart == -1)
            indentTextStart = headingLabelStart;
    }

    private void InsertIndent(int offset)
    {
        // The missing levels' labels are inserted at the same offset one after another, so each
        // later level lands before the earlier ones. headingLabelStart moves by each insert's
        // length so it still points at the own label.
        int count = GetMissingIndentCount();
        if (count < 1)
            return;

        indentTextStart = offset;
        for (int i = 0; i < count; i++)
        {
            string indent = IsInCell() ? StringTable2.Lookup(-2076252152) : GetListLabels()[i];
            prefix.Insert(indentTextStart, indent);
            headingLabelStart += indent.Length;
        }
    }

    private int GetMissingIndentCount()
    {
        int listAmount = GetListDelimiters().Count;
        if (HasListLabel())
            listAmount++;

        // Counts list levels not covered by delimiters or the own label. At level 2 with one
        // delimiter and a label, 3 - 2 = 1; without a list, level -1 gives 0.
        int indentLevel = GetListLevel() + 1 - listAmount;
        return Math.Max(0, indentLevel);
    }

    private void AppendAtxClosingSequence()
    {
        string sharpDelimiter = string.Format(StringTable2.Lookup(-2076804028), new string('#', GetHeadingLevel()));

        // The closing '#' sequence is appended only when brpr holds for the heading line and that
        // sequence.
        if (StringHelper.brpr(lines[GetHeadingLineIndex()], sharpDelimiter))
            GetOutput().Append(sharpDelimiter);
    }

    private void EscapeQuoteStart(StringBuilder pieceStart)
    {
        if (IsFencedCode() || IsUnshadedHorizontalRule() || IsInCell())
            return;

        // The result of brpw is not used; only the emptiness of the piece and its block type
        // decide the escape.
        StringHelper.brpw(pieceStart);

        if (pieceStart.Length == 0)
            return;

        // A piece that would parse as any block other than a plain paragraph gets a leading
        // backslash in the output.
        if (ClassifyBlock(pieceStart.ToString()) != BlockType.Paragraph)
        {
            GetOutput().Append('\\');
        }
    }

    private void WrapInlineCode()
    {
        if (IsFencedCode() || IsIndentedCode())
            return;

        GetCurrentLine().Insert(0, '`');
        GetCurrentLine().Append('`');
    }

    private BlockType ClassifyBlock(string s)
    {
        // The block type is read at offset 0 with a parser registry made on first use.
        return GetBlockParser().FindBlock(s, 0).aflb();
    }

    private void WriteEmptyParagraph()
    {
        // In mode None, only the last of a run of empty paragraphs writes anything: one paragraph
        // break, when a plain paragraph follows.
        if (context.dkur().EmptyParagraphExportMode == MarkdownEmptyParagraphExportMode.None)
        {
            if (IsLastEmptyParagraph() && IsFollowedByParagraph())
            {
                GetOutput().Append(GetParagraphBreak());
            }
            return;
        }

        if (context.dkur().EmptyParagraphExportMode == MarkdownEmptyParagraphExportMode.MarkdownHardLineBreak)
        {
            if (IsInCell())
            {
                GetOutput().Append(ControlChar.NonBreakingSpaceChar);
                return;
            }

            // The first looked-up mark is used for the last empty paragraph when no plain
            // paragraph follows, the second otherwise. The first empty paragraph of a run writes
            // that second mark twice around a paragraph break. Modes other than these two write
            // nothing here.
            string lineBreakMark = IsLastEmptyParagraph() && !IsFollowedByParagraph()
                ? StringTable2.Lookup(-2076251698)
                : StringTable2.Lookup(-2076896382);

            GetOutput().Append(lineBreakMark);

            if (IsFirstEmptyParagraph() && lineBreakMark != StringTable2.Lookup(-2076251698))
            {
                GetOutput().Append(GetParagraphBreak());
                GetOutput().Append(lineBreakMark);
            }
        }
    }

    /// <summary>
    /// True for an empty paragraph whose previous sibling is not an empty paragraph, including when
    /// it is missing or not a Paragraph.
    /// </summary>
    private bool IsFirstEmptyParagraph()
    {
        if (!paragraph.fhgd())
            return false;

        Paragraph prevNode = paragraph.PreviousSibling as Paragraph;

        if (prevNode == null)
            return true;

        return !prevNode.fhgd();
    }

    /// <summary>
    /// Mirror of IsFirstEmptyParagraph using the next sibling.
    /// </summary>
    private bool IsLastEmptyParagraph()
    {
        if (!paragraph.fhgd())
            return false;

        Paragraph nextNode = paragraph.NextSibling as Paragraph;

        if (nextNode == null)
            return true;

        return !nextNode.fhgd();
    }

    /// <summary>
    /// Counts as a following paragraph only when the next sibling is a non-list Paragraph with a
    /// Paragraph or InlineCode style.
    /// </summary>
    private bool IsFollowedByParagraph()
    {
        Paragraph nextPara = paragraph.NextSibling as Paragraph;

        if (nextPara == null)
            return false;

        if (nextPara.IsListItem)
            return false;

        BlockType type = MarkdownHelpers.ClassifyStyle(nextPara.fhey());

        return type == BlockType.Paragraph || type == BlockType.InlineCode;
    }

    internal bool HasInlineFormatting()
    {
        // Runs where afho() is 0 are skipped; any other run with afgt, afgu or afgv marked by dhmf
        // makes the result true.
        foreach (Run run in paragraph.Runs)
        {
            if ((int)run.ffyk().afho() == 0) continue;
            if (run.ffyk().afgt().dhmf() || run.ffyk().afgu().dhmf() || run.ffyk().afgv().dhmf()) return true;
        }
        return false;
    }

    internal string[] GetListLabels()
    {
        if (listLabels == null)
        {
            listLabels = new string[9];
        }

        return listLabels;
    }

    private DocumentBase GetDocument()
    {
        return context.digb();
    }

    private StringBuilder GetOutput()
    {
        return context.digc();
    }

    private string GetParagraphBreak()
    {
        return context.dkur().ParagraphBreak;
    }

    private StringBuilder GetCurrentLine()
    {
        return lines.aczq();
    }

    private bool IsUnshadedHorizontalRule()
    {
        if (paragraph == null)
        {
            return false;
        }

        // True only when the first child is a Shape that has a horizontal rule format whose
        // NoShade holds.
        if (paragraph.FirstChild == null || paragraph.FirstChild.NodeType != NodeType.Shape)
        {
            return false;
        }

        HorizontalRuleFormat horizontalRule = ((Shape)paragraph.FirstChild).fegt();
        if (horizontalRule == null)
        {
            return false;
        }

        return horizontalRule.NoShade();
    }

    private bool IsListItem()
    {
        return paragraph.IsListItem;
    }

    private bool IsListContext()
    {
        // A paragraph that is not a list item still counts when an earlier sibling at the same
        // indent is one.
        return IsListItem() || HasPreviousListParagraph();
    }

    private bool IsArabicList()
    {
        int listId = paragraph.fhfa().GetListId();
        // Decided by the first level of the paragraph's list.
        return GetDocument().Lists.fgdm(listId).fgcx().crzr()[0].NumberStyle == NumberStyle.Arabic;
    }

    private bool HasListLabel()
    {
        // A label for which StringHelper.brpw holds counts as no label.
        return GetListLabel().Length > 0 && !StringHelper.brpw(GetListLabel());
    }

    private bool IsHeading()
    {
        return GetHeadingLevel() > 0;
    }

    private bool IsFencedCode()
    {
        return codeStyle != null;
    }

    private bool IsIndentedCode()
    {
        return isIndentedCode;
    }

    private bool IsCode()
    {
        return IsFencedCode() || IsIndentedCode();
    }

    private bool IsInCell()
    {
        return paragraph.IsInCell;
    }

    private bool IsInFootnote()
    {
        return footnote != null;
    }

    private bool IsFootnoteStart()
    {
        // True when this writer is in a footnote and the previous one is missing or in a different
        // footnote.
        return IsInFootnote() && (previous == null || footnote != previous.footnote);
    }

    private int GetQuoteLevel()
    {
        return quoteLevel;
    }

    private int GetIndentTextStart()
    {
        return indentTextStart;
    }

    /// <summary>
    /// Returns the first slot whose label fails StringHelper.brpw, or -1.
    /// </summary>
    private int GetFirstLabelIndex()
    {
        for (int i = 0; i < GetListLabels().Length; i++)
            if (!StringHelper.brpw(GetListLabels()[i]))
                return i;

        return -1;
    }

    private string GetCodeLanguage()
    {
        if (!IsFencedCode())
            return string.Empty;

        if (codeLanguage == null)
        {
            string styleName = codeStyle.Name;
            // The language is the style name from index 10 on, skipping one '.' there, so
            // "abcdefghij.py" gives "py"; it is cached after the first call.
            int index = 10;
            if (index < styleName.Length && styleName[index] == '.')
                index++;

            codeLanguage = styleName.Substring(index, styleName.Length - index);
        }
        return codeLanguage;
    }

    private string GetListLabel()
    {
        if (listLabel == null)
        {
            // Key 1120 on the paragraph's own format takes priority over anything inherited from
            // styles.
            if (paragraph.fhfa().bfvz(1120))
            {
                // List marker from direct formatting.
                listLabel = GetListDelimiter(paragraph.fhfa());
            }
            else
            {
                // List by inheriting of paragraph style.
                int inheritedListId = 0;
                for (Style style = paragraph.fhey(); style != null; style = style.fioe())
                {
                    // The first style with key 1120 supplies the list id to use. A style with list
                    // id 0, or whose name starts with the looked-up string, removes the label.
                    if (style.finy().bfvz(1120))
                    {
                        int listId = style.finy().GetListId();
                        if (inheritedListId == 0)
                            inheritedListId = listId;
                        if (listId == 0 || style.Name.StartsWith(StringTable2.Lookup(-2076832659), StringComparison.Ordinal))
                        {
                            listLabel = string.Empty;
                            break;
                        }
                    }
                }

                if (listLabel == null)
                {
                    listLabel = GetListDelimiter(inheritedListId, GetListLevel());
                }
            }
            // A label for which brpw holds is reduced to empty, so HasListLabel and the label
            // cache agree.
            if (listLabel.Length > 0 && StringHelper.brpw(listLabel))
            {
                listLabel = string.Empty;
            }
        }
        return listLabel;
    }

    private int GetHeadingLevel()
    {
        if (headingStyle == null)
            return 0;

        // The style identifier's numeric value is used directly as the heading level.
        return (int)headingStyle.StyleIdentifier;
    }

    private int GetSetextLevel()
    {
        // A heading at level 3 clamps to 2; a level of 0 clamps to 1.
        if (!isSetextHeading)
            return 0;

        // Make sure setext heading always has level 1 or 2.
        return Math.Min(Math.Max(GetHeadingLevel(), 1), 2);
    }

    private BlockParserRegistry GetBlockParser()
    {
        if (blockParser == null)
            blockParser = new BlockParserRegistry();
        return blockParser;
    }

    private List<string> GetListDelimiters()
    {
        if (listDelimiters == null)
            listDelimiters = new List<string>();

        return listDelimiters;
    }

    private int GetListLevel()
    {
        if (listLevel == -1)
        {
            // The level comes from key 1110 on the nearest list paragraph at the same indent, read
            // from the original revision view.
            Paragraph prevPara = FindListParagraph(paragraph);
            if (prevPara != null)
                listLevel = (int)prevPara.fheq(1110, RevisionsView.Original);
        }

        return listLevel;
    }

    private int GetHeadingLineIndex()
    {
        // With one piece the index is 0, and with none it is -1. Otherwise it is 1 when brpr holds
        // for the first piece, else 0.
        if (lines.aczt() <= 1)
            return lines.aczt() - 1;

        return StringHelper.brpr(lines[0]) ? 1 : 0;
    }

    private bool HasMultipleLines()
    {
        // Two pieces count as multiple lines only when brpr fails for the first.
        return lines.aczt() > 2 || (lines.aczt() == 2 && !StringHelper.brpr(lines[0]));
    }

    private bool NeedsLineBreakBefore()
    {
        // Each check below rules out a separating break: no previous writer, footnotes, cells,
        // empty blocks, headings, deeper quotes, unshaded rules, fenced code and previous indented
        // code.
        if (previous == null)
            return false;

        if (IsInFootnote())
            return false;

        if (IsInCell())
            return false;

        if (IsEmptyBlock())
            return false;

        if (previous.IsEmptyBlock())
            return false;

        if (IsHeading() || previous.IsHeading())
            return false;

        if (GetQuoteLevel() > previous.GetQuoteLevel())
            return false;

        if (previous.IsUnshadedHorizontalRule())
            return false;

        if (IsFencedCode())
            return false;

        if (previous.IsIndentedCode())
            return false;

        if (previous.IsListItem())
        {
            if (IsUnshadedHorizontalRule())
                return false;

            if (IsListItem())
            {
                // Two Arabic list items where this one's first label sits at a deeper slot, and
                // whose start is not 1, do get a break.
                if (IsArabicList() && previous.IsArabicList() && GetFirstLabelIndex() > previous.GetFirstLabelIndex() && listStartAt != 1)
                    return true;

                // Otherwise a list item after a list item gets no break when it has its own label
                // or no missing indent levels.
                if (HasListLabel() || GetMissingIndentCount() == 0)
                    return false;
            }
        }

        return true;
    }

    private bool HasPreviousListParagraph()
    {
        // Looks only from the previous sibling, so a paragraph that is itself a list item does not
        // count itself.
        return paragraph.PreviousSibling != null && FindListParagraph(paragraph.PreviousSibling) != null;
    }
}
