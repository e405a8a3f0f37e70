/*
 * Turns a stream of Markdown node events into a ZenbeMex document through one DocumentBuilder. The
 * caller must report nodes in document order: OpenNode when a node starts, WriteText for its text,
 * and CloseNode when it ends. The writer keeps the last opened and last closed node, and most
 * decisions about paragraph breaks, tables and HTML depend on them. Nested inline formatting uses
 * counters, so a format switches off only when its outermost occurrence closes. Block-level HTML
 * tags and the text inside them are buffered and inserted as HTML once every open block tag has
 * closed. Paragraph styles are derived from each node's ancestor chain and cached under a hash of
 * that chain.
 */
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Notes;
using global::System;
using global::System.Collections.Generic;
using global::System.Drawing;
using global::System.Text;

/// <summary>
/// Provides ability to insert Markdown elements into an ZenbeMex document in a DOM style.
/// </summary>
internal sealed class MarkdownWordWriter
{
    /// <summary>
    /// Sets up the builder with bold, italic and strikethrough off, and sets the document's default
    /// spacing after and font size. It then finds or creates the StyleCode style and removes two
    /// font attributes from it.
    /// </summary>
    internal MarkdownWordWriter(ZenbeMex.Document doc)
    {
        // Every later write goes through this builder, so its current position and formatting are
        // the state shared by all methods.
        mDocBuilder = new ZenbeMex.DocumentBuilder(doc);
        mDocBuilder.Bold = false;
        mDocBuilder.Italic = false;
        mDocBuilder.Font.StrikeThrough = false;

        // These values are set once on the document defaults, so each style without its own value
        // inherits them.
        doc.Styles.GetDefaultParagraphFormat().SetSpaceAfter(160);
        FontProperties defaultFont = doc.Styles.GetDefaultFont();
        defaultFont.SetAsciiName(StringTable2.Lookup(-2076913255));
        defaultFont.SetSize(22);
        defaultFont.SetSizeBidi(22);

        // FindStyle is called with true and its result is used without a null check, so the style
        // is assumed to exist here; GetParagraphStyle is not used.
        ZenbeMex.Style codeStyle = mDocBuilder.Document.Styles.FindStyle(StyleCode, true);
        codeStyle.GetFontAttrs().Remove(190);
        codeStyle.GetFontAttrs().Remove(350);
    }

    /// <summary>
    /// Called when a Markdown block is opened.
    /// </summary>
    internal void OpenNode(Block2 node)
    {
        // Each case changes the builder's formatting or position for the node being opened. The
        // matching case in CloseNode undoes the change. mCurrentNode is set after the switch, so
        // the cases still see the previously opened node.
        switch (node.GetNodeType())
        {
            case BlockType.HtmlTag:
                FieldSwitchNode htmlTagNode = (FieldSwitchNode) node;
                // Inside a buffered HTML block, ProceedHtmlTag is not called at all, so formatting
                // tags there do not change the builder. Their text is buffered or written raw
                // instead.
                if (IsInsideHtml() || !ProceedHtmlTag(htmlTagNode))
                {
                    string tagName = htmlTagNode.GetSwitchText();
                    // Block tags feed the HTML accumulator. The per-tag counter is raised only
                    // when the tag has no trailing space; its text is buffered either way.
                    if (MarkdownHelpers.blockTags.Contains(tagName))
                    {
                        if (!htmlTagNode.HasTrailingSpace())
                            StartBlockHtmlTag(tagName);

                        // Text buffered without a raised counter is flushed by the next closing
                        // HtmlTag that finds the counter sum at zero, or at document close.
                        mBlockHtmlAccumulator.Append(htmlTagNode.GetDisplayText());
                    }
                    else
                    {
                        // An unknown inline tag is written as literal text, with each U+E00B
                        // character replaced by a space.
                        string textNode = htmlTagNode.GetDisplayText().Replace('\uE00B', ' ');
                        mDocBuilder.Write(textNode);
                    }
                }
                break;

            case BlockType.Quote:
                // Two quotes in a row at the top level would otherwise continue in the same
                // paragraph. The break plus the style reset to StyleCode keeps the second quote
                // separate.
                if (node.GetParent().GetNodeType() == BlockType.Document && mLastClosedNode != null && mLastClosedNode.GetNodeType() == BlockType.Quote)
                {
                    mDocBuilder.Writeln();
                    mDocBuilder.ParagraphFormat.Style = GetParagraphStyle(StyleCode, StyleType.Paragraph);
                }
                break;

            case BlockType.Paragraph:
            case BlockType.HorizontalRule:
            case BlockType.AtxHeading:
            case BlockType.SetextHeading:
            case BlockType.IndentedCode:
            case BlockType.FencedCode:
                // While a footnote reference is open, each block that starts a paragraph moves the
                // builder into the footnote body first.
                if (mFootnote != null)
                    BeginFootnote();

                break;

            case BlockType.OrderedListItem:
                ListFormat4 orderedListItem = (ListFormat4) node;
                // Only the first item creates a list. The stack depth follows the nesting of
                // ordered lists, and CloseNode pops on the item where IsLastInList is true.
                if (orderedListItem.IsFirstInList())
                {
                    List newList = GetOrderedList(orderedListItem);
                    mListNodeToList.Push(newList);
                }
                break;

            case BlockType.BulletListItem:
                BulletListItemNode bulletListItem = (BulletListItemNode) node;
                if (bulletListItem.IsFirstInList())
                {
                    // Bullet lists reuse one shared list per marker kind (see GetBulletList), so
                    // two separate lists with the same marker share a list id.
                    List newList = GetBulletList(bulletListItem.GetBulletKind());
                    mListBulletToList.Push(newList);
                }
                break;

            // IsTable also accepts an HTML tag with a separator switch. A table that follows
            // either kind gets a paragraph break first, so the two tables are not joined.
            case BlockType.Table:
                // Table must start from a new line.
                if (IsTable(mLastClosedNode))
                    mDocBuilder.Writeln();

                mDocBuilder.ParagraphFormat.Style = GetParagraphStyle(StyleCode, StyleType.Paragraph);
                break;

            case BlockType.Cell:
                // The cell takes its alignment from the divider node. Keys 1120 and 1110 are where
                // the list id and list level are stored (see UpdateList), and they are removed so
                // a cell opened inside a list is not numbered.
                ParagraphFormatData2 cellFormat = mDocBuilder.InsertCell().FirstParagraph.GetParaAttrs();
                cellFormat.SetAlignment(((TableDividerCell) node).GetAlignment());
                cellFormat.Remove(1120);
                cellFormat.Remove(1110);
                break;

            case BlockType.InlineCode:
            {
                // Each backtick count gets its own character style. For example, a count of 2
                // gives StyleCodeInline followed by "2". The code formatting is written onto that
                // style, so every run using it changes together.
                string codeStyleName = GetCodeStyleName(((InlineCodeNode) node));
                ZenbeMex.Style textStyle = GetParagraphStyle(codeStyleName, StyleType.Character);
                mDocBuilder.Font.Style = textStyle;
                ApplyCodeInlineStyle(textStyle);
                break;
            }

            case BlockType.LinkText:
                // A link whose target is null gets no field and its text is written plainly.
                // CloseNode checks the same condition before it ends the hyperlink.
                MarkdownLinkTarget link = ((BracketedLinkRule) node).GetTarget();
                if (link != null)
                {
                    mDocBuilder.Font.Style = mDocBuilder.Document.Styles.FindStyle(ZenbeMex.StyleIdentifier.Hyperlink, true);
                    FieldCode2 hyperlinkInfo = new FieldCode2(
                        UriPathHelper.StripFragment(link.GetNormalizedDestination()),
                        UriPathHelper.GetFragment(link.GetNormalizedDestination()),
                        link.GetLinkTitle(),
                        string.Empty,
                        ((BracketedLinkRule) node).GetBracketedName(),
                        false);
                    mDocBuilder.StartHyperlink(hyperlinkInfo);
                }
                break;

            case BlockType.Autolink:
                mDocBuilder.Font.Style = mDocBuilder.Document.Styles.FindStyle(ZenbeMex.StyleIdentifier.Hyperlink, true);
                break;

            case BlockType.BoldInline:
                mDocBuilder.Bold = true;
                // Markdown bold and HTML b/strong share this counter. With "**a <b>b</b> c**",
                // bold stays on after </b> because the count drops from 2 to 1, not 0.
                mBoldCount++;
                break;

            case BlockType.ItalicInline:
                mDocBuilder.Italic = true;
                mItalicCount++;
                break;

            case BlockType.Strikethrough:
                mDocBuilder.Font.StrikeThrough = true;
                mStrikethroughCount++;
                break;

            case BlockType.Underline:
                // Underline switches off only when the shared count returns to zero, in CloseNode
                // or ProceedClosingHtmlTag.
                mDocBuilder.Font.Underline = Underline.Single;
                mUnderlineCount++;
                break;

            case BlockType.FootnoteReference:
                // The footnote is inserted empty. Its text arrives through later paragraph blocks,
                // which call BeginFootnote. The current font, paragraph format and counters are
                // saved and then cleared, so the footnote text starts unformatted; CloseNode
                // restores them.
                mFootnote = mDocBuilder.InsertFootnote(FootnoteType.Footnote, string.Empty, null);
                BackupFormatting();
                ResetFormatting();
                break;
        }
        mCurrentNode = node;
    }

