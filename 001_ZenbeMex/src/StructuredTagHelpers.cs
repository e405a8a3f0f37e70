internal static partial class StructuredTagHelpers {
    /// <summary>
    /// Acts only on inline-level tags. Setting IsShowingPlaceholderText at the end stops a second
    /// call from copying the placeholder again, since the copy step is skipped once the flag is
    /// set.
    /// </summary>
    internal static void ShowPlaceholder(ZenbeMex.Markup.StructuredDocumentTag tag) {
        if (tag.Level != ZenbeMex.Markup.MarkupLevel.Inline) {
            return;
        }
        if (tag.Placeholder != null && !tag.IsShowingPlaceholderText) {
            // The placeholder's first Body is found by a deep search, and only its direct children
            // are copied into the emptied tag.
            ZenbeMex.Body body = (ZenbeMex.Body)tag.Placeholder.GetChild(ZenbeMex.NodeType.Body, 0, true);
            tag.RemoveAllChildren();
            foreach (ZenbeMex.Node node in body.GetChildNodes(ZenbeMex.NodeType.Any, false)) {
                bhqh(tag, node, true);
            }
            tag.IsShowingPlaceholderText = true;
        }
    }

    /// <summary>
    /// A placeholder document takes priority. Without one, the content depends on the tag type, and
    /// types not listed throw unless ignoreUnsupported is set. Citation and repeating-section types
    /// get no content.
    /// </summary>
    internal static void ApplyPlaceholder(ZenbeMex.Markup.StructuredDocumentTag tag, bool ignoreUnsupported) {
        if (tag.Placeholder != null) {
            InsertPlaceholderContent(tag);
        } else {
            switch (tag.SdtType) {
            case ZenbeMex.Markup.SdtType.Citation:
                break;
            case ZenbeMex.Markup.SdtType.RepeatingSection:
                break;
            case ZenbeMex.Markup.SdtType.RepeatingSectionItem:
                break;
            case ZenbeMex.Markup.SdtType.Picture:
                InsertPicturePlaceholder(tag);
                break;
            case ZenbeMex.Markup.SdtType.Checkbox:
                SetCheckboxState(tag);
                break;
            case ZenbeMex.Markup.SdtType.PlainText:
                bhqh(tag, (ZenbeMex.Node)new ZenbeMex.Run(tag.Document, StringTable2.Lookup(-2076973740)), true);
                break;
            default:
                if (!ignoreUnsupported) {
                    throw new System.InvalidOperationException(StringTable2.Lookup(-2076973760));
                }
                break;
            }
        }
        // The flag is set only when a placeholder exists, so tags filled by type alone keep their
        // current flag.
        if (!tag.IsShowingPlaceholderText && tag.Placeholder != null) {
            tag.IsShowingPlaceholderText = true;
        }
    }

    /// <summary>
    /// States whose aotj value (also used as the run's font below) fails StringHelper.IsValid are
    /// first given the default symbols aote and aotf. The checked state then selects the primary or
    /// secondary symbol, whose aotk code becomes the run text.
    /// </summary>
    internal static void SetCheckboxState(ZenbeMex.Markup.StructuredDocumentTag tag) {
        CheckboxSdt checkbox = (CheckboxSdt)(object)tag.fguv();
        if (!StringHelper.IsValid(checkbox.GetPrimaryState().aotj())) {
            checkbox.SetPrimaryState(CheckboxSymbol.aote);
        }
        if (!StringHelper.IsValid(checkbox.GetSecondaryState().aotj())) {
            checkbox.SetSecondaryState(CheckboxSymbol.aotf);
        }
        // Reuses the first Run found anywhere under the tag. Only when there is none is a new run
        // created and added.
        ZenbeMex.Run run = (ZenbeMex.Run)tag.GetChild(ZenbeMex.NodeType.Run, 0, true);
        CheckboxSymbol symbol = checkbox.GetChecked() ? checkbox.GetPrimaryState() : checkbox.GetSecondaryState();
        string text = ((char)symbol.aotk()).ToString();
        string fontName = symbol.aotj();
        if (run != null) {
            run.Text = text;
            run.ffyk().afgc(fontName);
            return;
        }
        ZenbeMex.Run newRun = new ZenbeMex.Run(tag.Document, text);
        newRun.ffyk().afgc(fontName);
        bhqh(tag, (ZenbeMex.Node)newRun, true);
    }

    /// <summary>
    /// Writes the mapping back only when the pattern actually changed it, and returns true only in
    /// that case. An invalid or unchanged mapping returns false.
    /// </summary>
    internal static bool ReplaceInXmlMapping(ZenbeMex.Markup.StructuredDocumentTag tag, System.Text.RegularExpressions.Regex pattern, string replacement) {
        string xPath = tag.XmlMapping.fgxc();
        if (StringHelper.IsValid(xPath)) {
            string replaced = pattern.Replace(xPath, replacement);
            if (replaced != xPath) {
                tag.XmlMapping.fgxb(replaced);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The culture change is made only when the locale resolves to a valid name. The finally block
    /// then calls the parameterless bebh even when parsing or time-zone conversion throws.
    /// </summary>
    internal static string FormatDate(ZenbeMex.Markup.StructuredDocumentTag tag, string value, TimeZoneContext timeZone) {
        string cultureName = IdentifierLookup.GetPrimaryName(tag.DateDisplayLocale);
        bool hasCulture = StringHelper.IsValid(cultureName);
        try {
            if (hasCulture) {
                CultureLookup.beba();
                CultureLookup.bebh(cultureName);
            }
            string format = ConvertDateFormat(tag.DateDisplayFormat);
            System.DateTime date = NumberFormatter3.dxgo(value);
            string result;
            // dxgo reporting DateTime.MinValue is treated as a failed parse, so the input is
            // returned unformatted.
            if (!(date == System.DateTime.MinValue)) {
                System.DateTime converted = System.TimeZoneInfo.ConvertTime(date, timeZone.aaej);
                result = converted.ToString(format);
            } else {
                result = value;
            }
            return result;
        } finally {
            if (hasCulture) {
                CultureLookup.bebh();
            }
        }
    }

    /// <summary>
    /// Any tag with a placeholder qualifies. Otherwise tags are excluded when fgun or fguo is true,
    /// when they are row-level, or when they are one of four types. Every other type qualifies.
    /// </summary>
    private static bool SupportsPlaceholder(ZenbeMex.Markup.StructuredDocumentTag tag) {
        if (tag.Placeholder != null) {
            return true;
        }
        if (tag.fgun()) {
            return false;
        }
        if (tag.fguo()) {
            return false;
        }
        if (tag.Level == ZenbeMex.Markup.MarkupLevel.Row) {
            return false;
        }
        switch (tag.SdtType) {
        case ZenbeMex.Markup.SdtType.Citation:
        case ZenbeMex.Markup.SdtType.Group:
        case ZenbeMex.Markup.SdtType.Checkbox:
        case ZenbeMex.Markup.SdtType.EntityPicker:
            return false;
        default:
            return true;
        }
    }

    /// <summary>
    /// The run is created against the document returned by fgza, and line endings are normalised
    /// first.
    /// </summary>
    internal static void SetText(ZenbeMex.Markup.StructuredDocumentTag tag, string text) {
        ZenbeMex.Run run = new ZenbeMex.Run((ZenbeMex.DocumentBase)tag.fgza(), NormalizeLineBreaks(text));
        bhqh(tag, (ZenbeMex.Node)run, true);
    }

    internal static bool IsEligibleParagraph(ZenbeMex.Paragraph paragraph) {
        return IsRegularParagraph(paragraph) && paragraph.fhgd();
    }

    /// <summary>
    /// Null counts as not regular, so IsEligibleParagraph also returns false for null.
    /// </summary>
    private static bool IsRegularParagraph(ZenbeMex.Paragraph paragraph) {
        if (paragraph == null) {
            return false;
        }
        if (paragraph.fhge() || paragraph.fhgf()) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Fills the tag with a whole document. Row-level tags go to InsertRowContent. Other levels get
    /// an insertion node from PrepareInsertionNode, the builder imports the document there using
    /// destination styles, and the insertion node is removed afterwards in most cases. Returns null
    /// when no insertion node can be prepared, for example a cell-level tag without a Cell child.
    /// </summary>
    private static ZenbeMex.Node InsertDocumentContent(ZenbeMex.Markup.StructuredDocumentTag tag, ZenbeMex.Document source) {
        if (tag.Level == ZenbeMex.Markup.MarkupLevel.Row) {
            return InsertRowContent(tag, source);
        }
        ZenbeMex.Node insertionNode;
        ZenbeMex.Paragraph lastParagraph = source.LastSection.Body.LastParagraph;
        ZenbeMex.Paragraph lastChild, firstImported;
        bool mergeFormatting;
        ZenbeMex.Story story;
        ZenbeMex.Paragraph insertionParagraph;
        // Checked before the removal below, so the later checks still describe the source's
        // original last paragraph.
        bool isRegular = IsRegularParagraph(lastParagraph);
        // A source made of one empty paragraph has that paragraph removed, so nothing but its
        // absence is imported.
        if (IsEmptyDocument(source)) {
            lastParagraph.Remove();
        }
        mergeFormatting = false;
        // Inline rich-text tags receiving several blocks call fgua and mark the result for
        // formatting merge. Otherwise, when the tag ends its story with a paragraph, that
        // paragraph is moved after the tag and emptied, so the story still ends with a paragraph.
        if (tag.Level == ZenbeMex.Markup.MarkupLevel.Inline && tag.SdtType == ZenbeMex.Markup.SdtType.RichText && HasMultipleBlocks(source)) {
            tag.fgua();
            mergeFormatting = true;
        } else {
            story = (ZenbeMex.Story)tag.GetAncestor(typeof(ZenbeMex.Story));
            lastChild = tag.LastChild as ZenbeMex.Paragraph;
            if (lastChild != null && tag == story.LastChild) {
                story.InsertAfter<ZenbeMex.Paragraph>(lastChild, tag);
                lastChild.RemoveAllChildren();
            }
        }
        insertionNode = PrepareInsertionNode(tag);
        if (insertionNode == null) {
            return null;
        }
        ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(tag.fgza());
        builder.MoveTo(insertionNode);
        ZenbeMex.ImportFormatOptions options = new ZenbeMex.ImportFormatOptions();
        options.ffyb(true);
        options.ffye(false);
        builder.Document.fcye();
        ZenbeMex.Node result = builder.InsertDocument(source, ZenbeMex.ImportFormatMode.UseDestinationStyles, options);
        // The & combines the level check and isRegular without short-circuiting, and fgzw is then
        // checked only when both are true. In that case the first paragraph after the insertion
        // node takes the insertion paragraph's attributes.
        if (IsBlockOrCell(tag.Level) & isRegular && !lastParagraph.fgzw()) {
            firstImported = (object)insertionNode.fgyz(ZenbeMex.NodeType.Paragraph) as ZenbeMex.Paragraph;
            if (firstImported != null) {
                insertionParagraph = (ZenbeMex.Paragraph)insertionNode;
                if (mergeFormatting) {
                    bhqh(insertionParagraph, firstImported);
                }
                CopyParagraphAttributes(insertionParagraph, firstImported);
            }
        }
        // Insertion nodes whose parent (fkpt) is a table are kept. In a cell the node is removed
        // only when the source's last paragraph isn't fgzw. Elsewhere it is kept only when it is
        // the sole paragraph in its section.
        if (!((object)insertionNode.fkpt is ZenbeMex.Tables.Table)) {
            if (tag.Level == ZenbeMex.Markup.MarkupLevel.Cell) {
                if (!lastParagraph.fgzw()) {
                    insertionNode.Remove();
                    return result;
                }
            } else if (!IsOnlyParagraphInSection(insertionNode)) {
                insertionNode.Remove();
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the source's first row found by deep search, not the clone, or null when there is
    /// none. Copying stops at the first following sibling that isn't INamed2.
    /// </summary>
    private static ZenbeMex.Tables.Row InsertRowContent(ZenbeMex.Markup.StructuredDocumentTag tag, ZenbeMex.Document source) {
        tag.RemoveAllChildren();
        ZenbeMex.Tables.Row sourceRow = source.GetChild(ZenbeMex.NodeType.Row, 0, true) as ZenbeMex.Tables.Row;
        if (sourceRow != null) {
            ZenbeMex.Tables.Row rowClone = (ZenbeMex.Tables.Row)sourceRow.Clone(true);
            rowClone.fgyy(tag.Document);
            tag.AppendChild<ZenbeMex.Tables.Row>(rowClone);
            for (ZenbeMex.Node sibling = sourceRow.NextSibling; (object)sibling is INamed2; sibling = sibling.NextSibling) {
                ZenbeMex.Node siblingClone = sibling.Clone(true);
                siblingClone.fgyy(tag.Document);
                tag.AppendChild<ZenbeMex.Node>(siblingClone);
            }
        }
        return sourceRow;
    }

    /// <summary>
    /// Looks only at the first section: more than one paragraph or any table counts as multiple
    /// blocks.
    /// </summary>
    private static bool HasMultipleBlocks(ZenbeMex.Document document) {
        return document.FirstSection.Body.Paragraphs.Count > 1 || document.FirstSection.Body.Tables.Count > 0;
    }

    /// <summary>
    /// True only for a single section whose body has one paragraph, no tables and a first paragraph
    /// with no children.
    /// </summary>
    private static bool IsEmptyDocument(ZenbeMex.Document document) {
        if (document.Sections.Count > 1) {
            return false;
        }
        if (document.FirstSection.Body.Paragraphs.Count > 1) {
            return false;
        }
        if (document.FirstSection.Body.Tables.Count > 0) {
            return false;
        }
        if (document.FirstSection.Body.FirstParagraph.Count > 0) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Counts paragraphs found anywhere under the section, not only its body, so the node's own
    /// presence makes the count at least 1.
    /// </summary>
    private static bool IsOnlyParagraphInSection(ZenbeMex.Node node) {
        if (node.NodeType != ZenbeMex.NodeType.Paragraph) {
            return false;
        }
        if (node.ParentNode.NodeType != ZenbeMex.NodeType.Body) {
            return false;
        }
        return ((ZenbeMex.Body)node.ParentNode).ParentSection.GetChildNodes(ZenbeMex.NodeType.Paragraph, true).Count == 1;
    }

    /// <summary>
    /// CrLf is replaced first, so "a\r\nb" yields one line break. Replacing Cr or Lf first would
    /// produce two.
    /// </summary>
    private static string NormalizeLineBreaks(string text) {
        return text.Replace(ZenbeMex.ControlChar.CrLf, ZenbeMex.ControlChar.LineBreak).Replace(ZenbeMex.ControlChar.Cr, ZenbeMex.ControlChar.LineBreak).Replace(ZenbeMex.ControlChar.Lf, ZenbeMex.ControlChar.LineBreak);
    }

    /// <summary>
    /// Walks back over direct children only, and returns null when none of them is a paragraph.
    /// </summary>
    private static ZenbeMex.Paragraph GetLastParagraph(ZenbeMex.Markup.StructuredDocumentTag tag) {
        ZenbeMex.Node node = tag.LastChild;
        for (; node != null && node.NodeType != ZenbeMex.NodeType.Paragraph; node = node.PreviousSibling) {
        }
        return (ZenbeMex.Paragraph)node;
    }

    /// <summary>
    /// Block tags are reduced to one empty paragraph and inline tags to one empty run. Cell tags
    /// use their first direct Cell child, giving null when there is none. Row and other levels
    /// throw.
    /// </summary>
    private static ZenbeMex.Node PrepareInsertionNode(ZenbeMex.Markup.StructuredDocumentTag tag) {
        switch (tag.Level) {
        case ZenbeMex.Markup.MarkupLevel.Block:
            return ClearToParagraph(tag);
        case ZenbeMex.Markup.MarkupLevel.Inline:
            return ReplaceChildren(tag, new ZenbeMex.Run(tag.Document));
        case ZenbeMex.Markup.MarkupLevel.Cell:
            return ClearToParagraph((ZenbeMex.CompositeNode)tag.GetChild(ZenbeMex.NodeType.Cell, 0, false));
        default:
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076973673));
        }
    }

    /// <summary>
    /// Reuses the node returned by fcoh when it is a paragraph, emptying its children so its own
    /// attributes survive. Otherwise a new paragraph is used. Either way the container ends up
    /// holding only that paragraph.
    /// </summary>
    private static ZenbeMex.Node ClearToParagraph(ZenbeMex.CompositeNode container) {
        if (container == null) {
            return null;
        }
        ZenbeMex.Paragraph paragraph = (object)container.fcoh() as ZenbeMex.Paragraph;
        if (paragraph != null) {
            paragraph.GetChildNodes(ZenbeMex.NodeType.Any, false).Clear();
        } else {
            paragraph = new ZenbeMex.Paragraph(container.Document);
        }
        return ReplaceChildren(container, paragraph);
    }

    /// <summary>
    /// Returns the appended node so callers can use it as an insertion point.
    /// </summary>
    private static ZenbeMex.Node ReplaceChildren(ZenbeMex.CompositeNode container, ZenbeMex.Node node) {
        container.GetChildNodes(ZenbeMex.NodeType.Any, false).Clear();
        return container.AppendChild<ZenbeMex.Node>(node);
    }

    /// <summary>
    /// Row-level tags get no insertion node. For block and cell tags, the prepared paragraph serves
    /// only as a source of attributes for cloned placeholder paragraphs and is removed at the end.
    /// </summary>
    private static void InsertPlaceholderContent(ZenbeMex.Markup.StructuredDocumentTag tag) {
        bool isRow = tag.Level == ZenbeMex.Markup.MarkupLevel.Row;
        ZenbeMex.Node insertionNode = isRow ? null : PrepareInsertionNode(tag);
        foreach (ZenbeMex.Paragraph paragraph in tag.Placeholder.FirstSection.Body.Paragraphs) {
            // Paragraphs are wrapped in a cell only for row-level tags and only when fgzj is true.
            bool wrapInCell = isRow && paragraph.fgzj();
            if (paragraph.fgzi()) {
                // Only fgzi paragraphs are cloned and have fhfa().bfvx() applied. Other paragraphs
                // are passed on as the placeholder's own nodes.
                ZenbeMex.Paragraph paragraphClone = (ZenbeMex.Paragraph)paragraph.Clone(true);
                paragraphClone.fhfa().bfvx();
                ZenbeMex.Node inserted = bhqh(tag, (ZenbeMex.Node)paragraphClone, wrapInCell);
                if (IsBlockOrCell(tag.Level) && insertionNode != null) {
                    ZenbeMex.Paragraph targetParagraph = (ZenbeMex.Paragraph)insertionNode;
                    ZenbeMex.Paragraph insertedParagraph = (ZenbeMex.Paragraph)inserted;
                    bhqh(targetParagraph, insertedParagraph);
                    CopyParagraphAttributes(targetParagraph, insertedParagraph);
                }
            } else {
                bhqh(tag, (ZenbeMex.Node)paragraph, wrapInCell);
            }
        }
        if (insertionNode != null) {
            insertionNode.Remove();
        }
    }

    /// <summary>
    /// Wraps the shape produced from the tag's document in a new paragraph before adding it to the
    /// tag.
    /// </summary>
    private static void InsertPicturePlaceholder(ZenbeMex.Markup.StructuredDocumentTag tag) {
        ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(tag.Document);
        paragraph.AppendChild<ZenbeMex.Drawing.Shape>(bhqh(tag.Document));
        bhqh(tag, (ZenbeMex.Node)paragraph, true);
    }

    /// <summary>
    /// Shallow import. For a block-level composite only its first child is imported and appended at
    /// the end, ignoring reference, and null is returned when it has no children. Inline nodes are
    /// imported themselves and placed before reference. Anything else throws.
    /// </summary>
    private static ZenbeMex.Node ImportShallow(ZenbeMex.Markup.StructuredDocumentTag tag, ZenbeMex.Node node, ZenbeMex.Node reference) {
        ZenbeMex.Node imported = null;
        if (NodeUtils.IsBlockLevelMarkup(node) && node.IsComposite) {
            ZenbeMex.CompositeNode composite = (ZenbeMex.CompositeNode)node;
            if (composite.FirstChild != null) {
                imported = tag.Document.ImportNode(composite.FirstChild, false);
                tag.AppendChild<ZenbeMex.Node>(imported);
            }
        } else if (NodeUtils.IsInlineLevelMarkup(node)) {
            imported = tag.Document.ImportNode(node, false);
            tag.InsertBefore<ZenbeMex.Node>(imported, reference);
        } else {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076973645));
        }
        return imported;
    }

    /// <summary>
    /// The block-level test comes first, so a node that is both block- and inline-level is appended
    /// as a block.
    /// </summary>
    private static void AppendOrInsertNode(ZenbeMex.Markup.StructuredDocumentTag tag, ZenbeMex.Node node, ZenbeMex.Node reference) {
        if (NodeUtils.IsBlockLevelMarkup(node)) {
            tag.AppendChild<ZenbeMex.Node>(node);
            return;
        }
        if (NodeUtils.IsInlineLevelMarkup(node)) {
            InsertInlineNode(node, tag, reference);
            return;
        }
        throw new System.InvalidOperationException(StringTable2.Lookup(-2076973620));
    }

    /// <summary>
    /// Row- or cell-level nodes matching the tag's level are appended directly. Block-level nodes
    /// get a container: the existing first Cell (or a new one) for cell tags, and a new Row for any
    /// other level. Row tags also wrap non-cell nodes in a new Cell, so a paragraph ends up as Row
    /// &gt; Cell &gt; Paragraph.
    /// </summary>
    private static void AppendNodeByLevel(ZenbeMex.Markup.StructuredDocumentTag tag, ZenbeMex.Node node) {
        bool isRow = tag.Level == ZenbeMex.Markup.MarkupLevel.Row;
        bool isCell = tag.Level == ZenbeMex.Markup.MarkupLevel.Cell;
        if (isRow && NodeUtils.IsRowLevelMarkup(node) || isCell && NodeUtils.IsCellLevelMarkup(node)) {
            tag.AppendChild<ZenbeMex.Node>(node);
            return;
        }
        if (NodeUtils.IsBlockLevelMarkup(node)) {
            ZenbeMex.CompositeNode container;
            if (isCell) {
                if (tag.HasChildNodes && tag.FirstChild.NodeType == ZenbeMex.NodeType.Cell) {
                    container = (ZenbeMex.CompositeNode)tag.FirstChild;
                } else {
                    container = new ZenbeMex.Tables.Cell(tag.Document);
                    tag.AppendChild<ZenbeMex.CompositeNode>(container);
                }
            } else {
                container = new ZenbeMex.Tables.Row(tag.Document);
                tag.AppendChild<ZenbeMex.CompositeNode>(container);
            }
            if (isRow && !NodeUtils.IsCellLevelMarkup(node)) {
                ZenbeMex.Tables.Cell cell = new ZenbeMex.Tables.Cell(tag.Document);
                container.AppendChild<ZenbeMex.Tables.Cell>(cell);
                container = cell;
            }
            container.AppendChild<ZenbeMex.Node>(node);
            return;
        }
        if (NodeUtils.IsInlineLevelMarkup(node)) {
            InsertInlineNode(node, tag, null);
            return;
        }
        throw new System.InvalidOperationException(StringTable2.Lookup(-2076974050));
    }

    /// <summary>
    /// Rejects nodes that are block-level only. The node goes into the first paragraph found
    /// anywhere under the tag, which is created if missing. When bhqh, given the node as a Run
    /// (null for other types), returns false, the node is inserted before reference instead.
    /// </summary>
    private static void InsertInlineNode(ZenbeMex.Node node, ZenbeMex.Markup.StructuredDocumentTag tag, ZenbeMex.Node reference) {
        if (NodeUtils.IsBlockLevelMarkup(node) && !NodeUtils.IsInlineLevelMarkup(node)) {
            throw new System.ArgumentException(StringTable2.Lookup(-2076974027));
        }
        ZenbeMex.Paragraph paragraph = (ZenbeMex.Paragraph)tag.GetChild(ZenbeMex.NodeType.Paragraph, 0, true);
        if (paragraph == null) {
            paragraph = new ZenbeMex.Paragraph(tag.Document);
            tag.AppendChild<ZenbeMex.Paragraph>(paragraph);
        }
        if (!bhqh(paragraph, node as ZenbeMex.Run, reference)) {
            paragraph.InsertBefore<ZenbeMex.Node>(node, reference);
        }
    }

    /// <summary>
    /// Splits text into the longest runs of characters that share the same
    /// CharClassifier.IsHebrewOrDigit result, flagged 1 for true and 0 for false. For example, a
    /// classification of true, true, false gives two runs of lengths 2 and 1. Empty text gives an
    /// empty list.
    /// </summary>
    private static System.Collections.Generic.List<FieldRun2> SplitByDirection(string text) {
        System.Collections.Generic.List<FieldRun2> runs = new System.Collections.Generic.List<FieldRun2>();
        if (text.Length == 0) {
            return runs;
        }
        bool isHebrew = CharClassifier.IsHebrewOrDigit(text[0]);
        int start = 0;
        int index;
        FieldRun2 run;
        for (index = 1; index < text.Length; index++) {
            if (CharClassifier.IsHebrewOrDigit(text[index]) != isHebrew) {
                run = new FieldRun2(text.Substring(start, index - start), isHebrew ? 1 : 0);
                runs.Add(run);
                isHebrew = !isHebrew;
                start = index;
            }
        }
        run = new FieldRun2(text.Substring(start, text.Length - start), isHebrew ? 1 : 0);
        runs.Add(run);
        return runs;
    }

    /// <summary>
    /// Copies two values from source to target. Callers pass the prepared insertion paragraph as
    /// source and the imported or inserted paragraph as target.
    /// </summary>
    private static void CopyParagraphAttributes(ZenbeMex.Paragraph source, ZenbeMex.Paragraph target) {
        target.fhfc(source.fhgi());
        target.fhfd(source.fhgj());
    }

    private static bool IsBlockOrCell(ZenbeMex.Markup.MarkupLevel level) {
        return level == ZenbeMex.Markup.MarkupLevel.Cell || level == ZenbeMex.Markup.MarkupLevel.Block;
    }

    /// <summary>
    /// Applies a case-insensitive regex replacement and then a literal replacement, both using
    /// strings from the table, in that order.
    /// </summary>
    private static string ConvertDateFormat(string format) {
        return System.Text.RegularExpressions.Regex.Replace(format, StringTable2.Lookup(-2076762971), StringTable2.Lookup(-2076896311), System.Text.RegularExpressions.RegexOptions.IgnoreCase).Replace(StringTable2.Lookup(-2076956622), StringTable2.Lookup(-2076956631));
    }
}
