using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.BuildingBlocks;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Math;
using ZenbeMex.Saving;
using ZenbeMex.Tables;

internal sealed partial class TextExportVisitor : MathVisitorBase
{
    internal TextExportVisitor()
    {
        listLabels = new Stack<ListLabel>();
        // The null bottom entry keeps Peek valid when no paragraph is open.
        listLabels.Push(null);
    }

    public override VisitorAction VisitParagraphStart(Paragraph d)
    {
        indentLevel = d.GetIndentLevel();

        listLabels.Push(d.HasListLabel() ? d.ListLabel : null);

        if (GetOptions().PreserveTableLayout && IsInsideTable())
            GetCurrentTable().BeginParagraph(d);

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRun(Run d)
    {
        if (!IsInsideFieldCode())
        {
            ListLabel listLabel = listLabels.Peek();

            string text = GetRunText(d);

            if (listLabel != null)
            {
                int ptr = 0;

                while (ptr < text.Length && (text[ptr] == '\u000c' || text[ptr] == '\u000e'))
                    ptr++;

                if (ptr > 0)
                    AddText(text.Substring(0, ptr));

                if (ptr < text.Length)
                {
                    // The label is followed by a tab, then the run text.
                    AddText(FormatListLabel(listLabel));
                    AddText("\t");

                    text = text.Substring(ptr);

                    // Replacing the label with null means later runs and VisitParagraphEnd don't
                    // write it again. Doing it as a pop and push keeps the stack depth, so the
                    // single Pop at paragraph end still balances.
                    listLabels.Pop();
                    listLabels.Push(null);
                }
            }

            if (GetOptions().AddBidiMarks)
                AddTextWithBidiMarks(text, d);
            else
                AddText(text);
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldStart(FieldStart d)
    {
        // The display text is written here because everything up to the separator or the end is
        // skipped as field code.
        if (d.FieldType == FieldType.FieldMacroButton)
            AddText(((FieldMacroButton)d.GetField()).DisplayText);

        EnterFieldCode();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldSeparator(FieldSeparator d)
    {
        if (IsInsideFieldCode())
            LeaveFieldCode();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitFieldEnd(FieldEnd d)
    {
        // With a separator, the field code was already left at the separator. Without one, the
        // code runs up to the end.
        if (!d.HasSeparator && IsInsideFieldCode())
            LeaveFieldCode();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitParagraphEnd(Paragraph d)
    {
        if (!IsInsideFieldCode())
        {
            ListLabel listLabel = listLabels.Peek();

            if (listLabel != null)
                AddText(FormatListLabel(listLabel));

            // Without table layout, a paragraph that ends a cell ends with Cr instead of
            // ParagraphBreak.
            AddText(d.IsEndOfCell && !GetOptions().PreserveTableLayout ? ControlChar.Cr : GetOptions().ParagraphBreak); 
        }

        // This pops even inside field code, to match the push in VisitParagraphStart on every
        // paragraph.
        listLabels.Pop();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitTableStart(Table d)
    {
        tables.Push(new TableCellLayout(d, GetCurrentTable(), GetOptions()));
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitTableEnd(Table d)
    {
        // Only the outermost table writes the buffered lines. Nested layouts are created with the
        // current table as parent.
        if (GetOptions().PreserveTableLayout && tables.Count == 1)
            for (int i = 0; i < GetCurrentTable().GetCurrentLine().GetCount(); i++)
            {
                StringBuilder line = GetCurrentTable().GetCurrentLine()[i];
                WriteText(line.ToString());
                WriteText(GetOptions().ParagraphBreak);
            }

        tables.Pop();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRowStart(Row d)
    {
        if (GetOptions().PreserveTableLayout)
            GetCurrentTable().ResetToRowStart();
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitRowEnd(Row d)
    {
        if (GetOptions().PreserveTableLayout)
            GetCurrentTable().CommitRowEnd();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCellStart(Cell d)
    {
        if (GetOptions().PreserveTableLayout)
        {
            if (!GetCurrentTable().BeginCell(d))
                return VisitorAction.SkipThisNode;
        }
        else
        {
            // Cells merged with the previous one are skipped, so the merged region is written
            // once.
            if (d.GetCellProperties().IsMergedWithPrevious())
                return VisitorAction.SkipThisNode;
        }

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCellEnd(Cell d)
    {
        if (GetOptions().PreserveTableLayout)
            GetCurrentTable().EndCell();

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitCommentStart(Comment d)
    {
        // The comment starts on its own line unless the output is empty or already ends with CR or
        // LF.
        if (GetBuilder().Length > 0 && GetBuilder()[GetBuilder().Length - 1] != '\r' && GetBuilder()[GetBuilder().Length - 1] != '\n')
            AddText(GetOptions().ParagraphBreak);

        return VisitorAction.Continue;
    }

    public override VisitorAction VisitOfficeMathStart(OfficeMath d)
    {
        if (GetOptions().OfficeMathExportMode == TxtOfficeMathExportMode.Latex)
        {
            MathTextVisitor officeMathHandler = new MathTextVisitor();

            FormatOptions2 officeMathSaveOptionsBase = new FormatOptions2();

            string latex = officeMathHandler.ExportToText(d, officeMathSaveOptionsBase);

            // preserveSpacing is read from the freshly created options. Tabs are added only when
            // the LaTeX does not start with a delimiter.
            bool surroundWithSpaces = officeMathSaveOptionsBase.preserveSpacing && !LatexSymbolTables.StartsWithDelimiter(latex);

            if (surroundWithSpaces)
                AddText("\t");
            AddText(latex);
            if (surroundWithSpaces)
                AddText("\t");

            // Skipping the node stops the math runs from being written again as plain text.
            return VisitorAction.SkipThisNode;
        }

        return VisitorAction.Continue;
    }

    protected override void EnterNode(Node d)
    {
        base.EnterNode(d);
        // When a Cell or Row is entered directly, a layout is opened for its parent table so the
        // row and cell visitors have a current table. LeaveNode closes it. Detached nodes are
        // excluded.
        if (!d.IsDetached() && GetOptions().PreserveTableLayout)
        {
            if (d.NodeType == NodeType.Cell || d.NodeType == NodeType.Row)
            {
                Table table = d.NodeType == NodeType.Cell ? ((Cell)d).GetParentTable() : ((Row)d).ParentTable;
                VisitTableStart(table);
            }
        }
    }

    protected override void LeaveNode(Node d)
    {
        base.LeaveNode(d);

        if (!d.IsDetached() && GetOptions().PreserveTableLayout)
        {
            if (d.NodeType == NodeType.Cell || d.NodeType == NodeType.Row)
            {
                Table table = d.NodeType == NodeType.Cell ? ((Cell)d).GetParentTable() : ((Row)d).ParentTable;

                VisitTableEnd(table);
            }
        }
    }

    /// <summary>
    /// Splits text using control chars and passes them to the corresponding methods of the text builder.
    /// </summary>
    /// <param name="text">A text string to add.</param>
    private void AddText(string text)
    {
        if (string.IsNullOrEmpty(text))
            return;

        foreach (Match match in TextSplitRegex.Matches(text))
        {
            GroupCollection groups = match.Groups;

            int firstGroupWithMatch = GetMatchedGroupIndex(groups);
            // 0 means no numbered group matched, so the match is treated as the last (text) group.
            firstGroupWithMatch = firstGroupWithMatch > 0 ? firstGroupWithMatch : groups.Count - 1;

            if (firstGroupWithMatch == groups.Count - 1)
                AppendTextOrBuffer(groups[groups.Count - 1].Value);
            else
                AddControlChar(groups[firstGroupWithMatch].Value);
        }
    }

    /// <summary>
    /// Adds specified text to the document. If specified text is inside a table, adds it to the buffer that
    /// will be processed at the end of the table.
    /// </summary>
    /// <param name="text">A text string to add.</param>
    private void AppendTextOrBuffer(string text)
    {
        if (!StringHelper.IsValid(text))
            return;

        // With table layout, text is buffered in the current table and written when the outermost
        // table ends.
        if (GetOptions().PreserveTableLayout && IsInsideTable())
            GetCurrentTable().AppendText(text);
        else
            WriteText(text);
    }

    /// <summary>
    /// Adds specified text to the document. If the text is paragraph break, outputs it.
    /// </summary>
    /// <param name="text">A text to add.</param>
    private void WriteText(string text)
    {
        // A paragraph break flushes the pending word first so it stays before the break. Other
        // text that starts a line gets indentLevel + 1 '>' characters (level 2 gives ">>>"), which
        // are not counted in lineLength.
        if (text == GetOptions().ParagraphBreak)
        {
            FlushWord();
            GetBuilder().Append(text);
            lineLength = 0;
        }
        else
        {
            //Export indents.
            if (IsAtLineStart() && indentLevel > 0)
                GetBuilder().Append(string.Format("{0}>", new string('>', indentLevel)));

            for (int i = 0; i < text.Length; i++)
            {
                char c = FontUtilities.DecodePrivateUseChar(text[i]);

                // A limit below 1 turns wrapping off.
                if (GetOptions().MaxCharactersPerLine < 1)
                {
                    GetBuilder().Append(c);
                }
                else
                {
                    // Letters and digits are held back as a word, so the whole word can move to
                    // the next line.
                    if (char.IsLetterOrDigit(c))
                    {
                        lookAheadWord.Append(c);
                    }
                    else
                    {
                        FlushWord();

                        // The break comes before the non-word character, so a new line can begin
                        // with a space or punctuation.
                        if (lineLength == GetOptions().MaxCharactersPerLine)
                        {
                            GetBuilder().Append(GetOptions().ParagraphBreak);
                            lineLength = 0;
                        }

                        GetBuilder().Append(c);
                        lineLength++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds characters from the look-ahead word to the text builder.
    /// </summary>
    private void FlushWord()
    {
        if (lookAheadWord.Length == 0)
            return;

        if (GetOptions().MaxCharactersPerLine < 1)
        {
            GetBuilder().Append(lookAheadWord);
        }
        else
        {
            // Word fits on the line
            if ((lineLength + lookAheadWord.Length) <= GetOptions().MaxCharactersPerLine)
            {
                GetBuilder().Append(lookAheadWord);
                lineLength += lookAheadWord.Length;
            }
            else if (lookAheadWord.Length <= GetOptions().MaxCharactersPerLine)
            {
                // Word length is less then the maximum number of characters per line
                // so the word fits a fresh line.
                GetBuilder().Append(GetOptions().ParagraphBreak);
                // With a limit of 10, lineLength 7 and a 5-letter word: 7 + 5 = 12 exceeds 10, so
                // the word starts a new line and lineLength becomes 5.
                GetBuilder().Append(lookAheadWord);
                lineLength = lookAheadWord.Length;
            }
            else
            {
                // Word is too long, it's needed to break it
                for (int pos = 0; pos < lookAheadWord.Length; pos++)
                {
                    // With a limit of 10, lineLength 4 and a 23-character word: 6 characters fill
                    // the line, then a break, 10 more, another break, and 7 remain, so lineLength
                    // ends at 7.
                    if (lineLength == GetOptions().MaxCharactersPerLine)
                    {
                        GetBuilder().Append(GetOptions().ParagraphBreak);
                        lineLength = 0;
                    }

                    GetBuilder().Append(lookAheadWord[pos]);
                    lineLength++;
                }
            }
        }

        // Clearing the length empties the word but keeps the builder's capacity.
        lookAheadWord.Length = 0;
    }

    /// <summary>
    /// Adds text with to the document. Text direction is determne by the turn of the run text.
    /// </summary>
    /// <param name="text">A text string to add.</param>
    /// <param name="run">A run that contains specified text.</param>
    private void AddTextWithBidiMarks(string text, Run run)
    {
        if (!StringHelper.IsValid(text))
            return;

        // The mark is RLM when toggle 265 is on for the run, otherwise LRM. Marks go straight to
        // the output and are not counted in lineLength.
        char mark = ParagraphStyleResolver.IsToggleOn(run, 265) ? '\u200f' : '\u200e';

        // Insert start mark, if required
        if (IsBidiMarkRequired(text, run, true))
            GetBuilder().Append(mark);

        // Add the specified text.
        AddText(text);

        // Insert end mark, if required
        if (IsBidiMarkRequired(text, run, false))
            GetBuilder().Append(mark);
    }

    /// <summary>
    /// Checks if specified mark is required at the start or at the end of the run text. 
    /// </summary>
    /// <param name="text">A text string to be printed between the marks.</param>
    /// <param name="run">The run node.</param>
    /// <param name="start">True if we're checking the start mark; False if we're checking the end mark.</param>
    /// <returns>True if the mark is required; otherwise, false.</returns>
    private static bool IsBidiMarkRequired(string text, Run run, bool start)
    {
        // No mark is needed when the edge character is strong. Expects non-empty text.
        if (BidiClassifier.IsStrong(start ? text[0] : text[text.Length - 1]))
            return false;

        Run neighbour = start ? (Run)run.GetPreviousByType(NodeType.Run) : (Run)run.GetNextByType(NodeType.Run);

        // With no neighbouring run, the mark is always added.
        if (neighbour == null)
            return true;

        bool thisRunRtl = ParagraphStyleResolver.IsToggleOn(run, 265);
        bool adjacentRunRtl = ParagraphStyleResolver.IsToggleOn(neighbour, 265);

        // Otherwise a mark is added only where the direction changes between the runs.
        return thisRunRtl != adjacentRunRtl;
    }

    /// <summary>
    /// Adds text with control characters.
    /// </summary>
    /// <param name="text">A string with control char.</param>
    private void AddControlChar(string text)
    {
        if (!StringHelper.IsValid(text))
            return;

        // The pending word is flushed so it lands before the break.
        FlushWord();

        switch (text[0])
        {
            case ControlChar.LineBreakChar:
                AppendTextOrBuffer(ControlChar.CrLf);
                break;
            case ControlChar.PageBreakChar:
                if (GetOptions().ForcePageBreaks)
                    AppendTextOrBuffer(ControlChar.PageBreak);
                break;
            default:
                WarningReporter2.WarnUnexpectedContent(GetDocument().WarningCallback, WarningSource.Text,
                "Unknown control char found while exporting a Run node to text.", Array.Empty<object>());
                break;
        }

        // lineLength is reset even when a page break is not forced and nothing is written.
        lineLength = 0;
    }

    /// <summary>
    /// Returns index of group collection. In case when there is no match default value is returned.
    /// </summary>
    private static int GetMatchedGroupIndex(GroupCollection groups)
    {
        // Returns the highest numbered group that succeeded, or 0 if none did.
        int ret = 0;
        for (int i = 1; i < groups.Count; i++)
            ret = groups[i].Success ? i : ret;

        return ret;
    }

    /// <summary>
    /// Returns formatted list number.
    /// </summary>
    /// <param name="listLabel">A list label.</param>
    /// <returns>A formatted list number string.</returns>
    private string FormatListLabel(ListLabel listLabel)
    {
        string indent = GetOptions().ListIndentation.GetIndentString(listLabel.GetListLevel().GetLevelIndex());
        string label = GetOptions().SimplifyListLabels ? 
            GetSimplifiedLabel(listLabel.GetNumberTracker()) : listLabel.GetLabelString();

        return string.Format("{0}{1}", indent, label);
    }

    /// <summary>
    /// Returns the label string for a list label in simplified form.
    /// </summary>
    private static string GetSimplifiedLabel(ListNumberTracker listState)
    {
        StringBuilder sb = new StringBuilder();

        ZenbeMex.Lists.ListLevel listLevel = listState.GetCurrentListLevel();

        if (listLevel.NumberStyle == NumberStyle.Bullet)
        {
            for (int levelNumber = 0; levelNumber < listLevel.GetLevelIndex(); levelNumber++)
                sb.Append(Tab.Char);

            // SimplifiedBulletChars has nine entries, so the level index must be 0 to 8. Level 2
            // gives two tabs and '+'.
            sb.Append(SimplifiedBulletChars[listLevel.GetLevelIndex()]);
        }
        else
        {
            // Counts 3 and 1 at level 1 give "3.1.".
            for (int levelNumber = 0; levelNumber <= listLevel.GetLevelIndex(); levelNumber++)
            {
                sb.Append(listState.GetCountForLevel(levelNumber));
                sb.Append('.');
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Returns true if current position is start of new line.
    /// </summary>
    private bool IsAtLineStart()
    {
        if (GetBuilder().Length == 0)
            return true;

        char ptr = GetBuilder()[GetBuilder().Length - 1];
        // A bare '\r' does not count as a line start.
        return ptr == '\n' || ptr == ControlChar.LineBreakChar || ptr == ControlChar.PageBreakChar;
    }

    /// <summary>
    /// Returns true if writer is inside table.
    /// </summary>
    private bool IsInsideTable()
    {
        return tables.Count > 0;
    }

    private TxtSaveOptions GetOptions()
    {
        return (TxtSaveOptions)GetSaveOptions();
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Regex TextSplitRegex =
new Regex(@"(\u000B)|(\u0007)|(\u000C)|([^\u000B\u0007\u000C]+)", RegexOptions.Singleline | RegexOptions.Compiled);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly char[] SimplifiedBulletChars = { '*', '>', '+', '-', 'o', '>', '+', '-', 'o' };
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Stack<ListLabel> listLabels;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int lineLength; // Length of the current line
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int indentLevel;

    /// <summary>
    /// A stack of document tables.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Stack<TableCellLayout> tables = new Stack<TableCellLayout>();

    /// <summary>
    /// A look-ahead word to implement text wrapping.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly StringBuilder lookAheadWord = new StringBuilder();
}
