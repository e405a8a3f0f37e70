/*
 * Parses Markdown text into a tree of blocks, acting itself as the document container.
 * ReadDocument consumes each input line in several passes. In each pass, the block parser
 * classifies the text from the current position, list-item containers may re-parse the remainder,
 * and accepted blocks are appended. The position keeps advancing until an end-of-line or
 * blank-line block makes it read the next line. Footnote definitions are collected along the way.
 * After the input ends, link reference definitions are moved out of paragraphs into a keyword
 * dictionary, and every paragraph in the tree is flushed.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using ZenbeMex;
using ZenbeMex.Loading;

internal sealed class MarkdownReader : Inline3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly MarkdownLoadOptions mdLoadOptions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BlockBase2 currentLine;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly MarkdownParser _blockParser = new MarkdownParser();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly UniqueSet<nzf> _footnoteDefs = new UniqueSet<nzf>();
    /// <summary>
    /// Link definitions keyed by keyword; the first definition of a keyword wins and later
    /// duplicates are dropped.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<string, LinkDefinitionParser> references = new Dictionary<string, LinkDefinitionParser>();

    /// <summary>
    /// Initializes a new instance of the <see cref="MarkdownReader"/> class.
    /// </summary>
    internal MarkdownReader()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MarkdownReader"/> class with <see cref="MarkdownLoadOptions"/>.
    /// </summary>
    /// <param name="mdLoadOptions">MarkdownLoadOptions instance.</param>
    internal MarkdownReader(MarkdownLoadOptions mdLoadOptions)
    {
        this.mdLoadOptions = mdLoadOptions;
    }

    internal override bool ShouldSkip(string text, int pos)
    {
        return false;
    }

    /// <summary>
    /// Reads the document line by line.
    /// </summary>
    /// <param name="reader">Represents a reader that can read a sequential series of characters.</param>
    /// <param name="state">Notifier associated with this load operation.</param>
    internal void ReadDocument(StreamReader reader, LoadingNotifier state)
    {
        // Position inside the current raw line; it advances by each accepted block's bbyi() and
        // resets to 0 when a new line is read.
        var lineZeroBasedIndex = 0;
        var block =  reader.ReadLine();
        while (block != null)
        {
            if (state != null)
                state.NotifyLoading(reader.BaseStream);

            // currentLine is a field because MatchListItem may replace it with a re-parse of the
            // text after the list item's width.
            currentLine = _blockParser.bapv(block, lineZeroBasedIndex);
            if (currentLine == null)
                throw new InvalidOperationException(StringTable.cgza(1247793106));

            ListItemParserBase listItem = null;
            // Table lines are not matched against enclosing list items.
            if (currentLine.abgy() != BlockKind2.Table)
                listItem = MatchListItem(block, lineZeroBasedIndex);

            var explicitLine = abgw(currentLine);
            // With PreserveEmptyLines set, each blank line appends a new ibm node and calls its
            // bmgz(), except when the last child is indented code.
            if (GetLoadOptions() != null && GetLoadOptions().PreserveEmptyLines && currentLine.abgy() == BlockKind2.BlankLine)
            {
                if (ejrh() == null || ejrh().abgy() != BlockKind2.IndentedCode)
                    ejrf(new ibm()).bmgz();
            }

            // A rejected block is reported to the parser by its kind, and the loop runs again on
            // the same text and position, since neither the line nor the index changes on this
            // path.
            if (currentLine.bmhm() == NodeState.Rejected)
            {
                _blockParser.bapv(currentLine.abgy());
            }
            else
            {
                if (!explicitLine)
                    AddBlock(currentLine);
                // The item marked Open by MatchListItem goes back to NodeState.None once the block
                // is accepted, so Open lasts only for this pass.
                if (listItem != null)
                    listItem.bmgz(NodeState.None);

                _blockParser.bapv();
                lineZeroBasedIndex += currentLine.bbyi();

                if (currentLine.abgy() == BlockKind2.FootnoteDefinition)
                {
                    _footnoteDefs.eidy((nzf)currentLine);
                }

                // Only end-of-line and blank-line blocks move on to the next raw line; any other
                // block leaves the rest of the same line for another pass.
                if (currentLine.abgy() == BlockKind2.EndOfLine || currentLine.abgy() == BlockKind2.BlankLine)
                {
                    block = reader.ReadLine();
                    lineZeroBasedIndex = 0;
                }
            }
        }

        // Runs after all lines are read, so each paragraph holds its full text before definitions
        // are matched.
        ExtractLinkDefinitions();

        var lastLine = ejrf(BlockKind2.None);
        if (lastLine != null && lastLine.abgy() == BlockKind2.EndOfLine)
            lastLine.bmhb();

        // Flushes every paragraph in the tree, recursing into containers.
        FlushParagraphs(this);
    }

    private void AddBlock(BlockBase2 block)
    {
        // Blank-line and end-of-line blocks only drive line advancement and are never appended.
        if (block.abgy() != BlockKind2.BlankLine && block.abgy() != BlockKind2.EndOfLine)
            ejrf(block);
    }

    private void ExtractLinkDefinitions()
    {
        var linkDefineds = new List<MarkdownParagraphBuilder>();
        foreach (BlockBase2 node in this)
        {
            if (node.abgy() == BlockKind2.Paragraph || node.abgy() == BlockKind2.SetextHeading)
            {
                MarkdownParagraphBuilder p = (MarkdownParagraphBuilder)node;
                if (!p.ejrj() || p.TextParts().Count != 0)
                {
                    var content = new StringBuilder();
                    var heap = new LinkDefinitionParser();
                    var list = p.TextParts();
                    int lastNonEmptyLine = 0;
                    int i = 0;
                    while (i < list.Count)
                    {
                        var text = string.Format(StringTable.cgza(1247081418), content, list[i]);
                        if (!heap.Matches(text, 0))
                        {
                            heap.Reset();
                            heap.Matches(content.ToString(), 0);
                            content.Length = 0;
                            if (heap.IsComplete())
                            {
                                if (!references.ContainsKey(heap.GetKeyword()))
                                    references.Add(heap.GetKeyword(), heap);
                                list.RemoveRange(lastNonEmptyLine, i - lastNonEmptyLine);
                                i = lastNonEmptyLine;
                                heap = new LinkDefinitionParser();
                            }
                            else
                            {
                                // Not a definition: the line stays, and the next candidate starts
                                // after it.
                                i++;
                            }

                            lastNonEmptyLine = i;
                        }
                        else
                        {
                            content.AppendLine(list[i]);
                            i++;
                        }
                    }

                    // A definition still complete when the lines run out covers lines
                    // lastNonEmptyLine through i - 1, and those lines are removed.
                    if (heap.IsComplete())
                    {
                        int index = i - 1;
                        if (!references.ContainsKey(heap.GetKeyword()))
                            references.Add(heap.GetKeyword(), heap);
                        list.RemoveRange(lastNonEmptyLine, index - lastNonEmptyLine + 1);
                    }

                    // Paragraphs left with no text and an ejrk() of 0 are collected here and get
                    // bmhb() only after the enumeration ends.
                    if (p.ejrk() == 0 && p.TextParts().Count == 0)
                        linkDefineds.Add(p);
                }
            }
        }

        foreach (MarkdownParagraphBuilder linkDefined in linkDefineds)
        {
            linkDefined.bmhb();
        }
    }

    private static void FlushParagraphs(BlockBase2 node)
    {
        MarkdownParagraphBuilder paragraph = node as MarkdownParagraphBuilder;
        if (paragraph != null)
        {
            paragraph.FlushParagraph();
            return;
        }

        Inline3 container = node as Inline3;
        if (container != null)
        {
            foreach (BlockBase2 child in container)
            {
                FlushParagraphs(child);
            }
        }
    }

    private ListItemParserBase MatchListItem(string text, int pos)
    {
        // Starts from the list item returned by ejrg and moves to further items via bmgz(true,
        // kinds) until one is Open or none remains. An item qualifies when bmhk() is false or an
        // ordered-item lookup finds one, and the line's bbyj() reaches the item's bywa(). In that
        // case the first count characters are split off, the rest is re-parsed into currentLine,
        // its text is prefixed with the split-off part, and the item is marked Open.
        var context = (ListItemParserBase)ejrg(new[] { BlockKind2.BulletListItem, BlockKind2.OrderedListItem });
        while (context != null && context.bmhm() != NodeState.Open)
        {
            if (!context.bmhk() || context.bmgz(BlockKind2.OrderedListItem, false) != null)
            {
                if (currentLine.bbyj() >= context.bywa())
                {
                    var count = BlockClassifier.ahkl(text, pos, context.bywa());
                    currentLine = _blockParser.bapv(text, pos + count);
                    if (currentLine == null)
                        throw new InvalidOperationException(StringTable.cgza(1247793079));

                    currentLine.bmgz(string.Format(StringTable.cgza(1247028110), text.Substring(pos, count), currentLine.bmho()));
                    context.bmgz(NodeState.Open);
                    break;
                }
            }

            context = (ListItemParserBase)context.bmgz(true, new[] { BlockKind2.BulletListItem, BlockKind2.OrderedListItem });
        }

        // Returns the first item that is already Open or was marked Open here, or null when the
        // walk runs out.
        return context;
    }

    internal override BlockKind2 BlockKind()
    {
        return BlockKind2.Document;
    }

    internal override BlockPriority NodeType()
    {
        return BlockPriority.Container;
    }

    /// <summary>
    /// Returns the live dictionary itself, not a copy.
    /// </summary>
    internal Dictionary<string, LinkDefinitionParser> GetReferences()
    {
        return references;
    }

    internal UniqueSet<nzf> GetFootnoteDefinitions()
    {
        return _footnoteDefs;
    }

    internal MarkdownLoadOptions GetLoadOptions()
    {
        return mdLoadOptions;
    }
}
