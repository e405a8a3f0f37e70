/*
 * Fills and resets the content of structured document tags in a document tree. SetContent is the
 * central entry point: it routes a node to inline, block or row/cell insertion by the tag's markup
 * level, and sends whole documents through a DocumentBuilder path. When the tag has no Placeholder
 * document, SetContent also clears IsShowingPlaceholderText. Placeholder content comes either from
 * the tag's Placeholder document or from built-in content chosen by SdtType; ResetToPlaceholder
 * and RestoreInlinePlaceholder then mark the tag as showing placeholder text. Several paths first
 * prepare an emptied paragraph or run as an anchor, insert around it, copy its formatting and then
 * remove it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Loading;
using ZenbeMex.Markup;
using ZenbeMex.Tables;

internal static class StructuredDocumentTagContent
{
    internal static void RestoreInlinePlaceholder(StructuredDocumentTag tag)
    {
        // Only inline tags are restored, and only when a Placeholder document exists and its text
        // is not already shown.
        if (tag.Level != MarkupLevel.Inline)
        {
            return;
        }

        if (tag.Placeholder != null && !tag.IsShowingPlaceholderText)
        {
            // The first Body found anywhere in the placeholder supplies the content; each of its
            // direct children is re-inserted through SetContent after the tag is emptied.
            Body placeholderBody = (Body)tag.Placeholder.GetChild(NodeType.Body, 0, true);
            tag.RemoveAllChildren();
            foreach (Node child in placeholderBody.GetChildNodes(NodeType.Any, false))
            {
                SetContent(tag, child, true);
            }

            tag.IsShowingPlaceholderText = true;
        }
    }

    internal static void SetPlaceholderContent(StructuredDocumentTag tag, bool allowUnsupported)
    {
        // A Placeholder document takes priority over every per-type default below.
        if (tag.Placeholder != null)
        {
            InsertPlaceholderContent(tag);
        }
        else
        {
            switch (tag.SdtType)
            {
                // These types get no default content and fall through without an error.
                case SdtType.Citation:
                case SdtType.RepeatingSection:
                case SdtType.RepeatingSectionItem:
                    break;
                case SdtType.Picture:
                    InsertPicturePlaceholder(tag);
                    break;
                case SdtType.Checkbox:
                    UpdateCheckboxContent(tag);
                    break;
                case SdtType.PlainText:
                    SetContent(tag, new Run(tag.Document, YFP.O(-745682148)), true);
                    break;
                // ResetToPlaceholder passes true here, so a reset of an unsupported type leaves
                // the tag empty instead of throwing.
                default:
                    if (!allowUnsupported)
                        throw new InvalidOperationException(YFP.O(-745682176));
                    
                    break;
            }
        }

        // The flag is set here only for a Placeholder document; built-in content went through
        // SetContent, which clears the flag when there is no Placeholder.
        if (!tag.IsShowingPlaceholderText && tag.Placeholder != null)
        {
            tag.IsShowingPlaceholderText = true;
        }
    }

    internal static Node SetContent(StructuredDocumentTag tag, Node node, bool replaceExisting)
    {
        // Whole documents take a separate path and return whatever that path inserted, skipping
        // the level dispatch below.
        if (node.NodeType == NodeType.Document)
            return InsertDocumentContent(tag, (Document)node);

        Node insertBefore = null;
        // Checkbox runs skip this step, so the NK setting that UpdateCheckboxContent puts on the
        // run is left untouched.
        if (node.NodeType == NodeType.Run && (tag.SdtType != SdtType.Checkbox))
        {
            ((Run)node).u(zw.d<qCF>(tag.f3()));
        }

        if (replaceExisting)
        {
            // Existing nodes of the same node type, at any depth, are removed, and the new node
            // goes where the last of them was.
            NodeCollection existing = tag.GetChildNodes(node.NodeType, true);
            if (existing.Count != 0)
            {
                // The sibling after the last old node is read before Clear, because it cannot be
                // found once that node has left the tree; with no old nodes, insertBefore stays
                // null.
                insertBefore = existing[existing.Count - 1].NextSibling;
            }

            existing.Clear();
        }

        MarkupLevel level = tag.Level;
        Node inserted;
        // Only the Inline and Block branches use insertBefore; row and cell content is always
        // appended.
        switch (level)
        {
            case MarkupLevel.Inline:
                inserted = InsertInlineNode(tag, node, insertBefore);
                break;
            case MarkupLevel.Block:
                inserted = tag.Document.ImportNode(node, true);
                InsertBlockNode(tag, inserted, insertBefore);
                break;
            case MarkupLevel.Row:
            case MarkupLevel.Cell:
                inserted = tag.Document.ImportNode(node, true);
                InsertRowOrCellNode(tag, inserted);
                break;
            default:
                throw new InvalidOperationException(YFP.O(-745682735));
        }

        // With a Placeholder document the flag stays as it is, so re-inserting placeholder
        // paragraphs does not unmark the tag.
        if (tag.IsShowingPlaceholderText && tag.Placeholder == null)
        {
            tag.IsShowingPlaceholderText = false;
        }

        return inserted;
    }

    internal static void UpdateCheckboxContent(StructuredDocumentTag tag)
    {
        nUS checkbox = (nUS)tag.w3();
        // When MN.t rejects the name stored on either symbol, that symbol is first given its BUS
        // default.
        if (!MN.t(checkbox.B().B()))
        {
            checkbox.m(BUS.d);
        }

        if (!MN.t(checkbox.b().B()))
        {
            checkbox.O(BUS.v);
        }

        Run run = (Run)tag.GetChild(NodeType.Run, 0, true);
        // The result of t() picks which of the two symbols to show; its b() value becomes the
        // single-character text and its B() value goes to NK.
        BUS symbol = checkbox.t() ? checkbox.B() : checkbox.b();
        string text = ((char)symbol.b()).ToString();
        string font = symbol.B();
        // An existing run, found at any depth, is updated in place; otherwise a new run replaces
        // the tag's runs through SetContent.
        if (run != null)
        {
            run.Text = text;
            run.m().NK(font);
        }
        else
        {
            Run newRun = new Run(tag.Document, text);
            newRun.m().NK(font);
            SetContent(tag, newRun, true);
        }
    }

    internal static bool ReplaceXPath(StructuredDocumentTag tag, Regex pattern, string replacement)
    {
        string xpath = tag.XmlMapping.X();
        // The pattern is applied only when MN.t accepts the current XPath, and the mapping is
        // written back only if the replacement changed the string, which the return value reports.
        if (MN.t(xpath))
        {
            string newXPath = pattern.Replace(xpath, replacement);
            if (newXPath != xpath)
            {
                tag.XmlMapping.I(newXPath);
                return true;
            }
        }

        return false;
    }

    internal static string FormatDateValue(StructuredDocumentTag tag, string value, LUS timeZone)
    {
        string locale = NJ.m(tag.DateDisplayLocale);
        bool hasLocale = MN.t(locale);
        // Au.m and Au.z run before formatting, and Au.u in the finally block runs only when they
        // ran, so the pair stays balanced even if parsing or conversion throws.
        try
        {
            if (hasLocale)
            {
                Au.m();
                Au.z(locale);
            }

            string format = ConvertDateFormat(tag.DateDisplayFormat);
            DateTime date = bu.V(value);
            string result;
            // DateTime.MinValue from bu.V counts as unparsed, and the input is returned as given;
            // otherwise the date is converted into timeZone.d and formatted.
            if (date != DateTime.MinValue)
            {
                DateTime converted = TimeZoneInfo.ConvertTime(date, timeZone.d);
                result = converted.ToString(format);
            }
            else
            {
                result = value;
            }

            return result;
        }
        finally
        {
            if (hasLocale)
            {
                Au.u();
            }
        }
    }

    internal static void ResetToPlaceholder(StructuredDocumentTag tag)
    {
        // Two separate gates apply: lCF.Y and CanResetToPlaceholder. If either stops the reset,
        // the tag, its mapping and its flag are left unchanged.
        if (lCF.Y(tag))
            return;

        Paragraph lastParagraph, newLastParagraph;

        SdtType sdtType = tag.SdtType;
        if (!CanResetToPlaceholder(tag))
            return;

        // The mapping is cleared only when all three checks fail; a failure while clearing is
        // swallowed so the reset still goes on.
        if (!tag.XmlMapping.Y() && !tag.Z() && !tag.d3())
        {
            try
            {
                tag.XmlMapping.I(null);
            }
            catch
            {
                // ignored
            }
        }

        if (sdtType == SdtType.ComboBox || sdtType == SdtType.DropDownList)
        {
            ((mUS)tag.w3()).v().SelectedValue = null;
        }

        MarkupLevel level = tag.Level;
        switch (level)
        {
            case MarkupLevel.Row:
                NodeCollection cells = tag.GetChildNodes(NodeType.Cell, true);
                // A row tag is reset only when it holds exactly one cell; otherwise the method
                // returns before the flag is set.
                if (cells.Count == 1)
                {
                    ResetCellToPlaceholder((Cell)cells[0], tag);
                }
                else
                {
                    return;
                }

                break;
            case MarkupLevel.Cell:
                Cell cell = (Cell)tag.GetChild(NodeType.Cell, 0, true);
                if (cell != null)
                    ResetCellToPlaceholder(cell, tag);
                break;
            default:
                // The last direct paragraph is captured before the children are removed, so its
                // settings can be applied to the new content afterwards.
                lastParagraph = GetLastParagraph(tag);
                tag.RemoveAllChildren();
                SetPlaceholderContent(tag, true);
                // If no placeholder content was produced, an empty run keeps the tag non-empty,
                // wrapped in a paragraph for block-level tags.
                if (tag.Count == 0)
                {
                    AppendEmptyRun(tag, tag.f3(), tag.Level == MarkupLevel.Block, tag.Q3());
                }

                if (lastParagraph != null)
                {
                    newLastParagraph = GetLastParagraph(tag);
                    if (newLastParagraph != null)
                    {
                        newLastParagraph.x(zw.d<SUb>(lastParagraph.l()));
                        newLastParagraph.E(zw.d<qCF>(lastParagraph.P()));
                    }
                }

                break;
        }

        tag.IsShowingPlaceholderText = true;
    }

    private static bool CanResetToPlaceholder(StructuredDocumentTag tag)
    {
        // A Placeholder document allows a reset even for the levels and types that are refused
        // below.
        if (tag.Placeholder != null)
            return true;

        if (tag.Z())
            return false;

        if (tag.d3())
            return false;

        if (tag.Level == MarkupLevel.Row)
            return false;

        switch (tag.SdtType)
        {
            case SdtType.Citation:
            case SdtType.Group:
            case SdtType.Checkbox:
            case SdtType.EntityPicker:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// The run is created with the same fixed text as the PlainText default, and runFormat goes
    /// through zw.d before it is applied. With inParagraph false the run goes straight into parent.
    /// </summary>
    internal static void AppendEmptyRun(CompositeNode parent, qCF runFormat, bool inParagraph, qCF paragraphMarkFormat)
    {
        CompositeNode container = parent;
        if (inParagraph)
        {
            container = new Paragraph(parent.Document);
            ((Paragraph)container).E(zw.d<qCF>(paragraphMarkFormat));
            parent.AppendChild(container);
        }

        Run run = new Run(parent.Document, YFP.O(-745682148));
        run.u(zw.d<qCF>(runFormat));
        container.AppendChild(run);
    }

    internal static void SetText(StructuredDocumentTag tag, string text)
    {
        // Line breaks are normalised first, and SetContent then replaces the tag's runs with this
        // single run.
        Run run = new Run((DocumentBase)((Node)tag).u(), NormalizeLineBreaks(text));
        SetContent(tag, run, true);
    }

    internal static bool IsEligibleParagraph(Paragraph paragraph)
    {
        // A paragraph qualifies only if it is non-null, both L() and i() return false, and r()
        // returns true.
        return IsOrdinaryParagraph(paragraph) && paragraph.r();
    }

    private static bool IsOrdinaryParagraph(Paragraph paragraph)
    {
        if (paragraph == null)
        {
            return false;
        }

        if (paragraph.L() || paragraph.i())
        {
            return false;
        }

        return true;
    }

    private static Node InsertDocumentContent(StructuredDocumentTag tag, Document source)
    {
        // Row-level tags copy rows instead of using DocumentBuilder.
        if (tag.Level == MarkupLevel.Row)
        {
            return InsertDocumentRows(tag, source);
        }

        Node insertionNode;
        Paragraph sourceLastParagraph = source.LastSection.Body.LastParagraph;
        // The ordinary check and the last paragraph reference are taken before the paragraph may
        // be removed; both are used again after insertion.
        bool isOrdinary = IsOrdinaryParagraph(sourceLastParagraph);

        // A source holding one empty paragraph loses it, so the insert does not add an empty
        // paragraph to the tag.
        if (IsSingleEmptyParagraph(source))
        {
            sourceLastParagraph.Remove();
        }

        bool converted = false;
        // Inline rich-text tags receiving several blocks first call tag.L(); converted records
        // this so that the paragraph format is copied later as well.
        if (tag.Level == MarkupLevel.Inline && tag.SdtType == SdtType.RichText && HasMultipleBlocks(source))
        {
            tag.L();
            converted = true;
        }
        else
        {
            Story story = (Story)tag.GetAncestor(typeof(Story));

            Paragraph lastParagraph = tag.LastChild as Paragraph;
            // When the tag's last child is a paragraph and the tag is the last node of its story,
            // that paragraph is placed after the tag and emptied.
            if (lastParagraph != null && (object)tag == (object)story.LastChild)
            {
                story.InsertAfter(lastParagraph, tag);
                lastParagraph.RemoveAllChildren();
            }
        }

        insertionNode = PrepareInsertionNode(tag);
        // Null is returned when a cell-level tag has no direct Cell child to hold the anchor.
        if (insertionNode == null)
        {
            return null;
        }

        DocumentBuilder builder = new DocumentBuilder(((Node)tag).u());
        builder.MoveTo(insertionNode);

        ImportFormatOptions options = new ImportFormatOptions();
        options.I(true);
        options.X(false);
        ImportFormatOptions importOptions = options;

        builder.Document.Q();

        // The source is inserted at the anchor with destination styles, using the options set just
        // above.
        Node inserted = builder.InsertDocument(source, ImportFormatMode.UseDestinationStyles, importOptions);

        // The anchor's paragraph and mark settings are applied to the paragraph found by q() only
        // for block or cell tags whose source ended in an ordinary paragraph for which p() is
        // false.
        if (IsBlockOrCellLevel(tag.Level) & isOrdinary && !((Node)sourceLastParagraph).p())
        {
            Paragraph targetParagraph = insertionNode.q(NodeType.Paragraph) as Paragraph;
            if (targetParagraph != null)
            {
                Paragraph insertionParagraph = (Paragraph)insertionNode;
                if (converted)
                {
                    CopyParagraphFormat(insertionParagraph, targetParagraph);
                }

                CopyParagraphMarkFormat(insertionParagraph, targetParagraph);
            }
        }

        // The anchor is kept when its v is a Table. At cell level it is removed only if p() is
        // false for the source's last paragraph; elsewhere it stays if it is the only paragraph
        // left in its section.
        if (!(insertionNode.v is Table))
        {
            if (tag.Level == MarkupLevel.Cell)
            {
                if (!((Node)sourceLastParagraph).p())
                {
                    insertionNode.Remove();
                    return inserted;
                }
            }
            else if (!IsOnlyParagraphInSection(insertionNode))
            {
                insertionNode.Remove();
            }
        }

        return inserted;
    }

    private static Row InsertDocumentRows(StructuredDocumentTag tag, Document source)
    {
        tag.RemoveAllChildren();

        // Only the first row found at any depth, plus the siblings after it that are Gw, are
        // deep-cloned and appended; without a row the tag is left empty.
        Row firstRow = source.GetChild(NodeType.Row, 0, true) as Row;
        if (firstRow != null)
        {
            Row rowCopy = (Row)firstRow.Clone(true);
            rowCopy.n(tag.Document);

            tag.AppendChild(rowCopy);

            for (Node sibling = firstRow.NextSibling; sibling is Gw; sibling = sibling.NextSibling)
            {
                Node siblingCopy = sibling.Clone(true);
                siblingCopy.n(tag.Document);
                tag.AppendChild(siblingCopy);
            }
        }

        return firstRow;
    }

    private static bool HasMultipleBlocks(Document document)
    {
        // Only the first section counts; for example, one paragraph and one table gives true, and
        // two paragraphs alone also gives true.
        return document.FirstSection.Body.Paragraphs.Count > 1 || document.FirstSection.Body.Tables.Count > 0;
    }

    private static bool IsSingleEmptyParagraph(Document document)
    {
        // Each check rejects something more than one childless paragraph: a second section, a
        // second paragraph, any table, or any child of the first paragraph.
        if (document.Sections.Count > 1)
        {
            return false;
        }

        if (document.FirstSection.Body.Paragraphs.Count > 1)
        {
            return false;
        }

        if (document.FirstSection.Body.Tables.Count > 0)
        {
            return false;
        }

        if (document.FirstSection.Body.FirstParagraph.Count > 0)
        {
            return false;
        }

        return true;
    }

    private static bool IsOnlyParagraphInSection(Node node)
    {
        if (node.NodeType != NodeType.Paragraph)
        {
            return false;
        }

        if (node.ParentNode.NodeType != NodeType.Body)
        {
            return false;
        }

        // Paragraphs are counted at any depth under the whole section, not only in this body.
        return ((Body)node.ParentNode).ParentSection.GetChildNodes(NodeType.Paragraph, true).Count == 1;
    }

    private static string NormalizeLineBreaks(string text)
    {
        // CrLf is replaced before the single Cr and Lf, so a pair becomes one break rather than
        // two; for example "a\r\nb\rc" ends up with exactly two breaks.
        return text.Replace(ControlChar.CrLf, ControlChar.LineBreak).Replace(ControlChar.Cr, ControlChar.LineBreak)
            .Replace(ControlChar.Lf, ControlChar.LineBreak);
    }

    private static Paragraph GetLastParagraph(StructuredDocumentTag tag)
    {
        // Only direct children are searched, walking back from the last; null comes back when
        // there is no paragraph among them.
        Node node = tag.LastChild;
        while (node != null && node.NodeType != NodeType.Paragraph)
        {
            node = node.PreviousSibling;
        }

        return (Paragraph)node;
    }

    private static void ResetCellToPlaceholder(Cell cell, StructuredDocumentTag tag)
    {
        // Index -1 takes the cell's last direct paragraph before the cell is cleared; its settings
        // go onto the new first paragraph below.
        Paragraph lastParagraph = (Paragraph)cell.GetChild(NodeType.Paragraph, -1, false);
        cell.RemoveAllChildren();

        if (tag.Placeholder != null)
        {
            // Only the first paragraph of the placeholder's first section is imported into the
            // cell.
            cell.AppendChild(tag.Document.ImportNode(tag.Placeholder.FirstSection.Body.FirstParagraph, true));
        }
        else
        {
            AppendEmptyRun(cell, tag.f3(), true, tag.Q3());
        }

        if (lastParagraph != null)
        {
            Paragraph firstParagraph = (Paragraph)cell.GetChild(NodeType.Paragraph, 0, false);
            if (firstParagraph != null)
            {
                firstParagraph.x(zw.d<SUb>(lastParagraph.l()));
                firstParagraph.E(zw.d<qCF>(lastParagraph.P()));
            }
        }
    }

    private static Node PrepareInsertionNode(StructuredDocumentTag tag)
    {
        switch (tag.Level)
        {
            // Block tags empty themselves down to one paragraph, inline tags to one empty run, and
            // cell tags work on their first direct Cell; any other level throws.
            case MarkupLevel.Block:
                return ReplaceWithEmptyParagraph(tag);
            case MarkupLevel.Inline:
                return ReplaceChildren(tag, new Run(tag.Document));
            case MarkupLevel.Cell:
                return ReplaceWithEmptyParagraph((CompositeNode)tag.GetChild(NodeType.Cell, 0, false));
            default:
                throw new InvalidOperationException(YFP.O(-745682735));
        }
    }

    private static Node ReplaceWithEmptyParagraph(CompositeNode container)
    {
        if (container == null)
        {
            return null;
        }

        // A reused u() paragraph keeps the paragraph object while losing its content;
        // ReplaceChildren then removes all direct children and appends this paragraph back as the
        // only one.
        Paragraph paragraph = container.u() as Paragraph;
        if (paragraph != null)
        {
            paragraph.GetChildNodes(NodeType.Any, false).Clear();
        }
        else
        {
            paragraph = new Paragraph(container.Document);
        }

        return ReplaceChildren(container, paragraph);
    }

    private static Node ReplaceChildren(CompositeNode container, Node node)
    {
        container.GetChildNodes(NodeType.Any, false).Clear();
        return container.AppendChild(node);
    }

    private static void InsertPlaceholderContent(StructuredDocumentTag tag)
    {
        bool isRow = tag.Level == MarkupLevel.Row;
        // Rows get no anchor; other levels use an emptied anchor whose formatting is applied to
        // each copied paragraph and which is removed at the end.
        Node insertionNode = isRow ? null : PrepareInsertionNode(tag);
        foreach (Paragraph paragraph in tag.Placeholder.FirstSection.Body.Paragraphs)
        {
            // replaceExisting is only ever true for row-level tags, and then only for paragraphs
            // where X() holds.
            bool replaceExisting = isRow && ((Node)paragraph).X();
            if (((Node)paragraph).U())
            {
                // Paragraphs for which U() holds are deep-cloned, l().EgiFb() is called on the
                // clone, and then the clone is inserted.
                Paragraph paragraphCopy = (Paragraph)paragraph.Clone(true);
                paragraphCopy.l().EgiFb();
                Node inserted = SetContent(tag, paragraphCopy, replaceExisting);
                // At block or cell level the inserted paragraph takes the anchor's paragraph and
                // mark settings.
                if (IsBlockOrCellLevel(tag.Level) && insertionNode != null)
                {
                    Paragraph sourceParagraph = (Paragraph)insertionNode;
                    Paragraph targetParagraph = (Paragraph)inserted;

                    CopyParagraphFormat(sourceParagraph, targetParagraph);
                    CopyParagraphMarkFormat(sourceParagraph, targetParagraph);
                }
            }
            else
            {
                SetContent(tag, paragraph, replaceExisting);
            }
        }

        if (insertionNode != null)
        {
            insertionNode.Remove();
        }
    }

    private static void InsertPicturePlaceholder(StructuredDocumentTag tag)
    {
        Paragraph paragraph = new Paragraph(tag.Document);
        // The picture comes from CreatePlaceholderPicture and replaces any paragraphs the tag
        // already held.
        paragraph.AppendChild(CreatePlaceholderPicture(tag.Document));
        SetContent(tag, paragraph, true);
    }

    private static Node InsertInlineNode(StructuredDocumentTag tag, Node node, Node insertBefore)
    {
        Node inserted = null;
        // For a composite node that hUF.T accepts, only its first child is imported, without
        // children, and appended at the end, ignoring insertBefore; an empty composite inserts
        // nothing and returns null.
        if (hUF.T(node) && node.IsComposite)
        {
            CompositeNode composite = (CompositeNode)node;
            if (composite.FirstChild != null)
            {
                inserted = tag.Document.ImportNode(composite.FirstChild, false);
                tag.AppendChild(inserted);
            }
        }
        else if (hUF.V(node))
        {
            // A node that hUF.V accepts is imported without children and placed before
            // insertBefore.
            inserted = tag.Document.ImportNode(node, false);
            tag.InsertBefore(inserted, insertBefore);
        }
        else
        {
            throw new InvalidOperationException(YFP.O(-745682763));
        }

        return inserted;
    }

    private static void InsertBlockNode(StructuredDocumentTag tag, Node node, Node insertBefore)
    {
        // The caller has already imported the node; nodes that hUF.T accepts go directly under the
        // tag, and nodes that hUF.V accepts go into its first paragraph.
        if (hUF.T(node))
        {
            tag.AppendChild(node);
            return;
        }

        if (hUF.V(node))
        {
            InsertIntoFirstParagraph(node, tag, insertBefore);
            return;
        }

        throw new InvalidOperationException(YFP.O(-745682812));
    }

    private static void InsertRowOrCellNode(StructuredDocumentTag tag, Node node)
    {
        bool isRow = tag.Level == MarkupLevel.Row;
        bool isCell = tag.Level == MarkupLevel.Cell;

        // A row tag takes a node that hUF.K accepts directly, and a cell tag takes a node that
        // hUF.I accepts directly.
        if (isRow && hUF.K(node) || isCell && hUF.I(node))
        {
            tag.AppendChild(node);
            return;
        }

        if (hUF.T(node))
        {
            CompositeNode container;
            // A cell tag reuses its first child if that is a Cell; a row tag always gets a new
            // Row.
            if (isCell)
            {
                if (tag.HasChildNodes && tag.FirstChild.NodeType == NodeType.Cell)
                {
                    container = (CompositeNode)tag.FirstChild;
                }
                else
                {
                    container = new Cell(tag.Document);
                    tag.AppendChild(container);
                }
            }
            else
            {
                container = new Row(tag.Document);
                tag.AppendChild(container);
            }

            // In a new row, a node that hUF.I rejects is wrapped in a new Cell; one that hUF.I
            // accepts goes directly into the row.
            if (isRow && !hUF.I(node))
            {
                Cell cell = new Cell(tag.Document);
                container.AppendChild(cell);
                container = cell;
            }

            container.AppendChild(node);
            return;
        }

        if (hUF.V(node))
        {
            InsertIntoFirstParagraph(node, tag, null);
            return;
        }

        throw new InvalidOperationException(YFP.O(-745682838));
    }

    private static void InsertIntoFirstParagraph(Node node, StructuredDocumentTag tag, Node insertBefore)
    {
        // The node is refused with ArgumentException when hUF.T accepts it but hUF.V does not.
        if (hUF.T(node) && !hUF.V(node))
        {
            throw new ArgumentException(YFP.O(-745682893));
        }

        // The first paragraph at any depth is used, and one is created and appended when none
        // exists.
        Paragraph paragraph = (Paragraph)tag.GetChild(NodeType.Paragraph, 0, true);
        if (paragraph == null)
        {
            paragraph = new Paragraph(tag.Document);
            tag.AppendChild(paragraph);
        }

        // A Run is never inserted itself; it is replaced by new runs, and any other node is
        // inserted directly.
        if (!InsertSplitRuns(paragraph, node as Run, insertBefore))
        {
            paragraph.InsertBefore(node, insertBefore);
        }
    }

    private static bool InsertSplitRuns(Paragraph paragraph, Run run, Node insertBefore)
    {
        if (run == null)
        {
            return false;
        }

        // Jr.g splits the text using the paragraph's l().p3(); a segment is split again by
        // character class only when there are several segments and its m() holds.
        b4[] segments = Jr.g(run.Text, paragraph.l().p3());
        foreach (b4 segment in segments)
        {
            if (segments.Length > 1 && segment.m())
            {
                foreach (b4 part in SplitByCharacterClass(segment.b()))
                {
                    Run partRun = new Run(run.Document, part.b(), zw.d<qCF>(run.m()));
                    // The script value from aw.B is applied only when the new run's a3().m()
                    // differs from the piece's m().
                    if (partRun.m().a3().m() != part.m())
                    {
                        partRun.m().G3(aw.B(part.m()));
                    }

                    paragraph.InsertBefore(partRun, insertBefore);
                }
            }
            else
            {
                Run segmentRun = new Run(run.Document, segment.b(), zw.d<qCF>(run.m()));
                if (segmentRun.m().a3().m() != segment.m())
                {
                    segmentRun.m().G3(aw.B(segment.m()));
                }

                paragraph.InsertBefore(segmentRun, insertBefore);
            }
        }

        return true;
    }

    private static List<b4> SplitByCharacterClass(string text)
    {
        List<b4> parts = new List<b4>();
        // Empty text yields an empty list, so the first-character read below never sees an empty
        // string.
        if (text.Length == 0)
        {
            return parts;
        }

        bool currentClass = O4.B(text[0]);
        int start = 0;
        for (int index = 1; index < text.Length; index++)
        {
            // A new piece starts at each change in what O4.B reports; for example, if it is true
            // for the first two of four characters only, the pieces are [0,2) flagged 1 and [2,4)
            // flagged 0.
            if (O4.B(text[index]) != currentClass)
            {
                b4 part = new b4(text.Substring(start, index - start), currentClass ? 1 : 0);
                parts.Add(part);
                currentClass = !currentClass;
                start = index;
            }
        }

        // The final piece is added after the loop, so a string with no change in class yields a
        // single piece.
        b4 lastPart = new b4(text.Substring(start, text.Length - start), currentClass ? 1 : 0);
        parts.Add(lastPart);
        return parts;
    }

    private static Shape CreatePlaceholderPicture(DocumentBase document)
    {
        // A template loaded as Docx from the ICF.d stream provides the first Shape found at any
        // depth, which bCM.v processes and then is deep-imported into the target document.
        using (Stream stream = ICF.d(YFP.O(-745682944)))
        {
            LoadOptions loadOptions = new LoadOptions();
            loadOptions.LoadFormat = LoadFormat.Docx;
            Document template = new Document(stream, loadOptions, false);

            Node shape = ZenbeMex.XAttr.bCM.v<Node, Document>(template.GetChild(NodeType.Shape, 0, true), template);

            return (Shape)document.ImportNode(shape, true);
        }
    }

    private static void CopyParagraphFormat(Paragraph source, Paragraph target)
    {
        // This is the same zw.d and x pairing used in ResetToPlaceholder and
        // ResetCellToPlaceholder.
        target.x(zw.d<SUb>(source.l()));
    }

    private static void CopyParagraphMarkFormat(Paragraph source, Paragraph target)
    {
        target.g3(source.i3());
        target.e3(source.f3());
    }

    private static bool IsBlockOrCellLevel(MarkupLevel level)
    {
        return level == MarkupLevel.Cell || level == MarkupLevel.Block;
    }

    private static string ConvertDateFormat(string format)
    {
        // A case-insensitive regex replacement runs first, then a literal replacement, and the
        // result is handed to DateTime.ToString.
        return Regex.Replace(format, YFP.O(-745975611), YFP.O(-745846773),
                RegexOptions.IgnoreCase)
            .Replace(YFP.O(-745898131), YFP.O(-745898154));
    }
}