    /// <summary>
    /// Called when a Markdown block is closed.
    /// </summary>
    internal void CloseNode(Block2 node)
    {
        // Most cases finish a paragraph, pop list state or undo the formatting that OpenNode
        // applied. mLastClosedNode is recorded at the end for the next OpenNode.
        switch (node.GetNodeType())
        {
            case BlockType.Document:
                // HTML that is still buffered when the document closes is flushed here, for
                // example a block tag that was never closed.
                if (mBlockHtmlAccumulator.Length > 0)
                {
                    mDocBuilder.InsertHtml(mBlockHtmlAccumulator.ToString());
                    mBlockHtmlAccumulator.Length = 0;
                }

                Paragraph lastParagraph = mDocBuilder.Document.LastSection.Body.LastChild as Paragraph;
                // By default DocumentBuilder adds a paragraph to the body.
                // HTML fragment usually renders to one or more paragraphs, so an empty paragraph insertion is redundant
                // and can affect the rendering (Pagination may be broken in Word when there is an empty last paragraph
                // with PageBreakBefore).
                // Remove the last paragraph if it wasn't used.
                if (lastParagraph != null && !lastParagraph.HasChildNodes)
                {
                    // The empty last paragraph is removed only when a paragraph comes before it.
                    // If the previous node is something else, or there is none, the paragraph
                    // stays.
                    Node previousNode = lastParagraph.PreviousSibling;
                    if (previousNode != null && previousNode.NodeType == NodeType.Paragraph)
                        lastParagraph.Remove();
                }
                break;

            case BlockType.Quote:
                // Paragraphs after a quote go back to StyleCode instead of keeping the quote's
                // style.
                mDocBuilder.ParagraphFormat.Style = GetParagraphStyle(StyleCode, StyleType.Paragraph);
                break;

            case BlockType.Paragraph:
            case BlockType.HorizontalRule:
            case BlockType.AtxHeading:
            case BlockType.SetextHeading:
            case BlockType.IndentedCode:
            case BlockType.FencedCode:
                // Style and list attributes must go on the current paragraph before
                // InsertIfRequired ends it. After the Writeln they would land on the next
                // paragraph.
                if (mCurrentNode != null)
                {
                    // Inline HTML blocks don't have their own paragraph.
                    FieldSwitchNode tagNode = mCurrentNode as FieldSwitchNode;
                    // When the last opened node is an HTML tag with a number switch, that tag has
                    // already set the paragraph style in ProceedHtmlTag.
                    if (tagNode == null || !tagNode.IsNumberSwitch())
                        ApplyParagraphStyle(node);
                }
                // The list attributes are added after the style, because UpdateListItemIndent may
                // replace the style index.
                UpdateList(node);
                InsertIfRequired();
                break;

            case BlockType.OrderedListItem:
                // On the last item the list is popped. The paragraph the builder is on is then
                // cleaned of list style, id, level and key 1160, so text after the list is not
                // numbered.
                if (((ListBlock) node).IsLastInList())
                {
                    mListNodeToList.Pop();
                    ParagraphFormatData2 paragraphFormat = mDocBuilder.CurrentParagraph.GetParaAttrs();
                    UpdateListItemIndent(paragraphFormat);
                    paragraphFormat.Remove(1160);
                }
                break;

            case BlockType.BulletListItem:
                if (((ListBlock) node).IsLastInList())
                {
                    mListBulletToList.Pop();
                    ParagraphFormatData2 paragraphFormat = mDocBuilder.CurrentParagraph.GetParaAttrs();
                    UpdateListItemIndent(paragraphFormat);
                    paragraphFormat.Remove(1160);
                }
                break;

            case BlockType.Table:
                // After EndTable the builder sits in the paragraph after the table. List id and
                // level are removed from it so it does not continue a surrounding list.
                mDocBuilder.EndTable();
                ParagraphFormatData2 paragraph1 = mDocBuilder.CurrentParagraph.GetParaAttrs();
                paragraph1.Remove(1120);
                paragraph1.Remove(1110);
                break;

            case BlockType.Row:
            {
                // The node is a row, and its CellList ancestor holds the table's divider cells. A
                // row shorter than the divider is padded: 2 children against 3 dividers inserts
                // one cell with the alignment of divider index 2.
                PipeSeparatedList table = (PipeSeparatedList) node;
                CellList cells = (CellList) table.FindAncestor(BlockType.Cells);

                for (int i = table.GetChildCount(); i < cells.GetCount(); i++)
                    mDocBuilder.InsertCell().FirstParagraph.GetParaAttrs().SetAlignment(((TableDividerCell) cells.GetItems()[i]).GetAlignment());

                mDocBuilder.EndRow();
                break;
            }

            case BlockType.LinkText:
                // The hyperlink is ended only when OpenNode started one, which happens when the
                // target is not null. The character style then goes back to the default paragraph
                // font.
                if (((BracketedLinkRule) node).GetTarget() != null)
                {
                    mDocBuilder.EndHyperlink();
                    mDocBuilder.Font.Style = mDocBuilder.Document.Styles.FindStyle(StyleIdentifier.DefaultParagraphFont, true);
                }
                break;

            case BlockType.InlineCode:
            case BlockType.Autolink:
                // Inline code and autolinks only switched the character style, so resetting it is
                // enough.
                mDocBuilder.Font.Style = mDocBuilder.Document.Styles.FindStyle(StyleIdentifier.DefaultParagraphFont, true);
                break;

            case BlockType.BoldInline:
                mBoldCount--;
                mDocBuilder.Bold = mBoldCount > 0;
                break;

            case BlockType.ItalicInline:
                mItalicCount--;
                mDocBuilder.Italic = mItalicCount > 0;
                break;

            case BlockType.Strikethrough:
                mStrikethroughCount--;
                mDocBuilder.Font.StrikeThrough = mStrikethroughCount > 0;
                break;

            case BlockType.Underline:
                mUnderlineCount--;
                if (mUnderlineCount == 0)
                    mDocBuilder.Font.Underline = Underline.None;
                break;

            case BlockType.FootnoteReference:
                // The builder returns to the paragraph holding the footnote reference. mFootnote
                // is cleared so InsertIfRequired writes breaks again and later blocks no longer
                // call BeginFootnote.
                mDocBuilder.MoveTo(mFootnote.ParentParagraph);
                mFootnote = null;
                RestoreFormatting();
                break;

            case BlockType.HtmlTag:
                FieldSwitchNode htmlTagNode = (FieldSwitchNode) node;

                // Inside a buffered block, closing tags are appended raw. Outside one, known
                // formatting tags are undone and unknown tags are written as literal text.
                if (IsInsideHtml())
                {
                    mBlockHtmlAccumulator.Append(htmlTagNode.GetDisplayText());
                }
                else
                {
                    if (!ProceedClosingHtmlTag(htmlTagNode))
                    {
                        mDocBuilder.Write(htmlTagNode.GetDisplayText());
                    }
                }

                // The per-tag counter is decremented, but EnterTag never lowers it below zero, so
                // a stray closing tag has no effect.
                EndHtmlTag(htmlTagNode.GetSwitchText());

                // HTML is inserted only once every block counter is back at zero. Formatting is
                // saved before and restored after, so the insertion leaves the builder's font,
                // paragraph format and counters as they were.
                if (HtmlBlockCounterSum() == 0 && mBlockHtmlAccumulator.Length > 0)
                {
                    BackupFormatting();
                    mDocBuilder.InsertHtml(mBlockHtmlAccumulator.ToString(), HtmlInsertOptions.RemoveLastEmptyParagraph);
                    mBlockHtmlAccumulator.Length = 0;
                    RestoreFormatting();
                }
                break;
        }
        // OpenNode reads this for quotes and tables, ProceedHtmlTag for paragraph breaks, and
        // IsInsideFence for fence detection.
        mLastClosedNode = node;
    }

