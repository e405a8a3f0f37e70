using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Math;
using ZenbeMex.Saving;
using ZenbeMex.Tables;

/// <summary>
/// Represents the visitor for exporting text with the help of visitor pattern.
/// </summary>
internal sealed partial class TextExportVisitor : BaseTextVisitor
{
    ///<summary>
    /// Creates new instance of TextExportVisitor.
    /// </summary>
    internal TextExportVisitor()
    {
        mListPrefixes = new Stack<ListLabel>();
        // The null pushed here is a bottom sentinel, so Peek in VisitRun and VisitParagraphEnd
        // always has an entry; each paragraph start pushes one entry and each paragraph end pops
        // one, so the sentinel stays at the bottom.
        mListPrefixes.Push(null);
    }

    /// <summary>
    /// Gets text representation of each paragraph.
    /// </summary>
    public override VisitorAction VisitParagraphStart(Paragraph paragraph)
    {
        mListIndentSize = paragraph.GetListIndentLevel();
        mListPrefixes.Push(paragraph.HasListLabel() ? paragraph.ListLabel : null);

        if (TextSaveOptions.PreserveTableLayout && IsInsideTable)
            GetTableDefinitionCollection().StartNewParagraph(paragraph);

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Exports the text of the end of each paragraph.
    /// </summary>
    public override VisitorAction VisitParagraphEnd(Paragraph paragraph)
    {
        if (!IsSkippingFieldText())
        {
            ListLabel listLabel = mListPrefixes.Peek();
            if (listLabel != null)
                Write(WriteListLabel(listLabel));

            // Without preserved layout, the last paragraph of a cell ends with Cr instead of the
            // configured paragraph break.
            Write(paragraph.IsEndOfCell && !TextSaveOptions.PreserveTableLayout ? ControlChar.Cr : TextSaveOptions.ParagraphBreak);
        }

        // The pop happens even while field text is skipped, so it stays paired with the push in
        // VisitParagraphStart.
        mListPrefixes.Pop();
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Exports the text of each Run.
    /// </summary>
    public override VisitorAction VisitRun(Run run)
    {
        if (!IsSkippingFieldText())
        {
            ListLabel listLabel = mListPrefixes.Peek();
            // In the processed document, a listLabel is usually not a simple text.
            // First, we should write the list label with appropriate indents and
            // digits. After that, we should remove all these indents and digits from
            // the text of the current run.
            string text = GetRunText(run);
            if (listLabel != null)
            {
                int skipPosition = 0;
                // Leading page and section break chars are skipped so the label follows them; for
                // a run with a page break followed by "Item", the break is written first, then the
                // label, then "Item".
                for (; skipPosition < text.Length; skipPosition++)
                    if (text[skipPosition] != ControlChar.PageBreakChar && text[skipPosition] != ControlChar.SectionBreakChar)
                        break;

                // The code below writes the skipped section and page breaks.
                if (skipPosition > 0)
                    Write(text.Substring(0, skipPosition));

                // A run made only of breaks leaves the label pending for the next run of the
                // paragraph.
                if (skipPosition < text.Length)
                {
                    Write(WriteListLabel(listLabel));
                    Write(StringTable.GetString(1247032340));

                    text = text.Substring(skipPosition);

                    // The list label is written, we skip it next time.
                    mListPrefixes.Pop();
                    // The top entry is replaced with null so the label is written only once per
                    // paragraph; VisitParagraphEnd writes the label only when no run emitted it,
                    // for example for an empty list item.
                    mListPrefixes.Push(null);
                }
            }

            if (TextSaveOptions.AddBidiMarks)
                Write(text, run);
            else
                Write(text);
        }

        return VisitorAction.Continue;
    }
    /// <summary>
    /// Gets value indicating in which destination nested text inside field will be written.
    /// </summary>
    public override VisitorAction VisitFieldStart(FieldStart fieldStart)
    {
        switch (fieldStart.FieldType)
        {
            case FieldType.FieldMacroButton:
                Write(((FieldMacroButton)fieldStart.GetField()).DisplayText);
                break;
        }

        // Skipping starts for every field; the macro button text above is written first so
        // skipping does not drop it.
        StartFieldSkipping();
        return VisitorAction.Continue;
    }
    /// <summary>
    /// Changes TextSkipping state.
    /// </summary>
    public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
    {
        if (IsSkippingFieldText())
            ToggleFieldSkipping();

        return VisitorAction.Continue;
    }
    /// <summary>
    /// Changes TextSkipping state.
    /// </summary>
    public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
    {
        // A field with a separator already stopped skipping there; a field without one has only
        // code, so nothing between its start and end is written.
        if (!fieldEnd.HasSeparator && IsSkippingFieldText())
            ToggleFieldSkipping();

        return VisitorAction.Continue;
    }
    /// <summary>
    /// Gets value indicating in which destination nested text inside comment will be written.
    /// </summary>
    public override VisitorAction VisitCommentStart(Comment comment)
    {
        // A comment starts on a new line unless the output is empty or already ends with '\r' or
        // '\n'.
        if (GetText().Length > 0 && GetText()[GetText().Length-1] != '\r' && GetText()[GetText().Length-1] != '\n')
            Write(TextSaveOptions.ParagraphBreak);
        return VisitorAction.Continue;
    }
    /// <summary>
    /// Gets text representation of each table start.
    /// </summary>
    public override VisitorAction VisitTableStart(Table table)
    {
        mTableBuildManagerStack.Push(new TableLayout2(table, 
            GetTableDefinitionCollection(), TextSaveOptions));

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Gets text representation of each table end.
    /// </summary>
    public override VisitorAction VisitTableEnd(Table table)
    {
        // Rows are emitted only when the outermost table ends, with one layout left on the stack;
        // ending a nested table only pops its layout. Rows go straight to WriteText, bypassing the
        // pattern split in Write.
        if (TextSaveOptions.PreserveTableLayout && mTableBuildManagerStack.Count == 1)
        {
            for (int rowIndex = 0; rowIndex < GetTableDefinitionCollection().GetRows().GetCount(); rowIndex++)
            {
                StringBuilder rowText = GetTableDefinitionCollection().GetRows()[rowIndex];
                WriteText(rowText.ToString());
                WriteText(TextSaveOptions.ParagraphBreak);
            }
        }

        // The pop comes after the flush so the count check above still includes this table.
        mTableBuildManagerStack.Pop();
        return VisitorAction.Continue;
    }

    /// <summary>
    /// Gets text representation of each row start.
    /// </summary>
    public override VisitorAction VisitRowStart(Row row)
    {
        if (TextSaveOptions.PreserveTableLayout)
            GetTableDefinitionCollection().StartNewTableRow();

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Gets text representation of each row end.
    /// </summary>
    public override VisitorAction VisitRowEnd(Row row)
    {
        if (TextSaveOptions.PreserveTableLayout)
            GetTableDefinitionCollection().CloseCurrentTableRow();

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Gets text representation of each cell start.
    /// </summary>
    public override VisitorAction VisitCellStart(Cell cell)
    {
        if (TextSaveOptions.PreserveTableLayout)
        {
            // Starts new cell in the table and put the cell text in it (if preserveTableLayout is true).
            if (!GetTableDefinitionCollection().StartNewTableCell(cell))
                return VisitorAction.SkipThisNode;
        }
        else if (cell.GetFirstParagraph().IsInDeletedCell())
            return VisitorAction.SkipThisNode;

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Gets text representation of each cell end.
    /// </summary>
    public override VisitorAction VisitCellEnd(Cell cell)
    {
        if (TextSaveOptions.PreserveTableLayout)
            GetTableDefinitionCollection().CloseCurrentTableCell();

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Outputs plain text for the office math objects, but only
    /// if the export mode is <c>LaTeX</c>.
    /// </summary>
    public override VisitorAction VisitOfficeMathStart(OfficeMath officeMath)
    {
        // In other modes the children are visited and written as ordinary runs.
        if (TextSaveOptions.OfficeMathExportMode != TxtOfficeMathExportMode.Latex)
            return VisitorAction.Continue;

        MathLatexConverter converter = new MathLatexConverter();
        MathExportOptions saveOptions = new MathExportOptions();
        string str = converter.Convert(officeMath, saveOptions);

        // The line feed flag is read after Convert, and delimiter results are never put on their
        // own lines.
        bool addNewLines = saveOptions.EndsWithLineFeed && !StringHelper.IsDelimiter(str);
        if (addNewLines) Write(StringTable.GetString(1247032340));
        Write(str);
        if (addNewLines) Write(StringTable.GetString(1247032340));

        // Skipping the children keeps the math runs from being written a second time as plain
        // text.
        return VisitorAction.SkipThisNode;
    }

    /// <summary>
    /// Process one node before serialization, (including nodes inside fields code).
    /// </summary>
    protected override void OnNodeStart(Node node)
    {
        base.OnNodeStart(node);

        // With preserved layout, every cell or row outside a field also pushes a layout for its
        // parent table, and OnNodeEnd pops it; the two must stay symmetric or IsInsideTable and
        // the outermost check in VisitTableEnd go wrong.
        if (!node.IsInsideField() && TextSaveOptions.PreserveTableLayout)
        {
            if (node.NodeType == NodeType.Cell || node.NodeType == NodeType.Row)
            {
                Table table = node.NodeType == NodeType.Cell
                    ? ((ZenbeMex.Tables.Cell)node).GetParentTable()
                    : ((ZenbeMex.Tables.Row)node).ParentTable;

                // Signaling the start of the table.
                VisitTableStart(table);
            }
        }
    }

    /// <summary>
    /// Process one node after serialization.
    /// </summary>
    protected override void OnNodeEnd(Node node)
    {
        base.OnNodeEnd(node);
        if (!node.IsInsideField() && TextSaveOptions.PreserveTableLayout)
        {
            if (node.NodeType == NodeType.Cell || node.NodeType == NodeType.Row)
            {
                Table table = node.NodeType == NodeType.Cell
                    ? ((ZenbeMex.Tables.Cell)node).GetParentTable()
                    : ((ZenbeMex.Tables.Row)node).ParentTable;

                VisitTableEnd(table);
            }
        }
    }

    /// <summary>
    /// Writes specified text according to the options applied.
    /// </summary>
    private void Write(string text)
    {
        if (string.IsNullOrEmpty(text))
            return;

        System.Text.RegularExpressions.MatchCollection matches = mTextPattern.Matches(text);

        foreach (System.Text.RegularExpressions.Match match in matches)
        {
            System.Text.RegularExpressions.GroupCollection groups = match.Groups;

            int i = GetGroupIndex(groups);
            // Zero means no capturing group matched; that case is handled like the last group, so
            // the text is written as a word.
            i = i > 0 ? i : groups.Count - 1;

            if (i == (groups.Count - 1))
                WriteWord(groups[groups.Count - 1].Value);
            else
                WriteSymbol(groups[i].Value);
        }
    }
    /// <summary>
    /// Writes word.
    /// </summary>
    private void WriteWord(string word)
    {
        if (!TextUtilities.HasContent(word))
            return;

        // Output word.
        if (TextSaveOptions.PreserveTableLayout && IsInsideTable)
        {
            // If table layout should be preserved write word to table structure buffer.
            GetTableDefinitionCollection().WriteToCurrentTableRowAndCell(word);
        }
        else
        {
            WriteText(word);
        }
    }
    /// <summary>
    /// Writes passed string to the start of the line in this document.
    /// </summary>
    private void WriteText(string str)
    {
        if (string.CompareOrdinal(str, TextSaveOptions.ParagraphBreak) == 0) // Paragraph break
        {
            // Buffered word chars are flushed first so they come before the break; the column then
            // restarts at 0.
            FlushLine();

            GetText().Append(str);
            mPendingWordCount = 0;
        }
        else
        {
            // At the start of a line inside a nested list, a prefix is built with one '>' per
            // indent level, so an indent of 2 gives ">>".
            if (IsLineEnd() && mListIndentSize > 0) // Newline with indent
            {
                GetText().Append(string.Format(StringTable.GetString(1247209682), new string('>', mListIndentSize)));
            }

            foreach (char ch in str)
            {
                char c = CharMapper.MapChar(ch);

                // If character output is of no limit (Limit <= 0), we don't account the wrapping
                // logic and just output all (processed) chars.
                if (TextSaveOptions.MaxCharactersPerLine < 1)
                {
                    GetText().Append(c);
                }
                else if (Char.IsLetterOrDigit(c))
                {
                    // Hold word chars out in the buffer so they don't get wrapped.
                    mLineBuffer.Append(c);
                }
                else
                {
                    // Non-word char encounterd, flush the buffer.
                    FlushLine();

                    // Start new line if requested by the options and reset wrapping position.
                    if (mPendingWordCount == TextSaveOptions.MaxCharactersPerLine)
                    {
                        GetText().Append(TextSaveOptions.ParagraphBreak);
                        mPendingWordCount = 0;
                    }

                    // Write the actual char.
                    GetText().Append(c);
                    ++mPendingWordCount;
                }
            }
        }
    }
    /// <summary>
    /// Flushes buffered chars and resets the buffer.
    /// </summary>
    private void FlushLine()
    {
        if (mLineBuffer.Length == 0)
            return;

        // Without character limit we should just output buffer contents.
        if (TextSaveOptions.MaxCharactersPerLine < 1)
        {
            GetText().Append(mLineBuffer);
            return;
        }

        // If adding new content doesn't exceed the limit, just like we do when not limited.
        if (mPendingWordCount + mLineBuffer.Length <= TextSaveOptions.MaxCharactersPerLine)
        {
            GetText().Append(mLineBuffer);
            mPendingWordCount += mLineBuffer.Length;
        }
        else if (mLineBuffer.Length <= TextSaveOptions.MaxCharactersPerLine)
        {
            GetText().Append(TextSaveOptions.ParagraphBreak);
            GetText().Append(mLineBuffer);
            // Buffer content will be written to a newline, hence it's whole length becomes the new position.
            mPendingWordCount = mLineBuffer.Length;
        }
        else // If the pending content is too big to fit even on its own line.
        {
            // A word longer than the limit is split by chars, filling the current line first; with
            // a limit of 4, a column of 0 and 10 chars, the lines get 4, 4 and 2 and the column
            // ends at 2.
            int i = 0;
            while (i < mLineBuffer.Length)
            {
                // Start new line if reached wrap limit.
                if (mPendingWordCount == TextSaveOptions.MaxCharactersPerLine)
                {
                    GetText().Append(TextSaveOptions.ParagraphBreak);
                    mPendingWordCount = 0;
                }

                GetText().Append(mLineBuffer[i]);

                ++i;
                ++mPendingWordCount;
            }
        }

        mLineBuffer.Length = 0;
    }
    /// <summary>
    /// Writes specified text according to the options applied and taking into account the
    /// directional formatting marks.
    /// </summary>
    private void Write(string text, Run run)
    {
        if (!TextUtilities.HasContent(text)) return;

        // The char used to direct the cond less runs.
        char strongDirFormChar = (BidiHelper.GetBooleanAttribute(run, BidiAttributeKey) ? '\u200F' : '\u200E');
        
        if (ShouldAddMarksForward(text, run, true))
            GetText().Append(strongDirFormChar);

        Write(text);

        if (ShouldAddMarksForward(text, run, false))
            GetText().Append(strongDirFormChar);
    }
    /// <summary>
    /// Indicates that the text of the current run directed bidi and the bidi mark should be written before.
    /// </summary>
    private static bool ShouldAddMarksForward(string text, Run run, bool isForward = true)
    {
        char edgeChar = isForward ? text[0] : text[text.Length - 1];
        // Cond chars should not be marked.
        if (UnicodeNormalizationData.IsNeutralOrRightToLeft(edgeChar))
            return false;

        Run backwardPrevRun = (isForward) ? (Run)run.GetPreviousSibling(NodeType.Run) : (Run)run.GetNextSibling(NodeType.Run);
        // A run with no neighbouring run on that side is always marked.
        if (backwardPrevRun == null)
            return true;

        // Directed runs other than the previous one should be marked.
        bool isBackwardRunDirBidi = BidiHelper.GetBooleanAttribute(run, BidiAttributeKey);
        bool isCurrentRunDirBidi = BidiHelper.GetBooleanAttribute(backwardPrevRun, BidiAttributeKey);

        // Otherwise a mark is added only when this run and its neighbour differ in the attribute.
        return (isBackwardRunDirBidi != isCurrentRunDirBidi);
    }
    /// <summary>
    /// Writes symbol to text output.
    /// </summary>
    private void WriteSymbol(String symbol)
    {
        if (!TextUtilities.HasContent(symbol)) return;

        // Write out the line buffer before special char is passed.
        FlushLine();

        switch (symbol[0])
        {
            // Line breaks go through WriteWord, so with preserved layout they land in the table
            // buffer instead of the output.
            case ControlChar.LineBreakChar:
                WriteWord(ControlChar.CrLf);
                break;
            case ControlChar.PageBreakChar:
                // Page breaks are dropped unless ForcePageBreaks is set.
                if (TextSaveOptions.ForcePageBreaks)
                    WriteWord(ControlChar.PageBreak);
                break;
            // Any other symbol writes nothing and only raises a warning.
            default:
                WarningHelper.Warn(GetDocument().WarningCallback, WarningSource.Text, StringTable.GetString(1247390314));
                break;
        }

        // Word position counter goes to 0 on new lines.
        mPendingWordCount = 0;
    }
    /// <summary>
    /// Detects index of group that matched symbol inside of left, right, or non-spacing expression.
    /// </summary>
    private static int GetGroupIndex(System.Text.RegularExpressions.GroupCollection groups)
    {
        // Skipping the group 0, which corresponds to the entire match.
        int retIndex = 0;
        // The highest-indexed successful group wins, and 0 is returned when none matched.
        for (int index = 1; index < groups.Count; index++)
            retIndex = groups[index].Success ? index : retIndex;

        return retIndex;
    }
    /// <summary>
    /// Writes out representation of list label (bullet or number).
    /// </summary>
    private string WriteListLabel(ListLabel listLabel)
    {
        string listIndent = TextSaveOptions.ListIndentation.GetIndentString(listLabel.GetListLevel().GetLevelNumber());
        string label = TextSaveOptions.SimplifyListLabels ? GetListLabelContent(listLabel.GetNumberInfo()) : listLabel.GetLabelText();

        return string.Format(StringTable.GetString(1247028110), listIndent, label);
    }
    /// <summary>
    /// Converts the compound label from the MS Word notation
    /// to the more simplified form used in the output format.
    /// </summary>
    /// <param name="listLabel">label in the MS Word notation or an emtpy string</param>
    /// <returns>a header with the same semantics as the original one,
    /// in the simplified output format</returns>
    private static string GetListLabelContent(ListNumberInfo listLabel)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        ZenbeMex.Lists.ListLevel listLevel = listLabel.GetListLevel();

        // Bullets do not have multiple levels in their labels.
        if (listLevel.NumberStyle == NumberStyle.Bullet)
        {
            // Bullets get one padding string per level before the level's bullet char; level 2
            // gives two padding strings and then '+'.
            for (int i = 0; i < listLevel.GetLevelNumber(); i++)
                sb.Append(StringTable.GetString(1247106617));

            sb.Append(mBullets[listLevel.GetLevelNumber()]);
        }
        else
        {
            // MS Word notation for nested numbering list is '2.3.1'. It means that list item
            // refers to the first item of third nested list of the second nested list of the main list.
            for (int i = 0; i <= listLevel.GetLevelNumber(); i++)
            {
                sb.Append(listLabel.GetLabelValue(i));
                sb.Append('.'); // In simple format all lists are separted by dots.
            }
        }

        return sb.ToString();
    }
    /// <summary>
    /// Returns true if writer is positioned so it outputs to new line (empty or ending with new line char).
    /// </summary>
    private bool IsLineEnd()
    {
        // Empty output counts as a line start; a bare '\r' does not.
        if (GetText().Length == 0) return true;

        char c = GetText()[GetText().Length - 1];
        return c == '\n' || c == ControlChar.LineBreakChar || c == ControlChar.PageBreakChar;
    }
    private bool IsInsideTable
    {
        // Layouts pushed from OnNodeStart also count here.
        get { return mTableBuildManagerStack.Count > 0; }
    }
    private TxtSaveOptions TextSaveOptions
    {
        get { return (TxtSaveOptions)GetSaveOptions(); }
    }

    private const int BidiAttributeKey = 265;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Stack<ListLabel> mListPrefixes; //A stack of list label string in the current document flow.
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Stack<TableLayout2> mTableBuildManagerStack = new Stack<TableLayout2>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mPendingWordCount; // Number of characters written in the current line.
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly System.Text.StringBuilder mLineBuffer = new System.Text.StringBuilder(); //Line buffer.
    /// <summary>
    /// The value is set at each paragraph start and kept until the next one.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mListIndentSize; // Additional indents for nested lists going after indent chars = padding.
    /// <summary>
    /// Write treats the last capturing group as word text and any earlier group as a symbol, so the
    /// group order in this pattern is part of that rule.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly System.Text.RegularExpressions.Regex mTextPattern = new System.Text.RegularExpressions.Regex(StringTable.GetString(1247083904) + ControlChar.LineBreak + StringTable.GetString(1247322732) + ControlChar.PageBreak + StringTable.GetString(1247322714) + string.Format(StringTable.GetString(1247028110), ControlChar.LineBreak, ControlChar.PageBreak) + StringTable.GetString(1247322710), System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.Compiled);

    /// <summary>
    /// There is one entry per level number from 0 through 8; level 2 maps to '+'.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly char[] mBullets = {'*', '>', '+', '-', 'o', '>', '+', '-', 'o'};
}
