using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Writes Markdown lines, lists, quotes, code blocks and tables into an element collection.
/// </summary>
internal sealed class MarkupWriter2
{
    /// <summary>
    /// Each list level takes four columns of indent, so an indent of 8 means level 3.
    /// </summary>
    const int IndentSize = 4;

    readonly IResourceLocator layoutEngine;
    int listLevel;
    bool hasUnclosedCode;
    int indent;
    Stack<loc> listStyles;
    Queue<MarkdownLine> tasks;
    /// <summary>
    /// The code treats [0] as the innermost open element and [1] as its parent; each Add is paired
    /// with a RemoveFirst that closes it.
    /// </summary>
    ElementCollection2 blocks;

    public MarkupWriter2(ElementCollection2 blocks)
        : this(blocks, null)
    {
        this.listLevel = 0;
    }

    public MarkupWriter2(ElementCollection2 blocks, IResourceLocator layoutEngine)
    {
        this.layoutEngine = layoutEngine;
        this.SetDepth(0);
        this.SetOpenBlocks(new Stack<loc>());
        this.SetPendingItems(new Queue<MarkdownLine>());
        this.SetOutput(blocks);
    }

    public int GetDepth()
    {
        return this.indent;
    }

    void SetDepth(int value)
    {
        this.indent = value;
    }

    /// <summary>
    /// Gets a stack of currently active list styles.
    /// </summary>
    public Stack<loc> GetOpenBlocks()
    {
        return this.listStyles;
    }

    void SetOpenBlocks(Stack<loc> value)
    {
        this.listStyles = value;
    }

    /// <summary>
    /// Gets a queue of pending lines.
    /// </summary>
    public Queue<MarkdownLine> GetPendingItems()
    {
        return this.tasks;
    }

    void SetPendingItems(Queue<MarkdownLine> value)
    {
        this.tasks = value;
    }

    /// <summary>
    /// Gets a list of blocks corresponding to Markdown content being processed.
    /// </summary>
    public ElementCollection2 GetOutput()
    {
        return this.blocks;
    }

    void SetOutput(ElementCollection2 value)
    {
        this.blocks = value;
    }

    /// <summary>
    /// Determines whether or not a given paragraph begins list.
    /// </summary>
    /// <param name="paragraph">Paragraph ot analyze.</param>
    public bool IsListItem(MarkdownLine paragraph)
    {
        if (paragraph == null || !paragraph.IsListItem())
        {
            return false;
        }

        // Level counts from 1: an indent of 0 to 3 is level 1, and an indent of 8 is level 3.
        int currentLevel = this.GetIndent(paragraph) / IndentSize + 1;
        int listLevel = this.GetOpenBlocks().Count;
        // A line can go at most one level deeper or shallower than the open lists, so level 3 with
        // one open list is rejected. A new ordered list one level deeper must start with "1.".
        if (Math.Abs(currentLevel - listLevel) > 1)
        {
            return false;
        }

        // Handling ordered list: it might require new list restart.
        return currentLevel > listLevel && paragraph.GetKind() == LineKind.Ordered
            ? paragraph.GetText().StartsWith("1.", true, CultureInfo.CurrentCulture) : true;
    }

    /// <summary>
    /// Determines whether or not a given paragraph continues existing list level.
    /// </summary>
    /// <param name="paragraph">Paragraph ot analyze.</param>
    public bool ShouldCloseBlock(MarkdownLine paragraph)
    {
        // Unlike IsListItem, this has no null check, so the paragraph must not be null.
        var namedLevel = this.GetIndent(paragraph) / IndentSize <= this.GetOpenBlocks().Count;
        var listStart = paragraph.GetKind() == LineKind.Bullet;
        // A rule ends a block only when lines are already waiting to be flushed.
        var ruleAfterItems = paragraph.IsRule() && this.GetPendingItems().Count > 0;
        if (namedLevel)
        {
            return listStart || ruleAfterItems;
        }

        return false;
    }