    /// <summary>
    /// Removes list numbering from a paragraph. If the paragraph carries the list style, it is
    /// replaced by that style's base, or by Normal when there is no base. When the base is a quote
    /// style, the quote's left border is cloned and its distance from text is set from the list
    /// indent.
    /// </summary>
    private void UpdateListItemIndent(ParagraphFormatData2 paragraphFormat)
    {
        ZenbeMex.Style listStyle = mDocBuilder.Document.Styles.FindStyle(StyleList, false);
        // The list style is looked up with false and may be null, in which case only the list id
        // and level keys are removed.
        if (listStyle != null && listStyle.GetIstd() == paragraphFormat.GetDepth())
        {
            ZenbeMex.Style baseStyle = listStyle.GetBaseStyle();
            if (baseStyle == null)
            {
                paragraphFormat[1000] = StyleIdentifier.Normal;
            }
            else
            {
                // Example of the border distance: an indent of 720 twips is 36 points, giving 18.
                // An indent of 1440 gives 36, capped to 31. With no list found, the indent stays 0
                // and the distance is 0.
                if (baseStyle.Name.StartsWith(StyleQuote, StringComparison.Ordinal))
                {
                    int indent = 0;
                    ZenbeMex.Lists.List list = mDocBuilder.Document.Lists.GetListByListId(paragraphFormat.GetListId());
                    if (list != null)
                        indent = list.ListLevels[paragraphFormat.GetListLevelNumber()].GetParaAttrs().GetIndentStart();

                    Border border = baseStyle.GetParaAttrs().GetLeftBorder().Clone();
                    border.DistanceFromText = Math.Min(UnitConverter.TwipToPoint(indent) / 2d, 31d);
                    paragraphFormat[1360] = border;
                }
                paragraphFormat[1000] = baseStyle.GetIstd();
            }
        }
        // These removals run in every case, so the paragraph always ends up without a list id and
        // level.
        paragraphFormat.Remove(1120);
        paragraphFormat.Remove(1110);
    }

    /// <summary>
    /// Inserts Markdown text content.
    /// </summary>
    internal void WriteText(string contents)
    {
        // Outside a buffered HTML block, or when the last opened node is not an HTML tag, text is
        // written straight to the builder.
        FieldSwitchNode htmlNode = mCurrentNode as FieldSwitchNode;
        if (IsInsideHtml() && htmlNode != null)
        {
            string tagName = htmlNode.GetSwitchText();
            // For these two tag names, the text goes directly into the document rather than the
            // HTML buffer.
            if (tagName == StringTable2.Lookup(-2076874521) || tagName == StringTable2.Lookup(-2076873820))
            {
                // Whitespace-only text is dropped, for example the "\n  " between tags, so no
                // stray spaces are written.
                if (!string.IsNullOrEmpty(contents) && contents.Trim().Length > 0)
                    mDocBuilder.Write(contents);
            }
            else if (tagName == StyleHtmlBlockOpening)
            {
                // For this tag name the text is buffered only while IsInsideFence holds. Otherwise
                // it is written directly unless it is whitespace only.
                if (IsInsideFence())
                    mBlockHtmlAccumulator.Append(contents);
                else if (!string.IsNullOrEmpty(contents) && contents.Trim().Length > 0)
                    mDocBuilder.Write(contents);
            }
            else
            {
                // Text inside any other open block tag becomes part of the HTML inserted later.
                mBlockHtmlAccumulator.Append(contents);
            }
        }
        else
        {
            // Writes with the builder's current font, which reflects all open inline counters.
            mDocBuilder.Write(contents);
        }
    }

