/*
 * Builds a Markdown block tree from text one line at a time. ParseStream asks the
 * BlockParserRegistry for the block that starts at the current offset, lets open list items claim
 * it, appends blocks that no existing block continued, and records footnote definitions as they
 * appear. Once input ends, link reference definitions are cut out of top-level paragraphs into a
 * dictionary and the inline content of every container is processed. currentBlock is shared by
 * ParseStream and ContinueListItem, which may replace it with a block parsed past a list item's
 * indentation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using ZenbeMex.Loading;

namespace ZenbeMex
{
    /// <summary>
    /// Represents the document in the Markdown abstract syntax tree.
    /// </summary>
    internal sealed class MarkdownDocument : CompositeNode4
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly MarkdownLoadOptions loadOptions;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly BlockParserRegistry parsers = new BlockParserRegistry();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Block2 currentBlock;

        /// <summary>
        /// Filled during parsing with each footnote definition block and exposed through
        /// GetFootnoteDefinitions.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly UniqueSet<FootnoteBlock> footnoteDefinitions = new UniqueSet<FootnoteBlock>();

        /// <summary>
        /// Keyed by each definition's bnwx() value; only the first definition seen for a key is
        /// kept.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Dictionary<string, Binding> referenceDefinitions = new Dictionary<string, Binding>();

        internal MarkdownDocument()
        {
        }

        internal MarkdownDocument(MarkdownLoadOptions options)
        {
            loadOptions = options;
        }

        /// <summary>
        /// The document root never claims a line as a continuation of itself.
        /// </summary>
        internal override bool TryMatchLine(string line, int offset)
        {
            return false;
        }

        internal void ParseStream(StreamReader reader, ElementHandler2 handler)
        {
            // One line can produce several blocks: offset advances by each block's bqok(), and the
            // next line is read only after an end-of-line or blank-line block.
            string line = reader.ReadLine();
            int offset = 0;
            while (line != null)
            {
                if (handler != null)
                {
                    // When a handler is given, it receives the underlying stream on every pass,
                    // including passes that stay on the same line.
                    handler.embc(reader.BaseStream);
                }

                currentBlock = parsers.FindBlock(line, offset);
                if (currentBlock == null)
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2076248837));
                }

                ListBlock listItem = null;
                // Table blocks are not offered to enclosing list items; any other kind may be
                // re-parsed after a list item's indentation.
                if (currentBlock.GetKind() != BlockType.Table)
                {
                    listItem = ContinueListItem(line, offset);
                }

                bool matched = FindMatch(currentBlock);
                // With PreserveEmptyLines set, each blank line appends a new ParagraphCollector
                // and calls byqf() on it, except when the last child is indented code.
                // GetLoadOptions is null when the parameterless constructor was used.
                if (GetLoadOptions() != null && GetLoadOptions().PreserveEmptyLines && currentBlock.GetKind() == BlockType.BlankLine && (GetLastChild() == null || GetLastChild().GetKind() != BlockType.IndentedCode))
                {
                    AppendChild(new ParagraphCollector()).byqf();
                }

                // For a lazy block, parsers.EnableKind is called for its kind and the same line
                // and offset are parsed again; the offset and the line only advance once a
                // non-lazy block comes back.
                if (currentBlock.byqs() == BlockState.Lazy)
                {
                    parsers.EnableKind(currentBlock.GetKind());
                    continue;
                }

                if (!matched)
                {
                    // Blocks that FindMatch did not attach to an existing block are appended,
                    // except blank lines and end-of-line markers, which AddBlock drops.
                    AddBlock(currentBlock);
                }

                // Clears the Reset state that ContinueListItem set on the list item, then the
                // registry is reset for the next block on this line.
                listItem?.byqf(BlockState.None);
                parsers.Initialize();
                offset += currentBlock.bqok();
                if (currentBlock.GetKind() == BlockType.FootnoteDefinition)
                {
                    footnoteDefinitions.Add((FootnoteBlock)currentBlock);
                }

                if (currentBlock.GetKind() == BlockType.EndOfLine || currentBlock.GetKind() == BlockType.BlankLine)
                {
                    line = reader.ReadLine();
                    offset = 0;
                }
            }

            // Runs once all lines are in and before ProcessInlines, so inline processing sees only
            // the paragraph lines that were not taken as reference definitions.
            ExtractReferenceDefinitions();
            Block2 lastBlock = FindLastChild(BlockType.EndOfLine);
            if (lastBlock != null && lastBlock.GetKind() == BlockType.EndOfLine)
            {
                lastBlock.byqh();
            }

            ProcessInlines(this);
        }

        private void AddBlock(Block2 block)
        {
            if (block.GetKind() != BlockType.BlankLine && block.GetKind() != BlockType.EndOfLine)
            {
                AppendChild(block);
            }
        }

        private void ExtractReferenceDefinitions()
        {
            // Containers left with no children and no lines are gathered here and passed to byqh()
            // only after the enumeration of children ends.
            List<BlockContainer> emptyContainers = new List<BlockContainer>();
            foreach (Block2 item in this)
            {
                // Only direct children that are paragraphs or setext headings are scanned; nested
                // blocks are not searched.
                if (item.GetKind() != BlockType.Paragraph && item.GetKind() != BlockType.SetextHeading)
                {
                    continue;
                }

                BlockContainer container = (BlockContainer)item;
                // Containers that are empty and also have no lines are skipped.
                if (!container.IsEmpty() || container.bdds().Count != 0)
                {
                    StringBuilder pending = new StringBuilder();
                    Binding definition = new Binding();
                    List<string> lines = container.bdds();
                    int start = 0;
                    int index = 0;
                    // Lines are fed to a Binding one at a time, each joined to the pending text,
                    // for as long as afkw accepts the combined candidate.
                    while (index < lines.Count)
                    {
                        string candidate = string.Format(StringTable2.Lookup(-2076847830), pending, lines[index]);
                        if (!definition.afkw(candidate, 0))
                        {
                            definition.bnwv();
                            definition.afkw(pending.ToString(), 0);
                            pending.Length = 0;
                            if (definition.bnww())
                            {
                                index--;
                                if (!referenceDefinitions.ContainsKey(definition.bnwx()))
                                {
                                    referenceDefinitions.Add(definition.bnwx(), definition);
                                }

                                lines.RemoveRange(start, index - start + 1);
                                index = start;
                                definition = new Binding();
                            }
                            else
                            {
                                index++;
                            }

                            start = index;
                        }
                        else
                        {
                            pending.AppendLine(lines[index]);
                            index++;
                        }
                    }

                    // A definition still being built when the lines run out is committed the same
                    // way; index starts at lines.Count, so the removal reaches the last line.
                    if (definition.bnww())
                    {
                        index--;
                        if (!referenceDefinitions.ContainsKey(definition.bnwx()))
                        {
                            referenceDefinitions.Add(definition.bnwx(), definition);
                        }

                        lines.RemoveRange(start, index - start + 1);
                    }

                    if (container.GetChildCount() == 0 && container.bdds().Count == 0)
                    {
                        emptyContainers.Add(container);
                    }
                }
            }

            foreach (BlockContainer emptyContainer in emptyContainers)
            {
                emptyContainer.byqh();
            }
        }

        /// <summary>
        /// Containers process their own inline content through bddn() and are not descended into;
        /// other composites recurse into each child, and leaf blocks are left alone.
        /// </summary>
        private static void ProcessInlines(Block2 block)
        {
            if (block is BlockContainer container)
            {
                container.bddn();
            }
            else if (block is CompositeNode4 composite)
            {
                foreach (Block2 child in composite)
                {
                    ProcessInlines(child);
                }
            }
        }

        /// <summary>
        /// Walks from the last bullet or ordered list item out through enclosing list items,
        /// stopping at one in Reset state or when none remain. The first item whose apmr() width
        /// fits the current block's Depth(), and that byqq() does not exclude without a blank line,
        /// gets the line re-parsed after its indentation.
        /// </summary>
        private ListBlock ContinueListItem(string line, int offset)
        {
            ListBlock listItem = (ListBlock)FindLastMatch(new BlockType[] { BlockType.BulletListItem, BlockType.OrderedListItem });
            for (; listItem != null && listItem.byqs() != BlockState.Reset; listItem = (ListBlock)listItem.byqf(true, new BlockType[] { BlockType.BulletListItem, BlockType.OrderedListItem }))
            {
                if ((listItem.byqq() && listItem.byqf(BlockType.BlankLine, false) == null) || currentBlock.Depth() < listItem.apmr())
                {
                    continue;
                }

                // count is the number of characters from offset that cover the item's apmr()
                // width; the block found after them gets those skipped characters prefixed back
                // onto its text.
                int count = MarkdownHelpers.GetCharCountForWidth(line, offset, listItem.apmr());
                currentBlock = parsers.FindBlock(line, offset + count);
                if (currentBlock == null)
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2076248296));
                }

                currentBlock.byqf(string.Format(StringTable2.Lookup(-2076897589), line.Substring(offset, count), currentBlock.byqu()));
                listItem.byqf(BlockState.Reset);
                break;
            }

            // Returns the item that took the line, an item already in Reset state where the walk
            // stopped, or null.
            return listItem;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal override BlockType GetKind()
        {
            return BlockType.Document;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal override BlockLevel GetLevel()
        {
            return BlockLevel.Document;
        }

        internal Dictionary<string, Binding> ReferenceDefinitions()
        {
            return referenceDefinitions;
        }

        internal UniqueSet<FootnoteBlock> GetFootnoteDefinitions()
        {
            return footnoteDefinitions;
        }

        internal MarkdownLoadOptions GetLoadOptions()
        {
            return loadOptions;
        }
    }
}