    /// <summary>
    /// Determines if continues previously started nested level.
    /// </summary>
    /// <param name="paragraph">Paragraph ot analyze.</param>
    public bool IsMoreIndented(MarkdownLine paragraph)
    {
        if (paragraph == null)
        {
            return false;
        }

        if (this.hasUnclosedCode)
        {
            return true;
        }

        // Example: indent 8 with one open list gives 8 - 4 = 4, which is at least one step past
        // the open level.
        return this.GetIndent(paragraph) - this.GetOpenBlocks().Count * IndentSize >= IndentSize;
    }

    /// <summary>
    /// Determines if a given paragraph is at or below the deepest open list level.
    /// </summary>
    /// <param name="paragraph">Paragraph ot analyze.</param>
    public bool IsDeeperThanOpen(MarkdownLine paragraph)
    {
        if (paragraph == null)
        {
            return false;
        }

        // With no open list, nothing can be deeper, whatever the indent.
        if (this.GetOpenBlocks().Count == 0)
        {
            return false;
        }

        // Example: indent 4 with one open list gives 1 >= 1, so this is true.
        return this.GetIndent(paragraph) / IndentSize >= this.GetOpenBlocks().Count;
    }

    public bool IsTableHeaderRow(CodeBlockDocument element)
    {
        // The last line has no row after it to act as a separator.
        if (element.Position() == element.Count() - 1)
        {
            return false;
        }

        var firstRow = this.SplitTableRowsText(element.Current());
        var secondRow = this.SplitTableRowsText(element[element.Position() + 1]);
        // Regex.IsMatch is not anchored here, so a trimmed cell passes if it holds at least one
        // hyphen. An empty second row passes this loop but fails the count check below.
        foreach (var text in secondRow)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(text.Trim(), @"\-+"))
            {
                return false;
            }
        }

        // The header and separator must have the same number of cells, and there must be at least
        // one.
        return firstRow.Count > 0 && firstRow.Count == secondRow.Count;
    }

    /// <summary>
    /// Renders Markdown content.
    /// </summary>
    /// <param name="table">Object that represents Markdown table.</param>
    public void WriteTable(CodeBlockDocument table)
    {
        if (!this.IsTableHeaderRow(table))
        {
            return;
        }

        // The table stays open in [0] until the RemoveFirst after the loop.
        this.GetOutput().Add(new ContentNode());

        var rowChars = this.SplitTableRowsText(table.Current());
        // This steps onto the separator, so the MoveNext at the end of the first pass lands on the
        // first body row. The separator is never written.
        table.MoveNext();

        var rowIndex = 0;
        do
        {
            this.GetOutput().Add(new ValueHolder6(rowIndex));

            var cellIndex = 0;
            foreach (var tableCell in rowChars)
            {
                this.GetOutput().Add(new Dimensions3(rowIndex, cellIndex));

                // The cell text is parsed into the open cell, and the cell is then closed.
                EmphasisParsing.beaa(this.GetOutput(), tableCell);
                this.GetOutput().RemoveFirst();

                cellIndex++;
            }

            // Closes the row. Rows with more or fewer cells than the header are written as they
            // are.
            this.GetOutput().RemoveFirst();
            if (table.MoveNext())
            {
                // A row with no pipe, or an empty row, splits to no cells and ends the table
                // early.
                rowChars = this.SplitTableRowsText(table.Current());
                rowIndex++;
            }
            else
            {
                // An empty array stops the do-while after the last row.
                rowChars = new string[0];
            }
        }
        while (rowChars.Count > 0);

        this.GetOutput().RemoveFirst();
    }

    public void EnsureCodeBlock(MarkdownLine paragraph)
    {
        if (paragraph == null)
        {
            return;
        }

        // Text is only flushed and code reopened when the innermost element is not already code.
        var codeTag = this.GetOutput()[0] as LabelContent;
        if (codeTag == null || codeTag.Content() != "code")
        {
            // Flushes with a full paragraph, so pending lines land before the code element rather
            // than inside it.
            this.FlushWithBreak(true);

            // Reopening code tag.
            this.GetOutput().Add(new LabelContent("code"));
        }
    }

    public void CloseCodeBlock()
    {
        var codeTag = this.GetOutput()[0] as LabelContent;
        if (codeTag != null && codeTag.Content() == "code")
        {
            // Pending lines are flushed while code is still innermost, so they are written inside
            // it.
            this.CloseCurrent();
            this.GetOutput().RemoveFirst();
        }
    }

    /// <summary>
    /// Renders Markdown content.
    /// </summary>
    /// <param name="paragraph">Object that represents Markdown paragraph.</param>
    public void WriteBlockStart(MarkdownLine paragraph)
    {
        if (paragraph == null || !this.IsListItem(paragraph))
        {
            return;
        }

        var newStyle = paragraph.GetKind() == LineKind.Ordered ? loc.Ordered : loc.Unordered;

        // If we've met list paragraph within existing list:
        if (this.GetOpenBlocks().Count > 0)
        {
            // Closing preceding list <p>.
            this.CloseCurrent();
            // Closes the item of the preceding line before the list depth is adjusted.
            this.GetOutput().RemoveFirst();
        }

        // Appending list that nests deeper.
        if (paragraph.GetListDepth() > this.GetOpenBlocks().Count)
        {
            // Only one level is opened or closed per call. The output and the style stack always
            // change together, so their depths stay equal.
            this.GetOutput().Add(new erm(newStyle));
            this.GetOpenBlocks().Push(newStyle);
        }

        // Ending deeply nested list.
        if (paragraph.GetListDepth() < this.GetOpenBlocks().Count)
        {
            this.GetOutput().RemoveFirst();
            this.GetOpenBlocks().Pop();
        }

        // Resets the count that FlushBlock uses to write a new item's first line straight into the
        // item.
        listLevel = 0;

        // Starting new list paragraph.
        var listItem = new hcp();
        if (paragraph.GetChecked().HasValue)
        {
            // A bool's ToString gives "True" or "False".
            listItem.SetValue("task_state", paragraph.GetChecked().Value.ToString());
        }

        this.GetOutput().Add(listItem);

        // The line is only queued here and is written at the next flush.
        this.GetPendingItems().Enqueue(paragraph);
    }

    public void CloseAllBlocks()
    {
        listLevel = 0;
        if (this.GetOpenBlocks().Count > 0)
        {
            // Closes the open item first, then pops one output element for each open list style.
            this.CloseCurrent();
            this.GetOutput().RemoveFirst();

            while (this.GetOpenBlocks().Count > 0)
            {
                this.GetOutput().RemoveFirst();
                this.GetOpenBlocks().Pop();
            }
        }
    }

    public void WriteQuote(int level)
    {
        if (level > 0)
        {
            // Level 1 gives "quote" and level 3 gives "quote:3". A level of zero or less writes
            // nothing.
            string name = "quote";
            if (level > 1)
            {
                name += ":" + level.ToString(CultureInfo.CurrentCulture);
            }

            this.CloseCurrent();
            this.GetOutput().Add(new LabelContent(name));
        }
    }

    /// <summary>
    /// Closes open elements until the root is reached.
    /// </summary>
    public void CloseUntilRoot()
    {
        // The loop runs at least once, so something must be open above the root. It stops when [0]
        // is null.
        do
        {
            this.CloseCurrent();
            this.GetOutput().RemoveFirst();
        }
        while (this.GetOutput()[0] != null);
    }

    /// <summary>
    /// Renders end for HTML paragraphs.
    /// </summary>
    public void CloseCurrent()
    {
        this.FlushBlock(HeadingLevel.None, false);
    }

    /// <summary>
    /// Renders end for HTML paragraphs.
    /// </summary>
    /// <param name="renderFull">Value indicating whether to render full tag like &lt;p&gt; plus &lt;/p&gt; or short tag &lt;/p&gt;.</param>
    public void FlushWithBreak(bool renderFull)
    {
        this.FlushBlock(HeadingLevel.None, renderFull);
    }

    /// <summary>
    /// Renders end for HTML paragraphs.
    /// </summary>
    /// <param name="level">Nested list level.</param>
    public void FlushWithKind(int level)
    {
        this.FlushBlock(GetStyleWithLevel(level), true);
    }

    /// <summary>
    /// Renders end for HTML paragraphs.
    /// </summary>
    /// <param name="style">Paragraph style.</param>
    /// <param name="renderFull">Value indicating whether to render full tag like &lt;p&gt; plus &lt;/p&gt; or short tag &lt;/p&gt;.</param>
    public void FlushBlock(HeadingLevel style, bool renderFull)
    {
        // With nothing pending, this returns early and listLevel is left unchanged.
        if (this.GetPendingItems().Count == 0)
        {
            return;
        }

        // Counts the lines flushed since the last item started. Only the first flush after an item
        // can skip the wrapping paragraph.
        this.listLevel += this.GetPendingItems().Count;

        DocumentHolder2 p = null;

        // Only the first pending line decides whether the whole batch is treated as list content.
        bool isList = this.ShouldCloseBlock(this.GetPendingItems().Peek()) || this.IsListItem(this.GetPendingItems().Peek());

        // Do not append empty paragraphs to the same place where they were.
        if (renderFull || !(this.GetOutput()[0] is hcp && this.listLevel <= 1))
        {
            // A list batch without an explicit style takes its style from the first line's order.
            var paragraphStyle = isList && style == HeadingLevel.None ? GetStyleWithLevel(this.GetPendingItems().Peek().GetOrder()) : style;

            p = paragraphStyle == HeadingLevel.None ? new DocumentHolder2() : new DocumentHolder2(paragraphStyle);
            this.GetOutput().Add(p);
        }

        while (this.GetPendingItems().Count > 0)
        {
            this.WriteLine(this.GetPendingItems().Dequeue(), isList);
        }

        // Closes only the paragraph opened above. Lines written straight into an item leave the
        // item open.
        if (p != null)
        {
            this.GetOutput().RemoveFirst();
        }
    }

    private static HeadingLevel GetStyleWithLevel(int level)
    {
        const int firstStyle = 2;
        const int lastStyle = 7;
        // Levels 1 to 6 map to style values 2 to 7, so level 1 gives 2 and level 6 gives 7. Any
        // other level gives None.
        if (level > 0 && level <= lastStyle - firstStyle + 1)
        {
            return (HeadingLevel)(level + firstStyle - 1);
        }

        return HeadingLevel.None;
    }

    private IList<string> SplitTableRowsText(MarkdownLine line)
    {
        var cells = new List<string>();
        string content = line.GetContent();
        if (string.IsNullOrEmpty(content))
        {
            return cells;
        }

        int start = 0;
        int searchFrom = 0;
        // "|a|b|" splits to ["a","b"]. In "a|b", the text after the last pipe is dropped, giving
        // ["a"].
        while (searchFrom < content.Length)
        {
            int pipe = content.IndexOf('|', searchFrom);
            if (pipe == -1)
            {
                return cells;
            }

            searchFrom = pipe + 1;
            // An escaped pipe "\|" does not split the cell and stays in the cell text.
            if (pipe > 0 && content[pipe - 1] == '\\')
            {
                continue;
            }

            // A leading pipe at index 0 produces no empty first cell.
            if (pipe > 0)
            {
                cells.Add(content.Substring(start, pipe - start));
            }

            start = pipe + 1;
        }

        return cells;
    }

    private int GetIndent(MarkdownLine paragraph)
    {
        if (this.GetDepth() > 0)
        {
            return paragraph.GetHeadingLevel();
        }

        return paragraph.GetIndent();
    }

    private void WriteLine(MarkdownLine paragraph, bool isList)
    {
        string text = this.GetLineText(paragraph, isList);
        EmphasisParsing.beaa(this.GetOutput(), text, this.layoutEngine);
    }

    private string GetLineText(MarkdownLine paragraph, bool useContent)
    {
        string text = useContent ? paragraph.GetContent() : paragraph.GetText();
        // When the parent of the current element is code, the raw content is used whatever
        // useContent says.
        if (this.GetOutput().Count() > 1 && this.GetOutput()[1] is LabelContent && (this.GetOutput()[1] as LabelContent).Content() == "code")
        {
            text = paragraph.GetContent();
        }

        return text;
    }
}

internal sealed partial class PolicyQualifierId : ObjectIdentifier
{
    /// <summary>
    /// X.509 policy qualifier identifiers for a CPS pointer and a user notice.
    /// </summary>
    public static readonly PolicyQualifierId Cps = new PolicyQualifierId("1.3.6.1.5.5.7.2.1");
    public static readonly PolicyQualifierId UserNotice = new PolicyQualifierId("1.3.6.1.5.5.7.2.2");
}