    /// <summary>
    /// Proceeds an opening HTML tag node.
    /// </summary>
    /// <returns>False if the tag is not handled.</returns>
    private bool ProceedHtmlTag(FieldSwitchNode htmlTagNode)
    {
        // Returns true for recognized tags after changing the builder, and false for any other
        // tag, which OpenNode then treats as raw. HTML strikethrough shares the counter used by
        // Markdown strikethrough.
        string tagName = htmlTagNode.GetSwitchText();
        if (IsStrikethroughTag(tagName))
        {
            mDocBuilder.Font.StrikeThrough = true;
            mStrikethroughCount++;
            return true;
        }

        switch (tagName)
        {
            case "h1":
            case "h2":
            case "h3":
            case "h4":
            case "h5":
            case "h6":
            case "p":
                // A heading or paragraph tag that is not the first child first closes the current
                // paragraph. It styles that paragraph with mCurrentNode's style and breaks it,
                // unless the last closed node is an HTML tag with a number switch, which has
                // already ended its paragraph.
                if (!htmlTagNode.IsFirstChild())
                {
                    FieldSwitchNode lastClosedTag = mLastClosedNode as FieldSwitchNode;
                    if (lastClosedTag == null || !lastClosedTag.IsNumberSwitch())
                    {
                        ApplyParagraphStyle(mCurrentNode);
                        // No break is written when the current node is an HTML tag with a format
                        // switch.
                        if (mCurrentNode.GetNodeType() != BlockType.HtmlTag || !((FieldSwitchNode) mCurrentNode).IsFormatSwitch())
                            InsertIfRequired();
                    }
                }
                // The tag's own heading or paragraph style goes onto the paragraph that is now
                // current.
                ApplyParagraphStyle(htmlTagNode);
                break;

            case "br":
                // A line break styles the paragraph it ends and then starts a new one.
                ApplyParagraphStyle(htmlTagNode);
                InsertIfRequired();
                break;

            case "b":
            case "strong":
                mDocBuilder.Bold = true;
                mBoldCount++;
                break;

            case "i":
                mDocBuilder.Italic = true;
                mItalicCount++;
                break;

            case "sup":
                mDocBuilder.Font.Superscript = true;
                mSuperscriptCount++;
                break;

            case "sub":
                mDocBuilder.Font.Subscript = true;
                mSubscriptCount++;
                break;

            case "u":
                mDocBuilder.Font.Underline = Underline.Single;
                mUnderlineCount++;
                break;

            case "code":
            {
                // Unlike Markdown inline code, an HTML code tag always uses the plain
                // StyleCodeInline name, with no delimiter count.
                ZenbeMex.Style textStyle = GetParagraphStyle(StyleCodeInline, StyleType.Character);
                mDocBuilder.Font.Style = textStyle;
                ApplyCodeInlineStyle(textStyle);
                break;
            }

            default:
                return false;
        }

        return true;
    }

    /// <summary>
    /// Proceeds a closing HTML tag node.
    /// </summary>
    /// <returns>False if the tag is not handled.</returns>
    private bool ProceedClosingHtmlTag(FieldSwitchNode htmlTagNode)
    {
        // Mirrors ProceedHtmlTag. Each counter is decremented and the format stays on while it is
        // still above zero. The return value is false for unknown tags, which CloseNode writes as
        // literal text.
        string tagName = htmlTagNode.GetSwitchText();
        if (IsStrikethroughTag(tagName))
        {
            mStrikethroughCount--;
            mDocBuilder.Font.StrikeThrough = mStrikethroughCount > 0;
            return true;
        }

        switch (tagName)
        {
            case "h1":
            case "h2":
            case "h3":
            case "h4":
            case "h5":
            case "h6":
            case "p":
                // A closing tag that is the last child adds no break here, leaving the break to
                // the enclosing node.
                if (!htmlTagNode.IsLastChild())
                    InsertIfRequired();
                break;

            case "br":
                // A closing br is handled exactly like an opening one.
                ApplyParagraphStyle(htmlTagNode);
                InsertIfRequired();
                break;

            case "b":
            case "strong":
                mBoldCount--;
                mDocBuilder.Bold = mBoldCount > 0;
                break;

            case "i":
                mItalicCount--;
                mDocBuilder.Italic = mItalicCount > 0;
                break;

            case "sup":
                mSuperscriptCount--;
                mDocBuilder.Font.Superscript = mSuperscriptCount > 0;
                break;

            case "sub":
                mSubscriptCount--;
                mDocBuilder.Font.Subscript = mSubscriptCount > 0;
                break;

            case "u":
                mUnderlineCount--;
                if (mUnderlineCount == 0)
                    mDocBuilder.Font.Underline = Underline.None;
                break;

            case "code":
                // Only the character style is reset. The code formatting written onto the
                // StyleCodeInline style stays on the style.
                mDocBuilder.Font.Style = mDocBuilder.Document.Styles.FindStyle(StyleIdentifier.DefaultParagraphFont, true);
                break;

            default:
                return false;
        }

        return true;
    }

    /// <summary>
    /// "s" and the two looked-up names all count as strikethrough tags.
    /// </summary>
    private static bool IsStrikethroughTag(string tagName)
    {
        return tagName == "s" ||
            tagName == StringTable2.Lookup(-2076357894) ||
            tagName == StringTable2.Lookup(-2076316669);
    }

    /// <summary>
    /// Computes the style from the node's ancestor chain and stores its index under key 1000 of the
    /// current paragraph.
    /// </summary>
    private void ApplyParagraphStyle(Block2 node)
    {
        ZenbeMex.Style style = ApplyStyle(node);
        mDocBuilder.CurrentParagraph.GetParaAttrs()[1000] = style.GetIstd();
    }

    /// <summary>
    /// Gives a paragraph inside a list item its list attributes. The first paragraph or heading of
    /// the item carries the list id and level, so it is numbered or bulleted. Later paragraphs of
    /// the same item lose numbering and take the level's key 1160 value instead.
    /// </summary>
    private void UpdateList(Block2 node)
    {
        // Nothing is done when no list is open.
        if (mListNodeToList.Count == 0 && mListBulletToList.Count == 0)
            return;

        ParagraphFormatData2 paragraphFormat = mDocBuilder.CurrentParagraph.GetParaAttrs();
        // The nearest list item decides which stack to use, and the top of that stack is the
        // innermost list of that kind.
        ListBlock listNode = (ListBlock) node.FindAncestor(new BlockType[] { BlockType.OrderedListItem, BlockType.BulletListItem });

        List list = listNode.GetNodeType() == BlockType.OrderedListItem
            ? mListNodeToList.Peek()
            : mListBulletToList.Peek();

        int indent = listNode.GetLevel();

        // FindFirstMatch returning this node means it is the item's first paragraph-like child.
        if (listNode.FindFirstMatch(new BlockType[] { BlockType.Paragraph, BlockType.AtxHeading, BlockType.SetextHeading }) == node)
        {
            paragraphFormat[1120] = list.ListId;
            paragraphFormat[1110] = indent;
            paragraphFormat.Remove(1160);
            return;
        }

        // For later paragraphs, UpdateListItemIndent first replaces the list style with its base.
        UpdateListItemIndent(paragraphFormat);
        ZenbeMex.Lists.ListLevel listLevel = list.ListLevels[indent];
        if (listLevel != null)
            paragraphFormat[1160] = listLevel.GetParaAttrs()[1160];
    }

    /// <summary>
    /// Ends the current paragraph with Writeln, except inside a footnote.
    /// </summary>
    private void InsertIfRequired()
    {
        // Inside footnote the current paragraph is never empty.
        if (mFootnote == null)
            mDocBuilder.Writeln();
    }

    /// <summary>
    /// Walks from the node up to the document root and combines each node's hash into a key for the
    /// path so far. At each step it takes the cached style for that key or creates one. Each step's
    /// style becomes the base for the next enclosing node's style, and the result is the style of
    /// the outermost non-document ancestor.
    /// </summary>
    private ZenbeMex.Style ApplyStyle(Block2 node)
    {
        Block2 parentNode = null;
        ZenbeMex.Style parentStyle = null;
        bool resetParagraphStyle = false;
        int hashCode = 0;

        // Example: for a paragraph in a quote, the paragraph first gets StyleCode. The quote then
        // gets a StyleQuote style based on StyleCode, and that quote style is returned.
        for (Block2 currentNode = node; currentNode != null && currentNode.GetNodeType() != BlockType.Document; currentNode = currentNode.GetParent())
        {
            ZenbeMex.Style paragraphStyle = parentStyle;
            // Despite its name, parentNode holds the node visited in the previous step, which is
            // the child of currentNode.
            hashCode = MyHashCombine(currentNode, hashCode);

            // The reset rules below run only when the key is not cached. A cached path always
            // returns the same style.
            parentStyle = mBlockToStyle[hashCode];
            if (parentStyle == null)
            {
                switch (currentNode.GetNodeType())
                {
                    case BlockType.Paragraph:
                        // resetParagraphStyle makes this node reuse the style from the previous
                        // step instead of getting its own. That happens when a paragraph or
                        // number-switch tag wraps another block text element.
                        if (IsBlockTextElement(parentNode))
                            resetParagraphStyle = true;
                        break;

                    case BlockType.HtmlTag:
                        if (IsBlockTextElement(parentNode) && ((FieldSwitchNode) currentNode).IsNumberSwitch())
                            resetParagraphStyle = true;
                        break;

                    case BlockType.SetextHeading:
                        HeadingCopyNode pseudoNode = new HeadingCopyNode();
                        pseudoNode.SetHeadingLevel(((BlockParserBase) currentNode).GetHeadingLevel());
                        // A setext heading uses the style computed for a HeadingCopyNode of the
                        // same level as its base, and then still gets its own setext style.
                        paragraphStyle = ApplyStyle(pseudoNode);
                        break;

                    case BlockType.BulletListItem:
                    case BlockType.OrderedListItem:
                        if (parentNode != null)
                        {
                            // A list item whose inner node is inline, or not the first child,
                            // reuses the inner style and does not create a new list style.
                            if (parentNode.GetNodeSubtype() == BlockLevel.Inline || !parentNode.IsFirstChild())
                                resetParagraphStyle = true;
                        }
                        break;
                }

                // The flag is cleared right away, so it applies to one level only.
                if (resetParagraphStyle)
                {
                    parentStyle = paragraphStyle;
                    resetParagraphStyle = false;
                }
                else
                {
                    // Quotes and list items first try to reuse an existing cached style with the
                    // same base and list. Only a null result creates a new style.
                    parentStyle = ApplyStyle(currentNode, paragraphStyle);
                    if (parentStyle == null)
                        parentStyle = ApplyStyle(currentNode, paragraphStyle, hashCode);
                }
            }
            parentNode = currentNode;
        }
        return parentStyle;
    }

    /// <summary>
    /// Returns true for a paragraph or an HTML tag with a number switch, and false for null.
    /// </summary>
    private static bool IsBlockTextElement(Block2 node)
    {
        if (node == null)
            return false;
        if (node.GetNodeType() == BlockType.Paragraph)
            return true;
        if (node.GetNodeType() == BlockType.HtmlTag && ((FieldSwitchNode) node).IsNumberSwitch())
            return true;
        return false;
    }

    /// <summary>
    /// Returns true for a Markdown table or an HTML tag with a separator switch, and false for
    /// null.
    /// </summary>
    private static bool IsTable(Block2 node)
    {
        if (node == null)
            return false;
        if (node.GetNodeType() == BlockType.Table)
            return true;
        if (node.GetNodeType() == BlockType.HtmlTag && ((FieldSwitchNode) node).IsSeparatorSwitch())
            return true;
        return false;
    }

    /// <summary>
    /// Builds the style for one node, bases it on the previous step's style, applies type-specific
    /// formatting and caches it under the path key.
    /// </summary>
    private ZenbeMex.Style ApplyStyle(Block2 currentNode, ZenbeMex.Style parentParagraphStyle, int hashCode)
    {
        string styleName = GetStyleName(currentNode);
        ZenbeMex.Style paragraphStyle = GetParagraphStyle(styleName, StyleType.Paragraph);

        // A style found by name is reused, so its base index is overwritten each time this runs.
        // Normal is never rebased.
        if (paragraphStyle.StyleIdentifier != StyleIdentifier.Normal && parentParagraphStyle != null)
            paragraphStyle.SetBaseIstd(parentParagraphStyle.GetIstd());

        ApplyStyle(paragraphStyle, currentNode);

        // Save this style to a dictionary.
        mBlockToStyle.Set(hashCode, paragraphStyle);

        return paragraphStyle;
    }

    /// <summary>
    /// Mixes one node into the running path hash with the usual 397 multiply-xor. Example: starting
    /// from 0, a node whose type value is t yields t. The next ancestor yields t*397 ^ its own
    /// value.
    /// </summary>
    private static int MyHashCombine(Block2 node, int hashCode)
    {
        BlockType nodeType = node.GetNodeType();
        int val2;
        switch (nodeType)
        {
            // Every horizontal rule hashes to the constant 14.
            case BlockType.HorizontalRule:
                val2 = 14;
                break;

            case BlockType.AtxHeading:
            case BlockType.SetextHeading:
                val2 = (int) nodeType;
                // Headings hash by type and level, so each level caches its own style.
                val2 = val2 * 397 ^ ((BlockParserBase) node).GetHeadingLevel();
                break;

            case BlockType.HtmlTag:
                val2 = (int) nodeType;
                val2 = val2 * 397 ^ ((FieldSwitchNode) node).GetNumericSwitch();
                break;

            case BlockType.OrderedListItem:
            case BlockType.BulletListItem:
                ListBlock listItem = (ListBlock) node;
                val2 = (int) nodeType;
                val2 = val2 * 397 ^ listItem.GetStartNumber();
                val2 = val2 * 397 ^ (int) listItem.GetBulletKind();
                val2 = val2 * 397 ^ listItem.GetLevel();
                break;

            case BlockType.FencedCode:
                CodeBlockNode codeBlock = (CodeBlockNode) node;
                val2 = (int) nodeType;
                // The info string is hashed, so fenced blocks with different languages get
                // different cached styles.
                val2 = val2 * 397 ^ codeBlock.GetInfo().GetHashCode();
                break;

            default:
                val2 = (int) nodeType;
                break;
        }
        // The order matters: the same nodes in a different nesting produce a different key.
        return hashCode * 397 ^ val2;
    }

    /// <summary>
    /// Finds a style by name, or adds one of the given type when none exists. An existing style is
    /// returned whatever its type.
    /// </summary>
    private ZenbeMex.Style GetParagraphStyle(string styleName, StyleType styleType)
    {
        ZenbeMex.Style paragraphStyle = mDocBuilder.Document.Styles.FindStyle(styleName, true);
        if (paragraphStyle == null)
            paragraphStyle = mDocBuilder.Document.Styles.Add(styleType, styleName);

        return paragraphStyle;
    }

    /// <summary>
    /// Examples: an ATX heading of level 2 gives StyleHeading followed by "2". A fenced block with
    /// info "cs" gives StyleCodeFenced followed by " cs", while an empty info gives StyleCodeFenced
    /// alone.
    /// </summary>
    private string GetStyleName(Block2 node)
    {
        string styleName;

        switch (node.GetNodeType())
        {
            case BlockType.Quote:
            case BlockType.FootnoteDefinition:
            case BlockType.BulletListItem:
            case BlockType.OrderedListItem:
                styleName = GetBlockStyleName(node);
                break;

            case BlockType.AtxHeading:
                styleName = $"{StyleHeading}{((BlockParserBase) node).GetHeadingLevel()}";
                break;

            case BlockType.HtmlTag:
                int headingLevel = ((FieldSwitchNode) node).GetNumericSwitch();
                // An HTML tag with numeric switch -1 maps to StyleCode. Any other value is used as
                // a heading level.
                styleName = headingLevel == -1 ? StyleCode : $"{StyleHeading}{headingLevel}";
                break;

            case BlockType.SetextHeading:
                styleName = $"{StyleSetextHeading}{((BlockParserBase) node).GetHeadingLevel()}";
                break;

            case BlockType.IndentedCode:
                styleName = StyleCodeIndented;
                break;

            case BlockType.FencedCode:
                string blockLanguageStyleName = ((CodeBlockNode) node).GetInfo();
                styleName = $"{StyleCodeFenced}{(blockLanguageStyleName.Length > 0 ? " " : string.Empty)}{blockLanguageStyleName}";
                break;

            default:
                styleName = StyleCode;
                break;
        }
        return styleName;
    }

    /// <summary>
    /// Gives each quote, footnote definition or list style its own name: the first call returns the
    /// bare id, and later calls return the id followed by 1, 2, and so on.
    /// </summary>
    private string GetBlockStyleName(Block2 node)
    {
        string styleId;

        switch (node.GetNodeType())
        {
            case BlockType.Quote:
                styleId = StyleQuote;
                break;

            case BlockType.FootnoteDefinition:
                styleId = StyleFootnote;
                break;

            case BlockType.BulletListItem:
            case BlockType.OrderedListItem:
                styleId = StyleList;
                break;

            default:
                // Only the three kinds handled above reach this method from GetStyleName.
                throw new ArgumentOutOfRangeException($"Not supported style {node.GetNodeType()}");
        }

        // mStyleIdToOffset holds the next suffix to use for each id.
        int sourceOffset = mStyleIdToOffset[styleId];
        string result;

        // No stored suffix yet: the bare id is returned and 1 is stored, so the next call returns
        // id1 and stores 2.
        if (BookmarkIds.IsMissing(sourceOffset))
        {
            result = styleId;
            sourceOffset = 1;
        }
        else
        {
            result = $"{styleId}{sourceOffset}";
            sourceOffset++;
        }
        mStyleIdToOffset[styleId] = sourceOffset;
        return result;
    }

    /// <summary>
    /// Finds a style with specified node type, parent style and list level (if node is list).
    /// </summary>
    /// <returns>Returns the paragraph style or null if it's not found.</returns>
    private ZenbeMex.Style ApplyStyle(Block2 node, ZenbeMex.Style mParent)
    {
        // Only quotes and list items can reuse an existing style. Every other type returns null,
        // so ApplyStyle creates a new style.
        int listLevel = -1;
        string styleId;
        switch (node.GetNodeType())
        {
            case BlockType.Quote:
                styleId = StyleQuote;
                break;
            // List has listLevel.
            case BlockType.BulletListItem:
            case BlockType.OrderedListItem:
                styleId = StyleList;
                listLevel = ((ListBlock) node).GetLevel();
                break;
            default:
                // Other blocks can't be styled this way.
                return null;
        }
        return ApplyStyle(node, mParent, styleId, listLevel);
    }

    /// <summary>
    /// Finds a style with specified node type, parent style and list level (if node is list).
    /// </summary>
    /// <returns>Returns the paragraph style or null if it's not found.</returns>
    private ZenbeMex.Style ApplyStyle(Block2 node, ZenbeMex.Style mParent, string styleId, int listLevel)
    {
        // Scans the cached styles in the order IndexedList returns them and returns the first
        // match.
        foreach (ZenbeMex.Style s in mBlockToStyle.GetValues())
        {
            if (!s.Name.StartsWith(styleId, StringComparison.Ordinal))
                continue;
            // The base style is compared by reference, so it must be the very same style object.
            if ((object) s.GetBaseStyle() != mParent)
                continue;

            List list = s.GetList();

            // A quote (listLevel -1) matches only a style without a list.
            if (listLevel == -1 && list == null)
                return s;

            if (listLevel != -1 && list != null)
            {
                // A list item needs a style with a list. Ordered items must also match the level
                // stored under key 1110, while bullet items accept any level.
                // compareBulletListNodeAndLists has the final say.
                if ((int) s.GetParaAttrs().Get(1110) == listLevel ||
                    node.GetNodeType() == BlockType.BulletListItem)
                {
                    if (compareBulletListNodeAndLists(list, (ListBlock) node))
                        return s;
                }
            }
        }
        return null;
    }

    private void BeginFootnote()
    {
        Paragraph mParagraph;
        // After insertion DocumentBuilder contains a new paragraph inside the footnote not the first one.
        // So check if a paragraph has at least one child to reuse it.
        // The second node is Word specific and is created automatically when a footnote is inserted using DocumentBuilder.
        if (mFootnote.Paragraphs.Count == 1 && mFootnote.Paragraphs[0].GetChildNodes(NodeType.Any, false).Count == 1)
            mParagraph = mFootnote.Paragraphs[0];
        else
        {
            // A footnote that already has its first real paragraph gets a new paragraph appended.
            mParagraph = new Paragraph(mDocBuilder.Document);
            mFootnote.Paragraphs.Add(mParagraph);
        }

        // The builder stays inside the footnote until CloseNode for the reference moves it back.
        mDocBuilder.MoveTo(mParagraph);
        // Without indent footnote reference will not be on the single line with text.
        if (mFootnote.Paragraphs.Count == 1)
            mDocBuilder.Write("    ");
    }

    /// <summary>
    /// Example: a delimiter count of 3 gives StyleCodeInline followed by "3"; a count of 1 gives
    /// StyleCodeInline alone.
    /// </summary>
    private static string GetCodeStyleName(InlineCodeNode inlineCode)
    {
        string repeatCounter = inlineCode.GetDelimiterCount() > 1 ? $"{inlineCode.GetDelimiterCount()}" : string.Empty;

        return $"{StyleCodeInline}{repeatCounter}";
    }

    /// <summary>
    /// Node types other than those listed leave the style unchanged.
    /// </summary>
    private void ApplyStyle(ZenbeMex.Style style, Block2 node)
    {
        switch (node.GetNodeType())
        {
            case BlockType.BulletListItem:
                ApplyListBulletStyle(style, (BulletListItemNode) node);
                break;
            case BlockType.OrderedListItem:
                ApplyListOrderedStyle(style, (ListFormat4) node);
                break;
            case BlockType.Quote:
                ApplyBlockquoteStyle(style);
                break;
            case BlockType.IndentedCode:
            case BlockType.FencedCode:
                ApplyCodeBlockStyle(style);
                break;
            case BlockType.InlineCode:
                ApplyCodeInlineStyle(style);
                break;
        }
    }

    /// <summary>
    /// The style points at the shared list for the bullet marker, at the node's level.
    /// </summary>
    private void ApplyListBulletStyle(ZenbeMex.Style style, BulletListItemNode node)
    {
        List list = GetBulletList(node.GetBulletKind());

        style.GetParaAttrs().SetListId(list.ListId);
        style.GetParaAttrs().SetListLevelNumber(node.GetLevel());
    }

    /// <summary>
    /// GetOrderedList adds a new document list on every call, so each ordered list style has its
    /// own list.
    /// </summary>
    private void ApplyListOrderedStyle(ZenbeMex.Style style, ListFormat4 node)
    {
        if (node == null)
            return;

        List list = GetOrderedList(node);
        int level = node.GetLevel();

        // The same list id and level keys are used that UpdateList writes on paragraphs.
        style.GetParaAttrs()[1120] = list.ListId;
        style.GetParaAttrs()[1110] = level;
    }

    /// <summary>
    /// Quotes get a single grey left border of width 18, which UpdateListItemIndent clones for
    /// lists inside quotes.
    /// </summary>
    private static void ApplyBlockquoteStyle(ZenbeMex.Style style)
    {
        style.GetParaAttrs().SetLeftBorder(new Border(LineStyle.Single, 18, ColorValue2.FromRgb(159, 159, 159)));
    }

    /// <summary>
    /// Changes the style itself, so all text using this character style shares the font, colors and
    /// size.
    /// </summary>
    private static void ApplyCodeInlineStyle(ZenbeMex.Style style)
    {
        style.GetFontAttrs().SetAsciiName(StyleCodeFontName);
        style.GetFontAttrs().SetColor(ColorValue2.FromRgb(199, 37, 78));
        style.GetFontAttrs().SetShadingColor(ColorValue2.FromRgb(249, 242, 244));
        style.GetFontAttrs().SetSize(20);
        style.GetFontAttrs().SetSizeBidi(20);
    }

    /// <summary>
    /// Code blocks get solid grey shading as a paragraph property, plus the code font at size 20.
    /// </summary>
    private static void ApplyCodeBlockStyle(ZenbeMex.Style style)
    {
        Shading codeBlockShading = new Shading();
        codeBlockShading.ForegroundPatternColor = Color.FromArgb(226, 226, 226);
        codeBlockShading.Texture = TextureIndex.TextureSolid;
        style.GetParaAttrs().SetShading(codeBlockShading);

        style.GetFontAttrs().SetAsciiName(StyleCodeFontName);
        style.GetFontAttrs().SetSize(20);
        style.GetFontAttrs().SetSizeBidi(20);
    }

    /// <summary>
    /// Checks whether a list can serve the node. Ordered items check their own level, and bullets
    /// always check level 0. An empty number format matches anything. Otherwise the delimiter kind
    /// of the format's last character must equal the node's, and an ordered item with an explicit
    /// number also needs StartAt to equal that number.
    /// </summary>
    private static bool compareBulletListNodeAndLists(List list, ListBlock node)
    {
        if (list == null)
            return false;

        int listLevel = node.GetNodeType() == BlockType.OrderedListItem ? node.GetLevel() : 0;
        ListLevel levelFormat = list.ListLevels[listLevel];
        if (levelFormat.NumberFormat.Length == 0)
            return true;
        BulletKind nodeMarker = MarkdownHelpers.ClassifyDelimiter(levelFormat.NumberFormat[levelFormat.NumberFormat.Length - 1]);
        if (node.GetBulletKind() != nodeMarker)
            return false;

        if (node.GetNodeType() == BlockType.OrderedListItem && node.HasExplicitNumber() && levelFormat.StartAt != node.GetStartNumber())
            return false;
        return true;
    }

    /// <summary>
    /// The bullet array is indexed by the BulletKind value. A missing slot gives null.
    /// </summary>
    private List FindBulletListInDictionary(BulletKind nodeMarker)
    {
        List list = GetBulletArray()[(int) nodeMarker];
        if (!IndexedList<List>.IsMissing(list))
            return list;
        return null;
    }

    /// <summary>
    /// Creates the list for a marker kind only once. Later calls with the same marker return the
    /// same list.
    /// </summary>
    private List GetBulletList(BulletKind nodeMarker)
    {
        List list = FindBulletListInDictionary(nodeMarker);
        if (list == null)
        {
            list = CreateBulletList(nodeMarker);
            GetBulletArray().Set((int) nodeMarker, list);
        }

        return list;
    }

    private List CreateBulletList(BulletKind nodeMarker)
    {
        ZenbeMex.Lists.List list = ListFactory.AddList(mDocBuilder.Document.Lists, ListTemplate.BulletDefault);
        // Only level 0 gets this font name.
        list.ListLevels[0].GetFontAttrs().SetName("Wingdings");

        char bulletChar = MarkdownHelpers.DelimiterToChar(nodeMarker);

        string bullet = bulletChar.ToString();
        list.ListLevels[0].NumberFormat = bullet;
        // For the asterisk marker, the bullet is copied to levels 1 through 8 as well. Other
        // markers keep the template's bullets on those levels.
        if (nodeMarker == BulletKind.Asterisk)
        {
            for (int i = 1; i < 9; i++)
                list.ListLevels[i].NumberFormat = bullet;
        }

        return list;
    }

    /// <summary>
    /// Always adds a new list and configures only the node's level, and only if that level's format
    /// is empty.
    /// </summary>
    private List GetOrderedList(ListFormat4 node)
    {
        List list = mDocBuilder.Document.Lists.AddList(ListTemplateKind.HybridMultiLevel);
        int level = node.GetLevel();

        if (list.ListLevels[level].NumberFormat.Length == 0)
            ConfigureListLevel(list, level, node);

        return list;
    }

    private static void ConfigureListLevel(List list, int listLevel, ListBlock node)
    {
        // Example: level 0 gives an indent of 720, level 1 gives 1440, each with a -360 value
        // passed as the last argument.
        int indent = 720 * (listLevel + 1);
        // The format is the character whose code is the level number, followed by the node's
        // delimiter character.
        string symbol = $"{(char) listLevel}{MarkdownHelpers.DelimiterToChar(node.GetBulletKind())}";
        ListLevelConfigurator.Configure(list, listLevel, NumberStyle.Arabic, symbol, ListLevelAlignment.Left, indent, indent, -360);
        list.ListLevels[listLevel].StartAt = node.GetStartNumber();
    }

    /// <summary>
    /// Saves the builder's font and paragraph format on its stacks, and the six counters in single
    /// backup fields. Only one backup is held at a time, so each call must be followed by
    /// RestoreFormatting before the next.
    /// </summary>
    private void BackupFormatting()
    {
        mDocBuilder.PushFont();
        mDocBuilder.PushParagraphFormat();

        mBoldCountBackup = mBoldCount;
        mItalicCountBackup = mItalicCount;
        mStrikethroughCountBackup = mStrikethroughCount;
        mUnderlineCountBackup = mUnderlineCount;
        mSuperscriptCountBackup = mSuperscriptCount;
        mSubscriptCountBackup = mSubscriptCount;
    }

    /// <summary>
    /// Pops in the same order the builder pushed, and puts the counters back to the values saved by
    /// BackupFormatting.
    /// </summary>
    private void RestoreFormatting()
    {
        mDocBuilder.PopFont();
        mDocBuilder.PopParagraphFormat();

        mBoldCount = mBoldCountBackup;
        mItalicCount = mItalicCountBackup;
        mStrikethroughCount = mStrikethroughCountBackup;
        mUnderlineCount = mUnderlineCountBackup;
        mSuperscriptCount = mSuperscriptCountBackup;
        mSubscriptCount = mSubscriptCountBackup;
    }

    /// <summary>
    /// Clears font formatting and the current paragraph's attributes, and zeroes the bold, italic,
    /// strikethrough and underline counters.
    /// </summary>
    private void ResetFormatting()
    {
        mDocBuilder.ResetFontFormatting();
        mDocBuilder.CurrentParagraph.GetParaAttrs().Clear();
        mBoldCount = 0;
        mItalicCount = 0;
        mStrikethroughCount = 0;
        mUnderlineCount = 0;
    }

    /// <summary>
    /// Opening a block tag raises its per-tag counter by one.
    /// </summary>
    private void StartBlockHtmlTag(string tagName)
    {
        EnterTag(tagName, 1);
    }

    private void EndHtmlTag(string tagName)
    {
        EnterTag(tagName, -1);
    }

    /// <summary>
    /// A missing entry counts as 0. A decrement on 0 is ignored, so "&lt;/div&gt;" with no opening
    /// tag leaves the count at 0 and the sum never goes negative.
    /// </summary>
    private void EnterTag(string tagName, int counterDelta)
    {
        int newValue = mHtmlTagHits[tagName];

        if (BookmarkIds.IsMissing(newValue))
            newValue = 0;

        if (newValue <= 0 && counterDelta < 0)
            return;

        mHtmlTagHits[tagName] = newValue + counterDelta;
    }

    /// <summary>
    /// Gives callers access to the builder.
    /// </summary>
    internal DocumentBuilder GetBuilder()
    {
        return mDocBuilder;
    }

    /// <summary>
    /// Created lazily on first use.
    /// </summary>
    private IndexedList<ZenbeMex.Lists.List> GetBulletArray()
    {
        if (mBulletArray == null)
            mBulletArray = new IndexedList<ZenbeMex.Lists.List>(4);
        return mBulletArray;
    }

    /// <summary>
    /// Counters never go below zero, so a positive sum means at least one block tag is open.
    /// </summary>
    private bool IsInsideHtml()
    {
        return HtmlBlockCounterSum() > 0;
    }

    /// <summary>
    /// Returns true when the last opened node is a StyleHtmlBlockOpening tag, unless the last
    /// closed node is a tag of the same name found after it by walking GetNextNode. In that one
    /// case it returns false.
    /// </summary>
    private bool IsInsideFence()
    {
        FieldSwitchNode htmlNode = mCurrentNode as FieldSwitchNode;
        if (htmlNode == null)
            return false;

        if (htmlNode.GetSwitchText() != StyleHtmlBlockOpening)
            return false;

        FieldSwitchNode closedNode = mLastClosedNode as FieldSwitchNode;
        if (closedNode == null)
            return true;

        // If the last closed node is a different tag or not a tag at all, the block counts as
        // still open.
        if (closedNode.GetSwitchText() != StyleHtmlBlockOpening)
            return true;

        for (Block2 nextNode = htmlNode.GetNextNode(); nextNode != null; nextNode = nextNode.GetNextNode())
        {
            if (closedNode == nextNode)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Adds up the counts of every tag that has ever been counted.
    /// </summary>
    private int HtmlBlockCounterSum()
    {
        int sum = 0;
        foreach (string tagName in mHtmlTagHits.GetKeys())
            sum += mHtmlTagHits[tagName];
        return sum;
    }

    /// <summary>
    /// These names come from StringTable2 on each access.
    /// </summary>
    private static string StyleCode => StringTable2.Lookup(-2076829780);
    private static string StyleQuote => StringTable2.Lookup(-2076822889);
    private static string StyleFootnote => StringTable2.Lookup(-2076832848);
    private static string StyleList => StringTable2.Lookup(-2076832659);
    private static string StyleHeading => StringTable2.Lookup(-2076248501);
    private static string StyleSetextHeading => StringTable2.Lookup(-2076248528);
    private static string StyleCodeIndented => StringTable2.Lookup(-2076248548);
    private static string StyleCodeFenced => StringTable2.Lookup(-2076248575);
    private static string StyleCodeInline => StringTable2.Lookup(-2076248540);
    private static string StyleCodeFontName => StringTable2.Lookup(-2076913331);
    private static string StyleHtmlBlockOpening => StringTable2.Lookup(-2076873776);

    /// <summary>
    /// The most recently opened node. WriteText, ApplyParagraphStyle callers and IsInsideFence read
    /// it.
    /// </summary>
    private Block2 mCurrentNode;
    /// <summary>
    /// The most recently closed node, set at the end of CloseNode.
    /// </summary>
    private Block2 mLastClosedNode;
    private readonly ZenbeMex.DocumentBuilder mDocBuilder;
    /// <summary>
    /// Shared bullet lists, one slot per BulletKind value.
    /// </summary>
    private IndexedList<ZenbeMex.Lists.List> mBulletArray;
    /// <summary>
    /// Nesting counts for each inline format. A format stays on while its count is above zero.
    /// </summary>
    private int mBoldCount;
    private int mItalicCount;
    private int mStrikethroughCount;
    private int mUnderlineCount;
    private int mSuperscriptCount;
    private int mSubscriptCount;
    /// <summary>
    /// Not null between the open and close of a footnote reference. While set, paragraph breaks are
    /// suppressed and blocks are moved into the footnote.
    /// </summary>
    private Footnote mFootnote;
    /// <summary>
    /// Single saved copies of the counters, written by BackupFormatting and read by
    /// RestoreFormatting.
    /// </summary>
    private int mBoldCountBackup;
    private int mItalicCountBackup;
    private int mStrikethroughCountBackup;
    private int mUnderlineCountBackup;
    private int mSuperscriptCountBackup;
    private int mSubscriptCountBackup;
    /// <summary>
    /// Paragraph styles keyed by the path hash from MyHashCombine. A missing entry reads as null.
    /// </summary>
    private readonly IndexedList<ZenbeMex.Style> mBlockToStyle = new IndexedList<ZenbeMex.Style>();
    /// <summary>
    /// Next name suffix for each block style id, used by GetBlockStyleName.
    /// </summary>
    private readonly BookmarkIds mStyleIdToOffset = new BookmarkIds(3);
    /// <summary>
    /// Raw HTML waiting to be inserted when the block counters reach zero.
    /// </summary>
    private readonly StringBuilder mBlockHtmlAccumulator = new StringBuilder();
    /// <summary>
    /// Open count for each block HTML tag name.
    /// </summary>
    private readonly BookmarkIds mHtmlTagHits = new BookmarkIds();
    /// <summary>
    /// Stacks of open ordered and bullet lists. Each nesting level pushes on its first item and
    /// pops on its last.
    /// </summary>
    private readonly Stack<ZenbeMex.Lists.List> mListNodeToList = new Stack<ZenbeMex.Lists.List>();
    private readonly Stack<ZenbeMex.Lists.List> mListBulletToList = new Stack<ZenbeMex.Lists.List>();
}
